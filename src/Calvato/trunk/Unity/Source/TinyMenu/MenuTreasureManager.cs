/*
 * Drives the treasure screen. It animates the rescued-cat count as falling cats, lets the player
 * open the box, and chains the reward popups. Open and OnDialogClose reset the counters, and
 * Update then drops cats until nekoDisplayNext have fallen. Each drop's tween callback raises
 * nekoNum, and NekoNumUpdate redraws the tables, digits and stacked cats, showing the open button
 * after 30. Pressing the button sends the request through menuTreasureNetworkManager, pausing the
 * drops meanwhile. On success the handler updates global user data and starts itemGet, whose
 * popups call back into OnDialogClose.
 */
using UnityEngine;

public class MenuTreasureManager : MonoBehaviour 
{
	//Inspector系変数
	public MenuManager Manager;
	public GameObject ContentsRoot;
	public GameObject ContentsDisable;
	
	public GameObject[] Nekos;
	public GameObject[] DropNekos;
	public UISprite[] NekoCounts;

	public UISprite Takarabako;
	
	public UISprite TableLeft;
	public GameObject TableLeftBoard;
	public UISprite TableRight;
	public GameObject TableRightBoard;
	
	public UIButton		TakarabakoOpenButton;
	public UIButton		TakarabakoCloseButton;
	public GameObject	Baloon;
	
	public MenuTreasureItemGet itemGet;
	public MenuCardCollectionPopup cardCollectionPopup;
	public MenuCardCollectionBonusPopup cardCollectionBonusPopup;
	public MenuTreasureCoinGetPopup coinGetPopup;
	
	public MenuContentsTweener ContentsPositionTweener;
	
	/// <summary>
	/// NEKO_MAX caps how many cats are animated and sets the table geometry, while the displayed
	/// number is scaled up to the real total.
	/// </summary>
	protected int NEKO_MAX = 100;
	protected int TABLE_WIDTH = 50;
	protected int TABLE_HEIGHT = 160;
	protected int TABLE_Y_MAX = 100;
	
	protected int nekoNum;
	protected int nekoDropNum;
	protected int nekoNextNum;
	protected int nekoDropCurrent;
	protected float nekoDropTime;
	
	/// <summary>
	/// The number of cats to animate: RescuedNum clamped to 999, then to NEKO_MAX.
	/// </summary>
	private int nekoDisplayNext;
	
	protected bool isPutTreasure; // たからばこを叩いたか？
	
	public bool IsCardCollectionBonus; //ボーナスが入ったか
	
	public MenuTreasureNetworkManager menuTreasureNetworkManager;
	
	//-- SE用
	public AudioClip SeOpen;
	public AudioClip SeDecided;
	public AudioClip SeFormback;
	
	protected void LeftIn()
	{
		ContentsPositionTweener.LeftToCenter();
	}
	
	protected void LeftOut()
	{
		ContentsPositionTweener.CenterToLeft();
	}
	
	/// <summary>
	/// Runs when the slide tween ends. The contents are hidden only after a slide out to the left,
	/// and the screen lock taken in Close is released here.
	/// </summary>
	public void OnFinishContentsPositionTweener()
	{
		if (ContentsPositionTweener.Direction == MenuContentsTweener.TweenDirection.CenterToLeft)
		{
			ContentsRoot.SetActive(false);
			
			ContentsDisable.SetActive(false);
		}
		
		Manager.ScreenUnlock();
	}
	
	void Start () 
	{
		// If the contents are already active when the scene starts, the screen sets itself up
		// without waiting for a caller to run Open.
		if( ContentsRoot.activeSelf == true ) 
		{
			Open();
		}
	}

	void Update () 
	{
		// Pauses the drops while the put request is in flight.
		if (isPutTreasure == true)
		{
			return;
		}
		
		// A drop starts only while fewer than nekoDisplayNext have started and fewer than five are
		// still falling. nekoNum rises only when a drop's tween ends, which is what limits the
		// cats in the air.
		if (nekoDropNum < nekoDisplayNext && (nekoDropNum - nekoNum) < 5)	// 5は峠
		{
			nekoDropTime -= Time.deltaTime;
			
			if (nekoDropTime <= 0)
			{
				// The interval shrinks as more cats are shown. For nekoDisplayNext 100 it is 0.01
				// + 0.04 − 0.04 = 0.01 seconds, and for 30 it is 0.01 + 0.04 − 0.012 = 0.038
				// seconds. Each expiry starts one drop.
				nekoDropTime =  0.01F +(0.04F-0.04F*nekoDisplayNext/100);
			}
			else
			{
				return;
			}
			
			// キャラ表示オン
			DropNekos[nekoDropCurrent].SetActive(true);
			
			// 落とす！
			DropNekos[nekoDropCurrent].GetComponent<TweenPosition>().ResetToBeginning();
			DropNekos[nekoDropCurrent].GetComponent<TweenPosition>().PlayForward();
			
			// インクリメント
			nekoDropNum++;
			nekoDropCurrent++;
			// DropNekos is reused round robin, so a slot may be restarted while its earlier cat is
			// still falling.
			if (nekoDropCurrent >= DropNekos.Length)
			{
				nekoDropCurrent = 0;
			}
		}

	}

	public void Open()
	{
		// Both collection popups call OnDialogClose on this component by method name when they
		// close.
		EventDelegate OnClose = new EventDelegate();
		OnClose.methodName = "OnDialogClose";
		OnClose.target = this;
		cardCollectionPopup.OnClose = OnClose;
		cardCollectionBonusPopup.OnClose = OnClose;
		
		ContentsDisable.SetActive(false);
		ContentsRoot.SetActive(true);
		
		// ネコ数取得
		nekoNum         = 0;
		nekoDropNum     = 0;
		// Clamped to 999 because the count shows at most three digits. For example, RescuedNum 250
		// gives nekoNextNum 250 and nekoDisplayNext 100.
		nekoNextNum     = Global.Instance.User.RescuedNum>999 ? 999 : Global.Instance.User.RescuedNum;
		nekoDisplayNext = nekoNextNum>NEKO_MAX ? NEKO_MAX : nekoNextNum;
		
		nekoDropCurrent = 0;
		
		NekoNumUpdate();
		
		// ネットワーク初期化
		menuTreasureNetworkManager.Init();
		
		LeftIn();
		
		TinyAudio.PlaySE(SeOpen);
		
	}
	
	public void Close()
	{
		Manager.ScreenLock();
		
		LeftOut();
		
	}
	
	public void OnBackButton()
	{
		Manager.PreviousMenuOpen();
		
		TinyAudio.PlaySE(SeFormback);
	}
	
	// たからばこを叩いてごらん。
	public void OnTakarabakoOpenButton()
	{
		// Swaps to the closed-box button at once so the box cannot be pressed again during the
		// request. The failure paths swap the buttons back.
		TakarabakoOpenButton.gameObject.SetActive(false);
		TakarabakoCloseButton.gameObject.SetActive(true);
		
		ContentsDisable.SetActive(true);
		NetworkPutTreasure();
		
		TinyAudio.PlaySE(SeDecided);
	}
	
	public void OnDialogClose()
	{
		// If the result popup closes after a page was completed, the bonus popup opens first.
		// Because the bonus popup shares this callback, its own close then lands in the else
		// branch.
		if( IsCardCollectionBonus == true )
		{
			int CompleteBonusPage = menuTreasureNetworkManager.ReturnCompletePage;
			
			cardCollectionBonusPopup.Open(CompleteBonusPage);
			
			IsCardCollectionBonus = false;
		}
		else
		{
			// ネコ数取得
			nekoNum         = 0;
			nekoDropNum     = 0;
			nekoNextNum     = Global.Instance.User.RescuedNum>999 ? 999 : Global.Instance.User.RescuedNum;
			// Unlike Open, this path also clamps a negative rescued count to 0.
			if (nekoNextNum < 0)
			{
				nekoNextNum = 0;
			}
			
			nekoDisplayNext = nekoNextNum>NEKO_MAX ? NEKO_MAX : nekoNextNum;
			nekoDropTime = 0;
			
			NekoNumUpdate();
			
			ContentsDisable.SetActive(false);
			
			ContentsRoot.SetActive(true);
		}
		
	}
	
	public void OnNekoDorpFinished()
	{
		// Called as each drop tween ends. nekoNum never passes nekoDisplayNext, so extra callbacks
		// leave it unchanged.
		if (nekoDisplayNext > nekoNum)
		{
			nekoNum++;
			NekoNumUpdate();
		}
	}
	public void OnNekoDorpFinished00()
	{
		// Each of these callbacks serves one DropNekos slot from 0 to 4, hiding its own cat before
		// counting it.
		DropNekos[0].SetActive(false);
		OnNekoDorpFinished();
	}
	public void OnNekoDorpFinished01()
	{
		DropNekos[1].SetActive(false);
		OnNekoDorpFinished();
	}
	public void OnNekoDorpFinished02()
	{
		DropNekos[2].SetActive(false);
		OnNekoDorpFinished();
	}
	public void OnNekoDorpFinished03()
	{
		DropNekos[3].SetActive(false);
		OnNekoDorpFinished();
	}
	public void OnNekoDorpFinished04()
	{
		DropNekos[4].SetActive(false);
		OnNekoDorpFinished();
	}
	
	protected void NekoNumUpdate()
	{
		int num = nekoNum;
		
		// While cats are still falling, or there are none, only the closed box shows. Once all
		// have landed, the open button appears only if at least 30 landed. With 1 to 29, the
		// buttons are left as they were.
		if (num < nekoDisplayNext || nekoDisplayNext == 0)
		{
			Baloon.SetActive(false);
			TakarabakoOpenButton.gameObject.SetActive(false);
			TakarabakoCloseButton.gameObject.SetActive(true);
		}
		else if (num >= 30)
		{
			// あけるボタンの表示
			Baloon.SetActive(true);
			Baloon.GetComponent<TweenPosition>().ResetToBeginning();
			Baloon.GetComponent<TweenPosition>().PlayForward();

			TakarabakoOpenButton.gameObject.SetActive(true);
			TakarabakoOpenButton.GetComponent<TweenScale>().PlayForward();
	
			TakarabakoCloseButton.gameObject.SetActive(false);
		}
		
		// 台ののびしろ変更
		TableLeft.SetDimensions(TABLE_WIDTH, TABLE_HEIGHT - TABLE_Y_MAX * num / NEKO_MAX);
		TableRight.SetDimensions(TABLE_WIDTH, TABLE_HEIGHT - TABLE_Y_MAX + TABLE_Y_MAX * num / NEKO_MAX);
		
		// 台の帯の位置変更
		Vector3 localPosition = TableLeftBoard.transform.localPosition;
		localPosition.y = TABLE_HEIGHT - TABLE_Y_MAX * num / NEKO_MAX;
		TableLeftBoard.transform.localPosition = localPosition;
		
		localPosition = TableRightBoard.transform.localPosition;
		localPosition.y = TABLE_HEIGHT - TABLE_Y_MAX + TABLE_Y_MAX * num / NEKO_MAX;
		TableRightBoard.transform.localPosition = localPosition;
		
		// ネコ数表示
		int count;
		// The shown count rises with the drops and scales to the real total. For example,
		// nekoNextNum 250, nekoDisplayNext 100 and nekoNum 40 give floor(250 × 0.4) = 100.
		if (nekoDisplayNext == 0)
		{
			count = 0;
		}
		else if (nekoNum >= nekoDisplayNext)
		{
			count = nekoNextNum;
		}
		else
		{
			float rate = (float)nekoNum/(float)nekoDisplayNext;
			count = (int)Mathf.Floor(nekoNextNum*rate);
		}
		
		// Leading digits are hidden rather than drawn as zeros, so 7 shows one sprite and 123
		// shows three.
		if (count >= 100)
		{
			NekoCounts[2].spriteName = string.Format("treasure_num_{0}",count/100%10);
			NekoCounts[2].gameObject.SetActive(true);
		}
		else
		{
			NekoCounts[2].gameObject.SetActive(false);
		}
		
		if (count >= 10)
		{
			NekoCounts[1].spriteName = string.Format("treasure_num_{0}",count/10%10);
			NekoCounts[1].gameObject.SetActive(true);
		}
		else
		{
			NekoCounts[1].gameObject.SetActive(false);
		}
		
		NekoCounts[0].spriteName = string.Format("treasure_num_{0}",count%10);
		NekoCounts[0].gameObject.SetActive(true);
		
		// One stacked cat appears per full ten landed, so num 35 shows the first three Nekos. The
		// loop indexes ten entries of Nekos.
		int num2 = (num/10);
		for (int i = 0; i < 10; i++)
		{
			Nekos[i].SetActive((i+1 <= num2) ? true : false);
		}
	}
	
	protected void NetworkPutTreasure()
	{
		// Pauses the drops in Update. The success and failure handlers both clear this flag.
		isPutTreasure = true;
		
		// デリゲームの作成
		Debug.Log("NetworkPutTreasure");
		
		MenuNetworkBase.DelegateNetworkHandler delegateNetworkManagerSuccess = delegate(MenuNetworkBase manager) {
			
			ContentsDisable.SetActive(false);
			
			// A reward counts only when the status is 0 and an emission type was returned. In that
			// case the post counts, rescued count and coins all take the server's values.
			if (menuTreasureNetworkManager.ReturnStatus == 0 && menuTreasureNetworkManager.ReturnEmissionType > 0)
			{
				// 実績付与
				AchievementManager.UnlockAchievement(MasterAchievement.CLEAR_CONDITION.TREASURE_GET, 1);
				
				//データ更新
				Global.Instance.User.PostCount = menuTreasureNetworkManager.ReturnPostCount;		// お知らせ数
				Global.Instance.User.NewPostCount = menuTreasureNetworkManager.ReturnNewPostCount;		// お知らせ数
				Global.Instance.User.RescuedNum = menuTreasureNetworkManager.ReturnCatRescued;
				
				Global.Instance.User.Coin = menuTreasureNetworkManager.ReturnCatCoin;
				
				//カードコレクションに新規要素を追加
				for(int i = 0; Global.Instance.User.CardCollections.Details.Length > i; i++)
				{
					int cardid = Global.Instance.User.CardCollections.Details[i].MasterCardId;
										
					if(cardid == menuTreasureNetworkManager.ReturnEmissionCardId)
					{
						 Global.Instance.User.CardCollections.Details[i].IsNew = true;
						 Global.Instance.User.CardCollections.Details[i].IsOpen = false;
						
						 SingletonMonoBehaviour<SaveData>.Instance.IsCollectionCardNewEndFlag[cardid] = false;
						
						 break;
					}
				}
				
				// If the status bar exists in the scene, it receives the new coin and gem totals
				// by SendMessage.
				GameObject observer = GameObject.Find("StatusBar");
				if(observer != null)
				{
					MenuStatusBar.MessageOptionOnChangeStatus param = new MenuStatusBar.MessageOptionOnChangeStatus();
					param.coin = Global.Instance.User.Coin;
					param.tuna = Global.Instance.User.Gem;
					observer.SendMessage("OnChangeChangeStatus", param);
				}
				
				
				if ( menuTreasureNetworkManager.ReturnComplete > 0 )
					IsCardCollectionBonus = true;
				else
					IsCardCollectionBonus = false;
				
				// アイテムゲットに飛ばす
				if(menuTreasureNetworkManager.ReturnEmissionType == 1)//カード
				{
					itemGet.Open(1,menuTreasureNetworkManager.ReturnEmissionCardId,
								((menuTreasureNetworkManager.ReturnComplete == 0)? false : true), 
									menuTreasureNetworkManager.ReturnCompletePage);
				}
				else //ねこだま
				{
					itemGet.Open(2,menuTreasureNetworkManager.ReturnEmissionCatCoin,
								(menuTreasureNetworkManager.ReturnComplete == 0? false : true), 
									menuTreasureNetworkManager.ReturnCompletePage);

				}
			}
			else
			{
				// With a non-zero status or no emission, the open button returns so the player can
				// try again, and an error box shows the returned status.
				ContentsDisable.SetActive(false);
				
				ContentsRoot.SetActive(true);
							
				TakarabakoOpenButton.gameObject.SetActive(true);
				TakarabakoCloseButton.gameObject.SetActive(false);
							
				// メッセージボックスを表示
				Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, (int)menuTreasureNetworkManager.ReturnStatus);
			}
			
			isPutTreasure = false;
		};
		
		MenuNetworkBase.DelegateNetworkHandler delegateNetworkManagerFail = delegate(MenuNetworkBase manager) {
			
			ContentsDisable.SetActive(false);
			
			ContentsRoot.SetActive(true);
			
			TakarabakoOpenButton.gameObject.SetActive(true);
			TakarabakoCloseButton.gameObject.SetActive(false);
			
			Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, (int)menuTreasureNetworkManager.Status);
			isPutTreasure = false;
		};
		
		MenuNetworkBase.DelegateNetworkHandler delegateNetworkManagerMaintenance = delegate(MenuNetworkBase manager) { Manager.NetworkConnectionMaintenanceHandler(); };

		MenuNetworkBase.DelegateNetworkHandler delegateNetworkManagerVersionDifference = delegate(MenuNetworkBase manager) { Manager.NetworkConnectionVersionDifferenceHandler(); };

		menuTreasureNetworkManager.Connect(delegateNetworkManagerSuccess, delegateNetworkManagerFail, delegateNetworkManagerMaintenance, delegateNetworkManagerVersionDifference);
	}
	
	// そのたキャリア関数
	
	protected bool isNetworkConnect()
	{
		return isPutTreasure;
	}
}
