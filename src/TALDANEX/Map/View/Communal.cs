namespace TALDANEX.Map.View
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using TALDANEX.Map.Elements;
    using TALDANEX.Types;
    using TALDANEX.Utilities;
    using TALDANEX.Map.Rendering;

    /// <summary>
    /// 不可渲染???
    /// </summary>
    internal class Communal
    {
        /// <summary>
        /// 通方法：
        /// ?据矩形?值?造一个?渲染区域。
        /// </summary>
        /// <param name="Left">矩形的 X ?（左上?）</param>
        /// <param name="Top">矩形的Y ?（左上?）</param>
        /// <param name="Width">矩形宽度</param>
        /// <param name="Height">矩形高度</param>
        /// <returns>?渲染区域</returns>
        public static Region GetClipRangFromArgs(int Left, int Top, int Width, int Height)
        {
            // The returned Region is disposable and owned by the caller, who must dispose it. A
            // zero Width or Height gives an empty clip area, so nothing inside it is drawn.
            Rectangle BoundRect = new Rectangle(Left, Top, Width, Height);

            return new Region(BoundRect);
        }

        /// <summary>
        /// ?据???范?算出坐?系??所需的坐?系?矩
        /// </summary>
        /// <param name="Width">?空?的??</param>
        /// <param name="Heitht">?空?的??</param>
        /// <param name="WorldWidth">外部?域?世界宽度</param>
        /// <param name="WorldHeith">外部?域?世界高度</param>
        /// <param name="Left">??? Left ??</param>
        /// <param name="Right">??? Right ??</param>
        /// <param name="Top">??? Top ??</param>
        /// <param name="Bottom">??? Bottom ??</param>
        /// <param name="Angle">视野?点旋??</param>
        /// <param name="CenterPoint">旋??</param>
        /// <returns>坐?系?矩</returns>
        public static Matrix GetMatrixFromRange(float Width, float Heitht, float WorldWidth, float WorldHeith, float Left, float Right, float Top, float Bottom, Angle Angle, PointF CenterPoint)
        {
            // CreateMartix takes its arguments in a different order from this method: Angle and
            // CenterPoint come first, then Left, Right, Top and Bottom. Keep that mapping when
            // either signature changes. The returned Matrix is disposable and owned by the caller.
            Matrix matrixDocToCompose = MakeMatrix.CreateMartix(Width, Heitht, WorldWidth, WorldHeith, Angle, CenterPoint, Left, Right, Top, Bottom);

            return matrixDocToCompose;
        }
    }
}
