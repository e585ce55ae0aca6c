using System.Runtime.InteropServices;
using MelsaRen;
using VelneBex;

/// <summary>
/// The engine's mesh primitives beyond sphere, cuboid and disk: arrows, cylinders, plane patches
/// and the plate of a text marker, and the mesh factory's small helpers (extent along a
/// direction, colouring by feature label). Every Mesh_Init* replaces the content of the mesh and
/// keeps its metadata; solids are closed and consistently oriented with outward normals.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Angular subdivisions of arrows and of the arrow shaft.
    /// </summary>
    internal const int ArrowSlices = 16;

    /// <summary>
    /// Body radius of Mesh_InitArrowShaft's unit arrow and head radius as a multiple of it: the
    /// defaults of ArrowObject's BodyRadiusToLengthRatio and HeadRadiusToBodyRadiusRatio.
    /// </summary>
    internal const double ArrowShaftBodyRadius = 0.02;
    internal const double ArrowHeadRadiusToBodyRadius = 2.5;

    /// <summary>
    /// Width of a text marker's plate per character, as a share of the font size (the average
    /// advance of a proportional font).
    /// </summary>
    internal const double TextPlateCharacterWidth = 0.6;

    /// <summary>
    /// Replaces the content of mesh by an arrow of length 1 along +z from the origin: a round
    /// shaft of radius 0.02 and a cone of radius 0.05 and length tiplength (at most the whole
    /// length) at z = 1; bidirectional puts a cone at both ends (each at most half the length).
    /// </summary>
    internal static unsafe void Mesh_InitArrowShaft(IMesh* mesh, float tiplength, [MarshalAs(UnmanagedType.U1)] bool bidirectional)
    {
        double tip = System.Math.Max(0.0, System.Math.Min(tiplength, bidirectional ? 0.5 : 1.0));
        InitArrowProfile(mesh, Vec3.Zero, new Vec3(0.0, 0.0, 1.0), 1.0, ArrowShaftBodyRadius, ArrowShaftBodyRadius * ArrowHeadRadiusToBodyRadius, tip, bidirectional);
    }

    /// <summary>
    /// Replaces the content of mesh by the arrow of an ArrowObject from start (its tail) to end
    /// (the tip of its head), with the object's ratios: body radius = length *
    /// bodyRadiusToLengthRatio, head radius = body radius * headRadiusToBodyRadiusRatio, body
    /// length = length * bodyHeadLengthRatio (clamped to 0..1), the head taking the rest. A start
    /// equal to end leaves the mesh empty.
    /// </summary>
    internal static unsafe void Mesh_InitArrow(IMesh* mesh, Vec3 start, Vec3 end, double bodyRadiusToLengthRatio, double headRadiusToBodyRadiusRatio, double bodyHeadLengthRatio)
    {
        double length = (end - start).GetLength();
        if (!(length > 0.0))
        {
            mesh->Clear();
            return;
        }
        double bodyRadius = length * bodyRadiusToLengthRatio;
        double headLength = length * (1.0 - System.Math.Max(0.0, System.Math.Min(1.0, bodyHeadLengthRatio)));
        InitArrowProfile(mesh, start, (end - start) * (1.0 / length), length, bodyRadius, bodyRadius * headRadiusToBodyRadiusRatio, headLength, false);
    }

    /// <summary>
    /// Replaces the content of mesh by a closed cylinder of radius that stands on position and
    /// reaches height along axis (any length but zero; a zero axis stands for +z), its round side
    /// split into slices (at least 3).
    /// </summary>
    internal static unsafe void Mesh_InitCylinder(IMesh* mesh, Vec3 position, Vec3 axis, double radius, double height, int slices)
    {
        Vec3 dir = axis.GetLength() > 0.0 ? axis.GetNormalized() : new Vec3(0.0, 0.0, 1.0);
        double[] profile = { 0.0, 0.0, radius, 0.0, radius, height, 0.0, height };
        InitSurfaceOfRevolution(mesh, position, dir, profile, System.Math.Max(3, slices));
    }

    /// <summary>
    /// Replaces the content of mesh by a flat grid of nx by ny cells (each at least 1) in the
    /// z = 0 plane facing +z, two triangles a cell: the unit square from 0 to 1, or from -0.5 to
    /// 0.5 with center_is_0.
    /// </summary>
    internal static unsafe void Mesh_InitPlanePatch(IMesh* mesh, int nx, int ny, [MarshalAs(UnmanagedType.U1)] bool center_is_0)
    {
        mesh->Clear();
        int cx = System.Math.Max(1, nx);
        int cy = System.Math.Max(1, ny);
        double offset = center_is_0 ? -0.5 : 0.0;
        for (int j = 0; j <= cy; j++)
        {
            for (int i = 0; i <= cx; i++)
            {
                mesh->AddVertex(new Vec3(offset + (double)i / cx, offset + (double)j / cy, 0.0));
            }
        }
        for (int j = 0; j < cy; j++)
        {
            for (int i = 0; i < cx; i++)
            {
                CVertex* p00 = mesh->GetVertex(j * (cx + 1) + i);
                CVertex* p10 = mesh->GetVertex(j * (cx + 1) + i + 1);
                CVertex* p01 = mesh->GetVertex((j + 1) * (cx + 1) + i);
                CVertex* p11 = mesh->GetVertex((j + 1) * (cx + 1) + i + 1);
                mesh->AddTriangle(p00, p10, p11);
                mesh->AddTriangle(p00, p11, p01);
            }
        }
    }

    /// <summary>
    /// Replaces the content of mesh by the plate a text marker's glyphs are drawn on: a rectangle
    /// in the z = 0 plane facing +z, fontSize high and characterCount * 0.6 * fontSize wide, placed
    /// so that the origin (the marker's Location) lies at horizontalAlignment across it (0 left
    /// edge, 1 right edge) and verticalAlignment up it (0 bottom, 1 top). No characters or no
    /// size leave the mesh empty.
    /// </summary>
    internal static unsafe void Mesh_InitTextPlate(IMesh* mesh, int characterCount, double fontSize, double horizontalAlignment, double verticalAlignment)
    {
        mesh->Clear();
        double width = characterCount * TextPlateCharacterWidth * fontSize;
        if (!(width > 0.0) || !(fontSize > 0.0))
        {
            return;
        }
        double left = -horizontalAlignment * width;
        double bottom = -verticalAlignment * fontSize;
        CVertex* a = mesh->AddVertex(new Vec3(left, bottom, 0.0));
        CVertex* b = mesh->AddVertex(new Vec3(left + width, bottom, 0.0));
        CVertex* c = mesh->AddVertex(new Vec3(left + width, bottom + fontSize, 0.0));
        CVertex* d = mesh->AddVertex(new Vec3(left, bottom + fontSize, 0.0));
        mesh->AddTriangle(a, b, c);
        mesh->AddTriangle(a, c, d);
    }

    /// <summary>
    /// The length of the mesh along dir: the spread of its vertices projected onto dir after
    /// matrixToWorld (16 floats, row vectors p' = p * M, null for none). 0 for an empty mesh or a
    /// zero direction.
    /// </summary>
    internal static unsafe float MeshFactory_GetMeshExtent(IMesh* mesh, Vec3 dir, float* matrixToWorld)
    {
        if (mesh == null || mesh->GetVertexCount() == 0 || !(dir.GetLength() > 0.0))
        {
            return 0.0f;
        }
        Vec3 d = dir.GetNormalized();
        double min = double.MaxValue, max = double.MinValue;
        for (int i = 0; i < mesh->GetVertexCount(); i++)
        {
            double s = TransformPoint(mesh->GetVertex(i)->GetPosition(), matrixToWorld).Dot(d);
            min = System.Math.Min(min, s);
            max = System.Math.Max(max, s);
        }
        return (float)(max - min);
    }

    /// <summary>
    /// Gives every vertex that carries a bit of featureLabel the colour fillArgb and all others
    /// baseArgb (ARGB).
    /// </summary>
    internal static unsafe void MeshFactory_ColorMeshByFeatureLabel(IMesh* mesh, int featureLabel, uint baseArgb, uint fillArgb)
    {
        for (int i = 0; i < mesh->GetVertexCount(); i++)
        {
            CVertex* v = mesh->GetVertex(i);
            v->SetColor((v->GetFeatureLabel() & featureLabel) != 0 ? fillArgb : baseArgb);
        }
    }

    /// <summary>
    /// p moved by a native transform (16 floats, row vectors p' = p * M, translation in 12..14);
    /// null leaves p as it is.
    /// </summary>
    internal static unsafe Vec3 TransformPoint(Vec3 p, float* m)
    {
        if (m == null)
        {
            return p;
        }
        return new Vec3(m[0] * p.x + m[4] * p.y + m[8] * p.z + m[12],
                        m[1] * p.x + m[5] * p.y + m[9] * p.z + m[13],
                        m[2] * p.x + m[6] * p.y + m[10] * p.z + m[14]);
    }

    /// <summary>
    /// An arrow of length from origin along dir: body up to length - headLength (or between two
    /// heads with bidirectional), heads as cones of headRadius.
    /// </summary>
    private static unsafe void InitArrowProfile(IMesh* mesh, Vec3 origin, Vec3 dir, double length, double bodyRadius, double headRadius, double headLength, bool bidirectional)
    {
        double[] profile = bidirectional
            ? new[] { 0.0, 0.0, headRadius, headLength, bodyRadius, headLength, bodyRadius, length - headLength, headRadius, length - headLength, 0.0, length }
            : new[] { 0.0, 0.0, bodyRadius, 0.0, bodyRadius, length - headLength, headRadius, length - headLength, 0.0, length };
        InitSurfaceOfRevolution(mesh, origin, dir, profile, ArrowSlices);
    }

    /// <summary>
    /// Replaces the content of mesh by the closed solid swept by profile (pairs radius, height,
    /// first and last on the axis with radius 0) around the axis through origin along dir (unit
    /// length): one vertex for each axis point, a ring of slices vertices for every other point.
    /// Points that repeat their predecessor are dropped, so a zero-length head or body adds no
    /// flat triangles.
    /// </summary>
    private static unsafe void InitSurfaceOfRevolution(IMesh* mesh, Vec3 origin, Vec3 dir, double[] profile, int slices)
    {
        mesh->Clear();
        Vec3 u = System.Math.Abs(dir.x) < 0.9 ? new Vec3(1.0, 0.0, 0.0) : new Vec3(0.0, 1.0, 0.0);
        u = (u - dir * u.Dot(dir)).GetNormalized();
        Vec3 w = dir.Cross(u);
        System.Collections.Generic.List<int> firsts = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<bool> onAxis = new System.Collections.Generic.List<bool>();
        for (int k = 0; k < profile.Length / 2; k++)
        {
            double r = profile[2 * k], h = profile[2 * k + 1];
            if (k > 0 && r == profile[2 * k - 2] && h == profile[2 * k - 1])
            {
                continue;
            }
            firsts.Add(mesh->GetVertexCount());
            onAxis.Add(r == 0.0);
            Vec3 center = origin + dir * h;
            for (int s = 0; s < (r == 0.0 ? 1 : slices); s++)
            {
                double angle = 2.0 * System.Math.PI * s / slices;
                mesh->AddVertex(center + u * (r * System.Math.Cos(angle)) + w * (r * System.Math.Sin(angle)));
            }
        }
        for (int k = 0; k + 1 < firsts.Count; k++)
        {
            for (int s = 0; s < slices; s++)
            {
                int s1 = (s + 1) % slices;
                CVertex* a = mesh->GetVertex(firsts[k] + (onAxis[k] ? 0 : s));
                CVertex* b = mesh->GetVertex(firsts[k] + (onAxis[k] ? 0 : s1));
                CVertex* c = mesh->GetVertex(firsts[k + 1] + (onAxis[k + 1] ? 0 : s1));
                CVertex* d = mesh->GetVertex(firsts[k + 1] + (onAxis[k + 1] ? 0 : s));
                if (!onAxis[k + 1])
                {
                    mesh->AddTriangle(a, c, d);
                }
                if (!onAxis[k])
                {
                    mesh->AddTriangle(a, b, c);
                }
            }
        }
    }
}
