/*
 * Purchase-complete dialog for a character. Open shows the character's name followed by a constant
 * caption, fills the profile and plays three tweens forward. isOpenState is set on open and
 * cleared when the forward tween finishes. isCloseState is set by Close and cleared after the
 * reverse tween finishes. While either flag is set, OK is ignored, so the dialog can't close
 * mid-animation or twice. After closing, the dialog deactivates and runs OnClose.
 */
using UnityEngine;
using static ZDatabase;

public class MenuCharaBuyDecidedDialog : MonoBehaviour {
	public MenuCharaProfile		menuCharaProfile;

	public	TweenAlpha		backgroundTween;// バック背景部分（黒系のスプライト）
	public	TweenAlpha		alphaTween;		// アルファトゥイーン（半透明黒）
	public	TweenScale		scaleTween;		// スケールトゥイーン（ウインドウ）

	public	EventDelegate	OnClose;
	public UILabel	labelCaption;
	public AudioClip		SeDecided;
	public AudioClip		SeOpen;
	public AudioClip		SeClose;

	protected	int		charaID;	//猫キャラID
	protected	bool	isCloseState;
	protected	bool	isOpenState;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	
	/// <summary>
	/// 購入確定ウインドウを開く
	/// </summary>
	/// <param name="charaID">開く猫キャラID</param>
	public void Open(int charaID) {
		//自身のオブジェクトを有効化
		gameObject.SetActive(true);
		this.charaID = charaID;
		
		//トゥイーンコンポーネントを有効化
		alphaTween.enabled = true;

		//フォワードアニメーションを再生する
		alphaTween.PlayForward();
		
		//スケールトゥイーンコンポーネントを有効化
		scaleTween.enabled = true;
		//フォワードアニメーションを再生する
		scaleTween.PlayForward();

		//スケールトゥイーンコンポーネントを有効化
		backgroundTween.enabled = true;
		//フォワードアニメーションを再生する
		backgroundTween.PlayForward();

		//キャラクター図鑑用データを取得
		MasterData masterData = SingletonMonoBehaviour<MasterData>.Instance;
		MasterCharacter.Detail data = masterData.Characters.FindID(charaID);
		string strCaption = ConstData.GetString(ConstData.CONST_STRING.CHARA_UNLOCK_DECIDED);
		labelCaption.text = data.name + strCaption;

		menuCharaProfile.Set(this.charaID);

		//SEを鳴らす
		TinyAudio.PlaySE(SeOpen);

		// Blocks OK until OnTweenFinish sees the forward animation end.
		isOpenState = true;
	}
	
	/// <summary>
	/// 購入確定ウインドウを閉じる
	/// </summary>
	public void Close() {
		TinyAudio.PlaySE(SeClose);
		//リバースアニメーションを再生する
		alphaTween.PlayReverse();
		scaleTween.PlayReverse();
		backgroundTween.PlayReverse();

		isCloseState = true;
	}
	
	/// <summary>
	/// はいボタンが押された時の処理
	/// </summary>
	public void OnButtonClickOK()
	{
		if(isOpenState){
			return;
		}
		if(isCloseState){
			return;
		}
		//ウインドウを閉じる
		Close();

		TinyAudio.PlaySE(SeClose);
	}
	
	/// <summary>
	/// アニメーションが終了した時の処理
	/// </summary>
	public void OnTweenFinish() {
		// The alpha tween's direction tells whether this finish ended the closing animation or the
		// opening one.
		if(alphaTween.direction == AnimationOrTween.Direction.Reverse) {
			
			//トゥイーンコンポーネントを無効化
			scaleTween.enabled = false;
			alphaTween.enabled = false;
			backgroundTween.enabled = false;
		
			//親を無効化
			gameObject.SetActive(false);

			isCloseState = false;

			//閉じる時の処理を実行
			OnClose.Execute();
		}
		else {
			// The opening animation is done, so OK is accepted from here on.
			isOpenState = false;

		}
	}


}
