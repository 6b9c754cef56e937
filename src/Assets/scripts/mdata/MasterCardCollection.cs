using UnityEngine;

//カード図鑑関連[*ハード*]

public class MasterCardCollection : ScriptableObject
{

    public enum RARITY
    {
        NORMAL,
        RARE,
        SUPER_RARE
    }


    [System.Serializable]
    public class Detail
    {
        public int ID;
        public string Name;
        public MasterCardCollection.RARITY Rare;
        public string Caption;
    }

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
