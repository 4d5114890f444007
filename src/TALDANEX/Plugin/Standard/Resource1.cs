/*
 * Supplies the standard plugin's nineteen toolbar images. Each property returns Blank's result, so
 * every image is identical and each access allocates a new bitmap that the caller owns.
 */
using System.Drawing;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>
    /// 工具按钮图片。原图片文件缺失,每个图片是一张空白的占位图。
    /// </summary>
    internal class Resource1
    {
        /// <summary>
        /// A new Bitmap of this size uses 32-bit ARGB and starts fully transparent.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// No instance is shared between accesses, so disposing one returned image leaves the
        /// others usable.
        /// </summary>
        internal static Bitmap Chuangkou { get { return Blank(); } }
        internal static Bitmap UserYj { get { return Blank(); } }
        internal static Bitmap Userlog { get { return Blank(); } }
        internal static Bitmap ViewRotor { get { return Blank(); } }
        internal static Bitmap _0 { get { return Blank(); } }
        internal static Bitmap _90 { get { return Blank(); } }
        internal static Bitmap _180 { get { return Blank(); } }
        internal static Bitmap denglu { get { return Blank(); } }
        internal static Bitmap fangda { get { return Blank(); } }
        internal static Bitmap help { get { return Blank(); } }
        internal static Bitmap houyishit { get { return Blank(); } }
        internal static Bitmap moshi { get { return Blank(); } }
        internal static Bitmap pingyi { get { return Blank(); } }
        internal static Bitmap qiyishit1 { get { return Blank(); } }
        internal static Bitmap quantu { get { return Blank(); } }
        internal static Bitmap suoxiao { get { return Blank(); } }
        internal static Bitmap xuanz { get { return Blank(); } }
        internal static Bitmap ziyuan1 { get { return Blank(); } }
        internal static Bitmap zuobiaoxitong { get { return Blank(); } }
    }
}
