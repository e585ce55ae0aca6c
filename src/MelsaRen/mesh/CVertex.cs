using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// A vertex of an IMesh, 88 bytes in the mesh's vertex chunks. It lives as long as its mesh and
    /// never moves: the mesh grows by adding chunks, so a CVertex* stays valid until the mesh is
    /// cleared or deleted. Neighbours are not stored; they are the other corners of the triangles
    /// of the vertex, in triangle order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 88)]
    public unsafe struct CVertex
    {
        internal float m_X;
        internal float m_Y;
        internal float m_Z;
        /// <summary>
        /// ARGB, alpha in the top byte.
        /// </summary>
        internal uint m_Color;
        internal int m_FeatureLabel;
        internal int m_Number;
        internal float m_DeformationWeight;
        internal SurfaceType m_SurfaceType;
        internal ushort m_Reserved;
        /// <summary>
        /// Position in the mesh's vertex order.
        /// </summary>
        internal int m_Index;
        internal int m_nTriangles;
        internal int m_TrianglesCapacity;
        internal int m_Padding;
        internal CTriangle** m_Triangles;
        internal IMesh* m_Mesh;

        /// <summary>
        /// Sets up a new vertex of mesh at position index: opaque white, no feature label, number =
        /// index, deformation weight 1 (no limit), surface type UNDEFINED.
        /// </summary>
        internal void Init(IMesh* mesh, int index, float x, float y, float z)
        {
            this = default(CVertex);
            m_X = x;
            m_Y = y;
            m_Z = z;
            m_Color = 0xFFFFFFFFu;
            m_Number = index;
            m_Index = index;
            m_DeformationWeight = 1.0f;
            m_Mesh = mesh;
        }

        public IMesh* GetMesh()
        {
            return m_Mesh;
        }

        public int GetIndex()
        {
            return m_Index;
        }

        public Vec3 GetPosition()
        {
            return new Vec3(m_X, m_Y, m_Z);
        }

        /// <summary>
        /// Stores the position in single precision and gives the mesh a new position change
        /// number.
        /// </summary>
        public void SetPosition(Vec3 position)
        {
            m_X = (float)position.x;
            m_Y = (float)position.y;
            m_Z = (float)position.z;
            if (m_Mesh != null)
            {
                m_Mesh->PositionDataChanged();
            }
        }

        public uint GetColor()
        {
            return m_Color;
        }

        public void SetColor(uint argb)
        {
            m_Color = argb;
        }

        public uint GetColorA()
        {
            return m_Color >> 24;
        }

        /// <summary>
        /// Values above 255 are stored as 255.
        /// </summary>
        public void SetColorA(uint alpha)
        {
            uint a = alpha > 255u ? 255u : alpha;
            m_Color = (m_Color & 0x00FFFFFFu) | (a << 24);
        }

        public float GetColorAFloat()
        {
            return GetColorA() / 255.0f;
        }

        /// <summary>
        /// 0 is transparent, 1 opaque; values outside are clamped, NaN counts as 0.
        /// </summary>
        public void SetColorAFloat(float alpha)
        {
            float a = alpha > 0.0f ? (alpha < 1.0f ? alpha : 1.0f) : 0.0f;
            SetColorA((uint)Math.Round(a * 255.0f));
        }

        public int GetFeatureLabel()
        {
            return m_FeatureLabel;
        }

        public void SetFeatureLabel(int featureLabel)
        {
            m_FeatureLabel = featureLabel;
        }

        public int GetNumber()
        {
            return m_Number;
        }

        public void SetNumber(int number)
        {
            m_Number = number;
        }

        public float GetDeformationWeight()
        {
            return m_DeformationWeight;
        }

        public void SetDeformationWeight(float weight)
        {
            m_DeformationWeight = weight;
        }

        public SurfaceType GetSurfaceType()
        {
            return m_SurfaceType;
        }

        public void SetSurfaceType(SurfaceType surfaceType)
        {
            m_SurfaceType = surfaceType;
        }

        public uint GetTriangleCount()
        {
            return (uint)m_nTriangles;
        }

        /// <summary>
        /// Null for an id outside 0..GetTriangleCount()-1.
        /// </summary>
        public CTriangle* GetTriangle(int id)
        {
            if (id < 0 || id >= m_nTriangles)
            {
                return null;
            }
            return m_Triangles[id];
        }

        public int GetNeighborCount()
        {
            int count;
            ScanNeighbors(-1, out count);
            return count;
        }

        /// <summary>
        /// Null for an id outside 0..GetNeighborCount()-1.
        /// </summary>
        public CVertex* GetNeighbor(int id)
        {
            if (id < 0)
            {
                return null;
            }
            return ScanNeighbors(id, out _);
        }

        /// <summary>
        /// Walks the corners of the vertex's triangles in order and counts each other vertex once,
        /// at its first appearance. Returns the neighbour number id, or null.
        /// </summary>
        private CVertex* ScanNeighbors(int id, out int count)
        {
            count = 0;
            CVertex* found = null;
            fixed (CVertex* self = &this)
            {
                for (int t = 0; t < m_nTriangles; t++)
                {
                    CTriangle* tri = m_Triangles[t];
                    for (int k = 0; k < 3; k++)
                    {
                        CVertex* w = tri->GetVertex(k);
                        if (w == self || IsCornerOfTriangleBefore(t, w))
                        {
                            continue;
                        }
                        if (count == id)
                        {
                            found = w;
                        }
                        count++;
                    }
                }
            }
            return found;
        }

        private bool IsCornerOfTriangleBefore(int t, CVertex* w)
        {
            for (int j = 0; j < t; j++)
            {
                if (m_Triangles[j]->HasVertex(w))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when exactly one triangle holds the edge from this vertex to v. The optional out
        /// pointers then receive that triangle, the edge's number in it (edge e runs from corner e
        /// to corner (e+1)%3) and the corner opposite the edge. A missing edge, or one shared by
        /// two or more triangles, is not a boundary edge.
        /// </summary>
        public bool IsBoundaryEdge(CVertex* v, CTriangle** pTriangle, int* pEdgeIndex, CVertex** pOppositeVertex)
        {
            CTriangle* single = null;
            int count = 0;
            fixed (CVertex* self = &this)
            {
                if (v == null || v == self)
                {
                    return false;
                }
                for (int t = 0; t < m_nTriangles; t++)
                {
                    if (m_Triangles[t]->HasVertex(v))
                    {
                        single = m_Triangles[t];
                        count++;
                    }
                }
                if (count != 1)
                {
                    return false;
                }
                int edge = single->GetEdgeIndex(self, v);
                if (pTriangle != null)
                {
                    *pTriangle = single;
                }
                if (pEdgeIndex != null)
                {
                    *pEdgeIndex = edge;
                }
                if (pOppositeVertex != null)
                {
                    *pOppositeVertex = single->GetVertex((edge + 2) % 3);
                }
            }
            return true;
        }

        /// <summary>
        /// True when one of the vertex's edges is a boundary edge, and for a vertex without
        /// triangles.
        /// </summary>
        public bool IsBoundaryPoint()
        {
            if (m_nTriangles == 0)
            {
                return true;
            }
            int n = GetNeighborCount();
            for (int i = 0; i < n; i++)
            {
                if (IsBoundaryEdge(GetNeighbor(i), null, null, null))
                {
                    return true;
                }
            }
            return false;
        }

        public double GetAreaOfTriangles()
        {
            double area = 0.0;
            for (int t = 0; t < m_nTriangles; t++)
            {
                area += m_Triangles[t]->GetArea();
            }
            return area;
        }

        /// <summary>
        /// The Voronoi area of the vertex: for each triangle P Q R at this vertex P,
        /// (|PR|² cot Q + |PQ|² cot R) / 8. Degenerate triangles add nothing. For obtuse triangles
        /// this overshoots; CalculateAMixed handles them.
        /// </summary>
        public double CalculateVoronoiArea()
        {
            double area = 0.0;
            for (int t = 0; t < m_nTriangles; t++)
            {
                area += VoronoiPart(m_Triangles[t]);
            }
            return area;
        }

        /// <summary>
        /// The mixed area of the vertex (Voronoi area where a triangle is not obtuse; otherwise half
        /// the triangle's area when the angle at this vertex is obtuse and a quarter when another
        /// angle is). The mixed areas of all vertices add up to the mesh's area.
        /// </summary>
        public double CalculateAMixed()
        {
            double area = 0.0;
            Vec3 p = GetPosition();
            for (int t = 0; t < m_nTriangles; t++)
            {
                CTriangle* tri = m_Triangles[t];
                Vec3 q, r;
                OtherCorners(tri, out q, out r);
                if ((q - p).Dot(r - p) < 0.0)
                {
                    area += tri->GetArea() / 2.0;
                }
                else if ((p - q).Dot(r - q) < 0.0 || (p - r).Dot(q - r) < 0.0)
                {
                    area += tri->GetArea() / 4.0;
                }
                else
                {
                    area += VoronoiPart(tri);
                }
            }
            return area;
        }

        private double VoronoiPart(CTriangle* tri)
        {
            Vec3 p = GetPosition();
            Vec3 q, r;
            OtherCorners(tri, out q, out r);
            return (Cot(p - q, r - q) * (r - p).GetLengthSqr() + Cot(p - r, q - r) * (q - p).GetLengthSqr()) / 8.0;
        }

        /// <summary>
        /// The two other corners in winding order after this vertex.
        /// </summary>
        private void OtherCorners(CTriangle* tri, out Vec3 q, out Vec3 r)
        {
            int k = 0;
            fixed (CVertex* self = &this)
            {
                while (tri->GetVertex(k) != self)
                {
                    k++;
                }
            }
            q = tri->GetVertex((k + 1) % 3)->GetPosition();
            r = tri->GetVertex((k + 2) % 3)->GetPosition();
        }

        private static double Cot(Vec3 a, Vec3 b)
        {
            double sin = a.Cross(b).GetLength();
            return sin == 0.0 ? 0.0 : a.Dot(b) / sin;
        }

        public double GetNeighborDistanceAverage()
        {
            int n = GetNeighborCount();
            if (n == 0)
            {
                return 0.0;
            }
            double sum = 0.0;
            for (int i = 0; i < n; i++)
            {
                sum += NeighborDistance(i);
            }
            return sum / n;
        }

        public double GetNeighborDistanceMaximum()
        {
            int n = GetNeighborCount();
            double max = 0.0;
            for (int i = 0; i < n; i++)
            {
                max = Math.Max(max, NeighborDistance(i));
            }
            return max;
        }

        /// <summary>
        /// 0 for a vertex without neighbours.
        /// </summary>
        public double GetNeighborDistanceMinimum()
        {
            int n = GetNeighborCount();
            if (n == 0)
            {
                return 0.0;
            }
            double min = double.MaxValue;
            for (int i = 0; i < n; i++)
            {
                min = Math.Min(min, NeighborDistance(i));
            }
            return min;
        }

        private double NeighborDistance(int i)
        {
            return (GetNeighbor(i)->GetPosition() - GetPosition()).GetLength();
        }

        /// <summary>
        /// The vertices reachable from this one along mesh edges without leaving the ball of
        /// radius maxEuclideanDistance around it, in breadth-first order, this vertex first. A
        /// vertex carrying a bit of stopOnTheseFeatureLabels is neither taken nor passed through;
        /// so is one without a bit of restrictToTheseFeatureLabels (when that is not 0) and one of
        /// another surface type than restrictToSurfaceType (when that is not UNDEFINED). This
        /// vertex itself is always taken.
        /// </summary>
        public IntPtr[] GetNeighborhood(double maxEuclideanDistance, int stopOnTheseFeatureLabels, int restrictToTheseFeatureLabels, SurfaceType restrictToSurfaceType)
        {
            List<IntPtr> result = new List<IntPtr>();
            HashSet<IntPtr> seen = new HashSet<IntPtr>();
            Vec3 center = GetPosition();
            fixed (CVertex* self = &this)
            {
                result.Add(new IntPtr(self));
                seen.Add(new IntPtr(self));
            }
            for (int next = 0; next < result.Count; next++)
            {
                CVertex* v = (CVertex*)result[next];
                int n = v->GetNeighborCount();
                for (int i = 0; i < n; i++)
                {
                    CVertex* w = v->GetNeighbor(i);
                    if (!seen.Add(new IntPtr(w)))
                    {
                        continue;
                    }
                    if ((w->m_FeatureLabel & stopOnTheseFeatureLabels) != 0
                        || (restrictToTheseFeatureLabels != 0 && (w->m_FeatureLabel & restrictToTheseFeatureLabels) == 0)
                        || (restrictToSurfaceType != SurfaceType.UNDEFINED && w->m_SurfaceType != restrictToSurfaceType)
                        || (w->GetPosition() - center).GetLength() > maxEuclideanDistance)
                    {
                        continue;
                    }
                    result.Add(new IntPtr(w));
                }
            }
            return result.ToArray();
        }

        internal void AddTriangleRef(CTriangle* tri)
        {
            if (m_nTriangles == m_TrianglesCapacity)
            {
                int capacity = m_TrianglesCapacity == 0 ? 8 : 2 * m_TrianglesCapacity;
                m_Triangles = Module1.ResizeTrianglePointerArray(m_Triangles, (ulong)m_TrianglesCapacity, (ulong)capacity, true);
                m_TrianglesCapacity = capacity;
            }
            m_Triangles[m_nTriangles++] = tri;
        }

        /// <summary>
        /// Keeps the order of the remaining triangles.
        /// </summary>
        internal void RemoveTriangleRef(CTriangle* tri)
        {
            for (int t = 0; t < m_nTriangles; t++)
            {
                if (m_Triangles[t] == tri)
                {
                    for (int j = t + 1; j < m_nTriangles; j++)
                    {
                        m_Triangles[j - 1] = m_Triangles[j];
                    }
                    m_nTriangles--;
                    return;
                }
            }
        }

        internal void FreeTriangleRefs()
        {
            Module1.FreeTrianglePointerArray(m_Triangles);
            m_Triangles = null;
            m_nTriangles = 0;
            m_TrianglesCapacity = 0;
        }
    }
}
