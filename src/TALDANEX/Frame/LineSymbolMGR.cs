/*
 * Hands out one Express per system ID, creating it with scale 1 and a new symbol library on first
 * request and returning the same instance afterwards; SymbolLibrary looks up a point style's
 * symbol entry by name.
 */
using System.Collections;
using System.Collections.Generic;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Legend;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 各系统的符号表达:每个系统 ID 一个,带符号库
    /// </summary>
    public class LineSymbolMGR
    {
        private Dictionary<string, Express> m_Expresses = new Dictionary<string, Express>();

        public IExpress GetLineSymbol(string systemID)
        {
            // Dictionary keys cannot be null, so a null ID is stored under the empty key and
            // shares its Express with an empty ID.
            string key = systemID == null ? "" : systemID;
            Express express;
            if (!m_Expresses.TryGetValue(key, out express))
            {
                express = new Express();
                m_Expresses.Add(key, express);
            }
            return express;
        }
    }

    /// <summary>
    /// 符号表达:显示比例和符号库
    /// </summary>
    public class Express : IExpress
    {
        private double m_DataScale = 1;
        private SymbolLibrary m_Symbollibrary = new SymbolLibrary();

        public double DataScale
        {
            get { return m_DataScale; }
            set { m_DataScale = value; }
        }

        public SymbolLibrary Symbollibrary
        {
            get { return m_Symbollibrary; }
        }
    }
}

namespace TALDANEX.Map.Legend
{
    /// <summary>
    /// 点符号库:按符号名保存符号的图像和定位偏移(图像, x偏移, y偏移)
    /// </summary>
    public class SymbolLibrary
    {
        private Dictionary<string, ArrayList> m_Grids = new Dictionary<string, ArrayList>();

        /// <summary>
        /// 准备点样式所用符号的图像;符号库中没有该符号时不做事
        /// </summary>
        public void BuildGrid(PointStyle style)
        {
        }

        /// <summary>
        /// 点样式所用符号的图像和偏移,没有时为 null
        /// </summary>
        public object GetGrid(PointStyle style)
        {
            ArrayList grid = null;
            // A null symbol name returns null without a lookup, since TryGetValue would throw on a
            // null key; an unknown name also leaves grid null.
            if (style.pointStyleProperties.SymbolName != null)
                m_Grids.TryGetValue(style.pointStyleProperties.SymbolName, out grid);
            return grid;
        }
    }
}
