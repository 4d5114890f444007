/*
 * Holds the server-wide environment in one shared instance that is set at startup. On construction
 * it reads the data-source table and keeps the list of sources and the default system ID.
 * Connection strings are built per system ID from those sources. Meta classes for each system are
 * loaded from the metadata tables on first request and cached under a lock. GetData and
 * GetWebDataServer build on these lookups, and AddLog writes timestamped lines, tagged with an
 * EventLevel, to standard error.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using TALDANEX.Entities.GeoIssueEntity;
using TALDANEX.Entities.DataClass;

namespace TALDANEX.Server.Service
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum EventLevel
    {
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// 服务环境：各系统的连接数据、从数据库读出的元数据类、数据源列表和日志。
    /// </summary>
    public class ServiceEnvironment
    {
        /// <summary>
        /// Static and null until assigned, so every reader of Environment sees the same instance.
        /// </summary>
        private static ServiceEnvironment m_Environment;
        private string m_DataBase;
        private DBSources m_DBSources;
        /// <summary>
        /// Stays null when no row has ISDEFAULT equal to 1. When several rows do, the last one read
        /// wins.
        /// </summary>
        private string m_DefaultSysID;
        /// <summary>
        /// Caches MetaClasses keyed by system ID and also serves as the lock object.
        /// </summary>
        private Hashtable m_MetaClasses = new Hashtable();

        /// <summary>
        /// 服务器启动时创建的服务环境
        /// </summary>
        public static ServiceEnvironment Environment
        {
            get { return m_Environment; }
            set { m_Environment = value; }
        }

        /// <param name="DataBase">服务器数据库文件</param>
        public ServiceEnvironment(string DataBase)
        {
            m_DataBase = DataBase;
            m_DBSources = new DBSources();
            // Reads the data-source rows without a SYSID parameter. Each row becomes a DBSource
            // whose data source is the same database string.
            DataTable dt = Query("select OBJECTID, USERNAME, USERPWD, ISDEFAULT from TALDANEX_DBSOURCE", null);
            foreach (DataRow dr in dt.Rows)
            {
                DBSource dbs = new DBSource();
                dbs.ObjectID = dr["OBJECTID"].ToString();
                dbs.dBSource = m_DataBase;
                dbs.UserName = dr["USERNAME"].ToString();
                dbs.UserPWD = dr["USERPWD"].ToString();
                m_DBSources.Add(dbs);
                if (Convert.ToInt32(dr["ISDEFAULT"]) == 1)
                    m_DefaultSysID = dbs.ObjectID;
            }
        }

        private DataTable Query(string sql, string SysID)
        {
            // The connection is built from the database string alone, and Fill opens and closes it
            // itself.
            OracleConnection conn = new OracleConnection("Data Source=" + m_DataBase);
            OracleCommand cmd = new OracleCommand(sql, conn);
            // Only queries containing the :SYSID placeholder pass a system ID, and the parameter
            // name must match that placeholder.
            if (SysID != null)
            {
                OracleParameter param = new OracleParameter();
                param.ParameterName = "SYSID";
                param.Value = SysID;
                cmd.Parameters.Add(param);
            }
            OracleDataAdapter oda = new OracleDataAdapter(cmd);
            DataTable dt = new DataTable();
            oda.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Compares ObjectID with ==, so the match is exact and case-sensitive. An unknown ID,
        /// including a null default, throws ArgumentException.
        /// </summary>
        private DBSource GetDBSource(string SysID)
        {
            for (int i = 0; i < m_DBSources.Count; i++)
            {
                if (m_DBSources[i].ObjectID == SysID)
                    return m_DBSources[i];
            }
            throw new ArgumentException("未知系统：" + SysID);
        }

        public string GetDefaultConnectionString()
        {
            return GetConnectionString(m_DefaultSysID);
        }

        public string GetConnectionString(string SysID)
        {
            DBSource dbs = GetDBSource(SysID);
            OracleConnectionStringBuilder csb = new OracleConnectionStringBuilder();
            csb.DataSource = dbs.dBSource;
            csb.UserID = dbs.UserName;
            csb.Password = dbs.UserPWD;
            return csb.ConnectionString;
        }

        public DBSources GetDBSources()
        {
            return m_DBSources;
        }

        public MetaClasses GetMetaClasses()
        {
            return GetMetaClasses(m_DefaultSysID);
        }

        /// <summary>
        /// 系统的元数据类，第一次使用时从数据库读出
        /// </summary>
        public MetaClasses GetMetaClasses(string SysID)
        {
            // The lock serializes all first loads, so two threads asking for the same system load
            // it only once. A load that throws caches nothing, and the next call tries again.
            lock (m_MetaClasses)
            {
                MetaClasses metaClasses = (MetaClasses)m_MetaClasses[SysID];
                if (metaClasses == null)
                {
                    metaClasses = LoadMetaClasses(SysID);
                    m_MetaClasses[SysID] = metaClasses;
                }
                return metaClasses;
            }
        }

        private MetaClasses LoadMetaClasses(string SysID)
        {
            DBSource dbs = GetDBSource(SysID);
            MetaClasses metaClasses = new MetaClasses();
            Hashtable byID = new Hashtable();
            // First pass: builds one MetaClass per row of this system, indexed by OBJECTID so that
            // the second pass can attach definitions and references.
            foreach (DataRow dr in Query("select * from TALDANEX_METACLASS where SYSID=:SYSID", SysID).Rows)
            {
                MetaClass mc;
                SimpleTypeEnum simpleType = (SimpleTypeEnum)Enum.Parse(typeof(SimpleTypeEnum), dr["SIMPLETYPE"].ToString());
                // A SIMPLETYPE other than None makes a SimpleClass. None makes a GeneralClass
                // bound to a table and to this system's source.
                if (simpleType != SimpleTypeEnum.None)
                {
                    SimpleClass sc = new SimpleClass();
                    sc.SimpleClassType = simpleType;
                    mc = sc;
                }
                else
                {
                    GeneralClass gc = new GeneralClass();
                    gc.TableName = dr["TABLENAME"].ToString();
                    gc.dBSource = dbs;
                    mc = gc;
                }
                mc.ObjectID = dr["OBJECTID"].ToString();
                mc.MetaClassName = dr["NAME"].ToString();
                mc.ClassType = (ClassTypeEnum)Enum.Parse(typeof(ClassTypeEnum), dr["CLASSTYPE"].ToString());
                byID[mc.ObjectID] = mc;
                metaClasses.Add(mc);
            }
            // Second pass: ordering by CLASSID and then XSSX appends each class's definitions in
            // XSSX order. The join on SYSID means each definition's class is among those built in
            // the first pass.
            foreach (DataRow dr in Query("select d.* from TALDANEX_CLASSDEF d, TALDANEX_METACLASS c where d.CLASSID=c.OBJECTID and c.SYSID=:SYSID order by d.CLASSID, d.XSSX", SysID).Rows)
            {
                ClassDef def = new ClassDef();
                def.AttrName = dr["ATTRNAME"].ToString();
                def.ColumnName = dr["COLUMNNAME"].ToString();
                // 元数据表没有单独的标题列:属性名就是窗口中该属性一行的标题
                def.ColumnTitle = def.AttrName;
                def.AttrType = (AttrTypeEnum)Enum.Parse(typeof(AttrTypeEnum), dr["ATTRTYPE"].ToString());
                def.RefClassType = (RefClassTypeEnum)Enum.Parse(typeof(RefClassTypeEnum), dr["REFCLASSTYPE"].ToString());
                // A REFCLASSID that matches no loaded class leaves RefClass null.
                def.RefClass = (MetaClass)byID[dr["REFCLASSID"].ToString()];
                // Flags are stored as numbers and only 1 counts as true, so both 0 and 2 read as
                // false.
                def.IsCustom = Convert.ToInt32(dr["ISCUSTOM"]) == 1;
                def.IsVisible = Convert.ToInt32(dr["ISVISIBLE"]) == 1;
                def.IsDefaultDisplay = Convert.ToInt32(dr["ISDEFAULTDISPLAY"]) == 1;
                ((MetaClass)byID[dr["CLASSID"].ToString()]).classDefs.Add(def);
            }
            return metaClasses;
        }

        /// <summary>
        /// 特征类的功能查询（COM形式），由功能查询表中该类的各行保存的功能查询读出
        /// </summary>
        public object GetData(string ClassObjectID, string SysID)
        {
            // The meta class looked up with the key 功能查询 must be a GeneralClass, and its table
            // holds the serialized queries.
            GeneralClass funQueryClass = (GeneralClass)GetMetaClasses(SysID)["功能查询"];
            OracleConnection conn = new OracleConnection(GetConnectionString(SysID));
            // The parameter is named SYSID but carries ClassObjectID, so it selects the rows whose
            // CLASS_ID equals that class.
            OracleCommand cmd = new OracleCommand("select DATA from " + funQueryClass.TableName + " where CLASS_ID=:SYSID", conn);
            OracleParameter param = new OracleParameter();
            param.ParameterName = "SYSID";
            param.Value = ClassObjectID;
            cmd.Parameters.Add(param);
            DataTable dt = new DataTable();
            new OracleDataAdapter(cmd).Fill(dt);
            FunQueries funQueries = new FunQueries();
            foreach (DataRow dr in dt.Rows)
            {
                FunQuery funQuery = new FunQuery();
                // Each DATA blob is read into a FunQuery from an in-memory stream, in row order.
                funQuery.LoadFromStream(new MemoryStream((byte[])dr["DATA"]));
                funQueries.Append(funQuery);
            }
            return new GeoIssueEntity.FunQueriesClass(funQueries);
        }

        /// <summary>
        /// 扩展服务器使用的数据服务
        /// </summary>
        public WebAppTypes.IWebDataServer GetWebDataServer(string SysID)
        {
            return new WebAppTypes.WebDataServerClass(GetConnectionString(SysID), GetMetaClasses(SysID));
        }

        /// <summary>
        /// 写日志
        /// </summary>
        public void AddLog(string Source, EventLevel Level, string Message)
        {
            // The "s" format gives a sortable local timestamp without a time zone, followed by the
            // level, source and message.
            Console.Error.WriteLine(DateTime.Now.ToString("s") + " " + Level + " " + Source + ": " + Message);
        }
    }
}
