/*
 * Spins this object about its Z axis at 320 degrees per second in the negative direction; both
 * alert callbacks are empty.
 */
using UnityEngine;

public class LoadingAnim_pre : ViewBase, AlertHandler
{
    int m_PlaySpeed = -320;
    float m_NowRondY;

    void Update()
    {
        m_NowRondY += m_PlaySpeed * Time.deltaTime;
        transform.localEulerAngles = new Vector3(0, 0, m_NowRondY);
    }

    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {

    }

}
