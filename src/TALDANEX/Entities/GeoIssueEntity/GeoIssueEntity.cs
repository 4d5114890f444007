/*
 * Holds a database connection record, a collection of field definitions, and a helper that turns
 * these and many other entity types into byte arrays and back. DBKey exposes its connection
 * settings both as properties and by case-insensitive name through SetAttrByName and
 * GetAttrByName, and names it does not list fall through to the inherited custom property store.
 * DBKey writes itself to a binary stream in a fixed field order, and LoadFromStream must read that
 * order back exactly. SJJFieldDefs keeps SJJFieldDef elements in a list, finds them by integer
 * position or by ObjectID, and streams as a name, a count and then each element. ICF wraps each
 * entity's own SaveToStream or LoadFromStream, or a factory's save and load calls, around a
 * MemoryStream so callers can pass entities around as byte[]; each to-variant and from-variant
 * pair returns null for null input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;

namespace TALDANEX.Entities.GeoIssueEntity
{


    #region SJJ新增类型实体

    /// <summary>
    /// 数据库连接类
    /// </summary>
    [Serializable]
    public class DBKey : GeneralObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DBKey()
        {
        }

        #region 类内部成员

        /// <summary>
        /// 用于对象的赋值和取值函数中的属性名称记录包含的属性个数
        /// </summary>
        private string[] DBKeyAttrNames = { "ObjectType", "ObjectID", "IsEntierty", "MetaClassName", "CustomProperties", "DBName", "DBType",
                                              "ServerName", "ServerIP", "UserName", "Password", "DBService" };
        #endregion

        #region 类的私有变量

        /// <summary>
        /// 私有变量、用于描述每个对象的全局唯一对象标识，在进行对象赋值的时候使用
        /// </summary>
        private System.String m_ObjectID;
        /// <summary>
        /// 私有变量、用于描述对象是否为一个单对象或者是一个集合对象
        /// </summary>
        private EntiretyTypeEnum m_IsEntirety;
        /// <summary>
        /// 私有变量、用于描述对象的元对象的名称
        /// </summary>
        private System.String m_MetaClassName;

        /// <summary>
        /// 数据库名字
        /// </summary>
        private string m_DBName;

        /// <summary>
        /// 数据库类型
        /// </summary>
        private DBType m_DBType;

        /// <summary>
        /// 服务名字
        /// </summary>
        private string m_ServerName;

        /// <summary>
        /// 服务IP
        /// </summary>
        private string m_ServerIP;
        /// <summary>
        /// 数据库用户名
        /// </summary>
        private string m_UserName;
        /// <summary>
        /// 用户密码
        /// </summary>
        private string m_Password;
        /// <summary>
        /// 数据库服务
        /// </summary>
        private string m_DBService;

        #endregion

        #region 对象的赋取值操作相关函数
        /// <summary>
        /// 给指定属性赋值，这些属性包括类定义属性（Class Properties）和对象附加属性（Custom Properties）。
        /// </summary>
        /// <param name="AttrName">需要赋值的属性名称。</param>
        /// <param name="AttrValue">属性的值。</param>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            // Upper-casing makes the match case-insensitive, so "dbname", "DbName" and "DBNAME"
            // all reach the DBNAME case. A null AttrName throws NullReferenceException here. The
            // default branch still passes the original AttrName, not the upper-cased copy, to the
            // custom properties.
            string tmpAttrName = AttrName.ToUpper();

            switch (tmpAttrName)
            {
                // The object type is fixed by the ObjectType property, so a value given under this
                // name is accepted and has no effect.
                case "OBJECTTYPE":
                    break;
                case "OBJECTID":
                    // Each class-defined case casts AttrValue directly, so a value of the wrong
                    // runtime type throws InvalidCastException. A null AttrValue in the enum cases
                    // (ISENTIERTY, DBTYPE) throws NullReferenceException when it is unboxed.
                    this.ObjectID = (string)AttrValue;
                    break;
                // The key is spelled ISENTIERTY, matching the DBKeyAttrNames entry. The correctly
                // spelled "IsEntirety" does not match here and is stored as a custom property
                // instead.
                case "ISENTIERTY":
                    this.IsEntirety = (EntiretyTypeEnum)AttrValue;
                    break;
                case "METACLASSNAME":
                    this.MetaClassName = (string)AttrValue;
                    break;
                case "CUSTOMPROPERTIES":
                    // AttrValue is handed whole to the property store through SetProperties
                    // instead of being stored under a single name.
                    this.m_Properties.SetProperties(AttrValue);
                    break;
                case "DBNAME":
                    this.DBName = (string)AttrValue;
                    break;
                case "DBTYPE":
                    // Writes the backing field directly, the same field the dBType property reads
                    // and writes.
                    this.m_DBType = (DBType)AttrValue;
                    break;
                case "SERVERNAME":
                    this.ServerName = (string)AttrValue;
                    break;
                case "SERVERIP":
                    this.ServerIP = (string)AttrValue;
                    break;
                case "USERNAME":
                    this.UserName = (string)AttrValue;
                    break;
                case "PASSWORD":
                    this.Password = (string)AttrValue;
                    break;
                case "DBSERVICE":
                    this.DBService = (string)AttrValue;
                    break;
                default:
                    // Any name not listed above becomes a custom property keyed by AttrName as the
                    // caller spelled it. GetAttrByName with the same name reads it back through
                    // its own default branch.
                    this.m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// 根据属性的名称取得一个对象的属性值，这些属性包括类定义属性（Class Properties）和对象附加属性（Custom Properties）。
        /// </summary>
        /// <param name="AttrName">需要获取值的属性名称。</param>
        /// <returns>属性值</returns>
        public override object GetAttrByName(string AttrName)
        {
            // Uses the same case-insensitive dispatch as SetAttrByName, so every name set there
            // reads back here. OBJECTTYPE is the one listed key that can be read but not set.
            string tmpAttrName = AttrName.ToUpper();
            switch (tmpAttrName)
            {
                case "OBJECTTYPE":
                    return this.ObjectType;
                case "OBJECTID":
                    return this.ObjectID;
                case "ISENTIERTY":
                    return this.IsEntirety;
                case "METACLASSNAME":
                    return this.MetaClassName;
                case "CUSTOMPROPERTIES":
                    return this.CustomProperties;
                case "DBNAME":
                    return this.DBName;
                case "DBTYPE":
                    return this.m_DBType;
                case "SERVERNAME":
                    return this.ServerName;
                case "SERVERIP":
                    return this.ServerIP;
                case "USERNAME":
                    return this.UserName;
                case "PASSWORD":
                    return this.Password;
                case "DBSERVICE":
                    return this.DBService;
                default:
                    // Unknown names are looked up in the custom property store with the caller's
                    // original casing.
                    return this.m_Properties.GetValueByName(AttrName);
            }
        }

        /// <summary>
        /// 获取对象的类型名
        /// </summary>
        /// <returns>返回null</returns>
        public override string GetTypeName()
        {
            // Returns null instead of a type name, so callers must not rely on this for DBKey.
            return null;
        }
        #endregion

        #region 流操作相关函数
        /// <summary>
        /// 从流中初始化该对象
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            // The reader is never disposed, so AStream stays open for the caller. m_Properties
            // reads from the same stream partway through this sequence.
            BinaryReader BR = new AnsiEncodingReader(AStream);

            // Fields are read in exactly the order SaveToStream writes them: entirety as Int32,
            // ObjectID, MetaClassName, the custom property block, DBName, DBService, DBType as
            // Int32, Password, ServerIP, ServerName, UserName. Changing one side without the other
            // misaligns every later field.
            m_IsEntirety = (TALDANEX.Entities.BaseEntityClass.EntiretyTypeEnum)BR.ReadInt32();
            m_ObjectID = BR.ReadString();
            m_MetaClassName = BR.ReadString();
            // The custom property block is read straight from AStream. Its length is whatever
            // m_Properties consumes, and the reads after it continue from the position it leaves.
            this.m_Properties.LoadFromStream(AStream);
            m_DBName = BR.ReadString();
            m_DBService = BR.ReadString();
            // The Int32 is cast to DBType without a range check, so a number with no matching
            // DBType member is kept as it is.
            m_DBType = (DBType)Convert.ToInt32(BR.ReadInt32());
            m_Password = BR.ReadString();
            m_ServerIP = BR.ReadString();
            m_ServerName = BR.ReadString();
            m_UserName = BR.ReadString();

        }

        /// <summary>
        /// 在流中保存该对象
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            // As in LoadFromStream, the writer is left undisposed so AStream stays open.
            // m_Properties writes into the same stream between the header and the connection
            // fields.
            BinaryWriter BW = new AnsiEncodingWriter(AStream);

            // The connection fields below follow the order LoadFromStream reads, not the order the
            // properties are declared in. DBService comes right after DBName, and Password comes
            // before ServerIP, ServerName and UserName.
            BW.Write((Int32)m_IsEntirety);
            BW.Write(m_ObjectID);
            BW.Write(m_MetaClassName);
            // The custom properties are written in the middle of the record, so anything that
            // reads DBKey bytes must let m_Properties consume its block before reading DBName.
            this.m_Properties.SaveToStream(AStream);
            BW.Write(m_DBName);
            BW.Write(m_DBService);
            BW.Write((Int32)m_DBType);
            BW.Write(m_Password);
            BW.Write(m_ServerIP);
            BW.Write(m_ServerName);
            BW.Write(m_UserName);
        }

        #endregion

        #region 属性
        /// <summary>
        /// 保存和获取基本数据类型时使用的对象类型
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                // The value is the same for every instance and is not written to the stream; only
                // the fields listed in SaveToStream are persisted.
                return ObjectTypeEnum.DBKey;
            }
        }



        /// <summary>
        /// 获取或设置对象是实体对象还是一组对象
        /// </summary>
        public override EntiretyTypeEnum IsEntirety
        {
            get
            {
                return this.m_IsEntirety;
            }
            set
            {
                this.m_IsEntirety = value;
            }
        }
        /// <summary>
        /// 获取或设置对象的元对象名称
        /// </summary>
        public override String MetaClassName
        {
            get
            {
                return this.m_MetaClassName;
            }
            set
            {
                this.m_MetaClassName = value;
            }
        }
        /// <summary>
        /// 获取或设置对象的全局唯一对象标识
        /// </summary>
        public override String ObjectID
        {
            get
            {
                return this.m_ObjectID;
            }
            set
            {
                this.m_ObjectID = value;
            }
        }
        /// <summary>
        /// 获取或设置数据库名称
        /// </summary>
        public string DBName
        {
            get
            {
                return this.m_DBName;
            }
            set
            {
                this.m_DBName = value;
            }
        }

        /// <summary>
        /// 获取或设置数据库类型
        /// </summary>
        public DBType dBType
        {
            // The same field is reached by name through SetAttrByName and GetAttrByName under the
            // key DBTYPE.
            get
            {
                return this.m_DBType;
            }
            set
            {
                this.m_DBType = value;
            }
        }

        /// <summary>
        /// 获取或设置数据库服务
        /// </summary>
        public string DBService
        {
            get
            {
                return this.m_DBService;
            }
            set
            {
                this.m_DBService = value;
            }
        }


        /// <summary>
        /// 获取或设置数据库密码
        /// </summary>
        public string Password
        {
            get
            {
                // SaveToStream writes this value into the stream as it is and LoadFromStream
                // restores it, so it round-trips with the other connection strings.
                return this.m_Password;
            }
            set
            {
                this.m_Password = value;
            }
        }


        /// <summary>
        /// 获取或设置ServerIP
        /// </summary>
        public string ServerIP
        {
            get
            {
                return this.m_ServerIP;
            }
            set
            {
                this.m_ServerIP = value;
            }
        }


        /// <summary>
        /// 获取或设置数据库服务名字
        /// </summary>
        public string ServerName
        {
            get
            {
                return this.m_ServerName;
            }
            set
            {
                this.m_ServerName = value;
            }
        }


        /// <summary>
        /// 获取或设置登陆用户
        /// </summary>
        public string UserName
        {
            get
            {
                return this.m_UserName;
            }
            set
            {
                this.m_UserName = value;
            }
        }




        #endregion


        #region 未用方法

        /// <summary>
        /// 取得一组属性的名称和属性值
        /// </summary>
        /// <param name="aMode">是以取得所有属性：GetAllAttr ，还是只取得Class Properties属性：OLE，或者是Custom Properties属性：SelfDefine，或者只是Standard属性：Standard，还是所有变化的属性：Variant</param>
        /// <param name="Names">属性名称</param>
        /// <param name="Values">属性值</param>
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }

        /// <summary>
        /// 同时给一组属性赋值
        /// </summary>
        /// <param name="aMode">是以取得所有属性：GetAllAttr，还是只取得Class Properties属性：OLE，或者是Custom Properties属性：SelfDefine，或者只是Standard属性：Standard，还是所有变化的属性：Variant</param>
        /// <param name="Names">属性名称</param>
        /// <param name="Values">属性值</param>
        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
        }

        #endregion 未用方法
    }


    #region 自定义字段信息集合
    /// <summary>
    /// 自定义字段信息集合
    /// </summary>
    [Serializable]
    public class SJJFieldDefs : CollectionObject
    {
        /// <summary>
        /// Makes sure the element list exists before any collection call. The list is typed as
        /// GeneralObject, but Append and Insert cast to SJJFieldDef, so only SJJFieldDef instances
        /// get in.
        /// </summary>
        public SJJFieldDefs()
        {
            if (m_FieldDefs == null)
            {
                m_FieldDefs = new List<GeneralObject>();
            }
        }

        /// <summary>
        /// 根据一个对象或者对象的ObjectID获取该对象在集合中的索引位置
        /// </summary>
        /// <param name="Index">对象或者对象的ObjectID</param>
        /// <returns>对象在集合中的位置索引</returns>
        public int GetIntIndex(object Index)
        {
            int tmpCount, tmpInt;
            // Dispatch is on the exact runtime type. A boxed int is used as a position as it is,
            // and a string is treated as an ObjectID. Any other type, such as long or short,
            // throws. A null Index throws NullReferenceException on GetType.
            if (Index.GetType() == typeof(int))
            {
                // An integer is not range-checked here. An out-of-range value fails later in the
                // List call that uses it, except -1, which the indexer turns into null.
                tmpInt = (int)Index;
            }
            else if (Index.GetType() == typeof(string))
            {
                tmpCount = this.Count;
                string tmpStr = (string)Index;

                tmpInt = -1;
                // The loop has no break, so with duplicate IDs the last match wins: for IDs "A",
                // "B", "A", looking up "A" gives 2. Each this[i] re-enters GetIntIndex with a
                // boxed int, and the cast needs every element to be an SJJFieldDef.
                for (int i = 0; i < tmpCount; i++)
                {
                    // string.Compare with two arguments is case-sensitive and culture-sensitive,
                    // so "a" does not match an element whose ObjectID is "A".
                    if (string.Compare(tmpStr, ((SJJFieldDef)(this[i])).ObjectID) == 0)
                    {
                        tmpInt = i;
                    }
                }
                // An ID that matches nothing throws instead of returning -1. As a result, Delete,
                // Insert and the indexer never receive -1 from a string lookup.
                if (tmpInt < 0)
                {
                    throw new Exception(string.Format("{0}索引下的对象不存在", tmpStr));
                }
            }
            else
            {
                throw new Exception("错误索引类型");
            }

            return tmpInt;
        }


        /// <summary>
        /// 在集合的末尾添加一个对象
        /// </summary>
        /// <param name="Value">对象</param>
        public override void Append(GeneralObject Value)
        {
            // IsValidElement accepts everything, so the cast is the real check. A GeneralObject
            // that is not an SJJFieldDef throws InvalidCastException.
            if (IsValidElement(Value))
            {
                m_FieldDefs.Add((SJJFieldDef)Value);
            }
        }

        /// <summary>
        /// 清空集合
        /// </summary>
        public override void Clear()
        {
            // Empties the element list only; MetaClassName keeps its value.
            this.m_FieldDefs.Clear();
        }


        /// <summary>
        /// 获取集合的大小
        /// </summary>
        public override int Count
        {
            get
            {
                return this.m_FieldDefs.Count;
            }
        }

        /// <summary>
        /// 从集合中删除一个对象
        /// </summary>
        /// <param name="Index">对象的位置索引</param>
        public override void Delete(object Index)
        {
            // A string index removes the element whose ObjectID matches, or the last such element
            // if there are duplicates. An unknown ID throws from GetIntIndex before anything is
            // removed.
            this.m_FieldDefs.RemoveAt(GetIntIndex(Index));
        }

        /// <summary>
        /// 在集合的一个位置插入一个对象
        /// </summary>
        /// <param name="Index">索引</param>
        /// <param name="Value">对象</param>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                // The new element goes before the one currently at the resolved position. With an
                // int Index equal to Count, List.Insert adds it at the end. A string Index inserts
                // in front of the last element carrying that ObjectID.
                this.m_FieldDefs.Insert(GetIntIndex(Index), (SJJFieldDef)Value);
            }
        }

        /// <summary>
        /// 将集合保存到流中
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            // Layout: MetaClassName as a string, an Int32 count, then each element's own
            // SaveToStream output back to back. With zero elements only the name and the count 0
            // are written.
            BinaryWriter BW = new AnsiEncodingWriter(AStream);
            Int32 tmpCount;
            tmpCount = this.m_FieldDefs.Count;
            BW.Write(m_MetaClassName);
            BW.Write(tmpCount);
            // Elements are fetched through the indexer with boxed ints and written through the
            // EntityObject SaveToStream. Each element writes into the same stream, so their
            // outputs follow one another with no separators.
            for (int i = 0; i < tmpCount; i++)
            {
                ((EntityObject)(SJJFieldDef)this[i]).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// 从集合所在的流中读入集合
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            int tmpCount;
            BinaryReader BR = new AnsiEncodingReader(AStream);
            // Reads the layout SaveToStream writes: the name first, then the count, then that many
            // elements.
            m_MetaClassName = BR.ReadString();

            tmpCount = BR.ReadInt32();
            // Loaded elements are appended after any already present, so loading into a non-empty
            // collection keeps the old elements in front. A count of 0 reads nothing more.
            for (int i = 0; i < tmpCount; i++)
            {
                // A fresh SJJFieldDef is made for every stored element. Each one reads only its
                // own part of the stream and leaves the position at the start of the next.
                SJJFieldDef tmpFieldDef = new SJJFieldDef();
                tmpFieldDef.LoadFromStream(AStream);
                this.Append(tmpFieldDef);
                tmpFieldDef = null;
            }
        }


        /// <summary>
        /// 否决向对象中添加元素的时候对添加元素的调用
        /// </summary>
        /// <param name="Value">如果是返回真值则表示添加元素应该成功，否则则失败。</param>
        public override bool IsValidElement(GeneralObject Value)
        {
            // Returns true for every value, null included, so no element is refused by this check.
            return true;
        }
        /// <summary>
        /// 该对象的元对象名称
        /// </summary>
        public override string MetaClassName
        {
            get
            {
                return this.m_MetaClassName;
            }
            set
            {
                this.m_MetaClassName = value;
            }
        }

        /// <summary>
        /// 用于返回集合中的某个元素
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                // An int -1 passes GetIntIndex unchanged and gives null here. Any other
                // out-of-range int throws from the list, and an unknown string ID throws inside
                // GetIntIndex.
                int tmpIntIndex = this.GetIntIndex(Index);
                if (tmpIntIndex == -1)
                {
                    return null;
                }
                else
                {
                    return this.m_FieldDefs[tmpIntIndex];
                }
            }
        }

        /// <summary>
        /// 获取对象的类型名
        /// </summary>
        /// <returns>返回null</returns>
        public override string GetTypeName()
        {
            // Returns null instead of a type name, as DBKey does.
            return null;
        }
        /// <summary>
        /// 保存和获取基本数据类型时使用的对象类型
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                // The collection as a whole reports Fielddef as its object type.
                return ObjectTypeEnum.Fielddef;
            }
        }

        /// <summary>
        /// 对象的元对象名称
        /// </summary>
        private System.String m_MetaClassName;
        /// <summary>
        /// 保存对象的属性定义的列表
        /// </summary>
        private List<GeneralObject> m_FieldDefs = new List<GeneralObject>();
    }
    #endregion

    #region 转换Varient的方法类
    /// <summary>
    /// 转换Varient的方法类
    /// </summary>
    [Serializable]
    public class ICF
    {

        /// <summary>
        /// 解析需要解析的objcet类型数据为Byte[]
        /// </summary>
        /// <param name="Value">解析后的结果输出参数</param>
        /// <param name="vObject">需要解析的对象</param>
        public void ObjectToVar(ref byte[] Value, EntityObject vObject)
        {
            // The object writes itself into a fresh in-memory stream, and the stream's contents are
            // handed back through the ref parameter.
            MemoryStream mStream = new MemoryStream();
            // The object writes its own format into the stream. A null vObject throws here; this
            // method does not return null for it.
            vObject.SaveToStream(mStream);
            // ToArray copies only the bytes written, so Value gets exactly the length of the
            // serialized object. Whatever array Value held before is replaced.
            Value = mStream.ToArray();
            mStream.Dispose();
        }

        /// <summary>
        /// 解析Varient为目标类型，包含简单类型和复杂类型
        /// </summary>
        public object VarToObject(byte[] Value, object vObject, Factory vFactory)
        {
            // A null byte array gives null without touching vObject. An empty array still goes on
            // to the selected loader.
            if (Value == null)
            {
                return null;
            }

            MemoryStream mStream = new MemoryStream(Value);
            mStream.Seek(0, SeekOrigin.Begin);

            // vFactory decides the role of vObject: a target to fill, a factory to load with, or
            // unused.
            switch (vFactory)
            {
                // vObject must be an EntityObject. It is filled in place and the method returns
                // null, so the caller reads the result from the object it passed in.
                case Factory.faNotFactory:
                    {
                        ((EntityObject)vObject).LoadFromStream(mStream);
                        mStream.Dispose();
                        return null;
                    }
                case Factory.faGeometry:
                    {
                        // vObject must be a GeometryFactory here; that factory builds the geometry
                        // from the stream and returns it.
                        Geometry vGeo = ((GeometryFactory)vObject).LoadGeometry(mStream);
                        mStream.Dispose();
                        return vGeo;
                    }
                case Factory.faStyle:
                    {
                        // Style and Condition are loaded through static factory methods, so
                        // vObject is ignored in these two cases and may be null.
                        Style vStyle = StyleFactory.LoadStyle(mStream);
                        mStream.Dispose();
                        return vStyle;
                    }
                case Factory.faCondition:
                    {
                        Condition vCondition = ConditionFactory.LoadCondition(mStream);
                        mStream.Dispose();
                        return vCondition;
                    }
                case Factory.faDSKey:
                    {
                        // vObject must be a DSFactory; any other type throws InvalidCastException.
                        DSKey vValue = ((DSFactory)vObject).LoadDS(mStream);
                        mStream.Dispose();
                        return vValue;
                    }
                // Any other Factory value reads nothing, falls through, and returns null.
                default:
                    break;
            }
            mStream.Dispose();
            return null;
        }


        /// <summary>
        /// 判断是否是有效的数据
        /// </summary>
        public bool IsValidVariantData(object Value)
        {
            // Only null and non-array values are rejected. Any array, an empty byte[] included,
            // counts as valid, so every non-null byte[] the VariantTo methods receive passes.
            if (Value == null)
            {
                return false;
            }

            return Value.GetType().IsArray;
        }

        /// <summary>
        /// 转换图层类Varient为DSKey类
        /// </summary>
        /// <param name="Value">Varient数据</param>
        /// <returns>DSKey类</returns>
        public DSKey VariantToDSKey(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new DSFactory is created on each call. The bytes must be in the layout
                // DSFactory.SaveDS writes, which is what DSKeyToVariant produces.
                DSFactory vFactory = new DSFactory();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);

                DSKey vValue = vFactory.LoadDS(mStream);
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换图层DSKey类到Varient
        /// </summary>
        /// <param name="Value">DSKey类</param>
        /// <returns>Varient数据</returns>
        public byte[] DSKeyToVariant(DSKey Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // Writes through the same DSFactory type that VariantToDSKey reads with, so the
                // two methods form a pair.
                DSFactory vFactory = new DSFactory();
                vFactory.SaveDS(mStream, Value);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换Varient为条件类
        /// </summary>
        /// <param name="Value">Varient数据</param>
        /// <returns>条件类</returns>
        public Condition VariantToCondition(byte[] Value)
        {
            if (IsValidVariantData(Value))
            {
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                // Loading goes through the static ConditionFactory, which returns the Condition it
                // builds from the stream. ConditionToVariant writes with the matching
                // SaveCondition.
                Condition vCondition = ConditionFactory.LoadCondition(mStream);
                mStream.Dispose();
                return vCondition;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 转换条件类为Varient
        /// </summary>
        /// <param name="Value">条件类</param>
        /// <returns>Varient类</returns>
        public byte[] ConditionToVariant(Condition Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // This is the counterpart of VariantToCondition; both directions go through
                // ConditionFactory.
                ConditionFactory.SaveCondition(mStream, Value);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换标注类的Varient为标注类的实例
        /// </summary>
        /// <param name="Value">标注类Varient</param>
        /// <returns>标注类的实例</returns>
        public EntryLabel VariantToEntryLable(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A freshly constructed label reads itself from the stream. The bytes must
                // therefore be in the layout EntryLabel.SaveToStream writes, as
                // EntryLableToVariant produces.
                EntryLabel vEntry = new EntryLabel();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vEntry.LoadFromStream(mStream);
                mStream.Dispose();
                return vEntry;
            }
        }

        /// <summary>
        /// 转换标注实例为标注Varient
        /// </summary>
        /// <param name="Value">标注实例</param>
        /// <returns>标注的Varient</returns>
        public byte[] EntryLableToVariant(EntryLabel Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The label writes its own format; the resulting bytes are what
                // VariantToEntryLable expects.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换跳接实例为跳接Varient
        /// </summary>
        /// <param name="Value">跳接实例</param>
        /// <returns>跳接Varient</returns>
        public byte[] SpecialtySplicesToVariant(SpecialtySplices Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The splice object writes itself; VariantToSpecialtySplices reads these bytes
                // back into a new instance.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换跳接Varient为跳接实例
        /// </summary>
        /// <param name="Value">跳接的Varient</param>
        /// <returns>跳接实例</returns>
        public SpecialtySplices VariantToSpecialtySplices(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new instance fills itself from the bytes, so they must come from
                // SpecialtySplices.SaveToStream.
                SpecialtySplices vSpli = new SpecialtySplices();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vSpli.LoadFromStream(mStream);
                mStream.Dispose();
                return vSpli;
            }
        }

        /// <summary>
        /// 转换专项数据关系描述类型为Varient类型
        /// </summary>
        /// <param name="Value">专项数据关系描述类型</param>
        /// <returns>Varient类型</returns>
        public byte[] SJJInfosToVariant(SJJInfos Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The relation collection writes itself; VariantToSJJInfos reads the bytes back.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换专项数据关系描述Varient类型为专项数据关系描述实例
        /// </summary>
        /// <param name="Value">专项数据关系描述Varient类型</param>
        /// <returns>专项数据关系描述实例</returns>
        public SJJInfos VariantToSJJInfos(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream(Value);
                // A fresh SJJInfos reads the whole byte array, so the bytes must come from
                // SJJInfosToVariant or the same SaveToStream.
                SJJInfos vInfos = new SJJInfos();
                mStream.Seek(0, SeekOrigin.Begin);
                vInfos.LoadFromStream(mStream);
                mStream.Dispose();
                return vInfos;
            }
        }

        /// <summary>
        /// 转换样式实例为样式Varient
        /// </summary>
        /// <param name="Value">样式实例</param>
        /// <returns>样式Varient</returns>
        public byte[] StyleToVariant(Style Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // Written through the static StyleFactory, matching the StyleFactory.LoadStyle
                // call in VariantToStyle and in the faStyle case of VarToObject.
                StyleFactory.SaveStyle(mStream, Value);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换样式Varient为样式实例
        /// </summary>
        /// <param name="Value">样式Varient</param>
        /// <returns>样式实例</returns>
        public Style VariantToStyle(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                // The static factory builds and returns the Style, so no instance is constructed
                // here.
                Style vStyle = StyleFactory.LoadStyle(mStream);
                mStream.Dispose();
                return vStyle;
            }
        }

        /// <summary>
        /// 转换属性表目录Varient为属性表目录实例
        /// </summary>
        /// <param name="Value">属性表目录Varient</param>
        /// <returns>属性表目录实例</returns>
        public AdvanceTableCatalogs VariantToAdvCatas(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // The catalog collection fills a new instance from the bytes produced by
                // AdvCatasToVariant.
                AdvanceTableCatalogs vCatas = new AdvanceTableCatalogs();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vCatas.LoadFromStream(mStream);
                mStream.Dispose();
                return vCatas;
            }
        }

        /// <summary>
        /// 转换属性表目录实例为属性表目录Varient
        /// </summary>
        /// <param name="Value">属性表目录实例</param>
        /// <returns>属性表目录Varient</returns>
        public byte[] AdvCatasToVariant(AdvanceTableCatalogs Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The catalog collection writes its own format for VariantToAdvCatas to read.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换数据库连接Varient为数据库连接实例
        /// </summary>
        /// <param name="Value">数据库连接Varient</param>
        /// <returns>数据库连接实例</returns>
        public DBKey VariantToDBKey(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A fresh DBKey reads the layout in DBKey.LoadFromStream: header fields, the
                // custom property block, then the connection fields. The bytes must come from
                // DBKeyToVariant or DBKey.SaveToStream.
                DBKey vKey = new DBKey();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vKey.LoadFromStream(mStream);
                mStream.Dispose();
                return vKey;
            }
        }

        /// <summary>
        /// 转换数据库连接实例为数据库连接Varient
        /// </summary>
        /// <param name="Value">数据库连接实例</param>
        /// <returns>数据库连接Varient</returns>
        public byte[] DBKeyToVariant(DBKey Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // DBKey.SaveToStream writes the entirety flag, ObjectID, MetaClassName, custom
                // properties and every connection field, Password included, into the result.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换统计页面对象Varient为统计页面对象实例
        /// </summary>
        /// <param name="Value">统计页面对象Varient</param>
        /// <returns>统计页面对象实例</returns>
        public IssuePages VariantToPages(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new page collection reads itself from bytes made by PagesToVariant.
                IssuePages vPage = new IssuePages();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vPage.LoadFromStream(mStream);
                mStream.Dispose();
                return vPage;
            }
        }

        /// <summary>
        /// 转换统计页面对象实例为统计页面对象Varient
        /// </summary>
        /// <param name="Value">统计页面对象实例</param>
        /// <returns>统计页面对象Varient</returns>
        public byte[] PagesToVariant(IssuePages Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The page collection writes itself; VariantToPages reads it back.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换Varient类型为图形查询类型
        /// </summary>
        /// <param name="Value">Varient类型</param>
        /// <returns>图形查询类型</returns>
        public FunQueries VariantToFunQueries(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new query collection fills itself from bytes produced by FunQueriesToVariant.
                FunQueries vQueries = new FunQueries();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vQueries.LoadFromStream(mStream);
                mStream.Dispose();
                return vQueries;
            }
        }

        /// <summary>
        /// 转换图形查询类型为Varient类型
        /// </summary>
        /// <param name="Value">图形查询类型</param>
        /// <returns>Varient类型</returns>
        public byte[] FunQueriesToVariant(FunQueries Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The query collection writes its own format for VariantToFunQueries.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换Varient类型为查询参数类型
        /// </summary>
        /// <param name="Value">Varient类型</param>
        /// <returns>查询参数类型</returns>
        public FunQueryParams VariantToQueryParams(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new parameter collection reads the bytes produced by QueryParamsToVariant.
                FunQueryParams vParams = new FunQueryParams();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vParams.LoadFromStream(mStream);
                mStream.Dispose();
                return vParams;
            }
        }

        /// <summary>
        /// 转换查询参数类型为Varient
        /// </summary>
        /// <param name="Value">查询参数类型</param>
        /// <returns>Varient</returns>
        public byte[] QueryParamsToVariant(FunQueryParams Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The parameter collection writes itself; VariantToQueryParams is the matching
                // reader.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换Varient类型为统计页面元素类型
        /// </summary>
        /// <param name="Value">Varient类型</param>
        /// <returns>统计页面元素类型</returns>
        public IssueElements VariantToPageElems(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new element collection fills itself from bytes made by PageElemsToVariant.
                IssueElements vElems = new IssueElements();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vElems.LoadFromStream(mStream);
                mStream.Dispose();
                return vElems;
            }
        }

        /// <summary>
        /// 转换统计页面元素类型为Varient
        /// </summary>
        /// <param name="Value">统计页面元素类型</param>
        /// <returns>Varient</returns>
        public byte[] PageElemsToVariant(IssueElements Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The element collection writes itself; VariantToPageElems reads it back.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换Varient类型为存储过程的参数集合
        /// </summary>
        /// <param name="Value">Varient类型</param>
        /// <returns>存储过程的参数集合</returns>
        public SPParas VariantToSProcParams(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new SPParas reads the bytes produced by SProcParamsToVariant.
                SPParas vParas = new SPParas();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vParas.LoadFromStream(mStream);
                mStream.Dispose();
                return vParas;
            }
        }

        /// <summary>
        /// 转换存储过程的参数集合为Varient类型
        /// </summary>
        /// <param name="Value">存储过程的参数集合</param>
        /// <returns>Varient类型</returns>
        public byte[] SProcParamsToVariant(SPParas Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The parameter set writes itself for VariantToSProcParams to read.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换Varient类型为超级链接类型
        /// </summary>
        /// <param name="Value">Varient类型</param>
        /// <returns>超级链接类型</returns>
        public HelpHyperLink VariantToHyperLink(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new link reads itself from bytes made by HyperLinkToVariant.
                HelpHyperLink vLink = new HelpHyperLink();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vLink.LoadFromStream(mStream);
                mStream.Dispose();
                return vLink;
            }
        }

        /// <summary>
        /// 转换超级链接类型为Varient
        /// </summary>
        /// <param name="Value">超级链接类型</param>
        /// <returns>Varient</returns>
        public byte[] HyperLinkToVariant(HelpHyperLink Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The link writes itself; VariantToHyperLink is the matching reader.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换Varient类型为帮助系统节点集合类型
        /// </summary>
        /// <param name="Value">Varient类型</param>
        /// <returns>帮助系统节点集合类型</returns>
        public HelpTreeNodes VariantToHelpNodes(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // A new node collection fills itself from bytes produced by HelpNodesToVariant.
                HelpTreeNodes vNodes = new HelpTreeNodes();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vNodes.LoadFromStream(mStream);
                mStream.Dispose();
                return vNodes;
            }
        }

        /// <summary>
        /// 转换帮助系统节点集合类型为Varient
        /// </summary>
        /// <param name="Value">帮助系统节点集合类型</param>
        /// <returns>Varient</returns>
        public byte[] HelpNodesToVariant(HelpTreeNodes Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // The node collection writes itself for VariantToHelpNodes.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }

        /// <summary>
        /// 转换Varient类型为自定义字段集
        /// </summary>
        /// <param name="Value">Varient类型</param>
        /// <returns>自定义字段集</returns>
        public SJJFieldDefs VariantToFieldDefs(byte[] Value)
        {
            if (!IsValidVariantData(Value))
            {
                return null;
            }
            else
            {
                // The collection is new and empty, so LoadFromStream's append-after-existing
                // behaviour yields exactly the stored elements. It reads the name, the count, and
                // then that many SJJFieldDef records.
                SJJFieldDefs vFieldDefs = new SJJFieldDefs();
                MemoryStream mStream = new MemoryStream(Value);
                mStream.Seek(0, SeekOrigin.Begin);
                vFieldDefs.LoadFromStream(mStream);
                mStream.Dispose();
                return vFieldDefs;
            }
        }

        /// <summary>
        /// 转换自定义字段集为Varient
        /// </summary>
        /// <param name="Value">自定义字段集</param>
        /// <returns>Varient</returns>
        public byte[] FieldDefsToVariant(SJJFieldDefs Value)
        {
            if (Value == null)
            {
                return null;
            }
            else
            {
                MemoryStream mStream = new MemoryStream();
                // SJJFieldDefs.SaveToStream writes the name, the count and each element in turn.
                // An empty collection gives just the name and a count of 0, which
                // VariantToFieldDefs reads back as an empty collection.
                Value.SaveToStream(mStream);
                byte[] vValue = mStream.GetBuffer();
                mStream.Dispose();
                return vValue;
            }
        }
    }
    #endregion

    #endregion
}
