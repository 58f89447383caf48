/*
 * Builds the inbox news list. Start creates one InfoPre copy per stored news item under ListRoot,
 * stacking them downward from y 150, and enables dragging only when their total height exceeds
 * 450. Each box is initialised with its index and kept in m_infoList, which both the stacking and
 * the height check read. Closing returns forgo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InBoxInfo_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject InfoPre;
    public Transform ListRoot;
    public UIDraggablePanel RootDraggable;

	public AudioClip CloseSound;

    /// <summary>
    /// Y position of the next box, lowered by each box's V_BoxH as boxes are added.
    /// </summary>
    private float m_StartY = 150;
    /// <summary>
    /// Total BoxSize height above which the list becomes draggable.
    /// </summary>
    private float m_CanDragY = 450;

    //装所有创建出来的新闻对象
    private List<InBoxListBox_pre> m_infoList = new List<InBoxListBox_pre>();

    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        ShowInfoList();
        CheckNeedDrag();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    /// <summary>
    /// 循环读取db中的新闻数据然后创建新闻节点
    /// </summary>
    private void ShowInfoList()
    {
        var m_InfoNum = m_ControlMgr.m_DBMgr.m_SettingDB.V_NewInfoNum;
        for (int i = 0; i < m_InfoNum; i++)
        {
            CreateInfo(i);
            // The loop reads m_infoList[i] right after CreateInfo, so InfoPre must carry
            // InBoxListBox_pre for every item. For example, heights 100 and 120 place boxes at y
            // 150 and 50.
            m_StartY -= m_infoList[i].V_BoxH;
        }
    }


    /// <summary>
    /// 创建新闻节点
    /// </summary>
    private void CreateInfo(int index)
    {
        var _box = (GameObject)Instantiate(InfoPre);
        _box.name = "new_" + index;
        _box.transform.parent = ListRoot.transform;
        _box.transform.localPosition = new Vector3(0, m_StartY, -1f);
        _box.transform.localScale = new Vector3(1, 1, 1);
        var _info = _box.GetComponent<InBoxListBox_pre>();
        if (_info != null)
        {
            _info.F_InitInfo(index);
            m_infoList.Add(_info);
        }
    }

    /// <summary>
    /// 检查滚动条是否启动
    /// </summary>
    private void CheckNeedDrag()
    {
        float boxHight = 0;
        for (int i = 0; i < m_infoList.Count; i++)
        {
            boxHight += m_infoList[i].BoxSize.size.y;
        }
        // Four boxes with a BoxSize height of 120 sum to 480, which is over 450, so dragging turns
        // on; zero items sum to 0 and leave it off.
        if (boxHight > m_CanDragY)
        {
            RootDraggable.enabled = true;
        }
        else
        {
            RootDraggable.enabled = false;
        }
    }


    private void OnClickClose()
    {
       
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound,false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

}
