/*
 * Runs the scene-level tutorial around the collect box. OnClickStart hides the welcome alert,
 * pulls the background and box forward to z -80 and -90, starts the first pointer animation and
 * calls F_NoviceError on the box. The collect callbacks dim the background to alpha 0.3 or 0.4.
 * OnClickCollectOK returns the box to z -1 and swaps to the second animation. OnClickClosed stores
 * the tutorial flag and hides the panel.
 */
using UnityEngine;

public class NoviceTipsScence_pre : ViewBase
{
    public Anim_300x300_pre Anim1;
    public GameObject Anim1_Obj;
    public Anim_300x300_pre Anim2;
    public GameObject Anim2_Obj;
    public GameObject WelcomeAlert;
    public GameObject Background;
    public GameObject CollectBox;

    private void OnClickClosed()
    {
        // The same flag is set by NoviceTipsGame_pre.OnClickOK.
        this.m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips = 1;
        base.gameObject.SetActive(false);
    }

    private void OnClickStart()
    {
        this.WelcomeAlert.SetActive(false);
        float x1 = this.Background.transform.localPosition.x;
        float y1 = this.Background.transform.localPosition.y;
        this.Background.transform.localPosition = new Vector3(x1, y1, -80f);
        float x2 = this.CollectBox.transform.localPosition.x;
        float y2 = this.CollectBox.transform.localPosition.y;
        // The box at -90 sits one step beyond the background at -80, keeping the two in a fixed
        // depth order.
        this.CollectBox.transform.localPosition = new Vector3(x2, y2, -90f);
        this.Anim1_Obj.SetActive(true);
        this.Anim1.gameObject.SetActive(true);
        this.Anim1.F_StartPlay();
        // Requires a CollectBox_pre component on CollectBox; GetComponent returns null otherwise.
        this.CollectBox.GetComponent<CollectBox_pre>().F_NoviceError();
    }

    public void OnClickCollect()
    {
        Color color = this.Background.GetComponentInChildren<UISprite>().color;
        this.Background.GetComponentInChildren<UISprite>().color = new Color(color.r, color.g, color.b, 0.3f);
        this.Anim1_Obj.SetActive(false);
        this.Anim1.gameObject.SetActive(false);
    }

    public void OnClickCollectNot()
    {
        Color color = this.Background.GetComponentInChildren<UISprite>().color;
        this.Background.GetComponentInChildren<UISprite>().color = new Color(color.r, color.g, color.b, 0.4f);
    }

    public void OnClickCollectOK()
    {
        Color color = this.Background.GetComponentInChildren<UISprite>().color;
        this.Background.GetComponentInChildren<UISprite>().color = new Color(color.r, color.g, color.b, 0.4f);
        float x1 = this.CollectBox.transform.localPosition.x;
        float y1 = this.CollectBox.transform.localPosition.y;
        // Sends the box back to z -1 and the background to -60, undoing the depths set in
        // OnClickStart.
        this.CollectBox.transform.localPosition = new Vector3(x1, y1, -1f);
        float x2 = this.Background.transform.localPosition.x;
        float y2 = this.Background.transform.localPosition.y;
        this.Background.transform.localPosition = new Vector3(x2, y2, -60f);
        this.Anim1_Obj.SetActive(false);
        this.Anim1.gameObject.SetActive(false);
        this.Anim2_Obj.SetActive(true);
        this.Anim2.gameObject.SetActive(true);
        this.Anim2.F_StartPlay();
    }

    private void Start()
    {
        this.safeUseDB();
        // When the first chapter's isNew is 0, the scene's own positions for the second animation
        // are kept; any other value moves both parts to fixed spots.
        if (this.m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(0).isNew == 0)
            return;
        this.Anim2.transform.localPosition = new Vector3(20f, 170f, -100f);
        this.Anim2_Obj.transform.localPosition = new Vector3(288f, 106f, -100f);
    }

    private void Update()
    {
    }
}
