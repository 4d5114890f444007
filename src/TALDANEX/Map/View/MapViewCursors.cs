/*
 * Supplies the map view's cursors as shared static fields, all created once by the type's static
 * initialization the first time any member is touched. The first group loads .cur files embedded
 * in the assembly through Cursor(Type, string), which resolves each name relative to the namespace
 * of MapViewCursors, so "Cursors.CATCH.cur" is looked up as TALDANEX.Map.View.Cursors.CATCH.cur.
 * The second group wraps byte arrays from Properties.Resources in MemoryStream fields and builds
 * one cursor from each stream. If any resource is missing or unreadable, initialization throws
 * TypeInitializationException and every field of the class becomes unusable, not only the failing
 * one. The public constructor does nothing, and instances carry no state.
 */
namespace TALDANEX.Map.View
{
    using System.Windows.Forms;
    using System.IO;

    /// <summary>
    /// MapView的?部??光?定?
    /// </summary>
    public class MapViewCursors
    {
        /// <summary>
        /// ?始化 MapViewCursors 的新实例。
        /// </summary>
        public MapViewCursors()
        {
        }

        /// <summary>
        /// 地图移?捕?鼠?的光?
        /// </summary>
        public static readonly Cursor Catch = new Cursor(typeof(MapViewCursors), "Cursors.CATCH.cur");

        /// <summary>
        /// 手形光?定? (空心手掌)
        /// </summary>
        public static readonly Cursor Hand = new Cursor(typeof(MapViewCursors), "Cursors.HAND.cur");

        /// <summary>
        /// 地图移?中心点的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_Center = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_CENTER.cur");

        /// <summary>
        /// 地图向下移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_Down = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_DOWN.cur");

        /// <summary>
        /// 地图水平移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_Horz = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_HORZ.cur");

        /// <summary>
        /// 地图向左移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_Left = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_LEFT.cur");

        /// <summary>
        /// 地图向左下方移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_LeftDown = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_LEFTDOWN.cur");

        /// <summary>
        /// 地图左上?移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_LeftUp = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_LEFTUP.cur");

        /// <summary>
        /// 地图向右移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_Right = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_RIGHT.cur");

        /// <summary>
        /// 地图向右下方移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_RightDown = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_RIGHTDOWN.cur");

        /// <summary>
        /// 地图向右上方移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_RightUp = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_RIGHTUP.cur");

        /// <summary>
        /// 地图向上移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_Up = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_UP.cur");

        /// <summary>
        /// 地图垂直移?的鼠?的光?
        /// </summary>
        public static readonly Cursor Move_Vert = new Cursor(typeof(MapViewCursors), "Cursors.MOVE_VERT.cur");

        /// <summary>
        /// 地图逆?方向?的鼠?的光?
        /// </summary>
        public static readonly Cursor RotateCCW = new Cursor(typeof(MapViewCursors), "Cursors.ROTATECCW.cur");

        /// <summary>
        /// 地图??方向?的鼠?的光?
        /// </summary>
        public static readonly Cursor RotateECW = new Cursor(typeof(MapViewCursors), "Cursors.ROTATEECW.cur");

        /// <summary>
        /// 地图放大的鼠?的光?
        /// </summary>
        public static readonly Cursor ZoomIn = new Cursor(typeof(MapViewCursors), "Cursors.ZOOMIN.cur");

        /// <summary>
        /// 地图?小的鼠?的光?
        /// </summary>
        public static readonly Cursor ZoomOut = new Cursor(typeof(MapViewCursors), "Cursors.ZOOMOUT.cur");

        /// <summary>
        /// 标记光标
        /// </summary>
        public static readonly Cursor Mark = new Cursor(typeof(MapViewCursors), "Cursors.Mark.cur");

        /// <summary>
        /// 十字光标
        /// </summary>
        public static readonly Cursor Cross = new Cursor(typeof(MapViewCursors), "Cursors.Cross.cur");

        /// <summary>
        /// 选择要素?形光?。
        /// </summary>
        private static readonly MemoryStream tmpSelect = new MemoryStream(Map.View.Properties.Resources.Sel);
        /// <summary>
        /// Static field initializers run in textual order, so tmpSelect is filled before this line
        /// reads it; moving this cursor above its stream would hand the Cursor constructor a null
        /// stream.
        /// </summary>
        public static readonly Cursor SelectCur = new Cursor(tmpSelect);

        /// <summary>
        /// 地图上有选中要素的情况下 选择要素移?的光?
        /// </summary>
        private static readonly MemoryStream tmpMSelect = new MemoryStream(Map.View.Properties.Resources.MSelect);
        /// <summary>
        /// Same pairing as SelectCur: the private stream tmpMSelect must stay declared above the
        /// cursor that reads it.
        /// </summary>
        public static readonly Cursor MSelectCur = new Cursor(tmpMSelect);

        /// <summary>
        /// The streams are held in static fields for as long as the class is loaded and are not
        /// disposed anywhere in this class.
        /// </summary>
        private static readonly MemoryStream tmpMSelect_1 = new MemoryStream(Map.View.Properties.Resources.MSelect_1_);
        public static readonly Cursor MSelectCur_1 = new Cursor(tmpMSelect_1);

        private static readonly MemoryStream tmpMSelect_5 = new MemoryStream(Map.View.Properties.Resources.MSelect_5_);
        /// <summary>
        /// MSelectCur_5 pairs with tmpMSelect_5 the same way; the numbered suffixes follow the
        /// resource property names, and nothing here relates the _1 and _5 variants to each other.
        /// </summary>
        public static readonly Cursor MSelectCur_5 = new Cursor(tmpMSelect_5);

        /// <summary>
        /// ?形?定?。
        /// </summary>
        public static readonly MemoryStream Slec_1_ = new MemoryStream(Map.View.Properties.Resources.Sel_1_);
        /// <summary>
        /// Unlike the private streams above, Slec_1_ and the stream fields after it are public, so
        /// other code can reach the same MemoryStream objects these cursors were built from.
        /// </summary>
        public static readonly Cursor Slec_1 = new Cursor(Slec_1_);

        /// <summary>
        /// 图?坐?。
        /// </summary>
        public static readonly MemoryStream Slec_3_ = new MemoryStream(Map.View.Properties.Resources.Sel_3_);
        public static readonly Cursor Slec_3 = new Cursor(Slec_3_);

        /// <summary>
        /// ?根??形?定。
        /// </summary>
        public static readonly MemoryStream Slec_5_ = new MemoryStream(Map.View.Properties.Resources.Sel_5_);
        public static readonly Cursor Slec_5 = new Cursor(Slec_5_);

        /// <summary>
        /// 端点捕?端点
        /// </summary>
        public static readonly MemoryStream end = new MemoryStream(Map.View.Properties.Resources.end);
        /// <summary>
        /// The snapping cursors from here on follow the same stream-then-cursor order; each stream
        /// field must remain above its cursor for initialization to see it.
        /// </summary>
        public static readonly Cursor EndP = new Cursor(end);

        /// <summary>
        /// 端点捕?節点
        /// </summary>
        public static readonly MemoryStream peak = new MemoryStream(Map.View.Properties.Resources.peak);
        public static readonly Cursor Peak = new Cursor(peak);

        /// <summary>
        /// 端点捕?原点
        /// </summary>
        public static readonly MemoryStream origin = new MemoryStream(Map.View.Properties.Resources.origin);
        public static readonly Cursor Origin = new Cursor(origin);

        /// <summary>
        /// 端点捕?交点
        /// </summary>
        public static readonly MemoryStream intersection = new MemoryStream(Map.View.Properties.Resources.intersection);
        public static readonly Cursor Intersection = new Cursor(intersection);

        /// <summary>
        /// 端点捕?最近点
        /// </summary>
        public static readonly MemoryStream nearest = new MemoryStream(Map.View.Properties.Resources.Nearest);
        /// <summary>
        /// The cursor field is spelled Nearnest, unlike its stream field nearest and the resource
        /// Nearest; references must use that exact spelling.
        /// </summary>
        public static readonly Cursor Nearnest = new Cursor(nearest);
    }
}
