/*
 * Converts coordinates between geographic longitude/latitude and Gauss-Kruger (transverse
 * Mercator) plane coordinates on the ellipsoid taken from a Datum, using truncated series in the
 * longitude offset from the central meridian. The five projection parameters live in m_ParamDatas:
 * CreateProjectParamDatas fills their defaults, and ParamChanged copies four of them into the K0,
 * L0, FE and FN fields that every formula reads. Three Transform overloads handle one point by
 * ref, a Points collection and a row-per-point double[,], repeating the same forward and inverse
 * formulas for each point independently. The fields B and L are scratch space that every point
 * overwrites.
 */
using System;
using TALDANEX;
using TALDANEX.Entities;

namespace TALDANEX.CoordSystem
{
    using Math = System.Math;
    /// <summary>
    /// Projection parameters are cached in plain fields, so the formulas never touch m_ParamDatas
    /// while transforming; those fields only change through ParamChanged or
    /// CreateProjectParamDatas.
    /// </summary>
    [Serializable]
	internal class Gauss_Kruger: ProjectionArithmetic
    {
        /// <summary>
        /// False northing, copied from parameter index 2 and added to every computed northing; the
        /// inverse subtracts it first.
        /// </summary>
        double FN;
        /// <summary>
        /// Scratch latitude and longitude, written while each point is transformed; after a call
        /// they hold the last point's values.
        /// </summary>
        double B, L;
        /// <summary>
        /// Scale factor from parameter index 4 (default 1.0). It multiplies both forward outputs
        /// and divides both inverse inputs, so a value of 0 makes the inverse divide by zero.
        /// </summary>
        double K0;
        /// <summary>
        /// Central meridian in degrees (default 87.0); every formula converts it with Math.PI / 180
        /// instead of the base-class constants.
        /// </summary>
        double L0;

        /// <summary>
        /// Re-reads the cached fields from the parameter slots after a parameter edit; the
        /// index-to-field mapping must match the order CreateProjectParamDatas uses, and index 1 is
        /// read by neither.
        /// </summary>
        protected override void ParamChanged()
		{
            this.K0 = (double)m_ParamDatas[4].Value;
            this.L0 = (double)m_ParamDatas[0].Value;
            this.FE = (double)m_ParamDatas[3].Value;
            this.FN = (double)m_ParamDatas[2].Value;
		}
        /// <summary>
        /// Builds the five parameter slots in a fixed order (0 central longitude, 1 central
        /// latitude, 2 north offset, 3 east offset, 4 scale), which ParamChanged and the caches
        /// below depend on.
        /// </summary>
        protected override void CreateProjectParamDatas()
        {
            m_ParamDatas = new ParamData[5];
            m_ParamDatas[0].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[0].ParamItem = ProjectionParameterItem.CenterLongitute;
            m_ParamDatas[0].Name = "中央经度";
            m_ParamDatas[0].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[0].Descriptions = "中央经度";
            m_ParamDatas[0].Value = 87.0;

            // No member here reads this slot, so changing the central latitude has no effect on
            // any Transform result.
            m_ParamDatas[1].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[1].ParamItem = ProjectionParameterItem.CenterLatitute;
            m_ParamDatas[1].Name = "中央纬度";
            m_ParamDatas[1].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[1].Descriptions = "中央纬度";
            m_ParamDatas[1].Value = 0.0;

            m_ParamDatas[2].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[2].ParamItem = ProjectionParameterItem.NorthDistance;
            m_ParamDatas[2].Name = "北偏移";
            m_ParamDatas[2].ParamType = ProjectionParameterType.Distance;
            m_ParamDatas[2].Descriptions = "北偏移";
            m_ParamDatas[2].Value = 0.0;

            m_ParamDatas[3].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[3].ParamItem = ProjectionParameterItem.EastDistance;
            m_ParamDatas[3].Name = "东偏移";
            m_ParamDatas[3].ParamType = ProjectionParameterType.Distance;
            m_ParamDatas[3].Descriptions = "东偏移";
            // Default false easting of 500000, so points west of the central meridian still get
            // positive eastings.
            m_ParamDatas[3].Value = 500e3;

            m_ParamDatas[4].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[4].ParamItem = ProjectionParameterItem.Scale;
            m_ParamDatas[4].Name = "比例系数";
            m_ParamDatas[4].ParamType = ProjectionParameterType.Scale;
            m_ParamDatas[4].Descriptions = "比例系数";
            m_ParamDatas[4].Value = 1.0;


            // Same copies as ParamChanged, so the cached fields agree with the defaults without
            // waiting for a parameter change.
            this.K0 = (double)m_ParamDatas[4].Value;
            this.L0 = (double)m_ParamDatas[0].Value;
            this.FE = (double)m_ParamDatas[3].Value;
            this.FN = (double)m_ParamDatas[2].Value;
        }

        /// <summary>
        /// The initializer gives 500e3 until a parameter copy from index 3 replaces it.
        /// </summary>
        double FE = 500.0E3;
        /// <summary>
        /// Reads the axes and both eccentricities from the datum; DatumChanged refreshes them later.
        /// </summary>
        public Gauss_Kruger(Datum Datum):
            base(Datum)
        {
            a = Datum.Equatorial;
            b = Datum.Polar;
            e1 = Datum.Eccentric1();
            e2 = Datum.Eccentric2();

        }

        /// <summary>
        /// Fixed projection kind; Equals compares it even though the type test already implies it.
        /// </summary>
        public override ProjectionType ProjectionType
        {
            get
            {
                return ProjectionType.Gauss_Kruger;
            }
        }
        public override string ProjectionName
        {
            get
            {
                return "高斯克吕格";
            }
        }
        /// <summary>
        /// Transforms one point in place. Forward: X is longitude and Y latitude in, easting and
        /// northing out. Inverse: the reverse. Z is set to 0 for both supported options; any other
        /// option leaves all three values untouched.
        /// </summary>
        public override void Transform(ref double X, ref double Y, ref double Z, TransformOption Option)
        {
            double P, R, Q1, Q2, Q3, Q4, Q5;
            double DegreesB;
            double DegreesL;

            switch (Option)
            {
                case TransformOption.GeographicToProjection:
                    {
                        // Longitude comes from X and latitude from Y; both are kept in the scratch
                        // fields before the outputs overwrite X and Y.
                        L = X;
                        B = Y;

                        // After this scaling B goes straight into Math.Tan, Cos and Sin, so the
                        // constant has to turn the caller's latitude unit into radians.
                        B *= m_GeographicToProjectionConst;
                        // P is tan squared of B and R is e2 squared times cos squared of B; both
                        // are used only as coefficients of the higher-order series terms. At B =
                        // 0, P = 0 and R = e2 squared.
                        P = Math.Pow(Math.Tan(B), 2.0);
                        R = Math.Pow(this.e2, 2.0) * Math.Pow(Math.Cos(B), 2.0);
                        double A;
                        // Longitude offset from the central meridian in radians, times cos(B).
                        // Example: with L0 = 87 and a point at longitude 90 on the equator,
                        // DegreesL = 3 * pi / 180 * 1, which is about 0.05236.
                        DegreesL = (L * m_GeographicToProjectionConst - this.L0 * Math.PI / 180.0) * Math.Cos(B);
                        // Q3 to Q1 are the terms of the meridian arc length series in e1, combined
                        // into Q2 as a times (Q3 - Q4 + Q5 - Q1). At B = 0 every term is 0, so Q2
                        // = 0 and the equator maps to northing FN.
                        Q3 = (1.0 - Math.Pow(e1, 2.0) / 4.0 - 3 * Math.Pow(this.e1, 4.0) / 64.0 - 5 * Math.Pow(this.e1, 6.0) / 256) * B;
                        Q4 = Math.Sin(2.0 * B) * (3 * Math.Pow(this.e1, 2.0) / 8.0 + 3 * Math.Pow(this.e1, 4.0) / 32 + 45 * Math.Pow(e1, 6.0) / 1024.0);
                        Q5 = (15 * Math.Pow(this.e1, 4.0) / 256 + 45 * Math.Pow(this.e1, 6.0) / 1024.0) * Math.Sin(4.0 * B);
                        Q1 = 35 * Math.Pow(this.e1, 6.0) / 3072 * Math.Sin(6.0 * B);
                        Q2 = this.a * (Q3 - Q4 + Q5 - Q1);

                        // Radius of curvature in the prime vertical at B; at B = 0 it equals a, so
                        // an equator point 3 degrees off the meridian gets an easting of about FE
                        // + K0 * a * 0.05236 plus the small cubic and fifth-power terms.
                        A = this.a / Math.Sqrt(1.0 - Math.Pow(this.e1, 2.0) * Math.Pow(Math.Sin(B), 2.0));
                        // Y is the northing: the meridian arc Q2 plus a tan(B) series in even
                        // powers of DegreesL, scaled by K0 and offset by FN. On the central
                        // meridian DegreesL is 0, so Y = FN + K0 * Q2.
                        Y = this.FN + this.K0 * (Q2 + A * Math.Tan(B) * (Math.Pow(DegreesL, 2.0) / 2.0 + (5.0 - P + 9.0 * R + 4.0 * Math.Pow(R, 2.0)) * Math.Pow(DegreesL, 4.0) / 24.0) + (61.0 - 58.0 * P + Math.Pow(P, 2.0) + 270.0 * R - 330.0 * P * R) * Math.Pow(DegreesL, 6.0) / 720);
                        // X is the easting: an odd-power series in DegreesL, scaled by K0 and
                        // offset by FE. With the default FE of 500e3, a point on the central
                        // meridian gets X = 500000 exactly.
                        X = FE + this.K0 * A * (DegreesL + (1 - P + R) * (Math.Pow(DegreesL, 3.0) / 6.0) + (5.0 - 18.0 * P + Math.Pow(P, 2.0) + 14.0 * R - 58.0 * P * R) * (Math.Pow(DegreesL, 5.0) / 120.0));
                        Z = 0.0;
                        break;
                    }
                case TransformOption.ProjectionToGeographic:
                    {
                        // fN is (a - b) / (a + b), the small ellipsoid constant in which the
                        // footpoint correction series is written.
                        double fN = (1.0 - this.b / this.a) / (1.0 + b / a);
                        // Meridian arc length with the false northing and scale removed; Y == FN
                        // gives M = 0, so every later latitude term starts from 0.
                        double M = (Y - this.FN) / this.K0;
                        // First estimate of the footpoint latitude: arc length divided by a times
                        // the leading coefficient of the forward arc series, giving radians.
                        DegreesB = M / (a * (1.0 - Math.Pow(e1, 2.0) / 4.0 - 3.0 * Math.Pow(e1, 4.0) / 64.0 - 5.0 * Math.Pow(e1, 6.0) / 256.0));
                        double V1 = (3.0 * fN / 2.0 - 27.0 * Math.Pow(fN, 3.0) / 32.0) * Math.Sin(2.0 * DegreesB);
                        double V2 = (21.0 * Math.Pow(fN, 2.0) / 16.0 - 55.0 * Math.Pow(fN, 4.0) / 32.0) * Math.Sin(4.0 * DegreesB);
                        double V3 = 151.0 * Math.Pow(fN, 3.0) / 96.0 * Math.Sin(6.0 * DegreesB);
                        // Footpoint latitude after the sin(2B), sin(4B) and sin(6B) corrections;
                        // with M = 0 all corrections vanish and FB = 0.
                        double FB = DegreesB + V1 + V2 + V3;
                        // V is the prime vertical radius at FB, written as (a squared / b) /
                        // sqrt(1 + e2 squared cos squared FB), and Rb below is the meridian
                        // radius. Their ratio scales the latitude correction.
                        double V = Math.Pow(this.a, 2.0) / this.b / Math.Sqrt(1.0 + Math.Pow(this.e2, 2.0) * Math.Pow(Math.Cos(FB), 2.0));
                        double q1 = this.a * (1.0 - Math.Pow(e1, 2.0));
                        double q2 = Math.Pow(1 - Math.Pow(e1, 2.0) * Math.Pow(Math.Sin(FB), 2.0), 1.5);
                        double Rb = q1 / q2;
                        double t = Math.Pow(Math.Tan(FB), 2.0);
                        double n = Math.Pow(e2, 2.0) * Math.Pow(Math.Cos(FB), 2.0);
                        // r is the easting offset from FE, in units of the scaled prime vertical
                        // radius. With X == FE, r is 0, so B = FB and L = L0.
                        double r = (X - this.FE) / (this.K0 * V);
                        V1 = Math.Pow(r, 2.0) / 2.0;
                        V2 = (5.0 + 3.0 * t + n - 9.0 * t * n) * Math.Pow(r, 4.0) / 24.0;
                        V3 = (61.0 + 90.0 * t + 45.0 * Math.Pow(t, 2.0)) * Math.Pow(r, 6.0) / 720.0;
                        // Latitude is the footpoint value minus an even-power series in r; with r
                        // = 0 it stays exactly FB.
                        B = FB - V * Math.Tan(FB) / Rb * (V1 - V2 + V3);
                        // FB is in radians, so B is taken back to the caller's units here. L0 is
                        // added in radians before the longitude is converted the same way.
                        B *= m_ProjectionToGeographicConst;

                        L = (L0 * Math.PI / 180.0 + 1 / Math.Cos(FB) * (r - (1 + 2 * t + n) * Math.Pow(r, 3.0) / 6 + (5 + 28 * t + 6 * n + 8 * t * n + 24 * Math.Pow(t, 2.0)) * Math.Pow(r, 5.0) / 120.0)) * m_ProjectionToGeographicConst;
                        // Outputs are swapped back into the caller's order: X becomes longitude
                        // and Y latitude.
                        X = L;
                        Y = B;
                        Z = 0.0;
                        break;
                    }
                // Unsupported options fall through, so X, Y and Z keep the values passed in.
                default://不应运行到本行
                    break;
            }
        }

        /// <summary>
        /// Same formulas as the single-point overload, applied to each element of Points in order
        /// and written back into it. P, R and the Q terms are reused across iterations, since every
        /// one is recomputed before use.
        /// </summary>
        public override void Transform(TALDANEX.Entities.Geometries.Points Points, TransformOption Option)
        {
            double P, R, Q1, Q2, Q3, Q4, Q5;
            // An empty collection leaves nothing changed; each point is independent, so a bad
            // point does not affect the others.
            for (int i = 0; i < Points.Count; i++)
            {
                double DegreesB, DegreesL;
                double X = Points[i].X;
                double Y = Points[i].Y;
                double Z = Points[i].Z;
                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        {
                            L = X;
                            B = Y;

                            B *= m_GeographicToProjectionConst;
                            P = Math.Pow(Math.Tan(B), 2.0);
                            R = Math.Pow(this.e2, 2.0) * Math.Pow(Math.Cos(B), 2.0);
                            double A;
                            DegreesL = (L * m_GeographicToProjectionConst - this.L0 * Math.PI / 180.0) * Math.Cos(B);// L0 is degrees 
                           
                            Q3 = (1.0 - Math.Pow(e1, 2.0) / 4.0 - 3 * Math.Pow(this.e1, 4.0) / 64.0 - 5 * Math.Pow(this.e1, 6.0) / 256) * B;
                            Q4 = Math.Sin(2.0 * B) * (3 * Math.Pow(this.e1, 2.0) / 8.0 + 3 * Math.Pow(this.e1, 4.0) / 32 + 45 * Math.Pow(e1, 6.0) / 1024.0);
                            Q5 = (15 * Math.Pow(this.e1, 4.0) / 256 + 45 * Math.Pow(this.e1, 6.0) / 1024.0) * Math.Sin(4.0 * B);
                            Q1 = 35 * Math.Pow(this.e1, 6.0) / 3072 * Math.Sin(6.0 * B);
                            Q2 = this.a * (Q3 - Q4 + Q5 - Q1);

                            A = this.a / Math.Sqrt(1.0 - Math.Pow(this.e1, 2.0) * Math.Pow(Math.Sin(B), 2.0));
                            Y = this.FN + this.K0 * (Q2 + A * Math.Tan(B) * (Math.Pow(DegreesL, 2.0) / 2.0 + (5.0 - P + 9.0 * R + 4.0 * Math.Pow(R, 2.0)) * Math.Pow(DegreesL, 4.0) / 24.0) + (61.0 - 58.0 * P + Math.Pow(P, 2.0) + 270.0 * R - 330.0 * P * R) * Math.Pow(DegreesL, 6.0) / 720);
                            X = FE + this.K0 * A * (DegreesL + (1 - P + R) * (Math.Pow(DegreesL, 3.0) / 6.0) + (5.0 - 18.0 * P + Math.Pow(P, 2.0) + 14.0 * R - 58.0 * P * R) * (Math.Pow(DegreesL, 5.0) / 120.0));
                            Z = 0.0;
                            break;
                        }
                    case TransformOption.ProjectionToGeographic:
                        {
                            double fN = (1.0 - this.b / this.a) / (1.0 + b / a);
                            double M = (Y - this.FN) / this.K0;
                            DegreesB = M / (a * (1.0 - Math.Pow(e1, 2.0) / 4.0 - 3.0 * Math.Pow(e1, 4.0) / 64.0 - 5.0 * Math.Pow(e1, 6.0) / 256.0));
                            double V1 = (3.0 * fN / 2.0 - 27.0 * Math.Pow(fN, 3.0) / 32.0) * Math.Sin(2.0 * DegreesB);
                            double V2 = (21.0 * Math.Pow(fN, 2.0) / 16.0 - 55.0 * Math.Pow(fN, 4.0) / 32.0) * Math.Sin(4.0 * DegreesB);
                            double V3 = 151.0 * Math.Pow(fN, 3.0) / 96.0 * Math.Sin(6.0 * DegreesB);
                            double FB = DegreesB + V1 + V2 + V3;
                            double V = Math.Pow(this.a, 2.0) / this.b / Math.Sqrt(1.0 + Math.Pow(this.e2, 2.0) * Math.Pow(Math.Cos(FB), 2.0));
                            double q1 = this.a * (1.0 - Math.Pow(e1, 2.0));
                            double q2 = Math.Pow(1 - Math.Pow(e1, 2.0) * Math.Pow(Math.Sin(FB), 2.0), 1.5);
                            double Rb = q1 / q2;
                            double t = Math.Pow(Math.Tan(FB), 2.0);
                            double n = Math.Pow(e2, 2.0) * Math.Pow(Math.Cos(FB), 2.0);
                            double r = (X - this.FE) / (this.K0 * V);
                            V1 = Math.Pow(r, 2.0) / 2.0;
                            V2 = (5.0 + 3.0 * t + n - 9.0 * t * n) * Math.Pow(r, 4.0) / 24.0;
                            V3 = (61.0 + 90.0 * t + 45.0 * Math.Pow(t, 2.0)) * Math.Pow(r, 6.0) / 720.0;
                            B = FB - V * Math.Tan(FB) / Rb * (V1 - V2 + V3);
                            B *= m_ProjectionToGeographicConst;

                            L = (L0 * Math.PI / 180.0 + 1 / Math.Cos(FB) * (r - (1 + 2 * t + n) * Math.Pow(r, 3.0) / 6 + (5 + 28 * t + 6 * n + 8 * t * n + 24 * Math.Pow(t, 2.0)) * Math.Pow(r, 5.0) / 120.0)) * m_ProjectionToGeographicConst;
                            X = L;
                            Y = B;
                            Z = 0.0;
                            break;
                        }
                    default://不应运行到本行
                        break;
                }
                // Values are written back for every option; for an unsupported option they are the
                // values just read, so the point is unchanged.
                Points[i].X = X;
                Points[i].Y = Y;
                Points[i].Z = Z;
            }
        }
        /// <summary>
        /// Array form: each row holds one point as x, y, z in columns 0 to 2, transformed in place
        /// with the same formulas as the other overloads.
        /// </summary>
        public override void Transform(double[,] Vectors, TransformOption Option)
        {
            double P, R, Q1, Q2, Q3, Q4, Q5;
            // The row count comes from the total element count divided by 3. For example, a 4 by 3
            // array has Length 12, so rows 0 to 3 are processed.
            for (int i = 0; i < Vectors.Length / 3; i++)
            {
                double DegreesB, DegreesL;
                double X = Vectors[i, 0];
                double Y = Vectors[i, 1];
                double Z = Vectors[i, 2];
                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        {
                            L = X;
                            B = Y;

                            B *= m_GeographicToProjectionConst;
                            P = Math.Pow(Math.Tan(B), 2.0);
                            R = Math.Pow(this.e2, 2.0) * Math.Pow(Math.Cos(B), 2.0);
                            double A;
                            DegreesL = (L * m_GeographicToProjectionConst - this.L0 * Math.PI / 180.0) * Math.Cos(B);

                            Q3 = (1.0 - Math.Pow(e1, 2.0) / 4.0 - 3 * Math.Pow(this.e1, 4.0) / 64.0 - 5 * Math.Pow(this.e1, 6.0) / 256) * B;
                            Q4 = Math.Sin(2.0 * B) * (3 * Math.Pow(this.e1, 2.0) / 8.0 + 3 * Math.Pow(this.e1, 4.0) / 32 + 45 * Math.Pow(e1, 6.0) / 1024.0);
                            Q5 = (15 * Math.Pow(this.e1, 4.0) / 256 + 45 * Math.Pow(this.e1, 6.0) / 1024.0) * Math.Sin(4.0 * B);
                            Q1 = 35 * Math.Pow(this.e1, 6.0) / 3072 * Math.Sin(6.0 * B);
                            Q2 = this.a * (Q3 - Q4 + Q5 - Q1);

                            A = this.a / Math.Sqrt(1.0 - Math.Pow(this.e1, 2.0) * Math.Pow(Math.Sin(B), 2.0));
                            Y = this.FN + this.K0 * (Q2 + A * Math.Tan(B) * (Math.Pow(DegreesL, 2.0) / 2.0 + (5.0 - P + 9.0 * R + 4.0 * Math.Pow(R, 2.0)) * Math.Pow(DegreesL, 4.0) / 24.0) + (61.0 - 58.0 * P + Math.Pow(P, 2.0) + 270.0 * R - 330.0 * P * R) * Math.Pow(DegreesL, 6.0) / 720);
                            X = FE + this.K0 * A * (DegreesL + (1 - P + R) * (Math.Pow(DegreesL, 3.0) / 6.0) + (5.0 - 18.0 * P + Math.Pow(P, 2.0) + 14.0 * R - 58.0 * P * R) * (Math.Pow(DegreesL, 5.0) / 120.0));
                            Z = 0.0;
                            break;
                        }
                    case TransformOption.ProjectionToGeographic:
                        {
                            double fN = (1.0 - this.b / this.a) / (1.0 + b / a);
                            double M = (Y - this.FN) / this.K0;
                            DegreesB = M / (a * (1.0 - Math.Pow(e1, 2.0) / 4.0 - 3.0 * Math.Pow(e1, 4.0) / 64.0 - 5.0 * Math.Pow(e1, 6.0) / 256.0));
                            double V1 = (3.0 * fN / 2.0 - 27.0 * Math.Pow(fN, 3.0) / 32.0) * Math.Sin(2.0 * DegreesB);
                            double V2 = (21.0 * Math.Pow(fN, 2.0) / 16.0 - 55.0 * Math.Pow(fN, 4.0) / 32.0) * Math.Sin(4.0 * DegreesB);
                            double V3 = 151.0 * Math.Pow(fN, 3.0) / 96.0 * Math.Sin(6.0 * DegreesB);
                            double FB = DegreesB + V1 + V2 + V3;
                            double V = Math.Pow(this.a, 2.0) / this.b / Math.Sqrt(1.0 + Math.Pow(this.e2, 2.0) * Math.Pow(Math.Cos(FB), 2.0));
                            double q1 = this.a * (1.0 - Math.Pow(e1, 2.0));
                            double q2 = Math.Pow(1 - Math.Pow(e1, 2.0) * Math.Pow(Math.Sin(FB), 2.0), 1.5);
                            double Rb = q1 / q2;
                            double t = Math.Pow(Math.Tan(FB), 2.0);
                            double n = Math.Pow(e2, 2.0) * Math.Pow(Math.Cos(FB), 2.0);
                            double r = (X - this.FE) / (this.K0 * V);
                            V1 = Math.Pow(r, 2.0) / 2.0;
                            V2 = (5.0 + 3.0 * t + n - 9.0 * t * n) * Math.Pow(r, 4.0) / 24.0;
                            V3 = (61.0 + 90.0 * t + 45.0 * Math.Pow(t, 2.0)) * Math.Pow(r, 6.0) / 720.0;
                            B = FB - V * Math.Tan(FB) / Rb * (V1 - V2 + V3);
                            B *= m_ProjectionToGeographicConst;

                            L = (L0 * Math.PI / 180.0 + 1 / Math.Cos(FB) * (r - (1 + 2 * t + n) * Math.Pow(r, 3.0) / 6 + (5 + 28 * t + 6 * n + 8 * t * n + 24 * Math.Pow(t, 2.0)) * Math.Pow(r, 5.0) / 120.0)) * m_ProjectionToGeographicConst;
                            X = L;
                            Y = B;
                            Z = 0.0;
                            break;
                        }
                    // Unrecognised options copy each row back unchanged.
                    default:
                        break;
                }
                Vectors[i, 0] = X;
                Vectors[i, 1] = Y;
                Vectors[i, 2] = Z;
            }
        }
        /// <summary>
        /// Equality rests on the concrete type, the projection kind, the parameter array lengths
        /// and the four cached values K0, L0, FE and FN. Datum axes and the central latitude slot
        /// take no part, so two instances differing only there compare equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            bool bEquals = (obj != null) && (obj is Gauss_Kruger);
            if (!bEquals)
            {
                return (false);
            }
            Gauss_Kruger otherProjection = (obj) as Gauss_Kruger;
            bEquals = this.ProjectionType == otherProjection.ProjectionType;
            if (!bEquals)
            {
                return (false);
            }
            // Both parameter arrays must exist and have the same length. An instance whose array
            // is null is never equal to anything, even to an instance in the same state.
            bEquals = (this.m_ParamDatas != null) && (otherProjection.m_ParamDatas != null) && (this.m_ParamDatas.Length == otherProjection.m_ParamDatas.Length);
            if (bEquals)
            {
                // Exact floating-point comparison: a central meridian of 87.0 and one of
                // 87.0000001 compare unequal.
                bEquals = (
                           (this.K0 == otherProjection.K0) &&
                           (this.L0 == otherProjection.L0) &&
                           (this.FE == otherProjection.FE) &&
                           (this.FN == otherProjection.FN)
                           );
                if (bEquals)
                    return true;
                else
                    return false;
            }
            else
                return (false);

        }





    }
}
