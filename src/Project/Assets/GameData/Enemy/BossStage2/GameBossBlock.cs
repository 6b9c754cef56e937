/*
 * Controls one block of a stacked wall around the boss. Each block sits on a line whose y is
 * (line-1)×44. It drops one line when the ChainBlock blocks below it are gone. ObjDie and
 * BlockRemove only deactivate it. RePopBlock later restores it with full hp at startLineNo,
 * raising it from y 0 with a newly chosen ball type, and it takes no damage until it lands.
 */
using UnityEngine;

public class GameBossBlock :GameEnemyChildObjectBase
{
	public enum BLOCK_BALL_TYPE : int{
		NOMAL1 = 1,
		NOMAL2,
		RED,
	}

	[SerializeField]
	private GameBossBlock[] ChainBlock;
	[SerializeField]
	private GameBossBlock[] ChainBlockSecond;
	[SerializeField]
	private byte BlockNo;
	[SerializeField]
	private float stPosZ;

	public bool isBlockDestory;
	public BLOCK_BALL_TYPE blockType = BLOCK_BALL_TYPE.NOMAL1;
	private tk2dSprite sprObj;
	private int hpMax;
	[SerializeField]
	private byte startLineNo;
	public byte nowLineNo;
	private bool isFall;
	private bool isPop;

	protected override void ObjInit()
	{
		base.ObjInit();
		hpMax = this.hp;
		SetBlockType( true );
		isBlockDestory = false;
		isBossFlag = true;
		isVisible = true;
		isNoDamage = true;
		mEnemyType = EnemyType.FRAME;
		sprObj = GetComponent<tk2dSprite>();
		baseColor = sprObj.color;
		nowLineNo = this.startLineNo;
		isFall = false;
		isPop = false;
		currentPos.z = stPosZ;
	}


	/// <summary>
	/// BlockNo 5 is always RED. On first init, even numbers give NOMAL1 and odd numbers give
	/// NOMAL2. On repop, RED has a (StageLv-1)×10 percent chance, for example 20% at level 3;
	/// otherwise NOMAL1 and NOMAL2 are equally likely, added to NOMAL1 = 1.
	/// </summary>
	private void SetBlockType( bool firstflag )
	{
		if( this.BlockNo == 5 )
		{
			this.blockType = BLOCK_BALL_TYPE.RED;
		}
		else if( firstflag )
		{
			if( this.BlockNo % 2 == 0 )
			{
				this.blockType = BLOCK_BALL_TYPE.NOMAL1;
			}
			else
			{
				this.blockType = BLOCK_BALL_TYPE.NOMAL2;
			}
		}
		else
		{
			int okiniiri = 0;
			int randam = (GameMainController.GetInstance().stage.StageLv-1) * 10;
			int x = Random.Range(0,100);
			if( x < randam ) okiniiri = 2;
			else okiniiri = Random.Range(0,2);

			this.blockType = BLOCK_BALL_TYPE.NOMAL1 + okiniiri;
		}

		switch( this.blockType )
		{
		case BLOCK_BALL_TYPE.NOMAL1: GetComponent<tk2dSprite>().SetSprite("st02_2_m02_boss"); break;
		case BLOCK_BALL_TYPE.NOMAL2: GetComponent<tk2dSprite>().SetSprite("st02_2_m01_boss"); break;
		case BLOCK_BALL_TYPE.RED: GetComponent<tk2dSprite>().SetSprite("st02_2_m00_boss"); break;
		}
	}

	protected override void ObjMovement()
	{
		base.ObjMovement();
		Method_FallCheck();
		Move_Fall();
		Move_Pop();
	}


	private void Move_Fall()
	{
		if( !this.isFall ) return;
		float tagy = (this.nowLineNo-1) * 44f;
		currentPos.y -= 4f*Time.deltaTime/0.01f;
		if( currentPos.y <= tagy )
		{
			currentPos.y = tagy;
			this.isFall = false;
		}
	}


	private void Move_Pop()
	{
		if( !this.isPop ) return;
		float tagy = (nowLineNo-1) * 44f;
		currentPos.y += 4f*Time.deltaTime/0.01f;
		if( currentPos.y >= tagy )
		{
			currentPos.y = tagy;
			this.isPop = false;
			// Damage is enabled only once the popped block reaches its line.
			isNoDamage = false;
			mEnemyType = EnemyType.CORE;
		}
	}


	private void Method_FallCheck()
	{
		if( this.nowLineNo <= 1 ) return;
		foreach( GameBossBlock block in this.ChainBlock )
		{
			if( block.isBlockDestory ||             // 破壊されてるか？
			   (this.nowLineNo - block.nowLineNo) >= 2 )             // 下に１列以上あるか？
			{
				continue;
			}
			return;
		}
		foreach( GameBossBlock block in this.ChainBlockSecond )
		{
			if( this.nowLineNo != 2 ) break;
			if( !block.isBlockDestory ) return;
		}
		this.isFall = true;
		this.nowLineNo--;
	}



	protected override void ObjDie ()
	{
		// base.ObjDie is not called. The block is only deactivated, reset to y 0 and marked
		// destroyed, so RePopBlock can bring it back.
		this.gameObject.SetActive( false );
		currentPos.y = 0f;
		isBlockDestory = true;
		GetComponent<BoxCollider>().enabled = false;
		CreateExploadEffect( this.transform.position, 5 );
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.BOSS_DESTORY );
	}
	
	public void BlockRemove()
	{
		gameObject.SetActive( false );
		currentPos.y = 0f;
		isBlockDestory = true;
		GetComponent<BoxCollider>().enabled = false;
	}

	public void RePopBlock()
	{
		this.hp = hpMax;
		isBlockDestory = false;
		GetComponent<BoxCollider>().enabled = true;
		gameObject.SetActive( true );
		this.nowLineNo = this.startLineNo;
		this.isNoDamage = true;
		this.mEnemyType = EnemyType.FRAME;
		this.isPop = true;
		this.SetBlockType( false );
	}


	public void UnlockNoDamageMode()
	{
		this.isNoDamage =false;
		this.mEnemyType = EnemyType.CORE;
	}
}
