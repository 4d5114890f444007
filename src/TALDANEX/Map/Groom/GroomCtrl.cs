/*
 * Holds the map frame state: GroomCtrl keeps whichever frame object is shown, and ProjectionLine
 * and LatLonLine each keep the coordinate system their grid is drawn in. Nothing here draws or
 * checks types.
 */
using System;

namespace TALDANEX.Map.Groom
{
    /// <summary>
    /// 地图的图廓:当前显示的图廓对象(投影坐标格网或经纬网),没有时为 null
    /// </summary>
    public class GroomCtrl
    {
        /// <summary>
        /// Typed as object, so any frame instance can be stored and callers must cast it.
        /// </summary>
        private object m_MapFrame;

        public object MapFrame
        {
            get { return m_MapFrame; }
            set { m_MapFrame = value; }
        }
    }

    /// <summary>
    /// 投影坐标格网图廓,随它的坐标系绘制
    /// </summary>
    public class ProjectionLine
    {
        private TALDANEX.CoordSystem.CoordSystem m_MapFrameCoordSystem;

        public TALDANEX.CoordSystem.CoordSystem MapFrameCoordSystem
        {
            get { return m_MapFrameCoordSystem; }
            set { m_MapFrameCoordSystem = value; }
        }
    }

    /// <summary>
    /// 经纬网图廓,随它的地理坐标系绘制
    /// </summary>
    public class LatLonLine
    {
        private TALDANEX.CoordSystem.CoordSystem m_MapFrameLatLonCoordSystem;

        public TALDANEX.CoordSystem.CoordSystem MapFrameLatLonCoordSystem
        {
            get { return m_MapFrameLatLonCoordSystem; }
            set { m_MapFrameLatLonCoordSystem = value; }
        }
    }
}
