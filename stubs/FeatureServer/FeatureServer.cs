// Stand-in for the missing remote FeatureServer (generic object storage and attribute/feature search, endpoint
// "FeatureServer"): only the members that ServerCallAgent calls. Features are the ones kept by feature class in
// the server's database (StandInStore), other general objects are kept by class name and object ID; the attribute
// search runs the select it is given on the server's database.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using TALDANEX.Data.Spatial;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Server.SubServers
{
    public class FeatureServer : SubServer, IFeatureServer
    {
        public void DeleteGeneralObject(string MetaClassName, GeneralObject generalObject, string SystemID)
        {
            if (generalObject is Feature)
                StandInStore.RemoveFeature(MetaClassName, generalObject.ObjectID);
            else
                StandInStore.Remove(MetaClassName, "ID", generalObject.ObjectID);
        }

        public void DeleteGeneralObjectList(string MetaClassName, List<GeneralObject> GeneralObjectList, string SystemID)
        {
            foreach (GeneralObject generalObject in GeneralObjectList)
                DeleteGeneralObject(MetaClassName, generalObject, SystemID);
        }

        public void UpdateGeneralObject(string MetaClassName, GeneralObject generalObject, string SystemID)
        {
            if (generalObject is Feature)
                StandInStore.PutFeature(MetaClassName, (Feature)generalObject);
            else
                StandInStore.Put(MetaClassName, generalObject.ObjectID, null, null, generalObject);
        }

        public void InsertMapFull(object maps, string SystemID)
        {
            GeneralObject map = maps as GeneralObject;
            StandInStore.Put("MapFull", map == null ? Guid.NewGuid().ToString("B") : map.ObjectID, SystemID, null, maps);
        }

        /// <summary>
        /// 执行查询语句；fieldContent 按 [行, 列]
        /// </summary>
        public void SearchAttributeValue(object sourceID, string systemID, string selectClause, out string[] fieldName, out object[,] fieldContent)
        {
            DataTable DT = StandInStore.Select(selectClause);
            fieldName = new string[DT.Columns.Count];
            fieldContent = new object[DT.Rows.Count, DT.Columns.Count];
            for (int j = 0; j < DT.Columns.Count; j++)
            {
                fieldName[j] = DT.Columns[j].ColumnName;
                for (int i = 0; i < DT.Rows.Count; i++)
                    fieldContent[i, j] = DT.Rows[i][j];
            }
        }

        /// <summary>
        /// 属性 columnName 等于 columnValue 的要素
        /// </summary>
        public byte[] SearchCarFeaturByCondition(string metaClassName, string columnName, string columnValue, string systemID)
        {
            return StandInStore.ToBytes(Filter(metaClassName, delegate(Feature f) { return Convert.ToString(f.GetAttrByName(columnName)) == columnValue; }));
        }

        /// <summary>
        /// 参数各行（属性名, 值）都相符的要素
        /// </summary>
        public byte[] SearchFeatureByDsKey(string DSKeyID, object[,] Params, string MataClassName, string SystemID, string GeometryStyle, string FieldName)
        {
            return StandInStore.ToBytes(Filter(MataClassName, delegate(Feature f)
            {
                for (int i = 0; Params != null && i < Params.GetLength(0); i++)
                {
                    if (Convert.ToString(f.GetAttrByName(Convert.ToString(Params[i, 0]))) != Convert.ToString(Params[i, 1]))
                        return false;
                }
                return true;
            }));
        }

        /// <summary>
        /// 表（特征类）中范围与过滤图形的范围相交的要素；没有过滤图形时为全部
        /// </summary>
        public byte[] SearchFeaturesDate(string tableName, string fields, string whereClause, string csID, string geometryField, byte[] filterGeometry, SpatialOperatorEnum filterType, object sourceID, string systemID, out int count)
        {
            double[] filter = filterGeometry == null ? null : SpatialAnalyseServer.Extent(new GeometryFactory().LoadGeometry(new MemoryStream(filterGeometry)));
            Features found = Filter(tableName, delegate(Feature f)
            {
                return filter == null || (f.Geometry != null && SpatialAnalyseServer.Intersects(SpatialAnalyseServer.Extent(f.Geometry), filter));
            });
            count = found.Count;
            return StandInStore.ToBytes(found);
        }

        public static Features Filter(string MetaClassName, Predicate<Feature> Match)
        {
            Features all = StandInStore.GetFeatures(MetaClassName);
            Features found = new Features();
            found.MetaClassName = MetaClassName;
            for (int i = 0; i < all.Count; i++)
            {
                if (Match((Feature)all[i]))
                    found.Append(all[i]);
            }
            return found;
        }
    }
}
