namespace NetworkHelper
{
    public class GetCampaignList
    {



        public class CampaignListList
        {
            public uint CampaignId;
            public string CampaignName;
            public string LimitFrom;
            public string LimitTo;
            public ushort ItemType;
            public ushort ItemQunantity;
        }


        private struct Args
        {
            public ulong user_id; // u_ID
            public string api_key; // AP_key
            public int platform;   //小売ID
            public string version; //バージョン文字列

            public Args(ulong user_id, string api_key)
            {
                this.user_id = user_id;
                this.api_key = api_key;
                this.platform = 2;
                this.version = PackageUtility.version;
            }
        }


        // response
        public readonly string Method;
        public readonly ushort Status; // s_CODE
        public CampaignListList[] CampaignList; // CampaignList


        public static GameServer.Connection Connect(ulong user_id, string api_key)
        {
            string url = "https://app.game.example/crisis/";

            return Utility.Connect("POST", "get_campaign_list", new Args(user_id, api_key), 30.0f, url);
        }

    }



}
