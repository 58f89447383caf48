/*
 * Drives one reward highlight box on the slot grid. It finds the grid cell the box covers and
 * places a frame sprite, the icon sprite and a special-effect sprite on that cell. It then picks
 * at most one special animation from the icon's numeric sprite name. F_InitBox or F_InitBoxSpec
 * must run first, because they set the cell index, the row group and the flags that every later
 * play call reads. Play calls record the cell in shared lists on m_slotsDB so that each cell
 * starts only once. Update ticks the AnimHandle objects only while their play flags are set.
 */
using UnityEngine;
using System.Collections.Generic;
public class RewardBoxNew_pre : ViewBase
{
    #region

    public UISprite BoxAnimImg;
    public UISprite IconImg;
    /// <summary>
    /// SpecAnimImg is shared by every special effect, and each effect case in CheckNeedAnim
    /// reassigns its atlas. So the last CheckNeedAnim call decides which effect this sprite can
    /// show.
    /// </summary>
    public UISprite SpecAnimImg;
    /// <summary>
    /// Model atlas for the box frame animation. BoxPic is the texture that InitWildAnimRes falls
    /// back to when the mission pack has no "boxAnim" texture.
    /// </summary>
    public UIAtlas BoxAtlas;
    public Texture2D BoxPic;

    public TweenAlpha IconAnim;

    /// <summary>
    /// Each effect has a regular atlas and a 256 variant. The 256 one is passed whenever V_New256
    /// is non-empty, and the chosen atlas serves as the model for the atlas built from the packed
    /// texture.
    /// </summary>
    public UIAtlas SpecWildAtlas;
    public UIAtlas SpecIcon8Atlas;
    public UIAtlas SpecIcon9Atlas;
    public UIAtlas SpecSpinBonusAtlas;
    public UIAtlas SpecBounsAtlas;
    public UIAtlas SpecScatterAtlas;
    public UIAtlas SpecWildAtlas256;
    public UIAtlas SpecIcon8Atlas256;
    public UIAtlas SpecIcon9Atlas256;
    public UIAtlas SpecSpinBonusAtlas256;
    public UIAtlas SpecBounsAtlas256;
    public UIAtlas SpecScatterAtlas256;

    /// <summary>
    /// Model atlas for the long-icon animation. Unlike the other effects, it has no 256 variant.
    /// </summary>
    public UIAtlas LongIconAtlas;
    #endregion

    #region 成员

    /// <summary>
    /// Position inside the comma-separated line entry, not the grid cell. For example, index 2 in
    /// "3,4,5,6,7" selects 5.
    /// </summary>
    private int m_IconIndex;
    /// <summary>
    /// A value of 0 means F_InitBox takes the cell list from its lineIdList argument instead of
    /// from the rule config.
    /// </summary>
    private int m_WinLineId;
    /// <summary>
    /// Grid cell index of this box. It is the key into V_RewardBoxAnim and V_RewardIconAnim, the
    /// argument of the icon and position lookups, and the payload of the icon events.
    /// </summary>
    private int m_IconInSlotIndex;

    /// <summary>
    /// Cell index divided by 3. For example, cell 7 gives 2; the long-icon lookups use this value.
    /// </summary>
    private int m_RowNum;

    private Vector3 m_IconPos;

    private string[] m_LineIconIndex;

    /// <summary>
    /// One handle per effect. Every special handle draws into SpecAnimImg, and m_BoxAnim draws into
    /// BoxAnimImg.
    /// </summary>
    private AnimHandle m_BoxAnim = new AnimHandle();
    private AnimHandle m_WildAnim = new AnimHandle();
    private AnimHandle m_BounsAnim = new AnimHandle();
    private AnimHandle m_Icon_8_Anim = new AnimHandle();
    private AnimHandle m_Icon_9_Anim = new AnimHandle();
    private AnimHandle m_ScatterAnim = new AnimHandle();
    private AnimHandle m_LongIconAnim = new AnimHandle();
    private AnimHandle m_SpinBonusAnim = new AnimHandle();

    /// <summary>
    /// m_PlayAnim gates the per-frame ticking of the seven special handles in Update; m_PlayBoxAnim
    /// gates m_BoxAnim.
    /// </summary>
    private bool m_PlayAnim;
    private bool m_PlayBoxAnim;

    /// <summary>
    /// CheckNeedAnim sets this to true and clears it when the icon has no special effect.
    /// F_SetBoxShow(true) reads it before starting the highlight animations.
    /// </summary>
    private bool m_NeedShowAnim;

    /// <summary>
    /// These record which effect CheckNeedAnim configured. The Play methods check them and do
    /// nothing when they are false.
    /// </summary>
    private bool m_showBox;
    private bool m_ShowBonus;
    private bool m_ShowIcon_8;
    private bool m_ShowIcon_9;
    private bool m_ShowScatter;
    private bool m_ShowWild;
    private bool m_ShowLongIcon;
    private bool m_ShowSpinBonus;

    /// <summary>
    /// Frame-loop counters, compared against the two maxima below by PlayBoxAnimLastFrame and
    /// PlayAnimLastFrame.
    /// </summary>
    private int m_BoxAnimCount;
    private int m_AnimCount;

    /// <summary>
    /// CheckNeedAnim resets the box limit to 15 every time it runs. The special limit is set to 27,
    /// or to 39 for the long icon.
    /// </summary>
    private int m_BoxAnimMaxCount = 15;
    private int m_AnimMaxCount = 27;

    #endregion
    void Start()
    {
        // Also called at the top of both init methods, so it has run before any manager access
        // even if init comes before Start.
        safeUseDB();
    }
    void Update()
    {
        // All seven special handles are ticked together whenever any special animation is playing.
        if (m_PlayAnim)
        {
            m_WildAnim.F_Update();
            m_BounsAnim.F_Update();
            m_Icon_8_Anim.F_Update();
            m_Icon_9_Anim.F_Update();
            m_ScatterAnim.F_Update();
            m_LongIconAnim.F_Update();
            m_SpinBonusAnim.F_Update();
        }

        if (m_PlayBoxAnim)
        {
            m_BoxAnim.F_Update();
        }
    }
    /// <summary>
    /// Resolves the grid cell from a win line, shows that cell's icon, positions the sprites and
    /// configures the animations. Later show and play calls depend on all of this.
    /// </summary>
    public void F_InitBox(int lineId,int IconBoxIndex,string lineIdList)
    {
        safeUseDB();
        m_IconIndex = IconBoxIndex;
        m_WinLineId = lineId;
        if (m_WinLineId == 0)
        {
            m_LineIconIndex = lineIdList.Split(',');
        }
        else
        {
            // Otherwise the rule config returns the same comma-separated cell list for that line
            // id.
            m_LineIconIndex = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(m_WinLineId).Split(',');
        }
       
        // int.Parse throws on non-numeric text, and an IconBoxIndex beyond the list length throws
        // an index error.
        m_IconInSlotIndex = int.Parse(m_LineIconIndex[m_IconIndex]);
       
        string t_reSpriteName = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(m_IconInSlotIndex);
        IconImg.spriteName = t_reSpriteName;
        IconImg.MakePixelPerfect();

        // Order matters. Positions are set first so that SetLongIconAnim can override the effect
        // sprite's y. The row number and flag reset must come before CheckNeedAnim, which reads
        // m_RowNum and sets m_NeedShowAnim back to true.
        SetNorAnimPlayPos();
        GetRewardBoxRowNum();
        
        // The icon's sprite name must be integer text, because it is parsed and cast to
        // EM_SoltsIconInfo to choose the effect.
        CheckNeedAnim((EM_SoltsIconInfo)(int.Parse(t_reSpriteName)));
    }
    //特殊的单个底框的处理
    public void F_InitBoxSpec(int LineId, int BoxIndex)
    {
        // BoxIndex is used directly as the grid cell, which skips the line-list lookup in
        // F_InitBox. The rest follows the same order.
        safeUseDB();
        m_WinLineId = LineId;
        m_IconInSlotIndex = BoxIndex;

        string t_reSpriteName = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(m_IconInSlotIndex);
        IconImg.spriteName = t_reSpriteName;
        IconImg.MakePixelPerfect();

        SetNorAnimPlayPos();
        GetRewardBoxRowNum();

        CheckNeedAnim((EM_SoltsIconInfo)(int.Parse(t_reSpriteName)));
    }

    private void SetNorAnimPlayPos()
    {
        m_IconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_IconInSlotIndex);
        // All three sprites share the cell's x and y and differ only in z: -3 for the box, -2 for
        // the effect and 7 for the icon.
        BoxAnimImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -3);
        IconImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, 7);
        SpecAnimImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -2);
    }

    private void GetRewardBoxRowNum()
    {
        m_PlayAnim = false;
        m_PlayBoxAnim = false;
        m_NeedShowAnim = false;
        // Integer division, so cells 6, 7 and 8 all give row 2.
        m_RowNum = m_IconInSlotIndex / 3;
    }

    public void F_SetOnlyBoxShow(bool isShow)
    {
        // The list is shared through m_slotsDB. Once a cell is added, later calls for that cell do
        // nothing while it stays listed, including a hide call, which also records the cell.
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Contains(m_IconInSlotIndex))
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Add(m_IconInSlotIndex);
            if (isShow)
            {
                PlayBoxAnim();
            }
            else
            {
                BoxAnimImg.enabled = false;
                m_BoxAnim.F_StopPlayAnim();
            }
        }
    }


    //播放特殊动画 bonus
    public void F_PlaySpecAnim(bool isBouns)
    {
        // V_RewardIconAnim is shared with F_PlaySpinBonusAnim and F_SetBoxShow(true), so whichever
        // of them reaches a cell first is the only one that acts.
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Contains(m_IconInSlotIndex))
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Add(m_IconInSlotIndex);
            if (isBouns)
            {
                // These flags are set on top of whatever CheckNeedAnim configured. If both bonus
                // and scatter are true, PlaySpecAnim plays bonus.
                m_ShowBonus = true;
            }
            else
            {
                m_ShowScatter = true;
            }
            PlaySpecAnim();
        }
    }

    public void F_PlaySpinBonusAnim()
    {
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Contains(m_IconInSlotIndex))
        {
            // Records the cell even when m_ShowSpinBonus ends up false, in which case
            // PlaySpinBonusAnim does nothing.
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Add(m_IconInSlotIndex);
            m_ShowSpinBonus = true;
            PlaySpinBonusAnim();
        }
    }

    public void F_SetBoxShow(bool isShow)
    {
        if (isShow)
        {
            // Shows the icon and its alpha tween at most once per cell while the cell stays in
            // V_RewardIconAnim.
            if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Contains(m_IconInSlotIndex))
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Add(m_IconInSlotIndex);
                IconImg.enabled = true;
                IconAnim.enabled = true;
                if (m_NeedShowAnim)//播放高亮动画
                {
                    // Bonus, scatter and spin-bonus effects are not started here; they start only
                    // through F_PlaySpecAnim and F_PlaySpinBonusAnim. Each of these three calls
                    // returns at once unless its own flag is set.
                    PlayIconHightAnim();
                    PlayWildAnim();
                    PlayLongAnim();



                }
                // Sent whether or not an effect started. A Play method that starts an effect also
                // sends StartPlayIconAnim, so the event can arrive twice for one cell.
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
        else
        {
            // The hide path does not remove the cell from V_RewardIconAnim, so a later show for
            // the same cell is still skipped.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndPlayIconAnim, m_IconInSlotIndex);
            IconImg.enabled = false;
            IconAnim.enabled = false;
            IconAnim.Reset();
            // Restores full opacity, because the tween can be stopped at a partial alpha.
            IconImg.color = new Color(IconImg.color.r, IconImg.color.g, IconImg.color.b, 1);
            
        }
    }
    public void F_CloseThisBox()
    {
       
        // Hides the icon and its tween but leaves the box and effect animations as they are.
        F_SetBoxShow(false);
    }

    public void F_ActiveThisBox()
    {
        InitBoxChildState();
    }

    private void InitBoxChildState()
    {
        // Only hides the icon sprite; it does not touch animations or the shared lists.
        IconImg.enabled = false;
    }

    /// <summary>
    /// 现在的动画是特殊的就播放，包括
    /// 1、bonus / scatter 的动画
    /// 2、bonus aixs；wildAnim
    /// 3、通过slotsType播放8，9倍的狂暴强化动画
    /// </summary>
    private void CheckNeedAnim(EM_SoltsIconInfo specIconId)
    {
        // Clears all effect flags so that a re-initialised box does not keep the previous icon's
        // effect.
        m_NeedShowAnim = true;
        m_ShowBonus = false;
        m_ShowScatter = false;
        m_ShowWild = false;
        m_ShowLongIcon = false;
        m_ShowIcon_8 = false;
        m_ShowIcon_9 = false;
        m_ShowSpinBonus = false;
        m_showBox = false;
        
            // The box frame is set up for every icon. ifBox true means BoxPic is used when no
            // packed "boxAnim" texture exists, and the model atlas stays in place if even that
            // yields null.
            UIAtlas t_specAltas = InitWildAnimRes("boxAnim", BoxAtlas, false, true);
            if(t_specAltas != null)
            {
                BoxAnimImg.atlas = t_specAltas;
            }
            BoxAnimImg.spriteName = "01";
            BoxAnimImg.MakePixelPerfect();
            
            m_BoxAnim.F_AddAnimAtlas(BoxAnimImg.atlas);
            m_BoxAnim.F_SetPlayAnimObj(BoxAnimImg);
            m_BoxAnim.AnimPlaySpeed = 10;
            m_showBox = true;

            m_BoxAnimMaxCount = 15; 
        
        switch (specIconId)
        {
            case EM_SoltsIconInfo.icon_bonus:
                // An empty V_New256 selects the regular atlas, and any non-empty value selects the
                // 256 variant. The same rule applies in every case below.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                {
                    SpecAnimImg.atlas = InitWildAnimRes("BonusAnim", SpecBounsAtlas, true);
                }
                else
                {
                    SpecAnimImg.atlas = InitWildAnimRes("BonusAnim", SpecBounsAtlas256, true);
                }
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();
                m_BounsAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_BounsAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_BounsAnim.AnimPlaySpeed = 7;
                m_ShowBonus = true;
                m_AnimMaxCount = 27;
                break;
            case EM_SoltsIconInfo.icon_scattee:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                {
                    SpecAnimImg.atlas = InitWildAnimRes("ScatterAnim", SpecScatterAtlas, true);
                }
                else
                {
                    SpecAnimImg.atlas = InitWildAnimRes("ScatterAnim", SpecScatterAtlas256, true);
                }
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();
                m_ScatterAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_ScatterAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_ScatterAnim.AnimPlaySpeed = 7;
                m_ShowScatter = true;
                m_AnimMaxCount = 27;
                break;
            case EM_SoltsIconInfo.icon_8:
                // The 8 and 9 effects exist only when V_HighIcon is non-empty. Without it the icon
                // gets no animation at all.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_HighIcon != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                    {
                        SpecAnimImg.atlas = InitWildAnimRes("icon_8_Anim", SpecIcon8Atlas, false);
                    }
                    else
                    {
                        SpecAnimImg.atlas = InitWildAnimRes("icon_8_Anim", SpecIcon8Atlas256, false);
                    }
                    // If no atlas could be built, the handle is not configured and m_ShowIcon_8
                    // stays false, so PlayIconHightAnim skips it.
                    if (SpecAnimImg.atlas != null)
                    {
                        SpecAnimImg.spriteName = "01";
                        SpecAnimImg.MakePixelPerfect();
                        m_Icon_8_Anim.F_AddAnimAtlas(SpecAnimImg.atlas);
                        m_Icon_8_Anim.F_SetPlayAnimObj(SpecAnimImg);
                       
                        m_Icon_8_Anim.AnimPlaySpeed = 7;
                        m_ShowIcon_8 = true;
                        m_AnimMaxCount = 27;
                    }
                    
                }
                else
                {
                    // Also stops F_SetBoxShow from calling the highlight play methods for this
                    // cell.
                    m_NeedShowAnim = false;
                    m_ShowIcon_8 = false;
                }
                break;
            case EM_SoltsIconInfo.icon_9:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_HighIcon != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                    {
                        SpecAnimImg.atlas = InitWildAnimRes("icon_9_Anim", SpecIcon9Atlas, false);
                    }
                    else
                    {
                        SpecAnimImg.atlas = InitWildAnimRes("icon_9_Anim", SpecIcon9Atlas256, false);
                    }
                    if (SpecAnimImg.atlas != null)
                    {
                        SpecAnimImg.spriteName = "01";
                        SpecAnimImg.MakePixelPerfect();
                        m_Icon_9_Anim.F_AddAnimAtlas(SpecAnimImg.atlas);
                        m_Icon_9_Anim.F_SetPlayAnimObj(SpecAnimImg);
                       
                        m_Icon_9_Anim.AnimPlaySpeed = 7;
                        m_ShowIcon_9 = true;
                        m_AnimMaxCount = 27;
                    }
                    
                }
                else
                {
                    m_NeedShowAnim = false;
                    m_ShowIcon_9 = false;
                }
                break;
            case EM_SoltsIconInfo.icon_wild:
                // When multi-wild names exist, v_MutilWild picks which one is loaded: type 1 uses
                // entry 0, type 2 entry 1 and type 3 entry 2. Types 2 and 3 pass the "line"
                // option.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MultiWild.Count > 0)
                {
                    switch ((EM_MulitWildType)m_ControlMgr.m_DBMgr.m_slotsDB.v_MutilWild)
                    {
                        case EM_MulitWildType.MulitWild_1:
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                            {
                                SpecAnimImg.atlas = InitWildAnimRes(m_ControlMgr.m_DBMgr.m_slotsDB.V_MultiWild[0],  SpecWildAtlas, false);
                            }
                            else
                            {
                                SpecAnimImg.atlas = InitWildAnimRes(m_ControlMgr.m_DBMgr.m_slotsDB.V_MultiWild[0],  SpecWildAtlas256, false);
                            }
                            break;
                        case EM_MulitWildType.MulitWild_2:
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                            {
                                SpecAnimImg.atlas = InitWildAnimRes(m_ControlMgr.m_DBMgr.m_slotsDB.V_MultiWild[1],  SpecWildAtlas, true);
                            }
                            else
                            {
                                SpecAnimImg.atlas = InitWildAnimRes(m_ControlMgr.m_DBMgr.m_slotsDB.V_MultiWild[1],  SpecWildAtlas256, true);
                            }
                            break;
                        case EM_MulitWildType.MulitWild_3:
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                            {
                                SpecAnimImg.atlas = InitWildAnimRes(m_ControlMgr.m_DBMgr.m_slotsDB.V_MultiWild[2],  SpecWildAtlas, true);
                            }
                            else
                            {
                                SpecAnimImg.atlas = InitWildAnimRes(m_ControlMgr.m_DBMgr.m_slotsDB.V_MultiWild[2],  SpecWildAtlas256, true);
                            }
                            break;
                    }
                }
                else
                {
                    // Without multi-wild names, the fixed "WildAnim" texture is used.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                    {
                        SpecAnimImg.atlas = InitWildAnimRes("WildAnim",  SpecWildAtlas, false);
                    }
                    else
                    {
                        SpecAnimImg.atlas = InitWildAnimRes("WildAnim",  SpecWildAtlas256, false);
                    }
                }
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();
                m_WildAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_WildAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_WildAnim.AnimPlaySpeed = 7;
                m_ShowWild = true;
                // A non-empty V_WildAnim also triggers the line background effect as soon as the
                // box is configured, before any play call.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_WildAnim != string.Empty)
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ShowLineBackGroundEff, null, null);
                }
                m_AnimMaxCount = 27;
                break;
                
               
           
            case EM_SoltsIconInfo.icon_SpinBonus:
                // The spin-bonus texture name comes from V_SpinBonus, and an empty value disables
                // the effect.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_New256 == string.Empty)
                    {
                        SpecAnimImg.atlas = InitWildAnimRes(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus, SpecSpinBonusAtlas, true);
                    }
                    else
                    {
                        SpecAnimImg.atlas = InitWildAnimRes(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus, SpecSpinBonusAtlas256, true);
                    }
                    if (SpecAnimImg.atlas != null)
                    {
                        SpecAnimImg.spriteName = "01";
                        SpecAnimImg.MakePixelPerfect();
                        m_SpinBonusAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                        m_SpinBonusAnim.F_SetPlayAnimObj(SpecAnimImg);
                        m_SpinBonusAnim.AnimPlaySpeed = 7;
                        m_ShowSpinBonus = true;
                        m_AnimMaxCount = 27;
                    }
                    
                }
                else
                {
                    m_NeedShowAnim = false;
                    m_ShowSpinBonus = false;
                }
                break;
            default:
                // Any other icon can still animate when it is part of a long icon spanning its row
                // group.
                if (CheckPlayLongIconAnim())
                {
                    m_ShowLongIcon = true;
                    SetLongIconAnim();
                    // The long-icon loop limit is 39 instead of 27.
                    m_AnimMaxCount = 39;
                }
                else
                {
                    // No effect applies, so every flag is cleared and F_SetBoxShow shows only the
                    // static icon.
                    m_NeedShowAnim = false;
                    m_ShowBonus = false;
                    m_ShowScatter = false;
                    m_ShowIcon_8 = false;
                    m_ShowIcon_9 = false;
                    m_ShowWild = false;
                    m_ShowLongIcon = false;
                }
                break;
        }
    }

    private void PlayBoxAnim()
    {
        // Does nothing unless CheckNeedAnim configured the box. The counter is reset only when the
        // handle is idle, so repeated calls do not restart a running loop.
        if (m_showBox)
        {
            m_PlayBoxAnim = true;
            BoxAnimImg.enabled = true;
            if (!m_BoxAnim.IsPlayingAnim)
            {
                m_BoxAnimCount = 0;
                // The gameObject and method name "PlayBoxAnimLastFrame" are passed to the handle.
                // PlayBoxAnimLastFrame is reached through this callback, not by a direct call.
                m_BoxAnim.F_StartPlayAnim(true, true, gameObject, "PlayBoxAnimLastFrame");
            }
        }
    }


    private void PlayWildAnim()
    {
        if (m_ShowWild)
        {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            // The wild effect replaces the static icon, so IconImg is hidden while it plays.
            IconImg.enabled = false;
            if (!m_WildAnim.IsPlayingAnim)
            {
                m_AnimCount = 0;
                m_WildAnim.F_StartPlayAnim(true, true, null, string.Empty);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
    }
    private void PlaySpinBonusAnim()
    {
        if (m_ShowSpinBonus)
        {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = false;
            if (!m_SpinBonusAnim.IsPlayingAnim)
            {
                m_AnimCount = 0;
                m_SpinBonusAnim.F_StartPlayAnim(true, true, null, string.Empty);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
    }

    private void PlayIconHightAnim()
    {
        // Only one of the 8 and 9 effects can play, and icon 8 is checked first.
        if (m_ShowIcon_8)
        {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = false;
            IconAnim.enabled = false;
            if (!m_Icon_8_Anim.IsPlayingAnim)
            {
                m_AnimCount = 0;
                m_Icon_8_Anim.F_StartPlayAnim(true, true, null, string.Empty);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
        else if (m_ShowIcon_9)
        {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = false;
            IconAnim.enabled = false;
            if (!m_Icon_9_Anim.IsPlayingAnim)
            {
                m_AnimCount = 0;
                m_Icon_9_Anim.F_StartPlayAnim(true, true, null, string.Empty);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
    }

    /// <summary>
    /// Returns an atlas for resName. It first checks the atlas manager's dictionary, then builds
    /// one from the current mission's packed texture, then from BoxPic if ifBox is set. It can
    /// return null when all of these fail.
    /// </summary>
    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas, bool ifDel, bool ifBox = false)
    {
        UIAtlas atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (atlas == null)
        {
            // The resource pack is named after the current mission, so textures are looked up per
            // mission.
            string packName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D icon = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, resName);
            if (icon != null)
            {
                // ifDel selects the "line" option for the conversion; otherwise an empty string is
                // passed.
                if (ifDel)
                {
                    atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(icon, resName, modelAtlas, "line");
                }
                else
                {
                    atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(icon, resName, modelAtlas, string.Empty);
                }
            }            
        }
        // The BoxPic fallback applies only to the box frame; effect calls pass ifBox false.
        if (atlas == null && ifBox)
        {
            if (ifDel)
            {
                atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(BoxPic, resName, modelAtlas, "line");
            }
            else
            {
                atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(BoxPic, resName, modelAtlas, string.Empty);
            }
        }

        return atlas;
    }

    /// <summary>
    /// Unlike the other Play methods, this resets the counter and hides the icon even when the
    /// chosen handle is already playing.
    /// </summary>
    private void PlaySpecAnim()
    {
        m_PlayAnim = true;
        SpecAnimImg.enabled = true;
        IconImg.enabled = false;
        IconAnim.enabled = false;
        m_AnimCount = 0;

        if (m_ShowBonus)
        {
            if (!m_BounsAnim.IsPlayingAnim)
            {
                m_BounsAnim.F_StartPlayAnim(true, true, null, string.Empty);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
        else if (m_ShowScatter)
        {
            if (!m_ScatterAnim.IsPlayingAnim)
            {
                m_ScatterAnim.F_StartPlayAnim(true, true, null, string.Empty);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
    }

    private void PlayLongAnim()
    {
        if (m_ShowLongIcon)
        {
            // The long icon is the one effect that keeps IconImg visible, drawing the effect over
            // the icon instead of replacing it.
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = true;
            IconAnim.enabled = false;

            if (!m_LongIconAnim.IsPlayingAnim)
            {
                m_AnimCount = 0;
                m_LongIconAnim.F_StartPlayAnim(true, true, null, string.Empty);
            }
        }
    }

    public void F_PlayBoxAnimEnd()
    {
        // Stops only the box loop and leaves any special effect running.
        m_PlayBoxAnim = false;
        BoxAnimImg.enabled = false;
        m_BoxAnim.F_StopPlayAnim();
    }

    /// <summary>
    /// Stops every handle and hides both animated sprites. IconImg is left as it is, so a replaced
    /// icon stays hidden until F_SetBoxShow(true) or another show call.
    /// </summary>
    public void F_PlayAnimEnd()
    {
        m_PlayAnim = false;
        m_PlayBoxAnim = false;
        BoxAnimImg.enabled = false;
        SpecAnimImg.enabled = false;
        m_BoxAnim.F_StopPlayAnim();
        m_WildAnim.F_StopPlayAnim();
        m_BounsAnim.F_StopPlayAnim();
        m_Icon_8_Anim.F_StopPlayAnim();
        m_Icon_9_Anim.F_StopPlayAnim();
        m_ScatterAnim.F_StopPlayAnim();
        m_LongIconAnim.F_StopPlayAnim();
        m_SpinBonusAnim.F_StopPlayAnim();
    }

    /// <summary>
    /// Counts completed loops. With a limit of 27, the 28th call sends EndPlayIconAnim and stops
    /// every animation through F_PlayAnimEnd.
    /// </summary>
    private void PlayAnimLastFrame()
    {
        m_AnimCount++;
        if (m_AnimCount > m_AnimMaxCount)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndPlayIconAnim, m_IconInSlotIndex);
            m_NeedShowAnim = false;
            F_PlayAnimEnd();
        }
        
    }
    /// <summary>
    /// With the box limit of 15, the 15th call restarts the loop and resets the count. The box
    /// therefore keeps cycling until F_PlayBoxAnimEnd or F_PlayAnimEnd stops it.
    /// </summary>
    private void PlayBoxAnimLastFrame()
    {
        m_BoxAnimCount++;
        if (m_BoxAnimCount >= m_BoxAnimMaxCount)
        {
            RestartBoxAnim();
        }
    }

    private void RestartBoxAnim()
    {
        m_BoxAnimCount = 0;
        // The handle is stopped before restarting, because the Play methods start a handle only
        // when it is not already playing.
        m_BoxAnim.F_StopPlayAnim();
        m_BoxAnim.F_StartPlayAnim(true, true, gameObject, "PlayBoxAnimLastFrame");
    }
    #region 长icon的动画
    private void SetLongIconAnim()
    {
        // A negative start value means no long icon in this row group, so the effect sprite stays
        // unconfigured.
        int t_startRow = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconStartByRow(m_RowNum);
        if( t_startRow > -1)
        {
            string t_bigAnimName = m_ControlMgr.m_DBMgr.m_slotsDB.V_LongIconAniName;
            SpecAnimImg.atlas = InitWildAnimRes(t_bigAnimName, LongIconAtlas, true);
            SpecAnimImg.spriteName = "01";
            SpecAnimImg.MakePixelPerfect();
            m_LongIconAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
            m_LongIconAnim.F_SetPlayAnimObj(SpecAnimImg);
            m_LongIconAnim.AnimPlaySpeed = 10;
            // The position of the group's first cell (row 2 gives cell 6) anchors the long icon.
            // Each start step shifts it by 184 units.
            Vector3 t_pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_RowNum * 3);
            // For example, a start of 2 gives the first cell's y + 184, and a start of 0 gives y -
            // 184.
            float t_posY = t_pos.y+ 184*(t_startRow-1);
            SpecAnimImg.transform.localPosition = new Vector3(SpecAnimImg.transform.localPosition.x, t_posY, -2);
        }
    }

    private bool CheckPlayLongIconAnim()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.LongIcon))
        {
            int t_row = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconByRow(m_RowNum);
            if (t_row != -1)
            {
                //这边也增加gird来判断图标是否需要播放长条的动画
                int t_realIconInSlot = m_IconInSlotIndex % 3;
                // The start is compared with the cell's place in its group of three. For example,
                // cell 7 is place 1.
                int t_startRow = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconStartByRow(m_RowNum);
                int t_endRow = t_startRow - 3;
                // This accepts places in the range (start - 3, start]. For example, start 2
                // accepts places 0, 1 and 2, while start 0 accepts only place 0.
                if (t_startRow >= t_realIconInSlot && t_realIconInSlot > t_endRow)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// True when the WildChange style is active and this cell appears in V_ChangeWildIndex; a
    /// linear scan of that list.
    /// </summary>
    private bool IsIconChangeWild()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.WildChange))
        {
            List<int> t_changeWildList = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildIndex;
            for(int  i = 0 ; i <t_changeWildList.Count ;i++)
            {
                if (t_changeWildList[i] == m_IconInSlotIndex)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when the standWild style is active and this cell appears in V_StandWildIconIndex; a
    /// linear scan, like IsIconChangeWild.
    /// </summary>
    private bool IsIconStandWild()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.standWild))
        {
            List<int> t_standWildList = m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildIconIndex;
            for (int i = 0; i < t_standWildList.Count; i++)
            {
                if (t_standWildList[i] == m_IconInSlotIndex)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
