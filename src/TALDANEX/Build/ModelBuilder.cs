/*
 * Builds a tiled image model by asking a quadtree for every cell that meets the build range at
 * each level, reading each cell through the reader and handing its bytes to the writer. Excute
 * first collects the cells of all levels, so progress can be reported as a share of the total. It
 * then walks the levels from beginLevel upward, and within a level goes through the rows of that
 * level's cell list in order. The quadtree's geometry comes from the model alone; the range only
 * limits which cells are visited.
 */
using System;
using TALDANEX.Types;
using TALDANEX.Math;
using TALDANEX.Entities.DataModel;

namespace TALDANEX.Build
{
    /// <summary>
    /// 模型构建：逐级、逐行列取构建范围内的四叉树格子，由读取者读出数据交写入者写入；
    /// 最后重复写一次最后一格，通知写入者数据已结束
    /// </summary>
    public class ModelBuilder
    {
        private DOMModel m_DOMModel;

        private IBlockReader m_Reader;

        private IBlockWriter m_Writer;

        private Range m_Range;

        private IProgress m_Progress;

        public ModelBuilder(DGModel model, IBlockReader reader, IBlockWriter writer, Range range, IProgress progress)
        {
            // The model passed in must be a DOMModel; any other DGModel makes this cast throw
            // InvalidCastException.
            m_DOMModel = (DOMModel)model;
            m_Reader = reader;
            m_Writer = writer;
            m_Range = range;
            m_Progress = progress;
        }

        /// <summary>
        /// 模型的四叉树：全局范围与 TiffBlockReader 相同，"003" 为 Web 墨卡托，"002" 为全球大地
        /// </summary>
        public static TALDANEXQuadtree CreateQuadtree(DOMModel model)
        {
            // Only "003" selects Web Mercator; every other ID, not just "002", falls to
            // ChinaPlanet.
            TALDANEXQuadtree quadtree = new TALDANEXQuadtree(QuadRange.FromRangeType(model.GlobalRangeID == "003" ?
                QuadRange.QuadRangeType.WebMercator : QuadRange.QuadRangeType.ChinaPlanet));
            quadtree.CellSize = model.CellSize;
            quadtree.TopSizeZeroLevel = model.TopLevelSize;
            quadtree.RasterScale = model.Scale;
            quadtree.XLow = model.ModelRange.XLow;
            quadtree.YLow = model.ModelRange.YLow;
            quadtree.XHigh = model.ModelRange.XHigh;
            quadtree.YHigh = model.ModelRange.YHigh;
            quadtree.RasterHeight = model.Height;
            // Width is rounded up from the model's extent: XLow 0, XHigh 1000 and Scale 3 give
            // 333.3, so 334 pixels. Height is taken from the model as stored.
            quadtree.RasterWidth = (int)System.Math.Ceiling((model.ModelRange.XHigh - model.ModelRange.XLow) / model.Scale);
            return quadtree;
        }

        public void Excute()
        {
            TALDANEXQuadtree quadtree = CreateQuadtree(m_DOMModel);

            int beginLevel, endLevel;
            quadtree.CalcLevel(out beginLevel, out endLevel);

            // 先取各级的格子，以便按总数报告进度
            int[][,] cells = new int[endLevel + 1][,];
            int count = 0;
            for (int level = beginLevel; level <= endLevel; level++)
            {
                // Each row of the returned array is one (row, col) pair, so GetLength(0) is the
                // cell count for that level.
                cells[level] = (int[,])quadtree.CalcCellsByRange(m_Range.XLow, m_Range.YLow, m_Range.XHigh, m_Range.YHigh, level);
                count += cells[level].GetLength(0);
            }

            int done = 0;
            int lastLevel = 0, lastRow = 0, lastCol = 0;
            Range lastRange = null;
            byte[] lastData = null;
            for (int level = beginLevel; level <= endLevel; level++)
            {
                for (int i = 0; i < cells[level].GetLength(0); i++)
                {
                    // Set before the cell is processed, so it reports finished cells: with 12
                    // cells in all, the fourth cell shows 0.25.
                    if (m_Progress != null)
                        m_Progress.Percent = (double)done / count;

                    int row = cells[level][i, 0];
                    int col = cells[level][i, 1];
                    double xLow, yLow, xHigh, yHigh;
                    quadtree.CalcCellPoint(level, row, col, out xLow, out yLow, out xHigh, out yHigh);
                    Range range = new Range(xLow, yLow, xHigh, yHigh);

                    byte[] data = m_Reader.Read(level, row, col, range);
                    m_Writer.Write(level, row, col, range, data);

                    // Kept for the final repeated write, which replays the last cell with the same
                    // level, position, range and bytes.
                    lastLevel = level; lastRow = row; lastCol = col; lastRange = range; lastData = data;
                    done++;
                }
            }

            // Skipped when no cell was visited, and also when the last read returned null.
            if (lastData != null)
                m_Writer.Write(lastLevel, lastRow, lastCol, lastRange, lastData);
            // Reaches 1 even when there were no cells; when count is 0 the loop does not run, so
            // nothing divides by it.
            if (m_Progress != null)
                m_Progress.Percent = 1;
        }
    }
}
