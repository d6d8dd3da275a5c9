// Stand-in for NGUI's tweeners (UITweener, TweenScale, TweenPosition): while enabled, play from -> to over duration, once or back and forth.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	float factor;
	float direction = 1f;

	// Runs while enabled; a once tween switches itself off at the end, and enabled again plays again from the start.
	public void Update()
	{
		if (style == Style.Once && factor >= 1f)
		{
			factor = 0f;
		}
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		factor += direction * (duration > 0f ? delta / duration : 1f);
		if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			direction = -direction;
		}
		factor = Mathf.Clamp01(factor);
		Sample(factor);
		if (style == Style.Once && factor >= 1f)
		{
			enabled = false;
		}
	}

	public void ResetToBeginning()
	{
		factor = 0f;
		direction = 1f;
		Sample(0f);
	}

	protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f)
	{
		transform.localScale = Vector3.Lerp(from, to, f);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		transform.localPosition = Vector3.Lerp(from, to, f);
	}
}
