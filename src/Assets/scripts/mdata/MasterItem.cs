using UnityEngine;

public class MasterItem : ScriptableObject
{

    public enum ITEM_TYPE
    {
        NONE                    = 0,
        COIN_1                  = 1,    //一の位コイン
        COIN_2,                         //十の位コイン
        COIN_3,                         //百の位コイン
        COIN_4,                         //千の位コイン
        POWER_RATE_UP,                  // 威力上昇
        SCORE_RATE_UP,                  // 獲得スコア上昇
        TIME_PLUS,                      // 残り時間増加
        AUTO_CAPTURE,                   // 自動捕獲
        WARP,                           // 着弾地点ワープ
        SUPPORT_POWER_UP,               //リーダーパワーアップ
        HATENA,                         //はてな
        
        KIND,                           //キャラ種族(中身はｶﾗ)
        NUM,

        KIND_RATEUP_POINT       = SCORE_RATE_UP,    //ここまでのアイテムが回転する

    };




    
    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。
    [System.Serializable]
	public class Detail
	{
        public int ID;             //アイテム付加エフェクトID
        public string name;        //アイテム名
        public float value;        //アイテム数値
        public float time;         //動かせる時間
        public string getEffectName;
        public int getEffectID;
	        
	};
	
	//SEMASTERDATA.BINから、IDを探して返す
    public Detail[] details;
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
