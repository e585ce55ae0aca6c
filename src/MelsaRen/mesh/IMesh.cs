using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// The engine's triangle mesh, in unmanaged memory (IMesh.Create / IMesh.Delete). Vertices and
    /// triangles sit in chunks of ChunkSize that are never moved or freed while the mesh has
    /// content, so CVertex* and CTriangle* stay valid until Clear or Delete. The mesh also carries
    /// its change numbers, its metadata and its render lock.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe partial struct IMesh
    {
        internal const int ChunkSize = 256;

        /// <summary>
        /// The last change number handed out, shared by all meshes and objects so that a number is
        /// never repeated, not even by a mesh that takes the place of a deleted one.
        /// </summary>
        private static int s_LastChangeNumber;

        internal CVertex** m_VertexChunks;
        internal CTriangle** m_TriangleChunks;
        internal int m_nVertexChunks;
        internal int m_nVertices;
        internal int m_nTriangleChunks;
        internal int m_nTriangles;
        internal int m_ChangeNumberPositionData;
        internal int m_ChangeNumberIndexData;
        /// <summary>
        /// GCHandle of the SortedDictionary&lt;string, MetaData&gt; of the mesh.
        /// </summary>
        internal IntPtr m_MetaData;
        internal int m_RenderLockThreadId;
        internal int m_RenderLockCount;
        /// <summary>
        /// Holders beyond the first (AddOwner); Delete only drops one of them while any are left.
        /// </summary>
        internal int m_ExtraOwners;

        /// <summary>
        /// A new empty mesh with no metadata; release it with Delete.
        /// </summary>
        public static IMesh* Create()
        {
            IMesh* mesh = (IMesh*)Module1.@new((ulong)sizeof(IMesh));
            *mesh = default(IMesh);
            mesh->m_MetaData = GCHandle.ToIntPtr(GCHandle.Alloc(new SortedDictionary<string, MetaData>(StringComparer.Ordinal)));
            mesh->PositionDataChanged();
            mesh->IndexDataChanged();
            return mesh;
        }

        /// <summary>
        /// Frees the mesh with its vertices, triangles, metadata, accelerator and texture slots; a shared mesh (AddOwner) only
        /// loses one holder. Null does nothing.
        /// </summary>
        public static void Delete(IMesh* mesh)
        {
            if (mesh == null)
            {
                return;
            }
            if (mesh->m_ExtraOwners > 0)
            {
                mesh->m_ExtraOwners--;
                return;
            }
            mesh->Clear();
            mesh->FreeAccelerators();
            mesh->DeleteTextureSlots();
            Module1.FreeVertexPointerArray(mesh->m_VertexChunks);
            Module1.FreeTrianglePointerArray(mesh->m_TriangleChunks);
            GCHandle.FromIntPtr(mesh->m_MetaData).Free();
            Module1.delete(mesh, (ulong)sizeof(IMesh));
        }

        /// <summary>
        /// Registers one more holder of the mesh (a shared mesh): it is freed by the Delete of its
        /// last holder. Returns mesh; null does nothing.
        /// </summary>
        public static IMesh* AddOwner(IMesh* mesh)
        {
            if (mesh != null)
            {
                mesh->m_ExtraOwners++;
            }
            return mesh;
        }

        public int GetVertexCount()
        {
            return m_nVertices;
        }

        public int GetTriangleCount()
        {
            return m_nTriangles;
        }

        /// <summary>
        /// Null for an index outside 0..GetVertexCount()-1.
        /// </summary>
        public CVertex* GetVertex(int index)
        {
            if (index < 0 || index >= m_nVertices)
            {
                return null;
            }
            return m_VertexChunks[index / ChunkSize] + index % ChunkSize;
        }

        /// <summary>
        /// Null for an index outside 0..GetTriangleCount()-1.
        /// </summary>
        public CTriangle* GetTriangle(int index)
        {
            if (index < 0 || index >= m_nTriangles)
            {
                return null;
            }
            return m_TriangleChunks[index / ChunkSize] + index % ChunkSize;
        }

        /// <summary>
        /// Appends a vertex (see CVertex.Init for its defaults); the vertices already there do not
        /// move. Gives the mesh a new position change number.
        /// </summary>
        public CVertex* AddVertex(Vec3 position)
        {
            int index = m_nVertices;
            if (index / ChunkSize == m_nVertexChunks)
            {
                m_VertexChunks = Module1.ResizeVertexPointerArray(m_VertexChunks, (ulong)m_nVertexChunks, (ulong)(m_nVertexChunks + 1), true);
                m_VertexChunks[m_nVertexChunks++] = Module1.AllocateCVertexArray(ChunkSize);
            }
            CVertex* v = m_VertexChunks[index / ChunkSize] + index % ChunkSize;
            fixed (IMesh* self = &this)
            {
                v->Init(self, index, (float)position.x, (float)position.y, (float)position.z);
            }
            m_nVertices++;
            PositionDataChanged();
            return v;
        }

        /// <summary>
        /// Appends the triangle v0 v1 v2 (in this winding) and enters it into the triangles of its
        /// corners. Refused with null when a corner is null, belongs to another mesh, or is given
        /// twice. Gives the mesh a new index change number.
        /// </summary>
        public CTriangle* AddTriangle(CVertex* v0, CVertex* v1, CVertex* v2)
        {
            fixed (IMesh* self = &this)
            {
                if (v0 == null || v1 == null || v2 == null
                    || v0->m_Mesh != self || v1->m_Mesh != self || v2->m_Mesh != self
                    || v0 == v1 || v1 == v2 || v0 == v2)
                {
                    return null;
                }
                int index = m_nTriangles;
                if (index / ChunkSize == m_nTriangleChunks)
                {
                    m_TriangleChunks = Module1.ResizeTrianglePointerArray(m_TriangleChunks, (ulong)m_nTriangleChunks, (ulong)(m_nTriangleChunks + 1), true);
                    m_TriangleChunks[m_nTriangleChunks++] = Module1.AllocateCTriangleArray(ChunkSize);
                }
                CTriangle* tri = m_TriangleChunks[index / ChunkSize] + index % ChunkSize;
                tri->Init(self, index, v0, v1, v2);
                m_nTriangles++;
                IndexDataChanged();
                return tri;
            }
        }

        /// <summary>
        /// Removes all vertices and triangles; their pointers become invalid. The metadata stays.
        /// Gives the mesh new change numbers.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < m_nVertices; i++)
            {
                GetVertex(i)->FreeTriangleRefs();
            }
            for (int c = 0; c < m_nVertexChunks; c++)
            {
                Module1.FreeCVertex(m_VertexChunks[c]);
            }
            for (int c = 0; c < m_nTriangleChunks; c++)
            {
                Module1.FreeCTriangle(m_TriangleChunks[c]);
            }
            m_nVertexChunks = 0;
            m_nVertices = 0;
            m_nTriangleChunks = 0;
            m_nTriangles = 0;
            PositionDataChanged();
            IndexDataChanged();
        }

        /// <summary>
        /// Changes whenever a vertex position changes or a vertex is added; never repeats.
        /// </summary>
        public int GetChangeNumberPositionData()
        {
            return m_ChangeNumberPositionData;
        }

        /// <summary>
        /// Changes whenever the triangles change (added, corners replaced, cleared); never repeats.
        /// </summary>
        public int GetChangeNumberIndexData()
        {
            return m_ChangeNumberIndexData;
        }

        public void PositionDataChanged()
        {
            m_ChangeNumberPositionData = NextChangeNumber();
        }

        public void IndexDataChanged()
        {
            m_ChangeNumberIndexData = NextChangeNumber();
        }

        /// <summary>
        /// The change numbers of meshes and of the transformations of Object3D come from here.
        /// </summary>
        internal static int NextChangeNumber()
        {
            return Interlocked.Increment(ref s_LastChangeNumber);
        }

        /// <summary>
        /// 0 when nobody holds the mesh's render lock, 1 when the calling thread holds it, 2 when
        /// another thread does (the values of VelneBex.IsRenderLockActiveFlags).
        /// </summary>
        public int IsRenderLockActive()
        {
            int owner = Volatile.Read(ref m_RenderLockThreadId);
            if (owner == 0)
            {
                return 0;
            }
            return owner == Thread.CurrentThread.ManagedThreadId ? 1 : 2;
        }

        /// <summary>
        /// Takes the render lock for the calling thread, waiting up to timeoutMilliseconds for
        /// another thread to release it (a negative timeout waits for ever). The holder may take
        /// it again; each take needs its own ReleaseRenderLock. False when the time ran out.
        /// </summary>
        public bool AcquireRenderLock(int timeoutMilliseconds)
        {
            int me = Thread.CurrentThread.ManagedThreadId;
            if (Volatile.Read(ref m_RenderLockThreadId) == me)
            {
                m_RenderLockCount++;
                return true;
            }
            long start = Environment.TickCount;
            while (Interlocked.CompareExchange(ref m_RenderLockThreadId, me, 0) != 0)
            {
                if (timeoutMilliseconds >= 0 && Environment.TickCount - start >= timeoutMilliseconds)
                {
                    return false;
                }
                Thread.Sleep(1);
            }
            m_RenderLockCount = 1;
            return true;
        }

        /// <summary>
        /// Gives back one take of the render lock; the lock is free after the last one. A thread
        /// that does not hold the lock changes nothing and gets false.
        /// </summary>
        public bool ReleaseRenderLock()
        {
            if (Volatile.Read(ref m_RenderLockThreadId) != Thread.CurrentThread.ManagedThreadId)
            {
                return false;
            }
            if (--m_RenderLockCount == 0)
            {
                Volatile.Write(ref m_RenderLockThreadId, 0);
            }
            return true;
        }

        /// <summary>
        /// True when a vertex carries any bit of featureLabel.
        /// </summary>
        public bool IsFeatureLabelExists(int featureLabel)
        {
            for (int i = 0; i < m_nVertices; i++)
            {
                if ((GetVertex(i)->m_FeatureLabel & featureLabel) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes this mesh a copy of source: its vertices, triangles and metadata. The vertex
        /// numbers are kept. Copying a mesh onto itself does nothing; a null source only clears
        /// the vertices and triangles.
        /// </summary>
        public void CopyFrom(IMesh* source)
        {
            fixed (IMesh* self = &this)
            {
                if (source == self)
                {
                    return;
                }
            }
            Clear();
            if (source == null)
            {
                return;
            }
            CopyInto(source, null, true, 0, 0);
            SortedDictionary<string, MetaData> own = GetMetaDataEntries();
            own.Clear();
            foreach (KeyValuePair<string, MetaData> entry in source->GetMetaDataEntries())
            {
                own.Add(entry.Key, entry.Value.Copy());
            }
        }

        /// <summary>
        /// Appends the vertices of source that pass the feature label filters, moved by
        /// matrixToWorld (16 floats, column-major: x' = m[0]x + m[4]y + m[8]z + m[12]; null for
        /// none), and the triangles whose three corners were appended. A vertex passes unless it
        /// carries a bit of ignoreTheseFeatureLabels and, when restrictToTheseFeatureLabels is not
        /// 0, only if it carries a bit of it. Colour, feature label, deformation weight and
        /// surface type are copied; the number too with keepVertexNumbers, otherwise a copied
        /// vertex is numbered by its new index. Source is unchanged, and may not be this mesh.
        /// </summary>
        public void CopyInto(IMesh* source, float* matrixToWorld, bool keepVertexNumbers, int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels)
        {
            fixed (IMesh* self = &this)
            {
                if (source == null || source == self)
                {
                    return;
                }
            }
            int n = source->m_nVertices;
            CVertex*[] copies = new CVertex*[n];
            for (int i = 0; i < n; i++)
            {
                CVertex* s = source->GetVertex(i);
                if ((s->m_FeatureLabel & ignoreTheseFeatureLabels) != 0
                    || (restrictToTheseFeatureLabels != 0 && (s->m_FeatureLabel & restrictToTheseFeatureLabels) == 0))
                {
                    continue;
                }
                Vec3 p = s->GetPosition();
                if (matrixToWorld != null)
                {
                    float* m = matrixToWorld;
                    p = new Vec3(m[0] * p.x + m[4] * p.y + m[8] * p.z + m[12],
                                 m[1] * p.x + m[5] * p.y + m[9] * p.z + m[13],
                                 m[2] * p.x + m[6] * p.y + m[10] * p.z + m[14]);
                }
                CVertex* v = AddVertex(p);
                v->m_Color = s->m_Color;
                v->m_FeatureLabel = s->m_FeatureLabel;
                v->m_DeformationWeight = s->m_DeformationWeight;
                v->m_SurfaceType = s->m_SurfaceType;
                if (keepVertexNumbers)
                {
                    v->m_Number = s->m_Number;
                }
                copies[i] = v;
            }
            for (int t = 0; t < source->m_nTriangles; t++)
            {
                CTriangle* tri = source->GetTriangle(t);
                CVertex* a = copies[tri->m_V0->m_Index];
                CVertex* b = copies[tri->m_V1->m_Index];
                CVertex* c = copies[tri->m_V2->m_Index];
                if (a != null && b != null && c != null)
                {
                    AddTriangle(a, b, c);
                }
            }
        }

        /// <summary>
        /// Exchanges the vertices and triangles of the two meshes (and their metadata with
        /// alsoSwapMetaData). No vertex moves: each vertex and triangle now belongs to the other
        /// mesh, and pointers to them stay valid. Both meshes get new change numbers.
        /// </summary>
        public void SwapContent(IMesh* other, bool alsoSwapMetaData)
        {
            fixed (IMesh* self = &this)
            {
                if (other == null || other == self)
                {
                    return;
                }
                CVertex** vertexChunks = m_VertexChunks;
                m_VertexChunks = other->m_VertexChunks;
                other->m_VertexChunks = vertexChunks;
                CTriangle** triangleChunks = m_TriangleChunks;
                m_TriangleChunks = other->m_TriangleChunks;
                other->m_TriangleChunks = triangleChunks;
                Swap(ref m_nVertexChunks, ref other->m_nVertexChunks);
                Swap(ref m_nVertices, ref other->m_nVertices);
                Swap(ref m_nTriangleChunks, ref other->m_nTriangleChunks);
                Swap(ref m_nTriangles, ref other->m_nTriangles);
                if (alsoSwapMetaData)
                {
                    Swap(ref m_MetaData, ref other->m_MetaData);
                }
                self->SetOwnerOfContent();
                other->SetOwnerOfContent();
                PositionDataChanged();
                IndexDataChanged();
                other->PositionDataChanged();
                other->IndexDataChanged();
            }
        }

        /// <summary>
        /// Takes over the vertices and triangles of source, which is left empty; this mesh's old
        /// content is freed. Pointers to source's vertices and triangles stay valid and now belong
        /// to this mesh. The metadata of both stays where it is.
        /// </summary>
        public void TakeContentFrom(IMesh* source)
        {
            fixed (IMesh* self = &this)
            {
                if (source == null || source == self)
                {
                    return;
                }
            }
            Clear();
            SwapContent(source, false);
        }

        private void SetOwnerOfContent()
        {
            fixed (IMesh* self = &this)
            {
                for (int i = 0; i < m_nVertices; i++)
                {
                    GetVertex(i)->m_Mesh = self;
                }
                for (int t = 0; t < m_nTriangles; t++)
                {
                    GetTriangle(t)->m_Mesh = self;
                }
            }
        }

        private static void Swap<T>(ref T a, ref T b)
        {
            T tmp = a;
            a = b;
            b = tmp;
        }
    }
}
