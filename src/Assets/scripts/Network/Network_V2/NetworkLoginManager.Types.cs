//----------------------------------------------------------------------------
// サーバーの値の種類
//----------------------------------------------------------------------------
public partial class NetworkLoginManager
{
    // キャンペーン・プレゼントのアイテム種別
    public enum MasterCampaignItemType
    {
        Coin = 1,       // ネコ玉
        Stamina = 2,    // 火力
        Btuna = 3,      // ゴールドツナ缶
    }

    // ランキングのユーザー種別
    public enum UserType
    {
        Facebook = 0,
        Guest = 1,
        Deleted = 2,
    }
}
