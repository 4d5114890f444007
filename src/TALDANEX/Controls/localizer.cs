/*
 * Centres the active map view on the combined bounding box of the given features, and never zooms
 * in.
 */
using System;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Controls
{
    /// <summary>
    /// 定位:把视图移到要素所在的范围
    /// </summary>
    public class localizer
    {
        private TALDANEX.Frame.Application m_Application;

        public localizer(TALDANEX.Frame.Application application)
        {
            m_Application = application;
        }

        /// <summary>
        /// 视图以要素的外接矩形为中心,范围不小于外接矩形
        /// </summary>
        public void Locate(Features features)
        {
            // These start values let the first geometry set the bounds.
            double xl = double.MaxValue, yl = double.MaxValue, xh = double.MinValue, yh = double.MinValue;
            for (int i = 0; i < features.Count; i++)
            {
                Feature feature = features[i] as Feature;
                // Null features and features without geometry add nothing to the box.
                if (feature == null || feature.Geometry == null)
                    continue;
                Point min, max;
                feature.Geometry.GetMBR(out min, out max);
                xl = System.Math.Min(xl, min.X); yl = System.Math.Min(yl, min.Y);
                xh = System.Math.Max(xh, max.X); yh = System.Math.Max(yh, max.Y);
            }
            // The bounds are still reversed when no feature had a geometry, including an empty
            // list; the view is then left unchanged.
            if (xl > xh)
                return;
            TALDANEX.Map.View.MapView view = m_Application.Map.ActivedMapview;
            // Each side is the larger of the box and the current view. A box 200 wide in a
            // 1000-wide view keeps 1000, while a 5000-wide box widens the view to 5000.
            double width = System.Math.Max(xh - xl, view.WorldWidth), height = System.Math.Max(yh - yl, view.WorldHeight);
            // The third argument is passed as 0, and the view's current angle is kept.
            view.SetView((xl + xh) / 2, (yl + yh) / 2, 0, width, height, view.Angle);
            view.AddViewCommand();
        }
    }
}
