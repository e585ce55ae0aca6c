using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    /// <summary>
    /// The jobs of MeshFactoryDotNet and ViewerObject as a host calls them, on objects without a
    /// viewer (no Viewer passes the host check here).
    /// </summary>
    public unsafe class ObjectJobsTests
    {
        [Fact]
        public void MovedObjectIsSavedWithItsMatrixAndRefusedWhenForgedOnly()
        {
            ViewerObject cube = MeshFactoryDotNet.CreateCuboid(null, 2, 2, 2, 1, 1, 1);
            cube.Transform(Matrix4.Translation(new Vec3(100, 0, 0)));
            string file = Path.Combine(Path.GetTempPath(), "velnebex-moved.obj");
            Assert.Equal(RetVal.Success, cube.SaveToFile(MeshFileFormat.DeduceFromFile, file, cube.MatrixToWorld));
            double[] xs = File.ReadAllLines(file).Where(l => l.StartsWith("v ")).Select(l => double.Parse(l.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal(8, xs.Length);
            Assert.True(xs.All(x => x >= 98.9 && x <= 101.1));
            cube.OutputAsForgedMeshOnlyEnforceNow();
            Assert.Equal(RetVal.Unsupported, cube.SaveToFile(MeshFileFormat.DeduceFromFile, file));
        }

        [Fact]
        public void ExtractedPartHoldsOnlyTheChosenLabel()
        {
            ViewerObject plate = MeshFactoryDotNet.CreatePlanePatch(null, 3, 3, true, null);
            MelsaRen.IMesh* mesh = plate.GetMesh();
            for (int i = 0; i < mesh->GetVertexCount(); i++)
                if (mesh->GetVertex(i)->GetPosition().x > 0.1)
                    mesh->GetVertex(i)->SetFeatureLabel((int)FeatureLabel.GINGIVA);
            ViewerObject part = plate.ExtractMeshPart(FeatureLabel.NONE, FeatureLabel.GINGIVA);
            Assert.True(part.TriangleCount > 0 && part.TriangleCount < plate.TriangleCount);
            MelsaRen.IMesh* pm = part.GetMesh();
            for (int i = 0; i < pm->GetVertexCount(); i++)
                Assert.Equal((int)FeatureLabel.GINGIVA, pm->GetVertex(i)->GetFeatureLabel());
        }

        [Fact]
        public void TextureFromBitmapGivesThePixelsBack()
        {
            ViewerObject cube = MeshFactoryDotNet.CreateCuboid(null, 1, 1, 1, 1, 1, 1);
            using (var bmp = new Bitmap(4, 3))
            {
                bmp.SetPixel(1, 2, Color.Red);
                ITexture tex = ITexture.CreateFromBitmap(null, bmp, false, false);
                int dimension = 0;
                cube.OnTextureChannelConfigurationChanged += (o, id, dim, valid, on) => dimension = dim;
                Assert.Equal(RetVal.Success, cube.SetTexture(1, true, tex));
                tex.Dispose();
                Assert.Equal(2, dimension);
                Assert.True(cube.IsTextureEnabled(1));
                Bitmap back = ITexture.SaveToBitmap(cube.GetTexture(1), false);
                Assert.Equal(Color.Red.ToArgb(), back.GetPixel(1, 2).ToArgb());
                // Without an alpha channel the untouched (transparent) pixel comes back opaque.
                Assert.Equal(Color.Black.ToArgb(), back.GetPixel(0, 0).ToArgb());

                // A cube map from files: a missing face stays empty, the faces are stacked.
                string face = Path.Combine(Path.GetTempPath(), "velnebex-face.png");
                bmp.Save(face, System.Drawing.Imaging.ImageFormat.Png);
                Assert.NotNull(cube.SetCubeMapTexture(2, true, new[] { "missing.png", face, null, null, null, null }));
                Assert.Equal(3, dimension);
                Bitmap faces = ITexture.SaveToBitmap(cube.GetTexture(2), false);
                Assert.Equal(new Size(4, 18), faces.Size);
                Assert.Equal(Color.Red.ToArgb(), faces.GetPixel(1, 3 + 2).ToArgb());
                Assert.Equal(0, faces.GetPixel(1, 2).A);
                Assert.Null(cube.SetCubeMapTexture(2, true, new[] { "missing.png" }));
            }
        }

        [Fact]
        public void MarkersBuildTheirMeshes()
        {
            var arrow = new ArrowObject(null, new LineSegment(Vec3.Zero, new Vec3(0, 0, 10)));
            Assert.Equal(10.0, arrow.BoundingBox.Extends.z, 3);
            arrow.End = new Vec3(0, 0, 4);
            Assert.Equal(4.0, arrow.BoundingBox.Extends.z, 3);
            var cylinder = new CylinderObject(null, Vec3.Zero, 1, new Vec3(0, 0, 1), 3, false);
            Assert.Equal(3.0, cylinder.BoundingBox.Extends.z, 3);
            var text = new TextObject(null, "abc", 2);
            double width = text.BoundingBox.Extends.x;
            text.Text = "abcdef";
            Assert.True(text.BoundingBox.Extends.x > width);
        }

        [Fact]
        public void RaysAndNearestPointsRespectTheObjectMatrix()
        {
            ViewerObject sphere = MeshFactoryDotNet.CreateSphere(null, 1, 3);
            sphere.Transform(Matrix4.Translation(new Vec3(0, 0, -10)));
            ObjectPartInfo hit = sphere.findRayIntersection(new Ray(new Vec3(0, 0, 5), new Vec3(0, 0, -1)), 0, 100, FeatureLabel.NONE, FeatureLabel.NONE, 0);
            Assert.Equal(-9.0, hit.LocationGlobal.z, 2);
            Assert.Equal(2, sphere.findRayIntersections(new Ray(new Vec3(0, 0, 5), new Vec3(0, 0, -1)), 0, 100, FeatureLabel.NONE, FeatureLabel.NONE).Count);
            Assert.Null(sphere.findRayIntersection(new Ray(new Vec3(2, 0, 5), new Vec3(0, 0, -1)), 0, 100, FeatureLabel.NONE, FeatureLabel.NONE, 0));

            ViewerObject cube = MeshFactoryDotNet.CreateCuboid(null, 2, 2, 2, 1, 1, 1);
            cube.InitMeshAccelerators(true, true);
            Assert.True(cube.HasMeshAcceleratorForPointSearch());
            ObjectPartInfo near = cube.findNearestPoint(new Vec3(0.5, 0.25, 4), 100, FeatureLabel.NONE, FeatureLabel.NONE, Vec3.Zero, null);
            Assert.True((near.LocationGlobal - new Vec3(0.5, 0.25, 1)).Length < 1e-5);
        }

        [Fact]
        public void DistancesFromAPlaneToADisplacedCopy()
        {
            ViewerObject plane = MeshFactoryDotNet.CreatePlanePatch(null, 4, 4, true, null);
            ViewerObject copy = MeshFactoryDotNet.CreatePlanePatch(null, 4, 4, true, null);
            copy.Transform(Matrix4.Translation(new Vec3(0, 0, 0.3)));
            double distance = 0, signed = 0, max = 0, min = 0;
            ViewerObject.VisualizeAverageDistancesWithFalseColorsInVertizes(ref distance, ref signed, ref max, ref min, copy, plane, null, null, true, false, 0, 0, 0, false);
            Assert.Equal(0.3, distance, 4);
            Assert.Equal(0.3, max, 4);
            Assert.Equal(0.3, min, 4);
            double largest = ViewerObject.VisualizeDistancesWithFalseColorsInTexture(new List<ViewerObject> { copy }, new List<ViewerObject> { plane }, 0, 100, 0, 0, false, 0, 0, double.NaN, double.NaN, false, false);
            Assert.Equal(0.3, largest, 4);
        }

        [Fact]
        public void WeldJoinsDuplicatedEdgeVertices()
        {
            var obj = new ViewerObject(null, (MelsaRen.Object3D*)null, false);
            MelsaRen.IMesh* m = obj.GetMesh();
            var a = m->AddVertex(new Vec3(0, 0, 0)); var b = m->AddVertex(new Vec3(1, 0, 0)); var c = m->AddVertex(new Vec3(0, 1, 0));
            var b2 = m->AddVertex(new Vec3(1, 0, 0)); var c2 = m->AddVertex(new Vec3(0, 1, 0)); var d = m->AddVertex(new Vec3(1, 1, 0));
            m->AddTriangle(a, b, c);
            m->AddTriangle(b2, d, c2);
            Assert.Equal(2, MeshFactoryDotNet.Weld(obj, 0.001f, 0, 0, 0, 0, true));
            Assert.Equal(4, obj.VertexCount);
            Assert.Equal(2, obj.TriangleCount);
        }

        [Fact]
        public void ViewAlignedBoxHasTheMeshSize()
        {
            OBox3 box = MeshFactoryDotNet.CreateCuboid(null, 2, 3, 4, 1, 1, 1).BoundingBoxO_XY;
            Assert.True(box.AxisLengths.isAlmostEqual(new Vec3(1, 1.5, 2)));
            Assert.Equal(System.Math.Sqrt(29), box.DiagonalLength, 6);
        }

        [Fact]
        public void DiffuseColourChangeRaisesOnColorChangedOnce()
        {
            var obj = new ViewerObject(null, (MelsaRen.Object3D*)null, false);
            int raised = 0;
            obj.OnColorChanged += o => raised++;
            obj.ColorDiffuse = Color.Red;
            obj.ColorDiffuse = Color.FromArgb(255, 0, 0);
            obj.ColorSpecular = Color.Blue;
            Assert.Equal(1, raised);
            obj.RenderMaterial = RenderMaterial.GetDefaultRenderMaterial(Color.Green);
            Assert.Equal(2, raised);
        }

        [Fact]
        public void MergingKeepsTheObjectsOwnMetaData()
        {
            ViewerObject a = MeshFactoryDotNet.CreateCuboid(null, 1, 1, 1, 1, 1, 1);
            ViewerObject b = MeshFactoryDotNet.CreateCuboid(null, 1, 1, 1, 1, 1, 1);
            a.SetMeshData_Int("Own", 1);
            b.SetMeshData_Int("Other", 2);
            a.SetMeshByMerging(new List<ViewerObject> { a, b }, null, true, false);
            Assert.Equal(16, a.VertexCount);
            Assert.Equal(1, a.GetMeshData_Int("Own"));
            Assert.Null(a.GetMeshData_Int("Other"));

            ViewerObject c = MeshFactoryDotNet.CreateCuboid(null, 1, 1, 1, 1, 1, 1);
            c.SetMeshData_Int("Own", 3);
            c.SetMeshByMerging(new List<ViewerObject> { b }, null, true, true);
            Assert.Equal(3, c.GetMeshData_Int("Own"));
            Assert.Equal(2, c.GetMeshData_Int("Other"));
        }

        [Fact]
        public void PngTextureKeepsSemiTransparentColours()
        {
            string file = Path.Combine(Path.GetTempPath(), "velnebex-alpha.png");
            Color colour = Color.FromArgb(208, 90, 90, 21);
            using (var bmp = new Bitmap(2, 2, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                bmp.SetPixel(1, 0, colour);
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            ITexture tex = ITexture.LoadFromFile(null, file, true);
            Assert.Equal(colour.ToArgb(), ITexture.SaveToBitmap(tex, true).GetPixel(1, 0).ToArgb());
        }

        [Fact]
        public void ExtendedOffCarriesVertexDataAndMetaData()
        {
            var obj = new ViewerObject(null, (MelsaRen.Object3D*)null, false);
            MelsaRen.IMesh* m = obj.GetMesh();
            m->AddTriangle(m->AddVertex(new Vec3(0, 0, 0)), m->AddVertex(new Vec3(1, 0, 0)), m->AddVertex(new Vec3(0, 2, 0)));
            m->GetVertex(1)->SetFeatureLabel((int)FeatureLabel.GINGIVA);
            obj.SetMeshData_Int("Count", 5);
            m->SetMetaData("Note", MelsaRen.MetaData.MetaDataType.String, "abc");
            string file = Path.Combine(Path.GetTempPath(), "velnebex-mesh.eoff");
            Assert.Equal(RetVal.Success, obj.SaveToFile(MeshFileFormat.OFF_BINARY_EXTENDED, file));
            Assert.Equal(11 + 12 + 36 + 20 + 3 * 12, new FileInfo(file).Length);
            Assert.Equal(RetVal.Success, obj.SaveToFile(MeshFileFormat.OFF_BINARY_EXTENDED_WITH_META_DATA, file));
            using (var r = new BinaryReader(File.OpenRead(file)))
            {
                // The binary OFF: big-endian counts, coordinates and faces.
                System.Func<int> bigEndian = () => { byte[] x = r.ReadBytes(4); System.Array.Reverse(x); return System.BitConverter.ToInt32(x, 0); };
                Assert.Equal("OFF BINARY\n", new string(r.ReadChars(11)));
                Assert.Equal(new[] { 3, 1, 0 }, new[] { bigEndian(), bigEndian(), bigEndian() });
                float[] xyz = Enumerable.Range(0, 9).Select(_ => System.BitConverter.ToSingle(System.BitConverter.GetBytes(bigEndian()), 0)).ToArray();
                Assert.Equal(new[] { 0f, 0, 0, 1, 0, 0, 0, 2, 0 }, xyz);
                Assert.Equal(new[] { 3, 0, 1, 2, 0 }, Enumerable.Range(0, 5).Select(_ => bigEndian()).ToArray());
                // Per vertex: feature label, colour, weight; then the entries in name order.
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(i == 1 ? (int)FeatureLabel.GINGIVA : 0, r.ReadInt32());
                    Assert.Equal(0xFFFFFFFFu, r.ReadUInt32());
                    Assert.Equal(1f, r.ReadSingle());
                }
                Assert.Equal(2, r.ReadInt32());
                Assert.Equal("Count", r.ReadString());
                Assert.Equal((int)MelsaRen.MetaData.MetaDataType.Int, r.ReadInt32());
                Assert.Equal(5, r.ReadInt32());
                Assert.Equal("Note", r.ReadString());
                Assert.Equal((int)MelsaRen.MetaData.MetaDataType.String, r.ReadInt32());
                Assert.Equal("abc", r.ReadString());
                Assert.Equal(r.BaseStream.Length, r.BaseStream.Position);
            }
        }

        [Fact]
        public void TextMarkerAnchorStaysWhereItWasPut()
        {
            // As Viewer.AddTextMarker places it: "Hi", 1 high, at (3, 4, 5).
            var text = new TextObject(null, "Hi", 1);
            text.Location = new Vec3(3, 4, 5);
            text.Text = "Hello";
            text.HorizontalAlignment = 0.5;
            Assert.Equal(new[] { 3.0, 4.0, 5.0 }, new[] { text.Location.x, text.Location.y, text.Location.z });
            // "Hello" is 3 wide, centred across the anchor.
            Assert.Equal(1.5, text.BoundingBox.Min.x, 6);
            Assert.Equal(4.0, text.BoundingBox.Min.y, 6);
            var arrow = new ArrowObject(null, new LineSegment(new Vec3(1, 2, 3), new Vec3(1, 2, 9)));
            Vec3 label = new ArrowTextObject(null, arrow, "A", 1).Location;
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { label.x, label.y, label.z });
        }
    }
}
