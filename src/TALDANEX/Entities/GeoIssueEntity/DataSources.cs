/*
 * Defines data-source and dataset metadata objects that write themselves to binary streams and
 * read themselves back, and that expose their fields through case-insensitive attribute names.
 * DSKey holds the shared data-source fields, and SQLDS adds six SQL clause sections while always
 * reporting the SQLSentence format. DSFactory frames a data source in a stream as a fixed marker,
 * a presence flag, a format code and then the object's own record; on load it uses the format code
 * to pick the concrete class before reading the body. SJJInfos and AttrExtendRelations are
 * list-backed collections addressed by position or by ObjectID, and each writes its MetaClassName
 * and an item count ahead of its items. Streams carry no field names, so every Save/Load pair here
 * must write and read fields in exactly the same order.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.ConditionEntity;
using System.IO;

namespace TALDANEX.Entities.GeoIssueEntity
{ 
    #region DSKey 缺省数据源
    /// <summary>
    /// Base data-source record holding identity fields, DSName, a format code, an optional DBKey
    /// and a DBID. Its DSFormat getter goes through the virtual DoGet_DSFormat, so a subclass can
    /// change the reported format while the stored field stays as it is.
    /// </summary>
    [Serializable()]
    public class DSKey : GeneralObject
    {
        /// <summary>
        /// Converter used only by the DBKEY attribute cases: it turns the key into a variant form
        /// for GetAttrByName and turns a byte array back into a key for SetAttrByName.
        /// </summary>
        private ICF m_Icf = new ICF();
        string[] DSKeyAttrName = { "ObjectType", "ObjectID", "IsEntierty", "MetaClassName", 
			"CustomProperties", "DSName", "DSFormat", "DBKey", "DBID" };
        /// <summary>
        /// AttrName is upper-cased before matching, so "dsname" and "DSName" reach the same case. A
        /// null AttrName throws NullReferenceException at ToUpper, and any name without a case
        /// falls through to the custom property store.
        /// </summary>
        public override object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return ObjectType;
                case "OBJECTID":
                    return ObjectID;
                // Matches only the spelling ISENTIERTY, so in this class the name "IsEntirety"
                // goes to the default property-store lookup instead.
                case "ISENTIERTY":
                    return IsEntirety;
                case "METACLASSNAME":
                    return MetaClassName;
                case "CUSTOMPROPERTIES":
                    return CustomProperties;
                case "DSNAME":
                    return DSName;
                case "DSFORMAT":
                    return DSFormat;
                case "DBKEY":
                    // Returns the converted variant form of the stored key rather than the DBKey
                    // object; the dBKey property gives the object itself.
                    return m_Icf.DBKeyToVariant(m_DBKey);
                case "DBID":
                    return DBID;
                default:
                    // Unmatched names are looked up in m_Properties, the custom property store
                    // that GeneralObject provides.
                    return m_Properties.GetValueByName(AttrName);
            }
        }
        private string m_ObjectID;
        private EntiretyTypeEnum m_IsEntirety;
        public override EntiretyTypeEnum IsEntirety
        {
            get { return m_IsEntirety; }
            set { m_IsEntirety = value; }
        }

        private string m_MetaClassName;
        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }
 
        public override string ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value; }
        }

        /// <summary>
        /// Mirror of GetAttrByName for writing. OBJECTTYPE is accepted and ignored because
        /// ObjectType is a read-only constant.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    ObjectID = (string)AttrValue;
                    break;
                case "ISENTIERTY":
                    // Unboxing cast, so AttrValue must be a boxed EntiretyTypeEnum or a boxed
                    // value of its underlying integral type. A string throws InvalidCastException
                    // and null throws NullReferenceException.
                    IsEntirety =(EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    MetaClassName= (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "DSNAME":
                    DSName = (string)AttrValue;
                    break;
                case "DSFORMAT":
                    // Goes through ToString and int.Parse, so both a boxed 2 and the string "2"
                    // store format code 2. A member name such as "SQLSentence" throws
                    // FormatException, and a null value throws NullReferenceException.
                    DSFormat = (DSFormat)(int.Parse(AttrValue.ToString()));
                    break;
                case "DBKEY":
                    // AttrValue must be a byte array; any other type throws InvalidCastException
                    // before the conversion runs.
                    m_DBKey = m_Icf.VariantToDBKey((byte [])AttrValue);
                    break; 
                case "DBID":
                    DBID =(String) AttrValue;
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }
        public override string GetTypeName()
        {
            return null;
        }

        /// <summary>
        /// Delegates to DoLoadFromStream, which reads the fields in the same order DoSaveToStream
        /// writes them.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            this.DoLoadFromStream(AStream);
        }

        public override ObjectTypeEnum ObjectType
        {
            // Always reports OBJCET_BASE; the object type is not written to the stream and does
            // not depend on state.
            get { return ObjectTypeEnum.OBJCET_BASE; }
        }

        public override void SaveToStream(Stream AStream)
        {
            this.DoSaveToStream(AStream);
        }
        /// <summary>
        /// Record layout: IsEntirety as an int, ObjectID, MetaClassName, the property store,
        /// DSName, the format code as an int, a no-key flag, the key record when one is present,
        /// then DBID. Strings go through WriteAnsiString.
        /// </summary>
        public void DoSaveToStream(Stream AStream)
        {
            TALDANEXEncodingWriter Writer = new TALDANEXEncodingWriter(AStream);
            Writer.Write((int)m_IsEntirety);
            Writer.WriteAnsiString(m_ObjectID);
            Writer.WriteAnsiString(m_MetaClassName );
            m_Properties.SaveToStream(AStream);
            Writer.WriteAnsiString(m_DSName);
            DSFormat iDSFormat = this.DSFormat;
            // Writes the stored field, not the DSFormat property, so an override of DoGet_DSFormat
            // does not change the code stored in this record.
            Writer.Write((int)m_DSFormat);
            // The flag is true when there is no key. A reader that sees true skips key reading;
            // false means a DBKey record follows immediately.
            if (m_DBKey == null)
            {
                bool bFlag = true;
                Writer.WriteAnsiBoolean(bFlag);
            }
            else
            {
                bool bFlag = false;
                Writer.WriteAnsiBoolean(bFlag); 
                m_DBKey.SaveToStream(AStream);
            }
            Writer.WriteAnsiString(m_DBID);

        }
        /// <summary>
        /// Reads from the caller's stream, so its position advances through the whole record. Any
        /// change to the read order shifts every field after it.
        /// </summary>
        public void DoLoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader Reader = new TALDANEXEncodingReader(AStream);
            m_IsEntirety =(EntiretyTypeEnum) Reader.ReadInt32();
            m_ObjectID = Reader.ReadAnsiString();
            m_MetaClassName = Reader.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);
            m_DSName =  Reader.ReadAnsiString();
            m_DSFormat =(DSFormat) Reader.ReadInt32();
            bool bFlag = Reader.ReadAnsiBoolean(); 
            if (bFlag)
            {
                m_DBKey=null;
            }
            else
            {
                // A new DBKey is always built on load, so any key object already held is replaced
                // rather than refilled.
                DBKey AKey = new DBKey();
                AKey.LoadFromStream(AStream);
                m_DBKey = AKey;
            }
            m_DBID = Reader.ReadAnsiString();
        }
        /// <summary>
        /// Virtual hook behind the DSFormat getter. Here it returns the stored field, while SQLDS
        /// returns the SQLSentence constant. DSFactory.SaveDS reads the format through this path.
        /// </summary>
        public virtual DSFormat DoGet_DSFormat()
        {
            return m_DSFormat;
        }
        private DSFormat m_DSFormat;
        public DSFormat DSFormat
        {
            get { return DoGet_DSFormat(); }
            set { m_DSFormat = value; }
        }
        private string m_DSName;
        public string DSName
        {
            get { return m_DSName; }
            set { m_DSName = value; }
        }
        private DBKey m_DBKey;
        public DBKey dBKey
        {
            get { return m_DBKey; }
            set { m_DBKey = value; }
        }
         private string m_DBID;
        public string DBID
        {
            get { return m_DBID;}
            set { m_DBID = value ;}
        }
 

        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
        }
    }
    #endregion

    #region SQLDS SQL数据源
    /// <summary>
    /// Data source whose content is a SQL statement split into select, from, where, order by, group
    /// by and having sections. It has its own backing fields and overrides the virtual identity
    /// members and DoGet_DSFormat, so DSKey-typed callers still see its ObjectID, IsEntirety,
    /// MetaClassName and SQLSentence format.
    /// </summary>
    [Serializable]
    public class SQLDS : DSKey
    {
        /// <summary>
        /// Separate converter instance, used by this class's DBKEY attribute cases.
        /// </summary>
        private ICF m_Icf = new ICF();
        string[] SQLDSAttrNames ={  "ObjectType", "ObjectID", "IsEntierty", "MetaClassName", 
			"CustomProperties", "DSName", "DSFormat", "DBKey", 
			"SelectSect", "FromSect", "WhereSect", "OrderbySect", "GroupbySect", "HavingSect","DBID"};

        /// <summary>
        /// Unlike DSKey, this class matches the key ISENTIRETY. Unmatched names still go to the
        /// property store.
        /// </summary>
        public override object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return ObjectType;
                case "OBJECTID":
                    return ObjectID;
                case "ISENTIRETY":
                    return IsEntirety;
                case "METACLASSNAME":
                    return MetaClassName;
                case "CUSTOMPROPERTIES":
                    return CustomProperties;
                case "DSNAME":
                    return DSName;
                case "DSFORMAT":
                    // Reports the SQLSentence constant whatever m_DSFormat holds; DSFormat here
                    // resolves to the enum member, not to the property.
                    return DSFormat.SQLSentence;
                case "DBKEY":
                    return m_Icf.DBKeyToVariant(m_DBKey);
                case "SELECTSECT":
                    return SelectSect;
                case "FROMSECT":
                    return FromSect;
                case "WHERESECT":
                    return WhereSect;
                case "ORDERBYSECT":
                    return OrderbySect;
                case "GROUPBYSECT":
                    return GroupbySect;
                case "HAVINGSECT":
                    return HavingSect;
                case "DBID":
                    return DBID;
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }
        #region 成员属性
        private string m_ObjectID;
        private string m_MetaClassName;
        private EntiretyTypeEnum m_IsEntirety;
        private string m_DBID ;
        private string m_DSName ;
        private string m_SelectSect ;
        private DSFormat m_DSFormat;
        private DBKey m_DBKey ;
        private string m_FromSect ;
        private string m_WhereSect;
        private string m_OrderbySect;
        private string m_GroupbySect ;
        private string m_HavingSect;
        #endregion

        #region 实现RepairObject接口
        public override EntiretyTypeEnum IsEntirety
        {
            get { return m_IsEntirety; }
            set { m_IsEntirety = value; }
        }

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        public override string ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value; }
        }

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    ObjectID = (string)AttrValue;
                    break;
                case "ISENTIRETY":
                    IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "DSNAME":
                    DSName = (string)AttrValue;
                    break;
                case "DSFORMAT":
                    // Ignores AttrValue and stores SQLSentence, so attributes cannot switch a
                    // SQLDS to another format.
                    m_DSFormat = DSFormat.SQLSentence;
                    break;
                case "DBKEY":
                    // As in DSKey, the value must be a byte array for the cast to succeed.
                    m_DBKey = m_Icf.VariantToDBKey((byte[])AttrValue);
                    break;
                case "SELECTSECT":
                    SelectSect = (string)AttrValue;
                    break;
                case "FROMSECT":
                    FromSect = (string)AttrValue;
                    break;
                case "WHERESECT":
                    WhereSect = (string)AttrValue;
                    break;
                case "ORDERBYSECT":
                    OrderbySect = (string)AttrValue;
                    break;
                case "GROUPBYSECT":
                    GroupbySect = (string)AttrValue;
                    break;
                case "HAVINGSECT":
                    HavingSect = (string)AttrValue;
                    break;
                case "DBID":
                    DBID = (String)AttrValue;
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        public override string GetTypeName()
        {
            return null ;
        } 
        #endregion

        #region   MyRegion

        public override void LoadFromStream(Stream AStream)
        {
            this.DoLoadFromStream(AStream);
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.OBJCET_BASE ; }
        }

        public override  void SaveToStream(Stream AStream)
        {
            this.DoSaveToStream(AStream); 
        }
        #endregion

        #region 独有接口及实现

        /// <summary>
        /// Layout differs from DSKey's: ObjectID comes before IsEntirety. After the optional key,
        /// the six sections follow in the order from, group by, having, select, where, order by,
        /// and DBID comes last. A DSKey reader cannot parse this record, which is why DSFactory
        /// writes the format code first and chooses the class before loading.
        /// </summary>
        public void DoSaveToStream(Stream AStream)
        {
            TALDANEXEncodingWriter Writer = new TALDANEXEncodingWriter(AStream);
            Writer.WriteAnsiString(m_ObjectID);
            Writer.Write((int)m_IsEntirety);
            Writer.WriteAnsiString(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            Writer.WriteAnsiString(m_DSName);
            Writer.Write((int)m_DSFormat);
            // True means there is no key, the same convention DSKey uses, so the key record is
            // written only after a false flag.
            Writer.WriteAnsiBoolean(m_DBKey == null);
            if (m_DBKey != null)
                m_DBKey.SaveToStream(AStream);
            Writer.WriteAnsiString(m_FromSect);
            Writer.WriteAnsiString(m_GroupbySect);
            Writer.WriteAnsiString(m_HavingSect);
            Writer.WriteAnsiString(m_SelectSect);
            Writer.WriteAnsiString(m_WhereSect);
            Writer.WriteAnsiString(m_OrderbySect);
            Writer.WriteAnsiString(m_DBID);
        }
        /// <summary>
        /// Reads the fields in exactly the order DoSaveToStream wrote them. The format code read
        /// from the stream is kept in the field, but DoGet_DSFormat still reports SQLSentence.
        /// </summary>
        public void DoLoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader Reader = new TALDANEXEncodingReader(AStream);
            m_ObjectID = Reader.ReadAnsiString();
            m_IsEntirety = (EntiretyTypeEnum)Reader.ReadInt32();
            m_MetaClassName = Reader.ReadAnsiString();
            m_Properties.LoadFromStream(AStream);
            m_DSName = Reader.ReadAnsiString();
            m_DSFormat = DSFormat.SQLSentence;
            m_DSFormat =( DSFormat) Reader.ReadInt32();
            bool bFlag = Reader.ReadAnsiBoolean();
            if (bFlag)
            {
                m_DBKey = null;
            }
            else
            {
                m_DBKey = new DBKey();
                m_DBKey.LoadFromStream(AStream);  
            }
            m_FromSect = Reader.ReadAnsiString();
            m_GroupbySect = Reader.ReadAnsiString();
            m_HavingSect =Reader.ReadAnsiString();
            m_SelectSect = Reader.ReadAnsiString();
            m_WhereSect =Reader.ReadAnsiString();
            m_OrderbySect =Reader.ReadAnsiString();
            m_DBID = Reader.ReadAnsiString();

        }
        /// <summary>
        /// Overrides the base hook, so DSKey.DSFormat on a SQLDS gives SQLSentence.
        /// DSFactory.SaveDS therefore writes SQLSentence's code for every SQLDS, and LoadDS
        /// rebuilds a SQLDS from that code.
        /// </summary>
        public override DSFormat DoGet_DSFormat()
        {
            return DSFormat.SQLSentence;
        }
        public string FromSect
        {
            get { return m_FromSect; }
            set { m_FromSect = value; }
        }
        public string GroupbySect
        {
            get { return m_GroupbySect; }
            set { m_GroupbySect = value; }
        }
        public string HavingSect
        {
            get { return m_HavingSect; }
            set { m_HavingSect = value; }
        }
        public string OrderbySect
        {
            get { return m_OrderbySect; }
            set { m_OrderbySect = value; }
        }
        public string SelectSect
        {
            get { return m_SelectSect; }
            set { m_SelectSect = value; }
        }
        public string WhereSect
        {
            get { return m_WhereSect; }
            set { m_WhereSect = value; }
        }
        public DBKey DBKey
        {
            get { return m_DBKey; }
            set { m_DBKey = value; }
        }
        /// <summary>
        /// Returns the stored field directly, unlike DSKey.DSFormat, so the value read depends on
        /// whether the reference is typed SQLDS or DSKey.
        /// </summary>
        public DSFormat DSFormat
        {
            get { return m_DSFormat; }
            set { m_DSFormat = value; }
        }
        public string  DSName
    {
      set { m_DSName = value;}
      get { return m_DSName;}
    }
    public string DBID
    {
      set { }
      get {return  "";}
    }
        #endregion
    }
    #endregion

    #region     IssueElement 基本元素
    /// <summary>
    /// Minimal record holding the identity fields and the custom properties. It streams through
    /// AnsiEncodingWriter and AnsiEncodingReader rather than the TALDANEX encoder the data sources
    /// use.
    /// </summary>
    [Serializable]
    public class IssueElement : GeneralObject
    {

        #region 变量

        private string m_ObjectID;
        private EntiretyTypeEnum m_IsEntirety;
        private string m_MetaClassName;
        string[] IssueElementAttrNames = { "ObjectType", "ObjectID", "IsEntirety", "MetaClassName", 
			"CustomProperties" };
        #endregion

        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    this.ObjectID = (string)AttrValue;
                    break;
                case "ISENTIRETY":
                    // Unboxing cast, with the same rules as in DSKey: it needs a boxed enum or
                    // underlying integral value, and null throws.
                    this.IsEntirety =(EntiretyTypeEnum) AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }
        /// <summary>
        /// Upper-cases the name and switches on it. For CUSTOMPROPERTIES it returns
        /// m_Properties.GetProperties(), whereas DSKey returns its CustomProperties member.
        /// </summary>
        public override object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return this.ObjectType;
                case "OBJECTID":
                    return ObjectID;
                case "ISENTIRETY":
                    return IsEntirety;
                case "METACLASSNAME":
                    return MetaClassName;
                case "CUSTOMPROPERTIES":
                    return m_Properties.GetProperties();
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        } 
        #region 持久化接口函数
        /// <summary>
        /// Layout: IsEntirety as an int, ObjectID, MetaClassName, then the property store.
        /// LoadFromStream reads the same four items in the same order.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            
            AnsiEncodingWriter oWriter = new AnsiEncodingWriter(AStream);
            oWriter.Write((int)m_IsEntirety);
            oWriter.Write(m_ObjectID);
            oWriter.Write(m_MetaClassName);
            m_Properties.SaveToStream(AStream);

        }

        public override void LoadFromStream(Stream AStream)
        {
            AnsiEncodingReader oReader = new AnsiEncodingReader(AStream);
            // The order here must stay in step with SaveToStream. The strings are read with
            // ReadString to pair with the Write(string) calls.
            m_IsEntirety =(EntiretyTypeEnum) oReader.ReadInt32();
            m_ObjectID =  oReader.ReadString();
            m_MetaClassName =  oReader.ReadString();
            m_Properties.LoadFromStream(AStream);
        }
        #endregion

        #region RepairObject 成员

        public override EntiretyTypeEnum IsEntirety
        {
            get { return m_IsEntirety; }
            set { m_IsEntirety = value; }
        }

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        public override string ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value; }
        } 
        #endregion

        #region IObject Members

        public override string GetTypeName()
        {
            return null; ;
        } 
        #endregion

        #region IEntity Members

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.OBJCET_BASE; }
        }
 
        #endregion

        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
        }
    }
    #endregion

    #region SJJInfos 数据集集合
    /// <summary>
    /// Ordered collection of SJJInfo items, reachable by integer position or by ObjectID string.
    /// Items are kept in a List in insertion order.
    /// </summary>
    [Serializable]
    public class SJJInfos : CollectionObject
    {
        private string m_MetaClassName;
        private List<GeneralObject> m_SJJInfos = new List<GeneralObject>();
        public SJJInfos()
        {
            if (m_SJJInfos == null)
            {
                m_SJJInfos = new List<GeneralObject>();
            }
        }
        /// <summary>
        /// Turns an index into a list position. An int passes through unchecked. A string is
        /// matched against every item's ObjectID and throws if none matches. Any other type throws,
        /// and a null Index throws NullReferenceException at GetType.
        /// </summary>
        public int GetIntIndex(object Index)
        {
            int iCount, iIndex;
             
            // Exact type test, so a boxed long or short throws the wrong-index-type exception even
            // when the value would fit.
            if (Index.GetType() == typeof(int))
            {
                iIndex = (int)Index;
            }
            else if (Index.GetType() == typeof (string))
            {
                iCount = Count;
                string aName = (string)Index;
                iIndex = -1;
                // The loop has no break, so the last match wins. With ObjectIDs "a", "b", "a", the
                // name "a" resolves to 2.
                for (int i = 0; i < iCount; i++)
                {
                    // string.Compare with two arguments is case-sensitive and culture-sensitive,
                    // so "A" does not match "a".
                    if (string.Compare(aName, ((SJJInfo)this[i]).ObjectID) == 0)
                        iIndex = i;
                }
                if (iIndex < 0)
                {
                    throw (new Exception((string)Index + "索引下的对象不存在"));
                }
            }
            else
            {
                throw (new Exception("错误索引类型"));
            }
            return iIndex;
        }
        /// <summary>
        /// IsValidElement always returns true, so every value reaches the cast to SJJInfo, and any
        /// other GeneralObject type throws InvalidCastException.
        /// </summary>
        public override void Append(GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                m_SJJInfos.Add((SJJInfo)Value);
            }
        }
        public override void Clear()
        {
            m_SJJInfos.Clear();
        }

        public override int Count
        {
            get { return m_SJJInfos.Count; }
        }

        /// <summary>
        /// Deleting by name removes the last item whose ObjectID matches, as GetIntIndex picks.
        /// </summary>
        public override void Delete(object Index)
        {
            m_SJJInfos.RemoveAt(GetIntIndex(Index));
        }

        /// <summary>
        /// An integer index equal to Count appends. A name index inserts before the named item,
        /// shifting that item up by one.
        /// </summary>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                m_SJJInfos.Insert(GetIntIndex(Index), (SJJInfo)Value);
            }
        }

        /// <summary>
        /// Layout: MetaClassName, the item count, then each SJJInfo's own record. Every item must
        /// be an SJJInfo for the cast to succeed.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            AnsiEncodingWriter oWriter = new AnsiEncodingWriter(AStream);
            int iCount = m_SJJInfos.Count;
            oWriter.Write(m_MetaClassName);
            oWriter.Write(iCount);
            for (int i = 0; i < iCount; i++)
            {
                ((SJJInfo)this[i]).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// The list is not cleared first, so loaded items are appended after any items already
        /// held. The count read here decides how many SJJInfo records are consumed.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            AnsiEncodingReader oReader = new AnsiEncodingReader(AStream );
            m_MetaClassName=oReader.ReadString();
            int iCount=oReader.ReadInt32();
            for (int i = 0; i < iCount; i++)
            {
                SJJInfo aSJJ = new SJJInfo();
                aSJJ.LoadFromStream(AStream);
                this.Append (aSJJ) ;
                aSJJ = null;
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true; 
        }

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        public override GeneralObject this[object Index]
        {
            get
            {
                // GetIntIndex returns -1 only when the caller passes the int -1, which yields null
                // here. Any other out-of-range int throws ArgumentOutOfRangeException from the
                // list.
                int iIndex = GetIntIndex(Index);
                if (iIndex != -1)
                {
                    return m_SJJInfos[iIndex];
                }
                else
                    return  null;
            }
        }

        public override string GetTypeName()
        {
            return null; ;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.COLLECTION_BASE; }
        } 
    }
    #endregion

    #region SJJFieldDef 数据集字段定义
    /// <summary>
    /// Dataset field definition that carries SJXMC and PYDM strings, a FieldType and an integer
    /// DisplayOrder alongside the identity fields and the custom properties.
    /// </summary>
    [Serializable]
    public class SJJFieldDef : GeneralObject
    {  
        private string m_SJXMC;
        private string m_PYDM;
        private string m_ObjectID;
        private string m_MetaClassName ;
        private FieldType m_SJXType;
        private EntiretyTypeEnum m_IsEntirety ;
        private int m_DisplayOrder;
        string [] FieldDefAttrNames= { "ObjectType", "ObjectID", "IsEntirety", "MetaClassName", 
			"CustomProperties","SJXMC", "PYDM", "SJXType","DisplayOrder"};


        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    ObjectID = (string)AttrValue;
                    break;
                case "ISENTIRETY":
                    IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    m_Properties.SetProperties(AttrValue);
                    break;
                case "SJXMC":
                    SJXMC = (string)AttrValue;
                    break;
                case "PYDM":
                    PYDM = (string)AttrValue;
                    break;
                case "SJXTYPE":
                    // Unboxing cast, so the value must be a boxed FieldType or a boxed value of
                    // its underlying integral type.
                    SJXType =(FieldType)AttrValue;
                    break;
                case "DISPLAYORDER":
                    // Needs a boxed int exactly; a boxed long or a numeric string throws
                    // InvalidCastException.
                    DisplayOrder = (int)AttrValue;
                    break;
                default:
                    m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }
        public override object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    return this.ObjectType ;
                case "OBJECTID":
                    return ObjectID;
                case "ISENTIRETY":
                    return IsEntirety;
                case "METACLASSNAME":
                    return MetaClassName;
                case "CUSTOMPROPERTIES":
                    return m_Properties.GetProperties();
                case "SJXMC":
                    return SJXMC;
                case "PYDM":
                    return PYDM;
                case "SJXTYPE":
                    return SJXType;
                case "DISPLAYORDER":
                    return DisplayOrder;
                default:
                    return m_Properties.GetValueByName(AttrName);
            }
        }
        #region 持久化接口函数
        /// <summary>
        /// Layout: IsEntirety, ObjectID, MetaClassName, the property store, SJXMC, PYDM, SJXType as
        /// an int, then DisplayOrder. LoadFromStream reads them in the same order.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            
            AnsiEncodingWriter oWriter = new AnsiEncodingWriter(AStream);
            oWriter.Write((int)m_IsEntirety);
            oWriter.Write(m_ObjectID);
            oWriter.Write(m_MetaClassName);
            m_Properties.SaveToStream(AStream);
            oWriter.Write(m_SJXMC);
            oWriter.Write(m_PYDM);
            oWriter.Write((int)m_SJXType );
            oWriter.Write(m_DisplayOrder);
        }

        public override void LoadFromStream(Stream AStream)
        {
            AnsiEncodingReader oReader = new AnsiEncodingReader(AStream);
            m_IsEntirety = (EntiretyTypeEnum)oReader.ReadInt32();
            m_ObjectID = oReader.ReadString();
            m_MetaClassName = oReader.ReadString() ;
            m_Properties.LoadFromStream(AStream) ;
            m_SJXMC = oReader.ReadString();
            m_PYDM = oReader.ReadString();
            m_SJXType =(FieldType) oReader.ReadInt32();
            m_DisplayOrder = oReader.ReadInt32();
        }
        #endregion

        #region IORepairObject成员

        public override EntiretyTypeEnum IsEntirety
        {
            get{return m_IsEntirety ;}
            set{m_IsEntirety =value ;}
        }

        public override string MetaClassName
        {
            get{return m_MetaClassName ;}
            set{m_MetaClassName=value ;}
        }

         public override string ObjectID
        {
            get{return m_ObjectID;}
            set{m_ObjectID =value;}
        }
        #endregion

        #region IObject Member

        public override string GetTypeName()
        {
            return null  ;
        }
        #endregion

        #region IEntity Member

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.OBJCET_BASE; }
        }

        #endregion

        public string SJXMC
        {
            get { return m_SJXMC; }
            set { m_SJXMC = value; }
        }
        public string PYDM
        {
            get { return m_PYDM; }
            set { m_PYDM = value; }
        }
        public FieldType SJXType
        {
            get { return m_SJXType; }
            set { m_SJXType = value; }
        }

        public int DisplayOrder
        {
            get { return m_DisplayOrder; }
            set { m_DisplayOrder = value; }
        }

        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
        }
    }
    #endregion

    #region DSFactory 数据源工厂类
    /// <summary>
    /// Creates data-source objects by format code and frames them in streams so that LoadDS can
    /// rebuild the right concrete class.
    /// </summary>
    public class DSFactory
    {
        /// <summary>
        /// Only SQLSentence and SPSentence map to a class. Every other format returns null, and
        /// LoadDS passes that null on.
        /// </summary>
        public DSKey CreateDS(DSFormat dSFormat)
        {
            if (dSFormat == DSFormat.SQLSentence)
            {
                DSKey aDSKey = new SQLDS();
                return aDSKey;
            }
            else if (dSFormat == DSFormat.SPSentence)
            {
                DSKey aDSKey = new SPDS();
                return aDSKey;
            }
            else
                return null;
        }
        public void SaveDS(Stream AStream, DSKey DS)
        {
            // Fixed marker written ahead of every framed data source. LoadDS compares the first
            // value it reads against the same constant.
            uint  nMagigNum = 0x9BC57740;
            bool bFlag = DS != null;
            DSFormat DSFormat;

            TALDANEXEncodingWriter Writer = new TALDANEXEncodingWriter(AStream);
            Writer.Write(nMagigNum);
            // Here true means a data source follows, the opposite of the key flag inside DSKey,
            // where true means the key is absent.
            Writer.WriteAnsiBoolean (bFlag);
            if (bFlag)
            {
                // DS is typed DSKey, so this goes through the virtual DoGet_DSFormat, and a SQLDS
                // writes SQLSentence. The format code precedes the body so that LoadDS can choose
                // the class before reading.
                DSFormat =DS.DSFormat ;
                Writer.Write((int)DSFormat);
                DS.SaveToStream(AStream);
            }
        }
        /// <summary>
        /// Reads the marker, the presence flag and the format code, builds the matching object
        /// through CreateDS, then lets that object read its own record. It returns null when the
        /// flag is false or the format is unknown.
        /// </summary>
        public DSKey LoadDS(Stream AStream)
        {
            UInt32 nMagigNum = 0x9BC57740;
            bool bFlag = false;

            TALDANEXEncodingReader Reader = new TALDANEXEncodingReader(AStream);
            DSFormat  DSFormat;
            uint aMagigNum = Reader.ReadUInt32();

            // A wrong marker throws before anything else is read, with the stream already past the
            // marker.
            if (!(aMagigNum == nMagigNum))
            {
                throw (new Exception("'非法数据源流', STG_E_READFAULT"));
            }
            
            bFlag = Reader.ReadAnsiBoolean(); 
            if (bFlag)
            {
                DSFormat = (DSFormat)Reader.ReadInt32();
                // For an unknown format code CreateDS gives null, and the body is not read, so the
                // stream stays just after the format code.
                DSKey aDS = CreateDS(DSFormat);
                if (aDS != null)
                {
                    aDS.LoadFromStream(AStream);   
                }
                return aDS;
            }
            else
                return null;
        }
        /// <summary>
        /// Throws for any negative Result, so -1 raises an exception whose message ends in
        /// "ErrorCode-1", while 0 or 5 return quietly.
        /// </summary>
        public void OleCheck(double Result)
        {
            if (!Succeeded(Result))
                OleError(Result);
        }
        private void OleError(double Result)
        {
            throw new Exception(" ErrorCode" + Result);
        }
        /// <summary>
        /// As with an HRESULT, zero and positive results are success; a negative one makes OleCheck
        /// throw.
        /// </summary>
        private bool Succeeded(double Result)
        {
            if (Result < 0)
            {
                return false;
            }
            else 
            { 
                return true ;
            }
        }
    }
    #endregion

    #region  AttrExtendRelations  	属性明细扩展关系集合
    /// <summary>
    /// Collection of AttrExtendRelation items with the same index, append and stream rules as
    /// SJJInfos. The list has no field initializer, so the constructor is where it is created.
    /// </summary>
    [Serializable]
    public class AttrExtendRelations : CollectionObject
    {
        private string m_MetaClassName;
        private List<GeneralObject> m_AttrRelations;
        public AttrExtendRelations()
        { 
                    if (m_AttrRelations == null)
                    {
                        m_AttrRelations=new List<GeneralObject>();
                    }
        }
        /// <summary>
        /// Layout: MetaClassName, the item count, then each AttrExtendRelation's own record. Every
        /// item must be an AttrExtendRelation for the cast to succeed.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            int iCount = m_AttrRelations.Count;
            AnsiEncodingWriter oWriter =new  AnsiEncodingWriter(AStream);
            oWriter.Write(m_MetaClassName);
            oWriter.Write(iCount);
            for (int i = 0; i < iCount; i++)
            {
                ((AttrExtendRelation)this[i]).SaveToStream (AStream);
            }
        }

        /// <summary>
        /// Appends loaded items after any items already held. Exactly the stored count of
        /// AttrExtendRelation records is consumed.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            int iCount;
            AnsiEncodingReader oReader=new AnsiEncodingReader(AStream);
            m_MetaClassName=oReader.ReadString();
            iCount=oReader.ReadInt32();
            for (int i = 0; i < iCount; i++)
            {
                AttrExtendRelation aRelation = new AttrExtendRelation();
                aRelation.LoadFromStream(AStream);
                this.Append (aRelation);
            }
        }

        /// <summary>
        /// Same resolution as SJJInfos.GetIntIndex: an int passes through, a string is matched
        /// against ObjectIDs, and other types throw. This one is private, and its not-found message
        /// does not include the name.
        /// </summary>
        private int GetIntIndex(object Index)
        {
            
          int iCount,iIndex ;
            if (Index.GetType()==typeof(int))
            {
                iIndex =(int)Index;
            }
	        else if (Index.GetType()==typeof(string))
	        {
                iCount =Count;
                string aName = (string)Index;
                iIndex=-1;
                for (int i = 0; i < iCount; i++)
                {
                    // No break, so the last item whose ObjectID matches wins, and the match is
                    // case-sensitive.
                    if (string.Compare(aName, ((AttrExtendRelation)this[i]).ObjectID) == 0)
                        iIndex = i;
                }
                if (iIndex < 0)
                    throw (new Exception ("索引下的对象不存在"));
	        }
	        else
	        {
                throw (new Exception("错误索引类型"));
	        }
	        return iIndex;
        }
        public override void Append(GeneralObject Value)
        {
            // IsValidElement always returns true, so a value of any other GeneralObject type fails
            // at the cast to AttrExtendRelation.
            if (IsValidElement  (Value))
	        {
                 m_AttrRelations.Add ((AttrExtendRelation)Value) ;
	        }
        }
        public override void Clear()
        {
            m_AttrRelations.Clear ();
        }

        public override int Count
        {
            get { return m_AttrRelations.Count ; }
        }

        public override void Delete(object Index)
        {
            m_AttrRelations.RemoveAt(GetIntIndex(Index));
        }

        public override void Insert(object Index, GeneralObject Value)
        {
            if (IsValidElement  (Value))
	        {
                // A name index inserts before the named item, and an int equal to Count appends.
                m_AttrRelations.Insert(GetIntIndex (Index),(AttrExtendRelation)Value);
	        }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true ;
        }

        public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName=value; }
        }

        public override GeneralObject this[object Index]
        {
            // Unlike SJJInfos, there is no -1 check here, so the int -1 or any other out-of-range
            // int throws ArgumentOutOfRangeException from the list.
            get { return  (AttrExtendRelation)m_AttrRelations[GetIntIndex(Index)]; }
        }

        public override string GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return  ObjectTypeEnum.COLLECTION_BASE; }
        }
    }
    #endregion
}
