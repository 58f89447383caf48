/*
 * Holds the player's VIP details for display. F_GetVipInfo posts a "getPlayerRank" request. Its
 * callback parses the returned XML into the single shared VIPInfo, turning rate fields into
 * percent strings, then sends VipInfoOk so views can read V_VipInfo. The DataBase overrides do
 * nothing here.
 */
using System;
using UnityEngine;
using System.Xml;
using EasyFramework.Components;

public class VIPDB : DataBase
{
    #region Var

    /// <summary>
    /// Display-ready VIP values; text fields start as "-" so a view shows a dash until the server
    /// supplies a value.
    /// </summary>
    public class VIPInfo
    {
        public int Lv = -1;
        public long NowExp;
        public long NextExp; 
        public string Discount = "-";
        public string NextDiscount = "-";
        public string AddExp = "-";
        public string NextAddExp = "-";
        public string RaceReward = "-";
        public string NextRaceReward = "-";
        public string WeekReward = "-";
        public string NextWeekReward = "-";
        public string ShopAddExp = string.Empty;
        public bool isLvUp;
    }
    VIPInfo m_VipInfo = new VIPInfo();
    public VIPInfo V_VipInfo
    {
        get { return m_VipInfo; }
    }
    XmlDocument m_xmlDoc = new XmlDocument();

    #endregion

    #region Override

    public override void F_InitData()
    {
    }

    protected override void CheckAllDataReal()
    {
    }

    public override void F_GetGameDataFromServer()
    {
    }

    public override void F_ReSetData()
    {
    }

    #endregion

    #region Interface

    //VIP信息
    public void F_GetVipInfo()
    {
        NetManager.RequestCallbackStringTable callBack = VipInfo_CallBack;
        // Nothing is returned here; VipInfo_CallBack fills m_VipInfo and raises VipInfoOk.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerRank", null, callBack, true);
    }

    #endregion

    #region Web_CallBack

    public void VipInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList nodelist = m_xmlDoc.SelectNodes("root/vip");
        if (nodelist != null)
        {
            string[] fields;
            int num = 0;
            float rate = 0.0f;
            // Every vip node writes the same m_VipInfo, so with several nodes the last one's
            // values remain.
            for (int i = 0; i < nodelist.Count; i++)
            {
                m_VipInfo.Lv = int.Parse(nodelist[i].Attributes["vipid"].Value);
                // A negative vipid marks no VIP level. The else branch resets exp to 0 and the
                // display strings to "-", but leaves ShopAddExp and isLvUp as they were.
                if (m_VipInfo.Lv >= 0)
                {
                    // vipvalue is comma separated: experience first, then discount, exp bonus and
                    // race reward rates, then an optional weekly reward rate. At least four fields
                    // are needed or indexing throws, and a non-numeric experience makes long.Parse
                    // throw.
                    fields = nodelist[i].Attributes["vipvalue"].Value.Split(',');
                    m_VipInfo.NowExp = long.Parse(fields[0]);
                    if (float.TryParse(fields[1], out rate))
                    {
                        // Rates are fractions scaled to whole percents by truncation, e.g. "0.25"
                        // becomes 25 and then "25%". A field that fails to parse keeps the earlier
                        // string.
                        rate *= 100f;
                        num = (int)rate;
                        m_VipInfo.Discount = (num + "%");
                    }
                    if (float.TryParse(fields[2], out rate))
                    {
                        rate *= 100f;
                        num = (int)rate;
                        m_VipInfo.AddExp = (num + "%");
                    }
                    if (float.TryParse(fields[3], out rate))
                    {
                        rate *= 100f;
                        num = (int)rate;
                        m_VipInfo.RaceReward = (num + "%");
                    }
                    if (fields.Length > 4)
                    {
                        if (float.TryParse(fields[4], out rate))
                        {
                            rate *= 100f;
                            num = (int)rate;
                            m_VipInfo.WeekReward = (num + "%");
                        }
                    }

                    // nextvip has the same layout and fills the Next fields for the following
                    // level.
                    fields = nodelist[i].Attributes["nextvip"].Value.Split(',');
                    m_VipInfo.NextExp = long.Parse(fields[0]);
                    if (float.TryParse(fields[1], out rate))
                    {
                        rate *= 100f;
                        num = (int)rate;
                        m_VipInfo.NextDiscount = (num + "%");
                    }
                    if (float.TryParse(fields[2], out rate))
                    {
                        rate *= 100f;
                        num = (int)rate;
                        m_VipInfo.NextAddExp = (num + "%");
                    }
                    if (float.TryParse(fields[3], out rate))
                    {
                        rate *= 100f;
                        num = (int)rate;
                        m_VipInfo.NextRaceReward = (num + "%");
                    }
                    if (fields.Length > 4)
                    {
                        if (float.TryParse(fields[4], out rate))
                        {
                            rate *= 100f;
                            num = (int)rate;
                            m_VipInfo.NextWeekReward = (num + "%");
                        }
                    }

                    if (nodelist[i].Attributes["vipadd"] != null)
                    {
                        m_VipInfo.ShopAddExp = ((XmlElement)nodelist[i]).GetAttribute("vipadd");
                    }

                    if (nodelist[i].Attributes["isvip"] != null)
                    {
                        // isLvUp is true only for the exact text "1".
                        m_VipInfo.isLvUp = ((XmlElement)nodelist[i]).GetAttribute("isvip") == "1" ? true : false;
                    }
                }
                else
                {
                    m_VipInfo.NowExp = 0;
                    m_VipInfo.NextExp = 0;
                    m_VipInfo.Discount = "-";
                    m_VipInfo.NextDiscount = "-";
                    m_VipInfo.AddExp = "-";
                    m_VipInfo.NextAddExp = "-";
                    m_VipInfo.RaceReward = "-";
                    m_VipInfo.NextRaceReward = "-";
                    m_VipInfo.WeekReward = "-";
                    m_VipInfo.NextWeekReward = "-";
                }
            }
        }
        // The event is sent whether or not any vip node was found.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.VipInfoOk, null, null);
    }

    #endregion
}
