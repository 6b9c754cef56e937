using UnityEngine;

//サウンドファイルの情報

public class MasterSound : ScriptableObject {
    
    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。
    [System.Serializable]
	public class Detail
	{
        public int Id;              //サウンドの固有ID
        public string Name;         //サウンド名
        public int fileId;          //シリアライズ型の番号
	        
	};

	//SEMASTERDATA.BINから、IDを探して返す
    public Detail[] details;
	public Detail FindID( int ID )
	{
        for (int i = 0, iMax = details.Length; i < iMax; ++i)
		{
			if ( details[i].Id == ID )
			{
                return details[i];
			}
        }
        return null;
    }
}//end class
