/*
 * Keeps an ordered list of raster entries reachable by position or ObjectID, and serialises it
 * with the ANSI encoding writer and reader. Saving writes the meta-class name, an Int32 count and
 * then each entry's own data into the same stream, fetching every element through the indexer.
 * Loading reads the name and count, then creates one RasterEntry per record, lets it read its part
 * of the stream and appends it. GetIntIndex resolves any index to a position or -1; Delete and
 * Insert skip -1, and the indexer turns it into an exception.
 */
using System;
using System.IO;
using TALDANEX.Entities.StyleEntities;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.GeometryEntities;

namespace TALDANEX.Entities.MapEntities
{
	/// <summary>
	/// A collection of current rastersheet's every rasterentry.
	/// </summary>
	[Serializable]
	public class RasterEntries:CollectionObject
	{
        #region 字段定义部分
        /// <summary>
        /// Written ahead of the count and read back before it.
        /// </summary>
        private string m_MetaClassName;
        private System.Collections.Generic.List<GeneralObject> m_ObjectList;
        #endregion

        #region 方法定义部分
        public RasterEntries()
        {
            m_ObjectList = new System.Collections.Generic.List<GeneralObject>();

        }

        override public void SaveToStream(System.IO.Stream AStream)
        {
            int iCount;
            int i;
            // The writer wraps the shared stream and is not disposed, so each entry can go on
            // writing after the count.
            System.IO.BinaryWriter sWriter = new AnsiEncodingWriter(AStream);
            sWriter.Write(m_MetaClassName);
            iCount = this.m_ObjectList.Count;
            sWriter.Write(iCount);
            for (i = 0; i < iCount; i++)
            {
                // The index i is boxed as Int32, which GetIntIndex returns unchanged, so entries
                // go out in list order.
                this[i].SaveToStream(AStream);  
            }
        }

        /// <summary>
        /// The list is not cleared here, so entries read are added after any already present. For
        /// example, loading two entries into a collection that holds one leaves three.
        /// </summary>
        override public void LoadFromStream(System.IO.Stream AStream)
        {
            int j, k;
            BinaryReader sReader = new AnsiEncodingReader(AStream);
            m_MetaClassName = sReader.ReadString();
            j = sReader.ReadInt32();
            // Runs once per stored entry, from 0 to j - 1. A count of zero or less reads nothing
            // more.
            for (k = 0; k <= j - 1; k++)
            {
                RasterEntry aEntry = new RasterEntry();
                aEntry.LoadFromStream(AStream);
                this.Append(aEntry);
            }
        }

        /// <summary>
        /// Public helper shared by the indexer, Delete and Insert. Integer types pass through
        /// Convert.ToInt32 unchecked. A string scans all entries and keeps the position of the last
        /// ObjectID match, or -1 if none matches. Any other type throws.
        /// </summary>
        public int GetIntIndex(Object Index)
         {
            int result;
            if ((Index.GetType() == typeof(Int16)) || (Index.GetType() == typeof(Int32)) ||
                 (Index.GetType() == typeof(Int64)) || (Index.GetType() == typeof(Byte)) ||
                 (Index.GetType() == typeof(UInt16)) || (Index.GetType() == typeof(UInt32)))
            {
                result = Convert.ToInt32(Index);
                 return result;
            }
            else
            {
                if (Index.GetType() == typeof(String))
                {
                    int iCount = Count;
                    String aObjectID = (String)Index;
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

        public override void Append(GeneralObject  Value)
        {
            if (IsValidElement(Value))
            {
                this.m_ObjectList.Add(Value);
            }
        }

        public override void Clear()
        {
            this.m_ObjectList.Clear();
        }

        public override int Count
        {
               get { return this.m_ObjectList.Count; }
         }

        /// <summary>
        /// -1 from an unknown ID is ignored. Other out-of-range positions throw from List.RemoveAt.
        /// </summary>
        public override void Delete(Object Index)
        {
            Int32 iIndex;
            iIndex = GetIntIndex(Index);
            if (iIndex != -1)
            {
                m_ObjectList.RemoveAt(iIndex);
            }
        }

        /// <summary>
        /// Nothing is inserted for an unknown ID. A position equal to Count appends at the end.
        /// </summary>
        public override void Insert(Object Index, GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                int iIndex;
                iIndex = GetIntIndex(Index);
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
            get { return this.m_MetaClassName; }
            set { this.m_MetaClassName = value; }
        }

        /// <summary>
        /// Throws for an unmatched ID. Integer positions outside the list throw from the List
        /// indexer.
        /// </summary>
        public override GeneralObject this[Object Index]
        {
            get
            {
                int iIndex = GetIntIndex(Index);
                if (iIndex != -1
                    )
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

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otCollection; }
        }
        #endregion
    }
}
