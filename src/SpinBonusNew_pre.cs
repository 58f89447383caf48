/*
 * Runs the spin-bonus pick game. It lays out one SpinBonusBtnNew_pre tile per entry of the coin
 * list from the slots database, lets the player open v_SpinBonusNum of them, adds up the coins
 * revealed and then hands the total to the end screen. Tiles report back through SendMessage calls
 * named StartWork and ClickSpinBonusBtn. Update turns each click into a one-second pause before
 * the next pick and a three-second pause before the end screen. Values are dealt by pick order,
 * not by tile: the n-th pick shows the n-th coin value, and the unpicked tiles get the rest in
 * list order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpinBonusNew_pre : ViewBase, AlertHandler
{
    public GameObject Pre_SelectShowNum;

    public SpinBonueEnd_pre EndGameObj;

    public UISprite NoticeTitle;

    public UISprite Notice;

    public UISprite SpinBonusMain;

    public UILabel LifeText;

    public UILabel WinText;

    /// <summary>
    /// Tiles are kept in creation order, so a tile's position in this list matches the index it
    /// sends on click.
    /// </summary>
    private List<SpinBonusBtnNew_pre> m_CanSelectSpinBonus = new List<SpinBonusBtnNew_pre>();

    private int m_SelectIndex = -1;

    /// <summary>
    /// Set once the last allowed pick is counted. Update then waits 3 × m_waitMax before calling
    /// EndGame.
    /// </summary>
    private bool m_isCanEndGame = false;

    /// <summary>
    /// False from a click until Update has counted that pick, which blocks further clicks for
    /// m_waitMax seconds.
    /// </summary>
    private bool m_isCanSelOther = true;

    private float m_waitCount = 0f;

    private float m_waitMax = 1f;

    /// <summary>
    /// m_OpenTime counts the picks already counted and is the coin-list index for the next pick.
    /// m_CanOpenTime is the allowed number of picks.
    /// </summary>
    private int m_OpenTime = 0;
    private int m_CanOpenTime = 0;
    private int m_GetGoldNum = 0;

    private AudioClip m_ChangeIconAudio;
    private AudioSource m_ChangeIconSource;

    private AudioClip m_Audio;
    private AudioSource m_Source;

    public UIAtlas m_speedUpAtlas;

    public UISprite SpecAnimImg;

    private Vector3 m_IconPos;
    private bool m_PlayAnim = false;

    private AnimHandle m_SpeedUpAnim = new AnimHandle();

    private List<Vector3> m_PosList = new List<Vector3>();

    void Start()
    {
        InitScenceSpinEff();
        // V_SpinBonus2 names the music clip, and an empty value means no music. The same check
        // guards loading the clip in F_ShowAlert and stopping it in CleanAll.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus2 != string.Empty)
        {
            PlayEff();
        }

        StartAnimPlaying();
        GetSpinBonusInfo();
    }

    /// <summary>
    /// AlertHandler entry point. Start's PlayEff uses the m_Audio that initSoundEff sets here, and
    /// StartAnimPlaying uses the animation InitAnim sets up here, so this call needs to come before
    /// Start.
    /// </summary>
    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();

        string picName = "PickTitle";
        Texture2D Texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name, picName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(NoticeTitle, picName, Texture, "AllPngWH", "line");
        NoticeTitle.transform.localScale = new Vector3(500, 60,1);

        picName = "Pick";
        Texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name, picName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Notice, picName, Texture, "AllPngWH", "line");
        Notice.transform.localScale = new Vector3(753,376.5f, 1);
        
        

        picName = "SpinBonusMain";
        Texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name, picName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(SpinBonusMain, picName, Texture, "AllPngWH", "line");
        SpinBonusMain.MakePixelPerfect();

        // V_SpinBonusMain is an "x,y,z" string; fewer than three parts or a non-number throws
        // here.
        string[] mainPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonusMain.Split(',');
        SpinBonusMain.transform.localPosition = new Vector3(float.Parse(mainPos[0]), float.Parse(mainPos[1]), float.Parse(mainPos[2]));

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus2 != string.Empty)
        {
            initSoundEff();
        }

        InitAnim();

    }

    private void Update()
    {

        // The end wait takes priority over the pick wait. During it, ClickSpinBonusBtn also
        // ignores clicks because m_isCanEndGame is true.
        if (m_isCanEndGame)
        {
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax * 3)
            {
                m_isCanEndGame = false;
                m_waitCount = 0;
                EndGame();
            }
        }
        else if (!m_isCanSelOther)
        {
            m_waitCount += Time.deltaTime;
            // Example with 3 allowed picks: after the third click's pause, m_OpenTime becomes 3
            // and UpdateScore adds coin[2]. The end flag is then set and the leftover values are
            // revealed.
            if (m_waitCount >= m_waitMax)
            {

                m_waitCount = 0;
                m_isCanSelOther = true;

                m_OpenTime++;
                UpdateScore();

                if (m_OpenTime >= m_CanOpenTime)
                {
                    m_isCanEndGame = true;

                    ShowAnotherSelect();
                }
            }
        }
        // Ticks the background animation that StartAnimPlaying started.
        if (m_PlayAnim)
        {
            m_SpeedUpAnim.F_Update();
        }
    }

    void EndGame()
    {
        // Tiles are destroyed and the music stopped before the end screen appears with the summed
        // coins.
        CleanAll();
        EndGameObj.F_Init(m_GetGoldNum);
        EndGameObj.gameObject.SetActive(true);
    }

    private void CleanAll()
    {
        foreach (SpinBonusBtnNew_pre mb in m_CanSelectSpinBonus)
            Destroy(mb.gameObject);
        m_CanSelectSpinBonus.Clear();
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus2 != string.Empty)
        {
            StopEff();
        }
    }

    void ResultInfoShowEnd()
    {
        EndGameObj.gameObject.SetActive(false);
        // Closes this alert with the forgo result after hiding the end screen.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo);
    }

    void StartWork()
    {
        // StartWork is sent by the tile with the last index when its move ends, and it enables
        // every tile's collider at once.
        for (int i = 0; i < m_CanSelectSpinBonus.Count; i++)
        {
            BoxCollider mBoxCollider = m_CanSelectSpinBonus[i].gameObject.GetComponent<BoxCollider>();
            mBoxCollider.enabled = true;
        }
    }

    void ClickSpinBonusBtn(int index)
    {
        // A click is accepted only when no pick is pending and the game is not ending, so two
        // quick clicks count as one.
        if (!m_isCanEndGame && m_isCanSelOther)
        {
            m_isCanSelOther = false;
            m_SelectIndex = index;

            // Shows coin[m_OpenTime] on the clicked tile: the first click reveals coin[0] and the
            // second coin[1], whichever tile is clicked. m_OpenTime rises only in Update, after
            // the lock set above is released.
            m_CanSelectSpinBonus[m_SelectIndex].F_SetPicksNum(m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[(int)EM_SpinBonusType.SpinBonus_Coin][m_OpenTime].ToString(), true);

            PlayChangeIconEff();
        }
    }

    #region 数据和特效
    /***************
     * 用来创建SpinBonusBtn，并初始化
     * *************/
    void GetSpinBonusInfo()
    {

        // V_SpinBonusBtn holds one "x,y,z" per tile, separated by '|'. It needs at least as many
        // entries as the coin list has values, because the coroutine reads m_PosList by tile
        // index.
        string[] btnPosList = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonusBtn.Split('|');

        foreach (string btnPos in btnPosList)
        {
            string[] pos = btnPos.Split(',');

            m_PosList.Add(new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2])));
        }

        // The coroutine starts here, but its first yield delays tile creation. The labels below
        // are set during this same call.
        StartCoroutine("CreatSpinBonusDelay");

        m_CanOpenTime = m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonusNum;
        LifeText.text = m_CanOpenTime.ToString();
        m_GetGoldNum = 0;
        WinText.text = m_GetGoldNum.ToString();



    }

    private IEnumerator CreatSpinBonusDelay()
    {
        yield return new WaitForSeconds(1f);
    
        // Creates the first half of the tiles, then the second half a second later. With 9 coin
        // values that is tiles 0–3, then 4–8, because integer division puts the odd tile in the
        // second half.
        for (int i = 0; i < m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[(int)EM_SpinBonusType.SpinBonus_Coin].Count/2; i++)
        {
            CreateSpinBonus(i, m_PosList[i].x, m_PosList[i].y, m_PosList[i].z);
        }
        yield return new WaitForSeconds(1f);
        for (int i = m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[(int)EM_SpinBonusType.SpinBonus_Coin].Count / 2; i < m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[(int)EM_SpinBonusType.SpinBonus_Coin].Count; i++)
        {
            CreateSpinBonus(i, m_PosList[i].x, m_PosList[i].y, m_PosList[i].z);
        }
    }

    void UpdateScore()
    {
        LifeText.text = (m_CanOpenTime - m_OpenTime).ToString();
        // m_OpenTime was already increased in Update, so m_OpenTime - 1 is the index of the pick
        // just counted.
        m_GetGoldNum += m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[(int)EM_SpinBonusType.SpinBonus_Coin][m_OpenTime -1];
        WinText.text = m_GetGoldNum.ToString();
    }

    void CreateSpinBonus(int index, float PosX, float PosY, float PosZ)
    {
        GameObject Icon;

        Icon = (GameObject)Instantiate(Pre_SelectShowNum);
        // The name carries the tile index, so each instance can be told apart in the hierarchy.
        Icon.name = "new_" + index;

        Icon.transform.parent = this.transform;
        // Each tile starts at the animation sprite's x and y (placed by InitAnim) with z set to
        // -3. F_InitBox then tweens it from there to its slot.
        Icon.transform.localPosition = new Vector3(SpecAnimImg.transform.localPosition.x, SpecAnimImg.transform.localPosition.y, -3);
        Icon.transform.localScale = new Vector3(1f,1f,1f);

        SpinBonusBtnNew_pre SpinBonusBtnScript = Icon.GetComponent<SpinBonusBtnNew_pre>();

        if (SpinBonusBtnScript != null)
        {
            SpinBonusBtnScript.F_InitBox(index, Icon.transform.parent, PosX, PosY, PosZ);
            m_CanSelectSpinBonus.Add(SpinBonusBtnScript);
        }

    }

    void ShowAnotherSelect()
    {

        // Continues after the values already shown. With 9 values and 3 picks, the six unpicked
        // tiles get coin[3] to coin[8] in list order.
        int index = m_OpenTime;

        for (int i = 0; i < m_CanSelectSpinBonus.Count; i++)
        {
            // Picked tiles keep their value; every other tile is marked revealed without the click
            // flag.
            if (m_CanSelectSpinBonus[i].m_BtnStyle != SpinBonusBtnNew_pre.PicksGameStartType.PicksNum)
            {
                m_CanSelectSpinBonus[i].F_SetPicksNum(m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[(int)EM_SpinBonusType.SpinBonus_Coin][index].ToString(), false);
                index++; 
            }
        }

        

    }

    #endregion

    #region 特效

    //---------------------------------------换图特效---------------------------------//
    private void InitScenceSpinEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        
            m_ChangeIconAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "PickSound");

        
    }

    private void PlayChangeIconEff()
    {
        // If the pick sound is still playing, the last source is stopped first, so a quick click
        // restarts the sound rather than layering it.
        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_ChangeIconAudio))
        {
            m_ChangeIconSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ChangeIconAudio, false);
        }
        else
        {
            StopChangeIconEff();
            m_ChangeIconSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ChangeIconAudio, false);
        }
    }

    private void StopChangeIconEff()
    {
        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_ChangeIconAudio) && m_ChangeIconSource != null)
        {
            m_ChangeIconSource.Stop();
        }
    }

    //---------------------------------------背景音乐---------------------------------//
    private void initSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The clip is looked up twice: first as an existence check through Unity's object-to-bool
        // conversion, then to store it.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus2))
            m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus2);
    }
    //播放音效
    public void PlayEff()
    {
        // When V_Effect is 0 the music is not started.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_Audio))
            {
                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, true);
            }
            else
            {
                if (m_Source)
                {
                    m_Source.Stop();
                }
                // The previous source is stopped before a new one is played, so only one copy of
                // the music runs from this object.
                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, true);
            }
        }
    }

    public void StopEff()
    {
        // Stops only the source this object started, and only while the clip is reported as
        // playing.
        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_Audio) && m_Source != null)
        {
            m_Source.Stop();
        }
    }

    #endregion

    #region 运动动画

    private void InitAnim()
    {
        // V_SpinBonusAnim is an "x,y,z" string giving the animation's position. Tiles are later
        // spawned at this same point.
        string[] animPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonusAnim.Split(',');

        SpecAnimImg.transform.localPosition = new Vector3(float.Parse(animPos[0]), float.Parse(animPos[1]), float.Parse(animPos[2]));
        string resName = "SpinBonusAnim";
        SpecAnimImg.atlas = InitWildAnimRes(resName, m_speedUpAtlas);
        SpecAnimImg.spriteName = "01";
        SpecAnimImg.MakePixelPerfect();
        m_SpeedUpAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
        m_SpeedUpAnim.F_SetPlayAnimObj(SpecAnimImg);
        m_SpeedUpAnim.AnimPlaySpeed = 15;
    }

    private void StartAnimPlaying()
    {
        m_PlayAnim = true;

        SpecAnimImg.enabled = true;
        if (!m_SpeedUpAnim.IsPlayingAnim)
        {
            // Passes no callback object or method, unlike the tiles' effect, so no loop counting
            // happens for this animation.
            m_SpeedUpAnim.F_StartPlayAnim(true, true, null, string.Empty);
        }
    }

    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas iconAtlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);

        if (iconAtlas == null)
        {
            string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

            Texture2D IconTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, resName);

            // Unlike the tile copies of this method, a missing texture returns null here instead
            // of being passed on to build an atlas.
            if (IconTexture == null)
            {
                return null;
            }

            iconAtlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(IconTexture, resName, modelAtlas, "line");
        }

        return iconAtlas;

    }

    #endregion
}
