using UnityEngine;

public class MasterCardItem : ScriptableObject
{

    public enum TYPE
    {
        NONE = 0,
        NEKO_PLUS,
        SCORE_UP,
        ATK_UP,
        COIN_UP,
        KIND,
    }


    [System.Serializable]
    public class Detail
    {
        public int ID;
        public string Name;
        public byte Rank;
        public string CardTypeName;
        public string CardType;
        public string NumType;
        public byte StartLevel;
        public byte MaxLevel;
        public int Price;
        public string ItemText;
        public string ItemShortText;
        public float[] UpNum = new float[51];
        public byte[] PriceType = new byte[51];
        public int[] LevelupPrice = new int[51];
    }


    public Detail[] details;

    // INDEXではなく、IDを指定して情報を取得する方法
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
