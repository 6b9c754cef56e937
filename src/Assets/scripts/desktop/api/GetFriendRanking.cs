namespace NetworkHelper
{
    public class GetFriendRanking
    {

        public class PresentUserListList
        {
            public string PresentUserId; // p_user_id
        }


        public class RankingList
        {
            public ushort Rank; // rank
            public ushort UserType; // user_type
            public uint UserId; // user_id
            public string FacebookId; // facebook_id
            public string UserName; // user_name
            public string PictureUrl; // picture_url
            public ushort Level; // level
            public ushort StageId; // stage_id
            public uint Score; // score
            public uint LeaderCat; // leader_cat
        }


        private struct Args
        {
            public ulong user_id; // u_ID
            public string api_key; // AP_key
            public string facebook_id; // FB_user_id
            public string access_token; // FB_token
            public int platform;   //小売ID
            public string version; //バージョン文字列

            public Args(ulong user_id, string api_key, string facebook_id, string access_token)
            {
                this.user_id = user_id;
                this.api_key = api_key;
                this.facebook_id = facebook_id;
                this.access_token = access_token;
                this.platform = 2;
                this.version = PackageUtility.version;
            }
        }


        // response
        public readonly string Method;
        public readonly ushort Status; // s_CODE
        public readonly ushort PresentCount; // present_count
        public PresentUserListList[] PresentUserList; // PresentUserList
        public RankingList MyRank; // MyRank
        public RankingList[] Ranking; // Ranking


        public static GameServer.Connection Connect(ulong user_id, string api_key, string facebook_id, string access_token)
        {
            string url = "https://app.game.example/crisis/";

            return Utility.Connect("POST", "get_friend_ranking", new Args(user_id, api_key, facebook_id, access_token), 60.0f, url);
        }

    }



}
