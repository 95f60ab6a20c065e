/*
 * Abstract base for character actions, with an enum naming the action motions.
 */
using UnityEngine;


public abstract class CharacterActionBase
{
    // モーション指定用インデックス
    public enum CharacterActionType
    {
        ACTION_DRINK_MILK,          // 牛乳を飲む
        ACTION_EAT_SNACK,           // スナップ菓子を食べる
        ACTION_EAT_,                // ハンバーガーを食べる
        ACTION_TYPE_MAX
    };

    protected CharacterActionBase()
    {            
    }
        
    public void Create()
    {
    }
}
