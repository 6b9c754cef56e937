/*
 * Runs the options dialog, where four toggle groups switch BGM, SE, push notifications and the
 * Facebook login, and buttons open other dialogs or start server requests. Open copies the stored
 * settings and login state into the toggles. Start subscribes the change handlers, which write
 * each choice back into the global options or act on it at once. Each toggle uses index 1 for on
 * and 0 for off. Buttons that lead to another dialog open it and then close this one, and network
 * buttons lock the screen and show the connecting indicator until a handler runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// オプションダイアログ制御
/// </summary>
public class MenuOptionDialogManager : MenuBaseDialog
{


	[SerializeField]
	private AudioClip SeOK;

	public ToggleImageGroup GroupSE;
	public ToggleImageGroup GroupBGM;
	public ToggleImageGroup GroupPushNotification;
	public ToggleImageGroup GroupFacebook;

	public MenuBaseDialog DialogHowToPlay;
	public GameObject CampaignButton;

	public MenuBaseDialog DialogCampaignList;
	public MenuOptionLaw DialogLaw;

	public MenuBaseDialog DialogPurchaseItemInfo;
	public MenuInformationManager DialogInformation;
	public GameObject InformationButton;
	public MenuManager Manager;

	[SerializeField]
	private GameObject GoogleButton;
	[SerializeField]
	private UILabel GoogleLabel;

	/// <summary>
	/// Besides storing the flag, sets the BGM controller's volume to 0 or 1 and plays the OK sound
	/// in both cases.
	/// </summary>
	private void OnChangeValueEnableBGM(int value){
		Debug.Log(value);
        bool enable = value == 0 ? false : true;
        float volume = enable ? 1.0f : 0.0f;
        SingletonMonoBehaviour<Global>.Instance.Options.EnableBGM = enable;

		TinyAudioController bgm_controller = TinyAudio.GetController(TinyAudio.Type.BGM, "BGM");
		bgm_controller.volume = volume;

		TinyAudio.PlaySE (SeOK);
	}

	private void OnChangeValueEnableSE(int value){
		Debug.Log(value);
		bool enable = value == 0 ? false : true;
		float volume = enable ? 1.0f : 0.0f;
		SingletonMonoBehaviour<Global>.Instance.Options.EnableSE = enable;
		
		TinyAudioController se_controller = TinyAudio.GetController(TinyAudio.Type.SE, "SE");
		se_controller.volume = volume;

		// The OK sound plays only when SE is turned on, because turning it off has just set the SE
		// controller to volume 0.
		if(value != 0){
			TinyAudio.PlaySE (SeOK);
		}
	}

	private void OnChangeValueEnablePushNotification(int value){
		Debug.Log(value);
		bool enable = value == 0 ? false : true;
		SingletonMonoBehaviour<Global>.Instance.Options.EnablePushNotification = enable;
		TinyAudio.PlaySE (SeOK);
	}

    private void OnChangeValueEnableFacebook(int value)
    {
        // Toggle changes are ignored unless the dialog state is Open.
        if(this.State != MenuBaseDialog.DialogState.Open){
            return ;
        }

        TinyAudio.PlaySE(SeOK);
        if (value == 0)
        {
            // Switching off while logged in logs out, resets the user name and restarts from the
            // Title scene. The back key quit is disabled before the scene load.
            if (FB.IsLoggedIn)
            {
                SingletonMonoBehaviour<FacebookController>.Instance.FacebookLogout();

                //FBが非ログイン状態にならないのでリロード
                SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Add(Network.DirtyFlag.Flag.DataAll);

                SingletonMonoBehaviour<Global>.Instance.User.SetUserNameToDefault();
				BackKeyChecker.EnableQuit = false;
                Application.LoadLevel("Title");
            }else{
                // When not logged in, the toggle is set to index 1 without raising the event, so
                // this handler is not entered again.
                GroupFacebook.SetlectIndexNoEvent(1);
            }
        }
        if (value == 1)
        {
            // On login success the whole data set is marked dirty, the Facebook nickname becomes
            // the user name and MainMenu is reloaded. If FB still reports no login, Facebook is
            // initialized again.
            System.Action sucess_handler = () =>{
                if(FB.IsLoggedIn){
                    SingletonMonoBehaviour<NetworkLoginManager>.Instance.DirtyFlags.Add(Network.DirtyFlag.Flag.DataAll);
                    SingletonMonoBehaviour<Global>.Instance.User.UserName = SingletonMonoBehaviour<FacebookController>.Instance.facebookMyNickname;
					BackKeyChecker.EnableQuit = false;
                    Application.LoadLevel("MainMenu");
                }else{
                    SingletonMonoBehaviour<FacebookController>.Instance.FacebookInit(null);
                }
            };
            System.Action fail_handler = (() =>{});
            
            if (FB.IsLoggedIn == false)
            {
                SingletonMonoBehaviour<FacebookController>.Instance.FacebookLogin(sucess_handler, fail_handler);
            }

            // The toggle goes back to off without an event. It only shows the login after the
            // scene reload, when Open reads FB.IsLoggedIn again.
            GroupFacebook.SetlectIndexNoEvent(0);
        }
    }

	public void OnClickAchievementButton(){
		AchievementManager.ShowAchievements ();
		Close ();
	}

	public void OnClickInquiryButton() {  
		MenuInquiry.OpenInquieyMessage();
	}

	public void OnClickCampaign(){
		// The screen lock and indicator are released in the complete and error handlers.
		// Maintenance and version-difference cases are passed to the MenuManager.
		Manager.ScreenLock();
		Manager.ConnectingIndicatorPlay();

		SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetCampaignList(new NetworkHandleHolder<NetworkLoginManager>(
			complete: (NetworkLoginManager manager) =>{
				Manager.ScreenUnlock();
				Manager.ConnectingIndicatorStop();
				DialogCampaignList.Open();
                Close();
			},
			error: (NetworkLoginManager manager) =>{
				Manager.ScreenUnlock();
				Manager.ConnectingIndicatorStop();
				Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus);
			},
			maintenance: (NetworkLoginManager manager) =>{
				Manager.NetworkConnectionMaintenanceHandler();
			},
			versiondifference: (NetworkLoginManager manager) =>{
				Manager.NetworkConnectionVersionDifferenceHandler();
			}
		));
	}

	public void OnClickHowtoPlay(){
		DialogHowToPlay.Open ();
		Close ();
	}

	public void OnClickSettlement(){
		// The law dialog reopens this dialog when it closes, because this dialog is passed to it
		// as the previous dialog.
		DialogLaw.Url = OpenUrl.UrlSettlementPage;
		DialogLaw.SetType (MenuOptionLaw.Type.Settlement);
		DialogLaw.SetPrevDialog (this);
		DialogLaw.Open ();
		Close ();
	}

	public void OnClickTermOfUse(){
		DialogLaw.Url = OpenUrl.UrlTermOfUse;
		DialogLaw.SetType (MenuOptionLaw.Type.TermOfUse);
		DialogLaw.SetPrevDialog (this);
		DialogLaw.Open ();
		Close ();
	}

	public void OnClickCommercialTransaction(){
		DialogLaw.Url = OpenUrl.UrlCommercialTransaction;
		DialogLaw.SetType (MenuOptionLaw.Type.Commercial);
		DialogLaw.SetPrevDialog (this);
		DialogLaw.Open ();
		Close ();
	}

	public void OnClickPurchaseItemInfo(){
		Manager.ScreenLock();
		Manager.ConnectingIndicatorPlay();
		
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetPurchaseInfo(new NetworkHandleHolder<NetworkLoginManager>(
			complete: (NetworkLoginManager manager) =>{
				Manager.ScreenUnlock();
				Manager.ConnectingIndicatorStop();
                Close();
                // Both counts are filled by ref and written into the labels named PurchaseItemNum
                // and FreeItemNum under the info dialog before it opens.
                int PurchaseItemNum=0, FreeItemNum=0;
                SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetPurchaseInfoTunaNum(ref PurchaseItemNum,ref FreeItemNum);
                UILabel PurchaseItemLabel = GameObjectUtil.FindChildObjectComponent<UILabel>(DialogPurchaseItemInfo.gameObject,"PurchaseItemNum");
                PurchaseItemLabel.text = PurchaseItemNum.ToString();
                UILabel FreeItemLabel = GameObjectUtil.FindChildObjectComponent<UILabel>(DialogPurchaseItemInfo.gameObject,"FreeItemNum");
                FreeItemLabel.text = FreeItemNum.ToString();
				DialogPurchaseItemInfo.Open();
			},
			error: (NetworkLoginManager manager) =>{
				Manager.ScreenUnlock();
				Manager.ConnectingIndicatorStop();
				Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus);
			},
			maintenance: (NetworkLoginManager manager) =>{
				Manager.NetworkConnectionMaintenanceHandler();
			},
			versiondifference: (NetworkLoginManager manager) =>{
				Manager.NetworkConnectionVersionDifferenceHandler();
			}
		));
	}

	public void OnClickInformation(){
		DialogInformation.SetType(MenuInformationManager.Type.Informaiton, true);
		DialogInformation.Open();
		Close();
	}

	/// <summary>
	/// Runs as a coroutine from OnClickGooglePlus. It yields a single frame when IsNowSignIn is
	/// true, then unlocks the screen and closes.
	/// </summary>
	public System.Collections.IEnumerator SignInAchievement(){
		Manager.ConnectingIndicatorPlay();
		Manager.ScreenLock();
		AchievementManager.SignIn ();
		if (AchievementManager.IsNowSignIn() == true) {
			yield return null;
		}
		Manager.ConnectingIndicatorStop();
		Manager.ScreenUnlock();
		Close ();
	}

	public void OnClickGooglePlus() {
		if (AchievementManager.IsActive () == true) {
			AchievementManager.SingOut ();
			Close ();
		} else {
			// The coroutine is started by name, so this string has to match the method name.
			StartCoroutine ("SignInAchievement");
		}
	}

	public override void Open(){
		base.Open();
		GroupBGM.SelectIndex = SingletonMonoBehaviour<Global>.Instance.Options.EnableBGM ? 1 : 0;
		GroupSE.SelectIndex = SingletonMonoBehaviour<Global>.Instance.Options.EnableSE ? 1 : 0;
		GroupPushNotification.SelectIndex = SingletonMonoBehaviour<Global>.Instance.Options.EnablePushNotification ? 1 : 0;
		GroupFacebook.SelectIndex = FB.IsLoggedIn ? 1 : 0;

		CampaignButton.SetActive(true);
		InformationButton.SetActive (true);
		GoogleButton.SetActive (true);

		// With achievements inactive, the achievement button is hidden and the Google label reads
		// Sign In. Otherwise the button shows and the label reads Sign Out. GoogleButton was
		// activated just above, so both activeSelf checks pass.
		GameObject button_achievement = GameObjectUtil.FindChildObject (this.gameObject, "ButtonAchievement");
		if (button_achievement != null) {
			if (AchievementManager.IsActive() == false) {
				button_achievement.SetActive (false);
				if(GoogleButton.activeSelf == true){
					GoogleLabel.text = "Sign In";
				}
			} else {
				button_achievement.SetActive (true);
				if(GoogleButton.activeSelf == true){
					GoogleLabel.text = "Sign Out";
				}
			}
		}
	}
	
	void Start () {
		// Handlers are attached once here, while Open only sets the selections.
		GroupBGM.EventOnChangeValue += OnChangeValueEnableBGM;
		GroupSE.EventOnChangeValue += OnChangeValueEnableSE;
		GroupPushNotification.EventOnChangeValue += OnChangeValueEnablePushNotification;
		GroupFacebook.EventOnChangeValue += OnChangeValueEnableFacebook;
	}

}
