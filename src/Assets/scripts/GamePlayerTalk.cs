/*
 * Shows a timed speech animation above the player's leader character. PlayTalk picks a random
 * animation variant for the requested type, gives the speech 1.5 seconds, and restarts the scale
 * tween. Update holds the countdown while the game is paused, hides the speech once the time runs
 * out, and otherwise follows the leader's position. The parent GamePlayer is looked up lazily on
 * the first active frame.
 */
using UnityEngine;

//======================================================================
//喋る演出を管理するクラス
//======================================================================
public class GamePlayerTalk : MonoBehaviour {
	//タイプ
	public enum TYPE {
		NONE = 0,	//無し
		COIN_GET,	//コイン獲得
		PARTYIN,	//パーティイン
		FEVER_NOW,	//今からフィーバーするよ
		FEVER_END,	//フィーバー終わるよ
		DAMAGE,		//被ダメージ時
		LEADER_SELECT_END,	//チームオーダー指定終了
		TIME_GET,	//時間獲得
		
		KIND,
	}

	//プレイヤー
	protected GamePlayer				parentPlayer;	//プレイヤーへの参照
	
	//今のタイプ
	protected GamePlayerTalk.TYPE		type = TYPE.NONE;
	/// <summary>
	/// timeCounter holds the seconds left for the current line of speech; at 0 or below, the next
	/// unpaused Update ends the speech.
	/// </summary>
	protected float						timeCounter = 0.0f;
	
	//スプライトアニメーター
	protected tk2dSpriteAnimator	sprAnime;
	//スケールのトゥイーン
	protected TweenScale			tweenScale;

	protected Vector3	currentPos = Vector3.zero;
	protected Vector2	ofsPos = Vector2.zero;

	//始めのスタート
	void Start () {
		type = TYPE.NONE;
		parentPlayer = null;
		timeCounter = 0.0f;
		//スプライトアニメーター
		sprAnime = GetComponent<tk2dSpriteAnimator>();
		//スケールのトゥイーン
		tweenScale = GetComponent<TweenScale>();
		
		//表示オフ
		GetComponent<Renderer>().enabled = false;
	}
	
	//更新
	void Update () {
		//タイプNONEなら処理してマゼェ
		if( type == TYPE.NONE )		return;

		//今ポーズ中ならストップだマゼェ
		if( GameMainController.GetInstance().MainGamePause )	return;
		
		//時間がないなら、今流すやつ終わり
		if( timeCounter <= 0.0f ) {
			// The speech ends here and the renderer is turned off, so nothing shows until the next
			// PlayTalk.
			if( type != TYPE.NONE ) {
				type = TYPE.NONE;
				GetComponent<Renderer>().enabled = false;
			}
			return;
		}
		
		//カウンターを下げる
		GameFieldObjBase.TimeCounterDec( ref timeCounter );
		
		// On the first active frame, the parent player is found and this frame is skipped, so the
		// speech appears one frame later.
		if( parentPlayer == null ) {
			Transform parentTrans = transform.parent;
			if( parentTrans != null ) {
				parentPlayer = parentTrans.GetComponent<GamePlayer>();
			}
			return;
		}

		//表示前に
		float	setZ = 0.0f;

		currentPos = parentPlayer.leaderPlayerChara.transform.position;
		currentPos.x += ofsPos.x;
		// The speech sits 10 units above the leader, plus any offset.
		currentPos.y += 10.0f + ofsPos.y;
		transform.position = currentPos;

		Vector3 ofsPosition = transform.localPosition;
		// Local z is reset after the world move so that the speech keeps its depth relative to the
		// parent.
		ofsPosition.z = setZ;
		transform.localPosition = ofsPosition;

		GetComponent<Renderer>().enabled = true;
	}
	
	//喋る内容設定
	public void PlayTalk( GamePlayerTalk.TYPE _type ) {
		//フィーバーコインが取れたらとき、もうコイン取ってセリフ中なら無視しちゃる
		if( _type == TYPE.COIN_GET && type != TYPE.NONE )	return;
		
		//タイプ設定
		type = _type;
		//ノーンなら処理してマゼェ
		if( type == TYPE.NONE ) {
			//レンダラー表示オフ
			GetComponent<Renderer>().enabled = false;
			return;
		}

		// オフセット無し
		ofsPos = Vector2.zero;

		string	animeKey = string.Empty;

		//タイプによってアニメーション変更
		switch( type ) {
		case TYPE.COIN_GET:	//セリフ３種
			// Random.Range with int arguments excludes the maximum, so this picks "COIN00" to
			// "COIN02".
			animeKey = string.Format( "COIN{0:00}", Random.Range( 0 , 3 ) );
			break;
		case TYPE.PARTYIN:	//セリフ２種
			animeKey = string.Format( "PARTYIN{0:00}", Random.Range( 0 , 2 ) );
			break;
		case TYPE.FEVER_NOW:	//セリフ２種
			animeKey = string.Format( "FVNOW{0:00}", Random.Range( 0 , 2 ) );
			break;
		case TYPE.FEVER_END:	//セリフ３種
			animeKey = string.Format( "FVEND{0:00}", Random.Range( 0 , 3 ) );
			break;
		case TYPE.DAMAGE:	//セリフ4種
			animeKey = string.Format( "DMG{0:00}", Random.Range( 0 , 4 ) );
			break;
		case TYPE.LEADER_SELECT_END:	//セリフ1種
			animeKey = string.Format( "LDDECIDE{0:00}", Random.Range( 0 , 1 ) );
			break;
		case TYPE.TIME_GET:	//セリフ1種
			animeKey = string.Format( "TIMEPLUS{0:00}", Random.Range( 0 , 1 ) );
			break;
		}
		sprAnime.Play( animeKey );
		
		//表示オン
		timeCounter = 1.5f;
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
	}
}
