using System;
using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// The view of a camera: eye, focal point (centre) and up vector, the projection values and
    /// the viewport. Copied as a whole by the temporary view guard and the kiosk default view.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CameraViewState
    {
        internal fixed float Eye[3];
        internal fixed float Center[3];
        internal fixed float Up[3];
        /// <summary>Vertical field of view of the perspective projection, in degrees.</summary>
        internal float FieldOfViewDegrees;
        /// <summary>Size of the orthographic view in world units.</summary>
        internal float OrthoWidth;
        internal float OrthoHeight;
        /// <summary>The width that counts as zoom factor 1 (the width of the last zoom to a box).</summary>
        internal float ZoomReferenceWidth;
        /// <summary>Depth range in front of the eye, in world units.</summary>
        internal float Near;
        internal float Far;
        internal int ViewMode;
        internal int ViewportWidth;
        internal int ViewportHeight;
    }

    /// <summary>
    /// The native camera of a viewer. Lives in engine memory (Module1.CameraObject_Create) and is
    /// reached through the Module1.CameraObject_* functions. The three matrices are written by
    /// their getters; each getter returns a pointer to its 16 floats (column-major, OpenGL
    /// order) inside this object.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CameraObject
    {
        /// <summary>
        /// Same numbers as VelneBex.ViewerCamera.ViewMode, which is cast to and from this enum.
        /// </summary>
        public enum ViewMode
        {
            Orthographic = 0,
            Perspective = 1,
            PerspectiveImageViewer = 2
        }

        internal CameraViewState m_View;
        /// <summary>Number of live ViewModeChangeByUserLock objects on this camera.</summary>
        internal int m_ViewModeChangeByUserLocks;
        internal fixed float m_ScreenMatrix[16];
        internal fixed float m_RenderMatrix[16];
        internal fixed float m_ProjectionMatrix[16];
        internal fixed float m_FrustumOffset[3];
        internal VelneBex.CameraUtils.CameraObjectCallbacks* m_pCallbacks;
    }
}

namespace MelsaRen.CameraUtils
{
    /// <summary>
    /// While it lives, the user cannot change the view mode of the camera (SetViewModeByUser is
    /// refused). 8 bytes: the camera it locks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public unsafe struct ViewModeChangeByUserLock
    {
        internal CameraObject* m_pCamera;
    }

    /// <summary>
    /// Saves the camera's view when made and puts it back when released, so a temporary view
    /// setup (for an offscreen image, for example) leaves no trace. 104 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    public unsafe struct TemporaryViewSetupGuard
    {
        internal CameraObject* m_pCamera;
        internal CameraViewState m_Saved;
    }
}

namespace VelneBex.CameraUtils
{
    /// <summary>
    /// The managed handlers a camera calls when its view mode, its projection or its user lock
    /// changes (ViewerCamera points them at its InvokeOn... methods). Each handle holds a
    /// delegate: Action&lt;int&gt;, Action&lt;bool, float&gt;, Action&lt;bool&gt;.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CameraObjectCallbacks
    {
        internal GCHandle m_OnViewModeChanged;
        internal GCHandle m_OnPerspectiveChanged;
        internal GCHandle m_OnViewModeChangeByUserLockChanged;
    }
}
