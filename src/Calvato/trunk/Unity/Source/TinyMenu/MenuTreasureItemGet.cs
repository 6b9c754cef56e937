/*
 * Plays the treasure box opening sequence as a state machine driven by Update. Open stores the
 * reward and resets the scene objects, then sets TAKARABAKO_WAIT. From there the box slides into
 * place, shakes while a light grows, flashes white and shows its opened sprite and telop. After a
 * wait it opens the card popup or the coin popup on treasureManager and closes itself. Before
 * leaving, it restores the box so the next Open starts from the same state. OnTweenFinich finishes
 * the close by showing the screen's static box again.
 */
using UnityEngine;

/**
 * 宝箱画面　アイテムゲットアニメーションスクリプト
 */
public class MenuTreasureItemGet : MonoBehaviour {

	public GameObject ContentsRoot;
	public MenuTreasureManager treasureManager;
	
	public GameObject Background;
	public GameObject Whiteout;
	public GameObject Effect;
	public GameObject GetItem;
	public GameObject TakarabakoRoot;
	public GameObject Takarabako;
	public GameObject Light;
	
	public UISprite Telop;
	
	public GameObject TakarabakoOrg;
	public UISprite Item;
	public UILabel GetMessage;
	public UILabel HelpMessage;
	
	
	/// <summary>
	/// These durations are in seconds, because counter adds Time.deltaTime each frame. The full
	/// sequence takes 1 + 2 + 1 + 3 = 7 seconds before the result popup opens.
	/// </summary>
	protected float TAKARABAKO_MOVE_FRAME = 1f;	//st
	protected float TAKARABAKO_QUAKE_FRAME =2f;	//st
	protected float TAKARABAKO_OPEN_FRAME = 1f;	//st
	protected float GETITEM_FRAME = 3f;			//st
	
	/// <summary>
	/// BonusType 1 means a card and any other value means coins. BonusNum is the card id or the
	/// coin amount to match.
	/// </summary>
	protected int BonusType;
	protected int BonusNum;
	protected bool CompleteBonus;	// コンプリートしたか？
	protected int CompleteBonusPage;		// コンプリートしたあつめにゃんこのページ
	
	protected enum STATE
	{
		NONE,
		TAKARABAKO_WAIT,
		TAKARABAKO_QUAKE,
		TAKARABAKO_OPEN,
		GETITEM_WAIT,
		GETITEM
	}
	
	//-- SE用
	public AudioClip SeOpen;
	public AudioClip SeClose;
	
	protected STATE state;		// 状態
	protected float counter;	// 状態カウンタ
	protected Vector3 tmpVec;	// 一時計算用
	
	protected Vector3 orgPos;
	protected Vector3 orgLocalPos;
	protected Vector3 nextPos;
	
	protected bool isCardClick;

	void Start ()
	{
	}
	
	void Update ()
	{
		switch(state){
		case STATE.TAKARABAKO_WAIT:
			counter += Time.deltaTime;

			Vector3 vec = Vector3.zero;
			vec = orgLocalPos;
			float t;
			float d;
			// Applies a quadratic ease-in from orgLocalPos toward nextPos, scaling the offset by
			// counter² / MOVE². With MOVE at 1 second, at counter 0.5 the box has covered 0.25 of
			// the way. The final frame snaps to nextPos to remove any overshoot.
			t = counter*counter;
			d = TAKARABAKO_MOVE_FRAME * TAKARABAKO_MOVE_FRAME;
			vec.x += (nextPos.x-orgLocalPos.x) * t/d;
			vec.y += (nextPos.y-orgLocalPos.y) * t/d;

			Takarabako.transform.localPosition = vec;
			if(counter >= TAKARABAKO_MOVE_FRAME)
			{
				Takarabako.transform.localPosition = nextPos;
				counter = 0f;
				
				state = STATE.TAKARABAKO_QUAKE;
				Light.SetActive(true);
				Light.SetActive (false);
				Light.transform.localScale = Vector3.zero;
				
				TakarabakoRoot.GetComponent<TweenPosition>().enabled = true;

				TakarabakoRoot.GetComponent<TweenPosition>().PlayForward();
			}
			
			break;
		case STATE.TAKARABAKO_QUAKE:
			counter += Time.deltaTime;
			
			Vector3 light = Vector3.zero;
			// The light grows on x and y from 0 to 1.2 along the same squared curve. At counter 1
			// of 2 seconds its scale is 1.2 × 1/4 = 0.3.
			t = counter*counter;
			d = TAKARABAKO_QUAKE_FRAME * TAKARABAKO_QUAKE_FRAME;
			light.x = 1.2f * t/d;
			light.y = 1.2f * t/d;
			Light.transform.localScale = light;

			if(counter >= TAKARABAKO_QUAKE_FRAME)
			{
				// The whiteout starts fading in just as the shaking tween on TakarabakoRoot stops.
				Whiteout.SetActive(true);
				
				TakarabakoRoot.GetComponent<TweenPosition>().enabled = false;
				
				Whiteout.GetComponent<TweenAlpha>().PlayForward();
				state = STATE.TAKARABAKO_OPEN;
				counter = 0;
			}
			break;
		case STATE.TAKARABAKO_OPEN:
			counter += Time.deltaTime;
			
			if(counter >= TAKARABAKO_OPEN_FRAME)
			{
				// Switches to the opened-box and second light sprites, slides the telop in from
				// its start, and fades the whiteout back out.
				Light.GetComponent<UISprite>().spriteName = "effect_02";	
				Takarabako.transform.localPosition = nextPos;
				Takarabako.GetComponent<UISprite>().spriteName = "treasurebox_02";
				Takarabako.GetComponent<UISprite>().MakePixelPerfect();
				
				Telop.gameObject.SetActive(true);
				Telop.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
				Telop.gameObject.GetComponent<TweenPosition>().PlayForward();
				
				Whiteout.GetComponent<TweenAlpha>().PlayReverse();
				counter = 0;
				state = STATE.GETITEM_WAIT;
			}
			break;
		case STATE.GETITEM_WAIT:
			counter += Time.deltaTime;
			if(counter >= GETITEM_FRAME)
			{
				Whiteout.SetActive(false);
				Effect.SetActive(false);
				// Restores the world position captured in Open and the closed-box sprite. This
				// lets a later Open start from the same place.
				Takarabako.transform.position = orgPos;
				
				Takarabako.GetComponent<UISprite>().spriteName = "treasurebox_01";
				Takarabako.SetActive(false);
				
				Light.GetComponent<UISprite>().spriteName = "effect_01";
				counter = 0;
				
				state = STATE.GETITEM;
				
				isCardClick = true;
				
				// The manager reads this flag in OnDialogClose to decide whether the collection
				// bonus popup follows the result popup.
				treasureManager.IsCardCollectionBonus = CompleteBonus;
				
				if(BonusType == 1)
				{
					treasureManager.cardCollectionPopup.Open(BonusNum,false); 
				}
				else
				{
					treasureManager.coinGetPopup.Open(BonusNum); 
				}

				Close();
			}

			break;
		case STATE.GETITEM:
			break;
		}
	}
	
	public void Open(int bonusType, int bonusNum, bool completeBonus, int completeBonusPage)
	{
		BonusType = bonusType;
		BonusNum = bonusNum;
		CompleteBonus = completeBonus;
		CompleteBonusPage = completeBonusPage;
		
		ContentsRoot.SetActive(true);
		Background.SetActive(true);
		Whiteout.SetActive(false);
		Takarabako.SetActive(true);
		Effect.SetActive(true);
		GetItem.SetActive(false);
		
		TakarabakoOrg.SetActive(false);
		
		// The world and local positions are captured before any movement. Update interpolates from
		// the local one and restores the world one at the end.
		orgPos = Takarabako.transform.position;
		orgLocalPos = Takarabako.transform.localPosition;
		nextPos = new Vector3(15, -125, 0);	//適当
		Light.SetActive(false);
		
		Telop.spriteName = ((BonusType == 1)? "telop_cardget" : "telop_itemget" );
		Telop.MakePixelPerfect();
		
		Telop.gameObject.SetActive(false);

		counter = 0;
		
		Background  .GetComponent<TweenAlpha>().PlayForward();
		ContentsRoot.GetComponent<TweenScale>().PlayForward();
		
		TakarabakoRoot.GetComponent<TweenPosition>().enabled = false;
		
		isCardClick = false;
		
		// Setting this state starts the Update sequence. Until Open runs, state is NONE, which the
		// switch has no case for, so nothing moves.
		state = STATE.TAKARABAKO_WAIT;
		
		TinyAudio.PlaySE(SeOpen);
	}
	
	public void Close()
	{
		ContentsRoot.GetComponent<TweenScale>().PlayReverse();
		Background.GetComponent<TweenAlpha>().PlayReverse();
	}

	public void OnTweenFinich()
	{
		// Reverse means the closing tweens finished. The screen's static box comes back and the
		// animation root is hidden.
		if(Background.GetComponent<TweenAlpha>().direction == AnimationOrTween.Direction.Reverse )
		{
			TakarabakoOrg.SetActive(true);

			ContentsRoot.SetActive(false);
		}
	}
	
	public void OnButtonClickCard()
	{
		isCardClick = true;
		
		Close();
	}
	
	public void OnButtonClickOk()
	{
		Close();
	}

}
