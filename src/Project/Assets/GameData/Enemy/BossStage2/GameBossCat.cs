/*
 * Idle animation for a cat sprite. While the game is not paused, it mirrors the sprite
 * horizontally every 0.1 s. If mSweat is set, it also toggles the sweat object's renderer every
 * 0.5 s.
 */
using UnityEngine;

public class GameBossCat : MonoBehaviour
{
	public GameObject mSweat;

	private tk2dSprite mSpr;
	private float moveTime = 0f;
	private float sweatTime = 0f;

	void Start()
	{
		mSpr = GetComponent<tk2dSprite>();
	}

	void Update()
	{
		if( GameMainController.GetInstance().MainGamePause ) return;
		this.Update_Sweat();
		this.Update_Cat();
	}

	private void Update_Sweat()
	{
		if( this.mSweat == null ) return;

		this.sweatTime += Time.deltaTime;
		if( this.sweatTime < 0.5f ) return;

		this.sweatTime = 0f;

		this.mSweat.renderer.enabled = !this.mSweat.renderer.enabled;
	}

	private void Update_Cat()
	{
		this.moveTime += Time.deltaTime;
		if( this.moveTime < 0.1f ) return;

		this.moveTime = 0f;

		Vector3 v = mSpr.scale;
		v.x = -1f*v.x;
		mSpr.scale = v;
	}
}
