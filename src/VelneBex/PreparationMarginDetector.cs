/*
 * Holds user-placed control vertices, their point marker viewer objects and a native feature-line
 * searcher, and runs the detection on a BackgroundWorker. StartOrContinueDetection creates the
 * worker lazily and wires its completed, do-work and progress handlers, which forward to the
 * OnSearchCompleted and OnProgressChanged events. CancelDetection requests cancellation, waits for
 * the running DoWork to finish, then unhooks the handlers and drops the worker so the next start
 * builds a fresh one. Two interlocked counters are shared between these calls and the worker.
 * Viewer add and remove callbacks keep the markers and the debug detection object in step with the
 * detector's own viewer membership.
 */
using MelsaRen;
using MelsaRen.FeatureLineRecognition;
using VelneBex.Helper;
using VelneBex.Helpers;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime;
using System.Threading;
using static System.Resources.ResXFileRef;
using static System.Collections.Specialized.BitVector32;
using System.Windows.Media.Media3D;
using System.Threading.Tasks.Sources;
using System.Drawing;
using MelsaRen.FeatureLineRecognition.Clustering;
using static MelsaRen.FeatureLineStripManagement;
using static MelsaRen.FeatureLineRecognition.IFeatureLineSearcher;
using static MelsaRen.FeatureLineRecognition.IFeatureLineSearcher.IUserConstantPointParameter;
using static System.Runtime.InteropServices.JavaScript.JSType;
using static VelneBex.PreparationMarginDetector;
using static System.Net.Mime.MediaTypeNames;
using System.Runtime.CompilerServices;

namespace VelneBex
{
    [Serializable]
    public partial class PreparationMarginDetector : ViewerObject
    {

        private Color? m_preparationMarginColor; //null for an invalid color

        /// <summary>
        /// Stored marker visibility; the VisiblePointMarkers setter copies it onto each live
        /// marker.
        /// </summary>
        private bool m_VisiblePointMarkers = false;
        /// <summary>
        /// Requested state only; the getter also needs the debug object to exist and be visible.
        /// </summary>
        private bool m_VisualizeFeatureLineDetection = false;

        /// <summary>
        /// Not serialized, so it is null after deserialization; every use of it shown here checks
        /// for null first.
        /// </summary>
        [NonSerialized]
        private ViewerObject m_pDebugFeatureLineDetectorViewerObject; //the dedicated visualization object
                                                                      // Liste der Viewer-Objekte für die Eckpunkte
        [NonSerialized]
        private List<ViewerObject> m_pPointMarkers;
        /// <summary>
        /// FindControlPoint and AddedVertices read it without a null check, so it must be assigned
        /// before either runs.
        /// </summary>
        [NonSerialized]
        private readonly List<Vertex> m_AddedVertices;


        /// <summary>
        /// The field: target puts NonSerialized on the event's backing delegate field, so
        /// subscribers are left out of serialization.
        /// </summary>
        [field: NonSerialized] public event OnProgressChangedEvent OnProgressChanged;
        [field: NonSerialized] public event RunWorkerCompletedEventHandler OnSearchCompleted;

        /// <summary>
        /// volatile so a value written on one thread is seen by reads on another; it starts as
        /// Success.
        /// </summary>
        private volatile RetVal m_lastDetectionRetval = RetVal.Success;

        /// <summary>
        /// Cancellation request id: StartOrContinueDetection resets it to 0, and CancelDetection
        /// advances it and waits only while it still holds that request's id.
        /// </summary>
        private InterlockedInteger m_internCancellationPendingID = new InterlockedInteger(0);
        /// <summary>
        /// CancelDetection keeps waiting only while this count is above 0.
        /// </summary>
        private InterlockedInteger m_InternBackgroundWorkerDoWorkRunning = new InterlockedInteger(0);

        /// <summary>
        /// FindControlPoint returns null while this is null, and GetMeshCurveFinder hands back the
        /// same address.
        /// </summary>
        [NonSerialized]
        private unsafe IFeatureLineSearcher* m_pFlineSearcher = null;

        /// <summary>
        /// Created on the first StartOrContinueDetection and set back to null when CancelDetection
        /// completes.
        /// </summary>
        [NonSerialized]
        private BackgroundWorker m_BackgroundWorker = null;

        [NonSerialized]
        private ViewerObject m_toothObject = null;
        /// <summary>
        /// Starts as Not_Set; IsRidgeOrFurrowDetector compares against it.
        /// </summary>
        private PreparationMarginType m_PreparationMarginType = PreparationMarginType.Not_Set;

		private Vec3 m_AxisKnown = new Vec3();


        /// <summary>
        /// FreeResources runs whether or not disposing is true; finally still calls base.Dispose if
        /// it throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                FreeResources();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public PreparationMarginType PreparationMarginType { get { return m_PreparationMarginType; } }

		public ViewerObject ToothObject
        {
            get { return m_toothObject; }
        }

        //---------------------------------------------------------------------------

        public override int PointCount //this is part of the main GUI, so add is as instance to IAddPointSetDotNet to use generic functions
        {
            get
            {
                var vertices = AddedPointsByUser;

                // Counts AddedPointsByUser, giving 0 when it is null.
                return vertices != null ? vertices.Count : 0;
            }
        }

        //---------------------------------------------------------------------------
        public RetVal AddPointByUser(Vec3 v, double maximumConnectionDistance, double radiusForPointRatingImprovementSearch, bool respectZoomFactor, ref Vertex out_vertex_on_mesh)
        {
            // Delegates to the six-argument overload with the last flag false.
            return AddPointByUser(v, maximumConnectionDistance, radiusForPointRatingImprovementSearch, respectZoomFactor, ref out_vertex_on_mesh, false);
        }

        //---------------------------------------------------------------------------
        public Vertex RemovePointByUser(Vec3 v, double distanceRange)
        {
            // Delegates to the three-argument overload with false.
            return RemovePointByUser(v, distanceRange, false);
        }

        //---------------------------------------------------------------------------
        public unsafe KeyValuePair<Vertex, ViewerObject>? FindControlPoint(Vec3 v, double distanceRange)
        {
            // Returns null when there is no searcher or no added vertex, and also when no vertex
            // lies within distanceRange.
            if (m_pFlineSearcher != null && m_AddedVertices.Count > 0)
            {
                // minDist starts at the range so only vertices within it qualify, then shrinks to
                // each closer hit; because the test is <=, a tie goes to the later index. With
                // range 1.0 and distances 0.8, 0.5, 0.5, index 2 is picked.
                double minDist = distanceRange;
                int retIdx0 = -1;
                for (int i = 0; i < m_AddedVertices.Count; i++)
                {
                    Vertex ui = m_AddedVertices[i];
                    Vec3 p = ui.Position;

                    Vec3 delta = v - p;
                    double errDist = delta.GetLength();
                    if (errDist <= minDist)
                    {
                        retIdx0 = i;
                        minDist = errDist;
                    }
                }

                if (retIdx0 >= 0)
                {
                    Vertex ret = m_AddedVertices[retIdx0]; //deep copy
                    // A new Vertex is built from ret.GetVertex() and returned in place of the list
                    // element.
                    Vertex ret_old = new Vertex(ret.GetVertex());

                    ViewerObject ret_p = null;

                    //find the corresponding PointMarker
                    var l = m_pPointMarkers;
                    if(l != null)
                    {
                        // The bound is reset so the marker must lie within distanceRange of the
                        // chosen vertex, not of v.
                        minDist = distanceRange;
                        int retIdx = -1;
                        for (int i = 0; i < l.Count; i++)
                        {
                            ViewerObject o = m_pPointMarkers[i];
                            // Null and disposed markers are skipped; the same <= rule picks the
                            // nearest remaining one.
                            if (o != null && !o.IsDisposedViewerObject)
                            {
                                Vec3 p = ret_old.Position;

                                double d = o.distanceTo(p);
                                if (d <= minDist)
                                {
                                    minDist = d;
                                    retIdx = i;
                                }
                            }
                        }

                        if (retIdx >= 0)
                        {
                            ret_p = m_pPointMarkers[retIdx];
                        }
                    }

                    
                    // The marker half is null when there is no marker list or no live marker
                    // within range.
                    return new KeyValuePair<Vertex, ViewerObject>(ret_old, ret_p);
                }
            }
            return null;
        }

        //---------------------------------------------------------------------------
        public RetVal StartOrContinueDetection()
        {
            // The first call builds the worker and subscribes the three handlers once;
            // CancelDetection removes them and clears the field, so the next call builds a new
            // worker.
            if (m_BackgroundWorker == null)
            {
                m_BackgroundWorker = new BackgroundWorker(); ;
                m_BackgroundWorker.RunWorkerCompleted += CatchInternBackgroundWorkerCompleted;
                m_BackgroundWorker.DoWork += CatchInternBackgroundWorkerDoWork;
                m_BackgroundWorker.ProgressChanged += CatchInternBackgroundWorkerProgressChanged;
                m_BackgroundWorker.WorkerSupportsCancellation = true; //support of CancelAsync()
                m_BackgroundWorker.WorkerReportsProgress = true; //supports progressnotifications
            }

            // A run already in progress is left alone and reported as Ignored, not queued.
            if (m_BackgroundWorker.IsBusy)
                return RetVal.Ignored;

            //start a new test
            try
            {
                // The id is reset for the new run; a CancelDetection still waiting on an older id
                // stops once the value no longer matches.
                m_internCancellationPendingID.Value = 0;
                // The detector itself is the DoWork argument; any exception from RunWorkerAsync is
                // turned into Failed.
                m_BackgroundWorker.RunWorkerAsync(this);
                //here we return SUCCESS
            }
            catch (Exception)
            {
                return RetVal.Failed;
            }

            return RetVal.Success;
        }

        
        //---------------------------------------------------------------------------
        //note that this detector class works with a mesh given at construction-time only. 
        //The exception is this visual representation of a feature line, which is a different mesh.
        //This mesh has its own kind of transforamtion stack which is completely free and the same for all active detectors.
        //Therefore there are two different transformation stacks and we have to map transformations of the detected line into the own transformationstack of the current detector
        public ViewerObject ExtractCurrentTemporaryDetectionMesh(Vec3 axisO)
        {
            var ret = ExtractCurrentTemporaryDetectionMesh(m_toothObject, m_AddedVertices, axisO);

            return ret;
        }

        //---------------------------------------------------------------------------
        public BackgroundWorker BackgroundWorker { get { return m_BackgroundWorker; } }

        //---------------------------------------------------------------------------
        public bool IsBusy { get { return m_BackgroundWorker?.IsBusy == true; } }

        //---------------------------------------------------------------------------
        public bool CancellationPending { get { return m_BackgroundWorker?.CancellationPending == true; } }

        //---------------------------------------------------------------------------
        public RetVal CancelDetection()
        {
            // An absent or idle worker means there is nothing to cancel, which also ends in
            // Success.
            if (m_BackgroundWorker != null && m_BackgroundWorker.IsBusy)
            {
                // If cancellation is already pending, this call keeps the current id and only
                // joins the wait.
                int cancelRequestID = m_internCancellationPendingID.Value;

                if (!m_BackgroundWorker.CancellationPending)
                {
                    // Advances the shared counter and keeps PostIncrement() + 1 as this request's
                    // id; the loop below waits only while the counter still equals it, so a newer
                    // cancel or a new start ends this wait.
                    cancelRequestID = m_internCancellationPendingID.PostIncrement() + 1;

                    try
                    {
                        m_BackgroundWorker.CancelAsync(); //only send cancellation request without waiting
                    }
                    catch (Exception)
                    {
                    }
                }

                //wait until no thread is processing DoWork() any more
                int j = 0;
                // Polls every 25 ms while this request is current and DoWork is counted as
                // running, and stops early once the worker is no longer busy.
                while (m_internCancellationPendingID.Value == cancelRequestID &&
                        m_InternBackgroundWorkerDoWorkRunning.Value > 0)
                {
                    try
                    {
                        if (!m_BackgroundWorker.IsBusy)
                            break;
                    }
                    catch (Exception)
                    {
                    }

                    j++;
                    Thread.Sleep(25);
                    // j * 25 exceeds 25000 after 1001 sleeps, about 25 s; this return leaves the
                    // handlers subscribed and the worker in place.
                    if (j * 25 > 25000)
                    {
                        //we waited 25 seconds for current worker thread to finish - something must be wrong -> exit with error
                        return RetVal.TimeoutOccured;
                    }
                } //while(...)

                //remove Call-Back delegates - they are not needed anymore
                if (m_BackgroundWorker != null)
                {
                    // If the completed event fires after this unsubscribe, it no longer reaches
                    // OnSearchCompleted.
                    m_BackgroundWorker.RunWorkerCompleted -= CatchInternBackgroundWorkerCompleted;
                    m_BackgroundWorker.DoWork -= CatchInternBackgroundWorkerDoWork;
                    m_BackgroundWorker.ProgressChanged -= CatchInternBackgroundWorkerProgressChanged;
                    // With the reference gone, IsBusy and CancellationPending report false and
                    // StartOrContinueDetection builds a fresh worker.
                    m_BackgroundWorker = null;
                }

                return RetVal.Success;
            }
            return RetVal.Success;
        }

        //---------------------------------------------------------------------------

        public bool VisualizeFeatureLineDetection
        {
            get
            {
                // True only when visualization is requested, the debug object exists and it is
                // visible.
                return m_VisualizeFeatureLineDetection && (m_pDebugFeatureLineDetectorViewerObject != null) && m_pDebugFeatureLineDetectorViewerObject.Visible;
            }
            set
            {
                m_VisualizeFeatureLineDetection = value;
                if (m_VisualizeFeatureLineDetection)
                {
                    // Without a debug object the flag stays true but nothing is shown, the getter
                    // keeps returning false, and any running detection is cancelled.
                    if (m_pDebugFeatureLineDetectorViewerObject == null)
                    {
                        CancelDetection();
                        return;
                    }
                    else
                    {
                        // The debug object goes into the viewer only while this detector is in the
                        // viewer, and never a second time.
                        if (IsAddedToViewer)
                        {//add to the viewer --> render it
                            if (!m_pDebugFeatureLineDetectorViewerObject.IsAddedToViewer)
                                Viewer.AddObject(m_pDebugFeatureLineDetectorViewerObject);
                        }
                        m_pDebugFeatureLineDetectorViewerObject.Visible = true;
                        m_VisualizeFeatureLineDetection = true;
                    }
                }

                // When disabling, this hides the debug object; when enabling, it repeats the
                // Visible = true above.
                if (m_pDebugFeatureLineDetectorViewerObject != null)
                    m_pDebugFeatureLineDetectorViewerObject.Visible = m_VisualizeFeatureLineDetection;
            }
        }

        //---------------------------------------------------------------------------

        public List<Vertex> AddedVertices
        {
            get
            {
                // Each call returns a new list, so callers can change it without touching the
                // stored vertices; the Vertex elements are shared references.
                return new List<Vertex>(m_AddedVertices);
            }
        }

        //---------------------------------------------------------------------------

        public bool VisiblePointMarkers
        {
            get
            {
                return m_VisiblePointMarkers;
            }
            set
            {
                // Acts only when the value changes; null and disposed markers are skipped.
                if (m_VisiblePointMarkers != value)
                {
                    m_VisiblePointMarkers = value;

                    if (m_pPointMarkers != null)
                    {
                        foreach (var m in m_pPointMarkers)
                        {
                            if (m != null && !m.IsDisposedViewerObject)
                            {
                                m.Visible = m_VisiblePointMarkers;
                            }
                        }//for
                    }
                }
            }
        }

        //---------------------------------------------------------------------------

        public unsafe IFeatureLineSearcher* GetFeatureLineSearcher()
        {
            return m_pFlineSearcher;
        }

        //---------------------------------------------------------------------------
        public unsafe MelsaRen.IMeshCurveFinder* GetMeshCurveFinder() //the IFeatureLineSearcher is also MeshCurveFinder which is easier to understand for statistic features
        {
            // Reinterprets the searcher pointer as IMeshCurveFinder*, so the result is null
            // whenever the searcher is.
            return (IMeshCurveFinder*)m_pFlineSearcher;
        }

        //---------------------------------------------------------------------------
        public bool IsRidgeOrFurrowDetector
        {
            get
            {
                return m_PreparationMarginType == PreparationMarginType.Ridges_Or_Furrows;
            }
        }

        //---------------------------------------------------------------------------
        public Color? PreparationMarginColor { get { return m_preparationMarginColor; } set { m_preparationMarginColor = value; } }

        //---------------------------------------------------------------------------
        private void ClearPointMarkers()
        {
            // Disposes every non-null marker, then clears and drops the list so later code sees
            // null.
            if(m_pPointMarkers != null)
            {
                for (int i = 0; i < m_pPointMarkers.Count; i++)
                {
                    var obj = m_pPointMarkers[i];
                    if (obj != null)
                    {
                        obj.Dispose();
                    }
                }

                m_pPointMarkers.Clear();
                m_pPointMarkers = null;
            }
        }
        //---------------------------------------------------------------------------

        private void PreparationMarginDetectorRemovedFromViewer(ViewerObject obj)
        {
            //this function is automatically called by our AddObject / RemoveObject functions of the viewer class

            //remove the control points
            if (m_pPointMarkers != null)
            {
                for (int i = 0; i < m_pPointMarkers.Count; i++)
                {
                    // Markers are removed one by one; the list is kept so
                    // PreparationMarginDetectorAddedToViewer can add them back.
                    Viewer.RemoveObject(m_pPointMarkers[i], false);
                }
            }

            //remove our debug feature line detector object 
            if (m_pDebugFeatureLineDetectorViewerObject != null)
            {
                // Visible is set from the flag before removal, the same as on add, so the debug
                // object keeps the requested state.
                m_pDebugFeatureLineDetectorViewerObject.Visible = m_VisualizeFeatureLineDetection; 
                Viewer.RemoveObject(m_pDebugFeatureLineDetectorViewerObject, false);
            }
        }

        //---------------------------------------------------------------------------

        private void PreparationMarginDetectorAddedToViewer(ViewerObject obj)
        {
            //this function is automatically called by our AddObject / RemoveObject functions of the viewer class
            if (m_pPointMarkers != null)
            {
                for (int i = 0; i < m_pPointMarkers.Count; i++)
                {
                    Viewer.AddObject(m_pPointMarkers[i]);
                }
            }

            //add our debug feature line detector object 
            if (m_pDebugFeatureLineDetectorViewerObject != null)
            {
                // Visible is taken from the flag, so the debug object renders only when
                // visualization was requested.
                m_pDebugFeatureLineDetectorViewerObject.Visible = m_VisualizeFeatureLineDetection; 
                Viewer.AddObject(m_pDebugFeatureLineDetectorViewerObject);
            }
        }

        //---------------------------------------------------------------------------

        private void CatchInternBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-raised with the detector as sender in place of the worker.
            OnSearchCompleted?.Invoke(this, e);
        }

        //---------------------------------------------------------------------------

        private void CatchInternBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only the percentage is forwarded; the worker's UserState is dropped.
            int p = e.ProgressPercentage;

            OnProgressChanged?.Invoke(p);
        }

    }
}//namespace VelneBex
