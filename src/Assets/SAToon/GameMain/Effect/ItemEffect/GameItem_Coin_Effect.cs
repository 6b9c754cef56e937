/*
 * Coin pickup effect that rises and fades out. On its first reuse, it also takes pooled effect 13
 * as a child, and on every reuse it writes the coin value into that child's number strings.
 */
using UnityEngine;

public class GameItem_Coin_Effect : GameEffectBase {

	protected tk2dSprite objSpr;
	protected GameObject PointObj;
	
	protected float mAlpha = 1.5f;

	// 初期化
	protected override void OnInit()
	{
		base.OnInit();
		objSpr = GetComponent<tk2dSprite>();
		
		mAlpha = 1.5f;
	}

	protected override void ReInit( Vector3 startPos, float value )
	{
		// Keeps the effect's current depth and moves it only in x and y.
		startPos.z = currentPos.z;
		base.ReInit( startPos, value );
		
		Vector3 numOffset = new Vector3( 30.0f, -15.0f, -1.0f );
		
		// The child effect is fetched once and kept, so later reuses only refresh its numbers.
		if( PointObj == null ) {
			GameObject pointObj = GameEffectController.GetInstance().UseEffectObject( 13, currentPos ,value);
			pointObj.transform.parent = this.transform;
			PointObj = pointObj;
		}
		GameObject obj = PointObj;
		StringEffect.NumString_GetCoin[] nums = obj.GetComponentsInChildren<StringEffect.NumString_GetCoin>(true);
		foreach( StringEffect.NumString_GetCoin num in nums )
		{
			num.OnCreate( (int)this.value, numOffset );
		}
		
		mAlpha = 1.5f;
	}
	
	/// <summary>
	/// Replaces the base downward scroll: it rises 200 units per second.
	/// </summary>
	protected override void OnMove() {
		float speed = 1.0f;
		speed = 20.0f * Time.deltaTime * 10.0f;
		currentPos.y += speed;
		
		// α値消え
		mAlpha -= 0.1f;
		float alpha = mAlpha;
		if( 1.0f < alpha ){
			alpha = 1.0f;
		}
		if( alpha < 0.0f ){
			alpha = 0.0f;
		}
		Color col = objSpr.color;
		col.a = alpha;
		objSpr.color = col;
	}
}
