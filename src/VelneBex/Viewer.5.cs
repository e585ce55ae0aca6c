using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Windows;
using System.Drawing;
using Control = System.Windows.Forms.Control;
using Point = System.Drawing.Point;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using ViewerObjectList = System.Collections.Generic.List<VelneBex.ViewerObject>;

namespace VelneBex
{
	public partial class Viewer : UserControl, ISerializable, IDeserializationCallback
	{
		#region Events Def
		/// <summary>
		/// Every event below follows the same pattern. Synchronized add and remove lock on this
		/// instance, and Delegate.Combine and Delegate.Remove build a new delegate each time, so a
		/// raise_ method that has already copied the field keeps calling the old invocation list.
		/// </summary>
		public event OnObjectsUnderCursorChangedEvent OnObjectsUnderCursorChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdh = (OnObjectsUnderCursorChangedEvent)Delegate.Combine(aqdh, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdh = (OnObjectsUnderCursorChangedEvent)Delegate.Remove(aqdh, value); GC.KeepAlive(this); }
		}
		public event OnAddObjectEvent OnAddObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdi = (OnAddObjectEvent)Delegate.Combine(aqdi, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdi = (OnAddObjectEvent)Delegate.Remove(aqdi, value); GC.KeepAlive(this); }
		}
		public event OnRemoveObjectEvent OnRemoveObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdj = (OnRemoveObjectEvent)Delegate.Combine(aqdj, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdj = (OnRemoveObjectEvent)Delegate.Remove(aqdj, value); GC.KeepAlive(this); }
		}
		public event OnMouseEnterObjectEvent OnMouseEnterObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdk = (OnMouseEnterObjectEvent)Delegate.Combine(aqdk, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdk = (OnMouseEnterObjectEvent)Delegate.Remove(aqdk, value); GC.KeepAlive(this); }
		}
		public event OnMouseLeaveObjectEvent OnMouseLeaveObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdl = (OnMouseLeaveObjectEvent)Delegate.Combine(aqdl, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdl = (OnMouseLeaveObjectEvent)Delegate.Remove(aqdl, value); GC.KeepAlive(this); }
		}
		public event OnMouseMoveOverObjectEvent OnMouseMoveOverObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdm = (OnMouseMoveOverObjectEvent)Delegate.Combine(aqdm, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdm = (OnMouseMoveOverObjectEvent)Delegate.Remove(aqdm, value); GC.KeepAlive(this); }
		}
		public event OnMouseDownObjectEvent OnMouseDownObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdn = (OnMouseDownObjectEvent)Delegate.Combine(aqdn, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdn = (OnMouseDownObjectEvent)Delegate.Remove(aqdn, value); GC.KeepAlive(this); }
		}

		public event OnMouseUpObjectEvent OnMouseUpObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdo = (OnMouseUpObjectEvent)Delegate.Combine(aqdo, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdo = (OnMouseUpObjectEvent)Delegate.Remove(aqdo, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// This event uses the same delegate type as OnMouseDownObject but has its own backing
		/// field, so handlers added to one are never called by the other.
		/// </summary>
		public event OnMouseDownObjectEvent OnMouseDownObjectBeforeProcessingObjects
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdp = (OnMouseDownObjectEvent)Delegate.Combine(aqdp, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdp = (OnMouseDownObjectEvent)Delegate.Remove(aqdp, value); GC.KeepAlive(this); }
		}
		public event OnMouseMoveOverObjectEvent OnMouseMoveOverObjectBeforeProcessingObjects
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdq = (OnMouseMoveOverObjectEvent)Delegate.Combine(aqdq, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdq = (OnMouseMoveOverObjectEvent)Delegate.Remove(aqdq, value); GC.KeepAlive(this); }
		}
		public event OnMouseUpObjectEvent OnMouseUpObjectBeforeProcessingObjects
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdr = (OnMouseUpObjectEvent)Delegate.Combine(aqdr, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdr = (OnMouseUpObjectEvent)Delegate.Remove(aqdr, value); GC.KeepAlive(this); }
		}
		public event OnFinishedFrameEvent OnFinishedFrame
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqds = (OnFinishedFrameEvent)Delegate.Combine(aqds, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqds = (OnFinishedFrameEvent)Delegate.Remove(aqds, value); GC.KeepAlive(this); }
		}
		public event OnBeginFrameEvent OnBeginFrame
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdt = (OnBeginFrameEvent)Delegate.Combine(aqdt, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdt = (OnBeginFrameEvent)Delegate.Remove(aqdt, value); GC.KeepAlive(this); }
		}
		public event OnTouchScreenInputEvent OnTouchScreenInput
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdu = (OnTouchScreenInputEvent)Delegate.Combine(aqdu, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdu = (OnTouchScreenInputEvent)Delegate.Remove(aqdu, value); GC.KeepAlive(this); }
		}
		
		public event OnViewerCameraChangedByUserInputEvent OnViewerCameraChangedByUserInput
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdv = (OnViewerCameraChangedByUserInputEvent)Delegate.Combine(aqdv, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdv = (OnViewerCameraChangedByUserInputEvent)Delegate.Remove(aqdv, value); GC.KeepAlive(this); }
		}
		public event OnViewerDrawingAfterInputEvent OnViewerDrawingAfterInput
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdw = (OnViewerDrawingAfterInputEvent)Delegate.Combine(aqdw, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdw = (OnViewerDrawingAfterInputEvent)Delegate.Remove(aqdw, value); GC.KeepAlive(this); }
		}
		public event OnViewerDrawingAfterFreformEvent OnViewerDrawingAfterFreeform
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdx = (OnViewerDrawingAfterFreformEvent)Delegate.Combine(aqdx, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdx = (OnViewerDrawingAfterFreformEvent)Delegate.Remove(aqdx, value); GC.KeepAlive(this); }
		}
		public event OnViewerAnimateFinishedEvent OnViewerAnimateFinished
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdy = (OnViewerAnimateFinishedEvent)Delegate.Combine(aqdy, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdy = (OnViewerAnimateFinishedEvent)Delegate.Remove(aqdy, value); GC.KeepAlive(this); }
		}
		public event OnViewerDrawingViewChangedEvent OnViewerDrawingViewChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqdz = (OnViewerDrawingViewChangedEvent)Delegate.Combine(aqdz, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqdz = (OnViewerDrawingViewChangedEvent)Delegate.Remove(aqdz, value); GC.KeepAlive(this); }
		}
		public event OnViewerDrawingScreenMatrixChangedEvent OnViewerDrawingScreenMatrixChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aqea = (OnViewerDrawingScreenMatrixChangedEvent)Delegate.Combine(aqea, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aqea = (OnViewerDrawingScreenMatrixChangedEvent)Delegate.Remove(aqea, value); GC.KeepAlive(this); }
		}
		#endregion

		// Events
		#region drawToImage things
		public bool DrawToImageEnforceClearColorAlphaToZero
		{
			get
			{
				return drawToImageEnforceClearColorAlphaToZero;
			}
			set
			{
				drawToImageEnforceClearColorAlphaToZero = value;
			}
		}
		#endregion

		#region m_pInfo things
		/// <summary>
		/// Resets the viewer to an empty scene. It stops animation, turns touch buttons off,
		/// removes and disposes every listed object, disposes live objects still in the ID map,
		/// clears the map and the pickable and under-cursor lists, and resets ScaleSettings.
		/// </summary>
		public virtual void ClearScene()
		{
			// Any running or pending animation is stopped before objects are removed, so no
			// animation step runs against objects being disposed below.
			AnimateToCancelAnimateFrom(false, false);
			AnimateStop(false);
			//
			SetTouchScreenButtonStateAllOff();
			//
			if(ViewerObjects != null)
			{
				ViewerObjectList lstBackup = new ViewerObjectList(ViewerObjects);	// copy, since RemoveObject changes the list while iterating
				for(int i=0 ; i<lstBackup.Count ; i++)
				{
					ViewerObject o = lstBackup[i];
					// Each object is removed from the viewer first and then disposed. A null entry
					// is still passed to RemoveObject, but only non-null entries are disposed.
					RemoveObject(o, true);
					if(o != null)
					o.Dispose();
				}
			}
			//
			if(m_Map_ID_TO_ViewerObject != null)
			{
				List<ViewerObject> lstR = new List<ViewerObject>();
				bool bLocked_m_Map_ID_TO_ViewerObject = false;
				// Waits at most 5000 ms for the map lock and then goes on whether or not it got
				// it. bLocked_m_Map_ID_TO_ViewerObject records the outcome, so Exit is only called
				// for a lock that is actually held.
				Monitor.TryEnter(m_Map_ID_TO_ViewerObject, 5000, ref bLocked_m_Map_ID_TO_ViewerObject);
				//
				foreach(int key in m_Map_ID_TO_ViewerObject.Keys)
				{
					// Entries can be null or point to collected objects. Only live objects that
					// are not yet disposed are collected into lstR, and they are disposed after
					// the loop rather than while the keys are being enumerated.
					WeakReferenceT<ViewerObject> viewerObject_weak = m_Map_ID_TO_ViewerObject[key];
					if(viewerObject_weak != null)
					{
						ViewerObject viewerObject = viewerObject_weak.Target;				
						if(viewerObject != null)
						if(!viewerObject.IsDisposedViewerObject)
						{
							lstR.Add(viewerObject);
						}
					}
				}
				//
				// To avoid error 'collection changed' we've to release this monitor if viewerObject_weak.Target != null 
				if(lstR.Count > 0)
				{
					// The lock is released before disposing the objects, and the keys are not
					// being enumerated at that point, so whatever Dispose does to the map cannot
					// break an enumeration.
					if(bLocked_m_Map_ID_TO_ViewerObject)
					Monitor.Exit(m_Map_ID_TO_ViewerObject);
					foreach(ViewerObject o in lstR)
					if(o != null)
					{
						o.Dispose();
					}
					// Monitor.TryEnter throws if its ref flag is already true, so the flag is
					// reset before the lock is taken again.
					bLocked_m_Map_ID_TO_ViewerObject = false;
					Monitor.TryEnter(m_Map_ID_TO_ViewerObject, 5000, ref bLocked_m_Map_ID_TO_ViewerObject);
				}
				//
				m_Map_ID_TO_ViewerObject.Clear();
				// Exits only when the second TryEnter succeeded, or the first one did and the list
				// was empty.
				if(bLocked_m_Map_ID_TO_ViewerObject)
				Monitor.Exit(m_Map_ID_TO_ViewerObject);
			}
			//
			// additional things
			if(m_pInfo != null)
			{
				if(m_pInfo.m_PickableObjects != null)
				{
					m_pInfo.m_PickableObjects.Clear();
				}
			}
			if(m_ObjectsUnderCursor != null)
			{
				m_ObjectsUnderCursor.Clear();
			}
			if(m_ObjectsUnderCursorConsideringRenderDepthOffset != null)
			{
				m_ObjectsUnderCursorConsideringRenderDepthOffset.Clear();
			}
			// A fresh ScaleSettings replaces the old one, so scale state from the previous scene
			// is not carried over.
			ScaleSettings = new ScaleSettings();
			//
			if(!m_IsDisposed)
			GC.Collect();
			// Keeps this control reachable until the method ends.
			GC.KeepAlive(this);
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ViewerObject> SelectedObjects
		{
			get
			{
				// Returns null when there is no object list, and otherwise a new list that callers
				// may change without affecting the viewer.
				ViewerObjectList ret = ViewerObjects;
				if(ret == null) return null;
				//
				List<ViewerObject> ret_selectedViewerObjects = new List<ViewerObject>(ret.Count);
				foreach(ViewerObject viewerObject in ret)
				if(viewerObject != null)
				if(viewerObject.IsAddedToViewer)
				if(viewerObject.IsSelected)
				{
					ret_selectedViewerObjects.Add(viewerObject);
				}
				//
				GC.KeepAlive(this);
				return ret_selectedViewerObjects;
			}
			set
			{
				// value must not be null, since it is enumerated directly. Objects that are not
				// added or that belong to another viewer are not selected here.
				foreach(ViewerObject viewerObject in value)
				if(viewerObject != null)
				if(viewerObject.IsAddedToViewer)
				if(viewerObject.Viewer == this)
				{
					viewerObject.IsSelected = true;
				}
				//
				ViewerObjectList wholeSelection = ViewerObjects;
				if(wholeSelection != null)
				{
					// Selection runs first and deselection second. Every object in this viewer
					// that is not in value ends up deselected, so passing an empty list clears the
					// whole selection. Contains is a linear search, so the cost grows with both
					// list sizes.
					foreach(ViewerObject viewerObject in wholeSelection)
					{
						if(!value.Contains(viewerObject))
						{
							viewerObject.IsSelected = false;
						}
					}
					GC.KeepAlive(this);
				}
			}
		}
		/// <summary>
		/// The new type mask is stored before the loop. Then every object's Pickable flag is
		/// overwritten, both true and false, and the count of pickable ones is returned. For
		/// example, with five objects of which two match, this returns 2 and the other three become
		/// non-pickable. m_pInfo and ViewerObjects are used without null checks.
		/// </summary>
		public int SetPickableObjectTypes(ViewerObjectType objectTypes)
		{
			m_pInfo.m_PickableObjectTypes = objectTypes;

			int ret = 0;
			foreach(ViewerObject viewerObject in ViewerObjects)
			{
				var type = viewerObject.Type;
				bool currentObjectIsPickable = isPickableType(type);
				viewerObject.Pickable = currentObjectIsPickable;
				if(currentObjectIsPickable) ret++;
			}
			//
			GC.KeepAlive(this);
			return ret;
		}
		public void SetPickableObjectTypes()
		{
			// Passes ViewerObjectType.Undefined as the mask.
			SetPickableObjectTypes(ViewerObjectType.Undefined);
		}
		#endregion
		#region VB-COMPATIBILITY
		#region DisplayInDotNet things
		public static void Printf(string str)
		{
			Module1.ViewerDotNet_MyPrintf(str, 0);
		}
		#endregion
		#region _LogToSessionEventOrTrace
		/// <summary>
		/// U1 marshals the flag as a single byte.
		/// </summary>
		public static void LogToSessionEventOrTrace(string sessionEvent, [MarshalAs(UnmanagedType.U1)] bool IsGlobalStaticErrorThatMightAffectAllSesssions)
		{
			MelsaRenNatives.LogToSessionEventOrTrace(sessionEvent, IsGlobalStaticErrorThatMightAffectAllSesssions);
		}
		#endregion
		#region DrawToImage
		public Image DrawToImage(int imageWidthInPixels, int imageHeightInPixels, [MarshalAs(UnmanagedType.U1)] bool saveAlphaChannel)
		{
			// When DrawToImageUseInvoke is set and the caller is off the control's thread, Invoke
			// runs the render on the UI thread and blocks until it returns. Otherwise rendering
			// happens on the calling thread. The same rule applies to the other DrawToImage
			// overloads.
			if(DrawToImageUseInvoke)
            {
				if(this.InvokeRequired)
				{
					// Invoke returns object, so the result is cast with as to give an Image or
					// null.
					return this.Invoke(new Func<int, int, bool, Image>(DrawToImage_Internal), imageWidthInPixels, imageHeightInPixels, saveAlphaChannel) as Image;
				}
            }
			return this.DrawToImage_Internal(imageWidthInPixels, imageHeightInPixels, saveAlphaChannel);
		}
		//
		public Image DrawToImage([MarshalAs(UnmanagedType.U1)] bool saveAlphaChannel)
		{
			if(DrawToImageUseInvoke)
            {
				if(this.InvokeRequired)
				{
					return this.Invoke(new Func<bool, Image>(DrawToImage_Internal),saveAlphaChannel) as Image;
				}
            }
			return this.DrawToImage_Internal(saveAlphaChannel);
		}
		//
		public Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution, [MarshalAs(UnmanagedType.U1)] bool restoreProjectionSettingsAndMatrices, int maximumVerticalResolution, [MarshalAs(UnmanagedType.U1)] bool saveAlphaChannel)
		{
			if(DrawToImageUseInvoke)
            {
				if(this.InvokeRequired)
				{
					return this.Invoke(new Func<Vec3, Vec3, Vec3, int, bool, int, bool, Image>(DrawToImage_Internal), bottomLeft, right, up, horizontalResolution, restoreProjectionSettingsAndMatrices, maximumVerticalResolution, saveAlphaChannel) as Image;
				}
            }
			return this.DrawToImage_Internal(bottomLeft, right, up, horizontalResolution, restoreProjectionSettingsAndMatrices, maximumVerticalResolution, saveAlphaChannel);
		}
		// overload 1D
        public Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution, [MarshalAs(UnmanagedType.U1)] bool restoreProjectionSettingsAndMatrices, int maximumVerticalResolution)	// OVERLOAD
        {
			// Passes false for saveAlphaChannel.
			return this.DrawToImage(bottomLeft, right, up, horizontalResolution, restoreProjectionSettingsAndMatrices, maximumVerticalResolution, false);
		}
        // overload 2D
		public Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution, [MarshalAs(UnmanagedType.U1)] bool restoreProjectionSettingsAndMatrices)	// OVERLOAD
		{
			// int.MaxValue is passed as maximumVerticalResolution, the loosest limit an int
			// allows.
			return this.DrawToImage(bottomLeft, right, up, horizontalResolution, restoreProjectionSettingsAndMatrices, int.MaxValue);
		}
        // overload 3D
		public Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution)	// OVERLOAD
		{
			// Passes true for restoreProjectionSettingsAndMatrices, which in turn uses the
			// int.MaxValue vertical limit and no alpha channel.
			return this.DrawToImage(bottomLeft, right, up, horizontalResolution, true);
		}
		#endregion
		#endregion
		#region RAISE_Events
		#region OnObjectsUnderCursorChanged
		/// <summary>
		/// The handler is copied to a local so that a concurrent remove between the null check and
		/// the call cannot leave a null delegate to invoke. Each raise_ method below does the same.
		/// </summary>
		protected void raise_OnObjectsUnderCursorChanged(Viewer viewer)
		{
			OnObjectsUnderCursorChangedEvent handler = aqdh;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnAddObject
		protected void raise_OnAddObject(ViewerObject viewerObject)
		{
			OnAddObjectEvent handler = aqdi;
			if(handler != null)
				handler(viewerObject);
		}
		#endregion
		#region OnRemoveObject
		protected void raise_OnRemoveObject(ViewerObject viewerObject)
		{
			OnRemoveObjectEvent handler = aqdj;
			if(handler != null)
				handler(viewerObject);
		}
		#endregion
		#region OnMouseEnterObject
		protected void raise_OnMouseEnterObject(ViewerMouseEventArgs e)
		{
			OnMouseEnterObjectEvent handler = aqdk;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseLeaveObject
		protected void raise_OnMouseLeaveObject(ViewerMouseEventArgs e)
		{
			OnMouseLeaveObjectEvent handler = aqdl;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseMoveOverObject
		protected void raise_OnMouseMoveOverObject(ViewerMouseEventArgs e)
		{
			OnMouseMoveOverObjectEvent handler = aqdm;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseDownObject
		protected void raise_OnMouseDownObject(ViewerMouseEventArgs e)
		{
			OnMouseDownObjectEvent handler = aqdn;
			if(handler != null)	// STANDARD
				handler(e);
		}
		#endregion
		#region OnMouseUpObject
		protected void raise_OnMouseUpObject(ViewerMouseEventArgs e)
		{
			OnMouseUpObjectEvent handler = aqdo;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseDownObjectBeforeProcessingObjects
		protected void raise_OnMouseDownObjectBeforeProcessingObjects(ViewerMouseEventArgs e)
		{
			OnMouseDownObjectEvent handler = aqdp;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseMoveOverObjectBeforeProcessingObjects
		protected void raise_OnMouseMoveOverObjectBeforeProcessingObjects(ViewerMouseEventArgs e)
		{
			OnMouseMoveOverObjectEvent handler = aqdq;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseUpObjectBeforeProcessingObjects
		protected void raise_OnMouseUpObjectBeforeProcessingObjects(ViewerMouseEventArgs e)
		{
			OnMouseUpObjectEvent handler = aqdr;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnFinishedFrame
		protected void raise_OnFinishedFrame(Viewer viewer)
		{
			OnFinishedFrameEvent handler = aqds;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnBeginFrame
		protected void raise_OnBeginFrame(Viewer viewer)
		{
			OnBeginFrameEvent handler = aqdt;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnTouchScreenInput
		protected void raise_OnTouchScreenInput(Viewer viewer, ViewerTouchScreenEventArgs e)
		{
			OnTouchScreenInputEvent handler = aqdu;
			if(handler != null)
				handler(viewer, e);
		}
		#endregion
		#region OnViewerCameraChangedByUserInput
		protected void raise_OnViewerCameraChangedByUserInput(Viewer viewer)
		{
			OnViewerCameraChangedByUserInputEvent handler = aqdv;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnViewerDrawingAfterInput
		protected void raise_OnViewerDrawingAfterInput(Viewer viewer)
		{
			OnViewerDrawingAfterInputEvent handler = aqdw;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnViewerDrawingAfterFreeform
		protected void raise_OnViewerDrawingAfterFreeform(Viewer viewer, RetVal result)
		{
			OnViewerDrawingAfterFreformEvent handler = aqdx;
			if(handler != null)
				handler(viewer, result);
		}
		#endregion
		#region OnViewerAnimateFinished
		protected void raise_OnViewerAnimateFinished(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool bLastPosition)
		{
			OnViewerAnimateFinishedEvent handler = aqdy;
			if(handler != null)
				handler(viewer, bLastPosition);
		}
		#endregion
		#region OnViewerDrawingViewChanged
		protected void raise_OnViewerDrawingViewChanged(Viewer viewer)
		{
			OnViewerDrawingViewChangedEvent handler = aqdz;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnViewerDrawingScreenMatrixChanged
		protected void raise_OnViewerDrawingScreenMatrixChanged(Viewer viewer)
		{
			OnViewerDrawingScreenMatrixChangedEvent handler = aqea;
			if(handler != null)
				handler(viewer);
		}
		#endregion
        #endregion
    }
}
