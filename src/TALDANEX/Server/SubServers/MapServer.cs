using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.IO;
using System.Runtime.InteropServices;

using TALDANEX.Types;
using TALDANEX.Server.Service;

using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.SymbolEntity;
using TALDANEX.Entities.BaseEntityClass;
using CSPointConstants = TALDANEX.Entities.Geometries.CSPointConstants;

namespace TALDANEX.Server.SubServers
{
    // TALDANEX.Map (the map view namespaces) hides the entity Map from TALDANEX.* code
    using Map = TALDANEX.Entities.MapEntities.Map;
    /// <summary>
    /// 地图服务器类。
    /// </summary>
    public class MapServer : SubServer, IMapServer
	{
        /// <summary>
        /// 矢量层项中文名
        /// </summary>
        private const string SMCN_SheetEntry = "矢量层项";
        /// <summary>
        /// 光栅层项集合中文名
        /// </summary>
        private const string SMCN_RasterEntries = "光栅层项集合";
        /// <summary>
        /// 光栅层项中文名
        /// </summary>
        private const string SMCN_RasterEntry = "光栅层项";
        /// <summary>
        /// 矢量层中文名
        /// </summary>
        private const string SMCN_SpatialSheet = "矢量层";
        /// <summary>
        /// 栅格层中文名
        /// </summary>
        private const string SMCN_RasterSheet = "光栅层";
        /// <summary>
        /// 图中文名
        /// </summary>
        private const string SMCN_MAP = "图";
        /// <summary>
        /// 图集中文名
        /// </summary>
        private const string SMCN_MAP2 = "图集";
        /// <summary>
        /// 图册中文名
        /// </summary>
        private const string SMCN_MAPC = "图册";
        /// <summary>
        /// 图层ID
        /// </summary>
        private const string SMCN_SLCID = "SLCID";
        /// <summary>
        /// 光栅层ID
        /// </summary>
        private const string SMCN_GSCID = "GSCID";
        /// <summary>
        /// 层项ID
        /// </summary>
        private const string SMCN_SLCXID = "SLCXID";
        /// <summary>
        /// 层项标签ID
        /// </summary>
        private const string SMCN_CXBQID = "BQID";
        /// <summary>
        /// 图标识ID
        /// </summary>
        private const string SMCN_MAPID = "sjzz_t00.TID";
        /// <summary>
        /// 成图规则组
        /// </summary>
        private const string SMCN_MapRuleGroup = "成图规则组";
        /// <summary>
        /// 层项ID
        /// </summary>
        private const string SMCN_CXID = "CTGZZID";
        /// <summary>
        /// 层项标签 
        /// </summary>
        private const string SMCN_CXBQ = "层项标签";
        /// <summary>
        /// 图册ID
        /// </summary>
        private const string SMCN_MAPCATALOGID = "sjzz_t00.TCID";

        /// <summary>
        /// Metadata class the current method works on. Every public method assigns it before
        /// building SQL text, and methods that call others (GetSheetEntryBySheetEntryID,
        /// GetMapCatalog, GetMapFullByMapID, GetMapTreeInfo) have it overwritten by the callee, so
        /// after any such call the field holds the callee's class, not the caller's.
        /// ConnectionDataBase reads its dBSource, which is why each Add, Update and Delete method
        /// sets it before asking for a connection string. Being an instance field, it is one value
        /// shared by all calls made on the same MapServer instance.
        /// </summary>
        private GeneralClass FGeneralClass;


        /// <summary>
        /// Declares a native entry point in OleVariantUtils.dll that takes a data pointer, a size
        /// and a flag and returns a pointer; with no marshalling attributes, the bool travels as a
        /// four-byte Win32 BOOL and the IntPtr values pass through unchanged.
        /// </summary>
        [DllImport("OleVariantUtils.dll", EntryPoint = "LoadOleVariantByArray")]
        public static extern IntPtr LoadOleVariantByArray(IntPtr Data, int size, bool CheckFlag);

        /// <summary>
        /// 元数据
        /// </summary>
        private TALDANEX.Entities.DataClass.MetaClasses DataMetaClasses
        {
            // Metadata of the environment's default system, fetched with no system ID. The Add,
            // Update and Delete methods and GetMapCatalogTree resolve class names through this
            // property, while the read methods go through GetMetaClassesBySysID, so the two groups
            // look names up in metadata chosen in different ways.
            get { return TALDANEX.Server.Service.ServiceEnvironment.Environment.GetMetaClasses(); }
        }

        /// <summary>
        /// Metadata for one system ID. Callers index it with the SMCN_ class names and cast the
        /// entry to GeneralClass, so each name used must resolve to a GeneralClass in that system's
        /// metadata.
        /// </summary>
        private TALDANEX.Entities.DataClass.MetaClasses GetMetaClassesBySysID(string SysID)
        {
            return TALDANEX.Server.Service.ServiceEnvironment.Environment.GetMetaClasses(SysID);
        }

        /// <summary>
        /// 连接数据库
        /// </summary>
        /// <returns></returns>
        public string ConnectionDataBase()
        {
            //连接数据库
            OracleConnectionStringBuilder oraConnectionStr = new OracleConnectionStringBuilder();
            // Pooling lets the repeated Open and Close pairs in the write methods reuse physical
            // connections. DataSource, user and password all come from the dBSource of the class
            // FGeneralClass currently holds, so callers must set FGeneralClass first; while it is
            // still null this line throws NullReferenceException. The read methods take
            // ServiceEnvironment.GetConnectionString(SysID) instead, so reads and writes can reach
            // different databases when those two sources differ.
            oraConnectionStr.Pooling = true;
            oraConnectionStr.DataSource = FGeneralClass.dBSource.dBSource;
            oraConnectionStr.UserID = FGeneralClass.dBSource.UserName;
            oraConnectionStr.Password = FGeneralClass.dBSource.UserPWD;
            return oraConnectionStr.ConnectionString;
        }

        /// <summary>
        /// 创建Oracle参数
        /// </summary>
        /// <param name="ParamName"></param>
        /// <param name="ParamValue"></param>
        /// <returns></returns>
        private OracleParameter CreateOraParam(string ParamName, Object ParamValue)
        {
            // Parameter names are given without the colon that marks them in SQL text, so
            // CreateOraParam("SLCXID", id) supplies the value for :SLCXID. No OracleType is set,
            // so the provider infers the database type from the value it receives.
            OracleParameter parameter = new OracleParameter();
            parameter.ParameterName = ParamName;
            if (ParamValue != null)
            {
                parameter.Value = ParamValue;
            }
            else
            {
                // A null value becomes DBNull, so the bind sends SQL NULL. In a WHERE equality
                // that comparison is never true, so a null key passed to any of the lookups here
                // matches no row.
                parameter.Value = System.DBNull.Value;
            }
            return parameter;
        }

        /// <summary>
        /// 获取地图服务内容
        /// </summary>
        /// <returns></returns>
        private DataTable GetMapServerInfo(string SysID)
        {
            // Loads every row of the map class's table with select * and no filter, so the
            // DataTable carries raw column names, not attribute aliases; GetMapTreeInfo and the
            // DataTable overload of GetMapFullByMapID therefore read TID and TCID by column name.
            // It leaves FGeneralClass set to the map class, overwriting whatever the caller had
            // set.
            MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
            FGeneralClass = (GeneralClass)metaClasses[SMCN_MAP];
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            string sqlText = "select ";

            oraConnection.Open();
            sqlText += "*" + " " + " from  " + FGeneralClass.TableName;
            OracleCommand oraCommand = new OracleCommand();
            oraCommand.Connection = oraConnection;
            oraCommand.CommandText = sqlText;
            OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oraDataAdapter.SelectCommand = oraCommand;
            // ExecuteNonQuery runs the select without reading any rows; Fill then executes the
            // same command again and is what actually loads dt. The same pair appears in every
            // read method below.
            oraDataAdapter.SelectCommand.ExecuteNonQuery();
            oraDataAdapter.Fill(dt);
            oraConnection.Close();

            return dt;
        }
        /// <summary>
        /// 根据层项ID获取标签ID
        /// </summary>
        /// <returns></returns>
        private string GetEntryLabelIDByEntryID(string EntryID, string SysID)
        {
            // Returns the ENTRYLABELID of the sheet entry row whose SLCXID equals EntryID. It
            // gives string.Empty when EntryID is empty or no row matches, and
            // GetEntryLabelByEntryID treats that empty result as "no label".
            string EntryLabelID = string.Empty;

            if (EntryID != string.Empty)
            {
                //设置层项类

                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_SheetEntry];
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                oraConnection.Open();
                string Columns = string.Empty;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                    {
                        // Each selected column is aliased to its attribute name, so a column C1
                        // with attribute ENTRYLABELID contributes "C1 ENTRYLABELID,". The result
                        // column is found below by that alias, so a class with no attribute named
                        // ENTRYLABELID leaves the result empty.
                        Columns = Columns +FGeneralClass.classDefs[i].ColumnName+" "+FGeneralClass.classDefs[i].AttrName + "," ;
                    }
                }

                // Drops the trailing comma. If no ClassDef is Normal, Columns is empty and
                // Substring(0, -1) throws ArgumentOutOfRangeException.
                Columns = Columns.Substring(0, Columns.Length - 1);
                OracleCommand oraCommand = new OracleCommand();
                oraCommand.Connection = oraConnection;
                // The entry ID is bound as :SLCXID instead of being written into the text, and
                // SMCN_SLCXID supplies the matching parameter name.
                oraCommand.CommandText = "Select " + Columns + " from " + FGeneralClass.TableName + " where SLCXID=:SLCXID";
                oraCommand.Parameters.Add(CreateOraParam(SMCN_SLCXID, EntryID));
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                DataTable dtValue = new DataTable();
                oraDataAdapter.Fill(dtValue);
                if (dtValue.Rows.Count == 0)
                    return EntryLabelID;

                // The name comparison is ordinal and case-sensitive, which matches the upper-case
                // name Oracle reports for an unquoted alias. When several rows match, each pass
                // overwrites EntryLabelID, so the last row's value is kept.
                foreach (DataRow drValue in dtValue.Rows)
                {
                    foreach (DataColumn clmnValue in dtValue.Columns)
                    {
                        if (clmnValue.ColumnName == "ENTRYLABELID")
                        {
                            EntryLabelID = drValue[clmnValue.ColumnName].ToString();
                        }
                    }
                }

                oraConnection.Close();
            }
            return EntryLabelID;
        }

        /// <summary>
        /// 根据系统标识获取所有图标识ID
        /// </summary>
        /// <param name="SystemID">主键</param>
        /// <returns></returns>
        public string[] GetAllMapIDBySystemID(string SystemID)
        {
            //设置图类

            MetaClasses metaClasses = GetMetaClassesBySysID(SystemID);
            // Returns the objectid of every row in the map class's table, as strings, in whatever
            // order the query yields them, since there is no ORDER BY. An empty table gives an
            // empty array.
            FGeneralClass = (GeneralClass)metaClasses[SMCN_MAP];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
            oraConnection.Open();
            string strSql = "Select ";
            string strTableNames = string.Empty;
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                {
                    strSql = strSql + FGeneralClass.classDefs[i].ColumnName + "  " + FGeneralClass.classDefs[i].AttrName + ",";
                }
            }

            // strSql starts with "Select ", so trimming the last character removes the comma after
            // the final column alias.
            strSql = strSql.Substring(0, strSql.Length - 1);
            strSql = strSql + "  from  " + FGeneralClass.TableName;

            //查询
            OracleCommand oraCommand = new OracleCommand();
            oraCommand.Connection = oraConnection;
            oraCommand.CommandText = strSql;
            OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oraDataAdapter.SelectCommand = oraCommand;
            oraDataAdapter.SelectCommand.ExecuteNonQuery();
            oraDataAdapter.Fill(dt);
            oraConnection.Close();

            string[] tmpMapIDList = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // DataRow lookup by name ignores case when only one column matches, so "objectid"
                // finds a column aliased OBJECTID. The map class needs a Normal attribute with
                // that name, or the lookup throws ArgumentException.
                tmpMapIDList[i] = dt.Rows[i]["objectid"].ToString();
            }

            return tmpMapIDList;
        }

        /// <summary>
        /// 根据层项ID获取层项标签
        /// </summary>
        /// <param name="EntryID">层项ID</param>
        /// <returns></returns>
        public EntryLabel GetEntryLabelByEntryID(string EntryID, string SysID)
        {
            // Runs two lookups: the first resolves the entry's label ID, the second reads that
            // label's row. It returns null when the entry has no label ID or the label row is
            // missing; otherwise it returns a new EntryLabel filled from the label row.
            string EntryLabelID = GetEntryLabelIDByEntryID(EntryID, SysID);
            EntryLabel tmpEntryLabel = null;
             if (EntryLabelID != string.Empty)
            {
                //层项标签
               tmpEntryLabel = new EntryLabel();
                //设置层项类
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_CXBQ];
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                oraConnection.Open();
                try
                {
                    string Columns = string.Empty;
                    for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                    {
                        // STATICLABEL is left out here and loaded only by
                        // GetStaticLabelByEntryLabel, so a caller that needs it passes the label
                        // returned here to that method. Unlike the other readers, this list does
                        // not filter on RefClassType, so every other ClassDef becomes a column.
                        if (FGeneralClass.classDefs[i].AttrName == "STATICLABEL")
                        {
                            continue;
                        }
                        Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                    }

                    Columns = Columns.Substring(0, Columns.Length - 1);
                    OracleCommand oraCommand = new OracleCommand();
                    oraCommand.Connection = oraConnection;
                    oraCommand.CommandText = "Select " + Columns + " from " + FGeneralClass.TableName + " where BQID=:BQID";
                    oraCommand.Parameters.Add(CreateOraParam(SMCN_CXBQID, EntryLabelID));
                    OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                    oraDataAdapter.SelectCommand = oraCommand;
                    oraDataAdapter.SelectCommand.ExecuteNonQuery();
                    DataTable dtValue = new DataTable();
                    oraDataAdapter.Fill(dtValue);
                    // Returning inside the try still runs the finally block, so the connection is
                    // closed on this path too.
                    if (dtValue.Rows.Count == 0)
                        return null;
                    //逐行逐列赋值


                    for (int i = 0; i < dtValue.Rows.Count; i++)
                    {
                        // Every pass reads Rows[0], so the label ends up with the first row's
                        // values whatever the row count. Values go in as the provider returns
                        // them, without VarDataReader conversion.
                        for (int j = 0; j < dtValue.Columns.Count; j++)
                        {
                            tmpEntryLabel.SetAttrByName(dtValue.Columns[j].ColumnName, dtValue.Rows[0][dtValue.Columns[j]]);
                        }
                    }
                }
                finally
                {
                    oraConnection.Close();
                }

            }
            return tmpEntryLabel;
        }
        /// <summary>
        /// 根据层项标签GetStaticLabel
        /// </summary>
        /// <param name="entryLabel"></param>
        /// <returns></returns>
        public void GetStaticLabelByEntryLabel(ref EntryLabel entryLabel,string SysID)
        {
            // Adds STATICLABEL to an existing label in place, keyed by its ObjectID as BQID. A
            // null label, a null ObjectID or a missing row leaves the label unchanged.
            if (entryLabel == null)
            {
                return;
            }
            //设置层项类
            MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
            FGeneralClass = (GeneralClass)metaClasses[SMCN_CXBQ];

            if (entryLabel.ObjectID != null)
            {
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                oraConnection.Open();
                try
                {
                    string Columns = string.Empty;
                    // Only the STATICLABEL ClassDef is selected. If the class has none, Columns
                    // stays empty and the Substring below throws, and the finally block still
                    // closes the connection.
                    for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                    {
                        if (FGeneralClass.classDefs[i].AttrName=="STATICLABEL")
                        {
                            Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        }
                    }

                    Columns = Columns.Substring(0, Columns.Length - 1);
                    OracleCommand oraCommand = new OracleCommand();
                    oraCommand.Connection = oraConnection;
                    oraCommand.CommandText = "Select " + Columns + " from " + FGeneralClass.TableName + " where BQID=:BQID";
                    oraCommand.Parameters.Add(CreateOraParam(SMCN_CXBQID, entryLabel.ObjectID));
                    OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                    oraDataAdapter.SelectCommand = oraCommand;
                    oraDataAdapter.SelectCommand.ExecuteNonQuery();
                    DataTable dtValue = new DataTable();
                    oraDataAdapter.Fill(dtValue);
                    if (dtValue.Rows.Count == 0)
                        return;
                    //逐行逐列赋值
                    for (int i = 0; i < dtValue.Rows.Count; i++)
                    {
                        for (int j = 0; j < dtValue.Columns.Count; j++)
                        {
                            // As in GetEntryLabelByEntryID, Rows[0] is read on every pass, so the
                            // static label comes from the first matching row.
                            entryLabel.SetAttrByName(dtValue.Columns[j].ColumnName, dtValue.Rows[0][dtValue.Columns[j]]);
                        }
                    }

                }
                finally
                {
                    oraConnection.Close();
                }

            }
        }
        /// <summary>
        /// 根据层ID获取矢量层项
        /// </summary>
        /// <param name="ASheetID">层ID</param>
        /// <returns></returns>
        public SheetEntries GetVectorEntriesBySheetID(string ASheetID, string SysID)
        {
            // Returns null both for an empty sheet ID and for a sheet with no entry rows, while
            // GetRasterEntriesBySheetID returns an empty collection in those cases;
            // GetMapFullByMapID checks for null only on the vector side. A null ASheetID passes
            // the test, is bound as DBNull, matches no row, and so also yields null.
            SheetEntries vectorEntries = new SheetEntries();
            if (ASheetID != "")
            {

                //设置矢量层项类             
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_SheetEntry];
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                string Columns = string.Empty;
                int iCamercClassDef = FGeneralClass.classDefs.Count;
                // bCamercClassDef and CamercClassDef are filled at the position of each selected
                // column, not of each ClassDef, so slot k describes the k-th column of dt, and
                // slots past the last selected column stay false or null. For example, ClassDefs
                // [A Normal custom, B Association, C Normal] give the columns A and C,
                // bCamercClassDef = [true, false, false] and CamercClassDef = [A, C, null].
                bool[] bCamercClassDef = new bool[iCamercClassDef];
                ClassDef[] CamercClassDef = new ClassDef[iCamercClassDef];
                oraConnection.Open();
                int index = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                    {
                        bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                        Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " +
                                            FGeneralClass.classDefs[i].AttrName + ",";
                        CamercClassDef[index] = FGeneralClass.classDefs[i];
                        index++;
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);
                OracleCommand oraCommand = new OracleCommand();
                oraCommand.CommandText = "select " + Columns + " from " + FGeneralClass.TableName +
                                         " where SLCID=:Name";
                oraCommand.Parameters.Add(CreateOraParam("Name", ASheetID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                // Collects the aliases of the custom columns in column order. Every entry built
                // below receives this same array through SetPropertyNames before any of its
                // attributes is set.
                List<string> mylist = new List<string>();
                vectorEntries = new SheetEntries();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (bCamercClassDef[i])
                    {
                        mylist.Add(dt.Columns[i].ToString());
                    }
                }
                string[] tempName = new string[mylist.Count];
                mylist.CopyTo(tempName);
                mylist.Clear();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    if (dt.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            int intCountColumns = 0;
                            int pProperty = 0;
                            SheetEntry tmpVectorEntry = new SheetEntry();

                            tmpVectorEntry.CustomProperties.SetPropertyNames(tempName);

                            foreach (DataColumn dc in dt.Columns)
                            {
                                // intCountColumns walks dt.Columns in step with CamercClassDef, so
                                // each value is converted with the AttrType of the ClassDef that
                                // produced that column. This alignment holds because Fill creates
                                // the columns in select-list order.
                                object attrValue = VarDataReader.ToAttrValue(dr[dc.ColumnName], CamercClassDef[intCountColumns].AttrType);
                                tmpVectorEntry.SetAttrByName(dc.ColumnName, attrValue);
                                intCountColumns = intCountColumns + 1;
                                pProperty = pProperty + 1;
                            }

                            vectorEntries.Append(tmpVectorEntry);
                        }
                    }
                }
            }
            else
            {
                return null;
            }
            return vectorEntries;
        }
        /// <summary>
        /// 根据层ID获取栅格层项
        /// </summary>
        /// <param name="ASheetID">层ID</param>
        /// <returns></returns>
        public RasterEntries GetRasterEntriesBySheetID(string ASheetID, string SysID)
        {
            // Follows the same steps as GetVectorEntriesBySheetID, but over the raster entry class
            // and filtered on GSCID. It returns an empty RasterEntries instead of null for an
            // empty ID or no rows, and GetMapFullByMapID depends on that when it reads
            // tmpEntries.Count without a null check.
            RasterEntries tmpVectorEntries = new RasterEntries();
            if (ASheetID != "")
            {
                //设置栅格层项类
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_RasterEntry];
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                string Columns = string.Empty;
                int iCamercClassDefCount = FGeneralClass.classDefs.Count;
                bool[] bCamercClassDef = new bool[iCamercClassDefCount];
                ClassDef[] CamercClassDef = new ClassDef[iCamercClassDefCount];
                oraConnection.Open();
                int index = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                    {
                        bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                        Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " +
                                            FGeneralClass.classDefs[i].AttrName + ",";
                        CamercClassDef[index] = FGeneralClass.classDefs[i];
                        index++;
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);
                OracleCommand oraCommand = new OracleCommand();
                oraCommand.CommandText = "select " + Columns + " from " + FGeneralClass.TableName +
                                         " where GSCID=:Name";
                oraCommand.Parameters.Add(CreateOraParam("Name", ASheetID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                List<string> mylist = new List<string>();
                tmpVectorEntries = new RasterEntries();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (bCamercClassDef[i] == true)
                    {
                        mylist.Add(dt.Columns[i].ToString());
                    }
                }
                string[] tempName = new string[mylist.Count];
                mylist.CopyTo(tempName);
                mylist.Clear();
                if (dt.Rows.Count == 0)
                {
                    return new RasterEntries();
                }
                else
                {
                    if (dt.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            int intCountColumns = 0;
                            int pProperty = 0;
                            RasterEntry tmpRasterEntry = new RasterEntry();
                            tmpRasterEntry.CustomProperties.SetPropertyNames(tempName);
                            foreach (DataColumn dc in dt.Columns)
                            {
                                object attrValue = VarDataReader.ToAttrValue(dr[dc.ColumnName],CamercClassDef[intCountColumns].AttrType);
                                tmpRasterEntry.SetAttrByName(dc.ColumnName, attrValue);

                                pProperty = pProperty + 1;
                                intCountColumns = intCountColumns + 1;

                            }
                            tmpVectorEntries.Append(tmpRasterEntry);
                        }
                    }
                }

            }
            else
            {
                return new RasterEntries();
            }
            return tmpVectorEntries;
        }
        /// <summary>
        /// 根据地图ID按图幅ID获取栅格图幅
        /// </summary>
        /// <param name="MapID">图ID</param>
        /// <returns></returns>
        public Sheets GetRasterSheetsByMapID(string MapID,string SysID)
        {
            // Loads the raster sheets linked to a map through the sjzz_gx00 link rows, which pair
            // a TID with a GSCID, and builds one RasterSheet per row. A null MapID or a map with
            // no linked sheets gives an empty Sheets. Entries are not loaded here;
            // GetMapFullByMapID adds them afterwards.
            Sheets tmpSheets = new Sheets();
            if (MapID != null)
            {

                //设置光栅层类
               MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_RasterSheet];
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                string Columns = string.Empty;
                int iCamercClassDefCount = FGeneralClass.classDefs.Count;
                bool[] bCamercClassDef = new bool[iCamercClassDefCount];
                ClassDef[] CamercClassDef = new ClassDef[iCamercClassDefCount];
                oraConnection.Open();
                int index = 0;
                int count = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                    {
                        bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                        if (bCamercClassDef[index] == true)
                        {
                            count++;
                        }
                        // Columns are qualified with the class table name because the query joins
                        // three tables, and a bare name present in more than one of them would be
                        // ambiguous.
                        Columns = Columns + FGeneralClass.TableName + "." + FGeneralClass.classDefs[i].ColumnName + " " +FGeneralClass.classDefs[i].AttrName + ",";
                        CamercClassDef[index] = FGeneralClass.classDefs[i];
                        index++;
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);
                OracleCommand oraCommand = new OracleCommand();
                // The join condition names sjzz_gs00 directly, so the raster sheet class's
                // TableName must be that table for the condition to refer to a table in the FROM
                // list. sjzz_gx00 is the same link table that UpdateMapAndRasterSheetRelation
                // writes.
                oraCommand.CommandText = "Select " + Columns + " from " + FGeneralClass.TableName + ", sjzz_t00 , sjzz_gx00 where sjzz_t00.tid = sjzz_gx00.tid and sjzz_gx00.gscid = sjzz_gs00.gscid and sjzz_t00.TID=:Name";
                oraCommand.Parameters.Add(CreateOraParam("Name", MapID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                List<string> mylist = new List<string>();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (bCamercClassDef[i] == true)
                    {
                        mylist.Add(dt.Columns[i].ToString());
                    }
                }
                string[] tempName = new string[mylist.Count];
                mylist.CopyTo(tempName);
                mylist.Clear();
                if (dt.Rows.Count == 0)
                {
                    return new Sheets();
                }
                else
                {
                    if (dt.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            RasterSheet tmpRasterSheet = new RasterSheet();
                            tmpRasterSheet.CustomProperties.SetPropertyNames(tempName);
                            int intCountColumns = 0;
                            foreach (DataColumn dc in dt.Columns)
                            { 
                                // intCountColumns resets for each row and walks the columns in
                                // step with CamercClassDef, so each value is converted with the
                                // AttrType of the ClassDef that produced its column.
                                object attrValue = VarDataReader.ToAttrValue(dr[dc.ColumnName],CamercClassDef[intCountColumns].AttrType);
                                tmpRasterSheet.SetAttrByName(dc.ColumnName, attrValue);
                                intCountColumns = intCountColumns + 1;
                            }
                            tmpSheets.Append(tmpRasterSheet);
                        }
                    }
                }
            }
            else
            {
                return new Sheets();
            }
            return tmpSheets;
        }

        /// <summary>
        /// 根据层项ID获取层项信息
        /// </summary>
        /// <param name="SheetEntryID">层项ID</param>
        /// <returns></returns>
        public SheetEntry GetSheetEntryBySheetEntryID(string SheetEntryID,string SysID)
        {
            // Loads one sheet entry together with its map rule group. Null IDs, no matching row
            // and any exception from the queries all give null; the last happens because the outer
            // catch covers the whole body and swallows the error.
            if (SheetEntryID == null || SysID == null)
            {
                return null;
            }
            OracleConnection oraConnection  = new OracleConnection();
         
            //设置矢量层项类
             try
             {
                FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SysID)[SMCN_SheetEntry];
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                string strSql = string.Empty;
                int intCountClassDef = FGeneralClass.classDefs.Count;
                bool[] bCamercClassDef = new bool[intCountClassDef];
                ClassDef[] CamercClassDef = new ClassDef[intCountClassDef];
                oraConnection.Open();
                int intIndex = 0;
                int intCountIndex = 0;
                for (intCountIndex = 0; intCountIndex < FGeneralClass.classDefs.Count; intCountIndex++)
                {
                    // Association columns are selected here as well as Normal ones, unlike
                    // GetVectorEntriesBySheetID, so this entry also receives the stored reference
                    // columns.
                    if (FGeneralClass.classDefs[intCountIndex].RefClassType == RefClassTypeEnum.Normal || FGeneralClass.classDefs[intCountIndex].RefClassType == RefClassTypeEnum.Association)
                    {
                        bCamercClassDef[intIndex] = FGeneralClass.classDefs[intCountIndex].IsCustom;
                        strSql = strSql + FGeneralClass.TableName + "." + FGeneralClass.classDefs[intCountIndex].ColumnName + " " + FGeneralClass.classDefs[intCountIndex].AttrName + ",";
                        CamercClassDef[intIndex] = FGeneralClass.classDefs[intCountIndex];
                        intIndex = intIndex + 1;
                    }
                }
                strSql = strSql.Substring(0, strSql.Length - 1);        

                OracleCommand oraCommand = new OracleCommand();
                oraCommand.CommandText = "Select " + strSql + " from " + FGeneralClass.TableName + " where SLCXID =:SLCXID";
                oraCommand.Parameters.Add(CreateOraParam(SMCN_SLCXID, SheetEntryID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                List<string> mylist = new List<string>();
                int iColumnsCount = 0;
                for (iColumnsCount = 0; iColumnsCount < dt.Columns.Count; iColumnsCount++)
                {
                    if (bCamercClassDef[iColumnsCount])
                    {
                        mylist.Add(dt.Columns[iColumnsCount].ToString());
                    }
                }
                string[] tempName = new string[mylist.Count];
                mylist.CopyTo(tempName);
                mylist.Clear();
                SheetEntry vectorEntry = null;
                if (dt.Rows.Count == 0)
                {
                    vectorEntry = null;
                }
                else
                {
                   
                    vectorEntry = new SheetEntry();
                    if (dt.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            foreach (DataColumn dc in dt.Columns)
                            {
                                // Values are set as the provider returns them, without
                                // VarDataReader.ToAttrValue, so attributes receive provider types
                                // (for example decimal for NUMBER columns) instead of the
                                // converted AttrType values the other readers produce.
                                vectorEntry.SetAttrByName(dc.ColumnName, dr[dc.ColumnName]);
                            }
                        }
                    }
                    // GetSheetGroupBySheetEntry opens its own connections and resets FGeneralClass
                    // to the rule group class. Only the five fields below are copied onto the
                    // entry's existing MapRuleGroup object, so custom properties of the loaded
                    // group are not carried over.
                    MapRuleGroup sheetGroup = GetSheetGroupBySheetEntry(SheetEntryID, SysID);
                    try
                    {

                        if (sheetGroup != null)
                        {
                            vectorEntry.MapRuleGroup.MapRules = sheetGroup.MapRules;
                            vectorEntry.MapRuleGroup.HighLightStyle = sheetGroup.HighLightStyle;
                            vectorEntry.MapRuleGroup.ObjectID = sheetGroup.ObjectID;
                            vectorEntry.MapRuleGroup.Style = sheetGroup.Style;
                            vectorEntry.MapRuleGroup.MetaClassName = sheetGroup.MetaClassName;
                        }


                    }
                    catch
                    {
                        throw;
                    }
                }
                return vectorEntry;
            }
            catch
            {
                // The catch also covers failures that occur after the first Close, and calling
                // Close on an OracleConnection that is already closed does nothing.
                oraConnection.Close();
                return null;
            }
       
        }   

        /// <summary>
        /// 根据地图ID按图幅ID获取矢量图幅
        /// </summary>
        /// <param name="MapID">图ID</param>
        /// <returns></returns>
        public Sheets GetVectorSheetsByMapID(string MapID,string SysID)
        {
            // Vector counterpart of GetRasterSheetsByMapID. It joins through sjzz_gx01, which
            // pairs a TID with an SLCID, and names sjzz_sl00 in the join, so the spatial sheet
            // class's TableName must be that table. Unlike the raster version, it returns null for
            // a null MapID or when no rows come back, and GetMapFullByMapID tests for that null.
            Sheets tmpSheets = new Sheets();
            if (MapID != null)
            {
                //设置矢量层类
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);

                FGeneralClass = (GeneralClass)metaClasses[SMCN_SpatialSheet];
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                string Columns = string.Empty;
                int iCamercClassDefCount = FGeneralClass.classDefs.Count;
                bool[] bCamercClassDef = new bool[iCamercClassDefCount];
                ClassDef[] CamercClassDef = new ClassDef[iCamercClassDefCount];
                oraConnection.Open();
                int index = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                    {
                        bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                        Columns = Columns + FGeneralClass.TableName +"."+ FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        CamercClassDef[index] = FGeneralClass.classDefs[i];
                        index++;
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);
                OracleCommand oraCommand = new OracleCommand();
                oraCommand.CommandText = "Select " + Columns + " from " + FGeneralClass.TableName + ",sjzz_t00,sjzz_gx01 where sjzz_t00.tid = sjzz_gx01.tid and sjzz_gx01.slcid = sjzz_sl00.slcid and sjzz_t00.TID=:Name";
                oraCommand.Parameters.Add(CreateOraParam("Name", MapID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                List<string> mylist = new List<string>();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (bCamercClassDef[i])
                    {
                        mylist.Add(dt.Columns[i].ToString());
                    }
                }
                string[] tempName = new string[mylist.Count];
                mylist.CopyTo(tempName);
                mylist.Clear();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    if (dt.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            SpatialSheet tmpSpatialSheet = new SpatialSheet();
                            tmpSpatialSheet.CustomProperties.SetPropertyNames(tempName);
                            int intCountColumns = 0;
                            foreach (DataColumn dc in dt.Columns)
                            {
                                object attrValue = VarDataReader.ToAttrValue(dr[dc.ColumnName], CamercClassDef[intCountColumns].AttrType);
                                tmpSpatialSheet.SetAttrByName(dc.ColumnName, attrValue);
                                intCountColumns = intCountColumns + 1;
                            }
                            tmpSheets.Append(tmpSpatialSheet);
                        }
                    }
                }
            }
            else
            {
                return null;
            }
            return tmpSheets;
        }
        /// <summary>
        /// 根据层项ID获取成图规则组ID
        /// </summary>
        /// <param name="SheetEntryID">层项ID</param>
        /// <returns></returns>
        private string GetMapRuleGroupIDBySheetEntryID(string SheetEntryID, string SysID)
        {
            //设置成图规则组类

            MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
            // Reads CTGZZID directly from sjzz_sl01 by SLCXID. Setting FGeneralClass here does not
            // feed the query; it leaves the field on the rule group class, the same class
            // GetSheetGroupBySheetEntry set before calling this method.
            FGeneralClass = (GeneralClass)metaClasses[SMCN_MapRuleGroup];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            string sqlText = string.Empty;
            oraConnection.Open();
            OracleCommand oraCommand = new OracleCommand();
            oraCommand.CommandText = "select CTGZZID from sjzz_sl01 where SLCXID = :SLCXID";
            oraCommand.Parameters.Add(CreateOraParam(SMCN_SLCXID, SheetEntryID));
            oraCommand.Connection = oraConnection;
            OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oraDataAdapter.SelectCommand = oraCommand;
            oraDataAdapter.SelectCommand.ExecuteNonQuery();
            oraDataAdapter.Fill(dt);
            oraConnection.Close();
            // Every pass reads Rows[0], so the result is the first row's CTGZZID, or string.Empty
            // when no row matches. A DB null in that column also becomes an empty string through
            // ToString.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sqlText = dt.Rows[0][SMCN_CXID].ToString();
            }
            return sqlText;
        }
        /// <summary>
        /// 根据层项ID获取条件集合{成图规则组}
        /// </summary>
        /// <param name="SheetEntryID">层项ID</param>
        /// <returns></returns>
        public MapRuleGroup GetSheetGroupBySheetEntry(string SheetEntryID, string SysID)
        {
            // An empty ID returns null, while a null ID passes this test and is bound as DBNull
            // later. The group is found in two steps: the entry's CTGZZID from sjzz_sl01, then the
            // rule group row that has that ID.
            if (SheetEntryID != "")
            {

                //设置矢量层项类
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_MapRuleGroup];
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                string Columns = string.Empty;
                oraConnection.Open();
                int iCamercClassDefCount = FGeneralClass.classDefs.Count;
                bool[] bCamercClassDef = new bool[iCamercClassDefCount];
                int index = 0;
                int pProperty = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    // Only Association attributes whose referenced class is an ImageFile class are
                    // selected, so the group is filled only from those stored reference columns.
                    // If the class has no such attribute, the Substring below throws.
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Association && FGeneralClass.classDefs[i].RefClass.ClassType == ClassTypeEnum.ImageFile)
                    {
                        bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                        Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " +
                                            FGeneralClass.classDefs[i].AttrName + ",";
                        index = index + 1;
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);

                //获取该层项所对应的条件集合

                string rulegroupid = GetMapRuleGroupIDBySheetEntryID(SheetEntryID, SysID);

                OracleCommand oraCommand = new OracleCommand();
                oraCommand.CommandText = "select " + Columns + " from " + FGeneralClass.TableName +
                                         " where CTGZZID=:CXID";
                oraCommand.Parameters.Add(CreateOraParam("CXID", rulegroupid));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                List<string> mylist = new List<string>();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (bCamercClassDef[i])
                    {
                        mylist.Add(dt.Columns[i].ToString());
                    }
                }
                string[] tempName = new string[mylist.Count];
                mylist.CopyTo(tempName);
                mylist.Clear();
                MapRuleGroup tmpMapRuleGroup = new MapRuleGroup();
                // No row gives null; when rows exist, only Rows[0] is read. index walks dt.Columns
                // in step with bCamercClassDef: custom columns go into CustomProperties by name,
                // and the rest go through SetAttrByName with no VarDataReader conversion.
                if (dt.Rows.Count == 0)
                {
                    tmpMapRuleGroup = null;
                }
                else
                {
                    if (dt.Rows.Count >= 1)
                    {
                        tmpMapRuleGroup.CustomProperties.SetPropertyNames(tempName);
                        index = 0;
                        pProperty = 0;
                        foreach (DataColumn dc in dt.Columns)
                        {
                            if (bCamercClassDef[index])
                            {
                                tmpMapRuleGroup.CustomProperties.SetValueByName(dc.ColumnName, dt.Rows[0][dc.ColumnName]);
                            }
                            else
                            {
                                object attrValue = dt.Rows[0][dc.ColumnName];
                                tmpMapRuleGroup.SetAttrByName(dc.ColumnName, attrValue);
                            }
                            index = index + 1;
                        }
                    }
                }
                return tmpMapRuleGroup;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据图幅ID获取图信息
        /// </summary>
        /// <param name="MapID"></param>
        /// <returns></returns>
        public Map GetMapFullByMapID(string MapID,string SysID)
        {
            // Builds the complete map. The header row comes from GetMapByMapID, then raster sheets
            // with their entries, then vector sheets with entries, rule groups and labels,
            // appended to tmpMap.Sheets in that order. A map with S sheets and E vector entries
            // runs three selects plus one per sheet plus up to four per entry (two for the rule
            // group, two for the label).
            Map tmpMap;
            tmpMap = GetMapByMapID(MapID, SysID);
            if (tmpMap == null)
            {
                return null;
            }

            Sheets tmpRasterSheets = GetRasterSheetsByMapID(MapID, SysID);
            Sheets tmpVectorSheets = GetVectorSheetsByMapID(MapID, SysID);
         
            // Raster sheets are appended even when they have no entries, because
            // GetRasterEntriesBySheetID returns an empty collection rather than null.
            if (tmpRasterSheets != null)
            {
                for (int i = 0; i < tmpRasterSheets.Count; i++)
                {
                    RasterEntries tmpEntries = GetRasterEntriesBySheetID(tmpRasterSheets[i].ObjectID,SysID);
          
                    for (int j = 0; j < tmpEntries.Count; j++)
                    {
                       ((RasterSheet)tmpRasterSheets[i]).RasterEntries.Append((RasterEntry)tmpEntries[j]);
                    }
                    tmpMap.Sheets.Append((RasterSheet)tmpRasterSheets[i]);
                }

            }
            if (tmpVectorSheets != null)
            {
                for (int i = 0; i < tmpVectorSheets.Count; i++)
                {	
            
                // A vector sheet with no entry rows gets null here and is then left out of
                // tmpMap.Sheets entirely, unlike raster sheets. For example, with two vector
                // sheets, the first holding 3 entries of which one has no rule group and the
                // second holding none, the map receives only the first sheet, with 2 entries.
                SheetEntries tmpEntries = GetVectorEntriesBySheetID(tmpVectorSheets[i].ObjectID, SysID);
                  
                    if (tmpEntries != null)
                    {

                        //赋值layergourp绘制规则
                        for (int j = 0; j < tmpEntries.Count; j++)
                        {
                            // An entry is appended only when a rule group is found for it. Its
                            // label is loaded after the rule group fields are copied and is null
                            // when the entry has no label ID.
                            MapRuleGroup tmpMaprule = GetSheetGroupBySheetEntry(tmpEntries[j].ObjectID,SysID);
                            try
                            {
                                if (tmpMaprule != null)
                                {
                                    SheetEntry tempSheet = (SheetEntry)tmpEntries[j];
                                    tempSheet.MapRuleGroup.MapRules = tmpMaprule.MapRules;
                                    tempSheet.MapRuleGroup.HighLightStyle = tmpMaprule.HighLightStyle;
                                    tempSheet.MapRuleGroup.ObjectID = tmpMaprule.ObjectID;
                                    tempSheet.MapRuleGroup.Style = tmpMaprule.Style;
                                    tempSheet.MapRuleGroup.MetaClassName = tmpMaprule.MetaClassName;
                                    tempSheet.EntryLabel = GetEntryLabelByEntryID(tempSheet.ObjectID, SysID);
                                    ((SpatialSheet)tmpVectorSheets[i]).SheetEntries.Append(tempSheet);
                                }
                            }
                            catch
                            {
                                throw;
                            }

                        }
                     
                        tmpMap.Sheets.Append((SpatialSheet)tmpVectorSheets[i]);
                    }
                }
            }
            return tmpMap;
        }


        /// <summary>
        /// 根据地图ID获取地图数据
        /// </summary>
        /// <param name="MapID">地图ID</param>
        /// <returns></returns>
        public Map GetMapByMapID(string MapID,string SysID)
        {
            // Returns null for an empty MapID or when no row has that TID; otherwise it returns a
            // Map built from the first row. A null MapID passes the check, is bound as DBNull, and
            // matches no row.
            Map tmpMap = null;
            if (MapID != "")
            {
                //设置图类
                
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_MAP];
                //连接数据库
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                string Columns = string.Empty;
                int iCamercClassDefCount = FGeneralClass.classDefs.Count;
                bool[] bCamercClassDef = new bool[iCamercClassDefCount];
                ClassDef[] CamercClassDef = new ClassDef[iCamercClassDefCount];
                oraConnection.Open();
                int index = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    // Besides Normal attributes, any attribute whose referenced class is an
                    // ImageFile class is selected, whatever its RefClassType. Those columns hold
                    // byte arrays that are decoded below according to SimpleClassType.
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal || (FGeneralClass.classDefs[i].RefClass != null && FGeneralClass.classDefs[i].RefClass.ClassType==ClassTypeEnum.ImageFile))
                    {
                        bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                        Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        CamercClassDef[index] = FGeneralClass.classDefs[i];
                        index++;
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);
                OracleCommand oraCommand = new OracleCommand();
                // WHERE qualifies TID with sjzz_t00 while FROM uses the class's TableName, so the
                // map class's table must be sjzz_t00 for the statement to run.
                oraCommand.CommandText = "select " + Columns + " from " + FGeneralClass.TableName + " where sjzz_t00.TID=:Name";
                oraCommand.Parameters.Add(CreateOraParam("Name", MapID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                List<string> mylist = new List<string>();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (bCamercClassDef[i])
                    {
                        mylist.Add(dt.Columns[i].ToString());
                    }
                }
                string[] tempName = new string[mylist.Count];
                mylist.CopyTo(tempName);
                mylist.Clear();
                tmpMap = new Map();

                // When no row matches, tmpMap becomes null and the next test is false, so null is
                // returned.
                if (dt.Rows.Count == 0)
                {
                    tmpMap = null;
                }
                if (dt.Rows.Count >= 1)
                {
                    int row = 0;
                    index = 0;
                    tmpMap.CustomProperties.SetPropertyNames(tempName);
                    foreach (DataColumn dc in dt.Columns)
                    {
                        object attrValue = null;
                        // row is the position of the current column in dt. It lines up with
                        // CamercClassDef because both follow the order of the select list.
                        if (CamercClassDef[row].RefClassType == RefClassTypeEnum.Normal)
                        {
                            attrValue = VarDataReader.ToAttrValue(dt.Rows[0][dc.ColumnName], CamercClassDef[row].AttrType);

                        }
                        else if (CamercClassDef[row].RefClass != null && CamercClassDef[row].RefClass.ClassType == ClassTypeEnum.ImageFile)
                        {
                            // The referenced class is cast to SimpleClass before its byte column
                            // is checked. A referenced class of any other type throws
                            // InvalidCastException here, outside the try below, so the whole call
                            // fails.
                            SimpleTypeEnum SimpleType = ((SimpleClass)CamercClassDef[row].RefClass).SimpleClassType;
                            System.Byte[] obj = dt.Rows[0][dc.ColumnName] as System.Byte[];
                            // Values that are not byte arrays, including DBNull for empty columns,
                            // fail the as-cast and leave attrValue null, and that null is then set
                            // on the map.
                            if (obj != null)
                            {
                                switch (SimpleType)
                                {
                                    case SimpleTypeEnum.Geometry:
                                        // Each byte column is copied into a MemoryStream and
                                        // rewound before parsing, because after Write the position
                                        // sits at the end of the data and the loaders read from
                                        // the current position.
                                        MemoryStream tmpMemoryStream = new MemoryStream();
                                        tmpMemoryStream.Write(obj, 0, obj.Length);
                                        tmpMemoryStream.Seek(0, SeekOrigin.Begin);
                                        GeometryFactory geoFactory = new GeometryFactory();
                                        attrValue = geoFactory.LoadGeometry(tmpMemoryStream); tmpMemoryStream.Close();
                                        break;
                                    case SimpleTypeEnum.Style:
                                        tmpMemoryStream = new MemoryStream();
                                        tmpMemoryStream.Write(obj, 0, obj.Length);
                                        tmpMemoryStream.Seek(0, SeekOrigin.Begin);
                                        StyleFactory styleFactory = new StyleFactory();
                                        attrValue = StyleFactory.LoadStyle(tmpMemoryStream); tmpMemoryStream.Close();
                                        break;
                                    case SimpleTypeEnum.Condition:
                                        tmpMemoryStream = new MemoryStream();
                                        tmpMemoryStream.Write(obj, 0, obj.Length);
                                        tmpMemoryStream.Seek(0, SeekOrigin.Begin);
                                        attrValue = ConditionFactory.LoadCondition(tmpMemoryStream); tmpMemoryStream.Close();
                                        break;
                                    case SimpleTypeEnum.Symbol:
                                        tmpMemoryStream = new MemoryStream();
                                        tmpMemoryStream.Write(obj, 0, obj.Length);
                                        tmpMemoryStream.Seek(0, SeekOrigin.Begin);
                                        // A Symbol is created empty and then reads itself from the
                                        // stream, unlike the other kinds, which come back from
                                        // factory load methods.
                                        Symbol tmpSym = new Symbol();
                                        tmpSym.LoadFromStream(tmpMemoryStream);
                                        attrValue = tmpSym; tmpMemoryStream.Close();
                                        break;
                                    // SimpleTypeEnum.None keeps the raw byte array; any other
                                    // SimpleTypeEnum value falls to default and leaves attrValue
                                    // null.
                                    case SimpleTypeEnum.None:
                                        attrValue = dt.Rows[0][dc.ColumnName];
                                        break;
                                    default:
                                        break;

                                }
                            }
                        }
                        // An attribute the Map rejects is skipped. Both the catch and the normal
                        // path advance index and row, so later columns stay aligned with
                        // CamercClassDef.
                        try
                        {
                            tmpMap.SetAttrByName(dc.ColumnName, attrValue);
                            
                        }
                        catch
                        {
                            index = index + 1;
                            row = row + 1;
                            continue;
                        }
                        index = index + 1;
                        row = row + 1;
                    }
                }
            }
            return tmpMap;
        }
        /// <summary>
        /// 获取所有地图图册
        /// </summary>
        /// <returns></returns>
        public MapCatalog GetMapCatalog(string SysID)
        {
            // Returns the catalog whose OWNERID equals the fixed literal tested below, together
            // with its subtree of child catalogs and the maps of the catalogs beneath it; null
            // when no row matches. The whole catalog table is read once, and the same DataTable
            // feeds GetMapCatalogTree.
            MapCatalog tmpMapCatalog = null;
            //设置图册类

            MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
            FGeneralClass = (GeneralClass)metaClasses[SMCN_MAPC];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            //连接数据库
            string Columns = "Select ";
            oraConnection.Open();
            int iCamercClassDefCount = FGeneralClass.classDefs.Count;
            bool[] bCamercClassDef = new bool[iCamercClassDefCount];
            ClassDef[] CamercClassDef = new ClassDef[iCamercClassDefCount];

            int index = 0;
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                {
                    bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                    Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                    CamercClassDef[index] = FGeneralClass.classDefs[i];
                    index++;
                }
            }
            Columns = Columns.Substring(0, Columns.Length - 1);
            // OWNERID is appended after the ClassDef columns without an alias, so its value is
            // converted below as a String and not by a ClassDef's AttrType.
            Columns = Columns + ",OWNERID" + "  from  " + FGeneralClass.TableName;
            OracleCommand oraCommand = new OracleCommand();
            oraCommand.Connection = oraConnection;
            oraCommand.CommandText = Columns;
            OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
            DataTable dt = new DataTable();
            oraDataAdapter.SelectCommand = oraCommand;
            oraDataAdapter.SelectCommand.ExecuteNonQuery();
            oraDataAdapter.Fill(dt);
            foreach (DataRow rowDataTable in dt.Rows)
            {
                // Rows are compared as text. When more than one row matches, each match builds a
                // new catalog and the last one is kept.
                if (rowDataTable["OWNERID"].ToString() == "{00000000-0000-0000-0000-000000000000}")
                {
                    tmpMapCatalog = new MapCatalog();
                    foreach (DataColumn columnDataTable in dt.Columns)
                    {
                        object attrValue;
                        if (columnDataTable.ColumnName != "OWNERID")
                        {
                            // Every column other than OWNERID is converted with the AttrType of
                            // the ClassDef looked up by that column's name, which is the attribute
                            // alias from the select list.
                            attrValue = VarDataReader.ToAttrValue(rowDataTable[columnDataTable.ColumnName], FGeneralClass.classDefs[columnDataTable.ColumnName].AttrType);
                        }
                        else
                        {
                            attrValue = VarDataReader.ToAttrValue(rowDataTable[columnDataTable.ColumnName], AttrTypeEnum.String);
                        }
                        tmpMapCatalog.SetAttrByName(columnDataTable.ColumnName, attrValue);
                    }
                }
            }
            if (tmpMapCatalog == null)
            {
                return null;
            }
            // SystemID is stored in CustomProperties, and GetMapCatalogTree copies it from parent
            // to child, so every catalog in the tree carries the system it was read from.
            tmpMapCatalog.CustomProperties.SetValueByName("SystemID", SysID);

            // GetMapCatalogTree resets FGeneralClass from DataMetaClasses, and GetMapServerInfo
            // then sets it to the map class. The connection opened above stays open across these
            // calls, which use connections of their own, and is closed only after them.
            GetMapCatalogTree(dt, tmpMapCatalog);      
            DataTable dtMapServerInfo = GetMapServerInfo(SysID);
            GetMapTreeInfo(dtMapServerInfo, tmpMapCatalog,SysID);
            oraConnection.Close();
            return tmpMapCatalog;
        }
        /// <summary>
        /// 根据OwnerID获取图册
        /// </summary>
        /// <param name="MapCatalogID"></param>
        /// <returns></returns>
        public MapCatalogs GetMapCatalogsByOwnerID(string MapCatalogID,string SysID)
        {
            // Returns the direct children of one catalog, the rows whose OWNERID equals
            // MapCatalogID, without recursing into them. An empty ID or no matching rows gives an
            // empty collection.
            if (MapCatalogID != "")
            {

                //设置图册类
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_MAPC];
                //连接数据库
                MapCatalogs tmpMapCatalogs = new MapCatalogs();
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                string Columns = string.Empty;
                int iCamercClassDefCount = FGeneralClass.classDefs.Count;
                bool[] bCamercClassDef = new bool[iCamercClassDefCount];
                ClassDef[] CamercClassDef = new ClassDef[iCamercClassDefCount];
                oraConnection.Open();
                int index = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                    {
                        bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                        Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        CamercClassDef[index] = FGeneralClass.classDefs[i];


                        index++;
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);
                Columns = Columns + ",OWNERID";
                OracleCommand oraCommand = new OracleCommand();
                oraCommand.CommandText = "select " + Columns + " from " + FGeneralClass.TableName + " where OWNERID=:tcID";
                oraCommand.Parameters.Add(CreateOraParam("tcID", MapCatalogID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                if (dt.Rows.Count == 0)
                {
                    return new MapCatalogs();
                }
                else
                {
                    if (dt.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            MapCatalog tmpMapCatalog = new MapCatalog();
                            foreach (DataColumn dc in dt.Columns)
                            {
                                object attrValue;
                                // A column that fails conversion or assignment is logged through
                                // AddLog and skipped, so the catalog is still appended with its
                                // other columns set.
                                try
                                {
                                    if (dc.ColumnName != "OWNERID")
                                    {
                                        attrValue = VarDataReader.ToAttrValue(dr[dc.ColumnName], FGeneralClass.classDefs[dc.ColumnName].AttrType);
                                    }
                                    else
                                    {
                                        attrValue = VarDataReader.ToAttrValue(dr[dc.ColumnName], AttrTypeEnum.String);
                                    }

                                    tmpMapCatalog.SetAttrByName(dc.ColumnName, attrValue);

                                }
                                catch(Exception ex) 
                                {
                                    ServiceEnvironment.Environment.AddLog(this.GetType().Name, EventLevel.Error, ex.Message);
                                }

                            }
                            tmpMapCatalog.CustomProperties.SetValueByName("SystemID", SysID);
                            tmpMapCatalogs.Append(tmpMapCatalog);
                        }
                    }
                }
                return tmpMapCatalogs;
            }
            else
            {
                return new MapCatalogs();
            }
        }
        /// <summary>
        /// 根据tcID获取Maps数组
        /// </summary>
        /// <param name="MapCatalogID"></param>
        /// <returns></returns>
        public Maps GetMapsByMapCatalogID(string MapCatalogID,string SysID)
        {
            // Returns the maps whose TCID equals MapCatalogID, each built from one row and tagged
            // with SystemID; an empty ID or no rows gives an empty Maps. Unlike GetMapByMapID,
            // ImageFile columns are not selected, so these maps carry only Normal attributes plus
            // TCID.
            if (MapCatalogID != "")
            {

                //设置图类
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)metaClasses[SMCN_MAP];
                //连接数据库
                Maps tmpMaps = new Maps();
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                //连接数据库
                string Columns = string.Empty;
                int iCamercClassDefCount = FGeneralClass.classDefs.Count;
                bool[] bCamercClassDef = new bool[iCamercClassDefCount];
                ClassDef[] CamercClassDef = new ClassDef[iCamercClassDefCount];
                oraConnection.Open();
                int index = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                    {
                        bCamercClassDef[index] = FGeneralClass.classDefs[i].IsCustom;
                        Columns = Columns + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                        CamercClassDef[index] = FGeneralClass.classDefs[i];
                        index++;
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);
                Columns = Columns + ",TCID";
                OracleCommand oraCommand = new OracleCommand();
                oraCommand.CommandText = "select " + Columns + " from " + FGeneralClass.TableName + " where TCID=:tcID";
                oraCommand.Parameters.Add(CreateOraParam("tcID", MapCatalogID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                List<string> mylist = new List<string>();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (bCamercClassDef[i])
                    {
                        mylist.Add(dt.Columns[i].ToString());
                    }
                }
                string[] tempName = new string[mylist.Count];
                mylist.CopyTo(tempName);
                mylist.Clear();
                if (dt.Rows.Count == 0)
                {
                    return new Maps();
                }
                else
                {
                    if (dt.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            int indexPro = 0;
                            index = 0;
                            Map tmpMap = new Map();
                            tmpMap.CustomProperties.SetPropertyNames(tempName);
                            foreach (DataColumn dc in dt.Columns)
                            {
                                // TCID is appended last and has no ClassDef, so it is set without
                                // conversion, and index, which tracks CamercClassDef, is not
                                // advanced for it.
                                if (dc.ColumnName == "TCID")
                                {
                                    tmpMap.SetAttrByName(dc.ColumnName, dr[dc.ColumnName]);
                                    
                                }
                                else
                                {
                                    object attrValue = VarDataReader.ToAttrValue(dr[dc.ColumnName], CamercClassDef[index].AttrType);
                                    tmpMap.SetAttrByName(dc.ColumnName, attrValue);
                                    indexPro = indexPro + 1;
                                    index = index + 1;
                                }
                            }
                            tmpMap.CustomProperties.SetValueByName("SystemID", SysID); 
                            tmpMaps.Append(tmpMap);
                        }
                    }
                }
                return tmpMaps;
            }
            else
            {
                return new Maps();
            }
        }
        private ArrayList OwnerID = new ArrayList();

        /// <summary>
        /// 地图树对应的数据库表
        /// </summary>
        /// <param name="dt">表DataTable</param>
        /// <param name="mapCatalog">图册目录</param>
        private void GetMapCatalogTree(DataTable dt, MapCatalog mapCatalog)
        {
            //设置图册类

            FGeneralClass = (GeneralClass)this.DataMetaClasses[SMCN_MAPC];
            // Depth-first: for each row owned by mapCatalog, a child is built, appended and then
            // expanded by recursion, so children appear in table row order and the table is
            // scanned once for every catalog in the tree. The OWNERID chain must not loop back on
            // itself; a row that owns itself, directly or through others, recurses until the stack
            // overflows.
            foreach (DataRow dataRow in dt.Rows)
            {
                object attrValue;
                // mapCatalog.ObjectID is compared with the OWNERID text, so both must use the same
                // string form of the ID.
                if (mapCatalog.ObjectID == dataRow["OWNERID"].ToString())
                {
                    MapCatalog tempMapCatalog = new MapCatalog();
                    foreach (DataColumn dataColumn in dt.Columns)
                    {
                        if (dataColumn.ColumnName != "OWNERID")
                        {
                            attrValue = VarDataReader.ToAttrValue(dataRow[dataColumn.ColumnName], FGeneralClass.classDefs[dataColumn.ColumnName].AttrType);
                        }
                        else
                        {
                            attrValue = VarDataReader.ToAttrValue(dataRow[dataColumn.ColumnName], AttrTypeEnum.String);
                        }
                        tempMapCatalog.SetAttrByName(dataColumn.ColumnName, attrValue);
                    }
                    // SystemID is copied before recursing, so grandchildren read it from a parent
                    // that already carries it.
                    tempMapCatalog.CustomProperties.SetValueByName("SystemID", mapCatalog.CustomProperties.GetValueByName("SystemID"));
                    mapCatalog.MapCatalogs.Append(tempMapCatalog);
                    this.GetMapCatalogTree(dt,tempMapCatalog);
                }


            }
        }

        /// <summary>
        /// 地图树对应的数据库表
        /// </summary>
        /// <param name="dt">表DataTable</param>
        /// <param name="FMapCatalog">图册目录</param>
        private void GetMapTreeInfo(DataTable dt, MapCatalog FMapCatalog,string SysID)
        {
            // Walks the catalog tree from FMapCatalog's children downward and, for each catalog,
            // attaches every map whose TCID equals its ObjectID. FMapCatalog's own maps are not
            // attached, because the loop starts at its children.
            MapCatalog tmpMapCatalog;
            Map tmpMap;
            for (int i = 0; i < FMapCatalog.MapCatalogs.Count; i++)
            {
                string tmpID;
                string strOwnerID;
                tmpMapCatalog = (MapCatalog)FMapCatalog.MapCatalogs[i];
                foreach (DataRow dr in dt.Rows)
                {
                    // dt comes from GetMapServerInfo with raw column names, so TCID and TID are
                    // read as table columns, not attribute aliases.
                    strOwnerID = dr["TCID"].ToString();
                    if (tmpMapCatalog.ObjectID == strOwnerID)
                    {
                        tmpID = dr["TID"].ToString();
                        // dt only supplies the IDs; each match costs a GetMapByMapID query, which
                        // also resets FGeneralClass to the map class. A TID with no row there
                        // yields null, and the next line then throws NullReferenceException.
                        tmpMap = GetMapByMapID(tmpID,SysID);
                        tmpMap.CustomProperties.SetValueByName("SystemID", SysID);                  
                        tmpMapCatalog.Maps.Append(tmpMap);
                    }
                }
               // Leaves are not recursed into. The recursive call attaches maps to this catalog's
               // children; this catalog's own maps were handled by the loop above.
               if (tmpMapCatalog.MapCatalogs.Count != 0)
               {
                   GetMapTreeInfo(dt, tmpMapCatalog,SysID);
               }
            }
        }

        /// <summary>
        /// 增加一副栅格图幅， 
        /// </summary>
        /// <param name="rasterSheet">栅格图幅数据内容</param>
        public void AddRasterSheet(RasterSheet rasterSheet)
        {
            //设置光栅层类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_RasterSheet];
            //连接数据库
            string conDataBase = ConnectionDataBase();
            // FGeneralClass must already be the raster sheet class when ConnectionDataBase runs,
            // because the connection string comes from its dBSource.
            OracleConnection oraConnection = new OracleConnection();
            OracleCommand oraCommand = new OracleCommand();
            oraConnection.ConnectionString = conDataBase;
            oraConnection.Open();
            //取得图幅类的所有属性全称
            ArrayList myList = new ArrayList(), strName = new ArrayList();
            // strName holds column names and myList the matching attribute names at the same
            // positions. The attribute names read values off the sheet and the column names form
            // the insert list, so both lists must keep the same order.
            int intCountClassDef = FGeneralClass.classDefs.Count;
            for (int i = 0; i < intCountClassDef; i++)
            {
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                {
                    strName.Add(FGeneralClass.classDefs[i].ColumnName);
                    myList.Add(FGeneralClass.classDefs[i].AttrName);
                }
            }
            //给图幅类的中文属性名称赋值
            object[] myArray = new object[myList.Count];
            string strValue = string.Empty;
            // Builds the VALUES list in ClassDef order. For example, Name = "A", Visible = true,
            // Scale = 500 and one null attribute give ":pv0,1,500,null", with pv0 bound to "A".
            for (int i = 0; i < myList.Count; i++)
            {
                myArray[i] = rasterSheet.GetAttrByName((string)(myList[i]));
                if (myArray[i] == null)
                {
                    // A null becomes the literal null, so the value list stays the same length as
                    // the column list.
                    strValue = strValue + "null,";
                    continue;
                }
                else
                {
                    if (myArray[i].GetType() == typeof(string))
                    {
                        // Strings are bound as parameters named by position (pv0, pv1 and so on),
                        // so quotes inside them need no escaping.
                        string paraName = "pv" + i;
                        oraCommand.Parameters.Add(CreateOraParam(paraName, myArray[i]));
                        strValue = strValue + ":" + paraName + ",";
                    }
                    else if (myArray[i].GetType() == typeof(bool))
                    {
                        // Booleans are written as the literals 0 and 1.
                        if (!(bool)myArray[i])
                        {
                            strValue = strValue + "0" + ",";
                        }
                        else
                        {
                            strValue = strValue + "1" + ",";
                        }
                    }
                    else if (myArray[i].GetType().IsArray)
                    {
                        // Arrays, such as byte arrays, are bound as Blob parameters named after
                        // the attribute itself, not by position.
                        string paraName = (string)myList[i];
                        oraCommand.Parameters.Add(paraName, OracleType.Blob);
                        oraCommand.Parameters[paraName].Value = myArray[i];
                        strValue = strValue + ":" + paraName + ",";
                    }
                    else if (myArray[i].GetType() == typeof(RasterEntryTypeEnum))
                    {
                        if ((RasterEntryTypeEnum)myArray[i] == RasterEntryTypeEnum.retBitMap)
                        {
                            // Raster formats are stored as integer codes retBitMap=0, retJPG=1 and retGif=2;
                            // UpdateRasterSheet writes the same codes, and both must stay in step.
                            strValue = strValue + "0" + ",";
                        }
                        else if ((RasterEntryTypeEnum)myArray[i] == RasterEntryTypeEnum.retGif)
                        {
                            strValue = strValue + "2" + ",";
                        }
                        else if ((RasterEntryTypeEnum)myArray[i] == RasterEntryTypeEnum.retJPG)
                        {
                            strValue = strValue + "1" + ",";
                        }
                    }
                    else if (myArray[i].GetType() == typeof(ObjectTypeEnum))
                    {
                        // ObjectTypeEnum is written as Vector 2, IMAGE 0 and Tin 1, the same codes
                        // that UpdateRasterSheet and the vector sheet methods write.
                        if ((ObjectTypeEnum)myArray[i] == ObjectTypeEnum.Vector)
                        {
                            strValue = strValue + "2" + ",";
                        }
                        if ((ObjectTypeEnum)myArray[i] == ObjectTypeEnum.IMAGE)
                        {
                            strValue = strValue + "0" + ",";
                        }
                        if ((ObjectTypeEnum)myArray[i] == ObjectTypeEnum.Tin)
                        {
                            strValue = strValue + "1" + ",";
                        }
                    }
                    else
                    {
                        // Any other value is written with its ToString() directly into the SQL
                        // text, so numbers appear as literals.
                        strValue = strValue + myArray[i] + ",";
                    }
                }
            }
            strValue = strValue.Substring(0, strValue.Length - 1);
            //临时存储所有属性名称

            string strName1 = string.Empty;
            for (int i = 0; i < myList.Count; i++)
            {
                strName1 = strName1 + strName[i] + ",";
            }
            strName1 = strName1.Substring(0, strName1.Length - 1);
            // For example, columns C1 and C2 holding strings give "insert into T(C1,C2) values
            // (:pv0,:pv1)".
            string strInsert = "insert into " + FGeneralClass.TableName + "(" + strName1 + ") values (" + strValue + ")";

            oraCommand.Connection = oraConnection;
            oraCommand.CommandText = strInsert;
            oraCommand.ExecuteNonQuery();
            oraConnection.Close();

        }
        /// <summary>
        /// 删除栅格图幅，  
        /// </summary>
        /// <param name="rasterSheetID">栅格图幅ID</param>
        public void DeleteRasterSheet(string rasterSheetID)
        {
            //设置光栅层类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_RasterSheet];
            //连接数据库
            string conDataBase = ConnectionDataBase();
            // Deletes by GSCID from the raster sheet table and raises an exception when no row is
            // affected. Link rows in sjzz_gx00 are left as they are;
            // DeleteMapAndRasterSheetRelation removes those.
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = conDataBase;
            oraConnection.Open();
            string strSql = string.Empty;
            strSql = "Delete from " + FGeneralClass.TableName;
            strSql = strSql + " where GSCID = :GSCID";
            OracleCommand oraCommand = new OracleCommand(strSql, oraConnection);
            oraCommand.Parameters.Add(CreateOraParam(SMCN_GSCID, rasterSheetID));
            int intCount = oraCommand.ExecuteNonQuery();
            if (intCount == 0)
            {
                throw new Exception("要删除的数据信息不存在！");
            }
            oraConnection.Close();
        }
        /// <summary>
        /// 更新栅格图幅，  
        /// </summary>
        /// <param name="rasterSheet">栅格图幅数据内容</param>
        public void UpdateRasterSheet(RasterSheet rasterSheet)
        {
            //设置光栅层类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_RasterSheet];

            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ConnectionDataBase();
            OracleCommand oraCommand = new OracleCommand();
            oraConnection.Open();
            // listAttrValue holds attribute names, used to read the sheet's values, and
            // listAttrName holds the matching column names used in the SET list, both in ClassDef
            // order.
            List<string> listAttrValue = new List<string>();
            List<string> listAttrName = new List<string>();
            int intCountClassDef = FGeneralClass.classDefs.Count;
            for (int intCount = 0; intCount < intCountClassDef; intCount++)
            {
                if (FGeneralClass.classDefs[intCount].RefClassType == RefClassTypeEnum.Normal)
                {
                    listAttrName.Add(FGeneralClass.classDefs[intCount].ColumnName);
                    listAttrValue.Add(FGeneralClass.classDefs[intCount].AttrName);
                }
            }

            object[] arrayValue = new object[listAttrValue.Count];
            for (int iValueCount = 0; iValueCount < listAttrValue.Count; iValueCount++)
            {
                arrayValue[iValueCount] = rasterSheet.GetAttrByName((string)(listAttrValue[iValueCount]));
            }
            string strValue = string.Empty;
            for (int i = 0; i < listAttrValue.Count; i++)
            {
                if (arrayValue[i] == null)
                {
                    // A null value is written as "col= null", so an update clears the columns
                    // whose attributes are null instead of leaving them unchanged.
                    strValue = strValue + listAttrName[i] + "= null" + ",";
                    continue;
                }
                else
                {
                    if (arrayValue[i].GetType() == typeof(string))
                    {
                        string paraName = "pv" + i;
                        oraCommand.Parameters.Add(CreateOraParam(paraName, arrayValue[i]));
                        strValue = strValue + listAttrName[i] + " " + "=:" + paraName + ",";
                    }
                    else if (arrayValue[i].GetType() == typeof(bool))
                    {
                        if ((bool)(arrayValue[i]) == false)
                        {
                            strValue = strValue + listAttrName[i] + "=" + 0 + ",";
                        }
                        else
                        {
                            strValue = strValue + listAttrName[i] + "=" + 1 + ",";
                        }
                    }
                    else if (arrayValue[i].GetType() == typeof(RasterEntryTypeEnum))
                    {
                        if ((RasterEntryTypeEnum)arrayValue[i] == RasterEntryTypeEnum.retBitMap)
                        {
                            strValue = strValue + listAttrName[i] + "=" + 0 + ",";
                        }
                        else if ((RasterEntryTypeEnum)arrayValue[i] == RasterEntryTypeEnum.retGif)
                        {
                            strValue = strValue + listAttrName[i] + "=" + 2 + ",";
                        }
                        else if ((RasterEntryTypeEnum)arrayValue[i] == RasterEntryTypeEnum.retJPG)
                        {
                            strValue = strValue + listAttrName[i] + "=" + 1 + ",";
                        }
                    }
                    else if (arrayValue[i].GetType() == typeof(ObjectTypeEnum))
                    {
                        if ((ObjectTypeEnum)arrayValue[i] == ObjectTypeEnum.Vector)
                        {
                            strValue = strValue + listAttrName[i] + "=" + 2 + ",";
                        }
                        if ((ObjectTypeEnum)arrayValue[i] == ObjectTypeEnum.IMAGE)
                        {
                            strValue = strValue + listAttrName[i] + "=" + 0 + ",";
                        }
                        if ((ObjectTypeEnum)arrayValue[i] == ObjectTypeEnum.Tin)
                        {
                            strValue = strValue + listAttrName[i] + "=" + 1 + ",";
                        }
                    }
                    else if (arrayValue[i].GetType().IsArray)
                    {
                        string paraName = (string)listAttrValue[i];
                        oraCommand.Parameters.Add(paraName, OracleType.Blob);
                        oraCommand.Parameters[paraName].Value = arrayValue[i];
                        strValue = strValue + listAttrName[i] + "=:" + paraName + ",";
                    }
                    else
                    {
                        strValue = strValue + listAttrName[i] + "=" + arrayValue[i] + ",";
                    }
                }
            }

            strValue = strValue.Substring(0, strValue.Length - 1);
            // The row is chosen by rasterSheet.ObjectID, bound as pKeyID. No matching GSCID means
            // zero rows updated, which is reported as an exception.
            string strUpdate = "update " + FGeneralClass.TableName + " set " + strValue + " where GSCID = :pKeyID";
            oraCommand.Parameters.Add(CreateOraParam("pKeyID", rasterSheet.ObjectID));
            oraCommand.CommandText = strUpdate;
            oraCommand.Connection = oraConnection;
            int intCount1 = oraCommand.ExecuteNonQuery();
            if (intCount1 == 0)
            {
                throw new Exception("更新的数据信息不存在！");
            }
            oraConnection.Close();

        }
        /// <summary>
        /// 增加一幅矢量图幅， 
        /// </summary>
        /// <param name="spatialSheet">矢量图幅数据内容</param>
        public void AddVectorSheet(SpatialSheet spatialSheet)
        {
            //设置矢量层类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_SpatialSheet];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            // Inserts one spatial sheet row with the same value encoding as AddRasterSheet, minus
            // the raster-entry code branch.
            oraConnection.ConnectionString = ConnectionDataBase();
            OracleCommand oraCommand = new OracleCommand();
            oraConnection.Open();
            ArrayList myList = new ArrayList(), strName = new ArrayList();
            int intCountClassDef = FGeneralClass.classDefs.Count;
            for (int intCountCD = 0; intCountCD < intCountClassDef; intCountCD++)
            {
                if (FGeneralClass.classDefs[intCountCD].RefClassType == RefClassTypeEnum.Normal)
                {
                    strName.Add(FGeneralClass.classDefs[intCountCD].ColumnName);
                    myList.Add(FGeneralClass.classDefs[intCountCD].AttrName);
                }
            }
            object[] myArray = new object[myList.Count];
            string strValue = string.Empty;
            for (int intCountMyList = 0; intCountMyList < myList.Count; intCountMyList++)
            {
                myArray[intCountMyList] = spatialSheet.GetAttrByName((string)(myList[intCountMyList]));
                if (myArray[intCountMyList] == null)
                {
                    strValue += "null,";
                    continue;
                }
                else
                {
                    if (myArray[intCountMyList].GetType() == typeof(string))
                    {
                        string paraName = "pv" + intCountMyList;
                        oraCommand.Parameters.Add(CreateOraParam(paraName, myArray[intCountMyList]));
                        strValue = strValue + ":" + paraName + ",";
                    }
                    else if (myArray[intCountMyList].GetType() == typeof(bool))
                    {
                        if (!(bool)myArray[intCountMyList])
                        {
                            strValue = strValue + "0" + ",";
                        }
                        else
                        {
                            strValue = strValue + "1" + ",";
                        }
                    }
                    else if (myArray[intCountMyList].GetType().IsArray)
                    {
                        string paraName = (string)myList[intCountMyList];
                        oraCommand.Parameters.Add(paraName, OracleType.Blob);
                        oraCommand.Parameters[paraName].Value = myArray[intCountMyList];
                        strValue = strValue + ":" + paraName + ",";
                    }
                    else if (myArray[intCountMyList].GetType() == typeof(ObjectTypeEnum))
                    {
                        if ((ObjectTypeEnum)myArray[intCountMyList] == ObjectTypeEnum.Vector)
                        {
                            strValue = strValue + "2" + ",";
                        }
                        if ((ObjectTypeEnum)myArray[intCountMyList] == ObjectTypeEnum.IMAGE)
                        {
                            strValue = strValue + "0" + ",";
                        }
                        if ((ObjectTypeEnum)myArray[intCountMyList] == ObjectTypeEnum.Tin)
                        {
                            strValue = strValue + "1" + ",";
                        }
                    }
                    else
                    {
                        strValue = strValue + myArray[intCountMyList] + ",";
                    }
                }
            }
            strValue = strValue.Substring(0, strValue.Length - 1);
            string strName1 = string.Empty;
            for (int intCountSV = 0; intCountSV < myList.Count; intCountSV++)
            {
                strName1 = strName1 + strName[intCountSV] + ",";
            }
            strName1 = strName1.Substring(0, strName1.Length - 1);
            string strInsert = "insert into " + FGeneralClass.TableName + "(" + strName1 + ") values (" + strValue + ")";
            oraCommand.Connection = oraConnection;
            oraCommand.CommandText = strInsert;
            oraCommand.ExecuteNonQuery();
            oraConnection.Close();

        }
        /// <summary>
        /// 删除图幅层属性，  
        /// </summary>
        /// <param name="Name">主键</param>
        public void DeleteVectorSheet(string Name)
        {
            //设置矢量层类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_SpatialSheet];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            // Deletes by the SLCMC column matching Name, not by SLCID, so every vector sheet with
            // that SLCMC value is removed in one call. No match raises an exception.
            oraConnection.ConnectionString = ConnectionDataBase();
            oraConnection.Open();
            string strSql = string.Empty;
            strSql = "Delete from " + FGeneralClass.TableName + " where ";
            strSql = strSql + "SLCMC = :SLCMC";
            OracleCommand oraCommand = new OracleCommand(strSql, oraConnection);
            oraCommand.Parameters.Add(CreateOraParam("SLCMC", Name));
            int intCount = oraCommand.ExecuteNonQuery();
            if (intCount == 0)
            {
                throw new Exception("要删除的数据信息不存在！");
            }
            oraConnection.Close();
        }
        /// <summary>
        /// 更新图幅层属性，  
        /// </summary>
        /// <param name="spatialSheet">矢量图幅数据内容</param>
        public void UpdateVectorSheet(SpatialSheet spatialSheet)
        {
            //设置矢量层类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_SpatialSheet];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            // Mirror of UpdateRasterSheet for spatial sheets, keyed on SLCID. The branch order
            // differs, with ObjectTypeEnum tested before arrays, but the codes written are the
            // same.
            oraConnection.ConnectionString = ConnectionDataBase();
            OracleCommand oraCommand = new OracleCommand();
            oraConnection.Open();
            ArrayList myList = new ArrayList(), strName = new ArrayList();
            int intCountClassDef = FGeneralClass.classDefs.Count;
            for (int intCountCD = 0; intCountCD < intCountClassDef; intCountCD++)
            {
                if (FGeneralClass.classDefs[intCountCD].RefClassType == RefClassTypeEnum.Normal)
                {
                    strName.Add(FGeneralClass.classDefs[intCountCD].ColumnName);
                    myList.Add(FGeneralClass.classDefs[intCountCD].AttrName);
                }
            }
            object[] myArray = new object[myList.Count];
            for (int intCount = 0; intCount < myList.Count; intCount++)
            {
                myArray[intCount] = spatialSheet.GetAttrByName((string)myList[intCount]);
            }
            string strValue = string.Empty;
            for (int intCount = 0; intCount < myList.Count; intCount++)
            {
                if (myArray[intCount] == null)
                {
                    strValue = strValue + strName[intCount] + "= null" + ",";
                    continue;
                }
                else
                {
                    if (myArray[intCount].GetType() == typeof(string))
                    {
                        string paraName = "pv" + intCount;
                        oraCommand.Parameters.Add(CreateOraParam(paraName, myArray[intCount]));
                        strValue = strValue + strName[intCount] + " " + "=:" + paraName + ",";
                    }
                    else if (myArray[intCount].GetType() == typeof(bool))
                    {
                        if (!(bool)(myArray[intCount]))
                        {
                            strValue = strValue + strName[intCount] + "=" + 0 + ",";
                        }
                        else
                        {
                            strValue = strValue + strName[intCount] + "=" + 1 + ",";
                        }
                    }
                    else if (myArray[intCount].GetType() == typeof(ObjectTypeEnum))
                    {
                        if ((ObjectTypeEnum)myArray[intCount] == ObjectTypeEnum.Vector)
                        {
                            strValue = strValue + strName[intCount] + "=" + 2 + ",";
                        }
                        if ((ObjectTypeEnum)myArray[intCount] == ObjectTypeEnum.IMAGE)
                        {
                            strValue = strValue + strName[intCount] + "=" + 0 + ",";
                        }
                        if ((ObjectTypeEnum)myArray[intCount] == ObjectTypeEnum.Tin)
                        {
                            strValue = strValue + strName[intCount] + "=" + 1 + ",";
                        }
                    }
                    else if (myArray[intCount].GetType().IsArray)
                    {
                        string paraName = (string)myList[intCount];
                        oraCommand.Parameters.Add(paraName, OracleType.Blob);
                        oraCommand.Parameters[paraName].Value = myArray[intCount];
                        strValue = strValue + strName[intCount] + "=:" + paraName + ",";
                    }
                    else
                    {
                        strValue = strValue + strName[intCount] + "=" + myArray[intCount] + ",";
                    }
                }
            }
            strValue = strValue.Substring(0, strValue.Length - 1);
            string strUpdate = "update " + FGeneralClass.TableName + " set " + strValue + " where SLCID = :pKeyID";
            oraCommand.Parameters.Add(CreateOraParam("pKeyID", spatialSheet.ObjectID));
            oraCommand.CommandText = strUpdate;
            oraCommand.Connection = oraConnection;
            int intCount1 = oraCommand.ExecuteNonQuery();
            if (intCount1 == 0)
            {
                throw new Exception("更新的数据信息不存在！");
            }
            oraConnection.Close();
        }
        /// <summary>
        /// 增加一幅图， 
        /// </summary>
        /// <param name="map">图数据内容</param>
        public void AddMap(Map map)
        {
            //设置图类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_MAP];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            // Inserts one row into the map class table using the same encoding as AddRasterSheet,
            // and additionally writes CSPointConstants values as integer codes.
            oraConnection.ConnectionString = ConnectionDataBase();
            OracleCommand oraCommand = new OracleCommand();
            oraConnection.Open();
            ArrayList myList = new ArrayList(), strName = new ArrayList();
            int intCountClassDef = FGeneralClass.classDefs.Count;
            for (int intCountCD = 0; intCountCD < intCountClassDef; intCountCD++)
            {
                if (FGeneralClass.classDefs[intCountCD].RefClassType == RefClassTypeEnum.Normal)
                {
                    strName.Add(FGeneralClass.classDefs[intCountCD].ColumnName);
                    myList.Add(FGeneralClass.classDefs[intCountCD].AttrName);
                }
            }
            object[] myArray = new object[myList.Count];
            string strValue = string.Empty;
            for (int intCountMyList = 0; intCountMyList < myList.Count; intCountMyList++)
            {
                myArray[intCountMyList] = map.GetAttrByName((string)(myList[intCountMyList]));
                if (myArray[intCountMyList] == null)
                {
                    strValue += "null,";
                    continue;
                }
                else
                {
                    if (myArray[intCountMyList].GetType() == typeof(string))
                    {
                        string paraName = "pv" + intCountMyList;
                        oraCommand.Parameters.Add(CreateOraParam(paraName, myArray[intCountMyList]));
                        strValue = strValue + ":" + paraName + ",";
                    }
                    else if (myArray[intCountMyList].GetType() == typeof(bool))
                    {
                        if (!(bool)myArray[intCountMyList])
                        {
                            strValue = strValue + "0" + ",";
                        }
                        else
                        {
                            strValue = strValue + "1" + ",";
                        }
                    }
                    else if (myArray[intCountMyList].GetType().IsArray)
                    {
                        string paraName = (string)myList[intCountMyList];
                        oraCommand.Parameters.Add(paraName, OracleType.Blob);
                        oraCommand.Parameters[paraName].Value = myArray[intCountMyList];
                        strValue = strValue + ":" + paraName + ",";
                    }
                    else if (myArray[intCountMyList].GetType() == typeof(CSPointConstants))
                    {
                        // CSPointConstants are written as SOUTHEAST 0, NORTHWEST 1, NORTHEAST 2,
                        // BOTTOM 3, TOP 4, SOUTHWEST 5, CENTER 6, RIGHT 7, LEFT 8, UPPER_RIGHT 9,
                        // UPPER_LEFT 10, LOWER_LEFT 11 and CENTER_LEFT 12. UpdateMap writes the
                        // same codes, and the two must stay in step.
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.NORTHEAST)
                        {
                            strValue = strValue + "2" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.NORTHWEST)
                        {
                            strValue = strValue + "1" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.SOUTHEAST)
                        {
                            strValue = strValue + "0" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.SOUTHWEST)
                        {
                            strValue = strValue + "5" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.TOP)
                        {
                            strValue = strValue + "4" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.BOTTOM)
                        {
                            strValue = strValue + "3" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.LEFT)
                        {
                            strValue = strValue + "8" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.RIGHT)
                        {
                            strValue = strValue + "7" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.CENTER)
                        {
                            strValue = strValue + "6" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.CENTER_LEFT)
                        {
                            strValue = strValue + "12" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.LOWER_LEFT)
                        {
                            strValue = strValue + "11" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.UPPER_LEFT)
                        {
                            strValue = strValue + "10" + ",";
                        }
                        if ((CSPointConstants)myArray[intCountMyList] == CSPointConstants.UPPER_RIGHT)
                        {
                            strValue = strValue + "9" + ",";
                        }
                    }
                    else
                    {
                        strValue = strValue + myArray[intCountMyList] + ",";
                    }
                }
            }
            // Trims the last comma; the column list built below goes through the same trim.
            strValue = strValue.Substring(0, strValue.Length - 1);

            string strName1 = string.Empty;
            for (int intCount = 0; intCount < myList.Count; intCount++)
            {
                strName1 = strName1 + strName[intCount] + ",";
            }
            strName1 = strName1.Substring(0, strName1.Length - 1);
            string strInsert = "insert into " + FGeneralClass.TableName + "(" + strName1 + ") values (" + strValue + ")";

            oraCommand.Connection = oraConnection;
            oraCommand.CommandText = strInsert;
            oraCommand.ExecuteNonQuery();
            oraConnection.Close();
        }
        /// <summary>
        /// 删除地图，  
        /// </summary>
        /// <param name="MapID">主键</param>
        public void DeleteMap(string MapID)
        {
            //设置图类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_MAP];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            // Deletes the map row by TID using ConnectionDataBase. The overload DeleteMap(Map,
            // string) does the same through the system's connection string. Link rows in sjzz_gx00
            // and sjzz_gx01 are left as they are.
            oraConnection.ConnectionString = ConnectionDataBase();
            oraConnection.Open();
            string strSql = string.Empty;
            strSql = "Delete from " + FGeneralClass.TableName + " where ";
            strSql = strSql + "TID = :TID";
            OracleCommand oraCommand = new OracleCommand(strSql, oraConnection);
            oraCommand.Parameters.Add(CreateOraParam("TID", MapID));
            int intCount = oraCommand.ExecuteNonQuery();
            if (intCount == 0)
            {
                throw new Exception("要删除的数据信息不存在！");
            }
            oraConnection.Close();
        }
        /// <summary>
        /// 更新地图，  
        /// </summary>
        /// <param name="map">地图数据内容</param>
        public void UpdateMap(Map map)
        {
            //设置图类
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_MAP];
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ConnectionDataBase();
            OracleCommand oraCommand = new OracleCommand();
            oraConnection.Open();
            // MyList collects column names and myList attribute names at the same positions;
            // values are read by attribute name and written by column name.
            ArrayList myList = new ArrayList(), strName = new ArrayList(), MyList = new ArrayList();
            int intCountClassDef = FGeneralClass.classDefs.Count;
            for (int intCountCD = 0; intCountCD < intCountClassDef; intCountCD++)
            {
                if (FGeneralClass.classDefs[intCountCD].RefClassType == RefClassTypeEnum.Normal)
                {
                    MyList.Add(FGeneralClass.classDefs[intCountCD].ColumnName);
                    myList.Add(FGeneralClass.classDefs[intCountCD].AttrName);
                }
            }
            object[] myArray = new object[myList.Count];
            for (int intCount = 0; intCount < myList.Count; intCount++)
            {
                myArray[intCount] = map.GetAttrByName((string)(myList[intCount]));
            }
            string strValue = string.Empty;
            for (int intCount = 0; intCount < myList.Count; intCount++)
            {
                if (myArray[intCount] == null)
                {

                    // Null attributes become "col= null", clearing that column in the row.
                    strValue = strValue + MyList[intCount] + "= null" + ",";
                    continue;
                }
                else
                {
                    if (myArray[intCount].GetType() == typeof(string))
                    {
                        string paraName = "pv" + intCount;
                        oraCommand.Parameters.Add(CreateOraParam(paraName, myArray[intCount]));
                        strValue = strValue + MyList[intCount] + " " + "=:" + paraName + ",";
                    }
                    else if (myArray[intCount].GetType() == typeof(bool))
                    {
                        if (!(bool)(myArray[intCount]))
                        {
                            strValue = strValue + MyList[intCount] + "=" + 0 + ",";
                        }
                        else
                        {
                            strValue = strValue + MyList[intCount] + "=" + 1 + ",";
                        }
                    }
                    else if (myArray[intCount].GetType().IsArray)
                    {
                        string paraName = (string)myList[intCount];
                        oraCommand.Parameters.Add(paraName, OracleType.Blob);
                        oraCommand.Parameters[paraName].Value = myArray[intCount];
                        strValue = strValue + MyList[intCount] + "=:" + paraName + ",";
                    }
                    else if (myArray[intCount].GetType() == typeof(CSPointConstants))
                    {
                        // Uses the same CSPointConstants codes as AddMap, written here as col=code
                        // pairs.
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.NORTHEAST)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 2 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.NORTHWEST)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 1 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.SOUTHEAST)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 0 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.SOUTHWEST)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 5 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.TOP)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 4 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.BOTTOM)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 3 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.LEFT)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 8 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.RIGHT)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 7 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.CENTER)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 6 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.CENTER_LEFT)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 12 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.LOWER_LEFT)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 11 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.UPPER_LEFT)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 10 + ",";
                        }
                        if ((CSPointConstants)myArray[intCount] == CSPointConstants.UPPER_RIGHT)
                        {
                            strValue = strValue + MyList[intCount] + "=" + 9 + ",";
                        }
                    }
                    else
                    {
                        strValue = strValue + MyList[intCount] + "=" + myArray[intCount] + ",";
                    }
                }
            }
            strValue = strValue.Substring(0, strValue.Length - 1);
            // The row is chosen by map.ObjectID, bound as pKeyID; zero rows updated raises an
            // exception.
            string strUpdate = "update " + FGeneralClass.TableName + " set " + strValue + " where TID = :pKeyID";
            oraCommand.Parameters.Add(CreateOraParam("pKeyID", map.ObjectID));
            oraCommand.CommandText = strUpdate;
            oraCommand.Connection = oraConnection;
            int intCount1 = oraCommand.ExecuteNonQuery();
            if (intCount1 == 0)
            {
                throw new Exception("更新的数据信息不存在！");
            }
            oraConnection.Close();
        }


        /// <summary>
        /// 获取当前图册四至Range
        /// </summary>
        /// <param name="CatalogID">图册ID</param>
        /// <returns></returns>

        public Range GetCatalogRange(string CatalogID,string SysID)
        {
            // Returns the bounding range of all maps in a catalog: the smallest XLOW and YLOW and
            // the largest XHIGH and YHIGH over rows with that TCID. For example, maps with XLOW 10
            // and 20 and XHIGH 30 and 50 give XLow 10 and XHigh 50. An empty ID gives null.
            if (CatalogID != "")
            {
                MetaClasses metaClasses = GetMetaClassesBySysID(SysID);
                // "图" is the same class name as SMCN_MAP.
                FGeneralClass = (GeneralClass)metaClasses["图"];
                OracleConnection oraConnection = new OracleConnection();
                oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                string Columns = string.Empty;
                oraConnection.Open();
                int index = 0;
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Normal)
                    {

                        // Only columns named exactly XLOW, YLOW, XHIGH and YHIGH are aggregated,
                        // each aliased to its attribute name. The reads below look them up as XLOW
                        // and so on, so those attributes must carry the same names as their
                        // columns.
                        if (FGeneralClass.classDefs[i].ColumnName == "XLOW" || FGeneralClass.classDefs[i].ColumnName == "YLOW")
                        {
                            string TempColumns = "MIN(" + FGeneralClass.classDefs[i].ColumnName + ")" + FGeneralClass.classDefs[i].AttrName + ",";
                            Columns += TempColumns;
                        }
                        if (FGeneralClass.classDefs[i].ColumnName == "XHIGH" || FGeneralClass.classDefs[i].ColumnName == "YHIGH")
                        {
                            string TempColumns = "MAX(" + FGeneralClass.classDefs[i].ColumnName + ")" + FGeneralClass.classDefs[i].AttrName + ",";
                            Columns += TempColumns;

                        }
                    }
                }
                Columns = Columns.Substring(0, Columns.Length - 1);
                OracleCommand oraCommand = new OracleCommand();
                oraCommand.CommandText = "select " + Columns + " from " + FGeneralClass.TableName + " where sjzz_t00.TCID=:CatalogID";
                oraCommand.Parameters.Add(CreateOraParam("CatalogID", CatalogID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
                oraConnection.Close();

                Range range = new Range();

                // The aggregate gives one row of nulls for a catalog without maps.
                if (dt.Rows.Count == 0 || dt.Rows[0]["XLOW"] == DBNull.Value)
                {
                    range = null;
                }
                else
                {
                    // Each aggregate is turned into text and parsed back with double.Parse, so it
                    // must print as a number that double.Parse accepts.
                    range.XLow = double.Parse(dt.Rows[0]["XLOW"].ToString());
                    range.YLow = double.Parse(dt.Rows[0]["YLOW"].ToString());
                    range.XHigh = double.Parse(dt.Rows[0]["XHIGH"].ToString());
                    range.YHigh = double.Parse(dt.Rows[0]["YHIGH"].ToString());
                }

                return range;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the GUID of the map containing a sheet entry. The entry row found by SLCXID gives
        /// its SLCID, sjzz_gx01 maps that SLCID to a TID, and the map row with that TID supplies
        /// GUID. The result is null when no map matches, the first row's GUID when several maps
        /// share the sheet, and "" if the query itself throws.
        /// </summary>
        public string GetCoordSystemIDByEntryID(string EntryID, string SystemID)
        {
            string CoordSystemID = "";
            MetaClasses metaClasses = GetMetaClassesBySysID(SystemID);
            FGeneralClass = (GeneralClass)metaClasses["图"];
            GeneralClass gnClass = (GeneralClass)(metaClasses[SMCN_SheetEntry]);
            string TableName_SLG00 = "sjzz_gx01";
            //连接数据库
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SystemID);
            string strSql = string.Empty;
            oraConnection.Open();
            try
            {

                OracleCommand oraCommand = new OracleCommand();

                // The sheet entry table name comes from metadata while sjzz_gx01 is written out
                // literally, and TableName_SLG00 holds that same name.
                oraCommand.CommandText = "select " + FGeneralClass.TableName + ".guid from " + FGeneralClass.TableName + "," + gnClass.TableName + ",sjzz_gx01 where  " + "" + gnClass.TableName + ".slcxid=:SLCXID and " + gnClass.TableName + ".slcid=" + TableName_SLG00 + ".slcid and sjzz_gx01" + ".tid=" + FGeneralClass.TableName + ".tid";
                oraCommand.Parameters.Add(CreateOraParam(SMCN_SLCXID, EntryID));
                oraCommand.Connection = oraConnection;
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter();
                DataTable dt = new DataTable();
                oraDataAdapter.SelectCommand = oraCommand;
                oraDataAdapter.SelectCommand.ExecuteNonQuery();
                oraDataAdapter.Fill(dt);
               
                if (dt.Rows.Count == 0)
                {
                    CoordSystemID = null;
                }

                if (dt.Rows.Count >= 1)
                {
                    CoordSystemID = dt.Rows[0]["GUID"].ToString();
                }
                  
            }
            catch
            {
                oraConnection.Close();
                return CoordSystemID;
            }
            oraConnection.Close();
            return CoordSystemID;
        }

        /// <summary>
        /// 执行一条带参数的SQL语句，返回影响的行数
        /// </summary>
        internal int ExecuteSql(string SysID, string strSql, string[] ParamNames, object[] ParamValues)
        {
            // Runs one parameterised statement on the system's own connection and returns the
            // affected row count; the finally block closes the connection on both success and
            // exception. ParamNames and ParamValues pair up by index, and null values are bound as
            // DBNull through CreateOraParam.
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            oraConnection.Open();
            try
            {
                OracleCommand oraCommand = new OracleCommand(strSql, oraConnection);
                for (int i = 0; i < ParamNames.Length; i++)
                {
                    oraCommand.Parameters.Add(CreateOraParam(ParamNames[i], ParamValues[i]));
                }
                return oraCommand.ExecuteNonQuery();
            }
            finally
            {
                oraConnection.Close();
            }
        }

        /// <summary>
        /// 删除地图
        /// </summary>
        public void DeleteMap(Map map, string SystemID)
        {
            // Resolves the map table for SystemID, then deletes by TID. Zero affected rows is
            // reported as an exception, raised after ExecuteSql has already closed its connection.
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_MAP];
            if (ExecuteSql(SystemID, "Delete from " + FGeneralClass.TableName + " where TID = :TID", new string[] { "TID" }, new object[] { map.ObjectID }) == 0)
            {
                throw new Exception("要删除的数据信息不存在！");
            }
        }

        /// <summary>
        /// 建立图与光栅层的关系
        /// </summary>
        public void UpdateMapAndRasterSheetRelation(Map map, RasterSheet rasterSheet, string SystemID)
        {
            // Deleting the pair first means repeated calls leave exactly one (TID, GSCID) row
            // instead of duplicates. The delete and the insert run on separate connections with no
            // shared transaction, so a failed insert leaves the pair unlinked.
            DeleteMapAndRasterSheetRelation(map, rasterSheet, SystemID);
            ExecuteSql(SystemID, "insert into sjzz_gx00 (TID,GSCID) values (:TID,:GSCID)", new string[] { "TID", "GSCID" }, new object[] { map.ObjectID, rasterSheet.ObjectID });
        }

        /// <summary>
        /// 删除图与光栅层的关系
        /// </summary>
        public void DeleteMapAndRasterSheetRelation(Map map, RasterSheet rasterSheet, string SystemID)
        {
            // Removes every row for the pair; finding no such row is not an error here.
            ExecuteSql(SystemID, "Delete from sjzz_gx00 where TID = :TID and GSCID = :GSCID", new string[] { "TID", "GSCID" }, new object[] { map.ObjectID, rasterSheet.ObjectID });
        }

        /// <summary>
        /// 建立图与矢量层的关系
        /// </summary>
        public void UpdateMapAndSpatialSheetRelation(Map map, SpatialSheet spatialSheet, string SystemID)
        {
            // Same delete-then-insert pattern on sjzz_gx01, leaving one (TID, SLCID) row per pair.
            DeleteMapAndSpatialSheetRelation(map, spatialSheet, SystemID);
            ExecuteSql(SystemID, "insert into sjzz_gx01 (TID,SLCID) values (:TID,:SLCID)", new string[] { "TID", "SLCID" }, new object[] { map.ObjectID, spatialSheet.ObjectID });
        }

        /// <summary>
        /// 删除图与矢量层的关系
        /// </summary>
        public void DeleteMapAndSpatialSheetRelation(Map map, SpatialSheet spatialSheet, string SystemID)
        {
            // Removes every (TID, SLCID) row for the pair; GetVectorSheetsByMapID and
            // GetSheetBySheetID find sheets only through these rows.
            ExecuteSql(SystemID, "Delete from sjzz_gx01 where TID = :TID and SLCID = :SLCID", new string[] { "TID", "SLCID" }, new object[] { map.ObjectID, spatialSheet.ObjectID });
        }

        /// <summary>
        /// 设置层项的标签
        /// </summary>
        public void UpdateSheetEntryAndEntryLabelRelation(SheetEntry sheetEntry, EntryLabel entryLabel, string SystemID)
        {
            // Sets the entry's ENTRYLABELID, the value GetEntryLabelIDByEntryID reads back. An
            // entry that already holds another label is overwritten, and a missing entry updates
            // nothing without raising an error.
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_SheetEntry];
            ExecuteSql(SystemID, "update " + FGeneralClass.TableName + " set ENTRYLABELID = :BQID where SLCXID = :SLCXID", new string[] { "BQID", "SLCXID" }, new object[] { entryLabel.ObjectID, sheetEntry.ObjectID });
        }

        /// <summary>
        /// 删除层项与标签的关系
        /// </summary>
        public void DeleteSheetEntryAndEntryLabelRelation(SheetEntry sheetEntry, EntryLabel entryLabel, string SystemID)
        {
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_SheetEntry];
            // The extra ENTRYLABELID condition clears the label only while the entry still points
            // at this label. With a different label, or a null label ObjectID, nothing changes.
            ExecuteSql(SystemID, "update " + FGeneralClass.TableName + " set ENTRYLABELID = null where SLCXID = :SLCXID and ENTRYLABELID = :BQID", new string[] { "BQID", "SLCXID" }, new object[] { entryLabel.ObjectID, sheetEntry.ObjectID });
        }

        /// <summary>
        /// 设置层项的成图规则组
        /// </summary>
        public void UpdateSheetEntryAndMapRuleGroupRelation(SheetEntry sheetEntry, MapRuleGroup mapRuleGroup, string SystemID)
        {
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_SheetEntry];
            // Writes CTGZZID on the sheet entry class table, while GetMapRuleGroupIDBySheetEntryID
            // reads it from sjzz_sl01, so the two agree only when that class's TableName is
            // sjzz_sl01.
            ExecuteSql(SystemID, "update " + FGeneralClass.TableName + " set CTGZZID = :CXID where SLCXID = :SLCXID", new string[] { "CXID", "SLCXID" }, new object[] { mapRuleGroup.ObjectID, sheetEntry.ObjectID });
        }

        /// <summary>
        /// 删除层项与成图规则组的关系
        /// </summary>
        public void DeleteSheetEntryAndMapRuleGroupRelation(SheetEntry sheetEntry, MapRuleGroup mapRuleGroup, string SystemID)
        {
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_SheetEntry];
            // As with the label, CTGZZID is cleared only while it still equals this rule group's
            // ObjectID.
            ExecuteSql(SystemID, "update " + FGeneralClass.TableName + " set CTGZZID = null where SLCXID = :SLCXID and CTGZZID = :CXID", new string[] { "CXID", "SLCXID" }, new object[] { mapRuleGroup.ObjectID, sheetEntry.ObjectID });
        }

        /// <summary>
        /// 获取根图册下的图册
        /// </summary>
        public MapCatalogs GetMapCatalogs(string UserID, string SysID, bool DifferentRight, out int IsOnlyRead)
        {
            // IsOnlyRead is assigned first, so the out parameter is set on every path.
            // GetMapCatalog builds the whole tree, maps included, and only its child catalogs are
            // returned, or an empty collection when it finds no catalog.
            IsOnlyRead = 0;
            MapCatalog tmpMapCatalog = GetMapCatalog(SysID);
            return tmpMapCatalog == null ? new MapCatalogs() : tmpMapCatalog.MapCatalogs;
        }

        /// <summary>
        /// 根据图ID获取图表中的行
        /// </summary>
        public DataTable GetMapFullByMapID(string MapID, string SysID, string Version)
        {
            // Loads the entire map table and keeps the rows whose TID text equals MapID exactly.
            // Clone copies the columns without rows so that ImportRow can add the matches with
            // their values; no match gives an empty table with the full schema.
            DataTable dt = GetMapServerInfo(SysID);
            DataTable dtMap = dt.Clone();
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["TID"].ToString() == MapID)
                {
                    dtMap.ImportRow(dr);
                }
            }
            return dtMap;
        }

        /// <summary>
        /// 根据层ID获取光栅层或矢量层（从与层相关联的图中查找）
        /// </summary>
        public Sheet GetSheetBySheetID(string SheetID, string SysID)
        {
            // The connection is never opened here; OracleDataAdapter.Fill opens a closed
            // connection itself and closes it again when done.
            OracleConnection oraConnection = new OracleConnection();
            oraConnection.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            // UNION searches both link tables for the sheet ID and drops duplicate TIDs, so a map
            // linked through both tables is visited only once.
            OracleCommand oraCommand = new OracleCommand("select TID from sjzz_gx00 where GSCID = :ID union select TID from sjzz_gx01 where SLCID = :ID", oraConnection);
            oraCommand.Parameters.Add(CreateOraParam("ID", SheetID));
            DataTable dt = new DataTable();
            new OracleDataAdapter(oraCommand).Fill(dt);
            foreach (DataRow dr in dt.Rows)
            {
                // Raster sheets come first in the merged list, so if a raster and a vector sheet
                // share the ID, the raster one is returned. The first map that holds the sheet
                // supplies the answer, and null means no linked map contains it.
                Sheets tmpSheets = GetRasterSheetsByMapID(dr["TID"].ToString(), SysID);
                Sheets tmpVectorSheets = GetVectorSheetsByMapID(dr["TID"].ToString(), SysID);
                for (int i = 0; i < tmpVectorSheets.Count; i++)
                {
                    tmpSheets.Append(tmpVectorSheets[i]);
                }
                for (int i = 0; i < tmpSheets.Count; i++)
                {
                    if (tmpSheets[i].ObjectID == SheetID)
                    {
                        return (Sheet)tmpSheets[i];
                    }
                }
            }
            return null;
        }
    }
}
