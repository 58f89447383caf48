/*
 * Shows a free-bet multiplier result and closes itself when its frame animation has played twice.
 * F_ShowAlert loads the sound, and Init sets the labels and the main multiplier image from
 * V_LastWin and V_FreeBet. F_Init builds the frame-animation atlas, and then V_FreeBet is reset to
 * 0. Start plays the sound if effects are on. SatrtPlayFreeBetAnim turns on per-frame AnimHandle
 * updates and starts playback with PlayAnimLastFrame as the callback. That callback counts frames,
 * restarts the animation after 16 and finishes after the second pass.
 */
using UnityEngine;


public class FreeBet_pre : ViewBase, AlertHandler
{
    public UISprite ImgFreeBetMain;
    public UIAtlas FreeBetAtlas;
    public UISprite ImgFreeBet;
    public UILabel StartLab;
    public UILabel EndLab;

    public TweenPosition MidPos;
    public TweenScale MidScale;
    public TweenScale RightScale;
    bool m_PlayAnim = false;

    AnimHandle m_FreeBetAnim = new AnimHandle();

    /// <summary>
    /// Frames per pass and passes before closing: 16 and 2.
    /// </summary>
    int m_AnimCount = 0;
    int m_AnimMaxCount = 16;

    int m_AnimPlayCount = 0;
    int m_AnimPlayMaxCount = 2;
    AudioClip m_FreeBet;
    AudioSource m_EffSource;

    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        initSoundEff();
        Init();
        F_Init();
        // Reset only after Init has read V_FreeBet to choose the multiplier.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet = 0;
    }

    void OnClickClose()
    {
        // Uses UnityEngine.Object's implicit bool conversion, so a missing or destroyed source is
        // skipped.
        if (m_EffSource)
        {
            m_EffSource.Stop();
        }
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    void Start()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeBet, false);
        }
    }

    void Update()
    {
        if (m_PlayAnim)
        {
            m_FreeBetAnim.F_Update();
        }
    }

    void Init()
    {
        float LastWin = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
        int WinNum = 0;
        string MulityType = string.Empty;
        // If V_FreeBet matches none of the four cases, the labels are left untouched and
        // MulityType stays empty for the texture lookup below.
        switch ((EM_MulitiplyType)m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet)
        {
            case EM_MulitiplyType.Mulitiply_1:
                MulityType = "Mulitiply_1";
                // EndLab shows the truncated win, and StartLab shows it divided by the multiplier.
                // For Mulitiply_3 with a last win of 100.7: EndLab shows 100, and 100 / 3 =
                // 33.33…, so StartLab shows "33.33".
                WinNum = (int)LastWin;
                EndLab.text = WinNum.ToString();
                // WinNum / 1 is integer division, so this case always ends up in the whole-number
                // branch.
                LastWin = WinNum / 1;
                WinNum = (int)LastWin;
                if (LastWin > WinNum)
                {
                    StartLab.text = LastWin.ToString("0.00");
                }
                else
                {
                    StartLab.text = WinNum.ToString();
                }
                break;
            case EM_MulitiplyType.Mulitiply_2:
                MulityType = "Mulitiply_2";
                WinNum = (int)LastWin;
                EndLab.text = WinNum.ToString();
                // A fractional quotient shows two decimals ("0.00"). 50 / 2 = 25 is whole, so it
                // shows "25".
                LastWin = WinNum / 2.0f;
                WinNum = (int)LastWin;
                if (LastWin > WinNum)
                {
                    StartLab.text = LastWin.ToString("0.00");
                }
                else
                {
                    StartLab.text = WinNum.ToString();
                }
                break;
            case EM_MulitiplyType.Mulitiply_3:
                MulityType = "Mulitiply_3";
                WinNum = (int)LastWin;
                EndLab.text = WinNum.ToString();
                LastWin = WinNum / 3.0f;
                WinNum = (int)LastWin;
                if (LastWin > WinNum)
                {
                    StartLab.text = LastWin.ToString("0.00");
                }
                else
                {
                    StartLab.text = WinNum.ToString();
                }
                break;
            case EM_MulitiplyType.Mulitiply_5:
                MulityType = "Mulitiply_5";
                WinNum = (int)LastWin;
                EndLab.text = WinNum.ToString();
                LastWin = WinNum / 5.0f;
                WinNum = (int)LastWin;
                if (LastWin > WinNum)
                {
                    StartLab.text = LastWin.ToString("0.00");
                }
                else
                {
                    StartLab.text = WinNum.ToString();
                }
                break;
        }

        string iResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The main image is the texture named after the multiplier type in the current mission's
        // resource pack.
        Texture2D iTask2d = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(iResName, MulityType);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ImgFreeBetMain, MulityType, iTask2d, "AllPngWH", string.Empty);
        ImgFreeBetMain.MakePixelPerfect();
    }

    void initSoundEff()
    {
        string iResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // V_Mulitiply is used as the clip name. If no clip is found, m_FreeBet stays unset.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(iResName, m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply))
        {
            m_FreeBet = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(iResName, m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply);
        }

    }

    private void OnLeftEnd()
    {
        MidPos.enabled = true;
        MidScale.enabled = true;
    }

    private void OnMidEnd()
    {
        RightScale.enabled = true;
    }

    public void F_Init()
    {
        safeUseDB();
        string iAnimDate = "MulitiplyAtlas";

        // The animation atlas comes from the atlas manager's cache when it is there, otherwise it
        // is built from the mission pack (see InitWildAnimRes).
        ImgFreeBet.atlas = InitWildAnimRes(iAnimDate, FreeBetAtlas);

        ImgFreeBet.spriteName = "01";
        m_FreeBetAnim.F_AddAnimAtlas(ImgFreeBet.atlas);
        m_FreeBetAnim.F_SetPlayAnimObj(ImgFreeBet);
        m_FreeBetAnim.AnimPlaySpeed = 10;
        ImgFreeBet.transform.localScale = new Vector3(400, 400, -4.0f);
    }

    void SatrtPlayFreeBetAnim()
    {
        m_PlayAnim = true;
        ImgFreeBet.enabled = true;
        // The guard prevents a second start while the animation is already playing.
        if (!m_FreeBetAnim.IsPlayingAnim)
        {
            // The callback fires on each frame of the animation.
            m_FreeBetAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
        }
    }

    UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas wildAtlas;
        // A non-null result is reused as is. Otherwise the texture from the mission pack is turned
        // into an atlas, with modelAtlas as the template.
        wildAtlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (wildAtlas == null)
        {
            string iResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D iTask2d = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(iResName, resName);
            wildAtlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(iTask2d, resName, modelAtlas, "line");
        }
        return wildAtlas;
    }

    void PlayAnimLastFrame()
    {
        // Calls 1–16 end the first pass: the count resets and the pass count becomes 1. Calls
        // 17–32 end the second pass, the pass count reaches 2 and F_PlayAnimEnd runs, so the
        // replay just started is stopped right away.
        m_AnimCount++;
        if (m_AnimCount >= m_AnimMaxCount)
        {
            RepalyAnim();
            m_AnimPlayCount++;

            if (m_AnimPlayCount >= m_AnimPlayMaxCount)
            {
                F_PlayAnimEnd();
            }
        }
    }

    void RepalyAnim()
    {
        m_AnimCount = 0;
        m_FreeBetAnim.F_StopPlayAnim();
        m_FreeBetAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
    }

    public void F_PlayAnimEnd()
    {
        m_AnimCount = 0;
        m_AnimPlayCount = 0;
        ImgFreeBet.enabled = false;
        m_FreeBetAnim.F_StopPlayAnim();
        // Resets the counters and hides the sprite before closing, so the alert ends without any
        // input.
        OnClickClose();
    }
}
