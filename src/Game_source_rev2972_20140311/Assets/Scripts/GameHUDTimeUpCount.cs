/*
 * Shows the remaining-seconds digit while play time is under ten, with an overlay sprite that
 * grows and fades each time the digit changes. SetTimeCount starts the display from the free state
 * of -1 and activates the object. ClearTimeCount returns it to -1 and deactivates it. While
 * running, Update swaps the digit sprite whenever the floored play time changes, advances the pop
 * effect, and hides both renderers while the player's time decrement is suspended.
 */
using UnityEngine;

public class GameHUDTimeUpCount : MonoBehaviour
{
	[SerializeField]
	private GameObject EffectObj;

	private const float EFFECT_TIME = 0.5f;
	private const float EFFECT_SCALE = 0.5f;

	private float	mEffectTime;
	private bool	isEffectPlay;
	private bool	isTimeCountStop;

	private int	mNowNum = -1;

	void Start()
	{
	}

	void Update()
	{
		//>「残り10秒から」一秒毎のカウントアップ演出,点滅演出
		if (GameMainController.GetInstance().player.playTime >= 10f)
		{
			return;
		}

		PlayEffect();
		ViewUpdate();

		VisibleUpdate();

	}
	//>カウントストップ中非描画
	private void VisibleUpdate()
	{
		bool flag = GameMainController.GetInstance().player.isDontPlayTimeDec;

		// Renderers are toggled only when the suspend flag changes, not every frame.
		if (flag == isTimeCountStop) return;

		isTimeCountStop = flag;

		SetView(!isTimeCountStop);
	}

	private void ViewUpdate()
	{
		// Flooring means 9.99 down to 9.0 all show 9. The sprite is reset and the pop effect
		// retriggered only once per whole-second change.
		int viewnum = (int)(Mathf.Floor(GameMainController.GetInstance().player.playTime));

		if (viewnum == mNowNum) return;
		mNowNum		= viewnum;
		SetNumView();
	}

	//> 数字画像セット 
	private void SetNumView()
	{
		string sprname = "continue_count_" + mNowNum;

		//> 5未満 数字を赤に
		GetComponent<tk2dSprite>().SetSprite(sprname);
		EffectObj.GetComponent<tk2dSprite>().SetSprite(sprname);
		if (mNowNum < 5)
		{
			Color color = Color.red;
			color.a = 0.75f;
			GetComponent<tk2dSprite>().color = color;
			EffectObj.GetComponent<tk2dSprite>().color = Color.red;
		}
		//> 5以上 数字を黄に
		else
		{
			Color color = Color.yellow;
			color.a = 0.75f;
			GetComponent<tk2dSprite>().color = color;
			EffectObj.GetComponent<tk2dSprite>().color = Color.yellow;
		}

		isEffectPlay	= true;
	}

	//> カウントアップ開始命令
	public void SetTimeCount(float dNum)
	{
		//> カウントがすでにスタートしている場合戻る
		if (mNowNum > -1) return;

		// The given time is truncated, so 7.6 shows 7.
		mNowNum		= (int)dNum;
		SetNumView();

		gameObject.SetActive(true);

	}
	
	//> カウントアップ停止命令
	public void ClearTimeCount()
	{
		//> カウントがフリーの場合戻る
		if (mNowNum == -1) return;

		mNowNum		= -1;
		gameObject.SetActive(false);
	}

	//> 表示非表示
	public void SetView(bool flag)
	{
		GetComponent<Renderer>().enabled	= flag;
		EffectObj.GetComponent<Renderer>().enabled		= flag;
	}

	//> 数字変動演出
	private void PlayEffect()
	{
		if (isEffectPlay == false) return;

		mEffectTime += Time.deltaTime;

		// Effect progress runs from 0 to 1 over 0.5 s. At 0.25 s the overlay is scaled to 1.25 and
		// its alpha is 0.5.
		float scale = mEffectTime / EFFECT_TIME;
		if (scale >= 1f) scale = 1f;

		float v	= 1f + (scale * EFFECT_SCALE);
		
		Vector3 localScale = EffectObj.transform.localScale;
		localScale.x = v;
		localScale.y = v;
		EffectObj.transform.localScale = localScale;

		Color color = GetComponent<tk2dSprite>().color;
		// The overlay takes the main sprite's colour but overrides its alpha, so it fades from
		// opaque to invisible while the main digit keeps its 0.75 alpha.
		color.a		= 1f-scale;
		EffectObj.GetComponent<tk2dSprite>().color = color;

		if (mEffectTime >= EFFECT_TIME)
		{
			EffectObj.transform.localScale = new Vector3(1f,1f,1f);
			isEffectPlay = false;
			mEffectTime = 0f;
		}
	}
}
