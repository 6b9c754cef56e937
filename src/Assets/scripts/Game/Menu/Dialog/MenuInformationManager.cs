/*
 * Runs an information dialog that shows a web page in a native web view, with a title sprite,
 * close button and official-site button over it. SetType must come first: it records the window
 * type and whether the dialog came from options, then creates and sizes a hidden web view. Open
 * does nothing while the type is None. After the open animation, Show loads the page and reveals
 * the view and buttons. Close hides them and reopens the option dialog only when the dialog came
 * from options and no maintenance is running. OnCloseFinish then destroys the web view and calls
 * onFinish.
 */
using UnityEngine;

public class MenuInformationManager : MenuBaseDialog
{
	public enum Type : int
	{
		None			= 0,

		Informaiton		= 1,

		Event			= 2,
	}

	//---Unity---------------------------------------------
	[SerializeField]
	GameObject titleObject;

	[SerializeField]
	UISprite titleSprite;

	[SerializeField]
	UISprite closeButton;

	[SerializeField]
	GameObject OfficialButton;


	[SerializeField]
	MenuBaseDialog dialogOption;

	/// <summary>
	/// Invoked from OnCloseFinish, after the web view has been destroyed.
	/// </summary>
	public System.Action onFinish;

	Type windowType_;

	WebViewObject webView_;

	public bool isActive
	{
		get
		{
			return this.RootDialog.activeSelf;
		}
	}

	/// <summary>
	/// Set true in Show and false on the first close, so the close button and the Escape key act
	/// once per opening.
	/// </summary>
	private bool enableButton_;

	private bool fromOption_;

	void Start()
	{
		this.windowType_ = Type.None;
	}

	void Update()
	{
		// 戻るボタン
		if( this.isActive && Input.GetKeyDown( KeyCode.Escape ) )
		{
			this.OnClickClose();
		}
	}

	public override void Open()
	{
		if( this.windowType_ == Type.None )
		{
			return;
		}
			
		base.Open();
	}
	
	public override void OnOpenFinish()
	{
		base.OnOpenFinish();

		this.Show( this.windowType_ );
	}
	public override void Close()
	{
		this.titleObject.SetActive( false );
		this.closeButton.gameObject.SetActive( false );
		this.OfficialButton.SetActive( false );
		this.webView_.SetVisibility( false );

		base.Close();

		//メンテナンス中は閉じるだけ
		if (SingletonMonoBehaviour<NetworkLoginManager>.Instance.IsNowMaintenance())	
		{
			return;
		}

		//オプション画面からでない場合は閉じるだけ。
		if (!fromOption_)
		{
			return;
		}
		//オプション画面をひらく
		if (dialogOption != null)
		{
			dialogOption.Open();
		}

	}
	public override void OnCloseFinish()
	{
		GameObject.Destroy( this.webView_.gameObject );
		this.webView_ = null;

		if( this.onFinish != null )
		{
			this.onFinish();
		}

		base.OnCloseFinish();
	}

	public void SetType( Type type, bool fromOption = false)
	{
		this.windowType_ = type;
		this.fromOption_ = fromOption;

		// Each call creates a new web view object, and OnCloseFinish is where that object is
		// destroyed.
		this.webView_ = new GameObject( "WebViewObject" ).AddComponent<WebViewObject>();
		this.webView_.gameObject.transform.parent = this.titleObject.transform.parent.transform;
		this.webView_.Init( null );

		// Margins scale from a screen height of 960. On a 1920-high screen the ratio is 2, so the
		// top margin is Floor(130 * 2) = 260.
		float ratio = Screen.height / 960f;

		// 広告部分を消す
		int mTop	= (int) Mathf.Floor( 130 * ratio );
		string spriteName = null;

		// Information pages get equal top and bottom margins, while event pages get only a top
		// margin. For None no case matches, and spriteName stays null.
		switch( this.windowType_ )
		{
			case Type.Informaiton:
				int mBottom	= (int) Mathf.Floor( 130 * ratio );
				this.webView_.SetMargins( 0, mTop, 0, mBottom );
				spriteName = "title_info";
				break;
			case Type.Event:
				this.webView_.SetMargins( 0, mTop, 0, 0 );
				spriteName = "title_events_information";
				break;
		}

		this.titleSprite.spriteName = spriteName;
		this.titleSprite.MakePixelPerfect();

		// Everything stays hidden until Show runs after the open animation.
		this.webView_.SetVisibility( false );
		this.titleObject.SetActive( false );
		this.closeButton.gameObject.SetActive( false );
		this.OfficialButton.SetActive( false );
	}

	private void Show( Type type )
	{
		switch( type )
		{
			case Type.Informaiton:

				//ゲーム内お知らせ
				this.webView_.LoadURL("http://notice.example/crisis/api/get_page_notice_list.php");
				break;
			case Type.Event:

				//ゲーム内お知らせ（イベント）
				this.webView_.LoadURL("http://notice.example/crisis/api/" + SingletonMonoBehaviour<Global>.Instance.EventData.eventURL);
				break;
		}

		this.titleObject.SetActive( true );
		this.closeButton.gameObject.SetActive( true );

		// The official-site button is hidden when IsAppPass is set.
		if( Global.Instance.IsAppPass )
		{
			this.OfficialButton.SetActive( false );
		}
		else
		{
			this.OfficialButton.SetActive( true );
		}

		this.webView_.SetVisibility( true );

		this.enableButton_ = true;
	}

	#region UI_Button
	public void OnClickClose()
	{
		if( this.enableButton_ == false )
		{
			return;
		}
		
		this.enableButton_ = false;

		this.Close();
	}

	public void OnOfficialButtonClick()
	{
		Application.OpenURL( "http://www.game.example" );
	}
	#endregion
}
