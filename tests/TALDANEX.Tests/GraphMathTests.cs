using System;
using System.Linq;
using TALDANEX.Entities.Geometries;
using TALDANEX.Math;
using TALDANEX.Types;
using Xunit;

namespace TALDANEX.Tests
{
    public class GraphMathTests
    {
        static PointD P(double x, double y) { return new PointD(x, y, 0); }
        static PointD[] Square(double lo, double hi) { return new[] { P(lo, lo), P(hi, lo), P(hi, hi), P(lo, hi) }; }
        static double Area(PointD[] p)
        {
            double s = 0;
            for (int i = 0; i < p.Length; i++) s += p[i].X * p[(i + 1) % p.Length].Y - p[(i + 1) % p.Length].X * p[i].Y;
            return System.Math.Abs(s / 2);
        }
        static double[,] Absolute(double[,] v)
        {
            double[,] a = (double[,])v.Clone();
            for (int i = 1; i < a.GetLength(0); i++) { a[i, 0] += a[0, 0]; a[i, 1] += a[0, 1]; }
            return a;
        }

        [Fact]
        public void ClipPolygonAndPolylineToRange()
        {
            // A run of vertices beyond the same side of the window goes, the edges into and out of it stay.
            PointD[] area = { P(5, 2), P(5, 8), P(-5, 8), P(-6, 5), P(-5, 2) };
            GraphMath.ClipPolygonByRange(P(0, 0), P(10, 10), ref area, new Range(-6, 2, 5, 8));
            Assert.Equal(new[] { P(5, 2), P(5, 8), P(-5, 8), P(-5, 2) }, area);
            area = Square(20, 30);
            GraphMath.ClipPolygonByRange(P(0, 0), P(10, 10), ref area, new Range(20, 20, 30, 30));
            Assert.Empty(area);

            PolylineGeometry line = new PolylineGeometry();
            line.Vectors = new double[,] { { 0, 5, 0 }, { 7, 0, 0 }, { 20, 0, 0 } };
            Geometry[] pieces = GraphMath.ClipGeometryByRange(line, new Range(5, 1, 10, 10));
            double[,] v = Absolute(((PolylineGeometry)pieces.Single()).Vectors);
            Assert.Equal(new double[] { 5, 5, 7, 5, 10, 5 }, v.Cast<double>().Where((x, i) => i % 3 < 2).Select(x => System.Math.Round(x, 9)));
        }

        [Fact]
        public void PointInPolygonOverloadsAgree()
        {
            PointD[] sq = Square(0, 10);
            Assert.Equal(new[] { 1, -1, 0 }, new[] { GraphMath.PointInPolygon(sq, P(5, 5)), GraphMath.PointInPolygon(sq, P(15, 5)), GraphMath.PointInPolygon(sq, P(10, 5)) });
            Assert.Equal(new[] { 1, -1, 0 }, new[] { GraphMath.PointInPolygon(P(5, 5), sq), GraphMath.PointInPolygon(P(15, 5), sq), GraphMath.PointInPolygon(P(10, 5), sq) });
            Assert.True(new GraphMath().Geo_PolygonIncludePoint(sq, P(5, 5)));
        }

        [Fact]
        public void SegmentAndPolylineIntersections()
        {
            PointD cross;
            Assert.Equal(1, GraphMath.SegmentIntersectSegment(P(0, 0), P(2, 2), P(0, 2), P(2, 0), out cross));
            Assert.Equal(1, cross.X, 9);
            Assert.Equal(-1, GraphMath.SegmentIntersectSegment(P(0, 0), P(1, 1), P(3, 0), P(4, 1), out cross));
            GraphMath gm = new GraphMath();
            Assert.True(gm.Geo_PolygonInsectPolyline(Square(0, 10), new[] { P(-5, 5), P(5, 5) }));
            Assert.False(gm.Geo_PolygonInsectPolyline(Square(0, 10), new[] { P(-5, 5), P(-1, 20) }));
            PointD[] hits = gm.GetIntersectPoints(new[] { P(0, 0), P(10, 10) }, new[] { P(0, 10), P(10, 0) });
            Assert.Equal(5, hits.Single().X, 9);
            // 自交点:相邻两段共用的顶点不算
            hits = gm.GetIntersectPoints(new[] { P(0, 0), P(10, 10), P(10, 0), P(0, 10) });
            Assert.Equal(new[] { 5.0, 5.0 }, new[] { System.Math.Round(hits.Single().X, 9), System.Math.Round(hits.Single().Y, 9) });
            bool onLine;
            Vector v = gm.LineIntersect(new Line { Start = new Vector { x = 0, y = 0 }, Ends = new Vector { x = 4, y = 4 } }, new Line { Start = new Vector { x = 0, y = 4 }, Ends = new Vector { x = 4, y = 0 } }, out onLine);
            Assert.Equal(new[] { 2.0, 2.0 }, new[] { v.x, v.y });
            Assert.True(onLine);
            // A rectangle whose corners all lie outside and whose edges miss the polygon does not touch it.
            Assert.False(GraphMath.RectInsectPolygon(P(20, 20), P(30, 30), Square(0, 10)));
            Assert.True(GraphMath.RectInsectPolygon(P(5, 5), P(30, 30), Square(0, 10)));
        }

        [Fact]
        public void PolygonIntersectPolygon()
        {
            PointD[][] rings;
            Assert.Equal(1, GraphMath.PolygonIntersectPolygon(Square(0, 10), Square(5, 15), -1, out rings));
            Assert.NotEmpty(rings);
            Assert.All(rings, r => Assert.Equal(25, Area(r), 6));
            Assert.Equal(3, GraphMath.PolygonIntersectPolygon(Square(0, 10), Square(2, 4), -1, out rings));
            Assert.Equal(2, GraphMath.PolygonIntersectPolygon(Square(0, 10), Square(20, 30), -1, out rings));
        }

        [Fact]
        public void HatchLinesAndFillPointsOfRange()
        {
            PointD[][] lines = GraphMath.GetFillLinesOfRange(P(0, 10), P(8, 30), 5);
            Assert.Equal(new double[] { 15, 20, 25 }, lines.Select(l => l[0].Y));
            Assert.All(lines, l => Assert.Equal(new[] { 0.0, 8.0 }, new[] { l[0].X, l[1].X }));
            PointD[] pts = GraphMath.GetFillPointsOfRange(P(10, 10), P(22, 22), 5, 5);
            Assert.Equal(new double[] { 5, 10, 15, 20 }, pts.Select(p => p.X).Distinct());
            Assert.Equal(16, pts.Length);
            PointD[][] inside;
            Assert.True(GraphMath.HorizonLineInterPolygon(P(-5, 5), P(15, 5), new[] { Square(0, 10) }, out inside));
            Assert.Equal(new[] { 0.0, 10.0 }, inside.Single().Select(p => p.X).OrderBy(x => x));
        }

        [Fact]
        public void ArcCircleAndEllipticArcToVertices()
        {
            ArcGeometry arc = new ArcGeometry();
            arc.StartPoint = new Point(1, 0, 0);
            arc.SecondPoint = new Point(-1, 1, 0);
            arc.EndPoint = new Point(-2, 0, 0);
            double[,] v = Absolute(GraphMath.ArcToPolyline(arc, 10).Vectors);
            Assert.Equal(20, v.GetLength(0));
            for (int i = 0; i < v.GetLength(0); i++) Assert.Equal(1, System.Math.Sqrt(v[i, 0] * v[i, 0] + v[i, 1] * v[i, 1]), 9);
            Assert.Equal(-1, v[19, 0], 9);

            CircleGeometry circle = new CircleGeometry();
            circle.Center = new Point(3, 4, 0);
            circle.Radius = 2;
            double[,] c = Absolute(GraphMath.CircleToPolygon(circle).Vectors);
            Assert.Equal(60, c.GetLength(0));
            for (int i = 0; i < 60; i++)
            {
                Assert.Equal(3 + 2 * System.Math.Cos(i * System.Math.PI / 30), c[i, 0], 9);
                Assert.Equal(4 + 2 * System.Math.Sin(i * System.Math.PI / 30), c[i, 1], 9);
            }

            EllipticArcGeometry ell = new EllipticArcGeometry();
            ell.Center = new Point(10, 10, 0);
            ell.Primary = new Point(2, 0, 0);
            ell.Secondary = new Point(0, 1, 0);
            ell.Start = new Point(2, 0, 0);
            ell.End = new Point(0, 1, 0);
            double[,] e = Absolute(GraphMath.EllipticArcToPolyline(ell).Vectors);
            Assert.True(e.GetLength(0) > 2);
            for (int i = 0; i < e.GetLength(0); i++)
                Assert.Equal(1, System.Math.Pow((e[i, 0] - 10) / 2, 2) + System.Math.Pow(e[i, 1] - 10, 2), 6);
        }

        [Fact]
        public void RotateZoomMoveByMatrix()
        {
            PointD r = GraphMath.RotatePoints(new[] { P(2, 1) }, P(1, 1), System.Math.PI / 2)[0];
            Assert.Equal(new[] { 1.0, 2.0 }, new[] { System.Math.Round(r.X, 9), System.Math.Round(r.Y, 9) });
            PointD z = GraphMath.ZoomPoints(new[] { P(2, 2) }, P(1, 1), 2, 3, 1)[0];
            Assert.Equal(new[] { 3.0, 4.0 }, new[] { z.X, z.Y });
            PointD m = GraphMath.TransformPointByMatrix(P(1, 1), GraphMath.SetMoveMatrix(P(0, 0), P(5, -2)));
            Assert.Equal(new[] { 6.0, -1.0 }, new[] { m.X, m.Y });
            Assert.Equal(1, GraphMath.identityMatrix[0, 0]);
        }

        [Fact]
        public void LabelPointsAlongCurve()
        {
            GraphMath gm = new GraphMath();
            DotArray a = new DotArray();
            a.m_Dots = new[] { new Vector { x = 0, y = 0 }, new Vector { x = 3, y = 4 }, new Vector { x = 3, y = 10 } };
            gm.DotArrayBuildLengthInfo(ref a);
            Assert.Equal(new double[] { 0, 5, 11 }, a.m_Lens);
            Vector d;
            int line;
            Assert.True(gm.DotArrayGetDotFromLength(ref a, 8, out d, out line, true));
            Assert.Equal(new[] { 3.0, 7.0, 1 }, new[] { d.x, d.y, line });
            Assert.Equal(System.Math.PI / 2, gm.DotArrayGetLineAngle(ref a, 1), 9);
            Vector o = gm.DotArrayGetOffsetlDot(ref a, new Vector { x = 3, y = 7 }, 1, 1, 2);
            Assert.Equal(new[] { 1.0, 8.0 }, new[] { o.x, o.y });
            Line l1 = new Line { Start = new Vector { x = 0, y = 0 }, Ends = new Vector { x = 1, y = 0 } };
            Line l2 = new Line { Start = new Vector { x = 0, y = 0 }, Ends = new Vector { x = 1, y = 1 } };
            Assert.Equal(System.Math.PI / 4, gm.GetAngle(l1, l2), 9);
        }

        [Fact]
        public void PolylineSmoothing()
        {
            double[] m, n;
            new GraphMath().PolylineToCurve(new double[] { 0, 1, 2, 3 }, new double[] { 0, 1, 0, 1 }, 4, out m, out n, 4);
            Assert.True(m.Length > 4);
            Assert.Equal(new[] { 0.0, 0.0, 3.0, 1.0 }, new[] { m[0], n[0], m[m.Length - 1], n[n.Length - 1] });
        }

        [Fact]
        public void HitTests()
        {
            GraphMath gm = new GraphMath();
            PointD[] line = { P(0, 0), P(10, 0), P(10, 10) };
            Assert.Equal(3, gm.PointToLineDistance(P(4, 3), line), 9);
            Assert.Equal(System.Math.Sqrt(2) / 2, gm.PointToLineDistance(P(1, 0), new[] { P(0, 0), P(1, 1) }), 9);
            Assert.Equal(5, gm.PointToLineDistance(P(-3, -4), line), 9);
            Assert.Equal(2, gm.PointToLineDistance(new Range(1, 3, 3, 5), new[] { P(0, 0), P(4, 0), P(4, 4) }), 9);
            Assert.Equal(System.Math.Sqrt(2) / 2, gm.PointToLineDistance(new Range(-1, 1, 1, 3), new[] { P(0, 1), P(2, 3) }), 9);
            Assert.True(gm.DistanceFromPointToLine(P(5, 1), line, 2));
            Assert.False(gm.DistanceFromPointToLine(P(5, 5), line, 2));
            Assert.True(gm.DistanceFromPointToArea(P(5, 5), Square(0, 10), 1));
            Assert.True(gm.PointToPoint(P(0, 0), P(1, 1), 1));
            Assert.True(gm.PointInLine(new GeoLine(P(0, 0), P(10, 10)), P(5, 5.05), 0.1));
            PointD[] band = gm.rangeline(new[] { P(0, 0), P(10, 0) }, 2, 1);
            Assert.Equal(new[] { 0.0, 1.0, 0.0, -1.0, 10.0, -1.0, 10.0, 1.0 }, band.Take(4).SelectMany(p => new[] { p.X, p.Y }).Select(x => System.Math.Round(x, 9) + 0.0));
        }
    }
}
