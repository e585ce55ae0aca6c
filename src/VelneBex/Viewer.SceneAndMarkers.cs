/*
 * Part of the Viewer control that handles its scene: subscribing to and raising viewer events,
 * clearing the scene, selection and pickability, rendering to an image, and creating marker
 * objects. Each event's add and remove accessors combine or remove delegates in a handler field,
 * and a matching protected raise method invokes whatever that field holds at that moment. Objects
 * are registered by integer ID in a sorted map of weak references. ViewerObjects takes a locked
 * snapshot of that map, and ClearScene, selection, pickability and ShowAllObjects all work over
 * such snapshots. The marker helpers all configure a new object, add it with AddObject, and only
 * afterwards exclude it from mouse collision.
 */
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
		/// Every event here follows the same pattern: add and remove are marked Synchronized, so
		/// they lock on the Viewer instance and two threads subscribing at once cannot overwrite
		/// each other's Delegate.Combine result. The combined multicast delegate lives in the named
		/// field and is read by the matching raise method.
		/// </summary>
		public event OnObjectsUnderCursorChangedEvent OnObjectsUnderCursorChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnObjectsUnderCursorChangedHandler = (OnObjectsUnderCursorChangedEvent)Delegate.Combine(m_OnObjectsUnderCursorChangedHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnObjectsUnderCursorChangedHandler = (OnObjectsUnderCursorChangedEvent)Delegate.Remove(m_OnObjectsUnderCursorChangedHandler, value); GC.KeepAlive(this); }
		}
		public event OnAddObjectEvent OnAddObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnAddObjectHandler = (OnAddObjectEvent)Delegate.Combine(m_OnAddObjectHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnAddObjectHandler = (OnAddObjectEvent)Delegate.Remove(m_OnAddObjectHandler, value); GC.KeepAlive(this); }
		}
		public event OnRemoveObjectEvent OnRemoveObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnRemoveObjectHandler = (OnRemoveObjectEvent)Delegate.Combine(m_OnRemoveObjectHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnRemoveObjectHandler = (OnRemoveObjectEvent)Delegate.Remove(m_OnRemoveObjectHandler, value); GC.KeepAlive(this); }
		}
		public event OnMouseEnterObjectEvent OnMouseEnterObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnMouseEnterObjectHandler = (OnMouseEnterObjectEvent)Delegate.Combine(m_OnMouseEnterObjectHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnMouseEnterObjectHandler = (OnMouseEnterObjectEvent)Delegate.Remove(m_OnMouseEnterObjectHandler, value); GC.KeepAlive(this); }
		}
		public event OnMouseLeaveObjectEvent OnMouseLeaveObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnMouseLeaveObjectHandler = (OnMouseLeaveObjectEvent)Delegate.Combine(m_OnMouseLeaveObjectHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnMouseLeaveObjectHandler = (OnMouseLeaveObjectEvent)Delegate.Remove(m_OnMouseLeaveObjectHandler, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// The plain mouse-over event is stored in the field ending in 1; the
		/// BeforeProcessingObjects variant with the same delegate type is stored in the field
		/// ending in 2.
		/// </summary>
		public event OnMouseMoveOverObjectEvent OnMouseMoveOverObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnMouseMoveOverObjectHandler1 = (OnMouseMoveOverObjectEvent)Delegate.Combine(m_OnMouseMoveOverObjectHandler1, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnMouseMoveOverObjectHandler1 = (OnMouseMoveOverObjectEvent)Delegate.Remove(m_OnMouseMoveOverObjectHandler1, value); GC.KeepAlive(this); }
		}
		public event OnMouseDownObjectEvent OnMouseDownObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnMouseDownObjectHandler1 = (OnMouseDownObjectEvent)Delegate.Combine(m_OnMouseDownObjectHandler1, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnMouseDownObjectHandler1 = (OnMouseDownObjectEvent)Delegate.Remove(m_OnMouseDownObjectHandler1, value); GC.KeepAlive(this); }
		}

		public event OnMouseUpObjectEvent OnMouseUpObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnMouseUpObjectHandler1 = (OnMouseUpObjectEvent)Delegate.Combine(m_OnMouseUpObjectHandler1, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnMouseUpObjectHandler1 = (OnMouseUpObjectEvent)Delegate.Remove(m_OnMouseUpObjectHandler1, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// Shares the OnMouseDownObjectEvent delegate type with OnMouseDownObject but is stored in
		/// a separate field, so it is only called by
		/// raise_OnMouseDownObjectBeforeProcessingObjects, never by raise_OnMouseDownObject.
		/// </summary>
		public event OnMouseDownObjectEvent OnMouseDownObjectBeforeProcessingObjects
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnMouseDownObjectHandler2 = (OnMouseDownObjectEvent)Delegate.Combine(m_OnMouseDownObjectHandler2, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnMouseDownObjectHandler2 = (OnMouseDownObjectEvent)Delegate.Remove(m_OnMouseDownObjectHandler2, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// Stored apart from OnMouseMoveOverObject in the field ending in 2, so each event reaches
		/// only its own subscribers.
		/// </summary>
		public event OnMouseMoveOverObjectEvent OnMouseMoveOverObjectBeforeProcessingObjects
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnMouseMoveOverObjectHandler2 = (OnMouseMoveOverObjectEvent)Delegate.Combine(m_OnMouseMoveOverObjectHandler2, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnMouseMoveOverObjectHandler2 = (OnMouseMoveOverObjectEvent)Delegate.Remove(m_OnMouseMoveOverObjectHandler2, value); GC.KeepAlive(this); }
		}
		/// <summary>
		/// Stored apart from OnMouseUpObject in the field ending in 2; the two raise methods never
		/// call each other's subscribers.
		/// </summary>
		public event OnMouseUpObjectEvent OnMouseUpObjectBeforeProcessingObjects
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnMouseUpObjectHandler2 = (OnMouseUpObjectEvent)Delegate.Combine(m_OnMouseUpObjectHandler2, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnMouseUpObjectHandler2 = (OnMouseUpObjectEvent)Delegate.Remove(m_OnMouseUpObjectHandler2, value); GC.KeepAlive(this); }
		}
		public event OnFinishedFrameEvent OnFinishedFrame
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnFinishedFrameHandler = (OnFinishedFrameEvent)Delegate.Combine(m_OnFinishedFrameHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnFinishedFrameHandler = (OnFinishedFrameEvent)Delegate.Remove(m_OnFinishedFrameHandler, value); GC.KeepAlive(this); }
		}
		public event OnBeginFrameEvent OnBeginFrame
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnBeginFrameHandler = (OnBeginFrameEvent)Delegate.Combine(m_OnBeginFrameHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnBeginFrameHandler = (OnBeginFrameEvent)Delegate.Remove(m_OnBeginFrameHandler, value); GC.KeepAlive(this); }
		}
		public event OnTouchScreenInputEvent OnTouchScreenInput
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnTouchScreenInputHandler = (OnTouchScreenInputEvent)Delegate.Combine(m_OnTouchScreenInputHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnTouchScreenInputHandler = (OnTouchScreenInputEvent)Delegate.Remove(m_OnTouchScreenInputHandler, value); GC.KeepAlive(this); }
		}
		
		public event OnViewerCameraChangedByUserInputEvent OnViewerCameraChangedByUserInput
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnViewerCameraChangedByUserInputHandler = (OnViewerCameraChangedByUserInputEvent)Delegate.Combine(m_OnViewerCameraChangedByUserInputHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnViewerCameraChangedByUserInputHandler = (OnViewerCameraChangedByUserInputEvent)Delegate.Remove(m_OnViewerCameraChangedByUserInputHandler, value); GC.KeepAlive(this); }
		}
		public event OnViewerDrawingAfterInputEvent OnViewerDrawingAfterInput
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnViewerDrawingAfterInputHandler = (OnViewerDrawingAfterInputEvent)Delegate.Combine(m_OnViewerDrawingAfterInputHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnViewerDrawingAfterInputHandler = (OnViewerDrawingAfterInputEvent)Delegate.Remove(m_OnViewerDrawingAfterInputHandler, value); GC.KeepAlive(this); }
		}
		public event OnViewerDrawingAfterFreformEvent OnViewerDrawingAfterFreeform
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnViewerDrawingAfterFreformHandler = (OnViewerDrawingAfterFreformEvent)Delegate.Combine(m_OnViewerDrawingAfterFreformHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnViewerDrawingAfterFreformHandler = (OnViewerDrawingAfterFreformEvent)Delegate.Remove(m_OnViewerDrawingAfterFreformHandler, value); GC.KeepAlive(this); }
		}
		public event OnViewerAnimateFinishedEvent OnViewerAnimateFinished
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnViewerAnimateFinishedHandler = (OnViewerAnimateFinishedEvent)Delegate.Combine(m_OnViewerAnimateFinishedHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnViewerAnimateFinishedHandler = (OnViewerAnimateFinishedEvent)Delegate.Remove(m_OnViewerAnimateFinishedHandler, value); GC.KeepAlive(this); }
		}
		public event OnViewerDrawingViewChangedEvent OnViewerDrawingViewChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnViewerDrawingViewChangedHandler = (OnViewerDrawingViewChangedEvent)Delegate.Combine(m_OnViewerDrawingViewChangedHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnViewerDrawingViewChangedHandler = (OnViewerDrawingViewChangedEvent)Delegate.Remove(m_OnViewerDrawingViewChangedHandler, value); GC.KeepAlive(this); }
		}
		public event OnViewerDrawingScreenMatrixChangedEvent OnViewerDrawingScreenMatrixChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnViewerDrawingScreenMatrixChangedHandler = (OnViewerDrawingScreenMatrixChangedEvent)Delegate.Combine(m_OnViewerDrawingScreenMatrixChangedHandler, value); GC.KeepAlive(this); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnViewerDrawingScreenMatrixChangedHandler = (OnViewerDrawingScreenMatrixChangedEvent)Delegate.Remove(m_OnViewerDrawingScreenMatrixChangedHandler, value); GC.KeepAlive(this); }
		}
		#endregion

		// Events
		#region drawToImage things
		public bool DrawToImageEnforceClearColorAlphaToZero
		{
			// Only reads and writes the backing field; nothing in this part of the class uses the
			// flag.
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
		/// Tears the scene down in a fixed order: stop animation, reset touch buttons, remove and
		/// dispose the added objects, dispose any live objects still in the ID map, clear the map,
		/// then clear the picking and under-cursor lists and reset scale settings.
		/// </summary>
		public virtual void ClearScene()
		{
			// Animation is cancelled and stopped before any object is removed, so no object is
			// being animated while it is disposed.
			AnimateToCancelAnimateFrom(false, false);
			AnimateStop(false);
			//
			SetTouchScreenButtonStateAllOff();
			//
			if(ViewerObjects != null)
			{
				ViewerObjectList lstBackup = new ViewerObjectList(ViewerObjects);	// copy, since RemoveObject changes the list while iterating
				// Works on the copy: RemoveObject gets every entry, including a null one, but
				// Dispose runs only for non-null entries.
				for(int i=0 ; i<lstBackup.Count ; i++)
				{
					ViewerObject o = lstBackup[i];
					RemoveObject(o, true);
					if(o != null)
					o.Dispose();
				}
			}
			//
			if(m_Map_ID_TO_ViewerObject != null)
			{
				// A second pass over the map: ViewerObjects returns only objects marked as added,
				// so the map can still hold live, undisposed objects that the first loop never
				// reached.
				List<ViewerObject> lstR = new List<ViewerObject>();
				bool bLocked_m_Map_ID_TO_ViewerObject = false;
				// Waits up to 5000 ms for the map's lock. If it is not obtained the flag stays
				// false and the scan goes on without the lock; Monitor.Exit is then skipped.
				Monitor.TryEnter(m_Map_ID_TO_ViewerObject, 5000, ref bLocked_m_Map_ID_TO_ViewerObject);
				//
				foreach(int key in m_Map_ID_TO_ViewerObject.Keys)
				{
					// Each value is a weak reference, so its Target may already be null once the
					// object has been collected; those entries and already disposed objects are
					// skipped.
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
					// The lock is let go before disposing, because disposing can change the map
					// (see the note above); releasing first avoids both the changed-collection
					// error and holding the lock while the dispose code runs.
					if(bLocked_m_Map_ID_TO_ViewerObject)
					Monitor.Exit(m_Map_ID_TO_ViewerObject);
					foreach(ViewerObject o in lstR)
					if(o != null)
					{
						o.Dispose();
					}
					// The flag is reset before the second TryEnter so that it shows only whether
					// this new attempt got the lock, which decides the Exit below.
					bLocked_m_Map_ID_TO_ViewerObject = false;
					Monitor.TryEnter(m_Map_ID_TO_ViewerObject, 5000, ref bLocked_m_Map_ID_TO_ViewerObject);
				}
				//
				m_Map_ID_TO_ViewerObject.Clear();
				// Exits only if the most recent TryEnter succeeded, so the monitor is never
				// released more times than it was entered.
				if(bLocked_m_Map_ID_TO_ViewerObject)
				Monitor.Exit(m_Map_ID_TO_ViewerObject);
			}
			//
			// additional things
			if(m_pInfo != null)
			{
				// Clears the pickable list without raising any pickable-changed notification for
				// its members.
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
			// A new ScaleSettings instance replaces the old one, putting scaling back to whatever
			// that type's constructor sets.
			ScaleSettings = new ScaleSettings();
			//
			if(!m_IsDisposed)
			GC.Collect();
			// Keeps the control reachable until the teardown has finished, including the
			// GC.Collect call above.
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Selection is stored as the IsSelected flag on each object, not as a separate list; this
		/// property reads and writes those flags.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ViewerObject> SelectedObjects
		{
			get
			{
				// The getter builds its result from a fresh ViewerObjects snapshot. With no
				// objects it returns an empty list; the null return only happens if that snapshot
				// is null.
				ViewerObjectList ret = ViewerObjects;
				if(ret == null) return null;
				//
				List<ViewerObject> ret_selectedViewerObjects = new List<ViewerObject>(ret.Count);
				// An object is returned only if it is non-null, added to the viewer and selected.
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
				// value must not be null, since it is enumerated directly. Pass one selects each
				// listed object that is added and belongs to this viewer; objects from another
				// viewer are ignored.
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
					foreach(ViewerObject viewerObject in wholeSelection)
					{
						// List.Contains is a linear search, so this pass costs the number of
						// objects times the size of value.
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
		/// Stores the type mask in m_pInfo first, so isPickableType judges every object against the
		/// new mask. It then sets each object's Pickable flag and returns how many were made
		/// pickable.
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
		/// <summary>
		/// Passes ViewerObjectType.Undefined as the mask; its effect depends on how isPickableType
		/// handles that value.
		/// </summary>
		public void SetPickableObjectTypes()
		{
			SetPickableObjectTypes(ViewerObjectType.Undefined);
		}
		#endregion
		#region VB-COMPATIBILITY
		#region DisplayInDotNet things
		/// <summary>
		/// Static pass-through to the module-level print routine, always with 0 as the second
		/// argument.
		/// </summary>
		public static void Printf(string str)
		{
			Module1.ViewerDotNet_MyPrintf(str, 0);
		}
		#endregion
		#region _LogToSessionEventOrTrace
		/// <summary>
		/// Static pass-through to the native logging call; the flag is marshalled as a one-byte
		/// bool.
		/// </summary>
		public static void LogToSessionEventOrTrace(string sessionEvent, [MarshalAs(UnmanagedType.U1)] bool IsGlobalStaticErrorThatMightAffectAllSesssions)
		{
			MelsaRenNatives.LogToSessionEventOrTrace(sessionEvent, IsGlobalStaticErrorThatMightAffectAllSesssions);
		}
		#endregion
		#region DrawToImage
		/// <summary>
		/// Only when DrawToImageUseInvoke is set and the caller is on another thread is the render
		/// sent to the control's thread with Control.Invoke. That call blocks until the render
		/// finishes and its result is cast back to Image. In every other case the render runs on
		/// the calling thread.
		/// </summary>
		public Image DrawToImage(int imageWidthInPixels, int imageHeightInPixels, [MarshalAs(UnmanagedType.U1)] bool saveAlphaChannel)
		{
			if(DrawToImageUseInvoke)
            {
				if(this.InvokeRequired)
				{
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
			// Defaults saveAlphaChannel to false.
			return this.DrawToImage(bottomLeft, right, up, horizontalResolution, restoreProjectionSettingsAndMatrices, maximumVerticalResolution, false);
		}
        // overload 2D
		public Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution, [MarshalAs(UnmanagedType.U1)] bool restoreProjectionSettingsAndMatrices)	// OVERLOAD
		{
			// Passes int.MaxValue as the maximum vertical resolution.
			return this.DrawToImage(bottomLeft, right, up, horizontalResolution, restoreProjectionSettingsAndMatrices, int.MaxValue);
		}
        // overload 3D
		public Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution)	// OVERLOAD
		{
			// Defaults to restoring projection settings. The chain for DrawToImage(bl, r, u, 800)
			// is: restore true, then vertical limit int.MaxValue, then alpha false.
			return this.DrawToImage(bottomLeft, right, up, horizontalResolution, true);
		}
		#endregion
		#endregion
		#region RAISE_Events
		#region OnObjectsUnderCursorChanged
		/// <summary>
		/// Each raise method copies the handler field to a local first, so a remove on another
		/// thread between the null check and the call cannot null it out. Handlers run at once on
		/// the calling thread, and an exception in one reaches the caller.
		/// </summary>
		protected void raise_OnObjectsUnderCursorChanged(Viewer viewer)
		{
			OnObjectsUnderCursorChangedEvent handler = m_OnObjectsUnderCursorChangedHandler;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnAddObject
		protected void raise_OnAddObject(ViewerObject viewerObject)
		{
			OnAddObjectEvent handler = m_OnAddObjectHandler;
			if(handler != null)
				handler(viewerObject);
		}
		#endregion
		#region OnRemoveObject
		protected void raise_OnRemoveObject(ViewerObject viewerObject)
		{
			OnRemoveObjectEvent handler = m_OnRemoveObjectHandler;
			if(handler != null)
				handler(viewerObject);
		}
		#endregion
		#region OnMouseEnterObject
		protected void raise_OnMouseEnterObject(ViewerMouseEventArgs e)
		{
			OnMouseEnterObjectEvent handler = m_OnMouseEnterObjectHandler;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseLeaveObject
		protected void raise_OnMouseLeaveObject(ViewerMouseEventArgs e)
		{
			OnMouseLeaveObjectEvent handler = m_OnMouseLeaveObjectHandler;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseMoveOverObject
		protected void raise_OnMouseMoveOverObject(ViewerMouseEventArgs e)
		{
			// Reads the field ending in 1, so only OnMouseMoveOverObject subscribers are called.
			OnMouseMoveOverObjectEvent handler = m_OnMouseMoveOverObjectHandler1;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseDownObject
		protected void raise_OnMouseDownObject(ViewerMouseEventArgs e)
		{
			OnMouseDownObjectEvent handler = m_OnMouseDownObjectHandler1;
			if(handler != null)	// STANDARD
				handler(e);
		}
		#endregion
		#region OnMouseUpObject
		protected void raise_OnMouseUpObject(ViewerMouseEventArgs e)
		{
			OnMouseUpObjectEvent handler = m_OnMouseUpObjectHandler1;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseDownObjectBeforeProcessingObjects
		/// <summary>
		/// Reads the field ending in 2, so only OnMouseDownObjectBeforeProcessingObjects
		/// subscribers are called.
		/// </summary>
		protected void raise_OnMouseDownObjectBeforeProcessingObjects(ViewerMouseEventArgs e)
		{
			OnMouseDownObjectEvent handler = m_OnMouseDownObjectHandler2;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseMoveOverObjectBeforeProcessingObjects
		/// <summary>
		/// Calls only OnMouseMoveOverObjectBeforeProcessingObjects subscribers.
		/// </summary>
		protected void raise_OnMouseMoveOverObjectBeforeProcessingObjects(ViewerMouseEventArgs e)
		{
			OnMouseMoveOverObjectEvent handler = m_OnMouseMoveOverObjectHandler2;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnMouseUpObjectBeforeProcessingObjects
		/// <summary>
		/// Calls only OnMouseUpObjectBeforeProcessingObjects subscribers.
		/// </summary>
		protected void raise_OnMouseUpObjectBeforeProcessingObjects(ViewerMouseEventArgs e)
		{
			OnMouseUpObjectEvent handler = m_OnMouseUpObjectHandler2;
			if(handler != null)
				handler(e);
		}
		#endregion
		#region OnFinishedFrame
		protected void raise_OnFinishedFrame(Viewer viewer)
		{
			OnFinishedFrameEvent handler = m_OnFinishedFrameHandler;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnBeginFrame
		protected void raise_OnBeginFrame(Viewer viewer)
		{
			OnBeginFrameEvent handler = m_OnBeginFrameHandler;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnTouchScreenInput
		protected void raise_OnTouchScreenInput(Viewer viewer, ViewerTouchScreenEventArgs e)
		{
			OnTouchScreenInputEvent handler = m_OnTouchScreenInputHandler;
			if(handler != null)
				handler(viewer, e);
		}
		#endregion
		#region OnViewerCameraChangedByUserInput
		protected void raise_OnViewerCameraChangedByUserInput(Viewer viewer)
		{
			OnViewerCameraChangedByUserInputEvent handler = m_OnViewerCameraChangedByUserInputHandler;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnViewerDrawingAfterInput
		protected void raise_OnViewerDrawingAfterInput(Viewer viewer)
		{
			OnViewerDrawingAfterInputEvent handler = m_OnViewerDrawingAfterInputHandler;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnViewerDrawingAfterFreeform
		/// <summary>
		/// Passes the RetVal along with the viewer, so subscribers see the result of the freeform
		/// drawing step.
		/// </summary>
		protected void raise_OnViewerDrawingAfterFreeform(Viewer viewer, RetVal result)
		{
			OnViewerDrawingAfterFreformEvent handler = m_OnViewerDrawingAfterFreformHandler;
			if(handler != null)
				handler(viewer, result);
		}
		#endregion
		#region OnViewerAnimateFinished
		/// <summary>
		/// Passes bLastPosition as given by the caller; the flag is marshalled as a one-byte bool.
		/// </summary>
		protected void raise_OnViewerAnimateFinished(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool bLastPosition)
		{
			OnViewerAnimateFinishedEvent handler = m_OnViewerAnimateFinishedHandler;
			if(handler != null)
				handler(viewer, bLastPosition);
		}
		#endregion
		#region OnViewerDrawingViewChanged
		protected void raise_OnViewerDrawingViewChanged(Viewer viewer)
		{
			OnViewerDrawingViewChangedEvent handler = m_OnViewerDrawingViewChangedHandler;
			if(handler != null)
				handler(viewer);
		}
		#endregion
		#region OnViewerDrawingScreenMatrixChanged
		protected void raise_OnViewerDrawingScreenMatrixChanged(Viewer viewer)
		{
			OnViewerDrawingScreenMatrixChangedEvent handler = m_OnViewerDrawingScreenMatrixChangedHandler;
			if(handler != null)
				handler(viewer);
		}
		#endregion
        #endregion
		/// <summary>
		/// Same copy-then-check pattern as the other raise methods, for the rotation-center handler
		/// field.
		/// </summary>
		protected void raise_OnSetRotationCenterBySimulatedMouseWheel(VelneBex.Viewer value0)
		{
			OnSetRotationCenterBySimulatedMouseWheelDelegate obj;
			obj = m_OnSetRotationCenterBySimulatedMouseWheelHandler;
			if (obj != null)
			{
				obj(value0);
			}
		}

		/// <summary>
		/// Marker setup shared by the helpers below: serialization is disabled, a default material
		/// is built from the color, the type is set to Marker, and collision is turned off only
		/// after AddObject. The cylinder, sphere and box helpers also turn lighting off.
		/// </summary>
		public CylinderObject AddCylinderMarker(Vec3 position, double radius, Vec3 axis, double height, Color color, [MarshalAs(UnmanagedType.U1)] bool SizeRelativeToView)
		{
			CylinderObject cylinderObject = new CylinderObject(this, position, radius, axis, height, SizeRelativeToView);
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
			// Sphere marker; when RadiusRelativeToView is true, the radius is passed to
			// SphereObject as a size relative to the view.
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
			// NaN is the "keep the ArrowObject default" signal for each ratio; any other value,
			// including zero, overwrites the default.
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
			// A 3D arrow is drawn as a triangle mesh, otherwise as a wireframe. Unlike the
			// cylinder, sphere and box helpers, lighting is left unchanged here.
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
			// All three ratios are NaN, so the arrow keeps its constructor defaults.
			return AddArrowMarker(sourcePosition, targetPosition, color, is3DArrow, double.NaN, double.NaN, double.NaN);
		}

		public ArrowObject AddArrowMarker(Vec3 sourcePosition, Vec3 targetPosition, Color color)
		{
			// Defaults to a wireframe arrow with default ratios.
			return AddArrowMarker(sourcePosition, targetPosition, color, false);
		}

		/// <summary>
		/// Besides the material, the diffuse and specular colors are set to the same color. The
		/// position is assigned through Location, not passed to the constructor.
		/// </summary>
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
			// Like AddTextMarker, but the object is built with captionObj as well; position,
			// colors and marker setup are applied in the same way.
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

		/// <summary>
		/// No material or color is set here; the object's look comes from what its constructor
		/// takes from the arrow.
		/// </summary>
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
			// ColorDiffuse and Box are set before the material is assigned, and lighting is turned
			// off, as for the cylinder and sphere markers.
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
			// Calls the two-vector overload with a zero vector as the second argument.
			Vec3 v = new Vec3(0.0, 0.0, 0.0);
			WeightFunctionShapeObject result = AddWeightFunctionShapeObject(position, v);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Two-level fallback: an instance value, if set, wins; otherwise the static default.
		/// Setting this to null brings back the fallback.
		/// </summary>
		public Cursor CursorOnFocus
		{
			get
			{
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

		/// <summary>
		/// Static setting shared by all viewers; when it is null, Cursors.Cross is returned.
		/// Example: both values null gives Cross; a static value of Hand with no instance value
		/// gives Hand to every viewer.
		/// </summary>
		public static Cursor CursorOnFocusDefault
		{
			get
			{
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

		/// <summary>
		/// Returns the raw native pointer held by this control; it is virtual, so a subclass can
		/// supply a different pointer.
		/// </summary>
		public virtual unsafe MelsaRen.Viewer* getViewerNative()
		{
			return m_pViewer;
		}

		/// <summary>
		/// Returns the stored call number as is; this property never changes it.
		/// </summary>
		public int ViewerIdentifierBySetViewerNativeCallNumber
		{
			get
			{
				return m_setViewerNativeGlobalCallNumber;
			}
		}

		/// <summary>
		/// Checks membership in the pickable list, not the object's Pickable flag, so the two can
		/// give different answers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsPickableObject(ViewerObject pObj)
		{
			bool result = m_pInfo.m_PickableObjects.Contains(pObj);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Null is ignored. The list changes only when the Pickable flag differs from onOff, and
		/// only then is the change event raised. The Pickable flag itself is not set here.
		/// </summary>
		public void SetPickableObject(ViewerObject pObj, [MarshalAs(UnmanagedType.U1)] bool onOff)
		{
			if (pObj == null)
			{
				return;
			}
			if (pObj.Pickable != onOff)
			{
				if (!onOff)
				{
					// Example: an object with Pickable true and onOff false that is in the list is
					// removed and RaisePickableChanged(false) is raised; if it is not in the list,
					// nothing is raised.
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
			// The illumination update runs on every call, even when nothing about pickability
			// changed.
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

		/// <summary>
		/// Every live object gets the maximum distance limit, markers and internal objects
		/// included, but only objects that are neither Marker nor Internal are made visible.
		/// </summary>
		public void ShowAllObjects()
		{
			foreach (ViewerObject viewerObject in ViewerObjects)
			{
				if (viewerObject != null && !viewerObject.IsDisposedViewerObject)
				{
					viewerObject.HideDistantObjects = float.MaxValue;
					if ((viewerObject.Type & (ViewerObjectType.Marker | ViewerObjectType.Internal)) == 0)
					{
						viewerObject.Visible = true;
					}
				}
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Returns a new list on each call, so callers may change it freely, as ClearScene does
		/// while removing objects. With no map the result is empty, never null.
		/// </summary>
		public List<ViewerObject> ViewerObjects
		{
			get
			{
				SortedDictionary<int, WeakReferenceT<ViewerObject>> map_ID_TO_ViewerObject = m_Map_ID_TO_ViewerObject;
				if (map_ID_TO_ViewerObject == null)
				{
					return new List<ViewerObject>();
				}
				// Holds the map's lock for the whole scan so other code that takes this lock
				// cannot change the map meanwhile; the finally block releases it even if the loop
				// throws.
				Monitor.Enter(map_ID_TO_ViewerObject);
				try
				{
					// SortedDictionary enumerates by ascending key, so the snapshot is in
					// ascending object ID order.
					List<ViewerObject> list = new List<ViewerObject>(m_Map_ID_TO_ViewerObject.Values.Count);
					foreach (WeakReferenceT<ViewerObject> item in m_Map_ID_TO_ViewerObject.Values)
					{
						if (item == null)
						{
							continue;
						}
						// A user-defined conversion turns the weak reference into the object, and
						// the result is null-checked before use. Collected, disposed or not-added
						// objects are all left out.
						ViewerObject viewerObject = (ViewerObject)item;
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

    }
}
