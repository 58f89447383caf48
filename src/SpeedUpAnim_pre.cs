/*
 * Plays a speed-up effect for the row given to F_Init, either as a prefab effect or as a frame
 * animation built from a packed texture. F_Init picks the prefab when V_SpeedUpType is non-empty
 * or the texture cannot be found. Otherwise it positions the sprite and binds it to an AnimHandle.
 * Start then creates the prefab or starts the animation. Update advances the animation each frame,
 * and PlayAnimLastFrame restarts it after 15 callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpeedUpAnim_pre : ViewBase
{
    public UIAtlas m_speedUpAtlas;

    private AnimHandle m_SpeedUpAnim = new AnimHandle();
    public UISprite SpecAnimImg;

    private Vector3 m_IconPos;

    private bool m_PlayAnim;
    private int m_AnimMaxCount = 15;
    private int m_AnimCount;

    public List<GameObject> SpeedEffList;
    private bool m_IfPlayEff;
    private int m_rowNum;
    public void F_Init(int rowNum)
    {
        // Start depends on m_IfPlayEff and m_rowNum, so F_Init must run before Start.
        safeUseDB();
        m_rowNum = rowNum;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpType != string.Empty)
        {
            m_IfPlayEff = true;
        }
        else
        {
            string AnimResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName;
            UIAtlas AnimAtlas = InitWildAnimRes(AnimResName, m_speedUpAtlas);
            if (AnimAtlas == null)
            {
                m_IfPlayEff = true;
            }
            else
            {
                //初始化参数

                m_IconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(rowNum * 3);

                // The position comes from icon index rowNum * 3, so row 2 uses index 6. The y set
                // here is replaced below by that position's y plus 184.
                SpecAnimImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -0.5f);
                SpecAnimImg.atlas = InitWildAnimRes(AnimResName, m_speedUpAtlas);
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();

                m_SpeedUpAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_SpeedUpAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_SpeedUpAnim.AnimPlaySpeed = 15;

                Vector3 Pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(rowNum * 3);
                float y = Pos.y + 184f;
                this.SpecAnimImg.transform.localPosition = new Vector3(this.SpecAnimImg.transform.localPosition.x, y, -0.5f);
            }
        }
    }

    void Start()
    {
        if (m_IfPlayEff)
        {
            this.SpecAnimImg.enabled = false;
            GameObject SpeedEff = null;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpType != string.Empty)
            {
                // V_SpeedUpType is a 1-based index into SpeedEffList, so "2" picks the second
                // entry.
                int EffIndex = int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpType);
                SpeedEff = (GameObject)GameObject.Instantiate(SpeedEffList[EffIndex - 1]);
            }
            else
            {
                SpeedEff = (GameObject)GameObject.Instantiate(SpeedEffList[0]);
            }
            SpeedEff.name = "SpeedEff";
            SpeedEff.transform.parent = this.transform;
            SpeedEff.transform.localScale = new Vector3(1f, 1f, 1f);
            m_IconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_rowNum * 3);
            // Only the icon's x is used; the effect sits at y 0 and z -20 under this object.
            SpeedEff.transform.localPosition = new Vector3(m_IconPos.x, 0f, -20f);
        }
        else
        {
            m_PlayAnim = true;
            this.SpecAnimImg.enabled = true;
            if (!m_SpeedUpAnim.IsPlayingAnim)
            {
                m_SpeedUpAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
            }
        }
    }

    void Update()
    {
        if (m_PlayAnim)
        {
            m_SpeedUpAnim.F_Update();
        }
    }

    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        // A cached atlas is reused. Otherwise one is built from the current mission's packed
        // texture, and null means that texture was not found.
        UIAtlas Atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (Atlas == null)
        {
            string MissionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D tex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(MissionName, resName);
            if (tex == null)//资源下载未完成，则使用默认资源
            {
                return null;
            }

            Atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex, resName, modelAtlas, "line");
        }
        return Atlas;
    }

    void PlayAnimLastFrame()
    {
        m_AnimCount++;
        // Counts AnimHandle callbacks; on the 15th, the animation is stopped and restarted and the
        // counter returns to 0.
        if (m_AnimCount >= m_AnimMaxCount)
        {
            F_PlayAnimEnd();
        }
    }

    public void F_PlayAnimEnd()
    {
        m_AnimCount = 0;
        m_SpeedUpAnim.F_StopPlayAnim();
        m_SpeedUpAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
    }
}
