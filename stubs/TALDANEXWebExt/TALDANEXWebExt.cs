// Stand-in for the COM type library TALDANEXWebExt (the web extension server that WebExServer calls for feature
// info, pick tool tips, data-source queries, function-query URLs and specialty stats), which can't be had here:
// no COM under Mono. Plain classes with the called members. A feature is answered from its row in its feature
// class's table (by the metadata), data sources from the metadata class "SQL型数据源描述", specialty stats from
// "专业统计"; the results go into the data stream as variants (names 1×n, values n×rows) or as an entity.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Text.RegularExpressions;
using RDataStreamAdapter;
using WebAppTypes;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.GeoIssueEntity;

namespace TALDANEXWebExt
{
    public interface IWebExtServer : ISDPWebSubServer
    {
        void CallGeneralFunction(Guid FunID, object[] Params, IStream Result);
        void MakeURL(string SessionID, string UserName, string Password, object FunQueryKey, byte[] Features, string csid, int cstype, string WLDZ, IStream Result);
        void GetSpecialtyStatByFeatureClass(string ClassID, IStream Result);
    }

    public class WebExtServerCreatorClass
    {
        public ISDPWebSubServer CreateServer(IWebDataServer DataServer, ISecurityServer SecurityServer, object Reserved)
        {
            return new WebExtServerClass(DataServer);
        }
    }

    public class WebExtServerClass : IWebExtServer
    {
        private static readonly Guid Func_GetFeatureInfo = new Guid("{33262303-C781-4825-927F-2F450467FB36}");
        private static readonly Guid Func_OpenQueryParam = new Guid("{1507D28A-1657-4141-ADD7-1628B85FAF36}");
        private static readonly Guid Func_OpenQuery = new Guid("{1F0CE8D9-0AAD-4485-B5DB-3D692EB9B6C3}");
        private static readonly Guid Feature_PickInfoTooltip = new Guid("{7DD7E86A-B142-416D-A195-C5718A314F64}");
        private const string SMCN_SQLDS = "SQL型数据源描述";
        private const string SMCN_SpecialtyStat = "专业统计";

        private IWebDataServer m_DataServer;

        public WebExtServerClass(IWebDataServer DataServer)
        {
            m_DataServer = DataServer;
        }

        public void CallGeneralFunction(Guid FunID, object[] Params, IStream Result)
        {
            RDataStreamReaderClass rs = (RDataStreamReaderClass)Result;
            if (FunID == Func_GetFeatureInfo)
                rs.WriteVariant(GetFeatureInfo(LoadFeature((byte[])Params[0])));
            else if (FunID == Feature_PickInfoTooltip)
                rs.WriteVariant(PickInfoTooltip(LoadFeature((byte[])Params[0])));
            else if (FunID == Func_OpenQuery)
                rs.WriteVariant(OpenQuery((string)Params[0], null));
            else if (FunID == Func_OpenQueryParam)
                rs.WriteVariant(OpenQuery((string)Params[0], LoadFeature((byte[])Params[1])));
            else
                throw new Exception("不支持的功能 " + FunID);
        }

        /// <summary>
        /// 地址为 WLDZ 加功能号、会话、用户、坐标系与功能查询各参数取自要素的值
        /// </summary>
        public void MakeURL(string SessionID, string UserName, string Password, object FunQueryKey, byte[] Features, string csid, int cstype, string WLDZ, IStream Result)
        {
            FunQuery funQuery = new FunQuery();
            funQuery.LoadFromStream(new MemoryStream((byte[])FunQueryKey));
            Features features = new Features();
            features.LoadFromStream(new MemoryStream(Features));
            StringBuilder url = new StringBuilder(WLDZ);
            url.Append("?FunctionID=").Append(funQuery.FunctionID);
            url.Append("&SessionID=").Append(Uri.EscapeDataString(SessionID ?? ""));
            url.Append("&UserName=").Append(Uri.EscapeDataString(UserName ?? ""));
            url.Append("&CSID=").Append(Uri.EscapeDataString(csid ?? "")).Append("&CSType=").Append(cstype);
            for (int i = 0; funQuery.Parameters != null && i < funQuery.Parameters.Count; i++)
            {
                FunQueryParam param = (FunQueryParam)funQuery.Parameters[i];
                object value = features.Count > 0 ? ((GeneralObject)features[0]).GetAttrByName(param.ParamAttrName) : null;
                url.Append("&").Append(param.ParamName).Append("=").Append(Uri.EscapeDataString(Convert.ToString(value)));
            }
            ((RDataStreamReaderClass)Result).WriteVariant(url.ToString());
        }

        public void GetSpecialtyStatByFeatureClass(string ClassID, IStream Result)
        {
            SpecialtyStats stats = new SpecialtyStats();
            DataTable DT = SelectByMetaClass(SMCN_SpecialtyStat, "STATFEATURE", ClassID);
            foreach (DataRow dr in DT.Rows)
            {
                SpecialtyStat stat = new SpecialtyStat();
                foreach (DataColumn dc in DT.Columns)
                    stat.SetAttrByName(dc.ColumnName, dr[dc]);
                stats.Append(stat);
            }
            MemoryStream ms = new MemoryStream();
            stats.SaveToStream(ms);
            ((RDataStreamReaderClass)Result).WriteEntity(stats.GetTypeName(), ms.ToArray());
        }

        private static Feature LoadFeature(byte[] Value)
        {
            Feature feature = new Feature();
            feature.LoadFromStream(new MemoryStream(Value));
            return feature;
        }

        /// <summary>
        /// 要素在其特征类表中的一行（按元数据，列名为属性名），没有时为空表
        /// </summary>
        private DataTable GetFeatureRow(Feature Value)
        {
            return SelectByMetaClass(Value.MetaClassName, "OBJECTID", Value.ObjectID);
        }

        private object GetFeatureInfo(Feature Value)
        {
            DataTable DT = GetFeatureRow(Value);
            if (DT.Rows.Count == 0)
                return DBNull.Value;
            object[,] fieldNames = new object[1, DT.Columns.Count];
            object[,] fieldValues = new object[DT.Columns.Count, 1];
            for (int i = 0; i < DT.Columns.Count; i++)
            {
                fieldNames[0, i] = DT.Columns[i].ColumnName;
                fieldValues[i, 0] = DT.Rows[0][i];
            }
            return new object[] { fieldNames, fieldValues };
        }

        /// <summary>
        /// 每个属性一行：“属性名：值”
        /// </summary>
        private object PickInfoTooltip(Feature Value)
        {
            DataTable DT = GetFeatureRow(Value);
            if (DT.Rows.Count == 0)
                return DBNull.Value;
            List<string> lines = new List<string>();
            foreach (DataColumn dc in DT.Columns)
                lines.Add(dc.ColumnName + "：" + DT.Rows[0][dc]);
            return string.Join("\n", lines.ToArray());
        }

        /// <summary>
        /// 执行 SQL 型数据源：各段拼成 select 语句，[属性名] 换成绑定变量，值取自参数对象
        /// </summary>
        private object OpenQuery(string DSID, Feature Param)
        {
            DataTable DS = SelectByMetaClass(SMCN_SQLDS, "OBJECTID", DSID);
            if (DS.Rows.Count == 0)
                return new object[] { DBNull.Value, DBNull.Value };
            DataRow ds = DS.Rows[0];
            string sql = "select " + ds["SELECTSECT"] + " from " + ds["FROMSECT"];
            if (Convert.ToString(ds["WHERESECT"]) != "")
                sql += " where " + ds["WHERESECT"];
            if (Convert.ToString(ds["GROUPBYSECT"]) != "")
                sql += " group by " + ds["GROUPBYSECT"];
            if (Convert.ToString(ds["HAVINGSECT"]) != "")
                sql += " having " + ds["HAVINGSECT"];
            if (Convert.ToString(ds["ORDERBYSECT"]) != "")
                sql += " order by " + ds["ORDERBYSECT"];
            DataTable DT = new DataTable();
            using (OracleConnection cnn = new OracleConnection(m_DataServer.ConnectionString))
            {
                cnn.Open();
                OracleCommand cmd = new OracleCommand("", cnn);
                int n = 0;
                cmd.CommandText = Regex.Replace(sql, @"\[(\w+)\]", delegate(Match m)
                {
                    string name = "P" + n++;
                    cmd.Parameters.Add(CreateParam(name, Param == null ? null : Param.GetAttrByName(m.Groups[1].Value)));
                    return ":" + name;
                });
                new OracleDataAdapter(cmd).Fill(DT);
            }
            if (DT.Rows.Count == 0)
                return new object[] { DBNull.Value, DBNull.Value };
            object[,] fieldNames = new object[1, DT.Columns.Count];
            object[,] fieldValues = new object[DT.Columns.Count, DT.Rows.Count];
            for (int i = 0; i < DT.Columns.Count; i++)
            {
                fieldNames[0, i] = DT.Columns[i].ColumnName;
                for (int j = 0; j < DT.Rows.Count; j++)
                    fieldValues[i, j] = DT.Rows[j][i];
            }
            return new object[] { fieldNames, fieldValues };
        }

        /// <summary>
        /// 按元数据读出一个类中某属性等于给定值的行，列名为属性名；没有这个类时为空表
        /// </summary>
        private DataTable SelectByMetaClass(string MetaClassName, string AttrName, string Value)
        {
            DataTable DT = new DataTable();
            GeneralClass aClass = m_DataServer.MetaClasses[MetaClassName] as GeneralClass;
            if (aClass == null || aClass.classDefs[AttrName] == null)
                return DT;
            string select = "";
            for (int i = 0; i < aClass.classDefs.Count; i++)
            {
                if (!string.IsNullOrEmpty(aClass.classDefs[i].ColumnName))
                    select += (select == "" ? "" : ",") + aClass.classDefs[i].ColumnName + " " + aClass.classDefs[i].AttrName;
            }
            using (OracleConnection cnn = new OracleConnection(m_DataServer.ConnectionString))
            {
                cnn.Open();
                OracleCommand cmd = new OracleCommand("select " + select + " from " + aClass.TableName + " where " + aClass.classDefs[AttrName].ColumnName + " = :Value", cnn);
                cmd.Parameters.Add(CreateParam("Value", Value));
                new OracleDataAdapter(cmd).Fill(DT);
            }
            return DT;
        }

        private static OracleParameter CreateParam(string ParamName, object ParamValue)
        {
            OracleParameter param = new OracleParameter();
            param.ParameterName = ParamName;
            param.Value = ParamValue == null ? DBNull.Value : ParamValue;
            return param;
        }
    }
}
