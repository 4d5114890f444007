using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;

namespace TALDANEX.Map.Rendering 
{
  /// <summary>
  /// 图元打印
  /// </summary>
  public interface IPrint
  {
    ///<summary>
    /// 图元打印方法
    /// </summary>
    ///<param name="style"> 图元打印样式</param>
    void Print(PrintArgs printArgs,Style style);
  }

}
