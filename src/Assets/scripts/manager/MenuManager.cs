/*
 * Runs the menu scene. At start it plays the menu music, does any pending Facebook init and login,
 * then works through a queue of server requests chosen from the login manager's dirty flags,
 * rebuilding the queue after any error. When the queue is empty it may show the prologue, then
 * shows a queue of start-up dialogs one at a time, and then opens StartUpScene. NextMenuOpen moves
 * between menu panels, picking slide animations from the menu being left. StartGame sends a
 * play-start request and plays the foot-stamp transition, whose finish event loads the stage
 * scene. One shared message box serves errors, confirmations and version prompts.
 */
using Mitchiri;
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	/// <summary>
	/// One queued start-up dialog. Handler opens it, and the queue moves on only when every dialog
	/// in Targets reports closed, so the login bonus with its table needs both dialogs closed.
	/// </summary>
	public class StartUpDialogInfo
	{
		public System.Action Handler;
		public MenuBaseDialog[] Targets;
	}

	/// <summary>
	/// One queued start-up server request. Execute passes ResultHandlers to Handler, which is a
	/// NetworkLoginManager request method. The result callbacks change the flags on the head entry,
	/// and Start polls them every frame.
	/// </summary>
	public class ConnectionInfo
	{
		public bool IsDone;
		public bool IsError;
		/// <summary>
		/// When set, Start waits for the shared message box to close before it reads IsError.
		/// NetworkConnectionListErrorHandler sets it whenever it shows an error dialog.
		/// </summary>
		public bool IsInquiryWait;
		public System.Action<NetworkHandleHolder<NetworkLoginManager>> Handler;
		public NetworkHandleHolder<NetworkLoginManager> ResultHandlers;

		public ConnectionInfo( System.Action<NetworkHandleHolder<NetworkLoginManager>> function, NetworkHandleHolder<NetworkLoginManager> holder )
		{
			IsDone = false;
			IsError = false;
			IsInquiryWait = false;
			Handler = function;
			ResultHandlers = holder;
		}

		public void Execute()
		{
			Handler( ResultHandlers );
		}
	}

	[SerializeField]
	private MenuHomeManager HomeMenu = null;

	[SerializeField]
	private MenuMarshalingStageSelect MarshalingStageSelectMenu = null;

	[SerializeField]
	private MenuMarshalingItemSelect MarshalingItemSelectMenu = null;

	[SerializeField]
	private MenuCharaSelectManager CharacterSelectMenu = null;

	[SerializeField]
	private MenuCardItemListManager ItemCardListMenu = null;

	[SerializeField]
	private MenuCardCollectionManager CardCollectionMenu = null;

	[SerializeField]
	private MenuLoginBonusTableDialogManager dialogLoginBonusTable;

	[SerializeField]
	private MenuLoginBonusDialogManager dialogLoginBonus;

	[SerializeField]
	private MenuBaseDialog dialogReview;

	[SerializeField]
	private MenuBaseDialog dialogShare;

	[SerializeField]
	private MenuBaseDialog dialogWeeklyRankingResult;

	[SerializeField]
	private MenuBaseDialog dialogWeeklyRankingReward;

	[SerializeField]
	private MenuStatusBar StatusBar = null;

	[SerializeField]
	private MenuCockpitPanel CockpitPanel = null;

	[SerializeField]
	private MenuTreasureManager Treasure = null;

	[SerializeField]
	private MenuLaboratoryManager LaboratoryManager = null;

	[SerializeField]
	private TransitionFootStamp footStamp;

	[SerializeField]
	private ConnectingIndicator connectingIndicator;

	[SerializeField]
	private AudioClip BgmIntroPart;

	[SerializeField]
	private AudioClip BgmMainPart;

	[SerializeField]
	private MenuBaseDialog messageDialogBox;

	[SerializeField]
	private MenuBaseDialog dialogClearDailyMission;

	[SerializeField]
	private MenuPrologueManager dialogPrologue;

	[SerializeField]
	private MenuTutorialManager tutorialManager;

	[SerializeField]
	private MenuInformationManager dialogInformation;

	[SerializeField]
	private MenuRecoveryStaminaDialogManager dialogStaminaAttention;

	/// <summary>
	/// Read by NextMenuOpen as the menu being left, then overwritten at its end. It starts as None
	/// (set in Awake) so the first open takes the direct-open branch.
	/// </summary>
	private MenuId currentMenuId;

	/// <summary>
	/// Keeps one step of history. Going back overwrites it with the menu just left, so repeated
	/// PreviousMenuOpen calls switch between the same two menus.
	/// </summary>
	private MenuId previousMenuId;

	[SerializeField]
	private GameObject touchPanel;

	/// <summary>
	/// Status code stored by the DoPutGamePlay callbacks and read by DoStartGame after that
	/// coroutine finishes.
	/// </summary>
	private int resultPutGamePlay;

	private bool errorPutGamePlay;

	/// <summary>
	/// Menu opened by Start once every start-up request and dialog is done.
	/// </summary>
	public MenuId StartUpScene;

	/// <summary>
	/// Scene loaded by StageLoad. StartGame sets it before the transition plays.
	/// </summary>
	public TypeScenes LoadSceneName;

	private bool isDoneTutorial;

	/// <summary>
	/// Queue of start-up dialogs. Index 0 is the one being shown, and CreateStartUpDialogList
	/// replaces the whole list.
	/// </summary>
	public List<StartUpDialogInfo> StartUpDialogHandler;

	/// <summary>
	/// Queue of start-up requests. Index 0 is the request in flight, and every callback below
	/// writes to that entry.
	/// </summary>
	public List<ConnectionInfo> NetworkConnectionHandlers;

	public MenuId CurrentMenuId
	{
		get
		{
			return currentMenuId;
		}
	}

	public MenuId PreviousMenuId
	{
		get
		{
			return previousMenuId;
		}
	}

	public bool DoneTutorial
	{
		get
		{
			return isDoneTutorial;
		}
		set
		{
			isDoneTutorial = value;
		}
	}

	/// <summary>
	/// Both ids start at None so that the first NextMenuOpen(Home) takes the branch that opens the
	/// cockpit and home menu with no slide.
	/// </summary>
	private void Awake()
	{
		Debug.Log( Application.loadedLevelName );
		previousMenuId = MenuId.None;
		currentMenuId = MenuId.None;
		AdManager.InitWall( AdManager.WallType.Recommend );
	}

	/// <summary>
	/// Runs as a coroutine so it can wait across frames for Facebook callbacks, server replies and
	/// dialogs before it opens the first menu.
	/// </summary>
	private IEnumerator Start()
	{
		TinyAudio.PlayBGMWithIntro( BgmIntroPart, BgmMainPart, true, true );
		// Loading the stage is tied to the end of the foot-stamp animation; DoStartGame only plays
		// the animation.
		if ( footStamp != null )
		{
			footStamp.OnFinish += StageLoad;
		}
		CockpitPanel.Open();
		connectingIndicator.Play( ConnectingIndicator.Type.Normal );
		// The callback clears FBInit, so init runs only while the flag is still set. The loop
		// yields each frame until the callback fires.
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.FBInit ) )
		{
			bool fbinit_wait = true;
			SingletonMonoBehaviour<FacebookController>.Instance.FacebookInit( delegate
			{
				fbinit_wait = false;
				SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Remove( DirtyFlag.Flag.FBInit );
			} );
			while ( fbinit_wait )
			{
				yield return new WaitForEndOfFrame();
			}
		}
		// FBLogin is removed only when the login succeeds. On failure the SDK is re-initialised
		// and the flag stays, so a later run of Start tries again.
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.FBLogin ) )
		{
			bool fblogin_wait = true;
			SingletonMonoBehaviour<FacebookController>.Instance.FacebookLogin( delegate
			{
				fblogin_wait = false;
				if ( FB.IsLoggedIn )
				{
					SingletonMonoBehaviour<Global>.Instance.User.UserName = SingletonMonoBehaviour<FacebookController>.Instance.facebookMyNickname;
					SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Remove( DirtyFlag.Flag.FBLogin );
				}
				else
				{
					SingletonMonoBehaviour<FacebookController>.Instance.FacebookInit( null );
				}
			}, delegate
			{
			} );
			while ( fblogin_wait )
			{
				yield return new WaitForEndOfFrame();
			}
		}
		// Each pass runs the head request and waits for its IsDone. If an error dialog is up, it
		// also waits for that dialog to close. After an error the whole list is rebuilt from the
		// flags as they stand at that point; after a success the head entry is removed. The loop
		// ends only when the list is empty.
		CreateNetworkConnectionList();
		while ( NetworkConnectionHandlers.Count > 0 )
		{
			NetworkConnectionHandlers[0].Execute();
			while ( !NetworkConnectionHandlers[0].IsDone )
			{
				yield return new WaitForEndOfFrame();
			}
			if ( NetworkConnectionHandlers[0].IsInquiryWait )
			{
				while ( !messageDialogBox.IsClose() )
				{
					yield return new WaitForEndOfFrame();
				}
			}
			// Rebuilding also drops any requests still waiting. If the error set Relogin,
			// PostLogin becomes the new first entry.
			if ( NetworkConnectionHandlers[0].IsError )
			{
				CreateNetworkConnectionList();
			}
			else
			{
				NetworkConnectionHandlers.RemoveAt( 0 );
			}
		}
		// Back-key quit is allowed only from this point, and it is turned off again before any
		// scene load.
		connectingIndicator.Stop();
		BackKeyChecker.EnableQuit = true;
		// This check must run before NowLogined is cleared below, because CheckPrologueDialog
		// returns false without that flag.
		if ( CheckPrologueDialog() )
		{
			yield return StartCoroutine( OpenPrologueDialogCoroutine() );
		}
		// The first dialog is opened here. DoStartingHandler opens each later one only after the
		// entry before it has been removed. touchPanel stays active while the dialogs are shown.
		CreateStartUpDialogList();
		if ( StartUpDialogHandler.Count > 0 )
		{
			StartUpDialogHandler[0].Handler();
			touchPanel.SetActive( true );
			yield return StartCoroutine( DoStartingHandler() );
			touchPanel.SetActive( false );
			Debug.Log( "DoStartingHandler End." );
		}
		// Cleared so the prologue check fails on later runs until something sets the flag again.
		SingletonMonoBehaviour<Global>.Instance.User.NowLogined = false;
		NextMenuOpen( StartUpScene );
	}

	/// <summary>
	/// Success callback for every queued request; it marks the head entry done so the Start loop
	/// can remove it.
	/// </summary>
	private void EndCheckNetworkConnectionList()
	{
		NetworkConnectionHandlers[0].IsDone = true;
	}

	/// <summary>
	/// Error callback for every queued request. For code 9800 it adds the Relogin flag and marks an
	/// error with no dialog, so the rebuilt list starts with PostLogin. For any other code it shows
	/// a connection-error box with the code. Start then waits for that box to close, and the box's
	/// result delegate sets IsError whatever the answer, so the list is always rebuilt and retried.
	/// </summary>
	private void NetworkConnectionListErrorHandler( int response_code )
	{
		NetworkConnectionHandlers[0].IsDone = true;
		NetworkConnectionHandlers[0].IsInquiryWait = false;
		if ( response_code == 9800 )
		{
			SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Add( DirtyFlag.Flag.Relogin );
			NetworkConnectionHandlers[0].IsError = true;
			return;
		}
		// This is set before the method returns, so Start sees it in the same check that follows
		// IsDone.
		NetworkConnectionHandlers[0].IsInquiryWait = true;
		MessageBox( MasterErrorMessage.MessageId.ConnectionError, response_code, new MenuDialogMessageBoxHandler.DelegateResultHandler[1]
		{
			delegate( MenuDialogMessageBoxHandler.DialogResult result )
			{
				NetworkConnectionHandlers[0].IsError = true;
				NetworkConnectionHandlers[0].IsInquiryWait = false;
			}
		} );
		// Marks the one-off result delegate to be cleared when the shared box finishes closing, so
		// it does not stay attached for the box's next use.
		SetFlagMessageBoxClearHandlerOnClose();
	}

	/// <summary>
	/// Builds the start-up request list from the login manager's dirty flags in a fixed order:
	/// Relogin, Login, LoginBonus, UserData, CatList, StageList, ItemList, RankingFriend,
	/// DailyMission, WeekylyRanking and EventData. Each entry wires success to
	/// EndCheckNetworkConnectionList, errors to NetworkConnectionListErrorHandler with the request
	/// status, plus maintenance and version-difference handlers. If no flag is set the list is
	/// empty and the Start loop ends at once.
	/// </summary>
	private void CreateNetworkConnectionList()
	{
		// A new list replaces any entries still queued. For example, after a 9800 error on
		// GetStageList, the rebuild holds PostLogin followed by every flag that is still set.
		NetworkConnectionHandlers = new List<ConnectionInfo>();
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.Relogin ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.PostLogin, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.Login ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.AutoLogin, new NetworkHandleHolder<NetworkLoginManager>
			{
				Complete = delegate
				{
					Debug.Log( "Login Success" );
					EndCheckNetworkConnectionList();
				},
				Error = delegate( NetworkLoginManager manager )
				{
					Debug.Log( "Login Error" );
					NetworkConnectionListErrorHandler( manager.RequestStatus );
				},
				InquiryFacebookIdOverWrite = delegate( NetworkLoginManager manager )
				{
					// This branch marks nothing done itself. It asks the user through the shared
					// box, closes the box when answered, and starts a coroutine that writes the
					// answer to NetworkLoginManager once the box has fully closed.
					Debug.Log( "Inquiry Facebook Id OverWrite" );
					MenuDialogMessageBoxHandler script = messageDialogBox.gameObject.GetComponent<MenuDialogMessageBoxHandler>();
					MenuDialogMessageBoxHandler.DelegateResultHandler[] handlers = new MenuDialogMessageBoxHandler.DelegateResultHandler[1]
					{
						delegate( MenuDialogMessageBoxHandler.DialogResult result )
						{
							messageDialogBox.Close();
							// Started by name with a single argument: true only when the user
							// chose Yes.
							StartCoroutine( "WaitCloseMessageBoxForInquiryFacebookIdOverWrite", result == MenuDialogMessageBoxHandler.DialogResult.Yes );
							// Removes this delegate from the shared box so it cannot fire on the
							// box's next use.
							script.ClearEventHandler();
						}
					};
					MessageBox( MasterErrorMessage.MessageId.FacebookIdConfirm, manager.RequestStatus, handlers );
				},
				Maintenance = delegate
				{
					NetworkConnectionMaintenanceHandler();
				},
				Relogin = delegate
				{
					NetworkConnectionMaintenanceHandler();
				},
				VersionDifferent = delegate
				{
					NetworkConnectionVersionDifferenceHandler();
				}
			} ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.LoginBonus ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.PutLoginBonus, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.UserData ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetUserData, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.CatList ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetCatList, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.StageList ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetStageList, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.ItemList ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetItemList, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.RankingFriend ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetFriendRanking, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.DailyMission ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetDailyMission, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.WeekylyRanking ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetWeeklyRanking, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
		if ( SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Has( DirtyFlag.Flag.EventData ) )
		{
			NetworkConnectionHandlers.Add( new ConnectionInfo( SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetEventList, new NetworkHandleHolder<NetworkLoginManager>( delegate
			{
				EndCheckNetworkConnectionList();
			}, delegate( NetworkLoginManager manager )
			{
				NetworkConnectionListErrorHandler( manager.RequestStatus );
			}, delegate
			{
				NetworkConnectionMaintenanceHandler();
			}, delegate
			{
				NetworkConnectionVersionDifferenceHandler();
			} ) ) );
		}
	}

	/// <summary>
	/// Builds the start-up dialog queue in a fixed order: event information, information, login
	/// bonus, daily mission clear, weekly ranking result, weekly ranking reward, review and share.
	/// The first three depend on LoginData.IsBonusAvailable as read here. The login bonus handlers
	/// clear that flag when they open, but by then the list is already built.
	/// </summary>
	private void CreateStartUpDialogList()
	{
		StartUpDialogHandler = new List<StartUpDialogInfo>();
		if ( SingletonMonoBehaviour<Global>.Instance.User.LoginData.IsBonusAvailable && SingletonMonoBehaviour<Global>.Instance.EventData.eventList.Count > 0 )
		{
			StartUpDialogInfo item = new StartUpDialogInfo();
			item.Handler = EventInformationStartHander;
			item.Targets = new MenuBaseDialog[1]
			{
				dialogInformation
			};
			StartUpDialogHandler.Add( item );
		}
		if ( SingletonMonoBehaviour<Global>.Instance.User.LoginData.IsBonusAvailable )
		{
			StartUpDialogInfo item2 = new StartUpDialogInfo();
			item2.Handler = InformationStartHandler;
			item2.Targets = new MenuBaseDialog[1]
			{
				dialogInformation
			};
			StartUpDialogHandler.Add( item2 );
		}
		if ( SingletonMonoBehaviour<Global>.Instance.User.LoginData.IsBonusAvailable )
		{
			StartUpDialogInfo item3 = new StartUpDialogInfo();
			// When LoginRap is above 1, only the bonus dialog opens. Otherwise the table opens
			// first and both dialogs must close; for example, LoginRap 3 gives one target and
			// LoginRap 1 gives two.
			if ( SingletonMonoBehaviour<Global>.Instance.User.LoginData.LoginRap > 1 )
			{
				item3.Handler = LoginBonusWitoutTableStartHandler;
				item3.Targets = new MenuBaseDialog[1]
				{
					dialogLoginBonus
				};
			}
			else
			{
				item3.Handler = LoginBonusStartHandler;
				item3.Targets = new MenuBaseDialog[2]
				{
					dialogLoginBonusTable,
					dialogLoginBonus
				};
			}
			StartUpDialogHandler.Add( item3 );
		}
		// Fills the mission-clear dialog before it is queued. Type 1 shows the coin sprite and
		// type 3 shows goldtuna. Type 4 with item id 1 to 4 shows a two-digit item icon, so id 2
		// gives "message_icon_item02". Any other type or id logs and returns from the whole
		// method, so none of the later dialogs are queued and IsNowStageUnlocked is not cleared.
		if ( SingletonMonoBehaviour<Global>.Instance.DailyMissionClear.nowClearMission )
		{
			DailyMissionClearData dailyMissionClear = SingletonMonoBehaviour<Global>.Instance.DailyMissionClear;
			int insentiveItemType = dailyMissionClear.insentiveItemType;
			int insentiveItemId = dailyMissionClear.insentiveItemId;
			int insentiveNum = dailyMissionClear.insentiveNum;
			UISprite component = GameObjectUtil.FindChildObjectComponent<UISprite>( dialogClearDailyMission.gameObject, "SpriteMissionGet" );
			if ( component != null )
			{
				string spriteName = string.Empty;
				switch ( insentiveItemType )
				{
				case 1:
					spriteName = "item_coin_1";
					break;
				case 3:
					spriteName = "goldtuna";
					break;
				case 4:
					if ( insentiveItemId >= 1 && insentiveItemId <= 4 )
					{
						spriteName = "message_icon_item" + insentiveItemId.ToString( "D2" );
					}
					else
					{
						Debug.Log( "DailyMissionDialog Open Error. ItemId:" + insentiveItemId + " can not get." );
						return;
					}
					break;
				default:
					Debug.Log( "DailyMissionDialog Open Error. ItemType:" + insentiveItemType + " can not get." );
					return;
				}
				component.spriteName = spriteName;
			}
			GameObject gameObject = GameObjectUtil.FindChildObject( dialogClearDailyMission.gameObject, "LabelMissionGet" );
			if ( gameObject != null )
			{
				UILabel component2 = gameObject.GetComponent<UILabel>();
				if ( component2 != null )
				{
					// The prefix is added to whatever text the label holds now. The count is shown
					// only above 1, so a count of 3 with label "x" gives ":  3x", and a count of 1
					// gives ":  x".
					string text = component2.text;
					if ( insentiveNum > 1 )
					{
						component2.text = ":  " + insentiveNum + text;
					}
					else
					{
						component2.text = ":  " + text;
					}
				}
				dailyMissionClear.DeleteData();
			}
			StartUpDialogInfo startUpDialogInfo = new StartUpDialogInfo();
			startUpDialogInfo.Handler = DailyMissionClearStartHandler;
			startUpDialogInfo.Targets = new MenuBaseDialog[1]
			{
				dialogClearDailyMission
			};
			StartUpDialogHandler.Add( startUpDialogInfo );
		}
		if ( SingletonMonoBehaviour<Global>.Instance.Ranking.Weekly.Ranks != null && SingletonMonoBehaviour<Global>.Instance.Ranking.Weekly.Ranks.Length > 0 )
		{
			StartUpDialogInfo item4 = new StartUpDialogInfo();
			item4.Handler = WeeklyRankingResultStartHandler;
			item4.Targets = new MenuBaseDialog[1]
			{
				dialogWeeklyRankingResult
			};
			// Tells the dialog to refresh its ranking view while the list is being built, before
			// the dialog opens. DontRequireReceiver avoids an error if no component handles the
			// message.
			dialogWeeklyRankingResult.gameObject.SendMessage( "OnUpdateRanking", SendMessageOptions.DontRequireReceiver );
			StartUpDialogHandler.Add( item4 );
		}
		// Reward type 1 fills the coin label. Type 4 fills the item label and sets the icon from
		// the item id. Other types are ignored, and when a type repeats the last entry wins. The
		// dialog is queued only if at least one type 1 or type 4 reward was found.
		if ( SingletonMonoBehaviour<Global>.Instance.Ranking.WeeklyRankingReward != null && SingletonMonoBehaviour<Global>.Instance.Ranking.WeeklyRankingReward.Length > 0 )
		{
			GameObject gameObject2 = dialogWeeklyRankingReward.gameObject;
			bool flag = false;
			RankingData.WeeklyReward[] weeklyRankingReward = SingletonMonoBehaviour<Global>.Instance.Ranking.WeeklyRankingReward;
			foreach ( RankingData.WeeklyReward weeklyReward in weeklyRankingReward )
			{
				if ( weeklyReward.rewardType == 1 )
				{
					flag = true;
					UILabel uILabel = GameObjectUtil.FindChildObjectComponent<UILabel>( gameObject2, "CoinLabel" );
					uILabel.text = ":  " + weeklyReward.rewardNum;
				}
				else if ( weeklyReward.rewardType == 4 )
				{
					flag = true;
					UILabel uILabel2 = GameObjectUtil.FindChildObjectComponent<UILabel>( gameObject2, "ItemLabel" );
					uILabel2.text = ":  " + weeklyReward.rewardNum;
					UISprite uISprite = GameObjectUtil.FindChildObjectComponent<UISprite>( gameObject2, "ItemIcon" );
					uISprite.spriteName = "message_icon_item" + weeklyReward.rewardItemId.ToString( "D2" );
				}
			}
			if ( flag )
			{
				StartUpDialogInfo item5 = new StartUpDialogInfo();
				item5.Handler = WeeklyRankingRewardStartHandler;
				item5.Targets = new MenuBaseDialog[1]
				{
					dialogWeeklyRankingReward
				};
				StartUpDialogHandler.Add( item5 );
			}
		}
		// Called whether or not a reward dialog was queued, once the reward values have been
		// copied into the labels.
		SingletonMonoBehaviour<Global>.Instance.Ranking.InitializeWeeklyRankingReward();
		// Looks for the first level from 2 to 99 whose stage 1 is unlocked but not cleared, and
		// stops at the first level that is missing. The level before it, clamped to 1 to 100, goes
		// to the share handler; for example, a match at level 4 gives StageLevel 3. With no match,
		// neither review nor share is queued.
		if ( !SingletonMonoBehaviour<Global>.Instance.IsAppPass && SingletonMonoBehaviour<Global>.Instance.IsNowStageUnlocked )
		{
			bool flag2 = false;
			int num = 0;
			UserStageData stageInfo = SingletonMonoBehaviour<Global>.Instance.User.StageInfo;
			for ( int j = 2; j < 100; j++ )
			{
				UserStageData.Detail detail = stageInfo.FindByLevel( j );
				if ( detail == null )
				{
					break;
				}
				UserStageData.StageInfo stageInfo2 = detail.FindStageById( 1 );
				if ( stageInfo2 != null && stageInfo2.Unlock && !stageInfo2.Clear )
				{
					flag2 = true;
					num = Mathf.Clamp( j - 1, 1, 100 );
					break;
				}
			}
			if ( flag2 )
			{
				// Review is offered only until SaveData records that it is done, while share is
				// queued on every match.
				if ( !SingletonMonoBehaviour<SaveData>.Instance.IsReviewDone )
				{
					StartUpDialogInfo item6 = new StartUpDialogInfo();
					item6.Handler = ReviewDialogStartHandler;
					item6.Targets = new MenuBaseDialog[1]
					{
						dialogReview
					};

					StartUpDialogHandler.Add( item6 );
				}
				StartUpDialogInfo item7 = new StartUpDialogInfo();
				item7.Handler = ShareDialogStartHandler;
				item7.Targets = new MenuBaseDialog[1]
				{
					dialogShare
				};
				StartUpDialogHandler.Add( item7 );
				// The Facebook share button is shown only while the SDK reports a logged-in user.
				GameObject gameObject3 = GameObjectUtil.FindChildObject( dialogShare.gameObject, "ButtonFacebook" );
				if ( gameObject3 != null )
				{
					if ( FB.IsLoggedIn )
					{
						gameObject3.SetActive( true );
					}
					else
					{
						gameObject3.SetActive( false );
					}
				}
				MenuShareHandler component = dialogShare.GetComponent<MenuShareHandler>();
				if ( component != null )
				{
					component.StageLevel = num;
				}
			}
		}
		// Cleared so the review and share check runs only once for each stage unlock.
		SingletonMonoBehaviour<Global>.Instance.IsNowStageUnlocked = false;
	}

	/// <summary>
	/// Returns true only when the user has just logged in, level 1 exists, and none of stage ids 1
	/// to 6 on level 1 is cleared. A stage that is not found counts as not cleared.
	/// </summary>
	private bool CheckPrologueDialog()
	{
		if ( !SingletonMonoBehaviour<Global>.Instance.User.NowLogined )
		{
			return false;
		}
		UserStageData stageInfo = SingletonMonoBehaviour<Global>.Instance.User.StageInfo;
		UserStageData.Detail userStageData = stageInfo.FindByLevel( 1 );
		if ( stageInfo == null || userStageData == null )
		{
			return false;
		}
		for ( int i = 1; i <= 6; i++ )
		{
			UserStageData.StageInfo stageInfo2 = userStageData.FindStageById( i );
			if ( stageInfo2 != null && stageInfo2.Clear )
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Each frame it checks whether every target of the head entry is closed. If so, it removes
	/// that entry and calls the next entry's handler. Only the first handler is called outside this
	/// method, in Start.
	/// </summary>
	private IEnumerator DoStartingHandler()
	{
		while ( StartUpDialogHandler.Count > 0 )
		{
			bool is_close = true;
			MenuBaseDialog[] targets = StartUpDialogHandler[0].Targets;
			foreach ( MenuBaseDialog dialog in targets )
			{
				if ( !dialog.IsClose() )
				{
					is_close = false;
					break;
				}
			}
			if ( is_close )
			{
				StartUpDialogHandler.RemoveAt( 0 );
				if ( StartUpDialogHandler.Count != 0 )
				{
					StartUpDialogHandler[0].Handler();
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Used by Start to block until the prologue is no longer open, then sends the prologue KPI
	/// event. The public OpenPrologueDialog only opens it and does neither.
	/// </summary>
	private IEnumerator OpenPrologueDialogCoroutine()
	{
		dialogPrologue.gameObject.SetActive( true );
		dialogPrologue.Open();
		while ( dialogPrologue.IsNowOpen )
		{
			yield return null;
		}
		KPIController.SetEvent( KPIEvent.Prologue, 0 );
		yield return null;
	}

	public void OpenPrologueDialog()
	{
		dialogPrologue.gameObject.SetActive( true );
		dialogPrologue.Open();
	}

	/// <summary>
	/// The two information handlers differ only in the type they set; each one skips opening when
	/// no dialog is assigned.
	/// </summary>
	private void InformationStartHandler()
	{
		if ( dialogInformation != null )
		{
			dialogInformation.SetType( MenuInformationManager.Type.Informaiton, false );
			dialogInformation.Open();
		}
	}

	private void EventInformationStartHander()
	{
		if ( dialogInformation != null )
		{
			dialogInformation.SetType( MenuInformationManager.Type.Event, false );
			dialogInformation.Open();
		}
	}

	/// <summary>
	/// Clears the bonus flag as the dialog opens, so this start-up entry is not built again by a
	/// later CreateStartUpDialogList.
	/// </summary>
	private void LoginBonusStartHandler()
	{
		SingletonMonoBehaviour<Global>.Instance.User.LoginData.IsBonusAvailable = false;
		if ( dialogLoginBonusTable != null )
		{
			dialogLoginBonusTable.Open();
		}
	}

	private void LoginBonusWitoutTableStartHandler()
	{
		SingletonMonoBehaviour<Global>.Instance.User.LoginData.IsBonusAvailable = false;
		if ( dialogLoginBonus != null )
		{
			dialogLoginBonus.Open();
		}
	}

	private void ReviewDialogStartHandler()
	{
		dialogReview.Open();
	}

	private void ShareDialogStartHandler()
	{
		dialogShare.Open();
	}

	private void DailyMissionClearStartHandler()
	{
		dialogClearDailyMission.Open();
	}

	private void WeeklyRankingResultStartHandler()
	{
		dialogWeeklyRankingResult.Open();
	}

	private void WeeklyRankingRewardStartHandler()
	{
		dialogWeeklyRankingReward.Open();
	}

	private void PrologueStartHandler()
	{
		dialogPrologue.Open();
	}

	/// <summary>
	/// Loads LoadSceneName asynchronously with activation held back until progress reaches 0.9, the
	/// point where Unity pauses loading while activation is disallowed. It then allows activation
	/// and waits for the load to finish. Audio, back-key quit and ads are stopped first, with a
	/// frame yielded between steps.
	/// </summary>
	private IEnumerator EndStage()
	{
		BackKeyChecker.EnableQuit = false;
		TinyAudio.StopBGM( 0f );
		TinyAudio.StopSE( 0f );
		yield return null;
		AdManager.AdDestroy();
		yield return null;
		float start = Time.realtimeSinceStartup;
		AsyncOperation async = Application.LoadLevelAsync( LoadSceneName.ToString() );
		async.allowSceneActivation = false;
		while ( async == null )
		{
			yield return null;
		}
		while ( !async.isDone && async.progress < 0.9f )
		{
			yield return new WaitForSeconds( 0f );
		}
		float end = Time.realtimeSinceStartup;
		async.allowSceneActivation = true;
		yield return async;
	}

	/// <summary>
	/// Runs when the foot-stamp transition finishes. It stops audio and ads, then loads the scene
	/// chosen in StartGame synchronously.
	/// </summary>
	private void StageLoad()
	{
		BackKeyChecker.EnableQuit = false;
		TinyAudio.StopBGM( 0f );
		TinyAudio.StopSE( 0f );
		AdManager.AdDestroy();
		Application.LoadLevel( LoadSceneName.ToString() );
	}

	public void GameStartRequest()
	{
		StartGame( TypeScenes.Stage01, true );
	}

	/// <summary>
	/// Sends the play-start request with the current game arguments and yields each frame until
	/// either callback fires. On success, each used item with a positive type value is logged to
	/// KPI. Both callbacks store the request status and whether it was an error.
	/// </summary>
	private IEnumerator DoPutGamePlay()
	{
		bool signal_put_game_play = false;
		MenuNetworkPutPlayStart script = GetComponent<MenuNetworkPutPlayStart>();
		script.PutPlayStart( SingletonMonoBehaviour<Global>.Instance.GameArgument.Level, SingletonMonoBehaviour<Global>.Instance.GameArgument.Stage, SingletonMonoBehaviour<Global>.Instance.GameArgument.CharacterId, SingletonMonoBehaviour<Global>.Instance.GameArgument.UseItem.ToArray(), delegate( MenuNetworkPutPlayStart sender )
		{
			signal_put_game_play = true;
			foreach ( MasterCardItem.TYPE item in SingletonMonoBehaviour<Global>.Instance.GameArgument.UseItem )
			{
				int num = ( int )item;
				if ( num > 0 )
				{
					KPIController.SetEventItem( KPIEvent.ItemUse, num, 0 );
				}
			}
			resultPutGamePlay = sender.RequestStatus;
			errorPutGamePlay = false;
		}, delegate( MenuNetworkPutPlayStart sender )
		{
			signal_put_game_play = true;
			resultPutGamePlay = sender.RequestStatus;
			errorPutGamePlay = true;
		} );
		while ( !signal_put_game_play )
		{
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Keeps sending the play-start request until it gets a final outcome. Code 9900 goes to
	/// maintenance and 9500 to the version-difference prompt, and both end the coroutine. For 9800
	/// it posts a relogin: if the relogin succeeds the loop retries, and if it fails the loop exits
	/// to the connection-error box. For example, 9800 followed by a successful relogin and then an
	/// accepted request ends in the foot-stamp transition.
	/// </summary>
	private IEnumerator DoStartGame()
	{
		bool signal_do_start_play = true;
		while ( signal_do_start_play )
		{
			yield return StartCoroutine( "DoPutGamePlay" );
			// Status codes are checked before the error flag, so these codes are handled the same
			// way from either callback.
			if ( resultPutGamePlay == 9900 )
			{
				NetworkConnectionMaintenanceHandler();
				yield break;
			}
			if ( resultPutGamePlay == 9500 )
			{
				NetworkConnectionVersionDifferenceHandler();
				yield break;
			}
			if ( resultPutGamePlay == 9800 )
			{
				bool request_relogin = true;
				SingletonMonoBehaviour<NetworkLoginManager>.Instance.PostLogin( new NetworkHandleHolder<NetworkLoginManager>( delegate
				{
					request_relogin = false;
				}, delegate
				{
					signal_do_start_play = false;
					request_relogin = false;
				}, delegate
				{
					NetworkConnectionMaintenanceHandler();
				}, delegate
				{
					NetworkConnectionVersionDifferenceHandler();
				} ) );
				// Waits for the relogin callback. signal_do_start_play decides whether the
				// continue below sends the request again.
				while ( request_relogin )
				{
					yield return new WaitForEndOfFrame();
				}
				continue;
			}
			if ( !errorPutGamePlay )
			{
				connectingIndicator.Stop();
				// Either branch takes one stamina point locally once the server has accepted the
				// play start.
				if ( SingletonMonoBehaviour<Global>.Instance.User.Stamina.IsMax() )
				{
					SingletonMonoBehaviour<Global>.Instance.User.Stamina.Value--;
				}
				else
				{
					SingletonMonoBehaviour<Global>.Instance.User.Stamina.Value--;
				}
				BackKeyChecker.EnableQuit = false;
				AdManager.AdDestroy();
				TinyAudio.StopBGM( 0.2f );
				// Only starts the transition; its OnFinish event, hooked up in Start, calls
				// StageLoad to change scene.
				footStamp.Play();
				yield break;
			}
			// Reached only on an error code not handled above. Execution falls through to the
			// connection-error box below.
			break;
		}
		connectingIndicator.Stop();
		MessageBox( MasterErrorMessage.MessageId.ConnectionError, resultPutGamePlay );
	}

	/// <summary>
	/// When check_stamina is set and stamina is exactly 0, it opens the stamina dialog and sends
	/// nothing. Otherwise it records the target scene and the selected character, sends KPI data,
	/// shows the connecting indicator and starts DoStartGame by name.
	/// </summary>
	public void StartGame( TypeScenes scene_type, bool check_stamina )
	{
		if ( check_stamina && SingletonMonoBehaviour<Global>.Instance.User.Stamina.Value == 0 )
		{
			dialogStaminaAttention.InitializeDialog( MenuRecoveryStaminaDialogManager.Type.shopforgem, MenuRecoveryStaminaDialogManager.From.gamestart, 5, 5 );
			dialogStaminaAttention.Open();
		}
		else
		{
			LoadSceneName = scene_type;
			SingletonMonoBehaviour<Global>.Instance.GameArgument.CharacterId = SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId;
			Debug.Log( SingletonMonoBehaviour<Global>.Instance.GameArgument.UseItem.Count );
			KPIHelper.Send();
			connectingIndicator.Play( ConnectingIndicator.Type.Normal );
			StartCoroutine( "DoStartGame" );
		}
	}

	/// <summary>
	/// Closes only the character select and card item list panels directly. Every other menu is
	/// closed by the transition code in NextMenuOpen.
	/// </summary>
	public void CurrentMenuClose()
	{
		switch ( currentMenuId )
		{
		case MenuId.CharacterSelect:
			CharacterSelectMenu.Close();
			break;
		case MenuId.CardItemList:
			ItemCardListMenu.Close();
			break;
		case MenuId.Home:
		case MenuId.CardLibrary:
		case MenuId.Treasure:
		case MenuId.Laboratory:
			break;
		}
	}

	/// <summary>
	/// Locks the screen, closes the current panel, then picks animations from the pair of old menu
	/// and target menu. currentMenuId still holds the old menu until the end of the method. For
	/// example, Home to MarshalingStageSelect hides the cockpit, slides stage select in from the
	/// right and slides home out to the left; going back reverses these moves. A pair with no
	/// branch only sets the status bar title and, for some targets, opens the panel.
	/// </summary>
	public void NextMenuOpen( MenuId id )
	{
		ScreenLock();
		CurrentMenuClose();
		switch ( id )
		{
		case MenuId.Home:
			StatusBar.OpenTitle( MenuStatusBar.TitleId.Home );
			CockpitPanel.SetNewMark();
			// Only true for the first call after Awake; it opens the cockpit and home menu with no
			// slide.
			if ( currentMenuId == MenuId.None )
			{
				CockpitPanel.Open();
				if ( HomeMenu != null )
				{
					HomeMenu.Open();
				}
			}
			if ( currentMenuId == MenuId.CharacterSelect )
			{
				CockpitPanel.Open();
				CockpitPanel.ButtonPanelIn();
				CharacterSelectMenu.Close();
				HomeMenu.LeftIn();
			}
			if ( currentMenuId == MenuId.MarshalingStageSelect )
			{
				CockpitPanel.Open();
				CockpitPanel.ButtonPanelIn();
				MarshalingStageSelectMenu.RightOut();
				HomeMenu.LeftIn();
			}
			if ( currentMenuId == MenuId.CardItemList )
			{
				CockpitPanel.Open();
				CockpitPanel.ButtonPanelIn();
				ItemCardListMenu.Close();
				HomeMenu.RightIn();
			}
			if ( currentMenuId == MenuId.CardLibrary )
			{
				CockpitPanel.Open();
				CockpitPanel.ButtonPanelIn();
				CardCollectionMenu.Close();
				HomeMenu.RightIn();
			}
			if ( currentMenuId == MenuId.Treasure )
			{
				CockpitPanel.Open();
				CockpitPanel.ButtonPanelIn();
				Treasure.Close();
				HomeMenu.RightIn();
			}
			if ( currentMenuId == MenuId.Laboratory )
			{
				CockpitPanel.Open();
				CockpitPanel.ButtonPanelIn();
				LaboratoryManager.Close();
				HomeMenu.RightIn();
			}
			break;
		case MenuId.MarshalingStageSelect:
			StatusBar.OpenTitle( MenuStatusBar.TitleId.Select );
			if ( currentMenuId == MenuId.CharacterSelect )
			{
				MarshalingStageSelectMenu.LeftIn();
			}
			if ( currentMenuId == MenuId.MarshalingItemSelect )
			{
				MarshalingItemSelectMenu.RightOut();
				MarshalingStageSelectMenu.LeftIn();
			}
			if ( currentMenuId == MenuId.Home )
			{
				CockpitPanel.ButtonPanelOut();
				CockpitPanel.Close();
				MarshalingStageSelectMenu.RightIn();
				HomeMenu.LeftOut();
			}
			break;
		case MenuId.MarshalingItemSelect:
			StatusBar.OpenTitle( MenuStatusBar.TitleId.Select );
			if ( currentMenuId == MenuId.MarshalingStageSelect )
			{
				CockpitPanel.Close();
				MarshalingStageSelectMenu.LeftOut();
				MarshalingItemSelectMenu.RightIn();
			}
			if ( currentMenuId == MenuId.Laboratory )
			{
				MarshalingItemSelectMenu.RightIn();
				LaboratoryManager.Close();
			}
			break;
		case MenuId.CharacterSelect:
			StatusBar.OpenTitle( MenuStatusBar.TitleId.Menu );
			if ( currentMenuId == MenuId.Home )
			{
				CockpitPanel.ButtonPanelOut();
				CockpitPanel.Close();
				HomeMenu.LeftOut();
			}
			if ( currentMenuId == MenuId.MarshalingStageSelect )
			{
				CockpitPanel.Close();
				MarshalingStageSelectMenu.LeftOut();
			}
			CharacterSelectMenu.Open();
			break;
		case MenuId.CardLibrary:
			StatusBar.OpenTitle( MenuStatusBar.TitleId.Menu );
			if ( currentMenuId == MenuId.Home )
			{
				CockpitPanel.ButtonPanelOut();
				CockpitPanel.Close();
				HomeMenu.RightOut();
			}
			CardCollectionMenu.Open();
			break;
		case MenuId.Treasure:
			StatusBar.OpenTitle( MenuStatusBar.TitleId.Menu );
			if ( currentMenuId == MenuId.Home )
			{
				CockpitPanel.ButtonPanelOut();
				CockpitPanel.Close();
				HomeMenu.RightOut();
			}
			Treasure.Open();
			break;
		case MenuId.CardItemList:
			StatusBar.OpenTitle( MenuStatusBar.TitleId.Menu );
			if ( currentMenuId == MenuId.Home )
			{
				CockpitPanel.ButtonPanelOut();
				CockpitPanel.Close();
				HomeMenu.RightOut();
			}
			ItemCardListMenu.Open();
			break;
		case MenuId.Laboratory:
			StatusBar.OpenTitle( MenuStatusBar.TitleId.LabLatory );
			if ( currentMenuId == MenuId.Home )
			{
				CockpitPanel.ButtonPanelOut();
				CockpitPanel.Close();
				HomeMenu.RightOut();
			}
			if ( currentMenuId == MenuId.MarshalingItemSelect )
			{
				MarshalingItemSelectMenu.RightOut();
			}
			LaboratoryManager.Open();
			break;
		}
		// Updated after the transitions because every branch above compares against the old id.
		previousMenuId = currentMenuId;
		currentMenuId = id;
	}

	/// <summary>
	/// Reopens the menu recorded as previous; for example, after Home then CharacterSelect, this
	/// returns to Home and records CharacterSelect as previous.
	/// </summary>
	public void PreviousMenuOpen()
	{
		if ( previousMenuId == MenuId.None )
		{
			Debug.LogError( "Back Menu Previous is None." );
		}
		else
		{
			NextMenuOpen( previousMenuId );
		}
	}

	/// <summary>
	/// The lock state is the touchPanel object's active state. NextMenuOpen always locks, and this
	/// class never calls ScreenUnlock itself.
	/// </summary>
	public void ScreenLock()
	{
		touchPanel.SetActive( true );
	}

	public void ScreenUnlock()
	{
		touchPanel.SetActive( false );
	}

	public void ConnectingIndicatorPlay()
	{
		connectingIndicator.Play( ConnectingIndicator.Type.Normal );
	}

	public void ConnectingIndicatorStop()
	{
		connectingIndicator.Stop();
	}

	/// <summary>
	/// Both overloads set up the shared box, add the optional result delegates (null by default)
	/// and open it. All callers share this one box and its handler component.
	/// </summary>
	public void MessageBox( string caption, string message, MenuDialogMessageBoxHandler.DialogButtons buttons, MenuDialogMessageBoxHandler.DelegateResultHandler[] handlers = null )
	{
		MenuDialogMessageBoxHandler component = messageDialogBox.GetComponent<MenuDialogMessageBoxHandler>();
		component.Prepare( caption, message, buttons );
		component.AddEventHandlers( handlers );
		messageDialogBox.Open();
	}

	public void MessageBox( MasterErrorMessage.MessageId id, int response_code = 0, MenuDialogMessageBoxHandler.DelegateResultHandler[] handlers = null )
	{
		MenuDialogMessageBoxHandler component = messageDialogBox.GetComponent<MenuDialogMessageBoxHandler>();
		component.Prepare( id, response_code );
		component.AddEventHandlers( handlers );
		messageDialogBox.Open();
	}

	public void SetFlagMessageBoxClearHandlerOnClose()
	{
		MenuDialogMessageBoxHandler component = messageDialogBox.GetComponent<MenuDialogMessageBoxHandler>();
		component.ClearHandlerOnCloseFinish();
	}

	/// <summary>
	/// Stops music and sound effects at once, then passes control to MaintenanceUtil.
	/// </summary>
	public void NetworkConnectionMaintenanceHandler()
	{
		TinyAudio.StopBGM( 0f );
		TinyAudio.StopSE( 0f );
		MaintenanceUtil.GoMaintenance();
	}

	/// <summary>
	/// The box's content and handlers come from VersionDifferentUtil; this method only opens the
	/// box after that setup.
	/// </summary>
	public void NetworkConnectionVersionDifferenceHandler()
	{
		MenuDialogMessageBoxHandler component = messageDialogBox.gameObject.GetComponent<MenuDialogMessageBoxHandler>();
		VersionDifferentUtil.SetGoVersionDifferentMessageBoxHandler( component );
		messageDialogBox.Open();
	}

	/// <summary>
	/// Returns false for numbers of 0 or below. When called from the options, any positive number
	/// opens the tutorial with no menu change. Otherwise it marks the tutorial done and accepts
	/// only 3, 4 and 5, which first move to CharacterSelect, Laboratory and Treasure. Any other
	/// number returns false, after DoneTutorial is already set.
	/// </summary>
	public bool OpenTutorial( int tutorialNum, bool fromOption )
	{
		if ( tutorialNum <= 0 )
		{
			return false;
		}
		if ( !fromOption )
		{
			DoneTutorial = true;
			switch ( tutorialNum )
			{
			case 3:
				NextMenuOpen( MenuId.CharacterSelect );
				break;
			case 4:
				NextMenuOpen( MenuId.Laboratory );
				break;
			case 5:
				NextMenuOpen( MenuId.Treasure );
				break;
			default:
				return false;
			}
		}
		tutorialManager.gameObject.SetActive( true );
		// The enum value equals tutorialNum, so 4 opens the tutorial type whose value is 4.
		MenuTutorialManager.TUTORIAL_TYPE tutorialType = ( MenuTutorialManager.TUTORIAL_TYPE )( tutorialNum - 1 + 1 );
		tutorialManager.Open( tutorialType );
		return true;
	}

	/// <summary>
	/// Waits until the shared box reports closed, then records the user's answer: true for Yes,
	/// false for any other choice.
	/// </summary>
	private IEnumerator WaitCloseMessageBoxForInquiryFacebookIdOverWrite( bool result )
	{
		while ( !messageDialogBox.IsClose() )
		{
			yield return null;
		}
		if ( result )
		{
			SingletonMonoBehaviour<NetworkLoginManager>.Instance.InquiryFacebookIdOverWrite = true;
		}
		else
		{
			SingletonMonoBehaviour<NetworkLoginManager>.Instance.InquiryFacebookIdOverWrite = false;
		}
	}
}
