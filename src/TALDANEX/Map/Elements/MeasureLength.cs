/*
 * Holds the result of a length measurement as parallel arrays of geometries and styles, and draws
 * them on the 2D map. Render pairs each geometry with the style at the same index, wraps the pair
 * in a throwaway GeometryElement that carries this element's render style, and renders it.
 * Initialize only marks the element ready, and Update does nothing.
 */
using System;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Rendering;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.Elements
{
    /// <summary>
    /// 长度量算图元:量算的折线和各段的长度注记,按各自的样式绘制
    /// </summary>
    [Serializable]
    public class MeasureLength : GeoElement, IRenderable2D
    {
        private string m_Coord;
        private Geometry[] m_Geometry = new Geometry[0];
        private Style[] m_Style = new Style[0];
        /// <summary>
        /// The parent reference is left out of serialization, so it is null after deserializing
        /// until it is set again.
        /// </summary>
        [NonSerialized]
        private object m_Parent;
        private RenderStyle m_RenderStyle = RenderStyle.General;
        private bool m_IsInitialized;

        /// <summary>
        /// 量算时视图的坐标系(XML)
        /// </summary>
        public string M_Coord
        {
            get { return m_Coord; }
            set { m_Coord = value; }
        }

        /// <summary>
        /// 第0个为折线,其后为各段的注记
        /// </summary>
        public Geometry[] M_Geometry
        {
            get { return m_Geometry; }
            set { m_Geometry = value; }
        }

        /// <summary>
        /// Indexed in parallel with M_Geometry: style i draws geometry i.
        /// </summary>
        public Style[] M_Stle
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public object Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        public RenderStyle RenderStyle
        {
            get { return m_RenderStyle; }
            set { m_RenderStyle = value; }
        }

        public bool IsInitialized
        {
            get { return m_IsInitialized; }
            set { m_IsInitialized = value; }
        }

        public void Initialize(DrawArgs2D drawArgs)
        {
            m_IsInitialized = true;
        }

        public void Update(DrawArgs2D drawArgs)
        {
        }

        public void Render(DrawArgs2D drawArgs)
        {
            for (int i = 0; i < m_Geometry.Length; i++)
            {
                if (m_Geometry[i] == null)
                    continue;
                GeometryElement element = new GeometryElement();
                element.Geometry = m_Geometry[i];
                // A shorter style array is tolerated: with three geometries and two styles, the
                // third geometry is rendered with a null style. Null geometries are skipped before
                // this point.
                element.Style = i < m_Style.Length ? m_Style[i] : null;
                element.RenderStyle = m_RenderStyle;
                element.Render(drawArgs);
            }
        }
    }
}
