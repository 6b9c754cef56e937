/*
 * Keeps a fixed pool of bonus enemies and places them on request. OnInit must run first: it clones
 * each of the five serialized prefabs 16 times under the controller's enemy entry transform.
 * CreateBonusEnemy then takes the next pooled object of the requested type in round-robin order.
 * It derives a start point from that prefab's own position and a target at y = 0, and gives the
 * spawn a small z offset so overlapping spawns sort apart. It then activates the object,
 * initializes it as a non-route enemy and hands the start and target to
 * GameBonusEnemy.SetMoveParam.
 */
using UnityEngine;

public class GameBonusHole : MonoBehaviour
{
	/// <summary>
	/// Numbered the same as GameBonusEnemy.BONUS_ENEMY_TYPE; KIND equals 6 and serves only as the
	/// exclusive upper bound checked in CreateBonusEnemy.
	/// </summary>
	public enum BONUS_OBJECT_TYPE
	{
		NONE			= 0,
		NOMAL			= 1,
		BIG				= 2,
		BOMB_ERIA		= 3,
		BOMB_LINE		= 4,
		TREASURE		= 5,
		
		KIND,
	}
	
	//=============================================
	// Inspectorで設定するもの
	//=============================================
	[SerializeField] private GameObject BlockObject_Nomal = null;
	/// <summary>
	/// Each prefab is both the template cloned in OnInit and, in CreateBonusEnemy, the source of
	/// the spawn's start position.
	/// </summary>
	[SerializeField] private GameObject BlockObject_Big = null;
	[SerializeField] private GameObject BombObject_Eria = null;
	[SerializeField] private GameObject BombObject_Line = null;
	[SerializeField] private GameObject TreasureObject = null;
	
	
	/// <summary>
	/// Pools of 16 clones per type, filled by OnInit; a slot comes round again after 16 spawns of
	/// its type.
	/// </summary>
	private GameObject[]		entryObj_Nomal = new GameObject[16];
	private GameObject[]		entryObj_Big = new GameObject[16];
	private GameObject[]		entryObj_BombEria = new GameObject[16];
	private GameObject[]		entryObj_BombLine = new GameObject[16];
	private GameObject[]		entryObj_Treasure = new GameObject[16];
	
	/// <summary>
	/// Index of the next pooled object per type, wrapping from 16 back to 0.
	/// </summary>
	private int				useObjNo_Nomal   = 0;
	private int				useObjNo_Big   = 0;
	private int				useObjNo_BombEria   = 0;
	private int				useObjNo_BombLine   = 0;
	private int				useObjNo_Treasure   = 0;
	
	
	
	/// <summary>
	/// 初期処理
	/// </summary>
	public void OnInit()
	{
		for(int i = 0; i < 16; i++)
		{
			// エネミーの初期化
			entryObj_Nomal[i] = Instantiate(BlockObject_Nomal) as GameObject;
			entryObj_Nomal[i].transform.parent = GameMainController.GetInstance().transEnemyEntry;
			
			entryObj_Big[i] = Instantiate(BlockObject_Big) as GameObject;
			entryObj_Big[i].transform.parent = GameMainController.GetInstance().transEnemyEntry;

			entryObj_BombEria[i] = Instantiate(BombObject_Eria) as GameObject;
			entryObj_BombEria[i].transform.parent = GameMainController.GetInstance().transEnemyEntry;

			entryObj_BombLine[i] = Instantiate(BombObject_Line) as GameObject;
			entryObj_BombLine[i].transform.parent = GameMainController.GetInstance().transEnemyEntry;

			entryObj_Treasure[i] = Instantiate(TreasureObject) as GameObject;
			entryObj_Treasure[i].transform.parent = GameMainController.GetInstance().transEnemyEntry;

		}
	}

	public void CreateBonusEnemy(BONUS_OBJECT_TYPE objType, int holeno)
	{
		if(objType == BONUS_OBJECT_TYPE.NONE) return;
		if(objType >= BONUS_OBJECT_TYPE.KIND) return;

		GameObject setobj    = null;
		GameObject sethole   = null;
		int offsetx = 0;
		int offsety = 0;
		float offsetz = 0;
		switch(objType)
		{
			case BONUS_OBJECT_TYPE.NOMAL:
				sethole 	= BlockObject_Nomal;
				setobj 		= entryObj_Nomal[useObjNo_Nomal];
				
				useObjNo_Nomal ++;
				// The z offset uses the index after incrementing: slot 0 gets 0.01 and slot 15
				// gets 0.16, before the wrap.
				offsetz = useObjNo_Nomal * 0.01f;
				if(useObjNo_Nomal >= 	entryObj_Nomal.Length)useObjNo_Nomal = 0;
				break;
			case BONUS_OBJECT_TYPE.BIG:
				sethole 	= BlockObject_Big;
				setobj 		= entryObj_Big[useObjNo_Big];
				
				useObjNo_Big++;
				offsetz = useObjNo_Big* 0.01f;
				if(useObjNo_Big >= 	entryObj_Big.Length)useObjNo_Big = 0;
				// Only the big type is shifted, 48 right and 32 up, for both start and target.
				offsetx = 48;	
				offsety = 32;
				break;
			case BONUS_OBJECT_TYPE.BOMB_ERIA:
				sethole 	= BombObject_Eria;
				setobj 		= entryObj_BombEria[useObjNo_BombEria];
				
				useObjNo_BombEria++;
				offsetz = useObjNo_BombEria* 0.01f;
				if(useObjNo_BombEria >= 	entryObj_BombEria.Length)useObjNo_BombEria = 0;
				break;
			case BONUS_OBJECT_TYPE.BOMB_LINE:
				sethole 	= BombObject_Line;
				setobj 		= entryObj_BombLine[useObjNo_BombLine];
				
				useObjNo_BombLine++;
				offsetz = useObjNo_BombLine* 0.01f;
				if(useObjNo_BombLine >= 	entryObj_BombLine.Length)useObjNo_BombLine = 0;
				break;
			case BONUS_OBJECT_TYPE.TREASURE:
				sethole 	= TreasureObject;
				setobj 		= entryObj_Treasure[useObjNo_Treasure];
				
				useObjNo_Treasure++;
				offsetz = useObjNo_Treasure* 0.01f;
				if(useObjNo_Treasure >= 	entryObj_Treasure.Length)useObjNo_Treasure = 0;
				break;
				
		}
		// The hole number adds a finer step, so hole 3 on slot 0 gives 0.01 + 0.0003 = 0.0103,
		// keeping different holes apart in depth.
		offsetz += (holeno * 0.0001f);
		Vector3 vec =  sethole.transform.position;
		Vector3 vecTarget =  sethole.transform.position;
		// The target keeps the start's x but sits at y = 0, so the enemy travels only vertically.
		vecTarget.y = 0.0f;

			// アクティブにする
		setobj.SetActive(true);

		// ルート移動する敵の輝度初期化
		setobj.GetComponent<GameEnemyBase>().Initialize_NotRouteMove(GameMainController.GetInstance().GetFieldTransform(),
			                                                               GameMainController.GetInstance().GetEnemyTransform(),
			                                                               new Vector3(0.0f, 0.0f, -5.0f + offsetz));
		
		vec.x += offsetx; vec.y+= offsety;
		vecTarget.x += offsetx; vecTarget.y+= offsety;
		vec.z = -5.0f + offsetz;
		vecTarget.z = -5.0f + offsetz;
		setobj.GetComponent<GameBonusEnemy>().SetMoveParam(vec, vecTarget);
	}
}
