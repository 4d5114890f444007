// 旧的几何命名空间名，004、005 的文件仍引用它们（不用其中的类型）
namespace TALDANEX.Entities.GeometryEntities
{
}

namespace TALDANEX.Geometries
{
}
