using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using TALDANEX.Controls.MapClient;
using TALDANEX.Frame;
using TALDANEX.Map.Elements;
using TALDANEX.Plugin.FeatureToolTip;
using Xunit;

namespace TALDANEX.Tests
{
    public class PluginTests
    {
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // 插件程序集被加载时 AssemblyLoader 调用它的加载属性
        static void LoadPlugins(Assembly assembly)
        {
            foreach (object attribute in assembly.GetCustomAttributes(true))
                if (attribute is AssemblyLoadedAttribute)
                    ((AssemblyLoadedAttribute)attribute).AssemblyLoaded();
        }

        [Fact]
        public void SelectedFeatureShowsItsToolTipFromTheServer()
        {
            Form form = new Form();
            MapClient client = new MapClient();
            client.Dock = DockStyle.Fill;
            form.Controls.Add(client);
            form.Show();
            client.Application.Connection = ServerTests.Agent().Connection;
            LoadPlugins(typeof(ToolTipPlugin).Assembly);

            GeometryElement road = new GeometryElement();
            road.MetaClassName = "ROAD";
            road.ObjectID = "R1";
            road.CustomProperties.PropertyData = "<CustomProperties><SystemID>1</SystemID></CustomProperties>";
            client.Application.Map.SelectedObjects.Add(road);
            client.Application.Map.SelectedObjects.OnMouseClick();
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(client.MapView, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });

            ToolTipEvents events = (ToolTipEvents)Field<List<object>>(client.Application.Map.ClientEvents, "m_Events").Find(e => e is ToolTipEvents);
            Assert.Equal("OBJECTID：R1\nNAME：中山路", Field<ToolTip>(events, "toolTip").GetToolTip(client.MapView));
            form.Close();
        }
    }
}
