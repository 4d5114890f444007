using System;

namespace TALDANEX.Entities.GPSAutos
{
    /// <summary>
    /// GPS车辆应用功能图层定义（由GPS车辆服务返回）
    /// </summary>
    [Serializable]
    public class GPSAutoAppFunLayerDefine
    {
    }

    /// <summary>
    /// GPS车辆报警（由GPS车辆服务返回）
    /// </summary>
    [Serializable]
    public class GPSAutoAlert
    {
    }
}

namespace TALDANEX.Entities.FeatureClass
{
    /// <summary>
    /// 特征类集合（由特征类服务返回）
    /// </summary>
    [Serializable]
    public class FeatureClasses
    {
    }
}
