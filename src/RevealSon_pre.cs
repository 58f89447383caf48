/*
 * Plays one reveal animation at a reel position. Init moves EndTween's object to the position and
 * gets the frame atlas named by V_Reveal, either from the cache or from the mission's resource
 * pack. Start begins playback and Update advances it each frame. After 15 last-frame callbacks in
 * a single round, the animation stops and the parent receives EndReveal; OnEnd sends the same
 * message.
 */
using UnityEngine;

public class RevealSon_pre :  ViewBase  {
    public      UIAtlas          m_speedUpAtlas;
    public      UISprite         SpecAnimImg;

    private     bool             m_PlayAnim;
    private     int              m_AnimCount;
    private     int              m_AnimGo;
    public      TweenScale       EndTween;

    private     GameObject       m_Father;

    private AnimHandle     m_SpeedUpAnim = new AnimHandle();

    private     int              m_AnimMaxCount = 15;
    /// <summary>
    /// With one round, 15 last-frame callbacks end the reveal; a value of 2 would need 30.
    /// </summary>
    private     int              m_AnimAll = 1;


    public void Init(Vector3 Pos, GameObject father)
    {
        safeUseDB();
        EndTween.transform.localPosition = Pos;

        string AnimName = m_ControlMgr.m_DBMgr.m_slotsDB.V_Reveal;
        SpecAnimImg.atlas = InitWildAnimRes(AnimName, m_speedUpAtlas);
        SpecAnimImg.spriteName = "01";

        m_SpeedUpAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
        m_SpeedUpAnim.F_SetPlayAnimObj(SpecAnimImg);
        m_SpeedUpAnim.AnimPlaySpeed = 10;
        m_Father = father;
    }


    void Start()
    {
        m_PlayAnim = true;
        SpecAnimImg.enabled = true;
        // Playback starts only if the handle is idle, with the callback count reset first.
        if (m_SpeedUpAnim.IsPlayingAnim == false)
        {
            m_AnimCount = 0;
            m_SpeedUpAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
        }
    }

    void Update()
    {
        if (m_PlayAnim)
        {
            m_SpeedUpAnim.F_Update();
        }
    }

    private void OnEnd()
    {
        m_Father.SendMessage("EndReveal");
    }

    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas m_Atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (m_Atlas == null)
        {
            string missionResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionResName, resName);
            // If the texture is missing, null is returned and the sprite is left with no atlas.
            if (texture == null)
            {
                return null;
            }
            m_Atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(texture, resName, modelAtlas, "line");
        }
        return m_Atlas;
    }

    private void PlayAnimLastFrame()
    {
        m_AnimCount++;
        if (m_AnimCount >= m_AnimMaxCount)
        {
            F_PlayAnimEnd();
        }
    }

    public void F_PlayAnimEnd()
    {
        m_AnimCount = 0;
        m_AnimGo++;
        if (m_AnimGo >= m_AnimAll)
        {
            m_SpeedUpAnim.F_StopPlayAnim();
                m_Father.SendMessage("EndReveal");
        }
        else
        {
            m_SpeedUpAnim.F_StopPlayAnim();
            m_SpeedUpAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
        }
    }

}
