namespace TALDANEX.Frame.Commands
{
    /// <summary>
    /// 命令:记录一个状态,Execute 恢复该状态
    /// </summary>
    public interface ICommand
    {
        void Execute();
    }
}
