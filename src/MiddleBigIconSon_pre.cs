/*
 * One big icon in the series. Init loads the named texture from the current mission's resource
 * pack into the sprite, places it at the position of icon index 7 and scales it to 520. StartAnim
 * enables the sprite and its fade tween, and OnNextPlayAnim asks the parent to advance to the next
 * icon.
 */
using UnityEngine;

public class MiddleBigIconSon_pre :  ViewBase  {

    private     GameObject     m_Father;
    public      UISprite       m_BigIcon;  
    public      TweenAlpha     m_BIgIconAlpha;



    void Start()
    {

    }

    void Update()
    {
       
    }
    public void Init(string IconName,GameObject father)
    {
        safeUseDB();


        m_Father = father;
        string MachineName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D IconTex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(MachineName, IconName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(m_BigIcon, IconName, IconTex, "AllPngWH", "line");

        Vector3 Position = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(7);
        m_BigIcon.transform.localPosition = Position;
        m_BigIcon.transform.localScale = new Vector3(520, 520, 1);
    }

    public void StartAnim()
    {
        m_BigIcon.enabled = true;
        m_BIgIconAlpha.enabled = true;
    }

    public void StartEff()
    {
    }

    public   void SetActiveOff()
    {
        // This deactivates the whole object, not just the sprite.
        gameObject.SetActive(false);
    }
    private void OnNextPlayAnim()
    {
        m_Father.SendMessage("PlayAnim");
    }
}
