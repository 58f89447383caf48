/*
 * Shows a big-win amount that counts up on screen and then settles on the exact figure.
 * F_ShowAlert parses and stores the amount. Start makes that amount the target x of a position
 * tween, and while counting, each Update copies the tween's current x into the label. Update also
 * runs two timers on summed Time.deltaTime: one starts the win sound after m_DelayTime, and the
 * other sets m_NeedQuit after m_delayTime, which stops the counting and shows the stored amount.
 * Closing, from F_ClosedAlert or the Esc event, unregisters the handler, stops the sound and
 * reports forgo to the alert manager.
 */
using System;
using UnityEngine;


public class BigWinNew_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel WinNum;
    public TweenPosition ChangeAnim;
    public AudioClip BigWinSoundEff;
    public GameObject WinCollect;

    private float m_WinAllNum;
    /// <summary>
    /// While true, Update drives the label from the tween. It is cleared only once m_NeedQuit is
    /// set.
    /// </summary>
    private bool m_IsAnimPlay = true;
    private bool m_NeedQuit = false;
    /// <summary>
    /// Compared in Update with seconds summed from Time.deltaTime.
    /// </summary>
    public float m_delayTime = 5000;
    bool m_IfWait;
    float m_WaitGo;
    AudioSource m_EffSource;
    bool m_IfDelay;
    float m_DelayGo;
    /// <summary>
    /// Seconds from the first Update until the win sound starts.
    /// </summary>
    const float m_DelayTime = 2f;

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
        if(m_EffSource!=null)
		{
			m_EffSource.Stop();
		}
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void AnimEnd()
    {
        WinCollect.SetActive(true);
    }
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // The tween's x position serves as the running counter, so its end value must be the win
        // amount. If F_ShowAlert has not run before Start, m_WinAllNum is still 0 and the count
        // goes to 0.
        ChangeAnim.to.x = m_WinAllNum;
        ChangeAnim.enabled = true;
        m_IfWait = true;
    }

    void Update()
    {
        if (m_IfWait)
        {
            m_WaitGo += Time.deltaTime;
            if (m_WaitGo > m_delayTime)
            {
                m_IfWait = false;
                m_WaitGo = 0;
                m_NeedQuit = true;
            }
        }
        if (!m_IfDelay)
        {
            m_DelayGo += Time.deltaTime;
            if (m_DelayGo > m_DelayTime)
            {
                m_IfDelay = true;
                // The sound plays only when the effect setting is nonzero, and at most once,
                // because m_IfDelay stays true afterwards.
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
                {
                    m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BigWinSoundEff, false);
                }
            }
        }

        if (m_IsAnimPlay)
        {
            // Only the fractional part picks the format. 12.5 gives 0.5, so "n2" shows 12.50. 12.0
            // gives 0, so "n0" shows 12. A negative amount such as -3.5 gives -0.5, which is not
            // above 0, so "n0" is used.
            float iHaveValue = m_WinAllNum - (int)m_WinAllNum;
            if (iHaveValue > 0)
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n2");
            }
            else
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n0");
            }
        }

        // m_NeedQuit is never cleared here, so from this point ShowWinText rewrites the final
        // value every frame.
        if (m_NeedQuit)
        {
            m_IsAnimPlay = false;
            ShowWinText();
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    void ShowWinText()
    {
        float iHaveValue = m_WinAllNum - (int)m_WinAllNum;
        if (iHaveValue > 0)
        {
            WinNum.text = m_WinAllNum.ToString("n2");
        }
        else
        {
            WinNum.text = m_WinAllNum.ToString("n0");
        }
    }
}
