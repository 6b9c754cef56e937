/*
 * Pooled projectile base: a shot is cloned and set up once by Initialize, which parks it inactive,
 * then each firing goes through Use, which resets counters, applies angle spread, delay and damage
 * from the master data and calls the subclass OnInit hook. Every frame OnUpdate waits out any
 * delay, applies one-shot turning, spinning and acceleration, calls the OnMove hook and expires
 * the shot on lifetime. Trigger callbacks split by isThrough: non-through shots deal full damage
 * once and are retired, while through shots deal small repeated damage while overlapping. Retiring
 * goes through Unuse, which stops looped sound, may fire child shots from the shooter's sub pool
 * and returns the object to the pool.
 */
using UnityEngine;
using System;

public class GameShotBase : GameFieldObjBase
{
	// ****************************************
	//   クラス定義
	// ****************************************
	public enum SHOT_TYPE {
		LINEAR = 0,
		HOMING,
		LAZER,
		WINDER,
		WAVE,
		REFLECTION,
		KIND
	}

	// ****************************************
	//   メンバ variable
	// ****************************************
	protected const float ZANGLE_ROT_SPEED = 720f;

	//----------------------------
	//		出力パラメータ
	//----------------------------
	[SerializeField]
	public GameShotBase.SHOT_TYPE	 shotType;
	/// <summary>
	/// Master row for this shot ID, set by SetMasterID; speed, lifetime, damage, sound and sub-shot
	/// ID all come from it.
	/// </summary>
	[SerializeField]
	protected MasterShot.Detail masterDetail;
	/// <summary>
	/// Seconds to stay hidden and without a collider after Use before the shot goes live.
	/// </summary>
	[SerializeField]
	protected float delay;
	[SerializeField]
	protected bool isAccelerate;	// 加速するか？
	[SerializeField]
	public float accelSpeed;		// 加速していく速度指定
	[SerializeField]
	protected bool isRandom;		// 角度がランダムか？
	[SerializeField]
	public float randomAngle;		// 角度ランダムの振れ幅
	/// <summary>
	/// Degrees per second used by the spin in OnUpdate and by subclass turning.
	/// </summary>
	[SerializeField]
	public float rotAngle = ZANGLE_ROT_SPEED;
	[SerializeField]
	protected bool isRotate;		// 回転するか？
	[SerializeField]
	protected bool isChangeRot;		// 回転方向を変えるか？
	[SerializeField]
	public float changeRotZ;		// 回転方向
	[SerializeField]
	public float changeRotSec;		// 回転角度を変更する秒数
	[SerializeField]
	public bool  isThrough; // 当たった时にすり抜けるか？
	protected int masterID;
	/// <summary>
	/// Current speed in units per second; reset from the master speed on Use and raised each frame
	/// when accelerating.
	/// </summary>
	protected float moveSpeedSec;
	protected Transform shooterObject;
	protected float unuseCounter = 0f;
	protected Vector3 dir;
	/// <summary>
	/// Seconds before the shot expires; zero or less in the master row is replaced by
	/// shotOneActionNum in Use.
	/// </summary>
	protected float lifeTime;
	protected float lifeCounter;
	/// <summary>
	/// Multiplier applied to baseDamage at hit time; set on Initialize and overwritten on each Use.
	/// </summary>
	protected float damageRate;
	protected int addBaseAttack;
	/// <summary>
	/// Makes the changeRot turn happen only once per use.
	/// </summary>
	protected bool isChangeRotEnd;
	protected float changeRotCounter;
	/// <summary>
	/// Countdown that throttles hit effects for through shots to one per 0.06 seconds.
	/// </summary>
	protected float througHitEffectAndSeDelay;
	protected float delayCounter;
	
	//----------------------------
	//		内部パラメータ
	//----------------------------
	protected Quaternion originalRot;
	/// <summary>
	/// False while the delay counts down; trigger handlers ignore the shot until it turns true.
	/// </summary>
	protected bool isStart;
	public bool isUnuse { get; protected set; }
	/// <summary>
	/// When set, retiring the shot destroys it instead of returning it to the pool.
	/// </summary>
	protected bool isUnuseDestroy = false;
	/// <summary>
	/// Spin angle in degrees; set only in OnStart, not in Use, so a reused shot keeps spinning from
	/// its last angle.
	/// </summary>
	protected float angleZ;

	// ダメージ計算用
	protected float baseDamage;

	public bool isEnemyShot
	{
		get;
		set;
	}

	// ****************************************
	//   メンバ function
	// ****************************************

	// **************************
	//  基本パターン
	// **************************
	public void Initialize(Transform field, Transform parent, Vector3 startPos, Transform shooter, float damagerate)
	{
		// Called once per clone; it stores shooter and rate, runs the base setup, doubles any
		// sphere collider radius and ends by parking the shot inactive, so a freshly initialised
		// shot stays unseen until Use.
		this.shooterObject = shooter;
		this.damageRate = damagerate;
		this.isUnuseDestroy = false;
		this.Initialize(field, parent, startPos);

		SphereCollider col = collider.GetComponent<SphereCollider>();
		if (col != null) {
			col.radius *= 2;
		}

		this.UnuseForce();
	}

	/// <summary>
	/// Reactivates a pooled shot at startPos offset by its prefab position; every per-use counter
	/// is cleared here so leftovers from the previous flight do not carry over.
	/// </summary>
	public void Use(Vector3 startPos, float damagerate, int addAttack)
	{
		this.gameObject.SetActive(true);
		this.isUnuse = false;
		this.unuseCounter = 0.0f;
		this.lifeCounter = 0.0f;
		this.delayCounter = 0.0f;
		this.isClipOutDestroy = false;
		this.isChangeRotEnd = false;
		this.changeRotCounter = 0;

		if( masterDetail!=null ) {
			this.moveSpeedSec = masterDetail.speed;
		}
		this.througHitEffectAndSeDelay = 0f;

		// Spread is centred on the prefab angle; randomAngle 30 gives a heading anywhere from 15
		// degrees left to 15 degrees right.
		float angle = originalAngleZ;
		if (this.isRandom) {
			angle += UnityEngine.Random.Range(-this.randomAngle*0.5f, this.randomAngle*0.5f);
		}
		this.transform.rotation = Quaternion.Euler(0, 0, angle);
		// Travel direction is taken from the rotation once here; later spin does not change it,
		// only the changeRot turn and subclasses recompute it.
		this.dir = this.transform.up;
		
		this.transform.localScale = originalScale;

		this.currentPos.x = originalPos.x + startPos.x;
		this.currentPos.y = originalPos.y + startPos.y;
		this.addBaseAttack = addAttack;
		this.damageRate = damagerate;

		// OnInit runs after position and rotation are set so subclasses can read them.
		this.OnInit();
		
		// With no delay the shot goes live immediately and plays its sound now; otherwise OnUpdate
		// counts delayCounter down and does both later.
		if (this.delay <= 0.0f) {
			SetVisible(true);
			this.GetComponent<Collider>().enabled = true;
			// ショットのSE
			this.PlayShotSE();
			this.isStart = true;
		} else {
			this.SetVisible(false);
			this.GetComponent<Collider>().enabled = false;
			this.delayCounter = this.delay;
			this.isStart = false;
		}
		this.transform.localPosition = this.currentPos;

		lifeTime = masterDetail.lifeTime;

		// Damage per hit is spread over one action; for example damage 10 plus addAttack 2,
		// interval 2 and shotOneActionNum 3 give baseDamage 8.
		int damage = masterDetail.damage + addBaseAttack;
		baseDamage = (damage * masterDetail.interval)/masterDetail.shotOneActionNum;

		if (lifeTime <= 0) {
			lifeTime = masterDetail.shotOneActionNum;
		}
	}

	/// <summary>
	/// Retires the shot without spawning child shots; used when parking a freshly initialised
	/// clone.
	/// </summary>
	protected void UnuseForce()
	{
		// A looping sound for this shot ID is stopped here, since a looped SE would keep playing
		// after the shot disappears.
		int soundID = this.masterDetail.soundID;

		if ( soundID!=0 && GameMainController.GetInstance()!=null ) {
			if ( GameAudioController.GetInstance().isLoopSE((GameAudioController.SE)soundID) == true ) {
				GameAudioController.GetInstance().StopSE((GameAudioController.SE)soundID);
			}
		}

		// 子弾使用元から削除を実行する場合はDestroyをやる
		if (this.isUnuseDestroy) { this.Destroy(); return; }

		this.SetVisible(false);
		this.GetComponent<Collider>().enabled = false;
		this.isUnuse = true;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Normal retirement after a hit or at end of life, which also fires the sub shot when the
	/// master row names one.
	/// </summary>
	protected void Unuse()
	{
		int soundID = this.masterDetail.soundID;

		if ( soundID!=0 && GameMainController.GetInstance()!=null ) {
			if ( GameAudioController.GetInstance().isLoopSE((GameAudioController.SE)soundID) == true ) {
				GameAudioController.GetInstance().StopSE((GameAudioController.SE)soundID);
			}
		}

		// 子弾使用元から削除を実行する場合はDestroyをやる
		if (this.isUnuseDestroy) { this.Destroy(); return; }
		
		// Child shots come from the shooter's sub-shot pool and start at this shot's world
		// position, inheriting its damage rate and added attack; nothing spawns if the shooter is
		// not a player character or the pool has no free object.
		if ( masterDetail.subID > 0 ) {
			GamePlayerCharaBase obj = shooterObject.GetComponent<GamePlayerCharaBase>();
			if (obj != null) {
				GameObject shotObject = obj.rootShotSubPool.GetUnuseObject();
				if ( shotObject != null) {
					GameShotBase[] shots = shotObject.transform.GetComponentsInChildren<GameShotBase>(true);
					foreach(GameShotBase shot in shots) {
						if( shot != null) {
							shot.Use(this.transform.position, damageRate, addBaseAttack);
						}
					}

				}
			}
		}

		this.SetVisible(false);
		this.GetComponent<Collider>().enabled = false;
		this.isUnuse = true;
		unuseCounter = 0.0f;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// ショット使用SEの再生
	/// </summary>
	protected void PlayShotSE()
	{
		// Sound ID 0 means no sound; ID 38 is played through PlaySE and every other ID through
		// PlaySEHalf.
		int soundID = this.masterDetail.soundID;
		if (soundID  == 0) { return; }

		if (GameMainController.GetInstance() != null) {

			if (soundID == 38) {
				GameAudioController.GetInstance().PlaySE((GameAudioController.SE)soundID);
			} else {
				GameAudioController.GetInstance().PlaySEHalf((GameAudioController.SE)soundID);
			}
		}
	}

	public void SetUnuseDestroy()
	{
		this.isUnuseDestroy = true;
	}

	public int GetMasterID()
	{
		return masterID;
	}
	public void SetMasterID(int ID)
	{
		masterID = ID;
		// Looks up the master row for the ID; moveSpeedSec is dereferenced straight after, so the
		// ID must exist in the shot table.
		MasterData master = SingletonMonoBehaviour<MasterData>.Instance;
		masterDetail = master.Shots.FindID(ID);

		moveSpeedSec = masterDetail.speed;
	}

	protected override void OnStart()
	{
		base.OnStart();

		this.angleZ = originalAngleZ;
	}

	protected override void OnUpdate()
	{
		// Template copies and parked or uninitialised shots do no per-frame work.
		if (this.isInitialize == false || this.isOriginal == true || this.isUnuse == true) { return; }	

		if (!isStart) {
			// 開始待ち
			if (!TimeCounterDec(ref delayCounter)) { return; }

			// ディレイがあったならショットのSE
			PlayShotSE();

			// 使用時の初期化
			this.SetVisible(true);
			this.GetComponent<Collider>().enabled = true;
			isStart = true;
		}

		if (isChangeRot && !isChangeRotEnd) {
			changeRotCounter += Time.deltaTime;

			// Once changeRotSec has elapsed, the heading is offset by changeRotZ from the current
			// angle and the travel direction is recomputed, a single turn per use.
			if (changeRotCounter >= changeRotSec) {
				float baseAngle = transform.localEulerAngles.z;
				baseAngle += changeRotZ;

				transform.rotation = Quaternion.Euler(0, 0, baseAngle);
				
				this.dir = this.transform.up;

				isChangeRotEnd = true;
			}
		}

		// 回転
		if (isRotate) {
			// Spin only sets the displayed rotation; dir is not recomputed, so the shot keeps its
			// course while turning visually.
			angleZ += (rotAngle * Time.deltaTime);

			if (angleZ >= 360f) {
				angleZ -= 360;
			}
			
			transform.rotation = Quaternion.Euler(0, 0, angleZ);
		}

		// 加速
		if (isAccelerate) {
			float diff = 1.0f;
			diff = accelSpeed * Time.deltaTime;
			// Acceleration is damped below 600 and boosted from 600 up; accelSpeed 400 at
			// deltaTime 0.02 adds 400 times 0.02 times 0.75, which is 6, to the speed.
			if (accelSpeed < 600) {
				diff *= 0.75f;
			} else {
				diff *= 1.5f;
			}
			this.moveSpeedSec += diff;
		}

		// 移動処理
		this.OnMove();

		// Runs after OnMove so the base update sees this frame's movement.
		base.OnUpdate();

		// 寿命指定があるなら
		if (lifeTime > 0 && this.isUnuse == false) {
			lifeCounter += Time.deltaTime;
			if (lifeCounter >= lifeTime) { Unuse(); return; }
		}

	}

	/// <summary>
	/// 当たり判定
	/// </summary>
	protected void OnTriggerEnter(Collider other)
	{
		if( this.isOriginal==true ) {
			return;
		}

		if( this.isUnuse==true ) {
			return;
		}
		
		if ( this.isStart==false ) {
			return;	// 開始していないなら何もしない
		}
		
		// Non-through shots are handled only on entry, so they hit once; through shots are handled
		// in OnTriggerStay instead.
		if ( this.isThrough==true ) {
			return;	// すり抜け指定がONなら衝突イベントが送られないのでここではreturn
		}

        GameFieldObjBase hitobj = other.gameObject.GetComponent<GameFieldObjBase>();
        if (hitobj == null) { return; }

        OnHit(hitobj);
    }

    protected void OnTriggerStay(Collider other)
	{
		if( this.isOriginal==true ) {
			return;
		}

		if ( this.isStart==false ) {
			return;	// 開始していないなら何もしない
		}

		if( this.isUnuse==true ) {
			return;
		}

		// Through shots deal damage on every frame of overlap, so this handler is their only hit
		// path.
		if ( this.isThrough==false ) {
			return;	// すり抜け指定がOFFならスルー指定OFFイベントが送られないのでここではreturn
		}

        GameFieldObjBase hitobj = other.gameObject.GetComponent<GameFieldObjBase>();
        if (hitobj == null) { return; }

        OnHitStay(hitobj);
    }

    // 子クラスでオーバーライドして使うタイプ
    override protected void OnInit()
	{
		// Recomputes the travel direction from the rotation set in Use and resets the sprite
		// colour to opaque white, which subclasses read after calling this.
		Vector3 dir = this.transform.rotation * Vector3.up;
		this.dir = dir;

		this.isClipOutDestroy = false;

		if (delay > 0f) {
			SetVisible(false);
		} else {
			SetVisible(true);
		}
		tk2dBaseSprite spr = GetComponent<tk2dBaseSprite>();
		spr.color = Color.white;
	}
	protected virtual void OnMove()
	{
		// 移動速度がゼロなら動くこともできない
		if (this.moveSpeedSec <= 0f) { return; }
		
		this.MoveStraight();
	}
	/// <summary>
	/// Hits are ignored while paused or without a main controller, leaving the shot in flight.
	/// </summary>
	protected virtual void OnHit(GameFieldObjBase hitobj)
	{
		GameFieldObjBase.FIELDOBJ_TAGID tagID = hitobj.GetTagId();

        if ((GameMainController.GetInstance() == null) || GameMainController.GetInstance().MainGamePause)
        {
			return;
		}
		switch (tagID) {
			case GameFieldObjBase.FIELDOBJ_TAGID.ENEMY:
			case GameFieldObjBase.FIELDOBJ_TAGID.FIELD_OBJECT:
				{
					GameEnemyBase enemy = hitobj.gameObject.GetComponent<GameEnemyBase>();
					// Enemies that report isHit false are passed through and the shot continues;
					// otherwise it is retired even when the hit was guarded.
					if (enemy != null && enemy.isHit()) {
						float intervalRate = baseDamage*damageRate;
						// A result of zero shows effect 7 except on bosses, a positive result
						// shows effect 17.
						int damageResult = enemy.Damage((int)intervalRate);
						if ( damageResult == 0 ) {
							// ガード
							if ( enemy.isBossFlag == false ) {
								GameEffectController.GetInstance().UseEffectObject(7, this.transform.localPosition, 0f);
							}
						} else if ( damageResult > 0 ) {
							// ヒット
							GameEffectController.GetInstance().UseEffectObject(17, this.transform.localPosition, 0f);
						}
						Unuse();
					}
				}
				break;
			// Flares absorb the shot with effect 7 and no damage.
			case GameFieldObjBase.FIELDOBJ_TAGID.FLARE:
				GameEffectController.GetInstance().UseEffectObject(7, this.transform.localPosition, 0f);
				Unuse();
				break;
		} 
	}
	
	protected void OnHitStay(GameFieldObjBase hitobj)
	{
		GameFieldObjBase.FIELDOBJ_TAGID tagID = hitobj.GetTagId();

		if ((GameMainController.GetInstance() == null) || GameMainController.GetInstance().MainGamePause) {
			return;
		}

		switch (tagID)
		{
			case GameFieldObjBase.FIELDOBJ_TAGID.ENEMY:
			case GameFieldObjBase.FIELDOBJ_TAGID.FIELD_OBJECT:
				{
                    GameEnemyBase enemy = hitobj.gameObject.GetComponent<GameEnemyBase>();
					if (enemy != null && enemy.isHit()) {
						// Per-frame damage is the full hit divided by 30 and at least 1;
						// baseDamage 12 at rate 1.5 gives 0.6, raised to 1.
						float intervalRate = 30f;
						float damage = baseDamage*damageRate;
						damage /= intervalRate;
						if (damage < 1) { damage = 1; }
						int damageResult = enemy.Damage((int)damage);

						// Damage applies every frame, but effects show only when the throttle
						// countdown has run out, after which it is rearmed for 0.06 seconds; it
						// starts at zero on Use so the first contact shows one.
						if (GameFieldObjBase.TimeCounterDec(ref througHitEffectAndSeDelay)) {
							//HIT時のエフェクト発生
							if (damageResult == 0) {
								// ガード
								if (enemy.isBossFlag == false) {
									GameEffectController.GetInstance().UseEffectObject(7, enemy.transform.position, 0f);
								}
							} else if (damageResult > 0) {
								// ヒット
								GameEffectController.GetInstance().UseEffectObject(17, enemy.transform.position, 0f);
							}
							througHitEffectAndSeDelay = 0.06f;
						}
						
						this.OnThroughHit(enemy);
					}
				}
				break;
		}
	}

	protected virtual void OnRemove() {}
	protected virtual void OnThroughHit(GameEnemyBase enemy) {}

	/// <summary>
	/// 弾の読み込み
	/// </summary>
	public static GameObject loadShot(int shotID, int subID = 0)
	{
		// Prefab path uses shotID plus subID padded to three digits, for example shot 5 with sub
		// 10 loads Shot015, while the master ID stays shotID.
		string path = string.Format("GameMain/Shot/Shot{0:000}", (shotID + subID));

		GameObject temp = Resources.Load(path) as GameObject;
		GameObject clone = Instantiate(temp, temp.transform.localPosition, temp.transform.rotation) as GameObject;

		if ( clone.GetComponent<GameShotBase>()!=null ) {
			clone.GetComponent<GameShotBase>().SetMasterID(shotID);
		}
		// GetComponentsInChildren also returns components on the root itself, so the root is set
		// again here along with all its active child shots.
		GameShotBase[] array = clone.gameObject.GetComponentsInChildren<GameShotBase>();
		foreach( GameShotBase shot in array ) {
			shot.SetMasterID(shotID);
		}
		
		return clone;
	}

	// 直線系の移動
	protected void MoveStraight()
	{
		float diff = 1f;
		// Moves only x and y; speed 300 at deltaTime 0.016 advances the shot 4.8 units along dir.
		diff = this.moveSpeedSec * Time.deltaTime;
		this.currentPos.x += dir.x * diff;
		this.currentPos.y += dir.y * diff;
	}

	// ***********************************
	// アクション向けStatic関数
	// ***********************************
	public static void Action_ShotSetOriginal(Component component, object[] arg)
	{
		GameShotBase shot = component as GameShotBase;
		if (shot == null) { return; }
		
		shot.SetVisible(false); // 非表示
		shot.SetOriginal(true);
	}

	public static void Action_ShotCopy(Component component, object[] arg)
	{
		GameShotBase shot = component as GameShotBase;
		if (shot == null) { return; }
		// Expects field, parent, start position, shooter and damage rate in that order; the copy
		// ends parked inactive by Initialize, ready for Use.
		if (arg == null || arg.GetLength(0) < 5) { return; }

        GameObject addObj = Instantiate(shot.gameObject, shot.gameObject.transform.localPosition, shot.gameObject.transform.rotation) as GameObject;
		GameShotBase addShot = addObj.GetComponent<GameShotBase>();

		addShot.Initialize( (Transform)arg[0], (Transform)arg[1], (Vector3)arg[2], (Transform)arg[3], (float)arg[4]);
	}
}
