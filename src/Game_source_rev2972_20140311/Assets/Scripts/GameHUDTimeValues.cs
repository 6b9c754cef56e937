/*
 * Displays the play time as two whole-second digits and two fractional digits, and recolours them
 * by the time value held before each update. Setting Value picks a colour, plays every digit's
 * animation when the time goes up, clamps negatives to zero and redraws the sprites. Awake shows a
 * starting value of 99.9.
 */
using UnityEngine;

[System.Serializable]
public class GameHUDTimeValues : MonoBehaviour
{
	public tk2dSprite DigitTimeSec10;
	public tk2dSprite DigitTimeSec01;
	public tk2dSprite	DigitTimeMilliSec10;
	public tk2dSprite DigitTimeMilliSec01;
	public tk2dSprite DigitPrime;

	public Color SafeColor;
	public Color AlertColor;
	public Color DangerColor;

	private float timeValue;
	
	public float Value
	{
		get { return timeValue;	}
		set
		{
			// The colour thresholds test the previous value, not the new one. Going from 9.98 to
			// 9.96 uses AlertColor, and an increase switches to SafeColor only when the new value
			// is at least 10.
			if ( timeValue < value )
			{
				if ( value >= 10.0f)
				{
					SetColor( SafeColor );
				}
				DigitTimeSec10.animation.Play();
				DigitTimeSec01.animation.Play();
				DigitTimeMilliSec10.animation.Play();
				DigitTimeMilliSec01.animation.Play();
				DigitPrime.animation.Play();
			}
			else if ( 5.0f <= timeValue && timeValue < 10.0f )
			{
				SetColor( AlertColor );
			}
			else if ( timeValue < 5.0f )
			{
				SetColor( DangerColor );
			}
			timeValue = value;
			if ( timeValue < 0.0f )
			{
				timeValue = 0.0f;
			}
			DigitUpdate( timeValue );
		}
	}

	//>各数字の色を変更
	private void SetColor( Color color )
	{
		DigitTimeSec10.color	= color;
		DigitTimeSec01.color	= color;
		DigitTimeMilliSec10.color	= color;
		DigitTimeMilliSec01.color	= color;
		DigitPrime.color			= color;

	}
	
	//>各数字画像をセット (小数
	private void DigitUpdate( float value )
	{
		float digit = timeValue - Mathf.Floor( timeValue );
		float degit_SecTens = timeValue - digit;

		// Example: 12.5 has whole part 12, giving second digits 1 and 2, and fraction 0.5, giving
		// 5 and 0.
		int[] digitVal = {( int )( digit * 10.0f ), ( int )( digit * 100.0f )%10 };
		int[] digitSecTens = {( int )degit_SecTens/10, ( int )degit_SecTens%10};
		DigitTimeSec10.SetSprite("num_time_sec_" + digitSecTens[0]);
		DigitTimeSec01.SetSprite("num_time_sec_" + digitSecTens[1]);

		DigitTimeMilliSec10.SetSprite("num_time_msec_" + digitVal[0]);
		DigitTimeMilliSec01.SetSprite("num_time_msec_" + digitVal[1]);

	}

	//>最初ダミータイム適用
	void Awake()
	{
		Value	= 99.9f;
	}
}
