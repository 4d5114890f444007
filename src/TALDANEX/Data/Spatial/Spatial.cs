using System;

namespace TALDANEX.Data.Spatial
{
    /// <summary>
    /// 空间过滤关系（只在远程调用中传递）
    /// </summary>
    public enum SpatialOperatorEnum
    {
    }

    /// <summary>
    /// 空间计算类型（只在远程调用中传递）
    /// </summary>
    public enum SpatialOperatorEnum2
    {
    }

    /// <summary>
    /// 缓冲选项（只在远程调用中传递）
    /// </summary>
    public enum BufferOptionEnum
    {
    }

    /// <summary>
    /// 缓冲类型（只在远程调用中传递）
    /// </summary>
    public enum BufferTypeEnum
    {
    }

    /// <summary>
    /// 几何函数（只在远程调用中传递）
    /// </summary>
    public enum GeometricFunction
    {
    }

    /// <summary>
    /// 层项格网（由空间数据库装载服务返回）
    /// </summary>
    [Serializable]
    public class Grid
    {
    }
}
