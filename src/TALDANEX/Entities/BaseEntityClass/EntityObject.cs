/*
 * Defines the abstract entity hierarchy. Every entity can save itself to a stream, load itself
 * back and report its type. GeneralObject adds attribute access by name, backed by a
 * CustomProperties bag it creates in its constructor, and CollectionObject adds storage of
 * GeneralObject elements by index or name. The enums give the numeric codes these types use for
 * the entirety kind, the object type and the value-exchange mode.
 */
using System;
using System.IO;

namespace TALDANEX.Entities.BaseEntityClass
{
    /// <summary>
    /// 实体的整体类型。数值与数据库中的编码一致（面=0，点=1，线=2）
    /// </summary>
    public enum EntiretyTypeEnum
    {
        etArea = 0,
        etPoint = 1,
        etPolyLine = 2
    }

    /// <summary>
    /// 实体对象的类型。IMAGE、Tin、Vector 是矢量/影像层的对象类型
    /// </summary>
    public enum ObjectTypeEnum
    {
        otUnknown = 0,
        /// <summary>
        /// Both aliases share the value 0 with otUnknown, so the three names cannot be told apart
        /// at run time.
        /// </summary>
        otUnknow = otUnknown,
        UNKNOWN = otUnknown,
        /// <summary>
        /// Members from here on take consecutive implicit values starting at 1 (Vector is 22), so
        /// inserting or reordering a member shifts every later value.
        /// </summary>
        otCollection,
        otMapElementCollection,
        otToolTip,
        otMap,
        otRasterSheet,
        otGeneralObject,
        otObjectWithKey,
        DBKey,
        Fielddef,
        OBJCET_BASE,
        COLLECTION_BASE,
        ORDINARY,
        ENTIRETY,
        DBObject,
        DBObjectSet,
        soElement1,
        soElement2,
        tpObjList,
        tpObjAttr,
        IMAGE,
        Tin,
        Vector
    }

    /// <summary>
    /// GetValues/SetValues 的取值方式
    /// </summary>
    public enum GetValuesModeEnum
    {
        /// <summary>
        /// Implicit values 0 to 4, in declaration order.
        /// </summary>
        GetAllAttr,
        OLE,
        SelfDefine,
        Standard,
        Variant
    }

    /// <summary>
    /// 所有实体的基类：能保存到流并从流中读回
    /// </summary>
    [Serializable]
    public abstract class EntityObject
    {
        public abstract void SaveToStream(Stream AStream);
        public abstract void LoadFromStream(Stream AStream);
        public abstract string MetaClassName { get; set; }
        public abstract string GetTypeName();
        public abstract ObjectTypeEnum ObjectType { get; }
    }

    /// <summary>
    /// 一般对象：有对象ID，按属性名读写字段，未知的属性名存入自定义属性
    /// </summary>
    [Serializable]
    public abstract class GeneralObject : EntityObject
    {
        protected CustomProperties m_Properties;

        public GeneralObject()
        {
            // Created here, so every GeneralObject starts with an empty, non-null bag; the
            // CustomProperties getter hands out this same instance, so a caller's changes act on
            // the object directly.
            m_Properties = new CustomProperties();
        }

        public CustomProperties CustomProperties
        {
            get { return m_Properties; }
        }

        public abstract EntiretyTypeEnum IsEntirety { get; set; }
        public abstract string ObjectID { get; set; }
        public abstract void SetAttrByName(string AttrName, object AttrValue);
        public abstract object GetAttrByName(string AttrName);
        public abstract void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values);
        public abstract void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values);
    }

    /// <summary>
    /// 对象集合，按序号或名字（字符串）取元素
    /// </summary>
    [Serializable]
    public abstract class CollectionObject : EntityObject
    {
        public abstract void Append(GeneralObject Value);
        public abstract void Clear();
        public abstract int Count { get; }
        public abstract void Delete(object Index);
        public abstract void Insert(object Index, GeneralObject Value);
        public abstract bool IsValidElement(GeneralObject Value);
        public abstract GeneralObject this[object Index] { get; }
    }
}
