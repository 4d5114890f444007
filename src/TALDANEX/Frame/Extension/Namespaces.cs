// 其他文件 using 了这些命名空间,但不使用其中的类型
namespace TALDANEX.Frame.Extension
{
}
