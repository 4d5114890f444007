/*
 * Serves the application-function data for a map application. It resolves logical table aliases
 * through taldanex_metaalias, reads application, map, data-source and style rows from Oracle, and
 * turns them into static map IDs, dynamic Map entities with styled layer entries, and DataTables
 * of coordinate, overlap and network-trace settings. Most lookups first call GetAppFunTable to
 * turn an alias into a real table name on the default database, then query the system database
 * that ServiceEnvironment picks for a system ID. Data-source rows supply the Oracle data source,
 * the user and a base64 password that Decode64 turns back into text before a connection is built
 * for the application's own stored SQL. Network-trace methods share a temporary table keyed by a
 * GUID and stamped with a day number, which ClearWorkTrace prunes before new rows are written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.OracleClient;
using System.Data;
using TALDANEX;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.Styles;
using System.Drawing;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.LineStyleEntity;
using TALDANEX.Entities.SymbolEntity;
using TALDANEX.Server.Service;
using TALDANEXDataAccess;
using TALDANEX.Entities.ConditionEntity;
using System.Runtime.InteropServices;
namespace TALDANEX.Server.SubServers
{
    // TALDANEX.Map (the map view namespaces) hides the entity Map from TALDANEX.* code
    using Map = TALDANEX.Entities.MapEntities.Map;
    /// <summary>
    /// Most methods open a fresh OracleConnection per query and close it in finally. Many swallow
    /// exceptions and return empty strings, null or partly filled results, so callers should check
    /// what comes back rather than wait for an exception.
    /// </summary>
    public class AppFunServer : SubServer, IAppFunServer
    {
       /// <summary>
       /// System ID from the last GetDynamicMap call; no other method writes it, so SysID stays
       /// null until GetDynamicMap has run.
       /// </summary>
       private string M_SysID;
        /// <summary>
        /// Native entry points bound by P/Invoke from DataEncrypt.dll; each takes a value and a key
        /// and returns a string, and the DLL has to be loadable by the process when one of them is
        /// first called.
        /// </summary>
        [DllImport("DataEncrypt.dll", EntryPoint = "DESEncrypt")]
        public static extern string DESEncrypt(string Value, string Key);
        /// <summary>
        /// GetSources passes each row's DATASOURCE_ID as the key.
        /// </summary>
        [DllImport("DataEncrypt.dll", EntryPoint = "DESUnEncrypt")]
        public static extern string DESUnEncrypt(string Value, string Key);
        #region IAppFunServer 成员

        /// <summary>
        /// Read-only; returns the value GetDynamicMap stored, or null before any such call.
        /// </summary>
        public string SysID
        {
            get { return M_SysID; }
        }
        /// <summary>
        ///  2010.08.18解码64位编码算法 输入要解码字符串 返回解码后字符串
        /// </summary>
        /// <param name="Message">要解码字符串</param>
        /// <returns></returns>
        private string Decode64(string Message)
        {
            // Standard base64 alphabet with '=' at index 64, so a padding character maps to 64,
            // which the checks below treat as no byte in that position.
            string b64 = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/=";
            // Only whole groups of four characters are read, and leftover characters at the end
            // are ignored. A character outside the alphabet gets IndexOf -1, which the byte cast
            // turns into 255.
            int iNums = Message.Length / 4;
            ArrayList list = new ArrayList(iNums * 3);
            char[] array = Message.ToCharArray();
            for (int i = 0; i < iNums; i++)
            {
                byte[] a = new byte[4];
                a[0] = (byte)b64.IndexOf(array[i * 4]);
                a[1] = (byte)b64.IndexOf(array[i * 4 + 1]);
                a[2] = (byte)b64.IndexOf(array[i * 4 + 2]);
                a[3] = (byte)b64.IndexOf(array[i * 4 + 3]);

                byte[] b = new byte[3];
                // Each group of four 6-bit values yields up to three bytes. For example, "QUJD"
                // gives indices 16, 20, 9 and 3. Then b[0] = (16<<2)^1 = 65, b[1] = 320^2 cast to
                // byte = 66, and b[2] = 576^3 cast to byte = 67, which decodes to "ABC". The byte
                // casts drop the bits that the shifts push past eight.
                b[0] = (byte)((a[0] << 2) ^ ((a[1] & 0x30) >> 4));
                // When the third character is padding, b[1] keeps the 0 it got when the array was
                // created.
                if (a[2] != 64)
                {
                    b[1] = (byte)((a[1] << 4) ^ ((a[2] & 0x3c) >> 2));
                }
                else
                {
                    b[2] = 0;
                }
                if (a[3] != 64)
                {
                    b[2] = (byte)((a[2] << 6) ^ a[3]);
                }
                else
                {
                    b[2] = 0;
                }
                // b[0] is always kept. b[1] and b[2] are added only when non-zero, which is how
                // padded positions are left out of the output.
                list.Add(b[0]);
                if (b[1] != 0)
                    list.Add(b[1]);
                if (b[2] != 0)
                    list.Add(b[2]);
            }
            // The ArrayList holds boxed bytes, so ToArray with the Byte type unboxes them into a
            // byte[].
            byte[] tt = (byte[])list.ToArray(System.Type.GetType("System.Byte"));
            // Bytes become text through Encoding.Default, the platform's default code page, not
            // UTF-8.
            return System.Text.Encoding.Default.GetString(tt);
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="ParamName"></param>
        /// <param name="ParamValue"></param>
        /// <returns></returns>
        private OracleParameter CreateOraParam(String ParamName, Object ParamValue)
        {
            // Wraps a value in a named OracleParameter. A null value is sent as DBNull.Value so
            // the database sees SQL NULL, and the Oracle type is left for the provider to infer
            // from the value.
            OracleParameter Param = new OracleParameter();
            Param.ParameterName = ParamName;

            if (ParamValue != null)
            {
                Param.Value = ParamValue;
            }
            else
            {
                Param.Value = DBNull.Value;
            }

            return Param;
        }
        /// <summary>
        /// 连接默认数据库
        /// </summary>
        /// <returns></returns>
        private string ConnDb()
        {
            // Default database connection string from ServiceEnvironment; GetAppFunTable reads its
            // alias table from the same source.
            return ServiceEnvironment.Environment.GetDefaultConnectionString();
        }
        /// <summary>
        /// 连接系统数据库
        /// </summary>
        /// <param name="SysID"></param>
        /// <returns></returns>
        private string ConnDb(string SysID)
        {
            // Connection string of the database registered for the given system ID.
            return ServiceEnvironment.Environment.GetConnectionString(SysID);
        }
        /// <summary>
        /// Returns an n-by-4 array with one row per row of the aliased table on the default
        /// database: DATASOURCE_ID, DATABASE_SOURCE, USERNAME, and the PassWord column passed
        /// through DESUnEncrypt with the row's ID as key. An empty table gives a 0-by-4 array,
        /// while an unknown alias leaves the table name empty and the Oracle error propagates.
        /// </summary>
        private string[,] GetSources(string TableName)
        {
            string nTableName = GetAppFunTable(TableName);
            OracleConnection con = new OracleConnection();
            con.ConnectionString = ServiceEnvironment.Environment.GetDefaultConnectionString();

            OracleCommand cmd = new OracleCommand();
            con.Open();
            cmd.CommandText = "select * from " + nTableName;
            cmd.Connection = con;
            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oda.SelectCommand = cmd;
            oda.SelectCommand.ExecuteNonQuery();
            oda.Fill(dt);
            con.Close();
            string[,] info = new string[dt.Rows.Count, 4];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Columns are read by name, so the aliased table must have these four columns.
                info[i, 0] = dt.Rows[i]["DATASOURCE_ID"].ToString();
                info[i, 1] = dt.Rows[i]["DATABASE_SOURCE"].ToString();
                info[i, 2] = dt.Rows[i]["USERNAME"].ToString();
                info[i, 3] = DESUnEncrypt(dt.Rows[i]["PassWord"].ToString(),info[i,0]);
            }
            return info;
        }
        /// <summary>
        /// 获取数据源连接字符串
        /// </summary>
        /// <param name="SystemID"></param>
        /// <param name="SourceID"></param>
        /// <returns></returns>
        private string GetDataSources(string SystemID, string SourceID)
        {
            // Builds an Oracle connection string for one data-source row, looked up by ID in the
            // system database's data-source table. The PASSWORD column is base64 and goes through
            // Decode64, and pooling is switched on. If the query throws or no row matches, the
            // result is an empty string, which callers then use as a connection string.
            OracleConnection conn = new OracleConnection();
            // Open sits outside the try, so a failure to reach the system database propagates,
            // while query errors below are swallowed.
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
            
            conn.Open();
            DataTable dt = new DataTable();

            try
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = conn;
                // Falls back to the literal table name when no alias row exists for
                // sdpgwdatasource.
                string nTableName = GetAppFunTable("sdpgwdatasource");
                if (nTableName == "")
                {
                    nTableName = "sdpgwdatasource";
                }
                // SourceID is bound as a parameter; only the table name is concatenated into the
                // SQL.
                cmd.CommandText = "select * from " + nTableName + " where ID =:ID";
                cmd.Parameters.Add(CreateOraParam(":ID", SourceID));
                      OracleDataAdapter dataAdapt = new OracleDataAdapter();
                dataAdapt.SelectCommand = cmd;
                dataAdapt.Fill(dt);
        
            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
            string str = "";

            if (dt == null)
            {
                dt = new DataTable();
            }
            string userName = "";
            string PassWord = "";
            string DataBaseSource = "";
            if (dt.Rows.Count > 0)
            {
                // With several matching rows the last one wins, since each pass overwrites the
                // three values.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    userName = dt.Rows[i]["USERNAME"].ToString();
                    PassWord = dt.Rows[i]["PASSWORD"].ToString();
                    DataBaseSource = dt.Rows[i]["DATASOURCE"].ToString();
                }
                string Password = Decode64(PassWord);
                // For example, DATASOURCE "db", USERNAME "u" and PASSWORD "cHc=" give "Data
                // Source=db;User ID=u;Password=pw;Pooling=True".
                str = "Data Source=" + DataBaseSource + ";User ID=" + userName + ";Password=" + Password + ";Pooling=True";
            }
            return str;
        }
        /// <summary>
        /// Same lookup as GetDataSources, but returns only the USERNAME of the matching row (the
        /// last one if several). It returns an empty string when nothing matches or the query
        /// throws. FilterNetworkTrace uses the result as the schema prefix of the temporary table.
        /// </summary>
        private string GetDataSourcesName(string SystemID, string SourceID)
        {
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
            
            conn.Open();
            DataTable dt = new DataTable();

            try
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = conn;
                string nTableName = GetAppFunTable("sdpgwdatasource");
                if (nTableName == "")
                {
                    nTableName = "sdpgwdatasource";
                }
                cmd.CommandText = "select * from " + nTableName + " where ID =:ID";
                cmd.Parameters.Add(CreateOraParam(":ID", SourceID));
                OracleDataAdapter dataAdapt = new OracleDataAdapter();
                dataAdapt.SelectCommand = cmd;
                dataAdapt.Fill(dt);

            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
            string str = "";

            if (dt == null)
            {
                dt = new DataTable();
            }
            string userName = "";
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    userName = dt.Rows[i]["USERNAME"].ToString();
                }
            }
            return userName;
        }
        /// <summary>
        /// 获得app别名表
        /// </summary>
        /// <param name="ALIASNAME"></param>
        /// <returns></returns>
        public string GetAppFunTable(string ALIASNAME)
        {
            // Maps a logical alias to the real table name through taldanex_metaalias on the
            // default database. It returns the first row's TableName, or an empty string when the
            // alias is unknown. Most queries in this class build their SQL from this result, and
            // each call opens and closes its own connection.
            OracleConnection conn = new OracleConnection();
            // This variable holds the default connection string itself.
            string SystemID = TALDANEX.Server.Service.ServiceEnvironment.Environment.GetDefaultConnectionString();
            conn.ConnectionString = SystemID;
            OracleCommand cmd = new OracleCommand();
            conn.Open();
            cmd.CommandText = "select taldanex_metaalias.TableName from taldanex_metaalias where taldanex_metaalias.ALIASNAME=:ALIAS";
            // The alias is compared with =, so it must match the stored ALIASNAME exactly.
            cmd.Parameters.Add(CreateOraParam("ALIAS", ALIASNAME));
            cmd.Connection = conn;
            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oda.SelectCommand = cmd;
            oda.SelectCommand.ExecuteNonQuery();
            oda.Fill(dt);
            conn.Close();
            string table = dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
            return table;
        }
        /// <summary>
        /// Joins the application table to the static-map table on AppID for one application and
        /// returns the MapID and DATASOURCEID columns as a two-element array. Each row overwrites
        /// the array, so only the last row is kept. With no rows both elements stay null, which
        /// GetStaticMap treats as having no static map.
        /// </summary>
        private string[] GetStaticInfo(string AppID,string SysID)
        {
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            
            OracleCommand cmd = new OracleCommand();

            // Both alias lookups run before the query; an unknown alias yields an empty name and
            // SQL that Oracle rejects.
            string APPTable=GetAppFunTable("SDPGWAPP");//表别名
            string StaticMapTable = GetAppFunTable("SDPGWSTATICMAP");//表别名

            string sql = "select "+StaticMapTable+".MapID ,"+StaticMapTable+".DATASOURCEID from "+APPTable+","+StaticMapTable+
                " where "+APPTable+".ID="+StaticMapTable+".AppID and "+APPTable+".ID =:ID";

            OracleCommand cmd1 = new OracleCommand();
            cmd1.CommandText = sql;
            cmd1.Parameters.Add(CreateOraParam(":ID", AppID));
            cmd1.Connection = conn;

            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oda.SelectCommand = cmd1;
            // The connection was never opened here, so Fill opens and closes it itself.
            oda.Fill(dt);

            string[] rn = new string[dt.Columns.Count];
            for (int j = 0; j < dt.Rows.Count; j++)
                for (int i = 0; i < dt.Columns.Count; i++)
                     rn[i] = dt.Rows[j][i].ToString();
            return rn;
        }
        /// <summary>
        /// 获取动态地图信息
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="SysID"></param>
        /// <returns></returns>
        private string[,] GetDynamicInfo(string AppID, string SysID)
        {
            // Returns every dynamic-map row of the application, each made of all columns of the
            // dynamic-map table followed by the application's CAPTION. Callers read columns by
            // position (GetDynamicMap uses 0, 2 to 6, 8, 9, 11, 12 and 13). The table's column
            // order is therefore part of the contract, and CAPTION must land at index 13.
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);

            OracleCommand cmd = new OracleCommand();
            string APPTable = GetAppFunTable("SDPGWAPP");//表别名
            string DynamicMapTable = GetAppFunTable("SDPGWDYNAMICMAP");//表别名
            string sql = "select " + DynamicMapTable +".* ,"+APPTable+".CAPTION from " + APPTable + "," + DynamicMapTable + " where " + APPTable + ".ID=" + DynamicMapTable + ".AppID and " + APPTable + ".ID =:ID";

            OracleCommand cmd1 = new OracleCommand();
            cmd1.CommandText = sql;
            cmd1.Parameters.Add(CreateOraParam(":ID", AppID));
            cmd1.Connection = conn;

            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oda.SelectCommand = cmd1;
            // Fill opens and closes the connection, since it was never opened here.
            oda.Fill(dt);

            // Zero matching rows give a 0-by-n array, which GetDynamicMap checks before building a
            // map.
            string[,] rn = new string[dt.Rows.Count, dt.Columns.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                for (int j = 0; j < dt.Columns.Count; j++)
                    rn[i, j] = dt.Rows[i][j].ToString();
            }
            return rn;
        }
        /// <summary>
        /// 获得datasource表信息
        /// </summary>
        /// <param name="SysID"></param>
        /// <returns></returns>
        private string[,] GetStaticOrDynamicDataSource(string DataSource_ID, string SysID)
        {
            // Reads one data-source row by ID and returns its columns in a fixed order: 0 id, 1
            // serverip, 2 serverport, 3 username, 4 password (base64), 5 datasource, 6 systemid.
            // Callers index these positions directly. The alias is resolved on the default
            // database, while the row is read from the system database given by SysID.
            string DataSourceTable = GetAppFunTable("SDPGWDATASOURCE");
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ConnDb(SysID);

            OracleCommand cmd = new OracleCommand();
            conn.Open();
            cmd.CommandText = "select id, serverip, serverport, username, password,datasource, systemid from " + DataSourceTable + " where ID=:DataSource_ID";
            cmd.Parameters.Add(CreateOraParam(":DataSource_ID", DataSource_ID));
            cmd.Connection = conn;
            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oda.SelectCommand = cmd;
            oda.SelectCommand.ExecuteNonQuery();
            oda.Fill(dt);
            conn.Close();
            // No match gives a 0-by-7 array. GetDynamicMap checks the row count, but GetStaticMap
            // reads row 0 directly.
            string[,] info = new string[dt.Rows.Count, dt.Columns.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
                for (int j = 0; j < dt.Columns.Count; j++)
                    info[i, j] = dt.Rows[i][j].ToString();
            return info;
        }
        /// <summary>
        /// 替换字段
        /// </summary>
        /// <param name="ReplaceStr"></param>
        /// <param name="ReplaceParam"></param>
        /// <returns></returns>
        private string Replace(string ReplaceStr, string ReplaceParam)
        {
            // Fills placeholders in a stored SQL text from a request parameter string, in two
            // independent passes: first SDPWCA tokens, then bracketed names. When the SQL has
            // neither kind, it comes back unchanged.
            string nSql = string.Empty;
            // The SDPWCA pass runs only when both strings contain SDPWCA. Only the part of
            // ReplaceParam before the first '|' is read, as ';'-separated key=value pairs.
            if (ReplaceStr.IndexOf("SDPWCA") != -1 && ReplaceParam.IndexOf("SDPWCA") != -1)
            {
                string[] sx1 = ReplaceParam.Split(new char[] { '|' });
                string[] keyvalue = sx1[0].Split(new char[] { ';' });
                try
                {
                    string TempStr = ReplaceStr;
                    // Each token is taken as exactly seven characters starting at SDPWCA, such as
                    // SDPWCA1. With ReplaceStr "... where a=SDPWCA1" and ReplaceParam
                    // "SDPWCA1=5|x", the key SDPWCA1 matches and the text becomes "... where a=5".
                    // The value is inserted as is, without quotes.
                    while (TempStr.Contains("SDPWCA"))
                    {
                        // A token that starts fewer than seven characters from the end makes
                        // Substring throw, and the catch below rethrows it.
                        string oldvalue = TempStr.Substring(TempStr.IndexOf("SDPWCA"), 7);
                        for (int i = 0; i < keyvalue.GetLength(0); i++)
                        {
                            if (keyvalue[i].IndexOf("=") != -1)
                            {
                                string keystr = keyvalue[i].Substring(0, keyvalue[i].IndexOf("=")).Trim();
                                if (keystr == oldvalue)
                                {
                                    string newvalue = keyvalue[i].Substring(keyvalue[i].IndexOf("=") + 1, keyvalue[i].Length - keyvalue[i].IndexOf("=") - 1);
                                    ReplaceStr = ReplaceStr.Replace(oldvalue, newvalue);
                                }
                                nSql = ReplaceStr;
                            }
                        }
                        // The scan works on TempStr, a copy that loses one token per pass. So the
                        // loop ends even when a token has no matching key, and that token then
                        // stays in ReplaceStr.
                        if (TempStr.IndexOf("SDPWCA") != -1)
                        {
                            TempStr = TempStr.Remove(TempStr.IndexOf("SDPWCA"), 7);
                        }
                    }
                }
               catch
                {
                    throw;
                }
            }
            // In the bracket pass, every [name] in the SQL is first upper-cased to [NAME]. The
            // pairs come from the text after the first '@' in ReplaceParam (a missing '@' makes
            // sx[1] throw) and are split on ';' and '='. Each value is trimmed, has its single
            // quotes doubled and is wrapped in quotes.
            if (ReplaceStr.IndexOf("[") != -1 && ReplaceStr.IndexOf("]") != -1)
            {
                string[] ss1 = ReplaceStr.Split(new char[] { '[' });
                for (int i = 1; i < ss1.Length; i++)
                {
                    string[] ss2 = ss1[i].Split(new char[] { ']' });
                    string oldvalue = "[" + ss2[0] + "]";
                    string newvalue = "[" + ss2[0].ToUpper() + "]";
                    ReplaceStr = ReplaceStr.Replace(oldvalue, newvalue);
                }
                string[] sx = ReplaceParam.Split(new char[] { '@' });
                string[] sx1 = sx[1].Split(new char[] { ';' });
                for (int i = 0; i < sx1.Length; i++)
                {
                    string[] sx2 = sx1[i].Split(new char[] { '=' });
                    for (int j = 0; j < sx2.Length; j++)
                    {
                        sx2[j] = sx2[j].Trim();
                    }
                    // Keys are not upper-cased, so only a key written in upper case matches the
                    // upper-cased placeholder. For example, SQL "code=[code]" with ReplaceParam
                    // "a@CODE=O'K" becomes "code='O''K'". A pair without '=' makes sx2[1] throw.
                    sx2[0] = "[" + sx2[0] + "]";
                    sx2[1] = "'" + sx2[1].Replace("'", "''") + "'";
                    ReplaceStr = ReplaceStr.Replace(sx2[0], sx2[1]);
                }
                nSql = ReplaceStr;
            }
            // Whichever passes ran, the result is the current ReplaceStr.
            nSql = ReplaceStr;
            return nSql;
        }
        /// <summary>
        /// Parses a colour stored as "R,G,B" or "R,G,B,A", with alpha as the fourth number.
        /// "255,0,0" gives opaque red through FromArgb(R,G,B), and "10,20,30,128" gives alpha 128
        /// with R 10, G 20 and B 30. Four values of 255 map to FromArgb(-1), which is opaque white.
        /// Fewer than three parts or a non-number leaves the default empty Color, because the
        /// exception is swallowed.
        /// </summary>
        private Color GetColorFromDB(string s)
        {
            Color color = new Color();
            int[] rgb = new int[3];
            string[] Color_value = s.Split(',');
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    rgb[i] = int.Parse(Color_value[i]);
                }
                int A = 0;
                int R = rgb[0];
                int G = rgb[1];
                int B = rgb[2];
                if (Color_value.Length >= 4)
                {
                    A = int.Parse(Color_value[3]);
                    if (A == 255 && R == 255 && G == 255 && B == 255)
                        color = Color.FromArgb(-1);
                    else
                        color = Color.FromArgb(A, R, G, B);
                }
                else
                {
                    // In the three-part branch A is still 0, so this white test cannot match there
                    // and FromArgb(R,G,B) gives full alpha.
                    if (A == 255 && R == 255 && G == 255 && B == 255)
                        color = Color.FromArgb(-1);
                    else
                        color = Color.FromArgb(R,G,B);
                }
            }
            catch
            {
            }
            return color;
        }
        /// <summary>
        /// 获取静态图信息地图
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="ParamStr"></param>
        /// <param name="SysID"></param>
        /// <param name="MapID"></param>
        /// <param name="MapSysID"></param>
        public void GetStaticMap(string AppID, string ParamStr, string SysID, out string MapID, out string MapSysID)
        { 
            // Resolves the application's static map. The MapID column from GetStaticInfo holds
            // SQL, which Replace fills from ParamStr and which then runs on the data source named
            // by the DATASOURCEID column. The first value of its first row becomes MapID, and the
            // data source's systemid becomes MapSysID. When there is no static-map row, empty
            // outputs are returned at once.
            int DataSourceID=0;
            string[] StaticInfo = GetStaticInfo(AppID,SysID);
            string sql = string.Empty;
            string DataSource = string.Empty;
            string UserID = string.Empty;
            string PassWord = string.Empty;
            string StaticMapID = string.Empty;
            // StaticInfo holds the SQL at index 0 and the data-source ID at index 1, so the first
            // pass reads both, and a non-empty SQL ends the loop there. When both are null, the
            // first check returns empty strings.
            for (int i = 0; i < StaticInfo.GetLength(0); i++)
            {
                if (StaticInfo[i] == null)
                {
                    SysID = "";
                    MapID = "";
                    MapSysID = "";
                    return;
                }
                sql = Replace(StaticInfo[i], ParamStr);
                // int.Parse throws on a non-numeric data-source ID, and this line is outside any
                // try.
                DataSourceID = int.Parse(StaticInfo[i + 1]);
                if (sql != "")
                {
                    break;
                }
            }
            // When no data-source row matches, info[0, ...] throws because the array has zero
            // rows.
            string[,] info = GetStaticOrDynamicDataSource(DataSourceID.ToString(), SysID);
            DataSource = info[0, 5];
            UserID = info[0, 3];
            // Column 4 is the base64 password, column 5 the Oracle data source, column 3 the user,
            // and column 6 the system ID returned to the caller.
            PassWord = Decode64(info[0, 4]);
            MapSysID = info[0, 6];
            // OracleConnectionStringBuilder assembles the keywords and values into a connection
            // string.
            OracleConnectionStringBuilder cb = new OracleConnectionStringBuilder();
            cb.DataSource = DataSource;
            cb.UserID = UserID;
            cb.Password = PassWord;
            OracleConnection conn = new OracleConnection();
            DataTable dt = new DataTable();
            try
            {
                conn.ConnectionString = cb.ConnectionString;

                OracleCommand cmd = new OracleCommand();
                conn.Open();
                cmd.CommandText = sql;
                OracleDataAdapter oda = new OracleDataAdapter();
                oda.SelectCommand = cmd;
                oda.SelectCommand.Connection = conn;
                oda.SelectCommand.ExecuteNonQuery();
                oda.Fill(dt);
                // Any failure here (connecting, bad SQL or no rows) is swallowed. It leaves MapID
                // empty while MapSysID is already set.
                StaticMapID = dt.Rows[0][0].ToString();
            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
            MapID = StaticMapID;
        }
        /// <summary>
        /// 获取动态地图信息
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="ParamStr"></param>
        /// <param name="SysID"></param>
        /// <returns></returns>
        public void GetDynamicMap(string AppID, string ParamStr, string SysID,out TALDANEX.Entities.MapEntities.Map map)
        {
            // Builds a Map with a single SpatialSheet and one SheetEntry per dynamic-map row of
            // the application. Each row's SQL (column 4) is filled from ParamStr and run on its
            // data source. The first column of its result becomes an In condition on that column,
            // so the entry shows just the returned objects. map stays null when the application
            // has no dynamic-map rows.
            map = null;
            string[,] DynamicInfo = GetDynamicInfo(AppID, SysID);
            if (DynamicInfo.GetLength(0)<1)
                return;
            string DataSource = string.Empty;
            string UserID = string.Empty;
            string PassWord = string.Empty;
            string Url = string.Empty;
            string LabelScoure = string.Empty;
            string CoordSysType = string.Empty;
            // Recorded for the SysID property before any row is processed.
            M_SysID = SysID;
            for (int i = 0; i < DynamicInfo.GetLength(0); i++)
            {
                // All SQL texts are filled before the map is built. Replace is outside any try, so
                // a malformed ParamStr throws out of this method.
                DynamicInfo[i, 4] = Replace(DynamicInfo[i, 4], ParamStr);
            }
            map = new Map();
            SpatialSheet r00SpatialSheet = new SpatialSheet();
            r00SpatialSheet.SetAttrByName("NAME", "Sheet");
            Guid gui = Guid.NewGuid();
            r00SpatialSheet.ObjectID = gui.ToString();
            map.Sheets.Append(r00SpatialSheet);
            // Column 13 is the application's CAPTION, appended by GetDynamicInfo, and it names the
            // map.
            map.Name = DynamicInfo[0, 13];
            for (int i = 0; i < DynamicInfo.GetLength(0); i++)
            {
                // Column 12 holds "sheet/entry" names; for example, "Pipes/Valves" renames the
                // sheet to Pipes and names the entry Valves. Since all rows share one sheet, the
                // last row with a non-empty sheet part sets the sheet's name.
                string[] sps = DynamicInfo[i, 12].Split(new char[] { '/' });
                if (sps[0] != "")
                {
                    r00SpatialSheet.SetAttrByName("NAME", sps[0]);
                }
                // Rows whose SQL still has an SDPWCA token, because ParamStr lacked that key, are
                // left out of the map.
                if (DynamicInfo[i, 4].IndexOf("SDPWCA") == -1)
                {
                    string DataSource_ID = DynamicInfo[i, 11];
                    string[,] DataSourceInfo = GetStaticOrDynamicDataSource(DataSource_ID, SysID);
                    if (DataSourceInfo != null && DataSourceInfo.GetLength(0) > 0)
                    {
                        DataSource = DataSourceInfo[0, 5];
                        UserID = DataSourceInfo[0, 3];
                        PassWord = Decode64(DataSourceInfo[0, 4]);
                        CoordSysType = DataSourceInfo[0,6];
                    }
                    else
                    {
                        // A row whose data source is not found is skipped.
                        continue;
                    }
                    OracleConnectionStringBuilder cb = new OracleConnectionStringBuilder();
                    OracleConnection conn = new OracleConnection();
                    try
                    {
                        cb.DataSource = DataSource;
                        cb.UserID = UserID;
                        cb.Password = PassWord;
                        conn.ConnectionString = cb.ConnectionString;

                        OracleCommand cmd = new OracleCommand();
                        // The filled SQL runs as is, and only the first column of its result is
                        // used.
                        cmd.CommandText = DynamicInfo[i, 4];
                        cmd.Connection = conn;
                        conn.Open();
                        OracleDataAdapter oda = new OracleDataAdapter();
                        DataTable dt = new DataTable();
                        oda.SelectCommand = cmd;
                        oda.SelectCommand.Connection = conn;
                        oda.SelectCommand.ExecuteNonQuery();
                        oda.Fill(dt);
                        string[] strs = new string[dt.Rows.Count];
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            strs[j] = dt.Rows[j][0].ToString();
                        }
                        SheetEntry r00SheetEntry = null;
                        // For example, a result column OBJECTID with rows 7 and 9 yields the
                        // condition OBJECTID In {"7","9"} on the row's feature class (column 2).
                        SimpleCondition nCondition = new SimpleCondition();
                        nCondition.CompareOperator = CompareTypeEnum.In;
                        nCondition.AttrName = dt.Columns[0].ColumnName;
                        nCondition.MetaClassName = DynamicInfo[i, 2];
                        nCondition.Value = strs;
                        r00SheetEntry = new SheetEntry();
                        // The data source's systemid is stored as a custom property named
                        // SystemID.
                        r00SheetEntry.CustomProperties.SetValueByName("SystemID",CoordSysType);
                        // Column 5 is the style ID; a failed lookup gives a null style.
                        r00SheetEntry.MapRuleGroup.Style = GetStyleByStyleID(DynamicInfo[i, 5].ToString(), SysID);
                        r00SheetEntry.ObjectID = DynamicInfo[i, 0];
                        if (sps.Length > 1 && sps[1] != "")
                        {
                            r00SheetEntry.Name = sps[1];
                        }
                        else
                        {
                            r00SheetEntry.Name = DynamicInfo[i, 2];
                        }
                        r00SheetEntry.MetaClassName = DynamicInfo[i, 2];
                        r00SheetEntry.Condition = nCondition;
                        // Columns 9 and 8 are the max and min scale. A blank or non-numeric value
                        // throws here, before the entry is appended, so the catch below drops this
                        // row.
                        r00SheetEntry.MaxScale = double.Parse(DynamicInfo[i, 9]);
                        r00SheetEntry.MinScale = double.Parse(DynamicInfo[i, 8]);
                        r00SheetEntry.EntryLabelID = DynamicInfo[i, 6];
                        r00SheetEntry.SetAttrByName(LabelScoure, CoordSysType);
                        r00SpatialSheet.SheetEntries.Append(r00SheetEntry);
                        // Each successful row overwrites the map's coordinate system, so the last
                        // such row wins.
                        map.CoordinateSysID = DynamicInfo[i, 3];
                    }
                    catch
                    {
                    }
                    finally
                    {
                        conn.Close();
                    }

                }
                
            }
        }
        /// <summary>
        /// 取得坐标转换数据
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="SysID"></param>
        /// <returns></returns>
        public DataTable GetCoordDataMap(string AppID, string SysID)
        {
            // Returns the coordinate-data rows of the application joined to their data source,
            // with that data source's systemid added as SystemID. Any error, including a failed
            // connect or an unknown alias, is swallowed and gives null.
            DataTable dt = null;
            OracleConnection conn = new OracleConnection();
            try
            {
                string CoordDataTable = GetAppFunTable("COORDDATA");
                string DataSourceTable = GetAppFunTable("SDPGWDATASOURCE");
                conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                conn.Open();
                OracleCommand cmd = new OracleCommand();
                string sql = string.Format("select t.*, d.systemid SystemID from {0} t, {1} d where t.datasourceid = d.id and appid = :APPID", CoordDataTable, DataSourceTable);
                cmd.CommandText = sql;
                cmd.Parameters.Add(CreateOraParam(":APPID", AppID));
                cmd.Connection = conn;
                OracleDataAdapter oda = new OracleDataAdapter();
                oda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                oda.Fill(ds);
                dt = ds.Tables[0];
            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
            return dt;
        }
        /// <summary>
        /// 通过样式ID获得样式
        /// </summary>
        /// <param name="StyleID"></param>
        /// <param name="SystemID"></param>
        /// <returns></returns>
        public TALDANEX.Entities.Styles.Style GetStyleByStyleID(string StyleID, string SystemID)
        {
            // Builds a style object from one SDPGWSTYLE row selected by ID, choosing the class by
            // STYLETYPE: 1 point, 2 linear, 3 area, 4 text, 5 composite. An empty StyleID returns
            // null without a query. Any exception is swallowed, and the method returns whatever
            // style had been assigned by then, or null.
            TALDANEX.Entities.Styles.Style style = null;
            if (StyleID != string.Empty)
            {
                OracleConnection conn = new OracleConnection();
                try
                {
                    conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
                    OracleCommand cmd = new OracleCommand();
                    string StyleTable = GetAppFunTable("SDPGWSTYLE");
                    string sql = "select * from " + StyleTable + " where id = :ID";
                    cmd.CommandText = sql;
                    cmd.Parameters.Add(CreateOraParam(":ID", StyleID));
                    cmd.Connection = conn;
                    conn.Open();
                    OracleDataAdapter oda = new OracleDataAdapter();
                    DataTable dt = new DataTable();
                    oda.SelectCommand = cmd;
                    oda.SelectCommand.ExecuteNonQuery();
                    oda.Fill(dt);
                    // When no row matches, Rows[0] throws, which yields null.
                    string stype = dt.Rows[0]["STYLETYPE"].ToString();
                    if (int.Parse(stype) == 1)
                    {
                        PointStyle pointStyle = new PointStyle();
                        pointStyle.pointStyleProperties.SymbolName = dt.Rows[0]["SYMBOLNAME"].ToString();
                        pointStyle.pointStyleProperties.Angle = 0;
                        pointStyle.pointStyleProperties.ViewDependable = false;
                        // SYMBOLSIZE sets both X and Y scale; a blank value leaves the defaults.
                        if (dt.Rows[0]["SYMBOLSIZE"].ToString() != "")
                        {
                            pointStyle.pointStyleProperties.XScale = double.Parse(dt.Rows[0]["SYMBOLSIZE"].ToString());
                            pointStyle.pointStyleProperties.YScale = double.Parse(dt.Rows[0]["SYMBOLSIZE"].ToString());
                        }
                        style = pointStyle;
                    }
                    if (int.Parse(stype) == 3)
                    {
                        AreaStyle areaStyle = new AreaStyle();
                        CustomLineStyle lstyle = new CustomLineStyle();
                        lstyle.LineStyleName = dt.Rows[0]["LINESTYLENAME"].ToString();
                        areaStyle.GeneralStyleProperties.CustomLineStyle = lstyle;

                        areaStyle.GeneralStyleProperties.Color = GetColorFromDB(dt.Rows[0]["COLOR"].ToString());
                        areaStyle.GeneralStyleProperties.FillColor = GetColorFromDB(dt.Rows[0]["FILLCOLOR"].ToString());
                        if (dt.Rows[0]["LINEWIDTH"].ToString() != "")
                        {
                            areaStyle.GeneralStyleProperties.LineWeight = int.Parse(dt.Rows[0]["LINEWIDTH"].ToString());
                        }
                        style = areaStyle;

                    }
                    if (int.Parse(stype) == 4)
                    {
                        TextStyle textstyle = new TextStyle();
                        if (dt.Rows[0]["XOFFSET"].ToString() != "" && dt.Rows[0]["YOFFSET"].ToString() != "")
                        {
                            textstyle.textStyleProperties.XOffset = double.Parse(dt.Rows[0]["XOFFSET"].ToString());
                            textstyle.textStyleProperties.YOffset = double.Parse(dt.Rows[0]["YOFFSET"].ToString());
                        }
                        textstyle.GeneralStyleProperties.Color = GetColorFromDB(dt.Rows[0]["COLOR"].ToString());
                        textstyle.GeneralStyleProperties.FillColor = GetColorFromDB(dt.Rows[0]["FILLCOLOR"].ToString());
                        if (dt.Rows[0]["LINEWIDTH"].ToString() != "")
                        {
                            textstyle.GeneralStyleProperties.LineWeight = int.Parse(dt.Rows[0]["LINEWIDTH"].ToString());
                        }
                        textstyle.textStyleProperties.TextFont = dt.Rows[0]["LABELFONT"].ToString();
                        // The text background colour also comes from FILLCOLOR.
                        textstyle.textStyleProperties.BKColor = GetColorFromDB(dt.Rows[0]["FILLCOLOR"].ToString());
                        if (dt.Rows[0]["LABELWIDTH"].ToString() != "")
                        {
                            textstyle.textStyleProperties.TextWidth = double.Parse(dt.Rows[0]["LABELWIDTH"].ToString());
                        }
                        if (dt.Rows[0]["LABELHEIGHT"].ToString() != "")
                        {
                            textstyle.textStyleProperties.TextHeightg = double.Parse(dt.Rows[0]["LABELHEIGHT"].ToString());
                        }
                        CustomLineStyle Lstyle = new CustomLineStyle();
                        Lstyle.LineStyleName = dt.Rows[0]["LINESTYLENAME"].ToString();
                        textstyle.GeneralStyleProperties.CustomLineStyle = Lstyle;
                        style = textstyle;
                    }
                    if (int.Parse(stype) == 5)
                    {
                        CompositeStyle compositeStyle = new CompositeStyle();
                        compositeStyle.pointStyleProperties.SymbolName = dt.Rows[0]["SYMBOLNAME"].ToString();
                        if (dt.Rows[0]["XOFFSET"].ToString() != "" && dt.Rows[0]["YOFFSET"].ToString() != "")
                        {
                            compositeStyle.pointStyleProperties.XScale = double.Parse(dt.Rows[0]["XOFFSET"].ToString());
                            compositeStyle.pointStyleProperties.YScale = double.Parse(dt.Rows[0]["YOFFSET"].ToString());
                        }
                        compositeStyle.GeneralStyleProperties.Color = GetColorFromDB(dt.Rows[0]["COLOR"].ToString());
                        compositeStyle.GeneralStyleProperties.FillColor = GetColorFromDB(dt.Rows[0]["FILLCOLOR"].ToString());
                        if (dt.Rows[0]["LINEWIDTH"].ToString() != "")
                        {
                            compositeStyle.GeneralStyleProperties.LineWeight = int.Parse(dt.Rows[0]["LINEWIDTH"].ToString());
                        }
                        CustomLineStyle Lstyle = new CustomLineStyle();
                        Lstyle.LineStyleName = dt.Rows[0]["LINESTYLENAME"].ToString();
                        compositeStyle.GeneralStyleProperties.CustomLineStyle = Lstyle;
                        style = compositeStyle;
                    }
                    if (int.Parse(stype) == 2)
                    {
                        LinearStyle linearStyle = new LinearStyle();
                        style = linearStyle;
                    }
                    // This block runs for every type and overwrites the line style, colour, fill
                    // colour and line weight set in the branches above, using the same columns.
                    // With a STYLETYPE outside 1 to 5, style is still null here, so the
                    // NullReferenceException is caught and null is returned.
                    style.GeneralStyleProperties.CustomLineStyle = new CustomLineStyle();
                    style.GeneralStyleProperties.CustomLineStyle.LineStyleName = dt.Rows[0]["LINESTYLENAME"].ToString();
                    style.GeneralStyleProperties.Color = GetColorFromDB(dt.Rows[0]["COLOR"].ToString());
                    style.GeneralStyleProperties.FillColor = GetColorFromDB(dt.Rows[0]["FILLCOLOR"].ToString());
                    if (dt.Rows[0]["LINEWIDTH"].ToString() != "")
                    {
                        style.GeneralStyleProperties.LineWeight = int.Parse(dt.Rows[0]["LINEWIDTH"].ToString());
                    }
                }
                catch
                {

                }
                finally
                {
                    conn.Close();
                }
            }
            return style;
        }
        /// <summary>
        /// 请求叠合数据
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="SystemID"></param>
        /// <returns></returns>
        public DataTable GetOverLap(string AppID, string SystemID)
        {
            // Returns the overlap rows of an application joined to their data source's systemid.
            // There is no catch, so connection and SQL errors propagate to the caller; once
            // opened, the connection is still closed in finally.
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
            conn.Open();
            DataTable dt = null;
            try
            {
                OracleCommand cmd = new OracleCommand();
                string nTableName = GetAppFunTable("OVERLAP");
                string DataSourceTable = GetAppFunTable("SDPGWDATASOURCE");
                string sql = string.Format("select  t1.*, t2.systemid from {0} t1, {1} t2 where appid=:APPID and t1.DataSourceID = t2.id", nTableName, DataSourceTable);
                cmd.CommandText = sql;
                cmd.Parameters.Add(CreateOraParam(":APPID", AppID));
                cmd.Connection = conn;
                OracleDataAdapter oda = new OracleDataAdapter();
                oda.SelectCommand = cmd;
                dt = new DataTable();
                oda.Fill(dt);
            }
            finally
            {
                conn.Close();
            }
            return dt;
        }
        /// <summary>
        /// 取得网络数据
        /// </summary>
        /// <param name="APPID"></param>
        /// <param name="SystemID"></param>
        /// <returns></returns>
        public DataTable GetNetWorkTrace(string APPID, string SystemID)
        {
            // Returns all network-trace rows for the application, using the literal table
            // NetWorkTrace when no alias is defined. Errors propagate, and the connection is
            // closed in finally.
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
            
            conn.Open();
            DataTable dt = null;
            try
            {
                OracleCommand cmd = new OracleCommand();
                string nTableName = GetAppFunTable("NetWorkTrace");
                if (nTableName == "")
                {
                    nTableName = "NetWorkTrace";
                }
                cmd.CommandText = "select * from " + nTableName + " where APPID =:APPID";
                cmd.Parameters.Add(CreateOraParam(":APPID", APPID));
                cmd.Connection = conn;
                OracleDataAdapter oda = new OracleDataAdapter();
                oda.SelectCommand = cmd;
                dt = new DataTable();
                oda.Fill(dt);
            }
            finally
            {
                conn.Close();
            }
            return dt;
        }
        /// <summary>
        /// 过滤数据
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="Condition"></param>
        /// <param name="FeasureClassName"></param>
        /// <param name="Key"></param>
        /// <param name="m_objects"></param>
        public void FilterNetworkTrace(object[,] objects, string[] Condition, string FeasureClassName, ref string Key, ref object[,] m_objects, ref string TempConnString)
        {
            // Filters sets of object IDs through a SQL condition, using a temporary table.
            // Condition holds the filter, the source data-source ID, the temporary data-source ID
            // and the system ID, in that order. objects has one row per table: the table name in
            // column 0 and a string[] of object IDs in column 1. The IDs are first staged under a
            // private key and intersected with the filter on the temporary data source. The staged
            // rows are then removed, and the surviving IDs are written under Key with today's
            // stamp and returned in m_objects.
            Guid g1 = System.Guid.NewGuid();//生成一个GUID
            // This private key for the staging rows differs from Key, so the final rows are not
            // deleted along with them. When the caller passes an empty Key, it gets this GUID
            // without the All prefix.
            string KeyValue = "All" + g1.ToString();
            if (Key == "")
            {
                Key = g1.ToString();
            }
            string Filter = Condition[0].ToString();
            string SourceID = Condition[1].ToString();
            string TempDataSource = Condition[2].ToString();
            string SystemID = Condition[3].ToString();
            // TempConnString ends up as the source connection string, then ";", then the temporary
            // table name.
            TempConnString = "";
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = GetDataSources(SystemID, SourceID);
            string TempTable = GetAppFunTable("NETWORKTEMP");
            TempConnString = conn.ConnectionString + ";" + TempTable;

            // objects.Length / 2 is the row count of the n-by-2 array, and newobjects starts with
            // all-null rows.
            object[,] newobjects = new object[objects.Length / 2, 2];
            // ClearWorkTrace opens and closes conn itself, so conn is closed again before the Open
            // below. Its Open is outside a try, so an unreachable source makes this method throw
            // here.
            ClearWorkTrace(conn, TempTable);
            try
            {
                conn.Open();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = conn;
                //构建objectid 临时表中key值
                for (int i = 0; i < objects.Length / 2; i++)
                {
                    // A row with a null table or ID list, or a list that is not a string[], adds
                    // nothing.
                    if (objects[i, 0] != null && objects[i, 1] != null)
                    {
                        string[] a1 = new string[0];
                        if (objects[i, 1] is string[])
                        {
                            a1 = (string[])objects[i, 1];
                        }
                        for (int j = 0; j < a1.Length; j++)
                        {
                            string objID = a1[j].ToString();                            
                            // Staging rows carry no DATA stamp.
                            string sql = "insert into " + TempTable + " (OBJECTID,KEY,FEATURECLASS) values (:OBJECTID,:KEY,:FEATURECLASS)";
                            cmd.CommandText = sql;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(CreateOraParam(":OBJECTID", objID));
                            cmd.Parameters.Add(CreateOraParam(":KEY", KeyValue));
                            cmd.Parameters.Add(CreateOraParam(":FEATURECLASS", FeasureClassName));
                            cmd.ExecuteNonQuery();
                        }
                    }
                }                
            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
            // An empty filter skips the intersection and passes the input through unchanged.
            if (Filter!="")
            {
                OracleConnection conn2 = new OracleConnection();
                conn2.ConnectionString = GetDataSources(SystemID, TempDataSource);
                // The temporary table is qualified with the source's user name, because the query
                // runs on the temporary data source while the staged rows sit in the source user's
                // schema.
                string DSName = GetDataSourcesName(SystemID, SourceID);
                // This Open is outside the try, and there is no catch below, so errors in the
                // intersection propagate before the staging rows are deleted.
                conn2.Open();
                try
                {
                    for (int i = 0; i < objects.Length / 2; i++)
                    {
                        if (objects[i, 0] != null && objects[i, 1] != null)
                        {
                            OracleCommand cmd2 = new OracleCommand();
                            string oTable = objects[i, 0].ToString();
                            // Every row that is queried is tagged with FeasureClassName in place
                            // of its table name.
                            newobjects[i, 0] = FeasureClassName;
                            //构造求交语句
                            string CondConnTab = "select objectid from " + oTable + " where [Condition]" +
                                " and objectid in (select objectid from " + DSName + "." + TempTable + " where FEATURECLASS = :FEATURECLASS and KEY = :KEY)";
                            // Filter is spliced into the SQL text: "STATUS = 1" gives "select
                            // objectid from <table> where STATUS = 1 and objectid in (...)".
                            // FEATURECLASS and KEY are bound parameters.
                            CondConnTab = CondConnTab.Replace("[Condition]", Filter);
                            cmd2.CommandText = CondConnTab;
                            cmd2.Parameters.Add(CreateOraParam(":FEATURECLASS", FeasureClassName));
                            cmd2.Parameters.Add(CreateOraParam(":KEY", KeyValue));
                            cmd2.Connection = conn2;
                            OracleDataAdapter oda2 = new OracleDataAdapter();
                            oda2.SelectCommand = cmd2;
                            DataTable dt = new DataTable();
                            oda2.Fill(dt);
                            //需要过滤字段条件
                            string[] ObjectIDList = new string[0];
                            for (int j = 0; j < dt.Rows.Count; j++)
                            {
                                // The array grows by one element per result row. An empty result
                                // still stores an empty array, so the row is kept with no IDs.
                                Array.Resize(ref ObjectIDList, ObjectIDList.Length + 1);
                                ObjectIDList[ObjectIDList.Length - 1] = dt.Rows[j]["OBJECTID"].ToString();
                            }
                            newobjects[i, 1] = ObjectIDList;
                        }
                    }
                }
                finally
                {
                    conn2.Close();
                }
            }
            else
            {
                newobjects = objects;
            }
            
            // conn was closed in the previous finally, and it is reopened for each of the two
            // remaining steps.
            conn.Open();
            try
            {
                OracleCommand cmd3 = new OracleCommand();
                cmd3.Connection = conn;
                // Removes the staging rows; the key is the generated GUID text, placed straight
                // into the SQL.
                string DelSql = "delete " + TempTable + " where KEY='[KEY]'";
                DelSql = DelSql.Replace("[KEY]", KeyValue);
                cmd3.CommandText = DelSql;
                cmd3.ExecuteNonQuery();
            }
            catch
            { 
            }
            finally
            {
                conn.Close();
            }
            conn.Open();
            try
            {
                OracleCommand cmd4 = new OracleCommand();
                cmd4.Connection = conn;
                if (newobjects != null)
                {
                    for (int i = 0; i < newobjects.Length / 2; i++)
                    {
                        if (newobjects[i, 0] != null && newobjects[i, 1] != null)
                        {
                            string[] a1 = new string[0];
                            if (newobjects[i, 1] is string[])
                            {
                                a1 = (string[])newobjects[i, 1];
                            }
                            for (int j = 0; j < a1.Length; j++)
                            {
                                string objID = a1[j].ToString();
                                //记录服务器记录时间用来进行查询清空。
                                string sql2 = "insert into " + TempTable + " (OBJECTID,KEY,FEATURECLASS,DATA) values (:OBJECTID,:KEY,:FEATURECLASS,'[DATATIME]')";
                                // The DATA stamp is the year, month and day concatenated without
                                // zero padding and parsed as an int; for example, month 3 and day
                                // 5 append "35" to the year. ClearWorkTrace deletes rows whose
                                // stamp differs from today's.
                                sql2 = sql2.Replace("[DATATIME]", Convert.ToInt32(DateTime.Now.Year.ToString()+DateTime.Now.Month.ToString()+ DateTime.Now.Day.ToString()).ToString());
                                cmd4.CommandText = sql2;
                                cmd4.Parameters.Clear();
                                cmd4.Parameters.Add(CreateOraParam(":OBJECTID", objID));
                                // The final rows use the caller's Key, so a caller can reuse one
                                // key across calls.
                                cmd4.Parameters.Add(CreateOraParam(":KEY", Key));
                                cmd4.Parameters.Add(CreateOraParam(":FEATURECLASS", FeasureClassName));
                                cmd4.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
            // Callers get the filtered rows, or the input array itself when Filter was empty.
            m_objects = newobjects;
        }
        /// <summary>
        /// 数据初始化
        /// </summary>
        /// <param name="ocon"></param>
        /// <param name="TabaName"></param>
        private void ClearWorkTrace(OracleConnection ocon, string TabaName)
        {
            // Deletes every row of the given table whose DATA stamp differs from today's, once a
            // count shows at least one such row. It opens and closes the passed connection itself,
            // so the connection must be closed when passed in. Its Open is outside the try and can
            // throw, but count and delete errors are swallowed.
            int count = 0;
            //构建缓存表当天查询sql
            string DataTime = Convert.ToInt32(DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString()).ToString();
            //构建缓存表查询大于当天条数sql 并赋值
            string SelSql = "select count(*) from " + TabaName + " where data <> '" + DataTime + "'";
            //构建缓存表删除大于当前时间的sql并赋值
            string DelSql = "";
            // The stamp is compared as a quoted string, matching how the inserts store it. Rows
            // with a null DATA, such as the staging rows from FilterNetworkTrace, do not satisfy
            // <> in SQL and are not deleted here.
            string ClearCondition = "delete " + TabaName + " where data <>'"+DataTime+"'";
            ocon.Open();
            try
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = ocon;
                cmd.CommandText = SelSql;
                OracleDataReader dr = cmd.ExecuteReader();
                // count(*) always returns one row, so the result of Read is not checked.
                dr.Read();
                count = int.Parse(dr[0].ToString());
                if (count > 0)
                {
                    cmd.CommandText = ClearCondition;
                    cmd.ExecuteNonQuery();
                }
            }
            catch
            { 
            }
            finally
            {
                ocon.Close();
            }
        }
        /// <summary>
        /// 获取所属表名和objectID
        /// </summary>
        /// <param name="Parms"></param>
        /// <param name="SystemID"></param>
        /// <param name="FeatucreClass"></param>
        /// <param name="objectID"></param>
        public void GetNetWorkTraceObject(string Parms, string SystemID, out string FeatucreClass, out string objectID)
        {
            // Resolves one object ID from a parameter string of the form "appid:pairs". The part
            // before ':' picks the application's NetWork row, whose OBJECTID column holds SQL that
            // Replace fills from the part after ':'. That SQL runs on the row's data source, and
            // its OBJECTID result becomes objectID, with FEATURECLASS returned as FeatucreClass.
            objectID = "";

            //检索keyvalue
            string nappid = "";
            string DataSourceid = "";
            string fobjectid = "";
            FeatucreClass = "";
            string valueField = "";
            string valueData = "";

            string fLayer = Parms;
            // For example, "12:SDPWCA1=40|x" gives application "12" and replacement text
            // "SDPWCA1=40|x". Without a ':', nappid stays empty and sFLt[1] further down throws.
            string[] sFLt = fLayer.Split(new char[] { ':' });
            if (sFLt.Length > 1)
            {
                nappid = sFLt[0].ToString();
                string[] fliterfield = sFLt[1].Split(new char[] { '|' });
                if (fliterfield.Length > 1)
                {
                    string[] sFLtd = fliterfield[0].Split(new char[] { '=' });
                    if (sFLtd.Length > 1)
                    {
                        valueField = sFLtd[1].ToString();
                    }
                    string[] sFLta = fliterfield[1].Split(new char[] { '=' });
                    if (sFLta.Length > 1)
                    {
                        valueData = sFLtd[1].ToString();
                    }
                }
            }
            //获取指定appid下的数据集集合
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
            
            // Open and the NetWork query have no catch, so their errors propagate; the connection
            // still closes in finally.
            conn.Open();//打开连接
            DataTable appdt;
            try
            {
                OracleCommand cmd = new OracleCommand();
                string artable = GetAppFunTable("NetWork");
                if (artable == "")
                {
                    artable = "NetWork";
                }
                cmd.CommandText = "select * from " + artable + " where APPID =:APPID";//构建sql语句
                cmd.Parameters.Add(CreateOraParam(":APPID", nappid));
                cmd.Connection = conn;
                OracleDataAdapter oda = new OracleDataAdapter();//构建数据适配器
                oda.SelectCommand = cmd;
                appdt = new DataTable();
                oda.Fill(appdt);
            }
            finally
            {
                conn.Close();
            }
            //获取表名所属的表名和objectid
            for (int i = 0; i < appdt.Rows.Count; i++)
            {
                // With several NetWork rows, the last row's data source, SQL and feature class
                // win.
                DataSourceid = appdt.Rows[i]["DATASOURCEID"].ToString();//数据库连接
                fobjectid = appdt.Rows[i]["OBJECTID"].ToString();//querysql语句
                FeatucreClass = appdt.Rows[i]["FEATURECLASS"].ToString();//数据集
            }
            OracleConnection conn2 = new OracleConnection();
            // conn2 is never opened; Fill opens and closes it. Errors in this query are swallowed
            // and leave objectID empty.
            conn2.ConnectionString = GetDataSources(SystemID, DataSourceid);//打开指定数据源
            string sql = Replace(fobjectid.ToString(), sFLt[1].ToString());
            DataTable outdt = null;
            try
            {
                OracleCommand cmd2 = new OracleCommand();
                cmd2.CommandText = sql;
                cmd2.Connection = conn2;
                OracleDataAdapter oda = new OracleDataAdapter();//构建数据适配器
                oda.SelectCommand = cmd2;
                outdt = new DataTable();
                oda.Fill(outdt);
            }
            catch
            {
            }
            finally
            {
                conn2.Close();
            }
            if (outdt != null)
            {
                for (int i2 = 0; i2 < outdt.Rows.Count; i2++)
                {
                    // The last result row's OBJECTID is returned.
                    objectID = outdt.Rows[i2]["OBJECTID"].ToString();
                }
            }
        }

        /// <summary>
        /// 获取用户在系统下拥有的最顶级应用
        /// </summary>
        /// <param name="userName">当前用户名</param>
        /// <returns>用户在系统下拥有的最顶级应用</returns>
        public DataTable GetTopApp(string userName, string SystemID)
        {
            // Hands the system connection to TALDANEXAppDataAccess and asks for the root nodes of
            // userName, passing -1 as the second argument.
            OracleConnection conn = new OracleConnection(ServiceEnvironment.Environment.GetConnectionString(SystemID));
            TALDANEXAppDataAccess adda = new TALDANEXAppDataAccess(conn);
            DataTable dt = adda.SearchRootNode(userName, -1);
            return dt;
        }
        /// <summary>
        /// 根据应用ID获取应用
        /// </summary>
        /// <param name="AppID">顶级应用ID,若为-1则取根节点</param>
        /// <param name="Depth">深度，根节点深度为-1</param>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public DataTable GetAppByAppID(int AppID, int Depth, string UserName, string SystemID)
        {
            // AppID -1 selects the top level and is served by GetTopApp. Any other ID goes to
            // SearchNode with the given depth and user name, and -1 as the last argument.
            if (AppID == -1)
            {
                return GetTopApp(UserName, SystemID);
            }
            else
            {
                OracleConnection conn = new OracleConnection(ServiceEnvironment.Environment.GetConnectionString(SystemID));

                TALDANEXAppDataAccess adda = new TALDANEXAppDataAccess(conn);
                DataTable dt = adda.SearchNode(AppID, Depth, UserName, -1);
                return dt;
            }
        }
        /// <summary>
        /// 添加 TempTable
        /// </summary>
        /// <param name="objects">条件集合(FeatureClassName,DataSorceTabel)</param>
        public void AddTab(object[,] objects,ref string Key, ref string TempConnString, string SystemID)
        {
            // Writes each object-ID list in objects into the temporary table under a fresh GUID
            // key stamped with today's date, and returns that key in Key. The incoming Key value
            // is not read. TempConnString receives "<user>.<table>" for addressing the table by
            // schema.
            Guid g1 = System.Guid.NewGuid();//生成一个GUID
            string KeyValue = g1.ToString();
            Key = KeyValue;
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ConnDb(SystemID);
            string TempTable = GetAppFunTable("NETWORKTEMP");
            string TempConnect = "";

            string Source = conn.ConnectionString;
            // Takes the text after the second '=' up to the next ';', which is the user ID only
            // when User ID is the second key. For example, "Data Source=db;User ID=gis;Password=p"
            // gives ss[2] = "gis;Password", so TempConnect becomes "gis." plus the table name. A
            // string with exactly one '=' makes ss[2] throw.
            string[] ss = Source.Split(new char[] { '=' });
            if (ss.Length > 1)
            {
                string[] ConnectSplit = ss[2].ToString().Split(new char[] { ';' });

                TempConnect = ConnectSplit[0].ToString().Trim()+"." +TempTable.Trim();

            }
            TempConnString = TempConnect;

            object[,] newobjects = new object[objects.Length / 2, 2];
            //清空临时缓存
            ClearWorkTrace(conn, TempTable);
            try
            {
                conn.Open();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = conn;
                string a0 = "";
                string sql = "";
                string fc = "";
                //构建objectid 临时表中key值
                for (int i = 0; i < objects.GetLength(0); i++)
                {
                    // Each column-1 value must be a string[] and each column-0 value non-null.
                    // Otherwise the exception ends the loop and is swallowed by the outer catch,
                    // and the rows written before it stay.
                    string[] a1 = (string[])objects[i, 1];
                    fc = objects[i, 0].ToString();
                    for (int j = 0; j < a1.Length; j++)
                    {
                        // A failed insert skips only that one ID.
                        try
                        {
                            a0 = a1[j].ToString();
                            //记录服务器记录时间用来进行查询清空。
                            sql = "insert into " + TempTable + " (OBJECTID,KEY,FEATURECLASS,DATA) values (:OBJECTID,:KEY,:FEATURECLASS,'[DATATIME]')";
                            sql = sql.Replace("[DATATIME]", Convert.ToInt32(DateTime.Now.Year.ToString()+DateTime.Now.Month.ToString()+ DateTime.Now.Day.ToString()).ToString());
                            cmd.CommandText = sql;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(CreateOraParam(":OBJECTID", a0));
                            cmd.Parameters.Add(CreateOraParam(":KEY", KeyValue));
                            cmd.Parameters.Add(CreateOraParam(":FEATURECLASS", fc));
                            cmd.ExecuteNonQuery();
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// 根据应用ID获取报表信息
        /// </summary>
        /// <param name="Appid"></param>
        /// <param name="SystemID"></param>
        /// <returns></returns>
        public DataTable GetNodeAppid(string Appid, string SystemID)
        {
            // Returns the SDPGWREPORT rows of the application, using that table name directly
            // without an alias lookup. Query errors give null, while an Open failure is outside
            // the try and propagates.
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);

            string reportid = "SDPGWREPORT";
            conn.Open();//打开连接
            try
            {
                OracleCommand cmd = new OracleCommand();
                cmd.CommandText = "select * from " + reportid + "  where appid= :APPID"; //构建sql语句
                cmd.Parameters.Add(CreateOraParam(":APPID", Appid));
                cmd.Connection = conn;
                OracleDataAdapter oda = new OracleDataAdapter();//构建数据适配器
                oda.SelectCommand = cmd;
                DataTable dt = new DataTable();
                oda.Fill(dt);
                // dt is created above and Fill does not replace it, so a successful query returns
                // it, empty if no report matches.
                if (dt != null)
                {
                    return dt;
                }
            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
            return null;
        }

        /// <summary>
        /// 执行一条带参数的查询
        /// </summary>
        private DataTable Query(string sql, string ParamName, object ParamValue, string SysID)
        {
            // Runs a one-parameter query on the system database. The connection is never opened
            // explicitly, so Fill opens and closes it, and errors propagate to the caller.
            OracleConnection conn = new OracleConnection(ConnDb(SysID));
            OracleCommand cmd = new OracleCommand(sql, conn);
            cmd.Parameters.Add(CreateOraParam(ParamName, ParamValue));
            OracleDataAdapter oda = new OracleDataAdapter(cmd);
            DataTable dt = new DataTable();
            oda.Fill(dt);
            return dt;
        }

        /// <summary>
        /// 获取应用的条件
        /// </summary>
        public string GetConditionByAppID(string AppID, string SysID)
        {
            // Reads the CONDITION column of the application row. No row gives an empty string, and
            // a database NULL also becomes an empty string through ToString.
            DataTable dt = Query("select CONDITION from " + GetAppFunTable("SDPGWAPP") + " where ID = :ID", ":ID", AppID, SysID);
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : string.Empty;
        }

        /// <summary>
        /// 获取应用下的功能
        /// </summary>
        public DataTable GetFunctionByAppid(int Appid, string SystemID)
        {
            // Child functions are the application rows whose PARENTID equals Appid.
            return Query("select * from " + GetAppFunTable("SDPGWAPP") + " where PARENTID = :APPID", ":APPID", Appid, SystemID);
        }

        /// <summary>
        /// 获取动态地图和专题图
        /// </summary>
        public void GetDynamicMap(string AppID, string ParamStr, string SysID, out Map map, out ThemeMaps ThemeMaps)
        {
            // Builds the map only; ThemeMaps is always null.
            GetDynamicMap(AppID, ParamStr, SysID, out map);
            ThemeMaps = null;
        }

        /// <summary>
        /// 获取应用的动态地图中的层项
        /// </summary>
        public SheetEntry[] GetSheetEntriesByAppID(string AppID, string SysID)
        {
            // Passes an empty ParamStr, so dynamic rows whose SQL needs SDPWCA values are left
            // out. Entries are then gathered from every sheet of the map, which GetDynamicMap
            // builds with a single sheet.
            Map map;
            GetDynamicMap(AppID, "", SysID, out map);
            List<SheetEntry> entries = new List<SheetEntry>();
            if (map != null)
            {
                for (int i = 0; i < map.Sheets.Count; i++)
                {
                    SpatialSheet sheet = (SpatialSheet)map.Sheets[i];
                    for (int j = 0; j < sheet.SheetEntries.Count; j++)
                        entries.Add((SheetEntry)sheet.SheetEntries[j]);
                }
            }
            // Returns an empty array, not null, when there is no map.
            return entries.ToArray();
        }

        /// <summary>
        /// 获取静态地图和专题图
        /// </summary>
        public void GetStaticMap(string AppID, string ParamStr, string SysID, out string MapID, out string MapSysID, out ThemeMaps ThemeMaps)
        {
            // ThemeMaps is always null.
            GetStaticMap(AppID, ParamStr, SysID, out MapID, out MapSysID);
            ThemeMaps = null;
        }

        /// <summary>
        /// 获取静态地图（MapInfo每行为图ID和图的系统ID）
        /// </summary>
        public void GetStaticMap(string AppID, string ParamStr, string SysID, out string[] MapID, out string[] MapSysID, out string[,] MapInfo)
        {
            // Wraps the single static-map result in one-element arrays and a one-row MapInfo of
            // {MapID, MapSysID}.
            string StaticMapID, StaticMapSysID;
            GetStaticMap(AppID, ParamStr, SysID, out StaticMapID, out StaticMapSysID);
            MapID = new string[] { StaticMapID };
            MapSysID = new string[] { StaticMapSysID };
            MapInfo = new string[,] { { StaticMapID, StaticMapSysID } };
        }

        /// <summary>
        /// 通过样式名获得样式
        /// </summary>
        public TALDANEX.Entities.Styles.Style GetStyleByStyleName(string StyleName, string SystemID)
        {
            // Looks up the style ID by NAME and delegates to GetStyleByStyleID. With several
            // styles of the same name, the first returned row is used, and no match gives null.
            DataTable dt = Query("select ID from " + GetAppFunTable("SDPGWSTYLE") + " where NAME = :NAME", ":NAME", StyleName, SystemID);
            return dt.Rows.Count > 0 ? GetStyleByStyleID(dt.Rows[0][0].ToString(), SystemID) : null;
        }

        /// <summary>
        /// 通过样式名获得样式，通过特征类的动态地图层项获得层项标签
        /// </summary>
        public void GetStyleAndEntryLabelByMetaClassNameAndStyleName(string MetaClassName, string StyleName, string SystemID, out TALDANEX.Entities.Styles.Style m_Style, out EntryLabel m_EntryLabel)
        {
            // The entry label comes from the first dynamic-map row of that feature class, via
            // WebExServer.GetEntryLabelByEntryID; with no such row, m_EntryLabel stays null.
            m_Style = GetStyleByStyleName(StyleName, SystemID);
            m_EntryLabel = null;
            DataTable dt = Query("select ENTRYLABELID from " + GetAppFunTable("SDPGWDYNAMICMAP") + " where FEATURECLASS = :FC", ":FC", MetaClassName, SystemID);
            if (dt.Rows.Count > 0)
            {
                m_EntryLabel = new WebExServer().GetEntryLabelByEntryID(dt.Rows[0][0].ToString(), SystemID);
            }
        }
        #endregion
    }
}
