/*
 * Base for food objects. On a direct destroy it looks up the GrowthDatabase entry for identify_
 * and sends the player an AddPlayerStatus message for each stat whose change is nonzero. A success
 * flag, true unless changed through SetSeccess, lets subclasses pick the player's reaction.
 */
using UnityEngine;

//-----------------------------------------------------
// 食べ物の基底クラス
//-----------------------------------------------------
public class FoodBase : OneshotObjectBase
{
    /// <summary>
    /// Defaults to true, so a food whose flag is never set counts as a success. SpecialFood reads
    /// it to choose between happiness and complaint.
    /// </summary>
    protected bool isSuccess_ = true;               // 料理が成功したか

    /// <summary>
    /// Called by name through SendMessage from PlayerController.PlayFood.
    /// </summary>
    private void SetSeccess(bool flag)
    {
        isSuccess_ = flag;
    }
    
    // オブジェクトが消えたときに呼ばれる
    protected override void OnEndStatusFlucCallback()
    {
        // データベースが生成されているか
        if (SingletonMonoBehaviour<GrowthDatabase>.Instance == null) {
            // Without the database there are no values to apply, so the stat step is skipped
            // silently.
            return;
        }

        // ステータスの変動値を取得する
        if (string.IsNullOrEmpty (identify_)) {
            // An empty key is logged and nothing is sent. MilkFood, SnackFood and SpecialFood set
            // their keys in their constructors.
            Debug.LogError ("[OnEndStatusFlucCallback] invalid identify. id -> " + identify_);
            return;
        }

        // 識別名に対応した変動値を取得する
        GrowthDatabase.CommandInfo commandInfo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindCommandInfo (identify_);

        // ステータス値を反映する
        foreach (PlayerStatusManager.PlayerStatusType type in System.Enum.GetValues(typeof(PlayerStatusManager.PlayerStatusType))) {
            // Every enum value is visited once, and each known type reads its own getter. Example:
            // weight 1.5f, satiety 0 and feel 2 produce two messages, (TYPE_WEIGHT, 1.5f) and
            // (TYPE_FEEL, 2).
            switch (type) {
            case PlayerStatusManager.PlayerStatusType.TYPE_WEIGHT:
                // 体重値を反映する
                float weightValue = commandInfo.GetWeightValue ();
                // Zero means no change, so no message is sent. Float stats are tested with
                // Equals(0.0f) and int stats with != 0.
                if (!weightValue.Equals (0.0f)) {

                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "AddPlayerStatus", type, weightValue);
                }
                break;
            case PlayerStatusManager.PlayerStatusType.TYPE_SATIETY:
                // 満腹度を反映する
                int satietyValue = commandInfo.GetSatietyValue ();
                if (satietyValue != 0) {
                    
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "AddPlayerStatus", type, satietyValue);
                }
                break;
            case PlayerStatusManager.PlayerStatusType.TYPE_FEEL:
                // 気持ちの値を反映する
                int feelValue = commandInfo.GetFeelValue ();
                if (feelValue != 0) {
                    
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "AddPlayerStatus", type, feelValue);
                }
                break;
            case PlayerStatusManager.PlayerStatusType.TYPE_STRENGTH:
                // 体力値を反映する
                float strengthValue = commandInfo.GetStrengthValue ();
                if (!strengthValue.Equals (0.0f)) {
                    
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "AddPlayerStatus", type, strengthValue);
                }
                break;
            case PlayerStatusManager.PlayerStatusType.TYPE_INTELLIGENCE:
                // 知力値を反映する
                float intenglligenceValue = commandInfo.GetIntelligenceValue ();
                if (!intenglligenceValue.Equals (0.0f)) {
                    
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "AddPlayerStatus", type, intenglligenceValue);
                }
                break;
            case PlayerStatusManager.PlayerStatusType.TYPE_MAGIC:
                // 魔力値を反映する
                float magicValue = commandInfo.GetMagicValue ();
                if (!magicValue.Equals (0.0f)) {
                    
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "AddPlayerStatus", type, magicValue);
                }
                break;
            // Enum values without a case here are ignored.
            default:
                // 存在しない種類は無視
                break;
            }
        }
    }
}
