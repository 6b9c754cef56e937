using UnityEngine;

/// <summary>
/// ゲーム全体で共有するデータ (共通オブジェクトに置く)
/// </summary>
public class Global : SingletonMonoBehaviour<Global>
{
	public UserData User;
	public GameArgumentData GameArgument;
	public RankingData Ranking;
	public OptionData Options;
	public EventData EventData;
	public MessageData Message;
	public DailyMissionClearData DailyMissionClear;
	public TextureCacheManager CacheTextures;
	public SettingsData Settings = new SettingsData();

	public string StoreURL;
	public bool IsNowStageUnlocked;

	public bool IsAppPass
	{
		get { return Settings.IsAppPass; }
	}

	protected override void Awake()
	{
		base.Awake();
		User.Initialize();
		GameArgument.Initialize();
		Settings.Initialize();
	}
}
