using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// A scene object of the engine as far as the mesh jobs need it: it holds a mesh (or none) and
    /// its transformation to world coordinates, 16 floats, identity for a new object. Created with
    /// Object3D.Create in unmanaged memory and released with Object3D.Delete, which also deletes
    /// the mesh it holds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct Object3D
    {
        internal fixed float m_MatrixToWorld[16];
        internal IMesh* m_Mesh;
        internal int m_TransformationChangeNumber;
        /// <summary>
        /// The ID of the ViewerObject that holds this object (0: none).
        /// </summary>
        internal int m_ViewerObjectID;
        /// <summary>
        /// A GCHandle (as a number) to a WeakReference to that ViewerObject, 0 when none is set.
        /// </summary>
        internal long m_ViewerObjectReference;
        /// <summary>
        /// What the mouse picks of the object (Module1.Object3D_FindMouseRayIntersection): its
        /// mesh, set by the edit objects' Create to their points or arrow.
        /// </summary>
        internal Object3DKind m_Kind;

        /// <summary>
        /// A new object holding mesh (may be null), which it deletes with itself.
        /// </summary>
        public static Object3D* Create(IMesh* mesh)
        {
            Object3D* obj = (Object3D*)Module1.@new((ulong)sizeof(Object3D));
            *obj = default(Object3D);
            for (int i = 0; i < 16; i += 5)
            {
                obj->m_MatrixToWorld[i] = 1.0f;
            }
            obj->m_Mesh = mesh;
            obj->m_TransformationChangeNumber = IMesh.NextChangeNumber();
            return obj;
        }

        /// <summary>
        /// Deletes the object and its mesh. Null does nothing.
        /// </summary>
        public static void Delete(Object3D* obj)
        {
            if (obj == null)
            {
                return;
            }
            IMesh.Delete(obj->m_Mesh);
            obj->SetViewerObjectReference(null);
            Module1.delete(obj, (ulong)sizeof(Object3D));
        }

        public IMesh* GetMesh()
        {
            return m_Mesh;
        }

        /// <summary>
        /// Makes mesh the object's mesh, or with copyMesh a new copy of it (CopyFrom), so the
        /// object then holds a mesh of its own and mesh stays with the caller. The old mesh is
        /// deleted with deleteOldMesh, otherwise it is only let go (the caller then owns it).
        /// Setting the mesh the object already holds without copying changes nothing.
        /// </summary>
        public void SetMesh(IMesh* mesh, bool copyMesh, bool deleteOldMesh)
        {
            IMesh* old = m_Mesh;
            if (mesh == old && !copyMesh)
            {
                return;
            }
            IMesh* newMesh = mesh;
            if (copyMesh && mesh != null)
            {
                newMesh = IMesh.Create();
                newMesh->CopyFrom(mesh);
            }
            m_Mesh = newMesh;
            if (deleteOldMesh)
            {
                IMesh.Delete(old);
            }
        }

        /// <summary>
        /// Copies the 16 numbers of the transformation to dst.
        /// </summary>
        public void GetMatrixToWorld(float* dst)
        {
            for (int i = 0; i < 16; i++)
            {
                dst[i] = m_MatrixToWorld[i];
            }
        }

        /// <summary>
        /// Takes the 16 numbers of src; a different transformation gets a new change number, the
        /// same one keeps the number.
        /// </summary>
        public void SetMatrixToWorld(float* src)
        {
            bool changed = false;
            for (int i = 0; i < 16; i++)
            {
                changed |= m_MatrixToWorld[i] != src[i];
                m_MatrixToWorld[i] = src[i];
            }
            if (changed)
            {
                m_TransformationChangeNumber = IMesh.NextChangeNumber();
            }
        }

        public int GetTransformationChangeNumber()
        {
            return m_TransformationChangeNumber;
        }

        public int GetViewerObjectID()
        {
            return m_ViewerObjectID;
        }

        public void SetViewerObjectID(int id)
        {
            m_ViewerObjectID = id;
        }

        /// <summary>
        /// The slot that holds the GCHandle of the WeakReference to the ViewerObject (0: none).
        /// </summary>
        public long* GetViewerObjectReference()
        {
            fixed (long* slot = &m_ViewerObjectReference)
            {
                return slot;
            }
        }

        /// <summary>
        /// Stores reference (a WeakReference to the ViewerObject) in the slot, freeing the handle
        /// that was there; null only frees it.
        /// </summary>
        public void SetViewerObjectReference(System.WeakReference reference)
        {
            if (m_ViewerObjectReference != 0)
            {
                GCHandle.FromIntPtr(new System.IntPtr(m_ViewerObjectReference)).Free();
                m_ViewerObjectReference = 0;
            }
            if (reference != null)
            {
                m_ViewerObjectReference = GCHandle.ToIntPtr(GCHandle.Alloc(reference)).ToInt64();
            }
        }
    }

    internal enum Object3DKind : byte
    {
        Mesh,
        PointEdit,
        DirectionEdit
    }
}
