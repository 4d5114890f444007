/*
 * Builds a WinForms tooltip on the active map view describing the selected map features, and
 * clears it on the following mouse-up or when an object is highlighted. A selection click arms
 * m_isdown and empties the accumulated text. The next MouseUp then runs SelectExcute, and a later
 * MouseUp without a new selection click removes the tip. For each feature the text comes from the
 * first source that gives any: the server's tooltip call, the parent ToolTip entity's
 * PREFIX/ATTRNAME entries matched against the feature's property XML, or the meta class's default
 * display attribute with the class name as last resort. Excute builds the same text for
 * highlighted objects. Both builders reuse the fields m_GeometryElement, m_TooltipName and
 * tooltipInfo.
 */
using System;
using System.Windows.Forms;

using TALDANEX.Types;
using TALDANEX.Map.Elements;
using TALDANEX.Frame;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.BaseEntityClass;
using System.Xml;
using TALDANEX.Server.Agent;

namespace TALDANEX.Plugin.FeatureToolTip
{
    public class ToolTipEvents : IMapEvents
    {
        private const bool SelectORHighlight = false;

        /// <summary>
        /// True when a selection click has armed the next MouseUp to build a tooltip; it starts
        /// true, so the very first MouseUp builds one even without a selection click.
        /// </summary>
        private bool m_isdown = true;
        private TALDANEX.Frame.Application m_Application;
        private GeometryElement m_GeometryElement;
        private System.Windows.Forms.ToolTip toolTip;
        private ServerCallAgent m_ServerCallAgent;
        /// <summary>
        /// One "PREFIX@ATTRNAME" string per entry of the parent ToolTip entity, rebuilt for each
        /// element that takes the parent-entry path.
        /// </summary>
        private string[] m_TooltipName = null;
        private string Info = string.Empty;
        /// <summary>
        /// Text built on the parent-entry path. SelectedObjects_MouseClick is the only place that
        /// empties it, so each build appends to whatever it already holds.
        /// </summary>
        private string tooltipInfo = string.Empty;
        private Timer m_Timer = null;

        private GeometryElement Element = null;
        private bool IsRemove;

        public ToolTipEvents(TALDANEX.Frame.Application application)
        {
            m_Application = application;
            m_ServerCallAgent = new ServerCallAgent(m_Application.Connection);

            toolTip = new System.Windows.Forms.ToolTip();
            toolTip.Active = true;
            toolTip.ShowAlways = false;
            // AutoPopDelay is assigned after AutomaticDelay because setting AutomaticDelay also
            // recomputes AutoPopDelay; the later assignment keeps the tip visible for 10 seconds.
            toolTip.AutomaticDelay = 250;
            toolTip.AutoPopDelay = 10000;

            // A newly highlighted object removes all shown tips, and a selection click re-arms
            // MouseUp and empties the accumulated text.
            application.Map.HighlightObjects.AddObject += new AddHighlightObjects(HighlightObjects_AddObject);
            application.Map.SelectedObjects.MouseClick +=new SelectedEventHandler(SelectedObjects_MouseClick);
           
            
        }

        void SelectedObjects_MouseClick()
        {
            m_isdown = true ;
            tooltipInfo = string.Empty;
        }

        void HighlightObjects_AddObject(object o)
        {
            if (null != toolTip)
            {
                toolTip.RemoveAll();
            }
        }
       

        #region IMapEvents 成员

        public void MouseDown(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Alternates with selection clicks: when armed it builds the tooltip from the current
        /// selection and disarms; otherwise it removes all tips, so a second MouseUp without a new
        /// selection click hides the tip.
        /// </summary>
        public void MouseUp(object sender, MapEventArgs mapEventArgs)
        {
            bool b = SelectORHighlight;
            b = !m_isdown;
            if (false == b)
            {
                SelectExcute();
                m_isdown = false;
            }
            else
            {
                  if (null != toolTip)
                  {
                      toolTip.RemoveAll();
                  }
            }
        }

        public void MouseEnter(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseMove(object sender, MapEventArgs mapEventArgs)
        {
        }

        /// <summary>
        /// Stops and disposes the timer before building from highlighted objects, so one tick leads
        /// to one build.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            if (null != m_Timer)
            {
                m_Timer.Stop();
                m_Timer.Dispose();

                this.Excute();
            }
        }
        

        /// <summary>
        /// Walks the selected objects, skipping any that are not GeometryElement, and sets the
        /// tooltip text for each in turn. An exception anywhere in the loop is swallowed by the
        /// outer catch and ends processing of the remaining objects.
        /// </summary>
        private void SelectExcute()
        {
            try
            {
                for (int i = 0; i < m_Application.Map.SelectedObjects.Count; i++)
                {
                    m_GeometryElement = m_Application.Map.SelectedObjects[i] as GeometryElement;

                    if (null == m_GeometryElement)
                    {
                        continue;
                    }
                    
                    Feature tempFeature = new Feature();
                    // Copies the element's properties, geometry, class name and id into a fresh
                    // Feature, so that attribute lookup and the server call can work on a Feature.
                    tempFeature.CustomProperties.PropertyData = m_GeometryElement.CustomProperties.PropertyData;
                    tempFeature.Geometry = m_GeometryElement.Geometry;
                    tempFeature.MetaClassName = m_GeometryElement.MetaClassName;
                    tempFeature.ObjectID = m_GeometryElement.ObjectID;

                    string systermID = (string)tempFeature.GetAttrByName("SystemID");
                    string returnStr = string.Empty ;
                    // A failed server call is swallowed and leaves returnStr empty, which sends
                    // control to the local fallbacks below.
                    try
                    {
                        if (null != tempFeature)
                        {
                            returnStr = m_ServerCallAgent.GetFeatureInfoTooltip(tempFeature, systermID);
                        }
                    }
                    catch
                    {
                    }
                    
                    if (null != returnStr && returnStr != "")
                    {
                        // SetToolTip replaces any text already set for the same control, so with
                        // several selected elements the last one processed is the one shown.
                        toolTip.SetToolTip((Control)m_Application.Map.ActivedMapview, returnStr);
                    }
                    else  if (null != m_GeometryElement.Parent)
                    {
                        // Only a parent of the ToolTip entity type supplies entry definitions;
                        // with any other parent the tooltip is left unchanged for this element.
                        TALDANEX.Entities.MapEntities.ToolTip parent = m_GeometryElement.Parent as TALDANEX.Entities.MapEntities.ToolTip;

                        if (null != parent)
                        {
                            m_TooltipName = new string[parent.ToolTipEntries.Count];

                            string str = string.Empty;
                            for (int n = 0; n < parent.ToolTipEntries.Count; n++)
                            {
                                ToolTipEntry entry = parent.ToolTipEntries[n] as ToolTipEntry;

                                // Each entry is encoded as PREFIX@ATTRNAME and split on '@' below,
                                // so an '@' inside either value shifts the parts.
                                str = entry.GetAttrByName("PREFIX").ToString();
                                str = str + "@" + entry.GetAttrByName("ATTRNAME").ToString();
                                m_TooltipName[n] = str;
                            }

                            XmlDocument xmldoc = new XmlDocument();
                            // With a null resolver, LoadXml does not fetch external DTDs or
                            // entities referenced by the property XML.
                            xmldoc.XmlResolver = null;
                            xmldoc.LoadXml(m_GeometryElement.CustomProperties.PropertyData);
                            XmlNode root = xmldoc.DocumentElement;

                            for (int i1 = 0; i1 < m_TooltipName.Length; i1++)
                            {
                                string[] strSplit = m_TooltipName[i1].Split('@');

                                for (int j = 0; j < root.ChildNodes.Count; j++)
                                {
                                    XmlNode tempNode = root.ChildNodes[j];

                                    // Example: entry PREFIX "Name", ATTRNAME "NAME" and child
                                    // <NAME>Pump A</NAME> append "Name:Pump A\t\n"; with an empty
                                    // prefix only "Pump A\t\n" is appended. Every matching child
                                    // is appended, so repeated nodes appear repeatedly.
                                    if (tempNode.Name == strSplit[1])
                                    {
                                        if (strSplit[0] == string.Empty)
                                        {
                                            tooltipInfo += separetorToolTipInfo(tempNode.InnerText.ToString());
                                        }
                                        else
                                        {
                                            tooltipInfo = tooltipInfo + strSplit[0] + ":" + separetorToolTipInfo(tempNode.InnerText.ToString());
                                        }
                                    }
                                }
                            }
                            // Fallback when no entry matched. Root InnerText "A：x\rB：y" splits on
                            // the full-width colon into three parts, which passes the
                            // more-than-two test, and yields "x" from the second part cut at the
                            // first carriage return.
                            if (null == tooltipInfo || tooltipInfo == string.Empty)
                            {
                                string szinfo = root.InnerText.ToString();
                                string[] test = szinfo.Split('：');
                                if (null != test && test.Length > 2)
                                {
                                    string str2 = test[1].ToString();
                                    string[] name = str2.Split('\r');
                                    if (null != name && name.Length > 0)
                                        tooltipInfo = separetorToolTipInfo(name[0].ToString());
                                }
                            }


                            toolTip.SetToolTip((Control)m_Application.Map.ActivedMapview, tooltipInfo);
                        }

                    }
                    else
                    {
                        // Without a parent, the meta class's first IsDefaultDisplay attribute
                        // names the feature. Its value is used unless it is null or empty; the
                        // class name is used instead in that case, when no attribute is marked, or
                        // when no meta class is found.
                        GeneralClass metaClass = m_Application.MetaClassMGR.GetMetaClass(m_Application.Connection.SystemID, tempFeature.MetaClassName) as GeneralClass;

                        object returnInfo = tempFeature.MetaClassName;

                        if (null != metaClass)
                        {
                            int count = metaClass.classDefs.Count;

                            for (int j = 0; j < count; j++)
                            {
                                if (metaClass.classDefs[j].IsDefaultDisplay)
                                {
                                    returnInfo = tempFeature.GetAttrByName(metaClass.classDefs[j].AttrName);

                                    if (null == returnInfo || returnInfo.ToString() == "")
                                    {
                                        returnInfo = tempFeature.MetaClassName;

                                    }

                                    break;
                                }
                            }
                        }

                        toolTip.SetToolTip((Control)m_Application.Map.ActivedMapview, returnInfo.ToString());

                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs the same source chain as SelectExcute, but over the highlighted objects and without
        /// the full-width-colon fallback when the parent entries match nothing.
        /// </summary>
        private void Excute()
        {
            try
            {
                
                for (int i = 0; i < m_Application.Map.HighlightObjects.Count; i++)
                {
                    m_GeometryElement = m_Application.Map.HighlightObjects[i] as GeometryElement;

                    if (null == m_GeometryElement)
                    {
                        continue;
                    }

                    Feature tempFeature = new Feature();
                    tempFeature.CustomProperties.PropertyData = m_GeometryElement.CustomProperties.PropertyData;
                    tempFeature.Geometry = m_GeometryElement.Geometry;
                    tempFeature.MetaClassName = m_GeometryElement.MetaClassName;
                    tempFeature.ObjectID = m_GeometryElement.ObjectID;

                    string systermID = (string)tempFeature.GetAttrByName("SystemID");
                    string returnStr = string.Empty;
                    try
                    {
                        if (null != tempFeature)
                        {
                            returnStr = m_ServerCallAgent.GetFeatureInfoTooltip(tempFeature, systermID);
                        }
                    }
                    catch
                    {
                    }
                    if (null != returnStr && returnStr != "")
                    {
                        toolTip.SetToolTip((Control)m_Application.Map.ActivedMapview, returnStr);
                    }
                    else if (null != m_GeometryElement.Parent)
                    {
                        TALDANEX.Entities.MapEntities.ToolTip parent = m_GeometryElement.Parent as TALDANEX.Entities.MapEntities.ToolTip;

                        if (null != parent)
                        {
                            m_TooltipName = new string[parent.ToolTipEntries.Count];

                            string str = string.Empty;
                            for (int n = 0; n < parent.ToolTipEntries.Count; n++)
                            {
                                ToolTipEntry entry = parent.ToolTipEntries[n] as ToolTipEntry;

                                str = entry.GetAttrByName("PREFIX").ToString();
                                str = str + "@" + entry.GetAttrByName("ATTRNAME").ToString();
                                m_TooltipName[n] = str;
                            }

                            XmlDocument xmldoc = new XmlDocument();
                            xmldoc.XmlResolver = null;
                            xmldoc.LoadXml(m_GeometryElement.CustomProperties.PropertyData);
                            XmlNode root = xmldoc.DocumentElement;

                            for (int i1 = 0; i1 < m_TooltipName.Length; i1++)
                            {
                                string[] strSplit = m_TooltipName[i1].Split('@');

                                for (int j = 0; j < root.ChildNodes.Count; j++)
                                {
                                    XmlNode tempNode = root.ChildNodes[j];

                                    if (tempNode.Name == strSplit[1])
                                    {
                                        if (strSplit[0] == string.Empty)
                                        {
                                            tooltipInfo += separetorToolTipInfo(tempNode.InnerText.ToString());
                                        }
                                        else
                                        {
                                            tooltipInfo = tooltipInfo + strSplit[0] + ":" + separetorToolTipInfo(tempNode.InnerText.ToString());
                                        }
                                    }
                                }
                            }
                            // tooltipInfo can still be empty here if no child matched, in which
                            // case empty text is set for the map view.
                            toolTip.SetToolTip((Control)m_Application.Map.ActivedMapview, tooltipInfo);
                        }
                    }
                    else
                    {
                        GeneralClass metaClass = m_Application.MetaClassMGR.GetMetaClass(m_Application.Connection.SystemID, tempFeature.MetaClassName) as GeneralClass;

                        object returnInfo = tempFeature.MetaClassName;

                        if (null != metaClass)
                        {
                            int count = metaClass.classDefs.Count;

                            for (int j = 0; j < count; j++)
                            {
                                if (metaClass.classDefs[j].IsDefaultDisplay)
                                {
                                    returnInfo = tempFeature.GetAttrByName(metaClass.classDefs[j].AttrName);

                                    if (null == returnInfo || returnInfo.ToString() == "")
                                    {
                                        returnInfo = tempFeature.MetaClassName;

                                    }

                                    break;
                                }
                            }
                        }

                        toolTip.SetToolTip((Control)m_Application.Map.ActivedMapview, returnInfo.ToString());

                    }
                }
            }
            catch { }

            
        }

        #endregion
       

        /// <summary>
        /// 工具提示输出分隔符处理
        /// </summary>
        /// <param name="toolTipInfoStr">字符串</param>
        /// <returns>处理过的信息</returns>
        private string separetorToolTipInfo(string toolTipInfoStr)
        {
            string dealInfo = string.Empty;
            // Maximum number of characters per output line.
            int num = 40;
            // Strings under 40 characters come back whole plus "\t\n". The test uses the total
            // length, so a short string with embedded line breaks is not split.
            if (toolTipInfoStr.Length < num) return toolTipInfoStr + "\t\n";
            // Every line-break style becomes '@' before splitting, so a literal '@' in the text
            // also starts a new piece.
            string token = toolTipInfoStr.Replace("\r\n", "@").Replace("\n", "@").Replace("\r", "@");
            string[] tokenSplitStr = token.Split('@');
            for (int i = 0; i < tokenSplitStr.Length; i++)
            {
                int len = tokenSplitStr[i].Length;
                // Example: a 95-character piece gives lentimes 2 and emits characters 0–39, 40–79
                // and the 15-character rest. An 80-character piece emits two full lines and then
                // an empty one, because len % num is 0.
                int lentimes = len / num;
                if (lentimes >= 1)
                {
                    for (int j = 0; j < lentimes + 1; j++) 
                    {
                        if (j == lentimes)
                        {
                            string tempStr = tokenSplitStr[i].Substring(j * num, len % num) + "\t\n";
                            dealInfo += tempStr;
                        }
                        else
                        {
                            string tempStr1 = tokenSplitStr[i].Substring(j * num, num) + "\t\n";
                            dealInfo += tempStr1;
                        }
                    }
                }
                else
                {
                    dealInfo += tokenSplitStr[i] + "\t\n";
                }
            }
            return dealInfo;

        }

        #region 无用方法

        public void MouseLeave(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseHover(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
        {
        }

        #endregion
    }
}
