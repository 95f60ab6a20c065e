using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------
// Description : タイトルに表示するコピーライトテキスト
//-------------------------------------------------------------
public class TitleCopyrightText : MonoBehaviour
{
    // コピーライトのテキストID
    private readonly string COPYRIGHT_TEXT_ID = "SYS_MENU_0-1_copyright";

    //-----------------------------------------
    // privateメンバ関数
    //-----------------------------------------
    // Use this for initialization
    void Start()
    {
        // This needs a Text component on the same GameObject.
        GetComponent<Text>().text = TextDatabaseSystem.Instance.GetText(COPYRIGHT_TEXT_ID);
    }
}
