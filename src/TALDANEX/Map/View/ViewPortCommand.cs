/*
 * Captures a viewport and a map view. Execute passes the viewport's centre X, Y and Z, world width
 * and height, and angle to the view's SetView, with the last flag set to true.
 */
using TALDANEX.Types;
using TALDANEX.Frame.Commands;

namespace TALDANEX.Map.View
{
    /// <summary>
    /// 视图历史中的一个视图,Execute 把地图视图设回这个视图
    /// </summary>
    public class ViewPortCommand : ICommand
    {
        private ViewPort2D m_ViewPort;
        private MapView m_MapView;

        public ViewPortCommand(ViewPort2D viewPort, MapView mapView)
        {
            m_ViewPort = viewPort;
            m_MapView = mapView;
        }

        public void Execute()
        {
            m_MapView.SetView(m_ViewPort.Center.X, m_ViewPort.Center.Y, m_ViewPort.Center.Z,
                m_ViewPort.WorldWidth, m_ViewPort.WorldHeight, m_ViewPort.Angle, true);
        }
    }
}
