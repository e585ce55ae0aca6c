/*
 * Nested disposable lock types pair a state change on a Viewer with its undo on Dispose, and the
 * rest of this part of the Viewer handles polygon selection, a sphere pulse animation and several
 * thin wrappers over the native viewer. Most locks hold the viewer only through a WeakReference
 * and clear that reference before releasing, so a second Dispose does nothing and a collected
 * viewer is simply skipped. Polygon clicks accumulate in m_PolygonSelectionClicks while the mode
 * is Polygon, are trimmed or dropped by PolygonSelectionModeFinishCurrent, and such a list is what
 * callers pass to the PolygonSelectionCutOutPieces overloads. Native-backed properties fall back
 * to fixed defaults when m_pViewer is null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using MelsaRen;
using VelneBex.Animation;

namespace VelneBex;

public partial class Viewer : UserControl, IDisposable, ISerializable, IDeserializationCallback
{
  /// <summary>
  /// Keeps the viewer's m_AlwaysForceRedraw counter raised for the holder's lifetime; the counter
  /// is shared, so it stays above zero until every holder has released.
  /// </summary>
  public class AlwaysForceRedrawHolder : IDisposable
  {
    /// <summary>
    /// Weak so that a forgotten holder does not keep the viewer alive; null when constructed with a
    /// null viewer or after release.
    /// </summary>
    private WeakReference m_viewerRef;

    public AlwaysForceRedrawHolder(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool enforceDrawNow)
    {
      if (viewer != null)
      {
        m_viewerRef = new WeakReference(viewer);
        viewer.m_AlwaysForceRedraw.Increment();
        // With enforceDrawNow an immediate draw is requested right after the counter rises.
        if (enforceDrawNow)
          viewer.EnforceDrawNow();
      }
      GC.KeepAlive(this);
    }

    private void OnDispose()
    {
      ReleaseViewer();
    }

    private void ReleaseViewer()
    {
      Viewer target;
      WeakReference viewerRef = m_viewerRef;
      // Cleared before use so a repeated Dispose finds null and leaves the counter untouched.
      m_viewerRef = null;
      if (viewerRef != null)
      {
        target = viewerRef.Target as Viewer;
        if (target != null)
        {
          target.m_AlwaysForceRedraw.Decrement();
          InterlockedInteger alwaysForceRedraw = target.m_AlwaysForceRedraw;
          // Clamps at zero: if the counter was already 0, the decrement leaves -1 and this puts it
          // back to 0.
          if (alwaysForceRedraw.Value < 0)
            target.m_AlwaysForceRedraw.Value = 0;
        }
      }
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The disposing flag is ignored; both paths just release.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      ReleaseViewer();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Disables context menus while alive by raising m_ContextMenusDisabled, and optionally the
  /// expert wizard button through a second counter; each change is reported through
  /// updatedContextMenusDisabled.
  /// </summary>
  public class ContextMenusDisabledLock : IDisposable
  {
    private WeakReference m_viewerRef;
    private bool _keepExpertButtonEnabled;

    public ContextMenusDisabledLock(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool keepExpertButtonEnabled, [MarshalAs(UnmanagedType.U1)] bool closeExistingContextMenu)
    {
      // Default true means a lock built with a null viewer never touches the wizard counter on
      // release.
      _keepExpertButtonEnabled = true;
      if (viewer != null)
      {
        m_viewerRef = new WeakReference(viewer);
        viewer.m_ContextMenusDisabled.Increment();
        if (!keepExpertButtonEnabled)
          viewer.m_ContextMenusDisabled_ExpertWizardButtonDisabled.Increment();
        // Stored so the release decrements the wizard counter only if the constructor incremented
        // it.
        _keepExpertButtonEnabled = keepExpertButtonEnabled;
        // closeExistingContextMenu passes through, so a menu already open can be closed as menus
        // become disabled.
        viewer.updatedContextMenusDisabled(closeExistingContextMenu);
      }
      GC.KeepAlive(this);
    }

    public ContextMenusDisabledLock(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool keepExpertButtonEnabled)
      : this(viewer, keepExpertButtonEnabled, true)
    {
    }

    /// <summary>
    /// Defaults: the expert button stays enabled and an open menu is closed.
    /// </summary>
    public ContextMenusDisabledLock(Viewer viewer)
      : this(viewer, true, true)
    {
    }

    private void OnDispose()
    {
      ReleaseViewer();
    }

    private void ReleaseViewer()
    {
      Viewer target;
      WeakReference viewerRef = m_viewerRef;
      // Nulled first, as in AlwaysForceRedrawHolder, so only the first release reaches the
      // counters.
      m_viewerRef = null;
      if (viewerRef != null)
      {
        target = viewerRef.Target as Viewer;
        if (target != null)
        {
          target.m_ContextMenusDisabled.Decrement();
          InterlockedInteger contextMenusDisabled = target.m_ContextMenusDisabled;
          if (contextMenusDisabled.Value < 0)
            target.m_ContextMenusDisabled.Value = 0;
          if (!_keepExpertButtonEnabled)
            target.m_ContextMenusDisabled_ExpertWizardButtonDisabled.Decrement();
          // The zero clamp on the wizard counter runs even when this lock did not decrement it.
          InterlockedInteger contextMenusWizardButtonDisabled = target.m_ContextMenusDisabled_ExpertWizardButtonDisabled;
          if (contextMenusWizardButtonDisabled.Value < 0)
            target.m_ContextMenusDisabled_ExpertWizardButtonDisabled.Value = 0;
          // The parameterless overload passes true, so releasing also closes an open context menu
          // if menus are still disabled by other locks.
          target.updatedContextMenusDisabled();
        }
      }
      GC.KeepAlive(this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      ReleaseViewer();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }

  public partial class SuppressDrawLock : IDisposable
  {
    /// <summary>
    /// Chooses what redraw the lock requests when disposed; the two-argument constructor picks
    /// EnforceDrawNow.
    /// </summary>
    public enum OnDisposeBehaviour
    {
      None,
      EnforceDrawNow,
      EnforceDrawSoon,
      EnforceDrawLater
    }

    public OnDisposeBehaviour DisposeBehaviour;

    [MarshalAs(UnmanagedType.SysInt)]
    private IntPtr m_acquiredNativeDrawLock;

    private WeakReference m_viewerRef;

    public SuppressDrawLock(Viewer viewer, int waitForAllDrawingToBeFinishedTimeout)
      : this(viewer, waitForAllDrawingToBeFinishedTimeout, OnDisposeBehaviour.EnforceDrawNow)
    {
    }

    private void OnDispose()
    {
      ReleaseDrawLockState();
    }

    /// <summary>
    /// Both Dispose paths go to ReleaseDrawLockState regardless of disposing.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      ReleaseDrawLockState();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Turns off user input on the native viewer for the lock's lifetime and reports the change
  /// through updatedContextMenusDisabled on both acquire and release.
  /// </summary>
  public class SuppressUserInputLock : IDisposable
  {
    private WeakReference m_viewerRef;

    public SuppressUserInputLock(Viewer viewer)
    {
      if (viewer != null)
      {
        unsafe
        {
          m_viewerRef = new WeakReference(viewer);
          MelsaRen.Viewer* ptr = viewer.getViewerNative();
          if (ptr != null)
            Module1.Viewer_DisableUserInput(ptr);
          else
            m_viewerRef = null;
          // Runs even when no native viewer exists.
          viewer.updatedContextMenusDisabled();
        }
      }
      GC.KeepAlive(this);
    }

    private void OnDispose()
    {
      ReleaseViewer();
    }

    private void ReleaseViewer()
    {
      WeakReference viewerRef = m_viewerRef;
      m_viewerRef = null;
      if (viewerRef != null)
      {
        object target = viewerRef.Target;
        if (target is Viewer viewer)
        {
          unsafe
          {
            MelsaRen.Viewer* ptr = viewer.getViewerNative();
            // The native viewer is fetched again at release; if it is gone by then, only the menu
            // update runs.
            if (ptr != null)
              Module1.Viewer_EnableUserInput(ptr);
            viewer.updatedContextMenusDisabled();
          }
          GC.KeepAlive(this);
        }
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      ReleaseViewer();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Disables user zoom on the native viewer; both overrides do nothing when getViewerNative
  /// returns null.
  /// </summary>
  public class SuppressUserZoomLock : ux
  {
    public SuppressUserZoomLock(Viewer viewer)
      : base(viewer)
    {
    }

    public override void IncrementLock(Viewer viewer)
    {
      unsafe
      {
        MelsaRen.Viewer* ptr = viewer.getViewerNative();
        if (ptr == null)
          GC.KeepAlive(this);
        else
        {
          Module1.Viewer_DisableUserZoom(ptr);
          GC.KeepAlive(this);
        }
      }
    }

    public override void DecrementLock(Viewer viewer)
    {
      unsafe
      {
        MelsaRen.Viewer* ptr = viewer.getViewerNative();
        if (ptr == null)
          GC.KeepAlive(this);
        else
        {
          Module1.Viewer_EnableUserZoom(ptr);
          GC.KeepAlive(this);
        }
      }
    }
  }

  /// <summary>
  /// The counter is static, so this lock is tied to no single Viewer instance and takes no viewer
  /// argument.
  /// </summary>
  public class AutoFocusOnMouseMoveDisabledLock : IDisposable
  {
    public bool disposed;

    public AutoFocusOnMouseMoveDisabledLock()
    {
      disposed = false;
      Viewer.sm_AutoFocusOnMouseMoveDisabled.Increment();
    }

    private void OnDispose()
    {
      ReleaseLock();
    }

    private void ReleaseLock()
    {
      // The disposed flag makes the decrement happen once; since the field is public, setting it
      // to true from outside also skips the decrement.
      if (!disposed)
      {
        disposed = true;
        Viewer.sm_AutoFocusOnMouseMoveDisabled.Decrement();
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      ReleaseLock();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  public delegate void OnAddObjectFinishedDelegate(ViewerObject obj);

  /// <summary>
  /// Settings for a cut-view overlay; as a struct it copies by value, but restrictToTheseObjectIDs
  /// is a List, so copies share one list.
  /// </summary>
  public struct CutViewOverlayWindowProperties
  {
    public bool enabled;

    public bool translateCutBoxToMouse;

    public int transformPlaneByMouse;

    public Vec3 useMouseNormalWithThisAxisToDetermineCutPlane;

    public Vec3 useMouseNormalWithThisCenter;

    public Vec3 useThisTangentialAxis;

    public int cutLinePixels;

    public CPlane cutPlane;

    public OBox3 cutBoxWorld;

    public Vec3 screenPos;

    public Vec3 sizeScreen;

    public bool screenPosRelativeToWorld;

    public List<int> restrictToTheseObjectIDs;

    public Color backColor;

    public Color arrowColor;
  }

  public delegate void OnAnimationPlayerFrameDelegate(ulong time);

  public delegate void OnRemoveObjectFinishedDelegate(ViewerObject obj);

  public delegate void OnSetRotationCenterBySimulatedMouseWheelDelegate(Viewer v);

  /// <summary>
  /// Matches the arguments raised by updatedContextMenusDisabled: the current disabled state and
  /// the close request.
  /// </summary>
  public delegate void OnUpdatedContextMenusDisabledDelegate(bool disabled, bool closeExistingContextMenu);

  /// <summary>
  /// Empty body; calling it has no effect, as with the two methods below.
  /// </summary>
  public void intern_MyIViewerCallbacks_OnDrawObjectsAfter()
  {
  }

  public void intern_MyIViewerCallbacks_OnDrawHudBefore()
  {
  }

  public void PolygonSelectonPrepareAcceleration()
  {
  }

  public void PolygonSelectionModeAddClickPoint(Ray ray)
  {
    // Clicks are recorded only in Polygon mode; in any other mode the ray is ignored.
    if (m_PolygonSelectionMode != PolygonSelectionMode.Polygon)
      return;
    // A null result from PolygonSelectionCalculateNext adds nothing and raises no event.
    Nullable<PolygonSelectionClick> nullable = PolygonSelectionCalculateNext(ray);
    if (!nullable.HasValue)
      return;
    // The list is created lazily, since PolygonSelectionModeFinishCurrent resets it to null.
    if (m_PolygonSelectionClicks == null)
      m_PolygonSelectionClicks = new List<PolygonSelectionClick>();
    m_PolygonSelectionClicks.Add(nullable.Value);
    // Handlers receive the live list itself, not a copy, so they see later additions.
    raise_OnPolygonSelectionPolygonDrawingChanged(this, PolygonSelectionClicks);
  }

  public void PolygonSelectionModeAddClickPoint(MouseEventArgs argsOrNull)
  {
    if (m_PolygonSelectionMode != PolygonSelectionMode.Polygon)
      return;
    // Same flow as the Ray overload, with the next click derived from the mouse event, which may
    // be null.
    Nullable<PolygonSelectionClick> nullable = PolygonSelectionCalculateNext(argsOrNull);
    if (!nullable.HasValue)
      return;
    if (m_PolygonSelectionClicks == null)
      m_PolygonSelectionClicks = new List<PolygonSelectionClick>();
    m_PolygonSelectionClicks.Add(nullable.Value);
    raise_OnPolygonSelectionPolygonDrawingChanged(this, PolygonSelectionClicks);
  }

  public void PolygonSelectionModeRemoveLastPoint()
  {
    // Unlike adding, removal is refused only in PolygonClosed mode, so it also works outside
    // Polygon mode.
    if (m_PolygonSelectionMode == PolygonSelectionMode.PolygonClosed)
      return;
    List<PolygonSelectionClick> polygonSelectionClicks = m_PolygonSelectionClicks;
    // An empty or missing list is a no-op with no event.
    if (polygonSelectionClicks == null || polygonSelectionClicks.Count <= 0)
      return;
    m_PolygonSelectionClicks.RemoveAt(m_PolygonSelectionClicks.Count - 1);
    raise_OnPolygonSelectionPolygonDrawingChanged(this, PolygonSelectionClicks);
  }

  public unsafe void PolygonSelectionModeFinishCurrent([MarshalAs(UnmanagedType.U1)] bool cancel)
  {
    List<PolygonSelectionClick> currentClicks = m_PolygonSelectionClicks;
    // Captured before the list is reset, to decide at the end whether listeners must be told the
    // drawing was cleared.
    bool hadClicks = currentClicks != null && currentClicks.Count > 0;
    // The native mode is reset to None only when a selection list exists.
    if (m_PolygonSelectionClicks != null)
      Module1.Viewer_SetPolygonSelectionMode(m_pViewer, MelsaRen.PolygonSelectionModeBase.None);
    List<PolygonSelectionClick> selectionClicks = m_PolygonSelectionClicks;
    // From here on PolygonSelectionClicks reads null, so the final drawing-changed event reports
    // an empty drawing.
    m_PolygonSelectionClicks = null;
    Nullable<bool> halfPlaneMode = PolygonSelectionIsHalfPlaneMode(selectionClicks, new PolygonSelectionClick?());
    // A null result from PolygonSelectionIsHalfPlaneMode discards the clicks entirely: done is
    // raised with null and the drawing-changed event is suppressed.
    if (!halfPlaneMode.HasValue)
    {
      hadClicks = false;
      selectionClicks = null;
    }
    List<PolygonSelectionClick> finishedClicks;
    if (!cancel)
    {
      // In half-plane mode only the first and last clicks survive: clicks A,B,C,D lose C and then
      // B, leaving A,D; with two or fewer clicks nothing is removed.
      if (selectionClicks != null && selectionClicks.Count > 1 && halfPlaneMode.GetValueOrDefault(false) && selectionClicks.Count > 2)
      {
        do
        {
          selectionClicks.RemoveAt(selectionClicks.Count - 2);
        }
        while (selectionClicks.Count > 2);
      }
      finishedClicks = selectionClicks;
    }
    else
    {
      // Cancelling reports null to OnPolygonSelectionModeDone, though the list was still cleared
      // above.
      finishedClicks = null;
    }
    raise_OnPolygonSelectionModeDone(this, finishedClicks);
    // Drawing-changed is raised only if a non-empty drawing existed and was not discarded, so
    // finishing an empty selection raises just the done event.
    if (!hadClicks)
      return;
    raise_OnPolygonSelectionPolygonDrawingChanged(this, PolygonSelectionClicks);
  }

  public void SphereAnimation(
    Vec3 position,
    Color color,
    double renderDepthOffset,
    int duration,
    double startRadius,
    double finalScale)
  {
    Player sphereAnimationPlayer = m_sphereAnimationPlayer;
    // A request during a running pulse is ignored rather than restarting it.
    if (sphereAnimationPlayer != null && sphereAnimationPlayer.IsPlaying())
    {
      GC.KeepAlive(this);
    }
    else
    {
      if (m_sphereAnimationPlayer == null)
      {
        m_sphereAnimationPlayer = new Player();
        // A new player gets DestroyAnimationOnFinish; an idle existing player is emptied with
        // Clear(true) instead before reuse.
        m_sphereAnimationPlayer.DestroyAnimationOnFinish = true;
      }
      else
        m_sphereAnimationPlayer.Clear(true);
      m_sphereAnimationStartRadius = startRadius;
      // Any marker left from an earlier pulse is removed first, so this method keeps one animated
      // sphere; a marker already disposed is skipped.
      if (m_sphereMarkerForAnimation != null && !m_sphereMarkerForAnimation.IsDisposedViewerObject)
        RemoveObject(m_sphereMarkerForAnimation, true);
      SphereObject sphereMarkerForAnimation = AddSphereMarker(position, m_sphereAnimationStartRadius, color, true);
      m_sphereMarkerForAnimation = sphereMarkerForAnimation;
      m_sphereMarkerForAnimation.RenderDepthOffsetInWorldUnits = renderDepthOffset;
      Animation.Animation animation = new Animation.Animation();
      Track track = new Track();
      // The track animates a MATRIX value identified by this viewer, and its keyframes are built
      // from the marker's MatrixFromWorld.
      animation.Append(new TrackIdentifier(this, VelneBex.Animation.ValueType.MATRIX), track);
      Matrix4 matrixFromWorld = m_sphereMarkerForAnimation.MatrixFromWorld;
      // The key at time 0 uses scale 1.0, the marker as added with startRadius.
      track.Insert(0, ViewerFrame.CreateSphereAnimationFrame(matrixFromWorld, 1.0));
      m_sphereAnimationPlayer.Enqueue(animation);
      m_sphereAnimationPlayer.Play();
      Matrix4 matrixFromWorld1 = m_sphereMarkerForAnimation.MatrixFromWorld;
      // The end key with finalScale is appended at duration after Play has already been called, so
      // the track is extended while the player holds it.
      track.Append(ViewerFrame.CreateSphereAnimationFrame(matrixFromWorld1, finalScale), duration);
      GC.KeepAlive(this);
    }
  }

  public Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, [MarshalAs(UnmanagedType.U1)] bool keepBackupOfAllObjectsSynchronized, int textureCoord, Vec3 viewDir)
  {
    // The caller's viewDir is used directly with an orthogonal vector derived from it; crop and
    // prism cutting are off and the straight-line check is on.
    Vec3 orthogonalVector = viewDir.GetOrthogonalVector();
    Dictionary<ViewerObject, List<ViewerObject>> objectListDictionary = PolygonSelectionCutOutPieces(affectedObjects, currentClicks, keepBackupOfAllObjectsSynchronized, textureCoord, false, false, false, true, viewDir, orthogonalVector);
    GC.KeepAlive(this);
    return objectListDictionary;
  }

  public Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, [MarshalAs(UnmanagedType.U1)] bool keepBackupOfAllObjectsSynchronized, int textureCoord)
  {
    // Delegates with cropping and prism cutting off and the half-plane straight-line check on.
    return PolygonSelectionCutOutPieces(affectedObjects, currentClicks, keepBackupOfAllObjectsSynchronized, textureCoord, false, false, false, true);
  }

  public Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, [MarshalAs(UnmanagedType.U1)] bool keepBackupOfAllObjectsSynchronized, int textureCoord, [MarshalAs(UnmanagedType.U1)] bool cropInsteadOfCut, [MarshalAs(UnmanagedType.U1)] bool CutMeshAtPrism, [MarshalAs(UnmanagedType.U1)] bool cutMeshAtPrism_surfaceOnly_elseThrough)
  {
    return PolygonSelectionCutOutPieces(affectedObjects, currentClicks, keepBackupOfAllObjectsSynchronized, textureCoord, cropInsteadOfCut, CutMeshAtPrism, cutMeshAtPrism_surfaceOnly_elseThrough, true);
  }

  public Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, [MarshalAs(UnmanagedType.U1)] bool keepBackupOfAllObjectsSynchronized, int textureCoord, [MarshalAs(UnmanagedType.U1)] bool cropInsteadOfCut, [MarshalAs(UnmanagedType.U1)] bool CutMeshAtPrism, [MarshalAs(UnmanagedType.U1)] bool cutMeshAtPrism_surfaceOnly_elseThrough, [MarshalAs(UnmanagedType.U1)] bool checkForHalfPlaneCutModeWhereUserMightWantedToDrawAStraightLine)
  {
    // A null list or fewer than two clicks returns an empty dictionary without cutting anything.
    if (currentClicks != null && currentClicks.Count > 1)
    {
      PolygonSelectionClick currentClick = currentClicks[0];
      // The view direction comes from the first click's ViewPlane normal, so all clicks are
      // treated as seen from that first view.
      Vec3 normal = currentClick.ViewPlane.Normal;
      Vec3 vec3 = normal;
      Vec3 orthogonalVector = vec3.GetOrthogonalVector();
      Dictionary<ViewerObject, List<ViewerObject>> objectListDictionary = PolygonSelectionCutOutPieces(affectedObjects, currentClicks, keepBackupOfAllObjectsSynchronized, textureCoord, cropInsteadOfCut, CutMeshAtPrism, cutMeshAtPrism_surfaceOnly_elseThrough, checkForHalfPlaneCutModeWhereUserMightWantedToDrawAStraightLine, normal, orthogonalVector);
      GC.KeepAlive(this);
      return objectListDictionary;
    }
    GC.KeepAlive(this);
    return new Dictionary<ViewerObject, List<ViewerObject>>();
  }

  public List<PolygonSelectionClick> PolygonSelectionClicks
  {
    get{
    return m_PolygonSelectionClicks;
  }
    set{
            // Setting replaces the list without raising the drawing-changed event or touching the
            // native selection mode.
            m_PolygonSelectionClicks = value;
        }
  }

  public bool SetRotationCenterByMouseWheelClickDisabled
  {
    [return: MarshalAs(UnmanagedType.U1)] get{
    return m_SetRotationCenterByMouseWheelClickDisabled;
  }
    [param: MarshalAs(UnmanagedType.U1)] set{
    m_SetRotationCenterByMouseWheelClickDisabled = value;
  }
  }

  public unsafe double RotationCenterVisualizationRadius
  {
    get
    {
      MelsaRen.Viewer* pViewer = m_pViewer;
      // Without a native viewer the getter reports 1.0 and the setter does nothing.
      if (pViewer == null)
        return 1.0;
      double viewerRotCenterVisRadius = Module1.Viewer_GetViewerRotCenterVisRadius(pViewer);
      GC.KeepAlive(this);
      return viewerRotCenterVisRadius;
    }
    set{
      
      MelsaRen.Viewer* pViewer = m_pViewer;
      if (pViewer != null)
      {
        // Narrowed to float, so the stored radius can differ slightly from the value set.
        Module1.Viewer_SetViewerRotCenterVisRadius(pViewer, (float) value);
        GC.KeepAlive(this);
      }
    }
  }

  public unsafe bool VisualizeRotationCenterDuringRotation
  {
    [return: MarshalAs(UnmanagedType.U1)] get{
      
      MelsaRen.Viewer* pViewer = m_pViewer;
      // Reports false when no native viewer exists; setting is then a no-op.
      if (pViewer == null)
        return false;
      bool rotCenterDuringRot = Module1.Viewer_GetViewerRotCenterDuringRot(pViewer);
      GC.KeepAlive(this);
      return rotCenterDuringRot;
    }
    [param: MarshalAs(UnmanagedType.U1)] set{
      
      MelsaRen.Viewer* pViewer = m_pViewer;
      if (pViewer != null)
      {
        Module1.Viewer_SetViewerRotCenterVisibleDuringRot(pViewer, value);
        GC.KeepAlive(this);
      }
    }
  }

  public event EventHandler OnVisibilityGroupNameChanged
  {
    // Synchronized add and remove lock on this instance, so concurrent subscriptions cannot lose a
    // handler from the combined delegate.
    [MethodImpl(MethodImplOptions.Synchronized)] add{
    m_SimpleEventHandler3 = (EventHandler) Delegate.Combine(m_SimpleEventHandler3, value);
    GC.KeepAlive(this);
  }
  [MethodImpl(MethodImplOptions.Synchronized)] remove{
    m_SimpleEventHandler3 = (EventHandler) Delegate.Remove(m_SimpleEventHandler3, value);
    GC.KeepAlive(this);
  }
  }

  [SpecialName]
  protected void raise_OnVisibilityGroupNameChanged(object value0, EventArgs value1)
  {
    // Copied into a local so a concurrent removal cannot null the field between the check and the
    // call.
    EventHandler eventHandler = m_SimpleEventHandler3;
    if (eventHandler == null)
      return;
    eventHandler(value0, value1);
  }

  public void RaiseOnVisibilityGroupNameChanged(ViewerObject vobjOrnull)
  {
    object obj;
    EventArgs eventArgs = new EventArgs();
    // The sender is the given object, or the viewer itself when none is given.
    if (vobjOrnull == null)
      obj = this;
    else
      obj = vobjOrnull;
    raise_OnVisibilityGroupNameChanged(obj, eventArgs);
  }

  public unsafe double TextOutlineDeviation
  {
    get
    {
      MelsaRen.Viewer* pViewer = m_pViewer;
      // Both a missing native viewer and a missing renderer yield 0.0; the setter skips in the
      // same two cases.
      if (pViewer == null)
        return 0.0;
      MelsaRen.Renderer* rendererCurrent = Module1.Viewer_GetRenderer(pViewer);
      if (rendererCurrent == null)
      {
        GC.KeepAlive(this);
        return 0.0;
      }
      double textOutlineDeviation = Module1.Renderer_GetTextOutlineDeviation(rendererCurrent);
      GC.KeepAlive(this);
      return textOutlineDeviation;
    }
    set{
      
      MelsaRen.Viewer* pViewer = m_pViewer;
      if (pViewer != null)
      {
        MelsaRen.Renderer* rendererCurrent = Module1.Viewer_GetRenderer(pViewer);
        if (rendererCurrent == null)
        {
          GC.KeepAlive(this);
        }
        else
        {
          // Narrowed to float before reaching the renderer.
          Module1.Renderer_SetTextOutlineDeviation(rendererCurrent, (float) value);
          GC.KeepAlive(this);
        }
      }
    }
  }

  public unsafe bool AMDFlickeringMitigation
  {
    // Write-only; the value goes to the current renderer and is dropped when there is no viewer or
    // renderer.
    [param: MarshalAs(UnmanagedType.U1)] set{
      
      MelsaRen.Viewer* pViewer = m_pViewer;
      if (pViewer != null)
      {
        MelsaRen.Renderer* rendererCurrent = Module1.Viewer_GetRenderer(pViewer);
        if (rendererCurrent == null)
        {
          GC.KeepAlive(this);
        }
        else
        {
          Module1.Renderer_SetAmdFlickringMitigation(rendererCurrent, value);
          GC.KeepAlive(this);
        }
      }
    }
  }

  private void EventHandlerForm_Destroy()
  {
    // Unsubscribes only if the form is still alive; either way both fields are cleared.
    if (m_EventHandlerForm_CatchFormCloseTarget != null && m_EventHandlerForm_CatchFormClose != null)
    {
      Form target = m_EventHandlerForm_CatchFormCloseTarget.Target as Form;
      if (target != null)
        target.FormClosed -= m_EventHandlerForm_CatchFormClose;
    }
    m_EventHandlerForm_CatchFormClose = null;
    m_EventHandlerForm_CatchFormCloseTarget = null;
  }

  private void EventHandlerForm_Update()
  {
    // FindForm returns the form hosting this control, or null when it is not placed on one.
    Form form = this.FindForm();
    WeakReference eventHandlerEventHandler = m_EventHandlerForm_CatchFormCloseTarget;
    Form target = eventHandlerEventHandler != null ? eventHandlerEventHandler.Target as Form : null;
    // A change of host form, or a missing handler, first detaches from the previous form.
    if (target != form || m_EventHandlerForm_CatchFormClose == null)
      EventHandlerForm_Destroy();
    if (form == null)
      return;
    FormClosedEventHandler closedEventHandler = new FormClosedEventHandler(CatchFormClose);
    m_EventHandlerForm_CatchFormClose = closedEventHandler;
    form.FormClosed += closedEventHandler;
    // The form is held weakly, so the viewer's own reference does not keep a closed form alive.
    m_EventHandlerForm_CatchFormCloseTarget = new WeakReference(form);
  }

  private void CatchFormClose(object sender, FormClosedEventArgs args)
  {
    // Closing the host form uninitializes the viewer only if it is not disposed and the
    // m_InitializeUninitializeCalled counter is positive.
    if (m_IsDisposed)
      return;
    InterlockedInteger lInterlockedInteger = m_InitializeUninitializeCalled;
    if (lInterlockedInteger.Value <= 0)
      return;
    Uninitialize();
  }

  private void updatedContextMenusDisabled([MarshalAs(UnmanagedType.U1)] bool closeExistingContextMenu)
  {
    // A menu of this viewer that is open when menus become disabled is closed when asked.
    if (closeExistingContextMenu && ContextMenusDisabled)
      ContextMenu_CloseLastContextMenu(this, EventArgs.Empty);
    // Listeners get the current ContextMenusDisabled value, and the viewer redraws right after.
    raise_OnUpdatedContextMenusDisabled(ContextMenusDisabled, closeExistingContextMenu);
    EnforceDrawNow();
  }

  private void updatedContextMenusDisabled()
  {
    updatedContextMenusDisabled(true);
  }

  private unsafe void m_thread_timer_for_redraw_callback(object o)
  {
    MelsaRen.Viewer* pViewer = m_pViewer;
    // Asks the native viewer to draw with argument 0; nothing is drawn without a native viewer,
    // and the draw's result changes nothing further.
    if (pViewer == null || !Module1.Viewer_Draw(pViewer, 0L))
      GC.KeepAlive(this);
  }

  private void m_thread_timer_for_redraw_callback_ellapsed(object o, ElapsedEventArgs ea)
  {
    // The System.Timers elapsed event is routed to the same tick handler used for native drawing.
    timerCallNativeDraw_Tick(o, ea);
  }

  public string DebugName
  {
    get{
    return m_debugName;
  }
  }

  /// <summary>
  /// Despite its field-like name this is a property aliasing m_DeserializedControlName, which
  /// DebugName also reads.
  /// </summary>
  public string m_debugName
  {
    get{
    return this.m_DeserializedControlName;
  } set{
    this.m_DeserializedControlName = value;
  }
  }

  protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    // Managed disposal runs Dispose_internalCS and the finalizer path runs finalize_internalCS; in
    // both, the finally block makes the base UserControl dispose even if the internal step throws.
    if (disposing)
    {
      try
      {
        Dispose_internalCS();
      }
      finally
      {
        base.Dispose(true);
      }
    }
    else
    {
      try
      {
        finalize_internalCS();
      }
      finally
      {
        base.Dispose(false);
      }
    }
  }

  /// <summary>
  /// Raises and lowers m_animateDisableLockCount by one in each direction.
  /// </summary>
  public class AnimateDisabledLock : ux
  {
    public AnimateDisabledLock(Viewer viewer)
      : base(viewer)
    {
    }

    public override void IncrementLock(Viewer viewer)
    {
      viewer.m_animateDisableLockCount = viewer.m_animateDisableLockCount + 1;
    }

    public override void DecrementLock(Viewer viewer)
    {
      viewer.m_animateDisableLockCount = viewer.m_animateDisableLockCount - 1;
    }
  }

  /// <summary>
  /// Same pattern for the interlocked m_polygonSelectionDisabled counter.
  /// </summary>
  public class PolygonSelectionDisabledLock : ux
  {
    public PolygonSelectionDisabledLock(Viewer viewer)
      : base(viewer)
    {
    }

    public override void IncrementLock(Viewer viewer)
    {
      viewer.m_polygonSelectionDisabled.Increment();
      GC.KeepAlive(this);
    }

    public override void DecrementLock(Viewer viewer)
    {
      viewer.m_polygonSelectionDisabled.Decrement();
      GC.KeepAlive(this);
    }
  }

  public class LockMapIDToViewerObject : ux
  {
    /// <summary>
    /// Milliseconds passed to Monitor.TryEnter; -1 waits without limit.
    /// </summary>
    private int m_timeout;

    /// <summary>
    /// Set by Monitor.TryEnter; stays false if the timeout expires, which LockTaken exposes.
    /// </summary>
    private bool m_taken;

    public LockMapIDToViewerObject(Viewer viewer, int timeout)
      : base(viewer)
    {
      m_timeout = timeout;
      m_taken = false;
    }

    public LockMapIDToViewerObject(Viewer viewer)
      : base(viewer)
    {
      m_timeout = -1;
      m_taken = false;
    }

    public override void IncrementLock(Viewer viewer)
    {
      // The monitor is taken on the m_Map_ID_TO_ViewerObject object itself and is reentrant for
      // the same thread.
      Monitor.TryEnter(viewer.m_Map_ID_TO_ViewerObject, m_timeout, ref m_taken);
      GC.KeepAlive(this);
    }

    public override void DecrementLock(Viewer viewer)
    {
      // Exits only when the enter succeeded, since Monitor.Exit on a monitor the thread does not
      // hold throws SynchronizationLockException.
      if (m_taken)
        Monitor.Exit(viewer.m_Map_ID_TO_ViewerObject);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Callers using a finite timeout should check this before touching the map.
    /// </summary>
    public bool LockTaken
    {
      [return: MarshalAs(UnmanagedType.U1)] get{
        
        return m_taken;
      }
    }
  }
}
