/*
 * Converts longitude and latitude between degrees and radians in place, for one coordinate, a
 * Points collection or an array of rows. All three overloads scale X and Y by the same factor,
 * π/180 or 180/π. Z is read and written back unchanged, and an option other than the two handled
 * ones leaves the values as they are.
 */
using System;
using TALDANEX.Entities.Geometries;
namespace TALDANEX.CoordSystem
{
    using Math = System.Math;
    [Serializable]
    class Geographic
    {
        /// <summary>
        /// 经纬度转化
        /// </summary>
        /// <param name="X">经度</param>
        /// <param name="Y">纬度</param>
        /// <param name="Z">高度</param>
        /// <param name="Option">值类型选项</param>
        public static void Transform(ref double X, ref double Y, ref double Z, TransformOption Option)
        {
            switch (Option)
            {
                // For 180 degrees, X becomes 180 × π/180 = π ≈ 3.14159, and the reverse case below
                // turns π back into 180.
                case TransformOption.DegreeToAngle:
                    X = X  * (Math.PI / 180);
                    Y = Y  * (Math.PI / 180);
                    break;
                case TransformOption.AngleToDegree:
                    X = X * (180 / Math.PI);
                    Y = Y * (180 / Math.PI);
                    break;
            }
        }
        /// <summary>
        /// 投影转换
        /// </summary>
        /// <param name="Points">待投影转换的三维点集合。如果是二维点，可以将Z定义为0。</param>
        /// <param name="Option">值类型选项</param>
        public static void Transform(Points Points, TransformOption Option)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                // Each point is copied to locals and written back, so Z is assigned its own value
                // and only X and Y change.
                double X = Points[i].X;
                double Y = Points[i].Y;
                double Z = Points[i].Z;
                switch (Option)
                {
                    case TransformOption.DegreeToAngle:
                        X = X  * (Math.PI / 180);
                        Y = Y  * (Math.PI / 180);
                        break;
                    case TransformOption.AngleToDegree:
                        X = X * (180 / Math.PI);
                        Y = Y * (180 / Math.PI);
                        break;
                }
                Points[i].X = X;
                Points[i].Y = Y;
                Points[i].Z = Z;
            }


        }
        /// <summary>
        /// 投影转换
        /// </summary>
        /// <param name="Vectors">待投影转换的三维点集合。如果是二维点，可以将Z定义为0。</param>
        /// <param name="Option">值类型选项</param>
        public static void Transform(double[,] Vectors, TransformOption Option)
        {
            // GetLength(0) is the row count, and each row must have at least three columns or the
            // read of [i, 2] throws IndexOutOfRangeException.
            for (int i = 0; i < Vectors.GetLength(0); i++)
            {
                double X = Vectors[i, 0];
                double Y = Vectors[i, 1];
                double Z = Vectors[i, 2];
                switch (Option)
                {
                    case TransformOption.DegreeToAngle:
                        X = X  * (Math.PI / 180);
                        Y = Y  * (Math.PI / 180);
                        break;
                    case TransformOption.AngleToDegree:
                        X = X * (180 / Math.PI);
                        Y = Y * (180 / Math.PI);
                        break;
                }
                Vectors[i, 0] = X;
                Vectors[i, 1] = Y;
                Vectors[i, 2] = Z;
            }
        }
    }
}
