/*
 * Pairs a mesh geometry fingerprint (hash bytes plus vertex and triangle counts) with a 4x4
 * transformation matrix. Two values are equal only when both the matrix check and the geometry
 * check pass.
 */
using System;

namespace VelneBex
{
    [Serializable]
    public struct MeshGeometryHashWithMatrix
    {
        public static bool operator ==(MeshGeometryHashWithMatrix a, MeshGeometryHashWithMatrix b)
        {
            if (a.IsMatrixOnlyEqual(b) && a.IsGeometryOnlyEqual(b))
                return true;
            return false;
        }
        public static bool operator !=(MeshGeometryHashWithMatrix a, MeshGeometryHashWithMatrix b)
        {
            if (a.IsMatrixOnlyEqual(b) && a.IsGeometryOnlyEqual(b))
                return false;
            return true;
        }

        public sbyte[] HashBytes;
        public Matrix4 m_TransformationMatrix;
        public int nVerts;
        public int nTris;

        public bool IsGeometryOnlyEqual(MeshGeometryHashWithMatrix b)
        {
            // Counts are compared first, so meshes of different size are rejected before the byte
            // loop runs.
            if (this.nVerts != b.nVerts)
                return false;
            if (this.nTris != b.nTris)
                return false;
            sbyte[] a1 = HashBytes;
            sbyte[] b1 = b.HashBytes;
            // Both arrays present means lengths and bytes must match. Exactly one null means
            // unequal. Both null counts as equal.
            if ((!(a1 is null)) && (!(b1 is null)))
            {
                int l = a1.Length;
                if (l != b1.Length)
                    return false;
                for (int i = 0; i < l; i++)
                {
                    if (a1[i] != b1[i])
                        return false;
                }
            }
            else if (a1 != null || b1 != null)
                return false;
            return true;
        }

        public bool IsMatrixOnlyEqual(MeshGeometryHashWithMatrix b)
        {
            {
                Matrix4 a1 = this.m_TransformationMatrix;
                // Any matrix holding NaN or infinity counts as equal to any other such matrix,
                // whichever elements are affected, because element-wise comparison cannot match
                // NaN against itself.
                if (a1.isNaN_Or_Infinity)
                {
                    return b.m_TransformationMatrix.isNaN_Or_Infinity;
                }
                Matrix4 b1 = b.m_TransformationMatrix;
                if (b1.isNaN_Or_Infinity)
                {
                    return false;
                }
                // All 16 elements must match exactly, with no tolerance.
                for (int i = 0; i < 16; i++)
                {
                    if (a1[i] != b1[i])
                        return false;
                }
                return true;
            }
        }
    }
}
