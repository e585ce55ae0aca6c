/*
 * Wraps a native WebGL exporter pointer together with two managed dictionaries of per-object tree
 * paths and annotations. The setters store the caller's dictionaries and ignore null.
 * SetExportTruSmile forwards to the native object only while the pointer is set, whereas the mesh
 * simplification call passes no exporter at all. Dispose releases the native object in two steps
 * and then drops both dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VelneBex
{
    [Serializable]
    public unsafe class WebGLExporter : IDisposable
    {
        MelsaRen.WebGLExporter* m_pExporter;
        Dictionary<ViewerObject, List<Tuple<string, Color>>> m_TreePathes;
        Dictionary<ViewerObject, Tuple<string, double>> m_Annotations;

        public void SetTreePathes(Dictionary<ViewerObject, List<Tuple<string, Color>>> treePathes)
        {
            // Stores the caller's dictionary itself, not a copy, so the Clear in CleanUp empties
            // that same dictionary. A null argument leaves the previous value in place.
            if (treePathes != null)
            {
                m_TreePathes = treePathes;
            }
        }
        public void SetAnnotations(Dictionary<ViewerObject, Tuple<string, double>> annotations)
        {
            if (annotations != null)
            {
                m_Annotations = annotations;
            }
        }

        public void SetExportTruSmile(bool exportTruSmile)
        {
            // Does nothing once CleanUp has nulled the pointer.
            if (m_pExporter != null)
            {
                DllImports.DN_WebGLExporter_setExportTruSmile(m_pExporter, exportTruSmile);
            }
        }

        public void SetMeshSimplificationParameters(bool enabled, float firstQuality, float firstEdgeLength, float secondQuality,
            float secondEdgeLength, float secondEdgeLengthColorTexture2D)
        {
            // No exporter pointer is passed, so these settings do not belong to this instance.
            DllImports.DN_WebGLExporter_setMeshSimplificationParameters(enabled, firstQuality, firstEdgeLength, secondQuality, 
                secondEdgeLength, secondEdgeLengthColorTexture2D);

        }

        private void CleanUp()
        {
            var pExporter = m_pExporter;
            if (pExporter != null)
            {
                MelsaRen.WebGLExporter* temp = pExporter;
                // The internal object is deleted first, then the memory block the size of the
                // native struct is freed. The field is nulled afterwards so a second CleanUp skips
                // this step.
                DllImports.D_WebGLExporter_DeleteInternalWebGLExporterObject(temp);
                DllImports.D_Delete_UE0_UE1(temp, sizeof(MelsaRen.WebGLExporter));
                m_pExporter = null;
            }
            if (m_TreePathes != null)
            {
                m_TreePathes.Clear();
                m_TreePathes = null;
            }
            if (m_Annotations != null)
            {
                m_Annotations.Clear();
                m_Annotations = null;
            }
        }

        /// <summary>
        /// The native object is freed only on this Dispose path, when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
