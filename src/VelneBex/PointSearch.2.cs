/*
 * Holds native point search and mesh pointers, takes its mesh from a viewer object at
 * construction, and follows the two-step dispose pattern.
 */
using System;
using CommonData;

namespace VelneBex
{
    public partial class PointSearch : IDisposable
    {
        unsafe private MelsaRen.PointSearch* m_PointSearch;
        unsafe MelsaRen.IMesh* m_Mesh;

        unsafe public PointSearch(ViewerObject vo)
        {
            this.Mesh = vo.GetMesh();
            System.GC.KeepAlive(this);
        }
        private void aous() { }
        private void aout() { }

        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            // Passing true marks a direct call rather than a finalizer run, after which
            // finalization is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
