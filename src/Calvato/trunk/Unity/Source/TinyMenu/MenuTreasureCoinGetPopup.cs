/*
 * Shows a popup with the number of coins won. It fades and scales in on Open and runs the OnClose
 * delegate once its reverse tweens finish. OKButtonClick is ignored while either animation is
 * still playing.
 */
using UnityEngine;

/**
 * ねこだまゲットポップアップスクリプト
 */
public class MenuTreasureCoinGetPopup : MonoBehaviour
{
	public MenuTreasureManager Manager;
	public GameObject contentsRoot;
	public GameObject Background;
	public EventDelegate OnClose;
	
	public UILabel coinMessage;

	protected bool IsCardCollectionBonus;

	/// <summary>
	/// isOpen stays true until the opening tweens finish, and isClose stays true until the closing
	/// ones do. While either is set, OKButtonClick returns at once.
	/// </summary>
	protected bool isOpen = false;
	protected bool isClose = false;
	
	//-- SE用
	public AudioClip SeOpen;
	public AudioClip SeClose;

	void Start()
	{

	}
	
	void Update()
	{

	}

	public void Open(int coinnum)
	{
		isOpen = true;
		IsCardCollectionBonus = false;
		
		contentsRoot.SetActive(true);
		Background.SetActive(true);
		
		coinMessage.text = coinnum.ToString();

		Background  .GetComponent<TweenAlpha>().PlayForward();
		contentsRoot.GetComponent<TweenScale>().PlayForward();
		contentsRoot.GetComponent<TweenAlpha>().PlayForward();
		
		TinyAudio.PlaySE(SeOpen);
		
	}

	public void Close()
	{
		isClose = true;
		contentsRoot.GetComponent<TweenScale>().PlayReverse();
		contentsRoot.GetComponent<TweenAlpha>().PlayReverse();
		Background.GetComponent<TweenAlpha>().PlayReverse();
	}

	public void OnTweenFinich()
	{
		// The background tween's direction shows which animation just ended. Reverse means the
		// close finished, so the popup hides and calls OnClose. Otherwise the open finished and
		// taps are accepted again.
		if(Background.GetComponent<TweenAlpha>().direction == AnimationOrTween.Direction.Reverse )
		{
			contentsRoot.SetActive(false);
			Background.SetActive(false);
			isClose = false;
			OnClose.Execute();
		}
		else
		{
			isOpen = false;
		}
	}
	public void OKButtonClick()
	{
		if(isClose == true)
		{
			return;
		}
		if(isOpen == true)
		{
			return;
		}
		
		Close();
		TinyAudio.PlaySE(SeClose);
	}
}
