using System;
using System.Collections.Generic;
using MelsaRen;
using VelneBex;

/// <summary>
/// Distances from the vertices of one object to other objects, in world coordinates, and their
/// false colours: a blue (near) to red (far) hue ramp, as per-vertex colours or as 1D texture
/// coordinates into a ramp texture.
/// </summary>
internal partial class Module1
{
    /// <summary>How a vertex's distance to the other objects is measured.</summary>
    internal const int DistanceToNearestSurfacePoint = 0;
    internal const int DistanceToNearestVertex = 1;
    internal const int DistanceAlongVertexNormal = 2;

    /// <summary>
    /// For each vertex of on (world position), its distance to the nearest of the objects to,
    /// measured as type says (DistanceTo... constants; other values measure to the surface), up
    /// to maxDist; NaN where none lies within maxDist. signed gives distances a sign: positive on
    /// the side the nearest triangle faces (its winding), negative behind it; along the vertex
    /// normal, positive in the normal's direction. Objects without a mesh are skipped.
    /// </summary>
    internal static unsafe double[] Object3D_ComputeVertexDistances(Object3D* on, Object3D*[] to, double maxDist, bool signed, int type)
    {
        IMesh* mesh = on == null ? null : on->GetMesh();
        if (mesh == null)
        {
            return new double[0];
        }
        Matrix4 toWorld = Object3D_GetMatrix4(on);
        int n = mesh->GetVertexCount();
        double[] result = new double[n];
        Vec3[] normals = type == DistanceAlongVertexNormal ? VertexNormals(mesh, toWorld) : null;
        for (int i = 0; i < n; i++)
        {
            Vec3 p = toWorld.Mult(mesh->GetVertex(i)->GetPosition());
            double best = double.NaN;
            foreach (IntPtr target in ToPointers(to))
            {
                double d = VertexDistance((Object3D*)target, p, normals == null ? Vec3.Zero : normals[i], maxDist, signed, type);
                if (!double.IsNaN(d) && (double.IsNaN(best) || Math.Abs(d) < Math.Abs(best)))
                {
                    best = d;
                }
            }
            result[i] = best;
        }
        return result;
    }

    static unsafe IntPtr[] ToPointers(Object3D*[] objects)
    {
        List<IntPtr> list = new List<IntPtr>();
        if (objects != null)
        {
            foreach (Object3D* obj in objects)
            {
                if (obj != null && obj->GetMesh() != null)
                {
                    list.Add((IntPtr)obj);
                }
            }
        }
        return list.ToArray();
    }

    static unsafe double VertexDistance(Object3D* target, Vec3 p, Vec3 normal, double maxDist, bool signed, int type)
    {
        MeshHit hit;
        if (type == DistanceAlongVertexNormal)
        {
            if (normal.isZeroVector || normal.isNaN_Or_Infinity)
            {
                return double.NaN;
            }
            MeshHit back;
            bool ahead = Object3D_FindRayIntersection(target, new Ray(p, normal), 0.0, maxDist, 0, 0, &hit);
            bool behind = Object3D_FindRayIntersection(target, new Ray(p, -normal), 0.0, maxDist, 0, 0, &back);
            if (behind && (!ahead || back.Distance < hit.Distance))
            {
                return signed ? -back.Distance : back.Distance;
            }
            return ahead ? hit.Distance : double.NaN;
        }
        if (type == DistanceToNearestVertex)
        {
            IMesh* mesh = target->GetMesh();
            Matrix4 toWorld = Object3D_GetMatrix4(target);
            double best = double.NaN;
            for (int i = 0; i < mesh->GetVertexCount(); i++)
            {
                double d = (toWorld.Mult(mesh->GetVertex(i)->GetPosition()) - p).GetLength();
                if (d <= maxDist && (double.IsNaN(best) || d < best))
                {
                    best = d;
                }
            }
            return best;
        }
        if (!Object3D_FindNearestPoint(target, p, maxDist, 0, 0, Vec3.Zero, null, &hit))
        {
            return double.NaN;
        }
        return signed && (p - hit.Location).Dot(hit.Normal) < 0.0 ? -hit.Distance : hit.Distance;
    }

    /// <summary>
    /// World vertex normals: the sum of the area-weighted normals of each vertex's triangles,
    /// normalized (zero for a vertex without triangles).
    /// </summary>
    static unsafe Vec3[] VertexNormals(IMesh* mesh, Matrix4 toWorld)
    {
        Vec3[] normals = new Vec3[mesh->GetVertexCount()];
        for (int t = 0; t < mesh->GetTriangleCount(); t++)
        {
            CTriangle* tri = mesh->GetTriangle(t);
            Vec3 a = toWorld.Mult(tri->m_V0->GetPosition());
            Vec3 n = (toWorld.Mult(tri->m_V1->GetPosition()) - a).Cross(toWorld.Mult(tri->m_V2->GetPosition()) - a);
            normals[tri->m_V0->m_Index] = normals[tri->m_V0->m_Index] + n;
            normals[tri->m_V1->m_Index] = normals[tri->m_V1->m_Index] + n;
            normals[tri->m_V2->m_Index] = normals[tri->m_V2->m_Index] + n;
        }
        for (int i = 0; i < normals.Length; i++)
        {
            normals[i] = normals[i].isZeroVector ? Vec3.Zero : normals[i].GetNormalized();
        }
        return normals;
    }

    // ---------------------------------------------------------------- distances in a 1D texture

    /// <summary>
    /// The distances of the vertices of on to the objects to (at most maxDist; signed when
    /// signedDistanceMode is not 0) as coordinates into a 1D false-colour texture, one per
    /// vertex in outU: the scale runs from min_x to max_x, or where they are NaN from 0 (signed:
    /// signedDistanceMinimum) to maxDist; distances beyond it are clamped to its ends, vertices
    /// with nothing within maxDist get the far end; invertColors turns the scale around. Returns
    /// the largest distance found, NaN when no vertex found one.
    /// </summary>
    internal static unsafe double Object3D_DistancesToTextureCoordinates(Object3D* on, Object3D*[] to, double maxDist, bool invertColors, int signedDistanceMode,
        double signedDistanceMinimum, double min_x, double max_x, float[] outU)
    {
        bool signed = signedDistanceMode != 0;
        double[] distances = Object3D_ComputeVertexDistances(on, to, maxDist, signed, DistanceToNearestSurfacePoint);
        double lo = !double.IsNaN(min_x) ? min_x : (signed ? signedDistanceMinimum : 0.0);
        double hi = !double.IsNaN(max_x) ? max_x : maxDist;
        double largest = double.NaN;
        for (int i = 0; i < distances.Length && i < outU.Length; i++)
        {
            double d = distances[i];
            double u = double.IsNaN(d) ? 1.0 : (hi > lo ? (d - lo) / (hi - lo) : (d < lo ? 0.0 : 1.0));
            u = Math.Max(0.0, Math.Min(1.0, u));
            outU[i] = (float)(invertColors ? 1.0 - u : u);
            if (!double.IsNaN(d) && (double.IsNaN(largest) || d > largest))
            {
                largest = d;
            }
        }
        return largest;
    }

    /// <summary>
    /// The texels (ARGB) of the 1D false-colour texture for the scale lo..hi: texel i shows the
    /// value at its centre, blue at lo through green to red at hi (reversed with invertColors).
    /// Values within acceptedDeviation (when above 0) of expectedDist are plain green, or fully
    /// transparent withAlphaChannel so the object's own colour shows there.
    /// </summary>
    internal static uint[] FalseColorTexture1D(int width, double lo, double hi, double expectedDist, double acceptedDeviation, bool invertColors, bool withAlphaChannel)
    {
        uint[] texels = new uint[Math.Max(1, width)];
        for (int i = 0; i < texels.Length; i++)
        {
            double u = (i + 0.5) / texels.Length;
            double value = lo + (hi - lo) * (invertColors ? 1.0 - u : u);
            if (acceptedDeviation > 0.0 && Math.Abs(value - expectedDist) <= acceptedDeviation)
            {
                texels[i] = withAlphaChannel ? 0x0000FF00u : 0xFF00FF00u;
            }
            else
            {
                texels[i] = FalseColor(u);
            }
        }
        return texels;
    }

    /// <summary>
    /// The opaque ARGB colour at u (0..1, clamped) of the ramp blue - cyan - green - yellow -
    /// red (hue 240 degrees down to 0).
    /// </summary>
    internal static uint FalseColor(double u)
    {
        u = double.IsNaN(u) ? 1.0 : Math.Max(0.0, Math.Min(1.0, u));
        double hue = (1.0 - u) * 4.0;
        int sector = Math.Min(3, (int)hue);
        double f = hue - sector;
        double r, g, b;
        switch (sector)
        {
            case 0: r = 1.0; g = f; b = 0.0; break;
            case 1: r = 1.0 - f; g = 1.0; b = 0.0; break;
            case 2: r = 0.0; g = 1.0; b = f; break;
            default: r = 0.0; g = 1.0 - f; b = 1.0; break;
        }
        return 0xFF000000u | ((uint)Math.Round(r * 255) << 16) | ((uint)Math.Round(g * 255) << 8) | (uint)Math.Round(b * 255);
    }

    // ---------------------------------------------------------------- average distances, vertex colours

    /// <summary>
    /// The distances of the vertices of on to the object to (type as in
    /// Object3D_ComputeVertexDistances, always signed) and their averages: each vertex weighs
    /// a third of the area of its triangles, times, with useNormalDistributedWeights, the normal
    /// density exp(-(d - mean)^2 / (2 sigma^2)) of the area-weighted mean and deviation, so
    /// outliers count less. Vertices without a distance weigh 0. vertexDistances and
    /// vertexWeights (may be null) are refilled per vertex. Returns the weighted mean of |d|
    /// (NaN when no vertex has a distance); signedMean, max and min are of the signed distances.
    /// </summary>
    internal static unsafe double Object3D_AverageDistances(Object3D* on, Object3D* to, int type, bool useNormalDistributedWeights,
        out double signedMean, out double max, out double min, List<double> vertexDistances, List<double> vertexWeights)
    {
        signedMean = max = min = double.NaN;
        double[] d = Object3D_ComputeVertexDistances(on, new[] { to }, double.MaxValue, true, type);
        double[] w = new double[d.Length];
        IMesh* mesh = on == null ? null : on->GetMesh();
        for (int i = 0; i < d.Length; i++)
        {
            w[i] = double.IsNaN(d[i]) ? 0.0 : mesh->GetVertex(i)->GetAreaOfTriangles() / 3.0;
        }
        if (useNormalDistributedWeights)
        {
            double mean = WeightedMean(d, w, false);
            double variance = 0.0, total = 0.0;
            for (int i = 0; i < d.Length; i++)
            {
                if (w[i] > 0.0)
                {
                    variance += w[i] * (d[i] - mean) * (d[i] - mean);
                    total += w[i];
                }
            }
            variance = total > 0.0 ? variance / total : 0.0;
            if (variance > 0.0)
            {
                for (int i = 0; i < d.Length; i++)
                {
                    w[i] *= Math.Exp(-(d[i] - mean) * (d[i] - mean) / (2.0 * variance));
                }
            }
        }
        if (vertexDistances != null)
        {
            vertexDistances.Clear();
            vertexDistances.AddRange(d);
        }
        if (vertexWeights != null)
        {
            vertexWeights.Clear();
            vertexWeights.AddRange(w);
        }
        for (int i = 0; i < d.Length; i++)
        {
            if (!double.IsNaN(d[i]))
            {
                max = double.IsNaN(max) ? d[i] : Math.Max(max, d[i]);
                min = double.IsNaN(min) ? d[i] : Math.Min(min, d[i]);
            }
        }
        signedMean = WeightedMean(d, w, false);
        return WeightedMean(d, w, true);
    }

    static double WeightedMean(double[] values, double[] weights, bool absolute)
    {
        double sum = 0.0, total = 0.0;
        for (int i = 0; i < values.Length; i++)
        {
            if (weights[i] > 0.0)
            {
                sum += weights[i] * (absolute ? Math.Abs(values[i]) : values[i]);
                total += weights[i];
            }
        }
        return total > 0.0 ? sum / total : double.NaN;
    }

    /// <summary>
    /// Colours the vertices of mesh by their distances (one per vertex; NaN leaves the colour):
    /// expectedDist is green, expectedDist - halfRange and below blue, expectedDist + halfRange
    /// and above red (reversed with invertColors). A halfRange of 0 or less gives the largest
    /// deviation from expectedDist among the distances (1 when there is none to speak of).
    /// </summary>
    internal static unsafe void Mesh_WriteFalseColors(IMesh* mesh, double[] distances, double expectedDist, double halfRange, bool invertColors)
    {
        if (!(halfRange > 0.0))
        {
            halfRange = 0.0;
            double largest = 0.0;
            foreach (double d in distances)
            {
                if (!double.IsNaN(d))
                {
                    halfRange = Math.Max(halfRange, Math.Abs(d - expectedDist));
                    largest = Math.Max(largest, Math.Abs(d));
                }
            }
            // Deviations at the single-precision noise of the positions count as none.
            if (!(halfRange > 1e-6 * largest))
            {
                halfRange = 1.0;
            }
        }
        for (int i = 0; i < distances.Length && i < mesh->GetVertexCount(); i++)
        {
            if (double.IsNaN(distances[i]))
            {
                continue;
            }
            double u = 0.5 + (distances[i] - expectedDist) / (2.0 * halfRange);
            mesh->GetVertex(i)->SetColor(FalseColor(invertColors ? 1.0 - u : u));
        }
    }
}
