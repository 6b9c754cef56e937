/*
 * Top status bar. It copies the user's coin, gem, stamina and new-mail counts into labels: Awake
 * subscribes to the user's change events, OnDestroy unsubscribes, and Start fills in the first
 * values. Each setter keeps the raw value and clamps only what it displays. OpenTitle and
 * CloseTitle slide title graphics with TweenPosition, keeping a single one active. The buttons
 * open the stamina dialog, or fetch mail before opening the mailbox.
 */
using UnityEngine;

public class MenuStatusBar : MonoBehaviour
{
	public enum TitleId
	{
		None,
		Home,
	    Menu,
		Select,
		LabLatory,
	}

	/// <summary>
	/// -1 means "leave unchanged": OnChangeChangeStatus applies only fields that are 0 or more.
	/// </summary>
	public class MessageOptionOnChangeStatus
	{
		public int coin = -1;
		public int tuna = -1;
		public int stamina = -1;
	}

	[SerializeField]
	private MenuStaminaDialogManager staminaDialog = null;

	[SerializeField]
	private MenuMailBoxDialogManager mailBoxDialog = null;

	public UILabel LabelStamina;
	public UILabel LabelStaminaMax;
	public UILabel LabelCoin;
	public UILabel LabelGem;
	[SerializeField]
	private UILabel LabelMail;
	[SerializeField]
	private GameObject MailNoticeMark;

	/// <summary>
	/// Indexed by the integer value of TitleId, so element 0 belongs to None, 1 to Home, and so on
	/// in enum order.
	/// </summary>
	public TweenPosition[] TitleTweeners;

    /// <summary>
    /// Starts as None, so OpenTitle(None) returns before any title has been opened.
    /// </summary>
    private TitleId OpenTitleId;

	private TweenPosition activeTweener;


	private int stamina;
	public int Stamina
	{
		private get { return this.stamina; }
		set
		{
			this.stamina = value;
			// 120 shows "99", and -3 shows "0".
			this.LabelStamina.text = Mathf.Clamp(this.stamina, 0, 99).ToString();
		}
	}

	private int coin;
	public int Coin
	{
		private get { return this.coin; }
		set
		{
			this.coin = value;
			// Coin shows at most 9,999,999 and gem at most 99,999; negative values show as 0.
			this.LabelCoin.text = Mathf.Clamp(this.coin, 0, 9999999).ToString();
		}
	}

	private int gem;
	public int Gem
	{
		private get { return this.gem; }
		set
		{
			this.gem = value;
			this.LabelGem.text = Mathf.Clamp(this.gem, 0, 99999).ToString();
		}
	}

	private int mailNum;
	public int MailNum
	{
		private get { return this.mailNum;}
		set
		{
			this.mailNum = value;
			// A count of 0 or less hides the mark and leaves the label text as it was; 150 shows
			// "99".
			int clampMailNum = Mathf.Clamp(mailNum, 0, 99);
			if(clampMailNum > 0){
				this.MailNoticeMark.SetActive(true);
				this.LabelMail.text = clampMailNum.ToString();
			}else{
				this.MailNoticeMark.SetActive(false);
			}

		}

	}

	[SerializeField]
	MenuManager Manager = null;

	

    // Unity内部処理
    void Awake ()
	{
		this.activeTweener = null;
        this.OpenTitleId = TitleId.None;
		foreach (var t in this.TitleTweeners)
		{
			if (t == null)	continue;
			// Each title starts at its tween's from position. Null entries are skipped.
			t.gameObject.transform.localPosition = t.from;
		}

		// These handlers are removed in OnDestroy, so a destroyed bar stops receiving user value
		// changes.
		Global.Instance.User.EventCoinChangeValueHandler += this.OnChangeCoinValue;
		Global.Instance.User.EventGemChangeValueHandler += this.OnChangeGemValue;
		Global.Instance.User.Stamina.EventChangeValueHandler += this.OnChangeStaminaValue;
		Global.Instance.User.EventNewPostCountChangeValueHandler += this.OnChangeMailNumValue;
	}

	void OnDestroy()
	{
		Global.Instance.User.EventCoinChangeValueHandler -= this.OnChangeCoinValue;
		Global.Instance.User.EventGemChangeValueHandler -= this.OnChangeGemValue;
		Global.Instance.User.Stamina.EventChangeValueHandler -= this.OnChangeStaminaValue;
		Global.Instance.User.EventNewPostCountChangeValueHandler -= this.OnChangeMailNumValue;
	}

	private void OnChangeCoinValue(int value)
	{
		this.Coin = value;
	}

	private void OnChangeGemValue(int value)
	{
		this.Gem = value;
	}

	private void OnChangeStaminaValue(int value)
	{
		this.Stamina = value;
	}

	private void OnChangeMailNumValue(int value)
	{
		this.MailNum = value;
	}

	void Start ()
	{
		// MailNum is not set here; it changes only through its event.
		this.Stamina = Global.Instance.User.Stamina.Value;
		this.Coin = Global.Instance.User.Coin;
		this.Gem = Global.Instance.User.Gem;
		LabelStaminaMax.text = 5.ToString();
	}

	public void OnClickStaminaButton()
	{
		this.staminaDialog.Open();
	}

	public void OnClickMessageBoxButton()
	{
		this.Manager.ConnectingIndicatorPlay();
		this.Manager.ScreenLock ();
		NetworkLoginManager.Instance.GetPostData(new NetworkHandleHolder<NetworkLoginManager>
		(
			handler: manager => 
			{
				// On success the mailbox is built and opened before the screen is unlocked.
				mailBoxDialog.CreateMesssageItems();
				mailBoxDialog.Open();
				this.Manager.ScreenUnlock( );
				this.Manager.ConnectingIndicatorStop();
			},
			handlerNG: manager => 
			{
				this.Manager.ScreenUnlock( );
				this.Manager.ConnectingIndicatorStop();
				this.Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus);
			},
			handlerMaintenance: manager =>
			{
				this.Manager.NetworkConnectionMaintenanceHandler();
			},
            handlerVersionDifference: manager =>
            {
                this.Manager.NetworkConnectionVersionDifferenceHandler();
            }
        ));
	}

    /// <summary>
    /// タイトルを閉じる処理
    /// </summary>
	public void CloseTitle()
	{
		// activeTweener is not cleared, so a second call plays the same reverse again.
		if (this.activeTweener != null)	this.activeTweener.PlayReverse();
	}

    /// <summary>
    /// タイトルを開く処理
    /// </summary>
    /// <param name="id">Identifier.</param>
	public void OpenTitle(TitleId id)
    {
        // Opening the same title again does nothing. Otherwise the current title is reversed
        // first, and the new one is looked up by its enum value.
        if (this.OpenTitleId == id)    return;

		this.CloseTitle();

		int index = (int)id;
		this.activeTweener = this.TitleTweeners[index];
		this.activeTweener.PlayForward();
        this.OpenTitleId = id;
	}

    /// <summary>
    /// フレーム単位の処理
    /// </summary>
	public void Update()
	{
	}

	public void OnChangeChangeStatus(MessageOptionOnChangeStatus option)
	{
		if (option.coin >= 0)	this.Coin = option.coin;
		// The tuna field updates the Gem display.
		if (option.tuna >= 0)	this.Gem = option.tuna;
		if (option.stamina >= 0)	this.Stamina = option.stamina;
	}

}
