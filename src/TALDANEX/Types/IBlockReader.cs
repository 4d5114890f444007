/*
 * Reads one block, addressed by level, row, column and range, and returns its bytes.
 */
namespace TALDANEX.Types
{
    /// <summary>
    /// 按层、行、列读取一块数据
    /// </summary>
    public interface IBlockReader
    {
        byte[] Read(int level, int row, int col, Range range);
    }
}
