/*
 * Slides two result-screen objects apart vertically over half a second, one up and one down, and
 * at start plays a voice sound effect and shows a banner ad. Start records each object's starting
 * local position, and Update builds each frame's position from those saved values, so the motion
 * never accumulates drift.
 */
using UnityEngine;

public class GameHUDResultCommon : MonoBehaviour
{
	private const float MOVE_END_TIME = 0.5f;
	private const float MOVEMENT = 200f;
	
	[SerializeField]
	private GameObject	TopCat;
	[SerializeField]
	private GameObject	BottomCat;

	private float mMoveTime;

	private Vector3		startPos_TopCat;
	private Vector3		startPos_BottomCat;

	void Start()
	{
		startPos_TopCat	= TopCat.transform.localPosition;
		startPos_BottomCat	= BottomCat.transform.localPosition;
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.VOICE_2);
		
		//> バナー広告表示
		AdManager.ShowBanner(AdManager.BannerType.Game);
	}

	void Update()
	{
		if (mMoveTime >= MOVE_END_TIME)
		{
			return;
		}
		mMoveTime += Time.deltaTime;
		if (mMoveTime >= MOVE_END_TIME)
		{
			mMoveTime = MOVE_END_TIME;
		}

		// Maps 0 to 0.5 s onto 0 to 90 degrees, so the sine eases out. At 0.25 s the angle is 45
		// and the offset is about 141 units, reaching the full 200 at 0.5 s.
		float now_angle = mMoveTime * 2f * 90f;

		float now_move = Mathf.Sin(now_angle * Mathf.PI / 180f) * MOVEMENT;

		Vector3 pos_TopCat		= startPos_TopCat;
		Vector3 pos_BottomCat	= startPos_BottomCat;

		pos_TopCat.y	+= now_move;
		pos_BottomCat.y	-= now_move;

		TopCat.transform.localPosition		= pos_TopCat;
		BottomCat.transform.localPosition	= pos_BottomCat;
	}
}
