namespace TALDANEX.Map.Legend
{
    /// <summary>
    /// 符号库的表达:按显示比例绘制符号
    /// </summary>
    public interface IExpress
    {
        /// <summary>
        /// 当前的显示比例,每帧由地图视图设置
        /// </summary>
        double DataScale { get; set; }

        /// <summary>
        /// 点符号库
        /// </summary>
        SymbolLibrary Symbollibrary { get; }
    }
}
