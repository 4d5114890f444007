/*
 * Marks the assembly with a plugin-load attribute. Its GetPlugins builds a new array on each call,
 * holding the map tool, toolbar style and progress control plugins in that order.
 */
using TALDANEX.Frame;

[assembly: TALDANEX.Plugin.Standard.StandardPluginAssemblyLoaded]

namespace TALDANEX.Plugin.Standard
{
    /// <summary>
    /// 宿主查找本程序集插件的入口:制图工具、工具栏标题样式和进度条。
    /// </summary>
    class StandardPluginAssemblyLoaded : AssemblyPluginLoadAttribute
    {
        public override IPlugin[] GetPlugins()
        {
            IPlugin[] pPlugin = new IPlugin[3];

            pPlugin[0] = new MapToolPlugin();
            pPlugin[1] = new ToolBarStyle();
            pPlugin[2] = new ProgressCtrlPlugin();

            return pPlugin;
        }
    }
}
