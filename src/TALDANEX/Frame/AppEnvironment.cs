/*
 * Keeps application settings as values keyed by path and moves them to and from a flat XML string;
 * AppEnvironment simply owns one Setting.
 */
using System.Collections.Generic;
using System.Xml;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 应用程序的环境
    /// </summary>
    public class AppEnvironment
    {
        private Setting m_Setting = new Setting();

        public Setting Setting
        {
            get { return m_Setting; }
        }
    }

    /// <summary>
    /// 按路径保存的设置值
    /// </summary>
    public class Setting
    {
        private Dictionary<string, SettingValue> m_Values = new Dictionary<string, SettingValue>();

        /// <summary>
        /// 取得路径上的设置值,没有时为 null
        /// </summary>
        public SettingValue this[string path]
        {
            get
            {
                SettingValue ret;
                // TryGetValue leaves ret null when the path is absent, which is what a caller sees
                // for an unknown path.
                m_Values.TryGetValue(path, out ret);
                return ret;
            }
        }

        /// <summary>
        /// 读入 SaveValues 写出的设置值
        /// </summary>
        public void LoadValues(string xml)
        {
            // Empty input leaves the current values untouched. Loading never clears, so paths
            // missing from the XML keep their old values.
            if (string.IsNullOrEmpty(xml))
                return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // Every Value element under the root counts, whether nested or not. A repeated Path
            // keeps the last one, and a missing Path attribute becomes the empty key.
            foreach (XmlElement item in doc.DocumentElement.GetElementsByTagName("Value"))
            {
                SettingValue value = new SettingValue();
                // Values come back as strings, whatever type was saved.
                value.Value = item.InnerText;
                m_Values[item.GetAttribute("Path")] = value;
            }
        }

        /// <summary>
        /// 把全部设置值写成 XML
        /// </summary>
        public string SaveValues()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Setting");
            doc.AppendChild(root);
            foreach (KeyValuePair<string, SettingValue> pair in m_Values)
            {
                XmlElement item = doc.CreateElement("Value");
                item.SetAttribute("Path", pair.Key);
                // A null value is written as empty text, so it reloads as the empty string rather
                // than null.
                item.InnerText = pair.Value.Value == null ? "" : pair.Value.Value.ToString();
                root.AppendChild(item);
            }
            return doc.OuterXml;
        }
    }

    /// <summary>
    /// 一个设置值
    /// </summary>
    public class SettingValue
    {
        private object m_Value;

        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }
}
