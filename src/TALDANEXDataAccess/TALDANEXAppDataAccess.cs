/*
 * Reads from an Oracle database the application tree a user may see: a row of SDPGWAPP is returned
 * only when its ID is among the function IDs that RIGHT_PURVIEW grants to a group the user belongs
 * to. Both public methods run the same parameterized query and differ only in the parent ID they
 * pass. The connection is supplied by the caller and kept for the object's lifetime.
 */
using System;
using System.Data;
using System.Data.OracleClient;

namespace TALDANEXDataAccess
{
    /// <summary>
    /// 应用功能树的数据访问：用户通过所属组的权限（RIGHT_PURVIEW）拥有的应用（SDPGWAPP）。
    /// </summary>
    public class TALDANEXAppDataAccess
    {
        private OracleConnection m_Connection;

        public TALDANEXAppDataAccess(OracleConnection Connection)
        {
            m_Connection = Connection;
        }

        private DataTable SearchApp(string UserName, int ParentID)
        {
            // Rows come back ordered by ID. A user in several groups with the same grant still
            // gets each application once, because the subquery is used only through IN.
            OracleCommand cmd = new OracleCommand("select SDPGWAPP.* from SDPGWAPP where SDPGWAPP.PARENTID = :PARENTID" +
                " and SDPGWAPP.ID in (select RIGHT_PURVIEW.FUNCTIONID from sdpgwgroupuser, RIGHT_PURVIEW where sdpgwgroupuser.USERNAME = :USERNAME and sdpgwgroupuser.GROUPID = RIGHT_PURVIEW.GROUPID) order by SDPGWAPP.ID", m_Connection);
            // The parameters are bound by the names in the SQL (:USERNAME, :PARENTID), so the
            // order in which they are added does not matter.
            OracleParameter user = new OracleParameter();
            user.ParameterName = "USERNAME";
            user.Value = UserName;
            cmd.Parameters.Add(user);
            OracleParameter parent = new OracleParameter();
            parent.ParameterName = "PARENTID";
            parent.Value = ParentID;
            cmd.Parameters.Add(parent);
            DataTable dt = new DataTable();
            // The adapter opens a closed connection for the fill and closes it again; a query that
            // matches nothing gives an empty table with the columns of SDPGWAPP.
            new OracleDataAdapter(cmd).Fill(dt);
            return dt;
        }

        /// <summary>
        /// 用户拥有的最顶级应用
        /// </summary>
        public DataTable SearchRootNode(string UserName, int Flag)
        {
            // Top-level applications are the rows whose PARENTID is -1.
            return SearchApp(UserName, -1);
        }

        /// <summary>
        /// 用户拥有的应用AppID的下级应用
        /// </summary>
        public DataTable SearchNode(int AppID, int Depth, string UserName, int Flag)
        {
            // Returns only the direct children of AppID, one level below it.
            return SearchApp(UserName, AppID);
        }
    }
}
