using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu scene's dialogs as a player reaches them (the host's "MainMenu", then the screens' own taps), against the game server stand-in.</summary>
public class MenuDialogTests : ServerRun
{
	MenuManager menu;

	static T Find<T>() where T : Component => Engine.Roots().SelectMany(g => g.GetComponentsInChildren<T>(true)).First();

	/// <summary>Starts the game as a new user (or the saved one) and goes from the title to the menu scene.</summary>
	void OpenMenu()
	{
		GameHost.Boot();
		Application.LoadLevel("Title");
		Until(() => Application.loadedLevelName == "MainMenu");
		menu = Find<MenuManager>();
	}

	/// <summary>Taps the close button of each start-up dialog as it opens until the menu shows its home screen.</summary>
	void Home()
	{
		OpenMenu();
		var bonus = Find<MenuLoginBonusDialogManager>();
		bool bonusShown = !Global.Instance.User.LoginData.IsBonusAvailable;
		Until(() =>
		{
			MenuTests.SkipPrologue(menu);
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
		Until(() => { MenuTests.SkipPrologue(menu); return info.IsOpen(); });
		info.OnClickClose();
		Until(() => bonus.IsOpen());
		UserLoginData login = Global.Instance.User.LoginData;
		Assert.Equal("ログインボーナス" + login.DaysCount + "回目！", table.LabelBonusMessage.text);
		Assert.True(table.Stamps[login.DaysCount - 1].activeSelf);
		Assert.Equal(" :  " + login.BonusCount, bonus.CoinCount.text);

		Restart();
		Home();
		Assert.Equal("", Find<MenuLoginBonusTableDialogManager>().LabelBonusMessage.text);
	}

	[Fact]
	public void ShopSellsTheServersCoinsForGemsAndGemsEndUnpaidAtTheStoreUntilItIsPaid()
	{
		Home();
		Find<MenuCockpitPanel>().OnClickSubMenuButton();
		Find<MenuSubMenuOpenTypeDialogManager>().OnClickShopButton();
		var shop = Find<MenuShopDialogManager>();
		GameObject coins = null, gems = null;
		Until(() => (coins = GameObject.Find("nekocoin0")) != null && (gems = GameObject.Find("kinmaguro0")) != null);
		GameObject ReopenedShopsGems()   // the sub menu's shop button again, once the shop's first gem pack shows
		{
			Find<MenuSubMenuOpenTypeDialogManager>().Open();
			Find<MenuSubMenuOpenTypeDialogManager>().OnClickShopButton();
			GameObject shown = null;
			Until(() => (shown = GameObject.Find("kinmaguro0")) != null);
			return shown;
		}
		UserShopList.CoinItemData offer = Global.Instance.User.Shop.Details.CoinItemList[0];
		int coin = Global.Instance.User.Coin, gem = Global.Instance.User.Gem;

		shop.OnClickBuyButton(coins);
		var bought = Find<MenuShopBuyManager>();
		Until(() => bought.IsOpen());
		Assert.Equal(offer.Quantity.ToString(), GameObjectUtil.FindChildObjectComponent<UILabel>(bought.gameObject, "quantity_").text);
		Assert.Equal((coin + offer.Quantity, gem - offer.Price), (Global.Instance.User.Coin, Global.Instance.User.Gem));
		Assert.Equal(Global.Instance.User.Coin.ToString(), Find<MenuStatusBar>().LabelCoin.text);

		bought.OnClickCloseButton();
		gems = ReopenedShopsGems();
		shop.OnClickBuyButton(gems);
		var message = Find<MenuDialogMessageBoxHandler>();
		Until(() => message.GetComponent<MenuBaseDialog>().IsOpen());
		Assert.StartsWith(MasterData.Instance.ErrorMessage.FindMessage(MasterErrorMessage.MessageId.ConnectionError).Text, GameObjectUtil.FindChildObjectComponent<UILabel>(message.gameObject, "LabelMessage").text);
		Assert.Equal(gem - offer.Price, Global.Instance.User.Gem);

		message.GetComponent<MenuBaseDialog>().OnClickCloseButton();
		OnePF.OpenIAB.Paid = true;   // the store is paid: the purchase's receipt is checked at the server, consumed, then applied
		gems = ReopenedShopsGems();
		UserShopList.GemItemData pack = Global.Instance.User.Shop.FindGemDataById(gems.GetComponent<MenuShopItem>().Id);
		shop.OnClickBuyButton(gems);
		Until(() => bought.IsOpen());
		Assert.Equal(pack.Quantity.ToString(), GameObjectUtil.FindChildObjectComponent<UILabel>(bought.gameObject, "quantity_").text);
		Assert.Equal(gem - offer.Price + pack.Quantity, Global.Instance.User.Gem);
		Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.GetPurchaseInfo));
		int paid = 0, free = 0;
		NetworkLoginManager.Instance.GetPurchaseInfoTunaNum(ref paid, ref free);
		Assert.Equal((pack.Quantity, gem - offer.Price + pack.Quantity), (paid, paid + free));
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
		Until(() => campaigns.IsOpen());
		campaigns.OnClickCampainItem(campaigns.GetComponentInChildren<UIGrid>().transform.GetChild(0).gameObject);
		var input = Find<MenuCampaignInputManager>();
		input.transform.Find("CodeInput").GetComponent<UIInput>().value = "MITCHIRI";
		input.OnCodeChanged();
		input.OnClickSendCode();
		Until(() => input.transform.Find("DialogOK").GetComponent<MenuBaseDialog>().IsOpen());
		string campaign = Label(input, "CampainName").text;
		int present = int.Parse(Label(input, "PresentNum").text), coin = Global.Instance.User.Coin;

		Find<MenuStatusBar>().OnClickMessageBoxButton();
		var mailBox = Find<MenuMailBoxDialogManager>();
		Until(() => mailBox.IsOpen());
		Transform list = mailBox.GetComponentInChildren<UIGrid>().transform;
		int mails = list.childCount;
		Assert.Equal(Global.Instance.User.PostCount, mails);
		mailBox.OnClickMailBoxItemOpenButton(list.Cast<Transform>().Single(m => Label(m, "labelSubject").text == campaign).gameObject);
		var view = Find<MenuMailViewManager>();
		Until(() => view.IsOpen());
		Assert.StartsWith("アイテムを受け取りましたにゃ！\n\n" + campaign, Label(view, "m_messageText").text);
		Assert.Equal(coin + present, Global.Instance.User.Coin);

		view.OnClickButtonDelete();
		Until(() => mailBox.IsOpen());
		Assert.Equal(mails - 1, list.childCount);
		Assert.DoesNotContain(list.Cast<Transform>(), m => Label(m, "labelSubject").text == campaign);
	}
}
