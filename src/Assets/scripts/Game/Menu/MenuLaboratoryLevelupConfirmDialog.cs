/*
 * Runs the confirmation dialog for levelling up a card item. Open fills the labels with the
 * current and next-level values and the price from master and user data, then arms a short wait
 * before Update starts the appear tweens. OK checks the coin or gem balance against the price and
 * sends a shortfall to the attention dialog. Otherwise it posts the level-up through the
 * laboratory network manager, whose success handler writes back the new level and balances and
 * opens the decided dialog. State flags block the buttons while opening, closing or waiting on the
 * network. OnTweenFinish hides the object when the reverse tweens end.
 */
using System;
using UnityEngine;

public class MenuLaboratoryLevelupConfirmDialog : MonoBehaviour
{
    private const float APPEAR_WAIT_TIME    = 0.5f;					//表示までのウエイト時間

    public MenuLaboratoryManager menuLaboratoryManager;   //メインのメニュー

    public TweenAlpha   backgroundTween;    //トゥイーンの最背面
    public TweenAlpha   alphaTween;         //トゥイーンのアルファ
    public TweenScale   scaleTween;         //トゥイーンのスケール
    protected MasterCardItem.TYPE cardItemID;       //アイテムのＩＤ

    public  EventDelegate           OnClose;        //閉じたときのハンドラ
    public AudioClip SeDecided, SeCancel, SeOpen, SeClose;
	
    /// <summary>
    /// Set true only when a follow-up dialog has been opened, so OnTweenFinish skips the OnClose
    /// handler. Every other close path sets it false.
    /// </summary>
    protected bool isNextDialog; //次のダイアログに

    /// <summary>
    /// isOpneState covers the appear wait, isOpneDialogState covers the appear tweens until
    /// OnTweenFinish, and isCloseState covers the reverse tweens.
    /// </summary>
    protected bool isOpneState;//開くとき
    protected bool isOpneDialogState;//開くとき
    protected bool isCloseState;//閉じるとき
    protected float mOpenWait;//開くまで

    //レベルアップ確定ダイアログ
    public MenuLaboratoryLevelupDecidedDialog menuItemLevelupDecidedDialog;

    //各ラベル類
    public UILabel      ItemName;
    public UILabel      ItemCurrentLevel;
    public UILabel      ItemCurrentPercent;
    public UILabel      ItemNextLevel;
    public UILabel      ItemNextPercent;
    public GameObject   ItemNextLevelMax;
    public UILabel      ItemLevelupPrice;
	public UISprite		CoinIconSpr;

	public MenuManager  MainMenu;           //おしごとのメニューマネージャ

    //可りるレベルアップしにいくメニュバー
    [SerializeField]
    private MenuRecoveryStaminaDialogManager    AttentionDialog;


    /// <summary>
    /// Open sets exactly one of isCoin_ and isTuna_ from the price type, and OK checks price_
    /// against that currency.
    /// </summary>
    bool isCoin_;
    bool isTuna_;
    int price_;
    /// <summary>
    /// Blocks a second Open until Close runs.
    /// </summary>
    bool isOpened_;

	//ネットワーク中か
	protected bool isNetworkConnect;
	///猫のレベルアップの必要な物を取得するにはいったのか
	static public MasterCardItem.TYPE NowCardID { get; private set; }

	void Start()
	{
		isOpened_ = false;
	}

	void Update()
	{
        OnUpdate_Open();
	}

	public void Open( MasterCardItem.TYPE cardID )
	{
		if (isOpened_)
		{
			return;
		}

	    isOpneState = true;
	    mOpenWait = APPEAR_WAIT_TIME;
        isNetworkConnect = false;

        base.gameObject.SetActive( true );

	    this.cardItemID = cardID;


	    //おおきさ変えとく
	    scaleTween.value = Vector3.zero;
	    // The tweens start from zero scale and alpha, so nothing shows during the appear wait.
	    alphaTween.value = 0.0f;
	    backgroundTween.value = 0.0f;
        

		//ここから中身のパーセント数を上げるかどうか

		//マスターデータIDのうけとり
        MasterCardItem.Detail masterDataDetail = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID((int)cardID);

        //ユーザーデータのＩＤ
        UserCardItemData.Detail userDataDetail = SingletonMonoBehaviour<Global>.Instance.User.CardItems.FindType(cardID);

        //レベルの最大
        int CurrentLevel = userDataDetail.Level;
        int MaxLevel = masterDataDetail.MaxLevel;

		int Level = CurrentLevel;
		// Level indexes the per-level tables directly. At level 3, UpNum[3] is the current bonus
		// and UpNum[4] the next one, while LevelupPrice[3] and PriceType[3] give the cost of
		// reaching level 4.
		float nextPercent = masterDataDetail.UpNum[Level+1];
		float currnetPercent = masterDataDetail.UpNum[Level];

        //文字とか数字を登録
        ItemName.text = masterDataDetail.Name;
        ItemCurrentLevel.text = string.Format("Lv.{0,2}",CurrentLevel);
		// The bonus is truncated to an int, so 12.7 shows as + 12 followed by the unit text.
		ItemCurrentPercent.text = "+ "+ ((int)currnetPercent).ToString() + masterDataDetail.NumType;
        ItemNextLevel.text = string.Format("Lv.{0,2}", (CurrentLevel + 1));
		ItemNextPercent.text = "+ "+ ((int)nextPercent).ToString() + masterDataDetail.NumType;

        //レベル-１のときスペシャルモード
        if (CurrentLevel + 1 >= MaxLevel)
        {
            // Reached when the next level is at or beyond the maximum. For example, level 9 with
            // MaxLevel 10 shows the max marker instead of Lv.10.
            ItemNextLevel.gameObject.SetActive(false);
            ItemNextLevelMax.gameObject.SetActive(true);
        }
        else
        {
            ItemNextLevel.gameObject.SetActive(true);
            ItemNextLevelMax.gameObject.SetActive(false);
        }
        price_ = masterDataDetail.LevelupPrice[Level];
        ItemLevelupPrice.text = price_.ToString();

		// Price type 0 means coins, and any other value uses the gold tuna icon and is checked
		// against gems.
		if (masterDataDetail.PriceType [Level] == 0) 
		{
			CoinIconSpr.spriteName = "home_coin";
			CoinIconSpr.MakePixelPerfect();
		} 
		else 
		{
			CoinIconSpr.spriteName = "goldtuna";
			CoinIconSpr.MakePixelPerfect();
    	}

		TinyAudio.PlaySE(SeOpen);

	    isNetworkConnect  = false;
        // Stored in the static NowCardID, readable from elsewhere, for the item this dialog is
        // confirming.
        NowCardID = cardItemID;

        isTuna_ = false;
        isCoin_ = false;

        int creatTypeint = masterDataDetail.PriceType[Level];
        if (creatTypeint == 0)
        {
            isCoin_ = true;
        }
        else
        {
            isTuna_ = true;
        }
		isOpened_ = true;
	}

	public void Close()
	{
		isOpened_ = false;
	    isCloseState = true;

        backgroundTween.PlayReverse();
	    alphaTween.PlayReverse();
	    scaleTween.PlayReverse();
	}

	public void OnButtonClickOK()
	{
	    // Clicks are ignored while the appear tweens run, while closing, and while a request is in
	    // flight.
	    if (isOpneDialogState)
	    {
	        return;
	    }
	    if ( isCloseState )
        {
            return;
        }
        if (isNetworkConnect)
        {
            return;
        }
        TinyAudio.PlaySE(SeDecided);

		if (isCoin_)
		{
			// A shortfall closes this dialog and opens the attention dialog set to the matching
			// shop, passing the price. No request is sent in that case.
			if (SingletonMonoBehaviour<Global>.Instance.User.Coin < price_)
			{
				AttentionDialog.InitializeDialog(MenuRecoveryStaminaDialogManager.Type.shopforcoin, MenuRecoveryStaminaDialogManager.From.itemlevelup, price_, 0);
				AttentionDialog.Open();
				Close();
				this.isNextDialog = false;
				return;
			}
		}
		if( isTuna_)
		{
			if (SingletonMonoBehaviour<Global>.Instance.User.Gem < price_)
      		{
				AttentionDialog.InitializeDialog(MenuRecoveryStaminaDialogManager.Type.shopforgem, MenuRecoveryStaminaDialogManager.From.itemlevelup, price_, 0);
				AttentionDialog.Open();
				Close();
				this.isNextDialog = false;
				return;
			}
		}

	    //レベルアップを上げる。
	    NetworkPutItemLevelup(cardItemID);
	}

	public void OnButtonClickNG()
	{
        if (isOpneDialogState)
        {
            return;
        }
        if ( isCloseState )
        {
            return;
        }
        if (isNetworkConnect)
        {
            return;
        }

	    this.Close();
	    this.isNextDialog = false;
	    TinyAudio.PlaySE(SeClose);
	}

	public void OnTweenFinish()
	{
	    // The alpha tween's direction shows which animation ended. Reverse means closing, so the
	    // object is hidden and the flags are reset. Forward ends the opening block on the buttons.
	    if ( alphaTween.direction == AnimationOrTween.Direction.Reverse )
	    {
	        scaleTween.enabled = false;
	        alphaTween.enabled = false;
            backgroundTween.enabled = false;
	        base.gameObject.SetActive( false );
	        isCloseState = false;
	        if ( !isNextDialog )
	        {
	            OnClose.Execute();
	        }
	    }
        else
	    {
	        isOpneDialogState = false;
	    }
	}

    /// <summary>
    /// ダイアログオープンのUpdate
    /// </summary>
    void OnUpdate_Open()
    {
        if (!isOpneState)
        {
            return;
        }

        // The wait counts down by frame time, so with 0.5 the tweens start on the first frame at
        // least half a second after Open.
        mOpenWait -= Time.deltaTime;
        if (mOpenWait > 0)
        {
            return;
        }

       // アニメーション開始を開始
        backgroundTween.enabled = true;
        backgroundTween.PlayForward();
        scaleTween.enabled = true;
        alphaTween.PlayForward();

        scaleTween.enabled = true;
        scaleTween.PlayForward();

        isOpneState = false;
        // From here until the forward tweens finish, isOpneDialogState keeps the buttons disabled.
        isOpneDialogState = true;
    }

    /// <summary>
    /// アイテムのレベルアップポスト
    /// </summary>
    public void NetworkPutItemLevelup(MasterCardItem.TYPE itemId)
    {
		// Set before Connect so that repeat OK and NG clicks are ignored until a handler clears
		// it.
		isNetworkConnect  = true;
		MenuLaboratoryNetworkManager networkManager = menuLaboratoryManager.menuLaboratoryNetworkManager;
		networkManager.ParamItemId = itemId;
		Debug.Log("NetworkPutCatLevelup");

		MenuNetworkBase.DelegateNetworkHandler successHandler = (manager)=>{
			//通信終了
			this.isNetworkConnect = false;

			// Status 0 means success. Any other status flags a network error with a response on
			// the laboratory manager.
			if (networkManager.ReturnStatus == 0)
			{

				//お肉とマタタビ変更
				UserCardItemData.Detail user = SingletonMonoBehaviour<Global>.Instance.User.CardItems.FindType((MasterCardItem.TYPE)menuLaboratoryManager.menuLaboratoryNetworkManager.ReturnItemID);
				user.Level = networkManager.ReturnItemLevel;
				SingletonMonoBehaviour<Global>.Instance.User.Coin = networkManager.ReturnCatCoin;

				SingletonMonoBehaviour<Global>.Instance.User.Gem = networkManager.ReturnGoldTuna;

				// The status bar is found by object name and sent the new coin and gem counts as a
				// message. If it is absent, that update is skipped.
				GameObject Hoge = GameObject.Find ("StatusBar");
				if (Hoge != null){
					MenuStatusBar.MessageOptionOnChangeStatus temp = new MenuStatusBar.MessageOptionOnChangeStatus ();
					temp.coin = SingletonMonoBehaviour<Global>.Instance.User.Coin;
					temp.tuna = SingletonMonoBehaviour<Global>.Instance.User.Gem;
					Hoge.SendMessage ("OnChangeChangeStatus",temp);
				}
				// KPIさん
				KPIController.SetEventItem( Mitchiri.KPIEvent.ItemLevelUp, (int)itemId, user.Level );				

			//レベルアップ確定演出の表示
				menuItemLevelupDecidedDialog.Open(cardItemID);
				this.isNextDialog = true;
			}
			else
			{
				//エラーが起きている。
				menuLaboratoryManager.IsNetworkError = true;
				menuLaboratoryManager.IsNetworkErrorGetResponse = true;
				this.isNextDialog = false;
			}
			// Both outcomes close the dialog, and isNextDialog decides whether OnClose runs when
			// the close tweens end.
			Close();

		};

		MenuNetworkBase.DelegateNetworkHandler failedHandler = (manager)=>{

			//通信終了
			this.isNetworkConnect = false;

			//エラーが起きている。
			menuLaboratoryManager.IsNetworkError = true;
			// A failure marks an error without a response, unlike the non-zero status path.
			menuLaboratoryManager.IsNetworkErrorGetResponse = false;
			this.isNextDialog = false;

			Close();
		};


		// The maintenance and version-mismatch handlers defer to the main menu and neither clear
		// isNetworkConnect nor close this dialog.
		MenuNetworkBase.DelegateNetworkHandler maintenanceHandler = (manager)=>{

			this.MainMenu.NetworkConnectionMaintenanceHandler();

		};

		MenuNetworkBase.DelegateNetworkHandler versionDifHandler = (manager)=>{

			this.MainMenu.NetworkConnectionVersionDifferenceHandler();

		};

		networkManager.Connect( successHandler, failedHandler, maintenanceHandler, versionDifHandler );
    }

}
