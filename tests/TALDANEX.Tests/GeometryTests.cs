using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.RasterizeEntity;
using TALDANEX.Types;
using Xunit;

namespace TALDANEX.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// Geometries are compared through their saved bytes, so two geometries count as equal only
        /// if every saved field matches.
        /// </summary>
        static byte[] Save(Geometry g)
        {
            MemoryStream s = new MemoryStream();
            new GeometryFactory().SaveGeometry(s, g);
            return s.ToArray();
        }

        [Fact]
        public void EveryKindSavesToBytesAndReadsBackEqual()
        {
            Type[] kinds = typeof(Geometry).Assembly.GetTypes()
                .Where(t => t.Namespace == "TALDANEX.Entities.Geometries" && t.IsSubclassOf(typeof(Geometry)) && !t.IsAbstract).ToArray();
            // There are 24 concrete kinds in the namespace. A new kind has to raise this count and
            // have a parameterless constructor for Activator.
            Assert.Equal(24, kinds.Length);
            foreach (Type kind in kinds)
            {
                Geometry g = (Geometry)Activator.CreateInstance(kind);
                SimpleGeometry simple = g as SimpleGeometry;
                if (simple != null)
                    simple.Vectors = new double[,] { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 }, { 1, 1, 1 }, { 2, 2, 2 } };
                else if (g is CollectionGeometry)
                    ((CollectionGeometry)g).Add(new PointGeometry());
                else if (g is BoundaryGeometry)
                {
                    ((BoundaryGeometry)g).Exterior = new PolygonGeometry();
                    ((BoundaryGeometry)g).Holes.Add(new PolygonGeometry());
                }
                else
                    ((StyleGeometry)g).geometry = new CircleGeometry { Radius = 3 };
                // Text fields are set so that the byte comparison covers them too.
                if (g is TextGeometry) { ((TextGeometry)g).TextLabel = "标注"; ((TextGeometry)g).Angle = 0.5; ((TextGeometry)g).Justification = TextJustType.TopLeft; }
                if (g is CircleGeometry) ((CircleGeometry)g).Radius = 2.5;

                MemoryStream s = new MemoryStream();
                // Marker bytes 9 before and 7 after: loading starts at position 1 and must stop
                // exactly before the 7, which catches both over-reads and under-reads.
                s.WriteByte(9);
                new GeometryFactory().SaveGeometry(s, g);
                s.WriteByte(7);
                s.Position = 1;
                Geometry back = new GeometryFactory().LoadGeometry(s);
                Assert.Equal(7, s.ReadByte());
                Assert.IsType(kind, back);
                Assert.Equal(Save(g), Save(back));
                // Clone must carry every saved field.
                Assert.Equal(Save(g), Save(g.Clone()));
            }
            // The label and justification survive even when Angle is left at its default.
            TextGeometry text = (TextGeometry)new GeometryFactory().LoadGeometry(new MemoryStream(Save(new TextGeometry { TextLabel = "a", Justification = TextJustType.Right })));
            Assert.Equal(new object[] { "a", TextJustType.Right }, new object[] { text.TextLabel, text.Justification });
            // A null geometry saves to bytes that load back as null.
            Assert.Null(new GeometryFactory().LoadGeometry(new MemoryStream(Save(null))));
        }

        [Fact]
        public void PointsAndShapePointsWriteThroughToVectors()
        {
            double[,] v = { { 1, 2, 3 }, { 4, 5, 6 } };
            // With true, the points write straight through to v; with false they work on a copy,
            // so v[0,0] stays 1.
            Points points = new Points(v, true);
            points[1].X = 40;
            Assert.Equal(40, v[1, 0]);
            new Points(v, false)[0].X = 99;
            Assert.Equal(1, v[0, 0]);

            RectangleGeometry r = new RectangleGeometry();
            r.Origin = new Point(10, 10, 0);
            // While Relatived, Primary and Secondary are offsets from Origin. Corner 0 is 10+2+0,
            // 10+0+1 = (12,11) and corner 2 is (8,9).
            r.PrimaryPoint = new Point(2, 0, 0);
            // Setting Y on the returned SecondaryPoint changes the rectangle itself.
            r.SecondaryPoint.Y = 1;
            double[,] c = r.GetVectors();
            Assert.Equal(new double[] { 12, 11, 8, 9 }, new[] { c[0, 0], c[0, 1], c[2, 0], c[2, 1] });
            // With absolute corners (12,10) and (10,11), the vectors are the same as with the
            // offsets above.
            r.Relatived = false;
            r.PrimaryPoint = new Point(12, 10, 0);
            r.SecondaryPoint = new Point(10, 11, 0);
            Assert.Equal(c, r.GetVectors());
            Point min, max;
            r.GetMBR(out min, out max);
            Assert.Equal(new double[] { 8, 9, 12, 11 }, new[] { min.X, min.Y, max.X, max.Y });

            PolylineGeometry line = new PolylineGeometry { Vectors = new double[,] { { 1, 1, 0 }, { 2, 3, 0 } } };
            // Rows after the first are offsets from the first, so (1,1)+(2,3) gives (3,4).
            // GetVectors returns them as float points.
            Assert.Equal(new[] { 3f, 4f }, new[] { line.GetVectors()[1].X, line.GetVectors()[1].Y });
        }

        [Fact]
        public void ViewPortRangeFollowsRotationAndCenter()
        {
            // At a quarter turn about the origin, the extents swap axes and give x ±50 and y ±100.
            // Rounding to 9 places hides the residue of cos(π/2).
            ViewPort2D view = new ViewPort2D(100, 50, 200, 100, Angle.FromRadians(System.Math.PI / 2), new PointD(0, 0, 0));
            Range r = view.ViewRange;
            Assert.Equal(new[] { -50.0, -100.0, 50.0, 100.0 }, new[] { r.XLow, r.YLow, r.XHigh, r.YHigh }.Select(x => System.Math.Round(x, 9)));
            // A new viewport is not flagged as changed; setting Center flags it.
            Assert.False(view.ViewChanged);
            view.Center = new PointD(1, 1, 0);
            Assert.True(view.ViewChanged);
        }

        [Fact]
        public void RasterizeTaskAndLogRecords()
        {
            RasterizeTask task = new RasterizeTask { TaskID = "t1", ProcessID = 42, range = new Range(1, 2, 3, 4), Position = new RasterizePosition(3, 4, 5) };
            MemoryStream s = new MemoryStream();
            new BinaryFormatter().Serialize(s, task);
            s.Position = 0;
            RasterizeTask back = (RasterizeTask)new BinaryFormatter().Deserialize(s);
            Assert.Equal(new Range(1, 2, 3, 4), back.range);
            RasterizeTaskMgr mgr = new RasterizeTaskMgr();
            mgr.Tasks.Add(back);
            Assert.Equal(42, mgr.GetProcessIdByTaskID("t1"));
            RasterizeLogs logs = new RasterizeLogs();
            logs.Append(new RasterizeLog { Source = "a" });
            // Appending null stores nothing, and Remove with an out-of-range index is a no-op.
            // That leaves only "b".
            logs.Append(null);
            logs.Append(new RasterizeLog { Source = "b" });
            logs.Remove(5);
            logs.Remove(0);
            Assert.Equal("b", logs[0].Source);
            Assert.Equal(1, logs.Count);
        }
    }
}
