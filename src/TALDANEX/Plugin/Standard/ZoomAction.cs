/*
 * Toolbar actions built around the shared application object: a redo button that follows the
 * command history, a button that raises the "yhyj" app function, a rotation action, and a catalog
 * window. The rotation action first removes any active length or area measurement, then sets the
 * active view's angle and switches to the move tool. The catalog action builds its tool window
 * once, on first run, with an upper sheet holding map catalogs and an image model fetched from the
 * server and a lower sheet holding the layer sheet registered in UI.Controls under "MapSheet".
 * Closing that window only hides it, and its open button passes the first selected entry to the
 * map's AppFunCtrl as a static-map or raster-map request.
 */
using System;

using TALDANEX.Types;
using TALDANEX.Frame;
using System.Windows.Forms;
using TALDANEX.Server.Agent;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.DataModel;
using TALDANEX.Map.MapTool;
using System.Drawing;
using TALDANEX.Controls.MapClient;
using TALDANEX.Controls;



namespace TALDANEX.Plugin.Standard
{
    /// <summary>
    /// Toolbar action that calls Redo on the active view's history. It starts disabled and follows
    /// the history's CanRedo state.
    /// </summary>
    class ZoomActionFore : IAction
    {
        #region IAction 成员

        TALDANEX.Frame.Application m_Application;
        TALDANEX.Frame.Actions m_Actions;

        /// <summary>
        /// ActivedMapview must be set when this runs; the handler is attached to that view's
        /// CommandCtrl only and is not moved if another view becomes active later.
        /// </summary>
        public ZoomActionFore(TALDANEX.Frame.Application Application)
        {
            this.m_Application = Application;
            this.m_Application.Map.ActivedMapview.CommandCtrl.DoClick += new EventHandler(CommandCtrl_DoClick);       
        }
        
        void CommandCtrl_DoClick(object sender, EventArgs e)
        {
            // Only a CommandCtrl sender updates the state. Any other sender leaves Enabled
            // as it was.
            TALDANEX.Frame.Commands.CommandCtrl ctrl = sender as TALDANEX.Frame.Commands.CommandCtrl;
            if (ctrl != null)
            {
                // Assigning through the property rather than the field also refreshes the
                // toolbars.
                this.Enabled = ctrl.CanRedo;
            }
        }
        public void Execute(object sender, EventArgs e)
        {
            // The active view is read at call time, so Redo goes to whichever view is active now.
            m_Application.Map.ActivedMapview.CommandCtrl.Redo();
        }
        public string Group
        {
            get { return "视口工具"; }
        }

        public string Hint
        {
            get { return "前进"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionFore"; }
        }

        public Image Image
        {
            get { return Resource1.houyishit; }
        }

        public string Title
        {
            get { return "前进"; }
        }

        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }

        bool m_Enabled = false;
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            // The toolbars are refreshed on every assignment, even when the value does not change.
            set
            {
                m_Enabled = value;
                m_Application.UI.ToolBars.Update();
            }
        }
        #endregion
    }

    public class UserOpinionAction : IAction
    {
        TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Reads and writes the same field that Enabled returns.
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return this.isEnable;
            }
            set
            {
                this.isEnable = value;
            }
        }
        bool isEnable = true;
        public UserOpinionAction(TALDANEX.Frame.Application Application)
        {
            this.m_Application = Application;
        }
        public bool Enabled
        {
            get
            {
                return isEnable;
            }
            set
            {
                isEnable = true;
            }
        }

        public void Execute(object sender, EventArgs e)
        {
            // The event is raised with a null sender and the fixed page "Default.aspx".
            m_Application.AppFunCtrl.AppFunctionEvent(null, new TALDANEX.Types.AppFunctionEventArgument("yhyj", "Default.aspx"));
        }

        public string Group
        {
            get { return "用户意见"; }
        }

        public string Hint
        {
            get { return "用户意见"; ; }
        }  


        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.UserOpinionAction"; }
        }

        public Image Image
        {
            get { return Resource1.UserYj; }
        }

        public string Title
        {
            get { return "用户意见"; }
        }

        public string Type
        {
            get { return "Button"; }
        }
    }

    public class ZoomActionTurn90 : IAction
    {
        TALDANEX.Frame.Application m_Application;
        public ZoomActionTurn90(TALDANEX.Frame.Application Application)
        {
            this.m_Application = Application;
        }

        /// <summary>
        /// Ends a length or area measurement in progress and then removes the measuring tool; any
        /// other kind of tool is left in place.
        /// </summary>
        public void MeasureReMove()
        {
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureLength)
            {   
                    MeasureLength measureLength = new MeasureLength(m_Application);
                    measureLength = (MeasureLength)m_Application.Map.MapToolCtrl.MapTool;
                    // The remove call runs only when the tool's flage is true, but the tool is
                    // cleared from MapToolCtrl either way.
                    if (measureLength.flage)
                    {
                        measureLength.MeasureLengthReMove();  
                    }
                    m_Application.Map.MapToolCtrl.MapTool = null;
            }
            // The block above sets MapTool to null, so this test can only pass when the tool was
            // not a MeasureLength.
            if (m_Application.Map.MapToolCtrl.MapTool != null && m_Application.Map.MapToolCtrl.MapTool is MeasureArea)
            {
                MeasureArea measureArea = new MeasureArea(m_Application);
                measureArea = (MeasureArea)m_Application.Map.MapToolCtrl.MapTool;
                if (measureArea.flage  )
                {
                    measureArea.MeasureAreaReMove();
                }
                m_Application.Map.MapToolCtrl.MapTool = null;
            }
        }


        public void Execute(object sender, EventArgs e)
        {
            // The measurement is cleared first, while its tool is still the current one, because
            // the last step replaces that tool with Move.
            MeasureReMove();
            // The angle is set absolutely to PI / 2 (90 degrees) rather than added to the current
            // one, so running this again leaves the view at 90 degrees.
            m_Application.Map.ActivedMapview.Angle = Angle.FromRadians(System.Math.PI / 2);
            m_Application.Map.ActivedMapview.AddViewCommand();
            // Marks the view's renderable for drawing so that the new angle shows up.
            m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            m_Application.Map.MapToolCtrl.MapTool = new TALDANEX.Map.MapTool.Move();
            
        }

        public string Group
        {
            get { return "视口工具"; }
        }

        public string Hint
        {
            get { return "旋转90度"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionTurn90"; }
        }

        public Image Image
        {
            get { return Resource1._90; }
        }

        public string Title
        {
            get { return "旋转90度"; }
        }

        public string Type
        {
            get { return "ToolStripMenuItem"; }
        }

        /// <summary>
        /// The getter always returns true, so this action cannot be disabled through the interface.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
    }

    public class ZoomActionJCDMGCMapCatalog : IAction
    {
        /// <summary>
        /// Null until the first Execute. After that the same form is kept and reused, because
        /// closing it only hides it.
        /// </summary>
        System.Windows.Forms.Form form;

        DOMModel m_DOMModel;
        TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Flips on each pass through the button-wiring branch in MapCatalog_Cick.
        /// </summary>
        bool b = true;
        #region IAction 成员
        public ZoomActionJCDMGCMapCatalog(TALDANEX.Frame.Application applation)
        {
            // The field is assigned first because MakeMapLayerMapSheet registers its sheet through
            // m_Application.UI.Controls.
            this.m_Application = applation;
            // 共用的图层表从加载起就有:标绘的图元存入它所选的图层
            MakeMapLayerMapSheet(applation);
        }


        public void Execute(object sender, EventArgs e)
        {
            this.MapCatalog_Cick();
        }

        public string Group
        {
            get { return "视口工具"; }
        }

        public string Hint
        {
            get { return "图册工具"; }
        }

        public string ID
        {
            get { return "TALDANEX.Plugin.Standard.ZoomActionJCDMGCMapCatalog"; }
        }

        public Image Image
        {
            get { return Resource1.ziyuan1; }
        }

        public string Title
        {
            get { return "图册"; }
        }

        public string Type
        {
            get { return "ToolStripButton"; }
        }

        bool m_Enabled = true;
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }

        /// <summary>
        /// Created together with the action; their positions are set only in form_SizeChanged.
        /// </summary>
        Button openButton = new Button();
        Button closeButton = new Button();

        /// <summary>
        /// The lower sheet of the catalog window. It is the same instance registered under
        /// "MapSheet" unless that entry has been replaced.
        /// </summary>
        public TALDANEX.Controls.Mapsheet maplayerMapSheet = null;

        private void MapCatalog_Cick()
        {
                
            // Only the first call builds the window; later calls skip to the repositioning below.
            if (form == null)
            {
                form = new Form();
                // An exception while setting these properties is swallowed, and the build goes on
                // with whatever was set.
                try
                {
                    form.Name = "Tree";
                    form.Text = "图册";
                    
                    form.MaximizeBox = false;
                    form.MinimizeBox = false;
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.MinimumSize = new Size(230, 200);
                    form.ShowIcon = false;
                    form.TopMost = false;
                    form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    form.ShowInTaskbar = false;
                    form.FormClosing += new FormClosingEventHandler(form_FormClosing);
                    form.SizeChanged += new EventHandler(form_SizeChanged);
                }
                catch
                {
                    
                }

                ServerCallAgent agent = new ServerCallAgent(m_Application.Connection);

                MapCatalog catalog = new MapCatalog();

                catalog.SetAttrByName("Name", "图册");
                catalog.ObjectID = "{00000000-0000-0000-0000-000000000001}";
                catalog.SetAttrByName("SystemID", m_Application.Connection.SystemID); 
       

                // Paired with ResumeLayout(true) after all controls are added, so the form is laid
                // out once instead of after each addition.
                form.SuspendLayout();

                mapsheet = new TALDANEX.Controls.Mapsheet();
                // Starts 7 pixels narrower and 60 pixels shorter than the form; the Fill docking
                // set next then sizes it to its container.
                mapsheet.SetBounds(0, 0, form.Width - 7, form.Height - 60);
                mapsheet.ViewCategoryMode = TALDANEX.Controls.MapSheetCategoryMode.Category;
                mapsheet.Dock = System.Windows.Forms.DockStyle.Fill;
                mapsheet.Name = "图层";
                mapsheet.Application = m_Application;

                mapsheet.AddColumns("Name", "名称", 200, false, false);
               
                //add MapCatalog
                MapCatalogs mapCatalogs = agent.GetMapCataLogsByOwnerID(catalog.ObjectID, m_Application.Connection.SystemID);
                // If an item throws, the rest are skipped, but the items already added stay in the
                // sheet.
                try
                {
                    for (int i = 0; i < mapCatalogs.Count; i++)
                    {
                        mapsheet.AddObject(mapCatalogs[i]);
                    }
                }
                catch
                { }
                try
                {             
                    m_DOMModel = new DOMModel();
                    m_DOMModel.Alias = "影像";
                    m_DOMModel.ID = "{00000000-0000-0000-0000-000000000000}";
                    // 影像下是属于它的各个模型
                    m_DOMModel.DommodelList.AddRange(agent.DOMQueryModelByOwnerID(m_DOMModel.ID));
                    mapsheet.AddObject(m_DOMModel);
                }
                catch
                { }

                SplitContainer spun = new SplitContainer();
                spun.Panel1.Controls.Add(mapsheet);

                //maplayerMapSheet
                maplayerMapSheet = (Mapsheet)m_Application.UI.Controls["MapSheet"];
                if (maplayerMapSheet == null || maplayerMapSheet.IsDisposed)
                {
                    maplayerMapSheet = MakeMapLayerMapSheet(m_Application);
                }

                spun.Panel2.Controls.Add(maplayerMapSheet);

                spun.Orientation = Orientation.Horizontal;
                spun.Dock = DockStyle.Fill;
                // 下方留给按钮
                form.Padding = new Padding(0, 0, 0, 60);


                form.Controls.Add(spun);

                //the function of button
                //open
                openButton.Text = "打开";
                //为了避免按钮事件出现叠加情况
                if (b)
                {
                    // Both branches remove the handler before adding it, so openButton ends up
                    // with one openButton_Click handler either way.
                    openButton.Click -= new EventHandler(openButton_Click);
                    openButton.Click += new EventHandler(openButton_Click);
                    b = false;
                }
                else
                {
                    openButton.Click -= new EventHandler(openButton_Click);
                    b = true;
                    openButton.Click += new EventHandler(openButton_Click);
                }
                form.Controls.Add(openButton);

                //close
                closeButton.Text = "关闭";
                // Added without a matching removal; this branch runs only while form is null,
                // which is once.
                closeButton.Click += new EventHandler(closeButton_Click);
                form.Controls.Add(closeButton);


                form.ResumeLayout(true);
            }

            // These steps run on every call. The form is 230 wide and as tall as the active view,
            // and it is placed at the view's top-left corner on screen, e.g. a 600-high view at
            // screen point (100, 80) gives a 230x600 form at (100, 80). A view shorter than 200
            // still gets a 200-high form because of MinimumSize.
            form.TopMost = false;
            form.StartPosition = FormStartPosition.Manual;
            form.Size = new Size(230, m_Application.Map.ActivedMapview.Height);
            form.Location = m_Application.Map.ActivedMapview.PointToScreen(new Point(0, 0));
            // Passing the view makes it the form's owner.
            form.Show(m_Application.Map.ActivedMapview);

        }


        /// <summary>
        /// Builds a new layer sheet with Name (160) and Visible (40) columns and stores it both in
        /// maplayerMapSheet and under "MapSheet" in UI.Controls, replacing any earlier entry.
        /// </summary>
        public Mapsheet MakeMapLayerMapSheet(TALDANEX.Frame.Application application)
        {
           maplayerMapSheet = new Mapsheet();
           maplayerMapSheet.BackColor = System.Drawing.Color.White;
           maplayerMapSheet.Dock = System.Windows.Forms.DockStyle.Fill;
           maplayerMapSheet.Location = new System.Drawing.Point(0, 0);
           maplayerMapSheet.Name = "mapsheet";
           maplayerMapSheet.Selection = null;
           maplayerMapSheet.SelectMode = TALDANEX.Controls.SelectMode.ExtendHotKeyAndMouse;
           maplayerMapSheet.Size = new System.Drawing.Size(230, 280);
           maplayerMapSheet.TabIndex = 0;
           maplayerMapSheet.ViewCategoryMode = TALDANEX.Controls.MapSheetCategoryMode.Category; 
           
           // Registration goes through the m_Application field, not the parameter, so the field
           // must already be set.
           m_Application.UI.Controls["MapSheet"] = maplayerMapSheet;

           maplayerMapSheet.Application = application;

           maplayerMapSheet.AddColumns("Name", "名称", 160, false, false);
           maplayerMapSheet.AddColumns("Visible", "显示", 40, false, false);

           return maplayerMapSheet;
        }


        /// <summary>
        /// Replaced with a fresh sheet when the window is first built.
        /// </summary>
        TALDANEX.Controls.Mapsheet mapsheet = new TALDANEX.Controls.Mapsheet();


        /// <summary>
        /// Keeps the buttons inside the bottom 60 pixels, 160 and 90 pixels from the right edge,
        /// e.g. a 230x600 form puts Open at (70, 550) and Close at (140, 550), each 60x23 with a
        /// 10-pixel gap.
        /// </summary>
        void form_SizeChanged(object sender, EventArgs e)
        {
            mapsheet.SetBounds(0, 0, form.Width - 7, form.Height - 60);
            openButton.SetBounds(form.Width - 160, form.Height - 50, 60, 23);
            closeButton.SetBounds(form.Width - 90, form.Height - 50, 60, 23);
        }

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        void closeButton_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which hides the form instead of closing it.
            form.Close();
        }

        /// <summary>
        /// 窗体关闭时触发的事件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close, whatever its reason, is cancelled and the form is hidden, so the
            // instance and its contents survive for the next Execute.
            e.Cancel = true;
            form.Hide();
        }
        
        /// <summary>
        /// 打开图册中地图图块
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        public void openButton_Click(object sender, EventArgs e)
        {
            // A null or empty selection only shows the prompt; the open requests below need a
            // selected entry.
            if (mapsheet.Selection != null)
            {
                if (mapsheet.Selection.Count != 0)
                {
                    // Only the first selected entry is opened, even when several are selected.
                    object geneObject = mapsheet.Selection[0];
                    if (geneObject == null)
                    {
                        MessageBox.Show("请先选择图再进行打开!", "提示");
                        return;
                    }
                    //点击的为静态地图图片
                    if (geneObject is TALDANEX.Entities.MapEntities.Map)
                    {
                        TALDANEX.Entities.MapEntities.Map m_Map = geneObject as TALDANEX.Entities.MapEntities.Map;
                        if (m_Map == null)
                        {
                            MessageBox.Show("请先选择图再进行打开!", "提示");
                            return;
                        }
                        AppFunCtrl appFunCtrlInner = m_Application.Map.AppFunCtrl as AppFunCtrl;
                        // The argument joins the map's ObjectID and the connection's SystemID with
                        // a colon, e.g. "A" and "S" give "A:S".
                        appFunCtrlInner.ExecuteFunction("OpenStaticMap", m_Map.ObjectID + ":" + m_Application.Connection.SystemID);

                    }

                    //点击的为影像图
                    if (geneObject is DOMModel)
                    {
                        TALDANEX.Entities.DataModel.DOMModel m_DOMModel = geneObject as TALDANEX.Entities.DataModel.DOMModel;
                        if (m_DOMModel == null)
                        {
                            MessageBox.Show("请先选择图再进行打开!", "提示");
                            return;
                        }
                        try
                        {
                            AppFunCtrl appFunCtrlInner = m_Application.Map.AppFunCtrl as AppFunCtrl;
                            // An exception from the raster request is swallowed, and the selection
                            // is still cleared below.
                            appFunCtrlInner.ExecuteFunction("OpenRasterMap", m_DOMModel.ID  );
                        
                        }
                        catch
                        { 
                        }
                    }


                    // Reached for any non-null first entry, including types neither branch
                    // handles, so the user must select again before the next open.
                    mapsheet.Selection.Clear();
                }
                else
                {
                    MessageBox.Show("请先选择图再进行打开!", "提示");
                    return;
                }
            }
            else
            {
                MessageBox.Show("请先选择图再进行打开!", "提示");
                return;
            }
        }


        /// <summary>
        /// 地图图块的点击方法
        /// </summary>
        /// <param name="sender">点击者</param>
        /// <param name="e">点击参数</param>
        void mapsheet_MouseClick(object sender, MouseEventArgs e)
        {

        }
        #endregion

    }
}
