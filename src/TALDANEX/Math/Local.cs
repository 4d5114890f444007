/*
 * Plain geometry value types and enums for the math namespace, holding only public fields and no
 * behaviour. A default instance has zero coordinates, zero counts and null arrays. Copying a
 * struct copies its array references, so both copies share the same array contents.
 */
using System;
using TALDANEX.Types;

namespace TALDANEX.Math
{
	public struct DotArray
	{
		public Vector[] m_Dots;
		public double[] m_Lens;
		public double[] m_Offsets;
		public double m_TraceDot;
		public int m_nTraceLine;
		public int m_nEndMode;
	}

	public enum FillInterType
	{
		fitPosi = 0,
		fitNega = 1
	}
	public struct FillPointD
	{
		public double X;
		public double Y;
		public FillInterType InterType;
	}


	/// <summary>
	/// gdCW is 0, so a default GeoDirection reads as clockwise.
	/// </summary>
	public enum GeoDirection { gdCW = 0, gdCCW = 1 };

	public struct LenRec
	{
		public PointD PointD;
		public double Len;
	}

	public struct Line
	{
		public Vector Start;
		public Vector Ends;
	}

	public enum NodePosition
	{
		LeftTop = 0,
		rightTop = 1,
		LeftBottom = 2,
		rightBottom = 3
	}
	public struct Parabola
	{
		public bool bOnSameLine;
		public Vector a, b, c;
		public double t1, t2, t3;
	}

	public struct PointDec
	{
		public PointD PointD;
		public int AIndex;
		public int BIndex;
	}

	public struct Segment
	{
		public PointD S;
		public PointD E;
	}

	/// <summary>
	/// The explicit values keep integer casts stable, and a default SpatialRelation is grNone.
	/// </summary>
	public enum SpatialRelation {
		grNone = 0,
		grContain = 1,
		grContained = 2,
		grIntersect = 3,
		grEqual = 4
	};
	
	public struct TGridCell
	{
		public int Level;
		public int XIndex;
		public int YIndex;
	}

	public struct Vector
	{
		public double x;
		public double y;
	}
}
