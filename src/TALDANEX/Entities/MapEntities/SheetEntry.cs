/*
 * Describes one entry of a map sheet: its feature class, an optional filter condition, scale
 * range, visibility and clip settings. It also owns three sub-objects, a tooltip, a map rule group
 * and an entry label, together with the IDs they are referenced by. SaveToStream writes the entry
 * as one flat binary record with each sub-object's own record nested inline, and LoadFromStream
 * reads it back field by field, in the same order, into the sub-objects created by the
 * constructor. SetAttrByName and GetAttrByName expose the same data by name, pass the sub-objects
 * and the condition as serialized byte arrays, and send unknown names to the custom property list.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;

namespace TALDANEX.Entities.MapEntities
{
	/// <summary>
	/// Summary description for SheetEntry.
	/// </summary>  
	[Serializable]
	public class SheetEntry:GeneralObject
	{
		private MapEntityPublicUnit MapEntityPublicUnit = null;
		/// <summary>
		/// The tooltip, rule group and label are created here because LoadFromStream loads into
		/// these existing instances and SaveToStream calls them directly; a new entry starts
		/// visible and locatable, with no condition.
		/// </summary>
		public SheetEntry():base()
		{
			m_Condition = null;
			m_ToolTip = new ToolTip();
			m_EntryLabel = new EntryLabel();
			m_MapRuleGroup = new MapRuleGroup();
			m_Visible = true;
			m_Locatable = true;
            m_Properties = new CustomProperties();
		}

		/// <summary>
		/// 保存扩展表相关信息
		/// </summary>
		//##ModelId=49FBF9230052
		public override void SaveToStream(Stream AStream)
		{
			// The layout has no length prefixes, so the order of writes here is the format itself:
			// LoadFromStream must read the same fields, with the same widths, in the same
			// sequence.
			TALDANEXEncodingWriter BinaryWriter = new TALDANEXEncodingWriter(AStream);
			BinaryWriter.Write((int)m_IsEntirety);
			//写对象标识
			BinaryWriter.WriteAnsiString(m_ObjectID);
			//写类型名
			BinaryWriter.WriteAnsiString(m_MetaClassName);
            //写属性清单
			m_Properties.SaveToStream(AStream);

			BinaryWriter.Write(this.m_MinScale);
			BinaryWriter.Write(this.m_MaxScale);
			BinaryWriter.Write(this.m_ByScale);
			BinaryWriter.WriteAnsiBoolean(this.m_Visible);
			BinaryWriter.WriteAnsiString(this.m_FeatureClassID);

			// The presence flag for the condition is stored as "is null": true means nothing
			// follows, false means ConditionFactory writes the condition next. This is the reverse
			// of the -1/0 flags EntryLabel uses.
			bool IsNull = (this.m_Condition == null);
			BinaryWriter.WriteAnsiBoolean(IsNull);
			if(!IsNull)
			{
				ConditionFactory.SaveCondition(AStream,m_Condition);
			}

			// Each sub-object appends its own full record to AStream, so the entry label's fields,
			// including its optional style and geometry, sit inline between the rule group and the
			// clip range.
			this.m_ToolTip.SaveToStream(AStream);
			this.m_MapRuleGroup.SaveToStream(AStream);
			this.m_EntryLabel.SaveToStream(AStream);
			
			// The clip range is stored as a variant through OleVariantAdapter, whatever object it
			// holds; the flat fields after it continue the record.
			Object Clip = this.m_ClipRange;
			OleVariantAdapter.SaveVariantToStream_Condition(AStream,Clip);
			BinaryWriter.WriteAnsiBoolean(this.m_ClipEnable);
			
			BinaryWriter.WriteAnsiBoolean(this.m_Locatable);
			BinaryWriter.WriteAnsiString(this.m_OwnerID);
			BinaryWriter.WriteAnsiString(this.m_ToolTipID);
			BinaryWriter.WriteAnsiString(this.m_MapRuleGroupID);
			BinaryWriter.WriteAnsiString(this.m_EntryLabelID);
		}

		/// <summary>
		/// 读入扩展表相关信息
		/// </summary>
		//##ModelId=49FBF9230072
		public override void LoadFromStream(Stream AStream)
		{
			// Reads the record in SaveToStream's order; the sub-objects must already exist, since
			// their LoadFromStream calls fill the instances created in the constructor.
			TALDANEXEncodingReader BinaryReader = new TALDANEXEncodingReader(AStream);
			//读对象是否为完整对象
			m_IsEntirety = (EntiretyTypeEnum)BinaryReader.ReadInt32();

			//读对象标识
			m_ObjectID = BinaryReader.ReadAnsiString();
			//读类型名
			m_MetaClassName = BinaryReader.ReadAnsiString();
			//读属性清单
			this.m_Properties.LoadFromStream(AStream);
			this.m_MinScale = BinaryReader.ReadDouble();
			this.m_MaxScale = BinaryReader.ReadDouble();
			this.m_ByScale = BinaryReader.ReadAnsiBoolean();
			this.m_Visible = BinaryReader.ReadAnsiBoolean();
			this.m_FeatureClassID = BinaryReader.ReadAnsiString();
			// A false flag means a condition follows in the stream; a true flag means nothing is
			// read for it.
			bool IsNull = BinaryReader.ReadAnsiBoolean();
			if(!IsNull)
			{
				this.Condition = ConditionFactory.LoadCondition(AStream);
			}

			this.m_ToolTip.LoadFromStream(AStream);
			this.m_MapRuleGroup.LoadFromStream(AStream);
			this.m_EntryLabel.LoadFromStream(AStream);
			
			//从Stream中得到Variant类型的裁剪范围
			Object Clip = OleVariantAdapter.ReadVariantFromStream_Condition(AStream) ;	
			this.m_ClipRange = Clip;

			this.m_ClipEnable = BinaryReader.ReadAnsiBoolean();
			
			this.m_Locatable = BinaryReader.ReadAnsiBoolean();
			this.m_OwnerID = BinaryReader.ReadAnsiString();
			this.m_ToolTipID = BinaryReader.ReadAnsiString();
			this.m_MapRuleGroupID = BinaryReader.ReadAnsiString();
			this.m_EntryLabelID = BinaryReader.ReadAnsiString();
		}

		public override void SetAttrByName(string AttrName,object AttrValue)
		{
			// Names are matched after upper-casing, so the lookup ignores case; VarDataReader
			// converts the loosely typed values for the numeric and boolean fields.
			switch(AttrName.ToUpper())
			{
				// ObjectType has no setter, so this name is ignored.
				case "OBJECTTYPE":
					return;
				case "ISENTIRETY":
					this.IsEntirety = (EntiretyTypeEnum)VarDataReader.ToInt(AttrValue);
					return;
				case "NAME":
					Name = AttrValue.ToString();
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
				case "MINSCALE":
					this.MinScale = VarDataReader.ToDouble(AttrValue);
					return;
				case "MAXSCALE":
					this.MaxScale = VarDataReader.ToDouble(AttrValue);
					return;
				case "VISIBLE":
					this.Visible = VarDataReader.ToBool(AttrValue);
					return;
				case "FEATURECLASSID":
					this.m_FeatureClassID = AttrValue.ToString();
					return;
				case "CONDITION":
					// Expects a byte array, the form GetAttrByName returns for this name, and
					// turns it into a Condition through a ConditionFactory; a null or DBNull value
					// leaves Condition unchanged.
					if(AttrValue != null && AttrValue != System.DBNull.Value)
					{
						ConditionFactory ConditionFactory = new ConditionFactory();
						this.Condition = (Condition)MapEntityPublicUnit.VarToObject((byte[])AttrValue,ConditionFactory,Factory.faCondition);
					}
					return;
				case "TOOLTIP":
					// The existing ToolTip instance is passed to VarToObject as the target, with
					// faNotFactory and no factory given; the MAPRULEGROUP case below works the
					// same way.
					if(AttrValue != null && AttrValue != System.DBNull.Value)
						MapEntityPublicUnit.VarToObject((byte[])AttrValue,this.ToolTip,Factory.faNotFactory);
					return;
				case "MAPRULEGROUP":
					if(AttrValue != null && AttrValue != System.DBNull.Value)
						MapEntityPublicUnit.VarToObject((byte[])AttrValue,this.MapRuleGroup,Factory.faNotFactory);
					return;
				case "ENTRYLABEL":
					// Unlike the tooltip and rule group, a new EntryLabel replaces the current one
					// first, so the bytes are applied to a fresh instance rather than to the
					// previous label.
					if(AttrValue != null && AttrValue != System.DBNull.Value)
					{
						this.m_EntryLabel = new EntryLabel();
						MapEntityPublicUnit.VarToObject((byte[])AttrValue,this.EntryLabel,Factory.faNotFactory);
					}
					return;
				case "BYSCALE":
					this.ByScale = VarDataReader.ToBool(AttrValue);
					return;
				case "CLIPRANGE":
					// The value is stored as a byte array: ToArray on the wrapping MemoryStream
					// returns a new array with the same contents. Null or DBNull leaves ClipRange
					// as it was.
					if(AttrValue != null && AttrValue != System.DBNull.Value)
					{
						MemoryStream MemoryStream = new MemoryStream((byte[])AttrValue);
						this.ClipRange = MemoryStream.ToArray();
					}
					return;
				case "CLIPENABLE":
					this.ClipEnable = VarDataReader.ToBool(AttrValue);
					return;
				case "LOCATABLE":
					this.Locatable = VarDataReader.ToBool(AttrValue);
					return;
				case "OWNERID":
					this.OwnerID = AttrValue.ToString();
					return;
				case "TOOLTIPID":
					this.ToolTipID = AttrValue.ToString();
					return;
				case "MAPRULEGROUPID":
					this.MapRuleGroupID = AttrValue.ToString();
					return;
				case "ENTRYLABELID":
					this.EntryLabelID = AttrValue.ToString();
					return;
                // Converts the value with VarDataReader and stores it in m_GridSplitSize.
                case "GRIDSPLITSIZE":
                    GridSplitSize = VarDataReader.ToDouble(AttrValue);
                    return;
				// Any other name is stored as a custom property.
				default:
					m_Properties.SetValueByName(AttrName,AttrValue);
					return;
			}
		}

		//##ModelId=49FBF92500B5
		public override object GetAttrByName(string AttrName)
		{
			// Uses the upper-cased names SetAttrByName accepts; for CONDITION, TOOLTIP,
			// MAPRULEGROUP and ENTRYLABEL it returns serialized byte arrays, the form those setter
			// cases take.
			switch(AttrName.ToUpper())
			{
				// ObjectType is not reported by name here; null is returned.
				case "OBJECTTYPE":
					return null;
				case "ISENTIRETY":
					return this.IsEntirety;
				case "NAME":
					return this.Name;
				case "OBJECTID" :
					return this.ObjectID;
				case "METACLASSNAME" :
					return this.MetaClassName;
				case "CUSTOMPROPERTIES":
					//直接返回属性清单
					return (object[])this.m_Properties.GetProperties();
				case "MINSCALE":
					return this.MinScale;
				case "MAXSCALE":
					return this.MaxScale;
				case "VISIBLE":
					return this.Visible;
				case "FEATURECLASSID":
					return this.FeatureClassID;
				case "CONDITION":
					// ObjectToVar fills the buffer through its ref parameter; the condition goes
					// through a ConditionFactory with faCondition, matching the CONDITION case in
					// SetAttrByName.
					byte[] ConditionBuffer = null;
					ConditionFactory ConditionFactory = new ConditionFactory();
					MapEntityPublicUnit.ObjectToVar(ref ConditionBuffer,this.m_Condition,ConditionFactory, Factory.faCondition);
					return ConditionBuffer;
				case "TOOLTIP":
					// The tooltip, rule group and label are serialized with no factory and
					// faNotFactory, the same mode the setter uses when loading them back.
					byte[] TooltipBuffer = null;
					MapEntityPublicUnit.ObjectToVar(ref TooltipBuffer,this.m_ToolTip, null, Factory.faNotFactory);
					return TooltipBuffer;
				case "MAPRULEGROUP":
					byte[] MapRuleGroupBuffer = null;
					MapEntityPublicUnit.ObjectToVar(ref MapRuleGroupBuffer,this.MapRuleGroup,null, Factory.faNotFactory);
					return MapRuleGroupBuffer;
				case "ENTRYLABEL":
					byte[] EntryLabelBuffer = null;
					MapEntityPublicUnit.ObjectToVar(ref EntryLabelBuffer,this.EntryLabel,null, Factory.faNotFactory);
					return EntryLabelBuffer;
				case "BYSCALE":
					return this.ByScale;
				// Returns whatever object ClipRange holds, such as the byte array stored by
				// SetAttrByName or the value read by OleVariantAdapter.
				case "CLIPRANGE":
					return this.ClipRange;
				case "CLIPENABLE":
					return this.ClipEnable;
				case "LOCATABLE":
					return this.Locatable;
				case "OWNERID":
					return this.OwnerID;
				case "TOOLTIPID":
					return this.ToolTipID;
				case "MAPRULEGROUPID":
					return this.MapRuleGroupID;
				case "ENTRYLABELID":
					return this.EntryLabelID;
				default:
					return this.m_Properties.GetValueByName(AttrName);
			}
		}

		#region 访问器

		/// <summary>
		/// 标记着要素类是完整的
		/// </summary>
		//##ModelId=49FBF92400E7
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
		//##ModelId=49FBF92400F1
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
		/// 要素类的ID
		/// </summary>
		//##ModelId=49FBF92400F8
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
		//##ModelId=49FBF92400F9
		public bool ByScale
		{
			get{ return  m_ByScale ;}
			set{ m_ByScale = value;}
		}
		/// <summary>
		/// Clip是否有效
		/// </summary>
		//##ModelId=49FBF92500EF
		public bool ClipEnable
		{
			get
			{
				return  m_ClipEnable ;
			}

			set
			{
				m_ClipEnable = value;
			}
		}

		/// <summary>
		/// 如果Clip为空的，显示所有；不为空的，显示Filter一致的。
		/// </summary>
		//##ModelId=49FBF9250101
		public object ClipRange
		{
			get{ return  m_ClipRange ;}
			set{ m_ClipRange = value;}
		}

		/// <summary>
		/// 要素类过滤参数
		/// </summary>
		//##ModelId=49FBF9250102
		public Condition Condition
		{
			get{ return  m_Condition ;}
			set{ m_Condition = value;}
		}


		/// <summary>
		/// 条目的标注
		/// </summary>
		//##ModelId=49FBF9250103
		public EntryLabel EntryLabel
		{
			get
			{
				return  m_EntryLabel ;
			}
			set
			{
				m_EntryLabel = value;
			}
		}

		/// <summary>
		/// 引用的标注ID
		/// </summary>
		//##ModelId=49FBF9250118
		public string EntryLabelID
		{
			get
			{
				return  m_EntryLabelID ;
			}
			set
			{
				m_EntryLabelID = value;
			}
		}

		/// <summary>
		/// 对应要素类ID
		/// </summary>
		//##ModelId=49FBF9250119
		public string FeatureClassID
		{
			get
			{
				return  m_FeatureClassID ;
			}
			set
			{
				m_FeatureClassID = value;
			}
		}

		/// <summary>
		/// 是否能被定位
		/// </summary>
		//##ModelId=49FBF925011A
		public bool Locatable
		{
			get
			{
				return  m_Locatable ;
			}
			set
			{
				m_Locatable = value;
			}
		}

		/// <summary>
		/// 条目关联地图规则集
		/// </summary>
		//##ModelId=49FBF9250108
		public MapRuleGroup MapRuleGroup
		{
			// Read-only: the instance is never replaced after the constructor; LoadFromStream and
			// the MAPRULEGROUP attribute load data into it instead.
			get{ return  m_MapRuleGroup ;}
		}

		/// <summary>
		/// 引用的地图规则集ID
		/// </summary>
		//##ModelId=49FBF9250109
		public string MapRuleGroupID
		{
			get
			{
				return  m_MapRuleGroupID ;
			}
			set
			{
				m_MapRuleGroupID = value;
			}
		}

		/// <summary>
		/// 最大比例尺
		/// </summary>
		//##ModelId=49FBF9250111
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
		/// 最小比例尺
		/// </summary>
		//##ModelId=49FBF9250113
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
		/// 该类的Owner（RuleClass类）的ID
		/// </summary>
		//##ModelId=49FBF9250115
		public string OwnerID
		{
			get
			{
				return  m_OwnerID ;
			}
			set
			{
				m_OwnerID = value;
			}
		}

		/// <summary>
		/// 条目的提示
		/// </summary>
		//##ModelId=49FBF925010D
		public ToolTip ToolTip
		{
			get
			{
				return  m_ToolTip ;
			}
			set
			{
				m_ToolTip = value;
			}
		}

		/// <summary>
		/// 引用的提示ID
		/// </summary>
		//##ModelId=49FBF9250116
		public string ToolTipID
		{
			get
			{
				return  m_ToolTipID ;
			}
			set
			{
				m_ToolTipID = value;
			}
		}

		/// <summary>
		/// 是否显示
		/// </summary>
		//##ModelId=49FBF9250117
		public bool Visible
		{
			get{return m_Visible;}
			set{ m_Visible = value;}
		}

		/// <summary>
		/// 条目名称
		/// </summary>
		public string Name
		{
			get{ return m_Name;}
			set{ m_Name = value;}
		}
		#endregion

		#region 变量定义
		//##ModelId=49FBF92400F2
		private string m_ObjectID ;
		//##ModelId=49FBF92400FA
		private EntiretyTypeEnum m_IsEntirety;
		//##ModelId=49FBF92400FE
		private string m_MetaClassName;
		//##ModelId=49FBF9250102
		private double m_MinScale;
		//##ModelId=49FBF9250104
		private double m_MaxScale;
		//##ModelId=49FBF9250106
		private bool m_Visible;
		//##ModelId=49FBF9250108
		private string m_FeatureClassID;
		//##ModelId=49FBF9250109
		private Condition m_Condition;
		//##ModelId=49FBF925010B
		private ToolTip m_ToolTip;
		//##ModelId=49FBF925010D
		private MapRuleGroup m_MapRuleGroup;
		//##ModelId=49FBF925010F
		private EntryLabel m_EntryLabel;
		//##ModelId=49FBF9250111
		private bool m_ByScale;
		//##ModelId=49FBF9250113
		private string m_Name;
		//##ModelId=49FBF9250115
		private object m_ClipRange;
		//##ModelId=49FBF9250117
		private bool m_ClipEnable;
		//##ModelId=49FBF9250119
		private bool m_Locatable;
		//##ModelId=49FBF925011A
		private string m_OwnerID;
		//##ModelId=49FBF925011C
		private string m_ToolTipID;
		//##ModelId=49FBF925011E
		private string m_MapRuleGroupID;
		//##ModelId=49FBF9250120
		private string m_EntryLabelID;
        /// <summary>
        /// Holds the value set through GridSplitSize or the GRIDSPLITSIZE attribute name.
        /// </summary>
        private double m_GridSplitSize;
	

		#endregion

		#region 重载方法
		public override string GetTypeName()
		{
			return null;
		}

		public double GridSplitSize
		{
            get { return m_GridSplitSize; }
            set { m_GridSplitSize = value; }
		}

		/// <summary>
		/// 要素类型
		/// </summary>
		//##ModelId=49FBF92500E0
        public override ObjectTypeEnum ObjectType
		{
			get{return default(ObjectTypeEnum);}
		}

		//##ModelId=49FBF92500E1
        public override void GetValues(GetValuesModeEnum aMode, ref System.Object[] Names, ref System.Object[] Values)
		{
		}

		//##ModelId=49FBF92500E3
        public override void SetValues(GetValuesModeEnum aMode, System.Object[] Names, System.Object[] Values)
		{

		}
		#endregion
	}
}
