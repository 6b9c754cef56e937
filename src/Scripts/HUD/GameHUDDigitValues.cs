/*
 * Draws an integer as a row of digit sprites, each named PrefixSpriteName plus the digit. Setting
 * Value clamps it to ValueMax and redraws at once, so ValueMax should be set first. Awake draws 0.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// ゲームHUDスコア表示
/// </summary>
[System.Serializable()]
public class GameHUDDigitValues : MonoBehaviour
{
	// スプライト名のプレフィックス
	public string PrefixSpriteName;
	// 桁数
	public int DigitWidth;
	// ゼロ埋めフラグ
	public bool ZeroFill;
	
	// ルートのオブジェクト
	public GameObject RootValues;
	// 実際に表示する数字のスプライト
	public tk2dSprite[] DigitSpriteList;

	// 数値
	private int digitValue;
	// 最大値（エディタ調整のみ）
	[SerializeField]
	private int digitValueMax;
	
	// 各桁の数値リスト
	private List<int> scoreDigitList = new List<int>();


	/// <summary>
	/// 値のセッター
	/// </summary>
	public int Value {
		get{
			return digitValue;
		}
		set{
			int valueNew = value;
			// With ValueMax 999, setting 1234 stores and shows 999; no lower bound is applied.
			if (digitValueMax < valueNew) valueNew = digitValueMax;
			digitValue = valueNew;
			DigitUpdate(digitValue);
		}
	}
	
	/// <summary>
	/// 値のセッター
	/// </summary>
	public int ValueMax {
		get{
			return digitValueMax;
		}
		set{
			digitValueMax = value;
		}
	}
	
	void Awake()
	{
		Value = 0;
	}

	/// <summary>
	/// 桁表示の更新
	/// </summary>
	/// <param name="value">値</param>
	private void DigitUpdate(int value)
	{
		// 数値の分割
		scoreDigitList.Clear();
		if (value == 0) {
			// ゼロの特殊ケース
			scoreDigitList.Add(0);
		} else {
			// Digits are collected lowest first, so 305 gives 5, 0, 3, and DigitSpriteList[0]
			// shows the ones digit.
			while (value != 0) {
				int currentValue = value % 10;
				scoreDigitList.Add(currentValue);
				value /= 10;
			}
		}
		
		// 元の表示値をいったんセットする
		if (ZeroFill) {
			// 最初に0を全部表示してからおく
			foreach (tk2dSprite sprite in DigitSpriteList) {
				sprite.gameObject.SetActive(true);
				// Unused positions show a gray zero when such a sprite exists, and a plain zero
				// otherwise.
				bool checkValue = sprite.SetSprite(PrefixSpriteName + "0" + "_gray");
				if (!checkValue) {
					sprite.SetSprite(PrefixSpriteName + "0");
				}
			}
		} else {
			// 表示値をすべて非表示に
			foreach (tk2dSprite sprite in DigitSpriteList) {
				sprite.gameObject.SetActive(false);
			}
		}
		
		// 次に上から順に桁数分だけ数字を割り当てていく
		for (int iCnt = 0; iCnt < scoreDigitList.Count; iCnt++) {
			// Only as many sprites as the value has digits are overwritten.
			DigitSpriteList[iCnt].gameObject.SetActive(true);
			DigitSpriteList[iCnt].SetSprite(PrefixSpriteName + scoreDigitList[iCnt]);
		}
	}
}
