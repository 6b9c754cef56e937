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
		foreach (var t in new[] { typeof(FacebookController), typeof(MitchiriIAB) }) if (!GameHost.CommonObjectComponents.Contains(t)) GameHost.CommonObjectComponents.Add(t);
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
}
