using System.Reflection;

[assembly: AssemblyTitle("TALDANEX.Map.MapTool")]
[assembly: TALDANEX.Plugin.MapEdit.MapEditAttrLoader]
