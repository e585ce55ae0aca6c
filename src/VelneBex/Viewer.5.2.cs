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
		protected void raise_OnSetRotationCenterBySimulatedMouseWheel(VelneBex.Viewer value0)
		{
			OnSetRotationCenterBySimulatedMouseWheelDelegate obj;
			obj = also;
			if (obj != null)
			{
				obj(value0);
			}
		}

		public CylinderObject AddCylinderMarker(Vec3 position, double radius, Vec3 axis, double height, Color color, [MarshalAs(UnmanagedType.U1)] bool SizeRelativeToView)
		{
			CylinderObject cylinderObject = new CylinderObject(this, position, radius, axis, height, SizeRelativeToView);
			// Markers are excluded from serialization and never act as mouse colliders, so they
			// are not saved and do not block picking. The collider state is set after AddObject.
			cylinderObject.SerializationDisabled = true;
			RenderMaterial renderMaterial = RenderMaterial.GetDefaultRenderMaterial(color);
			cylinderObject.RenderMaterial = renderMaterial;
			cylinderObject.Lighting = false;
			cylinderObject.Type = ViewerObjectType.Marker;
			AddObject(cylinderObject);
			cylinderObject.IsMouseCollider = MouseColliderState.Never;
			GC.KeepAlive(this);
			return cylinderObject;
		}

		public SphereObject AddSphereMarker(Vec3 position, double radius, Color color, [MarshalAs(UnmanagedType.U1)] bool RadiusRelativeToView)
		{
			SphereObject sphereObject = new SphereObject(this, position, radius, RadiusRelativeToView);
			sphereObject.SerializationDisabled = true;
			RenderMaterial renderMaterial = RenderMaterial.GetDefaultRenderMaterial(color);
			sphereObject.RenderMaterial = renderMaterial;
			sphereObject.Lighting = false;
			sphereObject.Type = ViewerObjectType.Marker;
			AddObject(sphereObject);
			sphereObject.IsMouseCollider = MouseColliderState.Never;
			GC.KeepAlive(this);
			return sphereObject;
		}

		public ArrowObject AddArrowMarker(Vec3 sourcePosition, Vec3 targetPosition, Color color, [MarshalAs(UnmanagedType.U1)] bool is3DArrow, double BodyRadiusToLengthRatio, double HeadRadiusToBodyRadiusRatio, double BodyHeadLengthRatio)
		{
			LineSegment lineSegment = new LineSegment(sourcePosition, targetPosition);
			ArrowObject arrowObject = new ArrowObject(this, lineSegment);
			// NaN means the arrow keeps its own default for that ratio. The shorter overloads pass
			// NaN for all three.
			if (!double.IsNaN(BodyRadiusToLengthRatio))
			{
				arrowObject.BodyRadiusToLengthRatio = BodyRadiusToLengthRatio;
			}
			if (!double.IsNaN(HeadRadiusToBodyRadiusRatio))
			{
				arrowObject.HeadRadiusToBodyRadiusRatio = HeadRadiusToBodyRadiusRatio;
			}
			if (!double.IsNaN(BodyHeadLengthRatio))
			{
				arrowObject.BodyHeadLengthRatio = BodyHeadLengthRatio;
			}
			arrowObject.SerializationDisabled = true;
			if (is3DArrow)
			{
				arrowObject.DrawStyle3D = DrawStyle3D.TriangleMesh;
			}
			else
			{
				arrowObject.DrawStyle3D = DrawStyle3D.WireFrame;
			}
			RenderMaterial renderMaterial = RenderMaterial.GetDefaultRenderMaterial(color);
			arrowObject.RenderMaterial = renderMaterial;
			arrowObject.Type = ViewerObjectType.Marker;
			AddObject(arrowObject);
			arrowObject.IsMouseCollider = MouseColliderState.Never;
			GC.KeepAlive(this);
			return arrowObject;
		}

		public ArrowObject AddArrowMarker(Vec3 sourcePosition, Vec3 targetPosition, Color color, [MarshalAs(UnmanagedType.U1)] bool is3DArrow)
		{
			return AddArrowMarker(sourcePosition, targetPosition, color, is3DArrow, double.NaN, double.NaN, double.NaN);
		}

		public ArrowObject AddArrowMarker(Vec3 sourcePosition, Vec3 targetPosition, Color color)
		{
			return AddArrowMarker(sourcePosition, targetPosition, color, false);
		}

		public TextObject AddTextMarker(Vec3 position, string text, double FontSize, Color color)
		{
			TextObject textObject = new TextObject(this, text, FontSize);
			RenderMaterial renderMaterial = RenderMaterial.GetDefaultRenderMaterial(color);
			textObject.RenderMaterial = renderMaterial;
			textObject.SerializationDisabled = true;
			textObject.Location = position;
			textObject.Type = ViewerObjectType.Marker;
			textObject.ColorDiffuse = color;
			textObject.ColorSpecular = color;
			AddObject(textObject);
			textObject.IsMouseCollider = MouseColliderState.Never;
			GC.KeepAlive(this);
			return textObject;
		}

		public CaptionTextObject AddCaptionTextMarker(ViewerObject captionObj, Vec3 position, string text, double fontSize, Color color)
		{
			CaptionTextObject captionTextObject = new CaptionTextObject(this, captionObj, text, fontSize);
			RenderMaterial renderMaterial = RenderMaterial.GetDefaultRenderMaterial(color);
			captionTextObject.RenderMaterial = renderMaterial;
			captionTextObject.SerializationDisabled = true;
			captionTextObject.Location = position;
			captionTextObject.Type = ViewerObjectType.Marker;
			captionTextObject.ColorDiffuse = color;
			captionTextObject.ColorSpecular = color;
			AddObject(captionTextObject);
			captionTextObject.IsMouseCollider = MouseColliderState.Never;
			GC.KeepAlive(this);
			return captionTextObject;
		}

		public ArrowTextObject AddArrowTextMarker(ArrowObject arrow, string text, double fontSize)
		{
			ArrowTextObject arrowTextObject = new ArrowTextObject(this, arrow, text, fontSize);
			arrowTextObject.SerializationDisabled = true;
			arrowTextObject.Type = ViewerObjectType.Marker;
			AddObject(arrowTextObject);
			arrowTextObject.IsMouseCollider = MouseColliderState.Never;
			GC.KeepAlive(this);
			return arrowTextObject;
		}

		public BoxObject AddBoxMarker(OBox3 box, Color color)
		{
			BoxObject boxObject = new BoxObject(this);
			boxObject.SerializationDisabled = true;
			boxObject.ColorDiffuse = color;
			boxObject.Box = box;
			RenderMaterial renderMaterial = RenderMaterial.GetDefaultRenderMaterial(color);
			boxObject.RenderMaterial = renderMaterial;
			boxObject.Lighting = false;
			boxObject.Type = ViewerObjectType.Marker;
			AddObject(boxObject);
			boxObject.IsMouseCollider = MouseColliderState.Never;
			GC.KeepAlive(this);
			return boxObject;
		}

		public WeightFunctionShapeObject AddWeightFunctionShapeObject(Vec3 position)
		{
			// A zero vector is passed as the second argument.
			Vec3 v = new Vec3(0.0, 0.0, 0.0);
			WeightFunctionShapeObject result = AddWeightFunctionShapeObject(position, v);
			GC.KeepAlive(this);
			return result;
		}

		public Cursor CursorOnFocus
		{
			get
			{
				// A null per-instance cursor falls back to the shared static default.
				if (m_CursorOnFocus == null)
				{
					Cursor cursorOnFocusDefault = CursorOnFocusDefault;
					GC.KeepAlive(this);
					return cursorOnFocusDefault;
				}
				GC.KeepAlive(this);
				return m_CursorOnFocus;
			}
			set
			{
				m_CursorOnFocus = value;
			}
		}

		public static Cursor CursorOnFocusDefault
		{
			get
			{
				// A null override falls back to the cross cursor.
				if (m_CursorOnFocusDefault != null)
				{
					return m_CursorOnFocusDefault;
				}
				return Cursors.Cross;
			}
			set
			{
				m_CursorOnFocusDefault = value;
			}
		}

		public virtual unsafe MelsaRen.Viewer* getViewerNative()
		{
			return m_pViewer;
		}

		public int ViewerIdentifierBySetViewerNativeCallNumber
		{
			get
			{
				return m_setViewerNativeGlobalCallNumber;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsPickableObject(ViewerObject pObj)
		{
			bool result = m_pInfo.m_PickableObjects.Contains(pObj);
			GC.KeepAlive(this);
			return result;
		}

		public void SetPickableObject(ViewerObject pObj, [MarshalAs(UnmanagedType.U1)] bool onOff)
		{
			if (pObj == null)
			{
				return;
			}
			// The list is changed and the event raised only on a real state change and only if
			// membership actually differs. The illumination colour is refreshed in every case.
			if (pObj.Pickable != onOff)
			{
				if (!onOff)
				{
					if (m_pInfo.m_PickableObjects.Contains(pObj))
					{
						m_pInfo.m_PickableObjects.Remove(pObj);
						pObj.RaisePickableChanged(false);
					}
				}
				else if (!m_pInfo.m_PickableObjects.Contains(pObj))
				{
					m_pInfo.m_PickableObjects.Add(pObj);
					pObj.RaisePickableChanged(onOff);
				}
			}
			pObj.updateIlluminationColorToObject3d(false);
			GC.KeepAlive(this);
		}

		public int PickableObjectCount
		{
			get
			{
				int count = m_pInfo.m_PickableObjects.Count;
				GC.KeepAlive(this);
				return count;
			}
		}

		public void ShowAllObjects()
		{
			foreach (ViewerObject viewerObject in ViewerObjects)
			{
				if (viewerObject != null && !viewerObject.IsDisposedViewerObject)
				{
					viewerObject.HideDistantObjects = float.MaxValue;
					// Every object gets the largest hide distance. Only objects that are neither
					// markers nor internal are also made visible.
					if ((viewerObject.Type & (ViewerObjectType.Marker | ViewerObjectType.Internal)) == 0)
					{
						viewerObject.Visible = true;
					}
				}
			}
			GC.KeepAlive(this);
		}

		public List<ViewerObject> ViewerObjects
		{
			get
			{
				SortedDictionary<int, WeakReferenceT<ViewerObject>> map_ID_TO_ViewerObject = m_Map_ID_TO_ViewerObject;
				if (map_ID_TO_ViewerObject == null)
				{
					return new List<ViewerObject>();
				}
				// The snapshot is built under the map lock so concurrent adds and removes cannot
				// corrupt the enumeration. The returned list is a copy that callers may keep after
				// the lock is released.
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
						// The weak reference is converted to its target, which is null once the
						// object has been collected. Null and disposed entries are skipped.
						ViewerObject viewerObject = (ViewerObject)item;
						// Unlike ViewerObjectsKnown, this keeps only objects currently added to
						// the viewer.
						if (viewerObject != null && !viewerObject.IsDisposedViewerObject && viewerObject.IsAddedToViewer)
						{
							list.Add(viewerObject);
						}
					}
					GC.KeepAlive(this);
					return list;
				}
				finally
				{
					Monitor.Exit(map_ID_TO_ViewerObject);
				}
			}
		}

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
						ViewerObject viewerObject = (ViewerObject)item;
						if (viewerObject != null && !viewerObject.IsDisposedViewerObject)
						{
							list.Add(viewerObject);
						}
					}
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
			bool result = obj != null && m_pInfo.m_PickableObjects.Contains(obj);
			GC.KeepAlive(this);
			return result;
		}

		public ViewerObject get_PickableObject(int id)
		{
			// The argument is a list index, not an object ID. Out-of-range values throw.
			ViewerObject result = m_pInfo.m_PickableObjects[id];
			GC.KeepAlive(this);
			return result;
		}

		public List<ObjectPartInfo> castRay(Ray ray, [MarshalAs(UnmanagedType.U1)] bool multipleHitsPerObject, [MarshalAs(UnmanagedType.U1)] bool restrictToMouseColliders, [MarshalAs(UnmanagedType.U1)] bool restrictToVisibleObjects, double tMin, double tMax)
		{
			List<ObjectPartInfo> list = new List<ObjectPartInfo>();
			// An invalid ray gives an empty list instead of null.
			if (!ray.isValid)
			{
				GC.KeepAlive(this);
				return list;
			}
			foreach (ViewerObject viewerObject in ViewerObjects)
			{
				// Skips disposed objects, hidden ones when restricted to visible, and objects that
				// never act as mouse colliders when restricted to colliders. Markers are added
				// with MouseColliderState.Never, so they are excluded when
				// restrictToMouseColliders is set.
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
						// Only the first hit reported by the object is kept. This assumes the
						// object returns its hits ordered, nearest first.
						list.Add(list2[0]);
					}
				}
			}
			// Hits from all objects are merged and then ordered by distance from the ray origin,
			// nearest first.
			list.Sort(ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOrigin);
			GC.KeepAlive(this);
			return list;
		}

		public int IsObjectUnderCursor(ViewerObject obj)
		{
			// Compares by reference. The result is the index in the under-cursor list, or -1 if
			// the object is not in it.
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

		public ObjectPartInfo FindObjectUnderCursor(List<ViewerObject> allowed_objects)
		{
			if (allowed_objects == null || allowed_objects.Count == 0)
			{
				GC.KeepAlive(this);
				return null;
			}
			// The first allowed object in the under-cursor list is returned, so the list's order
			// decides which object wins.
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
		/// Returns a copy, so callers can keep it while the viewer updates the list.
		/// </summary>
		public List<ObjectPartInfo> ObjectsUnderCursor => new List<ObjectPartInfo>(m_ObjectsUnderCursor);

		public List<ObjectPartInfo> ObjectsUnderCursorConsideringRenderDepthOffset => new List<ObjectPartInfo>(m_ObjectsUnderCursorConsideringRenderDepthOffset);

		public List<ObjectPartInfo> ObjectsUnderCustomMouseRay(Ray MouseRay, [MarshalAs(UnmanagedType.U1)] bool ConsideringRenderDepthOffsetForOrder)
		{
			return castRayRespectingMouseColliderStatesVisibilityAndTransparency(MouseRay, ConsideringRenderDepthOffsetForOrder);
		}

		public void ClearViewClipPlanes()
		{
			// Planes are disabled but not removed; their definitions remain and can be enabled
			// again.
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
				// Null or empty disables all planes. Otherwise each given plane is set by ID;
				// planes not in the list are left as they are.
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

		public unsafe bool? ViewerIsDrawingOffscreenRightNow
		{
			get
			{
				MelsaRen.Viewer* ptr = m_pViewer;
				if (ptr == null)
				{
					return null;
				}
				// Returns true for offscreen drawing, false for on-screen drawing and null when
				// nothing is drawing or there is no native viewer.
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

		[IndexerName("ViewClipPlaneIntersectionLineWidth")]
		public unsafe float this[int planeID]
		{
			get
			{
				MelsaRen.Viewer* ptr = m_pViewer;
				if (ptr == null)
				{
					// Width 1 is returned when no native viewer exists.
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

		public Ray MouseRayAtMousePositionOnScreen(int X, int Y)
		{
			Point point = new Point(X, Y);
			// The input is in screen coordinates; the mouse ray expects client coordinates of this
			// control.
			Point point2 = PointToClient(point);
			int num = point2.Y;
			int x = point2.X;
			Ray result = MouseRayAtMousePositionInViewer(x, num);
			GC.KeepAlive(this);
			return result;
		}

		public void GetDPISettings(out double dpiX, out double dpiY)
		{
			IntPtr windowHandle;
			if (base.IsHandleCreated)
			{
				windowHandle = Handle;
			}
			else
			{
				// Without a window handle, a zero handle is passed and the DPI lookup receives no
				// window.
				windowHandle = IntPtr.Zero;
			}
			GetDPISettings(out dpiX, out dpiY, windowHandle);
		}

		public double WindowsDPIScalingFactor
		{
			get
			{
				GetDPISettings(out var dpiX, out var dpiY);
				if (dpiX > 0.0 && dpiY > 0.0)
				{
					// Mean of the horizontal and vertical DPI relative to 96, the 100% Windows
					// baseline. Example: 144 and 144 give 1.5. Non-positive readings fall back to
					// 1.0.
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
			set
			{
				// A direct size change completes any running animation first, so the animation
				// cannot overwrite the new value. This is skipped while AnimateFrom has captured a
				// start state and the change is part of the animated transition.
				if (!m_AnimateFromActive)
				{
					AnimateFinishNow();
				}
				MelsaRen.Viewer* ptr = m_pViewer;
				if (ptr != null)
				{
					// Native storage is single precision, so the value read back can differ
					// slightly from the double that was set.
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
			set
			{
				// Same rule as ViewWidth: a running animation is finished unless an AnimateFrom
				// capture is in progress.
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
				// Captures the matrix, centre, zoom and both view extents. The setter applies only
				// one of width, height or zoom, so a round trip restores the visible region, not
				// every value exactly.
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
			set
			{
				if (value == null)
				{
					return;
				}
				// The matrix is applied first so that the size and centre set after it are not
				// overwritten by the matrix assignment.
				ViewMatrix = value.ViewMatrix;
				double num;
				double num2;
				double num3;
				if (!double.IsNaN(value.ViewHeight) && value.ViewHeight != 0.0 && !double.IsNaN(value.ViewWidth) && value.ViewWidth != 0.0)
				{
					Size size = base.Size;
					Size size2 = base.Size;
					// Width-to-height aspect of the control. A division by zero height gives
					// infinity, which makes the width branch below always false.
					double num4 = (double)size.Width / (double)size2.Height;
					num2 = value.ViewWidth;
					num = value.ViewHeight;
					// The stored box is fitted into the control without cropping. If the control
					// is narrower than the saved view, width limits the fit; otherwise height
					// does. Example: control 800x400 (ratio 2.0) and saved 100x40 (ratio 2.5) sets
					// ViewWidth=100, so the visible height becomes 50 and covers the saved 40.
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
				// A NaN or infinite centre leaves the current centre unchanged instead of moving
				// the view to an undefined point.
				if (!value.ViewCenter.isNaN_Or_Infinity)
				{
					SetViewCenter(value.ViewCenter);
				}
			}
		}

		public ViewDefinition ViewDefinitionCreateForCustomViewAxes(Vec3 axisRight, Vec3 axisUp, Vec3 viewDirection)
		{
			Vec3 viewCenter = ViewCenter;
			return ViewDefinitionCreateForCustomViewAxes(axisRight, axisUp, viewDirection, viewCenter);
		}

		public virtual int AnimateDefaultDuration => 400;

		public void AnimateFrom()
		{
			// Nested AnimateFrom calls are ignored while a start state is captured. Calls are also
			// ignored while animation is disabled by lock count or in the perspective image viewer
			// mode.
			if (m_AnimateFromActive || m_animateDisableLockCount > 0 || Camera.GetViewMode() == ViewerCamera.ViewMode.PerspectiveImageViewer)
			{
				GC.KeepAlive(this);
				return;
			}
			// Drawing is suppressed from here until the animation target is set, so intermediate
			// view changes are not shown before the animation plays.
			m_AnimateFromDrawLock = GetSuppressDrawLock();
			if (m_viewAnimationPlayer == null)
			{
				Player player2 = (m_viewAnimationPlayer = new Player());
				// The player is created lazily on first use and discards each animation when it
				// finishes, so finished animations do not accumulate.
				player2.DestroyAnimationOnFinish = true;
			}
			m_AnimateFromActive = true;
			// Start state for the animation. Only the view matrix and zoom factor are captured and
			// interpolated from.
			Matrix4 viewMatrix = ViewMatrix;
			m_AnimateFromViewMatrix = viewMatrix;
			m_AnimateFromZoomFactor = ZoomFactor;
		}

		public void AnimateTo([MarshalAs(UnmanagedType.U1)] bool interruptCurrentAnimation)
		{
			AnimateTo(AnimateDefaultDuration, interruptCurrentAnimation);
		}
	}
}
