/*
 * Reads, inserts, updates and deletes symbol rows in an Oracle table whose table name and column
 * list come from metadata for the "符号" class of a given system ID. Each public method first loads
 * that GeneralClass into the shared FGeneralClass field, then builds its SQL text from the class
 * definitions: each definition contributes a ColumnName aliased to its AttrName, so result columns
 * carry attribute names. Read methods fill a DataTable and map every row into a Symbol through
 * SetAttrByName. Write methods take their connection string from ConnectionDataBase, which reads
 * FGeneralClass, so the metadata must be loaded before that call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TALDANEX.Entities.SymbolEntity;
using TALDANEX.Entities.DataClass;
using System.Data.OracleClient;
using System.Data;

namespace TALDANEX.Server.SubServers
{
    public class SymbolServer : SubServer,ISymbolServer
    {
        private const string SMCN_Symbol = "符号";
        private const string SMCN_Symbols = "符号集合";
        private const string Symbol_FHMC = "NAME";
        /// <summary>
        /// Shared by every method: each public method overwrites it from the system ID it is given,
        /// and ConnectionDataBase reads its dBSource, so one instance serving two systems at once
        /// would mix their metadata.
        /// </summary>
        private GeneralClass FGeneralClass;
        /// <summary>
        /// Metadata for the environment's default system; the methods here take a system ID and use
        /// GetMetaClassesBySysID instead.
        /// </summary>
        private MetaClasses DataMetaClasses
        {
            get
            {
                return Service.ServiceEnvironment.Environment.GetMetaClasses();
            }
        }
        private MetaClasses GetMetaClassesBySysID(string SysID)
        {
            return Service.ServiceEnvironment.Environment.GetMetaClasses(SysID);
        }
        /// <summary>
        /// 获取数据库连接串
        /// </summary>
        /// <returns></returns>
        public string ConnectionDataBase()
        {
            // Builds the string from FGeneralClass.dBSource, so FGeneralClass must already be
            // assigned or this throws a NullReferenceException; AddSymbol, UpdateSymbol and
            // DeleteSymbol assign it first for that reason.
            OracleConnectionStringBuilder ObjOraBDOConnectionStringBuilder = new OracleConnectionStringBuilder();
            ObjOraBDOConnectionStringBuilder.Pooling = true; //启用连接池
            ObjOraBDOConnectionStringBuilder.DataSource = FGeneralClass.dBSource.dBSource;
            ObjOraBDOConnectionStringBuilder.UserID = FGeneralClass.dBSource.UserName; //指定连接到数据库的用户名
            ObjOraBDOConnectionStringBuilder.Password = FGeneralClass.dBSource.UserPWD;//指定连接到数据库的密码
            return ObjOraBDOConnectionStringBuilder.ConnectionString;
        }
        /// <summary>
        /// Wraps a value as a named bind parameter; the name must match the ":Name" placeholder
        /// written into the SQL text.
        /// </summary>
        private OracleParameter CreateOraParam(string ParamName, object ParamValue)//创建Oracle参数
        {
            OracleParameter OraParam = new OracleParameter();
            OraParam.ParameterName = ParamName;
            if (ParamValue != null)
            {
                OraParam.Value = ParamValue;
            }
            else
            {
                // A null value is sent as DBNull.Value so the provider passes SQL NULL rather than
                // an unset parameter.
                OraParam.Value = DBNull.Value;//参数值默认为空值
            }
            return OraParam;
        }
        /// <summary>
        /// Returns only the NAME attribute of every row, using the system's own connection string
        /// rather than ConnectionDataBase.
        /// </summary>
        public string[] GetSymbolNames(string SysID)
        {
            MetaClasses ObjMetaClasses = this.GetMetaClassesBySysID(SysID);
            FGeneralClass = (GeneralClass)ObjMetaClasses[SMCN_Symbol];
            OracleConnection OraCon = new OracleConnection();
            OraCon.ConnectionString = Service.ServiceEnvironment.Environment.GetConnectionString(SysID);
            string strSql = string.Empty;
            OraCon.Open();

            // Only definitions whose AttrName is "NAME" are selected; e.g. ColumnName "FHMC" gives
            // "FHMC NAME," and the trailing comma is cut below, giving "select FHMC NAME from
            // <table>".
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].AttrName == Symbol_FHMC)
                {
                    strSql = strSql + FGeneralClass.classDefs[i].ColumnName + " " + FGeneralClass.classDefs[i].AttrName + ",";
                }
            }
            // If no definition matched, strSql is empty and Substring(0, -1) throws
            // ArgumentOutOfRangeException.
            strSql = strSql.Substring(0, strSql.Length - 1);
            OracleCommand OraCom = new OracleCommand();
            OraCom.CommandText = "select " + strSql + " from " + FGeneralClass.TableName;
            OraCom.Connection = OraCon;
            OracleDataAdapter OraData = new OracleDataAdapter();
            DataTable ObjDataTable = new DataTable();
            OraData.SelectCommand = OraCom;
            // The query runs once here and again inside Fill; only the rows loaded by Fill are
            // used.
            OraData.SelectCommand.ExecuteNonQuery();
            OraData.Fill(ObjDataTable);
            OraCon.Close();
            string[] Mynames = new string[ObjDataTable.Rows.Count];
            for (int i = 0; i < ObjDataTable.Rows.Count; i++)
            {
                // Reads by the alias "NAME", which is why the column was selected as "ColumnName
                // AttrName".
                Mynames[i] = ObjDataTable.Rows[i][Symbol_FHMC].ToString();
            }
            return Mynames;
        }

        /// <summary>
        /// Selects every defined column and builds one Symbol per row, returning null rather than
        /// an empty collection when the table has no rows.
        /// </summary>
        public Symbols GetSymbols(string SysID)
        {
            MetaClasses ObjMetaClasses = this.GetMetaClassesBySysID(SysID);
            FGeneralClass = (GeneralClass)ObjMetaClasses[SMCN_Symbol];
            OracleConnection OraCon = new OracleConnection();
            OraCon.ConnectionString = Service.ServiceEnvironment.Environment.GetConnectionString(SysID);
            string strSql = "Select ";
            int classcounts = FGeneralClass.classDefs.Count;
            // Parallel to classDefs: ISNew[j] marks definitions flagged IsCustom, later matched to
            // result columns by position.
            bool[] ISNew = new bool[classcounts];

            OraCon.Open();
            for (int j = 0; j < FGeneralClass.classDefs.Count; j++)
            {
                ISNew[j] = FGeneralClass.classDefs[j].IsCustom;
                // Each definition adds "ColumnName AttrName,", so the DataTable's columns are
                // named by attribute and appear in classDefs order.
                strSql = strSql + FGeneralClass.classDefs[j].ColumnName + " " + FGeneralClass.classDefs[j].AttrName + ",";
            }
            strSql = strSql.Substring(0, strSql.Length - 1);
            strSql = strSql + " from " + FGeneralClass.TableName;
            OracleCommand OraCom = new OracleCommand();
            OraCom.Connection = OraCon;
            OraCom.CommandText = strSql;
            OracleDataAdapter OraData = new OracleDataAdapter();
            DataTable ObjDataTable = new DataTable();
            OraData.SelectCommand = OraCom;
            OraData.SelectCommand.ExecuteNonQuery();
            OraData.Fill(ObjDataTable);
            OraCon.Close();

            List<string> lst = new List<string>();
            // Relies on column i of the result being definition i, which holds because the select
            // list was built in classDefs order; e.g. with IsCustom flags {false, true, false},
            // only the second column's name is collected.
            for (int i = 0; i < ObjDataTable.Columns.Count; i++)
            {
                if (ISNew[i] == true)
                {
                    lst.Add(ObjDataTable.Columns[i].ToString());
                }
            }
            string[] classpropertynames = new string[lst.Count];
            lst.CopyTo(classpropertynames);
            lst.Clear();

            Symbols StatsUnitSBODef = new Symbols();
            if (ObjDataTable.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                if (ObjDataTable.Rows.Count >= 1)
                {
                    foreach (DataRow dr in ObjDataTable.Rows)
                    {
                        Symbol StatsUnitInfo = new Symbol();
                        // Every Symbol gets the same list of custom property names before its
                        // values are set, so SetAttrByName can route custom attributes.
                        StatsUnitInfo.CustomProperties.SetPropertyNames(classpropertynames);
                        foreach (DataColumn dc in ObjDataTable.Columns)
                        {
                            // Copies each column by its attribute name; a NULL column arrives as
                            // DBNull.Value, not null.
                            StatsUnitInfo.SetAttrByName(dc.ColumnName, dr[dc.ColumnName]);
                        }
                        StatsUnitSBODef.Append(StatsUnitInfo);
                    }
                }
                return StatsUnitSBODef;
            }
        }

        /// <summary>
        /// Same mapping as GetSymbols, filtered to rows whose FHMC column equals Name; an empty
        /// Name skips the query and returns null.
        /// </summary>
        public Symbols GetSymbolsByName(string Name, string SysID)
        {
            if (Name != "")
            {
                MetaClasses ObjMetaClasses = this.GetMetaClassesBySysID(SysID);
                FGeneralClass = (GeneralClass)ObjMetaClasses[SMCN_Symbol];
                OracleConnection OraCon = new OracleConnection();
                OraCon.ConnectionString = Service.ServiceEnvironment.Environment.GetConnectionString(SysID);
                string strSql = string.Empty;
                int classcounts = FGeneralClass.classDefs.Count;
                bool[] ISNew = new bool[classcounts];
                OraCon.Open();
                for (int j = 0; j < FGeneralClass.classDefs.Count; j++)
                {
                    ISNew[j] = FGeneralClass.classDefs[j].IsCustom;
                    strSql = strSql + FGeneralClass.classDefs[j].ColumnName + " " + FGeneralClass.classDefs[j].AttrName + ",";
                }
                strSql = strSql.Substring(0, strSql.Length - 1);
                OracleCommand OraCom = new OracleCommand();
                // Name is bound through the :Name placeholder rather than written into the SQL
                // text.
                OraCom.CommandText = "select " + strSql + " from " + FGeneralClass.TableName + " where FHMC=:Name";
                OraCom.Parameters.Add(this.CreateOraParam("Name", Name));
                OraCom.Connection = OraCon;
                OracleDataAdapter OraData = new OracleDataAdapter();
                DataTable ObjDataTable = new DataTable();
                OraData.SelectCommand = OraCom;
                OraData.SelectCommand.ExecuteNonQuery();
                OraData.Fill(ObjDataTable);
                OraCon.Close();

                // Created before the row check, but discarded when no row matches and null is
                // returned instead.
                Symbols StatsUnitSBODef = new Symbols();
                List<string> lst = new List<string>();
                for (int i = 0; i < ObjDataTable.Columns.Count; i++)
                {
                    if (ISNew[i] == true)
                    {
                        lst.Add(ObjDataTable.Columns[i].ToString());
                    }
                }
                string[] classpropertynames = new string[lst.Count];
                lst.CopyTo(classpropertynames);
                lst.Clear();

                if (ObjDataTable.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    if (ObjDataTable.Rows.Count >= 1)
                    {
                        foreach (DataRow dr in ObjDataTable.Rows)
                        {
                            Symbol StatsUnitInfo = new Symbol();
                            StatsUnitInfo.CustomProperties.SetPropertyNames(classpropertynames);
                            foreach (DataColumn dc in ObjDataTable.Columns)
                            {
                                StatsUnitInfo.SetAttrByName(dc.ColumnName, dr[dc.ColumnName]);
                            }
                            StatsUnitSBODef.Append(StatsUnitInfo);
                        }
                    }
                    return StatsUnitSBODef;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts one symbol using only definitions of Relation or Complex reference type.
        /// Metadata comes from the system the caller names.
        /// </summary>
        public void AddSymbol(Symbol symbol, string SystemID)
        {
            // Must be assigned before ConnectionDataBase is called on the next lines, since that
            // method reads this field.
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_Symbol];
            OracleConnection OraCon = new OracleConnection();
            OraCon.ConnectionString = this.ConnectionDataBase();
            OracleCommand OraCom = new OracleCommand();
            OraCon.Open();
            ArrayList FieldList = new ArrayList(); //存储要修改的属性名
            ArrayList ColumnList = new ArrayList(); //属性列名
            // 构建数组，用于查询或者修改
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                // Only Relation or Complex definitions are written; ColumnList and FieldList are
                // appended together, so index i names the same definition in both.
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Relation || FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Complex)
                {
                    ColumnList.Add(FGeneralClass.classDefs[i].ColumnName);
                    FieldList.Add(FGeneralClass.classDefs[i].AttrName);
                }
            }
            object[] obj = new object[FieldList.Count];
            string InitString = string.Empty;
            // Builds the VALUES list in FieldList order, choosing per value: null becomes the
            // literal null, a string becomes a bind parameter named after the attribute, a
            // SymbolType becomes its integer, an array becomes a Blob parameter, and anything else
            // is written with its ToString.
            for (int i = 0; i < FieldList.Count; i++)
            {
                obj[i] = symbol.GetAttrByName((string)FieldList[i]);
                if (obj[i] == null)
                {
                    InitString = InitString + "null,";
                    continue;
                }
                if (obj[i].GetType() == typeof(string))
                {
                    string parmName = (string)FieldList[i];
                    OraCom.Parameters.Add(this.CreateOraParam(parmName, obj[i]));
                    InitString = InitString + ":" + parmName + ",";
                }
                else if (obj[i].GetType() == typeof(SymbolType))
                {
                    // Only stPoint and stLine append a value here; any other SymbolType appends
                    // nothing for this field, leaving the VALUES list one item short of the column
                    // list.
                    if ((SymbolType)obj[i] == SymbolType.stPoint)
                    {
                        InitString = InitString + (int)SymbolType.stPoint + ",";
                    }
                    if ((SymbolType)obj[i] == SymbolType.stLine)
                    {
                        InitString = InitString + (int)SymbolType.stLine + ",";
                    }
                }
                else if (obj[i].GetType().IsArray) //判断一个属性是否是byte数组
                {
                    string parmName = (string)FieldList[i];
                    // Added by name first, then its value set through the indexer, so the Blob
                    // type is fixed before the byte array is assigned.
                    OraCom.Parameters.Add(parmName, OracleType.Blob);
                    OraCom.Parameters[parmName].Value = obj[i];
                    InitString = InitString + ":" + parmName + ",";
                }
                else
                {
                    // The value's ToString text goes straight into the SQL, e.g. an int 5 appends
                    // "5,"; its formatting depends on the current culture for types such as double
                    // or DateTime.
                    InitString = InitString + obj[i] + ",";
                }
            }
            // Removes the trailing comma; with no Relation or Complex definitions the string is
            // empty and Substring throws.
            InitString = InitString.Substring(0, InitString.Length - 1);
            string strvalues = string.Empty;
            for (int i = 0; i < FieldList.Count; i++)
            {
                strvalues = strvalues + ColumnList[i] + ",";
            }
            strvalues = strvalues.Substring(0, strvalues.Length - 1);
            // For two fields with columns C1, C2 holding the string "A" under attribute NAME and
            // SymbolType.stPoint, this yields "insert into T(C1,C2) values (:NAME,n)", where n is
            // (int)SymbolType.stPoint.
            string strsql = "insert into " + FGeneralClass.TableName + "(" + strvalues + ") values (" + InitString + ")";
            OraCom.Connection = OraCon;
            OraCom.CommandText = strsql;
            OraCom.ExecuteNonQuery(); //执行insert命令
            OraCon.Close();
        }

        /// <summary>
        /// Overwrites the Relation and Complex columns of the row whose FHID equals
        /// symbol.ObjectID, encoding each value as AddSymbol does but as "column = value" pairs.
        /// </summary>
        public void UpdateSymbol(Symbol symbol, string SystemID)
        {
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_Symbol];
            OracleConnection OraCon = new OracleConnection();
            OraCon.ConnectionString = this.ConnectionDataBase();
            OracleCommand OraCom = new OracleCommand();
            OraCon.Open();
            ArrayList FieldList = new ArrayList();//存储要修改的属性名
            ArrayList ColumnList = new ArrayList();//属性列名
            for (int i = 0; i < FGeneralClass.classDefs.Count; i++)
            {
                if (FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Relation || FGeneralClass.classDefs[i].RefClassType == RefClassTypeEnum.Complex)
                {
                    ColumnList.Add(FGeneralClass.classDefs[i].ColumnName);
                    FieldList.Add(FGeneralClass.classDefs[i].AttrName);
                }
            }
            object[] obj = new object[FieldList.Count];
            for (int i = 0; i < FieldList.Count; i++)
            {
                obj[i] = symbol.GetAttrByName((string)FieldList[i]);
            }
            string strvalues = string.Empty;
            for (int i = 0; i < FieldList.Count; i++)
            {
                if (obj[i] == null)
                {
                    // A null attribute clears the column rather than leaving it unchanged.
                    strvalues = strvalues + ColumnList[i] + "= null,";
                    continue;
                }
                if (obj[i].GetType() == typeof(string))
                {
                    string parmName = (string)FieldList[i];
                    OraCom.Parameters.Add(this.CreateOraParam(parmName, obj[i]));
                    strvalues = strvalues + ColumnList[i] + " =:" + parmName + ",";
                }
                else if (obj[i].GetType() == typeof(SymbolType))
                {
                    // As in AddSymbol, only stPoint and stLine produce an assignment; other
                    // SymbolType values add no clause for this column.
                    if ((SymbolType)obj[i] == SymbolType.stPoint)
                    {
                        strvalues = strvalues + ColumnList[i] + " =" + (int)SymbolType.stPoint + ",";
                    }
                    if ((SymbolType)obj[i] == SymbolType.stLine)
                    {
                        strvalues = strvalues + ColumnList[i] + " =" + (int)SymbolType.stLine + ",";
                    }
                }
                else if (obj[i].GetType().IsArray)//判断一个属性是否是byte数组
                {
                    string parmName = (string)FieldList[i];
                    OraCom.Parameters.Add(parmName, OracleType.Blob);
                    OraCom.Parameters[parmName].Value = obj[i];
                    strvalues = strvalues + ColumnList[i] + "=:" + parmName + ",";
                }
                else
                {
                    strvalues = strvalues + ColumnList[i] + "=" + obj[i] + ",";
                }
            }
            // Drops the trailing comma; e.g. "C1 =:NAME,C2=null," becomes "C1 =:NAME,C2=null".
            strvalues = strvalues.Substring(0, strvalues.Length - 1);
            string strsql = "update " + FGeneralClass.TableName + " set " + strvalues + " where FHID = :WhereFHID";
            // The key parameter is added after the SET parameters, and its placeholder :WhereFHID
            // comes last in the text.
            OraCom.Parameters.Add(this.CreateOraParam("WhereFHID", symbol.ObjectID));
            OraCom.CommandText = strsql;
            OraCom.Connection = OraCon;
            int RF = OraCom.ExecuteNonQuery();
            // Zero affected rows means no row had that FHID; the exception is raised before the
            // connection is closed.
            if (RF == 0)
            {
                throw new System.Exception("更新的数据信息不存在！");
            }
            OraCon.Close();
            
        }


        /// <summary>
        /// Deletes the row whose FHID equals SymbolID; the table name comes from the system's
        /// metadata, loaded before ConnectionDataBase reads it.
        /// </summary>
        public void DeleteSymbol(string SymbolID, string SystemID)
        {
            FGeneralClass = (GeneralClass)GetMetaClassesBySysID(SystemID)[SMCN_Symbol];
            OracleConnection OraCon = new OracleConnection();
            OraCon.ConnectionString = this.ConnectionDataBase();
            OraCon.Open();
            string strsql = "Delete from " + FGeneralClass.TableName + " where ";
            strsql = strsql + "FHID = :SymbolID";
            OracleCommand OraCom = new OracleCommand(strsql, OraCon);
            OraCom.Parameters.Add(this.CreateOraParam("SymbolID", SymbolID));
            int RF = OraCom.ExecuteNonQuery();
            // Zero affected rows means no such FHID, reported as an exception rather than a return
            // value.
            if (RF == 0)
            {
                throw new System.Exception("要删除的数据信息不存在！");
            }
            OraCon.Close();
        }      

        /// <summary>
        /// 根据名称获取符号，没有时返回null
        /// </summary>
        public Symbol GetSymbolByName(string Name, string SystemID)
        {
            Symbols symbols = GetSymbolsByName(Name, SystemID);
            // Takes the first matching symbol; null comes back when Name is empty or no row has
            // that FHMC.
            return symbols == null ? null : (Symbol)symbols[0];
        }
    }
}
