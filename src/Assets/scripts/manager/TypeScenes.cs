/// <summary>
/// メニューから読み込むゲームのシーン (名前がそのままシーン名)
/// </summary>
public enum TypeScenes
{
	Stage01,
	BonusStage,
}
