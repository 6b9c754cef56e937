using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The maintenance and menu scenes as a player reaches them, against the game server stand-in.</summary>
public class MenuTests : ServerRun
{

	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

	/// <summary>Waits until the tween has started and come to its end.</summary>
	static void Played(UITweener tween)
	{
		Until(() => tween.enabled);
		Until(() => !tween.enabled);
	}

	/// <summary>The open dialog of that kind, once it has opened.</summary>
	static T Opened<T>(Func<T, bool> which = null) where T : MenuBaseDialog
	{
		T dialog = null;
		Until(() => (dialog = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(d => d.IsOpen() && (which == null || which(d)))) != null);
		return dialog;
	}

	/// <summary>Starts the game and taps the maintenance screen's start button.</summary>
	static void TapStart()
	{
		GameHost.Boot();
		Engine.Frame();
		One<MaintenanceManager>().OnClickStartButton();
	}

	/// <summary>From the maintenance screen's start button to the menu scene's home, closing the start-up dialogs.</summary>
	static MenuManager EnterMenu()
	{
		TapStart();
		return Home();
	}

	/// <summary>The menu scene's home, once it is loaded and its start-up dialogs are closed; or, given a dialog's handler
	/// type, the start-up dialog that carries it, once it is open.</summary>
	static MenuManager Home(Type upTo = null)
	{
		Until(() => Application.loadedLevelName == "MainMenu");
		MenuManager menu = One<MenuManager>();
		Until(() =>
		{
			SkipPrologue(menu);
			MenuBaseDialog open = UnityEngine.Object.FindObjectsOfType<MenuBaseDialog>().Where(d => d.IsOpen()).OrderBy(d => d is MenuLoginBonusTableDialogManager).FirstOrDefault();
			if (upTo != null && open?.GetComponent(upTo) != null) return true;
			if (open is MenuInformationManager information) information.OnClickClose();
			else open?.OnClickCloseButton();
			return menu.CurrentMenuId == MenuId.Home;
		});
		return menu;
	}

	internal static MenuPrologueManager Prologue(MenuManager menu) => GameTests.Field<MenuPrologueManager>(menu, "dialogPrologue");

	/// <summary>Skips the prologue that a player who has cleared no stage sees at the menu's start, once its first page shows.</summary>
	internal static void SkipPrologue(MenuManager menu)
	{
		if (Prologue(menu).IsNowOpen) Prologue(menu).OnSkipButton();
	}

	/// <summary>With the server in maintenance, the start goes as far as that scene and back to the maintenance screen, which shows the server's notice.</summary>
	static void StartInMaintenanceComesBackFrom(string scene)
	{
		GameServerStandIn.MaintenanceBody = "ただいまメンテナンス中です";
		TapStart();
		Until(() => Application.loadedLevelName == scene);
		Until(() => Application.loadedLevelName == "Maintenance");
		UILabel notice = Find<UILabel>("MaintenanceLabel");
		Until(() => notice.text != "");
		Assert.Equal("ただいまメンテナンス中です", notice.text);
	}

	const string StoreUrl = "market://details?id=jp.pritazo.mitchiribowl";

	[Fact]
	public void ANewPlayersEntryInMaintenanceGoesToTheMaintenanceScreenAndWithAnOldVersionOpensTheStoresPage()
	{
		StartInMaintenanceComesBackFrom("Title");   // the entry

		GameServerStandIn.MaintenanceBody = null;
		GameServerStandIn.RequiredVersion = "9.9.9";
		int opened = Application.OpenedUrls.Count;
		One<MaintenanceManager>().OnClickStartButton();
		Until(() => Application.OpenedUrls.Count > opened);
		Assert.Equal(StoreUrl, Application.OpenedUrls.Last());
		Engine.RunFrames(30);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void AKnownPlayersMenuLoginInMaintenanceGoesBackToTheMaintenanceScreenAndWithAnOldVersionOpensTheStoresPage()
	{
		EnterMenu();
		Restart();
		StartInMaintenanceComesBackFrom("MainMenu");   // the menu's login

		GameServerStandIn.MaintenanceBody = null;   // and with an old version, the menu's answer opens the store's page that the title asked for
		GameServerStandIn.RequiredVersion = "9.9.9";
		Global.Instance.StoreURL = null;
		One<MaintenanceManager>().OnClickStartButton();
		MenuBaseDialog versionDifferent = Opened<MenuBaseDialog>(d => d.GetComponent<MenuDialogMessageBoxHandler>() != null);
		versionDifferent.GetComponent<MenuDialogMessageBoxHandler>().OnClickOK();
		Until(() => Application.OpenedUrls.LastOrDefault() == StoreUrl);
	}

	[Fact]
	public void MenuStartLogsInLoadsTheDataAndShowsTheStartUpDialogsThenHome()
	{
		TapStart();
		Until(() => Application.loadedLevelName == "MainMenu");
		MenuPrologueManager prologue = Prologue(One<MenuManager>());   // a first run: the prologue's pages, then the start-up dialogs
		for (int page = 1; page <= 5; page++)
		{
			Until(() => prologue.IsNowOpen && prologue.NextButton.activeSelf);
			Assert.Equal((page + "/5", ConstData.GetString((ConstData.CONST_STRING)(13 + page))), (prologue.PageNoText.text, prologue.FukidasiText.text));
			prologue.OnNextButton();
		}
		Until(() => !prologue.ContentsRoot.activeSelf);
		Opened<MenuInformationManager>().OnClickClose();
		MenuLoginBonusDialogManager bonus = Opened<MenuLoginBonusDialogManager>();
		Assert.Equal(" :  100", bonus.CoinCount.text);
		bonus.OnClickCloseButton();
		MenuBaseDialog weekly = Opened<MenuBaseDialog>(d => d.GetComponent<MenuWeeklyRankingManager>() != null);
		Assert.Equal(Global.Instance.Ranking.Weekly.GetRankerDetail(0).UserName, weekly.GetComponentInChildren<MenuRankingItem>().labelUserName.text);
		Assert.StartsWith("Player ", weekly.GetComponentInChildren<MenuRankingItem>().labelUserName.text);
		weekly.OnClickCloseButton();
		MenuManager menu = One<MenuManager>();
		Until(() => menu.CurrentMenuId == MenuId.Home);
		Played(GameTests.Field<MenuHomeManager>(menu, "HomeMenu").ContentsPositionTweener.GetComponent<TweenPosition>());
		Assert.False(Locked(menu));   // the home has slid in: the screen takes taps
		Assert.Equal("3000", Find<MenuStatusBar>("StatusBar").LabelCoin.text);

		Input.PressKey(KeyCode.Escape);   // the back key, held while the player answers that the game goes on
		Engine.Frame();
		Assert.Equal("ゲームを終了しますか?", DialogManager.Instance.OpenMessage);
		DialogManager.Instance.Select(false);
		Engine.RunFrames(2);
		Input.ReleaseKey(KeyCode.Escape);
		Assert.False(DialogManager.Instance.IsNowOpen());
	}

	/// <summary>From home: the start button, the stage of the stage select (stage 1 unless given), then the item select's sally.</summary>
	static void PlayStart(MenuManager menu, int stage = 1)
	{
		MenuMarshalingStageSelect stageSelect = OpenStageSelect();
		stageSelect.OnClickStageObject(stageSelect.GetComponentsInChildren<MenuMarshalingStageObject>().First(s => s.StageId == stage).gameObject);   // of the stages shown
		Until(() => menu.CurrentMenuId == MenuId.MarshalingItemSelect);
		GameObject sallySign = GameTests.Field<GameObject>(One<MenuMarshalingItemSelect>().RiseSunshine, "TapRequire");
		Until(() => sallySign.activeInHierarchy);
		Assert.False(Locked(menu));

		menu.GameStartRequest();
		Until(() => Application.loadedLevelName == "Stage01");
	}

	/// <summary>From home: the start button, then the stage select once it has slid in.</summary>
	static MenuMarshalingStageSelect OpenStageSelect()
	{
		MenuManager menu = One<MenuManager>();
		MenuHomeManager home = GameTests.Field<MenuHomeManager>(menu, "HomeMenu");
		One<MenuCockpitPanel>().OnClickStartButton();
		MenuMarshalingStageSelect stageSelect = One<MenuMarshalingStageSelect>();
		Played(stageSelect.ContentsPositionTweener.GetComponent<TweenPosition>());
		Until(() => !home.ContentsPositionTweener.GetComponent<TweenPosition>().enabled);
		Assert.False(Locked(menu));   // the stage select has slid in: the screen takes taps, and the home, slid out, hides
		Assert.False(home.RootPanel.activeSelf);
		return stageSelect;
	}

	/// <summary>Whether the menu's touch panel, the cover that takes every touch, shows.</summary>
	static bool Locked(MenuManager menu) => GameTests.Field<GameObject>(menu, "touchPanel").activeSelf;

	[Fact]
	public void FirstRunGoesFromMaintenanceThroughTheTitleAndMenuToAStageAndBackAndASecondRunIsTheSameUser()
	{
		MenuManager menu = EnterMenu();
		uint user = NetworkLoginManager.Instance.UserId;
		Assert.NotEqual(0u, user);
		int stamina = Global.Instance.User.Stamina.Value;
		PlayStart(menu);
		Assert.Equal(stamina - 1, Global.Instance.User.Stamina.Value);
		Assert.Equal(1, Global.Instance.GameArgument.Stage);
		int score = PlayToTheResultAndExit();

		Home();
		Assert.Equal(score.ToString(), Find<UILabel>("userScore").text);
		Assert.Equal(score, (int)Global.Instance.User.HighScore);
		Assert.Equal(Global.Instance.User.Coin.ToString(), Find<MenuStatusBar>("StatusBar").LabelCoin.text);
		UILabel staminaShown = Find<MenuStatusBar>("StatusBar").LabelStamina;
		Assert.Equal((stamina - 1).ToString(), staminaShown.text);
		UserStaminaData recovery = Global.Instance.User.Stamina;   // the time of one recovery passes: the stamina the play used comes back without a login
		recovery.RecoveryBaseDateTime = recovery.RecoveryBaseDateTime.AddSeconds(-recovery.RecoveryRequireSeconds);
		Engine.Frame();
		Assert.Equal(stamina.ToString(), staminaShown.text);

		Restart();
		TapStart();
		Until(() => Application.loadedLevelName == "MainMenu");
		menu = One<MenuManager>();
		Until(() => Prologue(menu).IsNowOpen || menu.CurrentMenuId == MenuId.Home || UnityEngine.Object.FindObjectsOfType<MenuBaseDialog>().Any(d => d.IsOpen()));
		Assert.False(Prologue(menu).IsNowOpen);   // stage 1 cleared: the start-up dialogs come without the prologue
		Home();
		Assert.Equal(user, NetworkLoginManager.Instance.UserId);
		Assert.Equal(score.ToString(), Find<UILabel>("userScore").text);
	}

	/// <summary>Plays the stage that the play start loaded to its result as a player would, then taps the result's exit; returns the score.</summary>
	static int PlayToTheResultAndExit()
	{
		Engine.RunFrames(3);
		GameMainController main = GameMainController.GetInstance();
		GameResultDialog result = main.hudManager.ResultDialog;
		Func<string> state = () => GameTests.Field<object>(result, "state").ToString();
		Assert.True(GameTests.Play(main, () =>
		{
			Input.ReleaseKey(KeyCode.Escape);
			if (GameTests.State(main) is "STAGECLEAR" or "GAMEOVER" && GameTests.Field<int>(main, "subState") == 1) Input.PressKey(KeyCode.Escape);   // the player backs out of the ad shown at the stage's end
			return result.RootHighScoreContents.activeSelf || result.RootRankUpContents.activeSelf || state() == "InputWaiting";
		}, 600), GameTests.State(main) + " " + GameTests.Field<int>(main, "subState") + " " + state() + " " + string.Join(" | ", Engine.ScriptExceptions));
		Assert.Equal("STAGECLEAR", GameTests.State(main));
		int score = main.hudManager.ResultScore;
		Until(() => state() == "InputWaiting" || (result.RootHighScoreContents.activeSelf && Click(result.OnClickHighScoreOK)) || (result.RootRankUpContents.activeSelf && Click(result.OnClickRankUpOK)));
		result.OnClickExitButton();
		return score;
	}

	static bool Click(Action tap) { tap(); return false; }

	[Fact]
	public void ClearingLevelOnesLastStageUnlocksLevelTwoAndTheMenuStartAsksForAReviewAndAShareWhoseThanksBringsStamina()
	{
		MenuManager menu = EnterMenu();
		object player = ServerRecord(NetworkLoginManager.Instance.UserId);
		var stages = (System.Collections.IDictionary)player.GetType().GetField("Stages").GetValue(player);
		for (ushort stage = 1; stage <= 6; stage++) stages[((ushort)1, stage)] = (stage < 6, 0u);   // the server's record after level 1's first five stages
		Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.GetStageList));
		PlayStart(menu, 6);
		Assert.Equal((1, 6), (Global.Instance.GameArgument.Level, Global.Instance.GameArgument.Stage));
		Engine.RunFrames(3);
		GameMainController main = GameMainController.GetInstance();
		main.stage.SetJump_StageBoss();   // a play's win, cheaply: the stage's final boss comes at once and is beaten as it comes
		Assert.True(GameTests.Play(main, () => UnityEngine.Object.FindObjectOfType<GameBoss11>() != null, 60));
		main.BossDestory(false);
		PlayToTheResultAndExit();

		Home(typeof(MenuReviewHandler));
		Assert.True(Global.Instance.User.StageInfo.FindByLevel(2).FindStageById(1).Unlock);
		MenuBaseDialog review = One<MenuReviewHandler>().GetComponent<MenuBaseDialog>();
		Assert.True(review.IsOpen());
		review.GetComponent<MenuReviewHandler>().OnClickNoReviewButton();
		Assert.True(review.IsClose());
		Home(typeof(MenuShareHandler));
		MenuShareHandler share = One<MenuShareHandler>();
		Assert.True(share.GetComponent<MenuBaseDialog>().IsOpen());
		share.OnClickTwitterButton();
		Assert.StartsWith(OpenUrl.TwitterURL, Application.OpenedUrls.Last());
		MenuBaseDialog thanks = GameTests.Field<MenuBaseDialog>(share, "resultDialog");
		Until(() => thanks.IsOpen());
		Assert.Equal("行動力をプレゼントしましたにゃ！", thanks.RootDialog.transform.Find("LabelText").GetComponent<UILabel>().text);
		thanks.OnClickCloseButton();
		Home();

		Find<MenuStatusBar>("StatusBar").OnClickMessageBoxButton();
		MenuMailBoxDialogManager mailBox = Opened<MenuMailBoxDialogManager>();
		Assert.Contains(mailBox.GetComponentsInChildren<MenuMailBoxItem>(), m => Global.Instance.Message.FindById(m.Id).Title == "シェアのお礼");
		mailBox.OnClickCloseButton();
		Until(() => mailBox.IsClose());

		MenuMarshalingStageSelect stageSelect = OpenStageSelect();   // a long press on the cat shows its profile
		MenuMarshalingStageSelectCursor cursor = GameTests.Field<GameObject>(stageSelect, "CursorObject").GetComponent<MenuMarshalingStageSelectCursor>();
		GameObject balloon = GameTests.Field<GameObject>(stageSelect, "nekoProfileBalloon");
		Assert.False(balloon.activeInHierarchy);
		cursor.OnPressNekoImage();
		Until(() => balloon.activeInHierarchy);
		cursor.OnReleaseNekoImage();
		Assert.False(balloon.activeSelf);
		TweenAlpha levelChange = GameTests.Field<TweenAlpha>(stageSelect, "levelChangeBlackMaskAlphaTweener");
		Func<int, bool> shown = id => stageSelect.GetComponentsInChildren<MenuMarshalingStageObject>().Any(s => s.StageId == id);
		Assert.True(GameTests.Field<GameObject>(stageSelect, "gameLevelUpArrowObject").activeInHierarchy);   // the up arrow: level 2, its first stage only
		stageSelect.OnClickGameLevelUp();
		Played(levelChange);
		Assert.Equal(("2", true, false), (GameTests.Field<UILabel>(stageSelect, "labelGameLevel").text, shown(1), shown(2)));
		Assert.True(GameTests.Field<GameObject>(stageSelect, "gameLevelDownArrowObject").activeInHierarchy);   // the down arrow: level 1 again
		stageSelect.OnClickGameLevelDown();
		Played(levelChange);
		Assert.Equal(("1", true, true), (GameTests.Field<UILabel>(stageSelect, "labelGameLevel").text, shown(1), shown(6)));
	}

	[Fact]
	public void CharacterSelectBuysACatWithCoinsAndMakesItTheSavedLeaderWhichSignedInReportsItsAchievementAndASuperRareCatWithGoldTuna()
	{
		MenuManager menu = EnterMenu();
		Social.SignsIn = true;   // the platform's game service lets the user sign in from the options
		MenuOptionDialogManager options = One<MenuOptionDialogManager>();
		options.Open();
		Until(() => options.IsOpen());
		options.OnClickGooglePlus();
		Until(() => AchievementManager.IsActive() && !options.IsOpen());
		menu.NextMenuOpen(MenuId.CharacterSelect);
		MenuCharaSelectManager select = One<MenuCharaSelectManager>();
		MenuCharaSelectDialogManager dialog = select.charaSelectDialog;
		void OpenDialogOf(GameObject icon)   // taps the cat's icon once it answers, and waits for the cat's dialog to appear
		{
			Until(() => icon.GetComponent<Collider>().enabled);
			icon.SendMessage("OnClick");
			Played(dialog.alphaTween);
		}
		GameObject tora = select.charaTreeRoot.transform.Find("Chara02").gameObject;
		OpenDialogOf(tora);
		dialog.OnButton4comma();   // the cat's 4-panel manga, closed, gives the cat icons back
		MenuChara4CommaDialog manga = dialog.MangaDialog;
		Played(manga.scaleTween);
		manga.OnBackButtonClick();
		Until(() => !manga.gameObject.activeSelf);
		OpenDialogOf(tora);
		dialog.OnButtonBuyOrLevelupCoin();
		MenuCharaBuyOrLevelupConfirmDialog confirm = dialog.menuCharaBuyOrLevelupConfirmDialog;
		Played(confirm.alphaTween);
		confirm.OnButtonClickYes();
		MenuCharaBuyDecidedDialog bought = confirm.menuCharaBuyDecidedDialog;
		Played(bought.alphaTween);
		Assert.Equal(MasterData.Instance.Characters.FindID(2).name + ConstData.GetString(ConstData.CONST_STRING.CHARA_UNLOCK_DECIDED), bought.labelCaption.text);
		Assert.Equal(select.CharaSelectNetworkManager.ReturnCatCoin.ToString(), Find<MenuStatusBar>("StatusBar").LabelCoin.text);
		Assert.True(select.CharaSelectNetworkManager.ReturnCatCoin < 3000);
		bought.OnButtonClickOK();

		Until(() => !bought.gameObject.activeSelf);
		OpenDialogOf(tora);
		Assert.False(dialog.buttonBuyCoin.gameObject.activeInHierarchy);   // an owned cat is not offered for sale
		dialog.OnButtonSelectDecide();
		Until(() => !dialog.transRoot.gameObject.activeSelf);
		select.OnClickReturnButton();
		Until(() => menu.CurrentMenuId == MenuId.Home);
		Assert.Equal(2, ZMonoSingleton<ZDatabase>.instance.ReadEncInt("LeaderCat", 0));
		Assert.Contains(Resources.Load<MasterAchievement>("MasterData/MasterAchievement").details.Single(d => d.condition == MasterAchievement.CLEAR_CONDITION.SET_LEADER && d.value == 2).id, Social.ReportedAchievements);

		object record = ServerRecord(NetworkLoginManager.Instance.UserId);   // the server's record: cats whose levels total cat 19's buyable level, too few gold tuna for it
		var cats = (System.Collections.Generic.Dictionary<uint, ushort>)record.GetType().GetField("UnlockedCats").GetValue(record);
		foreach (uint cat in new uint[] { 3, 4, 5 }) cats[cat] = 10;
		Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.GetCatList));
		MasterCharacter.Detail shinobi = MasterData.Instance.Characters.FindID(19);
		menu.NextMenuOpen(MenuId.CharacterSelect);
		GameObject shinobiIcon = select.charaTreeRoot.transform.Find("Chara19").gameObject;
		OpenDialogOf(shinobiIcon);
		Assert.Equal((false, true, shinobi.price_jem.ToString()), (dialog.buttonBuyCoin.gameObject.activeInHierarchy, dialog.buttonBuyJem.gameObject.activeInHierarchy, dialog.labelButtonBuyJemNum.text));
		dialog.OnButtonBuyOrLevelupJem();
		Opened<MenuRecoveryStaminaDialogManager>().OnClickButtonNo();   // the attention that offers the gold tuna shop

		record.GetType().GetField("GoldTuna").SetValue(record, 100u);   // with enough, the confirmation's OK buys the cat at the server
		Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.GetUserData));
		UILabel goldTuna = Find<MenuStatusBar>("StatusBar").LabelGem;
		int before = int.Parse(goldTuna.text);
		OpenDialogOf(shinobiIcon);
		dialog.OnButtonBuyOrLevelupJem();
		Played(confirm.alphaTween);
		confirm.OnButtonClickYes();
		Played(bought.alphaTween);
		Assert.True(cats.ContainsKey(19));
		Assert.Equal((before - shinobi.price_jem).ToString(), goldTuna.text);
	}

	[Fact]
	public void OptionsShowTheSignInWhileSignedOutAndTurnTheBgmOffInTheAudioAndTheSavedData()
	{
		EnterMenu();
		MenuOptionDialogManager options = One<MenuOptionDialogManager>();
		options.Open();
		Until(() => options.IsOpen());
		Assert.Equal("Sign In", GameTests.Field<UILabel>(options, "GoogleLabel").text);
		Assert.Equal(1, options.GroupBGM.SelectIndex);

		options.GroupBGM.SendMessage("OnClick");
		Assert.False(Global.Instance.Options.EnableBGM);
		Assert.Equal(0f, TinyAudio.GetController(TinyAudio.Type.BGM, "BGM").volume);
		SaveData.Instance.SendMessage("OnApplicationPause", true);
		Assert.False(ZMonoSingleton<ZDatabase>.instance.ReadEncBool("EnableBGM", true));
	}

	[Fact]
	public void FacebookLoginFromTheOptionsLinksTheUserWhoSharesAndTheSwitchTurnedOffLogsOutToTheTitle()
	{
		EnterMenu();
		uint user = NetworkLoginManager.Instance.UserId;
		FB.User = new FB.Account("fb-options", "Tama", "token-options");
		MenuOptionDialogManager options = One<MenuOptionDialogManager>();
		options.Open();
		Until(() => options.IsOpen());
		MenuManager before = One<MenuManager>();
		options.GroupFacebook.SendMessage("OnClick");
		Until(() => !before);   // logged in to Facebook, the menu loads again
		Home();
		Assert.True(FB.IsLoggedIn);
		Assert.Equal((user, "fb-options"), (Global.Instance.Ranking.Friend.MyRank.UserId, Global.Instance.Ranking.Friend.MyRank.FacebookId));
		Assert.Equal("Tama", Global.Instance.User.UserName);
		options = One<MenuOptionDialogManager>();
		options.Open();
		Until(() => options.IsOpen());
		Assert.Equal(1, options.GroupFacebook.SelectIndex);

		int posts = Global.Instance.User.NewPostCount;
		One<MenuShareHandler>().OnClickFacebookButton();
		Until(() => NetworkLoginManager.Instance.DoesGetStaminaByShare());   // put_share: the first share of the level brings a post
		Assert.Equal(posts + 1, Global.Instance.User.NewPostCount);

		options.GroupFacebook.SendMessage("OnClick");
		Assert.False(FB.IsLoggedIn);
		Until(() => Application.loadedLevelName == "Title");
	}

	[Fact]
	public void StaminaGiftFromTheFriendsRankingOfAnotherDeviceArrivesInTheFacebookFriendsMailBox()
	{
		var friend = new FB.Account("fb-gift", "Mike", "token-gift");
		FB.User = friend;
		EnterMenu();   // the menu's start logs in to Facebook, which links the user at the server
		uint friendId = NetworkLoginManager.Instance.UserId;

		FB.User = null;
		Restart("guest");
		EnterMenu();
		MenuRankingManager rankings = One<MenuRankingManager>();
		MenuRankingItem item = null;
		Until(() => (item = rankings.transform.Find("FriendViewDetail").GetComponentsInChildren<MenuRankingItem>().FirstOrDefault(i => i.UserId == friendId)) != null);
		Until(() => Global.Instance.CacheTextures.SearchByUrl(Global.Instance.Ranking.Friend.SearchByUserId(friendId).UserAvatorUrl) != null);   // the friend's picture
		rankings.OnClickFriendRankingItem(item.gameObject);
		Assert.Equal("Player " + friendId, Opened<MenuFriendDialogManager>().UserName);
		rankings.OnClickPresentStaminaButton();
		Opened<MenuAskPresentStaminaDialogManager>();
		NetworkLoginManager.Instance.ApiKey = "expired";   // a login renews the key and the gift is sent again
		rankings.OnClickPresentStaminaButtonYes();
		Until(() => Global.Instance.Ranking.Stamina.sendFriendId.Contains(friend.Id));

		Restart();
		FB.User = friend;
		EnterMenu();
		Find<MenuStatusBar>("StatusBar").OnClickMessageBoxButton();
		MenuMailBoxDialogManager mailBox = Opened<MenuMailBoxDialogManager>();
		MessageData.Detail gift = Global.Instance.Message.Details.Single(m => m.PostType == 2);   // a friend's present: stamina
		Assert.Equal(2, gift.Item.Type);
		Assert.Contains(mailBox.GetComponentsInChildren<MenuMailBoxItem>(), m => m.Id == gift.Id);
	}

	[Fact]
	public void OptionLinksShowTheLawAndInformationPagesMailTheInquiryWithTheUsersCodeAndShowTheServersGoldTuna()
	{
		EnterMenu();
		MenuOptionDialogManager options = One<MenuOptionDialogManager>();
		options.Open();
		options.OnClickTermOfUse();
		Until(() => options.DialogLaw.IsOpen());
		Assert.Equal(OpenUrl.UrlTermOfUse, options.DialogLaw.GetComponentInChildren<WebViewObject>().Url);

		options.OnClickInformation();
		Until(() => options.DialogInformation.IsOpen());
		Assert.Contains("get_page_notice_list", options.DialogInformation.GetComponentInChildren<WebViewObject>().Url);

		options.OnClickInquiryButton();
		Assert.Contains(Global.Instance.User.inquiryCode, Uri.UnescapeDataString(Application.OpenedUrls.Last()));
		Assert.StartsWith("Q", Global.Instance.User.inquiryCode);

		options.Open();
		options.OnClickPurchaseItemInfo();
		Until(() => options.DialogPurchaseItemInfo.IsOpen());
		Transform info = options.DialogPurchaseItemInfo.RootDialog.transform;
		Assert.Equal(("0", "10"), (info.Find("PurchaseItemNum").GetComponent<UILabel>().text, info.Find("FreeItemNum").GetComponent<UILabel>().text));   // the server's paid and free gold tuna
	}

	[Fact]
	public void ProfileShowsTheLeaderCatsMasterNameAndItsLevelFromTheServer()
	{
		EnterMenu();
		One<MenuHomeManager>().OnClickProfileButton();
		MenuProfileDialogManager profile = Opened<MenuProfileDialogManager>();
		Assert.Equal(MasterData.Instance.Characters.FindID(1).name, profile.transform.Find("labelLeaderNekoName").GetComponent<UILabel>().text);
		Assert.Equal("レベル　" + Global.Instance.User.Characters.FindID(1).Level, profile.transform.Find("labelLeaderNekoLevel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void HowToPlayOpensTheTutorialPagesAndThePrologueFromTheMasterTexts()
	{
		MenuManager menu = EnterMenu();
		MenuOptionDialogManager options = One<MenuOptionDialogManager>();
		options.Open();
		options.OnClickHowtoPlay();
		MenuHowToPlayManager howToPlay = Opened<MenuHowToPlayManager>();
		howToPlay.OnClickButtonTutorial(howToPlay.transform.Find("RootDialog/ButtonTutorial1").gameObject);
		MenuTutorialManager tutorial = One<MenuTutorialManager>();
		Played(tutorial.scaleTween);
		Assert.Equal(ConstData.GetString(ConstData.CONST_STRING.TUTORIAL_TEXT_01), tutorial.MessageLabel.text);
		tutorial.OnNextButton();
		Assert.Equal("2/3", tutorial.PageNoLabel.text);
		tutorial.OnBackButton();
		Until(() => !tutorial.gameObject.activeSelf);

		howToPlay.OnClickButtonPrologue();
		MenuPrologueManager prologue = One<MenuPrologueManager>();
		Until(() => prologue.SkipButton.activeSelf);
		Assert.Equal(ConstData.GetString((ConstData.CONST_STRING)14), prologue.FukidasiText.text);
		prologue.OnSkipButton();
		Until(() => !prologue.ContentsRoot.activeSelf);
	}

	[Fact]
	public void CampaignListHoldsTheRunningCampaignNotTheEndedOneAndAWrongCodeIsRefusedWithTheMastersMessage()
	{
		EnterMenu();
		MenuOptionDialogManager options = One<MenuOptionDialogManager>();
		options.Open();
		options.OnClickCampaign();
		MenuCampaignDialogManager campaigns = Opened<MenuCampaignDialogManager>();
		Transform list = campaigns.GetComponentsInChildren<UIGrid>().Single().transform;
		Assert.Equal(new[] { "はじめましてキャンペーン" }, list.Cast<Transform>().Select(item => item.Find("LabelSubject").GetComponent<UILabel>().text));   // and not the ended "おわったキャンペーン"
		campaigns.OnClickCampainItem(list.GetChild(0).gameObject);
		MenuCampaignInputManager input = Opened<MenuCampaignInputManager>();
		input.transform.Find("CodeInput").GetComponent<UIInput>().value = "NOTACODE";
		input.OnCodeChanged();
		input.OnClickSendCode();
		MenuBaseDialog refused = input.transform.Find("DialogNG").GetComponent<MenuBaseDialog>();
		Until(() => refused.IsOpen());
		Assert.Equal(MasterData.Instance.ErrorMessage.FindMessage(MasterErrorMessage.MessageId.CampaignCodeWrong).Text, refused.GetComponentInChildren<UILabel>().text);
	}

	[Fact]
	public void StaminaNotFullIsNotifiedInTheBackgroundCountsDownAndGoldTunaRefillsWhatAPlayUsed()
	{
		PlayStart(EnterMenu());
		Application.LoadLevel("MainMenu");
		MenuManager menu = Home();
		int stamina = Global.Instance.User.Stamina.Value, gems = Global.Instance.User.Gem;
		TinyLocalNotification.Scheduled.Clear();
		Engine.Pause(true);   // to the background with the push option on: "stamina full" at the seconds until full
		Assert.InRange(TinyLocalNotification.Scheduled.Single().Value.DelaySeconds, 1, 1200);
		Assert.Equal(Global.Instance.User.Stamina.RecoveryRemainTotalSeconds, TinyLocalNotification.Scheduled.Single().Value.DelaySeconds);
		Engine.Pause(false);
		MenuOptionDialogManager options = One<MenuOptionDialogManager>();
		options.Open();
		options.GroupPushNotification.SendMessage("OnClick");   // the option off: none
		TinyLocalNotification.Scheduled.Clear();
		Engine.Pause(true);
		Assert.Empty(TinyLocalNotification.Scheduled);
		Engine.Pause(false);
		options.OnClickCloseButton();
		Until(() => menu.CurrentMenuId == MenuId.Home && !options.IsOpen());

		Find<MenuStatusBar>("StatusBar").OnClickStaminaButton();
		MenuStaminaDialogManager staminaDialog = Opened<MenuStaminaDialogManager>();
		Assert.Equal(stamina.ToString(), staminaDialog.LabelStaminaNow.text);
		string countdown = staminaDialog.LabelRemainTime.text;   // "あと19:46で…" falls as the seconds pass
		Until(() => staminaDialog.LabelRemainTime.text != countdown);
		Assert.True(string.CompareOrdinal(staminaDialog.LabelRemainTime.text, countdown) < 0, staminaDialog.LabelRemainTime.text);
		staminaDialog.OnClickButtonRecoveryStamina();
		Opened<MenuRecoveryStaminaDialogManager>().OnClickButtonYes();
		Until(() => Global.Instance.User.Stamina.Value > stamina);
		Assert.Equal(5, Global.Instance.User.Stamina.Value);
		Assert.Equal((gems - 5).ToString(), Find<MenuStatusBar>("StatusBar").LabelGem.text);
	}

	[Fact]
	public void MailBoxReadsTheLoginBonusPostAndReceivesItsCoins()
	{
		EnterMenu();
		int coins = Global.Instance.User.Coin;
		Find<MenuStatusBar>("StatusBar").OnClickMessageBoxButton();
		MenuMailBoxDialogManager mailBox = Opened<MenuMailBoxDialogManager>();
		MenuMailBoxItem post = mailBox.GetComponentInChildren<MenuMailBoxItem>();
		MessageData.Detail detail = Global.Instance.Message.FindById(post.Id);
		mailBox.OnClickMailBoxItemOpenButton(post.gameObject);
		MenuMailViewManager viewer = Opened<MenuMailViewManager>();
		Assert.Contains(detail.Title + "\n\n" + detail.Message, viewer.transform.Find("m_messageText").GetComponent<UILabel>().text);
		Assert.Equal(coins + Global.Instance.User.LoginData.BonusCount, Global.Instance.User.Coin);
		viewer.OnClickButtonDelete();
		Assert.Same(mailBox, Opened<MenuMailBoxDialogManager>());
	}

	[Fact]
	public void RankingsShowTheFriendsAndThenTheGlobalRankingFromTheServer()
	{
		EnterMenu();
		MenuRankingManager rankings = One<MenuRankingManager>();
		Transform friends = rankings.transform.Find("FriendViewDetail/ScrollView/Grid");
		Until(() => friends.childCount > 0);
		Assert.Equal(Global.Instance.Ranking.Friend.Count + 1, friends.childCount);   // and the Facebook login invitation
		Assert.Equal(Global.Instance.Ranking.Friend.GetRankerDetail(0).Score.ToString(), friends.GetChild(0).GetComponent<MenuRankingItem>().labelScore.text);
		rankings.OnClickGlobalRankingButton();
		Transform global = rankings.transform.Find("GlobalViewDetail/ScrollView");
		Until(() => global.gameObject.activeInHierarchy && global.GetComponentsInChildren<MenuRankingItem>().Length > 0);
		MenuRankingItem[] shown = global.GetComponentsInChildren<MenuRankingItem>();
		Assert.Equal(Global.Instance.Ranking.Global.Count > 10 ? 6 : Global.Instance.Ranking.Global.Count, shown.Length);   // a list longer than ten wraps six items
		string[] names = Enumerable.Range(0, Global.Instance.Ranking.Global.Count).Select(i => Global.Instance.Ranking.Global.GetRankerDetail(i).UserName).ToArray();
		Assert.All(shown, item => Assert.Contains(item.labelUserName.text, names));

		// More than ten friends (Facebook users of other devices): the list wraps, and the invitation comes after its rows.
		object[] others = Enumerable.Range(0, 10).Select(i =>
		{
			Restart("friend" + i);
			GameHost.Boot();
			Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.PostEntry));
			Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.PostLogin));
			return ServerRecord(NetworkLoginManager.Instance.UserId);
		}).ToArray();
		try
		{
			foreach (object other in others) other.GetType().GetField("FacebookId").SetValue(other, "fb-" + other.GetHashCode());
			Restart();
			EnterMenu();
			Transform content = One<MenuRankingManager>().transform.Find("FriendViewDetail/ScrollView/Content");
			Until(() => content.childCount > 0);
			Transform invitation = content.Cast<Transform>().Single(t => t.GetComponent<MenuRankingItem>() == null);
			Assert.True(invitation.gameObject.activeInHierarchy);
			Assert.True(invitation.localPosition.y < content.Cast<Transform>().Min(t => t.localPosition.y) + 1f);
		}
		finally
		{
			foreach (object other in others) other.GetType().GetField("FacebookId").SetValue(other, "");
		}
	}

	[Fact]
	public void SubMenuOpensTheLaboratoryWhichLevelsUpACardItemAsTheServerCharges()
	{
		MenuManager menu = EnterMenu();
		One<MenuCockpitPanel>().OnClickSubMenuButton();
		Opened<MenuSubMenuOpenTypeDialogManager>().OnClickCardItemListButton();
		Until(() => menu.CurrentMenuId == MenuId.Laboratory);
		MenuLaboratoryManager lab = One<MenuLaboratoryManager>();
		lab.OnButtonSelectItem00();
		Assert.Equal(MasterData.Instance.CardItems.FindID((int)MasterCardItem.TYPE.NEKO_PLUS).Name, lab.ItemName.text);
		int level = Global.Instance.User.CardItems.FindType(MasterCardItem.TYPE.NEKO_PLUS).Level;
		lab.OnButtonLevelup();
		Played(lab.LevelupConfirmDialog.alphaTween);
		lab.LevelupConfirmDialog.OnButtonClickOK();
		Played(lab.LevelupConfirmDialog.menuItemLevelupDecidedDialog.alphaTween);
		Assert.Equal(level + 1, Global.Instance.User.CardItems.FindType(MasterCardItem.TYPE.NEKO_PLUS).Level);
		Assert.Equal(lab.menuLaboratoryNetworkManager.ReturnCatCoin.ToString(), Find<MenuStatusBar>("StatusBar").LabelCoin.text);
	}

	[Fact]
	public void TreasureShowsTheRescuedCountAndTheServerRefusesToOpenItBeforeThirtyCats()
	{
		MenuManager menu = EnterMenu();
		One<MenuCockpitPanel>().OnClickSubMenuButton();
		Opened<MenuSubMenuOpenTypeDialogManager>().OnClickTreasureButton();
		Until(() => menu.CurrentMenuId == MenuId.Treasure);
		MenuTreasureManager treasure = One<MenuTreasureManager>();
		Assert.Equal("treasure_num_" + Global.Instance.User.RescuedNum % 10, treasure.NekoCounts[0].spriteName);

		treasure.OnTakarabakoOpenButton();
		MenuDialogMessageBoxHandler box = Opened<MenuBaseDialog>(d => d.GetComponent<MenuDialogMessageBoxHandler>() != null).GetComponent<MenuDialogMessageBoxHandler>();
		Assert.EndsWith("(" + treasure.menuTreasureNetworkManager.ReturnStatus + ")", box.transform.Find("LabelMessage").GetComponent<UILabel>().text);
		Assert.Equal((uint)GameServerStandIn.NotEnoughRescuedCats, treasure.menuTreasureNetworkManager.ReturnStatus);
		box.OnClickOK();

		GameServerStandIn.RequiredVersion = "9.9.9";   // a new version meanwhile: its message, once, with the connecting indicator gone
		int opened = Application.OpenedUrls.Count;
		Until(() => treasure.TakarabakoOpenButton.gameObject.activeInHierarchy && !box.GetComponent<MenuBaseDialog>().IsOpen());
		treasure.OnTakarabakoOpenButton();
		Until(() => box.GetComponent<MenuBaseDialog>().IsOpen());
		Engine.RunFrames(30);
		var indicator = (ConnectingIndicator)typeof(MenuNetworkBase).GetField("Indicator", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(treasure.menuTreasureNetworkManager);
		Assert.False(indicator.gameObject.activeSelf);
		box.OnClickOK();
		Until(() => Application.loadedLevelName == "Title");
		Assert.Equal(opened + 1, Application.OpenedUrls.Count);
	}

	/// <summary>The server's record of this user after many plays: cats for ten treasures and every card but the first
	/// page's last, so that a treasure's card completes that page.</summary>
	static void RescuedEnoughForTheLastCardOfPageOne()
	{
		object player = ServerRecord(NetworkLoginManager.Instance.UserId);
		player.GetType().GetField("CatRescuedNum").SetValue(player, 300u);
		var cards = (System.Collections.Generic.HashSet<uint>)player.GetType().GetField("CardsOpen").GetValue(player);
		foreach (int card in Enumerable.Range(1, 30).Where(c => c != 6)) cards.Add((uint)card);
	}


	[Fact]
	public void TreasureWithThePagesLastCardOpensThatPagesCardCollectionBonus()
	{
		EnterMenu();
		RescuedEnoughForTheLastCardOfPageOne();
		Restart();
		MenuManager menu = EnterMenu();
		One<MenuCockpitPanel>().OnClickSubMenuButton();
		Opened<MenuSubMenuOpenTypeDialogManager>().OnClickTreasureButton();
		Until(() => menu.CurrentMenuId == MenuId.Treasure);
		MenuTreasureManager treasure = One<MenuTreasureManager>();
		MenuCardCollectionBonusPopup bonus = treasure.cardCollectionBonusPopup;
		for (int opened = 0; opened < 10 && !bonus.contextsRoot.activeSelf; opened++)   // a treasure holds the card or, else, coins
		{
			Until(() => treasure.TakarabakoOpenButton.gameObject.activeInHierarchy);
			treasure.OnTakarabakoOpenButton();
			Until(() => treasure.cardCollectionPopup.contextsRoot.activeSelf || treasure.coinGetPopup.contentsRoot.activeSelf);
			Engine.RunFrames(60);
			if (treasure.cardCollectionPopup.contextsRoot.activeSelf) treasure.cardCollectionPopup.BackButtonClick();
			else treasure.coinGetPopup.OKButtonClick();
			Until(() => !treasure.cardCollectionPopup.contextsRoot.activeSelf && !treasure.coinGetPopup.contentsRoot.activeSelf);
		}
		Assert.True(bonus.contextsRoot.activeSelf);
		Assert.Equal("カード図鑑  1ページ目", bonus.PageNumMessageLabel.text);
		Assert.Equal(MasterData.Instance.treasureCompleteBonus.FindPage(1).bonusNum.ToString(), bonus.GetItemNumLabel.text);
	}

	[Fact]
	public void HomeShowsTheServersDailyMissionAndTheTrickListShowsTheMastersTricks()
	{
		EnterMenu();
		MenuHomeManager home = One<MenuHomeManager>();
		Assert.StartsWith("ネコを", Global.Instance.User.DailyMissionText);
		Assert.Equal(Global.Instance.User.DailyMissionText, home.transform.Find("labelDailyMission").GetComponent<UILabel>().text);
		Assert.Equal(Global.Instance.User.DailyMissionProgress * 0.01f, home.transform.Find("dailyMissionProgress").GetComponent<UIProgressBar>().value);

		MenuTrickDialogManager tricks = One<MenuTrickDialogManager>();
		tricks.Open();
		Until(() => tricks.ScrollViewGrid.transform.childCount > 0);
		Assert.Equal(MasterData.Instance.Trick.Details.Length, tricks.ScrollViewGrid.transform.childCount);
		Assert.Equal(MasterData.Instance.Trick.Details[0].Caption, tricks.ScrollViewGrid.GetComponentInChildren<MenuTrickDetail>().LabelCaption.text);
	}

	[Fact]
	public void CardCollectionShowsTheServersCardsByPageWithTheMastersPageBonus()
	{
		MenuManager menu = EnterMenu();
		One<MenuCockpitPanel>().OnClickSubMenuButton();
		Opened<MenuSubMenuOpenTypeDialogManager>().OnClickCardCollectionListButton();
		MenuCardCollectionManager collection = One<MenuCardCollectionManager>();
		int cards = 0;
		Until(() => (cards = Global.Instance.User.CardCollections.Details.Length) > 0 && !collection.ContentsDisable.activeSelf);
		Assert.Equal("1/" + (cards / 6 + (cards % 6 > 0 ? 1 : 0)), collection.pageNo.text);
		MasterTreasureCompleteBonus.Detail bonus = MasterData.Instance.treasureCompleteBonus.FindPage(1);
		Assert.Equal(bonus.bonusName + "×" + bonus.bonusNum + "がもらえるにゃ！", collection.transform.Find("completeBonusLabel_").GetComponent<UILabel>().text);
		collection.OnPageNextButtonClick();
		Assert.Equal("No.7", collection.charaNos[0].text);
	}

	[Fact]
	public void CardItemListLevelsUpACardForTheMastersPriceAndShowsItsNewLevel()
	{
		EnterMenu().NextMenuOpen(MenuId.CardItemList);
		MenuCardItemMiniObject card = Find<MenuCardItemMiniObject>("Card1");
		UILabel cardLevel = card.transform.Find("mItemLevel").GetComponent<UILabel>();
		int level = Global.Instance.User.CardItems.FindType(MasterCardItem.TYPE.NEKO_PLUS).Level, coins = Global.Instance.User.Coin;
		Until(() => cardLevel.text == level.ToString());
		MasterCardItem.Detail master = MasterData.Instance.CardItems.FindID(1);
		card.ClickEvent_CardItem();
		MenuCardItemDetailDialog detail = One<MenuCardItemDetailDialog>();
		Played(detail.GetComponent<TweenAlpha>());
		Assert.Equal(master.Name, detail.transform.Find("ItemCardName").GetComponent<UILabel>().text);

		detail.ClickEvent_LevelUp();
		MenuCardItemLevelupConfirmDialog confirm = One<MenuCardItemLevelupConfirmDialog>();
		Played(confirm.GetComponent<TweenAlpha>());
		Assert.Equal(master.LevelupPrice[level] + "ねこコインで", confirm.transform.Find("labelCaption").GetComponent<UILabel>().text);
		confirm.OnButtonClickOK();
		MenuCardItemReportDialog report = One<MenuCardItemReportDialog>();
		Played(report.GetComponent<TweenAlpha>());
		report.OnButtonClickOK();
		Until(() => !report.gameObject.activeSelf);
		Assert.Equal((level + 1).ToString(), cardLevel.text);
		Assert.Equal(coins - master.LevelupPrice[level], Global.Instance.User.Coin);
		Assert.Equal(Global.Instance.User.Coin.ToString(), Find<MenuStatusBar>("StatusBar").LabelCoin.text);

		object record = ServerRecord(NetworkLoginManager.Instance.UserId);
		((System.Collections.IDictionary)record.GetType().GetField("Items").GetValue(record))[2u] = ((ushort)10, 0u);   // the second card at the top level: its detail shows its own name
		Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.GetItemList));
		Find<MenuCardItemMiniObject>("Card2").ClickEvent_CardItem();
		Played(detail.GetComponent<TweenAlpha>());
		Assert.Equal((MasterData.Instance.CardItems.FindID(2).Name, "ItemNo.02"), (detail.transform.Find("ItemCardName").GetComponent<UILabel>().text, GameTests.Field<UILabel>(detail, "labelItemId").text));
	}
}
