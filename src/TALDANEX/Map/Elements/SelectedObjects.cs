/*
 * Keeps sets of objects that the map view draws in a fixed render style: selected, highlighted or
 * flashing. The base class stores the objects in a synchronized list with a changed flag.
 * Subclasses alter the list and raise the flag, and the view's next Update call clears the flag
 * and asks for a redraw, after which Render draws every GeometryElement in the set. FlashObjects
 * makes one object blink by toggling it in and out of the list on the calling thread.
 */
using System.Collections;
using System.Drawing;
using TALDANEX.Frame;
using TALDANEX.Map.Rendering;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.Elements
{
    /// <summary>
    /// 按某种渲染样式绘制的对象集合,作为地图视图的临时对象
    /// </summary>
    public class RenderObjects : BaseExtension, IRenderable2D
    {
        /// <summary>
        /// ArrayList.Synchronized locks each individual call, so the view thread and the thread
        /// that adds or removes objects can both use it; enumeration still needs the snapshot taken
        /// in Render.
        /// </summary>
        protected ArrayList m_Objects = ArrayList.Synchronized(new ArrayList());
        private RenderStyle m_RenderStyle;
        private bool m_IsInitialized;
        /// <summary>
        /// 集合变过,视图下次更新时重画
        /// </summary>
        protected bool m_Changed;

        protected RenderObjects(RenderStyle renderStyle)
        {
            m_RenderStyle = renderStyle;
        }

        public int Count
        {
            get { return m_Objects.Count; }
        }

        public object this[int index]
        {
            get { return m_Objects[index]; }
        }

        public bool Contains(object obj)
        {
            return m_Objects.Contains(obj);
        }

        public RenderStyle RenderStyle
        {
            get { return m_RenderStyle; }
            set { m_RenderStyle = value; }
        }

        public bool IsInitialized
        {
            get { return m_IsInitialized; }
            set { m_IsInitialized = value; }
        }

        public void Initialize(DrawArgs2D drawArgs)
        {
            m_IsInitialized = true;
        }

        /// <summary>
        /// 视图定时更新临时对象;集合变了就让视图重画
        /// </summary>
        public void Update(DrawArgs2D drawArgs)
        {
            if (!m_Changed)
                return;
            m_Changed = false;
            drawArgs.Renderable.IsRender = true;
        }

        public virtual void Render(DrawArgs2D drawArgs)
        {
            // Iterates a copy so that objects added or removed meanwhile cannot break the loop.
            // Items that are not a GeometryElement stay in the set but are not drawn.
            foreach (object obj in m_Objects.ToArray())
            {
                GeometryElement element = obj as GeometryElement;
                if (element != null)
                    element.Render(drawArgs, m_RenderStyle);
            }
        }
    }

    /// <summary>
    /// 选择集
    /// </summary>
    public class SelectedObjects : RenderObjects
    {
        public event SelectedEventHandler MouseClick;

        public SelectedObjects()
            : base(RenderStyle.Selected)
        {
        }

        public void Add(object obj)
        {
            m_Objects.Add(obj);
            m_Changed = true;
        }

        public void Remove(object obj)
        {
            m_Objects.Remove(obj);
            m_Changed = true;
        }

        public void Clear()
        {
            m_Objects.Clear();
            m_Changed = true;
        }

        /// <summary>
        /// 选择工具确认选择后调用,通知选择集的监听者
        /// </summary>
        public void OnMouseClick()
        {
            if (MouseClick != null)
                MouseClick();
        }
    }

    /// <summary>
    /// 高亮集
    /// </summary>
    public class HighlightObjects : RenderObjects
    {
        public event AddHighlightObjects AddObject;

        public HighlightObjects()
            : base(RenderStyle.HighBright)
        {
        }

        /// <summary>
        /// AddObject listeners are told only after the object is already in the set; clearing the
        /// set raises no event.
        /// </summary>
        public void AddHighlightObject(object obj)
        {
            m_Objects.Add(obj);
            m_Changed = true;
            if (AddObject != null)
                AddObject(obj);
        }

        public void ClearHighlightObject()
        {
            m_Objects.Clear();
            m_Changed = true;
        }
    }

    /// <summary>
    /// 闪烁集:Add 把对象在 FlashTime 秒内每秒闪烁 FlashFreq 次,闪完才返回;stopFlash 清空
    /// </summary>
    public class FlashObjects : RenderObjects
    {
        private int m_FlashFreq = 1;
        private int m_FlashTime = 1;
        private Color m_FillColor;

        public FlashObjects()
            : base(RenderStyle.HighBright)
        {
        }

        public int FlashFreq
        {
            get { return m_FlashFreq; }
            set { m_FlashFreq = value; }
        }

        public int FlashTime
        {
            get { return m_FlashTime; }
            set { m_FlashTime = value; }
        }

        /// <summary>
        /// 闪烁时的填充色
        /// </summary>
        public Color FillColor
        {
            get { return m_FillColor; }
            set { m_FillColor = value; }
        }

        /// <summary>
        /// Blocks the caller for about FlashTime seconds: each of the FlashFreq × FlashTime rounds
        /// shows the object for interval ms and then hides it for interval ms. With FlashFreq 2 and
        /// FlashTime 3, interval is 250 and there are 6 rounds of 500 ms, 3000 ms in all. A
        /// FlashFreq of zero or less runs no rounds; Max only guards the division.
        /// </summary>
        public void Add(object obj)
        {
            int interval = 500 / System.Math.Max(m_FlashFreq, 1);
            for (int i = 0; i < m_FlashFreq * m_FlashTime; i++)
            {
                m_Objects.Add(obj);
                m_Changed = true;
                System.Threading.Thread.Sleep(interval);
                m_Objects.Remove(obj);
                m_Changed = true;
                System.Threading.Thread.Sleep(interval);
            }
        }

        public void stopFlash()
        {
            m_Objects.Clear();
            m_Changed = true;
        }

        public override void Render(DrawArgs2D drawArgs)
        {
            Color fillColor = drawArgs.HighlightFillColor;
            // The fill color is swapped in only for this draw and then restored, so other sets
            // drawn in the same HighBright style keep the shared color.
            drawArgs.HighlightFillColor = m_FillColor;
            base.Render(drawArgs);
            drawArgs.HighlightFillColor = fillColor;
        }
    }
}
