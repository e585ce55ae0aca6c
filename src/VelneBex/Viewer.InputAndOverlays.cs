/*
 * Connects a Windows Forms control to a native 3D viewer, which it reaches through raw pointers
 * and Module1 calls. It keeps a lock-guarded map from integer IDs to weak references of
 * ViewerObject wrappers, hands out new IDs, and maps native object pointers back to their managed
 * wrappers. Mouse, key and focus handlers pass input to the native viewer, raise object events and
 * move the camera on drags, then leave idle mode and ask for a redraw. Overlay and underlay
 * bitmaps are kept in fields and copied to the native viewer as locked 32-bit ARGB pixels.
 * Hibernation, ambient-occlusion and zoom-limit properties forward to native calls, and most
 * members call GC.KeepAlive(this) after their native work.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace VelneBex {
public partial class Viewer : System.Windows.Forms.UserControl, System.IDisposable, System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback {
	public ViewerObject GetSetObject3DRefRunningRightNowForThisObject() { return m_SetObject3DRefRunningRightNowForThisObject; }
	/// <summary>
	/// Looks the ID up while holding the map's lock. It returns null when the map has not been
	/// created yet or the ID is absent. The stored value is cast straight to ViewerObject.
	/// </summary>
	public ViewerObject GetViewerObject(int ViewerObject_ViewerObjectID) {
		unchecked {
			if (m_Map_ID_TO_ViewerObject == null) return null;
			lock (m_Map_ID_TO_ViewerObject) {
				if (m_Map_ID_TO_ViewerObject.ContainsKey(ViewerObject_ViewerObjectID)) {
					var ret = (ViewerObject)m_Map_ID_TO_ViewerObject[ViewerObject_ViewerObjectID];
					GC.KeepAlive(this);
					return ret;
				}
				GC.KeepAlive(this);
				return null;
			}
		}
	}
	/// <summary>
	/// Resolves a native object to its managed wrapper. The ID is read from the native object, and
	/// a null pointer or an ID of 0 gives null. In strict mode a wrapper is returned only when this
	/// viewer's map has the ID and that wrapper's own native object is the same pointer. In
	/// permissive mode, a missing entry or a pointer mismatch falls back to the weak reference held
	/// inside the native object, which can lead to a wrapper outside this viewer's map.
	/// </summary>
	public unsafe ViewerObject GetViewerObject(MelsaRen.Object3D* pObj, bool allowViewerObjectByAnyOtherViewer) {
		unchecked {
			if (m_Map_ID_TO_ViewerObject == null) return null;
			lock (m_Map_ID_TO_ViewerObject) {
				int objectId = pObj != null ? Module1.GetObject3DViewerObjectID(pObj) : 0;
				if (objectId == 0) {
					GC.KeepAlive(this);
					return null;
				}
				ViewerObject viewerObj = null;
				if (m_Map_ID_TO_ViewerObject.ContainsKey(objectId)) {
					viewerObj = (ViewerObject)m_Map_ID_TO_ViewerObject[objectId];
				}
				// Strict mode with no entry in this viewer's map leaves nothing else to try.
				if (viewerObj == null && !allowViewerObjectByAnyOtherViewer) {
					GC.KeepAlive(this);
					return null;
				}
				MelsaRen.Object3D* vobjObj = viewerObj != null ? viewerObj.GetObject3D() : null;
				if (allowViewerObjectByAnyOtherViewer) {
					if (viewerObj == null || vobjObj != pObj) {
						// This is the native object's own reference slot; a zero value means it
						// has no managed wrapper attached.
						long* dlyp = pObj->GetViewerObjectReference();
						if (*dlyp != 0) {
							WeakReference weakref = Module1.GetWeakTarget(dlyp);
							if (weakref == null) {
								GC.KeepAlive(this);
								return null;
							}
							// The result is null if the wrapper has been collected or the target
							// is not a ViewerObject.
							var objargfin = weakref.Target as ViewerObject;
							GC.KeepAlive(this);
							return objargfin;
						}
						GC.KeepAlive(this);
						return null;
					}
				}
				else {
					// Rejects an ID that this viewer's map binds to a wrapper of a different
					// native object. Example: ID 7 maps to a wrapper around object A, but pObj is
					// object B, so the lookup gives null.
					if (vobjObj != pObj) {
						GC.KeepAlive(this);
						return null;
					}
				}
				GC.KeepAlive(this);
				return viewerObj;
			}
		}
	}
	public unsafe ViewerObject GetViewerObject(MelsaRen.Object3D* pObj) {
		unchecked {
			return GetViewerObject(pObj, false);
		}
	}
	/// <summary>
	/// Uses the strict lookup, so 0 comes back both for a null pointer and for an object with no
	/// matching wrapper in this viewer.
	/// </summary>
	public unsafe int GetViewerObjectID(MelsaRen.Object3D* pObj) {
		unchecked {
			if (pObj == null) return 0;
			var viewerobj = GetViewerObject(pObj);
			if (viewerobj == null) return 0;
			var ret = viewerobj.ViewerObjectID;
			GC.KeepAlive(this);
			return ret;
		}
	}
	/// <summary>
	/// Reports whether the calling thread currently holds the map's monitor. It is false when the
	/// map is null.
	/// </summary>
	public bool LockMapIDToViewerObjectIsAcquiredByThisThread{
		get {
			unchecked {
				var ret = (byte)(m_Map_ID_TO_ViewerObject != null && System.Threading.Monitor.IsEntered(m_Map_ID_TO_ViewerObject) ? 1 : 0);
				GC.KeepAlive(this);
				return ret != 0;
			}
		}
	}
	/// <summary>
	/// The removal runs unless IsDisposed and m_IsDisposedFinished are both true. An ID that is not
	/// in the map is ignored.
	/// </summary>
	public void ReleaseViewerObjectID(int id) {
		unchecked {
			if (!IsDisposed || !m_IsDisposedFinished) {
				lock (m_Map_ID_TO_ViewerObject) {
					if (m_Map_ID_TO_ViewerObject.ContainsKey(id)) {
						m_Map_ID_TO_ViewerObject.Remove(id);
					}
				}
				GC.KeepAlive(this);
			}
		}
	}
	/// <summary>
	/// Under the map lock, the shared counter is advanced first and then probed upward past IDs
	/// already in use. If a probed ID already maps to obj itself, that ID is returned and no
	/// duplicate entry is added. Example: the counter is 4 and IDs 5 and 6 belong to other objects;
	/// the counter moves to 5, then 6, then 7, and obj is stored at 7. The counter is left at 7.
	/// </summary>
	public int AcquireNextViewerObjectID(ViewerObject obj) {
		unchecked {
			lock (m_Map_ID_TO_ViewerObject) {
				m_pInfo.m_NextViewerObjectID++;
				int idProbe = m_pInfo.m_NextViewerObjectID.Value;
				while (m_Map_ID_TO_ViewerObject.ContainsKey(idProbe)) {
					ViewerObject obj_other = (ViewerObject)m_Map_ID_TO_ViewerObject[idProbe];
					if (obj_other == obj) {
						GC.KeepAlive(this);
						return idProbe;
					}
					m_pInfo.m_NextViewerObjectID++;
					idProbe = m_pInfo.m_NextViewerObjectID.Value;
				}
				m_Map_ID_TO_ViewerObject.Add(idProbe, new WeakReferenceT<ViewerObject>(obj, true));
				GC.KeepAlive(this);
				return idProbe;
			}
		}
	}
	public void InvokeOnRemoveObjectEvent(ViewerObject obj) { raise_OnRemoveObject(obj); }
	/// <summary>
	/// Type is matched as a bit mask: an object qualifies when its Type shares any bit with type,
	/// so a combined mask selects several kinds. None returns an empty list at once. Disposed
	/// wrappers are skipped, and each call returns a new list.
	/// </summary>
	public System.Collections.Generic.List<ViewerObject> GetViewerObjectsSortedByDistanceTo(Vec3 location, ViewerObjectType type) {
		unchecked {
			var list_sorted = new System.Collections.Generic.List<ViewerObject>();
			if (type == ViewerObjectType.None) {
				return list_sorted;
			}
			// The capacity is set to the full count so the list never regrows; the filtered result
			// can be shorter.
			list_sorted.Capacity = this.ViewerObjects.Count;
			foreach (var viewerobj in this.ViewerObjects) {
				if (!viewerobj.IsDisposedViewerObject && (viewerobj.Type & type) != 0) {
					list_sorted.Add(viewerobj);
				}
			}
			list_sorted.Sort(new ViewerObject.CompareByDistanceTo(location));
			GC.KeepAlive(this);
			return list_sorted;
		}
	}
	public System.Collections.Generic.List<ViewerObject> GetViewerObjectsSortedByDistanceTo(Vec3 location) {
		unchecked {
			return this.GetViewerObjectsSortedByDistanceTo(location, ViewerObjectType.Any);
		}
	}
	/// <summary>
	/// Returns false when the control or its form is hidden or the form is minimized. It returns
	/// true otherwise, including when the control sits in no form.
	/// </summary>
	public bool InvokeOnNativeViewerStartsDrawing(bool updateInput, bool doFreeformingIfNeeded) {
		unchecked {
			if (!Visible) { return false; }
			var foundform = this.FindForm();
			if (foundform == null) { return true; }
			if (!foundform.Visible) {
				GC.KeepAlive(this);
				return false;
			}
			if (foundform.WindowState == System.Windows.Forms.FormWindowState.Minimized) {
				GC.KeepAlive(this);
				return false;
			}
			// Pumps the message queue only when neither flag is set and DoEventsDuringForcedDraws
			// is on. Application.DoEvents can run other queued handlers, including input handlers,
			// before this method returns.
			if (!updateInput && !doFreeformingIfNeeded && DoEventsDuringForcedDraws) {
				System.Windows.Forms.Application.DoEvents();
			}
			GC.KeepAlive(this);
			return true;
		}
	}
	/// <summary>
	/// Forwards the message only when the sender is a ViewerObject; any other sender is ignored.
	/// </summary>
	public void InvokeOnViewerCallbackMessage(object sender, string message) {
		unchecked {
			var viewerobj = sender as ViewerObject;
			viewerobj?.InvokeOnViewerCallbackMessage(viewerobj, message);
			GC.KeepAlive(this);
		}
	}
	public RetVal AddOrUpdateOverlayRenderControl(System.Windows.Forms.Control ctrl) { return RetVal.Unsupported; }
	/// <summary>
	/// Returns CouldNotBeFound when ctrl or the overlay map is null, or ctrl is not a key in the
	/// map. A found control is repainted by calling its info's paint handler with null sender and
	/// arguments.
	/// </summary>
	public RetVal UpdateOverlayRenderControlOnlyIfItWasAdded(System.Windows.Forms.Control ctrl) {
		unchecked {
			if (ctrl != null && m_OverlayRenderControls != null) {
				var sortedidx = m_OverlayRenderControls.Keys.IndexOf(ctrl);
				if (sortedidx < 0) {
					GC.KeepAlive(this);
					return RetVal.CouldNotBeFound;
				}
				OverlayRenderControlInfo pOverlayRenderControlInfo = m_OverlayRenderControls[ctrl];
				if (pOverlayRenderControlInfo != null) pOverlayRenderControlInfo.CatchPaintEventHandler(null, null);
				GC.KeepAlive(this);
				return RetVal.Unimplemented;
			}
			return RetVal.CouldNotBeFound;
		}
	}
	/// <summary>
	/// The info object is disposed before its entry is removed from the map.
	/// </summary>
	public RetVal RemoveOverlayRenderControl(System.Windows.Forms.Control ctrl) {
		unchecked {
			if (ctrl != null && m_OverlayRenderControls != null) {
				if (!m_OverlayRenderControls.ContainsKey(ctrl)) {
					GC.KeepAlive(this);
					return RetVal.CouldNotBeFound;
				}
				OverlayRenderControlInfo pOverlayRenderControlInfo = m_OverlayRenderControls[ctrl];
				if (pOverlayRenderControlInfo != null) (pOverlayRenderControlInfo).Dispose();
				m_OverlayRenderControls.Remove(ctrl);
				GC.KeepAlive(this);
				return RetVal.Unimplemented;
			}
			return RetVal.CouldNotBeFound;
		}
	}
	/// <summary>
	/// Checks overlay controls in map order and returns the first one whose bounds contain the
	/// point, after converting the point from viewer coordinates through screen coordinates into
	/// each control's client coordinates. Example: an overlay at viewer offset (5,5) with size
	/// 20x20 gets viewer point (10,10) as (5,5), so it is hit. With findOverlayControlsChildAtPoint
	/// set, the search descends through GetChildAtPoint and returns the deepest control found.
	/// </summary>
	public System.Windows.Forms.Control GetOverlayControlAtPoint(System.Drawing.Point pointInViewerCoordinates, bool findOverlayControlsChildAtPoint) {
		unchecked {
			if (m_OverlayRenderControls == null) return null;
			for (int i = 0; i < m_OverlayRenderControls.Count; ++i) {
				System.Windows.Forms.Control overlayctrl = m_OverlayRenderControls.Keys[i];
				OverlayRenderControlInfo overlaycontrolinfo = m_OverlayRenderControls.Values[i];
				if (overlayctrl != null && overlaycontrolinfo != null) {
					var pointInScreenCoordinates = this.PointToScreen(pointInViewerCoordinates);
					System.Windows.Forms.Control parent_ctrl = overlayctrl;
					var pointInControlCoordinates = overlayctrl.PointToClient(pointInScreenCoordinates);
					// When the point falls outside the overlay itself, the loop body never runs
					// and the search moves on to the next overlay.
					while (pointInControlCoordinates.X >= 0 && parent_ctrl.Width > pointInControlCoordinates.X && pointInControlCoordinates.Y >= 0 && parent_ctrl.Height > pointInControlCoordinates.Y) {
						if (!findOverlayControlsChildAtPoint) return parent_ctrl;
						var childAtPoint = parent_ctrl.GetChildAtPoint(pointInControlCoordinates);
						if (childAtPoint == null) return parent_ctrl;
						parent_ctrl = childAtPoint;
						pointInControlCoordinates = childAtPoint.PointToClient(pointInScreenCoordinates);
					}
				}
			}
			GC.KeepAlive(this);
			return null;
		}
	}
	public bool ViewerIsDrawingOverlayControls {
		get {
			unchecked {
				// True while the drawing counter is above zero;
				// ViewerIsDrawingOverlayControlsRightNow instead tests for any nonzero value.
				var ret = m_ViewerIsDrawingOverlayControls.Value > 0;
				GC.KeepAlive(this);
				return ret;
			}
		}
	}
	public void InitMeshAcceleratorsForRays() {
		// Runs over every wrapper in ViewerObjects with no IsDisposedViewerObject filter.
		foreach (var viewerobj in this.ViewerObjects) {
			viewerobj.InitMeshAcceleratorsForRays();
		}
		GC.KeepAlive(this);
	}
	/// <summary>
	/// The getter returns false when there is no native viewer. The setter does nothing when there
	/// is no native viewer or the value is unchanged.
	/// </summary>
	public unsafe bool ViewerHibernation {
		get {
			unchecked {
				MelsaRen.Viewer* sys = m_pViewer;
				if (sys == null) {
					return false;
				}
				var ret = Module1.GetViewerHibernation(sys);
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				if (m_pViewer == null || value == this.ViewerHibernation) return;
				if (value) {
					// Going into hibernation, each live wrapper's mesh accelerators are recorded
					// as a 2-bit code: 2 for rays and 1 for point search. Example: a wrapper with
					// only a ray accelerator gets 1*2+0 = 2. The wrappers are held through weak
					// references, so this record does not keep them alive.
					m_ViewerHibernationInitMeshAcceleratorInfo = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<WeakReferenceT<ViewerObject>, int>>();
					foreach (var viewerobj in this.ViewerObjects) {
						if (viewerobj.IsDisposedViewerObject) continue;
						int initmeshacceleratorconfig = ((viewerobj.HasMeshAcceleratorForRays() ? 1 : 0) * 2 + ((viewerobj.HasMeshAcceleratorForPointSearch() ? 1 : 0)));
						var weakrefViewerObject = new WeakReferenceT<ViewerObject>(viewerobj);
						var keyval = new System.Collections.Generic.KeyValuePair<WeakReferenceT<ViewerObject>, int>(weakrefViewerObject, initmeshacceleratorconfig);
						m_ViewerHibernationInitMeshAcceleratorInfo.Add(keyval);
					}
				}
				// The snapshot above is read before the native hibernation state changes.
				// Restoring happens only after the native viewer has been woken.
				Module1.SetViewerHibernation(m_pViewer, value);
				if (!value) {
					if (m_ViewerHibernationInitMeshAcceleratorInfo != null) {
						for (int i = 0; i < m_ViewerHibernationInitMeshAcceleratorInfo.Count; ++i) {
							var weakReference = m_ViewerHibernationInitMeshAcceleratorInfo[i].Key;
							// On waking, entries are skipped when their wrapper was collected or
							// disposed, or when they recorded no accelerator.
							if (weakReference == null) { continue; }
							var viewerobj = weakReference.Target;
							if (viewerobj == null) { continue; }
							if (viewerobj.IsDisposedViewerObject) { continue; }
							var initmeshacceleratorconfig = m_ViewerHibernationInitMeshAcceleratorInfo[i].Value;
							if (initmeshacceleratorconfig == 0) continue;
							var forRays = (initmeshacceleratorconfig & 2) != 0;
							var forPointSearch = (initmeshacceleratorconfig & 1) != 0;
							// The argument order is point search first and rays second, the
							// reverse of the bit layout. Code 3 rebuilds both accelerators.
							viewerobj.InitMeshAccelerators(forPointSearch, forRays);
						}
					}
				}
				GC.KeepAlive(this);
			}
		}
	}
	/// <summary>
	/// The message is queued first, and the event is raised with the error indicator after that.
	/// </summary>
	public void ProcessPrintfFromMelsaRenInternal(string msg, int ErrorIndicator) {
		unchecked {
			m_PrintfQueue.Add(msg);
			raise_OnPrintfFromMelsaRen(msg, ErrorIndicator);
		}
	}
	public bool ViewerIsDrawingOverlayControlsRightNow {
		get {
			unchecked {
				var ret = m_ViewerIsDrawingOverlayControls.Value == 0 ? false : true;
				GC.KeepAlive(this);
				return ret;
			}
		}
	}
	/// <summary>
	/// Disposes and clears the managed bitmap, then asks the native viewer to drop its copy. Here
	/// true selects the overlay; DestroyUnderlayImage passes false.
	/// </summary>
	public unsafe void DestroyOverlayImage() {
		unchecked {
			if (m_OverlayImage != null) { m_OverlayImage.Dispose(); }
			m_OverlayImage = null;
			MelsaRen.Viewer* pViewer = getViewerNative();
			if (pViewer != null) {
				Module1.DestroyNativeOverlayOrUnderlayImage(pViewer, true);
			}
			GC.KeepAlive(this);
		}
	}
	/// <summary>
	/// Creates the bitmap lazily at the control's current size, and a later resize does not change
	/// it. The result is null when none exists and create_if_does_not_exist is false.
	/// </summary>
	public System.Drawing.Bitmap GetOverlayImage(bool create_if_does_not_exist) {
		unchecked {
			if (m_OverlayImage == null && create_if_does_not_exist) {
				m_OverlayImage = new System.Drawing.Bitmap(this.Width, this.Height);
			}
			return m_OverlayImage;
		}
	}
	public unsafe void DestroyUnderlayImage() {
		unchecked {
			// The underlay is handled the same way as the overlay, with false passed to the native
			// call.
			if (m_UnderlayImage != null) { m_UnderlayImage.Dispose(); }
			m_UnderlayImage = null;
			MelsaRen.Viewer* pViewer = getViewerNative();
			if (pViewer != null) {
				Module1.DestroyNativeOverlayOrUnderlayImage(pViewer, false);
			}
			GC.KeepAlive(this);
		}
	}
	public System.Drawing.Bitmap GetUnderlayImage(bool create_if_does_not_exist) {
		unchecked {
			// Same lazy creation as the overlay, with the same fixed size taken at creation.
			if (m_UnderlayImage == null && create_if_does_not_exist) {
				m_UnderlayImage = new System.Drawing.Bitmap(this.Width, this.Height);
			}
			return m_UnderlayImage;
		}
	}
	/// <summary>
	/// Shortcut for the full overload with target offset (0,0) and disposal of the old bitmap.
	/// </summary>
	public void SetOverlayOrUnderlayImage(bool setOverlay, System.Drawing.Bitmap bmp) {
		unchecked {
			SetOverlayOrUnderlayImage(setOverlay, bmp, 0, 0, true);
		}
	}
	/// <summary>
	/// The getter reads the flag from the renderer and returns false when the viewer or renderer is
	/// missing. The setter goes through the viewer and does nothing when there is no native viewer.
	/// </summary>
	public unsafe bool UseAmbientOcclusion {
		get {
			unchecked {
				var viewer = getViewerNative();
				if (viewer == null) {
					return false;
				}
				var renderer = Module1.Viewer_GetRenderer(viewer);
				if (renderer == null) {
					return false;
				}
				var ret = Module1.Renderer_GetUseAmbientOcclusion(renderer);
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				var viewer = getViewerNative();
				if (viewer != null) {
					Module1.Viewer_SetUseAmbientOcclusion(viewer, value);
					GC.KeepAlive(this);
				}
			}
		}
	}
	/// <summary>
	/// This property and the ambient-occlusion properties after it call Module1 without any viewer
	/// or renderer pointer, unlike UseAmbientOcclusion.
	/// </summary>
	public float AmbientOcclusionDistance {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionDistance();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionDistance(value);
				GC.KeepAlive(this);
			}
		}
	}
	public float AmbientOcclusionPower {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionPower();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionPower(value);
				GC.KeepAlive(this);
			}
		}
	}
	public int AmbientOcclusionKernelsize {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionKernelsize();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionKernelsize(value);
				GC.KeepAlive(this);
			}
		}
	}
	public float AmbientOcclusionSpatialVariance {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionSpatialVariance();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionSpatialVariance(value);
				GC.KeepAlive(this);
			}
		}
	}
	public float AmbientOcclusionIntensityVariance {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionIntensityVariance();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionIntensityVariance(value);
				GC.KeepAlive(this);
			}
		}
	}
	public int AmbientOcclusionDownsamplingFactor {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionDownsamplingFactor();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionDownsamplingFactor(value);
				GC.KeepAlive(this);
			}
		}
	}
	public float AmbientOcclusionOutputMinClamp {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionOutputMinClamp();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionOutputMinClamp(value);
				GC.KeepAlive(this);
			}
		}
	}
	public float AmbientOcclusionOutputMaxClamp {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionOutputMaxClamp();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionOutputMaxClamp(value);
				GC.KeepAlive(this);
			}
		}
	}
	public float AmbientOcclusionInputMinClamp {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionInputMinClamp();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionInputMinClamp(value);
				GC.KeepAlive(this);
			}
		}
	}
	public float AmbientOcclusionInputMaxClamp {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionInputMaxClamp();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionInputMaxClamp(value);
				GC.KeepAlive(this);
			}
		}
	}
	public bool AmbientOcclusionMultiBounceApprox {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionMultiBounceApprox();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionMultiBounceApprox(value);
				GC.KeepAlive(this);
			}
		}
	}
	public bool AmbientOcclusionUseCS {
		get {
			unchecked {
				var ret = Module1.Renderer_GetAmbientOcclusionUseCS();
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Renderer_SetAmbientOcclusionUseCS(value);
				GC.KeepAlive(this);
			}
		}
	}
	/// <summary>
	/// The zoom-limit members pass m_pViewer straight to Module1. The four limits below have
	/// setters only.
	/// </summary>
	public unsafe bool LimitUserZoom {
		get {
			unchecked {
				var ret = Module1.Viewer_GetLimitUserZoom(m_pViewer);
				GC.KeepAlive(this);
				return ret;
			}
		}
		set {
			unchecked {
				Module1.Viewer_SetLimitUserZoom(m_pViewer, value);
				GC.KeepAlive(this);
			}
		}
	}
	public unsafe float MinimumUserZoomWidth {
		set {
			unchecked {
				Module1.Viewer_SetMinimumUserZoomWidth(m_pViewer, value);
				GC.KeepAlive(this);
			}
		}
	}
	public unsafe float MaximumUserZoomWidth {
		set {
			unchecked {
				Module1.Viewer_SetMaximumUserZoomWidth(m_pViewer, value);
				GC.KeepAlive(this);
			}
		}
	}
	public unsafe float MinimumUserZoomHeight {
		set {
			unchecked {
				Module1.Viewer_SetMinimumUserZoomHeight(m_pViewer, value);
				GC.KeepAlive(this);
			}
		}
	}
	public unsafe float MaximumUserZoomHeight {
		set {
			unchecked {
				Module1.Viewer_SetMaximumUserZoomHeight(m_pViewer, value);
				GC.KeepAlive(this);
			}
		}
	}
	/// <summary>
	/// Overlays get the first look at each message; base handling runs only when they report
	/// Ignored.
	/// </summary>
	protected override void OnNotifyMessage(System.Windows.Forms.Message msg) {
		unchecked {
			if (OnNotifyMessageToOverlays(msg) == RetVal.Ignored) {
				base.OnNotifyMessage(msg);
			}
		}
	}
	/// <summary>
	/// Native uninitialization runs before the base handler.
	/// </summary>
	protected override void OnHandleDestroyed(System.EventArgs args) {
		unchecked {
			this.Uninitialize();
			base.OnHandleDestroyed(args);
		}
	}
	/// <summary>
	/// Adapts the event-handler signature to a draw with both flags false.
	/// </summary>
	private void InvokeNativeDrawCall(object sender, System.EventArgs e) {
		unchecked {
			do_native_draw(false, false);
		}
	}
	/// <summary>
	/// KeyCode carries the key without modifier bits, so Shift and Control are not part of the
	/// value sent to the native viewer.
	/// </summary>
	public unsafe void ViewerDotNet_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
		unchecked {
			this.IdleMode = false;
			Module1.Viewer_KeyDown(m_pViewer, (int)e.KeyCode);
			TriggerRedrawViewerOnGuiEventIfNecessary();
		}
	}
	public unsafe void ViewerDotNet_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
		unchecked {
			Module1.Viewer_KeyUp(m_pViewer, (int)e.KeyCode);
			this.IdleMode = false;
			TriggerRedrawViewerOnGuiEventIfNecessary();
		}
	}
	/// <summary>
	/// KeyPress only ends idle mode and asks for a redraw; the character is not passed on.
	/// </summary>
	public void ViewerDotNet_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
		unchecked {
			this.IdleMode = false;
			TriggerRedrawViewerOnGuiEventIfNecessary();
		}
	}
	/// <summary>
	/// The delta is measured from m_LastMouseMovePosition, which MouseDown also sets, so the first
	/// move after a press counts from the press point. Example: last position (100,50) and new
	/// position (103,48) give dx 3 and dy -2. The native mouse position and the objects under the
	/// cursor are updated before the object events are raised.
	/// </summary>
	public unsafe void ViewerDotNet_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
		unchecked {
			MelsaRen.Viewer* v = m_pViewer;
			if (v == null) {
				return;
			}
			m_LastMouseMoveEventStartTime = (ulong)m_AnimationClock.ElapsedMilliseconds;
			ViewerWithLastMouseEvents = this;
			int dx = e.X - m_LastMouseMovePosition.X;
			int dy = e.Y - m_LastMouseMovePosition.Y;
			m_LastMouseMovePosition = e.Location;
			m_LastMouseMovePositionOnScreenStaticVariable = System.Windows.Forms.Control.MousePosition;
			Module1.Viewer_SetMousePosition(v, e.X, e.Y);
			UpdateObjectsUnderCursor(e.X, e.Y);
			bool takenByObject = RaiseMouseObjectEvents(raise_OnMouseMoveOverObjectBeforeProcessingObjects, (obj, args) => obj.InvokeOnMouseMoveOverObjectEvent(args), raise_OnMouseMoveOverObject);
			// A drag moves the camera unless a handler took the move or an object took the press of its
			// button: the left button turns the view (not while polygon points are clicked), the right
			// or middle one pans it.
			if (!takenByObject && (e.Button & m_MouseButtonsTakenByObject) == 0 && (dx != 0 || dy != 0) && !Module1.Viewer_GetSuppressUserInput(v)) {
				// e.Button is compared for equality, so a drag with two buttons held, such as left
				// and right, matches neither branch and moves no camera.
				if (e.Button == System.Windows.Forms.MouseButtons.Left && m_PolygonSelectionMode == PolygonSelectionMode.None) {
					Module1.Viewer_MouseRotate(v, dx, dy);
					InvokeOnViewerCameraChangedByUserInput();
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.Right || e.Button == System.Windows.Forms.MouseButtons.Middle) {
					Module1.Viewer_MousePan(v, dx, dy);
					InvokeOnViewerCameraChangedByUserInput();
				}
			}
			this.IdleMode = false;
			TriggerRedrawViewerOnGuiEventIfNecessary();
		}
	}
	public unsafe void ViewerDotNet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		unchecked {
			if (m_pViewer == null) {
				return;
			}
			// Only single Left, Right or Middle presses get a timestamp; other buttons are
			// recorded in no field.
			ulong now = (ulong)m_AnimationClock.ElapsedMilliseconds;
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				m_LastMouseDownTimeLeft = now;
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				m_LastMouseDownTimeRight = now;
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Middle) {
				m_LastMouseDownTimeMiddle = now;
			}
			ViewerWithLastMouseEvents = this;
			m_LastMouseMovePosition = e.Location;
			// MouseUp uses this press position for its click-versus-drag test.
			m_MouseDownPosition = e.Location;
			Module1.Viewer_SetMousePosition(m_pViewer, e.X, e.Y);
			UpdateObjectsUnderCursor(e.X, e.Y);
			if (e.Button == System.Windows.Forms.MouseButtons.Left && m_PolygonSelectionMode != PolygonSelectionMode.None) {
				// A left click in polygon selection mode adds a point; the native viewer shows the
				// selection from the first point on (PolygonSelectionModeFinishCurrent ends it).
				PolygonSelectionModeAddClickPoint(e);
				if (m_PolygonSelectionClicks != null) {
					Module1.Viewer_SetPolygonSelectionMode(m_pViewer, (MelsaRen.PolygonSelectionModeBase)m_PolygonSelectionMode);
				}
			}
			else if (RaiseMouseObjectEvents(raise_OnMouseDownObjectBeforeProcessingObjects, (obj, args) => obj.InvokeOnMouseDownObjectEvent(args), raise_OnMouseDownObject)) {
				// Marks the button as taken, so MouseMove will not move the camera with it until
				// MouseUp clears the bit.
				m_MouseButtonsTakenByObject |= e.Button;
			}
			this.IdleMode = false;
			TriggerRedrawViewerOnGuiEventIfNecessary();
		}
	}
	public unsafe void ViewerDotNet_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		unchecked {
			if (m_pViewer == null) {
				return;
			}
			ulong now = (ulong)m_AnimationClock.ElapsedMilliseconds;
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				m_LastMouseUpTimeLeft = now;
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				m_LastMouseUpTimeRight = now;
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Middle) {
				m_LastMouseUpTimeMiddle = now;
			}
			ViewerWithLastMouseEvents = this;
			// The button's taken bit is cleared before the up events are raised.
			m_MouseButtonsTakenByObject &= ~e.Button;
			Module1.Viewer_SetMousePosition(m_pViewer, e.X, e.Y);
			bool takenByObject = RaiseMouseObjectEvents(raise_OnMouseUpObjectBeforeProcessingObjects, (obj, args) => obj.InvokeOnMouseUpObjectEvent(args), raise_OnMouseUpObject);
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// A right click that did not drag opens the menu of the nearest object under the
				// cursor, unless a handler took it or menus were disabled for this one mouse up.
				System.Drawing.Size drag = System.Windows.Forms.SystemInformation.DragSize;
				// A click is a release within half the system drag size on both axes. Example:
				// with a DragSize of 4x4, a release 2 pixels from the press counts as a click and
				// one 3 pixels away does not.
				bool clicked = Math.Abs(e.X - m_MouseDownPosition.X) <= drag.Width / 2 && Math.Abs(e.Y - m_MouseDownPosition.Y) <= drag.Height / 2;
				// The flag is used up by the next right-button release, whether or not that
				// release counts as a click.
				if (m_ContextMenusDisabledForNextMouseUpEvent) {
					m_ContextMenusDisabledForNextMouseUpEvent = false;
				}
				else if (clicked && !takenByObject) {
					ShowContextMenu(m_ObjectsUnderCursor.Count > 0 ? m_ObjectsUnderCursor[0] : null);
				}
			}
			this.IdleMode = false;
			TriggerRedrawViewerOnGuiEventIfNecessary();
		}
	}
	public virtual unsafe void ViewerDotNet_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e) {
		unchecked {
			// Does nothing for a zero delta or while Shift or Control is held. The delta is
			// divided by the system's per-notch value, so one standard notch of 120 gives 1.0 and
			// finer wheels give fractions.
			if (e.Delta != 0 && (System.Windows.Forms.Control.ModifierKeys & (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control)) == 0) {
				Module1.Viewer_MouseWheel(m_pViewer, (float)(e.Delta / ((double)System.Windows.Forms.SystemInformation.MouseWheelScrollDelta)));
				// Idle mode ends here only when a native animation is running, and no redraw is
				// requested.
				if (this.IdleMode && Module1.Viewer_GetIsAnimationRunning(m_pViewer) != 0) {
					this.IdleMode = false;
				}
			}
		}
	}
	// Better to call TriggerRedrawViewerOnGuiEventIfNecessary rather than rely on native "Visible" concept because the native
	// visible concept is not a good proxy for the actual time when we need to render, so its better to check explicitly whether
	// we really do need to render
	protected unsafe void TriggerRedrawViewerOnGuiEventIfNecessary() {
		unchecked {
			if (this.IdleMode) {
				// In idle mode, a redraw only happens, and idle mode only ends, when the native
				// GetIsIdleViewerDrawn check returns true.
				if (!Module1.Viewer_GetIsIdleViewerDrawn(m_pViewer)) {
					return;
				}
				this.IdleMode = false;
			}
			// Calls the timer's tick handler directly, so the draw happens now instead of on the
			// next timer tick.
			timerCallNativeDraw_Tick(null, null);
		}
	}
	protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
		unchecked {
			// base.OnPaint is not called, so handlers attached to the Paint event are not raised
			// from here.
			ViewerDotNet_Paint(this, e);
		}
	}
	protected override unsafe void OnPaintBackground(System.Windows.Forms.PaintEventArgs e) {
		unchecked {
			// Without a native viewer or after a failed renderer setup, the background is always
			// cleared. Otherwise it is cleared only when the viewer is not in its initialized
			// state or drawing is suppressed, no native draw is running, and GL draw calls are
			// enabled, so the clear does not paint over a native frame.
			if (m_pViewer != null && RendererInitializationState == RetVal.Success) {
				if ((m_InitializeUninitializeCalled.Value != 1 || SuppressDraw) && !m_ViewerIsDrawingRightNow && !Module1.IsOpenGLDrawCallDisabled()) {
					e.Graphics.Clear(this.BackColor);
				}
			}
			else {
				e.Graphics.Clear(this.BackColor);
			}
			GC.KeepAlive(this);
		}
	}
	protected override unsafe void OnGotFocus(System.EventArgs e) {
		unchecked {
			if (m_pViewer != null) {
				Module1.Viewer_QueryCallback_Got_KeyboardHotkey_DocumentActivation(m_pViewer);
				if (!this.ViewerInputFocus) {
					this.ViewerInputFocus = true;
				}
				try {
					// Applies CursorOnFocus when it is set and differs from the default cursor.
					// Any exception here is swallowed so the rest of the focus handling still
					// runs.
					var cursor = this.CursorOnFocus;
					if ((object)(cursor) != null && cursor != System.Windows.Forms.Cursors.Default) {
						this.Cursor = cursor;
					}
				}
				catch (System.Exception) {
				}
				this.IdleMode = false;
				TriggerRedrawViewerOnGuiEventIfNecessary();
			}
			base.OnGotFocus(e);
		}
	}
	protected override unsafe void OnLostFocus(System.EventArgs e) {
		unchecked {
			if (m_pViewer != null) {
				// Touch state is reset when auto-reset is enabled or the native viewer does not
				// use two-coordinate touch down.
				if (this.TouchScreenAutoResetToggleButtonsOnLostFocus || !Module1.Viewer_TouchScreenUseTwoCoordTouchDown()) {
					this.TouchScreenResetTouchDownFingerDataNow();
					this.SetTouchScreenButtonStateAllOff();
				}
			}
			base.OnLostFocus(e);
		}
	}
	// Resize/Layout not only handles resize, but also window arrangement which can hide/show
	private void ViewerDotNet_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
		unchecked {
			ViewerDotNet_Resize(sender, e);
		}
	}
	private unsafe void ViewerDotNet_Enter(object sender, System.EventArgs e) {
		unchecked {
			if (m_pViewer != null) {
				// Entering invalidates the last native render and forces an immediate draw.
				// MouseEnter only invalidates and leaves idle mode, and MouseLeave does not touch
				// idle mode.
				Module1.Viewer_InvalidateLastRenderResult(m_pViewer, true, -1, -1, -1);
			}
			this.IdleMode = false;
			this.EnforceDrawNow();
		}
	}
	private unsafe void ViewerDotNet_MouseEnter(object sender, System.EventArgs e) {
		unchecked {
			if (m_pViewer != null) {
				Module1.Viewer_InvalidateLastRenderResult(m_pViewer, true, -1, -1, -1);
			}
			this.IdleMode = false;
		}
	}
	private unsafe void ViewerDotNet_MouseLeave(object sender, System.EventArgs e) {
		unchecked {
			if (m_pViewer != null) {
				Module1.Viewer_InvalidateLastRenderResult(m_pViewer, true, -1, -1, -1);
			}
			GC.KeepAlive(this);
		}
	}
	private void ContextMenu_CloseLastContextMenu(object sender, System.EventArgs e) {
		unchecked {
			System.Windows.Forms.ContextMenuStrip contextmenu;
			// The field is cleared before Close, so a second call finds no reference and does
			// nothing.
			var contextmenuRef = m_lastContextMenuStripReference;
			if (contextmenuRef != null) {
				contextmenu = (contextmenuRef.Target as System.Windows.Forms.ContextMenuStrip);
				m_lastContextMenuStripReference = null;
				if (contextmenu != null) {
					contextmenu.Close();
				}
				GC.KeepAlive(this);
			}
		}
	}
	private unsafe void ContextMenu_OnClosed(object sender, System.Windows.Forms.ToolStripDropDownClosedEventArgs e) {
		unchecked {
			if (m_pViewer != null) {
				// After a context menu closes, the last native render is marked invalid.
				Module1.Viewer_InvalidateLastRenderResult(m_pViewer, true, -1, -1, -1);
			}
			GC.KeepAlive(this);
		}
	}
	private void ViewerDotNet_Click(object sender, System.EventArgs e) {
		unchecked {
			// A click gives the viewer the input focus, so its keys reach the native viewer.
			this.Focus();
		}
	}

	public bool intern_IsViewKeyboardHotkeyAllowed(int key, int shift, int control) {
		unchecked {
			// prevent up/down/pageup/pagedown keypresses from going to Viewer so that the program doesn't lose its focus when these keys are used
			if (Module1.FindVisibleMenuWindow() != null) {
				// Only Up, Down, PageUp and PageDown are refused, and only while a menu window is
				// visible; every other key is allowed.
				switch (key) {
				case (int)System.Windows.Forms.Keys.Up:
				case (int)System.Windows.Forms.Keys.Down:
				case (int)System.Windows.Forms.Keys.PageUp:
				case (int)System.Windows.Forms.Keys.PageDown:
					GC.KeepAlive(this);
					return false;
				}
			}
			return true;
		}
	}

	public void intern_MyIViewerCallbacks_OnDrawObjectsBefore() {

	}

	#region SetOverlayOrUnderlayImage

	/**
	target offset targetX: Left-to-Right [0, infinity]
	target offset targetY: Bottom-to-Top [0, infinity]
	Zero bottom left is included, source image [0..width-1]x[0..height-1] is used.

	deleteOldBitmap==true overrides andy underlay or overlay bitmap which is no longer used and removes its backing memory..
      */
		public unsafe void SetOverlayOrUnderlayImage(bool setOverlay, Bitmap bmp, int targetX, int targetY, bool deleteOldBmp)
		{
			// The passed bitmap becomes the stored field, so DestroyOverlayImage,
			// DestroyUnderlayImage or a later set with deleteOldBmp may dispose it.
			int col;
			int row;

			if (setOverlay)
			{
					// The stored bitmap is replaced only when a different object is passed, so
					// setting the current bitmap again never disposes it. The old bitmap is
					// disposed only when deleteOldBmp is true.
					if (!ReferenceEquals(m_OverlayImage, bmp))
					{
							if (deleteOldBmp)
							{
									m_OverlayImage?.Dispose();
							}
							m_OverlayImage = bmp;
					}
			}
			else
			{
					if (!ReferenceEquals(m_UnderlayImage, bmp))
					{
							if (deleteOldBmp)
							{
									m_UnderlayImage?.Dispose();
							}
							m_UnderlayImage = bmp;
					}
			}

			//--------------------------------------------
			var pViewer = getViewerNative();
      // A null bitmap clears the native image with a null pixel pointer and zero size, after the
      // field has already been set to null above.
      if (bmp == null)
      {
        if (pViewer != null)
        {
          Module1.Viewer_SetOverlayOrUnderlayImage(pViewer, setOverlay, (MelsaRen.ColorRGBA*) (void*)IntPtr.Zero, 0, 0, 0, 0, 0, targetX, targetY);
				}
				GC.KeepAlive(this);
				return;
      }
			// Without a native viewer, only the managed field is updated.
			if (pViewer == null)
			{
				GC.KeepAlive(this);
				return;
			}

			//--------------------------------------------
			BitmapData srcData = null;
			try
			{
				row = bmp.Height;
				col = bmp.Width;
				var roi = new System.Drawing.Rectangle(0, 0, col, row);
				// LockBits with Format32bppArgb gives 4 bytes per pixel, converting if the bitmap
				// uses another format. The pointer stays valid only until UnlockBits in the
				// finally block.
				srcData = bmp.LockBits(roi, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

				var Scan0 = srcData.Scan0;

				var Scan0Address = Scan0;
				int sizeForDebug = bmp.Width*bmp.Height*4;

				IntPtr Scan0AddressIntPtr = Scan0Address;
				row = bmp.Height;
				col = bmp.Width;
				void* Scan0AddressArgForNative = Scan0AddressIntPtr.ToPointer();
				int iXOffset = 0;
				int iYOffset = 0;
				ulong stridedummy = 0; //for BitmapData.Format32bppArgb == srcData.PixelFormat there is no stride.
				// The whole bitmap is sent with source offset (0,0) and its full width and height.
				Module1.Viewer_SetOverlayOrUnderlayImage(pViewer, setOverlay, (MelsaRen.ColorRGBA*)Scan0AddressArgForNative, iXOffset, iYOffset, col, row, stridedummy, targetX, targetY);
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed; the caller is not told that the upload failed.
				MelsaRenNatives.LogPrintf("SetOverlayOrUnderlayImage " + ex);
			}
			finally
			{
				// srcData stays null if LockBits threw, so only a successful lock is unlocked.
				if (srcData != null)
				{
					bmp.UnlockBits(srcData);
				}
			}
			GC.KeepAlive(this);
		}
	#endregion SetOverlayOrUnderlayImage
}
}
