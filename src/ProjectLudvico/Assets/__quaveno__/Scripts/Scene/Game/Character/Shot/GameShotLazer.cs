/*
 * Draws a beam that grows out from a player character, sweeps through an angle and fades out at
 * the end of its life. OnInit caches the shooter, sprite size, optional clipped sprite and
 * HitEffect child, then runs _Update once. OnUpdate runs _Update each frame, then applies the
 * computed currentScale and hit effect placement to the transform. _Update handles the fade-in
 * during the first SHOT_START_TIME seconds, the fade-out in the last SHOT_END_TIME seconds, the
 * sweep between them, the firing point and the growth of currentDist toward nextDist. OnThroughHit
 * shortens nextDist to the nearest enemy touched, and a 0.1 s hit delay in _Update restores full
 * field height.
 */
using UnityEngine;


/// <summary>
/// レーザー
/// </summary>
public class GameShotLazer : GameShotBase
{
    /// <summary>
    /// ショット開始演出時間
    /// </summary>
    protected const float SHOT_START_TIME = 0.15f;

    /// <summary>
    /// ショット終了演出時間
    /// </summary>
    protected const float SHOT_END_TIME = 0.15f;


    /// <summary>
    /// 発射角度加算数値（中心基準）
    /// </summary>
    [SerializeField]
    public float sweepAngle;

    /// <summary>
    /// 終了時拡大演出無効フラグ
    /// </summary>
    [SerializeField]
    public bool isEndScaleAnimeDisable;

    /// <summary>
    /// ターゲット終了時座標に移動フラグ
    /// </summary>
    [SerializeField]
    public bool isEndMove;

    /// <summary>
    /// 親プレイヤー
    /// </summary>
    protected GamePlayer player;

    /// <summary>
    /// 親キャラ
    /// </summary>
    protected GamePlayerCharaBase parentPlayerChara;

    /// <summary>
    /// 現在距離
    /// </summary>
    protected float currentDist;

    /// <summary>
    /// 次の距離
    /// </summary>
    protected float nextDist;

    /// <summary>
    /// 現在スケール
    /// </summary>
    protected Vector3 currentScale;

    /// <summary>
    /// 前回のキャラの位置
    /// </summary>
    protected Vector3 lastCharaPos;

    /// <summary>
    /// ショット開始フェードインフラグ
    /// </summary>
    protected bool isShotStart;

    /// <summary>
    /// ショット終了フラグ
    /// </summary>
    protected bool isShotEnd;

    /// <summary>
    /// ショット終了カウンタ
    /// </summary>
    protected float shotEndCounter;

    /// <summary>
    /// ヒットディレイ
    /// </summary>
    protected float hitDelay;

    /// <summary>
    /// ヒットSEディレイ
    /// </summary>
    protected float hitSeDelay;
    
    /// <summary>
    /// レーザー発射開始角度
    /// </summary>
    protected float startAngle;

    /// <summary>
    /// 初期ビームスケール
    /// </summary>
    protected float startScaleX;

    /// <summary>
    /// 移動カウンタ
    /// </summary>
    protected float counter;

    /// <summary>
    /// ベース色
    /// </summary>
    protected Color basecolor;

    /// <summary>
    /// 大きさ
    /// </summary>
    protected float sprSizeX;
    protected float sprSizeY;

    /// <summary>
    /// クリップスプライト
    /// </summary>
    protected tk2dClippedSprite clippedSpr;

    /// <summary>
    /// クリップ矩形
    /// </summary>
    protected Rect clipRect;

    /// <summary>
    /// ヒットエフェクト
    /// </summary>
    protected Transform hitEffect;

    /// <summary>
    /// ヒットエフェクト座標
    /// </summary>
    protected Vector3 hitEffectPos;

    /// <summary>
    /// ヒットエフェクトスケール
    /// </summary>
    protected Vector3 hitEffectScale;



    /// <summary>
    /// 弾速度
    /// </summary>
    [SerializeField]
    public float lazerSpeed = 1600.0f;

    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        this.shotType = GameShotBase.SHOT_TYPE.LAZER;
        // Without a shooter the shot keeps only the base setup and shotType; the rest of this
        // method, which reads parentPlayerChara, is skipped.
        if (this.shooterObject == null)
        {
            return;
        }

        GameMainController main = GameMainController.GetInstance();
        this.player = main != null ? main.player : null;
        this.parentPlayerChara = this.shooterObject.GetComponent<GamePlayerCharaBase>();

        this.transform.position = this.parentPlayerChara.transform.position;
        // currentPos starts at zero and is set from the character position by the _Update call at
        // the end of this method.
        this.currentPos = UnityEngine.Vector3.zero;
        this.currentScale = this.transform.localScale;
        this.startScaleX = this.currentScale.x;
        this.currentDist = 0.0f;
        // The beam may extend at most the field height until a hit shortens nextDist.
        this.nextDist = GameFieldObjBase.GAME_FIELD_SCREEN_HEIGHT;
        this.hitDelay = 0.0f;
        this.hitSeDelay = 0.0f;
        // The sweep in _Update is measured from this angle.
        this.startAngle = this.transform.localEulerAngles.z;
        this.isShotStart = false;
        this.isShotEnd = false;
        this.shotEndCounter = 0.0f;

        // クリップ情報格納
        this.clippedSpr = this.GetComponent<tk2dClippedSprite>();
        if (clippedSpr != null)
        {
            // Full clip area; _Update later cuts its height to the share of the beam that has
            // grown out.
            this.clipRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        }

        // 大きさ取得
        tk2dBaseSprite sprite = this.GetComponent<tk2dBaseSprite>();
        this.basecolor = sprite.color;
        this.sprSizeX = sprite.GetBounds().size.x;
        this.sprSizeY = sprite.GetBounds().size.y;
        if (clippedSpr != null)
        {
            // For the clipped sprite the base width is multiplied by the same factor that
            // stretches the sprite to field height in _Update, keeping its proportions; e.g. a
            // 64-unit-tall sprite on a 960-unit field multiplies it by 15.
            this.startScaleX = GameFieldObjBase.GAME_FIELD_SCREEN_HEIGHT / this.sprSizeY * this.startScaleX;
        }
        this.transform.localScale = this.currentScale;

        // ヒットエフェクト情報格納
        this.hitEffect = transform.Find("HitEffect");
        if (this.hitEffect != null)
        {
            this.hitEffect.gameObject.SetActive(true);
            this.hitEffectPos = UnityEngine.Vector3.zero;
            // Placed one unit in front of the beam in z; OnUpdate later sets the local z to -1
            // each frame.
            this.hitEffectPos.z = transform.position.z - 1;
            this.hitEffectScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
        }

        // Runs one step now so the first frame shown already has a firing point, direction and
        // scale.
        this._Update();
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
        this._Update();
        this.transform.localScale = this.currentScale;

        if (this.hitEffect != null)
        {
            // The y scale is the inverse of the beam's stretch so the effect keeps its own height,
            // while x follows the beam width.
            this.hitEffectScale.x = this.currentScale.x * 1.75f;
            this.hitEffectScale.y = 1.0f / this.currentScale.y;
            this.hitEffect.localScale = this.hitEffectScale;

            // Places the effect along dir at half of currentDist plus 24.
            this.hitEffectPos.x = this.dir.x * ((this.currentDist + 24) * 0.5f);
            this.hitEffectPos.y = this.dir.y * ((this.currentDist + 24) * 0.5f);
            this.hitEffectPos.z = -1.0f;
            this.hitEffect.localPosition = this.hitEffectPos;
        }

        base.OnUpdate();
    }

    /// <summary>
    /// 更新（内側）
    /// </summary>
    protected void _Update()
    {
        // フェードイン制御
        if (this.lifeCounter > 0.0f && this.lifeCounter > (this.lifeTime - SHOT_END_TIME))
        {
            // Enters the fade-out during the last SHOT_END_TIME of the lifetime, e.g. after 0.85 s
            // when lifeTime is 1.0; once set it stays set.
            this.isShotEnd = true;
        }

        if (!this.isShotEnd && this.lifeCounter <= SHOT_START_TIME)
        {
            // ビームサイズ変更（拡大）
            if (this.clippedSpr == null)
            {
                // Non-clipped beams grow in width and alpha linearly over SHOT_START_TIME, e.g.
                // half width and alpha 0.5 at 0.075 s; a clipped beam takes its full width at
                // once.
                this.currentScale.x = this.startScaleX * this.lifeCounter / SHOT_START_TIME;
                this.basecolor.a = 1.0f * (this.lifeCounter / SHOT_START_TIME);
                this.GetComponent<tk2dBaseSprite>().color = this.basecolor;
            }
            else
            {
                this.currentScale.x = this.startScaleX;
            }
        }
        else
        {
            // Sets full width and alpha once, on the first frame after the fade-in; isShotStart
            // keeps it from repeating.
            if (this.isShotStart == false)
            {
                this.currentScale.x = this.startScaleX;
                this.basecolor.a = 1.0f;
                this.GetComponent<tk2dBaseSprite>().color = this.basecolor;
                this.isShotStart = true;
            }
        }

        // フェードアウト制御
        if (this.isShotEnd)
        {
            this.shotEndCounter += Time.deltaTime;
            if (this.shotEndCounter >= SHOT_END_TIME)
            {
                // Returns the shot and stops here, so no further position or size is computed for
                // it.
                this.Unuse();
                return;
            }
            this.basecolor.a = 1.0f - (this.shotEndCounter / SHOT_END_TIME);
            this.GetComponent<tk2dBaseSprite>().color = this.basecolor;
            if (this.isEndScaleAnimeDisable == false)
            {
                // Width shrinks linearly to zero over SHOT_END_TIME unless isEndScaleAnimeDisable
                // is set.
                this.currentScale.x = this.startScaleX - this.startScaleX * this.shotEndCounter / SHOT_END_TIME;
            }
            if (this.isEndMove)
            {
                // 終了時に座標先に移動
                this.currentPos += this.dir * this.lazerSpeed * Time.deltaTime;
                // During the fade-out the beam origin flies forward at lazerSpeed instead of
                // following the character. nextDist is raised to at least the distance from that
                // moving origin to the point one field height beyond the last firing position.
                float dstSubDist = Vector2.Distance((Vector2)this.lastCharaPos + (Vector2)this.dir * GAME_FIELD_SCREEN_HEIGHT, (Vector2)this.currentPos);
                if (this.nextDist < dstSubDist)
                {
                    this.nextDist = dstSubDist;
                }
            }
        }


        // レーザー発射角度制御
        if (!this.isShotEnd && this.lifeCounter > SHOT_START_TIME)
        {
            // The sweep spans the time between fade-in and fade-out, so the full sweepAngle is
            // reached as the fade-out starts; e.g. lifeTime 1.3 and sweepAngle 60 give startAngle
            // + 30 at lifeCounter 0.65.
            var docTime = this.lifeTime - (SHOT_START_TIME * 2.0f);
            var currentDocTime = this.lifeCounter - SHOT_START_TIME;
            if (currentDocTime >= 0)
            {
                float inRotZ = 0;
                inRotZ = this.startAngle + this.sweepAngle * currentDocTime / docTime;
                this.transform.rotation = Quaternion.Euler(0f, 0f, inRotZ);
            }
        }

        // レーザー発射角度を座標に反映
        this.dir = transform.rotation * Vector3.up;

        // レーザー発射位置取得
        Vector3 currentCharaPos;
        // Without a player object, or in fever, the beam follows its own character; otherwise it
        // follows the leader. A missing character falls back to the last firing position.
        if (this.player == null)
        {
            currentCharaPos = this.parentPlayerChara == null ? this.lastCharaPos : this.parentPlayerChara.transform.position;
        }
        else
        {
            if (this.player.isFever)
            {
                currentCharaPos = this.parentPlayerChara == null ? this.lastCharaPos : this.parentPlayerChara.transform.position;
            }
            else
            {
                currentCharaPos = this.player.leaderPlayerChara == null ? this.lastCharaPos : this.player.leaderPlayerChara.transform.position;
            }
        }

        // 前回のキャラの発射座標を基準に、飛距離を計算
        if (this.currentDist < this.nextDist)
        {
            // Grows by lazerSpeed per second, e.g. 1600 at 1/60 s is about 26.7 units a frame. It
            // snaps to nextDist once that is reached, which also cuts it back at once when a hit
            // shortens nextDist.
            this.currentDist += this.lazerSpeed * Time.deltaTime;
        }
        else
        {
            this.currentDist = this.nextDist;
        }
        // Kept for the next frame, for OnThroughHit's distance and as the fallback when the
        // character is gone.
        this.lastCharaPos = currentCharaPos;

        // 貫通用座標合わせ
        if (this.clippedSpr != null)
        {
            // サイズ制御
            float clipSize = this.currentDist / GameFieldObjBase.GAME_FIELD_SCREEN_HEIGHT;
            // Clip height is only updated while the beam is shorter than the field height.
            if (clipSize < 1.0f)
            {
                this.clipRect.height = clipSize;
                this.clippedSpr.ClipRect = this.clipRect;
            }
            // The clipped sprite is always stretched to full field height, and the clip decides
            // how much of it shows.
            this.currentScale.y = GameFieldObjBase.GAME_FIELD_SCREEN_HEIGHT / this.sprSizeY;

            // While firing, the origin is reattached each frame to the character, 34 units (68 *
            // 0.5) along dir; during the fade-out it is left to the isEndMove motion.
            if (this.isShotEnd == false)
            {
                // 発射座標決定
                this.currentPos = currentCharaPos + this.dir * 68 * 0.5f;
                this.currentPos.z = 0.0f;
            }
        }
        else
        {
            // Non-clipped beams stretch the sprite's y scale so its height equals currentDist.
            float dispScaleY = this.currentDist / this.sprSizeY;
            if (dispScaleY < 0)
            {
                this.currentScale.y = 0.0f;
            }
            else
            {
                this.currentScale.y = dispScaleY;
            }

            if (this.isShotEnd == false)
            {
                // 発射座標決定
                this.currentPos = currentCharaPos + this.dir * 68 * 0.5f;
                this.currentPos.z = 0.0f;
            }
        }

        // ディレイ
        if (GameFieldObjBase.TimeCounterDec(ref this.hitDelay))
        {
            // When TimeCounterDec reports true for hitDelay, the beam may reach full length again
            // and the delay is rearmed for 0.1 s, so a hit has to shorten it again to keep it
            // stopped. The hit effect stays hidden until the next shortening.
            this.nextDist = GameFieldObjBase.GAME_FIELD_SCREEN_HEIGHT;
            this.hitDelay = 0.1f;

            if (this.hitEffect != null)
            {
                if (this.hitEffect.gameObject.activeSelf)
                {
                    this.hitEffect.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 除去
    /// </summary>
    protected override void OnRemove()
    {
    }

    /// <summary>
    /// 敵と接触判定
    /// </summary>
    /// <param name="enemy">敵</param>
    protected override void OnThroughHit(GameEnemyBase enemy)
    {
        // 座標飛距離計算
        if (this.isEndMove)
        {
            // Only with isEndMove does a touch shorten the beam. The distance from the firing
            // point to the enemy replaces nextDist if smaller, so the nearest touched enemy sets
            // the length and shows the hit effect.
            float dstSubDist = Vector2.Distance((Vector2)this.lastCharaPos + (Vector2)this.dir * 68 * 0.5f, enemy.transform.position);
            if (this.nextDist > dstSubDist)
            {
                this.nextDist = dstSubDist;

                if (this.hitEffect != null)
                {
                    if (this.hitEffect.gameObject.activeSelf == false)
                    {
                        this.hitEffect.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    
}
