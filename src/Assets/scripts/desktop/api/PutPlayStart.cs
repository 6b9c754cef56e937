namespace NetworkHelper
{
    public class PutPlayStart
    {

        public class RequestItem
        {
            public ushort item_id; // iTEM_ID
        }


        private struct Args
        {
            public ulong user_id; // u_ID
            public string api_key; // AP_key
            public ushort level; // LEVEL
            public ushort stage_id; // STAGE_ID
            public uint leader_cat; // leader_cat
            public RequestItem[] items;
            public int platform;   //小売ID
            public string version; //バージョン文字列

            public Args(ulong user_id, string api_key, ushort level, ushort stage_id, uint leader_cat, RequestItem[] items)
            {
                this.user_id = user_id;
                this.api_key = api_key;
                this.level = level;
                this.stage_id = stage_id;
                this.leader_cat = leader_cat;
                this.items = items;
                this.platform = 2;
                this.version = PackageUtility.version;
            }
        }


        // response
        public readonly string Method;
        public readonly ushort Status; // s_CODE
        public readonly string PlayId; // PL_AY_ID
        public readonly ulong Energy; // ENERGY
        public readonly ulong EnergyMax; // ENERGY_MAX
        public readonly string EnergyChangeDate; // ENERGY_CHANGE_DATE


        public static GameServer.Connection Connect(ulong user_id, string api_key, ushort level, ushort stage_id, uint leader_cat, RequestItem[] items)
        {
            string url = "https://app.game.example/crisis/";

            return Utility.Connect("POST", "put_play_start", new Args(user_id, api_key, level, stage_id, leader_cat, items), 30.0f, url);
        }

    }



}
