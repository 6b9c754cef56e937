// Stands in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenPosition, AnimationOrTween.Direction):
// a tween moves its value from "from" to "to" over its duration, frame by frame in Update (on unscaled time,
// as NGUI's default), forward or in reverse, and when it ends it disables itself and runs its onFinished
// delegates. Linear, played once (NGUI's defaults).
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mAmountPerDelta = 1f;
	float mFactor;

	float amountPerDelta => Mathf.Sign(mAmountPerDelta) * (duration > 0f ? 1f / duration : 1000f);

	public AnimationOrTween.Direction direction => mAmountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward;

	protected virtual void Start() { Update(); }

	void Update()
	{
		if (!mStarted) { mStarted = true; mStartTime = Time.unscaledTime + delay; }
		if (Time.unscaledTime < mStartTime) return;
		mFactor += amountPerDelta * Time.unscaledDeltaTime;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor);
	}

	void OnDisable() { mStarted = false; }

	public void Play(bool forward)
	{
		mAmountPerDelta = forward ? 1f : -1f;
		enabled = true;
		Update();
	}
	public void PlayForward() => Play(true);
	public void PlayReverse() => Play(false);

	/// <summary>Puts the tween back at its start (the "from" end when forward, "to" when in reverse).</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	[SerializeField] float mAlpha = 1f;

	/// <summary>The alpha of the widget on this object (or the tween's own when there is none).</summary>
	public float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : mAlpha; }
		set { mAlpha = value; UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
	}

	protected override void OnUpdate(float factor) => value = Mathf.Lerp(from, to, factor);
	public override void SetStartToCurrentValue() => from = value;
	public override void SetEndToCurrentValue() => to = value;
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get => transform.localScale; set => transform.localScale = value; }

	protected override void OnUpdate(float factor) => value = from * (1f - factor) + to * factor;
	public override void SetStartToCurrentValue() => from = value;
	public override void SetEndToCurrentValue() => to = value;
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }

	protected override void OnUpdate(float factor) => value = from * (1f - factor) + to * factor;
	public override void SetStartToCurrentValue() => from = value;
	public override void SetEndToCurrentValue() => to = value;
}
