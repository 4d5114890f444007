/*
 * Feature pairs a geometry with the attribute storage inherited from AttributeObject and exposes
 * the geometry as a pseudo-attribute named GEOMETRY, which GeometryFactory converts to and from
 * bytes. Its stream form appends an int flag and the geometry after whatever the base class
 * writes, and LoadFromStream must read them in that same order.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Entities.FeatureEntity
{
    /// <summary>
    /// 要素：一个几何图形加一组属性。GEOMETRY 属性的值是 GeometryFactory 写出的字节。
    /// 流格式在基类的字段之后是几何图形标志（有为 -1，无为 0）与几何图形。
    /// </summary>
    [Serializable]
    public class Feature : AttributeObject
    {
        private Geometry m_Geometry;

        public Feature()
            : base()
        {
        }

        public Geometry Geometry
        {
            get { return m_Geometry; }
            set { m_Geometry = value; }
        }

        public override object GetAttrByName(string AttrName)
        {
            // The match ignores case, so "geometry" or "Geometry" also take the geometry path.
            if (AttrName.ToUpper() != "GEOMETRY")
                return base.GetAttrByName(AttrName);
            if (m_Geometry == null)
                return null;
            MemoryStream aStream = new MemoryStream();
            new GeometryFactory().SaveGeometry(aStream, m_Geometry);
            // Each call serializes afresh, so the returned array is a snapshot; editing it does
            // not change the feature.
            return aStream.ToArray();
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            if (AttrName.ToUpper() != "GEOMETRY")
                base.SetAttrByName(AttrName, AttrValue);
            else
            {
                byte[] bytes = AttrValue as byte[];
                // Anything that is not a byte array, null included, clears the geometry.
                m_Geometry = bytes == null ? null : new GeometryFactory().LoadGeometry(new MemoryStream(bytes));
            }
        }

        public override void SaveToStream(Stream AStream)
        {
            base.SaveToStream(AStream);
            new BinaryWriter(AStream).Write(m_Geometry == null ? 0 : -1);
            if (m_Geometry != null)
                new GeometryFactory().SaveGeometry(AStream, m_Geometry);
        }

        public override void LoadFromStream(Stream AStream)
        {
            base.LoadFromStream(AStream);
            // Any non-zero flag counts as present, matching the -1 written by SaveToStream.
            m_Geometry = new BinaryReader(AStream).ReadInt32() == 0 ? null : new GeometryFactory().LoadGeometry(AStream);
        }
    }

    /// <summary>
    /// 要素集合
    /// </summary>
    [Serializable]
    public class Features : ObjectCollection<Feature>
    {
    }
}
