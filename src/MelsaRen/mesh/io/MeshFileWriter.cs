using System;
using System.Globalization;
using System.IO;
using System.Text;
using VelneBex;

namespace MelsaRen.mesh.io
{
    /// <summary>
    /// Writes an IMesh in the publicly specified mesh and point formats of MeshFileFormat and in
    /// the project's own extended binary OFF (WriteExtendedOffData), each vertex moved by a
    /// native transform (16 floats, row vectors p' = p * M; null for none).
    /// Numbers are written with the invariant culture. Normals (STL facets, XYZ with normals) are
    /// those of the moved geometry: the unit normal of a triangle by its winding, and at a vertex
    /// the normalized area-weighted sum of its triangles' normals (zero for a lone vertex).
    /// </summary>
    internal static unsafe class MeshFileWriter
    {
        /// <summary>
        /// The formats written here, and for each the extension DeduceFromFile maps to it.
        /// </summary>
        internal static bool IsWritable(MeshFileFormat format)
        {
            switch (format)
            {
                case MeshFileFormat.STL_BINARY:
                case MeshFileFormat.STL_ASCII:
                case MeshFileFormat.OFF_BINARY:
                case MeshFileFormat.OFF_ASCII:
                case MeshFileFormat.OFF_BINARY_EXTENDED:
                case MeshFileFormat.OFF_BINARY_EXTENDED_WITH_META_DATA:
                case MeshFileFormat.PointList:
                case MeshFileFormat.OBJ_ASCII:
                case MeshFileFormat.WRL_ASCII:
                case MeshFileFormat.XYZ_ASCII:
                case MeshFileFormat.PLY_BINARY:
                case MeshFileFormat.ASC_ASCII:
                case MeshFileFormat.CURVE_ASCII:
                case MeshFileFormat.XYZ_WITH_NORMALS_ASCII:
                case MeshFileFormat.PLY_ASCII:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The format a file name's extension stands for (case ignored): .stl binary STL, .obj,
        /// .off ASCII OFF, .wrl, .xyz, .asc, .ply binary PLY, .curve; DeduceFromFile for any
        /// other.
        /// </summary>
        internal static MeshFileFormat FormatFromExtension(string fileName)
        {
            switch (Path.GetExtension(fileName ?? "").ToLowerInvariant())
            {
                case ".stl": return MeshFileFormat.STL_BINARY;
                case ".obj": return MeshFileFormat.OBJ_ASCII;
                case ".off": return MeshFileFormat.OFF_ASCII;
                case ".wrl": return MeshFileFormat.WRL_ASCII;
                case ".xyz": return MeshFileFormat.XYZ_ASCII;
                case ".asc": return MeshFileFormat.ASC_ASCII;
                case ".ply": return MeshFileFormat.PLY_BINARY;
                case ".curve": return MeshFileFormat.CURVE_ASCII;
                default: return MeshFileFormat.DeduceFromFile;
            }
        }

        /// <summary>
        /// Writes mesh in format (one that IsWritable) to stream.
        /// </summary>
        internal static void Write(Stream stream, IMesh* mesh, MeshFileFormat format, float* matrix)
        {
            Vec3[] p = new Vec3[mesh->GetVertexCount()];
            for (int i = 0; i < p.Length; i++)
            {
                p[i] = Module1.TransformPoint(mesh->GetVertex(i)->GetPosition(), matrix);
            }
            int[] t = new int[3 * mesh->GetTriangleCount()];
            for (int f = 0; f < mesh->GetTriangleCount(); f++)
            {
                for (int k = 0; k < 3; k++)
                {
                    t[3 * f + k] = mesh->GetTriangle(f)->GetVertex(k)->GetIndex();
                }
            }
            switch (format)
            {
                case MeshFileFormat.STL_BINARY:
                    WriteStlBinary(stream, p, t);
                    return;
                case MeshFileFormat.OFF_BINARY:
                    WriteOffBinary(stream, p, t);
                    return;
                case MeshFileFormat.OFF_BINARY_EXTENDED:
                case MeshFileFormat.OFF_BINARY_EXTENDED_WITH_META_DATA:
                    WriteOffBinary(stream, p, t);
                    WriteExtendedOffData(stream, mesh, format == MeshFileFormat.OFF_BINARY_EXTENDED_WITH_META_DATA);
                    return;
                case MeshFileFormat.PLY_BINARY:
                    WritePlyBinary(stream, p, t);
                    return;
            }
            StreamWriter w = new StreamWriter(stream, new UTF8Encoding(false));
            w.NewLine = "\n";
            switch (format)
            {
                case MeshFileFormat.STL_ASCII:
                    WriteStlAscii(w, p, t);
                    break;
                case MeshFileFormat.OFF_ASCII:
                    w.WriteLine("OFF");
                    w.WriteLine(p.Length + " " + t.Length / 3 + " 0");
                    WritePoints(w, p, null);
                    WriteFaces(w, t, "3 ", " ", "");
                    break;
                case MeshFileFormat.OBJ_ASCII:
                    foreach (Vec3 v in p)
                    {
                        w.WriteLine("v " + Xyz(v));
                    }
                    for (int f = 0; f < t.Length; f += 3)
                    {
                        w.WriteLine("f " + (t[f] + 1) + " " + (t[f + 1] + 1) + " " + (t[f + 2] + 1));
                    }
                    break;
                case MeshFileFormat.WRL_ASCII:
                    WriteWrl(w, mesh, p, t);
                    break;
                case MeshFileFormat.PLY_ASCII:
                    WritePlyHeader(w, "ascii", p.Length, t.Length / 3);
                    WritePoints(w, p, null);
                    WriteFaces(w, t, "3 ", " ", "");
                    break;
                case MeshFileFormat.XYZ_WITH_NORMALS_ASCII:
                    WritePoints(w, p, VertexNormals(p, t));
                    break;
                default:
                    // XYZ, ASC, curve and point list: one point a line.
                    WritePoints(w, p, null);
                    break;
            }
            w.Flush();
        }

        private static string Num(double value)
        {
            return ((float)value).ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Xyz(Vec3 v)
        {
            return Num(v.x) + " " + Num(v.y) + " " + Num(v.z);
        }

        private static void WritePoints(StreamWriter w, Vec3[] p, Vec3[] normals)
        {
            for (int i = 0; i < p.Length; i++)
            {
                w.WriteLine(normals == null ? Xyz(p[i]) : Xyz(p[i]) + " " + Xyz(normals[i]));
            }
        }

        private static void WriteFaces(StreamWriter w, int[] t, string prefix, string separator, string suffix)
        {
            for (int f = 0; f < t.Length; f += 3)
            {
                w.WriteLine(prefix + t[f] + separator + t[f + 1] + separator + t[f + 2] + suffix);
            }
        }

        /// <summary>
        /// The cross product of the triangle's edges: its normal with twice its area as length.
        /// </summary>
        private static Vec3 AreaNormal(Vec3[] p, int[] t, int f)
        {
            return (p[t[f + 1]] - p[t[f]]).Cross(p[t[f + 2]] - p[t[f]]);
        }

        private static Vec3 Unit(Vec3 v)
        {
            return v.GetLength() > 0.0 ? v.GetNormalized() : Vec3.Zero;
        }

        private static Vec3[] VertexNormals(Vec3[] p, int[] t)
        {
            Vec3[] n = new Vec3[p.Length];
            for (int f = 0; f < t.Length; f += 3)
            {
                Vec3 a = AreaNormal(p, t, f);
                for (int k = 0; k < 3; k++)
                {
                    n[t[f + k]] = n[t[f + k]] + a;
                }
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = Unit(n[i]);
            }
            return n;
        }

        /// <summary>
        /// solid / facet normal / outer loop / 3 vertex lines / endloop / endfacet / endsolid, the
        /// numbers in exponent notation as the format asks.
        /// </summary>
        private static void WriteStlAscii(StreamWriter w, Vec3[] p, int[] t)
        {
            w.WriteLine("solid mesh");
            for (int f = 0; f < t.Length; f += 3)
            {
                w.WriteLine("  facet normal " + Exp(Unit(AreaNormal(p, t, f))));
                w.WriteLine("    outer loop");
                for (int k = 0; k < 3; k++)
                {
                    w.WriteLine("      vertex " + Exp(p[t[f + k]]));
                }
                w.WriteLine("    endloop");
                w.WriteLine("  endfacet");
            }
            w.WriteLine("endsolid mesh");
        }

        private static string Exp(Vec3 v)
        {
            return ((float)v.x).ToString("e6", CultureInfo.InvariantCulture) + " "
                + ((float)v.y).ToString("e6", CultureInfo.InvariantCulture) + " "
                + ((float)v.z).ToString("e6", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 80-byte header (zeros), uint32 triangle count, then per triangle the normal and the
        /// three corners as 12 little-endian float32 and a uint16 attribute byte count of 0.
        /// </summary>
        private static void WriteStlBinary(Stream stream, Vec3[] p, int[] t)
        {
            BinaryWriter b = new BinaryWriter(stream);
            b.Write(new byte[80]);
            b.Write((uint)(t.Length / 3));
            for (int f = 0; f < t.Length; f += 3)
            {
                WriteFloats(b, Unit(AreaNormal(p, t, f)));
                for (int k = 0; k < 3; k++)
                {
                    WriteFloats(b, p[t[f + k]]);
                }
                b.Write((ushort)0);
            }
            b.Flush();
        }

        private static void WriteFloats(BinaryWriter b, Vec3 v)
        {
            b.Write((float)v.x);
            b.Write((float)v.y);
            b.Write((float)v.z);
        }

        /// <summary>
        /// The binary OFF: the line "OFF BINARY", then big-endian int32 vertex, face and edge
        /// counts, float32 coordinates, and per face its corner count, the corners and a colour
        /// component count of 0.
        /// </summary>
        private static void WriteOffBinary(Stream stream, Vec3[] p, int[] t)
        {
            byte[] head = Encoding.ASCII.GetBytes("OFF BINARY\n");
            stream.Write(head, 0, head.Length);
            BinaryWriter b = new BinaryWriter(stream);
            WriteBigEndian(b, p.Length);
            WriteBigEndian(b, t.Length / 3);
            WriteBigEndian(b, 0);
            foreach (Vec3 v in p)
            {
                WriteBigEndian(b, BitConverter.ToInt32(BitConverter.GetBytes((float)v.x), 0));
                WriteBigEndian(b, BitConverter.ToInt32(BitConverter.GetBytes((float)v.y), 0));
                WriteBigEndian(b, BitConverter.ToInt32(BitConverter.GetBytes((float)v.z), 0));
            }
            for (int f = 0; f < t.Length; f += 3)
            {
                WriteBigEndian(b, 3);
                WriteBigEndian(b, t[f]);
                WriteBigEndian(b, t[f + 1]);
                WriteBigEndian(b, t[f + 2]);
                WriteBigEndian(b, 0);
            }
            b.Flush();
        }

        /// <summary>
        /// The project's own extended binary OFF (OFF_BINARY_EXTENDED, .eoff) is the binary OFF of
        /// WriteOffBinary followed by this, little-endian as BinaryWriter writes it:
        /// - per vertex, in vertex order, its additional data: int32 feature label, uint32 colour
        ///   (ARGB), float32 deformation weight;
        /// - with metaData (OFF_BINARY_EXTENDED_WITH_META_DATA) the mesh's metadata: int32 entry
        ///   count, then per entry in name order its name (a BinaryWriter string: 7-bit encoded
        ///   UTF-8 byte count, then the bytes), its type as int32 (MetaData.MetaDataType) and its
        ///   value: Int int32, Int64 int64, Double float64, String a BinaryWriter string, Point and
        ///   the directions three float64 (x, y, z); the arrays an int32 count, then the entries
        ///   (points and directions three float64 each, IntArray int32, Matrix4 float32, the
        ///   boxes and the cylinder float64).
        /// </summary>
        private static void WriteExtendedOffData(Stream stream, IMesh* mesh, bool metaData)
        {
            BinaryWriter b = new BinaryWriter(stream, Encoding.UTF8);
            for (int i = 0; i < mesh->GetVertexCount(); i++)
            {
                CVertex* v = mesh->GetVertex(i);
                b.Write(v->GetFeatureLabel());
                b.Write(v->GetColor());
                b.Write(v->GetDeformationWeight());
            }
            if (metaData)
            {
                b.Write(mesh->GetMetaDataEntries().Count);
                foreach (System.Collections.Generic.KeyValuePair<string, MetaData> entry in mesh->GetMetaDataEntries())
                {
                    b.Write(entry.Key);
                    b.Write((int)entry.Value.Type);
                    WriteMetaDataValue(b, entry.Value.Value);
                }
            }
            b.Flush();
        }

        /// <summary>
        /// A metadata value in the layout of WriteExtendedOffData, by its CLR type
        /// (MetaData.ValueTypeOf).
        /// </summary>
        private static void WriteMetaDataValue(BinaryWriter b, object value)
        {
            switch (value)
            {
                case int i:
                    b.Write(i);
                    break;
                case long l:
                    b.Write(l);
                    break;
                case double d:
                    b.Write(d);
                    break;
                case string s:
                    b.Write(s);
                    break;
                case Vec3 v:
                    WriteDoubles(b, v);
                    break;
                case Vec3[] vs:
                    b.Write(vs.Length);
                    foreach (Vec3 v in vs)
                    {
                        WriteDoubles(b, v);
                    }
                    break;
                case int[] ints:
                    b.Write(ints.Length);
                    foreach (int i in ints)
                    {
                        b.Write(i);
                    }
                    break;
                case float[] floats:
                    b.Write(floats.Length);
                    foreach (float f in floats)
                    {
                        b.Write(f);
                    }
                    break;
                case double[] doubles:
                    b.Write(doubles.Length);
                    foreach (double d in doubles)
                    {
                        b.Write(d);
                    }
                    break;
            }
        }

        private static void WriteDoubles(BinaryWriter b, Vec3 v)
        {
            b.Write(v.x);
            b.Write(v.y);
            b.Write(v.z);
        }

        private static void WriteBigEndian(BinaryWriter b, int value)
        {
            b.Write((byte)(value >> 24));
            b.Write((byte)(value >> 16));
            b.Write((byte)(value >> 8));
            b.Write((byte)value);
        }

        private static void WritePlyHeader(StreamWriter w, string format, int nVertices, int nFaces)
        {
            w.WriteLine("ply");
            w.WriteLine("format " + format + " 1.0");
            w.WriteLine("element vertex " + nVertices);
            w.WriteLine("property float x");
            w.WriteLine("property float y");
            w.WriteLine("property float z");
            w.WriteLine("element face " + nFaces);
            w.WriteLine("property list uchar int vertex_indices");
            w.WriteLine("end_header");
        }

        private static void WritePlyBinary(Stream stream, Vec3[] p, int[] t)
        {
            StreamWriter w = new StreamWriter(stream, Encoding.ASCII);
            w.NewLine = "\n";
            WritePlyHeader(w, "binary_little_endian", p.Length, t.Length / 3);
            w.Flush();
            BinaryWriter b = new BinaryWriter(stream);
            foreach (Vec3 v in p)
            {
                WriteFloats(b, v);
            }
            for (int f = 0; f < t.Length; f += 3)
            {
                b.Write((byte)3);
                b.Write(t[f]);
                b.Write(t[f + 1]);
                b.Write(t[f + 2]);
            }
            b.Flush();
        }

        /// <summary>
        /// A VRML97 scene of one IndexedFaceSet with the vertex colours (RGB of the ARGB colour).
        /// </summary>
        private static void WriteWrl(StreamWriter w, IMesh* mesh, Vec3[] p, int[] t)
        {
            w.WriteLine("#VRML V2.0 utf8");
            w.WriteLine("Shape {");
            w.WriteLine("  geometry IndexedFaceSet {");
            w.WriteLine("    coord Coordinate {");
            w.WriteLine("      point [");
            foreach (Vec3 v in p)
            {
                w.WriteLine("        " + Xyz(v) + ",");
            }
            w.WriteLine("      ]");
            w.WriteLine("    }");
            w.WriteLine("    color Color {");
            w.WriteLine("      color [");
            for (int i = 0; i < p.Length; i++)
            {
                uint c = mesh->GetVertex(i)->GetColor();
                w.WriteLine("        " + Num(((c >> 16) & 255) / 255.0) + " " + Num(((c >> 8) & 255) / 255.0) + " " + Num((c & 255) / 255.0) + ",");
            }
            w.WriteLine("      ]");
            w.WriteLine("    }");
            w.WriteLine("    colorPerVertex TRUE");
            w.WriteLine("    coordIndex [");
            WriteFaces(w, t, "      ", ", ", ", -1,");
            w.WriteLine("    ]");
            w.WriteLine("  }");
            w.WriteLine("}");
        }
    }
}
