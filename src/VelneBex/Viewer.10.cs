/*
 * Holds the state of a WinForms control that wraps a native MelsaRen viewer, reached through the
 * m_pViewer pointer or getViewerNative(), and exposes public properties that forward reads and
 * writes to Module1 functions. Most forwarding members first check the native pointer and return a
 * neutral value (0, -1 or null), or do nothing, when it is missing; after a native call they call
 * GC.KeepAlive(this). Static state links all viewers: a lock-guarded map from native pointers to
 * weak references feeds the sorted Viewers snapshot, and the native side decides which viewer
 * holds input. Viewers can also form a sharing tree, and a parent can ask its children to redraw
 * later, soon or now.
 */
using MelsaRen;
using VelneBex.Animation;
using VelneBex.CameraUtils;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace VelneBex
{
    [Serializable]
    [DesignerCategory("code")]
    public partial class Viewer : UserControl, IDisposable, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Backing delegate for the OnViewerInitializationStateChanged event. Its add and remove
        /// accessors combine handlers into this field, and raise_OnViewerInitializationStateChanged
        /// reads it to call them.
        /// </summary>
        [NonSerialized]
        private OnViewerInitializationStateChangedEventHandler viewerInitializationStateChangedHandler;

        [NonSerialized]
        private PolygonSelectionModeDoneEventHandler polygonSelectionModeDoneHandler;

        [NonSerialized]
        private PolygonSelectionModeDoneEventHandler polygonSelectionModeDoneSecondaryHandler;

        [NonSerialized]
        private OnViewerFreeformMovementEventHandler viewerFreeformMovementHandler;

        [NonSerialized]
        private EventHandler viewerGenericEventHandler;

        [NonSerialized]
        private OnViewerFreeformMovementBeginEventHandler viewerFreeformMovementBeginHandler;

        private bool freeformMovementFlag;

        [NonSerialized]
        private OnViewerInputDeviceEventHandler viewerInputDeviceHandler;

        [NonSerialized]
        private EventHandler visibilityChangedHandler;

        [NonSerialized]
        private OnVisibilityChangedEvent onVisibilityChangedHandler;

        [NonSerialized]
        public OnPrintfFromMelsaRenEvent OnPrintfFromMelsaRenInternal;

        [NonSerialized]
        private OnPrintfFromMelsaRenEvent printfFromMelsaRenHandler;

        [NonSerialized]
        public float? SerializationNextFileFormatMinVersion;

        [NonSerialized]
        public long? SerializationNextFileFormatFlags;

        [NonSerialized]
        public bool? SerializationNextUseTemporaryFile;

        [NonSerialized]
        public int? SerializationNextCompressionType;

        [NonSerialized]
        public float? SerializationLastSaveFileFormatVersion;

        public float? SerializationLastLoadFileFormatVersion;

        public float? SerializationLastLoadFileFormatVersionHistoryMin;

        public float? SerializationLastLoadFileFormatVersionHistoryMax;

        public long? SerializationLastLoadFileFormatFlags;

        public long? SerializationLastLoadFileFormatFlagsHistoryAll;

        public int? SerializationLastLoadCompressionType;

        public int? SerializationLastLoadMelsaRenCustomerId;

        public string SerializationLastLoadMelsaRenCustomerName;

        public string SerializationLastLoadViewerCustomerName;

        /// <summary>
        /// Static, so one value is shared by every Viewer instance, unlike the per-instance
        /// serialization fields above it.
        /// </summary>
        [NonSerialized]
        public static long?  SerializationMaxWriteChunkSizeMB;

        [NonSerialized]
        public static bool?  SerializationUseTemporaryFile;

        [NonSerialized]
        private bool _fileDialog_ShowOnlyStandardMeshes;

        public OpenFileDialog fileDialogLoadPontic;

        private ToolStripComboBox toolStripComboBox1;

        private ToolStripMenuItem muhToolStripMenuItem;

        private SaveFileDialog saveAsFileDialog;

        private ToolStripMenuItem hohToolStripMenuItem;

        [NonSerialized]
        private OnCreateContextMenuEvent createContextMenuHandler;

        [NonSerialized]
        private GetContextMenuStripContentEvent getContextMenuStripContentHandler;

        [NonSerialized]
        private OnContextMenuBeforePerformLayoutEvent contextMenuBeforePerformLayoutHandler;

        [NonSerialized]
        private OnContextMenuImmediatlyBeforeShowEvent contextMenuImmediatlyBeforeShowHandler;

        [NonSerialized]
        private OnCreateCutViewContextMenuEvent createCutViewContextMenuHandler;

        [NonSerialized]
        private TemporaryExternal3DMouseEventBlockedCheckerEventHandler temporaryExternal3DMouseEventBlockedCheckerHandler;

        [NonSerialized]
        private KeyEventHandler keyDownHandler;

        [NonSerialized]
        private KeyEventHandler keyUpHandler;

        [NonSerialized]
        private OnViewerObjectSelectedEvent viewerObjectSelectedHandler;

        [NonSerialized]
        private OnObjectsUnderCursorChangedEvent objectsUnderCursorChangedHandler;

        [NonSerialized]
        private OnAddObjectEvent addObjectHandler;

        [NonSerialized]
        private OnRemoveObjectEvent removeObjectHandler;

        [NonSerialized]
        private OnMouseEnterObjectEvent mouseEnterObjectHandler;

        [NonSerialized]
        private OnMouseLeaveObjectEvent mouseLeaveObjectHandler;

        [NonSerialized]
        private OnMouseMoveOverObjectEvent mouseMoveOverObjectHandler;

        [NonSerialized]
        private OnMouseDownObjectEvent mouseDownObjectHandler;

        [NonSerialized]
        private OnMouseUpObjectEvent mouseUpObjectHandler;

        [NonSerialized]
        private OnMouseDownObjectEvent mouseDownObjectSecondaryHandler;

        [NonSerialized]
        private OnMouseMoveOverObjectEvent mouseMoveOverObjectSecondaryHandler;

        [NonSerialized]
        private OnMouseUpObjectEvent mouseUpObjectSecondaryHandler;

        [NonSerialized]
        public bool? OnMouseUpObjectIgnoreNextFurtherEvents;

        [NonSerialized]
        private OnFinishedFrameEvent finishedFrameHandler;

        [NonSerialized]
        private OnBeginFrameEvent beginFrameHandler;

        [NonSerialized]
        private OnTouchScreenInputEvent touchScreenInputHandler;

        [NonSerialized]
        private OnViewerCameraChangedByUserInputEvent viewerCameraChangedByUserInputHandler;

        [NonSerialized]
        private OnViewerDrawingAfterInputEvent viewerDrawingAfterInputHandler;

        [NonSerialized]
        private OnViewerDrawingAfterFreformEvent viewerDrawingAfterFreformHandler;

        [NonSerialized]
        private OnViewerAnimateFinishedEvent viewerAnimateFinishedHandler;

        [NonSerialized]
        private OnViewerDrawingViewChangedEvent drawingViewChangedHandler;

        [NonSerialized]
        private OnMouseMoveOverObjectEvent mouseMoveOverObjectTertiaryHandler;

        [NonSerialized]
        private OnMouseDownObjectEvent mouseDownObjectTertiaryHandler;

        [NonSerialized]
        private OnMouseUpObjectEvent mouseUpObjectTertiaryHandler;

        [NonSerialized]
        private OnUpdatedContextMenusDisabledDelegate updatedContextMenusDisabledHandler;

        public static ArrayList VelneBex_Clients;

        public string SerializationProductInfoStatic;

        public string SerializationProductInfo;

        private IntPtr mainWindowHandle;

        private bool backgroundGradientAllowed;

        private System.Windows.Forms.Timer timerCallNativeDraw;

        private IContainer components;

        private readonly List<string> m_PrintfQueue;

        [NonSerialized]
        private OnSetRotationCenterBySimulatedMouseWheelDelegate setRotationCenterBySimulatedMouseWheelHandler;

        [NonSerialized]
        private OnAnimationPlayerFrameDelegate animationPlayerFrameHandler;

        private int m_animateDisableLockCount;

        [NonSerialized]
        private InterlockedInteger m_polygonSelectionDisabled;

        private InterlockedInteger m_ViewerIsDrawingOverlayControls;

        [NonSerialized]
        private ViewerDotNetSerializableInfo m_pInfo;

        /// <summary>
        /// Raw pointer to the native viewer. The properties below copy it into a local, return a
        /// default or skip the write when it is null, and call GC.KeepAlive(this) after using it.
        /// </summary>
        [NonSerialized]
        private unsafe MelsaRen.Viewer* m_pViewer;

        [NonSerialized]
        private List<ObjectPartInfo> m_ObjectsUnderCursor;

        [NonSerialized]
        private List<ObjectPartInfo> m_ObjectsUnderCursorConsideringRenderDepthOffset;

        [NonSerialized]
        private RetVal m_RendererInitializationState;

        private unsafe rf* m_Map_ID_TO_NativeObject;

        private SortedDictionary<int, WeakReferenceT<ViewerObject>> m_Map_ID_TO_ViewerObject;

        private PointF m_MouseRotationSpeed;

        private PointF m_MouseTranslationSpeed;

        private bool m_showContextMenuObjectTransparency_10Percent;

        private bool m_showContextMenuObjectTransparency_90Percent;

        [NonSerialized]
        private unsafe ISerializationInfo* m_pDeserializationInfo;

        [NonSerialized]
        private unsafe MyIViewerCallbacks* m_pMyIViewerCallbacks;

        [NonSerialized]
        private InterlockedInteger m_EnforceUpdateNow;

        private int m_RefreshTimeInMillisecondsIdleModeOn;

        private int m_RefreshTimeInMillisecondsIdleModeOff;

        private SortedList<Control, OverlayRenderControlInfo> m_OverlayRenderControls;

        private Point m_LastMouseMovePosition;

        private static Point m_LastMouseMovePositionOnScreenStaticVariable;

        private InterlockedInteger m_LastEnforceDrawDone;

        [NonSerialized]
        private EventHandler viewerFinishedFrameHandler;

        private ulong m_ViewerFinishedFrame_UpdateObjectsUnderMouseCursorLastInvoke;

        [NonSerialized]
        private WeakReference m_lastContextMenuStripReference;

        [NonSerialized]
        private ulong m_LastIdleModeSwitchedOff;

        [NonSerialized]
        private ulong m_LastIdleModeSwitchedOn;

        [NonSerialized]
        private ulong m_LastMouseUp_WithIsMouseViewIsActivated;

        [NonSerialized]
        private FormClosedEventHandler m_EventHandlerForm_CatchFormClose;

        [NonSerialized]
        private WeakReference m_EventHandlerForm_CatchFormCloseTarget;

        [NonSerialized]
        private bool m_IsDisposed;

        [NonSerialized]
        private bool m_IsDisposedFinished;

        [NonSerialized]
        private InterlockedInteger m_InitializeUninitializeCalled;

        /// <summary>
        /// Declared volatile, so a read on one thread sees the latest write made on another instead
        /// of a cached value.
        /// </summary>
        [NonSerialized]
        private volatile bool m_ViewerIsDrawingRightNow;

        [NonSerialized]
        private InterlockedInteger m_SuppressDraw;

        [NonSerialized]
        private bool m_ContextMenusDisabledForNextMouseUpEvent;

        [NonSerialized]
        private InterlockedInteger m_ContextMenusDisabled;

        [NonSerialized]
        private InterlockedInteger m_ContextMenusDisabled_ExpertWizardButtonDisabled;

        [NonSerialized]
        private InterlockedInteger m_AlwaysForceRedraw;

        [NonSerialized]
        private InterlockedInteger m_DuringEnforceDrawNow;

        [NonSerialized]
        private Bitmap m_OverlayImage;

        private Color? m_BackColorWhenContextMenuDisabled;

        [NonSerialized]
        private Bitmap m_UnderlayImage;

        [NonSerialized]
        private Dictionary<ViewerObject, bool> m_ViewerObjectsAddedToViewer;

        [NonSerialized]
        private System.Windows.Forms.Cursor m_CursorOnFocus;

        [NonSerialized]
        private static bool m_HideExpertMenus;

        [NonSerialized]
        private bool m_DoEventsDuringForcedDraws;

        [NonSerialized]
        private int m_TouchScreenEnabled;

        [NonSerialized]
        private bool m_TouchScreenButtonsRenderedAtLeastOnce;

        [NonSerialized]
        private bool m_TouchScreenButtonsAllowedToRender;

        /// <summary>
        /// Static and shared by all viewers, unlike the per-viewer m_TouchScreenEnabled field.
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

        [NonSerialized]
        private int m_TouchPadEnabled;

        [NonSerialized]
        private static int m_TouchPadEnabledForNewViewers;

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

        [NonSerialized]
        private static ulong m_LastTouchScreenEventTimeInAnyViewer;

        [NonSerialized]
        private ulong m_LastMouseMoveEventStartTime;

        [NonSerialized]
        private static int m_Input3DMouseEnabledForNewViewers;

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread by default. The
        /// System.Windows.Forms.Timer field declared earlier ticks on the UI thread instead.
        /// </summary>
        [NonSerialized]
        private System.Timers.Timer m_thread_timer_for_redraw;

        [NonSerialized]
        private ulong m_timerCallNativeDraw_Tick;

        [NonSerialized]
        private bool useRenderloopInsteadOfTimers;

        [NonSerialized]
        private static System.Windows.Forms.Cursor m_CursorOnFocusDefault;

        [NonSerialized]
        private static ViewerRendererSettings m_ViewerRendererSettingsForNewViewers;

        [NonSerialized]
        private ViewerRendererSettings m_ViewerRendererSettingsForThisViewer;

        [NonSerialized]
        private PolygonSelectionMode m_PolygonSelectionMode;

        [NonSerialized]
        private List<PolygonSelectionClick> m_PolygonSelectionClicks;

        [NonSerialized]
        private bool m_AnimateFromActive;

        [NonSerialized]
        private volatile int m_AnimateInsideFinishingNowOrAnimate;

        [NonSerialized]
        private Matrix4 m_AnimateFromViewMatrix;

        [NonSerialized]
        private double m_AnimateFromZoomFactor;

        [NonSerialized]
        private SuppressDrawLock m_AnimateFromDrawLock;

        [NonSerialized]
        private Player m_viewAnimationPlayer;

        [NonSerialized]
        private Player m_sphereAnimationPlayer;

        [NonSerialized]
        private SphereObject m_sphereMarkerForAnimation;

        [NonSerialized]
        private double m_sphereAnimationStartRadius;

        [NonSerialized]
        private bool m_AlwaysRedrawForBenchmarks;

        [NonSerialized]
        private bool m_VisualizeSelectedDisabled;

        [NonSerialized]
        private bool m_VisualizeSelectedIsUsingFreeformAllowedColor;

        [NonSerialized]
        private bool m_VisualizeDisableAllHighlightEffects;

        /// <summary>
        /// Parent and child links of the viewer sharing tree, kept in step by the
        /// ViewerSharingParent setter. That setter creates the parent's children list on first use,
        /// adds this viewer when the link is set and removes it when the link changes.
        /// </summary>
        [NonSerialized]
        private Viewer m_ViewerSharingParent;

        [NonSerialized]
        private List<Viewer> m_ViewerSharingChildren;

        [NonSerialized]
        private int m_ViewerSharingChildrenAutoEnforceDrawMode;

        [NonSerialized]
        private bool? _IsFreeformingDisallowedGrayOutEnabled;

        [NonSerialized]
        private bool m_SetRotationCenterByMouseWheelClickDisabled;

        /// <summary>
        /// Static, so it names at most one viewer across the process. Its property setter stores
        /// null in place of a viewer that is not yet initialized.
        /// </summary>
        [NonSerialized]
        private static Viewer m_ViewerWithLastMouseEvents;

        [NonSerialized]
        private static bool m_FileDialogFilter_AllowForeignDataType1;

        [NonSerialized]
        private static bool m_FileDialogFilter_AllowPointClouds;

        [NonSerialized]
        private List<KeyValuePair<WeakReferenceT<ViewerObject>, int>> m_ViewerHibernationInitMeshAcceleratorInfo;

        [NonSerialized]
        private ToolStripProfessionalRenderer m_ContextMenuToolStripRenderer;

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
        /// Process-wide registry keyed by native viewer pointer. The map object itself is the lock
        /// taken in Viewers. An entry whose weak reference no longer has a live Target is skipped
        /// there.
        /// </summary>
        [NonSerialized]
        public static readonly Dictionary<IntPtr, WeakReferenceT<Viewer>> g_NativeViewersToDotNetViewers;

        [NonSerialized]
        public int m_setViewerNativeGlobalCallNumber;

        public static int g_setViewerNativeGlobalCallNumber;

        [NonSerialized]
        public ViewerObject m_SetObject3DRefRunningRightNowForThisObject;

        [NonSerialized]
        public bool? m_ViewerDotNetResizeUpdatePending;

        [NonSerialized]
        public ViewModeChangeByUserLock m_polygonSelectionViewModeUserLock;

        [NonSerialized]
        public ViewModeChangeByUserLock m_debugUserViewModeLock;

        private string customText;

        public ViewerCamera m_camera;

        /// <summary>
        /// Handlers are added and removed under MethodImplOptions.Synchronized, which locks on this
        /// instance, so concurrent subscribe and unsubscribe calls cannot lose each other's
        /// updates. Combining into a null field yields the new handler alone, and removing a
        /// handler that was never added leaves the field unchanged.
        /// </summary>
        public event OnViewerInitializationStateChangedEventHandler OnViewerInitializationStateChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                viewerInitializationStateChangedHandler = (OnViewerInitializationStateChangedEventHandler)Delegate.Combine(viewerInitializationStateChangedHandler, value);
                // Keeps this object reachable until the accessor has finished updating its field.
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                viewerInitializationStateChangedHandler = (OnViewerInitializationStateChangedEventHandler)Delegate.Remove(viewerInitializationStateChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_OnViewerInitializationStateChanged(Viewer value0, OnViewerInitializationState value1)
        {
            // Copies the field to a local first. A handler removed on another thread between the
            // null check and the call then cannot make the invocation hit null.
            OnViewerInitializationStateChangedEventHandler onViewerInitializationStateChangedEvent = viewerInitializationStateChangedHandler;
            if (onViewerInitializationStateChangedEvent != null)
            {
                onViewerInitializationStateChangedEvent(value0, value1);
            }
        }

        /// <summary>
        /// Public entry point for raising the event with this viewer as sender. Subscribers run
        /// synchronously on the calling thread before this returns.
        /// </summary>
        public void InvokeOnViewerInitializationStateChanged(OnViewerInitializationState stateChange)
        {
            raise_OnViewerInitializationStateChanged(this, stateChange);
        }

        /// <summary>
        /// Hides Control.Focus and returns nothing. It first connects native input to this viewer,
        /// then asks WinForms for keyboard focus. If the control is not already focused and
        /// WinForms refuses, it calls OnGotFocus itself with null event args, so GotFocus logic
        /// still runs and its handlers must accept null args.
        /// </summary>
        public new void Focus()
        {
            if (!ViewerInputFocus)
            {
                ViewerInputFocus = true;
            }
            // Focused is checked first, so base.Focus() is not called at all when the control
            // already has focus.
            if (!Focused && !base.Focus())
            {
                OnGotFocus(null);
            }
        }

        /// <summary>
        /// Win32 user32 entry points called through P/Invoke. WindowFromPoint takes screen
        /// coordinates and returns the handle of the window at that point, or IntPtr.Zero if there
        /// is none.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr handle, uint message, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern int PostThreadMessage(uint idThread, uint message, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hwnd, IntPtr lpdwProcessId);

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(Point point);

        /// <summary>
        /// The stored flag always changes, but the gradient is rewritten only when it is being
        /// turned off or when its start and end colors differ. For example, with ColorStart equal
        /// to ColorEnd, setting true leaves BackgroundGradient untouched, while setting false
        /// writes it back with m_Enabled cleared.
        /// </summary>
        public bool BackgroundGradientAllowed
        {
            get
            {
                return backgroundGradientAllowed;
            }
            set
            {
                backgroundGradientAllowed = value;
                // Reads the gradient, edits m_Enabled and assigns it back through the property, so
                // the BackgroundGradient setter sees the change.
                BackgroundGradient value2 = BackgroundGradient;
                if (value2.ColorEnd != value2.ColorStart || !value)
                {
                    value2.m_Enabled = value;
                    BackgroundGradient = value2;
                }
                else
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Asks the native side which viewer currently accepts input and maps that native pointer
        /// back to its managed Viewer. Returns null when no viewer holds input.
        /// </summary>
        public unsafe static Viewer ViewerWithInputFocus
        {
            get
            {
                MelsaRen.Viewer* ptr = Module1.RendererAcceptsInputOrDeferred();
                if (ptr == null)
                {
                    return null;
                }
                return _findViewerFromNative(ptr);
            }
            private set
            {
                // The native side holds the focus: a viewer takes it, null takes it from the
                // current holder.
                MelsaRen.Viewer* ptr = value != null ? value.getViewerNative() : Module1.RendererAcceptsInputOrDeferred();
                if (ptr != null)
                {
                    Module1.Viewer_SetInputConnected(ptr, value != null);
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
                // Through this setter, the static field only ever names an initialized viewer or
                // null.
                if (value != null && !value.IsInitialized)
                {
                    value = null;
                }
                m_ViewerWithLastMouseEvents = value;
            }
        }

        /// <summary>
        /// Returns a fresh list, so callers may change it freely, and later registrations or
        /// disposals do not alter it. Dead weak references, collected viewers and disposed viewers
        /// are left out.
        /// </summary>
        public static List<Viewer> Viewers
        {
            get
            {
                List<Viewer> list = new List<Viewer>();
                // Holds the registry's own lock while enumerating. Another thread that changes the
                // map under the same lock therefore cannot invalidate the enumerator mid-loop.
                Monitor.Enter(g_NativeViewersToDotNetViewers);
                try
                {
                    using Dictionary<IntPtr, WeakReferenceT<Viewer>>.ValueCollection.Enumerator enumerator = g_NativeViewersToDotNetViewers.Values.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        WeakReferenceT<Viewer> current = enumerator.Current;
                        Viewer viewer = null;
                        if (current != null)
                        {
                            viewer = current.Target;
                            if (viewer != null && !viewer.IsDisposed)
                            {
                                // Skips a viewer that an earlier entry already produced, so each
                                // viewer appears once even if it is mapped under several keys.
                                // Contains is a linear scan over the list built so far.
                                if (list.Contains(viewer))
                                {
                                    continue;
                                }
                                list.Add(viewer);
                            }
                        }
                    }
                    // Orders by Module1.CompareViewersByIdentifier. A list of zero or one viewer
                    // is already in order, so sorting is skipped.
                    if (list.Count > 1)
                    {
                        list.Sort(Module1.CompareViewersByIdentifier);
                    }
                }
                finally
                {
                    Monitor.Exit(g_NativeViewersToDotNetViewers);
                }
                return list;
            }
        }

        /// <summary>
        /// The getter reads the native input-connected flag of this viewer, and false when there is
        /// no native viewer. Setting true makes this the focused viewer. Setting false releases
        /// focus only if this viewer currently holds it. In both cases the flag is then written on
        /// this viewer's own native object.
        /// </summary>
        public unsafe bool ViewerInputFocus
        {
            get
            {
                MelsaRen.Viewer* pActionViewer = getViewerNative();
                if (pActionViewer == null)
                {
                    return false;
                }
                bool result = Module1.Viewer_IsInputConnected(pActionViewer);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                if (value)
                {
                    ViewerWithInputFocus = this;
                }
                else if (ViewerWithInputFocus == this)
                {
                    ViewerWithInputFocus = null;
                }
                MelsaRen.Viewer* pActionViewer = getViewerNative();
                if (pActionViewer != null)
                {
                    Module1.Viewer_SetInputConnected(pActionViewer, value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Setting the current parent again returns at once. A non-null parent is rejected with an
        /// exception once this viewer is initialized, and a viewer cannot be its own parent.
        /// Clearing to null is allowed at any time.
        /// </summary>
        public Viewer ViewerSharingParent
        {
            get
            {
                return m_ViewerSharingParent;
            }
            set
            {
                if (object.ReferenceEquals(m_ViewerSharingParent, value))
                {
                    GC.KeepAlive(this);
                    return;
                }
                if (value != null && IsInitialized)
                {
                    throw new Exception("ViewerSharingParent can not be set after initialization");
                }
                if (object.ReferenceEquals(value, this))
                {
                    throw new Exception("ViewerSharingParent  can not be set to self");
                }
                // Detaches from the old parent before attaching to the new one, so through this
                // setter a viewer is listed under at most one parent.
                if (m_ViewerSharingParent?.m_ViewerSharingChildren != null)
                {
                    m_ViewerSharingParent.m_ViewerSharingChildren.Remove(this);
                }
                if (value != null)
                {
                    if (value.m_ViewerSharingChildren == null)
                    {
                        value.m_ViewerSharingChildren = new List<Viewer>();
                    }
                    // The Contains check keeps this viewer from being listed twice under the same
                    // parent.
                    if (!value.m_ViewerSharingChildren.Contains(this))
                    {
                        value.m_ViewerSharingChildren.Add(this);
                    }
                }
                m_ViewerSharingParent = value;
            }
        }

        /// <summary>
        /// Returns a copy, or an empty list when no child was ever added. Callers never see null
        /// and cannot edit the internal list.
        /// </summary>
        public List<Viewer> ViewerSharingChildren
        {
            get
            {
                List<Viewer> viewerSharingChildren = m_ViewerSharingChildren;
                if (viewerSharingChildren == null)
                {
                    return new List<Viewer>();
                }
                return new List<Viewer>(viewerSharingChildren);
            }
        }

        /// <summary>
        /// Follows ViewerSharingParent links upward and returns the topmost viewer. A viewer
        /// without a parent is its own root, and null input gives null. Example: with C under B and
        /// B under A, both C and B return A, and A returns itself.
        /// </summary>
        public static Viewer GetViewerSharingRoot(Viewer viewer)
        {
            if (viewer == null)
            {
                return null;
            }
            Viewer viewer2 = viewer;
            if (viewer.ViewerSharingParent != null)
            {
                do
                {
                    viewer2 = viewer2.ViewerSharingParent;
                }
                while (viewer2.ViewerSharingParent != null);
            }
            return viewer2;
        }

        /// <summary>
        /// Asks each child that is non-null, initialized and not hibernating to redraw, and returns
        /// how many were asked. Mode 1 calls EnforceDrawLater and mode 2 EnforceDrawSoon. Any other
        /// non-negative value, including 0 and 3, calls EnforceDrawNow. A negative mode, or a
        /// viewer with no children list, returns 0 at once.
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
            int num = 0;
            // An exception from any child's draw call ends the loop and is swallowed. The count
            // reached so far is still returned, so two successful children before a throwing third
            // give 2.
            try
            {
                int num2 = 0;
                while (num2 < m_ViewerSharingChildren.Count)
                {
                    Viewer viewer = m_ViewerSharingChildren[num2];
                    if (viewer != null && viewer.IsInitialized && !viewer.ViewerHibernation)
                    {
                        if (mode == 1)
                        {
                            viewer.EnforceDrawLater();
                        }
                        else if (mode == 2)
                        {
                            viewer.EnforceDrawSoon();
                        }
                        else
                        {
                            viewer.EnforceDrawNow();
                        }
                        num++;
                    }
                    num2++;
                }
            }
            catch (Exception)
            {
            }
            GC.KeepAlive(this);
            return num;
        }

        /// <summary>
        /// These wrappers fix the mode: 3 for now, 2 for soon and 1 for later.
        /// </summary>
        public int ViewerSharingChildrenEnforceDrawNow()
        {
            return ViewerSharingChildrenEnforceDraw(3);
        }

        public int ViewerSharingChildrenEnforceDrawSoon()
        {
            return ViewerSharingChildrenEnforceDraw(2);
        }

        public int ViewerSharingChildrenEnforceDrawLater()
        {
            return ViewerSharingChildrenEnforceDraw(1);
        }

        /// <summary>
        /// Stored as given, with no range check. If passed to ViewerSharingChildrenEnforceDraw, a
        /// negative value draws nothing, 1 and 2 draw later or soon, and any other value draws now.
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
        /// Reads 0 and ignores writes while there is no native viewer, so a value set before the
        /// native viewer exists is lost.
        /// </summary>
        public unsafe int KioskMode
        {
            get
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer == null)
                {
                    return 0;
                }
                int result = Module1.Viewer_GetKioskMode(pViewer);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer != null)
                {
                    Module1.Viewer_SetKioskMode(pViewer, value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Follows the KioskMode pattern: 0 without a native viewer, and a write is dropped until
        /// one exists.
        /// </summary>
        public unsafe int KioskModeAnimationRunning
        {
            get
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer == null)
                {
                    return 0;
                }
                int result = Module1.Viewer_GetKioskModeAnimationRunning(pViewer);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer != null)
                {
                    Module1.Viewer_SetKioskModeAnimationRunning(pViewer, value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Makes the current view the native kiosk mode's default view. Does nothing without a
        /// native viewer.
        /// </summary>
        public unsafe void SetKioskModeDefaultViewToCurrentView()
        {
            MelsaRen.Viewer* pViewer = m_pViewer;
            if (pViewer != null)
            {
                Module1.Viewer_SetKioskModeDefaultViewToCurrentView(pViewer);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Exposed in degrees while the native side stores radians. The getter multiplies by 180/π
        /// and the setter by π/180, both through float precision. Example: a native 0.5 reads as
        /// about 28.648, and writing 90 stores about 1.5708.
        /// </summary>
        public unsafe double KioskModeRotationAngleSpeed
        {
            get
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer == null)
                {
                    return 0;
                }
                float result = Module1.Viewer_GetKioskModeRotationAngleSpeed(pViewer);
                GC.KeepAlive(this);
                return (float)(result * 180.0 / (float)Math.PI);
            }
            set
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer != null)
                {
                    Module1.Viewer_SetKioskModeRotationAngleSpeed(pViewer, (float)((float)value / 180.0 * (float)Math.PI));
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Int value passed through to the native side unchanged. Reads 0 without a native viewer.
        /// </summary>
        public unsafe int ShowViewAxisRotationArea
        {
            get
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer == null)
                {
                    return 0;
                }
                int result = Module1.Viewer_GetViewAxisRotationArea(pViewer);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer != null)
                {
                    Module1.Viewer_SetViewAxisRotationArea(pViewer, value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Read as double but sent to the native side as float, so a written value reads back with
        /// float precision.
        /// </summary>
        public unsafe double ViewAxisRotationAreaSize
        {
            get
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer == null)
                {
                    return 0;
                }
                double result = Module1.Viewer_GetViewAxisRotationAreaSize(pViewer);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer != null)
                {
                    Module1.Viewer_SetViewAxisRotationAreaSize(pViewer, (float)value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Read-only. Returns -1 when the native viewer or its renderer is missing, which keeps it
        /// apart from any real sample count.
        /// </summary>
        public unsafe int AntiAliasingSampleCount
        {
            get
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer == null)
                {
                    return -1;
                }
                MelsaRen.Renderer* renderer = Module1.Viewer_GetRenderer(pViewer);
                if (renderer == null)
                {
                    GC.KeepAlive(this);
                    return -1;
                }
                int result = Module1.Renderer_GetAntiAliasingSampleCount(renderer);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Exposes the native TransparencyRenderMode enum as its int value. Returns -1 when the
        /// viewer or renderer is missing, and a write is dropped in those cases. Written ints are
        /// cast to the enum as given.
        /// </summary>
        public unsafe int TransparencyMode
        {
            get
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer == null)
                {
                    return -1;
                }
                MelsaRen.Renderer* renderer = Module1.Viewer_GetRenderer(pViewer);
                if (renderer == null)
                {
                    GC.KeepAlive(this);
                    return -1;
                }
                MelsaRen.Renderer.TransparencyRenderMode transparencyMode_ = Module1.Renderer_GetTransparencyMode(renderer);
                GC.KeepAlive(this);
                return (int)transparencyMode_;
            }
            set
            {
                MelsaRen.Viewer* pViewer = m_pViewer;
                if (pViewer != null)
                {
                    MelsaRen.Renderer* renderer = Module1.Viewer_GetRenderer(pViewer);
                    if (renderer == null)
                    {
                        GC.KeepAlive(this);
                        return;
                    }
                    Module1.Renderer_SetTransparencyMode(renderer, (MelsaRen.Renderer.TransparencyRenderMode)value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Static and passed to Module1 with no viewer pointer, so it reads and sets one flag set
        /// for the renderer as a whole rather than for this viewer.
        /// </summary>
        public static ulong RendererDriverWorkaroundFlags
        {
            get
            {
                return Module1.Renderer_GetRendererBugWorkaroundFlags();
            }
            set
            {
                Module1.Renderer_SetRendererBugWorkaroundFlags(value);
            }
        }

        /// <summary>
        /// Static, so every Viewer instance sees the same stored settings object. Get and set only
        /// touch the static field.
        /// </summary>
        public static ViewerRendererSettings ViewerRendererSettingsForNewViewers
        {
            get
            {
                return m_ViewerRendererSettingsForNewViewers;
            }
            set
            {
                m_ViewerRendererSettingsForNewViewers = value;
            }
        }

        /// <summary>
        /// Three-state result: null when there is no native viewer or no renderer yet, otherwise
        /// the nullable answer the renderer returns.
        /// </summary>
        public unsafe bool? HasShaderSupport
        {
            get
            {
                MelsaRen.Viewer* ptr = getViewerNative();
                if (ptr == null)
                {
                    return null;
                }
                MelsaRen.Renderer* ptr2 = Module1.Viewer_GetRenderer(ptr);
                if (ptr2 == null)
                {
                    GC.KeepAlive(this);
                    return null;
                }
                bool? result = Module1.Renderer_HasShaderSupport(ptr2);
                GC.KeepAlive(this);
                return result;
            }
        }
    }
}
