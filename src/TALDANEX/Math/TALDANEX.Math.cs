/*
 * Collects the numeric helpers for a raster tiling system: a cofactor determinant, map-scale
 * conversions, a nearest-four-points search, preset coordinate extents, a 3×3 affine transform
 * wrapper and a raster quadtree. The quadtree is the main consumer: it takes a QuadRange as the
 * fixed global extent, splits it into square cells whose side halves with each level, and converts
 * between world coordinates, level/row/column cell keys and pixel windows of one raster. Before
 * most quadtree calls work, the caller must set TopSizeZeroLevel and CellSize and then
 * RasterScale, in that order, because RasterScale derives the deepest level from GetRule(0), which
 * divides by both. CalcMatrix uses TMatrix to express a cell's pixel-to-world mapping as a
 * row-vector affine matrix.
 */
using System;
using System.Drawing;
using TALDANEX.Types;
namespace TALDANEX.Math
{
	/// <summary>
	/// Matrix 求值
	/// </summary>
	public class Polynominal
	{
		/// <summary>
		/// Size of the scratch minor built at every recursion step, and the fixed matrix order that
		/// GetMatrixValue passes in.
		/// </summary>
		private const int N = 4;

		/// <summary>
		/// 求3*3或4*4行列式的值
		/// </summary>
		/// <param name="m_Array"></param>
		/// <param name="ralval"></param>
		/// <returns></returns>
		public double CalcRowColValue(double[,] m_Array, int ralval)
        {
           
            // Expands the determinant of the leading ralval×ralval block along column 0, recursing
            // on each minor until a 1×1 block returns its single element. For ralval 2 the loop
            // yields +a[0,0]·a[1,1] from i=0 and −a[1,0]·a[0,1] from i=1.
            if(ralval ==1)
                return m_Array[0,0];
            double val = 0.0;
            for(int i=0;i<ralval;i++)
            {
                double valTmp = 0.0;
                // A new scratch array is needed on each pass because the recursive call below
                // works on it while this loop continues.
                double[,] tmp = new double[N,N];
                YZS(tmp,m_Array,ralval,i);
                // Cofactor signs alternate down column 0: +, −, +, −.
                int vali = (i % 2 == 0) ? 1 : -1;
                valTmp = vali * m_Array[i,0]*CalcRowColValue(tmp,ralval -1);
                val += valTmp;
            }
            return val;
        }


		/// <summary>
		/// 构造余子式
		/// </summary>
		/// <param name="Y"></param>
		/// <param name="a"></param>
		/// <param name="len"></param>
		/// <param name="a_r"></param>
		private void YZS(double[,] Y, double[,] a,
                        int len, int a_r)
        {
            // Writes the minor of a that drops row a_r and column 0 into the top-left
            // (len−1)×(len−1) corner of Y. temp_r advances only for kept rows, so the rows below
            // a_r move up one place.
            int temp_r = 0;
            int temp_c = 0;

            for (int i_r = 0; i_r < len; i_r++)
            {
                if (i_r != a_r)
                {
                    // Starts at column 1 because the expansion in CalcRowColValue is always along
                    // column 0.
                    int j_c = 1;
                    while (j_c < len)
                    {
                        Y[temp_r,temp_c++] = a[i_r,j_c];
                        j_c++;
                    }
                    temp_r++;
                    temp_c = 0;
                }
            }
        }

		/// <summary>
		/// 求行列式的值
		/// </summary>
		/// <param name="m_Array">行列式矩阵</param>
		/// <returns>行列式的值</returns>
		public double GetMatrixValue(double[,] m_Array)
		{
			// Always evaluates a 4×4 determinant, so m_Array must be at least 4×4.
			double val = CalcRowColValue(m_Array,N);
			return val;
		}

	}

    /// <summary>
    /// 比例尺换算方法
    /// </summary>
    public class Proportion
    {
		/// <summary>
		/// 计算地理世界比例尺
		/// </summary>
		/// <param name="Angle"></param>
		/// <param name="WindowW"></param>
		/// <returns></returns>
        public double GetGeographicProportion(double Angle, double WindowW)
        {
            // Angle·6378100·π/180 is the arc length of Angle degrees on a circle of radius
            // 6378100. Dividing by the window width in pixels gives ground units per pixel. For
            // example, Angle 1 and WindowW 1000 give about 111318.8 / 1000 ≈ 111.32.
            double ads = Angle * 6378100 * System.Math.PI / 180;
            return ads / (WindowW / 1);
        }
	
		/// <summary>
		/// 计算投影世界比例尺
		/// </summary>
		/// <param name="WorldWidth"></param>
		/// <param name="WindowW"></param>
		/// <returns></returns>
        public double GetProjectProportion(double WorldWidth, double WindowW)
        {
            // For a projected system the world width is already linear, so it only needs dividing
            // by the window width in pixels; 4000 units across 800 pixels gives 5 units per pixel.
            return WorldWidth / (WindowW / 1);
        }
    }

	/// <summary>
	/// 最近点查找方法
	/// </summary>
	public class FindNearest
    {

		/// <summary>
		/// 找出离已知点由近到远的4个点
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="array"></param>
		/// <returns></returns>
        public PointD[] FindNearest4(double x, double y, PointD[] array)
        {
            //求出 x,y两点的距离
            double X = x;
            // Returns up to four input points ordered nearest first by Euclidean distance to (x,
            // y). Slots that no input fills, for example when fewer than four points are given,
            // keep their default value.
            double Y = y;
            PointD[] InArray = array;
            PointD[] OutArray=new PointD[4] ;
            double[] dblArray = new double[InArray.Length];//存放两点距离
            double[] dblTempArray = new double[InArray.Length];//排序用存放两点距离

            for (int i = 0; i < InArray.Length; i++)
            {
                // dblArray keeps each distance at its point's own index, so the sorted copy can be
                // matched back to the points.
                dblArray[i] = System.Math.Sqrt(((InArray[i].X - X) * (InArray[i].X - X))
                                        + ((InArray[i].Y - Y) * (InArray[i].Y - Y)));
            }
            
           
            dblArray.CopyTo(dblTempArray, 0);
            // After sorting, positions 0–3 of the copy hold the four smallest distances,
            // duplicates included, in rank order.
            Array.Sort(dblTempArray);

            
            for (int i = 0; i < dblArray.Length; i++)
            {
                // Each point is compared with the four ranked distances in order and takes the
                // first rank whose value matches. The claimed rank is then overwritten with −1,
                // which no distance can equal, so an equal-distance point falls through to the
                // next rank. With distances {2, 1, 1}, the sorted copy is {1, 1, 2}: the first
                // point takes rank 2, the second takes rank 0, and the third takes rank 1. Points
                // farther away than the fourth rank, and ties beyond four points, match nothing
                // and are dropped.
                if (dblArray[i] == dblTempArray[0])
                {
                    // 已放入的名次不再匹配,距离相同的点放入下一个名次
                    dblTempArray[0] = -1;
                    OutArray[0] = InArray[i];

                }
                else if (dblArray[i] == dblTempArray[1])
                {

                    dblTempArray[1] = -1;

                    OutArray[1] = InArray[i];
                }
                else if (dblArray[i] == dblTempArray[2])
                {
                    dblTempArray[2] = -1;

                    OutArray[2] = InArray[i];
                }

                else if (dblArray[i] == dblTempArray[3])
                {
                    dblTempArray[3] = -1;
                    
                    OutArray[3] = InArray[i];
                }

            }
            // If the input is empty, the loops do not run and all four slots stay default.
            return OutArray;
        } 
    }


	/// <summary>
	/// 坐标范围
	/// </summary>
	public class QuadRange
	{
		
		/// <summary>
		/// 层级
		/// </summary>
		public const int FGLevelCount=27;

		private double m_FGXLow;

		public double GXLow
		{
			get{return m_FGXLow;}
			set{m_FGXLow=value;}
		}

		private double m_FGYLow;

		public double GYLow
		{
			get{return m_FGYLow;}
			set{m_FGYLow=value;}
		}

		private double m_FGXhigh;

		public double GXHigh
		{
			get{return m_FGXhigh;}
			set{m_FGXhigh=value;}
		}

		private double m_FGYHigh;

		public double GYHigh
		{
			get{return m_FGYHigh;}
			set{m_FGYHigh=value;}
		}

		/// <summary>
		/// Width and height are computed from the current bounds on every read, so they follow
		/// later changes to GXLow and GXHigh. The same holds for GYLow and GYHigh.
		/// </summary>
		public double GWidth
		{
			get{return GXHigh-GXLow;}
		}

		public double GHigh
		{
			get {return GYHigh-GYLow ;}
		}

        /// <summary>
        /// 坐标范围类型
        /// </summary>
		public enum QuadRangeType
		{
			Project,
			Geographic,
			ChinaPlanet,
			WebMercator
		}

		/// <summary>
		/// 生产默认坐标范围
		/// </summary>
		/// <param name="RangeType"></param>
		/// <returns></returns>
		public static QuadRange FromRangeType(QuadRangeType RangeType)
		{
			// Each enum member gets its own preset bounds. Geographic and ChinaPlanet both produce
			// the same ±180 by ±90 degree box; one builds it inline and the other goes through
			// Custom.
			switch (RangeType)
			{
				case QuadRangeType.Geographic:
                    QuadRange qr = new QuadRange();
					qr.GXLow =-180;
                    qr.GYLow =-90 ;
                    qr.GXHigh =180;
                    qr.GYHigh = 90;
                    return qr;

				case QuadRangeType.Project:
					QuadRange qr2= new QuadRange();
                    // A square extent of ±33554432 on both axes, so GWidth and GHigh are each
                    // 67108864.
                    qr2.GXLow =-33554432 ;
                    qr2.GYLow =-33554432;
                    qr2.GXHigh= 33554432 ;
                    qr2.GYHigh = 33554432;
                    return qr2;

				case QuadRangeType.ChinaPlanet:
					// 全球大地坐标范围
					return Custom(-180, -90, 180, 90);

				case QuadRangeType.WebMercator:
					// A square extent symmetric about the origin; its width is twice
					// 20037508.342789244.
					return Custom(-20037508.342789244, -20037508.342789244, 20037508.342789244, 20037508.342789244);

				default:
					// Only reached for a value cast from an integer outside the four declared
					// members.
					throw new System.Exception("Invalid RangeType of Gloab in TALDANEXQuadtree.");
			}
		}

		/// <summary>
		/// 生产自定义坐标范围
		/// </summary>
		/// <param name="Gxlow"></param>
		/// <param name="Gylow"></param>
		/// <param name="Gxhigh"></param>
		/// <param name="Gyhigh"></param>
		/// <returns></returns>
		public static QuadRange Custom(double Gxlow, double Gylow, double Gxhigh, double Gyhigh)
		{
			// Copies the four bounds as given, with no check that low is below high. Reversed
			// bounds therefore give a negative GWidth or GHigh.
			QuadRange qr = new QuadRange();
			qr.GXLow = Gxlow;
            qr.GYLow = Gylow;
            qr.GXHigh = Gxhigh;
            qr.GYHigh = Gyhigh;
            return qr;

		}

	}

    /// <summary>
    /// TMatrix 矩阵变换计算类
    /// </summary>
    public class TMatrix
    {
		/// <summary>
		/// 获取对应行列的矩阵值
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <returns></returns>
        public double GetMatrix(int Row, int Col)
        {
            // Reads one element of the wrapped 3×3 matrix. Row 2, columns 0 and 1, hold the X and
            // Y translation, and the upper-left 2×2 block holds scale and rotation.
            double vTemp = FMatrix.GetMatrix(Row, Col);
            return vTemp;
        }

		/// <summary>
		/// 设置对应行列的矩阵值
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <param name="value"></param>
        public void SetMatrix(int Row, int Col, double value)
        {
            FMatrix.SetMatrix(Row, Col, value);
        }

		/// <summary>
		/// 获取整个矩阵值
		/// </summary>
        public double[,] Data
        {
            get
            {
                // IMatrix.MatrixData returns a clone, so editing the array obtained here does not
                // change this transform.
                return FMatrix.MatrixData;
            }
            set
            {
                // The setter stores a clone, so later changes to the caller's array do not reach
                // this transform. The array must be at least 3×3 for the other methods to index
                // it.
                FMatrix.MatrixData = value;
            }
        }

		/// <summary>
		/// 转换单个坐标
		/// </summary>
		/// <param name="X"></param>
		/// <param name="Y"></param>
		/// <param name="outX"></param>
		/// <param name="outY"></param>
        public void TransPoint(double X, double Y, out double outX, out double outY)
        {
            // Maps one point with the current matrix: outX = X·m00 + Y·m10 + m20 and outY = X·m01
            // + Y·m11 + m21. X and Y are left unchanged.
            FMatrix.TransCoord(X, Y,out outX,out outY);
        }

		/// <summary>
		/// 以矩阵变换转换坐标数组
		/// </summary>
		/// <param name="Points"></param>
        public void TransPoints(int Points)
        {
            // Allocates a zero-filled array of max(Points, 1) + 1 rows, so Points 0 gives 2 rows.
            // It then runs the X and Y columns of each row through the matrix in place.
            double[,] PointArray = new double[System.Math.Max(Points, 1) + 1, 3];
            int d;
            int h;
            int n = Points;
            h = System.Math.Max(n, 1) + 1;
            for (d = 0; d < h; d++)
            {
                FMatrix.MultiplyXY(ref PointArray[d,0],ref PointArray[d,1]);
            }
        }
        
        /// <summary>
		/// 以矩阵变换转换向量
		/// </summary>
		/// <param name="Vector"></param>
		public void TransVector(int Vector)
        {
            // Uses the same row count rule as TransPoints(int).
            double[,] VectorArray = new double[System.Math.Max(Vector, 1) + 1, 3];
            int d;
            int h;


            IMatrix aMatrix = new IMatrix();


            double tempX;
            double tempY;

            int n = Vector;
            h = System.Math.Max(n, 1) + 1;
            if (h == 0)
                return;
            // Row 0 is treated as the anchor. Its coordinates are saved and zeroed before the
            // loop, and after the loop they are replaced by the anchor run through FMatrix.
            tempX=VectorArray[0,0];
            tempY=VectorArray[0,1];
            VectorArray[0,0] = 0;
            VectorArray[0,1] = 0;


            // aMatrix becomes the translate(tempX, tempY) · FMatrix · translate(−tempX, −tempY)
            // composition, built in that order by post-multiplication.
            aMatrix.Pan(tempX, tempY);

            aMatrix.MultiplyMatrix(FMatrix);
            aMatrix.Pan(-tempX, -tempY);

            // The saved anchor is transformed once here, separately from the loop, which
            // transforms the zeroed row 0 together with the other rows.
            FMatrix.MultiplyXY(ref tempX, ref tempY);

            for (d = 0; d < h; d++)
            {
                FMatrix.MultiplyXY(ref VectorArray[d,0],ref VectorArray[d,1]);// 参数说明:引用
            }

            VectorArray[0,0] = tempX;
            VectorArray[0,1] = tempY;

        }

        /// <summary>
		/// 设立单位矩阵
		/// </summary>
        public void MakeIndentity()
        {
            // Resets to identity. Every transform composed afterwards starts from a matrix that
            // maps each point to itself.
            FMatrix.MakeIdentity();
        }

		/// <summary>
		/// 平移矩阵
		/// </summary>
		/// <param name="XOffset"></param>
		/// <param name="YOffset"></param>
        public void Pan(double XOffset, double YOffset)
        {
            // Composes a translation after the existing transform, because IMatrix multiplies on
            // the right in the row-vector convention. Scale(2, 2) followed by Pan(5, 0) maps (1,
            // 1) to (7, 2).
            FMatrix.Pan(XOffset, YOffset);
            
        }

		/// <summary>
		/// 矩阵旋转
		/// </summary>
		/// <param name="SinAngle"></param>
		/// <param name="CosAngle"></param>
        public void Rotate(double SinAngle, double CosAngle)
        {
            // The pair is used as given and is not normalised, so a pair with sin² + cos² ≠ 1 also
            // scales points.
            FMatrix.Rotate(SinAngle, CosAngle);
        }

		/// <summary>
		/// 矩阵旋转
		/// </summary>
		/// <param name="Angle">角度</param>
		/// <param name="ptd">点类型</param>
        public void Rotate(double Angle, PointD ptd)
        {
            // Rotates about ptd rather than the origin: the point is moved to the origin, rotated,
            // then moved back, all composed after the current transform.
            FMatrix.Rotate(Angle, ptd);
        }

		/// <summary>
		/// 缩放
		/// </summary>
		/// <param name="XScale"></param>
		/// <param name="YScale"></param>
        public void Scale(double XScale, double YScale)
        {
            // Scales along the axes about the origin, after whatever the matrix already does.
            FMatrix.Scale(XScale, YScale);
        }

		/// <summary>
		/// 矩阵相乘
		/// </summary>
		/// <param name="AMatrix"></param>
        public void Mutiply(TMatrix AMatrix)
        {
            // Sets this = this × AMatrix, so AMatrix's mapping is applied after this one's.
            // AMatrix itself is not changed.
            FMatrix.MultiplyMatrix(AMatrix.FMatrix);
        }

		/// <summary>
		/// 求逆矩阵
		/// </summary>
        public void Invert()
        {
            double[,] tDouble;
            // IMatrix.Inverse works on the array it receives rather than a copy, so this call
            // replaces the wrapped matrix with its inverse as well. RetrorseMatrix then receives
            // its own clone through the Data setter.
            tDouble = FMatrix.Invert();
            m_RetrorseMatrix = new TMatrix();
            m_RetrorseMatrix.Data = tDouble;
        }

        /// <summary>
        /// Stays null until Invert has run, and keeps the result of the last Invert call.
        /// </summary>
        private TMatrix m_RetrorseMatrix;

		/// <summary>
		/// 逆转矩阵
		/// </summary>
        public TMatrix RetrorseMatrix
        {
            get
            {
                return m_RetrorseMatrix;
            }
        }

		/// <summary>
		/// 变换给定的点集
		/// </summary>
		/// <param name="ptds"></param>
        public void TransPoints(PointD[] ptds)
        {
            if (ptds != null)
            {
                // Each element is copied out, transformed through its X and Y fields, and written
                // back, so the caller's array receives the transformed points. A null array is
                // left alone.
                for (int i = 0; i < ptds.Length; i++)
                {
                    PointD NewPoints = ptds[i];
                    FMatrix.MultiplyXY(ref NewPoints.X, ref NewPoints.Y);
                    ptds[i] = NewPoints;
                }
            }
        }
              
        #region implement class
        /// <summary>
        /// Holds a 3×3 affine matrix for row vectors [x y 1]: rows 0 and 1 carry the linear part
        /// and row 2 carries the translation. Every composition multiplies the current matrix on
        /// the right.
        /// </summary>
        class IMatrix
        {
			/// <summary>
			/// 获取、设置矩阵
			/// </summary>
            public double[,] MatrixData
            {
                get
                {

                    // A clone is returned in both directions, so outside code never shares this
                    // array through the property.
                    return (double[,])FMatrix.Clone();

                }
                set
                {

                    FMatrix = (double[,])value.Clone();

                }
            }

			/// <summary>
			/// 获取对应的行列值
			/// </summary>
			/// <param name="Row"></param>
			/// <param name="Col"></param>
			/// <returns></returns>
            public double GetMatrix(int Row, int Col)
            {
                return this.FMatrix[Row, Col];
            }

			/// <summary>
			/// 设置对应的行和列值
			/// </summary>
			/// <param name="Row"></param>
			/// <param name="Col"></param>
			/// <param name="value"></param>
            public void SetMatrix(int Row, int Col, double value)
            {
                FMatrix[Row, Col] = value;
            }

            /// <summary>
            /// 变量替换
            /// </summary>
            /// <param name="v1"></param>
            /// <param name="v2"></param>
            public void Swap(ref double v1, ref double v2)
            {
                // Exchanges two array elements in place through ref parameters; the row and column
                // swaps in Inverse rely on this.
                double temp = v1;
                v1 = v2;
                v2 = temp;
            }

			/// <summary>
			/// 求逆矩阵
			/// </summary>
			/// <param name="rhs"></param>
			/// <returns></returns>

            public double[,] Inverse(double[,] rhs)
            {
                // ret refers to rhs itself, so rhs is overwritten with its inverse. The method
                // performs Gauss–Jordan elimination with full pivoting, one pass per diagonal
                // position k. Each pass picks the largest remaining element as pivot and swaps it
                // to (k, k). It then replaces the pivot with its reciprocal, scales the rest of
                // row k, eliminates the other rows, and negates and scales the rest of column k.
                double[,] ret = rhs;

                // These indices are origin-zero.

                uint[] is_ = new uint[3];
                // is_[k] and js[k] record the row and column that each pass swapped into position
                // k. The post-processing loop uses them to undo the swaps.
                uint[] js = new uint[3];

                // det changes sign for each row or column swap and is multiplied by each pivot.
                double det = 1;
                double tempd;
                double max;// Maximum element selected as pivot.
                double abs;



                // Go through each of the variables.

                for (int k = 0; k < 3; k++)
                {
                    // Determine the pivot element.  This is a search operation.


                    max = 0;

                    // The search covers only the lower-right block from (k, k), because earlier
                    // rows and columns have already been reduced. Strict '>' keeps the first of
                    // several equal maxima.
                    for (int i = k; i < 3; i++)
                    {
                        for (int j = k; j < 3; j++)
                        {
                            tempd = ret[i,j];
                            abs = System.Math.Abs(tempd);
                            if (abs > max)
                            {
                                max = abs;
                                is_[k] = (uint)i;
                                js[k] = (uint)j;
                            }
                        }
                    }

                    // Step 4.

                    if (is_[k] != k)
                    {
                        // This swap exchanges whole rows k and is_[k].
                        det = -det;
                        Swap(ref ret[k,0], ref ret[(int)is_[k],0]);
                        Swap(ref ret[k,1], ref ret[(int)is_[k],1]);
                        Swap(ref ret[k,2], ref ret[(int)is_[k],2]);
                    }
                    if (js[k] != k)
                    {
                        // This swap exchanges whole columns k and js[k].
                        det = -det;
                        Swap(ref ret[0,k], ref ret[0,(int)js[k]]);
                        Swap(ref ret[1,k], ref ret[1,(int)js[k]]);
                        Swap(ref ret[2,k], ref ret[2,(int)js[k]]);
                    }

                    // Step 5.

                    det *= ret[k, k];


                    // Step 6.

                    ret[k, k] = 1 / ret[k, k];


                    // Step 7.

                    for (int i = 0; i < 3; i++)
                        if (i != k)
                            ret[k, i] = ret[k, i] * ret[k, k];


                    // Step 8.

                    for (int i = 0; i < 3; i++)
                        if (i != k)
                            for (int j = 0; j < 3; j++)
                                if (j != k)
                                    ret[i, j] = ret[i, j] -
                                        ret[i, k] * ret[k, j];


                    // Step 9.

                    for (int i = 0; i < 3; i++)
                        if (i != k)
                            ret[i, k] = -ret[i, k] * ret[k, k];
                } // End step 10.


                // Step 11:  post-process the data.

                for (int k = 2; k >= 0; k--)
                {

                    // The recorded swaps are undone in reverse order with their roles exchanged: a
                    // column swap made during elimination is undone as a row swap, and a row swap
                    // as a column swap. This puts the entries of the inverse back in their proper
                    // places.
                    if (js[k] != k)
                    {
                        Swap(ref ret[k, 0], ref ret[js[k], 0]);
                        Swap(ref ret[k, 1], ref ret[js[k], 1]);
                        Swap(ref ret[k, 2], ref ret[js[k], 2]);
                    }
                    if (is_[k] != k)
                    {
                        Swap(ref ret[0,k], ref ret[0,is_[k]]);
                        Swap(ref ret[1,k], ref ret[1,is_[k]]);
                        Swap(ref ret[2,k], ref ret[2,is_[k]]);
                    }
                }
                return ret;
            }

			/// <summary>
			/// 生产单位矩阵
			/// </summary>
            public void MakeIdentity()
            {

                // Overwrites all nine entries, so any earlier composition is discarded.
                FMatrix[0, 0] = 1;
                FMatrix[0, 1] = 0;
                FMatrix[0, 2] = 0;

                FMatrix[1, 0] = 0;
                FMatrix[1, 1] = 1;
                FMatrix[1, 2] = 0;

                FMatrix[2, 0] = 0;
                FMatrix[2, 1] = 0;
                FMatrix[2, 2] = 1;

            }

			/// <summary>
			/// 平移
			/// </summary>
			/// <param name="OffSetX"></param>
			/// <param name="OffSetY"></param>
            public void Pan(double OffSetX, double OffSetY)
            {
                // Builds a translation whose offsets sit in row 2. An identity matrix panned by
                // (5, 3) maps (1, 1) to (6, 4).
                IMatrix AMatrix = new IMatrix();

                AMatrix.SetMatrix(2, 0, OffSetX);
                AMatrix.SetMatrix(2, 1, OffSetY);
                MultiplyMatrix(AMatrix);
            }

			/// <summary>
			/// 按比例缩放矩阵
			/// </summary>
			/// <param name="XScale"></param>
			/// <param name="YScale"></param>
            public void Scale(double XScale, double YScale)
            {
                // Puts the scale factors on the diagonal; a zero factor collapses that axis.
                IMatrix AMatrix = new IMatrix();

                AMatrix.SetMatrix(0, 0, XScale);//缩放比例
                AMatrix.SetMatrix(1, 1, YScale);
                MultiplyMatrix(AMatrix);
            }

			/// <summary>
			/// 以角度旋转缩放矩阵
			/// </summary>
			/// <param name="Angle"></param>
            public void Rotate(double Angle)
            {
                // Angle goes straight to System.Math.Cos and Sin, so it is in radians. With the
                // rows [[cos, sin], [−sin, cos]] and row vectors, x' = x·cos − y·sin and y' =
                // x·sin + y·cos, so Angle π/2 takes (1, 0) to (0, 1).
                IMatrix AMatrix = new IMatrix();

                AMatrix.SetMatrix(0, 0, System.Math.Cos(Angle));
                AMatrix.SetMatrix(1, 1, System.Math.Cos(Angle));
                AMatrix.SetMatrix(1, 0, -System.Math.Sin(Angle));
                AMatrix.SetMatrix(0, 1, System.Math.Sin(Angle));
                MultiplyMatrix(AMatrix);
            }
            public void Rotate(double SinAngle,double CosAngle)
            {
                // Has the same layout as Rotate(double), but the caller supplies the sine and
                // cosine and must keep them consistent.
                IMatrix AMatrix = new IMatrix();

                AMatrix.SetMatrix(0, 0, CosAngle);
                AMatrix.SetMatrix(1, 1, CosAngle);
                AMatrix.SetMatrix(1, 0, -SinAngle);
                AMatrix.SetMatrix(0, 1, SinAngle);
                MultiplyMatrix(AMatrix);
            }

			/// <summary>
			/// 经过选定的点旋转矩阵
			/// </summary>
			/// <param name="Angle"></param>
			/// <param name="ptd"></param>
            public void Rotate(double Angle, PointD ptd)
            {
                // Because each step is multiplied on the right, the three steps run in the order
                // written: shift ptd to the origin, rotate, then shift back.
                Pan(-ptd.X, -ptd.Y);
                Rotate(Angle);
                Pan(ptd.X, ptd.Y);
            }

			/// <summary>
			/// 矩阵相乘
			/// </summary>
			/// <param name="AMatrix"></param>
            public void MultiplyMatrix(IMatrix AMatrix)
            {
                // Both operands are cloned first, so every product element reads the original
                // values even when AMatrix is this same instance. The result is FMatrix = old ×
                // AMatrix.
                double[,] a = (double[,])FMatrix.Clone();
                double[,] b = (double[,])AMatrix.FMatrix.Clone();
                for (int i = 0; i < 3; i++)
                {
                    
                    for (int j = 0; j < 3; j++)
                        FMatrix[i, j] = ((a[i, 0] * b[0, j]) + (a[i, 1] * b[1, j]) + (a[i, 2] * b[2, j])); 
                            
                    
                }
            }

			/// <summary>
			/// 以矩阵变换获取坐标值
			/// </summary>
			/// <param name="x"></param>
			/// <param name="y"></param>
            public void MultiplyXY(ref double x, ref double y)
            {
                double TempX;
                double TempY;
                // x is reassigned before y is computed, so the original x must be kept in TempX;
                // otherwise y would be computed from the new x.
                TempX = x;
                //变量赋值，利用临时变量来接收出入值
                TempY = y;

                x = ((TempX * FMatrix[0, 0]) + (TempY * FMatrix[1, 0]) + FMatrix[2, 0]);
                y = ((TempX * FMatrix[0, 1]) + (TempY * FMatrix[1, 1]) + FMatrix[2, 1]);//赋值

            }


			/// <summary>
			/// 变化矩阵所用的坐标
			/// </summary>
			/// <param name="x"></param>
			/// <param name="y"></param>
			/// <param name="AX"></param>
			/// <param name="AY"></param>
            public void TransCoord(double x, double y,out double AX,out  double AY)
            {
                double TempX;
                double TempY;
                TempX = x;
                TempY = y;

                // Uses the same formula as MultiplyXY, but returns the result through out
                // parameters and leaves the inputs unchanged.
                AX = ((TempX * FMatrix[0, 0]) + (TempY * FMatrix[1, 0]) + FMatrix[2, 0]);
                AY = ((TempX * FMatrix[0, 1]) + (TempY * FMatrix[1, 1]) + FMatrix[2, 1]);

            }

			/// <summary>
			/// 求逆矩阵
			/// </summary>
			/// <returns></returns>
            public double[,] Invert()
            {

                // Because Inverse overwrites the array it is given, this instance's own matrix
                // becomes the inverse, and the returned reference is that same array.
                return Inverse(this.FMatrix);

            }

			/// <summary>
			///将接收到的double类型的矩阵数组赋值给FMatrix
			/// </summary>
			/// <param name="AMatrix"></param>
            public void Assign(double[,] AMatrix)
            {
                // Unlike the MatrixData setter, this keeps the caller's array itself without
                // copying, so later outside changes to it also change this matrix.
                FMatrix = AMatrix;
            }

            #region private value
            /// <summary>
            /// Always holds a 3×3 array: the constructor creates one, and the MatrixData setter
            /// copies the caller's array into its place.
            /// </summary>
            private double[,] FMatrix;
            #endregion
            #region constructor function

			/// <summary>
			/// 构造函数
			/// </summary>
            public IMatrix()
            {
                // Starts as identity, so a matrix that only sets a few entries, as Pan and Scale
                // do, leaves the rest as identity.
                FMatrix = new double[,]
                {
                    {1,0,0},
                    {0,1,0},
                    {0,0,1}
                };
            }
            #endregion
        }
        #endregion

        #region private value
        /// <summary>
        /// Each TMatrix owns one IMatrix, and every public transform method forwards to it.
        /// </summary>
        private IMatrix FMatrix = new IMatrix();
        #endregion

        #region constructor function
        public TMatrix()
        {

        }
        #endregion
    }
    /// <summary>
    /// 栅格四叉树
    /// </summary>
    public class TALDANEXQuadtree
    {
        #region public value
        /// <summary>
        /// The fixed world extent that every level is cut from. Cell positions, row and column
        /// limits, and rule sizes are all measured from its low corner and size.
        /// </summary>
        public QuadRange Global;

        /// <summary>
        /// 单元格大小
        /// </summary>
        private int FGCellSize;

		/// <summary>
		/// 单元格宽度
		/// </summary>
        private int FGCellWidth;

		/// <summary>
		/// 单元格高度
		/// </summary>
        private int FGCellHeight;

		/// <summary>
		/// 开始层级
		/// </summary>
        private int FBeginLevel;

		/// <summary>
		/// 终止层级
		/// </summary>
        private int FEndLevel;

        /// <summary>
        /// 重叠距离
        /// </summary>
        private double FTopSizeZeroLevel;

		/// <summary>
		/// 范围左下x坐标
		/// </summary>
        private double FRXLow;

		/// <summary>
		/// 范围左下y坐标
		/// </summary>
        private double FRYLow;

		/// <summary>
		/// 范围右上x坐标
		/// </summary>
        private double FRXHigh;

		/// <summary>
		/// 返回右上y坐标
		/// </summary>
        private double FRYHigh;


		/// <summary>
		/// 比例尺
		/// </summary>
        private double FRasterScale;

		/// <summary>
		/// 范围像素宽度
		/// </summary>
        private long FRPWidth;

		/// <summary>
		/// 范围像素高度
		/// </summary>
        private long FRPHeight;

		/// <summary>
		/// 建构函数
		/// </summary>
		/// <param name="quadRange"></param>
        public TALDANEXQuadtree(QuadRange quadRange)
        {
            // The −1 and NaN values mark the settings as not yet given, and IsValidate checks for
            // exactly these markers. TopSizeZeroLevel and the cell width get no value here, so
            // they remain 0 until set.
            Global = quadRange;
            FGCellSize = -1;
            FBeginLevel = 0;
            FEndLevel=-1;
            FRXLow=double.NaN ;
            FRYLow=double.NaN ;
            FRXHigh=double.NaN ;
            FRYHigh=double.NaN ;
            FRPWidth=-1;
            FRPHeight=-1;
            FRasterScale=-1;

        }       
		/// <summary>
        /// 重叠距离
		/// </summary>
        public double TopSizeZeroLevel
        {
            get
            {
                return FTopSizeZeroLevel;
            }
            set
            {
                // Sets the side length of a level-0 cell in world units. GetRule, CheckCell and
                // CalcCellSizeByLevel all divide by this value, so it must be set to a nonzero
                // value before they are used.
                FTopSizeZeroLevel = value;
            }
        }

		/// <summary>
		/// 范围左下x坐标
		/// </summary>
        public double XLow
        {
            get
            {
                return FRXLow;
            }
            set
            {
                FRXLow = value;
            }
        }

		/// <summary>
		/// 范围左下y坐标
		/// </summary>
        public double YLow
        {
            get
            {
                return FRYLow;
            }
            set
            {
                FRYLow = value;
            }
        }

        /// <summary>
        /// 范围右上x坐标
        /// </summary>
        public double XHigh
        {
            get
            {
                return FRXHigh;
            }
            set
            {
                FRXHigh = value;
            }
        }

		/// <summary>
		/// 返回右上y坐标
		/// </summary>
        public double YHigh
        {
            get
            {
                return FRYHigh;
            }
            set
            {
                FRYHigh = value;
            }
        }

		/// <summary>
		/// 返回范围像素宽度
		/// </summary>
        public int RasterWidth
        {
            get
            {
                return (int)FRPWidth;
            }
            set
            {
                // The value goes through an int cast before it is stored in the long field, and
                // the getter casts it back to int.
                FRPWidth = (int)value;
            }
        }

		/// <summary>
		/// 返回范围像素高度
		/// </summary>
        public int RasterHeight
        {
            get
            {
                return (int)FRPHeight;
            }
            set
            {
                FRPHeight = (int)value;
            }
        }

		/// <summary>
		/// 返回或设置单元格大小
		/// </summary>
        public int CellSize
        {
            get
            {
                return FGCellSize;
            }
            set
            {
                // Cells are square: one value sets the cell size, width and height together.
                // GetRule divides by the width, so this must be set before RasterScale.
                FGCellSize = value;
                FGCellWidth = value;
                FGCellHeight = value;
            }
        }


		/// <summary>
		/// 返回或设置比例尺，调用此过程需要提 前指定FGloabRange或Global值，否则会出错。
		/// 根据比例尺计算出栅格数据可以显示的最小的一层(最小单元大小为默认单位)
		/// </summary>
        public double RasterScale
        {
            get
            {
                return FRasterScale;
            }
            set
            {
                FRasterScale = value;
                // Derives the deepest useful level as ceil(log2(GetRule(0) / value)). With a
                // level-0 rule of 0.703125 and a scale of 0.01, the ratio is 70.3125, log2 gives
                // about 6.14, and the end level is 7. This calls GetRule, so Global,
                // TopSizeZeroLevel and CellSize must already be set.
                FEndLevel = (int)System.Math.Ceiling(System.Math.Log(GetRule(0) / value, 2));
            }
        }

        private double m_RasterXScale;
		/// <summary>
		/// Per-axis world units per raster pixel. While both RasterXScale and RasterYScale are 0,
		/// TransWorldToRaster replaces them with RasterScale the first time it runs.
		/// </summary>
		public double RasterXScale
		{
			get{return m_RasterXScale;}
			set{m_RasterXScale=value;}
		}

        
        private double m_RasterYScale;
		
        public double RasterYScale
		{
			get{return m_RasterYScale;}
			set{m_RasterYScale=value;}
		}


        

		/// <summary>
		/// 获取缺省规则
		/// </summary>
		/// <returns></returns>
        private double GetDefaultRule()
        {
            // Returns the raster's own units per pixel; CalcScale compares it with a level's rule.
            return FRasterScale;
        }

		/// <summary>
		/// 获取栅格的值
		/// </summary>
		/// <param name="ALevel"></param>
		/// <returns></returns>
        public double GetRule(int ALevel)
        {
            double rule;
            // levelSize is the number of cells across the global width at ALevel, truncated to a
            // whole number. For example, a width of 360 with TopSizeZeroLevel 180 gives 2 cells at
            // level 0 and 4 at level 1.
            long levelSize = (long)(System.Math.Pow((double)(2), (double)(ALevel)) * Global.GWidth /
                                     TopSizeZeroLevel);
            // Returns world units per pixel: the global width split over levelSize cells, each
            // CellSize pixels wide. With the numbers above and CellSize 256, level 0 gives
            // 360/2/256 = 0.703125 and level 1 gives 0.3515625.
            rule = Global.GWidth / levelSize / FGCellWidth;
            return rule;
        }

		/// <summary>
		/// 是否是规定大小
		/// </summary>
		/// <returns></returns>
        private bool IsValidate()
        {


            // Checks each required setting in turn and returns false at the first one that is
            // missing: cell size, the four extent bounds, the pixel size, and the scale. The
            // checks compare against the marker values set by the constructor.
            bool bresult = (FGCellSize > 0);
            if (!bresult)
                return bresult;
            bresult = ((!double.IsNaN(FRXLow) && !double.IsNaN(FRYLow)) &&
                       (!double.IsNaN(FRXHigh) && !double.IsNaN(FRYHigh)));
            if (!bresult)
                return bresult;
            bresult = (FRPWidth > 0 && FRPHeight > 0);
            if (!bresult)
                return bresult;
            bresult = (FRasterScale > 0);
            return bresult;
        }

		/// <summary>
		/// 检查单元格cell
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <param name="ALevel"></param>
        private void CheckCell(int Row, int Col, int ALevel)
        {
            CheckLevel(ALevel);
            // The row and column limits are the number of cells the global height and width hold
            // at ALevel. Anything negative or at or beyond those limits throws.
            if ((Row < 0 || Col < 0) ||
                ((Row >= System.Math.Pow((double)2, ALevel) * Global.GHigh / TopSizeZeroLevel) ||
                 (Col >= System.Math.Pow((double)2, ALevel) * Global.GWidth /
                  TopSizeZeroLevel)))
                throw new System.Exception("DEMQuadTreeInvalideCell");
        }

		/// <summary>
		/// 检查层级
		/// </summary>
		/// <param name="ALevel"></param>
        private void CheckLevel(int ALevel)
        {
            // The only valid levels are 0 to FGLevelCount − 1, which is 0 to 26.
            if (ALevel < 0 || ALevel >= QuadRange.FGLevelCount)
                throw new System.Exception("DEMQuadTreeInvalideLevel");
        }

        /// <summary>
        /// 转换栅格
        /// </summary>
        /// <param name="WorldX"></param>
        /// <param name="WorldY"></param>
        /// <param name="RX"></param>
        /// <param name="RY"></param>
        private void TransWorldToRaster(double WorldX, double WorldY, out double RX,
                                        out double RY)
        {
            
            // The per-axis scales are filled in from RasterScale only when both are still 0, and
            // the new values are stored. Later calls reuse them even if RasterScale changes
            // afterwards.
            if(m_RasterXScale == 0 && m_RasterYScale == 0)
            {
                m_RasterXScale =  FRasterScale;
                m_RasterYScale = FRasterScale;

            }
            
            // Measures pixels from the raster's low corner, with Y increasing in the same
            // direction as world Y. With XLow 100 and an X scale of 0.5, WorldX 110 maps to RX 20.
            RX = (WorldX - FRXLow)/m_RasterXScale;
            RY = (WorldY - FRYLow)/m_RasterYScale;
        }




        /// <summary>
        /// 把世界坐标转换为栅格坐标
        /// </summary>
        /// <param name="WorldPoint">世界坐标数组</param>
        /// <param name="RWorldPoint">输出 栅格坐标</param>
		
        public void TransWorldToTaster(double[,] WorldPoint, out int[,] RWorldPoint)
        {
            // WorldPoint must have two columns (x, y); the row count is taken from Length / 2. X
            // is floored and Y is ceiled. Each point goes through TransWorldToRaster, so unset
            // per-axis scales take FRasterScale.
            RWorldPoint = new int[WorldPoint.Length / 2, 2];
            int Index = 0;
            while (Index < WorldPoint.GetLength(0))
            {
             double RX, RY;
             TransWorldToRaster(WorldPoint[Index, 0], WorldPoint[Index, 1], out RX, out RY);
             RWorldPoint[Index, 0] = (int)System.Math.Floor(RX);
             
             RWorldPoint[Index, 1] = (int)System.Math.Ceiling (RY);
                Index++;
            }
        }

        /// <summary>
        /// 计算单元格大小各项指标
        /// </summary>
        /// <param name="ALevel"></param>
        /// <param name="vCW"></param>
        /// <param name="vCH"></param> 
        private void CalcCellSizeByLevel(int ALevel, out double vCW, out double vCH)
        
        {
            double Size;
            // The factors cancel: vCW = vCH = TopSizeZeroLevel / 2^ALevel. Cells are therefore
            // square, and their side halves at each level; TopSizeZeroLevel 180 at level 2 gives
            // cells of 45.
            Size = ((int)1 << ALevel)*Global.GHigh/TopSizeZeroLevel *Global.GWidth/TopSizeZeroLevel;
            vCW = (Global.GWidth /Size )* Global.GHigh /TopSizeZeroLevel;
            vCH = Global.GHigh / Size * Global.GWidth /TopSizeZeroLevel;
        }

        /// <summary>
        /// 计算IMatrix矩阵值
        /// </summary>
        /// <param name="ALevel"></param>
        /// <param name="BeginRow"></param>
        /// <param name="BeginCol"></param>
        /// <param name="RowOffset"></param>
        /// <param name="ColOffset"></param>
        /// <returns></returns>
        public double[,] CalcMatrix(int ALevel, int BeginRow, int BeginCol,
                                 double RowOffset, double ColOffset)
        {
            
            // Builds a matrix that takes pixel (col, row) inside the cell at (BeginRow, BeginCol)
            // to world coordinates. Scaling by the level's rule and translating to the cell's low
            // corner, shifted by the given pixel offsets, gives X = col·rule + LX +
            // ColOffset·rule. Y follows the same pattern.
            TMatrix vResult = new TMatrix();
            double vRule = GetRule(ALevel);
            double LX;
            double LY;
           double HX;
            double HY;
            CalcCellPoint(ALevel, BeginRow, BeginCol, out  LX, out  LY, out  HX, out  HY);
            // The translation goes in row 2, as MultiplyXY expects: column 0 is X and column 1 is
            // Y.
            vResult.SetMatrix(2,
                                    0, LX + ColOffset * vRule);
            vResult.SetMatrix(2,
                                    1, LY + RowOffset * vRule);
            // The scale goes on the diagonal. The same rule is used on both axes because cells are
            // square.
            vResult.SetMatrix(0,
                                    0, vRule);
            vResult.SetMatrix(1,
                                    1, vRule);
            return vResult.Data;
        }
		/// <summary>
		/// 计算层级
		/// </summary>
		/// <param name="BeginLevel"></param>
		/// <param name="EndLevel"></param>
        public void CalcLevel(out int BeginLevel, out int EndLevel)
        {
            // The begin level is always reported as 0. The end level is the one derived when
            // RasterScale was last set. If any setting is still missing, this throws instead.
            if (IsValidate())
            {
                BeginLevel = 0;
                EndLevel = FEndLevel;
            }
            else
                throw new System.Exception("RasterQuadTreeHaveNotInit");
        }


 
        public double[,] CalcAllCellCoords(int Level)
        {
            // Finds the cell under each corner of the raster extent at Level and lists every cell
            // of the rectangle between them, row by row, one output row per cell.
            CheckLevel(Level);
            int RowBegin;
            int ColBegin;
            CalcCellByXY(FRXLow, FRYLow, Level, out  RowBegin, out  ColBegin);
            int RowEnd;
            int ColEnd;
            CalcCellByXY(FRXHigh, FRYHigh, Level, out  RowEnd, out  ColEnd);
            // Both inclusive spans count cells, so corners in the same cell give 1 × 1 = 1 entry.
            // Despite their names, xNum counts rows and yNum counts columns.
            int xNum = RowEnd - RowBegin + 1;
            int yNum = ColEnd - ColBegin + 1;
            int Count = xNum * yNum;
            int index;
            double[,] VResult = new double[Count, 8];
            index = 0;
            for (int Row = RowBegin; Row <= RowEnd; Row++)
            {
                for (int Col = ColBegin; Col <= ColEnd; Col++)
                {
                    double LowX, LowY;
                    int BeginX;
                    int BeginY;
                    int Width;
                    int Height;
                    CalcRasterCoordByCell(Level, Row, Col, out  LowX, out LowY,
                                          out  BeginX
                                          , out  BeginY, out  Width, out  Height);
                    VResult[index, 0] = Row;
                    VResult[index, 1] = Col;
                    // Columns 2 and 3 receive the RowOffset and ColOffset outputs of
                    // CalcRasterCoordByCell, in that order. Columns 4–7 hold the pixel window.
                    VResult[index, 2] = LowX;
                    VResult[index, 3] = LowY;
                    VResult[index, 4] = BeginX;
                    VResult[index, 5] = BeginY;
                    VResult[index, 6] = Width;
                    VResult[index, 7] = Height;
                    index++;
                }
            }
            return VResult;
        }

        /// <summary>
        /// 计算某个等级的格子数目
        /// </summary>
        /// <param name="Level">等级</param>
        /// <returns></returns>
        public int CalcLevelCellsCount(int Level)
        {
            // Uses the same corner-to-cell span as CalcAllCellCoords and returns the product of
            // the inclusive row and column counts.
            CheckLevel(Level);
            int Row;
            int Col;
            //计算左上格子
            CalcCellByXY(FRXLow, FRYLow, Level, out  Row, out  Col);
            int RowEnd;
            int ColEnd;
            //计算右下格子
            CalcCellByXY(FRXHigh, FRYHigh, Level, out RowEnd, out ColEnd);
            int RowCount = RowEnd - Row + 1;
            int ColCount = ColEnd - Col + 1;
            int Result = RowCount*ColCount;
            return Result;
        }

        /// <summary>
        /// 计算一个矩形范围内所需的Cell坐标集合
        /// </summary>
        /// <param name="XLow">左下角E坐标</param>
        /// <param name="YLow">左下角N坐标</param>
        /// <param name="XHeight">右上角E坐标</param>
        /// <param name="YHeight">右上角N坐标</param>
        /// <param name="ViewWidth">视图左边距右边的横坐标</param>
        /// <param name="ViewHeight">视图上边距下边的竖坐标</param>
        /// <param name="Level">该数据集在创建文件时所要保存Level</param>
        /// <returns>返回坐标集合</returns>
        public object CalcCellCoordsByRange(double XLow, double YLow, double XHeight,
                                            double YHeight, int ViewWidth,
                                            int ViewHeight, out int Level)
        {
            int Row1;
            int Col1;
            int Row2;
            int Col2;
            int Index, i, j, Size;
            int[,] PReturn;
            // World units per view pixel across the requested width. A ViewWidth of 0 divides by
            // zero.
            double Rule1 = (XHeight - XLow) / ViewWidth;
            // Picks the level whose rule first reaches the requested resolution, then clamps it
            // between the begin and end levels. A rule0 of 0.703125 with 10 units over 1000 pixels
            // gives Rule1 0.01, which becomes level 7.
            Level = (int)System.Math.Ceiling(System.Math.Log(GetRule(0) / Rule1, 2));
            if (Level < FBeginLevel)
                Level = FBeginLevel;
            else if (Level > FEndLevel)
                Level = FEndLevel;
            //范围相交
            XLow = System.Math.Max(XLow, FRXLow);
            YLow = System.Math.Max(YLow, FRYLow);
            XHeight = System.Math.Min(XHeight, FRXHigh);
            YHeight = System.Math.Min(YHeight, FRYHigh);
            // The request has just been intersected with the raster extent, so cells are computed
            // only for the overlap.
            CalcCellByXY(XLow, YLow, Level, out  Row1, out  Col1);
            CalcCellByXY(XHeight, YHeight, Level, out  Row2, out  Col2);
            // If the request and the raster extent do not overlap, the corners cross and an empty
            // 0×2 array is returned.
            if (XHeight >= XLow && YHeight >= YLow)
            {
                // Each output row is (row, col), with rows in the outer loop and columns in the
                // inner loop. The negative-size guard keeps the allocation from throwing when the
                // cell indices cross.
                Size = (Row2 - Row1 + 1) * (Col2 - Col1 + 1);
                if (Size < 0)
                    Size = 0;
                PReturn = new int[Size, 2];
                Index = 0;
                for (i = Row1; i <= Row2; i++)
                {
                    for (j = Col1; j <= Col2; j++)
                    {
                        PReturn[Index, 0] = i;
                        PReturn[Index, 1] = j;
                        Index++;
                    }
                }
                return PReturn;
            }
            return new int[0,2];
        }


        /// <summary>
        /// 计算一个矩形范围内所需的Cell坐标集合
        /// </summary>
        /// <param name="XLow">左下角E坐标</param>
        /// <param name="YLow">左下角N坐标</param>
        /// <param name="XHeight">右上角E坐标</param>
        /// <param name="YHeight">右上角N坐标</param>
        /// <param name="Level">所要显示层级</param>
        /// <returns>返回坐标集合</returns>
        public object CalcCellsByRange(double XLow, double YLow, double XHeight,
                                       double YHeight, int Level)
        {
            int Row1;
            int Col1;
            int Row2;
            int Col2;
            int Index, i, j, Size;
            int[,] PReturn;
            // The caller's level is clamped to [FBeginLevel, FEndLevel]. After that, the body
            // works exactly like CalcCellCoordsByRange.
            if (Level < FBeginLevel)
                Level = FBeginLevel;
            else if (Level > FEndLevel)
                Level = FEndLevel;
            //范围相交                    
            XLow = System.Math.Max(XLow, FRXLow);
            YLow = System.Math.Max(YLow, FRYLow);
            XHeight = System.Math.Min(XHeight, FRXHigh);
            YHeight = System.Math.Min(YHeight, FRYHigh);
            CalcCellByXY(XLow, YLow, Level, out  Row1, out  Col1);
            CalcCellByXY(XHeight, YHeight, Level, out  Row2, out  Col2);
            if (XHeight >= XLow && YHeight >= YLow)
            {
                Size = (Row2 - Row1 + 1) * (Col2 - Col1 + 1);
                if (Size < 0)
                    Size = 0;
                PReturn = new int[Size, 2];
                Index = 0;
                for (i = Row1; i <= Row2; i++)
                {
                    for (j = Col1; j <= Col2; j++)
                    {
                        PReturn[Index, 0] = i;
                        PReturn[Index, 1] = j;
                        Index++;
                    }
                }
                return PReturn;
            }
            else
            {
                return new int[0,2];
            }
        }

        /// <summary>
        /// 计算栅格坐标
        /// </summary>
        /// <param name="Level"></param>
        /// <param name="Row"></param>
        /// <param name="Col"></param>
        /// <param name="RowOffset"></param>
        /// <param name="ColOffset"></param>
        /// <param name="BeginX"></param>
        /// <param name="BeginY"></param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>      
        public void CalcRasterCoordByCell(int Level, int Row, int Col, out  double RowOffset,
                                          out  double ColOffset, out  int BeginX,
                                          out  int BeginY, out  int Width, out  int Height)
        {
            // Finds the part of the raster's pixel grid that this cell covers. The cell is first
            // clipped to the raster extent; RowOffset and ColOffset report how far into the cell
            // that clipped part starts.
            CheckCell(Row, Col, Level);
            double A;
            double B;
            double C;
            double D;
            CalcCellPoint(Level, Row, Col, out  A, out  B, out  C, out  D);
            // Clipping only pulls the corners inward, so a cell that lies partly outside the
            // raster yields a smaller window.
            if (A < FRXLow)
                A = FRXLow;
            if (B < FRYLow)
                B = FRYLow;
            if (C > FRXHigh)
                C = FRXHigh;
            if (D > FRYHigh)
                D = FRYHigh;
            double XTempA;
            double YTempC;
            TransWorldToRaster(A, B,out XTempA, out YTempC);
            double XTempA2;
            double YTempC2;
            TransWorldToRaster(C, D, out  XTempA2, out YTempC2);
            // X starts at the floor, Y starts at the ceiling, and both sizes are rounded up, so a
            // fractional span still covers every pixel it touches.
            BeginX = (int)System.Math.Floor(XTempA);
            Width = (int) System.Math.Ceiling(XTempA2 - XTempA);
            Height = (int)System.Math.Ceiling(YTempC2 - YTempC);
            BeginY = (int)System.Math.Ceiling(YTempC);
            // The cell bounds are recomputed without clipping so the clipped low corner can be
            // compared with the true one.
            CalcCellPoint(Level, Row, Col, out  A, out  B, out  C, out  D);
            double XTempB;
            double YTempD;
            TransWorldToRaster(A, B,out XTempB, out YTempD);
            //一个是小数一个为整数，相减得小数，用此小数做偏移
            ColOffset = XTempA - XTempB; //col方向
            // Both offsets are in pixels: the clipped corner minus the unclipped corner, which is
            // zero unless clipping moved the low edge. For a raster XLow of 10, a scale of 0.5 and
            // a cell LowX of 0, ColOffset is 0 − (−20) = 20.
            RowOffset = YTempC - YTempD;
        }
        /// <summary>
        /// 计算栅格坐标(没有偏移)
        /// </summary>
        /// <param name="Level"></param>
        /// <param name="Row"></param>
        /// <param name="Col"></param>
        /// <param name="BeginX"></param>
        /// <param name="BeginY"></param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        public void CalcRasterCoordByCell(int Level, int Row, int Col, out  int BeginX,
                                          out  int BeginY, out  int Width, out  int Height)
        {
            // Gives the pixel window of the whole cell with no clipping. The window may therefore
            // lie partly outside the raster.
            CheckCell(Row, Col, Level);
            double A;
            double B;
            double C;
            double D;
            CalcCellPoint(Level, Row, Col, out  A, out  B, out  C, out  D);
            double XTempA;
            double YTempC;
            TransWorldToRaster(A, B, out XTempA, out YTempC);
            double XTempA2;
            double YTempC2;
            TransWorldToRaster(C, D, out XTempA2, out YTempC2);
            // Each corner is rounded on its own before the difference is taken. Neighbouring cells
            // share an edge value, so their windows meet with no gap and no overlap.
            Width = (int)System.Math.Round(XTempA2) - (int)System.Math.Round(XTempA);
            Height = (int)System.Math.Round(YTempC2) - (int)System.Math.Round(YTempC);
            BeginX =(int)System.Math.Round(XTempA);
            BeginY = (int)System.Math.Round(YTempC);
        }

        /// <summary>
        /// 计算缩放比例
        /// </summary>
        /// <param name="ALevel"></param>
        /// <returns></returns>
        public double CalcScale(int ALevel)
        {
            // Divides the raster's own units per pixel by the level's. With a raster scale of 0.01
            // and a level-7 rule of 0.703125/128 ≈ 0.00549, the result is about 1.82.
            if (!IsValidate())
                throw new System.Exception("RasterQuadTreeHaveNotInit");
            double Rule0 = GetDefaultRule();
            double Rule = GetRule(ALevel);
            return (Rule0 / Rule);
        }
        
        public void CombineRaster(object IMatrix, double XLow, double YLow, double XHigh,
                                  double YHigh, int RasterWidth, int RasterHeight)
        {
            
        }
        /// <summary>
        /// 克隆在一个实例来相同
        /// </summary>
        /// <returns></returns>
        public TALDANEXQuadtree Clone()
        {
            // The Global reference is shared, not duplicated.
            TALDANEXQuadtree Dest = new TALDANEXQuadtree(Global);
            // The constructor sets the markers, and each field is then overwritten with this
            // instance's value, including the per-axis scales. The clone therefore behaves the
            // same without further setup.
            Dest.Global = Global;
            Dest.FGCellSize = this.FGCellSize;
            Dest.FGCellWidth = this.FGCellWidth;
            Dest.FGCellHeight = this.FGCellHeight;
            Dest.FRXLow = this.FRXLow;
            Dest.FRYLow = this.FRYLow;
            Dest.FRXHigh = this.FRXHigh;
            Dest.FRYHigh = this.FRYHigh;
            Dest.FRPWidth = this.FRPWidth;
            Dest.FRPHeight = this.FRPHeight;
            Dest.FBeginLevel = FBeginLevel;
            Dest.FEndLevel = FEndLevel;
            Dest.FTopSizeZeroLevel = FTopSizeZeroLevel;
            Dest.FRasterScale = FRasterScale;
            Dest.m_RasterXScale = m_RasterXScale;
            Dest.m_RasterYScale = m_RasterYScale;
            return Dest;
        }
        /// <summary>
        /// 计算给定单元格点的坐标范围
        /// </summary>
        public void CalcCellPoint(int ALevel, int Row, int Col, out  double LowX,
                                  out  double LowY, out  double HeightX, out  double HeightY)
        {
            // Gives the world bounds of one cell. The cell size comes from CalcCellSizeByLevel,
            // and rows count upward from GYLow while columns count from GXLow.
            double vCF, vCH;

            if (ALevel < 0 || ALevel >= QuadRange.FGLevelCount)
                throw new System.Exception("Invalid Level Count");
            {
                CalcCellSizeByLevel(ALevel, out vCF, out vCH);
                // With TopSizeZeroLevel 180 and a Global low corner at (−180, −90), level 1 gives
                // cells of 90. Row 1, column 2 then spans X from 0 to 90 and Y from 0 to 90.
                LowX = Col*vCF + Global.GXLow;
                LowY = Row*vCH + Global.GYLow;
                HeightX = LowX +vCF;
                HeightY = LowY + vCH;
            }
        }
        /// <summary>
        /// 计算格子
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="ALevel"></param>
        /// <param name="Row"></param>
        /// <param name="Col"></param>
        public void CalcCellByXY(double X, double Y, int ALevel, out int Row,
                                 out int Col)
        {
            double vCF, vCH;
            // Inverts CalcCellPoint by flooring the offset from Global's low corner. The level is
            // not range-checked here.
            CalcCellSizeByLevel(ALevel, out vCF, out vCH);
            Col = (int)System.Math.Floor((X - Global.GXLow) / vCF);
            Row = (int)System.Math.Floor((Y - Global.GYLow) / vCH);
            // A point exactly on Global's high edge would index one past the last cell, so it is
            // pulled back. At level 0 with cells of 180, X = 180 gives (180 + 180) / 180 = 2,
            // which becomes column 1.
            if (Col == Global.GWidth/vCF )
            {
              Col=Col-1;

            }
            if (Row == Global.GHigh/vCH)
            {
              Row=Row-1;

            }
        }

        /// <summary>
        /// 两等级间格子的总和
        /// </summary>
        /// <param name="beginLevel"></param>
        /// <param name="endLevel"></param>
        public int CountAllCell(int beginLevel, int endLevel)
        {
            // Sums the per-level counts over an inclusive level range. Each level is checked, so a
            // level outside 0–26 throws.
            int sumRes = 0;
            for (int vLevel = beginLevel; vLevel <= endLevel; vLevel++)
            {
                sumRes = sumRes + CalcLevelCellsCount(vLevel);
            }
            return sumRes;
        }
        /// <summary>
        /// 得到该点看 父亲点
        /// </summary>
        /// <param name="Level"></param>
        /// <param name="Row"></param>
        /// <param name="Col"></param>
        /// <param name="PLevel"></param>
        /// <param name="PRow"></param>
        /// <param name="PCol"></param>
        public void GetCellParent(int Level, int Row, int Col, out int PLevel,
                                  out int PRow, out int PCol)
        {
            int LevelTemp = 0;
            int R = 0;
            int C = 0;
            // Level 0 has no parent, so the cell itself is returned.
            if (Level == 0)
            {
                PLevel = Level;
                PRow = Row;
                PCol = Col;
            }
            else
            {
                LevelTemp = Level - 1;
                // Each parent covers a 2×2 block of children, so halving and flooring finds it;
                // level 3, row 5, column 7 gives level 2, row 2, column 3. Flooring keeps negative
                // indices in the correct parent.
                R = (int)System.Math.Floor(Row / 2d);
                C = (int)System.Math.Floor(Col / 2d);
                PLevel = LevelTemp;
                PRow = R;
                PCol = C;
            }
        }
        /// <summary>
        /// 计算获取等级
        /// </summary>
        /// <param name="Rule"></param>
        /// <returns></returns>
        public int GetLevel(double Rule)
        {
            // Uses the same log2 rule as RasterScale and CalcCellCoordsByRange, clamped to the
            // begin and end levels.
            int Result = (int)System.Math.Ceiling(System.Math.Log(GetRule(0) / Rule, 2));
            if (Result < FBeginLevel)
                Result =FBeginLevel;
            else if (Result > FEndLevel)
                Result = FEndLevel;
            return Result;
        }
        /// <summary>
        /// 计算一个矩形范围内所需的Cell集合
        /// </summary>
        /// <param name="XLow"></param>
        /// <param name="YLow"></param>
        /// <param name="XHeight"></param>
        /// <param name="YHeight"></param>
        /// <param name="Level"></param>
        /// <returns></returns>
        public object GetLRC(double XLow, double YLow, double XHeight,
                             double YHeight, int Level)
        {
            int Index;
            int Row1;
             int Col1;
            int Row2;
             int Col2;
            int i;
            int j;
            int Size;
            int[,] PReturn;
             // Unlike CalcCellsByRange, this neither clamps the level nor intersects the request
             // with the raster extent. It lists every cell under the given rectangle as (level,
             // row, col) rows.
             CalcCellByXY(XLow, YLow, Level, out  Row1, out  Col1);
             CalcCellByXY(XHeight, YHeight, Level, out  Row2, out  Col2);
             {
                 // A rectangle with crossed corners gives an empty 0×3 array.
                 if (XHeight >= XLow && YHeight >= YLow)
                 {
                     Size = (Row2 - Row1 + 1) * (Col2 - Col1 + 1);
                     if (Size < 0)
                         Size = 0;
                     PReturn = new int[Size, 3];
                     Index = 0;
                     for (i = Row1; i <= Row2; i++)
                     {
                         for (j = Col1; j <= Col2; j++)
                         {
                             PReturn[Index, 0] = Level;
                             PReturn[Index, 1] = i;
                             PReturn[Index, 2] = j;
                             Index++;
                         }
                     }
                     return PReturn;
                 }
                 else
                 {
                     return new int[0,3];
                 }
             }
        }

        public Node[] GetChildNodes(int Level,int Row,int Col,out bool m_IsRead)
        {
            double LowX;
            double LowY;
            double HeightX;
            double HeightY;
            // Decides whether a cell is worth descending into. The cell's world bounds are
            // compared with the raster extent set through XLow, YLow, XHigh and YHigh.
            CalcCellPoint(Level, Row, Col, out LowX, out LowY, out HeightX, out HeightY);
            Range oldRange=new Range(LowX,LowY,HeightX,HeightY);
            // This is a strict overlap test, so a cell that only touches the raster's edge counts
            // as outside.
            if (oldRange.XLow < XHigh && oldRange.YLow < YHigh && XLow < oldRange.XHigh && YLow < oldRange.YHigh)
            {
                // At or past the end level there is nothing finer to descend to. The method
                // returns null but still reports the cell as overlapping.
                if (Level < FEndLevel)
                {
                    Node[] ChildNodes = new Node[4];
                    for (int i = 0; i < 4; i++)
                    {
                     ChildNodes[i] = new Node();   
                    }
                    
                    // The four children are at Level + 1 and occupy rows 2·Row and 2·Row + 1 and
                    // columns 2·Col and 2·Col + 1, which GetCellParent maps back to this cell.
                    ChildNodes[0].Level = Level +1;
                    ChildNodes[0].Row = Row * 2;
                    ChildNodes[0].Col = Col * 2;
                    ChildNodes[0].NodePosition = NodePosition.LeftTop;
                    
                    ChildNodes[1].Level = Level + 1;
                    ChildNodes[1].Row = Row * 2;
                    ChildNodes[1].Col = Col * 2+1;
                    ChildNodes[1].NodePosition = NodePosition.rightTop;


                    ChildNodes[2].Level = Level + 1;
                    ChildNodes[2].Row = Row * 2+1;
                    ChildNodes[2].Col = Col*2;
                    ChildNodes[2].NodePosition = NodePosition.LeftBottom;

 
                    ChildNodes[3].Level = Level + 1;
                    ChildNodes[3].Row = Row*2+1;
                    ChildNodes[3].Col = Col*2+1;
                    ChildNodes[3].NodePosition = NodePosition.rightBottom;
                    
                    
                    
                    
                    m_IsRead=true;
                    return ChildNodes;
                }
                else
                {
                    m_IsRead = true;
                    return null;
                }             
            }
            else
            {
                // m_IsRead false means the cell lies outside the raster extent. A null result with
                // m_IsRead true means the cell overlaps but has no children.
                m_IsRead = false;
                return null;
            }
        }
    }
    /// <summary>
    /// One cell key as GetChildNodes returns it: level, row, column and its quadrant within the
    /// parent. Data is not filled in by any code here.
    /// </summary>
    public class Node
    {
        public int Level;
        public int Row;
        public int Col;
        public byte[] Data;
        public NodePosition NodePosition;
    }
    #endregion
}
