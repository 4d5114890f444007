// Stand-in for the missing remote SDBLoadDataServer (vector tiles of the spatial database, endpoint
// "SDBLoadDataServer"): only the members that ServerCallAgent calls. Features in a view range are the ones kept by
// feature class in the server's database (StandInStore) whose extent meets the range; an entry's grid and cells
// are the ones kept in the store under the entry ID (kinds SDBGrid and SDBCell: grid {xLow, yLow, xHigh, yHigh,
// cells [n, 3] of level, row, col}, cell bytes).
using System.Collections;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Server.SubServers
{
    public class SDBLoadDataServer : SubServer, ISDBLoadDataServer
    {
        private const string KIND_GRID = "SDBGrid";
        private const string KIND_CELL = "SDBCell";

        public Features GetFeaturesByViewRange(string SysID, string MetaClassName, string WhereClause, double xLow, double yLow, double xHigh, double yHigh)
        {
            double[] view = { xLow, yLow, xHigh, yHigh };
            return FeatureServer.Filter(MetaClassName, delegate(Feature f)
            {
                return f.Geometry != null && SpatialAnalyseServer.Intersects(SpatialAnalyseServer.Extent(f.Geometry), view);
            });
        }

        /// <summary>
        /// 各块的字节依次相接；hashTable 以“级:行:列”记各块的长度
        /// </summary>
        public byte[] GetSheetEntryData(string SysID, string entryID, int[] level, int[] row, int[] col, out Hashtable hashTable)
        {
            hashTable = new Hashtable();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            for (int i = 0; i < level.Length; i++)
            {
                byte[] cell = GetCellDataSever(null, entryID, level[i], row[i], col[i]);
                if (cell == null)
                    continue;
                hashTable[level[i] + ":" + row[i] + ":" + col[i]] = cell.Length;
                ms.Write(cell, 0, cell.Length);
            }
            return ms.ToArray();
        }

        public object GetGridByEntrySysID(string SysID, string entryID)
        {
            return StandInStore.Get<object[]>(KIND_GRID, entryID);
        }

        public object[,] GetGridByEntrySysID(out double XLow, out double YLow, out double XHigh, out double YHigh, string SysID, string EntryID, int version)
        {
            return GetGridDataBySheetEntry(out XLow, out YLow, out XHigh, out YHigh, SysID, EntryID);
        }

        public object[,] GetGridDataBySheetEntry(out double XLow, out double YLow, out double XHigh, out double YHigh, string SysID, string EntryID)
        {
            object[] grid = StandInStore.Get<object[]>(KIND_GRID, EntryID);
            XLow = YLow = XHigh = YHigh = 0;
            if (grid == null)
                return null;
            XLow = (double)grid[0];
            YLow = (double)grid[1];
            XHigh = (double)grid[2];
            YHigh = (double)grid[3];
            return (object[,])grid[4];
        }

        /// <summary>
        /// 格网中与范围相交的块（级, 行, 列）：块按格网范围与级数等分
        /// </summary>
        public object[,] GetCellsByRangeSever(string CoordID, string EntryID, double XLow, double YLow, double XHigh, double YHigh)
        {
            double xl, yl, xh, yh;
            object[,] cells = GetGridDataBySheetEntry(out xl, out yl, out xh, out yh, null, EntryID);
            if (cells == null)
                return null;
            ArrayList found = new ArrayList();
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                int n = 1 << (int)cells[i, 0];
                double w = (xh - xl) / n, h = (yh - yl) / n;
                double[] cell = { xl + (int)cells[i, 2] * w, yl + (int)cells[i, 1] * h, xl + ((int)cells[i, 2] + 1) * w, yl + ((int)cells[i, 1] + 1) * h };
                if (SpatialAnalyseServer.Intersects(cell, new double[] { XLow, YLow, XHigh, YHigh }))
                    found.Add(i);
            }
            object[,] result = new object[found.Count, 3];
            for (int i = 0; i < found.Count; i++)
                for (int j = 0; j < 3; j++)
                    result[i, j] = cells[(int)found[i], j];
            return result;
        }

        public byte[] GetCellDataSever(string CoordID, string EntryID, int level, int Row, int Col)
        {
            return StandInStore.Get<byte[]>(KIND_CELL, DOMDataServer.CellID(EntryID, level, Row, Col));
        }

        public byte[] GetCellDataSever(string CoordID, string EntryID, int level, int Row, int Col, int version)
        {
            return GetCellDataSever(CoordID, EntryID, level, Row, Col);
        }
    }
}
