/*
 * These enumerations are used by the geometry classes, and their members take implicit values from
 * 0 in declaration order. GeometryType and TextJustType values are written to streams as those
 * integers, so inserting or reordering members changes what existing bytes decode to.
 */
namespace TALDANEX.Entities.Geometries
{
    /// <summary>
    /// 图形种类，也是图形字节流中的类型码
    /// </summary>
    public enum GeometryType
    {
        /// <summary>
        /// GeoPoint is code 0, and each later member is one higher, up to GeoMultiBSpline at 26.
        /// </summary>
        GeoPoint,
        GeoPolyline,
        GeoPolygon,
        GeoRectangle,
        GeoCircle,
        GeoEllipse,
        GeoArc,
        GeoEllipticArc,
        GeoText,
        GeoComplexText,
        GeoBSpline,
        GeoBSplineShape,
        GeoSpline,
        GeoSplineShape,
        GeoCollection,
        GeoMultiPoint,
        GeoMultiPolyline,
        GeoMultiPolygon,
        GeoMultiStyle,
        GeoStyle,
        GeoComplexLine,
        GeoComplexArea,
        GeoBoundary,
        GeoRegion,
        /// <summary>
        /// These three codes have no case in GeometryFactory.Create, so reading them throws.
        /// </summary>
        GeoMultiRectangle,
        GeoMultiSpline,
        GeoMultiBSpline
    }

    /// <summary>
    /// 文本对齐方式
    /// </summary>
    public enum TextJustType
    {
        /// <summary>
        /// Disable is 0 and is therefore the default justification of a new TextGeometry.
        /// </summary>
        Disable,
        Center,
        Upper,
        UpperLeft,
        UpperRight,
        Lower,
        LowerLeft,
        LowerRight,
        Left,
        Right,
        Centre,
        CentreBottom,
        CentreLeft,
        CentreRight,
        CentreTop,
        LeftBottom,
        LeftTop,
        RightBottom,
        RightTop,
        BaseLeft,
        BaseMiddle,
        BaseRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        TopLeft,
        TopMiddle,
        TopRight
    }

    /// <summary>
    /// 坐标系统控制点位置
    /// </summary>
    public enum CSPointConstants
    {
        NORTHEAST,
        NORTHWEST,
        SOUTHEAST,
        SOUTHWEST,
        TOP,
        BOTTOM,
        LEFT,
        RIGHT,
        CENTER,
        CENTER_LEFT,
        LOWER_LEFT,
        UPPER_LEFT,
        UPPER_RIGHT
    }
}
