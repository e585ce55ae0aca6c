using System.Runtime.InteropServices;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// A triangle of an IMesh: three distinct corners of the same mesh, in winding order. Like the
    /// vertices it sits in a chunk of its mesh and never moves while the mesh lives.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CTriangle
    {
        internal CVertex* m_V0;
        internal CVertex* m_V1;
        internal CVertex* m_V2;
        internal IMesh* m_Mesh;
        internal int m_Index;
        internal int m_Padding;

        internal void Init(IMesh* mesh, int index, CVertex* v0, CVertex* v1, CVertex* v2)
        {
            this = default(CTriangle);
            m_Mesh = mesh;
            m_Index = index;
            m_V0 = v0;
            m_V1 = v1;
            m_V2 = v2;
            fixed (CTriangle* self = &this)
            {
                v0->AddTriangleRef(self);
                v1->AddTriangleRef(self);
                v2->AddTriangleRef(self);
            }
        }

        public IMesh* GetMesh()
        {
            return m_Mesh;
        }

        public int GetIndex()
        {
            return m_Index;
        }

        /// <summary>
        /// Corner 0, 1 or 2; null for any other id.
        /// </summary>
        public CVertex* GetVertex(int id)
        {
            switch (id)
            {
                case 0: return m_V0;
                case 1: return m_V1;
                case 2: return m_V2;
                default: return null;
            }
        }

        /// <summary>
        /// Replaces corner id by v and moves the triangle from the old corner's triangles to v's.
        /// Refused (false, nothing changed) for an id outside 0..2, a null v, a vertex of another
        /// mesh, or one that already is another corner. Gives the mesh a new index change number.
        /// </summary>
        public bool SetVertex(int id, CVertex* v)
        {
            CVertex* old = GetVertex(id);
            if (old == null || v == null || v->m_Mesh != m_Mesh)
            {
                return false;
            }
            if (v == old)
            {
                return true;
            }
            if (HasVertex(v))
            {
                return false;
            }
            fixed (CTriangle* self = &this)
            {
                old->RemoveTriangleRef(self);
                v->AddTriangleRef(self);
            }
            switch (id)
            {
                case 0: m_V0 = v; break;
                case 1: m_V1 = v; break;
                default: m_V2 = v; break;
            }
            m_Mesh->IndexDataChanged();
            return true;
        }

        public bool HasVertex(CVertex* v)
        {
            return v != null && (m_V0 == v || m_V1 == v || m_V2 == v);
        }

        /// <summary>
        /// The number e of the edge between a and b (edge e runs from corner e to corner (e+1)%3,
        /// in either direction), or -1 when they are not two corners of this triangle.
        /// </summary>
        public int GetEdgeIndex(CVertex* a, CVertex* b)
        {
            for (int e = 0; e < 3; e++)
            {
                CVertex* p = GetVertex(e);
                CVertex* q = GetVertex((e + 1) % 3);
                if ((p == a && q == b) || (p == b && q == a))
                {
                    return e;
                }
            }
            return -1;
        }

        public double GetArea()
        {
            Vec3 a = m_V0->GetPosition();
            return (m_V1->GetPosition() - a).Cross(m_V2->GetPosition() - a).GetLength() / 2.0;
        }
    }
}
