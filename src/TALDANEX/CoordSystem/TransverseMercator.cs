/*
 * Implements the transverse Mercator projection on ProjectionArithmetic, converting between
 * geographic angles and projected distances with truncated power series. CreateProjectParamDatas
 * builds five parameter records with defaults and copies the ones the formulas read into plain
 * double fields; ParamChanged repeats that copy, so the formulas never touch the boxed records.
 * Three Transform overloads run the same forward and inverse series on one coordinate, on each
 * point of a Points collection, or on each row of an n×3 array, overwriting X and Y in place and
 * passing Z through.
 */
using TALDANEX.Entities.Geometries;
using System;

namespace TALDANEX.CoordSystem
{
    using Math = System.Math;
    /// <summary>
    /// 横轴墨卡托投影
    /// </summary>
    [Serializable]
    internal class TransverseMercator : ProjectionArithmetic
    {
        /// <summary>
        /// Cached parameters: K0 is the scale factor, FE and FN are the offsets added to projected
        /// X and Y, L0 is the central longitude as stored, and L0_ is that value in radians (87
        /// becomes about 1.5184).
        /// </summary>
        double K0, FE, FN, L0, L0_;
        /// <summary>
        /// Reads by fixed positions 0, 2, 3 and 4, so it depends on the order
        /// CreateProjectParamDatas uses. Each cast unboxes, so a value stored as anything but
        /// double, such as an int 500000, throws InvalidCastException.
        /// </summary>
        void ApplyParamChanged()
        {
            L0 = (double)m_ParamDatas[0].Value;
            L0_ = L0 * Math.PI / 180;
            FN = (double)m_ParamDatas[2].Value;
            FE = (double)m_ParamDatas[3].Value;
            K0 = (double)m_ParamDatas[4].Value;
        }
        protected override void ParamChanged()
        {
            ApplyParamChanged();
        }
        protected override void CreateProjectParamDatas()
        {
            // Items with no record here, such as Zone or Hemisphere, make the ParamsDatas item
            // indexer throw for this projection.
            m_ParamDatas = new ParamData[5];

            m_ParamDatas[0].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[0].ParamItem = ProjectionParameterItem.CenterLongitute;
            m_ParamDatas[0].Name = "中央经度";
            m_ParamDatas[0].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[0].Descriptions = "中央经度";
            // The .0 matters: a bare 87 would box an int and break the unboxing in
            // ApplyParamChanged.
            m_ParamDatas[0].Value = 87.0;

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
            m_ParamDatas[3].Value = 500000.0;

            m_ParamDatas[4].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[4].ParamItem = ProjectionParameterItem.Scale;
            m_ParamDatas[4].Name = "比例系数";
            m_ParamDatas[4].ParamType = ProjectionParameterType.Scale;
            m_ParamDatas[4].Descriptions = "比例系数";
            m_ParamDatas[4].Value = 0.9996;

            // Fills the cached fields at once, so a Transform that runs before any edit uses these
            // defaults. With K0 left at 0, the inverse would divide by zero and yield infinities
            // or NaN.
            ApplyParamChanged();
        }

        public TransverseMercator(Datum Datum) : base(Datum) { }

        public override ProjectionType ProjectionType => ProjectionType.TransverseMercator;
        public override string ProjectionName => "横轴墨卡托";
        /// <summary>
        /// Converts one coordinate in place. Option picks the direction, and any other option
        /// leaves all three values as they were; Z is never changed.
        /// </summary>
        public override void Transform(ref double X, ref double Y, ref double Z, TransformOption Option)
        {
            switch (Option)
            {
                case TransformOption.GeographicToProjection:
                    {
                        double j, b, n, m, l;
                        // After scaling by m_GeographicToProjectionConst, Lon and Lat are used as
                        // radians, the unit Math's trig functions take, and Lon is compared with
                        // L0_, which is already in radians.
                        var Lon = X * m_GeographicToProjectionConst;
                        var Lat = Y * m_GeographicToProjectionConst;
                        // Here b is a local that hides the member b the inverse branch uses. l is
                        // the longitude difference scaled by cos(Lat).
                        j = Math.Pow(Math.Tan(Lat), 2);
                        b = Math.Pow(e2, 2) * Math.Pow(Math.Cos(Lat), 2);
                        l = (Lon - L0_) * Math.Cos(Lat);
                        // a1 to a4 form a sine series in Lat with coefficients in even powers of
                        // e1. Scaled by a, they give m, which is 0 at Lat = 0.
                        var a1 = (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256) * Lat;
                        var a2 = Math.Sin(2 * Lat) * (3 * Math.Pow(e1, 2) / 8 + 3 * Math.Pow(e1, 4) / 32 + 45 * Math.Pow(e1, 6) / 1024);
                        var a3 = (15 * Math.Pow(e1, 4) / 256 + 45 * Math.Pow(e1, 6) / 1024) * Math.Sin(4 * Lat);
                        var a4 = 35 * Math.Pow(e1, 6) / 3072 * Math.Sin(6 * Lat);
                        m = a * (a1 - a2 + a3 - a4);
                        n = a / (Math.Sqrt(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(Lat), 2)));
                        var v1 = n * Math.Tan(Lat) * (Math.Pow(l, 2) / 2 + (5 - j + 9 * b + 4 * Math.Pow(b, 2)) * Math.Pow(l, 4) / 24);
                        var v2 = (61 - 58 * j + Math.Pow(j, 2) + 600 * b - 330 * Math.Pow(e2, 2)) * Math.Pow(l, 6) / 720;
                        // At Lon = L0_, l is 0, so v1 and v2 vanish and Y = FN + K0 * m; at Lat =
                        // 0 as well, Y equals FN.
                        Y = FN + K0 * (m + v1 + v2);
                        // Easting is n times an odd series in l (powers 1, 3 and 5), so l = 0
                        // gives X = FE exactly. Equal offsets east and west land equally far above
                        // and below FE.
                        var v3 = l + (1 - j + b) * (Math.Pow(l, 3) / 6);
                        var v4 = (5 - 18 * j + Math.Pow(j, 2) + 72 * b - 58 * Math.Pow(e2, 2)) * (Math.Pow(l, 5) / 120);
                        X = FE + K0 * n * (v3 + v4);
                    }
                    break;
                case TransformOption.ProjectionToGeographic:
                    {
                        double i, r, p, h, j, d, g, k;
                        // Removes the false northing and scale, then divides by a times a1's
                        // leading coefficient to get r. The e3 sine series v1 to v3 then corrects
                        // r into p.
                        i = (Y - FN) / K0;
                        var r1 = 1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256;
                        r = i / (a * r1);
                        var v1 = (3 * e3 / 2 - 27 * Math.Pow(e3, 3) / 32) * Math.Sin(2 * r);
                        var v2 = (21 * Math.Pow(e3, 2) / 16 - 55 * Math.Pow(e3, 4) / 32) * Math.Sin(4 * r);
                        var v3 = 151 * Math.Pow(e3, 3) / 96 * Math.Sin(6 * r);
                        p = r + v1 + v2 + v3;
                        // This b is the member, not the forward branch's local; C, j, h and d are
                        // all evaluated at p.
                        var C = Math.Pow(a, 2) / b / Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(p), 2));
                        var M1 = a * (1 - Math.Pow(e1, 2));
                        var M2 = Math.Pow(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(p), 2), 3 / 2.0);
                        j = M1 / M2;
                        h = Math.Pow(Math.Tan(p), 2);
                        d = Math.Pow(e2, 2) * Math.Pow(Math.Cos(p), 2);
                        // At X = FE, Y1 is 0 and every v term vanishes, so the point maps to
                        // latitude p on longitude L0_, both scaled. With Y = FN too, p is 0.
                        var Y1 = (X - FE) / (K0 * C);
                        v1 = Y1 * Y1 / 2;
                        v2 = (5 + 3 * h + 10 * d - 4 * d * d - 9 * Math.Pow(e2, 2)) * Math.Pow(Y1, 4) / 24;
                        v3 = (61 + 90 * h + 298 * d + 45 * h * h - 252 * Math.Pow(e2, 2) - 3 * d * d) * Math.Pow(Y1, 6) / 720;

                        // g is scaled right away; the longitude below uses p, not g, so that order
                        // is harmless.
                        g = p - (C * Math.Tan(p)) / j * (v1 - v2 + v3);

                        g *= m_ProjectionToGeographicConst;
                        var v4 = Y1 - (1 + 2 * h + d) * Math.Pow(Y1, 3) / 6;
                        var v5 = (5 + 28 * h - 2 * d - 3 * d * d + 8 * Math.Pow(e2, 2) + 24 * h * h) * Math.Pow(Y1, 5) / 120;
                        // Longitude divides an odd series in Y1 by cos(p); as p nears ±π/2, the
                        // result grows without bound.
                        k = (L0_ + (1 / Math.Cos(p)) * (v4 + v5)) * m_ProjectionToGeographicConst;
                        X = k;
                        Y = g;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Repeats the single-coordinate formulas inline for every point in order, so all three
        /// copies must change together to keep their results identical. An empty collection is left
        /// untouched.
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
                        {
                            double j, b, n, m, l;
                            var Lon = X * m_GeographicToProjectionConst;
                            var Lat = Y * m_GeographicToProjectionConst;
                            j = Math.Pow(Math.Tan(Lat), 2);
                            b = Math.Pow(e2, 2) * Math.Pow(Math.Cos(Lat), 2);
                            l = (Lon - L0_) * Math.Cos(Lat);
                            var a1 = (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256) * Lat;
                            var a2 = Math.Sin(2 * Lat) * (3 * Math.Pow(e1, 2) / 8 + 3 * Math.Pow(e1, 4) / 32 + 45 * Math.Pow(e1, 6) / 1024);
                            var a3 = (15 * Math.Pow(e1, 4) / 256 + 45 * Math.Pow(e1, 6) / 1024) * Math.Sin(4 * Lat);
                            var a4 = 35 * Math.Pow(e1, 6) / 3072 * Math.Sin(6 * Lat);
                            m = a * (a1 - a2 + a3 - a4);
                            n = a / (Math.Sqrt(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(Lat), 2)));
                            var v1 = n * Math.Tan(Lat) * (Math.Pow(l, 2) / 2 + (5 - j + 9 * b + 4 * Math.Pow(b, 2)) * Math.Pow(l, 4) / 24);
                            var v2 = (61 - 58 * j + Math.Pow(j, 2) + 600 * b - 330 * Math.Pow(e2, 2)) * Math.Pow(l, 6) / 720;
                            Y = FN + K0 * (m + v1 + v2);
                            var v3 = l + (1 - j + b) * (Math.Pow(l, 3) / 6);
                            var v4 = (5 - 18 * j + Math.Pow(j, 2) + 72 * b - 58 * Math.Pow(e2, 2)) * (Math.Pow(l, 5) / 120);
                            X = FE + K0 * n * (v3 + v4);
                        }
                        break;
                    case TransformOption.ProjectionToGeographic:
                        {
                            double s, r, p, h, j, d, g, k;
                            // s takes the role i has in the single-coordinate overload, because i
                            // is the loop counter here.
                            s = (Y - FN) / K0;
                            var r1 = 1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256;
                            r = s / (a * r1);
                            var v1 = (3 * e3 / 2 - 27 * Math.Pow(e3, 3) / 32) * Math.Sin(2 * r);
                            var v2 = (21 * Math.Pow(e3, 2) / 16 - 55 * Math.Pow(e3, 4) / 32) * Math.Sin(4 * r);
                            var v3 = 151 * Math.Pow(e3, 3) / 96 * Math.Sin(6 * r);
                            p = r + v1 + v2 + v3;
                            var C = Math.Pow(a, 2) / b / Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(p), 2));
                            var M1 = a * (1 - Math.Pow(e1, 2));
                            var M2 = Math.Pow(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(p), 2), 3 / 2.0);
                            j = M1 / M2;
                            h = Math.Pow(Math.Tan(p), 2);
                            d = Math.Pow(e2, 2) * Math.Pow(Math.Cos(p), 2);
                            var Y1 = (X - FE) / (K0 * C);
                            v1 = Y1 * Y1 / 2;
                            v2 = (5 + 3 * h + 10 * d - 4 * d * d - 9 * Math.Pow(e2, 2)) * Math.Pow(Y1, 4) / 24;
                            v3 = (61 + 90 * h + 298 * d + 45 * h * h - 252 * Math.Pow(e2, 2) - 3 * d * d) * Math.Pow(Y1, 6) / 720;

                            g = p - (C * Math.Tan(p)) / j * (v1 - v2 + v3);

                            g *= m_ProjectionToGeographicConst;
                            var v4 = Y1 - (1 + 2 * h + d) * Math.Pow(Y1, 3) / 6;
                            var v5 = (5 + 28 * h - 2 * d - 3 * d * d + 8 * Math.Pow(e2, 2) + 24 * h * h) * Math.Pow(Y1, 5) / 120;
                            k = (L0_ + (1 / Math.Cos(p)) * (v4 + v5)) * m_ProjectionToGeographicConst;
                            X = k;
                            Y = g;
                        }
                        break;
                    default:
                        break;
                }
                // The write-back sits after the switch, so an unrecognized Option rewrites each
                // point with its own values.
                Points[i].X = X;
                Points[i].Y = Y;
                Points[i].Z = Z;
            }
        }
        /// <summary>
        /// Treats Vectors as n rows of X, Y and Z: Length / 3 gives the row count, so a 4×3 array
        /// (Length 12) gives 4 rows. A 4×2 array gives 2 rows, and reading [0, 2] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override void Transform(double[,] Vectors, TransformOption Option)
        {
            for (int i = 0; i < Vectors.Length / 3; i++)
            {
                double X = Vectors[i, 0];
                double Y = Vectors[i, 1];
                double Z = Vectors[i, 2];

                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        {
                            double j, b, n, m, l;
                            var Lon = X * m_GeographicToProjectionConst;
                            var Lat = Y * m_GeographicToProjectionConst;
                            j = Math.Pow(Math.Tan(Lat), 2);
                            b = Math.Pow(e2, 2) * Math.Pow(Math.Cos(Lat), 2);
                            l = (Lon - L0_) * Math.Cos(Lat);
                            var a1 = (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256) * Lat;
                            var a2 = Math.Sin(2 * Lat) * (3 * Math.Pow(e1, 2) / 8 + 3 * Math.Pow(e1, 4) / 32 + 45 * Math.Pow(e1, 6) / 1024);
                            var a3 = (15 * Math.Pow(e1, 4) / 256 + 45 * Math.Pow(e1, 6) / 1024) * Math.Sin(4 * Lat);
                            var a4 = 35 * Math.Pow(e1, 6) / 3072 * Math.Sin(6 * Lat);
                            m = a * (a1 - a2 + a3 - a4);
                            n = a / (Math.Sqrt(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(Lat), 2)));
                            var v1 = n * Math.Tan(Lat) * (Math.Pow(l, 2) / 2 + (5 - j + 9 * b + 4 * Math.Pow(b, 2)) * Math.Pow(l, 4) / 24);
                            var v2 = (61 - 58 * j + Math.Pow(j, 2) + 600 * b - 330 * Math.Pow(e2, 2)) * Math.Pow(l, 6) / 720;
                            Y = FN + K0 * (m + v1 + v2);
                            var v3 = l + (1 - j + b) * (Math.Pow(l, 3) / 6);
                            var v4 = (5 - 18 * j + Math.Pow(j, 2) + 72 * b - 58 * Math.Pow(e2, 2)) * (Math.Pow(l, 5) / 120);
                            X = FE + K0 * n * (v3 + v4);
                        }
                        break;
                    case TransformOption.ProjectionToGeographic:
                        {
                            double s, r, p, h, j, d, g, k;
                            s = (Y - FN) / K0;
                            var r1 = 1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256;
                            r = s / (a * r1);
                            var v1 = (3 * e3 / 2 - 27 * Math.Pow(e3, 3) / 32) * Math.Sin(2 * r);
                            var v2 = (21 * Math.Pow(e3, 2) / 16 - 55 * Math.Pow(e3, 4) / 32) * Math.Sin(4 * r);
                            var v3 = 151 * Math.Pow(e3, 3) / 96 * Math.Sin(6 * r);
                            p = r + v1 + v2 + v3;
                            var C = Math.Pow(a, 2) / b / Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(p), 2));
                            var M1 = a * (1 - Math.Pow(e1, 2));
                            var M2 = Math.Pow(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(p), 2), 3 / 2.0);
                            j = M1 / M2;
                            h = Math.Pow(Math.Tan(p), 2);
                            d = Math.Pow(e2, 2) * Math.Pow(Math.Cos(p), 2);
                            var Y1 = (X - FE) / (K0 * C);
                            v1 = Y1 * Y1 / 2;
                            v2 = (5 + 3 * h + 10 * d - 4 * d * d - 9 * Math.Pow(e2, 2)) * Math.Pow(Y1, 4) / 24;
                            v3 = (61 + 90 * h + 298 * d + 45 * h * h - 252 * Math.Pow(e2, 2) - 3 * d * d) * Math.Pow(Y1, 6) / 720;

                            g = p - (C * Math.Tan(p)) / j * (v1 - v2 + v3);

                            g *= m_ProjectionToGeographicConst;
                            var v4 = Y1 - (1 + 2 * h + d) * Math.Pow(Y1, 3) / 6;
                            var v5 = (5 + 28 * h - 2 * d - 3 * d * d + 8 * Math.Pow(e2, 2) + 24 * h * h) * Math.Pow(Y1, 5) / 120;
                            k = (L0_ + (1 / Math.Cos(p)) * (v4 + v5)) * m_ProjectionToGeographicConst;
                            X = k;
                            Y = g;
                        }
                        break;
                    default:
                        break;
                }
                Vectors[i, 0] = X;
                Vectors[i, 1] = Y;
                Vectors[i, 2] = Z;
            }
        }

        /// <summary>
        /// Instances are equal when both are TransverseMercator, both parameter arrays exist with
        /// equal lengths, and the five cached fields match under ==. A NaN in any cached field
        /// makes an instance unequal even to itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            TransverseMercator arg = null;
            if (obj == null || !(obj is TransverseMercator))
                return false;

            arg = (TransverseMercator)obj;
            if (this.ProjectionType != arg.ProjectionType)
                return false;

            // Two instances that both lack parameter arrays are also unequal.
            if (this.m_ParamDatas != null && arg.m_ParamDatas != null)
            {
                if (this.m_ParamDatas.Length == arg.m_ParamDatas.Length)
                {
                    if ((this.K0 == arg.K0) && (this.L0 == arg.L0) &&
                        (this.L0_ == arg.L0_) && (this.FE == arg.FE) &&
                        (this.FN == arg.FN))
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }
    }
}
