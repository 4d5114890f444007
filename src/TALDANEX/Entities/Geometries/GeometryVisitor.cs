/*
 * GeometryVisitor implements double dispatch: each geometry's Accept calls the one method here
 * that matches its class, so a concrete visitor receives the exact type without casting. Every
 * method is abstract, so a subclass must implement all of them, even for kinds it ignores.
 */
using System;

namespace TALDANEX.Entities.Geometries
{
    /// <summary>
    /// 图形访问者: 每种图形一个访问方法
    /// </summary>
    [Serializable]
    public abstract class GeometryVisitor
    {
        public abstract void VisitArcGeometry(ArcGeometry AGeometry);
        public abstract void VisitAreaGeometries(AreaGeometries AGeometry);
        public abstract void VisitBSplineCurve(BSplineCurve AGeometry);
        /// <summary>
        /// Called from BoundaryGeometry.Accept with a single exterior-plus-holes geometry.
        /// </summary>
        public abstract void VisitBoundaryGeometries(BoundaryGeometry AGeometry);
        public abstract void VisitCircleGeometry(CircleGeometry AGeometry);
        public abstract void VisitComplexAreaGeometry(ComplexAreaGeometry AGeometry);
        public abstract void VisitComplexLineGeometry(ComplexLineGeometry AGeometry);
        public abstract void VisitComplexTextGeometry(ComplexTextGeometry AGeometry);
        public abstract void VisitEllipseGeometry(EllipseGeometry AGeometry);
        public abstract void VisitGeometries(Geometries AGeometry);
        public abstract void VisitParabolaFitCurve(ParabolaFitCurve AGeometry);
        public abstract void VisitParabolaFitShape(ParabolaFitShape AGeometry);
        public abstract void VisitPointGeometry(PointGeometry AGeometry);
        public abstract void VisitPolyLineGeometry(PolylineGeometry AGeometry);
        public abstract void VisitPolygonGeometry(PolygonGeometry AGeometry);
        public abstract void VisitRectangleGeometry(RectangleGeometry AGeometry);
        public abstract void VisitStyleGeometries(StyleGeometries AGeometry);
        /// <summary>
        /// StyleGeometry and StyleGeometries arrive through separate methods. Accept does not
        /// recurse, so a visitor must visit nested parts explicitly.
        /// </summary>
        public abstract void VisitStyleGeometry(StyleGeometry AGeometry);
        public abstract void VisitTextGeometry(TextGeometry AGeometry);
        public abstract void VisitBSplineShape(BSplineShape AGeometry);
        public abstract void VisitEllipticArcGeometry(EllipticArcGeometry Value);
        public abstract void VisitLineGeometries(LineGeometries Value);
        public abstract void VisitOtherGeometry(Geometry Value);
        public abstract void VisitPointGeometries(PointGeometries Value);
        public abstract void VisitRegionGeometry(RegionGeometry Value);
    }
}
