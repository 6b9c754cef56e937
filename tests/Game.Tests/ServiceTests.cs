using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The platform services (audio, billing, Facebook, ads, KPI, notifications, downloads, achievements) through the game's classes.</summary>
public class ServiceTests : Run
{
	static readonly string Server = GameServerStandIn.Start();

	public ServiceTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", Server);
		GameHost.Boot();
	}

	[Fact]
	public void BgmPlaysIntroThenLoopsAndFollowsTheOptionVolumesWithSe()
	{
		var intro = new AudioClip { length = 0.5f };
		var main = new AudioClip();
		var se = new AudioClip();
		TinyAudio.PlayBGMWithIntro(intro, main, true, true);
		AudioSource bgm = TinyAudio.GetController(TinyAudio.Type.BGM, "BGM").GetComponent<AudioSource>();
		AudioSource seSource = TinyAudio.GetController(TinyAudio.Type.SE, "SE").GetComponent<AudioSource>();
		Engine.RunFrames(40);
		Assert.True(bgm.clip == main && bgm.loop && bgm.isPlaying);

		Global.Instance.Options.EnableBGM = false;   // the option dialog's BGM switch, saved and loaded again
		SaveData.Instance.Save();
		SaveData.Instance.Load();
		TinyAudio.PlaySE(se);
		Assert.Equal((0f, true, 1f), (bgm.volume, bgm.isPlaying, seSource.volume));
		Assert.Contains(se, seSource.OneShots);
	}

	[Fact]
	public void GemPurchaseThroughMitchiriIABEndsAsNotPaidAndKeepsTheGems()
	{
		int gems = Global.Instance.User.Gem;
		MitchiriIAB.Result? failed = null;
		Action<MitchiriIAB.Result> onFailed = r => failed = r;
		MitchiriIAB.purchaseProductFailed += onFailed;
		MitchiriIAB.Instance.PurchaseProduct("gem_100");
		Engine.RunFrames(2);
		MitchiriIAB.purchaseProductFailed -= onFailed;
		Assert.Equal(MitchiriIAB.Result.Failed, failed);
		Assert.Equal(gems, Global.Instance.User.Gem);
		Assert.Empty(Vault.GetRecoveryQueue());
	}

	[Fact]
	public void FacebookLoginReachesTheCallerAsNotLoggedIn()
	{
		bool completed = false, failed = false;
		FacebookController.Instance.FacebookLogin(() => completed = true, () => failed = true);
		Engine.RunFrames(3);
		Assert.True(completed && !failed);
		Assert.False(FB.IsLoggedIn || FacebookController.Instance.facebookLoginStatus);
	}

	[Fact]
	public void AdRequestsGetNoAd()
	{
		Engine.RunFrames(2);
		AdMobManager ads = AdMobManager.Instance;
		Assert.Equal(1, ads.loadCount_);   // the wall's interstitial load was answered
		AdManager.ShowBanner(AdManager.BannerType.Game);
		Assert.Equal(-1, ads.adMobData.Single(d => d.target == AdMobManager.AdMobData.Target.result).AdViewId);
	}

	[Fact]
	public void KpiDialogRecordsAreStoredInSqliteAndRemovedOnceSent()
	{
		NetworkLoginManager login = NetworkLoginManager.Instance;
		bool loggedIn = false;
		login.PostEntry(new NetworkHandleHolder<NetworkLoginManager>(m => login.PostLogin(new NetworkHandleHolder<NetworkLoginManager>(n => loggedIn = true, null, null, null)), null, null, null));
		Assert.True(Engine.RunUntil(() => loggedIn, 3000, 1));

		var database = new SqliteDatabase("aKrh68M96GNv6LxZ");
		KPIHelper.AddDialog("Shop", "Buy", "Home");
		Assert.Single(database.ExecuteQuery("SELECT * FROM brZQBL3FgNqJ").Rows);
		KPIHelper.Send();
		Assert.True(Engine.RunUntil(() => database.ExecuteQuery("SELECT * FROM brZQBL3FgNqJ").Rows.Count == 0, 3000, 1));
	}

	[Fact]
	public void LocalNotificationIsScheduledThroughThisPlatformsClass()
	{
		LocalNotificationService.SetSmallIcon("icon_notify");
		LocalNotificationService.Add(3, "Stamina", "Your stamina is full", 3600);
		TinyLocalNotification.Notification scheduled = TinyLocalNotification.Scheduled[3];
		Assert.Equal(("Stamina", "Your stamina is full", 3600, "icon_notify"), (scheduled.Title, scheduled.Body, scheduled.DelaySeconds, scheduled.SmallIcon));
	}

	[Fact]
	public void TextureAndAssetBundleAreDownloadedAndCached()
	{
		byte[] image = { 0x89, 0x50, 0x4E, 0x47, 1 }, bundle = { 0x55, 0x6E, 0x69, 2 };
		GameServerStandIn.Files["/avatar/1.png"] = image;
		GameServerStandIn.Files["/crisis/assetbundle/title.php"] = bundle;

		TextureCacheManager textures = new GameObject("Cache").AddComponent<TextureCacheManager>();
		textures.TextureLoad("http://graph.example/avatar/1.png");
		AssetBundleLoader.SetServerURL("http://assets.example/crisis/assetbundle/");
		AssetBundleElement loaded = null;
		AssetBundleLoader.Request("title", e => loaded = e);
		Assert.True(Engine.RunUntil(() => loaded != null && textures.SearchByUrl("http://graph.example/avatar/1.png") != null, 600, 1));
		Assert.Equal(image, textures.SearchByUrl("http://graph.example/avatar/1.png").Bytes);
		Assert.True(loaded.isValid);
		Assert.Equal(bundle, AssetBundleLoader.Instance.Get("title").Bytes);
	}

	[Fact]
	public void AchievementUnlockWhileNotSignedInIsKeptOut()
	{
		AchievementManager.SignIn();
		Assert.False(AchievementManager.IsActive() || AchievementManager.IsNowSignIn());
		AchievementManager.UnlockAchievement(MasterAchievement.CLEAR_CONDITION.SCORE, 100000);
		Assert.Empty(Social.ReportedAchievements);
	}
}
