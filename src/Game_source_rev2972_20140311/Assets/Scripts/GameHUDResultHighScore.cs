/*
 * Animates the result screen's high score, counting up from the user's stored high score to this
 * game's result score and then revealing the record banner objects with a sound. Start reads both
 * scores once. Update waits about one second, then raises the shown value linearly over three
 * seconds. If the result score is not above the stored high score, nothing counts and the banners
 * stay hidden.
 */
using UnityEngine;

public class GameHUDResultHighScore : MonoBehaviour
{
	[SerializeField]
	private GameObject	telopObject;
	[SerializeField]
	private GameObject	textObject;
	[SerializeField]
	private GameHUDDigitValues highScoreObject;

	private int			mGameHighScore;
	private int			nowHighScore;
	private int			scoreUpNum;

	private float		mEffectTime;
	private float		mEffectWaitTime;

	void Start()
	{
		highScoreObject.Value = SingletonMonoBehaviour<Global>.Instance.User.HighScore;
		nowHighScore = SingletonMonoBehaviour<Global>.Instance.User.HighScore;
		mGameHighScore = GameMainController.GetInstance().hudManager.ResultScore;
		scoreUpNum = mGameHighScore - nowHighScore;
	}

	void Update()
	{
		if (mEffectWaitTime <= 1.0f)
		{
			mEffectWaitTime += Time.deltaTime;
			return;
		}
		if (highScoreObject.Value < mGameHighScore)
		{
			// mEffectTime is still exactly zero only on the first counting frame, so the looping
			// sound is started once.
			if (mEffectTime == 0f)
			{
				GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SHOT_LAZER_MIN);
			}
			mEffectTime += Time.deltaTime;
			// The count is linear over 3 s. With a stored score of 1000 and a result of 1600,
			// after 1.5 s the display shows 1000 + 600 * 0.5 = 1300. The clamp below stops the
			// last frame from overshooting.
			int highscore = (int)(nowHighScore + (scoreUpNum*(mEffectTime/3f)));
			if (highscore >= mGameHighScore)
			{
				highscore = mGameHighScore;
			}
			highScoreObject.Value = highscore;
			if (highscore >= mGameHighScore)
			{
				telopObject.SetActive(true);
				textObject.SetActive(true);
				GameAudioController.GetInstance().StopSE(GameAudioController.SE.SHOT_LAZER_MIN);
				GameAudioController.GetInstance().PlaySE(GameAudioController.SE.GAME_START);
			}
		}
	}
}
