/*
 * Swings a shot's heading back and forth around its starting angle while moving it along that
 * heading. Each frame currentAngle moves rotSpeed degrees per second in the current direction. At
 * startAngle ± revRot it is clamped and the direction reverses. Movement is done here by advancing
 * currentPos along dir instead of calling base.OnMove.
 */
using UnityEngine;

/// <summary>
/// 波
/// </summary>
public class GameShotWave : GameShotBase
{

    /// <summary>
    /// 回転種類
    /// </summary>
    public enum ROT_TYPE
    {
        RIGHT,  // 右
        LEFT    // 左
    }
    
    /// <summary>
    /// 変化左右演出種別
    /// </summary>
    [SerializeField]
    public ROT_TYPE rotType;

    /// <summary>
    /// 回転速度
    /// </summary>
    [SerializeField]
    public float rotSpeed = 60.0f / 0.25f;

    /// <summary>
    /// 折り返し回転速度
    /// </summary>
    [SerializeField]
    public float revRot = 60.0f;

    /// <summary>
    /// 基本角度
    /// </summary>
    protected float startAngle;

    /// <summary>
    /// 現在角度
    /// </summary>
    protected float currentAngle;

    /// <summary>
    /// （数値は変わらないけど）現在角度種別
    /// </summary>
    protected ROT_TYPE currentRotType;

    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();

        currentAngle = startAngle = this.originalAngleZ;
        this.currentRotType = this.rotType;
    }

    /// <summary>
    /// 移動処理
    /// </summary>
    protected override void OnMove()
    {
        if (this.isUnuse)
        {
            return;
        }

        bool turnFlag = false;

        if (this.currentRotType == ROT_TYPE.RIGHT)
        {
            // RIGHT lowers the z angle and LEFT raises it.
            this.currentAngle -= rotSpeed * Time.deltaTime;
            if ((this.startAngle - revRot) > this.currentAngle)
            {
                this.currentAngle = (this.startAngle - revRot);
                turnFlag = true;
            }
        }
        else
        {
            this.currentAngle += rotSpeed * Time.deltaTime;
            if((this.startAngle + revRot) < this.currentAngle)
            {
                this.currentAngle = (this.startAngle + revRot);
                turnFlag = true;
            }
        }

        // 反転したので、逆方向に移動
        if (turnFlag == true)
        {
            // With the defaults, 240 degrees per second and revRot 60, the first swing from the
            // start takes 0.25 s and each full swing between the limits takes 0.5 s.
            if (this.currentRotType == ROT_TYPE.RIGHT)
            {
                this.currentRotType = ROT_TYPE.LEFT;
            }
            else
            {
                this.currentRotType = ROT_TYPE.RIGHT;
            }
        }

        this.transform.rotation = Quaternion.Euler(0f, 0f, currentAngle);

        // The heading follows the swung rotation, so the path curves rather than the sprite alone
        // turning.
        this.dir = this.transform.up;

        float sec = 1.0f;
        sec = moveSpeedSec * Time.deltaTime;

        // 移動
        currentPos.x = currentPos.x + dir.x * sec;
        currentPos.y = currentPos.y + dir.y * sec;
    }

}
