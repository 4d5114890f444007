/*
 * Lays out a tool strip container with the map view filling the middle and a status bar at the
 * bottom. It then builds the application framework on the top tool strip panel and that status
 * bar. The framework's AppFunCtrl and this control's AppFunCtrl property are one instance, and the
 * framework's active map view is this control's view.
 */
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Frame;
using TALDANEX.Map.View;

namespace TALDANEX.Controls.MapClient
{
    /// <summary>
    /// 地图客户端控件:上方是各组的工具条,中间是地图视图,下方是状态条。它持有应用程序框架
    /// </summary>
    public class MapClient : UserControl
    {
        private ToolStripContainer m_ToolStripContainer = new ToolStripContainer();
        private StatusStrip m_StatusBar = new StatusStrip();
        private MapView m_MapView = new MapView();
        private AppFunCtrl m_AppFunCtrl = new AppFunCtrl();
        private TALDANEX.Frame.Application m_Application;

        public MapClient()
        {
            m_ToolStripContainer.Dock = DockStyle.Fill;
            m_MapView.Dock = DockStyle.Fill;
            m_MapView.BackgroundColor = Color.White;
            // Starts with a default coordinate system for display.
            m_MapView.DisplayCoordSystem = new TALDANEX.CoordSystem.CoordSystem();
            m_ToolStripContainer.ContentPanel.Controls.Add(m_MapView);
            m_ToolStripContainer.BottomToolStripPanel.Controls.Add(m_StatusBar);
            Controls.Add(m_ToolStripContainer);

            m_Application = new TALDANEX.Frame.Application(new UI(m_ToolStripContainer.TopToolStripPanel, m_StatusBar));
            // This is the same instance the AppFunCtrl property returns, so a host handler
            // attached there hears calls raised through the framework.
            m_Application.AppFunCtrl = m_AppFunCtrl;
            m_Application.Map.ActivedMapview = m_MapView;
        }

        public TALDANEX.Frame.Application Application
        {
            get { return m_Application; }
        }

        public AppFunCtrl AppFunCtrl
        {
            get { return m_AppFunCtrl; }
        }

        public MapView MapView
        {
            get { return m_MapView; }
        }
    }
}
