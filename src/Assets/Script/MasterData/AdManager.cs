/// <summary>
/// 画面ごとの広告の窓口　AdMobManagerに登録してある広告を表示する
/// </summary>
public static class AdManager
{
    /// <summary>
    /// バナー広告を出す画面
    /// </summary>
    public enum BannerType
    {
        Game,//リザルト画面
        Stamina//行動力ダイアログ（メニュー）
    }

    /// <summary>
    /// 壁広告（おすすめアプリ）
    /// </summary>
    public enum WallType
    {
        Recommend
    }

    /// <summary>
    /// 壁広告の初期化　メニュー開始時
    /// </summary>
    public static void InitWall(WallType type)
    {
        if (AdMobManager.Instance == null)
        {
            return;
        }
        AdMobManager.Instance.InitializeInterstitial(AdMobManager.AdMobData.Target.wall);
    }

    /// <summary>
    /// 壁広告を表示する
    /// </summary>
    /// <param name="countctl">true:表示回数のカウント管理をする false:必ず表示する</param>
    public static void ShowWall(WallType type, bool countctl)
    {
        if (AdMobManager.Instance == null)
        {
            return;
        }
        AdMobManager.Instance.SetTarget(AdMobManager.AdMobData.Target.wall);
        AdMobManager.Instance.Request(null, null, null, null, countctl);
    }

    public static void ShowBanner(BannerType type)
    {
        if (AdMobManager.Instance == null)
        {
            return;
        }
        AdMobManager.Instance.SetTarget(BannerTarget(type));
        AdMobManager.Instance.Request(null, null, null, null, false);
        AdMobManager.Instance.AdShow();
    }

    public static void HideBanner(BannerType type)
    {
        if (AdMobManager.Instance == null)
        {
            return;
        }
        AdMobManager.Instance.AdHide();
    }

    public static void AdDestroy()
    {
        if (AdMobManager.Instance == null)
        {
            return;
        }
        AdMobManager.Instance.AdDestroy();
    }

    static AdMobManager.AdMobData.Target BannerTarget(BannerType type)
    {
        return type == BannerType.Game ? AdMobManager.AdMobData.Target.result : AdMobManager.AdMobData.Target.menu;
    }
}
