/*
 * Maps geodetic longitude and latitude to plane east and north values on an ellipsoidal normal
 * Mercator projection, and maps them back again. Parameters live in the base class's ParamData
 * array, which CreateProjectParamDatas builds. ParamChanged copies the origin longitude, standard
 * latitude, offsets and scale from that array into private fields. Every Transform overload then
 * reads those fields together with the ellipsoid constants a, b, e1 and e2. Angles enter and leave
 * in the units set by the base class's conversion factors, while L0 and B0 are kept in radians.
 * The three Transform overloads repeat the same forward and inverse formulas for one value, a
 * Points collection and a three-column array, and they hold intermediate latitude and longitude in
 * the shared B and L fields.
 */
using System;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.CoordSystem
{
    using Math = System.Math;
    /// <summary>
    /// 墨卡托投影算法类
    /// </summary>
    [Serializable]
    class Mercator : ProjectionArithmetic
    {
        #region 私有变量
        /// <summary>
        /// Working latitude and longitude for a conversion. B is also the starting guess for the
        /// next inverse iteration.
        /// </summary>
        private double B;
        private double L;
        /// <summary>
        /// Standard latitude and origin longitude, in radians once ParamChanged or
        /// CreateProjectParamDatas has set them.
        /// </summary>
        private double B0;
        private double L0;
        /// <summary>
        /// False east and north offsets, which are added to projected values.
        /// </summary>
        private double FE;
        private double FN;
        /// <summary>
        /// K0's initializer runs before the base constructor, so it is 1 even before the parameter
        /// array is read.
        /// </summary>
        private double K0 = 1;
        #endregion
        #region 公共函数
        /// <summary>
        /// Reads parameter 0 as the origin longitude and parameter 5 as the standard latitude, both
        /// in degrees, and converts them to radians; slots 2 to 4 give the east offset, north
        /// offset and scale. The central latitude and hemisphere in slots 1 and 6 are not read
        /// here. The casts throw if a value is stored as anything but a boxed double.
        /// </summary>
        protected override void ParamChanged()
        {
            L0 = (double)m_ParamDatas[0].Value;
            B0 = (double)m_ParamDatas[5].Value;
            FE = (double)m_ParamDatas[2].Value;
            FN = (double)m_ParamDatas[3].Value;
            K0 = (double)m_ParamDatas[4].Value;
            // The stored parameters are treated as degrees whatever the angle setting is, unlike
            // the values passed to Transform.
            B0 = B0 * Math.PI / 180;
            L0 = L0 * Math.PI / 180;
        }

        /// <summary>
        /// Runs inside the base constructor, before the Mercator constructor body. The slot indices
        /// 0 and 2 to 5 must stay in step with ParamChanged.
        /// </summary>
        protected override void CreateProjectParamDatas()
        {
            // All seven slots are writable. Each defaults to zero except the scale, which defaults
            // to 1.0, and the hemisphere.
            m_ParamDatas = new ParamData[7];
            #region 原点经度
            m_ParamDatas[0].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[0].ParamItem = ProjectionParameterItem.CenterLongitute;
            m_ParamDatas[0].Name = "原点经度";
            m_ParamDatas[0].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[0].Descriptions = "原点经度";
            m_ParamDatas[0].Value = 0.0;
            #endregion
            #region 中央纬度
            m_ParamDatas[1].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[1].ParamItem = ProjectionParameterItem.CenterLatitute;
            m_ParamDatas[1].Name = "中央纬度";
            m_ParamDatas[1].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[1].Descriptions = "中央纬度";
            m_ParamDatas[1].Value = 0.0;
            #endregion
            #region 东偏移
            m_ParamDatas[2].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[2].ParamItem = ProjectionParameterItem.EastDistance;
            m_ParamDatas[2].Name = "东偏移";
            m_ParamDatas[2].ParamType = ProjectionParameterType.Distance;
            m_ParamDatas[2].Descriptions = "东偏移";
            m_ParamDatas[2].Value = 0.0;
            #endregion
            #region 北偏移
            m_ParamDatas[3].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[3].ParamItem = ProjectionParameterItem.NorthDistance;
            m_ParamDatas[3].Name = "北偏移";
            m_ParamDatas[3].ParamType = ProjectionParameterType.Distance;
            m_ParamDatas[3].Descriptions = "北偏移";
            m_ParamDatas[3].Value = 0.0;
            #endregion
            #region 比例系数
            m_ParamDatas[4].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[4].ParamItem = ProjectionParameterItem.Scale;
            m_ParamDatas[4].Name = "比例系数";
            m_ParamDatas[4].ParamType = ProjectionParameterType.Scale;
            m_ParamDatas[4].Descriptions = "比例系数";
            m_ParamDatas[4].Value = 1.0;
            #endregion
            #region 标准纬度
            m_ParamDatas[5].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[5].ParamItem = ProjectionParameterItem.StandardLatitute;
            m_ParamDatas[5].Name = "标准纬度";
            m_ParamDatas[5].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[5].Descriptions = "标准纬度";
            m_ParamDatas[5].Value = 0.0;
            #endregion
            #region 两半球
            m_ParamDatas[6].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[6].ParamItem = ProjectionParameterItem.Hemisphere;
            m_ParamDatas[6].Name = "两半球";
            m_ParamDatas[6].ParamType = ProjectionParameterType.Hemisphere;
            m_ParamDatas[6].Descriptions = "两半球";
            // The hemisphere default is a string, not a double, so this slot cannot go through the
            // double casts used for the other slots.
            m_ParamDatas[6].Value = "Northern";
            #endregion
            // Seeds the working fields from these defaults so a new instance can transform before
            // any parameter is edited: L0 = B0 = 0 rad, FE = FN = 0 and K0 = 1.
            L0 = (double)m_ParamDatas[0].Value;
            B0 = (double)m_ParamDatas[5].Value;
            FE = (double)m_ParamDatas[2].Value;
            FN = (double)m_ParamDatas[3].Value;
            K0 = (double)m_ParamDatas[4].Value;
            B0 = B0 * Math.PI / 180;
            L0 = L0 * Math.PI / 180;
        }
        /// <summary>
        /// By the time this body runs, the base constructor has already called DatumChanged and
        /// CreateProjectParamDatas. The four assignments repeat what DatumChanged read, and e3
        /// keeps the value set there.
        /// </summary>
        public Mercator(Datum Datum)
            : base(Datum)
        {
            a = Datum.Equatorial;
            b = Datum.Polar;
            e1 = Datum.Eccentric1();
            e2 = Datum.Eccentric2();
        }
        public override ProjectionType ProjectionType
        {
            get { return ProjectionType.Mercator; }
        }

        public override string ProjectionName
        {
            get { return "墨卡托投影"; }
        }
        #endregion
        #region 对接口函数的实现
        /// <summary>
        /// X carries longitude and Y carries latitude on input. On forward output, X holds the
        /// east value and Y the north value. Z is always set to 0.
        /// </summary>
        public override void Transform(ref double X, ref double Y, ref double Z, TransformOption Option)
        {
            double N;
            switch (Option)
            {
                case TransformOption.GeographicToProjection:
                    L = X;
                    B = Y;
                    // m_GeographicToProjectionConst scales input angles to radians: it is π/180 in
                    // degree mode and 1 in radian mode.
                    B = B * m_GeographicToProjectionConst;
                    L = L * m_GeographicToProjectionConst;
                    // N is a²/b divided by sqrt(1 + e2²·cos²B0), multiplied by cos B0. With e2 as
                    // the second eccentricity, this is the radius of the parallel at B0, so a
                    // larger standard latitude shrinks every projected distance.
                    double gama = Math.Pow(a, 2) / b;
                    double c_N = Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(B0), 2));
                    double m_N = Math.Cos(B0);
                    N = gama / c_N * m_N;
                    // a1·a2 is tan(π/4 + B/2) corrected by ((1 − e1·sinB)/(1 + e1·sinB))^(e1/2).
                    // At B = 0 both factors are 1, the logarithm is 0 and Y equals FN. As B nears
                    // +90° the tangent grows without bound, and as B nears −90° it tends to 0, so
                    // Y diverges at both poles.
                    double a1 = Math.Tan(Math.PI / 4 + B / 2);
                    double a2 = Math.Pow((1 - e1 * Math.Sin(B)) / (1 + e1 * Math.Sin(B)), e1 / 2);
                    Y = FN + K0 * N * Math.Log(a1 * a2);
                    // Example in degree mode with L0 = 0: X = 3 gives L = 0.05236 rad, so X = FE +
                    // K0·N·0.05236.
                    X = FE + K0 * N * (L - L0);
                    Z = 0;
                    break;
                // On inverse input, X holds the east value and Y the north value; on output, X is
                // longitude and Y is latitude.
                case TransformOption.ProjectionToGeographic:
                    // The inverse recomputes the same N, so a round trip uses identical constants.
                    double gama2 = Math.Pow(a, 2) / b;
                    double c_N2 = Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(B0), 2));
                    double m_N2 = Math.Cos(B0);
                    N = gama2 / c_N2 * m_N2;
                    {
                        // Solves for latitude by fixed-point iteration. t = exp(−(Y − FN)/(K0·N))
                        // stays constant, and each pass sets B = π/2 − 2·atan(t·((1 − e1·sinB)/(1
                        // + e1·sinB))^(e1/2)), with the power written as the exp of a logarithm.
                        // The first pass starts from whatever the field B holds from an earlier
                        // call: 0 on a new instance, and a value in output units after an inverse
                        // call. The loop ends once two successive values differ by at most 1e-15.
                        double temp = 0;
                        do
                        {
                            double a11 = Math.Exp(-1 * ((Y - FN) / (K0 * N)));
                            double a22 = Math.Exp(e1 / 2 * Math.Log((1 - e1 * Math.Sin(B)) / (1 + e1 * Math.Sin(B))));
                            temp = B;
                            // Example: Y = FN gives t = 1. From B = 0 the correction factor is 1,
                            // so B = π/2 − 2·atan(1) = 0. The change is 0, and the loop stops
                            // after one pass.
                            B = Math.PI / 2 - 2 * Math.Atan(a11 * a22);
                        }
                        while (Math.Abs(B - temp) > Math.Pow(10, -15));
                    }
                    // B is converted to output units only after the loop, because the iteration
                    // works in radians.
                    B = B * m_ProjectionToGeographicConst;
                    // Longitude depends only on (X - FE)/(K0·N), because meridians are evenly spaced
                    // lines in this projection.
                    L = (X - FE) / (K0 * N) + L0;
                    // L0 is in radians, so the sum is in radians before this scaling.
                    L = L * m_ProjectionToGeographicConst;
                    X = L;
                    Y = B;
                    Z = 0;
                    break;
            }
        }

        /// <summary>
        /// Applies the same formulas as the single-value overload to each point in turn and writes
        /// the results back into the collection. Z of every point becomes 0. Each point's inverse
        /// iteration starts from the B value left by the previous point. An empty collection is
        /// left untouched.
        /// </summary>
        public override void Transform(Points Points, TransformOption Option)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                double X = Points[i].X;
                double Y = Points[i].Y;
                double Z = Points[i].Z;
                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        L = X;
                        B = Y;
                        B = B * m_GeographicToProjectionConst;
                        L = L * m_GeographicToProjectionConst;
                        double gama = Math.Pow(a, 2) / b;
                        double c_N = Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(B0), 2));
                        double m_N = Math.Cos(B0);
                        double N = gama / c_N * m_N;
                        double a1 = Math.Tan(Math.PI / 4 + B / 2);
                        double a2 = Math.Pow((1 - e1 * Math.Sin(B)) / (1 + e1 * Math.Sin(B)), e1 / 2);
                        Y = FN + K0 * N * Math.Log(a1 * a2);
                        X = FE + K0 * N * (L - L0);
                        Z = 0;
                        break;
                    case TransformOption.ProjectionToGeographic:
                        double gama2 = Math.Pow(a, 2) / b;
                        double c_N2 = Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(B0), 2));
                        double m_N2 = Math.Cos(B0);
                        double N2 = gama2 / c_N2 * m_N2;
                        {
                            double temp = 0;
                            do
                            {
                                double a11 = Math.Exp(-1 * ((Y - FN) / (K0 * N2)));
                                double a22 = Math.Exp(e1 / 2 * Math.Log((1 - e1 * Math.Sin(B)) / (1 + e1 * Math.Sin(B))));
                                temp = B;
                                B = ((Math.PI) / 2 - 2 * Math.Atan(a11 * a22));
                            }
                            while (Math.Abs(B - temp) > Math.Pow(10, -15));
                        }
                        B = B * m_ProjectionToGeographicConst;
                        L = (X - FE) / (K0 * N2) + L0;
                        L = L * m_ProjectionToGeographicConst;
                        X = L;
                        Y = B;
                        Z = 0;
                        break;
                }
                Points[i].X = X;
                Points[i].Y = Y;
                Points[i].Z = Z;
            }
        }

        public override void Transform(double[,] Vectors, TransformOption Option)
        {
            // Length counts every element, so with three columns per row it gives the row count.
            // For example, a 4×3 array has Length 12, and 4 rows are converted in place.
            for (int i = 0; i < Vectors.Length / 3; i++)
            {
                double X = Vectors[i, 0];
                double Y = Vectors[i, 1];
                double Z = Vectors[i, 2];
                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        #region 1
                        L = X;
                        B = Y;
                        B = B * m_GeographicToProjectionConst;
                        L = L * m_GeographicToProjectionConst;
                        double gama = Math.Pow(a, 2) / b;
                        double c_N = Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(B0), 2));
                        double m_N = Math.Cos(B0);
                        double N = gama / c_N * m_N;
                        double a1 = Math.Tan(Math.PI / 4 + B / 2);
                        double a2 = Math.Pow((1 - e1 * Math.Sin(B)) / (1 + e1 * Math.Sin(B)), e1 / 2);
                        Y = FN + K0 * N * Math.Log(a1 * a2);
                        X = FE + K0 * N * (L - L0);
                        Z = 0;
                        #endregion
                        break;
                    case TransformOption.ProjectionToGeographic:
                        double gama2 = Math.Pow(a, 2) / b;
                        double c_N2 = Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(B0), 2));
                        double m_N2 = Math.Cos(B0);
                        double N2 = gama2 / c_N2 * m_N2;
                        {
                            #region 2
                            double temp = 0;
                            do
                            {
                                double a11 = Math.Exp(-1 * ((Y - FN) / (K0 * N2)));
                                double a22 = Math.Exp(e1 / 2 * Math.Log((1 - e1 * Math.Sin(B)) / (1 + e1 * Math.Sin(B))));
                                temp = B;
                                B = ((Math.PI) / 2 - 2 * Math.Atan(a11 * a22));
                            }
                            while (Math.Abs(B - temp) > Math.Pow(10, -15));
                            #endregion
                        }
                        B = B * m_ProjectionToGeographicConst;
                        L = (X - FE) / (K0 * N2) + L0;
                        L = L * m_ProjectionToGeographicConst;
                        X = L;
                        Y = B;
                        Z = 0;
                        break;
                }
                Vectors[i, 0] = X;
                Vectors[i, 1] = Y;
                Vectors[i, 2] = Z;
            }
        }
        /// <summary>
        /// Equal only when B0, L0, the offsets and the scale match. The parameter arrays are
        /// compared by length only.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = obj != null && obj is Mercator;
            if (!ret) return false;
            Mercator project = obj as Mercator;
            ret = this.ProjectionType == project.ProjectionType;
            if (!ret) return false;
            // If either side has no parameter array, the result is false even when the fields
            // match.
            if (this.m_ParamDatas != null && project.m_ParamDatas != null && this.m_ParamDatas.Length == project.m_ParamDatas.Length)
            {
                // Doubles are compared exactly. Values converted from the same degree inputs
                // match, but any rounding difference makes two projections unequal.
                if (
                    this.B0 == project.B0 &&
                    this.L0 == project.L0 &&
                    this.FE == project.FE &&
                    this.FN == project.FN &&
                    this.K0 == project.K0)
                    return true;
                return false;
            }
           
            return false;
        }
        #endregion
    }
}
