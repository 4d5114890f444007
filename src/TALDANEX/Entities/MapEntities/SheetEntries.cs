/*
 * Keeps an ordered list of sheet entries reachable by position or ObjectID, and saves or loads the
 * whole list as a block inside a larger stream with the ANSI encoding writer and reader. The block
 * is the meta-class name, an Int32 count and then each entry's own data. Loading clears the list
 * first and rebuilds it from new SheetEntry objects. Every indexed access goes through the private
 * GetIntIndex. An index that resolves to -1 is skipped by Delete and Insert and makes the indexer
 * return null.
 */
using System;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.MapEntities;

namespace TALDANEX.Entities.MapEntities
{
	/// <summary>
	/// A collection of sheet entries.
	/// </summary>
	[Serializable]
	public class SheetEntries:CollectionObject
	{
        #region 字段定义部分
        private string m_MetaClassName;
        private System.Collections.Generic.List<GeneralObject> m_objectList;
        #endregion

        #region 方法定义部分
        public SheetEntries()
        {
            m_objectList = new System.Collections.Generic.List<GeneralObject>();

        }


        /// <summary>
        /// Integer types pass through Convert.ToInt32 unchecked. A string is compared with every
        /// entry's ObjectID by case-sensitive String.Compare, and the last match is kept. For
        /// example, IDs S1 and S2 with index "S2" give 1, and no match gives -1. Other index types
        /// throw.
        /// </summary>
        private int GetIntIndex(Object Index)
        {
            int result;
            int iCount;
            int i;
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
                    iCount = Count;
                    String aObjectID = (String)Index;
                    result = -1;
                    for (i = 0; i < iCount; i++)
                    {
                        if (String.Compare(aObjectID, this[i].ObjectID) == 0)
                        {
                            result = i;

                        }
                    }
                    return result;
                }
                else
                    //要求除了整数和字符串外
                    throw (new Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0"));
            }
        }
        #endregion

        #region 实现Iobject接口

        /// <summary>
        /// The writer stays open on the shared stream. Entries are fetched through the indexer with
        /// Int32 positions and write their own bytes after the count, in list order.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            int iCount;
            int i;
            System.IO.BinaryWriter sWriter = new AnsiEncodingWriter(AStream);
            sWriter.Write(m_MetaClassName);
            iCount = m_objectList.Count;
            sWriter.Write(iCount);
            for (i = 0; i < iCount; i++)
            {
                this[i].SaveToStream(AStream);

            }

        }

        /// <summary>
        /// Clears before reading, so loading replaces the contents. For example, a stored count of
        /// 3 creates three SheetEntry objects, each reading its own bytes in turn.
        /// </summary>
        public override  void  LoadFromStream(System.IO.Stream AStream)
        {
            int j, k;
            SheetEntry aEntry;
            System.IO.BinaryReader sReader=  new AnsiEncodingReader(AStream);
            m_MetaClassName= sReader.ReadString ();
            m_objectList.Clear();
            j = sReader.ReadInt32();
            for (k = 0; k <= j - 1; k++)
            {
                aEntry = new SheetEntry();
                aEntry.LoadFromStream(AStream);
                Append(aEntry);
                aEntry = null;
            }
        }

         public override void  Append(GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                this.m_objectList.Add(Value);
            }
        }


        public override void  Clear()
        {
           
            this.m_objectList.Clear(); 
        }

        public override int Count
        {
            get { return m_objectList.Count; }
        }


        /// <summary>
        /// -1 from an unknown ID is ignored. Other out-of-range positions throw from List.RemoveAt.
        /// </summary>
        public override void  Delete(Object Index)
        {
            Int32 iIndex = GetIntIndex(Index);
            if (iIndex !=-1
                )
            {
                m_objectList.RemoveAt(iIndex);
            }
        }

        /// <summary>
        /// Nothing is inserted for an unknown ID. A position equal to Count appends at the end.
        /// </summary>
        public override void  Insert(Object Index, GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                Int32 iIndex = GetIntIndex(Index);
                if (iIndex != -1)
                {
                    m_objectList.Insert(iIndex, Value);
                }
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return  true;
        }

          public override string MetaClassName
        {
            get { return m_MetaClassName; }
            set { m_MetaClassName = value; }
        }

        /// <summary>
        /// Returns null for an unmatched ID or an integer -1 instead of throwing, so callers need a
        /// null check. Other out-of-range positions still throw from the List indexer.
        /// </summary>
        public override  GeneralObject this[Object Index]
        {
            get
            {
                int iIndex = GetIntIndex(Index);
                if (iIndex != -1
                    )
                {
                    return m_objectList[iIndex];
                }
                else
                    return null ;
            }
         }

        public override String GetTypeName()
        {
            return  null;
        }

        public override ObjectTypeEnum ObjectType
        {
            get {  return  ObjectTypeEnum.otCollection;  }
        }
        #endregion

	}
}
