/*
 * Runs a settings alert that shows the account, user id, notification state and sound state, and
 * lets the player toggle them. Start first reads the current state into m_IsSoundOpen and
 * m_IsNotifOpen through CheckSet. ShowSetInfo then draws every label and sprite from those flags
 * and the account data. Each toggle flips its flag, redraws, and then passes the new state to the
 * phone helper or the sound settings. The Facebook button either logs out and starts login again,
 * or starts login directly.
 */
using UnityEngine;

using System;

public class SettingGame_pre : ViewBase, AlertHandler, EventHandler
{

    public UISprite FBAccountBG;

    public UISprite SoundBG;
    public UILabel SoundStr;

    public UISprite NotifBG;
    public UILabel NotifStr;

    public UILabel AccountStr;
    public UILabel MIDStr;
    public UILabel VersionStr;

    //关闭声音
    public AudioClip CloseSound;

    /// <summary>
    /// Both flags start false and CheckSet only raises them to true, so they hold the state read at
    /// Start.
    /// </summary>
    private bool m_IsNotifOpen;
    private bool m_IsSoundOpen;

    /// <summary>
    /// Sprite names that ShowSetInfo swaps into the account and toggle backgrounds.
    /// </summary>
    private string m_ConFB = "SetFb";
    private string m_SwitchFB = "SetSwitch";
  
    private string m_OnSet = "SetNo";
    private string m_OffSet = "SetOf";

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        CheckSet();

        ShowSetInfo();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    /// <summary>
    /// 检查当前声音或者通知是否开启
    /// </summary>
    void CheckSet()
    {
        // Sound counts as on whenever the background volume is above zero, so a volume of 0.3
        // reads as on.
        if (m_ControlMgr.m_SoundMgr.V_BGSoundVolume > 0)
        {
            m_IsSoundOpen = true;
        }

        //检查
        if (m_ControlMgr.m_PhoneHelper.F_GetGcmState())
        {
            m_IsNotifOpen = true;
        }

    }

    /// <summary>
    /// 过度界面
    /// </summary>
    void ShowSetInfo()
    {

        //账号
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            FBAccountBG.spriteName = m_SwitchFB;
            AccountStr.text = m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName;
        }
        else
        {
            FBAccountBG.spriteName = m_ConFB;
            // "0" marks that no nickname is stored, so a guest with user id 123 is shown as
            // GUEST_123.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName != "0")
            {
                AccountStr.text = m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName;
            }
            else
            {
                AccountStr.text = "GUEST_"+m_ControlMgr.m_DBMgr.m_LvDB.V_UserId;
            }
           
        }
        // MakePixelPerfect follows each sprite swap so that the sprite takes the size of its new
        // image.
        FBAccountBG.MakePixelPerfect();

        MIDStr.text = m_ControlMgr.m_DBMgr.m_LvDB.V_UserId;

        //通知
        if (m_IsNotifOpen)
        {
            NotifBG.spriteName = m_OnSet;
            NotifStr.text = "ON";
        }
        else
        {
            NotifBG.spriteName = m_OffSet;
            NotifStr.text = "OFF";
        }
        NotifBG.MakePixelPerfect();

        //声音
        if (m_IsSoundOpen)
        {
            SoundBG.spriteName = m_OnSet; ;
            SoundStr.text = "ON";
        }
        else
        {
            SoundBG.spriteName = m_OffSet;
            SoundStr.text = "OFF";
        }
        SoundBG.MakePixelPerfect();
    }

    void OnClickFB()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            // The stored ids and nickname are reset to the "0" marker that ShowSetInfo treats as
            // empty, and bet info is cleared before logging out.
            m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId = "0";
            m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName = "0";
            m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId = "0";
            m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(false, "0");
            m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState = EM_AccoutStyle.None;
            m_ControlMgr.m_DBMgr.m_SettingDB.F_CleanUseBetInfo();

            FB.Logout();//成功或者是不成功都没有关系
            // Login starts again right after logout, so this button switches accounts rather than
            // only signing out.
            m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        }
        else
        {
            m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        }
    }

    void OnClickNotif()
    {
        m_IsNotifOpen = !m_IsNotifOpen;
        // Redraws from the flipped flag, then passes the same value to the phone helper.
        ShowSetInfo();
        m_ControlMgr.m_PhoneHelper.F_SetGcmState(m_IsNotifOpen);
    }

    void OnClickSound()
    {
        m_IsSoundOpen = !m_IsSoundOpen;
        ShowSetInfo();
        // Turning sound on sets both the setting values and the manager volumes to 1, and turning
        // it off sets them all to 0. With effects at 0, OnClickClose then skips the close sound.
        if (m_IsSoundOpen)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_Sound = 1;
            m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect = 1;
            m_ControlMgr.m_SoundMgr.V_BGSoundVolume = 1;
            m_ControlMgr.m_SoundMgr.V_EffSoundVolume = 1;
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_Sound = 0;
            m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect = 0;
            m_ControlMgr.m_SoundMgr.V_BGSoundVolume = 0;
            m_ControlMgr.m_SoundMgr.V_EffSoundVolume = 0;
        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound,false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

}
