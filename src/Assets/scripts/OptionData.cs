/// <summary>
/// オプション設定 (SaveDataが保存・読込する)
/// </summary>
[System.Serializable]
public class OptionData
{
	public bool EnableBGM = true;
	public bool EnableSE = true;
	public float VolumeBGM = 1.0f;
	public float VolumeSE = 1.0f;
	public bool EnablePushNotification = true;
	public int Sensitivity;
}
