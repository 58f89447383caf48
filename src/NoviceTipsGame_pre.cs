/*
 * Runs the in-game tutorial overlay by moving elements along z and changing the background
 * sprite's alpha for each step. F_Init starts the first pointer animation at the spin box. OnSpin
 * hides it and OnSpinOK shows the coin picture. OnClickOK then brings the back buttons forward,
 * starts the second animation and stores the tutorial flag. If F_Init has not run before Start,
 * Start instead shows the notice that matches the current bar name, plus EnterSound when a sound
 * is configured.
 */
using UnityEngine;

public class NoviceTipsGame_pre : ViewBase
{
    public GameObject DiamondNotice;
    public GameObject TellersNotice;
    public GameObject EnterSound;
    public Anim_300x300_pre Anim1;
    public GameObject Anim1_Obj;
    public Anim_300x300_pre Anim2;
    public GameObject Anim2_Obj;
    /// <summary>
    /// Set only by F_Init; while true, Start skips the bar notices entirely.
    /// </summary>
    private bool m_IfNewNotice;
    public GameObject Background;
    public GameObject SpinBox;
    public GameObject CoinPic;
    public GameObject BackHome;
    public GameObject BackHomeRace;
    public GameObject BackHome1;
    public GameObject BackHome2;

    public void F_Init()
    {
        this.m_IfNewNotice = true;
        float x = this.SpinBox.transform.localPosition.x;
        float y = this.SpinBox.transform.localPosition.y;
        // Changes only depth, keeping x and y; OnSpin later returns the box to z -1.
        this.SpinBox.transform.localPosition = new Vector3(x, y, -130f);
        this.Anim1_Obj.SetActive(true);
        this.Anim1.gameObject.SetActive(true);
        this.Anim1.F_StartPlay();
    }

    private void OnClickOK()
    {
        Color color = this.Background.GetComponentInChildren<UISprite>().color;
        this.CoinPic.gameObject.SetActive(false);
        // Keeps the sprite's RGB and replaces only the alpha, which is 0.5 here against 0.3 in
        // OnSpin and OnSpinOK.
        this.Background.GetComponentInChildren<UISprite>().color = new Color(color.r, color.g, color.b, 0.5f);
        float x = this.BackHome.transform.localPosition.x;
        float y = this.BackHome.transform.localPosition.y;
        // Both back buttons go to z -70, in front of the background placed at -60 below.
        this.BackHome.transform.localPosition = new Vector3(x, y, -70f);
        float raceX = this.BackHomeRace.transform.localPosition.x;
        float raceY = this.BackHomeRace.transform.localPosition.y;
        this.BackHomeRace.transform.localPosition = new Vector3(raceX, raceY, -70f);
        float backgroundX = this.Background.transform.localPosition.x;
        float backgroundY = this.Background.transform.localPosition.y;
        this.Background.transform.localPosition = new Vector3(backgroundX, backgroundY, -60f);
        this.Anim2_Obj.SetActive(true);
        this.Anim2.gameObject.SetActive(true);
        this.Anim2.F_StartPlay();
        // The tutorial is done once the coins are collected: the back button it points at works.
        this.m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips = 1;
    }

    public void OnSpin()
    {
        this.CoinPic.gameObject.SetActive(false);
        Color color = this.Background.GetComponentInChildren<UISprite>().color;
        // Reads the current colour first so that only the alpha changes.
        this.Background.GetComponentInChildren<UISprite>().color = new Color(color.r, color.g, color.b, 0.3f);
        float x = this.SpinBox.transform.localPosition.x;
        float y = this.SpinBox.transform.localPosition.y;
        this.SpinBox.transform.localPosition = new Vector3(x, y, -1f);
        this.Anim1_Obj.SetActive(false);
        this.Anim1.gameObject.SetActive(false);
    }

    public void OnSpinOK()
    {
        Color color = this.Background.GetComponentInChildren<UISprite>().color;
        this.Background.GetComponentInChildren<UISprite>().color = new Color(color.r, color.g, color.b, 0.3f);
        this.CoinPic.gameObject.SetActive(true);
    }

    private void Start()
    {
        // Tutorial mode was already set up by F_Init, so the notices are not shown.
        if (this.m_IfNewNotice)
            return;
        this.safeUseDB();
        // Exact string matches; any other bar name shows neither notice.
        if (this.m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar")
        {
            this.DiamondNotice.SetActive(true);
        }
        else if (this.m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
        {
            this.TellersNotice.SetActive(true);
        }
        else if (this.m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar")
        {
            // ArcticBar reuses TellersNotice shifted 70 units right on x.
            this.TellersNotice.transform.localPosition = new Vector3(this.TellersNotice.transform.localPosition.x + 70f, this.TellersNotice.transform.localPosition.y, this.TellersNotice.transform.localPosition.z);
            this.TellersNotice.SetActive(true);
        }
        // Shows EnterSound only when V_EnterSound is non-empty.
        if (!(this.m_ControlMgr.m_DBMgr.m_slotsDB.V_EnterSound != string.Empty))
            return;
        this.EnterSound.SetActive(true);
    }

    private void Update()
    {
    }
}
