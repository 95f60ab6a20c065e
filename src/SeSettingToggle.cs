/*
 * Backs the sound-effect mute toggle: the base class calls these overrides to read, apply and
 * store the mute flag and to fetch the label text ID.
 */
using UnityEngine;

public class SeSettingToggle : SoundSettingToggleBase
{
    private readonly string SE_MUTE_STATE_SAVE_KEY = "IsMuteSE";
    private readonly string SE_SETTING_TEXT_ID = "SYS_MENU_0-1-2_se_setting";

    protected override bool IsMuteSaveData()
    {
        // Only a stored 1 means muted; a missing key defaults to 0, so the flag starts unmuted.
        return ( SaveData.GetInt( SE_MUTE_STATE_SAVE_KEY, 0 ) == 1 ) ? true : false;
    }

    protected override void ReflectMuteState()
    {
        MessageSender.SendWithTag<bool>(
            Define.GetTagName( Define.TagId.TAG_SE_CONTROLLER ),
            "SetMuteSE",
            IsMuteState()
        );
    }

    protected override void SaveMuteState()
    {
        SaveData.SetInt(
            SE_MUTE_STATE_SAVE_KEY,
            ( IsMuteState() ) ? 1 : 0
        );
    }

    protected override string GetSettingTextId()
    {
        return SE_SETTING_TEXT_ID;
    }
}
