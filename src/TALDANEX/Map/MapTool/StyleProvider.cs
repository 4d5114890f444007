/*
 * Turns a style description written as XML text into one of five map style objects: point, linear,
 * area, composite or text. The two-argument GetStyle loads the XML and reads the text of a
 * StyleType element found two levels below the root. It then hands the same string to the private
 * parser for that kind, which loads it again and walks root, Style, then the property groups,
 * copying each recognised element into a new style object. Colours go through parseColor, integers
 * through int.Parse, decimals through invariant-culture double.Parse and flags through
 * Convert.ToBoolean. Any exception along this path is caught in GetStyle and becomes a null
 * result.
 */
using System;
using System.Xml;
using TALDANEX.Entities.Styles;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// The only state is the XML string, and every GetStyle call parses it again, so a new StyleXml
    /// value takes effect on the next call with no reset step.
    /// </summary>
    public class StyleProvider : TALDANEX.Types.IStyleProvider
    {
        /// <summary>
        /// Backing store for StyleXml. It stays null until assigned, because the constructor does
        /// not set it.
        /// </summary>
        private string m_StyleXml;

        /// <summary>
        /// 地图工具所用的样式 XML
        /// </summary>
        public string StyleXml
        {
            get { return m_StyleXml; }
            // Assignment only stores the string. Nothing is checked until GetStyle parses it, so
            // bad XML shows up there as a null result rather than as an error here.
            set { m_StyleXml = value; }
        }

        /// <summary>
        /// 按 StyleXml 生成样式
        /// </summary>
        public TALDANEX.Entities.Styles.Style GetStyle(TALDANEX.Entities.Styles.StyleType stype)
        {
            // Passes the stored XML to the two-argument overload. When StyleXml is still null,
            // LoadXml fails inside that overload and its catch turns the failure into a null
            // return.
            return GetStyle(m_StyleXml, stype);
        }

        /// <summary>
        /// Sets nothing, so StyleXml is null until a caller assigns it.
        /// </summary>
        public StyleProvider()
        {
            
        }
        /// <summary>
        /// XML解析样式对像，并生成该XML描述的样式对像
        /// </summary>
        /// <param name="XMLParams">样式XML对像</param>
        public TALDANEX.Entities.Styles.Style GetStyle(string XMLParams, TALDANEX.Entities.Styles.StyleType stype)
        {
            #region
            // Every step below runs inside this try, including the private parser picked by the
            // switch. An XmlException from loading, a FormatException from int.Parse or
            // double.Parse, or an ArgumentException from Color.FromArgb therefore ends in the
            // catch instead of reaching the caller.
            try
            {
                // Remains null when no StyleType element exists at the searched depth. The switch
                // below sends that case to default, so the result is null.
                string stypeString = null;
                XmlDataDocument xd = new XmlDataDocument();
                // With the resolver cleared, LoadXml does not fetch any external DTD or entity
                // that the XML text refers to.
                xd.XmlResolver = null;
                xd.LoadXml(XMLParams);

                // Looks only at the children of each child of the root, for example root, then
                // Style, then StyleType. A StyleType placed directly under the root, or nested
                // deeper, is not found. If several match, each one overwrites stypeString, so the
                // last in document order decides the kind.
                foreach (XmlNode xNode in xd.DocumentElement.ChildNodes)
                {
                    for (int i = 0; i < xNode.ChildNodes.Count; i++)
                    {
                        if (xNode.ChildNodes[i].Name == "StyleType")
                        {
                            // Trim lets padded text such as " stPointStyle " match the cases
                            // below. Matching is otherwise exact and case-sensitive, so
                            // "stpointstyle" falls to default and gives null.
                            stypeString = xNode.ChildNodes[i].InnerText.Trim();

                        }
                    }
                }
                // The returned object's kind follows stypeString. For example, stAreaStyle selects
                // areaStyleXml and returns an AreaStyle, while any value not listed here returns
                // null.
                switch (stypeString)
                {
                    case "stPointStyle":
                        // Each branch passes the original string, not the document loaded above,
                        // so the chosen parser loads the XML a second time before reading its
                        // values.
                        TALDANEX.Entities.Styles.PointStyle pStyle = pointStyleXml(XMLParams);
                        return pStyle;
                    case "stLinearStyle":
                        TALDANEX.Entities.Styles.LinearStyle lStyle = linearStyleXml(XMLParams);
                        return lStyle;
                    case "stAreaStyle":
                        TALDANEX.Entities.Styles.AreaStyle aStyle = areaStyleXml(XMLParams);
                        return aStyle;
                    case "stCompositeStyle":
                        TALDANEX.Entities.Styles.CompositeStyle cStyle = compositeStyleXml(XMLParams);
                        return cStyle;
                    case "stTextStyle":
                        TALDANEX.Entities.Styles.TextStyle tStyle = textStyleXml(XMLParams);
                        return tStyle;
                    default:
                        // Reached for unknown text and for a missing StyleType. A caller gets the
                        // same null here as when parsing throws.
                        return null;
                }
            }
            catch
            {
                // The exception is discarded. A null return therefore covers malformed XML, an
                // unknown kind and an unparsable value alike, with no detail kept.
                return null;
            }
            #endregion
        }

        /// <summary>
        /// 点样式解析
        /// </summary>
        /// <param name="XmlValue"></param>
        /// <returns></returns>
        private TALDANEX.Entities.Styles.PointStyle pointStyleXml(string XmlValue)
        {
            // Starts from a freshly constructed PointStyle. Any property whose element is absent,
            // empty or unrecognised keeps whatever that constructor set.
            TALDANEX.Entities.Styles.PointStyle pointS= new TALDANEX.Entities.Styles.PointStyle();
            XmlDocument pointstylexml = new XmlDocument();
            pointstylexml.XmlResolver = null;
            // The second load of the same text. Any failure here or in the value parsing below
            // propagates out to the catch in GetStyle.
            pointstylexml.LoadXml(XmlValue);
            // Only root children named Style are read. If several are present they are applied in
            // order, so a value in a later Style overwrites the same value from an earlier one.
            foreach (XmlNode node in pointstylexml.DocumentElement.ChildNodes)
            {
                if (node.Name == "Style")
                {
                    foreach (XmlNode xn in node)
                    {
                        // Under Style, only GeneralStyleProperties and PointStyleProperties are
                        // handled. Other children, including StyleType, are passed over.
                        if (xn.Name == "GeneralStyleProperties")
                        {
                            foreach (XmlNode xn1 in xn)
                            {
                                // InnerText joins the text of all descendants, so a
                                // CustomLineStyle element counts as non-empty when any of its
                                // children has text. A CustomLineStyle whose children are all
                                // empty goes to the else branch, which handles only the two
                                // colours, so no CustomLineStyle object is created for it.
                                if (xn1.InnerText != null && xn1.InnerText != "")
                                {
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            // parseColor returns a packed ARGB int, and FromArgb
                                            // unpacks it again. For example, "255,0,0" gives
                                            // opaque red. Text that does not split into three or
                                            // four parts gives 0, which becomes transparent black.
                                            pointS.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "FillColor":
                                            // FillColor uses the same text format as Color. The
                                            // alpha part of that format controls transparency.
                                            pointS.GeneralStyleProperties.FillColor = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "SystemLineStyle":
                                            // The SystemLineStyle element fills the LineStyle
                                            // property. Text such as "1.5" fails int.Parse, and
                                            // the whole style comes back from GetStyle as null.
                                            pointS.GeneralStyleProperties.LineStyle = int.Parse(xn1.InnerText);
                                            break;
                                        case "CustomLineStyle":
                                            {
                                               //customLineStyle
                                              pointS.GeneralStyleProperties.CustomLineStyle = new TALDANEX.Entities.Styles.CustomLineStyle();
                                                // Each CustomLineStyle element replaces the object
                                                // created above. If the element appears twice, only
                                                // the sub-values from the last one survive.
                                                foreach (XmlNode xn2 in xn1)
                                                {
                                                    // Empty sub-elements are skipped, so they keep the
                                                    // defaults of the new CustomLineStyle instead of
                                                    // making double.Parse throw.
                                                    if (xn2.InnerText != null && xn2.InnerText != "")
                                                    {
                                                        switch (xn2.Name)
                                                        {
                                                            case "DashScale":
                                                                // double.Parse uses the invariant culture, so
                                                                // "1.5" is read as one and a half in any
                                                                // thread culture.
                                                                pointS.GeneralStyleProperties.CustomLineStyle.DashScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "GapScale":
                                                                pointS.GeneralStyleProperties.CustomLineStyle.GapScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "EndWidth":
                                                                // The EndWidth element is written to the Endwith
                                                                // property. That pairing is the only place the end
                                                                // width is read.
                                                                pointS.GeneralStyleProperties.CustomLineStyle.Endwith = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "StartWidth":
                                                                pointS.GeneralStyleProperties.CustomLineStyle.StartWidth = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "LineStyleScale":
                                                                pointS.GeneralStyleProperties.CustomLineStyle.LineStyleScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "LineStyleName":
                                                                // The name is stored exactly as written. No trimming
                                                                // is applied, unlike the StyleType text.
                                                                pointS.GeneralStyleProperties.CustomLineStyle.LineStyleName = xn2.InnerText;
                                                                break;
                                                        }
                                                    }
                                                }
                                                break;
                                            }
                                        case "LineWeight":
                                            // Must be a whole number; "2.5" throws and turns the
                                            // result of GetStyle into null.
                                            pointS.GeneralStyleProperties.LineWeight = int.Parse(xn1.InnerText);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Defaults for empty Color and FillColor elements.
                                    // Color.FromArgb(int) takes its top byte as alpha, and both 0
                                    // and 0x00ffff have a zero top byte, so both defaults are
                                    // fully transparent. Other empty elements leave their property
                                    // as constructed.
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            pointS.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(0);
                                            break;
                                        case "FillColor":
                                            // Applied only when the FillColor element exists but
                                            // holds no text. A FillColor element that is missing
                                            // entirely leaves the constructor's value in place.
                                            pointS.GeneralStyleProperties.FillColor = System.Drawing.Color.FromArgb(0x00ffff);
                                            break;
                                    }

                                }
                            }
                        }
                        else if (xn.Name == "PointStyleProperties")
                        {
                            // Unlike the general group, these elements are parsed without an
                            // empty-text check. An empty Angle, XScale, YScale or ZScale makes
                            // double.Parse throw, and GetStyle returns null. The loop variable
                            // here is an XmlNode and is unrelated to the document of the same name
                            // in GetStyle.
                            foreach (XmlNode xd in xn)
                            {
                                switch (xd.Name)
                                {
                                    case "Angle":
                                        // Invariant culture means "45.5" parses to forty-five and
                                        // a half whatever the thread culture. "45,5" throws.
                                        pointS.pointStyleProperties.Angle = double.Parse(xd.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "SymbolName":
                                        pointS.pointStyleProperties.SymbolName = xd.InnerText;
                                        break;
                                    case "ViewDependable":
                                        // Convert.ToBoolean accepts "true" or "false" in any
                                        // letter case. "1" or "yes" throws a FormatException,
                                        // which GetStyle turns into a null style.
                                        pointS.pointStyleProperties.ViewDependable = Convert.ToBoolean(xd.InnerText);
                                        break;
                                    case "XScale":
                                        pointS.pointStyleProperties.XScale = double.Parse(xd.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "YScale":
                                        pointS.pointStyleProperties.YScale = double.Parse(xd.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "ZScale":
                                        pointS.pointStyleProperties.ZScale = double.Parse(xd.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            // Returned even when the XML held no Style element, in which case it is the default
            // PointStyle and not null. Only GetStyle produces null.
            return pointS;
        }
        /// <summary>
        /// 线样式解析
        /// </summary>
        /// <param name="XmlValue"></param>
        /// <returns></returns>
        private TALDANEX.Entities.Styles.LinearStyle linearStyleXml(string XmlValue)
        {
            // Follows the same walk as pointStyleXml, but only the GeneralStyleProperties group
            // under Style is read. A PointStyleProperties or TextStyleProperties group in a linear
            // style's XML has no effect.
            TALDANEX.Entities.Styles.LinearStyle linearS= new TALDANEX.Entities.Styles.LinearStyle();
            XmlDocument pointstylexml = new XmlDocument();
            pointstylexml.XmlResolver = null;
            pointstylexml.LoadXml(XmlValue);
            // Root children other than Style are ignored, including the element that carries
            // StyleType when it sits elsewhere.
            foreach (XmlNode node in pointstylexml.DocumentElement.ChildNodes)
            {
                if (node.Name == "Style")
                {
                    foreach (XmlNode xn in node)
                    {
                        if (xn.Name == "GeneralStyleProperties")
                        {
                            foreach (XmlNode xn1 in xn)
                            {
                                // The same non-empty test as for points: empty elements skip
                                // parsing, and a CustomLineStyle with no text anywhere never
                                // reaches its case.
                                if (xn1.InnerText != null && xn1.InnerText != "")
                                {
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            linearS.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "FillColor":
                                            linearS.GeneralStyleProperties.FillColor =System.Drawing.Color.FromArgb(parseColor(xn1)) ;
                                            break;
                                        case "SystemLineStyle":
                                           // The cases appear in a different order here than in
                                           // the other parsers. Each name is matched on its own,
                                           // so the order has no effect on the result.
                                           linearS.GeneralStyleProperties.LineStyle=int.Parse(xn1.InnerText);
                                            break;
                                        case "LineWeight":
                                           linearS.GeneralStyleProperties.LineWeight=int.Parse(xn1.InnerText);
                                             break;
                                        case "CustomLineStyle":
                                        {
                                    
                                       //customLinestyle
                                            
                                            linearS.GeneralStyleProperties.CustomLineStyle=new TALDANEX.Entities.Styles.CustomLineStyle();
                                            // Sub-elements are written into the CustomLineStyle
                                            // created just above. Names outside the six cases are
                                            // ignored.
                                            foreach (XmlNode xn2 in xn1)
                                            {
                                                // Prevents double.Parse("") from throwing on empty
                                                // sub-elements such as <GapScale/>.
                                                if (xn2.InnerText != null && xn2.InnerText != "")
                                                {
                                                    switch (xn2.Name)
                                                    {
                                                        case "DashScale":
                                                            linearS.GeneralStyleProperties.CustomLineStyle.DashScale=double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                            break;
                                                        case "GapScale":
                                                            linearS.GeneralStyleProperties.CustomLineStyle.GapScale=double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                            break;
                                                        case "EndWidth":
                                                            // As for points, EndWidth text goes to the Endwith
                                                            // property.
                                                            linearS.GeneralStyleProperties.CustomLineStyle.Endwith=double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                            break;
                                                        case "StartWidth":
                                                            linearS.GeneralStyleProperties.CustomLineStyle.StartWidth=double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                            break;
                                                        case "LineStyleScale":
                                                            linearS.GeneralStyleProperties.CustomLineStyle.LineStyleScale=double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                            break;
                                                        case "LineStyleName":
                                                            linearS.GeneralStyleProperties.CustomLineStyle.LineStyleName=xn2.InnerText;
                                                            break;
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                                else 
                                {
                                    // Same transparent defaults for empty Color and FillColor as
                                    // in the other parsers. Other empty elements are left as
                                    // constructed.
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            linearS.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(0);
                                            break;
                                        case "FillColor":
                                            linearS.GeneralStyleProperties.FillColor = System.Drawing.Color.FromArgb(0x00ffff);
                                            break;
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // With no Style element this is a default LinearStyle, not null.
            return linearS;
        }
        /// <summary>
        /// 面样式解析
        /// </summary>
        /// <param name="XmlVallue"></param>
        /// <returns></returns>
        private TALDANEX.Entities.Styles.AreaStyle areaStyleXml(string XmlVallue)
        {
            // Area styles read only the general group, with the same rules and defaults as
            // linearStyleXml.
            TALDANEX.Entities.Styles.AreaStyle areaS = new TALDANEX.Entities.Styles.AreaStyle();
            XmlDocument pointstylexml = new XmlDocument();
            pointstylexml.XmlResolver = null;
            pointstylexml.LoadXml(XmlVallue);
            // Several Style elements are applied in document order, so later values win.
            foreach (XmlNode node in pointstylexml.DocumentElement.ChildNodes)
            {
                if (node.Name == "Style")
                {
                    foreach (XmlNode xn in node)
                    {
                        // Any other group under Style, for example PointStyleProperties, is
                        // skipped for areas.
                        if (xn.Name == "GeneralStyleProperties")
                        {
                            foreach (XmlNode xn1 in xn)
                            {
                                // Non-empty elements are parsed. Empty ones fall to the default
                                // branch below, which covers only the two colours.
                                if (xn1.InnerText != null && xn1.InnerText != "")
                                {
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            areaS.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "FillColor":
                                            areaS.GeneralStyleProperties.FillColor = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "SystemLineStyle":
                                            areaS.GeneralStyleProperties.LineStyle=int.Parse(xn1.InnerText);
                                             break;
                                        // Creates a fresh CustomLineStyle each time the element
                                        // appears, so only the last one's sub-values remain.
                                        case "CustomLineStyle":
                                            {
                                                //customLinestyle
                                                areaS.GeneralStyleProperties.CustomLineStyle = new TALDANEX.Entities.Styles.CustomLineStyle();
                                                // Empty sub-elements are skipped. Any other text
                                                // must parse as an invariant-culture double or the
                                                // style comes back null.
                                                foreach (XmlNode xn2 in xn1)
                                                {
                                                    if (xn2.InnerText != null && xn2.InnerText != "")
                                                    {
                                                        switch (xn2.Name)
                                                        {
                                                            case "DashScale":
                                                                areaS.GeneralStyleProperties.CustomLineStyle.DashScale=double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "GapScale":
                                                                areaS.GeneralStyleProperties.CustomLineStyle.GapScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "EndWidth":
                                                                areaS.GeneralStyleProperties.CustomLineStyle.Endwith=double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "StartWidth":
                                                                areaS.GeneralStyleProperties.CustomLineStyle.StartWidth = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "LineStyleScale":
                                                                areaS.GeneralStyleProperties.CustomLineStyle.LineStyleScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "LineStyleName":
                                                                areaS.GeneralStyleProperties.CustomLineStyle.LineStyleName =xn2.InnerText;
                                                                break;
                                                        }
                                                    }
                                                }
                                                break;
                                            }
                                        case "LineWeight":
                                            // An integer weight. A fractional value throws, and
                                            // GetStyle returns null.
                                            areaS.GeneralStyleProperties.LineWeight=int.Parse(xn1.InnerText);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Transparent Color and FillColor defaults for empty elements,
                                    // as in the other parsers.
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            areaS.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(0);
                                            break;
                                        case "FillColor":
                                            areaS.GeneralStyleProperties.FillColor = System.Drawing.Color.FromArgb(0x00ffff);
                                            break;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // Returned as built. Properties with no matching element keep the AreaStyle
            // constructor's values.
            return areaS;
        }
        /// <summary>
        /// 复杂样式解析
        /// </summary>
        /// <param name="XmlValue"></param>
        /// <returns></returns>
        private TALDANEX.Entities.Styles.CompositeStyle compositeStyleXml(string XmlValue)
        {
            // Composite styles combine the general group with the point group.
            // PointStyleProperties is read exactly as in pointStyleXml, into
            // composites.pointStyleProperties.
            TALDANEX.Entities.Styles.CompositeStyle composites = new TALDANEX.Entities.Styles.CompositeStyle();
            XmlDocument pointstylexml = new XmlDocument();
            pointstylexml.XmlResolver = null;
            pointstylexml.LoadXml(XmlValue);
            foreach (XmlNode node in pointstylexml.DocumentElement.ChildNodes)
            {
                if (node.Name == "Style")
                {
                    foreach (XmlNode xn in node)
                    {
                        // The general group follows the same per-element rules and empty-element
                        // defaults as the other four parsers.
                        if (xn.Name == "GeneralStyleProperties")
                        {
                            foreach (XmlNode xn1 in xn)
                            {
                                if (xn1.InnerText != null && xn1.InnerText != "")
                                {
                                    // Colour, line style, custom line style and weight are handled
                                    // as in pointStyleXml.
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            composites.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "FillColor":
                                            composites.GeneralStyleProperties.FillColor = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "SystemLineStyle":
                                            composites.GeneralStyleProperties.LineStyle=int.Parse(xn1.InnerText);
                                            break;
                                        case "CustomLineStyle":
                                            {
                                                //customLineStyle
                                                composites.GeneralStyleProperties.CustomLineStyle = new TALDANEX.Entities.Styles.CustomLineStyle();
                                                // A fresh CustomLineStyle is filled from the
                                                // non-empty sub-elements only.
                                                foreach (XmlNode xn2 in xn1)
                                                {
                                                    if (xn2.InnerText != null && xn2.InnerText != "")
                                                    {
                                                        switch (xn2.Name)
                                                        {
                                                            case "DashScale":
                                                                composites.GeneralStyleProperties.CustomLineStyle.DashScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "GapScale":
                                                                composites.GeneralStyleProperties.CustomLineStyle.GapScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "EndWidth":
                                                                composites.GeneralStyleProperties.CustomLineStyle.Endwith = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "StartWidth":
                                                                composites.GeneralStyleProperties.CustomLineStyle.StartWidth = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "LineStyleScale":
                                                                composites.GeneralStyleProperties.CustomLineStyle.LineStyleScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "LineStyleName":
                                                                composites.GeneralStyleProperties.CustomLineStyle.LineStyleName = xn2.InnerText;
                                                                break;
                                                        }
                                                    }
                                                }
                                                break;
                                            }
                                        case "LineWeight":
                                            composites.GeneralStyleProperties.LineWeight=int.Parse(xn1.InnerText);
                                            break;
                                    }
                                }
                                else 
                                {
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            composites.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(0);
                                            break;
                                        case "FillColor":
                                            composites.GeneralStyleProperties.FillColor= System.Drawing.Color.FromArgb(0x00ffff);
                                            break;
                                    }
                                }
                            }
                        }
                        else if (xn.Name == "PointStyleProperties")
                        {
                            // As in pointStyleXml, no empty-text check is made here. An empty
                            // <Angle/> or scale element throws in double.Parse, and GetStyle
                            // returns null.
                            foreach (XmlNode xn2 in xn)
                            {
                                // Unrecognised point properties are ignored, while recognised ones
                                // overwrite any value from an earlier Style element.
                                switch (xn2.Name)
                                {
                                    case "Angle":
                                        composites.pointStyleProperties.Angle = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "SymbolName":
                                        composites.pointStyleProperties.SymbolName = xn2.InnerText;
                                        break;
                                    case "ViewDependable":
                                        // Accepts only "true" or "false", in any case. Other text
                                        // throws a FormatException.
                                        composites.pointStyleProperties.ViewDependable = Convert.ToBoolean(xn2.InnerText);
                                        break;
                                    case "XScale":
                                        composites.pointStyleProperties.XScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "YScale":
                                        composites.pointStyleProperties.YScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "ZScale":
                                        composites.pointStyleProperties.ZScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            // Returned even with no Style element, as a default CompositeStyle.
            return composites;
        }
        /// <summary>
        /// 文本样式解析
        /// </summary>
        /// <param name="XmlValue"></param>
        /// <returns></returns>
        private TALDANEX.Entities.Styles.TextStyle textStyleXml(string XmlValue)
        {
            // Text styles read the general group plus TextStyleProperties. Any
            // PointStyleProperties group is ignored for text.
            TALDANEX.Entities.Styles.TextStyle semTets = new TALDANEX.Entities.Styles.TextStyle();
            XmlDocument pointstylexml = new XmlDocument();
            pointstylexml.XmlResolver = null;
            pointstylexml.LoadXml(XmlValue);
            foreach (XmlNode node in pointstylexml.DocumentElement.ChildNodes)
            {
                if (node.Name == "Style")
                {
                    foreach (XmlNode xn in node)
                    {
                        // General properties are parsed with the same rules and defaults as the
                        // other parsers.
                        if (xn.Name == "GeneralStyleProperties")
                        {
                            foreach (XmlNode xn1 in xn)
                            {
                                if (xn1.InnerText != null && xn1.InnerText != "")
                                {
                                    // Each recognised element overwrites the matching general
                                    // property. Unknown names fall through without effect.
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            semTets.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "FillColor":
                                            semTets.GeneralStyleProperties.FillColor = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "SystemLineStyle":
                                            semTets.GeneralStyleProperties.LineStyle=int.Parse(xn1.InnerText);
                                             break;
                                        case "CustomLineStyle":
                                            {
                                                //customLineStyle
                                                semTets.GeneralStyleProperties.CustomLineStyle = new TALDANEX.Entities.Styles.CustomLineStyle();
                                                // A fresh CustomLineStyle is filled here from the
                                                // non-empty sub-elements, as for the other style
                                                // kinds.
                                                foreach (XmlNode xn2 in xn1)
                                                {
                                                    if (xn2.InnerText != null && xn2.InnerText != "")
                                                    {
                                                        switch (xn2.Name)
                                                        {
                                                            case "DashScale":
                                                                semTets.GeneralStyleProperties.CustomLineStyle.DashScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "GapScale":
                                                                semTets.GeneralStyleProperties.CustomLineStyle.GapScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "EndWidth":
                                                                semTets.GeneralStyleProperties.CustomLineStyle.Endwith = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "StartWidth":
                                                                semTets.GeneralStyleProperties.CustomLineStyle.StartWidth = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "LineStyleScale":
                                                                semTets.GeneralStyleProperties.CustomLineStyle.LineStyleScale = double.Parse(xn2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                break;
                                                            case "LineStyleName":
                                                                semTets.GeneralStyleProperties.CustomLineStyle.LineStyleName = xn2.InnerText;
                                                                break;
                                                        }
                                                    }
                                                }
                                                break;
                                            }
                                        // A whole number is required. "1.5" throws and the style
                                        // becomes null.
                                        case "LineWeight":
                                           semTets.GeneralStyleProperties.LineWeight=int.Parse(xn1.InnerText);
                                             break;
                                    }
                                }
                                else
                                {
                                    // The transparent defaults for empty Color and FillColor apply
                                    // to text styles too.
                                    switch (xn1.Name)
                                    {
                                        case "Color":
                                            semTets.GeneralStyleProperties.Color = System.Drawing.Color.FromArgb(0);
                                            break;
                                        case "FillColor":
                                            semTets.GeneralStyleProperties.FillColor =System.Drawing.Color.FromArgb(0x00ffff);
                                            break;
                                    }

                                }
                            }
                        }
                        // This is a separate if rather than an else-if. Since a node has only one
                        // name, at most one of the two groups matches either way.
                        if (xn.Name == "TextStyleProperties")
                        {
                            foreach (XmlNode xn1 in xn)
                            {
                                // Unlike the point group, empty text elements are skipped here, so
                                // <Angle/> leaves the default instead of making double.Parse
                                // throw.
                                if (xn1.InnerText != null && xn1.InnerText != "")
                                {
                                    switch (xn1.Name)
                                    {
                                        case "Angle":
                                            semTets.textStyleProperties.Angle = double.Parse(xn1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "BKColor":
                                            // The background colour uses the same format as Color.
                                            // For example, "128,0,0,255" gives blue with alpha
                                            // 128, and an empty BKColor keeps its default because
                                            // of the check above.
                                            semTets.textStyleProperties.BKColor = System.Drawing.Color.FromArgb(parseColor(xn1));
                                            break;
                                        case "CharSpacing":
                                            semTets.textStyleProperties.CharSpacing = double.Parse(xn1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "LineSpacing":
                                            semTets.textStyleProperties.LineSpacing = double.Parse(xn1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "TextFont":
                                            // The font text is stored verbatim and is not checked
                                            // against installed fonts here.
                                            semTets.textStyleProperties.TextFont = xn1.InnerText;
                                            break;
                                        case "TextWidth":
                                            semTets.textStyleProperties.TextWidth = double.Parse(xn1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "TextHeightg":
                                            semTets.textStyleProperties.TextHeightg = double.Parse(xn1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "ViewDependable":
                                            // Same rule as for points: only "true" or "false" in
                                            // any case parse, and other text throws.
                                            semTets.textStyleProperties.ViewDependable = Convert.ToBoolean(xn1.InnerText);
                                            break;
                                        case "XOffset":
                                            semTets.textStyleProperties.XOffset = double.Parse(xn1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "YOffset":
                                            semTets.textStyleProperties.YOffset = double.Parse(xn1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returned even when no Style element was found, as a default TextStyle.
            return semTets;
        }
        /// <summary>
        /// 解析颜色{255,0,0,0,}
        /// </summary>
        /// <param name="xn"></param>
        /// <returns></returns>
        private int parseColor(XmlNode xn)
        {
            // InnerText is not trimmed, but int.Parse accepts leading and trailing white space by
            // default, so "255, 0, 0" still parses.
            string color = xn.InnerText;
            // Stays 0 unless one of the two part counts below matches. FromArgb(0) then yields a
            // fully transparent black.
            int colorInt = 0;
            // Splitting on the literal comma keeps empty pieces. "1,2,3," therefore has four
            // parts, the last one empty, and int.Parse("") throws a FormatException, which
            // GetStyle turns into null.
            string[] colorR = System.Text.RegularExpressions.Regex.Split(color, ",");

            // Three parts are read as R, G, B with alpha fixed at 255. For "255,0,0" this is
            // FromArgb(255,255,0,0), whose ToArgb value 0xFFFF0000 is held in the int as -65536.
            if (colorR.Length == 3 )
            {
                int R, G, B;
                // A negative or oversized value still parses here, but FromArgb then rejects it.
                R = int.Parse(colorR[0]);
                G = int.Parse(colorR[1]);
                B = int.Parse(colorR[2]);
                // FromArgb throws an ArgumentException for any component outside 0 to 255, such as
                // "300,0,0". That ends as a null style from GetStyle.
                colorInt = System.Drawing.Color.FromArgb(255, R, G, B).ToArgb();
            }
            else if (colorR.Length == 4)
            {
                // With four parts, alpha comes first. "128,0,0,255" gives alpha 128, R 0, G 0, B
                // 255, packed as 0x800000FF.
                int R, G, B, alpha;
                alpha = int.Parse(colorR[0]);
                R = int.Parse(colorR[1]);
                G = int.Parse(colorR[2]);
                B = int.Parse(colorR[3]);
                // The same 0 to 255 range applies to alpha. "256,0,0,0" throws an
                // ArgumentException.
                colorInt = System.Drawing.Color.FromArgb(alpha, R, G, B).ToArgb();
            }
            // Any other count, such as "255,0" or five values, skips both branches and returns 0.
            // Callers pass that to Color.FromArgb, which gives a fully transparent black.
            return colorInt;

        }
    }
}
