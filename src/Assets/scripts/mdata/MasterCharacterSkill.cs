using UnityEngine;

//キャラスキル達

public class MasterCharacterSkill : ScriptableObject
{

    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。

    public enum PARAM_TYPE
    { 
        INT,
        FLOAT,
        KIND
    }



    public enum LEADER_SKILL
    {
        NONE,
        CAPTURE_S,
        CAPTURE_L,
        COINPLUS_S,
        COINPLUS_L,
        SCOREUP_S,
        SCOREUP_L,
        ITEMRATEUP_S,
        ITEMRATEUP_L,
        ATTACKUP_S,
        ATTACKUP_L,
        FEVERRATEUP_S,
        FEVERRATEUP_L,
        UFORATEUP_S,
        UFORATEUP_L,
        PREDATOR,
        FEVER,
        BOSSUP_S,
        BOSSUP_L,
        COINUP_S,
        COINUP_L
    }



    [System.Serializable]
    public class Detail
    {
        public int ID;
        public string name;
        public string caption;
        public float param;
        public string filename;
        public PARAM_TYPE paramType;        //intかfloatか
        public int unitPer;                //int は＊100、float は 100分率
        public string unit;                 //単位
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
