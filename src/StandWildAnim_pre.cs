/*
 * Plays a two-part sprite animation, a start sequence followed by a loop sequence, with both
 * atlases built from the current level's packed textures. F_Init supplies the row and icon id
 * before Start runs. Start chooses resource names by icon id (9 or any other) and by row (0 to 2).
 * It then adds the start atlas and then the loop atlas to one AnimHandle and starts playback.
 * Update ticks the handle every frame, and CheckNeedReptIndex sends playback back to index 11
 * whenever it reaches 32.
 */
using UnityEngine;

public class StandWildAnim_pre : ViewBase
{
    public UISprite AnimSprite;
    public UIAtlas StandWildStart;
    public UIAtlas StandWildLoop;

    private AnimHandle m_animObj = new AnimHandle();

    int m_MaxAnimIndex = 32;
    int m_NewStartAnimIndex = 11;
    private int m_RowNum;
    private int m_IconId;

    public void F_Init(int RowNum, int IconId)
    {
        m_RowNum = RowNum;
        m_IconId = IconId;
    }

    void Start()
    {
        safeUseDB();

        string LevelName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        string startResName = string.Empty;
        string loopResName = string.Empty;
        // Icon id 9 uses the resource names ending in 1. A row other than 0, 1 or 2 leaves
        // startResName empty.
        if (m_IconId == 9)
        {
            loopResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_LoopResName1;
            switch (m_RowNum)
            {
                case 0:
                    {
                        startResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_ZeroResName1;
                    }
                    break;
                case 1:
                    {
                        startResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_OneResName1;
                    }
                    break;
                case 2:
                    {
                        startResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_TwoResName1;
                    }
                    break;
            }
        }
        else
        {
            loopResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_LoopResName;
            switch (m_RowNum)
            {
                case 0:
                    {
                        startResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_ZeroResName;
                    }
                    break;
                case 1:
                    {
                        startResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_OneResName;
                    }
                    break;
                case 2:
                    {
                        startResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_TwoResName;
                    }
                    break;
            }
        }

        Texture2D tex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(LevelName, startResName);
        this.AnimSprite.atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex, startResName, StandWildStart, "line");
        // The start atlas is added before the loop atlas, and AnimSprite is left holding the loop
        // atlas when playback begins.
        m_animObj.F_AddAnimAtlas(this.AnimSprite.atlas);

        tex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(LevelName, loopResName);
        this.AnimSprite.atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex, loopResName, StandWildLoop, "line");
        m_animObj.F_AddAnimAtlas(this.AnimSprite.atlas);

        m_animObj.F_SetPlayAnimObj(this.AnimSprite);
        m_animObj.AnimPlaySpeed = 10;

        m_animObj.F_StartPlayAnim(true,false,this.gameObject, "CheckNeedReptIndex");
        this.AnimSprite.MakePixelPerfect();
        
    }

    void Update()
    {
        m_animObj.F_Update();
    }
    void CheckNeedReptIndex()
    {
        // On reaching index 32, playback moves to index 11 and restarts with the same callback
        // attached, so the sequence repeats from there.
        if (m_animObj.AnimPlayIndex == m_MaxAnimIndex)
        {
            m_animObj.AnimPlayIndex = m_NewStartAnimIndex;
            m_animObj.F_StartPlayAnim(false, false, this.gameObject, "CheckNeedReptIndex");
        }
    }

}
