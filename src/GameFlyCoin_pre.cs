/*
 * Start immediately moves the object along a curved three-point HOTween path. The path runs from
 * its current local position, through a randomly shifted middle point, to m_end. The move takes
 * m_time seconds with easing m_ease, and the object destroys itself when the tween step completes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class GameFlyCoin_pre : MonoBehaviour {
    #region/*Publec Member Fields (13)   */
    #endregion/*Publec Member Fields (13)   */

    #region/*Publec Event Member Functions   */
    #endregion/*Publec Event Member Functions   */

    #region/*Privte Event Member Functions   */
    #endregion/*Privte Event Member Functions   */

    #region/*Privte Member Fields (1)   */

    #endregion/*Privte Member Fields (1)   */

    #region/*Publec Member Fields (13)   */
    public Vector3 m_end = new Vector3();

    public Vector3 m_next = new Vector3();

    public float m_time;

    public EaseType m_ease;
    #endregion/*Publec Member Fields (13)   */

    #region/*Publec Member Functions   */

    // Use this for initialization
    void Start () {
        Fly();
	}

    private void DestroyEnd()
    {
        Destroy(gameObject);
    }
    
    public void Fly()
    {
        Vector3[] waypoints = new Vector3[3];
        waypoints[0] = this.transform.localPosition;
        // The random offset of up to ±50 on x and y is written back into m_next, so each further
        // call to Fly adds a new offset on top of the last one.
        m_next.x = m_next.x + Random.Range(-50f, +50f);
        m_next.y = m_next.y + Random.Range(-50f, +50f);
        waypoints[1] = (m_next);
        waypoints[2] = (m_end);

        // With a single loop, OnStepComplete fires when the object reaches m_end, so DestroyEnd
        // removes it there.
        HOTween.To(this.transform, m_time, new TweenParms().Prop("localPosition", new PlugVector3Path(waypoints, PathType.Curved)).Ease(m_ease).OnStepComplete(this.DestroyEnd));
    }
    #endregion/*Publec Member Functions   */
  

    #region/*Privte Member Functions   */
    #endregion/*Privte Member Functions   */
    
}
