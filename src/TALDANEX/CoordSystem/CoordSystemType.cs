using TALDANEX.Entities.Geometries;

namespace TALDANEX.CoordSystem
{
    /// <summary>
    /// 坐标系类型
    /// </summary>
    public enum CoordSystemType
    {
        /// <summary>
        /// 地理坐标系
        /// </summary>
        Geographic,
        /// <summary>
        /// 投影坐标系
        /// </summary>
        Projection,
        /// <summary>
        /// 屏幕坐标系
        /// </summary>
        Screen,
        /// <summary>
        /// 复合坐标系
        /// </summary>
        Compound
    }
}
