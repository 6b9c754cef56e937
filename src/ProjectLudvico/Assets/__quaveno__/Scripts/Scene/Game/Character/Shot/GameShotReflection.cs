/*
 * Bounces a shot off the left and right field edges by flipping dir.x, while spinning the sprite
 * by rotAngle degrees per second apart from its heading.
 */
using UnityEngine;

/// <summary>
/// 跳弾
/// </summary>
public class GameShotReflection : GameShotBase
{
    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        this.angleZ = originalAngleZ;
    }

    /// <summary>
    /// 移動
    /// </summary>
    protected override void OnMove()
    {
        if (this.isUnuse)
        {
            return;
        }

        var currentpos = this.transform.position;

        // Flips only when moving toward the edge it has passed, so a shot already outside does not
        // flip back and forth each frame.
        if (((this.dir.x < 0.0f) && (currentpos.x <= 0f)) ||
            ((this.dir.x > 0.0f) && (currentpos.x >= GameDefine.GAME_FILED_SCREEN_WIDTH)))
        {
            this.dir.x = -this.dir.x;
        }

        this.angleZ += this.rotAngle * Time.deltaTime;
        if (this.angleZ >= 360.0f)
        {
            this.angleZ -= 360.0f;
        }
        this.transform.rotation = Quaternion.Euler(0f, 0f, this.angleZ);


        base.OnMove();
    }

}
