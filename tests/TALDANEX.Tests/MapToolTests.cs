/*
 * UI tests for the map tools. Each test puts a map client in a real form over a layer with two
 * adjacent squares, selects a tool, and drives it by calling the view's protected mouse and key
 * handlers through reflection. It then checks the view's centre, height or angle, the selection,
 * or the last element on the drawing layer. The constructor joins the in-process server that
 * ServerTests starts and loads the admin user's environment settings, so tools that read settings
 * or save features reach that server. Drawing repeats the host's two-step setup of opening a
 * drawing layer and then naming a tool in style XML, and helpers such as Field, Strip and Parts
 * read tool state by private field name.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TALDANEX.Controls.MapClient;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.Map.MapTool;
using TALDANEX.Map.View;
using TALDANEX.Types;
using Xunit;

namespace TALDANEX.Tests
{
    // 窗口中的地图客户端,图层上有两个相邻的 10x10 正方形 (0,0)-(10,10) 与 (10,0)-(20,10);鼠标事件送给视图
    public class MapToolTests : IDisposable
    {
        readonly MapClient m_Client;
        readonly FeatureLayer m_Layer = new FeatureLayer();
        MapView View { get { return m_Client.MapView; } }
        TALDANEX.Frame.Application App { get { return m_Client.Application; } }

        public MapToolTests()
        {
            // The view's world-to-window transform depends on the real window size. With a 400 by
            // 300 client area and the 40 by 30 world view set below, one world unit is 10 pixels.
            Form form = new Form();
            form.ClientSize = new Size(400, 300);
            m_Client = new MapClient();
            m_Client.Dock = DockStyle.Fill;
            form.Controls.Add(m_Client);
            form.Show();
            // 服务器与 ServerTests 共用一个(本进程中,127.0.0.1)
            App.Connection = ((TALDANEX.Server.Agent.ServerCallAgent)typeof(ServerTests).GetMethod("Agent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null)).Connection;
            App.Connection.SystemID = "1";
            // 用户的环境设置来自服务器
            App.Environment.Setting.LoadValues(new TALDANEX.Server.Agent.ServerCallAgent(App.Connection).LoadEnvironmentInfo("admin"));
            // Square(0) covers (0,0)-(10,10) and Square(10) covers (10,0)-(20,10), so the two
            // squares share the edge x = 10.
            m_Layer.GeometryElements.Add(Square(0));
            m_Layer.GeometryElements.Add(Square(10));
            View.AddObject(m_Layer);
            // Centres the view on (10, 5) with a world window 40 wide and 30 high and no rotation.
            // The tests below count zoom and pan results from these numbers, for example a zoom-in
            // click that halves 30 to 15.
            View.SetView(10, 5, 0, 40, 30, Angle.Zero);
        }

        /// <summary>
        /// Saved when the test instance is created, because Drawing switches the process's current
        /// directory to the temp folder and Dispose puts it back.
        /// </summary>
        readonly string m_CurrentDirectory = Environment.CurrentDirectory;

        public void Dispose()
        {
            Environment.CurrentDirectory = m_CurrentDirectory;
            // 工具画橡皮筋时建立的 Graphics 没有释放;在这里而不是在别的测试中途回收它们
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // The form built in the constructor is found through the client and closed. Closing a
            // shown, non-modal form disposes it together with its controls.
            m_Client.FindForm().Close();
        }

        /// <summary>
        /// Builds a 10 by 10 area element with its lower-left corner at (x, 0). Rows after the
        /// first are offsets from the first row: for Square(10) they give (20,0), (20,10) and
        /// (10,10). The same rule makes the line with rows (-8,2) and (0,10) read back as (-8,2) to
        /// (-8,12).
        /// </summary>
        static GeometryElement Square(double x)
        {
            GeometryElement element = new GeometryElement();
            element.Style = new AreaStyle();
            element.Geometry = new PolygonGeometry { Vectors = new double[,] { { x, 0, 0 }, { 10, 0, 0 }, { 10, 10, 0 }, { 0, 10, 0 } } };
            return element;
        }

        /// <summary>
        /// Accepts either a tool object or a tool name string. Several tests later read a name
        /// string back from MapTool.
        /// </summary>
        object Tool { set { App.Map.MapToolCtrl.MapTool = value; } }

        // 视图中世界坐标点的窗口位置
        System.Drawing.Point At(double x, double y)
        {
            double wx, wy;
            View.TransitionToWindow(x, y, out wx, out wy);
            // Rounds rather than truncates, so a world point that maps to 199.6 pixels is sent at
            // 200 and not 199.
            return new System.Drawing.Point((int)System.Math.Round(wx), (int)System.Math.Round(wy));
        }

        void Send(string name, EventArgs e)
        {
            // OnMouseDown and the other handlers are protected members of Control, so they are
            // found by name and invoked on the view. This runs the view's handlers directly,
            // without real window messages.
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(View, new object[] { e });
        }

        void Mouse(string name, double x, double y, MouseButtons button = MouseButtons.Left, int clicks = 1)
        {
            System.Drawing.Point p = At(x, y);
            Send(name, new MouseEventArgs(button, clicks, p.X, p.Y, 0));
        }

        // 按下、移动、抬起、单击,与窗口系统给出的次序相同
        void Click(double x, double y, MouseButtons button = MouseButtons.Left)
        {
            // The move comes first, with no button held, so tools that track the cursor know the
            // position before the press.
            Mouse("OnMouseMove", x, y, MouseButtons.None);
            Mouse("OnMouseDown", x, y, button);
            Mouse("OnMouseUp", x, y, button);
            Mouse("OnMouseClick", x, y, button);
        }

        // 窗口位置在拖动前算好,拖动中视图可能已经移动
        void Drag(double x1, double y1, double x2, double y2, MouseButtons button = MouseButtons.Left)
        {
            // All window positions are computed up front. The midpoint move gives tools one
            // intermediate drag position between the start and the end.
            System.Drawing.Point p1 = At(x1, y1), p2 = At((x1 + x2) / 2, (y1 + y2) / 2), p3 = At(x2, y2);
            Send("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p1.X, p1.Y, 0));
            Send("OnMouseDown", new MouseEventArgs(button, 1, p1.X, p1.Y, 0));
            Send("OnMouseMove", new MouseEventArgs(button, 0, p2.X, p2.Y, 0));
            Send("OnMouseMove", new MouseEventArgs(button, 0, p3.X, p3.Y, 0));
            Send("OnMouseUp", new MouseEventArgs(button, 1, p3.X, p3.Y, 0));
        }

        void DoubleClick(double x, double y)
        {
            // A full single click comes first, then a second press with a click count of 2, the
            // double-click event and the release. The tool therefore sees the first click before
            // the double-click ends the input.
            Click(x, y);
            Mouse("OnMouseDown", x, y, MouseButtons.Left, 2);
            Mouse("OnMouseDoubleClick", x, y, MouseButtons.Left, 2);
            Mouse("OnMouseUp", x, y, MouseButtons.Left, 2);
        }

        void Ctrl(bool down)
        {
            // KeyDown carries the Control modifier flag along with ControlKey, so a tool that
            // checks the modifier sees it held. KeyUp carries ControlKey alone, so the modifier
            // reads as released.
            Send(down ? "OnKeyDown" : "OnKeyUp", new KeyEventArgs(down ? Keys.ControlKey | Keys.Control : Keys.ControlKey));
        }

        object[] Selection()
        {
            // Copies the selection into an array so that Assert.Equal compares the elements one by
            // one, in order.
            object[] ret = new object[App.Map.SelectedObjects.Count];
            for (int i = 0; i < ret.Length; i++)
                ret[i] = App.Map.SelectedObjects[i];
            return ret;
        }

        // 视图在自己的线程上绘制;等它画过几帧
        static void Rendered()
        {
            System.Threading.Thread.Sleep(600);
        }

        static void Near(double tolerance, double[] expected, double[] actual)
        {
            // Only the length of expected is walked, so actual may be longer. A failure message
            // names the index and both values.
            for (int i = 0; i < expected.Length; i++)
                Assert.True(System.Math.Abs(expected[i] - actual[i]) <= tolerance, i + ": " + expected[i] + " != " + actual[i]);
        }

        // 工具的私有字段,如它打开的窗口
        static T Field<T>(object o, string name)
        {
            // Reads a private instance field on the object's runtime type. If no field has that
            // name, GetField returns null and the call throws NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void SelectedPicksByClickAddsWithCtrlAndSelectsByBox()
        {
            Tool = new Selected();
            // (5,5) lies inside the first square only. With Ctrl held, (15,5) adds the second
            // square. (-10,-10) hits nothing and clears the selection. The box from (12,2) to
            // (22,12) touches only the second square.
            Click(5, 5);
            Assert.Equal(new object[] { m_Layer.GeometryElements[0] }, Selection());
            Ctrl(true);
            Click(15, 5);
            Ctrl(false);
            Assert.Equal(new object[] { m_Layer.GeometryElements[0], m_Layer.GeometryElements[1] }, Selection());
            Click(-10, -10);
            Assert.Empty(Selection());
            Drag(12, 2, 22, 12);
            Assert.Equal(new object[] { m_Layer.GeometryElements[1] }, Selection());
        }
        [Fact]
        public void LineSelectedPicksTheElementsTheLineCrosses()
        {
            Tool = new TALDANEX.Map.MapTool.LineSelected();
            // Two clicks give the line. From (5,12) to (5,5) it enters only the first square. From
            // (2,-2) to (18,8) it crosses y = 0 at x = 5.2 and x = 10 at y = 3, so it passes
            // through both squares.
            Click(5, 12);
            Click(5, 5);
            Assert.Equal(new object[] { m_Layer.GeometryElements[0] }, Selection());
            Click(2, -2);
            Click(18, 8);
            Assert.Equal(2, Selection().Length);
        }

        [Fact]
        public void ZoomInByClickHalvesTheViewAndByBoxFitsTheBox()
        {
            Tool = new ZoomInMap(App);
            // A click re-centres on (6,4) and halves the height from 30 to 15. For a box, the
            // box's height decides the result: at the window's 4:3 ratio a width of 4 needs only a
            // height of 3, so a 4 by 4 box gives a height of 4 and a 4 by 3.6 box gives 3.6.
            Click(6, 4);
            Near(0.05, new double[] { 6, 4, 15 }, new[] { View.CenterX, View.CenterY, View.WorldHeight });
            Drag(0, 0, 4, 4);
            Near(0.2, new double[] { 2, 2, 4 }, new[] { View.CenterX, View.CenterY, View.WorldHeight });
            Drag(0, 0, 4, 3.6);
            Near(0.05, new double[] { 2, 1.8, 3.6 }, new[] { View.CenterX, View.CenterY, View.WorldHeight });
        }

        [Fact]
        public void ZoomOutByClickDoublesTheViewAndAVerticalDragZoomsOnce()
        {
            Tool = new ZoomOutMap(App);
            // The click re-centres on (6,4) and doubles the height from 30 to 60. The vertical
            // drag with DigitalCity_ZoomOutMap then doubles it once more, to 120, instead of
            // fitting the 20 units dragged.
            Click(6, 4);
            Near(0.05, new double[] { 6, 4, 60 }, new[] { View.CenterX, View.CenterY, View.WorldHeight });
            Tool = new DigitalCity_ZoomOutMap(App);
            Drag(6, 0, 6, 20);
            Assert.Equal(120, View.WorldHeight, 3);
        }

        [Fact]
        public void MoveDragsTheMapWithTheCursor()
        {
            Tool = new TALDANEX.Map.MapTool.Move();
            // The map moves by (+10,-5) under the cursor, so the centre moves the opposite way,
            // from (10,5) to (0,10).
            Drag(5, 5, 15, 0);
            Near(0.2, new double[] { 0, 10 }, new[] { View.CenterX, View.CenterY });
        }

        [Fact]
        public void CircumvolveRotatesByDragAndByTheDialogsDegrees()
        {
            Circumvolve tool = new Circumvolve(App);
            Tool = tool;
            // The drag from (20,5) to (10,15) rotates the view, and the tool's dialog shows that
            // angle in degrees. Typing 90 into the dialog and pressing its button then sets the
            // angle to pi/2 radians.
            Drag(20, 5, 10, 15);
            CircumvolveForm form = Field<CircumvolveForm>(tool, "circumvolveForm");
            Assert.Equal(View.Angle.Degrees, double.Parse(Field<TextBox>(form, "textBox1").Text), 3);
            Assert.NotEqual(0, View.Angle.Radians);
            Field<TextBox>(form, "textBox1").Text = "90";
            Field<Button>(form, "button1").PerformClick();
            Assert.Equal(System.Math.PI / 2, View.Angle.Radians, 6);
        }

        [Fact]
        public void MeasureLengthAddsTheSegmentsUpToTheCursor()
        {
            // Drawing is called first so that a drawing layer exists to hold the finished
            // measurement.
            GraphLayer layer = Drawing("1", "stLinearStyle");
            TALDANEX.Map.MapTool.MeasureLength tool = new TALDANEX.Map.MapTool.MeasureLength(App);
            Tool = tool;
            Click(0, 0);
            Click(10, 0);
            Mouse("OnMouseMove", 10, 10, MouseButtons.None);
            // The clicks at (0,0) and (10,0) plus the cursor at (10,10) give 10 + 10 = 20.00 in
            // total. DisTextBox shows 10.00.
            Assert.Equal("20.00", Field<TextBox>(tool, "tmpTextBox").Text);
            Assert.Equal("10.00", Field<TextBox>(tool, "DisTextBox").Text);
            // 双击紧跟在单击之后(计时器还没走过):存下的量算折线到双击点为止
            DoubleClick(10, 10);
            // The expected list repeats 10,10, and it starts with a space because of Rounded.
            Assert.Equal(" 0,0 10,0 10,10 10,10", Rounded(((TALDANEX.Map.Elements.MeasureLength)layer.GeoElements[layer.GeoElements.Count - 1]).M_Geometry[0].GetVectors()));
        }

        // 种子数据的坐标(东坐标带带号)上的三角形,面积 400 x 300 / 2
        [Fact]
        public void MeasureAreaKeepsTheAreaAfterTheClosingDoubleClick()
        {
            // Moves the view to the seed data's large coordinates, so the measurement works on
            // numbers of the same size as real data.
            View.SetView(15548100, 4852150, 0, 800, 600, Angle.Zero);
            MeasureArea tool = new MeasureArea(App);
            Tool = tool;
            Click(15547900, 4852000);
            Click(15548300, 4852000);
            Mouse("OnMouseMove", 15548300, 4852300, MouseButtons.None);
            // Each Rendered wait lets the view's drawing thread finish frames before the next
            // step. The last move, after the closing double-click, checks that the area shown
            // stays.
            Rendered();
            DoubleClick(15548300, 4852300);
            Rendered();
            Mouse("OnMouseMove", 15548500, 4852400, MouseButtons.None);
            string area = Field<AreaFrom>(tool, "form").GetAreaText;
            Assert.EndsWith("平方米", area);
            // The legs are 400 and 300, so the triangle's area is 60000. The range allows 1000
            // either way.
            Assert.InRange(double.Parse(area.Replace("平方米", "")), 59000, 61000);
        }
        [Fact]
        public void AnAppIDStyleWithAColonStillSetsItsTool()
        {
            Drawing("1", "stLinearStyle");
            // The argument is a GUID, a colon and the style XML, and the caption inside the XML
            // has a colon of its own. The PlotCircle tool named in the XML's Function must still
            // become the digitize tool.
            m_Client.AppFunCtrl.ExecuteFunction("ExecuteAppID", Guid.NewGuid() + ":<Root><Function>PlotCircle</Function><Style><StyleType>stAreaStyle</StyleType><Caption>井口:1</Caption></Style></Root>");
            Assert.IsType<PlotCircle>(App.Map.MapToolCtrl.DigitizeTool);
        }

        [Fact]
        public void DigitalCityToolsZoomPanAndPickADistrictLabel()
        {
            GeometryElement label = new GeometryElement { Geometry = new TextGeometry { TextLabel = "克拉玛依区", Origin = new TALDANEX.Entities.Geometries.Point(-3, 8, 0) } };
            m_Layer.GeometryElements.Add(label);
            Tool = new DigitalCity_ZoomInMap(App);
            // DigitalCity_ZoomInMap zooms like ZoomInMap and then leaves DigitalCity_Selected as
            // the current tool.
            Click(6, 4);
            Near(0.05, new double[] { 6, 4, 15 }, new[] { View.CenterX, View.CenterY, View.WorldHeight });
            Assert.IsType<DigitalCity_Selected>(App.Map.MapToolCtrl.MapTool);
            Tool = new DigitalCity_move();
            // A drag of (+1,+1) moves the centre by (-1,-1), from (6,4) to (5,3).
            Drag(6, 4, 7, 5);
            Near(0.1, new double[] { 5, 3 }, new[] { View.CenterX, View.CenterY });
            Tool = new DigitalCity_Selected();
            // Clicking the text label selects it, and the view re-centres on the coordinates
            // checked below, to within 1 unit.
            Click(-3, 8);
            Assert.Equal(new object[] { label }, Selection());
            Near(1, new double[] { 492385.3, 5004319.5 }, new[] { View.CenterX, View.CenterY });
        }
        /// <summary>
        /// Static, so MapEditAttrLoader.AssemblyLoaded runs once per test process, even though
        /// xUnit creates a new instance of this class for every test.
        /// </summary>
        static bool m_PluginLoaded;

        // 宿主的做法:载入绘制层(功能 ExecuteAppID),再按样式 XML 的 Function 设置绘制工具(功能 ExecuteMapTool)
        GraphLayer Drawing(string function, string style, string featureClass = "")
        {
            if (!m_PluginLoaded)
                new TALDANEX.Plugin.MapEdit.MapEditAttrLoader().AssemblyLoaded();
            m_PluginLoaded = true;
            App.LoadPlugins();
            App.UI.Controls["MapSheet"] = new TALDANEX.Controls.Mapsheet();
            // 绘制层的缓存目录(程序写死的 Windows 路径)在当前目录下
            Environment.CurrentDirectory = System.IO.Path.GetTempPath();
            // A fresh GUID with ":0" opens a new drawing layer.
            // DrawingLayerIsSavedLocallyAndLoadedBack passes an existing layer's ID here instead,
            // to load that layer back.
            m_Client.AppFunCtrl.ExecuteFunction("ExecuteAppID", Guid.NewGuid() + ":0");
            // function is either a number string or a tool name; "1", for example, produces
            // PlotPolyline. featureClass is raw XML inserted before the Style element. The colours
            // set here are what Drawn and the fill check read back.
            m_Client.AppFunCtrl.ExecuteFunction("ExecuteMapTool", "<Root><Function>" + function + "</Function>" + featureClass + "<Style><StyleType>" + style + "</StyleType><GeneralStyleProperties><Color>0,0,255</Color><FillColor>0,255,0</FillColor><LineWeight>2</LineWeight></GeneralStyleProperties></Style></Root>");
            // Tests take the newest element from the end of this layer.
            return (GraphLayer)App.Map.DrawingLayer[0];
        }

        // 绘制层上最后一个图元:几何各顶点的绝对坐标和样式的颜色
        static string Drawn(GraphLayer layer)
        {
            GeometryElement element = (GeometryElement)layer.GeoElements[layer.GeoElements.Count - 1];
            // Reports only the blue channel of the style colour. The XML in Drawing sets Color to
            // 0,0,255, so 255 shows that the tool's style reached the element.
            return element.Geometry.GetType().Name + " " + element.Style.GeneralStyleProperties.Color.B + ":" + Rounded(element.Geometry.GetVectors());
        }

        // 各点取整," x,y" 相连
        static string Rounded(PointF[] points)
        {
            string ret = "";
            foreach (PointF p in points)
                ret += " " + System.Math.Round(p.X) + "," + System.Math.Round(p.Y);
            return ret;
        }

        [Fact]
        public void PlotPolylineByNameKeepsTheLineOnTheDrawingLayer()
        {
            GraphLayer layer = Drawing("1", "stLinearStyle");
            // After Drawing with function "1", MapToolCtrl.MapTool holds the tool's name as a
            // string, not a tool object.
            Assert.Equal("PlotPolyline", App.Map.MapToolCtrl.MapTool);
            Click(-3, 2);
            Click(3, 12);
            DoubleClick(25, 12);
            // The three clicked points come back in order, with no repeated last point.
            Assert.Equal("PolylineGeometry 255: -3,2 3,12 25,12", Drawn(layer));
            // 大的投影坐标:点击的点不截成 float
            View.SetView(15549600.3, 5, 0, 40, 30, Angle.Zero);
            Click(15549600.3, 5);
            DoubleClick(15549610.3, 5);
            GeometryElement element = (GeometryElement)layer.GeoElements[layer.GeoElements.Count - 1];
            // Precision 1 compares to one decimal place. A float keeps only about seven
            // significant digits, so storing the point as a float would lose the .3.
            Assert.Equal(15549600.3, ((SimpleGeometry)element.Geometry).Vectors[0, 0], 1);
        }
        // 样式中给了特征类:画完后添加属性窗口列出该类可见的属性
        [Fact]
        public void PlotOfAFeatureClassListsItsVisibleAttributes()
        {
            GraphLayer layer = Drawing("PlotPolyline", "stLinearStyle", "<FeatureClassName Name=\"ROAD\"><Attributes><NAME>样式</NAME></Attributes></FeatureClassName>");
            Click(-3, 2);
            DoubleClick(25, 12);
            string listed = "";
            // The attribute window is found among the open forms and not through the tool. The
            // loop stops after the first one.
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
                if (form is AddAttributes)
                {
                    DataGridView grid = ((AddAttributes)form).Column.DataGridView;
                    foreach (DataGridViewRow row in grid.Rows)
                        listed += row.Cells[0].Value + ";";
                    // 表格中填的值替换样式中同名的值,其后的属性也存下
                    grid[1, 0].Value = "人民路";
                    grid[1, 1].Value = "2";
                    ((AddAttributes)form).BtnAdd.PerformClick();
                    break;
                }
            // The grid lists NAME and then DLDJ. The values typed into the grid replace the
            // style's NAME value.
            Assert.Equal("NAME;DLDJ;", listed);
            TALDANEX.Entities.FeatureEntity.Feature feature = ((GeometryElement)layer.GeoElements[layer.GeoElements.Count - 1]).Feature;
            Assert.Equal(new object[] { "人民路", "2" }, new[] { feature.GetAttrByName("NAME"), feature.GetAttrByName("DLDJ") });
        }

        [Fact]
        public void PlotPlygonByNameClosesTheRingOnDoubleClick()
        {
            GraphLayer layer = Drawing("2", "stAreaStyle");
            Click(-3, 2);
            Click(-3, 12);
            DoubleClick(25, 12);
            // The ring is closed: the first point, -3,2, is repeated at the end.
            Assert.Equal("PolygonGeometry 255: -3,2 -3,12 25,12 -3,2", Drawn(layer));
            // 加入绘制层的图元不等别的重画就显示出来
            System.Drawing.Point inside = At(-2, 10);
            Color fill = Color.Empty;
            // Polls up to 30 times, 100 ms apart, until the green fill 0,255,0 from the style XML
            // shows, because the view draws on its own thread.
            for (int i = 0; i < 30 && fill.G != 255; i++)
            {
                System.Threading.Thread.Sleep(100);
                fill = ((Bitmap)View.CaptureImage()).GetPixel(inside.X, inside.Y);
            }
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), fill.ToArgb());
        }

        [Fact]
        public void DigitizePointByNameKeepsThePoint()
        {
            GraphLayer layer = Drawing("0", "stPointStyle");
            Click(-3, 2);
            Assert.Equal("PointGeometry 255: -3,2", Drawn(layer));
        }

        [Fact]
        public void ALineOnTheClientStartsInputSetsTheMapTool()
        {
            Drawing("0", "stPointStyle");
            // Each input line is a function name, a space and its argument. DoEvents processes
            // pending window messages before MapTool is checked.
            TALDANEX.Client.ClientStart.ReadFunctions(new System.IO.StringReader("ExecuteMapTool <Root><Function>PlotCircle</Function></Root>"), m_Client);
            System.Windows.Forms.Application.DoEvents();
            Assert.Equal("PlotCircle", App.Map.MapToolCtrl.MapTool);
        }

        // 编辑工具只有取应用程序的构造函数
        [Fact]
        public void EditToolNamedInTheStyleIsBuiltWithTheApplication()
        {
            // Waits for the view to draw a frame before the tool is set.
            Rendered();
            Drawing("CutLine", "stLinearStyle");
            Mouse("OnMouseMove", 5, 5, MouseButtons.None);
            // The status bar's MessageLabel shows the tool's prompt once the cursor moves over the
            // view.
            Assert.Equal("在线上单击断开", App.UI.StatusBar.Items["MessageLabel"].Text);
        }

        // 这样的编辑工具编辑选中的线,如右键“编辑”菜单的节点编辑
        [Fact]
        public void EditToolNamedWhileALineIsSelectedEditsThatLine()
        {
            // The offset row (0,10) makes this the line from (-8,2) to (-8,12).
            GeometryElement line = new GeometryElement { Style = new LinearStyle(), Geometry = new PolylineGeometry { Vectors = new double[,] { { -8, 2, 0 }, { 0, 10, 0 } } } };
            m_Layer.GeometryElements.Add(line);
            App.Map.SelectedObjects.Add(line);
            Rendered();
            Drawing("LineExtend", "stLinearStyle");
            // LineStrip holds the selected line's vertices, so the tool has taken the line that
            // was already selected.
            Assert.Equal("-8,2 -8,12", Strip(App.Map.MapToolCtrl.DigitizeTool));
            Assert.True(line.IsEdit);
        }

        [Fact]
        public void DigitizeLineKeepsTheFinishedLineOnScreen()
        {
            Tool = new DigitizeLine();
            // 没有点时右键:不留下画不出的线
            View.Renderable.IsRender = true;
            Rendered();
            Click(-8, 4, MouseButtons.Right);
            Click(-8, 4);
            Click(-2, 4);
            // 工具自己不请求重绘:这里请求一帧,它在帧中取得所画的线
            View.Renderable.IsRender = true;
            Rendered();
            Click(-2, 4, MouseButtons.Right);
            View.Renderable.IsRender = true;
            Rendered();
            // Samples the pixel at (-5,4), halfway along the line, and the pixels one above and
            // one below. The line counts as drawn where red exceeds green by at least 100; the
            // White starting value gives a difference of 0, so the loop runs.
            Bitmap image = (Bitmap)View.CaptureImage();
            System.Drawing.Point p = At(-5, 4);
            Color c = Color.White;
            for (int dy = -1; dy <= 1 && c.R - c.G < 100; dy++)
                c = image.GetPixel(p.X, p.Y + dy);
            Assert.True(c.R - c.G >= 100, c.ToString());
        }

        [Fact]
        public void PlotCircleByDragKeepsTheCircle()
        {
            GraphLayer layer = Drawing("PlotCircle", "stAreaStyle");
            Drag(-5, 5, -5, 9);
            CircleGeometry circle = (CircleGeometry)((GeometryElement)layer.GeoElements[0]).Geometry;
            // The drag's start point is the centre, and its length of 4 is the radius.
            Near(0.2, new double[] { -5, 5, 4 }, new[] { circle.Center.X, circle.Center.Y, circle.Radius });
        }

        [Fact]
        public void PlotRectangularByDragKeepsTheRectangle()
        {
            GraphLayer layer = Drawing("PlotRectangular", "stAreaStyle");
            Drag(-8, 2, -2, 12);
            // The corners come from the drag's start and end, listed from the start corner and
            // closed by repeating it.
            Assert.Equal("PolygonGeometry 255: -8,2 -8,12 -2,12 -2,2 -8,2", Drawn(layer));
        }

        [Fact]
        public void PlotRegularPolygonDragsAPolygonOfTheGivenSides()
        {
            GraphLayer layer = Drawing("1", "stAreaStyle");
            SetEdge edge = new SetEdge();
            // SetEdge supplies the side count of 6. The closed polygon has 7 vertices, and vertex
            // 2 lies 4 units from the centre (-5,5), the length of the drag.
            edge.M_Txt.Text = "6";
            Tool = new PlotRegularPolygon(edge, App);
            Drag(-5, 5, -5, 9);
            PointF[] v = ((GeometryElement)layer.GeoElements[0]).Geometry.GetVectors();
            Assert.Equal(7, v.Length);
            Assert.Equal(4, System.Math.Sqrt((v[2].X + 5) * (v[2].X + 5) + (v[2].Y - 5) * (v[2].Y - 5)), 1);
        }

        [Fact]
        public void PlotCurveLineAddsAVertexOnEveryMove()
        {
            GraphLayer layer = Drawing("PlotCurveLine", "stLinearStyle");
            Click(-8, 2);
            Mouse("OnMouseMove", -6, 4, MouseButtons.None);
            Mouse("OnMouseMove", -4, 8, MouseButtons.None);
            DoubleClick(-4, 8);
            // Each move adds a vertex, so (-6,4) and (-4,8) appear after the clicked point.
            // StartsWith allows further vertices from the double-click.
            Assert.StartsWith("PolylineGeometry 255: -8,2 -6,4 -4,8", Drawn(layer));
        }

        [Fact]
        public void PlotCurveAreaAddsAVertexOnEveryMove()
        {
            GraphLayer layer = Drawing("PlotCurveArea", "stAreaStyle");
            Click(-8, 2);
            Mouse("OnMouseMove", -2, 4, MouseButtons.None);
            Mouse("OnMouseMove", -4, 8, MouseButtons.None);
            DoubleClick(-4, 8);
            Assert.StartsWith("PolygonGeometry 255: -8,2 -2,4 -4,8", Drawn(layer));
        }

        [Fact]
        public void PlotBrokenlineDragsAStraightLine()
        {
            GraphLayer layer = Drawing("PlotBrokenline", "stLinearStyle");
            Drag(-8, 2, -2, 12);
            Assert.Equal("PolylineGeometry 255: -8,2 -2,12", Drawn(layer));
            // 拖动中按右键取消,松开左键不再画线
            Mouse("OnMouseDown", -8, 2);
            Mouse("OnMouseMove", -4, 8, MouseButtons.Left);
            Mouse("OnMouseDown", -4, 8, MouseButtons.Right);
            Mouse("OnMouseUp", -2, 12);
            // The count stays at 1: only the line from the first drag is on the layer.
            Assert.Equal(1, layer.GeoElements.Count);
        }

        [Fact]
        public void PlotBSCurveLineKeepsTheClickedControlPoints()
        {
            GraphLayer layer = Drawing("PlotBSCurveLine", "stLinearStyle");
            Click(-8, 2);
            Click(-6, 12);
            Click(-2, 4);
            DoubleClick(-2, 4);
            // The curve keeps the three clicked points as its vectors. StartsWith allows the
            // double-click's point after them.
            Assert.StartsWith("BSplineCurve 255: -8,2 -6,12 -2,4", Drawn(layer));
        }

        [Fact]
        public void PlotTextPlacesTheTypedText()
        {
            GraphLayer layer = Drawing("1", "stTextStyle");
            // The text form supplies the label that the tool places at the clicked point.
            frmSetText form = new frmSetText();
            form.M_TxtContent.Text = "井口";
            Tool = new PlotText(form, App);
            Click(-5, 5);
            TextGeometry text = (TextGeometry)((GeometryElement)layer.GeoElements[0]).Geometry;
            Assert.Equal("井口", text.TextLabel);
            Near(0.2, new double[] { -5, 5 }, new[] { text.Origin.X, text.Origin.Y });
        }
        [Fact]
        public void RightClickOffersTheEditAndMapEditMovesAVertex()
        {
            GraphLayer layer = Drawing("1", "stLinearStyle");
            Click(-8, 2);
            DoubleClick(-8, 12);
            GeometryElement line = (GeometryElement)layer.GeoElements[0];
            Tool = new Selected();
            // A click at the line's midpoint (-8,7) selects it. A right press and release then
            // open the context menu.
            Click(-8, 7);
            Assert.Equal(new object[] { line }, Selection());
            Rendered();
            Mouse("OnMouseDown", -8, 7, MouseButtons.Right);
            Mouse("OnMouseUp", -8, 7, MouseButtons.Right);
            // 插件的菜单提供者绑定在图元类型上,每个应用程序一个;本应用程序的在最后
            TALDANEX.Frame.ContextMenu.Menu.Items[TALDANEX.Frame.ContextMenu.Menu.Items.Count - 1].PerformClick();
            MapEdit edit = Assert.IsType<MapEdit>(App.Map.MapToolCtrl.MapTool);
            Rendered();
            // Dragging the top vertex from (-8,12) to (-4,12) changes the line only after Refer
            // commits the edit.
            Drag(-8, 12, -4, 12);
            edit.Refer();
            Assert.Equal("PolylineGeometry 255: -8,2 -4,12", Drawn(layer));
        }
        [Fact]
        public void DrawingLayerIsSavedLocallyAndLoadedBack()
        {
            GraphLayer layer = Drawing("1", "stLinearStyle");
            Click(-3, 2);
            DoubleClick(3, 12);
            // Passing the layer's own ID instead of a new GUID replaces it with a different
            // GraphLayer object that still holds the saved line.
            m_Client.AppFunCtrl.ExecuteFunction("ExecuteAppID", layer.ID + ":0");
            Assert.NotSame(layer, App.Map.DrawingLayer[0]);
            Assert.Equal("PolylineGeometry 255: -3,2 3,12", Drawn((GraphLayer)App.Map.DrawingLayer[0]));
        }
        // 绘制层上的一条线 (-8,2)-(-8,12),交给节点编辑工具(与右键菜单“编辑”的做法相同)
        MapEdit EditLine(out GraphLayer layer)
        {
            layer = Drawing("1", "stLinearStyle");
            Click(-8, 2);
            DoubleClick(-8, 12);
            GeometryElement line = (GeometryElement)layer.GeoElements[0];
            MapEdit edit = new MapEdit(App);
            edit.AddPoints(line);
            line.MapEdit = edit;
            Tool = edit;
            View.UseEdit();
            Rendered();
            return edit;
        }

        [Fact]
        public void MapEditInsertsAndDeletesVerticesFromItsMenu()
        {
            GraphLayer layer;
            MapEdit edit = EditLine(out layer);
            Mouse("OnMouseMove", -8, 7, MouseButtons.None);
            // Menu item 0 with the cursor at (-8,7) inserts a vertex there. Item 1 with the cursor
            // at (-8,12) deletes the top vertex, which leaves (-8,2) to (-8,7).
            View.ContextMenuStrip.Items[0].PerformClick();
            Rendered();
            Mouse("OnMouseMove", -8, 12, MouseButtons.None);
            View.ContextMenuStrip.Items[1].PerformClick();
            edit.Refer();
            Assert.Equal("PolylineGeometry 255: -8,2 -8,7", Drawn(layer));
        }
        static string Strip(object tool)
        {
            // Reads EditTool's private LineStrip field. Trim removes the leading space that
            // Rounded adds.
            return Rounded((PointF[])typeof(EditTool).GetField("LineStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tool)).Trim();
        }

        [Fact]
        public void GeometryMoveDragsTheWholeShape()
        {
            GraphLayer layer = Drawing("1", "stLinearStyle");
            Click(-8, 2);
            DoubleClick(-8, 12);
            // 提交前先询问(工具在设为当前工具时读取这一设置)
            App.Environment.Setting[@"Catch\AffirmRefer"].Value = "true";
            TALDANEX.Map.MapTool.GeometryMove tool = new TALDANEX.Map.MapTool.GeometryMove(App);
            Tool = tool;
            // 可编辑的图元(如 SpatialDataBaseSave 新加的图元)
            ((GeometryElement)layer.GeoElements[0]).IsEdit = true;
            tool.AddPoints((GeometryElement)layer.GeoElements[0]);
            // MoveGeometry puts the tool into whole-shape mode. The drag by (+4,+2) then moves
            // both vertices, giving (-4,4) and (-4,14).
            tool.MoveGeometry();
            Rendered();
            Drag(-8, 2, -4, 4);
            Assert.Equal("PolylineGeometry 255: -4,4 -4,14", Drawn(layer));
            // 整体移动后,提交时的确认框按取消:回到移动之前
            tool.IsMoveState = true;
            PluginTests.Answered(tool.Refer);
            Assert.Equal("PolylineGeometry 255: -8,2 -8,12", Drawn(layer));
        }

        [Fact]
        public void MapEditMenuOnNoElementLeavesTheViewOutOfEditing()
        {
            MapEditMenuProvider provider = new MapEditMenuProvider(App);
            // GetMenus returns null for an object that is not an element. Clicking with a null
            // sender leaves the view out of editing.
            Assert.Null(provider.GetMenus(new object()));
            provider.MapEditMenuProvider_Click(null, EventArgs.Empty);
            Assert.False(View.IsEdit);
        }

        [Fact]
        public void LineExtendDragsAnEndAlongTheLine()
        {
            GraphLayer layer = Drawing("1", "stLinearStyle");
            Click(-8, 2);
            DoubleClick(-8, 12);
            LineExtend tool = new LineExtend(App);
            Tool = tool;
            // 可编辑的图元(如 SpatialDataBaseSave 新加的图元)
            ((GeometryElement)layer.GeoElements[0]).IsEdit = true;
            tool.AddPoints((GeometryElement)layer.GeoElements[0]);
            Rendered();
            Drag(-8, 12, -6, 16);
            // Extending along the vertical line keeps x at -8 and takes only the y of 16; the
            // sideways 2 units of the drag are dropped.
            Assert.Equal("-8,2 -8,16", Strip(tool));
        }
        [Fact]
        public void StyleProviderReadsTextHeightAndOffsetsUnderTheirPropertyNames()
        {
            StyleProvider provider = new StyleProvider();
            // TextHeightg is spelled as the property is named, and the assertion reads it back
            // under the same name.
            provider.StyleXml = "<Root><Style><StyleType>stTextStyle</StyleType><TextStyleProperties><TextHeightg>20</TextHeightg><XOffset>3</XOffset></TextStyleProperties></Style></Root>";
            TextStyle style = (TextStyle)provider.GetStyle(StyleType.Text);
            Assert.Equal(new double[] { 20, 3 }, new[] { style.textStyleProperties.TextHeightg, style.textStyleProperties.XOffset });
        }
        [Fact]
        public void CutLineSplitsTheLineWhereItIsClicked()
        {
            GraphLayer layer = Drawing("1", "stLinearStyle");
            Click(-8, 2);
            Click(-8, 12);
            DoubleClick(-2, 12);
            GeometryElement line = (GeometryElement)layer.GeoElements[0];
            line.IsEdit = true;
            line.Feature.MetaClassName = "道路";
            line.Feature.SetAttrByName("表名", "道路");
            CutLine tool = new CutLine(App);
            Tool = tool;
            tool.AddPoints(line);
            Rendered();
            // (-8,7.5) lies on the first segment. The three-point line splits there into two
            // parts, and Parts rounds to one decimal place so the 7.5 is kept.
            Mouse("OnMouseMove", -8, 7.5, MouseButtons.None);
            using (AcceptDialogs())
                Mouse("OnMouseClick", -8, 7.5);
            Assert.Equal(new[] { "-8,2 -8,7.5", "-8,7.5 -8,12 -2,12" }, Parts(tool));
        }

        // 模态的属性窗口出现时按确定;给了名称时先在属性窗口的 NAME 一行填入,再按它的确定按钮
        static Timer AcceptDialogs(string name = null)
        {
            // A WinForms Timer ticks through the UI thread's message loop, so it still fires while
            // a modal dialog runs its own loop. Disposing it at the end of the using block stops
            // it.
            Timer accept = new Timer { Interval = 100, Enabled = true };
            accept.Tick += delegate
            {
                // The open forms are copied first because pressing a button can close a form, and
                // that would change OpenForms during the loop.
                System.Collections.Generic.List<Form> forms = new System.Collections.Generic.List<Form>();
                foreach (Form f in System.Windows.Forms.Application.OpenForms)
                    forms.Add(f);
                foreach (Form f in forms)
                    if (name != null && f is Attributes && f.Visible)
                    {
                        foreach (DataGridViewRow row in Field<DataGridView>(f, "dataGridView1").Rows)
                            if ("NAME".Equals(row.Cells[0].Value))
                                row.Cells[1].Value = name;
                        Field<Button>(f, "btnAdd").PerformClick();
                    }
                    else if ((f is Attributes || f is frm_SelectFeature) && f.Visible)
                        f.DialogResult = DialogResult.OK;
            };
            return accept;
        }

        // 断开工具画出的各段
        static string[] Parts(EditTool tool)
        {
            // Reads EditTool's private m_DrawingGeometryElement list and formats each part's
            // vertices rounded to one decimal place.
            System.Collections.Generic.List<GeometryElement> parts = (System.Collections.Generic.List<GeometryElement>)typeof(EditTool).GetField("m_DrawingGeometryElement", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tool);
            return parts.ConvertAll(delegate(GeometryElement e)
            {
                string ret = "";
                foreach (PointF p in e.Geometry.GetVectors())
                    ret += " " + System.Math.Round(p.X, 1) + "," + System.Math.Round(p.Y, 1);
                return ret.Trim();
            }).ToArray();
        }

        [Fact]
        public void CutFromIntersectionSplitsBothLinesAtTheCrossing()
        {
            FeatureLayer roads = new FeatureLayer { Name = "ROAD" };
            App.Map.AllOpenMap.Add(roads);
            // With offsets from the first row, these lines run from (-8,2) to (-8,12) and from
            // (-12,7) to (-4,7), and they cross at (-8,7).
            foreach (double[,] v in new[] { new double[,] { { -8, 2, 0 }, { 0, 10, 0 } }, new double[,] { { -12, 7, 0 }, { 8, 0, 0 } } })
            {
                GeometryElement line = new GeometryElement { Style = new LinearStyle(), Geometry = new PolylineGeometry { Vectors = v }, IsEdit = true, MetaClassName = "ROAD" };
                line.Feature = new TALDANEX.Entities.FeatureEntity.Feature { MetaClassName = "ROAD" };
                line.Feature.SetAttrByName("表名", "ROAD");
                roads.GeometryElements.Add(line);
            }
            // 工具在画好的视图上选用:它在第一次断开前不绘制,用的是选用时那一帧的变换
            Rendered();
            CutFromIntersection tool = new CutFromIntersection(App);
            tool.GetCatchValueFromEnvironment();
            Tool = tool;
            Mouse("OnMouseMove", -8, 7.2, MouseButtons.None);
            using (AcceptDialogs())
                Mouse("OnMouseClick", -8, 7.2);
            // A click near the crossing, at (-8,7.2), yields the crossing point first and then two
            // pieces of each line.
            Assert.Equal(new[] { "-8,7", "-8,2 -8,7", "-8,7 -8,12", "-12,7 -8,7", "-8,7 -4,7" }, Parts(tool));
        }

        [Fact]
        public void MapEditFormAppliesTheEditedVertexList()
        {
            GraphLayer layer;
            MapEdit edit = EditLine(out layer);
            MapEditForm form = edit.MapEditForm;
            // Sets the x of the second vertex row to -5. Pressing QueDing and then calling Refer
            // changes (-8,12) to (-5,12).
            form.ListViewEx.Items[1].SubItems[1].Text = "-5";
            Field<Button>(form, "QueDing").PerformClick();
            edit.Refer();
            Assert.Equal("PolylineGeometry 255: -8,2 -5,12", Drawn(layer));
        }

        [Fact]
        public void ZoomLimitsOfAProjectedViewUseItsDisplayScale()
        {
            View.SetView(0, 0, 0, 4000, 3000, Angle.Zero);
            Tool = new ZoomOutMap(App);
            Click(0, 0);
            // Zooming out from a height of 3000 doubles it to 6000.
            Assert.Equal(6000, View.WorldHeight, 3);
            View.SetView(0, 0, 0, 0.4, 0.3, Angle.Zero);
            Tool = new ZoomInMap(App);
            Click(0, 0);
            // Zooming in from a height of 0.3 leaves it at 0.3 instead of halving it to 0.15.
            Assert.Equal(0.3, View.WorldHeight, 6);
        }
        // 选中一条竖线,用 LineIntersect 在它上端附近单击,它延长到上方的横线;视图和坐标都乘以 s
        TALDANEX.Plugin.MapTool.LineIntersect IntersectAt(double s)
        {
            View.SetView(10 * s, 5 * s, 0, 40 * s, 30 * s, Angle.Zero);
            // The selected line runs from (-8,2)·s to (-8,12)·s. The second line runs from
            // (-12,16)·s to (-2,16)·s, and pressing near the upper end at (-8,11)·s extends the
            // selected line to y = 16·s.
            GeometryElement line = new GeometryElement { Style = new LinearStyle(), Geometry = new PolylineGeometry { Vectors = new double[,] { { -8 * s, 2 * s, 0 }, { 0, 10 * s, 0 } } } };
            m_Layer.GeometryElements.Add(line);
            m_Layer.GeometryElements.Add(new GeometryElement { Style = new LinearStyle(), Geometry = new PolylineGeometry { Vectors = new double[,] { { -12 * s, 16 * s, 0 }, { 10 * s, 0, 0 } } } });
            line.IsEdit = true;
            App.Map.SelectedObjects.Add(line);
            // 工具从视图画出的一帧取绘制参数,如用户在看到地图后才选工具
            Rendered();
            TALDANEX.Plugin.MapTool.LineIntersect tool = new TALDANEX.Plugin.MapTool.LineIntersect(App);
            Tool = tool;
            tool.AddPoints(line);
            Rendered();
            Mouse("OnMouseDown", -8 * s, 11 * s);
            return tool;
        }

        [Fact]
        public void LineIntersectExtendsTheSelectedLineToTheNextOne()
        {
            Assert.Equal("-8,2 -8,16", Strip(IntersectAt(1)));
        }

        [Fact]
        public void LineIntersectExtendsALineInUnitsBelowOne()
        {
            PointF[] strip = (PointF[])typeof(EditTool).GetField("LineStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(IntersectAt(0.01));
            // With s = 0.01 the extended end must reach y = 0.16, which checks the tool at
            // coordinates much smaller than one.
            Assert.Equal(0.16, strip[1].Y, 3);
        }

        // 服务器上 ROAD 类中该对象ID的要素
        TALDANEX.Entities.FeatureEntity.Feature Stored(string id)
        {
            // Searches the server's ROAD temp table by ObjectID and returns null when no feature
            // matches.
            TALDANEX.Entities.FeatureEntity.Features features = new TALDANEX.Server.Agent.ServerCallAgent(App.Connection).GetQueryTempTable("ROAD");
            for (int i = 0; i < features.Count; i++)
                if (features[i].ObjectID == id)
                    return (TALDANEX.Entities.FeatureEntity.Feature)features[i];
            return null;
        }

        [Fact]
        public void SpatialDataBaseSaveAddsTheFeatureWithTheAttributeTypedInItsFormAndRemovesIt()
        {
            FeatureLayer road = new FeatureLayer { Name = "ROAD" };
            App.Map.AllOpenMap.Add(road);
            SpatialDataBaseSave save = new SpatialDataBaseSave(App);
            save.Feature = new TALDANEX.Entities.FeatureEntity.Feature { MetaClassName = "ROAD" };
            using (AcceptDialogs("人民路"))
                Assert.True(save.AddElement(null, new MapToolAddElementArgs { Element = new PointGeometry { Origin = new TALDANEX.Entities.Geometries.Point(3, 4, 0) }, Style = new PointStyle() }));
            GeometryElement added = (GeometryElement)road.GeometryElements[0];
            Assert.Equal(new PointF(3, 4), Stored(added.ObjectID).Geometry.GetVectors()[0]);
            Assert.Equal("人民路", Stored(added.ObjectID).GetAttrByName("NAME"));
            // RemoveElement takes the element off the layer and deletes the stored feature, so
            // both checks below find nothing.
            Assert.True(save.RemoveElement(null, new MapToolRemoveArgs { Element = added.Feature }));
            Assert.Empty(road.GeometryElements);
            Assert.Null(Stored(added.ObjectID));
        }

        // 在插入窗口的特征类列表中选中 ROAD,按确定
        void Insert(Form form)
        {
            form.Show();
            // Selects only ROAD in the list, then calls timer1_Tick once directly instead of
            // waiting for the form's timer. The confirm button is button2 on InsertPoint and
            // button1 on the other insert forms.
            ListView list = Field<ListView>(form, "listView1");
            foreach (ListViewItem item in list.Items)
                item.Selected = item.Text == "ROAD";
            form.GetType().GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            Field<Button>(form, form is InsertPoint ? "button2" : "button1").PerformClick();
        }

        [Fact]
        public void InsertPointDigitizesAPointOfThePickedClass()
        {
            GraphLayer layer = Drawing("1", "stLinearStyle");
            Insert(new InsertPoint(App));
            using (AcceptDialogs())
                Click(-3, 2);
            // The new element takes the class picked in the insert form, not the style's.
            Assert.Equal("ROAD", ((GeometryElement)layer.GeoElements[0]).MetaClassName);
            Assert.StartsWith("PointGeometry", Drawn(layer));
            Assert.EndsWith(": -3,2", Drawn(layer));
        }

        [Fact]
        public void InsertPolylinePlotsALineOfThePickedClass()
        {
            GraphLayer layer = Drawing("1", "stLinearStyle");
            Insert(new InsertPolyline(App));
            Click(-3, 2);
            using (AcceptDialogs())
                DoubleClick(3, 12);
            Assert.Equal("ROAD", ((GeometryElement)layer.GeoElements[0]).MetaClassName);
            Assert.EndsWith(": -3,2 3,12", Drawn(layer));
        }

        [Fact]
        public void AttributeInformationFilesTheSelectionUnderItsSheetEntryAndShowsItsAttributes()
        {
            GMap map = new GMap { Name = "基础地图" };
            VectorLayer roads = new VectorLayer { Name = "道路" };
            roads.SetObject("SheetEntry", new TALDANEX.Entities.MapEntities.SheetEntry { Name = "道路中线", FeatureClassID = "FC_ROAD" });
            map.LayerList.Add(roads);
            App.Map.AllOpenMap.Add(map);
            GeometryElement element = (GeometryElement)m_Layer.GeometryElements[0];
            element.Feature = new TALDANEX.Entities.FeatureEntity.Feature { MetaClassName = "ROAD" };
            element.Feature.SetAttrByName("NAME", "中山路");
            App.Map.SelectedObjects.Add(element);
            Tool = new Selected();
            AttributeInformation form = new AttributeInformation(App);
            form.Show();
            // The tree files the element under the map, the layer and the sheet entry name with
            // its count of (1), and then under its NAME value.
            form.TreeviewLoad(App);
            Assert.Equal(@"基础地图\道路\道路中线(1)\中山路", Field<TreeView>(form, "treeView1").SelectedNode.FullPath);
            ListView info = (ListView)Field<TALDANEX.Controls.ElementInfo.ElementInfoControl>(form, "elementInfoControl1").Controls[0];
            Assert.Equal("中山路", info.Items[0].SubItems[1].Text);
            // 按名设置的工具(不是 MapTool 对象)时关闭,选择集的事件也解开
            Tool = "PlotPolyline";
            form.Close();
            // MouseClick is the private field behind the SelectedObjects event of that name. Null
            // means the form removed its handler when it closed.
            Assert.Null(typeof(TALDANEX.Map.Elements.SelectedObjects).GetField("MouseClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App.Map.SelectedObjects));
        }
    }
}
