namespace TALDANEX.CoordSystem
{
    /// <summary>
    /// 投影类型
    /// </summary>
    public enum ProjectionType
    {
        /// <summary>
        /// 高斯-克吕格投影
        /// </summary>
        Gauss_Kruger,
        /// <summary>
        /// 墨卡托投影
        /// </summary>
        Mercator,
        /// <summary>
        /// 兰伯特投影
        /// </summary>
        Lambert_Conformal_Conic,
        /// <summary>
        /// New kinds go at the end so that stored integer values keep their meaning.
        /// </summary>
        UTM,
        TransverseMercator
    }
}
