/*
 * Reads and writes line styles, strokes and the stroke records attached to a line style in an
 * Oracle database. Select, insert and update statements are built from metadata class definitions
 * rather than from fixed column lists. Each query or write method looks up a GeneralClass by one
 * of the name constants, stores it in the shared FGeneralClass field, and walks its classDefs to
 * build the column list. Reads take a SysID, which picks both the metadata and the connection
 * string; writes use the default metadata and build the connection string from
 * FGeneralClass.dBSource, so FGeneralClass must be assigned first. Query results come back as
 * DataTables whose columns are aliased to attribute names, and each row is copied into an entity
 * through SetAttrByName.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

//程序集引用
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.LineStyleEntity;
using TALDANEX.Server.Service;

namespace TALDANEX.Server.SubServers
{
    /// <summary>
    /// Holds no per-request state apart from FGeneralClass, which every query or write method
    /// overwrites before using it. Because GetStrokeInfos reassigns the field in the middle of
    /// GetLineStylesByName, no method may rely on FGeneralClass keeping the value it had before
    /// another method in this class was called.
    /// </summary>
    public class LineStyleServer : SubServer, ILineStyleServer
    {
       #region field

        /// <summary>
        /// 线型相关类的名字常量
        /// </summary>
        private const string SMCN_LineStyles1 = "划";
        /// <summary>
        /// Keys into MetaClasses. SMCN_LineStyles1 selects the class that the stroke methods read
        /// and write, SMCN_LineStyles2 selects the class used by the line-style methods, and
        /// SMCN_LineStyles4 selects the class that GetStrokeInfos reads for one line style.
        /// </summary>
        private const string SMCN_LineStyles2 = "线型";
       private const string SMCN_LineStyles3 = "线型集合";
       private const string SMCN_LineStyles4 = "划信息";

       /// <summary>
       /// Compared against AttrName to pick the name attribute. It is also used as a DataTable
       /// column name when reading names back, which works because every select aliases each column
       /// to its AttrName.
       /// </summary>
       private const string LineStyle_XHMC = "NAME";

       /// <summary>
       /// 线型相关的类
       /// </summary>
        private GeneralClass FGeneralClass;
	
        #endregion

        #region method

        /// <summary>
        /// P/Invoke bindings to the DESEncrypt and DESUnEncrypt exports of DataEncrypt.dll. No
        /// CharSet is given, so both string arguments are marshalled with the default ANSI
        /// conversion.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("DataEncrypt.dll", 
		EntryPoint = "DESEncrypt")]        
		public static extern String DESEncrypt(String Value, string Key);
        [System.Runtime.InteropServices.DllImport("DataEncrypt.dll", 
		EntryPoint = "DESUnEncrypt")]        
		public static extern String DESUnEncrypt(String Value, string Key);
        

        /// <summary>
        /// Default metadata with no system id. The write methods use it, while the read methods go
        /// through GetMetaClassesBySysID instead.
        /// </summary>
        private MetaClasses DataMetaClasses
        {
            get { return ServiceEnvironment.Environment.GetMetaClasses(); }
        }

        /// <summary>
        /// Metadata for one system. It is paired in every read method with GetConnectionString for
        /// the same SysID, so the table and the database match.
        /// </summary>
        private MetaClasses GetMetaClassesBySysID(string SysID)
        {
            return ServiceEnvironment.Environment.GetMetaClasses(SysID);
        }

        
		/// <summary>
        /// 连接数据字符串,返回string 字符串
        /// </summary>
        /// <returns></returns>
	    public string ConnectionDataBase()
        {
            // Builds the connection string from the dBSource of whatever FGeneralClass currently
            // holds. Callers therefore assign FGeneralClass before calling this. Pooling lets the
            // open-and-close pattern used by each method reuse physical connections.
            OracleConnectionStringBuilder ConnStrBuilder = new OracleConnectionStringBuilder();
            ConnStrBuilder.Pooling = true;
            ConnStrBuilder.DataSource = FGeneralClass.dBSource.dBSource;
            ConnStrBuilder.UserID = FGeneralClass.dBSource.UserName;
            ConnStrBuilder.Password = FGeneralClass.dBSource.UserPWD;
            return ConnStrBuilder.ConnectionString;
        }

        /// <summary>
        /// 创建一个数据库参数类
        /// </summary>
        /// <param name="ParamName"></param>
        /// <param name="ParamValue"></param>
        /// <returns></returns>
        /// <summary>
        /// Drops the unstored attribute names (the positions in IntArr) so that the names line up
        /// with the column names.
        /// </summary>
        private static string[] StoredAttrNames(string[] AttrNames, ArrayList IntArr)
        {
            // The result length is the total number of attributes minus the skipped positions, so
            // IntArr must hold distinct, in-range indexes. For example, with 4 names and IntArr
            // {1}, the array has 3 slots and receives names 0, 2 and 3 in their original order.
            string[] PropertyValueNames = new string[AttrNames.Length - IntArr.Count];
            for (int i = 0, k = 0; i < AttrNames.Length; i++)
            {
                // ArrayList.Contains compares boxed ints by value, so the int positions stored by
                // the callers match i here.
                if (!IntArr.Contains(i))
                {
                    PropertyValueNames[k++] = AttrNames[i];
                }
            }
            return PropertyValueNames;
        }

        /// <summary>
        /// The result columns of the custom attributes. IsCustom is indexed by metadata position,
        /// and only PropertyClass entries add a column, so the column position is counted apart.
        /// </summary>
        private List<string> CustomColumnNames(bool[] IsCustom, DataTable dataResult)
        {
            List<string> list = new List<string>();
            // Example: classDefs [A property, B non-property, C property and custom] produce
            // result columns [A, C]. Here i=0 gives c=0, i=1 is skipped without advancing c, and
            // i=2 gives c=1, so Columns[1], which is C, is returned.
            for (Int32 i = 0, c = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].RefClassType != RefClassTypeEnum.PropertyClass)
                {
                    continue;
                }
                if (IsCustom[i])
                {
                    list.Add(dataResult.Columns[c].ToString());
                }
                c++;
            }
            return list;
        }

        /// <summary>
        /// Substitutes DBNull.Value for null so that a null argument binds as SQL NULL instead of
        /// leaving the parameter without a value.
        /// </summary>
        private OracleParameter CreateOraParam(string ParamName, Object ParamValue)
        {
            OracleParameter param = new OracleParameter();
            param.ParameterName = ParamName;
            if (ParamValue != null)
                param.Value = ParamValue;
            else
                param.Value = DBNull.Value;
            return param;
        }

        /// <summary>
		/// 获取全部线型名
		/// </summary>
        /// <returns></returns>
        public string [] GetLineStyleNames(string SysID)
        {
            FGeneralClass = new GeneralClass();
            LineStyles linestyles = new LineStyles();
            OracleConnection Conn = new OracleConnection();
            MetaClasses mc = this.GetMetaClassesBySysID(SysID);

            FGeneralClass = (GeneralClass)mc[SMCN_LineStyles2];
            string CmdTxt = "Select ";
            Conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);

            Conn.Open();

            string AttrName = string.Empty;
            // Only property-class entries are considered. An entry whose AttrName equals
            // LineStyle_XHMC is selected under that alias, and an entry mapped to column XXMC sets
            // the name used to read the result back.
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.PropertyClass)
                {
                    if (FGeneralClass.classDefs[i].ColumnName == "XXMC")
                    {
                        AttrName = LineStyle_XHMC;
                    }
                    if (FGeneralClass.classDefs[i].AttrName == LineStyle_XHMC)
                    {
                        CmdTxt = CmdTxt + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                    }
                   
                }
            }
            // Removes the trailing comma left by the loop. At least one column must have been
            // appended, otherwise the space after Select is cut instead.
            CmdTxt = CmdTxt.Substring(0, CmdTxt.Length - 1);
            CmdTxt = CmdTxt + " from " + FGeneralClass.TableName;

            OracleCommand SqlCmd = new OracleCommand();
            SqlCmd.Connection = Conn;
            SqlCmd.CommandText = CmdTxt;
            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dataResult = new DataTable();
            oda.SelectCommand = SqlCmd;
            oda.SelectCommand.ExecuteNonQuery();
            oda.Fill(dataResult);
     
            // Fill has already copied all rows into dataResult, so the connection can be closed
            // before the rows are read.
            Conn.Close();

            String[] Names = new string[dataResult.Rows.Count];

            // With no rows the caller receives null, not an empty array. GetStokeNames returns an
            // empty array in the same case, so callers of the two methods handle empty results
            // differently.
            if (dataResult.Rows.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < dataResult.Rows.Count; i++)
            {
                // Reads by alias. AttrName holds LineStyle_XHMC only when a property entry is
                // mapped to XXMC; if none is, it stays empty and this column lookup has no match.
                Names[i] = dataResult.Rows[i][AttrName].ToString();
            }

            return Names;
        }
            
        /// <summary>
		/// 获取所有线型
		/// </summary>
		/// <returns></returns>
        public LineStyles GetLineStyles(String SysID)
        {
            FGeneralClass = new GeneralClass();
            LineStyles linestyles = new LineStyles();
            OracleConnection Conn = new OracleConnection();
            MetaClasses mc = this.GetMetaClassesBySysID(SysID);

            FGeneralClass = (GeneralClass)mc[SMCN_LineStyles2];
            string CmdTxt = "Select ";
            Conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);

            bool[] IsCustom;
            // IsCustom is indexed by metadata position; CustomColumnNames counts the result columns
            // apart, because only PropertyClass entries add a column.
            int nCustomPropCount = FGeneralClass.classDefs.Count;
            IsCustom = new bool[nCustomPropCount];
           
            Conn.Open();
            // Entries that are not property-class entries are neither selected nor flagged, so
            // their IsCustom slot stays false.
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.PropertyClass)
                {
                    IsCustom[i] = FGeneralClass.classDefs[i].IsCustom;
                    // Each column is selected as "ColumnName AttrName", so the DataTable column is
                    // named after the attribute. This is what lets SetAttrByName below take column
                    // names directly.
                    CmdTxt = CmdTxt + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                }
            }
            CmdTxt = CmdTxt.Substring(0, CmdTxt.Length - 1);
            CmdTxt = CmdTxt + " from " + FGeneralClass.TableName;
            OracleCommand SqlCmd = new OracleCommand();
            SqlCmd.Connection = Conn;
            SqlCmd.CommandText = CmdTxt;
            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dataResult = new DataTable();
            oda.SelectCommand = SqlCmd;         
            oda.SelectCommand.ExecuteNonQuery();
            oda.Fill(dataResult);
            Conn.Close();

            // Turns the per-metadata flags into the result column names of the custom attributes.
            // The same array is shared by every entity built from this result.
            List<string> list = CustomColumnNames(IsCustom, dataResult);
            string[] propertyNames = new string[list.Count];

            list.CopyTo(propertyNames);
            list.Clear();
            
            foreach (DataRow datarow in dataResult.Rows)
            {
                LineStyle linestyle = new LineStyle();

                // Every entity gets the custom-column name list before any attribute is set from
                // the row.
                linestyle.CustomProperties.SetPropertyNames(propertyNames);
                foreach (DataColumn dc in dataResult.Columns)
                {
                    // Copies every selected column, custom or not, by its aliased attribute name.
                    linestyle.SetAttrByName(dc.ColumnName, datarow[dc.ColumnName]);
                }
                linestyles.Append(linestyle);
            }

            return linestyles;
        }

        /// <summary>
		///根据线型的名称查询某一线型
		/// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public LineStyles GetLineStylesByName(string Name, string SysID)
        {
            // An empty name returns null without querying. A null name is not caught here; it
            // binds as SQL NULL, and the comparison XXMC = NULL matches no row, so an empty
            // collection is returned.
            if (Name != "")
            {
                FGeneralClass = new GeneralClass();
                LineStyles linestyles = new LineStyles();
                MetaClasses mc = this.GetMetaClassesBySysID(SysID);

                FGeneralClass = (GeneralClass)mc[SMCN_LineStyles2];
                OracleConnection Conn = new OracleConnection();
                Conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                string CmdTxt = "Select ";

                bool[] IsCustom;
                int nCustomPropCount = FGeneralClass.classDefs.Count;
                IsCustom = new bool[nCustomPropCount];

                Conn.Open();
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.PropertyClass)
                    {
                        IsCustom[i] = FGeneralClass.classDefs[i].IsCustom;
                        CmdTxt = CmdTxt + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                    }
                }
                CmdTxt = CmdTxt.Substring(0, CmdTxt.Length - 1);
                // The name is bound through the :Name parameter rather than spliced into the text.
                // The table and column names still come from metadata.
                CmdTxt = CmdTxt + " from " + FGeneralClass.TableName + " where XXMC=:Name";

                OracleCommand SqlCmd = new OracleCommand();
                SqlCmd.Connection = Conn;
                SqlCmd.CommandText = CmdTxt;
                SqlCmd.Parameters.Add(CreateOraParam("Name", Name));
                OracleDataAdapter oda = new OracleDataAdapter();
                DataTable dataResult = new DataTable();
                oda.SelectCommand = SqlCmd;
                oda.SelectCommand.ExecuteNonQuery();
                oda.Fill(dataResult);
                Conn.Close();

                List<string> list = CustomColumnNames(IsCustom, dataResult);
                string[] propertyNames = new string[list.Count];

                list.CopyTo(propertyNames);
                list.Clear();

                LineStyle linestyle = new LineStyle();
                if (dataResult.Rows.Count == 0)
                {
                    linestyle = null;
                }

                // Rows are turned into line styles in query order. With no rows the returned
                // collection is empty rather than null.
                if (dataResult.Rows.Count >= 0)
                {
                    foreach (DataRow datarow in dataResult.Rows)
                    {
                        LineStyle r_linestyle = new LineStyle();
                        r_linestyle.CustomProperties.SetPropertyNames(propertyNames);
                        foreach (DataColumn dc in dataResult.Columns)
                        {
                            r_linestyle.SetAttrByName(dc.ColumnName, datarow[dc.ColumnName]);
                        }
                        //Set Stroke
                        GetStrokeInfos(r_linestyle, SysID);
                        
                        // By this point GetStrokeInfos has run its own query on a new connection
                        // and has reassigned FGeneralClass to the stroke-info class. The loop only
                        // uses dataResult and propertyNames, so that reassignment does not affect
                        // it.
                        linestyles.Append(r_linestyle);
                    }
                }

                return linestyles;
            }
            else
            {
                return null;
            }
        }
       
        /// <summary>
		/// 获取划图的相关信息
		/// </summary>
		/// <param name="linestyle"></param>
        private void GetStrokeInfos(LineStyle linestyle, String SysID)
        {
            MetaClasses mc = this.GetMetaClassesBySysID(SysID);

            // Overwrites the shared field, so after this call FGeneralClass no longer describes
            // the line-style class that the caller looked up.
            FGeneralClass = (GeneralClass)mc[SMCN_LineStyles4];
            OracleConnection Conn = new OracleConnection();
            string CmdTxt = "Select ";

            bool[] IsCustom;
            int nCustomPropCount = FGeneralClass.classDefs.Count;
            IsCustom = new bool[nCustomPropCount];

            Conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            Conn.Open();
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.PropertyClass)
                {
                    IsCustom[i] = FGeneralClass.classDefs[i].IsCustom;
                    CmdTxt = CmdTxt + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                }
            }
            CmdTxt = CmdTxt.Substring(0, CmdTxt.Length - 1);
            // Stroke records are matched to the line style by its ObjectID through the XXID
            // column, bound as :ObjectID.
            CmdTxt = CmdTxt + " from " + FGeneralClass.TableName + " where XXID=:ObjectID";

            OracleCommand SqlCmd = new OracleCommand();
            SqlCmd.Connection = Conn;
            SqlCmd.CommandText = CmdTxt;
            SqlCmd.Parameters.Add(CreateOraParam("ObjectID", linestyle.ObjectID));
            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dataResult = new DataTable();
            oda.SelectCommand = SqlCmd;
            oda.SelectCommand.ExecuteNonQuery();
            oda.Fill(dataResult);
            Conn.Close();
            // Same column mapping as in the line-style queries: metadata positions are translated
            // to result columns by CustomColumnNames.
            List<string> list = CustomColumnNames(IsCustom, dataResult);
            string[] propertyNames = new string[list.Count];

            list.CopyTo(propertyNames);
            list.Clear();

            if (dataResult.Rows.Count >= 0)
            {
                foreach (DataRow datarow in dataResult.Rows)
                {
                    StrokeInfo r_strokeinfo = new StrokeInfo();
                    r_strokeinfo.CustomProperties.SetPropertyNames(propertyNames);
                    foreach (DataColumn dc in dataResult.Columns)
                    {
                        r_strokeinfo.SetAttrByName(dc.ColumnName, datarow[dc.ColumnName]);
                    }
                    
                    // Rows are appended to the line style's existing StrokeInfos, one StrokeInfo
                    // per matching row, in query order.
                    linestyle.StrokeInfos.Append(r_strokeinfo);
                }
                
            }
        }

        /// <summary>
		/// 获取全部划名
		/// </summary>
        /// <returns></returns>
        public string[] GetStokeNames(String SysID)
        {
            // Unlike GetLineStyleNames, this method does not create a fresh GeneralClass; the
            // metadata entry replaces FGeneralClass directly.
            MetaClasses mc = this.GetMetaClassesBySysID(SysID);
            
            FGeneralClass = (GeneralClass)mc[SMCN_LineStyles1];
            OracleConnection Conn = new OracleConnection();
            Conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            Conn.Open();

            string CmdTxt = "Select ";
            string AttrName = string.Empty;
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                // Any entry whose attribute name is LineStyle_XHMC is selected, whatever its
                // RefClassType. If none matches, the select list is empty, and the Substring below
                // cuts the space after Select.
                if (FGeneralClass.classDefs[i].AttrName == LineStyle_XHMC)
                {
                    CmdTxt = CmdTxt + FGeneralClass.classDefs[i].ColumnName + "  " + FGeneralClass.classDefs[i].AttrName + ",";
                }
                
            }
            CmdTxt = CmdTxt.Substring(0, CmdTxt.Length - 1);
            CmdTxt = CmdTxt + "  from  " + FGeneralClass.TableName;

            OracleCommand SqlCmd = new OracleCommand();
            SqlCmd.Connection = Conn;
            SqlCmd.CommandText = CmdTxt;
            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dataResult = new DataTable();
            oda.SelectCommand = SqlCmd;
            oda.SelectCommand.ExecuteNonQuery();
            oda.Fill(dataResult);
            Conn.Close();

            // The array is sized from the row count, so no rows yields an empty array rather than
            // null.
            string[] Names = new string[dataResult.Rows.Count];
            for (int i = 0; i < dataResult.Rows.Count; i++)
            {
                // The column is read by the alias LineStyle_XHMC given in the select list above.
                Names[i] = dataResult.Rows[i][LineStyle_XHMC].ToString();
            }

            return Names;
        }

        /// <summary>
		/// 获取所有划
		/// </summary>
		/// <returns></returns>
        public Strokes GetStrokes(String SysID)
        {
            
            MetaClasses mc = this.GetMetaClassesBySysID(SysID);
            
            FGeneralClass = (GeneralClass)mc[SMCN_LineStyles1];//划
            Strokes strokes = new Strokes();
            
            OracleConnection Conn = new OracleConnection();
            Conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
            bool[] IsCustom;
            int nCustomPropCount = FGeneralClass.classDefs.Count;
            IsCustom=new bool[nCustomPropCount];
            Conn.Open();
            string CmdTxt = "Select ";
            // Every entry is selected and flagged, not just property-class ones. As a result,
            // result column i corresponds to classDefs[i].
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                IsCustom[i] = FGeneralClass.classDefs[i].IsCustom;
                CmdTxt = CmdTxt + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
            }
            CmdTxt = CmdTxt.Substring(0, CmdTxt.Length - 1);
            CmdTxt = CmdTxt + "  from " + FGeneralClass.TableName;

            OracleCommand SqlCmd = new OracleCommand();
            SqlCmd.Connection = Conn;
            SqlCmd.CommandText = CmdTxt;
            OracleDataAdapter oda = new OracleDataAdapter();
            DataTable dataResult = new DataTable();
            oda.SelectCommand = SqlCmd;
            oda.SelectCommand.ExecuteNonQuery();
            oda.Fill(dataResult);
            Conn.Close();
            List<string> list = new List<string>();
            // Because of that one-to-one selection, IsCustom can be indexed by the result column
            // position directly instead of going through CustomColumnNames. For example, flags
            // [false, true] over columns [ID, COLOR] yield ["COLOR"].
            for (Int32 i = 0; i < dataResult.Columns.Count; i++)
            {
                if (IsCustom[i])
                {
                    list.Add(dataResult.Columns[i].ToString());
                }
            }
            string[] propertyNames = new string[list.Count];

            list.CopyTo(propertyNames);
            list.Clear();
            // One Stroke is built per result row and appended in query order; no rows leaves the
            // collection empty.
            foreach (DataRow datarow in dataResult.Rows)
            {
                Stroke stroke = new Stroke();
                if (dataResult.Rows.Count == 0)
                {
                    stroke = null;
                }

                if (dataResult.Rows.Count >= 1)
                {
                    stroke = new Stroke();
                    stroke.CustomProperties.SetPropertyNames(propertyNames);
                    foreach (DataColumn dc in dataResult.Columns)
                    {
                        
                        stroke.SetAttrByName(dc.ColumnName, datarow[dc.ColumnName]);

                    }
                    
                  
                    strokes.Append(stroke);
                }
            }

            return strokes;
        }
        
        /// <summary>
		/// 根据划的名称查询某一划的详细信息
		/// </summary>
		/// <param name="Name"></param>
        /// <returns></returns>
        public Strokes GetStrokesByName(string Name, String SysID)
        {
            // An empty name skips the query and returns null, as in GetLineStylesByName.
            FGeneralClass = new GeneralClass();
           
            if (Name != "")
            {
                Strokes strokes = new Strokes();
                MetaClasses mc = this.GetMetaClassesBySysID(SysID);

                FGeneralClass = (GeneralClass)mc[SMCN_LineStyles1];
                OracleConnection Conn = new OracleConnection();
                Conn.ConnectionString = ServiceEnvironment.Environment.GetConnectionString(SysID);
                // Starts empty so the loop collects only the column list. The "select" keyword and
                // the from clause are added around it when the command text is set.
                string CmdTxt = string.Empty;
                bool[] IsCustom;
                int nCustomPropCount = FGeneralClass.classDefs.Count;
                IsCustom = new bool[nCustomPropCount];
                Conn.Open();
                
                for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
                {
                    IsCustom[i] = FGeneralClass.classDefs[i].IsCustom;
                    CmdTxt = CmdTxt + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                   
                }
                CmdTxt = CmdTxt.Substring(0, CmdTxt.Length - 1);
                OracleCommand SqlCmd = new OracleCommand();
                // Strokes are matched by the XHMC column through the bound :Name parameter.
                SqlCmd.CommandText="select "+ CmdTxt +" from "+FGeneralClass.TableName+" where XHMC=:Name";
                SqlCmd.Parameters.Add(CreateOraParam("Name", Name));
                SqlCmd.Connection = Conn;
                OracleDataAdapter oda = new OracleDataAdapter();
                DataTable dataResult = new DataTable();
                oda.SelectCommand = SqlCmd;
                oda.SelectCommand.ExecuteNonQuery();
                oda.Fill(dataResult);
                
                Conn.Close();

                List<string> list = new List<string>();
                // As in GetStrokes, every entry was selected, so IsCustom lines up with result
                // column positions.
                for (Int32 i = 0; i < dataResult.Columns.Count; i++)
                {
                    if (IsCustom[i])
                    {
                        list.Add(dataResult.Columns[i].ToString());
                    }
                }
                string[] propertyNames = new string[list.Count];

                list.CopyTo(propertyNames);
                list.Clear();

                Stroke stroke = new Stroke();
                if (dataResult.Rows.Count == 0)
                {
                    stroke = null;
                }

                if (dataResult.Rows.Count >= 1)
                {
                    foreach (DataRow datarow in dataResult.Rows)
                    {
                        stroke = new Stroke();
                        stroke.CustomProperties.SetPropertyNames(propertyNames);
                        foreach (DataColumn dc in dataResult.Columns)
                        {
                            stroke.SetAttrByName(dc.ColumnName, datarow[dc.ColumnName]);
                        }
                        strokes.Append(stroke);
                    }
                }

                // Returns every matching stroke; no matching row gives an empty collection, not
                // null.
                return strokes;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
		/// 添加
		/// </summary>
		/// <param name="lineStyle"></param>
        public void AddLineStyle(LineStyle lineStyle)
        {
            FGeneralClass = new GeneralClass();
            // Writes use the default metadata rather than a SysID. This assignment must come
            // before ConnectionDataBase, which reads its dBSource.
            FGeneralClass =(GeneralClass)DataMetaClasses[SMCN_LineStyles2];

            OracleConnection Conn = new OracleConnection();
            Conn.ConnectionString = this.ConnectionDataBase();
            OracleCommand SqlCmd = new OracleCommand();
            Conn.Open();

            string[] AttrNames = new string[FGeneralClass.classDefs.Count];
            ArrayList IntArr = new ArrayList();
            ArrayList StringArr = new ArrayList();
            // Splits the metadata into positions without a column (IntArr) and column names in
            // metadata order (StringArr). Every attribute name is kept in AttrNames at its
            // metadata position.
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].ColumnName == null)
                {
                    IntArr.Add(i);
                }
                else
                {
                    StringArr.Add(FGeneralClass.classDefs[i].ColumnName);
                }
                AttrNames[i] = FGeneralClass.classDefs[i].AttrName;
            }
            // Drops the unstored attribute names so that PropertyValueNames[i] lines up with
            // StringArr[i]. For example, with attributes [a,b,c,d] and a null column at position
            // 2, the names a, b and d are kept, giving [a,b,d] next to the three column names.
            string[] PropertyValueNames = StoredAttrNames(AttrNames, IntArr);
            object[] AttrValues = new object[PropertyValueNames.Length];
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                // Values are fetched by attribute name, so AttrValues[i] lines up with both
                // PropertyValueNames[i] and StringArr[i].
                AttrValues[i] = lineStyle.GetAttrByName(PropertyValueNames[i]);
            }

            string str_values = string.Empty;
            // Each value becomes one item of the VALUES list in the column order. Null becomes the
            // literal null, strings become bind variables, entirety types become numeric codes,
            // arrays become BLOB parameters, and anything else is written as its ToString text.
            // For example, values [5, "Dash", byte[]] for attributes [ID, NAME, DATA] give
            // "5,:p2,:DATA" when the string sits at position 2.
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                if (AttrValues[i] == null)
                {
                    str_values += "null,";
                }
                else
                {
                    if (AttrValues[i].GetType() == typeof(string))
                    {
                        string paramName = "p" + i;
                        // The parameter name is built from the column position, so each string
                        // value gets its own distinct bind variable.
                        SqlCmd.Parameters.Add(CreateOraParam(paramName, AttrValues[i]));
                        str_values = str_values + ":" + paramName + ",";
                    }
                    else
                    {
                        if (AttrValues[i].GetType() == typeof(bool))
                        {
                            if ((bool)AttrValues[i] == true)
                            {
                                str_values = str_values + 0 + ",";
                            }
                            else
                            {
                                str_values = str_values + 1 + ",";
                            }
                        }
                        else
                        {
                            // Entirety types are stored as numeric codes: polyline 2, point 1,
                            // area 0.
                            if (AttrValues[i].GetType() == typeof(EntiretyTypeEnum))
                            {
                                if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etPolyLine)
                                {
                                    str_values = str_values + 2 + ",";
                                }
                                if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etPoint)
                                {
                                    str_values = str_values + 1 + ",";
                                }
                                if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etArea)
                                {
                                    str_values = str_values + 0 + ",";
                                }

                            }
                            else
                            {
                                // Arrays are bound as a BLOB parameter named after the attribute,
                                // not spliced into the text.
                                if (AttrValues[i].GetType().IsArray)
                                {
                                    string strName = PropertyValueNames[i];
                                    SqlCmd.Parameters.Add(strName, OracleType.Blob);
                                    SqlCmd.Parameters[strName].Value = AttrValues[i];
                                    str_values = str_values + ":" + strName + ",";
                                }
                                else
                                {
                                    // Other values, such as numbers, are written into the
                                    // statement as their ToString text.
                                    str_values = str_values + AttrValues[i] + ",";
                                }
                            }
                        }
                    }
                }
            }
            // Drops the trailing comma. At least one stored column is needed for this to leave a
            // valid list.
            str_values = str_values.Substring(0, str_values.Length - 1);

            string str_names = string.Empty;
            // Column names are taken in the same order as the values, so the insert pairs
            // StringArr[i] with value i.
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                str_names = str_names + StringArr[i] + ",";
            }
            str_names = str_names.Substring(0, str_names.Length - 1);
            // Example result: insert into T(ID,NAME,DATA) values (5,:p1,:DATA).
            string CmdTxt = "insert into " + FGeneralClass.TableName + "(" + str_names + ") values (" + str_values + ")";
            SqlCmd.Connection = Conn;
            SqlCmd.CommandText = CmdTxt;
            SqlCmd.ExecuteNonQuery();
            
            Conn.Close();
        }

        /// <summary>
		/// 删除
		/// </summary>
		/// <param name="LineStyleID">线型对象的ID</param>
        public void DeleteLineStyle(string LineStyleID)
        {
            FGeneralClass = new GeneralClass();
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_LineStyles2];

            OracleConnection Conn = new OracleConnection();
            Conn.ConnectionString = this.ConnectionDataBase();
            Conn.Open();
            // Deletes by the XXID column, with the id bound as :ObjectID. Only the line-style
            // table is touched here.
            string CmdTxt = "Delete from " + FGeneralClass.TableName + " where ";
            CmdTxt = CmdTxt + "XXID = :ObjectID";
            OracleCommand oracom = new OracleCommand(CmdTxt, Conn);
            oracom.Parameters.Add(CreateOraParam("ObjectID", LineStyleID));
            oracom.ExecuteNonQuery();
            Conn.Close();
        }

        /// <summary>
		///修改
		/// </summary>
		/// <param name="lineStyle"></param>
        public void UpdateLineStyle(LineStyle lineStyle)
        {
            FGeneralClass = new GeneralClass();
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_LineStyles2];

            OracleConnection Conn = new OracleConnection();
            Conn.ConnectionString = this.ConnectionDataBase();
            OracleCommand SqlCmd = new OracleCommand();
            Conn.Open();

            // Same column and value alignment as in AddLineStyle, so str_values is built as
            // "column=value" pairs over the same positions.
            string[] AttrNames = new string[FGeneralClass.classDefs.Count];
            ArrayList IntArr = new ArrayList();
            ArrayList StringArr = new ArrayList();
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].ColumnName == null)
                {
                    IntArr.Add(i);
                }
                else
                {
                    StringArr.Add(FGeneralClass.classDefs[i].ColumnName);
                }
                AttrNames[i] = FGeneralClass.classDefs[i].AttrName;
            }
            string[] PropertyValueNames = StoredAttrNames(AttrNames, IntArr);
            object[] AttrValues = new object[PropertyValueNames.Length];
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                AttrValues[i] = lineStyle.GetAttrByName(PropertyValueNames[i]);
            }
            // Each stored column becomes one SET item, and every column is written, including
            // those whose value is null. For example, [ID=5, NAME="Dash"] gives "ID=5,NAME =:p1"
            // when NAME sits at position 1.
            string str_values = string.Empty;
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                if (AttrValues[i] == null)
                {
                    str_values += StringArr[i] + "= null,";
                }
                else
                {
                    if (AttrValues[i].GetType() == typeof(string))
                    {
                        string paramName = "p" + i;
                        SqlCmd.Parameters.Add(CreateOraParam(paramName, AttrValues[i]));
                        str_values = str_values + StringArr[i] + " =:" + paramName + ",";
                    }
                    else
                    {
                        if (AttrValues[i].GetType() == typeof(bool))
                        {
                            if ((bool)AttrValues[i] == true)
                            {
                                str_values = str_values + StringArr[i] + "=" + 0 + ",";
                            }
                            else
                            {
                                str_values = str_values + StringArr[i] + "=" + 1 + ",";
                            }
                        }
                        else
                        {
                            // Entirety types are stored as polyline=2, point=1, area=0, as in AddLineStyle.
                            if (AttrValues[i].GetType() == typeof(EntiretyTypeEnum))
                            {
                                if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etPolyLine)
                                {
                                    str_values = str_values + StringArr[i] + "=" + 2 + ",";
                                }
                                if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etPoint)
                                {
                                    str_values = str_values + StringArr[i] + "=" + 1 + ",";
                                }
                                if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etArea)
                                {
                                    str_values = str_values + StringArr[i] + "=" + 0 + ",";
                                }
                            }
                            else if (AttrValues[i].GetType().IsArray)
                            {
                                string strName = PropertyValueNames[i];
                                SqlCmd.Parameters.Add(strName, OracleType.Blob);
                                SqlCmd.Parameters[strName].Value = AttrValues[i];
                                // Arrays are bound as a BLOB parameter named after the attribute,
                                // while the SET item uses the column name.
                                str_values = str_values + StringArr[i] + "=: " + strName + ",";
                            }
                            else
                            {
                                str_values = str_values + StringArr[i] + "=" + AttrValues[i] + ",";
                            }
                        }
                    }
                }
            }
            // Drops the trailing comma. At least one stored column is needed.
            str_values = str_values.Substring(0, str_values.Length - 1);
            string CmdTxt = "update " + FGeneralClass.TableName + " set " + str_values + " where XXID = :ObjectID";
            // The key parameter is added after the value parameters, and its name ObjectID is
            // distinct from the p-prefixed names. The row to update is picked by XXID.
            SqlCmd.Parameters.Add(CreateOraParam("ObjectID", lineStyle.ObjectID));
            SqlCmd.CommandText = CmdTxt;
            SqlCmd.Connection = Conn;
            SqlCmd.ExecuteNonQuery();
            Conn.Close();
        }

        /// <summary>
		/// 添加划信息
		/// </summary>
		/// <param name="stroke"></param>
        public void AddStroke(Stroke stroke)
        {
            FGeneralClass = new GeneralClass();
            // Stroke writes use the stroke class from the default metadata. It must be assigned
            // before ConnectionDataBase reads its dBSource.
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_LineStyles1];
            
            OracleConnection Conn = new OracleConnection();
            OracleCommand SqlCmd = new OracleCommand();
            Conn.ConnectionString = this.ConnectionDataBase();
            Conn.Open();
            
            string[] AttrNames = new string[FGeneralClass.classDefs.Count];
            ArrayList IntArr = new ArrayList();
            ArrayList StringArr = new ArrayList();
            // Builds the same three aligned lists as AddLineStyle, here from the stroke class
            // definitions.
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].ColumnName == null)
                {
                    IntArr.Add(i);
                }
                else
                {
                    StringArr.Add(FGeneralClass.classDefs[i].ColumnName);
                }
                AttrNames[i] = FGeneralClass.classDefs[i].AttrName;
            }
            string[] PropertyValueNames = StoredAttrNames(AttrNames, IntArr);
            object[] AttrValues = new object[PropertyValueNames.Length];
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                AttrValues[i] = stroke.GetAttrByName(PropertyValueNames[i]);
            }

            string str_values = string.Empty;
            // Builds the VALUES list the same way as AddLineStyle, but this loop has no separate
            // branch for bool values.
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                if (AttrValues[i] == null)
                {
                    str_values += "null,";
                }
                else
                {
                    if (AttrValues[i].GetType() == typeof(string))
                    {
                        string paramName = "p" + i;
                        SqlCmd.Parameters.Add(CreateOraParam(paramName, AttrValues[i]));
                        str_values = str_values + ":" + paramName + ",";
                    }
                    else
                    {
                        if (AttrValues[i].GetType() == typeof(EntiretyTypeEnum))
                        {
                            if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etPolyLine)
                            {
                                str_values = str_values + 2 + ",";
                            }
                            if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etPoint)
                            {
                                str_values = str_values + 1 + ",";
                            }
                            if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etArea)
                            {
                                str_values = str_values + 0 + ",";
                            }

                        }
                        else
                        {
                            // Arrays are bound as a BLOB parameter named after the attribute.
                            if (AttrValues[i].GetType().IsArray)
                            {
                                string strName = string.Empty;
                                strName = PropertyValueNames[i];
                                SqlCmd.Parameters.Add(strName, OracleType.Blob);
                                SqlCmd.Parameters[strName].Value = AttrValues[i];
                                str_values = str_values + ":" + strName + ",";
                            }
                            else
                            {
                                str_values = str_values + AttrValues[i] + ",";
                            }
                        }
                    }
                }
            }
            str_values = str_values.Substring(0, str_values.Length - 1);

            string str_names = string.Empty;
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                str_names = str_names + StringArr[i] + ",";
            }
            str_names = str_names.Substring(0, str_names.Length - 1);
            // Example result: insert into T(XHID,XHMC) values (7,:p1).
            string CmdTxt = "insert into " + FGeneralClass.TableName + "(" + str_names + ") values (" + str_values + ")";
            SqlCmd.Connection = Conn;
            SqlCmd.CommandText = CmdTxt;
            SqlCmd.ExecuteNonQuery();

            Conn.Close();
        }

        /// <summary>
		/// 删除划信息
		/// </summary>
		///<param name="strokeID"></param>
        public void DeleteStroke(string strokeID)
        {

            FGeneralClass = new GeneralClass();
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_LineStyles1];
            OracleConnection Conn = new OracleConnection();
            Conn.ConnectionString = this.ConnectionDataBase();
            Conn.Open();
            string CmdTxt = "Delete from " + FGeneralClass.TableName + " where ";
            // Strokes are deleted by the XHID column, with the id bound as :ObjectID.
            CmdTxt = CmdTxt + "XHID = :ObjectID";
            OracleCommand oracom = new OracleCommand(CmdTxt, Conn);
            oracom.Parameters.Add(CreateOraParam("ObjectID", strokeID));
            oracom.ExecuteNonQuery();
            Conn.Close();
        }

        /// <summary>
		/// 更新划信息
		/// </summary>
		/// <param name="stroke"></param>
        public void UpdateStroke(Stroke stroke)
        {
            FGeneralClass = new GeneralClass();
            FGeneralClass = (GeneralClass)DataMetaClasses[SMCN_LineStyles1];
            OracleConnection Conn = new OracleConnection();
            Conn.ConnectionString = this.ConnectionDataBase();
            OracleCommand SqlCmd = new OracleCommand();
            Conn.Open();
            // The command prefix is built first, and the SET list and where clause are appended
            // once the loop below finishes.
            string CmdTxt = "update " + FGeneralClass.TableName + " set ";

            string[] AttrNames = new string[FGeneralClass.classDefs.Count];
            ArrayList IntArr = new ArrayList();
            ArrayList StringArr = new ArrayList();
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].ColumnName == null)
                {
                    IntArr.Add(i);
                }
                else
                {
                    StringArr.Add(FGeneralClass.classDefs[i].ColumnName);
                }
                AttrNames[i] = FGeneralClass.classDefs[i].AttrName;
            }
            string[] PropertyValueNames = StoredAttrNames(AttrNames, IntArr);
            object[] AttrValues = new object[PropertyValueNames.Length];
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                AttrValues[i] = stroke.GetAttrByName(PropertyValueNames[i]);
            }

            string str_values = string.Empty;
            // Builds "column=value" pairs aligned with StringArr, as in UpdateLineStyle. Strings
            // and arrays are bound as parameters, and other values are written as their ToString
            // text.
            for (int i = 0; i < PropertyValueNames.Length; i++)
            {
                if (AttrValues[i] == null)
                {
                    str_values += StringArr[i] + "= null,";
                }
                else
                {
                    if (AttrValues[i].GetType() == typeof(string))
                    {
                        string paramName = "p" + i;
                        SqlCmd.Parameters.Add(CreateOraParam(paramName, AttrValues[i]));
                        str_values = str_values + StringArr[i] + " =:" + paramName + ",";
                    }
                    else
                    {
                        if (AttrValues[i].GetType() == typeof(EntiretyTypeEnum))
                        {
                            if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etPolyLine)
                            {
                                str_values = str_values + StringArr[i] + " =" + 2 + ",";
                            }
                            if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etPoint)
                            {
                                str_values = str_values + StringArr[i] + " =" + 1 + ",";
                            }
                            if ((EntiretyTypeEnum)AttrValues[i] == EntiretyTypeEnum.etArea)
                            {
                                str_values = str_values + StringArr[i] + " =" + 0 + ",";
                            }
                        }
                        else
                        {
                            if (AttrValues[i].GetType().IsArray)
                            {
                                string strName = PropertyValueNames[i];
                                SqlCmd.Parameters.Add(strName, OracleType.Blob);
                                SqlCmd.Parameters[strName].Value = AttrValues[i];
                                str_values = str_values + StringArr[i] + "=:" + strName + ",";
                            }
                            else
                            {
                                str_values = str_values + StringArr[i] + "=" + AttrValues[i] + ",";
                            }
                        }
                    }
                }
            }
            str_values = str_values.Substring(0, str_values.Length - 1);
            // The row is picked by XHID, bound to the stroke's ObjectID. That parameter is added
            // after every value parameter.
            CmdTxt = CmdTxt + str_values + " where XHID = :ObjectID";
            SqlCmd.Parameters.Add(CreateOraParam("ObjectID", stroke.ObjectID));
            SqlCmd.CommandText = CmdTxt;
            SqlCmd.Connection = Conn;
            SqlCmd.ExecuteNonQuery();
            Conn.Close();
        }
       #endregion

    }
}
