/*
 * Holds pointer fields for a native point search and a mesh and takes its mesh from a viewer
 * object at construction. Dispose() calls the virtual Dispose(bool) with true, then suppresses
 * finalization.
 */
using MelsaRen;
using VelneBex.Enums;
using System;
using System.Runtime;
using static System.Resources.ResXFileRef;
using static System.Collections.Specialized.BitVector32;
using System.Windows.Media.Media3D;
using System.Threading.Tasks.Sources;
using MelsaRen.FeatureLineRecognition.Clustering;
using VelneBex.Helpers;
using static MelsaRen.FeatureLineStripManagement;
using static MelsaRen.FeatureLineRecognition.IFeatureLineSearcher;
using static MelsaRen.FeatureLineRecognition.IFeatureLineSearcher.IUserConstantPointParameter;
using static System.Runtime.InteropServices.JavaScript.JSType;
using static VelneBex.PreparationMarginDetector;
using static System.Net.Mime.MediaTypeNames;
using System.Runtime.CompilerServices;

namespace VelneBex
{
    public partial class PointSearch :IDisposable
    {
        private unsafe MelsaRen.PointSearch* m_PointSearch;
        private unsafe IMesh* m_Mesh;

        public unsafe PointSearch(ViewerObject vo)
        {
            // GetMesh is called directly on vo, so vo must not be null.
            Mesh = vo.GetMesh();
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()  // implement IDisposable
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
