/*
 * Drives the view animation player, maps ids to the viewer objects that belong to this viewer,
 * manages overlay render controls and the overlay and underlay bitmaps, and switches native
 * hibernation on and off. Each animation member copies m_viewAnimationPlayer into a local, locks
 * it with Monitor, and queries or changes the player; with no player it returns false or 0, or
 * does nothing. Viewer objects are held as WeakReferenceT entries in a sorted dictionary keyed by
 * id, and lookups, id acquisition and release lock that dictionary. Turning hibernation on records
 * which mesh accelerators each live object had, and turning it off rebuilds them. Most members end
 * with GC.KeepAlive(this) so the control stays reachable until the call returns.
 */
namespace VelneBex;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using VelneBex.Animation;
using msclr;
using Binding = System.Windows.Forms.Binding;

public partial class Viewer : UserControl
{
    /// <summary>
    /// Clears the player and raises the finished event with true only if it was playing just before
    /// the clear; a paused, stopped or empty player is cleared without raising the event.
    /// </summary>
    public void AnimateStop()
    {
        Player viewAnimationPlayer = m_viewAnimationPlayer;
        if (viewAnimationPlayer != null)
        {
            Monitor.Enter(viewAnimationPlayer);
            try
            {
                bool wasActive = this.m_viewAnimationPlayer.IsPlaying();
                this.m_viewAnimationPlayer.Clear(true);
                if (wasActive)
                {
                    InvokeOnViewerAnimateFinished(true);
                }
            }
            finally
            {
                Monitor.Exit(this.m_viewAnimationPlayer);
            }
        }

        GC.KeepAlive(this);
    }

    /// <summary>
    /// Jumps the running animation to its last frame: the view matrix and zoom from the end frame
    /// are applied to the viewer, the player is cleared, and the finished event is raised with
    /// false, unlike AnimateStop which passes true.
    /// </summary>
    public void AnimateFinishNow()
    {
        ViewerFrame viewerFrame;
        Player viewAnimationPlayer = m_viewAnimationPlayer;
        if (viewAnimationPlayer != null)
        {
            Monitor.Enter(viewAnimationPlayer);
            try
            {
                // The counter is raised for the whole call and lowered in the finally block, so it
                // stays balanced even if applying the frame throws.
                Interlocked.Add(ref m_AnimateInsideFinishingNowOrAnimate, 1);

                if (!this.m_viewAnimationPlayer.IsEmpty())
                {
                    // The frames at the end are read as a MATRIX value and cast to ViewerFrame;
                    // the view matrix is applied before the zoom.
                    viewerFrame = (ViewerFrame)this.m_viewAnimationPlayer.FramesAtEnd().Get(this, VelneBex.Animation.ValueType.MATRIX);
                    ViewMatrix = viewerFrame.viewMatrix;
                    ZoomFactor = viewerFrame.zoom;
                    // The player is cleared only after the final frame has been applied, so the
                    // viewer is left showing the end state.
                    this.m_viewAnimationPlayer.Clear(true);
                    InvokeOnViewerAnimateFinished(false);
                }
            }
            finally
            {
                Interlocked.Add(ref m_AnimateInsideFinishingNowOrAnimate, -1);

                Monitor.Exit(this.m_viewAnimationPlayer);
            }
        }

        GC.KeepAlive(this);
    }

    /// <summary>
    /// Returns true only when the player was playing and not already paused, and pauses it. Returns
    /// false in every other case, including when there is no player.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool AnimatePause()
    {
        Player viewAnimationPlayer = m_viewAnimationPlayer;

        if (viewAnimationPlayer != null)
        {
            Monitor.Enter(viewAnimationPlayer);
            try
            {
                if (!this.m_viewAnimationPlayer.IsPaused() && this.m_viewAnimationPlayer.IsPlaying())
                {
                    this.m_viewAnimationPlayer.Pause();
                    GC.KeepAlive(this);
                    return true;
                }
            }
            finally
            {
                Monitor.Exit(this.m_viewAnimationPlayer);
            }
        }

        GC.KeepAlive(this);
        return false;
    }

    /// <summary>
    /// Mirrors AnimatePause: resumes and returns true only when the player is paused and not
    /// playing. Returns false otherwise, also when there is no player.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool AnimateContinue()
    {
        Player viewAnimationPlayer = m_viewAnimationPlayer;
        if (viewAnimationPlayer != null)
        {
            Monitor.Enter(viewAnimationPlayer);
            try
            {
                if (this.m_viewAnimationPlayer.IsPaused() && !this.m_viewAnimationPlayer.IsPlaying())
                {
                    this.m_viewAnimationPlayer.Play();
                    GC.KeepAlive(this);
                    return true;
                }
            }
            finally
            {
                Monitor.Exit(this.m_viewAnimationPlayer);
            }
        }

        GC.KeepAlive(this);
        return false;
    }

    /// <summary>
    /// Reports the player's playing state under its lock, and false when there is no player.
    /// </summary>
    public bool AnimationOfViewIsGoingOn
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            Player viewAnimationPlayer = m_viewAnimationPlayer;
            if (viewAnimationPlayer != null)
            {
                Monitor.Enter(viewAnimationPlayer);
                try
                {
                    bool result2 = this.m_viewAnimationPlayer.IsPlaying();
                    GC.KeepAlive(this);
                    return result2;
                }
                finally
                {
                    Monitor.Exit(this.m_viewAnimationPlayer);
                }
            }

            GC.KeepAlive(this);
            return false;
        }
    }

    /// <summary>
    /// Gives the player's remaining milliseconds under its lock, and 0 when there is no player.
    /// </summary>
    public int AnimationOfViewMillisecondsRemaining
    {
        get
        {
            Player viewAnimationPlayer = m_viewAnimationPlayer;
            if (viewAnimationPlayer != null)
            {
                Monitor.Enter(viewAnimationPlayer);
                try
                {
                    int millisecondsRemaining = this.m_viewAnimationPlayer.MilliSecondsRemaining;
                    GC.KeepAlive(this);
                    return millisecondsRemaining;
                }
                finally
                {
                    Monitor.Exit(this.m_viewAnimationPlayer);
                }
            }

            GC.KeepAlive(this);
            return 0;
        }
    }

    /// <summary>
    /// Reads the flag directly, without taking the player lock.
    /// </summary>
    public bool AnimateFromIsActive
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return this.m_AnimateFromActive;
        }
    }

    /// <summary>
    /// Passes the matrix to the player's PremultiplyViewMatrixToAll under its lock and returns that
    /// call's result. Returns 0 when there is no player.
    /// </summary>
    public int AnimationOfViewGoingOnPremultiplyViewMatrixToAll(Matrix4 viewMatToPremultiply)
    {
        Player viewAnimationPlayer = m_viewAnimationPlayer;
        if (viewAnimationPlayer != null)
        {
            Monitor.Enter(viewAnimationPlayer);
            try
            {
                int result2 = this.m_viewAnimationPlayer.PremultiplyViewMatrixToAll(viewMatToPremultiply);
                GC.KeepAlive(this);
                return result2;
            }
            finally
            {
                Monitor.Exit(this.m_viewAnimationPlayer);
            }
        }

        GC.KeepAlive(this);
        return 0;
    }

    /// <summary>
    /// Each call creates a new AnimateDisabledLock bound to this viewer.
    /// </summary>
    public AnimateDisabledLock GetAnimateDisabledLock()
    {
        return new AnimateDisabledLock(this);
    }

    /// <summary>
    /// Both accessors are Synchronized, so combining and removing handlers on alsp is serialized on
    /// this instance.
    /// </summary>
    public event OnAnimationPlayerFrameDelegate OnAnimationPlayerFrame
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            alsp = (OnAnimationPlayerFrameDelegate)Delegate.Combine(alsp, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            alsp = (OnAnimationPlayerFrameDelegate)Delegate.Remove(alsp, value);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The delegate is copied into a local first, so a handler removed on another thread after the
    /// copy cannot turn the invoked value into null.
    /// </summary>
    [SpecialName]
    protected void raise_OnAnimationPlayerFrame(ulong value0)
    {
        OnAnimationPlayerFrameDelegate onAnimationPlayerFrameDelegate = alsp;
        onAnimationPlayerFrameDelegate?.Invoke(value0);
    }

    /// <see cref = "PolygonSelectionDisabledLock" />
    public PolygonSelectionDisabledLock GetPolygonSelectionDisabledLock()
    {
        return new PolygonSelectionDisabledLock(this);
    }

    /// <summary>
    /// Measures the scene from the current view position along the current view direction.
    /// </summary>
    public MinMaxDouble SceneSizeFromViewPointInViewDirection
    {
        get
        {
            Vec3 vec;
            Vec3 viewDirection = ViewDirection;
            vec = ViewPosition;
            return GetSceneSizeFromPointInDirection(vec, viewDirection);
        }
    }

    /// <summary>
    /// Measures from the origin rather than from the view position, then returns the result scaled
    /// by 2.0 through GetScaled.
    /// </summary>
    public MinMaxDouble GetSceneSizeInDirection(Vec3 direction)
    {
        Vec3 zero = new Vec3(0.0, 0.0, 0.0);
        MinMaxDouble sceneSizeFromPointInDirection = GetSceneSizeFromPointInDirection(zero, direction);
        MinMaxDouble scaled = sceneSizeFromPointInDirection.GetScaled(2.0);
        GC.KeepAlive(this);
        return scaled;
    }

    /// <summary>
    /// Returns the field as it stands, without locking.
    /// </summary>
    public ViewerObject GetSetObject3DRefRunningRightNowForThisObject()
    {
        return m_SetObject3DRefRunningRightNowForThisObject;
    }

    /// <summary>
    /// Looks up an id under the map lock and returns null when the map does not exist yet or the id
    /// is not registered.
    /// </summary>
    public ViewerObject GetViewerObject(int ViewerObject_ViewerObjectID)
    {
        SortedDictionary<int, WeakReferenceT<ViewerObject>> map_ID_TO_ViewerObject = m_Map_ID_TO_ViewerObject;

        if (map_ID_TO_ViewerObject == null)
        {
            return null;
        }

        Monitor.Enter(map_ID_TO_ViewerObject);
        try
        {
            if (m_Map_ID_TO_ViewerObject.ContainsKey(ViewerObject_ViewerObjectID))
            {
                // The explicit cast turns the stored WeakReferenceT entry into its ViewerObject.
                ViewerObject result = (ViewerObject)m_Map_ID_TO_ViewerObject[ViewerObject_ViewerObjectID];
                GC.KeepAlive(this);
                return result;
            }

            GC.KeepAlive(this);
            return null;
        }
        finally
        {
            Monitor.Exit(m_Map_ID_TO_ViewerObject);
        }
    }

    /// <summary>
    /// Resolves a native object to its managed ViewerObject. The id stored on the native object is
    /// looked up in this viewer's map, and a hit counts only when that entry's native pointer
    /// equals pObj. When allowViewerObjectByAnyOtherViewer is true and no such match exists, the
    /// reference handle stored on the native object is followed to a weak target instead, which
    /// does not depend on this map. All steps run under the map lock.
    /// </summary>
    public unsafe ViewerObject GetViewerObject(MelsaRen.Object3D* pObj, [MarshalAs(UnmanagedType.U1)] bool allowViewerObjectByAnyOtherViewer)
    {
        SortedDictionary<int, WeakReferenceT<ViewerObject>> map_ID_TO_ViewerObject = m_Map_ID_TO_ViewerObject;

        if (map_ID_TO_ViewerObject == null)
        {
            return null;
        }

        System.Threading.Monitor.Enter(map_ID_TO_ViewerObject);
        try
        {
            // A null pointer is treated like an object with id 0, and id 0 means no viewer object.
            int num = ((pObj != null) ? Module1.GetObject3DViewerObjectID(pObj) : 0);
            if (num == 0)
            {
                System.GC.KeepAlive(this);
                return null;
            }

            ViewerObject viewerObject = null;
            if (m_Map_ID_TO_ViewerObject.ContainsKey(num))
            {
                viewerObject = (ViewerObject)this.m_Map_ID_TO_ViewerObject[num];
            }

            // Without the fallback allowed, an id that this map does not hold ends the search
            // here.
            if (viewerObject == null && !allowViewerObjectByAnyOtherViewer)
            {
                System.GC.KeepAlive(this);
                return null;
            }

            MelsaRen.Object3D* ptr = (viewerObject != null) ? viewerObject.GetObject3D() : null;

            // In map-only mode, an id whose entry now points to a different native object yields
            // null rather than the wrong object.
            if (!allowViewerObjectByAnyOtherViewer)
            {
                if (ptr == pObj)
                {
                    System.GC.KeepAlive(this);
                    return viewerObject;
                }

                System.GC.KeepAlive(this);
                return null;
            }

            // With the fallback allowed, a matching map entry is still preferred over the native
            // reference.
            if (viewerObject != null && ptr == pObj)
            {
                System.GC.KeepAlive(this);
                return viewerObject;
            }

            // The fallback yields null when the native object has no reference handle, the handle
            // has no weak target, or the target is no longer a live ViewerObject.
            NativeHandle* ptr2 = (NativeHandle*)Module1.GetObject3DViewerObjectReference(pObj);

            if (ptr2 == null)
            {
                System.GC.KeepAlive(this);
                return null;
            }

            WeakReference weakReference = Module1.GetWeakTarget(ptr2);

            if (weakReference == null)
            {
                System.GC.KeepAlive(this);
                return null;
            }

            ViewerObject viewerObject2 = weakReference.Target as ViewerObject;

            if (viewerObject2 != null)
            {
                System.GC.KeepAlive(this);
                return viewerObject2;
            }

            System.GC.KeepAlive(this);
            return null;
        }
        finally
        {
            System.Threading.Monitor.Exit(m_Map_ID_TO_ViewerObject);
        }
    }

    /// <summary>
    /// Defaults to the map-only lookup, so only objects registered in this viewer's map are found.
    /// </summary>
    public unsafe ViewerObject GetViewerObject(MelsaRen.Object3D* pObj)
    {
        return GetViewerObject(pObj, false);
    }

    /// <summary>
    /// Returns 0 both for a null pointer and for an object this viewer's map does not resolve.
    /// </summary>
    public unsafe int GetViewerObjectID(MelsaRen.Object3D* pObj)
    {
        if (pObj == null)
        {
            return 0;
        }

        ViewerObject viewerObject = GetViewerObject(pObj);

        if (viewerObject == null)
        {
            return 0;
        }

        int viewerObjectID = viewerObject.ViewerObjectID;
        GC.KeepAlive(this);
        return viewerObjectID;
    }

    /// <summary>
    /// Monitor.IsEntered is true only when the calling thread holds the map lock. The result is
    /// false when the map does not exist.
    /// </summary>
    public bool LockMapIDToViewerObjectIsAcquiredByThisThread
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            byte b;
            SortedDictionary<int, WeakReferenceT<ViewerObject>> map_ID_TO_ViewerObject = m_Map_ID_TO_ViewerObject;
            b = ((map_ID_TO_ViewerObject != null && System.Threading.Monitor.IsEntered(map_ID_TO_ViewerObject)) ? ((byte)1) : ((byte)0));
            System.GC.KeepAlive(this);
            return b != 0;
        }
    }

    /// <summary>
    /// Removal is skipped only once both IsDisposed and m_IsDisposedFinished are true. Releasing an
    /// id that is not registered does nothing.
    /// </summary>
    public void ReleaseViewerObjectID(int id)
    {
        if (!IsDisposed || !m_IsDisposedFinished)
        {
            System.Threading.Monitor.Enter(m_Map_ID_TO_ViewerObject);
            try
            {
                if (m_Map_ID_TO_ViewerObject.ContainsKey(id))
                {
                    m_Map_ID_TO_ViewerObject.Remove(id);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_Map_ID_TO_ViewerObject);
            }

            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Advances the shared counter before using it, so an id is never the counter's value from
    /// before the call. Ids already in the map are skipped, but if the occupying entry is obj
    /// itself, that id is returned without adding anything. Example: the counter is at 5 and
    /// becomes 6; if 6 belongs to another object and 7 is free, the counter ends at 7 and obj is
    /// added as 7.
    /// </summary>
    public int AcquireNextViewerObjectID(ViewerObject obj)
    {
        System.Threading.Monitor.Enter(m_Map_ID_TO_ViewerObject);
        try
        {
            m_pInfo.m_NextViewerObjectID.op_Increment(0);

            int num = m_pInfo.m_NextViewerObjectID.Value;

            while (m_Map_ID_TO_ViewerObject.ContainsKey(num))
            {
                if ((ViewerObject)this.m_Map_ID_TO_ViewerObject[num] == obj)
                {
                    System.GC.KeepAlive(this);
                    return num;
                }

                m_pInfo.m_NextViewerObjectID.op_Increment(0);

                num = m_pInfo.m_NextViewerObjectID.Value;
            }

            m_Map_ID_TO_ViewerObject.Add(num, new WeakReferenceT<ViewerObject>(obj, true));
            System.GC.KeepAlive(this);
            return num;
        }
        finally
        {
            System.Threading.Monitor.Exit(m_Map_ID_TO_ViewerObject);
        }
    }

    /// <summary>
    /// Forwards to raise_OnRemoveObject with the object unchanged.
    /// </summary>
    public void InvokeOnRemoveObjectEvent(ViewerObject obj)
    {
        raise_OnRemoveObject(obj);
    }

    /// <summary>
    /// A None filter returns an empty list at once. Otherwise the capacity is set to the full
    /// object count before filtering, so the list is not regrown while items are added.
    /// </summary>
    public List<ViewerObject> GetViewerObjectsSortedByDistanceTo(Vec3 location, ViewerObjectType type)
    {
        List<ViewerObject> list = new List<ViewerObject>();
        if (type == ViewerObjectType.None)
        {
            return list;
        }

        list.Capacity = ViewerObjects.Count;
        using (List<ViewerObject>.Enumerator enumerator = ViewerObjects.GetEnumerator())
        {
            if (enumerator.MoveNext())
            {
                do
                {
                    ViewerObject current = enumerator.Current;
                    // Disposed objects are skipped whatever their type, and every other
                    // object must share at least one type bit with the filter.
                    if (!current.IsDisposedViewerObject && (current.Type & type) != 0)
                    {
                        list.Add(current);
                    }
                }
                while (enumerator.MoveNext());
            }
        }

        // Sorting uses the ViewerObject distance comparer built around the given location.
        list.Sort(new ViewerObject.CompareByDistanceTo(location));
        GC.KeepAlive(this);
        return list;
    }

    /// <summary>
    /// Uses the Any filter, so the existing type check keeps objects with at least one type bit in
    /// common with Any.
    /// </summary>
    public List<ViewerObject> GetViewerObjectsSortedByDistanceTo(Vec3 location)
    {
        return GetViewerObjectsSortedByDistanceTo(location, ViewerObjectType.Any);
    }

    /// <summary>
    /// Returns whether the native viewer should go ahead with drawing. Drawing is refused when this
    /// control is hidden, or when its form is hidden or minimized. It is allowed when the control
    /// has no form.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool InvokeOnNativeViewerStartsDrawing([MarshalAs(UnmanagedType.U1)] bool updateInput, [MarshalAs(UnmanagedType.U1)] bool doFreeformingIfNeeded)
    {
        if (!Visible)
        {
            return false;
        }

        Form form = FindForm();

        if (form == null)
        {
            return true;
        }

        if (!form.Visible)
        {
            GC.KeepAlive(this);
            return false;
        }

        if (form.WindowState == FormWindowState.Minimized)
        {
            GC.KeepAlive(this);
            return false;
        }

        // The message queue is pumped only when both flags are false and DoEventsDuringForcedDraws
        // is set. Application.DoEvents runs pending window messages, so other handlers can run
        // before this method returns.
        if (!updateInput && !doFreeformingIfNeeded)
        {
            if (DoEventsDuringForcedDraws)
            {
                Application.DoEvents();
            }
        }

        GC.KeepAlive(this);
        return true;
    }

    /// <summary>
    /// Only senders that are ViewerObject instances get the message, and each is passed as both
    /// target and sender. Any other sender is ignored.
    /// </summary>
    public void InvokeOnViewerCallbackMessage(object sender, string message)
    {
        if (sender is ViewerObject viewerObject)
        {
            viewerObject.InvokeOnViewerCallbackMessage(viewerObject, message);
        }

        GC.KeepAlive(this);
    }

    /// <summary>
    /// Returns Unsupported for every control and does not read ctrl.
    /// </summary>
    public RetVal AddOrUpdateOverlayRenderControl(Control ctrl)
    {
        return RetVal.Unsupported;
    }

    /// <summary>
    /// Returns CouldNotBeFound when ctrl is null, when no overlay list exists, or when ctrl is not
    /// registered. For a registered control it calls the info's paint handler with null arguments
    /// and then returns Unimplemented.
    /// </summary>
    public RetVal UpdateOverlayRenderControlOnlyIfItWasAdded(Control ctrl)
    {
        if (ctrl != null)
        {
            SortedList<Control, OverlayRenderControlInfo> sortedList = m_OverlayRenderControls;
            if (sortedList != null)
            {
                if (sortedList.Keys.IndexOf(ctrl) < 0)
                {
                    System.GC.KeepAlive(this);
                    return RetVal.CouldNotBeFound;
                }

                OverlayRenderControlInfo overlayRenderControlInfo = m_OverlayRenderControls[ctrl];

                if (overlayRenderControlInfo != null)
                {
                    overlayRenderControlInfo.CatchPaintEventHandler(null, null);
                }

                System.GC.KeepAlive(this);
                return RetVal.Unimplemented;
            }
        }

        return RetVal.CouldNotBeFound;
    }

    /// <summary>
    /// Same return codes as the update method. A registered control has its info disposed before
    /// the entry is removed from the list.
    /// </summary>
    public RetVal RemoveOverlayRenderControl(Control ctrl)
    {
        if (ctrl != null)
        {
            SortedList<Control, OverlayRenderControlInfo> sortedList = m_OverlayRenderControls;
            if (sortedList != null)
            {
                if (!sortedList.ContainsKey(ctrl))
                {
                    System.GC.KeepAlive(this);
                    return RetVal.CouldNotBeFound;
                }

                OverlayRenderControlInfo overlayRenderControlInfo = m_OverlayRenderControls[ctrl];

                if (overlayRenderControlInfo != null)
                {
                    overlayRenderControlInfo.Dispose();
                }

                m_OverlayRenderControls.Remove(ctrl);
                System.GC.KeepAlive(this);
                return RetVal.Unimplemented;
            }
        }

        return RetVal.CouldNotBeFound;
    }

	/// <summary>
	/// Hit-tests the registered overlay controls in the list's key order and returns the first that
	/// contains the point. With findOverlayControlsChildAtPoint set, it descends to the deepest
	/// child under the point. Example: an overlay whose client origin is at viewer (100,50) gets
	/// viewer point (150,80) as client (50,30). If a child spans 40..70 and 20..50, the child is
	/// chosen and tested again at (10,10). It is returned once it has no child at that point.
	/// </summary>
	public Control GetOverlayControlAtPoint(Point pointInViewerCoordinates, [MarshalAs(UnmanagedType.U1)] bool findOverlayControlsChildAtPoint)
    {
        if (m_OverlayRenderControls == null)
        {
            return null;
        }

        for (int i = 0; i < this.m_OverlayRenderControls.Count; i++)
        {
            Control key = m_OverlayRenderControls.Keys[i];
            OverlayRenderControlInfo value = m_OverlayRenderControls.Values[i];

            if (key != null && value != null)
            {
                Point point = PointToScreen(pointInViewerCoordinates);
                Control control = key;
                // Each pass converts the screen point into the current control's client
                // coordinates, and the loop ends as soon as that point falls outside the control's
                // width or height.
                for (Point pointInClientCoordinates = key.PointToClient(point); pointInClientCoordinates.X >= 0 && pointInClientCoordinates.X < control.Width && pointInClientCoordinates.Y >= 0 && pointInClientCoordinates.Y < control.Height; pointInClientCoordinates = control.PointToClient(point))
                {
                    if (!findOverlayControlsChildAtPoint)
                    {
                        return control;
                    }

                    Control childAtPoint = control.GetChildAtPoint(pointInClientCoordinates);

                    if (childAtPoint == null)
                    {
                        return control;
                    }

                    control = childAtPoint;
                }
            }
        }

        GC.KeepAlive(this);
        return null;
    }

    /// <summary>
    /// True only when the counter is positive.
    /// </summary>
    public bool ViewerIsDrawingOverlayControls
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            InterlockedInteger viewerIsDrawingOverlayControls = m_ViewerIsDrawingOverlayControls;
            bool value = viewerIsDrawingOverlayControls.Value > 0;
            GC.KeepAlive(this);
            return (byte)(value ? 1 : 0) != 0;
        }
    }

    /// <summary>
    /// Every object in ViewerObjects is initialized, with no check for disposed objects.
    /// </summary>
    public void InitMeshAcceleratorsForRays()
    {
        using List<ViewerObject>.Enumerator enumerator = ViewerObjects.GetEnumerator();

        if (enumerator.MoveNext())
        {
            do
            {
                enumerator.Current.InitMeshAcceleratorsForRays();
            }
            while (enumerator.MoveNext());
        }

        GC.KeepAlive(this);
    }

    /// <summary>
    /// The getter returns false when there is no native viewer. The setter does nothing without a
    /// native viewer or when the value is already current.
    /// </summary>
    public unsafe bool ViewerHibernation
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            MelsaRen.Viewer* viewerNative = m_pViewer;

            if (viewerNative == null)
            {
                return false;
            }

            bool hibernating = Module1.GetViewerHibernation(viewerNative);
            GC.KeepAlive(this);
            return hibernating;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (m_pViewer != null && value != ViewerHibernation)
            {
                if (value)
                {
                    // Before the native switch, each non-disposed object gets a snapshot entry.
                    // Bit 1 of the entry is set when the object has a ray accelerator and bit 0
                    // when it has a point-search accelerator. For example, an object with only a
                    // ray accelerator is stored as 2.
                    m_ViewerHibernationInitMeshAcceleratorInfo = new List<KeyValuePair<WeakReferenceT<ViewerObject>, int>>();
                    foreach (ViewerObject viewerObject in ViewerObjects)
                    {
                        if (!viewerObject.IsDisposedViewerObject)
                        {
                            List<KeyValuePair<WeakReferenceT<ViewerObject>, int>> viewerHibernationInitMeshAcceleratorInfo = m_ViewerHibernationInitMeshAcceleratorInfo;
                            int acceleratorFlags = (viewerObject.HasMeshAcceleratorForRays() ? 1 : 0) * 2 + (viewerObject.HasMeshAcceleratorForPointSearch() ? 1 : 0);
                            KeyValuePair<WeakReferenceT<ViewerObject>, int> item = new KeyValuePair<WeakReferenceT<ViewerObject>, int>(new WeakReferenceT<ViewerObject>(viewerObject), acceleratorFlags);
                            viewerHibernationInitMeshAcceleratorInfo.Add(item);
                        }
                    }
                }

                Module1.SetViewerHibernation(m_pViewer, value);
                // After hibernation is turned off, only snapshot entries whose target is still
                // alive and not disposed are rebuilt. Entries with flags 0 are skipped.
                if (!value)
                {
                    List<KeyValuePair<WeakReferenceT<ViewerObject>, int>> viewerHibernationInitMeshAcceleratorInfo2 = m_ViewerHibernationInitMeshAcceleratorInfo;
                    if (viewerHibernationInitMeshAcceleratorInfo2 != null)
                    {
                        for (int i = 0; i < viewerHibernationInitMeshAcceleratorInfo2.Count; i++)
                        {
                            KeyValuePair<WeakReferenceT<ViewerObject>, int> tmpPtr = m_ViewerHibernationInitMeshAcceleratorInfo[i];
                            WeakReferenceT<ViewerObject> key = tmpPtr.Key;
                            ViewerObject viewerObject2 = ((key != null) ? key.Target : null);
                            if (viewerObject2 != null && !viewerObject2.IsDisposedViewerObject)
                            {
                                KeyValuePair<WeakReferenceT<ViewerObject>, int> tmpPtr2 = m_ViewerHibernationInitMeshAcceleratorInfo[i];
                                int flags = tmpPtr2.Value;
                                if (flags != 0)
                                {
                                    bool forRays = ((flags >> 1) & 1) != 0;
                                    bool forPointSearch = (flags & 1) != 0;
                                    // InitMeshAccelerators takes the point-search flag first and
                                    // the ray flag second, the reverse of their bit positions.
                                    viewerObject2.InitMeshAccelerators(forPointSearch, forRays);
                                }
                            }
                        }
                    }
                }

                GC.KeepAlive(this);
            }
        }
    }

    /// <summary>
    /// The message is queued before the event is raised, so handlers see it already in
    /// m_PrintfQueue.
    /// </summary>
    public void ProcessPrintfFromMelsaRenInternal(string msg, int ErrorIndicator)
    {
        m_PrintfQueue.Add(msg);
        raise_OnPrintfFromMelsaRen(msg, ErrorIndicator);
    }

    /// <summary>
    /// True for any nonzero counter, so unlike ViewerIsDrawingOverlayControls it also reports true
    /// for a negative count.
    /// </summary>
    public bool ViewerIsDrawingOverlayControlsRightNow
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            InterlockedInteger viewerIsDrawingOverlayControls = m_ViewerIsDrawingOverlayControls;
            byte b = ((viewerIsDrawingOverlayControls.Value == 0) ? ((byte)0) : ((byte)1));
            GC.KeepAlive(this);
            return b != 0;
        }
    }

    /// <summary>
    /// Disposes the managed overlay bitmap, clears the field, and asks the native viewer to destroy
    /// its overlay image (true selects overlay). Calling it again finds a null field and only
    /// repeats the native call.
    /// </summary>
    public unsafe void DestroyOverlayImage()
    {
        Bitmap overlayImage = m_OverlayImage;
        if (overlayImage != null)
        {
            overlayImage.Dispose();
        }

        m_OverlayImage = null;
        MelsaRen.Viewer* viewerNative = getViewerNative();

        if (viewerNative != null)
        {
            Module1.DestroyNativeOverlayOrUnderlayImage(viewerNative, true);
        }

        GC.KeepAlive(this);
    }

    /// <summary>
    /// The bitmap is created lazily at the control's size at that moment, and is not recreated
    /// after a resize. Returns null when none exists and creation is not requested.
    /// </summary>
    public Bitmap GetOverlayImage([MarshalAs(UnmanagedType.U1)] bool create_if_does_not_exist)
    {
        if (m_OverlayImage == null && create_if_does_not_exist)
        {
            m_OverlayImage = new Bitmap(Width, Height);
        }

        return m_OverlayImage;
    }

    /// <summary>
    /// Same steps as DestroyOverlayImage for the underlay, passing false to the native destroy
    /// call.
    /// </summary>
    public unsafe void DestroyUnderlayImage()
    {
        Bitmap underlayImage = m_UnderlayImage;
        if (underlayImage != null)
        {
            underlayImage.Dispose();
        }

        m_UnderlayImage = null;
        MelsaRen.Viewer* viewerNative = getViewerNative();

        if (viewerNative != null)
        {
            Module1.DestroyNativeOverlayOrUnderlayImage(viewerNative, false);
        }

        GC.KeepAlive(this);
    }

    /// <summary>
    /// Same lazy creation as GetOverlayImage, sized to the control at the time of the first
    /// request.
    /// </summary>
    public Bitmap GetUnderlayImage([MarshalAs(UnmanagedType.U1)] bool create_if_does_not_exist)
    {
        if (m_UnderlayImage == null && create_if_does_not_exist)
        {
            m_UnderlayImage = new Bitmap(Width, Height);
        }

        return m_UnderlayImage;
    }

    /// <summary>
    /// Forwards to the five-argument overload with 0, 0 and true as the remaining arguments.
    /// </summary>
    public void SetOverlayOrUnderlayImage([MarshalAs(UnmanagedType.U1)] bool setOverlay, Bitmap bmp)
    {
        SetOverlayOrUnderlayImage(setOverlay, bmp, 0, 0, true);
    }
}
