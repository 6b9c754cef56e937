/*
 * One stage button in the stage-select grid. UnlockFlag shows or hides the whole object; ClearFlag
 * shows the clear marker and picks which of two tween objects is active. UpdateSprite builds the
 * star sprite name from the level and stage id. Level must be set before ClearFlag and
 * UpdateSprite, since both read it.
 */
using UnityEngine;

/// <summary>
/// ステージ遷移画面内 個々のステージを選択するオブジェクト用スクリプト
/// </summary>
public class MenuMarshalingStageObject : MonoBehaviour {
	[SerializeField]
	GameObject clearFlagObject;	// クリアしたときのオブジェクト
	[SerializeField]
	UISprite normalStarObject;
	[SerializeField]
	UISprite level1OnlyStarObject;
	[SerializeField]
	GameObject NormalTweenObject;
	[SerializeField]
	GameObject Lavel1OnlyTweenObject;
	[SerializeField]
	int level;		// 自分が表示するステージレベル
	[SerializeField]
	int stageId;	// 自分が示すステージのID

	public int Level {
		set {
			this.level = value;
		}
	}

	/// <summary>
	/// ステージクリアフラグ
	/// </summary>
	public bool ClearFlag {
		set {
			clearFlagObject.SetActive( value );
			// At level 1, an uncleared stage uses the level-1-only tween object. At any other
			// level, or once cleared, the normal tween object is used.
			if(level==1) {
				if( value ) {
					NormalTweenObject.SetActive(true);
					Lavel1OnlyTweenObject.SetActive(false);
				}
				else {
					NormalTweenObject.SetActive(false);
					Lavel1OnlyTweenObject.SetActive(true);
				}
			}
			else {
				NormalTweenObject.SetActive(true);
				Lavel1OnlyTweenObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 自分の表示フラグ
	/// </summary>
	public bool UnlockFlag {
		set {
			this.gameObject.SetActive( value );
		}
	}

	/// <summary>
	/// ボタンを押したときに返すステージのID
	/// </summary>
	public int StageId {
		get {
			return this.stageId;
		}
	}

	[ContextMenu("UpdateSprite")]
	public void UpdateSprite( ) {
		// Levels 7 to 9 use index 1, level 10 uses index 2, and any other level uses 0. For
		// example, level 8 with stage id 3 gives "stage_select_star13" for both star sprites.
		int atlasIndex = 0;
		switch( level ) {
		case 7:
		case 8:
		case 9:
			atlasIndex = 1;
			break;
		case 10:
			atlasIndex = 2;
			break;
		}
		normalStarObject.spriteName      = "stage_select_star" + atlasIndex + stageId;
		normalStarObject.MakePixelPerfect();
		level1OnlyStarObject.spriteName  = "stage_select_star" + atlasIndex + stageId;
		level1OnlyStarObject.MakePixelPerfect();
	}
}
