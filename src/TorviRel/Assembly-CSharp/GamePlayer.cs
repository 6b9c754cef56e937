/*
 * Drives the player's cat formation: it reads single-finger touch input each frame to slide the
 * formation sideways, detects quick swipes that start fever or open leader selection, and counts
 * down play time, power-up and auto-capture timers. The member characters are the
 * GamePlayerCharaBase children of this transform, found again on each use; their charaNo is the
 * formation slot and slot 0 is the leader. Initialize must run before play() and Update, because
 * it loads the master tables, the leader and the shared prefabs. Damage, fever start and end, and
 * leader changes all renumber those slots and then call UpdateAllPlayerCharaPos to lay the
 * formation out again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GamePlayer : MonoBehaviour
{
	/// <summary>
	/// Base value for the main shot multiplier in GetAllPowerUpRate; card, power-up and stage
	/// bonuses are added to it.
	/// </summary>
	private const float level1ShotPower = 1f;

	public	const	float	MOVE_X_MIN	= ( 0f );
	/// <summary>
	/// The formation centre may slide from 0 to 640 in world x, less half of the formation width on
	/// each side.
	/// </summary>
	public	const	float	MOVE_X_MAX	= ( MOVE_X_MIN + 640f );
	/// <summary>
	/// Units per second used while the formation slides back to the centre of the play area after a
	/// fever starts.
	/// </summary>
	public	const float PLAYER_RESETMOVE_SPEED = ( 500 );

	public	const	int	SUPPORT_SHOTID	= ( 900 );
	public	const	int	FEVER_SHOTID	= ( 99 );	

	/// <summary>
	/// Seconds after leader selection opens during which touches are not taken as picks.
	/// </summary>
	public const float CHANGE_CHARA_TOUCH_DELAY = (0.1f);

	public const float DEFAULT_CHARA_WIDTH = (68f);
	public const float DEFAULT_CHARA_HEIGHT = (90f);

	/// <summary>
	/// Radius of the physics sphere cast at a touch to find the character icon it hit in leader
	/// selection.
	/// </summary>
	public const float LEADER_CHANGE_TOUCH_RADIUS = (8f);

	/// <summary>
	/// Seconds that isFeverEnd stays set after a fever ends.
	/// </summary>
	protected const float FEVER_END_NODAMAGE_TIME = 0.5f;

	public	const	MasterEffect.EFFECT_NO	FEVER_EFFECTID	= MasterEffect.EFFECT_NO.FERVER;

	protected	const	float DAMAGE_DELAY = 0f;

	public static Color COLOR1P = new Color( 0.7f, 0.7f, 1f );
	public static Color COLOR2P = new Color( 0.7f, 1f, 0.7f );
	public static Color COLOR3P = new Color( 1f, 0.7f, 0.7f );

	protected	const	int	PLAYERPOS_FEVER_STARTCOUNT	= ( 10 );
	/// <summary>
	/// Entry n is where the layout for n characters starts in the master formation table; for
	/// example, entry 3 gives 3, so three cats use rows 3, 4 and 5. Entry 10
	/// (PLAYERPOS_FEVER_STARTCOUNT) is the fever layout, used for any count during a fever.
	/// </summary>
	protected static readonly	int[]	PLAYERPOS_STARTINDEX = new int[]
	{                                           
		0, 0, 1, 3, 6,
		10, 15, 21, 28, 36, 46,
		55,
	};

#region	Public Parameter.
	[SerializeField]
	public	GameObject	RootCoins;

#region	SerializeField
	[SerializeField]
	public	bool	isEventMove = false;
	[SerializeField]
	public	bool	isDontMove = false;
	[SerializeField]
	public	bool	isDontPlayTimeDec = false;

	/// <summary>
	/// Shooting stops during events and while leader selection is open; this value is derived, so
	/// it cannot be set.
	/// </summary>
	[SerializeField]
	public	bool	isDontShot
	{
		get
		{
			return ( isEvent || isLeaderChangeMode );
		}
	}
#endregion


	public	byte	mMoveNo = 0;

	public List<int> ufoCharaIDList
	{
		get;
		protected set;
	}

	protected	bool	isEventValue = false;
	/// <summary>
	/// Entering an event also stops the play-time countdown, cancels leader selection and lays the
	/// formation out again.
	/// </summary>
	public	bool	isEvent
	{
		get
		{
			return isEventValue;
		}
		// Leaving an event only resumes the countdown; leader selection stays closed.
		set
		{
			if ( value )
			{
				isDontPlayTimeDec = true;
				isLeaderChangeMode = false;
				UpdateAllPlayerCharaPos();
			}
			else
			{
				isDontPlayTimeDec = false;
			}
			isEventValue = value;
		}
	}

	public	int	leaderShotCharaNumValue = 0;

	public	int	leaderShotCharaNum
	{
		get
		{
			return leaderShotCharaNumValue;
		}
		set
		{
			leaderShotCharaNumValue = value;
		}
	}

	/// <summary>
	/// Set once by Initialize from master shot SUPPORT_SHOTID; Update compares supportShotCounter
	/// against its interval.
	/// </summary>
	public	MasterShot.Detail SUPPORT_SHOT_MASTER{ get; protected set; }
	public	GameObject	SUPPORT_SHOT_PREFAB{ get; protected set; }

	public	GameObject	FEVER_EFFECT_PREFAB{ get; protected set; }

	public	GamePlayerCharaBase	leaderPlayerChara{ get; protected set; }

	public	int	charaCount{ get; protected set; }
	public	uint	charaAddCount{ get; protected set; }

	public	bool	isLeaderChangeMode{ get; protected set; }
	public	bool	isTouch{ get; protected set; }

	public	bool	isFever{ get; protected set; }
	public	bool	isFeverEnd{ get; protected set; }
	/// <summary>
	/// Seconds left in the window after a fever, counted down in Update.
	/// </summary>
	public	float	mFeverEndTime { get; protected set; }

	public	float	playTime{ get; protected set; }

	public long score_zako { get; protected set; }

	public long score_boss { get; protected set; }

	public long score_bonus { get; protected set; }

	/// <summary>
	/// Raised by one per AddSupportShotPower call and zeroed by ResetSupportShotPower, which
	/// SettingCardItem calls.
	/// </summary>
	public	ulong	supporShotPower { get; protected set; }

	public	bool	isInvisible { get; protected set; }

	public	bool	isPowerUp { get; protected set; }
	protected float powerUpRate{ get; set; }

	public	int	destoryEnemyNum{ get; protected set; }
	public	int	destoryBossNum{ get; protected set; }

	public	GamePlayerTalk	talkObject{ get; protected set; }
/// <summary>
/// Master ID of the support most recently removed by RemoveSupportChara;
/// GetSupportDamageCharacterId reads it and sets it back to 0.
/// </summary>
public int DamageSupportCharaNo{ get; protected set; }
#endregion	//Public Parameter.

#region	Private(Protected) Parameter.
	protected GameMainController gameMainController;
	protected Transform	transField;
	[SerializeField]
	protected	Vector3	tmpLocalPos;
	protected	Vector3	tmpEventMoveVec;
	protected	MasterPlayer.FormationPos[]	arrayFormationPos;
	/// <summary>
	/// Counted down during leader selection; picks are taken only once TimeCounterDec returns true
	/// for it.
	/// </summary>
	protected float changeCharaDelay;
	protected GamePlayerCharaBase prevLeaderChara;
	/// <summary>
	/// Characters picked in leader selection, in touch order; the pick loop stops at 3 entries and
	/// at leaderShotCharaNum.
	/// </summary>
	protected	GamePlayerCharaBase[]	touchCharaArray	= new GamePlayerCharaBase[10];
	protected	int	touchCharaNum = 0;
	protected	Vector2	touchStartPos	= Vector2.zero;
	protected	Vector2	touchEndPos		= Vector2.zero;
	protected	Vector2	touchPrevPos;
	protected float touchCounter;
	protected bool isResetMove;
	protected float resetMoveCounter;
	protected float feverCounter;
	/// <summary>
	/// Runs from 0 up to 2 at 2 units per second during a fever and then wraps to 0, so one cycle
	/// lasts one second.
	/// </summary>
	public	float feverEffectCounter;
	public	float	supportShotCounter;
	public long coin;
	public long score;
	protected float invisibleCounter;
	protected float invisibleDontMoveCounter;
	protected bool isAutoCapture;
	public float autoCaptureTime;
	public float autoCaptureMaxTime;
	public float powerUpTime;
	public float powerUpMaxTime;
	public int helpCatNum;
	protected float skillScoreUpRate = 1.0f;
	protected float cardItemAttackUp = 0f;
	protected int skillAttackUpNum = 0;
	protected float skillUpRateItemAppear = 1.0f;
	protected float skillAddCoinAppearNum = 0.0f;
	protected float skillDownUfoAppearTime = 0.0f;
	/// <summary>
	/// charaNo values reported through AddDamageChara and waiting to be handled in Update;
	/// duplicates are dropped on entry.
	/// </summary>
	protected List<int> damageCharaList;
	/// <summary>
	/// Frames skip the damage step while this stays above zero; AddDamageChara sets it to
	/// DAMAGE_DELAY.
	/// </summary>
	protected	float	damageDelay	= 0;
	protected	float	mNextStageEventWait	= 0;
	private float mItemPlusTime = 0.0f;
	private bool isPlay = false;

	protected float CoinAlpha = 0.0f;

	public bool IsDebugSupportShotStop;
	

	/// <summary>
	/// Update does nothing until this is called, and Start sets the flag back to false.
	/// </summary>
	public void play()
	{
		isPlay = true;
	}
#endregion	//Private(Protected) Parameter.


	/// <summary>
	/// Resets kill counts, the add counter and the damage queue; Update needs damageCharaList to
	/// exist before it can run.
	/// </summary>
	private void Start()
	{
		isInvisible = false;
		damageCharaList = new List<int>();
		supportShotCounter = 0.0f;
		destoryEnemyNum = 0;
		destoryBossNum = 0;
		charaAddCount = 0;
		isPlay = false;
	}


	/// <summary>
	/// Runs once per frame in a fixed order: touch state and coin fade, leader-selection picks, the
	/// pause check, movement, swipe detection, timers, shots, fever or damage, and then
	/// invincibility timers.
	/// </summary>
	private void Update ()
	{
		bool mainGamePause = GameMainController.GetInstance().MainGamePause;
		// Returning before isPlay is set leaves all touch and timer state untouched until play()
		// is called.
		if ( !isPlay )
		{
			return;
		}

		bool isDownRemote = false;
		bool isUpRemote = false;
		bool isDownLocal = false;

		int	touchCount = Input.touchCount;
		// Off-screen sentinel for frames without exactly one touch; two or more fingers count as a
		// release.
		Vector3	inputPos = (Vector3)new Vector2( -1000f, -1000f );
		if ( touchCount == 1 )
		{
			Touch	touch = Input.touches[0];
			Vector3	worldTouchPos = Camera.main.ScreenToWorldPoint( (Vector3)touch.position );
			inputPos = (Vector3)new Vector2( worldTouchPos.x, worldTouchPos.y );
			isDownRemote = ( true );
		}

		// Only a single touch counts as pressed, with its screen position turned into a world x
		// and y by the main camera.
		if ( isDownRemote )
		{
			// touchPrevPos is kept one frame behind touchEndPos, so their x difference is this
			// frame's drag; on the first frame of a touch both are set to the start point, which
			// gives a drag of 0.
			touchPrevPos = touchEndPos;
			touchEndPos = (Vector2)inputPos;
			touchCounter += Time.deltaTime;
			// isDownLocal marks only the first frame of a touch, which the leader-selection pick
			// and the re-layout below depend on.
			if ( !isTouch )
			{
				isTouch = true;
				touchStartPos = inputPos;
				touchPrevPos = inputPos;
				touchCounter = 0f;
				isDownLocal = true;
			}

			if ( !mainGamePause )
			{
				// While a finger is down the coin sprites under RootCoins fade out at 2 alpha per
				// second, 0.5 s from full to none, and the root is switched off once alpha goes
				// below 0.
				SetAlphaTk2dSpriteChild( RootCoins, CoinAlpha );
				if ( CoinAlpha > 0.0f )
				{
					CoinAlpha -= Time.deltaTime / 0.5f;

					if ( CoinAlpha < 0.0f )
					{
						CoinAlpha = 0.0f;
						RootCoins.SetActive( false );
					}
				}
			}
		}
		else
		{
			// isUpRemote is set only on the first frame after the finger lifts, which is when
			// swipes are judged.
			if (isTouch)
			{
				isTouch = false;
				isUpRemote = (true);
			}

			if ( !mainGamePause )
			{
				// After a release RootCoins is switched back on at alpha 0 and fades in over 0.5
				// s.
				if ( RootCoins.activeSelf == false )
				{
					RootCoins.SetActive( true );
					CoinAlpha = 0.0f;
				}

				SetAlphaTk2dSpriteChild( RootCoins, CoinAlpha );
				if ( CoinAlpha < 1.0f )
				{
					CoinAlpha += Time.deltaTime / 0.5f;

					if ( CoinAlpha >= 1.0f )
					{
						CoinAlpha = 1.0f;
					}
				}
			}
		}


		// This block comes before the pause check, so picks are still taken while MainGamePause is
		// set. A pick happens only on the first frame of a touch and after changeCharaDelay has
		// run out.
		if ( isLeaderChangeMode && !isResetMove )
		{
			if ( GameFieldObjBase.TimeCounterDec( ref changeCharaDelay ) )
			{
				if (  isDownLocal )
				{
					if ( touchCharaNum < leaderShotCharaNum )
					{
						Vector3 pos = inputPos;
						pos.z = GameMainController.GetInstance().transLeaderChange.position.z;
						// Only colliders on physics layer 30 are hit; the sphere is placed at the
						// depth of transLeaderChange so it meets the icons shown there.
						Collider[] colliders = Physics.OverlapSphere( pos, LEADER_CHANGE_TOUCH_RADIUS, 1 << 30 );
						if ( colliders != null )
						{
							if ( colliders.Length > 0 )
							{
								GamePlayerLeaderChangeChara	chara = colliders[0].GetComponent<GamePlayerLeaderChangeChara>();
								if ( chara != null )
								{
									if ( chara.linkPlayer != null )
									{
										GamePlayerCharaBase	targetChara = chara.linkPlayer;
										int no = targetChara.charaNo;
										// Linear search by charaNo: i reaches touchCharaNum only
										// when the character has not been picked yet, so one
										// character is never stored twice.
										int i = 0;
										for ( i = 0; i < touchCharaNum; i ++ )
										{
											if ( no == touchCharaArray[i].charaNo )
											{
												break;
											}
										}
										if ( i >= touchCharaNum )
										{
											touchCharaArray[touchCharaNum] = chara.linkPlayer;
											touchCharaNum ++;
										}
									}
								}
							}
						}
			
					}

					// Selection closes as soon as the first pick is a fever character, or once the
					// picks reach leaderShotCharaNum or 3. Initialize sets leaderShotCharaNum to
					// 1, so one pick closes it unless that value is changed elsewhere.
					if ( ( touchCharaNum == 1 && touchCharaArray[0].isFever ) || 
						( touchCharaNum >= leaderShotCharaNum || touchCharaNum >= 3 ) )
					{
						LeaderChangeModeClose();
					}
				}
			}
		}


		// Everything below is game simulation and stops while the main game is paused.
		if ( GameMainController.GetInstance().MainGamePause )
		{
			return;
		}


		// The formation is laid out again on touch down and on release.
		if ( isDownLocal || isUpRemote )
		{
			UpdateAllPlayerCharaPos();
		}
		// Dragging is blocked during the post-hit freeze (invisibleDontMoveCounter), during the
		// centring slide, and in leader selection.
		if ( !isResetMove && !( invisibleDontMoveCounter > 0.0f ) )
		{
			if ( !isDontMove && !isLeaderChangeMode )
			{
				if ( isTouch )
				{
					if ( touchCount == 1 )
					{
						float	moveX = 0f;

						moveX = touchEndPos.x - touchPrevPos.x;
						// The drag is scaled by the sensitivity option plus one; for example, a
						// 10-unit drag at sensitivity 1 moves the formation 20 units.
						moveX = moveX * ( SingletonMonoBehaviour<Global>.Instance.Options.Sensitivity + 1 );

						if ( moveX != 0f )
						{
							// Counts of 10 and more use the 9-cat bounding box, the largest that
							// FormationSizeArrayInit computes.
							int charaCountN = charaCount;
							if ( charaCountN >= PLAYERPOS_FEVER_STARTCOUNT )
							{
								charaCountN = ( PLAYERPOS_FEVER_STARTCOUNT - 1 );
							}

							float	playerWidth = 0f;
							// In a fever the width grows by 60 per cat plus 34; for example, 5
							// cats give 334. Otherwise the width is the half box width plus one
							// cat width, so a 100-unit box gives 118.
							if ( isFever )
							{
								playerWidth = 60f * charaCount + 34f;
							}
							else
							{
								playerWidth = PLAYER_FORMATION_SIZE_ARRAY[charaCountN].x * 0.5f + DEFAULT_CHARA_WIDTH;
							}
							float currentMovePos = tmpLocalPos.x;
							currentMovePos += moveX;
							float playerPosX = base.transform.position.x;

							// The clamp keeps the centre at least half the width inside 0 and 640,
							// in local terms. With playerPosX 0 and width 118 the centre stays
							// between 59 and 581.
							if ( currentMovePos < MOVE_X_MIN + playerWidth * 0.5f - playerPosX )
							{
								currentMovePos = MOVE_X_MIN + playerWidth * 0.5f - playerPosX;
							}
							else if ( currentMovePos >= MOVE_X_MAX - playerWidth * 0.5f - playerPosX )
							{
								currentMovePos = MOVE_X_MAX - playerWidth * 0.5f - playerPosX;
							}

							// moveX is worked out again after clamping, so the characters move
							// only as far as the centre really moved.
							moveX = currentMovePos - tmpLocalPos.x;
							tmpLocalPos.x = currentMovePos;

							// Each character gets the same delta through AddNextPos, with true as
							// its third argument (the centring slide passes false).
							GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
							foreach ( GamePlayerCharaBase player in players )
							{
								player.AddNextPos( moveX, 0f, true );
							}
						}
					}
				}
			}
		}
		else if ( isResetMove )
		{
			// Slides the centre toward the middle of the play area at 500 units per second. From
			// 100 toward 320 at 0.1 s per frame it moves 50 per frame, with the last step clamped
			// to 320; the slide ends on the next frame, when the x values are equal.
			bool	isMove = false;

			float	moveX = 0f;
			float playerPosX = base.transform.position.x;
			float	currentMovePos = tmpLocalPos.x;

			float speed = 1f;
			float centerPos = MOVE_X_MIN + ( MOVE_X_MAX - MOVE_X_MIN ) * 0.5f - playerPosX;

			speed = PLAYER_RESETMOVE_SPEED * Time.deltaTime;
			if ( tmpLocalPos.x < centerPos )
			{
				currentMovePos += speed;
				if ( currentMovePos > centerPos )
				{
					currentMovePos = centerPos;
				}
				isMove = true;
			}
			else if ( tmpLocalPos.x > centerPos )
			{
				currentMovePos -= speed;
				if ( currentMovePos < centerPos )
				{
					currentMovePos = centerPos;
				}
				isMove = true;
			}
			else
			{
				isResetMove = false;
			}

			if ( isMove )
			{
				moveX = currentMovePos - tmpLocalPos.x;
				tmpLocalPos.x += moveX;

				GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
				foreach ( GamePlayerCharaBase player in players )
				{
					player.AddNextPos( moveX, 0f, false );
				}
			}
		}



		// The post-fever window runs out once mFeverEndTime reaches 0.
		if ( isFeverEnd )
		{
			mFeverEndTime -= Time.deltaTime;
			if ( mFeverEndTime <= 0f )
			{
				isFeverEnd = false;
				mFeverEndTime = 0;
			}
		}

		// Swipes are judged only with two or more cats and outside invincibility, movement locks,
		// fever, events and leader selection.
		if ( !isInvisible && !isDontMove && !isFever && !isEvent && !isLeaderChangeMode && charaCount > 1 )
		{
			if ( isUpRemote )
			{
				Vector2	touchVec = ( touchEndPos - touchStartPos );
				// Atan2(x, y) gives the angle from straight up, in degrees: 0 is upward, ±90 is
				// sideways and ±180 is downward.
				float touchAngle = Mathf.Atan2( touchVec.x, touchVec.y ) * 180 / Mathf.PI;
				float touchDistance = Vector2.Distance( touchStartPos, touchEndPos );
				// A flick up within 60° of vertical, lasting at most 0.3 s and covering at least
				// 60 units, starts a fever when the main controller reports a fever character.
				if ( touchAngle >= -60f && touchAngle <= 60f && touchCounter <= 0.3f && touchDistance >= 60f )
				{
					if ( GameMainController.GetInstance().IsFeverChara() )
					{
						GameMainController.GetInstance().StartFever();
					}
				}
		
				// A flick down within 60° of vertical, with the same time and distance limits,
				// opens leader selection.
				if ( touchAngle <= -120f || touchAngle >= 120f )
				{
					if ( touchDistance >= 60f && touchCounter <= 0.3f )
					{
						LeaderChangeModeOpen();
					}
				}
			}
		}

		// The play-time, power-up and auto-capture timers stop together during events.
		if ( !isDontPlayTimeDec )
		{
			UpdateAutoCapture();
			UpdatePowerUpRate();
			UpdatePlayTime();
		}

		// Every character's ShotUpdate runs before the counter is reset, so for one frame they all
		// see supportShotCounter at or past the support shot interval.
		if ( !isDontShot && !isLeaderChangeMode )
		{
			if ( IsDebugSupportShotStop )
			{
				supportShotCounter = 0.0f;
			}
			else
			{
				supportShotCounter += Time.deltaTime;
			}
			GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
			foreach ( GamePlayerCharaBase player in players )
			{
				player.ShotUpdate();
			}
			if ( supportShotCounter >= SUPPORT_SHOT_MASTER.interval )
			{
				supportShotCounter = 0;
			}
		}


		// During a fever, hits are not handled and the fever runs until feverCounter is used up.
		if ( isFever )
		{
			feverEffectCounter += 2f * Time.deltaTime;
			if ( feverEffectCounter > 2.0f )
			{
				feverEffectCounter = 0;
			}
			if ( GameFieldObjBase.TimeCounterDec( ref feverCounter ) )
			{
				FeverEnd();
			}

		}
		else if ( !isInvisible && damageCharaList.Count > 0 )
		{
			// Damage is handled only outside fever and invincibility; the hit sets isInvisible,
			// which closes this branch after one hit.
			GameAudioController.GetInstance().PlaySE( GameAudioController.SE.VOICE_3 );
			GameAudioController.GetInstance().PlaySE( GameAudioController.SE.PLAYER_DAMAGE );
			if ( damageDelay > 0f )
			{
				GameFieldObjBase.TimeCounterDec( ref damageDelay );
			}
			else
			{
				int damageNum = -1;
				bool isDamage = false;

				GamePlayerCharaBase[] arrayChara = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
				// With only one character left the leader is hit, which ends the game. Otherwise
				// the support picked by GetMostOldSupportCharaNo is hit and the leader is spared.
				if ( arrayChara.Length == 1 )
				{
					LeaderDamage();
					talkObject.PlayTalk( GamePlayerTalk.TYPE.DAMAGE );
					damageCharaList.Clear();
					isDamage = true;
				}
				else
				{
					damageNum = GetMostOldSupportCharaNo();
				}

				// A number of 0 or -1 means no support could be chosen, so nothing is removed and
				// the damage effect is skipped.
				if ( damageNum > 0 )
				{
					SupportDamage( damageNum );
					GameAudioController.GetInstance().PlaySE( GameAudioController.SE.PLAYER_DAMAGE );
					talkObject.PlayTalk( GamePlayerTalk.TYPE.DAMAGE );
					isDamage = true;
				}

				if ( isDamage )
				{
					foreach ( GamePlayerCharaBase chara in arrayChara )
					{
						chara.DamageEffect();
					}
				}

				// The whole queue is cleared, so several hits reported in the same frame cost only
				// one cat.
				damageCharaList.Clear();

				UpdateAllPlayerCharaPos();
			}
		}

		// isInvisible ends when invisibleCounter runs out; the movement freeze has its own
		// counter, which is cleared in the block below.
		if ( isInvisible )
		{
			invisibleCounter -= Time.deltaTime;
			if ( invisibleCounter <= 0.0f )
			{
				isInvisible = false;
			}
		}
		if ( invisibleDontMoveCounter > 0.0f )
		{
			invisibleDontMoveCounter -= Time.deltaTime;
			if ( invisibleCounter <= 0.0f )
			{
				invisibleDontMoveCounter = 0.0f;
			}
		}
	}


	/// <summary>
	/// Call order matters here: the formation table must be loaded before FormationSizeArrayInit,
	/// and the leader must exist before ChangeLeader and SettingCardItem.
	/// </summary>
	public void Initialize( Transform field, int leaderCharaID )
	{
		MasterData	masterDataInst	= SingletonMonoBehaviour<MasterData>.Instance;
		if ( masterDataInst != null )
		{
			arrayFormationPos = masterDataInst.Player.formationPos;
		}
		// Runs once; the size table is kept after the first call.
		FormationSizeArrayInit();

		// One pick ends leader selection (see the check in Update).
		leaderShotCharaNum = 1;

		GameObject	gameController = GameObject.FindWithTag("GameController"); 
		gameMainController = gameController.GetComponent<GameMainController>();

		tmpLocalPos = Vector3.zero;
		tmpEventMoveVec = Vector3.zero;

		score = 0;
		coin = 0;
		powerUpRate = 1f;

		//Player時間初期化
		playTime = ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYER_DEFAULT_START_TIME );

		// The support shot master and prefab are loaded only when not already present, so a second
		// Initialize reuses them.
		if ( SUPPORT_SHOT_PREFAB == null )
		{
			MasterShot.Detail master = masterDataInst.Shots.FindID( SUPPORT_SHOTID );
			if ( master != null )
			{
				SUPPORT_SHOT_MASTER = master;
				GameObject prefab = GameShotBase.loadShot( SUPPORT_SHOTID );
				GameFieldObjBase.GetComponentsActionAll<GameShotBase>( prefab.transform, GameShotBase.Action_ShotSetOriginal );
				prefab.name = "support shot";
				SUPPORT_SHOT_PREFAB = prefab;
			}
		}

		if ( FEVER_EFFECT_PREFAB == null )
		{
			FEVER_EFFECT_PREFAB = GameEffectBase.loadEffectDirect( FEVER_EFFECTID );
			GameFieldObjBase.GetComponentsActionAll<GameEffectBase>( base.transform, GameFieldObjBase.Action_SetOriginal );
			FEVER_EFFECT_PREFAB.transform.position = base.transform.position;
			FEVER_EFFECT_PREFAB.transform.parent = base.transform;
			FEVER_EFFECT_PREFAB.name = "fever effect";
			FEVER_EFFECT_PREFAB.gameObject.renderer.enabled = false;
		}

		string bundleName = string.Format( "GameMain/PlayerChara/PlayerTalk000" );
		GameObject talkPrefab = Resources.Load( bundleName ) as GameObject;
		GameObject talkObj = Instantiate( talkPrefab, talkPrefab.transform.localPosition, talkPrefab.transform.rotation ) as GameObject;
		talkObject = talkObj.GetComponent<GamePlayerTalk>();
		talkObj.transform.position = base.transform.position;
		talkObj.transform.parent = base.transform;


		transField = field;

		// The leader is created with add number 0, so it ranks as the oldest, and its starting
		// position is moved 160 right and 180 down.
		GameObject	leaderChara = GamePlayerCharaBase.LoadPlayerChara( leaderCharaID );
		leaderPlayerChara = leaderChara.GetComponent<GamePlayerCharaBase>();
		charaAddCount = 0;
		leaderPlayerChara.Initialize( field, base.transform, Vector3.zero, true, charaAddCount );
		leaderPlayerChara.AddSelectedLeaderNum();
		leaderPlayerChara.SelectedLeaderNum = 1;
		leaderPlayerChara.currentPos.x += 160;
		leaderPlayerChara.currentPos.y += -180;
		charaAddCount ++;

		charaCount ++;

		// ChangeLeader marks the charaNo 0 child as leader; with only the new cat present, that is
		// this one.
		ChangeLeader();
		UpdateAllPlayerCharaPos();




		
		// Builds the IDs the UFO may bring. Every unlocked character is included, and a locked one
		// only when it can be bought and its shot is not FEVER_SHOTID; ID 0 is skipped.
		ufoCharaIDList = new List<int>();
		CharacterData.Detail[] charaDetails = SingletonMonoBehaviour<Global>.Instance.User.Characters.Details;


		string str = "UfoAppearChara[";
		
		foreach( CharacterData.Detail chara in charaDetails )
		{
			if ( chara.Id == 0 )
				continue;
			if ( chara.Unlock )
			{
				ufoCharaIDList.Add( chara.Id );
				str = str + chara.Id.ToString() + ",";
			}
			else
			{
				MasterCharacter.Detail	targetCharaMaster = masterDataInst.Characters.FindID( chara.Id );
				if ( targetCharaMaster.shotTypeID == FEVER_SHOTID )
				{
					continue;
				}

				bool buyEnable = true;
					buyEnable = MasterCharacter.IsBuyEnable( targetCharaMaster.ID ) == MasterCharacter.CHARA_LOCK_STATE.BUY_ENABLE;

				if ( buyEnable )
				{
					ufoCharaIDList.Add( chara.Id );
					str = str + chara.Id.ToString() + ",";
				}
			}
		}
		str += "]";



		SettingCardItem();

		// Play time is capped at 99.9 after all setup.
		if ( playTime > 99.9f )
		{
			playTime = 99.9f;
		}

	}


	/// <summary>
	/// Reads the leader's skill; a leader with no skill gets ID 0 and parameter 0.
	/// </summary>
	public void LeaderSkillUpdate()
	{
		MasterCharacterSkill.Detail	skill	= leaderPlayerChara.masterDetail.skill;
		MasterCharacterSkill.LEADER_SKILL	id = (MasterCharacterSkill.LEADER_SKILL)( ( skill == null ) ? 0 : skill.ID );
		float param = 0;
		if ( skill != null )
		{
			param = skill.param;
		}
		SettingLeaderSkill( id, param );
	}


	public void SettingCardItem()
	{
		// Picks up the attack-up card value and resets support shot power.
		cardItemAttackUp = GameMainController.GetInstance().cardItem.GetCardItemPower( MasterCardItem.TYPE.ATK_UP );
		ResetSupportShotPower();
	}


	public	bool	skillIsPredator{ get; protected set; }
	public	int	skillIsPredatorPlusScore{ get; protected set; }
	protected	int	skillFeverPopRate = 0;

	protected	bool	skillIsAutoCapture = false;
	protected	float	skillAutoCaptureRadius = 0f;
	/// <summary>
	/// An auto-capture item gives a fixed 180 radius, which takes priority over a leader skill
	/// radius; with neither the result is 0.
	/// </summary>
	public float GetAutoCaptureRadius()
	{
		if ( isAutoCapture )
		{
			return 180f;
		}
		if ( skillIsAutoCapture )
		{
			return skillAutoCaptureRadius;
		}
		return 0f;
	}
	/// <summary>
	/// Distances are 2D, measured from the formation centre (transform position plus tmpLocalPos).
	/// During a fever every position counts as captured.
	/// </summary>
	public bool IsAutoCapture( Vector3 pos )
	{
		if ( isFever )
		{
			return true;
		}

		if ( isAutoCapture )
		{
			float divR = 180f;
			float distance = Vector2.Distance( pos, base.transform.position + tmpLocalPos );
			if ( distance <= divR )
			{
				return true;
			}
		}

		if ( skillIsAutoCapture )
		{
			int charaCountN = charaCount;
			if ( charaCountN >= PLAYERPOS_FEVER_STARTCOUNT )
			{
				charaCountN = ( PLAYERPOS_FEVER_STARTCOUNT - 1 );
			}
			float	radiusRate	= 0f;
			float distance = Vector2.Distance( pos, base.transform.position + tmpLocalPos );
			if ( distance <= skillAutoCaptureRadius + radiusRate )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// All skill effects are reset first, so switching leaders never carries the old leader's
	/// effect over.
	/// </summary>
	protected	void	SettingLeaderSkill( MasterCharacterSkill.LEADER_SKILL skillNo, float param )
	{
		skillIsPredator = false;

		skillFeverPopRate = 0;
		skillScoreUpRate = 1.0f;
		skillAttackUpNum = 0;
		skillUpRateItemAppear = 1.0f;
		skillIsAutoCapture = false;
		skillDownUfoAppearTime = 0.0f;
		skillAddCoinAppearNum = 0.0f;

		switch ( skillNo )
		{
		case MasterCharacterSkill.LEADER_SKILL.CAPTURE_S:
		case MasterCharacterSkill.LEADER_SKILL.CAPTURE_L:
			skillIsAutoCapture = true;
			skillAutoCaptureRadius = param;
			break;
		case MasterCharacterSkill.LEADER_SKILL.COINPLUS_S:
		case MasterCharacterSkill.LEADER_SKILL.COINPLUS_L:
			skillAddCoinAppearNum = param;
			break;
		case MasterCharacterSkill.LEADER_SKILL.SCOREUP_S:
		case MasterCharacterSkill.LEADER_SKILL.SCOREUP_L:
			skillScoreUpRate = param;
			break;
		// Predator turns every support (charaNo other than 0) over to SupportPredation and sets
		// the count back to one cat.
		case MasterCharacterSkill.LEADER_SKILL.PREDATOR:
			skillIsPredator = true;
			skillIsPredatorPlusScore = (int)param;
			GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
			foreach ( GamePlayerCharaBase player in players )
			{
				if ( player.charaNo != 0 )
				{
					player.SupportPredation();
				}
			}
			charaCount = 1;
			break;
		case MasterCharacterSkill.LEADER_SKILL.ITEMRATEUP_S:
		case MasterCharacterSkill.LEADER_SKILL.ITEMRATEUP_L:
			skillUpRateItemAppear = param;
			break;
		case MasterCharacterSkill.LEADER_SKILL.ATTACKUP_S:
		case MasterCharacterSkill.LEADER_SKILL.ATTACKUP_L:
			skillAttackUpNum = (int)param;
			break;
		case MasterCharacterSkill.LEADER_SKILL.FEVERRATEUP_S:
		case MasterCharacterSkill.LEADER_SKILL.FEVERRATEUP_L:
			skillFeverPopRate = (int)param;
			break;

			// ufo出現率増加
		case MasterCharacterSkill.LEADER_SKILL.UFORATEUP_S:
		case MasterCharacterSkill.LEADER_SKILL.UFORATEUP_L:
			skillDownUfoAppearTime = param;
			break;

		// ステージボス撃破時スコア増加
		case MasterCharacterSkill.LEADER_SKILL.BOSSUP_S:
		case MasterCharacterSkill.LEADER_SKILL.BOSSUP_L:
			break;

		// ステージボス撃破時コイン出現率増加
		case MasterCharacterSkill.LEADER_SKILL.COINUP_S:
		case MasterCharacterSkill.LEADER_SKILL.COINUP_L:
			break;

		case MasterCharacterSkill.LEADER_SKILL.NONE:
			break;
		default:
			break;
		}
		// Runs after the fields are set, so the stage works from the new skill values.
		GameMainController.GetInstance().stage.SettingLeaderSkill();
	}
	

	/// <summary>
	/// Adds one per call; ResetSupportShotPower sets it back to 0.
	/// </summary>
	public	void	AddSupportShotPower()
	{
		int supportNum = 1;
		supporShotPower += (ulong)supportNum;
	}
	public	void	ResetSupportShotPower()
	{
		supporShotPower = 0;
	}

	public float GetSkillAddCoinAppearNum()
	{
		return skillAddCoinAppearNum;
	}
	public float GetSkillUpRateItemAppear()
	{
		return skillUpRateItemAppear;
	}
	public int GetSkillFeverPopRate()
	{
		return skillFeverPopRate;
	}
	public float GetSkillDownUfoAppearTime()
	{
		return skillDownUfoAppearTime;
	}
	public Vector3 GetBasePos()
	{
		return tmpLocalPos;
	}
	public Vector3 GetPosition()
	{
		return tmpLocalPos + base.transform.position;
	}
	public int GetCharaCount()
	{
		return charaCount;
	}

	/// <summary>
	/// Adds a support silently, without the sounds or the helpCatNum count that AddSupport adds.
	/// </summary>
	public GameObject AddStartSupport( int supportPlayerCharaID )
	{
		// Before the add counter overflows, ResetAddCount packs the existing add numbers into
		// small ranks.
		if ( charaAddCount >= uint.MaxValue )
		{
			ResetAddCount();
		}

		GameObject	addPlayerChara = GamePlayerCharaBase.LoadPlayerChara( supportPlayerCharaID );
		addPlayerChara.GetComponent<GamePlayerCharaBase>().Initialize( transField, base.transform, GetBasePos(), false, charaAddCount );
		charaCount ++;
		charaAddCount ++;
		return addPlayerChara;
	}
	/// <summary>
	/// The new support's add number is the current charaAddCount, so its add number is higher than
	/// any other cat's and GetMostOldSupportCharaNo picks it last among cats with the same
	/// SelectedLeaderNum.
	/// </summary>
	public GameObject AddSupport( int supportPlayerCharaID )
	{
		if ( charaAddCount >= uint.MaxValue )
		{
			ResetAddCount();
		}

		helpCatNum ++;
		GameObject	addPlayerChara = GamePlayerCharaBase.LoadPlayerChara( supportPlayerCharaID );
		addPlayerChara.GetComponent<GamePlayerCharaBase>().Initialize( transField, base.transform, GetBasePos(), false, charaAddCount );
		charaCount ++;
		charaAddCount ++;
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.VOICE_1 );
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.GET_CAT );
		return addPlayerChara;
	}
	/// <summary>
	/// Same as AddSupport, but takes an existing object instead of loading a new one.
	/// </summary>
	public GameObject AddSupportGameObject( GameObject chara )
	{
		if ( charaAddCount >= uint.MaxValue )
		{
			ResetAddCount();
		}

		helpCatNum ++;
		chara.GetComponent<GamePlayerCharaBase>().Initialize( transField, base.transform, GetBasePos(), false, charaAddCount );
		charaCount ++;
		charaAddCount ++;
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.VOICE_1 );
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.GET_CAT );
		return chara;
	}

	/// <summary>
	/// Replaces each add number with its rank: the count of values smaller than it, with the leader
	/// counted as 0. For example, [0, 7, 3] becomes [0, 2, 1]. Equal values share a rank, so the
	/// age order is kept.
	/// </summary>
	private void ResetAddCount()
	{
		GamePlayerCharaBase[]	players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		uint[]	list = new uint[players.Length];
		uint i = 0;
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.charaNo == leaderPlayerChara.charaNo )
			{
				list[i] = 0;
			}
			else
			{
				list[i] = player.AddNumber;
			}
			i ++;
		}
		uint[]	list2 = new uint[players.Length];
		for ( int j = 0; j < list.Length; j ++ )
		{
			uint count = 0;
			uint check = list[j];
			for ( int k = 0; k < list.Length; k ++ )
			{
				if ( check > list[k] )
				{
					count ++;
				}
			}
			list2[j] = count;
		}
		i = 0;
		foreach ( GamePlayerCharaBase player in players )
		{
			player.AddNumber = list2[i];
			i ++;
		}
		// The counter restarts at the number of children, above every rank just given.
		charaAddCount = i;
	}

	/// <summary>
	/// Opens leader selection: it clears earlier picks and the touch state, starts the pick delay,
	/// and switches off the pause button's collider while selection is open.
	/// </summary>
	protected void LeaderChangeModeOpen()
	{
		isLeaderChangeMode = true;

		changeCharaDelay = CHANGE_CHARA_TOUCH_DELAY;

		touchCharaNum = 0;
		isTouch = false;

		BoxCollider	pauseButtonCollider = GameMainController.GetInstance().hudManager.ButtonPause.GetComponent<BoxCollider>();
		pauseButtonCollider.enabled = false;

		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.CAT_FORMATION_OPEN );

		GamePlayerLeaderChange leaderChange = ((Component)GameMainController.GetInstance().transLeaderChange).GetComponent<GamePlayerLeaderChange>();
		leaderChange.Open();
	}

	/// <summary>
	/// Only asks the selection UI to close; the swap itself happens in OnLeaderChangeModeEnd.
	/// </summary>
	protected void LeaderChangeModeClose()
	{
		GamePlayerLeaderChange leaderChange = ((Component)GameMainController.GetInstance().transLeaderChange).GetComponent<GamePlayerLeaderChange>();
		leaderChange.Close();
	}

	/// <summary>
	/// Puts the picked characters into slots 0 upward and then makes slot 0 the leader. The current
	/// leader is saved first, so a fever can restore it later. The pause button comes back, the
	/// game is unpaused, and the formation and leader skill are refreshed.
	/// </summary>
	public virtual void OnLeaderChangeModeEnd()
	{
		prevLeaderChara = leaderPlayerChara;
		// Swaps run from the last pick to the first, so the first pick ends in slot 0. With picks
		// A in slot 4 and B in slot 2, slot 1 swaps with B and then slot 0 swaps with A.
		for ( int i = touchCharaNum - 1; i >= 0; i -- )
		{
			SwapChara( i, touchCharaArray[i].charaNo );
		}
		// If the new leader is a fever character, ChangeLeader starts the fever and keeps
		// prevLeaderChara; otherwise prevLeaderChara is cleared.
		ChangeLeader();



		isLeaderChangeMode = false;


		talkObject.PlayTalk( GamePlayerTalk.TYPE.LEADER_SELECT_END );

		GameMainController.GetInstance().SetMainGamePause( false );
		BoxCollider	pauseButtonCollider = GameMainController.GetInstance().hudManager.ButtonPause.GetComponent<BoxCollider>();
		pauseButtonCollider.enabled = true;

		UpdateAllPlayerCharaPos();

		LeaderSkillUpdate();
	}

	/// <summary>
	/// Makes a non-removed character with master ID 24 the leader through the single-pick path; if
	/// there are several, the last one in child order is used. Nothing happens during selection,
	/// the pick delay or a fever.
	/// </summary>
	public	void	FeverStartChangeLeader()
	{
		if ( isLeaderChangeMode || changeCharaDelay > 0f || isFever )
		{
			return;
		}

		GamePlayerCharaBase	tmp = null;
		GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.GetMasterID() == 24 )
			{
				if ( !player.isRemove )
				{
					tmp = player;
				}
			}
		}
		if ( tmp != null )
		{
			touchCharaNum = 1;
			touchCharaArray[0] = tmp;
			OnLeaderChangeModeEnd();
		}
	}

	/// <summary>
	/// Counts non-removed characters with master ID 24, or returns 0 in the same cases that block
	/// FeverStartChangeLeader.
	/// </summary>
	public	int	GetFeverCharaNum()
	{
		if ( isLeaderChangeMode || changeCharaDelay > 0f || isFever )
		{
			return 0;
		}

		int num = 0;
		GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.GetMasterID() == 24 )
			{
				if ( !player.isRemove )
				{
					num ++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Marks the child in slot 0 as leader and all other children as not leader.
	/// </summary>
	public void ChangeLeader()
	{
		GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.charaNo == 0 )
			{
				player.isLeader = true;
				player.AddSelectedLeaderNum();
				
				leaderPlayerChara = player;
				// A fever leader starts a fever at once; prevLeaderChara is cleared only when the
				// leader is not a fever character, so FeverEnd can give back the old leader.
				if ( player.isFever )
				{
					FeverStart();
				}
				else
				{
					prevLeaderChara = null;
				}
			}
			else
			{
				player.isLeader = false;
			}
		}
	}

	/// <summary>
	/// Makes the given character leader at once through the selection-end path, without opening the
	/// selection UI.
	/// </summary>
	public void ChangeLeaderForce( GamePlayerCharaBase nextLeader )
	{
		touchCharaNum = 1;
		touchCharaArray[0] = nextLeader;

		OnLeaderChangeModeEnd();
	}

	/// <summary>
	/// Exchanges two slot numbers; nothing happens when either character is missing or already
	/// removed.
	/// </summary>
	public void SwapChara( int charaNo0, int charaNo1 )
	{
		if ( charaNo0 == charaNo1 )
		{
			return;
		}

		int no0 = charaNo0;
		int no1 = charaNo1;
		GamePlayerCharaBase chara0 = null;
		GamePlayerCharaBase chara1 = null;
		GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( no0 == player.charaNo )
			{
				chara0 = player;
			}
			if ( no1 == player.charaNo )
			{
				chara1 = player;
			}
		}
		if ( chara0 != null && chara1 != null )
		{
			if ( !chara0.isRemove && !chara1.isRemove )
			{
				chara0.charaNo = no1;
				chara1.charaNo = no0;
			}
		}
	}

	/// <summary>
	/// Picks the support to lose first: among non-removed supports other than the leader, those
	/// with the fewest SelectedLeaderNum, and then the lowest AddNumber among them. It returns that
	/// charaNo, or -1 when there is no support.
	/// </summary>
	public int GetMostOldSupportCharaNo()
	{
		int		deleteCharaNo = -1;
		uint	minAdd = uint.MaxValue;
		int		minindex = -1;
		GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();

		// 出した順に消える

		uint minSelectNum = uint.MaxValue;
		// First pass: find the smallest SelectedLeaderNum.
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.isRemove )
			{
				continue;
			}
			if ( leaderPlayerChara.charaNo == player.charaNo )
			{
				continue;
			}
			if ( minSelectNum > player.SelectedLeaderNum )
			{
				minSelectNum = player.SelectedLeaderNum;
			}
		}
		// Second pass: among the cats with that SelectedLeaderNum, take the earliest added.
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.isRemove )
			{
				continue;
			}
			if ( leaderPlayerChara.charaNo == player.charaNo )
			{
				continue;
			}
			if ( minSelectNum != player.SelectedLeaderNum )
			{
				continue;
			}
			if ( minAdd > player.AddNumber )
			{
				minAdd = player.AddNumber;
				minindex = player.charaNo;
			}
		}
		if ( minAdd != uint.MaxValue )
		{
			deleteCharaNo = minindex;
		}
		return deleteCharaNo;
	}

	/// <summary>
	/// A result of 0 or -1 means there is nothing to remove.
	/// </summary>
	public void RemoveMostOldSupportChara()
	{
		int minindex = GetMostOldSupportCharaNo();
		if ( minindex > 0 )
		{
			RemoveSupportChara( minindex );
		}
	}

	/// <summary>
	/// Removes the non-leader in the given slot and moves every higher slot down by one, so slots
	/// stay contiguous; for example, removing slot 2 of 0–4 turns 3 and 4 into 2 and 3.
	/// </summary>
	public void RemoveSupportChara( int charaNo )
	{
		bool success = false;
		GamePlayerCharaBase[]	players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.isLeader )
			{
				continue;
			}
			if ( player.charaNo == charaNo )
			{
				// The master ID is recorded before the character is flagged as removed.
				DamageSupportCharaNo = player.GetMasterID();

				player.SupportRemove();
				charaCount --;
				success = true;
				break;
			}
		}
		if ( success )
		{
			foreach ( GamePlayerCharaBase player in players )
			{
				if ( player.charaNo > charaNo )
				{
					player.charaNo --;
				}
			}
		}
	}

	/// <summary>
	/// Removes every non-leader and sets both the count and the add counter back to the leader
	/// alone.
	/// </summary>
	public void RemoveSupportCharaAll()
	{
		GamePlayerCharaBase[]	players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.isLeader )
			{
				continue;
			}
			player.SupportRemove();
		}
		charaAddCount = 1;
		charaCount = 1;
		UpdateAllPlayerCharaPos();
	}

	/// <summary>
	/// Like RemoveSupportChara, but calls SupportPredation and does not record
	/// DamageSupportCharaNo.
	/// </summary>
	public void PredationSupportChara( int charaNo )
	{
		bool success = false;
		GamePlayerCharaBase[]	players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.isLeader )
			{
				continue;
			}
			if ( player.charaNo == charaNo )
			{
				player.SupportPredation();
				charaCount --;
				success = true;
			}
		}
		if ( success )
		{
			foreach ( GamePlayerCharaBase player in players )
			{
				if ( player.charaNo > charaNo )
				{
					player.charaNo --;
				}
			}
		}
	}

	/// <summary>
	/// Each child works out its own target slot; the leader-selection flag is passed through to it.
	/// </summary>
	public	void	UpdateAllPlayerCharaPos()
	{
		GamePlayerCharaBase[]	players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			player.FormationPosChange( isLeaderChangeMode );
		}
	}

	/// <summary>
	/// Adds a hit only once per charaNo, and sets damageDelay back each time a new one is queued.
	/// </summary>
	public void AddDamageChara( int charaNo )
	{
		for ( int i = damageCharaList.Count, j = 0; j < i; j ++ )
		{
			if ( damageCharaList[j] == charaNo )
			{
				return;
			}
		}
		damageCharaList.Add( charaNo );
		damageDelay = DAMAGE_DELAY;
	}

	/// <summary>
	/// The leader being hit ends the game; the invincibility and freeze times are set from the
	/// default invincibility time as well.
	/// </summary>
	protected void LeaderDamage()
	{
		isInvisible = true;
		invisibleCounter = ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYER_DEFAULT_INIVISIBLE_TIME ) * 1.3f;
		invisibleDontMoveCounter = ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYER_DEFAULT_INIVISIBLE_TIME ) * 0.9f;
		GameMainController.GetInstance().SetGameover();
	}

	/// <summary>
	/// After removing the support, all cats are invincible for 1.3× the default invincibility time
	/// and frozen for 0.9× of it.
	/// </summary>
	protected void SupportDamage( int charaNo )
	{
		if ( charaNo == leaderPlayerChara.charaNo )
		{
			Debug.LogWarning( "SupportDamage chara is leader" );
			return;
		}

		RemoveSupportChara( charaNo );

		isInvisible = true;
		invisibleCounter = ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYER_DEFAULT_INIVISIBLE_TIME ) * 1.3f;
		invisibleDontMoveCounter = ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYER_DEFAULT_INIVISIBLE_TIME ) * 0.9f;

		UpdateAllPlayerCharaPos();
	}


	/// <summary>
	/// Reads a fever slot straight from master data, starting at PLAYERPOS_STARTINDEX[10]; it
	/// returns null when master data is absent.
	/// </summary>
	public	static MasterPlayer.FormationPos GetFormationPosFever( int charaNo )
	{
		int startIndex = 0;

		MasterData masterDataInst = SingletonMonoBehaviour<MasterData>.Instance;
		if ( masterDataInst == null )
		{
			return null;
		}

		startIndex = PLAYERPOS_STARTINDEX[PLAYERPOS_FEVER_STARTCOUNT];

		MasterPlayer.FormationPos master = masterDataInst.Player.formationPos[startIndex + charaNo];
		return master;
	}

	/// <summary>
	/// Bounding-box size of the formation for each count from 0 to 9; entry 10 stays zero.
	/// </summary>
	protected	Vector2[]	PLAYER_FORMATION_SIZE_ARRAY;
	protected void FormationSizeArrayInit()
	{
		if ( PLAYER_FORMATION_SIZE_ARRAY != null )
		{
			return;
		}

		PLAYER_FORMATION_SIZE_ARRAY = new Vector2[11];

		int startIndex = 0;
		// The minimum and maximum start at 0, so each box also contains the origin. For example,
		// two cats at x −30 and 30 give a width of 60, and a count of 0 gives a zero box.
		for ( int i = 0; i < PLAYERPOS_FEVER_STARTCOUNT; i ++ )
		{
			float minX = 0f;
			float maxX = 0f;
			float minY = 0f;
			float maxY = 0f;

			startIndex = PLAYERPOS_STARTINDEX[i];
			for ( int j = 0; j < i; j ++ )
			{
				MasterPlayer.FormationPos master = arrayFormationPos[startIndex + j];

				if ( master.x < minX )
				{
					minX = master.x;
				}
				if ( master.x > maxX )
				{
					maxX = master.x;
				}
				if ( master.y < minY )
				{
					minY = master.y;
				}
				if ( master.y > maxY )
				{
					maxY = master.y;
				}
			}

			PLAYER_FORMATION_SIZE_ARRAY[i].x = maxX - minX;
			PLAYER_FORMATION_SIZE_ARRAY[i].y = maxY - minY;
		}
	}

	/// <summary>
	/// Looks up the layout offset for a slot. The table is chosen by the current count, limited to
	/// 9, or the fever table during a fever; slots at 10 or above share row 10.
	/// </summary>
	public Vector3 GetFormationPos(int charaNo)
	{
		int startIndex = 0;
		if ( isFever )
		{
			startIndex = PLAYERPOS_STARTINDEX[PLAYERPOS_FEVER_STARTCOUNT];
		}
		else
		{
			int charaCountN = charaCount;
			if ( charaCountN >= PLAYERPOS_FEVER_STARTCOUNT )
			{
				charaCountN = ( PLAYERPOS_FEVER_STARTCOUNT - 1 );
			}
			startIndex = PLAYERPOS_STARTINDEX[charaCountN];
		}

		if ( charaNo >= PLAYERPOS_FEVER_STARTCOUNT )
		{
			charaNo = PLAYERPOS_FEVER_STARTCOUNT;
		}

		Vector3 pos = new Vector3(0, 0, 0);

		MasterPlayer.FormationPos master = arrayFormationPos[startIndex + charaNo];
		{
			pos.x = master.x;
		}
		// With an even count, or 10 or more, fever slots are moved 34 units left.
		if ( isFever )
		{
			if ( charaCount >= PLAYERPOS_FEVER_STARTCOUNT )
			{
				pos.x -= 34.0f;
			}
			else if ( charaCount % 2 == 0 )
			{
				pos.x -= 34.0f;
			}
		}
		pos.y = master.y;

		return pos;
	}

	/// <summary>
	/// Starting a fever closes leader selection, makes the cats invincible, starts the timer and
	/// begins the centring slide. Each character then gets its own FeverStart.
	/// </summary>
	public void FeverStart()
	{
		if ( isLeaderChangeMode )
		{
			isLeaderChangeMode = false;
		}

		isFever = true;
		feverCounter = ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYER_FEVER_TIME_DEFAULT );
		isInvisible = true;

		isResetMove = true;
		resetMoveCounter = PLAYER_RESETMOVE_SPEED;

		gameMainController.telop.StartTelop( GameTelop.TYPE.FEVER );

		GameAudioController.GetInstance().PlayJingle( GameAudioController.SE.JINGLE_FERVER, true );
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.FREVER );
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.VOICE_5 );
		GameAudioController.GetInstance().DownVolumeBGM( true );

		GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			player.FeverStart();
		}

		talkObject.PlayTalk( GamePlayerTalk.TYPE.FEVER_NOW );
	}
	
	/// <summary>
	/// When prevLeaderChara was kept, it swaps back into slot 0 and the fever leader, now in its
	/// old slot, is removed. For example, with L in slot 3 and fever cat F in slot 0, after the
	/// swap L is in slot 0 and F in slot 3, and slot 3 is removed.
	/// </summary>
	public void FeverEnd()
	{
		if ( !isFever )
		{
			return;
		}

		if ( prevLeaderChara != null )
		{
			int	deleteNo = prevLeaderChara.charaNo;
			SwapChara( 0, deleteNo );
			ChangeLeader();

			LeaderSkillUpdate();

			RemoveSupportChara( deleteNo );
		}

		GameAudioController.GetInstance().StopJingle( GameAudioController.SE.JINGLE_FERVER );
		GameAudioController.GetInstance().DownVolumeBGM( false );

		// The damage queue is cleared after the fever, so hits queued during it are dropped, and
		// isFeverEnd opens the 0.5 s window.
		isFever = false;
		isFeverEnd = true;
		mFeverEndTime = FEVER_END_NODAMAGE_TIME;

		UpdateAllPlayerCharaPos();

		damageCharaList.Clear();
		damageDelay = 0;


		GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			player.FeverEnd();
		}

		talkObject.PlayTalk( GamePlayerTalk.TYPE.FEVER_END );
	}


	public void FullRecoverPlayTime()
	{
		playTime = ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYTIME_MAX );
	}


	/// <summary>
	/// Nothing is added once play time is negative; otherwise the result is clamped to the range 0
	/// to PLAYTIME_MAX.
	/// </summary>
	public void AddPlayTime( float time )
	{
		if ( playTime < 0)
		{
			return;
		}

		playTime += time;
		if ( playTime < 0 )
		{
			playTime = 0;
		}
		if ( playTime > ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYTIME_MAX ) )
		{
			playTime = ConstData.GetFloatNum( ConstData.FLOAT_NUM.PLAYTIME_MAX );
		}
	}
	/// <summary>
	/// Counts down by the frame time and stops at 0.
	/// </summary>
	private void UpdatePlayTime()
	{
		playTime -= Time.deltaTime;
		if ( playTime < 0 )
		{
			playTime = 0;
		}
	}


	/// <summary>
	/// Total length is the given time plus mItemPlusTime. A zero or negative time turns
	/// auto-capture off.
	/// </summary>
	public void SetAutoCapture( float time )
	{
		autoCaptureMaxTime = time + mItemPlusTime;
		autoCaptureTime = autoCaptureMaxTime;
		isAutoCapture = ( time > 0f );
	}
	
	/// <summary>
	/// Ends auto-capture once TimeCounterDec returns true for the remaining time.
	/// </summary>
	private void UpdateAutoCapture()
	{
		if ( !isAutoCapture )
		{
			return;
		}
		if ( GameFieldObjBase.TimeCounterDec(ref autoCaptureTime) )
		{
			autoCaptureTime = 0f;
			isAutoCapture = false;
		}
	}


	/// <summary>
	/// A zero or negative time turns the power-up off, though the rate is still stored until Update
	/// resets it to 1.
	/// </summary>
	public void SetPowerUpRate( float time, float rate )
	{
		powerUpMaxTime = time + mItemPlusTime;
		powerUpTime = powerUpMaxTime;
		powerUpRate = rate;
		isPowerUp = ( time > 0f );
	}
	private void UpdatePowerUpRate()
	{
		if ( !isPowerUp )
		{
			return;
		}
		if ( GameFieldObjBase.TimeCounterDec(ref powerUpTime) )
		{
			powerUpRate = 1f;
			isPowerUp = false;
		}
	}


	/// <summary>
	/// Adds the card bonus (percent / 100), any power-up above 1 and a flat +1 on stage level 1.
	/// For example, a 20% card, a rate of 1.5 and level 1 give 1 + 0.2 + 0.5 + 1 = 2.7.
	/// </summary>
	public float GetAllPowerUpRate()
	{
		float powerUp = level1ShotPower;

		powerUp += GetItemAddAttackPower();
		if ( powerUpRate > 1f )
		{
			powerUp += powerUpRate - 1f;
		}

		if ( GameMainController.GetInstance().stage.StageLv == 1 )
		{
			powerUp += 1;
		}

		return powerUp;
	}

	/// <summary>
	/// Supports get only the power-up part: a rate of 1.5 gives 1.5, and rates at or below 1 give
	/// 1.
	/// </summary>
	public float GetSupportPowerUpRate()
	{
		float powerUp = 1f;

		if ( powerUpRate > 1f )
		{
			powerUp += powerUpRate - 1f;
		}

		return powerUp;
	}

	public int GetAttackUpNum()
	{
		return skillAttackUpNum;
	}

	public float GetItemAddAttackPower()
	{
		return cardItemAttackUp / 100f;
	}

	public void AddScore( int _score, bool bossflag )
	{
		AddScoreBase( _score, bossflag, false );
	}

	/// <summary>
	/// Bonus score goes only to the bonus total; other score goes to the boss or normal-enemy
	/// total. The total score is raised in every case, and each value is capped at SCORE_MAX.
	/// </summary>
	public void AddScoreBase( int _score, bool bossflag, bool bonusFlag )
	{
		if ( !bonusFlag )
		{
			if ( bossflag )
			{
				score_boss += _score;
				if ( score_boss > ConstData.GetIntNum( ConstData.INT_NUM.SCORE_MAX ) )
				{
					score_boss = ConstData.GetIntNum( ConstData.INT_NUM.SCORE_MAX );
				}
			}
			else
			{
				score_zako += _score;
				if ( score_zako > ConstData.GetIntNum( ConstData.INT_NUM.SCORE_MAX ) )
				{
					score_zako = ConstData.GetIntNum( ConstData.INT_NUM.SCORE_MAX );
				}
			}
		}
		else
		{
			score_bonus += _score;
			if ( score_bonus > ConstData.GetIntNum( ConstData.INT_NUM.SCORE_MAX ) )
			{
				score_bonus = ConstData.GetIntNum( ConstData.INT_NUM.SCORE_MAX );
			}
		}
	
		score += _score;
		if ( score > ConstData.GetIntNum( ConstData.INT_NUM.SCORE_MAX ) )
		{
			score = ConstData.GetIntNum( ConstData.INT_NUM.SCORE_MAX );
		}
	}

	public void AddBonusScore( int bonusScore )
	{
		AddScoreBase( bonusScore, false, true );
	}

	/// <summary>
	/// Coins are capped at COIN_MAX.
	/// </summary>
	public void AddCoin( int _coin )
	{
		coin += _coin;

		if ( coin > ConstData.GetIntNum( ConstData.INT_NUM.COIN_MAX ) )
		{
			coin = ConstData.GetIntNum( ConstData.INT_NUM.COIN_MAX );
		}
	}

	
	public void AddDestoryEnemyNum()
	{
		destoryEnemyNum ++;
	}
	public void AddDestoryBossNum()
	{
		destoryBossNum ++;
	}



	/// <summary>
	/// Returns the recorded master ID and sets it back to 0, so a second call returns 0. It also
	/// calls SupportDestory on every child flagged as removed.
	/// </summary>
	public	int	GetSupportDamageCharacterId()
	{
		int	charaID = DamageSupportCharaNo;
		DamageSupportCharaNo = 0;

		GamePlayerCharaBase[]	players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
		foreach ( GamePlayerCharaBase player in players )
		{
			if ( player.isRemove )
			{
				player.SupportDestory();
			}
		}
		return charaID;
	}

	public	void	ClearSupportDamageCharacterId()
	{
		DamageSupportCharaNo = 0;
	}

	/// <summary>
	/// Moves the formation by moveX with the same edge clamp as dragging, but always with the
	/// non-fever width.
	/// </summary>
	protected void PlayerPosSet( float moveX )
	{
		if ( moveX != 0f )
		{
			int charaCountN = charaCount;
			if ( charaCountN >= PLAYERPOS_FEVER_STARTCOUNT )
			{
				charaCountN = 9;
			}
			float	playerWidth = PLAYER_FORMATION_SIZE_ARRAY[charaCountN].x * 0.5f + DEFAULT_CHARA_WIDTH;

			float currentMovePos = tmpLocalPos.x;
			currentMovePos += moveX;
			float playerPosX = base.transform.position.x;

			if ( currentMovePos < MOVE_X_MIN + playerWidth * 0.5f - playerPosX )
			{
				currentMovePos = MOVE_X_MIN + playerWidth * 0.5f - playerPosX;
			}
			else if ( currentMovePos >= MOVE_X_MAX - playerWidth * 0.5f - playerPosX )
			{
				currentMovePos = MOVE_X_MAX - playerWidth * 0.5f - playerPosX;
			}

			moveX = currentMovePos - tmpLocalPos.x;
			tmpLocalPos.x = currentMovePos;

			GamePlayerCharaBase[] players = ((Component)base.transform).GetComponentsInChildren<GamePlayerCharaBase>();
			foreach ( GamePlayerCharaBase player in players )
			{
				player.AddNextPos( moveX, 0f, true );
			}
		}
	}

	/// <summary>
	/// Aims to move the formation so its centre sits playerWidth to the left of x, converted to
	/// local space (less 320); PlayerPosSet then clamps it. For example, x 400 and width 118 give a
	/// local target of −38.
	/// </summary>
	public void HitBonusStageEnemyRight( float x )
	{
		int charaCountN = charaCount;
		if ( charaCountN >= PLAYERPOS_FEVER_STARTCOUNT )
		{
			charaCountN = ( PLAYERPOS_FEVER_STARTCOUNT - 1 );
		}
		float	playerWidth = PLAYER_FORMATION_SIZE_ARRAY[charaCountN].x * 0.5f + DEFAULT_CHARA_WIDTH;

		PlayerPosSet( x - playerWidth - 640 * 0.5f - tmpLocalPos.x );
	}

	/// <summary>
	/// Mirror of the right-hand version: it aims the centre playerWidth to the right of x.
	/// </summary>
	public void HitBonusStageEnemyLeft( float x )
	{
		int charaCountN = charaCount;
		if ( charaCountN >= PLAYERPOS_FEVER_STARTCOUNT )
		{
			charaCountN = ( PLAYERPOS_FEVER_STARTCOUNT - 1 );
		}
		float	playerWidth = PLAYER_FORMATION_SIZE_ARRAY[charaCountN].x * 0.5f + DEFAULT_CHARA_WIDTH;
		PlayerPosSet( x + playerWidth - 640 * 0.5f - tmpLocalPos.x );
	}



	/// <summary>
	/// Sets only the alpha of each tk2dSprite under root and leaves its colour as it was.
	/// </summary>
	protected void SetAlphaTk2dSpriteChild( GameObject root, float a )
	{
		tk2dSprite[] sprites = root.GetComponentsInChildren<tk2dSprite>();
		foreach ( tk2dSprite sprite in sprites )
		{
			Color	col = sprite.color;
			col.a = a;
			sprite.color = col;
		}
	}
}
