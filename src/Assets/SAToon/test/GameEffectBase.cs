/*
 * Base for pooled effects. A copy is set up and hidden once through Initialize, then revived by
 * Use with a position and value, which calls ReInit and Play. Each update counts down lifeSecond
 * when it is positive, runs OnMove and defers to GameFieldObjBase. When the time runs out, the
 * object is deactivated on the following update. Derived effects hook ReInit, OnMove and OnStop,
 * and static helpers take objects from the pool or load them straight from Resources.
 */
using UnityEngine;

public class GameEffectBase : GameFieldObjBase
{
	/// <summary>
	/// Zero or less means no timed expiry; a positive value is the number of seconds counted down
	/// in lifeCounter.
	/// </summary>
	[SerializeField]	protected float lifeSecond;

	/// <summary>
	/// When true, OnUpdate returns at once, so neither lifetime nor movement advances.
	/// </summary>
	public  bool  isNonUpdate ;
	
	
	[SerializeField]
	public	MasterEffect.Detail	masterDetail { get; protected set; }
	
	public  int  GetMasterID() { return masterID;}
	protected  int  masterID ;
	
	/// <summary>
	/// GameEffectController reads masterDetail.poolNum right after this call, so the lookup must
	/// happen first.
	/// </summary>
	public  void  SetMasterID( int ID ) {
		masterID = ID ;
		MasterData masterData = SingletonMonoBehaviour<MasterData>.Instance;
		masterDetail = masterData.Effects.FindID( ID );
	}
	
	
	
	public  bool  isUnuse { get; protected set; }
	
	protected float lifeCounter;
	protected bool isPlay = false;
	protected float value ;
	
	
	
	protected  bool  isInit ;
	
	
	
	/// <summary>
	/// Set on expiry; the next OnUpdate deactivates the object, so it disappears one update after
	/// the timer ends.
	/// </summary>
	protected  bool  isActiveEnd ;
	
	
	
	
	[SerializeField]	protected bool isScroll = true;
	
	/// <summary>
	/// value and lifeCounter are reset before ReInit, so overrides such as the damage number read
	/// the new value. The renderer is switched off here and switched back on by the first OnUpdate
	/// while playing.
	/// </summary>
	public void Use( Vector3 startPos, float value )
	{
		this.value	= value;
		lifeCounter = lifeSecond;
		
		gameObject.SetActive( true );
		
		ReInit( startPos, value );
		
		isClipOutDestroy = false;
		
		Play();
				
		isInit  = true;
		isUnuse = false;
		
		if( renderer != null )
		{
			renderer.enabled = false;
		}
		if( collider != null )
		{
			collider.enabled = true;
		}
	}
	
	
	/// <summary>
	/// Hides the effect, stops its collisions and deactivates it; Stop and Initialize both end
	/// here.
	/// </summary>
	public  void  Unuse() {
		
		if( renderer != null )
		{
			renderer.enabled = false;
		}
		if( collider != null )
		{
			collider.enabled = false;
		}
		
		isUnuse = true;
		gameObject.SetActive( false );
		
		
	}
	

	/// <summary>
	/// The base setup is followed by Unuse, so pooled copies start inactive.
	/// </summary>
	public void Initialize( Transform field, Transform parent, Vector3 startPos )
	{
		base.Initialize( field, parent, startPos );
		Unuse();
	}
	
	
	/// <summary>
	/// Only the first call runs the base Initialize; later calls go through ReInit. The value is
	/// therefore stored here for the first call too.
	/// </summary>
	public void InitializeDirect( Transform field, Transform parent, Vector3 startPos, float value )
	{
		this.value	= value;	// 本当は初期化ではinitialize からReInit()呼ばないといけないが・・・
		
		lifeCounter = lifeSecond;
		
		if( ! isInit )
		{
			base.Initialize( field, parent, startPos );
		}
		else
		{
			ReInit( startPos, value );
		}
		
		isClipOutDestroy = false;
		
		Play();
		
		gameObject.SetActive( true );
		isInit = true;
	}

	
	/// <summary>
	/// Only x and y are taken from startPos; the z of currentPos is kept.
	/// </summary>
	protected virtual void ReInit( Vector3 startPos, float value )
	{
		currentPos.x = startPos.x;
		currentPos.y = startPos.y;
		this.value   = value;		// 本当は初期化ではinitialize からReInit()呼ばないといけないが・・・
		gameObject.SetActive( true );
		
		isActiveEnd = false;
	}
	
	public void Play()
	{
		isPlay = true;
		SetVisible( true );
		
		tk2dSpriteAnimator sp = GetComponent<tk2dSpriteAnimator>();
		if( sp != null )
		{
			sp.Play();
		}
		
	}
	
	/// <summary>
	/// The default OnStop calls Unuse, so a stopped effect is also deactivated.
	/// </summary>
	public void Stop()
	{
		isPlay = false;
		SetVisible( false );
		
		OnStop();
	}
	
	protected override void OnStart()
	{
		base.OnStart();
	}
	
	protected virtual void OnStop()
	{
		Unuse();
	}
	
	/// <summary>
	/// The checks run in order: skip flag, pending deactivation, original object, not playing. Only
	/// a playing copy reaches the lifetime and movement steps.
	/// </summary>
	protected override void OnUpdate()
	{
		if( isNonUpdate )
		{
			return;
		}
		if( isActiveEnd )
		{
			isActiveEnd = false;
			gameObject.SetActive( false );
			return;
		}
		if( isOriginal )
		{
			return;
		}
		if( ! isPlay )
		{
			return;
		}
		if( renderer != null )
		{
			renderer.enabled = true;
		}
		
		if( 0 < lifeSecond )
		{
			// 時間消滅
			if( TimeCounterDec( ref lifeCounter ) )
			{
				// 消滅
				isPlay = false;
				isActiveEnd = true;
				tk2dSpriteAnimator sp = GetComponent<tk2dSpriteAnimator>();
				if( sp != null )
				{
					sp.Stop();
				}
				return;
			}
		}
		
		OnMove();
		
		base.OnUpdate();
  	}
	
	protected override void OnInit()
	{
		lifeCounter = lifeSecond;
	}
	
	/// <summary>
	/// Moves down 100 units per second, about 1.67 per frame at 60 frames per second.
	/// </summary>
	protected virtual void OnMove()
	{
		// 縦スクロール移動
		if( isScroll )
		{
			float speed = 1.0f;
			speed = 100.0f * Time.deltaTime;
			currentPos.y -= speed;
		}
	}


	/// <summary>
	/// Takes the next object from the matching pool in rotation and stamps its master ID; it does
	/// not call Use.
	/// </summary>
	public static GameObject loadEffect( MasterEffect.EFFECT_NO effectID )
	{
		GameObject effect = GameEffectController.GetInstance().GetEffectObject( (int)effectID );
		GameObject obj = effect;

		if( obj.GetComponent<GameEffectBase>() != null )
		{
			obj.GetComponent<GameEffectBase>().SetMasterID( (int)effectID );
		}

		
		return obj;
	}
	
	/// <summary>
	/// Makes a new instance outside the pool each call; effect 7 loads "GameMain/Effect/Effect007".
	/// </summary>
	public static GameObject loadEffectDirect( MasterEffect.EFFECT_NO effectID )
	{
		string strObj = string.Format( "GameMain/Effect/Effect{0:000}", (int)effectID ) ;
		GameObject effect = Resources.Load( strObj ) as GameObject;
		GameObject obj = Instantiate
			                 ( effect
			                 , effect.transform.localPosition
			                 , effect.transform.rotation
			                 )as GameObject;
		obj.SetActive( true );
		
		if( obj.GetComponent<GameEffectBase>() != null )
		{
			obj.GetComponent<GameEffectBase>().SetMasterID( (int)effectID );
		}
		
		return obj;
	}
	
	/// <summary>
	/// arg must hold field, parent and start position in that order; a null or shorter array does
	/// nothing. The new copy is initialized and so starts hidden.
	/// </summary>
	public static void Action_EffectCopy( Component component, object[] arg )
	{
		GameEffectBase effect = component as GameEffectBase;
		if( effect == null ){
			return;
		}
		
		if( arg == null ) {
			return;
		}
		if( arg.GetLength(0) < 3 ){
			return;
		}
		
		GameObject obj = Instantiate( effect.gameObject, effect.gameObject.transform.localPosition, Quaternion.identity ) as GameObject;
		
		GameEffectBase inst = obj.GetComponent<GameEffectBase>();
		inst.Initialize( (Transform)arg[0], (Transform)arg[1], (Vector3)arg[2] );
		
	}
	
	
	public static void Action_EffectStart( Component component, object[] arg )
	{
		GameEffectBase effect = component as GameEffectBase;
		if( effect == null ){
			return;
		}
		effect.Play();
	}
	
	
	/// <summary>
	/// Sets up this effect in place rather than copying it, hides it, clears its original flag and
	/// stops it, which ends in Unuse.
	/// </summary>
	public static void Action_EffectInitAndStop( Component component, object[] arg )
	{
		GameEffectBase effect = component as GameEffectBase;
		if( effect == null ){
			return;
		}
		
		if( arg == null ) {
			return;
		}
		if( arg.GetLength(0) < 3 ){
			return;
		}
		
		effect.Initialize( (Transform)arg[0], (Transform)arg[1], (Vector3)arg[2] );
		effect.SetVisible( false );
		effect.SetOriginal( false );
		
		
		effect.Stop();
	}
	
}
