namespace NetworkHelper
{
    public class GetPostData
    {
        private struct Args
        {
            public ulong user_id; // u_ID
            public string api_key; // AP_key
            public string facebook_id; // FB_user_id
            public int platform;   //小売ID
            public string version; //バージョン文字列

            public Args(ulong user_id, string api_key, string facebook_id)
            {
                this.user_id = user_id;
                this.api_key = api_key;
                this.facebook_id = facebook_id;
                this.platform = 2;
                this.version = PackageUtility.version;
            }
        }


        // response
        public readonly string Method;
        public readonly ushort Status; // s_CODE
        public MessageDetail[] PostList; // PostList


        public static GameServer.Connection Connect(ulong user_id, string api_key, string facebook_id)
        {
            string url = "https://app.game.example/crisis/";

            return Utility.Connect("POST", "get_post_data", new Args(user_id, api_key, facebook_id), 60.0f, url);
        }

    }



}
