using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// One box of a MeshAccelerator, in the mesh's own coordinates. A leaf (Count &gt; 0) holds the
    /// triangles m_TriIndices[First .. First+Count-1]; an inner node (Count == 0) has the children
    /// First and Second.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BvhNode
    {
        internal float MinX, MinY, MinZ, MaxX, MaxY, MaxZ;
        internal int First;
        internal int Second;
        internal int Count;
        internal int Padding;
    }

    /// <summary>
    /// A bounding volume hierarchy over the triangles of a mesh, built in the mesh's coordinates
    /// (IMesh.InitAccelerators). It holds triangle indices, so it only answers for the mesh content
    /// it was built from: the mesh's position and index change numbers at build time are kept, and
    /// IsCurrent tells whether they still hold. Ray and nearest-point queries walk it instead of
    /// all triangles.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct MeshAccelerator
    {
        internal const int LeafSize = 4;

        internal BvhNode* m_Nodes;
        internal int* m_TriIndices;
        internal int m_nNodes;
        internal int m_nTriangles;
        internal int m_ChangeNumberPositionData;
        internal int m_ChangeNumberIndexData;

        /// <summary>
        /// A hierarchy over all triangles of mesh as it is now; release it with Delete.
        /// </summary>
        public static MeshAccelerator* Create(IMesh* mesh)
        {
            MeshAccelerator* acc = (MeshAccelerator*)Module1.@new((ulong)sizeof(MeshAccelerator));
            *acc = default(MeshAccelerator);
            int n = mesh->GetTriangleCount();
            acc->m_nTriangles = n;
            acc->m_ChangeNumberPositionData = mesh->GetChangeNumberPositionData();
            acc->m_ChangeNumberIndexData = mesh->GetChangeNumberIndexData();
            if (n == 0)
            {
                return acc;
            }
            // Per triangle: its box and centre, gathered once.
            float[] lo = new float[3 * n];
            float[] hi = new float[3 * n];
            float[] centre = new float[3 * n];
            int[] order = new int[n];
            for (int t = 0; t < n; t++)
            {
                CTriangle* tri = mesh->GetTriangle(t);
                CVertex* a = tri->m_V0, b = tri->m_V1, c = tri->m_V2;
                for (int k = 0; k < 3; k++)
                {
                    float pa = (&a->m_X)[k], pb = (&b->m_X)[k], pc = (&c->m_X)[k];
                    lo[3 * t + k] = Math.Min(pa, Math.Min(pb, pc));
                    hi[3 * t + k] = Math.Max(pa, Math.Max(pb, pc));
                    centre[3 * t + k] = (lo[3 * t + k] + hi[3 * t + k]) * 0.5f;
                }
                order[t] = t;
            }
            int maxNodes = 2 * n;
            acc->m_Nodes = (BvhNode*)Module1.@new((ulong)(sizeof(BvhNode) * maxNodes));
            acc->m_TriIndices = (int*)Module1.@new((ulong)(sizeof(int) * n));
            acc->m_nNodes = 1;
            acc->Build(0, 0, n, order, lo, hi, centre);
            for (int i = 0; i < n; i++)
            {
                acc->m_TriIndices[i] = order[i];
            }
            return acc;
        }

        /// <summary>
        /// Null does nothing.
        /// </summary>
        public static void Delete(MeshAccelerator* acc)
        {
            if (acc == null)
            {
                return;
            }
            if (acc->m_Nodes != null)
            {
                Module1.delete(acc->m_Nodes, (ulong)(sizeof(BvhNode) * 2 * acc->m_nTriangles));
                Module1.delete(acc->m_TriIndices, (ulong)(sizeof(int) * acc->m_nTriangles));
            }
            Module1.delete(acc, (ulong)sizeof(MeshAccelerator));
        }

        /// <summary>
        /// True while mesh still has the content the hierarchy was built from.
        /// </summary>
        public bool IsCurrent(IMesh* mesh)
        {
            return mesh != null
                && m_ChangeNumberPositionData == mesh->GetChangeNumberPositionData()
                && m_ChangeNumberIndexData == mesh->GetChangeNumberIndexData();
        }

        /// <summary>
        /// Fills node with the triangles order[begin..end): a leaf for a few, otherwise split at
        /// the median of the centres along the longest side of the centres' box.
        /// </summary>
        private void Build(int node, int begin, int end, int[] order, float[] lo, float[] hi, float[] centre)
        {
            BvhNode* nd = m_Nodes + node;
            float* bmin = stackalloc float[3];
            float* bmax = stackalloc float[3];
            float* cmin = stackalloc float[3];
            float* cmax = stackalloc float[3];
            for (int k = 0; k < 3; k++)
            {
                bmin[k] = cmin[k] = float.MaxValue;
                bmax[k] = cmax[k] = float.MinValue;
            }
            for (int i = begin; i < end; i++)
            {
                int t = order[i];
                for (int k = 0; k < 3; k++)
                {
                    bmin[k] = Math.Min(bmin[k], lo[3 * t + k]);
                    bmax[k] = Math.Max(bmax[k], hi[3 * t + k]);
                    cmin[k] = Math.Min(cmin[k], centre[3 * t + k]);
                    cmax[k] = Math.Max(cmax[k], centre[3 * t + k]);
                }
            }
            nd->MinX = bmin[0]; nd->MinY = bmin[1]; nd->MinZ = bmin[2];
            nd->MaxX = bmax[0]; nd->MaxY = bmax[1]; nd->MaxZ = bmax[2];
            int count = end - begin;
            int axis = 0;
            for (int k = 1; k < 3; k++)
            {
                if (cmax[k] - cmin[k] > cmax[axis] - cmin[axis])
                {
                    axis = k;
                }
            }
            if (count <= LeafSize || !(cmax[axis] > cmin[axis]))
            {
                nd->First = begin;
                nd->Count = count;
                return;
            }
            int ax = axis;
            Array.Sort(order, begin, count, Comparer<int>.Create((x, y) => centre[3 * x + ax].CompareTo(centre[3 * y + ax])));
            int mid = begin + count / 2;
            int left = m_nNodes;
            m_nNodes += 2;
            nd->First = left;
            nd->Second = left + 1;
            nd->Count = 0;
            Build(left, begin, mid, order, lo, hi, centre);
            Build(left + 1, mid, end, order, lo, hi, centre);
        }

        /// <summary>
        /// Whether the ray origin + t * direction (mesh coordinates) meets the box of node for some
        /// t in [tMin, tMax] (slab test).
        /// </summary>
        internal static bool RayHitsBox(BvhNode* nd, Vec3 origin, Vec3 invDirection, double tMin, double tMax)
        {
            double* o = stackalloc double[3] { origin.x, origin.y, origin.z };
            double* inv = stackalloc double[3] { invDirection.x, invDirection.y, invDirection.z };
            float* bmin = &nd->MinX;
            float* bmax = &nd->MaxX;
            for (int k = 0; k < 3; k++)
            {
                double t0 = (bmin[k] - o[k]) * inv[k];
                double t1 = (bmax[k] - o[k]) * inv[k];
                if (double.IsNaN(t0) || double.IsNaN(t1))
                {
                    // A direction parallel to the slab with the origin on its border.
                    continue;
                }
                if (t0 > t1)
                {
                    double s = t0;
                    t0 = t1;
                    t1 = s;
                }
                tMin = Math.Max(tMin, t0);
                tMax = Math.Min(tMax, t1);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Squared distance from p (mesh coordinates) to the box of node, 0 inside it.
        /// </summary>
        internal static double SquaredDistanceToBox(BvhNode* nd, Vec3 p)
        {
            double dx = Math.Max(0.0, Math.Max(nd->MinX - p.x, p.x - nd->MaxX));
            double dy = Math.Max(0.0, Math.Max(nd->MinY - p.y, p.y - nd->MaxY));
            double dz = Math.Max(0.0, Math.Max(nd->MinZ - p.z, p.z - nd->MaxZ));
            return dx * dx + dy * dy + dz * dz;
        }
    }
}
