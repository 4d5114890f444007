/*
 * Declares the serializable GeoElement base on BaseExtension, and GraphText, a Graph that carries
 * a text label and the text's region in the window.
 */
using TALDANEX.Frame;
using TALDANEX.Types;

namespace TALDANEX.Map.Elements
{
    /// <summary>
    /// 地图图元的基类
    /// </summary>
    [System.Serializable]
    public class GeoElement : BaseExtension
    {
    }

    /// <summary>
    /// 文字图形
    /// </summary>
    public class GraphText : Graph
    {
        /// <summary>
        /// Starts as a new Range, so TextRegion can be read before any region is assigned.
        /// </summary>
        private Range m_TextRegion = new Range();
        private string m_TextLabel;

        /// <summary>
        /// 文字在窗口中的范围
        /// </summary>
        public Range TextRegion
        {
            get { return m_TextRegion; }
            set { m_TextRegion = value; }
        }

        public string TextLabel
        {
            get { return m_TextLabel; }
            set { m_TextLabel = value; }
        }
    }
}
