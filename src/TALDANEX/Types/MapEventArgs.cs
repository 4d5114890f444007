/*
 * Bundles one map input event: key and modifier state, mouse button, click count, wheel delta, the
 * view port in effect, and the pointer position in both window pixels and world coordinates. Every
 * stored value has a setter, so an instance made by the parameterless constructor starts at
 * defaults and can be filled in step by step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALDANEX.Types
{
    /// <summary>
    /// 地图鼠标、键盘事件参数: 窗口坐标与世界坐标
    /// </summary>
    public class MapEventArgs : EventArgs
    {
        private Keys m_KeyCode;
        private bool m_Alt;
        private bool m_Ctrl;
        private bool m_Shift;
        private ViewPort2D m_ViewPoint2D;
        private MouseButtons m_Button;
        private int m_Clicks;
        private int m_Delta;
        private Point m_WindowLocation;
        private PointD m_WorldLocation;

        public MapEventArgs() { }

        /// <summary>
        /// Takes the values in field order; nothing is checked or derived.
        /// </summary>
        public MapEventArgs(Keys keyCode, bool alt, bool ctrl, bool shift, ViewPort2D viewPort, MouseButtons button, int clicks, int delta, Point windowLocation, PointD worldLocation)
        {
            m_KeyCode = keyCode;
            m_Alt = alt;
            m_Ctrl = ctrl;
            m_Shift = shift;
            m_ViewPoint2D = viewPort;
            m_Button = button;
            m_Clicks = clicks;
            m_Delta = delta;
            m_WindowLocation = windowLocation;
            m_WorldLocation = worldLocation;
        }

        public Keys KeyCode { get { return m_KeyCode; } set { m_KeyCode = value; } }
        public bool Alt { get { return m_Alt; } set { m_Alt = value; } }
        public bool Ctrl { get { return m_Ctrl; } set { m_Ctrl = value; } }
        public bool Shift { get { return m_Shift; } set { m_Shift = value; } }
        /// <summary>
        /// Holds a reference to the view port object, so later changes to that object show through
        /// here.
        /// </summary>
        public ViewPort2D ViewPoint2D { get { return m_ViewPoint2D; } set { m_ViewPoint2D = value; } }
        public MouseButtons Button { get { return m_Button; } set { m_Button = value; } }
        public int Clicks { get { return m_Clicks; } set { m_Clicks = value; } }
        public int Delta { get { return m_Delta; } set { m_Delta = value; } }
        public Point WindowLocation { get { return m_WindowLocation; } set { m_WindowLocation = value; } }
        public PointD WorldLocation { get { return m_WorldLocation; } set { m_WorldLocation = value; } }

        // 以下为窗口坐标与世界坐标的分量
        public int WindowX { get { return m_WindowLocation.X; } }
        /// <summary>
        /// Read-only; to move the window position, assign WindowLocation as a whole.
        /// </summary>
        public int WindowY { get { return m_WindowLocation.Y; } }
        /// <summary>
        /// Writes straight into the stored PointD. This compiles because m_WorldLocation is a
        /// field; assigning WorldLocation.X through the property would not compile.
        /// </summary>
        public double WorldX { get { return m_WorldLocation.X; } set { m_WorldLocation.X = value; } }
        public double WorldY { get { return m_WorldLocation.Y; } set { m_WorldLocation.Y = value; } }
        public double WorldZ { get { return m_WorldLocation.Z; } set { m_WorldLocation.Z = value; } }
    }
}
