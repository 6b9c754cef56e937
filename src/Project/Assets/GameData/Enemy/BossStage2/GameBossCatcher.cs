/*
 * Runs the boss arm that grabs the player. CallAttackMode moves the arm to a random column and
 * starts a one-second wait. After the wait, the collider turns on and the arm extends downward,
 * stretching its tiled sprite. It then retracts to its base y and resets. A Player trigger hit
 * during the attack marks a capture, and AttackMethod then shows the player's support damage
 * character in the captured-character child.
 */
using UnityEngine;

public class GameBossCatcher : GameEnemyChildObjectBase {
	private const float WAIT_TIME = 1f;
	private const float ATTACK_MOVE_SPEED = 150f;
	private float[] attackPosX = new float[]{-128f, 0f, 0f, 0f, 128f};
	private float basePosY;
	private tk2dTiledSprite tiledSpr;
	private Vector2 dim2 = new Vector2();
	public bool isAttackFlag;
	private bool isMoveMode;

	private bool isCaptureHitFlag;
	private bool isCapturedFlag;

	private float mAttackWait;
	private GameBossCapturedCharacter capturedCharacter;

	protected override void ObjInit()
	{
		base.ObjInit();
		this.isVisible = true;
		isNoDamage = true;
		mEnemyType = EnemyType.FRAME;
		tiledSpr = GetComponentInChildren<tk2dTiledSprite>();
		this.dim2 = this.tiledSpr.dimensions;
		basePosY = currentPos.y;
		GetComponent<BoxCollider>().enabled = false;

		this.capturedCharacter = GetComponentInChildren<GameBossCapturedCharacter>();

		this.isVisible = false;
		currentPos.z = 1f;
	}

	protected override void ObjMovement()
	{
		if( this.mAttackWait > 0f ) 
		{
			this.mAttackWait -= Time.deltaTime;
			// The collider and arm sound start on the frame the wait runs out, and the arm also
			// moves on that same frame.
			if( this.mAttackWait > 0f )
			{
				return;
			}
			GetComponent<BoxCollider>().enabled = true;
			GameAudioController.GetInstance().PlaySE( GameAudioController.SE.BOSS_ARM );
		}
		this.AttackMethod();
	}

	
	public void CallAttackMode()
	{
		this.mAttackWait = WAIT_TIME;
		GameMainController.GetInstance().player.ClearSupportDamageCharacterId();
		
		int rand = UnityEngine.Random.Range(0,100);
		// rand % 5 gives -128 or 128 with a 20% chance each, and 0 with a 60% chance.
		float x = this.attackPosX[(rand)%5];
		this.currentPos.x = x;
		this.isAttackFlag = true;
		this.isVisible = true;
	}


	protected void AttackMethod()
	{
		if( !this.isAttackFlag ) return;
		
		this.AttackBackMove();
		this.AttackForwardMove();
		if( this.isCaptureHitFlag && isCapturedFlag )
		{
			int id = GameMainController.GetInstance().player.GetSupportDamageCharacterId();
			// Polls each frame until the player reports an id above 0; CallAttackMode cleared the
			// id when this attack started.
			if( id > 0 ){
				capturedCharacter.SetViewCharacter( id );
				isCapturedFlag = false;
			}
		}
	}

	
	private void AttackForwardMove()
	{
		if( this.isMoveMode ) return;
		if( !this.isAttackFlag ) return;
		
		// Descends and lengthens the sprite by 1500 units per second until the arm is more than
		// 700 below its base. AttackBackMove then retracts it at 500 per second.
		this.currentPos.y -= ATTACK_MOVE_SPEED*Time.deltaTime/0.1f;
		this.dim2.y += ATTACK_MOVE_SPEED*Time.deltaTime/0.1f;
		if( this.currentPos.y < this.basePosY - 700f )
		{
			this.isMoveMode = true;
		}
		this.tiledSpr.dimensions = dim2;
	}
	
	
	private void AttackBackMove()
	{
		if( !this.isMoveMode ) return;
		if( !this.isAttackFlag ) return;
		
		this.currentPos.y += 50f*Time.deltaTime/0.1f;
		this.dim2.y -= 50f*Time.deltaTime/0.1f;
		if( this.currentPos.y > this.basePosY )
		{
			this.currentPos.y = this.basePosY;
			this.dim2.y = 0f;
			this.isMoveMode = false;
			this.isAttackFlag = false;
			this.isCapturedFlag = false;
			this.isCaptureHitFlag = false;
			this.capturedCharacter.SetDissable();
			GetComponent<BoxCollider>().enabled = false;
			this.isVisible = false;
		}

		this.tiledSpr.dimensions = dim2;
	}

	/// <summary>
	/// Empty, so no base death handling or effect runs for the arm.
	/// </summary>
	protected override void ObjDie()
	{
	}
	
	
	protected override void ObjDieEffect()
	{
	}


	protected void OnTriggerEnter(Collider other)
	{
		if( this.isCaptureHitFlag ) return;
		if( other.tag != "Player" ) return;
		this.isCaptureHitFlag = true;
		this.isCapturedFlag = true;
	}
}
