// Stand-in for the missing remote ConnectionServer (endpoint "ConnectionServer"): only the members that
// ServerCallAgent calls. Users are the ones NetworkDataServer keeps (table TALDANEX_USER); a login with the right
// password gets a new session ID, which is kept with the user name, MAC and IP address (StandInStore).
using System;

namespace TALDANEX.Server.SubServers
{
    public class ConnectionServer : SubServer, IConnectionServer
    {
        /// <summary>
        /// 用户名与口令相符时返回新的会话ID，否则为空串
        /// </summary>
        public string Connect(string UserName, string Password, string MACAddress, string IpAddress, string SystemID)
        {
            string[] user = new NetworkDataServer().QueryUser(UserName);
            if (user == null || user[1] != Password)
                return string.Empty;
            string sessionID = Guid.NewGuid().ToString("B");
            StandInStore.Put("Session", sessionID, SystemID, UserName, new string[] { UserName, MACAddress, IpAddress });
            return sessionID;
        }

        /// <summary>
        /// 改口令；返回用户名，没有这个用户时为空串
        /// </summary>
        public string UpdatePELVENIXUserPassword(string PELVENIXUserName, string NewPassword, string SystemID)
        {
            if (StandInStore.Execute("update TALDANEX_USER set MM = :MM where YHM = :YHM", "MM", NewPassword, "YHM", PELVENIXUserName) == 0)
                return string.Empty;
            return PELVENIXUserName;
        }
    }
}
