/*
 * Shows the result dialog after a level-up. Open starts the appear tweens at once and fills in the
 * item name and its now-current level and bonus from user and master data. When the maximum is
 * reached, a max marker replaces the level label. OK is ignored during either animation; otherwise
 * it plays the reverse tweens, and OnTweenFinish hides the object and runs OnClose when they end.
 */
using System;
using UnityEngine;

public class MenuLaboratoryLevelupDecidedDialog : MonoBehaviour
{
	public TweenAlpha   backgroundTween;    //後ろのトゥイーン
	public TweenAlpha   alphaTween;         //ダイアログのトゥイーン
	public TweenScale   scaleTween;         //スケールのトゥイーン
	protected MasterCardItem.TYPE cardItemID;       //アイテムのＩＤ

	public  EventDelegate           OnClose;        //閉じたときのハンドラ
	public AudioClip SeDecided, SeOpen, SeClose;

	public UILabel      ItemName;
	public UILabel      ItemCurrentLevel;
	public UILabel      ItemCurrentPercent;
	public GameObject   ItemCurrentLevelMax;

	protected bool isCloseState;//閉じるとき
	protected bool isOpenState;//開くとき

	// Use this for initialization
	void Start()
	{
		//使用なし
	}

	// Update is called once per frame
	void Update()
	{
		//使用なし
	}

	public void Open(MasterCardItem.TYPE cardID)
	{
		isOpenState = true;
		base.gameObject.SetActive( true );
		this.cardItemID = cardID;
		backgroundTween.enabled = true;
		backgroundTween.PlayForward();
		alphaTween.enabled = true;
		alphaTween.PlayForward();
		scaleTween.enabled = true;
		scaleTween.PlayForward();


		//レベルアップを確定されるように

		//ユーザーデータのＩＤ
		UserCardItemData.Detail userDataDetail = SingletonMonoBehaviour<Global>.Instance.User.CardItems.FindType(cardID);

		//マスターデータIDのうけとり
		MasterCardItem.Detail masterDataDetail = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID((int)cardID);

		//レベルの最大
		int CurrentLevel = userDataDetail.Level;
		int MaxLevel = masterDataDetail.MaxLevel;

		int Level = CurrentLevel;
		// The confirm dialog writes the new level before opening this one, so UpNum[Level] is the
		// bonus just gained. It is truncated to an int for display.
		float currnetPercent = masterDataDetail.UpNum[Level];


		//文字とか数字を登録
		ItemName.text = masterDataDetail.Name;
		ItemCurrentLevel.text = string.Format("Lv.{0,2}",CurrentLevel);

		ItemCurrentPercent.text = "+ "+ ((int)currnetPercent).ToString() + masterDataDetail.NumType;
		// At or above MaxLevel, for example 10 of 10, the max marker replaces the level label.
		if (CurrentLevel >= MaxLevel)
		{
			ItemCurrentLevel.gameObject.SetActive(false);
			ItemCurrentLevelMax.gameObject.SetActive(true);
		}
		else
		{
			ItemCurrentLevel.gameObject.SetActive(true);
			ItemCurrentLevelMax.gameObject.SetActive(false);
		}

		TinyAudio.PlaySE(SeOpen);
	}

	public void Close()
	{
		backgroundTween.PlayReverse();
		alphaTween.PlayReverse();
		scaleTween.PlayReverse();
		isCloseState = true;
	}


	// okボタン
	public void OnButtonClickOK()
	{
		if( isCloseState )
		{
			return;
		}
		if (isOpenState )
		{
			return;
		}
		this.Close();
		TinyAudio.PlaySE(SeClose);
	}

	public void OnTweenFinish()
	{
		// Reverse direction means the close tweens ended. Forward means the appear tweens ended,
		// and OK becomes usable.
		if ( alphaTween.direction == AnimationOrTween.Direction.Reverse )
		{
			scaleTween.enabled = false;
			alphaTween.enabled = false;
			backgroundTween.enabled = false;
			base.gameObject.SetActive( false );
			isCloseState = false;
			OnClose.Execute();
		} 
		else
		{
			isOpenState = false;
		}
	}

}
