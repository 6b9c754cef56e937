using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The game's data singletons on the common object: master tables, saved data.</summary>
public class DataTests : Run
{
	public DataTests() => GameHost.Boot();

	[Fact]
	public void MasterTablesLoadFromTheShippedFilesAndAnswerLookups()
	{
		MasterData master = MasterData.Instance;
		MasterStage.Detail stage = master.Stages.FindLvNo(1, 1);
		Assert.Equal("ボス マザーシップ", master.Bosses.FindID(stage.FinalBossId).Name);
		Assert.Equal(new[] { 101, 101, 102, 0 }, master.AppearEnemyData.SerchNoFromStageData(1, 1, 1).EnemyId[..4]);
		Assert.All(new[] { 2, 3 }, level => Assert.NotNull(master.AppearEnemyData.SerchNoFromStageData(level, 6, master.Stages.FindLvNo(level, 6).EnemyGroupNum_Max)));   // the levels the server serves
		Assert.Equal(MenuDialogMessageBoxHandler.DialogButtons.YesNo, master.ErrorMessage.FindMessage(MasterErrorMessage.MessageId.FacebookIdConfirm).Buttons);
		Assert.Equal(10, ConstData.GetIntNum(ConstData.INT_NUM.PLAYER_LEVEL_MAX));
		Assert.Equal(99, master.StageProminence.FindLaps(500).stageLaps);

		// a cat on the panel tree opens once the cat before it is unlocked; a super rare one by the total level
		CharacterData cats = Global.Instance.User.Characters;
		for (int id = 1; id <= 24; id++) cats.Add(new CharacterData.Detail(id, 9, id == 1));
		Assert.Equal(MasterCharacter.CHARA_LOCK_STATE.BUY_ENABLE, MasterCharacter.IsBuyEnable(2));
		Assert.Equal(MasterCharacter.CHARA_LOCK_STATE.LOCK, MasterCharacter.IsBuyEnable(3));
		Assert.Equal(MasterCharacter.CHARA_LOCK_STATE.TOTALLEVEL_FEW, MasterCharacter.IsBuyEnable(20));
		cats.Unlock(2);
		Assert.Equal(MasterCharacter.CHARA_LOCK_STATE.BUY_ENABLE, MasterCharacter.IsBuyEnable(3));
		Assert.Equal("とらねこ", cats.FindID(2).Name);
	}

	[Fact]
	public void SavedOptionsAndIdsAreReadBackInANewRunAndKeptEncrypted()
	{
		Global.Instance.Options.EnableBGM = false;
		Global.Instance.Options.VolumeSE = 0.25f;
		Global.Instance.User.UseCharacterId = 4;
		NetworkLoginManager.Instance.UUID = "device-uuid";
		NetworkLoginManager.Instance.UserId = 77;
		SaveData.Instance.IsCollectionCardNewEndFlag[3] = true;
		SaveData.Instance.Save();
		Assert.DoesNotContain("device-uuid", File.ReadAllText(Path.Combine(PrefsFolder, "playerprefs.json")));

		Restart();
		GameHost.Boot();
		Assert.False(Global.Instance.Options.EnableBGM);
		Assert.Equal(0.25f, Global.Instance.Options.VolumeSE);
		Assert.Equal(0f, TinyAudio.GetController(TinyAudio.Type.BGM, "BGM").volume);
		Assert.Equal(4, Global.Instance.User.UseCharacterId);
		Assert.Equal(("device-uuid", 77u), (NetworkLoginManager.Instance.UUID, NetworkLoginManager.Instance.UserId));
		Assert.True(SaveData.Instance.IsCollectionCardNewEndFlag[3]);

		SaveData.Instance.Clear();
		SaveData.Instance.Load();
		Assert.True(Global.Instance.Options.EnableBGM);
		Assert.Equal("", NetworkLoginManager.Instance.UUID);
	}
}
