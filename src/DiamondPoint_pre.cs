/*
 * A flying collect piece. F_Init loads the point sprite from the theme pack and sets a
 * TweenPosition path, and the next Update enables the tween.
 */
using UnityEngine;

[AddComponentMenu("Slots/Prefab/DiamondPoint_pre")]
public class DiamondPoint_pre : ViewBase
{
	public UISprite DiamondPoint;
	public TweenPosition DiaPointAnim;
	
	private bool m_IfStartMove = false;
	
	void Start()
	{
		safeUseDB();
		
	}
	
	void Update()
	{
		if (m_IfStartMove)
		{
			m_IfStartMove = false;
			DiaPointAnim.enabled = true;
		}
	}

	public void F_Init(float fromX, float fromY, float toX, float toY)
	{
		safeUseDB();
		
		string spriteName=m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondPointName;
		string theme_name=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		
		Texture2D tex_sprite =  m_ControlMgr.m_ResHelper.F_GetTextureInResPack(theme_name,spriteName);
		
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(DiamondPoint,spriteName,tex_sprite,"AllPngWH",string.Empty);
		
		DiamondPoint.MakePixelPerfect();

		// The start is this object's world position shifted by the bar's local position; the end
		// is the Diamond label's local position. Both use z -20.
		DiaPointAnim.from = new Vector3(transform.position.x - fromX, transform.position.y - fromY, -20);
		DiaPointAnim.to = new Vector3(toX, toY, -20);
		
		m_IfStartMove = true;
	}
	
	void TweenFinished()
	{
		Destroy(gameObject);
	}
}
