/*
 * Holds the profile setting names for the digital city view as static strings. The root path and
 * the root key are both DigitalCity_ZoomInMap. For each of the prefixes D, K, B and W there is a
 * high entry and a low entry. Each entry's key is a fixed name, and its path is the root path, a
 * backslash and that same name, so D_TemHightPath is DigitalCity_ZoomInMap\D_TemHight. The fields
 * are plain static, not const or readonly, and each path is built once when the type is
 * initialized. Assigning setDigitalCityViewSettingPath later therefore changes none of the derived
 * paths, while assigning any field changes it for all code in the process.
 */
namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 数字城市视图设置
    /// </summary>
    public class setDigitalCityView
    {
        #region 构造

        /// <summary>
        /// The constructor does nothing; every member is static, so the values are reached through
        /// the type name and no instance is needed.
        /// </summary>
        public setDigitalCityView()
        {
        }

        #endregion

        #region 定义变量

        /// <summary>
        /// 数字城市视图设置的Profile配置文件路径
        /// </summary>
        public static string setDigitalCityViewSettingPath = "DigitalCity_ZoomInMap";

        /// <summary>
        /// 数字城市视图设置的Profile配置文件的键
        /// </summary>
        public static string setDigitalCityViewSettingKey = "DigitalCity_ZoomInMap";

        /// <summary>
        /// 数字地质模型的临界高度的Profile配置文件的路径
        /// </summary>
        public static string D_TemHightPath =
            setDigitalCityViewSettingPath + @"\" + "D_TemHight";

        /// <summary>
        /// 数字地质模型的临界高度的Profile配置文件的启用键
        /// </summary>
        public static string D_TemHightKey = "D_TemHight";

        /// <summary>
        /// 数字地质模型的临界高度的Profile配置文件的路径
        /// </summary>
        public static string D_TemLowPath =
            setDigitalCityViewSettingPath + @"\" + "D_TemLow";

        /// <summary>
        /// 数字地质模型的临界高度的Profile配置文件的启用键
        /// </summary>
        public static string D_TemLowKey = "D_TemLow";

        /// <summary>
        /// 科技的临界高度的Profile配置文件的路径
        /// </summary>
        public static string K_TemHightPath =
            setDigitalCityViewSettingPath + @"\" + "K_TemHight";

        /// <summary>
        /// 科技的临界高度的Profile配置文件的启用键
        /// </summary>
        public static string K_TemHightKey = "K_TemHight";

        /// <summary>
        /// 科技的临界高度的Profile配置文件的路径
        /// </summary>
        public static string K_TemLowPath =
            setDigitalCityViewSettingPath + @"\" + "K_TemLow";

        /// <summary>
        /// 科技的临界高度的Profile配置文件的启用键
        /// </summary>
        public static string K_TemLowKey = "K_TemLow";

        /// <summary>
        /// 三维视图的临界高度的Profile配置文件的路径
        /// </summary>
        public static string B_TemHightPath =
            setDigitalCityViewSettingPath + @"\" + "B_TemHight";

        /// <summary>
        /// 三维视图的临界高度的Profile配置文件的启用键
        /// </summary>
        public static string B_TemHightKey = "B_TemHight";

        /// <summary>
        /// 三维视图的临界高度的Profile配置文件的路径
        /// </summary>
        public static string B_TemLowPath =
            setDigitalCityViewSettingPath + @"\" + "B_TemLow";

        /// <summary>
        /// 三维视图的临界高度的Profile配置文件的启用键
        /// </summary>
        public static string B_TemLowKey = "B_TemLow";

        /// <summary>
        /// 实景影像的临界高度的Profile配置文件的路径
        /// </summary>
        public static string W_TemHightPath =
            setDigitalCityViewSettingPath + @"\" + "W_TemHight";

        /// <summary>
        /// 实景影像的临界高度的Profile配置文件的启用键
        /// </summary>
        public static string W_TemHightKey = "W_TemHight";

        /// <summary>
        /// 实景影像的临界高度的Profile配置文件的路径
        /// </summary>
        public static string W_TemLowPath =
            setDigitalCityViewSettingPath + @"\" + "W_TemLow";

        /// <summary>
        /// 实景影像的临界高度的Profile配置文件的启用键
        /// </summary>
        public static string W_TemLowKey = "W_TemLow";

        #endregion
    }
}
