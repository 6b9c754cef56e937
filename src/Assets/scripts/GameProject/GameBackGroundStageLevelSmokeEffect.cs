/*
 * Plays a repeating puff. After a wait the sprite grows from zero scale, rises 100 units per
 * second in local y, and fades once its scale passes 0.5. When fully transparent it resets to its
 * base position with a short random wait. Init records the base position only on the first call,
 * so later calls, such as from the level-clear sequence, restart from the same spot.
 */
using System;
using UnityEngine;

public class GameBackGroundStageLevelSmokeEffect : MonoBehaviour
{
	float mWaitTime = 0;
	public float mWaitMax;
	tk2dSprite objSpr;
	Vector3 mScale;
	float mAlpha;
	bool initFlag;
	
	Vector3 mBasePos;
	Vector3 mNowPos;
	void Start ()
	{
		Init();
	}
	
	public void Init()
	{
		objSpr = this.GetComponent<tk2dSprite>();
		mScale = new Vector3(0F,0F,1);
		mAlpha = 1;
		if(!initFlag)
		{
			mBasePos = this.transform.localPosition;
			initFlag = true;
		}
		mNowPos = mBasePos;
		mWaitTime = mWaitMax;
	}
	void Update () 
	{
		if(mWaitTime > 0){
			mWaitTime-=Time.deltaTime;
			return;
		}
		
		mScale.x += Time.deltaTime;
		mScale.y += Time.deltaTime;
		if(mScale.x > 0.5f)
		{
			// Scale reaches 0.5 after 0.5 s and alpha then falls to 0 over 1 s, so each puff lasts
			// about 1.5 s and ends near scale 1.5.
			mAlpha -= Time.deltaTime;
		}
		
		if(mAlpha <= 0){
			mAlpha = 0;
		}
		
		Color tagColor = Color.white;
		tagColor.a = mAlpha;

		objSpr.scale = mScale;
		objSpr.color = tagColor;

		mNowPos.y += Time.deltaTime*100;
		this.transform.localPosition = mNowPos;

		if(mAlpha <= 0)
		{
			mAlpha = 1;
			mScale.x = 0;
			mScale.y = 0;
			mNowPos = mBasePos;

			// The int Random.Range(0,5) yields 0..4, so the wait is 0, 0.1, 0.2, 0.3 or 0.4
			// seconds.
			mWaitTime = UnityEngine.Random.Range(0,5)/10f;
		}
	}
}
