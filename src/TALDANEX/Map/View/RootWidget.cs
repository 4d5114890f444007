/*
 * Defines the widget contract of three mouse handlers and an indexed, reorderable widget
 * collection. Also defines a root widget that passes each mouse down, move and up to its children
 * in index order. The handlers return nothing, so no child can stop an event from reaching later
 * ones.
 */
namespace TALDANEX.Map.View
{
    using System.Windows.Forms;

    /// <summary>
    /// 地图上的部件
    /// </summary>
    public interface IWidget
    {
        void OnMouseDown(MouseEventArgs e);
        void OnMouseMove(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
    }

    /// <summary>
    /// 部件集合
    /// </summary>
    public interface IWidgetCollection
    {
        void BringToFront(int index);
        void BringToFront(IWidget widget);
        void Clear();
        int Count { get; }
        void Add(IWidget widget);
        void Insert(IWidget widget, int index);
        IWidget RemoveAt(int index);
        void Remove(IWidget widget);
        IWidget this[int index] { get; set; }
    }

    /// <summary>
    /// 地图视图的根部件:把视图的鼠标事件按前后次序交给子部件,先于地图工具
    /// </summary>
    public class RootWidget : IWidget
    {
        private MapView m_MapView;
        /// <summary>
        /// Kept as the concrete type; callers reach it only through IWidgetCollection.
        /// </summary>
        private WidgetCollection m_ChildWidgets = new WidgetCollection();

        public RootWidget(MapView mapView)
        {
            m_MapView = mapView;
        }

        public IWidgetCollection ChildWidgets
        {
            get { return m_ChildWidgets; }
        }

        public void OnMouseDown(MouseEventArgs e)
        {
            // Count is reread on each pass, so a child that adds or removes widgets during the
            // event changes which later indices are visited.
            for (int i = 0; i < m_ChildWidgets.Count; i++)
                m_ChildWidgets[i].OnMouseDown(e);
        }

        public void OnMouseMove(MouseEventArgs e)
        {
            for (int i = 0; i < m_ChildWidgets.Count; i++)
                m_ChildWidgets[i].OnMouseMove(e);
        }

        public void OnMouseUp(MouseEventArgs e)
        {
            for (int i = 0; i < m_ChildWidgets.Count; i++)
                m_ChildWidgets[i].OnMouseUp(e);
        }
    }
}
