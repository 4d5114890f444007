/*
 * Finds .dll and .exe files in directories listed in the registry, loads them and caches them by
 * simple name. It also answers AppDomain assembly resolution from that cache. Load reads a default
 * version name and passes it to LoadVersion, which collects that version's directory paths for
 * LoadByPaths. LoadByPaths loads the files, subscribes the domain events, then runs a callback
 * attribute on each cached assembly. Once subscribed, the AssemblyLoad handler keeps adding
 * whatever the domain loads to the same cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using System.Runtime.Remoting;

namespace TALDANEX.Frame
{
    [Guid("15816B41-59D1-4e96-BBA9-3FADE0B5A2EC")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class AssemblyLoader
    {
        /// <summary>
        /// Keyed by simple name. LoadAssembly keeps the first entry for a key, while the
        /// AssemblyLoad handler overwrites it.
        /// </summary>
        Dictionary<string, Assembly> m_assemblies = new Dictionary<string, Assembly>();

        private string GetAssemblyKey(string assemblyName)
        {
            return assemblyName.Split(',')[0];
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly ret = null;
            // A miss leaves ret null.
            m_assemblies.TryGetValue(GetAssemblyKey(args.Name), out ret);
            // An unknown name returns null, so other resolve handlers still get a chance.
            if (ret == null)
                return null;
            return ret;
        }

        private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            Assembly asm = args.LoadedAssembly;
            // The indexer replaces an existing entry, so the most recent load of a simple name
            // wins here.
            m_assemblies[GetAssemblyKey(asm.FullName)] = asm;
        }

        private void LoadAssembly(Assembly assembly)
        {
            if (m_assemblies.ContainsKey(GetAssemblyKey(assembly.FullName)))
                return;
            m_assemblies.Add(GetAssemblyKey(assembly.FullName), assembly);
        }

        private void Init()
        {
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        public void Load()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(Resource.AssemblyRootKey);
            string version = "";
            try
            {
                // The finally block closes the key even when reading the value throws.
                version = key.GetValue(Resource.DefaultVersionKey).ToString();
            }
            finally
            {
                key.Close();
            }
            LoadVersion(version);
        }

        public void LoadVersion(string Version)
        {
            // The cache is rebuilt from only this version's directories.
            if (m_assemblies.Count > 0)
                m_assemblies.Clear();

            RegistryKey keyVersion = Registry.LocalMachine.OpenSubKey(Resource.AssemblyRootKey + "\\" + Version);
            if (keyVersion == null)
                throw new Exception("指定的版本不存在: " + Version);

            List<string> paths = new List<string>();
            // Every value under the version key is read as a directory path. Value names are
            // ignored and empty values are skipped.
            foreach (string name in keyVersion.GetValueNames())
            {
                string value = keyVersion.GetValue(name).ToString();
                if (value != "") paths.Add(value);
            }

            LoadByPaths(paths);
        }

        private void LoadByPaths(List<string> Paths)
        {
            foreach (string path in Paths)
            {
                try
                {
                    // GetFiles does not recurse, and the extension test is case-sensitive, so
                    // ".DLL" files are passed over.
                    string[] files = Directory.GetFiles(path);
                    List<string> filenames = new List<string>();
                    for (int i = 0; i < files.Length; i++)
                    {
                        FileInfo fi = new FileInfo(files[i]);
                        if (fi.Extension == ".dll" || fi.Extension == ".exe")
                            filenames.Add(files[i]);
                    }

                    foreach (string filename in filenames)
                    {
                        // A file that fails to load is skipped silently, and the outer catch skips
                        // a whole directory that cannot be listed.
                        try
                        {
                            Assembly asm = Assembly.LoadFile(filename);
                            if (!m_assemblies.ContainsKey(GetAssemblyKey(asm.FullName)))
                            {
                                LoadAssembly(asm);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }

            }

            Init();

            List<Assembly> assemblies = new List<Assembly>();

            // Values are copied before the callbacks run, because a callback that loads an
            // assembly fires AssemblyLoad, which writes into m_assemblies during enumeration.
            foreach (Assembly asm in m_assemblies.Values)
            {
                assemblies.Add(asm);
            }

            foreach (Assembly asm in assemblies)
            {
                object[] attributes = asm.GetCustomAttributes(true);
                for (int i = 0; i < attributes.Length; i++)
                {
                    Attribute attr = (Attribute)attributes[i];

                    // IsSubclassOf excludes AssemblyLoadedAttribute itself, so only derived
                    // attributes run. The break limits each assembly to one callback, even if that
                    // callback throws.
                    if (attr.GetType().IsSubclassOf(typeof(AssemblyLoadedAttribute)))
                    {
                        try
                        {
                            (attr as AssemblyLoadedAttribute).AssemblyLoaded();
                        }
                        catch
                        {
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike LoadVersion, this adds to the existing cache without clearing it.
        /// </summary>
        public void LoadByPath(string Path)
        {
            List<string> paths = new List<string>();
            paths.Add(Path);
            LoadByPaths(paths);
        }

        public void LoadAssembly()
        {
            // Same as Load.
            Load();
        }

        public Assembly[] GetAssemblies()
        {
            // Returns a snapshot copy in dictionary enumeration order.
            Assembly[] ret = new Assembly[m_assemblies.Count];
            int i = 0;
            foreach (Assembly ass in m_assemblies.Values)
            {
                ret[i] = ass;
                i++;
            }

            return ret;

        }
    }

    /// <summary>
    /// 程序集加载完成后所应调用的属性
    /// </summary>
    public class AssemblyLoadedAttribute : Attribute
    {
        /// <summary>
        /// The base does nothing. Derived attributes override it to run code after LoadByPaths
        /// finishes loading.
        /// </summary>
        public virtual void AssemblyLoaded()
        {
        }
    }
}
