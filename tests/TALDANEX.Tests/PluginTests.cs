using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TALDANEX.Controls;
using TALDANEX.Controls.MapClient;
using TALDANEX.Entities.Geometries;
using TALDANEX.Frame;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;
using TALDANEX.Map.MapTool;
using TALDANEX.Plugin.FeatureToolTip;
using TALDANEX.Plugin.Standard;
using TALDANEX.Server.Agent;
using TALDANEX.Types;
using Xunit;

namespace TALDANEX.Tests
{
    using Math = System.Math;
    // 插件在各自的应用程序域中加载:加载过的插件会交给此后建立的每个应用程序
    public class PluginTests
    {
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // 域不卸载:Mono 卸载时终结其中的窗口对象会出错;窗口在测试结束时关闭
        static void InDomain(CrossAppDomainDelegate test)
        {
            AppDomain domain = AppDomain.CreateDomain("plugins", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("server", ServerTests.Agent().Connection.ServerUri);
            domain.DoCallBack(test);
            Assert.Equal("", domain.GetData("result"));
        }

        // 程序的做法:窗口中的地图客户端以 admin 连接系统 1,读入用户的环境设置,再由加载属性交来插件
        static MapClient m_Client;
        static TALDANEX.Frame.Application App { get { return m_Client.Application; } }

        static void Start()
        {
            Form form = new Form();
            form.ClientSize = new Size(600, 400);
            m_Client = new MapClient();
            m_Client.Dock = DockStyle.Fill;
            form.Controls.Add(m_Client);
            form.Show();
            App.Connection = new Connection((string)AppDomain.CurrentDomain.GetData("server"));
            App.Connection.Connect("admin", "", "S");
            App.Connection.SystemID = "1";
            App.Environment.Setting.LoadValues(new ServerCallAgent(App.Connection).LoadEnvironmentInfo("admin"));
            foreach (Assembly assembly in new Assembly[] { typeof(MapToolPlugin).Assembly, typeof(ToolTipPlugin).Assembly })
                foreach (object attribute in assembly.GetCustomAttributes(true))
                    if (attribute is AssemblyLoadedAttribute)
                        ((AssemblyLoadedAttribute)attribute).AssemblyLoaded();
            m_Client.MapView.SetView(500, 400, 0, 1000, 800, Angle.Zero);
        }

        // 点击工具条上标题为 title 的项;不可用的项点不到
        static void Click(string title)
        {
            foreach (Control bar in App.UI.ToolBarContainer.Controls)
                foreach (ToolStripItem item in AllItems(((ToolStrip)bar).Items))
                    if (item.Tag is IAction && ((IAction)item.Tag).Title == title)
                    {
                        if (!item.Enabled)
                            throw new Exception(title + " is disabled");
                        if (item is ToolStripSplitButton)
                            ((ToolStripSplitButton)item).PerformButtonClick();
                        else
                            item.PerformClick();
                        return;
                    }
            throw new Exception("no item " + title);
        }

        static List<ToolStripItem> AllItems(ToolStripItemCollection items)
        {
            List<ToolStripItem> ret = new List<ToolStripItem>();
            foreach (ToolStripItem item in items)
            {
                ret.Add(item);
                if (item is ToolStripDropDownItem)
                    ret.AddRange(AllItems(((ToolStripDropDownItem)item).DropDownItems));
            }
            return ret;
        }

        static void Check(string result)
        {
            AppDomain.CurrentDomain.SetData("result", result);
            m_Client.FindForm().Close();
        }

        static void ToolsAndTurns()
        {
            Start();
            string result = "";
            foreach (string title in new string[] { "放大", "缩小", "平移", "旋转", "选择", "点选择", "线选择" })
            {
                Click(title);
                result += App.Map.MapToolCtrl.MapTool.GetType().Name + ";";
            }
            foreach (string title in new string[] { "旋转90度", "旋转180度", "旋转270度", "旋转0度" })
            {
                Click(title);
                result += Math.Round(m_Client.MapView.Angle.Degrees) + ";";
            }
            Check(result == "ZoomInMap;ZoomOutMap;Move;Circumvolve;Selected;Selected;LineSelected;90;180;270;0;" ? "" : result);
        }

        [Fact]
        public void ToolButtonsSetTheMapToolAndTurnTheView()
        {
            InDomain(ToolsAndTurns);
        }

        static void History()
        {
            Start();
            m_Client.MapView.AddViewCommand();
            m_Client.MapView.SetView(100, 100, 0, 200, 160, Angle.Zero);
            m_Client.MapView.AddViewCommand();
            string result = "";
            foreach (string title in new string[] { "前一视图", "下一视图", "后退", "前进" })
            {
                Click(title);
                result += m_Client.MapView.CenterX + ";";
            }
            Check(result == "500;100;500;100;" ? "" : result);
        }

        [Fact]
        public void ViewHistoryGoesBackAndForward()
        {
            InDomain(History);
        }

        static void WholeMap()
        {
            Start();
            FeatureLayer layer = new FeatureLayer();
            layer.StorageCoordSystem = m_Client.MapView.DisplayCoordSystem;
            layer.XLow = 2000;
            layer.YLow = 3000;
            layer.XHigh = 2400;
            layer.YHigh = 3300;
            App.Map.AllOpenMap.Add(layer);
            Click("全图");
            Check(m_Client.MapView.CenterX == 2200 && m_Client.MapView.CenterY == 3150 && m_Client.MapView.WorldWidth >= 400 ? "" : m_Client.MapView.CenterX + "," + m_Client.MapView.CenterY);
        }

        [Fact]
        public void WholeMapShowsTheOpenMaps()
        {
            InDomain(WholeMap);
        }

        static void HostFunctions()
        {
            Start();
            string result = "";
            m_Client.AppFunCtrl.AppFunction += delegate(object sender, AppFunctionEventArgument e) { result += e.Function + ";"; };
            foreach (string title in new string[] { "全屏", "模式", "注销", "用户日志", "用户意见", "帮助", "符号起草" })
                Click(title);
            Check(result == "quanping;moshi;zhuxiao;yhrz;yhyj;Help;fhqc;" ? "" : result);
        }

        [Fact]
        public void PageButtonsReachTheHost()
        {
            InDomain(HostFunctions);
        }

        static void StatusBar()
        {
            Start();
            App.Map.SelectedObjects.Add(new GeometryElement());
            App.Map.SelectedObjects.OnMouseClick();
            string count = App.UI.StatusBar.Items["m_ToolStripStatusLabel1"].Text;
            typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(m_Client.MapView, new object[] { new MouseEventArgs(MouseButtons.None, 0, m_Client.MapView.Width / 2, m_Client.MapView.Height / 2, 0) });
            string coordinates = "";
            foreach (ToolStripItem item in App.UI.StatusBar.Items)
                coordinates += item.Text + "|";
            Check(count == " 共选中 1 个元素 " && coordinates.Contains("500.000") && coordinates.Contains("400.000") && !coordinates.Contains("°-") ? "" : count + coordinates);
        }

        [Fact]
        public void StatusBarShowsTheSelectionCountAndTheCursor()
        {
            InDomain(StatusBar);
        }

        // 线选择:在两个相邻的正方形上点两点画一条线,状态条上的选中数是 2
        static void LineSelect()
        {
            Start();
            FeatureLayer layer = new FeatureLayer();
            foreach (double x in new double[] { 400, 450 })
                layer.GeometryElements.Add(new GeometryElement { Style = new TALDANEX.Entities.Styles.AreaStyle(), Geometry = new PolygonGeometry { Vectors = new double[,] { { x, 350, 0 }, { 50, 0, 0 }, { 50, 50, 0 }, { 0, 50, 0 } } } });
            App.Map.AllOpenMap.Add(layer);
            Click("线选择");
            foreach (double x in new double[] { 380, 520 })
            {
                double wx, wy;
                m_Client.MapView.TransitionToWindow(x, 375, out wx, out wy);
                foreach (string name in new string[] { "OnMouseMove", "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                    typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(m_Client.MapView, new object[] { new MouseEventArgs(name == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, (int)wx, (int)wy, 0) });
            }
            string count = App.UI.StatusBar.Items["m_ToolStripStatusLabel1"].Text;
            Check(count == " 共选中 2 个元素 " ? "" : count);
        }

        [Fact]
        public void LineSelectCountsTheElementsTheLineCrossesOnTheStatusBar()
        {
            InDomain(LineSelect);
        }

        class Progress : IProgress
        {
            public double Percent { get { return 0.5; } set { } }
            public string Name { get { return "导出"; } }
        }

        static void ProgressAndStyle()
        {
            Start();
            App.UI.Progresses.Add(new Progress());
            ToolStripProgressBar bar = null;
            foreach (ToolStripItem item in App.UI.StatusBar.Items)
                if (item is ToolStripProgressBar)
                    bar = (ToolStripProgressBar)item;
            for (int i = 0; i < 50 && bar.ToolTipText != "导出50%"; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            string style = "";
            foreach (Control strip in App.UI.ToolBarContainer.Controls)
                foreach (ToolStripItem item in ((ToolStrip)strip).Items)
                    if (item.DisplayStyle != ToolStripItemDisplayStyle.Image)
                        style += item.Text;
            Check(bar.Value == 50 && bar.ToolTipText == "导出50%" && style == "" ? "" : bar.ToolTipText + style);
        }

        [Fact]
        public void ProgressBarFollowsTheProgressAndButtonsShowImages()
        {
            InDomain(ProgressAndStyle);
        }

        static void Catalogue()
        {
            Start();
            string opened = "";
            m_Client.AppFunCtrl.ExecuteFunctionEvent += delegate(IAppFunctionCtrl ctrl, string func, string param) { opened += func + " " + param; };
            Click("图册");
            MapToolPlugin plugin = (MapToolPlugin)Field<List<IPlugin>>(App, "m_LoadedPlugins").Find(p => p is MapToolPlugin);
            Mapsheet sheet = Field<Mapsheet>(plugin, "mapsheet");
            sheet.SelectedNode = sheet.Nodes[0].Nodes[0];
            plugin.openButton_Click(null, null);
            // 另一个图册窗口按类别列出图册,还有影像
            foreach (Control bar in App.UI.ToolBarContainer.Controls)
                foreach (ToolStripItem item in ((ToolStrip)bar).Items)
                    if (item.Tag is ZoomActionJCDMGCMapCatalog)
                    {
                        item.PerformClick();
                        Mapsheet byCategory = Field<Mapsheet>(item.Tag, "mapsheet");
                        byCategory.SelectedNode = byCategory.Nodes[0].Nodes[0];
                        Field<Button>(item.Tag, "openButton").PerformClick();
                        opened += ";" + byCategory.Nodes[1].Text;
                    }
            string map = "OpenStaticMap {A0000000-0000-0000-0000-000000000001}:1";
            Check(opened == map + map + ";影像" ? "" : opened);
        }

        [Fact]
        public void CatalogueWindowOpensAMap()
        {
            InDomain(Catalogue);
        }

        // 编辑插件接收宿主的功能调用(绘制层在临时目录下)
        static void StartWithMapEdit()
        {
            Start();
            Environment.CurrentDirectory = System.IO.Path.GetTempPath();
            new TALDANEX.Plugin.MapEdit.MapEditAttrLoader().AssemblyLoaded();
        }

        static void OpenMap()
        {
            StartWithMapEdit();
            m_Client.AppFunCtrl.ExecuteFunction("OpenStaticMap", "{A0000000-0000-0000-0000-000000000001}:1");
            GMap map = (GMap)App.Map.AllOpenMap[0];
            FeatureLayer roads = (FeatureLayer)map.LayerList[0];
            string result = roads.Name + ":";
            foreach (GeoElement element in roads.GeometryElements)
                result += ((GeometryElement)element).ObjectID + ";";
            Check(result == "道路中线:R1;R2;R3;R4;" && m_Client.MapView.CenterX > map.XLow && m_Client.MapView.CenterX < map.XHigh ? "" : result + m_Client.MapView.CenterX);
        }

        [Fact]
        public void OpenStaticMapOpensTheSeedMapWithItsRoads()
        {
            InDomain(OpenMap);
        }

        // 第 4 级 (23, 47) 一格 (东经 84.375°–90°) 的影像模型,格子为一色;打开后视图中心是这个颜色
        static void OpenRaster()
        {
            StartWithMapEdit();
            Bitmap tile = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(tile))
                g.Clear(Color.FromArgb(10, 200, 30));
            System.IO.MemoryStream png = new System.IO.MemoryStream();
            tile.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            double size = 90.0 / 16;
            TALDANEX.Entities.DataModel.DOMModel model = new TALDANEX.Entities.DataModel.DOMModel { ID = "dom-open", CellSize = 16, GlobalRangeID = "002", TopLevelSize = 90, Scale = size / 16, Height = 16,
                ModelRange = new TALDANEX.Types.Range(-180 + 47 * size, -90 + 23 * size, -180 + 48 * size, -90 + 24 * size) };
            ServerCallAgent agent = new ServerCallAgent(App.Connection);
            agent.DOMCreatModel(model);
            agent.DOMUpdateCell(model.ID, png.ToArray(), 4, 23, 47, 16, 16, 0, 0);
            m_Client.AppFunCtrl.ExecuteFunction("OpenRasterMap", model.ID);
            Color center = Color.Empty;
            for (int i = 0; i < 50 && center.G != 200; i++)
            {
                System.Threading.Thread.Sleep(100);
                center = ((Bitmap)m_Client.MapView.CaptureImage()).GetPixel(m_Client.MapView.Width / 2, m_Client.MapView.Height / 2);
            }
            Check(center.R == 10 && center.G == 200 && center.B == 30 ? "" : center.ToString());
        }

        [Fact]
        public void OpenRasterMapDrawsTheModelsTiles()
        {
            InDomain(OpenRaster);
        }

        // 地图(UTM)与其上的影像模型(经纬度,全球范围 002)都打开时,全图只放下这两者
        static void WholeMapWithRaster()
        {
            StartWithMapEdit();
            TALDANEX.Entities.DataModel.DOMModel model = new TALDANEX.Entities.DataModel.DOMModel { ID = "dom-whole", CellSize = 256, GlobalRangeID = "002", TopLevelSize = 90, Scale = 0.00005, Height = 300,
                ModelRange = new TALDANEX.Types.Range(87.59, 43.795, 87.615, 43.81) };
            new ServerCallAgent(App.Connection).DOMCreatModel(model);
            m_Client.AppFunCtrl.ExecuteFunction("OpenStaticMap", "{A0000000-0000-0000-0000-000000000001}:1");
            m_Client.AppFunCtrl.ExecuteFunction("OpenRasterMap", model.ID);
            GMap map = (GMap)App.Map.AllOpenMap[0];
            m_Client.MapView.SetView(0, 0, 0, 1000, 800, Angle.Zero);
            Click("全图");
            Check(m_Client.MapView.CenterX > map.XLow - 2000 && m_Client.MapView.CenterX < map.XHigh + 2000 && m_Client.MapView.WorldWidth < 10000 ? "" : m_Client.MapView.CenterX + "," + m_Client.MapView.WorldWidth);
        }

        [Fact]
        public void WholeMapFitsTheMapAndTheRasterOpenOnIt()
        {
            InDomain(WholeMapWithRaster);
        }

        // 对话框中选坐标系统类型,确定;状态条也用选定的坐标系统,它随用户的环境设置保存在服务器上,之后放回原来的设置
        static void ChooseCoordSystem(string type)
        {
            string environment = new ServerCallAgent(App.Connection).LoadEnvironmentInfo("admin");
            Timer timer = new Timer();
            timer.Tick += delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    if (form is CoordSystemForm)
                    {
                        timer.Stop();
                        ((ComboBox)form.Controls[1]).SelectedItem = type;
                        ((Button)form.AcceptButton).PerformClick();
                        break;
                    }
            };
            timer.Start();
            Click("坐标系统");
            new ServerCallAgent(App.Connection).SaveEvirInfo("admin", environment);
        }

        static void CoordSystem()
        {
            Start();
            m_Client.MapView.SetView(500000, 4000000, 0, 1000, 800, Angle.Zero);
            ChooseCoordSystem("Geographic");
            Check(m_Client.MapView.DisplayCoordSystem.CoordSystemType == TALDANEX.CoordSystem.CoordSystemType.Geographic && m_Client.MapView.CenterY < 90 ? "" : m_Client.MapView.CenterX + "," + m_Client.MapView.CenterY);
        }

        [Fact]
        public void DisplayCoordinateSystemChangesWithTheView()
        {
            InDomain(CoordSystem);
        }

        // 显示坐标系为地理坐标时打开地图:图层画出时把道路转到经纬度
        static void OpenMapInGeographic()
        {
            StartWithMapEdit();
            ChooseCoordSystem("Geographic");
            m_Client.AppFunCtrl.ExecuteFunction("OpenStaticMap", "{A0000000-0000-0000-0000-000000000001}:1");
            GeometryElement road = (GeometryElement)((FeatureLayer)((GMap)App.Map.AllOpenMap[0]).LayerList[0]).GeometryElements[0];
            double[,] v = ((SimpleGeometry)road.Geometry).Vectors;
            for (int i = 0; i < 50 && v[0, 0] > 180; i++)
            {
                System.Threading.Thread.Sleep(100);
                v = ((SimpleGeometry)road.Geometry).Vectors;
            }
            Check(Math.Abs(v[0, 0] - 87.6) < 0.05 && Math.Abs(v[0, 1] - 43.8) < 0.05 ? "" : v[0, 0] + "," + v[0, 1]);
        }

        [Fact]
        public void MapOpenedInAGeographicViewHasItsRoadsInDegrees()
        {
            InDomain(OpenMapInGeographic);
        }

        // 构网:用户名、密码和操作;密码不对时弹出的提示框由计时器关掉
        static UserLogin Login(string password)
        {
            UserLogin login = new UserLogin(App, null);
            login.Show();
            Field<ComboBox>(login, "comboBox1").Text = "构网";
            Field<TextBox>(login, "textBox1").Text = password;
            Answered(delegate { Field<ComboBox>(login, "comboBox2").SelectedIndex = 1; });
            return login;
        }

        internal static void Answered(MethodInvoker action)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        form.Close();
                        break;
                    }
            };
            timer.Start();
            action();
            timer.Stop();
        }

        static void StructureNet()
        {
            Start();
            string wrong = Field<string>(Login("x"), "UserLevel");
            UserLogin login = Login("gw");
            string right = Field<string>(login, "UserLevel");
            // 判断之后改错了口令再登录:不构网
            Field<TextBox>(login, "textBox1").Text = "x";
            Answered(delegate { Field<Button>(login, "button2").PerformClick(); });
            int count = App.Map.AllOpenMap.Count;
            Check(wrong == "" && right == "NumberThree" && count == 0 ? "" : wrong + "|" + right + "|" + count);
        }

        [Fact]
        public void StructureNetLoginRefusesAWrongPassword()
        {
            InDomain(StructureNet);
        }

        static void ToolTip()
        {
            Start();
            GeometryElement road = new GeometryElement();
            road.MetaClassName = "ROAD";
            road.ObjectID = "R1";
            road.CustomProperties.PropertyData = "<CustomProperties><SystemID>1</SystemID></CustomProperties>";
            App.Map.SelectedObjects.Add(road);
            App.Map.SelectedObjects.OnMouseClick();
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(m_Client.MapView, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
            ToolTipEvents events = (ToolTipEvents)Field<List<object>>(App.Map.ClientEvents, "m_Events").Find(e => e is ToolTipEvents);
            string text = Field<System.Windows.Forms.ToolTip>(events, "toolTip").GetToolTip(m_Client.MapView);
            Check(text == "OBJECTID：R1\nNAME：中山路\nDLDJ：1" ? "" : text);
        }

        [Fact]
        public void SelectedFeatureShowsItsToolTipFromTheServer()
        {
            InDomain(ToolTip);
        }
    }
}
