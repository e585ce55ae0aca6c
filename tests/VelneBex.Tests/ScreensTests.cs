using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Imaging;
using System.Windows.Forms;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public class ScreensTests
    {
        /// <summary>Draws the control into a bitmap and keeps a copy under /tmp for a look.</summary>
        internal static Bitmap Shot(Control c, string name)
        {
            var bmp = new Bitmap(c.Width, c.Height);
            if (c is Form)
            {
                // Mono draws a top-level form's children only on screen: the screen is copied.
                c.Refresh();
                Application.DoEvents();
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(c.PointToScreen(Point.Empty), Point.Empty, c.ClientSize);
            }
            else
                c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            bmp.Save("/tmp/screens-" + name + ".png", ImageFormat.Png);
            return bmp;
        }

        static int CountPixels(Bitmap bmp, Color color)
        {
            int n = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb())
                        n++;
            return n;
        }

        [Fact]
        public void CircularProfileViewDrawsItsCurveAndClampsItsValues()
        {
            using (var view = new CircularProfileView { Size = new Size(200, 120), BackColor = Color.White, ForeColor = Color.Black, LineWidth = 2 })
            {
                int changes = 0;
                view.OnCircularProfileCurveChanged += (s, e) => changes++;
                // Before a curve is set, as a designer reads and writes the values.
                view.Ellipticity = view.Circularity + 0.5;
                view.CircularProfileCurve = new CircularProfileCurve();
                view.Ellipticity = 1.5;
                Assert.Equal(1.0, view.Ellipticity);
                view.Ellipticity = 0.3;
                view.HangoverX = 0.4;
                view.HangoverX = 0.4;
                Assert.Equal(4, changes);
                using (Bitmap bmp = Shot(view, "circularprofile"))
                {
                    Assert.True(CountPixels(bmp, Color.Black) > 100);
                    // Isotropic: the curve is 120 px wide at most in a 200 px control.
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(20, 60).ToArgb());
                }
                view.AnisotropicCurveScaling = true;
                using (Bitmap bmp = Shot(view, "circularprofile-aniso"))
                {
                    // Stretched to the full width: the left edge of the curve is near x = 1.
                    bool leftEdge = false;
                    for (int y = 0; y < bmp.Height; y++)
                        leftEdge |= bmp.GetPixel(2, y).ToArgb() != Color.White.ToArgb();
                    Assert.True(leftEdge);
                }
            }
        }

        [Fact]
        public void CircularProfileCurveRoundSquareAndFlat()
        {
            var curve = new CircularProfileCurve();
            PointF diag = curve.GetPoint(Math.PI / 4);
            Assert.Equal(1.0, Math.Sqrt(diag.X * diag.X + diag.Y * diag.Y), 5);
            curve.Circularity = 0;
            diag = curve.GetPoint(Math.PI / 4);
            Assert.True(diag.X > 0.9);
            curve.Circularity = 1;
            curve.Ellipticity = 1;
            Assert.Equal(0f, curve.GetPoint(Math.PI / 2).Y, 5);
            curve.Ellipticity = 0;
            curve.ExcentricX = 0.5;
            // The +y half hangs over: wider at the top than at the bottom.
            Assert.True(curve.GetPoint(Math.PI / 4).X > curve.GetPoint(-Math.PI / 4).X + 0.3);
        }

        [Fact]
        public void MatrixInputAndArrayDialogsDrawTheirContent()
        {
            Matrix4 m = Matrix4.Translation(new Vec3(1.5, -2, 3));
            using (var matrix = new MatrixViewForm(m))
            using (var input = new InputForm("Name of the new meta data", "width"))
            using (var array = new ArrayValueInputForm(new ListView()))
            {
                // One at a time: all three open at the centre of the screen.
                foreach (var (form, name) in new[] { ((Form)matrix, "matrixview"), (input, "inputform"), (array, "arrayvalueinput") })
                {
                    form.Show();
                    Application.DoEvents();
                    Shot(form, name).Dispose();
                    form.Hide();
                }
                Assert.Contains("1.5\t-2\t3\t1", matrix.Controls[0].Text);
            }
        }

        class DragView : WeightFunctionShapeView2D
        {
            public void Drag(int x, int y, MouseButtons button) => OnMouseMove(new MouseEventArgs(button, 0, x, y, 0));
            public void Release() => OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        [Fact]
        public void AMouseDragChangesTheWeightFunction()
        {
            using (var view = new DragView { Size = new Size(200, 100), BackColor = Color.White, ForeColor = Color.Black })
            {
                int changes = 0;
                view.OnWeightFunctionChanged += (s, e) => changes++;
                view.Drag(100, 25, MouseButtons.Left);
                Assert.Equal(1.0, view.RadiusOfInfluence);
                view.EnableControlByMouse = WeightFunctionShapeView2D.ControlByMouseStyle.Radius | WeightFunctionShapeView2D.ControlByMouseStyle.Strength;
                view.Drag(100, 25, MouseButtons.Left);
                Assert.Equal(0.5, view.RadiusOfInfluence, 5);
                Assert.Equal(0.75, view.Strength, 5);
                int during = changes;
                view.Release();
                Assert.Equal(during + 1, changes);
                using (Bitmap bmp = Shot(view, "weightfunction"))
                {
                    // The shape ends at RadiusOfInfluence / RadiusMax of the width, on the base line.
                    Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(10, 98).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(150, 98).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
                }
            }
        }

        [Fact]
        public void WeightFunctionFallsFromStrengthToZeroAtTheRadius()
        {
            WeightFunction f = WeightFunction.smoothDistribution(2, 3, 2, 3);
            Assert.Equal(3.0, f.Evaluate(0));
            Assert.Equal(0.0, f.Evaluate(2));
            Assert.Equal(0.0, f.Evaluate(5));
            Assert.Equal(f.Evaluate(0.7), f.Evaluate(-0.7));
            Assert.True(f.Evaluate(0.5) > f.Evaluate(1.5));
            foreach (WeightFunction g in new[] { f, WeightFunction.cubicDistributionExp(2, 1, 1, 0, 1), WeightFunction.Create(2, 1, 1, 2, 0, 0.5, 2) })
                foreach (double d in new[] { 0.3, 1.1, 1.9 })
                    Assert.Equal((g.Evaluate(d + 1e-6) - g.Evaluate(d - 1e-6)) / 2e-6, g.EvaluateDeviation(d), 4);
            Assert.True(WeightFunction.CreateFromAbstractParameters(f.AbstractParameters) == f);
            Assert.True(f.CreateManipulatedStrength(1) != f);
            Assert.Throws<ArgumentException>(() => WeightFunction.CreateFromAbstractParameters(new System.Collections.Generic.List<double> { 1 }));
        }

        [Fact]
        public void RightDragsEditTheFalloffsAndCheckableViewsNeedControl()
        {
            using (var view = new DragView { Size = new Size(200, 100) })
            {
                view.EnableControlByMouse = WeightFunctionShapeView2D.ControlByMouseStyle.All;
                view.Drag(100, 80, MouseButtons.Right);
                Assert.Equal(6.0, view.ExponentionFalloffLower, 5);
                Assert.Equal(3.0, view.ExponentionFalloffUpper);
                view.Drag(50, 20, MouseButtons.Right);
                Assert.Equal(3.5, view.ExponentionFalloffUpper, 5);
                Assert.Equal(6.0, view.ExponentionFalloffLower, 5);
                view.CheckableByClick = true;
                view.Drag(10, 10, MouseButtons.Left);
                Assert.Equal(1.0, view.RadiusOfInfluence);
            }
        }

        [Fact]
        public unsafe void PointRadiiGoToOnePointARangeOrAllPoints()
        {
            MelsaRen.IMesh* mesh = Module1.CreateMesh();
            for (int i = 0; i < 4; i++)
                mesh->AddVertex(new Vec3(i, 0, 0));
            MelsaRen.PointEditObject* points = MelsaRen.PointEditObject.Create(mesh, 0.2f);
            var canvas = (MelsaRen.CanvasObject*)points;
            Module1.SetPointRadius(canvas, 0.5f, 2, -1);
            Assert.Equal(new[] { 0.2f, 0.2f, 0.5f, 0.2f }, Enumerable.Range(0, 4).Select(i => canvas->GetPointRadius(i)));
            Module1.SetPointRadius(canvas, 0.7f, 1, 9);
            Assert.Equal(new[] { 0.2f, 0.7f, 0.7f, 0.7f }, Enumerable.Range(0, 4).Select(i => canvas->GetPointRadius(i)));
            Module1.SetPointRadius(canvas, 1f, -1, -1);
            mesh->AddVertex(new Vec3(9, 0, 0));
            Assert.Equal(new[] { 1f, 1f, 1f, 1f, 1f }, Enumerable.Range(0, 5).Select(i => canvas->GetPointRadius(i)));
            Module1.SetDragOnMeshOnly(points, true);
            Assert.True(points->GetDragOnMeshOnly());
            Module1.SetPointRadius(null, 1f, -1, -1);
            canvas->FreeRadii();
            MelsaRen.Object3D.Delete((MelsaRen.Object3D*)points);
        }
    }
}
