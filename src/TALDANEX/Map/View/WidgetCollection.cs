/*
 * Keeps an ordered list of widgets in which index 0 is the front: BringToFront moves an entry
 * there and shifts the entries before it back one place. Lookups by widget compare references and
 * stop at the first match, so a widget added twice is moved or removed one occurrence at a time.
 * Some index-based members check bounds themselves, while others leave it to ArrayList, which
 * throws.
 */
namespace TALDANEX.Map.View
{
    using System;
    using System.Collections;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// ?部??控件集合?
    /// </summary>
    public class WidgetCollection : IWidgetCollection
    {
        /// <summary>
        /// An untyped list; Add, Insert and the indexer accept only IWidget, so entries are widgets
        /// or null, and reads cast back with as.
        /// </summary>
        private ArrayList m_ChildWidgets = new ArrayList();

        /// <summary>
        /// ?始化?部?控件集合对象???
        /// </summary>
        public WidgetCollection()
        {
        }

        /// <summary>
        /// 将?部?控件置于二?制的最上?
        /// </summary>
        /// <param name="index">二?制中的索引号</param>
        public void BringToFront(int index)
        {
            // An out-of-range index throws from ArrayList before the null check; a null entry is
            // left in place.
            IWidget widget = m_ChildWidgets[index] as IWidget;
            if (widget != null)
            {
                m_ChildWidgets.RemoveAt(index);
                // Removal comes first, then insertion at 0: for [A, B, C] and index 2 this gives
                // [C, A, B], since A and B each move back one place.
                m_ChildWidgets.Insert(0, widget);
            }
        }

        /// <summary>
        /// 将?部?控件置于最上?
        /// </summary>
        /// <param name="widget">?部?控件</param>
        public void BringToFront(IWidget widget)
        {
            int index = -1;
            for (int i = 0; i < m_ChildWidgets.Count; i++)
            {
                IWidget ChildWidgets = m_ChildWidgets[i] as IWidget;
                if (ChildWidgets != null)
                {
                    if (ChildWidgets == widget)
                    {
                        index = i;
                        break;
                    }
                }
            }
            // Index 0 means the widget is already at the front and -1 means it was not found; both
            // leave the list unchanged.
            if (index > 0)
            {
                this.BringToFront(index);
            }
        }

        /// <summary>
        /// 清空集合
        /// </summary>
        public void Clear()
        {
            m_ChildWidgets.Clear();
        }

        /// <summary>
        /// ?部?控件个数。
        /// </summary>
        public int Count
        {
            get
            {
                return m_ChildWidgets.Count;
            }
        }

        /// <summary>
        /// 将?部?控件添加到集合???
        /// </summary>
        /// <param name="widget">?部?控件</param>
        public void Add(IWidget widget)
        {
            m_ChildWidgets.Add(widget);
        }

        /// <summary>
        /// ?部?控件插入??定位置。
        /// </summary>
        /// <param name="widget">?部?控件</param>
        /// <param name="index">插入位置</param>
        public void Insert(IWidget widget, int index)
        {
            // An index equal to Count appends; a larger index is ignored without error, while a
            // negative one reaches ArrayList and throws.
            if (index <= m_ChildWidgets.Count)
            {
                m_ChildWidgets.Insert(index, widget);
            }
        }

        /// <summary>
        /// 移?二?制?部??控件
        /// </summary>
        /// <param name="index">二?制?部?控件?引</param>
        IWidget IWidgetCollection.RemoveAt(int index)
        {
            // Only the upper bound is checked: an index at or past Count returns null, and a
            // negative one throws from ArrayList; a null return can also mean a null entry was
            // removed.
            if (index < m_ChildWidgets.Count)
            {
                IWidget widget = m_ChildWidgets[index] as IWidget;
                m_ChildWidgets.RemoveAt(index);
                return widget;
            }
            else
                return null;
        }

        /// <summary>
        /// 移?指定?部?控件
        /// </summary>
        /// <param name="widget">?部?控件</param>
        public void Remove(IWidget widget)
        {
            int indx = -1;
            for (int i = 0; i < m_ChildWidgets.Count; i++)
            {
                IWidget ChildWidgets = m_ChildWidgets[i] as IWidget;
                if (ChildWidgets != null)
                {
                    if (ChildWidgets == widget)
                    {
                        indx = i;
                        break;
                    }
                }
            }
            // Only the first matching reference is removed; a widget that is not in the list is
            // ignored.
            if (indx >= 0)
            {
                m_ChildWidgets.RemoveAt(indx);
            }
        }

        /// <summary>
        /// ?部?控件索引。
        /// </summary>
        public IWidget this[int index]
        {
            get
            {
                // Returns null for a null entry; an out-of-range index throws.
                return m_ChildWidgets[index] as IWidget;
            }
            set
            {
                m_ChildWidgets[index] = value;
            }
        }
    }
}
