/*
 * Shows text on the UILabel of the same GameObject, either a literal string or one looked up by id
 * from the DB manager, with LabStrId of -1 meaning literal; before Start finds the label, setters
 * only store values, and Start shows them.
 */
using UnityEngine;
[ExecuteInEditMode]
public class Lable_pre : ViewBase
{
    UILabel m_lab;
    public string LabTest = string.Empty;
    public int LabStrId = -1;

    public void F_SetLabId(int StrId)
    {
        safeUseDB();
        LabStrId = StrId;
        ShowLabStr();
    }
    public void F_SetLabStr(string str)
    {
        LabStrId = -1;
        LabTest = str;
        SetPatchText();
    }
	void Start () {
        
        safeUseDB();

        m_lab = GetComponent<UILabel>();

        ShowLabStr();
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    void ShowLabStr()
    {
        // If the string config is not loaded yet, the label keeps its old text and LabTest is left
        // unchanged.
        if(LabStrId != -1)
        {
            if(m_ControlMgr.m_DBMgr.m_StringConfig != null)
            {
                LabTest = m_ControlMgr.m_DBMgr.F_GetStrById(LabStrId);
                SetPatchText();
            }
        }
        else
        {
            SetPatchText();
        }
    }

    void SetPatchText()
    {
        if(m_lab)
        {
            m_lab.text = LabTest;
        }
    }
}
