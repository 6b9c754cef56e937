/*
 * Loads the game's music and sound-effect prefabs under this object and plays them through one
 * shared instance, reached by GetInstance once Start has run. PlayBGM, StopBGM and ReplayBGM keep
 * a current track and a previous one, and set bgmFadeCounter to 1. Each frame Update calls
 * UpdateBGM, which lowers that counter to 0 to fade the current track in and the previous one out,
 * and then UpdateJingle, which fades the single looping jingle held in loopSE. LoadSound must run
 * before any play or stop call, because every one of them indexes the arrays it builds.
 */
using UnityEngine;

/// <summary>
/// サウンドコントローラ
/// </summary>
public class GameAudioController : MonoBehaviour {

    #region [定数]
	/// <summary>
	/// Each value indexes bgmArray and bgmIntroArray. LoadSound gives both arrays a length of 4,
	/// equal to KIND, and fills only slots 1 to 3, so NORMAL, BOSS and LAST_BOSS have sources and
	/// the slot for NONE stays null.
	/// </summary>
	public enum BGM {
		NONE		= 0,
		NORMAL,
		BOSS,
		LAST_BOSS,
		KIND,
	}
	/// <summary>
	/// Each value indexes seArray, whose length is KIND. Numbering starts at 1, so slot 0 is never
	/// filled.
	/// </summary>
	public enum	SE	{
		SYS_KETTEI			= 1,
		SYS_CANSEL			,
		SYS_WINDOW_ON		,
		SYS_WINDOW_OFF		,
		SYS_WIPE			,
		GAME_START			,
		TIME_PLUS			,
		TIME_COUNT			,
		WARNING				,
		CAT_FORMATION_OPEN	,
		CAT_FORMATION_CLOSE	,
		FREVER				,
		GET_COIN			,
		GET_POWERUP			,
		GET_CAT				,
		SHOT_SUB			,
		SHOT_SANMA			,
		SHOT_LAZER_MIN		,
		SHOT_LAZER_BIG		,
		SHOT_BOMB			,
		SHOT_THUNDER		,
		PLAYER_DAMAGE		,
		DESOTRY_ENEMY		,
		ENEMY_DAMAGE		,
		BOSS_DESTORY		,
		BOSS_ARM			,
		GOTO_UFO			,
		VOICE_1				,
		VOICE_2				,
		VOICE_3				,
		VOICE_4				,
		VOICE_5				,
		JINGLE_STAGECLEAR	,
		JINGLE_TIMEUP		,
		JINGLE_FERVER		,
		JINGLE_GAMEOVER		,
		JINGLE_BONUS_TIME	,
		SHOT_HADOUHOU		,
		KIND				,
	}
	private const float	BASE_BGM_VOLUME		= 0.7f ;
	private const float	BASE_JINGLE_VOLUME	= 0.7f ;
	private const float	BASE_SE_VOLUME		= 0.7f ;
	#endregion

    #region [パブリックメンバ]
	/// <summary>
	/// インスタンスの取得
	/// </summary>
	/// <returns>
	/// サウンドコントローラクラスのインスタンス
	/// </returns>
	public static GameAudioController GetInstance() {
		// Returns null until Start has stored this component.
		return gAudioContoroller ;
	}

    #endregion

    #region [プロテクトメンバ]
	protected static GameAudioController gAudioContoroller = null ;			//!< サウンドコントローラシングルトンインスタンス
	protected AudioSource[]		bgmArray ;									// Mainループ用
	protected AudioSource[]		bgmIntroArray ;								// イントロ+Mainループ用 nullの要素あり
	protected AudioSource		currentBgm ;
	protected AudioSource		currentIntroBgm ;
	protected AudioSource		prevBgm ;
	protected AudioSource		prevIntroBgm ;
	protected BGM				currentBgmID ;
	protected BGM				prevBgmID ;
	/// <summary>
	/// Crossfade progress in seconds. A switch sets it to 1 and UpdateBGM counts it down to 0.
	/// </summary>
	protected float				bgmFadeCounter ;
	protected bool				isBgmHalfVolume ;
	protected float				baseBgmVolume		= BASE_BGM_VOLUME ;
	protected bool				isBgmEnable			= true ;
	/// <summary>
	/// While this is false and the fade has ended, UpdateBGM skips its work. SetEnableBGM sets it
	/// on a change, so that one more pass applies the new mute state.
	/// </summary>
	protected bool				isBgmEnableUpdate	= true ;

	/// <summary>
	/// The one jingle started with loop set. UpdateJingle fades only this source.
	/// </summary>
	protected AudioSource		loopSE ;
	protected AudioSource[]		seArray ;
	protected bool				isSeHalfVolume ;
	protected bool				isJingelFadeOut ;
	protected bool				isJingelHalfFadeOut ;
	protected bool				isJingelHalfFadeIn ;

    #endregion

    #region [プライベートメンバ]
	/// <summary>
	/// Jingle fade level. A half fade moves it between 1 and 0.5, and a full fade moves it from 1
	/// down to 0.
	/// </summary>
	private float				seFadeCounter ;
	private float				seBaseVolume		= BASE_SE_VOLUME ;
	private float				jingleBaseVolume	= BASE_JINGLE_VOLUME ;
    #endregion

	/// <summary>
	/// 音楽スケジューリング
	/// </summary>
	public void PlayBGM( BGM bgm ) {
		// Asking for the track that is already current does nothing, so the music does not
		// restart.
		if ( currentBgmID == bgm) {
			return;
		}

		// Only a playing track becomes the fade-out track, and any older fade-out is cut at once.
		if (( currentBgmID != BGM.NONE ) && ( currentBgm != null )) {
			if ( prevBgm != null ) {
				prevBgm.Stop();
			}
			prevBgm 	= currentBgm;
			prevIntroBgm = currentIntroBgm;
			prevBgmID	= currentBgmID;
		}
		currentBgmID = bgm;
		// The index must be 1 to 3, the slots LoadSound fills. The new track starts silent and
		// UpdateBGM raises its volume.
		currentBgm = bgmArray[(int)bgm];
		currentBgm.loop = true;
		currentBgm.volume = 0;

		currentIntroBgm = bgmIntroArray[ (int)bgm ];
		if ( currentIntroBgm != null ){
			currentIntroBgm.loop = false;
			currentIntroBgm.volume = 0;
		}

		if ( currentIntroBgm != null ) {
			// The loop is scheduled to begin 0.4 s before the intro ends, so the two overlap. For
			// example, a 10 s intro starts the loop at 9.6 s.
			currentBgm.PlayDelayed(currentIntroBgm.clip.length - 0.4f);
			currentIntroBgm.Play();
		}
		else {
			currentBgm.Play();
		}
		// Starts a one-second crossfade, which UpdateBGM carries out.
		bgmFadeCounter = 1.0f;
	}

	/// <summary>
	/// ＢＧＭ再生ストップ
	/// </summary>
	public void StopBGM() {
		if ( currentBgmID == BGM.NONE ){
			return;
		}

		if ( prevBgm != null ) {
			prevBgm.Stop();
		}
		if ( prevIntroBgm != null ) {
			prevIntroBgm.Stop();
		}
		// The stopped track becomes the previous one, so UpdateBGM fades it out over one second
		// instead of cutting it.
		prevBgm 	= currentBgm;
		prevIntroBgm = currentIntroBgm;
		prevBgmID	= currentBgmID;

		currentBgmID = BGM.NONE;
		currentBgm	= null;
		currentIntroBgm	= null;
		bgmFadeCounter = 1.0f;
	}

    /// <summary>
    /// BGMの再生
    /// </summary>
    /// <remarks>
    /// 演習画面からの復帰時
    /// </remarks>
    public void ReplayBGM()
    {
		// Swaps the current and previous tracks, which brings the earlier music back and turns the
		// music just playing into the one that fades out.
		AudioSource tempBgm			= currentBgm ;
		AudioSource tempIntroBgm	= currentIntroBgm ;
		BGM			tempBgmID		= currentBgmID ;

		/// 演習開始
		currentBgmID				= prevBgmID ;
		currentBgm					= prevBgm ;
		currentIntroBgm				= prevIntroBgm ;

		/// 演習の画面遷移前に戻す
		prevBgm						= tempBgm ;
		prevIntroBgm				= tempIntroBgm ;
		prevBgmID					= tempBgmID ;

		// The restored track restarts from the beginning and at volume 0, the same way PlayBGM
		// starts a track.
		if ( currentBgmID != BGM.NONE ) {
			/// 演習のBGM設定
			if ( currentIntroBgm != null ){
				currentIntroBgm.loop = false;
				currentIntroBgm.volume = 0;
			}
			currentBgm.loop = true;
			currentBgm.volume = 0;

			if ( currentIntroBgm != null ) {
				currentBgm.PlayDelayed(currentIntroBgm.clip.length - 0.4f);
				currentIntroBgm.Play();
				
			}
			else {
				currentBgm.Play();
			}
		}
		bgmFadeCounter = 1.0f;
    }

	/// <summary>
	/// ＢＧＭのボリューム変更
	/// </summary>
	protected void UpdateBGM() {
		// Once the fade has ended, the per-frame work is skipped unless a change to the enable
		// state is waiting.
		if ( !isBgmEnableUpdate ) {
			if ( bgmFadeCounter <= 0.0f ) {
				return;
			}
		}

		// At 60 fps the counter falls about 0.0167 per frame, so the whole crossfade takes about
		// one second.
		bgmFadeCounter -= Time.deltaTime;
		if ( bgmFadeCounter < 0.0f ) {
			bgmFadeCounter = 0.0f;
		}

		float muteRate = 1.0f;
		if ( !isBgmEnable ) {
			muteRate = 0.0f;
		}

		if ( currentBgmID != BGM.NONE ) {
			// For example, with the counter at 0.75 and the base at 0.7, the current track plays
			// at 0.175 and the previous one at 0.525.
			currentBgm.volume = baseBgmVolume * ( 1.0f - bgmFadeCounter ) * muteRate ;
			if ( currentIntroBgm != null ) {
				currentIntroBgm.volume = baseBgmVolume * ( 1.0f - bgmFadeCounter ) * muteRate ;
			}
		}
		if ( prevBgmID != BGM.NONE ) {
			// When the fade ends, the old track and its intro are stopped, but they stay in the
			// previous slot for ReplayBGM.
			if ( bgmFadeCounter <= 0.0f ) {
				prevBgm.Stop();
				if ( prevIntroBgm != null ) {
					prevIntroBgm.Stop();
				}
			}else {
				prevBgm.volume = baseBgmVolume * bgmFadeCounter * muteRate ;
				if ( prevIntroBgm != null ) {
					prevIntroBgm.volume = baseBgmVolume * bgmFadeCounter * muteRate ;
				}
			}
		}
		if ( isBgmEnableUpdate ) {
			isBgmEnableUpdate = false ;
		}
	}

	/// <summary>
	/// ＢＧＭのボリューム変更
	/// </summary>
	public void DownVolumeBGM( bool flag ) {

		// The guard keeps the base from drifting. True divides 0.7 down to 0.175 once, and false
		// multiplies it back to 0.7.
		if ( isBgmHalfVolume == flag ){
			return ;
		}

		isBgmHalfVolume = flag ;

		float muteRate = 1.0f;
		if ( !isBgmEnable ) {
			muteRate = 0.0f;
		}

		if ( flag ){
			baseBgmVolume /= 4.0f ;
		}
		else  {
			baseBgmVolume *= 4.0f ;
		}

		// The volume is set at once, not faded. A fade still running overwrites it on the next
		// UpdateBGM pass.
		if ( currentBgm == null ) {
			return;
		}

		currentBgm.volume	= baseBgmVolume * muteRate ;
		if ( currentIntroBgm != null ) {
			currentIntroBgm.volume	= baseBgmVolume * muteRate ;
		}
	}

	/// <summary>
	/// ＢＧＭ有効状態設定
	/// </summary>
	/// <param name="bl"></param>
	public void SetEnableBGM(bool bl) {
		// Only a real change flags UpdateBGM to apply the mute again.
		if ( isBgmEnable != bl ) {
			isBgmEnableUpdate = true ;
		}
		isBgmEnable = bl;
	}

	/// <summary>
	/// ジングルの制御
	/// </summary>
	protected void UpdateJingle() {
		// The mute follows the enable flag of GameMainController on every frame.
		float muteRate = 1.0f;
		if ( !GameMainController.GetInstance().EnableSE ){
			muteRate = 0.0f;
			SetMuteONLoopSE();
		}
		else {
			SetMuteOFFLoopSE();
		}

		// 音量下げ中
		if ( isJingelHalfFadeOut ) {
			if ( seFadeCounter <= 0.0f ) {
				return ;
			}

			seFadeCounter -= Time.deltaTime;
			// Clamped at 0.5, so the jingle settles at half its base volume, 0.35 when the base is
			// 0.7.
			if ( seFadeCounter <= 0.5f ) {
				seFadeCounter = 0.5f;
			}
			loopSE.volume	= jingleBaseVolume * seFadeCounter * muteRate ;
			if ( seFadeCounter == 0.5f ) {
				isJingelHalfFadeOut = false;
			}
		}

		// 音量上げ中
		if ( isJingelHalfFadeIn ) {
			seFadeCounter += Time.deltaTime;
			if ( seFadeCounter >= 1.0f ) {
				seFadeCounter = 1.0f;
			}
			loopSE.volume	= jingleBaseVolume * seFadeCounter * muteRate ;
			if ( seFadeCounter == 1.0f ) {
				isJingelHalfFadeIn = false;
			}
		}

		// A full fade-out lasts one second. At 0 the source is stopped and loopSE is cleared, so
		// later jingle calls treat no loop as playing.
		if ( isJingelFadeOut ) {
			if ( seFadeCounter <= 0.0f ) {
				return ;
			}

			seFadeCounter -= Time.deltaTime;
			if ( seFadeCounter <= 0.0f ) {
				seFadeCounter = 0.0f;
			}
			loopSE.volume	= jingleBaseVolume * seFadeCounter * muteRate ;
			if ( seFadeCounter == 0.0f ) {
				loopSE.Stop() ;
				loopSE = null ;
				isJingelFadeOut = false;
			}
		}
	}

	// サウンドをOFFにした時
	private void SetMuteONLoopSE() {
		if ( loopSE == null ) {
			return ;
		}
		// Skips the write once the volume is already 0.
		if ( loopSE.volume == 0.0f ) {
			return ;
		}

		loopSE.volume	= 0.0f ;
	}
	// サウンドをONにした時
	private void SetMuteOFFLoopSE() {
		if ( loopSE == null ) {
			return ;
		}
		// Restores the volume only when it is at 0 and no fade is running, so an unmute does not
		// jump over a fade in progress.
		if ( loopSE.volume > 0.0f ) {
			return ;
		}
		if ( isJingelHalfFadeOut ) {
			return ;
		}
		if ( isJingelHalfFadeIn ) {
			return ;
		}
		if ( isJingelFadeOut ) {
			return ;
		}

		// Restores BASE_SE_VOLUME, not jingleBaseVolume.
		loopSE.volume	= BASE_SE_VOLUME;
	}

	/// <summary>
	/// ループジングルを止める
	/// </summary>
	/// <remarks>
	/// 現在、ループジングルはBOSS出現のみ。
	/// </remarks>
	public void StopJingle( SE se ) {
		// The looping jingle fades out over one second in UpdateJingle. Any other source stops at
		// once.
		if ( loopSE == seArray[(int)se] ) {
			isJingelFadeOut = true ;
			seFadeCounter = 1.0f ;
		}
		else {
			seArray[(int)se].Stop();
		}
	}

	/// <summary>
	/// ボリュームを下げる
	/// </summary>
	public void DownVolumeJingle( bool flag ) {
		// Applies only while a loop jingle exists and no full fade-out is running. In those cases
		// isSeHalfVolume is left unchanged.
		if ( loopSE == null ) {
			return;
		}

		if ( isSeHalfVolume == flag ){
			return ;
		}

		// フェードアウト中
		if ( isJingelFadeOut ) {
			return ;
		}

		isSeHalfVolume = flag ;
		// True fades the jingle from 1 down to 0.5, and false fades it from 0.5 back up to 1.
		if ( flag ){
			isJingelHalfFadeOut = true ;
			seFadeCounter = 1.0f ;
		}
		else  {
			isJingelHalfFadeIn = true ;
			seFadeCounter = 0.5f ;
		}
	}

	//----------------------------------------
	// ジングル再生
	public void PlayJingle(SE se,  bool loop = false) {
		float muteRate = 1.0f;
		if ( !GameMainController.GetInstance().EnableSE ){
			muteRate = 0.0f;
		}

		// Only one loop jingle plays at a time, and starting another one stops the old one.
		if( loop ){
			if ( loopSE != null ){
				if ( loopSE.isPlaying ){
					loopSE.Stop();
				}
			}

			loopSE = seArray[(int)se];
			loopSE.Play();
			loopSE.loop = loop ;
			loopSE.volume = jingleBaseVolume * muteRate ;
			// A counter of 0 keeps a half fade-out that is still flagged from lowering the new
			// jingle.
			seFadeCounter = 0.0f ;
		}
		else {
			// A one-shot jingle is not stored in loopSE, so UpdateJingle never fades it.
			seArray[(int)se].Play();
			seArray[(int)se].loop = loop;
			seArray[(int)se].volume = jingleBaseVolume * muteRate ;
		}
	}

	// SE再生
	public void PlaySE(SE se) {
		// When sound effects are disabled the call does nothing. It does not play the effect
		// muted.
		if ( !GameMainController.GetInstance().EnableSE ){
			return ;
		}

		seArray[(int)se].Play();
		seArray[(int)se].volume = seBaseVolume ;
	}

	public void PlaySEHalf(SE se) {
		if ( !GameMainController.GetInstance().EnableSE ){
			return ;
		}

		seArray[(int)se].Play();
		// Plays at half the effect volume: 0.35 when the base is 0.7.
		seArray[(int)se].volume = seBaseVolume * 0.5f ;
	}
	public bool isLoopSE( SE se ) {
		// Reports the loop setting last written to the source, which PlayJingle sets.
		return seArray[(int)se].loop;
	}

	//----------------------------------------
	// SE停止
	public void StopSE(SE se) {
		// Out-of-range or unloaded ids are ignored, so the loop in AllStopSE cannot fail on a
		// missing entry.
		if ( (int)se >= seArray.Length ) {
			return;
		}
		if ( seArray[(int)se] == null ) {
			return;
		}
		seArray[(int)se].Stop();
	}

	//----------------------------------------
	// ワンショットＳＥ再生
	public void PlayOneShotSE(SE se) {
		if ( !GameMainController.GetInstance().EnableSE ){
			return ;
		}

		// PlayOneShot lets the same clip overlap itself. The volume is set on the shared source
		// after the play starts.
		seArray[(int)se].PlayOneShot( seArray[(int)se].clip ) ;
		seArray[(int)se].volume = seBaseVolume ;
	}
	//----------------------------------------
	// サウンドファイルのロード
	public void LoadSound() {
        // 4 BGM slots, of which slots 1 to 3 are loaded. The SE count is taken from SE.KIND.
        int maxFileCount_BGM = 4;
        int maxFileCount_SE = (int)SE.KIND;

		// Each group is built only once. Later calls skip arrays that already exist.
		if ( bgmArray == null ){
			// BGMグループ作成
			GameObject bgmRootObj = new GameObject();
			bgmRootObj.name = "bgm root";
			bgmRootObj.transform.parent = transform;

			// BGM配列作成
			bgmArray		= new AudioSource[maxFileCount_BGM] ;
			bgmIntroArray	= new AudioSource[maxFileCount_BGM] ;

			// とりあえず１番に入れてみる
            for (int i = 1; i < maxFileCount_BGM; i++)
            {
				// サウンド読み込み
				string bgmPath = string.Format ( "Sound/BGM/BGM{0:000}", i ) ;
				// Loads BGM001 to BGM003 by slot number. Each prefab is instantiated under the
				// "bgm root" object and its AudioSource is stopped.
				var comp = Resources.Load( bgmPath ) as GameObject ;
				var comp2 = ( Instantiate( comp, comp.transform.localPosition, comp.transform.rotation )) as GameObject ;
				comp2.transform.parent 	= bgmRootObj.transform ;
				bgmArray[ i ] = comp2.GetComponent< AudioSource >() ;
				bgmArray[ i ].Stop() ;

				// イントロ（無いものも有るので、その場合はnullになっちゃう）
				string introBgmPath = string.Format ( "Sound/BGM/INTRO{0:000}", i ) ;
				var comp3 = ( Resources.Load( introBgmPath ) as GameObject ) ;
				// A track with no intro prefab keeps a null intro slot. PlayBGM and ReplayBGM
				// check for this and play the loop at once.
				if ( comp3 == null ){
					bgmIntroArray[ i ] = null ;
					continue ;
				}
				var comp5 = ( Instantiate( comp3, comp3.transform.localPosition, comp3.transform.rotation )) as GameObject ;
				comp5.transform.parent 	= bgmRootObj.transform ;
				bgmIntroArray[ i ] = comp5.GetComponent< AudioSource >() ;
				bgmIntroArray[ i ].Stop() ;
			}
		}

		// SEの場合はマスターのIDから該当するファイルを開きます
		if ( seArray == null ){
			// SEグループ作成
			GameObject seRootObj = new GameObject();
			seRootObj.name = "se root";
			seRootObj.transform.parent = transform;

			// SE配列作成
			seArray = new AudioSource[(int)maxFileCount_SE];
			for ( int i = 1;  i < maxFileCount_SE; i++ ) {
				// IDから目的のデータ取得
				MasterSound.Detail sound = MasterData.Instance.Sounds.FindID( i ) ;

                // The file comes from the master data entry for the id, not from the id itself.
                // For example, a fileId of 12 loads SE0012.
                string sePath = string.Format("Sound/SE/SE{0:0000}", sound.fileId);

                var comp = Resources.Load(sePath) as GameObject;
				var comp2 = ( Instantiate( comp, comp.transform.localPosition, comp.transform.rotation )) as GameObject ;
				comp2.transform.parent 	= seRootObj.transform ;
				seArray[ i ] = comp2.GetComponent< AudioSource >() ;
				seArray[ i ].Stop() ;
			}
		}
	}
	//----------------------------------------
	// 全てのSEを即止めます
	// フェードアウト無し
	public void AllStopSE() {
		if ( seArray == null ){
			return ;
		}

		// Stops ids 1 to 33, from SYS_KETTEI through JINGLE_STAGECLEAR. The later jingles and
		// SHOT_HADOUHOU keep playing.
		for ( int i = 0;  i < (int)SE.JINGLE_STAGECLEAR; i++ ) {
			StopSE((SE)((int)SE.SYS_KETTEI + i));
		}
	}

	//----------------------------------------
	// Use this for initialization
	void Start () {
		// Until this runs, GetInstance returns null.
		gAudioContoroller = this ;
	}

	//----------------------------------------
	void Update () {
		// update BGM
		UpdateBGM() ;
		// update Jingle
		UpdateJingle() ;
	}
}
