/*
 * Collects debug messages on screen: MyDebug clones the text label as a new child that holds the
 * message, and Update asks the grid to re-lay out its children every frame.
 */
using UnityEngine;

public class DebugManger : MonoBehaviour
{
    #region Var
    public static DebugManger instance;
    public UILabel text;
    public UIGrid grid;
    #endregion

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        grid.repositionNow = true;
    }

    public void MyDebug(string info)
    {
        GameObject ob = NGUITools.AddChild(gameObject, this.text.gameObject);
        ob.GetComponent<UILabel>().text = info;
        grid.repositionNow = true;
    }
}
