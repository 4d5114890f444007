/*
 * Keeps an ordered list of InfoGain objects and exposes it through the CollectionObject members:
 * append, insert, delete, clear, count and an indexer. A position can be given either as an int or
 * as an object ID string, and GetIntIndex turns both into a list position. SaveToStream writes the
 * meta class name, the item count and then each item in list order. LoadFromStream reads the same
 * layout back, appending items as it goes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity
{
	/// <summary>
	/// 信息量集合
	/// </summary>
    [Serializable]
    public class InfoGains : CollectionObject
    {
        #region 变量定义
        private string m_MetaClassName;//元类名    
        #endregion

        /// <summary>
        /// An int is used directly as the position, a string is searched as an ObjectID with the
        /// first match winning, and any other type throws. A null Index throws on GetType. Example:
        /// with items whose IDs are "a", "b", "b", the string "b" gives 1.
        /// </summary>
        public int GetIntIndex(object Index)
        {
            int i = 0;
            int size = this.Count;

            if (Index.GetType() == typeof(int))
            {
                i = (int)Index;
            }
            else if (Index.GetType() == typeof(string))
            {
                string Id = (string)Index;
                // A string with no match returns -1 straight away, skipping the negative check
                // below. The list calls that receive it then raise their own out-of-range
                // exception.
                i = -1;
                for (int j = 0; j <= size - 1; j++)
                {
                    if (Id == m_InfoGains[j].ObjectID)
                    {
                        i = j;
                        break;
                    }
                }
                return i;
            }
            else
            {
                throw (new Exception(string.Format("错误索引类型", i)));
            }
            // Only reached for int input. A negative position throws here, while a position past
            // the end is left for the list to reject.
            if (i < 0)
            {
                throw (new Exception(string.Format("索引下的对象不存在", i)));
            }
            return i;
        }

        #region 方法定义
        /// <summary>
        /// Backing store that every member reads and writes.
        /// </summary>
        private List<InfoGain> m_InfoGains = new List<InfoGain>();
        public InfoGains()
        { 
            
        }



        //添加一个值
        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                // The as cast stores null for any value that is not an InfoGain, because
                // IsValidElement accepts every value.
                m_InfoGains.Add(Value as InfoGain);
            }
        }
        //清空集合中的所有值
        public override void Clear()
        {
            m_InfoGains.Clear();
        }
        //当前该集合中的对象数
        public override int Count
        {
            get
            {
                return m_InfoGains.Count;
            }
        }
        //删除一个对象
        public override void Delete(object Index)
        {
            m_InfoGains.RemoveAt(this.GetIntIndex(Index));
        }
        //插入一个值
        public override void Insert(object Index, GeneralObject Value)
        {
            if (IsValidElement(Value))
            {
                // The resolved position becomes the new item's slot, and items from there on shift
                // one place. With a string ID, the new item lands just before the matching item.
                m_InfoGains.Insert(GetIntIndex(Index), Value as InfoGain);
            }
        }
        //判断是否是有效的对象
        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }
        //元素定义
        public override GeneralObject this[object Index]
        {
            get
            {
                return m_InfoGains[this.GetIntIndex(Index)];
            }
        }
        //元类名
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
        //类型操作
        //返回类型名
        public override string GetTypeName()
        {
            return null;
        }

        //从流中加载
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            // Reads the meta class name, then the item count as an int, then that many InfoGain
            // records, each read by InfoGain itself from the same stream.
            BinaryReader br = new AnsiEncodingReader(AStream);

            m_MetaClassName = br.ReadString();
            int AStreamSize = br.ReadInt32();
            InfoGain infoGain;
            for (int i = 0; i < AStreamSize; i++)
            {
                infoGain = new InfoGain();
                infoGain.LoadFromStream(AStream);
                // Items are appended to whatever the list already holds, because nothing is
                // cleared first.
                Append(infoGain);
                infoGain = null;
            }

        }

        //类型
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                return ObjectTypeEnum.DBObjectSet;
            }
        }
        /// <summary>
        /// 保存到流中
        /// </summary>
        /// <param name="AStream"></param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            BinaryWriter bw = new AnsiEncodingWriter(AStream);
            int AStreamSize;
            AStreamSize = m_InfoGains.Count;

            // The count is written after the name, which is the order LoadFromStream expects.
            bw.Write(m_MetaClassName);
            bw.Write(AStreamSize);
            // this[i] boxes i as an int, so GetIntIndex uses it directly as the position.
            for (int i = 0; i < AStreamSize; i++)
            {
                (this[i] as InfoGain).SaveToStream(AStream);
            }
        }
        #endregion
    }
}
