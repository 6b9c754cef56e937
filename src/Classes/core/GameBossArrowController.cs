/*
 * Forwards settings and commands to a serialized set of GameTriangleShield objects so they act as
 * one group. CheckShotEnd returns false at the first shield whose shot movement hasn't ended, and
 * true otherwise, including for an empty set. GetKakudo reads only the first shield's angle.
 */
using UnityEngine;

public class GameBossArrowController : MonoBehaviour
{
    [SerializeField]
    private GameTriangleShield[] bossShieldsObjs = new GameTriangleShield[9];


    public void SetSpeed(float speed)
    {
        foreach (GameTriangleShield obj in bossShieldsObjs)
        {
            obj.mObjMoveSpeed = speed;
        }
    }

    public void SetStop(bool flag)
    {
        foreach (GameTriangleShield obj in bossShieldsObjs)
        {
            obj.isStop = flag;
        }
    }

    public void SetRepop(float waitTime, bool autoShot = false)
    {
        foreach (GameTriangleShield obj in bossShieldsObjs)
        {
            obj.SetRePopMove(waitTime, autoShot);
        }
    }

    public void SetRepopWait()
    {
        foreach (GameTriangleShield obj in bossShieldsObjs)
        {
            obj.SetRePopWait();
        }
    }

    public void SetShot()
    {
        foreach (GameTriangleShield obj in bossShieldsObjs)
        {
            obj.SetShot();
        }
    }

    public void SetRepopSpeed(float speed)
    {
        foreach (GameTriangleShield obj in bossShieldsObjs)
        {
            obj.mRepopSpeed = speed;
        }
    }

    public bool CheckShotEnd()
    {
        foreach (GameTriangleShield obj in bossShieldsObjs)
        {
            if (!obj.CheckShieldShotMoveEnd())
            {
                return false;
            }
        }

        return true;
    }

    public float GetKakudo()
    {
       return bossShieldsObjs[0].GetKakudo();
    }

    public void SetKakudo(float kakudo)
    {
        foreach (GameTriangleShield obj in bossShieldsObjs)
        {
            obj.SetKakudo(kakudo);
        }
    }
}
