using System;
using System.Collections.Generic;
using MelsaRen;
using solveren.threading;
using Vec3 = VelneBex.Vec3;

/// <summary>
/// The validity check of a mesh and the closing of its holes (MeshFactoryDotNet.check_validity
/// and closeHolesByFans).
/// </summary>
internal partial class Module1
{
    // The bits of MeshFactoryDotNet.MeshErrorFlags.
    private const int ERRFLAG_NOT_MANIFOLD = 1;
    private const int ERRFLAG_NOT_COMPACT = 2;
    private const int ERRFLAG_DEGENERATE_TRIANGLES = 4;
    private const int ERRFLAG_FLIPPED_EDGE = 8;
    private const int ERRFLAG_SELF_INTERSECTING = 16;
    private const int ERRFLAG_BAD_SIGNED_DISTANCES = 32;
    private const int ERRFLAG_INSIDE_OUT = 64;

    /// <summary>
    /// The MeshErrorFlags of the faults the mesh has, of those in onlyCheckForTheseFlags (0: the
    /// mesh is valid): NOT_MANIFOLD as MeshFactory_test_manifold_topology; NOT_COMPACT, a vertex
    /// that no triangle uses; DEGENERATE_TRIANGLES, a triangle whose area is next to nothing
    /// against its longest edge (collinear or coinciding corners); FLIPPED_EDGE, two triangles
    /// that run through an edge in the same direction (their windings disagree); SELF_INTERSECTING,
    /// an edge of a triangle that pierces or touches a triangle it is not joined to (triangles
    /// sharing an edge, and overlaps within one plane, are not examined); BAD_SIGNED_DISTANCES,
    /// an open mesh (an edge with a single triangle), which has no inside to measure signed
    /// distances against; INSIDE_OUT, a closed, consistently wound mesh whose enclosed volume is
    /// negative (the triangles face inward).
    /// </summary>
    internal static unsafe int MeshFactory_check_validity(IMesh* mesh, int onlyCheckForTheseFlags)
    {
        int flags = 0;
        if ((onlyCheckForTheseFlags & ERRFLAG_NOT_MANIFOLD) != 0 && !MeshFactory_test_manifold_topology(mesh, null))
        {
            flags |= ERRFLAG_NOT_MANIFOLD;
        }
        for (int i = 0; i < mesh->GetVertexCount() && (onlyCheckForTheseFlags & ERRFLAG_NOT_COMPACT) != 0; i++)
        {
            if (mesh->GetVertex(i)->GetTriangleCount() == 0)
            {
                flags |= ERRFLAG_NOT_COMPACT;
                break;
            }
        }
        for (int t = 0; t < mesh->GetTriangleCount() && (onlyCheckForTheseFlags & ERRFLAG_DEGENERATE_TRIANGLES) != 0; t++)
        {
            if (IsDegenerateTriangle(mesh->GetTriangle(t)))
            {
                flags |= ERRFLAG_DEGENERATE_TRIANGLES;
                break;
            }
        }
        Dictionary<long, int> directed = new Dictionary<long, int>();
        Dictionary<long, int> undirected = new Dictionary<long, int>();
        for (int t = 0; t < mesh->GetTriangleCount(); t++)
        {
            CTriangle* tri = mesh->GetTriangle(t);
            for (int k = 0; k < 3; k++)
            {
                int a = tri->GetVertex(k)->GetIndex(), b = tri->GetVertex((k + 1) % 3)->GetIndex();
                long key = ((long)a << 32) | (uint)b;
                directed[key] = directed.TryGetValue(key, out int n) ? n + 1 : 1;
                key = ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
                undirected[key] = undirected.TryGetValue(key, out n) ? n + 1 : 1;
            }
        }
        bool flipped = false, open = false;
        foreach (int n in directed.Values)
        {
            flipped |= n > 1;
        }
        foreach (int n in undirected.Values)
        {
            open |= n == 1;
        }
        if (flipped && (onlyCheckForTheseFlags & ERRFLAG_FLIPPED_EDGE) != 0)
        {
            flags |= ERRFLAG_FLIPPED_EDGE;
        }
        if (open && (onlyCheckForTheseFlags & ERRFLAG_BAD_SIGNED_DISTANCES) != 0)
        {
            flags |= ERRFLAG_BAD_SIGNED_DISTANCES;
        }
        if (!open && !flipped && (onlyCheckForTheseFlags & ERRFLAG_INSIDE_OUT) != 0 && EnclosedSignedVolume(mesh) < 0.0)
        {
            flags |= ERRFLAG_INSIDE_OUT;
        }
        if ((onlyCheckForTheseFlags & ERRFLAG_SELF_INTERSECTING) != 0 && IsSelfIntersecting(mesh))
        {
            flags |= ERRFLAG_SELF_INTERSECTING;
        }
        return flags;
    }

    private static unsafe bool IsDegenerateTriangle(CTriangle* tri)
    {
        Vec3 a = tri->GetVertex(0)->GetPosition(), b = tri->GetVertex(1)->GetPosition(), c = tri->GetVertex(2)->GetPosition();
        double longest = Math.Max((b - a).GetLengthSqr(), Math.Max((c - b).GetLengthSqr(), (a - c).GetLengthSqr()));
        return longest == 0.0 || (b - a).Cross(c - a).GetLength() <= 1e-7 * longest;
    }

    private static unsafe double EnclosedSignedVolume(IMesh* mesh)
    {
        double volume = 0.0;
        for (int t = 0; t < mesh->GetTriangleCount(); t++)
        {
            CTriangle* tri = mesh->GetTriangle(t);
            volume += tri->GetVertex(0)->GetPosition().Dot(tri->GetVertex(1)->GetPosition().Cross(tri->GetVertex(2)->GetPosition())) / 6.0;
        }
        return volume;
    }

    /// <summary>
    /// Sweeps the triangles' boxes along x; triangles whose boxes overlap are tested edge against
    /// triangle: all edges for triangles without a common corner, the edge opposite the common
    /// corner for triangles with one.
    /// </summary>
    private static unsafe bool IsSelfIntersecting(IMesh* mesh)
    {
        int count = mesh->GetTriangleCount();
        Vec3[] min = new Vec3[count], max = new Vec3[count];
        int[] order = new int[count];
        for (int t = 0; t < count; t++)
        {
            CTriangle* tri = mesh->GetTriangle(t);
            Vec3 a = tri->GetVertex(0)->GetPosition(), b = tri->GetVertex(1)->GetPosition(), c = tri->GetVertex(2)->GetPosition();
            min[t] = new Vec3(Math.Min(a.x, Math.Min(b.x, c.x)), Math.Min(a.y, Math.Min(b.y, c.y)), Math.Min(a.z, Math.Min(b.z, c.z)));
            max[t] = new Vec3(Math.Max(a.x, Math.Max(b.x, c.x)), Math.Max(a.y, Math.Max(b.y, c.y)), Math.Max(a.z, Math.Max(b.z, c.z)));
            order[t] = t;
        }
        Array.Sort(order, (s, t) => min[s].x.CompareTo(min[t].x));
        for (int i = 0; i < count; i++)
        {
            int s = order[i];
            for (int j = i + 1; j < count && min[order[j]].x <= max[s].x; j++)
            {
                int t = order[j];
                if (min[t].y <= max[s].y && min[s].y <= max[t].y && min[t].z <= max[s].z && min[s].z <= max[t].z
                    && TrianglesIntersect(mesh->GetTriangle(s), mesh->GetTriangle(t)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static unsafe bool TrianglesIntersect(CTriangle* s, CTriangle* t)
    {
        int common = 0, cornerOfS = -1, cornerOfT = -1;
        for (int k = 0; k < 3; k++)
        {
            if (t->HasVertex(s->GetVertex(k)))
            {
                common++;
                cornerOfS = k;
                cornerOfT = CornerIndexOf(t, s->GetVertex(k));
            }
        }
        if (common >= 2)
        {
            return false;
        }
        for (int k = 0; k < 3; k++)
        {
            if ((common == 0 || k == (cornerOfS + 1) % 3) && EdgeHitsTriangle(s, k, t))
            {
                return true;
            }
            if ((common == 0 || k == (cornerOfT + 1) % 3) && EdgeHitsTriangle(t, k, s))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether edge k of s meets triangle t (edges and corners included); an edge parallel to t
    /// does not.
    /// </summary>
    private static unsafe bool EdgeHitsTriangle(CTriangle* s, int k, CTriangle* t)
    {
        Vec3 p = s->GetVertex(k)->GetPosition();
        Vec3 dir = s->GetVertex((k + 1) % 3)->GetPosition() - p;
        Vec3 a = t->GetVertex(0)->GetPosition();
        Vec3 e1 = t->GetVertex(1)->GetPosition() - a, e2 = t->GetVertex(2)->GetPosition() - a;
        Vec3 h = dir.Cross(e2);
        double det = e1.Dot(h);
        if (Math.Abs(det) <= 1e-12 * e1.GetLength() * e2.GetLength() * dir.GetLength())
        {
            return false;
        }
        Vec3 sv = p - a;
        double u = sv.Dot(h) / det;
        Vec3 q = sv.Cross(e1);
        double v = dir.Dot(q) / det;
        double along = e2.Dot(q) / det;
        return u >= 0.0 && v >= 0.0 && u + v <= 1.0 && along >= 0.0 && along <= 1.0;
    }

    /// <summary>
    /// Closes holes of the mesh by fans. A hole is a loop of boundary edges; it is closed when it
    /// has at most edgeCount edges and a length (the way round it) of at most
    /// closeHoleMaxWayLength (a limit of 0 or less: none), and all its corners pass the filters.
    /// A hole of three edges gets one triangle; a larger one a new vertex at the centre of its
    /// corners and a fan of triangles from there to its edges, wound like the triangles around
    /// it. A loop that passes a corner twice is left open. pNewVertexCount, pNewTriangleCount and
    /// pHolesLeftOpen (each may be null) receive the numbers. progress (may be null) counts the
    /// holes and stops the job when cancelled. Returns the number of holes closed.
    /// </summary>
    internal static unsafe int MeshFactory_closeHolesByFans(IMesh* mesh, int edgeCount, float closeHoleMaxWayLength, int* pNewVertexCount, int* pNewTriangleCount,
        int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels, int* pHolesLeftOpen, IProgressTracker* progress)
    {
        List<List<IntPtr>> holes = FindHoles(mesh);
        int closed = 0, newVertices = 0, newTriangles = 0;
        if (progress != null)
        {
            progress->Start((uint)holes.Count);
        }
        foreach (List<IntPtr> hole in holes)
        {
            if (progress != null)
            {
                if (progress->IsCancellationRequested())
                {
                    break;
                }
                progress->StepDone();
            }
            int n = hole.Count;
            double wayLength = 0.0;
            bool passes = true;
            Vec3 centre = Vec3.Zero;
            for (int i = 0; i < n; i++)
            {
                CVertex* v = (CVertex*)hole[i];
                wayLength += (((CVertex*)hole[(i + 1) % n])->GetPosition() - v->GetPosition()).GetLength();
                passes &= PassesFeatureLabels(v, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels);
                centre = centre + v->GetPosition();
            }
            if (!passes || (edgeCount > 0 && n > edgeCount) || (closeHoleMaxWayLength > 0.0f && wayLength > closeHoleMaxWayLength))
            {
                continue;
            }
            if (n == 3)
            {
                mesh->AddTriangle((CVertex*)hole[0], (CVertex*)hole[1], (CVertex*)hole[2]);
                newTriangles++;
            }
            else
            {
                CVertex* hub = mesh->AddVertex(centre / n);
                newVertices++;
                for (int i = 0; i < n; i++)
                {
                    mesh->AddTriangle((CVertex*)hole[i], (CVertex*)hole[(i + 1) % n], hub);
                    newTriangles++;
                }
            }
            closed++;
        }
        if (pNewVertexCount != null)
        {
            *pNewVertexCount = newVertices;
        }
        if (pNewTriangleCount != null)
        {
            *pNewTriangleCount = newTriangles;
        }
        if (pHolesLeftOpen != null)
        {
            *pHolesLeftOpen = holes.Count - closed;
        }
        return closed;
    }

    /// <summary>
    /// The boundary loops, each as its corners in the order that runs against the winding of the
    /// triangles at its edges: a boundary edge that its triangle runs from u to v puts u after v
    /// in the loop. Loops through a corner with two boundary edges leaving it are left out.
    /// </summary>
    private static unsafe List<List<IntPtr>> FindHoles(IMesh* mesh)
    {
        Dictionary<IntPtr, IntPtr> next = new Dictionary<IntPtr, IntPtr>();
        HashSet<IntPtr> ambiguous = new HashSet<IntPtr>();
        for (int t = 0; t < mesh->GetTriangleCount(); t++)
        {
            CTriangle* tri = mesh->GetTriangle(t);
            for (int k = 0; k < 3; k++)
            {
                CVertex* u = tri->GetVertex(k);
                CVertex* v = tri->GetVertex((k + 1) % 3);
                if (!u->IsBoundaryEdge(v, null, null, null))
                {
                    continue;
                }
                if (next.ContainsKey(new IntPtr(v)))
                {
                    ambiguous.Add(new IntPtr(v));
                }
                next[new IntPtr(v)] = new IntPtr(u);
            }
        }
        List<List<IntPtr>> holes = new List<List<IntPtr>>();
        HashSet<IntPtr> visited = new HashSet<IntPtr>();
        for (int i = 0; i < mesh->GetVertexCount(); i++)
        {
            IntPtr start = new IntPtr(mesh->GetVertex(i));
            if (!next.ContainsKey(start) || visited.Contains(start))
            {
                continue;
            }
            List<IntPtr> loop = new List<IntPtr>();
            bool usable = true;
            IntPtr v = start;
            do
            {
                usable &= !ambiguous.Contains(v) && visited.Add(v);
                loop.Add(v);
            }
            while (next.TryGetValue(v, out v) && v != start && loop.Count <= next.Count);
            if (usable && v == start)
            {
                holes.Add(loop);
            }
        }
        return holes;
    }
}
