namespace NetworkHelper
{
    public class GetMaintenanceInfo
    {

        private struct Args
        {
            public int platform;   //小売ID

            public Args(int platform)
            {
                this.platform = platform;
            }
        }


        // response
        public readonly string Method;
        public readonly ushort Status; // s_CODE
        public readonly ushort MaintenanceStatus; // maintenanceStatus
        public readonly string MaintenanceBody; // maintenanceBody


        public static GameServer.Connection Connect()
        {
            string url = "http://notice.game.example/crisis/";

            return Utility.Connect("POST", "get_maintenance_info", new Args(2), 30.0f, url);
        }

    }



}
