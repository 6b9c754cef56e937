/*
 * Dialog where the player enters a code for a campaign chosen in the list dialog, which fills the
 * name, present count, icon and id through the write-only properties before opening it.
 * OnCodeChanged copies the UIInput text into CodeWindow, and OnClickSendCode sends that text with
 * CampaignId while the screen is locked and the indicator runs. Success opens DialogOK and closes
 * this dialog. Statuses 7900, 7921 and 7922 put a master error text into DialogNG and open it. Any
 * other failure shows a connection-error box and leaves this dialog open.
 */
using UnityEngine;

public class MenuCampaignInputManager : MenuBaseDialog {

	[SerializeField]
	private UILabel CampainName;
	[SerializeField]
	private UILabel PresentNum;
	[SerializeField]
	private UISprite PresentItem;
	[SerializeField]
	private UILabel CodeWindow;
	[SerializeField]
	private UIInput CodeInput;
	[SerializeField]
	private MenuBaseDialog DialogOK;
	[SerializeField]
	private MenuBaseDialog DialogNG;

	[SerializeField]
	private MenuManager Manager;
	
	/// <summary>
	/// Set only through Id and sent with the code.
	/// </summary>
	uint CampaignId;

	void Start () {
	}
	
	public override void Open (){
		base.Open ();
		// Clears the code left over from a previous campaign.
		CodeInput.value = string.Empty;
	}
	
	public void OnClickSendCode () {
		// An empty code returns before locking the screen, so nothing is sent.
		if (string.IsNullOrEmpty(CodeWindow.text)) {
			return;
		}
		
		// Success and failure callbacks both unlock the screen and stop the indicator before
		// showing a result.
		Manager.ScreenLock();
		Manager.ConnectingIndicatorPlay();
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.PutCampaignCode(
			new NetworkHandleHolder<NetworkLoginManager>((manager) => { //Success
				Manager.ScreenUnlock();
				Manager.ConnectingIndicatorStop();
				DialogOK.Open ();
				Close ();
			},
			(manager) => { //Failure
				Manager.ScreenUnlock();
				Manager.ConnectingIndicatorStop();
				// Looked up fresh on each failure; it is used only by the three known statuses.
				UILabel ng_text = GameObjectUtil.FindChildObjectComponent<UILabel> (DialogNG.gameObject,"NGText");
				switch(manager.RequestStatus){
				case 7900: //キャンペーン期間外です
					MasterErrorMessage.Detail detail0 = SingletonMonoBehaviour<MasterData>.Instance.ErrorMessage.FindMessage(MasterErrorMessage.MessageId.CampaignOutOfTime);
					// When no master message is found, the label keeps whatever text it showed
					// before.
					if(detail0 != null) ng_text.text = detail0.Text;
					DialogNG.Open ();
					Close ();
					break;
				case 7921: //入力したコードが間違っています
					MasterErrorMessage.Detail detail = SingletonMonoBehaviour<MasterData>.Instance.ErrorMessage.FindMessage(MasterErrorMessage.MessageId.CampaignCodeWrong);
					if(detail != null) ng_text.text = detail.Text;
					DialogNG.Open ();
					Close ();
					break;
				case 7922: //ボーナスは一度だけのものです
					MasterErrorMessage.Detail detail2 = SingletonMonoBehaviour<MasterData>.Instance.ErrorMessage.FindMessage(MasterErrorMessage.MessageId.CampaignCodeOverlapped);
					if(detail2 != null) ng_text.text = detail2.Text;
					DialogNG.Open ();
					Close ();
					break;
				// Unknown statuses do not call Close, so the player can retry the code.
				default:
                    Manager.MessageBox(
                        MasterErrorMessage.MessageId.ConnectionError,
                        manager.RequestStatus);
					break;
				}

			},
			(manager) => { //MaintenanceFailure
				Manager.NetworkConnectionMaintenanceHandler();
			},
			(manager) => { //VersionFailure
				Manager.NetworkConnectionVersionDifferenceHandler();
			}),
			CampaignId, CodeWindow.text);
	}
	
	public void OnCodeChanged() {
		// CodeWindow, not CodeInput, is what gets sent, so this must run on every input change.
		CodeWindow.text = CodeInput.value;
	}
	
	public string Campain{set { CampainName.text = value; }}
	public int NumPresent{set { PresentNum.text = value.ToString (); }}
	/// <summary>
	/// Types not listed leave the previous sprite in place.
	/// </summary>
	public int PresentType{set { 
			switch(value){
			case (int)NetworkLoginManager.MasterCampaignItemType.Coin:
				PresentItem.spriteName = "item_coin_1";
				break;
			case (int)NetworkLoginManager.MasterCampaignItemType.Stamina:
				PresentItem.spriteName = "dialog_icon_stamina";
				break;
			case (int)NetworkLoginManager.MasterCampaignItemType.Btuna:
				PresentItem.spriteName = "goldtuna";
				break;
			}
		}
	}
	public uint Id{set { CampaignId = value; }}
	
}
