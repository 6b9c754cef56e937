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

	// 行動力の自然回復
	void Update()
	{
		User.Stamina.UpdateSpontaneousRecovery();
	}

	// バックグラウンドへ: 行動力が満タンになる時刻にローカル通知 (同じIDで置き換え)
	void OnApplicationPause(bool pause)
	{
		if (pause && Options.EnablePushNotification && !User.Stamina.IsMax())
		{
			LocalNotificationService.Add(1, "みっちりねこ くらいしす", "行動力が満タンになったにゃ！", User.Stamina.RecoveryRemainTotalSeconds);
		}
	}
}
