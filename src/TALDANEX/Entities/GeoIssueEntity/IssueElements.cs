/*
 * Holds an ordered list of IssueElement objects behind the CollectionObject interface. A position
 * can be given either as an int or as an element's ObjectID string. GetIntIndex resolves both
 * forms and is used by Delete, Insert and the indexer. SaveToStream writes the meta class name,
 * the item count and each element's own record in order. LoadFromStream reads the same layout and
 * appends each element it builds.
 */
using System;
using System.Collections.Generic;
using System.IO; 
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Entities.GeoIssueEntity
{
	/// <summary>
	/// 上报要素集合
	/// </summary>
    [Serializable]
    public class IssueElements : CollectionObject
    {
        #region 变量定义
        private string m_MetaClassName;//元类名
        /// <summary>
        /// Declared as a list of GeneralObject, but Append and Insert cast every value to
        /// IssueElement before adding it.
        /// </summary>
        private List<GeneralObject> m_IssueElements = new List<GeneralObject>();
        #endregion

        #region 构造方法
        //构造函数
        public IssueElements()
        {
            if (m_IssueElements == null)
                m_IssueElements = new List<GeneralObject>();
        }
        #endregion


        /// <summary>
        /// 得到下标
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public int GetIntIndex(object Index)
        {
            // An int is returned as given with no range check. A null Index throws on GetType.
            if (Index.GetType() == typeof(int))
            {

                return (int)Index;
            }
            else if (Index.GetType() == typeof(string))
            {
                int i = this.Count;
                string ID = (string)Index;
                int index = -1;
                // The loop has no break, so with duplicate IDs the last match wins: for IDs "a",
                // "b", "b", the string "b" gives 2. Each lookup goes through the indexer with an
                // int, which resolves without recursion.
                for (int j = 0; j <= i - 1; j++)
                {
                    if (string.Compare(ID, ((IssueElement)this[j]).ObjectID) == 0)
                        index = j;
                }
                // An unmatched ID throws with the ID in the message, so a string lookup never
                // returns -1.
                if (index < 0)
                    throw (new Exception(string.Format("{0}索引下的对象不存在", ID)));
                return index;
            }
            else
                throw (new Exception("错误索引类型"));
        }

        #region 方法定义
        //添加一个值
        public override void Append(GeneralObject Value)
        {
            if (this.IsValidElement(Value))
            {
                // The cast throws InvalidCastException for any value that is not an IssueElement,
                // even though IsValidElement accepts every value.
                IssueElement nm_IssueElement = (IssueElement)Value;
                m_IssueElements.Add(nm_IssueElement);
            }
        }
        //清空集合中的所有值
        public override void Clear()
        {
            m_IssueElements.Clear();
        }

        //属性定义
        //当前该集合中的对象数
        public override int Count
        {
            get
            {
                return m_IssueElements.Count;
            }
        }
        //删除一个对象
        public override void Delete(object Index)
        {
            m_IssueElements.RemoveAt(GetIntIndex(Index));
        }
        //插入一个值
        public override void Insert(object Index, GeneralObject Value)
        {
            // Insert skips IsValidElement and relies on the cast alone. The resolved position
            // becomes the new item's slot, and later items shift one place.
            m_IssueElements.Insert(GetIntIndex(Index), (IssueElement)Value);
        }
        /// <summary>
        /// 保存到流中
        /// </summary>
        /// <param name="AStream"></param>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            BinaryWriter br = new AnsiEncodingWriter(AStream);
            int num = m_IssueElements.Count;
            // Layout: meta class name, count as int, then each element's record written by the
            // element itself on the same stream.
            br.Write(this.m_MetaClassName);
            br.Write(num);
            for (int i = 0; i <= num - 1; i++)
            {
                ((IssueElement)this[i]).SaveToStream(AStream);
            }
        }
        //从流中加载
        public override void LoadFromStream(System.IO.Stream AStream)
        {
            BinaryReader br = new AnsiEncodingReader(AStream);
            this.m_MetaClassName = br.ReadString();

            // The count read here fixes how many IssueElement records follow.
            int num = br.ReadInt32();
            for (int i = 0; i <= num - 1; i++)
            {
                IssueElement obj = new IssueElement();
                obj.LoadFromStream(AStream);
                // Appends to whatever the list already holds, because LoadFromStream does not
                // clear it first.
                this.Append(obj);
                obj = null;
            }
        }
        //判断是否是有效的对象
        public override bool IsValidElement(GeneralObject Value)
        {
            return true;
        }

        //属性定义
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
        //元素定义
        public override GeneralObject this[object Index]
        {
            get
            {
                int j = this.GetIntIndex(Index);

                // Only an int index of -1 reaches this null return. An unknown string throws in
                // GetIntIndex, and other out-of-range ints throw from the list.
                if (j == -1)
                {
                    return null;
                }
                else
                {
                    return (IssueElement)m_IssueElements[j];
                }
            }
        }

        //类型操作
        //返回类型名
        public override string GetTypeName()
        {
            return null;
        }

        //类型
        public override ObjectTypeEnum ObjectType
        {
            get
            {
                // Marks this object as a set, unlike the single-object entities, which report
                // DBObject.
                return ObjectTypeEnum.DBObjectSet;
            }
        }
        #endregion

        #region 剪贴板操作
        //将集合的内容复制到剪贴板中
        public void CopyToClipboard()
        {
            throw (new Exception("该接口未实现。"));

        }
        //从剪贴板中获取对象
        public void GetFromClipboard()
        {
            throw (new Exception("该接口未实现。"));
        }
        //判断剪贴板中是否存在对象
        public bool HasCopyInClipboard()
        {
            throw (new Exception("该接口未实现。"));

        }
        #endregion
    }
}
