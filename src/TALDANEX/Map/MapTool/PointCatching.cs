/*
 * Lets the measuring tool reuse the edit tool's snapping. The constructor stores the host
 * application, and CursorPoint copies the caught point's X and Y into a new PointD with Z set to
 * 0.
 */
using System;
using TALDANEX.Types;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// 量测工具的点捕捉:用编辑工具的捕捉(端点、顶点、原点、交点)找出鼠标附近的点
    /// </summary>
    public class PointCatching : EditTool
    {
        public PointCatching(TALDANEX.Frame.Application Application)
        {
            application = Application;
        }

        /// <summary>
        /// CatchPoint 返回 false 时捕捉到的点
        /// </summary>
        public PointD CursorPoint
        {
            get { return new PointD(CatchPointFAtFeature.X, CatchPointFAtFeature.Y, 0); }
        }
    }
}
