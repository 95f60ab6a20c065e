/*
 * Holds the gallery unlock types: a three-state unlock flag, a serializable record pairing a
 * character ID with its flag, and the per-character key that unlock data is saved under. A new or
 * cleared record means no character and locked.
 */
using UnityEngine;

public class GalleryData : MonoBehaviour {

    /// <summary>
    /// This prefix is shared by every character's unlock key.
    /// </summary>
    private static readonly string SAVE_DATA_KEY_COMMON = "UnlockData";

    //--------------------------------------------------------
    // 解放フラグ
    //--------------------------------------------------------
    public enum UnlockFlag
    {
        FLAG_LOCKED,                // 未解放
        FLAG_NEW_UNLOCKED,          // 新規解放
        FLAG_UNLOCKED,              // 解放済み


    }

    //--------------------------------------------------------
    // 衣装解放情報クラス
    //--------------------------------------------------------
    [System.Serializable]
    public class CostumeUnlockData
    {
        //======================================================
        // メンバ
        //======================================================
        /// <summary>
        /// キャラクタID
        /// </summary>
        [SerializeField]
        private Define.CharaId charaId_;

        /// <summary>
        /// 解放フラグ
        /// </summary>
        [SerializeField]
        private UnlockFlag unlockFlag_;


        //======================================================
        // メソッド
        //======================================================
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CostumeUnlockData()
        {
            // The parameterless constructor starts from the cleared state, which serialization
            // also relies on when it creates an instance.
            clear();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="charaId">キャラクタID</param>
        /// <param name="unlockFlag">解放フラグ</param>
        public CostumeUnlockData(Define.CharaId charaId, UnlockFlag unlockFlag)
        {
            charaId_ = charaId;
            unlockFlag_ = unlockFlag;
        }

        /// <summary>
        /// クリア
        /// </summary>
        public void clear()
        {
            // CHID_NONE together with FLAG_LOCKED marks the record as empty.
            charaId_ = Define.CharaId.CHID_NONE;
            unlockFlag_ = UnlockFlag.FLAG_LOCKED;
        }

        /// <summary>
        /// キャラクタIDを取得
        /// </summary>
        public Define.CharaId GetCharaId()
        {
            return charaId_;
        }

        /// <summary>
        /// 解放フラグを取得
        /// </summary>
        public UnlockFlag GetUnlockFlag()
        {
            return unlockFlag_;
        }
    }

    //--------------------------------------------------------
    // 関数
    //--------------------------------------------------------
    public static string GetUnlockSaveDataKey(Define.CharaId charaId)
    {
        // The key is the prefix followed by whatever Define.GetCharaName returns for the ID,
        // giving one key for each character.
        return SAVE_DATA_KEY_COMMON + Define.GetCharaName(charaId);
    }
}
