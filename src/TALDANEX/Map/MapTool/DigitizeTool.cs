/*
 * Adds two switches, both on by default, to the map tool base for derived drawing tools to read;
 * this class only stores them and acts on neither.
 */
using System;
using TALDANEX.Types;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 绘制工具的基类:标绘、量测、数字化和编辑工具
    /// </summary>
    public class DigitizeTool : MapTool
    {
        private bool m_IsFillColor = true;
        private bool m_IsSave = true;

        /// <summary>
        /// 是否填充预览;否则绘制结束时引发 OnAfterDrawEvent
        /// </summary>
        public bool IsFillColor
        {
            get { return m_IsFillColor; }
            set { m_IsFillColor = value; }
        }

        /// <summary>
        /// 是否把所画的图形交给 ElementCtrl 保存
        /// </summary>
        public bool IsSave
        {
            get { return m_IsSave; }
            set { m_IsSave = value; }
        }
    }
}
