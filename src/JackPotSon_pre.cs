/*
 * Plays the jackpot animation at one reel position, then moves the tier markers and hands out the
 * tier bonuses in order. Init places AdminObj at the icon position, starts each tween from that
 * point at z -20, and builds the atlas for a frame animation; Start begins playback and Update
 * advances it each frame. After two rounds of 15 last-frame callbacks, StartEff asks the parent to
 * play its sound and enables the tweens. The first OnMoveEnd hides the markers, sends JackPotEnd
 * and starts the bonus chain, which shows the Mini, Major and Grand awards one at a time before
 * telling the parent EndJackPot.
 */
using UnityEngine;


public class JackPotSon_pre :  ViewBase  {

    public  GameObject      AdminObj;

    public  TweenPosition    MiniTween;
    public  TweenPosition    MajorTween;
    public  TweenPosition    GrandTween;

    public  GameObject      JackPotBonus;
    public  UIAtlas         m_speedUpAtlas;
    public  UISprite        SpecAnimImg;



    private     bool             MiniCheck;
    private     bool             MajorCheck;
    private     bool             GrandCheck;

    private     Vector3          m_IconPos;
    private     bool             m_PlayAnim;
    private     int              m_AnimCount;
    private     int              m_AnimGo;
    private     GameObject       m_Father;

    /// <summary>
    /// Makes OnMoveEnd act only once, even if more than one tween reports that it finished.
    /// </summary>
    private     bool             m_IfJackPotMove;

    /// <summary>
    /// True only in the child that claimed the shared V_IsJackPotBonus flag. Other children skip
    /// the bonus chain, so each award is shown once.
    /// </summary>
    private     bool             m_IfMainControlBonus;

    private AnimHandle     m_SpeedUpAnim = new AnimHandle();

    /// <summary>
    /// Callbacks per round and number of rounds: 15 × 2 = 30 last-frame callbacks before StartEff
    /// runs.
    /// </summary>
    private     int              m_AnimMaxCount = 15;
    private     int              m_AnimAll = 2;



    public void Init(Vector3 Pos, GameObject father)
    {
        safeUseDB();
        AdminObj.transform.localPosition = Pos;
        MiniTween.from = new Vector3(Pos.x, Pos.y, -20);
        MajorTween.from = new Vector3(Pos.x, Pos.y, -20);
        GrandTween.from = new Vector3(Pos.x, Pos.y, -20);

        string AnimName = "JackPotAnim";
        // If neither the cache nor the resource pack has the texture, the sprite's atlas becomes
        // null.
        SpecAnimImg.atlas = InitWildAnimRes(AnimName, m_speedUpAtlas);
        SpecAnimImg.spriteName = "01";

        m_SpeedUpAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
        m_SpeedUpAnim.F_SetPlayAnimObj(SpecAnimImg);
        m_SpeedUpAnim.AnimPlaySpeed = 15;
        m_Father = father;
    }


    void Start()
    {
        m_PlayAnim = true;
        SpecAnimImg.enabled = true;
        // Playback starts only if the handle is not already playing, and the callback count is
        // reset first.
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

    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        // Reuses an atlas that is already cached under this name; otherwise it builds one from the
        // current mission's texture.
        UIAtlas m_Atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (m_Atlas == null)
        {
            string missionResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionResName, resName);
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
        // Resetting here means each round needs a fresh run of 15 callbacks. The first round ends
        // with m_AnimGo at 1 and restarts; the second reaches 2 and stops.
        m_AnimCount = 0;
        m_AnimGo++;
        if (m_AnimGo >= m_AnimAll)
        {
            m_SpeedUpAnim.F_StopPlayAnim();
            StartEff();
        }
        else
        {
            m_SpeedUpAnim.F_StopPlayAnim();
            m_SpeedUpAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
        }
    }
    //特效
    private void StartEff()
    {
        PlayDiamondStartEff();
        MiniTween.gameObject.SetActive(true);
        MajorTween.gameObject.SetActive(true);
        // When the slots data marks a minimum-bet start, the Grand marker stays hidden and its
        // tween is not enabled.
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IfJackPotMinBetStart)
        {
            GrandTween.gameObject.SetActive(true);
            GrandTween.enabled = true;
        }
        MiniTween.enabled = true;
        MajorTween.enabled = true;
        
    }

    void OnMoveEnd()
    {
        if (!m_IfJackPotMove)
        {
            m_IfJackPotMove = true;
            MiniTween.gameObject.SetActive(false);
            MajorTween.gameObject.SetActive(false);
            GrandTween.gameObject.SetActive(false);

            MiniTween.enabled = false;
            MajorTween.enabled = false;
            GrandTween.enabled = false;

            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.JackPotEnd, null, null);
            CheckJackPotBonus();
        }
    }

    /// <summary>
    ///  CheckJackPotBonus
    /// </summary>
    private void CheckJackPotBonus()
    {
        // The first child to arrive takes the shared flag. The flag is cleared only after all
        // three tiers are checked.
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IsJackPotBonus)
        {
            m_IfMainControlBonus = true;
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IsJackPotBonus = true;
        }
       
        // Each tier is checked once per instance. The first tier with a positive bonus opens a
        // panel and returns, and that panel's EndJackPotBonus re-enters here for the next tier.
        // For example, with Mini 0, Major 50 and Grand 0, the Major panel is shown; when it ends,
        // Grand is found to be 0, so EndJackPot is sent.
        if (m_IfMainControlBonus)
        {
            if (!MiniCheck)
            {
                MiniCheck = true;
                float MiniBonus = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Mini).JackPotBonus;
                if (MiniBonus > 0)
                {
                    CreatJackPotBonus((int)EM_JackPotType.Mini, MiniBonus);
                    return;
                }
            }

            if (!MajorCheck)
            {
                MajorCheck = true;
                float MajorBonus = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Major).JackPotBonus;
                if (MajorBonus > 0)
                {
                    CreatJackPotBonus((int)EM_JackPotType.Major, MajorBonus);
                    return;
                }
            }


            if (!GrandCheck)
            {
                GrandCheck = true;
                float GrandBonus = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetJackPotDataByIndex((int)EM_JackPotType.Grand).JackPotBonus;
                if (GrandBonus > 0)
                {
                    CreatJackPotBonus((int)EM_JackPotType.Grand, GrandBonus);
                    return;
                }
            }
            m_Father.SendMessage("EndJackPot");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IsJackPotBonus = false;
        }
       
    }


    
    private void CreatJackPotBonus(int JackPotType, float Bonus)
    {
        // The panel is parented here and given this object as its father, so its EndJackPotBonus
        // message reaches this component.
        GameObject TempGameObject = (GameObject)UnityEngine.Object.Instantiate(JackPotBonus);
        TempGameObject.name = "JackPotBonus";
        //add father
        TempGameObject.transform.parent = this.transform;
        TempGameObject.transform.localPosition = new Vector3(0, 0, -1);
        TempGameObject.transform.localScale = new Vector3(1, 1, 1);
        JackPotBonus_pre TempJackPotBonus = TempGameObject.GetComponent<JackPotBonus_pre>();
        if (TempJackPotBonus != null)
        {
            TempJackPotBonus.Init(JackPotType, Bonus, this.gameObject);
        }
        else
        {
            Debug.LogError("没有找到standWild动画");
        }
    }
    private void EndJackPotBonus()
    {
        CheckJackPotBonus();
    }

    /// <summary>
    /// Relayed to the parent, whose own guard lets the collect sound play only once.
    /// </summary>
    private void PlayDiamondStartEff()
    {
        m_Father.SendMessage("PlayDiamondStartEff");
    }
}
