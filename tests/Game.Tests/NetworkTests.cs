using System;
using UnityEngine;
using Xunit;

/// <summary>The game's network layer (NetworkLoginManager, MenuNetworkBase) against the game server stand-in on loopback.</summary>
public class NetworkTests : ServerRun
{
	readonly NetworkLoginManager login;

	public NetworkTests()
	{
		GameHost.Boot();
		login = NetworkLoginManager.Instance;
	}

	/// <summary>Makes a request of NetworkLoginManager and runs frames until a handler answers; returns which.</summary>
	internal static string Call(Action<NetworkHandleHolder<NetworkLoginManager>> request)
	{
		string outcome = null;
		request(new NetworkHandleHolder<NetworkLoginManager>(m => outcome = "Complete", m => outcome = "Error", m => outcome = "Maintenance", m => outcome = "VersionDifferent"));
		Until(() => outcome != null);
		return outcome;
	}

	void EntryAndLogin()
	{
		Assert.Equal("Complete", Call(login.PostEntry));
		Assert.Equal("Complete", Call(login.PostLogin));
	}

	[Fact]
	public void NewUserEntersLogsInAndItsDataAndListsLoadIntoGlobal()
	{
		EntryAndLogin();
		Assert.NotEqual(0u, login.UserId);
		foreach (Action<NetworkHandleHolder<NetworkLoginManager>> request in new Action<NetworkHandleHolder<NetworkLoginManager>>[]
			{ login.GetUserData, login.GetCatList, login.GetStageList, login.GetItemList, login.GetPostData, login.GetDailyMission, login.GetEventList })
			Assert.Equal("Complete", Call(request));

		UserData user = Global.Instance.User;
		Assert.Equal(3000, user.Coin);
		Assert.Equal(5, user.Stamina.Value);
		Assert.True(user.Characters.FindID(1).Unlock);
		Assert.False(user.Characters.FindID(2).Unlock);
		Assert.Equal(MasterData.Instance.CardItems.details.Length, user.CardItems.Details.Count);
		Assert.False(login.DirtyFlags.Has(Network.DirtyFlag.Flag.UserData | Network.DirtyFlag.Flag.CatList | Network.DirtyFlag.Flag.StageList | Network.DirtyFlag.Flag.ItemList));
		Assert.True(login.DirtyFlags.Has(Network.DirtyFlag.Flag.LoginBonus));
	}

	[Fact]
	public void CatUnlockLowersCoinsAndTheUsersDataShowsIt()
	{
		EntryAndLogin();
		var root = new GameObject("Menu");
		new GameObject("Indicator").AddComponent<ConnectingIndicator>().transform.parent = root.transform;
		var chara = new GameObject("CharaSelectNetwork").AddComponent<MenuCharaSelectNetworkManager>();
		chara.transform.parent = root.transform;
		chara.Init();
		string outcome = null;
		chara.ConnectPutCatUnlock(2, m => outcome = "Complete", m => outcome = "Error", m => outcome = "Maintenance", m => outcome = "VersionDifferent");
		Until(() => outcome != null);
		Assert.Equal("Complete", outcome);
		Assert.Equal(2000, chara.ReturnCatCoin);

		Assert.Equal("Complete", Call(login.GetUserData));
		Assert.Equal(2000, Global.Instance.User.Coin);
	}

	[Fact]
	public void MaintenanceAndVersionMismatchAnswersReachTheirHandlers()
	{
		EntryAndLogin();
		GameServerStandIn.MaintenanceBody = "メンテナンス";
		Assert.Equal("Maintenance", Call(login.GetUserData));
		GameServerStandIn.MaintenanceBody = null;
		GameServerStandIn.RequiredVersion = "9.9.9";
		Assert.Equal("VersionDifferent", Call(login.GetUserData));
	}

	[Fact]
	public void ARefusedApiKeyReachesError()
	{
		EntryAndLogin();
		login.ApiKey = "not-the-key";
		Assert.Equal("Error", Call(login.GetUserData));
		Assert.Equal(9800, login.RequestStatus);
	}

	[Fact]
	public void AnExpiredApiKeyIsRenewedByALoginAndTheCallRetried()
	{
		EntryAndLogin();
		login.ApiKey = "expired";
		Assert.Equal("Complete", Call(login.GetPostData));
		Assert.NotEqual("expired", login.ApiKey);
	}

	[Fact]
	public void UserDataImportFiresItsChangeEventsAndTimesStaminaRecoveryAndTheShopListLoads()
	{
		EntryAndLogin();
		string outcome = null;
		new GameObject("PlayStart").AddComponent<MenuNetworkPutPlayStart>().PutPlayStart(1, 1, 1, new MasterCardItem.TYPE[0], m => outcome = "Complete", m => outcome = "Error");
		Until(() => outcome == "Complete");

		UserData user = Global.Instance.User;
		var changes = new System.Collections.Generic.List<string>();
		user.EventCoinChangeValueHandler += v => changes.Add("coin " + v);
		user.Stamina.EventChangeValueHandler += v => changes.Add("stamina " + v);
		Assert.Equal("Complete", Call(login.GetUserData));
		Assert.Contains("coin 3000", changes);
		Assert.Contains("stamina 4", changes);
		Assert.InRange(user.Stamina.RecoveryRemainSeconds, 1190, 1200);

		Assert.Equal("Complete", Call(login.GetShopList));
		Assert.Equal(("goldtuna30", 30), (user.Shop.FindGemDataById(1).Sku, user.Shop.FindGemDataById(1).Quantity));
		Assert.Equal(6500, user.Shop.FindCoinDataById(1).Quantity);
	}
}
