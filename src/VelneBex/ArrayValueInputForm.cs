/*
 * Modal dialog that asks for one value and where to insert it into an existing ListView. The
 * constructor records the list's focused item index and lays out a two-column table: the value box
 * in row 0, a label in row 1, Front/Back choices in row 2, optional before/after-focused choices
 * in row 3, and OK/Cancel in the last row. After showing the dialog, the caller reads
 * GetNewValueAsString and GetNewIndex. The index comes from whichever radio button is checked,
 * combined with the recorded focus index or the list's current item count.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace VelneBex
{
    class ArrayValueInputForm : Form
    {
        TextBox tbNewValue;
        ListView lvAddTo;
        RadioButton rbInsertFront, rbInsertBack;
        RadioButton rbInsertBeforeFocused, rbInsertAfterFocused;

        TableLayoutPanel tlpMain;

        /// <summary>
        /// Index of the list's focused item when the dialog was built, or 0 when nothing had focus;
        /// later focus changes in the list are not seen.
        /// </summary>
        int focusedIndex;

        public ArrayValueInputForm(ListView listViewToAddTo)
        {
            tbNewValue = new TextBox();
            lvAddTo = listViewToAddTo;
            rbInsertFront = new RadioButton();
            rbInsertBack = new RadioButton();


            tlpMain = new TableLayoutPanel();

            try
            {
                TableLayoutPanel root;
                FlowLayoutPanel buttonTable;

                // Decides whether the before/after-focused choices and their extra table row exist
                // at all.
                bool focusIfPossible = (lvAddTo.FocusedItem != null);
                focusedIndex = (focusIfPossible) ? lvAddTo.FocusedItem.Index : 0;

                FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
                this.Text = "New value ...";

                tlpMain.ColumnCount = 2;
                // One extra row holds the two focused-element radio buttons, which pushes the
                // button row from 3 to 4.
                tlpMain.RowCount = (focusIfPossible) ? 5 : 4;
                tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
                tlpMain.AutoSize = true;
                root = tlpMain;
                Controls.Add(root);

                // label
                Label label = new Label();
                label.AutoSize = true;
                label.Text = "Insert new value at ...";
                // Controls are placed in explicit cells, so adding the label before the row-0 text
                // box does not change the layout.
                tlpMain.Controls.Add(label, 0, 1);
                tlpMain.SetColumnSpan(label, 2);

                // radioButton for insert in front
                rbInsertFront.AutoSize = true;
                rbInsertFront.Text = "Front";
                tlpMain.Controls.Add(rbInsertFront, 0, 2);

                // radioButton for insert at the end
                rbInsertBack.AutoSize = true;
                rbInsertBack.Text = "Back";
                // Back is preselected, so a user who changes nothing gets GetNewIndex equal to the
                // list's item count, which appends the value.
                rbInsertBack.Checked = true;
                tlpMain.Controls.Add(rbInsertBack, 1, 2);


                // Without a focused item these two fields are never created and stay null.
                if (focusIfPossible)
                {
                    rbInsertBeforeFocused = new RadioButton();
                    rbInsertBeforeFocused.AutoSize = true;
                    rbInsertBeforeFocused.Text="Before focused element";
                    tlpMain.Controls.Add(rbInsertBeforeFocused, 0, 3);

                    rbInsertAfterFocused = new RadioButton();
                    rbInsertAfterFocused.AutoSize = true;
                    rbInsertAfterFocused.Text="After focused element";
                    tlpMain.Controls.Add(rbInsertAfterFocused, 1, 3);
                }


                // value input
                tbNewValue = new TextBox();
                tbNewValue.Dock = System.Windows.Forms.DockStyle.Fill;
                tbNewValue.Text = "0";
                tlpMain.Controls.Add(tbNewValue, 0, 0);
                tlpMain.SetColumnSpan(tbNewValue, 2);


                // buttons
                FlowLayoutPanel buttonSubTable = new FlowLayoutPanel();
                buttonSubTable.FlowDirection = FlowDirection.LeftToRight;
                buttonSubTable.WrapContents = false;
                buttonSubTable.AutoSize = true;
                buttonTable = buttonSubTable;

                // The button strip goes in the last row, whose index depends on whether the
                // focused-element row exists.
                tlpMain.Controls.Add(buttonTable, 0, (focusIfPossible) ? 4 : 3);
                tlpMain.SetColumnSpan(buttonTable, 2);

                Button b2 = new Button();
                b2.DialogResult = System.Windows.Forms.DialogResult.OK;
                b2.Text = "OK";
                buttonTable.Controls.Add(b2);


                Button b1 = new Button();
                b1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                b1.AutoSize = true;
                b1.Text = "Cancel";
                // The OK button copies the Cancel button's current size so that the two are drawn
                // alike.
                b2.Size = b1.Size;
                buttonTable.Controls.Add(b1);


                // Enter triggers OK and Escape triggers Cancel; each button's DialogResult closes
                // the dialog with that result.
                AcceptButton = b2;
                CancelButton = b1;


                // Sizes the window so the whole auto-sized table fits its client area.
                base.ClientSize = tlpMain.PreferredSize;

                StartPosition = FormStartPosition.CenterScreen;
            }
            catch
            {
                // A half-built form is disposed before the exception is rethrown.
                this.Dispose(true);
                throw;
            }
        }

        public string GetNewValueAsString()
        {
            string returnValue = tbNewValue.Text;
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// Maps the checked radio button to an insert position. For example, with 5 items and item
        /// 2 focused: Front gives 0, Back gives 5, Before gives 2 and After gives 3. If no known
        /// button matches, the result is -1.
        /// </summary>
        public int GetNewIndex()
        {
            RadioButton selected = Module1.FindCheckedRadioButton(tlpMain);
            if (selected == rbInsertFront)
                return 0;
            else if (selected == rbInsertBack)
            {
                // The item count is read at call time, so this is the append position for the list
                // as it is now.
                int returnValue = lvAddTo.Items.Count;
                GC.KeepAlive(this);
                return returnValue;
            }
            else if (selected == rbInsertBeforeFocused)
                return focusedIndex;
            else if (selected == rbInsertAfterFocused)
                return focusedIndex + 1;
            else
                return -1;
        }

    }
}
