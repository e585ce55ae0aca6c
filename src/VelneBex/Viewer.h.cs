using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace VelneBex
{
    /// <summary>
    /// Represents a keyframe having a VP and Zoom (needed for camera export export).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CameraKeyFrame
    {
        /// <summary>
        /// Saves the viewmatrix.
        /// </summary>
        public Matrix4 viewMatrix;
        /// <summary>
        /// Saves the zoom factor.
        /// </summary>
        public double zoomFactor;
        /// <summary>
        /// Saves the duration.
        /// </summary>
        public Int64 duration;
        /// <summary>
        /// Saves the start time.
        /// </summary>
        public UInt64 start;
        /// <summary>
        /// Saves the end time.
        /// </summary>
        public UInt64 end;
    };

    /// <summary>
    /// OnFinishedFrame EvenHandler.
    /// </summary>
    public delegate void OnFinishedFrameEvent(Viewer viewer);
    /// <summary>
    /// OnBeginFrame EvenHandler.
    /// </summary>
    public delegate void OnBeginFrameEvent(Viewer viewer);

    /// <summary>
    /// Switch for enabling drawing extra information depending on drawing handler.
    /// </summary>
    [Flags]
    public enum IsRenderLockActiveFlags 
    {
        /// <summary> RenderLock Test is not active. </summary>
        RenderLockNotActive = 0, 
        /// <summary> RenderLockTest returns true if the current thread locked the viewer. </summary>
        RenderLockInThisThread = 1,
        /// <summary> RenderLockTest returns true if a different thread than the current one locked the viewer. </summary>
        RenderLockInOtherThread = 2
    };

    /// <summary>
    /// OnObjectsUnderCursorChanged EventHandler.
    /// </summary>
    public delegate void OnObjectsUnderCursorChangedEvent(Viewer viewer);

    /// <summary>
    /// OnViewCamChangedByUserInput EventHandler.
    /// </summary>
    public delegate void OnViewerCameraChangedByUserInputEvent(Viewer viewer);

    /// <summary>
    /// OnViewerDrawingAfterInput EventHandler.
    /// </summary>
    public delegate void OnViewerDrawingAfterInputEvent(Viewer viewer);

    /// <summary>
    /// OnViewerDrawingAfterFreformEvent EventHandler.
    /// </summary>
    public delegate void OnViewerDrawingAfterFreformEvent(Viewer viewer, RetVal freeformRetVal);

    /// <summary>
    /// OnViewerDrawingViewChanged EventHandler.
    /// </summary>
    public delegate void OnViewerDrawingViewChangedEvent(Viewer viewer);

    /// <summary>
    /// OnViewerDrawingScreenMatrixChanged EventHandler.
    /// </summary>
    public delegate void OnViewerDrawingScreenMatrixChangedEvent(Viewer viewer);

    /// <summary>
    /// OnTouchScreenInput EventHandler.
    /// </summary>
    public delegate void OnTouchScreenInputEvent(Viewer viewer, ViewerTouchScreenEventArgs args);

    /// <summary>
    /// OnBackupUndoRedo EventHandler.
    /// </summary>
    public delegate void OnBackupUndoRedoEventHandler(ViewerObject obj);

    /// <summary>
    /// OnBackupStoreDataBefore EventHandler.
    /// </summary>
    public delegate void OnBackupStoreDataBeforeEventHandler(ViewerObject obj, ref bool out_cancel, ref bool out_forbidMatrix4BackupOnly);

    /// <summary>
    /// OnTruSmile EventHandler.
    /// </summary>
    [Serializable]
    public delegate void OnTruSmileUpdateNeededEventHandler(ViewerObject obj);

    /// <summary>
    /// OnRemoveObject EventHandler.
    /// </summary>
    public delegate  void OnRemoveObjectEvent(ViewerObject obj);
    /// <summary>
    /// OnAddObject EventHandler.
    /// </summary>
    public delegate void OnAddObjectEvent(ViewerObject obj);

    /// <summary>
    /// OnAddObjectToViewer EventHandler.
    /// </summary>
    [Serializable]
    public delegate void OnAddObjectToViewerEvent(ViewerObject obj);
    /// <summary>
    /// OnRemoveObjectFromViewer EventHandler.
    /// </summary>
    [Serializable]
    public delegate void OnRemoveObjectFromViewerEvent(ViewerObject obj);
    /// <summary>
    /// OnViewerFreeformMovementBegin EventHandler (sets a freeform start mode).
    /// </summary>
    public delegate void OnViewerFreeformMovementBeginEventHandler(ViewerObject vobj, ref bool cancelFreeforming, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent);

    /// <summary>
    /// OnViewerFreeformMovement EventHandler (sets a relative matrix for currently chosen freeforming mode).
    /// </summary>
    public delegate void OnViewerFreeformMovementEventHandler(ViewerObject vobj, Matrix4 relativeMatrix, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent);


    /// <summary>
    /// Polygon mode to define an arbitrary form to get lines with input device.
    /// </summary>
    [Serializable]
    public enum PolygonSelectionMode
    {
        /// <summary>
        /// No polygon selection.
        /// </summary>
        None = 0,
        /// <summary>
        /// Selection results in curves.
        /// </summary>
        Polygon = 1,
        /// <summary>
        /// Selection results in closed curves.
        /// </summary>
        PolygonClosed = 2
    };

    /// <summary>
    /// EventHandling PolygonSelectionMode.
    /// </summary>
    public delegate void PolygonSelectionModeDoneEventHandler(Viewer viewer, List<PolygonSelectionClick> clicks);

    /// <summary>
    /// The default value has panoramicCurve null and isValid false. Check both before reading the
    /// curve.
    /// </summary>
    public struct PanoramicCurveDetectorResult
    {
        /// <summary>
        /// List is a reference type, so copying this struct shares the same list instance.
        /// </summary>
        public List<Vec3> panoramicCurve;

        /// <summary>
        /// Marks whether the other fields hold a usable result.
        /// </summary>
        public bool isValid;

        public float length;
        /// <summary>
        /// Two separate sums, one for clockwise turns and one for anticlockwise turns.
        /// </summary>
        public float angleSumClockwise, angleSumAnticlockwise;
        /// <summary>
        /// An integer threshold, kept with the result so the caller can see which value was used.
        /// </summary>
        public int usedBoneThreshold;
    };

    /// <summary>
    /// Flags over UInt64, which leaves room for 64 workaround bits.
    /// </summary>
    [Flags]
    public enum GpuDriverWorkaroundFlags : UInt64
    {
        /// <summary>
        /// Zero means no workaround is applied. It is also the value of an uninitialized field.
        /// </summary>
        None = 0,
        /// <summary>
        /// Bit 0. The next workaround must take 2, then 4, and so on.
        /// </summary>
        NvidiaAdaNormalArray = 1
    };
}
