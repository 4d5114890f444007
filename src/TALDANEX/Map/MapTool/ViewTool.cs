using System;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 视图工具的基类:选择、缩放、平移和旋转
    /// </summary>
    public class ViewTool : MapTool
    {
    }
}
