// ステージの情報
using UnityEngine;

public class MasterStage : ScriptableObject
{

    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。
    [System.Serializable]
    public class Detail
    {
        public int Id;
        public int StageLv;
        public int StageNo;
        public int MiddleBossId;
        public int FinalBossId;
        public int EnemyGroupNum_Max;
        public int EnemyGroupNum_AppearMiddleBoss;
        public float UFOAppearTime;
        public int[] ItemRate = new int[4]; // 出現率 0:コイン, 1:時間延長, 2:UFO, 3:猫火力上げ
    }

    public Detail[] Details;

    public Detail FindID(int ID)
    {
        for (int i = 0, iMax = Details.Length; i < iMax; ++i)
        {
            if (Details[i].Id == ID)
            {
                return Details[i];
            }
        }
        return null;
    }

    public Detail FindLvNo(int lv, int no)
    {
        for (int i = 0, iMax = Details.Length; i < iMax; ++i)
        {
            if (Details[i].StageLv == lv && Details[i].StageNo == no)
            {
                return Details[i];
            }
        }
        return null;
    }

}
