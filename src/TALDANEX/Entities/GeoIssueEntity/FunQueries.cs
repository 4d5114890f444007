/*
 * Keeps an ordered list of GeneralObject items, which LoadFromStream fills with FunQuery objects,
 * addressable by position or by ObjectID through GetIntIndex. SaveToStream writes the count first,
 * then MetaClassName, then each item's bytes, and LoadFromStream reads in that order. This header
 * order is the reverse of ElementActions and SpecialtySplices. Because a FunQuery can hold its own
 * FunQueries, saving and loading recurse down the tree.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Entities.BaseEntityClass;
using System.IO;

namespace TALDANEX.Entities.GeoIssueEntity
{
    [Serializable]
    public class FunQueries : BaseEntityClass.CollectionObject
    {
        #region FunQuery子类
        private string m_FMetaClassName;
        private List<BaseEntityClass.GeneralObject> FFunQueries = new List<BaseEntityClass.GeneralObject>();//定义类属性

        #region 类方法
        /// <summary>
        /// An int is returned unchanged. A string gives the position of the first item whose
        /// ObjectID equals it under ==, which is ordinal and case-sensitive, so IDs [q1, q2, q1]
        /// with "q1" give 0; if none matches, the result is -1. Any other index type throws, and so
        /// does a null index, from GetType.
        /// </summary>
        public int GetIntIndex(object Index)
        {
            int I = 0;
            int FCount = Count;
            if (Index.GetType() == typeof(int))
            {
                I = (int)Index;
            }
            else if (Index.GetType() == typeof(string))
            {
                string IDStr = (string)Index;
                I = -1;
                for (int i = 0; i < FCount; i++)
                {
                    if (IDStr == FFunQueries[i].ObjectID)//此处的ID对应这FunQueriesItem的名称
                    {
                        I = i;
                        break;
                    }
                }
                return I;
            #endregion

            }
            else
            {
                throw new Exception(string.Format("错误索引类型", I));
            }
            if (I < 0)
            {
                throw new Exception(string.Format("索引下的对象不存在", I));
            }
            return I;
        }
        #endregion

        #region 接口方法的重载
        /// <summary>
        /// Any GeneralObject is added as it is, with no cast to FunQuery, unlike in ElementActions
        /// and SpecialtySplices.
        /// </summary>
        public override void Append(BaseEntityClass.GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                this.FFunQueries.Add(Value);
            }
        }
        public override void Clear()
        {
            FFunQueries.Clear();
        }
        public override void Delete(object Index)
        {
            FFunQueries.RemoveAt(GetIntIndex(Index));
        }
        public override int Count
        {
            get
            {
                return FFunQueries.Count;
            }
        }
        public override BaseEntityClass.GeneralObject this[object Index]
        {
            get
            {
                return FFunQueries[GetIntIndex(Index)];
            }
        }
        public override string MetaClassName
        {
            set
            {
                m_FMetaClassName = value;
            }
            get
            {
                return m_FMetaClassName;
            }
        }
        public override BaseEntityClass.ObjectTypeEnum ObjectType
        {
            get
            {
                return BaseEntityClass.ObjectTypeEnum.soElement2;
            }
        }
        public override void Insert(object Index, BaseEntityClass.GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                FFunQueries.Insert(GetIntIndex(Index), Value);
            }
        }
        public override bool IsValidElement(BaseEntityClass.GeneralObject Value)
        {
            return true;
        }
        public override void SaveToStream(Stream Value)
        {
            int FSave = FFunQueries.Count;
            System.IO.BinaryWriter W = new AnsiEncodingWriter(Value);
            W.Write(FSave);
            W.Write(m_FMetaClassName);
            // Flushing pushes the count and name to the stream before each item writes its own
            // bytes through its own writer on the same stream.
            W.Flush();
            for (int i = 0; i < FSave; i++)
            {
                FFunQueries[i].SaveToStream(Value);
            }
        }

        public override void LoadFromStream(Stream Value)
        {
            int FSave;
            FunQuery FQueryClass;
            System.IO.BinaryReader R = new AnsiEncodingReader(Value);//此方法要特别注意
            FSave = R.ReadInt32();
            m_FMetaClassName = R.ReadString();
            // Each FunQuery loads its own nested collection, if it has one, before it is appended.
            // Items go after any already held, because the list is not cleared first.
            for (int i = 0; i < FSave ; i++)
            {
                FQueryClass = new FunQuery();
                FQueryClass.LoadFromStream(Value);
                this.Append(FQueryClass);
                FQueryClass = null;
            }
        }

        public override string GetTypeName()
        {
            return null;
        }
        #endregion

    }
}
