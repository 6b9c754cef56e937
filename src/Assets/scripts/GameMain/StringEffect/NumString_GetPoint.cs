/*
 * Shows a point number at a fixed position and fades it out. OnCreate stores the position, builds
 * the digits through the base OnCreate and starts the fade. Each OnUpdate then pins the position,
 * lowers the alpha by 0.1 and removes the number once the alpha reaches zero.
 */
using UnityEngine;

namespace StringEffect
{
	public class NumString_GetPoint : RenleNia.BaseNumString {
		//=============================================
		// Private Attribute
		//=============================================
		
		Vector3 pos3;
		bool						mEffectStartFlag = false;
		/// <summary>
		/// Starting at 1.5 and losing 0.1 per update, the fade takes about 15 updates.
		/// </summary>
		float						mAlpha = 1.5f;
		
		//=============================================
		// Public Method
		//=============================================
		public override void OnInit()
		{
			base.OnInit();				// 基底のOnInit()呼び出し
			
			// ファイル名設定
			mSpriteFileName_Top			= "title_num_";
			mSpriteFileName_Comma		= "comma";
		}
		
		
		public override void OnUpdate()
		{
			base.OnUpdate();	
			PlayEffect();
		}
		
		public void OnCreate(int num, Vector3 objpos)
		{
			// 位置情報のセット
			SetPosition(objpos);
			
			// 無理やりだけど再現
			OnCreate(num);
			// 有効にする
			mEffectStartFlag = true;
			
		}
		
		public void OnSetNumber(int num)
		{
			Number = num;
		}
		
		//=============================================
		// Protected Method
		//=============================================
		/// <summary>
		/// 位置のセット
		/// </summary>
		protected void SetPosition(Vector3 objpos)
		{
			pos3 = objpos;
		}
		
		protected void PlayEffect()
		{
			// A zero time scale halts both the fade and the position updates.
			if(Time.timeScale <= 0.0f)
			{
				return;
			}
			
			if(mEffectStartFlag == false)
			{
				return;
			}
			
			mAlpha -= 0.1f;
			
			transform.localPosition = pos3;
			
			Alpha = mAlpha;
			
			if(mAlpha <= 0.0f)
			{
				OnRemove();
			}
		}
		
		
	}
}
