/*
 * Provides scoped objects that hold a lock or a temporary setup on a viewer or camera for as long
 * as they stay undisposed. ViewerLockBase takes a lock on its parent viewer through IncrementLock
 * when it is constructed and gives it back through DecrementLock when it is disposed, holding the
 * parent only weakly. The two camera classes allocate a native object, initialise it against the
 * camera's native object, and on disposal deinitialise and then delete it. Each class clears its
 * stored reference as it releases, so calling Dispose more than once releases only once. A using
 * block around the affected code pairs acquisition with release.
 */
using System;

namespace VelneBex {
  public abstract class ViewerLockBase : IDisposable {
    /// <summary>
    /// Weak so that the lock object does not keep the viewer alive; if the viewer has been
    /// collected by disposal time, DecrementLock is skipped.
    /// </summary>
    private WeakReference m_parentRef;

    /// <summary>
    /// A null parent takes no lock and leaves the reference null, so disposal then does nothing.
    /// IncrementLock is called from this base constructor, before any derived constructor body has
    /// run.
    /// </summary>
    public ViewerLockBase(Viewer parent) : base() {
      if (parent != null) {
        m_parentRef = new WeakReference(parent);
        IncrementLock(parent);
      }
    }

    public abstract void IncrementLock(Viewer parent);

    public abstract void DecrementLock(Viewer parent);

    private void swigDirectorDisconnect() {
      Viewer parent;
      // The reference is read and cleared before DecrementLock runs, so a second call finds null
      // and cannot decrement twice.
      WeakReference parentRef = m_parentRef;
      m_parentRef = null;
      if (parentRef != null) {
        parent = parentRef.Target as Viewer;
        if (parent != null) {
          DecrementLock(parent);
        }
      }
    }

    private void SwigDisown() {
      swigDirectorDisconnect();
    }

    protected virtual void Dispose(bool disposing) {
        if (disposing) {
          swigDirectorDisconnect();
        }
        else {
          swigDirectorDisconnect();
        }
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
      // Keeps this instance reachable until disposal has completed.
      GC.KeepAlive(this);
    }
  }
}

namespace VelneBex.CameraUtils {
  using System;

  public class ViewModeChangeByUserLock : IDisposable {
    private unsafe MelsaRen.CameraUtils.ViewModeChangeByUserLock *m_lock;

    /// <summary>
    /// With a null camera, or with a camera that has no native object, m_lock stays zero and
    /// disposal does nothing.
    /// </summary>
    public unsafe ViewModeChangeByUserLock(ViewerCamera camera) {
      m_lock = (MelsaRen.CameraUtils.ViewModeChangeByUserLock *)(nint)0;
      if (camera != null) {
        MelsaRen.CameraUtils.ViewModeChangeByUserLock *temp;
        MelsaRen.CameraUtils.ViewModeChangeByUserLock *ret = null;
        MelsaRen.CameraObject *other = (MelsaRen.CameraObject *)(nint)0;
        other = camera.GetNative();
        if((IntPtr)other == IntPtr.Zero)
        {
          System.GC.KeepAlive(this);
          return;
        }
        temp = (MelsaRen.CameraUtils.ViewModeChangeByUserLock *)VelneBexPINVOKE.new_ViewModeChangeByUserLock(8);
        bool success = false;
        // If the Init call throws, success stays false and the finally block deletes the newly
        // allocated object; the exception then propagates to the caller.
        try {
          if((IntPtr)temp != IntPtr.Zero) {
            {
              ret = (MelsaRen.CameraUtils.ViewModeChangeByUserLock *)VelneBexPINVOKE.ViewModeChangeByUserLock_Init_SWIGUpcast((global::System.IntPtr)temp, (global::System.IntPtr)other);
              success = true;
            }
          } else {
            // A failed allocation yields a zero lock rather than an exception.
            ret = (MelsaRen.CameraUtils.ViewModeChangeByUserLock *)(nint)0;
            success = true;
          }
        } finally {
          if (!success) unsafe {
            VelneBexPINVOKE.delete_ViewModeChangeByUserLock((global::System.IntPtr)temp);
          }
        }
        ;
        m_lock = ret;
      }
    }

    private void swigDirectorDisconnect() {
      ReleaseUnmanagedResources();
    }

    /// <summary>
    /// Deinit runs before delete, undoing the Init from the constructor; zeroing m_lock afterwards
    /// turns later calls into no-ops.
    /// </summary>
    private unsafe void ReleaseUnmanagedResources() {
      MelsaRen.CameraUtils.ViewModeChangeByUserLock *swigCPtr = m_lock;
        if((IntPtr)m_lock != IntPtr.Zero)
        {
          VelneBexPINVOKE.ViewModeChangeByUserLock_Deinit_SWIGUpcast((global::System.IntPtr)swigCPtr);
          VelneBexPINVOKE.delete_ViewModeChangeByUserLock((global::System.IntPtr)swigCPtr);
        }
      m_lock = (MelsaRen.CameraUtils.ViewModeChangeByUserLock *)(nint)0;
    }

    protected virtual void Dispose(bool disposing) {
        if (disposing) {
          swigDirectorDisconnect();
        }
        else {
          ReleaseUnmanagedResources();
        }
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}

namespace VelneBex.CameraUtils {
  using System;

  public class TemporaryViewSetupGuard : IDisposable {
    private unsafe MelsaRen.CameraUtils.TemporaryViewSetupGuard *m_guard;

    /// <summary>
    /// Uses the same acquire steps as ViewModeChangeByUserLock: nothing is allocated for a null
    /// camera or for one without a native object, and an Init call that throws leads to the
    /// allocation being deleted.
    /// </summary>
    public unsafe TemporaryViewSetupGuard(ViewerCamera camera) {
      m_guard = (MelsaRen.CameraUtils.TemporaryViewSetupGuard *)(nint)0;
      if (camera != null) {
        MelsaRen.CameraUtils.TemporaryViewSetupGuard *temp;
        MelsaRen.CameraUtils.TemporaryViewSetupGuard *ret = null;
        MelsaRen.CameraObject *other = (MelsaRen.CameraObject *)(nint)0;
        other = camera.GetNative();
        if((IntPtr)other == IntPtr.Zero)
        {
          System.GC.KeepAlive(this);
          return;
        }
        temp = (MelsaRen.CameraUtils.TemporaryViewSetupGuard *)VelneBexPINVOKE.new_TemporaryViewSetupGuard(104);
        bool success = false;
        try {
          if((IntPtr)temp != IntPtr.Zero) {
            {
              ret = (MelsaRen.CameraUtils.TemporaryViewSetupGuard *)VelneBexPINVOKE.TemporaryViewSetupGuard_Init_SWIGUpcast((global::System.IntPtr)temp, (global::System.IntPtr)other);
              success = true;
            }
          } else {
            ret = (MelsaRen.CameraUtils.TemporaryViewSetupGuard *)(nint)0;
            success = true;
          }
        } finally {
          if (!success) unsafe {
            VelneBexPINVOKE.delete_TemporaryViewSetupGuard((global::System.IntPtr)temp);
          }
        }
        ;
        m_guard = ret;
      }
    }

    private void swigDirectorDisconnect() {
      ReleaseUnmanagedResources();
    }

    /// <summary>
    /// Deinitialises the native guard, then deletes it, then zeroes the pointer so that repeated
    /// disposal skips both calls.
    /// </summary>
    private unsafe void ReleaseUnmanagedResources() {
      MelsaRen.CameraUtils.TemporaryViewSetupGuard *swigCPtr = m_guard;
        if((IntPtr)m_guard != IntPtr.Zero)
        {
          VelneBexPINVOKE.TemporaryViewSetupGuard_Deinit_SWIGUpcast((global::System.IntPtr)swigCPtr);
          VelneBexPINVOKE.delete_TemporaryViewSetupGuard((global::System.IntPtr)swigCPtr);
        }
      m_guard = (MelsaRen.CameraUtils.TemporaryViewSetupGuard *)(nint)0;
    }

    protected virtual void Dispose(bool disposing) {
        if (disposing) {
          swigDirectorDisconnect();
        }
        else {
          ReleaseUnmanagedResources();
        }
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
