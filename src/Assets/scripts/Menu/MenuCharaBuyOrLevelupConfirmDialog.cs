/*
 * Confirmation dialog for unlocking a character with coins or gems. Open shows the matching price
 * and icon, sets the frame size and layout for the skill or no-skill case, and fills the profile.
 * Yes sends an unlock request through the select manager's network manager with four callbacks.
 * With status 0, the success callback updates coin and gem, refreshes the status bar, marks the
 * character unlocked and opens the decided dialog. Any other result flags a network error on the
 * select manager. isOpenState, isCloseState and isNetworkConnect stop Yes and No while an
 * animation or request is in progress.
 */
using UnityEngine;
using static ZDatabase;

public class MenuCharaBuyOrLevelupConfirmDialog : MonoBehaviour
{
	public MenuCharaSelectManager	menuCharaSelectManager;

	public UISprite	Frame;
	
	//skill
	public GameObject SkillInfo;
	public UILabel skillName;
	public UILabel skillPrevNum;
	public UILabel skillAfterNum;

	public GameObject MessageAndButton;

	public UISprite		spriteTitle;
	public	UILabel		labelCaption;	// 購入確認一行目
	public	UILabel		labelCoinNum;	// キャットコインの数値
	public UISprite		imageCoin;		// キャットコインのスプライト（購入費用が猫なら表示）
	public UISprite		imageJem;		// キャットジェムのスプライト（購入費用が猫なら表示）
	public MenuCharaProfile	menuCharaProfile;	// キャラプロフィール
	public MenuCharaBuyDecidedDialog	menuCharaBuyDecidedDialog;	// 購入確定ダイアログ

	public MenuManager	menuManager;	// 二重通信防止用

	public	TweenAlpha		backgroundTween;// バック背景部分（黒系のスプライト）
	public	TweenAlpha		alphaTween;		// アルファトゥイーン（半透明黒）
	public	TweenScale		scaleTween;		// スケールトゥイーン（ウインドウ）

	protected	int		charaID;	//猫ID
	protected	bool	isNextDialog;	// 確定ダイアログが出たかどうか

	public	EventDelegate	OnClose;
	
	public AudioClip			SeDecided;
	public AudioClip			SeCancel;
	public AudioClip			SeOpen;
	public AudioClip			SeClose;


	protected bool isNetworkConnect = false;
	protected	bool	isGem;			// ジェムかどうか
	protected	bool	isOpenState;	// オープン中
	protected	bool	isCloseState;	// クローズ中


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	
	/// <summary>
	/// キャラ購入確認ウインドウを開く
	/// </summary>
	/// <param name="charaID">開く猫キャラID</param>
	public void Open(int charaID, bool isJem) {
		// Set before the tweens start; cleared only when the forward tween finishes, so buttons
		// are ignored until then.
		isOpenState = true;
		bool isSkill = false;

		//自身のオブジェクトを有効化
		gameObject.SetActive(true);
		this.charaID = charaID;
		this.isGem = isJem;
		//トゥイーンコンポーネントを有効化
		alphaTween.enabled = true;
		
		//フォワードアニメーションを再生する
		alphaTween.PlayForward();
		//スケールトゥイーンコンポーネントを有効化
		scaleTween.enabled = true;
		//フォワードアニメーションを再生する
		scaleTween.PlayForward();
		//スケールトゥイーンコンポーネントを有効化
		backgroundTween.enabled = true;
		//フォワードアニメーションを再生する
		backgroundTween.PlayForward();
		
		isNetworkConnect = false;

		//キャラクター図鑑用データを取得
		MasterData masterData = SingletonMonoBehaviour<MasterData>.Instance;
		MasterCharacter.Detail data = masterData.Characters.details[this.charaID];
		CharacterData.Detail UserData = SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(this.charaID);

		//1行目を表示
		string strCaption = ConstData.GetString(ConstData.CONST_STRING.CHARA_UNLOCK_CONFIRM);
		labelCaption.text = strCaption;


		// isJem chooses whether the gem price or the coin price is shown; the icons are switched
		// to match further down.
		if(isJem){
			labelCoinNum.text = data.price_jem.ToString();
		}else{
			labelCoinNum.text = data.price_coin.ToString();
		}

		//スキル情報の表示
		if(isSkill){

			// The skill layout uses a 680-high frame instead of 530 and moves the title, profile
			// and buttons to fit the skill panel.
			Frame.SetDimensions(570,680);
			Vector3 v = new Vector3(0.0f,280.0f,0.0f);
			spriteTitle.transform.localPosition = v;
			v.y = 290.0f;
			menuCharaProfile.transform.localPosition = v;
			v.y = -20.0f;
			SkillInfo.transform.localPosition = v;
			v.y = 190.0f;
			MessageAndButton.transform.localPosition = v;
			SkillInfo.gameObject.SetActive(true);
			skillName.text = data.skill.name;
			// Skill values are filled only for level 1 or above. Both numbers come from the same
			// param, except for unit "R", which formats the current level and the next one through
			// GetSuiyoseParamString and passes whether the skill ID is 2.
			if(UserData.Level > 0){
				float prevSkillParam = data.skill.param;
				float afterSkillParam = data.skill.param;
				if(data.skill.unit == "R"){
					skillPrevNum.text = MenuCharaSelectManager.GetSuiyoseParamString(UserData.Level, (data.skill.ID == 2));
					skillAfterNum.text = MenuCharaSelectManager.GetSuiyoseParamString(UserData.Level + 1, (data.skill.ID == 2));
				}else{
					skillPrevNum.text = string.Empty;
					skillAfterNum.text = string.Empty;
					// When the unit is "秒", both values get a leading "+".
					if(data.skill.unit == "秒"){
						skillPrevNum.text = "+";
						skillAfterNum.text = "+";
					}
					// INT skills truncate param × unitPer: 0.25 × 100 shows 25. Other skills print
					// the float product.
					if(data.skill.paramType == MasterCharacterSkill.PARAM_TYPE.INT){
						skillPrevNum.text += string.Format("{0}{1}", (int)(prevSkillParam * data.skill.unitPer), data.skill.unit);
						skillAfterNum.text += string.Format("{0}{1}", (int)(afterSkillParam * data.skill.unitPer), data.skill.unit);
					}else{
						skillPrevNum.text += string.Format("{0}{1}", prevSkillParam * data.skill.unitPer, data.skill.unit);
						skillAfterNum.text += string.Format("{0}{1}", afterSkillParam * data.skill.unitPer, data.skill.unit);
					}
				}
			}
		}else{
			Frame.SetDimensions(570,530);
			
			Vector3 v = new Vector3(0.0f,210.0f,0.0f);
			spriteTitle.transform.localPosition = v;
			v.y = 220.0f;
			menuCharaProfile.transform.localPosition = v;
			v.y = -20.0f;
			SkillInfo.transform.localPosition = v;
			v.y = 290.0f;
			MessageAndButton.transform.localPosition = v;
			SkillInfo.gameObject.SetActive(false);
		}
		//購入費用猫かジェムかを判断する
		imageCoin.enabled = !isJem;
		imageJem.enabled = isJem;

		menuCharaProfile.Set(this.charaID);

		//初期化
		isNetworkConnect = false;

		//SEを鳴らす
		TinyAudio.PlaySE(SeOpen);
	
	}

	/// <summary>
	/// はいボタンが押された時の処理
	/// </summary>
	public void OnButtonClickYes()
	{
		if(isOpenState){
			return;
		}
		if(isCloseState){
			return;
		}
		// A pending request blocks another Yes. The flag is set after ConnectPutCatUnlock, and
		// only the success and failure handlers clear it.
		if (isNetworkConnect) {
			return;
		}

		AdManager.HideBanner(AdManager.BannerType.Game);

		//ネットワークからのレスポンス成功処理
		MenuNetworkBase.DelegateNetworkHandler delegateHandler = (MenuNetworkBase  manager) => {
			
			isNetworkConnect = false;

			CharacterData.Detail UserData = SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(charaID);

			// Status 0 is success. The user's Coin and Gem are replaced with the values the server
			// returned.
			if(menuCharaSelectManager.CharaSelectNetworkManager.ReturnStatus == 0){
				AchievementManager.UnlockAchievement(MasterAchievement.CLEAR_CONDITION.CHARACTER_UNLOCK, charaID);
				KPIController.SetEvent(Mitchiri.KPIEvent.UnlockCharacter,charaID);
				SingletonMonoBehaviour<Global>.Instance.User.Coin = menuCharaSelectManager.CharaSelectNetworkManager.ReturnCatCoin;
				SingletonMonoBehaviour<Global>.Instance.User.Gem = menuCharaSelectManager.CharaSelectNetworkManager.ReturnGem;
				
				// ステータスバーを取得
				GameObject statusBar = GameObject.Find("StatusBar");
				
				// nullチェック
				if(statusBar != null) {
					
					// パラメータを生成
					MenuStatusBar.MessageOptionOnChangeStatus options = new MenuStatusBar.MessageOptionOnChangeStatus();
					
					// 現在のネコ缶を設定
					options.coin = SingletonMonoBehaviour<Global>.Instance.User.Coin;
					
					// 現在のネコかんを設定
					options.tuna = SingletonMonoBehaviour<Global>.Instance.User.Gem;
					
					// Sends the new coin and gem totals to the object named StatusBar; nothing is
					// sent if that object is not found.
					statusBar.SendMessage("OnChangeChangeStatus", options);
				}	

				// The local unlock flag is set only after the server reports success.
				UserData.Unlock = true;
				// 購入確定ダイアログを開く
				menuCharaBuyDecidedDialog.Open(charaID);
				// Marks that the decided dialog takes over, so this dialog's OnClose is skipped
				// when its close animation ends.
				isNextDialog = true;
			}
			else{
				Debug.Log("通信失敗");
				menuCharaSelectManager.IsNetworkError = true;
				menuCharaSelectManager.IsNetworkErrorGetResponse = true;
				isNextDialog = false;
			}
			
			// Both outcomes of the response close this dialog.
			Close();
			return;
		};

		//失敗
		MenuNetworkBase.DelegateNetworkHandler delegateFailure = (MenuNetworkBase  manager) => {
			isNetworkConnect = false;
			
			menuCharaSelectManager.IsNetworkError = true;
			// Unlike a non-zero status, which sets IsNetworkErrorGetResponse to true, this failure
			// sets it to false.
			menuCharaSelectManager.IsNetworkErrorGetResponse = false;
			isNextDialog = false;
			Close();
			return;

		};

		//メンテナンス中
		MenuNetworkBase.DelegateNetworkHandler delegateMaintenance = (MenuNetworkBase  manager) => {
			// Maintenance and version-mismatch responses go to menuManager; neither closes this
			// dialog.
			menuManager.NetworkConnectionMaintenanceHandler();
			return;
		};

		//バージョンが違う
		MenuNetworkBase.DelegateNetworkHandler delegateVersionFalse = (MenuNetworkBase  manager) => {
			menuManager.NetworkConnectionVersionDifferenceHandler();
			return;
		};

		//巣にいれる
		menuCharaSelectManager.CharaSelectNetworkManager.ConnectPutCatUnlock(charaID, delegateHandler, delegateFailure, delegateMaintenance, delegateVersionFalse);
		isNetworkConnect = true;

		//決定を鳴らす
		TinyAudio.PlaySE(SeDecided);
		
	}
	
	/// <summary>
	/// ねこカンキャンセルボタン操作
	/// </summary>
	public void OnButtonClickNo()
	{
		
		if(isOpenState){
			return;
		}
		if(isCloseState){
			return;
		}
		
		if (isNetworkConnect) {
			return;
		}

		AdManager.HideBanner(AdManager.BannerType.Game);

		//ウインドウを閉じる
		Close();
		
		// No next dialog, so OnClose runs after the close animation ends.
		isNextDialog = false;

		TinyAudio.PlaySE(SeCancel);
	}

	
	/// <summary>
	/// 購入確認ウインドウを閉じる
	/// </summary>
	public void Close() {
		//リバースアニメーションを再生する
		alphaTween.PlayReverse();
		scaleTween.PlayReverse();
		backgroundTween.PlayReverse();
		isCloseState = true;
	}
	
	/// <summary>
	/// アニメーションが終了した時の処理
	/// </summary>
	public void OnTweenFinish() {
		if(alphaTween.direction == AnimationOrTween.Direction.Reverse) {
			
			//トゥイーンコンポーネントを無効化
			scaleTween.enabled = false;
			alphaTween.enabled = false;
			backgroundTween.enabled = false;
			
			//親を無効化
			gameObject.SetActive(false);
			// Clearing isCloseState lets the buttons respond the next time the dialog opens.
			isCloseState = false;

			//次のダイアログに移らない場合はクローズ
			if (!isNextDialog) {

				//閉じる時の処理を実行
				OnClose.Execute();
			}
			
		}
		else {
			isOpenState = false;

		}
		
	}

}
