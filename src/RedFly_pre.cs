/*
 * Moves this object from its current local position to a target at z -25 with MoveTween, then
 * fades it with HideTween and destroys it when the fade ends.
 */
using UnityEngine;

public class RedFly_pre : MonoBehaviour
{
    public TweenPosition MoveTween;
    public TweenAlpha HideTween;

    private float m_GoX = 400;
    private float m_GoY = -400;
    private float m_GoZ = -25;

    /// <summary>
    /// Only takes effect if called before Start reads the target; otherwise the target is 400,
    /// -400.
    /// </summary>
    public void Init(float GoX, float GoY)
    {
        m_GoX = GoX;
        m_GoY = GoY;
    }

    void Start()
    {
        float FromX = this.gameObject.transform.localPosition.x;
        float FromY = this.gameObject.transform.localPosition.y;

        MoveTween.from.x = FromX;
        MoveTween.from.y = FromY;
        MoveTween.from.z = m_GoZ;

        MoveTween.to.x = m_GoX;
        MoveTween.to.y = m_GoY;
        MoveTween.to.z = m_GoZ;

        MoveTween.enabled = true;
    }

    void MoveEnd()
    {
        HideTween.enabled = true;
    }

    void HideEnd()
    {
        GameObject.Destroy(this.gameObject);
    }

}
