/*
 * Defines part of the Viewer WinForms user control, which wraps a native MelsaRen viewer reached
 * through an unsafe pointer and NativeViewerApi calls. The native-backed instance members first
 * check that pointer and fall back to 0, -1, false or no action when it is null. After the native
 * call they call GC.KeepAlive(this), so the control cannot be finalized while its pointer is still
 * in use. Static members list all live viewers through a locked dictionary of weak references
 * keyed by native pointer, and the native side records which viewer holds input focus. Viewers can
 * also form a sharing tree, in which a parent keeps a list of children and can ask them to redraw
 * at one of three urgencies.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace VelneBex
{
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    public partial class Viewer : System.Windows.Forms.UserControl, System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback
    {
        #region "Initialize, Load, Save, OnCreateControl, OnDestroy, Dispose, UninitializeViewer, Delete"
        /// <summary>
        /// The field: target puts NonSerialized on the compiler-generated delegate field behind the
        /// event, so subscribers are not pulled into serialization with the control.
        /// </summary>
        [field: NonSerialized()]
        public event OnViewerInitializationStateChangedEventHandler OnViewerInitializationStateChanged;
        /// <summary>
        /// Raises the event synchronously on the caller's thread. With no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        public void InvokeOnViewerInitializationStateChanged(OnViewerInitializationState stateChange)
        {
            this.OnViewerInitializationStateChanged?.Invoke(this, stateChange);
        }
        /// <summary>
        /// This method has the same name as Control.Focus, so it hides that method. Calls made
        /// through a Control or UserControl reference reach the base version and skip this
        /// input-focus and OnGotFocus logic.
        /// </summary>
        public void Focus()
        {
            // Input focus is stored natively and is separate from WinForms focus, so it is claimed
            // first, whether or not the window ends up focused.
            if (this.ViewerInputFocus == false)
            {
                this.ViewerInputFocus = true;
            }
            // the base focus() method will never  call MyBase.OnGotFocus if the viewer already had the focus
            // that can be a problem if the viewer is for example getting focus because it is fullscreened

            // Workaround:
            // we do check if the window handle itself has the focus - if not, base.Focus() is called

            // if the window already has the focus (for example by the startwizard) - we call OnGotFocus(e) manually

            if (this.Focused == false)
            {
                // base.Focus returns false when the control could not take focus. In that case
                // OnGotFocus is raised by hand, so the got-focus handling still runs.
                if (base.Focus() == false)
                {
                    // The EventArgs passed here is null, so OnGotFocus overrides and GotFocus
                    // handlers must accept a null argument on this path.
                    OnGotFocus(null);
                }
            }
            else
            {
                // The window already has focus, so base.Focus would not raise OnGotFocus again; it
                // is called directly instead.
                OnGotFocus(null);
            }
        }

        /// <summary>
        /// Not marked NonSerialized, unlike the handle-like fields around it, so default field
        /// serialization would include it.
        /// </summary>
        private IntPtr mainWindowHandle;

        [NonSerialized]
        private bool m_IsDisposed;
        [NonSerialized]
        private bool m_IsDisposedFinished;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Readonly, so the list instance is never replaced, but its contents can still change. It
        /// is created together with the control and is never null.
        /// </summary>
        private readonly List<string> m_PrintfQueue = new();
        #endregion

        /// <summary>
        /// The handler fields from here on are NonSerialized, so each one is empty again after
        /// deserialization and has to be reattached.
        /// </summary>
        [NonSerialized]
        private PolygonSelectionModeDoneEventHandler m_PolygonSelectionModeDoneHandler1;
        [NonSerialized]
        private PolygonSelectionModeDoneEventHandler m_PolygonSelectionModeDoneHandler2;
        [NonSerialized]
        private OnViewerFreeformMovementEventHandler m_OnViewerFreeformMovementHandler;
        [NonSerialized]
        private EventHandler m_SimpleEventHandler1;
        [NonSerialized]
        private OnViewerFreeformMovementBeginEventHandler m_OnViewerFreeformMovementBeginHandler;
        private bool m_ViewerEventFlag;
        [NonSerialized]
        private OnViewerInputDeviceEventHandler m_OnViewerInputDeviceHandler;
        [NonSerialized]
        private EventHandler m_SimpleEventHandler2;
        [NonSerialized]
        private OnVisibilityChangedEvent m_OnVisibilityOfObjectChanged;
        [NonSerialized]
        public OnPrintfFromMelsaRenEvent OnPrintfFromMelsaRenInternal;
        [NonSerialized]
        private OnPrintfFromMelsaRenEvent m_OnPrintfFromMelsaRen;

        [NonSerialized]
        private bool m_AnimateFromActive;
        /// <summary>
        /// Declared volatile, so every read sees the latest value written by any thread. It gives
        /// no atomicity for read-modify-write updates.
        /// </summary>
        [NonSerialized]
        private volatile int m_AnimateInsideFinishingNowOrAnimate;
        /// <summary>
        /// The AnimateFrom fields hold the camera state that a view animation starts from:
        /// matrices, zoom, field of view, view mode and frustum offset.
        /// </summary>
        [NonSerialized]
        private Matrix4 m_AnimateFromViewMatrix;
        [NonSerialized]
        private Matrix4 m_AnimateFromViewMatrixAdjusted;
        [NonSerialized]
        private double m_AnimateFromZoomFactor;
        [NonSerialized]
        private double m_AnimateFromFOV;
        [NonSerialized]
        private ViewerCamera.ViewMode m_AnimateFromViewMode;
        [NonSerialized]
        private Vec3 m_AnimateFromFrustumOffset;
        /// <summary>
        /// Holds a draw-suppression lock for the duration of an animation started from the state
        /// captured above.
        /// </summary>
        [NonSerialized]
        private Viewer.SuppressDrawLock m_AnimateFromDrawLock;
        [NonSerialized]
        private VelneBex.Animation.Player m_viewAnimationPlayer;
        [NonSerialized]
        private VelneBex.Animation.Player m_sphereAnimationPlayer;
        [NonSerialized]
        private SphereObject m_sphereMarkerForAnimation;
        [NonSerialized]
        private double m_sphereAnimationStartRadius;
        #region "Dimensions, Gradient"
        // debug for benchmarks
        [NonSerialized]
        private bool m_AlwaysRedrawForBenchmarks;
        #endregion
        /// <summary>
        /// Setting this always stores the flag, but it only reaches the gradient's enabled flag on
        /// some paths.
        /// </summary>
        public bool BackgroundGradientAllowed
        {
            get
            {
                return backgroundGradientAllowed;
            }
            set
            {
                // The flag is stored before the gradient is checked, so the getter reflects the
                // request even when the gradient itself is left alone.
                backgroundGradientAllowed = value;

                BackgroundGradient v = BackgroundGradient;
                // When start and end colors are equal and the gradient is being allowed, m_Enabled
                // is not touched, because a one-color gradient would look the same as a plain
                // background. Example: ColorStart == ColorEnd == White with value true leaves the
                // stored gradient as it was. The same colors with value false still write
                // m_Enabled = false back.
                if (v.ColorEnd == v.ColorStart && value == true)
                {
                    GC.KeepAlive(this);
                }
                else
                {
                    // The gradient is read into a local, changed and then assigned back, so the
                    // BackgroundGradient setter runs and can apply the change.
                    v.m_Enabled = value;
                    BackgroundGradient = v;
                }
            }
        }

        [NonSerialized]
        private bool m_VisualizeSelectedDisabled;
        [NonSerialized]
        private bool m_VisualizeSelectedIsUsingFreeformAllowedColor;
        [NonSerialized]
        private double m_SollaDorSelectedColorInfluence;
        [NonSerialized]
        private Color? m_SollaDorSelectedColor;
        [NonSerialized]
        private bool m_VisualizeDisableAllHighlightEffects;
        #region "Multi Viewer Rendering"
        /// <summary>
        /// Static, because only one viewer at a time holds input focus, and the native side decides
        /// which one.
        /// </summary>
        public static unsafe Viewer ViewerWithInputFocus
        {
            get
            {
                // The native API returns the native viewer that has focus. _findViewerFromNative
                // maps it back to its managed control, and null means no viewer has focus.
                MelsaRen.Viewer* nativeViewer = NativeViewerApi.GetViewerWithInputFocus();
                if (nativeViewer == null)
                {
                    return null;
                }
                return _findViewerFromNative(nativeViewer);
            }
            private set
            {
                // The native side holds the focus: a viewer takes it, null takes it from the
                // current holder.
                MelsaRen.Viewer* nativeViewer = value != null ? value.getViewerNative() : NativeViewerApi.GetViewerWithInputFocus();
                // If the chosen viewer has no native pointer yet, or no viewer holds focus, the
                // set does nothing.
                if (nativeViewer != null)
                {
                    // Passes true for a new holder and false when clearing. Example: setting null
                    // while viewer A has focus calls SetInputFocus(A native, false).
                    NativeViewerApi.SetInputFocus(nativeViewer, value != null);
                }
            }
        }
        public static Viewer ViewerWithLastMouseEvents
        {
            get
            {
                return m_ViewerWithLastMouseEvents;
            }
            set
            {
                // An uninitialized viewer is stored as null, so this property never refers to a
                // viewer that has not finished initializing.
                if (value != null && !value.IsInitialized)
                {
                    value = null;
                }
                m_ViewerWithLastMouseEvents = value;
            }
        }
        /// <summary>
        /// Each get builds a new list from the native-to-managed table, so callers may change or
        /// keep the result without affecting the registry.
        /// </summary>
        public static List<Viewer> Viewers
        {
            get
            {
                List<Viewer> dotNetViewers = new List<Viewer>();
                // The dictionary itself serves as the lock object, so any other code that reads or
                // writes g_NativeViewersToDotNetViewers must lock the same instance.
                Monitor.Enter(g_NativeViewersToDotNetViewers);
                try
                {
                    foreach (var WeakReferenceViewer in g_NativeViewersToDotNetViewers.Values)
                    {
                        // The entries are weak references, so the table does not keep controls
                        // alive. Null entries, collected targets and disposed viewers are skipped.
                        if (WeakReferenceViewer == null)
                        {
                            continue;
                        }
                        Viewer dotNetViewer = null;
                        dotNetViewer = WeakReferenceViewer.Target;
                        if (dotNetViewer == null || dotNetViewer.IsDisposed)
                        {
                            continue;
                        }
                        // Several native pointers can map to the same managed viewer, so
                        // duplicates are removed here.
                        if (dotNetViewers.Contains(dotNetViewer))
                        {
                            continue;
                        }
                        dotNetViewers.Add(dotNetViewer);
                    }
                    // The viewers are sorted by identifier, so the order is stable from call to
                    // call and does not depend on dictionary order.
                    if (dotNetViewers.Count > 1)
                    {
                        dotNetViewers.Sort(Module1.CompareViewersByIdentifier);
                    }
                }
                finally
                {
                    // Released in finally, so the lock is freed even if the comparer or a Target
                    // lookup throws.
                    Monitor.Exit(g_NativeViewersToDotNetViewers);
                }
                return dotNetViewers;
            }
        }
        /// <summary>
        /// Reads the native focus flag for this viewer, and reads false when there is no native
        /// viewer.
        /// </summary>
        public unsafe bool ViewerInputFocus
        {
            get
            {
                MelsaRen.Viewer* vr1 = this.getViewerNative();
                if (vr1 == null)
                {
                    return false;
                }
                bool ret = NativeViewerApi.GetInputFocus(vr1);
                // Keeps the control reachable until the native call has returned, so the finalizer
                // cannot release the native viewer while it is in use.
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                if (value == true)
                {
                    // Going through the static setter clears nothing on other viewers by itself.
                    // It marks this viewer as the native focus holder.
                    ViewerWithInputFocus = this;
                }
                else if (ViewerWithInputFocus == this)
                {
                    ViewerWithInputFocus = null;
                }
                MelsaRen.Viewer* vr1 = this.getViewerNative();
                if (vr1 != null)
                {
                    // Applies the flag directly to this viewer's native object. For value true
                    // this repeats the static setter's call, and for false when this viewer was
                    // not the holder it is the only call made.
                    NativeViewerApi.SetInputFocus(vr1, value);
                }
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// The sharing fields link viewers into a tree. Each child points to its parent, and each
        /// parent keeps a list of its children.
        /// </summary>
        [NonSerialized]
        private Viewer m_ViewerSharingParent;
        /// <summary>
        /// Created lazily by the ViewerSharingParent setter the first time a child attaches, so it
        /// stays null for a viewer that has never had a child.
        /// </summary>
        [NonSerialized]
        private List<Viewer> m_ViewerSharingChildren;
        [NonSerialized]
        private int m_ViewerSharingChildrenAutoEnforceDrawMode;

        public Viewer ViewerSharingParent
        {
            get
            {
                return m_ViewerSharingParent;
            }
            set
            {
                // Setting the current parent again returns before the initialization check, so
                // reassigning the same parent after initialization does not throw.
                if (object.ReferenceEquals(m_ViewerSharingParent, value))
                {
                    GC.KeepAlive(this);
                    return;
                }
                // A new parent can only be attached before initialization. Detaching with null
                // stays allowed afterwards.
                if (value != null && this.IsInitialized)
                {
                    throw new Exception("ViewerSharingParent can not be set after initialization");
                }
                if (object.ReferenceEquals(value, this))
                {
                    throw new Exception("ViewerSharingParent  can not be set to self");
                }
                {
                    // The viewer is first removed from its old parent's child list, so it is never
                    // in two parents' lists at once.
                    Viewer existingViewerSharingParent = m_ViewerSharingParent;
                    if (existingViewerSharingParent != null)
                    {
                        List<Viewer> existingListOfViewersSharing = existingViewerSharingParent.m_ViewerSharingChildren;
                        if (existingListOfViewersSharing != null)
                        {
                            existingListOfViewersSharing.Remove(this);
                        }
                    }
                }
                if (value != null)
                {
                    // The new parent's child list is created on first use. The Contains check
                    // prevents duplicate entries.
                    if (value.m_ViewerSharingChildren == null)
                    {
                        value.m_ViewerSharingChildren = new List<Viewer>();
                    }
                    if (value.m_ViewerSharingChildren.Contains(this) == false)
                    {
                        value.m_ViewerSharingChildren.Add(this);
                    }
                }
                // The back reference is set last, after both child lists have been updated.
                m_ViewerSharingParent = value;
            }
        }
        public List<Viewer> ViewerSharingChildren
        {
            get
            {
                // Returns a copy, so callers can modify the result or iterate over it while
                // children attach or detach.
                List<Viewer> childrenList = m_ViewerSharingChildren;
                if (childrenList == null)
                {
                    return new List<Viewer>();
                }
                return new List<Viewer>(childrenList);
            }
        }
        /// <summary>
        /// Follows parent links up to the viewer that has no parent. Example: with C→B→A and A
        /// without a parent, passing C returns A, and passing A returns A itself.
        /// </summary>
        public static Viewer GetViewerSharingRoot(Viewer viewer)
        {
            if (viewer == null)
            {
                return null;
            }
            var retViewer = viewer;
            if (viewer.ViewerSharingParent != null)
            {
                for (; ; )
                {
                    retViewer = retViewer.ViewerSharingParent;
                    if (retViewer.ViewerSharingParent == null)
                    {
                        break;
                    }
                }
            }
            return retViewer;
        }
        /// <summary>
        /// Asks each drawable child to redraw and returns how many were asked. It returns 0 when
        /// there are no children or mode is negative.
        /// </summary>
        public int ViewerSharingChildrenEnforceDraw(int mode)
        {
            if (m_ViewerSharingChildren == null)
            {
                return 0;
            }
            if (mode < 0)
            {
                return 0;
            }
            int startWizard = 0;
            try
            {
                // Count is read on every pass, so the loop follows changes that a redraw makes to
                // the list.
                for (int q = 0; q < m_ViewerSharingChildren.Count; ++q)
                {
                    Viewer itr = m_ViewerSharingChildren[q];
                    // Null children, children that are not initialized and hibernating children
                    // are skipped and not counted.
                    if (itr != null && itr.IsInitialized && itr.ViewerHibernation == false)
                    {
                        // Mode 1 maps to EnforceDrawLater and mode 2 to EnforceDrawSoon. Any other
                        // non-negative value, including 0 and 3, maps to EnforceDrawNow.
                        if (mode == 1)
                        {
                            itr.EnforceDrawLater();
                        }
                        else if (mode == 2)
                        {
                            itr.EnforceDrawSoon();
                        }
                        else
                        {
                            itr.EnforceDrawNow();
                        }
                        startWizard += 1;
                    }
                }
            }
            catch
            {
            }
            GC.KeepAlive(this);
            return startWizard;
        }
        public int ViewerSharingChildrenEnforceDrawNow()
        {
            // The three wrappers pass 3, 2 and 1, matching the urgencies chosen in
            // ViewerSharingChildrenEnforceDraw.
            return this.ViewerSharingChildrenEnforceDraw(3);
        }
        public int ViewerSharingChildrenEnforceDrawSoon()
        {
            return this.ViewerSharingChildrenEnforceDraw(2);
        }
        public int ViewerSharingChildrenEnforceDrawLater()
        {
            return this.ViewerSharingChildrenEnforceDraw(1);
        }
        /// <summary>
        /// Plain storage with no range check. Values other than 1 and 2 would select the Now branch
        /// if passed as a mode.
        /// </summary>
        public int ViewerSharingChildrenAutoEnforceDrawMode
        {
            get
            {
                return m_ViewerSharingChildrenAutoEnforceDrawMode;
            }
            set
            {
                m_ViewerSharingChildrenAutoEnforceDrawMode = value;
            }
        }
        /// <summary>
        /// Reads 0 when there is no native viewer. Sets are ignored silently in that case, so a
        /// value assigned before initialization is lost.
        /// </summary>
        public unsafe int KioskMode
        {
            get
            {
                if (m_pViewer == null)
                {
                    return 0;
                }
                int startWizard = NativeViewerApi.GetKioskMode(m_pViewer);
                GC.KeepAlive(this);
                return startWizard;
            }
            set
            {
                if (m_pViewer != null)
                {
                    NativeViewerApi.SetKioskMode(m_pViewer, value);
                    GC.KeepAlive(this);
                }
            }
        }
        public unsafe int KioskModeAnimationRunning
        {
            get
            {
                if (m_pViewer == null)
                {
                    return 0;
                }
                int startWizard = NativeViewerApi.GetKioskModeAnimationRunning(m_pViewer);
                GC.KeepAlive(this);
                return startWizard;
            }
            set
            {
                if (m_pViewer != null)
                {
                    NativeViewerApi.SetKioskModeAnimationRunning(m_pViewer, value);
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Does nothing when no native viewer exists yet.
        /// </summary>
        public unsafe void SetKioskModeDefaultViewToCurrentView()
        {
            if (m_pViewer != null)
            {
                NativeViewerApi.SetKioskModeDefaultViewToCurrentView(m_pViewer);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// The native side works in radians and this property works in degrees. Example: a native
        /// 0.5 rad reads as about 28.65, and setting 90 stores about 1.5708.
        /// </summary>
        public unsafe double KioskModeRotationAngleSpeed
        {
            get
            {
                if (m_pViewer == null)
                {
                    return 0;
                }
                // π is cast to float and the result is cast back to float, so the reading has
                // float precision even though the property is double.
                double value = NativeViewerApi.GetKioskModeRotationAngleSpeed(m_pViewer) * 180d / (float)Math.PI;
                GC.KeepAlive(this);
                return (float)value;
            }
            set
            {
                if (m_pViewer != null)
                {
                    // The conversion runs in float, so a value set and read back can differ from
                    // the original in its last digits.
                    NativeViewerApi.SetKioskModeRotationAngleSpeed(m_pViewer, (float)((float)value / 180d * (float)Math.PI));
                    GC.KeepAlive(this);
                }
            }
        }
        public unsafe int ShowViewAxisRotationArea
        {
            get
            {
                if (m_pViewer == null)
                {
                    return 0;
                }
                int startWizard = NativeViewerApi.GetShowViewAxisRotationArea(m_pViewer);
                GC.KeepAlive(this);
                return startWizard;
            }
            set
            {
                if (m_pViewer != null)
                {
                    NativeViewerApi.SetShowViewAxisRotationArea(m_pViewer, value);
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// The value is stored natively as float, so the double passed in is narrowed on set.
        /// </summary>
        public unsafe double ViewAxisRotationAreaSize
        {
            get
            {
                if (m_pViewer == null)
                {
                    return 0;
                }
                double value = NativeViewerApi.GetViewAxisRotationAreaSize(m_pViewer);
                GC.KeepAlive(this);
                return value;
            }
            set
            {
                if (m_pViewer != null)
                {
                    NativeViewerApi.SetViewAxisRotationAreaSize(m_pViewer, (float)value);
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Read-only. It reads -1 when there is no native viewer or when that viewer has no
        /// renderer, which tells these cases apart from a real sample count.
        /// </summary>
        public unsafe int AntiAliasingSampleCount
        {
            get
            {
                // The pointer field is read into a local once, so the null check and the native
                // calls use the same value.
                MelsaRen.Viewer* native_viewer = m_pViewer;
                if (native_viewer == null)
                {
                    return -1;
                }
                MelsaRen.Renderer* renderer = NativeViewerApi.GetRenderer(native_viewer);
                if (renderer == null)
                {
                    GC.KeepAlive(this);
                    return -1;
                }
                int startWizard = NativeViewerApi.GetAntiAliasingSampleCount(renderer);
                GC.KeepAlive(this);
                return startWizard;
            }
        }

        #endregion
        #region "Overlay"
        [NonSerialized]
        private System.Drawing.Bitmap m_OverlayImage;
        /// <summary>
        /// Nullable, so null means that no separate back color has been chosen.
        /// </summary>
        private System.Nullable<Color> m_BackColorWhenContextMenuDisabled;
        [NonSerialized]
        private System.Drawing.Bitmap m_UnderlayImage;
        #endregion
        /// <summary>
        /// Maps objects to a flag. Being a dictionary, it holds at most one entry per object.
        /// </summary>
        [NonSerialized]
        private Dictionary<ViewerObject, bool> m_ViewerObjectsAddedToViewer;
        [NonSerialized]
        private Cursor m_CursorOnFocus;
        #region "Viewer.ViewerFileDialog"
        [NonSerialized]
        private bool _fileDialog_ShowOnlyStandardMeshes;
        public OpenFileDialog fileDialogLoadPontic;
        #endregion
        #region "Viewer.ViewerContextMenu"
        /// <summary>
        /// Static, so this setting is shared by all viewers in the process.
        /// </summary>
        [NonSerialized]
        private static bool m_HideExpertMenus;
        [NonSerialized]
        private static bool m_ViewerShowContextmenuForFileNames;
        [NonSerialized]
        private static bool m_ViewerShowContextMenuUseEventHandler;
        #endregion
        [NonSerialized]
        private bool m_DoEventsDuringForcedDraws;
        [NonSerialized]
        private int m_TouchScreenEnabled;
        [NonSerialized]
        private bool m_TouchScreenButtonsRenderedAtLeastOnce;
        [NonSerialized]
        private bool m_TouchScreenButtonsAllowedToRender;
        /// <summary>
        /// The ForNewViewers statics act as defaults that are read when later viewers are created.
        /// Changing them does not affect viewers that already exist.
        /// </summary>
        [NonSerialized]
        private static int m_TouchScreenEnabledForNewViewers;
        [NonSerialized]
        private bool m_TouchScreenInitWithWantPalm;
        [NonSerialized]
        private bool m_TouchScreenInitWithFineTouch;
        [NonSerialized]
        private int m_TouchScreenMouseMoveInvokeTimeSteps;
        [NonSerialized]
        private int m_TouchScreenWM_MOUSEMOVE_IS_TOUCHSCREEN_EVENTForce;
        [NonSerialized]
        private bool m_TouchScreenAutoResetToggleButtonsOnLostFocusDisabled;
        /// <summary>
        /// These ulong fields hold time stamps of the last mouse and touch events for each button,
        /// for timing comparisons between events.
        /// </summary>
        [NonSerialized]
        private ulong m_LastMouseViewModeTime;
        [NonSerialized]
        private ulong m_LastMouseDownTimeLeft;
        [NonSerialized]
        private ulong m_LastMouseDownTimeRight;
        [NonSerialized]
        private ulong m_LastMouseDownTimeMiddle;
        [NonSerialized]
        private ulong m_LastMouseUpTimeLeft;
        [NonSerialized]
        private ulong m_LastMouseUpTimeRight;
        [NonSerialized]
        private ulong m_LastMouseUpTimeMiddle;
        [NonSerialized]
        private ulong m_LastTouchScreenViewMoveTime;
        [NonSerialized]
        private ulong m_LastTouchScreenRedrawTime;
        [NonSerialized]
        private ulong m_LastTouchScreenEventTime;
        /// <summary>
        /// Static, so it records the last touch event in any viewer, not only this one.
        /// </summary>
        [NonSerialized]
        private static ulong m_LastTouchScreenEventTimeInAnyViewer;
        [NonSerialized]
        private ulong m_LastMouseMoveEventStartTime;
        #region "Input3DMouse Support"
        [NonSerialized]
        private static int m_Input3DMouseEnabledForNewViewers;
        #endregion
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread, so its
        /// handler must not touch the control directly.
        /// </summary>
        [NonSerialized]
        private System.Timers.Timer m_thread_timer_for_redraw;
        [NonSerialized]
        private ulong m_timerCallNativeDraw_Tick;
        [NonSerialized]
        private bool useRenderloopInsteadOfTimers;
        [NonSerialized]
        private static Cursor m_CursorOnFocusDefault;
        [NonSerialized]
        private static ViewerRendererSettings m_ViewerRendererSettingsForNewViewers;
        [NonSerialized]
        private ViewerRendererSettings m_ViewerRendererSettingsForThisViewer;
        [NonSerialized]
        private PolygonSelectionMode m_PolygonSelectionMode;
        [NonSerialized]
        private List<PolygonSelectionClick> m_PolygonSelectionClicks;
        #region "_FileDialog"
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripMenuItem muhToolStripMenuItem;
        private SaveFileDialog saveAsFileDialog;
        private ToolStripMenuItem hohToolStripMenuItem;
        #endregion
        public ViewerCamera m_camera;

        /// <summary>
        /// Win32 SendMessage waits until the target window's procedure has handled the message
        /// before returning.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr handle, uint message, int wParam, int lParam);

        /// <summary>
        /// PostThreadMessage places the message in a thread's queue and returns without waiting for
        /// it to be handled.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int PostThreadMessage(uint idThread, uint message, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hwnd, IntPtr lpdwProcessId);

        /// <summary>
        /// WindowFromPoint returns the handle of the window at a screen point, which is not
        /// necessarily one of this process's windows.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(Point point);

        [NonSerialized]
        public System.Nullable<bool> OnMouseUpObjectIgnoreNextFurtherEvents;

        #region "static methods"
        /// <summary>
        /// A static, process-wide list that is shared by all viewers. ArrayList is not
        /// synchronized, so threads adding to it need their own locking.
        /// </summary>
        public static System.Collections.ArrayList VelneBex_Clients = new();
        #endregion
        public string SerializationProductInfoStatic;
        public string SerializationProductInfo;
        #region "allow perspective switch, frustum offset, panorama settings"
        protected bool m_viewDefinitionAllowPerspectiveMode = true;
        protected bool m_viewDefinitionAllowPerspectiveImageViewerMode = true;
        protected bool m_viewDefinitionAllowFrustumOffset = true;
        #endregion

        #region "For Serialization"
        /// <summary>
        /// Static and shared by all viewers. Its interlocked type allows changes from several
        /// threads.
        /// </summary>
        [NonSerialized]
        protected static InterlockedInteger sm_AutoFocusOnMouseMoveDisabled;
        [NonSerialized]
        public System.Nullable<float> SerializationNextFileFormatMinVersion;
        [NonSerialized]
        public System.Nullable<long> SerializationNextFileFormatFlags;
        [NonSerialized]
        public System.Nullable<bool> SerializationNextUseTemporaryFile;
        [NonSerialized]
        public System.Nullable<int> SerializationNextCompressionType;
        [NonSerialized]
        public System.Nullable<float> SerializationLastSaveFileFormatVersion;
        /// <summary>
        /// These load-side fields have no NonSerialized mark, unlike the save-side ones above them.
        /// </summary>
        public System.Nullable<float> SerializationLastLoadFileFormatVersion;
        public System.Nullable<float> SerializationLastLoadFileFormatVersionHistoryMin;
        public System.Nullable<float> SerializationLastLoadFileFormatVersionHistoryMax;
        public System.Nullable<long> SerializationLastLoadFileFormatFlags;
        public System.Nullable<long> SerializationLastLoadFileFormatFlagsHistoryAll;
        public System.Nullable<int> SerializationLastLoadCompressionType;
        public System.Nullable<int> SerializationLastLoadMelsaRenCustomerId;
        public string SerializationLastLoadMelsaRenCustomerName;
        public string SerializationLastLoadViewerCustomerName;
        [NonSerialized]
        public System.Exception SerializationLastLoadException;
        [NonSerialized]
        public System.Nullable<bool> SerializationLastLoadConstructorFinished;
        /// <summary>
        /// Static settings for serialization that apply to all viewers.
        /// </summary>
        [NonSerialized]
        public static System.Nullable<long> SerializationMaxWriteChunkSizeMB;
        [NonSerialized]
        public static System.Nullable<bool> SerializationUseTemporaryFile;
        #endregion

        #region "IsContextMenuEnabled"
        [NonSerialized]
        private bool m_ContextMenusDisabledForNextMouseUpEvent;
        #endregion

        #region "ViewerContextMenu"
        #region "Overwrite Shortcut Handler"
        [NonSerialized]
        private OnCreateContextMenuEvent m_OnCreateContextMenuHandler;
        [NonSerialized]
        private GetContextMenuStripContentEvent m_GetContextMenuStripContentHandler;
        [NonSerialized]
        private OnContextMenuBeforePerformLayoutEvent m_OnContextMenuBeforePerformLayoutHandler;
        [NonSerialized]
        private OnContextMenuShownEvent m_OnContextMenuShownHandler;
        [NonSerialized]
        private OnContextMenuImmediatlyBeforeShowEvent m_OnContextMenuImmediatlyBeforeShowHandler;
        [NonSerialized]
        private OnCreateCutViewContextMenuEvent m_OnCreateCutViewContextMenuHandler;
        [NonSerialized]
        private TemporaryExternal3DMouseEventBlockedCheckerEventHandler m_TemporaryExternal3DMouseEventBlockedCheckerHandler;
        [NonSerialized]
        private KeyEventHandler m_OnViewerKeyDownHandler;
        [NonSerialized]
        private KeyEventHandler m_OnViewerKeyUpHandler;
        [NonSerialized]
        private OnViewerObjectSelectedEvent m_OnViewerObjectSelectedHandler;
        #endregion
        #region "mouse events "
        public bool DrawToImageUseInvoke;
        [NonSerialized]
        private OnObjectsUnderCursorChangedEvent m_OnObjectsUnderCursorChangedHandler;
        [NonSerialized]
        private OnAddObjectEvent m_OnAddObjectHandler;
        [NonSerialized]
        private OnRemoveObjectEvent m_OnRemoveObjectHandler;
        [NonSerialized]
        private OnMouseEnterObjectEvent m_OnMouseEnterObjectHandler;
        [NonSerialized]
        private OnMouseLeaveObjectEvent m_OnMouseLeaveObjectHandler;
        [NonSerialized]
        private OnMouseMoveOverObjectEvent m_OnMouseMoveOverObjectHandler1;
        [NonSerialized]
        private OnMouseDownObjectEvent m_OnMouseDownObjectHandler1;
        [NonSerialized]
        private OnMouseUpObjectEvent m_OnMouseUpObjectHandler1;
        [NonSerialized]
        private OnMouseDownObjectEvent m_OnMouseDownObjectHandler2;
        [NonSerialized]
        private OnMouseMoveOverObjectEvent m_OnMouseMoveOverObjectHandler2;
        [NonSerialized]
        private OnMouseUpObjectEvent m_OnMouseUpObjectHandler2;
        #endregion
        #region ReRender
        [NonSerialized]
        private OnFinishedFrameEvent m_OnFinishedFrameHandler;
        [NonSerialized]
        private OnBeginFrameEvent m_OnBeginFrameHandler;
        [NonSerialized]
        private OnTouchScreenInputEvent m_OnTouchScreenInputHandler;
        [NonSerialized]
        private OnViewerCameraChangedByUserInputEvent m_OnViewerCameraChangedByUserInputHandler;
        [NonSerialized]
        private OnViewerDrawingAfterInputEvent m_OnViewerDrawingAfterInputHandler;
        [NonSerialized]
        private OnViewerDrawingAfterFreformEvent m_OnViewerDrawingAfterFreformHandler;
        [NonSerialized]
        private OnViewerAnimateFinishedEvent m_OnViewerAnimateFinishedHandler;
        [NonSerialized]
        private OnViewerDrawingViewChangedEvent m_OnViewerDrawingViewChangedHandler;
        [NonSerialized]
        private OnViewerDrawingScreenMatrixChangedEvent m_OnViewerDrawingScreenMatrixChangedHandler;
        [NonSerialized]
        private OnMouseMoveOverObjectEvent m_OnMouseMoveOverObjectHandler3;
        [NonSerialized]
        private OnMouseDownObjectEvent m_OnMouseDownObjectHandler3;
        [NonSerialized]
        private OnMouseUpObjectEvent m_OnMouseUpObjectHandler3;
        #endregion
        [NonSerialized]
        private Viewer.OnUpdatedContextMenusDisabledDelegate m_OnUpdatedContextMenusDisabledHandler;

        #endregion
        #region "ViewerAnimation"
        [NonSerialized]
        private Viewer.OnSetRotationCenterBySimulatedMouseWheelDelegate m_OnSetRotationCenterBySimulatedMouseWheelHandler;
        [NonSerialized]
        private Viewer.OnAnimationPlayerFrameDelegate m_OnAnimationPlayerFrameHandler;
        #endregion
        /// <summary>
        /// Counts nested requests to disable animation, so it has to be decremented as often as it
        /// was incremented.
        /// </summary>
        private int m_animateDisableLockCount;
        [NonSerialized]
        private InterlockedInteger m_polygonSelectionDisabled;
        private InterlockedInteger m_ViewerIsDrawingOverlayControls;
        [NonSerialized]
        protected bool drawToImageEnforceClearColorAlphaToZero;
        #region "DotNetViewerHelper"

        [NonSerialized]
        private ViewerDotNetSerializableInfo m_pInfo;
        /// <summary>
        /// The native viewer owned by this control. Null means there is no native viewer, and every
        /// native-backed member here checks it before use.
        /// </summary>
        [NonSerialized]
        private unsafe MelsaRen.Viewer* m_pViewer;

        [NonSerialized]
        private List<ObjectPartInfo> m_ObjectsUnderCursor;
        [NonSerialized]
        private List<ObjectPartInfo> m_ObjectsUnderCursorConsideringRenderDepthOffset;
        [NonSerialized]
        private RetVal m_RendererInitializationState;
        /// <summary>
        /// Keyed by integer ID, and it holds objects only weakly, so an entry can outlive its
        /// object and has to be checked before use.
        /// </summary>
        private SortedDictionary<int, WeakReferenceT<ViewerObject>> m_Map_ID_TO_ViewerObject;
        private PointF m_MouseRotationSpeed;
        private PointF m_MouseTranslationSpeed;
        #endregion
        private bool m_showContextMenuObjectTransparency_10Percent;
        private bool m_showContextMenuObjectTransparency_90Percent;
        [NonSerialized]
        private unsafe MelsaRen.ISerializationInfo* m_pDeserializationInfo;
        /// <summary>
        /// A native pointer to this viewer's callback object. It is NonSerialized, so it is not
        /// carried across serialization.
        /// </summary>
        [NonSerialized]
        private unsafe MyIViewerCallbacks* m_pMyIViewerCallbacks;
        [NonSerialized]
        private InterlockedInteger m_EnforceUpdateNow;
        private int m_RefreshTimeInMillisecondsIdleModeOn;
        private int m_RefreshTimeInMillisecondsIdleModeOff;
        /// <summary>
        /// Sorted by Control, so the list needs a comparer for Control keys to order them.
        /// </summary>
        private SortedList<Control, OverlayRenderControlInfo> m_OverlayRenderControls;
        private Point m_LastMouseMovePosition;
        /// <summary>
        /// Static, so the last mouse position on screen is shared by all viewers, unlike the
        /// per-instance position above.
        /// </summary>
        private static Point m_LastMouseMovePositionOnScreenStaticVariable;
        private InterlockedInteger m_LastEnforceDrawDone;
        [NonSerialized]
        private EventHandler m_SimpleEventHandler3;
        private ulong m_ViewerFinishedFrame_UpdateObjectsUnderMouseCursorLastInvoke;
        [NonSerialized]
        private System.WeakReference m_lastContextMenuStripReference;
        [NonSerialized]
        private ulong m_LastIdleModeSwitchedOff;
        [NonSerialized]
        private ulong m_LastIdleModeSwitchedOn;
        [NonSerialized]
        private ulong m_LastMouseUp_WithIsMouseViewIsActivated;
        /// <summary>
        /// The close handler and a weak reference to the form it was attached to are kept, so it
        /// can be detached later without keeping the form alive.
        /// </summary>
        [NonSerialized]
        private FormClosedEventHandler m_EventHandlerForm_CatchFormClose;
        [NonSerialized]
        private WeakReference m_EventHandlerForm_CatchFormCloseTarget;
        [NonSerialized]
        private InterlockedInteger m_InitializeUninitializeCalled;
        /// <summary>
        /// Volatile, so other threads see a drawing flag that is current.
        /// </summary>
        [NonSerialized]
        private volatile bool m_ViewerIsDrawingRightNow;
        /// <summary>
        /// Interlocked counters like this one support nesting, with draws suppressed while the
        /// count is above zero. They can be changed from any thread.
        /// </summary>
        [NonSerialized]
        private InterlockedInteger m_SuppressDraw;
        [NonSerialized]
        private InterlockedInteger m_ContextMenusDisabled;
        [NonSerialized]
        private InterlockedInteger m_ContextMenusDisabled_ExpertWizardButtonDisabled;
        [NonSerialized]
        private InterlockedInteger m_AlwaysForceRedraw;
        [NonSerialized]
        private InterlockedInteger m_DuringEnforceDrawNow;

        #region "timer"
        /// <summary>
        /// This WinForms timer raises Tick on the UI thread, unlike the System.Timers.Timer above.
        /// </summary>
        private System.Windows.Forms.Timer timerCallNativeDraw;
        #endregion
        /// <summary>
        /// Nullable, so null means the gray-out setting has not been decided yet.
        /// </summary>
        [NonSerialized]
        private System.Nullable<bool> _IsFreeformingDisallowedGrayOutEnabled;
        /// <summary>
        /// The backing field for BackgroundGradientAllowed. It is the only place the flag is
        /// stored.
        /// </summary>
        private bool backgroundGradientAllowed;
        [NonSerialized]
        private bool m_SetRotationCenterByMouseWheelClickDisabled;


        [NonSerialized]
        private static Viewer m_ViewerWithLastMouseEvents = null;
        #region has to be defined in native code, but it would be nice if it could be defined in vb
        [NonSerialized]
        private static bool m_FileDialogFilter_AllowForeignDataType1;
        [NonSerialized]
        private static bool m_FileDialogFilter_AllowPointClouds;
        #endregion

        /// <summary>
        /// Pairs weak object references with integers, so objects collected meanwhile drop out when
        /// the list is replayed.
        /// </summary>
        [NonSerialized]
        private List<KeyValuePair<WeakReferenceT<ViewerObject>, int>> m_ViewerHibernationInitMeshAcceleratorInfo;
        [NonSerialized]
        private ToolStripProfessionalRenderer m_ContextMenuToolStripRenderer;
        #region "q"
        [NonSerialized]
        private static bool g_CustomerDisableOutputWritingForce;
        [NonSerialized]
        private static bool g_CustomerDisableOutputWritingScenesForce;
        [NonSerialized]
        public HourGlassHolder _ShowContextMenuByBeginInvoke_HourGlassHolder;
        [NonSerialized]
        public bool _InputDeviceTriggerFreeformingRefreshIsRunningRightNow;
        [NonSerialized]
        public bool _OnDeserializationDidRunWithm_Map_ID_TO_ViewerObject;
        [NonSerialized]
        public bool _OnDeserializationDidAlreadyRun;
        [NonSerialized]
        public int _IsSerializingRightNow;
        [NonSerialized]
        public static bool m_StylusPenSupportEnabledForNewViewers;
        [NonSerialized]
        public bool m_StylusPenSupportEnabled;
        [NonSerialized]
        public static bool g_StylusPenWasUsedOnceSinceStart;
        /// <summary>
        /// Maps native viewer pointers to weak managed references. Viewers locks this dictionary,
        /// and any other access must lock the same instance.
        /// </summary>
        [NonSerialized]
        public static readonly Dictionary<IntPtr, WeakReferenceT<Viewer>> g_NativeViewersToDotNetViewers;
        /// <summary>
        /// A process-wide counter with a per-viewer copy below it.
        /// </summary>
        public static int g_setViewerNativeGlobalCallNumber;
        [NonSerialized()]
        public int m_setViewerNativeGlobalCallNumber;
        [NonSerialized()]
        public ViewerObject m_SetObject3DRefRunningRightNowForThisObject;
        [NonSerialized()]
        public System.Nullable<bool> m_ViewerDotNetResizeUpdatePending;
        /// <summary>
        /// Holds a lock on user view-mode changes while polygon selection is active. The field
        /// below is a second lock of the same type.
        /// </summary>
        [NonSerialized()]
        public VelneBex.CameraUtils.ViewModeChangeByUserLock m_polygonSelectionViewModeUserLock;
        [NonSerialized()]
        public VelneBex.CameraUtils.ViewModeChangeByUserLock m_debugUserViewModeLock;
        /// <summary>
        /// Not NonSerialized, so the control name is kept for deserialization.
        /// </summary>
        private string m_DeserializedControlName;
        #endregion
    }
}
