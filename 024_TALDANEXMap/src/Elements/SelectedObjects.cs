using System.Collections;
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
        protected ArrayList m_Objects = ArrayList.Synchronized(new ArrayList());
        private RenderStyle m_RenderStyle;
        private bool m_IsInitialized;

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

        public void Update(DrawArgs2D drawArgs)
        {
        }

        public void Render(DrawArgs2D drawArgs)
        {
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
        }

        public void Remove(object obj)
        {
            m_Objects.Remove(obj);
        }

        public void Clear()
        {
            m_Objects.Clear();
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

        public void AddHighlightObject(object obj)
        {
            m_Objects.Add(obj);
            if (AddObject != null)
                AddObject(obj);
        }

        public void ClearHighlightObject()
        {
            m_Objects.Clear();
        }
    }
}
