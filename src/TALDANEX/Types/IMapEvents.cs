/*
 * Receives mouse events already put in map terms, each with a MapEventArgs holding window and
 * world positions, keys and the view port. Unlike the raw interface, it adds Enter and Hover.
 */
namespace TALDANEX.Types
{
    /// <summary>
    /// 地图工具接收的地图鼠标事件
    /// </summary>
    public interface IMapEvents
    {
        void MouseClick(object sender, MapEventArgs e);
        void MouseDoubleClick(object sender, MapEventArgs e);
        void MouseDown(object sender, MapEventArgs e);
        void MouseEnter(object sender, MapEventArgs e);
        void MouseHover(object sender, MapEventArgs e);
        void MouseLeave(object sender, MapEventArgs e);
        void MouseMove(object sender, MapEventArgs e);
        void MouseUp(object sender, MapEventArgs e);
    }
}
