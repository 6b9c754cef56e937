/*
 * Builds and switches the two ranking tabs (friend and global) of the menu, fills the pinned
 * own-rank row, and opens the profile, friend and stamina-present dialogs from taps. Both tabs
 * read their rows from Global.Instance.Ranking: short lists get one instantiated row per entry
 * under a grid, long lists get a small pool of rows recycled by a wrap content that calls
 * OnInitializeItem. The active tab is stored in activeViewType, which OnInitializeItem reads to
 * choose its data, so SwitchView should run before a tab's rows are refreshed. Taps on a friend
 * row record that friend's Facebook id, which the later present confirmation sends to the server.
 */
using Network;
using System;
using UnityEngine;

public class MenuRankingManager : MonoBehaviour {
	/// <summary>
	/// Cap on presents per sendCount, used both to block sending and to compute the remaining count
	/// shown in the friend dialog.
	/// </summary>
	private const int NUM_ENABLE_SENDENERGY = 5;

	[Serializable]
	public class ViewDetail {
		public GameObject ScrollView;
		public UIGrid RootGrid;
		public UIWrapContent RootContent;
		public UILabel ButtonCaption;
	}

	public enum ViewType {
		Friend,
		Global,
	}

	[SerializeField]
	private GameObject DetailResource;
	[SerializeField]
	private GameObject FacebookLoginInviteResource;
	[SerializeField]
	private ViewDetail FriendViewDetail;
	[SerializeField]
	private ViewDetail GlobalViewDetail;
	[SerializeField]
	private UIDragScrollView ScrollViewBackground;
	[SerializeField]
	private MenuRankingItem fixedProfileItem;

	[SerializeField]
	private MenuProfileDialogManager profileDialog;
	[SerializeField]
	private MenuFriendDialogManager FriendDialog;
	[SerializeField]
	private MenuAskPresentStaminaDialogManager presentStaminaDialog;
	[SerializeField]
	private MenuBaseDialog sendStaminaDialog;

	/// <summary>
	/// Filled only in the eventFlag branch of SwitchView.
	/// </summary>
	private UIPanel FriendViewPanel;
	private UIPanel GlobalViewPanel;

	private bool eventFlag;
	private ViewType activeViewType;
	[SerializeField]
	private MenuManager Manager;

	/// <summary>
	/// Set only after the friend dialog opens for a known friend, and read by
	/// OnClickPresentStaminaButtonYes as the recipient.
	/// </summary>
	private string currentFriendFacebookId;

	//==========================================================================
	// Use this for initialization
	//==========================================================================
	void Start() {
		// Only the friend list is built here; the global list is built once the global tab fetches
		// its data.
		UpdateFriendRanking(); //フレンドランキングを更新する
		SwitchView(ViewType.Friend); //フレンドランキングをデフォルトで見せる
	}

	//==========================================================================
	// タブの表示情報を切り替える
	//==========================================================================
	public void SwitchView(ViewType type) {
		// Stored first because OnInitializeItem picks the friend or global category from this
		// value.
		activeViewType = type;

		RankingData.Detail worker = null;

		switch (type) {
			case ViewType.Friend:
				// When eventFlag is set, the panel clip is cut to a height of 300 and the scroll
				// view moved to y -270, paired with the background resize at the end of this
				// method.
				if (eventFlag == true) {
					FriendViewPanel = FriendViewDetail.ScrollView.GetComponent<UIPanel>();
					FriendViewPanel.clipOffset = Vector2.zero;
					FriendViewPanel.baseClipRegion = new Vector4(FriendViewPanel.baseClipRegion.x,
					                                             FriendViewPanel.baseClipRegion.y,
					                                             FriendViewPanel.baseClipRegion.z,
					                                             300f);
					FriendViewDetail.ScrollView.transform.localPosition = new Vector3(0f, -270f, 0f);
				}
				
				FriendViewDetail.ScrollView.SetActive(true);
				FriendViewDetail.ButtonCaption.color = Color.white;
				
				GlobalViewDetail.ScrollView.SetActive(false);
				GlobalViewDetail.ButtonCaption.color = Color.gray;
				
				// Points the background drag area at the visible tab so drags on empty space
				// scroll the right list.
				ScrollViewBackground.scrollView = FriendViewDetail.ScrollView.GetComponent<UIScrollView>();
				worker = Global.Instance.Ranking.Friend.MyRank;
				// The friend tab never shows the login prompt on the pinned row; the global tab
				// shows it only while not logged in to Facebook.
				fixedProfileItem.SetActiveRequireFacebookLogin(false);
				break;
			case ViewType.Global:
				if (eventFlag == true) {
					GlobalViewPanel = GlobalViewDetail.ScrollView.GetComponent<UIPanel>();
					GlobalViewPanel.clipOffset = Vector2.zero;
					GlobalViewPanel.baseClipRegion = new Vector4(GlobalViewPanel.baseClipRegion.x,
					                                             GlobalViewPanel.baseClipRegion.y,
					                                             GlobalViewPanel.baseClipRegion.z,
					                                             300f);
					GlobalViewDetail.ScrollView.transform.localPosition = new Vector3(0f, -270f, 0f);
				}
				
				FriendViewDetail.ScrollView.SetActive(false);
				FriendViewDetail.ButtonCaption.color = Color.gray;
				
				GlobalViewDetail.ScrollView.SetActive(true);
				GlobalViewDetail.ButtonCaption.color = Color.white;
				
				ScrollViewBackground.scrollView = GlobalViewDetail.ScrollView.GetComponent<UIScrollView>();
				worker = Global.Instance.Ranking.Global.MyRank;
				fixedProfileItem.SetActiveRequireFacebookLogin(!FB.IsLoggedIn);
				break;
		}
		
		// With no own-rank entry the pinned row keeps whatever values it had from before.
		if (worker != null) {
			fixedProfileItem.Rank = worker.Rank;
			fixedProfileItem.Score = worker.Score;
			fixedProfileItem.LeaderNekoId = worker.LeaderNekoId;
			fixedProfileItem.LeaderNekoLevel = worker.LeaderNekoLevel;
			fixedProfileItem.UserId = worker.UserId;
			fixedProfileItem.FacebookId = worker.FacebookId;
			// The name comes from the local user data, not from the ranking entry.
			fixedProfileItem.UserName = Global.Instance.User.UserName;
			fixedProfileItem.AvatorUrl = worker.UserAvatorUrl;
			if (string.IsNullOrEmpty(worker.UserAvatorUrl) == false) {
				fixedProfileItem.StartLoadAvatorImage();
			}

			// The profile dialog opened on a tap of one's own row uses the avatar of the tab last
			// shown.
			profileDialog.AvatorUrl = worker.UserAvatorUrl;
		}
		
		if (eventFlag == true) {
			ScrollViewBackground.scrollView.ResetPosition();
			
			ScrollViewBackground.gameObject.GetComponent<UISprite>().height = 335;
		}
		return;
	}

	//==========================================================================
	//
	//==========================================================================
	private void CreateRangkingItems(ViewDetail targetView, RankingData.Category category, bool profileEnabled) {
		// Long lists fill rows through this callback as the pool scrolls; both containers start
		// hidden and only the one chosen below is shown.
		targetView.RootContent.onInitializeItem = OnInitializeItem;
		targetView.RootContent.gameObject.SetActive(false);
		targetView.RootGrid.gameObject.SetActive(false);
		
		var createCount = category.Count;
		var createObject = targetView.RootGrid.transform;

		// Above 10 entries only 6 rows are made and recycled. Wrap indices run downward, so for 25
		// entries minIndex is -24 and maxIndex 0, and OnInitializeItem takes the absolute value to
		// get entries 0 to 24.
		if (category.Count > 10)
		{
			createObject = targetView.RootContent.transform;
			targetView.RootContent.minIndex = -(category.Count - 1);
			targetView.RootContent.maxIndex = 0;
			
			createCount = 6;
			
			// The pooled list must stay draggable even while its 6 rows fit in the panel,
			// otherwise the rest of the entries could not be reached.
			targetView.ScrollView.GetComponent<UIScrollView>().disableDragIfFits = false;
		} else {
			targetView.ScrollView.GetComponent<UIScrollView>().disableDragIfFits = true;
		}

		createObject.gameObject.SetActive(true);
		
		// In pooled mode this first pass fills rows 0 to 5 directly; later rows are filled by
		// OnInitializeItem as they scroll in.
		for (int i = 0; i < createCount; i++) {
			var rankingObject = Instantiate(DetailResource) as GameObject;
			rankingObject.SetActive(true);
			rankingObject.name = i.ToString();
			// Friend rows get an active collider so a tap can open the friend dialog; global rows
			// are built without one.
			rankingObject.collider.enabled = profileEnabled;
			rankingObject.transform.parent = createObject;
			rankingObject.transform.Identify();
			
			// 中身をいれる
			var dragScrollView = rankingObject.GetComponent<UIDragScrollView>();
			dragScrollView.scrollView = targetView.ScrollView.GetComponent<UIScrollView>();

			var ranker = category.GetRankerDetail(i);

			var rankingItem = rankingObject.GetComponent<MenuRankingItem>();
			rankingItem.Rank = ranker.Rank;
			rankingItem.Score = ranker.Score;
			rankingItem.LeaderNekoId = ranker.LeaderNekoId;
			rankingItem.LeaderNekoLevel = ranker.LeaderNekoLevel;
			rankingItem.UserId = ranker.UserId;
			rankingItem.FacebookId = ranker.FacebookId;
			rankingItem.UserName = ranker.UserName;
			rankingItem.AvatorUrl = ranker.UserAvatorUrl;

			// 設定されているならイメージを更新
			if (string.IsNullOrEmpty(ranker.UserAvatorUrl) == false) {
				rankingItem.StartLoadAvatorImage();
			}
		}

		// Both containers are laid out, though only one was shown and filled.
		targetView.RootContent.SortAlphabetically();
		targetView.RootGrid.Reposition();
	}

	//==========================================================================
	// 
	//==========================================================================
	public void UpdateGlobalRanking() {
		// Global rows are built without the tap collider, so they open no dialog.
		CreateRangkingItems(GlobalViewDetail, Global.Instance.Ranking.Global, false);
	}

	//==========================================================================
	// 
	//==========================================================================
	public void UpdateFriendRanking() {
		CreateRangkingItems(FriendViewDetail, Global.Instance.Ranking.Friend, true);
		
		Debug.Log("FB.IsLoggedIn == " + FB.IsLoggedIn);

		// 未ログインならFBログインの呼びかけパネルを追加(世界ランキングにも表示されない)
		if (FB.IsLoggedIn == false) {
			// Widens the wrap range by one slot for the invite panel; that index is at or past
			// Count, so OnInitializeItem leaves that row unchanged.
			FriendViewDetail.RootContent.minIndex -= 1;

			var invitePanel = Instantiate(FacebookLoginInviteResource) as GameObject;
			// Joins whichever container CreateRangkingItems showed: the grid for 10 or fewer
			// entries, else the wrap content.
			invitePanel.transform.parent = FriendViewDetail.RootGrid.gameObject.activeSelf ? FriendViewDetail.RootGrid.transform : FriendViewDetail.RootContent.transform;
			invitePanel.transform.Identify();
			invitePanel.SetActive(true);

			FriendViewDetail.RootContent.SortAlphabetically();
			FriendViewDetail.RootGrid.Reposition();
		}
	}

	//==========================================================================
	//
	//==========================================================================
	public void OnClickGlobalRankingButton() {
		//世界ランキングをリロードする必要があれば
		if (SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has(DirtyFlag.Flag.RankingGlobal) == true) {
			//マネージャにクリティカルセクションの開始を通知する
			Manager.ConnectingIndicatorPlay();
			// The screen stays locked until the success or error callback below unlocks it.
			Manager.ScreenLock();
			
			//世界ランキングを普通に取得
			SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetGlobalRanking(
				new NetworkHandleHolder<NetworkLoginManager>(
					//success
					(NetworkLoginManager manager) => {
						//notify to criticalsection finish
						Manager.ScreenUnlock();
						Manager.ConnectingIndicatorStop();
						
						//globalランキングを更新して表示を切り替える
						SwitchView(ViewType.Global);
						// The view is switched first so that activeViewType is Global when the
						// rebuilt wrap content asks OnInitializeItem for rows.
						UpdateGlobalRanking();
					}, 
					//error
					(NetworkLoginManager manager) => {
						//notify to criticalsection finish
						Manager.ScreenUnlock();
						Manager.ConnectingIndicatorStop();
		
						//メッセージボックスを表示
						Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus, null);

					}, 
					//maintenance
					(NetworkLoginManager manager) => {
						// The maintenance and version callbacks do not unlock the screen here and
						// leave that to the manager's handlers.
						Manager.NetworkConnectionMaintenanceHandler();
					}, 
					//versionError
					(NetworkLoginManager manager) => {
						Manager.NetworkConnectionVersionDifferenceHandler();
					}
				)
			);
		} else {
			// Without the dirty flag the tab shows rows already built, with no request.
			SwitchView(ViewType.Global);
		}
	}

	//==========================================================================
	//
	//==========================================================================
	public void OnClickFriendRankingButton() {
		SwitchView(ViewType.Friend);
	}
	
	//==========================================================================
	//
	//==========================================================================
	public void OnClickFriendRankingItem(GameObject go) {
		// The tapped row's MenuRankingItem supplies the ids used to tell one's own row from a
		// friend's.
		var rankingItem = go.GetComponent<MenuRankingItem>();
		Debug.Log(rankingItem.UserId);

		RankingData.Detail targetDetail = null;

		// Cleared first so a tap that opens no friend dialog leaves no stale recipient for the
		// present request.
		currentFriendFacebookId = null;

		if (FB.IsLoggedIn == true) {
			// When logged in, one's own row is found by Facebook id; as a guest it is found by the
			// game user id.
			if (FB.UserId == rankingItem.FacebookId) {
				// 自分のとき
				profileDialog.Open();
				return;
			}
			targetDetail = Global.Instance.Ranking.Friend.SearchByFacebookId(rankingItem.FacebookId);
		} else {
			if (SingletonMonoBehaviour<NetworkLoginManager>.Instance.UserId == rankingItem.UserId) {
				// 自分のとき
				profileDialog.Open();
				return;
			}
			// ゲストのとき
			targetDetail = Global.Instance.Ranking.Friend.SearchByUserId(rankingItem.UserId);
			if (targetDetail == null) {
				return;
			}
			// Rows of deleted users open nothing.
			if (targetDetail.UserType == (int)NetworkLoginManager.UserType.Deleted) {
				return;
			}
		}

		if (targetDetail != null) {
			FriendDialog.UserName = targetDetail.UserName;
			FriendDialog.AvatorImage = targetDetail.UserAvatorTexture;
			FriendDialog.NekoId = targetDetail.LeaderNekoId;
			FriendDialog.NekoLevel = targetDetail.LeaderNekoLevel;
			FriendDialog.NekoPower = targetDetail.LeaderNekoPower;
			FriendDialog.Ranking = targetDetail.Rank;
			FriendDialog.HighScore = targetDetail.Score;
			FriendDialog.AvatorUrl = targetDetail.UserAvatorUrl;

			// 今日贈与可能なユーザーかどうか判定
			bool canPresent = this.IsEnablePresentEnergy(targetDetail.FacebookId);
			
			FriendDialog.EnablePresentStamina = canPresent;
			// スタミナのプレゼントが何回送れるか表示する
			FriendDialog.RemainPresentNum = Mathf.Clamp(NUM_ENABLE_SENDENERGY - Global.Instance.Ranking.Stamina.sendCount, 0, NUM_ENABLE_SENDENERGY);
			
			FriendDialog.Open();
			
			currentFriendFacebookId = targetDetail.FacebookId;
		}
	}

	//==========================================================================
	//
	//==========================================================================
	public void OnClickFacebookInviteButton() {
		//FBログインボタンが押された時
		//すでに自動ログイン済み
		SingletonMonoBehaviour<FacebookController>.Instance.FacebookLogin(
			//成功
			() => {
				// The success callback checks login again, and re-initialises the Facebook layer
				// if login still did not take effect.
				if (FB.IsLoggedIn == true) {
					//シーンを読み込んでフレンドランキングをリロード
					SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Add(DirtyFlag.Flag.DataAll);
					
					// The Facebook nickname replaces the local name before the scene reloads, so
					// the pinned row shows it.
					Global.Instance.User.UserName = SingletonMonoBehaviour<FacebookController>.Instance.facebookMyNickname;
					
					//リザルトや育成からの戻りのマニフェスト
					BackKeyChecker.EnableQuit = false;
					
					// Reloading the scene rebuilds the whole menu, with every data kind marked
					// dirty for a fresh fetch.
					Application.LoadLevel("MainMenu");
				} else {
					SingletonMonoBehaviour<FacebookController>.Instance.FacebookInit(null);
				}
			},
			//失敗
			() => {
				
			}
		);
	}

	//==========================================================================
	// 
	//==========================================================================
	void OnInitializeItem(GameObject go, int wrapIndex, int realIndex) {
		Debug.Log(go + " : " + wrapIndex + " : " + realIndex);
		
		// Wrap indices are zero or negative here, since minIndex is below zero and maxIndex is 0,
		// so the absolute value is the entry index.
		var index = Mathf.Abs(realIndex);

		var Category = (activeViewType == ViewType.Friend ? Global.Instance.Ranking.Friend : Global.Instance.Ranking.Global);
		
		// Slots past the data, such as the extra slot added for the invite panel, are left as they
		// are.
		if (index >= Category.Count) {
			return;
		}
		
		var ranker = Category.GetRankerDetail(index);
		
		var rankingItem = go.GetComponent<MenuRankingItem>();
		// Rows without MenuRankingItem, such as the invite panel, are skipped.
		if (rankingItem == null) {
			return;
		}

		rankingItem.Rank = ranker.Rank;
		rankingItem.Score = ranker.Score;
		rankingItem.LeaderNekoId = ranker.LeaderNekoId;
		rankingItem.LeaderNekoLevel = ranker.LeaderNekoLevel;
		rankingItem.UserId = ranker.UserId;
		rankingItem.FacebookId = ranker.FacebookId;
		rankingItem.UserName = ranker.UserName;

		// 設定されているならイメージを更新
		rankingItem.AvatorUrl = ranker.UserAvatorUrl;
		// A cached texture is reused so recycled rows do not reload an image already fetched.
		if (ranker.UserAvatorTexture != null) {
			rankingItem.AvatorImage = ranker.UserAvatorTexture;
		} else if (string.IsNullOrEmpty(ranker.UserAvatorUrl) == false) {
			rankingItem.StartLoadAvatorImage();
		}
	}
	
	//==========================================================================
	// スタミナ贈与ボタン押下
	//==========================================================================
	public void OnClickPresentStaminaButton() {
		// Copies the friend's name and avatar from the open friend dialog before it closes.
		presentStaminaDialog.UserName = FriendDialog.UserName;
		presentStaminaDialog.AvatorUrl = FriendDialog.AvatorUrl;
		presentStaminaDialog.Open();
		
		FriendDialog.Close();
	}
	
	//==========================================================================
	//
	//==========================================================================
	public void OnClickPresentStaminaButtonYes() {
		var senderId = Global.Instance.User.UserName;
		// The default name or an empty one is replaced by a fixed fallback so the present always
		// carries a sender name.
		if (senderId == Global.Instance.User.DefaultName ||
		    string.IsNullOrEmpty(senderId)) {
			// 設定されていなかったら
			Debug.Log("name not defined.");
			senderId = "名無し";
		}

		Debug.Log("senderId:" + senderId);
		var friendId = new string[1];
		// The request takes an array of recipients; here it holds only the friend last opened.
		friendId[0] = currentFriendFacebookId;

		// The confirmation dialog is closed before the request, and the screen is locked until a
		// callback ends it.
		presentStaminaDialog.Close();

		//マネージャにクリティカルセクションの開始を通知する
		Manager.ConnectingIndicatorPlay();
		Manager.ScreenLock();

		//スタミナプレゼント実行
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.PutGiveEnergy(
			new NetworkHandleHolder<NetworkLoginManager>(
				//success
				(NetworkLoginManager manager) => {
					//notify to criticalsection finish
					Manager.ScreenUnlock();
					Manager.ConnectingIndicatorStop();
					
					sendStaminaDialog.Open();
				}, 
				//error
				(NetworkLoginManager manager) => {
					NetworkConnectionErrorOnPutGiveEnergy(manager);
				}, 
				//maintenance
				(NetworkLoginManager manager) => {
					Manager.NetworkConnectionMaintenanceHandler();
				}, 
				//versionError
				(NetworkLoginManager manager) => {
					Manager.NetworkConnectionVersionDifferenceHandler();
				},
				//forceUpdateError
				(NetworkLoginManager manager) => {
					// A forced-update reply is handled the same way as a version difference.
					Manager.NetworkConnectionVersionDifferenceHandler();
				}
			),
			senderId,
			friendId
		);
	}

	//==========================================================================
	// 
	//==========================================================================
	private void NetworkConnectionErrorOnPutGiveEnergy(NetworkLoginManager manager) {
		//notify to criticalsection finish
		Manager.ScreenUnlock();
		// Unlocks first so the message box below can be used.
		Manager.ConnectingIndicatorStop();

		var status = manager.RequestStatus;

		switch (manager.RequestStatus) {
			// Status 7200 maps to the present-limit message and 7201 to the already-sent message;
			// any other status shows the general connection error.
			case 7200:
				//スタミナプレゼント残数オーバー
				Manager.MessageBox(MasterErrorMessage.MessageId.PresentStaminaLimit, status, null);
				presentStaminaDialog.Close();
				break;
			case 7201:
				//スタミナプレゼント配信済み
				Manager.MessageBox(MasterErrorMessage.MessageId.PresentStaminaAlreadySend, status, null);
				presentStaminaDialog.Close();
				break;
			default:
				Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, status, null);
				break;
		}
	}
	
	//==========================================================================
	// スタミナプレゼント想定可能かどうかを判定する
	//==========================================================================
	private bool IsEnablePresentEnergy(string friendFacebookId) {
		// Checks run from cheapest to costliest: a missing id, then the count cap, then a scan of
		// ids already sent to.
		if (string.IsNullOrEmpty(friendFacebookId) == true) {
			// 引数が渡ってきてなかったらダメ
			return false;
		}
		// プレゼントが送信可能かをステータスから判定する
		if (Global.Instance.Ranking.Stamina.sendCount >= NUM_ENABLE_SENDENERGY) {
			// 送り過ぎた場合はfalse
			return false;
		}
		// A friend already in this list stays blocked even while the count is under the cap.
		foreach (var targetFacebookId in Global.Instance.Ranking.Stamina.sendFriendId) {
			if (friendFacebookId == targetFacebookId) {
				// 同じFacebookIDが送信済みリストにあったらダメ
				return false;
			}
		}
		return true;
	}
}
