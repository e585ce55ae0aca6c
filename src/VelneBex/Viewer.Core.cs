using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using VelneBex.Animation;

namespace VelneBex
{
    /// <summary>
    /// The viewer's start, draw loop, scene list and view: what no decompiled file held. The
    /// control creates its native viewer (the stand-in of src/MelsaRen/Viewer) when its window
    /// handle is created and releases it when the handle is destroyed or the control is disposed.
    /// </summary>
    public partial class Viewer
    {

        [NonSerialized]
        private BackgroundGradient m_BackgroundGradient;
        [NonSerialized]
        private ScaleSettings m_ScaleSettings = new ScaleSettings();
        [NonSerialized]
        private bool m_IdleMode;
        [NonSerialized]
        private Action<string, int> m_NativePrintfCallback;
        [NonSerialized]
        private readonly Stopwatch m_AnimationClock = Stopwatch.StartNew();
        /// <summary>Where the last mouse button went down, to tell a click from a drag.</summary>
        [NonSerialized]
        private Point m_MouseDownPosition;
        /// <summary>The buttons whose press an object took; their drags leave the camera still.</summary>
        [NonSerialized]
        private MouseButtons m_MouseButtonsTakenByObject;

        public Viewer()
        {
            m_pInfo = new ViewerDotNetSerializableInfo();
            m_Map_ID_TO_ViewerObject = new SortedDictionary<int, WeakReferenceT<ViewerObject>>();
            m_ViewerObjectsAddedToViewer = new Dictionary<ViewerObject, bool>();
            m_ObjectsUnderCursor = new List<ObjectPartInfo>();
            m_ObjectsUnderCursorConsideringRenderDepthOffset = new List<ObjectPartInfo>();
            m_ViewerRendererSettingsForThisViewer = m_ViewerRendererSettingsForNewViewers;
            m_TouchScreenEnabled = m_TouchScreenEnabledForNewViewers;
            m_StylusPenSupportEnabled = m_StylusPenSupportEnabledForNewViewers;
            m_RefreshTimeInMillisecondsIdleModeOff = 15;
            m_RefreshTimeInMillisecondsIdleModeOn = 250;
            m_RendererInitializationState = RetVal.NotInitialized;

            components = new System.ComponentModel.Container();
            timerCallNativeDraw = new System.Windows.Forms.Timer(components);
            timerCallNativeDraw.Interval = m_RefreshTimeInMillisecondsIdleModeOff;
            timerCallNativeDraw.Tick += timerCallNativeDraw_Tick;

            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable, true);
            KeyDown += ViewerDotNet_KeyDown;
            KeyUp += ViewerDotNet_KeyUp;
            KeyPress += ViewerDotNet_KeyPress;
            MouseMove += ViewerDotNet_MouseMove;
            MouseDown += ViewerDotNet_MouseDown;
            MouseUp += ViewerDotNet_MouseUp;
            Click += ViewerDotNet_Click;
            MouseWheel += ViewerDotNet_MouseWheel;
            Layout += ViewerDotNet_Layout;
            Enter += ViewerDotNet_Enter;
            MouseEnter += ViewerDotNet_MouseEnter;
            MouseLeave += ViewerDotNet_MouseLeave;
        }

        #region start and end of the native viewer

        /// <summary>
        /// The managed viewer of a native one; null when none is registered or it was collected.
        /// </summary>
        private static unsafe Viewer _findViewerFromNative(MelsaRen.Viewer* nativeViewer)
        {
            lock (g_NativeViewersToDotNetViewers)
            {
                if (g_NativeViewersToDotNetViewers.TryGetValue((IntPtr)nativeViewer, out WeakReferenceT<Viewer> viewerRef) && viewerRef != null)
                {
                    return viewerRef.Target;
                }
            }
            return null;
        }

        /// <summary>
        /// True between Initialize and Uninitialize while the native viewer exists.
        /// </summary>
        public unsafe bool IsInitialized
        {
            get
            {
                bool ret = m_pViewer != null && m_InitializeUninitializeCalled.Value == 1;
                GC.KeepAlive(this);
                return ret;
            }
        }

        /// <summary>
        /// RetVal.Success once the renderer is up, NotInitialized before, and the failure code when
        /// starting it failed.
        /// </summary>
        public RetVal RendererInitializationState
        {
            get
            {
                return m_RendererInitializationState;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Initialize();
        }

        /// <summary>
        /// Creates the native viewer for the window, registers it, starts its renderer and camera
        /// and the draw timer. Raises InitializingStarted and then InitializingFinished, or
        /// InitializingFailed when the renderer does not start. A second call does nothing.
        /// </summary>
        public unsafe RetVal Initialize()
        {
            if (m_IsDisposed || m_pViewer != null || m_InitializeUninitializeCalled.Value == 1)
            {
                return RetVal.Ignored;
            }
            InvokeOnViewerInitializationStateChanged(OnViewerInitializationState.InitializingStarted);
            MelsaRen.Viewer* nativeViewer = Module1.Viewer_Create(IsHandleCreated ? Handle : IntPtr.Zero, Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            ViewerRendererSettings settings = m_ViewerRendererSettingsForThisViewer;
            MelsaRen.Renderer* renderer = Module1.Viewer_InitializeRenderer(nativeViewer, settings.GenerateInternalInitString(), (int)settings.RendererAPI, settings.AAMode);
            if (renderer == null)
            {
                Module1.Viewer_Destroy(nativeViewer);
                m_RendererInitializationState = RetVal.Failed;
                InvokeOnViewerInitializationStateChanged(OnViewerInitializationState.InitializingFailed);
                return RetVal.Failed;
            }
            setViewerNative(nativeViewer);
            m_NativePrintfCallback = ProcessPrintfFromMelsaRenInternal;
            Module1.Viewer_SetPrintfCallback(nativeViewer, m_NativePrintfCallback);
            Module1.Viewer_SetBackgroundColor(nativeViewer, BackColor);
            if (m_Input3DMouseEnabledForNewViewers != 0)
            {
                Module1.Viewer_EnableInput3DMouse(nativeViewer);
            }
            else
            {
                Module1.Viewer_DisableInput3DMouse(nativeViewer);
            }
            if (m_camera == null)
            {
                m_camera = ViewerCamera.InternalCreateCameraObject(this);
            }
            else
            {
                m_camera.InternalSetViewer(this);
            }
            m_RendererInitializationState = RetVal.Success;
            m_InitializeUninitializeCalled.Value = 1;
            EventHandlerForm_Update();
            IdleMode = false;
            timerCallNativeDraw.Start();
            ApplyDeserializedView();
            InvokeOnViewerInitializationStateChanged(OnViewerInitializationState.InitializingFinished);
            GC.KeepAlive(this);
            return RetVal.Success;
        }

        /// <summary>
        /// Stops the draw timer and any animation, detaches the camera and releases the native
        /// viewer. The scene's objects stay. Raises UninitializingStarted and
        /// UninitializingFinished; does nothing when not initialized.
        /// </summary>
        public unsafe void Uninitialize()
        {
            if (m_InitializeUninitializeCalled.Value != 1)
            {
                return;
            }
            InvokeOnViewerInitializationStateChanged(OnViewerInitializationState.UninitializingStarted);
            m_InitializeUninitializeCalled.Value = 2;
            timerCallNativeDraw.Stop();
            IdleMode = false;
            AnimateToCancelAnimateFrom(true, false);
            if (m_sphereAnimationPlayer != null)
            {
                m_sphereAnimationPlayer.Clear(true);
            }
            EventHandlerForm_Destroy();
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            if (m_camera != null)
            {
                m_camera.InternalSetViewer(null);
            }
            setViewerNative(null);
            if (nativeViewer != null)
            {
                Module1.Viewer_Destroy(nativeViewer);
            }
            m_NativePrintfCallback = null;
            m_RendererInitializationState = RetVal.NotInitialized;
            if (ReferenceEquals(m_ViewerWithLastMouseEvents, this))
            {
                m_ViewerWithLastMouseEvents = null;
            }
            InvokeOnViewerInitializationStateChanged(OnViewerInitializationState.UninitializingFinished);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets the native viewer of this control and keeps the registry of native viewers in step:
        /// the old pointer leaves it, the new one enters it and gets the next call number.
        /// </summary>
        private unsafe void setViewerNative(MelsaRen.Viewer* nativeViewer)
        {
            lock (g_NativeViewersToDotNetViewers)
            {
                if (m_pViewer != null)
                {
                    g_NativeViewersToDotNetViewers.Remove((IntPtr)m_pViewer);
                }
                m_pViewer = nativeViewer;
                if (nativeViewer != null)
                {
                    g_NativeViewersToDotNetViewers[(IntPtr)nativeViewer] = new WeakReferenceT<Viewer>(this, false);
                    m_setViewerNativeGlobalCallNumber = Interlocked.Increment(ref g_setViewerNativeGlobalCallNumber);
                }
            }
        }

        /// <summary>
        /// Dispose(true): releases the native viewer, the scene's objects and the players; runs
        /// once and raises DisposingFinished.
        /// </summary>
        private void Dispose_internalCS()
        {
            if (m_IsDisposed)
            {
                return;
            }
            m_IsDisposed = true;
            Uninitialize();
            ClearScene();
            m_viewAnimationPlayer?.Dispose();
            m_viewAnimationPlayer = null;
            m_sphereAnimationPlayer?.Dispose();
            m_sphereAnimationPlayer = null;
            m_camera?.Dispose();
            m_camera = null;
            components?.Dispose();
            m_IsDisposedFinished = true;
            InvokeOnViewerInitializationStateChanged(OnViewerInitializationState.DisposingFinished);
        }

        /// <summary>
        /// Finalizer path: only the native viewer is released; managed objects may be gone.
        /// </summary>
        private unsafe void finalize_internalCS()
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            if (nativeViewer != null)
            {
                setViewerNative(null);
                Module1.Viewer_Destroy(nativeViewer);
            }
            m_IsDisposed = true;
        }

        #endregion

        #region draw loop

        /// <summary>
        /// In idle mode the draw timer runs at the slow idle rate; any input ends idle mode.
        /// </summary>
        public bool IdleMode
        {
            get
            {
                return m_IdleMode;
            }
            set
            {
                if (m_IdleMode == value)
                {
                    return;
                }
                m_IdleMode = value;
                ulong now = (ulong)m_AnimationClock.ElapsedMilliseconds;
                if (value)
                {
                    m_LastIdleModeSwitchedOn = now;
                }
                else
                {
                    m_LastIdleModeSwitchedOff = now;
                }
                timerCallNativeDraw.Interval = Math.Max(1, value ? m_RefreshTimeInMillisecondsIdleModeOn : m_RefreshTimeInMillisecondsIdleModeOff);
            }
        }

        /// <summary>
        /// Draws at once (unless drawing is suppressed) and leaves idle mode.
        /// </summary>
        public void EnforceDrawNow()
        {
            if (!IsInitialized || m_DuringEnforceDrawNow.Value > 0)
            {
                return;
            }
            m_DuringEnforceDrawNow.Increment();
            try
            {
                IdleMode = false;
                do_native_draw(true, m_DoEventsDuringForcedDraws);
                m_LastEnforceDrawDone.Value = Environment.TickCount;
            }
            finally
            {
                m_DuringEnforceDrawNow.Decrement();
            }
        }

        /// <summary>
        /// Asks for a draw on the next timer tick.
        /// </summary>
        public unsafe void EnforceDrawSoon()
        {
            if (!IsInitialized)
            {
                return;
            }
            m_EnforceUpdateNow.Value = 1;
            IdleMode = false;
        }

        /// <summary>
        /// Marks the last frame as outdated; it is redrawn when the timer next draws.
        /// </summary>
        public unsafe void EnforceDrawLater()
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            if (nativeViewer != null)
            {
                Module1.Viewer_InvalidateLastRenderResult(nativeViewer, true, -1, -1, -1);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The draw timer: plays the view and marker animations, then draws when something changed
        /// (or always while forced), and drops to idle mode when nothing did.
        /// </summary>
        private void timerCallNativeDraw_Tick(object sender, EventArgs e)
        {
            if (!IsInitialized || m_IsDisposed)
            {
                return;
            }
            ulong now = (ulong)m_AnimationClock.ElapsedMilliseconds;
            m_timerCallNativeDraw_Tick = now;
            bool animating = PlayViewAnimation(now);
            animating |= PlaySphereAnimation(now);
            bool forced = m_EnforceUpdateNow.Value != 0 || m_AlwaysForceRedraw.Value > 0 || m_AlwaysRedrawForBenchmarks;
            m_EnforceUpdateNow.Value = 0;
            if (animating)
            {
                IdleMode = false;
            }
            bool drawn = do_native_draw(forced || animating, false);
            if (!drawn && !animating && !forced)
            {
                IdleMode = true;
            }
        }

        /// <summary>
        /// Advances the view animation and applies its frame; at the end the final frame is applied
        /// and OnViewerAnimateFinished raised. True while an animation runs.
        /// </summary>
        private bool PlayViewAnimation(ulong now)
        {
            Player player = m_viewAnimationPlayer;
            if (player == null)
            {
                return false;
            }
            lock (player)
            {
                if (!player.IsPlaying() || m_AnimateFromActive)
                {
                    return false;
                }
                FrameSet endFrames = player.FramesAtEnd();
                m_AnimateInsideFinishingNowOrAnimate++;
                try
                {
                    player.RenderFrames(now);
                    Frame frame = player.IsPlaying() ? player.FramesAt(now)?.Get(this, VelneBex.Animation.ValueType.MATRIX) : endFrames?.Get(this, VelneBex.Animation.ValueType.MATRIX);
                    if (frame is ViewerFrame viewerFrame)
                    {
                        viewerFrame.ApplyViewToViewer(this);
                        raise_OnAnimationPlayerFrame(now);
                    }
                    if (!player.IsPlaying())
                    {
                        InvokeOnViewerAnimateFinished(false);
                    }
                }
                finally
                {
                    m_AnimateInsideFinishingNowOrAnimate--;
                }
                return true;
            }
        }

        /// <summary>
        /// Advances the marker animation of AnimateSphere: the marker keeps its place and is scaled
        /// so that its radius is m_sphereAnimationStartRadius times the frame's zoom.
        /// </summary>
        private bool PlaySphereAnimation(ulong now)
        {
            Player player = m_sphereAnimationPlayer;
            SphereObject marker = m_sphereMarkerForAnimation;
            if (player == null || !player.IsPlaying())
            {
                return false;
            }
            FrameSet endFrames = player.FramesAtEnd();
            player.RenderFrames(now);
            Frame frame = player.IsPlaying() ? player.FramesAt(now)?.Get(this, VelneBex.Animation.ValueType.MATRIX) : endFrames?.Get(this, VelneBex.Animation.ValueType.MATRIX);
            if (frame is ViewerFrame viewerFrame && marker != null && !marker.IsDisposedViewerObject)
            {
                // The frame's matrix is the marker's MatrixFromWorld at the start; its mesh has
                // the start radius, so scaling by the zoom gives start radius x zoom.
                Matrix4 scale = Matrix4.Identity;
                scale[0] = viewerFrame.Zoom;
                scale[5] = viewerFrame.Zoom;
                scale[10] = viewerFrame.Zoom;
                marker.MatrixToWorld = scale * viewerFrame.ViewMatrix.Inverse();
            }
            return true;
        }

        /// <summary>
        /// One native draw: skipped while drawing is suppressed, hibernating or already drawing.
        /// forceRedraw marks the last frame outdated first; doEvents lets queued window messages
        /// run afterwards. True when a frame was drawn; raises OnBeginFrame and OnFinishedFrame
        /// around it, and for a drawn frame before OnFinishedFrame OnViewerDrawingAfterInput (the
        /// first frame after mouse or key input), OnViewerDrawingViewChanged and
        /// OnViewerDrawingScreenMatrixChanged (view or screen matrix not as in the last frame).
        /// </summary>
        private unsafe bool do_native_draw(bool forceRedraw, bool doEvents)
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            if (nativeViewer == null || SuppressDraw || m_ViewerIsDrawingRightNow || !Visible)
            {
                return false;
            }
            if (forceRedraw)
            {
                Module1.Viewer_InvalidateLastRenderResult(nativeViewer, true, -1, -1, -1);
            }
            bool drawn;
            m_ViewerIsDrawingRightNow = true;
            try
            {
                raise_OnBeginFrame(this);
                drawn = Module1.Viewer_Draw(nativeViewer, 0L);
                if (drawn)
                {
                    if (Module1.Viewer_GetDrawnAfterInput(nativeViewer))
                    {
                        InvokeOnViewerDrawingAfterInput();
                    }
                    if (Module1.Viewer_GetDrawnViewChanged(nativeViewer))
                    {
                        InvokeOnViewerDrawingViewChanged();
                    }
                    if (Module1.Viewer_GetDrawnScreenMatrixChanged(nativeViewer))
                    {
                        InvokeOnViewerDrawingScreenMatrixChanged();
                    }
                    raise_OnFinishedFrame(this);
                }
            }
            finally
            {
                m_ViewerIsDrawingRightNow = false;
            }
            if (drawn && m_ViewerSharingChildrenAutoEnforceDrawMode > 0)
            {
                ViewerSharingChildrenEnforceDraw(m_ViewerSharingChildrenAutoEnforceDrawMode);
            }
            if (doEvents)
            {
                Application.DoEvents();
            }
            GC.KeepAlive(this);
            return drawn;
        }

        private void ViewerDotNet_Paint(object sender, PaintEventArgs e)
        {
            if (IsInitialized)
            {
                do_native_draw(true, false);
            }
            else
            {
                e.Graphics.Clear(BackColor);
            }
        }

        /// <summary>
        /// The native viewport follows the client size; a zero size (minimized) is not passed on.
        /// </summary>
        private unsafe void ViewerDotNet_Resize(object sender, EventArgs e)
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            Size size = ClientSize;
            if (nativeViewer == null || size.Width <= 0 || size.Height <= 0)
            {
                m_ViewerDotNetResizeUpdatePending = nativeViewer == null ? null : true;
                return;
            }
            Module1.Viewer_SetViewportSize(nativeViewer, size.Width, size.Height);
            m_ViewerDotNetResizeUpdatePending = false;
            IdleMode = false;
            EnforceDrawSoon();
            GC.KeepAlive(this);
        }

        protected override unsafe void OnBackColorChanged(EventArgs e)
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            if (nativeViewer != null)
            {
                Module1.Viewer_SetBackgroundColor(nativeViewer, BackColor);
                EnforceDrawSoon();
            }
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// A mouse message over an overlay control belongs to the overlay; everything else is
        /// Ignored and goes on to the viewer.
        /// </summary>
        private RetVal OnNotifyMessageToOverlays(Message msg)
        {
            const int WM_MOUSEFIRST = 0x0200, WM_MOUSELAST = 0x020E;
            if (m_OverlayRenderControls == null || m_OverlayRenderControls.Count == 0 || msg.Msg < WM_MOUSEFIRST || msg.Msg > WM_MOUSELAST)
            {
                return RetVal.Ignored;
            }
            long lParam = msg.LParam.ToInt64();
            Point point = new Point((short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF));
            return GetOverlayControlAtPoint(point, false) != null ? RetVal.Success : RetVal.Ignored;
        }

        #endregion

        #region DrawToImage

        private unsafe Image DrawToImage_Internal(int imageWidthInPixels, int imageHeightInPixels, bool saveAlphaChannel)
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            if (nativeViewer == null)
            {
                return null;
            }
            Bitmap bmp = Module1.Viewer_DrawToImage(nativeViewer, imageWidthInPixels, imageHeightInPixels, saveAlphaChannel, drawToImageEnforceClearColorAlphaToZero);
            GC.KeepAlive(this);
            return bmp;
        }

        /// <summary>The image in the size of the control.</summary>
        private Image DrawToImage_Internal(bool saveAlphaChannel)
        {
            return DrawToImage_Internal(ClientSize.Width, ClientSize.Height, saveAlphaChannel);
        }

        /// <summary>
        /// The scene seen orthographically across the rectangle bottomLeft, bottomLeft + right,
        /// bottomLeft + up, looking along right x up reversed: horizontalResolution pixels wide and
        /// as high as the rectangle's aspect gives, at most maximumVerticalResolution (0: no
        /// limit). The camera is put back afterwards when restoreProjectionSettingsAndMatrices is
        /// set.
        /// </summary>
        private Image DrawToImage_Internal(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution, bool restoreProjectionSettingsAndMatrices, int maximumVerticalResolution, bool saveAlphaChannel)
        {
            double width = right.Length;
            double height = up.Length;
            if (!(width > 0) || !(height > 0) || horizontalResolution <= 0 || m_camera == null)
            {
                return null;
            }
            int verticalResolution = Math.Max(1, (int)Math.Round(horizontalResolution * height / width));
            if (maximumVerticalResolution > 0 && verticalResolution > maximumVerticalResolution)
            {
                verticalResolution = maximumVerticalResolution;
            }
            CameraUtils.TemporaryViewSetupGuard guard = restoreProjectionSettingsAndMatrices ? new CameraUtils.TemporaryViewSetupGuard(Camera) : null;
            try
            {
                Vec3 center = bottomLeft + right * 0.5 + up * 0.5;
                Vec3 xAxis = right / width;
                Vec3 yAxis = up / height;
                Vec3 zAxis = xAxis.Cross(yAxis);
                Camera.SetViewMode(ViewerCamera.ViewMode.Orthographic, false);
                double distance = Math.Max(width, height);
                SetViewMatrixUnchecked(Matrix4.TransformationToCoordinateSystem(xAxis, yAxis, zAxis, center + zAxis * distance).Inverse());
                SetViewCenter(center);
                ViewHeight = height;
                return DrawToImage_Internal(horizontalResolution, verticalResolution, saveAlphaChannel);
            }
            finally
            {
                guard?.Dispose();
            }
        }

        #endregion

        #region scene

        /// <summary>
        /// Puts an object of this viewer into the scene: it is shown and its add events are
        /// raised (the viewer's OnAddObject, then the object's own). An object of another viewer or
        /// a disposed one is refused.
        /// </summary>
        public RetVal AddObject(ViewerObject obj)
        {
            if (obj == null)
            {
                return RetVal.NullPointerError;
            }
            if (obj.IsDisposedViewerObject || !ReferenceEquals(obj.Viewer, this))
            {
                return RetVal.Failed;
            }
            lock (m_ViewerObjectsAddedToViewer)
            {
                if (m_ViewerObjectsAddedToViewer.ContainsKey(obj))
                {
                    return RetVal.Ignored;
                }
                m_ViewerObjectsAddedToViewer.Add(obj, true);
            }
            raise_OnAddObject(obj);
            obj.InvokeOnAddObjectToViewerEvent();
            EnforceDrawSoon();
            GC.KeepAlive(this);
            return RetVal.Success;
        }

        /// <summary>
        /// Takes an object out of the scene and raises the remove events; with disposeObject the
        /// object is disposed afterwards. An object not in the scene is Ignored (and still
        /// disposed when asked).
        /// </summary>
        public RetVal RemoveObject(ViewerObject obj, bool disposeObject)
        {
            if (obj == null)
            {
                return RetVal.NullPointerError;
            }
            bool removed;
            lock (m_ViewerObjectsAddedToViewer)
            {
                removed = m_ViewerObjectsAddedToViewer.Remove(obj);
            }
            if (removed)
            {
                m_pInfo.m_PickableObjects.Remove(obj);
                m_ObjectsUnderCursor?.RemoveAll(info => ReferenceEquals(info.ViewerObject, obj));
                m_ObjectsUnderCursorConsideringRenderDepthOffset?.RemoveAll(info => ReferenceEquals(info.ViewerObject, obj));
                raise_OnRemoveObject(obj);
                obj.InvokeOnRemoveObjectFromViewerEvent();
                EnforceDrawSoon();
            }
            if (disposeObject)
            {
                obj.Dispose();
            }
            GC.KeepAlive(this);
            return removed ? RetVal.Success : RetVal.Ignored;
        }

        public bool IsAddedObject(ViewerObject obj)
        {
            if (obj == null || m_ViewerObjectsAddedToViewer == null)
            {
                return false;
            }
            lock (m_ViewerObjectsAddedToViewer)
            {
                return m_ViewerObjectsAddedToViewer.ContainsKey(obj);
            }
        }

        /// <summary>Scale bar settings of the scene; ClearScene starts a fresh one.</summary>
        public ScaleSettings ScaleSettings
        {
            get
            {
                return m_ScaleSettings;
            }
            set
            {
                m_ScaleSettings = value;
            }
        }

        /// <summary>
        /// The gradient behind the scene. Kept as set: the renderer stand-in draws the plain
        /// background colour.
        /// </summary>
        public BackgroundGradient BackgroundGradient
        {
            get
            {
                return m_BackgroundGradient;
            }
            set
            {
                m_BackgroundGradient = value;
                EnforceDrawSoon();
            }
        }

        #endregion

        #region camera and view

        /// <summary>The camera of this viewer; null before the first Initialize.</summary>
        public ViewerCamera Camera
        {
            get
            {
                return m_camera;
            }
        }

        /// <summary>
        /// World to camera: the camera sits at the origin looking down -Z with +Y up (row vectors,
        /// translation in row 3). Identity without a camera. Setting finishes a running animation
        /// first (unless AnimateFrom is recording); the focal distance is kept.
        /// </summary>
        public Matrix4 ViewMatrix
        {
            get
            {
                return m_camera != null ? m_camera.GetRenderMatrix() : Matrix4.Identity;
            }
            set
            {
                if (!m_AnimateFromActive && m_AnimateInsideFinishingNowOrAnimate == 0)
                {
                    AnimateFinishNow();
                }
                SetViewMatrixUnchecked(value);
            }
        }

        /// <summary>
        /// Sets the view matrix without touching animations: the eye goes to the matrix's origin,
        /// the view direction and up vector to its -Z and +Y axes, and the centre stays at the
        /// current focal distance in front of the eye.
        /// </summary>
        private unsafe void SetViewMatrixUnchecked(Matrix4 viewMatrix)
        {
            MelsaRen.CameraObject* camera = m_camera != null ? m_camera.GetNative() : null;
            if (camera == null)
            {
                return;
            }
            Matrix4 cameraToWorld = viewMatrix.Inverse();
            Vec3 eye = cameraToWorld.Mult(Vec3.Zero);
            Vec3 direction = cameraToWorld.MultDirMatrix(new Vec3(0.0, 0.0, -1.0)).GetNormalized();
            Vec3 up = cameraToWorld.MultDirMatrix(new Vec3(0.0, 1.0, 0.0));
            if (eye.isNaN_Or_Infinity || direction.isNaN_Or_Infinity || up.isNaN_Or_Infinity)
            {
                return;
            }
            double distance = Module1.CameraObject_GetImagePlaneDistanceToFocalPoint(camera);
            SetLookAt(camera, eye, eye + direction * distance, up);
            EnforceDrawSoon();
            GC.KeepAlive(this);
        }

        private static unsafe bool SetLookAt(MelsaRen.CameraObject* camera, Vec3 eye, Vec3 center, Vec3 up)
        {
            float* e = stackalloc float[3] { (float)eye.x, (float)eye.y, (float)eye.z };
            float* c = stackalloc float[3] { (float)center.x, (float)center.y, (float)center.z };
            float* u = stackalloc float[3] { (float)up.x, (float)up.y, (float)up.z };
            return Module1.CameraObject_SetLookAt(camera, e, c, u);
        }

        private static unsafe Vec3 GetCameraVector(MelsaRen.CameraObject* camera, int which)
        {
            float* v = stackalloc float[3];
            if (which == 0)
            {
                Module1.CameraObject_GetEye(camera, v);
            }
            else if (which == 1)
            {
                Module1.CameraObject_GetCenter(camera, v);
            }
            else if (which == 2)
            {
                Module1.CameraObject_GetUp(camera, v);
            }
            else
            {
                Module1.CameraObject_GetViewDirection(camera, v);
            }
            return new Vec3(v[0], v[1], v[2]);
        }

        /// <summary>The point the camera looks at and rotates around; NaN without a camera.</summary>
        public unsafe Vec3 ViewCenter
        {
            get
            {
                MelsaRen.CameraObject* camera = m_camera != null ? m_camera.GetNative() : null;
                Vec3 ret = camera != null ? GetCameraVector(camera, 1) : Vec3.NaN;
                GC.KeepAlive(this);
                return ret;
            }
        }

        /// <summary>
        /// The eye stays and looks at center, which becomes the focal point (the callers set the
        /// view matrix first and then give the centre that view looks at).
        /// </summary>
        public unsafe void SetViewCenter(Vec3 center)
        {
            MelsaRen.CameraObject* camera = m_camera != null ? m_camera.GetNative() : null;
            if (camera == null || center.isNaN_Or_Infinity)
            {
                return;
            }
            SetLookAt(camera, GetCameraVector(camera, 0), center, GetCameraVector(camera, 2));
            EnforceDrawSoon();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The unit direction the camera looks in. Setting turns the camera around the centre; the
        /// up vector is kept as far as it is not along the new direction.
        /// </summary>
        public unsafe Vec3 ViewDirection
        {
            get
            {
                MelsaRen.CameraObject* camera = m_camera != null ? m_camera.GetNative() : null;
                Vec3 ret = camera != null ? GetCameraVector(camera, 3) : Vec3.NaN;
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                MelsaRen.CameraObject* camera = m_camera != null ? m_camera.GetNative() : null;
                Vec3 direction = value.GetNormalized();
                if (camera == null || direction.isNaN_Or_Infinity || direction.Length == 0.0)
                {
                    return;
                }
                Vec3 center = GetCameraVector(camera, 1);
                Vec3 up = GetCameraVector(camera, 2);
                if (up.Cross(direction).Length < 1e-6)
                {
                    up = Math.Abs(direction.z) < 0.9 ? new Vec3(0.0, 0.0, 1.0) : new Vec3(0.0, 1.0, 0.0);
                }
                double distance = Module1.CameraObject_GetImagePlaneDistanceToFocalPoint(camera);
                SetLookAt(camera, center - direction * distance, center, up);
                EnforceDrawSoon();
                GC.KeepAlive(this);
            }
        }

        /// <summary>The eye position; NaN without a camera.</summary>
        public Vec3 ViewPosition
        {
            get
            {
                return m_camera != null ? m_camera.GetViewPosition() : Vec3.NaN;
            }
        }

        /// <summary>
        /// The orthographic zoom (1: the view width the camera started with); NaN without a camera.
        /// </summary>
        public double ZoomFactor
        {
            get
            {
                return m_camera != null ? m_camera.GetOrthographicZoomFactor() : double.NaN;
            }
            set
            {
                if (m_camera != null && value > 0.0)
                {
                    m_camera.SetOrthographicZoomFactor(value);
                    EnforceDrawSoon();
                }
            }
        }

        /// <summary>
        /// Fits the view to the world box of the visible objects of the scene; nothing happens for
        /// an empty scene.
        /// </summary>
        public unsafe void ZoomToFullScene()
        {
            ZoomToBox(GetVisibleSceneBox());
        }

        /// <summary>
        /// Fits the view to a world box (the centre moves to the box centre); an empty box changes
        /// nothing.
        /// </summary>
        private unsafe void ZoomToBox(ABox3 box)
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            if (nativeViewer == null || box.IsEmpty)
            {
                return;
            }
            float* min = stackalloc float[3] { (float)box.Min.x, (float)box.Min.y, (float)box.Min.z };
            float* max = stackalloc float[3] { (float)box.Max.x, (float)box.Max.y, (float)box.Max.z };
            Module1.Viewer_ZoomToBox(nativeViewer, min, max);
            EnforceDrawSoon();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Fits the view to an object, seen along viewDirection (a zero vector keeps the current
        /// direction). With makeSoSmallThatAnyRotationIsInView the box fitted is the cube around
        /// the object's bounding sphere, so turning the view never takes the object out of it.
        /// </summary>
        public void ZoomToObject(ViewerObject obj, bool makeSoSmallThatAnyRotationIsInView, Vec3 viewDirection)
        {
            if (obj == null)
            {
                return;
            }
            if (!viewDirection.isNaN_Or_Infinity && viewDirection.Length > 0.0)
            {
                ViewDirection = viewDirection;
            }
            ABox3 box = obj.BoundingBox;
            if (box.IsEmpty)
            {
                return;
            }
            if (makeSoSmallThatAnyRotationIsInView)
            {
                Vec3 center = box.Center;
                double radius = (box.Max - box.Min).Length * 0.5;
                Vec3 r = new Vec3(radius, radius, radius);
                box = new ABox3(center - r, center + r);
            }
            ZoomToBox(box);
        }

        /// <summary>
        /// Widens the view (around its centre) until every corner of box is inside it; a view
        /// that already shows the box stays. False for an empty box, without a camera, or when a
        /// corner lies behind the eye of a perspective view.
        /// </summary>
        public unsafe bool ZoomOutUntilFullyVisible(OBox3 box)
        {
            MelsaRen.CameraObject* camera = m_camera != null ? m_camera.GetNative() : null;
            Matrix4 fromStandardBox = box.MatrixFromStandardBox;
            if (camera == null || fromStandardBox[15] == 0.0)
            {
                return false;
            }
            bool perspective = Module1.CameraObject_GetPerspectiveViewMode(camera);
            double focalDistance = Module1.CameraObject_GetImagePlaneDistanceToFocalPoint(camera);
            Matrix4 viewMatrix = ViewMatrix;
            double neededHalfWidth = 0.0;
            double neededHalfHeight = 0.0;
            for (int corner = 0; corner < 8; corner++)
            {
                Vec3 p = viewMatrix.Mult(fromStandardBox.Mult(new Vec3((corner & 1) != 0 ? 1.0 : -1.0, (corner & 2) != 0 ? 1.0 : -1.0, (corner & 4) != 0 ? 1.0 : -1.0)));
                double scale = 1.0;
                if (perspective)
                {
                    if (p.z >= 0.0)
                    {
                        return false;
                    }
                    // Projected onto the plane of the centre.
                    scale = focalDistance / -p.z;
                }
                neededHalfWidth = Math.Max(neededHalfWidth, Math.Abs(p.x) * scale);
                neededHalfHeight = Math.Max(neededHalfHeight, Math.Abs(p.y) * scale);
            }
            double aspect = Module1.CameraObject_GetAspectRatio(camera);
            double neededWidth = 2.0 * Math.Max(neededHalfWidth, neededHalfHeight * aspect);
            if (neededWidth > ViewWidth)
            {
                ViewWidth = neededWidth;
            }
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Whether the renderer can draw the outline effect: it needs shader support, which the
        /// renderer reports once it knows it.
        /// </summary>
        public unsafe bool OutlineSupported
        {
            get
            {
                MelsaRen.Viewer* nativeViewer = m_pViewer;
                MelsaRen.Renderer* renderer = nativeViewer != null ? Module1.Viewer_GetRenderer(nativeViewer) : null;
                bool ret = renderer != null && Module1.Renderer_HasShaderSupport(renderer) == true;
                GC.KeepAlive(this);
                return ret;
            }
        }

        private ABox3 GetVisibleSceneBox()
        {
            ABox3 box = ABox3.EmptyBox;
            foreach (ViewerObject viewerObject in ViewerObjects)
            {
                if (!viewerObject.Visible)
                {
                    continue;
                }
                ABox3 objectBox = viewerObject.BoundingBox;
                if (!objectBox.IsEmpty)
                {
                    box.ExtendBy(objectBox.Min);
                    box.ExtendBy(objectBox.Max);
                }
            }
            return box;
        }

        /// <summary>
        /// The extent of the visible scene along direction, measured from point: the smallest and
        /// largest distance along the unit direction of the corners of the objects' world boxes.
        /// (0, 0) for an empty scene or a zero direction.
        /// </summary>
        public MinMaxDouble GetSceneSizeFromPointInDirection(Vec3 point, Vec3 direction)
        {
            Vec3 unit = direction.GetNormalized();
            double min = double.PositiveInfinity;
            double max = double.NegativeInfinity;
            if (!unit.isNaN_Or_Infinity && unit.Length > 0.0)
            {
                foreach (ViewerObject viewerObject in ViewerObjects)
                {
                    if (!viewerObject.Visible)
                    {
                        continue;
                    }
                    ABox3 box = viewerObject.BoundingBox;
                    if (box.IsEmpty)
                    {
                        continue;
                    }
                    for (int corner = 0; corner < 8; corner++)
                    {
                        Vec3 p = new Vec3((corner & 1) != 0 ? box.Max.x : box.Min.x, (corner & 2) != 0 ? box.Max.y : box.Min.y, (corner & 4) != 0 ? box.Max.z : box.Min.z);
                        double d = (p - point).Dot(unit);
                        min = Math.Min(min, d);
                        max = Math.Max(max, d);
                    }
                }
            }
            return min <= max ? new MinMaxDouble(min, max) : new MinMaxDouble(0.0, 0.0);
        }

        /// <summary>
        /// The definition as this viewer allows it: without perspective it becomes orthographic,
        /// without the image viewer mode plain perspective, without frustum offsets the offset is
        /// zero. The given definition is not changed.
        /// </summary>
        private ViewDefinition RestrictViewDefinitionToSettings(ViewDefinition value)
        {
            ViewDefinition.PerspectiveProjectionSettings perspective = value.PerspectiveSettings;
            if (perspective == null)
            {
                return value;
            }
            ViewDefinition restricted = new ViewDefinition
            {
                ViewMatrix = value.ViewMatrix,
                ViewCenter = value.ViewCenter,
                ZoomFactor = value.ZoomFactor,
                ViewWidth = value.ViewWidth,
                ViewHeight = value.ViewHeight,
            };
            if (!m_viewDefinitionAllowPerspectiveMode)
            {
                return restricted;
            }
            restricted.PerspectiveSettings = new ViewDefinition.PerspectiveProjectionSettings
            {
                ViewMode = perspective.ViewMode == ViewerCamera.ViewMode.PerspectiveImageViewer && !m_viewDefinitionAllowPerspectiveImageViewerMode ? ViewerCamera.ViewMode.Perspective : perspective.ViewMode,
                HorizontalFov = perspective.HorizontalFov,
                ViewFrustumOffset = m_viewDefinitionAllowFrustumOffset ? perspective.ViewFrustumOffset : Vec3.Zero,
            };
            return restricted;
        }

        /// <summary>
        /// The current view turned to the given axes: the camera looks along viewDirection at
        /// viewCenter from the current focal distance, with axisRight and axisUp across the screen.
        /// Zoom and extents are the current ones.
        /// </summary>
        public ViewDefinition ViewDefinitionCreateForCustomViewAxes(Vec3 axisRight, Vec3 axisUp, Vec3 viewDirection, Vec3 viewCenter)
        {
            ViewDefinition definition = ViewDefinition;
            Vec3 direction = viewDirection.GetNormalized();
            double distance = m_camera != null ? m_camera.GetImagePlaneDistanceToFocalPoint() : 0.0;
            Vec3 eye = viewCenter - direction * distance;
            definition.ViewMatrix = Matrix4.TransformationToCoordinateSystem(axisRight.GetNormalized(), axisUp.GetNormalized(), -direction, eye).Inverse();
            definition.ViewCenter = viewCenter;
            return definition;
        }

        /// <summary>The start of an AnimateFrom/AnimateTo pair: the current view.</summary>
        private void SetAnimateFromStateFromCurrentView()
        {
            m_AnimateFromViewMatrix = ViewMatrix;
            m_AnimateFromZoomFactor = ZoomFactor;
            if (m_camera != null)
            {
                m_AnimateFromViewMode = m_camera.GetViewMode();
                m_AnimateFromFOV = m_camera.GetPerspectiveViewFOV();
                m_AnimateFromFrustumOffset = m_camera.GetViewFrustumOffset();
            }
        }

        /// <summary>
        /// The screen resolution (dots per inch) of the window, or of the screen for IntPtr.Zero.
        /// </summary>
        public static void GetDPISettings(out double dpiX, out double dpiY, IntPtr windowHandle)
        {
            using (Graphics graphics = Graphics.FromHwnd(windowHandle))
            {
                dpiX = graphics.DpiX;
                dpiY = graphics.DpiY;
            }
        }

        #endregion

        #region clip planes

        /// <summary>The IDs of the view clip planes, enabled or not.</summary>
        public unsafe List<int> ViewClipPlaneIDs
        {
            get
            {
                List<int> result = new List<int>();
                MelsaRen.Viewer* nativeViewer = m_pViewer;
                if (nativeViewer == null)
                {
                    return result;
                }
                int* ids = stackalloc int[Module1.MaxViewClipPlanes];
                int count = Math.Min(Module1.Viewer_GetViewClipPlaneIDs(nativeViewer, ids, Module1.MaxViewClipPlanes), Module1.MaxViewClipPlanes);
                for (int i = 0; i < count; i++)
                {
                    result.Add(ids[i]);
                }
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>The plane of an ID; a plane with NaN normal when there is none.</summary>
        public unsafe CPlane get_ViewClipPlanes(int planeID)
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            float* plane = stackalloc float[4];
            if (nativeViewer == null || !Module1.Viewer_GetViewClipPlane(nativeViewer, planeID, plane))
            {
                return new CPlane(Vec3.NaN, double.NaN);
            }
            GC.KeepAlive(this);
            return new CPlane(new Vec3(plane[0], plane[1], plane[2]), plane[3]);
        }

        /// <summary>Sets (or adds, enabled) the plane of an ID; a zero normal is refused.</summary>
        public unsafe void set_ViewClipPlanes(int planeID, CPlane plane)
        {
            MelsaRen.Viewer* nativeViewer = m_pViewer;
            if (nativeViewer != null)
            {
                Module1.Viewer_SetViewClipPlane(nativeViewer, planeID, (float)plane.Normal.x, (float)plane.Normal.y, (float)plane.Normal.z, (float)plane.Distance);
                EnforceDrawSoon();
            }
            GC.KeepAlive(this);
        }

        #endregion

        public partial class SuppressDrawLock
        {
            /// <summary>
            /// Suppresses drawing of the viewer until disposed. A non-negative timeout waits up to
            /// that many milliseconds for a draw in progress to end; onDisposeBehaviour says how the
            /// viewer draws again when the last lock goes.
            /// </summary>
            public SuppressDrawLock(Viewer viewer, int waitForAllDrawingToBeFinishedTimeout, OnDisposeBehaviour onDisposeBehaviour)
            {
                DisposeBehaviour = onDisposeBehaviour;
                if (viewer == null)
                {
                    return;
                }
                m_viewerRef = new WeakReference(viewer);
                viewer.m_SuppressDraw.Increment();
                if (waitForAllDrawingToBeFinishedTimeout >= 0)
                {
                    Stopwatch waited = Stopwatch.StartNew();
                    while (viewer.m_ViewerIsDrawingRightNow && waited.ElapsedMilliseconds < waitForAllDrawingToBeFinishedTimeout)
                    {
                        Thread.Sleep(1);
                    }
                }
            }

            /// <summary>
            /// Gives the lock back once (later calls do nothing); when no other lock is left the
            /// viewer draws as DisposeBehaviour says.
            /// </summary>
            private void ReleaseDrawLockState()
            {
                WeakReference viewerRef = m_viewerRef;
                m_viewerRef = null;
                Viewer viewer = viewerRef?.Target as Viewer;
                if (viewer == null)
                {
                    return;
                }
                if (viewer.m_SuppressDraw.Decrement() < 0)
                {
                    viewer.m_SuppressDraw.Value = 0;
                }
                if (viewer.m_SuppressDraw.Value > 0 || viewer.IsDisposed)
                {
                    return;
                }
                switch (DisposeBehaviour)
                {
                    case OnDisposeBehaviour.EnforceDrawNow:
                        viewer.EnforceDrawNow();
                        break;
                    case OnDisposeBehaviour.EnforceDrawSoon:
                        viewer.EnforceDrawSoon();
                        break;
                    case OnDisposeBehaviour.EnforceDrawLater:
                        viewer.EnforceDrawLater();
                        break;
                }
            }
        }

        #region serialization of the viewer's own state

        /// <summary>
        /// The version of the viewer state GetObjectData writes (1: name, description, product
        /// info, background colour and view).
        /// </summary>
        private const float SerializationFileFormatVersionCurrent = 1.0f;

        [NonSerialized]
        private ViewDefinition m_DeserializedViewDefinition;

        private static float SerializationFileFormatVersionMaxSupportedImpl()
        {
            return SerializationFileFormatVersionCurrent;
        }

        /// <summary>
        /// Writes the viewer's own state: its name, description, product info, background colour
        /// and view (matrix, centre, zoom, projection). The scene's objects are not part of it.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            _IsSerializingRightNow++;
            try
            {
                info.AddValue("FileFormatVersion", SerializationFileFormatVersionCurrent);
                info.AddValue("Name", Name);
                info.AddValue("Description", m_pInfo.m_Description);
                info.AddValue("ProductInfo", SerializationProductInfo);
                info.AddValue("BackColor", BackColor.ToArgb());
                ViewDefinition view = ViewDefinition;
                double[] viewMatrix = new double[16];
                for (int i = 0; i < 16; i++)
                {
                    viewMatrix[i] = view.ViewMatrix[i];
                }
                info.AddValue("ViewMatrix", viewMatrix);
                info.AddValue("ViewCenter", new double[] { view.ViewCenter.x, view.ViewCenter.y, view.ViewCenter.z });
                info.AddValue("ZoomFactor", view.ZoomFactor);
                info.AddValue("ViewWidth", view.ViewWidth);
                info.AddValue("ViewHeight", view.ViewHeight);
                ViewDefinition.PerspectiveProjectionSettings perspective = view.PerspectiveSettings;
                info.AddValue("ViewMode", perspective != null ? (int)perspective.ViewMode : (int)ViewerCamera.ViewMode.Orthographic);
                info.AddValue("HorizontalFov", perspective != null ? perspective.HorizontalFov : double.NaN);
                SerializationLastSaveFileFormatVersion = SerializationFileFormatVersionCurrent;
            }
            finally
            {
                _IsSerializingRightNow--;
            }
        }

        /// <summary>
        /// Reads what GetObjectData wrote; the view is applied in OnDeserialization, or when the
        /// viewer starts if it is not running yet.
        /// </summary>
        protected Viewer(SerializationInfo info, StreamingContext context) : this()
        {
            SerializationLastLoadConstructorFinished = false;
            _IsSerializingRightNow++;
            try
            {
                SerializationLastLoadFileFormatVersion = info.GetSingle("FileFormatVersion");
                m_DeserializedControlName = info.GetString("Name");
                m_pInfo.m_Description = info.GetString("Description");
                SerializationProductInfo = info.GetString("ProductInfo");
                BackColor = Color.FromArgb(info.GetInt32("BackColor"));
                double[] viewMatrix = (double[])info.GetValue("ViewMatrix", typeof(double[]));
                double[] viewCenter = (double[])info.GetValue("ViewCenter", typeof(double[]));
                ViewDefinition view = new ViewDefinition
                {
                    ViewCenter = new Vec3(viewCenter[0], viewCenter[1], viewCenter[2]),
                    ZoomFactor = info.GetDouble("ZoomFactor"),
                    ViewWidth = info.GetDouble("ViewWidth"),
                    ViewHeight = info.GetDouble("ViewHeight"),
                };
                Matrix4 matrix = Matrix4.Identity;
                for (int i = 0; i < 16; i++)
                {
                    matrix[i] = viewMatrix[i];
                }
                view.ViewMatrix = matrix;
                ViewerCamera.ViewMode viewMode = (ViewerCamera.ViewMode)info.GetInt32("ViewMode");
                if (viewMode != ViewerCamera.ViewMode.Orthographic)
                {
                    view.PerspectiveSettings = new ViewDefinition.PerspectiveProjectionSettings { ViewMode = viewMode, HorizontalFov = info.GetDouble("HorizontalFov") };
                }
                m_DeserializedViewDefinition = view;
                SerializationLastLoadConstructorFinished = true;
            }
            catch (Exception ex)
            {
                SerializationLastLoadException = ex;
                throw;
            }
            finally
            {
                _IsSerializingRightNow--;
            }
        }

        /// <summary>
        /// Applies the view read by the deserialization constructor once (to a running viewer;
        /// otherwise it waits for Initialize).
        /// </summary>
        public virtual void OnDeserialization(object sender)
        {
            if (_OnDeserializationDidAlreadyRun)
            {
                return;
            }
            _OnDeserializationDidAlreadyRun = true;
            ApplyDeserializedView();
        }

        private void ApplyDeserializedView()
        {
            ViewDefinition view = m_DeserializedViewDefinition;
            if (view != null && IsInitialized)
            {
                m_DeserializedViewDefinition = null;
                ViewDefinition = view;
            }
        }

        /// <summary>
        /// Finds the types of a stream written by another build of this library: names of this
        /// assembly resolve in the running one, whatever version they carry.
        /// </summary>
        private sealed class ViewerDotNetSerializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                System.Reflection.Assembly library = typeof(Viewer).Assembly;
                if (new System.Reflection.AssemblyName(assemblyName).Name == library.GetName().Name)
                {
                    return library.GetType(typeName, true);
                }
                return Type.GetType(typeName + ", " + assemblyName, true);
            }
        }

        #endregion

        #region events without a declaration elsewhere

        public event OnUpdatedContextMenusDisabledDelegate OnUpdatedContextMenusDisabled
        {
            add
            {
                m_OnUpdatedContextMenusDisabledHandler = (OnUpdatedContextMenusDisabledDelegate)Delegate.Combine(m_OnUpdatedContextMenusDisabledHandler, value);
            }
            remove
            {
                m_OnUpdatedContextMenusDisabledHandler = (OnUpdatedContextMenusDisabledDelegate)Delegate.Remove(m_OnUpdatedContextMenusDisabledHandler, value);
            }
        }

        protected void raise_OnUpdatedContextMenusDisabled(bool disabled, bool closeExistingContextMenu)
        {
            m_OnUpdatedContextMenusDisabledHandler?.Invoke(disabled, closeExistingContextMenu);
        }

        #endregion

        #region picking, objects under the cursor, polygon selection cut

        /// <summary>
        /// The nearest hit of the ray on each added object that can be hit there: a mouse collider
        /// (IsMouseCollider not Never), visible (auto-hide and draw style considered) and not fully
        /// transparent (Opacity above 0). Colliders set to IfNothingElseIsUnderMouse count only
        /// when no other object is hit. Nearest first; with consideringRenderDepthOffsetForOrder an
        /// object drawn in front by its render depth offset sorts before the others.
        /// </summary>
        private List<ObjectPartInfo> castRayRespectingMouseColliderStatesVisibilityAndTransparency(Ray mouseRay, bool consideringRenderDepthOffsetForOrder)
        {
            List<ObjectPartInfo> hits = new List<ObjectPartInfo>();
            List<ObjectPartInfo> hitsIfNothingElse = new List<ObjectPartInfo>();
            if (!mouseRay.isValid)
            {
                return hits;
            }
            foreach (ViewerObject obj in ViewerObjects)
            {
                MouseColliderState state = obj.IsMouseCollider;
                if (state == MouseColliderState.Never || !obj.Visible_Consider_AutoHide_And_DrawStyle || !(obj.Opacity > 0.0))
                {
                    continue;
                }
                ObjectPartInfo hit = obj.findMouseRayIntersection(mouseRay);
                if (hit != null)
                {
                    (state == MouseColliderState.IfNothingElseIsUnderMouse ? hitsIfNothingElse : hits).Add(hit);
                }
            }
            if (hits.Count == 0)
            {
                hits = hitsIfNothingElse;
            }
            hits.Sort(consideringRenderDepthOffsetForOrder ? ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOriginWithRenderOffsetWorldUnits : ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOrigin);
            GC.KeepAlive(this);
            return hits;
        }

        /// <summary>
        /// The world ray under the client point (x, y) of this viewer; invalid (NaN) without a
        /// native viewer.
        /// </summary>
        public unsafe Ray MouseRayAtMousePositionInViewer(int clientX, int clientY)
        {
            Ray ray = Module1.Viewer_MouseRay(m_pViewer, clientX, clientY);
            GC.KeepAlive(this);
            return ray;
        }

        /// <summary>
        /// Fills the objects-under-cursor lists for the client point (x, y) and raises the mouse
        /// leave events of the objects no longer under it and the enter events of the new ones
        /// (the object's own, then the viewer's), and OnObjectsUnderCursorChanged when the list
        /// changed.
        /// </summary>
        private void UpdateObjectsUnderCursor(int x, int y)
        {
            List<ObjectPartInfo> before = m_ObjectsUnderCursor;
            List<ObjectPartInfo> now = castRayRespectingMouseColliderStatesVisibilityAndTransparency(MouseRayAtMousePositionInViewer(x, y), false);
            List<ObjectPartInfo> nowByRenderDepthOffset = new List<ObjectPartInfo>(now);
            nowByRenderDepthOffset.Sort(ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOriginWithRenderOffsetWorldUnits);
            m_ObjectsUnderCursor = now;
            m_ObjectsUnderCursorConsideringRenderDepthOffset = nowByRenderDepthOffset;
            bool changed = before.Count != now.Count;
            foreach (ObjectPartInfo part in before)
            {
                if (!now.Exists(p => p.obj == part.obj))
                {
                    ViewerMouseEventArgs args = NewViewerMouseEventArgs(part);
                    part.obj.InvokeOnMouseLeaveObjectEvent(args);
                    raise_OnMouseLeaveObject(args);
                    changed = true;
                }
            }
            for (int i = 0; i < now.Count; i++)
            {
                if (!before.Exists(p => p.obj == now[i].obj))
                {
                    ViewerMouseEventArgs args = NewViewerMouseEventArgs(now[i]);
                    now[i].obj.InvokeOnMouseEnterObjectEvent(args);
                    raise_OnMouseEnterObject(args);
                    changed = true;
                }
                else if (!changed && before[i].obj != now[i].obj)
                {
                    changed = true;
                }
            }
            if (changed)
            {
                raise_OnObjectsUnderCursorChanged(this);
            }
        }

        private static ViewerMouseEventArgs NewViewerMouseEventArgs(ObjectPartInfo part)
        {
            ViewerMouseEventArgs args = new ViewerMouseEventArgs(part);
            args.ModifierKeys = Control.ModifierKeys;
            return args;
        }

        /// <summary>
        /// Raises a mouse move, down or up over the objects under the cursor: first the viewer's
        /// ...BeforeProcessingObjects event (for the nearest part, null when there is none), then,
        /// nearest first, the object's own event and the viewer's. A handler that sets
        /// IgnoreFurtherEvents ends the round. True when it was ended so.
        /// </summary>
        private bool RaiseMouseObjectEvents(Action<ViewerMouseEventArgs> beforeProcessingObjects, Action<ViewerObject, ViewerMouseEventArgs> onObject, Action<ViewerMouseEventArgs> onViewer)
        {
            List<ObjectPartInfo> parts = new List<ObjectPartInfo>(m_ObjectsUnderCursor);
            ViewerMouseEventArgs args = NewViewerMouseEventArgs(parts.Count > 0 ? parts[0] : null);
            beforeProcessingObjects(args);
            if (args.IgnoreFurtherEvents)
            {
                return true;
            }
            foreach (ObjectPartInfo part in parts)
            {
                args = NewViewerMouseEventArgs(part);
                onObject(part.obj, args);
                if (!args.IgnoreFurtherEvents)
                {
                    onViewer(args);
                }
                if (args.IgnoreFurtherEvents)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the menu of the part's object through its GetContextMenuStripContent handlers
        /// (ViewerObject.CreateContextMenuStripContent by default), then the viewer's
        /// GetContextMenuStripContent and OnCreateContextMenu handlers add theirs, and shows it at
        /// the cursor. A null part gives the viewer's entries only; nothing is shown while context
        /// menus are disabled or when the menu stays empty. The former menu is closed.
        /// </summary>
        public void ShowContextMenu(ObjectPartInfo objPart)
        {
            if (ContextMenusDisabled)
            {
                return;
            }
            ContextMenu_CloseLastContextMenu(this, EventArgs.Empty);
            ContextMenuStrip strip = new ContextMenuStrip();
            if (m_ContextMenuToolStripRenderer != null)
            {
                strip.Renderer = m_ContextMenuToolStripRenderer;
            }
            GetContextMenuStripContentEvent objectContent = objPart?.obj?.GetContextMenuStripContent;
            objectContent?.Invoke(strip.Items, objPart);
            raise_GetContextMenuStripContent(strip.Items, objPart);
            raise_OnCreateContextMenu(this, strip.Items);
            if (strip.Items.Count == 0)
            {
                strip.Dispose();
                return;
            }
            Point at = Control.MousePosition;
            bool layoutDone = false;
            raise_OnContextMenuBeforePerformLayout(this, strip, ref at, ref layoutDone);
            if (!layoutDone)
            {
                PerformLayoutOnContextMenu(strip, at);
            }
            raise_OnContextMenuImmediatlyBeforeShow(this, strip, ref at);
            strip.Closed += ContextMenu_OnClosed;
            m_lastContextMenuStripReference = new WeakReference(strip);
            strip.Show(at);
            raise_OnContextMenuShown(strip);
            GC.KeepAlive(this);
        }

        /// <summary>A type is pickable when it has a kind bit of SetPickableObjectTypes' mask.</summary>
        private bool isPickableType(ViewerObjectType type)
        {
            return (type & m_pInfo.m_PickableObjectTypes) != 0;
        }

        /// <summary>
        /// The polygon selection click of a ray under the current camera; null without a camera
        /// or for an invalid ray.
        /// </summary>
        private unsafe PolygonSelectionClick? PolygonSelectionCalculateNext(Ray ray)
        {
            PolygonSelectionClick? click = PolygonSelectionClick.FromRay(m_camera != null ? m_camera.GetNative() : null, ray);
            GC.KeepAlive(this);
            return click;
        }

        /// <summary>The click under the mouse of argsOrNull, or under the cursor when null.</summary>
        private PolygonSelectionClick? PolygonSelectionCalculateNext(MouseEventArgs argsOrNull)
        {
            Point at = argsOrNull != null ? argsOrNull.Location : PointToClient(Control.MousePosition);
            return PolygonSelectionCalculateNext(MouseRayAtMousePositionInViewer(at.X, at.Y));
        }

        /// <summary>
        /// Whether the clicks (and the pending one) draw a straight line (true), a polygon (false)
        /// or no shape (null), by their window positions.
        /// </summary>
        private bool? PolygonSelectionIsHalfPlaneMode(List<PolygonSelectionClick> clicks, PolygonSelectionClick? nextClick)
        {
            List<PolygonSelectionClick> all = clicks != null ? new List<PolygonSelectionClick>(clicks) : new List<PolygonSelectionClick>();
            if (nextClick.HasValue)
            {
                all.Add(nextClick.Value);
            }
            return Module1.PolygonSelection_IsHalfPlaneMode(PolygonSelectionClick.WindowPoints(all));
        }

        /// <summary>
        /// Cuts each affected object along the prism that the clicks' window polygon (in the first
        /// click's screen matrix) sweeps through the view; a straight line of clicks cuts along
        /// its half plane when checkForHalfPlaneCutModeWhereUserMightWantedToDrawAStraightLine is
        /// set. The object keeps the part inside; unless cropInsteadOfCut, the part outside becomes
        /// a new object with the same matrix, added to the viewer and listed under the object.
        /// CutMeshAtPrism with cutMeshAtPrism_surfaceOnly_elseThrough keeps only the surface facing
        /// the viewer inside. An object with nothing inside is left as it is and not listed.
        /// </summary>
        public unsafe Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, bool keepBackupOfAllObjectsSynchronized, int textureCoord, bool cropInsteadOfCut, bool CutMeshAtPrism, bool cutMeshAtPrism_surfaceOnly_elseThrough, bool checkForHalfPlaneCutModeWhereUserMightWantedToDrawAStraightLine, Vec3 viewDir, Vec3 orthogonalVector)
        {
            Dictionary<ViewerObject, List<ViewerObject>> result = new Dictionary<ViewerObject, List<ViewerObject>>();
            if (affectedObjects == null || currentClicks == null || currentClicks.Count < 2)
            {
                return result;
            }
            Matrix4 worldToWindow = currentClicks[0].ScreenMatrix;
            double[] xy = PolygonSelectionClick.WindowPoints(currentClicks);
            bool halfPlane = checkForHalfPlaneCutModeWhereUserMightWantedToDrawAStraightLine && PolygonSelectionIsHalfPlaneMode(currentClicks, null) == true;
            bool frontFacingOnly = CutMeshAtPrism && cutMeshAtPrism_surfaceOnly_elseThrough;
            foreach (ViewerObject obj in affectedObjects)
            {
                if (obj == null || obj.IsDisposedViewerObject || result.ContainsKey(obj))
                {
                    continue;
                }
                MelsaRen.IMesh* inside = Module1.CreateMesh();
                MelsaRen.IMesh* outside = cropInsteadOfCut ? null : Module1.CreateMesh();
                if (Module1.Object3D_PolygonSelectionCut(obj.GetObject3D(), worldToWindow, xy, halfPlane, frontFacingOnly, inside, outside) && inside->GetTriangleCount() > 0)
                {
                    List<ViewerObject> pieces = new List<ViewerObject>();
                    obj.SetMeshContent(inside, false);
                    if (outside != null && outside->GetTriangleCount() > 0)
                    {
                        ViewerObject piece = new ViewerObject(this, MelsaRen.Object3D.Create(outside), false);
                        outside = null;
                        piece.MatrixToWorld = obj.MatrixToWorld;
                        AddObject(piece);
                        pieces.Add(piece);
                    }
                    result.Add(obj, pieces);
                }
                MelsaRen.IMesh.Delete(inside);
                MelsaRen.IMesh.Delete(outside);
            }
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// A weight function shape with its origin at position, turned so that its z axis runs
        /// along direction; a zero direction leaves it unturned.
        /// </summary>
        public WeightFunctionShapeObject AddWeightFunctionShapeObject(Vec3 position, Vec3 direction)
        {
            WeightFunctionShapeObject shapeObject = new WeightFunctionShapeObject(this);
            if (direction.isZeroVector)
            {
                shapeObject.MatrixToWorld = Matrix4.Translation(position);
            }
            else
            {
                Vec3 zAxis = direction.GetNormalized();
                Vec3 xAxis = zAxis.GetOrthogonalVector();
                shapeObject.MatrixToWorld = Matrix4.TransformationToCoordinateSystem(xAxis, zAxis.Cross(xAxis), zAxis, position);
            }
            AddObject(shapeObject);
            GC.KeepAlive(this);
            return shapeObject;
        }

        #endregion

        FreeformSettings m_FreeformSettings = new FreeformSettings { type = FreeformType.None, FixedToFirstObject = true };

        /// <summary>
        /// What a drag on a freeform object does; a new value raises
        /// OnViewerFreeformModePropertiesChanged.
        /// </summary>
        public FreeformSettings FreeformSettings
        {
            get { return m_FreeformSettings; }
            set
            {
                m_FreeformSettings = value;
                raise_OnViewerFreeformModePropertiesChanged(this, EventArgs.Empty);
            }
        }
    }
}
