/*
 * Shows the player's gold as a counter that runs toward V_GetNowPoint whenever a registered event
 * finds the shown value out of date, and refreshes a bag-count badge every five seconds.
 * StartGoldChange sets the target, direction and per-second speed. Update then advances a double
 * running value, truncates it for display and stops at the target. A rise is animated and starts
 * addCoinsAnim. A fall jumps straight to the target unless a count is already running. The click
 * handlers open the purchase, invite and gift flows, and gifting needs a Facebook login.
 */
using System;
using UnityEngine;

public class GoldGiftsFriendBox_pre : ViewBase, EventHandler
{
    public UILabel GoldNum;
    public TweenPosition GoldChangeObj;
    public ScenceAddCoins_pre addCoinsAnim;

    /// <summary>
    /// The value on screen; it lags V_GetNowPoint while a change is animating.
    /// </summary>
    private long m_GoldNum;

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.PlayerInfoChange, this);
        // Shows the stored gold at once, with no animation, before any event arrives.
        OnChangeEnd();

        ChangeBagNum();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        // Any event reaching this handler triggers the check, and nothing happens when the shown
        // value already matches.
        if (m_GoldNum != m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint)
        {
            StartGoldChange();
        }
    }

    private bool m_StartChange;

    private bool m_NewGoldAddNum;    //true为增加,false为减少

    private long m_newGoldNum;
    private float m_ChangeGoldNum; 
    private float m_GoldChangeSpeed; 

    private double m_ChangeingGold; //过程金币数

    private float m_updateBagTimeGo;
    /// <summary>
    /// Refresh period in seconds for the bag badge. The counter goes back to 0 after each refresh,
    /// so the check repeats every 5 s.
    /// </summary>
    private float m_updateBagTime = 5;
    public UILabel BagNumLab;
    public GameObject BagFlags;
    void Update()
    {
        if (m_StartChange)
        {
            // The running value is a double, but the shown value is truncated to a whole number each
            // frame.
            m_ChangeingGold += Time.deltaTime * m_GoldChangeSpeed;
            m_GoldNum = (long)m_ChangeingGold;
            if (m_NewGoldAddNum)
            {
                // The value is clamped to the target so that an overshoot from a long frame is
                // never shown.
                if (m_GoldNum >= m_newGoldNum)
                {
                    m_GoldNum = m_newGoldNum;
                    m_StartChange = false;
                }
            }
            else
            {
                if (m_GoldNum <= m_newGoldNum)
                {
                    m_GoldNum = m_newGoldNum;
                    m_StartChange = false;
                }
            }
            ShowGoldChange();
        }
        if (m_updateBagTimeGo < m_updateBagTime)
        {
            m_updateBagTimeGo += Time.deltaTime;
            if (m_updateBagTimeGo >= m_updateBagTime)
            {
                m_updateBagTimeGo = 0;
                ChangeBagNum();
            }
        }
    }

    private void ChangeBagNum()
    {
        // Read on Start and on each timer refresh, not on events.
        int num = m_ControlMgr.m_DBMgr.m_LvDB.V_BagNum;
        // 改成只要有次数就点亮红点
        if (num > 0)
        {
            BagNumLab.enabled = true;
            BagFlags.SetActive(true);
            BagNumLab.text = num.ToString();
        }
        else
        {
            BagNumLab.enabled = false;
            BagFlags.SetActive(false);
        }
    }

    private void ShowGoldChange()
    {
        GoldNum.text = m_GoldNum.ToString("n0");
    }

    /// <summary>
    /// 开始金币变化
    /// </summary>
    void StartGoldChange()
    {
        m_newGoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;

        // The difference is measured from the shown value, so a second event during an animation
        // starts from where the counter is now.
        m_ChangeGoldNum = m_newGoldNum - m_GoldNum;
        if (m_ChangeGoldNum != 0)
        {
            if (m_ChangeGoldNum > 0)
            {
                m_NewGoldAddNum = true;
                m_GoldChangeSpeed = ChangeGoldSpeedByValue(m_ChangeGoldNum);
                m_ChangeingGold = m_GoldNum;
                m_StartChange = true;
                addCoinsAnim.F_StartPlay(true);
            }
            else
            {
                m_NewGoldAddNum = false;
                m_GoldChangeSpeed = -1 * ChangeGoldSpeedByValue(m_ChangeGoldNum);
                // With nothing running, a loss is shown at once. If a rise is still counting, the
                // counter turns around and runs down from its current value at the negative speed.
                if (!m_StartChange)
                {
                    m_GoldNum = m_newGoldNum;
                    ShowGoldChange();
                }
                else
                {
                    m_ChangeingGold = m_GoldNum;
                    m_StartChange = true;
                }
            }
        }
    }

    void OnClickBuy()
    {
        m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
    }

    void OnClickFriend()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.InviteFriend, string.Empty, null, string.Empty, true);
    }

    void OnClickGift()
    {
        if(m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SendGift, string.Empty, null, string.Empty, true);
        }
        else
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NeedFBLogin, string.Empty, null, string.Empty, true);
        }
    }

    /// <summary>
    /// Stops any running count and shows the stored value directly.
    /// </summary>
    void OnChangeEnd()
    {
        m_StartChange = false;
        m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;
        GoldNum.text = m_GoldNum.ToString("n0");
    }

    private float ChangeGoldSpeedByValue(float ChangeNum)
    {
        float Speed = 0;
        // Speed per second depends on the size of the change. In the lower half of each decade it
        // is half the change, so the count takes 2 s (40 gives 20/s). In the upper half it is
        // fixed at three tenths of the decade: 8 gives 3/s (about 2.7 s) and 800 gives 300/s.
        // Changes of 10,000,000 or more use 60,000,000/s.
        ChangeNum = Mathf.Abs(ChangeNum);
        if (ChangeNum < 10)
        {
            if (ChangeNum > 5)
            {
                Speed = 3;
            }
            else
            {
                Speed = ChangeNum / 2;
            }
        }
        else if (ChangeNum < 100)
        {
            if (ChangeNum > 50)
            {
                Speed = 30;
            }
            else
            {
                Speed = ChangeNum / 2; 
            }
        }
        else if (ChangeNum < 1000)
        {
            if (ChangeNum > 500)
            {
                Speed = 300;
            }
            else
            {
                Speed = ChangeNum / 2;            
            }
        }
        else if (ChangeNum < 10000)
        {
            if (ChangeNum > 5000)
            {
                Speed = 3000;
            }
            else
            {
                Speed = ChangeNum / 2;
            }
        }
        else if (ChangeNum < 100000)
        {
            if (ChangeNum > 50000)
            {
                Speed = 30000;
            }
            else
            {
                Speed = ChangeNum / 2; 
            }
        }
        else if (ChangeNum < 1000000)
        {
            if (ChangeNum > 500000)
            {
                Speed = 300000;
            }
            else
            {
                Speed = ChangeNum / 2;
            }
        }
        else if (ChangeNum < 10000000)
        {
            if (ChangeNum > 5000000)
            {
                Speed = 3000000;
            }
            else
            {
                Speed = ChangeNum / 2;
            }
        }
        else
        {
            Speed = 60000000;
        }
        return Speed;
    }

}
