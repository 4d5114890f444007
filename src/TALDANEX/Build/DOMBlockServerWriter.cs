using System;
using TALDANEX.Types;
using TALDANEX.Entities.DataModel;
using TALDANEX.Server.Agent;

namespace TALDANEX.Build
{
    /// <summary>
    /// Buffers tiles and sends them to the server 100 at a time, so one writer instance holds state
    /// across calls and is not meant to be shared.
    /// </summary>
    public class DOMBlockServerWriter : TALDANEX.Types.IBlockWriter
    {
        private string m_ModelID = null;

        private TALDANEX.Entities.DataModel.DOMCell[] tmpCells;

        private DOMCell domCell;

        private int m_CellSize = 0;

        private int index = 0;

        private ServerCallAgent serverCallAgent;

        /// <summary>
        /// Row and column offsets of the next cell, set by TiffBlockReader when it reads that cell.
        /// </summary>
        internal float RowOffset = 0;

        internal float ColOffset = 0;

        public DOMBlockServerWriter(Connection connection, string modelID, int cellSize)
        {
            serverCallAgent = new ServerCallAgent(connection);
            m_CellSize = cellSize;
            m_ModelID = modelID;
            tmpCells = new DOMCell[100];
        }

        public bool Write(int level, int row, int col, TALDANEX.Types.Range range, byte[] data)
        {
            try
            {
                // A repeat of the last stored cell's level, row and column (also right after a full
                // batch was sent) is taken as the end signal: the buffer is flushed and the repeated
                // data is not stored.
                if (domCell != null && domCell.Level == level && domCell.Row == row && domCell.Col == col)
                {
                    // Only the cells stored since the last send go out.
                    DOMCell[] cells = new DOMCell[index];
                    Array.Copy(tmpCells, cells, index);
                    if (index != 0)
                        serverCallAgent.DOMUpdateCells(m_ModelID, cells);
                    index = 0;
                    return true;
                }

                domCell = new DOMCell();
                domCell.Level = level;
                domCell.Row = row;
                domCell.Col = col;
                domCell.ModelID = m_ModelID;
                domCell.Range = range;
                domCell.RowOffset = RowOffset;
                domCell.ColOffset = ColOffset;
                domCell.Data = data;
                domCell.DataHeight = m_CellSize;
                domCell.DataWidth = m_CellSize;
                tmpCells[index] = domCell;
                index = index + 1;

                // Sending at exactly 100 keeps index within the array bounds for the next store;
                // the buffer starts again before the call, so a failed send loses only its batch.
                if (index == 100)
                {
                    index = 0;
                    serverCallAgent.DOMUpdateCells(m_ModelID, tmpCells);
                    return true;
                }
            }
            catch
            {
                // Any failure, including from the server call, is reported as false.
                return false;
            }
            return true;
        }
    }
}
