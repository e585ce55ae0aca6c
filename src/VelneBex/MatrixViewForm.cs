using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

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
