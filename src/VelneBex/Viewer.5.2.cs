/*
 * Reads and changes the viewer's state on behalf of the host control. It covers the known objects,
 * picking by rays and the cached hits under the cursor, view clip planes, view extent and saved
 * views, and the first step of view animation. Most native reads and writes go through m_pViewer
 * and return a fixed default when that pointer is null. The cursor lookups share
 * m_ObjectsUnderCursor and keep its order. AnimateFrom records a start state and sets
 * m_AnimateFromActive. While that flag is set, the ViewWidth and ViewHeight setters do not call
 * AnimateFinishNow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MelsaRen;
using VelneBex.Animation;

namespace VelneBex
{
	public partial class Viewer : UserControl
	{
		/// <summary>
		/// Builds a new list, so callers can change it freely. It returns an empty list when there
		/// is no map. Otherwise it holds the map's monitor while it resolves each weak reference,
		/// and keeps only targets that resolve to a non-null object that is not disposed.
		/// </summary>
		public List<ViewerObject> ViewerObjectsKnown
		{
			get
			{
				SortedDictionary<int, WeakReferenceT<ViewerObject>> map_ID_TO_ViewerObject = m_Map_ID_TO_ViewerObject;
				if (map_ID_TO_ViewerObject == null)
				{
					return new List<ViewerObject>();
				}
				Monitor.Enter(map_ID_TO_ViewerObject);
				try
				{
					List<ViewerObject> list = new List<ViewerObject>(m_Map_ID_TO_ViewerObject.Values.Count);
					foreach (WeakReferenceT<ViewerObject> item in m_Map_ID_TO_ViewerObject.Values)
					{
						if (item == null)
						{
							continue;
						}
						// The conversion can give null, and the next check filters that out
						// together with disposed objects.
						ViewerObject viewerObject = (ViewerObject)item;
						if (viewerObject != null && !viewerObject.IsDisposedViewerObject)
						{
							list.Add(viewerObject);
						}
					}
					// GC.KeepAlive(this) keeps the control reachable up to this point, so it
					// cannot be collected or finalized while its data is still being read.
					GC.KeepAlive(this);
					return list;
				}
				finally
				{
					Monitor.Exit(map_ID_TO_ViewerObject);
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool get_PickableObject(ViewerObject obj)
		{
			// A null obj gives false without touching the pickable set.
			bool result = obj != null && m_pInfo.m_PickableObjects.Contains(obj);
			GC.KeepAlive(this);
			return result;
		}

		public ViewerObject get_PickableObject(int id)
		{
			ViewerObject result = m_pInfo.m_PickableObjects[id];
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Gathers ray hits from every viewer object in ViewerObjects that passes the filters, then
		/// sorts them across objects. An invalid ray gives an empty list. Example: object A reports
		/// hits at 5 and 8 and object B at 3. With multipleHitsPerObject the result is [3, 5, 8].
		/// Without it, only A's first reported entry and B's 3 are kept, then sorted.
		/// </summary>
		public List<ObjectPartInfo> castRay(Ray ray, [MarshalAs(UnmanagedType.U1)] bool multipleHitsPerObject, [MarshalAs(UnmanagedType.U1)] bool restrictToMouseColliders, [MarshalAs(UnmanagedType.U1)] bool restrictToVisibleObjects, double tMin, double tMax)
		{
			List<ObjectPartInfo> list = new List<ObjectPartInfo>();
			if (!ray.isValid)
			{
				GC.KeepAlive(this);
				return list;
			}
			foreach (ViewerObject viewerObject in ViewerObjects)
			{
				// Disposed objects are always skipped. Invisible objects and objects whose
				// collider state is Never are skipped only when the matching restrict flag is set.
				if (viewerObject.IsDisposedViewerObject || (restrictToVisibleObjects && !viewerObject.Visible) || (restrictToMouseColliders && viewerObject.IsMouseCollider == MouseColliderState.Never))
				{
					continue;
				}
				List<ObjectPartInfo> list2 = viewerObject.findRayIntersections(ray, tMin, tMax, FeatureLabel.NONE, FeatureLabel.NONE);
				if (list2 != null && list2.Count != 0)
				{
					if (multipleHitsPerObject)
					{
						list.AddRange(list2);
					}
					else
					{
						// Takes whichever entry findRayIntersections lists first for this object.
						list.Add(list2[0]);
					}
				}
			}
			// The sort makes the nearest hit over all objects come first, whatever order the
			// objects were visited in.
			list.Sort(ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOrigin);
			GC.KeepAlive(this);
			return list;
		}

		/// <summary>
		/// Returns the index of the first cursor hit on obj, or -1 when there is none. The cast to
		/// object forces a reference comparison.
		/// </summary>
		public int IsObjectUnderCursor(ViewerObject obj)
		{
			for (int i = 0; i < m_ObjectsUnderCursor.Count; i++)
			{
				if ((object)m_ObjectsUnderCursor[i].obj == obj)
				{
					return i;
				}
			}
			GC.KeepAlive(this);
			return -1;
		}

		/// <summary>
		/// Returns the first hit, in cursor-list order, whose object is in allowed_objects. A null
		/// or empty filter gives null instead of matching nothing.
		/// </summary>
		public ObjectPartInfo FindObjectUnderCursor(List<ViewerObject> allowed_objects)
		{
			if (allowed_objects == null || allowed_objects.Count == 0)
			{
				GC.KeepAlive(this);
				return null;
			}
			for (int i = 0; i < m_ObjectsUnderCursor.Count; i++)
			{
				List<ObjectPartInfo> objectsUnderCursor = m_ObjectsUnderCursor;
				if (allowed_objects.Contains(objectsUnderCursor[i].obj))
				{
					ObjectPartInfo result = m_ObjectsUnderCursor[i];
					GC.KeepAlive(this);
					return result;
				}
			}
			GC.KeepAlive(this);
			return null;
		}

		public ObjectPartInfo FindObjectUnderCursor(ViewerObject obj)
		{
			for (int i = 0; i < m_ObjectsUnderCursor.Count; i++)
			{
				if ((object)m_ObjectsUnderCursor[i].obj == obj)
				{
					ObjectPartInfo result = m_ObjectsUnderCursor[i];
					GC.KeepAlive(this);
					return result;
				}
			}
			GC.KeepAlive(this);
			return null;
		}

		/// <summary>
		/// Keeps the order of m_ObjectsUnderCursor and can return several hits for the same object.
		/// A null or empty filter gives an empty list.
		/// </summary>
		public List<ObjectPartInfo> FindObjectsUnderCursor(List<ViewerObject> allowed_objects)
		{
			List<ObjectPartInfo> list = new List<ObjectPartInfo>();
			if (allowed_objects == null || allowed_objects.Count == 0)
			{
				GC.KeepAlive(this);
				return list;
			}
			for (int i = 0; i < m_ObjectsUnderCursor.Count; i++)
			{
				List<ObjectPartInfo> objectsUnderCursor = m_ObjectsUnderCursor;
				if (allowed_objects.Contains(objectsUnderCursor[i].obj))
				{
					objectsUnderCursor = m_ObjectsUnderCursor;
					list.Add(objectsUnderCursor[i]);
				}
			}
			GC.KeepAlive(this);
			return list;
		}

		/// <summary>
		/// A null cursor list gives an empty list rather than an exception.
		/// </summary>
		public List<ObjectPartInfo> FindObjectsUnderCursor()
		{
			List<ObjectPartInfo> list = new List<ObjectPartInfo>();
			if (m_ObjectsUnderCursor == null)
			{
				return list;
			}
			list.AddRange(m_ObjectsUnderCursor);
			GC.KeepAlive(this);
			return list;
		}

		public int ObjectsUnderCursorCount
		{
			get
			{
				int count = m_ObjectsUnderCursor.Count;
				GC.KeepAlive(this);
				return count;
			}
		}

		/// <summary>
		/// Both properties hand out copies, so callers cannot change the cached hit lists.
		/// </summary>
		public List<ObjectPartInfo> ObjectsUnderCursor => new List<ObjectPartInfo>(m_ObjectsUnderCursor);

		public List<ObjectPartInfo> ObjectsUnderCursorConsideringRenderDepthOffset => new List<ObjectPartInfo>(m_ObjectsUnderCursorConsideringRenderDepthOffset);

		/// <summary>
		/// The flag chooses whether hits are ordered with the render depth offset taken into
		/// account.
		/// </summary>
		public List<ObjectPartInfo> ObjectsUnderCustomMouseRay(Ray MouseRay, [MarshalAs(UnmanagedType.U1)] bool ConsideringRenderDepthOffsetForOrder)
		{
			return castRayRespectingMouseColliderStatesVisibilityAndTransparency(MouseRay, ConsideringRenderDepthOffsetForOrder);
		}

		/// <summary>
		/// Only disables each plane. The planes and their IDs stay in place, unlike
		/// RemoveViewClipPlane.
		/// </summary>
		public void ClearViewClipPlanes()
		{
			foreach (int viewClipPlaneID in ViewClipPlaneIDs)
			{
				set_ViewClipPlanesEnabled(viewClipPlaneID, onOff: false);
			}
			GC.KeepAlive(this);
		}

		public unsafe void RemoveViewClipPlane(int planeID)
		{
			NativeViewerMethods.RemoveViewClipPlane(m_pViewer, planeID);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The getter pairs each known plane ID with its plane. The setter writes each pair in
		/// turn. It does not disable planes missing from the list, except that a null or empty list
		/// disables all of them.
		/// </summary>
		public List<KeyValuePair<int, CPlane>> ViewClipPlanesWithID
		{
			get
			{
				List<KeyValuePair<int, CPlane>> list = new List<KeyValuePair<int, CPlane>>();
				foreach (int viewClipPlaneID in ViewClipPlaneIDs)
				{
					KeyValuePair<int, CPlane> item = new KeyValuePair<int, CPlane>(viewClipPlaneID, get_ViewClipPlanes(viewClipPlaneID));
					list.Add(item);
				}
				GC.KeepAlive(this);
				return list;
			}
			set
			{
				if (value == null || value.Count == 0)
				{
					ClearViewClipPlanes();
					return;
				}
				for (int i = 0; i < value.Count; i++)
				{
					KeyValuePair<int, CPlane> keyValuePair = value[i];
					CPlane value2 = keyValuePair.Value;
					KeyValuePair<int, CPlane> keyValuePair2 = value[i];
					set_ViewClipPlanes(keyValuePair2.Key, value2);
				}
				GC.KeepAlive(this);
			}
		}

		public bool ViewerIsDrawingRightNow
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_ViewerIsDrawingRightNow;
			}
		}

		/// <summary>
		/// Three-way answer. It is null when there is no native viewer, or when the viewer is not
		/// drawing and not drawing offscreen. It is true while the native viewer reports offscreen
		/// drawing, and false during ordinary on-screen drawing.
		/// </summary>
		public unsafe bool? ViewerIsDrawingOffscreenRightNow
		{
			get
			{
				MelsaRen.Viewer* ptr = m_pViewer;
				if (ptr == null)
				{
					return null;
				}
				if (NativeViewerMethods.IsDrawingOffscreen(ptr))
				{
					GC.KeepAlive(this);
					return true;
				}
				if (!m_ViewerIsDrawingRightNow)
				{
					return null;
				}
				return false;
			}
		}

		/// <summary>
		/// Gives false when there is no native viewer, so that case looks the same as a disabled
		/// plane.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool get_ViewClipPlanesEnabled(int index)
		{
			MelsaRen.Viewer* ptr = m_pViewer;
			if (ptr == null)
			{
				return false;
			}
			bool viewClipPlanesEnabled = NativeViewerMethods.GetViewClipPlanesEnabled(ptr, index);
			GC.KeepAlive(this);
			return viewClipPlanesEnabled;
		}

		public unsafe void set_ViewClipPlanesEnabled(int index, [MarshalAs(UnmanagedType.U1)] bool onOff)
		{
			MelsaRen.Viewer* ptr = m_pViewer;
			if (ptr != null)
			{
				NativeViewerMethods.SetViewClipPlanesEnabled(ptr, index, onOff);
				GC.KeepAlive(this);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool get_ViewClipPlaneDrawIntersectionLine(int planeID)
		{
			MelsaRen.Viewer* ptr = m_pViewer;
			if (ptr == null)
			{
				return false;
			}
			bool viewClipPlaneDrawIntersectionLine = NativeViewerMethods.GetViewClipPlaneDrawIntersectionLine(ptr, planeID);
			GC.KeepAlive(this);
			return viewClipPlaneDrawIntersectionLine;
		}

		public unsafe void set_ViewClipPlaneDrawIntersectionLine(int planeID, [MarshalAs(UnmanagedType.U1)] bool drawIntersectionLine)
		{
			MelsaRen.Viewer* ptr = m_pViewer;
			if (ptr != null)
			{
				NativeViewerMethods.SetViewClipPlaneDrawIntersectionLine(ptr, planeID, drawIntersectionLine);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Indexer exposed under the name ViewClipPlaneIntersectionLineWidth. It reads 1 when there
		/// is no native viewer, and the setter does nothing in that case.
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
				float viewClipPlaneIntersectionLineWidth = NativeViewerMethods.GetViewClipPlaneIntersectionLineWidth(ptr, planeID);
				GC.KeepAlive(this);
				return viewClipPlaneIntersectionLineWidth;
			}
			set
			{
				MelsaRen.Viewer* ptr = m_pViewer;
				if (ptr != null)
				{
					NativeViewerMethods.SetViewClipPlaneIntersectionLineWidth(ptr, planeID, value);
					GC.KeepAlive(this);
				}
			}
		}

		/// <summary>
		/// Converts screen coordinates to client coordinates before asking for the ray, so callers
		/// can pass raw screen positions.
		/// </summary>
		public Ray MouseRayAtMousePositionOnScreen(int X, int Y)
		{
			Point point = new Point(X, Y);
			Point point2 = PointToClient(point);
			int num = point2.Y;
			int x = point2.X;
			Ray result = MouseRayAtMousePositionInViewer(x, num);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Reading Handle would create the window handle. Passing IntPtr.Zero before the handle
		/// exists avoids creating it just to ask for DPI.
		/// </summary>
		public void GetDPISettings(out double dpiX, out double dpiY)
		{
			IntPtr windowHandle;
			if (base.IsHandleCreated)
			{
				windowHandle = Handle;
			}
			else
			{
				windowHandle = IntPtr.Zero;
			}
			GetDPISettings(out dpiX, out dpiY, windowHandle);
		}

		/// <summary>
		/// The average of the X and Y DPI over 96. For example, 144 and 144 give 1.5. A
		/// non-positive value on either axis gives 1.0.
		/// </summary>
		public double WindowsDPIScalingFactor
		{
			get
			{
				GetDPISettings(out var dpiX, out var dpiY);
				if (dpiX > 0.0 && dpiY > 0.0)
				{
					return ((dpiX + dpiY) * 0.5) / 96.0;
				}
				return 1.0;
			}
		}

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
				double viewWidth = NativeViewerMethods.GetViewWidth(ptr);
				GC.KeepAlive(this);
				return viewWidth;
			}
			// Unless an AnimateFrom capture is open, any running view animation is finished first.
			// The new width is then sent to the native side as a float.
			set
			{
				if (!m_AnimateFromActive)
				{
					AnimateFinishNow();
				}
				MelsaRen.Viewer* ptr = m_pViewer;
				if (ptr != null)
				{
					NativeViewerMethods.SetViewWidth(ptr, (float)value);
				}
				GC.KeepAlive(this);
			}
		}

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
				double viewHeight = NativeViewerMethods.GetViewHeight(ptr);
				GC.KeepAlive(this);
				return viewHeight;
			}
			// Works the same as the ViewWidth setter, but for the height.
			set
			{
				if (!m_AnimateFromActive)
				{
					AnimateFinishNow();
				}
				MelsaRen.Viewer* ptr = m_pViewer;
				if (ptr != null)
				{
					NativeViewerMethods.SetViewHeight(ptr, (float)value);
				}
				GC.KeepAlive(this);
			}
		}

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
				viewDefinition.ZoomFactor = ZoomFactor;
				viewDefinition.ViewWidth = ViewWidth;
				viewDefinition.ViewHeight = ViewHeight;
				return viewDefinition;
			}
			// Applies the matrix first, then one extent rule, then the center. A null value is
			// ignored. When width and height are both usable, it sets whichever dimension makes
			// the whole requested area fit. Example: an 800x400 control has aspect 2.0 and a
			// requested 10x4 area has 2.5. Since 2.0 < 2.5, ViewWidth becomes 10. Otherwise it
			// falls back to height only, then width only, then ZoomFactor, then ZoomToFullScene.
			set
			{
				if (value == null)
				{
					return;
				}
				ViewMatrix = value.ViewMatrix;
				double num;
				double num2;
				double num3;
				if (!double.IsNaN(value.ViewHeight) && value.ViewHeight != 0.0 && !double.IsNaN(value.ViewWidth) && value.ViewWidth != 0.0)
				{
					Size size = base.Size;
					Size size2 = base.Size;
					double num4 = (double)size.Width / (double)size2.Height;
					num2 = value.ViewWidth;
					num = value.ViewHeight;
					if (num4 < num2 / num)
					{
						ViewWidth = num2;
					}
					else
					{
						ViewHeight = num;
					}
				}
				else if (!double.IsNaN(value.ViewHeight) && (num = value.ViewHeight) != 0.0)
				{
					ViewHeight = num;
				}
				else if (!double.IsNaN(value.ViewWidth) && (num2 = value.ViewWidth) != 0.0)
				{
					ViewWidth = num2;
				}
				else if (!double.IsNaN(value.ZoomFactor) && (num3 = value.ZoomFactor) != 0.0)
				{
					ZoomFactor = num3;
				}
				else
				{
					ZoomToFullScene();
				}
				// The center is applied last and is skipped when it is NaN or infinite, so a bad
				// center never moves the view.
				if (!value.ViewCenter.isNaN_Or_Infinity)
				{
					SetViewCenter(value.ViewCenter);
				}
			}
		}

		/// <summary>
		/// Uses the current ViewCenter as the center of the new definition.
		/// </summary>
		public ViewDefinition ViewDefinitionCreateForCustomViewAxes(Vec3 axisRight, Vec3 axisUp, Vec3 viewDirection)
		{
			Vec3 viewCenter = ViewCenter;
			return ViewDefinitionCreateForCustomViewAxes(axisRight, axisUp, viewDirection, viewCenter);
		}

		/// <summary>
		/// The duration that the one-argument AnimateTo passes on. Subclasses can override it.
		/// </summary>
		public virtual int AnimateDefaultDuration => 400;

		/// <summary>
		/// Does nothing if a capture is already open, if animation is disabled by a lock count
		/// above zero, or if the camera is in PerspectiveImageViewer mode. Otherwise it takes a
		/// suppress-draw lock and creates the player on first use, set to destroy animations when
		/// they finish. It then records the current view matrix and zoom factor as the animation's
		/// starting state.
		/// </summary>
		public void AnimateFrom()
		{
			if (m_AnimateFromActive || m_animateDisableLockCount > 0 || Camera.GetViewMode() == ViewerCamera.ViewMode.PerspectiveImageViewer)
			{
				GC.KeepAlive(this);
				return;
			}
			m_AnimateFromDrawLock = GetSuppressDrawLock();
			if (m_viewAnimationPlayer == null)
			{
				Player player2 = (m_viewAnimationPlayer = new Player());
				player2.DestroyAnimationOnFinish = true;
			}
			m_AnimateFromActive = true;
			Matrix4 viewMatrix = ViewMatrix;
			m_AnimateFromViewMatrix = viewMatrix;
			m_AnimateFromZoomFactor = ZoomFactor;
		}

		/// <summary>
		/// Passes AnimateDefaultDuration on to the two-argument overload.
		/// </summary>
		public void AnimateTo([MarshalAs(UnmanagedType.U1)] bool interruptCurrentAnimation)
		{
			AnimateTo(AnimateDefaultDuration, interruptCurrentAnimation);
		}
	}
}
