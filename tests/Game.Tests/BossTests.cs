using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>The game scene's bonus stage and bosses, against the game server stand-in.</summary>
public class BossTests : GameRun
{
	public BossTests() => Login();

	/// <summary>Stands under the block until the cats' shots break it.</summary>
	static bool Break(GameMainController main, GameBonusEnemy block) =>
		Engine.RunUntil(() => { if (main.IsStage()) MoveTo(main, block.transform.position.x); return block.hp <= 0; }, 1800);

	/// <summary>The bonus stage is the game scene with the bonus hole and the warp screen. Nothing in the game's code
	/// starts them (the bonus stage's own driver is not in it), so the test does as it would: the warp lines fade in and
	/// run, the hole lets its blocks down and the cats' shots break them: the big one splits in four, the treasure drops
	/// coins that the cats pick up; the lines fade away.</summary>
	[Fact]
	public void BonusStageLetsTheHolesBlocksDownForTheCatsToBreak()
	{
		GameMainController main = EnterStage(1, 1, true, "BonusStage");
		GameBonusHole hole = UnityEngine.Object.FindObjectOfType<GameBonusHole>();
		GameWarpScreen warp = UnityEngine.Object.FindObjectOfType<GameWarpScreen>();
		Assert.True(Play(main, () => main.IsStage(), 30));
		GameEffect_FieldLine line = warp.GetComponentInChildren<GameEffect_FieldLine>();
		Vector3 at = line.transform.localPosition;
		warp.SetWarpEffect(true);
		Engine.RunFrames(40);
		Assert.Equal(1f, line.GetComponent<tk2dSprite>().color.a);
		Assert.NotEqual(at, line.transform.localPosition);

		hole.OnInit();
		hole.CreateBonusEnemy(GameBonusHole.BONUS_OBJECT_TYPE.BIG, 0);
		GameBonusEnemy big = main.transEnemy.GetComponentsInChildren<GameBonusEnemy>().Single();
		Assert.True(Break(main, big));
		Assert.Equal(4, main.transEnemy.GetComponentsInChildren<GameBonusEnemy>().Count(b => b.bonueEnemyType == GameBonusEnemy.BONUS_ENEMY_TYPE.NOMAL && b.transform.position.y > 0f));
		long coin = main.player.coin;
		hole.CreateBonusEnemy(GameBonusHole.BONUS_OBJECT_TYPE.TREASURE, 0);
		Assert.True(Break(main, main.transEnemy.GetComponentsInChildren<GameBonusEnemy>().Single(b => b.bonueEnemyType == GameBonusEnemy.BONUS_ENEMY_TYPE.TREASURE)));
		Assert.True(Play(main, () => main.player.coin >= coin + 10, 20));
		warp.SetWarpEffect(false);
		Engine.RunFrames(40);
		Assert.False(line.gameObject.activeSelf);
	}

	/// <summary>The stage whose middle or final boss it is jumps to that boss's phase; the boss comes with its parts and
	/// is fought until it is beaten (its points are scored), gets away (the stage leaves its phase without a kill), or
	/// hits the last cat (game over with the boss still there).</summary>
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(8)]
	[InlineData(9)]
	[InlineData(10)]
	[InlineData(11)]
	public void BossIsFoughtUntilItIsBeatenOrGetsAway(int number)
	{
		MasterStage.Detail stage = MasterData.Instance.Stages.Details.First(s => s.StageLv == 1 && (s.MiddleBossId == number || s.FinalBossId == number));
		GameMainController main = EnterStage(1, stage.StageNo, false);
		if (stage.FinalBossId == number) main.stage.SetJump_StageBoss(); else main.stage.SetJump_MiddleBoss();
		Type type = Engine.FindType("GameBoss" + number.ToString("00"));
		GameEnemyBase boss = null;
		Assert.True(Play(main, () => (boss = (GameEnemyBase)UnityEngine.Object.FindObjectOfType(type)) != null, 60));
		Assert.NotEmpty(boss.GetComponentsInChildren<GameEnemyChildObjectBase>());
		int point = boss.mPoint;
		Assert.True(Play(main, () => !main.stage.BossPhase || State(main) == "GAMEOVER", 120));
		bool beaten = main.player.destoryBossNum == 1, gotAway = !beaten && !main.stage.BossPhase;
		Console.WriteLine("OUT: boss " + number + (beaten ? " beaten" : gotAway ? " got away" : " hit the last cat") + " at " + Time.time + "s");
		Assert.True(beaten ? main.player.score >= point : gotAway || main.player.charaCount == 1);
		Assert.True(beaten || stage.FinalBossId != number || State(main) == "GAMEOVER");   // a final boss not beaten ends the play
	}
}
