/*
 * Assembly-level attribute through which the host obtains this assembly's plugins: a new
 * ToolTipPlugin on each GetPlugins call.
 */
using System.Windows.Forms;

using TALDANEX.Frame;
using TALDANEX.Types;

[assembly: TALDANEX.Plugin.FeatureToolTip.ToolTipPluginAssemblyLoaded]

namespace TALDANEX.Plugin.FeatureToolTip
{
    class ToolTipPluginAssemblyLoaded : AssemblyPluginLoadAttribute
    {
        public override IPlugin[] GetPlugins()
        {
            IPlugin[] pPlugin = new IPlugin[1];

            pPlugin[0] = new ToolTipPlugin();

            return pPlugin;
        }
    }
}
