using UnityEngine;

/// <summary>
/// マスターデータ一式 (Resources/MasterData/ の各テーブル)
/// </summary>
public class MasterData : SingletonMonoBehaviour<MasterData>
{
	public MasterCharacter Characters;
	public MasterCardItem CardItems;
	public MasterCardCollection CardCollection;
	public MasterTreasureCompleteBonus treasureCompleteBonus;
	public MasterTrick Trick;
	public MasterErrorMessage ErrorMessage;
	public MasterShare ShareText;
	public MasterStage Stages;
	public MasterStageInformation StageInformation;
	public MasterStageProminence StageProminence;
	public MasterAppearEnemyData AppearEnemyData;
	public MasterEnemy Enemys;
	public MasterBoss Bosses;
	public MasterTotalKillReward TotalKillReward;
	public MasterShot Shots;
	public MasterItem Items;
	public MasterEffect Effects;
	public MasterPlayer Player;
	public MasterSound Sounds;
	public MasterConstString ConstStringData;
	public MasterConstNum ConstNumData;
	public MasterConstFloatNum ConstFloatNumData;

	protected override void Awake()
	{
		base.Awake();
		Characters = Load<MasterCharacter>();
		CardItems = Load<MasterCardItem>();
		CardCollection = Load<MasterCardCollection>();
		treasureCompleteBonus = Load<MasterTreasureCompleteBonus>();
		Trick = Load<MasterTrick>();
		ErrorMessage = Load<MasterErrorMessage>();
		ShareText = Load<MasterShare>();
		Stages = Load<MasterStage>();
		StageInformation = Load<MasterStageInformation>();
		StageProminence = Load<MasterStageProminence>();
		AppearEnemyData = Load<MasterAppearEnemyData>();
		Enemys = Load<MasterEnemy>();
		Bosses = Load<MasterBoss>();
		TotalKillReward = Load<MasterTotalKillReward>();
		Shots = Load<MasterShot>();
		Items = Load<MasterItem>();
		Effects = Load<MasterEffect>();
		Player = Load<MasterPlayer>();
		Sounds = Load<MasterSound>();
		ConstStringData = Load<MasterConstString>();
		ConstNumData = Load<MasterConstNum>();
		ConstFloatNumData = Load<MasterConstFloatNum>();
	}

	private static T Load<T>() where T : ScriptableObject
	{
		return Resources.Load<T>("MasterData/" + typeof(T).Name);
	}
}
