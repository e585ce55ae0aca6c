using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MelsaRen;
using solveren.threading;
using Vec3 = VelneBex.Vec3;

/// <summary>
/// The mesh processing jobs of MeshFactoryDotNet: welding, edge splitting and collapsing,
/// regularizing planar areas, cleaning up overlapping vertices, the validity check and closing
/// holes. A vertex passes the feature label filters of a job unless it carries a bit of
/// ignoreTheseFeatureLabels and, when restrictToTheseFeatureLabels is not 0, only if it carries a
/// bit of it.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Welds vertices that lie within maxWeldDistance of each other: the triangles of one (the
    /// welded-out vertex) go over to the other, which keeps its position. Only vertices that pass
    /// the filters take part, with onlyWeldBoundaryPoints only boundary points (as the mesh was
    /// before), and two vertices joined by an edge are never welded. Of a pair, the later vertex
    /// is welded out unless doNotRemoveTheseFeatureLabels protects it or it lacks a bit of
    /// onlyRemoveTheseFeatureLabels (when that is not 0); then the earlier one, if it may go, and
    /// otherwise the pair stays. Triangles that fall together go (degenerate ones and the second
    /// of two with the same corners). With removeOutWeldedVertices the welded-out vertices leave
    /// the mesh; otherwise they stay without triangles. progress (may be null) counts the
    /// vertices and stops the job when cancelled. Returns the number of vertices welded out.
    /// </summary>
    internal static unsafe int MeshFactory_Weld(IMesh* mesh, [MarshalAs(UnmanagedType.U1)] bool onlyWeldBoundaryPoints, float maxWeldDistance,
        int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels, int doNotRemoveTheseFeatureLabels, int onlyRemoveTheseFeatureLabels,
        IProgressTracker* progress, [MarshalAs(UnmanagedType.U1)] bool removeOutWeldedVertices)
    {
        int n = mesh->GetVertexCount();
        if (!(maxWeldDistance >= 0.0f) || n == 0)
        {
            return 0;
        }
        bool[] candidate = new bool[n];
        for (int i = 0; i < n; i++)
        {
            CVertex* v = mesh->GetVertex(i);
            candidate[i] = PassesFeatureLabels(v, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels)
                && (!onlyWeldBoundaryPoints || v->IsBoundaryPoint());
        }
        double cell = Math.Max(maxWeldDistance, 1e-6f);
        Dictionary<(long, long, long), List<int>> grid = new Dictionary<(long, long, long), List<int>>();
        bool[] weldedOut = new bool[n];
        int welded = 0;
        if (progress != null)
        {
            progress->Start((uint)n);
        }
        for (int i = 0; i < n; i++)
        {
            if (progress != null)
            {
                if (progress->IsCancellationRequested())
                {
                    break;
                }
                progress->StepDone();
            }
            if (!candidate[i])
            {
                continue;
            }
            CVertex* v = mesh->GetVertex(i);
            Vec3 p = v->GetPosition();
            (long, long, long) key = WeldGridCell(p, cell);
            int partner = -1;
            double best = double.MaxValue;
            for (long dx = -1; dx <= 1; dx++)
            for (long dy = -1; dy <= 1; dy++)
            for (long dz = -1; dz <= 1; dz++)
            {
                List<int> entries;
                if (!grid.TryGetValue((key.Item1 + dx, key.Item2 + dy, key.Item3 + dz), out entries))
                {
                    continue;
                }
                foreach (int j in entries)
                {
                    CVertex* w = mesh->GetVertex(j);
                    double d = (w->GetPosition() - p).GetLength();
                    if (d <= maxWeldDistance && d < best && !AreEdgeNeighbors(v, w))
                    {
                        best = d;
                        partner = j;
                    }
                }
            }
            List<int> own;
            if (!grid.TryGetValue(key, out own))
            {
                own = new List<int>();
                grid.Add(key, own);
            }
            if (partner < 0)
            {
                own.Add(i);
                continue;
            }
            CVertex* keep = mesh->GetVertex(partner);
            if (MayBeRemoved(v, doNotRemoveTheseFeatureLabels, onlyRemoveTheseFeatureLabels))
            {
                MergeVertexInto(mesh, v, keep);
                weldedOut[i] = true;
            }
            else if (MayBeRemoved(keep, doNotRemoveTheseFeatureLabels, onlyRemoveTheseFeatureLabels))
            {
                MergeVertexInto(mesh, keep, v);
                weldedOut[partner] = true;
                grid[WeldGridCell(keep->GetPosition(), cell)].Remove(partner);
                own.Add(i);
            }
            else
            {
                own.Add(i);
                continue;
            }
            welded++;
        }
        mesh->RemoveDetachedTriangles();
        if (removeOutWeldedVertices)
        {
            mesh->RemoveVertices(weldedOut);
        }
        return welded;
    }

    private static (long, long, long) WeldGridCell(Vec3 p, double cell)
    {
        return ((long)Math.Floor(p.x / cell), (long)Math.Floor(p.y / cell), (long)Math.Floor(p.z / cell));
    }

    private static unsafe bool PassesFeatureLabels(CVertex* v, int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels)
    {
        int label = v->GetFeatureLabel();
        return (label & ignoreTheseFeatureLabels) == 0 && (restrictToTheseFeatureLabels == 0 || (label & restrictToTheseFeatureLabels) != 0);
    }

    private static unsafe bool MayBeRemoved(CVertex* v, int doNotRemoveTheseFeatureLabels, int onlyRemoveTheseFeatureLabels)
    {
        int label = v->GetFeatureLabel();
        return (label & doNotRemoveTheseFeatureLabels) == 0 && (onlyRemoveTheseFeatureLabels == 0 || (label & onlyRemoveTheseFeatureLabels) != 0);
    }

    private static unsafe bool AreEdgeNeighbors(CVertex* v, CVertex* w)
    {
        for (int t = 0; t < (int)v->GetTriangleCount(); t++)
        {
            if (v->GetTriangle(t)->HasVertex(w))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hands the triangles of gone over to keep. A triangle that would get keep twice, or the
    /// same corners as another triangle of keep, is detached.
    /// </summary>
    private static unsafe void MergeVertexInto(IMesh* mesh, CVertex* gone, CVertex* keep)
    {
        while (gone->GetTriangleCount() > 0)
        {
            CTriangle* tri = gone->GetTriangle(0);
            if (tri->HasVertex(keep) || HasTriangleWithCorners(keep, tri, gone))
            {
                mesh->DetachTriangle(tri);
                continue;
            }
            tri->SetVertex(CornerIndexOf(tri, gone), keep);
        }
    }

    /// <summary>
    /// True when keep has a triangle whose corners are those of tri with gone replaced by keep.
    /// </summary>
    private static unsafe bool HasTriangleWithCorners(CVertex* keep, CTriangle* tri, CVertex* gone)
    {
        for (int t = 0; t < (int)keep->GetTriangleCount(); t++)
        {
            CTriangle* other = keep->GetTriangle(t);
            int same = 0;
            for (int k = 0; k < 3; k++)
            {
                CVertex* c = tri->GetVertex(k);
                same += c != gone && other->HasVertex(c) ? 1 : 0;
            }
            if (same == 2)
            {
                return true;
            }
        }
        return false;
    }

    private static unsafe int CornerIndexOf(CTriangle* tri, CVertex* v)
    {
        return tri->GetVertex(0) == v ? 0 : tri->GetVertex(1) == v ? 1 : 2;
    }

    /// <summary>
    /// Splits every edge longer than maxEdgeLength whose two ends pass the filters at its
    /// midpoint, the longest first, until no such edge is left. Both (all) triangles at the edge
    /// are split with it, so the mesh keeps its topology and winding without T-junctions. The
    /// new vertex gets the feature label bits both ends share and the mean of their colour and
    /// deformation weight. progress (may be null) counts the rounds and stops the job when
    /// cancelled. Returns the number of new vertices.
    /// </summary>
    internal static unsafe int MeshFactory_MidPointSubdivisionConsistent(IMesh* mesh, float maxEdgeLength, int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels,
        IProgressTracker* progress)
    {
        if (!(maxEdgeLength > 0.0f))
        {
            return 0;
        }
        int added = 0;
        while (progress == null || !progress->IsCancellationRequested())
        {
            List<(IntPtr, IntPtr, double)> edges = CollectEdges(mesh, (a, b, length) => length > maxEdgeLength
                && PassesFeatureLabels(a, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels)
                && PassesFeatureLabels(b, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels));
            if (edges.Count == 0)
            {
                break;
            }
            edges.Sort((e, f) => f.Item3.CompareTo(e.Item3));
            foreach ((IntPtr a, IntPtr b, double length) in edges)
            {
                if (AreEdgeNeighbors((CVertex*)a, (CVertex*)b))
                {
                    SplitEdge(mesh, (CVertex*)a, (CVertex*)b);
                    added++;
                }
            }
            if (progress != null)
            {
                progress->StepDone();
            }
        }
        return added;
    }

    private unsafe delegate bool MeshEdgeFilter(CVertex* a, CVertex* b, double length);

    /// <summary>
    /// Each edge of the mesh once (ends in index order) with its length, if the filter takes it.
    /// </summary>
    private static unsafe List<(IntPtr, IntPtr, double)> CollectEdges(IMesh* mesh, MeshEdgeFilter filter)
    {
        List<(IntPtr, IntPtr, double)> edges = new List<(IntPtr, IntPtr, double)>();
        HashSet<long> seen = new HashSet<long>();
        for (int t = 0; t < mesh->GetTriangleCount(); t++)
        {
            CTriangle* tri = mesh->GetTriangle(t);
            if (IMesh.IsDetached(tri))
            {
                continue;
            }
            for (int k = 0; k < 3; k++)
            {
                CVertex* a = tri->GetVertex(k);
                CVertex* b = tri->GetVertex((k + 1) % 3);
                if (a->GetIndex() > b->GetIndex())
                {
                    CVertex* swap = a;
                    a = b;
                    b = swap;
                }
                if (!seen.Add(((long)a->GetIndex() << 32) | (uint)b->GetIndex()))
                {
                    continue;
                }
                double length = (b->GetPosition() - a->GetPosition()).GetLength();
                if (filter(a, b, length))
                {
                    edges.Add((new IntPtr(a), new IntPtr(b), length));
                }
            }
        }
        return edges;
    }

    /// <summary>
    /// A new vertex m at the middle of the edge a b; each triangle p q c at the edge (p q being
    /// a b in its winding) becomes p m c plus a new m q c.
    /// </summary>
    private static unsafe CVertex* SplitEdge(IMesh* mesh, CVertex* a, CVertex* b)
    {
        CVertex* m = mesh->AddVertex((a->GetPosition() + b->GetPosition()) * 0.5);
        m->SetFeatureLabel(a->GetFeatureLabel() & b->GetFeatureLabel());
        m->SetColor(MeanColor(a->GetColor(), b->GetColor()));
        m->SetDeformationWeight((a->GetDeformationWeight() + b->GetDeformationWeight()) / 2.0f);
        if (a->GetSurfaceType() == b->GetSurfaceType())
        {
            m->SetSurfaceType(a->GetSurfaceType());
        }
        List<IntPtr> atEdge = new List<IntPtr>();
        for (int t = 0; t < (int)a->GetTriangleCount(); t++)
        {
            if (a->GetTriangle(t)->HasVertex(b))
            {
                atEdge.Add(new IntPtr(a->GetTriangle(t)));
            }
        }
        foreach (IntPtr p in atEdge)
        {
            CTriangle* tri = (CTriangle*)p;
            int k = tri->GetEdgeIndex(a, b);
            CVertex* q = tri->GetVertex((k + 1) % 3);
            CVertex* c = tri->GetVertex((k + 2) % 3);
            tri->SetVertex((k + 1) % 3, m);
            mesh->AddTriangle(m, q, c);
        }
        return m;
    }

    private static uint MeanColor(uint a, uint b)
    {
        uint mean = 0u;
        for (int shift = 0; shift < 32; shift += 8)
        {
            mean |= ((((a >> shift) & 0xFFu) + ((b >> shift) & 0xFFu) + 1u) / 2u) << shift;
        }
        return mean;
    }

    /// <summary>
    /// Collapses edges shorter than minEdgeLength whose two ends pass the filters, the shortest
    /// first, until none is left that may go. An edge collapses to its midpoint, or onto its end
    /// on the boundary when only one end is a boundary point; with keepBoundariesFixed boundary
    /// points never move, so an edge with both ends on the boundary stays. A collapse is left out
    /// when it would change the topology (the ends share other neighbours than the corners
    /// opposite the edge, it would join two boundary stretches, or it would remove a whole small
    /// component), turn a triangle over or make it degenerate, or move the surface by more than
    /// epsilon (the distance of either end's old position from the plane of a moved triangle).
    /// Returns the number of vertices removed.
    /// </summary>
    internal static unsafe int MeshFactory_EdgeCollapseConsistent(IMesh* mesh, float minEdgeLength, float epsilon, int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels,
        [MarshalAs(UnmanagedType.U1)] bool keepBoundariesFixed)
    {
        if (!(minEdgeLength > 0.0f))
        {
            return 0;
        }
        bool[] removed = new bool[mesh->GetVertexCount()];
        int collapsed = 0;
        for (bool again = true; again; )
        {
            again = false;
            List<(IntPtr, IntPtr, double)> edges = CollectEdges(mesh, (a, b, length) => length < minEdgeLength
                && PassesFeatureLabels(a, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels)
                && PassesFeatureLabels(b, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels));
            edges.Sort((e, f) => e.Item3.CompareTo(f.Item3));
            foreach ((IntPtr pa, IntPtr pb, double length) in edges)
            {
                CVertex* a = (CVertex*)pa;
                CVertex* b = (CVertex*)pb;
                if (removed[a->GetIndex()] || removed[b->GetIndex()] || !AreEdgeNeighbors(a, b)
                    || (b->GetPosition() - a->GetPosition()).GetLength() >= minEdgeLength)
                {
                    continue;
                }
                bool aOnBoundary = a->IsBoundaryPoint();
                bool bOnBoundary = b->IsBoundaryPoint();
                if (keepBoundariesFixed && aOnBoundary && bOnBoundary)
                {
                    continue;
                }
                CVertex* keep = bOnBoundary && !aOnBoundary ? b : a;
                CVertex* gone = keep == a ? b : a;
                Vec3 target = aOnBoundary != bOnBoundary ? keep->GetPosition() : (a->GetPosition() + b->GetPosition()) * 0.5;
                if (TryCollapseEdge(mesh, keep, gone, target, epsilon, true))
                {
                    removed[gone->GetIndex()] = true;
                    collapsed++;
                    again = true;
                }
            }
        }
        mesh->RemoveVertices(removed);
        return collapsed;
    }

    /// <summary>
    /// Collapses the edge keep gone: its triangles are detached, gone's other triangles go over to
    /// keep, and keep moves to target. Refused (false, nothing changed) for a change of topology
    /// (see MeshFactory_EdgeCollapseConsistent) and, with checkGeometry, for a turned or
    /// degenerate triangle or a surface moved by more than maxDeviation. gone is left without
    /// triangles.
    /// </summary>
    private static unsafe bool TryCollapseEdge(IMesh* mesh, CVertex* keep, CVertex* gone, Vec3 target, double maxDeviation, bool checkGeometry)
    {
        List<IntPtr> shared = new List<IntPtr>();
        HashSet<IntPtr> opposite = new HashSet<IntPtr>();
        for (int t = 0; t < (int)keep->GetTriangleCount(); t++)
        {
            CTriangle* tri = keep->GetTriangle(t);
            if (tri->HasVertex(gone))
            {
                shared.Add(new IntPtr(tri));
                opposite.Add(new IntPtr(tri->GetVertex((tri->GetEdgeIndex(keep, gone) + 2) % 3)));
            }
        }
        if (shared.Count == 0 || keep->GetTriangleCount() + gone->GetTriangleCount() == 2 * shared.Count)
        {
            return false;
        }
        for (int k = 0; k < keep->GetNeighborCount(); k++)
        {
            CVertex* w = keep->GetNeighbor(k);
            if (w != gone && AreEdgeNeighbors(w, gone) && !opposite.Contains(new IntPtr(w)))
            {
                return false;
            }
        }
        if (shared.Count == 2 && keep->GetNeighborCount() == 3 && gone->GetNeighborCount() == 3)
        {
            return false;
        }
        if (shared.Count > 2 || (shared.Count == 2 && keep->IsBoundaryPoint() && gone->IsBoundaryPoint()))
        {
            return false;
        }
        if (checkGeometry && (!MovedTrianglesStayValid(keep, gone, target, keep->GetPosition(), gone->GetPosition(), maxDeviation)
                           || !MovedTrianglesStayValid(gone, keep, target, keep->GetPosition(), gone->GetPosition(), maxDeviation)))
        {
            return false;
        }
        foreach (IntPtr tri in shared)
        {
            mesh->DetachTriangle((CTriangle*)tri);
        }
        while (gone->GetTriangleCount() > 0)
        {
            CTriangle* tri = gone->GetTriangle(0);
            tri->SetVertex(CornerIndexOf(tri, gone), keep);
        }
        keep->SetPosition(target);
        return true;
    }

    /// <summary>
    /// For the triangles of v without other (the ones that move when v goes to target): true
    /// when none turns over or becomes degenerate and the old positions a and b lie within
    /// maxDeviation of each moved triangle's plane.
    /// </summary>
    private static unsafe bool MovedTrianglesStayValid(CVertex* v, CVertex* other, Vec3 target, Vec3 a, Vec3 b, double maxDeviation)
    {
        for (int t = 0; t < (int)v->GetTriangleCount(); t++)
        {
            CTriangle* tri = v->GetTriangle(t);
            if (tri->HasVertex(other))
            {
                continue;
            }
            int k = CornerIndexOf(tri, v);
            Vec3 p1 = tri->GetVertex((k + 1) % 3)->GetPosition();
            Vec3 p2 = tri->GetVertex((k + 2) % 3)->GetPosition();
            Vec3 before = (p1 - v->GetPosition()).Cross(p2 - v->GetPosition());
            Vec3 after = (p1 - target).Cross(p2 - target);
            double length = after.GetLength();
            if (after.Dot(before) <= 0.0 || length <= 1e-12 * Math.Max((p1 - target).GetLengthSqr(), (p2 - target).GetLengthSqr()))
            {
                return false;
            }
            Vec3 normal = after / length;
            if (Math.Abs((a - target).Dot(normal)) > maxDeviation || Math.Abs((b - target).Dot(normal)) > maxDeviation)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Makes the triangulation of the planar areas regular. An area counts as planar where
    /// corners lie within epsilon of the plane of their neighbourhood. In rounds (at most ten,
    /// until nothing changes by more than epsilon): the diagonal of two neighbouring triangles
    /// that lie in one plane is flipped where the opposite angles add up to more than 180
    /// degrees (Delaunay), and each inner vertex of a planar area moves, within its plane, to the
    /// centre of its neighbours unless a triangle would turn over. Boundary points stay.
    /// </summary>
    internal static unsafe void MeshFactory_RegularizePlanarAreas(IMesh* mesh, float epsilon)
    {
        double tolerance = Math.Max(epsilon, 0.0f);
        for (int round = 0; round < 10; round++)
        {
            int flips = FlipPlanarEdges(mesh, tolerance);
            double moved = RelaxPlanarVertices(mesh, tolerance);
            if (flips == 0 && moved <= tolerance)
            {
                break;
            }
        }
    }

    private static unsafe int FlipPlanarEdges(IMesh* mesh, double tolerance)
    {
        int flips = 0;
        for (int t = 0; t < mesh->GetTriangleCount(); t++)
        {
            for (int k = 0; k < 3; k++)
            {
                CTriangle* tri = mesh->GetTriangle(t);
                CVertex* a = tri->GetVertex(k);
                CVertex* b = tri->GetVertex((k + 1) % 3);
                CVertex* c = tri->GetVertex((k + 2) % 3);
                CTriangle* other = null;
                int count = 0;
                for (int j = 0; j < (int)a->GetTriangleCount(); j++)
                {
                    CTriangle* candidate = a->GetTriangle(j);
                    if (candidate != tri && candidate->HasVertex(b))
                    {
                        other = candidate;
                        count++;
                    }
                }
                if (count != 1 || other->GetVertex((other->GetEdgeIndex(a, b) + 1) % 3) != a)
                {
                    continue;
                }
                CVertex* d = other->GetVertex((CornerIndexOf(other, a) + 1) % 3);
                if (d == c || AreEdgeNeighbors(c, d))
                {
                    continue;
                }
                Vec3 pa = a->GetPosition(), pb = b->GetPosition(), pc = c->GetPosition(), pd = d->GetPosition();
                Vec3 n1 = (pb - pa).Cross(pc - pa);
                Vec3 n2 = (pa - pb).Cross(pd - pb);
                if (n1.GetLength() == 0.0 || n2.GetLength() == 0.0
                    || Math.Abs((pd - pa).Dot(n1.GetNormalized())) > tolerance || Math.Abs((pc - pa).Dot(n2.GetNormalized())) > tolerance)
                {
                    continue;
                }
                if ((pa - pc).CalculateInnerAngle(pb - pc) + (pa - pd).CalculateInnerAngle(pb - pd) <= Math.PI + 1e-9)
                {
                    continue;
                }
                Vec3 normal = n1 + n2;
                if ((pb - pd).Cross(pc - pd).Dot(normal) <= 0.0 || (pa - pc).Cross(pd - pc).Dot(normal) <= 0.0)
                {
                    continue;
                }
                // a b c and b a d become d b c and c a d.
                tri->SetVertex(k, d);
                other->SetVertex(CornerIndexOf(other, b), c);
                flips++;
            }
        }
        return flips;
    }

    /// <summary>
    /// Moves the inner vertices of planar areas to the centre of their neighbours (projected
    /// onto their plane); returns the longest move.
    /// </summary>
    private static unsafe double RelaxPlanarVertices(IMesh* mesh, double tolerance)
    {
        double longest = 0.0;
        for (int i = 0; i < mesh->GetVertexCount(); i++)
        {
            CVertex* v = mesh->GetVertex(i);
            int n = v->GetNeighborCount();
            if (n == 0 || v->IsBoundaryPoint())
            {
                continue;
            }
            Vec3 p = v->GetPosition();
            Vec3 normal = SumOfTriangleNormals(v);
            if (normal.GetLength() == 0.0)
            {
                continue;
            }
            normal = normal.GetNormalized();
            Vec3 centre = Vec3.Zero;
            bool planar = true;
            for (int k = 0; k < n; k++)
            {
                Vec3 q = v->GetNeighbor(k)->GetPosition();
                planar &= Math.Abs((q - p).Dot(normal)) <= tolerance;
                centre = centre + q;
            }
            Vec3 move = centre / n - p;
            move = move - normal * move.Dot(normal);
            if (!planar || !MovedTrianglesStayValid(v, null, p + move, p, p, double.MaxValue))
            {
                continue;
            }
            v->SetPosition(p + move);
            longest = Math.Max(longest, move.GetLength());
        }
        return longest;
    }

    /// <summary>
    /// The sum of the (area-weighted) normals of the vertex's triangles; zero when they cancel.
    /// </summary>
    private static unsafe Vec3 SumOfTriangleNormals(CVertex* v)
    {
        Vec3 normal = Vec3.Zero;
        for (int t = 0; t < (int)v->GetTriangleCount(); t++)
        {
            CTriangle* tri = v->GetTriangle(t);
            Vec3 p0 = tri->GetVertex(0)->GetPosition();
            normal = normal + (tri->GetVertex(1)->GetPosition() - p0).Cross(tri->GetVertex(2)->GetPosition() - p0);
        }
        return normal;
    }

    /// <summary>
    /// Removes vertices that overlap a neighbour: every edge no longer than overlapDistance is
    /// collapsed onto one of its ends, in rounds (at most maxIterations) until none is left that
    /// may go. The vertex that goes must not carry a bit of
    /// dontCollapseVerticesWithTheseFeatureLabels, must carry one of
    /// onlyCollapseVerticesWithTheseFeatureLabels when that is not 0, and with
    /// keepBoundariesFixed must not be a boundary point; the other end keeps its position.
    /// Collapses that would change the topology are left out. cancelToken (may be null) stops the
    /// job between rounds. Returns the number of vertices removed.
    /// </summary>
    internal static unsafe int MeshFactory_CleanupVertexOverlaps(IMesh* mesh, [MarshalAs(UnmanagedType.U1)] bool keepBoundariesFixed,
        int dontCollapseVerticesWithTheseFeatureLabels, int onlyCollapseVerticesWithTheseFeatureLabels, float overlapDistance, int maxIterations,
        solveren.threading.CancellationToken* cancelToken)
    {
        bool[] removed = new bool[mesh->GetVertexCount()];
        int collapsed = 0;
        for (int round = 0; round < maxIterations; round++)
        {
            if (cancelToken != null && cancelToken->IsCancellationRequested())
            {
                break;
            }
            List<(IntPtr, IntPtr, double)> edges = CollectEdges(mesh, (a, b, length) => length <= overlapDistance);
            edges.Sort((e, f) => e.Item3.CompareTo(f.Item3));
            int before = collapsed;
            foreach ((IntPtr pa, IntPtr pb, double length) in edges)
            {
                CVertex* a = (CVertex*)pa;
                CVertex* b = (CVertex*)pb;
                if (removed[a->GetIndex()] || removed[b->GetIndex()] || !AreEdgeNeighbors(a, b))
                {
                    continue;
                }
                CVertex* gone = MayCollapse(b, keepBoundariesFixed, dontCollapseVerticesWithTheseFeatureLabels, onlyCollapseVerticesWithTheseFeatureLabels) ? b
                    : MayCollapse(a, keepBoundariesFixed, dontCollapseVerticesWithTheseFeatureLabels, onlyCollapseVerticesWithTheseFeatureLabels) ? a : null;
                CVertex* keep = gone == b ? a : b;
                if (gone != null && TryCollapseEdge(mesh, keep, gone, keep->GetPosition(), 0.0, false))
                {
                    removed[gone->GetIndex()] = true;
                    collapsed++;
                }
            }
            if (collapsed == before)
            {
                break;
            }
        }
        mesh->RemoveVertices(removed);
        return collapsed;
    }

    private static unsafe bool MayCollapse(CVertex* v, bool keepBoundariesFixed, int dontCollapseVerticesWithTheseFeatureLabels, int onlyCollapseVerticesWithTheseFeatureLabels)
    {
        return MayBeRemoved(v, dontCollapseVerticesWithTheseFeatureLabels, onlyCollapseVerticesWithTheseFeatureLabels)
            && !(keepBoundariesFixed && v->IsBoundaryPoint());
    }
}
