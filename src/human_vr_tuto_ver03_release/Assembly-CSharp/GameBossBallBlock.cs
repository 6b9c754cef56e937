using UnityEngine;

/// <summary>
/// ボスボールブロッククラス
/// </summary>
public class GameBossBallBlock : MonoBehaviour
{
	/// <summary>ブロック最大数</summary>
	private const int BLOCK_MAX = 6;

	/// <summary>ボスブロック</summary>
	[SerializeField]
	private GameBossBlock[] bossBlock = new GameBossBlock[BLOCK_MAX];

	/// <summary>リポップ確認フラグ</summary>
	private bool isRePopFlag;

	/// <summary>リポップカウント</summary>
	private float mRePopTime;
	/// <summary>リポップ最大カウント</summary>
	private float mRePopMaxTime;

	#region フィールド

	/// <summary>
	/// 弱点オープンモードか
	/// </summary>
	public bool isWeakOpenFlag { get; protected set; }

	#endregion

	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		/// ポーズしている場合はアップデートを行わない
		if(GameMainController.GetInstance().MainGamePause) return;

		/// リポップ更新
		Method_RePopWait();
	}

	#region パブリック関数

	/// <summary>
	/// 再ポップまでの時間をセットする
	/// </summary>
	/// <param name="popTime"></param>
	public void SetRepopTime(float popTime)
	{
		mRePopMaxTime = popTime;
	}


	#endregion
	
	#region プロテクト関数

	/// <summary>
	/// リポップタイムまで待つ
	/// </summary>
	private void Method_RePopWait()
	{
		/// ブロック破壊状況確認
		isWeakOpenFlag = CheckBlockAllDestory();
		
		/// すべてのブロックが破壊されていなければ リカウント処理をスキップする
		if(!isWeakOpenFlag) return;
		
		// The first frame with all blocks down arms the timer; later frames count it down.
		if(!isRePopFlag)
		{
			isRePopFlag = true;
			// With mRePopMaxTime left at 0, the blocks return on the next frame after the timer is
			// armed.
			mRePopTime 	= mRePopMaxTime;
		}else
		{
			mRePopTime -= Time.deltaTime;
			
			if(mRePopTime <= 0)
			{
				// Cleared so the next time all blocks are down the timer starts again from
				// mRePopMaxTime.
				isRePopFlag = false;
				/// すべてのブロックを復帰させる
				RepopAllBlock();
			}
		}
	}


	/// <summary>
	/// すべてのブロックをポップさせる
	/// </summary>
	protected void RepopAllBlock()
	{
		// Every one of the BLOCK_MAX slots must be assigned in the inspector; a null entry throws
		// here and in the other loops.
		foreach(var block in bossBlock)
		{
			block.RePopBlock();
		}
	}

	/// <summary>
	/// ブロックがすべて破壊されたか
	/// </summary>
	/// <returns></returns>
	protected bool CheckBlockAllDestory()
	{
		foreach(var block in bossBlock)
		{
			if(!block.isBlockDestory) return false;
		}
		
		// An empty array counts as all destroyed.
		return true;
	}

	#endregion

	/// <summary>
	/// 弱点モードの開放
	/// </summary>
	public void UnlockNoDamageMode()
	{
		foreach(var block in bossBlock)
		{
			block.UnlockNoDamageMode();
		}
	}
};
