/*
 * Serves requests for one system ID at a time from two sources: Oracle tables described by
 * metadata classes, and a COM web extension server. Table-backed methods fetch the system's
 * MetaClasses and put the chosen GeneralClass into the shared FGeneralClass field. They then build
 * a SELECT from its classDefs, alias each column to its attribute name, fill a DataTable and copy
 * cells onto entities by column name. COM-backed methods serialize an entity into a byte safe
 * array, call IWebExtServer with a function GUID and read the reply from an RDataStreamReaderClass
 * that doubles as an IStream. Function queries are linked into trees by OwnerID and rendered as
 * nested Item XML, while their COM bytes go into a static cache that MakeURL reads, so GetFunQuery
 * must run before MakeURL for the same query and system. FGeneralClass, SystemID and FSplices are
 * reassigned by calls, so overlapping calls on one instance share them.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Data.OracleClient;
using System.Xml;

using OLEInterop;
using WebAppTypes;
using RDataStreamAdapter;
using TALDANEXWebExt;
using ConditionEntity;
using FeatureEntity;
using TALDANEXSecurity;
using BaseEntityClass;
using TALDANEXQueryLib;
using GeoIssueEntity;
using TALDANEX.Server.Service;
using TALDANEX.Entities;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.GeoIssueEntity;
using TALDANEX.Entities.MapEntities;

namespace TALDANEX.Server.SubServers
{
    /// <summary>
    /// Public methods create their own Oracle connections or COM server objects per call; only the
    /// fields below outlive a call.
    /// </summary>
    public class WebExServer : SubServer, IWebExServer
    {
        /// <summary>
        /// Reads every row of the overlap meta class's table for SysID and leaves that class in
        /// FGeneralClass. It selects only link columns and tag columns whose referenced class is an
        /// enum, so a classDef with ColumnName C1 and AttrName NAME contributes "C1 NAME,". The
        /// connection comes from the DB source whose ObjectID equals SysID; with no match the
        /// connection string stays empty and Open throws.
        /// </summary>
        private DataTable GetSuperpositionData(string SysID)
        {
            MetaClasses DataMetaClasses = GetMetaClassesBySysID(SysID);
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_Overlap];

            OracleConnection cnn = new OracleConnection();
			DBSources dbss = ServiceEnvironment.Environment.GetDBSources();
			OracleConnectionStringBuilder csb = new OracleConnectionStringBuilder();
			// The first matching source wins; later entries with the same ObjectID are never
			// looked at.
			for (int i = 0; i < dbss.Count; i++)
			{
				if (SysID == dbss[i].ObjectID)
				{
					csb.DataSource = dbss[i].dBSource;
					csb.UserID = dbss[i].UserName;
					csb.Password = dbss[i].UserPWD;
					break;
				}
			}
            cnn.ConnectionString = csb.ConnectionString;

            string SQLselectString = string.Empty;
            string SQLFromTable = FGeneralClass.TableName;
            cnn.Open();
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                // Other attribute kinds are left out of the SELECT list; the tag branch
                // dereferences RefClass, so a tag classDef must have one.
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctLink || (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctTag && FGeneralClass.classDefs[i].RefClass.ClassType == ClassTypeEnum.ctEnum))
                {
                    SQLselectString = SQLselectString + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                }
            }
            // Drops the trailing comma, so "A a,B b," becomes "A a,B b". If no classDef qualified,
            // the string is empty and Substring(0, -1) throws ArgumentOutOfRangeException.
            SQLselectString = SQLselectString.Substring(0, SQLselectString.Length - 1);
            OracleCommand cmd = new OracleCommand();
            cmd.CommandText = "select " + SQLselectString + " from " + FGeneralClass.TableName;
            cmd.Connection = cnn;
            OracleDataAdapter dap = new OracleDataAdapter();
            DataTable table = new DataTable();
            dap.SelectCommand = cmd;
            // ExecuteNonQuery runs the SELECT once on the open connection before Fill runs it
            // again to load the rows. Fill leaves an already open connection open, so it is closed
            // explicitly after.
            dap.SelectCommand.ExecuteNonQuery();
            dap.Fill(table);
            cnn.Close();
            return table;
        }

        /// <summary>
        /// Function identifiers passed to CallGeneralFunction: this one by GetFeatureInfo, the next
        /// by OpenDS and OpenDSKeyParam, and the third by ExecuteDSKey.
        /// </summary>
        private System.Guid Func_GetFeatureInfo = new System.Guid("{33262303-C781-4825-927F-2F450467FB36}");
        private System.Guid Func_OpenQueryParam = new System.Guid("{1507D28A-1657-4141-ADD7-1628B85FAF36}");
        private System.Guid Func_OpenQuery = new System.Guid("{1F0CE8D9-0AAD-4485-B5DB-3D692EB9B6C3}");
        /// <summary>
        /// Set by GetAllSpecialtySplice just before VisitedTree reads it; elsewhere parameters and
        /// locals named SystemID hide it.
        /// </summary>
        private string SystemID = string.Empty;
        private OracleConnection PSCnn = new OracleConnection();
        /// <summary>
        /// Scratch slot for the metadata class a method is working with; most methods overwrite it
        /// on entry. ConnectionDataBase reads its dBSource, so the class assigned last decides
        /// which database ConnectionDataBase points at.
        /// </summary>
        private GeneralClass FGeneralClass = new GeneralClass();
        private System.Guid Feature_PickInfoTooltip = new System.Guid("{7DD7E86A-B142-416D-A195-C5718A314F64}");
        /// <summary>
        /// Separate from FGeneralClass so that GetEntryLabelByEntryID leaves that class in place.
        /// GetOverlapsByOwnerID and GetOverlapsByID call it while still reading
        /// FGeneralClass.classDefs row by row.
        /// </summary>
        private GeneralClass FGeneralClassEntryLabel = new GeneralClass();
        private static Hashtable CachedFunQueryData = new Hashtable();
        /// <summary>
        /// Process-wide map from "queryObjectID_systemID" to serialized COM function query bytes.
        /// VisitFunQuery fills it; MakeURL looks up FunID + "_" + SystemID and gets null when the
        /// menu holding that query was never built.
        /// </summary>
        private static Hashtable FunQueries_Cache = new Hashtable();
        /// <summary>
        /// Static, so the OpenDSKeyParam call into the web extension server is serialized across
        /// all instances, not only within one.
        /// </summary>
        private static object LockObj = new object();
        /// <summary>
        /// Root collection of the splice tree built by VisitedTree and handed out by
        /// GetAllSpecialtySplice.
        /// </summary>
        private TALDANEX.Entities.GeoIssueEntity.SpecialtySplices FSplices;

        /// <summary>
        /// Returns each row's OWNERID in row order, duplicates included; an empty table gives an
        /// empty array.
        /// </summary>
        private string[] GetSJDJs(DataTable DT)
        {
            string[] DJs = new string[DT.Rows.Count];
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DJs[i] = DT.Rows[i]["OWNERID"].ToString();
            }
            return DJs;
        }

        /// <summary>
        /// Builds the children of parent QueryStr into Splices, scanning the whole table at each
        /// level. A row is copied only when its OWNERID equals QueryStr, and its OBJECTID then
        /// becomes the parent key for the recursive call. Example: rows A (OWNERID root), B
        /// (OWNERID A) and C (OWNERID B) give A→B→C after nested calls that each scan all three
        /// rows. The rows must form a tree; OWNERID values that loop back make the recursion never
        /// end.
        /// </summary>
        private void Recursive(DataTable dt, string QueryStr, TALDANEX.Entities.GeoIssueEntity.SpecialtySplices Splices)
        {
            // Declared outside the row loop, so it holds the last OBJECTID read; each matched row
            // sets it again, provided the table has an OBJECTID column.
            string ID = "";
            foreach (DataRow dr in dt.Rows)
            {
                TALDANEX.Entities.GeoIssueEntity.SpecialtySplice eSplice = new TALDANEX.Entities.GeoIssueEntity.SpecialtySplice();
                foreach (DataColumn dc in dt.Columns)
                {
                    // The OWNERID test sits inside the column loop, so an unmatched row sets no
                    // attribute at all and its empty splice is judged by the ObjectID test below.
                    if (dr["OWNERID"].ToString() == QueryStr)
                    {
                        if (dc.ColumnName == "OBJECTID")
                        {
                            ID = dr[dc.ColumnName].ToString();
                        }
                        eSplice.SetAttrByName(dc.ColumnName, dr[dc.ColumnName]);
                    }

                }
                // Only splices that received the row's attributes pass here. The child collection
                // is filled before the splice is appended, so parents enter Splices with their
                // subtrees already built.
                if (eSplice.ObjectID != null)
                {
                    eSplice.SpecialtySplices = new TALDANEX.Entities.GeoIssueEntity.SpecialtySplices();
                    Recursive(dt, ID, eSplice.SpecialtySplices);
                    Splices.Append(eSplice);
                }
            }
        }

        private void VisitedTree()
        {
            // Top-level splices are the rows whose OWNERID equals this string.
            string ROOT = "{00000000-0000-0000-0000-000000000000}";
            string s = string.Empty;
            // Reads the overlap table for the system stored by GetAllSpecialtySplice and links it
            // into a tree from the top level down, replacing FSplices entirely.
            // GetSuperpositionData also leaves the overlap class in FGeneralClass.
            DataTable DT = GetSuperpositionData(SystemID);
            string[] SJs = GetSJDJs(DT);
            TALDANEX.Entities.GeoIssueEntity.SpecialtySplices root = new TALDANEX.Entities.GeoIssueEntity.SpecialtySplices();
            Recursive(DT, ROOT, root);
            FSplices = root;
        }

        // DataEncrypt.dll 的替身是托管类 DataEncrypt（stubs/DataEncrypt）
        public static string DESEncrypt(string Value, string Key) { return DataEncrypt.DESEncrypt(Value, Key); }

        // 将密码解密
        public static string DESUnEncrypt(string Value, string Key) { return DataEncrypt.DESUnEncrypt(Value, Key); }
        /// <summary>
        /// Key handed to DESUnEncrypt when GetConnectionBySJKID decrypts the stored YHMM password
        /// of a database description row.
        /// </summary>
        private const string DBKEYENCRYPTKEY = "<DB-KEY-ENCRYPT-KEY>";

        /// <summary>
        /// Names looked up in a system's MetaClasses to find the GeneralClass, and so the table and
        /// columns, that a method reads.
        /// </summary>
        private const string SMCN_InfoGain = "信息拾取";        
		//数据源（镶嵌数据描述）
		private const string SMCN_DSKey = "数据源描述";
		//数据库
        private const string SMCN_DBKey = "数据库描述";		
		//SQL型数据源
		private const string SMCN_SQLDS = "SQL型数据源描述";
		//存储过程数据源
		private const string SMCN_SPDS = "存储过程数据源描述";
		//存储过程参数定义
		private const string SMCN_SPPara = "存储过程参数定义";
		
		///<summary>
		///功能查询
		///</summary>
        private const string SMCN_FunQuery = "功能查询";
        /// <summary>
        /// Key column compared with the requested ID in GetFunQueryByID.
        /// </summary>
        private const string SMCN_GNID = "CXID";
		///<summary>
		///存储过程参数关系
		///</summary>
		private const string SPParaRel = "sjgl_sp02";
		private const string MCID_SpecialtySplice = "156";
		
		private const string SMCN_SJSJ = "特征元素的双击事件";
        private const string SMCN_Overlap = "专业叠加";
        /// <summary>
        /// Used directly as a table name in GetInfoGain, which filters it by CLASS_ID, rather than
        /// as a meta class name.
        /// </summary>
        private const string SMCN_XXSJY = "YYGL_SQ00";
        private const string SMCN_TSXX = "工具提示";
        private const string SMCN_TSXXX = "工具提示项";
        private const string SMCN_GNCX = "功能查询";
        private const string SMCN_CLASSID = "yygl_gn00.class_id";

        //层项标签
        private const string SMCN_CXBQ = "层项标签";
        /// <summary>
        /// Key column compared with the entry ID in GetEntryLabelByEntryID.
        /// </summary>
        private const string SMCN_CXBQID = "BQID";
		
        /// <summary>
        /// Meta classes from the environment without a system ID. GetSuperpositionData and
        /// GetFunQueriesByFeature declare locals of the same name that hide it. OpenSqlDS,
        /// OpenProcDS, GetConnectionBySJKID and the second half of GetToolTipInfo use this default
        /// set.
        /// </summary>
        private MetaClasses DataMetaClasses
        {
            get
            {
                return ServiceEnvironment.Environment.GetMetaClasses();
            }
        }

        private MetaClasses GetMetaClassesBySysID(string SysID)
        {
            return ServiceEnvironment.Environment.GetMetaClasses(SysID);
        }

        /// <summary>
        /// 用来进行连接数据库
        /// </summary>
        /// <returns></returns>
        public string ConnectionDataBase()
        {
            // Connection string for whatever database FGeneralClass.dBSource names, with pooling
            // on. Callers must assign FGeneralClass first; OpenSqlDS, OpenProcDS and
            // GetConnectionBySJKID each do so right before calling.
            OracleConnectionStringBuilder csb = new OracleConnectionStringBuilder();
            csb.Pooling = true;
            csb.DataSource = FGeneralClass.dBSource.dBSource;
            csb.UserID = FGeneralClass.dBSource.UserName;
            csb.Password = FGeneralClass.dBSource.UserPWD;
            return csb.ConnectionString;
        }

        /// <summary>
        /// Runs a stored SQL data source. The definition row for DSID comes from the SQL data
        /// source class's table on that class's database. Its SQL_SELECT, SQL_FROM, SQL_WHERE,
        /// SQL_GROUP, SQL_HAVING and SQL_ORDERBY cells are joined into one statement, which runs on
        /// the database described by SJKID. Example: "a,b", "t", "x=1" and null group, having and
        /// order give "select a,b from t where x=1". An unknown DSID throws.
        /// </summary>
        public DataSet OpenSqlDS(string DSID, string SJKID, TALDANEX.Entities.FeatureEntity.Feature value)
        {
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_SQLDS];
            OracleConnection cnn = new OracleConnection(ConnectionDataBase());
            if (cnn.State == ConnectionState.Closed)
            {
                cnn.Open();
            }
            string SQLString = "select * from " + FGeneralClass.TableName + " where sjy_id = :DSID";
            OracleCommand Cmd = new OracleCommand(SQLString, cnn);
            Cmd.Parameters.Add(CreateOraParam("DSID", DSID));
            OracleDataAdapter oraAdp = new OracleDataAdapter(Cmd);
            DataTable DT = new DataTable();
            oraAdp.Fill(DT);
            ArrayList arrNames = new ArrayList();

            string SqlSelect = string.Empty;
            string SqlFrom = string.Empty;
            string SqlWhere = string.Empty;
            string SqlGroup = string.Empty;
            string SqlHaving = string.Empty;
            string SqlOrderBy = string.Empty;
            string SqlText = string.Empty;
            if (DT.Rows.Count == 0)
            {
                throw new Exception("不存在ID?" + DSID + "的数据源");
            }
            foreach (DataRow dr in DT.Rows)
            {
                // Clauses are appended in classDefs order, so the class must list SQL_SELECT first
                // and SQL_FROM before the optional clauses for the text to come out in SQL order.
                // Names are added again for each row, so with two rows the second pass walks the
                // list twice.
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    arrNames.Add(FGeneralClass.classDefs[i].ColumnName);
                }
                for (int i = 0; i < arrNames.Count; i++)
                {
                    //这里取出了字段，用ado取出字段再去查询
                    string columnStr = "SQL_SELECT";
                    if (arrNames[i].ToString().Equals(columnStr.ToString()))
                    {
                        // Each SQL_SELECT column restarts SqlText, discarding whatever was built
                        // before it.
                        SqlSelect = (string)dr["SQL_SELECT"];
                        if (SqlSelect != null)
                        {
                            SqlText = "select " + SqlSelect;
                        }
                    }
                    else if ((string)arrNames[i] == "SQL_FROM")
                    {
                        SqlFrom = (string)dr["SQL_FROM"];
                        if (SqlFrom != null)
                        {
                            SqlText = SqlText + " from " + SqlFrom;
                        }
                    }
                    else if ((string)arrNames[i] == "SQL_WHERE")
                    {
                        SqlWhere = (string)dr["SQL_WHERE"];
                        if (SqlWhere != null)
                        {
                            // A WHERE text containing "[" is left out of the statement entirely.
                            if (!SqlWhere.Contains("["))
                            {
                                SqlText = SqlText + " where " + SqlWhere;
                            }
                        }
                    }
                    else if ((string)arrNames[i] == "SQL_GROUP")
                    {
                        // The optional clauses are added only when their cell is not DBNull.
                        if (dr["SQL_GROUP"] != DBNull.Value)
                        {
                            SqlGroup = (string)dr["SQL_GROUP"];
                            SqlText = SqlText + " group by " + SqlGroup;
                        }
                    }
                    else if ((string)arrNames[i] == "SQL_HAVING")
                    {
                        if (dr["SQL_HAVING"] != DBNull.Value)
                        {
                            SqlHaving = (string)dr["SQL_HAVING"];
                            SqlText = SqlText + " having " + SqlHaving;
                        }
                    }
                    else if ((string)arrNames[i] == "SQL_ORDERBY")
                    {
                        if (dr["SQL_ORDERBY"] != DBNull.Value)
                        {
                            SqlOrderBy = (string)dr["SQL_ORDERBY"];
                            SqlText = SqlText + " order by " + SqlOrderBy;
                        }
                    }
                }
            }
            // GetConnectionBySJKID reassigns FGeneralClass to the database description class, so
            // the SQL data source class is no longer in that field after this call.
            OracleConnection cnn1 = new OracleConnection(GetConnectionBySJKID(SJKID));
            if (cnn1.State != ConnectionState.Open)
            {
                cnn1.Open();
            }
            OracleCommand Cmd1 = new OracleCommand(SqlText, cnn1);
            OracleDataAdapter oraAdp1 = new OracleDataAdapter(Cmd1);
            DataSet DS = new DataSet();
            oraAdp1.Fill(DS);
            if (cnn1.State != ConnectionState.Closed)
            {
                cnn1.Close();
            }
            if (cnn.State != ConnectionState.Closed)
            {
                cnn.Close();
            }
            return DS;
        }

        /// <summary>
        /// Returns the stored procedure data source's definition rows for DSID from the metadata
        /// database as a DataSet. It does not run the procedure or apply the parameter definitions.
        /// </summary>
        public DataSet OpenProcDS(string DSID, string SJKID)
        {
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_SPDS];
            GeneralClass gClass = new GeneralClass();
            gClass = (GeneralClass)DataMetaClasses[SMCN_SPPara];
            OracleConnection cnn = new OracleConnection(ConnectionDataBase());
            if (cnn.State == ConnectionState.Closed)
            {
                cnn.Open();
            }
			string SQLString = "select * from " + FGeneralClass.TableName + " where sjy_id = :DSID";
            string SQLString1 = "select * from " + SPParaRel + " where sjy_id = '" + DSID + "'";
			OracleCommand Cmd = new OracleCommand(SQLString,cnn);
            Cmd.Parameters.Add(CreateOraParam("DSID", DSID));
			OracleDataAdapter oraAdp = new OracleDataAdapter(Cmd);
			DataSet ds = new DataSet();
			oraAdp.Fill(ds);
            cnn.Close();
			return ds;
        }

        /// <summary>
        /// Builds the connection string for database SJKID from its description row: SJKMC becomes
        /// the data source, YHMC the user, and YHMM, decrypted with DBKEYENCRYPTKEY, the password.
        /// A null in any of the three throws. With no matching row the empty builder's string is
        /// returned; with several rows the last one's values win. Leaves the database description
        /// class in FGeneralClass.
        /// </summary>
        public string GetConnectionBySJKID(string SJKID)
        {
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_DBKey];
            OracleConnection cnn = new OracleConnection();
            cnn.ConnectionString = ConnectionDataBase();
            if (cnn.State == ConnectionState.Closed)
            {
                cnn.Open();
            }
            string SQLstr = "select * from " + FGeneralClass.TableName + " where SJK_ID = :SJKID";
            OracleCommand oraCmd = new OracleCommand(SQLstr, cnn);
            oraCmd.Parameters.Add(CreateOraParam("SJKID", SJKID));
            OracleDataAdapter orapAdp = new OracleDataAdapter(oraCmd);
            DataTable DT = new DataTable();
            orapAdp.Fill(DT);
            OracleConnection conn = new OracleConnection();
            OracleConnectionStringBuilder CSB = new OracleConnectionStringBuilder();
            foreach (DataRow dr in DT.Rows)
            {
                if (dr["SJKMC"] != System.DBNull.Value)
                {
                    CSB.DataSource = (string)dr["SJKMC"];
                }
                else
                {
                    throw new Exception("数据源为?");
                }
                if (dr["YHMC"] != System.DBNull.Value)
                {
                    CSB.UserID = (string)dr["YHMC"];
                }
                else
                {
                    throw new Exception("用户名称为空!");
                }
                if (dr["YHMM"] != System.DBNull.Value)
                {
                    CSB.Password = DESUnEncrypt((string)dr["YHMM"], DBKEYENCRYPTKEY);
                }
                else
                {
                    throw new Exception("用户密码为空!");
                }
            }
            if (cnn.State != ConnectionState.Closed)
            {
                cnn.Close();
            }
            return CSB.ConnectionString;
        }

        /// <summary>
        /// ADO.NET treats a parameter whose Value is null as unset, so null input is bound as
        /// DBNull to send SQL NULL instead.
        /// </summary>
        private OracleParameter CreateOraParam(string ParamName, object ParamValue)
        {
			OracleParameter param = new OracleParameter();
            param.ParameterName = ParamName;
            if (ParamValue != null)
            {
                param.Value = ParamValue;
            }
            else
            {
                param.Value = System.DBNull.Value;
            }
            return param;
        }

        /// <summary>
        /// Opens and closes a connection for SystemID only to show it can be reached. Any failure
        /// becomes a generic exception, and the finally block closes the connection on success as
        /// well.
        /// </summary>
        private void CreatCnn(string SystemID)
        {
            OracleConnection cnn = new OracleConnection();

            try
            {
                cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
                cnn.Open();
            }
            catch
            {
                Exception e = new Exception("不能数据库连");
                throw e;
            }
            finally
            {
                cnn.Close();
            }
        }

        /// <summary>
        /// Collects the distinct FUNCTIONID values granted to Username through any of the user's
        /// groups, in first-seen order; rows F1, F2, F1 give [F1, F2]. No rows give an empty array
        /// and a failure while querying gives null. A failure while opening the connection
        /// propagates to the caller.
        /// </summary>
        public string[] GetFunctionID(string Username, string SystemID)
        {
            OracleConnection conn = new OracleConnection();
            conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
            conn.Open();

            try
            {
                string[] strErrs = new string[0];

                string serverType = null, Username1 = null;
                string[] info = new string[0];
                ArrayList colllinfo = new ArrayList();

                OracleCommand cmd = new OracleCommand();
                cmd.Connection = conn;
                cmd.CommandText = "select FUNCTIONID from sdpgwgroupuser,RIGHT_PURVIEW where sdpgwgroupuser.USERNAME = :USERNAME and sdpgwgroupuser.GROUPID = RIGHT_PURVIEW.GROUPID";
                cmd.Parameters.Add(CreateOraParam("USERNAME", Username));

                try
                {
                    OracleDataAdapter OD = new OracleDataAdapter();
                    OD.SelectCommand = cmd;
                    OD.SelectCommand.ExecuteNonQuery();

                    DataTable dt1 = new DataTable();
                    OD.Fill(dt1);

                    if (dt1.Rows.Count == 0)
                        return info;

                    foreach (DataRow dr in dt1.Rows)
                    {
                        // ArrayList.Contains keeps the first occurrence of each ID and drops later
                        // duplicates.
                        if (colllinfo.Contains(dr["FUNCTIONID"].ToString()) == false)
                            colllinfo.Add(dr["FUNCTIONID"].ToString());
                    }

                    info = new string[colllinfo.Count];
                    for (int i = 0; i < colllinfo.Count; i++)
                    {
                        info[i] = colllinfo[i].ToString();
                    }
                    return info;
                }
                catch
                {
                    return null;
                }
            }
            finally
            {
                conn.Close();
            }
        }

        #region IWebExServer 成员
        /// <summary>
        /// Reachable only through the interface; returns null for every input.
        /// </summary>
        DataTable IWebExServer.ReadWellTrack(TALDANEX.Entities.FeatureEntity.Feature WellFeature, string SysID, string sdkid)
        {
            return null;
        }

        /// <summary>
        /// Asks the web extension server for a feature's attribute values and renders them as XML.
        /// The reply is a two-element array: field names in row 0 of the first 2D array, values in
        /// column 0 of the second. Example: names NAME, CODE with values A, 1 give
        /// "&lt;FeatureInfo&gt;&lt;NAME&gt;A&lt;/NAME&gt;&lt;CODE&gt;1&lt;/CODE&gt;&lt;/FeatureInfo&gt;".
        /// A DBNull reply or part gives an empty string, and each field name must be a valid XML
        /// element name or CreateNode throws.
        /// </summary>
        public string GetFeatureInfo(TALDANEX.Entities.FeatureEntity.Feature Value, string SystemID)
        {
            string str = string.Empty;
            // Serializes the managed feature and copies ba.Length bytes of the MemoryStream's
            // buffer into a byte safe array made from the stream length, the form the COM call
            // takes.
            MemoryStream MS = new MemoryStream();
            Value.SaveToStream(MS);
            int len = (int)MS.Length;
            byte[] ba = (byte[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varByte, new int[] { 0, len });
            Array.Copy(MS.GetBuffer(), ba, ba.Length);
            RDataStreamAdapter.RDataStreamReaderClass rs = new RDataStreamAdapter.RDataStreamReaderClass();
            // The same reader object is both the IStream the server writes into and the reader
            // used below, so the reply is read from rs after the call returns.
            System.Runtime.InteropServices.ComTypes.IStream istm = (System.Runtime.InteropServices.ComTypes.IStream)rs;
            TALDANEXWebExt.IWebExtServer mWebExtServer = GetWebExtServer(SystemID);
            object[] oParam = (object[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varVariant, new int[] { 0, 1 });
            oParam[0] = ba;
            mWebExtServer.CallGeneralFunction(Func_GetFeatureInfo, oParam, istm);
            RDataStreamAdapter.ResultDataTypeEnum OutType = rs.ReadType();
            object vValue;
            rs.ReadVariant(out vValue);
            if (vValue == System.DBNull.Value)
            {
                return str;
            }

            if (((object[])vValue)[0] == System.DBNull.Value || ((object[])vValue)[1] == System.DBNull.Value)
            {
                return str;
            }

            object[,] oFieldName = (object[,])((object[])vValue)[0];
            object[,] oValue = (object[,])((object[])vValue)[1];
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<FeatureInfo></FeatureInfo>");
            // Loops over the second dimension of the name array and reads value i from the first
            // dimension of the value array, so both must cover the same number of fields.
            for (int i = 0; i < oFieldName.GetLength(1); i = i + 1)
            {
                XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, oFieldName[0, i].ToString(), null);
                xmlNode.InnerText = oValue[i, 0].ToString();
                xmlDoc.DocumentElement.AppendChild(xmlNode);
            }
            XmlNode rNode = xmlDoc.DocumentElement;
            str = rNode.OuterXml;
            return str;
        }

        /// <summary>
        /// Reads the rows of the SMCN_XXSJY table whose CLASS_ID is the ObjectID of the feature's
        /// meta class and turns each into an InfoGain, copying every column by name. Returns null
        /// when the feature's ObjectID is empty, its class is not found, or no rows match.
        /// </summary>
        public TALDANEX.Entities.GeoIssueEntity.InfoGains GetInfoGain(TALDANEX.Entities.FeatureEntity.Feature feature, string SystemID)
        {

            if (feature.ObjectID != string.Empty)
            {

                MetaClasses mClasses = ServiceEnvironment.Environment.GetMetaClasses(SystemID);
                FGeneralClass = (GeneralClass)mClasses[feature.MetaClassName];
                if (FGeneralClass == null)
                    return null;
                OracleConnection cnn = new OracleConnection();
                cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
                string SQLselectString = string.Empty;
                cnn.Open();
                OracleCommand oraCmd = new OracleCommand();
                oraCmd.CommandText = "select * from " + SMCN_XXSJY + " where CLASS_ID=:Name";
                oraCmd.Parameters.Add(CreateOraParam("Name", FGeneralClass.ObjectID));
                oraCmd.Connection = cnn;
                OracleDataAdapter oraAdp = new OracleDataAdapter();
                DataTable DT = new DataTable();
                oraAdp.SelectCommand = oraCmd;
                oraAdp.SelectCommand.ExecuteNonQuery();
                oraAdp.Fill(DT);
                cnn.Close();
                if (DT.Rows.Count == 0)
                {
                    return null;
                }
                TALDANEX.Entities.GeoIssueEntity.InfoGains InfoGains = new TALDANEX.Entities.GeoIssueEntity.InfoGains();
                foreach (DataRow dr in DT.Rows)
                {
                    TALDANEX.Entities.GeoIssueEntity.InfoGain InfoGain = new TALDANEX.Entities.GeoIssueEntity.InfoGain();
                    foreach (DataColumn dc in DT.Columns)
                    {
                        InfoGain.SetAttrByName(dc.ColumnName, dr[dc.ColumnName]);
                    }
                    InfoGains.Append(InfoGain);
                }
                return InfoGains;
            }
            else
            {
                return null;
            }
        }

		/// <summary>
		/// Builds a URL for a function query applied to one feature. The feature is converted to
		/// COM form and wrapped in a one-item collection. The query's COM bytes come from
		/// FunQueries_Cache, filled when GetFunQuery built the menu, and are passed as null when
		/// absent. Any exception from the server's MakeURL is discarded, so the method still reads
		/// whatever the stream holds and returns its string form.
		/// </summary>
		public string MakeURL(TALDANEX.Entities.FeatureEntity.Feature Value, string FunID, string SessionID, string UserName, string Password, string WLDZ, string SystemID, string csid, int cstype)
        {
		    IFeatures features = new FeaturesClass();
		    features.Append((IGeneralObject)ToCOMFeature(Value));
		    Byte[] feaBytes = COMEntityToSafeArray(features);
		    RDataStreamAdapter.RDataStreamReaderClass RS = new RDataStreamAdapter.RDataStreamReaderClass();
            System.Runtime.InteropServices.ComTypes.IStream Istm = (System.Runtime.InteropServices.ComTypes.IStream)RS;
			TALDANEXWebExt.IWebExtServer mWebExt = GetWebExtServer(SystemID);

            // Key format matches VisitFunQuery: query object ID, underscore, system ID.
            object tmpKey = FunQueries_Cache[FunID + "_" + SystemID];
			try
			{
			    mWebExt.MakeURL(SessionID, UserName, Password, tmpKey, feaBytes, csid, cstype, WLDZ, Istm);
			}
			catch (Exception)
			{
			}

            RDataStreamAdapter.ResultDataTypeEnum OutType = RS.ReadType();
            object tmp1;
            RS.ReadVariant(out tmp1);
            string strUrl = tmp1.ToString();
            return strUrl;
        }

        /// <summary>
        /// Same serialization and call pattern as GetFeatureInfo, using the tooltip function GUID.
        /// The reply is used directly as a string, and DBNull gives an empty string.
        /// </summary>
        public string PickInfoTooltip(TALDANEX.Entities.FeatureEntity.Feature Value, string SystemID)
        {string str = string.Empty;
            MemoryStream MS = new MemoryStream();
            Value.SaveToStream(MS);
            int len = (int)MS.Length;
            byte[] ba = (byte[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varByte, new int[] { 0, len });
            Array.Copy(MS.GetBuffer(), ba, ba.Length);
            RDataStreamAdapter.RDataStreamReaderClass rs = new RDataStreamAdapter.RDataStreamReaderClass();
            System.Runtime.InteropServices.ComTypes.IStream istm = (System.Runtime.InteropServices.ComTypes.IStream)rs;
            TALDANEXWebExt.IWebExtServer mWebExtServer = GetWebExtServer(SystemID);
            object[] oParam = (object[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varVariant, new int[] { 0, 1 });
            oParam[0] = ba;
			mWebExtServer.CallGeneralFunction(Feature_PickInfoTooltip, oParam, istm);
			RDataStreamAdapter.ResultDataTypeEnum OutType = rs.ReadType();
			object vValue;
			rs.ReadVariant(out vValue);
			if (vValue == System.DBNull.Value)
			{
				return str;
			}
			str = (string)vValue;
            return str;
        } 
        #endregion

        /// <summary>
        /// Serializes a COM entity into an RDataStreamReader and copies the result into a byte safe
        /// array. The size is taken by seeking to the end with origin 2, then the stream is rewound
        /// with origin 0 before reading. Example: a 100-byte stream leads to a read request for 101
        /// bytes.
        /// </summary>
        private unsafe byte[] COMEntityToSafeArray(BaseEntityClass.IEntityObject entity)
        {
            RDataStreamAdapter.IRDataStreamReader rs = new RDataStreamAdapter.RDataStreamReaderClass();
            entity.SaveToStream(rs);
            System.Runtime.InteropServices.ComTypes.IStream istm = (System.Runtime.InteropServices.ComTypes.IStream)rs;
            long position;
            int length;
            // The method is unsafe because Seek reports the new position through a pointer, here
            // the address of the stack local position.
            IntPtr pPosition = new IntPtr(&position);
            istm.Seek(0, 2, pPosition);
            length = (int)position;
            istm.Seek(0, 0, pPosition);
            byte[] baBuf = (byte[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varByte, new int[] { 0, length + 1 });
            istm.Read(baBuf, length + 1, pPosition);
            return baBuf;
        }

		/// <summary>
		/// Adds one COM function query and its usable descendants to the menu XML. It emits nothing
		/// when the query is disabled or its QueryMenuCondition rejects the feature, and a rejected
		/// parent drops its whole subtree. Otherwise its bytes are cached for MakeURL and it
		/// becomes a self-closing Item, or an open Item wrapping its children. Example: P with
		/// child C gives &lt;Item Text="P" Info="idP"&gt;&lt;Item Text="C"
		/// Info="idC"/&gt;&lt;/Item&gt;.
		/// </summary>
		private void VisitFunQuery(GeoIssueEntity.IFunQuery funQueryclass, FeatureEntity.IFeature feature, List<string> XMLStringList, string SysID)
		{
            if (funQueryclass.CanUse == false)
                return;

			if (funQueryclass.QueryMenuCondition != null)
			{
				bool bl = ValideFunQuery(funQueryclass, feature);
				if (bl == false)
					return;
			}

            // This local hides the SystemID field and holds the cache key, not a system ID.
            string SystemID = funQueryclass.ObjectID + "_" + SysID;
		    Byte[] feaBytes = COMEntityToSafeArray(funQueryclass);
		    // The cache is static and shared by every instance, so a later visit overwrites the
		    // bytes stored for the same key. Writers take the cache's lock, one at a time.
		    lock (FunQueries_Cache.SyncRoot)
		    {
		        if (FunQueries_Cache.ContainsKey(SystemID) == true)
                    FunQueries_Cache[SystemID] = feaBytes;
                else
		            FunQueries_Cache.Add(SystemID, feaBytes);
		    }

            if (((GeoIssueEntity.IFunQueries)funQueryclass.FunQueries).Count > 0)
            {
                XMLStringList.Add("<Item Text=\"" + funQueryclass.FunTitle + "\" Info=\"" + funQueryclass.ObjectID + "\">");
                for (int i = 0; i < ((GeoIssueEntity.IFunQueries)funQueryclass.FunQueries).Count; i++)
                {
                    VisitFunQuery((GeoIssueEntity.IFunQuery)((GeoIssueEntity.IFunQueries)funQueryclass.FunQueries)[i], feature, XMLStringList, SysID);
                }
                XMLStringList.Add("</Item>");
            }
            else
            {
                XMLStringList.Add("<Item Text=\"" + funQueryclass.FunTitle + "\" Info=\"" + funQueryclass.ObjectID + "\"/>");
            }
        }

        /// <summary>
        /// Converts a managed feature into the COM FeatureClass by serializing it to bytes and
        /// loading those into a new instance. GetBuffer returns the MemoryStream's whole internal
        /// buffer, whose length can exceed the written data, so unused trailing bytes are copied
        /// too.
        /// </summary>
        private IFeature ToCOMFeature(TALDANEX.Entities.FeatureEntity.Feature feature)
		{
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            feature.SaveToStream(ms);
		    byte[] msbytes = ms.GetBuffer();
            byte[] baBuf = (byte[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varByte, new int[] { 0, msbytes.Length });
            Array.Copy(msbytes, baBuf, msbytes.Length);

            RDataStreamAdapter.RDataStreamReader reader = new RDataStreamReaderClass();
            reader.WriteData(baBuf);
            FeatureEntity.IFeature retFeature = new FeatureEntity.FeatureClass();
            retFeature.LoadFromStream(reader);
            return retFeature;
		}

		/// <summary>
		/// Checks one feature against the function query's QueryMenuCondition by wrapping the
		/// feature in a single-item collection and asking the query library to validate those
		/// elements.
		/// </summary>
		private bool ValideFunQuery(GeoIssueEntity.IFunQuery funQuery, IFeature value)
		{
			FeatureEntity.IFeatures features = new FeatureEntity.FeaturesClass();
			features.Append((IGeneralObject)value);

			TALDANEXQueryLib.IQueryFeatures queryFeatures = new TALDANEXQueryLib.QueryFeaturesClass();
			queryFeatures.Features = features;

			TALDANEXQueryLib.ISDPQuery query = new TALDANEXQueryLib.TALDANEXQueryClass();
			return query.ValidateElmts((TALDANEXQueryLib.IQueryElements)queryFeatures, (ConditionEntity.ICondition)funQuery.QueryMenuCondition);
		}

        /// <summary>
        /// Reads the function query rows for the feature's class, builds one FunQuery per row with
        /// the custom columns registered as custom property names, and links them into trees with
        /// FunQueryRelative. No rows give null. The WHERE clause names yygl_gn00 directly, so the
        /// class's table must be that table.
        /// </summary>
        private TALDANEX.Entities.GeoIssueEntity.FunQueries GetFunQueriesByFeature(TALDANEX.Entities.FeatureEntity.Feature Value, string SystemID)
        {
            MetaClasses DataMetaClasses = GetMetaClassesBySysID(SystemID);
            MetaClass mClass = DataMetaClasses[Value.MetaClassName];
            TALDANEX.Entities.GeoIssueEntity.FunQueries funQueries = new TALDANEX.Entities.GeoIssueEntity.FunQueries();
            if (Value != null)
            {
                FGeneralClass = (GeneralClass)DataMetaClasses["功能查询"];
                OracleConnection cnn = new OracleConnection();
                cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
                string SQLselectString = "Select ";

                int ColumnLength = FGeneralClass.classDefs.Count;
                bool[] CustomSigns = new bool[ColumnLength];
                cnn.Open();
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    // Only classDefs with both a column and an attribute name enter the SELECT;
                    // CustomSigns is indexed by classDef position i.
                    if (FGeneralClass.classDefs[i].ColumnName != string.Empty && FGeneralClass.classDefs[i].ColumnName != null && FGeneralClass.classDefs[i].AttrName != string.Empty && FGeneralClass.classDefs[i].AttrName != null)
                    {
                        CustomSigns[i] = FGeneralClass.classDefs[i].IsCustom;
                        SQLselectString = SQLselectString + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                    }
                }
                SQLselectString = SQLselectString.Substring(0, SQLselectString.Length - 1);
                OracleCommand oraCmd = new OracleCommand();
                oraCmd.Connection = cnn;
                oraCmd.CommandText = SQLselectString + " from " + FGeneralClass.TableName + " where yygl_gn00.class_id=:FeatureClassID";
                oraCmd.Parameters.Add(CreateOraParam("FeatureClassID", mClass.ObjectID));
                OracleDataAdapter oraAdp = new OracleDataAdapter();
                DataTable DT = new DataTable();
                oraAdp.SelectCommand = oraCmd;
                oraAdp.SelectCommand.ExecuteNonQuery();
                oraAdp.Fill(DT);
                cnn.Close();
                List<string> list = new List<string>();
                // Result column i is matched to CustomSigns[i], the flag of classDef i.
                for (int i = 0; i < DT.Columns.Count; i++)
                {
                    if (CustomSigns[i] == true)
                    {
                        list.Add(DT.Columns[i].ToString()); //扩展名称列集
                    }
                }
                string[] CustomNames = new string[list.Count];
                list.CopyTo(CustomNames);
                list.Clear();

                if (DT.Rows.Count == 0)
                {
                    funQueries = null;
                }
                else
                {
                    if (DT.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in DT.Rows)
                        {
                            TALDANEX.Entities.GeoIssueEntity.FunQuery funQuery = new TALDANEX.Entities.GeoIssueEntity.FunQuery();
                            funQuery.CustomProperties.SetPropertyNames(CustomNames);
                            foreach (DataColumn dc in DT.Columns)
                            {
                                funQuery.SetAttrByName(dc.ColumnName, dr[dc.ColumnName]);
                            }
                            funQueries.Append(funQuery);
                        }
                    }

                    funQueries = FunQueryRelative(funQueries);
                }
            }
            else
            {
                funQueries = null;
            }
            return funQueries;
        }

        /// <summary>
        /// Turns a flat list into trees. Entries whose trimmed OwnerID equals the root string
        /// become roots and are removed from the input; each root then takes its descendants from
        /// what is left. Example: R (root), A (owner R), B (owner A) and X (owner absent) give
        /// R→A→B, while X stays in the input and is not returned. Every attached entry is removed
        /// from the input collection.
        /// </summary>
        private TALDANEX.Entities.GeoIssueEntity.FunQueries FunQueryRelative(TALDANEX.Entities.GeoIssueEntity.FunQueries funQueries)
        {
            TALDANEX.Entities.GeoIssueEntity.FunQueries funQueries1 = new TALDANEX.Entities.GeoIssueEntity.FunQueries();
            TALDANEX.Entities.GeoIssueEntity.FunQuery funQuery;

            // 第一次迭代：将根功能查询项目添加到funQueries1中
            for (int i = 0; i < funQueries.Count; i++)
            {
                funQuery = funQueries[i] as TALDANEX.Entities.GeoIssueEntity.FunQuery;
                // Entries that are not FunQuery instances are skipped.
                if (funQuery == null)
                {
                    continue;
                }

                if (funQuery.OwnerID.Trim() == "{00000000-0000-0000-0000-000000000000}")
                {
                    funQueries1.Append(funQuery);
                }
            }
            // 将父查询项目从funQueries中删除
            for (int i = 0; i < funQueries1.Count; i++)
            {
                // Roots are removed before any child is attached, so a root cannot also be picked
                // up as a child.
                funQueries.Delete((funQueries1[i] as TALDANEX.Entities.GeoIssueEntity.FunQuery).ObjectID);
            }
            for (int i = 0; i < funQueries1.Count; i++)
            {
                FunQueryRelative(funQueries, funQueries1[i] as TALDANEX.Entities.GeoIssueEntity.FunQuery);
            }

            return funQueries1;
        }

        /// <summary>
        /// Attaches to funQuery each pool entry whose trimmed OwnerID equals funQuery's trimmed
        /// ObjectID, removes those entries from the pool, then descends into each child. Removing
        /// before descending keeps an entry from being attached twice and shrinks the scan at
        /// deeper levels.
        /// </summary>
        private void FunQueryRelative(TALDANEX.Entities.GeoIssueEntity.FunQueries funQueries, TALDANEX.Entities.GeoIssueEntity.FunQuery funQuery)
        {
            List<string> funIDS = new List<string>();
            // Replaces any children funQuery already had.
            funQuery.FunQueries = new TALDANEX.Entities.GeoIssueEntity.FunQueries();
            TALDANEX.Entities.GeoIssueEntity.FunQuery tFunQuery;

            for (int i = 0; i < funQueries.Count; i++)
            {
                tFunQuery = funQueries[i] as TALDANEX.Entities.GeoIssueEntity.FunQuery;

                if (tFunQuery == null)
                {
                    continue;
                }

                if (tFunQuery.OwnerID.Trim() == funQuery.ObjectID.Trim())
                {
                    funQuery.FunQueries.Append(tFunQuery);
                    funIDS.Add(tFunQuery.ObjectID);
                }
            }

            for (int i = 0; i < funIDS.Count; i++)
            {
                funQueries.Delete(funIDS[i]);
            }

            for (int i = 0; i < funQuery.FunQueries.Count; i++)
            {
                tFunQuery = funQuery.FunQueries[i] as TALDANEX.Entities.GeoIssueEntity.FunQuery;
                if (tFunQuery == null)
                {
                    continue;
                }
                FunQueryRelative(funQueries, tFunQuery);
            }
        }

        /// <summary>
        /// Renders a managed function query tree as one Menu XML string, visiting only usable
        /// top-level entries; the result is the visited Item elements concatenated in visit order.
        /// </summary>
        private string GetGetFunQuery(TALDANEX.Entities.FeatureEntity.Feature Value, string SystemID, TALDANEX.Entities.GeoIssueEntity.FunQueries funQueries)
        {
            List<string> XMLStringList = new List<string>();
            XMLStringList.Add("<Menu>");
            for (int i = 0; i < funQueries.Count; i++)
            {
                TALDANEX.Entities.GeoIssueEntity.FunQuery funQuery = funQueries[i] as TALDANEX.Entities.GeoIssueEntity.FunQuery;
                if (funQuery.CanUse)
                {
                    VisitFunQuery(funQuery, Value, XMLStringList, SystemID);
                }
            }
            XMLStringList.Add("</Menu>");

            string funQueryXml = "";
            for (int i = 0; i < XMLStringList.Count; i++)
            {
                funQueryXml = funQueryXml + XMLStringList[i];
            }

            return funQueryXml;
        }

        /// <summary>
        /// Managed counterpart of the COM overload above. Besides QueryMenuCondition, it also drops
        /// the query and its subtree when ParaFilterCondition rejects the feature. The query is
        /// converted to its COM form before serializing, so the cached bytes come from the same COM
        /// type the other overload stores.
        /// </summary>
        private void VisitFunQuery(TALDANEX.Entities.GeoIssueEntity.FunQuery funQuery, TALDANEX.Entities.FeatureEntity.Feature feature, List<string> XMLStringList, string SystemID)
        {
            if (funQuery.CanUse == false)
                return;

            if (funQuery.QueryMenuCondition != null)
            {
                if (funQuery.QueryMenuCondition.Validate(feature) == false)
                    return;
            }

            if (funQuery.ParaFilterCondition != null)
            {
                if (funQuery.ParaFilterCondition.Validate(feature) == false)
                    return;
            }

            string SystemID1 = funQuery.ObjectID + "_" + SystemID;
            GeoIssueEntity.IFunQuery funQuery1 = ToCOMFunQuery(funQuery);
            Byte[] feaBytes = COMEntityToSafeArray(funQuery1);
            lock (FunQueries_Cache.SyncRoot)
            {
                if (FunQueries_Cache.ContainsKey(SystemID1) == true)
                    FunQueries_Cache[SystemID1] = feaBytes;
                else
                    FunQueries_Cache.Add(SystemID1, feaBytes);
            }

            if (funQuery.FunQueries.Count > 0)
            {
                XMLStringList.Add("<Item Text=\"" + funQuery.FunTitle + "\" Info=\"" + funQuery.ObjectID + "\">");
                for (int i = 0; i < funQuery.FunQueries.Count; i++)
                {
                    VisitFunQuery(funQuery.FunQueries[i] as TALDANEX.Entities.GeoIssueEntity.FunQuery, feature, XMLStringList, SystemID);
                }
                XMLStringList.Add("</Item>");
            }
            else
            {
                XMLStringList.Add("<Item Text=\"" + funQuery.FunTitle + "\" Info=\"" + funQuery.ObjectID + "\"/>");
            }
        }

        /// <summary>
        /// Converts a managed function query into the COM FunQueryClass the same way ToCOMFeature
        /// converts a feature.
        /// </summary>
        private GeoIssueEntity.IFunQuery ToCOMFunQuery(TALDANEX.Entities.GeoIssueEntity.FunQuery funQuery)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            funQuery.SaveToStream(ms);
            byte[] msbytes = ms.GetBuffer();
            byte[] baBuf = (byte[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varByte, new int[] { 0, msbytes.Length });
            Array.Copy(msbytes, baBuf, msbytes.Length);

            RDataStreamAdapter.RDataStreamReader reader = new RDataStreamReaderClass();
            reader.WriteData(baBuf);
            GeoIssueEntity.IFunQuery retFunQuery = new GeoIssueEntity.FunQueryClass();
            retFunQuery.LoadFromStream(reader);
            return retFunQuery;
        }

        /// <summary>
        /// Builds the menu XML for a feature. The feature's class must exist, and its function
        /// queries come from the environment's GetData as a COM IFunQueries. Each usable query is
        /// visited with the feature converted to COM form, which also fills FunQueries_Cache for
        /// MakeURL. Any exception, including an unknown class or GetData returning something other
        /// than IFunQueries, yields an empty string.
        /// </summary>
        public string GetFunQuery(TALDANEX.Entities.FeatureEntity.Feature Value, string SystemID)
        {

            try
            {
				MetaClasses mClasses = ServiceEnvironment.Environment.GetMetaClasses(SystemID);
				GeneralClass mClass = mClasses[Value.MetaClassName] as GeneralClass;

                if (mClass == null)
                    throw new Exception("不存在名" + Value.MetaClassName + "的特征类");
                GeoIssueEntity.IFunQueries funQueries = ServiceEnvironment.Environment.GetData(mClass.ObjectID, SystemID) as IFunQueries;
                List<string> XMLStringList = new List<string>();
                XMLStringList.Add("<Menu>");

                FeatureEntity.IFeature feature = ToCOMFeature(Value);
                for (int i = 0; i < funQueries.Count; i++)
                {
                    BaseEntityClass.IGeneralObject gobj = funQueries[i];
                    GeoIssueEntity.IFunQuery funQuery = (GeoIssueEntity.IFunQuery)gobj;

                    if (funQuery.CanUse)
                    {
                        VisitFunQuery(funQuery, feature, XMLStringList, SystemID);
                    }
                }
                XMLStringList.Add("</Menu>");

                string funQueryXml = "";
                for (int i = 0; i < XMLStringList.Count; i++)
                {
                    funQueryXml = funQueryXml + XMLStringList[i];
                }

                return funQueryXml;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns a stream reader preloaded with the raw data the environment holds for the
        /// feature's class; an unknown class throws.
        /// </summary>
        private RDataStreamAdapter.RDataStreamReaderClass GetComFunQueryByFeature(TALDANEX.Entities.FeatureEntity.Feature Value, string SystemID)
        {
            MetaClasses mClasses = GetMetaClassesBySysID(SystemID);
            MetaClass mClass = mClasses[Value.MetaClassName];
            if (mClass == null)
                throw new Exception("不存在名" + Value.MetaClassName + "的特征类");

            RDataStreamAdapter.RDataStreamReaderClass rs = new RDataStreamAdapter.RDataStreamReaderClass();
            rs.WriteData(ServiceEnvironment.Environment.GetData(mClass.ObjectID, SystemID));
            return rs;
        }

        /// <summary>
        /// Creates a fresh security server and web extension server for SystemID on each call;
        /// nothing is cached between calls.
        /// </summary>
        private static TALDANEXWebExt.IWebExtServer GetWebExtServer(string SystemID)
        {
            WebAppTypes.IWebDataServer mWebDataServer = ServiceEnvironment.Environment.GetWebDataServer(SystemID);
            WebAppTypes.ISecurityServer mSecurityServer = new TALDANEXSecurity.SecurityServerCreatorClass().CreateServer();
            WebAppTypes.ISDPWebSubServer subServer = new TALDANEXWebExt.WebExtServerCreatorClass().CreateServer(mWebDataServer, mSecurityServer, null);
            TALDANEXWebExt.IWebExtServer mWebExtServer = (TALDANEXWebExt.IWebExtServer)subServer;
            return mWebExtServer;
        }

        /// <summary>
        /// Stores SysID in the field first because VisitedTree takes the system from there, then
        /// returns the tree it built.
        /// </summary>
        public TALDANEX.Entities.GeoIssueEntity.SpecialtySplices GetAllSpecialtySplice(string SysID)
        {
            SystemID = SysID;
            VisitedTree();
            return FSplices;
        }

        public string GetSpecialtyStat()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AddFeature(TALDANEX.Entities.FeatureEntity.Feature Value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void DeleteFeature(string FeatureID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void UpdateFeature(string FeatureID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sends DSID and the serialized feature to the server under the same function GUID as
        /// OpenDSKeyParam, then reads the reply from the stream. The web extension server is
        /// created inline the same way GetWebExtServer creates it.
        /// </summary>
        public DataSet OpenDS(string DSID, TALDANEX.Entities.FeatureEntity.Feature value, string SystemID)
        {

            MemoryStream MS = new MemoryStream();
            value.SaveToStream(MS);
            int len = (int)MS.Length;
            byte[] ba = (byte[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varByte, new int[] { 0, len });
            Array.Copy(MS.GetBuffer(), ba, ba.Length);
            RDataStreamAdapter.RDataStreamReaderClass rs = new RDataStreamAdapter.RDataStreamReaderClass();
            System.Runtime.InteropServices.ComTypes.IStream istm = (System.Runtime.InteropServices.ComTypes.IStream)rs;
            WebAppTypes.IWebDataServer mWebDataServer = ServiceEnvironment.Environment.GetWebDataServer(SystemID);
            WebAppTypes.ISecurityServer mSecurityServer = new TALDANEXSecurity.SecurityServerCreatorClass().CreateServer();
            TALDANEXWebExt.IWebExtServer mWebExtServer = (TALDANEXWebExt.IWebExtServer)new TALDANEXWebExt.WebExtServerCreatorClass().CreateServer(mWebDataServer, mSecurityServer, null);

            object[] oParam = (object[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varVariant, new int[] { 0, 2 });
            oParam[0] = DSID;
            oParam[1] = ba;

            mWebExtServer.CallGeneralFunction(Func_OpenQueryParam, oParam, istm);

            RDataStreamAdapter.ResultDataTypeEnum OutType = rs.ReadType();
            object vValue;
            rs.ReadVariant(out vValue);
            DataSet DS = new DataSet();
            return DS;
        }

        /// <summary>
        /// Runs a data source with a parameter object on the web extension server and converts the
        /// reply into a DataTable. The call is made under the static LockObj, and a failure is
        /// logged with a timestamp and rethrown. The reply holds field names in row 0 of one 2D
        /// array and values in another indexed [field, row]; a reply of any other shape gives null.
        /// </summary>
        public DataTable OpenDSKeyParam(string DSID, TALDANEX.Entities.BaseEntityClass.GeneralObject value, string SystemID)
        {
            MemoryStream MS = new MemoryStream();
            value.SaveToStream(MS);
            int len = (int)MS.Length;
            byte[] ba = (byte[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varByte, new int[] { 0, len });
            Array.Copy(MS.GetBuffer(), ba, ba.Length);
            RDataStreamAdapter.RDataStreamReaderClass rs = new RDataStreamAdapter.RDataStreamReaderClass();
            System.Runtime.InteropServices.ComTypes.IStream istm = (System.Runtime.InteropServices.ComTypes.IStream)rs;
            TALDANEXWebExt.IWebExtServer mWebExtServer = GetWebExtServer(SystemID);

            object[] oParam = (object[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varVariant, new int[] { 0, 2 });
            oParam[0] = DSID;
            oParam[1] = ba;

            try
            {
                lock (LockObj)
                {
                    mWebExtServer.CallGeneralFunction(Func_OpenQueryParam, oParam, istm);
                }
            }
            catch (Exception ex)
            {
                ServiceEnvironment.Environment.AddLog(this.ToString(), EventLevel.Error, DateTime.Now.ToString() + string.Format("{0}: {1}", "WebExtServer.OpenDSKeyParam", ex.Message));
                throw ex;
            }

            RDataStreamAdapter.ResultDataTypeEnum OutType = rs.ReadType();
            object vValue;
            rs.ReadVariant(out vValue);

            DataTable DT = new DataTable();
            object[,] fieldnames;
            object[,] fileldvalues;
            try
            {

                fieldnames = (object[,])((object[])vValue)[0];

                fileldvalues = (object[,])((object[])vValue)[1];
            }
            catch
            {
                return null;
            }

            // Each column's type is taken from that field's row-0 value, so a reply with fields
            // but no rows fails here, and so does a null first value.
            for (int i = 0; i < fieldnames.GetLength(1); i++)
            {
                DT.Columns.Add(new DataColumn(fieldnames[0, i].ToString(), fileldvalues[i, 0].GetType()));
            }

            // Rows are counted along the second dimension of the value array. Example: values
            // [0,0]=1, [0,1]=2, [1,0]="a", [1,1]="b" with names ID, NAME give rows (1, "a") and
            // (2, "b").
            for (int i = 0; i < fileldvalues.GetLength(1); i++)
            {
                object[] dr = new object[fieldnames.GetLength(1)];
                for (int j = 0; j < dr.Length; j++)
                {
                    dr[j] = fileldvalues[j, i];
                }
                DT.Rows.Add(dr);
            }

            return DT;
        }

        /// <summary>
        /// Runs a data source key on the web extension server and converts the reply as
        /// OpenDSKeyParam does, but without the lock. Returns null when the reply or either part is
        /// DBNull.
        /// </summary>
        public DataTable ExecuteDSKey(string DSKeyID, string SystemID)
        {
            TALDANEXWebExt.IWebExtServer mWebExtServer = GetWebExtServer(SystemID);

            object[] oParam = (object[])OLEInterop.OleVariantUtils.CreateSafeArray(OLEInterop.OleVarType.varVariant, new int[] { 0, 1 });
            oParam[0] = DSKeyID;
            RDataStreamAdapter.RDataStreamReaderClass rs = new RDataStreamAdapter.RDataStreamReaderClass();
            System.Runtime.InteropServices.ComTypes.IStream istm = (System.Runtime.InteropServices.ComTypes.IStream)rs;
            mWebExtServer.CallGeneralFunction(Func_OpenQuery, oParam, istm);
            RDataStreamAdapter.ResultDataTypeEnum OutType = rs.ReadType();
            object vValue;
            rs.ReadVariant(out vValue);

            if (vValue == System.DBNull.Value || ((object[])vValue)[0] == System.DBNull.Value || ((object[])vValue)[1] == System.DBNull.Value)
            {
                return null;
            }

            DataTable DT = new DataTable();
            object[,] fieldnames = (object[,])((object[])vValue)[0];
            object[,] fileldvalues = (object[,])((object[])vValue)[1];

            for (int i = 0; i < fieldnames.GetLength(1); i++)
            {
                DT.Columns.Add(new DataColumn(fieldnames[0, i].ToString(), fileldvalues[i, 0].GetType()));
            }

            for (int i = 0; i < fileldvalues.GetLength(1); i++)
            {
                object[] dr = new object[fieldnames.GetLength(1)];
                for (int j = 0; j < dr.Length; j++)
                {
                    dr[j] = fileldvalues[j, i];
                }
                DT.Rows.Add(dr);
            }

            return DT;
        }

        /// <summary>
        /// Reads the element actions stored for one feature: rows of the SMCN_SJSJ class's table
        /// whose YSID is the feature's ObjectID and whose CLASS_ID is its class's ObjectID. Only
        /// link attributes are selected, qualified with the table name, and each cell is converted
        /// with its classDef's AttrType before being set by name. A null feature or no rows give
        /// null.
        /// </summary>
        public TALDANEX.Entities.GeoIssueEntity.ElementActions GetElementAction(TALDANEX.Entities.FeatureEntity.Feature Value, string SysID)
        {
            // Index into cdfs for the current column, reset after each row.
            int feild = 0;//记录cursor中的column的位置

            if (Value != null)
            {
                TALDANEX.Entities.GeoIssueEntity.ElementActions elementActions = new TALDANEX.Entities.GeoIssueEntity.ElementActions();
                MetaClasses mClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)mClasses[SMCN_SJSJ];
                OracleConnection cnn = new OracleConnection();
                cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                string SQLselectString = string.Empty;
                int ColumnLength = FGeneralClass.classDefs.Count;
                bool[] CustomSigns = new bool[ColumnLength];
                ClassDef[] cdfs = new ClassDef[ColumnLength];
                cnn.Open();
                int j = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctLink)
                    {
                        // j counts only the selected columns, so cdfs[j] lines up with result
                        // column j. Example: classDefs link A, tag B, link C give cdfs[0]=A and
                        // cdfs[1]=C, matching the two result columns.
                        CustomSigns[j] = FGeneralClass.classDefs[i].IsCustom;
                        SQLselectString = SQLselectString + FGeneralClass.TableName + "." + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        cdfs[j] = FGeneralClass.classDefs[i];
                        j++;
                    }
                }
                SQLselectString = SQLselectString.Substring(0, SQLselectString.Length - 1);
                OracleCommand oraCmd = new OracleCommand();
                oraCmd.CommandText = "Select " + SQLselectString + " from " + FGeneralClass.TableName + " where YSID=:Name and CLASS_ID=:Feture";
                oraCmd.Parameters.Add(CreateOraParam("Name", Value.ObjectID));
                oraCmd.Parameters.Add(CreateOraParam("Feture", mClasses[Value.MetaClassName].ObjectID));
                oraCmd.Connection = cnn;
                OracleDataAdapter oraAdp = new OracleDataAdapter();
                DataTable DT = new DataTable();
                oraAdp.SelectCommand = oraCmd;
                oraAdp.SelectCommand.ExecuteNonQuery();
                oraAdp.Fill(DT);
                cnn.Close();
                List<string> list = new List<string>();
                // Every result column is registered as a custom property name, whatever its
                // IsCustom flag.
                for (int i = 0; i < DT.Columns.Count; i++)
                {
                    list.Add(DT.Columns[i].ToString()); //扩展名称列集
                }
                string[] CustomNames = new string[list.Count];
                list.CopyTo(CustomNames);
                list.Clear();

                if (DT.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    if (DT.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in DT.Rows)
                        {
                            TALDANEX.Entities.GeoIssueEntity.ElementAction elementAction = new TALDANEX.Entities.GeoIssueEntity.ElementAction();
                            elementAction.CustomProperties.SetPropertyNames(CustomNames);
                            foreach (DataColumn dc in DT.Columns)
                            {
                                elementAction.SetAttrByName(dc.ColumnName, TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], cdfs[feild].AttrType));

                                feild++;
                            }
                            feild = 0;
                            elementActions.Append(elementAction);
                        }
                    }
                    return elementActions;
                }
            }

            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loads one function query by its CXID. An empty ID returns a new FunQuery with nothing
        /// set, while an ID with no row returns null. Every pass of the row loop reads row 0, so
        /// only the first row's values are copied.
        /// </summary>
        public TALDANEX.Entities.GeoIssueEntity.FunQuery GetFunQueryByID(string ID, string SystemID)
        {
            TALDANEX.Entities.GeoIssueEntity.FunQuery funquery = new TALDANEX.Entities.GeoIssueEntity.FunQuery();
            if (ID != string.Empty)
            {
                MetaClasses mClasses = GetMetaClassesBySysID(SystemID);
                FGeneralClass = (GeneralClass)mClasses["功能查询"];
                OracleConnection cnn = new OracleConnection();
                cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
                cnn.Open();
                try
                {
                    OracleCommand oraCmd = new OracleCommand();
                    oraCmd.Connection = cnn;
                    oraCmd.CommandText = "Select * from " + FGeneralClass.TableName + " where " + SMCN_GNID + "=:ID";
                    oraCmd.Parameters.Add(CreateOraParam("ID", ID));
                    OracleDataAdapter oraAdp = new OracleDataAdapter();
                    oraAdp.SelectCommand = oraCmd;
                    oraAdp.SelectCommand.ExecuteNonQuery();
                    DataTable DT = new DataTable();
                    oraAdp.Fill(DT);
                    if (DT.Rows.Count == 0)
                        return null;
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        for (int num = 0; num < DT.Columns.Count; num++)
                        {
                            funquery.SetAttrByName(DT.Columns[num].ColumnName, DT.Rows[0][DT.Columns[num]]);
                        }
                    }
                }
                finally
                {
                    cnn.Close();
                }
            }
            return funquery;
        }

        /// <summary>
        /// Gets the specialty statistics for a feature's class from the web extension server as an
        /// entity blob. The blob is loaded into the COM SpecialtyStatsClass, written back out to a
        /// second stream, and those bytes are loaded into the managed SpecialtyStats. Each stat
        /// then gets a SystemID attribute set to the requested system. An unknown class throws.
        /// </summary>
        public unsafe TALDANEX.Entities.GeoIssueEntity.SpecialtyStats GetSpecialtyStatByFeatureClass(TALDANEX.Entities.FeatureEntity.Feature feature, string SystemID)
        {
            RDataStreamAdapter.RDataStreamReaderClass rs = new RDataStreamAdapter.RDataStreamReaderClass();
            System.Runtime.InteropServices.ComTypes.IStream istm = (System.Runtime.InteropServices.ComTypes.IStream)rs;
            TALDANEXWebExt.IWebExtServer mWebExtServer = GetWebExtServer(SystemID);
            MetaClasses mClasses = ServiceEnvironment.Environment.GetMetaClasses(SystemID);
            MetaClass mClass = mClasses[feature.MetaClassName];
            if (mClass == null)
                throw new Exception("不存在名" + feature.MetaClassName + "的特征类");
            mWebExtServer.GetSpecialtyStatByFeatureClass(mClass.ObjectID, istm);
            RDataStreamAdapter.ResultDataTypeEnum OutType = rs.ReadType();
            object bin = null;
            string tmp = null;
            rs.ReadEntity(ref tmp, ref bin);
            GeoIssueEntity.ISpecialtyStats tmpObj = new GeoIssueEntity.SpecialtyStatsClass();
            tmpObj.LoadFromStream(bin);
            RDataStreamAdapter.RDataStreamReaderClass rs1 = new RDataStreamAdapter.RDataStreamReaderClass();
            System.Runtime.InteropServices.ComTypes.IStream istm1 = (System.Runtime.InteropServices.ComTypes.IStream)rs1;
            tmpObj.SaveToStream(istm1);
            long Len = 0;
            // Seeking to the end reports the stream size; Len becomes one more than that and the
            // buffer one more again. Example: 50 bytes give Len 51, a 52-byte buffer and a read
            // request for 51 bytes, and all 52 bytes, trailing zeros included, go into the
            // MemoryStream.
            istm1.Seek(0, 2, new IntPtr(&Len));
            Len = Len + 1;
            istm1.Seek(0, 0, IntPtr.Zero);
            byte[] mBytes = new byte[Len + 1];
            istm1.Read(mBytes, (int)Len, IntPtr.Zero);
            TALDANEX.Entities.GeoIssueEntity.SpecialtyStats stats = new TALDANEX.Entities.GeoIssueEntity.SpecialtyStats();
            MemoryStream mMstream = new MemoryStream();
            mMstream.Write(mBytes, 0, mBytes.Length);
            mMstream.Seek(0, SeekOrigin.Begin);
            stats.LoadFromStream(mMstream);
            if (stats != null)
            {
                for (int i = 0; i < stats.Count; i++)
                    stats[i].SetAttrByName("SystemID", SystemID);
            }
            return stats;
        }

        /// <summary>
        /// Returns the splices of one overlap group in XSSX order: rows whose SJDJID equals
        /// OverlapID. It selects the link and enum-tag columns GetSuperpositionData uses, plus
        /// SJDJID. No rows give null.
        /// </summary>
        public TALDANEX.Entities.GeoIssueEntity.SpecialtySplices GetOverlapsByOwnerID(string OverlapID, string SysID)
        {
            TALDANEX.Entities.GeoIssueEntity.SpecialtySplices Splices = new TALDANEX.Entities.GeoIssueEntity.SpecialtySplices();
            
            MetaClasses mClasses = ServiceEnvironment.Environment.GetMetaClasses(SysID);
            
            FGeneralClass = (GeneralClass)mClasses[SMCN_Overlap];
            OracleConnection cnn = new OracleConnection();
            cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            string SQLselectString = "Select ";
            cnn.Open();
            DataTable DT;
            try
            {
                int ColumnLength = FGeneralClass.classDefs.Count;
                bool[] CustomSigns = new bool[ColumnLength];
                ClassDef[] cdfs = new ClassDef[ColumnLength];
                string cName = string.Empty;
                int j = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctLink || (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctTag && FGeneralClass.classDefs[i].RefClass.ClassType == ClassTypeEnum.ctEnum))
                    {
                        CustomSigns[j] = FGeneralClass.classDefs[i].IsCustom;
                        SQLselectString = SQLselectString + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        cdfs[j] = FGeneralClass.classDefs[i];
                        j++;
                    }
                }
                SQLselectString = SQLselectString.Substring(0, SQLselectString.Length - 1);
                // SJDJID is appended without an alias after the classDef columns.
                SQLselectString = SQLselectString + ",SJDJID  from  " + FGeneralClass.TableName + " where SJDJID=:OverlapID ORDER BY XSSX";

                OracleCommand oraCmd = new OracleCommand();
                oraCmd.Connection = cnn;
                oraCmd.CommandText = SQLselectString;
                oraCmd.Parameters.Add(CreateOraParam("OverlapID", OverlapID));
                OracleDataAdapter oraAdp = new OracleDataAdapter();
                DT = new DataTable();

                oraAdp.SelectCommand = oraCmd;
                oraAdp.SelectCommand.ExecuteNonQuery();
                oraAdp.Fill(DT);
            }
            finally
            {
                cnn.Close();
            }
            foreach (DataRow dr in DT.Rows)
            {
                TALDANEX.Entities.GeoIssueEntity.SpecialtySplice Splice = new TALDANEX.Entities.GeoIssueEntity.SpecialtySplice();
                foreach (DataColumn dc in DT.Columns)
                {
                    // Per cell, columns with no classDef under their result name are skipped and
                    // columns whose referenced class is an enum keep the raw database value.
                    // OWNERID is read as text, and every other column goes through ToAttrValue
                    // with its classDef's AttrType.
                    if (FGeneralClass.classDefs[dc.ColumnName] == null)
                    {
                        continue;
                    }
                    object tmp;
                    if (dc.ColumnName != "OWNERID")
                    {
                        if ((FGeneralClass.classDefs[dc.ColumnName].RefClass != null) && (FGeneralClass.classDefs[dc.ColumnName].RefClass.ClassType == ClassTypeEnum.ctEnum))
                            tmp = dr[dc.ColumnName];
                        else
                            tmp = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], FGeneralClass.classDefs[dc.ColumnName].AttrType);
                    }
                    else
                    {
                        tmp = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], AttrTypeEnum.atText);
                    }
                    Splice.SetAttrByName(dc.ColumnName, tmp);
                    // A non-empty ENTRYLABELID also loads the entry label. Any error while loading
                    // is discarded, and the splice then gets a null label.
                    if (dc.ColumnName == "ENTRYLABELID" && tmp != null && (string)tmp != "")
                    {
                        EntryLabel label = null;
                        try
                        {
                            label = GetEntryLabelByEntryID((string)tmp, SysID);
                        }
                        catch
                        {
                        }

                        Splice.EntryLabel = label;
                    }
                }
                // Stamps each splice with the requested system ID.
                Splice.SetAttrByName("SystemID", SysID);
                Splices.Append(Splice);
            }
            if (Splices.Count == 0)
            {
                return null;
            }
            else
                return Splices;
        }

        /// <summary>
        /// Loads the overlap whose DJID equals OverlapID into a single splice, converting cells as
        /// GetOverlapsByOwnerID does. All returned rows write into the same splice, so a later
        /// row's values overwrite an earlier one's. No rows give null.
        /// </summary>
        public TALDANEX.Entities.GeoIssueEntity.SpecialtySplice GetOverlapsByID(string OverlapID, string SysID)
        {
            TALDANEX.Entities.GeoIssueEntity.SpecialtySplice Splice = null;

            MetaClasses mClasses = GetMetaClassesBySysID(SysID);
            FGeneralClass = (GeneralClass)mClasses[SMCN_Overlap];
            OracleConnection cnn = new OracleConnection();
            cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            string SQLselectString = "Select ";
            cnn.Open();
            DataTable DT;
            try
            {
                int ColumnLength = FGeneralClass.classDefs.Count;
                bool[] CustomSigns = new bool[ColumnLength];
                ClassDef[] cdfs = new ClassDef[ColumnLength];
                string cName = string.Empty;
                int j = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctLink || (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctTag && FGeneralClass.classDefs[i].RefClass.ClassType == ClassTypeEnum.ctEnum))
                    {
                        CustomSigns[j] = FGeneralClass.classDefs[i].IsCustom;
                        SQLselectString = SQLselectString + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        cdfs[j] = FGeneralClass.classDefs[i];
                        j++;
                    }
                }
                SQLselectString = SQLselectString.Substring(0, SQLselectString.Length - 1);
                SQLselectString = SQLselectString + "  from  " + FGeneralClass.TableName + " where DJID = :OverlapID ORDER BY XSSX";

                OracleCommand oraCmd = new OracleCommand();
                oraCmd.Connection = cnn;
                oraCmd.CommandText = SQLselectString;
                oraCmd.Parameters.Add(CreateOraParam("OverlapID", OverlapID));
                OracleDataAdapter oraAdp = new OracleDataAdapter();
                DT = new DataTable();

                oraAdp.SelectCommand = oraCmd;
                oraAdp.SelectCommand.ExecuteNonQuery();
                oraAdp.Fill(DT);          
            }
            finally
            {
                cnn.Close();
            }
            if (DT.Rows.Count <= 0)
            {
                return null;
            }
            Splice = new TALDANEX.Entities.GeoIssueEntity.SpecialtySplice();
            foreach (DataRow dr in DT.Rows)
            {
                foreach (DataColumn dc in DT.Columns)
                {
                    if (FGeneralClass.classDefs[dc.ColumnName] == null)
                    {
                        continue;
                    }
                    object tmp;
                    if (dc.ColumnName != "OWNERID")
                    {
                        if ((FGeneralClass.classDefs[dc.ColumnName].RefClass != null) && (FGeneralClass.classDefs[dc.ColumnName].RefClass.ClassType == ClassTypeEnum.ctEnum))
                            tmp = dr[dc.ColumnName];
                        else
                            tmp = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], FGeneralClass.classDefs[dc.ColumnName].AttrType);
                    }
                    else
                    {
                        tmp = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], AttrTypeEnum.atText);
                    }
                    Splice.SetAttrByName(dc.ColumnName, tmp);
                    if (dc.ColumnName == "ENTRYLABELID" && tmp != null && (string)tmp != "")
                    {
                        EntryLabel label = null;
                        try
                        {
                            label = GetEntryLabelByEntryID((string)tmp, SysID);
                        }
                        catch
                        {
                        }

                        Splice.EntryLabel = label;
                    }
                }
            }
            Splice.SetAttrByName("SystemID", SysID);
            return Splice;
        }

        /// <summary>
        /// Loads the entry label whose BQID equals EntryID, selecting every classDef of the label
        /// class. It uses FGeneralClassEntryLabel rather than FGeneralClass, so callers looping
        /// over FGeneralClass.classDefs are unaffected. An empty ID or no matching row gives null,
        /// and only the first row's values are copied.
        /// </summary>
        public EntryLabel GetEntryLabelByEntryID(string EntryID, string SysID)
        {
            EntryLabel Splice = null;
            string CXBQID = EntryID;
            if (CXBQID != string.Empty)
            {
                Splice = new EntryLabel();
                MetaClasses mClasses = GetMetaClassesBySysID(SysID);
                FGeneralClassEntryLabel = (GeneralClass)mClasses[SMCN_CXBQ];
                OracleConnection cnn = new OracleConnection();
                cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                cnn.Open();
                try
                {
                    string SQLselectString = string.Empty;
                    for (int i = 0; i < FGeneralClassEntryLabel.classDefs.Count; i++)
                    {
                        SQLselectString = SQLselectString + FGeneralClassEntryLabel.classDefs[i].ColumnName + " " + FGeneralClassEntryLabel.classDefs[i].AttrName + ",";
                    }
                    SQLselectString = SQLselectString.Substring(0, SQLselectString.Length - 1);
                    OracleCommand oraCmd = new OracleCommand();
                    oraCmd.Connection = cnn;
                    oraCmd.CommandText = "Select " + SQLselectString + " from " + FGeneralClassEntryLabel.TableName + " where " + SMCN_CXBQID + "=:CXBQID";
                    oraCmd.Parameters.Add(CreateOraParam("CXBQID", CXBQID));
                    OracleDataAdapter oraAdp = new OracleDataAdapter();
                    oraAdp.SelectCommand = oraCmd;
                    oraAdp.SelectCommand.ExecuteNonQuery();
                    DataTable DT = new DataTable();
                    oraAdp.Fill(DT);
                    if (DT.Rows.Count == 0)
                        return null;
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        for (int num = 0; num < DT.Columns.Count; num++)
                        {
                            Splice.SetAttrByName(DT.Columns[num].ColumnName, DT.Rows[0][DT.Columns[num]]);
                        }
                    }
                }
                finally
                {
                    cnn.Close();
                }
            }
            return Splice;
        }

        //用户环境设置表
        public void SaveEnvironmentInfo(string UserName, string EnvironmentInfo)
        {
            // Upserts one user's environment text in ENVIRONMENTINFO on the default database. It
            // counts the user's rows, updates them when any exist and inserts one otherwise. Every
            // exception is swallowed, so the caller learns nothing of a failed save.
            OracleConnection cnn = new OracleConnection();
            cnn.ConnectionString = ServiceEnvironment.Environment.GetDefaultConnectionString();
            cnn.Open();
            try
            {
                OracleCommand Cmd = new OracleCommand();
                Cmd.Connection = cnn;

                Cmd.CommandText = "select count(*) from ENVIRONMENTINFO where UserName = :UserName";
                Cmd.Parameters.Add(CreateOraParam("UserName", UserName));
                OracleDataReader r = Cmd.ExecuteReader();
                r.Read();
                // The count is converted through its string form; zero takes the insert branch.
                int i = int.Parse(r[0].ToString());
                int flag;
                OracleCommand Cmd1;
                if (i > 0)
                {
                    Cmd1 = new OracleCommand();
                    Cmd1.Connection = cnn;
                    Cmd1.CommandText = "UPDATE ENVIRONMENTINFO set ENVIRONMENTINFO = :EnvironmentInfo where UserName = :UserName";
                    Cmd1.Parameters.Add(CreateOraParam("EnvironmentInfo", EnvironmentInfo));
                    Cmd1.Parameters.Add(CreateOraParam("UserName", UserName));
                    Cmd1.ExecuteNonQuery();
                }
                else
                {
                    OracleCommand Cmd2 = new OracleCommand();
                    Cmd2.Connection = cnn;
                    Cmd2.CommandText = "INSERT INTO environmentinfo (username,environmentinfo)values(:UserName,:EnvironmentInfo)";
                    Cmd2.Parameters.Add(CreateOraParam("UserName", UserName));
                    Cmd2.Parameters.Add(CreateOraParam("EnvironmentInfo", EnvironmentInfo));
                    flag = Cmd2.ExecuteNonQuery();
                }
            }
            catch
            {
            }
            finally
            {
                cnn.Close();
            }
        }

        /// <summary>
        /// Returns ENVIRONMENTINFO from the user's first row on the default database, or null when
        /// there is none; the return inside the while loop means at most one row is read.
        /// </summary>
        public string LoadEnvironmentInfo(string UserName)
        {
            OracleConnection cnn = new OracleConnection();
            cnn.ConnectionString = ServiceEnvironment.Environment.GetDefaultConnectionString();
            cnn.Open();
            try
            {
                OracleCommand Cmd = new OracleCommand();
                Cmd.Connection = cnn;
                Cmd.CommandText = "select * from ENVIRONMENTINFO where USERNAME = :UserName";
                Cmd.Parameters.Add(CreateOraParam("UserName", UserName));
                OracleDataReader r = Cmd.ExecuteReader();
                while (r.Read())
                {
                    return r["ENVIRONMENTINFO"].ToString();
                }
            }
            finally
            {
                cnn.Close();
            }
            return null;
        }

        /// <summary>
        /// Builds a tooltip from two queries on one open connection. The header comes from SysID's
        /// SMCN_TSXX class by GJTSID, taking OBJECTID and TITLE, with the last row winning. The
        /// entries come from the SMCN_TSXXX class of the default meta classes, each taking OWNERID
        /// as its ObjectID plus ATTRNAME and PREFIX. It returns null if either query finds nothing
        /// or a query step throws, closing the connection before each return.
        /// </summary>
        public ToolTip GetToolTipInfo(string ToolTipID, string SysID)
        {
            MetaClasses mClasses = GetMetaClassesBySysID(SysID);
            FGeneralClass = (GeneralClass)mClasses[SMCN_TSXX];
            OracleConnection cnn = new OracleConnection();
            cnn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            cnn.Open();
            ToolTip ToolTip = null;
            try
            {
                int ColumnLength = FGeneralClass.classDefs.Count;
                bool[] CustomSigns = new bool[ColumnLength];
                ClassDef[] cdfs = new ClassDef[ColumnLength];
                string cName = string.Empty;
                int j = 0;
                string SQLselectString = "Select ";
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctLink || (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctTag && FGeneralClass.classDefs[i].RefClass.ClassType == ClassTypeEnum.ctEnum))
                    {
                        CustomSigns[j] = FGeneralClass.classDefs[i].IsCustom;
                        SQLselectString = SQLselectString + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        cdfs[j] = FGeneralClass.classDefs[i];
                        j++;
                    }
                }
                SQLselectString = SQLselectString.Substring(0, SQLselectString.Length - 1);
                SQLselectString = SQLselectString + " from " + FGeneralClass.TableName + " where GJTSID = :ToolTipID";

                OracleCommand oraCmd = new OracleCommand();
                oraCmd.Connection = cnn;
                oraCmd.CommandText = SQLselectString;
                oraCmd.Parameters.Add(CreateOraParam("ToolTipID", ToolTipID));
                OracleDataAdapter oraAdp = new OracleDataAdapter();
                DataTable DT = new DataTable();
                oraAdp.SelectCommand = oraCmd;
                oraAdp.SelectCommand.ExecuteNonQuery();
                oraAdp.Fill(DT);

                if (DT.Rows.Count == 0)
                {
                    cnn.Close();
                    return null;
                }

                ToolTip = new ToolTip();
                foreach (DataRow dr in DT.Rows)
                {
                    foreach (DataColumn dc in DT.Columns)
                    {
                        if (dc.ColumnName == "OBJECTID")
                        {
                            ToolTip.ObjectID = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], AttrTypeEnum.atText).ToString();
                        }
                        if (dc.ColumnName == "TITLE")
                        {
                            ToolTip.Title = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], AttrTypeEnum.atText).ToString();
                        }
                    }
                }
            }
            catch
            {
                cnn.Close();
                return null;
            }

            // Reads the DataMetaClasses property, not mClasses, so the entry class comes from the
            // default meta classes rather than from SysID's.
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_TSXXX];
            try
            {
                int ColumnLength = FGeneralClass.classDefs.Count;
                bool[] CustomSigns = new bool[ColumnLength];
                ClassDef[] cdfs = new ClassDef[ColumnLength];
                string cName = string.Empty;
                int j = 0;
                string SQLselectString = "Select ";
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctLink || (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.ctTag && FGeneralClass.classDefs[i].RefClass.ClassType == ClassTypeEnum.ctEnum))
                    {
                        CustomSigns[j] = FGeneralClass.classDefs[i].IsCustom;
                        SQLselectString = SQLselectString + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        cdfs[j] = FGeneralClass.classDefs[i];
                        j++;
                    }
                }
                SQLselectString = SQLselectString.Substring(0, SQLselectString.Length - 1);
                SQLselectString = SQLselectString + " from " + FGeneralClass.TableName + " where GJTSID = :ToolTipID";

                OracleCommand oraCmd = new OracleCommand();
                oraCmd.Connection = cnn;
                oraCmd.CommandText = SQLselectString;
                oraCmd.Parameters.Add(CreateOraParam("ToolTipID", ToolTipID));
                OracleDataAdapter oraAdp = new OracleDataAdapter();
                DataTable DT = new DataTable();
                oraAdp.SelectCommand = oraCmd;
                oraAdp.SelectCommand.ExecuteNonQuery();
                oraAdp.Fill(DT);

                if (DT.Rows.Count == 0)
                {
                    cnn.Close();
                    return null;
                }

                foreach (DataRow dr in DT.Rows)
                {
                    ToolTipEntry ToolTipEntry = new ToolTipEntry();
                    foreach (DataColumn dc in DT.Columns)
                    {
                        if (dc.ColumnName == "OWNERID")
                        {
                            object attrValue = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], AttrTypeEnum.atText);
                            ToolTipEntry.ObjectID = attrValue.ToString();
                        }
                        if (dc.ColumnName == "ATTRNAME")
                        {
                            string attrValue = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], AttrTypeEnum.atText).ToString();
                            ToolTipEntry.SetAttrByName("ATTRNAME", attrValue);
                        }
                        if (dc.ColumnName == "PREFIX")
                        {
                            string attrValue = TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], AttrTypeEnum.atText).ToString();
                            ToolTipEntry.SetAttrByName("PREFIX", attrValue);
                        }
                    }
                    ToolTip.ToolTipEntries.Append(ToolTipEntry);
                }
                cnn.Close();
                return ToolTip;
            }
            catch
            {
                cnn.Close();
                return null;
            }
        }

        /// <summary>
        /// 在系统数据库上执行SQL查询
        /// </summary>
        public DataTable ExcuteSQL(string sql, string SystemID)
        {
            // Runs the given SQL text as is on SystemID's database; Fill opens the closed
            // connection and closes it again when done.
            OracleConnection cnn = new OracleConnection(ServiceEnvironment.Environment.GetConnectionString(SystemID));
            OracleDataAdapter oraAdp = new OracleDataAdapter(new OracleCommand(sql, cnn));
            DataTable DT = new DataTable();
            oraAdp.Fill(DT);
            return DT;
        }

        /// <summary>
        /// 要素信息，以表的形式返回（一行，每个字段一列）
        /// </summary>
        public DataTable GetFeatureInfo(TALDANEX.Entities.FeatureEntity.Feature Value, string SystemID, string empt)
        {
            // Parses the XML from the string overload into a one-row table with one string column
            // per element. An empty string gives a table with no columns or rows, and two elements
            // with the same name make Columns.Add throw.
            DataTable DT = new DataTable();
            string str = GetFeatureInfo(Value, SystemID);
            if (str == string.Empty)
                return DT;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(str);
            DataRow dr = DT.NewRow();
            foreach (XmlNode xmlNode in xmlDoc.DocumentElement.ChildNodes)
            {
                DT.Columns.Add(xmlNode.Name);
                dr[xmlNode.Name] = xmlNode.InnerText;
            }
            DT.Rows.Add(dr);
            return DT;
        }

        /// <summary>
        /// 自动关联的右键菜单项：返回功能查询的URL
        /// </summary>
        public object GetAutiomaticRealatedContextMenu(TALDANEX.Entities.FeatureEntity.Feature Value, string FunID, string SessionID, string UserName, string Password, string WLDZ, string SystemID, string csid, int cstype, string picOPtype)
        {
            // picOPtype is not passed on; the result is MakeURL's string.
            return MakeURL(Value, FunID, SessionID, UserName, Password, WLDZ, SystemID, csid, cstype);
        }

        /// <summary>
        /// 要素的工具提示
        /// </summary>
        public string GetFeatureToolTip(TALDANEX.Entities.FeatureEntity.Feature feature, string sysid)
        {
            return PickInfoTooltip(feature, sysid);
        }

        /// <summary>
        /// 系统的全部功能查询（树形）
        /// </summary>
        public TALDANEX.Entities.GeoIssueEntity.FunQueries GetFunQueriesBySysID(string SysID)
        {
            // Reads every row of the function query class's table for SysID, converting each cell
            // with the AttrType of the classDef found under the result column's name. It then
            // links the rows into root trees with FunQueryRelative. A class with no classDefs
            // makes Substring throw.
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SysID)[SMCN_FunQuery];
            string SQLselectString = string.Empty;
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                SQLselectString = SQLselectString + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
            }
            DataTable DT = ExcuteSQL("select " + SQLselectString.Substring(0, SQLselectString.Length - 1) + " from " + FGeneralClass.TableName, SysID);
            TALDANEX.Entities.GeoIssueEntity.FunQueries funQueries = new TALDANEX.Entities.GeoIssueEntity.FunQueries();
            foreach (DataRow dr in DT.Rows)
            {
                TALDANEX.Entities.GeoIssueEntity.FunQuery funQuery = new TALDANEX.Entities.GeoIssueEntity.FunQuery();
                foreach (DataColumn dc in DT.Columns)
                {
                    funQuery.SetAttrByName(dc.ColumnName, TALDANEX.Entities.BaseEntityClass.VarDataReader.ToAttrValue(dr[dc.ColumnName], FGeneralClass.classDefs[dc.ColumnName].AttrType));
                }
                funQueries.Append(funQuery);
            }
            return FunQueryRelative(funQueries);
        }

        /// <summary>
        /// 保存功能项（功能查询及其图片、资料）到系统数据库
        /// </summary>
        public bool AddFunObjToSys(TALDANEX.Entities.GeoIssueEntity.FunQuery FunQuery, string SystemID, string TYMC, string WJBH, string GXDWMC, string CFLJ, byte[] CFDZ, string CFBM, string CFSJ, string YHM, string LRYY)
        {
            // Saves a function query with two inserts: the query row, with its serialized form in
            // DATA, into the function query class's table, and its picture and document row into
            // yygl_gn01. The two run as separate ExecuteSql calls, and the result reports only
            // whether the second inserted a row.
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_FunQuery];
            MemoryStream ms = new MemoryStream();
            // ToArray below copies exactly the written bytes, not the whole internal buffer that
            // GetBuffer returns.
            FunQuery.SaveToStream(ms);
            new MapServer().ExecuteSql(SystemID, "insert into " + FGeneralClass.TableName + " (CXID,CLASS_ID,FUNTITLE,OWNERID,DATA) values (:CXID,:CLASS_ID,:FUNTITLE,:OWNERID,:DATA)",
                new string[] { "CXID", "CLASS_ID", "FUNTITLE", "OWNERID", "DATA" },
                new object[] { FunQuery.ObjectID, FunQuery.ParamFeatureClassID, FunQuery.FunTitle, FunQuery.OwnerID, ms.ToArray() });
            return new MapServer().ExecuteSql(SystemID, "insert into yygl_gn01 (CXID,TYMC,WJBH,GXDWMC,CFLJ,CFDZ,CFBM,CFSJ,YHM,LRYY) values (:CXID,:TYMC,:WJBH,:GXDWMC,:CFLJ,:CFDZ,:CFBM,:CFSJ,:YHM,:LRYY)",
                new string[] { "CXID", "TYMC", "WJBH", "GXDWMC", "CFLJ", "CFDZ", "CFBM", "CFSJ", "YHM", "LRYY" },
                new object[] { FunQuery.ObjectID, TYMC, WJBH, GXDWMC, CFLJ, CFDZ, CFBM, CFSJ, YHM, LRYY }) > 0;
        }

        /// <summary>
        /// 更新系统数据库中的功能项
        /// </summary>
        public bool UpdateFunObjAtSys(TALDANEX.Entities.GeoIssueEntity.FunQuery FunQuery, string SystemID, string TYMC, string WJBH, string GXDWMC, string CFLJ, byte[] CFDZ, string CFBM, string CFSJ, string YHM, string LRYY)
        {
            // Returns false without touching yygl_gn01 when no function query row has this CXID.
            // Otherwise it updates the matching yygl_gn01 row and returns true, however many rows
            // that second update affected.
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_FunQuery];
            MemoryStream ms = new MemoryStream();
            FunQuery.SaveToStream(ms);
            if (new MapServer().ExecuteSql(SystemID, "update " + FGeneralClass.TableName + " set CLASS_ID = :CLASS_ID, FUNTITLE = :FUNTITLE, OWNERID = :OWNERID, DATA = :DATA where CXID = :CXID",
                new string[] { "CXID", "CLASS_ID", "FUNTITLE", "OWNERID", "DATA" },
                new object[] { FunQuery.ObjectID, FunQuery.ParamFeatureClassID, FunQuery.FunTitle, FunQuery.OwnerID, ms.ToArray() }) == 0)
                return false;
            new MapServer().ExecuteSql(SystemID, "update yygl_gn01 set TYMC = :TYMC, WJBH = :WJBH, GXDWMC = :GXDWMC, CFLJ = :CFLJ, CFDZ = :CFDZ, CFBM = :CFBM, CFSJ = :CFSJ, YHM = :YHM, LRYY = :LRYY where CXID = :CXID",
                new string[] { "CXID", "TYMC", "WJBH", "GXDWMC", "CFLJ", "CFDZ", "CFBM", "CFSJ", "YHM", "LRYY" },
                new object[] { FunQuery.ObjectID, TYMC, WJBH, GXDWMC, CFLJ, CFDZ, CFBM, CFSJ, YHM, LRYY });
            return true;
        }

        /// <summary>
        /// 删除特征类的功能项，IsDeletePicAndSoc为true时同时删除其图片和资料
        /// </summary>
        public bool DelectFunObjAtSys(string SystemID, string FunQueryID, string FeatureClassID, bool IsDeletePicAndSoc, string TYMC)
        {
            // Deletes the function query row matching both CXID and CLASS_ID. When
            // IsDeletePicAndSoc is true, it also deletes the yygl_gn01 rows with that CXID and
            // TYMC; the result reports only the first delete.
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_FunQuery];
            int count = new MapServer().ExecuteSql(SystemID, "Delete from " + FGeneralClass.TableName + " where CXID = :CXID and CLASS_ID = :CLASS_ID",
                new string[] { "CXID", "CLASS_ID" }, new object[] { FunQueryID, FeatureClassID });
            if (IsDeletePicAndSoc)
            {
                new MapServer().ExecuteSql(SystemID, "Delete from yygl_gn01 where CXID = :CXID and TYMC = :TYMC", new string[] { "CXID", "TYMC" }, new object[] { FunQueryID, TYMC });
            }
            return count > 0;
        }

        public object[] SpecialtyStat(TALDANEX.Entities.FeatureEntity.Feature feature, TALDANEX.Entities.GeoIssueEntity.SpecialtyStat SpecialtyStat, string CoordSystemData, string SystemID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SaveAreaAndContainsInfo(string ProjectName, string AreaName, TALDANEX.Types.PointD[] AreaGeometry, DataTable ContionsFeatures, string sjkID, string SystemID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
