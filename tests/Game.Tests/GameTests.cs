using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>A run of the game scene: the game started, script exceptions thrown into the test, a fixed random seed.</summary>
public abstract class GameRun : ServerRun, IDisposable
{
	protected GameRun()
	{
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
}

/// <summary>The game scene (GameMainController and what it holds) playing stages, against the game server stand-in.</summary>
public class GameTests : GameRun
{
	internal static T Field<T>(object o, string name) =>
		(T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)?.GetValue(o)
		?? (T)typeof(GameMainController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

	internal static string State(GameMainController main) => Field<object>(main, "stateValue").ToString();

	internal static void Login()
	{
		NetworkLoginManager login = NetworkLoginManager.Instance;
		foreach (Action<NetworkHandleHolder<NetworkLoginManager>> request in new Action<NetworkHandleHolder<NetworkLoginManager>>[]
			{ login.PostEntry, login.PostLogin, login.GetUserData, login.GetCatList, login.GetStageList, login.GetItemList, login.GetFriendRanking })
			Assert.Equal("Complete", NetworkTests.Call(request));
	}

	/// <summary>Leaves the arguments of a play of the stage as the menu's play start does, and loads the stage scene.</summary>
	internal static GameMainController EnterStage(int level, int stage, bool playStart, string scene = "Stage01")
	{
		if (playStart)
		{
			var menu = new GameObject("PlayStart").AddComponent<MenuNetworkPutPlayStart>();
			bool started = false;
			menu.PutPlayStart(level, stage, 1, new MasterCardItem.TYPE[0], m => started = true, m => { });
			Until(() => started);
		}
		Global.Instance.GameArgument.Level = level;
		Global.Instance.GameArgument.Stage = stage;
		Global.Instance.GameArgument.CharacterId = 1;
		Application.LoadLevel(scene);
		Engine.RunFrames(3);
		return GameMainController.GetInstance();
	}

	/// <summary>Drags a finger across the screen until the leader stands under x.</summary>
	internal static void MoveTo(GameMainController main, float x)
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

	/// <summary>Plays as a player would, until the condition holds: stands under the lowest enemy that can be hit,
	/// moves out of the way of what comes down on the cats, closes the tutorial and answers the game over dialog.</summary>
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
			if (threats.Length > 0)
			{
				float[] near = enemies.Where(e => e.transform.position.y < leader.y + 240f && e.transform.position.y > leader.y - 80f).Select(e => e.transform.position.x).ToArray();
				MoveTo(main, Enumerable.Range(0, 14).Select(i => 60f + 40f * i).OrderByDescending(x => near.Select(n => Mathf.Abs(n - x)).DefaultIfEmpty(999f).Min()).ThenBy(x => Mathf.Abs(x - leader.x)).First());
			}
			else if (target != null) MoveTo(main, target.transform.position.x);
		}
		return until();
	}

	[Fact]
	public void StagePlaysFromReadyThroughItsWavesToTheResultItUploadsAndRanksUpPastAFriend()
	{
		FB.User = new FB.Account("fb-rankup", "Kuro", "token-rankup");   // a friend: on another device, linked to Facebook
		Restart("friend");
		GameHost.Boot();
		FacebookController.Instance.FacebookLogin();
		Until(() => FB.IsLoggedIn);
		Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.PostEntry));
		Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.AutoLogin));
		uint friend = NetworkLoginManager.Instance.UserId;
		object record = ServerRecord(friend);
		record.GetType().GetField("HighScore").SetValue(record, 100u);
		FB.User = null;
		Restart();
		GameHost.Boot();

		Login();
		GameMainController main = EnterStage(1, 1, true);
		bool sawBoss = false, pickedUp = false;
		Assert.True(Play(main, () =>
		{
			sawBoss |= UnityEngine.Object.FindObjectOfType<GameBoss01>() != null;
			pickedUp |= main.player.coin > 0;
			return Field<object>(main.hudManager.ResultDialog, "state").ToString() == "InputWaiting";
		}, 300));
		Assert.True(sawBoss && pickedUp);
		Assert.Equal("STAGECLEAR", State(main));
		Assert.Equal(2, main.player.destoryBossNum);
		Assert.True(main.player.destoryEnemyNum > 2 && main.player.score > 0);

		GameResultDialog result = main.hudManager.ResultDialog;
		int score = main.hudManager.ResultScore;
		Assert.True(result.RootHighScoreContents.activeSelf);
		result.OnClickHighScoreOK();
		Assert.True(result.RootRankUpContents.activeSelf);   // past the friend's score: the player first, the friend second
		GameHUDRankObject[] rankers = new[] { "myRankObject", "topRankObject", "centerRankObject", "bottomRankObject" }
			.Select(f => Field<GameHUDRankObject>(main.hudManager.GameRankDialog, f)).Where(r => r.gameObject.activeSelf).ToArray();
		Assert.Contains(("1", Global.Instance.User.UserName, score.ToString()), rankers.Select(Shown));
		Assert.Contains(("2", "Player " + friend, "100"), rankers.Select(Shown));
		result.OnClickRankUpOK();
		Assert.Equal(score, main.hudManager.ResultAllScoreValues.Value);
		Assert.Equal("Complete", NetworkTests.Call(NetworkLoginManager.Instance.GetUserData));
		Assert.Equal(score, Global.Instance.User.HighScore);

		result.OnClickExitButton();
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainMenu", 600));
	}

	/// <summary>The rank, name and score that a ranker of the rank-up popup shows.</summary>
	static (string, string, string) Shown(GameHUDRankObject ranker) =>
		(Field<tk2dTextMesh>(ranker, "rankText").text, Field<tk2dTextMesh>(ranker, "nameText").text, Field<tk2dTextMesh>(ranker, "scoreText").text);

	[Fact]
	public void PauseHoldsThePlayReturnResumesItAndLeavingRetiresToTheMenu()
	{
		Login();
		GameMainController main = EnterStage(1, 1, true);
		Assert.True(Play(main, () => main.IsStage() && main.player.playTime < 58f, 30));
		main.player.leaderPlayerChara.ChangeShot(6);   // a bomb: it bursts where it is shot and fades out in its one second
		var shotAt = new System.Collections.Generic.Dictionary<GameShotBang, float>();
		Assert.True(Engine.RunUntil(() =>
		{
			GameShotBang[] shown = UnityEngine.Object.FindObjectsOfType<GameShotBang>().Where(b => !b.isUnuse).ToArray();
			foreach (GameShotBang gone in shotAt.Keys.Except(shown).ToList()) shotAt.Remove(gone);
			foreach (GameShotBang bang in shown) shotAt.TryAdd(bang, Time.time);
			return shotAt.Values.Any(at => Time.time - at >= 0.9f);
		}, 180));
		main.hudManager.OnClickPauseButton();
		float time = main.player.playTime;
		Engine.RunFrames(120);
		Assert.True(main.MainGamePause);
		Assert.Equal(time, main.player.playTime);

		main.hudManager.PauseDialog.OnClickReturnButton();
		Engine.RunFrames(120);
		Assert.False(main.MainGamePause);
		Assert.True(main.player.playTime < time);

		main.hudManager.OnClickPauseButton();
		Engine.RunFrames(60);
		main.hudManager.PauseDialog.OnClickTitleButton();
		Engine.RunFrames(60);
		main.hudManager.PauseDialog.PopUp_Title.OnYesButton();
		Until(() => Application.loadedLevelName == "MainMenu");
		Assert.Equal(1u, main.mPutPlayResultNetWorkController.Retire);
	}

	[Fact]
	public void WhenTheLeaderIsHitTheGameIsOverAndItsResultIsUploaded()
	{
		Login();
		GameMainController main = EnterStage(1, 1, true);
		main.stage.SetJump_MiddleBoss();
		main.TutorialManager.OnBackButton();
		Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<GameBoss01>() != null && main.IsStage(), 3000));
		GameBoss01 boss = UnityEngine.Object.FindObjectOfType<GameBoss01>();
		Assert.True(Engine.RunUntil(() => { if (main.IsStage()) MoveTo(main, boss.transform.position.x); return State(main) == "GAMEOVER"; }, 6000));
		Assert.True(Engine.RunUntil(() => Field<int>(main, "subState") == 2, 600));
		main.hudManager.PopUp_GameOverDialog.OnOkButton();
		Until(() => Field<object>(main.hudManager.ResultDialog, "state").ToString() == "InputWaiting");
		Assert.Equal(0u, main.mPutPlayResultNetWorkController.WinFlag);
		Assert.Equal(PutPlayResultNetworkController.DirtyFlag.None, main.mPutPlayResultNetWorkController.DirtyFlags);
	}

	[Fact]
	public void TheFirstStageOpensTheTutorialWhosePagesLeadToTheReadyTelop()
	{
		Login();
		GameMainController main = EnterStage(1, 1, true);
		Assert.True(Engine.RunUntil(() => main.TutorialManager.IsOpen(), 60));
		Assert.True(main.MainGamePause);
		Assert.Equal("1/3", main.TutorialManager.PageNoLabel.text);
		main.TutorialManager.OnNextButton();
		main.TutorialManager.OnNextButton();
		Assert.Equal("3/3", main.TutorialManager.PageNoLabel.text);
		Assert.False(main.TutorialManager.NextButton.activeSelf);
		main.TutorialManager.OnBackButton();
		Assert.True(Engine.RunUntil(() => State(main) == "READY", 120));
		Assert.False(main.MainGamePause);
		Assert.False(main.TutorialManager.IsOpen());
		Assert.True(Engine.RunUntil(() => main.IsStage(), 600));
	}

	[Fact]
	public void AFlickDownOpensTheLeaderChangeWhereATapMakesAnotherCatTheLeader()
	{
		Login();
		GameMainController main = EnterStage(1, 1, true);
		Assert.True(Play(main, () => main.IsStage(), 30));
		GamePlayerCharaBase leader = main.player.leaderPlayerChara;
		Input.SetTouches(new Touch { position = new Vector2(320f, 400f), phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { position = new Vector2(320f, 250f), phase = TouchPhase.Moved });
		Engine.Frame();
		Input.SetTouches();
		Engine.Frame();
		Assert.True(Engine.RunUntil(() => main.player.isLeaderChangeMode && main.transLeaderChange.GetComponent<GamePlayerLeaderChange>().isOpen(), 60));
		GamePlayerLeaderChangeChara other = main.transLeaderChange.GetComponentsInChildren<GamePlayerLeaderChangeChara>().First(c => c.linkPlayer != leader);
		Engine.RunFrames(60);
		Vector3 at = other.transform.position;
		Input.SetTouches(new Touch { position = new Vector2(at.x, at.y), phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches();
		Assert.True(Engine.RunUntil(() => !main.player.isLeaderChangeMode, 300));
		Assert.Same(other.linkPlayer, main.player.leaderPlayerChara);
		Assert.False(main.MainGamePause);
	}

	[Fact]
	public void ItemsThatTheCatsCatchTakeTheirEffect()
	{
		Login();
		GameMainController main = EnterStage(1, 1, true);
		Assert.True(Play(main, () => main.IsStage(), 30));
		GamePlayer player = main.player;
		Catch(main, 1);
		Assert.Equal(1, player.coin);
		Catch(main, 5);
		Assert.True(player.powerUpTime > 0f);
		Catch(main, 8);
		Assert.True(player.autoCaptureTime > 0f);
		Catch(main, 10);
		Assert.Equal(1ul, player.supporShotPower);
		Assert.True(Engine.RunUntil(() => main.transEnemy.GetComponentsInChildren<GameEnemyBase>().Any(e => e.mEnemyType == GameEnemyBase.EnemyType.ZAKO), 3000));
		int kills = player.destoryEnemyNum;
		Catch(main, 11);
		Assert.DoesNotContain(main.transEnemy.GetComponentsInChildren<GameEnemyBase>(), e => e.mEnemyType == GameEnemyBase.EnemyType.ZAKO && e.hp > 0 && !Field<bool>(e, "isDieFlag"));
	}

	/// <summary>Drops the item from above the leader and stays under it until a cat catches it.</summary>
	static void Catch(GameMainController main, int item)
	{
		GameItemBase drop = GameItemBase.getUnuseItem(item).GetComponentInChildren<GameItemBase>(true);
		drop.Use(main.player.leaderPlayerChara.transform.position + new Vector3(0f, 150f, 0f), false);
		Assert.True(Engine.RunUntil(() => { if (!drop.isUnuse) MoveTo(main, drop.transform.position.x); return drop.isUnuse; }, 600));
		Engine.RunFrames(60);
	}
}
