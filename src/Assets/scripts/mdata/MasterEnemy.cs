using UnityEngine;

//敵の基本特性達


public class MasterEnemy : ScriptableObject
{


    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。

    [System.Serializable]
    public class Detail
    {
        public int Id;
        public string Name;
        public int ScorePoint;
        public int Hp;
        public int HpUpNum;
        public int HpMax;
        public int Speed;
        public int SpeedUpNum;
        public int SpeedMax;

        public int TypeNo;              // 敵種別 0:ソルジャー, 1:ガード, 2:エクストラ（クリアボーナス取得）
        public int GraphicId;
        public int MoveType;
        public float StealthTime;
        public float StealthCoolTime;
        public int AttackType;
    };
   
	//SEMASTERDATA.BINから、IDを探して返す
    public Detail[] Details;
    
    public Detail FindID(int ID)
    {
        for (int i = 0, iMax = Details.Length; i < iMax; ++i)
        {
			if ( Details[i].Id == ID )
			{
                return Details[i];
			}
        }
        return null;
    }
}
