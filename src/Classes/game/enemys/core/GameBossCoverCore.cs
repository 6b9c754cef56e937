/*
 * Runs a boss core that alternates between a closed, undamageable FRAME state and an open,
 * damageable CORE state on a timer. ObjInit starts it closed. Once mMoveFlag is set, each
 * ObjMovement tick counts mCoverChangeCount down through OnCoverMode or OffCoverMode, which hand
 * off to OpenCover or CloseCover. Both of those flip isCoverMode and refill barrierHp, which
 * BarrierDamage drains. Draining it to zero forces an OpenCover along with a sound and an
 * explosion.
 */
using System;
using UnityEngine;

public class GameBossCoverCore : GameEnemyChildObjectBase {
    [SerializeField]
    GameEnemyBase bossScr;

    [SerializeField]
    public byte mGroupNo;

    public bool isCoverMode{get; protected set;}
    float mCoverChangeCount;

    tk2dSpriteAnimator animPlayer;

    public bool mMoveFlag;

    // カバーチェンジクールタイム.
    [SerializeField]
    public float mCoverChange_CoolTime = 1.0f;

    // カバーチェンジ法亞時間.
    [SerializeField]
    public float mCoverChange_Time = 1.0f;


    /// <summary>
    /// Init this instance.
    /// </summary>
    protected override void ObjInit() {
        base.ObjInit();
        isCoverMode=false;
        isVisible = true;
        animPlayer = GetComponent<tk2dSpriteAnimator>();
        isNoDamage = true;
        isCoverMode = true;
        isBossFlag = true;
        mEnemyType = EnemyType.FRAME;
        // Integer Random.Range excludes its maximum but returns the minimum when both are equal,
        // so the default cool time of 1.0 gives a first wait of exactly 1 second.
        mCoverChangeCount = (float)UnityEngine.Random.Range(1,(int)mCoverChange_CoolTime);
        baseColor = Color.white;
    }

    protected override void ObjMovement() {
        base.ObjMovement();
        // バリアが・aったらコアを展開させる.
        if(mMoveFlag==false) return;

        if(barrierHp<=0) {
            OpenCover();
            GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
            CreateExploadEffect(this.transform.position,5);
        }

        // Both run every tick. When OnCoverMode opens the cover it sets isCoverMode false, so
        // OffCoverMode starts counting down in that same frame.
        OnCoverMode();
        OffCoverMode();
        // ダメージアニメ中はオーバーライドする.
        if(animPlayer.IsPlaying("Damage")&&isNoDamage==true) {
            animPlayer.Play("Close");
        }
    }

	/// <summary>
	/// Raises the cover mode.
	/// </summary>
	void OnCoverMode() {
        // カバーモード中だけ.
        if(isCoverMode==false) return;

        mCoverChangeCount-=Time.deltaTime;
        if(mCoverChangeCount>0) return;

        OpenCover();
    }

	/// <summary>
	/// 倡C
	/// </summary>
	void OpenCover() {
        // The open state lasts mCoverChange_CoolTime seconds, and OffCoverMode counts it down.
        mCoverChangeCount = mCoverChange_CoolTime;

        animPlayer.Play("Open");
        barrierHp = barrierHpMax;
        mEnemyType=EnemyType.CORE;
        isNoDamage = false;
        // isCoverModeをbool反転させる.
        isCoverMode = !isCoverMode;
    }

	/// <summary>
	/// Offs the cover mode.
	/// </summary>
	void OffCoverMode() {
        // カバーモードじ・あったら実行.
        if(isCoverMode==true) return;

        mCoverChangeCount-=Time.deltaTime;
        if(mCoverChangeCount>0) return;

        // カバーモードじ・あったら実行.
        CloseCover();
    }

	/// <summary>
	/// 夨Cバリアを展開
	/// </summary>
	void CloseCover() {
        isNoDamage = true;
        mEnemyType=EnemyType.BARRIER;
        // isCoverModeをbool反転させる.
        isCoverMode = !isCoverMode;
        barrierHp = barrierHpMax;

        // The closed state lasts mCoverChange_Time seconds, and OnCoverMode counts it down.
        mCoverChangeCount = mCoverChange_Time;
        animPlayer.Play("Close");
    }

	/// <summary>
	/// ・[死.
	/// </summary>
	protected override void ObjDie() {
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.BOSS_DESTORY);
        transform.Find("BossDestoryMessage").gameObject.SetActive(true);
        SetVisible(false);
        base.ObjDie();
    }

    protected override void PlayDamageEffect() {
        // The base effect is skipped until BarrierDamage has raised the flag.
        if(isDamageEffect==false) return;

        base.PlayDamageEffect();
    }

    protected override void BarrierDamage(int damage) {
        barrierHp -= damage;
        isDamageEffect = true;
        isDamageColorEffect = true;
    }

    protected override void ObjDieEffect() {
        base.ObjDieEffect();
    }

	/// <summary>
	/// Shields all break.
	/// </summary>
	public void ShieldAllBreak() {
    }

}
