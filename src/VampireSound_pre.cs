/*
 * Plays a machine's enter sound and removes itself when it is no longer needed. Awake registers
 * for two events and, when V_EnterSound is not empty, loads that clip from the mission's resource
 * pack. On EndDiaMondNOtice with a first parameter of 0, the clip plays. Any other value, or
 * StartSpin, unregisters this handler and destroys the parent object; StartSpin first stops the
 * source.
 */
using UnityEngine;

public class VampireSound_pre : ViewBase,EventHandler 
{

    private  AudioClip m_Audio;
    private  AudioSource m_Source;

    void Awake()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EndDiaMondNOtice, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_EnterSound != string.Empty)
        {
            initSoundEff();
        }
    }

    void Start()
    {

    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EndDiaMondNOtice)
        {
            // Parameter1 is unboxed by a cast, so it must be a boxed int; null or another type
            // throws.
            if ((int)Parameter1 == 0)
            {
                PlayEff();
            }
            else
            {
                // Unregistering before destroying the parent means no further events reach this
                // component.
                UnregisterObjEvent(this);
                Destroy(transform.parent.gameObject);
            }
        }
        else if (EventId == EM_GAMEEVENT.StartSpin)
        {
            if (m_Source)
            {
                m_Source.Stop();
            }
            UnregisterObjEvent(this);
            Destroy(transform.parent.gameObject);
        }
    }

    void Update()
    {
    }

    private void initSoundEff()
    {
        string MachineName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // UnityEngine.Object converts to bool, so this test is true only for a clip that exists
        // and has not been destroyed.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(MachineName, m_ControlMgr.m_DBMgr.m_slotsDB.V_EnterSound))
        {
            m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(MachineName, m_ControlMgr.m_DBMgr.m_slotsDB.V_EnterSound);
        }
    }


    public void PlayEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            // If the clip is already playing, the old source is stopped and a new one started, so
            // the sound restarts instead of overlapping.
            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_Audio))
            {
                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
            }
            else
            {
                if (m_Source)
                {
                    m_Source.Stop();
                }
                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
            }
        }
    }
}
