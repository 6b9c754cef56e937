using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game scene (GameMainController and what it holds) playing stages, against the game server stand-in.</summary>
public class GameTests : Run, IDisposable
{
	static readonly string Server = GameServerStandIn.Start();

	public GameTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", Server);
		GameServerStandIn.MaintenanceBody = null;
		GameServerStandIn.RequiredVersion = null;
		GameHost.Boot();
		Engine.RethrowScriptExceptions = true;
		UnityEngine.Random.seed = 7;
	}

	public new void Dispose()
	{
		Engine.RethrowScriptExceptions = false;
		Input.SetTouches();
		base.Dispose();
	}

	static T Field<T>(object o, string name) =>
		(T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)?.GetValue(o)
		?? (T)typeof(GameMainController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

	static string State(GameMainController main) => Field<object>(main, "stateValue").ToString();

	static void Call<T>(Action<NetworkHandleHolder<T>> request) where T : MonoBehaviour
	{
		string outcome = null;
		request(new NetworkHandleHolder<T>(m => outcome = "Complete", m => outcome = "Error", m => outcome = "Maintenance", m => outcome = "VersionDifferent"));
		Assert.True(Engine.RunUntil(() => outcome != null, 3000, 1));
		Assert.Equal("Complete", outcome);
	}

	static void Login()
	{
		NetworkLoginManager login = NetworkLoginManager.Instance;
		Call<NetworkLoginManager>(login.PostEntry);
		Call<NetworkLoginManager>(login.PostLogin);
		Call<NetworkLoginManager>(login.GetUserData);
		Call<NetworkLoginManager>(login.GetCatList);
		Call<NetworkLoginManager>(login.GetStageList);
		Call<NetworkLoginManager>(login.GetItemList);
		Call<NetworkLoginManager>(login.GetFriendRanking);
	}

	/// <summary>Leaves the arguments of a play of the stage as the menu's play start does, and loads the stage scene.</summary>
	static GameMainController EnterStage(int level, int stage, bool playStart)
	{
		if (playStart)
		{
			var menu = new GameObject("PlayStart").AddComponent<MenuNetworkPutPlayStart>();
			bool started = false;
			menu.PutPlayStart(level, stage, 1, new MasterCardItem.TYPE[0], m => started = true, m => { });
			Assert.True(Engine.RunUntil(() => started, 3000, 1));
		}
		Global.Instance.GameArgument.Level = level;
		Global.Instance.GameArgument.Stage = stage;
		Global.Instance.GameArgument.CharacterId = 1;
		Application.LoadLevel("Stage01");
		Engine.RunFrames(3);
		return GameMainController.GetInstance();
	}

	/// <summary>Drags a finger across the screen until the leader stands under x.</summary>
	static void MoveTo(GameMainController main, float x)
	{
		float finger = 320f;
		Input.SetTouches(new Touch { position = new Vector2(finger, 200f), phase = TouchPhase.Began });
		Engine.Frame();
		for (int i = 0; i < 30; i++)
		{
			float dx = x - main.player.leaderPlayerChara.transform.position.x;
			if (Mathf.Abs(dx) < 8f) break;
			finger += Mathf.Clamp(dx, -30f, 30f);
			Input.SetTouches(new Touch { position = new Vector2(finger, 200f), phase = TouchPhase.Moved });
			Engine.Frame();
		}
		Input.SetTouches();
	}

	/// <summary>Plays as a player would: stands under the lowest enemy that can be hit, out of the way of a boss
	/// that dives, closes the tutorial and answers the game over dialog; until the condition holds.</summary>
	internal static bool Play(GameMainController main, Func<bool> until, int seconds)
	{
		for (int frame = 0; frame < seconds * 60; frame += 5)
		{
			if (until()) return true;
			Engine.RunFrames(5);
			if (main == null) return until();
			if (main.TutorialManager.IsOpen() && main.TutorialManager.ContentsRoot.activeSelf && Field<bool>(main.TutorialManager, "isOpenState") == false)
				main.TutorialManager.OnBackButton();
			if (State(main) == "GAMEOVER" && Field<int>(main, "subState") == 2) main.hudManager.PopUp_GameOverDialog.OnOkButton();
			if (!main.IsStage()) continue;
			GameEnemyBase[] enemies = main.transEnemy.GetComponentsInChildren<GameEnemyBase>();
			Vector3 leader = main.player.leaderPlayerChara.transform.position;
			GameEnemyBase[] threats = enemies.Where(e => e.transform.position.y < leader.y + 240f && Mathf.Abs(e.transform.position.x - leader.x) < 120f).ToArray();
			GameEnemyBase target = enemies.Where(e => e.hp > 0 && e.GetComponent<Collider>() != null && e.GetComponent<Collider>().enabled)
				.OrderBy(e => e.transform.position.y).FirstOrDefault();
			if (threats.Length > 0) MoveTo(main, new[] { 80f, 320f, 560f }.OrderByDescending(x => enemies.Where(e => e.transform.position.y < leader.y + 240f).Select(e => Mathf.Abs(e.transform.position.x - x)).DefaultIfEmpty(999f).Min()).First());
			else if (target != null) MoveTo(main, target.transform.position.x);
		}
		return until();
	}

	[Fact]
	public void StagePlaysFromReadyThroughItsWavesToTheResultItUploads()
	{
		Login();
		GameMainController main = EnterStage(1, 1, true);
		bool sawBoss = false, pickedUp = false;
		Assert.True(Play(main, () =>
		{
			sawBoss |= UnityEngine.Object.FindObjectOfType<GameBoss01>() != null;
			pickedUp |= main.player.coin > 0;
			return Field<object>(main.hudManager.ResultDialog, "state").ToString() == "InputWaiting";
		}, 300));
		Console.WriteLine("OUT: " + State(main) + " score=" + main.player.score + " kills=" + main.player.destoryEnemyNum + " boss=" + main.player.destoryBossNum + " coin=" + main.player.coin + " result=" + main.hudManager.ResultScore);
		Assert.True(sawBoss && pickedUp);
		Assert.True(main.player.destoryEnemyNum > 0 && main.player.score > 0);

		GameResultDialog result = main.hudManager.ResultDialog;
		if (result.RootHighScoreContents.activeSelf) result.OnClickHighScoreOK();
		if (result.RootRankUpContents.activeSelf) result.OnClickRankUpOK();
		int score = main.hudManager.ResultScore;
		Assert.Equal(score, main.hudManager.ResultAllScoreValues.Value);
		Call<NetworkLoginManager>(NetworkLoginManager.Instance.GetUserData);
		Assert.Equal(score, Global.Instance.User.HighScore);

		result.OnClickExitButton();
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainMenu", 600));
	}

	[Theory]
	[InlineData(1, false, "GameBoss01")]
	[InlineData(1, true, "GameBoss02")]
	[InlineData(2, false, "GameBoss03")]
	[InlineData(2, true, "GameBoss04")]
	[InlineData(3, true, "GameBoss05")]
	[InlineData(4, true, "GameBoss08")]
	[InlineData(5, true, "GameBoss09")]
	[InlineData(6, false, "GameBoss10")]
	[InlineData(6, true, "GameBoss11")]
	public void Boss(int stage, bool final, string boss)
	{
		Login();
		GameMainController main = EnterStage(1, stage, false);
		if (final) main.stage.SetJump_StageBoss(); else main.stage.SetJump_MiddleBoss();
		GameEnemyBase found = null;
		Assert.True(Play(main, () => (found = (GameEnemyBase)UnityEngine.Object.FindObjectOfType(Engine.FindType(boss))) != null, 60));
		for (int i = 0; i < 100 && found; i++)
		{
			Play(main, () => !found, 1);
			Console.WriteLine("OUT: " + boss + " t=" + i + " " + State(main) + " score=" + main.player.score + " boss=" + main.player.destoryBossNum + " chara=" + main.player.charaCount
				+ " E:" + string.Join(",", main.transEnemy.GetComponentsInChildren<GameEnemyBase>().Select(e => e.name.Replace("(Clone)", "") + e.transform.position + "/" + e.hp + "/" + e.mEnemyType + "/" + Field<int>(e, "barrierHp"))));
		}
		Console.WriteLine("OUT: " + boss + " END " + State(main) + " defeated=" + main.player.destoryBossNum);
	}
}
