namespace TALDANEX.Frame
{
    /// <summary>
    /// 程序集加载所用的注册表键名
    /// </summary>
    internal class Resource
    {
        /// <summary>
        /// HKLM 下的根键,每个版本是它的一个子键,子键的值是程序集所在的文件夹
        /// </summary>
        internal static string AssemblyRootKey = "SOFTWARE\\TALDANEX\\Assemblies";

        /// <summary>
        /// 根键下记录默认版本名的值
        /// </summary>
        internal static string DefaultVersionKey = "DefaultVersion";
    }
}
