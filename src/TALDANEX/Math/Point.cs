/*
 * Plain value pairs of PointD: a rectangle given by its lower-left and upper-right corners, and a
 * line given by its two ends.
 */
using System;
using TALDANEX.Types;

namespace TALDANEX.Math
{
	public struct GeoRect
	{
		public PointD LeftBottom;
		public PointD RightTop;

		public GeoRect(PointD leftBottom, PointD rightTop)
		{
			LeftBottom = leftBottom;
			RightTop = rightTop;
		}
	}

	public struct GeoLine
	{
		public PointD Start;
		public PointD End;
		
		public GeoLine(PointD start, PointD end)
		{
			Start = start;
			End = end;
		}
	}
}
