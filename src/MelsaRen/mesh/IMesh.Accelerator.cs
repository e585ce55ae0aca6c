using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// The mesh's search accelerator: one MeshAccelerator serves both ray and nearest-point
    /// queries; the flags record which of them the owner asked for (InitMeshAccelerators), which
    /// is what HasMeshAcceleratorForRays / ...ForPointSearch report. The hierarchy is rebuilt on
    /// the next query after the mesh changed, so a requested accelerator never answers for old
    /// content.
    /// </summary>
    public unsafe partial struct IMesh
    {
        internal const int AcceleratorForPointSearch = 1;
        internal const int AcceleratorForRays = 2;

        internal MeshAccelerator* m_pAccelerator;
        internal int m_AcceleratorFlags;

        /// <summary>
        /// Asks for the accelerator for point search and/or rays and builds it now. Asking for
        /// neither releases it.
        /// </summary>
        public void InitAccelerators(bool forPointSearch, bool forRays)
        {
            m_AcceleratorFlags = (forPointSearch ? AcceleratorForPointSearch : 0) | (forRays ? AcceleratorForRays : 0);
            if (m_AcceleratorFlags == 0)
            {
                FreeAccelerators();
                return;
            }
            GetAccelerator();
        }

        public bool HasAcceleratorForRays()
        {
            return (m_AcceleratorFlags & AcceleratorForRays) != 0;
        }

        public bool HasAcceleratorForPointSearch()
        {
            return (m_AcceleratorFlags & AcceleratorForPointSearch) != 0;
        }

        /// <summary>
        /// The accelerator for the mesh as it is now, rebuilt when the mesh changed since it was
        /// built; null when none was asked for.
        /// </summary>
        public MeshAccelerator* GetAccelerator()
        {
            if (m_AcceleratorFlags == 0)
            {
                return null;
            }
            fixed (IMesh* self = &this)
            {
                if (m_pAccelerator != null && !m_pAccelerator->IsCurrent(self))
                {
                    MeshAccelerator.Delete(m_pAccelerator);
                    m_pAccelerator = null;
                }
                if (m_pAccelerator == null)
                {
                    m_pAccelerator = MeshAccelerator.Create(self);
                }
            }
            return m_pAccelerator;
        }

        /// <summary>
        /// Releases the accelerator and forgets the request (IMesh.Delete must call this).
        /// </summary>
        public void FreeAccelerators()
        {
            MeshAccelerator.Delete(m_pAccelerator);
            m_pAccelerator = null;
            m_AcceleratorFlags = 0;
        }
    }
}
