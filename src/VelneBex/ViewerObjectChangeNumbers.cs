/*
 * Snapshot of a viewer object's transformation and mesh change counters, vertex and triangle
 * counts, native mesh pointer and world matrix, used to tell whether the object changed since the
 * snapshot was taken. Comparing a snapshot with an object builds a fresh snapshot from the
 * object's current state and compares every field. NoChangeDetectedIgnoreMatrix compares only the
 * mesh-related fields.
 */
using System;

namespace VelneBex
{
    [Serializable]
    public struct ViewerObjectChangeNumbers
    {
        /// <summary>
        /// A new snapshot is taken from obj on every comparison, so the result reflects the
        /// object's current counters. A null obj compares against Invalid.
        /// </summary>
        public static bool operator ==(ViewerObjectChangeNumbers a, ViewerObject obj)
        {
            ViewerObjectChangeNumbers b = new ViewerObjectChangeNumbers(obj);
            return b == a;
        }


        public static bool operator ==(ViewerObjectChangeNumbers a, ViewerObjectChangeNumbers b)
        {
            // The integer fields and mesh pointer are checked first. The matrix is then compared
            // element by element with exact equality.
            if ((a.m_TransformationChangedNumber == b.m_TransformationChangedNumber) &&
                (a.m_MeshChangedNumber_PositionData == b.m_MeshChangedNumber_PositionData) &&
                (a.m_MeshChangedNumber_IndexData == b.m_MeshChangedNumber_IndexData) &&
                (a.m_nTriangles == b.m_nTriangles) &&
                (a.m_nVertices == b.m_nVertices) &&
                (a.m_MeshPointer == b.m_MeshPointer))
            {
                Matrix4 a1 = a.m_TransformationMatrix;
                Matrix4 b1 = b.m_TransformationMatrix;
                for (int i = 0; i < 16; i++)
                {
                    if (a1[i] != b1[i])
                        return false;
                }
                return true;
            }
            return false;
        }

        public static bool operator !=(ViewerObjectChangeNumbers a, ViewerObject obj)
        {
            ViewerObjectChangeNumbers b = new ViewerObjectChangeNumbers(obj);
            return !(b == a);
        }

        public static bool operator !=(ViewerObjectChangeNumbers a, ViewerObjectChangeNumbers b)
        {
            return !(a == b);
        }

        public static ViewerObjectChangeNumbers Invalid
        {
            get
            {
                // Every counter and count is -1, the pointer is zero and the matrix is all zeros.
                // A snapshot of a null object therefore equals Invalid. A snapshot of a real
                // object differs from it whenever any of its counts is 0 or more.
                return new ViewerObjectChangeNumbers(-1, -1, -1, -1, -1, new IntPtr(0), Matrix4.Zero);
            }
        }

        public unsafe ViewerObjectChangeNumbers(ViewerObject obj)
        {
            if (obj == null)
            {
                // Assigning to this copies every field from Invalid, which satisfies the struct
                // rule that all fields be set before returning.
                this = ViewerObjectChangeNumbers.Invalid;
                return;
            }


            this.m_nTriangles = obj.TriangleCount;
            this.m_nVertices = obj.VertexCount;

            // The mesh's address is part of equality, so swapping in a different mesh counts as a
            // change even if the counters match.
            this.m_MeshPointer = new IntPtr(obj.GetMesh());

            Matrix4 matrix = obj.MatrixToWorld;
            this.m_TransformationMatrix = matrix;
            this.m_MeshChangedNumber_IndexData = obj.LastMeshChangedNumber_IndexData;
            this.m_MeshChangedNumber_PositionData = obj.LastMeshChangedNumber_PositionData;
            this.m_TransformationChangedNumber = obj.LastTransformationChangedNumber;
        }

        public ViewerObjectChangeNumbers(int TransformationChangedNumber, int MeshChangedNumber_PositionData, int MeshChangedNumber_IndexData, int VertexCount, int TriangleCount, IntPtr MeshPointer, Matrix4 transformationMatrix)
        {
            this.m_TransformationChangedNumber = TransformationChangedNumber;
            this.m_MeshChangedNumber_PositionData = MeshChangedNumber_PositionData;
            this.m_MeshChangedNumber_IndexData = MeshChangedNumber_IndexData;
            this.m_nTriangles = TriangleCount;
            this.m_nVertices = VertexCount;
            this.m_TransformationMatrix = transformationMatrix;
            this.m_MeshPointer = MeshPointer;
        }


        /// <summary>
        /// Same result as the == operator, including the matrix comparison.
        /// </summary>
        public bool NoChangeDetected(ViewerObjectChangeNumbers b)
        {
            if (this == b)
                return true;
            return false;
        }

        /// <summary>
        /// Leaves out the transformation counter and the matrix, so an object that was only moved
        /// or rotated still reports no change.
        /// </summary>
        public bool NoChangeDetectedIgnoreMatrix(ViewerObjectChangeNumbers b)
        {
            if ((this.m_MeshChangedNumber_PositionData == b.m_MeshChangedNumber_PositionData) &&
                (this.m_MeshChangedNumber_IndexData == b.m_MeshChangedNumber_IndexData) &&
                (this.m_nTriangles == b.m_nTriangles) &&
                (this.m_nVertices == b.m_nVertices) &&
                (this.m_MeshPointer == b.m_MeshPointer))
            {
                return true;
            }
            return false;
        }

        public int TransformationChangedNumber
        {
            get { return this.m_TransformationChangedNumber; }
        }
        public int MeshChangedNumber_PositionData
        {
            get { return this.m_MeshChangedNumber_PositionData; }
        }
        public int MeshChangedNumber_IndexData
        {
            get { return this.m_MeshChangedNumber_IndexData; }
        }
        public int VertexCount
        {
            get { return this.m_nVertices; }
        }
        public int TriangleCount
        {
            get { return this.m_nTriangles; }
        }
        public Matrix4 TransformationMatrix
        {
            get { return m_TransformationMatrix; }
        }
        public IntPtr MeshPointer
        {
            get { return m_MeshPointer; }
        }
        /// <summary>
        /// Reinterprets the stored address as a mesh pointer. For an Invalid snapshot this is a
        /// null pointer.
        /// </summary>
        public unsafe MelsaRen.IMesh* GetMesh()
        {
            return (MelsaRen.IMesh*)m_MeshPointer.ToPointer();
        }

        #region Private Fields
        int m_TransformationChangedNumber;
        int m_MeshChangedNumber_PositionData;
        int m_MeshChangedNumber_IndexData;
        int m_nTriangles;
        int m_nVertices;
        Matrix4 m_TransformationMatrix;
        IntPtr m_MeshPointer;
        #endregion
    }
}
