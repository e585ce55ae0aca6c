using System;
using System.Collections.Generic;
using MelsaRen;
using VelneBex;

/// <summary>
/// The engine side of the viewer's polygon selection: whether the clicked window points mean a
/// straight line (half-plane cut) or a polygon, and the cut of an object's mesh along the prism
/// that the polygon sweeps through the view, into the part inside it and the part outside.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Intermediate points within this many pixels, or within this share of the line's length,
    /// of the line from the first to the last point still make a straight line.
    /// </summary>
    const double PolygonSelectionStraightLinePixels = 3.0;
    const double PolygonSelectionStraightLineShare = 0.05;

    /// <summary>
    /// For the window points xy (x0, y0, x1, y1, ...): null when they give no shape (fewer than
    /// two points, or all at one spot), true when they lie on a straight line from the first to
    /// the last point (two points always do), false for a polygon.
    /// </summary>
    internal static bool? PolygonSelection_IsHalfPlaneMode(double[] xy)
    {
        int n = xy == null ? 0 : xy.Length / 2;
        if (n < 2)
        {
            return null;
        }
        double ax = xy[0], ay = xy[1];
        double dx = xy[2 * n - 2] - ax, dy = xy[2 * n - 1] - ay;
        double length = Math.Sqrt(dx * dx + dy * dy);
        if (!(length > 0.0))
        {
            return null;
        }
        double tolerance = Math.Max(PolygonSelectionStraightLinePixels, PolygonSelectionStraightLineShare * length);
        for (int i = 1; i < n - 1; i++)
        {
            double offLine = Math.Abs(dx * (xy[2 * i + 1] - ay) - dy * (xy[2 * i] - ax)) / length;
            if (offLine > tolerance)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Window distances up to this share of the longest edge on screen at a vertex count as none
    /// there: a vertex that near a border line lies on it, a click that near a vertex or an edge
    /// falls on it. So the cut leaves no sliver, and the triangles at a vertex or an edge decide
    /// alike about it.
    /// </summary>
    const double PolygonSelectionSnapShare = 1e-6;

    /// <summary>
    /// Cuts the mesh of obj along the window polygon xy (x0, y0, x1, y1, ... in the pixels of
    /// worldToWindow, the screen matrix the points were clicked with) and appends the pieces to
    /// inside and outside (either may be null when that piece is not wanted), in the mesh's own
    /// coordinates. halfPlane uses the line through the first and last point instead: inside is
    /// its right-hand side as seen on screen, going from the first point to the last. Otherwise a
    /// point is inside when the polygon (closed from the last point to the first) encloses it on
    /// screen (even-odd rule, so any polygon shape works). A triangle is split only where the
    /// border crosses it: a click that falls on it becomes a vertex of its parts, and a part that
    /// a border segment runs through is split by the plane that the segment sweeps through the
    /// view; each part goes to its side. A new vertex is known by what made it (a click and the
    /// edge or triangle it falls on, or a segment and the edge it crosses), so the parts of
    /// neighbouring triangles share it; it takes the attributes of the triangle corner nearest
    /// to it. frontFacingOnly keeps triangles that face away from the viewer outside. False,
    /// with nothing appended, when the points give no line or polygon or there is no mesh.
    /// </summary>
    internal static unsafe bool Object3D_PolygonSelectionCut(Object3D* obj, Matrix4 worldToWindow, double[] xy, bool halfPlane, bool frontFacingOnly, IMesh* inside, IMesh* outside)
    {
        IMesh* mesh = obj == null ? null : obj->GetMesh();
        int nPoints = xy == null ? 0 : xy.Length / 2;
        if (mesh == null || nPoints < (halfPlane ? 2 : 3))
        {
            return false;
        }
        Matrix4 windowToWorld = worldToWindow.Inverse();
        if (windowToWorld.isZero)
        {
            return false;
        }
        // The border: segments on screen (the half plane's line counts as unbounded).
        List<double[]> border = new List<double[]>();
        if (halfPlane)
        {
            border.Add(new[] { xy[0], xy[1], xy[2 * nPoints - 2], xy[2 * nPoints - 1] });
        }
        else
        {
            for (int i = 0; i < nPoints; i++)
            {
                int j = (i + 1) % nPoints;
                if (xy[2 * i] != xy[2 * j] || xy[2 * i + 1] != xy[2 * j + 1])
                {
                    border.Add(new[] { xy[2 * i], xy[2 * i + 1], xy[2 * j], xy[2 * j + 1] });
                }
            }
        }
        if (border.Count == 0 || (halfPlane && border[0][0] == border[0][2] && border[0][1] == border[0][3]))
        {
            return false;
        }

        PolygonCut cut = new PolygonCut(mesh, Object3D_GetMatrix4(obj), worldToWindow, windowToWorld, border, halfPlane);
        CutPiece inPiece = new CutPiece(inside);
        CutPiece outPiece = new CutPiece(outside);
        int nTriangles = mesh->GetTriangleCount();
        for (int t = 0; t < nTriangles; t++)
        {
            CutPoint[] corners = cut.Corners(mesh->GetTriangle(t));
            bool facing = !frontFacingOnly || FacesViewer(corners[0].Window, corners[1].Window, corners[2].Window);
            List<CutPoint[]> cells = new List<CutPoint[]> { corners };
            for (int i = 0; i < nPoints && !halfPlane; i++)
            {
                cut.InsertClick(t, i, xy[2 * i], xy[2 * i + 1], corners, cells);
            }
            for (int s = 0; s < border.Count; s++)
            {
                if (!cut.Straddles(corners, s))
                {
                    continue;
                }
                List<CutPoint[]> split = new List<CutPoint[]>(cells.Count + 2);
                foreach (CutPoint[] cell in cells)
                {
                    cut.SplitCell(cell, s, split);
                }
                cells = split;
            }
            foreach (CutPoint[] cell in cells)
            {
                Vec3 w = worldToWindow.Mult((cell[0].World + cell[1].World + cell[2].World) / 3.0);
                bool isInside = halfPlane ? SideOfLine(border[0], w.x, w.y) > 0.0 : PolygonEncloses(xy, w.x, w.y);
                (isInside && facing ? inPiece : outPiece).AddTriangle(cell, corners);
            }
        }
        return true;
    }

    /// <summary>
    /// A corner of a triangle part during a cut: its position in mesh, world and window
    /// coordinates, the source vertex when it is a corner of the original triangle, its id (the
    /// same wherever the cut reaches this point), the edges of the original triangle it lies on
    /// (bit k: the edge from corner k to corner k + 1), and the window distance within which
    /// other points count as on it.
    /// </summary>
    unsafe struct CutPoint
    {
        internal Vec3 Local;
        internal Vec3 World;
        internal Vec3 Window;
        internal CVertex* Source;
        internal long Id;
        internal int Edges;
        internal double Tolerance;
    }

    /// <summary>
    /// One polygon selection cut: the mesh vertices in world and window coordinates with their
    /// tolerances, the border segments with the planes they sweep through the view, and the ids
    /// of the points the cut makes (the mesh's vertices keep their index as id).
    /// </summary>
    unsafe class PolygonCut
    {
        readonly Matrix4 m_WorldToWindow;
        readonly Matrix4 m_WindowToWorld;
        readonly List<double[]> m_Border;
        readonly CPlane[] m_Planes;
        readonly bool m_HalfPlane;
        readonly Vec3[] m_World;
        readonly Vec3[] m_Window;
        readonly double[] m_Tolerance;
        readonly int[] m_Sides = new int[3];
        readonly Dictionary<(long, long, long), long> m_Ids = new Dictionary<(long, long, long), long>();
        long m_NextId;

        internal PolygonCut(IMesh* mesh, Matrix4 toWorld, Matrix4 worldToWindow, Matrix4 windowToWorld, List<double[]> border, bool halfPlane)
        {
            m_WorldToWindow = worldToWindow;
            m_WindowToWorld = windowToWorld;
            m_Border = border;
            m_HalfPlane = halfPlane;
            m_Planes = new CPlane[border.Count];
            for (int s = 0; s < border.Count; s++)
            {
                m_Planes[s] = WindowLinePlane(border[s][0], border[s][1], border[s][2], border[s][3]);
            }
            int nVertices = mesh->GetVertexCount();
            m_World = new Vec3[nVertices];
            m_Window = new Vec3[nVertices];
            m_Tolerance = new double[nVertices];
            for (int i = 0; i < nVertices; i++)
            {
                m_World[i] = toWorld.Mult(mesh->GetVertex(i)->GetPosition());
                m_Window[i] = worldToWindow.Mult(m_World[i]);
            }
            for (int t = 0; t < mesh->GetTriangleCount(); t++)
            {
                CTriangle* tri = mesh->GetTriangle(t);
                for (int k = 0; k < 3; k++)
                {
                    int a = tri->GetVertex(k)->GetIndex(), b = tri->GetVertex((k + 1) % 3)->GetIndex();
                    double tolerance = WindowDistance(m_Window[a], m_Window[b].x, m_Window[b].y) * PolygonSelectionSnapShare;
                    m_Tolerance[a] = Math.Max(m_Tolerance[a], tolerance);
                    m_Tolerance[b] = Math.Max(m_Tolerance[b], tolerance);
                }
            }
            m_NextId = nVertices;
        }

        /// <summary>
        /// The plane that the window line through (x0, y0) and (x1, y1) sweeps through the view:
        /// the line at the near and the far depth, in world coordinates.
        /// </summary>
        CPlane WindowLinePlane(double x0, double y0, double x1, double y1)
        {
            Vec3 p0 = m_WindowToWorld.Mult(new Vec3(x0, y0, 0.0));
            Vec3 p1 = m_WindowToWorld.Mult(new Vec3(x0, y0, 1.0));
            Vec3 p2 = m_WindowToWorld.Mult(new Vec3(x1, y1, 0.0));
            Vec3 normal = (p1 - p0).Cross(p2 - p0).GetNormalized();
            return new CPlane { Normal = normal, Distance = normal.Dot(p0) };
        }

        static double WindowDistance(Vec3 p, double x, double y)
        {
            return Math.Sqrt((p.x - x) * (p.x - x) + (p.y - y) * (p.y - y));
        }

        /// <summary>
        /// The id of the point made by a, b and c; a new one the first time.
        /// </summary>
        long Id(long a, long b, long c)
        {
            long id;
            if (!m_Ids.TryGetValue((a, b, c), out id))
            {
                id = m_NextId++;
                m_Ids.Add((a, b, c), id);
            }
            return id;
        }

        internal CutPoint[] Corners(CTriangle* tri)
        {
            CutPoint[] corners = new CutPoint[3];
            for (int k = 0; k < 3; k++)
            {
                CVertex* v = tri->GetVertex(k);
                int index = v->GetIndex();
                corners[k] = new CutPoint
                {
                    Local = v->GetPosition(), World = m_World[index], Window = m_Window[index], Source = v,
                    Id = index, Edges = 1 << k | 1 << (k + 2) % 3, Tolerance = m_Tolerance[index]
                };
            }
            return corners;
        }

        /// <summary>
        /// The point at t from a to b (a straight stretch) with the given id and edges.
        /// </summary>
        CutPoint PointOnEdge(CutPoint a, CutPoint b, double t, long id, int edges)
        {
            CutPoint x = new CutPoint();
            x.Local = Vec3.Lerp(a.Local, b.Local, t);
            x.World = Vec3.Lerp(a.World, b.World, t);
            x.Window = m_WorldToWindow.Mult(x.World);
            x.Id = id;
            x.Edges = edges;
            x.Tolerance = Math.Min(a.Tolerance, b.Tolerance);
            return x;
        }

        /// <summary>
        /// Makes click i (window point x, y) a vertex of the cells of triangle t (corners) where it
        /// falls on the triangle. On a corner it is that corner. On an edge (on the two edges that
        /// a view ray along a triangle seen edge-on crosses) it splits the cell at that edge at the
        /// edge's point under the click; this is decided and computed from the edge alone (its
        /// ends in id order), so the triangle across the edge does the same. Inside, it splits the
        /// cell it falls in (both cells, on an edge between them) at the triangle's point under
        /// the click.
        /// </summary>
        internal void InsertClick(int t, int i, double x, double y, CutPoint[] corners, List<CutPoint[]> cells)
        {
            Vec3 w0 = corners[0].Window, w1 = corners[1].Window, w2 = corners[2].Window;
            double reach = Math.Max(corners[0].Tolerance, Math.Max(corners[1].Tolerance, corners[2].Tolerance));
            if (x < Math.Min(w0.x, Math.Min(w1.x, w2.x)) - reach || x > Math.Max(w0.x, Math.Max(w1.x, w2.x)) + reach
                || y < Math.Min(w0.y, Math.Min(w1.y, w2.y)) - reach || y > Math.Max(w0.y, Math.Max(w1.y, w2.y)) + reach)
            {
                return;
            }
            for (int k = 0; k < 3; k++)
            {
                if (WindowDistance(corners[k].Window, x, y) <= corners[k].Tolerance)
                {
                    return;
                }
            }
            bool onEdge = false;
            for (int k = 0; k < 3; k++)
            {
                CutPoint a = corners[k], b = corners[(k + 1) % 3];
                if (a.Id > b.Id)
                {
                    a = b;
                    b = corners[k];
                }
                double dx = b.Window.x - a.Window.x, dy = b.Window.y - a.Window.y;
                double along = ((x - a.Window.x) * dx + (y - a.Window.y) * dy) / (dx * dx + dy * dy);
                double off = (dx * (y - a.Window.y) - dy * (x - a.Window.x)) / Math.Sqrt(dx * dx + dy * dy);
                if (Math.Abs(off) <= Math.Min(a.Tolerance, b.Tolerance) && along > 0.0 && along < 1.0)
                {
                    // Where the window line across the edge through the click meets the edge.
                    CPlane across = WindowLinePlane(x, y, x - dy, y + dx);
                    double da = across.Normal.Dot(a.World) - across.Distance;
                    double db = across.Normal.Dot(b.World) - across.Distance;
                    InsertOnEdge(PointOnEdge(a, b, da / (da - db), Id(a.Id, b.Id, -1 - i), 1 << k), cells);
                    onEdge = true;
                }
            }
            if (onEdge)
            {
                return;
            }
            CutPoint p = new CutPoint();
            p.Window = new Vec3(x, y, 0.0);
            p.Tolerance = Math.Min(corners[0].Tolerance, Math.Min(corners[1].Tolerance, corners[2].Tolerance));
            if (Locate(corners, p) != 3)
            {
                return;
            }
            // The view ray through the click meets the triangle's plane; the mesh position has
            // the same barycentric coordinates.
            Vec3 r0 = m_WindowToWorld.Mult(new Vec3(x, y, 0.0));
            Vec3 r1 = m_WindowToWorld.Mult(new Vec3(x, y, 1.0));
            Vec3 e1 = corners[1].World - corners[0].World, e2 = corners[2].World - corners[0].World;
            Vec3 normal = e1.Cross(e2);
            p.World = r0 + (r1 - r0) * (normal.Dot(corners[0].World - r0) / normal.Dot(r1 - r0));
            Vec3 h = p.World - corners[0].World;
            double beta = h.Cross(e2).Dot(normal) / normal.Dot(normal);
            double gamma = e1.Cross(h).Dot(normal) / normal.Dot(normal);
            p.Local = corners[0].Local + (corners[1].Local - corners[0].Local) * beta + (corners[2].Local - corners[0].Local) * gamma;
            p.Window = m_WorldToWindow.Mult(p.World);
            p.Id = Id(-1 - t, i, 0);
            for (int c = cells.Count - 1; c >= 0; c--)
            {
                CutPoint[] cell = cells[c];
                int place = Locate(cell, p);
                if (place == 3)
                {
                    cells[c] = new[] { cell[0], cell[1], p };
                    cells.Add(new[] { cell[1], cell[2], p });
                    cells.Add(new[] { cell[2], cell[0], p });
                }
                else if (place >= 0)
                {
                    cells[c] = new[] { cell[place], p, cell[(place + 2) % 3] };
                    cells.Add(new[] { p, cell[(place + 1) % 3], cell[(place + 2) % 3] });
                }
            }
        }

        /// <summary>
        /// Splits the cell with the stretch of the triangle's edge (p.Edges) that p lies on at p;
        /// where a point of the stretch is within p's tolerance, p is that point.
        /// </summary>
        static void InsertOnEdge(CutPoint p, List<CutPoint[]> cells)
        {
            for (int c = 0; c < cells.Count; c++)
            {
                CutPoint[] cell = cells[c];
                for (int k = 0; k < 3; k++)
                {
                    CutPoint a = cell[k], b = cell[(k + 1) % 3], opposite = cell[(k + 2) % 3];
                    if ((a.Edges & b.Edges & p.Edges) == 0 || (p.World - a.World).Dot(b.World - a.World) <= 0.0 || (p.World - b.World).Dot(a.World - b.World) <= 0.0)
                    {
                        continue;
                    }
                    if (WindowDistance(a.Window, p.Window.x, p.Window.y) > p.Tolerance && WindowDistance(b.Window, p.Window.x, p.Window.y) > p.Tolerance)
                    {
                        cells[c] = new[] { a, p, opposite };
                        cells.Add(new[] { p, b, opposite });
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Where the window point of p lies in the cell: 3 inside, k on the stretch of edge k (from
        /// corner k to corner k + 1), -1 outside or on a corner. Distances up to p's tolerance
        /// count as none; each is computed from the edge's ends in id order, so the cells on
        /// either side of an edge agree.
        /// </summary>
        static int Locate(CutPoint[] cell, CutPoint p)
        {
            double area = (cell[1].Window.x - cell[0].Window.x) * (cell[2].Window.y - cell[0].Window.y) - (cell[1].Window.y - cell[0].Window.y) * (cell[2].Window.x - cell[0].Window.x);
            int place = 3;
            for (int k = 0; k < 3; k++)
            {
                CutPoint a = cell[k], b = cell[(k + 1) % 3];
                double sign = Math.Sign(area);
                if (a.Id > b.Id)
                {
                    a = b;
                    b = cell[k];
                    sign = -sign;
                }
                double dx = b.Window.x - a.Window.x, dy = b.Window.y - a.Window.y;
                double inward = sign * (dx * (p.Window.y - a.Window.y) - dy * (p.Window.x - a.Window.x)) / Math.Sqrt(dx * dx + dy * dy);
                if (!(inward >= -p.Tolerance))
                {
                    return -1;
                }
                if (inward <= p.Tolerance)
                {
                    place = place == 3 ? k : -1;
                }
            }
            return place;
        }

        /// <summary>
        /// The sides of the three points to the line of border segment s into m_Sides (1 right, -1
        /// left, 0 on it within the point's tolerance); true when points lie on both sides.
        /// </summary>
        internal bool Straddles(CutPoint[] points, int s)
        {
            double[] seg = m_Border[s];
            double length = Math.Sqrt((seg[2] - seg[0]) * (seg[2] - seg[0]) + (seg[3] - seg[1]) * (seg[3] - seg[1]));
            bool right = false, left = false;
            for (int k = 0; k < 3; k++)
            {
                double distance = SideOfLine(seg, points[k].Window.x, points[k].Window.y) / length;
                m_Sides[k] = distance > points[k].Tolerance ? 1 : distance < -points[k].Tolerance ? -1 : 0;
                right |= m_Sides[k] > 0;
                left |= m_Sides[k] < 0;
            }
            return right && left;
        }

        /// <summary>
        /// Adds the cell to cells, or, where border segment s runs through it, its parts on either
        /// side (a triangle, and a triangle or a quadrilateral as two triangles). The clicks are
        /// vertices already, so a segment that enters a cell runs through it from border to
        /// border; a cell that only the segment's line beyond its ends meets stays whole. A new
        /// point on a cell edge is computed from the edge's end on the left side, so the cells on
        /// either side of the edge get the same point.
        /// </summary>
        internal void SplitCell(CutPoint[] cell, int s, List<CutPoint[]> cells)
        {
            if (!Straddles(cell, s))
            {
                cells.Add(cell);
                return;
            }
            double[] seg = m_Border[s];
            CPlane plane = m_Planes[s];
            List<CutPoint> below = new List<CutPoint>(4);
            List<CutPoint> above = new List<CutPoint>(4);
            double first = double.MaxValue, last = double.MinValue;
            for (int k = 0; k < 3; k++)
            {
                CutPoint p = cell[k];
                int side = m_Sides[k], next = m_Sides[(k + 1) % 3];
                if (side <= 0)
                {
                    below.Add(p);
                }
                if (side >= 0)
                {
                    above.Add(p);
                }
                if (side * next < 0)
                {
                    CutPoint a = side < 0 ? p : cell[(k + 1) % 3], b = side < 0 ? cell[(k + 1) % 3] : p;
                    double da = plane.Normal.Dot(a.World) - plane.Distance;
                    double db = plane.Normal.Dot(b.World) - plane.Distance;
                    p = PointOnEdge(a, b, da / (da - db), Id(Math.Min(a.Id, b.Id), Math.Max(a.Id, b.Id), s), a.Edges & b.Edges);
                    below.Add(p);
                    above.Add(p);
                }
                if (side == 0 || side * next < 0)
                {
                    // Where the segment's line meets the cell, along the segment (0 to 1).
                    double along = ((p.Window.x - seg[0]) * (seg[2] - seg[0]) + (p.Window.y - seg[1]) * (seg[3] - seg[1])) / ((seg[2] - seg[0]) * (seg[2] - seg[0]) + (seg[3] - seg[1]) * (seg[3] - seg[1]));
                    first = Math.Min(first, along);
                    last = Math.Max(last, along);
                }
            }
            if (!m_HalfPlane && !((first + last) / 2.0 > 0.0 && (first + last) / 2.0 < 1.0))
            {
                cells.Add(cell);
                return;
            }
            foreach (List<CutPoint> part in new[] { below, above })
            {
                cells.Add(new[] { part[0], part[1], part[2] });
                if (part.Count == 4)
                {
                    cells.Add(new[] { part[0], part[2], part[3] });
                }
            }
        }
    }

    /// <summary>
    /// Positive on the right-hand side of the directed segment as seen on screen (window y runs
    /// down), negative on the left.
    /// </summary>
    static double SideOfLine(double[] seg, double x, double y)
    {
        return (seg[2] - seg[0]) * (y - seg[1]) - (seg[3] - seg[1]) * (x - seg[0]);
    }

    /// <summary>
    /// Even-odd rule: whether the closed polygon xy encloses the window point.
    /// </summary>
    static bool PolygonEncloses(double[] xy, double x, double y)
    {
        int n = xy.Length / 2;
        bool enclosed = false;
        for (int i = 0, j = n - 1; i < n; j = i++)
        {
            double xi = xy[2 * i], yi = xy[2 * i + 1], xj = xy[2 * j], yj = xy[2 * j + 1];
            if ((yi > y) != (yj > y) && x < (xj - xi) * (y - yi) / (yj - yi) + xi)
            {
                enclosed = !enclosed;
            }
        }
        return enclosed;
    }

    /// <summary>
    /// A triangle facing the viewer winds counter-clockwise as seen, which is clockwise in window
    /// coordinates (y down).
    /// </summary>
    static bool FacesViewer(Vec3 a, Vec3 b, Vec3 c)
    {
        return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x) < 0.0;
    }

    /// <summary>
    /// One output mesh of a cut, with the vertices it made by the id of their cut point, so that
    /// the parts meeting at a point share its vertex. A null mesh takes nothing.
    /// </summary>
    unsafe class CutPiece
    {
        readonly IMesh* m_Mesh;
        readonly Dictionary<long, IntPtr> m_Vertices = new Dictionary<long, IntPtr>();

        internal CutPiece(IMesh* mesh)
        {
            m_Mesh = mesh;
        }

        internal void AddTriangle(CutPoint[] cell, CutPoint[] corners)
        {
            if (m_Mesh == null)
            {
                return;
            }
            m_Mesh->AddTriangle(Vertex(cell[0], corners), Vertex(cell[1], corners), Vertex(cell[2], corners));
        }

        CVertex* Vertex(CutPoint point, CutPoint[] corners)
        {
            IntPtr v;
            if (!m_Vertices.TryGetValue(point.Id, out v))
            {
                CVertex* source = point.Source;
                if (source == null)
                {
                    double best = double.MaxValue;
                    for (int k = 0; k < 3; k++)
                    {
                        double d = (corners[k].Local - point.Local).GetLengthSqr();
                        if (d < best)
                        {
                            best = d;
                            source = corners[k].Source;
                        }
                    }
                }
                v = (IntPtr)Copy(source, point.Local);
                m_Vertices.Add(point.Id, v);
            }
            return (CVertex*)v;
        }

        CVertex* Copy(CVertex* source, Vec3 position)
        {
            CVertex* v = m_Mesh->AddVertex(position);
            v->m_Color = source->m_Color;
            v->m_FeatureLabel = source->m_FeatureLabel;
            v->m_Number = source->m_Number;
            v->m_DeformationWeight = source->m_DeformationWeight;
            v->m_SurfaceType = source->m_SurfaceType;
            return v;
        }
    }
}
