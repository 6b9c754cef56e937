/*
 * Runs the card collection screen, which shows six cards per page with page buttons, NEW marks and
 * the bonus text for completing the page. Open binds this component's OnPopupClose to the detail
 * popup, draws a first page and slides the contents in. When the slide-in finishes, GetCardList
 * fetches the list from the server, imports it into the global user data, recomputes pageMax and
 * redraws. Clicking a card marks it as seen in the save data before opening the detail popup.
 * ContentsDisable blocks input from Open until the list arrives, and again while a popup is shown.
 */
using UnityEngine;

public class MenuCardCollectionManager : MonoBehaviour {

	/// <summary>
	/// Slot count per page; card ids, page counts and the size of every per-slot UI array depend on
	/// this value.
	/// </summary>
	protected const int PAGE_CARD_NUM = 6;

	public MenuManager Manager;

	// state
	public GameObject contentsRoot;
	public GameObject[] card;
	public GameObject[] newIcons;
	public UITexture[] charaIcons;
	public UILabel[] charaNos;
	public UILabel pageNo;
	public UILabel prevLabel;
	public GameObject prevButton;
	public UILabel nextLabel;
	public GameObject nextButton;

	// popup
	public MenuCardCollectionPopup popup;

	// disable
	public GameObject ContentsDisable;

	// Tweener
	public MenuContentsTweener ContentsPositionTweener;

	// network
	public MenuCardCollectionNetworkManager menuCardCollectionNetworkManager;

	public AudioClip SeDecided;
	public AudioClip SeOpen;
	public AudioClip SeFormBack;

	protected int pageMax = 0;
	/// <summary>
	/// Zero-based page index; the labels and resource names add 1 to it.
	/// </summary>
	protected int pageCurrent = 0;


	[SerializeField]
	private UILabel completeBonusLabel_;

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}

	// open
	public void Open()
	{
		EventDelegate OnClose = new EventDelegate();
		OnClose.methodName = "OnPopupClose";
		OnClose.target = this;
		// The popup calls OnPopupClose by name through this delegate, so renaming that method
		// breaks the callback.
		popup.OnClose = OnClose;
		
		contentsRoot.SetActive(false);
		
		// pageMax starts at 10 and is recomputed from the card count only when the server returns
		// a non-empty list.
		pageMax = 10;
		pageCurrent = 0;
		
		// Keeps the cards unclickable until the server response handler or OnPopupClose turns this
		// off.
		ContentsDisable.SetActive(true);

		TinyAudio.PlaySE(SeOpen);

		// update page
		PageUpdate();

		// tween
		LeftIn();
	}

	public void Close()
	{
		// The lock is released in OnFinishContentsPositionTweener when the slide-out ends.
		Manager.ScreenLock();

		// tween
		LeftOut();
	}

	public void OnBackButtonClick()
	{
		TinyAudio.PlaySE(SeFormBack);
		// return menu
		Manager.PreviousMenuOpen();
	}

	public void OnPageNextButtonClick()
	{
		// Clamped at the last page, but the page is still redrawn when nothing changes.
		if( pageCurrent < pageMax - 1 )
		{
			pageCurrent ++;
		}
		PageUpdate();
	}

	public void OnPagePrevButtonClick()
	{
		if( pageCurrent > 0 )
		{
			pageCurrent --;
		}
		PageUpdate();
	}

	public void OnCardClick00()
	{
		ContentsDisable.SetActive(true);
		
		// Card ids are 1-based: on the second page (pageCurrent 1) slot 00 gives 1*6+1 = 7, and
		// slot 05 gives 12.
		int id = pageCurrent * PAGE_CARD_NUM + 1;
		Save( id );

		popup.Open( id, true );
	}

	public void OnCardClick01()
	{
		ContentsDisable.SetActive(true);
		
		int id = pageCurrent * PAGE_CARD_NUM + 2;
		Save( id );
		popup.Open( id, true );
	}

	public void OnCardClick02()
	{
		ContentsDisable.SetActive(true);
		
		int id = pageCurrent * PAGE_CARD_NUM + 3;
		Save( id );

		popup.Open( id, true );
	}

	public void OnCardClick03()
	{
		ContentsDisable.SetActive(true);
		
		int id = pageCurrent * PAGE_CARD_NUM + 4;
		Save( id );
		popup.Open( id, true );
	}

	public void OnCardClick04()
	{
		ContentsDisable.SetActive(true);
		
		int id = pageCurrent * PAGE_CARD_NUM + 5;
		Save( id );
		popup.Open( id, true );
	}

	public void OnCardClick05()
	{
		ContentsDisable.SetActive(true);
		
		int id = pageCurrent * PAGE_CARD_NUM + 6;
		Save( id );
		
		popup.Open( id, true );
	}

	/// <summary>
	/// no is the 1-based card id. The save flag array is indexed by no directly, while Details is
	/// indexed by no-1. The save and the NEW clear happen only on the first view.
	/// </summary>
	private void Save( int no )
	{
		//NewEndFlagを更新する
		if( SingletonMonoBehaviour<SaveData>.Instance.IsCollectionCardNewEndFlag[no] == false )
		{
			SingletonMonoBehaviour<SaveData>.Instance.IsCollectionCardNewEndFlag[no] = true;
			SingletonMonoBehaviour<SaveData>.Instance.Save();
			// もしNEWマークがあれば、Offにする.
			int index = no -1;
			Global.Instance.User.CardCollections.Details[index].IsNew = false;
		}
	}

	/// <summary>
	/// Redraws the page so a NEW mark cleared by Save disappears once the popup closes.
	/// </summary>
	public void OnPopupClose()
	{
		ContentsDisable.SetActive(false);
		PageUpdate();
	}

	// callback
	public void OnFinishContentsPositionTweener()
	{
		Manager.ScreenUnlock();

		// CenterToLeft means the screen is leaving, so it is hidden and the network manager is
		// disabled. LeftToCenter means it has arrived, so the list is requested.
		if( ContentsPositionTweener.Direction == MenuContentsTweener.TweenDirection.CenterToLeft )
		{
			contentsRoot.SetActive(false);
			ContentsDisable.SetActive(false);
			menuCardCollectionNetworkManager.gameObject.SetActive(false);
		}
		else if( ContentsPositionTweener.Direction == MenuContentsTweener.TweenDirection.LeftToCenter )
		{
			GetCardList();
		}
		else
		{
			return;
		}
	}

	// tween
	protected void LeftIn()
	{
		ContentsPositionTweener.LeftToCenter();
	}
	
	protected void LeftOut()
	{
		ContentsPositionTweener.CenterToLeft();
	}

	// page update
	protected void PageUpdate()
	{
		// Page text is 1-based, for example "1/10" on the first page with the initial pageMax.
		pageNo.text = string.Format( "{0}/{1}", pageCurrent + 1, pageMax );
		
		bool[] isOpen = new bool[PAGE_CARD_NUM];
		
		bool[] isNew = new bool[PAGE_CARD_NUM];
		
		for( int i = 0; i < PAGE_CARD_NUM; i++ )
		{
			// 現在のページ ＊　ページ数　＋　具体的にどれか( 0 - 5 ）
			int id = pageCurrent * PAGE_CARD_NUM + i;
			// Slots past the end of Details stay false in both arrays, so on a last partial page
			// those cards are hidden.
			if (id + 1 <= Global.Instance.User.CardCollections.Details.Length) {
			
				isOpen [i] = Global.Instance.User.CardCollections.Details [id].IsOpen;
				isNew [i] = Global.Instance.User.CardCollections.Details [id].IsNew;
			}
		}
		
		contentsRoot.SetActive(true);
		
		for( int i = 0; i < PAGE_CARD_NUM; i++ )
		{
			card[i].SetActive( isOpen[i] );
			newIcons[i].SetActive( isOpen[i] && isNew[i] );
			
			// The number label is written for every slot, including cards that are not open.
			charaNos[i].text = string.Format( "No.{0}", pageCurrent * PAGE_CARD_NUM + i+1 );
			
			if( isOpen[i] == true )
			{
				// The id is formatted to two digits, so card 7 loads collectioncard_icon_07.
				charaIcons[i].mainTexture = 
					Resources.Load( string.Format( "Collection/CatIcon_Face/collectioncard_icon_{0:00}", pageCurrent * PAGE_CARD_NUM + i + 1 ) ) as Texture2D;
			}
		}
		
		// Each arrow and its label are hidden on the first or last page, which matches the
		// clamping in the click handlers.
		prevLabel.gameObject.SetActive( pageCurrent > 0 );
		prevButton.gameObject.SetActive( pageCurrent > 0 );
		nextLabel.gameObject.SetActive( pageCurrent < pageMax - 1 );
		nextButton.gameObject.SetActive( pageCurrent < pageMax - 1 );
		
		
		// 完成化報酬テキストの更新.
		int ConverterPageNum             = pageCurrent + 1;
		string DescriptionBonus                   = null;
		MasterTreasureCompleteBonus.Detail PageCompleteBonus = new MasterTreasureCompleteBonus.Detail();
		PageCompleteBonus                              = 
			SingletonMonoBehaviour<MasterData> .Instance.treasureCompleteBonus.FindPage(ConverterPageNum);
		
		if( PageCompleteBonus != null ) {
			DescriptionBonus  = string.Format( "{0}×{1}がもらえるにゃ！",
			                                  PageCompleteBonus.bonusName,
			                                  PageCompleteBonus.bonusNum );
		}
		else
		{
			DescriptionBonus = "なにがもらえるかにゃ？";
		}
		
		completeBonusLabel_.text    = DescriptionBonus;
	}

	private void GetCardList()
	{
		Manager.ScreenLock();

		// network共通パラメータ初期化
		menuCardCollectionNetworkManager.Init();
		// NetworkManagerを有効にしないとコルーチンが実行できない為
		menuCardCollectionNetworkManager.gameObject.SetActive(true);


		MenuNetworkBase.DelegateNetworkHandler eventStatus200 = 
			delegate( MenuNetworkBase manager )
		{ 
			ContentsDisable.SetActive(false);
			Manager.ScreenUnlock();

			// A status of 0 is success; any other returned status shows a connection error dialog
			// that returns to the previous menu.
			if( menuCardCollectionNetworkManager.ReturnStatus == 0 )
			{
				NetworkHelper.GetCardList.CardListList[] cards = menuCardCollectionNetworkManager.ReturnCardList;
				
				if( cards != null && cards.Length > 0 )
				{
					Global.Instance.User.ImportCardCollections( cards );
					// Ceiling division of the card count by 6: 20 cards give 20/6 = 3 plus 1 for
					// the remainder 2, so 4 pages.
					pageMax = (Global.Instance.User.CardCollections.Details.Length / PAGE_CARD_NUM )
						+ ( Global.Instance.User.CardCollections.Details.Length % PAGE_CARD_NUM > 0 ? 1 : 0 );
				}
				
				PageUpdate();
				contentsRoot.SetActive(true);
			}
			else
			{
				Manager.MessageBox( 
					MasterErrorMessage.MessageId.ConnectionError,
					(int)menuCardCollectionNetworkManager.ReturnStatus,
					new MenuDialogMessageBoxHandler.DelegateResultHandler[]{ 
					delegate( MenuDialogMessageBoxHandler.DialogResult result )
					{
						// return
						Manager.PreviousMenuOpen();
					}
				});
				Manager.SetFlagMessageBoxClearHandlerOnClose();
			}
		};
		
		MenuNetworkBase.DelegateNetworkHandler eventNetworkError = 
			delegate( MenuNetworkBase manager )
		{ 
			Manager.ScreenUnlock();
			Manager.MessageBox( 
				MasterErrorMessage.MessageId.ConnectionError,
				menuCardCollectionNetworkManager.Status,
				new MenuDialogMessageBoxHandler.DelegateResultHandler[]{ 
				delegate( MenuDialogMessageBoxHandler.DialogResult result )
				{
						Manager.PreviousMenuOpen();
				}
			});
			Manager.SetFlagMessageBoxClearHandlerOnClose();
		};
		
		// メンテナンス
		MenuNetworkBase.DelegateNetworkHandler eventMaintenance = 
			delegate( MenuNetworkBase manager )
		{
			Manager.ScreenUnlock();
			Manager.NetworkConnectionMaintenanceHandler();
		};

		// バージョンアップ
		MenuNetworkBase.DelegateNetworkHandler eventVersionDifference = 
			delegate( MenuNetworkBase manager )
		{
			Manager.ScreenUnlock();
			Manager.NetworkConnectionVersionDifferenceHandler();
		};
		
		// Exactly one of the four handlers is expected to run, and each path releases the screen
		// lock taken above.
		menuCardCollectionNetworkManager.Connect( eventStatus200, eventNetworkError, eventMaintenance, eventVersionDifference );
	}
}
