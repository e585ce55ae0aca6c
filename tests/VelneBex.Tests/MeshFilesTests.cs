using System;
using System.IO;
using System.Linq;
using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    using MeshFileFormat = MelsaRen.mesh.io.MeshFileFormat;

    public unsafe class MeshFilesTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "meshfiles-" + Guid.NewGuid().ToString("N"));
        readonly IMesh* m;

        public MeshFilesTests()
        {
            Directory.CreateDirectory(dir);
            m = Module1.CreateMesh();
            Module1.Mesh_InitCuboid(m, 2, 2, 2, 1, 1, 1);
        }

        public void Dispose()
        {
            IMesh.Delete(m);
            Directory.Delete(dir, true);
        }

        string Save(MeshFileFormat fmt, string name, float* matrix, int expected = 0)
        {
            string file = Path.Combine(dir, name);
            Assert.Equal(expected, Module1.Mesh_SaveToFile(m, fmt, file, matrix));
            return file;
        }

        [Fact]
        public void BinaryStlReadsBackAsTheFormatSays()
        {
            byte[] bytes = File.ReadAllBytes(Save(MeshFileFormat.STL_BINARY, "cube.stl", null));
            Assert.Equal(84 + 12 * 50, bytes.Length);
            Assert.Equal(12u, BitConverter.ToUInt32(bytes, 80));
            CTriangle* tri = m->GetTriangle(5);
            int rec = 84 + 5 * 50;
            for (int k = 0; k < 3; k++)
            {
                Vec3 p = tri->GetVertex(k)->GetPosition();
                Assert.Equal((float)p.x, BitConverter.ToSingle(bytes, rec + 12 + 12 * k));
                Assert.Equal((float)p.z, BitConverter.ToSingle(bytes, rec + 20 + 12 * k));
            }
            Vec3 n = new Vec3(BitConverter.ToSingle(bytes, rec), BitConverter.ToSingle(bytes, rec + 4), BitConverter.ToSingle(bytes, rec + 8));
            Assert.Equal(1.0, n.GetLength(), 5);
            Assert.True(n.Dot(tri->GetVertex(0)->GetPosition()) > 0); // outward
            Assert.Equal(0, BitConverter.ToUInt16(bytes, rec + 48));
        }

        [Fact]
        public void AsciiStlAndDeducedFormats()
        {
            string[] lines = File.ReadAllLines(Save(MeshFileFormat.STL_ASCII, "cube.txt", null));
            Assert.Equal("solid mesh", lines[0]);
            Assert.Equal("endsolid mesh", lines.Last());
            Assert.Equal(12, lines.Count(l => l.TrimStart().StartsWith("facet normal ")));
            Assert.Equal(36, lines.Count(l => l.TrimStart().StartsWith("vertex ")));

            Assert.StartsWith("OFF\n8 12 0\n", File.ReadAllText(Save(MeshFileFormat.DeduceFromFile, "cube.OFF", null)));
            Assert.Equal(84 + 600, new FileInfo(Save(MeshFileFormat.DeduceFromFile, "cube.stl", null)).Length);
            Assert.Equal((int)RetVal.FileFormatUnknown, Module1.Mesh_SaveToFile(m, MeshFileFormat.DeduceFromFile, Path.Combine(dir, "cube.abc"), null));
            Assert.Equal((int)RetVal.Unsupported, Module1.Mesh_SaveToFile(m, (MeshFileFormat)14, Path.Combine(dir, "cube.gdm"), null));
            Assert.Equal((int)RetVal.NullPointerError, Module1.Mesh_SaveToFile(null, MeshFileFormat.OBJ_ASCII, Path.Combine(dir, "x.obj"), null));
            Assert.Equal((int)RetVal.FileOpenFailed, Module1.Mesh_SaveToFile(m, MeshFileFormat.OBJ_ASCII, Path.Combine(dir, "no", "x.obj"), null));
            Assert.False(File.Exists(Path.Combine(dir, "cube.abc")));
        }

        [Fact]
        public void ObjOfMovedMeshCarriesMovedCoordinates()
        {
            float* shift = stackalloc float[16];
            for (int i = 0; i < 16; i++) shift[i] = i % 5 == 0 ? 1f : 0f;
            shift[12] = 10f; shift[14] = -3f;
            string[] lines = File.ReadAllLines(Save(MeshFileFormat.OBJ_ASCII, "moved.obj", shift));
            string[] v = lines.Where(l => l.StartsWith("v ")).ToArray();
            Assert.Equal(8, v.Length);
            Vec3 p0 = m->GetVertex(0)->GetPosition();
            Assert.Equal("v " + (p0.x + 10) + " " + p0.y + " " + (p0.z - 3), v[0]);
            Assert.All(v, l => Assert.InRange(double.Parse(l.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture), 9, 11));
            string f = lines.First(l => l.StartsWith("f "));
            CTriangle* t0 = m->GetTriangle(0);
            Assert.Equal("f " + (t0->GetVertex(0)->GetIndex() + 1) + " " + (t0->GetVertex(1)->GetIndex() + 1) + " " + (t0->GetVertex(2)->GetIndex() + 1), f);
        }

        [Fact]
        public void PointFormatsBinaryOffPlyAndWrl()
        {
            string[] xyzn = File.ReadAllLines(Save(MeshFileFormat.XYZ_WITH_NORMALS_ASCII, "n.xyz", null));
            Assert.Equal(8, xyzn.Length);
            double[] row = xyzn[0].Split(' ').Select(s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal(6, row.Length);
            Assert.Equal(1.0, new Vec3(row[3], row[4], row[5]).GetLength(), 5);
            Assert.True(new Vec3(row[0], row[1], row[2]).Dot(new Vec3(row[3], row[4], row[5])) > 0);
            Assert.Equal(8, File.ReadAllLines(Save(MeshFileFormat.ASC_ASCII, "p.asc", null)).Length);

            byte[] off = File.ReadAllBytes(Save(MeshFileFormat.OFF_BINARY, "b.off", null));
            Assert.Equal("OFF BINARY\n", System.Text.Encoding.ASCII.GetString(off, 0, 11));
            Assert.Equal(new byte[] { 0, 0, 0, 8, 0, 0, 0, 12, 0, 0, 0, 0 }, off.Skip(11).Take(12).ToArray());
            Assert.Equal(11 + 12 + 8 * 12 + 12 * 20, off.Length);

            byte[] ply = File.ReadAllBytes(Save(MeshFileFormat.PLY_BINARY, "b.ply", null));
            string header = System.Text.Encoding.ASCII.GetString(ply);
            int body = header.IndexOf("end_header\n") + 11;
            Assert.Contains("format binary_little_endian 1.0\nelement vertex 8\n", header);
            Assert.Equal(body + 8 * 12 + 12 * 13, ply.Length);

            m->GetVertex(0)->SetColor(0xFFFF0000u);
            string wrl = File.ReadAllText(Save(MeshFileFormat.WRL_ASCII, "c.wrl", null));
            Assert.StartsWith("#VRML V2.0 utf8\n", wrl);
            Assert.Contains("color [\n        1 0 0,\n        1 1 1,", wrl);
        }

        [Fact]
        public void DebugFileGoesBelowTheDebugFolder()
        {
            string rel = Path.Combine("t" + Guid.NewGuid().ToString("N"), "cube.obj");
            string file = Path.Combine(Module1.DebugFileDirectory, rel);
            try
            {
                Assert.Equal(0, Module1.Mesh_SaveToDebugFile(m, rel, null));
                Assert.Equal(8, File.ReadAllLines(file).Count(l => l.StartsWith("v ")));
            }
            finally { Directory.Delete(Path.GetDirectoryName(file), true); }
            Assert.Equal((int)RetVal.FileFormatUnknown, Module1.Mesh_SaveToDebugFile(m, "x.unknown", null));
        }

        [Fact]
        public void CryptoOnlyMeshIsNotSaved()
        {
            NativeModule.EnforceSaveMeshToFileAllowCryptoOnly(m);
            Save(MeshFileFormat.STL_BINARY, "secret.stl", null, (int)RetVal.Unsupported);
            Assert.False(File.Exists(Path.Combine(dir, "secret.stl")));
        }
    }
}
