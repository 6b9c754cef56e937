/*
 * Cycles a flare through a timed loop: hidden wait, small pre-flare, eruption animation, big
 * flare, then middle and small phases, then hidden again. Durations come from the StageProminence
 * master record for stage 1, plus a random extra wait before each cycle. Update advances the
 * state, and ChangeCollider, called on state changes, turns the big colliders on at FIRE_MAX and
 * off again at FIRE_MIDDLE. The whole loop pauses while the main game is paused.
 */
using UnityEngine;

public class GameBackGroundProminenceFlare : MonoBehaviour {
	public enum FLARE_STATE{
		NONE = 0,
		FIRE_PRE,
		FIRE_UP,
		FIRE_MAX,
		FIRE_MIDDLE,
		FIRE_MIN,
		
	};
	[SerializeField] BoxCollider[] bigCollider;
	[SerializeField] BoxCollider middleCollider;
	[SerializeField] BoxCollider smallCollider;
	float mFlareTimer = 0f;
	tk2dSpriteAnimator mAnim;
	float mWaitTime;
	protected FLARE_STATE state = FLARE_STATE.NONE;
	protected MasterStageProminence.Detail mstProminenceStage=null;
	void Start () {
		mAnim = GetComponent<tk2dSpriteAnimator>();
		this.ChangeCollider();
		mFlareTimer = 0f;

		int stageNo = 1;

		//----データ取得
		MasterData Param = SingletonMonoBehaviour<MasterData>.Instance;
		// stageNo is fixed at 1, so this always reads the same record.
		mstProminenceStage = Param.StageProminence.FindLaps(stageNo);

		smallCollider.enabled = false;
		middleCollider.enabled = false;

		this.SetWaitTime();
	}
	void Update () {
		if (GameMainController.GetInstance().MainGamePause)
			return;

		switch(state)			//プロミネンスの動き
		{
			case FLARE_STATE.NONE:
				this.renderer.enabled = false;

				// The random wait counts down first, then mFlareTimer counts up to fireStartTime,
				// so the hidden time is their sum.
				if(mWaitTime > 0f)
				{
					mWaitTime -= Time.deltaTime;
				}
				else
				{
					mFlareTimer += Time.deltaTime;
					if (mFlareTimer >= mstProminenceStage.fireStartTime)
					{
						state = FLARE_STATE.FIRE_PRE;
						mFlareTimer = 0f;
						mAnim.Play("ProminiceFlareSmall");
						this.ChangeCollider();
					}
				}
				break;
			case FLARE_STATE.FIRE_PRE:
				this.renderer.enabled = true;
				mFlareTimer += Time.deltaTime;
				if (mFlareTimer >= mstProminenceStage.firePreTime)
				{
					state = FLARE_STATE.FIRE_UP;
					mFlareTimer = 0f;
					mAnim.Play("ProminiceFlareExploadIn");
					GameAudioController.GetInstance().PlaySE(GameAudioController.SE.BOSS_DESTORY);
				}
				break;
			
			case FLARE_STATE.FIRE_UP:
				this.renderer.enabled = true;
				// This phase has no timer; it ends when the eruption clip stops playing, so its
				// length is set by the clip.
				if(mAnim.Playing == false)
				{
					state = FLARE_STATE.FIRE_MAX;
					mAnim.Play("ProminiceFlareBig");
					this.ChangeCollider();
				}
				break;

			case FLARE_STATE.FIRE_MAX:
				this.renderer.enabled = true;

				mFlareTimer += Time.deltaTime;
				if (mFlareTimer >= mstProminenceStage.fireAppearTime)
				{
					state = FLARE_STATE.FIRE_MIDDLE;
					mFlareTimer = 0f;

					mAnim.Play("ProminiceFlareMiddle");
					this.ChangeCollider();
				}
				break;
			case FLARE_STATE.FIRE_MIDDLE:
				mFlareTimer += Time.deltaTime;
				// fireDisAppearTime is split evenly between this phase and FIRE_MIN.
				if (mFlareTimer >= mstProminenceStage.fireDisAppearTime / 2f)
				{
					mAnim.Play("ProminiceFlareSmall");
					state = FLARE_STATE.FIRE_MIN;
					this.ChangeCollider();
					mFlareTimer = 0f;
				}
				break;
				
			case FLARE_STATE.FIRE_MIN:
				mFlareTimer += Time.deltaTime;
				if (mFlareTimer >= mstProminenceStage.fireDisAppearTime / 2f)
				{
					mFlareTimer = 0f;
					state = FLARE_STATE.NONE;
					this.SetWaitTime();
					this.ChangeCollider();
				}
				break;
		}
	}
	protected void ChangeCollider()
	{
		switch(state)			//プロミネンスの動き
		{
			case FLARE_STATE.NONE:
				foreach( BoxCollider one in bigCollider)
				{
					one.enabled = false;
				}
				break;
			case FLARE_STATE.FIRE_PRE:
				
				break;
			case FLARE_STATE.FIRE_UP:
				
				break;
			case FLARE_STATE.FIRE_MAX:
				foreach(BoxCollider one in bigCollider)
				{
					one.enabled = true;
				}
				break;
			case FLARE_STATE.FIRE_MIDDLE:

				foreach( BoxCollider one in bigCollider)
				{
					one.enabled = false;
				}
				break;
			case FLARE_STATE.FIRE_MIN:
				
				break;
			default:
				
				break;
			
		}
	}
	protected void SetWaitTime()
	{
		// Equivalent to a random wait of 0 to fireStartRandomTime seconds. For example, 3 gives
		// Random.Range(0,30)/10, which is 0..3 s.
		mWaitTime = Random.Range(0f,mstProminenceStage.fireStartRandomTime * 10)/10f;
	}
}
