using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー画面のコンテンツを左右下から出し入れするトゥイーン
/// 動き終わったらその向きのイベントを呼ぶ (画面の OnFinishContentsPositionTweener など)
/// </summary>
[RequireComponent(typeof(TweenPosition))]
public class MenuContentsTweener : MonoBehaviour
{
	public enum TweenDirection
	{
		LeftToCenter,
		CenterToLeft,
		CenterToRight,
		RightToCenter,
		BottomToCenter,
	}

	public float Duration = 0.3f;
	public List<EventDelegate> OnFinishLeftToCenter = new List<EventDelegate>();
	public List<EventDelegate> OnFinishCenterToLeft = new List<EventDelegate>();
	public List<EventDelegate> OnFinishCenterToRight = new List<EventDelegate>();
	public List<EventDelegate> OnFinishRightToCenter = new List<EventDelegate>();
	public List<EventDelegate> OnFinishBottomToCenter = new List<EventDelegate>();

	private TweenDirection direction;
	public TweenDirection Direction { get { return direction; } }

	private TweenPosition tween;
	private bool played;

	private TweenPosition Tween
	{
		get
		{
			if (tween == null)
			{
				tween = GetComponent<TweenPosition>();
				tween.onFinished.Add(new EventDelegate(this, "OnFinishTween"));
			}
			return tween;
		}
	}

	void Awake()
	{
		// 呼ばれるまでは動かない
		if (!played) Tween.enabled = false;
	}

	public void LeftToCenter()   { Play(TweenDirection.LeftToCenter, new Vector3(-Screen.width, 0f, 0f), Vector3.zero); }
	public void CenterToLeft()   { Play(TweenDirection.CenterToLeft, Vector3.zero, new Vector3(-Screen.width, 0f, 0f)); }
	public void CenterToRight()  { Play(TweenDirection.CenterToRight, Vector3.zero, new Vector3(Screen.width, 0f, 0f)); }
	public void RightToCenter()  { Play(TweenDirection.RightToCenter, new Vector3(Screen.width, 0f, 0f), Vector3.zero); }
	public void BottomToCenter() { Play(TweenDirection.BottomToCenter, new Vector3(0f, -Screen.height, 0f), Vector3.zero); }

	private void Play(TweenDirection dir, Vector3 from, Vector3 to)
	{
		played = true;
		direction = dir;
		Tween.from = from;
		Tween.to = to;
		Tween.duration = Duration;
		Tween.ResetToBeginning();
		Tween.PlayForward();
	}

	private void OnFinishTween()
	{
		switch (direction)
		{
		case TweenDirection.LeftToCenter:   EventDelegate.Execute(OnFinishLeftToCenter); break;
		case TweenDirection.CenterToLeft:   EventDelegate.Execute(OnFinishCenterToLeft); break;
		case TweenDirection.CenterToRight:  EventDelegate.Execute(OnFinishCenterToRight); break;
		case TweenDirection.RightToCenter:  EventDelegate.Execute(OnFinishRightToCenter); break;
		case TweenDirection.BottomToCenter: EventDelegate.Execute(OnFinishBottomToCenter); break;
		}
	}
}
