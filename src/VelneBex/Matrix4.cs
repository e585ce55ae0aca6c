using System;
using System.Runtime.InteropServices;

namespace VelneBex
{
/// <summary>
/// A 4x4 transformation matrix of doubles, stored row by row: element [4 * row + column].
/// Points are row vectors multiplied from the left (p' = p * M), so the translation sits in
/// [12], [13], [14], and A * B applies A first, then B (Rotation * Translation turns an object in
/// place, then moves it). The engine's 16-float transforms use the same order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
[Serializable]
public partial struct Matrix4
{
    /// <summary>
    /// Sequential layout keeps the 16 elements in index order, which the indexer relies on.
    /// </summary>
    private double m00, m01, m02, m03;
    private double m10, m11, m12, m13;
    private double m20, m21, m22, m23;
    private double m30, m31, m32, m33;

    public static readonly Matrix4 Zero = default(Matrix4);
    public static readonly Matrix4 Identity = Translation(Vec3.Zero);

    /// <summary>
    /// Copies a native block of 16 floats, in the order of this struct. When ownsNativeBlock is
    /// set, the block was handed over to this call (the engine's heap, Marshal.AllocHGlobal) and is
    /// freed after the copy.
    /// </summary>
    public unsafe Matrix4(IntPtr nativeMatrix, bool ownsNativeBlock)
    {
        this = Zero;
        float* src = (float*)nativeMatrix.ToPointer();
        for (int i = 0; i < 16; i++)
        {
            this[i] = src[i];
        }
        if (ownsNativeBlock)
        {
            Marshal.FreeHGlobal(nativeMatrix);
        }
    }

    /// <summary>
    /// Valid indices are 0 to 15; any other index throws a plain System.Exception, as Vec3 does.
    /// </summary>
    public unsafe double this[int i]
    {
        get
        {
            if (i < 0 || i > 15)
                throw new Exception("Invalid Matrix4 Index");
            fixed (double* m = &m00)
            {
                return m[i];
            }
        }
        set
        {
            if (i < 0 || i > 15)
                throw new Exception("Invalid Matrix4 Index");
            fixed (double* m = &m00)
            {
                m[i] = value;
            }
        }
    }

    /// <summary>
    /// Identity rotation part with t in the last row: a point p goes to p + t.
    /// </summary>
    public static Matrix4 Translation(Vec3 t)
    {
        Matrix4 r = Zero;
        r.m00 = r.m11 = r.m22 = r.m33 = 1.0;
        r.m30 = t.x;
        r.m31 = t.y;
        r.m32 = t.z;
        return r;
    }

    /// <summary>
    /// Maps the standard frame onto the given one: the local axes X, Y, Z go to xAxis, yAxis,
    /// zAxis (the rows 0 to 2, taken as they are, neither normalized nor orthogonalized) and the
    /// local origin goes to origin (row 3).
    /// </summary>
    public static Matrix4 TransformationToCoordinateSystem(Vec3 xAxis, Vec3 yAxis, Vec3 zAxis, Vec3 origin)
    {
        Matrix4 r = Translation(origin);
        r.m00 = xAxis.x; r.m01 = xAxis.y; r.m02 = xAxis.z;
        r.m10 = yAxis.x; r.m11 = yAxis.y; r.m12 = yAxis.z;
        r.m20 = zAxis.x; r.m21 = zAxis.y; r.m22 = zAxis.z;
        return r;
    }

    public static Matrix4 operator *(Matrix4 a, Matrix4 b)
    {
        Matrix4 r = Zero;
        for (int row = 0; row < 4; row++)
        {
            for (int col = 0; col < 4; col++)
            {
                double sum = 0.0;
                for (int k = 0; k < 4; k++)
                {
                    sum += a[4 * row + k] * b[4 * k + col];
                }
                r[4 * row + col] = sum;
            }
        }
        return r;
    }

    /// <summary>
    /// Gauss-Jordan elimination with partial pivoting. A matrix that has no inverse gives
    /// Matrix4.Zero, which callers test with isZero: a singular one (a pivot at or below 16 double
    /// epsilons of its largest element, so the zero matrix too) and one holding NaN or infinity.
    /// </summary>
    public Matrix4 Inverse()
    {
        double[,] a = new double[4, 8];
        double maxAbs = 0.0;
        for (int row = 0; row < 4; row++)
        {
            for (int col = 0; col < 4; col++)
            {
                a[row, col] = this[4 * row + col];
                maxAbs = Math.Max(maxAbs, Math.Abs(a[row, col]));
            }
            a[row, 4 + row] = 1.0;
        }
        double tolerance = 16.0 * Vec3.DEpsilon * maxAbs;
        for (int col = 0; col < 4; col++)
        {
            int pivotRow = col;
            for (int row = col + 1; row < 4; row++)
            {
                if (Math.Abs(a[row, col]) > Math.Abs(a[pivotRow, col]))
                    pivotRow = row;
            }
            // Written so that a NaN pivot or tolerance fails the test as well.
            if (!(Math.Abs(a[pivotRow, col]) > tolerance))
                return Zero;
            for (int k = 0; k < 8; k++)
            {
                double swap = a[col, k];
                a[col, k] = a[pivotRow, k];
                a[pivotRow, k] = swap;
            }
            double pivot = a[col, col];
            for (int k = 0; k < 8; k++)
            {
                a[col, k] /= pivot;
            }
            for (int row = 0; row < 4; row++)
            {
                double factor = a[row, col];
                if (row == col || factor == 0.0)
                    continue;
                for (int k = 0; k < 8; k++)
                {
                    a[row, k] -= factor * a[col, k];
                }
            }
        }
        Matrix4 r = Zero;
        for (int row = 0; row < 4; row++)
        {
            for (int col = 0; col < 4; col++)
            {
                r[4 * row + col] = a[row, 4 + col];
            }
        }
        return r;
    }

    /// <summary>
    /// Transforms the point p (w = 1) and divides by the resulting w, so projection matrices give
    /// screen or clip coordinates. A resulting w of 0 gives infinities or NaN.
    /// </summary>
    public Vec3 Mult(Vec3 p)
    {
        double x = p.x * m00 + p.y * m10 + p.z * m20 + m30;
        double y = p.x * m01 + p.y * m11 + p.z * m21 + m31;
        double z = p.x * m02 + p.y * m12 + p.z * m22 + m32;
        double w = p.x * m03 + p.y * m13 + p.z * m23 + m33;
        return new Vec3(x / w, y / w, z / w);
    }

    /// <summary>
    /// Transforms the direction d (w = 0): only the upper 3x3 part acts, without translation or
    /// division, and the length is not normalized.
    /// </summary>
    public Vec3 MultDirMatrix(Vec3 d)
    {
        return new Vec3(
            d.x * m00 + d.y * m10 + d.z * m20,
            d.x * m01 + d.y * m11 + d.z * m21,
            d.x * m02 + d.y * m12 + d.z * m22);
    }

    public bool isNaN_Or_Infinity
    {
        get
        {
            for (int i = 0; i < 16; i++)
            {
                if (double.IsNaN(this[i]) || double.IsInfinity(this[i]))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True only when all 16 elements are exactly 0.
    /// </summary>
    public bool isZero
    {
        get
        {
            for (int i = 0; i < 16; i++)
            {
                if (this[i] != 0.0)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Per-element box test against Module1.DoublePrecisionTolerance(), the tolerance of Vec3.isAlmostEqual. A NaN
    /// element makes the result false.
    /// </summary>
    public bool isAlmostEqual(Matrix4 m)
    {
        double eps = Module1.DoublePrecisionTolerance();
        for (int i = 0; i < 16; i++)
        {
            double d = this[i] - m[i];
            if (!(-eps <= d && d <= eps))
                return false;
        }
        return true;
    }
}
}
