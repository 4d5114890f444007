using System;
using System.Collections.Generic;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
    /// <summary>
    /// 属性描述类型集合，描述属性描述类集合
    /// </summary>
    [Serializable]
    public class DBKeys : CollectionObject
    {
        #region 变量定义
        /// <summary>
        /// 存储描述性信息的列表
        /// </summary>
        private List<DBKey> m_DBKeys = new List<DBKey>();
        /// <summary>
        /// 元类型的名字
        /// </summary>
        private string m_MetaClassName;
        #endregion

        #region 重写方法
        /// <summary>
        /// 返回已存在的数组
        /// </summary>
        /// <param name="Index">自动指数节点</param>
        /// <returns>增加导致下标越界记录异常信息</returns>
        public int GetIntIndex(object Index)
        {
            int Counter;
            int Value;
            // Signed and unsigned integer types up to 32 bits, and long, are converted to int;
            // Convert.ToInt32 throws OverflowException for a long or UInt32 above Int32.MaxValue.
            if (Index.GetType() == typeof(short) || Index.GetType() == typeof(int) || Index.GetType() == typeof(long) || Index.GetType() == typeof(byte) || Index.GetType() == typeof(UInt16) || Index.GetType() == typeof(UInt32))
            {
                Value = Convert.ToInt32(Index);
            }
            else if (Index.GetType() == typeof(string))
            {
                Counter = Count;
                String key = (string)Index;
                // An unknown string ID yields -1 with no exception, which then makes RemoveAt,
                // Insert and the list indexer throw ArgumentOutOfRangeException.
                Value = -1;
                for (int I = 0; I < Counter; ++I)
                {
                    // The search runs through the indexer with an int, so each step calls
                    // GetIntIndex again. The match is case-sensitive, and with duplicate IDs the
                    // last one wins.
                    if (string.Compare(key, this[I].ObjectID) == 0)
                        Value = I;
                }
            }
            else
            {
                throw new Exception("错误索引类型");
            }
            return (int)Value;
        }
        /// <summary>
        /// 此方法将一个DBNode添加至名为Value的集合
        /// </summary>
        /// <param name="Value">集合名</param>
        public override void Append(GeneralObject Value)
        {
            // A Value that is not a DBKey becomes null through "as" and is still added, because
            // IsValidElement always returns true.
            if (IsValidElement(Value as DBKey))
            {
                m_DBKeys.Add(Value as DBKey);
            }
        }
        /// <summary>
        /// 此方法清空在属性描述类集合中的数组名
        /// </summary>
        public override void Clear()
        {
            m_DBKeys.Clear();
        }
        /// <summary>
        /// 返回属性描述类的数量
        /// </summary>
        public override int Count
        {
            get
            {
                return m_DBKeys.Count;
            }
        }
        /// <summary>
        /// 删除属性描述
        /// </summary>
        /// <param name="Index">对象节点</param>
        public override void Delete(object Index)
        {
            m_DBKeys.RemoveAt(GetIntIndex(Index));
        }
        /// <summary>
        /// 向DBNodes添加新属性描述信息的实例
        /// </summary>
        /// <param name="Index">属性描述信息要添加到的位置索引</param>
        /// <param name="Value">属性描述信息值</param>
        public override void Insert(object Index, GeneralObject Value)
        {
            if (IsValidElement(Value as DBKey))
            {
                m_DBKeys.Insert(GetIntIndex(Index), Value as DBKey);
            }
        }
        /// <summary>
        /// 比较节点名是否存在
        /// </summary>
        /// <param name="Value">属性描述值</param>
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
                return m_MetaClassName;
            }
            set
            {
                m_MetaClassName = value;
            }
        }
        /// <summary>
        /// 获取或设定属性描述项名
        /// </summary>
        public override GeneralObject this[object Index]
        {
            get
            {
                return m_DBKeys[GetIntIndex(Index)];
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
        /// 从数据流中读数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            //初始化属性描述项的数量
            int Counter;
            DBKey m_DBKey;
            // The meta class name is read before the count, mirroring SaveToStream, so the two
            // must keep this order.
            System.IO.BinaryReader reader=new AnsiEncodingReader(AStream);
            m_MetaClassName = reader.ReadString();
            Counter = reader.ReadInt32();
            for (int I = 0; I < Counter; ++I)
            {
                m_DBKey = new DBKey();
                m_DBKey.LoadFromStream(AStream);
                Append(m_DBKey);
                m_DBKey = null;
            }
        }
        /// <summary>
        /// 获取对象类型。返回属性描述类集合类型
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                return ObjectTypeEnum.ENTIRETY;
            }
        }
        /// <summary>
        /// 为数据流保存数据记录
        /// </summary>
        /// <param name="AStream">数据流</param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            //保存属性描述项的数量
            int Counter;
            System.IO.BinaryWriter writer = new AnsiEncodingWriter(AStream);
            Counter = m_DBKeys.Count;
            // BinaryWriter.Write(string) throws ArgumentNullException when the meta class name is
            // null, so it must be set before saving.
            writer.Write(m_MetaClassName);
            writer.Write(Counter);
            for (int I = 0; I < Counter; ++I)
            {
                (this[I] as DBKey).SaveToStream(AStream);
            }
        }
        #endregion
    }

}
