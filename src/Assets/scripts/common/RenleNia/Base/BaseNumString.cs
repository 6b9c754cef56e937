/*
 * Shows an integer as a row of sprite digits with optional commas. A subclass calls OnCreate with
 * the value, and the next Update runs Command_Create. That step clones this object once per digit
 * slot and comma, places the clones right to left, strips this component from them, and removes
 * this object's own sprite so it only parents them. After that, OnCreate or the Number setter just
 * swap digit sprites by name (prefix plus digit), and Alpha tints every clone.
 */
using UnityEngine;

namespace RenleNia
{
	public class BaseNumString : MonoBehaviour
	{
		enum STRING_ALIGNE
		{
			CENTER,
			LEFT,
			RIGHT
		};
		
		[SerializeField] STRING_ALIGNE mStringAligne;
		[SerializeField] int mNumWidth = 32;				//数字の横幅
		[SerializeField] int mCommaWidth = 10;				//カンマの横幅
		[SerializeField] int mNumLengthMax = 10;			//数字を表示できる最大文字数
		[SerializeField] bool mNullNumVisible = true;		//数字がなくなった時に表示を非表示にするか 
		[SerializeField] bool mCommaVisible = true;			//カンマを表示するか
		
		GameObject[] mNumObj;							//生成された数字格納用のゲームオブジェクト
		GameObject[] mCommaObj;							//生成されたカンマ格納用のゲームオブジェクト
		
		int mNumber = 0;		//描画したい数値を格納
		bool mCreateFlag = false;
		
		protected string mSpriteFileName_Top;			//描画に利用する画像のファイル名(左からこのメンバ変数の後に[数値]と[カンマ]が結合した文字列を画像として利用されます※[カンマ]に関しては設定がONの時のみ)
		protected string mSpriteFileName_Comma;			//描画に利用する画像のファイル名(左からこのメンバ変数の後に[数値]と[カンマ]が結合した文字列を画像として利用されます※[カンマ]に関しては設定がONの時のみ)
		
		/// <summary>
		/// Becomes true after the first build, after which Command_Create only refreshes the
		/// digits.
		/// </summary>
		protected bool IsRecycle = false;

		//	
		// Property 
		//
		
		protected int Number
		{
			set
			{
				// OnSetNum needs the digit objects, so this setter works only after creation;
				// OnCreate routes around it until then.
				OnSetNum(value);
				mNumber = value;
			}
		}
		
		protected float Alpha
		{
			set
			{
				SetAlpha(value);
			}
		}

		
		//
		// MonoBehaviour
		//
		void Start()
		{
			OnInit();
		}
		void Update()
		{
			OnUpdate();
		}
		
		//
		// virtual 
		//
		public virtual void OnInit(){}
		/// <summary>
		/// Once mNullNumVisible is off, only slots within the current number's length stay shown:
		/// for 42, only slots 0 and 1 are active.
		/// </summary>
		public virtual void OnUpdate()
		{
			Command_Create();
			
			for(int i=0; i < mNumObj.Length; ++i)
			{
				if(mNullNumVisible == false && i >= mNumber.ToString().Length)
				{
					mNumObj[i].renderer.enabled = false;
					mNumObj[i].SetActive(false);
				}
				else
				{
					mNumObj[i].renderer.enabled = true;
					mNumObj[i].SetActive(true);
				}
			}
		}
		
		//生成
		protected void OnCreate(int num)
		{
			mNumber = num;
			// Before the objects exist, the value is only stored and flagged, and the build waits
			// for the next Update.
			if(mNumObj == null)
			{
				mCreateFlag = true;
			}else{
				Number = num;
			}
		}
		
		//ゲームオブジェクトを削除
		protected void OnRemove()
		{
			mNumObj = null;
			mCommaObj = null;
			Destroy(gameObject);
		}
		
		void Command_Create()
		{
			if(mCreateFlag == false) return;
			
			if(IsRecycle == false)
			{
				if(mNumObj != null) return;

				mNumObj = new GameObject[mNumLengthMax];
				if(mCommaVisible == true)
				{
					// There is one comma per three digits beyond the first, so 10 digit slots give
					// (10-1)/3 = 3 commas.
					mCommaObj = new GameObject[(mNumLengthMax - 1) / 3];
				}
				
				CreateObject();
				OnSetNum(mNumber);
				CreateEnd();
				
				// From here on, slots past the number's length are hidden, so unused leading
				// places stop showing.
				mNullNumVisible = false;
				IsRecycle = true;
			}else{
				OnSetNum(mNumber);
			}
			
			mCreateFlag = false;
		}
		
		void CreateObject()
		{
			int alignePosX = GetAligneOffsetNum();		//配置位置の補正値
			int inCommaObjCounter = 0;
			
			//数字の生成
			for(int i=0; i < mNumObj.Length; ++i)
			{
				//数字オブジェクトを生成
				mNumObj[i] = Instantiate(gameObject) as GameObject;
				mNumObj[i].renderer.enabled = true;
				mNumObj[i].name = "numString" + i;
				
				//オブジェクトの生成座標を決定
				Vector3 objectPos = this.transform.position;
				// Slot 0 is the ones digit at the right. Each higher place moves one digit width
				// further left, plus one comma width per completed group of three. With width 32
				// and comma width 10, slot 2 sits at -64 and slot 3 at -106, before the alignment
				// offset.
				objectPos.x -= (mNumWidth * i);
				objectPos.x += alignePosX;
				
				if(mCommaVisible == true && i > 0)
				{
					//3桁毎にカンマの座標を決定
					int allCommaWidth = (i / 3) * mCommaWidth;
					objectPos.x -= allCommaWidth;
					
					//カンマのオブジェクトを作成
					if((i % 3) == 0)
					{
						Vector3 commaObjPos = objectPos;
						// The comma sits halfway back toward the previous digit: -106 + 5 + 16 =
						// -85, midway between -64 and -106.
						commaObjPos.x += ( mCommaWidth / 2) + (mNumWidth / 2);

						mCommaObj[inCommaObjCounter] = Instantiate(gameObject) as GameObject;
						mCommaObj[inCommaObjCounter].name = "comma" + inCommaObjCounter;
						mCommaObj[inCommaObjCounter].transform.localPosition = commaObjPos;
						mCommaObj[inCommaObjCounter].renderer.enabled = true;
						inCommaObjCounter++;
					}
				}

				//数字の座標を設定
				mNumObj[i].transform.localPosition = objectPos;
			}
		}
		void CreateEnd()
		{
			Destroy(GetComponent<tk2dSprite>());
			Destroy(GetComponent<MeshRenderer>());
			Destroy(GetComponent<MeshFilter>());

			//数字の親にを生成したオブジェクトを変更
			for(int i=0; i < mNumObj.Length; ++i)
			{
				mNumObj[i].transform.parent = gameObject.transform;
				// Each clone received a copy of this component from Instantiate. Removing it keeps
				// the clones from running this update logic themselves.
				Destroy(mNumObj[i].transform.GetComponent<BaseNumString>());
			}
			
			//カンマ表示がOFFならreturn
			if(mCommaVisible == false) return;
			
			for(int i=0; i < mCommaObj.Length; ++i)
			{
				mCommaObj[i].transform.parent = gameObject.transform;
				Destroy(mCommaObj[i].transform.GetComponent<BaseNumString>());
			}
		}
		
		//配置のオフセット値を取得(文字列画像を配置する座標計算で利用)
		int GetAligneOffsetNum()
		{
			int posOffset = 0;		//テキストファイルの配置位置指定を考慮して、描画位置を補正
			switch(mStringAligne)
			{
			case STRING_ALIGNE.CENTER:
				if(mNullNumVisible)
				{
					// Centering shifts right by half the span of the digits plus half of all comma
					// widths. For 10 slots of width 32 and 3 commas of width 10, that is 144 + 15
					// = 159.
					posOffset = ((mNumWidth * (mNumObj.Length-1)) / 2);
				}
				else
				{
					posOffset = ((mNumWidth * (mNumber.ToString().Length-1)) / 2);
				}
				if(mCommaVisible == true) posOffset += (mCommaWidth * mCommaObj.Length) / 2;
				break;
			case STRING_ALIGNE.LEFT:
				if(mNullNumVisible)
				{
					// Left alignment shifts by the whole span minus half a digit, so the leftmost
					// digit's left edge lands on this object's x.
					posOffset = (mNumWidth * mNumObj.Length) - (mNumWidth / 2);
				}
				else
				{
					posOffset = (mNumWidth * mNumber.ToString().Length) - (mNumWidth / 2);
				}
				if(mCommaVisible == true) posOffset += (mCommaWidth * mCommaObj.Length);
				break;
			case STRING_ALIGNE.RIGHT:
				// Right alignment shifts left by half a digit, so slot 0's right edge lands on
				// this object's x.
				posOffset = -1 * mNumWidth / 2;
				break;
			}
			return posOffset;
		}
		
		//数字オブジェクトのテクスチャ切り換えを行う
		void OnSetNum(int num)
		{
			string spriteName = mSpriteFileName_Top;
			tk2dSprite objSprite;
			
			//数字のセットを行う
			string fileName;
			int spriteId;
			int objNumLength = num.ToString().Length;
			for(int i=0; i < mNumObj.Length; ++i)
			{
				objSprite = mNumObj[i].GetComponent<tk2dSprite>();
				// Digits are taken from the ones place upward. Slots beyond the number's length
				// get 0 from the exhausted value and show as leading zeros only while
				// mNullNumVisible is on.
				fileName = spriteName + (num % 10);
				num = num / 10;
				
				spriteId = objSprite.GetSpriteIdByName(fileName);
				objSprite.SetSprite(spriteId);
				
				if(mNullNumVisible == false && i >= objNumLength)
				{
					mNumObj[i].SetActive(false);
				}
				else
				{
					mNumObj[i].SetActive(true);
				}
			}
			
			//カンマ表示がOFF or カンマがOFFになっていたらreturn
			if(mCommaVisible == false) return;
			
			for(int i=0; i < mCommaObj.Length; ++i)
			{
				objSprite = mCommaObj[i].GetComponent<tk2dSprite>();
				fileName = spriteName + mSpriteFileName_Comma;
				
				spriteId = objSprite.GetSpriteIdByName(fileName);
				objSprite.SetSprite(spriteId);
				
				// Comma i is shown when the number has more than 3(i+1) digits. For example, 12345
				// gives (5-1)/3 = 1, so only comma 0 appears.
				if((((objNumLength - 1) / 3) > i) || mNullNumVisible == true)
				{
					mCommaObj[i].SetActive(true);
				}
				else
				{
					mCommaObj[i].SetActive(false);
				}
			}
		}
		
		//アルファ値をセット
		void SetAlpha(float alpha)
		{
			// The colour comes from the first digit sprite, so every clone ends up with its RGB
			// and the clamped alpha.
			Color setCol = mNumObj[0].GetComponent<tk2dSprite>().color;
			if(alpha > 1)
			{
				alpha = 1;
			}
			else if(alpha < 0)
			{
				alpha = 0;
			}
			setCol.a = alpha;
			
			for(int i=0; i < mNumObj.Length; ++i)
			{
				mNumObj[i].GetComponent<tk2dSprite>().color = setCol;
			}
			
			//カンマ表示がOFF or カンマがOFFになっていたらreturn
			if(mCommaVisible == false) return;
			
			for(int i=0; i < mCommaObj.Length; ++i)
			{
				mCommaObj[i].GetComponent<tk2dSprite>().color = setCol;
			}
		}
	}
}
