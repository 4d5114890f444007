/*
 * Defines how map tools pass drawn elements to storage. The add, remove and edit calls each take a
 * small argument object and report their outcome as a bool. IStyleProvider supplies drawing styles
 * from a style XML string.
 */
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.Styles;

namespace TALDANEX.Types
{
    /// <summary>
    /// 地图工具产生的图元的保存控制
    /// </summary>
    public interface IElementCtrl
    {
        bool AddElement(object sender, MapToolAddElementArgs mapToolAddElementArgs);
        bool RemoveElement(object sender, MapToolRemoveArgs mapToolRemoveArgs);
        bool EditElement(object sender, EditType edittype, MapToolEditElementArgs mapToolEditElementArgs);
    }

    /// <summary>
    /// 编辑方式
    /// </summary>
    /// <summary>
    /// 绘制工具的样式来源:按样式 XML 给出各类样式
    /// </summary>
    public interface IStyleProvider
    {
        string StyleXml { get; set; }
        Style GetStyle(StyleType styleType);
    }

    public enum EditType
    {
    }

    /// <summary>
    /// 新增图元参数
    /// </summary>
    public class MapToolAddElementArgs
    {
        /// <summary>
        /// Typed as object, so storage code has to check the concrete element type.
        /// </summary>
        public object Element;
        public Style Style;
        public CustomProperties Attribute;
        public string Caption;
        /// <summary>
        /// New elements are marked for saving unless the caller clears this flag.
        /// </summary>
        public bool IsSave = true;
    }

    /// <summary>
    /// 删除图元参数
    /// </summary>
    public class MapToolRemoveArgs
    {
        public object Element;
    }

    /// <summary>
    /// 编辑图元参数: 原图元与新图元
    /// </summary>
    public class MapToolEditElementArgs
    {
        public object Source;
        public object Target;
    }
}
