/*
 * Big-win popup that counts up to the win amount. F_ShowAlert stores the amount. Start makes it
 * the x target of a position tween, and Update shows that tween's current x as the running number.
 * MoveEnd, RotEnd and AnimEnd chain the effects: MoveEnd turns on rotation and the back light,
 * RotEnd switches from rotation to the scale tween, and AnimEnd fixes the exact amount, hides the
 * fire objects and arms a one-shot two-second timer. The timer sets a flag that Update turns into
 * a close. Every close stops the win sound, unregisters and reports forgo.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Timers;

public class MageWinPopEff_pre : ViewBase, AlertHandler, EventHandler
{
    #region/*Publec Member Fields (13)   */
    public UILabel WinNum;
    public Transform NumChangeObj;
    public TweenPosition ChangeAnim;

    public AudioClip BigWinSoundEff;
    public TweenScale FontAnim;

    public GameObject LightBack;
    public Animator RotAnim;
    public TweenScale scaleAnim;
    public GameObject Fire;
    public GameObject TopLift;
    public GameObject TopRight;
    public GameObject Left;
    public GameObject Right;
    #endregion/*Publec Member Fields (13)   */

    #region/*Publec Event Member Functions   */
    public void F_ShowAlert(string Parameter)
    {
        // Start reads this value as the tween target, so it has to be set before Start runs.
        // float.Parse throws on text that is not a number.
        m_WinAllNum = float.Parse(Parameter);
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    #endregion/*Publec Event Member Functions   */

    #region/*Privte Event Member Functions   */
    private void OnClickClose()
    {
        UnregisterObjEvent(this);

        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
    #endregion/*Privte Event Member Functions   */

    #region/*Privte Member Fields (1)   */
    private float m_WinAllNum;

    private bool m_NeedQuit;

    /// <summary>
    /// The handler for this timer only sets m_NeedQuit, so the closing work runs in Update on the
    /// main thread.
    /// </summary>
    private System.Timers.Timer m_waitTime;

    private AudioSource m_EffSource;

    /// <summary>
    /// The value is in milliseconds, so 2000 gives a two-second pause after the count ends.
    /// </summary>
    private int m_delayTime = 2000;

    /// <summary>
    /// While this is true, Update copies the tween position into the label every frame.
    /// </summary>
    private bool m_IsAnimPlay = true;
    #endregion/*Privte Member Fields (1)   */

    #region/*Publec Member Functions   */
    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        
        initTime();


        
        // The tween's x coordinate serves as the counter. For a win of 1234.5, x moves from its
        // start value to 1234.5 and the label follows it.
        ChangeAnim.to.x = m_WinAllNum;
        ChangeAnim.enabled = true;


        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BigWinSoundEff, false);
        }
      
    }
    

    // Update is called once per frame
    void Update()
    {
        if (m_IsAnimPlay)
        {
            // Any fractional part in the win selects two decimals. Under an English culture,
            // 1234.5 shows as 1,234.50, while 1234 uses n0 and shows as 1,234.
            if ((m_WinAllNum - (int)m_WinAllNum) > 0)
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n2");
            }
            else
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
   

    /// <summary>
    /// This stops the live counter before writing the exact amount, so Update cannot overwrite the
    /// final text. It then starts the two-second countdown to closing.
    /// </summary>
    private void AnimEnd()
    {
        m_IsAnimPlay = false;
        FontAnim.enabled = false;
        ShowWinText();
        StopFireGold();
        m_waitTime.Enabled = true;

    }

    private void ShowWinText()
    {
        if ((m_WinAllNum - (int)m_WinAllNum) > 0)
        {
            WinNum.text = m_WinAllNum.ToString("n2");
        }
        else
        {
            WinNum.text = m_WinAllNum.ToString("n0");
        }
    }

    private void initTime()
    {
        m_waitTime = new System.Timers.Timer();
       
            // Hook up the Elapsed event for the timer.
            m_waitTime.Interval = m_delayTime;
            m_waitTime.Elapsed += new ElapsedEventHandler(theout);

            // The timer fires once; OnClickClose runs on the frames that see the flag.
            m_waitTime.AutoReset = false;

            // The timer is left off here. AnimEnd enables it, and that is what starts the
            // countdown.
            m_waitTime.Enabled = false;
    }

    /// <summary>
    /// Elapsed is raised on a thread-pool thread, so this handler touches no Unity objects and only
    /// sets the flag.
    /// </summary>
    public void theout(System.Object source, ElapsedEventArgs e)
    {
         
            m_NeedQuit = true;
       

    }

    private void FontAnimPlayOnce()
    {
        // Play(false) runs the font scale tween backwards.
        FontAnim.Play(false);
    }

    private void StopFireGold()
    {
        // Hides all five fire and gold objects once the count has finished.
        Fire.SetActive(false);
        TopLift.SetActive(false);
        TopRight.SetActive(false);
        Left.SetActive(false);
        Right.SetActive(false);
    }


    private void MoveEnd()
    { 
        RotAnim.enabled = true;
        // Rotation and the back light start only after the move finishes.
        LightBack.SetActive(true);
    }

    private void RotEnd()
    {
        RotAnim.enabled = false;
        // Rotation is switched off before the scale tween starts, so the two never run together.
        scaleAnim.enabled = true;

    }
    #endregion/*Publec Member Functions   */
    

    #region/*Privte Member Functions   */
    #endregion/*Privte Member Functions   */
    
}
