/*
 * Holds the static lookup tables and helpers shared by the menu screens: menu IDs, area paths,
 * prefab names, sprite and icon filenames, and the rules that turn a menu into text IDs. Menu code
 * asks it which area a prefab-created child belongs in, finds that area under the tagged menu
 * canvas, and builds title and body text IDs from a menu's ID and a page index. Every lookup
 * indexes a dictionary directly, so a key absent from its table throws KeyNotFoundException rather
 * than returning a default. It also gates button callbacks on the menu and dialog state.
 */
using UnityEngine;
using System.Collections.Generic;

//画面構成クラス
public class MenuCommonData : MonoBehaviour
{
    //初期化時につかう配列
    private static readonly Dictionary<MenuType, string> MENU_ID_LIST = new Dictionary<MenuType, string>()
    {
        //option系
        { MenuType.MENU_OPTION_TOP        ,"0-1-2"  },
        { MenuType.MENU_MASTER_SELECT     ,"0-2"    },
        { MenuType.MENU_HOW_TO_PLAY_TOP   ,"0-3"    },
        { MenuType.MENU_USER_POLICY       ,"0-5"    },
        { MenuType.MENU_CREDIT            ,"0-6"    },
        
        //その他
        { MenuType.MENU_PARAMETER_CHECK   ,"2"   },
        { MenuType.MENU_GALLERY           ,"4"   },
        { MenuType.MENU_GET_COSTUME       ,"7-1" },
        { MenuType.MENU_GAME_OVER         ,"8"   },
        { MenuType.MENU_GAME_CLEAR        ,"9"   },      

        //how to help系
        { MenuType.MENU_HOW_TO_PLAY_1     ,"0-4-1" },
        { MenuType.MENU_HOW_TO_PLAY_2     ,"0-4-2" },
        { MenuType.MENU_HOW_TO_CARE_COMMAND,"0-4-3" },
        { MenuType.MENU_HOW_TO_PLAY_4     ,"0-4-4" },
        { MenuType.MENU_HOW_TO_PLAY_5     ,"0-4-5" },
        { MenuType.MENU_HOW_TO_PLAY_6     ,"0-4-6" },    
        { MenuType.MENU_HOW_TO_PLAY_7     ,"0-4-7" },

        //help系
        { MenuType.MENU_HELP_MEAL_COMMAND   ,"0-4-11" },
        { MenuType.MENU_HELP_PLAY_COMMAND   ,"0-4-12" },
        { MenuType.MENU_HELP_DIAPER_COMMAND ,"0-4-13" },
        { MenuType.MENU_HELP_SLEEP_COMMAND  ,"0-4-14" },
        { MenuType.MENU_HELP_TREATMENT      ,"0-4-15" },
        { MenuType.MENU_HELP_PARAMETER      ,"0-4-16" },
        { MenuType.MENU_HELP_COSTUME        ,"0-4-17" }              
    };

    /// <summary>
    /// Values are paths relative to the screen-menu object or its AreaObject child; AREA_BUTTON
    /// points two levels down, at the horizontal row inside AreaButton, and AREA_BOTTOM is never
    /// chosen by GetObjectCreateArea.
    /// </summary>
    private static readonly Dictionary<AreaType, string> AREA_NAME_LIST = new Dictionary<AreaType, string>()
    {
        { AreaType.AREA_TITLE       ,"AreaTitle"             },
        { AreaType.AREA_MIDDLE      ,"AreaMid"               },
        { AreaType.AREA_BUTTON      ,"AreaButton/AreaHorizontal" },
        { AreaType.AREA_BOTTOM      ,"AreaBottom"            },
    };

    /// <summary>
    /// BOTTOM_BUTTON and BOTTOM_BUTTON_SUB load the same prefab, so they differ only in the type
    /// key callers use to tell them apart.
    /// </summary>
    private static readonly Dictionary<ChildObjectType, string> PREFAB_NAME_LIST = new Dictionary<ChildObjectType, string>()
    {
        { ChildObjectType.PAGE_TITLE               ,"BgTitle" },
        { ChildObjectType.MESSAGE_BG               ,"BgMessage" },
        { ChildObjectType.BOTTOM_BUTTON            ,"BtnCommon_1" },
        { ChildObjectType.BOTTOM_BUTTON_SUB        ,"BtnCommon_1" },
        { ChildObjectType.OPTION_BUTTONS           ,"AreaButtonVertical" },
        { ChildObjectType.TEXT_PAGE_CONTROLLER     ,"AreaSwipeVertical" },
        { ChildObjectType.CHARA_PAGE_CONTROLLER    ,"AreaCharaSelectVertical" },
        { ChildObjectType.PARAMETER_CONTROLLER     ,"AreaParam" },
        { ChildObjectType.GENDER_OBJECTS_CONTROLLER,"AreaSwitchTop" },
        { ChildObjectType.SCROLL_TEXT_CONTROLLER   ,"AreaScrollVertical" },
        { ChildObjectType.GAME_OVER_TITLE          ,"BgGameOver" },
        { ChildObjectType.GAME_CLEAR_TITLE          ,"BgGameClear" },

    };

    /// <summary>
    /// Covers twelve character IDs; GetCharaSpriteFilename throws for any CharaId not listed here.
    /// </summary>
    private static readonly Dictionary<Define.CharaId, string> CHARA_SPRITE_FILENAME_LIST = new Dictionary<Define.CharaId, string>()
    {
        {Define.CharaId.CHID_NERO, "ui_baby_f_nero_0_00"},
        {Define.CharaId.CHID_TAMAMO, "ui_baby_f_tamamo_0_00"},
        {Define.CharaId.CHID_ATTILA, "ui_baby_f_altera_0_00"},
        {Define.CharaId.CHID_ELIZA, "ui_baby_f_eliza_0_00"},
        {Define.CharaId.CHID_MUMEI, "ui_baby_m_mumei_0_00"},
        {Define.CharaId.CHID_KARNA, "ui_baby_m_karna_0_00"},
        {Define.CharaId.CHID_GILGAMESH, "ui_baby_m_gilgamesh_0_00"},
        {Define.CharaId.CHID_CUCHULAIN, "ui_baby_m_cuchulainn_0_00"},
        {Define.CharaId.CHID_ALTORIA, "ui_baby_f_altria_0_00"},
        {Define.CharaId.CHID_CHARLE, "ui_baby_m_charle_0_00"},
        {Define.CharaId.CHID_MASTER_M, "ui_baby_m_base_0_00"}, //male master
        {Define.CharaId.CHID_MASTER_F, "ui_baby_f_base_0_00"}, //female master
    };

    //メニューに出すボタンのアイコンファイルネームリスト
    private static readonly Dictionary<ButtonIconType, string> BUTTON_ICON_FILENAME_LIST = new Dictionary<ButtonIconType, string>(){
        {ButtonIconType.MEAL, "UiIconCommand_01_00"},
        {ButtonIconType.MEAL_MILK, "UiIconMilk_00_00"},
        {ButtonIconType.MEAL_SWEET, "UiIconCookie_00_00"},
        {ButtonIconType.MEAL_SPECIAL, "UiIconFood_00_00"},
        {ButtonIconType.PLAY, "UiIconCommand_02_00"},
        {ButtonIconType.PLAY_BALL, "UiIconBall_00_00"},
        {ButtonIconType.PLAY_BOOK, "UiIconBook_00_00"},
        {ButtonIconType.PLAY_SONG, "UiIconSong_00_00"},
        {ButtonIconType.DIAPER, "UiIconCommand_03_00"},
        {ButtonIconType.SLEEP, "UiIconCommand_04_00"},
        {ButtonIconType.TREATMENT, "UiIconCommand_05_00"},
        {ButtonIconType.PARAMETER, "UiIconCommand_06_00"},
        {ButtonIconType.COSTUME, "UiIconCommand_07_00"},        
    };

    //helpメニューを開くときに表示するアイコンリスト
    private static readonly Dictionary<MenuType, ButtonIconType> MENU_BUTTON_ICON_TABLE = new Dictionary<MenuType, ButtonIconType>(){
        {MenuType.MENU_HELP_MEAL_COMMAND, ButtonIconType.MEAL},
        {MenuType.MENU_HELP_PLAY_COMMAND, ButtonIconType.PLAY},
        {MenuType.MENU_HELP_DIAPER_COMMAND, ButtonIconType.DIAPER},
        {MenuType.MENU_HELP_SLEEP_COMMAND, ButtonIconType.SLEEP},
        {MenuType.MENU_HELP_TREATMENT, ButtonIconType.TREATMENT},
        {MenuType.MENU_HELP_PARAMETER, ButtonIconType.PARAMETER},
        {MenuType.MENU_HELP_COSTUME, ButtonIconType.COSTUME},
    };

    /// <summary>
    /// Name of the screen object searched for directly under the tagged menu canvas.
    /// </summary>
    public static readonly string SCREEN_MENU_NAME  = "ScreenMenu";
    /// <summary>
    /// Child of the screen object that holds the area objects; only the single-argument
    /// GetAreaObjectTransform goes through it.
    /// </summary>
    public static readonly string AREA_OBJECT_NAME  = "AreaObject";
    /// <summary>
    /// Text IDs are built as this prefix, the menu ID, a title or main infix, then a two-digit
    /// index.
    /// </summary>
    private static readonly string PAGE_TEXT_ID_FIRST_HALF = "SYS_MENU_";
    private static readonly string PAGE_TITLE_TEXT_ID_LAST_HALF = "_title_";
    private static readonly string PAGE_MAIN_TEXT_ID_LAST_HALF = "_main_";

    //各エリア
    public enum AreaType
    {
        AREA_TITLE ,
        AREA_MIDDLE,
        AREA_BUTTON,
        AREA_BOTTOM,
    }
   
    //メニューボタンインスペクターアイコンの列挙
    public enum ButtonIconType
    {
        MEAL,
        MEAL_MILK,
        MEAL_SWEET,
        MEAL_SPECIAL,
        PLAY,
        PLAY_BALL,
        PLAY_BOOK,
        PLAY_SONG,
        DIAPER,
        SLEEP,
        TREATMENT,
        PARAMETER,
        COSTUME
    }
    
    //プレハブから生成するオブジェクトの列挙
    public enum ChildObjectType
    {
        PAGE_TITLE,
        MESSAGE_BG,
        BOTTOM_BUTTON,
        BOTTOM_BUTTON_SUB,
        OPTION_BUTTONS,
        TEXT_PAGE_CONTROLLER,
        CHARA_PAGE_CONTROLLER,
        PARAMETER_CONTROLLER,
        GENDER_OBJECTS_CONTROLLER,
        SCROLL_TEXT_CONTROLLER,
        GAME_OVER_TITLE,
        GAME_CLEAR_TITLE
    }

    //メニュー列挙
    public enum MenuType
    {
        /// <summary>
        /// Sentinel with no entry in any table; IsValidMenu rejects it and anything below it.
        /// </summary>
        MENU_NONE              ,
        MENU_OPTION_TOP        ,
        MENU_MASTER_SELECT     ,
        MENU_HOW_TO_PLAY_TOP   ,
        MENU_USER_POLICY       ,
        MENU_CREDIT            ,
        MENU_PARAMETER_CHECK   ,
        MENU_GALLERY           ,
        MENU_GET_COSTUME       ,
        MENU_GAME_OVER         ,
        MENU_GAME_CLEAR        ,
        MENU_HOW_TO_PLAY_1     ,
        MENU_HOW_TO_PLAY_2     ,
        MENU_HOW_TO_CARE_COMMAND ,
        MENU_HOW_TO_PLAY_4     ,
        MENU_HOW_TO_PLAY_5     ,
        MENU_HOW_TO_PLAY_6     ,    
        MENU_HOW_TO_PLAY_7     ,    
        MENU_HELP_MEAL_COMMAND ,
        MENU_HELP_PLAY_COMMAND ,
        MENU_HELP_DIAPER_COMMAND ,
        MENU_HELP_SLEEP_COMMAND ,    
        MENU_HELP_TREATMENT    , 
        MENU_HELP_PARAMETER    , 
        MENU_HELP_COSTUME      ,          
        /// <summary>
        /// Upper sentinel; every value strictly between MENU_NONE and this one has an ID in
        /// MENU_ID_LIST, so IsValidMenu also works as a guard before GetMenuId.
        /// </summary>
        MENU_MAX
    }
       
    //各エリアを返す
    public static Transform GetAreaObjectTransform(AreaType areaType, ref GameObject screenMenuObject)
    {
        // Looks up the area path directly under the given object, not under its AreaObject child,
        // so the caller must pass the object whose direct children include the area paths.
        return screenMenuObject.transform.Find(AREA_NAME_LIST[areaType]);
    }

    public static Transform GetAreaObjectTransform(AreaType areaType)
    {
        // Resolves from the canvas on each call: canvas, ScreenMenu, AreaObject, then the area
        // path; a missing link makes a Find return null and the next access throw.
        return GetMenuScreenObject().transform.Find(AREA_OBJECT_NAME).Find(AREA_NAME_LIST[areaType]);
    }  
    
    //menu screenを返す
    public static GameObject GetMenuScreenObject()
    {
        // FindWithTag returns null when no active object carries the tag, so this needs the menu
        // canvas to be active in the scene.
        GameObject canvas = GameObject.FindWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CANVAS));
        return canvas.transform.Find(SCREEN_MENU_NAME).gameObject;
    }

    //有効なメニューか調べる
    public static bool IsValidMenu(MenuType menuType)
    {
        // Comparing on the enum's underlying int also rejects casts outside the declared range,
        // e.g. (MenuType)-1 or (MenuType)99.
        if (menuType <= MenuType.MENU_NONE) return false;
        if (menuType >= MenuType.MENU_MAX) return false;

        return true;
    }

    //メニューIDを返す
    public static string GetMenuId(MenuType menuType)
    {
        return MENU_ID_LIST[menuType];
    }

    //プレハブのオブジェクト名を返す
    public static string GetPrefabName(ChildObjectType objectType)
    {
        return PREFAB_NAME_LIST[objectType];
    }

    //生成するオブジェクトがどのエリアにあるか返す
    public static AreaType GetObjectCreateArea(ChildObjectType objectType)
    {
        // Titles go to AREA_TITLE, both bottom buttons to AREA_BUTTON, and every other type,
        // including MESSAGE_BG and the controllers, falls to AREA_MIDDLE.
        switch (objectType)
        {
            case ChildObjectType.PAGE_TITLE:
            case ChildObjectType.GAME_OVER_TITLE:
            case ChildObjectType.GAME_CLEAR_TITLE:
                return AreaType.AREA_TITLE;
            case ChildObjectType.BOTTOM_BUTTON:
            case ChildObjectType.BOTTOM_BUTTON_SUB:
                return AreaType.AREA_BUTTON;
            default:
                return AreaType.AREA_MIDDLE;
        }
    }

    //メニュータイトルのテキストIDを返す
    public static string GetMenuTitleTextId(MenuType menuType, int index = 0)
    {
        return GetMenuTitleTextId(GetMenuId(menuType), index);
    }

    public static string GetMenuTitleTextId(string menuId, int index = 0)
    {
        // The "00" format pads to at least two digits: GetMenuTitleTextId(MenuType.MENU_GALLERY)
        // gives "SYS_MENU_4_title_00", index 12 gives "SYS_MENU_4_title_12", and larger indexes
        // just grow, e.g. 123 stays "123".
        return PAGE_TEXT_ID_FIRST_HALF + menuId + PAGE_TITLE_TEXT_ID_LAST_HALF + index.ToString("00");
    }

    //メニューテキストIDを返す
    public static string GetMenuMainTextId(MenuType menuType, int index = 0)
    {
        return GetMenuMainTextId(GetMenuId(menuType), index);
    }

    public static string GetMenuMainTextId(string menuId, int index = 0)
    {
        // Same pattern with the main infix, e.g. MENU_HELP_MEAL_COMMAND with index 3 gives
        // "SYS_MENU_0-4-11_main_03".
        return PAGE_TEXT_ID_FIRST_HALF + menuId + PAGE_MAIN_TEXT_ID_LAST_HALF + index.ToString("00");
    }
    
    //キャラ画像スプライトファイル名を返す
    public static string GetCharaSpriteFilename(Define.CharaId charaId)
    {
        return CHARA_SPRITE_FILENAME_LIST[charaId];
    }

    //ボタンアイコンのスプライトファイル名を返す
    public static string GetButtonIconFilename(ButtonIconType iconType)
    {
        return BUTTON_ICON_FILENAME_LIST[iconType];
    }

    //メニューのボタンアイコン種類を返す
    public static ButtonIconType GetButtonIconType(MenuType menuType)
    {
        // Only the seven help menus have an icon here; any other MenuType throws
        // KeyNotFoundException.
        return MENU_BUTTON_ICON_TABLE[menuType];
    }

    //ユーザー規約に同意しているか調べる
    public static bool IsAgreedUserPolicy()
    {
        // A missing key reads as 0, so the policy counts as agreed only once the stored value is
        // exactly 1.
        return SaveData.GetInt("IsAgreedUserPolicy", 0) == 1;
    }

    //ボタンのコールバックを呼び出せるか返す
    public static bool CanExecuteButtonOnClick(string sceneName)
    {
        //メニュー処理中は機能を実行できない
        if (SingletonMonoBehaviour<MenuController>.Instance.IsChangingMenu()) return false;

        //ダイアログ生成中は実行できない
        if (DialogCommonData.IsPlayingDialogOpenCloseAnime(sceneName)) return false;

        // Reached only when no menu change is in progress and no dialog open or close animation is
        // playing for sceneName.
        return true;
    }
}
