/*
 * Runs xUnit tests against the map client and its view, mostly on a real form that Show builds
 * with two adjacent 10-unit squares, red then blue, centred on their shared edge. Drawing tests
 * poll captured images while pumping Windows messages, because the view renders some time after it
 * is shown. Protected input handlers are invoked through reflection to fake mouse, wheel and key
 * events. The plugin test compiles source at run time and loads it in a separate AppDomain,
 * passing its result back as domain data. Listener keeps a static Log shared by every instance, so
 * each test that reads Log clears it first.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.CSharp;
using TALDANEX.Controls.MapClient;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Frame;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.Map.Legend;
using TALDANEX.Map.Rendering;
using TALDANEX.Map.View;
using TALDANEX.Types;
using Xunit;

namespace TALDANEX.Tests
{
    public class MapViewTests
    {
        // 插件程序集:一个插件,加入一个分割按钮和它的菜单项
        const string PluginSource = @"
using System; using System.Drawing; using TALDANEX.Frame; using TALDANEX.Types;
[assembly: MapViewTestPlugin.Loader]
namespace MapViewTestPlugin
{
    public class Loader : AssemblyPluginLoadAttribute
    {
        public override IPlugin[] GetPlugins() { return new IPlugin[] { new Plugin() }; }
    }
    public class Plugin : IPlugin
    {
        public string Name { get { return ""p""; } }
        public bool IsLoaded { get { return true; } }
        public void Load(Application app) { app.UI.Actions.AddAction(new Act(""ToolStripMenuItem"", ""Item"")); app.UI.Actions.AddAction(new Act(""ToolStripSplitButton"", ""Split"")); }
        public void UnLoad() { }
    }
    public class Act : IAction
    {
        string m_Type, m_Title;
        public Act(string type, string title) { m_Type = type; m_Title = title; }
        public string ID { get { return m_Title; } }
        public string Title { get { return m_Title; } }
        public string Hint { get { return m_Title; } }
        public string Type { get { return m_Type; } }
        public string Group { get { return ""G""; } }
        public Image Image { get { return null; } }
        public bool Enabled { get { return true; } set { } }
        public void Execute(object sender, EventArgs e) { AppDomain.CurrentDomain.SetData(""clicked"", m_Title); }
    }
}";

        /// <summary>
        /// Runs inside the child domain. It compiles the plugin, creates a client, loads the
        /// folder, then clicks the split button's first drop-down item.
        /// </summary>
        static void LoadPluginBesideProgram()
        {
            // A new GUID per run keeps each compiled DLL in a fresh folder.
            string folder = Path.Combine(Path.GetTempPath(), "taldanex-mapview-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // References the assembly that holds AssemblyLoader, which the plugin's base types
            // need, plus System.Drawing for Image.
            CompilerParameters p = new CompilerParameters(new string[] { typeof(AssemblyLoader).Assembly.Location, "System.Drawing.dll" });
            p.OutputAssembly = Path.Combine(folder, "MapViewTestPlugin.dll");
            new CSharpCodeProvider().CompileAssemblyFromSource(p, PluginSource);
            MapClient client = new MapClient();
            new AssemblyLoader().LoadByPath(folder);
            ToolStrip bar = (ToolStrip)client.Application.UI.ToolBarContainer.Controls[0];
            ToolStripSplitButton split = (ToolStripSplitButton)bar.Items[0];
            split.DropDownItems[0].PerformClick();
            // For the expected "G1SplitItemItem" the parts are: bar name "G" (the actions' group),
            // 1 item, split text "Split", drop-down text "Item", and clicked title "Item". The
            // menu item therefore lands inside the split button, not beside it.
            AppDomain.CurrentDomain.SetData("result", bar.Name + bar.Items.Count + split.Text + split.DropDownItems[0].Text + AppDomain.CurrentDomain.GetData("clicked"));
        }

        [Fact]
        public void PluginBesideTheProgramAddsItsActionsToTheToolBars()
        {
            // Uses the test domain's setup so assemblies resolve from the same base directory.
            // Assemblies cannot be unloaded from the default domain, so the plugin lives in this
            // throwaway one.
            AppDomain domain = AppDomain.CreateDomain("mapview", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(LoadPluginBesideProgram);
                Assert.Equal("G1SplitItemItem", domain.GetData("result"));
            }
            finally
            {
                // Unloaded in finally so the plugin assembly and client go away even when the
                // assertion fails.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// The tests expect Square(x, y, ...) to cover x to x+10 and y to y+10. For example, Locate
        /// at (15, 5) hits Square(10, 0, ...), so rows after the first act as offsets from the
        /// first corner.
        /// </summary>
        static GeometryElement Square(double x, double y, Color fill)
        {
            AreaStyle style = new AreaStyle();
            style.GeneralStyleProperties.FillColor = fill;
            GeometryElement element = new GeometryElement();
            element.Style = style;
            element.Geometry = new PolygonGeometry { Vectors = new double[,] { { x, y, 0 }, { 10, 0, 0 }, { 10, 10, 0 }, { 0, 10, 0 } } };
            return element;
        }

        // 窗口中的地图客户端,视图中有一个图层,图层有两个相邻的正方形
        static MapClient Show(out FeatureLayer layer)
        {
            System.Windows.Forms.Form form = new System.Windows.Forms.Form();
            form.ClientSize = new Size(400, 300);
            MapClient client = new MapClient();
            client.Dock = DockStyle.Fill;
            form.Controls.Add(client);
            form.Show();
            layer = new FeatureLayer();
            layer.GeometryElements.Add(Square(0, 0, Color.Red));
            layer.GeometryElements.Add(Square(10, 0, Color.Blue));
            client.MapView.AddObject(layer);
            // Centres the view on (10, 5), where the red square (x 0–10) meets the blue one (x
            // 10–20).
            client.MapView.SetView(10, 5, 0, 40, 30, Angle.Zero);
            return client;
        }

        /// <summary>
        /// Polls up to 100 times, 50 ms apart, pumping messages so the view can paint. It stops
        /// early only on red, so a non-red result means the full wait ran. CaptureImage can throw
        /// ArgumentNullException before the first render; that case is skipped and polling goes on.
        /// Returns Color.Empty if no capture ever succeeded.
        /// </summary>
        static Color CenterPixel(MapView view, int dx)
        {
            Color color = Color.Empty;
            for (int i = 0; i < 100 && color.ToArgb() != Color.Red.ToArgb(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
                try
                {
                    Bitmap image = (Bitmap)view.CaptureImage();
                    color = image.GetPixel(image.Width / 2 + dx, image.Height / 2);
                }
                catch (ArgumentNullException)
                {
                }
            }
            return color;
        }

        [Fact]
        public void LayerAddedToTheViewIsDrawn()
        {
            FeatureLayer layer;
            MapClient client = Show(out layer);
            // With a 40-unit world width across the view, moving left by an eighth of its pixel
            // width is 5 world units. That puts the sample at x = 5, inside the red square.
            int px = client.MapView.Width / 8;
            Assert.Equal(Color.Red.ToArgb(), CenterPixel(client.MapView, -px).ToArgb());
            client.FindForm().Close();
        }

        [Fact]
        public void SelectedElementsAreDrawnInTheSelectionColour()
        {
            FeatureLayer layer;
            MapClient client = Show(out layer);
            // Called only to wait for the first render; the colour it returns is ignored.
            CenterPixel(client.MapView, -client.MapView.Width / 8);
            // Scans every pixel for exact cyan, the colour the test expects selected elements to
            // take.
            Func<bool> cyan = delegate
            {
                Bitmap image = (Bitmap)client.MapView.CaptureImage();
                for (int x = 0; x < image.Width; x++)
                    for (int y = 0; y < image.Height; y++)
                        if (image.GetPixel(x, y).ToArgb() == Color.Cyan.ToArgb())
                            return true;
                return false;
            };
            Assert.False(cyan());
            client.Application.Map.SelectedObjects.Add(layer.GeometryElements[1]);
            // The selection change alone is not relied on to repaint, so a redraw is requested
            // before polling for up to 50 rounds.
            client.MapView.Renderable.IsRender = true;
            for (int i = 0; i < 50 && !cyan(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Assert.True(cyan());
            client.FindForm().Close();
        }

        [Fact]
        public void LocateReturnsTheElementUnderAPoint()
        {
            FeatureLayer layer;
            MapClient client = Show(out layer);
            // (15, 5) lies only inside the blue square, and (50, 50) lies outside both.
            object[] hits = client.MapView.Locate(new PointGeometry { Vectors = new double[,] { { 15, 5, 0 } } });
            Assert.Equal(new object[] { layer.GeometryElements[1] }, hits);
            hits = client.MapView.Locate(new PointGeometry { Vectors = new double[,] { { 50, 50, 0 } } });
            Assert.Empty(hits);
            // 框架的绘制层也在视图中
            GraphLayer drawing = new GraphLayer();
            drawing.GeoElements.Add(Square(30, 0, Color.Green));
            // Elements in the application's drawing layer must also be found through the view's
            // Locate, here the square spanning x 30–40.
            client.Application.Map.DrawingLayer.Add(drawing);
            hits = client.MapView.Locate(new PointGeometry { Vectors = new double[,] { { 35, 5, 0 } } });
            Assert.Equal(new object[] { drawing.GeoElements[0] }, hits);
            client.FindForm().Close();
        }

        [Fact]
        public void ViewSetsMovesRotatesAndKeepsItsHistory()
        {
            FeatureLayer layer;
            MapView view = Show(out layer).MapView;
            // Records the current view, centre x 10, as the single undo step. After one Undo,
            // CanUndo is false.
            view.AddViewCommand();
            view.SetMove(100, 200, 0, 1, 1, Angle.Zero);
            Assert.Equal(100, view.CenterX);
            Assert.Equal(200, view.CenterY);
            view.Angle = Angle.FromRadians(1);
            double x, y;
            // The view's centre must map to the window's horizontal middle whatever the rotation
            // angle.
            view.TransitionToWindow(100, 200, out x, out y);
            Assert.Equal(view.Width / 2.0, x, 3);
            view.CommandCtrl.Undo();
            Assert.Equal(10, view.CenterX, 6);
            Assert.False(view.CommandCtrl.CanUndo);
            view.CommandCtrl.Redo();
            Assert.Equal(100, view.CenterX, 6);
            // 滚轮放大:宽度除以 ZoomFactor,光标下的世界点不动
            double width = view.WorldWidth, x0, y0, x1, y1;
            view.TransitionToWorld(50, 60, out x0, out y0);
            // OnMouseWheel is protected, hence reflection. A delta of 120 is one notch, expected
            // to divide the world width by 1.2 while the world point under (50, 60) stays put.
            typeof(Control).GetMethod("OnMouseWheel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, 50, 60, 120) });
            view.TransitionToWorld(50, 60, out x1, out y1);
            Assert.Equal(width / 1.2, view.WorldWidth, 6);
            Assert.Equal(x0, x1, 3);
            Assert.Equal(y0, y1, 3);
            view.FindForm().Close();
        }
        [Fact]
        public void FitShowsTheWholeControlRange()
        {
            FeatureLayer layer;
            MapView view = Show(out layer).MapView;
            // Range(1, 1, 41, 31) has its centre at (21, 16). The width and height checks use >=
            // because Fit may widen one axis to match the view's aspect ratio.
            view.ControlRange = new TALDANEX.Types.Range(1, 1, 41, 31);
            view.Fit();
            Assert.Equal(21, view.CenterX, 6);
            Assert.Equal(16, view.CenterY, 6);
            Assert.True(view.WorldWidth >= 40 && view.WorldHeight >= 30);
            view.FindForm().Close();
        }

        // 地图工具或客户事件:记下它收到的鼠标抬起和初始化
        public class Listener : BaseExtension, IMapEvents, IPrint
        {
            /// <summary>
            /// Static and shared by every instance, so all Listeners append to one log in call
            /// order.
            /// </summary>
            public static string Log = "";
            string m_Name;
            /// <summary>
            /// The name "tool" marks the instance the map tool control builds when the tool is set
            /// by class name.
            /// </summary>
            public Listener() : this("tool") { }
            public Listener(string name) { m_Name = name; }
            public void Initialize(object app) { Log += m_Name + "init;"; }
            /// <summary>
            /// Truncates the world x: a click at the view centre gives 10.
            /// </summary>
            public void MouseUp(object sender, MapEventArgs e) { Log += m_Name + (int)e.WorldX + ";"; }
            public void Print(PrintArgs printArgs, Style style) { Log += m_Name + "print;"; }
            public void MouseClick(object sender, MapEventArgs e) { }
            public void MouseDoubleClick(object sender, MapEventArgs e) { }
            public void MouseDown(object sender, MapEventArgs e) { }
            public void MouseEnter(object sender, MapEventArgs e) { }
            public void MouseHover(object sender, MapEventArgs e) { }
            public void MouseLeave(object sender, MapEventArgs e) { }
            public void MouseMove(object sender, MapEventArgs e) { }
        }

        [Fact]
        public void MapToolIsInitialisedAndGetsTheMouseBeforeClientEvents()
        {
            FeatureLayer layer;
            MapClient client = Show(out layer);
            Listener.Log = "";
            client.Application.Map.ClientEvents.AddEvents(new Listener("client"));
            client.Application.Map.MapToolCtrl.MapTool = new Listener("old");
            // 按类名设置的工具:读出的是类名,由它建立的工具接收事件
            client.Application.Map.MapToolCtrl.MapTool = "Listener";
            Assert.Equal("Listener", client.Application.Map.MapToolCtrl.MapTool);
            typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(client.MapView, new object[] { new MouseEventArgs(MouseButtons.Left, 1, client.MapView.Width / 2, client.MapView.Height / 2, 0) });
            Assert.Equal("oldinit;toolinit;tool10;client10;", Listener.Log);
            // 按下事件交出按下的键,不是上次抬起的键
            Keys down = Keys.None;
            client.MapView.OnKeyDownEvent += (v, e) => down = e.KeyCode;
            typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(client.MapView, new object[] { new KeyEventArgs(Keys.A) });
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(client.MapView, new object[] { new KeyEventArgs(Keys.Escape) });
            Assert.Equal(Keys.Escape, down);
            client.FindForm().Close();
        }

        [Fact]
        public void PrintReachesEachIPrint()
        {
            // The view is never shown, so Print is tested without a form.
            MapView view = new MapView();
            view.AddObject(new Listener("a"));
            view.AddObject(new FeatureLayer());
            view.AddObject(new Listener("b"));
            Listener.Log = "";
            view.Print(new PrintArgs(null));
            // Only the IPrint objects write to the log, in the order they were added; the
            // FeatureLayer between them is passed over.
            Assert.Equal("aprint;bprint;", Listener.Log);
        }

        [Fact]
        public void ThemeMapColoursTheFeaturesThatMatchItsRule()
        {
            ThemeMap theme = new ThemeMap();
            theme.AttributeFieldName = "KIND";
            theme.AttributeValueFieldName = "CODE";
            theme.Conditions.Add(new TALDANEX.Entities.ConditionEntity.SimpleCondition { AttrName = "CODE", Value = "1" });
            theme.ThemeRules = new ThemeByValueRule { Value = new string[] { "1" }, Colors = new Color[] { Color.Green } };
            ThemeMapCtrl ctrl = new ThemeMapCtrl();
            ctrl.Add(theme);
            // The feature's KIND name is mapped through NAME_VALUE to a code. "river" gives "1",
            // which matches both the CODE = 1 condition and the rule value, so the fill becomes
            // green. "road" gives "2", and GetStyle returns false.
            ctrl.NAME_VALUE = new System.Collections.Hashtable { { "river", "1" }, { "road", "2" } };
            Style style = new AreaStyle();
            TALDANEX.Entities.FeatureEntity.Feature feature = new TALDANEX.Entities.FeatureEntity.Feature();
            feature.SetAttrByName("KIND", "road");
            Assert.False(ctrl.GetStyle(feature, ref style));
            feature.SetAttrByName("KIND", "river");
            Assert.True(ctrl.GetStyle(feature, ref style));
            Assert.Equal(Color.Green, style.GeneralStyleProperties.FillColor);
        }
    }
}
