using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame-by-frame sprite animation: the frames are the sprites of the added atlases, in order.
/// The owner calls F_Update from its own Update.
/// </summary>
public class AnimHandle {

	List<UIAtlas> m_FrameAtlas = new List<UIAtlas>();
	List<string> m_FrameName = new List<string>();

	UISprite m_PlayObj;
	int m_PlayIndex = 0;
	float m_Time = 0;
	bool m_IsPlaying = false;
	bool m_Loop = false;
	GameObject m_CallBackObj;
	string m_CallBackFun = string.Empty;

	/// <summary>
	/// Frames per second.
	/// </summary>
	public int AnimPlaySpeed = 10;

	public void F_AddAnimAtlas(UIAtlas atlas){
		if( atlas == null ){
			return;
		}
		foreach( string name in atlas.spriteNames ){
			m_FrameAtlas.Add(atlas);
			m_FrameName.Add(name);
		}
	}

	public void F_SetPlayAnimObj(UISprite sprite){
		m_PlayObj = sprite;
	}

	public int AnimPlayIndex {
		get { return m_PlayIndex; }
		set { m_PlayIndex = value; }
	}

	public bool IsPlayingAnim {
		get { return m_IsPlaying; }
	}

	/// <summary>
	/// fromStart=false goes on from AnimPlayIndex; without loop it stops on the last frame. The
	/// callback is sent on every frame advance.
	/// </summary>
	public void F_StartPlayAnim(bool fromStart, bool loop, GameObject callBackObj, string callBackFun){
		if( fromStart ){
			m_PlayIndex = 0;
		}
		m_Loop = loop;
		m_CallBackObj = callBackObj;
		m_CallBackFun = callBackFun;
		m_Time = 0;
		m_IsPlaying = true;
		ShowFrame();
	}

	public void F_StopPlayAnim(){
		m_IsPlaying = false;
	}

	public void F_Update(){
		if( !m_IsPlaying || m_FrameName.Count == 0 || AnimPlaySpeed <= 0 ){
			return;
		}
		m_Time += Time.deltaTime;
		float frameTime = 1f / AnimPlaySpeed;
		while( m_IsPlaying && m_Time >= frameTime ){
			m_Time -= frameTime;
			if( m_PlayIndex + 1 >= m_FrameName.Count ){
				if( !m_Loop ){
					m_IsPlaying = false;
					return;
				}
				m_PlayIndex = 0;
			}else{
				m_PlayIndex ++;
			}
			ShowFrame();
			// The callback may stop or restart this animation.
			if( m_CallBackObj != null && !string.IsNullOrEmpty(m_CallBackFun) ){
				m_CallBackObj.SendMessage(m_CallBackFun, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void ShowFrame(){
		if( m_PlayObj == null || m_PlayIndex < 0 || m_PlayIndex >= m_FrameName.Count ){
			return;
		}
		m_PlayObj.atlas = m_FrameAtlas[m_PlayIndex];
		m_PlayObj.spriteName = m_FrameName[m_PlayIndex];
	}
}
