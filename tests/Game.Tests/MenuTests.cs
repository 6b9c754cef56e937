using System;
using UnityEngine;
using Xunit;

/// <summary>The maintenance and menu scenes as a player reaches them, against the game server stand-in.</summary>
public class MenuTests : Run
{
	static readonly string Server = GameServerStandIn.Start();

	public MenuTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", Server);
		GameServerStandIn.MaintenanceBody = null;
		GameServerStandIn.RequiredVersion = null;
	}

	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	[Fact]
	public void MaintenanceScreenShowsTheServersNoticeAndItsStartButtonGoesToTheTitle()
	{
		GameServerStandIn.MaintenanceBody = "ただいまメンテナンス中です";
		GameHost.Boot();
		UILabel notice = Find<UILabel>("MaintenanceLabel");
		Assert.True(Engine.RunUntil(() => notice.text != "", 3000, 1));
		Assert.Equal("ただいまメンテナンス中です", notice.text);

		UnityEngine.Object.FindObjectOfType<MaintenanceManager>().OnClickStartButton();
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Title", 600));
	}
}
