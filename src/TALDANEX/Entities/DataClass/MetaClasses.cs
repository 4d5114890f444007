/*
 * Holds schema metadata. A MetaClass names a class of objects and owns a ClassDefs list of
 * attribute definitions; GeneralClass adds the table and data source it is stored in, and
 * SimpleClass records which kind of byte payload its objects hold. Each list type wraps a List
 * with append-only Add and access by position, and ClassDefs and MetaClasses add a lookup by name
 * that returns the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TALDANEX.Entities.DataClass
{
    /// <summary>
    /// 数据源：数据库服务名、用户名、口令
    /// </summary>
    [Serializable]
    public class DBSource
    {
        public string ObjectID;
        public string dBSource;
        public string UserName;
        public string UserPWD;
    }

    /// <summary>
    /// Append-only list of data sources; an index outside 0 to Count - 1 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    [Serializable]
    public class DBSources
    {
        private List<DBSource> m_Items = new List<DBSource>();

        public void Add(DBSource Value)
        {
            m_Items.Add(Value);
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public DBSource this[int Index]
        {
            get { return m_Items[Index]; }
        }
    }

    /// <summary>
    /// 属性定义：属性名（AttrName）对应表中的列（ColumnName）
    /// </summary>
    [Serializable]
    public class ClassDef
    {
        public string AttrName;
        public string ColumnName;
        public string ColumnTitle;
        public AttrTypeEnum AttrType;
        public RefClassTypeEnum RefClassType;
        public MetaClass RefClass;
        public object classRelation;
        public bool IsCustom;
        public bool IsVisible;
        public bool IsDefaultDisplay;
    }

    /// <summary>
    /// 属性定义的列表，按序号或属性名（不区分大小写，找不到为 null）取
    /// </summary>
    [Serializable]
    public class ClassDefs
    {
        private List<ClassDef> m_Items = new List<ClassDef>();

        public void Add(ClassDef Value)
        {
            m_Items.Add(Value);
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public ClassDef this[int Index]
        {
            get { return m_Items[Index]; }
        }

        public ClassDef this[string AttrName]
        {
            get
            {
                // Find returns the first match, so with duplicate attribute names the earlier
                // definition wins; the match ignores case, using the invariant culture.
                return m_Items.Find(delegate(ClassDef item)
                {
                    return string.Compare(item.AttrName, AttrName, true, CultureInfo.InvariantCulture) == 0;
                });
            }
        }
    }

    /// <summary>
    /// 元类：描述一类对象（表）及其属性
    /// </summary>
    [Serializable]
    public class MetaClass
    {
        public string ObjectID;
        public string MetaClassName;
        public ClassTypeEnum ClassType;
        /// <summary>
        /// Initialised here, so a new MetaClass has an empty, non-null list of definitions.
        /// </summary>
        public ClassDefs classDefs = new ClassDefs();

        /// <summary>
        /// 可见属性的属性名
        /// </summary>
        public string[] GetVisbleAttrbute()
        {
            // Keeps the order of the definitions and skips those with IsVisible false.
            List<string> names = new List<string>();
            for (int i = 0; i < classDefs.Count; i++)
            {
                if (classDefs[i].IsVisible)
                    names.Add(classDefs[i].AttrName);
            }
            return names.ToArray();
        }
    }

    /// <summary>
    /// 一般类：存于数据源 dBSource 的表 TableName 中
    /// </summary>
    [Serializable]
    public class GeneralClass : MetaClass
    {
        public string TableName;
        public DBSource dBSource;
    }

    /// <summary>
    /// 简单类：其对象以字节存于引用它的属性中
    /// </summary>
    [Serializable]
    public class SimpleClass : MetaClass
    {
        public SimpleTypeEnum SimpleClassType;
    }

    /// <summary>
    /// 元类的列表，按序号或元类名（找不到为 null）取
    /// </summary>
    [Serializable]
    public class MetaClasses
    {
        private List<MetaClass> m_Items = new List<MetaClass>();

        public void Add(MetaClass Value)
        {
            m_Items.Add(Value);
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public MetaClass this[int Index]
        {
            get { return m_Items[Index]; }
        }

        public MetaClass this[string MetaClassName]
        {
            // Unlike ClassDefs, this lookup uses ==, so it is ordinal and case-sensitive: "Road"
            // does not find "road".
            get { return m_Items.Find(delegate(MetaClass item) { return item.MetaClassName == MetaClassName; }); }
        }
    }
}
