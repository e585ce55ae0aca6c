using System;
using System.Runtime.InteropServices;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public class Matrix4Tests
    {
        internal static Matrix4 M(params double[] e)
        {
            Matrix4 m = Matrix4.Zero;
            for (int i = 0; i < 16; i++)
                m[i] = e[i];
            return m;
        }

        static void Equal(Matrix4 expected, Matrix4 actual)
        {
            for (int i = 0; i < 16; i++)
                Assert.True(Math.Abs(expected[i] - actual[i]) < 1e-12, $"[{i}]: {expected[i]} != {actual[i]}");
        }

        static void Equal(Vec3 expected, Vec3 actual)
        {
            Assert.True(expected.isEqual(actual, 1e-12), $"{expected.ToString(6)} != {actual.ToString(6)}");
        }

        // Rows: shear x into y, scale z by 2, translate (3, 4, 5).
        static readonly Matrix4 A = M(1, 2, 0, 0, 0, 1, 0, 0, 0, 0, 2, 0, 3, 4, 5, 1);
        // Rotation by 90 degrees about z (x goes to y), then a move by 10 along x.
        static readonly Matrix4 B = M(0, 1, 0, 0, -1, 0, 0, 0, 0, 0, 1, 0, 10, 0, 0, 1);

        [Fact]
        public void ProductAppliesTheLeftMatrixFirst()
        {
            Equal(M(-2, 1, 0, 0, -1, 0, 0, 0, 0, 0, 2, 0, 6, 3, 5, 1), A * B);
            // (1,0,0) through A is (4,6,5), through B then (10-6, 4, 5).
            Equal(new Vec3(4, 6, 5), A.Mult(new Vec3(1, 0, 0)));
            Equal(new Vec3(4, 4, 5), (A * B).Mult(new Vec3(1, 0, 0)));
            Equal(B.Mult(A.Mult(new Vec3(-1, 2, 7))), (A * B).Mult(new Vec3(-1, 2, 7)));
            Equal(A, Matrix4.Identity * A);
            Equal(A, A * Matrix4.Identity);
        }

        [Fact]
        public void TranslationAndCoordinateSystem()
        {
            Matrix4 t = Matrix4.Translation(new Vec3(7, 8, 9));
            Assert.Equal(new[] { 7.0, 8.0, 9.0, 1.0 }, new[] { t[12], t[13], t[14], t[15] });
            Equal(new Vec3(8, 8, 9), t.Mult(new Vec3(1, 0, 0)));
            // A direction ignores the translation.
            Equal(new Vec3(1, 0, 0), t.MultDirMatrix(new Vec3(1, 0, 0)));
            Equal(new Vec3(1, 2, 0), A.MultDirMatrix(new Vec3(1, 0, 0)));
            // The frame's axes first, then the move (as SetOrientation composes them): local z goes
            // to the main axis, the origin to the location.
            Vec3 z = new Vec3(0, 0, -1), y = new Vec3(0, 1, 0), x = y.Cross(z);
            Matrix4 m = Matrix4.TransformationToCoordinateSystem(x, y, z, Vec3.Zero) * Matrix4.Translation(new Vec3(5, 0, 0));
            Equal(new Vec3(5, 0, -2), m.Mult(new Vec3(0, 0, 2)));
            Equal(new Vec3(5, 0, 0), m.Mult(Vec3.Zero));
            Equal(z, m.MultDirMatrix(Vec3.AxisZ));
            Assert.Throws<Exception>(() => m[16]);
            Assert.Throws<Exception>(() => m[-1] = 0);
        }

        [Fact]
        public void MultDividesByW()
        {
            // w = z: (2, 4, 2) projects to (1, 2, z'/w) with z' = 3z + 1.
            Matrix4 p = M(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 3, 1, 0, 0, 1, 0);
            Equal(new Vec3(1, 2, 3.5), p.Mult(new Vec3(2, 4, 2)));
            Equal(new Vec3(2, 4, 6), p.MultDirMatrix(new Vec3(2, 4, 2)));
        }

        [Fact]
        public void InverseOfInvertibleMatrices()
        {
            // Linear part L^-1 and translation -(3,4,5) * L^-1 = (-3, 2, -2.5).
            Equal(M(1, -2, 0, 0, 0, 1, 0, 0, 0, 0, 0.5, 0, -3, 2, -2.5, 1), A.Inverse());
            Equal(M(0, -1, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 10, 0, 1), B.Inverse());
            // A zero in the first pivot place needs a row swap; a projective last column too.
            Matrix4 g = M(0, 2, 1, 0, 1, 0, 0, 3, 4, 1, 0, 0, 0, 0, 2, 1);
            Assert.True((g * g.Inverse()).isAlmostEqual(Matrix4.Identity));
            Assert.True((g.Inverse() * g).isAlmostEqual(Matrix4.Identity));
        }

        [Fact]
        public void InverseOfNonInvertibleMatrixIsZero()
        {
            // Row 1 is twice row 0.
            Assert.True(M(1, 2, 3, 0, 2, 4, 6, 0, 0, 0, 1, 0, 5, 5, 5, 1).Inverse().isZero);
            // Singular only up to rounding: 0.1 * 3 is not exactly 0.3.
            Assert.True(M(0.1, 0.2, 0.3, 0, 0.3, 0.6, 0.9, 0, 0, 1, 0, 0, 0, 0, 0, 1).Inverse().isZero);
            Assert.True(Matrix4.Zero.Inverse().isZero);
            Matrix4 nan = Matrix4.Identity;
            nan[5] = double.NaN;
            Assert.True(nan.isNaN_Or_Infinity);
            Assert.True(nan.Inverse().isZero);
            Matrix4 inf = Matrix4.Identity;
            inf[12] = double.PositiveInfinity;
            Assert.True(inf.isNaN_Or_Infinity);
            Assert.True(inf.Inverse().isZero);
            Assert.False(A.isNaN_Or_Infinity);
            // A small but regular scale still inverts.
            double s = Math.Pow(2, -30);
            Equal(Matrix4.TransformationToCoordinateSystem(Vec3.AxisX / s, Vec3.AxisY, Vec3.AxisZ, Vec3.Zero),
                Matrix4.TransformationToCoordinateSystem(Vec3.AxisX * s, Vec3.AxisY, Vec3.AxisZ, Vec3.Zero).Inverse());
        }

        [Fact]
        public void ZeroAndAlmostEqual()
        {
            Assert.True(Matrix4.Zero.isZero);
            Assert.True(default(Matrix4).isZero);
            Matrix4 m = Matrix4.Zero;
            m[15] = 1e-300;
            Assert.False(m.isZero);
            Matrix4 near = A;
            near[13] += 5e-9;
            Assert.True(near.isAlmostEqual(A));
            near[13] += 1e-8;
            Assert.False(near.isAlmostEqual(A));
            Matrix4 nan = A;
            nan[0] = double.NaN;
            Assert.False(nan.isAlmostEqual(nan));
        }

        [Fact]
        public void ReadsNativeSixteenFloatsInOrder()
        {
            IntPtr block = Marshal.AllocHGlobal(64);
            Marshal.Copy(new float[] { 1, 2, 0, 0, 0, 1, 0, 0, 0, 0, 2, 0, 3, 4, 5, 1 }, 0, block, 16);
            Matrix4 m = new Matrix4(block, false);
            Equal(A, m);
            Equal(A, new Matrix4(block, true));
        }

        [Fact]
        public void PlaneFollowsTheTransformedPoints()
        {
            CPlane plane = new CPlane(new Vec3(2, 0, 0), 1);
            Equal(Vec3.AxisX, plane.Normal);
            // x = 1 turned by 90 degrees about z is y = 1; the move along x leaves it.
            CPlane turned = plane.GetTransformed(B);
            Equal(Vec3.AxisY, turned.Normal);
            Assert.Equal(1.0, turned.Distance, 12);
            CPlane moved = plane.GetTransformed(B * Matrix4.Translation(new Vec3(0, 3, 0)));
            Assert.Equal(4.0, moved.Distance, 12);
            // A shears x into y: the plane y = 1 goes to 2X - Y = 1, facing the image of its old
            // positive side, which is not the image of its old normal.
            CPlane sheared = new CPlane(Vec3.AxisY, 1).GetTransformed(A);
            Equal(new Vec3(-2, 1, 0) / Math.Sqrt(5), sheared.Normal);
            Assert.Equal(-1 / Math.Sqrt(5), sheared.Distance, 12);
            Assert.True(sheared.Normal.Dot(A.Mult(new Vec3(0, 2, 0))) > sheared.Distance);
            CPlane none = plane.GetTransformed(Matrix4.Zero);
            Assert.True(none.Normal.isNaN && double.IsNaN(none.Distance));
        }

        [Fact]
        public void RayValidityAndRangeScaling()
        {
            Assert.True(new Ray(Vec3.Zero, new Vec3(0, 0, -3)).isValid);
            Assert.False(default(Ray).isValid);
            Assert.False(new Ray(Vec3.NaN, Vec3.AxisX).isValid);
            Assert.False(new Ray(Vec3.Zero, Vec3.PositiveInfinity).isValid);
            MinMaxDouble r = new MinMaxDouble(1, 3).GetScaled(2.0);
            Assert.Equal(new[] { 0.0, 4.0 }, new[] { r.Min, r.Max });
        }

        [Fact]
        public void MeshHashMatrixComparison()
        {
            MeshGeometryHashWithMatrix a = new MeshGeometryHashWithMatrix { HashBytes = new sbyte[] { 1, 2 }, m_TransformationMatrix = A, nVerts = 3, nTris = 1 };
            MeshGeometryHashWithMatrix b = a;
            Assert.True(a == b);
            b.m_TransformationMatrix[14] += 1e-12;
            Assert.True(a.IsGeometryOnlyEqual(b));
            Assert.False(a.IsMatrixOnlyEqual(b));
            Assert.True(a != b);
            // Any two non-finite placements compare equal, a finite one never equals them.
            Matrix4 nan = A, inf = Matrix4.Zero;
            nan[3] = double.NaN;
            inf[8] = double.NegativeInfinity;
            a.m_TransformationMatrix = nan;
            b.m_TransformationMatrix = inf;
            Assert.True(a == b);
            b.m_TransformationMatrix = A;
            Assert.False(b.IsMatrixOnlyEqual(a));
            Assert.False(a.IsMatrixOnlyEqual(b));
        }
    }
}
