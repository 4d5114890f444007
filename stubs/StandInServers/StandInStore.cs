// Shared part of the stand-ins for the 18 remote servers whose implementations are missing (see the other folders
// under stubs/ named *Server): what they are given is kept in the server's database, in two tables that Register
// creates, and answered from there. STANDIN_OBJECT keeps an object by kind and ID (with its owner ID and name to
// find it by), serialized as the remoting call handed it; STANDIN_FEATURE keeps features by class (or table) name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Binary;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Server.Service;

namespace TALDANEX.Server.SubServers
{
    /// <summary>
    /// 替身服务器的存储：对象按种类和ID存为二进制，要素按特征类（表）名存为要素流
    /// </summary>
    public static class StandInStore
    {
        private const string Schema =
            "create table if not exists STANDIN_OBJECT (KIND text, ID text, OWNERID text, NAME text, DATA blob, primary key (KIND, ID));" +
            "create table if not exists STANDIN_FEATURE (METACLASSNAME text, OBJECTID text, DATA blob, primary key (METACLASSNAME, OBJECTID));";

        /// <summary>
        /// 建表，并在 Connection 的端点名下注册 18 个替身服务器（每次调用一个新对象）
        /// </summary>
        public static void Register()
        {
            Initialize();
            Register(typeof(CoordSystemServer), "CoordSystemServer");
            Register(typeof(ConnectionServer), "ConnectionServer");
            Register(typeof(DEMDataServer), "DEMServer");
            Register(typeof(DOMDataServer), "DOMServer");
            Register(typeof(DGStorageSpaceServer), "DGStorageSpaceServer");
            Register(typeof(FeatureClassServer), "FeatureClassServer");
            Register(typeof(FeatureServer), "FeatureServer");
            Register(typeof(TALDANEX.Server.GPSAutosInterface.GPSAutoServer), "GPSAutoServer");
            Register(typeof(MetaClassServer), "MetaClassServer");
            Register(typeof(NetworkServer), "NetworkServer");
            Register(typeof(NetworkDataServer), "NetworkDataServer");
            Register(typeof(RasterizeServer), "RasterizeServer");
            Register(typeof(SDBLoadDataServer), "SDBLoadDataServer");
            Register(typeof(SpatialAnalyseServer), "SpatialAnalyseServer");
            Register(typeof(SpatialDataServer), "SpatialDataServer");
            Register(typeof(SpatialDataStorage), "SpatialDataStorage");
            Register(typeof(YCPJServer), "YCPJServer");
            Register(typeof(D3DServer), "D3DServer");
        }

        /// <summary>
        /// 建表（已有时不变）
        /// </summary>
        public static void Initialize()
        {
            Execute(Schema);
        }

        private static void Register(Type ServerType, string EndPoint)
        {
            RemotingConfiguration.RegisterWellKnownServiceType(ServerType, EndPoint, WellKnownObjectMode.SingleCall);
        }

        /// <summary>
        /// 执行 SQL；参数按“名称, 值”成对给出
        /// </summary>
        public static int Execute(string SQL, params object[] Params)
        {
            using (OracleConnection cnn = Open())
                return CreateCommand(cnn, SQL, Params).ExecuteNonQuery();
        }

        public static DataTable Select(string SQL, params object[] Params)
        {
            DataTable DT = new DataTable();
            using (OracleConnection cnn = Open())
                new OracleDataAdapter(CreateCommand(cnn, SQL, Params)).Fill(DT);
            return DT;
        }

        public static void Put(string Kind, string ID, string OwnerID, string Name, object Value)
        {
            MemoryStream ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, Value);
            Execute("insert or replace into STANDIN_OBJECT values (:KIND, :ID, :OWNERID, :NAME, :DATA)",
                "KIND", Kind, "ID", ID, "OWNERID", OwnerID, "NAME", Name, "DATA", ms.ToArray());
        }

        /// <summary>
        /// 没有时为 null
        /// </summary>
        public static T Get<T>(string Kind, string ID)
        {
            List<T> list = List<T>(Kind, "ID", ID);
            return list.Count == 0 ? default(T) : list[0];
        }

        /// <summary>
        /// 某种类的全部对象，或 Column（ID、OWNERID、NAME）等于 Value 的对象，按存入的先后
        /// </summary>
        public static List<T> List<T>(string Kind, string Column, string Value)
        {
            DataTable DT = Column == null
                ? Select("select DATA from STANDIN_OBJECT where KIND = :KIND order by rowid", "KIND", Kind)
                : Select("select DATA from STANDIN_OBJECT where KIND = :KIND and " + Column + " = :VALUE order by rowid", "KIND", Kind, "VALUE", Value);
            List<T> list = new List<T>();
            foreach (DataRow dr in DT.Rows)
                list.Add((T)new BinaryFormatter().Deserialize(new MemoryStream((byte[])dr[0])));
            return list;
        }

        public static bool Exists(string Kind, string ID)
        {
            return Select("select ID from STANDIN_OBJECT where KIND = :KIND and ID = :ID", "KIND", Kind, "ID", ID).Rows.Count > 0;
        }

        public static bool Remove(string Kind, string Column, string Value)
        {
            return Execute("delete from STANDIN_OBJECT where KIND = :KIND and " + Column + " = :VALUE", "KIND", Kind, "VALUE", Value) > 0;
        }

        public static void PutFeature(string MetaClassName, Feature Value)
        {
            MemoryStream ms = new MemoryStream();
            Value.SaveToStream(ms);
            Execute("insert or replace into STANDIN_FEATURE values (:MC, :ID, :DATA)", "MC", MetaClassName, "ID", Value.ObjectID, "DATA", ms.ToArray());
        }

        public static bool RemoveFeature(string MetaClassName, string ObjectID)
        {
            return Execute("delete from STANDIN_FEATURE where METACLASSNAME = :MC and OBJECTID = :ID", "MC", MetaClassName, "ID", ObjectID) > 0;
        }

        /// <summary>
        /// 一个特征类（表）的全部要素，元类名为该名
        /// </summary>
        public static Features GetFeatures(string MetaClassName)
        {
            Features features = new Features();
            features.MetaClassName = MetaClassName;
            foreach (DataRow dr in Select("select DATA from STANDIN_FEATURE where METACLASSNAME = :MC order by rowid", "MC", MetaClassName).Rows)
            {
                Feature feature = new Feature();
                feature.LoadFromStream(new MemoryStream((byte[])dr[0]));
                features.Append(feature);
            }
            return features;
        }

        public static byte[] ToBytes(TALDANEX.Entities.BaseEntityClass.EntityObject Value)
        {
            MemoryStream ms = new MemoryStream();
            Value.SaveToStream(ms);
            return ms.ToArray();
        }

        private static OracleConnection Open()
        {
            OracleConnection cnn = new OracleConnection(ServiceEnvironment.Environment.GetDefaultConnectionString());
            cnn.Open();
            return cnn;
        }

        private static OracleCommand CreateCommand(OracleConnection cnn, string SQL, object[] Params)
        {
            OracleCommand cmd = new OracleCommand(SQL, cnn);
            for (int i = 0; i < Params.Length; i += 2)
            {
                OracleParameter param = new OracleParameter();
                param.ParameterName = (string)Params[i];
                param.Value = Params[i + 1] == null ? DBNull.Value : Params[i + 1];
                cmd.Parameters.Add(param);
            }
            return cmd;
        }
    }
}
