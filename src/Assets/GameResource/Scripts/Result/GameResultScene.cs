using UnityEngine;

/// <summary>
/// Keeps the score and last-stage level captured at game end and unlocks achievements from them
/// later. Zero skips the unlock.
/// </summary>
public class GameResultAchievementController
{
	//! ゲーム結果アチーブメント処理
	// リザルト画面に持っていくパラメータ
	private int mGameAchivementScore = 0;
	private int mGameAchivementStageLv = 0;

	/// <summary>
	/// Sets the game achivement score.
	/// </summary>
	public void SetGameAchivementParam_Score()
	{
		mGameAchivementScore = GameMainController.GetInstance().hudManager.ResultScore;
	}

	/// <summary>
	/// Sets the game achivement stage lv.
	/// </summary>
	public void SetGameAchivementParam_StageLv()
	{
		GameMainController controller = GameMainController.GetInstance();
		// Recorded only when CheckLastStage is true. Otherwise the earlier value, 0 at first,
		// stays.
		if (controller.stage.CheckLastStage()) {
			mGameAchivementStageLv = (int)(controller.stage.StageLv); 
		}
	}

	/// <summary>
	/// Updates the game achivement param.
	/// </summary>
	public void UpdateGameAchivementParam()
	{
		if (mGameAchivementStageLv > 0) {
			AchievementManager.UnlockAchievement(
				MasterAchievement.CLEAR_CONDITION.DIFFICULTY, 
				mGameAchivementStageLv);
		}
		
		if (mGameAchivementScore > 0) {
			AchievementManager.UnlockAchievement(
			MasterAchievement.CLEAR_CONDITION.SCORE, 
			mGameAchivementScore);
		}
	}
}
