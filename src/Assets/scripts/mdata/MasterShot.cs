using UnityEngine;

//弾の情報

public class MasterShot : ScriptableObject {
      
    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。
    [System.Serializable]
	public class Detail
	{
        public int ID;
        public string name;
        public float speed;
        public float interval;
        public int damage;
        public float lifeTime;
        public int subID;
        public string sound;
        public int soundID;
        public string preShotEffect;
        public int preShotEffectID;
        public string caption;
        public float shotOneActionNum;

	}
	
    public Detail[] details;
	
	//SEMASTERDATA.BINから、IDを探して返す
    public Detail FindID( int ID )
	{
        for (int i = 0, iMax = details.Length; i < iMax; ++i)
		{
			if ( details[i].ID == ID )
			{
                return details[i];
			}
        }
        return null;
    }
}
