/*
 * Runs the stage-select panel for one game level from 1 to 10. Entering reads the level from
 * GameArgument, shows the current character and calls SetupStageSelect to lay out the stage
 * buttons from the user's stage data. The level arrows change gameLevel at once and start a
 * black-mask fade; when the mask is fully dark, the screen is rebuilt for the new level and the
 * mask fades back. Clicking a stage records it and opens item selection; LeftOut copies the level
 * and stage back into GameArgument.
 */
using UnityEngine;

/// <summary>
/// ステージセレクト ボタンクリック等のコントローラクラス
/// </summary>
public class MenuMarshalingStageSelect : MonoBehaviour {
	public MenuManager Manager;
	public MenuCockpitPanel CockpitPanel;
	public GameObject RootPanel;
	[SerializeField]
	int gameLevel;
	[SerializeField]
	int gameStage;
	public MenuContentsTweener ContentsPositionTweener;

	[SerializeField]
	UISprite spriteNekoImage;
	[SerializeField]
	UISprite spriteNekoSkillImage;
	[SerializeField]
	UISprite spriteNekoShotImage;
	[SerializeField]
	GameObject nekoProfileBalloon;
	[SerializeField]
	UILabel labelNekoName;
	[SerializeField]
	UILabel labelNekoLevel;

	[SerializeField]
	GameObject CursorObject;	// ステージレベル中で選択されてるカーソルオブジェクト
	[SerializeField]
	MenuMarshalingStageObject[] StageObjects;	// すてーじれべるないのすてーじをせれくとするオブジェクト

	[SerializeField]
	GameObject backgroundObject;
	[SerializeField]
	Color32[] backgroundColors;

	[SerializeField]
	GameObject gameLevelDownArrowObject;
	[SerializeField]
	GameObject gameLevelUpArrowObject;
	
	[SerializeField]
	UILabel labelGameLevel;

	[SerializeField]
	UILabel labelNyatonSpeech;

	[SerializeField]
	TweenAlpha levelChangeBlackMaskAlphaTweener;

	[SerializeField]
	MenuBaseDialog dialogStageDetail;

	[SerializeField]
	AudioClip SeDecide;
	[SerializeField]
	AudioClip SeBack;

	/// <summary>
	/// Levels 1 to 3 map to slot 0, 4 to 6 to slot 1, 7 to 9 to slot 2, and 10 to slot 3; any other
	/// value falls back to slot 0. backgroundColors needs at least four entries.
	/// </summary>
	Color32 getBackgroundColor( int level ) {
		int atlasIndex = 0;
		switch( level ) {
		case 1:
		case 2:
		case 3:
			atlasIndex = 0;
			break;
		case 4:
		case 5:
		case 6:
			atlasIndex = 1;
			break;
		case 7:
		case 8:
		case 9:
			atlasIndex = 2;
			break;
		case 10:
			atlasIndex = 3;
			break;
		}
		return backgroundColors[ atlasIndex ];
	}

	// ネコ設定
	void SetNekoSetting() {
		int id = Global.Instance.User.UseCharacterId;
		MenuUtility.SetNekoStandImage( spriteNekoImage, id );
		MenuUtility.SetNekoSkillIconImage( spriteNekoSkillImage, id );
		MenuUtility.SetNekoShotIconImage( spriteNekoShotImage, id );
		MenuUtility.SetNekoName( labelNekoName, id );
		UISpriteData sprite_data = spriteNekoImage.GetAtlasSprite();
		// The balloon is placed above the character image: its atlas height, plus its bottom
		// padding, plus 20.
		nekoProfileBalloon.transform.localPosition = new Vector3(0, sprite_data.height+sprite_data.paddingBottom + 20, 0 );
		Debug.Log( spriteNekoImage.height );

		UISpriteAnimation anim = spriteNekoImage.GetComponent<UISpriteAnimation>();
		// Dropping the last character of the sprite name gives the prefix, so the animation cycles
		// through the frames that share it.
		anim.namePrefix = spriteNekoImage.spriteName.Substring(0, spriteNekoImage.spriteName.Length-1);
	}

	/// <summary>
	/// 指定する星1-2のステージ選択画面でのステージ選択
	/// </summary>
	/// <param name="stage_obj">Stage_obj.</param>
	public void OnClickStageObject( GameObject stage_obj ) {
		UserStageData.Detail detail = Global.Instance.User.StageInfo.FindByLevel( this.gameLevel );
		MenuMarshalingStageObject stage = stage_obj.GetComponent< MenuMarshalingStageObject >();

		// Stored in the user's stage data for this level, where SetupStageSelect reads it to place
		// the cursor. Also stored in gameStage, which LeftOut copies into GameArgument.Stage.
		detail.SelectStageId = stage.StageId;
		gameStage = stage.StageId;
		this.Manager.NextMenuOpen( MenuId.MarshalingItemSelect );
	}
	/// <summary>
	/// ステージレベル変更時の黒マスクのエフェクトが暗転から明転した瞬間に行うメソッド
	/// </summary>
	public void OnFinishBlackMaskAlphaTween() {
		// 暗転から明転のとき以外で処理
		if( levelChangeBlackMaskAlphaTweener.direction == AnimationOrTween.Direction.Forward ) {
			// Forward means the mask has just turned fully dark, so the screen is rebuilt out of
			// view and the fade reversed. The check skips the call made at the end of the reverse
			// fade.
			SetupStageSelect();
			levelChangeBlackMaskAlphaTweener.PlayReverse();
		}
	}

	/// <summary>
	/// 左側ステージレベル矢印クリック時
	/// </summary>
	public void OnClickGameLevelDown() {
		UISprite mask_s = levelChangeBlackMaskAlphaTweener.gameObject.GetComponent<UISprite>();
		// The mask takes the color of the level being left, because gameLevel only changes after
		// the fade starts.
		mask_s.color = getBackgroundColor(gameLevel);
		levelChangeBlackMaskAlphaTweener.gameObject.SetActive(true);
		levelChangeBlackMaskAlphaTweener.PlayForward();
		// Clamped at 1. The fade still plays and rebuilds the same level if this runs at level 1.
		gameLevel --;
		if(gameLevel<1) {
			gameLevel = 1;
		}
	}
	/// <summary>
	/// 右側ステージレベル矢印クリック時
	/// </summary>
	public void OnClickGameLevelUp() {
		UISprite mask_s = levelChangeBlackMaskAlphaTweener.gameObject.GetComponent<UISprite>();
		mask_s.color = getBackgroundColor(gameLevel);
		levelChangeBlackMaskAlphaTweener.gameObject.SetActive(true);
		levelChangeBlackMaskAlphaTweener.PlayForward();
		gameLevel ++;
		if(gameLevel>10) {
			gameLevel = 10;
		}
	}

	/// <summary>
	/// ステージレベル変更時に画面内久維持を更新するメソッド
	/// </summary>
	public void SetupStageSelect() {
		UserStageData.Detail userStageDetail = Global.Instance.User.StageInfo.FindByLevel( gameLevel );
		// ステージレベルボタンデータ設定
		labelGameLevel.text = gameLevel.ToString();
		
		gameLevelDownArrowObject.SetActive(true);
		gameLevelUpArrowObject.SetActive(true);
		
		// 左側の矢印のカスタマイズ
		if( gameLevel == 1 ) {
			gameLevelDownArrowObject.SetActive(false);
		}
		// 右側の矢印
		if( gameLevel == 10 || ! userStageDetail.AvailableNextLevel ) {
			gameLevelUpArrowObject.SetActive(false);
		}
		
		
		// ステージオブジェクト（データ）初期化
		foreach( var stage in StageObjects ) {
			// Every button is first hidden and marked uncleared, so stages missing from the user's
			// data stay hidden. Level is set first because ClearFlag and UpdateSprite read it.
			stage.Level = gameLevel;

			stage.UnlockFlag = false;
			stage.ClearFlag  = false;
			stage.UpdateSprite();
		}
		// 受け取ったレベルのステージ情報を画面に入れる
		foreach( var userStageInfo in userStageDetail.Stages ) {
			
			foreach( var obj in StageObjects ) {
				// Buttons are matched by stage id, and only the first match is updated.
				if( obj.StageId == userStageInfo.Id ) {
					obj.UnlockFlag = userStageInfo.Unlock;
					obj.ClearFlag = userStageInfo.Clear;
					break;
				}
			}
		}
		foreach( var obj in StageObjects ) {
			if( userStageDetail.SelectStageId == obj.StageId ) {
				// The cursor is reparented to the selected stage and its local transform reset by
				// Identify, so it sits on that button. If no id matches, it keeps its previous
				// parent.
				CursorObject.transform.parent = obj.transform;
				CursorObject.transform.Identify();
				break;
			}
		}

		UISprite background_s = backgroundObject.GetComponent<UISprite>();
		background_s.color = getBackgroundColor(gameLevel);
	}
	/// <summary>
	/// 左から中央目へのトランねーしょん
	/// </summary>
	public void LeftIn() {
		RootPanel.SetActive( true );
		// Only LeftOut writes gameLevel and gameStage back to GameArgument, so after leaving to
		// the right, the next entry starts from the level stored before.
		this.gameLevel = Global.Instance.GameArgument.Level;
		SetNekoSetting();
		SetupStageSelect();
		ContentsPositionTweener.LeftToCenter();
	}
	/// <summary>
	/// 中央から左へのトランねーしょん
	/// </summary>
	public void LeftOut() {
		Global.Instance.GameArgument.Level = this.gameLevel; 
		Global.Instance.GameArgument.Stage = this.gameStage; 
		ContentsPositionTweener.CenterToLeft();
	}
	/// <summary>
	/// 右から中央目へのトランねーしょん
	/// </summary>
	public void RightIn() {
		RootPanel.SetActive( true );
		this.gameLevel = Global.Instance.GameArgument.Level;
		SetNekoSetting();
		SetupStageSelect();
		ContentsPositionTweener.RightToCenter();
	}
	/// <summary>
	/// 中央から右へのトランねーしょん
	/// </summary>
	public void RightOut() {
		ContentsPositionTweener.CenterToRight();
	}
	/// <summary>
	/// トランねーしょんアニメーション終了
	/// </summary>
	public void OnFinishTweenOut() {
		RootPanel.SetActive( false );
	}

	/// <summary>
	/// 戻る小さなボタン クリック時
	/// </summary>
	public void OnClickBackButton() {
		TinyAudio.PlaySE (SeBack );
		Manager.NextMenuOpen( MenuId.Home );
	}
	/// <summary>
	/// リーダー変更ボタン クリック時
	/// </summary>
	public void OnClickLeaderChangeButton() {
		TinyAudio.PlaySE (SeDecide );
		Manager.NextMenuOpen( MenuId.CharacterSelect );
	}
	/// <summary>
	/// ステージ説明ボタン クリック時
	/// </summary>
	public void OnClickTestLevelOpen() {
	}
}
