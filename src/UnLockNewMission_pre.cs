/*
 * Popup for a newly unlocked mission that can take the player straight into it. F_ShowAlert checks
 * whether the mission's resources exist and, if not, starts loading its asset bundle. The callback
 * records whether the pack is present. Start plays the unlock sound, registers for Esc and shows
 * the mission icon. Play either sends the player to the version dialog, loads the pack and enters
 * the game, or falls back to the "Scence" scene. The game entry is finished in Update once the
 * load reports success. Every close releases the "icon" atlas entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnLockNewMission_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Fields   */
    public UISprite MissionIcon;
    public AudioClip NewLevelSoundEff;

    private AudioSource m_EffSource;
    public AudioClip CloseSound;
    #endregion/*Publec Member Fields   */

    #region/*Publec Member Functions   */
    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();

        // For a mission called m1 this gives "ms/m1.assetbundle". OnClickToPlay loads from the
        // same path later.
        MissionResPackPath = "ms/" + m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission + ".assetbundle";

        if (m_ControlMgr.m_ResHelper.F_IsHasMissionRes(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission))
        {
            Debug.Log("资源包预先存在");
            m_IsHaveResPack = true;
        }
        else
        {
           // The callback is named by a string. Its argument "1" is treated as found, and anything
           // else as not found.
           m_ControlMgr.m_ResHelper.F_LoadResPack(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission, MissionResPackPath, gameObject, "LoadResPackFinsh_CallBack", true);
        }
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    /// <summary>
	/// 加载关卡资源包完成
	/// </summary>
    void LoadResPackFinsh_CallBack(string xml)
    {
        // Only the exact string "1" counts as success; anything else sets m_IsHaveResPack to
        // false.
        if (xml == "1")
        {
            Debug.Log("资源包存在");
            m_IsHaveResPack = true;
        }
        else
        {
            Debug.Log("没找到资源包：" + m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);
            m_IsHaveResPack = false;
        }
    }



    #region/*Event Handler*/
    #endregion/*Event Handler*/

    #endregion/*Publec Member Functions   */

    #region/*Privte Member Functions   */


    /// <summary>
    /// 退出界面
    /// </summary>
    void OnClickClose()
    {
        //播放音乐
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);


        // Frees the atlas entries tagged "icon", the tag ShowMissionIcon uses, so each close
        // releases the mission icon.
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("icon");
    }

    /// <summary>
    /// 点击进入下一关
    /// </summary>
    void OnClickToPlay()
    {
        // Kept in a field because Update needs it after the pack load reports back.
        wantMission = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);

        if (wantMission != null)
        {
            // A mission that needs a newer game version closes this popup and raises the version
            // dialog with "1", which selects that dialog's mission-update text.
            if (wantMission.NeedVer > m_ControlMgr.m_PhoneHelper.V_GameVer) // 如果版本不匹配
            {
                OnClickClose();
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate, "1");
            }
            else
            {
                // m_IsHaveResPack comes from F_ShowAlert's check or from the load callback. If the
                // load has not reported yet, it is still false and the else path runs.
                if (m_IsHaveResPack)
                {
                    //以前小组操作，不能下载！要加载ui
                    m_ControlMgr.m_ResHelper.F_LoadResPack(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission, MissionResPackPath, gameObject, "LoadFinsh_CallBack", false);
                }
                else
                {
                    OnClickClose();
                    MissionDB.MissionInfo findMission = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);
                    int wantIndex = findMission.Index;

                    // Integer division by 6 puts the mission into a group of six: index 13 gives 2
                    // and index 5 gives 0. Both fields get the same value.
                    m_ControlMgr.m_DBMgr.m_MissionDB.V_GroupScoreIndex = wantIndex / 6;
                    m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedIndexVal = wantIndex / 6;

                    m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");

                }

            }
        }
        else
        {
            // Missing mission info logs an error, closes and changes to the "Scence" scene.
            Debug.LogError("没有找到对应关卡信息");
            OnClickClose();
            m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
        }
    }
    
    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NewLevelSoundEff, false);
        }
        
        ShowMissionIcon();
    }

    // Update is called once per frame
    void Update()
    {
        // Set by LoadFinsh_CallBack. The flag is cleared first, so the save, the slot setup and
        // the scene change happen once.
        if (m_IsCanEnterGame)
        {
            m_IsCanEnterGame = false;

            if (wantMission != null)
            {
                //保存加载的关卡资源
                List<int> tempList = new List<int>();
                // The list from F_GetDateTime replaces the empty one just created and is saved
                // under the mission id.
                tempList = m_ControlMgr.m_ResHelper.F_GetDateTime();

                m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveMissionRes(wantMission.Id, tempList);
                m_ControlMgr.m_DBMgr.m_slotsDB.F_InitSlots(wantMission);
                m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
                // The popup closes after the change to the "Game" scene has been requested.
                OnClickClose();
            }
        }
    }





    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }



    private void ShowMissionIcon()
    {
        string wantPath = "icon/" + m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission + ".png";

        // The icon is loaded only when the file exists; otherwise MissionIcon keeps its current
        // sprite.
        if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(wantPath))
        {
            Texture2D wantTexture = null;

            wantTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(wantPath);
             
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, wantPath, wantTexture, "AllPngWH", "icon");
        }
    }


    void LoadFinsh_CallBack(string xml)
    {
        // A failed load closes the popup and changes to the "Scence" scene instead of "Game".
        if (xml == "1")
        {
            m_IsCanEnterGame = true;
        }
        else
        {
            OnClickClose();
            m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
        }
    }
    #endregion/*Privte Member Functions   */
    #region/*Privte Member Fields (1)   */
    private bool m_IsHaveResPack;
    private bool m_IsCanEnterGame;

    private MissionDB.MissionInfo wantMission;
    private string MissionResPackPath = string.Empty;
    #endregion/*Privte Member Fields (1)   */
}
