/*
 * Wraps the native camera that a Viewer owns, so zoom, projection, eye position and view-mode
 * changes can be made without going through the Viewer. Nearly every wrapper follows the same
 * steps: copy m_pNativeCamera to a local, return a fixed default if it is null, call the matching
 * Module1 function, then GC.KeepAlive(this). Initialize binds to the viewer's camera and installs
 * native callbacks that feed the three managed events. Deinitialize undoes that binding, and
 * InternalSetViewer and Dispose both go through it. The two CameraUtils classes below create a
 * native object of a fixed size bound to the camera when they are constructed, and deinitialize
 * and free it on Dispose.
 */
using System;
using VelneBex.CameraUtils;


namespace VelneBex
{
    /// <summary>
    /// Basically everything that can be done with the camera that doesn't need a full Viewer (== rendering window) is available here.
    /// 
    /// The camera interacts with all the meshes, point clouds and range images in a Viewer window - so the Viewer is still responsible
    /// for everything that touches the actual geometry being displayed (obviously) - but the average activities (zoom, pan, rotate, 
    /// look-at, transform to look at a user selected shape etc.) are all available here in this class.
    /// </summary>
    public partial class ViewerCamera : System.IDisposable
    {

        public delegate void OnViewModeChangedDelegate(ViewerCamera cam, ViewerCamera.ViewMode mode);
        /// <summary>
        /// Backing delegate for the OnViewModeChanged event. The add and remove accessors replace
        /// it with Delegate.Combine or Delegate.Remove results, and the Invoke and raise methods
        /// read it into a local before calling it.
        /// </summary>
        [field: System.NonSerialized] private OnViewModeChangedDelegate OnViewModeChangedEvent;

        public delegate void OnViewerPerspectiveChangedDelegate(ViewerCamera cam, bool perspectiveProjectionEnabled, double fov);
        [field: System.NonSerialized] private OnViewerPerspectiveChangedDelegate OnViewerPerspectiveChangedChangedEvent;

        public delegate void OnViewModeChangeByUserLockChangedDelegate(ViewerCamera cam, bool lockEnabled);
        [field: System.NonSerialized] private OnViewModeChangeByUserLockChangedDelegate OnViewModeChangeByUserLockChangedEvent;

        /// <summary>
        /// Set first thing in Initialize, even when the binding stops early, and cleared by
        /// Deinitialize. SetViewMode and SetViewModeByUser use it to finish viewer animations.
        /// </summary>
        protected Viewer m_viewer;
        /// <summary>
        /// Kept only so Deinitialize can ask Module1.Viewer_IsAlive before it touches the camera.
        /// </summary>
        protected unsafe MelsaRen.Viewer* m_pNativeViewer;
        /// <summary>
        /// Null whenever the camera is unbound. Every wrapper tests this pointer and returns its
        /// default instead of calling native code.
        /// </summary>
        protected unsafe MelsaRen.CameraObject* m_pNativeCamera ;
        /// <summary>
        /// Owned by this object: created in Initialize, installed on the camera, and destroyed in
        /// Deinitialize.
        /// </summary>
        protected unsafe VelneBex.CameraUtils.CameraObjectCallbacks* m_pCameraCallbacks;

        /// <summary>
        /// Do not call directly, this is called by classes internal in VelneBex
        /// </summary>
        /// <param name="viewer"></param>
        public static ViewerCamera InternalCreateCameraObject(Viewer viewer)
        {
            // The constructor is protected, so this factory is the public way to create a camera
            // for a viewer.
            return new ViewerCamera(viewer);
        }

        /// <summary>
        /// Reset-Host. Do not call directly, this is called by classes internal in VelneBex
        /// </summary>
        public void InternalSetViewer(Viewer viewer)
        {
            // Deinitialize must run first. Initialize overwrites m_pCameraCallbacks without
            // destroying it, so skipping this step would leave the old callbacks block undestroyed
            // and still installed on the old camera.
            Deinitialize();
            Initialize(viewer);
        }
        
        /// <summary>
        /// Both Dispose paths reach Deinitialize, one through this helper and one through the next.
        /// </summary>
        private void ClearManagedObjects()
        {
            this.Deinitialize();
        }

        private void ClearManagedObjectsInternalHelper()
        {
            this.Deinitialize();
        }

        /// <summary>
        /// Values are cast directly to and from MelsaRen.CameraObject.ViewMode, so the numbers
        /// must stay in step with the native enum.
        /// </summary>
        public enum ViewMode
        {
            Orthographic = 0,  
            Perspective = 1, 
            PerspectiveImageViewer = 2
        }

        /// <summary>
        /// Cast from int to ViewMode
        /// </summary>
        public static ViewerCamera.ViewMode ViewModeFromInt(int i, ViewerCamera.ViewMode fallback)
        {
            // Native code decides which ints count as valid. The fallback is cast to the native
            // enum and the result cast back, which depends on the numeric match noted on ViewMode.
            return (ViewerCamera.ViewMode)Module1.CameraObject_ViewModeFromInt(i, (MelsaRen.CameraObject.ViewMode)fallback);
        }

        /// <summary>
        /// Forwards to GetViewPosition and SetViewPosition. It therefore reads Vec3.NaN while
        /// unbound, and setting a NaN or infinite value is ignored.
        /// </summary>
        public virtual VelneBex.Vec3 Location
        {
            get
            {
                return this.GetViewPosition();
            }
            set
            {
                this.SetViewPosition(value);
            }
        }
        
        public unsafe void LookAtFrustumCenter()
        {
            // Copying the field to a local first means the null test and the call use the same
            // pointer. KeepAlive(this) keeps this object reachable until the native call has
            // returned.
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject != null)
            {
                Module1.CameraObject_LookAtFrustumCenter(cameraObject);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe void ExitImageViewerModeToNextBestPerspectiveView()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject != null)
            {
                Module1.CameraObject_ExitImageViewerModeToNextBestPerspectiveView(cameraObject);
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Zoomfactor
        /// </summary>
        /// <returns></returns>
        public unsafe double GetOrthographicZoomFactor()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                // An unbound camera reports 1, the same neutral default used by the other
                // orthographic getters below.
                return 1;
            }
            
            double result = Module1.CameraObject_GetOrthographicZoomFactor(cameraObject);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Zoomfactor
        /// </summary>
        /// <param name="zf"></param>
        public unsafe void SetOrthographicZoomFactor(double zf)
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject != null)
            {
                // The native side takes a float, so zf loses precision beyond float range. The
                // same applies to the width and height setters.
                Module1.CameraObject_SetOrthographicZoomFactor(cameraObject, (float)zf);
                System.GC.KeepAlive(this);
            }
        }

        public unsafe double GetOrthographicZoomFactorRelativeToPixelSize()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                return 1;
            }
            
            double result = Module1.CameraObject_GetOrthographicZoomFactorRelativeToPixelSize(cameraObject);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void SetOrthographicViewWidth(double w)
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject != null)
            {
                Module1.CameraObject_SetOrthographicViewWidth(cameraObject, (float)w);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe double GetOrthographicViewWidth()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                return 1;
            }
            
            double result = Module1.CameraObject_GetOrthographicViewWidth(cameraObject);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe void SetOrthographicViewHeight(double h)
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject != null)
            {
                Module1.CameraObject_SetOrthographicViewHeight(cameraObject, (float)h);
                System.GC.KeepAlive(this);
            }
        }

        public unsafe double GetOrthographicViewHeight()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                return 1;
            }
            
            double result = Module1.CameraObject_GetOrthographicViewHeight(cameraObject);
            System.GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Typically not needed. 
        /// </summary>
        /// <returns></returns>
        public unsafe Matrix4 GetScreenMatrix()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                // An unbound camera returns the identity matrix from each of the three matrix
                // getters.
                Matrix4 result = VelneBex.Matrix4.Identity;
                System.GC.KeepAlive(this);
                return result;
            }
            
            Matrix4 result2 = Module1.Matrix4FromNative(Module1.CameraObject_GetScreenMatrix(cameraObject));
            System.GC.KeepAlive(this);
            return result2;
        }

        /// <summary>
        /// Typically not needed. 
        /// </summary>
        /// <returns></returns>
        public unsafe Matrix4 GetRenderMatrix()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                Matrix4 result = VelneBex.Matrix4.Identity;
                System.GC.KeepAlive(this);
                return result;
            }
            
            Matrix4 result2 = Module1.Matrix4FromNative(Module1.CameraObject_GetRenderMatrix(cameraObject));
            System.GC.KeepAlive(this);
            return result2;
        }

        /// <summary>
        /// Typically not needed. 
        /// </summary>
        /// <returns></returns>
        public unsafe Matrix4 GetProjectionMatrix()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                Matrix4 result = VelneBex.Matrix4.Identity;
                System.GC.KeepAlive(this);
                return result;
            }
            
            Matrix4 result2 = Module1.Matrix4FromNative(Module1.CameraObject_GetProjectionMatrix(cameraObject));
            System.GC.KeepAlive(this);
            return result2;
        }

        /// <summary>
        /// Returns a plain bool, unlike GetViewMode, which separates the three modes. It is false
        /// when there is no camera.
        /// </summary>
        public unsafe bool GetPerspectiveViewMode()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                return false;
            }
            
            bool result = Module1.CameraObject_GetPerspectiveViewMode(cameraObject);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe ViewerCamera.ViewMode GetViewMode()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null) {
                // The unbound default is Orthographic, matching GetPerspectiveViewMode returning
                // false.
                return ViewerCamera.ViewMode.Orthographic;
            }
            
            MelsaRen.CameraObject.ViewMode result = Module1.CameraObject_GetViewMode(cameraObject);
            System.GC.KeepAlive(this);
            return (ViewerCamera.ViewMode) result;
        }

        public unsafe void SetViewMode(ViewerCamera.ViewMode mode, bool tryKeepingObjectSizesOnScreenFixedByMovingTheCamera)
        {
            if (this.m_pNativeCamera != null)
            {
                Viewer viewer = this.m_viewer;

                if (viewer is not null)
                {
                    // AnimateFinishNow is called only when AnimateFromIsActive is false and
                    // AnimateInsideFinishingNowOrAnimate is 0. While either of those shows
                    // activity, the mode is changed without finishing the animation first.
                    if (!viewer.AnimateFromIsActive && this.m_viewer.AnimateInsideFinishingNowOrAnimate == 0)
                    {
                        this.m_viewer.AnimateFinishNow();
                    }
                }

                // The managed enum is cast straight to the native one, so the value numbers must
                // match.
                Module1.CameraObject_SetViewMode(this.m_pNativeCamera, (MelsaRen.CameraObject.ViewMode)mode, tryKeepingObjectSizesOnScreenFixedByMovingTheCamera);
                System.GC.KeepAlive(this);
                return;
            }
        }

        public void SetViewMode(ViewerCamera.ViewMode mode)
        {
            // Defaults to moving the camera to try to keep object sizes on screen.
            this.SetViewMode(mode, true);
        }
        
        /// <summary>
        /// Unlike SetViewMode, this reports a result: false without a native camera, otherwise
        /// whatever Module1.CameraObject_SetViewModeByUser returns. Animation handling matches SetViewMode.
        /// </summary>
        public unsafe bool SetViewModeByUser(ViewerCamera.ViewMode mode)
        {
            if (this.m_pNativeCamera == null)
            {
                return false;
            }
            
            if (this.m_viewer is not null)
            {
                if (!this.m_viewer.AnimateFromIsActive && this.m_viewer.AnimateInsideFinishingNowOrAnimate == 0)
                {
                    this.m_viewer.AnimateFinishNow();
                }
            }

            bool result = Module1.CameraObject_SetViewModeByUser(this.m_pNativeCamera, (MelsaRen.CameraObject.ViewMode) mode);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe double GetPerspectiveViewFOV()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                // An unbound camera reports 90. SetPerspectiveViewFOV treats this value as
                // degrees.
                return 90;
            }

            double result = Module1.CameraObject_GetPerspectiveViewFOV(cameraObject);
            System.GC.KeepAlive(this);
            return result;
        }

        public unsafe double GetImagePlaneDistanceToFocalPoint()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                // Defaults to 1 without a camera.
                return 1;
            }

            double result = Module1.CameraObject_GetImagePlaneDistanceToFocalPoint(cameraObject);
            System.GC.KeepAlive(this);
            return result;
        }

        public event OnViewModeChangedDelegate OnViewModeChanged
        {
            // MethodImplOptions.Synchronized on an instance accessor locks this instance, so
            // concurrent add and remove calls cannot lose each other's Delegate.Combine or
            // Delegate.Remove result.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.OnViewModeChangedEvent = (OnViewModeChangedDelegate) System.Delegate.Combine(this.OnViewModeChangedEvent, value);
                System.GC.KeepAlive(this);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.OnViewModeChangedEvent = (OnViewModeChangedDelegate) System.Delegate.Remove(this.OnViewModeChangedEvent, value);
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Takes the sender explicitly, while InvokeOnViewModeChanged always passes this. Both copy
        /// the delegate to a local, so a concurrent remove cannot null the field between the test
        /// and the call.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_OnViewModeChanged(ViewerCamera value0, ViewerCamera.ViewMode value1)
        {
            OnViewModeChangedDelegate onViewModeChangedEvent = this.OnViewModeChangedEvent;
            if (onViewModeChangedEvent is not null)
            {
                onViewModeChangedEvent(value0, value1);
            }
        }

        /// <summary>
        /// There is usually no need for you, to call these InvokeOn... functions.
        /// </summary>
        /// <param name="mode"></param>
        public virtual void InvokeOnViewModeChanged(ViewerCamera.ViewMode mode)
        {
            // Virtual, and called by the native callback installed in Initialize. An override
            // therefore sees every native view-mode notification, and it must call the base method
            // if subscribers should still fire.
            OnViewModeChangedDelegate argument0 = this.OnViewModeChangedEvent;
            if (argument0 is not null)
            {
                argument0(this, mode);
            }
        }
        
        public event OnViewerPerspectiveChangedDelegate OnViewerPerspectiveChangedChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.OnViewerPerspectiveChangedChangedEvent = (OnViewerPerspectiveChangedDelegate) System.Delegate.Combine(this.OnViewerPerspectiveChangedChangedEvent, value);
                System.GC.KeepAlive(this);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.OnViewerPerspectiveChangedChangedEvent = (OnViewerPerspectiveChangedDelegate) System.Delegate.Remove(this.OnViewerPerspectiveChangedChangedEvent, value);
                System.GC.KeepAlive(this);
            }
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_OnViewerPerspectiveChangedChanged(ViewerCamera value0, bool value1, double value2)
        {
            OnViewerPerspectiveChangedDelegate onViewerPerspectiveChangedChangedEvent = this.OnViewerPerspectiveChangedChangedEvent;
            if (onViewerPerspectiveChangedChangedEvent is not null)
            {
                onViewerPerspectiveChangedChangedEvent(value0, value1, value2);
            }
        }
        
        /// <summary>
        /// The native callback delivers fov as a float, and it is widened to double for the
        /// delegate.
        /// </summary>
        public virtual void InvokeOnViewerPerspectiveChanged(bool perspectiveProjectionEnabled, float fov)
        {
            OnViewerPerspectiveChangedDelegate argument0 = this.OnViewerPerspectiveChangedChangedEvent;
            if (argument0 is not null)
            {
                argument0(this, perspectiveProjectionEnabled, fov);
            }
        }
        
        public event OnViewModeChangeByUserLockChangedDelegate OnViewModeChangeByUserLockChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.OnViewModeChangeByUserLockChangedEvent = (OnViewModeChangeByUserLockChangedDelegate) System.Delegate.Combine(this.OnViewModeChangeByUserLockChangedEvent, value);
                System.GC.KeepAlive(this);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.OnViewModeChangeByUserLockChangedEvent = (OnViewModeChangeByUserLockChangedDelegate) System.Delegate.Remove(this.OnViewModeChangeByUserLockChangedEvent, value);
                System.GC.KeepAlive(this);
            }
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        protected void raise_OnViewModeChangeByUserLockChanged(ViewerCamera value0, bool value1)
        {
            OnViewModeChangeByUserLockChangedDelegate onViewModeChangeByUserLockChangedEvent = this.OnViewModeChangeByUserLockChangedEvent;
            if (onViewModeChangeByUserLockChangedEvent is not null)
            {
                onViewModeChangeByUserLockChangedEvent(value0, value1);
            }
        }
        
        /// <summary>
        /// This odd name is the one Initialize's callback uses. Renaming it requires changing that
        /// lambda too.
        /// </summary>
        public virtual void InvokOnViewModeChangeByUserLockChangede(bool lockEnabled)
        {
            OnViewModeChangeByUserLockChangedDelegate argument0 = this.OnViewModeChangeByUserLockChangedEvent;
            if (argument0 is not null)
            {
                argument0(this, lockEnabled);
            }
        }
        
        /// <summary>
        /// Each call builds a new lock bound to this camera's native object. The caller owns it and
        /// must Dispose it to release the native lock. If the camera is unbound, the lock holds
        /// nothing.
        /// </summary>
        public ViewModeChangeByUserLock GetViewModeChangeByUserLock()
        {
            return new ViewModeChangeByUserLock(this);
        }

        /// <summary>
        /// Use this to see if the camera viewmode change is locked
        /// </summary>
        public unsafe bool IsViewModeChangeByUserLocked
        {
            get
            {
                MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
                if (cameraObject == null)
                {
                    return false;
                }

                bool result = Module1.CameraObject_IsViewModeChangeByUserLocked(cameraObject);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns the raw pointer, which is null when unbound. A copy kept by the caller is not
        /// updated when Deinitialize or InternalSetViewer clears or replaces the pointer.
        /// </summary>
        public unsafe MelsaRen.CameraObject* GetNative()
        {
            return this.m_pNativeCamera;
        }

        /// <summary>
        /// Binds to the viewer's native camera and routes its notifications to the events above. A
        /// viewer without a native viewer leaves the camera unbound (all pointers null).
        /// </summary>
        protected unsafe void Initialize(Viewer viewer)
        {
            // Assigned before the null checks, so a viewer with no native viewer or no native
            // camera is still remembered while the pointers stay null.
            this.m_viewer = viewer;
            if (viewer is null)
            {
                return;
            }
            MelsaRen.Viewer* nativeViewer = viewer.getViewerNative();
            if (nativeViewer == null)
            {
                return;
            }
            this.m_pNativeViewer = nativeViewer;
            // The camera pointer comes from the native viewer. Its lifetime therefore follows that
            // viewer, which is why Deinitialize checks Viewer_IsAlive.
            this.m_pNativeCamera = Module1.Viewer_GetCamera(nativeViewer);
            if (this.m_pNativeCamera == null)
            {
                return;
            }
            // Each lambda captures this and forwards to the virtual Invoke methods. The native
            // view mode is cast to the managed enum, and fov stays a float to match
            // InvokeOnViewerPerspectiveChanged.
            this.m_pCameraCallbacks = Module1.CameraObjectCallbacks_Create(
                mode => this.InvokeOnViewModeChanged((ViewerCamera.ViewMode)mode),
                (perspective, fov) => this.InvokeOnViewerPerspectiveChanged(perspective, fov),
                locked => this.InvokOnViewModeChangeByUserLockChangede(locked));
            // The callbacks are installed only after the block exists. Deinitialize reverses this
            // by clearing them before destroying the block.
            Module1.CameraObject_SetCallbacks(this.m_pNativeCamera, this.m_pCameraCallbacks);
            // Keeps the managed viewer reachable until the native viewer pointer has been used.
            System.GC.KeepAlive(viewer);
        }

        /// <summary>
        /// Detaches the notifications (only from a native viewer that still lives) and forgets the
        /// native pointers; calling it twice does nothing more.
        /// </summary>
        protected unsafe void Deinitialize()
        {
            // The camera is touched only while its owning native viewer is alive. If the viewer is
            // gone, the callbacks are simply not detached.
            if (this.m_pNativeCamera != null && Module1.Viewer_IsAlive(this.m_pNativeViewer))
            {
                Module1.CameraObject_SetCallbacks(this.m_pNativeCamera, null);
            }
            // The block is destroyed after it has been detached, so a live camera never holds a
            // destroyed callbacks block.
            Module1.CameraObjectCallbacks_Destroy(this.m_pCameraCallbacks);
            this.m_pCameraCallbacks = null;
            this.m_pNativeCamera = null;
            this.m_pNativeViewer = null;
            this.m_viewer = null;
        }

        /// <summary>
        /// The eye position; Vec3.NaN without a native camera.
        /// </summary>
        public unsafe Vec3 GetViewPosition()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                return Vec3.NaN;
            }
            // Room for three floats that the native call fills with the eye's x, y and z.
            float* eye = stackalloc float[3];
            Module1.CameraObject_GetEye(cameraObject, eye);
            System.GC.KeepAlive(this);
            return new Vec3(eye[0], eye[1], eye[2]);
        }

        /// <summary>
        /// Moves the eye and keeps the point looked at and the up vector; refused (unchanged) when
        /// the eye would land on that point.
        /// </summary>
        public unsafe void SetViewPosition(Vec3 position)
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null || position.isNaN_Or_Infinity)
            {
                return;
            }
            // The position is narrowed to float. Center and up are read back from the camera, so
            // SetLookAt changes only the eye.
            float* eye = stackalloc float[3] { (float)position.x, (float)position.y, (float)position.z };
            float* center = stackalloc float[3];
            float* up = stackalloc float[3];
            Module1.CameraObject_GetCenter(cameraObject, center);
            Module1.CameraObject_GetUp(cameraObject, up);
            Module1.CameraObject_SetLookAt(cameraObject, eye, center, up);
            System.GC.KeepAlive(this);
        }

        public unsafe Vec3 GetViewFrustumOffset()
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject == null)
            {
                // Vec3.Zero without a camera, unlike GetViewPosition, which returns NaN.
                return Vec3.Zero;
            }
            float* offset = stackalloc float[3];
            Module1.CameraObject_GetViewFrustumOffset(cameraObject, offset);
            System.GC.KeepAlive(this);
            return new Vec3(offset[0], offset[1], offset[2]);
        }

        public unsafe void SetViewFrustumOffset(Vec3 offset)
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject != null)
            {
                // The offset is narrowed to float before it is passed to the native camera.
                float* xyz = stackalloc float[3] { (float)offset.x, (float)offset.y, (float)offset.z };
                Module1.CameraObject_SetViewFrustumOffset(cameraObject, xyz);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets the perspective field of view in degrees. A null or false
        /// tryKeepingObjectSizesOnScreenFixedByMovingTheCamera leaves the eye where it is.
        /// </summary>
        public unsafe void SetPerspectiveViewFOV(double fov, System.Nullable<bool> tryKeepingObjectSizesOnScreenFixedByMovingTheCamera)
        {
            MelsaRen.CameraObject* cameraObject = this.m_pNativeCamera;
            if (cameraObject != null)
            {
                // fov is narrowed to float.
                Module1.CameraObject_SetPerspectiveViewFOV(cameraObject, (float)fov, tryKeepingObjectSizesOnScreenFixedByMovingTheCamera == true);
                System.GC.KeepAlive(this);
            }
        }

        protected unsafe ViewerCamera(Viewer viewer)
        {
            // The fields are cleared explicitly before Initialize, so every early return there
            // leaves a consistent unbound camera.
            this.m_viewer = null;
            this.m_pNativeViewer = default;
            this.m_pNativeCamera = default;
            this.m_pCameraCallbacks = null;
            this.Initialize(viewer);
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in Deinitialize, so the native callbacks are detached and
            // destroyed whether or not disposing is true.
            if (!disposing)
            {
                this.ClearManagedObjectsInternalHelper();
                return;
            }

            this.ClearManagedObjects();
        }

        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize follows Dispose(true), so the Dispose(false) path does not run
            // again later.
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}



namespace VelneBex.CameraUtils
{
    /// <summary>
    /// Holds a native lock object tied to a camera for as long as this object is undisposed. It is
    /// created by ViewerCamera.GetViewModeChangeByUserLock and released by Dispose.
    /// </summary>
    public class ViewModeChangeByUserLock : System.IDisposable
    {
        public unsafe ViewModeChangeByUserLock(ViewerCamera camera)
        {
            // Null until allocation and initialization succeed. With a null or unbound camera it
            // stays null, and Dispose then does nothing.
            this.m_lock = null;
            if (camera is null)
            {
                return;
            }

            MelsaRen.CameraObject* cameraObject = camera.GetNative();
            if (cameraObject == null)
            {
                System.GC.KeepAlive(this);
            }
            else
            
            {
                MelsaRen.CameraUtils.ViewModeChangeByUserLock* temp = null;

                try
                {
                    // Allocates 8 bytes. This size must stay equal to the size passed to delete
                    // here and in ClearManagedObjectsInternalHelper.
                    temp = (MelsaRen.CameraUtils.ViewModeChangeByUserLock*)Module1.@new(8UL);
                    if (temp != null)
                    {
                        // temp is cleared only after Module1.CameraUtils_ViewModeChangeByUserLock_Init returns. If it throws, the
                        // finally block frees the raw block, and no constructed object is left
                        // behind.
                        MelsaRen.CameraUtils.ViewModeChangeByUserLock* temp2 = Module1.CameraUtils_ViewModeChangeByUserLock_Init(temp, cameraObject);
                        temp = null;
                        this.m_lock = temp2;
                    }
                    else
                    {
                        this.m_lock = null;
                    }
                }
                finally
                {
                    if (temp != null)
                    {
                        Module1.delete(temp, 8UL);
                    }
                }
            }
        }

        /// <summary>
        /// Both Dispose paths reach the same release code.
        /// </summary>
        private void ClearManagedObjects()
        {
            this.ClearManagedObjectsInternalHelper();
        }

        private unsafe void ClearManagedObjectsInternalHelper()
        {
            MelsaRen.CameraUtils.ViewModeChangeByUserLock* @lock = this.m_lock;
            if (@lock != null)
            {
                // Module1.CameraUtils_ViewModeChangeByUserLock_Deinit runs on the object before its memory is freed. Nulling m_lock
                // afterwards makes a repeated Dispose a no-op.
                Module1.CameraUtils_ViewModeChangeByUserLock_Deinit(@lock);
                Module1.delete(@lock, 8UL);
            }
            this.m_lock = null;
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                this.ClearManagedObjectsInternalHelper();
                
                return;
            }

            this.ClearManagedObjects();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Either null or an initialized native lock that this object owns and frees exactly once.
        /// </summary>
        private unsafe MelsaRen.CameraUtils.ViewModeChangeByUserLock* m_lock;
    }
}

namespace VelneBex.CameraUtils
{
    /// <summary>
    /// Same scheme as ViewModeChangeByUserLock, but with a 104-byte native guard. The guard is
    /// initialized against the camera on construction and deinitialized and freed on Dispose.
    /// </summary>
    public class TemporaryViewSetupGuard : System.IDisposable
    {
        public unsafe TemporaryViewSetupGuard(ViewerCamera camera)
        {
            // Stays null for a null or unbound camera, and Dispose then does nothing.
            this.m_guard = null;
            if (camera is null)
            {
                return;
            }

            MelsaRen.CameraObject* cameraObject = camera.GetNative();
            if (cameraObject == null)
            {
                System.GC.KeepAlive(this);
                return;
            }

            MelsaRen.CameraUtils.TemporaryViewSetupGuard* temp = null;

            try
            {
                // Allocates 104 bytes. This must match the size in both delete calls of this
                // class.
                temp = (MelsaRen.CameraUtils.TemporaryViewSetupGuard*)Module1.@new(104UL);
                if (temp != null)
                {
                    MelsaRen.CameraUtils.TemporaryViewSetupGuard* temp2 = Module1.CameraUtils_TemporaryViewSetupGuard_Init(temp, cameraObject);
                    // temp is cleared only after Init has returned. If Init throws, the finally
                    // block frees the raw block, and m_guard stays null.
                    temp = null;
                    this.m_guard = temp2;
                }
                else
                {
                    this.m_guard = null;
                }
            }
            finally
            {
                if (temp != null)
                {
                    Module1.delete(temp, 104UL);
                }
            }
        }

        private void ClearManagedObjects()
        {
            this.ClearManagedObjectsInternalHelper();
        }

        private unsafe void ClearManagedObjectsInternalHelper()
        {
            MelsaRen.CameraUtils.TemporaryViewSetupGuard* guard = this.m_guard;
            if (guard != null)
            {
                // The guard is deinitialized before its memory is freed. Clearing m_guard
                // afterwards means a second Dispose skips both steps.
                Module1.CameraUtils_TemporaryViewSetupGuard_Deinit(guard);
                Module1.delete(guard, 104UL);
            }
            this.m_guard = null;
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                this.ClearManagedObjectsInternalHelper();
                return;
            }

            this.ClearManagedObjects();
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Either null or an initialized native guard owned by this object.
        /// </summary>
        private unsafe MelsaRen.CameraUtils.TemporaryViewSetupGuard* m_guard;
    }
}
