using System.Collections.Generic;

namespace TALDANEX.Map.Layers
{
    /// <summary>
    /// 打开的矢量地图:地图实体和它的图层
    /// </summary>
    public class GMap : GLayer
    {
        private TALDANEX.Entities.MapEntities.Map m_Map;
        private List<GLayer> m_LayerList = new List<GLayer>();

        public TALDANEX.Entities.MapEntities.Map Map
        {
            get { return m_Map; }
            set { m_Map = value; }
        }

        public List<GLayer> LayerList
        {
            get { return m_LayerList; }
        }
    }

    /// <summary>
    /// 矢量图层:数据源下的各个图层
    /// </summary>
    public class VectorLayer : FeatureLayer
    {
        private List<VectorLayer> m_VectorLayerList = new List<VectorLayer>();

        public List<VectorLayer> VectorLayerList
        {
            get { return m_VectorLayerList; }
        }
    }

    /// <summary>
    /// 影像图层的模型范围和它所在的全球范围
    /// </summary>
    public class RasterModelInfo
    {
        public double Xlow, Ylow, Xhigh, Yhigh;
        public string GrangeID;
    }

    /// <summary>
    /// 影像(DOM)图层
    /// </summary>
    public class RasterLayer : GLayer
    {
        public RasterModelInfo m_RasterModelInfo = new RasterModelInfo();
    }
}
