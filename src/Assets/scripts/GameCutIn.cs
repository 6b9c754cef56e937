/*
 * Slides a character cut-in panel in from the right, holds it, then slides it back out over a
 * fixed four-second cycle. StartCutin fills the name, shot-type text and portrait from the master
 * character data, activates the object and resets the timer. From then on Update moves the panel
 * each frame while a type is set and the main game is not paused. When the cycle ends, Update
 * hides the object and sets isEnd.
 */
using UnityEngine;

public class GameCutIn : MonoBehaviour
{
	public enum TYPE
	{
		NONE,
		CHARA
	}

	protected const float DEFAULT_CUTIN_DISP_TIME = 4f;

	protected const float DEFAULT_CUTIN_INOUT_TIME = 0.5f;

	protected const float CUTIN_WIDTH = 480f;

	protected const float CUTIN_BASEPOS_X = 1120f;

	public GameObject textCharaName;

	public GameObject textShotName;

	public tk2dSprite sprChara;

	protected GameCutIn.TYPE type;

	protected float timeCounter;

	protected Vector3 tmpVec3 = new Vector3(0f, 0f, 0f);

	public bool isEnd
	{
		get;
		protected set;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
		this.isEnd = true;
	}

	private void Update()
	{
		if (this.type == GameCutIn.TYPE.NONE)
		{
			return;
		}
		if (GameMainController.GetInstance().MainGamePause)
		{
			return;
		}
		// The panel's x position follows the timer t. At t=0 x is 1120, at t=0.25 x is 880, and at
		// 0.5 it reaches 640, where it holds until 3.5. It then slides back out and reaches 1120
		// at t=4.
		if (this.timeCounter <= 0.5f)
		{
			this.tmpVec3.x = 1120f - 480f * this.timeCounter / 0.5f;
		}
		else if (this.timeCounter >= 3.5f)
		{
			float num = this.timeCounter - 3.5f;
			this.tmpVec3.x = 640f + 480f * num / 0.5f;
		}
		else
		{
			this.tmpVec3.x = 640f;
		}
		base.transform.localPosition = this.tmpVec3;
		this.timeCounter += Time.deltaTime;
		if (this.timeCounter >= 4f)
		{
			this.type = GameCutIn.TYPE.NONE;
			this.isEnd = true;
			base.gameObject.SetActive(false);
		}
	}

	public void StartCutin(GameCutIn.TYPE type, int arg)
	{
		// If this object has no tk2dSprite, the method returns at once, no cut-in plays and isEnd
		// is left unchanged.
		tk2dSprite component = base.GetComponent<tk2dSprite>();
		if (component == null)
		{
			return;
		}
		MasterCharacter.Detail detail = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(arg);
		this.textCharaName.GetComponent<tk2dTextMesh>().text = detail.name;
		this.textShotName.GetComponent<tk2dTextMesh>().text = detail.shotType;
		this.sprChara.SetSprite(string.Format("crisis_player_{0:00}c", arg));
		this.type = type;
		base.gameObject.SetActive(true);
		this.tmpVec3.x = base.transform.localPosition.x;
		this.tmpVec3.y = base.transform.localPosition.y;
		this.tmpVec3.z = base.transform.localPosition.z;
		this.isEnd = false;
		this.timeCounter = 0f;
		// Calling Update right away places the panel at its starting x on this same frame.
		this.Update();
	}
}
