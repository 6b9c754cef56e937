/*
 * Builds and serves pools of effect objects, one pool per effect entry in the master data.
 * Initialize loads each prefab by its ID, makes a temporary instance and copies its GameEffectBase
 * parts into pooled holders under the game's effect parent. It then destroys the temporary
 * instance. UseEffectObject finds the pool whose ID matches, takes its next object in rotation and
 * calls Use on the effects on it. The static instance is set in Start, so GetInstance returns null
 * until Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEffectController : MonoBehaviour
{
	/// <summary>
	/// Holds the copies made for one effect ID and hands them out in a fixed rotation.
	/// </summary>
	public class EffectObjectPool
	{
		public int ID;
		protected int ObjectIndex = 0;
		protected List<GameObject> effectObjectList = new List<GameObject>();
		
		
		public EffectObjectPool(){
		}
		
		
		/// <summary>
		/// For each copy, an empty holder object is created, and GetComponentsActionAll runs
		/// Action_EffectCopy over the original's effects. Each copy gets the holder as its parent
		/// argument and starts hidden through GameEffectBase.Initialize. ID is set only inside the
		/// loop, so a count of zero leaves ID at 0.
		/// </summary>
		public void PoolObject( int poolObjNum, Transform field, Transform parent, GameObject original, int id )
		{
			
			for( int i = 0 ; i < poolObjNum ; i ++ )
			{
				GameObject pool    = new GameObject();
				GameFieldObjBase.GetComponentsActionAll<GameEffectBase>( original.transform, GameEffectBase.Action_EffectCopy, new object[]{ field, pool.transform, parent.position } );
				pool.transform.position = ((Component)parent).transform.position;
				pool.transform.parent = ((Component)parent).transform;
				pool.name = original.name + "_" + i;
				
				effectObjectList.Add( pool );
				
				ID = id;
			}
			
		}
		
		
		// 出番待ちオブジェ取得
		public GameObject GetUnuseObject(){
			// An empty pool, for example one whose prefab had no GameEffectBase, gives null.
			if( effectObjectList.Count <= 0 ) {
				return null;
			}
			
			
			GameObject gameObj = null ;
			
			// 同じオブジェを一定間隔で出すため
			gameObj = effectObjectList[ ObjectIndex ];
			// Objects still playing are not skipped: with three copies, the fourth request returns
			// the first one again.
			ObjectIndex ++;
			if( effectObjectList.Count <= ObjectIndex )
			{
				ObjectIndex = 0;
			}
			
			return gameObj;
		}
		
		/// <summary>
		/// The effects under each holder, inactive ones included, are destroyed before the holder
		/// itself.
		/// </summary>
		public void PoolClear(){
			foreach( GameObject obj in effectObjectList )
			{
				GameEffectBase[] effects = obj.GetComponentsInChildren<GameEffectBase>(true);
				foreach( GameEffectBase eff in effects )
				{
					if( eff != null )
					{
						eff.Destroy();
					}
				}
				Destroy( obj );
			}
			effectObjectList.Clear();
		}
	}
	
	public EffectObjectPool[] effectPool { get; protected set; }
	
	
	protected static GameEffectController gGameEffectContoroller = null ;
	
	public static GameEffectController GetInstance(){
		return gGameEffectContoroller ;
	}
	
	// Use this for initialization
	void Start()
	{
		gGameEffectContoroller = this ;
	}
	
	public void Initialize()
	{
		
		MasterEffect masterEffect = SingletonMonoBehaviour< MasterData >.Instance.Effects;
		// The array has one more slot than there are details, so at least the last slot stays
		// null; GetEffectObject skips null slots.
		effectPool = new EffectObjectPool[ masterEffect.details.Length + 1 ];
		
		int i = 0;
		foreach( MasterEffect.Detail detail in masterEffect.details ) 
		{
			// ID 0 is skipped without using a slot.
			if( detail.ID == 0 ) {
				continue;
			}
			effectPool[ i ] = new EffectObjectPool();
			
			// The ID is padded to three digits, so ID 5 loads "GameMain/Effect/Effect005".
			string strObj = string.Format( "GameMain/Effect/Effect{0:000}", detail.ID ) ;
			GameObject prefab = Resources.Load( strObj ) as GameObject;
			// i does not advance when the prefab is missing, so the next detail overwrites this
			// slot.
			if( prefab == null ) {
				continue;
			}
			
			GameObject original = Instantiate( prefab, prefab.transform.localPosition, prefab.transform.rotation )as GameObject;
			
			// ID 一致後にIDをパラメータ保持の変数に代入する
			if( original.GetComponent<GameEffectBase>() != null )
			{
				// The master ID must be set before poolNum is read, because masterDetail is looked
				// up by SetMasterID.
				original.GetComponent<GameEffectBase>().SetMasterID( detail.ID );
				
				int poolNum = original.GetComponent<GameEffectBase>().masterDetail.poolNum;
				
				GameMainController gameMainCntl = GameMainController.GetInstance();
				effectPool[ i ].PoolObject( poolNum, gameMainCntl.GetFieldTransform(), gameMainCntl.transEffect, original, detail.ID );
			}
			
			// The temporary instance is only a template for the copies and is destroyed once they
			// are made.
			Destroy( original );
			i ++;
		}
	}
	
	/// <summary>
	/// Searches the pools in order and uses the first one whose ID matches; it gives null when none
	/// matches.
	/// </summary>
	public GameObject GetEffectObject( int effectID )
	{
		int allPlanNum = effectPool.Length;
		for( int i =  0 ; i < allPlanNum ; i ++ )
		{
			if( effectPool[ i ] != null && effectID == effectPool[ i ].ID ) {
				return effectPool[ i ].GetUnuseObject();
			}
		}
		return null;
	}
	
	public GameObject UseEffectObject( int effectID, Vector3 pos,float value )
	{
		GameObject obj = GetEffectObject( effectID );
		if( obj == null ) {
			return null;
		}
		
		GameEffectBase ef = obj.GetComponent<GameEffectBase>();
		if( ef != null )
		{
			ef.Use( pos ,value);
		}
		
		GameEffectBase[] objs = obj.GetComponentsInChildren<GameEffectBase>(true);
		foreach( GameEffectBase inst in objs )
		{
			inst.Use( pos,value );
		}
		
		return obj;
	}
	
}
