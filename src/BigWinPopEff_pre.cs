/*
 * Shows a big-win amount that counts up, then closes itself after a short pause. F_ShowAlert
 * parses the amount. Start creates the delay timer, makes the amount the end x of a position tween
 * and plays the win sound if effects are on. Each Update writes the tween's current x into the
 * label. When AnimEnd runs, it stops the counting, shows the exact amount, hides Fire and starts
 * the one-shot System.Timers.Timer, whose Elapsed handler sets m_NeedQuit. The next Update then
 * closes the alert through OnClickClose.
 */
using System;
using System.Threading;
using UnityEngine;


public class BigWinPopEff_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel WinNum;
    public Transform NumChangeObj;
    public TweenPosition ChangeAnim;
    public AudioClip BigWinSoundEff;
    public Animator FontAnim;
    public GameObject LightBG;
    public GameObject Fire;

    private float m_WinAllNum;

    private bool m_NeedQuit = false;
    /// <summary>
    /// Created disabled in initTime and started only in AnimEnd.
    /// </summary>
    private System.Timers.Timer m_waitTime;
    private AudioSource m_EffSource;
    /// <summary>
    /// System.Timers.Timer.Interval is in milliseconds, so this is a 2-second pause after the count
    /// ends.
    /// </summary>
    private const int m_delayTime = 2000;
    private bool m_IsAnimPlay = true;

    public void F_ShowAlert(string Parameter)
    {
        m_WinAllNum = float.Parse(Parameter);
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickClose()
    {
        UnregisterObjEvent(this);
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // The timer has to exist before AnimEnd sets Enabled on it, so initTime runs here in
        // Start.
        initTime();
        ChangeAnim.to.x = m_WinAllNum;
        ChangeAnim.enabled = true;
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BigWinSoundEff, false);
        }
    }

    void Update()
    {
        if (m_IsAnimPlay)
        {
            // A fractional part above 0 selects two decimals ("n2"). A whole amount selects "n0".
            float iHaveValue = m_WinAllNum - (int)m_WinAllNum;
            if (iHaveValue > 0)
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n2");
            } else
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n0");
            }
        }

        if (m_NeedQuit)
        {
            OnClickClose();
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    void AnimEnd()
    {
        m_IsAnimPlay = false;
        ShowWinText();
        Fire.SetActive(false);
        // Starts the 2-second countdown that leads to the close.
        m_waitTime.Enabled = true;
    }

    void ShowWinText()
    {
        float iHaveValue = m_WinAllNum - (int)m_WinAllNum;
        if (iHaveValue > 0)
        {
            WinNum.text = m_WinAllNum.ToString("n2");
        } else
        {
            WinNum.text = m_WinAllNum.ToString("n0");
        }
    }

    private void initTime()
    {
        m_waitTime = new System.Timers.Timer();
        m_waitTime.Interval = m_delayTime;
        m_waitTime.Elapsed += new System.Timers.ElapsedEventHandler(theout);
        // The timer fires once; Update closes on the first frame that sees the flag.
        m_waitTime.AutoReset = false;
        m_waitTime.Enabled = false;
    }

    /// <summary>
    /// A System.Timers.Timer without a SynchronizingObject raises Elapsed on a thread-pool thread.
    /// The handler therefore only sets a flag, and Update does the actual closing on the main
    /// thread.
    /// </summary>
    public void theout(object source, System.Timers.ElapsedEventArgs e)
    {
        m_NeedQuit = true;
    }

    private void FontAnimPlayOnce()
    {
        FontAnim.enabled = true;
        LightBG.SetActive(true);
    }
}
