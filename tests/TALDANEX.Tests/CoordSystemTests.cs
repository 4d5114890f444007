/*
 * Tests CoordSystem's forward and inverse projections against formulas worked out independently on
 * the Krassovsky ellipsoid, which Make's defaults use. It also tests the XML Data form, datum
 * lookup, transforms between systems, arrays, points and nested geometries, and equality. Make
 * sets only the projection and the angle unit. Forward projects a longitude and latitude given in
 * that unit, and AssertBack inverts the result and checks the angles to 8 decimals. Expected
 * eastings and northings are checked to 3 or 4 decimals, that is, to the millimetre or better.
 */
using System;
using Xunit;

namespace TALDANEX.Tests
{
    using Math = System.Math;
    using TALDANEX.CoordSystem;
    using TALDANEX.Entities.Geometries;
    using AngleType = TALDANEX.Types.Angle.AngleType;

    public class CoordSystemTests
    {
        // Krassovsky (北京54): a = 6378245, 1/f = 298.3
        const double KA = 6378245, KF = 1 / 298.3;

        /// <summary>
        /// Everything else keeps CoordSystem's defaults, and the tests below rely on them: the
        /// Krassovsky datum and a central meridian of 87.
        /// </summary>
        static CoordSystem Make(ProjectionType type, AngleType angle)
        {
            CoordSystem cs = new CoordSystem();
            cs.Projection.ProjectionType = type;
            cs.GeographicSetting.AngleType = angle;
            return cs;
        }

        /// <summary>
        /// Inverse hyperbolic tangent as ½·ln((1+x)/(1−x)), valid only for |x| &lt; 1.
        /// </summary>
        static double Atanh(double x) { return 0.5 * Math.Log((1 + x) / (1 - x)); }

        // Krüger n-series (3 terms) for the transverse Mercator, in degrees; returns {E, N} without offsets.
        static double[] Kruger(double k0, double lon0, double lon, double lat)
        {
            // n is the third flattening f/(2−f), and A is the rectifying radius a/(1+n)·(1 + n²/4
            // + n⁴/64).
            double n = KF / (2 - KF), A = KA / (1 + n) * (1 + n * n / 4 + n * n * n * n / 64);
            // al holds α1 to α3 of Krüger's forward series, each truncated at n³.
            double[] al = { n / 2 - 2 * n * n / 3 + 5 * n * n * n / 16, 13 * n * n / 48 - 3 * n * n * n / 5, 61 * n * n * n / 240 };
            // c = 2√n/(1+n) equals the first eccentricity e, because e² = f(2−f) = 4n/(1+n)².
            double phi = lat * Math.PI / 180, lam = (lon - lon0) * Math.PI / 180, c = 2 * Math.Sqrt(n) / (1 + n);
            // t is the tangent of the conformal latitude.
            double t = Math.Sinh(Atanh(Math.Sin(phi)) - c * Atanh(c * Math.Sin(phi)));
            // xi and eta start as the spherical transverse Mercator coordinates; the loop then
            // adds the three series corrections.
            double xi = Math.Atan2(t, Math.Cos(lam)), eta = Atanh(Math.Sin(lam) / Math.Sqrt(1 + t * t)), E = eta, N = xi;
            for (int j = 1; j <= 3; j++)
            {
                E += al[j - 1] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
                N += al[j - 1] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
            }
            // The result is scaled by k0·A. No false easting or northing is added, so callers add
            // fe themselves.
            return new double[] { k0 * A * E, k0 * A * N };
        }

        /// <summary>
        /// x and y carry longitude and latitude in the system's angle unit; z is passed in but
        /// never checked.
        /// </summary>
        static void Forward(CoordSystem cs, double lon, double lat, out double x, out double y)
        {
            double z = 0;
            x = lon; y = lat;
            cs.Transform(ref x, ref y, ref z, TransformOption.GeographicToProjection);
        }

        /// <summary>
        /// Eight decimals is about 1 mm on the ground for degrees and about 6 cm for radians.
        /// </summary>
        static void AssertBack(CoordSystem cs, double x, double y, double lon, double lat)
        {
            double z = 0;
            cs.Transform(ref x, ref y, ref z, TransformOption.ProjectionToGeographic);
            Assert.Equal(lon, x, 8);
            Assert.Equal(lat, y, 8);
        }

        [Theory]
        [InlineData(ProjectionType.TransverseMercator, 0.9996, 500000.0, 88.5, 30.0)]
        [InlineData(ProjectionType.Gauss_Kruger, 1.0, 500000.0, 85.6, 42.0)]
        [InlineData(ProjectionType.UTM, 1.0, 15500000.0, 88.5, 30.0)]
        [InlineData(ProjectionType.UTM, 1.0, 15500000.0, 87.0, 5.0)]
        public void TransverseMercatorFamilyMatchesKrugerSeriesAndInverts(ProjectionType type, double k0, double fe, double lon, double lat)
        {
            foreach (AngleType angle in new[] { AngleType.Degree, AngleType.Radian })
            {
                CoordSystem cs = Make(type, angle);
                // f scales the input to the unit under test, while Kruger and the expected metres
                // always take degrees.
                double f = angle == AngleType.Degree ? 1 : Math.PI / 180, x, y;
                Forward(cs, lon * f, lat * f, out x, out y);
                // Every row expects central meridian 87, the default. For UTM that is 6° zone 15
                // (87 = 6·15 − 3), so the expected false easting 15500000 is the zone number in
                // millions plus 500000.
                double[] en = Kruger(k0, 87, lon, lat);
                // Only a false easting is expected; the northing has no offset from the equator.
                Assert.Equal(fe + en[0], x, 3);
                Assert.Equal(en[1], y, 3);
                AssertBack(cs, x, y, lon * f, lat * f);
            }
        }

        [Fact]
        public void Utm3DegreeZonesAreCentredOnMultiplesOfThree()
        {
            CoordSystem cs = Make(ProjectionType.UTM, AngleType.Degree);
            cs.Projection.Parameters.Values[ProjectionParameterItem.ZoneAngle] = 6;
            Assert.Equal(87.0, cs.Projection.Parameters.Values[ProjectionParameterItem.CenterLongitute]);
            cs.Projection.Parameters.Values[ProjectionParameterItem.ZoneAngle] = 3;
            double x, y;
            Forward(cs, 89.2, 40, out x, out y);
            // 3° zones centre on multiples of 3: 89.2/3 ≈ 29.7 lies in zone 30 with centre 90, so
            // the false easting is 30·1000000 + 500000 = 30500000.
            Assert.Equal(30500000 + Kruger(1, 90, 89.2, 40)[0], x, 3);
            AssertBack(cs, x, y, 89.2, 40);
        }

        [Fact]
        public void MercatorMatchesClosedFormAndInverts()
        {
            CoordSystem cs = Make(ProjectionType.Mercator, AngleType.Degree);
            cs.Projection.Parameters.Values[ProjectionParameterItem.CenterLongitute] = 100.0;
            // e is the Krassovsky eccentricity and phi is 35° in radians; together they feed the
            // ellipsoidal Mercator northing a·ln(tan(π/4+φ/2)·((1−e·sinφ)/(1+e·sinφ))^(e/2)).
            double x, y, e = Math.Sqrt(KF * (2 - KF)), phi = 35 * Math.PI / 180;
            Forward(cs, 110, 35, out x, out y);
            // x = a·Δλ: 110 − 100 = 10°, which is 0.174533 rad, so x is about 1113214 m.
            Assert.Equal(KA * 10 * Math.PI / 180, x, 4);
            Assert.Equal(KA * Math.Log(Math.Tan(Math.PI / 4 + phi / 2) * Math.Pow((1 - e * Math.Sin(phi)) / (1 + e * Math.Sin(phi)), e / 2)), y, 4);
            AssertBack(cs, x, y, 110, 35);

            // 东偏移、北偏移和比例系数进入正算,反算再去掉
            cs.Projection.Parameters.Values[ProjectionParameterItem.EastDistance] = 1000.0;
            cs.Projection.Parameters.Values[ProjectionParameterItem.NorthDistance] = 2000.0;
            cs.Projection.Parameters.Values[ProjectionParameterItem.Scale] = 0.5;
            double x2, y2;
            Forward(cs, 110, 35, out x2, out y2);
            // Scale is applied before the offsets: x2 = 1000 + 0.5·x and y2 = 2000 + 0.5·y.
            Assert.Equal(1000 + 0.5 * x, x2, 4);
            Assert.Equal(2000 + 0.5 * y, y2, 4);
            AssertBack(cs, x2, y2, 110, 35);
        }

        [Fact]
        public void LambertMatchesSnyderAndInverts()
        {
            CoordSystem cs = Make(ProjectionType.Lambert_Conformal_Conic, AngleType.Degree);
            IProjectionParameters p = cs.Projection.Parameters;
            p.Values[ProjectionParameterItem.CenterLongitute] = 105.0;
            p.Values[ProjectionParameterItem.CenterLatitute] = 30.0;
            p.Values[ProjectionParameterItem.FirstStandardLatitute] = 25.0;
            p.Values[ProjectionParameterItem.SecondStandardLatitute] = 47.0;
            double e = Math.Sqrt(KF * (2 - KF));
            // m and t are Snyder's conic helper functions, taking latitude in degrees; e is the
            // Krassovsky eccentricity.
            Func<double, double> m = d => Math.Cos(d * Math.PI / 180) / Math.Sqrt(1 - e * e * Math.Pow(Math.Sin(d * Math.PI / 180), 2));
            Func<double, double> t = d => { double s = e * Math.Sin(d * Math.PI / 180); return Math.Tan(Math.PI / 4 - d * Math.PI / 360) / Math.Pow((1 - s) / (1 + s), e / 2); };
            // n is the cone constant from the standard parallels 25 and 47, and F is the scale
            // constant m(25)/(n·t(25)^n).
            double n = Math.Log(m(25) / m(47)) / Math.Log(t(25) / t(47)), F = m(25) / (n * Math.Pow(t(25), n));
            // rho is ρ for latitude 40, and th is the cone angle θ = n·(112 − 105)° in radians.
            double rho = KA * F * Math.Pow(t(40), n), th = n * (112 - 105) * Math.PI / 180, x, y;
            Forward(cs, 112, 40, out x, out y);
            // A false easting of 500000 is expected here although none was set, while the Mercator
            // test above expects none.
            Assert.Equal(500000 + rho * Math.Sin(th), x, 4);
            // The northing is ρ0 − ρ·cosθ, with ρ0 = a·F·t(30)^n taken at the centre latitude 30.
            Assert.Equal(KA * F * Math.Pow(t(30), n) - rho * Math.Cos(th), y, 4);
            AssertBack(cs, x, y, 112, 40);

            // 北偏移同样加在正算结果上,反算再去掉
            p.Values[ProjectionParameterItem.NorthDistance] = 1000.0;
            double y0 = y;
            Forward(cs, 112, 40, out x, out y);
            // The 1000 north offset is simply added to the earlier northing.
            Assert.Equal(y0 + 1000, y, 4);
            AssertBack(cs, x, y, 112, 40);
        }

        [Fact]
        public void DataXmlRoundTripsAndLoadsTheStoredForm()
        {
            CoordSystem cs = Make(ProjectionType.TransverseMercator, AngleType.Degree);
            cs.Name = "test"; cs.ID = "{1}";
            cs.Datum.DatumType = DatumType.WGS84;
            cs.Projection.Parameters.Values[ProjectionParameterItem.CenterLongitute] = 117.0;
            CoordSystem back = new CoordSystem();
            back.Data = cs.Data;
            // Copying Data into a new system must rebuild a system that Equals the source,
            // including name, ID and parameters.
            Assert.True(back.Equals(cs));
            Assert.Equal("test", back.Name);
            Assert.Equal("{1}", back.ID);
            Assert.Equal(117.0, back.Projection.Parameters.Values[ProjectionParameterItem.CenterLongitute]);
            Assert.Contains("<AngleType>Degree</AngleType>", cs.Data);

            // A hand-written stored form gives only names and a few values; loading it must still
            // yield the Krassovsky a = 6378245 from the named spheroid.
            back.Data = "<CoordSystem Type=\"Projection\" Name=\"北京54\"><Projection Name=\"TransverseMercator\"><CenterLongitute>87</CenterLongitute><Scale>0.9996</Scale></Projection>"
                + "<Datum Name=\"Beijing1954\"><Spheroid Name=\"Krassovsky\"/></Datum><GeographicSetting><AngleType>Radian</AngleType></GeographicSetting></CoordSystem>";
            Assert.Equal(AngleType.Radian, back.GeographicSetting.AngleType);
            Assert.Contains("<AngleType>Radian</AngleType>", back.Data);
            Assert.Equal(6378245, back.Datum.Equatorial);
            // Assert.Throws needs exactly System.Exception, not a subclass, for an unknown
            // projection name.
            Assert.Throws<Exception>(() => back.Data = back.Data.Replace("TransverseMercator", "Nothing"));
            // A failed load must leave the projection type as it was.
            Assert.Equal(ProjectionType.TransverseMercator, back.Projection.ProjectionType);
        }

        [Fact]
        public void DatumLooksUpItsEllipsoid()
        {
            Datum d = new Datum();
            Assert.Equal(SpheroidType.Krassovsky, d.SpheroidType);
            d.DatumType = DatumType.WGS84;
            Assert.Equal(SpheroidType.WGS84, d.SpheroidType);
            // WGS84's 1/f = 298.257223563 gives e = √(f(2−f)) ≈ 0.0818191908.
            Assert.Equal(298.257223563, d.InverseFlattening(), 6);
            Assert.Equal(0.0818191908, d.Eccentric1(), 9);
            d.DatumType = DatumType.XiAn1980;
            Assert.Equal(6378140, d.Equatorial);
            // Choosing a spheroid is refused for a named datum. Only with the UserDefine datum may
            // the spheroid and Equatorial be set, as below.
            Assert.Throws<Exception>(() => d.SpheroidType = SpheroidType.WGS84);
            d.DatumType = DatumType.UserDefine;
            d.SpheroidType = SpheroidType.UserDefine;
            d.Equatorial = 6400000;
            Assert.Equal(6400000, d.Equatorial);
        }

        [Fact]
        public void TransformsBetweenSystemsPointsArraysAndEllipsoids()
        {
            CoordSystem geo = Make(ProjectionType.UTM, AngleType.Degree);
            geo.CoordSystemType = CoordSystemType.Geographic;
            CoordSystem rad = Make(ProjectionType.UTM, AngleType.Radian);
            rad.CoordSystemType = CoordSystemType.Geographic;
            CoordSystem bj = Make(ProjectionType.TransverseMercator, AngleType.Radian);
            CoordSystem wgs = Make(ProjectionType.TransverseMercator, AngleType.Radian);
            wgs.Datum.DatumType = DatumType.WGS84;

            double[,] v = { { 88.5, 30, 100 }, { 86, 45, 0 } };
            // Both systems are geographic, so this only converts degrees to radians, and the
            // height column stays 100.
            geo.Transform(v, rad);
            Assert.Equal(30 * Math.PI / 180, v[0, 1], 12);
            Assert.Equal(100, v[0, 2]);
            rad.Transform(v, bj);
            // bj is TransverseMercator in radians with the default scale 0.9996, the same value
            // the stored form above carries.
            Assert.Equal(500000 + Kruger(0.9996, 87, 88.5, 30)[0], v[0, 0], 3);

            double x = v[1, 0], y = v[1, 1], z = 0;
            // The expected values are the same longitude and latitude projected on WGS84. So
            // changing the datum here keeps the geodetic coordinates and changes only the
            // ellipsoid.
            bj.Transform(ref x, ref y, ref z, wgs);
            double ex, ey;
            Forward(wgs, 86 * Math.PI / 180, 45 * Math.PI / 180, out ex, out ey);
            Assert.Equal(ex, x, 3);
            Assert.Equal(ey, y, 3);
            // Rounded to whole units, the WGS84 northing must differ from the Krassovsky one, so
            // the ellipsoid change really shows.
            Assert.NotEqual(v[1, 1], y, 0);

            // The checks below read v, so the test expects Points built from v to write its
            // results back into that array.
            Points pts = new Points(v, true);
            bj.Transform(pts, geo);
            Assert.Equal(86, v[1, 0], 8);
            Assert.Equal(45, v[1, 1], 8);
        }

        [Fact]
        public void GeometryConverterReachesEveryConvertedKind()
        {
            CoordSystem geo = Make(ProjectionType.UTM, AngleType.Degree);
            geo.CoordSystemType = CoordSystemType.Geographic;
            CoordSystem tm = Make(ProjectionType.TransverseMercator, AngleType.Degree);
            PolylineGeometry line = new PolylineGeometry();
            // The second row is relative to the first. The expected result is the projected
            // (88,31) minus the projected (86,30), so relative vertices stay relative after
            // conversion.
            line.Vectors = new double[,] { { 86, 30, 0 }, { 2, 1, 0 } };
            PointGeometry point = new PointGeometry();
            // Relatived is false, so this vertex is absolute, and its z of 5 is expected to come
            // back unchanged.
            point.Relatived = false;
            point.Vectors = new double[,] { { 87, 40, 5 } };
            PolygonGeometry area = new PolygonGeometry();
            area.Vectors = new double[,] { { 88, 35, 0 } };
            LineGeometries lines = new LineGeometries();
            lines.Add(line);
            PointGeometries points = new PointGeometries();
            points.Add(point);
            BoundaryGeometry boundary = new BoundaryGeometry();
            boundary.Exterior = area;
            StyleGeometry style = new StyleGeometry();
            style.geometry = boundary;
            Geometries all = new Geometries();
            all.Add(lines); all.Add(points); all.Add(style);
            geo.Transform(all, tm);

            double x0, y0, x, y;
            Forward(tm, 86, 30, out x0, out y0);
            Forward(tm, 88, 31, out x, out y);
            // The arrays are compared exactly, so the geometry converter must give the very same
            // values as the point Transform.
            Assert.Equal(new[] { x0, y0, x - x0, y - y0 }, new[] { line.Vectors[0, 0], line.Vectors[0, 1], line.Vectors[1, 0], line.Vectors[1, 1] });
            Forward(tm, 87, 40, out x, out y);
            Assert.Equal(new[] { x, y, 5 }, new[] { point.Vectors[0, 0], point.Vectors[0, 1], point.Vectors[0, 2] });
            Forward(tm, 88, 35, out x, out y);
            Assert.Equal(new[] { x, y }, new[] { area.Vectors[0, 0], area.Vectors[0, 1] });
        }

        [Fact]
        public void EqualityDoesNotDependOnTheLastTransform()
        {
            foreach (ProjectionType type in new[] { ProjectionType.Mercator, ProjectionType.Lambert_Conformal_Conic, ProjectionType.UTM })
            {
                CoordSystem a = Make(type, AngleType.Degree), b = Make(type, AngleType.Degree);
                double x, y;
                Forward(a, 88, 20, out x, out y);
                AssertBack(a, x, y, 88, 20);
                // A round trip through Transform must not change anything Equals compares.
                Assert.True(a.Equals(b));
                if (type != ProjectionType.UTM)
                {
                    // For Mercator and Lambert an east offset makes two systems unequal; UTM is
                    // left out of this check.
                    b.Projection.Parameters.Values[ProjectionParameterItem.EastDistance] = 1000.0;
                    Assert.False(a.Equals(b));
                }
            }
        }
    }
}
