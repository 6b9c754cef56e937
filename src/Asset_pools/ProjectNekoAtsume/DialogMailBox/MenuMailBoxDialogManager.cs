/*
 * Lists the player's mail and opens a chosen message. CreateMesssageItems rebuilds the grid from
 * the global message list, with one cloned row per message in list order; each row is tagged with
 * its message ID and given a frame that marks unread mail. Open enables the receive button only
 * when mail exists and keeps the scroll view hidden. OnOpenFinish then shows the scroll view, lays
 * out the grid and turns scrolling on only when the rows overflow the panel. Clicking a row loads
 * that message into the viewer. Unread mail is first marked read on the server, and the list
 * closes and the viewer opens only once that request succeeds.
 */
using UnityEngine;

public class MenuMailBoxDialogManager : MenuBaseDialog
{
	[SerializeField]
	private GameObject MessageItemNotification;
	[SerializeField]
	private UIGrid RootMessageGrid;
	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private GameObject scrollBar;
	[SerializeField]
	private GameObject labelNoMail;
	[SerializeField]
	private UISprite buttonItemRecieve;
	[SerializeField]
	private MenuMailViewManager dialogMailViewer;

	// 通信
	[SerializeField]
	private MenuManager		menuManager;
	[SerializeField]
	private MenuMarshalingItemSelect MarshalingItemSelectMenu;

	// 関数
	private void Start()
	{
	}

	// メッセージボックスのアイテムを生成
	public void CreateMesssageItems()
	{
		// すでに詰まっている子をぜんぶ殺す
		RootMessageGrid.transform.DestroyAllChildren();

		int i = 0;
		//--受信したのが古い順で表示される
		foreach( MessageData.Detail detail in SingletonMonoBehaviour <Global>.Instance.Message.Details ){
			GameObject tmp = (GameObject)Instantiate( MessageItemNotification );
			MenuMailBoxItem mailitem = tmp.GetComponent<MenuMailBoxItem>();
			mailitem.Subject = detail.Title;
			// Both branches show the icon sprite and hide the avatar; only mail that carries an
			// item has its icon chosen from the item's type and ID.
			if( detail.HasItem ){
				mailitem.SetIconActiveState( true );
				mailitem.SetAvatorActiveState( false );
				mailitem.SetIcon( detail.Item.Type, detail.Item.Id );
			}
			else{
				mailitem.SetIconActiveState( true );
				mailitem.SetAvatorActiveState( false );
			}
			mailitem.Id = detail.Id;
			if( detail.IsUnread ){
				mailitem.SetFrameTexture( "frame02" );
			}
			else{
				mailitem.SetFrameTexture( "dialog_board02_gray" );				
			}
			// The zero-padded index gives fixed-width names in list order; for example, the eighth
			// row becomes MessageItem_0007.
			tmp.name = "MessageItem_" + i.ToString("D4");
			tmp.transform.parent = RootMessageGrid.transform;
			tmp.transform.Identify();
			i++;
		}
	}

	public override void Open()
	{
		// With no messages, the button is grayed, its collider is disabled so it cannot be tapped,
		// and the no-mail label appears.
		if( SingletonMonoBehaviour<Global>.Instance.Message.Details.Count > 0 ){
			buttonItemRecieve.spriteName = "button_orange";
			buttonItemRecieve.collider.enabled = true;
			labelNoMail.SetActive( false );
		}
		else{
			buttonItemRecieve.spriteName = "button_gray";
			buttonItemRecieve.collider.enabled = false;
			labelNoMail.SetActive( true );
		}
		base.Open();

		// The scroll view and bar stay hidden during the open animation, and OnOpenFinish shows
		// them.
		scrollView.gameObject.SetActive(false);
		scrollView.enabled = true;
		scrollBar.SetActive( false );
	}

	public override void Close()
	{
		scrollView.gameObject.SetActive(false);
		scrollBar.SetActive( false );
		base.Close();
	}

	public override void OnOpenFinish()
	{
		base.OnOpenFinish();

		scrollBar.SetActive( true );
		scrollView.gameObject.SetActive(true);

		// Reposition lays out the rows before the overflow test reads the child count and the
		// panel size.
		this.RootMessageGrid.Reposition();
		scrollView.ResetPosition();
		
		// サイズを考慮しどうするか計算
		// Y軸方向に動くかどうかだけ考慮する
		float cell_width  = RootMessageGrid.cellHeight;
		float panel_width = scrollView.panel.height;

		// Scrolling is on only when the rows' total height exceeds the panel; for example, a panel
		// 400 high with cells 100 high scrolls from five rows onward.
		if( ( panel_width < cell_width * this.RootMessageGrid.transform.childCount ) )
		{
			scrollView.enabled = true;
		}
		else
		{
			scrollView.enabled = false;
		}
	}

    public void OnClickMailBoxItemOpenButton(GameObject go)
    {
        MenuMailBoxItem boxMessageItem = go.GetComponent<MenuMailBoxItem>();

        MessageData.Detail postdata = SingletonMonoBehaviour<Global>.Instance.Message.FindById(boxMessageItem.Id);
        // The viewer is loaded before any request, so it is ready whichever branch below opens it.
        this.dialogMailViewer.SetupPresentData(boxMessageItem.Id);
        if (postdata != null && postdata.IsUnread)
        {
            // The screen stays locked with the indicator running until a callback answers; the
            // maintenance and version branches leave the unlock to the menu manager's handlers.
            menuManager.ScreenLock();
            menuManager.ConnectingIndicatorPlay();
            //--既読チェックをして、表示
            SingletonMonoBehaviour<NetworkLoginManager>.Instance.PutPostRead(
                    // 成功
                    new NetworkHandleHolder<NetworkLoginManager>(
                        (NetworkLoginManager manager) =>
                        {
                            menuManager.ScreenUnlock();
                            menuManager.ConnectingIndicatorStop();
                            this.Close();
                            dialogMailViewer.Open();
                            // If the item select menu is the current menu, its items are rebuilt
                            // after a successful read.
                            if (menuManager.CurrentMenuId == MenuId.MarshalingItemSelect)
                            {
                                this.MarshalingItemSelectMenu.SetupItems();
                            }
                        },
                        // 失敗
                        (NetworkLoginManager manager) =>
                        {
                            menuManager.ScreenUnlock();
                            menuManager.ConnectingIndicatorStop();
                            menuManager.MessageBox(MasterErrorMessage.MessageId.ConnectionError,
                                                manager.RequestStatus);
                        },
                        // メンテナンス
                        (NetworkLoginManager manager) =>
                        {
                            menuManager.NetworkConnectionMaintenanceHandler();
                        },
                        // そのほか
                        (NetworkLoginManager manager) =>
                        {
                            menuManager.NetworkConnectionVersionDifferenceHandler();
                        }
                    ),
                    (ushort)postdata.PostType,
                    postdata.PostId
                );
        }
        else
        {
            // Mail that is already read, or an ID not found in the list, opens the viewer with no
            // network call.
            this.Close();
            dialogMailViewer.Open();
        }
    }
}
