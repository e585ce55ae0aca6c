using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public class MatrixViewFormTests
    {
        class KeyedMatrixViewForm : MatrixViewForm
        {
            public KeyedMatrixViewForm(Matrix4 mat) : base(mat) { }
            public bool Press(Keys key) => ProcessDialogKey(key);
        }

        static KeyedMatrixViewForm Open(Matrix4 m)
        {
            KeyedMatrixViewForm form = new KeyedMatrixViewForm(m);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void ShowsTheSixteenValuesRowByRowAndClosesWithEscape()
        {
            Matrix4 m = Matrix4.TransformationToCoordinateSystem(new Vec3(0.1 + 0.2, -1, 0), Vec3.AxisY, Vec3.AxisZ, new Vec3(-12.5, 1e-7, 3));
            using (KeyedMatrixViewForm form = Open(m))
            {
                string[] rows = form.Controls[0].Text.Split(new[] { "\r\n" }, System.StringSplitOptions.None);
                Assert.Equal(4, rows.Length);
                for (int row = 0; row < 4; row++)
                {
                    string[] values = rows[row].Split('\t');
                    Assert.Equal(4, values.Length);
                    for (int col = 0; col < 4; col++)
                        Assert.Equal(m[4 * row + col], double.Parse(values[col], CultureInfo.InvariantCulture));
                }
                // The width follows the longest value ("0.30000000000000004").
                using (KeyedMatrixViewForm identity = Open(Matrix4.Identity))
                {
                    Assert.Equal("1\t0\t0\t0", identity.Controls[0].Text.Substring(0, 7));
                    Assert.True(identity.ClientSize.Width < form.ClientSize.Width);
                }

                Assert.False(form.Press(Keys.A));
                Assert.False(form.IsDisposed);
                Assert.True(form.Press(Keys.Escape));
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void TheLastRowShowsUnwrappedInsideTheBox()
        {
            Matrix4 m = Matrix4.Translation(new Vec3(1.5, -2, 3));
            using (KeyedMatrixViewForm form = Open(m))
            {
                TextBox box = (TextBox)form.Controls[0];
                ScreensTests.Shot(form, "matrixview-rows").Dispose();
                // The last row starts on the fourth line, and its last value ends inside the box.
                int lineHeight = box.GetPositionFromCharIndex(box.Text.IndexOf('\n') + 1).Y - box.GetPositionFromCharIndex(0).Y;
                Point first = box.GetPositionFromCharIndex(box.Text.LastIndexOf('\n') + 1);
                Point last = box.GetPositionFromCharIndex(box.Text.Length - 1);
                Assert.Equal(3 * lineHeight, first.Y - box.GetPositionFromCharIndex(0).Y);
                Assert.Equal(first.Y, last.Y);
                Assert.True(last.X + TextRenderer.MeasureText("1", box.Font).Width <= box.ClientSize.Width);
                Assert.True(last.Y + lineHeight <= box.ClientSize.Height);
            }
        }
    }
}
