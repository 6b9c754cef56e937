/*
 * Runs the character selection screen. Open records the current leader id, wires every active tree
 * button to OnCharaButtonClick, resets scrolling and the profile, and slides the contents in.
 * Clicking an icon disables icon colliders, shows a blocking widget and opens the detail dialog.
 * OnDialogClose and the end of the slide tween refresh the icons and profile. Close saves only if
 * the leader changed, and locks the screen until the slide-out finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuCharaSelectManager : MonoBehaviour
{

	public MenuManager				Manager;
	public MenuCharaSelectDialogManager	charaSelectDialog;
	public MenuCharaProfile			charaProfile;
	public GameObject				contentsRoot;
	public GameObject				charaTreeRoot;
	public UIWidget					charaSelectDisableObject;
	public MenuContentsTweener		ContentsPositionTweener;
	public int						clickIconCharaId;

	public GameObject				charaSelectCursor;
	public UIScrollView				scrollView;
	public bool						isOpen;

	public MenuCharaSelectNetworkManager CharaSelectNetworkManager;
	public bool						IsNetworkError;
	public bool						IsNetworkErrorGetResponse;

	public AudioClip				SeDecided;
	public AudioClip				SeOpen;
	public AudioClip				SeFormBack;

	protected int					saveUseCharacterId;
	protected readonly string[] CHARABTN_SPLIT_PARAM = { "Chara" };
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Opens automatically only when the contents root is already active at start.
		if( contentsRoot.activeSelf == true ) {
			Open();
		}
	}
	
	/// <summary>
	/// Open this instance.
	/// </summary>
	public void	Open()
	{
		saveUseCharacterId = SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId;
		gameObject.SetActive( true );

		// One shared delegate list goes to every button. UIButton.current then tells
		// OnCharaButtonClick which icon was pressed.
		EventDelegate eventToShop = new EventDelegate();
		eventToShop.methodName = "OnCharaButtonClick";
		eventToShop.target = this;
		List<EventDelegate> eventlist1 = new List<EventDelegate>();
		eventlist1.Add( eventToShop );
		
		// Without includeInactive, only buttons under active objects are found and wired.
		UIButton[] buttons = charaTreeRoot.GetComponentsInChildren<UIButton>();
		foreach( var button in buttons ) {
			button.onClick = eventlist1;
		}
 

		scrollView.ResetPosition();
		charaProfile.Set( SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId );
		charaSelectDisableObject.gameObject.SetActive( false );

		scrollView.horizontalScrollBar.value = 0.5f;
		scrollView.verticalScrollBar.value = 0.5f;

		isOpen = false;
		contentsRoot.SetActive( false );

		CharaSelectNetworkManager.Init();
			
		contentsRoot.SetActive( true );
		InitTreeIcon();

		RightIn();
		isOpen = true;
		
		TinyAudio.PlaySE( SeOpen );
	}


	/// <summary>
	/// Close this instance.
	/// </summary>
	public void	Close()
	{
		// Writes a save only when the leader id differs from the one captured in Open. Re-picking
		// the already active character writes nothing.
		if( saveUseCharacterId != SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId ) {
			SingletonMonoBehaviour<SaveData>.Instance.Save();
		}

		// The screen stays locked until OnFinishContentsPositionTweener runs after the slide-out.
		Manager.ScreenLock();
		RightOut();
	}

	
	/// <summary>
	/// Raises the finish positions tweener event.
	/// </summary>
	public void	OnFinishContentsPositionTweener()
	{
		// CenterToRight means the screen slid out, so icons are reset and the contents hidden. Any
		// other direction is treated as a slide-in, which refreshes the icons and cursor.
		if( ContentsPositionTweener.Direction == MenuContentsTweener.TweenDirection.CenterToRight ) {
			InitTreeIcon();
			contentsRoot.SetActive( false );
			charaSelectDisableObject.gameObject.SetActive( false );
		} else {
			UpdateTreeIcon();
		}

		Manager.ScreenUnlock();
	}

	protected void	RightIn()
	{
		ContentsPositionTweener.RightToCenter();
	}
	protected void	RightOut()
	{
		ContentsPositionTweener.CenterToRight();
	}
	
	/// <summary>
	/// Raises the click return button event.
	/// </summary>
	public void OnClickReturnButton()
	{
		TinyAudio.PlaySE( SeFormBack );
		AllDisableTreeIcon();
		Manager.PreviousMenuOpen();
	}
	
	/// <summary>
	/// Raises the chara buy or levelup event.
	/// </summary>
	public void	OnCharaBuyOrLevelup()
	{
		// The first call sets Unlock. Later calls raise Level by one until PLAYER_LEVEL_MAX, after
		// which nothing changes. Only local data is touched.
		var characterData = SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(clickIconCharaId);
		if( characterData.Unlock == false ) {
			SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(clickIconCharaId).Unlock = true;
		}
		else if(characterData.Level < ConstData.GetIntNum( ConstData.INT_NUM.PLAYER_LEVEL_MAX ) ) {
			SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(clickIconCharaId).Level++;
		}
	}
	
	/// <summary>
	/// Raises the dialog close event.
	/// </summary>
	public void	OnDialogClose()
	{
		charaSelectDisableObject.gameObject.SetActive( false );
		UpdateTreeIcon();
		charaProfile.Set( SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId );
		if(IsNetworkError) {
			// The code shown is the server's return status if a response arrived, otherwise the
			// connection status.
			Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, (int)(IsNetworkErrorGetResponse ? CharaSelectNetworkManager.ReturnStatus : (uint)CharaSelectNetworkManager.Status));
			IsNetworkError = false;
		}
	}
	
	/// <summary>
	/// Raises the chara button click event.
	/// </summary>
	public void	OnCharaButtonClick()
	{
		AllDisableTreeIcon();
		
		// Each tree button must carry a MenuCharaSelectTreeIcon component.
		MenuCharaSelectTreeIcon icon = UIButton.current.gameObject.GetComponent<MenuCharaSelectTreeIcon>();
		

		charaSelectDialog.Open( icon.charaId );
		clickIconCharaId = icon.charaId;
		charaSelectDisableObject.gameObject.SetActive( true );
	}
	
	public void CharacterRepop()
	{
		// Reopens the detail dialog for the last clicked character with the blocker shown.
		charaSelectDisableObject.gameObject.SetActive( true );
		charaSelectDialog.Open( clickIconCharaId );
	}

	/// <summary>
	/// Raises the chara select event.
	/// </summary>
	protected void	OnCharaSelect()
	{
		charaProfile.Set( SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId );
	}

	protected void	InitTreeIcon()
	{
		// true includes inactive icons, unlike the button lookups in UpdateTreeIcon and
		// AllDisableTreeIcon.
		MenuCharaSelectTreeIcon[] icons = charaTreeRoot.GetComponentsInChildren<MenuCharaSelectTreeIcon>( true );
		foreach( var icon in icons ) {
			icon.InitPanel();
		}
	}

	protected void	UpdateTreeIcon()
	{
		UIButton[] buttons = charaTreeRoot.GetComponentsInChildren<UIButton>();
		foreach( var button in buttons ) {
			MenuCharaSelectTreeIcon icon = button.gameObject.GetComponent<MenuCharaSelectTreeIcon>();
			// The cursor moves to the active leader's icon. If no active icon matches, the cursor
			// keeps its previous state.
			if( icon.charaId == SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId ) {
				charaSelectCursor.SetActive( true );
				charaSelectCursor.transform.position = icon.gameObject.transform.position;
			}
			icon.Set( ( icon.charaId == SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId ) );
		}
	}

	/// <summary>
	/// 全アイコンを無効化
	/// </summary>
	protected void	AllDisableTreeIcon()
	{
		UIButton[] buttons = charaTreeRoot.GetComponentsInChildren<UIButton>();
		foreach( var button in buttons ) {
			// Turning off the colliders stops the icons from receiving clicks.
			button.collider.enabled = false;
		}
	}

	/// <summary>
	/// Picks a word from four level bands (up to 3, 4–6, 7–9, 10 and above) on one of two scales
	/// chosen by suiyoseDai. It then adds (level−1) mod 3 plus signs. Level 5 gives the second band
	/// with one plus, level 12 the last band with two, and level 10 the last band with none.
	/// </summary>
	public static string GetSuiyoseParamString(int _level, bool suiyoseDai)
	{
		string paramstring = string.Empty;
		if(_level <= 3)
		{
			if(! suiyoseDai)
				paramstring = "極小";
			else
				paramstring = "大";
		}
		else if(_level <= 6)
		{
			if(! suiyoseDai)
				paramstring = "小";
			else
				paramstring = "特大";
		}
		else if(_level <= 9)
		{
			if(! suiyoseDai)
				paramstring = "中";
			else
				paramstring = "超大";
		}
		else
		{
			if(! suiyoseDai)
				paramstring = "大";
			else
				paramstring = "極大";
		}

		// For level 0 or below the remainder is zero or negative, so no plus signs are added.
		int plus = (_level-1) % 3;
		for(int i=0; i<plus; i++)
		{
			paramstring += "+";
		}
		return paramstring;
	}
}
