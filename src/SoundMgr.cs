using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips on AudioSources of its own; looped clips are music, the others effects.
/// </summary>
public class SoundMgr : MonoBehaviour {

	List<AudioSource> m_Sources = new List<AudioSource>();

	float m_BGVolume = 1;
	float m_EffVolume = 1;

	void Start(){
		ControlManager ctrl = ControlManager.instance;
		m_BGVolume = ctrl.m_DBMgr.m_SettingDB.V_Sound;
		m_EffVolume = ctrl.m_DBMgr.m_SettingDB.V_Effect;
	}

	/// <summary>
	/// The source is kept by the caller, so one still playing is never reused.
	/// </summary>
	public AudioSource F_PlayNewAudioClip(AudioClip clip, bool loop){
		if( clip == null ){
			return null;
		}
		AudioSource source = null;
		foreach( AudioSource s in m_Sources ){
			if( !s.isPlaying ){
				source = s;
				break;
			}
		}
		if( source == null ){
			source = gameObject.AddComponent<AudioSource>();
			m_Sources.Add(source);
		}
		source.clip = clip;
		source.loop = loop;
		source.volume = loop ? m_BGVolume : m_EffVolume;
		source.Play();
		return source;
	}

	public bool F_IsPlayingSoundEff(AudioClip clip){
		if( clip == null ){
			return false;
		}
		foreach( AudioSource s in m_Sources ){
			if( s.isPlaying && s.clip == clip ){
				return true;
			}
		}
		return false;
	}

	public AudioClip F_GetResAudioClip(string path){
		return Resources.Load(path, typeof(AudioClip)) as AudioClip;
	}

	/// <summary>
	/// Music left playing by a scene stops when the scene changes.
	/// </summary>
	public void F_StopAll(){
		foreach( AudioSource s in m_Sources ){
			s.Stop();
		}
	}

	public float V_BGSoundVolume {
		get { return m_BGVolume; }
		set {
			m_BGVolume = value;
			SetVolume(true, value);
		}
	}

	public float V_EffSoundVolume {
		get { return m_EffVolume; }
		set {
			m_EffVolume = value;
			SetVolume(false, value);
		}
	}

	void SetVolume(bool loop, float volume){
		foreach( AudioSource s in m_Sources ){
			if( s.loop == loop ){
				s.volume = volume;
			}
		}
	}
}
