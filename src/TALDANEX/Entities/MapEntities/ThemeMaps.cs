using System;

namespace TALDANEX.Entities.MapEntities
{
    /// <summary>
    /// 专题图集合（应用功能服务随地图返回）
    /// </summary>
    [Serializable]
    public class ThemeMaps
    {
    }
}
