/*
 * Checks that AssemblyLoader loads plugin assemblies and runs their AssemblyLoadedAttribute.
 * MakePluginFolder compiles a plugin with a single attribute into a new temp folder. RunInDomain
 * runs a static loader action in a fresh AppDomain, passes the folder in through domain data, and
 * reads back the counter "loaded" and the string "names" as "loaded|names". The registry test
 * first writes a default version under HKEY_LOCAL_MACHINE whose values name the folders to load.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.Win32;
using TALDANEX.Frame;
using Xunit;

namespace TALDANEX.Tests
{
    public class AssemblyLoaderTests
    {
        // 插件程序集:加载时记下被调用的次数
        const string PluginSource = @"
[assembly: LoaderTestPlugin.Loaded]
namespace LoaderTestPlugin
{
    public class Loaded : TALDANEX.Frame.AssemblyLoadedAttribute
    {
        public override void AssemblyLoaded()
        {
            object n = System.AppDomain.CurrentDomain.GetData(""loaded"");
            System.AppDomain.CurrentDomain.SetData(""loaded"", n == null ? 1 : (int)n + 1);
        }
    }
}";

        static string MakePluginFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "taldanex-loader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Referencing the loader's own assembly lets the plugin's attribute derive from
            // AssemblyLoadedAttribute. A compile error fails the test here, before any loading.
            CompilerParameters p = new CompilerParameters(new string[] { typeof(AssemblyLoader).Assembly.Location });
            p.OutputAssembly = Path.Combine(folder, "LoaderTestPlugin.dll");
            CompilerResults r = new CSharpCodeProvider().CompileAssemblyFromSource(p, PluginSource);
            Assert.False(r.Errors.HasErrors);
            return folder;
        }

        // 加载器挂上的 AppDomain 事件只留在这个域里
        static object RunInDomain(string folder, CrossAppDomainDelegate action)
        {
            AppDomain domain = AppDomain.CreateDomain("loader", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("folder", folder);
                domain.DoCallBack(action);
                // Data that was never set reads as null and joins as empty text, so a loader that
                // never called the attribute would give "|LoaderTestPlugin".
                return domain.GetData("loaded") + "|" + domain.GetData("names");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        static void LoadFolder()
        {
            AssemblyLoader loader = new AssemblyLoader();
            loader.LoadByPath((string)AppDomain.CurrentDomain.GetData("folder"));
            // Only the name of the first loaded assembly is kept. If nothing was loaded, indexing
            // [0] throws inside the domain and the test fails.
            AppDomain.CurrentDomain.SetData("names", Array.ConvertAll(loader.GetAssemblies(), a => a.GetName().Name)[0]);
        }

        static void LoadDefaultVersion()
        {
            AssemblyLoader loader = new AssemblyLoader();
            loader.Load();
            AppDomain.CurrentDomain.SetData("names", loader.GetAssemblies().Length.ToString());
        }

        [Fact]
        public void LoadByPathCallsTheAssemblysLoadedAttribute()
        {
            Assert.Equal("1|LoaderTestPlugin", RunInDomain(MakePluginFolder(), LoadFolder));
        }

        [Fact]
        public void LoadTakesTheDefaultVersionsFoldersFromTheRegistry()
        {
            string folder = MakePluginFolder();
            using (RegistryKey root = Registry.LocalMachine.CreateSubKey("SOFTWARE\\TALDANEX\\Assemblies"))
            {
                root.SetValue("DefaultVersion", "test");
                using (RegistryKey version = root.CreateSubKey("test"))
                {
                    version.SetValue("plugins", folder);
                    // The expected "1|1" means this empty folder value adds no assembly and no
                    // extra attribute call.
                    version.SetValue("empty", "");
                }
            }
            Assert.Equal("1|1", RunInDomain(folder, LoadDefaultVersion));
        }
    }
}
