// The menu scene's data beyond its classes, as its scene file holds it: objects that share a game object,
// the dialog each field names, tweens and the methods their ends call, button lists, screen settings.
// One line each, only where a job's flow passes through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static DelegateUtility;

public static class MenuScene
{
	public static void Wire(GameObject[] roots)
	{
		MenuManager manager = roots.Select(r => r.GetComponent<MenuManager>()).First(m => m != null);
		manager.StartUpScene = MenuId.Home;
		manager.gameObject.AddComponent<MenuNetworkPutPlayStart>();

		// Each screen slides its contents on its own tweener (filled by type, they would all share the first one).
		foreach (MonoBehaviour screen in All<MonoBehaviour>(roots).Where(s => Fields(s.GetType()).Any(f => f.Name == "ContentsPositionTweener")))
			if (Get<MenuContentsTweener>(screen, "ContentsPositionTweener").transform.parent != screen.transform) Set(screen, "ContentsPositionTweener", Child(screen.gameObject, "ContentsPositionTweener").AddComponent<MenuContentsTweener>());

		// The scene's tweens wait to be played.
		foreach (UITweener tween in All<UITweener>(roots)) tween.enabled = false;

		// At the start only the home shows: the other screens' contents and every dialog are hidden.
		Get<MenuCharaSelectManager>(manager, "CharacterSelectMenu").contentsRoot.SetActive(false);
		Get<MenuTreasureManager>(manager, "Treasure").ContentsRoot.SetActive(false);
		Get<MenuLaboratoryManager>(manager, "LaboratoryManager").ContentsRoot.SetActive(false);

		// Each field of the base dialog type names a dialog of its own: the options dialog where it is the
		// dialog to go back to, a dialog carrying its handler where it has one, else a plain one.
		MenuOptionDialogManager options = roots.Select(r => r.GetComponent<MenuOptionDialogManager>()).First(o => o != null);
		var dialogs = new Dictionary<string, Type>
		{
			["MenuManager.messageDialogBox"] = typeof(MenuDialogMessageBoxHandler),
			["MenuManager.dialogWeeklyRankingResult"] = typeof(MenuWeeklyRankingManager),
			["MenuManager.dialogReview"] = typeof(MenuReviewHandler),
			["MenuManager.dialogShare"] = typeof(MenuShareHandler),
		};
		var done = new HashSet<MonoBehaviour>();
		for (MonoBehaviour[] todo; (todo = All<MonoBehaviour>(roots).Where(done.Add).ToArray()).Length > 0;)
		foreach (MonoBehaviour holder in todo)
			foreach (FieldInfo f in Fields(holder.GetType()).Where(f => f.FieldType == typeof(MenuBaseDialog)))
			{
				if (f.Name == "dialogOption" || f.Name == "m_dialogOption") { f.SetValue(holder, options); continue; }
				if (f.Name == "dialog") { f.SetValue(holder, holder.GetComponent<MenuBaseDialog>()); continue; }   // the review's and share's own dialog
				GameObject dialog = Child(holder.gameObject, f.Name);
				Type handler = dialogs.GetValueOrDefault(holder.GetType().Name + "." + f.Name);
				if (f.Name == "DialogHowToPlay") handler = typeof(MenuHowToPlayManager);
				else if (f.Name == "DialogCampaignList") handler = typeof(MenuCampaignDialogManager);
				else dialog.AddComponent<MenuBaseDialog>();
				if (handler != null) dialog.AddComponent(handler);
				f.SetValue(holder, dialog.GetComponent<MenuBaseDialog>());
				Engine.FillReferences(dialog);
			}
		foreach (MenuBaseDialog dialog in All<MenuBaseDialog>(roots)) dialog.RootDialog.SetActive(false);

		// The weekly ranking result: its list of ranking items (made from the item prefab) in a scroll view.
		MenuWeeklyRankingManager weekly = Get<MenuBaseDialog>(manager, "dialogWeeklyRankingResult").GetComponent<MenuWeeklyRankingManager>();
		Set(weekly, "DetailResource", RankingItemPrefab());
		RankingView(Get<MenuWeeklyRankingManager.ViewDetail>(weekly, "RankingViewDetail"), weekly.gameObject);

		// Dialogs open and close at once: their open and close events end in OnOpenFinish / OnCloseFinish.
		foreach (MenuBaseDialog dialog in All<MenuBaseDialog>(roots))
		{
			Calls(dialog.EventOpen, dialog, "OnOpenFinish");
			Calls(dialog.EventClose, dialog, "OnCloseFinish");
		}
		Calls(weekly.GetComponent<MenuBaseDialog>().EventClose, weekly, "OnCloseFinish");
		MenuBaseDialog box = Get<MenuBaseDialog>(manager, "messageDialogBox");
		Calls(box.EventClose, box.GetComponent<MenuDialogMessageBoxHandler>(), "OnCloseFinish");
		// The options dialog opens with a scale tween whose end makes it open, so that the switches it sets while
		// opening don't act as taps.
		TweenScale optionsOpening = Tween<TweenScale>(options.RootDialog);
		options.EventOpen.Entries.Clear();
		Calls(options.EventOpen, optionsOpening, "ResetToBeginning", "PlayForward");
		Ends(optionsOpening, options, "OnOpenFinish");

		// Options: four on/off toggles, each showing one of two images.
		foreach (string group in new[] { "GroupSE", "GroupBGM", "GroupPushNotification", "GroupFacebook" })
		{
			ToggleImageGroup toggle = Child(options.gameObject, group).AddComponent<ToggleImageGroup>();
			Set(toggle, "Images", new[] { Child(toggle.gameObject, "Off"), Child(toggle.gameObject, "On") });
			Set(options, group, toggle);
		}
		// Options: the achievements button (its sign-in label follows it), the purchase info's paid and free gold tuna counts.
		Child(options.RootDialog, "ButtonAchievement");
		foreach (string count in new[] { "PurchaseItemNum", "FreeItemNum" }) Child(options.DialogPurchaseItemInfo.RootDialog, count).AddComponent<UILabel>();

		// The status bar's titles, one per title id, slide in and out.
		MenuStatusBar statusBar = Get<MenuStatusBar>(manager, "StatusBar");
		statusBar.TitleTweeners = Enum.GetNames(typeof(MenuStatusBar.TitleId)).Select(n => Tween<TweenPosition>(Child(statusBar.gameObject, "Title" + n))).ToArray();

		// Shop: its item (a coin or gold tuna pack with a buy button), made from the item prefab.
		MenuShopDialogManager shop = Get<MenuShopDialogManager>(Get<MenuSubMenuOpenTypeDialogManager>(Get<MenuCockpitPanel>(manager, "CockpitPanel"), "SubMenuDialog"), "ShopDialog");
		GameObject shopItem = Engine.CreatePrefab("ShopItem", typeof(MenuShopItem), typeof(UIDragScrollView));
		Engine.FillReferences(shopItem);
		GameObject buy = Get<GameObject>(shopItem.GetComponent<MenuShopItem>(), "buttonBuy");
		buy.AddComponent<BoxCollider>();
		buy.AddComponent<UISprite>();
		Set(shop, "ShopItemResource", shopItem);

		// Mail box: its item (subject, icon, frame) made from the item prefab. Stamina: its recovery dialog, and the
		// texts of the recovery's and the share's results.
		MenuMailBoxDialogManager mailBox = Get<MenuMailBoxDialogManager>(statusBar, "mailBoxDialog");
		GameObject mailItem = Engine.CreatePrefab("MessageItem", typeof(MenuMailBoxItem), typeof(BoxCollider));
		Engine.FillReferences(mailItem);
		Set(mailBox, "MessageItemNotification", mailItem);
		Get<UISprite>(mailBox, "buttonItemRecieve").gameObject.AddComponent<BoxCollider>();
		MenuRecoveryStaminaDialogManager recovery = Get<MenuRecoveryStaminaDialogManager>(manager, "dialogStaminaAttention");
		Set(Get<MenuStaminaDialogManager>(statusBar, "staminaDialog"), "DialogAttention", recovery.gameObject);
		Child(Get<MenuBaseDialog>(recovery, "m_resultDialog").RootDialog, "LabelText").AddComponent<UILabel>();
		Child(Get<MenuBaseDialog>(Get<MenuBaseDialog>(manager, "dialogShare").GetComponent<MenuShareHandler>(), "resultDialog").RootDialog, "LabelText").AddComponent<UILabel>();

		// Rankings on the home (shown once the home opens): friends' and global lists, each from the ranking item prefab, with their tab captions.
		MenuRankingManager rankings = roots.Select(r => r.GetComponent<MenuRankingManager>()).First(m => m != null);
		Set(rankings, "DetailResource", RankingItemPrefab());
		Set(rankings, "FacebookLoginInviteResource", Engine.CreatePrefab("FacebookLoginInvite"));
		foreach (string view in new[] { "FriendViewDetail", "GlobalViewDetail" })
		{
			object detail = Get<object>(rankings, view);
			RankingView(detail, Child(rankings.gameObject, view));
			Set(detail, "ButtonCaption", Child(rankings.gameObject, view + "Caption").AddComponent<UILabel>());
		}
		Get<UIDragScrollView>(rankings, "ScrollViewBackground").gameObject.AddComponent<UISprite>();
		MenuHomeManager home = Get<MenuHomeManager>(manager, "HomeMenu");
		home.RootPanel.SetActive(false);
		// The home slides in (the screen takes taps again) and out (it hides).
		Ends(home.ContentsPositionTweener, manager, "ScreenUnlock", TweenDirections.BottomToCenter, TweenDirections.LeftToCenter, TweenDirections.RightToCenter);
		Ends(home.ContentsPositionTweener, home, "OnFinishTweenOut", TweenDirections.CenterToLeft, TweenDirections.CenterToRight);
		rankings.transform.SetParent(home.RootPanel.transform, false);

		// Tricks: the list of the master's tricks, each from the trick prefab.
		MenuTrickDialogManager tricks = roots.Select(r => r.GetComponent<MenuTrickDialogManager>()).First(t => t != null);
		tricks.ScrollView.AddComponent<UIScrollView>();
		tricks.ScrollViewGrid.AddComponent<UIGrid>();
		tricks.RecourceTrickDetail = Engine.CreatePrefab("TrickDetail", typeof(MenuTrickDetail));
		Engine.FillReferences(tricks.RecourceTrickDetail);

		// Campaigns: the list item (its subject label) and the refusal dialog's text.
		MenuCampaignDialogManager campaigns = (MenuCampaignDialogManager)options.DialogCampaignList;
		GameObject campaignItem = Engine.CreatePrefab("CampaignItem", typeof(BoxCollider));
		Engine.CreateChild(campaignItem, "LabelSubject", typeof(UILabel));
		Set(campaigns, "CampainItem", campaignItem);
		Child(Get<MenuBaseDialog>(Get<MenuCampaignInputManager>(campaigns, "dialogInput"), "DialogNG").RootDialog, "NGText").AddComponent<UILabel>();

		// Stage select: the cat's sprite animation, the background sprite and its colour per level range,
		// six stage buttons; it slides in (the screen takes taps again) and out, and hides when out; the level arrows' black mask (a sprite) shows the
		// new level when dark; the cursor shows the cat's profile balloon (hidden, it scales in) while the cat is pressed.
		MenuMarshalingStageSelect stageSelect = Get<MenuMarshalingStageSelect>(manager, "MarshalingStageSelectMenu");
		stageSelect.RootPanel.SetActive(false);
		Get<UISprite>(stageSelect, "spriteNekoImage").gameObject.AddComponent<UISpriteAnimation>();
		Get<GameObject>(stageSelect, "backgroundObject").AddComponent<UISprite>();
		Set(stageSelect, "backgroundColors", new Color32[] { new Color32(40, 40, 90, 255), new Color32(60, 30, 80, 255), new Color32(90, 30, 30, 255), new Color32(10, 10, 10, 255) });
		Set(stageSelect, "StageObjects", Enumerable.Range(1, 6).Select(id => Stage(stageSelect.RootPanel, id)).ToArray());
		Ends(stageSelect.ContentsPositionTweener, stageSelect, "OnFinishTweenOut", TweenDirections.CenterToLeft, TweenDirections.CenterToRight);
		Ends(stageSelect.ContentsPositionTweener, manager, "ScreenUnlock", TweenDirections.LeftToCenter, TweenDirections.RightToCenter);
		TweenAlpha levelChange = Get<TweenAlpha>(stageSelect, "levelChangeBlackMaskAlphaTweener");
		levelChange.gameObject.AddComponent<UISprite>();
		Ends(levelChange, stageSelect, "OnFinishBlackMaskAlphaTween");
		GameObject balloon = Get<GameObject>(stageSelect, "nekoProfileBalloon");
		Tween<TweenScale>(balloon);
		balloon.SetActive(false);
		Set(Get<GameObject>(stageSelect, "CursorObject").AddComponent<MenuMarshalingStageSelectCursor>(), "profileBalloon", balloon);

		// Item select: the four card items to take along, the sally animation; it slides in (the screen takes taps again) and out.
		MenuMarshalingItemSelect itemSelect = Get<MenuMarshalingItemSelect>(manager, "MarshalingItemSelectMenu");
		itemSelect.RootPanel.SetActive(false);
		Set(itemSelect, "Items", new[] { MasterCardItem.TYPE.NEKO_PLUS, MasterCardItem.TYPE.SCORE_UP, MasterCardItem.TYPE.ATK_UP, MasterCardItem.TYPE.COIN_UP }.Select(t => SelectItem(itemSelect.RootPanel, t)).ToArray());
		MenuMarshalingStep2RiseSunshine sunshine = itemSelect.RiseSunshine;
		foreach (string part in new[] { "Front", "Center", "Back", "Last" }) Tween<TweenPosition>(Get<GameObject>(sunshine, part));
		Get<GameObject>(sunshine, "Last").AddComponent<MenuPatternAnimation>().Frames = new[] { new MenuPatternAnimation.Frame { SpriteName = "sally_01", FrameTime = 0.2f } };
		Ends(itemSelect.ContentsPositionTweener, itemSelect, "OnFinishRightIn", TweenDirections.RightToCenter);
		Ends(itemSelect.ContentsPositionTweener, manager, "ScreenUnlock", TweenDirections.RightToCenter);
		Ends(itemSelect.ContentsPositionTweener, itemSelect, "OnFinishRightOut", TweenDirections.CenterToRight);

		// Power gauges: five paw marks of five power each.
		foreach (MenuNikukyuPowerGauge gauge in All<MenuNikukyuPowerGauge>(roots))
		{
			gauge.OneUnitPower = 5;
			gauge.MaxPower = 25;
			gauge.OnSpriteName = "nikukyu_on";
			gauge.OffSpriteName = "nikukyu_off";
			gauge.Images = Enumerable.Range(1, 5).Select(i => Child(gauge.gameObject, "Paw" + i).AddComponent<UISprite>()).ToArray();
		}

		// Character select: the tree of the master's cats, each a button; the cat's dialog with its shot preview and its
		// buy buttons among its buttons, then the buy confirmation and the bought dialog, or the cat's 4-panel manga;
		// each dialog's close returns to the screen.
		MenuCharaSelectManager charaSelect = Get<MenuCharaSelectManager>(manager, "CharacterSelectMenu");
		foreach (MasterCharacter.Detail cat in MasterData.Instance.Characters.details.Where(d => d.ID > 0))
		{
			GameObject icon = Child(charaSelect.charaTreeRoot, "Chara" + cat.ID.ToString("D2"));
			icon.AddComponent<UIButton>();
			icon.AddComponent<BoxCollider>();
			icon.AddComponent<MenuCharaSelectTreeIcon>().charaId = cat.ID;
			Engine.FillReferences(icon);
		}
		MenuCharaSelectDialogManager charaDialog = charaSelect.charaSelectDialog;
		charaDialog.transRoot.gameObject.SetActive(false);
		Child(Child(Child(charaDialog.shotPreview.gameObject, "Root"), "Field"), "Player");
		Child(charaDialog.shotPreview.transform.Find("Root/Field").gameObject, "PlayerShot");
		foreach (UIButton button in new[] { charaDialog.buttonBuyCoin, charaDialog.buttonBuyJem }) button.transform.SetParent(charaDialog.buttonBase.transform, false);
		TweenDialog(charaDialog, charaDialog.alphaTween, charaSelect, "OnDialogClose");
		TweenDialog(charaDialog.MangaDialog, charaDialog.MangaDialog.scaleTween, charaSelect, "OnDialogClose");
		TweenDialog(charaDialog.menuCharaBuyOrLevelupConfirmDialog, charaDialog.menuCharaBuyOrLevelupConfirmDialog.alphaTween, charaSelect, "OnDialogClose");
		MenuCharaBuyDecidedDialog bought = charaDialog.menuCharaBuyOrLevelupConfirmDialog.menuCharaBuyDecidedDialog;
		TweenDialog(bought, bought.alphaTween, charaSelect, "OnDialogClose");
		Ends(charaSelect.ContentsPositionTweener, charaSelect, "OnFinishContentsPositionTweener", TweenDirections.RightToCenter, TweenDirections.CenterToRight);

		// Laboratory: the four card items' buttons, lab ware sprites (each scaling when chosen) and levels; the level-up
		// confirmation and its result dialogs return to the laboratory.
		MenuLaboratoryManager lab = Get<MenuLaboratoryManager>(manager, "LaboratoryManager");
		lab.ItemButtonSprite = Enumerable.Range(0, 4).Select(i => Child(lab.ContentsRoot, "ItemButton" + i).AddComponent<UISprite>()).ToArray();
		lab.ItemSpr = Enumerable.Range(0, 4).Select(i => { UISprite ware = Child(lab.ContentsRoot, "LabWare" + i).AddComponent<UISprite>(); Tween<TweenScale>(ware.gameObject); return ware; }).ToArray();
		lab.ItemCurrentLavels = Enumerable.Range(0, 4).Select(i => Child(lab.ContentsRoot, "ItemLevel" + i).AddComponent<UILabel>()).ToArray();
		lab.ItemCurrentMaxLavels = Enumerable.Range(0, 4).Select(i => Child(lab.ContentsRoot, "ItemLevelMax" + i)).ToArray();
		TweenDialog(lab.LevelupConfirmDialog, lab.LevelupConfirmDialog.alphaTween, lab, "OnDialogClose");
		MenuLaboratoryLevelupDecidedDialog levelUp = lab.LevelupConfirmDialog.menuItemLevelupDecidedDialog;
		TweenDialog(levelUp, levelUp.alphaTween, lab, "OnDialogClose");
		Ends(lab.ContentsPositionTweener, lab, "OnFinishContentsPositionTweener", TweenDirections.LeftToCenter, TweenDirections.CenterToLeft);

		// Treasure: ten cats on the table, five dropping ones (each reports its drop's end), the three count digits,
		// the balloon and the open button's tweens.
		MenuTreasureManager treasure = Get<MenuTreasureManager>(manager, "Treasure");
		treasure.Nekos = Enumerable.Range(0, 10).Select(i => Child(treasure.ContentsRoot, "Neko" + i)).ToArray();
		treasure.DropNekos = Enumerable.Range(0, 5).Select(i => Child(treasure.ContentsRoot, "DropNeko" + i)).ToArray();
		for (int i = 0; i < 5; i++) Ends(Tween<TweenPosition>(treasure.DropNekos[i]), treasure, "OnNekoDorpFinished0" + i);
		treasure.NekoCounts = Enumerable.Range(0, 3).Select(i => Child(treasure.ContentsRoot, "NekoCount" + i).AddComponent<UISprite>()).ToArray();
		Tween<TweenPosition>(treasure.Baloon);
		Tween<TweenScale>(treasure.TakarabakoOpenButton.gameObject);
		Ends(treasure.ContentsPositionTweener, treasure, "OnFinishContentsPositionTweener", TweenDirections.LeftToCenter, TweenDirections.CenterToLeft);
		// The treasure's opening: its background fades (the end calls OnTweenFinich), its contents scale, the box moves,
		// shakes in its root, lights and whites out, then the telop; its card, coin and page bonus popups are hidden at
		// the start, fade their background (the end calls OnTweenFinich) and scale and fade their contents; the coin
		// popup's close calls the screen's OnDialogClose (the screen sets the other two).
		MenuTreasureItemGet itemGet = treasure.itemGet;
		itemGet.ContentsRoot.SetActive(false);
		Ends(Tween<TweenAlpha>(itemGet.Background), itemGet, "OnTweenFinich");
		Tween<TweenScale>(itemGet.ContentsRoot);
		itemGet.Takarabako.AddComponent<UISprite>();
		itemGet.Light.AddComponent<UISprite>();
		Tween<TweenPosition>(itemGet.TakarabakoRoot);
		Tween<TweenAlpha>(itemGet.Whiteout);
		Tween<TweenPosition>(itemGet.Telop.gameObject);
		foreach (MonoBehaviour popup in new MonoBehaviour[] { treasure.cardCollectionPopup, treasure.coinGetPopup, treasure.cardCollectionBonusPopup })
		{
			GameObject contents = Get<GameObject>(popup, popup is MenuTreasureCoinGetPopup ? "contentsRoot" : "contextsRoot"), background = Get<GameObject>(popup, "Background");
			Ends(Tween<TweenAlpha>(background), popup, "OnTweenFinich");
			Tween<TweenScale>(contents);
			Tween<TweenAlpha>(contents);
			contents.SetActive(false);
			background.SetActive(false);
		}
		treasure.coinGetPopup.OnClose = new EventDelegate(treasure, "OnDialogClose");

		// Card collection: a page of six cards, each with its new mark, face and number.
		MenuCardCollectionManager collection = Get<MenuCardCollectionManager>(manager, "CardCollectionMenu");
		collection.contentsRoot.SetActive(false);
		collection.card = Enumerable.Range(0, 6).Select(i => Child(collection.contentsRoot, "Card" + i)).ToArray();
		collection.newIcons = collection.card.Select(c => Child(c, "New")).ToArray();
		collection.charaIcons = collection.card.Select(c => Child(c, "Face").AddComponent<UITexture>()).ToArray();
		collection.charaNos = collection.card.Select(c => Child(c, "No").AddComponent<UILabel>()).ToArray();
		Ends(collection.ContentsPositionTweener, collection, "OnFinishContentsPositionTweener", TweenDirections.LeftToCenter, TweenDirections.CenterToLeft);

		// Card item list: a page of six cards numbered 1 to 6 (each a button); its detail, level-up and report dialogs
		// open and close with alpha and scale tweens whose end calls their OnTweenFinish.
		GameObject cardItems = Get<GameObject>(Get<MenuCardItemListManager>(manager, "ItemCardListMenu"), "contentsRoot");
		cardItems.SetActive(false);
		MenuCardItemListPageManager cardPage = Child(cardItems, "Page").AddComponent<MenuCardItemListPageManager>();
		MonoBehaviour[] cardDialogs = { Child(cardItems, "Detail").AddComponent<MenuCardItemDetailDialog>(), Child(cardItems, "Levelup").AddComponent<MenuCardItemLevelupConfirmDialog>(), Child(cardItems, "Report").AddComponent<MenuCardItemReportDialog>() };
		Set(cardPage, "mCardObject", Enumerable.Range(1, 6).Select(i => { GameObject card = Child(cardItems, "Card" + i); card.AddComponent<UISprite>(); card.AddComponent<BoxCollider>(); MenuCardItemMiniObject mini = card.AddComponent<MenuCardItemMiniObject>(); Set(mini, "mObjectNo", (byte)i); return mini; }).ToArray());
		Engine.FillReferences(cardItems);
		Get<UISprite>(cardDialogs[0], "buttonNext").gameObject.AddComponent<BoxCollider>();
		foreach (MonoBehaviour dialog in cardDialogs)
		{
			Ends(Tween<TweenAlpha>(dialog.gameObject), dialog, "OnTweenFinish");
			Tween<TweenScale>(dialog.gameObject);
			dialog.gameObject.SetActive(false);
		}

		// Login bonus: ten stamps that scale in; closing the bonus lets its table close too.
		MenuLoginBonusTableDialogManager bonusTable = Get<MenuLoginBonusTableDialogManager>(manager, "dialogLoginBonusTable");
		bonusTable.Stamps = Enumerable.Range(1, 10).Select(i => { GameObject g = Child(bonusTable.RootDialog, "Stamp" + i); Tween<TweenScale>(g); return g; }).ToArray();
		Calls(bonusTable.BonusDialog.EventClose, bonusTable, "BuildCloseFlag", "Close");

		// How to play: a button per tutorial; the tutorial's window scales on its contents and reports its end.
		MenuHowToPlayManager howToPlay = (MenuHowToPlayManager)options.DialogHowToPlay;
		for (int i = 1; i <= 5; i++) Child(howToPlay.RootDialog, "ButtonTutorial" + i);
		MenuTutorialManager tutorial = Get<MenuTutorialManager>(manager, "tutorialManager");
		tutorial.gameObject.SetActive(false);
		tutorial.scaleTween = Tween<TweenScale>(tutorial.ContentsRoot);
		Ends(tutorial.scaleTween, tutorial, "OnTweenFinich");

		// The prologue: background fade, window scale, TV slide, balloon scale; it reports its close to the manager.
		MenuPrologueManager prologue = Get<MenuPrologueManager>(manager, "dialogPrologue");
		Ends(Tween<TweenAlpha>(prologue.Background), prologue, "OnTweenFinich");
		Tween<TweenScale>(prologue.ContentsRoot);
		Ends(Tween<TweenPosition>(prologue.Tv), prologue, "OnTvTweenFinich");
		Ends(Tween<TweenScale>(prologue.Fukidasi), prologue, "OnFukidasiTweenFinich");
	}

	/// <summary>A dialog that opens and closes with tweens, placed on the screen that opens it: hidden at the start,
	/// its tween's end calls its OnTweenFinish, and its OnClose delegate calls the method on the screen.</summary>
	static void TweenDialog(MonoBehaviour dialog, UITweener tween, MonoBehaviour closeTarget, string closeMethod)
	{
		dialog.transform.SetParent(closeTarget.transform, false);
		if (!(dialog is MenuCharaSelectDialogManager)) dialog.gameObject.SetActive(false);
		Ends(tween, dialog, "OnTweenFinish");
		EventDelegate onClose = Get<EventDelegate>(dialog, "OnClose");
		onClose.target = closeTarget;
		onClose.methodName = closeMethod;
	}

	enum TweenDirections { LeftToCenter, CenterToLeft, CenterToRight, RightToCenter, BottomToCenter }

	/// <summary>The screen's contents tweener calls the method when it ends moving in those directions.</summary>
	static void Ends(MenuContentsTweener tweener, MonoBehaviour target, string method, params TweenDirections[] directions)
	{
		foreach (TweenDirections d in directions) Get<List<EventDelegate>>(tweener, "OnFinish" + d).Add(new EventDelegate(target, method));
	}

	static MenuMarshalingStageObject Stage(GameObject parent, int id)
	{
		MenuMarshalingStageObject stage = Child(parent, "Stage" + id).AddComponent<MenuMarshalingStageObject>();
		Set(stage, "stageId", id);
		Engine.FillReferences(stage.gameObject);
		return stage;
	}

	static MenuMarshalingItemSelectItemObject SelectItem(GameObject parent, MasterCardItem.TYPE type)
	{
		MenuMarshalingItemSelectItemObject item = Child(parent, type.ToString()).AddComponent<MenuMarshalingItemSelectItemObject>();
		Set(item, "itemType", type);
		Engine.FillReferences(item.gameObject);
		Get<TweenScale>(item, "scaleTweener").enabled = false;
		return item;
	}

	/// <summary>A ranking list's item: rank, score, name, leader cat, avatar; a tap on it shows the profile.</summary>
	static GameObject RankingItemPrefab()
	{
		GameObject prefab = Engine.CreatePrefab("RankingItem", typeof(MenuRankingItem), typeof(UIDragScrollView), typeof(BoxCollider));
		Engine.FillReferences(prefab);
		return prefab;
	}

	/// <summary>A ranking view: the scroll view, the grid for short lists and the wrapping content for long ones.</summary>
	static void RankingView(object view, GameObject parent)
	{
		GameObject scrollView = Child(parent, "ScrollView");
		scrollView.AddComponent<UIScrollView>();
		Set(view, "ScrollView", scrollView);
		Set(view, "RootGrid", Child(scrollView, "Grid").AddComponent<UIGrid>());
		Set(view, "RootContent", Child(scrollView, "Content").AddComponent<UIWrapContent>());
	}

	static GameObject Child(GameObject parent, string name) => Engine.CreateChild(parent, name);

	/// <summary>The dialog event calls the target's methods in order.</summary>
	static void Calls(Actions actions, MonoBehaviour target, params string[] methods)
	{
		foreach (string m in methods) actions.Entries.Add(new DelegateUtility.Action { Target = target, Method = target.GetType().Name + "." + m });
	}

	static T[] All<T>(GameObject[] roots) => roots.SelectMany(r => r.GetComponentsInChildren<T>(true)).ToArray();

	static FieldInfo[] Fields(Type type) =>
		type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Concat(type.BaseType != null && type.BaseType != typeof(MonoBehaviour) ? Fields(type.BaseType) : new FieldInfo[0])
			.Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), true)).ToArray();

	static T Get<T>(object holder, string field) => (T)Fields(holder.GetType()).First(f => f.Name == field).GetValue(holder);
	static void Set(object holder, string field, object value) => Fields(holder.GetType()).First(f => f.Name == field).SetValue(holder, value);

	/// <summary>The tween of that kind on the object, not playing until called (as the scene holds it).</summary>
	static T Tween<T>(GameObject go) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.enabled = false;
		return tween;
	}

	/// <summary>The tween's end calls the method.</summary>
	static void Ends(UITweener tween, MonoBehaviour target, string method) => tween.onFinished.Add(new EventDelegate(target, method));
}
