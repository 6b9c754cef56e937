/*
 * Previews a character's shot in a menu. Play stores the character id and level, sets isReady and
 * calls Update at once; Update then removes earlier characters and shots, loads the character
 * under Player, and from then on calls ShotUpdate on every listed character each frame. A
 * character whose master data has shotTypeID 99 also gets the eight support characters in
 * FEVER_TEST_CHARAID, placed by fever formation offsets and started in fever mode. Start has to
 * run first, because it finds the Root/Field/Player/PlayerShot transforms and creates the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メニュー：ラボラトリ/レベルアップ/ショットプレビュー管理クラス.
/// </summary>
public class MenuShotPreviewManager : MonoBehaviour
{

	protected Transform transRoot;
	protected Transform transField;
	protected Transform transPlayer;
	protected Transform transPlayerShot;


	// プレイヤーキャラ情報リスト.
	protected List<GamePlayerCharaBase> playerCharaList;

	// 開始フラグ
	protected bool isReady;
	/// <summary>
	/// Set when setup finishes; cleared by Play and Stop. While it is false, Update does nothing
	/// after the setup block.
	/// </summary>
	protected bool isCharaInit;

	// プレビューキャラID.
	protected int charaID;
	// プレビューキャラレベル
	protected int charaLevel;
	// ショットレベル.
	protected int shotLevel;
	// レベルアップ演出タイマー.
	protected float levelUpCounter;
	// 更新フラグ
	protected bool isUpdate;

	// フィーバーテスト用のキャラID.
	protected readonly int[] FEVER_TEST_CHARAID = new int[] {
		 1, 2, 20, 9,
		 1, 2, 20, 9,
	};

	/// <summary>アクティブ化呼び出しイベント関数.</summary>
	void Start()
	{
		// ルートオブジェクト取得.
		this.transRoot = this.transform.Find("Root");
		this.transField = this.transRoot.Find("Field");
		this.transPlayer = this.transField.Find("Player");
		this.transPlayerShot = this.transField.Find("PlayerShot");

		// 各リスト初期化.
		this.playerCharaList = new List<GamePlayerCharaBase>();
	}

	/// <summary>非同期更新イベント関数.</summary>
	void Update()
	{
		// Stop clears the previous preview first, so repeated Play calls never stack characters.
		if (this.isReady) {
			// 各種停止処理.
			this.Stop();
				
			GameObject prefab;
			
			// プレイヤーキャラオブジェクト.
			prefab = GamePlayerCharaBase.LoadPlayerChara(this.charaID);
			
			// キャラのクラス情報取得.
			GamePlayerCharaBase classInfo = prefab.GetComponent<GamePlayerCharaBase>();
			classInfo.Initialize(this.transField, this.transform, Vector3.zero, false,0);
			classInfo.transform.position = this.transPlayer.position;
			classInfo.transform.parent = this.transPlayer;
			
			classInfo.SetChotCounter( 0.5f );
			classInfo.ChangeShotLevel();
			classInfo.charaNo = 0;
			
			// リストに追加.
			this.playerCharaList.Add( classInfo );

			//「ゼロカルテ」専用 フィーバーテスト
			if ( classInfo.masterDetail.shotTypeID == 99 )
			{
				classInfo.FeverStart();
				// サポートキャラ設定
				for ( var i = 0; i < this.FEVER_TEST_CHARAID.Length; i++ )
				{
					// プレイヤーキャラオブジェクト.
					prefab = GamePlayerCharaBase.LoadPlayerChara( this.FEVER_TEST_CHARAID[i] );
					
					// キャラのクラス情報取得.
					classInfo = prefab.GetComponent<GamePlayerCharaBase>();
					classInfo.Initialize(this.transField, this.transform, Vector3.zero, false,1);
					classInfo.transform.position = this.transPlayer.position;
					classInfo.transform.parent = this.transPlayer;
					// The lead character is number 0, so support characters are numbered 1 to 8 in
					// array order.
					classInfo.charaNo = i+1;

					// 編成情報を使用して座標を調整
					var vPos = Vector3.zero;
					// Formation slots start at 1, so support i uses slot i+1. Only x and y are
					// shifted; z stays at the Player position.
					var form = GamePlayer.GetFormationPosFever( 1+i );
					vPos.x = classInfo.transform.position.x + form.x;
					vPos.y = classInfo.transform.position.y + form.y;
					vPos.z = classInfo.transform.position.z;
					classInfo.transform.position = vPos;
					
					classInfo.SetChotCounter( 0.5f );
					classInfo.ChangeShotLevel();
					classInfo.FeverStart();
					
					// リストに追加.
					this.playerCharaList.Add( classInfo );
				}
			}
			
			// レベルアップ演出タイマーリセット.
			this.levelUpCounter = 0.0f;

			// 開始処理完了
			this.isReady = false;
			this.isCharaInit = true;
		}

		if ( !this.isCharaInit ) {
			return;
		}

		this.isUpdate = true;

		foreach( var data in this.playerCharaList) {
			data.ShotUpdate();
		}
	}

	/// <summary>外部呼び出し用のキャラ変更処理.</summary>
	public void Play( int charaID )
	{
		this.isReady = true;
		this.isUpdate = false;
		this.isCharaInit = false;

		this.charaID = charaID;

		var charaData = Global.Instance.User.Characters.FindID( charaID );
		this.charaLevel = charaData.Level;

		// Calling Update directly builds the preview right away instead of waiting for Unity's
		// next Update call.
		this.Update();
	}

	/// <summary>各種停止処理.</summary>
	public void Stop()
	{
		// Shots are cleared before the characters are destroyed, and the list is emptied so
		// ShotUpdate is not called on destroyed objects.
		this.ShotAllDestroy();

		foreach( var data in this.playerCharaList) {
			if ( data != null ) {
				GameObject.Destroy(data.gameObject);
			}
		}
		this.playerCharaList.Clear();

		this.isCharaInit = false;
	}

	/// <summary>シーン内のショットを全削除.</summary>
	protected void ShotAllDestroy()
	{
		// Does nothing before Start has found PlayerShot. Otherwise it destroys every
		// GameFieldObjBase object found under it.
		if ( this.transPlayerShot == null ) {
			return;
		}
		var datas = this.transPlayerShot.GetComponentsInChildren<GameFieldObjBase>();
		for ( int i = 0; i < datas.Length; i++ ) {
			if ( this.transPlayerShot == datas[i] ) {
				continue;
			}
			GameObject.Destroy( datas[i].gameObject );
		}
	}

	/// <summary>キャラレベルテキストの更新.</summary>
	protected void UpdateCharaLevelText()
	{
	}
}
