/*
 * Activates the entries of Flys one at a time, with a random gap of 0.2 to 0.5 seconds between
 * them, once Init(true) has set the start flag. Update adds each frame's time to a timer. When the
 * timer passes the current gap, Update activates the next entry, resets the timer and draws a new
 * gap. It stops after m_m_FlyNum entries. FlyAllEnd removes the whole GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameFlyCoinAll_pre : MonoBehaviour
{
    #region/*Publec Member Fields (13)   */
    #endregion/*Publec Member Fields (13)   */

    #region/*Publec Event Member Functions   */

    #endregion/*Publec Event Member Functions   */

    #region/*Privte Event Member Functions   */

    #endregion/*Privte Event Member Functions   */

    #region/*Privte Member Fields (1)   */
    private bool m_IfStartFly;

    //飞向哪个个
    private int m_FlyNumGo;
    #endregion/*Privte Member Fields (1)   */

    #region/*Publec Member Fields (13)   */
    //飞到那个位置的时候在
    public List<GameObject> Flys = new List<GameObject>();

    //开始计时
    private float m_FlyTimeGo = 0.5f;

    //飞的持续时间
    private float m_FlyTime = 0.2f;

    //飞的数量
    private int m_m_FlyNum = 4;
    #endregion/*Publec Member Fields (13)   */

    #region/*Publec Member Functions   */

    // Use this for initialization
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IfStartFly)
        {
            // The timer starts at 0.5, and Init never draws a gap above 0.5, so the first entry is
            // activated on the first frame after Init(true).
            m_FlyTimeGo = m_FlyTimeGo + Time.deltaTime;
            if (m_FlyTimeGo > m_FlyTime)
            {
                Flys[m_FlyNumGo].SetActive(true);
                m_FlyNumGo++;
                m_FlyTimeGo = 0;
                m_FlyTime = Random.Range(0.2f, 0.5f);
                // The index is used before this check, so Flys needs at least m_m_FlyNum entries
                // (4 by default) for the run to finish.
                if (m_FlyNumGo >= m_m_FlyNum)
                {
                    m_IfStartFly = false;
                }
            }
        }
  
    }

    private void FlyAllEnd()
    {
        Destroy(gameObject);
    }


    public void Init(bool fly)
    {
        m_IfStartFly = fly;
        m_FlyTime = Random.Range(0.2f, 0.5f);
    }
    #endregion/*Publec Member Functions   */
  

    #region/*Privte Member Functions   */
    #endregion/*Privte Member Functions   */
    
}
