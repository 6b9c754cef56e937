/*
 * Pooled falling pickup. Initialize parents the object and parks it at once with Unuse. Use places
 * it relative to its original position, resets motion through OnInit, picks a launch direction and
 * enables it again. Each OnUpdate then moves it until either the player's trigger collision calls
 * OnGet and parks it, or it drops below the field. It first arcs under a gravity-like pull on dir,
 * then homes on the player at higher speed once the player reports it within capture range;
 * subclasses override OnGet to apply their effect.
 */
using UnityEngine;


/// <summary>
/// ベースアイテムクラス
/// </summary>
public partial class GameItemBase : GameFieldObjBase {

	//-アイテムパラメータ-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:-:
	/// <summary>
	/// アイテム基礎移動速度
	/// </summary>
	public const float DEFAULT_ITEM_MOVESPEED = 800.0f;

	/// <summary>
	/// Speed used while homing on the player, four times the normal move speed.
	/// </summary>
	public const float DEFAULT_ITEM_AUTOCAPTURESPEED = 3200.0f;

	/// <summary>
	/// アイテム基礎回転速度
	/// </summary>
	public const float DEFAULT_ITEM_ROTSPEED = 360.0f;
	
	[UnityEngine.SerializeField ]
	public MasterItem.ITEM_TYPE itemType;

	[UnityEngine.SerializeField ]
	protected MasterItem.Detail	masterDetail;

	/// <summary>
	/// Set by SetMasterID together with masterDetail, whose get effect id and value OnGet reads.
	/// </summary>
	protected int masterID;

	protected Transform				transGetEffect;

	protected Vector3				dir;
		
	protected float moveSpeed;

	protected Vector3 currentRot;

	/// <summary>
	/// アイテムが回転するかどうか
	/// </summary>
	protected bool isRotate;

	/// <summary>
	/// アイテムが回転しているカウンタ
	/// </summary>
	protected float rotateCounter;
	protected float rotSpeed;

	/// <summary>
	/// アイテムが自動回収されていくかどうか
	/// </summary>
	private bool isAutoCapture;

	private float autoCaptureSpeed;
	private Transform autoCaptureTarget;

    private GamePlayer player;

	protected bool isBonus = false;

    public bool isUnuse;
    
	public GameItemBase()
	{
		
	}


	public int GetMasterID()
	{
		return masterID;
	}
	/// <summary>
	/// Looks up the master detail for ID from the MasterData singleton; it must run before the item
	/// can be collected, since OnGet reads masterDetail.
	/// </summary>
	public void SetMasterID( int ID ){
		masterID = ID;
		MasterData masterData = SingletonMonoBehaviour<MasterData>.Instance;
	    masterDetail = masterData.Items.FindID(ID);
	}


	/// <summary>
	/// startPos is an offset added to originalPos on x and y only, so z keeps whatever currentPos
	/// already held. Non-bonus items launch mostly upward (dir.x -0.15..0.15, dir.y 0.5..0.8),
	/// while bonus items scatter wider and may start downward (dir.x -0.6..0.6, dir.y -0.75..0.25).
	/// </summary>
	public void Use( Vector3 startPos, bool isBonus ){

		this.currentPos.x = originalPos.x + startPos.x;
		this.currentPos.y = originalPos.y + startPos.y;
		this.transform.localPosition = currentPos;
		
		// OnInit resets speeds and rotation, so an item reused from the pool starts at normal
		// speed even if it was homing before it was parked.
		OnInit();

        player = GameMainController.GetInstance().player.GetComponent<GamePlayer>();
		autoCaptureTarget =  player.transform;
        // An item that spawns already inside the player's capture range homes from its first
        // frame.
        isAutoCapture = player.IsAutoCapture(currentPos);

		transGetEffect = transField.FindChild("Effect");


		if (!isBonus) {
			this.dir.x = Random.value * 0.3f - 0.15f;
			this.dir.y = 0.5f + Random.value * 0.3f;
			this.dir.z = 0.0f;
		} else {
			dir.x = Random.value * 1.2f - 0.6f;
			dir.y = 0.25f - Random.value * 1.00f;
			this.isBonus = true;
		}
		isClipOutDestroy = false;
		this.isBonus = isBonus;

		renderer.enabled = true;
		collider.enabled = true;

		// Clearing isUnuse makes the pool's GetUnuseObject skip this entry until Unuse runs again.
		isUnuse = false;
		gameObject.SetActive(true);
	}


	/// <summary>
	/// Parks the item: hidden, non-colliding, inactive and flagged so the pool can hand it out
	/// again.
	/// </summary>
	public void Unuse()
	{
		renderer.enabled = false;
		collider.enabled = false;

		isUnuse = true;	
		gameObject.SetActive(false);
	}


	public void Initialize( Transform field, Transform parent, Vector3 startPos ){

		base.Initialize( field, parent, startPos );
		// Pooled copies stay parked until Use is called.
		Unuse();

	}

	protected override void OnStart()
	{
		base.OnStart ();
	}


	protected override void OnUpdate()
	{

		// The template object never moves.
		if (isOriginal) {
			return;
		}
		if( isUnuse ){
			return;
		}
		OnMove ();



		base.OnUpdate ();

		// Items below world y -80 are returned to the pool.
		float boundLine_bottom = transform.position.y;
		if( boundLine_bottom < -80 ){
			Unuse();
		}
	}

	protected override void OnInit()
	{
		isClipOutDestroy = false;
		this.moveSpeed = DEFAULT_ITEM_MOVESPEED;
		this.autoCaptureSpeed = DEFAULT_ITEM_AUTOCAPTURESPEED;
		this.rotSpeed = DEFAULT_ITEM_ROTSPEED;

		this.currentRot = Vector3.zero;
		this.isRotate = true;
		this.rotateCounter = 0.0f;

		base.OnInit ();
	}

	/// <summary>
	/// Only an object that has a GameFieldObjBase tagged PLAYER and also a GamePlayerCharaBase
	/// collects the item; every other hit is ignored.
	/// </summary>
	protected void OnTriggerEnter(Collider other) {
		if (isUnuse) {
			return;
		}
		//ヒットオブジェクトの取得
		GameFieldObjBase gameFieldObj = other.gameObject.GetComponent<GameFieldObjBase>();
		//nullチェック
		if (gameFieldObj == null) {
			return;
		}
		//タグチェック
		FIELDOBJ_TAGID tagID = gameFieldObj.GetTagId();
		//player
		if (tagID == FIELDOBJ_TAGID.PLAYER) {
			//キャラコン取得
			GamePlayerCharaBase chara = other.gameObject.GetComponent<GamePlayerCharaBase>();
			
			if( chara != null ){
				// Yaw is reset before OnGet, so effects placed from this transform see an
				// unrotated item.
				currentRot.y = 0.0f;
				this.transform.eulerAngles = currentRot;

				OnGet( other.gameObject );				
				Unuse();
			}
		}
	}

	/// <summary>
	/// Spawns the master-defined get effect at the item position and hands masterDetail to every
	/// GameItem_PowerUp_Effect inside it, inactive children included.
	/// </summary>
	protected virtual void OnGet(GameObject obj){
        GameObject getEffect = GameEffectController.GetInstance().UseEffectObject(masterDetail.getEffectID, this.transform.position, masterDetail.value);

        if (getEffect != null)
        {
            GameItem_PowerUp_Effect[] scripts = getEffect.GetComponentsInChildren<GameItem_PowerUp_Effect>(true);

            foreach (GameItem_PowerUp_Effect nextScript in scripts)
            {
                if (nextScript != null)
                {
                    nextScript.itemDeatil = this.masterDetail;
                }
            }
        }
	}



	protected virtual void OnMove()
	{
		if (isUnuse) {
			return;
		}
        
		
	   // Only item types up to KIND_RATEUP_POINT spin, and a zero deltaTime skips it while paused.
	   // currentRot.y grows by rotSpeed per second, e.g. 360 * 0.016 = 5.76 degrees a frame at 60
	   // fps, and the eulerAngles assignment then overrides the Rotate call.
	   if( isRotate && itemType <= MasterItem.ITEM_TYPE.KIND_RATEUP_POINT && Time.deltaTime > 0.0f ){
			float myRotSpeed = 1.0f;
			myRotSpeed = rotSpeed * Time.deltaTime;
			currentRot.y += myRotSpeed;
			
			transform.Rotate( currentRot );
			
			rotateCounter =  rotateCounter + Time.deltaTime;

			transform.eulerAngles = currentRot;
		
		}

		// Each fall method runs only for its own isAutoCapture state, but FallMove_Nomal can
		// switch homing on, so FallMove_AutoCapture may run in the same frame.
		FallMove_Nomal();
		FallMove_AutoCapture();

		float mySpeed = 1.0f;
		// Position advances by moveSpeed * dir per second, e.g. 800 * 0.5 * 0.016 = 6.4 units per
		// frame at dir.y 0.5.
		mySpeed = moveSpeed * Time.deltaTime;

		currentPos.x += mySpeed * dir.x;
		currentPos.y += mySpeed * dir.y;
        
        // While not homing, the item bounces between x 32 and 608 by flipping dir.x; the sign
        // checks stop a second flip while it is still past the bound.
        if (!isAutoCapture)
        {
            if (dir.x < 0 && currentPos.x < 32)
            {
                dir.x = -dir.x;
            }

            if (dir.x > 0 && currentPos.x > 608)
            {
                dir.x = -dir.x;
            }
        }

	}
	/// <summary>
	/// 吸い込まれていないアイテムの移動アルゴリズム
	/// </summary>
	protected void FallMove_Nomal() {
		if (isAutoCapture) {
			return;
		}
		float fallMoveSpeed = 1.0f;
		// Gravity lowers dir.y by 1.5 per second and clamps it at -2, so normal falling never
		// exceeds 1600 units per second.
		fallMoveSpeed = (0.15f ) * Time.deltaTime * 10.0f;
		
		dir.y -= fallMoveSpeed;
		
		if (dir.y < -2.0f) {
			dir.y = -2.0f;
		}
		
        // Homing is only ever switched on here, never off.
        bool bRet = player.IsAutoCapture(currentPos);
		if ( bRet ) {
            isAutoCapture = bRet;
		}
	}
	/// <summary>
	/// 吸い込まれているアイテムの移動アルゴリズム
	/// </summary>
	protected void FallMove_AutoCapture()
	{
		if (!isAutoCapture) {
			return;
		}
        // An invisible player cancels homing, and the item falls normally again from the next
        // frame.
        if (player.isInvisible)
        {
            isAutoCapture = false;
            return;
        }

		// A homing item still moving upward first slows under the same gravity before it turns
		// toward the player.
		if (dir.y >= 0.0f && !isClipOutDestroy) {
			
			float fallMoveSpeed = 1.0f;
			fallMoveSpeed = (0.15f ) * Time.deltaTime * 10.0f;
			
			dir.y -= fallMoveSpeed;
		}
		else {			
			// Heads toward the player position plus its base offset along a unit direction, at
			// autoCaptureSpeed until the next OnInit.
			Vector3 p = (autoCaptureTarget.position + player.GetBasePos()) - currentPos;
			p.Normalize();
			dir = p;
			
			moveSpeed = autoCaptureSpeed;
		}
	}




	/// <summary>
	/// Returns a parked pool entry for the item id, or null when every entry is in use.
	/// </summary>
	public static GameObject getUnuseItem( int itemID )
	{
		return GameItemEntryController.GetInstance().GetItemObject(itemID);

	}


    /// <summary>
    /// Pool action that clones one GameItemBase found under a template. arg must hold the field
    /// Transform, parent Transform and start Vector3 in that order, otherwise nothing is created;
    /// the clone's Initialize leaves it parked.
    /// </summary>
    public static void Action_ItemCopy(Component component, object[] arg)
    {
        GameItemBase gameItem = component as GameItemBase;
        if (gameItem == null)
        {
            return;
        }

        if (arg == null || arg.GetLength(0) < 3)
        {
            return;
        }

        GameObject obj = (GameObject)GameObject.Instantiate(gameItem.gameObject, gameItem.gameObject.transform.localPosition, gameItem.gameObject.transform.rotation);
        GameItemBase item = obj.GetComponent<GameItemBase>();
        item.Initialize((Transform)arg[0], (Transform)arg[1], (Vector3)arg[2]);
        
    }
}
