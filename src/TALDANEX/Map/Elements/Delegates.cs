using System.Drawing;

namespace TALDANEX.Map.Elements
{
    /// <summary>
    /// 选择集被点击确认
    /// </summary>
    public delegate void SelectedEventHandler();

    /// <summary>
    /// 对象加入高亮集
    /// </summary>
    public delegate void AddHighlightObjects(object obj);

    /// <summary>
    /// 文字绘制后交回它在窗口中的外框
    /// </summary>
    public delegate void GetTextSelectRange(RectangleF range);
}
