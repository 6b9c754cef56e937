/*
 * Runs the card item screen as a whole: it slides in from the left, slides out to the left, and
 * the return button goes back to the previous menu. Start opens the screen itself if its contents
 * are already active when the scene starts.
 */
using UnityEngine;

// カード強化画面
public class MenuCardItemListManager : MonoBehaviour {
	[SerializeField]
	private MenuManager Manager;

	[SerializeField]
	private GameObject contentsRoot;

	[SerializeField]
	private MenuContentsTweener ContentsPositionTweener;

	[SerializeField]
	private int clickIconCardItemId;

	[SerializeField]
	private AudioClip SeDecided;


	[SerializeField]
	private AudioClip SeFormBack;


	// Use this for initialization
	void Start () {

		// This lets a scene that starts with the contents visible still play the slide-in.
		if( contentsRoot.activeSelf == true )
		{
			Open();
		}
	}

	// open
	public void Open()
	{
		this.gameObject.SetActive(true);
		contentsRoot.SetActive(true);
		
		// tween
		LeftIn();
	}
	
	public void Close()
	{
		// アニメーションしてから一つ前の画面を出す
		LeftOut();
	}
	
	// callback
	public void OnFinishContentsPositionTweener()
	{
		// Only a CenterToRight tween hides the contents; other directions leave them active.
		if( ContentsPositionTweener.Direction == MenuContentsTweener.TweenDirection.CenterToRight )
		{
			contentsRoot.SetActive(false);
		}
	}
	
	// tween
	public void LeftIn()
	{
		ContentsPositionTweener.LeftToCenter();
	}
	
	public void LeftOut()
	{
		ContentsPositionTweener.CenterToLeft();
	}
	
	public void OnClickReturnButton()
	{
		TinyAudio.PlaySE(SeFormBack);
		// return menu
		Manager.PreviousMenuOpen();
	}
}
