/*
 * A static boss frame piece: visible, undamageable, typed FRAME, with z taken from mPositionOfsZ.
 * Its movement, death and death-effect overrides are empty, so none of the base behavior for them
 * runs.
 */
using UnityEngine;

public class GameBossFrame : GameEnemyChildObjectBase {
    [SerializeField]
    private float mPositionOfsZ;

    protected override void ObjInit() {
        base.ObjInit();
        isVisible = true;
        isNoDamage = true;
        isBossFlag = true;
        mEnemyType = EnemyType.FRAME;
        currentPos.z = mPositionOfsZ;
    }

    protected override void ObjMovement() {
    }

    /// <summary>
    /// ・[死.
    /// </summary>
    protected override void ObjDie() {
    }

    /// <summary>
    /// 爆発エフェクト
    /// </summary>
    protected override void ObjDieEffect() {
    }

}
