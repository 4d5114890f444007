/*
 * Walks a geometry tree with the visitor pattern and rewrites the vertex arrays of simple shapes
 * through a coordinate system, in the direction given by a TransformOption. GeometryConvernt
 * stores the coordinate system and option in fields and then starts the walk, so every Visit
 * method depends on that call coming first. Collection and composite visits pass Accept(this) on
 * to each child, simple shapes go through SimpleGemotryConvertVistitor, and the remaining visits
 * are empty and leave their geometry as it was.
 */
using System;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.CoordSystem
{
    [Serializable]
    internal class GeometryConvertVisitor : GeometryVisitor  
    {
        public GeometryConvertVisitor() { }
        #region 变量定义
        /// <summary>
        /// Set by GeometryConvernt before the walk and read by every simple-shape visit.
        /// </summary>
        private TransformOption m_TransformOption;
        /// <summary>
        /// Starts null, so a simple-shape visit reached before GeometryConvernt has set it throws
        /// NullReferenceException at the Transform call.
        /// </summary>
        private CoordSystem m_CoordSystem = null;
       
        #endregion 变量定义
         	
        /// <summary>
        /// 将所有图形转换为投影或者地理坐标
        /// </summary>
        /// <param name="AGeometry">图形对象</param>
        /// <param name="coordSystem">坐标系统</param>
        /// <param name="transformOption">操作选项</param>
        public void GeometryConvernt(TALDANEX.Entities.Geometries.Geometry AGeometry, CoordSystem coordSystem, TransformOption transformOption)
        {
            // A reused visitor keeps the last system and option until the next call overwrites
            // them.
            m_CoordSystem = coordSystem;
            m_TransformOption = transformOption;
            AGeometry.Accept(this);
        }

        /// <summary>
        /// Transforms one shape's vertex rows, each holding X, Y, Z in columns 0 to 2. When
        /// Relatived is set, row 0 is an absolute anchor and later rows are offsets from it, so the
        /// offsets are made absolute, transformed, then turned back into offsets from the
        /// transformed anchor.
        /// </summary>
        private void SimpleGemotryConvertVistitor(SimpleGeometry AGeometry)
        {
             
            double[,] Vectors = AGeometry.Vectors;
            
            if(AGeometry.Relatived)
            {
                // tempVectors is the same array as Vectors, so rows from 1 on become absolute in
                // place; row 0 is never written in this loop, so each addition reads the unchanged
                // anchor. Example: anchor (100, 200, 0) and offset (5, 5, 0) give row 1 = (105,
                // 205, 0).
                double[,] tempVectors = Vectors;
                //首先将数据转换为绝对坐标
                for(int i=1;i<Vectors.GetLength(0);i++)
                {
                    tempVectors[i, 0] = Vectors[i, 0] + Vectors[0, 0];
                    tempVectors[i, 1] = Vectors[i, 1] + Vectors[0, 1];
                    tempVectors[i, 2] = Vectors[i, 2] + Vectors[0, 2];
                }
                // The transformed coordinates are read back from points, not from the array.
                Points points = new Points(tempVectors,true);
                m_CoordSystem.Transform(points, m_TransformOption);
                // Row 0 takes the transformed anchor first, since the offsets below are measured
                // from points[0].
                Vectors[0, 0] = points[0].X;
                Vectors[0, 1] = points[0].Y;
                Vectors[0, 2] = points[0].Z;
                //然后将数据转换为相对
                for (int i = 1; i < points.Count; i++)
                {
                    // Continuing the example, if the transform maps the two points to (10, 20, 0)
                    // and (10.5, 20.5, 0), row 1 is stored as (0.5, 0.5, 0).
                    Vectors[i, 0] = points[i].X - points[0].X;
                    Vectors[i, 1] = points[i].Y - points[0].Y;
                    Vectors[i, 2] = points[i].Z - points[0].Z;
                }
                 
            }
            else
            {
                Points points = new Points(Vectors,true);
                m_CoordSystem.Transform(points, m_TransformOption);
            }
            // The same array is handed back through the Vectors setter in both branches.
            AGeometry.Vectors = Vectors;
        }

        #region GeometryVisitor 成员

        public override void VisitArcGeometry(ArcGeometry AGeometry)
        {
            SimpleGemotryConvertVistitor(AGeometry);
        }

        /// <summary>
        /// Container visits call Accept on each child, so nested collections are walked to any
        /// depth.
        /// </summary>
        public override void VisitAreaGeometries(AreaGeometries AGeometry)
        {
            for( int i= 0;i< AGeometry.Count;i++)
            {
                AGeometry[i].Accept(this);
            }
        }

        /// <summary>
        /// Empty visit: this curve's coordinates are not converted.
        /// </summary>
        public override void VisitBSplineCurve(BSplineCurve AGeometry)
        {
            
        }

        /// <summary>
        /// The exterior ring is converted before the holes; each part goes through its own Accept,
        /// so it is dispatched by its own type.
        /// </summary>
        public override void VisitBoundaryGeometries(BoundaryGeometry AGeometry)
        {
            AGeometry.Exterior.Accept(this);
            for (int i = 0; i < AGeometry.Holes.Count; i++)
            {
                AGeometry.Holes[i].Accept(this);
            }
        }

        public override void VisitCircleGeometry(CircleGeometry AGeometry)
        {
            SimpleGemotryConvertVistitor(AGeometry);
        }

        public override void VisitComplexAreaGeometry(ComplexAreaGeometry AGeometry)
        {
            for (int i = 0; i < AGeometry.Count; i++)
            {
                AGeometry[i].Accept(this);
            }
        }

        public override void VisitComplexLineGeometry(ComplexLineGeometry AGeometry)
        {
            for (int i = 0; i < AGeometry.Count; i++)
            {
                AGeometry[i].Accept(this);
            }
        }

        /// <summary>
        /// Composite text is converted as one simple shape, its Vectors transformed directly rather
        /// than child by child.
        /// </summary>
        public override void VisitComplexTextGeometry(ComplexTextGeometry AGeometry)
        {
            SimpleGemotryConvertVistitor(AGeometry);
        }

        /// <summary>
        /// Ellipses are left unconverted, as are the other kinds with empty visits below.
        /// </summary>
        public override void VisitEllipseGeometry(EllipseGeometry AGeometry)
        {
        }

        public override void VisitGeometries(Geometries AGeometry)
        {
            for (int i = 0; i < AGeometry.Count; i++)
            {
                AGeometry[i].Accept(this);
            }
        }

        public override void VisitParabolaFitCurve(ParabolaFitCurve AGeometry)
        {

		}

        public override void VisitParabolaFitShape(ParabolaFitShape AGeometry) 
        {
        }

        public override void VisitPointGeometry(PointGeometry AGeometry)
        {
            SimpleGemotryConvertVistitor(AGeometry);
        }

        public override void VisitPolyLineGeometry(PolylineGeometry AGeometry)
        {
            SimpleGemotryConvertVistitor(AGeometry);
        }

        public override void VisitPolygonGeometry(PolygonGeometry AGeometry)
        {
            SimpleGemotryConvertVistitor(AGeometry);
        }

        public override void VisitRectangleGeometry(RectangleGeometry AGeometry)
        {
            SimpleGemotryConvertVistitor(AGeometry);
        }

        public override void VisitStyleGeometries(StyleGeometries AGeometry)
        {
            for (int i = 0; i < AGeometry.Count; i++)
            {
                AGeometry[i].Accept(this);
            }
        }

        /// <summary>
        /// Only the wrapped geometry field is visited.
        /// </summary>
        public override void VisitStyleGeometry(StyleGeometry AGeometry)
        {
            AGeometry.geometry.Accept(this);
        }

        public override void VisitTextGeometry(TextGeometry AGeometry)
        {
            SimpleGemotryConvertVistitor(AGeometry);
        }

        public override void VisitBSplineShape(BSplineShape AGeometry)
        {
        }

        public override void VisitEllipticArcGeometry(EllipticArcGeometry Value)
        {
        }

        public override void VisitLineGeometries(LineGeometries Value)
        {
            for (int i = 0; i < Value.Count; i++)
            {
                Value[i].Accept(this);
            }
        }

        /// <summary>
        /// Geometries that reach this catch-all visit keep their coordinates.
        /// </summary>
        public override void VisitOtherGeometry(Geometry Value)
        {
        }

        public override void VisitPointGeometries(PointGeometries Value)
        {
            for (int i = 0; i < Value.Count; i++)
            {
                Value[i].Accept(this);
            }
        }

        public override void VisitRegionGeometry(RegionGeometry Value)
        {
        }

        #endregion GeometryVisitor 成员

    }
}
