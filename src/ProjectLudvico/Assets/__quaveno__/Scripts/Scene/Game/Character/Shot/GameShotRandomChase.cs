/*
 * Moves a shot in a zigzag. After each ANGLE_CHANGE_TIME of movement it turns by a random offset,
 * then pauses for about ANGLE_CHANGE_WAITTIME, skipping base.OnMove while it waits.
 */
using UnityEngine;

/// <summary>
/// ジグザグ
/// </summary>
public class GameShotRandomChase : GameShotBase
{

    /// <summary>
    /// 角度変更時間
    /// </summary>
    protected const float ANGLE_CHANGE_TIME = 0.3f;

    /// <summary>
    /// 角度変更待機時間
    /// </summary>
    protected const float ANGLE_CHANGE_WAITTIME = 0.1f;
 
    /// <summary>
    /// 基本角度
    /// </summary>
    protected float startZ;

    /// <summary>
    /// 現在角度
    /// </summary>
    protected float currentZ;

    /// <summary>
    /// 角度変更時間
    /// </summary>
    protected float changeTime;

    /// <summary>
    /// 角度変更待機時間
    /// </summary>
    protected float wait;


    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();

        startZ = currentZ = originalAngleZ;
        changeTime = ANGLE_CHANGE_TIME / 2.0f;
        wait = 0.0f;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    protected override void OnMove()
    {
        // wait starts at 0, so the first frame also pauses; changeTime does not count down while
        // waiting.
        if (wait >= 0.0f)
        {
            wait -= Time.deltaTime;
            return;
        }

        this.changeTime -= Time.deltaTime;
        if (this.changeTime <= 0.0f)
        {
            // The offset lies between -randomAngle/2 and +randomAngle/2 and adds up on currentZ,
            // e.g. randomAngle 60 turns by up to 30 either way.
            this.currentZ += UnityEngine.Random.Range(0.0f, this.randomAngle) - this.randomAngle * 0.5f;
            this.transform.rotation = Quaternion.Euler(0f, 0f, currentZ);
            this.dir = this.transform.up;
            this.changeTime = ANGLE_CHANGE_TIME;
            this.wait = ANGLE_CHANGE_WAITTIME;
        }
        base.OnMove();
    }
}
