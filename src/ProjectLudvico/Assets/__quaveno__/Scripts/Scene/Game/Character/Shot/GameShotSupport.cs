/*
 * Sets up a support shot's direction and size when it is fired. With touch held and three or more
 * characters, the shot is tilted by the shooter's offsetPos.x. Its size then grows in steps with
 * the player's supporShotPower.
 */
using UnityEngine;

/// <summary>
/// サポートショット
/// </summary>
public class GameShotSupport : GameShotBase
{

    /// <summary>
    /// スケール
    /// </summary>
    protected Vector3 scale;

    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();

        if (this.shooterObject == null)
        {
            return;
        }

        GamePlayer player = GameMainController.GetInstance().player;

        GamePlayerCharaBase parentChara = null;

        // サポート撃ち方
        // 3人以上はキャラのセンターから発射（リーダー基準）
        if (player.isTouch && player.charaCount >= 3)
        {
            parentChara = this.shooterObject.GetComponent<GamePlayerCharaBase>();

            // 左側から角度を変更する
            float maxSupportShotAngle = 45.0f;
            // Tilt scales linearly, e.g. offset 160 gives 22.5 degrees, applied as a negative z
            // rotation.
            float supportShotAngle = maxSupportShotAngle * parentChara.offsetPos.x / 320.0f;

            this.transform.rotation = Quaternion.Euler(0f, 0f, -supportShotAngle);
            this.dir = this.transform.up;
        }


        // ショットサイズ
        this.scale = new Vector3(1.0f, 1.0f, 1.0f);

        // (仕様書追加)
        ulong power = (ulong)player.supporShotPower;
        // Power is capped at 12 and divided by 3, giving steps 0 to 4; e.g. 7 gives step 2 and
        // scale 1.5, and 12 gives step 4 and scale 2.5.
        if (power >= 12)
        {
            power = 12;
        }

        power = power / 3;

        float addscale = 1.0f;

        switch (power)
        {
            case 0:
                addscale = 1.0f;
                break;
            case 1:
                addscale = 1.25f;
                break;
            case 2:
                addscale = 1.5f;
                break;
            case 3:
                addscale = 2.0f;
                break;
            case 4:
                addscale = 2.5f;
                break;
            case 5:
                addscale = 3.0f;
                break;
        }


        this.scale.x = this.scale.y = addscale;

        this.transform.localScale = this.scale;
    }
}
