// Stands in for NGUI's scrolling parts: UIPanel (the clipped view: its clip region and offset), UIScrollView
// (the panel's content that is dragged; ResetPosition puts it back at its start and its scroll bars at 0),
// UIDragScrollView (drags on an item scroll its view), UIProgressBar and UIScrollBar (a value 0..1).
// Dragging itself is not rebuilt: no drags come in.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>The clip region: centre x, y, then width, height.</summary>
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	/// <summary>The height of the view: the clip region's, else the screen's.</summary>
	public float height => baseClipRegion.w > 0f ? baseClipRegion.w : Screen.height;
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public bool disableDragIfFits;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	Vector3 startPosition;
	Vector2 startClipOffset;

	public UIPanel panel => GetComponent<UIPanel>();

	void Awake()
	{
		startPosition = transform.localPosition;
		startClipOffset = panel.clipOffset;
	}

	/// <summary>Scrolls back to the start of the content.</summary>
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
		panel.clipOffset = startClipOffset;
		if (horizontalScrollBar != null) horizontalScrollBar.value = 0f;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
}

public class UIScrollBar : UIProgressBar { }
