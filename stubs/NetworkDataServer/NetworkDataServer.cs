// Stand-in for the missing remote NetworkDataServer (network data, temp tables, user administration, feature
// edits by table, endpoint "NetworkDataServer"): only the members that ServerCallAgent calls. Users are rows of
// TALDANEX_USER (SQL file: user name, password, factory, second and third level unit, two more fields); the
// temp-table list, the "Xjytgszgs" lists and the tables' systems are kept in the server's database (StandInStore);
// a table's features are kept like every feature class's. A temp table is named <user>_<network system>_<feature class> and starts as a copy of the
// feature class, each feature carrying its table name in the attribute "表名".
using System;
using System.Collections.Generic;
using System.Data;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Server.SubServers
{
    public class NetworkDataServer : SubServer, INetworkDataServer
    {
        private const string KIND_TEMPTABLE = "TempTable";
        private const string KIND_XJYTGSZGS = "Xjytgszgs";
        private const string KIND_TABLESYSTEM = "TableSystem";

        public DataTable QueryDataBySQL(string ExecuteSql, string systemID)
        {
            return StandInStore.Select(ExecuteSql);
        }

        public bool InitializeDatabase()
        {
            StandInStore.Initialize();
            return true;
        }

        #region 用户
        /// <summary>
        /// 用户的各字段，没有这个用户时为 null
        /// </summary>
        public string[] QueryUser(string username)
        {
            List<string[]> users = Users("select * from TALDANEX_USER where YHM = :YHM", "YHM", username);
            return users.Count == 0 ? null : users[0];
        }

        /// <summary>
        /// 每行一个用户，第0列为用户名
        /// </summary>
        public bool InsertIntoUsermanage(string[,] UserInfo)
        {
            for (int i = 0; i < UserInfo.GetLength(0); i++)
            {
                object[] values = new object[14];
                for (int j = 0; j < 7; j++)
                {
                    values[2 * j] = "F" + j;
                    values[2 * j + 1] = j < UserInfo.GetLength(1) ? UserInfo[i, j] : null;
                }
                StandInStore.Execute("insert or replace into TALDANEX_USER values (:F0, :F1, :F2, :F3, :F4, :F5, :F6)", values);
            }
            return true;
        }

        /// <summary>
        /// 只改已有的用户；有不存在的用户时为假
        /// </summary>
        public bool UpdateUsermanage(string[,] UserInfo)
        {
            for (int i = 0; i < UserInfo.GetLength(0); i++)
            {
                if (QueryUser(UserInfo[i, 0]) == null)
                    return false;
            }
            return InsertIntoUsermanage(UserInfo);
        }

        /// <summary>
        /// 用户的二级单位及其所属厂（各一次）
        /// </summary>
        public string[,] QuerySecondInfo()
        {
            return Distinct(Users("select * from TALDANEX_USER order by rowid"), null, 2, 3);
        }

        /// <summary>
        /// 属于该二级单位的三级单位
        /// </summary>
        public string[,] QueryThirdInfo(string FactoryName)
        {
            return Distinct(Users("select * from TALDANEX_USER order by rowid"), FactoryName, 3, 4);
        }

        private static List<string[]> Users(string SQL, params object[] Params)
        {
            List<string[]> users = new List<string[]>();
            foreach (DataRow dr in StandInStore.Select(SQL, Params).Rows)
                users.Add(Array.ConvertAll(dr.ItemArray, delegate(object v) { return v == DBNull.Value ? null : (string)v; }));
            return users;
        }

        private static string[,] Distinct(List<string[]> users, string Owner, int OwnerColumn, int Column)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string[] user in users)
            {
                if (user.Length > Column && (Owner == null || user[OwnerColumn] == Owner)
                    && !rows.Exists(delegate(string[] r) { return r[1] == user[Column]; }))
                    rows.Add(new string[] { user[OwnerColumn], user[Column] });
            }
            return ToArray(rows, 2);
        }
        #endregion

        #region 临时表
        public void CreateTempTable(string FeatureName, string NetworkSystemname, string Username)
        {
            string table = Username + "_" + NetworkSystemname + "_" + FeatureName;
            StandInStore.Put(KIND_TEMPTABLE, table, Username, NetworkSystemname, FeatureName);
            StandInStore.Put(KIND_TABLESYSTEM, table, null, null, StandInStore.Get<string>(KIND_TABLESYSTEM, FeatureName));
            Features features = StandInStore.GetFeatures(FeatureName);
            for (int i = 0; i < features.Count; i++)
            {
                features[i].SetAttrByName("表名", table);
                StandInStore.PutFeature(table, (Feature)features[i]);
            }
        }

        public bool DeleteTempTables(string username, string networksysname, string featuretablename)
        {
            string table = username + "_" + networksysname + "_" + featuretablename;
            StandInStore.Execute("delete from STANDIN_FEATURE where METACLASSNAME = :MC", "MC", table);
            return StandInStore.Remove(KIND_TEMPTABLE, "ID", table);
        }

        /// <summary>
        /// 表中满足条件（属性名=值）的要素的对象ID
        /// </summary>
        public object[] GetData(string FeatureName, string condition)
        {
            string[] pair = (condition ?? "").Split('=');
            Features features = FeatureServer.Filter(FeatureName, delegate(Feature f)
            {
                return pair.Length < 2 || Convert.ToString(f.GetAttrByName(pair[0].Trim())) == pair[1].Trim().Trim('\'');
            });
            object[] ids = new object[features.Count];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = features[i].ObjectID;
            return ids;
        }

        /// <summary>
        /// Data 第0项为对象ID，其后按 QueryTemTableFields 的字段次序
        /// </summary>
        public void InsertIntoTempTable(object[] Data, string TempTable)
        {
            string[,] fields = QueryTemTableFields(TempTable);
            Feature feature = new Feature();
            feature.MetaClassName = TempTable;
            feature.ObjectID = Convert.ToString(Data[0]);
            for (int i = 1; i < Data.Length && i - 1 < fields.GetLength(0); i++)
                feature.SetAttrByName(fields[i - 1, 0], Data[i]);
            feature.SetAttrByName("表名", TempTable);
            StandInStore.PutFeature(TempTable, feature);
        }

        public byte[] QueryTempTable(string TempTableName)
        {
            return StandInStore.ToBytes(StandInStore.GetFeatures(TempTableName));
        }

        /// <summary>
        /// 各临时表：网络系统名、表名
        /// </summary>
        public string[,] QueryTableNetworksystem()
        {
            List<string[]> rows = new List<string[]>();
            foreach (DataRow dr in StandInStore.Select("select NAME, ID from STANDIN_OBJECT where KIND = :KIND order by rowid", "KIND", KIND_TEMPTABLE).Rows)
                rows.Add(new string[] { (string)dr[0], (string)dr[1] });
            return ToArray(rows, 2);
        }

        /// <summary>
        /// 表的字段：名称、最大长度、类型名（取自表中各要素的自定义属性）
        /// </summary>
        public string[,] QueryTemTableFields(string TemTableName)
        {
            List<string[]> rows = new List<string[]>();
            Features features = StandInStore.GetFeatures(TemTableName);
            for (int i = 0; i < features.Count; i++)
            {
                object[] names = null, values = null;
                features[i].GetValues(TALDANEX.Entities.BaseEntityClass.GetValuesModeEnum.GetAllAttr, ref names, ref values);
                for (int j = 0; j < names.Length; j++)
                {
                    string[] row = rows.Find(delegate(string[] r) { return r[0] == (string)names[j]; });
                    if (row == null)
                    {
                        row = new string[] { (string)names[j], "0", values[j] == null ? "String" : values[j].GetType().Name };
                        rows.Add(row);
                    }
                    row[1] = System.Math.Max(int.Parse(row[1]), Convert.ToString(values[j]).Length).ToString();
                }
            }
            return ToArray(rows, 3);
        }

        /// <summary>
        /// 表所在系统（未记下时为默认系统）的坐标系统数据（CoordSystemServer）
        /// </summary>
        public string QueryTemDBGeometryPropertiesCoordSystem(string TableName)
        {
            string systemID = StandInStore.Get<string>(KIND_TABLESYSTEM, TableName);
            if (systemID == null)
                systemID = (string)StandInStore.Select("select OBJECTID from TALDANEX_DBSOURCE where ISDEFAULT = 1").Rows[0][0];
            return new CoordSystemServer().QueryCoordSystemByFeatureClassName(TableName, systemID);
        }

        public bool EditTableXjytgszgs(string zgsname, string zgszyqlist)
        {
            StandInStore.Put(KIND_XJYTGSZGS, zgsname, null, zgsname, zgszyqlist);
            return true;
        }

        public string[,] QueryTableXjytgszgs()
        {
            List<string[]> rows = new List<string[]>();
            foreach (DataRow dr in StandInStore.Select("select ID from STANDIN_OBJECT where KIND = :KIND order by rowid", "KIND", KIND_XJYTGSZGS).Rows)
                rows.Add(new string[] { (string)dr[0], StandInStore.Get<string>(KIND_XJYTGSZGS, (string)dr[0]) });
            return ToArray(rows, 2);
        }
        #endregion

        #region 要素
        public bool AddFeatures(Features features, string FeatureClassName, string SystemID)
        {
            StandInStore.Put(KIND_TABLESYSTEM, FeatureClassName, null, null, SystemID);
            return AddFeatures(features, FeatureClassName);
        }

        public bool AddFeatures(Features Features, string TableName)
        {
            for (int i = 0; i < Features.Count; i++)
                StandInStore.PutFeature(TableName, (Feature)Features[i]);
            return true;
        }

        public bool UpdateFeatures(Features feature, string FeatureClassName, string SystemID)
        {
            return UpdateFeatures(feature, FeatureClassName);
        }

        /// <summary>
        /// 只改表中已有的要素；有不在表中的要素时为假
        /// </summary>
        public bool UpdateFeatures(Features Features, string TableName)
        {
            bool all = true;
            for (int i = 0; i < Features.Count; i++)
            {
                if (StandInStore.RemoveFeature(TableName, Features[i].ObjectID))
                    StandInStore.PutFeature(TableName, (Feature)Features[i]);
                else
                    all = false;
            }
            return all;
        }

        public bool DeleteFeatures(Features feature, string FeatureClassName, string SystemID)
        {
            return DeleteFeatures(feature, FeatureClassName);
        }

        public bool DeleteFeatures(string[] featureIDs, string FeatureClassName, string SystemID)
        {
            return DeleteFeatures(featureIDs, FeatureClassName);
        }

        public bool DeleteFeatures(Features Features, string TableName)
        {
            string[] ids = new string[Features.Count];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = Features[i].ObjectID;
            return DeleteFeatures(ids, TableName);
        }

        /// <summary>
        /// 有不在表中的要素时为假
        /// </summary>
        public bool DeleteFeatures(string[] ObjectIDS, string TableName)
        {
            bool all = true;
            foreach (string id in ObjectIDS)
                all &= StandInStore.RemoveFeature(TableName, id);
            return all;
        }
        #endregion

        private static string[,] ToArray(List<string[]> rows, int columns)
        {
            string[,] result = new string[rows.Count, columns];
            for (int i = 0; i < rows.Count; i++)
                for (int j = 0; j < columns; j++)
                    result[i, j] = rows[i][j];
            return result;
        }
    }
}
