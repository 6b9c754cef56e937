/*
 * Shows one on-screen caption sprite at a time. StartTelop chooses an animation, an effect type,
 * an optional start delay and a depth, then runs the effect once straight away. Each frame Update
 * calls every effect method, but only the one that matches effectType acts. Each effect drives
 * scale, position and colour from timeCounter and ends by calling EndTelop, which hides and
 * deactivates the object. While the game is paused, only TIME_UP and CHANGE_LEADER keep animating.
 * For STAGE_CLEAR, the two digits of AddTimeNum are shown on the "UpTime" child.
 */
using UnityEngine;

public class GameTelop : MonoBehaviour {

	public enum TYPE {
		NONE	= 0,
		READY,
		TIME_UP,
		STAGE_CLEAR,
		FEVER,
		WARNING,
		CHANGE_LEADER,
		GOTO_UFO,
		BONUS_GET,
	}

	public enum EFFECT_TYPE {
		NONE				= 0,
		RIGHT_IN_LEFT_OUT	= 1,
		BRINK,
		TV,
		POPUP_FADEOUT,
		POPUP_FADEOUT_MOVE_UP,
		POPUP_FADEOUT_MOVE_DOWN,
		POPUP,
		POPUP_BLACKOUT,
	}

	/// <summary>
	/// Length of the blink effect: a 0.5 s fade-in, a 1 s hold and a 0.5 s fade-out.
	/// </summary>
	protected const float	BRINK_TELOP_DISP_TIME	= 2.0f;				//!< 点滅テロップ表示時間

	protected const float	DEFAULT_TELOP_DISP_TIME	= 2.0f;				//!< テロップ表示時間
	protected const float	DEFAULT_TELOP_INOUT_TIME= 0.5f;				//!< テロップイン・アウト時間

	/// <summary>
	/// Working position for the slide and blink effects, set in StartTelop as startVec3 plus a
	/// per-type offset.
	/// </summary>
	protected Vector3	tmpVec3 	= new Vector3( 0.0f, 0.0f, 0.0f ) ;	//!< テロップ座標ワーク
	/// <summary>
	/// Holds the position captured in Start. StartTelop changes only its z.
	/// </summary>
	protected Vector3	startVec3 	= new Vector3( 0.0f, 0.0f, 0.0f ) ;	//!< テロップ座標ワーク

	protected TYPE			type;										//!< テロップ種別
	protected EFFECT_TYPE	effectType;									//!< テロップ種別
	/// <summary>
	/// Written to every child sprite by Effect_Color. The effects change its alpha or brightness.
	/// </summary>
	protected Color			color = Color.clear ;						//!< テロップ色
	protected bool isColorEffectMode ;
	protected byte			warningCounter;

	protected float 		timeCounter;								//!< 内部カウンタ
	/// <summary>
	/// Start delay in seconds. While it runs, the delayed effects keep the renderer hidden and do
	/// not advance timeCounter.
	/// </summary>
	protected float 		waitCounter;								//!< 待ち時間カウンタ

    private GameObject upTimeObj;

	/// <summary>
	/// 終了判定を得る.
	/// </summary>
	/// <value>The isEnd</value>
	public bool isEnd {
		// True when no caption is running: after Start, after EndTelop, or when a fade-out
		// finishes. StartTelop sets it false.
		get;
		protected set ;
	}

    /// <summary>
    /// 加算されたタイムに利用する数値を取得するだけ
    /// </summary>
    public int AddTimeNum { get; set; }


	/// <summary>
	/// 通常処理
	/// </summary>
	private void	Start() {
		// Begins hidden and inactive in logic. Update does nothing until StartTelop sets a type.
		renderer.enabled	= false;
		type				= TYPE.NONE;
		effectType			= EFFECT_TYPE.NONE;
		isEnd				= true ;

		startVec3.x = transform.localPosition.x ;
		startVec3.y = transform.localPosition.y ;
		startVec3.z = transform.localPosition.z ;

        //! タイムアップ表示
        this.upTimeObj = this.transform.Find("UpTime").gameObject;
    }

	/// <summary>
	/// 更新処理
	/// </summary>
	private void	Update() {
		// An idle caption does no work.
		if( GameTelop.TYPE.NONE == type ){
			return ;
		}
		/// ポーズオン or 終了か？
		if( GameMainController.GetInstance().MainGamePause ){
			// During a pause, only the time-up and leader-change captions keep running.
			if(		(type != GameTelop.TYPE.TIME_UP )
				&&	(type != GameTelop.TYPE.CHANGE_LEADER ) ){
				return ;
			}
		}

		// All six effect methods are called, but each returns unless effectType matches it.
		Move_RightInLeftOut();
		Brink_Center() ;
		TV_Effect() ;
		PopUp_FadeOut() ;
		PopUp();
		PopUp_BlackOut();
	}

    /// <summary>
    /// ブラックアウトを呼び出すよ
    /// </summary>
    public void CallBlackOut()
    {
        // Replaces the current effect, for example a POPUP that never ends by itself, with a
        // one-second darkening that ends the caption.
        this.effectType = EFFECT_TYPE.POPUP_BLACKOUT;
        this.timeCounter = 0;
    }

    /// <summary>
    /// ポップアップ（ブラックアウト）
    /// </summary>
    private void PopUp_BlackOut()
    {
        if (this.effectType != EFFECT_TYPE.POPUP_BLACKOUT)
            return;

        ///カウンタアップ
        timeCounter += Time.deltaTime;

        ///色変更
        float bright = 1.0f - timeCounter;
        // Brightness falls from 1 to 0 over one second while alpha stays at 1. At 0.25 s the
        // caption is drawn at 75 % grey.
        if ( bright <= 0.0f ){
            bright = 0.0f;
        }
        this.color.a = 1.0f;
        this.color.r = bright;
        this.color.g = bright;
        this.color.b = bright;

        // 色の設定
        Effect_Color() ;


        // 暗くなっていたら、
        if ( bright <= 0.0f ){
            // Resets the colour to white before ending, so the next caption does not start dark.
            this.color = Color.white;
            EndTelop();
        }
    }

    /// <summary>
    /// ポップアップ
    /// 画面の中心にポップアップと表示
    /// </summary>
    private void PopUp()
    {
        // Same growth as PopUp_FadeOut, but with no fade and no end step. The caption stays at
        // scale 1 until effectType changes.
        if (effectType != GameTelop.EFFECT_TYPE.POPUP)
            return;

        /// 待ち時間カウンタダウン
        if (waitCounter > 0.0f) {
            waitCounter -= Time.deltaTime;

            renderer.enabled = false;
            return;
        }

        // 初期位置
        var pos = new Vector3( 320, 480, startVec3.z) ;
        var scale = new Vector3( 0.0f, 0.0f, 1.0f);
        float scaleParam = 1.0f;

        //! カウンタアップ
        timeCounter += Time.deltaTime;

        //! ポップアップ　0.2秒間
        if( timeCounter < 0.2f ) {
            // The scale grows from 0 to 1.2 over 0.2 s, shrinks back to 1.0 by 0.3 s, then stays
            // at the default of 1. At 0.1 s it is 0.6.
            scaleParam = ( timeCounter / 0.2f ) * 1.2f ;
        }
        //! 基準大きさに戻す 0.1秒間
        else if ( timeCounter < 0.3f ) {
            scaleParam = 1.2f - ( ( timeCounter - 0.2f) / 0.10000001f ) * 0.2f;
        }

        scale.x = scaleParam;
        scale.y = scaleParam;

        // 色の設定
        Effect_Color() ;

        transform.localScale = scale;
        transform.localPosition = pos;

        //! ２秒間表示
        if( timeCounter < DEFAULT_TELOP_DISP_TIME ) {
            renderer.enabled = true;
        }
    }

	/// <summary>
	/// ポップアップ　FADE OUT
	/// </summary>
	private void	PopUp_FadeOut() {
		// Handles three effect types: a plain fade, a fade while rising and a fade while sinking.
		if(		( EFFECT_TYPE.POPUP_FADEOUT != effectType )
			&&	( EFFECT_TYPE.POPUP_FADEOUT_MOVE_UP != effectType )
			&&	( EFFECT_TYPE.POPUP_FADEOUT_MOVE_DOWN != effectType )
			){
			return ;
		}

		/// 待ち時間カウンタダウン
		if( 0.0f < waitCounter ){
			waitCounter -= Time.deltaTime ;

			renderer.enabled	= false ;
			return ;
		}

		// 初期位置
		var	pos		= new Vector3( 320, 480, startVec3.z ) ;	// 座標
		var	scale	= new Vector3( 0.0f, 0.0f, 1.0f ) ;		// 大きさ
		float scaleParam = 1.0f ;

		// カウンタアップ
		timeCounter += Time.deltaTime ;

		//! ポップアップ 0.2秒間
		if( timeCounter < 0.2f ) {
			// At 0.25 s the overshoot is easing back: 1.2 − 0.5 × 0.2 = 1.1.
			scaleParam = ( timeCounter / 0.2f ) * 1.2f ;
		}
		//! 基準大きさに戻す 0.1秒間
		else if ( timeCounter < 0.3f ) {
			scaleParam = 1.2f - ( ( timeCounter - 0.2f) / 0.10000001f ) * 0.2f ;
		}
		//! 1.5秒後から色替え開始（フェードアウト）
		else if( timeCounter < 1.5f ) {
		}
		else if( timeCounter < 2.0f ){

			// フェードアウト
			var	bright	= 1.0f - ( ( timeCounter - 1.5f ) / 0.5f ) ;
			// From 1.5 s to 2.0 s, alpha falls from 1 to 0. At 1.75 s it is 0.5.
			color.a	= bright ;
			color.r	= 1.0f;
			color.g	= 1.0f;
			color.b	= 1.0f;

			/// 上がるか？
			if( EFFECT_TYPE.POPUP_FADEOUT_MOVE_UP == effectType ){
				// Shifts up to 100 units by 2.0 s. At 1.75 s, y is 480 + 50 for the rising fade
				// and 480 − 50 for the sinking one.
				pos.y += ( ( ( timeCounter - 1.5f ) / 0.5f ) * 100.0f ) ;
			}
			/// 下がるか？
			else if( EFFECT_TYPE.POPUP_FADEOUT_MOVE_DOWN == effectType ){
				pos.y -= ( ( ( timeCounter - 1.5f ) / 0.5f ) * 100.0f ) ;
			}
		}
		else {
			// From 2.0 s on, the caption is marked finished. The branch further down then hides
			// the digits and calls EndTelop.
			color.a	= 1.0f ;
			type 	= TYPE.NONE;
			isEnd	= true ;

			renderer.enabled	= false ;
		}

		scale.x = scaleParam;
		scale.y = scaleParam;

		// 色の設定
		Effect_Color() ;

		// 座標設定
		transform.localScale = scale ;
		transform.localPosition = pos;

		//! ２秒間表示
		if( timeCounter < DEFAULT_TELOP_DISP_TIME ) {
			renderer.enabled = true;

			//! ステージクリア時の加算タイム表示
			if( type == GameTelop.TYPE.STAGE_CLEAR ){
                this.ViewUpTimeNum(true);
			}
		}
		else {
            this.SetDisabbleClearTime();
			color.a = 1.0f;
			EndTelop() ;
		}
	}

	/// <summary>
	/// エフェクト（中心TVエフェクト）
	/// </summary>
	private void	TV_Effect() {
		// Opens like an old TV screen, centred on the screen.
		if( effectType != GameTelop.EFFECT_TYPE.TV){
			return ;
		}

		/// 待ち時間カウンタダウン
		if( 0.0f < waitCounter ){
			waitCounter -= Time.deltaTime ;

			renderer.enabled = false;
			return ;
		}

		// 初期位置
		var pos = new Vector3( 320, 480, startVec3.z ) ;
		// Starts as a thin horizontal line, with y at 0.05.
		var scale = new Vector3( 0.0f, 0.05f, 1.0f ) ;
		transform.localPosition = pos ;

		//! カウンタアップ
		timeCounter += Time.deltaTime ;

		//! エフェクト　0.1秒間
		if( timeCounter <= 0.1f ) {
			// The line widens over 0.1 s, holds, then opens in height by 0.3 s. The full image
			// stays until 1.5 s, then collapses in height by 1.6 s.
			scale.x = ( timeCounter / 0.1f ) ;
		}
		//! 基準大きさ 0.2秒間
		else if ( timeCounter <= 0.2f ) {
			scale.x = 1.0f ;
		}
		//! エフェクト　0.1秒間
		else if ( timeCounter <= 0.3f ) {
			scale.x = 1.0f ;
			scale.y = ( ( timeCounter - 0.2f) / 0.10000001f ) ;
		}
		//! 基準大きさ 1.2秒間
		else if ( timeCounter <= 1.5f ) {
			scale.x = 1.0f ;
			scale.y = 1.0f ;
		}
		//! 基準大きさに戻す 0.1秒間
		else if ( timeCounter < 1.6f ) {
			scale.x = 1.0f ;
			scale.y = 1.0f - ( ( timeCounter - 1.5f ) / 0.100000024f );
		}
		//! 基準大きさに戻す 0.1秒間
		else if ( timeCounter <= 1.7f ) {
			// From 1.6 s to 1.8 s the line's height falls back to the starting 0.05. The width is
			// kept at 1 until 1.7 s, then grows from 0 back toward 1 until 1.8 s.
			scale.x = 1.0f ;
		}
		//! エフェクト　0.1秒間
		else if ( timeCounter <= 1.8f ) {
			scale.x = ( ( timeCounter - 1.7f ) / 0.099999905f ) ;
		}

		transform.localScale = scale ;

		//! 終了まで表示
		if( timeCounter < 1.8f ) {
			renderer.enabled = true;
		}
		else {
			// The effect ends at 1.8 s.
			EndTelop() ;
		}
	}

	/// <summary>
	/// エフェクト（中心にブリンク表示）
	/// </summary>
	private void	Brink_Center() {
		if( effectType != GameTelop.EFFECT_TYPE.BRINK ){
			return ;
		}

		// 初期位置
		var	pos 		= new Vector3( 320, 480, startVec3.z ) ;

		// 点滅調整
		float bright = timeCounter * 2.0f ;
		// Alpha is twice the time: it rises to 1 by 0.5 s, holds until 1.5 s, then 4 − 2t falls to
		// 0 at 2.0 s. At 1.75 s, 4 − 3.5 = 0.5.
		if ( bright > 1.0f ){
			if ( bright < 3.0f ){
				bright = 1.0f;
			}
			else{
				bright = 4.0f - bright ;
			}
		}
		color.a		= bright ;
		color.r		= 1.0f;
		color.g		= 1.0f;
		color.b		= 1.0f;
		Effect_Color() ;

		// Other types are centred. CHANGE_LEADER sits at its start position plus 390 in y.
		if ( type != GameTelop.TYPE.CHANGE_LEADER ){
			transform.localPosition = pos;
		}
		else{
			transform.localPosition = tmpVec3;
		}
		var	scale	= new Vector3( 1.0f, 1.0f, 1.0f ) ;		// 大きさ
		transform.localScale = scale;

		//! カウンタアップ
		if ( type == GameTelop.TYPE.CHANGE_LEADER ){
			timeCounter += Time.deltaTime ;
		}
		else {
			timeCounter += Time.deltaTime ;
		}

		//! 終了まで表示
		if( timeCounter < BRINK_TELOP_DISP_TIME ) {
			renderer.enabled = true;
		}
		else {
			// 色替えたからここでリセット
			timeCounter = 0.0f;
			EndTelop() ;
		}

	}

	/// <summary>
	/// エフェクト（ブリンク表示）
	/// 指定した色へ変更
	/// </summary>
	private void	Effect_Color() {
		// Also tints the "UpTime" digits, because they are child sprites too.
		tk2dSprite[] tk2ds = GetComponentsInChildren< tk2dSprite >() ;
		foreach( tk2dSprite tk2d in tk2ds )	{
		    tk2d.color = this.color ;
		}
	}

	/// <summary>
	/// エフェクト　右からイン・左アウト
	/// </summary>
	private void	Move_RightInLeftOut() {
		if( EFFECT_TYPE.RIGHT_IN_LEFT_OUT != effectType ){
			return ;
		}

		///	0.5秒で中央に移動
		if( timeCounter <= DEFAULT_TELOP_INOUT_TIME ){
			// The x position slides from 960 to 320 in 0.5 s, holds, and from 1.5 s moves to −320
			// at 2.0 s. The counter advances after the position is set.
			tmpVec3.x = 960.0f - ( 640.0f * ( timeCounter / 0.5f ) ) ;
		}
		///	1.5秒経過
		else  if( timeCounter >= 1.5f ){
			float	t = (timeCounter - 1.5f);
			tmpVec3.x = 320.0f - ( 640.0f * ( t / 0.5f ) );
		}
		else{
			tmpVec3.x	= 320.0f ;
		}
		transform.localPosition	= tmpVec3 ;

		timeCounter += Time.deltaTime ;
		if( timeCounter >= 2.0f ){
			EndTelop() ;
		}
	}

	/// <summary>
	/// テロップ終了
	/// </summary>
	private void	EndTelop() {
		this.type					= TYPE.NONE;
		isEnd						= true ;
		// Deactivating the object stops Update until StartTelop activates it again.
		renderer.enabled			= false;

		// もういらない
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// テロップ開始
	/// </summary>
    /// <param name="type"></param>
	public void		StartTelop(TYPE type) {
		// スプライトアニメーション取得
		var sprAnim				= GetComponent< tk2dSpriteAnimator >() ;
		// Without a sprite animator nothing starts, and isEnd keeps its old value.
		if ( sprAnim == null){
			return ;
		}

		// 必要
		this.gameObject.SetActive( true );

		// タイプ
		this.type				= type;

		// 初期位置
		renderer.enabled		= true;
		string	animName		= "ready";

		// テロップ色
		this.color = Color.white ;

		// 初期化
		waitCounter	= 0.0f;

		// Offset from startVec3. Only CHANGE_LEADER uses it.
		var x = 0.0f;
		var y = 0.0f;

		switch( this.type ){
		case TYPE.READY:
			animName		= "ready";
			effectType		= EFFECT_TYPE.TV ;
			// READY waits 1 s before its TV effect starts.
			waitCounter		= 1.0f;
			startVec3.z		= 310.0f;
			break;
		case TYPE.TIME_UP:
			animName		= "time_up";
			effectType		= EFFECT_TYPE.POPUP_FADEOUT ;
			startVec3.z		= 310.0f;
			break;
		case TYPE.STAGE_CLEAR:
			animName		= "stage_clear";
			// STAGE_CLEAR appears after a 0.5 s delay.
			waitCounter		= 0.5f;
			effectType		= EFFECT_TYPE.POPUP_FADEOUT_MOVE_UP ;
			startVec3.z		= 310.0f;
			break;
		case TYPE.FEVER:
			animName		= "fever";
			effectType		= EFFECT_TYPE.POPUP_FADEOUT_MOVE_DOWN ;
			startVec3.z		= 310.0f;
			break;
		case TYPE.WARNING:
			animName		= "warning";
			effectType		= EFFECT_TYPE.TV ;
			startVec3.z		= 310.0f;
			break;
		case TYPE.CHANGE_LEADER:
			animName		= "change";
			effectType		= EFFECT_TYPE.BRINK ;
			// Places the caption 390 above its start position and at depth 150. Every other type
			// uses 310.
			y				= 390.0f ;
			startVec3.z		= 150.0f ;
			break;
		case TYPE.GOTO_UFO:
			animName		= "GoToUFO";
			effectType		= EFFECT_TYPE.POPUP ;
			startVec3.z		= 310.0f;
			break;
		case TYPE.BONUS_GET:
			// Uses the fever animation and the same sinking fade as FEVER.
			animName		= "fever";
			effectType		= EFFECT_TYPE.POPUP_FADEOUT_MOVE_DOWN ;
			startVec3.z		= 310.0f;
			break;
		}

		// 色の設定
		Effect_Color() ;

		// 再生
		sprAnim.Play( animName ) ;

		tmpVec3.x				= startVec3.x + x ;
		tmpVec3.y				= startVec3.y + y ;
		tmpVec3.z				= startVec3.z ;

		isEnd					= false;
		timeCounter				= 0.0f;
		warningCounter			= 0;

		if ( this.type == TYPE.STAGE_CLEAR )
			this.SetViewAddTimeByClear();

		//ここからは共通処理
		Update() ;
	}

    /// <summary>
    /// ゲームクリア用に加算時間を表示させる
    /// </summary>
    private void SetViewAddTimeByClear()
    {
        // Num1 shows the ones digit and Num2 the tens. For example, 37 plays "num7" and "num3", so
        // values 0 to 99 give one animation per digit.
        string numberAnim01 = "num" + this.AddTimeNum % 10;
        string numberAnim02 = "num" + this.AddTimeNum / 10;

        //! 一回表示非表示にしとこ
        this.ViewUpTimeNum(false);

        // The UpTime object is activated here, but its digits stay hidden until PopUp_FadeOut
        // shows them.
        this.upTimeObj.SetActive(true);
        this.upTimeObj.transform.Find("Num1").GetComponent<tk2dSpriteAnimator>().Play(numberAnim01);
        this.upTimeObj.transform.Find("Num2").GetComponent<tk2dSpriteAnimator>().Play(numberAnim02);
    }

    /// <summary>
    /// ゲームクリアの加算タイム数値を表示非表示切り替え
    /// </summary>
    /// <param name="visible"></param>
    private void ViewUpTimeNum(bool visible)
    {
        // The chained assignment sets both digit renderers to the same visibility.
        this.upTimeObj.transform.Find("Num1").renderer.enabled
            = this.upTimeObj.transform.Find("Num2").renderer.enabled = visible;
    }

    /// <summary>
    /// ゲームクリアの加算タイムを非表示にする
    /// </summary>
    private void SetDisabbleClearTime()
    {
        ///! かっこよくない
        this.ViewUpTimeNum(false);
        // Hides the digits and deactivates UpTime, so a later caption of another type does not
        // show them.
        this.upTimeObj.SetActive(false);
    }
}
