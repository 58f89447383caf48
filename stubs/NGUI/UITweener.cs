// Stand-in for NGUI 2.x tweens (no NGUI here): UITweener interpolates after `delay` over `duration` in game time
// while enabled; a Once tween then disables itself and sends callWhenFinished. TweenPosition, TweenAlpha and
// TweenScale apply the value to localPosition, the widget's alpha and localScale.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted;
	float mStartTime;
	float mFactor;
	float mDirection = 1f;

	public float tweenFactor { get { return mFactor; } }

	void Update()
	{
		if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
		if (Time.time < mStartTime - 1e-4f) return;
		float step = duration > 0f ? Time.deltaTime / duration : 1000f;
		mFactor += step * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.FloorToInt(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
		}
		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f - 1e-5f : mFactor <= 1e-5f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			if (!string.IsNullOrEmpty(callWhenFinished))
			{
				GameObject target = eventReceiver != null ? eventReceiver : gameObject;
				target.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else Sample(mFactor);
	}

	void Sample(float factor)
	{
		float v = factor;
		switch (method)
		{
			case Method.EaseIn: v = 1f - (float)System.Math.Sin(0.5 * System.Math.PI * (1f - factor)); break;
			case Method.EaseOut: v = (float)System.Math.Sin(0.5 * System.Math.PI * factor); break;
			case Method.EaseInOut: v = factor - (float)(System.Math.Sin(2.0 * System.Math.PI * factor) / (2.0 * System.Math.PI)); break;
		}
		OnUpdate(v);
	}

	protected abstract void OnUpdate(float factor);

	// Plays forward (from -> to) or backward from the current point; enables the tween.
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction (the delay counts again) and applies that value.
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = from * (1f - factor) + to * factor;
	}
}
