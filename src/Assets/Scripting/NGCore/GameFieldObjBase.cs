/*
 * A Unity base component for objects on the game field. Each frame, Update does nothing while the
 * main controller reports a pause, or for objects not yet initialized or marked as originals;
 * otherwise it calls the virtual OnUpdate. By default OnUpdate copies currentPos to the local
 * position and removes the object once it leaves the screen. Initialize must run first: it records
 * the original transform, applies the start shift, then calls OnInit and BaseUpdate. Originals are
 * hidden templates, set across a hierarchy by passing Action_SetOriginal to
 * GetComponentsActionAll.
 */
using UnityEngine;


//------------------------------------------------------------------------------
// クラス
//------------------------------------------------------------------------------

/*
 * ゲームフィールドに出現するオブジェクた基本クラス
 */
public class GameFieldObjBase : MonoBehaviour
{
	public const float GAME_FIELD_SCREEN_HEIGHT = 960.0f;		/* ゲームフィールドの高さ */
	void Start()
	{
		OnStart();
	}
	void Update()
	{
		GameMainController gameMain = GameMainController.GetInstance();
		if(gameMain != null) {
			/* ゲーム一時停止中は、本体スクリプトをスキップするだけ */
			if(gameMain.MainGamePause) {
				return;
			}
		}
		// Only an object that Initialize has set up, and whose isOriginal flag is cleared, reaches
		// OnUpdate, so templates stay frozen.
		if(!isInitialize || isOriginal) {
			/* 初期化されていないオブジェクト、原本は除く  */
			return;
		}
		OnUpdate();
	}
	
	/* 固定的(タグ、コリジョン)なアクセサ */
	public enum FIELDOBJ_TAGID {
		UNKNOWN = 0,
		EFFECT,
		SHOT,
		ITEM,
		ENEMY,
		PLAYER,
		LEADER_CHANGE,
		FLARE,
		FIELD_OBJECT,
		
		KIND
	};
	[SerializeField]
	public FIELDOBJ_TAGID	tagId = FIELDOBJ_TAGID.UNKNOWN;		/* 論理的種別 */
	
	
	protected bool isClipOutDestroy = false;						/* 画面クリップ外に出たら削除(true) */
	
	/* 見た目を実装するトランスフォーム */
	protected Transform		transField = null;
	
	protected bool			currentVisible = true;
	
	public Vector3	currentPos = Vector3.zero;
	
	public bool		isInitialize{get; protected set;}			/* フィールドオブジェクト初期化済み(true) */
	public bool		isOriginal{get; protected set;}				/* フィールド原本オブジェクトであり、再利用待ち(true) */
	
	public Vector3	originalPos{get; protected set;}			/* 原本座標 */
	public Vector3	originalScale{get; protected set;}			/* 原本サイズ */
	public float	originalAngleZ{get; protected set;}			/* 原本角度 */
	
	/* コンストラクタ */
	public GameFieldObjBase()
	{
		isInitialize	= false;
		currentVisible	= true;
	}
	
	/*
	 * 動作
	 */
	protected void BaseUpdate() {
		/* 見た目は、転送されるものを代入するだけ */
		transform.localPosition = currentPos;
		
		if(isClipOutDestroy) {
			float	x = transform.position.x;
			float	y = transform.position.y;
			if(isClipOutDestroy) {
				/* 画面外に出た場合、消去する */
				if(x < 0.0f-80.0f || x >= 640.0f+80.0f || y < 0.0f-80.0f || y >= 960.0f+80.0f) {
					Destroy();
				}
			}
		}
	}
	
	/*
	 * 初期化
	 */
	public void Initialize(Transform field, Transform parent, Vector3 startPos) {
		transField = field;
		// Only an inspector value of UNKNOWN is replaced, and the tag map never yields
		// LEADER_CHANGE, FLARE or FIELD_OBJECT.
		if(tagId == FIELDOBJ_TAGID.UNKNOWN) {
			/* 既知ではない場合、タグ名から設定する */
			if(tag.Equals("Player")) { tagId = FIELDOBJ_TAGID.PLAYER; }
			else if(tag.Equals("Enemy")) { tagId = FIELDOBJ_TAGID.ENEMY; }
			else if(tag.Equals("Shot")) { tagId = FIELDOBJ_TAGID.SHOT; }
			else if(tag.Equals("Item")) { tagId = FIELDOBJ_TAGID.ITEM; }
			else if(tag.Equals("Effect")) { tagId = FIELDOBJ_TAGID.EFFECT; }
			else {
				tagId = FIELDOBJ_TAGID.UNKNOWN;
			}
		}
		
		// The old local position becomes currentPos, and BaseUpdate later writes it back under the
		// new parent, so it acts as an offset from the parent. Example: local (10,20) with
		// startPos (5,0) ends at (15,20) relative to the parent.
		if(parent != null) {
			/* 親を中心に初期シフトする */
			Vector3	p = currentPos = transform.localPosition;
			originalPos = p;
			
			transform.position = parent.position;
			transform.parent = parent;
		}
		else {
			/* 絶対座標系 */
			currentPos.x = 0.0f;
			currentPos.y = 0.0f;
			currentPos.z = 0.0f;
			originalPos = transform.localPosition;
		}
		originalScale = transform.localScale;
		originalAngleZ = transform.localEulerAngles.z;
		
		/* 初期シフト */
		currentPos.x += startPos.x;
		currentPos.y += startPos.y;
		
		isOriginal = false;
		if(renderer != null) {
			currentVisible = renderer.enabled;
		}
		else {
			currentVisible = true;
		}
		
		isInitialize = true;
		
		/* 親クラス初回化処理(更新もかねる) */
		OnInit();
		// Running BaseUpdate here places the object at once, so it can be removed immediately if
		// OnInit enabled clip-out and it starts off screen.
		BaseUpdate();
	}
	
	/*
	 * 消去
	 */
	public void Destroy() {
		// Subclasses that override OnDestroyFromScript change what this call does.
		OnDestroyFromScript();
	}
	
	/*
	 * 固定情報取得
	 */
	public FIELDOBJ_TAGID GetTagId() { return tagId; }
	
	/*
	 * 原本のセット
	 */
	public void SetOriginal(bool isOriginal) {
		// This flag also makes Update skip the object.
		this.isOriginal = isOriginal;
		
		/* アニメーション停止(原本設定された場合２重のはず) */
		if(GetComponent<Rigidbody>() != null) {
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().useGravity = false;
		}
		
		if(GetComponent<Collider>() != null) {
			GetComponent<Collider>().isTrigger = true;
		}
		if(renderer != null) {
			currentVisible = renderer.enabled;
			
			/* シャドウを非表示にする */
			renderer.castShadows = false;
			renderer.receiveShadows = false;
		}
	}
	
	/*
	 * 表示隠蔽
	 */
	public void SetVisible(bool visible) {
		// The check uses the cached flag, so renderer changes made elsewhere are not seen here.
		// Initialize and SetOriginal re-read the cache from the renderer.
		if(visible == currentVisible) {
			/* 状態に変化がない */
			return;
		}
		
		currentVisible = visible;
		if(renderer != null) {
			renderer.enabled = currentVisible;
		}
		
	}
	
	/*
	 * 情報取得
	 */
	public bool GetVisible() { return currentVisible; }
	
	//------------------------------------------------------------------------------
	// 仮想関数
	//------------------------------------------------------------------------------
	/*
	 * 初回通過
	 */
	protected virtual void OnStart() {
	}
	
	/*
	 * 初回化
	 */
	protected virtual void OnInit() {
	}
	
	/*
	 * 動作
	 */
	protected virtual void OnUpdate() {
		// An override that skips BaseUpdate loses both the position sync and the clip-out removal.
		BaseUpdate();
	}
	
	/*
	 * 消去
	 */
	protected virtual void OnDestroyFromScript() {
		Destroy(this.gameObject);
	}
	
	//------------------------------------------------------------------------------
	// ユーティリティー 
	//------------------------------------------------------------------------------
	/*
	 * 再帰コンポーネント操作
	 */
	static public void GetComponentsActionAll<T>(Transform findParent, System.Action<Component, object[]> act, params object[] args) {
		if(findParent == null) {
			return;
		}
		/* 対称コンポーネントの再帰取得 */
		Component[] components
			= findParent.GetComponentsInChildren(typeof(T));
		
		// GetComponentsInChildren includes findParent itself.
		foreach(Component c in components) {
			/* デリゲートによる送出 */
			act(c, args);
			
		}
	}
	
	
	/*
	 * タイマー汎用カウント処理
	 */
	static public bool TimeCounterDec(ref float counter) {
		// Example: with counter 0.05 and deltaTime 0.02, it returns false at 0.03 and at 0.01. On
		// the next call it clamps to 0 and returns true.
		if(counter <= 0.0f) {
			return true;
		}
		counter = counter - Time.deltaTime;
		if(counter <= 0.0f) {
			counter = 0.0f;
			return true;
		}
		return false;
	}
	
	/*
	 * オブジェクト原本の確立
	 */
	static public void Action_SetOriginal(Component component, object[] arg) {
		GameFieldObjBase fo = component as GameFieldObjBase;
		if(fo == null) {
			return;
		}
		
		/* 非表示とし、原本化 */
		fo.SetVisible(false);
		// Hiding comes first, so SetOriginal caches the hidden state into currentVisible.
		fo.SetOriginal(true);
	}
}
