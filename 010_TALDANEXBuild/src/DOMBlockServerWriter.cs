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
                // A repeat of the last buffered cell's level, row and column is taken as the end
                // signal: the buffer is flushed and the repeated data is not stored.
                if (index != 0 && tmpCells[index - 1].Level == level && tmpCells[index - 1].Row == row && tmpCells[index - 1].Col == col)
                {
                    // The whole 100-slot array is sent, so after a partial batch the slots past
                    // index still hold cells from the previous batch.
                    serverCallAgent.DOMUpdateCells(m_ModelID, tmpCells);
                    index = 0;
                    return true;
                }

                domCell = new DOMCell();
                domCell.Level = level;
                domCell.Row = row;
                domCell.Col = col;
                domCell.ModelID = m_ModelID;
                domCell.Range = range;
                domCell.RowOffset = 0;
                domCell.ColOffset = 0;
                domCell.Data = data;
                domCell.DataHeight = m_CellSize;
                domCell.DataWidth = m_CellSize;
                tmpCells[index] = domCell;
                index = index + 1;

                // Sending at exactly 100 keeps index within the array bounds for the next store.
                if (index == 100)
                {
                    serverCallAgent.DOMUpdateCells(m_ModelID, tmpCells);
                    index = 0;
                    return true;
                }
            }
            catch
            {
                // Any failure, including from the server call, is reported as false and leaves
                // index unchanged.
                return false;
            }
            return true;
        }
    }
}
