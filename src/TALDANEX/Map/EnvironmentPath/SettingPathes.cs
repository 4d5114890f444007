/*
 * Names the settings the map uses as Section\Name key strings, grouped into general, snapping and
 * graphics display sections. The fields are public static strings rather than constants, so every
 * reader sees whatever value is currently assigned.
 */
namespace TALDANEX.Map.EnvironmentPath
{
    /// <summary>
    /// 常规设置的路径
    /// </summary>
    public static class GeneralSettingPathes
    {
        /// <summary>
        /// 选择容差(像素):1、3、5
        /// </summary>
        public static string LocateTolerancePath = @"General\LocateTolerance";
        /// <summary>
        /// 量算结果的小数位数
        /// </summary>
        public static string DataJingduPath = @"General\DataJingdu";
        /// <summary>
        /// Like the keys above, these two keys sit in the General section.
        /// </summary>
        public static string IsUseListModelPath = @"General\IsUseListModel";
        public static string IsUseNumberModelPath = @"General\IsUseNumberModel";
    }

    /// <summary>
    /// 捕捉设置的路径
    /// </summary>
    public static class CatchSettingPathes
    {
        /// <summary>
        /// 提交前是否询问
        /// </summary>
        public static string AffirmReferPath = @"Catch\AffirmRefer";
        /// <summary>
        /// 捕捉端点、顶点、交点、原点
        /// </summary>
        public static string DingSelectPath = @"Catch\DingSelect";
        /// <summary>
        /// These keys sit in the Catch section beside DingSelect, and each has its own key.
        /// </summary>
        public static string ZhongSelectPath = @"Catch\ZhongSelect";
        public static string JiaoSelectPath = @"Catch\JiaoSelect";
        public static string YuanSelectPath = @"Catch\YuanSelect";
    }

    /// <summary>
    /// 图形显示设置的路径
    /// </summary>
    public static class GraphicsShowingSettingPathes
    {
        public static string StatusBarCoordSystemPath = @"GraphicsShowing\StatusBarCoordSystem";
    }
}
