/*
 * Runs a daily-bonus wheel. Start fills the VIP name and value labels from V_VipWheel and fills
 * each wheel slot label from the player's dayBonus strings. OnClickSpin marks the spin as started,
 * requests the bonus with F_GetUserDayBonusNew(true), and disables the spin collider and the
 * arrow. When the CheckDayBonus event arrives after a spin, the handler finds the slot holding the
 * won Bonus, works out the total angle and the arctan ease curve, fills the three bonus labels and
 * starts the wheel sound. Update then turns the wheel along that curve for m_dwRotateTime seconds.
 * After that it enables EndTween and plays the end sound, and collecting writes the returned gold
 * to the player's points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class DayBonusNew_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject StartPre;
    public GameObject FirstPre;
    public GameObject SecondPre;
    public Transform TurntablePre;
    public GameObject ArrawPre;
    public BoxCollider SpinBox;

    public TweenPosition EndTween;

    public UILabel BonusText;
    public UILabel VipBonusText;
    public UILabel AllBonusText;

    public List<UILabel> TurntableList;
    public List<UILabel> VipNameList;
    public List<UILabel> VipValueList;

    LevelDB.DayBonusPay m_PlayerDayBonus = new LevelDB.DayBonusPay();
    Dictionary<string, string> m_VipWheel = new Dictionary<string, string>();

    /// <summary>
    /// Wheel animation state. Time runs from 0 to m_dwRotateTime, and angles are in degrees on the
    /// z axis.
    /// </summary>
    float m_dCurAngle = 0.0f;
    float m_dTime = 0.0f;
    float m_dCurveScale = 0;
    float m_dCurveOffset = 0;
    public bool m_IfStartRotation = false;
    public float m_dCurveMid = 7.0f;
    public float m_dCurveParam = 1.0f;
    public float m_dRotateAngle = 3600;
    public float m_dwRotateTime = 15;
    public AudioClip WheelSound;
    AudioSource m_wheelSound;
    public AudioClip EndWheelSound;
    AudioSource m_EndWheelSound;
    bool m_IfStart = false;

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus, this);
        int i = 0;
        m_VipWheel = m_ControlMgr.m_DBMgr.m_LvDB.V_VipWheel;
        // Labels are filled in the dictionary's enumeration order. VipNameList and VipValueList
        // need at least as many entries as V_VipWheel has keys.
        foreach(string key in m_VipWheel.Keys)
        {
            VipNameList[i].text = key;
            VipValueList[i].text = m_VipWheel[key];
            ++i;
        }

        m_PlayerDayBonus = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus;

        for (int j = 0; j < TurntableList.Count; j++)
        {
            // Each dayBonus entry is parsed as an int and shown with thousands separators.
            // dayBonus needs at least TurntableList.Count entries.
            TurntableList[j].text = int.Parse(m_PlayerDayBonus.dayBonus[j]).ToString("n0");
        }
    }

    void OnDelayWheel()
    {
        FirstPre.SetActive(false);
        SecondPre.SetActive(true);
    }

    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        OnClickClose();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
        else if (EventId == EM_GAMEEVENT.CheckDayBonus)
        {
            int iSlotIndex = 0;
            m_PlayerDayBonus = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus;
            // Until OnClickSpin sets m_IfStart, this event only refreshes m_PlayerDayBonus and
            // does not start the wheel.
            if (m_IfStart)
            {
                for (int i = 0; i < m_PlayerDayBonus.dayBonus.Count; ++i)
                {
                    // Slots are matched by the string form of Bonus. If no slot matches,
                    // iSlotIndex stays 0.
                    if (m_PlayerDayBonus.dayBonus[i] == m_PlayerDayBonus.Bonus.ToString())
                    {
                        iSlotIndex = i;
                        break;
                    }
                }

                // Each slot is 24 degrees. Slot 3 adds 360 − 72 = 288, so with the default 3600
                // the wheel turns 3888 degrees. Because this is +=, a later spin adds to the
                // previous total.
                m_dRotateAngle += 360 - iSlotIndex * 24;

                m_IfStartRotation = true;
                // The offset is the arctan value at t = 0, so the angle starts at 0. The scale
                // makes the angle at t = m_dwRotateTime equal m_dRotateAngle. With mid 7, param 1,
                // time 15 and 3600 degrees: offset = atan(−7) ≈ −1.429, atan(8) ≈ 1.446, so scale
                // ≈ 3600 / 2.875 ≈ 1252. The wheel turns fastest around t = 7 s.
                m_dCurveOffset = Mathf.Atan(-m_dCurveMid / m_dCurveParam);
                m_dCurveScale = m_dRotateAngle / (Mathf.Atan((m_dwRotateTime - m_dCurveMid) / m_dCurveParam) - m_dCurveOffset);
                BonusText.text = m_PlayerDayBonus.Bonus.ToString("n0");
                VipBonusText.text = m_PlayerDayBonus.VipBonus.ToString("n0");
                AllBonusText.text = (m_PlayerDayBonus.Bonus + m_PlayerDayBonus.VipBonus).ToString("n0");

                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
                {
                    m_wheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(WheelSound, false);
                }
            }

        }
    }

    void OnClickCollect()
    {
        OnClickClose();
        // The gold value from the bonus data becomes the player's points, but only when it differs
        // from the current point count.
        long iHasNums = m_PlayerDayBonus.gold;
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint != iHasNums)
        {
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(iHasNums);
        }
    }


    void OnClickClose()
    {
        if (m_wheelSound != null)
        {
            if (m_wheelSound.isPlaying)
            {
                m_wheelSound.Stop();
            }
        }

        if (m_EndWheelSound != null)
        {
            if (m_EndWheelSound.isPlaying)
            {
                m_EndWheelSound.Stop();
            }
        }

        UnregisterObjEvent(this);
        // Returns Cancel with "DayBonusAddCoinAnim" as the alert's first string value.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, "DayBonusAddCoinAnim", string.Empty);
    }

    void OnClickSpin()
    {
        m_IfStart = true;
        m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonusNew(true);
        SpinBox.enabled = false;
        ArrawPre.SetActive(false);
    }

    void Update()
    {
        if (m_IfStartRotation)
        {
            m_dTime += Time.deltaTime;
            // The frame in which m_dTime passes m_dwRotateTime sets no rotation, so the wheel
            // keeps the last angle computed.
            if (m_dTime <= m_dwRotateTime)
            {
                m_dCurAngle = m_dCurveScale * (Mathf.Atan((m_dTime - m_dCurveMid) / m_dCurveParam) - m_dCurveOffset);

                // The angle is negated before it is applied as the z rotation.
                m_dCurAngle = -m_dCurAngle;

                TurntablePre.localEulerAngles = new Vector3(0, 0, m_dCurAngle);
            }
            else
            {
                m_IfStartRotation = false;
                m_dTime = 0.0f;
                m_dCurAngle = 0.0f;
                EndTween.enabled = true;
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
                {
                    m_EndWheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EndWheelSound, false);
                }
            }
        }
    }
}
