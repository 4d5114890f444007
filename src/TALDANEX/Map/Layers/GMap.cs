/*
 * Keeps an opened vector map as a layer that draws and locates itself through the base layer
 * first, then through each child layer in list order. The file also defines an imagery layer drawn
 * from quadtree cells fetched from a DOM server. On each render, RasterLayer moves the visible
 * range into the model's coordinate system and picks a level from the ground size of one pixel. It
 * then fetches each covering cell once through the server agent, caches it by key, and draws it
 * scaled and rotated into the window. LoadMap builds both kinds of layer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TALDANEX.Entities.DataModel;
using TALDANEX.Entities.Geometries;
using TALDANEX.Map.Rendering;
using TALDANEX.Math;
using TALDANEX.Server.Agent;
using TALDANEX.Types;

namespace TALDANEX.Map.Layers
{
    /// <summary>
    /// 打开的矢量地图:地图实体和它的图层
    /// </summary>
    public class GMap : GLayer
    {
        private TALDANEX.Entities.MapEntities.Map m_Map;
        private List<GLayer> m_LayerList = new List<GLayer>();

        public TALDANEX.Entities.MapEntities.Map Map
        {
            get { return m_Map; }
            set { m_Map = value; }
        }

        public List<GLayer> LayerList
        {
            get { return m_LayerList; }
        }

        /// <summary>
        /// 先画地图自己的图元,再按次序画它的图层
        /// </summary>
        public override void Render(DrawArgs2D drawArgs)
        {
            base.Render(drawArgs);
            if (!Visible)
                return;
            // ToArray takes a snapshot, so a layer added or removed while drawing does not break
            // the loop, as a List enumerator would by throwing.
            foreach (GLayer layer in m_LayerList.ToArray())
                layer.Render(drawArgs);
        }

        public override List<LocateInfo> Locate(DrawArgs2D drawArgs, LocateArgs locateArgs)
        {
            // The base result is extended in place; when the map is hidden, only what the base
            // reported is returned and no child layer is searched.
            List<LocateInfo> ret = base.Locate(drawArgs, locateArgs);
            if (!Visible)
                return ret;
            foreach (GLayer layer in m_LayerList.ToArray())
                if (layer.Locateable)
                    ret.AddRange(layer.Locate(drawArgs, locateArgs));
            return ret;
        }
    }

    /// <summary>
    /// 矢量图层:数据源下的各个图层
    /// </summary>
    public class VectorLayer : FeatureLayer
    {
        private List<VectorLayer> m_VectorLayerList = new List<VectorLayer>();

        public List<VectorLayer> VectorLayerList
        {
            get { return m_VectorLayerList; }
        }
    }

    /// <summary>
    /// 影像图层的模型范围和它所在的全球范围
    /// </summary>
    public class RasterModelInfo
    {
        public double Xlow, Ylow, Xhigh, Yhigh;
        public string GrangeID;
    }

    /// <summary>
    /// 影像(DOM)图层
    /// </summary>
    public class RasterLayer : GLayer
    {
        /// <summary>
        /// Filled by the model constructor and read by LoadMap to move the view onto the model's
        /// range; stays all zero after the parameterless constructor.
        /// </summary>
        public RasterModelInfo m_RasterModelInfo = new RasterModelInfo();
        private DOMModel m_DOMModel;
        private ServerCallAgent m_ServerCallAgent;
        private TALDANEXQuadtree m_Quadtree;
        /// <summary>
        /// 模型全局范围的坐标系,块的范围在其中
        /// </summary>
        private TALDANEX.CoordSystem.CoordSystem m_CoordSystem = new TALDANEX.CoordSystem.CoordSystem();
        /// <summary>
        /// 显示坐标系的副本:绘制时的转换会暂时改动坐标系,界面线程同时也在用视图的显示坐标系
        /// </summary>
        private TALDANEX.CoordSystem.CoordSystem m_DisplayCoordSystem;
        /// <summary>
        /// 取过的块的图像,按“级:行:列”;服务器上没有的块为 null
        /// </summary>
        private Dictionary<string, Image> m_Cells = new Dictionary<string, Image>();

        /// <summary>
        /// Leaves the model null, so Render returns at once for a layer made this way.
        /// </summary>
        public RasterLayer()
        {
        }

        /// <summary>
        /// 模型全局范围的坐标系
        /// </summary>
        public TALDANEX.CoordSystem.CoordSystem CoordSystem
        {
            get { return m_CoordSystem; }
        }

        /// <summary>
        /// 影像模型的图层,块由 DOM 服务器取得
        /// </summary>
        public RasterLayer(DOMModel model, ServerCallAgent serverCallAgent)
        {
            m_DOMModel = model;
            m_ServerCallAgent = serverCallAgent;
            ID = model.ID;
            Name = model.Alias;
            m_RasterModelInfo.Xlow = model.ModelRange.XLow;
            m_RasterModelInfo.Ylow = model.ModelRange.YLow;
            m_RasterModelInfo.Xhigh = model.ModelRange.XHigh;
            m_RasterModelInfo.Yhigh = model.ModelRange.YHigh;
            m_RasterModelInfo.GrangeID = model.GlobalRangeID;
            m_CoordSystem.Data = serverCallAgent.GetCoordSystem(model.GlobalRangeID);
            m_Quadtree = TALDANEX.Build.ModelBuilder.CreateQuadtree(model);
        }

        /// <summary>
        /// 按视图一个像元的地面大小取一级,画出视图中该级的各块
        /// </summary>
        public override void Render(DrawArgs2D drawArgs)
        {
            if (!Visible || m_DOMModel == null)
                return;
            // Re-copied only when the view's display system is no longer equal to the copy, so an
            // unchanged view reuses it across frames.
            if (m_DisplayCoordSystem == null || !m_DisplayCoordSystem.Equals(drawArgs.DisplayCoordSystem))
                m_DisplayCoordSystem = Copy(drawArgs.DisplayCoordSystem);
            Range view = drawArgs.ViewRange.ViewRange;
            // The view's two corners are moved into the model's system when it differs, so the
            // level and cell lookups run in model coordinates.
            Points range = new Points(new double[,] { { view.XLow, view.YLow, 0 }, { view.XHigh, view.YHigh, 0 } }, true);
            if (!m_DisplayCoordSystem.Equals(m_CoordSystem))
                m_DisplayCoordSystem.Transform(range, m_CoordSystem);
            // Ground units per window pixel pick the level: a view 2000 units wide over 1000
            // pixels passes 2.
            int level = m_Quadtree.GetLevel((range[1].X - range[0].X) / drawArgs.ViewRange.ViewWidth);
            // Each row of the result is one cell, with its row in column 0 and its column in
            // column 1.
            int[,] cells = (int[,])m_Quadtree.CalcCellsByRange(range[0].X, range[0].Y, range[1].X, range[1].Y, level);
            PointD center = drawArgs.ViewRange.Center;
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                Image image = GetCell(level, cells[i, 0], cells[i, 1]);
                if (image == null)
                    continue;
                double xLow, yLow, xHigh, yHigh;
                m_Quadtree.CalcCellPoint(level, cells[i, 0], cells[i, 1], out xLow, out yLow, out xHigh, out yHigh);
                // 块的左上、右上、左下角在视图中(减去视图中心)和窗口中的位置
                Points corners = new Points(new double[,] { { xLow, yHigh, 0 }, { xHigh, yHigh, 0 }, { xLow, yLow, 0 } }, true);
                if (!m_CoordSystem.Equals(m_DisplayCoordSystem))
                    m_CoordSystem.Transform(corners, m_DisplayCoordSystem);
                PointF[] window = new PointF[3];
                for (int k = 0; k < 3; k++)
                    window[k] = new PointF((float)(corners[k].X - center.X), (float)(corners[k].Y - center.Y));
                // Taken from the top-right and bottom-left corners before the graphics transform,
                // so the cell center stays in view-relative coordinates while width and height
                // below are measured in window pixels.
                PointF middle = new PointF((window[1].X + window[2].X) / 2, (window[1].Y + window[2].Y) / 2);
                drawArgs.Graphics.Transform.TransformPoints(window);
                // Width is the pixel length of the top edge and height that of the left edge. The
                // angle is the negated direction of the top edge, so an unrotated top edge along
                // +X gives Atan2(0, w) = 0.
                drawArgs.RenderGeometry.DrawImage(image, middle, Distance(window[0], window[1]), Distance(window[0], window[2]), 0, 0,
                    (float)-System.Math.Atan2(window[1].Y - window[0].Y, window[1].X - window[0].X));
            }
        }

        /// <summary>
        /// Euclidean distance between two window points; (0,0) to (3,4) gives 5.
        /// </summary>
        private static float Distance(PointF a, PointF b)
        {
            return (float)System.Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        }

        private Image GetCell(int level, int row, int col)
        {
            // Level 3, row 10, column 7 gives the key "3:10:7".
            string key = level + ":" + row + ":" + col;
            Image image;
            if (!m_Cells.TryGetValue(key, out image))
            {
                // Each key is requested at most once; a cell with no data is cached as null, so it
                // is skipped on later frames without asking the server again.
                DOMCell cell = m_ServerCallAgent.DOMGetCellData(level, row, col, m_DOMModel.ID);
                // The MemoryStream is left open, because a Bitmap built from a stream needs that
                // stream for its whole lifetime.
                image = cell == null || cell.Data == null ? null : new Bitmap(new MemoryStream(cell.Data));
                m_Cells[key] = image;
            }
            return image;
        }
    }
}
