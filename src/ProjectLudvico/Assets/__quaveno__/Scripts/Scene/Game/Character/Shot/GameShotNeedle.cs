using UnityEngine;

/// <summary>
/// くるくる
/// </summary>
public class GameShotNeedle : GameShotBase
{

    /// <summary>
    /// 針回転速度（360度）
    /// </summary>
    protected const float DISP_ROT_SPEED = 2400.0f;

    /// <summary>
    /// 表示角
    /// </summary>
    protected float dispAngle;

    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        this.dispAngle = 0.0f;
    }

    /// <summary>
    /// 移動処理
    /// </summary>
    protected override void OnMove()
    {
        // 針の向きは無視
        this.dispAngle  += DISP_ROT_SPEED * Time.deltaTime;
        // Spins only around Y, so the travel direction in dir is left untouched; 2400 deg/s is
        // about 6.7 turns per second.
        this.transform.rotation = Quaternion.Euler(0f, dispAngle, 0f);

        base.OnMove();
    }

}
