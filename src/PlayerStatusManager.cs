/*
 * Keeps the player's status in one PlayerStatus object, which is loaded from save data under the
 * key "PlayerStatus" when the component starts and is written back after each change. Numeric
 * stats change through AddPlayerStatus, which is invoked by name through MessageSender, as the
 * debug keys show, and it clamps each stat to a range read from the growth database. Condition
 * flags change through RaiseCondition. Both can lead to CheckStatus, which picks one player action
 * by priority and sends it to the object tagged as the player. The rest of the game reads the
 * state through the public Is and Get methods.
 */
using System.Collections.Generic;
using UnityEngine;

//---------------------------------------------------------------------
// プレイヤーステータス管理クラス.
//---------------------------------------------------------------------
[System.Serializable]
public class PlayerStatusManager : SingletonMonoBehaviour<PlayerStatusManager>
{
	//-----------------------------------------------------------------
	// 列挙型定義.
	//-----------------------------------------------------------------
	/** プレイヤーパラメータ. */
	public enum PlayerStatusType
	{
		/// <summary>
		/// Only TYPE_WEIGHT through TYPE_MAGIC have cases in AddPlayerStatus and IsStatusMax; the
		/// later members fall to their default branches.
		/// </summary>
		TYPE_WEIGHT = 0,
		TYPE_SATIETY,
		TYPE_FEEL,
		TYPE_STRENGTH,
		TYPE_INTELLIGENCE,
		TYPE_MAGIC,
		TYPE_GENDER,
		TYPE_COMPLAIN_FLAG,
		TYPE_CALLING_FLAG,
		TYPE_SICK_FLAG,
		TYPE_DIAPER_FLAG,
		/// <summary>
		/// Numbering starts at zero, so this equals the eleven members before it.
		/// </summary>
		STATUS_TYPE_MAX,	// パラメータ数
	};

	/** プレイヤーの状態 */
	public enum PlayerConditionState
	{
		/// <summary>
		/// RaiseCondition has no case for TYPE_NONE, so it changes nothing but still saves.
		/// </summary>
		TYPE_NONE,
		TYPE_SLEEPY,
		TYPE_SLEEPING,
		TYPE_SICK,
		TYPE_DIAPER
	};

	/** プレイヤーの性別. */
	public enum Gender
	{
		GENDER_MALE = 0,
		GENDER_FEMALE,
	};

	//-----------------------------------------------------------------
	// ステータス情報.
	//-----------------------------------------------------------------
	/** プレイヤーのステータス. */
	[System.Serializable]
	public class PlayerStatus
	{
		/// <summary>
		/// Stays true until SetDefaultParam runs; while it is true RaiseCondition ignores every
		/// condition change.
		/// </summary>
		public bool		isNew_;				// 新規に生成したかどうか
		public float	weight_;			// 体重.
		public int		satiety_;			// 満腹度.
		public int		feel_;				// 満足度.
		public float	strength_;			// 体力.
		public float	intelligence_;		// 知性.
		public float	magic_;				// 魔力.
		public Define.CharaId charaId_;		// キャラクターID
		/// <summary>
		/// RegisterCollectCostumeCharacter adds an ID only if it is not already present.
		/// </summary>
		public List<Define.CharaId> collectCostume_;	// 集めたコスチューム
		public bool		isSleepy_;			// 眠いか
		public bool		isSleeping_;		// 寝てるかどうか.
		public bool		isSick_;			// 風邪を引いてるか
		public bool		isDiaper_;			// おむつ状態かどうか

		//-----------------------------------------------------------------
		// コンストラクタ.
		//-----------------------------------------------------------------
		public PlayerStatus()
		{
			// Any freshly constructed status, including the fallback passed to SaveData.GetClass,
			// therefore starts flagged as new.
			InitializeStatus();
		}

		//-----------------------------------------------------------------
		// ステータスを初期化.
		//-----------------------------------------------------------------
		public void InitializeStatus()
		{
			isNew_ = true;
			weight_ = 0.0f;
			// These hold until SetDefaultParam replaces them with database values; with satiety
			// and feel at 2, IsEmptySatiety and IsEmptyFeel report false for a new status.
			satiety_ = 2;
			feel_ = 2;
			strength_ = 0.0f;
			intelligence_ = 0.0f;
			magic_ = 0.0f;
			charaId_ = Define.CharaId.CHID_MASTER_M;
			// A new list is created, so resetting the status drops every collected costume.
			collectCostume_ = new List<Define.CharaId>();
			collectCostume_.Clear();
			isSleepy_ = false;
			isSleeping_ = false;
			isSick_ = false;
			isDiaper_ = false;
		}

		//-----------------------------------------------------------------
		// ステータスの初期値を設定.
		//-----------------------------------------------------------------
		public void SetDefaultParam()
		{
			// Clearing the flag first marks the status as hatched, and RaiseCondition accepts
			// changes from then on.
			isNew_ = false;
			// Weight reads a gender-specific database entry chosen by GameController.IsMale; every
			// other stat reads a single shared entry.
			GrowthDatabase.StatusInfo weightInfo = SingletonMonoBehaviour<GameController>.Instance.IsMale() ?
				SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("WEIGHT_MALE") :
				SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("WEIGHT_FEMALE");
			weight_ = weightInfo.GetInitValue();

			GrowthDatabase.StatusInfo satietyInfo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("SATIETY");
			// Satiety and feel are whole numbers, so the initial value is truncated toward zero;
			// for example, 3.7 becomes 3.
			satiety_ = (int)satietyInfo.GetInitValue();

			GrowthDatabase.StatusInfo feelInfo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("FEEL");
			feel_ = (int)feelInfo.GetInitValue();

			GrowthDatabase.StatusInfo strInfo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("STRENGTH");
			strength_ = strInfo.GetInitValue();

			GrowthDatabase.StatusInfo intInfo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("INTELLIGENCE");
			intelligence_ = intInfo.GetInitValue();

			GrowthDatabase.StatusInfo magicInfo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("MAGIC");
			magic_ = magicInfo.GetInitValue();

			// The base costume follows the same gender check as weight.
			charaId_ = SingletonMonoBehaviour<GameController>.Instance.IsMale() ?
				Define.CharaId.CHID_MASTER_M : Define.CharaId.CHID_MASTER_F;
		}
	};
	/** プレイヤーのステータス情報 */
	private PlayerStatus status_ = new PlayerStatus();

    /// <summary>
    /// Holds a lower and an upper bound for one stat. Because the instances are fields, Set changes
    /// the stored bounds in place. An instance that was never set keeps both bounds at the type's
    /// default of zero.
    /// </summary>
    private struct ParameterInfo<T>
    {
        private T min_;
        private T max_; 
        public void Set(T min, T max)
        {
            min_ = min;
            max_ = max;
        }

        public T GetMin() { return min_; }
        public T GetMax() { return max_; }
    }

    /// <summary>
    /// Filled by InitStatusDB. The int ranges pair with the int fields satiety_ and feel_, and the
    /// float ranges pair with the float stats.
    /// </summary>
    private ParameterInfo<float> WEIGHT_INFO;
    private ParameterInfo<int> SATIETY_INFO;
    private ParameterInfo<int> FEEL_INFO;
    private ParameterInfo<float> STR_INFO;
    private ParameterInfo<float> INT_INFO;
    private ParameterInfo<float> MAG_INFO;

	//-----------------------------------------------------------------
	// 初期化.
	//-----------------------------------------------------------------
	private void Initialize()
	{
        // The ranges are loaded before the saved status, so later AddPlayerStatus calls clamp
        // against the database bounds.
        InitStatusDB();

		// Returns the saved status if there is one, otherwise a new one flagged isNew_. This path
		// does not call SetDefaultParam.
		status_ = SaveData.GetClass<PlayerStatus>("PlayerStatus", new PlayerStatus());

		// 選択されているコスチュームに変更
		MessageSender.SendWithTag<Define.CharaId>(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"ChangeCostume",
			status_.charaId_
		);

		// プレイヤーの状態をチェック
		CheckStatus();
	}

    //-----------------------------------------------------------------
    // DBの初期化
    //-----------------------------------------------------------------
    private void InitStatusDB() {
        // If the database instance is missing, every range keeps its zero default. AddPlayerStatus
        // would then clamp each stat to 0, and IsStatusMax would report any value of 0 or more as
        // the maximum.
        if (SingletonMonoBehaviour<GrowthDatabase>.Instance != null) {
            GrowthDatabase.StatusInfo info =
            SingletonMonoBehaviour<GameController>.Instance.IsMale() ?
            SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("WEIGHT_MALE") :
            SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("WEIGHT_FEMALE");
            // The weight range uses the gender reported at the moment of this call.
            WEIGHT_INFO.Set(info.GetLowerValue(), info.GetUpperValue());

            info = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("SATIETY");
            // The int casts truncate the bounds; for example, an upper value of 5.9 gives 5.
            SATIETY_INFO.Set((int)info.GetLowerValue(), (int)info.GetUpperValue());

            info = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("FEEL");
            FEEL_INFO.Set((int)info.GetLowerValue(), (int)info.GetUpperValue());

            info = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("STRENGTH");
            STR_INFO.Set(info.GetLowerValue(), info.GetUpperValue());

            info = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("INTELLIGENCE");
            INT_INFO.Set(info.GetLowerValue(), info.GetUpperValue());

            info = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindStatusInfo("MAGIC");
            MAG_INFO.Set(info.GetLowerValue(), info.GetUpperValue());
        }
    }

	//-----------------------------------------------------------------
	// ステータス情報の初期化
	//-----------------------------------------------------------------
	private void InitializeStatus()
	{
		// The field starts as a new status, so the first call proceeds. After a status has been
		// loaded or defaulted, later calls return at once.
		if(!status_.isNew_)
		{
			return;
		}

        InitStatusDB();

		// セーブデータが引数の型で存在しなければ第二引数を返し、存在したら値を返す
		status_ = SaveData.GetClass<PlayerStatus>("PlayerStatus", new PlayerStatus());

		// 一番最初の状態
		if(status_.isNew_)
		{
			// Only a status that is still flagged new receives database defaults; a loaded status
			// keeps its values.
			status_.SetDefaultParam();
		}

		// 選択されているコスチュームに変更
		MessageSender.SendWithTag<Define.CharaId>(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"ChangeCostume",
			status_.charaId_
		);

		// プレイヤーの状態をチェック
		CheckStatus();
	}

	//-----------------------------------------------------------------
	// プレイヤーの状態をチェック
	//-----------------------------------------------------------------
	private void CheckStatus()
	{
		// ゲームクリア済みならお別れする
		if(SingletonMonoBehaviour<GameController>.Instance.IsGameClear())
		{
			// A cleared game outranks every other condition and ends the check.
			MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "OnFarewell");
			return;
		}

		// 睡眠中かどうか
		if(IsSleeping())
		{
			// Sleep outranks every need below, so a sleeping player gets neither a calling nor a
			// complaint action.
			MessageSender.SendWithTag<PlayerController.PlayerActionType>(
				Define.GetTagName(Define.TagId.TAG_PLAYER),
				"PlayAction",
				PlayerController.PlayerActionType.ACT_SLEEP
			);
			return;
		}

		// Records whether one of the need actions below was sent; the sick check uses it to choose
		// between AddSick and ACT_SICK.
		bool isIndispose	= false;
		// 呼びかけ可能かどうか
		if( SingletonMonoBehaviour<GameController>.Instance.CanSing() )
		{
			// The chain below checks in priority order: CanSing, then diaper, then sleepy, then an
			// empty satiety or feel, and at most one action is sent. For example, a diaper
			// together with satiety 0 gives a single ACT_COMPLAIN from the diaper branch.
			isIndispose	= true;
			// アクション・呼びかけ
			MessageSender.SendWithTag<PlayerController.PlayerActionType>(
				Define.GetTagName(Define.TagId.TAG_PLAYER),
				"PlayAction",
				PlayerController.PlayerActionType.ACT_CALLING
			);
		}
		// おむつが交換されていない場合は不快なので
		else if(IsDiaper())
		{
			isIndispose	= true;
			// アクション・不満
			MessageSender.SendWithTag<PlayerController.PlayerActionType>(
				Define.GetTagName(Define.TagId.TAG_PLAYER),
				"PlayAction",
				PlayerController.PlayerActionType.ACT_COMPLAIN
			);
		}
		// 眠いと不満
		else if(IsSleepy())
		{
			isIndispose	= true;
			MessageSender.SendWithTag<PlayerController.PlayerActionType>(
				Define.GetTagName(Define.TagId.TAG_PLAYER),
				"PlayAction",
				PlayerController.PlayerActionType.ACT_CALLING_WITH_COMPLAIN
			);
		}
		// 満腹度or満足度が0の場合
		else if(IsEmptySatiety() || IsEmptyFeel())
		{
			// Either stat at 0 or below is enough to trigger this branch.
			isIndispose	= true;
			MessageSender.SendWithTag<PlayerController.PlayerActionType>(
				Define.GetTagName(Define.TagId.TAG_PLAYER),
				"PlayAction",
				PlayerController.PlayerActionType.ACT_COMPLAIN
			);
		}

		// 風邪を引いている場合
		if(IsSick())
		{
			// For example, a sick player with an empty feel gets ACT_COMPLAIN followed by AddSick,
			// while a player who is only sick gets ACT_SICK.
			if(isIndispose)
			{
				// ゲージ消費速度UP
				MessageSender.SendWithTag(
					Define.GetTagName(Define.TagId.TAG_PLAYER),
					"AddSick"
				);
			}
			else
			{
				// アクション・体調不良
				MessageSender.SendWithTag<PlayerController.PlayerActionType>(
					Define.GetTagName(Define.TagId.TAG_PLAYER),
					"PlayAction",
					PlayerController.PlayerActionType.ACT_SICK
				);
			}
			// Sickness always ends the check, so the default action below is never sent while the
			// player is sick.
			return;
		}
		// 指摘事項があったら
		else if(isIndispose)
		{
			// A need action was already sent, so the default action must not override it.
			return;
		}

		// Needs an Animator on this same GameObject; only layer 0 is checked.
		Animator animator = GetComponent<Animator>();
		AnimatorStateInfo animatorStateInfo	= animator.GetCurrentAnimatorStateInfo(0);
		int id = Animator.StringToHash("stamdby_1");
		// If layer 0 is already in the state named "stamdby_1", the default action is not sent
		// again.
		if (animatorStateInfo.shortNameHash != id) {
			// アクション・通常
			MessageSender.SendWithTag<PlayerController.PlayerActionType>(
				Define.GetTagName(Define.TagId.TAG_PLAYER),
				"PlayAction",
				PlayerController.PlayerActionType.ACT_DEFAULT
			);
		}
	}

	//-----------------------------------------------------------------
	// 生成時.
	//-----------------------------------------------------------------
	private void Awake()
	{
		// 既にインスタンスが存在したら破棄
		if(this != SingletonMonoBehaviour<PlayerStatusManager>.Instance)
		{
			// A duplicate removes its whole GameObject, not just this component.
			Destroy(gameObject);
			return;
		}
	}

	//-----------------------------------------------------------------
	// 開始時.
	//-----------------------------------------------------------------
	private void Start()
	{
		Initialize();
	}

	//-----------------------------------------------------------------
	// 更新.
	//-----------------------------------------------------------------
	private void Update()
	{
		// デバッグビルドのみキー入力を受け付ける
		if(Debug.isDebugBuild)
		{
			// Only debug builds read the F5 to F11 keys.
			DebugInput();
		}
	}

	//-----------------------------------------------------------------
	// プレイヤーパラメータを加算する
	// args[0] : パラメータタイプ
	// args[1] : 増減値
	//-----------------------------------------------------------------
	private void AddPlayerStatus(object[] args)
	{
		// 引数の数が正しくなかったら
		if(args.Length < 2)
		{
			// Calls with fewer than two arguments change nothing and save nothing; any extra
			// arguments are ignored.
			return;
		}

		// Both start as the raw delta, so a type without a case logs the delta on both sides.
		object beforeStatusValue	= args[1];
		object afterStatusValue		= args[1];
		// args[0] must be a boxed PlayerStatusType or its underlying int. args[1] must box exactly
		// a float for weight, strength, intelligence and magic, and exactly an int for satiety and
		// feel. Any other boxed type makes the unboxing throw InvalidCastException.
		PlayerStatusType statusType	= (PlayerStatusType)args[0];

		switch(statusType)
		{
		// 体重. (f)
		case PlayerStatusType.TYPE_WEIGHT:
			beforeStatusValue		= status_.weight_;
			// Adds the delta and clamps the sum into the database range; with a range of 0 to 50,
			// 49.5 + 2.0 gives 51.5, which is stored as 50.
			status_.weight_			= Mathf.Clamp(status_.weight_ + (float)args[1], WEIGHT_INFO.GetMin(), WEIGHT_INFO.GetMax());
			afterStatusValue		= status_.weight_;
			break;
		// 満腹度.
		case PlayerStatusType.TYPE_SATIETY:
			beforeStatusValue		= status_.satiety_;
			// With a range of 0 to 4, satiety 1 plus -3 gives -2, which is clamped to 0, and
			// IsEmptySatiety then reports true.
			status_.satiety_		= Mathf.Clamp(status_.satiety_ + (int)args[1], SATIETY_INFO.GetMin(), SATIETY_INFO.GetMax());
			afterStatusValue		= status_.satiety_;
			break;
		// 満足度.
		case PlayerStatusType.TYPE_FEEL:
			beforeStatusValue		= status_.feel_;
			status_.feel_			= Mathf.Clamp(status_.feel_ + (int)args[1], FEEL_INFO.GetMin(), FEEL_INFO.GetMax());
			afterStatusValue		= status_.feel_;
			break;
		// 体力. (f)
		case PlayerStatusType.TYPE_STRENGTH:
			beforeStatusValue		= status_.strength_;
			status_.strength_		= Mathf.Clamp(status_.strength_ + (float)args[1], STR_INFO.GetMin(), STR_INFO.GetMax());
			afterStatusValue		= status_.strength_;
			break;
		// 知性. (f)
		case PlayerStatusType.TYPE_INTELLIGENCE:
			beforeStatusValue		= status_.intelligence_;
			status_.intelligence_	= Mathf.Clamp(status_.intelligence_ + (float)args[1], INT_INFO.GetMin(), INT_INFO.GetMax());
			afterStatusValue		= status_.intelligence_;
			break;
		// 魔力. (f)
		case PlayerStatusType.TYPE_MAGIC:
			beforeStatusValue		= status_.magic_;
			status_.magic_			= Mathf.Clamp(status_.magic_ + (float)args[1], MAG_INFO.GetMin(), MAG_INFO.GetMax());
			afterStatusValue		= status_.magic_;
			break;
		// Gender and flag types change nothing here but still reach the save and the log below.
		default:
			break;
		}

		// 満腹度or満足度だったら
		if(statusType == PlayerStatusType.TYPE_SATIETY ||
		   statusType == PlayerStatusType.TYPE_FEEL)
		{
			// タイマーリセット
			MessageSender.SendWithTag<PlayerStatusType>(
				Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER),
				"ResetTimer",
				statusType
			);

			//ステータスの見た目を変更させる命令を送る
			MessageSender.SendWithTag(
				"StatusUI",
				"SetStatus",
				new object[] {
					statusType,
					afterStatusValue
				}
			);
		}

		// セーブデータに反映させる
		SaveData.SetClass<PlayerStatus>("PlayerStatus", status_);

		// Logs the values before and after clamping, so a delta stopped by a bound shows the same
		// value on both sides.
		Debug.Log("Registered player status data. [type : " + statusType + "]  [" + beforeStatusValue + " -> " + afterStatusValue + "]");

		// パラメータチェック画面が開かれていたら
		UpdateParameterCheckMenu(statusType);
	}

	//-----------------------------------------------------------------
	// プレイヤーのキャラクターIDを設定
	//-----------------------------------------------------------------
	private void SetCharaId(Define.CharaId charaId)
	{
		// Only stores and saves the ID; no costume change is sent from here.
		status_.charaId_ = charaId;

		// セーブデータに反映させる
		SaveData.SetClass<PlayerStatus>("PlayerStatus", status_);
	}

	//-----------------------------------------------------------------
	// 収集した衣装のキャラクターを登録する
	//-----------------------------------------------------------------
	private void RegisterCollectCostumeCharacter(Define.CharaId charaId)
	{
		// 登録されていなかったら
		if(status_.collectCostume_.Contains(charaId) == false)
		{
			// The save below runs whether or not anything was added.
			status_.collectCostume_.Add(charaId);
		}

		// セーブデータに反映させる
		SaveData.SetClass<PlayerStatus>("PlayerStatus", status_);
	}

	//-----------------------------------------------------------------
	// 装備中のキャラクターIDを取得
	//-----------------------------------------------------------------
	public Define.CharaId GetEquipedCharaID()
	{
		// Returns the same field as GetCurrentCharaId.
		return status_.charaId_;
	}

	//-----------------------------------------------------------------
	// プレイヤーの状態を更新する
	// args[0] : PlayerConditionState
	// args[1] : フラグ.
	//-----------------------------------------------------------------
	private void RaiseCondition(object[] args)
	{
		// 卵から孵ってなかったら何もしない
		if(status_.isNew_ == true)
		{
			// Until SetDefaultParam clears isNew_, every condition change is dropped and nothing
			// is saved.
			return;
		}

		// 引数の数が正しくなかったら
		if(args.Length < 2)
		{
			return;
		}

		// args[0] must box a PlayerConditionState and args[1] must box a bool; any other boxed
		// type makes the unboxing throw.
		PlayerConditionState conditionType	= (PlayerConditionState)args[0];
		bool value	= (bool)args[1];

		switch(conditionType)
		{
		// 眠い
		case PlayerConditionState.TYPE_SLEEPY:
			// 寝てたら眠くならないので
			if(IsSleeping() == false)
			{
				// While the player is asleep, both setting and clearing this flag are ignored;
				// only setting it runs CheckStatus.
				status_.isSleepy_	= value;
				// 寝かせるのは「まぶし」のタイミングでやる
				if(value == true)
				{
					CheckStatus();
				}
			}
			break;
		// 寝てるかどうか
		case PlayerConditionState.TYPE_SLEEPING:
		{
			// 睡眠フラグを退避
			bool isOldSleeping	= status_.isSleeping_;
			// Both falling asleep and waking clear sleepiness.
			status_.isSleepy_		= false;
			status_.isSleeping_		= value;
			
			// 起きたら寝る
			if(value == true)
			{
				// ステートを睡眠中に
				MessageSender.SendWithTag(
					Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER),
					"OnSleep"
				);

				// アクション・睡眠
				MessageSender.SendWithTag<PlayerController.PlayerActionType>(
					Define.GetTagName(Define.TagId.TAG_PLAYER),
					"PlayAction",
					PlayerController.PlayerActionType.ACT_SLEEP
				);

				// 睡眠時の背景色に変更する指示
				MessageSender.SendWithTag<bool>(
					Define.GetTagName(Define.TagId.TAG_CHARACTER_BACKGROUND),
					"ChangeSleepingColor",
					true
				);

			}
			// 寝てたら起こす
			else
			{
				// 寝てたら起きるアニメーションを流す
				if(isOldSleeping == true)
				{
					// WakeUp plays only on a real change from asleep to awake. Clearing a flag
					// that was already clear runs CheckStatus instead.
					MessageSender.SendWithTag(
						Define.GetTagName(Define.TagId.TAG_PLAYER),
						"WakeUp"
					);
				}
				else
				{
					// プレイヤーの状態をチェック
					CheckStatus();
				}

				// 睡眠時の背景色に変更する指示
				MessageSender.SendWithTag<bool>(
					Define.GetTagName(Define.TagId.TAG_CHARACTER_BACKGROUND),
					"ChangeSleepingColor",
					false
				);
			}
		}
			break;
		// 風邪を引いてるか
		case PlayerConditionState.TYPE_SICK:
			// Setting sickness re-runs CheckStatus; clearing it sends ResetSickTimer instead.
			status_.isSick_ = value;

			if(value == true)
			{
				// プレイヤーの状態をチェック
				CheckStatus();
			}
			else
			{
				// コンディションを判定するタイマーの値を戻す
				MessageSender.SendWithTag(
					Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER),
					"ResetSickTimer"
				);
			}
			break;
		// おむつ状態かどうか
		case PlayerConditionState.TYPE_DIAPER:
			// Clearing this flag sends the same ResetSickTimer message that clearing sickness
			// sends.
			status_.isDiaper_ = value;

			if(value == true)
			{
				// プレイヤーの状態をチェック
				CheckStatus();
			}
			else
			{
				// コンディションを判定するタイマーの値を戻す
				MessageSender.SendWithTag(
					Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER),
					"ResetSickTimer"
				);
			}
			break;
		// TYPE_NONE lands here, and the status is still saved below.
		default:
			break;
		}

		// セーブデータに反映させる
		SaveData.SetClass<PlayerStatus>("PlayerStatus", status_);
	}

	//-----------------------------------------------------------------
	// 最大値なのか判定する
	// type : タイプ
	// return:最大値だったら true
	//-----------------------------------------------------------------
	public bool IsStatusMax(PlayerStatusType type)
	{
		// A stat counts as maximal at or above its upper bound. After AddPlayerStatus has clamped
		// it, that means equal to the bound.
		switch(type)
		{
		// 体重. (f)
		case PlayerStatusType.TYPE_WEIGHT:
			return (status_.weight_ >= WEIGHT_INFO.GetMax());
		// 満腹度.
		case PlayerStatusType.TYPE_SATIETY:
			return (status_.satiety_ >= SATIETY_INFO.GetMax());
		// 満足度.
		case PlayerStatusType.TYPE_FEEL:
			return (status_.feel_ >= FEEL_INFO.GetMax());
		// 体力. (f)
		case PlayerStatusType.TYPE_STRENGTH:
			return (status_.strength_ >= STR_INFO.GetMax());
		// 知性. (f)
		case PlayerStatusType.TYPE_INTELLIGENCE:
			return (status_.intelligence_ >= INT_INFO.GetMax());
		// 魔力. (f)
		case PlayerStatusType.TYPE_MAGIC:
			return (status_.magic_ >= MAG_INFO.GetMax());
		// Gender and flag types always report false.
		default:
			break;
		}

		// 最大値ではなかったら
		return false;
	}

	//-----------------------------------------------------------------
	// ゲームをリセット
	//-----------------------------------------------------------------
	private void ResetGame()
	{
		// 初期化
		status_.InitializeStatus();

		// 初期化したのでボディのコスチュームを変更
		MessageSender.SendWithTag<Define.CharaId>(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"ChangeCostume",
			Define.GetMasterCharaId(SingletonMonoBehaviour<GameController>.Instance.GetPlayerGender())
		);

		// セーブデータに反映させる
		SaveData.SetClass<PlayerStatus>("PlayerStatus", status_);
	}

	//-----------------------------------------------------------------
	// 眠いか
	//-----------------------------------------------------------------
	public bool IsSleepy()
	{
		return status_.isSleepy_;
	}

	//-----------------------------------------------------------------
	// 寝てるか
	//-----------------------------------------------------------------
	public bool IsSleeping()
	{
		return status_.isSleeping_;
	}

	//-----------------------------------------------------------------
	// 風邪を引いているか.
	//-----------------------------------------------------------------
	public bool IsSick()
	{
		return status_.isSick_;
	}

	//-----------------------------------------------------------------
	// オムツ状態かどうか.
	//-----------------------------------------------------------------
	public bool IsDiaper()
	{
		return status_.isDiaper_;
	}

	//-----------------------------------------------------------------
	// 満腹度が0か.
	//-----------------------------------------------------------------
	public bool IsEmptySatiety()
	{
		// Uses <= 0, so a negative stored value also counts as empty.
		return status_.satiety_ <= 0;
	}

	//-----------------------------------------------------------------
	// 満足度が0か.
	//-----------------------------------------------------------------
	public bool IsEmptyFeel()
	{
		return status_.feel_ <= 0;
	}

	//-----------------------------------------------------------------
	// 空腹度を取得
	//-----------------------------------------------------------------
	public int GetSatiety()
	{
		return status_.satiety_;
	}

	//-----------------------------------------------------------------
	// 満足度を取得
	//-----------------------------------------------------------------
	public int GetFeel()
	{
		return status_.feel_;
	}

	//-----------------------------------------------------------------
	// 現在のキャラクターIDを取得.
	//-----------------------------------------------------------------
	public Define.CharaId GetCurrentCharaId()
	{
		return status_.charaId_;
	}

	//-----------------------------------------------------------------
	// デバッグキー入力処理
	//-----------------------------------------------------------------
	private void DebugInput()
	{
		// 満腹度
		if(Input.GetKey(KeyCode.F5))
		{
			// F5 must be held while an arrow key is pressed; each press sends one step.
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				// Sends to the object named Player; the boxed 1 is an int, which matches the int
				// unboxing for satiety.
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_SATIETY, 1 } );
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_SATIETY, -1 } );
			}
		}

		// 満足度
		if(Input.GetKey(KeyCode.F6))
		{
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_FEEL, 1 } );
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_FEEL, -1 } );
			}
		}

		// 体力
		if(Input.GetKey(KeyCode.F9))
		{
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				// Float stats get 1.0f because AddPlayerStatus unboxes them as float.
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_STRENGTH, 1.0f } );
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_STRENGTH, -1.0f } );
			}
		}

		// 知性
		if(Input.GetKey(KeyCode.F10))
		{
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_INTELLIGENCE, 1.0f } );
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_INTELLIGENCE, -1.0f } );
			}
		}

		// 魔力
		if(Input.GetKey(KeyCode.F11))
		{
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_MAGIC, 1.0f } );
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				MessageSender.Send("Player", "AddPlayerStatus", new object[] { PlayerStatusType.TYPE_MAGIC, -1.0f } );
			}
		}
	}

	//-----------------------------------------------------------------
	// パラメータチェック画面が開かれていた場合は更新できるように命令を送りたい.
	// params type : タイプ
	//-----------------------------------------------------------------
	private void UpdateParameterCheckMenu(PlayerStatusType type)
	{
		// メニューコントローラーが存在しなかったら
		if(!SingletonMonoBehaviour<MenuController>.Instance)
		{
			// Without a MenuController instance nothing is sent.
			return;
		}
		// 現在開かれているメニューが「パラメータチェック」でなければ

		if(SingletonMonoBehaviour<MenuController>.Instance.GetCurrentMenuType() != MenuCommonData.MenuType.MENU_PARAMETER_CHECK)
		{
			return;
		}

		// メニュー格納用の親オブジェが見つからなかったら
		GameObject parentObj = GameObject.FindWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CANVAS));
		// Only the first child of the object tagged as the menu canvas is examined.
		if(parentObj.transform.childCount <= 0)
		{
			return;
		}

		// メニューが見つからなかったら
		GameObject obj	= parentObj.transform.GetChild(0).gameObject;
		// The child must carry a ParameterCheckMenu component to receive the message.
		if(obj.GetComponent<ParameterCheckMenu>() == null)
		{
			return;
		}

		// Sends only the changed stat type to that child.
		MessageSender.SendWithObject<PlayerStatusType>(obj, "SetParameterValue", type);
	}
}
