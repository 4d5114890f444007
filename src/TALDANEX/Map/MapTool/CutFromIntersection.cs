/*
 * Splits line and area features at a vertex the user picks on the map. MouseMove and MouseClick
 * both call CatchPoint. When CatchPoint returns false and the cursor is the intersection cursor,
 * MouseClick locates every feature under the click, asks frm_SelectFeature for a point table, and
 * passes each feature to IntersectionCut together with the caught point CatchPointFAtFeature.
 * IntersectionCut tests that point against the feature's outlines with PointOnLines; on a hit it
 * runs the inherited EditTool steps that insert a vertex there and divide the line. Only the first
 * feature that gets cut receives the table name, and the rest are divided without a point record.
 */
using System.Collections.Generic;

using System.Drawing;

using TALDANEX.Types;
using TALDANEX.Map.View;
using TALDANEX.Map.MapToolBase;

using TALDANEX.Map.Rendering;
using TALDANEX.Frame;
using TALDANEX.Map.Layers;
using TALDANEX.Map.Elements;

using TALDANEX.Utilities;
using TALDANEX.Math;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 线状要素在相交的节点打断的生成线
    /// </summary>
    public class CutFromIntersection : EditTool, IMapEvents, IRenderable2D
    {
        /// <summary>
        /// Gives the event handlers and the cutting code access to the active map view and its
        /// display tolerance.
        /// </summary>
        private TALDANEX.Frame.Application m_Application;
        /// <summary>
        /// Shared by every PointOnLines call for the point-on-segment test.
        /// </summary>
        private GraphMath _GraphMath = new GraphMath();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="Application"></param>
        public CutFromIntersection(Application Application) : base(Application)
        {
            m_Application = Application;
        }

        /// <summary>
        /// 打断线相交生成两条线
        /// </summary>
        /// <param name="PointTableName"></param>
        /// <param name="IntersectionPoint"></param>
        /// <param name="tmpGeometryElement"></param>
        /// <param name="canceled"></param>
        /// <returns></returns>
        private bool IntersectionCut(string PointTableName, PointF IntersectionPoint, GeometryElement tmpGeometryElement, ref bool canceled)
        {
              // Stays false unless the point lies on one of the feature's outlines. A false result
              // leaves the feature untouched and tells MouseClick it has not yet found the feature
              // that gets the point table.
              bool result = false;//选中某一个线
            for (int j = 0; j < tmpGeometryElement.NormalGraphs.Length; j++)
            {
                // Null entries in NormalGraphs are skipped.
                if (tmpGeometryElement.NormalGraphs[j] != null)
                {
                    PointF[] pointfs = tmpGeometryElement.NormalGraphs[j].PointFS();
                    // The outer outline is checked first, and a hit ends the search at once.
                    result = PointOnLines(IntersectionPoint, pointfs);
                    if (result)
                        break;
                    List<PointF[]> lstPointFs = new List<PointF[]>();
                    // Only areas contribute inner rings. For any other graph lstPointFs stays
                    // empty and the inner loop does nothing.
                    if (tmpGeometryElement.NormalGraphs[j] is GraphArea)
                    {
                        GraphArea tmpGeo = tmpGeometryElement.NormalGraphs[j] as GraphArea;
                        lstPointFs = GetInsidepointsfromGraphArea(tmpGeo);
                    }
                    for (int n = 0; n < lstPointFs.Count; n++)
                    {
                        result = PointOnLines(IntersectionPoint, lstPointFs[n]);
                        if (result)
                            break;
                    }
                    if (result)
                        break;
                }
            }
            if (!result)
                return result;
            // From here on the feature is edited: its vertices are loaded into the inherited
            // editing state, then the caught point is converted through TransitionToWindow before
            // the nearest-vertex search.
            this.AddPoints(tmpGeometryElement);

            //当前节点
            TransformToWindow();
            double tmpWorldX, tmpWorldY;
            m_Application.Map.ActivedMapview.TransitionToWindow(CatchPointFAtFeature.X, CatchPointFAtFeature.Y, out tmpWorldX, out tmpWorldY);
            // GetNearest writes the nearest vertex and segment indices into the inherited
            // CurrPointIndex and CurrSegmentIndex fields, ahead of the parameterless
            // SaveCurrentGeometryInfo and InsertPoint calls.
            this.GetNearest(new PointF((float)tmpWorldX, (float)tmpWorldY), out this.CurrPointIndex, out this.CurrSegmentIndex);
            this.SaveCurrentGeometryInfo();
            this.InsertPoint();


            TALDANEX.Entities.Geometries.PointGeometry pointGeo = new TALDANEX.Entities.Geometries.PointGeometry();

            // A non-empty table name marks this feature as the one that also gets a point record,
            // while an empty name only divides the line. In both cases DivideLine's return value
            // goes into canceled, which makes MouseClick stop processing the remaining features.
            if (PointTableName != "")
            {
                //是否插入点
                IsInsertPoint = true;
                canceled = DivideLine(PointTableName, pointGeo);
            }
            else
            {
                //不插入点
                IsInsertPoint = false;
                canceled = DivideLine("", pointGeo);
            }
            // Always true at this point, because the false case returned earlier.
            return result;
        }

        /// <summary>
        /// 点是否在线上
        /// </summary>
        /// <param name="point"></param>
        /// <param name="lines"></param>
        /// <returns></returns>
        private bool PointOnLines(PointF point, PointF[] lines)
        {
            TALDANEX.Types.PointD m_GP = new PointD(point.X, point.Y, 0);
            // Walks consecutive vertex pairs: for vertices A, B, C it tests segment AB and then
            // BC. An array with fewer than two points has no segment and yields false.
            for (int j = 1; j < lines.Length; j++)
            {
                TALDANEX.Types.PointD m_SP = new PointD(lines[j - 1].X, lines[j - 1].Y, 0);
                TALDANEX.Types.PointD m_EP = new PointD(lines[j].X, lines[j].Y, 0);
                GeoLine m_Line = new GeoLine(m_SP, m_EP);
                // The tolerance comes from the active view's draw arguments, so what counts as "on
                // the line" depends on the current display.
                bool instance = _GraphMath.PointInLine(m_Line, m_GP, m_Application.Map.ActivedMapview.M_SdrawArgs2D.DisplayTolerance);



                if (instance)
                {
                    return instance;
                }
            }
            return false;
        }

        #region IMapEvents 成员
        /// <summary>
        /// 鼠标按下
        /// </summary>
        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标抬起
        /// </summary>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标进入
        /// </summary>
        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }
        /// <summary>
        /// 鼠标移动
        /// </summary>
        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
            // When CatchPoint returns true the cursor becomes the mark cursor. Otherwise the
            // event's world coordinates are overwritten with the caught feature point, so the
            // event carries the snapped location.
            bool boL = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
            if (boL == true)
            {
                m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
            }
            else
            {
                mapEventArgs.WorldX = CatchPointFAtFeature.X;
                mapEventArgs.WorldY = CatchPointFAtFeature.Y;
            }
        }
        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        { }
        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        { }
        /// <summary>
        /// 鼠标点击
        /// </summary>
        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
            // Any exception ends the click without a message, because the catch block is empty.
            try
            {
                // The same CatchPoint test as in MouseMove decides between showing the mark cursor
                // and attempting a cut.
                bool boL = CatchPoint(mapEventArgs.WorldX, mapEventArgs.WorldY);
                if (boL == true)
                {
                    m_Application.Map.ActivedMapview.Cursor = MapViewCursors.Mark;
                }
                else
                {
                    //选择要素
                    if (this.m_Application.Map.ActivedMapview.Cursor == MapViewCursors.Intersection)
                    {
                        // Cutting only runs while the view cursor is the intersection cursor. The
                        // click's world position is wrapped in a point geometry for Locate.
                        TALDANEX.Entities.Geometries.PointGeometry m_PointGeo = new TALDANEX.Entities.Geometries.PointGeometry();
                        m_PointGeo.Origin = new TALDANEX.Entities.Geometries.Point(mapEventArgs.WorldX, mapEventArgs.WorldY, 0);
                        // An intersection needs at least two features, so a click that finds one
                        // feature or none does nothing.
                        object[] objs = m_Application.Map.ActivedMapview.Locate(m_PointGeo);
                        if (objs.Length > 1)
                        {
                            //选择的图层的框
                            TALDANEX.Map.MapTool.frm_SelectFeature Frm_SelectFeature = new frm_SelectFeature(m_Application);
                            //获取表名
                            string TableName = Frm_SelectFeature.ShowOwn();
                            if (TableName == "")//没选则返回
                            {
                                return;
                            }

                            bool result = false;
                            bool cancel = false;
                            for (int i = 0; i < objs.Length; i++)//循环找到点的所在的线
                            {

                                GeometryElement element;
                                if (!result)///如果没选择过点那么先选择线
                                {
                                    element = objs[i] as GeometryElement;
                                    // Each feature is tried with the table name until one cut
                                    // succeeds. For features A, B, C where A misses and B hits, A
                                    // and B are called with the table name and C with an empty
                                    // name.
                                    result = IntersectionCut(TableName, CatchPointFAtFeature, element, ref cancel);
                                    // A cancel reported by DivideLine abandons the remaining
                                    // features.
                                    if (cancel)
                                        return;
                                }
                                else//线选择完了，再选点
                                {

                                    element = objs[i] as GeometryElement;
                                    IntersectionCut("", CatchPointFAtFeature, element, ref cancel);
                                    if (cancel)
                                        return;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        #endregion
        /// <summary>
        /// 双击
        /// </summary>
        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }
        #region IRenderable2D 成员
        /// <summary>
        /// 初始化
        /// </summary>
        public bool IsInitialized
        {
            // Always reports that it is initialized; the setter ignores its value.
            get { return true; }
            set {; }
        }
        /// <summary>
        /// 更新
        /// </summary>
        public void Update(DrawArgs2D drawArgs)
        { }
        /// <summary>
        /// 绘制
        /// </summary>
        public void Render(DrawArgs2D drawArgs)
        {
            // Nothing is drawn unless the inherited geometryElement is visible and in edit mode;
            // in that case the base Paint draws it.
            if (!geometryElement.Visible) return;
            if (geometryElement.IsEdit)
            {
                this.Paint(drawArgs);
            }
        }
        public void Initialize(DrawArgs2D drawArgs)
        {
        }
        public TALDANEX.Map.Rendering.RenderStyle RenderStyle
        {
            get
            {
                // Returns the type's default value, and the setter discards assignments, so this
                // tool carries no render style of its own.
                return default(TALDANEX.Map.Rendering.RenderStyle);
            }
            set
            {
            }
        }
        #endregion
    }
}
