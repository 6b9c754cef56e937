namespace NetworkHelper
{
    public class GetGlobalRanking
    {

        public class RankingList
        {
            public uint Rank; // rank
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
            public int offset; // offset
            public int platform;   //小売ID
            public string version; //バージョン文字列

            public Args(ulong user_id, string api_key, string facebook_id, string access_token, int offset)
            {
                this.user_id = user_id;
                this.api_key = api_key;
                this.facebook_id = facebook_id;
                this.access_token = access_token;
                this.offset = offset;
                this.platform = 2;
                this.version = PackageUtility.version;
            }
        }


        // response
        public readonly string Method;
        public readonly ushort Status; // s_CODE
        public readonly uint LastRank; // last_rank
        public RankingList MyRank; // MyRank
        public RankingList[] Ranking; // Ranking


        public static GameServer.Connection Connect(ulong user_id, string api_key, string facebook_id, string access_token, int offset)
        {
            string url = "https://app.game.example/crisis/";

            return Utility.Connect("POST", "get_global_ranking", new Args(user_id, api_key, facebook_id, access_token, offset), 60.0f, url);
        }

    }



}
