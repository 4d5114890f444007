/*
 * Defines strokes and line styles as attribute objects whose own fields are added on top of the
 * base attribute handling. Stroke adds a NAME field that can be reached by attribute name, and it
 * writes that field after the base's bytes. LineStyle inherits that behaviour and writes its
 * stroke-info collection after the name. Loading reads the same pieces in the same order, so each
 * save and load pair must stay in step.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.LineStyleEntity
{
    /// <summary>
    /// 划：线型的组成单元，名字（NAME），其余属性在自定义属性中
    /// </summary>
    [Serializable]
    public class Stroke : AttributeObject
    {
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override object GetAttrByName(string AttrName)
        {
            // Attribute names match without regard to case, so "name" and "Name" both reach
            // m_Name; any other name falls through to the base class.
            return AttrName.ToUpper() == "NAME" ? m_Name : base.GetAttrByName(AttrName);
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            if (AttrName.ToUpper() == "NAME")
                m_Name = VarDataReader.ToString(AttrValue);
            else
                base.SetAttrByName(AttrName, AttrValue);
        }

        public override void SaveToStream(Stream AStream)
        {
            base.SaveToStream(AStream);
            new TALDANEXEncodingWriter(AStream).WriteAnsiString(m_Name);
        }

        public override void LoadFromStream(Stream AStream)
        {
            base.LoadFromStream(AStream);
            m_Name = new TALDANEXEncodingReader(AStream).ReadAnsiString();
        }
    }

    [Serializable]
    public class Strokes : ObjectCollection<Stroke>
    {
    }

    /// <summary>
    /// 划信息：线型中一个划的使用方式，属性都在自定义属性中
    /// </summary>
    [Serializable]
    public class StrokeInfo : AttributeObject
    {
    }

    [Serializable]
    public class StrokeInfos : ObjectCollection<StrokeInfo>
    {
    }

    /// <summary>
    /// 线型：名字（NAME）与它的划信息
    /// </summary>
    [Serializable]
    public class LineStyle : Stroke
    {
        private StrokeInfos m_StrokeInfos = new StrokeInfos();

        public StrokeInfos StrokeInfos
        {
            get { return m_StrokeInfos; }
        }

        public override void SaveToStream(Stream AStream)
        {
            base.SaveToStream(AStream);
            m_StrokeInfos.SaveToStream(AStream);
        }

        /// <summary>
        /// Mirrors SaveToStream: the base data and the name are read through Stroke first, then the
        /// stroke infos.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            base.LoadFromStream(AStream);
            m_StrokeInfos.LoadFromStream(AStream);
        }
    }

    [Serializable]
    public class LineStyles : ObjectCollection<LineStyle>
    {
    }
}
