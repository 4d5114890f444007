/*
 * Keeps an ordered list of SpecialtySplice objects and a MetaClassName that starts with a fixed
 * default. Elements are addressed by position or by ObjectID through GetIntIndex, which the
 * indexer, Delete and Insert share. SaveToStream writes MetaClassName with WriteAnsiString, then
 * the count, then each element. LoadFromStream reads them in the same order, replaces
 * MetaClassName and appends a new SpecialtySplice for each entry.
 */
using System;
using System.Collections.Generic;

namespace TALDANEX.Entities.GeoIssueEntity//专业叠加对象
{
    [Serializable]
    public class SpecialtySplices : BaseEntityClass.CollectionObject
    {
        /// <summary>
        /// Default name, kept until MetaClassName is set or LoadFromStream replaces it with the
        /// stored value.
        /// </summary>
        private string m_MetaClassName = "专业叠加";
        private List<BaseEntityClass.GeneralObject> m_SpecialtySplices
             = new List<BaseEntityClass.GeneralObject>();

        //构造方法
        public SpecialtySplices()
        {
        }

        //方法
        //专业叠加类内部的方法
        public int GetIntIndex(object Index)
        {
            // An int comes back unchecked. A string is matched against every element's ObjectID
            // with string.Compare, and the loop does not stop at a match, so the last one wins:
            // IDs [s1, s2, s1] with "s1" give 2. No match, a non-int non-string index, or a null
            // index throws.
            int I;
            int FCount;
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
                    if (string.Compare(IDStr, (this[i] as SpecialtySplice).ObjectID) == 0)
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

        //此方法继承CollectionObject类
        public override void Append(BaseEntityClass.GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                // IsValidElement accepts everything, so the cast to SpecialtySplice is the only
                // type check; any other GeneralObject throws InvalidCastException and is not
                // added.
                m_SpecialtySplices.Add((BaseEntityClass.GeneralObject)(SpecialtySplice)Value);
            }
        }

        //此方法继承CollectionObject类
        public override void Clear()
        {
            m_SpecialtySplices.Clear();
        }

        //此方法继承CollectionObject类
        public override void Delete(object Index)
        {
            m_SpecialtySplices.RemoveAt(GetIntIndex(Index));
        }

        //此方法继承CollectionObject类
        public override void Insert(object Index, BaseEntityClass.GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                // A string index inserts before the element carrying that ObjectID, and an int
                // equal to Count appends at the end.
                m_SpecialtySplices.Insert(GetIntIndex(Index), (BaseEntityClass.GeneralObject)(SpecialtySplice)Value);
            }
        }

        //接口重载
        public override void SaveToStream(System.IO.Stream AStream)   //保存流
        {
            int ACount;
            TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingWriter ArWriter;
            ArWriter = new BaseEntityClass.TALDANEXEncodingWriter(AStream);
            ACount = m_SpecialtySplices.Count;

            ArWriter.WriteAnsiString(m_MetaClassName);
            ArWriter.Write(ACount);
            
            // The bound i <= ACount - 1 is the same as i < ACount. Each element is fetched through
            // the indexer and writes its own bytes to the shared stream.
            for (int i = 0; i <= ACount - 1; i++)
            {
                (this[i] as BaseEntityClass.EntityObject).SaveToStream(AStream);
            }
        }

        public override void LoadFromStream(System.IO.Stream AStream)//导入流
        {
            int ACount;
            TALDANEX.Entities.BaseEntityClass.TALDANEXEncodingReader ArReader;

            ArReader = new BaseEntityClass.TALDANEXEncodingReader(AStream);
            m_MetaClassName = ArReader.ReadAnsiString();
            ACount = ArReader.ReadInt32();
            // A count of zero or less adds nothing. Loaded elements go after any already held,
            // because the list is not cleared first.
            for (int i = 0; i <= ACount - 1; i++)
            {
                SpecialtySplice ASplice = new SpecialtySplice();
                ASplice.LoadFromStream(AStream);
                this.Append(ASplice);
                ASplice = null;
            }
        }

        //此方法继承CollectionObject类
        public override BaseEntityClass.GeneralObject this[object Index]
        {
            get //返回GeneralObject类的子类对象
            {
                // The stored item is cast back to SpecialtySplice. An int position outside the
                // list throws from the list access, since GetIntIndex does not range-check it.
                return (SpecialtySplice)m_SpecialtySplices[GetIntIndex(Index)];
            }
        }

        //此属性继承CollectionObject类  
        public override int Count
        {
            get
            {
                return m_SpecialtySplices.Count;
            }
        }

        //此方法继承CollectionObject类
        public override bool IsValidElement(BaseEntityClass.GeneralObject Value)
        {
            return true;
        }

        //此属性继承CollectionObject类
        public override string MetaClassName
        {
            set { m_MetaClassName = value; }
            get { return m_MetaClassName; }
        }

        public override string GetTypeName()//此方法继承CollectionObject类
        {
            return null;
        }

        //此属性继承CollectionObject类
        public override BaseEntityClass.ObjectTypeEnum ObjectType
        {
            get { return BaseEntityClass.ObjectTypeEnum.soElement2; }
        }

        public void CopyToClipboard()
        {
            throw new Exception("该接口未实现。");
        }

        public void GetFromClipboard()
        {
            throw new Exception("该接口未实现。");
        }
    }
}
