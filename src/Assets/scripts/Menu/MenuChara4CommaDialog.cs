/*
 * Dialog showing a character's four-panel comic. Open plays the background, alpha and scale tweens
 * forward. It loads the "_b" texture when unlocked and the "_a" texture otherwise, shows the Neko
 * object only when locked, and resets the scroll bar to 0. Close reverses the tweens. When the
 * reverse scale tween finishes, the tweens are disabled, the object is hidden and OnClose runs.
 */
using UnityEngine;
using static ZDatabase;

public class MenuChara4CommaDialog : MonoBehaviour {
	public	TweenAlpha		backgroundTween;// バック背景部分（黒系のスプライト）
	public	TweenAlpha		alphaTween;		// アルファトゥイーン（半透明黒）
	public	TweenScale		scaleTween;		// スケールトゥイーン（ウインドウ）

	public	EventDelegate	OnClose;
	public AudioClip		SeDecided;
	public AudioClip		SeOpen;
	public AudioClip		SeClose;
	public GameObject		Neko;
	public UITexture		Manga;
	public UIScrollBar		scrollBar;
	protected	int		charaID;	//猫キャラID


	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	
	/// <summary>
	/// 4コマウインドウを開く
	/// </summary>
	/// <param name="charaID">開く猫キャラID</param>
	public void Open(int charaID, bool isUnlock) {
		//自身のオブジェクトを有効化
		gameObject.SetActive(true);
		this.charaID = charaID;
		
		//トゥイーンコンポーネントを有効化
		alphaTween.enabled = true;
		scaleTween.enabled = true;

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

		//4コマ画像を読み込む
		if(isUnlock) {
			// The ID is padded to two digits: character 3 loads Collection/4koma/4koma_03_b.
			Manga.mainTexture = (Resources.Load(string.Format("Collection/4koma/4koma_{0:00}_b", charaID))as Texture2D);
		}else{
			Manga.mainTexture = (Resources.Load(string.Format("Collection/4koma/4koma_{0:00}_a", charaID))as Texture2D);
		}
		Neko.SetActive(isUnlock ? false : true);

		// The scroll bar is optional; when set, it is reset to 0 on every open.
		if(scrollBar != null){
			scrollBar.value = 0;

		}
		TinyAudio.PlaySE(SeOpen);
	}
	
	/// <summary>
	/// 4コマウインドウを閉じる
	/// </summary>
	public void Close() {
		TinyAudio.PlaySE(SeClose);
		//リバースアニメーションを再生する
		alphaTween.PlayReverse();
		scaleTween.PlayReverse();
		backgroundTween.PlayReverse();
	}

	public void OnBackButtonClick() {
		Close();
	}

	/// <summary>
	/// アニメーションが終了した時の処理
	/// </summary>
	public void OnTweenFinish() {
		// Teardown depends on the scale tween's direction, not the alpha tween's.
		if(scaleTween.direction == AnimationOrTween.Direction.Reverse) {
			
			Debug.Log("4comma close");
			//トゥイーンコンポーネントを無効化
			scaleTween.enabled = false;
			alphaTween.enabled = false;
			backgroundTween.enabled = false;
		
			//親を無効化
			gameObject.SetActive(false);

			//閉じる時の処理を実行
			OnClose.Execute();
		}
		else {
		}
	}
}
