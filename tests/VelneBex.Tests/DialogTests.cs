using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public class DialogTests
    {
        static T Find<T>(Control parent, System.Func<T, bool> match = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t && (match == null || match(t)))
                    return t;
                T inner = Find(c, match);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        /// <summary>Shows the dialog modally and lets act drive it once it is on screen.</summary>
        static DialogResult Show(Form form, System.Action act)
        {
            form.Shown += (s, e) => act();
            return form.ShowDialog();
        }

        [Fact]
        public void InputFormGivesTheEnteredTextOrCancel()
        {
            using (var form = new InputForm("Name", "old"))
            {
                Assert.Equal(DialogResult.OK, Show(form, () => { Find<TextBox>(form).Text = "new name"; ((Button)form.AcceptButton).PerformClick(); }));
                Assert.Equal("new name", form.GetTextInput());
            }
            using (var form = new InputForm("Name", "old"))
            {
                Assert.Equal(DialogResult.Cancel, Show(form, () => ((Button)form.CancelButton).PerformClick()));
                Assert.Equal("Name", form.Text);
            }
        }

        [Fact]
        public void ArrayValueInputFormChoosesTheInsertIndex()
        {
            var list = new ListView();
            list.Items.AddRange(new[] { new ListViewItem("1"), new ListViewItem("2"), new ListViewItem("3") });
            using (var form = new ArrayValueInputForm(list))
            {
                Assert.Equal(DialogResult.OK, Show(form, () => { Find<TextBox>(form).Text = "7.5"; ((Button)form.AcceptButton).PerformClick(); }));
                Assert.Equal("7.5", form.GetNewValueAsString());
                Assert.Equal(3, form.GetNewIndex());
                Find<RadioButton>(form, r => r.Text == "Front").Checked = true;
                Assert.Equal(0, form.GetNewIndex());
                Assert.Null(Find<RadioButton>(form, r => r.Text.Contains("focused")));
            }
            using (var form = new ArrayValueInputForm(list))
                Assert.Equal(DialogResult.Cancel, Show(form, () => ((Button)form.CancelButton).PerformClick()));
        }

        [Fact]
        public void ArrayValueInputFormInsertsAroundTheFocusedItem()
        {
            using (var host = new Form())
            {
                var list = new ListView { Dock = DockStyle.Fill };
                list.Items.AddRange(new[] { new ListViewItem("1"), new ListViewItem("2"), new ListViewItem("3") });
                host.Controls.Add(list);
                host.Show();
                list.Focus();
                list.FocusedItem = list.Items[1];
                using (var form = new ArrayValueInputForm(list))
                {
                    Find<RadioButton>(form, r => r.Text == "Before focused element").Checked = true;
                    Assert.Equal(1, form.GetNewIndex());
                    Find<RadioButton>(form, r => r.Text == "After focused element").Checked = true;
                    Assert.Equal(2, form.GetNewIndex());
                }
            }
        }

        [Fact]
        public void CheckingOneControlUnchecksItsSiblings()
        {
            using (var panel = new Panel())
            {
                var a = new CheckableUserPaintControl();
                var b = new CheckableUserPaintControl();
                var other = new Panel();
                var c = new CheckableUserPaintControl();
                other.Controls.Add(c);
                panel.Controls.AddRange(new Control[] { a, b, other });
                int changes = 0;
                b.OnCheckedChanged += (s, e) => changes++;
                a.Checked = true;
                c.Checked = true;
                b.Checked = true;
                Assert.False(a.Checked);
                Assert.True(b.Checked);
                Assert.True(c.Checked); // another parent, another group
                b.Checked = true;       // no change, no event
                Assert.Equal(1, changes);
            }
        }
    }
}
