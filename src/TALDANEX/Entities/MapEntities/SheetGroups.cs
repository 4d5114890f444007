/*
 * SheetGroups is an ordered list of GeneralObject items that can be addressed by position or by
 * ObjectID. It is persisted as a meta class name, a count and then each item as a SheetGroup.
 * GetIntIndex turns an index argument into a list position and is shared by the indexer, Delete
 * and Insert, each of which treats -1 as not found. IsValidElement accepts everything, so Append
 * and Insert add any GeneralObject.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Entities.BaseEntityClass;
namespace TALDANEX.Entities.MapEntities
{
    [Serializable]
    public class SheetGroups : CollectionObject
    {
        public SheetGroups()
        {
            m_SheetGroupObjects = new System.Collections.Generic.List<GeneralObject>();
        }
        /// <summary>
        /// Layout is the MetaClassName string, then an Int32 count, then the items in list order,
        /// which is exactly what LoadFromStream expects.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            //先存储数量
            System.IO.BinaryWriter TempWriter = new AnsiEncodingWriter(AStream);
            TempWriter.Write(this.m_MetaClassName);
            int CC = this.Count;
            TempWriter.Write(CC);


            for (int i = 0; i < CC; i++)
            {
                // Each item is treated as a SheetGroup and written through its own SaveToStream.
                SheetGroup Ob = this[i] as SheetGroup;
                Ob.SaveToStream(AStream);
            }
        }

        /// <summary>
        /// Items are read into new SheetGroup objects and appended after any already in the list,
        /// because the list is not cleared first.
        /// </summary>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            System.IO.BinaryReader TempReader = new AnsiEncodingReader(AStream);

            this.m_MetaClassName = TempReader.ReadString();
            int I = TempReader.ReadInt32();
            for (int i = 0; i < I; i++)
            {
                SheetGroup temp_RoadSection = new SheetGroup();
                temp_RoadSection.LoadFromStream(AStream);
                this.Append(temp_RoadSection);
            }
        }

        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
                this.m_SheetGroupObjects.Add(Value);
        }

        public override void Clear()
        {
            this.m_SheetGroupObjects.Clear();
        }

        public override int Count
        {
            get { return this.m_SheetGroupObjects.Count; }
        }

        /// <summary>
        /// An ObjectID that matches nothing gives -1, and the call then does nothing.
        /// </summary>
        public override void Delete(object Index)
        {
            int i = this.GetIntIndex(Index);
            if (i != -1)
                this.m_SheetGroupObjects.RemoveAt(i);
        }

        /// <summary>
        /// Value is placed at the position GetIntIndex yields, shifting later items back; an
        /// unmatched ObjectID leaves the list unchanged.
        /// </summary>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                int CC = this.GetIntIndex(Index);
                if (CC != -1)
                    this.m_SheetGroupObjects.Insert(CC, Value);
            }
        }

        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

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
        /// Integer types are cast straight to a position. A string is compared with every item's
        /// ObjectID using string.Compare, and because the loop does not stop early the last match
        /// wins: for IDs "A", "B", "A", the index "A" gives 2. An unmatched string gives -1, and
        /// any other index type throws.
        /// </summary>
        private int GetIntIndex(object Index)
        {
            int I;
            int result;
            if (Index.GetType() == typeof(Int16) ||
                Index.GetType() == typeof(Int32) ||
                Index.GetType() == typeof(Int64) ||
                Index.GetType() == typeof(System.Byte) ||
                Index.GetType() == typeof(UInt16) ||
                Index.GetType() == typeof(UInt32))
                result = (int)Index;
            else
                if (Index.GetType() == typeof(System.String))
                {
                    I = this.Count;
                    string ID = (string)Index ;
                    result = -1;
                    for (int i = 0; i < I; i++)
                    {
                        if (string.Compare(ID, this[i].ObjectID) == 0)
                        {
                            result = i;
                        }
                    }
                }
                else
                    throw (new System.Exception("E_ERRORINDEXTYPE_MSG, E_ERRORINDEXTYPE, 0"));
            return result;
        }

        /// <summary>
        /// Returns null when a string ObjectID is not found; a numeric position outside the list
        /// goes to the List indexer unchanged.
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                int I = GetIntIndex(Index);
                if (I != -1)
                    return this.m_SheetGroupObjects[I] as GeneralObject;
                else
                    return null;
            }
        }

        private string m_MetaClassName;

        private System.Collections.Generic.List<GeneralObject> m_SheetGroupObjects;


        /// <summary>
        /// 获取类名
        /// </summary>
        /// <returns>类名</returns>
        public override string GetTypeName()
        {
            return "SheetGroups";
        }

        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.otMapElementCollection; }
        }


    }
}
