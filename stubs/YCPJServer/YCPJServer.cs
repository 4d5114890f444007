// Stand-in for the missing remote YCPJServer (impact assessment, endpoint "YCPJServer"): only the member that
// ServerCallAgent calls. The assessment data it is given is kept in the server's database (StandInStore).
using System;

namespace TALDANEX.Server.SubServers
{
    public class YCPJServer : SubServer, IYCPJServer
    {
        public void CreatYCPJ(byte[] Value)
        {
            StandInStore.Put("YCPJ", Guid.NewGuid().ToString("B"), null, null, Value);
        }
    }
}
