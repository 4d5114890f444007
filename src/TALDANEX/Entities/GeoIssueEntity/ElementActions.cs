/*
 * Keeps an ordered list of ElementAction objects. The indexer, Delete and Insert all resolve their
 * index through GetIntIndex, which takes either an integer position or an ObjectID string.
 * SaveToStream writes the MetaClassName string, the count and then each element's own bytes.
 * LoadFromStream reads them back in the same order and appends a new ElementAction for each entry.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TALDANEX.Entities.GeoIssueEntity //元素动作对象
{
    [Serializable]
    public class ElementActions : BaseEntityClass.CollectionObject
    {
        private string m_MetaClassName;
        private List<BaseEntityClass.GeneralObject> m_ElementActions = new List<BaseEntityClass.GeneralObject>();//用于存储ElementAction类

        public ElementActions()
        {
            if (m_ElementActions == null)
            {
                m_ElementActions = new List<BaseEntityClass.GeneralObject>();
            }
        }

        #region 接口方法的重载
        /// <summary>
        /// An int is returned unchecked, so a bad position fails later at the list access. A string
        /// is compared with every element's ObjectID, and the loop does not stop at a match, so the
        /// last match wins: IDs [a, b, a] with "a" give 2. No match, any other index type, or a
        /// null index (from GetType) throws.
        /// </summary>
        public int GetIntIndex(object Index)
        {
            int I, FCount;
            if (Index.GetType() == typeof(int))
            {
                I = (int)Index;
            }
            else if (Index.GetType() == typeof(string))
            {
                FCount = Count;
                string IDStr = (string)Index;
                I = -1;
                for (int i = 0; i < FCount; i++)
                {
                    // this[i] with an int goes back through GetIntIndex and returns the element
                    // cast to ElementAction.
                    if (string.Compare(IDStr, (this[i] as ElementAction).ObjectID) == 0)
                    {
                        I = i;
                    }
                }
                if (I < 0)
                {
                    throw new Exception(string.Format("{0}索引下的对象不存在", IDStr));
                }
            }
            else
            {
                throw new Exception("错误索引类型");
            }
            return I;
       }
        #endregion

        #region 重载接口部分
        public override void SaveToStream(Stream AStream)
        {
            int ACount;
            System.IO.BinaryWriter FWrite = new BaseEntityClass.AnsiEncodingWriter(AStream);
            ACount = m_ElementActions.Count;
            // MetaClassName goes before the count, and LoadFromStream reads them in that order.
            FWrite.Write(m_MetaClassName);
            FWrite.Write(ACount);
            for (int i = 0; i < ACount; i++)
            {
                (this[i] as BaseEntityClass.EntityObject).SaveToStream(AStream);
            }
        }

        public override void LoadFromStream(Stream AStream)
        {
            int ACount;
            System.IO.BinaryReader FRead = new BaseEntityClass.AnsiEncodingReader(AStream);
            m_MetaClassName = FRead.ReadString();
            ACount = FRead.ReadInt32();
            // A count of zero or less adds nothing. Loaded elements are appended after any the
            // list already holds, because it is not cleared first.
            for (int i = 0; i < ACount; i++)
            {
                ElementAction AElementAction = new ElementAction();
                AElementAction.LoadFromStream(AStream);
                this.Append(AElementAction);
                AElementAction = null;
            }
        }
        /// <summary>
        /// IsValidElement accepts every value, so the cast to ElementAction is the only type check;
        /// any other GeneralObject throws InvalidCastException and is not added.
        /// </summary>
        public override void Append(BaseEntityClass.GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                m_ElementActions.Add((BaseEntityClass.GeneralObject)(ElementAction)Value);
            }
        }

        public override void Clear()
        {
            m_ElementActions.Clear();
        }

        public override int Count
        {
            get { return m_ElementActions.Count; }
        }

        public override void Delete(object Index)
        {
            m_ElementActions.RemoveAt(GetIntIndex(Index));
        }

        /// <summary>
        /// A string index inserts before the element with that ObjectID, so with IDs [a, b],
        /// Insert("b", x) gives [a, x, b]. An int equal to Count appends at the end.
        /// </summary>
        public override void Insert(object Index, BaseEntityClass.GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                m_ElementActions.Insert(GetIntIndex(Index),(BaseEntityClass.GeneralObject)(ElementAction)Value );
            }
        }

        public override bool IsValidElement(BaseEntityClass.GeneralObject Value)
        {
            return true;
        }
        public override BaseEntityClass.GeneralObject this[object Index]
        {
            get
            {
                return (ElementAction)m_ElementActions[GetIntIndex(Index)];
            }
        }

        public override string GetTypeName()
        {
            return null;
        }

        public override BaseEntityClass.ObjectTypeEnum ObjectType
        {
            get
            {
                return BaseEntityClass.ObjectTypeEnum.soElement2;
            }
        }

        public override string MetaClassName
        {
            set
            {
                m_MetaClassName = value;
            }
            get
            {
                return m_MetaClassName;
            }
        }

        #endregion
    }
}
