/*
 * A boss joint core that starts as an undamageable FRAME. ShieldAllBreak switches it into a
 * damageable CORE with its colliders on, and ShieldRepair switches it back. While damage effects
 * play, it tints itself red and forwards the hit to the owning boss through SetDamageEffect. Death
 * plays only a sound, and OnDie is emptied; the destroyed message is shown separately through
 * PlayDesotoryMessage.
 */
using UnityEngine;

public class GameBossJointCore : GameEnemyChildObjectBase {
    [SerializeField]
    GameEnemyBase bossScr;

    tk2dSprite objSpr;

    protected override void ObjInit() {
        base.ObjInit();
        isVisible = true;
        isBossFlag = true;
        currentPos.z=transform.localPosition.z;
        mEnemyType = EnemyType.FRAME;
        isNoDamage = true;
        baseColor = Color.white;
        objSpr = GetComponent<tk2dSprite>();
    }

    protected override void PlayDamageEffect() {
        if(isDamageEffect==false) return;


        // Zeroing green and blue from the white base color gives pure red; the else branch
        // restores the base color.
        if(isDamageColorEffect==true) {
            Color mColor = baseColor;
            mColor.g = 0.0f;
            mColor.b = 0.0f;
            objSpr.color = mColor;
            bossScr.SetDamageEffect();
        } else {
            objSpr.color = baseColor;
        }

        base.PlayDamageEffect();

    }

    /// <summary>
    /// Overwrites hp directly, with no range check.
    /// </summary>
    public void SetJointCoreHp(int hp) {
        this.hp = hp;
    }

    protected override void ObjMovement() {
        base.ObjMovement();
    }

    /// <summary>
    /// ・[死.
    /// </summary>
    protected override void ObjDie() {
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.BOSS_DESTORY);
        base.ObjDie();
    }

    public void PlayDesotoryMessage() {
        transform.Find("BossDestoryMessage").gameObject.SetActive(true);
    }

    /// <summary>
    /// 爆発エフェクト
    /// </summary>
    protected override void ObjDieEffect() {
        base.ObjDieEffect();
    }

	/// <summary>
	/// Shields all break.
	/// </summary>
	public void ShieldAllBreak() {
        isNoDamage = false;
        mEnemyType = EnemyType.CORE;

        // Only the collider types actually present are enabled; the same pattern is used to
        // disable them in ShieldRepair.
        if(gameObject.GetComponent<SphereCollider>()!=null) {
            gameObject.GetComponent<SphereCollider>().enabled=true;
        }
        if(gameObject.GetComponent<BoxCollider>()!=null) {
            gameObject.GetComponent<BoxCollider>().enabled=true;
        }
    }

    public void ShieldRepair() {
        isNoDamage = true;
        mEnemyType = EnemyType.FRAME;

        if(gameObject.GetComponent<SphereCollider>()!=null) {
            gameObject.GetComponent<SphereCollider>().enabled=false;
        }
        if(gameObject.GetComponent<BoxCollider>()!=null) {
            gameObject.GetComponent<BoxCollider>().enabled=false;
        }
    }

    protected override void OnDie() {
    }


}
