/*
 * Produces one PNG tile per quadtree cell from a TIFF raster, optionally clipped to a polygon.
 * Both constructors set the file name, then build a quadtree from the model's global range ID,
 * cell size and top-level size plus the TIFF's size, resolution and extent, then create the paired
 * server writer. Read maps a cell to a pixel window, resamples it to CellSize by CellSize, and
 * stores the cell's offsets on that writer before returning. The writer's Write then copies those
 * offsets into the cell it stores. When a polygon is given, Mod redraws the tile through a
 * transform with a polygon clip.
 */
using System;
using System.IO;
using System.Drawing;
using TALDANEX.Types;
using TALDANEX.Math;
using TALDANEX.File;
using TALDANEX.Utilities;
using TALDANEX.Entities.DataModel;
using TALDANEX.Entities.Geometries;
using TALDANEX.Server.Agent;

namespace TALDANEX.Build
{
    public class TiffBlockReader : IBlockReader
    {
        /// <summary>
        /// Held as a DOMModel; the constructors cast the incoming DGModel, so any other model type
        /// throws there.
        /// </summary>
        private DOMModel m_DOMModel;

        private TiffFile m_TiffFile;

        private TALDANEXQuadtree m_TALDANEXQuadtree;

        private DOMBlockServerWriter m_DOMBlockServerWriter;

        /// <summary>
        /// Stays null with the three-argument constructor, which turns off clipping in Read.
        /// </summary>
        private PolygonGeometry m_PolygonGeometry;

        private Connection m_Connection;

        /// <summary>
        /// 本读取者给出格子偏移的写入者
        /// </summary>
        internal DOMBlockServerWriter Writer
        {
            // TiffBuilder passes this same instance to ModelBuilder as the writer, so the offsets
            // Read sets reach the cells that get written.
            get { return m_DOMBlockServerWriter; }
        }

        /// <summary>
        /// A global range ID other than the two listed leaves qrange null, and that null goes to
        /// the quadtree constructor unchanged.
        /// </summary>
        private TALDANEXQuadtree InitTALDANEXQuadtree()
        {
            TALDANEX.Math.QuadRange qrange = null;
            switch (m_DOMModel.GlobalRangeID)
            {
                case "002":
                    qrange = QuadRange.FromRangeType(QuadRange.QuadRangeType.ChinaPlanet);//全球-大地投影
                    break;
                case "003":
                    qrange = QuadRange.FromRangeType(QuadRange.QuadRangeType.WebMercator);
                    break;
                default:
                    break;
            }
            TALDANEXQuadtree sdpquadtree = new TALDANEX.Math.TALDANEXQuadtree(qrange);
            sdpquadtree.CellSize = m_DOMModel.CellSize;
            sdpquadtree.TopSizeZeroLevel = (int)m_DOMModel.TopLevelSize;

            // Called only after the constructors have set FileName, and before the size and extent
            // queries below.
            m_TiffFile.OpenDom();

            TiffFile.TFW tillinfo = m_TiffFile.GetTillInfo();

            //栅格行列数
            sdpquadtree.RasterWidth = tillinfo.Width;
            sdpquadtree.RasterHeight = tillinfo.Height;
            //栅格的精度
            sdpquadtree.RasterScale = tillinfo.XResolution;

            //取得数据的范围
            TALDANEX.Types.Range tillrange = m_TiffFile.GetTillRange();
            sdpquadtree.XLow = tillrange.XLow;
            sdpquadtree.YLow = tillrange.YLow;
            sdpquadtree.XHigh = tillrange.XHigh;
            sdpquadtree.YHigh = tillrange.YHigh;

            return sdpquadtree;
        }

        private int index = -1;

        public TiffBlockReader(DGModel domModel, string tiffFileName, Connection connection)
        {
            m_DOMModel = (DOMModel)domModel;

            m_TiffFile = new TiffFile();
            m_TiffFile.FileName = tiffFileName;

            m_TALDANEXQuadtree = InitTALDANEXQuadtree();

            m_Connection = connection;

            // The writer is built last, from the model's ID and cell size, and is only reachable
            // through Writer.
            m_DOMBlockServerWriter = new DOMBlockServerWriter(connection, domModel.ID, domModel.CellSize);
        }

        public TiffBlockReader(DGModel domModel, string tiffFileName, Connection connection, Geometry geometry)
        {
            m_DOMModel = (DOMModel)domModel;

            m_TiffFile = new TiffFile();
            m_TiffFile.FileName = tiffFileName;

            m_PolygonGeometry = (PolygonGeometry)geometry;

            m_TALDANEXQuadtree = InitTALDANEXQuadtree();

            m_Connection = connection;

            m_DOMBlockServerWriter = new DOMBlockServerWriter(m_Connection, domModel.ID, domModel.CellSize);
        }

        /// <summary>
        /// The two CalcRasterCoordByCell overloads give different things: the first gives the
        /// cell's sizes and bounds, used for the offsets and the clip corners; the second gives the
        /// pixel window that is read.
        /// </summary>
        public byte[] Read(int level, int row, int col, TALDANEX.Types.Range range)
        {
            double x_size = 0, y_size = 0, scale;
            scale = this.m_TALDANEXQuadtree.CalcScale(level);

            int cellbeginx = 0, cellendx = 0, cellbeginy = 0, cellendy = 0;
            this.m_TALDANEXQuadtree.CalcRasterCoordByCell(level, row, col, out x_size, out y_size,
                 out cellbeginx, out cellbeginy, out cellendx, out cellendy);

            int beginx = 0, beginy = 0, datawidth = 0, dataheight = 0;
             this.m_TALDANEXQuadtree.CalcRasterCoordByCell(level, row, col, out beginx, out beginy,
                 out datawidth,  out dataheight);

            TALDANEX.Entities.DataModel.DOMCell domcell = new DOMCell();
            // Offsets are size times the level's scale; they go onto the writer now so the
            // following Write for this cell stores them.
            domcell.RowOffset = (float)(x_size * scale);
            domcell.ColOffset = (float)(y_size * scale);
            m_DOMBlockServerWriter.RowOffset = domcell.RowOffset;
            m_DOMBlockServerWriter.ColOffset = domcell.ColOffset;

            int pixelw = 0;
            int pixelh = 0;
            // Returned as is when anything in the try block throws, for example 262144 zero bytes
            // when CellSize is 256.
            byte[] png = new byte[m_DOMModel.CellSize * m_DOMModel.CellSize * 4];

            try
            {
                // Rows are flipped against the TIFF height: with height 1000, beginy 0 and
                // dataheight 256 the window spans rows 744 to 1000; empty areas get transparent
                // black.
                Bitmap bitmap = (Bitmap)this.m_TiffFile.GetTillData(beginx,
                    this.m_TiffFile.TifInfo.Height - beginy - dataheight, beginx + datawidth,
                    this.m_TiffFile.TifInfo.Height - beginy, m_DOMModel.CellSize,
                    m_DOMModel.CellSize, Color.FromArgb(0, Color.Black));

                if (this.m_PolygonGeometry != null)
                {
                    // The first vertex is absolute and the rest are offsets from it, so first
                    // (100,50) and offset (10,-5) give vertex (110,45).
                    if (temi == 0)
                    {
                        double[,] vectors = this.m_PolygonGeometry.Vectors;
                        area = new PointF[vectors.GetLength(0)];

                        area[0].X = (float)vectors[0, 0];
                        area[0].Y = (float)vectors[0, 1];

                        for (int i = 1; i < vectors.GetLength(0); i++)
                        {
                            area[i].X = (float)(area[0].X + vectors[i, 0]);
                            area[i].Y = (float)(area[0].Y + vectors[i, 1]);
                        }
                    }

                    PointF[] cellpoint = this.CellRange(cellbeginx, cellbeginy, cellendx, cellendy);

                    // Passed no quadtree and zero offsets, so point2 in Mod is simply the bitmap
                    // centre.
                    bitmap = this.Mod(bitmap, null, area, cellpoint, 0, 0);
                }

                MemoryStream ms = new MemoryStream();

                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

                png = ms.ToArray();
            }
            catch (System.Exception)
            {

            }

            return png;
        }

        private int temi = 0;
        private PointF[] area;
        private System.Drawing.Drawing2D.Matrix imatrix;

        /// <summary>
        /// Draws the source onto a new 32-bit ARGB bitmap of the same size, masked by the polygon;
        /// any exception yields null.
        /// </summary>
        public Bitmap Mod(Bitmap bitmap, TALDANEXQuadtree quadtree, PointF[] area, PointF[] cellpoint, float coloffset, float rowoffset)
        {
            try
            {


                Bitmap tmpBitmap = new Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                Graphics g = Graphics.FromImage(tmpBitmap);


                // point1 is the cell centre in model coordinates, halfway between left and right
                // and between bottom and top.
                PointF point1 = new PointF((float)((cellpoint[1].X - cellpoint[0].X) / 2d + cellpoint[0].X), (float)((cellpoint[0].Y - cellpoint[2].Y) / 2d + cellpoint[2].Y));
                float x = coloffset + bitmap.Width / 2f;
                float y = bitmap.Height - rowoffset - bitmap.Height / 2f;
                PointF point2 = new PointF(x, y);

                // Kept in a field because trasF reads its elements.
                imatrix = MakeMatrix.CreateMartix(bitmap.Width, bitmap.Height, cellpoint[1].X - cellpoint[0].X, cellpoint[0].Y - cellpoint[2].Y, Angle.Zero, point1, point2);

                // The three points become pixel corners top-left, top-right and bottom-left, the
                // destination form DrawImage takes.
                cellpoint[0].X = 0;
                cellpoint[0].Y = 0;

                cellpoint[1].X = bitmap.Width;
                cellpoint[1].Y = 0;

                cellpoint[2].X = 0;
                cellpoint[2].Y = bitmap.Height;

                float ix, iy;
                // trasF solves each axis on its own, e.g. with x scale 2 and x shift 10, x 30 maps
                // to (30 - 10) / 2 = 10.
                trasF(cellpoint[0].X, cellpoint[0].Y, out ix, out iy);
                cellpoint[0].X = ix; cellpoint[0].Y = iy;
                trasF(cellpoint[1].X, cellpoint[1].Y, out ix, out iy);
                cellpoint[1].X = ix; cellpoint[1].Y = iy;
                trasF(cellpoint[2].X, cellpoint[2].Y, out ix, out iy);
                cellpoint[2].X = ix; cellpoint[2].Y = iy;

                // Rebuilt from the transformed corners so the image and the polygon clip are drawn
                // in one space.
                g.Transform = MakeMatrix.CreateMartix(bitmap.Width, bitmap.Height, cellpoint[1].X - cellpoint[0].X, cellpoint[0].Y - cellpoint[2].Y, Angle.Zero, point1, point2);

                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate);
                path.AddPolygon(area);


                // The path uses Alternate fill, so self-overlapping parts of the polygon fall
                // outside the clip.
                g.Clip = new Region(path);
                g.DrawImage(bitmap, cellpoint);


                return tmpBitmap;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Forward affine map using the matrix elements in m11, m12, m21, m22, dx, dy order.
        /// </summary>
        private void tras(float x, float y, out float ix, out float iy)
        {
            ix = x * imatrix.Elements[0] + y * imatrix.Elements[2] + imatrix.Elements[4];
            iy = x * imatrix.Elements[1] + y * imatrix.Elements[3] + imatrix.Elements[5];
        }
        private void trasF(float x, float y, out float ix, out float iy)
        {
            ix = (x - y * imatrix.Elements[2] - imatrix.Elements[4]) / imatrix.Elements[0];
            iy = (y - x * imatrix.Elements[1] - imatrix.Elements[5]) / imatrix.Elements[3];
        }

        private PointF[] CellRange(int beginX, int beginY, int dataWidth, int dataHeight)
        {
            // beginY is flipped against the model height so the corners measure down from YHigh.
            beginY = m_DOMModel.Height - beginY - dataHeight;
            double x_size = m_DOMModel.ModelRange.XHigh - m_DOMModel.ModelRange.XLow;
            double y_size = m_DOMModel.ModelRange.YHigh - m_DOMModel.ModelRange.YLow;

            PointF[] cellPoint = new PointF[3];
            //左上点
            cellPoint[0] = new PointF((float)(m_DOMModel.ModelRange.XLow + (beginX) * m_DOMModel.Scale), (float)(m_DOMModel.ModelRange.YHigh - beginY * m_DOMModel.Scale));
            //右上点
            cellPoint[1] = new PointF((float)(cellPoint[0].X + dataWidth * m_DOMModel.Scale), cellPoint[0].Y);

            //左下点
            cellPoint[2] = new PointF((cellPoint[0].X), (float)(cellPoint[0].Y - dataHeight * m_DOMModel.Scale));

            return cellPoint;
        }
    }
}
