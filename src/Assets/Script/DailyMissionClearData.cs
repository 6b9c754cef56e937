
/// <summary>
/// Records whether the latest play result cleared the daily mission and which reward it granted.
/// Import fills the record from a PutPlayResult, and DeleteData resets it to the not-cleared state.
/// </summary>
[System.Serializable]
public class DailyMissionClearData
{

    /// <summary>
    /// （０番計算開始が管理してるので）
    /// </summary>
    public bool nowClearMission;        //今回もミッション達成できてる？
    public int insentiveItemType;            //インセンティブタイプ
    public int insentiveItemId;           //インセンティブId
    public int insentiveNum;            //インセンティブ数

    public DailyMissionClearData(){}

    /// <summary>
    /// データを削除する
    /// </summary>
    public void DeleteData()
    {
        nowClearMission = false;
        insentiveItemType = 0;
        insentiveItemId = 0;
        insentiveNum = 0;
    }

    /// <summary>
    /// ネットワークデータを反映する
    /// </summary>
    public void Import(NetworkHelper.PutPlayResult result_info)
    {
        // Only an attainment value of 1 copies the reward. Any other value clears the fields, so a
        // reward from an earlier play does not remain.
        if (result_info.DailyMissionAttainment == 1)
        {
            nowClearMission = true;
            insentiveItemType = result_info.DailyMissionItemType;
            insentiveItemId = (int)result_info.DailyMissionItemId;
            insentiveNum = (int)result_info.DailyMissionItemQunantity;
        }
        else
        {
            DeleteData();
        }
    }
}
