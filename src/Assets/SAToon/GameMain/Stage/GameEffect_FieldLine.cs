/*
 * Scrolling line sprite run by a small fade state machine. SetFadeIn works only from NONE: it
 * activates the object and fades it in over 0.5 s to WAIT. SetFadeOut works only from WAIT: it
 * fades out over 0.5 s, returns to NONE and deactivates the object. While not NONE, the line
 * scrolls down and wraps every 0.3 s. Nothing moves while the main game is paused.
 */
using UnityEngine;

public class GameEffect_FieldLine : MonoBehaviour
{
	private enum FADE_TYPE
	{
		NONE     = 0,
		FADE_IN  = 1,
		WAIT     = 2,
		FADE_OUT = 3,
	}
	private FADE_TYPE mFadeType = FADE_TYPE.NONE;

	


	private const float MOVE_TIME_MAX = 0.30f;
	private const float MOVEMENT_MAX  = 1200.0f;

	private tk2dSprite sprObj;
	
	private float mMoveTime;
	
	private Color sprColor;
	private float mAlpha;

	private Vector3 stPos;
	private Vector3 nowPos;

	// Use this for initialization
	void Start ()
	{
		sprObj   = GetComponent<tk2dSprite>();
		
		stPos = transform.localPosition;
		
		mAlpha = 0.0f;
		OnUpdateAlpha();
		
		return;
	}


	
	// Update is called once per frame
	void Update ()
	{
		if( GameMainController.GetInstance().MainGamePause ){
			return ;
		}
		
		OnMove();
		FadeIn();
		FadeOut();
		
		return;
	}
	
	
	void OnMove()
	{
		if( mFadeType == FADE_TYPE.NONE )
		{
			return ;
		}
		
		mMoveTime += Time.deltaTime;
		
		// The offset grows from 0 toward 1200 over 0.3 s.
		float moveVal = mMoveTime / MOVE_TIME_MAX * MOVEMENT_MAX;

		nowPos = stPos;

		nowPos.y -= moveVal;
		
		// The wrap test uses the absolute y: with stPos.y of 0 and mMoveTime of 0.31, y is -1240,
		// which becomes -40.
		if( nowPos.y < -MOVEMENT_MAX )
		{
			nowPos.y += MOVEMENT_MAX;
		}
		
		transform.localPosition = nowPos;
		
		if( MOVE_TIME_MAX <= mMoveTime )
		{
			// Subtracting the period instead of zeroing it keeps the leftover time, so the motion
			// stays smooth.
			mMoveTime -= MOVE_TIME_MAX;
		}
		
		return;
	}
	
	
	void FadeIn()
	{
		if( mFadeType != FADE_TYPE.FADE_IN )
		{
			return ;
		}
		
		// Alpha rises 2 per second, so a full fade takes 0.5 s.
		mAlpha += Time.deltaTime * 2;
		
		if( 1 <= mAlpha )
		{
			mAlpha = 1.0f;
			mFadeType = FADE_TYPE.WAIT;
		}
		
		OnUpdateAlpha();
		
		return;
	}
	
	
	void FadeOut()
	{
		if( mFadeType != FADE_TYPE.FADE_OUT )
		{
			return ;
		}
		
		mAlpha -= Time.deltaTime * 2;
		
		if( mAlpha <= 0 )
		{
			mAlpha = 0.0f;
			mFadeType = FADE_TYPE.NONE;
			
			gameObject.SetActive( false );
		}
		
		OnUpdateAlpha();
		
		return;
	}
	
	/// <summary>
	/// Writes mAlpha into the sprite colour and keeps its RGB.
	/// </summary>
	void OnUpdateAlpha()
	{
		sprColor = sprObj.color;
		sprColor.a = mAlpha;
		sprObj.color = sprColor;
		
		return;
	}
	
	public void SetFadeIn()
	{
		if( mFadeType != FADE_TYPE.NONE )
		{
			return ;
		}
		
		mFadeType = FADE_TYPE.FADE_IN;
		gameObject.SetActive( true );
		
		return;
	}
	
	public void SetFadeOut()
	{
		if( mFadeType != FADE_TYPE.WAIT )
		{
			return ;
		}
		
		mFadeType = FADE_TYPE.FADE_OUT;
		
		return;
	}
}
