/*
 * Holds list containers for several kinds of configuration element. Each container wraps a private
 * List and provides the CollectionObject operations: append, insert, delete, count, and lookup by
 * a numeric position or by an element's ObjectID string. Every lookup and removal goes through the
 * class's own GetIntIndex, which turns the index object into a list position before the List is
 * touched. A list is stored as its meta class name, then an element count, then each element
 * writing itself to the same stream in list order; loading reads that header and appends newly
 * built elements one at a time. ExteriorLink is a single object rather than a list: it keeps named
 * attributes and an optional IssuePages written behind a presence flag.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;

namespace TALDANEX.Entities.GeoIssueEntity
{

    /// <summary>
    /// 高级显示分表控制配置列表
    /// </summary>
    [Serializable]
    public class AdvanceTableCatalogs : CollectionObject
    {
        /// <summary>
        /// Backing store. The positions returned by GetIntIndex and read by the indexer, Delete and
        /// Insert are positions in this list.
        /// </summary>
        private List<AdvanceTableCatalog> m_AdvCatas = new List<AdvanceTableCatalog>();

        /// <summary>
        /// Turns an index object into a list position. Integer kinds are converted with no range
        /// check, so a bad position only fails later, when the List rejects it. A string is
        /// searched for among the element ObjectIDs.
        /// </summary>
        public int GetIntIndex(Object Index)
        {
            int i, l;
            // Only these six integer types count as positions. SByte, UInt64 and every non-integer
            // type go to the exception below, and a null Index fails at the GetType call itself.
            if (Index.GetType() == typeof(System.Int16) ||
                   Index.GetType() == typeof(System.Int32) || Index.GetType() == typeof(System.Int64) ||
                   Index.GetType() == typeof(System.Byte) || Index.GetType() == typeof(System.UInt16) ||
                   Index.GetType() == typeof(System.UInt32))
            {
                // Convert.ToInt32 throws OverflowException for an Int64 or UInt32 above
                // Int32.MaxValue, for example a UInt32 of 3000000000. Negative values pass through
                // unchanged.
                l = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(System.String))
            {
                i = this.Count;
                String sValue = (String)Index;
                // Stays -1 when no ObjectID matches, and that -1 reaches the List unchanged, where
                // it is rejected as out of range.
                l = -1;
                for (Int32 j = 0; j < i; j++)
                {
                    // The comparison is case-sensitive and the scan does not stop at a hit, so
                    // with duplicate IDs the later position wins. For IDs "A", "B", "A", the
                    // string "A" resolves to 2.
                    if (String.Compare(sValue, this[j].ObjectID) == 0)
                        l = j;
                }
            }
            else
                throw (new Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0"));
            return l;
        }

        /// <summary>
        /// Adds at the end only if IsValidElement agrees. The value is cast with as, so anything
        /// that is not an AdvanceTableCatalog is stored as a null entry.
        /// </summary>
        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                m_AdvCatas.Add(Value as AdvanceTableCatalog);
            }
        }

        public override string GetTypeName()
        {
            return null;
        }

        /// <summary>
        /// Deleting by an ObjectID that matches nothing passes -1 to RemoveAt, which throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override void Delete(Object Index)
        {
            m_AdvCatas.RemoveAt(GetIntIndex(Index));
        }

        /// <summary>
        /// The resolved position may equal Count, which inserts at the end. A larger position, or
        /// -1 from an unmatched ObjectID, makes List.Insert throw.
        /// </summary>
        public override void Insert(Object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value as AdvanceTableCatalog))
            {
                m_AdvCatas.Insert(GetIntIndex(Index), Value as AdvanceTableCatalog);
            }
        }

        /// <summary>
        /// Accepts every value, null included, so Append and Insert never filter anything.
        /// </summary>
        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        public override void Clear()
        {
            m_AdvCatas.Clear();
        }

        /// <summary>
        /// The write order is the meta class name, the element count, then each element writing
        /// itself to the same stream in list order. LoadFromStream expects exactly this layout.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            Int32 i;
            BinaryWriter sw = new AnsiEncodingWriter(AStream);
            i = m_AdvCatas.Count;
            sw.Write(m_MetaClassName);
            sw.Write(i);
            // Elements are read back through the integer indexer and cast to EntityObject before
            // each one serializes itself.
            for (Int32 j = 0; j < i; j++)
            {
                (this[j] as EntityObject).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// Reads the meta class name and count, then builds that many elements, each consuming its
        /// own part of the stream. They are appended after anything the list already holds, so call
        /// Clear first for a fresh load.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            Int32 i;

            BinaryReader sr = new AnsiEncodingReader(AStream);
            m_MetaClassName = sr.ReadString();
            i = sr.ReadInt32();
            for (Int32 j = 0; j < i; j++)
            {
                AdvanceTableCatalog AdvCata = new AdvanceTableCatalog();
                AdvCata.LoadFromStream(AStream);
                this.Append(AdvCata);
                AdvCata = null;
            }
        }

        public override Int32 Count
        {
            get
            {
                return m_AdvCatas.Count;
            }
        }

        /// <summary>
        /// Written first in the stream header and restored first on load.
        /// </summary>
        private String m_MetaClassName;
        public override String MetaClassName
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
        /// A read-only indexer. An unknown ObjectID gives position -1 from GetIntIndex, so the List
        /// throws instead of returning null.
        /// </summary>
        public override GeneralObject this[Object Index]
        {
            get
            {
                return m_AdvCatas[GetIntIndex(Index)];
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.tpObjList; }
        }
    }


    /// <summary>
    /// 特征值统计配置列表
    /// </summary>
    [Serializable]
    public class SpecialtyStats : CollectionObject
    {
        private String m_MetaClassName;
        /// <summary>
        /// Typed as GeneralObject, but Append and Insert store each value cast to SpecialtyStat, so
        /// values of other types become null entries.
        /// </summary>
        private List<GeneralObject> m_SpecialtyStats;

        public SpecialtyStats()
        {
            m_SpecialtyStats = new List<GeneralObject>();
        }

        /// <summary>
        /// Same header layout as the other lists: meta class name, count, then each SpecialtyStat
        /// writing its own bytes in order.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            BinaryWriter sw = new AnsiEncodingWriter(AStream);
            Int32 i = m_SpecialtyStats.Count;
            sw.Write(m_MetaClassName);
            sw.Write(i);
            for (Int32 j = 0; j < i; j++)
            {
                (this[j] as SpecialtyStat).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// Reads the header with TALDANEXEncodingReader's ANSI string and Int32 reads, then loads
        /// count elements and appends each after the current contents.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            TALDANEXEncodingReader sr = new TALDANEXEncodingReader(AStream);
            this.m_MetaClassName = sr.ReadAnsiString();
            int i = sr.ReadInt32();
            for (Int32 j = 0; j < i; j++)
            {
                SpecialtyStat loSpecialtyStat = new SpecialtyStat();
                loSpecialtyStat.LoadFromStream(AStream);
                this.Append(loSpecialtyStat);
            }
        }

        /// <summary>
        /// Narrower than the six-type version used by some other lists here. Only Int32 counts as a
        /// position, so a Byte or Int64 index throws.
        /// </summary>
        private Int32 GetIntIndex(Object Index)
        {
            Int32 i, l;
            if (Index.GetType() == typeof(System.Int32))
            {
                l = (Int32)Index;
            }
            else if (Index.GetType() == typeof(System.String))
            {
                i = this.Count;
                String sValue = (String)Index;
                l = -1;
                for (Int32 j = 0; j < i; j++)
                {
                    // The scan keeps going after a hit, so the last element with a given ObjectID
                    // is the one chosen.
                    if (String.Compare(sValue, (this[j] as SpecialtyStat).ObjectID) == 0)
                        l = j;
                }
                // An unmatched ObjectID stops here with an exception, so Delete, Insert and the
                // indexer never receive -1 from a string index.
                if (l < 0)
                    throw (new Exception(String.Format("索引下的对象不存在", "Index")));
            }
            else
                throw (new Exception(String.Format("错误索引类型", "Index")));
            return l;
        }

        public override void Append(GeneralObject Value)
        {
            // IsValidElement accepts everything, so this adds every value, with non-SpecialtyStat
            // values stored as null.
            if (this.IsValidElement(Value))
            {
                m_SpecialtyStats.Add(Value as SpecialtyStat);
            }
        }
        public override void Clear()
        {
            m_SpecialtyStats.Clear();
        }
        public override Int32 Count
        {
            get
            {
                return m_SpecialtyStats.Count;
            }
        }
        public override void Delete(Object Index)
        {
            m_SpecialtyStats.RemoveAt(GetIntIndex(Index));
        }
        public override void Insert(Object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                // With an Int32 index, the position goes straight to List.Insert. 0 puts the value
                // first, and Count puts it last.
                m_SpecialtyStats.Insert(GetIntIndex(Index), Value as SpecialtyStat);
            }
        }
        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        public override String MetaClassName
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
        /// Returns the element cast to SpecialtyStat. A wrong-typed index or an unknown ObjectID
        /// throws inside GetIntIndex.
        /// </summary>
        public override GeneralObject this[Object Index]
        {
            get
            {
                return m_SpecialtyStats[this.GetIntIndex(Index)] as SpecialtyStat;
            }
        }
        public override String GetTypeName()
        {
            return null;
        }
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.tpObjList; }
        }
    }


    /// <summary>
    /// 用于SPVIEW部分对象的封装。
    /// </summary>
    [Serializable]
    public class SPDSS : CollectionObject
    {
        /// <summary>
        /// Backing list of SQLDS elements, in the order they are appended, inserted or loaded.
        /// </summary>
        private List<SQLDS> m_SQLDSS = new List<SQLDS>();

        /// <summary>
        /// Accepts the same six integer types as AdvanceTableCatalogs. An unmatched string yields
        /// -1 rather than throwing, and the List rejects that position on use.
        /// </summary>
        public int GetIntIndex(Object Index)
        {
            Int32 i, l;
            if (Index.GetType() == typeof(System.Int16) || Index.GetType() == typeof(System.Int32) ||
                  Index.GetType() == typeof(System.Int64) || Index.GetType() == typeof(System.Byte) ||
                  Index.GetType() == typeof(System.UInt16) || Index.GetType() == typeof(System.UInt32))
            {
                l = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(System.String))
            {
                i = this.Count;
                String sValue = (String)Index;
                l = -1;
                for (Int32 j = 0; j < i; j++)
                {
                    // On duplicate ObjectIDs the last matching position is kept, because the loop
                    // never breaks.
                    if (String.Compare(sValue, this[j].ObjectID) == 0)
                        l = j;
                }
            }
            else
                throw (new Exception("错误索引类型"));
            return l;
        }

        /// <summary>
        /// The value is cast to SQLDS before validation and storage, so a value of another type is
        /// added as null.
        /// </summary>
        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value as SQLDS))
            {
                m_SQLDSS.Add(Value as SQLDS);
            }
        }

        public override void Clear()
        {
            m_SQLDSS.Clear();
        }

        public override int Count
        {
            get
            {
                return m_SQLDSS.Count;
            }
        }

        public override void Delete(Object Index)
        {
            // A string index with no match reaches RemoveAt as -1 and throws there.
            m_SQLDSS.RemoveAt(GetIntIndex(Index));
        }
        public override void Insert(Object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value as SQLDS))
            {
                m_SQLDSS.Insert(GetIntIndex(Index), Value as SQLDS);
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }
        
        private String m_MetaClassName;
        public override String MetaClassName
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
        public override GeneralObject this[Object Index]
        {
            get
            {
                return m_SQLDSS[GetIntIndex(Index)];
            }
        }

        public override String GetTypeName()
        {
            return null;
        }
        /// <summary>
        /// Reads both header fields through TALDANEXEncodingReader, matching the
        /// TALDANEXEncodingWriter calls in SaveToStream below.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            Int32 i;

            TALDANEXEncodingReader sr = new TALDANEXEncodingReader(AStream);
            m_MetaClassName = sr.ReadAnsiString();
            i = sr.ReadInt32();
            for (Int32 j = 0; j < i; j++)
            {
                SQLDS sds = new SQLDS();
                sds.LoadFromStream(AStream);
                // Each loaded SQLDS goes through Append and is placed after any items already
                // present.
                this.Append(sds);
                sds = null;
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.tpObjAttr; }
        }

        /// <summary>
        /// Writes the meta class name with WriteAnsiString and the count as Int32, the same pair
        /// LoadFromStream reads back, then each SQLDS in list order.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            Int32 i;
            TALDANEXEncodingWriter sw = new TALDANEXEncodingWriter(AStream);
            i = m_SQLDSS.Count;
            sw.WriteAnsiString(m_MetaClassName);
            sw.Write(i);
            for (Int32 j = 0; j < i; j++)
            {
                (this[j] as SQLDS).SaveToStream(AStream);
            }
        }
    }



    /// <summary>
    /// 帮助快速链接列表。
    /// </summary>
    [Serializable]
    public class HelpHyperLinks : CollectionObject
    {
        /// <summary>
        /// Serialized at the head of the stream ahead of the element count.
        /// </summary>
        private String m_MetaClassName;
        private List<GeneralObject> m_HelpHyperLinks;
        /// <summary>
        /// Allocates the backing list. It starts null because the field has no initializer, and
        /// every other member relies on it existing.
        /// </summary>
        public HelpHyperLinks()
        {
            if (m_HelpHyperLinks == null)
            {
                m_HelpHyperLinks = new List<GeneralObject>();
            }
        }
        /// <summary>
        /// The header count comes from the Count property and the loop bound from the list
        /// directly. Both read the same list, so the written count always matches the number of
        /// elements that follow.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            BinaryWriter sw = new AnsiEncodingWriter(AStream);
            Int32 i;
            i = this.m_HelpHyperLinks.Count;
            sw.Write(this.m_MetaClassName);
            sw.Write(this.Count);
            for (Int32 j = 0; j < i; j++)
            {
                (this[j] as HelpHyperLink).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// Reads the meta class name with BinaryReader.ReadString and the count with ReadInt32,
        /// then loads and appends each HelpHyperLink in stream order.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            Int32 i;

            BinaryReader sr = new AnsiEncodingReader(AStream);

            this.m_MetaClassName = sr.ReadString();
            i = sr.ReadInt32();
            for (Int32 j = 0; j < i; j++)
            {
                HelpHyperLink helpHyperLink = new HelpHyperLink();
                helpHyperLink.LoadFromStream(AStream);
                this.Append(helpHyperLink);
                helpHyperLink = null;
            }
        }

        /// <summary>
        /// Only Int32 or string is accepted. A string that matches no ObjectID throws here instead
        /// of returning -1.
        /// </summary>
        private Int32 GetIntIndex(Object Index)
        {
            Int32 i, l;
            if (Index.GetType() == typeof(System.Int32))
            {
                l = (Int32)Index;
            }
            else if (Index.GetType() == typeof(System.String))
            {
                i = this.Count;
                String sValue = (String)Index;
                l = -1;
                for (Int32 j = 0; j < i; j++)
                {
                    // The loop runs to the end, so the last HelpHyperLink with a matching ObjectID
                    // is the one selected.
                    if (String.Compare(sValue, (this[j] as HelpHyperLink).ObjectID) == 0)
                        l = j;
                }
                if (l < 0)
                    throw (new Exception(String.Format("索引下的对象不存在", "Index")));
            }
            else
                throw (new Exception(String.Format("错误索引类型", "Index")));
            return l;
        }

        public override void Append(GeneralObject Value)
        {
            // The cast to HelpHyperLink happens before both the validity check and the Add, so a
            // value of another type is stored as null.
            if (this.IsValidElement(Value as HelpHyperLink))
            {
                m_HelpHyperLinks.Add(Value as HelpHyperLink);
            }
        }

        public override void Clear()
        {
            m_HelpHyperLinks.Clear();
        }

        public override int Count
        {
            get
            {
                return m_HelpHyperLinks.Count;
            }
        }

        public override void Delete(Object Index)
        {
            m_HelpHyperLinks.RemoveAt(GetIntIndex(Index));
        }
        
        public override void Insert(Object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value as HelpHyperLink))
            {
                m_HelpHyperLinks.Insert(GetIntIndex(Index), Value as HelpHyperLink);
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        public override String MetaClassName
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
        
        public override GeneralObject this[Object Index]
        {
            get
            {
                // Throws through GetIntIndex for an unknown ObjectID. An out-of-range Int32 throws
                // from the List.
                return m_HelpHyperLinks[this.GetIntIndex(Index)] as HelpHyperLink;
            }
        }

        public override String GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.tpObjList; }
        }
    }


    /// <summary>
    /// 功能查询参数配置列表
    /// </summary>
    [Serializable]
    public class FunQueryParams : CollectionObject
    {
        /// <summary>
        /// Backing list of FunQueryParam elements.
        /// </summary>
        private List<FunQueryParam> m_List = new List<FunQueryParam>();

        /// <summary>
        /// Same six accepted integer types as AdvanceTableCatalogs and SPDSS. An unknown string
        /// gives -1, which the List then rejects.
        /// </summary>
        public int GetIntIndex(Object Index)
        {
            Int32 i, l;
            if (Index.GetType() == typeof(System.Int16) || Index.GetType() == typeof(System.Int32) ||
                  Index.GetType() == typeof(System.Int64) || Index.GetType() == typeof(System.Byte) ||
                  Index.GetType() == typeof(System.UInt16) || Index.GetType() == typeof(System.UInt32))
            {
                l = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(System.String))
            {
                i = Count;
                String sValue = (String)Index;
                l = -1;
                for (Int32 j = 0; j < i; j++)
                {
                    // With duplicate ObjectIDs, the later element's position is returned.
                    if (String.Compare(sValue, this[j].ObjectID) == 0)
                        l = j;
                }
            }
            else
                throw (new Exception("错误索引类型"));
            return l;
        }
        public override void Append(GeneralObject Value)
        {
            if (IsValidElement(Value as FunQueryParam))
            {
                m_List.Add(Value as FunQueryParam);
            }
        }
        public override void Clear()
        {
            m_List.Clear();
        }
        public override void Delete(Object Index)
        {
            m_List.RemoveAt(GetIntIndex(Index));
        }
        public override int Count
        {
            get
            {
                return m_List.Count;
            }
        }
        public override GeneralObject this[Object Index]
        {
            get
            {
                // An Int32 index is used as is, so this[Count] throws ArgumentOutOfRangeException
                // from the List.
                return m_List[GetIntIndex(Index)];
            }
        }

        private String m_MetaClassName;
        public override String MetaClassName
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
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.tpObjList; }
        }
        public override void Insert(Object Index, GeneralObject Value)
        {
            if (IsValidElement(Value as FunQueryParam))
            {
                m_List.Insert(GetIntIndex(Index), Value as FunQueryParam);
            }
        }
        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        /// <summary>
        /// The Stream parameter is named Value here. It receives the meta class name, the count,
        /// then each element's own serialization in order.
        /// </summary>
        public override void SaveToStream(Stream Value)
        {
            Int32 i;
            BinaryWriter sw = new AnsiEncodingWriter(Value);
            i = m_List.Count;
            sw.Write(m_MetaClassName);
            sw.Write(i);
            for (Int32 j = 0; j < i; j++)
            {
                (this[j] as EntityObject).SaveToStream(Value);
            }
        }
        /// <summary>
        /// Sets the meta class name through the property rather than the field. The effect is the
        /// same, because the setter only assigns.
        /// </summary>
        public override void LoadFromStream(Stream Value)
        {
            BinaryReader sr = new AnsiEncodingReader(Value);
            MetaClassName = sr.ReadString();
            Int32 i = sr.ReadInt32();
            for (Int32 j = 0; j < i; j++)
            {
                FunQueryParam loFunQueryParam = new FunQueryParam();
                loFunQueryParam.LoadFromStream(Value);
                Append(loFunQueryParam);
                loFunQueryParam = null;
            }
        }
        public override String GetTypeName()
        {
            return null;
        }
    }

    /// <summary>
    /// 外部链接
    /// </summary>
    [Serializable]
    public class ExteriorLink : GeneralObject      
    {
        /// <summary>
        /// Identifier returned for the OBJECTID attribute and matched by the ObjectID lookups in
        /// the list classes.
        /// </summary>
        private String m_ObjectID;
        private String m_MetaClassName;
        /// <summary>
        /// Serialized as an Int32, first in the stream.
        /// </summary>
        private EntiretyTypeEnum m_IsEntirety;
        private Int32 m_FunctionID;
        /// <summary>
        /// Optional page set. Null is saved as a flag alone, with no page data after it.
        /// </summary>
        private IssuePages m_IssuePages;

        /// <summary>
        /// Attribute names match case-insensitively because of the upper-casing, so "functionId"
        /// returns the stored FunctionID boxed. A name outside the seven cases falls through to the
        /// m_Properties store. A null AttrName throws at ToUpper.
        /// </summary>
        public override Object GetAttrByName(string AttrName)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    {
                        return this.ObjectType;
                    }
                case "OBJECTID":
                    {
                        return m_ObjectID;
                    }
                case "ISENTIRETY":
                    {
                        return m_IsEntirety;
                    }
                case "METACLASSNAME":
                    {
                        return m_MetaClassName;
                    }
                case "CUSTOMPROPERTIES":
                    {
                        return base.CustomProperties;
                    }
                case "FUNCTIONID":
                    {
                        return m_FunctionID;
                    }
                case "INITPAGES":
                    {
                        // Returns the pages converted by m_Icf, not the IssuePages object itself.
                        // SetAttrByName does the reverse from a byte array.
                        return m_Icf.PagesToVariant(m_IssuePages);
                    }
                default:
                    {
                        return m_Properties.GetValueByName(AttrName);
                    }
            }
        }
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

        public override String MetaClassName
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

        public override String ObjectID
        {
            get
            {
                return m_ObjectID;
            }
            set
            {
                m_ObjectID = value;
            }
        }

        /// <summary>
        /// Each case casts or unboxes AttrValue directly, so a value of the wrong type throws
        /// InvalidCastException. A boxed Int64 for FUNCTIONID is one example.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "OBJECTTYPE":
                    {
                        // ObjectType is fixed by the class, so the value passed for OBJECTTYPE is
                        // ignored.
                        break;
                    }
                case "OBJECTID":
                    {
                        m_ObjectID = (String)AttrValue;
                        break;
                    }
                case "ISENTIRETY":
                    {
                        m_IsEntirety = (EntiretyTypeEnum)AttrValue;
                        break;
                    }
                case "METACLASSNAME":
                    {
                        m_MetaClassName = (String)AttrValue;
                        break;
                    }
                case "CUSTOMPROPERTIES":
                    {
                        // Writes go to m_Properties.SetProperties, while the getter reads
                        // base.CustomProperties.
                        m_Properties.SetProperties(AttrValue);
                        break;
                    }
                case "FUNCTIONID":
                    {
                        m_FunctionID = (int)AttrValue;
                        break;
                    }
                case "INITPAGES":
                    {
                        // AttrValue must be a byte array. m_Icf rebuilds an IssuePages from it,
                        // replacing any page set already held.
                        m_IssuePages = m_Icf.VariantToPages((byte[])AttrValue);
                        break;
                    }
                default:
                    {
                        m_Properties.SetValueByName(AttrName, AttrValue);
                        break;
                    }
            }
        }

        private String[] ExteriorLinks = new String[] { "ObjectType", "ObjectID", "IsEntierty", "MetaClassName", "CustomProperties", "FunctionId", "InitPages" }; 

        public override String GetTypeName()
        {
            return null;
        }
        
        /// <summary>
        /// Reads in exactly the order SaveToStream writes: entirety as Int32, ObjectID,
        /// MetaClassName, custom properties, FunctionID, then a flag and optional pages. Changing
        /// one side without the other misaligns every later field.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            Boolean lb;
            TALDANEXEncodingReader sr = new TALDANEXEncodingReader(AStream);
            this.m_IsEntirety = (EntiretyTypeEnum)sr.ReadInt32();
            this.m_ObjectID = sr.ReadAnsiString();
            this.m_MetaClassName = sr.ReadAnsiString();
            this.m_Properties.LoadFromStream(AStream);
            this.m_FunctionID = (Int32)sr.ReadInt32();
            // A true flag means no pages were saved, so m_IssuePages stays null. A false flag
            // means an IssuePages body follows and is read next.
            lb = sr.ReadAnsiBoolean();
            if (lb)
            {
                m_IssuePages = null;
            }
            else
            {
                m_IssuePages = new IssuePages();
                m_IssuePages.LoadFromStream(AStream);
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.tpObjAttr; }
        }
        public override void SaveToStream(Stream AStream)
        {
            Boolean lb;
            TALDANEXEncodingWriter sw = new TALDANEXEncodingWriter(AStream);
            sw.Write((Int32)this.m_IsEntirety);
            sw.WriteAnsiString(this.m_ObjectID);
            sw.WriteAnsiString(this.m_MetaClassName);
            // Custom properties write their own block between MetaClassName and FunctionID, in the
            // same position the reader expects them.
            this.m_Properties.SaveToStream(AStream);
            sw.Write(this.m_FunctionID);
            // A null page set writes only the true flag. Otherwise false comes before the
            // IssuePages data, so the reader knows to load it.
            if (m_IssuePages == null)
            {
                lb = true;
                sw.WriteAnsiBoolean(lb);
            }
            else
            {
                lb = false;
                sw.WriteAnsiBoolean(lb);
                m_IssuePages.SaveToStream(AStream);
            }
        }

        public Int32 FunctionID
        {
            get
            {
                return m_FunctionID;
            }
            set
            {
                m_FunctionID = value;
            }
        }
        
        /// <summary>
        /// The same object that is saved and loaded behind the flag. Setting it to null means the
        /// next save writes only the flag.
        /// </summary>
        public IssuePages initPages
        {
            get
            {
                return m_IssuePages;
            }
            set
            {
                m_IssuePages = value;
            }
        }

        /// <summary>
        /// Converter used only by the INITPAGES get and set cases, between IssuePages and its
        /// byte-array form.
        /// </summary>
        ICF m_Icf = new ICF();

		public override void GetValues(GetValuesModeEnum aMode, ref Object[] Names, ref Object[] Values)
        {
        }
        
        public override void SetValues(GetValuesModeEnum aMode, Object[] Names, Object[] Values)
        {
        }
    }

    /// <summary>
    /// 规则查询参数样式配置
    /// </summary>
    [Serializable]
    public class SPParas : CollectionObject
    {
        /// <summary>
        /// Backing list of SPPara elements.
        /// </summary>
        private List<SPPara> m_SPParas = new List<SPPara>();

        /// <summary>
        /// Accepts the six integer types, or a string searched against ObjectIDs. The initial l = 0
        /// is overwritten on every path that returns.
        /// </summary>
        public int GetIntIndex(Object Index)
        {
            Int32 i, l;
            l = 0;
            if (Index.GetType() == typeof(System.Int16) || Index.GetType() == typeof(System.Int32) ||
                  Index.GetType() == typeof(System.Int64) || Index.GetType() == typeof(System.Byte) ||
                  Index.GetType() == typeof(System.UInt16) || Index.GetType() == typeof(System.UInt32))
            {
                l = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(System.String))
            {
                i = this.Count;
                String sValue = (String)Index;
                l = -1;
                for (Int32 j = 0; j < i; j++)
                {
                    // The last SPPara whose ObjectID matches wins, and no match leaves -1 for the
                    // List to reject.
                    if (String.Compare(sValue, this[j].ObjectID) == 0)
                        l = j;
                }
            }
            else
                throw (new Exception("错误索引类型"));
            return l;
        }

        public override void Append(GeneralObject Value)
        {
            // The value is cast to SPPara before it is checked and added, so a value of another
            // type is stored as null.
            if (this.IsValidElement(Value as SPPara))
            {
                m_SPParas.Add(Value as SPPara);
            }
        }

        public override void Clear()
        {
            m_SPParas.Clear();
        }

        public override int Count
        {
            get
            {
                return m_SPParas.Count;
            }
        }

        public override void Delete(Object Index)
        {
            m_SPParas.RemoveAt(GetIntIndex(Index));
        }

        public override void Insert(Object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value as SPPara))
            {
                m_SPParas.Insert(GetIntIndex(Index), Value as SPPara);
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        
        private String m_MetaClassName;
        public override String MetaClassName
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

        public override GeneralObject this[Object Index]
        {
            get
            {
                return m_SPParas[GetIntIndex(Index)];
            }
        }

        public override String GetTypeName()
        {
            return null;
        }

        /// <summary>
        /// Reads the meta class name and count, then loads each SPPara from the same stream and
        /// appends it after any existing items.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            BinaryReader sr = new AnsiEncodingReader(AStream);

            this.m_MetaClassName = sr.ReadString();
            Int32 i = sr.ReadInt32();
            for (Int32 j = 0; j < i; j++)
            {
                SPPara sppara = new SPPara();
                sppara.LoadFromStream(AStream);
                this.Append(sppara);
                sppara = null;
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.tpObjList; }
        }

        /// <summary>
        /// Writes the meta class name and count through AnsiEncodingWriter, then has each SPPara
        /// write itself in list order.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            Int32 i;
            BinaryWriter sw = new AnsiEncodingWriter(AStream);
            i = this.m_SPParas.Count;
            sw.Write(this.m_MetaClassName);
            sw.Write(i);
            for (Int32 j = 0; j < i; j++)
            {
                (this[j] as SPPara).SaveToStream(AStream);
            }
        }
    }
    


    /// <summary>
    /// 类仅适合一散页配置，提供最基本的功能。列表的大小；添加一页，删除一页，获取一页。
    /// </summary>
    [Serializable]
    public class IssuePages : CollectionObject
    {
        private String m_MetaClassName;
        /// <summary>
        /// Allocated by the initializer and again by the constructor. The constructor's list is the
        /// one the instance keeps.
        /// </summary>
        private List<GeneralObject> m_IssuePages = new List<GeneralObject>();

        public IssuePages()
        {
            m_IssuePages = new List<GeneralObject>();
        }

        /// <summary>
        /// Only Int32 or string is accepted. An Int32 passes through unchanged, including -1, which
        /// the indexer treats specially. A string with no matching ObjectID throws.
        /// </summary>
        public Int32 GetIntIndex(Object Index)
        {
            Int32 i, l;
            l = 0;
            if (Index.GetType() == typeof(System.Int32))
            {
                l = (Int32)Index;
            }
            else if (Index.GetType() == typeof(System.String))
            {
                i = Count;
                String sValue = (String)Index;
                l = -1;
                for (Int32 j = 0; j < i; j++)
                {
                    // The loop does not stop at a match, so a repeated ObjectID resolves to its
                    // last position.
                    if (String.Compare(sValue, (this[j] as IssuePage).ObjectID) == 0)
                        l = j;
                }
                if (l < 0)
                    throw (new Exception(String.Format(sValue, "索引下的对象不存在")));
            }
            else
                throw (new Exception("错误索引类型"));
            return l;
        }

        /// <summary>
        /// The header is the meta class name and page count, followed by each IssuePage serialized
        /// in order. ExteriorLink embeds this block after its presence flag.
        /// </summary>
        public override void SaveToStream(Stream AStream)
        {
            BinaryWriter sw = new AnsiEncodingWriter(AStream);
            Int32 i, j;
            i = m_IssuePages.Count;
            sw.Write(m_MetaClassName);
            sw.Write(i);
            for (j = 0; j < i; j++)
            {
                (this[j] as IssuePage).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// Reads the header, then creates, loads and appends each IssuePage in stream order,
        /// keeping any pages already held ahead of them.
        /// </summary>
        public override void LoadFromStream(Stream AStream)
        {
            Int32 i;

            BinaryReader sr = new AnsiEncodingReader(AStream);
            this.m_MetaClassName = sr.ReadString();
            i = sr.ReadInt32();
            for (Int32 j = 0; j < i; j++)
            {
                IssuePage loIssuePage = new IssuePage();
                loIssuePage.LoadFromStream(AStream);
                this.Append(loIssuePage);
                loIssuePage = null;
            }
        }

        public override void Append(GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                m_IssuePages.Add(Value as IssuePage);
            }
        }

        public override void Clear()
        {
            m_IssuePages.Clear();
        }

        public override int Count
        {
            get
            {
                return m_IssuePages.Count;
            }
        }

        public override void Delete(Object Index)
        {
            // A string that matches no page throws inside GetIntIndex before RemoveAt is reached.
            m_IssuePages.RemoveAt(GetIntIndex(Index));
        }

        public override void Insert(Object Index, GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                m_IssuePages.Insert(GetIntIndex(Index), Value as IssuePage);
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        public override String MetaClassName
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
        /// Returns null only for an Int32 index of -1, so this[-1] is null. Other out-of-range
        /// positions throw from the List, and unmatched strings throw inside GetIntIndex.
        /// </summary>
        public override GeneralObject this[Object Index]
        {
            get
            {
                Int32 i = GetIntIndex(Index);
                if (i != -1)
                {
                    return m_IssuePages[i];
                }
                else
                {
                    return null;
                }
            }
        }

        public override String GetTypeName()
        {
            return null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.tpObjList; }
        }

        public void CopyToClipboard()
        {
            throw (new Exception("该接口未实现。"));
        }

        public void GetFromClipboard()
        {
            throw (new Exception("该接口未实现。"));
        }

        public bool HasCopyInClipboard()
        {
            throw (new Exception("该接口未实现。"));
        }
        
    }
}
