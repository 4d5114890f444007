/*
 * Names four drawing modes.
 */
namespace TALDANEX.Types
{
    /// <summary>
    /// 绘制方式
    /// </summary>
    public enum RenderStyle
    {
        Normal,
        PlaneMap,
        ImageLayer,
        InMemory
    }
}
