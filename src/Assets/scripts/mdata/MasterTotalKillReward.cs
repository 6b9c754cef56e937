using UnityEngine;

public class MasterTotalKillReward : ScriptableObject
{

    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。

    public enum TOTALKILLREWARD_ITEM
    {
        NONE,
        POWERUP,
        SCOREUP,
        CAPTURE,
        HATENA,
        COIN_MANY,
        KIND,
    }



    [System.Serializable]
    public class Detail
    {
        public int ID;
        public int killCount;
        public int[] rewardItemPer;
    };
    public Detail[] details;


    // SEMASTERDATA.BIN から、IDを探して返す
    public Detail FindID(int ID)
    {
        for (int i = 0, iMax = details.Length; i < iMax; ++i)
        {
            if (details[i].ID == ID)
            {
                return details[i];
            }
        }
        return null;
    }
}
