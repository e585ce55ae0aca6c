namespace VelneBex {
using System;
using System.Media;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Windows.Forms;

/// <summary>
/// DentalRenderer Viewer Object
/// </summary>
public partial class Viewer : UserControl, ISerializable {

    #region ------------------- Public Properties -----------------------

    /// <summary>
    /// Type of Transparency
    /// </summary>
    public unsafe TransparencyRenderMode TransparencyMode {
        get {
            // The native pointer is read once into a local so that the null check and the native
            // calls that follow use the same value.
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is null) {
                // Without a viewer, None is returned and no native call is made.
                return TransparencyRenderMode.None;
            }
            MelsaRen.Renderer* pRenderer = Module1.Viewer_GetRenderer(pThis);
            if(pRenderer is null) {
                // GC.KeepAlive(this) keeps the control reachable until the native call has
                // returned, so it cannot be collected while a raw pointer taken from it is still
                // in use. The early return above needs none because no native call was made there.
                GC.KeepAlive(this);
                return TransparencyRenderMode.None;
            }
            MelsaRen.Renderer.TransparencyRenderMode result = Module1.Renderer_GetTransparencyMode(pRenderer);
            GC.KeepAlive(this);
            // The managed and native enums are converted by numeric value, so their members must
            // keep matching values.
            return (TransparencyRenderMode)result;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is null) {
                // Without a viewer or renderer, the assigned mode is dropped and is not kept for
                // later.
                return;
            }
            MelsaRen.Renderer* pRenderer = Module1.Viewer_GetRenderer(pThis);
            if(pRenderer is null) {
                GC.KeepAlive(this);
                return;
            }
            // The cast relies on the managed and native enum members having the same numeric
            // values.
            Module1.Renderer_SetTransparencyMode(pRenderer, (MelsaRen.Renderer.TransparencyRenderMode)value);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// GPU driver workarounds
    /// </summary>
    public static GpuDriverWorkaroundFlags GpuDriverWorkaroundFlags {
        get {
            // This static property reads and writes a process-wide native setting, not one tied to
            // a single viewer.
            return (GpuDriverWorkaroundFlags)Module1.Renderer_GetRendererBugWorkaroundFlags();
        }
        set {
            Module1.Renderer_SetRendererBugWorkaroundFlags((DentalRenderer.GpuDriverWorkaroundFlags)value);
        }
    }

    /// <summary>
    /// ViewerRendererSettings for new viewers
    /// </summary>
    public static ViewerRendererSettings ViewerRendererSettingsForNewViewers {
        get {
            // This static field is shared by every viewer instance.
            return m_ViewerRendererSettingsForNewViewers;
        }
        set {
            m_ViewerRendererSettingsForNewViewers = value;
        }
    }


    /// <summary>
    /// Tells whether or not the GPU supports shaders
    /// </summary>
    public unsafe bool? HasShaderSupport {
        get {
            MelsaRen.Viewer* pThis = getViewerNative();
            if(pThis is null) {
                // The default of bool? is null. So "no viewer" and "no renderer" both report null,
                // which means shader support is unknown rather than absent.
                return default;
            }
            MelsaRen.Renderer* pRenderer = Module1.Viewer_GetRenderer(pThis);
            if(pRenderer is null) {
                GC.KeepAlive(this);
                return null;
            }
            bool? pResult = Module1.Renderer_HasShaderSupport(pRenderer);
            GC.KeepAlive(this);
            return pResult;
        }
    }

    /// <summary>
    /// ViewerRendererSettings for this viewer
    /// </summary>
    public ViewerRendererSettings ViewerRendererSettingsForThisViewer {
        get {
            return m_ViewerRendererSettingsForThisViewer;
        }
        set {
            m_ViewerRendererSettingsForThisViewer = value;
        }
    }

    public PolygonSelectionMode PolygonSelectionMode {
        get {
            return m_PolygonSelectionMode;
        }
        set {
            // The running selection is finished under the old mode before the new mode is stored.
            // This happens even when the same mode is assigned again.
            if(m_PolygonSelectionMode != PolygonSelectionMode.None) {
                PolygonSelectionModeFinishCurrent(true);
            }
            // The new mode is stored only after the previous selection has been finished.
            m_PolygonSelectionMode = value;
            if(value != PolygonSelectionMode.None) {
                // The user lock is taken only on the first switch away from None. Moving between
                // two non-None modes keeps the existing lock and does not force the view mode
                // again.
                if(m_polygonSelectionViewModeUserLock is null) {
                    m_polygonSelectionViewModeUserLock = Camera.GetViewModeChangeByUserLock();
                    Camera.SetViewMode(ViewerCamera.ViewMode.Orthographic);
                }
            }
            else {
                // Returning to None releases the lock. The field is cleared so the next non-None
                // mode takes a fresh lock and sets orthographic view again.
                m_polygonSelectionViewModeUserLock?.Dispose();
                m_polygonSelectionViewModeUserLock = null;
            }
        }
    }

    public event PolygonSelectionModeDoneEventHandler OnPolygonSelectionModeDone {
        // Synchronized accessors lock on this instance. Combine and Remove return new delegate
        // objects, so a raise that has already copied the field still invokes the old list.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add {
            m_PolygonSelectionModeDoneHandler1 = (PolygonSelectionModeDoneEventHandler)Delegate.Combine(m_PolygonSelectionModeDoneHandler1, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove {
            m_PolygonSelectionModeDoneHandler1 = (PolygonSelectionModeDoneEventHandler)Delegate.Remove(m_PolygonSelectionModeDoneHandler1, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnPolygonSelectionModeDone(Viewer value0, List<PolygonSelectionClick> value1) {
        PolygonSelectionModeDoneEventHandler handler;
        // The field is copied to a local first, so a concurrent remove cannot set it to null
        // between the check and the call.
        handler = m_PolygonSelectionModeDoneHandler1;
        if(handler is not null) handler(value0, value1);
    }

    public event PolygonSelectionModeDoneEventHandler OnPolygonSelectionPolygonDrawingChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add {
            m_PolygonSelectionModeDoneHandler2 = (PolygonSelectionModeDoneEventHandler)Delegate.Combine(m_PolygonSelectionModeDoneHandler2, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove {
            m_PolygonSelectionModeDoneHandler2 = (PolygonSelectionModeDoneEventHandler)Delegate.Remove(m_PolygonSelectionModeDoneHandler2, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnPolygonSelectionPolygonDrawingChanged(Viewer value0, List<PolygonSelectionClick> value1) {
        PolygonSelectionModeDoneEventHandler handler;
        handler = m_PolygonSelectionModeDoneHandler2;
        if(handler is not null) handler(value0, value1);
    }

    public event OnViewerFreeformMovementEventHandler OnViewerFreeformMovement {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add {
            m_OnViewerFreeformMovementHandler = (OnViewerFreeformMovementEventHandler)Delegate.Combine(m_OnViewerFreeformMovementHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove {
            m_OnViewerFreeformMovementHandler = (OnViewerFreeformMovementEventHandler)Delegate.Remove(m_OnViewerFreeformMovementHandler, value);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The third argument is the object first moved by the mouse when it differs from the first
    /// argument, as named in the public invoke method.
    /// </summary>
    protected void raise_OnViewerFreeformMovement(ViewerObject value0, Matrix4 value1, ViewerObject value2) {
        OnViewerFreeformMovementEventHandler handler;
        handler = m_OnViewerFreeformMovementHandler;
        if(handler is not null) handler(value0, value1, value2);
    }

    public event EventHandler OnViewerFreeformModePropertiesChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add {
            m_SimpleEventHandler1 = (EventHandler)Delegate.Combine(m_SimpleEventHandler1, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove {
            m_SimpleEventHandler1 = (EventHandler)Delegate.Remove(m_SimpleEventHandler1, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnViewerFreeformModePropertiesChanged(object value0, EventArgs value1) {
        EventHandler handler;
        handler = m_SimpleEventHandler1;
        if(handler is not null) handler(value0, value1);
    }

    public void InvokeOnViewerCameraChangedByUserInput() {
        // Any running animation is stopped before the camera-changed handlers run.
        AnimateStop();
        raise_OnViewerCameraChangedByUserInput(this);
    }

    public void InvokeOnViewerDrawingAfterInput() {
        raise_OnViewerDrawingAfterInput(this);
    }

    public void InvokeOnViewerDrawingAfterFreeform(RetVal rvFreeform) {
        raise_OnViewerDrawingAfterFreeform(this, rvFreeform);
    }

    public void InvokeOnViewerAnimateFinished(bool forcedStop) {
        raise_OnViewerAnimateFinished(this, forcedStop);
    }

    /// <summary>
    /// invoke the drawing view changed event
    /// </summary>
    public void InvokeOnViewerDrawingViewChanged() {
        //if not called from main thread, do syncronisation
        if(InvokeRequired) {
            // BeginInvoke queues the call and returns at once, so the event fires later on the UI
            // thread. There InvokeRequired is false and this method raises the event directly. In
            // Windows Forms, BeginInvoke throws if the control's handle has not been created yet.
            BeginInvoke(new Action(InvokeOnViewerDrawingViewChanged));
            return;
        }

        raise_OnViewerDrawingViewChanged(this);
    }

    /// <summary>
    /// invoke the drawing view changed event
    /// </summary>
    public void InvokeOnViewerDrawingScreenMatrixChanged() {
        //if not called from main thread, do syncronisation
        if(InvokeRequired) {
            // As above, the event is raised later on the UI thread and this call returns before
            // any handler has run.
            BeginInvoke(new Action(InvokeOnViewerDrawingScreenMatrixChanged));
            return;
        }

        raise_OnViewerDrawingScreenMatrixChanged(this);
    }

    public void InvokeOnViewerFreeformMovement(ViewerObject vobj, Matrix4 mat, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent) {
        raise_OnViewerFreeformMovement(vobj, mat, vobjThatWasOriginallyMovedByMouseIfDifferent);
    }

    public event OnViewerFreeformMovementBeginEventHandler OnViewerFreeformMovementBegin {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add {
            m_OnViewerFreeformMovementBeginHandler = (OnViewerFreeformMovementBeginEventHandler)Delegate.Combine(m_OnViewerFreeformMovementBeginHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove {
            m_OnViewerFreeformMovementBeginHandler = (OnViewerFreeformMovementBeginEventHandler)Delegate.Remove(m_OnViewerFreeformMovementBeginHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnViewerFreeformMovementBegin(
        ViewerObject value0,
        ref bool value1,
        ViewerObject value2
    ) {
        OnViewerFreeformMovementBeginEventHandler handler;
        handler = m_OnViewerFreeformMovementBeginHandler;
        // With several handlers, each one receives the cancel flag as the previous handler left
        // it. The caller sees the last value written, so a later handler can clear an earlier
        // cancel.
        if(handler is not null) handler(value0, ref value1, value2);
    }

    public void InvokeOnViewerFreeformMovementBegin(ViewerObject vobj, ref bool cancelFreeform, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent) {
        raise_OnViewerFreeformMovementBegin(vobj, ref cancelFreeform, vobjThatWasOriginallyMovedByMouseIfDifferent);
    }

    /// <summary>
    /// enable or disable hotkeys support
    /// </summary>
    public virtual bool InputDeviceHotKeysEnabled {
        // U1 marshals the bool as a single byte for native callers instead of the four-byte Win32
        // BOOL default.
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            return m_ViewerEventFlag;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            m_ViewerEventFlag = value;
        }
    }

    /// <summary>
    /// Input device event (keyboard, foot control) handler
    /// </summary>
    public event OnViewerInputDeviceEventHandler OnViewerInputDeviceEvent {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add {
            m_OnViewerInputDeviceHandler = (OnViewerInputDeviceEventHandler)Delegate.Combine(m_OnViewerInputDeviceHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove {
            m_OnViewerInputDeviceHandler = (OnViewerInputDeviceEventHandler)Delegate.Remove(m_OnViewerInputDeviceHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnViewerInputDeviceEvent(
        Viewer value0,
        InputDeviceEventType value1,
        int value2,
        ulong value3,
        int value4,
        ref bool value5
    ) {
        OnViewerInputDeviceEventHandler handler;
        handler = m_OnViewerInputDeviceHandler;
        // With several handlers, the ref flag is passed along the invocation list, and the caller
        // gets the value written by the last handler.
        if(handler is not null) handler(value0, value1, value2, value3, value4, ref value5);
    }


    /// <summary>
    /// if or'ed values are used as default value for new created viewer (VSConstants in THDEngineTypes.bas)
    /// </summary>
    public static int TouchScreenEnabledForNewViewers {
        get {
            // This static field is shared by every viewer instance. Values are or'ed flags.
            return m_TouchScreenEnabledForNewViewers;
        }
        set {
            m_TouchScreenEnabledForNewViewers = value;
        }
    }

    /// <summary>
    /// if or'ed values are used to tell the current touch screen settings (VSConstants in THDEngineTypes.bas)
    /// </summary>
    public int TouchScreenEnabled {
        get {
            return m_TouchScreenEnabled;
        }
    }

    /// <summary>
    /// tells whether the touchscreen buttons where rendered at least once (if a button changes from touch to no-touch, this value will be reset automatically -> call draw again when color changes!
    /// </summary>
    public unsafe bool TouchScreenButtonsRenderedAtLeastOnce {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            return m_TouchScreenButtonsRenderedAtLeastOnce;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                bool value0 = m_TouchScreenButtonsRenderedAtLeastOnce;
                if(value != value0 || value != Module1.RenderWindow_TouchScreenButtonsRenderedAtLeastOnce(pThis)) {
                    m_TouchScreenButtonsRenderedAtLeastOnce = value;
                    Module1.RenderWindow_TouchScreenButtonsRenderedAtLeastOnce_set(m_pViewer, value);
                    raise_OnTouchScreenButtonsRenderedAtLeastOnceChanged(this, new EventArgs());
                }
                else {
                    GC.KeepAlive(this);
                }
            }
        }
    }

    /// <summary>
    /// allow or disable touch button rendering
    /// </summary>
    public unsafe bool TouchScreenButtonsAllowedToRender {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            return m_TouchScreenButtonsAllowedToRender;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            // The field is stored even when no native viewer exists, and the getter reads the
            // field. So the getter returns the requested value even if the native side never
            // received it.
            m_TouchScreenButtonsAllowedToRender = value;
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenButtonsAllowedToRender_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    public event EventHandler OnTouchScreenButtonsRenderedAtLeastOnceChanged {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add {
            m_SimpleEventHandler2 = (EventHandler)Delegate.Combine(m_SimpleEventHandler2, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove {
            m_SimpleEventHandler2 = (EventHandler)Delegate.Remove(m_SimpleEventHandler2, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnTouchScreenButtonsRenderedAtLeastOnceChanged(object value0, EventArgs value1) {
        EventHandler handler;
        handler = m_SimpleEventHandler2;
        if(handler is not null) handler(value0, value1);
    }

    /// <summary>
    /// sets the "pressed" touch values to 0. important in case things go wrong and the user is stuck in a scene where fingers would move the camera
    /// </summary>
    public unsafe void TouchScreenResetTouchDownFingerDataNow() {
        MelsaRen.Viewer* pThis = m_pViewer;
        if(pThis is not null) {
            // Without a native viewer there is no finger data to reset, and the call does nothing.
            Module1.RenderWindow_TouchScreenResetTouchDownFingerDataNow(pThis);
        }
        GC.KeepAlive(this);
    }

    /// <summary>
    /// for the UWP API to tell if we should ignore input (input IS WM_*_BUTTON WITHOUT WM_TOUCH SENT BEFORE!)
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool TouchScreenWM_MOUSEMOVE_IS_TOUCHSCREEN_EVENT() {
        // A force count above zero makes this true without asking the native side. Otherwise both
        // a native viewer and anok() are required.
        if(m_TouchScreenWM_MOUSEMOVE_IS_TOUCHSCREEN_EVENTForce > 0) {
            return true;
        }

        if(m_pViewer is not null && Module1.RenderWindow_TouchScreen_IsTouchScreenActive_WM_MOUSEMOVE()) {
            GC.KeepAlive(this);
            return true;
        }

        return false;
    }


    public unsafe bool TouchScreenShowRulerWithTwoFingers {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                bool pResult2 = Module1.RenderWindow_TouchScreenShowRulerWithTwoFingers(pThis);
                GC.KeepAlive(this);
                return pResult2;
            }
            GC.KeepAlive(this);
            return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenShowRulerWithTwoFingers_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// tells whether viewer is accepting WM_POINTER messages with WantPalm notification enabled
    /// </summary>
    public bool TouchScreenInitWithWantPalm {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            return m_TouchScreenInitWithWantPalm;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            m_TouchScreenInitWithWantPalm = value;
        }
    }

    /// <summary>
    /// tells whether viewer is accepting WM_POINTER messages with fine touch events
    /// </summary>
    public bool TouchScreenInitWithFineTouch {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            return m_TouchScreenInitWithFineTouch;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            m_TouchScreenInitWithFineTouch = value;
        }
    }

    /// <summary>
    /// amount of the mousemove events to invoke if onSetMouseCoord(x, y) is called. this helps to translate mouse position in fast animations
    /// </summary>
    public int TouchScreenMouseMoveInvokeTimeSteps {
        get {
            return m_TouchScreenMouseMoveInvokeTimeSteps;
        }
        set {
            m_TouchScreenMouseMoveInvokeTimeSteps = value;
        }
    }

    /// <summary>
    /// the visibility of the touchscreen buttons by default (no touch input). you are allowed to change it if required. buttons are only rendered if set via TouchScreenButtonsAllowedToRender to true
    /// </summary>
    public unsafe int TouchScreenButtonVisibilityByDefault {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                int pResult2 = Module1.RenderWindow_TouchScreenButtonVisibilityByDefault_get(pThis);
                GC.KeepAlive(this);
                return pResult2;
            }
            GC.KeepAlive(this);
            // Without a viewer, 0 is returned and a value set is dropped.
            return 0;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenButtonVisibilityByDefault_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// returns true if touch usage was detected at least once since start
    /// </summary>
    public unsafe bool TouchScreenWasUsedOnceSinceStart {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is null) {
                // Without a viewer, the getter reports false and the setter drops the value.
                return default;
            }
            bool pResult = Module1.RenderWindow_TouchScreenWasUsedOnceSinceStart(pThis);
            GC.KeepAlive(this);
            return pResult;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenWasUsedOnceSinceStart_set(pThis, value);
            }
        }
    }

    /// <summary>
    /// use one finger as camera rotation (instead of moving the camera). can be reset by setting this value to false
    /// </summary>
    public unsafe bool TouchScreenOneFingerRotationMode {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                bool pResult2 = Module1.RenderWindow_TouchScreenOneFingerRotationMode(pThis);
                GC.KeepAlive(this);
                return pResult2;
            }
            GC.KeepAlive(this);
            return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenOneFingerRotationMode_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// flags used to define behavior of drawing with three fingers
    /// </summary>
    public unsafe int TouchScreenThreeFingerRotationFlags {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                int pResult = Module1.RenderWindow_TouchScreenThreeFingerRotationFlags(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            // Without a viewer, -1 is returned. Read as or'ed flags it has every bit set, so a
            // test for any single flag bit gives true.
            return -1;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenThreeFingerRotationFlags_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// set velocity factor for rotation round a specific axis
    /// </summary>
    public unsafe float TouchScreenThreeFingerRotationSpeedFactorXY {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                float pResult = Module1.RenderWindow_TouchScreenThreeFingerRotationSpeedFactorXY(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            // 1 is the neutral speed factor, so with no viewer the XY rotation speed reads as
            // unscaled.
            return 1f;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenThreeFingerRotationSpeedFactorXY_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// set velocity factor for rotation round a specific axis
    /// </summary>
    public unsafe float TouchScreenThreeFingerRotationSpeedFactorZ {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                float pResult = Module1.RenderWindow_TouchScreenThreeFingerRotationSpeedFactorZ(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            // 1 is the neutral speed factor, so with no viewer the Z rotation speed reads as
            // unscaled.
            return 1f;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenThreeFingerRotationSpeedFactorZ_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// number of fingers on the screen right now
    /// </summary>
    public unsafe int TouchScreenFingersOnScreenCountRightNow {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                int pResult = Module1.RenderWindow_TouchScreenFingersOnScreenCountRightNow(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            // With no native viewer, no fingers are reported.
            return 0;
        }
    }

    /// <summary>
    /// set widget mode (aka if the user moves a landmark or other supported point or rotates the scene) the last one is default
    /// </summary>
    public unsafe int TouchScreenWidgetMode {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                int pResult = Module1.RenderWindow_TouchScreenWidgetMode_get(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            return 0;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenWidgetMode_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// returns true if the widget is rendered now, or false if not
    /// </summary>
    public unsafe bool TouchScreenWidgetModeEnabledNow {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                bool pResult = Module1.RenderWindow_TouchScreenWidgetModeEnabledNow(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            // Without a viewer, the widget reads as not rendered.
            return default;
        }
    }

    /// <summary>
    /// sets of the size of the rotation widget. higher values mean a bigger widget
    /// </summary>
    public unsafe float TouchScreenWidgetModePixelSize {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                float pResult2 = Module1.RenderWindow_TouchScreenWidgetModePixelSize(pThis);
                GC.KeepAlive(this);
                return pResult2;
            }
            GC.KeepAlive(this);
            // Without a viewer, the widget size reads as 0 rather than a real size, and a value
            // set is dropped.
            return 0f;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenWidgetModePixelSize_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// sets the reduction factor of the widget drawing when zoomed in
    /// </summary>
    public unsafe float TouchScreenWidgetDrawReductionFactor {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                float pResult2 = Module1.RenderWindow_TouchScreenWidgetDrawReductionFactor(pThis);
                GC.KeepAlive(this);
                return pResult2;
            }
            GC.KeepAlive(this);
            return 0f;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenWidgetDrawReductionFactor_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// sets the parameters to limit the max., drawing size in case you zoom too far
    /// </summary>
    public unsafe float TouchScreenWidgetMaxWorldSizeParameter {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                float pResult = Module1.RenderWindow_TouchScreenWidgetMaxWorldSizeParameter(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            return 0f;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenWidgetMaxWorldSizeParameter_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// sets the visibility (opacity) of widgets (if visible) (0..1)
    /// </summary>
    public unsafe float TouchScreenWidgetVisualizationOpacity {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                float pResult = Module1.RenderWindow_TouchScreenWidgetVisualizationOpacity(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            // Without a viewer, the opacity reads as 0, which is outside no range but is not a
            // stored value.
            return 0f;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreenWidgetVisualizationOpacity_set(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// value is true if touch events from the first finger was detected (touch devices)
    /// </summary>
    public unsafe bool TouchScreenFingerTipRayIsCurrentlyUsed {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                bool pResult = Module1.RenderWindow_TouchScreenFingerTipRayIsCurrentlyUsed(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            // Without a viewer, the finger-tip ray reads as unused.
            return default;
        }
    }

    /// <summary>
    /// set the images rendered as buttons at left bottom screen. if one of the image is/are null it/they wont be rendered. the texture are destroyed if one is replaced (re called) or definetely when you kill the viewer. the image must have the same color for default and toggled state and only the alpha value must change.
    /// </summary>
    public unsafe void SetTouchScreenButtonByImage(
        Bitmap ctrlImage,
        Bitmap shiftImage,
        Bitmap ctrlImageActivated,
        Bitmap shiftImageActivated
    ) {
        MelsaRen.Viewer* pThis = m_pViewer;
        // Both the native viewer and its renderer must exist, because the textures are created for
        // this viewer. If either is missing, no texture is created and the call does nothing.
        if(!(pThis is null || Module1.Viewer_GetRenderer(pThis) is null)) {
            void*
                pTexCtrlImageActivated = default,
                pTexCtrlImage = default,
                pTexShiftImageActivated = default,
                pTexShiftImage = default;
            // Any slot left at default reaches the native call as a null pointer. This covers both
            // a null image and a CreateFromBitmap call that returned null.
            ITexture disposeOnlyAtEnd1 = null, disposeOnlyAtEnd2 = null, disposeOnlyAtEnd3 = null, disposeOnlyAtEnd4 = null;
            if(ctrlImage is not null) {
                disposeOnlyAtEnd1 = ITexture.CreateFromBitmap(this, ctrlImage, true, false);
                if(disposeOnlyAtEnd1 is not null) pTexCtrlImage = disposeOnlyAtEnd1.__native();
            }
            if(ctrlImageActivated is not null) {
                disposeOnlyAtEnd2 = ITexture.CreateFromBitmap(this, ctrlImageActivated, true, false);
                if(disposeOnlyAtEnd2 is not null) pTexCtrlImageActivated = disposeOnlyAtEnd2.__native();
            }
            if(shiftImage is not null) {
                disposeOnlyAtEnd3 = ITexture.CreateFromBitmap(this, shiftImage, true, false);
                if(disposeOnlyAtEnd3 is not null) pTexShiftImage = disposeOnlyAtEnd3.__native();
            }
            if(shiftImageActivated is not null) {
                disposeOnlyAtEnd4 = ITexture.CreateFromBitmap(this, shiftImageActivated, true, false);
                if(disposeOnlyAtEnd4 is not null) pTexShiftImageActivated = disposeOnlyAtEnd4.__native();
            }
            // The argument order here is ctrl, shift, ctrl activated, shift activated. It differs
            // from both the parameter order and the creation order above, so it must stay matched
            // to the native signature when this code is edited.
            Module1.RenderWindow_TouchScreen_SetButtonByImage(m_pViewer, pTexCtrlImage, pTexShiftImage, pTexCtrlImageActivated, pTexShiftImageActivated);
            // The managed texture wrappers are kept reachable until RenderWindow_TouchScreen_SetButtonByImage has returned, so none of
            // them can be collected while its raw pointer is still being passed to the native
            // side.
            GC.KeepAlive(disposeOnlyAtEnd1);
            GC.KeepAlive(disposeOnlyAtEnd2);
            GC.KeepAlive(disposeOnlyAtEnd3);
            GC.KeepAlive(disposeOnlyAtEnd4);
            GC.KeepAlive(this);
        }
        else {
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// toggles the state of the buttons, the input is based on the rendering order (last button is ontop). return value tells if state has changed or not
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool SetTouchScreenButtonState(
        [MarshalAs(UnmanagedType.U1)] bool shift,
        [MarshalAs(UnmanagedType.U1)] bool ctrl,
        [MarshalAs(UnmanagedType.U1)] bool ctrlShift
    ) {
        MelsaRen.Viewer* pThis = m_pViewer;
        if(pThis is not null) {
            bool pResult = Module1.RenderWindow_TouchScreen_SetButtonState(pThis, shift, ctrl, ctrlShift);
            GC.KeepAlive(this);
            return pResult;
        }
        GC.KeepAlive(this);
        // With no viewer, false reports that no button state changed.
        return false;
    }

    /// <summary>
    /// returns true if any button state was changed, otherwise false
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool SetTouchScreenButtonStateAllOff() {
        MelsaRen.Viewer* pThis = m_pViewer;
        if(pThis is not null) {
            bool pResult = Module1.RenderWindow_TouchScreen_SetButtonStateAllOff(pThis);
            GC.KeepAlive(this);
            return pResult;
        }
        GC.KeepAlive(this);
        // With no viewer, false reports that no button state changed.
        return false;
    }

    /// <summary>
    /// defines the activation state a specific button is in
    /// </summary>
    public unsafe void SetTouchScreenButtonActivationStates(
        TouchScreenButtonActivationStates shiftButton,
        TouchScreenButtonActivationStates ctrlButton
    ) {
        MelsaRen.Viewer* pThis = m_pViewer;
        if(pThis is not null) {
            Module1.RenderWindow_TouchScreen_SetButtonActivationStates(pThis, (MelsaRen.TouchScreenButtonActivationStates)shiftButton, (MelsaRen.TouchScreenButtonActivationStates)ctrlButton);
        }
        GC.KeepAlive(this);
    }

    /// <summary>
    /// returns the index of the touchscreen button below the given position, or -1
    /// </summary>
    public unsafe int GetTouchScreenButtonIndexBelowMousePos(int mousePosX, int mousePosY) {
        MelsaRen.Viewer* pThis = m_pViewer;
        if(pThis is not null) {
            int pResult = Module1.RenderWindow_TouchScreen_GetButtonIndexBelowMousePos(pThis, mousePosX, mousePosY);
            GC.KeepAlive(this);
            return pResult;
        }
        GC.KeepAlive(this);
        // -1 means no button lies below the position. The same value is returned when no viewer
        // exists.
        return -1;
    }

    /// <summary>
    /// if true, the buttons are toggle buttons for shift and ctrl
    /// </summary>
    public unsafe bool TouchScreenButtonToggling {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                bool pResult = Module1.RenderWindow_TouchScreen_GetButtonToggling(pThis);
                GC.KeepAlive(this);
                return pResult;
            }
            GC.KeepAlive(this);
            return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                Module1.RenderWindow_TouchScreen_SetButtonToggling(pThis, value);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// if set to true, focus lost will reset the activation state of toggling touch buttons
    /// </summary>
    public bool TouchScreenAutoResetToggleButtonsOnLostFocus {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            // The flag is stored inverted so that the field's default of false means the reset is
            // enabled.
            return !m_TouchScreenAutoResetToggleButtonsOnLostFocusDisabled;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            m_TouchScreenAutoResetToggleButtonsOnLostFocusDisabled = !value;
        }
    }

    /// <summary>
    /// if touch devices are used, sometimes its helpful to handle fingerhits specially when controlpoint are nearby. doesnt break mouse hits
    /// </summary>
    public unsafe double SuggestedControlPointSizeFactor {
        get {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is null) {
                // 1.0 is the neutral size factor, returned when no native viewer exists. The
                // setter drops the value in that case.
                return 1.0;
            }
            double pResult = Module1.RenderWindow_SuggestedControlPointSizeFactor(pThis);
            GC.KeepAlive(this);
            return pResult;
        }
        set {
            MelsaRen.Viewer* pThis = m_pViewer;
            if(pThis is not null) {
                // The value is narrowed to float, so reading it back can give a slightly different
                // double. For example, 0.1 is stored as about 0.10000000149.
                Module1.RenderWindow_SuggestedControlPointSizeFactor_set(pThis, (float)value);
                GC.KeepAlive(this);
            }
        }
    }

    /// <summary>
    /// disable OpenCL renderer
    /// </summary>
    public static bool DisableOpenCL {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            // This static property reads and writes a process-wide native setting shared by all
            // viewers.
            return Module1.Global_RenderWindow_DisableOpenCLGet();
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            Module1.Global_RenderWindow_DisableOpenCLSet(value);
        }
    }

    /// <summary>
    /// range image GPU renderer support, for all GPUs
    /// </summary>
    public static bool RangeImageGPURendererSupportedGlobally {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            // This static property uses a process-wide native setting. The getter and setter call
            // different native functions.
            return Module1.Global_RenderWindow_RangeImageGPURendererSupportedGlobally_get();
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set {
            Module1.Global_RenderWindow_RangeImageGPURendererSupportedGlobally_set(value);
        }
    }

    #endregion
}}
