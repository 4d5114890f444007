namespace TALDANEX.Types
{
    /// <summary>
    /// 长时间任务的进度
    /// </summary>
    public interface IProgress
    {
        /// <summary>
        /// 完成比例，大于等于1表示已完成
        /// </summary>
        double Percent { get; set; }
        string Name { get; }
    }
}
