/*
 * Writes the bytes of one block, addressed by level, row, column and range, and reports the
 * outcome as a bool.
 */
namespace TALDANEX.Types
{
    /// <summary>
    /// 按层、行、列写入一块数据
    /// </summary>
    public interface IBlockWriter
    {
        bool Write(int level, int row, int col, Range range, byte[] data);
    }
}
