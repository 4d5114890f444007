/*
 * Defines the enumerations, error-message constants and serializable entities that describe data
 * sources: an attribute-extension record, a stored-procedure parameter, and two collections of
 * data-source elements. Each entity writes its fields to a binary stream in a fixed order and
 * reads them back in that same order, with the custom-property block embedded at a fixed position
 * between the fields. Each collection writes its meta-class name and an element count, then every
 * element in list order. Indexed collection operations resolve their index through GetIntIndex,
 * which accepts either a position or an ObjectID. The by-name setters map upper-cased attribute
 * names onto properties and send unrecognised names to the custom-property store.
 */
using System;
using System.IO;
using System.Collections.Generic;

using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
	#region 枚举类型
	/// <summary>
	/// DBType - 数据库类型
	/// </summary>
	public enum DBType
	{
		/// <summary>
		/// SQLServer - SQLServer数据库
		/// </summary>
		SQLServer = 1,
		/// <summary>
		/// Oracle - Oracle数据库数据源
		/// </summary>
		Oracle = 2,
		/// <summary>
		/// MSAccess - MSAccess数据库数据源
		/// </summary>
		MSAccess = 3
	}

	/// <summary>
	/// SpliceType -------图幅拼接类型
	/// </summary>
	public enum SpliceType
	{
		/// <summary>
		/// sstNone -------未接过边
		/// </summary>
		sstNone = 0,
		/// <summary>
		/// sstFeatureElement -------与要素拼接
		/// </summary>
		sstFeatureElement = 1,
		/// <summary>
		/// sstFeatureClass -------与要素类拼接
		/// </summary>
		sstFeatureClass = 2,
		/// <summary>
		/// sstSheet -------与图幅拼接
		/// </summary>
		sstSheet = 3,
		/// <summary>
		/// sstEntry -------与索引图拼接
		/// </summary>
		sstEntry = 4
	}
	/// <summary>
	/// DSFormat - 数据源内容格式
	/// </summary>
	public enum DSFormat
	{
		/// <summary>
		/// SQLSentence - SQL语句
		/// </summary>
		SQLSentence = 1,
		/// <summary>
		/// SPSentence - 存储过程
		/// </summary>
		SPSentence = 2
	}
	/// <summary>
	/// Numbering starts at 1, so default(FieldType), which is 0, matches no named member and shows
	/// up as an undeclared value.
	/// </summary>
	public enum FieldType
	{
		atInteger = 1,
		atString = 2,
		atFloat = 3,
		atDateTime = 4,
		atBool = 5,
		atImage = 6,
		atText = 7
	}

	/// <summary>
	/// OpenType - 数据资料条目打开方式
	/// </summary>
	public enum OpenType
	{
		/// <summary>
		/// OtMap - 打开地图
		/// </summary>
		OtMap=0,
		/// <summary>
		/// OtSheet - 打开图幅
		/// </summary>
		OtSheet,
		/// <summary>
		/// OtEntry - 打开条目
		/// </summary>
		OtEntry,
		/// <summary>
		/// OtURL - 打开URL文档
		/// </summary>
		OtURL
	}
	#endregion
	#region 异常常量定义
  /// <summary>
  /// IEED类包含了一组静态的字符串常量，用来表示在DataSource EntityLib中定义的异常中的异常信息；
  ///通过这种方式定义的好处是，对于同一个异常定义的异常信息可以得到保证。
  /// </summary>
  public static class IEED
  {
    /// <summary>
    /// 未知错误
    /// </summary>
    public const string E_UNKNOWN_MSG = "未知错误";
    /// <summary>
    /// 索引下的对象不存在
    /// </summary>
    public const string E_NOOBJECTOFINDEX_MSG = "索引下的对象不存在";
    /// <summary>
    /// 索引类型不正确
    /// </summary>
    public const string E_ERRORINDEXTYPE_MSG = "错误索引类型";
    /// <summary>
    /// 未实现的接口
    /// </summary>
    public const string E_INTERFACEUNIMPL_MSG = "该接口未实现。";
    /// <summary>
    /// 与接口的类型不能匹配
    /// </summary>
    public const string E_UNMATCHABLEINTERFACE_MSG = "与该接口的类型不能匹配";
    
    /// <summary>
    /// The text means an illegal condition type number; it is kept as a constant so every throw
    /// site reports identical wording.
    /// </summary>
    public const string E_INVALIDECONDTYPE_MSG = "非法的条件类型号";

    /// <summary>
    /// The text means an invalid data type and, like the constants above, fixes the wording shared
    /// by every place that raises it.
    /// </summary>
    public const string E_INVALIDEDATATYPE_MSG = "无效的数据类型";

  }
  #endregion
	#region AttrExtendRelation类AttrExtendRelation

	/// <summary>
	/// AttrExtendRelation类
	/// </summary>
	[Serializable]
	public class AttrExtendRelation : GeneralObject
	{
		#region 变量定义
		/// <summary>
		/// m_ObjectID- 对象的标识
		/// </summary>
		private string m_ObjectID;
		/// <summary>
		/// m_IsEntirety- 标识本对象是否为二进制完整对象
		/// </summary>
		private TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum m_IsEntirety;

		/// <summary>
		/// m_MetaClassName- 元对象类名称
		/// </summary>
		private string m_MetaClassName;
		/// <summary>
		/// m_CustomPropertie- 用户自定义数据
		/// </summary>
		private TALDANEX.Entities.BaseEntityClass.CustomProperties m_CustomPropertie;
		/// <summary>
		/// 属性名称
		/// </summary>
		private string m_AttrName;
		/// <summary>
		/// Exposed through the RelatingField property and through the by-name key RELATINGFIELD,
		/// not through a key that matches the field name.
		/// </summary>
		private string m_RelatingFieldName;
		/// <summary>
		/// Written and read last in the binary layout, after AttrName and the relating field name.
		/// </summary>
		private string m_FeatureClassID;
		#endregion

		#region 构造函数和析构函数
		/// <summary>
		/// 构造函数
		/// </summary>
		public AttrExtendRelation()
		{
			// The property store is created here so that SaveToStream, LoadFromStream and the
			// default branch of SetAttrByName can call into it without a null check.
			m_CustomPropertie=new TALDANEX.Entities.BaseEntityClass.CustomProperties();
		}
		#endregion

		#region 函数

		#region 基本输入、输出函数

		/// <summary>
		/// SaveToStream - 存储对象到二进制输出流
		/// </summary>
		/// <param name="AStream">目标的二进制输出流</param>
		public override void SaveToStream(Stream AStream)
		{
      // The writer is neither flushed nor disposed, so AStream stays open for the nested
      // custom-property block and for the caller that writes after this object.
      BinaryWriter lvStream = new TALDANEX.Entities.BaseEntityClass.AnsiEncodingWriter(AStream);
			// The layout is IsEntirety as an int, ObjectID, MetaClassName, the custom-property
			// block, AttrName, relating field name, then FeatureClassID. LoadFromStream must
			// follow the same sequence. SPPara writes MetaClassName before ObjectID, so the two
			// layouts are not interchangeable.
			lvStream.Write((int)m_IsEntirety);

			lvStream.Write(m_ObjectID);
			lvStream.Write(m_MetaClassName);

			// The property block is written straight to AStream between two writer calls, so its
			// bytes fall exactly between MetaClassName and AttrName.
			m_CustomPropertie.SaveToStream(AStream);

			lvStream.Write(m_AttrName);
			lvStream.Write(m_RelatingFieldName);
			lvStream.Write(m_FeatureClassID);
		}
		/// <summary>
		/// LoadFromStream - 从二进制输入流载入对象
		/// </summary>
		/// <param name="AStream">来源的二进制输入流</param>
		public override void LoadFromStream(Stream AStream)
		{
      // The reader is also left undisposed, so AStream remains usable after this object has been
      // loaded.
      BinaryReader lvStream = new TALDANEX.Entities.BaseEntityClass.AnsiEncodingReader(AStream);
			// Fields are read back in exactly the order SaveToStream wrote them. Adding or
			// reordering a field means changing both methods, or every later field is misread.
			m_IsEntirety = (TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum)lvStream.ReadInt32();

			m_ObjectID=lvStream.ReadString();
			m_MetaClassName=lvStream.ReadString();

			// The custom-property block consumes its own bytes from AStream here, so AttrName is
			// read from the position just after that block.
			m_CustomPropertie.LoadFromStream(AStream);

			m_AttrName=lvStream.ReadString();
			m_RelatingFieldName=lvStream.ReadString();
			m_FeatureClassID=lvStream.ReadString();
		}
		#endregion

		#region 按类型对对象的属性访问

		/// <summary>
		/// SetAttrByName - 设置对象中成员的常规属性
		/// </summary>
		/// <param name="AttrName">属性名称</param>
		/// <param name="AttrValue">属性值</param>
		public override void SetAttrByName(string AttrName,object AttrValue)
		{
			// Matching is case-insensitive, so "attrName" and "ATTRNAME" both reach the same case.
			string lvName=AttrName.ToUpper();

			switch (lvName)
			{
				// ObjectType is fixed by the class, so an incoming value for it is ignored.
				case "OBJECTTYPE":
					break;
				case "OBJECTID":
					// The direct casts require the boxed value to be exactly the target type.
					// Passing an int for a string key, or a long where an enum is expected, throws
					// InvalidCastException.
					this.ObjectID=(string)AttrValue;
					break;
				// The key spelling ISENTIERTY is the one this class answers to, in both the setter
				// and the getter.
				case "ISENTIERTY":
					this.IsEntirety=(TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum)AttrValue;
					break;
				case "METACLASSNAME":
					this.MetaClassName=(string)AttrValue;
					break;
				case "CUSTOMPROPERTIES":
					m_CustomPropertie.SetProperties(AttrValue);
					break;
				case "ATTRNAME":
					this.AttrName=(string)AttrValue;
					break;
				case "RELATINGFIELD":
					RelatingField=(string)AttrValue;
					break;
				case "FEATURECLASSID":
					FeatureClassID=(string)AttrValue;
					break;
				default:
					// Any name not listed above is stored as a custom property under the caller's
					// original spelling, not the upper-cased one.
					m_CustomPropertie.SetValueByName(AttrName,AttrValue);
					break;
			}
		}
		/// <summary>
		/// GetAttrByName - 返回对象中成员的常规属性
		/// </summary>
		/// <param name="AttrName">属性名称</param>
		/// <returns>属性值</returns>
		public override object GetAttrByName(string AttrName)
		{
			// Uses the same upper-cased keys as SetAttrByName.
			string lvName=AttrName.ToUpper();

			switch (lvName)
			{
				case "OBJECTTYPE":
					return this.ObjectType;
				case "OBJECTID":
					return this.ObjectID;
				case "ISENTIERTY":
					return this.IsEntirety;
				case "METACLASSNAME":
					return MetaClassName;
				case "CUSTOMPROPERTIES":
					// Returns the custom-property array produced by GetProperties, which
					// SetAttrByName can later pass back to SetProperties.
					return (object[])m_CustomPropertie.GetProperties();
				case "ATTRNAME":
					return this.AttrName;
				case "RELATINGFIELD":
					return RelatingField;
				case "FEATURECLASSID":
					return FeatureClassID;
				default:
					// Unrecognised names return null here; this getter does not consult the custom
					// properties that the setter's default branch writes to.
					return null;
			}
		}
		
		#endregion
		#endregion

		#region 属性定义
		/// <summary>
		/// IsEntirety - 标识本对象是否为二进制完整对象
		/// </summary>
		public override TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum IsEntirety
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
		/// MetaClassName - 元对象类名称
		/// </summary>
		public override string MetaClassName
		{
			get
			{
				return m_MetaClassName;
			}
			set
			{
				m_MetaClassName=value;
			}
		}
		/// <summary>
		/// ObjectID - 对象的标识
		/// </summary>
		public override string ObjectID
		{
			get
			{
				return m_ObjectID;
			}
			set
			{
				m_ObjectID=value;
			}
		}
		/// <summary>
		/// 属性的名称
		/// </summary>
		public string AttrName
		{
			get
			{
				return m_AttrName;
			}
			set
			{
				m_AttrName=value;
			}
		}
		/// <summary>
		/// 关联字段名称
		/// </summary>
		public string RelatingField
		{
			get
			{
				return m_RelatingFieldName;
			}
			set
			{
				m_RelatingFieldName=value;
			}
		}
		/// <summary>
		/// 要素类ID
		/// </summary>
		public string FeatureClassID
		{
			get
			{
				return m_FeatureClassID;
			}
			set
			{
				m_FeatureClassID=value;
			}
		}
		#endregion

	
		#region ICloneable 成员
		/// <summary>
		/// GetTypeName - 服务于CloneObject以获得对象的名称
		/// </summary>
		/// <returns>名称字符串</returns>
		public override string GetTypeName()
		{
			return null;
		}

		
		#endregion

		#region GeneralObject 成员

		/// <summary>
		/// ObjectType - 返回对象的内部类型代码
		/// </summary>
		public override TALDANEX.Entities.BaseEntityClass.ObjectTypeEnum ObjectType
		{
			// Reports the generic object code, unlike DSkeys, which reports otObjectWithKey.
			get {return TALDANEX.Entities.BaseEntityClass.ObjectTypeEnum.otGeneralObject ;}
		}

		public override void GetValues(TALDANEX.Entities.BaseEntityClass.GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
		{
		}

		public override void SetValues(TALDANEX.Entities.BaseEntityClass.GetValuesModeEnum aMode, object[] Names, object[] Values)
		{
		}

		#endregion
	}
	#endregion
	#region SQLDSS类SQLDSS
	/// <summary>
	/// SQLDSS类
	/// </summary>
	[Serializable]
	public class SQLDSS : CollectionObject
	{
		#region 变量定义
		/// <summary>
		/// m_SQLDSS - SQLDSS集合对象
		/// </summary>
		private List<SQLDS> m_SQLDSS=new List<SQLDS>();
		/// <summary>
		/// m_MetaClassName - 元对象类名称
		/// </summary>
		private string m_MetaClassName;
		#endregion



		#region 函数
		#region ICollectionObject 成员
		/// <summary>
		/// GetIntIndex - 获得对象在集合中的数字索引
		/// </summary>
		/// <param name="Index">索引值</param>
		/// <returns>获得对象在集合中的数字索引</returns>
		public int GetIntIndex(Object Index)
		{
			// lvRes is -1 when a string key matches no element. The indexer, Delete and Insert
			// pass that value straight to List<T>, which throws ArgumentOutOfRangeException for
			// it.
			int lvCount,lvRes;

			// The check compares exact runtime types, so only Int16, Int32, Int64, Byte, UInt16
			// and UInt32 count as positions. Types such as SByte, UInt64, decimal or a boxed enum
			// fall to the exception. A null Index throws NullReferenceException at GetType.
			if(Index.GetType()==typeof(System.Int16)||Index.GetType()==typeof(System.Int32)||Index.GetType()==typeof(System.Int64)||
				Index.GetType()==typeof(System.Byte)||Index.GetType()==typeof(System.UInt16)||Index.GetType()==typeof(System.UInt32))
			{
				// Convert.ToInt32 throws OverflowException for an Int64 or UInt32 outside the int
				// range, for example a UInt32 of 3000000000.
				lvRes=Convert.ToInt32(Index);
			}
			else if(Index.GetType()==typeof(System.String))
			{
				lvCount=this.Count;
				string lvIndex=(string)Index;
				lvRes=-1;
				// The loop does not stop at the first hit, so duplicate ObjectIDs resolve to the
				// last one. With ObjectIDs ["A7","B","A7"] and key "A7", the result is 2.
				for (int i=0;i<lvCount;i++)
				{
					// this[i] passes a boxed int, so each lookup re-enters GetIntIndex through its
					// integer branch. string.Compare here is case-sensitive and culture-sensitive.
					if (string.Compare(lvIndex,this[i].ObjectID)==0)
						lvRes=i;
				}
			}
			else
			{
        // Any index that is neither one of the listed integer types nor a string ends here with
        // the shared error-type message.
        throw new System.Exception(IEED.E_ERRORINDEXTYPE_MSG);
			}
			return lvRes;
		}
		/// <summary>
		/// Append - 向集合中加入一个new的元素(追加)。
		/// </summary>
		/// <param name="Value">要加入的GeneralObject元素。</param>
		public override void Append(GeneralObject Value)
		{
			// The as cast yields null for a value that is not an SQLDS. Admission is then decided
			// by IsValidElement, which in this class returns true for every argument.
			SQLDS lvValue=Value as SQLDS;

			if (IsValidElement(lvValue))
			{
				m_SQLDSS.Add(lvValue);
			}
		}
		
		/// <summary>
		/// Clear - 清除集合中的元素。
		/// </summary>
		public override void Clear()
		{
			m_SQLDSS.Clear();
		}
		/// <summary>
		/// Count - 返回集合中对象的数量。
		/// </summary>
		public override int Count
		{
			get
			{
				return m_SQLDSS.Count;
			}
		}
		/// <summary>
		/// Delete - 根据索引删除集合中的对象。
		/// </summary>
		/// <param name="Index">索引，可以是数字或者key</param>
		public override void Delete(object Index)
		{
			// A string key is turned into a position first, so deletion by ObjectID removes the
			// last element carrying that ID.
			m_SQLDSS.RemoveAt(GetIntIndex(Index));
		}
		/// <summary>
		/// Insert - 向集合的指定位置加入对象
		/// </summary>
		/// <param name="Index">需要插入的位置</param>
		/// <param name="Value">要插入的对象。</param>
		public override void Insert(object Index,GeneralObject Value)
		{
			SQLDS lvValue=Value as SQLDS;

			if (IsValidElement(lvValue))
			{
				// A string index inserts in front of the element whose ObjectID matches, shifting
				// it and the elements after it one place along.
				m_SQLDSS.Insert(GetIntIndex(Index),lvValue);
			}
		}
		/// <summary>
		/// IsValidElement - 判断对象的类型能否加入到集合中
		/// </summary>
		/// <param name="Value">判断的对象。</param>
		/// <returns>是否是有效的类型</returns>
		public override bool IsValidElement(GeneralObject Value)
		{
			return true;
		}
	
		/// <summary>
		/// MetaClassName - 元对象类名称
		/// </summary>
		public override string MetaClassName
		{
			get
			{
				return m_MetaClassName;
			}
			set
			{
				m_MetaClassName=value;
			}
		}
		/// <summary>
		/// this - 键索引器
		/// </summary>
		/// <param name="Index">元素的索引号，可以是数字、关键字。</param>
		/// <returns>集合中的对象</returns>
		public override GeneralObject this[object Index]
		{
			get
			{
				// Both positions and ObjectID keys are served here; a string with no match leads
				// to an ArgumentOutOfRangeException from the list.
				return m_SQLDSS[GetIntIndex(Index)];
			}
		}
		#endregion
		#region ICloneable 成员
		/// <summary>
		/// GetTypeName - 服务于CloneObject以获得对象的名称
		/// </summary>
		/// <returns>名称字符串</returns>
		public override string GetTypeName()
		{
			return null;
		}
		#endregion


		#region 基本输入、输出函数
		/// <summary>
		/// LoadFromStream - 载入对象从输入的二进制数据流
		/// </summary>
		/// <param name="AStream">输入二进制数据流</param>
		public override void LoadFromStream(Stream AStream)
		{
			int lvCount;
			SQLDS lvSQLDS;
		
			// This uses the project's own reader with ReadAnsiString, whereas AttrExtendRelation
			// uses AnsiEncodingReader.ReadString for its strings.
			TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingReader lvStream=new TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingReader(AStream);


			// The layout is meta-class name, an int count, then that many SQLDS records back to
			// back. A count of 0 leaves an empty collection after just these two reads.
			m_MetaClassName=lvStream.ReadAnsiString();
			lvCount=lvStream.ReadInt32();
			for (int i=0;i<lvCount;i++)
			{
				// Each element is a fresh SQLDS that reads its own fields from the current stream
				// position, so the elements must be read in the same order they were saved.
				lvSQLDS=new SQLDS();
				lvSQLDS.LoadFromStream(AStream);
				// Going through Append keeps loading subject to the same IsValidElement rule as
				// adding elements by hand.
				Append(lvSQLDS);
				lvSQLDS=null;
			}
		}
		/// <summary>
		/// ObjectType - 返回对象的内部类型代码
		/// </summary>
		public override TALDANEX.Entities.BaseEntityClass.ObjectTypeEnum ObjectType
		{
			get {return TALDANEX.Entities.BaseEntityClass.ObjectTypeEnum.otGeneralObject ;}
		}
		/// <summary>
		/// SaveToStream - 存储集合到二进制输出流
		/// </summary>
		/// <param name="AStream">目标的二进制输出流</param>
		public override void SaveToStream(Stream AStream)
		{
			int lvCount;
      TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingWriter lvStream=new TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingWriter(AStream);


			// The count is taken once before writing, so it matches the number of elements that
			// the loop below serializes.
			lvCount =m_SQLDSS.Count;

			lvStream.WriteAnsiString(m_MetaClassName);

			// The count is written before the elements so LoadFromStream knows how many SQLDS
			// records to read.
			lvStream.Write(lvCount);//分别存入总数
			for(int i=0;i<lvCount;i=i+1)
			{
				((SQLDS)this[i]).SaveToStream(AStream);
			}

		}
		#endregion
		#endregion

	}
	#endregion
	#region SPPara类SPPara
	/// <summary>
	/// SPPara类
	/// </summary>
	[Serializable]
	public class SPPara : GeneralObject
	{
		#region Array变量定义
		/// <summary>
		/// Holds the twelve attribute names that this class handles by name, listed in the same
		/// order as the cases in GetAttrByName.
		/// </summary>
		private string[] SPParaAttrNames=new string[]{"ObjectType","ObjectID","IsEntierty","MetaClassName","CustomProperties",
				"ParaName","ParaType","ParaSize","ParaPrecition","ParaDirection","ParaOrder","ParaValue"};
		#endregion
		#region 变量定义
		/// <summary>
		/// m_ObjectID- 对象的标识
		/// </summary>
		private string m_ObjectID;
		/// <summary>
		/// m_MetaClassName- 元对象类名称
		/// </summary>
		private string m_MetaClassName;
		/// <summary>
		/// m_IsEntirety- 标识本对象是否为二进制完整对象
		/// </summary>
		private TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum m_IsEntirety;

		/// <summary>
		/// ParaName- 参数名
		/// </summary>
		private string m_ParaName;
		/// <summary>
		/// ParaType- 参数类型（数据类型）
		/// </summary>
		private string m_ParaType;
		/// <summary>
		/// ParaSize- 长度
		/// </summary>
		private int m_ParaSize;
		/// <summary>
		/// ParaPrecition- 精度（浮点数）
		/// </summary>
		private int m_ParaPrecition;
		/// <summary>
		/// ParaDirection- 参数方向
		/// </summary>
		private string m_ParaDirection;
		/// <summary>
		/// ParaValue- 参数值
		/// </summary>
		private string m_ParaValue;
		/// <summary>
		/// ParaOrder is declared last but is serialized third among the parameter fields, after
		/// ParaName and ParaType.
		/// </summary>
		private int m_ParaOrder;

		#endregion
		#region 函数
		#region ISkeyObject 成员
		/// <summary>
		/// GetAttrByName - 返回对象中成员的常规属性
		/// </summary>
		/// <param name="AttrName">属性名</param>
		/// <returns>属性值</returns>
		public override object GetAttrByName(string AttrName)
		{
			// Unlike AttrExtendRelation, the key here is spelled ISENTIRETY, and unrecognised
			// names fall through to the inherited property store instead of returning null.
			switch (AttrName.ToUpper())
			{
				case "OBJECTTYPE":
					return this.ObjectType;
				case "OBJECTID":
					return this.ObjectID;
				case "ISENTIRETY":
					return this.IsEntirety;
				case "METACLASSNAME":
					return this.MetaClassName;
				case "CUSTOMPROPERTIES":
					return CustomProperties;
				case "PARANAME":
					return this.ParaName;
				case "PARATYPE":
					return this.ParaType;
				case "PARASIZE":
					return this.ParaSize;
				case "PARAPRECITION":
					return this.ParaPrecition;
				case "PARADIRECTION":
					return this.ParaDirection;
				case "PARAORDER":
					return this.ParaOrder;	
				case "PARAVALUE":
					return this.ParaValue;
				default:
					// The original spelling of AttrName is passed on, matching how SetAttrByName's
					// default branch stores custom values.
					return m_Properties.GetValueByName(AttrName);
			}
		}

		#endregion

		#region 属性定义
		/// <summary>
		/// IsEntirety - 标识本对象是否为二进制完整对象
		/// </summary>
		public override TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum IsEntirety
		{
			get
			{
				return m_IsEntirety;
			}
			set
			{
				m_IsEntirety=value;
			}
		}
		/// <summary>
		/// MetaClassName - 元对象类名称
		/// </summary>
		public override string MetaClassName
		{
			get
			{
				return m_MetaClassName;
			}
			set
			{
				m_MetaClassName=value;
			}
		}
		/// <summary>
		/// ObjectID - 对象的标识
		/// </summary>
		public override string ObjectID
		{
			get
			{
				return m_ObjectID;
			}
			set
			{
				m_ObjectID=value;
			}
		}
		#endregion
		#region ISpecialSet 成员
		/// <summary>
		/// SetAttrByName - 设置对象中成员的常规属性
		/// </summary>
		/// <param name="AttrName">属性名称</param>
		/// <param name="AttrValue">属性值</param>
		public override void SetAttrByName(string AttrName,object AttrValue)
		{
			// The setter keys mirror GetAttrByName, so a value set under a listed name can be read
			// back under the same name in any letter case.
			string lvName=AttrName.ToUpper();

			switch (lvName)
			{
				case "OBJECTTYPE":
					break;
				case "OBJECTID":
					this.ObjectID=(string)AttrValue;
					break;
				case "ISENTIRETY":
					this.IsEntirety=(TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum)AttrValue;
					break;
				case "METACLASSNAME":
					this.MetaClassName=(string)AttrValue;
					break;
				case "CUSTOMPROPERTIES":
					this.m_Properties.SetProperties(AttrValue);
					break;
				case "PARANAME":
					this.ParaName = (string)AttrValue;
					break;
				case "PARATYPE":
					this.ParaType=(string)AttrValue;
					break;
				case "PARASIZE":
					// Unboxing needs a boxed int exactly; a boxed long or short passed for
					// PARASIZE, PARAPRECITION or PARAORDER throws InvalidCastException.
					this.ParaSize=(int)AttrValue;
					break;
				case "PARAPRECITION":
					this.ParaPrecition=(int)AttrValue;
					break;
				case "PARADIRECTION":
					this.ParaDirection=(string)AttrValue;
					break;
				case "PARAORDER":
					this.ParaOrder=(int)AttrValue;
					break;
				case "PARAVALUE":
					this.ParaValue=(string)AttrValue;
					break;
				default:
					// Names that are not listed become custom properties and are persisted inside
					// the property block in the stream.
					this.m_Properties.SetValueByName(AttrName,AttrValue);
					break;
			}
		}

		#endregion

		#region ICloneable 成员
		/// <summary>
		/// GetTypeName - 服务于CloneObject以获得对象的名称
		/// </summary>
		/// <returns>名称字符串</returns>
		public override string GetTypeName()
		{
			return null;
		}

		#endregion
		#region 基本输入、输出函数
		/// <summary>
		/// LoadFromStream - 载入对象从输入的二进制数据流
		/// </summary>
		/// <param name="AStream">输入二进制数据流</param>
		public override void LoadFromStream(Stream AStream)
		{
			// The read order is IsEntirety, MetaClassName, ObjectID, the property block, ParaName,
			// ParaType, ParaOrder, ParaPrecition, ParaSize, ParaDirection, ParaValue. SaveToStream
			// writes that same sequence.
			TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingReader lvStream=new TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingReader(AStream);

			this.m_IsEntirety =(TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum)lvStream.ReadInt32();

			//元数据信息
			this.m_MetaClassName=lvStream.ReadAnsiString();
			
			//标识信息
			this.m_ObjectID=lvStream.ReadAnsiString();

			//用户自定义数据
			this.m_Properties.LoadFromStream(AStream);

			// The three int fields come in the order Order, Precition, Size, not in declaration
			// order; swapping them would silently exchange their values.
			this.m_ParaName=lvStream.ReadAnsiString();
			this.m_ParaType = lvStream.ReadAnsiString();
			this.m_ParaOrder = lvStream.ReadInt32();
			this.m_ParaPrecition = lvStream.ReadInt32();
			this.m_ParaSize = lvStream.ReadInt32();
			this.m_ParaDirection = lvStream.ReadAnsiString();
			this.m_ParaValue=lvStream.ReadAnsiString();

		}
		/// <summary>
		/// ObjectType - 返回对象的内部类型代码
		/// </summary>
		public override TALDANEX.Entities.BaseEntityClass.ObjectTypeEnum ObjectType
		{
			get { return TALDANEX.Entities.BaseEntityClass.ObjectTypeEnum.otGeneralObject; }
		}
		/// <summary>
		/// SaveToStream - 存储对象到二进制输出流
		/// </summary>
		/// <param name="AStream">目标的二进制输出流</param>
		public override void SaveToStream(Stream AStream)
		{
      // The writer is left open, as in AttrExtendRelation, so the property block written directly
      // to AStream lands between ObjectID and ParaName.
      BinaryWriter lvStream = new TALDANEX.Entities.BaseEntityClass.AnsiEncodingWriter(AStream);

			lvStream.Write((int)m_IsEntirety);
			//元数据信息
			lvStream.Write(m_MetaClassName);
			//标识信息
			lvStream.Write(m_ObjectID);
			//用户自定义数据
			this.m_Properties.SaveToStream(AStream);
			lvStream.Write(m_ParaName);
			lvStream.Write(m_ParaType);
			// ParaOrder, ParaPrecition and ParaSize are each written as a four-byte int, in the
			// order LoadFromStream reads them.
			lvStream.Write(m_ParaOrder);
			lvStream.Write(m_ParaPrecition);
			lvStream.Write(m_ParaSize);
			lvStream.Write(m_ParaDirection);
			lvStream.Write(m_ParaValue);
		}
		#endregion
		#endregion


		public string ParaName
		{
			get
			{
				return m_ParaName;
			}
			set
			{
				m_ParaName=value;
			}
		}

		public string ParaType
		{
			get
			{
				return m_ParaType;
			}
			set
			{
				m_ParaType=value;
			}
		}

		public int ParaPrecition
		{
			get
			{
				return m_ParaPrecition;
			}
			set
			{
				m_ParaPrecition=value;
			}
		}

		public int ParaSize
		{
			get
			{
				return m_ParaSize;
			}
			set
			{
				m_ParaSize=value;
			}
		}

		public string ParaDirection
		{
			get
			{
				return m_ParaDirection;
			}
			set
			{
				m_ParaDirection=value;
			}
		}

		public int ParaOrder
		{
			get
			{
				return m_ParaOrder;
			}
			set
			{
				m_ParaOrder=value;
			}
		}

		public string ParaValue
		{
			get
			{
				return m_ParaValue;
			}
			set
			{
				m_ParaValue=value;
			}
		}

		#region GeneralObject 成员

		public override void GetValues(TALDANEX.Entities.BaseEntityClass.GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
		{
		}

		public override void SetValues(TALDANEX.Entities.BaseEntityClass.GetValuesModeEnum aMode, object[] Names, object[] Values)
		{
		}

		#endregion
	}
	#endregion
	#region DSkeys类DSkeys

	/// <summary>
	/// DSkeys类
	/// </summary>
	[Serializable]
	public class DSkeys : CollectionObject
	{
		#region 变量定义
		/// <summary>
		/// m_DSKeys - DSkeys集合对象
		/// </summary>
		private List<DSKey> m_DSKeys=new List<DSKey>();
		/// <summary>
		/// m_MetaClassName - 元对象类名称
		/// </summary>
		private string m_MetaClassName;
		#endregion

		#region 函数

		#region ICollectionObject 成员
		/// <summary>
		/// GetIntIndex - 获得对象在集合中的数字索引
		/// </summary>
		/// <param name="Index">索引值</param>
		/// <returns>获得对象在集合中的数字索引</returns>
		public int GetIntIndex(Object Index)
		{
			// This resolves positions and ObjectID keys the same way as SQLDSS.GetIntIndex.
			// Duplicate IDs resolve to the last match, and a missing ID gives -1.
			int lvCount,lvRes;

			if(Index.GetType()==typeof(System.Int16)||Index.GetType()==typeof(System.Int32)||Index.GetType()==typeof(System.Int64)||
				Index.GetType()==typeof(System.Byte)||Index.GetType()==typeof(System.UInt16)||Index.GetType()==typeof(System.UInt32))
			{
				lvRes=Convert.ToInt32(Index);
			}
			else if(Index.GetType()==typeof(System.String))
			{
				lvCount=this.Count;
				string lvIndex=(string)Index;
				lvRes=-1;
				for (int i=0;i<lvCount;i++)
				{
					if (string.Compare(lvIndex,this[i].ObjectID)==0)
						lvRes=i;
				}
			}
			else
			{
        throw new System.Exception(IEED.E_ERRORINDEXTYPE_MSG);
			}
			return lvRes;
		}
		/// <summary>
		/// Append - 向集合中加入一个new的元素(追加)。
		/// </summary>
		/// <param name="Value">要加入的GeneralObject元素。</param>
		public override void Append(GeneralObject Value)
		{
			// The as cast turns a value of another type into null; IsValidElement below accepts it
			// regardless.
			DSKey lvValue=Value as DSKey;

			if (IsValidElement(lvValue))
			{
				m_DSKeys.Add(lvValue);
			}
		}
		
		/// <summary>
		/// Clear - 清除集合中的元素。
		/// </summary>
		public override void Clear()
		{
			m_DSKeys.Clear();
		}
		/// <summary>
		/// Count - 返回集合中对象的数量。
		/// </summary>
		public override int Count
		{
			get
			{
				return m_DSKeys.Count;
			}
		}
		/// <summary>
		/// Delete - 根据索引删除集合中的对象。
		/// </summary>
		/// <param name="Index">索引，可以是数字或者key</param>
		public override void Delete(object Index)
		{
			// With a string key, the element removed is the last one whose ObjectID matches.
			m_DSKeys.RemoveAt(GetIntIndex(Index));
		}
		/// <summary>
		/// Insert - 向集合的指定位置加入对象
		/// </summary>
		/// <param name="Index">需要插入的位置</param>
		/// <param name="Value">要插入的对象。</param>
		public override void Insert(object Index,GeneralObject Value)
		{
			DSKey lvValue=Value as DSKey;

			if (IsValidElement(lvValue))
			{
				m_DSKeys.Insert(GetIntIndex(Index),lvValue);
			}
		}
		/// <summary>
		/// IsValidElement - 判断对象的类型能否加入到集合中
		/// </summary>
		/// <param name="Value">判断的对象。</param>
		/// <returns>是否是有效的类型</returns>
		public override bool IsValidElement(GeneralObject Value)
		{
			return true;
		}
	
		/// <summary>
		/// MetaClassName - 元对象类名称
		/// </summary>
		public override string MetaClassName
		{
			get
			{
				return m_MetaClassName;
			}
			set
			{
				m_MetaClassName=value;
			}
		}
		/// <summary>
		/// this - 键索引器
		/// </summary>
		/// <param name="Index">元素的索引号，可以是数字、关键字。</param>
		/// <returns>集合中的对象</returns>
		public override GeneralObject this[object Index]
		{
			get
			{
				return m_DSKeys[GetIntIndex(Index)];
			}
		}
		#endregion

		#region ICloneable 成员
		/// <summary>
		/// GetTypeName - 服务于CloneObject以获得对象的名称
		/// </summary>
		/// <returns>名称字符串</returns>
		public override string GetTypeName()
		{
			return null;
		}
		
		
		#endregion

		#region 基本输入、输出函数

		
		/// <summary>
		/// LoadFromStream - 载入对象从输入的二进制数据流
		/// </summary>
		/// <param name="AStream">输入二进制数据流</param>
		public override void LoadFromStream(Stream AStream)
		{
			int lvCount;
			DSKey lvDSKey;
      
			// This collection reads its name with AnsiEncodingReader.ReadString rather than the
			// ReadAnsiString call used by SQLDSS.
			BinaryReader lvStream=new TALDANEX.Entities.BaseEntityClass.AnsiEncodingReader(AStream);

			// The layout is meta-class name, an int count, then each element as written by
			// DSFactory.SaveDS. The factory decides which DSKey object is built for each element.
			m_MetaClassName=lvStream.ReadString();
			lvCount=lvStream.ReadInt32();
			for (int i=0;i<lvCount;i++)
			{
				// A new factory is created for each element. The factory reads one element from
				// the current position, so the elements come back in saved order.
				DSFactory lvDSFactory=new DSFactory();
				lvDSKey=lvDSFactory.LoadDS(AStream);
				Append(lvDSKey);
				lvDSKey=null;
				lvDSFactory=null;
			}
		}
		/// <summary>
		/// ObjectType - 返回对象的内部类型代码
		/// </summary>
		public override TALDANEX.Entities.BaseEntityClass.ObjectTypeEnum ObjectType
		{
			// Reports the keyed-object code, unlike the generic code returned by SQLDSS.
			get {return TALDANEX.Entities.BaseEntityClass.ObjectTypeEnum.otObjectWithKey;}
		}
		/// <summary>
		/// SaveToStream - 存储集合到二进制输出流
		/// </summary>
		/// <param name="AStream">目标的二进制输出流</param>
		public override void SaveToStream(Stream AStream)
		{
			int lvCount;
			DSFactory lvDSFactory;

      BinaryWriter lvStream = new TALDANEX.Entities.BaseEntityClass.AnsiEncodingWriter(AStream);
      
			lvCount =m_DSKeys.Count;

			// The name and count are written before the elements so LoadFromStream can size its
			// loop.
			lvStream.Write(m_MetaClassName);
			lvStream.Write(lvCount);//分别存入总数
			for(int i=0;i<lvCount;i=i+1)
			{
				lvDSFactory=new DSFactory();
				// Elements are handed to the factory straight from the list, in list order, which
				// LoadFromStream reproduces through Append.
				lvDSFactory.SaveDS(AStream,m_DSKeys[i]);
				lvDSFactory=null;
			}
		}
		#endregion

		#endregion
	}
	#endregion
}
