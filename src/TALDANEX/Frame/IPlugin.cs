namespace TALDANEX.Frame
{
    /// <summary>
    /// 插件接口,由 AssemblyPluginLoadAttribute 交给应用程序加载
    /// </summary>
    public interface IPlugin
    {
        /// <summary>插件名称</summary>
        string Name { get; }

        /// <summary>是否已加载</summary>
        bool IsLoaded { get; }

        /// <summary>加载插件</summary>
        void Load(Application TALDANEXApplication);

        /// <summary>卸载插件</summary>
        void UnLoad();
    }
}
