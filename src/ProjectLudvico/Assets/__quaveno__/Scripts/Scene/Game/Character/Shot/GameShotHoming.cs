/*
 * Steers a shot toward one enemy picked when it is fired. OnInit resets state and scans the
 * children of the "Enemy" transform under transField for the nearest live enemy of an accepted
 * type. That enemy must lie inside the field horizontally and between the player's height and the
 * top of the field. OnMove turns currentAngle toward that target by at most homingAngle degrees
 * per second and moves currentPos along the resulting heading. Once the shot leaves the field,
 * IsHomingEndFlag latches and the base class moves it for the rest of its life.
 */
using UnityEngine;

/// <summary>
/// ホーミングロジック
/// </summary>
public class GameShotHoming : GameShotBase
{

    /// <summary>
    /// デフォルトのホーミング速度
    /// </summary>
    protected const float DEFAULT_HOMING_ANGLE_SEC = 360.0f;

    /// <summary>
    /// ホーミングターゲットオブジェクト
    /// </summary>
    protected GameEnemyBase target;

    /// <summary>
    /// ホーミング時間カウンタ
    /// </summary>
    protected float homingCounter;

    /// <summary>
    /// 回転カウンタ
    /// </summary>
    protected float currentAngle;

    /// <summary>
    /// ホーミング終了フラグ
    /// </summary>
    protected bool IsHomingEndFlag;

    /// <summary>
    /// ホーミング速度
    /// </summary>
    [SerializeField]
    public float homingAngle = DEFAULT_HOMING_ANGLE_SEC;

    //*********************************************************************
    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        target = null;
        IsHomingEndFlag = false;

        base.OnInit();

        Transform enemyCntrans = this.transField.FindChild("Enemy");
        if (enemyCntrans != null)
        {
            GameEnemyBase[] enemys = enemyCntrans.GetComponentsInChildren<GameEnemyBase>();
            // Start value for the search, so an enemy farther than 60000 units is never picked.
            float nearlestDist = 60000.0f;
            GameEnemyBase nearlestEnemy = null;
            foreach (var enemy in enemys)
            {
                if (enemy.isInitialize == false || enemy.isOriginal || enemy.isDestroy)
                {
                    continue;
                }
                // Only ZAKO, BOSS_METEO, CORE and BARRIER enemies may become targets; every other
                // type is skipped.
                switch (enemy.mEnemyType)
                {
                    case GameEnemyBase.EnemyType.ZAKO:
                        break;
                    case GameEnemyBase.EnemyType.BOSS_METEO:
                        break;
                    case GameEnemyBase.EnemyType.CORE:
                        break;
                    case GameEnemyBase.EnemyType.BARRIER:
                        break;
                    default:
                        continue;
                }

                Vector3 enemyPos = enemy.transform.position;
                if (enemyPos.x < 0.0f || enemyPos.x > GameDefine.GAME_FILED_SCREEN_WIDTH)
                {
                    continue;
                }
                // Enemies below the player's height are skipped, as are those above the top of the
                // field.
                if (enemyPos.y < GameMainController.GetInstance().player.transform.position.y || 
                    enemyPos.y > GameDefine.GAME_FILED_SCREEN_HEIGHT)
                {
                    continue;
                }
                float dist = Vector3.Distance(currentPos, enemyPos);
                if (dist < nearlestDist)
                {
                    nearlestDist = dist;
                    nearlestEnemy = enemy;
                }
            }
            // With no candidate the target stays null and OnMove flies straight along dir.
            if (nearlestEnemy != null)
            {
                target = nearlestEnemy;
            }
        }
        currentAngle = originalAngleZ;
    }

    /// <summary>
    /// 移動処理
    /// </summary>
    protected override void OnMove()
    {
        Vector3 currentpos = this.transform.position;
        // Leaving the field sets the flag for good; only the next OnInit clears it.
        if (currentpos.x < 0 || currentpos.x > GameDefine.GAME_FILED_SCREEN_WIDTH ||
            currentpos.y < 0 || currentpos.y > GameDefine.GAME_FILED_SCREEN_HEIGHT)
        {
            IsHomingEndFlag = true;
        }

        if (IsHomingEndFlag)
        {
            base.OnMove();
            return;
        }

        // Homing runs only on frames where homingCounter has come down to zero, and the counter is
        // left at zero afterwards.
        homingCounter -= Time.deltaTime;
        if (homingCounter <= 0)
        {
            homingCounter = 0.0f;
        }
        if ((homingCounter <= 0.0f) && (target != null && !target.isDestroy))
        {
            var tergetPos = (Vector2)target.transform.position;
            var paPos = (Vector2)transform.position;
            var offsetPos = tergetPos - paPos;

            // Turn limit for this frame, e.g. 360 degrees per second at 1/60 s gives 6 degrees.
            float rot = homingAngle * Time.deltaTime;

            var aParam = Mathf.Atan2(offsetPos.y, offsetPos.x);
            // Atan2 measures from +X while the heading is transform.up (+Y), so 90 is subtracted;
            // the result lies in (-270, 90].
            var angle = (aParam * 180.0f / Mathf.PI) - 90;

            var inRad = currentAngle;
            // Angles below -180 get 360 added, e.g. -250 becomes 110.
            if (Mathf.Abs(angle) >= 90.0f && angle < -180.0f)
            {
                angle += DEFAULT_HOMING_ANGLE_SEC;
            }

            // DeltaAngle gives the shortest signed difference, so the goal becomes the copy of the
            // target angle nearest currentAngle; e.g. current 350 and target 10 give a goal of
            // 370, a 20 degree turn instead of 340.
            angle = inRad + Mathf.DeltaAngle(inRad, angle);
            // Steps toward the goal by rot and clamps so the turn never overshoots.
            if (inRad != angle)
            {
                if (inRad < angle)
                {
                    inRad += rot;
                    if (inRad > angle)
                    {
                        inRad = angle;
                    }
                }
                else
                {
                    inRad -= rot;
                    if (inRad < angle)
                    {
                        inRad = angle;
                    }
                }
            }

            currentAngle = inRad;

            transform.rotation = Quaternion.Euler(0f, 0f, currentAngle);

            // The new heading drives the move below and is kept on later frames if the target is
            // gone.
            dir = transform.up;
            homingCounter = 0.0f;
        }

        // Distance this frame is moveSpeedSec units per second times the frame time.
        float sec = 1.0f;
        sec = moveSpeedSec * Time.deltaTime;

        // 移動
        currentPos.x = currentPos.x + dir.x * sec;
        currentPos.y = currentPos.y + dir.y * sec;
    }	
}
