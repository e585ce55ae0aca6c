namespace MelsaRen
{
    /// <summary>
    /// Taking triangles and vertices out of a mesh, for the mesh processing jobs. Removal keeps
    /// the order of what remains and closes the gaps, so the elements after a removed one move
    /// down: pointers to them (and to the removed ones) are no longer valid afterwards, as after
    /// Clear. Pointers taken before the first removal stay valid until then.
    /// </summary>
    public unsafe partial struct IMesh
    {
        /// <summary>
        /// Takes tri out of the topology: its corners no longer list it and its corner pointers
        /// are cleared. It keeps its place until RemoveDetachedTriangles, so other pointers stay
        /// valid meanwhile. Detaching twice does nothing.
        /// </summary>
        internal void DetachTriangle(CTriangle* tri)
        {
            if (tri->m_V0 == null)
            {
                return;
            }
            tri->m_V0->RemoveTriangleRef(tri);
            tri->m_V1->RemoveTriangleRef(tri);
            tri->m_V2->RemoveTriangleRef(tri);
            tri->m_V0 = null;
            tri->m_V1 = null;
            tri->m_V2 = null;
            IndexDataChanged();
        }

        internal static bool IsDetached(CTriangle* tri)
        {
            return tri->m_V0 == null;
        }

        /// <summary>
        /// Closes the gaps of the detached triangles; returns how many went.
        /// </summary>
        internal int RemoveDetachedTriangles()
        {
            int kept = 0;
            for (int t = 0; t < m_nTriangles; t++)
            {
                CTriangle* tri = GetTriangle(t);
                if (IsDetached(tri))
                {
                    continue;
                }
                if (kept != t)
                {
                    CTriangle* dst = GetTriangle(kept);
                    *dst = *tri;
                    dst->m_Index = kept;
                    ReplaceTriangleRef(dst->m_V0, tri, dst);
                    ReplaceTriangleRef(dst->m_V1, tri, dst);
                    ReplaceTriangleRef(dst->m_V2, tri, dst);
                }
                kept++;
            }
            int removed = m_nTriangles - kept;
            if (removed > 0)
            {
                m_nTriangles = kept;
                IndexDataChanged();
            }
            return removed;
        }

        /// <summary>
        /// Removes the vertices whose flag in remove (by vertex index) is set, together with their
        /// triangles (and any triangles detached before). Returns the number of vertices removed.
        /// </summary>
        internal int RemoveVertices(bool[] remove)
        {
            for (int i = 0; i < m_nVertices; i++)
            {
                CVertex* v = GetVertex(i);
                while (remove[i] && v->m_nTriangles > 0)
                {
                    DetachTriangle(v->m_Triangles[0]);
                }
            }
            RemoveDetachedTriangles();
            int kept = 0;
            for (int i = 0; i < m_nVertices; i++)
            {
                CVertex* v = GetVertex(i);
                if (remove[i])
                {
                    v->FreeTriangleRefs();
                    continue;
                }
                if (kept != i)
                {
                    CVertex* dst = GetVertex(kept);
                    *dst = *v;
                    dst->m_Index = kept;
                    for (int t = 0; t < dst->m_nTriangles; t++)
                    {
                        CTriangle* tri = dst->m_Triangles[t];
                        if (tri->m_V0 == v) tri->m_V0 = dst;
                        else if (tri->m_V1 == v) tri->m_V1 = dst;
                        else tri->m_V2 = dst;
                    }
                }
                kept++;
            }
            int removed = m_nVertices - kept;
            if (removed > 0)
            {
                m_nVertices = kept;
                PositionDataChanged();
                IndexDataChanged();
            }
            return removed;
        }

        private static void ReplaceTriangleRef(CVertex* v, CTriangle* from, CTriangle* to)
        {
            for (int t = 0; t < v->m_nTriangles; t++)
            {
                if (v->m_Triangles[t] == from)
                {
                    v->m_Triangles[t] = to;
                    return;
                }
            }
        }
    }
}
