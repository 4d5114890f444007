/*
 * Holds an ordered list of rule-group objects that can be reached by integer position or by
 * ObjectID string, and writes or reads the whole list as one block inside a larger stream. Every
 * indexed operation goes through GetIntIndex, which turns the index into a list position or -1.
 * The callers here treat -1 differently: Delete and Insert do nothing, and the indexer throws. The
 * stream block is the meta-class name, an Int32 count, then each element's own data in list order,
 * and loading rebuilds the list from new MapRuleGroup objects.
 */
using System;
using TALDANEX.Entities;
using TALDANEX.Entities.StyleEntities;
using TALDANEX.Entities.GeometryEntities;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.MapEntities
{
	/// <summary>
	/// A collection of map rule groups.
	/// </summary>
[Serializable]
public class MapRuleGroups:CollectionObject
	{
        #region 字段定义部分
        /// <summary>
        /// Written first on save and read back first on load. BinaryWriter rejects a null string,
        /// so this must be set before SaveToStream.
        /// </summary>
        private String m_MetaClassName;
        private System.Collections.Generic.List<GeneralObject> m_ObjectList;
        #endregion

        #region 方法定义部分
        public MapRuleGroups()
        {
            m_ObjectList = new System.Collections.Generic.List<GeneralObject>();
        }

        /// <summary>
        /// Integer types are passed through Convert.ToInt32 with no range check, so an integer -1
        /// also reads as "not found" to callers, and an Int64 beyond the Int32 range makes Convert
        /// throw OverflowException. A string is compared with each element's ObjectID by
        /// String.Compare, which is case-sensitive. The loop does not stop at a match, so the last
        /// match wins: IDs A, B, A with index "A" give 2, and an unknown ID gives -1. Any other
        /// type, such as UInt64, throws.
        /// </summary>
        public int GetIntIndex(Object Index)
        {
            if ((Index.GetType() == typeof(Int16)) || (Index.GetType() == typeof(Int32)) ||
                 (Index.GetType() == typeof(Int64)) || (Index.GetType() == typeof(Byte)) ||
                 (Index.GetType() == typeof(UInt16)) || (Index.GetType() == typeof(UInt32)))
            {
                int result = Convert.ToInt32(Index);
                return result;
            }
            else
            {
                if (Index.GetType() == typeof(String))
                {
                    int iCount = Count;
                    String aObjectID = (String)Index;
                    int  result;
                    result = -1;
                    for (int i = 0; i < iCount; i++)
                    {
                        if (String.Compare(aObjectID, this[i].ObjectID) == 0)
                        {
                            result = i;

                        }
                    }
                    return result;

                }
                else
                {
                    //要求除了整数和字符串外
                    throw (new Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0"));
                } 
            }
        }
        #endregion

        #region 实现Iobject接口
        public override void SaveToStream(System.IO.Stream AStream)
        {
            int iCount;
            // The writer is left undisposed because disposing it would close the stream before the
            // elements write into it.
            System.IO.BinaryWriter sWriter = new System.IO.BinaryWriter(AStream);
            sWriter.Write(m_MetaClassName);
            iCount = Count;
            sWriter.Write(iCount);
            // Each element is cast to MapRuleGroup, so an element of any other type stored through
            // Append makes the save throw InvalidCastException.
            for (int i = 0; i < iCount; i++)
            {
                ((MapRuleGroup)(m_ObjectList[GetIntIndex(i)])).SaveToStream(AStream);
            }
        }

        /// <summary>
        /// Reads the layout SaveToStream writes. The list is cleared first, so loading replaces the
        /// contents rather than extending them. Each new element is added through Append, so
        /// IsValidElement still applies.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            int i, iCount;
            MapRuleGroup theRuleGroup;
            System.IO.BinaryReader sReader = new System.IO.BinaryReader(AStream);
            m_MetaClassName = sReader.ReadString();
            iCount = sReader.ReadInt32();
            m_ObjectList.Clear();
            for (i = 0; i < iCount; i++)
            {
                theRuleGroup = new MapRuleGroup();
                theRuleGroup.LoadFromStream(AStream);

                Append(theRuleGroup);
            }
            theRuleGroup = null;
        }

        /// <summary>
        /// Adds at the end whenever IsValidElement accepts the value. It accepts everything, so
        /// duplicates and null are stored as given.
        /// </summary>
        public override void Append(GeneralObject  Value)
        {
            if (IsValidElement(Value))
            {
                m_ObjectList.Add(Value);

            }
        }

        public override void Clear()
        {
            m_ObjectList.Clear();
                    
        }

        public override int Count
        {
            get { return m_ObjectList.Count; }
         }

        /// <summary>
        /// An unknown ID or an integer -1 is ignored. Any other out-of-range position makes
        /// List.RemoveAt throw ArgumentOutOfRangeException.
        /// </summary>
        public override void Delete( Object  Index)
        {
            Int32 iIndex = GetIntIndex(Index);
            if (iIndex != -1
                )
            {
                m_ObjectList.RemoveAt(iIndex);
            }
        }

        /// <summary>
        /// The value goes before the element at the resolved position. A position equal to Count
        /// appends, for example Insert(3, x) on three elements. An unknown ID inserts nothing.
        /// </summary>
        public override void Insert(Object Index, GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                Int32 iIndex = GetIntIndex(Index);
                if (iIndex != -1)
                {
                    m_ObjectList.Insert(iIndex, Value);
                }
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

        /// <summary>
        /// Unlike Delete and Insert, an unmatched ID throws here instead of being ignored.
        /// </summary>
        public override GeneralObject this[Object Index]
        {
            get
            {
                int iIndex = GetIntIndex(Index);
                if (iIndex != -1)
                {
                    return m_ObjectList[iIndex];
                }
                else
                {
                    throw (new Exception("该索引值不能被转换"));
                }

            }
        }

        public override String GetTypeName()
        {
            return null;
        }

        /// <summary>
        /// Fixed value, not stored or written to the stream.
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otCollection; }
        }
        #endregion
	}
}
