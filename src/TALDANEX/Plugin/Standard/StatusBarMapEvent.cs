/*
 * Shows the mouse position in the status bar as the pointer moves over the map, and resets the
 * selection-count label. The constructor sets that label to zero, tints the status bar, loads the
 * meta classes for the connection's system, and routes clicks on selected objects to XianShi.
 * MouseMove converts the world location from the active view's display coordinate system into
 * coordSystem. It then writes either degrees-minutes-seconds longitude and latitude, or projected
 * X/Y followed by derived longitude and latitude, into the "ToolStripStatusLabel" item.
 * FormatConversion builds the degree text and SpaceCount pads each value. MouseUp restores the
 * zero-count text when nothing is selected.
 */
using System;
using TALDANEX.Types;


namespace TALDANEX.Plugin.Standard
{
    /// <summary>
    /// 状态栏地图事件
    /// </summary>
    public partial class StatusBarMapEvent : TALDANEX.Types.IMapEvents 
    {
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Target system for the displayed coordinates. It starts as a new CoordSystem and can be
        /// replaced through CooordSystem. Its CoordSystemType chooses the geographic or projected
        /// branch in MouseMove and the padding width in SpaceCount.
        /// </summary>
        private TALDANEX.CoordSystem.CoordSystem coordSystem;


        /// <summary>
        /// Light background colour, applied to the status bar once in the constructor.
        /// </summary>
        private System.Drawing.Color color = System.Drawing.Color.FromArgb(239, 239, 224);
        TALDANEX.Entities.DataClass.MetaClasses m_MetaClasses ;
        /// <summary>
        /// Read in MouseMove, where null is checked before ToString is called on it.
        /// </summary>
        private object tooltip;

        public StatusBarMapEvent(TALDANEX.Frame.Application application)
        {
            m_Application = application;
            // Initial selection-count text. MouseUp writes the same text, without the leading
            // space, when the selection becomes empty.
            m_Application.UI.StatusBar.Items["m_ToolStripStatusLabel1"].Text = " 共选中 0 个元素 ";
            coordSystem = new TALDANEX.CoordSystem.CoordSystem();

            // This agent is built to reach the connection's SystemID, which selects the meta
            // classes loaded on the next line.
            TALDANEX.Server.Agent.ServerCallAgent m_ServerCallAgent = new TALDANEX.Server.Agent.ServerCallAgent(m_Application.Connection);
            m_MetaClasses = m_Application.MetaClassMGR.GetMetaClasses(m_ServerCallAgent.Connection.SystemID);
            m_Application.UI.StatusBar.BackColor = color;
            m_Application.Map.SelectedObjects.MouseClick += new TALDANEX.Map.Elements.SelectedEventHandler(XianShi);
        }

        /// <summary>
        /// Write-only. Replacing the system changes both the conversion target and the output
        /// format of later MouseMove calls.
        /// </summary>
        public TALDANEX.CoordSystem.CoordSystem CooordSystem
        {
            set
            {
                this.coordSystem = value;
            }
        }

        void TALDANEX.Types.IMapEvents.MouseClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        void TALDANEX.Types.IMapEvents.MouseDoubleClick(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        void TALDANEX.Types.IMapEvents.MouseDown(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        void TALDANEX.Types.IMapEvents.MouseEnter(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        void TALDANEX.Types.IMapEvents.MouseHover(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }

        void TALDANEX.Types.IMapEvents.MouseLeave(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标跟随显示地理坐标方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        void TALDANEX.Types.IMapEvents.MouseMove(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            // Any exception from the conversion or the UI updates is caught by the empty catch, so
            // the label keeps its previous text for that move.
            try
            {
                double x = 0, y = 0, z = 0;
                x = mapEventArgs.WorldLocation.X;
                y = mapEventArgs.WorldLocation.Y;
                z = mapEventArgs.WorldLocation.Z;
                // The transform runs only when the view's display system differs from coordSystem,
                // and it rewrites x, y and z in place.
                if (!m_Application.Map.ActivedMapview.DisplayCoordSystem.Equals(coordSystem))
                {
                    m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(ref x, ref y, ref z, coordSystem);
                }
                //投影坐标转化为地理坐标
                if (coordSystem.CoordSystemType == TALDANEX.CoordSystem.CoordSystemType.Geographic)
                {
                    string s = "";
                    // Values outside ±180 longitude or ±90 latitude replace the label text with
                    // spaces and return before any degree formatting.
                    if (x > 180 || x < -180 || y > 90 || y < -90)
                    {

                        if (m_Application.Map.SelectedObjects.Count == 0 || m_Application.Map.SelectedObjects.Count > 1 || (tooltip != null && tooltip.ToString() == "1"))
                            m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + "     ";
                        else
                            m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + "     ";
                        return;
                    }
                    // Example: x = 116.5 formats as "116°30′00″", which SpaceCount then pads.
                    string strX = FormatConversion(x);
                    string strY = FormatConversion(y);
                    s = " 经度: " + SpaceCount(strX);
                    s += " 纬度: " + SpaceCount(strY);
                    if (m_Application.Map.SelectedObjects.Count == 0 || m_Application.Map.SelectedObjects.Count > 1 || (tooltip != null && tooltip.ToString() == "1"))
                        m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + "   ";
                    else
                        m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + "   ";

                }
                else
                {
                    //投影坐标显示
                    if (coordSystem.CoordSystemType == TALDANEX.CoordSystem.CoordSystemType.Projection)
                    {

                        string s = "";
                        // Projected values beyond ±33554432 on either axis replace the label with
                        // spaces and return early.
                        if (x > 33554432 || x < -33554432 || y > 33554432 || y < -33554432)
                        {

                            if (m_Application.Map.SelectedObjects.Count == 0 || m_Application.Map.SelectedObjects.Count > 1 || (tooltip != null && tooltip.ToString() == "1"))
                                m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + "         ";
                            else
                                m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + "         ";
                            return;
                        }
                        // With "##.000", 500000.1234 becomes "500000.123" (10 characters), so
                        // SpaceCount appends 12 - 10 + 1 = 3 spaces.
                        s = " X: " + SpaceCount(x.ToString("##.000"));
                        s += " Y: " + SpaceCount(y.ToString("##.000"));
                        //地理坐标

                        coordSystem.Transform(ref x, ref y, ref z, TALDANEX.CoordSystem.TransformOption.ProjectionToGeographic);
                        // After the projection-to-geographic transform, x and y are in degrees.
                        // Values outside ±180 or ±90 become NaN, which FormatConversion prints as
                        // "NaN°00′00″".
                        double m_x = x;
                        double m_y = y;
                        if (x > 180 || x < -180)
                            m_x = Double.NaN;
                        if (y > 90 || y < -90)
                            m_y = Double.NaN;
                        string strX = FormatConversion(m_x);
                        string strY = FormatConversion(m_y);
                        // The geographic part follows the projected part in the same label,
                        // separated by "|".
                        string d = "|  经度: " + SpaceCount(strX);
                        d += "  纬度: " + SpaceCount(strY);

                        // Every selection-count branch below, including the inner try and catch,
                        // writes the same s + d text.
                        if (m_Application.Map.SelectedObjects.Count == 0)
                            m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + d;
                        else if (m_Application.Map.SelectedObjects.Count > 1)
                            m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + d;

                        else
                        {
                            try
                            {

                                if (tooltip != null && tooltip.ToString().Length < 2)
                                {
                                    m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + d;
                                }
                                else
                                {
                                    m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + d;
                                }
                            }
                            catch
                            {
                                m_Application.UI.StatusBar.Items["ToolStripStatusLabel"].Text = s + d;
                            }
                        }
                    }

                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// 空格补齐控制方法
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private string SpaceCount(object obj)
        {
            // Appends num + 1 spaces. Here num is 12 in projected mode or 13 otherwise, minus the
            // untrimmed string length. For example, "116°30′00″" (10 characters) in geographic
            // mode gets 13 - 10 + 1 = 4 spaces. When num is below zero, the loop adds nothing.
            string s = obj.ToString().Trim();
            int num = 0;
            if (coordSystem.CoordSystemType == TALDANEX.CoordSystem.CoordSystemType.Projection)
                num = 12 - obj.ToString().Length;
            else
                num = 13 - obj.ToString().Length;
            for (int i = 0; i <= num; i++)
            {
                s += " ";
            }
            return s;

        }
        /// <summary>
        /// 转换经纬度格式方法
        /// </summary>
        /// <param name="coord"></param>
        /// <returns></returns>
        private string FormatConversion(double coord)
        {
            string result = "";
            // The split relies on '.' appearing in the default ToString output, so the result
            // depends on the current culture's decimal separator. A whole number such as 30 yields
            // "30°00′00″".
            if ((coord.ToString().IndexOf('.')) == -1)
            {
                result = coord.ToString() + "°00′00″";
            }
            else
            {
                // Degrees are the text before '.', so the sign stays on the degrees while minutes
                // use the absolute difference. For example, -116.5 gives "-116°" and then 30
                // minutes.
                result = coord.ToString().Substring(0, coord.ToString().IndexOf('.')) + "°";

                double minute = System.Math.Abs(coord - Convert.ToDouble(coord.ToString().Substring(0, coord.ToString().IndexOf('.')))) * 60;
                //除了度
                if ((minute.ToString().IndexOf('.')) == -1)
                {
                    result += minute + "′00″";
                }
                else
                {
                    result = result + minute.ToString().Substring(0, minute.ToString().IndexOf('.')) + "′";
                    // Seconds come from the fractional part of the minutes. For example, 116.51
                    // gives minute ≈ 30.6, which prints "30′", and second ≈ 36.
                    double second = (minute - Convert.ToDouble(minute.ToString().Substring(0, minute.ToString().IndexOf('.')))) * 60;
                    if ((second.ToString().IndexOf('.')) == -1)
                    {
                        result = result + second.ToString() + "″";
                    }
                    else
                    {
                        // "##.000" prints three decimals and drops the leading zero below one, so
                        // 0.5 prints as ".500″".
                        result = result + second.ToString("##.000") + "″";
                    }
                }
            }
            return result;
        }

        void TALDANEX.Types.IMapEvents.MouseUp(object sender, TALDANEX.Types.MapEventArgs mapEventArgs)
        {
            // Only an empty selection resets the count label here.
            if (m_Application.Map.SelectedObjects.Count == 0)
            {
                m_Application.UI.StatusBar.Items["m_ToolStripStatusLabel1"].Text = "共选中 0 个元素 ";

            }
        }
    }
}
