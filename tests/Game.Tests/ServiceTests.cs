using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The platform services (audio, billing, Facebook, ads, KPI, notifications, downloads, achievements) through the game's classes.</summary>
public class ServiceTests : ServerRun
{

	public ServiceTests()
	{
		GameHost.Boot();
	}

	[Fact]
	public void TitleBgmPlaysIntroThenLoopsAndFollowsTheOptionVolumesWithSe()
	{
		Engine.RunFrames(2);   // the maintenance screen starts its BGM: the intro, then the main part looping
		AudioSource bgm = TinyAudio.GetController(TinyAudio.Type.BGM, "BGM").GetComponent<AudioSource>();
		AudioSource se = TinyAudio.GetController(TinyAudio.Type.SE, "SE").GetComponent<AudioSource>();
		Assert.True(bgm.isPlaying && !bgm.loop);
		Engine.RunFrames(70);
		Assert.True(bgm.isPlaying && bgm.loop);

		Global.Instance.Options.EnableBGM = false;   // the option dialog's BGM switch, saved and loaded again
		SaveData.Instance.Save();
		SaveData.Instance.Load();
		var clip = new AudioClip();
		TinyAudio.PlaySE(clip);
		Assert.Equal((0f, true, 1f), (bgm.volume, bgm.isPlaying, se.volume));
		Assert.Contains(clip, se.OneShots);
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
		Until(() => loggedIn);

		var database = new SqliteDatabase("aKrh68M96GNv6LxZ");
		KPIHelper.AddDialog("Shop", "Buy", "Home");
		Assert.Single(database.ExecuteQuery("SELECT * FROM brZQBL3FgNqJ").Rows);
		KPIHelper.Send();
		Until(() => database.ExecuteQuery("SELECT * FROM brZQBL3FgNqJ").Rows.Count == 0);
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
		const string avatar = "http://graph.example/avatar/1.png";

		TextureCacheManager textures = Global.Instance.CacheTextures;
		textures.TextureLoad(avatar);
		AssetBundleLoader.SetServerURL("http://assets.example/crisis/assetbundle/");
		AssetBundleElement loaded = null;
		AssetBundleLoader.Request("title", e => loaded = e);
		Engine.Frame();
		AssetBundleElement again = null;   // asked again while it loads
		AssetBundleLoader.Request("title", e => again = e);
		Assert.True(Engine.RunUntil(() => loaded != null && again != null && textures.SearchByUrl(avatar) != null, 600, 1));
		Assert.Equal(image, textures.SearchByUrl(avatar).Bytes);
		Assert.True(loaded.isValid && again.isValid);

		GameServerStandIn.Files.Clear();   // from now on only the caches have them
		AssetBundleLoader.Request("title", e => loaded = e);
		Assert.Equal(bundle, loaded.assetBundle.Bytes);
		Assert.Equal(image, textures.SearchByUrl(avatar).Bytes);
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
