using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public class PolygonSelectionClickTests
    {
        static PolygonSelectionClick Click()
        {
            return new PolygonSelectionClick
            {
                ClickRay = new Ray(new Vec3(1.25, 2.5, 0), -Vec3.AxisZ),
                ViewMatrix = Matrix4.Identity,
                RenderMatrix = Matrix4.Identity,
                ScreenMatrix = Matrix4.Identity,
                ViewPlane = new CPlane(Vec3.AxisZ, 2),
            };
        }

        // Twice the size, origin at pixel (100, 50).
        static readonly Matrix4 Screen = Matrix4.TransformationToCoordinateSystem(Vec3.AxisX * 2, Vec3.AxisY * 2, Vec3.AxisZ, new Vec3(100, 50, 0));

        [Fact]
        public void TransformMovesTheClickOntoNewMatrices()
        {
            PolygonSelectionClick c = Click();
            Matrix4 view = Matrix4.Translation(new Vec3(0, 0, 5));
            c.Transform(view, Matrix4.Identity, Screen);
            Assert.Equal(102.5, c.ScreenX, 12);
            Assert.Equal(55.0, c.ScreenY, 12);
            Assert.Equal(103.0, c.MouseX);
            Assert.Equal(55.0, c.MouseY);
            // Old view times the new one's inverse moves the plane z = 2 to z = -3.
            Assert.Equal(-3.0, c.ViewPlane.Distance, 12);
            Assert.Equal(Vec3.AxisZ, c.ViewPlane.Normal);
            Assert.True(c.ScreenMatrix.isAlmostEqual(Screen) && c.ViewMatrix.isAlmostEqual(view));

            // The same screen matrix again is no change: the new view matrix is not taken.
            c.Transform(Matrix4.Identity, Matrix4.Identity, Screen);
            Assert.True(c.ViewMatrix.isAlmostEqual(view));
        }

        [Fact]
        public void NonInvertibleScreenMatrixLeavesTheClick()
        {
            PolygonSelectionClick c = Click();
            c.ScreenMatrix = Matrix4.Zero;
            c.Transform(Matrix4.Translation(new Vec3(0, 0, 5)), Matrix4.Identity, Screen);
            Assert.True(c.ScreenMatrix.isZero && c.ViewMatrix.isAlmostEqual(Matrix4.Identity));
            Assert.Equal(0.0, c.ScreenX);
            Assert.Equal(2.0, c.ViewPlane.Distance);
        }
    }
}
