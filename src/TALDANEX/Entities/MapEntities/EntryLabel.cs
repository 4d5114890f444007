/*
 * Holds a map entry's label settings: object identity, a query expression, an optional style,
 * visibility and a scale range, and an optional static label geometry. SaveToStream writes these
 * fields as one flat binary record, and LoadFromStream reads them back in exactly the same order.
 * A leading integer flag guards each of the two optional parts, the style and the geometry.
 * SetAttrByName and GetAttrByName give access to the same fields by name, carrying the style and
 * geometry as serialized byte arrays, and any name they do not recognize goes to the custom
 * property list.
 */
using System;


using System.IO;

using TALDANEX.Entities.BaseEntityClass;

using TALDANEX.Entities.Geometries;

using TALDANEX.Entities.Styles;

namespace TALDANEX.Entities.MapEntities
{
	/// <summary>
	/// Summary description for EntryLabel.
	/// </summary>
	[Serializable]
	public class EntryLabel:GeneralObject
	{
		/// <summary>
		/// Creates the custom property list up front, because SaveToStream, LoadFromStream and both
		/// name-based accessors call into m_Properties without a null check.
		/// </summary>
		public EntryLabel()
        {
            m_Properties = new CustomProperties();  
        }

        public override void SaveToStream(Stream AStream)
        {
            // The record has no length prefixes or section markers, so each write here must match
            // a read in LoadFromStream at the same position and width; adding or reordering a
            // field needs the same change on both sides.
            BinaryWriter BinaryWriter = new AnsiEncodingWriter(AStream);
            BinaryWriter.Write((int)this.m_IsEntirety);
            //写对象标识
            BinaryWriter.Write(this.m_ObjectID);
            //写类型名
            BinaryWriter.Write(this.m_MetaClassName);
            //写属性清单
            this.m_Properties.SaveToStream(AStream);
            //写空间查询条件
            BinaryWriter.Write(this.m_Expression);

            // The style is optional: -1 before it means a style follows, 0 means nothing follows,
            // and LoadFromStream only reads a style when it sees -1.
            int StyleExists;
            if (this.m_Style != null)
                StyleExists = -1;
            else
                StyleExists = 0;
            BinaryWriter.Write(StyleExists);
            if (StyleExists == -1)//存在
                 Styles.StyleFactory.SaveStyle(AStream, this.m_Style);

            BinaryWriter.Write((bool)this.m_Visible);
            BinaryWriter.Write((bool)this.m_ByScale);
            BinaryWriter.Write((double)this.m_MinScale);
            BinaryWriter.Write((double)this.m_MaxScale);

            // Same presence flag for the static label: -1 when a geometry is written after it, 0
            // when the label is null.
            int LabelExists;
            if (this.m_StaticLabel != null)
                LabelExists = -1;
            else
                LabelExists = 0;
            BinaryWriter.Write(LabelExists);
            if (LabelExists != 0)
            {
                // GeometryFactory writes the geometry straight into AStream, so its bytes sit
                // inline right after the flag at the end of the record.
                GeometryFactory GeometryFactory = new GeometryFactory();
                GeometryFactory.SaveGeometry(AStream, this.m_StaticLabel);
                GeometryFactory = null;
            }
        }

        public override void LoadFromStream(Stream AStream)
        {
            // Reads the fields in the order SaveToStream wrote them; if the stream is not
            // positioned at the start of this record, every value from here on is read from the
            // wrong offset.
            TALDANEXEncodingReader BinaryReader = new TALDANEXEncodingReader(AStream);
            //读对象是否为完整对象
            m_IsEntirety = (EntiretyTypeEnum)BinaryReader.ReadInt32();

            //读对象标识
            m_ObjectID = BinaryReader.ReadAnsiString();
            //读类型名
            m_MetaClassName = BinaryReader.ReadAnsiString();
            //读属性清单
            this.m_Properties.LoadFromStream(AStream);
            //读入空间查询条件
            m_Expression = BinaryReader.ReadAnsiString();
           
            //风格是否存在
            int StyleExists = BinaryReader.ReadInt32();
            //读入风格标记及风格
            if (StyleExists == -1)
                this.m_Style = Styles.StyleFactory.LoadStyle(AStream);
            
            m_Visible = BinaryReader.ReadAnsiBoolean();
            m_ByScale = BinaryReader.ReadAnsiBoolean();
            m_MinScale = BinaryReader.ReadDouble();
            m_MaxScale = BinaryReader.ReadDouble();

            int LabelExists = 0;
            LabelExists = BinaryReader.ReadInt32();
            // Any nonzero flag counts as present, so the -1 written by SaveToStream causes the
            // geometry to be loaded.
            if (LabelExists != 0)
            {
                m_StaticLabel = null;
                GeometryFactory GeometryFactory = new GeometryFactory();
                m_StaticLabel = GeometryFactory.LoadGeometry(AStream);
                GeometryFactory = null;
            }
        }

		//##ModelId=49FBF925027A
		// 根据属性名设置对象的属性
		public override void SetAttrByName(string AttrName,object AttrValue)
		{
			// Names are matched after upper-casing, so "Visible" and "VISIBLE" reach the same
			// case.
			switch(AttrName.ToUpper())
			{
				// ObjectType is read-only, so this name is accepted and ignored.
				case "OBJECTTYPE":

					return;
				case "ISENTIRETY":
					this.IsEntirety = (EntiretyTypeEnum)AttrValue;
					return;
				case "OBJECTID" :
                    ObjectID = AttrValue.ToString();
                    return;
				case "METACLASSNAME" :
                    MetaClassName = AttrValue.ToString();
                    return;
				case "CUSTOMPROPERTIES":
					//属性清单
					m_Properties.SetProperties(AttrValue);
					return;
				case "EXPRESSION":
					Expression = AttrValue.ToString();
					return;
				// A non-null value must be a byte array that StyleFactory.LoadStyle can read as a
				// style; null or DBNull clears the style instead.
				case"STYLE":
					if(AttrValue != null && AttrValue != System.DBNull.Value)
					{
						MemoryStream MemoryStream = new MemoryStream((byte[])AttrValue);
						this.m_Style = Styles.StyleFactory.LoadStyle(MemoryStream);
					}
					else
						this.m_Style = null;
					return;
				case "VISIBLE":
					Visible = Convert.ToBoolean(AttrValue);
					return;
				case "BYSCALE":
					ByScale = Convert.ToBoolean(AttrValue);
					return;
				case "MINSCALE":
					MinScale = Convert.ToDouble(AttrValue);
					return;
				case "MAXSCALE":
					MaxScale = Convert.ToDouble(AttrValue);
					return;
				// Same pattern as STYLE: a byte array is parsed by GeometryFactory.LoadGeometry,
				// and null or DBNull removes the static label.
				case "STATICLABEL":
					if(AttrValue != null && AttrValue != System.DBNull.Value)
					{
						MemoryStream MemoryStream = new MemoryStream((byte[])AttrValue);
						GeometryFactory GeometryFactory = new GeometryFactory();
						m_StaticLabel = GeometryFactory.LoadGeometry(MemoryStream);
					}
					else
						this.m_StaticLabel = null;
					return;
				// Unknown names are not an error; they are stored as custom properties in
				// m_Properties.
				default:
					m_Properties.SetValueByName(AttrName,AttrValue);
					return;
			}
		}

		//##ModelId=49FBF91F00F8
		// 根据属性得到对象的属性
		public override object GetAttrByName(string AttrName)
		{
			// Uses the same upper-cased names as SetAttrByName; the style and static label come
			// back as byte arrays, the other fields as their plain values, and names without a
			// case are looked up in the custom property list.
			switch(AttrName.ToUpper())
			{
				case "OBJECTTYPE":
					return this.ObjectType;
				case "ISENTIRETY":
					return this.IsEntirety;
				case "OBJECTID" :
					return this.ObjectID;
				case "METACLASSNAME" :
					return this.MetaClassName;
				case "CUSTOMPROPERTIES":
					//直接返回属性清单
					return (object[])this.m_Properties.GetProperties();
				case "EXPRESSION":
					return Expression;
				// The style is returned as serialized bytes, the form SetAttrByName accepts for
				// this name.
				case "STYLE":
					byte[] StyleBuffer = null;
					MapEntityPublicUnit.ObjectToVar(ref StyleBuffer,this.m_Style,null,Factory.faStyle);
					return StyleBuffer;
				case "VISIBLE":
					return Visible;
				case "BYSCALE":
					return ByScale;
				case "MINSCALE":
					return MinScale;
				case "MAXSCALE":
					return MaxScale;
				// The geometry is serialized into a fresh MemoryStream and the stream's buffer is
				// returned; with no static label the result is null, which SetAttrByName treats as
				// clearing the label.
				case "STATICLABEL":
					if(m_StaticLabel != null)
					{
						MemoryStream MemoryStream = new MemoryStream();
						GeometryFactory GeometryFactory = new GeometryFactory();
						GeometryFactory.SaveGeometry(MemoryStream,m_StaticLabel);
						GeometryFactory = null;
						return MemoryStream.GetBuffer();
					}
					else
						return null;
				default:
					return this.m_Properties.GetValueByName(AttrName);
			}
		}

		/// <summary>
		/// 标记着要素类是完整的
		/// </summary>
		//##ModelId=49FBF91F00FA
		public override EntiretyTypeEnum IsEntirety
		{
			get
			{
				return m_IsEntirety;
			}
			set
			{
				m_IsEntirety = value;
			}
		}

		/// <summary>
		/// 元类名称
		/// </summary>
		//##ModelId=49FBF91F00FE
		public override string MetaClassName
		{
			get
			{
				return m_MetaClassName;
			}
			set
			{
				m_MetaClassName = value;
			}
		}

		/// <summary>
		/// 对象扩展ID
		/// </summary>
		//##ModelId=49FBF91F0118
        public override string ObjectID
		{
			get
			{
				return  m_ObjectID ;
			}
			set
			{
				m_ObjectID = value;
			}
		}

		/// <summary>
		/// 是否动态
		/// </summary>
		//##ModelId=49FBF91F011C
		public bool ByScale
		{
			get
			{
				return  m_ByScale ;
			}
			set
			{
				m_ByScale = value;
			}
		}

		/// <summary>
		/// 标注空间查询条件
		/// </summary>
		//##ModelId=49FBF91F0122
		public string Expression
		{
			get
			{
				return  m_Expression ;
			}
			set
			{
				m_Expression = value;
			}
		}


		/// <summary>
		/// 最大动态标注比例尺
		/// </summary>
		//##ModelId=49FBF91F0128
		public double MaxScale
		{
			get
			{
				return  m_MaxScale ;
			}
			set
			{
				m_MaxScale = value;
			}
		}

		/// <summary>
		/// 最小动态标注比例尺
		/// </summary>
		//##ModelId=49FBF91F012A
		public double MinScale
		{
			get
			{
				return  m_MinScale ;
			}
			set
			{
				m_MinScale = value;
			}
		}

		/// <summary>
		/// 静态标注
		/// </summary>
		//##ModelId=49FBF91F012D
		public Geometry StaticLabel
		{
			get
			{
				return  m_StaticLabel;
			}
			set
			{
				m_StaticLabel = value;
			}
		}

		/// <summary>
		/// 要素类的风格
		/// </summary>
		//##ModelId=49FBF91F0135
		public Style Style
		{
			get
			{
				return  m_Style ;
			}
			set
			{
				m_Style = value;
			}
		}


		/// <summary>
		/// 所对应要素类是否显示
		/// </summary>
		//##ModelId=49FBF91F0137
		public bool Visible
		{
			get
			{
				return  m_Visible ;
			}
			set
			{
				m_Visible = value;
			}
		}

		#region 变量定义
		//##ModelId=49FBF91F0104
		private string m_ObjectID ;
		//##ModelId=49FBF91F0107
		private EntiretyTypeEnum m_IsEntirety;
		//##ModelId=49FBF91F010A
		private string m_MetaClassName;
		//##ModelId=49FBF91F010E
		private Style m_Style;
		//##ModelId=49FBF91F0111
		private string m_Expression;
		//##ModelId=49FBF91F0115
		private bool m_Visible;
		//##ModelId=49FBF91F0117
		private bool m_ByScale;
		//##ModelId=49FBF91F0119
		private double m_MinScale;
		//##ModelId=49FBF91F011B
		private double m_MaxScale;
		//##ModelId=49FBF91F011D
		private Geometry m_StaticLabel;
		#endregion

		#region 重载方法

        public override string GetTypeName()
		{
			return null;
		}

		/// <summary>
		/// 要素类型
		/// </summary>
        public override ObjectTypeEnum  ObjectType
		{
			get{return default(ObjectTypeEnum);}
		}

		//##ModelId=49FBF925002F
        public override void GetValues(GetValuesModeEnum aMode, ref System.Object[] Names, ref System.Object[] Values)
		{
		}

		//##ModelId=49FBF925008B
        public override void SetValues(GetValuesModeEnum aMode, System.Object[] Names, System.Object[] Values)
		{

		}

		#endregion
    }
}
