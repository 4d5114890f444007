// 旧的几何命名空间名，004 的文件仍引用它（不用其中的类型）
namespace TALDANEX.Entities.GeometryEntities
{
}
