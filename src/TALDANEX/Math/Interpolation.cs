/*
 * Finds a point's height by fitting z = a0 + a1*x + a2*y + a3*x*y through four known points and
 * evaluating it at (x, y). The coefficients are found with Cramer's rule, using determinants from
 * Polynominal.GetMatrixValue.
 */
using System;

namespace TALDANEX.Math
{
	/// <summary> 插值 </summary>
	public class Interpolation
	{
		/// <summary> 双线性插值 </summary>
		/// <param name="x">新点的横坐标</param>
		/// <param name="y">新点的纵坐标</param>
		/// <param name="xy">4邻域的坐标点和高程</param>
		/// <returns>新点的高程</returns>
		public static double Bilinear(double x, double y, double[,] xy)
		{
			double z=GetMatrix(xy,x,y);
			return	z;
		}

		private  static  double StructureExpression(double x,double y,double[] a)
		{
			return a[0]+a[1]*x+a[2]*y+a[3]*x*y;
		}


		private  static  double GetMatrix(double[,] xy,double x1,double y1) 
		{
			int i,j;
			double[] xa=new double[4];
			double[] z=new double[4];
			double[,] m1=new double[4,4];
			double[,] m2=new double[4,4];
			double result;

			//构造行列式
			for (i=0;i<xy.GetLength(0);i++)
			{
				m1[i,0]=1.0;
				m1[i,1]=xy[i,0];
				m1[i,2]=xy[i,1];
				m1[i,3]=xy[i,0]*xy[i,1];
			}
		
			// Restores m2 from m1, the unchanged template, before each column substitution.
			Array.Copy(m1,0,m2,0,16);

			//求系数
			Polynominal oPolynominal=new Polynominal();
			double result1=oPolynominal.GetMatrixValue(m2);
			for (i=0;i<4;i++)
			{
				for (j=0;j<4;j++)
				{
					// Replaces column i with the known heights, as Cramer's rule needs for
					// coefficient i.
					m2[j,i]=xy[j,2];
				}
				xa[i]=oPolynominal.GetMatrixValue(m2);			
				Array.Copy(m1,0,m2,0,16);
			}
			for (i=0;i<4;i++)
			{
				// A zero determinant, for example from repeated points, gives infinite or NaN
				// coefficients.
				z[i]=xa[i]/result1;
			}		

			//求点的高程
			result=StructureExpression(x1,y1,z);
			return result;	
		}
	}

	
}
