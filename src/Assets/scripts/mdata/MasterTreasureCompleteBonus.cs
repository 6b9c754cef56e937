using UnityEngine;

public class MasterTreasureCompleteBonus : ScriptableObject
{
    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。
    public enum TREASURE_BONUS_TYPE
    {      
        NONE, 
        TUNA,
        COIN,
        ITEM_NEKO_PLUS,
        ITEM_SCORE_UP,
        ITEM_ATK_UP,
        ITEM_COIN_UP
    }

    [System.Serializable]
    public class Detail
    {
        public int ID;
        public int pageNo;
        public TREASURE_BONUS_TYPE bonusType;
        public string bonusName;
        public int bonusNum;
    };
    public Detail[] details;

    /// <summary>
    ///  該当ページのゲット完了報酬情報取得
    /// </summary>
    /// <param name="page">ページ番号</param>
    /// <returns>なければnull</returns>
    public Detail FindPage(int page)
    {
        for (int i = 0, iMax = details.Length; i < iMax; ++i)
        {
            if (details[i].pageNo == page)
            {
                return details[i];
            }
        }
        return null;
    }
}
