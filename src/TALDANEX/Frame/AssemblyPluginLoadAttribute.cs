/*
 * Once its assembly has loaded, the attribute passes the plugins its subclass returns to
 * Application.AddPlugins, which loads them into every registered application.
 */
using System;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 插件程序集的加载属性:程序集加载完成后,把它的插件交给应用程序
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public abstract class AssemblyPluginLoadAttribute : AssemblyLoadedAttribute
    {
        /// <summary>
        /// 程序集中的插件
        /// </summary>
        public abstract IPlugin[] GetPlugins();

        public override void AssemblyLoaded()
        {
            Application.AddPlugins(GetPlugins());
        }
    }
}
