using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace VelneBex
{
    partial class MatrixViewForm : Form
    {
        TextBox tbMatrix;
        int width;
        /// <summary>
        /// Win32 message that sets tab stops in an edit control.
        /// </summary>
        uint EM_SETTABSTOPS = 0x00CB;


        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern unsafe int SendMessage(
            IntPtr handle, uint message, int wParam, int* lParam);

        /// <summary>
        /// Fills tbMatrix with the 16 elements, one matrix row a line (element [4 * row + column]),
        /// tab-separated, each with the invariant digits that read back to the same double. The
        /// tab stop is set to the longest value plus two characters, and width to the widest row
        /// as the text box lays it out plus two characters and the text box's border.
        /// </summary>
        private unsafe void MakeMatrixString(Matrix4 mat)
        {
            string[] values = new string[16];
            int longest = 0;
            for (int i = 0; i < 16; i++)
            {
                values[i] = mat[i].ToString("R", CultureInfo.InvariantCulture);
                longest = Math.Max(longest, values[i].Length);
            }
            StringBuilder text = new StringBuilder();
            int[] lastValueStart = new int[4];
            for (int row = 0; row < 4; row++)
            {
                if (row > 0)
                    text.Append("\r\n");
                text.Append(string.Join("\t", values, 4 * row, 4));
                lastValueStart[row] = text.Length - values[4 * row + 3].Length;
            }
            tbMatrix.Text = text.ToString();

            // Tab stops count in dialog units, four to the font's average character width, which
            // Windows takes from the width of the 52 letters.
            int columnChars = longest + 2;
            int tabStop = columnChars * 4;
            SendMessage(tbMatrix.Handle, EM_SETTABSTOPS, 1, &tabStop);
            Size letters = TextRenderer.MeasureText("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz",
                tbMatrix.Font, Size.Empty, TextFormatFlags.NoPadding);
            double averageCharWidth = letters.Width / 52.0;
            // Mono's text box takes no tab stops and sets its tabs its own way: the rows' right
            // ends are taken from the text box itself.
            int right = 0;
            for (int row = 0; row < 4; row++)
                right = Math.Max(right, tbMatrix.GetPositionFromCharIndex(lastValueStart[row]).X
                    + TextRenderer.MeasureText(values[4 * row + 3], tbMatrix.Font, Size.Empty, TextFormatFlags.NoPadding).Width);
            width = right + (int)Math.Ceiling(2 * averageCharWidth) + tbMatrix.Width - tbMatrix.ClientSize.Width;
        }

        /// <summary>
        /// The height is known only once the form is shown, after the text box has its content and
        /// handle; the width comes from the field set while the matrix string is built.
        /// </summary>
        private void OnShown(Object sender, EventArgs e)
        {
            Size size;
            int h;
            h = tbMatrix.PreferredSize.Height;
            size = new Size(width, h);
            ClientSize = size;

            GC.KeepAlive(this);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Only a plain Escape closes the form; with a modifier held the key goes on to normal
            // processing.
            if (Control.ModifierKeys == Keys.None)
            {
                if (keyData == Keys.Escape)
                {
                    Close();
                    return true;
                }
            }

            return base.ProcessDialogKey(keyData);
        }

        public MatrixViewForm(Matrix4 mat)
        {
            try
            {
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;

                this.Text = "[Close with ESC]";


                TextBox tb = new TextBox();
                tbMatrix = tb;
                tb.Multiline = true;
                tb.WordWrap = false;
                tb.ReadOnly = true;
                tb.AutoSize = false;
                tb.Dock = DockStyle.Fill;
                Controls.Add(tb);


                MakeMatrixString(mat);

                // The final sizing is deferred to OnShown.
                Shown += OnShown;

                StartPosition = FormStartPosition.CenterScreen;
            }
            catch
            {
                this.Dispose(true);
                throw;
            }
        }
    }
}
