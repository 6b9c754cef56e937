/*
 * Persists option settings, the review flag, the collection-card flags and login identity through
 * the ZDatabase encrypted store. Load runs from Awake and pulls stored values, or defaults, into
 * this object, the Global options, the NetworkLoginManager and the audio controllers. Save does
 * the reverse copy when the app is paused or quits. Options is shared with Global: Save first
 * takes it from Global, and Load hands it back after filling it.
 */
using UnityEngine;

public class SaveData : SingletonMonoBehaviour <SaveData>
{
	/// <summary>
	/// Fixed count of collection-card flags, so the keys run from IsCollectionCardNewFlag0 to
	/// IsCollectionCardNewFlag99.
	/// </summary>
	protected const int COLLECTIONCARD_NEWENDFLAG_NUM = 100;

	public bool IsReviewDone;
	public bool IsTutorialDone;

	public OptionData Options;
	public bool[] IsCollectionCardNewEndFlag = new bool[COLLECTIONCARD_NEWENDFLAG_NUM];


	/// <summary>
	/// 保存
	/// </summary>
	public void Save()
	{
		// Global's options are the source, so changes made through Global are the ones that get
		// written.
		Options = SingletonMonoBehaviour<Global>.Instance.Options;

		ZMonoSingleton<ZDatabase>.instance.WriteEnc("EnableBGM", Options.EnableBGM);
		ZMonoSingleton<ZDatabase>.instance.WriteEnc("EnableSE", Options.EnableSE);
		ZMonoSingleton<ZDatabase>.instance.WriteEnc("VolumeBGM", Options.VolumeBGM);
		ZMonoSingleton<ZDatabase>.instance.WriteEnc("VolumeSE", Options.VolumeSE);
		ZMonoSingleton<ZDatabase>.instance.WriteEnc("Sensitivity", Options.Sensitivity);
		ZMonoSingleton<ZDatabase>.instance.WriteEnc("PushNotification", Options.EnablePushNotification);

		ZMonoSingleton<ZDatabase>.instance.WriteEnc("IsReviewDone", IsReviewDone);

		for(int i = 0; i < COLLECTIONCARD_NEWENDFLAG_NUM; i++) {
			ZMonoSingleton<ZDatabase>.instance.WriteEnc("IsCollectionCardNewFlag" + i.ToString(), IsCollectionCardNewEndFlag[i]);
		}

		// An empty UUID or PlatformId is skipped, which leaves the value stored earlier in place
		// instead of overwriting it with an empty one.
		if(!string.IsNullOrEmpty(SingletonMonoBehaviour<NetworkLoginManager>.Instance.UUID)) {
			ZMonoSingleton<ZDatabase>.instance.WriteEnc("UUID", SingletonMonoBehaviour<NetworkLoginManager>.Instance.UUID);
		}
		if(!string.IsNullOrEmpty(SingletonMonoBehaviour<NetworkLoginManager>.Instance.PlatformId)) {
			ZMonoSingleton<ZDatabase>.instance.WriteEnc("PlatformId", SingletonMonoBehaviour<NetworkLoginManager>.Instance.PlatformId);
		}
		// The unsigned id is stored as an int, and Load casts it back to uint.
		ZMonoSingleton<ZDatabase>.instance.WriteEnc("UserId", (int)SingletonMonoBehaviour<NetworkLoginManager>.Instance.UserId);
		ZMonoSingleton<ZDatabase>.instance.WriteEnc("LeaderCat", SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId);
		Debug.Log("************************ SaveDataObject::Data Saved! ************************");
	}

	/// <summary>
	/// ロード
	/// </summary>
	public void Load()
	{
		// Each read falls back to its default when the key is absent: sounds and notifications on,
		// volumes 1.0, sensitivity 0.
		Options.EnableBGM = ZMonoSingleton<ZDatabase>.instance.ReadEncBool("EnableBGM", true);
		Options.EnableSE = ZMonoSingleton<ZDatabase>.instance.ReadEncBool("EnableSE", true);
		Options.VolumeBGM = ZMonoSingleton<ZDatabase>.instance.ReadEncFloat("VolumeBGM", 1.0f);
		Options.VolumeSE = ZMonoSingleton<ZDatabase>.instance.ReadEncFloat("VolumeSE", 1.0f);
		Options.Sensitivity = ZMonoSingleton<ZDatabase>.instance.ReadEncInt("Sensitivity", 0);
		Options.EnablePushNotification = ZMonoSingleton<ZDatabase>.instance.ReadEncBool("PushNotification", true);

		SingletonMonoBehaviour<Global>.Instance.Options = Options;

		IsReviewDone = ZMonoSingleton<ZDatabase>.instance.ReadEncBool("IsReviewDone", false);

		for(int i = 0; i < COLLECTIONCARD_NEWENDFLAG_NUM; i++) {
			IsCollectionCardNewEndFlag[i] = ZMonoSingleton<ZDatabase>.instance.ReadEncBool("IsCollectionCardNewFlag" + i.ToString(), false);
		}

		TinyAudioController tinyAudioControllerBgm = TinyAudio.GetController(TinyAudio.Type.BGM, "BGM");
		TinyAudioController tinyAudioControllerSe = TinyAudio.GetController(TinyAudio.Type.SE, "SE");
		// Audio output here depends only on the on/off flags: enabled gives volume 1.0 and
		// disabled gives 0.0.
		tinyAudioControllerBgm.volume = (Options.EnableBGM) ? 1.0f : 0.0f;
		tinyAudioControllerSe.volume = (Options.EnableSE) ? 1.0f : 0.0f;

		SingletonMonoBehaviour<NetworkLoginManager>.Instance.UUID = ZMonoSingleton<ZDatabase>.instance.ReadEncString("UUID");
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.PlatformId = ZMonoSingleton<ZDatabase>.instance.ReadEncString("PlatformId");
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.UserId = (uint)ZMonoSingleton<ZDatabase>.instance.ReadEncInt("UserId", 0);
		// The leader character defaults to id 1 when nothing is stored.
		SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId = ZMonoSingleton<ZDatabase>.instance.ReadEncInt("LeaderCat", 1);

		Debug.Log("************************ SaveDataObject::Data Load! ************************");
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		// Only the stored fields are erased. The in-memory values stay, so a later pause or quit
		// writes them back.
		ZMonoSingleton<ZDatabase>.instance.RemoveAllFields();
	}

	void OnApplicationPause(bool value)
	{
		// Unity passes true when the app goes to the background, so saving happens on entering
		// pause and not on resume.
		if (value) 
		{
			Save();
		}
	}

	void OnApplicationQuit()
	{
		Save();
	}

	protected override void Awake()
	{
		Debug.Log ("SaveData Object Awake! : " + Time.realtimeSinceStartup);
		base.Awake ();
		// Loading right after the base Awake puts the stored settings in place as soon as this
		// object starts.
		Load ();
	}
}
