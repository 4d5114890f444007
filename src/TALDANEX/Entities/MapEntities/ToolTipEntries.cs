/*
 * ToolTipEntries is an ordered list of GeneralObject items addressed by position or by ObjectID.
 * It is saved as a meta class name, a count and each item's own stream data. LoadFromStream clears
 * the list and rebuilds it from ToolTipEntry objects, so a load replaces the previous contents.
 * GetIntIndex resolves positions for the indexer, Delete and Insert, which treat -1 as not found.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.MapEntities
{
    [Serializable]
    public class ToolTipEntries : CollectionObject
    {
        public ToolTipEntries()
        {
            m_ObjectList = new List<GeneralObject>();
        }

        /// <summary>
        /// Integer types become the position directly. A string is compared with each ObjectID
        /// using string.Compare and the last match wins, so with IDs "x", "y", "x" the index "x"
        /// gives 2. No match gives -1, and any other index type throws.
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
                string ID = (string)Index;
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
        /// Layout is the MetaClassName, an Int32 count, then each item through its own SaveToStream
        /// in list order.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            //先存储数量
            System.IO.BinaryWriter TempWriter =
                new AnsiEncodingWriter(AStream);
            TempWriter.Write(this.m_MetaClassName);
            int CC = this.m_ObjectList.Count;
            TempWriter.Write(CC);


            for (int i = 0; i < CC; i++)
            {
                // Each item writes its own format through SaveToStream, while LoadFromStream
                // always reads items back as ToolTipEntry.
                this[i].SaveToStream(AStream);
            }
        }

        public override void LoadFromStream(System.IO.Stream AStream)
        {
            System.IO.BinaryReader Reader = new AnsiEncodingReader(AStream);

            this.m_MetaClassName = Reader.ReadString();
            int I = Reader.ReadInt32();
            // Clearing first makes a load replace the current entries rather than extend them.
            this.m_ObjectList.Clear();
            for (int i = 0; i < I; i++)
            {
                ToolTipEntry obj = new ToolTipEntry();
                obj.LoadFromStream(AStream);
                this.Append(obj);
                obj = null;
            }
        }

        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
                this.m_ObjectList.Add(Value);
        }

        public override void Clear()
        {
            this.m_ObjectList.Clear();
        }

        public override int Count
        {
            get { return this.m_ObjectList.Count; }
        }

        public override void Delete(object Index)
        {
            int i = this.GetIntIndex(Index);
            if (i != -1)
                this.m_ObjectList.RemoveAt(i);
        }

        /// <summary>
        /// An unmatched ObjectID leaves the list unchanged; otherwise Value takes that position and
        /// later items shift back.
        /// </summary>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                int CC = this.GetIntIndex(Index);
                if (CC != -1)
                    this.m_ObjectList.Insert(CC, Value);
            }

        }

        /// <summary>
        /// Accepts every element, so Append and Insert never filter.
        /// </summary>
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
        /// Returns null for an unmatched ObjectID; a numeric position goes to the List indexer
        /// unchanged.
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                int I = GetIntIndex(Index);
                if (I != -1)
                    return this.m_ObjectList[I] as GeneralObject;
                else
                    return null;
            }
        }

        private string m_MetaClassName;

        private System.Collections.Generic.List<GeneralObject> m_ObjectList;
        /// <summary>
        /// 获取类名
        /// </summary>
        /// <returns>类名</returns>
        public override string GetTypeName()
        {
            return "ToolTipEntries";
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
