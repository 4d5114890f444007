/*
 * Defines the record a projection keeps for each of its parameters and the enums that fill its
 * fields. IProjectionParameters exposes each field of those records as a separate ParamsDatas
 * view, and ParamItemType tells such a view which field it reads.
 */
namespace TALDANEX.CoordSystem
{
    /// <summary>
    /// One parameter: the item it stands for, its kind, whether it may be written, its boxed
    /// current value and its display texts. As a struct, it changes in place only when written
    /// through the array element, not through a copy.
    /// </summary>
    [System.Serializable]
    public struct ParamData
    {
        public ProjectionParameterItem ParamItem;
        public ProjectionParameterType ParamType;
        public ProjectionParameterAccess ParamAccess;
        public object Value;
        public string Name;
        public string Descriptions;
    }
    /// <summary>
    /// 该枚举用于指定<see cref="IProjectionParameters.Access"/>的访问等级
    /// </summary>
    public enum ProjectionParameterAccess
    {
        /// <summary>
        /// 只读权限
        /// </summary>
        Read,
        /// <summary>
        /// 读写权限
        /// </summary>
        Write
    }
    /// <summary>
    /// 该枚举用于指定<see cref="IProjectionParameters.Types"/>的参数项
    /// </summary>
    public enum ProjectionParameterType
    {
        Angle,
        Distance,
        Zone,
        Hemisphere,
        Scale,
        ZoneAngle
    }
    public enum ProjectionParameterItem
    {
        /// <summary>
        /// Numbering starts at 1, so the zero value default(ProjectionParameterItem) matches no
        /// record and a lookup by it throws.
        /// </summary>
        CenterLongitute = 1,
        CenterLatitute = 2,
        NorthDistance = 3,
        EastDistance = 4,
        StandardLatitute = 5,
        FirstStandardLatitute = 6,
        SecondStandardLatitute = 7,
        Zone = 8,
        Scale = 9,
        Hemisphere = 10,
        ZoneAngle = 11
    }
    /// <summary>
    /// 此接口用于投影参数设置
    /// </summary>
    public interface IProjectionParameters
    {
        /// <summary>
        /// 参数项类型
        /// </summary>
        ParamsDatas<ProjectionParameterType> Types { get; }
        /// <summary>
        /// 当前投影参数的当前数据
        /// </summary>
        ParamsDatas<object> Values { get; set; }
        /// <summary>
        /// 投影参数的名称
        /// </summary>
        ParamsDatas<string> Names { get; }
        /// <summary>
        /// 投影参数的提示
        /// </summary>
        ParamsDatas<string> Descriptions { get; }
        /// <summary>
        /// 投影参数的访问权限
        /// </summary>
        ParamsDatas<ProjectionParameterAccess> Access { get; }

        /// <summary>
        /// Number of parameter records; int indexes into the ParamsDatas views run from 0 to Count
        /// - 1.
        /// </summary>
        int Count { get; }
    }
    internal enum ParamItemType
    {
        ParamType,
        ParamValue,
        ParamName,
        Descriptions,
        ParamAccess
    }
}
