namespace TALDANEX.Types
{
    /// <summary>
    /// 标记接口: 可被宿主控制的控件
    /// </summary>
    public interface IControlCtrl
    {
    }
}
