/*
 * Reads one embedded cursor file into bytes and hands the same content out under twelve cursor
 * names.
 */
using System.IO;

namespace TALDANEX.Map.View.Properties
{
    /// <summary>
    /// MapView 的光标资源。原光标图像已缺失,各项都是空白光标(Cursors/Blank.cur)
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The resource is found by its full namespaced name. The array is sized to the stream, so
        /// the whole file is returned, and the stream is disposed before returning.
        /// </summary>
        private static byte[] GetCursor()
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("TALDANEX.Map.View.Cursors.Blank.cur"))
            {
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                return data;
            }
        }

        /// <summary>
        /// Each getter rereads the resource, so every call yields an independent array that a
        /// caller may change freely.
        /// </summary>
        internal static byte[] Sel { get { return GetCursor(); } }
        internal static byte[] MSelect { get { return GetCursor(); } }
        internal static byte[] MSelect_1_ { get { return GetCursor(); } }
        internal static byte[] MSelect_5_ { get { return GetCursor(); } }
        internal static byte[] Sel_1_ { get { return GetCursor(); } }
        internal static byte[] Sel_3_ { get { return GetCursor(); } }
        internal static byte[] Sel_5_ { get { return GetCursor(); } }
        internal static byte[] end { get { return GetCursor(); } }
        internal static byte[] peak { get { return GetCursor(); } }
        internal static byte[] origin { get { return GetCursor(); } }
        internal static byte[] intersection { get { return GetCursor(); } }
        internal static byte[] Nearest { get { return GetCursor(); } }
    }
}
