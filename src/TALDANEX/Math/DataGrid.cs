/*
 * Maps rectangles onto a quadtree-style grid laid over a fixed data range: level 0 cells have side
 * m_TopSizeZeroLevel, and each deeper level halves the side, down to FLevel. GridRange picks the
 * deepest single cell that holds a range. GetGridByRange lists the covering cells at every level,
 * and GridRangeEx turns a cell back into coordinates. Inputs are clipped to FDataRange on a copy,
 * measured from its low corner, and turned into 1-based cell indices by GridPosition. All fields
 * are set in the constructor and only read afterwards.
 */
using System;
using TALDANEX.Types;

namespace TALDANEX.Math
{
	public class DataGrid 
	{
    
		/// <summary>
		/// Tolerance on the fractional part of coordinate divided by cell size, not on the
		/// coordinate itself; used by GridPosition to decide whether a point sits on a cell
		/// boundary.
		/// </summary>
		private const  double ZeroValue = 0.00001;
		#region Private Implement

		/// <summary>
		/// Full extent of the grid; every input range is clipped to it, and offsets are measured
		/// from its low corner.
		/// </summary>
		private Range FDataRange;
		/// <summary>
		/// Raises Num to finnum by repeated multiplication; finnum of 0 or less gives 1, e.g. (2,
		/// 3) gives 8.
		/// </summary>
		private long Muchsque(int Num, int finnum)
		{
			int i;
			long result = 1;
			for (i = 1;i <= finnum;i++)
			{
				result = result * Num;
			}
			return result;
		}


		/// <summary>
		/// Halves the truncated value and rounds odd results up: 6.9 gives 3, 7.2 gives floor(3.5 +
		/// 1) = 4, and -3 gives floor(-1.5 + 1) = -1.
		/// </summary>
		private int DoubIsInt(double X)
		{
			int result;
			if ((System.Math.Truncate(X) % 2) == 0)
			{
				result = (int) (System.Math.Truncate(X) / 2);
			}
			else
			{
				result =(int)(System.Math.Floor(System.Math.Truncate(X) / 2 + 1));
			}
			return result;
		}

		/// <summary>
		/// Treats two positions as one cell when equal, or when they differ by one and the higher
		/// one is Edged, meaning its coordinate lies exactly on the shared boundary, so it still
		/// belongs to the lower cell.
		/// </summary>
		private bool IsEqualGridPos(TGridPos APos1,TGridPos APos2)
		{
			switch (APos1.Value - APos2.Value)
			{
				
				case 0:
					return true;
				case 1:
					return APos1.Edged;
				case -1: 
					return APos2.Edged;
				default: 
					return false;
			}
		}

		/// <summary>
		/// Converts an offset into a 1-based cell index. Offset 25 with cell 10 gives ratio 2.5, so
		/// Value is 3 and not edged. Offset 20 gives ratio 2, so Value is 3 and Edged is true,
		/// because 20 is also the end of cell 2. Ratios below 1, including negatives, give cell 1.
		/// </summary>
		private TGridPos GridPosition(double CountX, double CellSizeByLevel)
		{
			double B;
			TGridPos temp;
			double tempvar = CountX / CellSizeByLevel;
			if (tempvar < 1)
			{
				temp.Value = 1;
				temp.Edged = false;
				return temp;
			}
			else
			{
				B = tempvar - (int) tempvar;
				temp.Value = (int) System.Math.Truncate(tempvar) + 1;
				temp.Edged = B < ZeroValue;
				return temp;
			}
		}

		/// <summary>
		/// Cells per side at a level, from the longer side of the data range and truncated: a side
		/// of 1500 with top size 1000 at level 1 gives (int)(2 * 1500 / 1000) = 3.
		/// </summary>
		private int LevelCount(int level)
		{
			double L;
			int result;
			if ((FDataRange.XHigh - FDataRange.XLow) > (FDataRange.YHigh - FDataRange.YLow))
			{
				L = FDataRange.XHigh - FDataRange.XLow;
			}
			else
			{
				L = FDataRange.YHigh - FDataRange.YLow;
			}
			result = (int) (Muchsque(2, level) * L / m_TopSizeZeroLevel);
			return result;
		}
		#endregion


		/// <summary>
		/// Values are stored as given, with no checks; a zero TopSizeZeroLevel makes later cell
		/// sizes and counts divide by zero.
		/// </summary>
		public DataGrid(Range DataRange, int EndLevel, int TopSizeZeroLevel)
		{
			FDataRange = DataRange;
			FLevel = EndLevel;
			m_TopSizeZeroLevel = TopSizeZeroLevel;
		}
    	
		public TGridCell GridRange(Range ARange)
		{
            TGridCell temp;
            double X1, Y1, X2, Y2;
            TGridPos tX1, tY1, tX2, tY2;
            int i;
            double DisX, DisY, CellSize;
            double DataRangeSize;

            // If the loop below never runs (negative FLevel), this default cell is what gets
            // returned.
            temp = new TGridCell();
            // Range is a class, so a copy is clipped and the caller's range stays as it was.
            ARange = new Range(ARange.XLow, ARange.YLow, ARange.XHigh, ARange.YHigh);
            ARange.XLow = System.Math.Max(ARange.XLow, FDataRange.XLow);
            ARange.YLow = System.Math.Max(ARange.YLow, FDataRange.YLow);
            ARange.XHigh = System.Math.Min(ARange.XHigh, FDataRange.XHigh);
            ARange.YHigh = System.Math.Min(ARange.YHigh, FDataRange.YHigh);
            X1 = ARange.XLow - FDataRange.XLow;
            Y1 = ARange.YLow - FDataRange.YLow;
            X2 = ARange.XHigh - FDataRange.XLow;
            Y2 = ARange.YHigh - FDataRange.YLow;
            DataRangeSize = System.Math.Max(FDataRange.XHigh - FDataRange.XLow, FDataRange.YHigh - FDataRange.YLow);
            DisX = X2 - X1;
            DisY = Y2 - Y1;
            i = FLevel;
            // Walks from the finest level towards 0 and stops at the first level where both
            // corners land in one cell. For example, with top size 1024 and offsets 100..150 at
            // level 3 (cell 128), the corners fall in cells 1 and 2, but at level 2 (cell 256)
            // both fall in cell 1.
            for (; i >= 0; i--)
            {
                CellSize = m_TopSizeZeroLevel/System.Math.Pow(2,i);
                if (i == 0)
                {
                    temp.Level = i;
                    temp.XIndex = 1;
                    temp.YIndex = 1;
                    break;
                }
                // Corners are only compared once the range is narrower than a cell in at least one
                // direction.
                if (DisX < CellSize ||DisY < CellSize )
                {
                    tX1 = GridPosition(X1,CellSize);
                    tY1 = GridPosition(Y1,CellSize);
                    tX2 = GridPosition(X2,CellSize);
                    tY2 = GridPosition(Y2,CellSize);
                    if (IsEqualGridPos(tX1,tX2) && IsEqualGridPos(tY1,tY2))
                    {
                        temp.Level = i;
                        // Min chooses the lower cell when IsEqualGridPos accepted an edged
                        // neighbour.
                        temp.XIndex = System.Math.Min(tX1.Value,tX2.Value);
                        temp.YIndex = System.Math.Min(tY1.Value,tY2.Value);
                        break;
                    }
                }
            }
            return temp;
		}


		public Range GridRangeEx(TGridCell AGridCell)
		{
			Range result = new Range();
			double size;
			long levelCount = LevelCount(AGridCell.Level);
            if ((FDataRange.XHigh - FDataRange.XLow) > (FDataRange.YHigh - FDataRange.YLow))
            {
                // Dividing the longer side by LevelCount gives the cell side: a side of 1000 with
                // top size 1000 at level 2 gives 4 cells of 250, so cell (2,3) starts 250 and 500
                // from the low corner.
                size = (FDataRange.XHigh - FDataRange.XLow)/levelCount;
            }
            else
            {
                size = (FDataRange.YHigh - FDataRange.YLow)/levelCount;
            }
            // Indices are 1-based as GridRange gives them, so index 1 starts at the origin;
            // coordinates are truncated to integers.
            result.XLow = (int)(FDataRange.XLow + size * (AGridCell.XIndex - 1));
            result.YLow = (int)(FDataRange.YLow + size * (AGridCell.YIndex - 1));
		    result.XHigh = (int)(result.XLow+size);
		    result.YHigh = (int)(result.YLow+size);
			return result;
		}

	/// <summary>
	/// One axis position. Value is a 1-based cell index, and Edged marks a coordinate on that
	/// cell's low boundary.
	/// </summary>
	[CLSCompliantAttribute(false)]
	public struct TGridPos
		{
			public int Value;
			public bool Edged;
		}



		public TGridCell[] GetGridByRange(Range ARange)
		{
			    TGridCell[] result;
            ARange = new Range(ARange.XLow, ARange.YLow, ARange.XHigh, ARange.YHigh);
            ARange.XLow = System.Math.Max(ARange.XLow, FDataRange.XLow);
            ARange.YLow = System.Math.Max(ARange.YLow, FDataRange.YLow);
            ARange.XHigh = System.Math.Min(ARange.XHigh, FDataRange.XHigh);
            ARange.YHigh = System.Math.Min(ARange.YHigh, FDataRange.YHigh);
            int i, k, m;
            TGridPos tX1, tY1, tX2, tY2;
            double X1, Y1, X2, Y2;
            int n;
            long rangeCount;
            double big, small;
            double size;
            double orgsize;
            int CellNo;
            X1 = ARange.XLow - FDataRange.XLow;
            Y1 = ARange.YLow - FDataRange.YLow;
            X2 = ARange.XHigh - FDataRange.XLow;
            Y2 = ARange.YHigh - FDataRange.YLow;
            // Starting size is the finest cell side; it doubles at each coarser level.
            rangeCount = LevelCount(FLevel);
            big = FDataRange.XHigh - FDataRange.XLow;
            small = FDataRange.YHigh - FDataRange.YLow;
            if (big > small)
            {
                size = big/rangeCount;
            }
            else
            {
                size = small/rangeCount;
            }
            orgsize = size;
            // A first pass only counts cells so the array can be sized exactly; the second pass
            // must repeat the same tests in the same order, or indices overrun or leave slots
            // unset.
            CellNo = 0;
            for (i = FLevel; i >= 0; i--)
            {
                if (i == 0)
                {
                    CellNo ++;
                    break;
                }
                tX1 = GridPosition(X1,size);
                tY1 = GridPosition(Y1,size);
                tX2 = GridPosition(X2,size);
                tY2 = GridPosition(Y2,size);
                // Strict equality, unlike GridRange, so an edge that falls exactly on a boundary
                // adds the next cell's row or column.
                if (tX1.Value == tX2.Value && tY1.Value == tY2.Value)
                {
                    CellNo ++;
                    size = size*2;
                    continue;
                }
                // Upper bounds are inclusive, so the cell holding the far end of the range is
                // counted.
                for (k = tX1.Value; k <= tX2.Value; k++)
                {
                    for (m = tY1.Value; m <= tY2.Value; m++)
                    {
                        CellNo ++;
                    }
                }
                size = size*2;        
            }
            result = new TGridCell[CellNo];
            size = orgsize;
            CellNo = 0;
            for (i = FLevel; i >= 0; i--)
            {
                // Level 0 always adds exactly one whole-grid cell, (1,1).
                if (i == 0)
                {
                    result[CellNo].Level = i;
                    result[CellNo].XIndex = 1;
                    result[CellNo].YIndex = 1;
                    break;
                }
                tX1 = GridPosition(X1, size);
                tY1 = GridPosition(Y1, size);
                tX2 = GridPosition(X2, size);
                tY2 = GridPosition(Y2, size);
                if (tX1.Value == tX2.Value && tY1.Value == tY2.Value)
                {
                    result[CellNo].Level = i;
                    result[CellNo].XIndex = tX1.Value;
                    result[CellNo].YIndex = tY1.Value;
                    CellNo++;
                    size = size*2;
                    continue;
                }
                for (k = tX1.Value; k <= tX2.Value; k++)
                {
                    for (m = tY1.Value; m <= tY2.Value; m++)
                    {
                        result[CellNo].Level = i;
                        result[CellNo].XIndex = k;
                        result[CellNo].YIndex = m;
                        CellNo++;
                    }
                }
                size = size*2;     
            }
            return result;
		}

		public int GetLevelBySize(double ASize)
		{
			// Floor of log2(top size / ASize), capped at FLevel: top size 1024 with ASize 100
			// gives floor(3.36) = 3. Sizes above the top size give a negative value, which becomes
			// 0.
			int temp = (int) System.Math.Min(System.Math.Floor(System.Math.Log(m_TopSizeZeroLevel/ASize)/System.Math.Log(2)),FLevel);
			if (temp < 0)
				return 0;
			else
				return temp;
		}

		public int GridLevel
		{
			get {return FLevel;}
		}

		/// <summary>
		/// Finest level used by GridRange and GetGridByRange.
		/// </summary>
		private int FLevel;
		/// <summary>
		/// Cell side at level 0; level i uses this divided by 2^i.
		/// </summary>
		private int m_TopSizeZeroLevel;

		public TGridCell[] GetGridByLevel(int Level)
		{
			TGridCell[] Result;
            int Count;
            int Cells;
            int CellNo;
            int i, k;
            // LevelCount gives cells per side, so Count 4 gives 16 cells ordered X-major: (1,1),
            // (1,2) and so on. A count of 0 gives an empty array.
            Count = LevelCount(Level);
            Cells = Count*Count;
            CellNo = 0;
            Result = new TGridCell[Cells];
            // Indices are 1-based, like the positions used by GridRange.
            for (i = 0; i < Count; i++)
            {
                for (k = 0; k < Count; k++)
                {
                    Result[CellNo].Level = Level;
                    Result[CellNo].XIndex = i + 1;
                    Result[CellNo].YIndex = k + 1;
                    CellNo++;
                }
            }
            return Result;
		}

	}
}
