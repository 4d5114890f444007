/*
 * Interactive map tool that measures the length of a polyline. Left clicks fix vertices, and a
 * rubber-band last vertex follows the snapped cursor. A right click undoes the last vertex, and a
 * double click stores the result as a measurement element. MouseMove snaps the cursor, works out
 * the last segment and the running total, fills a small floating form, and draws the line and
 * segment labels straight onto the view. Four parallel arrays grow and shrink together. A 150 ms
 * timer started in Initialize rebuilds the element from the current points; MouseDoubleClick adds
 * that element to the map and the next MouseDown removes it. Initialize has to run before the
 * mouse handlers, because it creates the point snapper and the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using TALDANEX.Types;
using TALDANEX.CoordSystem;
using TALDANEX.Map.View;
using TALDANEX.Map.Layers;
using TALDANEX.Map.Rendering;
using TALDANEX.Entities.Styles;

using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.BaseEntityClass;

using Application = TALDANEX.Frame.Application;
using TALDANEX.Map.Elements;
using Point = System.Drawing.Point;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// The mouse handlers and the timer share all of the state in the instance fields below. A
    /// measurement runs left click, then MouseMove for each cursor step, then more clicks, and ends
    /// with a double click; the next MouseDown clears the finished result.
    /// </summary>
    public class MeasureLength : DigitizeTool, IMapEvents
    {
        private Application m_Application = null;//初始化程序
        // 标注的字体只建一次:每次新建的字体留给终结器释放,会与界面线程同时使用字体库
        private static readonly Font m_LabelFont = new Font(new FontFamily("宋体"), 11);
        //定义控件信息的变量
        private TextBox tmpTextBox;
        private Label tmpLabel;
        private Form tmpForm;//定义一个程序窗体变量  查看距离
        
        //定义控件信息的变量
        private Label tmpLabel2;
        /// <summary>
        /// DisTextBox shows the length of the segment being drawn, and tmpTextBox shows the total.
        /// The two unit labels switch between metres and kilometres at 1000.
        /// </summary>
        private TextBox DisTextBox;
        private Label tmpDisLabel;
        private Label tmpUnitLabel2;

        /// <summary>
        /// Snapped position of the latest click, copied into the new last slot of m_UserPoint.
        /// </summary>
        private PointD m_mpoint;                         //定义鼠标当前的屏幕坐标
        /// <summary>
        /// Holds map coordinates taken from the event's WorldX and WorldY, not pixels. Once origin
        /// is cleared, slot 0 is the first vertex. The last slot is overwritten on every MouseMove,
        /// so it is the live point that follows the cursor.
        /// </summary>
        private PointD[] m_UserPoint;              //定义一个点集用于存储用户点击屏幕的点（用户屏幕鼠标坐标）
        private PointD[] m_PointsCoordinates;      //定义点集用于记录所计算用户输入点间屏幕坐标
        /// <summary>
        /// Entry i labels the segment from point i-1 to point i. Entry 0 is never written and stays
        /// null, which keeps the drawing loop from reading pp[-1].
        /// </summary>
        private string[] m_StringLength;               //定义字符串用于存储文字
        /// <summary>
        /// Uses the same indexing as the labels. Slot 0 stays 0, and MouseMove rewrites only the
        /// last slot, so earlier slots keep the value they had when their end point was live; the
        /// sum of all slots is the total length.
        /// </summary>
        private double[] m_Mathlength;
        private double m_TotalLength;         //距离和

        /// <summary>
        /// Number of decimals used in every "F" format string below; for example, 2 turns 12.3456
        /// into "12.35".
        /// </summary>
        private int m_DataJingDu;             //测量数据要求的精度,从环境设置中读取
        /// <summary>
        /// Working copy of the cursor position before it is stored in catchingPointD and the live
        /// slot.
        /// </summary>
        private PointD m_point;
        /// <summary>
        /// A System.Windows.Forms timer raises Tick on the UI thread, so Tick never runs at the
        /// same time as the mouse handlers that change the arrays.
        /// </summary>
        private Timer m_MuoseMoveTimer;       //定义时间函数            
        private GeometryElement l_element = null;  //线元素
        private GeometryElement t_element = null;  //文字元素
        private TextGeometry textGeometry = null;
        /// <summary>
        /// Replaced by a new instance on each UpdateMeasureElement call. MouseDoubleClick adds this
        /// object to the map, and MeasureLengthReMove later finds it by reference.
        /// </summary>
        private TALDANEX.Map.Elements.MeasureLength M_measurelength = null;    //测量元素
        private LinearStyle tmpLinearStyle = null;   //线样式
        private TextStyle tmpTextStyle = null;       //文字样式
        /// <summary>
        /// Snapper that MouseMove calls. It is created in Initialize, so MouseMove fails before
        /// Initialize has run.
        /// </summary>
        private PointCatching m_PointCatching = null;
        private string m_TextFontFamily;      //文字字体
        private Color m_TextColor;            //文字颜色
        private Color m_LineColor;            //线颜色
        private float m_LineWidth;            //线宽
        /// <summary>
        /// True while no vertex is fixed. It is set back to true by a double click and by a right
        /// click that leaves fewer than two points.
        /// </summary>
        private bool origin = true;
        /// <summary>
        /// Tells whether the floating form exists; it guards every update of the form's controls.
        /// </summary>
        bool IfForm = false;
        public bool flage = false;
        /// <summary>
        /// Result of the last CatchPoint call.
        /// </summary>
        private bool IsMark = true;
        /// <summary>
        /// Centred horizontally and vertically in Initialize, so each label is centred on its
        /// segment's midpoint.
        /// </summary>
        private StringFormat sf = new StringFormat();
        /// <summary>
        /// Every array starts with one slot: the live cursor slot that MouseMove writes before any
        /// click.
        /// </summary>
        public MeasureLength()
        {
            m_UserPoint = new PointD[1];
            m_PointsCoordinates = new PointD[1];
            m_StringLength = new string[1];
            m_Mathlength = new double[1];

        }
        /// <summary>
        /// Same as the parameterless constructor, but it also stores the application; Initialize
        /// overwrites it anyway.
        /// </summary>
        public MeasureLength(Application TALDANEXApplication)
        {
            m_Application = TALDANEXApplication;
            m_UserPoint = new PointD[1];
            m_PointsCoordinates = new PointD[1];
            m_StringLength = new string[1];
            m_Mathlength = new double[1];

        }


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="TALDANEXApplication"></param>
        public override void Initialize(object TALDANEXApplication)
        {
            // The argument must be a TALDANEX.Frame.Application, or the cast throws.
            m_Application = (Application)TALDANEXApplication;
            // 光标为手指加箭头
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;

            //产生时间函数
            m_MuoseMoveTimer = new Timer();//记录时间的变量
            // Every 150 ms, and on each click, the measurement element is rebuilt from the current
            // points, so a double-click stores the state as of the last tick or click.
            m_MuoseMoveTimer.Interval = 150;//时间间隔
            // Each tick rebuilds the element and refreshes the total, so the stored element stays
            // at most about 150 ms behind the points.
            m_MuoseMoveTimer.Tick += new EventHandler(m_MuoseMoveTimer_Tick);
            m_MuoseMoveTimer.Start();        
            m_MuoseMoveTimer.Enabled = true; //启用该程序

            // The snapper needs the application, so it is built only after m_Application is set.
            m_PointCatching = new PointCatching(m_Application);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// 删除控件内容，回收内存中的变量资源
        /// </summary>
        protected override void OnDispose()
        {
            // IfForm is cleared here too, so a click after dispose builds a fresh form instead of
            // writing to the closed one.
            if (this.tmpForm != null)
            {
                this.tmpForm.Close();
                this.tmpForm = null;
                this.IfForm = false;
            }
        }

        /// <summary>
        /// 活动目标类返回true；反之false
        /// </summary>
        public override bool Active
        {
            get
            {
                return base.Active;
            }
            set
            {
                // The form is shown or hidden along with the tool's active state. The IsDisposed
                // check matters because closing a modeless form disposes it.
                base.Active = value;
                if (tmpForm != null && !tmpForm.IsDisposed)
                    tmpForm.Visible = base.Active;
            }
        }
        #region 鼠标事件，按键所对应的相应的操作函数
        /// <summary>
        /// 单击鼠标左键
        /// 首次单击时创建测量窗体，并记录当前捕捉到的点
        /// </summary>
        /// <param name="sender">事件来源</param>
        /// <param name="mapEventArgs">事件参数</param>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            // Only the left button adds vertices; right-button undo is handled in MouseDown.
            if (mapEventArgs.Button == MouseButtons.Left)
            {
                //检验窗体是否创建，若没有则创建一个窗体
                if (!IfForm)
                {
                    // The form is built on the first left click after any reset: a double click, a
                    // right click back to empty, OnDispose or MouseDown after a finished
                    // measurement all clear IfForm.
                    tmpForm = new Form();
                    tmpForm.Size = new Size(180, 100);
                    tmpForm.ShowInTaskbar = false;
                    tmpForm.MaximizeBox = false;
                    tmpForm.MinimizeBox = false;
                    tmpForm.Text = "长度测量";
                    tmpForm.StartPosition = FormStartPosition.Manual;
                    // The form's top-left corner is placed at the screen position of the map
                    // view's top-left corner.
                    Point pf = m_Application.Map.ActivedMapview.PointToScreen(new Point(0, 0));
                    tmpForm.Location = pf;
                    #region /// 窗体的显示内容部分

                    tmpDisLabel = new Label();
                    tmpDisLabel.Location = new Point(5, 15);
                    tmpDisLabel.AutoSize = true;
                    tmpDisLabel.Text = "距  离:";
                    tmpForm.Controls.Add(tmpDisLabel);
                    tmpUnitLabel2 = new Label();
                    tmpUnitLabel2.Location = new Point(140, 15);
                    tmpUnitLabel2.Text = "";
                    tmpForm.Controls.Add(tmpUnitLabel2);
                    DisTextBox = new TextBox();
                    DisTextBox.Location = new Point(60, 10);
                    DisTextBox.Size = new Size(80, 30);
                    DisTextBox.ReadOnly = true;
                    tmpForm.Controls.Add(DisTextBox);

                    tmpLabel = new Label();
                    tmpLabel.Location = new Point(5, 45);
                    tmpLabel.AutoSize = true;
                    tmpLabel.Text = "总长度:";
                    tmpForm.Controls.Add(tmpLabel);
                    tmpLabel2 = new Label();
                    tmpLabel2.Location = new Point(140, 45);
                    tmpLabel2.Text = "";
                    tmpForm.Controls.Add(tmpLabel2);
                    tmpTextBox = new TextBox();
                    tmpTextBox.Location = new Point(60, 40);
                    tmpTextBox.Size = new Size(80, 30);
                    tmpTextBox.ReadOnly = true;
                    tmpForm.Controls.Add(tmpTextBox);
                    // The form is shown owned by sender, so sender must be a window; here it is
                    // the map view.
                    tmpForm.Show((System.Windows.Forms.IWin32Window)sender);
                    IfForm = true;

                    #endregion
                    // The precision is read each time the form is created. A missing setting
                    // silently gives 3; a value that int.Parse rejects also gives 3, but shows a
                    // message.
                    TALDANEX.Frame.SettingValue setting = m_Application.Environment.Setting[EnvironmentPath.GeneralSettingPathes.DataJingduPath] as TALDANEX.Frame.SettingValue;
                    if (setting == null)
                        m_DataJingDu = 3;
                    else
                    {
                        try
                        {
                            m_DataJingDu = int.Parse(setting.Value.ToString());
                        }
                        catch
                        {
                            m_DataJingDu = 3;
                            MessageBox.Show("数据精度设置有误，本次默认“精度”为3，您可以在“环境设置内”重新进行设置！");
                        }
                    }

                }
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                // On the first click the snapped point becomes slot 0, and the resize below then
                // puts the same point in slot 1.
                if (origin)
                {
                    m_UserPoint[0].X = catchingPointD.X;
                    m_UserPoint[0].Y = catchingPointD.Y;
                    origin = false;
                }
                // The event arguments are rewritten to the snapped point kept from the last
                // MouseMove, not left at the raw click position.
                mapEventArgs.WorldX = catchingPointD.X;
                mapEventArgs.WorldY = catchingPointD.Y;
                mapEventArgs.WorldLocation = new PointD(catchingPointD.X, catchingPointD.Y, 0);
                m_mpoint.X = catchingPointD.X;
                m_mpoint.Y = catchingPointD.Y;

                //给用户点击屏幕的点动态扩充数组
                System.Array.Resize(ref m_UserPoint, m_UserPoint.Length + 1);
                System.Array.Resize(ref m_StringLength, m_StringLength.Length + 1);
                System.Array.Resize(ref m_PointsCoordinates, m_PointsCoordinates.Length + 1);
                System.Array.Resize(ref m_Mathlength, m_Mathlength.Length + 1);
                m_UserPoint[m_UserPoint.Length - 1] = m_mpoint;

                //保存线信息
                if (m_UserPoint.Length > 1)
                {
                    // The element is rebuilt at once, so a double click right after this click
                    // stores the new vertex without waiting for a tick.
                    UpdateMeasureElement();
                }
                m_IsRender = true;
            }
        }

        /// <summary>
        /// Snapped cursor from the last MouseMove. MouseClick places vertices here, not at the
        /// click's own coordinates.
        /// </summary>
        private PointD catchingPointD = new PointD();
        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            try
            {
                //设置文字样式
                tmpTextStyle = (TextStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.TextStyle);
                tmpTextStyle.textStyleProperties.BKColor = Color.FromArgb(0, Color.White);//设置文字背景颜色
                tmpTextStyle.textStyleProperties.CharSpacing = 1.5;	//文字间距
                tmpTextStyle.textStyleProperties.TextHeightg = 16;   //文字高度16
                tmpTextStyle.textStyleProperties.TextWidth = 8;    //文字宽度
                tmpTextStyle.textStyleProperties.LineSpacing = 1.5;     //行距
                tmpTextStyle.textStyleProperties.TextFont = "宋体";     // 字体类型
                tmpTextStyle.textStyleProperties.ViewDependable = false;   //bool类型变量，与地面高度绑定为false 
                tmpTextStyle.GeneralStyleProperties.LineWeight = 1;   //设置线的样式，包括线型，线宽，等
                tmpTextStyle.GeneralStyleProperties.LineStyle = 1;
                tmpTextStyle.GeneralStyleProperties.Color = Color.Black;   //文字背景框架颜色
                tmpTextStyle.GeneralStyleProperties.FrameColor = Color.FromArgb(254, 104, 34);
                tmpTextStyle.GeneralStyleProperties.TextDrawMode = TextdrawMode.NomalGauss;
                tmpTextStyle.textStyleProperties.Angle = 0;          //文字位置调整
            }
            catch
            {
                tmpTextStyle = null;
            }
            if (tmpTextStyle == null)//没有设置则使用以下默认设置
            {
                tmpTextStyle = new TextStyle();
                m_TextFontFamily = "宋体";//设置文字为宋体，字体大小为默认值（12）
                m_TextColor = System.Drawing.Color.Green;             //设置文字为绿色
                tmpTextStyle.textStyleProperties.TextFont = m_TextFontFamily;
                tmpTextStyle.textStyleProperties.BKColor = Color.FromArgb(0, m_TextColor);//设置文字背景颜色
                tmpTextStyle.textStyleProperties.CharSpacing = 1.5;	//文字间距
                tmpTextStyle.textStyleProperties.TextHeightg = 16;   //文字高度
                tmpTextStyle.textStyleProperties.TextWidth = 8;     //文字宽度
                tmpTextStyle.textStyleProperties.LineSpacing = 1.5; //行距
                tmpTextStyle.textStyleProperties.TextFont = "宋体";//字体类型
                tmpTextStyle.textStyleProperties.ViewDependable = false;    //bool类型变量，与地面高度绑定为false
                tmpTextStyle.GeneralStyleProperties.LineWeight = 2; //设置线宽
                tmpTextStyle.GeneralStyleProperties.LineStyle = 2;  //实线
                tmpTextStyle.GeneralStyleProperties.Color = Color.Black;//架颜色
                tmpTextStyle.GeneralStyleProperties.FrameColor = Color.FromArgb(254, 104, 34);//文字样式绘图模式为高斯绘图模式
                tmpTextStyle.GeneralStyleProperties.TextDrawMode = TextdrawMode.NomalGauss;
                tmpTextStyle.textStyleProperties.Angle = 0;//文字方向选择
            }
            else
            {

                // The style's background colour is used as the text colour. Its alpha is then set
                // to 0, which keeps the RGB values but makes the background transparent.
                m_TextFontFamily = tmpTextStyle.textStyleProperties.TextFont;//文字样式中设置的字体
                m_TextColor = tmpTextStyle.textStyleProperties.BKColor;//文字样式中设置的文字颜色
                tmpTextStyle.textStyleProperties.BKColor = Color.FromArgb(0, m_TextColor);//设置文字背景颜色为透明
            }

            #region 样式设置
            try
            {
                // When this fetch or cast fails, the defaults are an orange line of weight 1. When
                // it succeeds, the colour is kept and the weight is forced to 1.
                tmpLinearStyle = (LinearStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.LinearStyle);
            }
            catch
            {
                tmpLinearStyle = null;
            }
            if (tmpLinearStyle == null)
            {
                m_LineColor = Color.FromArgb(254, 104, 34);         //若是无值，则用户属性不变，定义为该颜色即为系统默认设置
                m_LineWidth = 1;            //默认情况下线宽为1（即只有一个像素）
                tmpLinearStyle = new LinearStyle();
                tmpLinearStyle.GeneralStyleProperties.Color = m_LineColor;
                tmpLinearStyle.GeneralStyleProperties.LineWeight = (int)m_LineWidth;//属性赋值，系统属性    
            }
            else
            {
                m_LineColor = tmpLinearStyle.GeneralStyleProperties.Color;          //若从样式中获取了相应属性则为该属性
                m_LineWidth = 1;
                tmpLinearStyle.GeneralStyleProperties.LineWeight = 1;
            }
            if (m_LineWidth == 0)
            {
                m_LineWidth = 1;
                tmpLinearStyle.GeneralStyleProperties.LineWeight = 1;
            }
            #endregion

            m_point.X = mapEventArgs.WorldX;           //获取鼠标当前的地图坐标
            m_point.Y = mapEventArgs.WorldY;
            // When CatchPoint returns false, the snapper's CursorPoint replaces the raw mouse
            // position; when it returns true, the raw position is kept.
            IsMark = m_PointCatching.CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
            if (IsMark == false)
            {
                m_point.X = m_PointCatching.CursorPoint.X;
                m_point.Y = m_PointCatching.CursorPoint.Y;
            }
            // The snapped point is kept for MouseClick and written into the live slot, so the live
            // segment ends at the cursor.
            catchingPointD = m_point;
            m_UserPoint[m_UserPoint.Length - 1].X = m_point.X;
            m_UserPoint[m_UserPoint.Length - 1].Y = m_point.Y;

            double l = 0;//距离长度
            // A length exists only after the first click, when at least two points are present.
            if (m_UserPoint.Length > 1)
            {
                l = 0;
                // The points are copied first, because in geographic mode CalculateLength
                // overwrites the array it is given with projected coordinates; passing m_UserPoint
                // directly would corrupt the vertices.
                PointD[] m = new PointD[m_UserPoint.Length];
                for (int i = 0; i < m_UserPoint.Length; i++)//计算最后一段距离长度
                {
                    m[i] = m_UserPoint[i];
                }
                // Only the last segment is measured, from the last fixed vertex to the cursor.
                m_Mathlength[m_Mathlength.Length - 1] = CalculateLength(m);
                PointD[] tmp = new PointD[m_UserPoint.Length];
                for (int i = 0; i < m_UserPoint.Length; i++) //计算当前段长度用于标注
                {
                    tmp[i] = m_UserPoint[i];
                }
                l = CalculateLength(tmp);
                double sumLength = 0;
                // Example: vertices (0,0) and (300,400), with the cursor at (300,1400), give slots
                // [0, 500, 1000] and a total of 1500.
                for (int i = 0; i < m_Mathlength.Length; i++)
                {
                    sumLength = m_Mathlength[i] + sumLength;
                }
                m_TotalLength = sumLength;
                // A zero-length segment, such as right after the first click, gets no label, so
                // its entry stays null.
                if (l > 0)
                {
                    m_StringLength[m_StringLength.Length - 1] = Conversion(l);
                }
                if (IfForm)
                {
                    // With precision 3, a 1000 m segment goes to the else branch and shows "1.000"
                    // 公里, while 999.5 m shows "999.500" 米.
                    if (m_Mathlength[m_Mathlength.Length - 1] < 1000)
                    {
                        DisTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", m_Mathlength[m_Mathlength.Length - 1]);
                        tmpUnitLabel2.Text = "米";
                    }
                    else
                    {
                        DisTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", (m_Mathlength[m_Mathlength.Length - 1] / 1000));
                        tmpUnitLabel2.Text = "公里";
                    }
                    if (m_TotalLength < 1000)
                    {
                        tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", m_TotalLength);
                        tmpLabel2.Text = "米";
                    }
                    else
                    {
                        tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", (m_TotalLength / 1000));
                        tmpLabel2.Text = "公里";
                    }

                }
            }
            #region//计算屏幕坐标
            try
            {
                if (m_UserPoint.Length > 1)
                {
                    MapView map = (MapView)sender;
                    System.Drawing.Graphics g = map.CreateGraphics();

                    //删除图案
                    map.Refresh();

                    // A cloned copy is used so that subtracting the centre does not move the
                    // stored vertices.
                    PointD[] points_temp = m_UserPoint.Clone() as PointD[];
                    GetPoint(ref points_temp, new PointD(m_Application.Map.ActivedMapview.CenterX, m_Application.Map.ActivedMapview.CenterY, 0));

                    PointF[] pp = new PointF[m_UserPoint.Length];
                    for (int i = 0; i < pp.Length; i++)
                    {
                        pp[i] = points_temp[i].PointF;
                    }


                    float mapSpanX = (float)m_Application.Map.ActivedMapview.WorldWidth;
                    float mapSpanY = (float)m_Application.Map.ActivedMapview.WorldHeight;
                    float mapImageWidth = m_Application.Map.ActivedMapview.Width;
                    float mapImageHeight = m_Application.Map.ActivedMapview.Height;
                    // The matrix is built from the view's pixel size, its world span, its rotation
                    // angle and a zero offset, and it is applied to the centre-relative points to
                    // get pixel positions.
                    System.Drawing.Drawing2D.Matrix MV = TALDANEX.Utilities.MakeMatrix.CreateMartix(mapImageWidth, mapImageHeight, mapSpanX, mapSpanY, m_Application.Map.ActivedMapview.Angle, new PointF(0, 0));
                    MV.TransformPoints(pp);
                    //画线
                    System.Drawing.Pen cPen = new Pen(Color.Red);
                    try
                    {
                        Pen stylePen = TALDANEX.Types.UserDefinedPen.GetPenByLineStyle(tmpLinearStyle.GeneralStyleProperties.LineWeight,
                            tmpLinearStyle.GeneralStyleProperties.Color, tmpLinearStyle.GeneralStyleProperties.LineStyle);
                        cPen.Dispose();
                        cPen = stylePen;
                    }
                    catch
                    {
                    }
                    // DrawLines needs at least two points, which the Length > 1 check guarantees.
                    g.DrawLines(cPen, pp);

                    for (int i = 0; i < m_UserPoint.Length; i++)
                    {
                        if (m_StringLength[i] != null)//用文字测量当前的距离
                        {
                            // The label sits at the screen midpoint of segment i-1 to i.
                            PointF pp1 = new PointF((pp[i].X + pp[i - 1].X) / 2, (pp[i].Y + pp[i - 1].Y) / 2);
                            DrawText(g, pp1, m_StringLength[i]);
                       }

                    }
                    cPen.Dispose();
                    g.Dispose();
                }
            }
            catch //若出现异常则什么都不做
            {
            }
            #endregion  
        }
        
        /// <summary>
        /// 画字
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pp"></param>
        /// <param name="text"></param>
        private void DrawText(System.Drawing.Graphics g, PointF pp, string text)
        {
            // TextDrawMode is read as nine bit flags, from 1 to 256. Each set flag adds one
            // outline pass in the frame colour.
            int tmptextdrawmode = System.Convert.ToInt32(tmpTextStyle.GeneralStyleProperties.TextDrawMode);
            // With no flag set, the text is drawn once in the style colour, with no outline.
            if ((tmptextdrawmode & 1) != 1 && (tmptextdrawmode & 2) != 2 && (tmptextdrawmode & 4) != 4 && (tmptextdrawmode & 8) != 8 && (tmptextdrawmode & 16) != 16 && (tmptextdrawmode & 32) != 32 && (tmptextdrawmode & 64) != 64 && (tmptextdrawmode & 128) != 128 && (tmptextdrawmode & 256) != 256)
            {
                System.Drawing.Color c = tmpTextStyle.GeneralStyleProperties.Color;
                g.DrawString(text, m_LabelFont, new SolidBrush(c), pp, sf);
            }
            else
            {
                // pp is a struct copy, so shifting it does not affect the caller. The shifts add
                // up across passes: with flags 1 and 2, the first pass draws at (x-1,y-1), the
                // second at (x-1,y-2), and the final pass also at (x-1,y-2).
                System.Drawing.Color tmpColor;
                if ((tmptextdrawmode & 1) == 1)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.X = pp.X - 1;
                    pp.Y = pp.Y - 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                if ((tmptextdrawmode & 2) == 2)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.Y = pp.Y - 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                if ((tmptextdrawmode & 4) == 4)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.X = pp.X + 1;
                    pp.Y = pp.Y - 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                if ((tmptextdrawmode & 8) == 8)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.X = pp.X - 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                if ((tmptextdrawmode & 16) == 16)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.X = pp.X - 1;
                    pp.Y = pp.Y - 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                if ((tmptextdrawmode & 32) == 32)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.X = pp.X + 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                if ((tmptextdrawmode & 64) == 64)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.X = pp.X - 1;
                    pp.Y = pp.Y + 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                if ((tmptextdrawmode & 128) == 128)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.Y = pp.Y + 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                if ((tmptextdrawmode & 256) == 256)
                {
                    tmpColor = tmpTextStyle.GeneralStyleProperties.FrameColor;
                    pp.X = pp.X + 1;
                    pp.Y = pp.Y + 1;
                    g.DrawString(text, m_LabelFont, new SolidBrush(tmpColor), pp, sf);
                }
                // The final fill is drawn at the shifted position, in the style colour, unless
                // that colour's Name is "0", in which case red is used.
                System.Drawing.Color color = System.Drawing.Color.Red;
                if (tmpTextStyle.GeneralStyleProperties.Color.Name != "0")
                {
                    color = tmpTextStyle.GeneralStyleProperties.Color;
                }
                g.DrawString(text, m_LabelFont, new SolidBrush(color), pp, sf);
            }
        }

        //只需输入屏幕坐标点
        //参数1：屏幕点集  参数2： 中心点屏幕坐标
        public void GetPoint(ref PointD[] points, PointD center)
        {
            // The centre is subtracted from every point in place, including Z; for example,
            // (105,210,0) with centre (100,200,0) becomes (5,10,0). A null array is left null.
            if (points != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    points[i].X = points[i].X - center.X;
                    points[i].Y = points[i].Y - center.Y;
                    points[i].Z = points[i].Z - center.Z;
                }
            }
            else
                points = null;
        }

        /// <summary>
        /// 双击鼠标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
            // A double click finishes the measurement. The state is cleared in two parts: the
            // lengths here, and the points and labels after the element is added.
            if (mapEventArgs.Button == MouseButtons.Left)//当为左键按下
            {
                m_PointsCoordinates = new PointD[1];
                m_Mathlength = new double[1];
                m_TotalLength = 0;
                // The form must exist at this point, which means at least one left click since the
                // last reset.
                tmpForm.Close();
                tmpForm = null;
                IfForm = false;

                tmpTextBox.Text = "";
                // The total was just set to 0, so this branch always shows zero in the chosen
                // precision, in metres.
                if (m_TotalLength < 1000)
                {
                    tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", m_TotalLength);
                    tmpLabel2.Text = "米";
                }
                else
                {
                    tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", (m_TotalLength / 1000));
                    tmpLabel2.Text = "公里";
                }


                // The next left click starts a new polyline at its own first vertex.
                origin = true;
                TALDANEX.Map.Elements.MeasureLength tmpLine = new TALDANEX.Map.Elements.MeasureLength(); //定义一个多线类
                // The element added is the one last built by the timer or the last click from the
                // current points.
                // The new instance created on the line above is replaced straight away.
                tmpLine = M_measurelength;    //将测量元素变量复制给线变量
                // The stored element takes the display coordinate system's data, so its
                // coordinates are read in that system.
                tmpLine.M_Coord = m_Application.Map.ActivedMapview.DisplayCoordSystem.Data;   //获取到线变量中的坐标系变量
                if (m_Application.Map.MapToolCtrl.ElementCtrl != null)         //判断层是否为空
                {
                    // The element is added with empty custom properties. If ElementCtrl is null,
                    // nothing is added and flage stays false, so the next MouseDown does not try a
                    // removal.
                    MapToolAddElementArgs m_Args = new MapToolAddElementArgs();     //初始化添加元素
                    m_Args.Element = tmpLine;                               //将线变量赋值给m_Args.Element
                    CustomProperties customPro = new CustomProperties();            //获取到自定义属性

                    m_Args.Attribute = customPro;
                    m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null, m_Args); //调用添加函数
                    // flage marks a finished measurement. The next MouseDown removes this element
                    // from the drawing layer before a new measurement starts.
                    flage = true;//双击地图完成量算后变为true
                }

                // M_measurelength is not cleared, because MeasureLengthReMove needs that reference
                // to find the added element.
                m_UserPoint = new PointD[1]; //分配一个内存区域
                m_StringLength = new string[1];
                m_IsRender = false;
            }
        }

        /// <summary>
        /// 按下鼠标：右键撤销上一个点，并更新距离显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {

            // After a finished measurement, a press of any button first removes the stored element
            // and hides the form. Clearing IfForm makes the next left click build a new form.
            if (flage)  //判断双击地图完何量算后的状态
            {
                m_TotalLength = 0;//面积设置为0，用户重新测量
                tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", m_TotalLength);
                MeasureLengthReMove();
                IfForm = false;
                flage = false;
            }

            
            // Right click undoes a vertex. Because the last slot is the live point, removing it
            // makes the last fixed vertex live; MouseMove then moves it to the cursor. For
            // example, [A, B, live] becomes [A, B] with B following the cursor.
            if (mapEventArgs.Button == MouseButtons.Right)
            {
                if (m_UserPoint.Length > 1)
                {
                    System.Array.Resize(ref m_UserPoint, m_UserPoint.Length - 1);

                    System.Array.Resize(ref m_StringLength, m_StringLength.Length - 1);
                    System.Array.Resize(ref m_PointsCoordinates, m_PointsCoordinates.Length - 1);
                    System.Array.Resize(ref m_Mathlength, m_Mathlength.Length - 1);
                    // Going from [A, live] to a single slot leaves nothing to measure, so
                    // everything is reset and the form is closed.
                    if (m_UserPoint.Length < 2)
                    {
                        m_PointsCoordinates = new PointD[1]; //分配一个内存区域
                        m_UserPoint = new PointD[1]; //分配一个内存区域
                        m_StringLength = new string[1];
                        m_Mathlength = new double[1];
                        m_TotalLength = 0;
                        tmpForm.Close();
                        tmpForm = null;
                        IfForm = false;
                        
                        tmpTextBox.Text = "";
                        origin = true;
                        M_measurelength = null;
                        MapView map = (MapView)sender;
                        // 执行刷新地图
                        map.Refresh();
                    }
                    m_IsRender = true;
                }
                // MouseMove is run again so the live slot jumps to the cursor and the lengths and
                // total are recomputed from the remaining slots before the display below is
                // updated.
                MouseMove(sender, mapEventArgs);
            }
            if (IfForm)
            {
                // With IfForm set, at least one slot exists; the last slot is the segment to the
                // cursor.
                if (m_Mathlength[m_Mathlength.Length - 1] < 1000)
                {
                    DisTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", m_Mathlength[m_Mathlength.Length - 1]);
                    tmpUnitLabel2.Text = "米";
                }
                else
                {
                    DisTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", (m_Mathlength[m_Mathlength.Length - 1] / 1000));
                    tmpUnitLabel2.Text = "公里";
                }
                if (m_TotalLength < 1000) //如果总距离测量值小于1000米
                {
                    tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", m_TotalLength);
                    tmpLabel2.Text = "米";
                }
                else
                {
                    tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", (m_TotalLength / 1000));
                    tmpLabel2.Text = "公里";
                }
            }
           

        }


        /// <summary>
        /// 鼠标进入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {

        }
        /// <summary>
        /// 鼠标悬停
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标移出地图窗体可用区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 在地图上释放按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapEventArgs"></param>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
        }
        #endregion

        /// <summary>
        /// 移除上次量算添加到绘制层的元素，并隐藏测量窗体
        /// </summary>
        public bool MeasureLengthReMove()
        {
            try
            {
                GraphLayer farest = null;
                // Every render list whose Name is "绘制层" is searched, each of its entries is
                // treated as a GraphLayer, and the element is removed from each layer that holds
                // this tool's element.
                for (int j = 0; j < m_Application.Map.MapObjects.Count; j++)
                {
                    if (m_Application.Map.MapObjects[j] is RenderableObjectList)//判断是否为地图窗口图层列表
                    {
                        RenderableObjectList rollback = (RenderableObjectList)m_Application.Map.MapObjects[j];
                        // Only the render list named "绘制层" is searched, in each of its graph
                        // layers.
                        if (rollback.Name == "绘制层")
                        {
                            int count = rollback.Count;
                            if (count > 0)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    farest = rollback.ObjectList[i] as GraphLayer;
                                    if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                                    {
                                        MapToolRemoveArgs m_Args = new MapToolRemoveArgs();
                                        // Only the element this tool added is removed.
                                        if (!farest.GeoElements.Contains(M_measurelength))
                                            continue;
                                        m_Args.Element = M_measurelength;
                                        m_Application.Map.MapToolCtrl.ElementCtrl.RemoveElement(null, m_Args);
                                    }
                                }
                            }
                        }
                    }
                }
                // The form is hidden, not closed. The caller then clears IfForm, so the next click
                // builds a new form.
                tmpForm.Visible = false; //隐藏多线距离窗口
                return true;
            }
            catch (Exception)
            {
                // Any exception on the way returns false before the form is hidden.
                return false;  //撤销失败！
            }
        }

        /// <summary>
        /// 重绘函数
        /// </summary>
        public void Render(DrawArgs2D drawArgs)
        {
        }
        /// <summary>
        /// 定时刷新测量元素和总长度显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_MuoseMoveTimer_Tick(object sender, EventArgs e)
        {
            // The element is rebuilt and the total refreshed even when the mouse is still, so the
            // stored element tracks the latest points.
            this.UpdateMeasureElement();
            if (IfForm)
            {
                if (m_TotalLength < 1000)
                {
                    tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", m_TotalLength);
                    tmpLabel2.Text = "米";
                }
                else
                {
                    tmpTextBox.Text = string.Format("{0:F" + m_DataJingDu + "}", (m_TotalLength / 1000));
                    tmpLabel2.Text = "公里";
                }
            }
        }

        /// <summary>
        /// 生成测量元素的几何与样式
        /// </summary>
        private void UpdateMeasureElement()
        {
            // With fewer than two points there is no segment, and M_measurelength keeps its
            // previous value.
            if (m_UserPoint.Length > 1)
            {

                M_measurelength = new TALDANEX.Map.Elements.MeasureLength();
                // Slot 0 holds the polyline, and slots 1 to n hold one label per m_StringLength
                // entry. While the arrays stay in step, this size is one more than the number of
                // points.
                Geometry[] geo = new Geometry[1 + m_StringLength.Length];
                Style[] sle = new Style[1 + m_StringLength.Length];
                PolylineGeometry plyline = new PolylineGeometry();
                // The first vertex is absolute and the rest are offsets from it; for example,
                // (100,200) and (130,240) become (100,200,0) and (30,40,0).
                plyline.Relatived = true;
                plyline.Vectors = new double[m_UserPoint.Length, 3];
                for (int i = 0; i < m_UserPoint.Length; i++)
                {
                    if (i == 0)
                    {
                        plyline.Vectors[0, 0] = m_UserPoint[0].X;
                        plyline.Vectors[0, 1] = m_UserPoint[0].Y;
                        plyline.Vectors[0, 2] = 0;
                    }
                    else
                    {
                        plyline.Vectors[i, 0] = m_UserPoint[i].X - m_UserPoint[0].X;
                        plyline.Vectors[i, 1] = m_UserPoint[i].Y - m_UserPoint[0].Y;
                        plyline.Vectors[i, 2] = 0;
                    }
                }
                l_element = new GeometryElement();
                l_element.Geometry = plyline;
                l_element.Style = this.tmpLinearStyle;
                l_element.UserCustomStyle = true;
                if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                {
                    geo[0] = plyline;
                    sle[0] = tmpLinearStyle;
                }
                // Entry 0 produces a text geometry with a null label and its default origin. Every
                // later entry is placed at the midpoint of its segment in map coordinates.
                for (int i = 0; i < m_StringLength.Length; i++)//为每一段生成距离标注文字
                {
                    textGeometry = new TextGeometry();
                    textGeometry.TextLabel = m_StringLength[i];
                    textGeometry.Angle = 0;
                    textGeometry.FLabel = m_StringLength[i];
                    textGeometry.Justification = TextJustType.TopLeft;
                    textGeometry.Angle = 0;
                    if (i > 0)
                    {
                        textGeometry.Origin.X = (m_UserPoint[i - 1].X + m_UserPoint[i].X) / 2;
                        textGeometry.Origin.Y = (m_UserPoint[i - 1].Y + m_UserPoint[i].Y) / 2;
                        textGeometry.Origin.Z = 0;
                    }
                    t_element = new GeometryElement();
                    t_element.Geometry = textGeometry;
                    t_element.Style = this.tmpTextStyle;
                    t_element.UserCustomStyle = true;
                    // When ElementCtrl is null, the geometry and style arrays stay full of nulls
                    // but are still assigned to the element.
                    if (m_Application.Map.MapToolCtrl.ElementCtrl != null)
                    {
                        geo[i + 1] = textGeometry; //点的坐标
                        sle[i + 1] = tmpTextStyle; //点的样式
                    }
                }
                M_measurelength.M_Geometry = geo;
                M_measurelength.M_Stle = sle;
            }
        }

        /// <summary>
        /// 测数据格式转换为字符串
        /// </summary> 
        private string Conversion(double Length)
        {
            String tmpString = "";
            if (Length < 1000)
            {
                // The unit is chosen before rounding: with precision 3, 1234.5 gives "1.235km",
                // and 999.9996 gives "1000.000m".
                tmpString = string.Format("{0:F" + m_DataJingDu + "}", Length) + "m";
            }
            else
            {
                tmpString = string.Format("{0:F" + m_DataJingDu + "}", (Length / 1000)) + "km";
            }
            return tmpString;
        }

        #region IRenderable 成员
        /// <summary>
        /// 更改视图时候改变状态
        /// </summary>
        /// <param name="drawArgs"></param>
        public void Update(DrawArgs2D drawArgs)
        {
        }
        #endregion

        #region ILockable 成员

        public void Initialize(DrawArgs2D drawArgs)
        {
        }

        public bool IsInitialized
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public RenderStyle RenderStyle
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion

        /// <summary>
        /// 方法名：计算最后一段线段的长度
        /// </summary>
        /// <param name="pp"></param>
        /// <returns></returns>
        private double CalculateLength(PointD[] pp)
        {
            // In geographic coordinates, the points are transformed before measuring, and the
            // transformed values are written back into pp, replacing the caller's values.
            if (m_Application.Map.ActivedMapview.DisplayCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                TALDANEX.CoordSystem.CoordSystem sys = new TALDANEX.CoordSystem.CoordSystem();
                // When the view is in geographic coordinates, the points are projected into this
                // fixed coordinate system before measuring, so the result comes out in metres
                // instead of degrees.
                sys.Data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<CoordSystem Type=\"Projection\" Name=\"北京54\" Description=\"默认状态\" GUID=\"{905CB317-FB47-4961-BA1E-ED1DBB996978}_{{8443F93F-A309-49E3-9CC7-4AB35976D8CC}}\">\r\n  <Projection Name=\"TransverseMercator\">\r\n    <CenterLongitute>87</CenterLongitute>\r\n    <CenterLatitute>0</CenterLatitute>\r\n    <NorthDistance>0</NorthDistance>\r\n    <EastDistance>500000</EastDistance>\r\n    <Scale>0.9996</Scale>\r\n  </Projection>\r\n  <Datum Name=\"Beijing1954\">\r\n    <Spheroid Name=\"Krassovsky\">\r\n      <Semimajor>6378245</Semimajor>\r\n      <Semiminor>6356863.01877305</Semiminor>\r\n    </Spheroid>\r\n  </Datum>\r\n  <GeographicSetting>\r\n    <AngleType>Radian</AngleType>\r\n  </GeographicSetting>\r\n</CoordSystem>\r\n";
                double[,] point = new double[pp.Length, 3];
                for (int i = 0; i < pp.Length; i++)
                {
                    point[i, 0] = pp[i].X;
                    point[i, 1] = pp[i].Y;
                    point[i, 2] = 0.0;
                }

                // The points are copied into a double[,] that the transform works on, then read
                // back point by point.
                TALDANEX.Entities.Geometries.Points points = new TALDANEX.Entities.Geometries.Points(point, true);
                m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(points, sys);

                for (int i = 0; i < pp.Length; i++)
                {
                    pp[i].X = point[i, 0];
                    pp[i].Y = point[i, 1];
                }
            }

            double x = 0;
            double y = 0;
            double l = 0;
            // Plain Euclidean distance between the last two points; for example, (0,0) to (3,4)
            // gives 5. Callers always pass at least two points.
            x = System.Math.Abs(pp[pp.Length - 1].X - pp[pp.Length - 2].X);
            y = System.Math.Abs(pp[pp.Length - 1].Y - pp[pp.Length - 2].Y);
            l = System.Math.Sqrt(System.Math.Pow(x, 2) + System.Math.Pow(y, 2));
            return l;
        }

    }
}
