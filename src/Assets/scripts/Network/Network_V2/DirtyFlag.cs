//----------------------------------------------------------------------------
// サーバーから取り直す必要のあるデータの印
//----------------------------------------------------------------------------
namespace Network
{
    public class DirtyFlag
    {
        [System.Flags]
        public enum Flag
        {
            Login = 1 << 0,
            Relogin = 1 << 1,
            UserData = 1 << 2,
            StageList = 1 << 3,
            CatList = 1 << 4,
            ItemList = 1 << 5,
            EventData = 1 << 6,
            PostData = 1 << 7,
            DailyMission = 1 << 8,
            LoginBonus = 1 << 9,
            RankingFriend = 1 << 10,
            RankingGlobal = 1 << 11,
            WeekylyRanking = 1 << 12,
            FBInit = 1 << 13,
            FBLogin = 1 << 14,

            // ログインとデータ一式（Facebookの状態が変わった時の取り直し）
            DataAll = Login | UserData | StageList | CatList | ItemList | EventData | PostData | DailyMission | RankingFriend | RankingGlobal | WeekylyRanking,
            // 起動時に全部
            All = DataAll | LoginBonus | FBInit | FBLogin,
        }

        private Flag flags;

        public void Add(Flag flag)
        {
            flags |= flag;
        }

        public void Remove(Flag flag)
        {
            flags &= ~flag;
        }

        // どれかが立っているか
        public bool Has(Flag flag)
        {
            return (flags & flag) != 0;
        }
    }
}
