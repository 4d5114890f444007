/*
 * Projects geographic coordinates to UTM grid values and back, using series expansions on the
 * ellipsoid taken from the Datum given to the constructor. Parameters live in the seven-entry
 * m_ParamDatas array built by CreateProjectParamDatas. ParamChanged reads scale, band width, zone
 * and offsets from it into the K0, d, FE and FN fields and writes back the central longitude. Each
 * Transform overload works out zone and central meridian per coordinate through CalcZoneAndLO
 * rather than from the stored zone, and in both directions overwrites the FE field, so forward
 * eastings have the zone number added in millions. The three overloads repeat the same forward and
 * inverse formulas for one coordinate, a Points collection and an array of rows.
 */
using System;
using System.Xml.Linq;
using TALDANEX.Entities.Geometries;
namespace TALDANEX.CoordSystem
{
    using Math = System.Math;
    [Serializable]
    class UTM:ProjectionArithmetic
    {
        /// <summary>
        /// Reloads the working fields from the parameter array and recomputes the central longitude
        /// at index 0 from zone and band width. With d = 6 and zone 15, LO = 6·15 − 3 = 87; with d
        /// = 3 and zone 15, LO = 3·15 = 45. Any band width other than 6 takes the 3-degree branch.
        /// The FE read here is replaced inside each Transform call.
        /// </summary>
        protected override void ParamChanged()
        {
            this.K0 = (double)this.m_ParamDatas[4].Value;
            this.d = (int)(this.m_ParamDatas[5].Value);
            double LO;
            int iLevel = (int)this.m_ParamDatas[6].Value;
            FE = (double)this.m_ParamDatas[3].Value;
            FN = (double)this.m_ParamDatas[2].Value;
            if (this.d == 6)
                LO = 6 * iLevel - 3;
            else
                LO = 3 * iLevel;
            this.m_ParamDatas[0].Value = LO;
        }
        /// <summary>
        /// Builds the seven entries in a fixed index order that ParamChanged and the reads at the
        /// end of this method depend on: 0 central longitude, 1 central latitude, 2 north offset, 3
        /// east offset, 4 scale, 5 band width, 6 zone. Reordering them would make the casts read
        /// the wrong entries.
        /// </summary>
        protected override void CreateProjectParamDatas()
        {
            //定义参数名数
            this.m_ParamDatas = new ParamData[7];
            this.m_ParamDatas[0].ParamAccess = ProjectionParameterAccess.Read;
            this.m_ParamDatas[0].ParamItem = ProjectionParameterItem.CenterLongitute;
            this.m_ParamDatas[0].Name = "中央经度";
            this.m_ParamDatas[0].ParamType = ProjectionParameterType.Angle;
            this.m_ParamDatas[0].Descriptions = "中央经度";
            // The default 87 equals what the end of this method recomputes for zone 15 in 6-degree
            // bands, so index 0 is overwritten with the same value.
            this.m_ParamDatas[0].Value = (double)87;
            this.m_ParamDatas[1].ParamAccess = ProjectionParameterAccess.Read;
            this.m_ParamDatas[1].ParamItem = ProjectionParameterItem.CenterLatitute;
            this.m_ParamDatas[1].Name = "中央纬度";
            this.m_ParamDatas[1].ParamType = ProjectionParameterType.Angle;
            this.m_ParamDatas[1].Descriptions = "中央纬度";
            this.m_ParamDatas[1].Value = (double)0;
            this.m_ParamDatas[2].ParamAccess = ProjectionParameterAccess.Read;
            this.m_ParamDatas[2].ParamItem = ProjectionParameterItem.NorthDistance;
            this.m_ParamDatas[2].Name = "北偏移";
            this.m_ParamDatas[2].ParamType = ProjectionParameterType.Distance;
            this.m_ParamDatas[2].Descriptions = "北偏移";
            this.m_ParamDatas[2].Value = (double)0;
            this.m_ParamDatas[3].ParamAccess = ProjectionParameterAccess.Read;
            this.m_ParamDatas[3].ParamItem = ProjectionParameterItem.EastDistance;
            this.m_ParamDatas[3].Name = "东偏移";
            this.m_ParamDatas[3].ParamType = ProjectionParameterType.Distance;
            this.m_ParamDatas[3].Descriptions = "东偏移";
            // Default false easting of 500000; the FE field taken from it is replaced during each
            // Transform call.
            this.m_ParamDatas[3].Value = (double)500000;
            this.m_ParamDatas[4].ParamAccess = ProjectionParameterAccess.Read;
            this.m_ParamDatas[4].ParamItem = ProjectionParameterItem.Scale;
            this.m_ParamDatas[4].Name = "比例系数";
            this.m_ParamDatas[4].ParamType = ProjectionParameterType.Scale;
            this.m_ParamDatas[4].Descriptions = "比例系数";
            this.m_ParamDatas[4].Value = (double)1;
            this.m_ParamDatas[5].ParamAccess = ProjectionParameterAccess.Write;
            this.m_ParamDatas[5].ParamItem = ProjectionParameterItem.ZoneAngle;
            this.m_ParamDatas[5].Name = "度带";
            this.m_ParamDatas[5].ParamType = ProjectionParameterType.ZoneAngle;
            this.m_ParamDatas[5].Descriptions = "度带";
            // Band width and zone are stored as integer literals and read back with (int) casts,
            // while the other numeric entries are stored as doubles and read with (double) casts.
            this.m_ParamDatas[5].Value = 6;
            this.m_ParamDatas[6].ParamAccess = ProjectionParameterAccess.Read;
            this.m_ParamDatas[6].ParamItem = ProjectionParameterItem.Zone;
            this.m_ParamDatas[6].Name = "带号";
            this.m_ParamDatas[6].ParamType = ProjectionParameterType.Zone;
            this.m_ParamDatas[6].Descriptions = "带号";
            this.m_ParamDatas[6].Value = 15;
            // Mirrors ParamChanged so K0, d, FE, FN and the central longitude reflect the defaults
            // as soon as the array is built.
            this.K0 = (double)this.m_ParamDatas[4].Value;
            this.d = (int)(this.m_ParamDatas[5].Value);
            int iLevel = (int)this.m_ParamDatas[6].Value;
            
            FE = (double)this.m_ParamDatas[3].Value;
            FN = (double)this.m_ParamDatas[2].Value;
            double LO;
            if (this.d == 6)
                LO = 6 * iLevel - 3;
            else
                LO = 3 * iLevel;
            this.m_ParamDatas[0].Value = LO;
        }
        /// <summary>
        /// 比例系数，用高斯投影比例宽度推算
        /// </summary>
        private double K0 = 1;

        /// <summary>
        /// 中央子午线东偏正常增加量
        /// </summary>
        private double FE = 500000;

        /// <summary>
        /// 赤道纬线北偏正常增加量
        /// </summary>
        private double FN = 0;
        /// <summary>
        /// Copies the datum's equatorial and polar axes and its Eccentric1 and Eccentric2 values
        /// into the a, b, e1 and e2 fields that every Transform formula reads.
        /// </summary>
        public UTM(Datum Datum)
            : base(Datum)
        {
            this.a = Datum.Equatorial;
            this.b = Datum.Polar;
            this.e1 = Datum.Eccentric1();
            this.e2 = Datum.Eccentric2();
        }
        /// <summary>
        /// 投影类型
        /// </summary>
        public override ProjectionType ProjectionType
        {
            get { return ProjectionType.UTM; }
        }
        /// <summary>
        /// 横轴墨卡托投影的名称
        /// </summary>
        public override string ProjectionName
        {
            get { return "通用横轴墨卡托"; }
        }
        /// <summary>
        /// 根据经纬度获得所在的投影带和扩张后的经度
        /// </summary>
        /// <param name="X">经度，墨卡托X，高斯X</param>
        /// <param name="Y">纬度，墨卡托Y，高斯Y</param>
        /// <param name="Z">高度，墨卡托Z，高斯Z</param>
        /// <param name="Option">值类型选项</param>
        /// <param name="Zone">投影带</param>
        /// <param name="LO">扩张后的中央子午线经度</param>
        private void CalcZoneAndLO(double X, double Y, double Z, TransformOption Option,out int Zone,out double LO)
        {
            // Both outputs start at 0, which is what callers get for any option other than the two
            // handled cases.
            Zone = 0;
            LO = 0;
            switch (Option)
            {
                case TransformOption.GeographicToProjection:
                    if (this.m_GeodeticSetting.AngleType == TALDANEX.Types.Angle.AngleType.Radian)
                    {
                        X = X * m_GeographicToProjectionConst * (180 / Math.PI);
                        // Zone numbers count from longitude 0 in steps of d degrees, and the
                        // central meridian is the middle of that band. For 88.5 degrees in
                        // 6-degree bands, the zone is 88.5/6 + 1 = 15 and LO = 90 - 3 = 87.
                        // 3-degree bands are centred on multiples of 3: 88.5 is zone 30, LO = 90.
                        Zone = this.d == 6 ? (int)(X / 6) + 1 : (int)(X / 3 + 0.5);
                        LO = this.d == 6 ? Zone * 6 - 3 : Zone * 3;
                    }
                    else
                    {
                        X = X * m_GeographicToProjectionConst * (180 / Math.PI);
                        Zone = this.d == 6 ? (int)(X / 6) + 1 : (int)(X / 3 + 0.5);
                        LO = this.d == 6 ? Zone * 6 - 3 : Zone * 3;
                    }
                    break;
                case TransformOption.ProjectionToGeographic:
                    // An easting carries its zone in the millions, truncated by the int cast:
                    // 15,623,000 gives Zone 15 and, in 6-degree bands, LO 87, while 623,000 gives
                    // Zone 0 and LO −3.
                    Zone = (int)(X / 1000000);
                    LO = this.d == 6 ? Zone * 6 - 3 : Zone * 3;
                    break;
            }
        }
        /// <summary>
        /// 投影转换
        /// </summary>
        /// <param name="X">经度，墨卡托X，高斯X</param>
        /// <param name="Y">纬度，墨卡托Y，高斯Y</param>
        /// <param name="Z">高度，墨卡托Z，高斯Z</param>
        /// <param name="Option">值类型选项</param>
        public override void Transform(ref double X, ref double Y, ref double Z, TransformOption Option)
        {
            double W, t, U, V, m, n, A, B, C,XX;
            int Zone = 0;
            double LO = 0;
            switch (Option)
            {
                case TransformOption.GeographicToProjection:
                    // XX holds the input longitude and W the input latitude; W is scaled by
                    // m_GeographicToProjectionConst before Tan, Sin and Cos use it.
                    XX = X;
                    W = Y;
                    CalcZoneAndLO(X, Y, Z, Option, out Zone, out LO);
                    W = W  * m_GeographicToProjectionConst;

                    // Adding Zone·1000000 to the 500000 false easting puts the zone into the
                    // output: zone 15 gives FE = 15,500,000.
                    FE = 500000 + Zone * 1000000;
                    // t = tan²φ and n = e2²·cos²φ are the shorthand terms of the transverse
                    // Mercator series used below.
                    t = Math.Pow(Math.Tan(W), 2);
                    n = Math.Pow(e2, 2) * Math.Pow(Math.Cos(W), 2);
                    // U is the longitude difference from the central meridian times cos φ, with LO
                    // converted by π/180 to match the scaled longitude.
                    U = ((XX * m_GeographicToProjectionConst) - LO * Math.PI / 180) * Math.Cos(W);

                    // A, B, C and D are the terms of the meridian arc series, giving m = a(A − B +
                    // C − D); at W = 0 the sine terms and A vanish, so m = 0.
                    A = (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256) * W;

                    B = Math.Sin(2 * W) * (3 * Math.Pow(e1, 2) / 8 + 3 * Math.Pow(e1, 4) / 32 + 45 * Math.Pow(e1, 6) / 1024);

                    C = (15 * Math.Pow(e1, 4) / 256 + 45 * Math.Pow(e1, 6) / 1024) * Math.Sin(4 * W);

                    double D = 35 * Math.Pow(e1, 6) / 3072 * Math.Sin(6 * W);

                    m = a * (A - B + C - D);

                    // N is the radius of curvature in the prime vertical at the latitude W.
                    double N = a / Math.Sqrt(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(W), 2));

                    // x and l hold the U², U⁴ and U⁶ terms of the northing; on the central
                    // meridian U = 0, both are 0 and Y = FN + K0·m.
                    double x = N * Math.Tan(W) * (Math.Pow(U, 2) / 2 + (5 - t + 9 * n + 4 * Math.Pow(n,2)) * Math.Pow(U, 4) / 24);

                     double l = (61 - 58 * t + Math.Pow(t, 2) + 600 * n - 330 * Math.Pow(e2, 2)) * Math.Pow(U, 6) / 720;

                    Y = FN + K0 * (m + x + l);

                    // Easting series in U, U³ and U⁵; at U = 0 it reduces to FE, so a point on the
                    // central meridian of zone 15 maps to 15,500,000.
                    X = FE + K0 * N * (U + (1 - t + n) * (Math.Pow(U, 3) / 6) + (5 - 18 * t + Math.Pow(t, 2) + 72 * n - 58 * Math.Pow(e2, 2)) * (Math.Pow(U, 5) / 120));
                    break;
                case TransformOption.ProjectionToGeographic:
                    CalcZoneAndLO(X, Y, Z, Option, out Zone, out LO);
                    // The zone-prefixed FE is used only when the easting exceeds 1,000,000;
                    // otherwise the plain 500000 is assumed, matching the Zone of 0 that
                    // CalcZoneAndLO returns for such eastings.
                    if (X - 1000000 > 0)
                        FE = 500000 + Zone * 1000000;
                    else
                        FE = 500000;

                    // This e is (1 − b/a)/(1 + b/a), the ratio the footpoint-latitude series uses,
                    // and is separate from the e1 and e2 fields.
                    double e = (1 - b / a) / (1 + b / a);
                    // p strips the false northing and scale; dividing it by a times the leading
                    // arc-series factor gives V, the rectifying latitude.
                    double p = (Y - FN) / K0;
                    V = p / (a * (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256));
                     // C, m and n briefly hold the sin 2V, sin 4V and sin 6V corrections; t1,
                     // their sum with V, is the footpoint latitude whose meridian arc equals p.
                     C = (3 * e / 2 - 27 * Math.Pow(e, 3) / 32) * Math.Sin(2 * V);
                     m = (21 * Math.Pow(e, 2) / 16 - 55 * Math.Pow(e, 4) / 32) * Math.Sin(4 * V);
                     n = (151 * Math.Pow(e, 3) / 96) * Math.Sin(6 * V);

                    double t1 = V + C + m + n;
                    // K is the prime vertical radius at t1, written as (a²/b)/√(1 + e2²cos²t1); A
                    // below is the meridian radius a(1 − e1²)/(1 − e1²sin²t1)^1.5.
                    double K = Math.Pow(a, 2) / b / Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(t1), 2));

                    double k1 = a * (1 - Math.Pow(e1, 2));
                    double j = Math.Pow((1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(t1), 2)), 1.5);
                    A = k1 / j;
                    // F is the distance from the central meridian in units of K0·K; for X = FE it
                    // is 0, so the latitude equals t1 and the longitude equals LO.
                    double F =(  X-FE)/(K0*K);

                    // t and n are recomputed at the footpoint latitude, replacing the values used
                    // in the arc step above.
                    t = Math.Pow(Math.Tan(t1), 2);
                    n = Math.Pow(e2, 2) * Math.Pow(Math.Cos(t1), 2);

                    C = (Math.Pow(F, 2) / 2);
                    m = (5 + 3 * t + 10 * n - 4 * Math.Pow(n, 2) - 9 * Math.Pow(e2, 2)) * Math.Pow(F, 4) / 24;
                    double E = (61 + 90 * t + 298 * n + 45 * Math.Pow(t, 2) - 252 * Math.Pow(e2, 2) - 3 * Math.Pow(n, 2)) * Math.Pow(F, 6) / 720;

                    // Latitude is t1 minus the F², F⁴ and F⁶ correction, then scaled by
                    // m_ProjectionToGeographicConst.
                    double Fe = t1 - K * Math.Tan(t1) / A * (C - m + E);
                Fe = Fe * m_ProjectionToGeographicConst;

                    // Longitude is LO in radians plus the F, F³ and F⁵ series divided by cos t1,
                    // scaled by the same constant as the latitude.
                    double K1 = (LO * Math.PI / 180 + 1 / Math.Cos(t1) * (F - (1 + 2 * t + n) * Math.Pow(F, 3) / 6 + (5 + 28 * t - 2 * n - 3 * Math.Pow(n, 2) + 8 * Math.Pow(e2, 2) + 24 * Math.Pow(t, 2)) * Math.Pow(F, 5) / 120)) * m_ProjectionToGeographicConst;

                    // Z passes through untouched in both directions.
                    X = K1;
                    Y = Fe;
                    break;
            }
        }

        /// <summary>
        /// 投影转换
        /// </summary>
        /// <param name="Points">待投影转换的三维点集合。如果是二维点，可以将Z定义为0。</param>
        /// <param name="Option">值类型选项</param>
        public override void Transform(Points Points, TransformOption Option)
        {
            // Applies the single-coordinate formulas to each point, reading X, Y and Z into locals
            // and writing all three back; Zone, LO and FE are recomputed per point, so points in
            // different zones each get their own prefix.
            double W, t, U, V, m, n, A, B, C,XX,X,Y,Z;
            int Zone = 0;
            double LO = 0;
            for (int i = 0; i < Points.Count; i++)
            {
                X = Points[i].X;
                Y = Points[i].Y;
                Z = Points[i].Z;
                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        XX = X;
                        W = Y;
                        CalcZoneAndLO(X, Y, Z, Option, out Zone, out LO);
                        W = W  * m_GeographicToProjectionConst;

                        FE = 500000 + Zone * 1000000;
                        t = Math.Pow(Math.Tan(W), 2);
                        n = Math.Pow(e2, 2) * Math.Pow(Math.Cos(W), 2);
                        U = ((XX * m_GeographicToProjectionConst) - LO * Math.PI / 180) * Math.Cos(W);

                        A = (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256) * W;

                        B = Math.Sin(2 * W) * (3 * Math.Pow(e1, 2) / 8 + 3 * Math.Pow(e1, 4) / 32 + 45 * Math.Pow(e1, 6) / 1024);

                        C = (15 * Math.Pow(e1, 4) / 256 + 45 * Math.Pow(e1, 6) / 1024) * Math.Sin(4 * W);

                        double D = 35 * Math.Pow(e1, 6) / 3072 * Math.Sin(6 * W);

                        m = a * (A - B + C - D);

                        double N = a / Math.Sqrt(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(W), 2));

                        double x = N * Math.Tan(W) * (Math.Pow(U, 2) / 2 + (5 - t + 9 * n + 4 * Math.Pow(n, 2)) * Math.Pow(U, 4) / 24);

                        double l = (61 - 58 * t + Math.Pow(t, 2) + 600 * n - 330 * Math.Pow(e2, 2)) * Math.Pow(U, 6) / 720;

                        Y = FN + K0 * (m + x + l);

                        X = FE + K0 * N * (U + (1 - t + n) * (Math.Pow(U, 3) / 6) + (5 - 18 * t + Math.Pow(t, 2) + 72 * n - 58 * Math.Pow(e2, 2)) * (Math.Pow(U, 5) / 120));
                        break;
                    case TransformOption.ProjectionToGeographic:
                        CalcZoneAndLO(X, Y, Z, Option, out Zone, out LO);
                        // Each point chooses its own false easting, so points with and without the
                        // zone prefix can be mixed in one call.
                        if (X - 1000000 > 0)
                            FE = 500000 + Zone * 1000000;
                        else
                            FE = 500000;

                        double e = (1 - b / a) / (1 + b / a);
                        double p = (Y - FN) / K0;
                        V = p / (a * (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256));
                        C = (3 * e / 2 - 27 * Math.Pow(e, 3) / 32) * Math.Sin(2 * V);
                        m = (21 * Math.Pow(e, 2) / 16 - 55 * Math.Pow(e, 4) / 32) * Math.Sin(4 * V);
                        n = (151 * Math.Pow(e, 3) / 96) * Math.Sin(6 * V);

                        double t1 = V + C + m + n;
                        double K = Math.Pow(a, 2) / b / Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(t1), 2));

                        double k1 = a * (1 - Math.Pow(e1, 2));
                        double j = Math.Pow((1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(t1), 2)), 1.5);
                        A = k1 / j;
                        double F = (X - FE) / (K0 * K);

                        t = Math.Pow(Math.Tan(t1), 2);
                        n = Math.Pow(e2, 2) * Math.Pow(Math.Cos(t1), 2);

                        C = (Math.Pow(F, 2) / 2);
                        m = (5 + 3 * t + 10 * n - 4 * Math.Pow(n, 2) - 9 * Math.Pow(e2, 2)) * Math.Pow(F, 4) / 24;
                        double E = (61 + 90 * t + 298 * n + 45 * Math.Pow(t, 2) - 252 * Math.Pow(e2, 2) - 3 * Math.Pow(n, 2)) * Math.Pow(F, 6) / 720;

                        double Fe = t1 - K * Math.Tan(t1) / A * (C - m + E);
                        Fe = Fe * m_ProjectionToGeographicConst;

                        double K1 = (LO * Math.PI / 180 + 1 / Math.Cos(t1) * (F - (1 + 2 * t + n) * Math.Pow(F, 3) / 6 + (5 + 28 * t - 2 * n - 3 * Math.Pow(n, 2) + 8 * Math.Pow(e2, 2) + 24 * Math.Pow(t, 2)) * Math.Pow(F, 5) / 120)) * m_ProjectionToGeographicConst;

                        X = K1;
                        Y = Fe;
                        break;
                }
                // Z is written back unchanged; only X and Y are replaced.
                Points[i].X = X;
                Points[i].Y = Y;
                Points[i].Z = Z;
            }
        }
        /// <summary>
        /// 投影转换
        /// </summary>
        /// <param name="Vectors">待投影转换的三维点集合。如果是二维点，可以将Z定义为0。</param>
        /// <param name="Option">值类型选项</param>
        public override void Transform(double[,] Vectors, TransformOption Option)
        {
            // Same per-row formulas as the Points overload, applied to rows holding X, Y and Z in
            // columns 0, 1 and 2.
            double W, t, U, V, m, n, A, B, C,XX,X,Y,Z;
            int Zone = 0;
            double LO = 0;
            // Vectors.Length / 3 equals the row count only when the array has exactly three
            // columns, which callers must keep.
            for (int i = 0; i <Vectors.Length/3; i++)
            {
                X =Vectors[i,0];
                Y=Vectors[i,1];
                Z=Vectors[i,2];
                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        XX = X;
                        W = Y;
                        CalcZoneAndLO(X, Y, Z, Option, out Zone, out LO);
                        W = W  * m_GeographicToProjectionConst;

                        FE = 500000 + Zone * 1000000;
                        t = Math.Pow(Math.Tan(W), 2);
                        n = Math.Pow(e2, 2) * Math.Pow(Math.Cos(W), 2);
                        U = ((XX * m_GeographicToProjectionConst) - LO * Math.PI / 180) * Math.Cos(W);

                        A = (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256) * W;

                        B = Math.Sin(2 * W) * (3 * Math.Pow(e1, 2) / 8 + 3 * Math.Pow(e1, 4) / 32 + 45 * Math.Pow(e1, 6) / 1024);

                        C = (15 * Math.Pow(e1, 4) / 256 + 45 * Math.Pow(e1, 6) / 1024) * Math.Sin(4 * W);

                        double D = 35 * Math.Pow(e1, 6) / 3072 * Math.Sin(6 * W);

                        m = a * (A - B + C - D);

                        double N = a / Math.Sqrt(1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(W), 2));

                        double x = N * Math.Tan(W) * (Math.Pow(U, 2) / 2 + (5 - t + 9 * n + 4 * Math.Pow(n, 2)) * Math.Pow(U, 4) / 24);

                        double l = (61 - 58 * t + Math.Pow(t, 2) + 600 * n - 330 * Math.Pow(e2, 2)) * Math.Pow(U, 6) / 720;

                        Y = FN + K0 * (m + x + l);

                        X = FE + K0 * N * (U + (1 - t + n) * (Math.Pow(U, 3) / 6) + (5 - 18 * t + Math.Pow(t, 2) + 72 * n - 58 * Math.Pow(e2, 2)) * (Math.Pow(U, 5) / 120));
                        break;
                    case TransformOption.ProjectionToGeographic:
                        // The millions test runs per row, so rows from several zones can share one
                        // array.
                        CalcZoneAndLO(X, Y, Z, Option, out Zone, out LO);
                        if (X - 1000000 > 0)
                            FE = 500000 + Zone * 1000000;
                        else
                            FE = 500000;

                        double e = (1 - b / a) / (1 + b / a);
                        double p = (Y - FN) / K0;
                        V = p / (a * (1 - Math.Pow(e1, 2) / 4 - 3 * Math.Pow(e1, 4) / 64 - 5 * Math.Pow(e1, 6) / 256));
                        C = (3 * e / 2 - 27 * Math.Pow(e, 3) / 32) * Math.Sin(2 * V);
                        m = (21 * Math.Pow(e, 2) / 16 - 55 * Math.Pow(e, 4) / 32) * Math.Sin(4 * V);
                        n = (151 * Math.Pow(e, 3) / 96) * Math.Sin(6 * V);

                        double t1 = V + C + m + n;
                        double K = Math.Pow(a, 2) / b / Math.Sqrt(1 + Math.Pow(e2, 2) * Math.Pow(Math.Cos(t1), 2));

                        double k1 = a * (1 - Math.Pow(e1, 2));
                        double j = Math.Pow((1 - Math.Pow(e1, 2) * Math.Pow(Math.Sin(t1), 2)), 1.5);
                        A = k1 / j;
                        double F = (X - FE) / (K0 * K);

                        t = Math.Pow(Math.Tan(t1), 2);
                        n = Math.Pow(e2, 2) * Math.Pow(Math.Cos(t1), 2);

                        C = (Math.Pow(F, 2) / 2);
                        m = (5 + 3 * t + 10 * n - 4 * Math.Pow(n, 2) - 9 * Math.Pow(e2, 2)) * Math.Pow(F, 4) / 24;
                        double E = (61 + 90 * t + 298 * n + 45 * Math.Pow(t, 2) - 252 * Math.Pow(e2, 2) - 3 * Math.Pow(n, 2)) * Math.Pow(F, 6) / 720;

                        double Fe = t1 - K * Math.Tan(t1) / A * (C - m + E);
                        Fe = Fe * m_ProjectionToGeographicConst;

                        double K1 = (LO * Math.PI / 180 + 1 / Math.Cos(t1) * (F - (1 + 2 * t + n) * Math.Pow(F, 3) / 6 + (5 + 28 * t - 2 * n - 3 * Math.Pow(n, 2) + 8 * Math.Pow(e2, 2) + 24 * Math.Pow(t, 2)) * Math.Pow(F, 5) / 120)) * m_ProjectionToGeographicConst;

                        X = K1;
                        Y = Fe;
                        break;
                }
                // Results overwrite the input row; Z keeps its original value.
                Vectors[i,0] =X;
                Vectors[i,1]=Y;
                Vectors[i,2]=Z;
            }
        }

        /// <summary>
        /// Two UTM objects count as equal when they have the same projection type, the same
        /// parameter count and the same K0 and FN. Zone and central meridian are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            // obj as UTM yields null both for null and for objects of other types, so each returns
            // false.
            if (obj == null || obj as UTM == null)
                return false;
            else
            {
                UTM ut = obj as UTM;
                if (this.ProjectionType != ut.ProjectionType)
                    return false;
                else 
                {
                    // Both parameter arrays must exist; only their lengths are compared, not the
                    // entries.
                    if (this.m_ParamDatas != null && ut.m_ParamDatas != null && this.m_ParamDatas.Length == ut.m_ParamDatas.Length)
                    {
                        // Exact floating equality, so K0 values of 0.9996 and 0.99960000001 make
                        // the objects unequal.
                        if (this.K0 == ut.K0 && this.FN == ut.FN)
                            return true;
                        else
                            return false;
                    }
                    else
                        return false;                    
                }                
            }
        }
    }
}
