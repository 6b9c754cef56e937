using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu scene's dialogs as a player reaches them (the host's "MainMenu", then the screens' own taps), against the game server stand-in.</summary>
public class MenuDialogTests : Run
{
	static readonly string Server = GameServerStandIn.Start();
	MenuManager menu;

	public MenuDialogTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", Server);
		GameServerStandIn.MaintenanceBody = null;
		GameServerStandIn.RequiredVersion = null;
	}

	static T Find<T>() where T : Component => Engine.Roots().SelectMany(g => g.GetComponentsInChildren<T>(true)).First();

	static void Wait(Func<bool> condition) => Assert.True(Engine.RunUntil(condition, 3000, 1), string.Join("\n", Engine.ScriptExceptions));

	/// <summary>Starts the game as a new user (or the saved one) and goes from the title to the menu scene.</summary>
	void OpenMenu()
	{
		GameHost.Boot();
		Application.LoadLevel("Title");
		Wait(() => Application.loadedLevelName == "MainMenu");
		menu = Find<MenuManager>();
	}

	/// <summary>Taps the close button of each start-up dialog as it opens until the menu shows its home screen.</summary>
	void Home()
	{
		OpenMenu();
		var bonus = Find<MenuLoginBonusDialogManager>();
		bool bonusShown = !Global.Instance.User.LoginData.IsBonusAvailable;
		Wait(() =>
		{
			foreach (MenuBaseDialog d in Engine.Roots().SelectMany(g => g.GetComponentsInChildren<MenuBaseDialog>()).Where(d => d.IsOpen()).ToList())
				if (d is MenuInformationManager info) info.OnClickClose();
				else if (d is MenuLoginBonusTableDialogManager table) { if (bonusShown && bonus.IsClose()) { table.BuildCloseFlag(); table.OnClickCloseButton(); } }
				else { bonusShown |= d == bonus; d.OnClickCloseButton(); }
			return menu.CurrentMenuId == MenuId.Home;
		});
	}

	[Fact]
	public void LoginBonusStampsTheServersDayOnceADay()
	{
		OpenMenu();
		var table = Find<MenuLoginBonusTableDialogManager>();
		var bonus = Find<MenuLoginBonusDialogManager>();
		var info = Find<MenuInformationManager>();
		Wait(() => info.IsOpen());
		info.OnClickClose();
		Wait(() => bonus.IsOpen());
		UserLoginData login = Global.Instance.User.LoginData;
		Assert.Equal("ログインボーナス" + login.DaysCount + "回目！", table.LabelBonusMessage.text);
		Assert.True(table.Stamps[login.DaysCount - 1].activeSelf);
		Assert.Equal(" :  " + login.BonusCount, bonus.CoinCount.text);

		Restart();
		Home();
		Assert.Equal("", Find<MenuLoginBonusTableDialogManager>().LabelBonusMessage.text);
	}

	[Fact]
	public void ShopSellsTheServersCoinsForGemsAndGemsEndUnpaidAtTheStore()
	{
		Home();
		Find<MenuCockpitPanel>().OnClickSubMenuButton();
		Find<MenuSubMenuOpenTypeDialogManager>().OnClickShopButton();
		var shop = Find<MenuShopDialogManager>();
		GameObject coins = null, gems = null;
		Wait(() => (coins = GameObject.Find("nekocoin0")) != null && (gems = GameObject.Find("kinmaguro0")) != null);
		UserShopList.CoinItemData offer = Global.Instance.User.Shop.Details.CoinItemList[0];
		int coin = Global.Instance.User.Coin, gem = Global.Instance.User.Gem;

		shop.OnClickBuyButton(coins);
		var bought = Find<MenuShopBuyManager>();
		Wait(() => bought.IsOpen());
		Assert.Equal(offer.Quantity.ToString(), GameObjectUtil.FindChildObjectComponent<UILabel>(bought.gameObject, "quantity_").text);
		Assert.Equal((coin + offer.Quantity, gem - offer.Price), (Global.Instance.User.Coin, Global.Instance.User.Gem));
		Assert.Equal(Global.Instance.User.Coin.ToString(), Find<MenuStatusBar>().LabelCoin.text);

		bought.OnClickCloseButton();
		Find<MenuSubMenuOpenTypeDialogManager>().Open();
		Find<MenuSubMenuOpenTypeDialogManager>().OnClickShopButton();
		Wait(() => (gems = GameObject.Find("kinmaguro0")) != null);
		shop.OnClickBuyButton(gems);
		var message = Find<MenuDialogMessageBoxHandler>();
		Wait(() => message.GetComponent<MenuBaseDialog>().IsOpen());
		Assert.StartsWith(MasterData.Instance.ErrorMessage.FindMessage(MasterErrorMessage.MessageId.ConnectionError).Text, GameObjectUtil.FindChildObjectComponent<UILabel>(message.gameObject, "LabelMessage").text);
		Assert.Equal(gem - offer.Price, Global.Instance.User.Gem);
	}

	[Fact]
	public void StaminaRecoveryRefillsTheStaminaForTheServersGemPrice()
	{
		Home();
		bool started = false;
		menu.GetComponent<MenuNetworkPutPlayStart>().PutPlayStart(1, 1, 1, new MasterCardItem.TYPE[0], s => started = true, null);
		Wait(() => started);
		Restart();
		Home();
		int stamina = Global.Instance.User.Stamina.Value, gem = Global.Instance.User.Gem;
		Assert.True(stamina < ConstData.STAMINA_RECOVER_MAX);

		var bar = Find<MenuStatusBar>();
		bar.OnClickStaminaButton();
		var staminaDialog = Find<MenuStaminaDialogManager>();
		Assert.Equal(stamina.ToString(), staminaDialog.LabelStaminaNow.text);
		staminaDialog.OnClickButtonRecoveryStamina();
		var recovery = Find<MenuRecoveryStaminaDialogManager>();
		Wait(() => recovery.IsOpen());
		recovery.OnClickButtonYes();
		Wait(() => GameObject.Find("LabelText")?.GetComponent<UILabel>().text == "行動力を回復したにゃ！");
		Assert.Equal((ConstData.STAMINA_RECOVER_MAX, gem - ConstData.STAMINA_RECOVER_GEM_PRICE), (Global.Instance.User.Stamina.Value, Global.Instance.User.Gem));
		Assert.Equal(Global.Instance.User.Stamina.Value.ToString(), bar.LabelStamina.text);
	}

	static UILabel Label(Component holder, string name) => holder.transform.Find(name).GetComponent<UILabel>();

	[Fact]
	public void CampaignCodeSendsItsPresentToTheMailBoxWhereItIsReceivedThenDeleted()
	{
		Home();
		var options = Find<MenuOptionDialogManager>();
		options.Open();
		options.OnClickCampaign();
		var campaigns = Find<MenuCampaignDialogManager>();
		Wait(() => campaigns.IsOpen());
		campaigns.OnClickCampainItem(campaigns.GetComponentInChildren<UIGrid>().transform.GetChild(0).gameObject);
		var input = Find<MenuCampaignInputManager>();
		input.transform.Find("CodeInput").GetComponent<UIInput>().value = "MITCHIRI";
		input.OnCodeChanged();
		input.OnClickSendCode();
		Wait(() => input.transform.Find("DialogOK").GetComponent<MenuBaseDialog>().IsOpen());
		string campaign = Label(input, "CampainName").text;
		int present = int.Parse(Label(input, "PresentNum").text), coin = Global.Instance.User.Coin;

		Find<MenuStatusBar>().OnClickMessageBoxButton();
		var mailBox = Find<MenuMailBoxDialogManager>();
		Wait(() => mailBox.IsOpen());
		Transform list = mailBox.GetComponentInChildren<UIGrid>().transform;
		int mails = list.childCount;
		Assert.Equal(Global.Instance.User.PostCount, mails);
		mailBox.OnClickMailBoxItemOpenButton(list.Cast<Transform>().Single(m => Label(m, "labelSubject").text == campaign).gameObject);
		var view = Find<MenuMailViewManager>();
		Wait(() => view.IsOpen());
		Assert.StartsWith("アイテムを受け取りましたにゃ！\n\n" + campaign, Label(view, "m_messageText").text);
		Assert.Equal(coin + present, Global.Instance.User.Coin);

		view.OnClickButtonDelete();
		Wait(() => mailBox.IsOpen());
		Assert.Equal(mails - 1, list.childCount);
		Assert.DoesNotContain(list.Cast<Transform>(), m => Label(m, "labelSubject").text == campaign);
	}

	[Fact]
	public void HomeRankingsListTheServersFriendsThenTheWorldWithTheUsersOwnRank()
	{
		Home();
		var rankings = Find<MenuRankingManager>();
		MenuRankingItem[] Items(string view) => rankings.transform.Find(view).GetComponentsInChildren<MenuRankingItem>();
		RankingData ranking = Global.Instance.Ranking;
		Wait(() => Items("FriendViewDetail").Length > 0);
		Assert.Equal(ranking.Friend.Count, Items("FriendViewDetail").Length);
		Assert.Equal(NetworkLoginManager.Instance.UserId, Items("FriendViewDetail")[0].UserId);

		rankings.OnClickGlobalRankingButton();
		Wait(() => Items("GlobalViewDetail").Length > 0);
		Assert.Equal(ranking.Global.Count > 10 ? 6 : ranking.Global.Count, Items("GlobalViewDetail").Length);   // a long list wraps six items
		Assert.Equal(ranking.Global.GetRankerDetail(0).Score.ToString(), Items("GlobalViewDetail")[0].labelScore.text);
		Assert.Equal(ranking.Global.MyRank.Rank.ToString(), rankings.transform.Find("fixedProfileItem").GetComponent<MenuRankingItem>().labelRank.text);
	}

	[Fact]
	public void DailyMissionShowsTheServersMissionAndTheTricksListTheMasters()
	{
		Home();
		Assert.Equal(Global.Instance.User.DailyMissionText, Label(Find<MenuHomeManager>(), "labelDailyMission").text);
		var tricks = Find<MenuTrickDialogManager>();
		tricks.Open();
		Wait(() => tricks.IsOpen());
		MenuTrickDetail[] shown = tricks.ScrollViewGrid.GetComponentsInChildren<MenuTrickDetail>();
		MasterTrick.Detail[] master = MasterData.Instance.Trick.Details;
		Assert.Equal(master.Length, shown.Length);
		Assert.Equal(master.Select(t => t.Caption), shown.Select(t => t.LabelCaption.text));
	}

	[Fact]
	public void SubMenuMarksWhatTheServerLeftNewAndLeadsToTheCharacterScreen()
	{
		Home();
		Find<MenuCockpitPanel>().OnClickSubMenuButton();
		var subMenu = Find<MenuSubMenuOpenTypeDialogManager>();
		Wait(() => subMenu.IsOpen());
		Assert.Equal(Global.Instance.User.RescuedNum >= ConstData.TREASURE_COUNT, subMenu.transform.Find("TreasureNewMark").gameObject.activeSelf);
		Assert.Equal(Global.Instance.User.CardCollections.Details.Any(d => d.IsNew), subMenu.transform.Find("CardItemNewMark").gameObject.activeSelf);

		subMenu.OnClickAnterRoomButton();
		Wait(() => menu.CurrentMenuId == MenuId.CharacterSelect);
		Assert.True(subMenu.IsClose());
	}
}
