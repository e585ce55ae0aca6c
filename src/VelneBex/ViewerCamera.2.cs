/*
 * Wraps a native camera object that belongs to a viewer and exposes its projection settings,
 * matrices and view mode to managed code. Every native call goes through m_pNativeCamera. When
 * that pointer is zero, getters return fixed fallbacks (1.0, identity, false, Orthographic or 90)
 * and setters do nothing, so the object stays usable while unbound. Both view-mode setters first
 * finish any running viewer animation. Two events report perspective changes and changes to the
 * view-mode lock, and GetViewModeChangeByUserLock hands out a disposable lock bound to this
 * camera. Disposal and rebinding both go through Deinitialize.
 */
namespace VelneBex {
using System;

public partial class ViewerCamera : IDisposable
{
  /// <summary>
  /// Marked non-serialised, so subscribed handlers are not carried along when the object is
  /// serialised.
  /// </summary>
  [System.NonSerialized]
  private OnViewerPerspectiveChangedDelegate OnViewerPerspectiveChangedEvent;

  [System.NonSerialized]
  private OnViewModeChangeByUserLockChangedDelegate OnViewModeChangeByUserLockChangedEvent;

  /// <summary>
  /// m_viewer is checked before view-mode changes so that a running animation can be finished; all
  /// four fields start zeroed in the constructor.
  /// </summary>
  protected Viewer m_viewer;
  protected unsafe MelsaRen.Viewer* m_pNativeViewer;
  protected unsafe MelsaRen.CameraObject* m_pNativeCamera;
  protected unsafe VelneBex.CameraUtils.CameraObjectCallbacks* m_pCameraCallbacks;

  public static ViewerCamera InternalCreateCameraObject(Viewer viewer)
  {
    return new ViewerCamera(viewer);
  }

  /// <summary>
  /// Calls Deinitialize before Initialize; these are the same calls used by disposal and by the
  /// constructor.
  /// </summary>
  public void InternalSetViewer(Viewer viewer)
  {
    Deinitialize();
    Initialize(viewer);
  }

  private void swigDirectorDisconnect() {
    Deinitialize();
  }

  private void SwigDisown() {
    Deinitialize();
  }

  public virtual Vec3 Location {
    set {
      SetViewPosition(value);
    } 
    get {
      return GetViewPosition();
    } 
  }

  /// <summary>
  /// Returns 1.0 without a native camera; GC.KeepAlive keeps this wrapper reachable until the
  /// native call has returned.
  /// </summary>
  public unsafe double GetOrthographicZoomFactor() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      return 1.0;
    }
    double ret = (double)VelneBexPINVOKE.ViewerCamera_GetOrthographicZoomFactor_SWIGUpcast((global::System.IntPtr)swigCPtr);
    System.GC.KeepAlive(this);
    return ret;
  }

  /// <summary>
  /// The factor is narrowed to float before the native call, so any precision beyond float is lost;
  /// without a native camera the call is silently ignored.
  /// </summary>
  public unsafe void SetOrthographicZoomFactor(double zf) {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr != null) {
      VelneBexPINVOKE.ViewerCamera_SetOrthographicZoomFactor_SWIGUpcast((global::System.IntPtr)swigCPtr, (float)zf);
      System.GC.KeepAlive(this);
    }
  }

  public unsafe double GetOrthographicZoomFactorRelativeToPixelSize() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      return 1.0;
    }
    double ret = (double)VelneBexPINVOKE.ViewerCamera_GetOrthographicZoomFactorRelativeToPixelSize_SWIGUpcast((global::System.IntPtr)swigCPtr);
    System.GC.KeepAlive(this);
    return ret;
  }

  /// <summary>
  /// Like SetOrthographicZoomFactor, this narrows the value to float and does nothing without a
  /// native camera; SetOrthographicViewHeight follows the same rules.
  /// </summary>
  public unsafe void SetOrthographicViewWidth(double w) {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr != null) {
      VelneBexPINVOKE.ViewerCamera_SetOrthographicViewWidth_SWIGUpcast((global::System.IntPtr)swigCPtr, (float)w);
      System.GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The width and height getters both return 1.0 when no native camera is bound.
  /// </summary>
  public unsafe double GetOrthographicViewWidth() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      return 1.0;
    }
    double ret = (double)VelneBexPINVOKE.ViewerCamera_GetOrthographicViewWidth_SWIGUpcast((global::System.IntPtr)swigCPtr);
    System.GC.KeepAlive(this);
    return ret;
  }

  public unsafe void SetOrthographicViewHeight(double h) {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr != null) {
      VelneBexPINVOKE.ViewerCamera_SetOrthographicViewHeight_SWIGUpcast((global::System.IntPtr)swigCPtr, (float)h);
      System.GC.KeepAlive(this);
    }
  }

  public unsafe double GetOrthographicViewHeight() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      return 1.0;
    }
    double ret = (double)VelneBexPINVOKE.ViewerCamera_GetOrthographicViewHeight_SWIGUpcast((global::System.IntPtr)swigCPtr);
    System.GC.KeepAlive(this);
    return ret;
  }

  /// <summary>
  /// The screen, render and projection matrix getters return the identity matrix when no native
  /// camera is bound.
  /// </summary>
  public unsafe Matrix4 GetScreenMatrix() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      Matrix4 identity = Matrix4.Identity;
      System.GC.KeepAlive(this);
      return identity;
    }
    Matrix4 ret = new Matrix4(VelneBexPINVOKE.ViewerCamera_GetScreenMatrix_SWIGUpcast((global::System.IntPtr)swigCPtr), true);
    System.GC.KeepAlive(this);
    return ret;
  }

  public unsafe Matrix4 GetRenderMatrix() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      Matrix4 identity = Matrix4.Identity;
      System.GC.KeepAlive(this);
      return identity;
    }
    Matrix4 ret = new Matrix4(VelneBexPINVOKE.ViewerCamera_GetRenderMatrix_SWIGUpcast((global::System.IntPtr)swigCPtr), true);
    System.GC.KeepAlive(this);
    return ret;
  }

  public unsafe Matrix4 GetProjectionMatrix() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      Matrix4 identity = Matrix4.Identity;
      System.GC.KeepAlive(this);
      return identity;
    }
    Matrix4 ret = new Matrix4(VelneBexPINVOKE.ViewerCamera_GetProjectionMatrix_SWIGUpcast((global::System.IntPtr)swigCPtr), true);
    System.GC.KeepAlive(this);
    return ret;
  }

  /// <summary>
  /// Reports false without a native camera, in line with the Orthographic fallback of GetViewMode.
  /// </summary>
  public unsafe bool GetPerspectiveViewMode() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      return false;
    }
    bool ret = (bool)VelneBexPINVOKE.ViewerCamera_GetPerspectiveViewMode_SWIGUpcast((global::System.IntPtr)swigCPtr);
    System.GC.KeepAlive(this);
    return ret;
  }

  public unsafe ViewerCamera.ViewMode GetViewMode() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      return ViewerCamera.ViewMode.Orthographic;
    }
    ViewerCamera.ViewMode ret = (ViewerCamera.ViewMode)VelneBexPINVOKE.ViewerCamera_GetViewMode_SWIGUpcast((global::System.IntPtr)swigCPtr);
    System.GC.KeepAlive(this);
    return ret;
  }

  /// <summary>
  /// A running viewer animation is finished first, so the mode change starts from the animation's
  /// end state. The enum reaches native code as its integer value.
  /// </summary>
  public unsafe void SetViewMode(ViewerCamera.ViewMode mode, bool tryKeepingObjectSizesOnScreenFixedByMovingTheCamera) {
    if((IntPtr)m_pNativeCamera != IntPtr.Zero)
    {
      Viewer temp = m_viewer;
      if(temp != null && temp.AnimateFromIsActive)
        m_viewer.AnimateFinishNow();
      MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
      VelneBexPINVOKE.ViewerCamera_SetViewMode_SWIGUpcast((global::System.IntPtr)swigCPtr, (int)mode, tryKeepingObjectSizesOnScreenFixedByMovingTheCamera);
      System.GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Passes true for tryKeepingObjectSizesOnScreenFixedByMovingTheCamera.
  /// </summary>
  public void SetViewMode(ViewerCamera.ViewMode mode) {
    SetViewMode(mode, true);
  }

  /// <summary>
  /// Returns false without a native camera; otherwise it finishes any running animation and returns
  /// whatever the native call reports.
  /// </summary>
  public unsafe bool SetViewModeByUser(ViewerCamera.ViewMode mode) {
    bool returnValue;
    unsafe
    {
      if((IntPtr)m_pNativeCamera == IntPtr.Zero)
        return false;
      {
        Viewer temp = m_viewer;
        if(temp != null && temp.AnimateFromIsActive)
          m_viewer.AnimateFinishNow();
      }
      MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
      returnValue = VelneBexPINVOKE.ViewerCamera_SetViewModeByUser_SWIGUpcast((global::System.IntPtr)swigCPtr, (int)mode);
      System.GC.KeepAlive(this);
    }
    return returnValue;
  }

  /// <summary>
  /// Falls back to 90.0 when no native camera is bound.
  /// </summary>
  public unsafe double GetPerspectiveViewFOV() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      return 90.0;
    }
    double ret = (double)VelneBexPINVOKE.ViewerCamera_GetPerspectiveViewFOV_SWIGUpcast((global::System.IntPtr)swigCPtr);
    System.GC.KeepAlive(this);
    return ret;
  }

  public unsafe double GetImagePlaneDistanceToFocalPoint() {
    MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
    if (swigCPtr == null) {
      return 1.0;
    }
    double ret = (double)VelneBexPINVOKE.ViewerCamera_GetImagePlaneDistanceToFocalPoint_SWIGUpcast((global::System.IntPtr)swigCPtr);
    System.GC.KeepAlive(this);
    return ret;
  }

  /// <summary>
  /// Add and remove combine delegates under lock(this), so concurrent subscriptions do not
  /// overwrite each other.
  /// </summary>
  public event OnViewerPerspectiveChangedDelegate OnViewerPerspectiveChangedChanged {
    add {
      lock(this) {
        OnViewerPerspectiveChangedEvent = (OnViewerPerspectiveChangedDelegate)System.Delegate.Combine(OnViewerPerspectiveChangedEvent, value);
      }
      System.GC.KeepAlive(this);
    }
    remove {
      lock(this) {
        OnViewerPerspectiveChangedEvent = (OnViewerPerspectiveChangedDelegate)System.Delegate.Remove(OnViewerPerspectiveChangedEvent, value);
      }
      System.GC.KeepAlive(this);
    }
  }

  protected void raise_OnViewerPerspectiveChangedChanged(ViewerCamera value0, bool value1, double value2) {
    // Reading the field once into a local means that a handler removed on another thread between
    // the null check and the call cannot cause a null invocation.
    OnViewerPerspectiveChangedDelegate handler = OnViewerPerspectiveChangedEvent;
    if (handler != null) handler(value0, value1, value2);
  }

  /// <summary>
  /// fov arrives as float and is widened to double for the handlers; the camera argument is always
  /// this instance.
  /// </summary>
  public virtual void InvokeOnViewerPerspectiveChanged(bool perspectiveProjectionEnabled, float fov) {
    OnViewerPerspectiveChangedDelegate handler = OnViewerPerspectiveChangedEvent;
    if (handler != null) handler(this, perspectiveProjectionEnabled, fov);
  }

  public event OnViewModeChangeByUserLockChangedDelegate OnViewModeChangeByUserLockChanged {
    add {
      lock(this) {
        OnViewModeChangeByUserLockChangedEvent = (OnViewModeChangeByUserLockChangedDelegate)System.Delegate.Combine(OnViewModeChangeByUserLockChangedEvent, value);
      }
      System.GC.KeepAlive(this);
    }
    remove {
      lock(this) {
        OnViewModeChangeByUserLockChangedEvent = (OnViewModeChangeByUserLockChangedDelegate)System.Delegate.Remove(OnViewModeChangeByUserLockChangedEvent, value);
      }
      System.GC.KeepAlive(this);
    }
  }

  protected void raise_OnViewModeChangeByUserLockChanged(ViewerCamera value0, bool value1) {
    OnViewModeChangeByUserLockChangedDelegate handler = OnViewModeChangeByUserLockChangedEvent;
    if (handler != null) handler(value0, value1);
  }

  public virtual void InvokOnViewModeChangeByUserLockChangede(bool lockEnabled) {
    OnViewModeChangeByUserLockChangedDelegate handler = OnViewModeChangeByUserLockChangedEvent;
    if (handler != null) handler(this, lockEnabled);
  }

  /// <summary>
  /// Each call returns a new lock that must be disposed to deinitialise and delete its native
  /// object. A camera without a native object yields a lock that holds nothing.
  /// </summary>
  public VelneBex.CameraUtils.ViewModeChangeByUserLock GetViewModeChangeByUserLock() {
    return new VelneBex.CameraUtils.ViewModeChangeByUserLock(this);
  }

  public unsafe bool IsViewModeChangeByUserLocked {
    get {
      MelsaRen.CameraObject *swigCPtr = m_pNativeCamera;
      if (swigCPtr == null) {
        return false;
      }
      bool ret = (bool)VelneBexPINVOKE.ViewerCamera_IsViewModeChangeByUserLocked_SWIGUpcast((global::System.IntPtr)swigCPtr);
      System.GC.KeepAlive(this);
      return ret;
    }
  }

  /// <summary>
  /// Returns the raw pointer, which is zero when unbound; the CameraUtils lock and guard check for
  /// zero before they use it.
  /// </summary>
  public unsafe MelsaRen.CameraObject* GetNative() {
    return m_pNativeCamera;
  }

  /// <summary>
  /// All fields are zeroed before Initialize, so the fallback paths apply whenever the native
  /// camera is left unset.
  /// </summary>
  protected unsafe ViewerCamera(Viewer viewer) {
    m_viewer = null;
    m_pNativeViewer = (MelsaRen.Viewer*)(nint)0;
    m_pNativeCamera = (MelsaRen.CameraObject*)(nint)0;
    m_pCameraCallbacks = (VelneBex.CameraUtils.CameraObjectCallbacks*)(nint)0;
    Initialize(viewer);
  }

  /// <summary>
  /// Both branches end in Deinitialize.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
      if (disposing) {
        swigDirectorDisconnect();
      }
      else {
        SwigDisown();
      }
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
    GC.KeepAlive(this);
  }

  public delegate void OnViewModeChangeByUserLockChangedDelegate(ViewerCamera cam, bool lockEnabled);

  public delegate void OnViewerPerspectiveChangedDelegate(ViewerCamera cam, bool perspectiveProjectionEnabled, double fov);

  /// <summary>
  /// Values are cast to int for native calls, so member order fixes the numbers: Orthographic 0,
  /// Perspective 1, PerspectiveImageViewer 2.
  /// </summary>
  public enum ViewMode {
    Orthographic,
    Perspective,
    PerspectiveImageViewer,
  }

}
}
