using UnityEngine;

public class MasterStageProminence : ScriptableObject
{

    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。
    [System.Serializable]
    public class Detail
    {
        public int Id;  // 表記上の「Lv」番号
        public int stageLaps; // ステージをクリアした回数がこれ以上になるまで使う
        public float fireStartTime;
        public float fireStartRandomTime;
        public float firePreTime;
        public float fireAppearTime;
        public float fireDisAppearTime;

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

    public Detail FindLaps(int lap)
    {
        int prominenceID = 0;
        for (int i = 0, iMax = Details.Length; i < iMax; ++i)
        {
            // 条件に合致した最初のものを使用する
            // 合致するものがないときは最後のものを使用する
            prominenceID = i;
            if (Details[i].stageLaps >= lap + 1) break;
        }
        return Details[prominenceID];
    }
}
