/*
 * Converts sizes between world units and screen pixels using the scale of the more constrained
 * axis.
 */
using System;

namespace TALDANEX.Math
{
	public class MathFunctionSet
	{
		public void ScreenToWorld(double WorldWidth, double WorldHeight, int ViewWidth,
			int ViewHeight, double ScreenTolerance, out double Tolerance)
		{
			// Takes the larger world-per-pixel ratio: world 100x50 in a 200x200 view gives
			// max(0.5,0.25)=0.5, so 3 pixels become 1.5.
			Tolerance = ScreenTolerance * System.Math.Max(WorldWidth / ViewWidth, WorldHeight / ViewHeight);
		}

		public static void WorldToScreen(double WorldWidth, double WorldHeight, int ViewWidth,
			int ViewHeight, double WorldSize, out int ScreenSize)
		{
			// Takes the smaller pixel-per-world ratio, min(2,4)=2, and truncates toward zero, so
			// 1.5 becomes 3.
			ScreenSize = (int)(WorldSize * System.Math.Min(ViewWidth / WorldWidth, ViewHeight / WorldHeight));
		}
	}
}
