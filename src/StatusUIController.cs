/*
 * Builds the status panel: Start attaches a StatusUICommon to each named child and labels it, then
 * starts a coroutine that waits until every row and heart has started before filling hearts from
 * the saved player status. Later updates arrive through SetStatus as an object array holding the
 * status type and its value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatusUIController : MonoBehaviour
{
    /// <summary>
    /// Both tables must cover every status type passed to InitializeStatusList or SetStatus; the
    /// dictionary indexer throws on a missing key.
    /// </summary>
    private readonly Dictionary<PlayerStatusManager.PlayerStatusType, string> STATUS_OBJECT_NAME_LIST =
        new Dictionary<PlayerStatusManager.PlayerStatusType, string>()
    {
        { PlayerStatusManager.PlayerStatusType.TYPE_SATIETY, "ItemHunger" },
        { PlayerStatusManager.PlayerStatusType.TYPE_FEEL, "ItemMood" },
    };

    private readonly Dictionary<PlayerStatusManager.PlayerStatusType, string> STATUS_NAME_TEXT_ID_LIST =
        new Dictionary<PlayerStatusManager.PlayerStatusType, string>()
    {
        { PlayerStatusManager.PlayerStatusType.TYPE_SATIETY, "SYS_master_parameter_satiety" },
        { PlayerStatusManager.PlayerStatusType.TYPE_FEEL, "SYS_master_parameter_feel" },
    };

    private Dictionary<PlayerStatusManager.PlayerStatusType, StatusUICommon> statusList_;

    private void Start()
    {
        RegisterStatusObjects();

        StartCoroutine( InitializeHeart() );
    }

    private void SetStatus(object[] args) 
    {
        // args[0] is cast to the status type and args[1] to an int; fewer than two entries are
        // logged and ignored.
        if ( args.Length < 2 )
        {
            Debug.LogError( "[" + this.GetType().ToString() + "] Error: received invalid parameter args " + args );
            return;
        }

        statusList_[ (PlayerStatusManager.PlayerStatusType)args[0] ].SetStatus( (int)args[1] );
    }

    private void RegisterStatusObjects()
    {
        statusList_ = new Dictionary<PlayerStatusManager.PlayerStatusType, StatusUICommon>();

        // 登録したOBJETCT_NAME_LISTの並びでUIを初期化しないと、UI配置がおかしくなるので注意
        InitializeStatusList( PlayerStatusManager.PlayerStatusType.TYPE_SATIETY );
        InitializeStatusList( PlayerStatusManager.PlayerStatusType.TYPE_FEEL );
    }

    private void InitializeStatusList( PlayerStatusManager.PlayerStatusType statusType )
    {
        // transform.Find looks up a direct child by name, and the new component's Start runs
        // later, so its hearts are not ready yet.
        GameObject statusObject = transform.Find( STATUS_OBJECT_NAME_LIST[ statusType ] ).gameObject;
        statusList_.Add( statusType, statusObject.AddComponent<StatusUICommon>() );
        statusList_[ statusType ].SetStatusNameText( STATUS_NAME_TEXT_ID_LIST[ statusType ] );
    }

    private IEnumerator InitializeHeart()
    {
        // Hearts are only registered in each row's Start, so filling them earlier would be dropped
        // by the null check in StatusUICommon.SetStatus.
        while ( !IsEnabledToInitializeHeart() )
        {
            // 有効になるまで1フレーム待つ
            yield return null;
        }

        // ヘルプ用にUIの描画位置とstatusList_のindexを一致させるように
        // 初期化処理をStart処理へ移動したため、statusListを見ながらの処理は
        // 非同期に行うようにした
        PlayerStatusManager.PlayerStatus playerStatus = SaveData.GetClass<PlayerStatusManager.PlayerStatus>( "PlayerStatus", new PlayerStatusManager.PlayerStatus() );
        // Values come from the saved PlayerStatus entry, read with a new PlayerStatus passed as
        // the default.
        statusList_[ PlayerStatusManager.PlayerStatusType.TYPE_SATIETY ].SetStatus( playerStatus.satiety_ );
        statusList_[ PlayerStatusManager.PlayerStatusType.TYPE_FEEL ].SetStatus( playerStatus.feel_ );
    }

    /// <summary>
    /// 子ハートの描画状態初期化が有効になったかチェック
    /// </summary>
    private bool IsEnabledToInitializeHeart()
    {
        // An empty dictionary passes; otherwise every row must report that it and its hearts have
        // started.
        foreach ( StatusUICommon status in statusList_.Values )
        {
            if ( !status.IsEnabledToInitializeHeart() )
            {
                return false;
            }
        }

        return true;
    }
}
