using System.Runtime.InteropServices;
using MelsaRen;

/// <summary>
/// The Module1 functions of the engine's mesh storage: the allocation of vertex and triangle
/// chunks and of their pointer arrays (moved here from the decompiled native-function files), and
/// the mesh functions that the managed code calls.
/// </summary>
internal partial class Module1
{
    internal static unsafe void FreeCVertex(MelsaRen.CVertex* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.CVertex* AllocateCVertexArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.CVertex*)my_malloc(nElems * 88ul);
    }

    /// <summary>
    /// Resize rule: a null pOld gets a fresh block of nNewElems * 8 bytes, and an unchanged count
    /// returns pOld without touching memory. Any other count reallocates, so callers must keep the
    /// returned pointer, not pOld. Example: growing from 3 to 5 elements requests 40 bytes.
    /// copyData is not read.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** ResizeTrianglePointerArray(MelsaRen.CTriangle** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (MelsaRen.CTriangle**)my_malloc(nNewElems * 8ul)
        : nOldElems == nNewElems ? pOld
        : (MelsaRen.CTriangle**)my_realloc(pOld, nNewElems * 8ul);

    internal static unsafe CVertex** ResizeVertexPointerArray(CVertex** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (CVertex**)my_malloc(nNewElems * 8ul)
        : nOldElems == nNewElems ? pOld : (CVertex**)my_realloc(pOld, nNewElems * 8ul);

    internal static unsafe void FreeVertexPointerArray(CVertex** p) { if (p != null) { my_free(p); } }

    /// <summary>
    /// Tolerates null so an empty array, which is represented as null, can be released without a
    /// check by the caller.
    /// </summary>
    internal unsafe static void FreeTrianglePointerArray(MelsaRen.CTriangle** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeCTriangle(MelsaRen.CTriangle* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.CTriangle* AllocateCTriangleArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.CTriangle*)my_malloc(nElems * (ulong)sizeof(MelsaRen.CTriangle));
    }

    /// <summary>
    /// A new empty mesh; whoever ends up holding it releases it with IMesh.Delete.
    /// </summary>
    internal static unsafe MelsaRen.IMesh* CreateMesh()
    {
        return MelsaRen.IMesh.Create();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MeshFactory_IsFeatureLabelExists(MelsaRen.IMesh* mesh, int featureLabel)
    {
        return mesh->IsFeatureLabelExists(featureLabel);
    }
    /// <summary>
    /// Replaces the content of mesh by a closed sphere of radius around the origin: the
    /// icosahedron, each of whose triangles is split into four numsubdivisions times (edge
    /// midpoints pushed out onto the sphere), so 20 * 4^n outward-facing triangles.
    /// </summary>
    internal static unsafe void Mesh_InitSphere(MelsaRen.IMesh* mesh, float radius, int numsubdivisions)
    {
        mesh->Clear();
        double t = (1.0 + System.Math.Sqrt(5.0)) / 2.0;
        double[] c = { -1, t, 0, 1, t, 0, -1, -t, 0, 1, -t, 0, 0, -1, t, 0, 1, t, 0, -1, -t, 0, 1, -t, t, 0, -1, t, 0, 1, -t, 0, -1, -t, 0, 1 };
        for (int i = 0; i < 12; i++)
        {
            mesh->AddVertex(new VelneBex.Vec3(c[3 * i], c[3 * i + 1], c[3 * i + 2]).GetNormalized() * radius);
        }
        int[] tris = { 0, 11, 5, 0, 5, 1, 0, 1, 7, 0, 7, 10, 0, 10, 11, 1, 5, 9, 5, 11, 4, 11, 10, 2, 10, 7, 6, 7, 1, 8,
                       3, 9, 4, 3, 4, 2, 3, 2, 6, 3, 6, 8, 3, 8, 9, 4, 9, 5, 2, 4, 11, 6, 2, 10, 8, 6, 7, 9, 8, 1 };
        for (int step = 0; step < numsubdivisions; step++)
        {
            System.Collections.Generic.Dictionary<long, int> midpoints = new System.Collections.Generic.Dictionary<long, int>();
            int[] finer = new int[tris.Length * 4];
            for (int f = 0; f < tris.Length / 3; f++)
            {
                int a = tris[3 * f], b = tris[3 * f + 1], d = tris[3 * f + 2];
                int ab = SphereMidpoint(mesh, midpoints, a, b, radius);
                int bd = SphereMidpoint(mesh, midpoints, b, d, radius);
                int da = SphereMidpoint(mesh, midpoints, d, a, radius);
                int[] four = { a, ab, da, b, bd, ab, d, da, bd, ab, bd, da };
                System.Array.Copy(four, 0, finer, 12 * f, 12);
            }
            tris = finer;
        }
        for (int f = 0; f < tris.Length / 3; f++)
        {
            mesh->AddTriangle(mesh->GetVertex(tris[3 * f]), mesh->GetVertex(tris[3 * f + 1]), mesh->GetVertex(tris[3 * f + 2]));
        }
    }

    private static unsafe int SphereMidpoint(MelsaRen.IMesh* mesh, System.Collections.Generic.Dictionary<long, int> midpoints, int a, int b, float radius)
    {
        long key = ((long)System.Math.Min(a, b) << 32) | (uint)System.Math.Max(a, b);
        int index;
        if (!midpoints.TryGetValue(key, out index))
        {
            VelneBex.Vec3 mid = mesh->GetVertex(a)->GetPosition() + mesh->GetVertex(b)->GetPosition();
            index = mesh->AddVertex(mid.GetNormalized() * radius)->GetIndex();
            midpoints.Add(key, index);
        }
        return index;
    }

    /// <summary>
    /// Replaces the content of mesh by the closed surface of a box of width (x), length (y) and
    /// height (z) centred on the origin, each side split into a grid of the given numbers of
    /// subdivisions (at least 1) with two outward-facing triangles per cell. Grid points on the
    /// box's edges are shared by the sides that meet there.
    /// </summary>
    internal static unsafe void Mesh_InitCuboid(MelsaRen.IMesh* mesh, float width, float length, float height, int nWidthSubdivisions, int nLengthSubdivisions, int nHeightSubdivisions)
    {
        mesh->Clear();
        int[] n = { System.Math.Max(1, nWidthSubdivisions), System.Math.Max(1, nLengthSubdivisions), System.Math.Max(1, nHeightSubdivisions) };
        double[] size = { width, length, height };
        System.Collections.Generic.Dictionary<long, System.IntPtr> points = new System.Collections.Generic.Dictionary<long, System.IntPtr>();
        // Each side: the axis it faces, the side of that axis, and two axes whose cross product
        // points outward.
        int[] sides = { 2, 0, 1, 0, 2, 1, 0, 1, 0, 0, 2, 1, 0, 1, 1, 2, 1, 0, 0, 2, 1, 1, 2, 0 };
        for (int s = 0; s < 6; s++)
        {
            int axis = sides[4 * s], u = sides[4 * s + 2], v = sides[4 * s + 3];
            int level = sides[4 * s + 1] * n[axis];
            for (int i = 0; i < n[u]; i++)
            {
                for (int j = 0; j < n[v]; j++)
                {
                    MelsaRen.CVertex* p00 = CuboidPoint(mesh, points, n, size, axis, level, u, i, v, j);
                    MelsaRen.CVertex* p10 = CuboidPoint(mesh, points, n, size, axis, level, u, i + 1, v, j);
                    MelsaRen.CVertex* p11 = CuboidPoint(mesh, points, n, size, axis, level, u, i + 1, v, j + 1);
                    MelsaRen.CVertex* p01 = CuboidPoint(mesh, points, n, size, axis, level, u, i, v, j + 1);
                    mesh->AddTriangle(p00, p10, p11);
                    mesh->AddTriangle(p00, p11, p01);
                }
            }
        }
    }

    private static unsafe MelsaRen.CVertex* CuboidPoint(MelsaRen.IMesh* mesh, System.Collections.Generic.Dictionary<long, System.IntPtr> points, int[] n, double[] size,
        int axis, int level, int u, int i, int v, int j)
    {
        int[] grid = new int[3];
        grid[axis] = level;
        grid[u] = i;
        grid[v] = j;
        long key = ((long)grid[0] << 42) | ((long)grid[1] << 21) | (long)grid[2];
        System.IntPtr vertex;
        if (!points.TryGetValue(key, out vertex))
        {
            VelneBex.Vec3 position = new VelneBex.Vec3(
                ((double)grid[0] / n[0] - 0.5) * size[0], ((double)grid[1] / n[1] - 0.5) * size[1], ((double)grid[2] / n[2] - 0.5) * size[2]);
            vertex = new System.IntPtr(mesh->AddVertex(position));
            points.Add(key, vertex);
        }
        return (MelsaRen.CVertex*)vertex;
    }

    /// <summary>
    /// Replaces the content of mesh by a flat ring in the z = 0 plane around the origin, facing
    /// +z, from innerRadius to radius: slicesAngular (at least 3) sectors, each split into
    /// stacksRadius (at least 1) rings. With innerRadius 0 it is a disk whose sectors meet in one
    /// centre vertex.
    /// </summary>
    internal static unsafe void Mesh_InitDisk(MelsaRen.IMesh* mesh, float radius, int slicesAngular, int stacksRadius, float innerRadius)
    {
        mesh->Clear();
        int slices = System.Math.Max(3, slicesAngular);
        int stacks = System.Math.Max(1, stacksRadius);
        bool center = innerRadius <= 0.0f;
        if (center)
        {
            mesh->AddVertex(VelneBex.Vec3.Zero);
        }
        int firstRing = center ? 1 : 0;
        for (int r = firstRing; r <= stacks; r++)
        {
            double ringRadius = innerRadius + (radius - innerRadius) * r / stacks;
            for (int s = 0; s < slices; s++)
            {
                double angle = 2.0 * System.Math.PI * s / slices;
                mesh->AddVertex(new VelneBex.Vec3(ringRadius * System.Math.Cos(angle), ringRadius * System.Math.Sin(angle), 0.0));
            }
        }
        for (int r = firstRing; r < stacks; r++)
        {
            int inner = (center ? 1 : 0) + (r - firstRing) * slices;
            for (int s = 0; s < slices; s++)
            {
                int s1 = (s + 1) % slices;
                mesh->AddTriangle(mesh->GetVertex(inner + s), mesh->GetVertex(inner + slices + s), mesh->GetVertex(inner + slices + s1));
                mesh->AddTriangle(mesh->GetVertex(inner + s), mesh->GetVertex(inner + slices + s1), mesh->GetVertex(inner + s1));
            }
        }
        if (center)
        {
            for (int s = 0; s < slices; s++)
            {
                mesh->AddTriangle(mesh->GetVertex(0), mesh->GetVertex(1 + s), mesh->GetVertex(1 + (s + 1) % slices));
            }
        }
    }
    /// <summary>
    /// True when the mesh is a manifold surface (with or without boundary): no edge lies in more
    /// than two triangles, and the triangles at each vertex form a single fan, connected through
    /// the edges at the vertex. Otherwise false, and pFirstNonManifoldVertex (may be null)
    /// receives the first vertex, in mesh order, where this fails. A vertex without triangles
    /// does not count against the mesh.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MeshFactory_test_manifold_topology(MelsaRen.IMesh* mesh, MelsaRen.CVertex** pFirstNonManifoldVertex)
    {
        for (int i = 0; i < mesh->GetVertexCount(); i++)
        {
            MelsaRen.CVertex* v = mesh->GetVertex(i);
            if (!IsManifoldVertex(v))
            {
                if (pFirstNonManifoldVertex != null)
                {
                    *pFirstNonManifoldVertex = v;
                }
                return false;
            }
        }
        return true;
    }

    private static unsafe bool IsManifoldVertex(MelsaRen.CVertex* v)
    {
        int n = (int)v->GetTriangleCount();
        if (n == 0)
        {
            return true;
        }
        // The fan: grow from the first triangle across edges at v that two triangles share.
        bool[] reached = new bool[n];
        reached[0] = true;
        int nReached = 1;
        for (bool grew = true; grew; )
        {
            grew = false;
            for (int a = 0; a < n; a++)
            {
                for (int b = 0; b < n && reached[a]; b++)
                {
                    if (!reached[b] && SharedEdgeAt(v, v->GetTriangle(a), v->GetTriangle(b)))
                    {
                        reached[b] = true;
                        nReached++;
                        grew = true;
                    }
                }
            }
        }
        if (nReached != n)
        {
            return false;
        }
        for (int k = 0; k < v->GetNeighborCount(); k++)
        {
            MelsaRen.CVertex* w = v->GetNeighbor(k);
            int onEdge = 0;
            for (int t = 0; t < n; t++)
            {
                onEdge += v->GetTriangle(t)->HasVertex(w) ? 1 : 0;
            }
            if (onEdge > 2)
            {
                return false;
            }
        }
        return true;
    }

    private static unsafe bool SharedEdgeAt(MelsaRen.CVertex* v, MelsaRen.CTriangle* a, MelsaRen.CTriangle* b)
    {
        for (int k = 0; k < 3; k++)
        {
            MelsaRen.CVertex* w = a->GetVertex(k);
            if (w != v && b->HasVertex(w))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The ID of the ViewerObject that holds the native object (0: none).
    /// </summary>
    internal static unsafe int GetObject3DViewerObjectID(MelsaRen.Object3D* obj)
    {
        return obj->GetViewerObjectID();
    }
}
