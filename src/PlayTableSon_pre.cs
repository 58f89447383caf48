/*
 * One page of the play table. F_InitPlayTable loads its background, end and two arrow sprites from
 * the current mission's resource pack, all under the same IconId. The arrow and back clicks are
 * forwarded by SendMessage up the hierarchy. PlayTablePanel_pre toggles the end and arrow objects
 * with ScenceTouchStart and ScenceTouchStop, and toggles the whole page with ShowGroupMission and
 * HideGroupMission.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class PlayTableSon_pre : ViewBase
{
    public UISprite BGImg;
    public UISprite LeftImg;
    public UISprite RightImg;
    public UISprite EndImg;
    public GameObject LeftObj;
    public GameObject RightObj;
    public GameObject EndObj;

    public void F_InitPlayTable(string BG, string End, string Left, string Right, string IconId)
    {
        this.safeUseDB();
        string targetName = this.m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The same texture lookup and atlas swap repeats for each of the four sprites, reusing one
        // variable.
        Texture2D textureInResPack = this.m_ControlMgr.m_ResHelper.F_GetTextureInResPack(targetName, BG);
        this.m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(this.BGImg, BG, textureInResPack, "AllPngWH", IconId);
        textureInResPack = this.m_ControlMgr.m_ResHelper.F_GetTextureInResPack(targetName, End);
        this.m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(this.EndImg, End, textureInResPack, "AllPngWH", IconId);
        textureInResPack = this.m_ControlMgr.m_ResHelper.F_GetTextureInResPack(targetName, Left);
        this.m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(this.LeftImg, Left, textureInResPack, "AllPngWH", IconId);
        textureInResPack = this.m_ControlMgr.m_ResHelper.F_GetTextureInResPack(targetName, Right);
        this.m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(this.RightImg, Right, textureInResPack, "AllPngWH", IconId);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClickRight()
    {
        // The parent is ChildRoot, where InitPlayTable placed this page. Unity's default
        // SendMessage requires a receiver there for ChangeNextGroup.
        this.transform.parent.SendMessage("ChangeNextGroup");
    }

    private void OnClickLeft()
    {
        this.transform.parent.SendMessage("ChangeUpGroup");
    }

    private void OnClickBackToGame()
    {
        // Goes two levels up; it reaches PlayTablePanel_pre.OnClickBackToGame only if ChildRoot is
        // a direct child of the panel.
        this.transform.parent.parent.SendMessage("OnClickBackToGame");
    }

    public void ScenceTouchStop()
    {
        // Hides the end and both arrow objects; ScenceTouchStart shows the same three.
        this.EndObj.SetActive(false);
        this.LeftObj.SetActive(false);
        this.RightObj.SetActive(false);
    }

    public void ScenceTouchStart()
    {
        this.EndObj.SetActive(true);
        this.LeftObj.SetActive(true);
        this.RightObj.SetActive(true);
    }

    public void ShowGroupMission()
    {
        // Toggles the whole page object, which also stops its scripts from updating.
        this.gameObject.SetActive(true);
    }

    public void HideGroupMission()
    {
        this.gameObject.SetActive(false);
    }
}
