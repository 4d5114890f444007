/*
 * Converts coordinates between geographic longitude/latitude and a two-parallel Lambert conformal
 * conic plane, keeping six parameters in m_ParamDatas. CreateProjectParamDatas fills that array
 * with defaults and ParamChanged reloads it; both copy the entries into the fields B0, L0, B1, B2,
 * FN and FE, which every Transform reads. The three Transform overloads (one coordinate by ref, a
 * Points list, and a rows-of-three array) repeat the same forward and inverse formulas per point,
 * rebuild the cone constants each time, and set Z to 0 in both directions. Equals compares those
 * cached fields.
 */
using System;


using TALDANEX.Entities.Geometries;
using TALDANEX.Types;

namespace TALDANEX.CoordSystem
{
    using Math = System.Math;
    /// <summary>
    /// Lambert conformal conic projection using two standard parallels. X carries longitude and Y
    /// latitude on the geographic side; on the projected side X is the easting-like term and Y the
    /// northing-like term.
    /// </summary>
    [Serializable]
    internal class Lambert_Conformal_Conic:ProjectionArithmetic
    {
        /// <summary>
        /// The datum goes to the base constructor; no fields are set here.
        /// </summary>
        public Lambert_Conformal_Conic(Datum Datum): base(Datum)
        {
            
        }
        /// <summary>
        /// 投影类型
        /// </summary>
        public override ProjectionType ProjectionType
        {
            // Equals compares this value before anything else.
            get { return TALDANEX.CoordSystem.ProjectionType.Lambert_Conformal_Conic; }
        }
        /// <summary>
        /// 投影名称
        /// </summary>
        public override string ProjectionName
        {
            get { return "兰勃特"; }
        }



        /// <summary>
        /// Working latitude and longitude in radians. They are fields, not locals, so each
        /// Transform call overwrites them.
        /// </summary>
        private double B;
        /// <summary>
        /// L is likewise a shared field; ProjectionToGeographic leaves B holding the scaled output
        /// latitude, which becomes the starting guess of the next inverse iteration.
        /// </summary>
        private double L;

        
        /// <summary>
        /// 中央纬线
        /// </summary>
        private double B0;
        /// <summary>
        /// 中央子午线
        /// </summary>
        private double L0;
        /// <summary>
        /// 第一标准纬线
        /// </summary>
        private double B1;
        /// <summary>
        /// 第二标准纬线
        /// </summary>
        private double B2;
        /// <summary>
        /// 北偏移
        /// </summary>
        private double FN;
        /// <summary>
        /// 东偏移
        /// </summary>
        private double FE;
        /// <summary>
        /// Reloads the cached radian values and the offsets from m_ParamDatas after a parameter
        /// edit. L0 stays in degrees and is converted at each use, unlike B0, B1 and B2.
        /// </summary>
        protected override void ParamChanged()
        {
            // Index order is fixed by CreateProjectParamDatas: 0 central longitude, 1 central
            // latitude, 2 and 3 the standard parallels, 4 north offset, 5 east offset. Each cast
            // unboxes, so every Value must hold a boxed double or an InvalidCastException is
            // thrown.
            B0 = (double) m_ParamDatas[1].Value;

            L0 = (double) m_ParamDatas[0].Value;



            B1 = (double) m_ParamDatas[2].Value;
            B2 = (double) m_ParamDatas[3].Value;
            FN = (double) m_ParamDatas[4].Value;
            FE = (double) m_ParamDatas[5].Value;

            // Example: the default 45 becomes 0.7854 rad.
            B0 = B0*(Math.PI/180);
            B1 = B1*(Math.PI/180);
            B2 = B2*(Math.PI/180);
        }
        protected override void CreateProjectParamDatas()
        {
            // Six entries, indexed to match ParamChanged; the defaults give B0 = 45, L0 = 0,
            // standard parallels 0 and 45, and offsets FN = 0, FE = 500000.
            m_ParamDatas = new ParamData[6];

            #region 中央经线

            m_ParamDatas[0].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[0].ParamItem = ProjectionParameterItem.CenterLongitute;
            m_ParamDatas[0].Name = "中央经度";
            m_ParamDatas[0].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[0].Descriptions = "中央经度";
            m_ParamDatas[0].Value = 0d;

            #endregion

            #region 中央纬线

            m_ParamDatas[1].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[1].ParamItem = ProjectionParameterItem.CenterLatitute;
            m_ParamDatas[1].Name = "中央纬度";
            m_ParamDatas[1].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[1].Descriptions = "中央纬度";
            m_ParamDatas[1].Value = 45d;

            #endregion

            #region 第一标准纬线

            m_ParamDatas[2].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[2].ParamItem = ProjectionParameterItem.FirstStandardLatitute;
            m_ParamDatas[2].Name = "第一标准纬线";
            m_ParamDatas[2].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[2].Descriptions = "第一标准纬线";
            m_ParamDatas[2].Value = 0d;

            #endregion 

            #region 第二标准纬线

            m_ParamDatas[3].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[3].ParamItem = ProjectionParameterItem.SecondStandardLatitute;
            m_ParamDatas[3].Name = "第二标准纬线";
            m_ParamDatas[3].ParamType = ProjectionParameterType.Angle;
            m_ParamDatas[3].Descriptions = "第二标准纬线";
            m_ParamDatas[3].Value = 45d;

            #endregion

            #region 北偏移

            m_ParamDatas[4].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[4].ParamItem = ProjectionParameterItem.NorthDistance;
            m_ParamDatas[4].Name = "北偏移";
            m_ParamDatas[4].ParamType = ProjectionParameterType.Distance;
            m_ParamDatas[4].Descriptions = "北偏移";
            m_ParamDatas[4].Value = 0d;

            #endregion

            #region 东偏移

            m_ParamDatas[5].ParamAccess = ProjectionParameterAccess.Write;
            m_ParamDatas[5].ParamItem = ProjectionParameterItem.EastDistance;
            m_ParamDatas[5].Name = "东偏移";
            m_ParamDatas[5].ParamType = ProjectionParameterType.Distance;
            m_ParamDatas[5].Descriptions = "东偏移";
            // The east offset defaults to 500000; the forward transform adds offsets 4 and 5 to
            // the results and the inverse removes them first.
            m_ParamDatas[5].Value = 500000d;

            #endregion

            // The same caching as ParamChanged, so the fields hold the defaults as soon as the
            // array is built.
            B0 = (double) m_ParamDatas[1].Value;

            L0 = (double) m_ParamDatas[0].Value;


         
            B1 = (double)m_ParamDatas[2].Value;
            B2 = (double)m_ParamDatas[3].Value;
            FN = (double)m_ParamDatas[4].Value;
            FE = (double)m_ParamDatas[5].Value;

            B0 = B0 * (Math.PI / 180);
            B1 = B1 * (Math.PI / 180);
            B2 = B2 * (Math.PI / 180);
        }
        /// <summary>
        /// 坐标转换
        /// </summary>
        public override void Transform(ref double X, ref double Y, ref double Z, TransformOption Option)
        {
            double M0, M, M1, M2,m,n;

            double tB, tB1, tB2, tB0;

            double det_L;
            double p;
            double N, N1, N2;

            double c;

            // An option matching neither case falls through the switch and leaves X, Y and Z as
            // passed in.
            switch (Option)
            {
                case TransformOption.GeographicToProjection:
                    // Longitude comes from X and latitude from Y; both are scaled by
                    // m_GeographicToProjectionConst before the trig calls.
                    L = X;
                    B = Y;

                    B = B*m_GeographicToProjectionConst;
                    L = L*m_GeographicToProjectionConst;


                    // N1 and N2 are cos B / sqrt(1 − e1²·sin²B) at the two standard parallels.
                    N1 = Math.Cos(B1)/
                         Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B1), 2));
                    N2 = Math.Cos(B2)/
                         Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B2), 2));


                    // c and each M term are ((1 − e1·sinφ)/(1 + e1·sinφ))^(e1/2); dividing tan(π/4
                    // − φ/2) by it gives the t value for the point (tB), the origin (tB0) and the
                    // two parallels (tB1, tB2).
                    c = Math.Pow((1 - e1*Math.Sin(B))/(1 + e1*Math.Sin(B)), e1/2);

                    tB = Math.Tan(Math.PI/4 - B/2)/c;

                    M0 = Math.Pow((1 - e1*Math.Sin(B0))/(1 + e1*Math.Sin(B0)), e1/2);

                    tB0 = Math.Tan(Math.PI/4 - B0/2)/M0;

                    M1 = Math.Pow((1 - e1*Math.Sin(B1))/(1 + e1*Math.Sin(B1)), e1/2);

                    tB1 = Math.Tan(Math.PI/4 - B1/2)/M1;

                    M2 = Math.Pow((1 - e1*Math.Sin(B2))/(1 + e1*Math.Sin(B2)), e1/2);

                    tB2 = Math.Tan(Math.PI/4 - B2/2)/M2;

                    // n is the cone constant ln(N1/N2)/ln(tB1/tB2). Example with e1 = 0 and the
                    // defaults (B1 = 0, B2 = 45°): N1 = 1, N2 = 0.7071, tB1 = 1, tB2 = 0.4142, so
                    // n = 0.3466/0.8814 ≈ 0.393. If B1 equals B2 both logarithms are 0 and n is
                    // NaN, which makes every output NaN.
                    n = Math.Log(N1/N2)/Math.Log(tB1/tB2);

                    // m = N1/(tB1^n·n), about 2.54 with the example values; p below is then
                    // a·m·tB^n, the radius of the point's parallel.
                    m = N1/(Math.Pow(tB1, n)*n);


                    p = a*m*Math.Pow(tB, n);

                    // N is the radius of the origin latitude B0. Subtracting p·cos from it makes Y
                    // = FN at (B0, L0).
                    N = a*m*Math.Pow(tB0, n);
                    
                    // det_n is the angle about the cone apex: the longitude difference from L0,
                    // whose degrees are converted here, times n. At L = L0 it is 0, so X = FE
                    // there.
                    double det_n = (L - (L0*Math.PI/180))*n;

                    Y = FN + N - p*Math.Cos(det_n);


                    X = FE + p*Math.Sin(det_n);

                    // Height is not carried through; Z is 0 on output.
                    Z = 0;

                    break;
                case TransformOption.ProjectionToGeographic:
                    // The east and north offsets come off before the cone formulas.
                    X = X - FE;
                    Y = Y - FN;

                    // In this branch the names shift: N2 and N3 belong to B1 and B2 and tB3 to B0,
                    // so n, m and N come out equal to the forward values.
                    N1 = Math.Cos(B0)/
                         Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B0), 2));
                    N2 = Math.Cos(B1)/
                         Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B1), 2));

                    double N3 = Math.Cos(B2)/Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B2), 2));


                    double M3 = Math.Pow((1 - e1*Math.Sin(B0))/(1 + e1*Math.Sin(B0)), e1/2);

                    double tB3 = Math.Tan(Math.PI/4 - B0/2)/M3;

                    M1 = Math.Pow((1 - e1*Math.Sin(B1))/(1 + e1*Math.Sin(B1)), e1/2);

                    tB1 = Math.Tan(Math.PI/4 - B1/2)/M1;

                    M2 = Math.Pow((1 - e1*Math.Sin(B2))/(1 + e1*Math.Sin(B2)), e1/2);

                    tB2 = Math.Tan(Math.PI/4 - B2/2)/M2;

                    n = Math.Log(N2/N3)/Math.Log(tB1/tB2);

                    m = N2/(Math.Pow(tB1, n)*n);


                    N = a*m*Math.Pow(tB3, n);


                    // r is the distance from the cone apex, carrying the sign of n; tB4 inverts p
                    // = a·m·t^n to recover the point's t value.
                    double r = Math.Sqrt(Math.Pow(X, 2) + Math.Pow(N - Y, 2))*Math.Sign(n);
                    double tB4 = Math.Pow(r/(a*m), 1/n);


                    // v is the angle about the apex; dividing it by n undoes the forward det_n
                    // before L0 is added back in radians.
                    double v = Math.Atan(X/(N - Y));


                    L = v/n + L0*Math.PI/180;

                    // Latitude is solved by fixed-point iteration, since t depends on B through
                    // the M term. The do-while runs at least once, starts from whatever B the
                    // field holds from an earlier call, and stops when two successive values
                    // differ by no more than 1e-15.
                    double B4 = 0;

                    do
                    {
                        double M4 = Math.Pow((1 - e1*Math.Sin(B))/(1 + e1*Math.Sin(B)), e1/2);

                        B4 = B;
                        B = Math.PI/2 - 2*Math.Atan(M4*tB4);
                    } while (Math.Abs(B - B4) > Math.Pow(10, -15));
                    // B and L are scaled back with m_ProjectionToGeographicConst, giving longitude
                    // in X and latitude in Y.
                    B = B*m_ProjectionToGeographicConst;
                    X = L*m_ProjectionToGeographicConst;
                    Y = B;
                    Z = 0;
                    break;
            }

        }
        /// <summary>
        /// 坐标转换
        /// </summary>
        public override void Transform(Points Points, TransformOption Option)
        {
            // Applies the same formulas as the single-coordinate overload to each point in order;
            // an option matching neither case leaves the values as read, and they are written back
            // unchanged.
            double X, Y, Z;
            double M0, M, M1, M2, m,n ;

            double tB, tB1, tB2, tB0;

            double det_L;
            double p;
            double N, N1, N2;

            double c;


            for (int i = 0; i < Points.Count; i++)
            {
                X = Points[i].X;
                Y = Points[i].Y;
                Z = Points[i].Z;

                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        L = X;
                        B = Y;

                        B = B*m_GeographicToProjectionConst;
                        L = L*m_GeographicToProjectionConst;


                        N1 =
                            Math.Cos(B1)/
                            Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B1), 2));
                        N2 =
                            Math.Cos(B2)/
                            Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B2), 2));

                        c =
                            Math.Pow(
                                (1 - e1*Math.Sin(B))/(1 + e1*Math.Sin(B)), e1/2);

                        tB =
                            Math.Tan(Math.PI/4 - B/2)/
                            c;

                        M0 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B0))/(1 + e1*Math.Sin(B0)), e1/2);

                        tB0 =
                            Math.Tan(Math.PI/4 - B0/2)/
                            M0;

                        M1 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B1))/(1 + e1*Math.Sin(B1)), e1/2);

                        tB1 =
                            Math.Tan(Math.PI/4 - B1/2)/
                            M1;

                        M2 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B2))/(1 + e1*Math.Sin(B2)), e1/2);

                        tB2 =
                            Math.Tan(
                                Math.PI/4 - B2/2)/
                            M2;


                        n = Math.Log(N1/N2)/Math.Log(tB1/tB2);

                        m = N1/(Math.Pow(tB1, n)*n);


                        p = a*m*Math.Pow(tB, n);

                        N = a*m*
                            Math.Pow(tB0, n);
                        det_L =
                            (L -
                             (L0*Math.PI/180))*n;

                        Y =
                            FN + N - p*Math.Cos(det_L);


                        X =
                            FE + p*
                            Math.Sin(det_L);

                        Z = 0;

                        break;
                    case TransformOption.ProjectionToGeographic:
                        X = X - FE;
                        Y = Y - FN;

                        N1 =
                            Math.Cos(B0)/
                            Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B0), 2));

                        N2 =
                            Math.Cos(B1)/
                            Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B1), 2));

                        double N3 =
                            Math.Cos(B2)/Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B2), 2));


                        double M3 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B0))/(1 + e1*Math.Sin(B0)), e1/2);

                        double tB3 =
                            Math.Tan(Math.PI/4 - B0/2)/
                            M3;

                        M1 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B1))/(1 + e1*Math.Sin(B1)), e1/2);

                        tB1 =
                            Math.Tan(Math.PI/4 - B1/2)/
                            M1;

                        M2 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B2))/(1 + e1*Math.Sin(B2)), e1/2);

                        tB2 =
                            Math.Tan(
                                Math.PI/4 - B2/2)/
                            M2;

                        n = Math.Log(N2/N3)/Math.Log(tB1/tB2);


                        m =
                            N2/(Math.Pow(tB1, n)*n);


                        N = a*m*
                            Math.Pow(tB3, n);


                        double r =
                            Math.Sqrt(Math.Pow(X, 2) + Math.Pow(N - Y, 2))*
                            Math.Sign(n);

                        double tB4 = Math.Pow(r/(a*m), 1/n);


                        double v =
                            Math.Atan(
                                X/(N - Y));

                        L =
                            v/n + L0*Math.PI/180;

                        // The first point's iteration starts from the B left by any earlier call,
                        // and each later point starts from the previous point's output latitude.
                        double B4 = 0;
                        do
                        {
                            double M4 =
                                Math.Pow(
                                    (1 - e1*Math.Sin(B))/(1 + e1*Math.Sin(B)), e1/2);
                            B4 = B;
                            B =
                                Math.PI/2 - 2*Math.Atan(M4*tB4);
                        } while (Math.Abs(B - B4) > Math.Pow(10, -15));

                        B = B*m_ProjectionToGeographicConst;
                        X = L*m_ProjectionToGeographicConst;
                        Y = B;
                        Z = 0;
                        break;
                }

                // Results replace the input values, so the list is overwritten in place.
                Points[i].X = X;
                Points[i].Y = Y;
                Points[i].Z = Z;
            }
        }
        /// <summary>
        /// 坐标转换
        /// </summary>
        public override void Transform(double[,] Vectors, TransformOption Option)
        {
            // Treats Vectors as rows of X, Y, Z in columns 0 to 2 and overwrites each row with its
            // converted values.
            double X, Y, Z;
            double M0, M, M1, M2,m,n;

            double tB, tB1, tB2, tB0;

            double det_L;
            double p;
            double N, N1, N2;

            double c;


            // Length/3 gives the row count for a three-column array; for example, a 4×3 array has
            // Length 12 and yields 4 rows.
            for (int i = 0; i < Vectors.Length/3; i++)
            {
                X = Vectors[i, 0];
                Y = Vectors[i, 1];
                Z = Vectors[i, 2];

                switch (Option)
                {
                    case TransformOption.GeographicToProjection:
                        L = X;
                        B = Y;

                        B = B*m_GeographicToProjectionConst;
                        L = L*m_GeographicToProjectionConst;


                        N1 =
                            Math.Cos(B1)/
                            Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B1), 2));
                        N2 =
                            Math.Cos(B2)/
                            Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B2), 2));

                        c =
                            Math.Pow(
                                (1 - e1*Math.Sin(B))/(1 + e1*Math.Sin(B)), e1/2);

                        tB =
                            Math.Tan(Math.PI/4 - B/2)/
                            c;

                        M0 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B0))/(1 + e1*Math.Sin(B0)), e1/2);

                        tB0 =
                            Math.Tan(Math.PI/4 - B0/2)/
                            M0;

                        M1 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B1))/(1 + e1*Math.Sin(B1)), e1/2);

                        tB1 =
                            Math.Tan(Math.PI/4 - B1/2)/
                            M1;

                        M2 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B2))/(1 + e1*Math.Sin(B2)), e1/2);

                        tB2 =
                            Math.Tan(
                                Math.PI/4 - B2/2)/
                            M2;


                        n = Math.Log(N1/N2)/Math.Log(tB1/tB2);

                        m = N1/(Math.Pow(tB1, n)*n);


                        p = a*m*Math.Pow(tB, n);

                        N = a*m*
                            Math.Pow(tB0, n);
                        det_L =
                            (L -
                             (L0*Math.PI/180))*n;

                        Y =
                            FN + N - p*Math.Cos(det_L);


                        X =
                            FE + p*
                            Math.Sin(det_L);

                        Z = 0;

                        break;
                    case TransformOption.ProjectionToGeographic:
                        X = X - FE;
                        Y = Y - FN;

                        N1 =
                            Math.Cos(B0)/
                            Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B0), 2));

                        N2 =
                            Math.Cos(B1)/
                            Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B1), 2));

                        double N3 =
                            Math.Cos(B2)/Math.Sqrt(1 - Math.Pow(e1, 2)*Math.Pow(Math.Sin(B2), 2));


                        double M3 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B0))/(1 + e1*Math.Sin(B0)), e1/2);

                        double tB3 =
                            Math.Tan(Math.PI/4 - B0/2)/
                            M3;

                        M1 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B1))/(1 + e1*Math.Sin(B1)), e1/2);

                        tB1 =
                            Math.Tan(Math.PI/4 - B1/2)/
                            M1;

                        M2 =
                            Math.Pow(
                                (1 - e1*Math.Sin(B2))/(1 + e1*Math.Sin(B2)), e1/2);

                        tB2 =
                            Math.Tan(
                                Math.PI/4 - B2/2)/
                            M2;

                        n = Math.Log(N2/N3)/Math.Log(tB1/tB2);


                        m =
                            N2/(Math.Pow(tB1, n)*n);


                        N = a*m*
                            Math.Pow(tB3, n);


                        double r =
                            Math.Sqrt(Math.Pow(X, 2) + Math.Pow(N - Y, 2))*
                            Math.Sign(n);

                        double tB4 = Math.Pow(r/(a*m), 1/n);


                        double v =
                            Math.Atan(
                                X/(N - Y));

                        L =
                            v/n + L0*Math.PI/180;

                        double B4 = 0;
                        do
                        {
                            double M4 =
                                Math.Pow(
                                    (1 - e1*Math.Sin(B))/(1 + e1*Math.Sin(B)), e1/2);
                            B4 = B;
                            B =
                                Math.PI/2 - 2*Math.Atan(M4*tB4);
                        } while (Math.Abs(B - B4) > Math.Pow(10, -15));

                        B = B*m_ProjectionToGeographicConst;
                        X = L*m_ProjectionToGeographicConst;
                        Y = B;
                        Z = 0;
                        break;
                }

                // Written back even when the option matches neither case, which leaves the row
                // unchanged.
                Vectors[i, 0] = X;
                Vectors[i, 1] = Y;
                Vectors[i, 2] = Z;
            }
        }

        /// <summary>
        /// Two instances are equal when they share the projection type, have parameter arrays of
        /// the same length, and hold identical cached B0, B1, B2, L0 and offsets. The parameter
        /// values themselves are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Subclasses pass this type test, so equality rests on the checks that follow.
            if ((obj == null) || !(obj is Lambert_Conformal_Conic))
                return false;

            Lambert_Conformal_Conic Right = obj as Lambert_Conformal_Conic;

            if (this.ProjectionType != Right.ProjectionType)
                return false;

            // If either parameter array is null or the lengths differ the result is false, even
            // when both arrays are null or obj is this instance.
            if ((m_ParamDatas != null) && (Right.m_ParamDatas != null) &&
                (m_ParamDatas.Length == Right.m_ParamDatas.Length))
            {
               

                // Exact double equality on the cached values, so B0, B1 and B2 are compared in
                // their radian form and L0 in degrees.
                if ((this.L0 == Right.L0) &&
                    (this.B0 == Right.B0) &&
                    (this.B1 == Right.B1) &&
                    (this.B2 == Right.B2) &&
                    (this.FE == Right.FE) &&
                    (this.FN == Right.FN))
                    return true;
                else
                    return false;

            }
            else
                return false;
        }
    }
}
