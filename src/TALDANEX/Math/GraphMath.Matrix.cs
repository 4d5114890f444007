/*
 * Stores a 4×4 double matrix as a serializable value type with sixteen separate fields. The
 * constructor sets them all at once in row order, and a (row, col) indexer sets them one at a
 * time.
 */
using System;

namespace TALDANEX.Math
{
    public partial class GraphMath
    {
        /// <summary>
        /// 4×4 变换矩阵(值类型，按行存放；行向量约定，平移在第3行)。
        /// 嵌套在GraphMath中，以免与System.Drawing.Drawing2D.Matrix同名冲突。
        /// </summary>
        [Serializable]
        public struct Matrix
        {
            /// <summary>
            /// Plain fields keep the struct free of heap references, so assigning a Matrix copies
            /// all sixteen values.
            /// </summary>
            private double m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

            public Matrix(double a00, double a01, double a02, double a03,
                double a10, double a11, double a12, double a13,
                double a20, double a21, double a22, double a23,
                double a30, double a31, double a32, double a33)
            {
                m00 = a00; m01 = a01; m02 = a02; m03 = a03;
                m10 = a10; m11 = a11; m12 = a12; m13 = a13;
                m20 = a20; m21 = a21; m22 = a22; m23 = a23;
                m30 = a30; m31 = a31; m32 = a32; m33 = a33;
            }

            public double this[int row, int col]
            {
                get
                {
                    // The pair is flattened to row * 4 + col, so [3, 0] is case 12, m30. Only the
                    // flattened value is checked: [0, 5] also gives 5 and reads m11.
                    switch (row * 4 + col)
                    {
                        case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
                        case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
                        case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
                        case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
                    }
                    // A flattened value outside 0 to 15, such as [4, 0], throws.
                    throw new IndexOutOfRangeException();
                }
                // Setting an element changes only the variable it is called on; earlier copies
                // keep their values.
                set
                {
                    switch (row * 4 + col)
                    {
                        case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
                        case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
                        case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
                        case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
                        default: throw new IndexOutOfRangeException();
                    }
                }
            }
        }
    }
}
