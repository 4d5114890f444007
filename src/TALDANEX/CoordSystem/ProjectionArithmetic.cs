/*
 * Base for projection algorithms. It holds the ellipsoid constants read from a Datum, the factors
 * that convert between the caller's angle unit and radians, and the ParamData array that each
 * subclass fills. The constructor reads the datum, has the subclass build its parameters, and then
 * wraps that array in ParamsDatas views for values, names, types, descriptions and access.
 * Subclasses turn those parameters into working fields in ParamChanged and implement the three
 * Transform overloads.
 */
using System;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.CoordSystem
{
    using Math = System.Math;
    [Serializable]
    public abstract class ProjectionArithmetic : IProjectionParameters
    {
        protected double a;
        protected double b;
        protected double d;
        protected double e1;
        protected double e2;
        protected double e3;

        /// <summary>
        /// Multipliers applied to geographic angles on the way in and on the way out. As unassigned
        /// doubles they are 0 until set.
        /// </summary>
        protected double m_GeographicToProjectionConst;
        protected double m_ProjectionToGeographicConst;

        protected Datum m_Datum;
        internal GeographicSetting m_GeodeticSetting;
        protected abstract void ParamChanged();
        protected abstract void CreateProjectParamDatas();
        public abstract ProjectionType ProjectionType { get; }

        public abstract string ProjectionName { get; }
        internal void OnDatumChanged(Datum datumn)
        {
            m_Datum = datumn;
            DatumChanged();
        }
        internal void OnParamChanged()
        {
            ParamChanged();
        }
        internal void UpdateProjectionGeographicConst()
        {
            // m_GeodeticSetting must be assigned before this runs. An AngleType other than Degree
            // or Radian leaves both factors unchanged.
            if (m_GeodeticSetting.AngleType == TALDANEX.Types.Angle.AngleType.Degree)
            {
                this.m_GeographicToProjectionConst = Math.PI / 180;
                this.m_ProjectionToGeographicConst = 180 / Math.PI;
            }
            else if (m_GeodeticSetting.AngleType == TALDANEX.Types.Angle.AngleType.Radian)
            {
                this.m_GeographicToProjectionConst = 1;
                this.m_ProjectionToGeographicConst = 1;
            }
        }
        /// <summary>
        /// Subclasses can override this to derive extra constants. It runs from the constructor
        /// before CreateProjectParamDatas, and again on every datum change.
        /// </summary>
        protected virtual void DatumChanged()
        {
            a = m_Datum.Equatorial;
            b = m_Datum.Polar;
            e1 = m_Datum.Eccentric1();
            e2 = m_Datum.Eccentric2();
            e3 = m_Datum.Eccentric3();
        }
        #region 属性
        private ParamsDatas<ProjectionParameterType> m_Types = null;

        private ParamsDatas<object> m_Values = null;

        private ParamsDatas<string> m_Names = null;

        private ParamsDatas<string> m_Descriptions = null;

        private ParamsDatas<ProjectionParameterAccess> m_Access = null;

        public ParamData[] m_ParamDatas = null;

        #endregion
        /// <summary>
        /// The order matters. CreateProjectParamDatas is a virtual call made before the subclass
        /// constructor body, so an override can rely on the ellipsoid constants and on field
        /// initializers, but not on anything the subclass constructor sets. The ParamsDatas views
        /// are created only after m_ParamDatas exists.
        /// </summary>
        public ProjectionArithmetic(Datum Datum)
        {
            m_Datum = Datum;
            DatumChanged();
            CreateProjectParamDatas();
            m_Values = new ParamsDatas<object>(this, ParamItemType.ParamValue);
            m_Names = new ParamsDatas<string>(this, ParamItemType.ParamName);
            m_Types = new ParamsDatas<ProjectionParameterType>(this, ParamItemType.ParamType);
            m_Descriptions = new ParamsDatas<string>(this, ParamItemType.Descriptions);
            m_Access = new ParamsDatas<ProjectionParameterAccess>(this, ParamItemType.ParamAccess);
        }
        #region 集合数据
        /// <summary>
        /// 参数类型
        /// </summary>
        public ParamsDatas<ProjectionParameterType> Types
        {
            get { return m_Types; }
        }
        /// <summary>
        /// 参数值
        /// </summary>
        public ParamsDatas<object> Values
        {
            get { return m_Values; }
            set { m_Values = value; }
        }
        /// <summary>
        /// 参数名称
        /// </summary>
        public ParamsDatas<string> Names
        {
            get { return m_Names; }
        }
        /// <summary>
        /// 参数描述
        /// </summary>
        public ParamsDatas<string> Descriptions
        {
            get { return m_Descriptions; }
        }
        /// <summary>
        /// 参数访问度
        /// </summary>
        public ParamsDatas<ProjectionParameterAccess> Access
        {
            get { return m_Access; }
        }
        /// <summary>
        /// 参数数量
        /// </summary>
        public int Count
        {
            // Reflects the array built by the subclass; for Mercator this is 7.
            get { return m_ParamDatas.Length; }
        }
        #endregion
        #region 投影/地理转投影/地理
        public abstract void Transform(ref double X, ref double Y, ref double Z, TransformOption Option);

        public abstract void Transform(Points Points, TransformOption Option);

        public abstract void Transform(double[,] Vectors, TransformOption Option);
        #endregion
    }
}
