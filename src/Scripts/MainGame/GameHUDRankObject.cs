using UnityEngine;

public class GameHUDRankObject : MonoBehaviour {

	public enum MOVE_MODE {
		NONE,
		DOWN_CENTER,		// 上段から中段へ
		DOWN_BOTTOM,		// 中段から下段へ
		DOWN_RANKOUT,		// 下段から枠外へ
		LEFT_IN_TOP,		// 左から上段へ
		LEFT_IN_CENTER,		// 左から中段へ
		LEFT_IN_BOTTOM,		// 左から下段へ
	}

	public enum ARROW_MODE {
		NONE,
		DOWN,
		UP,
	}

	const float ROW_TOP = 60f;
	const float ROW_CENTER = 0f;
	const float ROW_BOTTOM = -60f;
	const float ROW_OUT = -120f;
	const float LEFT_OUT = -400f;
	const float MOVE_TIME = 0.5f;

	[SerializeField]
	tk2dTextMesh rankText = null;
	[SerializeField]
	tk2dTextMesh nameText = null;
	[SerializeField]
	tk2dTextMesh scoreText = null;
	[SerializeField]
	GameObject arrowUp = null;
	[SerializeField]
	GameObject arrowDown = null;

	Vector3 moveFrom;
	Vector3 moveTo;
	float moveTime = MOVE_TIME;

	public void SetVisible( bool visible )
	{
		gameObject.SetActive( visible );
	}

	// 順位の表示をセットして、移動を始める
	public void SetRankObject( ref RankingData.Detail detail, MOVE_MODE moveMode, ARROW_MODE arrowMode )
	{
		SetVisible( true );
		rankText.text = detail.Rank.ToString();
		nameText.text = detail.UserName;
		scoreText.text = detail.Score.ToString();
		arrowUp.SetActive( arrowMode == ARROW_MODE.UP );
		arrowDown.SetActive( arrowMode == ARROW_MODE.DOWN );

		Vector3 pos = transform.localPosition;
		switch( moveMode ) {
		case MOVE_MODE.DOWN_CENTER:		Move( new Vector3( pos.x, ROW_TOP, pos.z ), new Vector3( pos.x, ROW_CENTER, pos.z ) );	break;
		case MOVE_MODE.DOWN_BOTTOM:		Move( new Vector3( pos.x, ROW_CENTER, pos.z ), new Vector3( pos.x, ROW_BOTTOM, pos.z ) );	break;
		case MOVE_MODE.DOWN_RANKOUT:	Move( new Vector3( pos.x, ROW_BOTTOM, pos.z ), new Vector3( pos.x, ROW_OUT, pos.z ) );	break;
		case MOVE_MODE.LEFT_IN_TOP:		Move( new Vector3( LEFT_OUT, ROW_TOP, pos.z ), new Vector3( 0f, ROW_TOP, pos.z ) );	break;
		case MOVE_MODE.LEFT_IN_CENTER:	Move( new Vector3( LEFT_OUT, ROW_CENTER, pos.z ), new Vector3( 0f, ROW_CENTER, pos.z ) );	break;
		case MOVE_MODE.LEFT_IN_BOTTOM:	Move( new Vector3( LEFT_OUT, ROW_BOTTOM, pos.z ), new Vector3( 0f, ROW_BOTTOM, pos.z ) );	break;
		}
	}

	void Move( Vector3 from, Vector3 to )
	{
		moveFrom = from;
		moveTo = to;
		moveTime = 0f;
		transform.localPosition = from;
	}

	void Update()
	{
		if( moveTime >= MOVE_TIME ) return;
		moveTime += Time.deltaTime;
		transform.localPosition = Vector3.Lerp( moveFrom, moveTo, moveTime / MOVE_TIME );
	}
}
