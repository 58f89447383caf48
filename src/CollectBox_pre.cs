/*
 * Runs a timed collect button. Once pay info has arrived, Update adds one to the pay record's
 * m_PassTime for each elapsed second. ShowDayImg then uses CheckCanGetInfo to turn that count into
 * collectable parts, a gold amount, countdown text and slider progress. A click disables the
 * button, sets m_notBtn to pause the refresh and shake animation, and sends the collect request; a
 * CollectOk or CollectNotOk event lets refreshing resume. Novice-tip steps go to NoviceTipsScr
 * while V_NoviceTips is 0.
 */
using System;
using UnityEngine;

public class CollectBox_pre : ViewBase, EventHandler
{
    public UISlider TimeDown;
    public UILabel CollectNum;
    public UILabel ContionNum;
    public UISprite CollectBtnBG;
    public UISprite CollectBtnShank;
    public UISprite CollectBtnNot;
    public AudioClip GetCollectAudioClip;

    public TweenAlpha NorTweenBonus;
    public TweenAlpha ShankTweenBonus;

    public BonusAnim_pre BonusAnim;
    public BoxCollider GetBonus;

    public NoviceTipsScence_pre NoviceTipsScr;
    /// <summary>
    /// Set when a click happens while novice tips are on, so only a CollectOk that follows such a
    /// click advances the tip.
    /// </summary>
    private bool m_ifNoviceTipsScr;
    public void F_NoviceError()
    {
        if (!GetBonus.enabled)
        {
            NoviceTipsScr.OnClickCollectOK();
        }
    }
    private string m_CoolStr = string.Empty;

    private LevelDB.PlayerPay m_PayInfo;

    void Start()
    {
        this.RegisterEventHandle(EM_GAMEEVENT.CollectOk, this);
        this.RegisterEventHandle(EM_GAMEEVENT.CollectNotOk, this);
        this.RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus, this);

        m_PayInfo = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerPay;
    }

    private int m_CanGetGold;
    private int m_NextGetGold;

    private int m_NextPassTime;

    private int m_GetPart;
    private int m_AllPart;

    private float m_PassTime;
    private float m_TimeSlider;
    private bool m_IsRecvInfo;

    private bool m_notBtn;
    void Update()
    {
        if (m_IsRecvInfo && m_PayInfo != null)
        {
            // Whole seconds are taken out one per frame and the fraction is kept: 0.98 s plus 0.05
            // s gives one tick and leaves 0.03 s.
            m_PassTime += Time.deltaTime;
            if (m_PassTime >= 1)
            {
                m_PassTime--;
                m_PayInfo.m_PassTime++;   
                if (!m_notBtn)
                {
                    this.ShowDayImg();
                }
            }

        }
        // The shake follows m_GetPart every frame except while a collect request is waiting for
        // its answer.
        if(!m_notBtn)
        {
            this.ShowCanCollectAnim();
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.CollectOk)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0 && m_ifNoviceTipsScr)
            {
                NoviceTipsScr.OnClickCollectOK();
            }
            // From here on Update counts seconds, and clearing m_notBtn resumes the refresh and
            // shake that the click paused.
            m_IsRecvInfo = true;
            this.ShowDayImg();
            m_notBtn = false;
        }
        else if (EventId == EM_GAMEEVENT.CollectNotOk)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
            {
                NoviceTipsScr.OnClickCollectNot();
            }
            // A failed collect restores the collectable look using the last m_CanGetGold, without
            // recomputing parts.
            m_notBtn = false;
            CollectBtnShank.enabled = true;
            NorTweenBonus.enabled = true;
            ShankTweenBonus.enabled = true;

            GetBonus.enabled = true;
            CollectBtnNot.enabled = false;
            CollectBtnBG.enabled = true;
            CollectNum.enabled = true;

            CollectNum.text = string.Format("{0} {1}", m_ControlMgr.m_DBMgr.F_GetStrById(10024), m_CanGetGold.ToString("n0"));
        }
    }

    void OnClick()
    {
        // Ignored until a CollectOk has arrived. m_notBtn stops Update's refresh and shake until
        // an event answers the F_GetUserCollect request.
        if (m_IsRecvInfo)
        {
            GetBonus.enabled = false;
            CollectBtnNot.enabled = true;
            CollectBtnBG.enabled = false;
            CollectNum.enabled = false;
            CollectNum.text = m_ControlMgr.m_DBMgr.F_GetStrById(10024);
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
            {
                NoviceTipsScr.OnClickCollect();
                m_ifNoviceTipsScr = true;
            }
            m_notBtn = true;
            CollectBtnShank.enabled = false;
            NorTweenBonus.enabled = false;
            ShankTweenBonus.enabled = false;
            NorTweenBonus.Reset();
            ShankTweenBonus.Reset();
            m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserCollect(1);
        }
    }

    private void ShowDayImg()
    {
        this.CheckCanGetInfo();
        if (m_GetPart == 0)
        {
            GetBonus.enabled = false;
            CollectBtnNot.enabled = true;
            CollectBtnBG.enabled = false;
            CollectNum.enabled = false;
            CollectNum.text = m_ControlMgr.m_DBMgr.F_GetStrById(10024);
        }
        else
        {
            GetBonus.enabled = true;
            CollectBtnNot.enabled = false;
            CollectBtnBG.enabled = true;
            CollectNum.enabled = true;
            CollectNum.text = string.Format("{0} {1}", m_ControlMgr.m_DBMgr.F_GetStrById(10024), m_CanGetGold.ToString("n0"));
        }

        // Shows the seconds to the next part as mm:ss, so 125 becomes 02:05, and TimeSpan.Minutes
        // drops whole hours. CheckCanGetInfo has already used m_CoolStr by now, so the condition
        // text shows the previous refresh's countdown.
        if (m_NextPassTime > 0)
        {
            TimeSpan Time = new TimeSpan(0, 0, m_NextPassTime);
            m_CoolStr = string.Format("{0:00}:{1:00}", Time.Minutes, Time.Seconds);
        }
        TimeDown.sliderValue = m_TimeSlider;
    }

    private void CheckCanGetInfo()
    {
        // Integer division: with m_PassTime 130, m_PayInterval 60 and m_coolPayTime 300, m_GetPart
        // is 2 of m_AllPart 5, so 2 × m_PartPay can be collected. Once every part is reached, the
        // full m_PayNum is offered.
        m_GetPart = m_PayInfo.m_PassTime / m_PayInfo.m_PayInterval;
        m_AllPart = m_PayInfo.m_coolPayTime / m_PayInfo.m_PayInterval;
        if (m_GetPart >= m_AllPart)
        {
            m_NextGetGold = m_CanGetGold = m_PayInfo.m_PayNum;
            ContionNum.text = m_ControlMgr.m_DBMgr.F_GetStrById(10034);
        }
        else
        {
            m_CanGetGold = (int)(m_GetPart * m_PayInfo.m_PartPay);
            m_NextGetGold = (int)m_PayInfo.m_PartPay;
            if (m_GetPart == 0)
            {
                ContionNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10033), m_NextGetGold, m_CoolStr);
            }
            else
            {
                ContionNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10001), m_NextGetGold, m_CoolStr);
            }
        }
        // Seconds to the next part are 60 - 130 % 60 = 50, and the slider gets the unclamped
        // fraction 130 / 300 ≈ 0.43.
        m_NextPassTime = m_PayInfo.m_PayInterval - (m_PayInfo.m_PassTime % m_PayInfo.m_PayInterval);
        m_TimeSlider = (float)m_PayInfo.m_PassTime / (float)m_PayInfo.m_coolPayTime;
    }

    void GetCollectPayAudio()
    {
        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(GetCollectAudioClip, false);
    }

    void ShowCanCollectAnim()
    {

        if (m_GetPart > 0)
        {
            CollectBtnShank.enabled = true;
            NorTweenBonus.enabled = true;
            ShankTweenBonus.enabled = true;
        }
        else
        {
            CollectBtnShank.enabled = false;
            NorTweenBonus.enabled = false;
            ShankTweenBonus.enabled = false;
            NorTweenBonus.Reset();
            ShankTweenBonus.Reset();
        }
    }
}
