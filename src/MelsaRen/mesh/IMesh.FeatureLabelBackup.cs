using System.Runtime.InteropServices;

namespace MelsaRen
{
    public unsafe partial struct IMesh
    {
        /// <summary>
        /// The feature labels of a mesh's vertices, by vertex index, taken when the backup is
        /// created. Vertices added later are not in it, and a vertex index that the mesh no longer
        /// has is skipped. FeatureLabelBackup and FeatureLabelBackupManual both keep their labels
        /// here; the manual one can also be emptied (Clear) and kept for later.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct FeatureLabelStore
        {
            internal IMesh* m_Mesh;
            internal int* m_Labels;
            internal int m_nLabels;
            internal int m_Padding;

            internal void Take(IMesh* mesh)
            {
                m_Mesh = mesh;
                m_nLabels = mesh->GetVertexCount();
                m_Labels = (int*)Module1.my_malloc((ulong)m_nLabels * sizeof(int));
                for (int i = 0; i < m_nLabels; i++)
                {
                    m_Labels[i] = mesh->GetVertex(i)->m_FeatureLabel;
                }
            }

            /// <summary>
            /// Sets the bits of mask in each vertex's label to their stored values; the other
            /// bits stay.
            /// </summary>
            internal void Restore(int mask)
            {
                if (m_nLabels == 0)
                {
                    return;
                }
                int n = System.Math.Min(m_nLabels, m_Mesh->GetVertexCount());
                for (int i = 0; i < n; i++)
                {
                    CVertex* v = m_Mesh->GetVertex(i);
                    v->m_FeatureLabel = (v->m_FeatureLabel & ~mask) | (m_Labels[i] & mask);
                }
            }

            /// <summary>
            /// Adds the stored bits of featureLabels to each vertex's label, clearing none.
            /// </summary>
            internal void Activate(int featureLabels)
            {
                if (m_nLabels == 0)
                {
                    return;
                }
                int n = System.Math.Min(m_nLabels, m_Mesh->GetVertexCount());
                for (int i = 0; i < n; i++)
                {
                    m_Mesh->GetVertex(i)->m_FeatureLabel |= m_Labels[i] & featureLabels;
                }
            }

            internal void Free()
            {
                Module1.my_free(m_Labels);
                m_Labels = null;
                m_nLabels = 0;
            }
        }

        /// <summary>
        /// A backup of the feature labels of all vertices. Destroy drops the stored labels (after
        /// putting them back on request); Delete frees the backup.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FeatureLabelBackup
        {
            internal FeatureLabelStore m_Store;

            public static FeatureLabelBackup* Create(IMesh* mesh)
            {
                FeatureLabelBackup* backup = (FeatureLabelBackup*)Module1.@new((ulong)sizeof(FeatureLabelBackup));
                backup->m_Store.Take(mesh);
                return backup;
            }

            public static void Delete(FeatureLabelBackup* backup)
            {
                if (backup != null)
                {
                    backup->m_Store.Free();
                    Module1.delete(backup, (ulong)sizeof(FeatureLabelBackup));
                }
            }

            public void Restore(int onlyRestoreTheseFeatureLabels)
            {
                m_Store.Restore(onlyRestoreTheseFeatureLabels);
            }

            public void Restore()
            {
                m_Store.Restore(-1);
            }

            public void Destroy(bool restoreOriginalLabelsToMesh)
            {
                if (restoreOriginalLabelsToMesh)
                {
                    Restore();
                }
                m_Store.Free();
            }

            public void ActivateFeatureLabelsFromBackupInMesh(int featureLabels)
            {
                m_Store.Activate(featureLabels);
            }
        }

        /// <summary>
        /// A backup like FeatureLabelBackup whose owner also empties it by hand: after Clear it
        /// holds nothing, so restoring changes nothing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FeatureLabelBackupManual
        {
            internal FeatureLabelStore m_Store;

            public static FeatureLabelBackupManual* Create(IMesh* mesh)
            {
                FeatureLabelBackupManual* backup = (FeatureLabelBackupManual*)Module1.@new((ulong)sizeof(FeatureLabelBackupManual));
                backup->m_Store.Take(mesh);
                return backup;
            }

            public static void Delete(FeatureLabelBackupManual* backup)
            {
                if (backup != null)
                {
                    backup->m_Store.Free();
                    Module1.delete(backup, (ulong)sizeof(FeatureLabelBackupManual));
                }
            }

            public void Clear()
            {
                m_Store.Free();
            }

            public void Restore(int onlyRestoreTheseFeatureLabels)
            {
                m_Store.Restore(onlyRestoreTheseFeatureLabels);
            }

            public void Restore()
            {
                m_Store.Restore(-1);
            }

            public void Destroy(bool restoreOriginalLabelsToMesh)
            {
                if (restoreOriginalLabelsToMesh)
                {
                    Restore();
                }
                m_Store.Free();
            }

            public void ActivateFeatureLabelsFromBackupInMesh(int featureLabels)
            {
                m_Store.Activate(featureLabels);
            }
        }
    }
}
