using UnityEngine;

public class MasterEffect : ScriptableObject {

    public enum EFFECT_NO
    {
        NONE,

        DESTORY_ENEMY,                      //敵消滅
        GET_TIMEUP,                         //時間UP
        GET_COIN,                           //コイン取得
        EXPLOAD_1,
        EXPLOAD_2,
        EXPLOAD_3,
        REPEL,                              //レーザーを反射
        FERVER,                             //フィーバーゾーン

        ATK_RATE_UP,
        SCORE_RATE_UP,

        AUTO_GET_ITEM,
        HADOUHOU_TAME,
        GET_COIN_NUM,
        SUPPORT_SHOT_POWERUP,
        BOMB_BIG,
        BOMB_WIDE,

        HIT,//命中エフェクト
        TIME_DEC,
        HATENA,
        SCORE_PLUS,

        DEBUG_DAMAGE,
        DEBUG_ENEMYHP,

        KIND,                               //キャラ種族
    }


    [System.Serializable]
    public class Detail
    {
        public int ID;
        public string name;
        public int poolNum;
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



}//end class
