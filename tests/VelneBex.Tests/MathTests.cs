using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public class MathTests
    {
        [Fact]
        public void CrossIsRightHandedAndOrthogonal()
        {
            Assert.Equal(Vec3.AxisZ, Vec3.AxisX.Cross(Vec3.AxisY));
            Assert.Equal(-Vec3.AxisZ, Vec3.AxisY.Cross(Vec3.AxisX));
            Vec3 a = new Vec3(1, 2, 3), b = new Vec3(-4, 0.5, 2);
            Vec3 c = a.Cross(b);
            Assert.Equal(0.0, c.Dot(a), 12);
            Assert.Equal(0.0, c.Dot(b), 12);
            // The right-handed angle helpers rest on the cross product's sign.
            Assert.Equal(1.5 * System.Math.PI, Vec3.AxisY.CalculateInnerAngleRightHandedUnsigned(Vec3.AxisX, Vec3.AxisZ), 12);
        }

        [Fact]
        public void NormalizeAndOrthogonal()
        {
            Vec3 n = new Vec3(3, 0, 4).GetNormalized();
            Assert.Equal(1.0, n.Length, 12);
            Assert.Equal(0.6, n.x, 12);
            Assert.Equal(Vec3.Zero, Vec3.Zero.GetNormalized());
            foreach (Vec3 v in new[] { Vec3.AxisX, new Vec3(0, 0, -2), new Vec3(1, 1, 1), new Vec3(0.1, 5, 0) })
            {
                Vec3 o = v.GetOrthogonalVector();
                Assert.Equal(1.0, o.Length, 12);
                Assert.Equal(0.0, o.Dot(v), 12);
            }
            // ClampToMaximumDistanceFromInDirection normalizes its direction.
            Vec3 p = new Vec3(5, 0, 0);
            Assert.Equal(3.0, p.ClampToMaximumDistanceFromInDirection(new Vec3(7, 0, 0), Vec3.Zero, 2.0), 12);
            Assert.Equal(new Vec3(2, 0, 0), p);
        }

        [Fact]
        public void ParseAndFormat()
        {
            Vec3 v = new Vec3(1.5, -2, 3.25);
            Assert.Equal("(1.50; -2.00; 3.25)", v.ToString(2));
            Assert.Equal("1.5; -2.0; 3.3", new Vec3(1.5, -2, 3.3).ToString(1, false));
            Assert.Equal(v, Vec3.FromString(v.ToString(3)));
            Assert.True(Vec3.TryParse("[1, 2, 3]", out Vec3 w));
            Assert.Equal(new Vec3(1, 2, 3), w);
            Assert.False(Vec3.TryParse("1; 2", out w));
            Assert.True(w.isNaN);
            Assert.True(Vec3.FromString("x; y; z").isNaN);
            Assert.Equal(new Vec4(1, 2, 3, 4), Vec4.FromString("(1; 2; 3; 4)"));
            Assert.True(Vec4.FromString("1 2 3").isNaN);
        }

        [Fact]
        public void AlmostEqualTolerances()
        {
            Vec3 a = new Vec3(1, 2, 3);
            Assert.True(a.isAlmostEqual(a + new Vec3(5e-9, -5e-9, 0)));
            Assert.False(a.isAlmostEqual(a + new Vec3(0, 2e-8, 0)));
            Assert.True(a.isAlmostEqual_SinglePrecision(a + new Vec3(0, 1e-7, 0)));
            Assert.False(a.isAlmostEqual_SinglePrecision(a + new Vec3(0, 0, 2e-7)));
            Assert.True(new Vec3(1e-9, 0, 0).isAlmostZero());
            Assert.False(new Vec3(1e-7, 0, 0).isAlmostZero());
            Assert.True(new Vec3(1e-7, 0, 0).isAlmostZero_SinglePrecision());
            Assert.True(new Vec3(1e-7, -1e-7, 0).isZeroVector);
            Assert.False(new Vec3(double.NaN, 0, 0).isZeroVector);
            Assert.Equal(new Vec3(1, 2, 3), new Vec3(-1, 2, -3).Abs);
            Assert.Equal(0.0, new Vec3(1, 0, 0).CalculateInnerAngleOneSided(new Vec3(-1, 0, 0)), 12);
        }

        [Fact]
        public void FromStringGivesTheDefaultForUnreadableText()
        {
            Assert.Equal(new Vec3(7, 8, 9), Vec3.FromString("1;x;3", new Vec3(7, 8, 9)));
            Assert.Equal(new Vec4(1, 2, 3, 4), Vec4.FromString("1;x;3;4", new Vec4(1, 2, 3, 4)));
            Assert.Equal(new Vec3(1, 2, 3), Vec3.FromString("1;2;3", Vec3.Zero));
        }
    }
}
