using UnityEngine;

/// <summary>
/// 実績 (端末のゲームサービス、Social経由)
/// サインインしている間だけ、条件を満たした実績を解除する
/// </summary>
public static class AchievementManager
{
    private static bool signIn = false;     // サインイン済み(サインアウトするまで)
    private static bool nowSignIn = false;  // サインイン処理中
    private static MasterAchievement master;

    /// <summary>
    /// 実績が使えるか(サインインしているか)
    /// </summary>
    public static bool IsActive()
    {
        return signIn && Social.localUser.authenticated;
    }

    /// <summary>
    /// サインイン処理中か
    /// </summary>
    public static bool IsNowSignIn()
    {
        return nowSignIn;
    }

    public static void SignIn()
    {
        if (nowSignIn || IsActive())
        {
            return;
        }
        nowSignIn = true;
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("AchievementManager SignIn : " + (success ? "success" : "failed"));
            signIn = success;
            nowSignIn = false;
        });
    }

    public static void SingOut()
    {
        signIn = false;
    }

    public static void ShowAchievements()
    {
        if (!IsActive())
        {
            return;
        }
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// 条件を満たした実績を解除する　サインインしていなければ何もしない
    /// </summary>
    /// <param name="condition">条件</param>
    /// <param name="value">指定条件はその値、それ以外は達成した数</param>
    public static void UnlockAchievement(MasterAchievement.CLEAR_CONDITION condition, int value)
    {
        if (!IsActive())
        {
            return;
        }

        if (master == null)
        {
            master = Resources.Load<MasterAchievement>("MasterData/MasterAchievement");
        }

        foreach (MasterAchievement.Detail detail in master.details)
        {
            if (detail.condition != condition || !IsCleared(detail, value))
            {
                continue;
            }
            string id = Global.Instance.IsAppPass ? detail.id_apppass : detail.id;
            Social.ReportProgress(id, 100.0, (bool success) =>
            {
                Debug.Log("AchievementManager Unlock " + id + " : " + (success ? "success" : "failed"));
            });
        }
    }

    private static bool IsCleared(MasterAchievement.Detail detail, int value)
    {
        switch (detail.condition)
        {
            case MasterAchievement.CLEAR_CONDITION.DIFFICULTY:
            case MasterAchievement.CLEAR_CONDITION.STAGE:
            case MasterAchievement.CLEAR_CONDITION.SET_LEADER:
                return value == detail.value;
            default:
                return value >= detail.value;
        }
    }
}
