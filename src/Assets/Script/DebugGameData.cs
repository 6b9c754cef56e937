
/// <summary>
/// Debug時スタートステージ指定用データを管理
/// </summary>
[System.Serializable]
public class DebugGameData
{
    /// <summary>
    /// Debug時スタートステージ
    /// </summary>
    public int DebugStartStage;
    public bool isDebugMode;

    public DebugGameData(){}

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize()
    {
        // Defaults are start stage 0 with debug mode off.
        DebugStartStage = 0;
        isDebugMode = false;
    }
}
