/*
 * Loads seven JSON tables of game tuning data from Unity Resources text assets when the component
 * wakes, and answers lookups into them by string key or index. Each table is a list of records
 * derived from DataInfoBase, and each record is matched by comparing the hash code of its key_
 * with the hash code of the requested key. ListFromJson wraps each raw JSON array so JsonUtility
 * can fill a Wrapper's list. The lists are written only by the load calls in Awake, so a lookup
 * made before Awake sees empty lists and gets a default record. The evolution table also drives
 * the costume queries, which combine it with the saved player status and the player's gender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrowthDatabase : SingletonMonoBehaviour<GrowthDatabase> {
    /// <summary>
    /// Resources paths are given without a file extension and are resolved by Resources.Load under
    /// the project's Resources folders; each of the seven constants feeds exactly one Load method.
    /// </summary>
    private readonly string EVOLUTION_DATA_FILE_PATH = "obrora_data_evolution";
    private readonly string STATUS_DATA_FILE_PATH = "obrora_data_status";
    private readonly string RULE_DATA_FILE_PATH = "obrora_data_rule";
    private readonly string NIGHT_TIME_DATA_FILE_PATH = "obrora_data_night_time";
    private readonly string PHASE_DATA_FILE_PATH = "obrora_data_phase";
    private readonly string COMMAND_DATA_FILE_PATH = "obrora_data_command";
    private readonly string MASTER_DATA_FILE_PATH = "obrora_data_master";

    [Serializable]
    public class DataInfoBase
    {
        /// <summary>
        /// The key_ field name must match the key used in every JSON record, because JsonUtility
        /// fills private fields marked SerializeField by their exact names.
        /// </summary>
        [SerializeField]
        protected string key_;
        protected DataInfoBase()
        {
            key_ = string.Empty;
        }
        /// <summary>
        /// A match compares only the two strings' hash codes, not the strings themselves, and a
        /// null key throws NullReferenceException because GetHashCode is called on it.
        /// </summary>
        public bool IsMatch(string key) { return key_.GetHashCode() == key.GetHashCode(); }
    }

    [Serializable]
    public class EvolutionInfo : DataInfoBase
    {
        [SerializeField]
        private int str_;
        [SerializeField]
        private int int_;
        [SerializeField]
        private int magic_;
        [SerializeField]
        private bool isMaleMasterWearable_; //あるじが男性が装着できるかどうか
        [SerializeField]
        private bool isFemaleMasterWearable_; //あるじが女性が装着できるかどうか
        [SerializeField]
        private string costumeId_;       //Sprite名
        [SerializeField]
        private int sortIndex_;              //ソートIndex

        public EvolutionInfo()
        {
            str_ = 0;
            int_ = 0;
            magic_ = 0;
            isMaleMasterWearable_ = false;
            isFemaleMasterWearable_ = false;
            costumeId_ = "DUMMY_COSTUME";
            sortIndex_ = 0;
        }
        public string GetCharaId() { return key_; }
        public int GetStrength() { return str_; }
        public int GetIntelligence() { return int_; }
        public int GetMagic() { return magic_; }
        public bool CanWearableMale() { return isMaleMasterWearable_; }
        public bool CanWearableFeMale() { return isFemaleMasterWearable_; }
        public string GetCostumeId() { return costumeId_; }
        public int GetSortIndex() { return sortIndex_; }
        /// <summary>
        /// The check passes when each stat is at least its threshold, and the int thresholds are
        /// widened to float for the &gt;= tests. For example, thresholds 10/0/5 with stats 12, 3
        /// and 5 pass, while a strength of 9.5 fails.
        /// </summary>
        public bool isClear(float s, float i, float m) { return (str_.Equals(s) || s >= str_) && (int_.Equals(i) || i >= int_) && ( magic_.Equals(m) || m >= magic_); }
    }

    [Serializable]
    public class StatusInfo : DataInfoBase
    {
        [SerializeField]
        private float init_;    //初期値
        [SerializeField]
        private float lower_;   //下限値
        [SerializeField]
        private float upper_;   //上限値
        public StatusInfo()
        {
            init_ = 0.0f;
            lower_ = 0.0f;
            upper_ = 0.0f;
        }
        public float GetInitValue() { return init_; }
        public float GetLowerValue() { return lower_; }
        public float GetUpperValue() { return upper_; }
    }

    [Serializable]
    public class RuleInfo : DataInfoBase
    {
        [SerializeField]
        private float interval_;    //値
        public RuleInfo()
        {
            interval_ = 0.0f;
        }
        public float GetInterval() { return interval_; }
    }

    [Serializable]
    public class NightTimeInfo : DataInfoBase
    {
        [SerializeField]
        private int hour_;    //特定時刻:時間
        [SerializeField]
        private int minute_;    //特定時刻:分
        [SerializeField]
        private int second_;    //特定時刻:秒
        public NightTimeInfo()
        {
            hour_ = 0;
            minute_ = 0;
            second_ = 0;
        }
        public int GetHour() { return hour_; }
        public int GetMinute() { return minute_; }
        public int GetSecond() { return second_; }
    }

    [Serializable]
    public class PhaseInfo : DataInfoBase
    {
        [SerializeField]
        private float activeTime_;
        [SerializeField]
        private float napableTime_;
        [SerializeField]
        private float napTime_;
        [SerializeField]
        private int cookNum_;           //イベント発生回数
        [SerializeField]
        private int cookProbability_;     //発生確率
        [SerializeField]
        private int singNum_;
        [SerializeField]
        private int singProbability_;
        [SerializeField]
        private int sickNum_;
        [SerializeField]
        private int sickProbability_;
        [SerializeField]
        private int diaperNum_;
        [SerializeField]
        private int diaperProbability_;

        /// <summary>
        /// A default PhaseInfo has zero times and counts but 100 for every probability, and it is
        /// what FindPhaseInfo returns when a lookup misses.
        /// </summary>
        public PhaseInfo()
        {
            activeTime_ = 0.0f;
            napableTime_ = 0.0f;
            napTime_ = 0.0f;
            cookNum_ = 0;
            cookProbability_ = 100;
            singNum_ = 0;
            singProbability_ = 100;
            sickNum_ = 0;
            sickProbability_ = 100;
            diaperNum_ = 0;
            diaperProbability_ = 100;
        }
        public float GetActiveTime() { return activeTime_; }
        public float GetNapableTime() { return napableTime_; }
        public float GetNapTime() { return napTime_; }
        public int GetCookNum() { return cookNum_; }
        public int GetCookProbability() { return cookProbability_; }
        public int GetSingNum() { return singNum_; }
        public int GetSingProbability() { return singProbability_; }
        public int GetSickNum() { return sickNum_; }
        public int GetSickProbability() { return sickProbability_; }
        public int GetDiaperNum() { return diaperNum_; }
        public int GetDiaperProbability() { return diaperProbability_; }
    }

    [Serializable]
    public class CommandInfo : DataInfoBase
    {
        [SerializeField]
        private int satiety_;            //満腹度
        [SerializeField]
        private int feel_;               //機嫌値
        [SerializeField]
        private float weight_;          //体重
        [SerializeField]
        private float str_;             //HP
        [SerializeField]
        private float int_;             //SP
        [SerializeField]
        private float magic_;              //MP
        [SerializeField]
        private int probability_;       //失敗確率

        /// <summary>
        /// As with PhaseInfo, probability_ defaults to 100, so a CommandInfo returned for an
        /// unknown key carries zero stat changes with that probability.
        /// </summary>
        public CommandInfo()
        {
            satiety_ = 0;
            feel_ = 0;
            weight_ = 0.0f;
            str_ = 0.0f;
            int_ = 0.0f;
            magic_ = 0.0f;
            probability_ = 100;
        }

        public int GetSatietyValue() { return satiety_; }
        public int GetFeelValue() { return feel_; }
        public float GetWeightValue() { return weight_; }
        public float GetStrengthValue() { return str_; }
        public float GetIntelligenceValue() { return int_; }
        public float GetMagicValue() { return magic_; }
        public int GetProbabilityValue() { return probability_; }
    }

    [Serializable]
    public class MasterAnimInfo : DataInfoBase
    {
        [SerializeField]
        private int count_;    //回数・時間等
        public MasterAnimInfo()
        {
            count_ = 0;
        }
        public int GetCount() { return count_; }
    }

    /// <summary>
    /// This class is Serializable so that JsonUtility can build it, and its list_ field name must
    /// stay identical to the "list_" text inserted by ListFromJson.
    /// </summary>
    [Serializable]
    private class Wrapper<T>
    {
        public List<T> list_ = new List<T>();
    }

    /// <summary>
    /// EVOL_PARAM_MAX is a count marker rather than a stat; GetEvolConditions returns -1 for it and
    /// for any other value outside the three stats.
    /// </summary>
    public enum EvolParamType
    {
        EVOL_PARAM_STR = 0,
        EVOL_PARAM_INT,
        EVOL_PARAM_MAGIC,
        EVOL_PARAM_MAX,
    }

    /// <summary>
    /// Each list starts empty and is replaced as a whole by its Load method; if the asset is
    /// missing, the empty list stays and every lookup on that table falls through to its default.
    /// </summary>
    private List<EvolutionInfo> evolutionDataList_ = new List<EvolutionInfo>();
    private List<StatusInfo> statusDataList_ = new List<StatusInfo>();
    private List<RuleInfo> ruleDataList_ = new List<RuleInfo>();
    private List<NightTimeInfo> nightDataList_ = new List<NightTimeInfo>();
    private List<PhaseInfo> phaseDataList_ = new List<PhaseInfo>();
    private List<CommandInfo> commandDataList_ = new List<CommandInfo>();
    private List<MasterAnimInfo> masterDataList_ = new List<MasterAnimInfo>();

    void Awake()
    {
        if (this != SingletonMonoBehaviour<GrowthDatabase>.Instance)
        {
            Destroy(gameObject);
        }
        // All seven tables load here in Awake, before any Start, so other components can query the
        // database from their own Start. The loads are independent of each other, so their order
        // does not matter.
        LoadEvolutionData();
        LoadStatusData();
        LoadRuleData();
        LoadNightData();
        LoadPhaseData();
        LoadCommandData();
        LoadMasterAnimData();
    }

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    private List<T> ListFromJson<T>(string json)
    {
        // JsonUtility cannot parse a top-level JSON array, so the array text is placed inside an
        // object whose single field is list_. For example, [{"key_":"A"}] becomes { "list_":
        // [{"key_":"A"}]}, which deserializes into a Wrapper<T>.
        string newJson = "{ \"list_\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T> >(newJson);
        return wrapper.list_;
    }
    private void LoadEvolutionData()
    {
        // The as-cast yields null both when no asset exists at the path and when the asset there
        // is not a TextAsset, and both cases take the logging branch.
        TextAsset textAsset = Resources.Load(EVOLUTION_DATA_FILE_PATH) as TextAsset;
        if (textAsset != null)
        {
            string json = textAsset.text;
            evolutionDataList_ = ListFromJson<EvolutionInfo>(json);
            // The JSON text has already been copied into a string and parsed, so the asset can be
            // unloaded without affecting the loaded list.
            Resources.UnloadAsset(textAsset);
        }
        else
        {
            Debug.Log("Fileが存在しません。 ->" + EVOLUTION_DATA_FILE_PATH);
        }
    }

    private void LoadStatusData()
    {
        TextAsset textAsset = Resources.Load(STATUS_DATA_FILE_PATH) as TextAsset;
        if (textAsset != null)
        {
            string json = textAsset.text;
            statusDataList_ = ListFromJson<StatusInfo>(json);
            Resources.UnloadAsset(textAsset);
        }
        else
        {
            Debug.Log("Fileが存在しません。 ->" + STATUS_DATA_FILE_PATH);
        }
    }

    private void LoadRuleData()
    {
        TextAsset textAsset = Resources.Load(RULE_DATA_FILE_PATH) as TextAsset;
        if (textAsset != null)
        {
            string json = textAsset.text;
            ruleDataList_ = ListFromJson<RuleInfo>(json);
            Resources.UnloadAsset(textAsset);
        }
        else
        {
            Debug.Log("Fileが存在しません。 ->" + RULE_DATA_FILE_PATH);
        }
    }

    private void LoadNightData()
    {
        TextAsset textAsset = Resources.Load(NIGHT_TIME_DATA_FILE_PATH) as TextAsset;
        if (textAsset != null)
        {
            string json = textAsset.text;
            nightDataList_ = ListFromJson<NightTimeInfo>(json);
            Resources.UnloadAsset(textAsset);
        }
        else
        {
            Debug.Log("Fileが存在しません。 ->" + NIGHT_TIME_DATA_FILE_PATH);
        }
    }

    private void LoadPhaseData()
    {
        TextAsset textAsset = Resources.Load(PHASE_DATA_FILE_PATH) as TextAsset;
        if (textAsset != null)
        {
            string json = textAsset.text;
            phaseDataList_ = ListFromJson<PhaseInfo>(json);
            Resources.UnloadAsset(textAsset);
        }
        else
        {
            Debug.Log("Fileが存在しません。 ->" + PHASE_DATA_FILE_PATH);
        }
    }

    private void LoadCommandData()
    {
        TextAsset textAsset = Resources.Load(COMMAND_DATA_FILE_PATH) as TextAsset;
        if (textAsset != null)
        {
            string json = textAsset.text;
            commandDataList_ = ListFromJson<CommandInfo>(json);
            Resources.UnloadAsset(textAsset);
        }
        else
        {
            Debug.Log("Fileが存在しません。 ->" + COMMAND_DATA_FILE_PATH);
        }
    }

    private void LoadMasterAnimData()
    {
        TextAsset textAsset = Resources.Load(MASTER_DATA_FILE_PATH) as TextAsset;
        if (textAsset != null)
        {
            string json = textAsset.text;
            masterDataList_ = ListFromJson<MasterAnimInfo>(json);
            Resources.UnloadAsset(textAsset);
        }
        else
        {
            Debug.Log("Fileが存在しません。 ->" + MASTER_DATA_FILE_PATH);
        }
    }

    /// <summary>
    /// Every Find method scans its list in file order and returns the first entry whose key hash
    /// matches. On a miss it logs an error and returns a new default record that is not added to
    /// the list, so callers never receive null.
    /// </summary>
    public EvolutionInfo FindEvolInfo(string key)
    {
        foreach (EvolutionInfo info in evolutionDataList_)
        {
            if (info.IsMatch(key))
                return info;
        }
        Debug.LogError("Not found Evolution Info. key -> " + key);
        return new EvolutionInfo();
    }

    public StatusInfo FindStatusInfo(string key)
    {
        foreach (StatusInfo info in statusDataList_)
        {
            if (info.IsMatch(key))
                return info;
        }
        Debug.LogError("Not found Status Info. key -> " + key);
        return new StatusInfo();
    }

    public RuleInfo FindRuleInfo(string key)
    {
        foreach (RuleInfo info in ruleDataList_)
        {
            if (info.IsMatch(key))
                return info;
        }
        Debug.LogError("Not found Rule Info. key -> " + key);
        return new RuleInfo();
    }

    public NightTimeInfo FindNightInfo(string key)
    {
        foreach (NightTimeInfo info in nightDataList_)
        {
            if (info.IsMatch(key))
                return info;
        }
        Debug.LogError("Not found Night Info. key -> " + key);
        return new NightTimeInfo();
    }

    public PhaseInfo FindPhaseInfo(string key)
    {
        foreach (PhaseInfo info in phaseDataList_)
        {
            if (info.IsMatch(key))
                return info;
        }
        Debug.LogError("Not found Phase Info. key -> " + key);
        return new PhaseInfo();
    }

    public CommandInfo FindCommandInfo(string key)
    {
        foreach (CommandInfo info in commandDataList_)
        {
            if (info.IsMatch(key))
                return info;
        }
        Debug.LogError("Not found Command Info. key -> " + key);
        return new CommandInfo();
    }

    public MasterAnimInfo FindMasterAnimInfo(string key)
    {
        foreach (MasterAnimInfo info in masterDataList_)
        {
            if (info.IsMatch(key))
                return info;
        }
        Debug.LogError("Not found Master Info. key -> " + key);
        return new MasterAnimInfo();
    }

    /// <summary>
    /// 進化条件(ステータス)を返却
    /// </summary>
    public int GetEvolConditions(EvolParamType type, Define.CharaId charaId)
    {
        // A character missing from the evolution table yields the default EvolutionInfo, so each
        // threshold comes back as 0 instead of -1.
        EvolutionInfo info = FindEvolInfo(Define.GetCharaName(charaId));
        switch( type )
        {
        case EvolParamType.EVOL_PARAM_STR:
            return info.GetStrength();
        case EvolParamType.EVOL_PARAM_INT:
            return info.GetIntelligence();
        case EvolParamType.EVOL_PARAM_MAGIC:
            return info.GetMagic();
        default:
            return -1;
        }
    }

    /// <summary>
    /// 全コスチューム数を返却
    /// </summary>
    public int GetTotalCostumeNum()
    {
        // This is simply the number of evolution records, so each row in the evolution file counts
        // as one costume.
        return evolutionDataList_.Count;
    }

    /// <summary>
    /// Index番号から、キャラクタのキーを取得する。
    /// Indexはキャラのソート順番号と一致
    /// </summary>
    public string GetCharaId(int index)
    {
        // The index is a position in the loaded evolution list, that is, its order in the file,
        // not the record's sortIndex_ value. An index out of range returns an empty string without
        // logging.
        if( 0 <= index && index < evolutionDataList_.Count )
        {
            return evolutionDataList_[index].GetCharaId();
        }
        return string.Empty;
    }

    public string GetCharaId(Define.CharaId charaId)
    {
        foreach (EvolutionInfo info in evolutionDataList_)
        {
            // The name is compared by hash code in the same way as IsMatch, and the stored key is
            // returned rather than the looked-up name. A miss logs an error and returns an empty
            // string.
            if (info.GetCharaId().GetHashCode() == Define.GetCharaName(charaId).GetHashCode())
                return info.GetCharaId();
        }
        Debug.LogError("[GrowthDatabase::GetCostumeId] charaId is not found. id -> " + charaId.ToString());
        return string.Empty;
    }

    /// <summary>
    /// CharaId(キャラID)から対応するコスチュームIDを取得
    /// </summary>
    public string GetCostumeId(Define.CharaId charaId)
    {
        // Master ids never reach the evolution table: CHID_MASTER_M maps to "baby_m_base", and any
        // other master id maps to "baby_f_base".
        if( Define.IsMasterId(charaId) )
        {
            bool isMale = charaId == Define.CharaId.CHID_MASTER_M;
            return isMale ? "baby_m_base" : "baby_f_base";
        }

        foreach (EvolutionInfo info in evolutionDataList_)
        {
            if (info.GetCharaId().GetHashCode() == Define.GetCharaName(charaId).GetHashCode())
                return info.GetCostumeId();
        }
        Debug.LogError("[GrowthDatabase::GetCostumeId] charaId is not found. id -> " + charaId.ToString());
        return string.Empty;
    }

    /// <summary>
    /// あるじがキャラクタ(コスチューム)を装着可能かどうか
    /// </summary>
    public bool IsMasterWearableCostume(PlayerStatusManager.Gender masterGender, Define.CharaId charaId)
    {
        // The first entry that matches the name decides the result. A gender value other than male
        // or female leaves the switch without returning and the scan continues. An unknown
        // character, or no match at all, returns false without logging.
        foreach (EvolutionInfo info in evolutionDataList_)
        {
            if (info.IsMatch(Define.GetCharaName(charaId)))
            {
                switch( masterGender )
                {
                case PlayerStatusManager.Gender.GENDER_MALE:       //男のあるじは"装着可能なキャラ"を装着できる
                    return info.CanWearableMale();
                case PlayerStatusManager.Gender.GENDER_FEMALE:     //女のあるじは"装着可能なキャラ"を装着できる
                    return info.CanWearableFeMale();
                }
            }
        }
        return false;
    }

    /// <summary>
    /// "今"から手に入るキャラを収集する
    /// </summary>
    public List<Define.CharaId> CollectGetableCostume()
    {
        List<Define.CharaId> getableCharaIds = new List<Define.CharaId>();

        // The saved PlayerStatus is read fresh on each call, and a new PlayerStatus is passed as
        // the fallback value.
        PlayerStatusManager.PlayerStatus playerDataClass = SaveData.GetClass("PlayerStatus", new PlayerStatusManager.PlayerStatus());
        // The filters run in order: skip the current character, skip characters already collected,
        // skip costumes the player's gender cannot wear, then keep only entries whose stat
        // thresholds are met. The result follows file order and may be empty.
        foreach (EvolutionInfo info in evolutionDataList_)
        {
            // 現在のキャラを除外
            if (playerDataClass.charaId_ == Define.GetCharaIdFromName(info.GetCharaId()))
                continue;
            // 収集済みのキャラは除外
            if (playerDataClass.collectCostume_.Contains(Define.GetCharaIdFromName(info.GetCharaId())))
                continue;
            // 装着不可能なキャラを除外
            if (SingletonMonoBehaviour<GameController>.Instance.IsMale())
            {
                if (!info.CanWearableMale())
                    continue;
            }
            else
            {
                if (!info.CanWearableFeMale())
                    continue;
            }

            // 取得条件を満たしたら、その時点での収集キャラ一覧に追加
            if (info.isClear(playerDataClass.strength_, playerDataClass.intelligence_, playerDataClass.magic_))
            {
                getableCharaIds.Add(Define.GetCharaIdFromName(info.GetCharaId()));
            }
        }

        return getableCharaIds;
    }


    /// <summary>
    /// sortIndexをキャラクタから取得
    /// </summary>
    public int GetSortIndex(Define.CharaId charaId)
    {
        foreach (EvolutionInfo info in evolutionDataList_)
        {
            if (info.IsMatch(Define.GetCharaName(charaId)))
            {
                return info.GetSortIndex();
            }
        }
        // The miss value of 0 cannot be told apart from a record whose sortIndex_ really is 0,
        // except through the logged error.
        Debug.LogError("[GrowthDatabase::GetSortIndex] charaId is not found. id -> " + charaId.ToString());
        return 0;
    }

    /// <summary>
    /// 満腹度減少インターバル
    /// </summary>
    public float GetSatietyDefuseInterval()
    {
        // Every rule getter in this group reads the same interval_ field through GetRuleValue,
        // whether the key names an interval or a game-over limit.
        return GetRuleValue("INTERVAL_SATIETY");
    }

    /// <summary>
    /// 機嫌値減少インターバル
    /// </summary>
    public float GetFeelDefuseInterval()
    {
        return GetRuleValue("INTERVAL_FEEL");
    }

    /// <summary>
    /// 病気インターバル
    /// </summary>
    public float GetSickedInterval()
    {
        return GetRuleValue("INTERVAL_SICK");
    }

    /// <summary>
    /// 歌うインターバル
    /// </summary>
    public float GetSingInterval()
    {
        return GetRuleValue("INTERVAL_SING");
    }

    /// <summary>
    /// 満腹度ゲームオーバー値
    /// </summary>
    public float GetSatietyGameOverLimit()
    {
        return GetRuleValue("SATIETY_GAME_OVER_LIMIT");
    }

    /// <summary>
    /// 機嫌値ゲームオーバー値
    /// </summary>
    public float GetFeelGameOverLimit()
    {
        return GetRuleValue("FEEL_GAME_OVER_LIMIT");
    }

    /// <summary>
    /// 病気ゲームオーバー値
    /// </summary>
    public float GetSickGameOverLimit()
    {
        return GetRuleValue("SICK_GAME_OVER_LIMIT");
    }

    /// <summary>
    /// 指定したキーに対応する値を返却（汎用）
    /// </summary>
    private float GetRuleValue(string key)
    {
        // Only an empty or null key is logged here. An unknown but non-empty key falls through to
        // the final return of 0 without any message, unlike the Find methods, which log on a miss.
        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("[GetRuleValue] invalid key. -> " + key);
            return 0f;
        }

        foreach (RuleInfo info in ruleDataList_)
        {
            if (info.IsMatch(key))
            {
                return info.GetInterval();
            }
        }
        return 0f;
    }

    /// <summary>
    /// 指定したIndex番号に対応したPhaseInfoを返却
    /// </summary>
    public PhaseInfo FindPhaseInfo(int index)
    {
        // This overload selects a phase by its position in the phase file, not by key. An index
        // such as -1 or Count logs an error and returns a default PhaseInfo, whose probabilities
        // are 100 and whose times and counts are 0.
        if (index < 0 || index >= phaseDataList_.Count)
        {
            Debug.LogError("invalid index in phase info. index -> " + index);
            return new PhaseInfo();
        }

        return phaseDataList_[index];
    }

    /// <summary>
    /// フェーズ総数を返す
    /// </summary>
    public int GetTotalPhaseNum()
    {
        // This returns the loaded phase count, so valid indexes for FindPhaseInfo(int) run from 0
        // to this value minus one, and the count is 0 when the phase asset is missing.
        return phaseDataList_.Count;
    }

    /// <summary>
    /// 手を振る回数を返す
    /// </summary>
    public int GetWaveHandCount()
    {
        // The entry is looked up by the fixed key "WAVE_HAND_INTERVAL". When the master table
        // lacks that key or failed to load, the method quietly returns 5 instead of the 0 that
        // FindMasterAnimInfo would give.
        foreach(MasterAnimInfo info in masterDataList_)
        {
            if (info.IsMatch("WAVE_HAND_INTERVAL"))
                return info.GetCount();
        }
        return 5;
    }
}
