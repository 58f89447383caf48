/*
 * Positions the mini game's start window and start button from the redouble layout data, sets
 * their sprites, and sizes the button collider to the button's pixel-perfect scale. Start calls
 * SetImgSizeAndPos before SetBtnSize because the collider size is read from m_BtnImgSize, which is
 * filled in there.
 */
using UnityEngine;

/// <summary>
/// 	小游戏开始界面<br/>
/// </summary>
public class StartWin_pre : ViewBase 
{
	public BoxCollider StartBtn;	//开始按钮的碰撞
	public UISprite ImgStartBtn;	//按钮
	public UISprite ImgStartWin;	//开始窗口
	
	private Vector2 m_winPos;
	
	private Vector2 m_endBtn;	//按钮在游戏结束后的位置，现在位置固定
	
	private Vector2 m_ImgEndWin;	//窗口在游戏开始后的位置
	
	private Vector3 m_BtnImgSize;	//按钮窗口的大小
	
	// Use this for initialization
	void Start () 
	{
		safeUseDB();
		SetImgSizeAndPos();
		SetBtnSize();
	}
	
	//设置按钮碰撞的大小
	void SetBtnSize()
	{
		StartBtn.size = m_BtnImgSize;
	}
	
	//设置窗口大小位置
	void SetImgSizeAndPos()
	{
		m_winPos = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.startWinPos;//开始界面
		
		m_endBtn = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.startBtnPos;
		m_ImgEndWin = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.startInfoPos;
		
		
		StartBtn.transform.localPosition = new Vector3(m_endBtn.x, m_endBtn.y, StartBtn.transform.localPosition.z);
		ImgStartBtn.spriteName = "starBtn";
		// MakePixelPerfect sizes the sprite to its image, so the scale captured on the next line
		// matches the starBtn image.
		ImgStartBtn.MakePixelPerfect();
		m_BtnImgSize = ImgStartBtn.transform.localScale;
		
		ImgStartWin.spriteName = "starWin";
		ImgStartWin.transform.localPosition = new Vector3(m_ImgEndWin.x, m_ImgEndWin.y, ImgStartWin.transform.localPosition.z);
		
		// The whole window is placed at startWinPos, and the button and info image above are
		// offset inside it.
		this.transform.localPosition = new Vector3(m_winPos.x, m_winPos.y, transform.localPosition.z);
	}
}
