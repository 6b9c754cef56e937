namespace NetworkHelper
{
    public class GetItemList
    {



        public class ItemListList
        {
            public uint ItemId; // ITEM_ID
            public ushort ItemLevel; // ITEM_LEVEL
            public uint ItemCount; // ITEM_COUNT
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
        public ItemListList[] ItemList; // ItemList


        public static GameServer.Connection Connect(ulong user_id, string api_key)
        {
            string url = "https://app.game.example/crisis/";

            return Utility.Connect("POST", "get_item_list", new Args(user_id, api_key), 30.0f, url);
        }

    }



}
