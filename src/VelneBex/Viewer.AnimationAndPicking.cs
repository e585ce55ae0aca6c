/*
 * Implements the Viewer control's picking, clip-plane, view-definition and view-animation members,
 * mostly as thin wrappers over the native viewer reached through m_pViewer and Module1 calls.
 * Picking either casts a ray against every viewer object or filters the cached lists of parts
 * under the cursor. Clip-plane and view-size members forward to native getters and setters,
 * returning fixed defaults when no native viewer exists. View animation is a bracket: AnimateFrom
 * records the current view and holds a draw-suppression lock, the caller then changes the view,
 * and AnimateTo turns the difference into a track played by m_viewAnimationPlayer. All access to
 * that player is done under a lock on the player itself.
 */
namespace VelneBex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Windows.Forms;
    using VelneBex.Animation;

    public partial class Viewer : UserControl, IDisposable, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Snapshot of the live objects in the ID map, which holds weak references; a null map
        /// gives an empty list, and each call builds a new list, so later changes to the map do not
        /// affect a returned result.
        /// </summary>
        public List<ViewerObject> ViewerObjectsKnown
        {
            get
            {
                if (m_Map_ID_TO_ViewerObject != null)
                {
                    ViewerObject viewerObject;
                    WeakReferenceT<ViewerObject> weakReference;
                    List<ViewerObject> result;
                    // The map is locked for the whole walk so entries cannot be added or removed
                    // while its values are enumerated.
                    lock (m_Map_ID_TO_ViewerObject)
                    {
                        var list = new List<ViewerObject>(m_Map_ID_TO_ViewerObject.Values.Count);

                        using var enumerator = m_Map_ID_TO_ViewerObject.Values.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            weakReference = enumerator.Current;
                            // Null weak-reference entries are skipped, as are targets that have
                            // been collected (Target is null) or already disposed, so only usable
                            // objects are returned.
                            if (weakReference == null)
                            {
                                continue;
                            }
                            viewerObject = weakReference.Target;
                            if (viewerObject != null && !viewerObject.IsDisposedViewerObject)
                            {
                                list.Add(viewerObject);
                            }
                        }
                        // Calls to GC.KeepAlive(this) here and below keep the control reachable
                        // until that point, so it cannot be collected while the call, or a native
                        // call using m_pViewer, is still running.
                        GC.KeepAlive(this);
                        result = list;
                    }
                    return result;
                }
                return new List<ViewerObject>();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool get_PickableObject(ViewerObject obj)
        {
            bool result;
            // A null object is never pickable; otherwise membership in the pickable set decides.
            if (obj != null)
            {
                result = m_pInfo.m_PickableObjects.Contains(obj);
                GC.KeepAlive(this);
                return result;
            }

            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Looks the object up in the pickable set by its integer ID.
        /// </summary>
        public ViewerObject get_PickableObject(int id)
        {
            ViewerObject result = m_pInfo.m_PickableObjects[id];
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Casts the ray against every viewer object and returns the hits sorted by distance from
        /// the ray origin. The three restrict flags skip disposed, hidden or non-mouse-collider
        /// objects before any intersection test, tMin and tMax bound the search, and
        /// considerRenderDepthOffsetForOrder switches to a comparison that also takes each part's
        /// render depth offset into account.
        /// </summary>
        public List<ObjectPartInfo> castRay(
              Ray ray,
            [MarshalAs(UnmanagedType.U1)] bool multipleHitsPerObject,
            [MarshalAs(UnmanagedType.U1)] bool restrictToMouseColliders,
            [MarshalAs(UnmanagedType.U1)] bool restrictToVisibleObjects,
            double tMin,
            double tMax,
            [MarshalAs(UnmanagedType.U1)] bool considerRenderDepthOffsetForOrder)
        {
            List<ObjectPartInfo> result = new List<ObjectPartInfo>();

            // An invalid ray yields an empty list at once, with no object tested.
            if (!ray.isValid)
            {
                GC.KeepAlive(this);
                return result;
            }
            foreach (ViewerObject viewerObject in ViewerObjects)
            {
                if (viewerObject.IsDisposedViewerObject)
                {
                    continue;
                }
                if (restrictToVisibleObjects && !viewerObject.Visible)
                {
                    continue;
                }
                // IsMouseCollider is an integer; only the value 0 excludes an object, so any
                // nonzero value counts as a collider.
                if (restrictToMouseColliders && viewerObject.IsMouseCollider == 0)
                {
                    continue;
                }
                List<ObjectPartInfo> list = viewerObject.findRayIntersections(
                    ray, tMin, tMax, FeatureLabel.NONE, FeatureLabel.NONE);
                if (list == null || list.Count == 0)
                {
                    continue;
                }
                // With multiple hits every intersection of the object is kept; otherwise only the
                // first entry of its list is kept, so each object contributes at most one hit.
                if (multipleHitsPerObject)
                {
                    result.AddRange(list);
                }
                else
                {
                    result.Add(list[0]);
                }
            }
            // Sorting happens after all objects are gathered, so hits from different objects are
            // interleaved by distance rather than grouped by object.
            if (considerRenderDepthOffsetForOrder)
            {
                result.Sort(new Comparison<ObjectPartInfo>(ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOriginWithRenderOffsetWorldUnits));
            }
            else
            {
                result.Sort(new Comparison<ObjectPartInfo>(ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOrigin));
            }
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Same as the full overload with considerRenderDepthOffsetForOrder set to false, so hits
        /// are ordered by plain distance.
        /// </summary>
        public List<ObjectPartInfo> castRay(
            Ray ray,
            [MarshalAs(UnmanagedType.U1)] bool multipleHitsPerObject,
            [MarshalAs(UnmanagedType.U1)] bool restrictToMouseColliders,
            [MarshalAs(UnmanagedType.U1)] bool restrictToVisibleObjects,
            double tMin,
            double tMax)
        {
            return castRay(ray, multipleHitsPerObject, restrictToMouseColliders, restrictToVisibleObjects, tMin, tMax, false);
        }

        /// <summary>
        /// Returns the position of the first cursor entry whose object is obj, or -1 if none
        /// matches; a lower index means the entry comes earlier in the cursor list.
        /// </summary>
        public int IsObjectUnderCursor(ViewerObject obj)
        {
            int count = m_ObjectsUnderCursor.Count - 1;
            for (int index = 0; index <= count; index++)
            {
                if (m_ObjectsUnderCursor[index].obj == obj)
                {
                    GC.KeepAlive(this);
                    return index;
                }
            }
            GC.KeepAlive(this);
            return -1;
        }

        /// <summary>
        /// Returns the first cursor entry, in the cursor list's order, whose object is in
        /// allowed_objects. A null or empty list allows nothing and gives null; it does not mean
        /// all objects are allowed.
        /// </summary>
        public ObjectPartInfo FindObjectUnderCursor(List<ViewerObject> allowed_objects)
        {
            int index;
            if (allowed_objects != null)
            {
                if (allowed_objects.Count != 0)
                {
                    int count = m_ObjectsUnderCursor.Count;
                    index = 0;
                    for (int num4 = count; index < num4; index++)
                    {
                        // List.Contains is a linear search, so the cost grows with the size of
                        // both lists.
                        if (!allowed_objects.Contains(m_ObjectsUnderCursor[index].obj))
                            continue;
                        else
                        {
                            var itemundercursor = m_ObjectsUnderCursor[index];
                            GC.KeepAlive(this);
                            return itemundercursor;
                        }
                    }
                    GC.KeepAlive(this);
                    return null;
                }
            }
            GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// Returns the first cursor entry belonging to obj, or null; unlike the list overload, a
        /// null obj is compared like any other value.
        /// </summary>
        public ObjectPartInfo FindObjectUnderCursor(ViewerObject obj)
        {
            int index = 0;
            int count = m_ObjectsUnderCursor.Count;
            int num3 = index;
            for (; num3 < count; num3++)
            {
                if (m_ObjectsUnderCursor[num3].obj == obj)
                {
                    var itemundercursor = m_ObjectsUnderCursor[num3];
                    GC.KeepAlive(this);
                    return itemundercursor;
                }
            }
            GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// Like FindObjectUnderCursor with a list, but collects every matching entry in cursor-list
        /// order; a null or empty allowed list gives an empty result, never null.
        /// </summary>
        public List<ObjectPartInfo> FindObjectsUnderCursor(List<ViewerObject> allowed_objects)
        {
            int index;
            List<ObjectPartInfo> result = new List<ObjectPartInfo>();
            if (allowed_objects != null)
            {
                if (allowed_objects.Count != 0)
                {
                    int count = m_ObjectsUnderCursor.Count;
                    index = 0;
                    int num4 = count;
                    for (; index < num4; index++)
                    {
                        if (allowed_objects.Contains(m_ObjectsUnderCursor[index].obj))
                        {
                            result.Add(m_ObjectsUnderCursor[index]);

                        }
                    }
                    GC.KeepAlive(this);
                    return result;
                }
            }
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Copies the whole cursor list into a new list; a null cursor list gives an empty result.
        /// </summary>
        public List<ObjectPartInfo> FindObjectsUnderCursor()
        {
            List<ObjectPartInfo> result = new List<ObjectPartInfo>();
            if (m_ObjectsUnderCursor != null)
            {
                result.AddRange(m_ObjectsUnderCursor);
            }
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// Reads the count directly, without the null check that FindObjectsUnderCursor makes.
        /// </summary>
        public int ObjectsUnderCursorCount
        {
            get
            {
                var count = m_ObjectsUnderCursor.Count;
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// Returns a copy, so callers can change the list without affecting the viewer's own list.
        /// </summary>
        public List<ObjectPartInfo> ObjectsUnderCursor
        {
            get
            {
                return new List<ObjectPartInfo>(m_ObjectsUnderCursor);
            }
        }

        /// <summary>
        /// Copy of the cursor hits in their render-depth-offset order, kept separately from
        /// ObjectsUnderCursor.
        /// </summary>
        public List<ObjectPartInfo> ObjectsUnderCursorConsideringRenderDepthOffset
        {
            get
            {
                return new List<ObjectPartInfo>(m_ObjectsUnderCursorConsideringRenderDepthOffset);
            }
        }

        /// <summary>
        /// Objects under mouse given a explicit, non-mouse ray.
        /// </summary>

        public List<ObjectPartInfo> ObjectsUnderCustomMouseRay(Ray MouseRay, [MarshalAs(UnmanagedType.U1)] bool ConsideringRenderDepthOffsetForOrder)
        {
            // Delegates to the cast that respects mouse-collider states, visibility and
            // transparency; the flag picks the ordering with or without render depth offset.
            return castRayRespectingMouseColliderStatesVisibilityAndTransparency(MouseRay, ConsideringRenderDepthOffsetForOrder);
        }

        /// <summary>
        /// Clears by disabling every known plane ID, not by removing it, so the planes stay defined
        /// and can be enabled again.
        /// </summary>
        public void ClearViewClipPlanes()
        {
            IEnumerator<int> enumerator = ViewClipPlaneIDs.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    int current = enumerator.Current;
                    set_ViewClipPlanesEnabled(current, false);
                }
            }
            finally
            {
                // The enumerator is disposed in finally so it is released even if disabling a
                // plane throws.
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Removes the plane from the native viewer outright, unlike ClearViewClipPlanes, which
        /// only disables planes.
        /// </summary>
        public unsafe void RemoveViewClipPlane(int planeID)

        {
            Module1.Viewer_RemoveViewClipPlane(m_pViewer, planeID);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reading pairs each known plane ID with its plane; writing a null or empty list disables
        /// all planes, while a non-empty list sets only the listed planes and leaves the others
        /// untouched.
        /// </summary>
        public List<KeyValuePair<int, CPlane>> ViewClipPlanesWithID
        {
            get
            {
                List<KeyValuePair<int, CPlane>> result = new List<KeyValuePair<int, CPlane>>();
                IEnumerator<int> enumerator = ViewClipPlaneIDs.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        int current = enumerator.Current;
                        CPlane value = get_ViewClipPlanes(current);
                        KeyValuePair<int, CPlane> item = new KeyValuePair<int, CPlane>(current, value);
                        result.Add(item);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                if (value != null)
                {
                    if (value.Count != 0)
                    {
                        int count = value.Count;
                        int i = 0;
                        int num3 = count;
                        for (; i < num3; i++)
                        {
                            var v = value[i];
                            CPlane value2 = v.Value;
                            var u = value[i].Key;
                            set_ViewClipPlanes(u, value2);
                        }
                        GC.KeepAlive(this);
                        return;
                    }
                }
                // Reached for null or empty input, so assigning an empty list turns all clip
                // planes off.
                ClearViewClipPlanes();
            }
        }

        /// <summary>
        /// Backed by a field rather than a native call, so it can be read even when no native
        /// viewer exists.
        /// </summary>
        public bool ViewerIsDrawingRightNow
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_ViewerIsDrawingRightNow;
            }
        }

        /// <summary>
        /// Three-state result: null when there is no native viewer or nothing is being drawn, true
        /// while drawing offscreen, and false while drawing on screen. The offscreen check comes
        /// first, so offscreen drawing reports true whatever m_ViewerIsDrawingRightNow holds.
        /// </summary>
        public unsafe bool? ViewerIsDrawingOffscreenRightNow
        {
            get
            {
                MelsaRen.Viewer* ptr = m_pViewer;
                bool? result;
                if (ptr == null)
                {
                    result = null;
                }
                else if (Module1.Viewer_IsDrawingOffscreen(ptr))
                {
                    GC.KeepAlive(this);
                    result = true;
                }
                else if (!m_ViewerIsDrawingRightNow)
                {
                    result = null;
                }
                else
                {
                    result = false;
                }
                return result;
            }
        }

        /// <summary>
        /// Without a native viewer every plane reports disabled.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool get_ViewClipPlanesEnabled(int index)
        {
            MelsaRen.Viewer* ptr = m_pViewer;
            if (ptr == null)
            {
                return false;
            }
            bool result = Module1.Viewer_GetViewClipPlaneEnabled(ptr, index);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// With no native viewer the call does nothing; the setting is not stored for later.
        /// </summary>
        public unsafe void set_ViewClipPlanesEnabled(int index, [MarshalAs(UnmanagedType.U1)] bool onOff)
        {
            {
                MelsaRen.Viewer* ptr = m_pViewer;
                if (ptr != null)
                {
                    Module1.Viewer_SetViewClipPlaneEnabled(ptr, index, onOff);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Without a native viewer the intersection line reports as not drawn.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool get_ViewClipPlaneDrawIntersectionLine(int planeID)
        {
            MelsaRen.Viewer* ptr = m_pViewer;
            if (ptr == null)
            {
                return false;
            }
            bool result = Module1.Viewer_GetViewClipPlaneDrawIntersectionLine(ptr, planeID);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// With no native viewer the call does nothing.
        /// </summary>
        public unsafe void set_ViewClipPlaneDrawIntersectionLine(int planeID, [MarshalAs(UnmanagedType.U1)] bool drawIntersectionLine)
        {
            {
                MelsaRen.Viewer* ptr = m_pViewer;
                if (ptr != null)
                {
                    Module1.Viewer_SetViewClipPlaneDrawIntersectionLine(ptr, planeID, drawIntersectionLine);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Indexer exposed under the name ViewClipPlaneIntersectionLineWidth, keyed by plane ID;
        /// the getter returns 1 when no native viewer exists, and the setter does nothing then.
        /// </summary>
        [IndexerName("ViewClipPlaneIntersectionLineWidth")]
        public unsafe float this[int planeID]
        {
            get
            {
                MelsaRen.Viewer* ptr = m_pViewer;
                if (ptr == null)
                {
                    return 1f;
                }
                float result = Module1.Viewer_GetViewClipPlaneIntersectionLineWidth(ptr, planeID);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                {
                    MelsaRen.Viewer* ptr = m_pViewer;
                    if (ptr != null)
                    {
                        Module1.Viewer_SetViewClipPlaneIntersectionLineWidth(ptr, planeID, value);
                        GC.KeepAlive(this);
                    }
                }
            }
        }

        /// <summary>
        /// Takes screen coordinates, converts them to this control's client coordinates and builds
        /// the ray from those, so callers with a screen-space mouse position need no conversion of
        /// their own.
        /// </summary>
        public Ray MouseRayAtMousePositionOnScreen(int X, int Y)
        {
            Point screen = new Point(X, Y);
            Point point = PointToClient(screen);
            var clientY = point.Y;
            int clientX = point.X;
            Ray result = MouseRayAtMousePositionInViewer(clientX, clientY);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The window handle is passed only if it already exists, because reading Handle on a
        /// WinForms control creates it; otherwise IntPtr.Zero is passed to the three-argument
        /// overload.
        /// </summary>
        public void GetDPISettings(out double dpiX, out double dpiY)
        {
            IntPtr intPtr;
            if (base.IsHandleCreated)
            {
                intPtr = base.Handle;
            }
            else
            {
                intPtr = IntPtr.Zero;
            }
            GetDPISettings(out dpiX, out dpiY, intPtr);
        }

        public double WindowsDPIScalingFactor
        {
            get
            {
                double dpiX;
                double dpiY;
                // The arguments are passed in swapped order, which does not matter here because
                // only their average is used.
                GetDPISettings(out dpiY, out dpiX);
                if (dpiY > 0.0 && dpiX > 0.0)
                {
                    // Average DPI relative to the 96-DPI baseline: for example 144 and 144 give
                    // 1.5, and 120 and 144 give 132 / 96 = 1.375. A non-positive value on either
                    // axis falls back to 1.0.
                    return (dpiY + dpiX) * 0.5 / 96.0;
                }
                return 1.0;
            }
        }

        /// <summary>
        /// Another name for ViewDirection; hidden from designer serialization so it is not written
        /// twice.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Vec3 ViewAxisZ
        {
            get
            {
                return ViewDirection;
            }
            set
            {
                ViewDirection = value;
            }
        }

        /// <summary>
        /// Returns 0 with no native viewer. The setter narrows the value to float before passing it
        /// on.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public unsafe double ViewWidth
        {
            get
            {
                MelsaRen.Viewer* ptr = m_pViewer;
                if (ptr == null)
                {
                    return 0.0;
                }
                double result = Module1.Viewer_GetViewWidth(ptr);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                double ptr = value;
                // Outside an AnimateFrom bracket, any pending animation is first jumped to its end
                // and cleared, so the width set here is not overwritten by later animation frames;
                // inside the bracket the change becomes part of the animation target.
                if (!m_AnimateFromActive)
                {
                    AnimateFinishNow();
                }
                MelsaRen.Viewer* ptr2 = m_pViewer;
                if (ptr2 != null)
                {
                    Module1.Viewer_SetViewWidth(ptr2, (float)ptr);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Mirrors ViewWidth: 0 without a native viewer, a float-narrowed set, and the same rule
        /// for finishing pending animations.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public unsafe double ViewHeight
        {
            get
            {
                MelsaRen.Viewer* ptr = m_pViewer;
                if (ptr == null)
                {
                    return 0.0;
                }
                double result = Module1.Viewer_GetViewHeight(ptr);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                double ptr_1 = value;
                // Same animation rule as the ViewWidth setter.
                if (!m_AnimateFromActive)
                {
                    AnimateFinishNow();
                }
                MelsaRen.Viewer* ptr = m_pViewer;
                if (ptr != null)
                {
                    Module1.Viewer_SetViewHeight(ptr, (float)ptr_1);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The getter captures the view matrix and center plus either orthographic sizing (zoom,
        /// width, height) or perspective settings (mode, FOV, frustum offset), depending on the
        /// camera's current mode. The setter restricts the definition to the viewer's settings and
        /// then rebuilds the view from it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ViewDefinition ViewDefinition
        {
            get
            {
                ViewDefinition viewDefinition = new ViewDefinition();
                Matrix4 viewMatrix = ViewMatrix;
                viewDefinition.ViewMatrix = viewMatrix;
                Vec3 viewCenter = ViewCenter;
                viewDefinition.ViewCenter = viewCenter;
                if (!Camera.GetPerspectiveViewMode())
                {
                    double zoomFactor = ZoomFactor;
                    viewDefinition.ZoomFactor = zoomFactor;
                    double viewWidth = ViewWidth;
                    viewDefinition.ViewWidth = viewWidth;
                    double viewHeight = ViewHeight;
                    viewDefinition.ViewHeight = viewHeight;
                }
                else
                {
                    ViewDefinition.PerspectiveProjectionSettings perspectiveProjectionSettings = new ViewDefinition.PerspectiveProjectionSettings();
                    viewDefinition.PerspectiveSettings = perspectiveProjectionSettings;
                    ViewDefinition.PerspectiveProjectionSettings perspectiveProjectionSettings2 = perspectiveProjectionSettings;
                    ViewerCamera.ViewMode viewMode = Camera.GetViewMode();
                    perspectiveProjectionSettings2.ViewMode = viewMode;
                    double perspectiveViewFOV = Camera.GetPerspectiveViewFOV();
                    viewDefinition.PerspectiveSettings.HorizontalFov = perspectiveViewFOV;
                    Vec3 viewFrustumOffset = Camera.GetViewFrustumOffset();
                    viewDefinition.PerspectiveSettings.ViewFrustumOffset = viewFrustumOffset;
                }
                GC.KeepAlive(this);
                return viewDefinition;
            }
            set
            {
                if (value != null)
                {
                    // The restricted copy is used from here on, so fields outside the allowed
                    // settings never reach the camera.
                    value = RestrictViewDefinitionToSettings(value);
                    Camera.GetViewMode();
                    // Orthographic is the default; only a definition with perspective settings
                    // changes the mode.
                    ViewerCamera.ViewMode viewMode = ViewerCamera.ViewMode.Orthographic;
                    ViewDefinition.PerspectiveProjectionSettings perspectiveSettings = value.PerspectiveSettings;
                    if (perspectiveSettings != null)
                    {
                        viewMode = perspectiveSettings.ViewMode;
                    }
                    // The matrix is applied before the mode switch and before any sizing, so
                    // width, height or zoom act on the new orientation.
                    ViewMatrix = value.ViewMatrix;
                    Camera.SetViewMode(viewMode, false);
                    if (viewMode == ViewerCamera.ViewMode.Orthographic)
                    {
                        Camera.SetViewFrustumOffset(Vec3.Zero);
                        // With both sizes valid, the one that limits the fit is used. For example,
                        // in an 800x400 control (ratio 2) a 10x4 view (ratio 2.5) sets ViewWidth
                        // to 10, while a 6x4 view (ratio 1.5) sets ViewHeight to 4. A zero control
                        // height gives an infinite or NaN ratio, and the comparison then fails, so
                        // height is used.
                        if (!double.IsNaN(value.ViewHeight) && value.ViewHeight != 0.0
                            && !double.IsNaN(value.ViewWidth) && value.ViewWidth != 0.0)
                        {
                            double width = Size.Width;
                            double aspectRatio = width / Size.Height;
                            double viewWidth = value.ViewWidth;
                            double viewHeight = value.ViewHeight;
                            if (aspectRatio < viewWidth / viewHeight)
                            {
                                ViewWidth = viewWidth;
                            }
                            else
                            {
                                ViewHeight = viewHeight;
                            }
                        }
                        else if (!double.IsNaN(value.ViewHeight) && value.ViewHeight != 0.0)
                        {
                            ViewHeight = value.ViewHeight;
                        }
                        else if (!double.IsNaN(value.ViewWidth) && value.ViewWidth != 0.0)
                        {
                            ViewWidth = value.ViewWidth;
                        }
                        else if (!double.IsNaN(value.ZoomFactor) && value.ZoomFactor != 0.0)
                        {
                            ZoomFactor = value.ZoomFactor;
                        }
                        else
                        {
                            ZoomToFullScene();
                        }
                        // The center is applied last and only when it is finite, so a NaN center
                        // keeps whatever centering the sizing step produced.
                        if (!value.ViewCenter.isNaN_Or_Infinity)
                        {
                            SetViewCenter(value.ViewCenter);
                        }
                    }
                    else if (perspectiveSettings != null)
                    {
                        // In perspective mode only the FOV and frustum offset are applied; width,
                        // height and zoom are ignored.
                        Camera.SetPerspectiveViewFOV(perspectiveSettings.HorizontalFov, null);
                        Camera.SetViewFrustumOffset(perspectiveSettings.ViewFrustumOffset);
                    }
                    else
                    {
                        Camera.SetViewFrustumOffset(new Vec3(0.0, 0.0, 0.0));
                        Camera.SetPerspectiveViewFOV(90.0, null);
                        ZoomToFullScene();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the current view center, so the new axes keep the camera centered where it is now.
        /// </summary>
        public ViewDefinition ViewDefinitionCreateForCustomViewAxes(Vec3 axisRight, Vec3 axisUp, Vec3 viewDirection)
        {

            Vec3 viewCenterOld = ViewCenter;
            return ViewDefinitionCreateForCustomViewAxes(axisRight, axisUp, viewDirection, viewCenterOld);
        }

        /// <summary>
        /// Default duration passed by AnimateTo(bool); being virtual, a derived control can
        /// override it.
        /// </summary>
        public virtual int AnimateDefaultDuration
        {
            get
            {
                return 400;
            }
        }

        /// <summary>
        /// Starts the animation bracket: records the current view as the start state. Callers then
        /// change the view and call AnimateTo to animate from the recorded state to the new one.
        /// Does nothing if a bracket is already open or m_animateDisableLockCount is above zero.
        /// </summary>
        public void AnimateFrom()
        {
            if (m_AnimateFromActive || m_animateDisableLockCount > 0)
            {
                return;
            }
            // The draw-suppression lock is held until AnimateTo or AnimateToCancelAnimateFrom
            // disposes it.
            m_AnimateFromDrawLock = GetSuppressDrawLock();
            // The player is created on first use and set to destroy each animation when it
            // finishes.
            if (m_viewAnimationPlayer == null)
            {
                Player mviewAnimationPlayer = new Player();
                m_viewAnimationPlayer = mviewAnimationPlayer;
                m_viewAnimationPlayer.DestroyAnimationOnFinish = true;
            }
            // Set before the start state is recorded, so view setters called afterwards leave
            // running animations alone instead of finishing them.
            m_AnimateFromActive = true;
            SetAnimateFromStateFromCurrentView();
        }

        /// <summary>
        /// Uses AnimateDefaultDuration; like the full overload, it does nothing unless AnimateFrom
        /// is active.
        /// </summary>
        public void AnimateTo([MarshalAs(UnmanagedType.U1)] bool interruptCurrentAnimation)
        {
            AnimateTo(AnimateDefaultDuration, interruptCurrentAnimation);
        }

        /// <summary>
        /// Closes the bracket without animating, so the view stays as the caller changed it. It
        /// optionally stops any running animation and always releases the draw lock if one is held.
        /// </summary>
        public void AnimateToCancelAnimateFrom([MarshalAs(UnmanagedType.U1)] bool alsoAnimateStop, [MarshalAs(UnmanagedType.U1)] bool allowRaiseEventsIfStopped)
        {
            if (m_AnimateFromActive || m_AnimateFromDrawLock != null)
            {
                m_AnimateFromActive = false;
                if (alsoAnimateStop)
                {
                    AnimateStop(allowRaiseEventsIfStopped);
                }
                if (m_AnimateFromDrawLock != null)
                {
                    m_AnimateFromDrawLock.Dispose();
                    m_AnimateFromDrawLock = null;
                }
            }
        }

        /// <summary>
        /// Clears the player. If it had been playing, the camera is recentred on its frustum with a
        /// zero offset (except in PerspectiveImageViewer mode), and the finished event is raised
        /// with true unless events are disallowed or the control is disposed or disposing.
        /// </summary>
        public void AnimateStop([MarshalAs(UnmanagedType.U1)] bool allowRaiseEventsIfStopped)
        {
            if (m_viewAnimationPlayer != null)
            {
                lock (m_viewAnimationPlayer)
                {
                    // The playing state is read before Clear, since it decides whether the camera
                    // reset and the event happen.
                    bool flag = m_viewAnimationPlayer.IsPlaying();
                    m_viewAnimationPlayer.Clear(true);
                    if (flag)
                    {
                        // Camera is used only when m_camera is non-null.
                        if (m_camera != null && Camera.GetViewMode() != ViewerCamera.ViewMode.PerspectiveImageViewer)
                        {
                            Camera.LookAtFrustumCenter();
                            Camera.SetViewFrustumOffset(new Vec3(0.0, 0.0, 0.0));
                        }
                        if (allowRaiseEventsIfStopped && !IsDisposed && !base.Disposing)
                        {
                            InvokeOnViewerAnimateFinished(true);
                        }
                    }
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Stops the animation and allows the finished event to be raised.
        /// </summary>
        public void AnimateStop()
        {
            AnimateStop(true);
        }

        /// <summary>
        /// Jumps a queued animation straight to its final view, clears the player and raises the
        /// finished event with false, where AnimateStop passes true. An empty player is left
        /// untouched.
        /// </summary>
        public void AnimateFinishNow()
        {
            if (m_viewAnimationPlayer != null)
            {
                lock (m_viewAnimationPlayer)
                {
                    // The counter stays above zero while the end frame is applied and can be read
                    // through AnimateInsideFinishingNowOrAnimate; the finally block restores it
                    // even if applying the frame throws.
                    m_AnimateInsideFinishingNowOrAnimate++;
                    try
                    {
                        if (!m_viewAnimationPlayer.IsEmpty())
                        {
                            ViewerFrame value;
                            // The final frame of this viewer's matrix track is taken from the
                            // frames at the end of the player.
                            value = (ViewerFrame)m_viewAnimationPlayer.FramesAtEnd().Get(this, VelneBex.Animation.ValueType.MATRIX);

                            value.ApplyViewToViewer(this);
                            m_viewAnimationPlayer.Clear(true);
                            InvokeOnViewerAnimateFinished(false);
                        }
                    }
                    finally
                    {
                        m_AnimateInsideFinishingNowOrAnimate--;
                    }
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns true only if a playing, unpaused animation was paused by this call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AnimatePause()
        {
            if (m_viewAnimationPlayer != null)
            {
                lock (m_viewAnimationPlayer)
                {
                    if (!m_viewAnimationPlayer.IsPaused() && m_viewAnimationPlayer.IsPlaying())
                    {
                        m_viewAnimationPlayer.Pause();
                        GC.KeepAlive(this);
                        return true;
                    }
                }
            }
            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Returns true only if a paused, non-playing animation was resumed by this call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AnimateContinue()
        {
            if (m_viewAnimationPlayer != null)
            {
                lock (m_viewAnimationPlayer)
                {
                    if (m_viewAnimationPlayer.IsPaused() && !m_viewAnimationPlayer.IsPlaying())
                    {
                        m_viewAnimationPlayer.Play();
                        GC.KeepAlive(this);
                        return true;
                    }
                }
            }
            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Reads the playing state under the player lock; false when no player has been created.
        /// </summary>
        public bool AnimationOfViewIsGoingOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (m_viewAnimationPlayer != null)
                {
                    lock (m_viewAnimationPlayer)
                    {
                        bool flag = m_viewAnimationPlayer.IsPlaying();
                        GC.KeepAlive(this);
                        return flag;
                    }
                }
                GC.KeepAlive(this);
                return false;
            }
        }

        /// <summary>
        /// Remaining time reported by the player; 0 when no player exists.
        /// </summary>
        public int AnimationOfViewMillisecondsRemaining
        {
            get
            {
                if (m_viewAnimationPlayer != null)
                {
                    lock (m_viewAnimationPlayer)
                    {
                        int milliSecondsRemaining = m_viewAnimationPlayer.MilliSecondsRemaining;
                        GC.KeepAlive(this);
                        return milliSecondsRemaining;
                    }
                }
                GC.KeepAlive(this);
                return 0;
            }
        }

        /// <summary>
        /// True between AnimateFrom and the AnimateTo or AnimateToCancelAnimateFrom that closes the
        /// bracket.
        /// </summary>
        public bool AnimateFromIsActive
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_AnimateFromActive;
            }
        }

        /// <summary>
        /// Nonzero while AnimateFinishNow is applying the final frame.
        /// </summary>
        public int AnimateInsideFinishingNowOrAnimate
        {
            get
            {
                return m_AnimateInsideFinishingNowOrAnimate;
            }
        }

        /// <summary>
        /// Passes the matrix to the player, which premultiplies it onto all queued view matrices,
        /// and returns the player's result; 0 when no player exists.
        /// </summary>
        public int AnimationOfViewGoingOnPremultiplyViewMatrixToAll(Matrix4 viewMatToPremultiply)
        {
            if (m_viewAnimationPlayer != null)
            {
                lock (m_viewAnimationPlayer)
                {
                    int result = m_viewAnimationPlayer.PremultiplyViewMatrixToAll(viewMatToPremultiply);
                    GC.KeepAlive(this);
                    return result;
                }
            }
            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// Each call returns a new lock object built on this viewer.
        /// </summary>
        public AnimateDisabledLock GetAnimateDisabledLock()
        {
            return new AnimateDisabledLock(this);
        }

        /// <summary>
        /// Add and remove are synchronized on the instance, so concurrent subscriptions do not lose
        /// handlers during Delegate.Combine or Remove.
        /// </summary>
        public event OnAnimationPlayerFrameDelegate OnAnimationPlayerFrame
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_OnAnimationPlayerFrameHandler = (OnAnimationPlayerFrameDelegate)Delegate.Combine(m_OnAnimationPlayerFrameHandler, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_OnAnimationPlayerFrameHandler = (OnAnimationPlayerFrameDelegate)Delegate.Remove(m_OnAnimationPlayerFrameHandler, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_OnAnimationPlayerFrame(ulong value0)
        {
            // The handler is copied to a local first, so a concurrent removal cannot make it null
            // between the check and the call.
            OnAnimationPlayerFrameDelegate onAnimationPlayerFrame = m_OnAnimationPlayerFrameHandler;
            if (onAnimationPlayerFrame != null)
            {
                onAnimationPlayerFrame(value0);
            }
        }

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
                var v = ViewDirection;
                var vx = ViewPosition;
                var val = GetSceneSizeFromPointInDirection(vx, v);

                return val;
            }
        }

        /// <summary>
        /// Measures the scene from the origin along the given direction and returns the result of
        /// GetScaled(2.0) on that measurement.
        /// </summary>
        public MinMaxDouble GetSceneSizeInDirection(Vec3 direction)
        {
            Vec3 start = new Vec3(0.0, 0.0, 0.0);
            MinMaxDouble minmaxdouble = GetSceneSizeFromPointInDirection(start, direction);
            MinMaxDouble prd = minmaxdouble.GetScaled(2.0);
            GC.KeepAlive(this);
            return prd;
        }
    /// <summary>
    /// Closes the bracket opened by AnimateFrom: the view as it is now becomes the target, and an
    /// animation from the recorded start state to that target is queued or merged into the running
    /// one. It does nothing if no bracket is open. With a non-positive duration no animation is
    /// made and the view simply stays at the target.
    /// </summary>
    public void AnimateTo(int duration, [MarshalAs(UnmanagedType.U1)] bool interruptCurrentAnimation)
    {
        if (!m_AnimateFromActive)
        {
            return;
        }

        // The player exists here because AnimateFrom created it before setting
        // m_AnimateFromActive.
        Monitor.Enter(m_viewAnimationPlayer);
        try
        {
            if (duration > 0)
            {
                Track track2;
                int position;
                Track track;
                Frame frame;
                int position2;
                Track track3;
                ViewerFrame viewerFrame2;
                VelneBex.Animation.Animation animation;
                Track track4;
                // The target view with its mode, FOV and frustum offset.
                viewerFrame2 = new ViewerFrame(ViewMatrix, ZoomFactor, Camera.GetViewMode(), Camera.GetPerspectiveViewFOV(), Camera.GetViewFrustumOffset());
                // When interrupting a running animation, the frame at the current playback
                // position becomes the start of a transition to the target, so the motion
                // continues from where it is instead of jumping.
                if (interruptCurrentAnimation && !m_viewAnimationPlayer.IsEmpty())
                {
                    position = m_viewAnimationPlayer.Position;
                    track2 = m_viewAnimationPlayer.GetAnimation(0).Get(this, VelneBex.Animation.ValueType.MATRIX);
                    frame = track2.FrameAt(position);
                    track2.InterruptWithTransition(position, duration, frame, viewerFrame2, duration);
                }
                else if (!m_viewAnimationPlayer.IsEmpty())
                {
                    position2 = m_viewAnimationPlayer.Position;
                    track = m_viewAnimationPlayer.GetAnimation(0).Get(this, VelneBex.Animation.ValueType.MATRIX);
                    if (interruptCurrentAnimation)
                    {
                        track.AppendWithTransition(position2, duration, viewerFrame2, duration);
                    }
                    else
                    {
                        track.Append(viewerFrame2, duration);
                    }
                }
                else
                {
                    // With nothing queued, a new animation is built with a single matrix track for
                    // this viewer: it starts with the recorded start frame at position 0 and ends
                    // with the target frame after the given duration.
                    animation = new VelneBex.Animation.Animation();
                    track3 = new Track();
                    animation.Append(new TrackIdentifier(this, VelneBex.Animation.ValueType.MATRIX), track3);
                    track3.Insert(0, new ViewerFrame(m_AnimateFromViewMatrix, m_AnimateFromZoomFactor, m_AnimateFromViewMode, m_AnimateFromFOV, m_AnimateFromFrustumOffset));
                    m_viewAnimationPlayer.Enqueue(animation);
                    m_viewAnimationPlayer.Play();
                    track4 = track3;
                    track4.Append(viewerFrame2, duration);
                }
                // The view is reset to the recorded start state, so playback begins there rather
                // than at the target the caller already set. m_AnimateFromActive is still true at
                // this point, so these setters do not finish the newly queued animation.
                SetViewMatrixUnchecked(m_AnimateFromViewMatrix);
                ZoomFactor = m_AnimateFromZoomFactor;
            }

            // The bracket is closed inside the lock whether or not an animation was created.
            m_AnimateFromActive = false;
        }
        finally
        {
            Monitor.Exit(m_viewAnimationPlayer);
        }

        // The draw lock is released only after the player lock is freed, so drawing resumes once
        // the animation is fully set up.
        SuppressDrawLock animateFromDrawLock = m_AnimateFromDrawLock;
        if (animateFromDrawLock != null)
        {
            animateFromDrawLock.Dispose();
            m_AnimateFromDrawLock = null;
        }
    }

    }
}
