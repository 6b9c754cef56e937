/*
 * Shows two touch-help overlays, one for fever and one for leader change, and animates their
 * speech bubble, arrow and finger parts. Each frame Update decides whether each overlay is wanted,
 * fades it in or out over half a second and toggles its active state. During an event or fever
 * both are cleared at once. It then advances three shared cyclic timers that drive the bubble
 * pulse, arrow bob and finger swipe for both overlays, with the leader-change parts moving in the
 * opposite vertical direction. Start captures the base heights those offsets are added to.
 */
using UnityEngine;

public class GameHUDTouchOperationHelp : MonoBehaviour
{

	public GameObject FeverHelp;
	public GameObject LeaderChangeHelp;

	public GameObject FeverHelpFukidasi;
	public GameObject LeaderChangeHelpFukidasi;
	
	public GameObject FeverHelpArrow;
	public GameObject LeaderChangeHelpArrow;

	public GameObject FeverHelpYubi;
	public GameObject LeaderChangeHelpYubi;
	
	protected float FeverHelpAlpha;
	protected float LeaderChangeHelpAlpha;
	
	protected float HelpScale;

	protected float HelpFeverYubiBasePosY;
	protected float HelpLeaderChangeYubiBasePosY;

	protected float HelpYubiPosY;

	protected float HelpFeverArrowBasePosY;
	protected float HelpLeaderChangeArrowBasePosY;
	protected float HelAArrowPosY;



	void Start ()
	{
	
		FeverHelpAlpha = 0.0f;
		LeaderChangeHelpAlpha = 0.0f;

		FeverHelp.SetActive(false);
		LeaderChangeHelp.SetActive(false);

		HelpScale = 0.0f;
		HelpYubiPosY = 0.0f;
		HelAArrowPosY = 0.0f;


		// Base heights are read once here. The per-frame arrow and finger positions are these
		// values plus an offset, so any other change to their Y position is overwritten each
		// frame.
		HelpFeverYubiBasePosY = FeverHelpYubi.transform.localPosition.y;
		HelpLeaderChangeYubiBasePosY = LeaderChangeHelpYubi.transform.localPosition.y;

		HelpFeverArrowBasePosY = FeverHelpArrow.transform.localPosition.y;
		HelpLeaderChangeArrowBasePosY = LeaderChangeHelpArrow.transform.localPosition.y;
	}

	void Update()
	{	
		if( GameMainController.GetInstance().MainGamePause ) return;

		bool bFeverHelp = true;
		bool bLeaderChangeHelp = true;

		GamePlayer player = GameMainController.GetInstance().player;

		// During an event or fever both overlays are cut immediately, with no fade.
		if (player.isEvent || player.isFever)
		{
			bFeverHelp = false;
			bLeaderChangeHelp = false;
			FeverHelpAlpha = 0f;
			LeaderChangeHelpAlpha = 0f;
			SetAlphaTk2dSpriteChild(FeverHelp,FeverHelpAlpha);
			SetAlphaTk2dSpriteChild(LeaderChangeHelp,LeaderChangeHelpAlpha);
			FeverHelp.SetActive(false);
			LeaderChangeHelp.SetActive(false);
		}
		else
		{
			int touches = Input.touchCount;

			// Help is suppressed only when exactly one finger is down. Zero touches, or two or
			// more, still allow it.
			if( touches == 1 )
			{//タッチ1点ならヘルプは表示しない
				bFeverHelp = false;
				bLeaderChangeHelp = false;

			}
		}

		// Fever help also needs at least one fever character, and leader-change help needs more
		// than one character.
		if (bFeverHelp && player.GetFeverCharaNum() == 0 )
		{
			bFeverHelp = false;
		}

		if (bLeaderChangeHelp && GameMainController.GetInstance().player.charaCount <= 1 )
		{
			bLeaderChangeHelp = false;
		}

		if( bFeverHelp )
		{

			// A freshly activated overlay always fades in from transparent.
			if( !FeverHelp.activeSelf )
			{
				FeverHelpAlpha = 0.0f;
				FeverHelp.SetActive(true);
			}
			if( FeverHelpAlpha < 1.0f )
			{
				// Dividing by 0.5 makes a full fade take half a second. For example, 0.25 s of
				// fade reaches alpha 0.5.
				FeverHelpAlpha += Time.deltaTime/0.5f;
				if( FeverHelpAlpha >= 1.0f )
				{
					FeverHelpAlpha = 1.0f;
				}
				SetAlphaTk2dSpriteChild(FeverHelp,FeverHelpAlpha);
			}
		}
		else
		{
			if (FeverHelpAlpha > 0f)
			{			
				FeverHelpAlpha -= Time.deltaTime/0.5f;
				if( FeverHelpAlpha < 0.0f )
				{
					FeverHelpAlpha = 0.0f;
				}
				SetAlphaTk2dSpriteChild(FeverHelp,FeverHelpAlpha);
				
				// The overlay stays active while fading out. Once alpha reaches zero, the branch
				// below deactivates it on a later frame.
				if( !FeverHelp.activeSelf )
				{
					FeverHelp.SetActive(true);
				}
				
			}
			else if( FeverHelp.activeSelf )
			{
				FeverHelp.SetActive(false);
			}
		}
		if( bLeaderChangeHelp )
		{
			if( !LeaderChangeHelp.activeSelf )
			{
				LeaderChangeHelpAlpha = 0.0f;
				LeaderChangeHelp.SetActive(true);
			}

			if( LeaderChangeHelpAlpha < 1.0f )
			{
				LeaderChangeHelpAlpha += Time.deltaTime/0.5f;
				if( LeaderChangeHelpAlpha >= 1.0f )
				{
					LeaderChangeHelpAlpha = 1.0f;
				}
				SetAlphaTk2dSpriteChild(LeaderChangeHelp,LeaderChangeHelpAlpha);
			}
		}
		else
		{
			if (LeaderChangeHelpAlpha > 0f)
			{			
				LeaderChangeHelpAlpha -= Time.deltaTime/0.5f;
				if( LeaderChangeHelpAlpha < 0.0f )
				{
					LeaderChangeHelpAlpha = 0.0f;
					LeaderChangeHelp.SetActive(false);
				}
				SetAlphaTk2dSpriteChild(LeaderChangeHelp,LeaderChangeHelpAlpha);
				
				if( !LeaderChangeHelp.activeSelf )
				{
					LeaderChangeHelp.SetActive(true);
				}

			}
			else if( LeaderChangeHelp.activeSelf )
			{
				LeaderChangeHelp.SetActive(false);
			}
		}

		// HelpScale and HelAArrowPosY cycle from -1 to 1, once every two seconds. HelpYubiPosY
		// runs from -1 to 3 at four units per second, a one-second cycle.
		HelpScale		+= Time.deltaTime;
		if( HelpScale > 1.0f )
		{
			HelpScale		= -1.0f;
		}
		HelAArrowPosY	+= Time.deltaTime;
		if( HelAArrowPosY > 1.0f )
		{
			HelAArrowPosY	= -1.0f;
		}
		HelpYubiPosY	+= Time.deltaTime*4.0f;
		if( HelpYubiPosY > 3.0f )
		{
			HelpYubiPosY	= -1.0f;
		}

		// Cosine over -1 to 1 radians stays between about 0.54 and 1, so the bubbles scale between
		// roughly 0.954 and 1.0. They are smallest at the ends of the cycle.
		float		myscale		= 0.9f+0.1f*Mathf.Cos(HelpScale);
		Vector3		scale		= FeverHelpFukidasi.transform.localScale;
		scale.x = scale.y		= myscale;
		FeverHelpFukidasi.transform.localScale		= scale;
		scale	= LeaderChangeHelpFukidasi.transform.localScale;
		scale.x	= scale.y		= myscale;
		LeaderChangeHelpFukidasi.transform.localScale	= scale;
		
		// The arrow offset ranges from about 13 to 24 units. The leader-change arrow uses the
		// negated offset, so it moves the opposite way.
		float	myposy			= 24.0f*Mathf.Cos(HelAArrowPosY);
		Vector3	pos				= FeverHelpArrow.transform.localPosition;
		pos.y					= myposy+HelpFeverArrowBasePosY;
		FeverHelpArrow.transform.localPosition		= pos;
		pos						= LeaderChangeHelpArrow.transform.localPosition;
		pos.y					= -myposy+HelpLeaderChangeArrowBasePosY;
		LeaderChangeHelpArrow.transform.localPosition	= pos;
		
		// The finger is drawn only during the -1 to 1 part of its cycle, half a second out of each
		// second, and is hidden for the rest.
		if( HelpYubiPosY > 1.0f )
		{
			FeverHelpYubi.renderer.enabled			= false;
			LeaderChangeHelpYubi.renderer.enabled	= false;
		}
		else
		{
			FeverHelpYubi.renderer.enabled			= true;
			LeaderChangeHelpYubi.renderer.enabled	= true;
			
			// Sine over -1 to 1 radians gives an offset from about -94 to 142 units.
			myposy					= (24.0f+140.0f*Mathf.Sin(HelpYubiPosY));
			
			pos					= FeverHelpYubi.transform.localPosition;
			pos.y					= myposy+HelpFeverYubiBasePosY;
			FeverHelpYubi.transform.localPosition		= pos;
			pos						= LeaderChangeHelpYubi.transform.localPosition;
			pos.y					= -myposy+HelpLeaderChangeYubiBasePosY;
			LeaderChangeHelpYubi.transform.localPosition	= pos;
		}
	}
	
	/// <summary>
	/// Sets the alpha of every tk2dSprite found by GetComponentsInChildren under root, which
	/// includes root itself.
	/// </summary>
	protected void	SetAlphaTk2dSpriteChild(GameObject root,float a)
	{
		tk2dSprite[] sps = root.GetComponentsInChildren<tk2dSprite>();
		foreach(var sc in sps)
		{
			Color color = sc.color;
			color.a = a;
			sc.color = color;
		}
	}
}
