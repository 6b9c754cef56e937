using UnityEngine;

public class MasterTrick : ScriptableObject
{

    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。
    [System.Serializable]
    public class Detail
    {
        public int Id;
        public string Caption;
    }

    public Detail[] Details;

}
