/*
 * An undamageable guard frame fixed at z -2 that has no movement of its own. When it dies it plays
 * the boss-destroy sound once, then runs the base death and death-effect handling.
 */
using UnityEngine;

public class GameBossGuardFrame : GameEnemyChildObjectBase {

    [SerializeField]
    public byte mGroupNo;

    protected override void ObjInit() {
        base.ObjInit();
        currentPos.z = -2f;
        isVisible = true;
        isNoDamage = true;
        mEnemyType = EnemyType.FRAME;
    }

    protected override void ObjMovement() {
    }

    /// <summary>
    /// ・[死.
    /// </summary>
    protected override void ObjDie() {
        GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
        base.ObjDie();
    }

    /// <summary>
    /// 爆発エフェクト
    /// </summary>
    protected override void ObjDieEffect() {
        base.ObjDieEffect();
    }

}
