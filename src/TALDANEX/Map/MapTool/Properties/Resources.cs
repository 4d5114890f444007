/*
 * Supplies the map tools' button images and cursors. Image getters build new bitmaps on every
 * access, the Select cursor is read as raw bytes from an embedded resource, and the cross marker
 * is drawn at access time.
 */
using System.Drawing;
using System.IO;

namespace TALDANEX.Map.MapTool.Properties
{
    /// <summary>
    /// 地图工具的图片和光标资源。原资源文件缺失:按钮图片是空白的占位图,光标 Select 是空白光标(013 的 Cursors/Blank.cur),
    /// 旋转时视图中心的标记 光标 画成一个十字
    /// </summary>
    internal class Resources
    {
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        internal static byte[] Select
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("TALDANEX.Map.MapTool.Cursors.Select.cur"))
                {
                    // The array is sized to the whole stream, so the returned bytes are the
                    // complete cursor file.
                    byte[] data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                    return data;
                }
            }
        }

        internal static Bitmap 光标
        {
            get
            {
                Bitmap bmp = Blank();
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // Both red lines pass through pixel (8, 8) and span 0 to 15, crossing the
                    // whole 16×16 bitmap.
                    g.DrawLine(Pens.Red, 8, 0, 8, 15);
                    g.DrawLine(Pens.Red, 0, 8, 15, 8);
                }
                return bmp;
            }
        }

        /// <summary>
        /// Each access returns a new bitmap that the caller owns.
        /// </summary>
        internal static Bitmap DW1 { get { return Blank(); } }
        internal static Bitmap duobianxing { get { return Blank(); } }
        internal static Bitmap yuan { get { return Blank(); } }
        internal static Bitmap shanchu { get { return Blank(); } }
        internal static Bitmap qingkong { get { return Blank(); } }
    }
}
