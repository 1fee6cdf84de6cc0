// A small replacement for NGUI's tweens (not NGUI's code): after its delay a tween moves its factor
// from 0 to 1 (or back) over its duration, sets its target, then calls its end delegates.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay, duration = 1, tweenFactor;
	public Direction direction = Direction.Forward;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float startAt;

	public void PlayForward() { Play(Direction.Forward); }
	public void PlayReverse() { Play(Direction.Reverse); }

	void Play(Direction way)
	{
		direction = way;
		startAt = Time.time + delay;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		tweenFactor = direction == Direction.Forward ? 0 : 1;
		Sample(tweenFactor);
	}

	void Update()
	{
		if (Time.time < startAt) return;
		// The factor moves linearly and plays once. NGUI's UITweener shapes the factor with its
		// animation curve and easing method and can loop or ping-pong; this stub has none of
		// these.
		tweenFactor = Mathf.Clamp(tweenFactor + (int)direction * Time.deltaTime / duration, 0, 1);
		Sample(tweenFactor);
		if (tweenFactor == (direction == Direction.Forward ? 1 : 0))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 0;

	protected override void Sample(float factor) { GetComponent<UIWidget>().alpha = from + (to - from) * factor; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float factor) { transform.localPosition = from + (to - from) * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = from + (to - from) * factor; }
}

public class TweenVolume : UITweener
{
	public float from = 1, to = 0;

	protected override void Sample(float factor) { audio.volume = from + (to - from) * factor; }
}
