/*
 * Turns a shot's heading at rotAngle degrees per second and moves it along that heading. With
 * endAngle nonzero the turn stops at startAngle + endAngle and is held there; with endAngle zero
 * it turns forever. isRotateDirDisable lets the sprite spin separately by rotateSprAngle without
 * changing the path.
 */
using UnityEngine;

/// <summary>
/// 巻
/// </summary>
public class GameShotWinder : GameShotBase
{
    /// <summary>
    /// 終点回転フラグ
    /// </summary>
    [SerializeField]
    public float endAngle;

    /// <summary>
    /// 向き計測をなくす
    /// </summary>
    [SerializeField]
    public bool isRotateDirDisable;

    /// <summary>
    /// 向き計測がなくなった時に行う回転
    /// </summary>
    [SerializeField]
    public float rotateSprAngle;

    /// <summary>
    /// 基本角度
    /// </summary>
    protected float startAngle;

    /// <summary>
    /// 現在角度
    /// </summary>
    protected float currentAngle;

    /// <summary>
    /// 回転終了フラグ
    /// </summary>
    protected bool isRotEnd;

    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();

        currentAngle = startAngle = this.originalAngleZ;
        this.isRotEnd = false;
    }

    /// <summary>
    /// 移動処理
    /// </summary>
    protected override void OnMove()
    {
        // 現在角度計算（回転+X回転）
        if (this.isRotEnd == false)
        {
            this.currentAngle += this.rotAngle * Time.deltaTime;
            if (this.endAngle != 0.0f)
            {
                // The limit is relative to the start, e.g. start 90, endAngle 180 and rotAngle 360
                // stop at 270 after 0.5 s; the test follows the sign of rotAngle.
                float checkAngle = this.endAngle + this.startAngle;
                // 終了角度に近づいたら
                if ((this.rotAngle > 0.0f && this.currentAngle >= checkAngle) ||
                    (this.rotAngle < 0.0f && this.currentAngle <= checkAngle))
                {
                    this.currentAngle = checkAngle;
                    this.isRotEnd = true;
                }
            }
            this.transform.rotation = Quaternion.Euler(0f, 0f, currentAngle);
        }
        else
        {
            float rot = this.endAngle + this.startAngle;
            this.currentAngle = rot;
            this.transform.rotation = Quaternion.Euler(0f, 0f, currentAngle);
        }

        // 発射座標の取得
        this.dir = this.transform.up;
        float sec = 1.0f;
        sec = moveSpeedSec * Time.deltaTime;

        // 移動
        currentPos.x = currentPos.x + dir.x * sec;
        currentPos.y = currentPos.y + dir.y * sec;


        // 向きを強制変更
        if (this.isRotateDirDisable)
        {
            // The spin is applied after dir is taken, and the rotation is rewritten at the start
            // of each OnMove, so it changes only how the shot looks.
            this.angleZ += this.rotateSprAngle * Time.deltaTime;
            if (this.angleZ >= 360.0f)
            {
                this.angleZ -= 360.0f;
            }
            this.transform.rotation = Quaternion.Euler(0f, 0f, this.angleZ);
        }
    }
}
