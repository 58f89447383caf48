/*
 * Plays a sprite animation built from the "CollectAnim" resource for a fixed number of rounds,
 * then tells the parent's DiamondBar_pre that the delay is over and destroys its own object.
 * F_Init builds the atlas, configures the AnimHandle and offsets the object. Start begins
 * playback, and Update advances the handle only while m_PlayAnim is set. The handle is given
 * PlayAnimLastFrame as its callback name, and that method counts the calls to decide when to
 * restart and when to finish.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class DelayAnim_pre : ViewBase
{
    private bool m_PlayAnim;
    public UIAtlas m_DelayAtlas;
    public UISprite DelayImg;
    private int m_AnimCount;
    private AnimHandle m_DelayAnim = new AnimHandle();
    /// <summary>
    /// Number of PlayAnimLastFrame calls counted before the animation is restarted.
    /// </summary>
    private int m_AnimMaxCount = 16;
    /// <summary>
    /// Number of restarts before EndDelayAnim runs. With 16 and 2, the object ends on the 32nd
    /// callback, right after the second restart.
    /// </summary>
    private int m_AnimPlayMaxCount = 2;
    private int m_AnimPlayCount;

    public void F_Init(float PosX, float PosY)
    {
        this.safeUseDB();
        string resName = "CollectAnim";
        this.DelayImg.atlas = this.InitWildAnimRes(resName, this.m_DelayAtlas);
        this.DelayImg.spriteName = "01";
        this.DelayImg.MakePixelPerfect();
        this.m_DelayAnim.F_AddAnimAtlas(this.DelayImg.atlas);
        this.m_DelayAnim.F_SetPlayAnimObj(this.DelayImg);
        this.m_DelayAnim.AnimPlaySpeed = 15;
        // Subtracts PosX and PosY from the current position and forces z to -5.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x - PosX, this.transform.localPosition.y - PosY, -5f);
    }

    private void Start()
    {
        this.SatrtPlayDelayAnim();
    }

    private void Update()
    {
        if (!this.m_PlayAnim)
            return;
        this.m_DelayAnim.F_Update();
    }

    private void SatrtPlayDelayAnim()
    {
        this.m_PlayAnim = true;
        this.DelayImg.enabled = true;
        // Keeps a second call from restarting a handle that is already running.
        if (this.m_DelayAnim.IsPlayingAnim)
            return;
        this.m_DelayAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
    }

    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        // Reuses an atlas already cached under resName. Otherwise it builds one from the current
        // mission's resource-pack texture, using modelAtlas as the template.
        UIAtlas atlas = this.m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (atlas == null)
        {
            string targetName = this.m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D textureInResPack = this.m_ControlMgr.m_ResHelper.F_GetTextureInResPack(targetName, resName);
            atlas = this.m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(textureInResPack, resName, modelAtlas, "line");
        }
        return atlas;
    }

    private void PlayAnimLastFrame()
    {
        // Counts callbacks. For example, when the 16th call arrives, the count is reset by
        // RepalyAnim, and m_AnimPlayCount goes from 0 to 1, which is still below 2, so playback
        // goes on.
        ++this.m_AnimCount;
        if (this.m_AnimCount < this.m_AnimMaxCount)
            return;
        this.RepalyAnim();
        ++this.m_AnimPlayCount;
        if (this.m_AnimPlayCount < this.m_AnimPlayMaxCount)
            return;
        this.EndDelayAnim();
    }

    private void RepalyAnim()
    {
        this.m_AnimCount = 0;
        this.m_DelayAnim.F_StopPlayAnim();
        this.m_DelayAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
    }

    public void EndDelayAnim()
    {
        this.m_AnimCount = 0;
        this.m_AnimPlayCount = 0;
        this.DelayImg.enabled = false;
        this.m_DelayAnim.F_StopPlayAnim();
        // The parent must carry DiamondBar_pre; GetComponent returns null otherwise and this call
        // throws before Destroy.
        this.transform.parent.GetComponent<DiamondBar_pre>().EndDelayAnim();
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
