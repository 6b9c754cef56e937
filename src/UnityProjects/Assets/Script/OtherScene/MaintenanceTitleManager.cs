/*
 * Runs a maintenance screen. On Start it shows the title background, plays the intro-then-loop BGM
 * and requests maintenance info; the reply sets the label to either the server's text or a fixed
 * notice that play is available. Update is a state machine: the start or go-title button sets
 * GameStart, Update then stops the indicator, destroys ads and plays the footstamp transition. The
 * transition's OnFinish sets LoadNextScene, and the next Update starts loading the Title scene
 * asynchronously. Reload requests are throttled to one per five minutes.
 */
using System;
using UnityEngine;

public class MaintenanceManager : MonoBehaviour {
	private enum State {
		FadeInCI,
		WaitCI,
		FadeOutCI,
		GetMaintenanceInfo,
		Maintenance,
		GameStart,
		GameStartTransitionWait,
		LoadNextScene,
		SceneEnd,
	}

	[SerializeField]
	private UISprite SpriteCI;
	/// <summary>
	/// White with alpha animated by the CI fade states; alpha starts at 0.
	/// </summary>
	private Color colorCI;

	[SerializeField]
	private TransitionFootStamp footStamp;

	[SerializeField]
	private ConnectingIndicator connectingIndicator;

	[SerializeField]
	private GameObject Background;
	[SerializeField]
	private GameObject RootTitle;
	[SerializeField]
	private GameObject RootCI;

	[SerializeField]
	private AudioClip BgmIntroPart;
	[SerializeField]
	private AudioClip BgmMainPart;
	[SerializeField]
	private AudioClip SeStartButton;

	[SerializeField]
	private Color SpaceSolidColor;

	[SerializeField]
    private GameObject touchMask;

	[SerializeField]
	private UILabel MaintenanceLabel;

	[SerializeField]
	private MenuBaseDialog messageDialogBox;
	[SerializeField]
	private MenuInformationManager DialogInformation;

    /// <summary>
    /// Earliest time another reload is allowed; Awake sets it five minutes ahead, so reload clicks
    /// in the first five minutes are ignored.
    /// </summary>
    private DateTime reloadCache_;
    
    /// <summary>
    /// Defaults to FadeInCI until Start switches to the maintenance state.
    /// </summary>
    State state;
    float progressTime;

    void Awake() {
		// Subscribed in Awake so the end of the footstamp transition moves to LoadNextScene.
		footStamp.OnFinish += () => {
			state = State.LoadNextScene;
		};
	
		RootTitle.SetActive(false);
		Background.SetActive(false);
	
		colorCI = new Color(1f, 1f, 1f, 0);
		UICamera.mainCamera.backgroundColor = Color.black;
        reloadCache_ = System.DateTime.Now.AddMinutes(5);
	}

    void Start() {
        ChangeStateMaintenance();
    }

    public void OnClickStartButton() {
        // Accepted only in Maintenance, so clicks after GameStart are ignored.
        if (state == State.Maintenance) {
            footStamp.Play();
            state = State.GameStart;
        }
    }
    
    void ChangeStateMaintenance() {
        progressTime = 0f;
        UICamera.mainCamera.backgroundColor = SpaceSolidColor;
        Background.SetActive(true);
        RootTitle.SetActive(true);
        RootCI.SetActive(false);
        TinyAudio.PlayBGMWithIntro(BgmIntroPart, BgmMainPart, true, true);
        // The request only starts here; state moves on to Maintenance without waiting for its
        // callbacks.
        state = State.GetMaintenanceInfo;

        RequestGetMaintenanceInfo();

        BackKeyChecker.EnableQuit = true;
        state = State.Maintenance;
    }

	void Update() {
		switch(state) {
		case State.FadeInCI:
			progressTime += Time.deltaTime;
			// Example: at 0.25 s alpha is 0.5, reaching 1 at 0.5 s.
			colorCI.a = Mathf.Clamp01(progressTime / 0.5f);
			SpriteCI.color = colorCI;
			if(progressTime > 0.5f) {
				progressTime = 0f;
				state = State.WaitCI;
			}
			break;

		case State.WaitCI:
			progressTime += Time.deltaTime;
			// Holds the fully shown CI for 1.5 s before fading out.
			if(progressTime > 1.5f) {
				progressTime = 0f;
				state = State.FadeOutCI;
			}
			break;

		case State.FadeOutCI:
			progressTime += Time.deltaTime;
			// Reverses the fade-in, from alpha 1 to 0 over 0.5 s, then enters maintenance.
			colorCI.a = 1f - Mathf.Clamp01(progressTime / 0.5f);
			SpriteCI.color = colorCI;
			if(progressTime > 0.5f) {
                ChangeStateMaintenance();
			}
			break;

        case State.GetMaintenanceInfo:
            break;

		case State.GameStart:
			connectingIndicator.Stop();
            AdManager.AdDestroy();
            footStamp.Play();
			state = State.GameStartTransitionWait;
			break;

		case State.GameStartTransitionWait:
			break;

		case State.LoadNextScene:
			// The state moves to SceneEnd at once so the load starts only once; SceneEnd has no
			// case, so Update then does nothing.
			Application.LoadLevelAsync("Title");
			state = State.SceneEnd;
			break;
		}
	}

    public void OnClickGoTitleButton() {
        // Unlike the start button, this sets GameStart from any state.
        state = State.GameStart;
    }

	public void OnClickInformationButton() {
		DialogInformation.SetType(MenuInformationManager.Type.Informaiton, false);
		DialogInformation.Open();
	}
	
    public void OnClickReloadButton() {
        // If Awake ran at time T, clicks before T plus five minutes do nothing, and each accepted
        // click pushes the limit five minutes past itself.
        if (DateTime.Now > reloadCache_) {
            reloadCache_ = System.DateTime.Now.AddMinutes(5);
            RequestGetMaintenanceInfo();
        }
    }
    
    public void ConnectingIndicatorPlay() {
        connectingIndicator.Play(ConnectingIndicator.Type.Normal);
        // The touch mask blocks input while a request is running.
        touchMask.SetActive(true);
    }

    public void ConnectingIndicatorStop() {
        connectingIndicator.Stop();
        touchMask.SetActive(false);
    }
    
    void RequestGetMaintenanceInfo() {
        ConnectingIndicatorPlay();
        SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetMaintenanceInfo(
            new NetworkHandleHolder<NetworkLoginManager>((manager) => { //Success
                ConnectingIndicatorStop();
                // The indicator is stopped before the label is updated.
                UpdateMaintenanceInfo();
            },
            (manager) => { //Failure
                ConnectingIndicatorStop();
                MessageBox(
                    MasterErrorMessage.MessageId.ConnectionError,
                    manager.RequestStatus);
            }));
    }
    
    void UpdateMaintenanceInfo() {
        if (SingletonMonoBehaviour<NetworkLoginManager>.Instance.IsNowMaintenance()) {
            // メンテタイム中なら文字列を動的に変更する
            MaintenanceLabel.text
                = SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetMaintenanceText();
        } else {
            // メンテタイムじゃない場合
            MaintenanceLabel.text = "現在メンテナンスは実施していません。ゲームをプレイできます。";
        }
        // Cleared once its text has been copied into the label.
        SingletonMonoBehaviour<NetworkLoginManager>.Instance.ClearMaintenanceInformation();
    }

    public void MessageBox(string caption, string message,
        MenuDialogMessageBoxHandler.DialogButtons buttons,
        MenuDialogMessageBoxHandler.DelegateResultHandler[] handlers = null) {
        // Both overloads get the handler component, prepare it, attach the handlers (which may be
        // null) and open the dialog.
        MenuDialogMessageBoxHandler dialog = messageDialogBox.GetComponent<MenuDialogMessageBoxHandler>();
        dialog.Prepare(caption, message, buttons);
        dialog.AddEventHandlers(handlers);
        messageDialogBox.Open();
    }
    public void MessageBox(MasterErrorMessage.MessageId id, int response_code,
        MenuDialogMessageBoxHandler.DelegateResultHandler[] handlers = null) {
        MenuDialogMessageBoxHandler dialog = messageDialogBox.GetComponent<MenuDialogMessageBoxHandler>();
        dialog.Prepare(id, response_code);
        dialog.AddEventHandlers(handlers);
        messageDialogBox.Open();
    }
}
