using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelsaRen;
using VelneBex;

/// <summary>
/// The engine's picking: rays and nearest points on the mesh of an Object3D in world coordinates
/// (the object's transformation respected), through the mesh's accelerator when one was asked
/// for, and the camera's unprojection of a window point into a world ray.
/// Vertex label filters: a vertex passes unless it carries a bit of ignoreFL and, when restrictFL
/// is not 0, only if it carries a bit of restrictFL; a triangle counts when its three corners
/// pass (as IMesh.CopyInto keeps them).
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Corners within this fraction of an edge outside a triangle still count as inside, so a ray
    /// through a shared edge or corner does not slip between the triangles.
    /// </summary>
    const double RayTriangleEdgeTolerance = 1e-12;

    // ---------------------------------------------------------------- accelerators

    internal static unsafe void Object3D_InitMeshAccelerators(Object3D* obj, bool forPointSearch, bool forRays)
    {
        IMesh* mesh = obj == null ? null : obj->GetMesh();
        if (mesh != null)
        {
            mesh->InitAccelerators(forPointSearch, forRays);
        }
    }

    internal static unsafe bool Object3D_HasMeshAcceleratorForRays(Object3D* obj)
    {
        IMesh* mesh = obj == null ? null : obj->GetMesh();
        return mesh != null && mesh->HasAcceleratorForRays();
    }

    internal static unsafe bool Object3D_HasMeshAcceleratorForPointSearch(Object3D* obj)
    {
        IMesh* mesh = obj == null ? null : obj->GetMesh();
        return mesh != null && mesh->HasAcceleratorForPointSearch();
    }

    // ---------------------------------------------------------------- rays

    /// <summary>
    /// The hit of the world ray on the object's mesh nearest to the ray origin, at a world
    /// distance from minDist to maxDist (both sides of a triangle count). False, with hit
    /// untouched, for no hit, an invalid ray, no mesh or a transformation without inverse.
    /// Without an accelerator for rays, numberOfThreads above 1 shares the triangles out among
    /// that many threads.
    /// </summary>
    internal static unsafe bool Object3D_FindRayIntersection(Object3D* obj, Ray ray, double minDist, double maxDist, int ignoreFL, int restrictFL, MeshHit* hit, int numberOfThreads = 0)
    {
        List<MeshHit> hits = RayHits(obj, ray, minDist, maxDist, ignoreFL, restrictFL, true, numberOfThreads);
        if (hits.Count == 0)
        {
            return false;
        }
        *hit = hits[0];
        return true;
    }

    /// <summary>
    /// All hits of the world ray on the object's mesh from minDist to maxDist, nearest first;
    /// a ray through an edge or corner shared by several triangles gives that point once. Empty
    /// where Object3D_FindRayIntersection gives false.
    /// </summary>
    internal static unsafe MeshHit[] Object3D_FindRayIntersections(Object3D* obj, Ray ray, double minDist, double maxDist, int ignoreFL, int restrictFL)
    {
        List<MeshHit> hits = RayHits(obj, ray, minDist, maxDist, ignoreFL, restrictFL, false, 0);
        hits.Sort((a, b) => a.Distance.CompareTo(b.Distance));
        List<MeshHit> distinct = new List<MeshHit>(hits.Count);
        foreach (MeshHit h in hits)
        {
            if (distinct.Count > 0)
            {
                MeshHit last = distinct[distinct.Count - 1];
                if (h.Distance - last.Distance <= 1e-9 * Math.Max(1.0, h.Distance))
                {
                    continue;
                }
            }
            distinct.Add(h);
        }
        return distinct.ToArray();
    }

    /// <summary>
    /// The hit of the world ray nearest to its origin on what the mouse picks of the object: the
    /// points of a point edit object, each a sphere of its radius about it (the hit's vertex that
    /// point, its distance where the ray enters the sphere), the shaft of a direction edit object
    /// (from its origin to its tip, within its thickness), the mesh triangles of any other.
    /// </summary>
    internal static unsafe bool Object3D_FindMouseRayIntersection(Object3D* obj, Ray ray, MeshHit* hit)
    {
        if (obj == null || obj->m_Kind == Object3DKind.Mesh || !ray.isValid)
        {
            return Object3D_FindRayIntersection(obj, ray, 0.0, double.MaxValue, 0, 0, hit);
        }
        Matrix4 toWorld = Object3D_GetMatrix4(obj);
        Vec3 d = ray.Direction.GetNormalized();
        MeshHit best = new MeshHit();
        best.Distance = double.MaxValue;
        if (obj->m_Kind == Object3DKind.PointEdit)
        {
            CanvasObject* canvas = (CanvasObject*)obj;
            int n = (obj->m_Mesh != null) ? obj->m_Mesh->GetVertexCount() : 0;
            for (int i = 0; i < n; i++)
            {
                CVertex* vertex = obj->m_Mesh->GetVertex(i);
                Vec3 toCenter = toWorld.Mult(vertex->GetPosition()) - ray.Origin;
                double along = toCenter.Dot(d);
                double r = canvas->GetPointRadius(i);
                double halfChord2 = r * r - (toCenter.Dot(toCenter) - along * along);
                if (halfChord2 < 0.0 || along + Math.Sqrt(halfChord2) < 0.0)
                {
                    continue;
                }
                double entry = Math.Max(0.0, along - Math.Sqrt(halfChord2));
                if (entry < best.Distance)
                {
                    best.Distance = entry;
                    best.Vertex = vertex;
                }
            }
        }
        else
        {
            // The closest points of the ray (s >= 0) and the shaft (t in [0, 1]).
            DirectionEditObject* arrow = (DirectionEditObject*)obj;
            Vec3 start = toWorld.Mult(arrow->m_Origin);
            Vec3 shaft = toWorld.Mult(arrow->m_Origin + arrow->m_Direction.GetNormalized() * arrow->m_ArrowLength) - start;
            Vec3 w = ray.Origin - start;
            double b = d.Dot(shaft), c = d.Dot(w), e = shaft.Dot(shaft), f = shaft.Dot(w);
            double s = (e - b * b > 0.0) ? Math.Max(0.0, (b * f - c * e) / (e - b * b)) : 0.0;
            double t = (e > 0.0) ? (b * s + f) / e : 0.0;
            if (t < 0.0 || t > 1.0)
            {
                t = Math.Min(1.0, Math.Max(0.0, t));
                s = Math.Max(0.0, b * t - c);
            }
            if ((ray.Origin + d * s - (start + shaft * t)).GetLength() <= arrow->m_ArrowThickness)
            {
                best.Distance = s;
            }
        }
        if (best.Distance == double.MaxValue)
        {
            return false;
        }
        best.Location = ray.Origin + d * best.Distance;
        best.LocationLocal = toWorld.Inverse().Mult(best.Location);
        *hit = best;
        return true;
    }

    static unsafe List<MeshHit> RayHits(Object3D* obj, Ray ray, double minDist, double maxDist, int ignoreFL, int restrictFL, bool nearestOnly, int numberOfThreads)
    {
        List<MeshHit> hits = new List<MeshHit>();
        IMesh* mesh = obj == null ? null : obj->GetMesh();
        if (mesh == null || !ray.isValid)
        {
            return hits;
        }
        Matrix4 toWorld = Object3D_GetMatrix4(obj);
        Matrix4 toLocal = toWorld.Inverse();
        if (toLocal.isZero)
        {
            return hits;
        }
        double length = ray.Direction.GetLength();
        Vec3 o = toLocal.Mult(ray.Origin);
        Vec3 d = toLocal.MultDirMatrix(ray.Direction);
        double tMin = Math.Max(0.0, minDist) / length;
        double tMax = maxDist / length;
        MeshAccelerator* acc = mesh->HasAcceleratorForRays() ? mesh->GetAccelerator() : null;
        if (acc == null && nearestOnly && numberOfThreads > 1)
        {
            // Each thread takes every numberOfThreads-th triangle; the nearest of their hits wins.
            IntPtr meshPtr = (IntPtr)mesh;
            int n = mesh->GetTriangleCount();
            List<MeshHit>[] partial = new List<MeshHit>[numberOfThreads];
            double tEnd = tMax;
            Parallel.For(0, numberOfThreads, k =>
            {
                IMesh* m = (IMesh*)meshPtr;
                List<MeshHit> own = new List<MeshHit>();
                double ownMax = tEnd;
                for (int i = k; i < n; i += numberOfThreads)
                {
                    RayTriangle(m->GetTriangle(i), o, d, tMin, ref ownMax, ignoreFL, restrictFL, true, own);
                }
                partial[k] = own;
            });
            foreach (List<MeshHit> own in partial)
            {
                if (own.Count > 0 && (hits.Count == 0 || own[0].Distance < hits[0].Distance))
                {
                    hits.Clear();
                    hits.Add(own[0]);
                }
            }
        }
        else if (acc == null)
        {
            int n = mesh->GetTriangleCount();
            for (int i = 0; i < n; i++)
            {
                RayTriangle(mesh->GetTriangle(i), o, d, tMin, ref tMax, ignoreFL, restrictFL, nearestOnly, hits);
            }
        }
        else if (acc->m_nNodes > 0)
        {
            Vec3 inv = new Vec3(1.0 / d.x, 1.0 / d.y, 1.0 / d.z);
            Stack<int> stack = new Stack<int>();
            stack.Push(0);
            while (stack.Count > 0)
            {
                BvhNode* nd = acc->m_Nodes + stack.Pop();
                if (!MeshAccelerator.RayHitsBox(nd, o, inv, tMin, tMax))
                {
                    continue;
                }
                if (nd->Count == 0)
                {
                    stack.Push(nd->Second);
                    stack.Push(nd->First);
                    continue;
                }
                for (int i = nd->First; i < nd->First + nd->Count; i++)
                {
                    RayTriangle(mesh->GetTriangle(acc->m_TriIndices[i]), o, d, tMin, ref tMax, ignoreFL, restrictFL, nearestOnly, hits);
                }
            }
        }
        for (int i = 0; i < hits.Count; i++)
        {
            MeshHit h = hits[i];
            h.Location = toWorld.Mult(h.LocationLocal);
            h.Normal = WorldNormal(toWorld, h.Triangle);
            h.Distance = h.Distance * length;
            hits[i] = h;
        }
        return hits;
    }

    /// <summary>
    /// Adds the hit of the mesh-space ray o + t d on tri for t in [tMin, tMax] (Möller-Trumbore,
    /// both sides); nearestOnly keeps only the nearest hit in hits and shortens tMax to it.
    /// Distance holds t until RayHits turns it into world units.
    /// </summary>
    static unsafe void RayTriangle(CTriangle* tri, Vec3 o, Vec3 d, double tMin, ref double tMax, int ignoreFL, int restrictFL, bool nearestOnly, List<MeshHit> hits)
    {
        if (!TrianglePasses(tri, ignoreFL, restrictFL))
        {
            return;
        }
        Vec3 a = tri->m_V0->GetPosition();
        Vec3 e1 = tri->m_V1->GetPosition() - a;
        Vec3 e2 = tri->m_V2->GetPosition() - a;
        Vec3 p = d.Cross(e2);
        double det = e1.Dot(p);
        if (det == 0.0 || double.IsNaN(det))
        {
            return;
        }
        double inv = 1.0 / det;
        Vec3 s = o - a;
        double u = s.Dot(p) * inv;
        if (u < -RayTriangleEdgeTolerance || u > 1.0 + RayTriangleEdgeTolerance)
        {
            return;
        }
        Vec3 q = s.Cross(e1);
        double v = d.Dot(q) * inv;
        if (v < -RayTriangleEdgeTolerance || u + v > 1.0 + RayTriangleEdgeTolerance)
        {
            return;
        }
        double t = e2.Dot(q) * inv;
        if (t < tMin || t > tMax)
        {
            return;
        }
        MeshHit hit = new MeshHit();
        hit.Triangle = tri;
        hit.U = u;
        hit.V = v;
        hit.Vertex = NearestCorner(tri, u, v);
        hit.LocationLocal = o + d * t;
        hit.Distance = t;
        if (nearestOnly)
        {
            hits.Clear();
            tMax = t;
        }
        hits.Add(hit);
    }

    // ---------------------------------------------------------------- nearest points

    /// <summary>
    /// The point of the object's mesh nearest to the world point, at most maxDist away. A
    /// non-zero faceCullingDirection only admits triangles whose world normal n has
    /// n . faceCullingDirection &gt;= 0; planes (may be null) only admit points p with
    /// Normal . p &lt;= Distance for each of them (the triangles are clipped by the planes).
    /// False, with hit untouched, when nothing qualifies.
    /// </summary>
    internal static unsafe bool Object3D_FindNearestPoint(Object3D* obj, Vec3 point, double maxDist, int ignoreFL, int restrictFL, Vec3 faceCullingDirection, CPlane[] planes, MeshHit* hit)
    {
        IMesh* mesh = obj == null ? null : obj->GetMesh();
        if (mesh == null || point.isNaN_Or_Infinity)
        {
            return false;
        }
        Matrix4 toWorld = Object3D_GetMatrix4(obj);
        Matrix4 toLocal = toWorld.Inverse();
        if (toLocal.isZero)
        {
            return false;
        }
        NearestSearch search = new NearestSearch();
        search.Point = point;
        search.Best = double.IsNaN(maxDist) ? double.MaxValue : maxDist;
        search.IgnoreFL = ignoreFL;
        search.RestrictFL = restrictFL;
        search.Culling = faceCullingDirection.isNaN_Or_Infinity ? Vec3.Zero : faceCullingDirection;
        search.Planes = planes;
        search.ToWorld = toWorld;
        MeshAccelerator* acc = mesh->HasAcceleratorForPointSearch() ? mesh->GetAccelerator() : null;
        if (acc == null)
        {
            int n = mesh->GetTriangleCount();
            for (int i = 0; i < n; i++)
            {
                search.Consider(mesh->GetTriangle(i));
            }
        }
        else if (acc->m_nNodes > 0)
        {
            // A box at mesh distance r is at least r * shrink away in the world.
            double shrink = SmallestScaleBound(toWorld);
            Vec3 local = toLocal.Mult(point);
            Stack<int> stack = new Stack<int>();
            stack.Push(0);
            while (stack.Count > 0)
            {
                BvhNode* nd = acc->m_Nodes + stack.Pop();
                if (Math.Sqrt(MeshAccelerator.SquaredDistanceToBox(nd, local)) * shrink > search.Best)
                {
                    continue;
                }
                if (nd->Count == 0)
                {
                    // The nearer child first, so the bound shrinks early.
                    BvhNode* first = acc->m_Nodes + nd->First;
                    BvhNode* second = acc->m_Nodes + nd->Second;
                    bool firstNearer = MeshAccelerator.SquaredDistanceToBox(first, local) <= MeshAccelerator.SquaredDistanceToBox(second, local);
                    stack.Push(firstNearer ? nd->Second : nd->First);
                    stack.Push(firstNearer ? nd->First : nd->Second);
                    continue;
                }
                for (int i = nd->First; i < nd->First + nd->Count; i++)
                {
                    search.Consider(mesh->GetTriangle(acc->m_TriIndices[i]));
                }
            }
        }
        if (search.Hit.Triangle == null)
        {
            return false;
        }
        MeshHit result = search.Hit;
        result.LocationLocal = toLocal.Mult(result.Location);
        *hit = result;
        return true;
    }

    /// <summary>
    /// The closest pair of points of the two objects' meshes in world coordinates, at most
    /// maxDist apart: every vertex of each mesh is searched on the other mesh, so the pair has a
    /// vertex on one side (meshes that cross each other are not detected as touching). planes
    /// restrict the points of self as in Object3D_FindNearestPoint. hitOnSelf is the point of
    /// self, hitOnOther the point of other; both carry the pair's distance.
    /// </summary>
    internal static unsafe bool Object3D_FindNearestPointToObject(Object3D* self, Object3D* other, CPlane[] planes, double maxDist, MeshHit* hitOnSelf, MeshHit* hitOnOther)
    {
        IMesh* meshSelf = self == null ? null : self->GetMesh();
        IMesh* meshOther = other == null ? null : other->GetMesh();
        if (meshSelf == null || meshOther == null)
        {
            return false;
        }
        Matrix4 selfToWorld = Object3D_GetMatrix4(self);
        Matrix4 otherToWorld = Object3D_GetMatrix4(other);
        double best = double.IsNaN(maxDist) ? double.MaxValue : maxDist;
        bool found = false;
        MeshHit h;
        for (int i = 0; i < meshOther->GetVertexCount(); i++)
        {
            CVertex* v = meshOther->GetVertex(i);
            Vec3 p = otherToWorld.Mult(v->GetPosition());
            if (Object3D_FindNearestPoint(self, p, best, 0, 0, Vec3.Zero, planes, &h) && (!found || h.Distance < best))
            {
                best = h.Distance;
                found = true;
                *hitOnSelf = h;
                *hitOnOther = VertexHit(v, p, h.Distance);
            }
        }
        for (int i = 0; i < meshSelf->GetVertexCount(); i++)
        {
            CVertex* v = meshSelf->GetVertex(i);
            Vec3 p = selfToWorld.Mult(v->GetPosition());
            if (!PassesPlanes(p, planes))
            {
                continue;
            }
            if (Object3D_FindNearestPoint(other, p, best, 0, 0, Vec3.Zero, null, &h) && (!found || h.Distance < best))
            {
                best = h.Distance;
                found = true;
                *hitOnOther = h;
                *hitOnSelf = VertexHit(v, p, h.Distance);
            }
        }
        return found;
    }

    static unsafe MeshHit VertexHit(CVertex* v, Vec3 world, double distance)
    {
        MeshHit hit = new MeshHit();
        hit.Vertex = v;
        hit.Triangle = v->GetTriangle(0);
        hit.Location = world;
        hit.LocationLocal = v->GetPosition();
        hit.Distance = distance;
        hit.Normal = Vec3.NaN;
        if (hit.Triangle != null)
        {
            hit.U = hit.Triangle->m_V1 == v ? 1.0 : 0.0;
            hit.V = hit.Triangle->m_V2 == v ? 1.0 : 0.0;
        }
        return hit;
    }

    /// <summary>
    /// The state of one nearest-point search: the best hit so far within Best (world distance).
    /// </summary>
    unsafe class NearestSearch
    {
        internal Vec3 Point;
        internal double Best;
        internal int IgnoreFL;
        internal int RestrictFL;
        internal Vec3 Culling;
        internal CPlane[] Planes;
        internal Matrix4 ToWorld;
        internal MeshHit Hit;

        internal void Consider(CTriangle* tri)
        {
            if (!TrianglePasses(tri, IgnoreFL, RestrictFL))
            {
                return;
            }
            Vec3 a = ToWorld.Mult(tri->m_V0->GetPosition());
            Vec3 b = ToWorld.Mult(tri->m_V1->GetPosition());
            Vec3 c = ToWorld.Mult(tri->m_V2->GetPosition());
            Vec3 normal = (b - a).Cross(c - a);
            if (!Culling.isZeroVector && normal.Dot(Culling) < 0.0)
            {
                return;
            }
            Vec3 closest;
            if (Planes == null || Planes.Length == 0)
            {
                closest = ClosestPointOnTriangle(Point, a, b, c);
            }
            else
            {
                List<Vec3> polygon = ClipByPlanes(new List<Vec3> { a, b, c }, Planes);
                if (polygon.Count < 3)
                {
                    return;
                }
                closest = ClosestPointOnTriangle(Point, polygon[0], polygon[1], polygon[2]);
                for (int k = 2; k + 1 < polygon.Count; k++)
                {
                    Vec3 candidate = ClosestPointOnTriangle(Point, polygon[0], polygon[k], polygon[k + 1]);
                    if ((candidate - Point).GetLengthSqr() < (closest - Point).GetLengthSqr())
                    {
                        closest = candidate;
                    }
                }
            }
            double distance = (closest - Point).GetLength();
            if (distance > Best || (Hit.Triangle != null && distance == Best))
            {
                return;
            }
            Best = distance;
            double u, v;
            Barycentric(closest, a, b, c, out u, out v);
            Hit = new MeshHit();
            Hit.Triangle = tri;
            Hit.Location = closest;
            Hit.Distance = distance;
            Hit.U = u;
            Hit.V = v;
            Hit.Vertex = NearestCorner(tri, u, v);
            Hit.Normal = normal.GetNormalized();
        }
    }

    /// <summary>
    /// The point of triangle abc nearest to p (by the regions of the corners, edges and face).
    /// </summary>
    internal static Vec3 ClosestPointOnTriangle(Vec3 p, Vec3 a, Vec3 b, Vec3 c)
    {
        Vec3 ab = b - a, ac = c - a, ap = p - a;
        double d1 = ab.Dot(ap), d2 = ac.Dot(ap);
        if (d1 <= 0.0 && d2 <= 0.0)
        {
            return a;
        }
        Vec3 bp = p - b;
        double d3 = ab.Dot(bp), d4 = ac.Dot(bp);
        if (d3 >= 0.0 && d4 <= d3)
        {
            return b;
        }
        double vc = d1 * d4 - d3 * d2;
        if (vc <= 0.0 && d1 >= 0.0 && d3 <= 0.0)
        {
            return a + ab * (d1 / (d1 - d3));
        }
        Vec3 cp = p - c;
        double d5 = ab.Dot(cp), d6 = ac.Dot(cp);
        if (d6 >= 0.0 && d5 <= d6)
        {
            return c;
        }
        double vb = d5 * d2 - d1 * d6;
        if (vb <= 0.0 && d2 >= 0.0 && d6 <= 0.0)
        {
            return a + ac * (d2 / (d2 - d6));
        }
        double va = d3 * d6 - d5 * d4;
        if (va <= 0.0 && d4 - d3 >= 0.0 && d5 - d6 >= 0.0)
        {
            return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
        }
        double denom = 1.0 / (va + vb + vc);
        return a + ab * (vb * denom) + ac * (vc * denom);
    }

    /// <summary>
    /// Barycentric weights u (of b) and v (of c) of p in the plane of abc; 0, 0 for a
    /// degenerate triangle.
    /// </summary>
    static void Barycentric(Vec3 p, Vec3 a, Vec3 b, Vec3 c, out double u, out double v)
    {
        Vec3 e1 = b - a, e2 = c - a, ep = p - a;
        double d11 = e1.Dot(e1), d12 = e1.Dot(e2), d22 = e2.Dot(e2);
        double denom = d11 * d22 - d12 * d12;
        if (!(Math.Abs(denom) > 0.0))
        {
            u = v = 0.0;
            return;
        }
        double dp1 = ep.Dot(e1), dp2 = ep.Dot(e2);
        u = (d22 * dp1 - d12 * dp2) / denom;
        v = (d11 * dp2 - d12 * dp1) / denom;
    }

    /// <summary>
    /// The part of the convex polygon with Normal . p &lt;= Distance for every plane
    /// (Sutherland-Hodgman); fewer than three points when nothing is left.
    /// </summary>
    internal static List<Vec3> ClipByPlanes(List<Vec3> polygon, CPlane[] planes)
    {
        foreach (CPlane plane in planes)
        {
            if (polygon.Count == 0)
            {
                break;
            }
            List<Vec3> kept = new List<Vec3>(polygon.Count + 1);
            for (int i = 0; i < polygon.Count; i++)
            {
                Vec3 p = polygon[i];
                Vec3 q = polygon[(i + 1) % polygon.Count];
                double dp = plane.Normal.Dot(p) - plane.Distance;
                double dq = plane.Normal.Dot(q) - plane.Distance;
                if (dp <= 0.0)
                {
                    kept.Add(p);
                }
                if ((dp < 0.0 && dq > 0.0) || (dp > 0.0 && dq < 0.0))
                {
                    kept.Add(p + (q - p) * (dp / (dp - dq)));
                }
            }
            polygon = kept;
        }
        return polygon;
    }

    static bool PassesPlanes(Vec3 p, CPlane[] planes)
    {
        if (planes != null)
        {
            foreach (CPlane plane in planes)
            {
                if (plane.Normal.Dot(p) - plane.Distance > 0.0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    // ---------------------------------------------------------------- shared helpers

    static unsafe bool VertexPasses(CVertex* v, int ignoreFL, int restrictFL)
    {
        return (v->m_FeatureLabel & ignoreFL) == 0 && (restrictFL == 0 || (v->m_FeatureLabel & restrictFL) != 0);
    }

    static unsafe bool TrianglePasses(CTriangle* tri, int ignoreFL, int restrictFL)
    {
        return (ignoreFL == 0 && restrictFL == 0)
            || (VertexPasses(tri->m_V0, ignoreFL, restrictFL) && VertexPasses(tri->m_V1, ignoreFL, restrictFL) && VertexPasses(tri->m_V2, ignoreFL, restrictFL));
    }

    /// <summary>
    /// The corner with the largest barycentric weight.
    /// </summary>
    static unsafe CVertex* NearestCorner(CTriangle* tri, double u, double v)
    {
        double w = 1.0 - u - v;
        if (w >= u && w >= v)
        {
            return tri->m_V0;
        }
        return u >= v ? tri->m_V1 : tri->m_V2;
    }

    static unsafe Vec3 WorldNormal(Matrix4 toWorld, CTriangle* tri)
    {
        Vec3 a = toWorld.Mult(tri->m_V0->GetPosition());
        Vec3 b = toWorld.Mult(tri->m_V1->GetPosition());
        Vec3 c = toWorld.Mult(tri->m_V2->GetPosition());
        return (b - a).Cross(c - a).GetNormalized();
    }

    /// <summary>
    /// The object's 16-float transformation as a Matrix4 (same element order).
    /// </summary>
    internal static unsafe Matrix4 Object3D_GetMatrix4(Object3D* obj)
    {
        float* m = stackalloc float[16];
        obj->GetMatrixToWorld(m);
        return Matrix4FromNative(m);
    }

    /// <summary>
    /// A lower bound of how much the 3x3 part of m shrinks any vector: the exact scale for a
    /// rotation with uniform scale, otherwise 1 / (Frobenius norm of the inverse).
    /// </summary>
    static double SmallestScaleBound(Matrix4 m)
    {
        Vec3 x = m.MultDirMatrix(Vec3.AxisX), y = m.MultDirMatrix(Vec3.AxisY), z = m.MultDirMatrix(Vec3.AxisZ);
        double sx = x.GetLength(), sy = y.GetLength(), sz = z.GetLength();
        double tolerance = 1e-9 * Math.Max(sx, Math.Max(sy, sz));
        if (Math.Abs(sx - sy) <= tolerance && Math.Abs(sx - sz) <= tolerance
            && Math.Abs(x.Dot(y)) <= tolerance * sx && Math.Abs(x.Dot(z)) <= tolerance * sx && Math.Abs(y.Dot(z)) <= tolerance * sx)
        {
            return sx * (1.0 - 1e-9);
        }
        Matrix4 inv = m.Inverse();
        double f = 0.0;
        for (int row = 0; row < 3; row++)
        {
            for (int col = 0; col < 3; col++)
            {
                f += inv[4 * row + col] * inv[4 * row + col];
            }
        }
        return f > 0.0 ? 1.0 / Math.Sqrt(f) : 0.0;
    }

    // ---------------------------------------------------------------- camera: window <-> world

    /// <summary>
    /// The world ray under the window point (x, y) in pixels (origin top left, y down): it starts
    /// on the near plane and runs, with unit direction, into the view. Orthographic views give
    /// parallel rays along the view direction, perspective ones rays from the eye's direction. A
    /// camera whose screen matrix has no inverse gives an invalid ray (NaN).
    /// </summary>
    internal static unsafe Ray CameraObject_UnprojectWindowPoint(CameraObject* cam, double x, double y)
    {
        Matrix4 toWindow = Matrix4FromNative(CameraObject_GetScreenMatrix(cam));
        Matrix4 toWorld = toWindow.Inverse();
        if (toWorld.isZero)
        {
            return new Ray(Vec3.NaN, Vec3.NaN);
        }
        Vec3 near = toWorld.Mult(new Vec3(x, y, 0.0));
        Vec3 far = toWorld.Mult(new Vec3(x, y, 1.0));
        return new Ray(near, (far - near).GetNormalized());
    }

    /// <summary>
    /// The window position (x, y in pixels, z the depth 0..1) of a world point.
    /// </summary>
    internal static unsafe Vec3 CameraObject_ProjectToWindow(CameraObject* cam, Vec3 world)
    {
        return Matrix4FromNative(CameraObject_GetScreenMatrix(cam)).Mult(world);
    }
}
