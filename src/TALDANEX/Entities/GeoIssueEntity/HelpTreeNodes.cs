using System;
using System.Collections.Generic;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 助手— 唤起助手团体
    /// </summary>
    [Serializable]
    public class HelpTreeNodes : CollectionObject
    {
        #region 变量定义
        /// <summary>
        /// 元类型的名字
        /// </summary>
        private string m_MetaClassName;
        /// <summary>
        /// 用来保存实体的列表
        /// </summary>
        private List<GeneralObject> m_HelpTreeNodes;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public HelpTreeNodes()
        {
            // The list is created once per instance, so an empty collection saves as a count of
            // zero rather than failing.
            if (m_HelpTreeNodes == null)
            {
                m_HelpTreeNodes = new List<GeneralObject>();
            }
        }
        #endregion
        #region 重写方法
        /// <summary>
        /// 为数据流保存数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            //保存唤起助手团体数量和各树节点
            int Count;
            // The stream is a plain Int32 count followed by each node's own record, read back in
            // the same order by LoadFromStream.
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(AStream);
            Count = m_HelpTreeNodes.Count;
            writer.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                ((HelpTreeNode)(this[i])).SaveToStream(AStream);
            }
        }
        /// <summary>
        /// 从数据流中读数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            //初始化唤起助手团体列表
            int Count;
            System.IO.BinaryReader reader = new System.IO.BinaryReader(AStream);
            // Loaded nodes are appended after whatever the collection already holds; nothing is
            // cleared first.
            Count = reader.ReadInt32();
            for (int i = 0; i < Count; ++i)
            {
                HelpTreeNode H = new HelpTreeNode();
                H.LoadFromStream(AStream);
                Append(H);
            }
        }
        /// <summary>
        /// An index may be a boxed int, used as is, or a string, matched against each element's
        /// ObjectID.
        /// </summary>
        private int GetIntIndex(object Index)
        {
            int Count;
            object Index1;
            // Only an exact int type is accepted; short, long and the other integer types fall to
            // the bad-type exception.
            if (Index.GetType() == typeof(int))
            {
                Index1 = Index;
            }
            else if (Index.GetType() == typeof(string))
            {
                Count = this.Count;
                String str1 = (string)Index;
                int i1;
                Index1 = -1;
                for (i1 = 0; i1 < Count; ++i1)
                {
                    // The match is
                    // case-sensitive, and when IDs repeat the last match wins because the loop
                    // does not stop early.
                    if (string.Compare(str1, ((HelpTreeNode)(this[i1])).ObjectID) == 0)
                        Index1 = i1;
                }
                // An unknown string ID throws, so Delete, Insert and the indexer never get a
                // negative position from a string index.
                if ((int)Index1 < 0)
                    throw new System.Exception(string.Format("索引下的对象不存在", "Index"));
            }
            else
            {
                throw new System.Exception(string.Format("错误索引类型", "Index"));
            }
            return (int)Index1;
        }
        /// <summary>
        /// 此方法将一个唤起助手的树节点添加至名为Value的数组
        /// </summary>
        /// <param name="Value">树节点名字</param>
        public override void Append(GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                this.m_HelpTreeNodes.Add((HelpTreeNode)Value);
            }
        }
        /// <summary>
        /// 此方法清空在唤起助手团体集合中的数组名
        /// </summary>
        public override void Clear()
        {
            this.m_HelpTreeNodes.Clear();
        }
        /// <summary>
        /// 返回树节点的数量
        /// </summary>
        public override int Count
        {
            get
            {
                return this.m_HelpTreeNodes.Count;
            }
        }
        /// <summary>
        /// 删除数组节点
        /// </summary>
        /// <param name="Index">数组节点</param>
        public override void Delete(object Index)
        {
            this.m_HelpTreeNodes.RemoveAt(GetIntIndex(Index));
        }
        /// <summary>
        /// 向HelpTree添加新树节点的实例
        /// </summary>
        /// <param name="Index"> 要添加的树节点</param>
        /// <param name="Value">树节点值</param>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                // Inserting by string ID places the new node before the element with that ID; an
                // int position follows List.Insert rules, which allow 0 through Count.
                this.m_HelpTreeNodes.Insert(GetIntIndex(Index), (HelpTreeNode)Value);
            }
        }
        /// <summary>
        /// 比较通用对象节点值是否存在
        /// </summary>
        /// <param name="Value">对象节点值</param>
        /// <returns></returns>
        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }
        /// <summary>
        /// 获取或设定内部对象的类型
        /// </summary>
        public override string MetaClassName
        {
            get
            {
                return this.m_MetaClassName;
            }
            set
            {
                this.m_MetaClassName = value;
            }
        }
        /// <summary>
        /// 获取或设定数组节点名
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                return this.m_HelpTreeNodes[GetIntIndex(Index)];
            }
        }
        /// <summary>
        /// 返回对象类型名称
        /// </summary>
        /// <returns></returns>
        public override string GetTypeName()
        {
            return null;
        }
        /// <summary>
        /// 获取对象类型,返回唤起助手团体的类型
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                return ObjectTypeEnum.ENTIRETY;
            }
        }
        #endregion
    }
}
