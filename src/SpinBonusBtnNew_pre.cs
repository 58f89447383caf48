/*
 * Drives one pick tile in the spin-bonus pick game. The tile flies from just below its spawn point
 * to its slot, reports its clicks and the end of its flight to its parent through SendMessage, and
 * shows a coin value once the parent hands it one. F_InitBox has to run before Start, because
 * Start's ShowState loads the cover image using the mission name stored there. A clicked tile
 * moves from CanSelectPicks to PicksNum, and a tile revealed afterwards moves to NotPicksNum.
 * Either revealed state plays a short sprite effect that stops itself after a fixed number of
 * loops.
 */
using UnityEngine;

public class SpinBonusBtnNew_pre : ViewBase 
{
	public UISprite CovertImg;

    public BoxCollider ClickBox;

    public TweenPosition BtnTween;

    public UILabel ScoreLab;

    public TweenAlpha LabTween;

    public UIAtlas m_speedUpAtlas;

    public UISprite SpecAnimImg;
    

    /// <summary>
    /// Index into the parent's tile list. It is sent back on click and stays -1 until F_InitBox
    /// runs.
    /// </summary>
    private int m_Index = -1;
    private bool m_PlayAnim = false;
    private string m_PicksNum = string.Empty;
    private string m_MissionName = string.Empty;
    private int m_AnimCount = 0;
    private Transform m_Parent;

    public PicksGameStartType m_BtnStyle = PicksGameStartType.CanSelectPicks;
    private AnimHandle m_SpeedUpAnim = new AnimHandle();
    /// <summary>
    /// PlayAnimLastFrame counts effect callbacks against this limit; on the 15th callback
    /// F_PlayAnimEnd stops and hides the effect.
    /// </summary>
    private int m_AnimMaxCount = 15;
    private void Start()
    {
        ShowState();
        InitWildAnimResSpinBonus();
    }

    private void Update()
    {
        if (m_PlayAnim)
        {
            m_SpeedUpAnim.F_Update();
        }
    }

    public void F_InitBox(int index,Transform Parent,float PosX,float PosY,float PosZ)
    {
        safeUseDB();

        m_Index = index;
        m_MissionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_Parent = Parent;
        // Tiles 0–3 start moving after 0.5 s and the rest after 1 s, so the layout fills in two
        // waves.
        if (m_Index >= 4)
        {
            BtnTween.delay = 1;
        }
        else
        {
            BtnTween.delay = 0.5f;
        }
        // The tile starts 60 units below the local position the parent gave it at spawn, so every
        // tile rises from the same point before spreading out to its own slot.
        BtnTween.from = new Vector3(transform.localPosition.x, transform.localPosition.y - 60, transform.localPosition.z);
        BtnTween.to = new Vector3(PosX, PosY, PosZ);
        // Each tile gets its own random flight time of 0.5–0.9 s, so tiles in the same wave land
        // at different moments.
        BtnTween.duration = Random.Range(0.5f,0.9f);
        BtnTween.enabled = true;
        
    }
    
    private void OnMoveEnd()
    {
        // Only the tile whose index is the last of the coin list sends StartWork to the parent.
        // For example, with 9 coin values only tile 8 does, and the parent then enables every
        // tile's collider.
        if (m_Index == m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[(int)EM_SpinBonusType.SpinBonus_Coin].Count - 1)
        {
            m_Parent.SendMessage("StartWork");
        }
    }

    private void OnClick()
    {
        m_Parent.SendMessage("ClickSpinBonusBtn", m_Index);
        
    }

    public void F_SetPicksNum(string num, bool ifCLick)
    { 
        // A click forces PicksNum. A later call without the click flag keeps PicksNum and turns
        // any other style into NotPicksNum, so a picked tile stays highlighted when the rest are
        // revealed.
        if(ifCLick)
        {
            m_BtnStyle = PicksGameStartType.PicksNum;
        }

        if (m_BtnStyle != PicksGameStartType.PicksNum)
        {
            m_BtnStyle = PicksGameStartType.NotPicksNum;
        }

        m_PicksNum = num;

        ShowState();
    }
       
    private void ShowState()
    {
        ScoreLab.text = m_PicksNum; 
 
        // CanSelectPicks shows the covered tile. Both revealed states hide the cover, fade in the
        // label, start the effect and disable the collider so the tile cannot be picked again.
        // They differ only in colour: yellow for the picked tile, grey for revealed leftovers.
        switch(m_BtnStyle)
        {
            case PicksGameStartType.CanSelectPicks:

                string picName = "PickPic"; 
                Texture2D IconTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_MissionName, picName);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(CovertImg, picName, IconTexture, "AllPngWH", "line");
                break;
            case PicksGameStartType.PicksNum:

                PlayWildAnimResSpinBonus();
                CovertImg.enabled = false;
                LabTween.Play(true);
                ClickBox.enabled = false;
			ScoreLab.color = new Color(1f, 1f, 0.4f);


				break;
            case PicksGameStartType.NotPicksNum:

				PlayWildAnimResSpinBonus();
				CovertImg.enabled = false;
				LabTween.Play(true);
				ClickBox.enabled = false;
			ScoreLab.color = new Color(0.6f, 0.6f, 0.6f);



				break;
        }
    }

    public enum PicksGameStartType
    { 
        CanSelectPicks,
        PicksNum,
        NotPicksNum
    }

    #region 数字放大动画

    //------------------------------------------------*SpinBonus特效动画*------------------------------------//

    private void InitWildAnimResSpinBonus()
    {
        SpecAnimImg.atlas = InitWildAnimRes("SpinBonusEff", m_speedUpAtlas);
        SpecAnimImg.spriteName = "01";
        SpecAnimImg.MakePixelPerfect();
        // The animation handler takes its frames from the atlas assigned above and draws them on
        // SpecAnimImg at speed 15.
        m_SpeedUpAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
        m_SpeedUpAnim.F_SetPlayAnimObj(SpecAnimImg);
        m_SpeedUpAnim.AnimPlaySpeed = 15;
        
    }

    private void PlayWildAnimResSpinBonus()
    {
        m_PlayAnim = true;

        SpecAnimImg.enabled = true;
        // The effect starts only when it is idle, so a second reveal does not restart it. The
        // handler calls PlayAnimLastFrame on this object, which counts the loops.
        if (!m_SpeedUpAnim.IsPlayingAnim)
        {
            m_SpeedUpAnim.F_StartPlayAnim(true,true,gameObject,"PlayAnimLastFrame");
            
        }
    }

    private UIAtlas InitWildAnimRes(string resName,UIAtlas modelAtlas)
    {
        // Reuses an atlas already registered under resName. Otherwise it builds one from the
        // current mission's texture, using modelAtlas as the template.
        UIAtlas iconAtlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);

        if(iconAtlas == null)
        {
            string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

            Texture2D IconTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, resName);

            iconAtlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(IconTexture, resName, modelAtlas, "line");
        }

        return iconAtlas;

    }

    private void PlayAnimLastFrame()
    {
    
        m_AnimCount++;

        if (m_AnimCount >= m_AnimMaxCount)
        {
            F_PlayAnimEnd();
        }
    }

    public void F_PlayAnimEnd()
    {
        m_AnimCount = 0;
        // Resetting the counter means a later PlayWildAnimResSpinBonus counts 15 loops again from
        // zero.
        m_SpeedUpAnim.F_StopPlayAnim();

        SpecAnimImg.enabled = false;

    }

    #endregion

}
