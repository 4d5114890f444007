/*
 * Holds one coordinate system (geographic or projected, with its datum, projection and angle
 * unit), converts points, point sets, vector arrays and geometries, and saves or loads its
 * settings as XML. The constructor builds a Datum and a GeographicSetting, hands both to a
 * Projection, and then binds the datum's change callback to that projection; any code that
 * replaces these objects must bind them again. Transforms to another system choose a path from the
 * two CoordSystemType values and briefly change a GeographicSetting.AngleType so each step reads
 * and writes the units the target expects. The Data property writes the fields out as XML on each
 * read and rebuilds all of them from XML on each write.
 */
using System;
using System.Xml;

using AngleType = TALDANEX.Types.Angle.AngleType;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.CoordSystem
{
    /// <summary>
    /// 描述空间的坐标系统
    /// </summary>
    [Serializable]
    public class CoordSystem
    {
        /// <summary>
        /// Takes no arguments and returns nothing; the OnCoordSystem field uses this type.
        /// </summary>
        public delegate void CoordSystemDelegate();
        /// <summary>
        /// 坐标系统类型
        /// </summary>
        private CoordSystemType m_CoordSystemType;
        /// <summary>
        /// 坐标系统的参考椭球体
        /// </summary>
        private Datum m_Datum;
        /// <summary>
        /// 坐标系统的投影方法
        /// </summary>
        private Projection m_Projection;
        /// <summary>
        /// 大地坐标的描述方式
        /// </summary>
        private GeographicSetting m_GeodeticSetting;
        /// <summary>
        /// 坐标系统的名称
        /// </summary>
        private string m_Name = "坐标系统";
        /// <summary>
        /// 坐标系统的编号
        /// </summary>
        private string m_ID = "";
        /// <summary>
        /// 坐标系统的描述
        /// </summary>
        private string m_Description = "默认状态";
        /// <summary>
        /// 描述坐标系统的XML字符
        /// </summary>
        private string m_XMLData;
        /// <summary>
        /// 带默认参数的构造函数
        /// </summary>
        public CoordSystem()
        {
            //设置基本参数
            m_CoordSystemType = CoordSystemType.Projection;
            // The order matters: the Projection is built on the same Datum and GeographicSetting
            // instances held in the fields, so later changes to those objects reach the
            // projection, and the binding below needs both objects to exist.
            m_Datum = new Datum();
            m_GeodeticSetting = new GeographicSetting();
            m_Projection = new Projection(m_Datum, m_GeodeticSetting);
            //为大地参考椭圆体与投影方法相关联
            this.BindProjectionAndDatum();
        }
        /// <summary>
        /// 坐标系统的回调委托
        /// </summary>
        public CoordSystemDelegate OnCoordSystem;
        /// <summary>
        /// 地理坐标系与大地参考椭圆的相互关联
        /// </summary>
        public void BindProjectionAndDatum()
        {
            // Uses plain assignment, not +=, so any handler already on the datum is replaced and
            // only the current m_Projection is notified; this must run again whenever m_Datum or
            // m_Projection is replaced, as ParseXMLDate does.
            m_Datum.DatumChanged = new DatumChangedHandle(m_Projection.OnDatumChanged);
            // Fires the callback once at once so the projection picks up the current datum without
            // waiting for the next change.
            m_Datum.DatumChanged(m_Datum);
        }
        /// <summary>
        /// 获取坐标系统类型
        /// </summary>
        public CoordSystemType CoordSystemType
        {
            get
            {
                return m_CoordSystemType;
            }
            set
            {
                // Changes only the tag, not the datum or projection; the tag decides which branch
                // the Transform overloads that take a target system follow and which part Equals
                // compares.
                m_CoordSystemType = value;
            }
        }
        /// <summary>
        /// 获取或者设置当前定义的坐标系统的名称
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        /// <summary>
        /// 获取或者设置当前定义的坐标系统的编号
        /// </summary>
        public string ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }
        /// <summary>
        /// 获取或者设置当前定义的坐标系统的描述
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
        /// <summary>
        /// 获取或这设置XML格式描述的坐标系统数据
        /// </summary>
        public string Data
        {
            get
            {
                // The XML is rebuilt from the current fields on every read, so it always matches
                // them; m_XMLData is only a scratch copy of the last result.
                this.MakeXMLData();
                return m_XMLData;
            }
            set
            {
                // The text is stored before parsing, so if ParseXMLDate throws, m_XMLData holds
                // the rejected text while all other fields keep their earlier values.
                m_XMLData = value;
                this.ParseXMLDate();

            }
        }
        /// <summary>
        /// 获取坐标系统的大地参考椭圆
        /// </summary>
        public Datum Datum
        {
            get
            {
                // Returns the live shared object, so changes made through it affect this system;
                // after Data is set the field points to a new object and references taken earlier
                // no longer belong to this system.
                return m_Datum;
            }
        }
        /// <summary>
        /// 获取坐标系统的平面投影方式
        /// </summary>
        public Projection Projection
        {
            get
            {
                return m_Projection;
            }
        }
        /// <summary>
        /// 获取坐标系统的大地坐标表示方式
        /// </summary>
        public GeographicSetting GeographicSetting
        {
            get
            {
                // This is the object whose AngleType the cross-system Transform overloads change
                // for the length of a call, so code reading it during a transform on another
                // thread may see the borrowed value.
                return m_GeodeticSetting;
            }
        }

        #region 一个坐标系下的坐标转换方法
        /// <summary>
        /// 坐标转换:该坐标系下地理坐标与投影坐标、角度制与度制之间的转换
        /// </summary>
        /// <param name="X">X坐标</param>
        /// <param name="Y">Y坐标</param>
        /// <param name="Z">Z坐标</param>
        /// <param name="Option">转换选项:地理坐标系与大地坐标的转换选项，角度制与度制之间的转换</param>
        public void Transform(ref double X, ref double Y, ref double Z, TransformOption Option)
        {
            // Angle-unit conversions go to the static Geographic helper and use none of this
            // system's parameters; every other option goes through the projection arithmetic.
            switch (Option)
            {
                case TransformOption.AngleToDegree:
                    Geographic.Transform(ref X, ref Y, ref Z, TransformOption.AngleToDegree);
                    break;
                case TransformOption.DegreeToAngle:
                    Geographic.Transform(ref X, ref Y, ref Z, TransformOption.DegreeToAngle);
                    break;
                default:
                    // Projection constants are refreshed before each projection step so that
                    // changes made to the datum or parameters since the last call are used.
                    m_Projection.Arithmetic.UpdateProjectionGeographicConst();
                    m_Projection.Arithmetic.Transform(ref X, ref Y, ref Z, Option);
                    break;
            }
        }
        /// <summary>
        /// 坐标转换:点集在该坐标系下地理坐标与投影坐标、角度制与度制之间的转换
        /// </summary>
        /// <param name="Points">点集</param>
        /// <param name="Option">转换选项:地理坐标系与大地坐标的转换选项，角度制与度制之间的转换</param>
        public void Transform(Points Points, TransformOption Option)
        {
            switch (Option)
            {
                case TransformOption.AngleToDegree:
                    Geographic.Transform(Points, TransformOption.AngleToDegree);
                    break;
                case TransformOption.DegreeToAngle:
                    Geographic.Transform(Points, TransformOption.DegreeToAngle);
                    break;
                default:
                    m_Projection.Arithmetic.UpdateProjectionGeographicConst();
                    m_Projection.Arithmetic.Transform(Points, Option);
                    break;
            }
        }
        /// <summary>
        /// 坐标转换:一组矢量在该坐标系下地理坐标与投影坐标、角度制与度制之间的转换
        /// </summary>
        /// <param name="Vectors">矢量值</param>
        /// <param name="Option">转换选项:地理坐标系与大地坐标的转换选项，角度制与度制之间的转换</param>
        public void Transform(Double[,] Vectors, TransformOption Option)
        {
            switch (Option)
            {
                case TransformOption.AngleToDegree:
                    Geographic.Transform(Vectors, TransformOption.AngleToDegree);
                    break;
                case TransformOption.DegreeToAngle:
                    Geographic.Transform(Vectors, TransformOption.DegreeToAngle);
                    break;
                default:
                    m_Projection.Arithmetic.UpdateProjectionGeographicConst();
                    m_Projection.Arithmetic.Transform(Vectors, Option);
                    break;
            }
        }
        /// <summary>
        /// 坐标转换:几何对象在该坐标系下地理坐标与投影坐标、角度制与度制之间的转换
        /// </summary>
        /// <param name="geometry">几何对象</param>
        /// <param name="Option">转换选项:地理坐标系与大地坐标的转换选项，角度制与度制之间的转换</param>
        public void Transform(Geometry geometry, TransformOption Option)
        {
            // Unlike the overloads above, every option, including the angle-unit ones, goes
            // through the visitor, which receives this system and converts each part of the
            // geometry.
            m_Projection.Arithmetic.UpdateProjectionGeographicConst();
            GeometryConvertVisitor visitor = new GeometryConvertVisitor();
            visitor.GeometryConvernt(geometry, this, Option);
        }

        /// <summary>
        /// 坐标转换:地理坐标转换为该坐标系投影平面上的原始坐标
        /// </summary>
        /// <param name="X">X坐标</param>
        /// <param name="Y">Y坐标</param>
        /// <param name="Z">Z坐标</param>
        public void ConvertToOrigin(ref double X, ref double Y, ref double Z)
        {
            // Shorthand for projecting geographic input onto this system's plane; the input must
            // already be in this system's AngleType unit.
            this.Transform(ref X, ref Y, ref Z, TransformOption.GeographicToProjection);
        }

        #endregion

        #region 坐标转换
        /// <summary>
        /// 坐标转换:点
        /// </summary>
        /// <param name="X">X坐标</param>
        /// <param name="Y">Y坐标</param>
        /// <param name="Z">Z坐标</param>
        /// <param name="TargetCoordSystem">目标坐标系统</param>
        public void Transform(ref double X, ref double Y, ref double Z, CoordSystem TargetCoordSystem)
        {
            // Refreshes only this system's constants; when the target does the work, its own
            // Transform call refreshes its constants.
            m_Projection.Arithmetic.UpdateProjectionGeographicConst();

            // Geographic to geographic only changes the angle unit; no datum shift is done, even
            // when the two datums differ.
            if (this.CoordSystemType == CoordSystemType.Geographic && TargetCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                //如果同为经纬度坐标系
                if (this.GeographicSetting.AngleType == AngleType.Degree && TargetCoordSystem.GeographicSetting.AngleType == AngleType.Radian)
                {
                    // Example: source Degree and target Radian leads to the DegreeToAngle option,
                    // so the values leave in the target's unit.
                    this.Transform(ref X, ref Y, ref Z, TransformOption.DegreeToAngle);
                    return;
                }
                if (this.GeographicSetting.AngleType == AngleType.Radian && TargetCoordSystem.GeographicSetting.AngleType == AngleType.Degree)
                {
                    this.Transform(ref X, ref Y, ref Z, TransformOption.AngleToDegree);
                    return;
                }
                // Equal angle types, or any other pairing not tested above, return the values
                // unchanged.
                return;
            }
            if (this.CoordSystemType == CoordSystemType.Geographic && TargetCoordSystem.CoordSystemType == CoordSystemType.Projection)
            {
                //地理坐标到投影平面坐标的转换
                AngleType OriginalAngleType = TargetCoordSystem.GeographicSetting.AngleType;
                // The target projects the input, so its angle type is temporarily set to the
                // source's unit; it then reads the incoming longitude and latitude in the unit
                // they actually use.
                TargetCoordSystem.GeographicSetting.AngleType = this.GeographicSetting.AngleType;
                try
                {
                    TargetCoordSystem.Transform(ref X, ref Y, ref Z, TransformOption.GeographicToProjection);
                }
                finally
                {
                    // Restored in finally so the target's setting goes back even if the projection
                    // throws.
                    TargetCoordSystem.GeographicSetting.AngleType = OriginalAngleType;
                }
                return;
            }
            if (this.CoordSystemType == CoordSystemType.Projection && TargetCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                //投影平面坐标到地理坐标的转换
                AngleType OriginalAngleType = this.GeographicSetting.AngleType;
                // Here this system unprojects, and it borrows the target's angle unit so the
                // output is already in the unit the target uses.
                this.GeographicSetting.AngleType = TargetCoordSystem.GeographicSetting.AngleType;
                try
                {
                    this.Transform(ref X, ref Y, ref Z, TransformOption.ProjectionToGeographic);
                }
                finally
                {
                    this.GeographicSetting.AngleType = OriginalAngleType;
                }
                return;
            }
            // Reached for projection to projection and for any type pairing the three tests above
            // do not match.
            AngleType SourceAngleType = this.GeographicSetting.AngleType;
            this.GeographicSetting.AngleType = TargetCoordSystem.GeographicSetting.AngleType;
            try
            {
                // Unproject with this system while it uses the target's angle unit, then project
                // with the target; the intermediate values are in the target's own unit, so the
                // target's setting needs no change.
                this.Transform(ref X, ref Y, ref Z, TransformOption.ProjectionToGeographic);
                TargetCoordSystem.Transform(ref X, ref Y, ref Z, TransformOption.GeographicToProjection);
            }
            finally
            {
                this.GeographicSetting.AngleType = SourceAngleType;
            }
        }
        /// <summary>
        /// 坐标转换:点集
        /// </summary>
        /// <param name="points">点集</param>
        /// <param name="TargetCoordSystem">目标坐标系统</param>
        public void Transform(Points points, CoordSystem TargetCoordSystem)
        {
            // Same case analysis and unit borrowing as the single-point overload, applied to the
            // whole point set in place.
            m_Projection.Arithmetic.UpdateProjectionGeographicConst();

            if (this.CoordSystemType == CoordSystemType.Geographic && TargetCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                //如果同为经纬度坐标系
                if (this.GeographicSetting.AngleType == AngleType.Degree && TargetCoordSystem.GeographicSetting.AngleType == AngleType.Radian)
                {
                    this.Transform(points, TransformOption.DegreeToAngle);
                    return;
                }
                if (this.GeographicSetting.AngleType == AngleType.Radian && TargetCoordSystem.GeographicSetting.AngleType == AngleType.Degree)
                {
                    this.Transform(points, TransformOption.AngleToDegree);
                    return;
                }
                return;
            }
            if (this.CoordSystemType == CoordSystemType.Geographic && TargetCoordSystem.CoordSystemType == CoordSystemType.Projection)
            {
                //地理坐标到投影平面坐标的转换
                AngleType OriginalAngleType = TargetCoordSystem.GeographicSetting.AngleType;
                TargetCoordSystem.GeographicSetting.AngleType = this.GeographicSetting.AngleType;
                try
                {
                    TargetCoordSystem.Transform(points, TransformOption.GeographicToProjection);
                }
                finally
                {
                    TargetCoordSystem.GeographicSetting.AngleType = OriginalAngleType;
                }
                return;
            }
            if (this.CoordSystemType == CoordSystemType.Projection && TargetCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                //投影平面坐标到地理坐标的转换
                AngleType OriginalAngleType = this.GeographicSetting.AngleType;
                this.GeographicSetting.AngleType = TargetCoordSystem.GeographicSetting.AngleType;
                try
                {
                    this.Transform(points, TransformOption.ProjectionToGeographic);
                }
                finally
                {
                    this.GeographicSetting.AngleType = OriginalAngleType;
                }
                return;
            }
            AngleType SourceAngleType = this.GeographicSetting.AngleType;
            this.GeographicSetting.AngleType = TargetCoordSystem.GeographicSetting.AngleType;
            try
            {
                this.Transform(points, TransformOption.ProjectionToGeographic);
                TargetCoordSystem.Transform(points, TransformOption.GeographicToProjection);
            }
            finally
            {
                this.GeographicSetting.AngleType = SourceAngleType;
            }
        }
        /// <summary>
        /// 坐标转换:矢量
        /// </summary>
        /// <param name="Vectors">矢量</param>
        /// <param name="TargetCoordSystem">目标坐标系统</param>
        public void Transform(double[,] Vectors, CoordSystem TargetCoordSystem)
        {
            // Same case analysis and unit borrowing as the single-point overload, applied to every
            // vector in the array in place.
            m_Projection.Arithmetic.UpdateProjectionGeographicConst();

            if (this.CoordSystemType == CoordSystemType.Geographic && TargetCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                //如果同为经纬度坐标系
                if (this.GeographicSetting.AngleType == AngleType.Degree && TargetCoordSystem.GeographicSetting.AngleType == AngleType.Radian)
                {
                    this.Transform(Vectors, TransformOption.DegreeToAngle);
                    return;
                }
                if (this.GeographicSetting.AngleType == AngleType.Radian && TargetCoordSystem.GeographicSetting.AngleType == AngleType.Degree)
                {
                    this.Transform(Vectors, TransformOption.AngleToDegree);
                    return;
                }
                return;
            }
            if (this.CoordSystemType == CoordSystemType.Geographic && TargetCoordSystem.CoordSystemType == CoordSystemType.Projection)
            {
                //地理坐标到投影平面坐标的转换
                AngleType OriginalAngleType = TargetCoordSystem.GeographicSetting.AngleType;
                TargetCoordSystem.GeographicSetting.AngleType = this.GeographicSetting.AngleType;
                try
                {
                    TargetCoordSystem.Transform(Vectors, TransformOption.GeographicToProjection);
                }
                finally
                {
                    TargetCoordSystem.GeographicSetting.AngleType = OriginalAngleType;
                }
                return;
            }
            if (this.CoordSystemType == CoordSystemType.Projection && TargetCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                //投影平面坐标到地理坐标的转换
                AngleType OriginalAngleType = this.GeographicSetting.AngleType;
                this.GeographicSetting.AngleType = TargetCoordSystem.GeographicSetting.AngleType;
                try
                {
                    this.Transform(Vectors, TransformOption.ProjectionToGeographic);
                }
                finally
                {
                    this.GeographicSetting.AngleType = OriginalAngleType;
                }
                return;
            }
            AngleType SourceAngleType = this.GeographicSetting.AngleType;
            this.GeographicSetting.AngleType = TargetCoordSystem.GeographicSetting.AngleType;
            try
            {
                this.Transform(Vectors, TransformOption.ProjectionToGeographic);
                TargetCoordSystem.Transform(Vectors, TransformOption.GeographicToProjection);
            }
            finally
            {
                this.GeographicSetting.AngleType = SourceAngleType;
            }
        }
        /// <summary>
        /// 坐标转换:几何对象
        /// </summary>
        /// <param name="geometry">几何对象</param>
        /// <param name="TargetCoordSystem">目标坐标系统</param>
        public void Transform(Geometry geometry, CoordSystem TargetCoordSystem)
        {
            
            // No refresh is done up front here; each inner Transform(geometry, option) call
            // refreshes the constants of the system that does the work.
            if (this.CoordSystemType == CoordSystemType.Geographic && TargetCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                //如果同为经纬度坐标系
                if (this.GeographicSetting.AngleType == AngleType.Degree && TargetCoordSystem.GeographicSetting.AngleType == AngleType.Radian)
                {
                    this.Transform(geometry, TransformOption.DegreeToAngle);
                    return;
                }
                if (this.GeographicSetting.AngleType == AngleType.Radian && TargetCoordSystem.GeographicSetting.AngleType == AngleType.Degree)
                {
                    this.Transform(geometry, TransformOption.AngleToDegree);
                    return;
                }
                return;
            }
            if (this.CoordSystemType == CoordSystemType.Geographic && TargetCoordSystem.CoordSystemType == CoordSystemType.Projection)
            {
                //地理坐标到投影平面坐标的转换
                AngleType OriginalAngleType = TargetCoordSystem.GeographicSetting.AngleType;
                TargetCoordSystem.GeographicSetting.AngleType = this.GeographicSetting.AngleType;
                try
                {
                    TargetCoordSystem.Transform(geometry, TransformOption.GeographicToProjection);
                }
                finally
                {
                    TargetCoordSystem.GeographicSetting.AngleType = OriginalAngleType;
                }
                return;
            }
            if (this.CoordSystemType == CoordSystemType.Projection && TargetCoordSystem.CoordSystemType == CoordSystemType.Geographic)
            {
                //投影平面坐标到地理坐标的转换
                AngleType OriginalAngleType = this.GeographicSetting.AngleType;
                this.GeographicSetting.AngleType = TargetCoordSystem.GeographicSetting.AngleType;
                try
                {
                    this.Transform(geometry, TransformOption.ProjectionToGeographic);
                }
                finally
                {
                    this.GeographicSetting.AngleType = OriginalAngleType;
                }
                return;
            }
            AngleType SourceAngleType = this.GeographicSetting.AngleType;
            this.GeographicSetting.AngleType = TargetCoordSystem.GeographicSetting.AngleType;
            try
            {
                this.Transform(geometry, TransformOption.ProjectionToGeographic);
                TargetCoordSystem.Transform(geometry, TransformOption.GeographicToProjection);
            }
            finally
            {
                this.GeographicSetting.AngleType = SourceAngleType;
            }
        }
        #endregion

        /// <summary>
        /// 根据自己的属性生成XML数据
        /// </summary>
        private void MakeXMLData()
        {
            // Cleared first so an exception while building leaves an empty string rather than
            // stale XML.
            m_XMLData = String.Empty;
            //通过自身属性生成XML文件;
            XmlDocument XmlDocument = new XmlDocument();

            // XML说明
            XmlDeclaration xmldecl;
            // The declaration is appended first, so the root element becomes ChildNodes item 1 in
            // the appends below.
            xmldecl = XmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlDocument.AppendChild(xmldecl);

            //构造跟节点
            XmlElement Element = XmlDocument.CreateElement("CoordSystem");
            // The result has the shape CoordSystem(Type, Name, Description, GUID) containing
            // Projection, Datum and GeographicSetting children; the ID is written under the GUID
            // attribute, which is where ParseXMLDate reads it back.
            Element.SetAttribute("Type", m_CoordSystemType.ToString());
            Element.SetAttribute("Name", m_Name);
            Element.SetAttribute("Description", m_Description);
            Element.SetAttribute("GUID", m_ID);
            XmlDocument.AppendChild(Element);

            //添加投影子节点
            XmlElement NodeProjection = XmlDocument.CreateElement("Projection");
            NodeProjection.SetAttribute("Name", m_Projection.ProjectionType.ToString());
            // Writes one child per parameter, named after its ProjectionParameterItem and holding
            // the value's ToString text; numbers use the current culture, as does the double.Parse
            // used when reading them back.
            for (int i = 0; i < m_Projection.Arithmetic.Count; i++)
            {
                XmlElement _NodeProjection = XmlDocument.CreateElement(m_Projection.Arithmetic.m_ParamDatas[i].ParamItem.ToString());
                _NodeProjection.InnerText = m_Projection.Arithmetic.Values[i].ToString();
                NodeProjection.AppendChild(_NodeProjection);
            }
            // Item(1) is the root element, because item 0 is the XML declaration.
            XmlDocument.ChildNodes.Item(1).AppendChild(NodeProjection);

            //添加大地参考节点   
            XmlElement NodeDatum = XmlDocument.CreateElement("Datum");
            NodeDatum.SetAttribute("Name", m_Datum.DatumType.ToString());
            XmlElement CodeSpheroid = XmlDocument.CreateElement("Spheroid");
            CodeSpheroid.SetAttribute("Name", m_Datum.SpheroidType.ToString());
            XmlElement ScriptSemimajor = XmlDocument.CreateElement("Semimajor");
            // Both semi-axes are always written, but ParseXMLDate reads them back only when both
            // the datum and the spheroid are UserDefine.
            ScriptSemimajor.InnerText = m_Datum.Equatorial.ToString();
            CodeSpheroid.AppendChild(ScriptSemimajor);
            XmlElement ScriptSemiminor = XmlDocument.CreateElement("Semiminor");
            ScriptSemiminor.InnerText = m_Datum.Polar.ToString();
            CodeSpheroid.AppendChild(ScriptSemiminor);
            NodeDatum.AppendChild(CodeSpheroid);
            XmlDocument.ChildNodes.Item(1).AppendChild(NodeDatum);

            //添加经纬度节点
            XmlElement NodeGeodetic = XmlDocument.CreateElement("GeographicSetting");
            XmlElement ScriptAngleType = XmlDocument.CreateElement("AngleType");
            ScriptAngleType.InnerText = m_GeodeticSetting.AngleType.ToString();
            NodeGeodetic.AppendChild(ScriptAngleType);
            XmlDocument.ChildNodes.Item(1).AppendChild(NodeGeodetic);

            // InnerXml includes the declaration, so the string begins with the xml version line
            // and then the CoordSystem root.
            m_XMLData = XmlDocument.InnerXml.ToString();

        }
        /// <summary>
        /// 根据XML数据描述解析成相应的属性数据
        /// </summary>
        private void ParseXMLDate()
        {
            try
            {
                // Only the empty string is checked here; other bad text fails inside LoadXml.
                if (m_XMLData == String.Empty)
                    throw (new Exception("坐标系统文件不能为空!"));
                XmlDocument XmlDocument = new XmlDocument();
                XmlDocument.LoadXml(m_XMLData);
                XmlElement XmlRoot = null;

                //获取跟节点
                XmlRoot = XmlDocument.DocumentElement;

                //获取补充信息
                CoordSystemType _CoordSystemType = CoordSystemType.Geographic;
                try
                {
                    _CoordSystemType = (CoordSystemType)Enum.Parse(typeof(CoordSystemType), XmlRoot.GetAttribute("Type").ToString());
                }
                catch{}
                // GetAttribute returns an empty string for a missing attribute, so a missing Name,
                // GUID or Description becomes empty rather than null.
                string _Name = XmlRoot.GetAttribute("Name").ToString();
                string _ID = XmlRoot.GetAttribute("GUID").ToString();
                string _Description = XmlRoot.GetAttribute("Description").ToString();
                // Everything is built into new locals and copied to the fields only after the
                // whole document is read, so a failure part-way leaves the current system
                // unchanged.
                Datum _Datum = new Datum();
                GeographicSetting _GeodeticSetting = new GeographicSetting();
                Projection _Projection = new Projection(_Datum, _GeodeticSetting);

                foreach (XmlNode node in XmlRoot.ChildNodes)
                {
                    if (node.Name == "Projection")
                    {
                        XmlElement NodeProjection = (XmlElement)node;
                        string _ProjectionName = NodeProjection.GetAttribute("Name");
                        ProjectionType _ProjectionType;
                        try
                        {
                            _ProjectionType = (ProjectionType)Enum.Parse(typeof(ProjectionType), _ProjectionName);
                        }
                        catch
                        {
                            // An unknown projection name is fatal, while unknown top-level
                            // elements are skipped because none of the name tests match them.
                            throw (new Exception("无法识别的投影类型: " + _ProjectionName));
                        }
                        _Projection.ProjectionType = _ProjectionType;
                        foreach (XmlNode _node in node.ChildNodes)
                        {
                            // Each child is cast to XmlElement, so a non-element child such as an
                            // XML comment throws an InvalidCastException here.
                            XmlElement _NodeProjection = (XmlElement)_node;
                            string NameKey = _NodeProjection.Name;
                            string NameValue = _NodeProjection.InnerText;
                            int index = 0;
                            // The counter is incremented before the name is compared, so the name
                            // at position n (counting from 0) is cast to value n+1; for example,
                            // the first name becomes (ProjectionParameterItem)1. Element names
                            // that match no enum name are ignored.
                            foreach (object obj in Enum.GetNames(typeof(ProjectionParameterItem)))
                            {
                                index = index + 1;
                                if (obj.ToString() == NameKey)
                                {
                                    ProjectionParameterItem parameter = (ProjectionParameterItem)index;
                                    // Read-only parameters keep the value the projection gave
                                    // them; continue moves to the next enum name, which cannot
                                    // match again, so the element is skipped.
                                    if (_Projection.Parameters.Access[parameter] == ProjectionParameterAccess.Read) continue;
                                    // The text is converted according to the parameter's declared
                                    // type: angles, distances and scales with double.Parse, zones
                                    // with int.Parse (so "3" works but "3.0" throws), and
                                    // hemispheres kept as the raw string.
                                    switch (_Projection.Parameters.Types[parameter])
                                    {
                                        case ProjectionParameterType.Angle:
                                            _Projection.Parameters.Values[parameter] = double.Parse(NameValue);
                                            break;
                                        case ProjectionParameterType.Distance:
                                            _Projection.Parameters.Values[parameter] = double.Parse(NameValue);
                                            break;
                                        case ProjectionParameterType.Hemisphere:
                                            _Projection.Parameters.Values[parameter] = NameValue;
                                            break;
                                        case ProjectionParameterType.Scale:
                                            _Projection.Parameters.Values[parameter] = double.Parse(NameValue);
                                            break;
                                        case ProjectionParameterType.Zone:
                                            _Projection.Parameters.Values[parameter] = int.Parse(NameValue);
                                            break;
                                        case ProjectionParameterType.ZoneAngle:
                                            _Projection.Parameters.Values[parameter] = int.Parse(NameValue);
                                            break;
                                        default:
                                            throw (new Exception("无法识别的投影参数的类型"));
                                    }
                                    break;
                                }
                            }

                        }
                    }
                    if (node.Name == "Datum")
                    {
                        XmlElement NodeDatum = (XmlElement)node;
                        string _DatumName = NodeDatum.GetAttribute("Name");
                        // Here the counter starts at -1, so position n maps to value n; this is
                        // not the n+1 mapping used for projection parameters.
                        int index = -1;
                        foreach (object obj in Enum.GetNames(typeof(DatumType)))
                        {
                            index = index + 1;
                            if (obj.ToString() == _DatumName)
                            {
                                _Datum.DatumType = (DatumType)index;
                                break;
                            }
                        }
                        // The counter is incremented on every pass, so it stays -1 only if
                        // DatumType has no names; a name that matches nothing leaves DatumType as
                        // new Datum() set it.
                        if (index == -1) throw (new Exception("无法识别的大地参考类型"));
                        // Spheroid child elements are read only for a UserDefine datum; for any
                        // other datum they are ignored.
                        if (_Datum.DatumType == DatumType.UserDefine)
                        {
                            foreach (XmlNode node1 in node.ChildNodes)
                            {
                                XmlElement NodeSpheroid = (XmlElement)node1;
                                string SpheroidName = NodeSpheroid.GetAttribute("Name");
                                int i = -1;
                                foreach (object obj in Enum.GetNames(typeof(SpheroidType)))
                                {
                                    i = i + 1;
                                    if (obj.ToString() == SpheroidName)
                                    {
                                        _Datum.SpheroidType = (SpheroidType)i;
                                        break;
                                    }
                                }
                                // Semi-axes are read only for a UserDefine spheroid; a missing
                                // Semimajor or Semiminor element leaves that axis unchanged.
                                if (_Datum.SpheroidType == SpheroidType.UserDefine)
                                {
                                    foreach (XmlNode node2 in node1.ChildNodes)
                                    {
                                        XmlElement Node2 = (XmlElement)node2;
                                        if (node2.Name == "Semimajor") _Datum.Equatorial = double.Parse(Node2.InnerText);
                                        if (node2.Name == "Semiminor") _Datum.Polar = double.Parse(Node2.InnerText);
                                    }
                                }
                            }
                        }
                    }
                    if (node.Name == "GeographicSetting")
                    {
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            if (node1.Name == "AngleType")
                            {
                                // AngleType is the only child element allowed here; any other
                                // element name makes the whole parse fail.
                                _GeodeticSetting.AngleType = (AngleType)Enum.Parse(typeof(AngleType), node1.InnerText);
                            }
                            else
                            {
                                throw (new Exception("坐标系统中无法识别的GeodeticSetting属性的值" + node1.Name));
                            }
                        }
                    }
                }

                // Committed only after every node was read; the identity fields come from the root
                // attributes.
                m_ID = _ID;
                // In this class OnCoordSystem is only tested for null: when a handler is attached,
                // "自定义" is appended to the loaded name, so a name "A" becomes "A自定义".
                if(OnCoordSystem!=null)
                {
                    m_Name = _Name + "自定义";
                }
                else
                    m_Name = _Name;
                m_Description = _Description;
                m_CoordSystemType = _CoordSystemType;
                m_Datum = _Datum;
                m_Projection = _Projection;
                m_GeodeticSetting = _GeodeticSetting;
                // The new Datum and Projection need binding again; without it, datum changes would
                // not reach the new projection.
                this.BindProjectionAndDatum();
            }
            catch (Exception e)
            {
                // Exceptions are passed on to the caller of the Data setter, which has already
                // stored the text.
                throw (e);
            }
        }
        /// <summary>
        /// 是否相等
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>是否相等</returns>
        public override bool Equals(object obj)
        {
            // Name, ID and Description are never compared, so two systems with different labels
            // but the same settings are equal.
            if (obj == null) return false;
            if (obj.GetType() != this.GetType())
                return false;
            CoordSystem CS = (CoordSystem)obj;
            if (CS.CoordSystemType != CoordSystemType)
                return false;
            if (!this.Datum.Equals(CS.Datum))
                return false;
            // Only the part that matters for the type is compared: the projection for Projection
            // systems and the angle setting for Geographic ones. Two projected systems that differ
            // only in AngleType are therefore equal.
            if (this.CoordSystemType == CoordSystemType.Projection)
            {
                if (!this.Projection.Equals(CS.Projection))
                    return false;
            }
            else
                if (this.CoordSystemType == CoordSystemType.Geographic)
                {
                    if (!this.GeographicSetting.Equals(CS.GeographicSetting))
                        return false;
                }
            // The datum was compared for both types above; any other CoordSystemType value is
            // equal once the type and datum match.
            return true;
        }
    }
}
