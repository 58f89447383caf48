/*
 * Backdrop for the play-table panel: loads its sprite from the current mission's resource pack and
 * fades it with BGAlpha. OnEndPlayTable alternates between telling the registered panel that
 * opening has finished and that closing has finished. m_PlayTableStart tracks which of the two
 * comes next. F_InitPlayTableFather must set that panel object first.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class PlayTableSonBG_pre : ViewBase
{
    public UISprite BGImg;
    public TweenAlpha BGAlpha;
    private bool m_PlayTableStart;
    private GameObject m_PlayTable;

    public void F_InitPlayTable(string BG, string IconId)
    {
        this.safeUseDB();
        string targetName = this.m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D textureInResPack = this.m_ControlMgr.m_ResHelper.F_GetTextureInResPack(targetName, BG);
        this.m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(this.BGImg, BG, textureInResPack, "AllPngWH", IconId);
    }

    public void F_InitPlayTableFather(GameObject Obj)
    {
        this.m_PlayTable = Obj;
    }

    public void OnClickPlayTable()
    {
        // Plays the fade forward; OnClickBackToGame plays it in reverse.
        this.BGAlpha.Play(true);
    }

    private void OnEndPlayTable()
    {
        // The first call after a close means opening finished, and the next call means closing
        // finished.
        if (!this.m_PlayTableStart)
        {
            this.m_PlayTableStart = true;
            this.m_PlayTable.GetComponent<PlayTablePanel_pre>().OnEndPlayTableStart();
        }
        else
        {
            this.m_PlayTableStart = false;
            this.m_PlayTable.GetComponent<PlayTablePanel_pre>().OnEndPlayTableEnd();
        }
    }

    public void OnClickBackToGame()
    {
        this.BGAlpha.Play(false);
    }
}
