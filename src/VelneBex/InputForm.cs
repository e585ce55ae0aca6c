/*
 * Small dialog with one prefilled text box in the first row and OK/Cancel buttons in the second.
 * After ShowDialog the caller reads the edited text with GetTextInput.
 */
using System;
using System.Windows.Forms;

namespace VelneBex
{
    class InputForm : Form
    {
        private TextBox tbInput;
        public InputForm(String windowTitle,string initialText)
        {
            tbInput = new TextBox();

            try
            {
                TableLayoutPanel table = new TableLayoutPanel();

                FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;

                table.ColumnCount = 2;
                table.RowCount = 2;
                table.Dock = System.Windows.Forms.DockStyle.Fill;
                table.AutoSize = true;

                Controls.Add(table);

                tbInput.Text = initialText;
                tbInput.Dock = System.Windows.Forms.DockStyle.Fill;

                table.Controls.Add(tbInput, 0, 0);
                table.SetColumnSpan(tbInput, 2);


                Button b2 = new Button();
                b2.DialogResult = System.Windows.Forms.DialogResult.OK;
                b2.AutoSize = true;
                b2.Text = "OK";
                table.Controls.Add(b2, 0, 1);

                Button b1 = new Button();
                b1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                b1.AutoSize = true;
                b1.Text = "Cancel";
                table.Controls.Add(b1, 1, 1);


                // Taken from the preferred size only after all controls have been added, so the
                // window fits the table.
                Size = this.PreferredSize;

                Text = windowTitle;

                // Enter triggers OK and Escape triggers Cancel, closing the dialog with the
                // button's DialogResult.
                AcceptButton = b2;
                CancelButton = b1;

                StartPosition = FormStartPosition.CenterScreen;
            }
            catch
            {
                // A half-built form is disposed before the exception is rethrown.
                this.Dispose(true);
                throw;
            }
        }

        public String GetTextInput()
        {
            string returnValue = tbInput.Text;
            GC.KeepAlive(this);
            return returnValue;
        }
    }
}
