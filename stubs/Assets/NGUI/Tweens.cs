// Stand-in for NGUI's tweeners (UITweener, TweenScale, TweenPosition): while enabled, play once from -> to over duration.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	float factor;

	// Runs while enabled; a tween enabled again after it finished plays again from the start.
	public void Update()
	{
		if (factor >= 1f)
		{
			factor = 0f;
		}
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		factor = duration > 0f ? Mathf.Min(1f, factor + delta / duration) : 1f;
		Sample(factor);
		if (factor >= 1f)
		{
			enabled = false;
		}
	}

	public void ResetToBeginning()
	{
		factor = 0f;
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
