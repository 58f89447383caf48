using UnityEngine;
/// <summary>
/// 	小游戏中组合大图块动画
/// </summary>
public class CombBlockAnim_pre : ViewBase
{
	//组合2*2大图时的动画
	public UISprite AnimSprite;
	public UIAtlas Comb2x2Atlas;
	public UIAtlas Comb3x3Atlas;	//UI部分的组合3*3大图时需要闪电
	
	private AnimHandle m_BlockAnim = new AnimHandle();
	private EM_IconBlockType m_BlockType;	//组合方格体

	/// <summary>
	/// Init the specified Type.
	/// </summary>
	/// <param name='Type'>
	/// BlockType.
	/// </param>
	public void Init( EM_IconBlockType Type )
	{
		m_BlockType = Type;
	}
	
	// Use this for initialization
	void Start () 
	{
		ShowBlockAnim();
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_BlockAnim.F_Update();	//不断播放动画
	}
	
	private void ShowBlockAnim()
	{
		// Any other block type adds no atlas, yet playback still starts.
		switch( m_BlockType)
		{
		case EM_IconBlockType.Block2x2:
			m_BlockAnim.F_AddAnimAtlas(Comb2x2Atlas);
			AnimSprite.transform.localScale = new Vector3(368, 368, 1);
			break;
			
		case EM_IconBlockType.Block3x3:
			m_BlockAnim.F_AddAnimAtlas(Comb3x3Atlas);
			AnimSprite.transform.localScale = new Vector3(552, 552, 1);
			break;
		}
		
		m_BlockAnim.F_SetPlayAnimObj(AnimSprite);
		m_BlockAnim.AnimPlaySpeed = 10;		//播放速度
		// A null callback means the looped animation never notifies anyone.
		m_BlockAnim.F_StartPlayAnim( true, true, null, string.Empty );
	}
}
