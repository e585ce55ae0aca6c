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
    /// Cuts the mesh of obj along the window polygon xy (x0, y0, x1, y1, ... in the pixels of
    /// worldToWindow, the screen matrix the points were clicked with) and appends the pieces to
    /// inside and outside (either may be null when that piece is not wanted), in the mesh's own
    /// coordinates. halfPlane uses the line through the first and last point instead: inside is
    /// its right-hand side as seen on screen, going from the first point to the last. Otherwise a
    /// point is inside when the polygon (closed from the last point to the first) encloses it on
    /// screen (even-odd rule, so any polygon shape works). A triangle that a border segment
    /// crosses is split by the planes that the crossing segments sweep through the view, and each
    /// part goes to its side; new vertices at one spot are shared within a piece, and take the
    /// attributes of the triangle corner nearest to them. frontFacingOnly keeps triangles that
    /// face away from the viewer outside. False, with nothing appended, when the points give no
    /// line or polygon or there is no mesh.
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
        // Each border segment sweeps a plane through the view: its window line at the near and
        // far depth, in world coordinates.
        CPlane[] planes = new CPlane[border.Count];
        for (int s = 0; s < border.Count; s++)
        {
            double[] seg = border[s];
            Vec3 p0 = windowToWorld.Mult(new Vec3(seg[0], seg[1], 0.0));
            Vec3 p1 = windowToWorld.Mult(new Vec3(seg[0], seg[1], 1.0));
            Vec3 p2 = windowToWorld.Mult(new Vec3(seg[2], seg[3], 0.0));
            Vec3 normal = (p1 - p0).Cross(p2 - p0).GetNormalized();
            planes[s] = new CPlane { Normal = normal, Distance = normal.Dot(p0) };
        }

        Matrix4 toWorld = Object3D_GetMatrix4(obj);
        CutPiece inPiece = new CutPiece(inside, mesh->GetVertexCount());
        CutPiece outPiece = new CutPiece(outside, mesh->GetVertexCount());
        int nTriangles = mesh->GetTriangleCount();
        CutPoint[] corners = new CutPoint[3];
        for (int t = 0; t < nTriangles; t++)
        {
            CTriangle* tri = mesh->GetTriangle(t);
            for (int k = 0; k < 3; k++)
            {
                CVertex* v = tri->GetVertex(k);
                corners[k].Local = v->GetPosition();
                corners[k].World = toWorld.Mult(corners[k].Local);
                corners[k].Window = worldToWindow.Mult(corners[k].World);
                corners[k].Source = v;
            }
            bool facing = !frontFacingOnly || FacesViewer(corners[0].Window, corners[1].Window, corners[2].Window);
            List<List<CutPoint>> cells = new List<List<CutPoint>> { new List<CutPoint>(corners) };
            for (int s = 0; s < border.Count; s++)
            {
                if (!SegmentMeetsTriangle(border[s], halfPlane, corners))
                {
                    continue;
                }
                List<List<CutPoint>> split = new List<List<CutPoint>>();
                foreach (List<CutPoint> cell in cells)
                {
                    SplitCell(cell, planes[s], worldToWindow, split);
                }
                cells = split;
            }
            foreach (List<CutPoint> cell in cells)
            {
                Vec3 centre = Vec3.Zero;
                foreach (CutPoint point in cell)
                {
                    centre = centre + point.World;
                }
                Vec3 w = worldToWindow.Mult(centre / cell.Count);
                bool isInside = halfPlane ? SideOfLine(border[0], w.x, w.y) > 0.0 : PolygonEncloses(xy, w.x, w.y);
                CutPiece piece = isInside && facing ? inPiece : outPiece;
                for (int k = 1; k + 1 < cell.Count; k++)
                {
                    piece.AddTriangle(cell[0], cell[k], cell[k + 1], corners);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// A corner of a triangle part during a cut: its position in mesh, world and window
    /// coordinates, and the source vertex when it is a corner of the original triangle.
    /// </summary>
    unsafe struct CutPoint
    {
        internal Vec3 Local;
        internal Vec3 World;
        internal Vec3 Window;
        internal CVertex* Source;
    }

    /// <summary>
    /// Whether the border segment (for the half plane, its whole line) meets the triangle on
    /// screen. A segment that only touches it at a corner or along an edge does not split it.
    /// </summary>
    static bool SegmentMeetsTriangle(double[] seg, bool wholeLine, CutPoint[] c)
    {
        double s0 = SideOfLine(seg, c[0].Window.x, c[0].Window.y);
        double s1 = SideOfLine(seg, c[1].Window.x, c[1].Window.y);
        double s2 = SideOfLine(seg, c[2].Window.x, c[2].Window.y);
        if ((s0 >= 0.0 && s1 >= 0.0 && s2 >= 0.0) || (s0 <= 0.0 && s1 <= 0.0 && s2 <= 0.0))
        {
            return false;
        }
        if (wholeLine)
        {
            return true;
        }
        // Both ends of the segment on the outer side of one edge keep it off the triangle.
        double area = (c[1].Window.x - c[0].Window.x) * (c[2].Window.y - c[0].Window.y) - (c[1].Window.y - c[0].Window.y) * (c[2].Window.x - c[0].Window.x);
        for (int k = 0; k < 3; k++)
        {
            double[] edge = { c[k].Window.x, c[k].Window.y, c[(k + 1) % 3].Window.x, c[(k + 1) % 3].Window.y };
            double e0 = SideOfLine(edge, seg[0], seg[1]) * area;
            double e1 = SideOfLine(edge, seg[2], seg[3]) * area;
            if (e0 <= 0.0 && e1 <= 0.0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Splits the convex cell by the plane into its parts on either side (Sutherland-Hodgman)
    /// and adds those with an area to cells. The crossing of an edge is computed from its ends in
    /// a fixed order, so the two triangles of an edge get the very same point.
    /// </summary>
    static unsafe void SplitCell(List<CutPoint> cell, CPlane plane, Matrix4 worldToWindow, List<List<CutPoint>> cells)
    {
        List<CutPoint> below = new List<CutPoint>(cell.Count + 1);
        List<CutPoint> above = new List<CutPoint>(cell.Count + 1);
        for (int i = 0; i < cell.Count; i++)
        {
            CutPoint p = cell[i];
            CutPoint q = cell[(i + 1) % cell.Count];
            double dp = plane.Normal.Dot(p.World) - plane.Distance;
            double dq = plane.Normal.Dot(q.World) - plane.Distance;
            if (dp <= 0.0)
            {
                below.Add(p);
            }
            if (dp >= 0.0)
            {
                above.Add(p);
            }
            if ((dp < 0.0 && dq > 0.0) || (dp > 0.0 && dq < 0.0))
            {
                CutPoint a = p, b = q;
                double da = dp, db = dq;
                if (dp > 0.0)
                {
                    a = q; b = p; da = dq; db = dp;
                }
                double t = da / (da - db);
                CutPoint x = new CutPoint();
                x.Local = Vec3.Lerp(a.Local, b.Local, t);
                x.World = Vec3.Lerp(a.World, b.World, t);
                x.Window = worldToWindow.Mult(x.World);
                below.Add(x);
                above.Add(x);
            }
        }
        foreach (List<CutPoint> part in new[] { below, above })
        {
            if (part.Count >= 3 && CellArea(part) > 0.0)
            {
                cells.Add(part);
            }
        }
    }

    static double CellArea(List<CutPoint> cell)
    {
        Vec3 sum = Vec3.Zero;
        for (int k = 1; k + 1 < cell.Count; k++)
        {
            sum = sum + (cell[k].World - cell[0].World).Cross(cell[k + 1].World - cell[0].World);
        }
        return sum.GetLength() / 2.0;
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
    /// One output mesh of a cut, with the copies it made of the source vertices and the new
    /// vertices it made, by position, so that parts meeting at a point share its vertex. A null
    /// mesh takes nothing.
    /// </summary>
    unsafe class CutPiece
    {
        readonly IMesh* m_Mesh;
        readonly IntPtr[] m_Copies;
        readonly Dictionary<Vec3, IntPtr> m_NewVertices = new Dictionary<Vec3, IntPtr>();

        internal CutPiece(IMesh* mesh, int nSourceVertices)
        {
            m_Mesh = mesh;
            m_Copies = new IntPtr[nSourceVertices];
        }

        internal void AddTriangle(CutPoint a, CutPoint b, CutPoint c, CutPoint[] corners)
        {
            if (m_Mesh == null)
            {
                return;
            }
            m_Mesh->AddTriangle(Vertex(a, corners), Vertex(b, corners), Vertex(c, corners));
        }

        CVertex* Vertex(CutPoint point, CutPoint[] corners)
        {
            IntPtr v;
            if (point.Source != null)
            {
                int index = point.Source->m_Index;
                if (m_Copies[index] == IntPtr.Zero)
                {
                    m_Copies[index] = (IntPtr)Copy(point.Source, point.Local);
                }
                return (CVertex*)m_Copies[index];
            }
            if (!m_NewVertices.TryGetValue(point.Local, out v))
            {
                CVertex* nearest = corners[0].Source;
                double best = (corners[0].Local - point.Local).GetLengthSqr();
                for (int k = 1; k < 3; k++)
                {
                    double d = (corners[k].Local - point.Local).GetLengthSqr();
                    if (d < best)
                    {
                        best = d;
                        nearest = corners[k].Source;
                    }
                }
                v = (IntPtr)Copy(nearest, point.Local);
                m_NewVertices.Add(point.Local, v);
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
