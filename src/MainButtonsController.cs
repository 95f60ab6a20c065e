/*
 * Controls the main-screen buttons held in an inspector-assigned array whose positions match
 * MainButtonType values. Helpers switch interactivity or visibility for one button or for all of
 * them, and compose these into preset layouts: game over leaves only title and parameter usable,
 * and sleep adds costume to that. The game-over preset turns everything off first and then
 * re-enables, so the later single-button calls win. The object[] variants unpack an index and a
 * flag before delegating to the single-button setters.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainButtonsController : MonoBehaviour
{
    /// <summary>メインボタン種別</summary>
    public enum MainButtonType
    {
        MEAL   = 0, // ごはんボタン
        PLAY   = 1, // あそぶボタン
        DIAPER = 2, // おむつボタン
        SLEEP  = 3, // ねるボタン
        TREATMENT = 4,  // ちりょうボタン
        PARAMETER = 5,  // パラメータボタン
        COSTUME   = 6,    // きがえボタン
        TITLE   = 7,    // タイトルボタン
    }
    /// <summary>タイトルボタン種別</summary>
    public enum TitleButtonType
    {
        OPTION = 0,         // オプションボタン
        BANNER_LINK = 1,    // 各種Linkボタン
        BANNER_OBRORA = 2, // ポータルボタン
    }

    /// <summary>ボタンオブジェクトリストからボタンオブジェクトを取得</summary>
    [SerializeField]
    private GameObject[] buttonObjectList_;

    /// <summary>
    /// 全てのボタンの反応を有効/無効にする
    /// </summary>
    private void SetAllButtonInteractive( bool flag )
    {
        for ( int i = 0; i < buttonObjectList_.Length; i++ )
        {
            Button button = buttonObjectList_[ i ].GetComponent<Button>();
            button.interactable = flag;
        }
    }

    /// <summary>
    /// シングルボタンの反応を有効/無効にする
    /// </summary>
    private void SetButtonInteractive( object[] args )
    {
        // args must hold the button index as an int at position 0 and the flag as a bool at
        // position 1; any other type makes the unboxing casts throw.
        int buttonIndex = (int)args[ 0 ];
        bool isEnabled = (bool)args[ 1 ];

        SetSingleButtonInteractive( buttonIndex, isEnabled );
    }

    /// <summary>
    /// シングルボタンの反応を有効/無効にする
    /// </summary>
    private void SetSingleButtonInteractive(int buttonIndex, bool flag)
    {
        // Out-of-range indices are logged and ignored rather than thrown.
        if (0 <= buttonIndex && buttonIndex < buttonObjectList_.Length)
        {
            Button button = buttonObjectList_[buttonIndex].GetComponent<Button>();
            button.interactable = flag;
        }
        else
        {
            Debug.LogError( "[" + this.GetType().ToString() + "] Error: invalid button index " + buttonIndex );
        }
    }

    /// <summary>
    /// シングルボタンのActive状態を変更する
    /// </summary>
    private void SetButtonActive(object[] args)
    {
        // Same layout as SetButtonInteractive's args: the int index first, the bool flag second.
        int buttonIndex = (int)args[0];
        bool isEnabled = (bool)args[1];

        SetSingleButtonActive( buttonIndex, isEnabled );
    }

    /// <summary>
    /// 全てのボタンのActive状態を変更する
    /// </summary>
    private void SetAllButtonActive( bool flag )
    {
        // Goes through SetSingleButtonActive, so each button also has its child images toggled.
        for ( int i = 0; i < buttonObjectList_.Length; i++ )
        {
            SetSingleButtonActive( i, flag );
        }
    }

    /// <summary>
    /// シングルボタンのActive状態を変更する
    /// </summary>
    private void SetSingleButtonActive(int buttonIndex, bool flag)
    {
        if (0 <= buttonIndex && buttonIndex < buttonObjectList_.Length)
        {
            Button button = buttonObjectList_[buttonIndex].GetComponent<Button>();
            button.enabled = flag;

            // ボタンとその子コンポーネントのUIを全て表示切り替えする
            Image[] images = buttonObjectList_[buttonIndex].GetComponentsInChildren<Image>();
            for ( int i = 0; i < images.Length; i++ )
            {
                images[i].enabled = flag;
            }
        }
        else
        {
            Debug.LogError( "[" + this.GetType().ToString() + "] Error: invalid button index " + buttonIndex );
        }
    }

    /// <summary>
    /// 全ボタンを基本状態に遷移
    /// </summary>
    private void SetAllButtonAnimeNormal()
    {
        for ( int i = 0; i < buttonObjectList_.Length; i++ )
        {
            // Entries without a CommonButton are skipped.
            CommonButton buttonCommon = buttonObjectList_[ i ].GetComponent<CommonButton>();
            if ( buttonCommon != null )
            {
                buttonCommon.SetAnimeNormal();
            }
        }
    }

    /// <summary>
    /// ゲームオーバー状態のボタン配置を設定する
    /// </summary>
    private void SetButtonsGameOverState()
    {
        // 全ボタンを無効
        SetAllButtonInteractive( false );
        
        // タイトルボタンのみ有効にしておく
        SetSingleButtonInteractive( (int)MainButtonType.TITLE, true );

        // ゲームオーバー時は変わらないので、通常時から
        // パラメーターボタンを元に戻す
        SetSingleButtonInteractive( (int)MainButtonType.PARAMETER, true );
    }

    /// <summary>
    /// 就寝状態のボタン配置を設定する
    /// </summary>
    private void SetButtonsSleepState()
    {
        // ゲームオーバー状態と同じ状態にする
        SetButtonsGameOverState();

        // きがえボタンも有効にする
        SetSingleButtonInteractive( (int)MainButtonType.COSTUME, true );
    }
}
