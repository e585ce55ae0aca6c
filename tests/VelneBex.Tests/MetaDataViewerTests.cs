using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    /// <summary>
    /// MetaDataViewer on an object with no viewer.
    /// </summary>
    public class MetaDataViewerTests
    {
        static T First<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t)
                    return t;
                T inner = First<T>(c);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        static T Get<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>Once a visible form of type T whose title starts with title is open, act drives it.</summary>
        static void WhenShown<T>(string title, Action<T> act) where T : Form
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Text.StartsWith(title));
                if (form != null)
                {
                    Application.Idle -= idle;
                    act(form);
                }
            };
            Application.Idle += idle;
        }

        static void Answer(string title, string text) => WhenShown<InputForm>(title, f =>
        {
            First<TextBox>(f).Text = text;
            ((Button)f.AcceptButton).PerformClick();
        });

        static unsafe (MetaDataViewer, ViewerObject) Open()
        {
            var vo = new ViewerObject(null, (MelsaRen.Object3D*)null, false);
            var viewer = new MetaDataViewer { Size = new Size(900, 300) };
            viewer.ViewerObject = vo;
            return (viewer, vo);
        }

        static void AddEntry(MetaDataViewer viewer, string name, string type)
        {
            Answer("Name of the new", name);
            Answer("Type of", type);
            Get<Button>(viewer, "btnNew").PerformClick();
        }

        [Fact]
        public void AddsChangesAndDeletesAnIntEntryWithoutAViewer()
        {
            var (viewer, vo) = Open();
            using (viewer)
            using (vo)
            {
                AddEntry(viewer, "count", "Int");
                Assert.Equal(0, vo.GetMeshData_Int("count"));
                var list = Get<ListBox>(viewer, "lbMetaNames");
                Assert.Equal("count (Int)", list.SelectedItem);
                Assert.True(Get<GroupBox>(viewer, "gbInt").Visible);
                Get<NumericUpDown>(viewer, "nudInt").Value = -42;
                Assert.Equal(-42, vo.GetMeshData_Int("count"));
                using (var form = new Form { ClientSize = viewer.Size })
                {
                    form.Controls.Add(viewer);
                    form.Show();
                    ScreensTests.Shot(form, "metadataviewer").Dispose();
                    form.Controls.Remove(viewer);
                }
                Get<Button>(viewer, "btnDelete").PerformClick();
                Assert.Null(vo.GetMeshData_Int("count"));
                Assert.Empty(list.Items);
                Assert.False(Get<GroupBox>(viewer, "gbInt").Visible);
            }
        }

        [Fact]
        public unsafe void EditsStringsDoublesArraysAndRenames()
        {
            var (viewer, vo) = Open();
            using (viewer)
            using (vo)
            {
                AddEntry(viewer, "b", "Double");
                AddEntry(viewer, "a", "String");
                var list = Get<ListBox>(viewer, "lbMetaNames");
                Assert.Equal(new object[] { "a (String)", "b (Double)" }, list.Items.Cast<object>().ToArray());
                Get<TextBox>(viewer, "tbString").Text = "hello";
                Assert.Equal("hello", vo.GetMeshData_String("a"));
                list.SelectedIndex = 1;
                Assert.False(Get<GroupBox>(viewer, "gbString").Visible);
                var tbDouble = Get<TextBox>(viewer, "tbDouble");
                tbDouble.Text = (2.5).ToString();
                // The value is taken when the box is left.
                typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(tbDouble, new object[] { EventArgs.Empty });
                Assert.Equal(2.5, vo.GetMeshData_Double("b"));

                // The renamed entry stays selected.
                Answer("New name of", "c");
                Get<Button>(viewer, "btnRename").PerformClick();
                Assert.Null(vo.GetMeshData_Double("b"));
                Assert.Equal(2.5, vo.GetMeshData_Double("c"));
                Assert.Equal("c (Double)", list.SelectedItem);

                AddEntry(viewer, "ids", "IntArray");
                foreach (string v in new[] { "7", "9" })
                {
                    WhenShown<ArrayValueInputForm>("", f =>
                    {
                        First<TextBox>(f).Text = v;
                        ((Button)f.AcceptButton).PerformClick();
                    });
                    Get<Button>(viewer, "btnIntArrayNew").PerformClick();
                }
                Assert.Equal(new[] { 7, 9 }, (int[])vo.GetMesh()->GetMetaData("ids").Value);
                var lv = Get<ListView>(viewer, "lvIntArray");
                lv.Items[0].Selected = true;
                Get<Button>(viewer, "btnIntArrayDelete").PerformClick();
                Assert.Equal(new[] { 9 }, (int[])vo.GetMesh()->GetMetaData("ids").Value);
                Assert.Equal("9", lv.Items[0].Text);
            }
        }

        [Fact]
        public void AMatrixEntryShowsItsValuesWithoutTheViewerPanels()
        {
            var (viewer, vo) = Open();
            using (viewer)
            using (vo)
            {
                AddEntry(viewer, "m", "Matrix4");
                Assert.True(Get<GroupBox>(viewer, "gbMatrix4").Visible);
                Assert.False(Get<ComboBox>(viewer, "cbMatrix4Visualization").Visible);
                string shown = null;
                WhenShown<MatrixViewForm>("", f => { shown = f.Controls[0].Text; f.Close(); });
                Get<Button>(viewer, "btnMatrix4Output").PerformClick();
                Assert.StartsWith("1\t0\t0\t0", shown);
            }
        }

        [Fact]
        public unsafe void CompressesAFeatureLabelIntoAnIntArrayAndBack()
        {
            var (viewer, vo) = Open();
            using (viewer)
            using (vo)
            {
                MelsaRen.IMesh* mesh = vo.GetMesh();
                Module1.Mesh_InitCuboid(mesh, 1, 1, 1, 1, 1, 1);
                var combo = Get<ComboBox>(viewer, "cbCompressionFeatureLabel");
                int fl = (int)(FeatureLabel)Enum.Parse(typeof(FeatureLabel), (string)combo.SelectedItem);
                mesh->GetVertex(1)->SetFeatureLabel(fl);
                mesh->GetVertex(3)->SetFeatureLabel(fl | (int)FeatureLabel.GINGIVA);
                mesh->GetVertex(4)->SetFeatureLabel((int)FeatureLabel.GINGIVA);
                AddEntry(viewer, "labels", "IntArray");
                Assert.True(Get<GroupBox>(viewer, "gbCompression").Visible);
                Get<Button>(viewer, "btnCompressFeatureLabel").PerformClick();
                Assert.Equal(new[] { 1, 3 }, (int[])mesh->GetMetaData("labels").Value);

                // Decompressing adds the label's bit back; the other labels stay.
                mesh->GetVertex(1)->SetFeatureLabel(0);
                mesh->GetVertex(3)->SetFeatureLabel((int)FeatureLabel.GINGIVA);
                Get<Button>(viewer, "btnDecompressFeatureLabel").PerformClick();
                Assert.Equal(fl, mesh->GetVertex(1)->GetFeatureLabel());
                Assert.Equal(fl | (int)FeatureLabel.GINGIVA, mesh->GetVertex(3)->GetFeatureLabel());
                Assert.Equal((int)FeatureLabel.GINGIVA, mesh->GetVertex(4)->GetFeatureLabel());
            }
        }

        [Fact]
        public unsafe void ProjectCurrentWithNoPointSelectedLeavesThePoints()
        {
            var vo = new ViewerObject(null, (MelsaRen.Object3D*)null, false);
            MelsaRen.IMesh* mesh = vo.GetMesh();
            Module1.Mesh_InitCuboid(mesh, 1, 1, 1, 1, 1, 1);
            Vec3[] points = { new Vec3(0, 0, 3), new Vec3(2, 0.1, 0.2) };
            mesh->SetMetaData("pts", MelsaRen.MetaData.MetaDataType.PointArray, points);
            using (var viewer = new MetaDataViewer { ViewerObject = vo })
            using (vo)
            {
                Get<ListBox>(viewer, "lbMetaNames").SelectedIndex = 0;
                Get<Button>(viewer, "btnProjectCur").PerformClick();
                Assert.Equal(points, (Vec3[])mesh->GetMetaData("pts").Value);
            }
        }
    }
}
