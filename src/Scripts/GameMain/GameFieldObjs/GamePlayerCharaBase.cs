/*
 * Drives one player character in the shooting field: it sets itself up from master data, builds
 * pools of prebuilt shot objects for its shot type, fires them on a timer, and moves each frame
 * toward a target position plus a formation offset. It also runs the fever glow, the damage spin,
 * and two exits: a fly-off removal and a shrinking predation. LoadPlayerChara sets the master ID
 * that Initialize then looks up, and Initialize calls ChangeShot, which creates the pools. The
 * charaNo value ties these parts together: it sets the shot pools' depth priority, picks which
 * characters fire their main shot, and is cleared to -1 on removal. The nested ShotObjectPool
 * holds holder objects, and each holder is reused only when all of its shots are idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayerCharaBase : GameFieldObjBase {

	// 回転スピードのデフォルト
	protected const float CHARA_ROT_SPEED = -640f;
	// 消えたときの移動
	protected const float REMOVE_INERTIAL = 2400;
	// 消えたときの移動スピード
	protected const float REMOVE_INERTIAL_SPEED = 3600;
	// 移動スピード
	protected const float MOVE_SPEED = 600;

	/// <summary>
	/// When the resolved shot type equals this ID, ChangeShot borrows a random character's shot
	/// instead. OnUpdate re-rolls that choice every MONOMANESHOT_CHANGETIME seconds.
	/// </summary>
	protected const int MONOMANESHOT_ID = 902;
	protected const float MONOMANESHOT_CHANGETIME = 3f;
	
	[SerializeField]
	public	MasterCharacter.Detail	masterDetail;
    /// <summary>
    /// Created from the shot's preShotEffectID and replaced on each ChangeShot. OnUpdate feeds it
    /// the shot counter and the interval.
    /// </summary>
    protected GameEffectBase shotPreEffect = null;
	
	/// <summary>
	/// Local fever flag that drives the glow only when there is no parentPlayer. With a parent,
	/// parentPlayer.isFever decides instead.
	/// </summary>
	protected bool			isFeverNow = false;
	/// <summary>
	/// Set in ChangeShot: true only when the resolved shot type ID is 99.
	/// </summary>
	public bool				isFever {
		protected set;
		get;
	}
	/// <summary>
	/// Glow phase used only without a parent. It runs 0 to 2 at 2 per second and then wraps to 0.
	/// </summary>
	protected float			feverEffectCounter = 0;
	protected GameEffectBase	feverEffect = null;
	protected Vector3		feverScale = new Vector3(1, 1, 1);
	protected Color			feverColor = new Color(1, 1, 1, 1);
	
	/// <summary>
	/// A hidden clone of this object shown on the leader-change screen. It carries
	/// GamePlayerLeaderChangeChara linked back to this character, and both exits destroy it.
	/// </summary>
	public GameObject		charaChangeObject;

	protected	int			valueCharaNo = 0;
	protected  	int			masterID;
	
	/// <summary>
	/// Seconds since predation began. At 1 the character scores and destroys itself.
	/// </summary>
	protected float	predationCounter = 0;
	
	/// <summary>
	/// Target that currentPos moves toward in OnUpdate. AddNextPos adds to it and AddNextPosForce
	/// replaces it.
	/// </summary>
	public Vector2	nextLocalPos = Vector2.zero;
	/// <summary>
	/// Sum of the inertial move deltas. AddNextPos clamps its x part to the range -240..240.
	/// </summary>
	protected Vector2	nextInertialDir = Vector2.zero;
	
	/// <summary>
	/// Base scale captured in Initialize. The predation shrink overwrites its x and y.
	/// </summary>
	protected Vector2	tmpLocalScale;
	
	protected Vector3	shotPreAnimeScale = new Vector3(1, 1, 1);
	
	// リーダーの後ろにつける感じの移動
	protected	bool	isMove = false;
	/// <summary>
	/// The formation offset move in OnUpdate ends only once both the X and Y end flags are set.
	/// </summary>
	protected	bool	isMoveXEnd = false;
	protected	bool	isMoveYEnd = false;
	/// <summary>
	/// Horizontal follow speed. It grows by 320 per second until it passes the per-frame step and
	/// drops to 0 when the target is reached.
	/// </summary>
	protected	float	moveSpeed = 0f;
	protected	float	moveCounter = 0f;
	protected	float	moveTime = 0;
	
	// 慣性開始中
	protected bool		isInertial = false;
	
	/// <summary>
	/// 自分がリーダーか
	/// </summary>
	/// <value>
	/// true:自分はゲーム中のリーダー false:サポート
	/// </value>
	public bool	isLeader {
		set;
		get;
	}
	/// <summary>
	/// 誰かというかネーム的な？
	/// </summary>
	/// <value>
	/// The chara no.
	/// </value>
	public int charaNo {
		// Reads charaNo back after storing it, so the pools get the new value. Only the main and
		// sub pools are re-prioritized; the support pool keeps the 0 set in ChangeShot.
		set {
			valueCharaNo = value;
			
			if(rootShotPool != null) {
				rootShotPool.SetPriority(charaNo);
				rootShotSubPool.SetPriority(charaNo);
			}
		}
		
		get {
			return valueCharaNo;
		}
	}
	
	/// <summary>
	/// ショットの生成間隔
	/// </summary>
	/// <value>
	/// The shot interval.
	/// </value>
	public float	shotIntervalSecond{
		// Half of the master shot interval, set in ChangeShot.
		protected set;
		get;
	}
	/// <summary>
	/// ダメージを受けたか 無敵状態用
	/// </summary>
	/// <value>
	/// The is damage.
	/// </value>
	public bool		isDamage{
		protected set;
		get;
	}
	/// <summary>
	/// 削除状態になっているか
	/// </summary>
	/// <value>
	/// The is remove.
	/// </value>
	public bool		isRemove{
		protected set;
		get;
	}
	/// <summary>
	/// サポートの場合, 捕食される状態か
	/// </summary>
	/// <value>
	/// The is predation.
	/// </value>
	public bool		isPredation{
		protected set;
		get;
	}
	
	// 次の位置を指定して慣性つきで動かす
	public void	AddNextPos(float x, float y, bool inertial) {
		// A character flying off ignores input, while one being predated still follows.
		if(isRemove && !isPredation) { return; }
		
		nextLocalPos.x += x;
		nextLocalPos.y += y;

		// Non-inertial moves cancel inertia. Inertial moves add into nextInertialDir, and only its
		// x part is clamped or checked. Example: inertial deltas of 100 then 200 sum to 300, which
		// is clamped to 240, and isInertial becomes true.
		if(!inertial) {
			isInertial = false;
			
		} else {
			nextInertialDir.x += x;
			nextInertialDir.y += y;
			
			float	speedx = Mathf.Abs(nextInertialDir.x);
			
			if(speedx > 0) {
				if(nextInertialDir.x > 240f) {
					nextInertialDir.x = 240f;
				} else if(nextInertialDir.x < -240f) {
					nextInertialDir.x = -240f;
				}
				isInertial = true;
				
			} else {
				isInertial = false;
			}
		}
	}
	
	/// <summary>
	/// 次の位置を強制指定.
	/// </summary>
	/// <param name='x'>
	/// X.
	/// </param>
	public void	AddNextPosForce(float x, float y) {
		if(isRemove && !isPredation) { return; }
		
		// Snaps both the shown position and the target, so the follow logic in OnUpdate has
		// nothing left to do next frame.
		currentPos.x = nextLocalPos.x = x;
		currentPos.y = nextLocalPos.y = y;
		
		nextInertialDir.x = 0f;
		nextInertialDir.y = 0f;
		
		isInertial = false;
	}
	public void ResetNextPos(){
		// Drops any pending target so the character stays where it is. nextInertialDir is kept.
		nextLocalPos.x = currentPos.x;
		nextLocalPos.y = currentPos.y;
		
		isInertial = false;
	}
	
	/// <summary>
	/// The formation offset is added to currentPos when placing the transform. While isMove is set,
	/// OnUpdate moves it toward nextOffsetPos at MOVE_SPEED.
	/// </summary>
	protected Vector2	valueOffsetPos = Vector2.zero;
	protected Vector2	nextOffsetPos = Vector2.zero;

	/// <summary>
	/// キャラの場所の移動オフセット位置(陣形調整)
	/// </summary>
	/// <value>
	/// The offset position.
	/// </value>
	public Vector2	offsetPos {
		get {
			return valueOffsetPos;
		}
		
		protected set {
			valueOffsetPos = value;
		}
	}

	/// <summary>
	/// 撃つ奴
	/// </summary>
	public ShotObjectPool rootShotPool {
		protected set;
		get;
	}
	/// <summary>
	/// サブ攻撃
	/// </summary>
	public ShotObjectPool rootShotSubPool {
		protected set;
		get;
	}
	/// <summary>
	/// サポートの場合撃つ奴
	/// </summary>
	/// <value>
	/// The root support pool.
	/// </value>
	public ShotObjectPool rootShotSupportPool {
		protected set;
		get;
	}

	
	/// <summary>
	/// 何匹目に貯めたか
	/// </summary>
	/// <value>
	/// The add number.
	/// </value>
	public uint		AddNumber{
		set;
		get;
	}
	/// <summary>
	/// どれくらいの人数が選んだ場合選ばれるか
	/// </summary>
	/// <value>
	/// The selected leader number.
	/// </value>
	public uint		SelectedLeaderNum{
		set;
		get;
	}
	
	protected  float		shotCounter = 0;
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name='field'>
	/// Field.
	/// </param>
	/// <param name='parent'>
	/// Parent.
	/// </param>
	public void Initialize(Transform field, Transform parent, Vector3 startPos, bool isLeader, uint addNo = 0){
		
		// Base field setup runs first; transField, read below to find Effect and PlayerShot, is
		// used only after this call.
		Initialize(field, parent.transform, startPos);
		
		tk2dSprite charaSprite = GetComponent<tk2dSprite>();
		// Only sprite characters get the clone, and only while a GameMainController exists. The
		// clone is placed 240 units below the leader-change background with its renderer off.
		if(charaSprite != null && GameMainController.GetInstance() != null) {
			GamePlayerLeaderChange changer = GameMainController.GetInstance().transLeaderChange.GetComponent<GamePlayerLeaderChange>();
			
			GameObject c = Instantiate(gameObject) as GameObject;
			// Destroy is deferred to the end of the frame. The clone loses this component and
			// gains the leader-change one in its place.
			Destroy(c.GetComponent<GamePlayerCharaBase>());
			GamePlayerLeaderChangeChara ch = c.AddComponent<GamePlayerLeaderChangeChara>();
			ch.linkPlayer = this;
			c.layer = GameMainController.GetInstance().transLeaderChange.gameObject.layer;
			charaChangeObject = c;
			
			charaChangeObject.transform.position = changer.backGround.transform.position;
			charaChangeObject.transform.parent = changer.backGround.transform;
			
			Vector3	pos = charaChangeObject.transform.position;
			pos.y -= 240f;
			charaChangeObject.transform.position = pos;
			charaChangeObject.renderer.enabled = false;
		}
		
		this.transEffect = transField.Find("Effect");
		this.transShot = transField.Find("PlayerShot");
		
		this.isLeader = isLeader;
		
		if(parent != null) {
			parentPlayer = parent.GetComponent<GamePlayer>();
			
		} else {
			parentPlayer = null;
		}
		
		if(parentPlayer != null) {
			charaNo = parentPlayer.GetCharaCount();
		}
		
		// Needs the ID from SetMasterID, which LoadPlayerChara sets. The master's shot type is
		// stored and ChangeShot(-1) then builds the pools from it.
		MasterData masters = SingletonMonoBehaviour<MasterData>.Instance;
		masterDetail = masters.Characters.FindID(GetMasterID());
		shotTypeID = masterDetail.shotTypeID;
		
		ChangeShot(-1);
		
		nextLocalPos = Vector2.zero;
		tmpLocalScale = transform.localScale;
		
		// A random delay of 1 to 4 seconds.
		waitMoveCounter = 1 + Random.value * 3;

		this.isRemove = false;
		
		this.isClipOutDestroy = false;
		
		shotCounter = 0;
		
		this.AddNumber = addNo;
		this.tweener = GetComponent<UITweener>();
		this.waitAnimeCounter = 0f;
		
		this.angleZ = transform.localEulerAngles.z;
		
		this.SelectedLeaderNum = 0;
		
		// A character that joins during the parent's fever starts glowing at once.
		isFeverNow  = false;
		if(parentPlayer != null && parentPlayer.isFever) {
			FeverStart();
		}
	}
	
	protected	UITweener		tweener = null;
	protected	float			waitAnimeCounter = 0;
	
	protected	Transform	transEffect = null;
	protected	Transform	transShot = null;
	
	protected GamePlayer parentPlayer = null;
	/// <summary>
	/// 位置がおかしかったらすぐ動き回るのを防ぐカウンタ
	/// </summary>
	protected	float	waitMoveCounter = 0f;
	/// <summary>
	/// スプライトの角度
	/// </summary>
	protected	float	angleZ = 0f;
	
	protected	float	removeInertialY = 0f;
	
	/// <summary>
	/// マスタのIDの取得
	/// </summary>
	/// <returns>
	/// The master I.
	/// </returns>
	public int GetMasterID(){
		return masterID;
	}
	/// <summary>
	/// マスタIDの設定
	/// </summary>
	/// <param name='masterID'>
	/// Master I.
	/// </param>
	public void SetMasterID(int masterID){
		this.masterID = masterID;
	}
	
	/// <summary>
	/// 外宇宙に吹っ飛ぶ処理
	/// </summary>
	public void SupportRemove(){
		OnSupportRemove();
	}
	/// <summary>
	/// ちゃんと見えなくしてから
	/// </summary>
	public void SupportDestory(){
		if(!isRemove) { return; }
		Destroy();
	}
	/// <summary>
	/// 捕食された
	/// </summary>
	public void SupportPredation(){
		if(isPredation) { return; }
		OnSupportPredation();
	}
	
	protected bool	debugPlayerIsDead = false;
	
	/// <summary>
	/// Hits count only for initialized, non-original copies whose parent exists and isn't
	/// invisible, and only while the character isn't removed. Without a parent the result is false.
	/// </summary>
	protected bool	hitEnabled(){
		if (isInitialize && !isOriginal) {
			if ((parentPlayer != null) && !parentPlayer.isInvisible) {
				return (!isRemove);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 無敵時間外ダメージ
	/// </summary>
	protected void	Damage() {
		
		// The parent handles damage for the character number given.
		parentPlayer.AddDamageChara(charaNo);
	
	}
	
	/// <summary>
	/// ワープ発動
	/// </summary>
	public void WarpStart(){
	}
	/// <summary>
	/// ワープ終了
	/// </summary>
	public void WarpEnd(){
	}
	
	/// <summary>
	/// フィーバー始まり
	/// </summary>
	
	public void FeverStart(){
		
		// Clears the damage state and starts the glow at alpha 0 and scale 1. The effect object is
		// made once and reused by later calls: it comes from the parent's prefab when there is
		// one, otherwise from the effect loaded by number.
		isDamage = false;
		feverColor.a = 0;
		feverScale.x = 1;
		feverScale.y = 1;
		
		isFeverNow = true;
		if(feverEffect == null){
			
			if(parentPlayer != null && parentPlayer.FEVER_EFFECT_PREFAB != null)
			{
				GameObject Effect = parentPlayer.FEVER_EFFECT_PREFAB;
				GameObject e = Instantiate(Effect.gameObject, Effect.gameObject.transform.localPosition, Quaternion.identity) as GameObject;
				GameEffectBase ef = e.GetComponent<GameEffectBase>();
				ef.Initialize(transField, transform, Vector3.zero);
				ef.SetVisible(true);
				feverEffect = ef;
				feverEffect.Stop();
			}
			else
			{
				GameObject Effect = GameEffectBase.loadEffectDirect(MasterEffect.EFFECT_NO.FERVER);
				GameObject e = Instantiate(Effect.gameObject, Effect.gameObject.transform.localPosition, Quaternion.identity) as GameObject;
				GameEffectBase ef = e.GetComponent<GameEffectBase>();
				ef.InitializeDirect(transField, transform, Vector3.zero, 0f);
				ef.SetVisible(true);
				feverEffect = ef;
				feverEffect.Stop();
				
				// The object that loadEffectDirect returns is destroyed once it has been cloned,
				// so only the copy remains.
				Destroy(Effect.gameObject);
			}
		}
		
		if(feverEffect != null){
			// Shared by both creation paths and by reuse: sets the effect's z, pushes the current
			// colour, then plays and shows the effect.
			feverEffect.currentPos.z = 1.0f;
			feverEffect.GetComponent<tk2dBaseSprite>().color = feverColor;
			feverEffect.Play();
			feverEffect.gameObject.SetActive(true);
		}
		
		feverEffectCounter = 0;
	}
	
	/// <summary>
	/// フィーバー終了
	/// </summary>
	public void FeverEnd(){
		// Only stops the effect. The object is kept for the next FeverStart.
		isFeverNow = false;
		if(feverEffect != null){
			feverEffect.Stop();
		}
	}
	/// <summary>
	/// ショットのカウンターの設定
	/// </summary>
	/// <param name='count'>
	/// ここに設定した番号から始まる
	/// </param>
	public void	SetChotCounter(float count){
		// ShotUpdate counts this down through TimeCounterDec and adds shotIntervalSecond after
		// each shot.
		shotCounter = count;
	}
	
	/// <summary>
	/// ショットの変更
	/// </summary>
	public void	ChangeShotLevel() {
		ChangeShot(-1);
	}

	protected float	monomaneCounter = 0;
	
	protected bool	isMonomane = false;
	protected int	shotTypeID = 0;
	
	/// <summary>
	/// Changes the shot.
	/// </summary>
	/// <param name='shotTypeID'>
	/// Shot type I.
	/// 0未満の場合 masterのを使う
	/// </param>
	public void	ChangeShot(int shotTypeID) {
		// A negative argument reuses the stored type; any other value replaces it. For the mimic
		// type the stored ID stays 902 while the local value becomes the borrowed shot, so later
		// ChangeShot(-1) calls roll again.
		if( shotTypeID < 0) {
			shotTypeID = this.shotTypeID;
		} else {
			this.shotTypeID = shotTypeID;
		}
		
		if(shotPreEffect != null){
			Destroy(shotPreEffect.gameObject);
		}
		
		if(shotTypeID == MONOMANESHOT_ID) {
			isMonomane = true;
			monomaneCounter = 0;
			
			// Range over ints excludes the upper bound, so details 1 to 21 can be picked. A
			// super-rare pick falls back to shot type 1.
			int	monochangeid = Random.Range(1,22);
			MasterCharacter.Detail	mdetail = SingletonMonoBehaviour<MasterData>.Instance.Characters.details[monochangeid];
			
			if(mdetail.rarity == MasterCharacter.RARITY.SUPER_RARE) {
				shotTypeID = 1;
			} else {
				shotTypeID = mdetail.shotTypeID;
			}

		} else {
			isMonomane = false;
		}
		
		int	shotTypePool = 0;
		// Loader variant passed to loadShot: 200 for the main shot and 2 for the sub shot when the
		// type is below 900, otherwise 0 for both.
		if(shotTypeID < 900) {
			shotTypePool = 2;
		}
		
		if(rootShotPool == null) {
			rootShotPool = new ShotObjectPool();
			rootShotSubPool = new ShotObjectPool();
			rootShotSupportPool = new ShotObjectPool();
		}
		
		MasterData	masterData = SingletonMonoBehaviour<MasterData>.Instance;
		MasterShot.Detail	shot = masterData.Shots.FindID(shotTypeID);

		int	num = 0;
		// Enough holders to cover one shot's lifetime at the halved interval, plus 2. Example:
		// interval 0.4 gives 0.2 s; a lifeTime of 1 then gives 1/0.2+2 = 7 holders.
		shotIntervalSecond = shot.interval * 0.5f;
		num = (int)((float)shot.lifeTime/shotIntervalSecond + 2);
		
		// Old holders are cleared before refilling, and shotCounter is reset, so the new shot
		// fires on the next expiry.
		rootShotPool.PoolClear(transShot);
		rootShotSubPool.PoolClear(transShot);
		
		shotCounter = 0;
		
		isFever = shotTypeID == 99;
		
		if(shot != null){
			for(int q = 0 ; q < 2 ; q++) {
				int subShotID = q == 0 ? shot.ID : shot.subID;
				
				// A sub ID of 0 means there is no sub shot, so its pool stays empty.
				if(subShotID == 0) {
					continue;
				}
				
				ShotObjectPool	root = q == 0 ? rootShotPool : rootShotSubPool;
				
				GameObject
					original = GameShotBase.loadShot(subShotID, q == 0 ? (shotTypePool * 100) : shotTypePool);
				
				if(original.GetComponent<GameFieldObjBase>() != null) {
					GameFieldObjBase originalObj = original.GetComponent<GameFieldObjBase>();
					// The loaded original's position is copied into currentPos and it is marked as
					// an original before being copied into holders. After that the original itself
					// is destroyed.
					originalObj.currentPos.x = original.transform.localPosition.x;
					originalObj.currentPos.y = original.transform.localPosition.y;
					originalObj.currentPos.z = original.transform.localPosition.z;
					
					GameFieldObjBase.GetComponentsActionAll<GameShotBase>(original.transform, GameShotBase.Action_ShotSetOriginal);
					
					// プールしてしまいます
					root.PoolObject(num, transField, transShot, transform, 1f, original);
					
					root.SetPriority(charaNo);
					
					Destroy(original);
				}
			}
			
			if(parentPlayer != null){
				rootShotSupportPool.PoolClear(transShot);
				// Three support holders with priority 0, built only when there is a parent that
				// supplies the prefab.
				rootShotSupportPool.PoolObject(3, transField, transShot, transform, 1, parentPlayer.SUPPORT_SHOT_PREFAB);
				rootShotSupportPool.SetPriority(0);
			}
		}
		
		
		if(shot.preShotEffectID > 0) {
			GameObject	o = GameEffectBase.loadEffectDirect((MasterEffect.EFFECT_NO)shot.preShotEffectID);
			shotPreEffect = o.GetComponent<GameEffectBase>();
			shotPreEffect.Initialize(transField, transform, Vector2.zero);
		}
	}
	
	/// <summary>
	/// 攻撃インターバルの更新処理
	/// </summary>
	public void	ShotUpdate() {
		// A removed or damaged character does not shoot.
		if(!isInitialize || isRemove || isDamage) {
			return;
		}
		
		if(parentPlayer == null) {
			if(!TimeCounterDec(ref shotCounter)) { return; }
			
			OnShot();
			shotCounter += shotIntervalSecond;
		} else {
			// During the parent's fever every character fires its own shot. Otherwise only
			// characters numbered below leaderShotCharaNum do. Example: a value of 1 lets only
			// charaNo 0 fire its main shot, and the rest fire support shots.
			if(parentPlayer.isFever) {
				if(!TimeCounterDec(ref shotCounter)) { return; }
			
				OnShot();
				shotCounter += shotIntervalSecond;
				
			} else {
				if(charaNo < parentPlayer.leaderShotCharaNum) {
					if(!TimeCounterDec(ref shotCounter)) { return; }
				
					OnShot();
					shotCounter += shotIntervalSecond * 1.0f;
				} else {
					// Support shots have no counter of their own; this method fires whenever the
					// parent's counter has reached the interval and does not reset it.
					if(parentPlayer.supportShotCounter >= parentPlayer.SUPPORT_SHOT_MASTER.interval) {
						OnShotSupport();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 生成時に呼ばれる
	/// </summary>
	protected override void OnStart() {
		base.OnStart();
		
	}
	
	/// <summary>
	/// Each frame, in order: the mimic re-roll, the pre-shot effect and the fever glow. With a
	/// parent it then runs the idle tween, follow movement, formation offset and predation shrink.
	/// It ends by setting depth and rotation, then placing the transform with a horizontal clamp.
	/// </summary>
	protected override void OnUpdate(){
		
		bool isChagePos = false;
		
		if(!isInitialize || isOriginal) {
			return;
		}

		bool	flag = isMonomane;
		
		// The mimic timer runs only for the leader, or for everyone during fever. Other characters
		// keep their current borrowed shot.
		if(flag && parentPlayer != null) {
			if(parentPlayer.leaderPlayerChara.charaNo != charaNo && !parentPlayer.isFever) {
				flag = false;
			}
		}
		if(flag) {
			monomaneCounter += Time.deltaTime;
			
			if(monomaneCounter >= MONOMANESHOT_CHANGETIME) {
				ChangeShot(MONOMANESHOT_ID);
				monomaneCounter = 0;
			}
		}
		
		
		if(shotPreEffect != null){
			GameEffectPreShot ef = shotPreEffect.GetComponent<GameEffectPreShot>();
			
			// Tells the effect whether this character is shooting now: always when there is no
			// parent, otherwise when it is the leader or fever is on, and not while shooting is
			// blocked.
			ef.UpdateShotCounter(
					(parentPlayer == null) ||
					(((parentPlayer.leaderPlayerChara.charaNo == charaNo) || parentPlayer.isFever) && !parentPlayer.isDontShot),
					shotCounter,
					shotIntervalSecond);
		}
		
		if((parentPlayer == null && isFeverNow) || (parentPlayer != null && parentPlayer.isFever))
		{
			if(feverEffect != null){
				// With a parent all characters share its counter, so they pulse together. t rises
				// 0 to 1 and falls back over a counter of 0 to 2, alpha is sin(t) and scale is
				// 1+alpha/2. Example: a counter of 1.5 gives t 0.5, alpha about 0.48 and scale
				// about 1.24.
				float feverCounter = parentPlayer == null ? feverEffectCounter : parentPlayer.feverEffectCounter;
				if(parentPlayer == null){
					feverEffectCounter += 2f * Time.deltaTime;
					if(feverEffectCounter > 2f) {
						feverEffectCounter = 0;
					}
				}
				
				float t = feverCounter <= 1f ? feverCounter : 1f - (feverCounter - 1f);
				
				feverColor.a = Mathf.Sin(t);
				feverEffect.GetComponent<tk2dBaseSprite>().color = feverColor;
				
				feverScale.x = 1f + feverColor.a * 0.5f;
				feverScale.y = 1f + feverColor.a * 0.5f;
				
				feverEffect.transform.localScale = feverScale;
			} else {
				Debug.Log("fever effect none");
			}
		}
		
		// The rest needs parentPlayer.
		if(parentPlayer == null) {
			return;
		}
		
		// 何もしてなかったら移動させる方向を変える
		if(tweener != null) {
			// Replays the idle tween from its start at random gaps of 1.5 to 5 seconds.
			waitAnimeCounter -= Time.deltaTime;
			if(waitAnimeCounter <= 0) {
				tweener.ResetToBeginning();
				tweener.PlayForward();
				
				waitAnimeCounter = Random.Range(1.5f, 5f);
			}
		}
		
		float	pY = parentPlayer.leaderPlayerChara.offsetPos.y;
		float	moveOne = 64;
		// Braking rate scaled by how far the leader's y offset is above this character's. Example:
		// leader 0 and this character -130 give 2700-1000 = 1700 per second. moveOne then becomes
		// 1800 per second, and the 64 is overwritten.
		float	moveOneBack = 2700.0f - 1000.0f * ((pY - offsetPos.y) / 130f);
		
		moveOneBack *= Time.deltaTime;
		moveOne = 1800f * Time.deltaTime;
		
		// The compare uses integer-truncated coordinates, so a gap of less than one unit does not
		// start movement.
		if(isInertial || ( (int)currentPos.x != (int)nextLocalPos.x || (int)currentPos.y != (int)nextLocalPos.y)) {
			
			Vector2	dir = new Vector2(nextLocalPos.x - currentPos.x, nextLocalPos.y - currentPos.y);
			dir.Normalize();
			
			isInertial = false;
			currentPos.x = nextLocalPos.x;
			moveSpeed = 0;
			
			// 慣性移動中
			if(isInertial) {
				float	inertialSpeed = 10f * Time.deltaTime;
				// 慣性
				currentPos.x += nextInertialDir.x * inertialSpeed;
				
				if(nextInertialDir.x > 0) {
					if(currentPos.x > nextLocalPos.x) {
						nextInertialDir.x -= moveOneBack;
						
						if(nextInertialDir.x < 0) {
							nextInertialDir.x = 0;
							
							isInertial = false;
							
							moveSpeed = 0;
						}
					}
					
				} else if(nextInertialDir.x < 0) {
					if(currentPos.x < nextLocalPos.x) {
						nextInertialDir.x += moveOneBack;
						
						if(nextInertialDir.x > 0) {
							nextInertialDir.x = 0;
							
							isInertial = false;
							
							moveSpeed = 0;
						}
					}
				}
			}
			
			// Horizontal speed builds by 320 per second each frame until it passes the frame step.
			// Passing the target clamps x to it and resets the speed.
			if(!isInertial ) {
				if(moveOne > moveSpeed) {
					moveSpeed += 320f * Time.deltaTime;
				}
				
				currentPos.x += dir.x * moveSpeed;
				
				if((dir.x > 0 && currentPos.x > nextLocalPos.x) || (dir.x < 0 && currentPos.x < nextLocalPos.x)) {
					currentPos.x = nextLocalPos.x;
					
					moveSpeed = 0;
				}
			}
			
			// あっちは慣性あるけどこっちはない
			currentPos.y += dir.y * moveOne;
			
			// Vertical movement uses a fixed 1800 per second along the direction and clamps on
			// overshoot. Example: at 60 fps that is 30 units a frame times dir.y.
			if((dir.y > 0 && currentPos.y > nextLocalPos.y) || (dir.y < 0 && currentPos.y < nextLocalPos.y)) {
				currentPos.y = nextLocalPos.y;
			}
			
			// Turns on the horizontal screen clamp at the end of the frame.
			isChagePos = true;
		}
		
		// 陣形
		if(isMove) {
			float	moveOneOffset = 8;
			// 600 per second, about 10 units a frame at 60 fps. The 8 is overwritten.
			moveOneOffset = MOVE_SPEED * Time.deltaTime;
			
			// A predated character chases the leader's current offset each frame, so it is drawn
			// into the leader.
			if(isPredation) {
				nextOffsetPos = parentPlayer.leaderPlayerChara.offsetPos;
			}
			
			if(!isMoveXEnd || !isMoveYEnd) {
				
				Vector2	dir = new Vector2(nextOffsetPos.x - offsetPos.x, nextOffsetPos.y - offsetPos.y);
				dir.Normalize();
				
				valueOffsetPos.x += dir.x * moveOneOffset;
				if((dir.x > 0 && offsetPos.x > nextOffsetPos.x) || (dir.x < 0 && offsetPos.x < nextOffsetPos.x)) {
					valueOffsetPos.x = nextOffsetPos.x;
					
					isMoveXEnd = true;
				}
				
				valueOffsetPos.y += dir.y * moveOneOffset;
				
				// When damaged or removed, y also gets removeInertialY, which starts at 2400 and
				// falls 3600 per second, so the character rises then drops. The Y move ends only
				// once the offset has fallen to the target set 400 below.
				if(isDamage || isRemove) {
					valueOffsetPos.y += removeInertialY * Time.deltaTime;
					
					removeInertialY -= REMOVE_INERTIAL_SPEED * Time.deltaTime;
					
					if(nextOffsetPos.y >= offsetPos.y) {
						valueOffsetPos.y = nextOffsetPos.y;
	
						isMoveYEnd = true;
					}
					
				} else {
					if((dir.y > 0 && offsetPos.y > nextOffsetPos.y) || (dir.y < 0 && offsetPos.y < nextOffsetPos.y)) {
						valueOffsetPos.y = nextOffsetPos.y;
						
						isMoveYEnd = true;
					}
				}
				
				// 戻る必要はない
				isChagePos = true;
			
			} else {
				// Both axes done: clear the flags. A damaged character recovers and asks for its
				// formation spot again. A removed, non-predated character has finished flying off
				// and destroys itself here.
				if(isMove) {
					isMove = false;
					
					isMoveXEnd = false;
					isMoveYEnd = false;
				}
				if(isDamage) {
					isDamage = false;
					
					FormationPosChange(false);
				}
				
				if(isRemove && !isPredation) {
					Destroy();
					return;
				}
			}
		}
		
		if(isPredation) {
			// Scale steps against time: 1 to 0.67 over 0 to 0.2 s, 0.66 until 0.4, down to 0.33 by
			// 0.6, hold until 0.8, then to 0 by 1.0. Example: at 0.5 s the scale is 0.66 -
			// 0.33*0.1/0.2 = 0.495. At 1 s it adds the parent's predator bonus to the main
			// player's score.
			predationCounter += Time.deltaTime;
			if(predationCounter >= 1) {
				GameMainController.GetInstance().player.AddScore(parentPlayer.skillIsPredatorPlusScore, false);
				Destroy ();
				return;
			} else if(predationCounter < 0.2f) {
				float	tytyt = predationCounter;
				
				tmpLocalScale.x = 1f - (0.33f) * tytyt / 0.2f;
				
			} else if(predationCounter < 0.4f) {
				tmpLocalScale.x = 0.66f;
				
			} else if(predationCounter < 0.6f) {
				float	tytyt = predationCounter - 0.4f;
				
				tmpLocalScale.x = 0.66f - (0.33f) * tytyt / 0.2f;
				
			} else if(predationCounter < 0.8f) {
				tmpLocalScale.x = 0.33f;
				
			} else {
				float	tytyt = predationCounter - 0.8f;
				
				tmpLocalScale.x = 0.33f - (0.33f) * tytyt / 0.2f;
			}
			
			tmpLocalScale.y = tmpLocalScale.x;
			
			transform.localScale = tmpLocalScale;
		}
											
		
		
		// Final position is the follow position plus the formation offset.
		tmpVec.x = currentPos.x + offsetPos.x;
		tmpVec.y = currentPos.y + offsetPos.y;
		
		if(isRemove) {
			if(isPredation) {
				tmpVec.z = -11;

			} else {
				// A character flying off is drawn at z -11 and spins steadily, with the angle kept
				// within ±360.
				tmpVec.z = -11;
				
				angleZ += CHARA_ROT_SPEED * Time.deltaTime;
				
				if(angleZ < -360) { angleZ += 360; }
				if(angleZ > 360) { angleZ -= 360; }
				
				transform.rotation = Quaternion.Euler(0, 0, angleZ);
			}

		} else if(isDamage && damageEffectFrame > 0) {
			// The damage spin lasts damageEffectFrame seconds, in the direction chosen by
			// DamageEffect.
			damageEffectFrame -= Time.deltaTime;
			
			angleZ += CHARA_ROT_SPEED * damageEffectRotDir * Time.deltaTime;
			
			if(angleZ < -360) { angleZ += 360; }
			if(angleZ > 360) { angleZ -= 360; }
			
			transform.rotation = Quaternion.Euler(0, 0, angleZ);
		} else {
			// After the spin the character keeps turning the same way until the angle reaches
			// ±360, then snaps to 0, so it finishes the turn instead of stopping part-way.
			if(angleZ != 0) {
				angleZ += CHARA_ROT_SPEED * damageEffectRotDir * Time.deltaTime;
				
				if(angleZ <= -360) { angleZ = 0; }
				if(angleZ >= 360) { angleZ = 0; }
				
				transform.rotation = Quaternion.Euler(0, 0, angleZ);
			}
			
			// The leader sits at z -1. Other characters take their depth from their y position: y
			// -150 gives z -1.5.
			if(parentPlayer.leaderPlayerChara.charaNo == charaNo) {
				tmpVec.z = -1;
			} else {
				tmpVec.z = (currentPos.y + offsetPos.y) / 100.0f;
			}
		}
		
		if(isChagePos) {
			// Keeps x within -320..320 on frames where the position changed. Example: x 350 gives
			// t 670, so x is reduced by 30 to 320.
			float t = tmpVec.x + 320.0f;
			
			if(t < 0f) {
				tmpVec.x -= t;
			}
			if(t > 640f) {
				tmpVec.x -= t - 640f;
			}
		}
		
		transform.localPosition = tmpVec;
	}
	
	protected Vector3	tmpVec = new Vector3(0,0,0);
	
	/// <summary>
	/// ショットを撃つ(仮想)
	/// </summary>
	public virtual void OnShot() {
		
		// Uses the first holder whose shots are all idle and fires every shot in it from here,
		// with the parent's power-up rate and attack-up count (1.0 and 0 without a parent). If
		// every holder is busy nothing fires, but ShotUpdate still adds the interval.
		GameObject shotObj = rootShotPool.GetUnuseObject();
		if(shotObj != null) {
			GameShotBase[] shots = shotObj.transform.GetComponentsInChildren<GameShotBase>(true);
			
			foreach(GameShotBase shot in shots){
				
				if(shot != null){
					shot.Use(transform.position, parentPlayer != null ? parentPlayer.GetAllPowerUpRate() : 1.0f, parentPlayer != null ? parentPlayer.GetAttackUpNum() : 0);
				}
			}
		} else {
			Debug.Log("GetUnuseObject none");
		}
		
	}
	/// <summary>
	/// サポートキャラの射撃かけるのに使う
	/// </summary>
	public virtual void OnShotSupport() {
		// Same as OnShot but draws from the support pool, uses the support power rate and passes 0
		// attack-ups.
		GameObject shotObj = rootShotSupportPool.GetUnuseObject();
		if(shotObj != null) {
			GameShotBase[] shots = shotObj.transform.GetComponentsInChildren<GameShotBase>(true);
			
			foreach(GameShotBase shot in shots){
				
				if(shot != null){
					shot.Use(transform.position, parentPlayer != null ? parentPlayer.GetSupportPowerUpRate() : 1.0f, 0);
				}
			}
		} else {
			Debug.Log("GetUnuseObject none");
		}
	}
	
	/// <summary>
	/// けす
	/// </summary>
	public virtual void OnSupportRemove() {
		// Setting charaNo to -1 re-prioritizes the pools just before they are cleared. The target
		// moves 300 sideways, its sign picked by whether world x is at least 320, and 400 down,
		// with the rising arc. OnUpdate destroys the character once the move ends.
		isRemove = true;
		charaNo = -1;
		
		if(transform.position.x >= 320) {
			nextOffsetPos.x -= 300;
		} else {
			nextOffsetPos.x += 300;
		}
		
		nextOffsetPos.y -= 400;
		
		isMove = true;
		
		isMoveXEnd = false;
		isMoveYEnd = false;
		
		removeInertialY = REMOVE_INERTIAL;
		
		Destroy(charaChangeObject);
		
		if(rootShotPool != null) {
			rootShotPool.PoolClear(transShot);
		}
		if(rootShotSubPool != null) {
			rootShotSubPool.PoolClear(transShot);
		}
		if(rootShotSupportPool != null) {
			rootShotSupportPool.PoolClear(transShot);
		}
	}
	public virtual void OnSupportPredation() {
		// Clears the shooting state like removal, but the target starts at the current offset and
		// OnUpdate swaps in the leader's. Because isPredation is set, removal on arrival is
		// skipped, and the predation timer ends the character instead.
		isRemove = true;
		isPredation = true;
		
		predationCounter = 0;
		
		charaNo = -1;
		
		nextOffsetPos = offsetPos;
		
		isMove = true;
		
		isMoveXEnd = false;
		isMoveYEnd = false;
		
		Destroy(charaChangeObject);
		
		if(rootShotPool != null) {
			rootShotPool.PoolClear(transShot);
		}
		if(rootShotSubPool != null) {
			rootShotSubPool.PoolClear(transShot);
		}
		if(rootShotSupportPool != null) {
			rootShotSupportPool.PoolClear(transShot);
		}
	}
	
	protected void OnTriggerEnter(Collider other){
		// Only colliders that carry a GameFieldObjBase are passed on.
		if(!hitEnabled()) {
			return;
		}
		GameFieldObjBase hitobj = other.gameObject.GetComponent<GameFieldObjBase>();
		
		if(hitobj == null){
			return;
		}
		OnHit(hitobj);
	}
	
	protected virtual void OnHit(GameFieldObjBase hitobj){
		// Hits are ignored during event moves, blocked shooting or fever end, and while the
		// character's world y is below 60.
		if(parentPlayer.isEventMove || parentPlayer.isDontShot || parentPlayer.isFeverEnd) {
			return;
		}
		
		if(transform.position.y < 60) {
			return;
		}
		
		GameFieldObjBase.FIELDOBJ_TAGID tagID = hitobj.GetTagId();
		switch(tagID){
			case GameFieldObjBase.FIELDOBJ_TAGID.ENEMY:
				GameEnemyBase enemyBase = hitobj.gameObject.GetComponent<GameEnemyBase>();
				
				if(enemyBase != null) {
					// Touching a PRESENT enemy kills it without harm. Any other enemy damages this
					// character, and ZAKO enemies are also killed. A FLARE only damages, and other
					// tags are ignored.
					if(enemyBase.mEnemyType == GameEnemyBase.EnemyType.PRESENT) {
						enemyBase.Kill();
						
					} else {
						Damage();
						
						if(enemyBase.mEnemyType == GameEnemyBase.EnemyType.ZAKO) {
							enemyBase.Kill();
						}
					}
				}
			break;
			case GameFieldObjBase.FIELDOBJ_TAGID.FLARE:
				Damage();
			break;
		}
	}
	
	public static GameObject LoadPlayerChara(int masterID){
		// The ID is zero-padded to three digits, so 7 loads PlayerChara007. Setting the master ID
		// here is what lets Initialize find its master data.
		string resourceName = string.Format("GameMain/PlayerChara/PlayerChara{0:000}", masterID);
		GameObject prefab = Resources.Load(resourceName) as GameObject;
		
		GameObject o = Instantiate(prefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		o.GetComponent<GamePlayerCharaBase>().SetMasterID(masterID);
		
		return o;
	}
	
	public void	FormationPosChange(bool isChangeSelect) {
		// Does nothing while damaged or removed, or without a parent. The target is the formation
		// spot for valueCharaNo, at full scale in fever, 0.9 while touching and 0.75 otherwise.
		// Example: spot (100,-80) while not touching gives (75,-60).
		if(isDamage || isRemove || !parentPlayer) {
			return;
		}
		
		Vector3	fpos = parentPlayer.GetFormationPos(valueCharaNo);
		
		if(parentPlayer.isFever) {
			nextOffsetPos = fpos;
			
		} else {
			if(parentPlayer.isTouch) {
				nextOffsetPos.x = fpos.x * 0.9f;
				nextOffsetPos.y = fpos.y * 0.9f;
			} else {
				nextOffsetPos.x = fpos.x * 0.75f;
				nextOffsetPos.y = fpos.y * 0.75f;
			}
		}
		
		isMove = true;
		
		isMoveXEnd = false;
		isMoveYEnd = false;
	}
	
	public void	AddSelectedLeaderNum() {
		SelectedLeaderNum ++;
	}
	
	public void	DamageEffect() {
		// Spins for half the invisible time. The direction follows the sign of the offset's x; at
		// x 0 it uses -15 when y is negative and 15 otherwise. The target shifts eight times that
		// sideways and 400 down with the rising arc. Example: offset x 20 shifts the target by
		// +160 and spins in direction 1.
		if(isRemove) {
			return;
		}
		
		isDamage = true;
		damageEffectFrame = ConstData.GetFloatNum(ConstData.FLOAT_NUM.PLAYER_DEFAULT_INIVISIBLE_TIME) * 0.5f;
		
		float	cp = offsetPos.x;
		
		if(offsetPos.x == 0) {
			if(offsetPos.y < 0) {
				cp = -15;
			} else {
				cp = 15;
			}
		}
		
		if(cp < 0) {
			damageEffectRotDir = -1;
		} else {
			damageEffectRotDir = 1;
		}
		
		// ずらす
		nextOffsetPos.x += cp * 8;
		nextOffsetPos.y -= 400;
		
		isMove = true;
		
		isMoveXEnd = false;
		isMoveYEnd = false;
		
		removeInertialY = REMOVE_INERTIAL;
		
	}
	
	protected float	damageEffectFrame = 0f;
	protected float	damageEffectRotDir = 0f;
	
	
	/// <summary>
	/// ショット生成用の構造体
	/// </summary>
	public class ShotObjectPool {
		public List<GameObject> shotObjectList = new List<GameObject>();
		
		public ShotObjectPool() {
		}
		
		/// <summary>
		/// Appends to the list and does not clear it, which is why ChangeShot clears first.
		/// </summary>
		public void PoolObject(int poolObjNum, Transform field, Transform parent, Transform shooter, float damagerate, GameObject original){
	
			if(this.shotObjectList == null){
				return;
			}
			
			for(int i = 0 ; i < poolObjNum ; i ++){
				GameObject emptyHolder = new GameObject();
				
				GameFieldObjBase.GetComponentsActionAll<GameShotBase>(original.transform, GameShotBase.Action_ShotCopy, field, emptyHolder.transform, parent.position, shooter, damagerate);
				
				emptyHolder.transform.position = parent.transform.position;
				emptyHolder.transform.parent = parent.transform;
				
				emptyHolder.name = original.name + "_" + i;
				
				
				shotObjectList.Add(emptyHolder);
			}
			
		}
		
		/// <summary>
		/// Searches in list order. A holder with no shots passes the check and counts as free.
		/// Returns null when all holders are busy.
		/// </summary>
		public GameObject GetUnuseObject(){
			if(shotObjectList == null){
				return null;
			}
			foreach(GameObject o in shotObjectList){
				if(o == null) {
					continue;
				}
				
				GameShotBase[] shots = o.GetComponentsInChildren<GameShotBase>(true);
				bool	pass = true;
				foreach(GameShotBase shot in shots) {
					if(!shot.isUnuse) {
						pass = false;
						break;
					}
				}
				
				if(pass) {
					return o;
				}
			}
			
			
			return null;
		}
		
		/// <summary>
		/// 優先度(posZのこと）を設定
		/// pri = charano + 1 とかを入れて
		/// </summary>
		/// <param name="pri"></param>
		public void	SetPriority(int pri) {
			if(shotObjectList == null){
				return;
			}
			
			foreach(GameObject o in shotObjectList){
				if(o == null) {
					continue;
				}
				
				GameShotBase[] shots = o.GetComponentsInChildren<GameShotBase>(true);
				foreach(GameShotBase shot in shots) {
					// Depth is the original z minus (10 - pri). Example: pri 2 gives original z
					// minus 8, and pri -1 after removal gives minus 11.
					shot.currentPos.z = shot.originalPos.z - (10 - pri);
				}
			}
		}
		
		/// <summary>
		/// Idle shots are destroyed now. Active shots are moved under destroyShotRoot and flagged
		/// to go when finished, so destroying their holder does not take them with it. The list
		/// ends empty.
		/// </summary>
		public void PoolClear(Transform destroyShotRoot){
			if(shotObjectList == null){
				return;
			}
			
			foreach(GameObject s in shotObjectList){
				GameShotBase[] shots = s.GetComponentsInChildren<GameShotBase>(true);
				foreach(GameShotBase shot in shots){
					if(shot != null) {
						if(shot.isUnuse) {
							shot.Destroy();
						} else {
							shot.transform.parent = destroyShotRoot;
							shot.SetUnuseDestroy();
						}
					}
				}
				
				Destroy(s);
			}
			shotObjectList.Clear();
		}
	}
}
