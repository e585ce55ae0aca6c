/*
 * Exposes the viewer's polygon-selection mode, a set of events whose subscription is locked per
 * instance, and the touch-screen, touch-pad, renderer and 3D-mouse settings, most of which forward
 * to the native render window through m_pViewer. Most native-backed members copy the pointer once,
 * return a fixed fallback and drop writes when it is null, and call GC.KeepAlive so the managed
 * viewer stays reachable until the native call has returned. A few settings are only cached in
 * fields and take effect when another member reads them, such as the touch init flags read by the
 * TouchScreenEnabled setter. Static members hold values shared by all viewers, either in static
 * fields or in native global state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VelneBex;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace VelneBex
{
	public partial class Viewer : UserControl, ISerializable, IDeserializationCallback
	{
		/// <summary>
		/// Plain accessor over the per-viewer renderer settings; RangeImageGPURendererSupported
		/// reads and writes its nullable flag through the same backing field.
		/// </summary>
		public ViewerRendererSettings ViewerRendererSettingsForThisViewer
		{
			get
			{
				return m_ViewerRendererSettingsForThisViewer;
			}
			set
			{
				m_ViewerRendererSettingsForThisViewer = value;
			}
		}

		public PolygonSelectionMode PolygonSelectionMode
		{
			get
			{
				return m_PolygonSelectionMode;
			}
			set
			{
				// The active selection is finished under the old mode before the field changes, so
				// switching directly between two non-None modes also finishes the current one.
				if (m_PolygonSelectionMode != PolygonSelectionMode.None) PolygonSelectionModeFinishCurrent(true);
				m_PolygonSelectionMode = value;
				if (value != PolygonSelectionMode.None)
				{
					// The view-mode lock is taken only on the first switch away from None; a later
					// switch between two non-None modes keeps the existing lock and does not set
					// the camera to orthographic again. Example: None to A takes the lock and goes
					// orthographic, then A to B only finishes A's selection.
					if (m_polygonSelectionViewModeUserLock == null)
					{
						m_polygonSelectionViewModeUserLock = Camera.GetViewModeChangeByUserLock();
						Camera.SetViewMode(ViewerCamera.ViewMode.Orthographic);
					}
				}
				else
				{
					// Setting None disposes the lock and clears the field, so the next non-None
					// mode takes a fresh lock; setting None while already None finds the field
					// null and skips the dispose.
					if (m_polygonSelectionViewModeUserLock != null) ((IDisposable)m_polygonSelectionViewModeUserLock).Dispose();
					m_polygonSelectionViewModeUserLock = null;
				}
			}
		}

		/// <summary>
		/// Add and remove are Synchronized, so for these instance accessors they lock on the Viewer
		/// itself and two threads combining delegates at once cannot lose each other's
		/// subscription.
		/// </summary>
		public event PolygonSelectionModeDoneEventHandler OnPolygonSelectionModeDone
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				polygonSelectionModeDoneHandler = (PolygonSelectionModeDoneEventHandler)Delegate.Combine(polygonSelectionModeDoneHandler, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				polygonSelectionModeDoneHandler = (PolygonSelectionModeDoneEventHandler)Delegate.Remove(polygonSelectionModeDoneHandler, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The handler is copied to a local before the null check, so an unsubscribe on another
		/// thread between the check and the call cannot leave a null delegate to invoke; every
		/// raise_ method here uses this pattern.
		/// </summary>
		protected void raise_OnPolygonSelectionModeDone(Viewer viewer, List<PolygonSelectionClick> clicks)
		{
			PolygonSelectionModeDoneEventHandler handler = polygonSelectionModeDoneHandler;
			if (handler != null)
			{
				handler(viewer, clicks);
			}
		}

		/// <summary>
		/// Backed by its own field although it shares the handler type with
		/// OnPolygonSelectionModeDone, so subscribers to one never receive the other.
		/// </summary>
		public event PolygonSelectionModeDoneEventHandler OnPolygonSelectionPolygonDrawingChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				polygonSelectionModeDoneSecondaryHandler = (PolygonSelectionModeDoneEventHandler)Delegate.Combine(polygonSelectionModeDoneSecondaryHandler, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				polygonSelectionModeDoneSecondaryHandler = (PolygonSelectionModeDoneEventHandler)Delegate.Remove(polygonSelectionModeDoneSecondaryHandler, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Passes the clicks list as given to every subscriber; handlers see the same list
		/// instance.
		/// </summary>
		protected void raise_OnPolygonSelectionPolygonDrawingChanged(Viewer viewer, List<PolygonSelectionClick> clicks)
		{
			PolygonSelectionModeDoneEventHandler handler = polygonSelectionModeDoneSecondaryHandler;
			if (handler != null)
			{
				handler(viewer, clicks);
			}
		}

		public event OnViewerFreeformMovementEventHandler OnViewerFreeformMovement
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				freeformMovementHandler = (OnViewerFreeformMovementEventHandler)Delegate.Combine(freeformMovementHandler, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				freeformMovementHandler = (OnViewerFreeformMovementEventHandler)Delegate.Remove(freeformMovementHandler, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The third object is forwarded unchanged, including null.
		/// </summary>
		protected void raise_OnViewerFreeformMovement(ViewerObject vobj, Matrix4 mat, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent)
		{
			OnViewerFreeformMovementEventHandler handler = freeformMovementHandler;
			if (handler != null)
			{
				handler(vobj, mat, vobjThatWasOriginallyMovedByMouseIfDifferent);
			}
		}

		/// <summary>
		/// Stored in a plain EventHandler field; the sender and args come from whoever calls
		/// raise_OnViewerFreeformModePropertiesChanged.
		/// </summary>
		public event EventHandler OnViewerFreeformModePropertiesChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				viewerGenericEventHandler = (EventHandler)Delegate.Combine(viewerGenericEventHandler, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				viewerGenericEventHandler = (EventHandler)Delegate.Remove(viewerGenericEventHandler, value);
				GC.KeepAlive(this);
			}
		}

		protected void raise_OnViewerFreeformModePropertiesChanged(object sender, EventArgs e)
		{
			EventHandler handler = viewerGenericEventHandler;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// AnimateStop runs before the event, so handlers are invoked only after the stop request
		/// has been made.
		/// </summary>
		public void InvokeOnViewerCameraChangedByUserInput()
		{
			AnimateStop();
			raise_OnViewerCameraChangedByUserInput(this);
		}

		public void InvokeOnViewerDrawingAfterInput()
		{
			raise_OnViewerDrawingAfterInput(this);
		}

		/// <summary>
		/// Raised on the calling thread; unlike InvokeOnViewerDrawingViewChanged there is no
		/// marshalling to the UI thread.
		/// </summary>
		public void InvokeOnViewerDrawingAfterFreeform(RetVal rvFreeform)
		{
			raise_OnViewerDrawingAfterFreeform(this, rvFreeform);
		}

		public void InvokeOnViewerAnimateFinished([MarshalAs(UnmanagedType.U1)] bool forcedStop)
		{
			raise_OnViewerAnimateFinished(this, forcedStop);
		}

		/// <summary>
		/// When called off the control's creating thread, the call is queued with BeginInvoke and
		/// this method runs again on the UI thread, where InvokeRequired is false and the event is
		/// raised; the original caller returns without waiting.
		/// </summary>
		public void InvokeOnViewerDrawingViewChanged()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new System.Action(InvokeOnViewerDrawingViewChanged));
			}
			else
			{
				raise_OnViewerDrawingViewChanged(this);
			}
		}

		/// <summary>
		/// Forwards straight to the raise method on the calling thread.
		/// </summary>
		public void InvokeOnViewerFreeformMovement(ViewerObject vobj, Matrix4 mat, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent)
		{
			raise_OnViewerFreeformMovement(vobj, mat, vobjThatWasOriginallyMovedByMouseIfDifferent);
		}

		public event OnViewerFreeformMovementBeginEventHandler OnViewerFreeformMovementBegin
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				freeformMovementBeginHandler = (OnViewerFreeformMovementBeginEventHandler)Delegate.Combine(freeformMovementBeginHandler, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				freeformMovementBeginHandler = (OnViewerFreeformMovementBeginEventHandler)Delegate.Remove(freeformMovementBeginHandler, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// With several subscribers, cancelFreeform is passed by reference along the multicast
		/// chain, so each handler sees the value left by the previous one and the caller gets the
		/// last handler's value; a later handler can also reset a cancel back to false.
		/// </summary>
		protected void raise_OnViewerFreeformMovementBegin(ViewerObject vobj, ref bool cancelFreeform, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent)
		{
			OnViewerFreeformMovementBeginEventHandler handler = freeformMovementBeginHandler;
			if (handler != null)
			{
				handler(vobj, ref cancelFreeform, vobjThatWasOriginallyMovedByMouseIfDifferent);
			}
		}

		/// <summary>
		/// The caller must read cancelFreeform after this returns; it holds the combined result of
		/// all handlers, or its original value when nobody subscribed.
		/// </summary>
		public void InvokeOnViewerFreeformMovementBegin(ViewerObject vobj, ref bool cancelFreeform, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent)
		{
			raise_OnViewerFreeformMovementBegin(vobj, ref cancelFreeform, vobjThatWasOriginallyMovedByMouseIfDifferent);
		}

		/// <summary>
		/// Only cached here; virtual, so a subclass can override both accessors.
		/// </summary>
		public virtual bool InputDeviceHotKeysEnabled
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_InputDeviceHotKeysEnabled;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_InputDeviceHotKeysEnabled = value;
			}
		}

		public event OnViewerInputDeviceEventHandler OnViewerInputDeviceEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				inputDeviceEventHandler = (OnViewerInputDeviceEventHandler)Delegate.Combine(inputDeviceEventHandler, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				inputDeviceEventHandler = (OnViewerInputDeviceEventHandler)Delegate.Remove(inputDeviceEventHandler, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// handled travels by reference through all subscribers the same way cancelFreeform does,
		/// so the caller sees the last handler's value.
		/// </summary>
		protected void raise_OnViewerInputDeviceEvent(Viewer viewer, InputDeviceEventType eventType, int code, ulong data, int extra, ref bool handled)
		{
			OnViewerInputDeviceEventHandler handler = inputDeviceEventHandler;
			if (handler != null)
			{
				handler(viewer, eventType, code, data, extra, ref handled);
			}
		}

		/// <summary>
		/// Static, so one value is shared by every Viewer; setting it changes no existing viewer's
		/// TouchScreenEnabled.
		/// </summary>
		public static int TouchScreenEnabledForNewViewers
		{
			get
			{
				return m_TouchScreenEnabledForNewViewers;
			}
			set
			{
				m_TouchScreenEnabledForNewViewers = value;
			}
		}

		/// <summary>
		/// The getter reports the stored result of the last enable or disable that reached the
		/// native side, not the value last requested.
		/// </summary>
		public unsafe int TouchScreenEnabled
		{
			get
			{
				return m_TouchScreenEnabled;
			}
			set
			{
				MelsaRen.Viewer* global_RenderWindow = m_pViewer;
				// With no native viewer the setter does nothing and the getter keeps returning the
				// earlier value.
				if (global_RenderWindow != null)
				{
					if (value != 0)
					{
						// Enabling needs the native D3D context; before the render window handle
						// exists the call only logs a warning and returns, leaving
						// m_TouchScreenEnabled unchanged, so the set has to be repeated later.
						if (NativeMethods.RenderWindow_GetD3DContextVoid(global_RenderWindow) == null)
						{
							LogPrintf("Warning: TouchScreenEnabled set was called too early before render window handle was initialized");
							GC.KeepAlive(this);
							return;
						}
						MelsaRen.Viewer* pRenderWindow = m_pViewer;
						// Value 2 asks the native side to handle touch-window registration and,
						// after enabling, turns on button toggling; any other nonzero value
						// enables without either. The init flags are read from their cached
						// properties at this moment, so set TouchScreenInitWithFineTouch and
						// TouchScreenInitWithWantPalm before enabling.
						bool bHandleRegisterTouchWindow = value == 2;
						bool bInitWithFineTouch = TouchScreenInitWithFineTouch;
						bool bInitWithWantPalm = TouchScreenInitWithWantPalm;
						// The native return is stored rather than value, so reading the property
						// after setting 2 yields whatever the native enable returned.
						m_TouchScreenEnabled = NativeMethods.RenderWindow_TouchScreenEnable(pRenderWindow, bInitWithWantPalm, bInitWithFineTouch, bHandleRegisterTouchWindow);
						if (value == 2)
						{
							TouchScreenButtonToggling = true;
						}
					}
					else
					{
						// Disabling needs no D3D context and always stores 0.
						NativeMethods.RenderWindow_TouchScreenDisable(global_RenderWindow);
						m_TouchScreenEnabled = 0;
					}
				}
			}
		}

		/// <summary>
		/// The getter returns the cached flag. The setter leaves early when the value already
		/// equals both the cached and the native flag. Otherwise it stores the value, pushes it to the native viewer and
		/// raises the changed event; with no native viewer nothing happens.
		/// </summary>
		public unsafe bool TouchScreenButtonsRenderedAtLeastOnce
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_TouchScreenButtonsRenderedAtLeastOnce;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					// Both the cached and the native flag must match value to skip; if they
					// disagree, e.g. cached true and native false, setting true still writes the
					// native flag and raises the changed event.
					if (value == m_TouchScreenButtonsRenderedAtLeastOnce && value == NativeMethods.RenderWindow_TouchScreenButtonsRenderedAtLeastOnce(pRenderWindow))
					{
						GC.KeepAlive(this);
						return;
					}
					m_TouchScreenButtonsRenderedAtLeastOnce = value;
					NativeMethods.RenderWindow_TouchScreenButtonsRenderedAtLeastOnce_set(m_pViewer, value);
					raise_OnTouchScreenButtonsRenderedAtLeastOnceChanged(this, new EventArgs());
				}
			}
		}

		public unsafe bool TouchScreenButtonsAllowedToRender
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_TouchScreenButtonsAllowedToRender;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				// The cached value is written even with no native viewer, so the getter reports it
				// although no native call was made.
				m_TouchScreenButtonsAllowedToRender = value;
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenButtonsAllowedToRender_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Backed by visibilityChangedHandler and raised by the
		/// TouchScreenButtonsRenderedAtLeastOnce setter whenever that setter writes.
		/// </summary>
		public event EventHandler OnTouchScreenButtonsRenderedAtLeastOnceChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				visibilityChangedHandler = (EventHandler)Delegate.Combine(visibilityChangedHandler, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				visibilityChangedHandler = (EventHandler)Delegate.Remove(visibilityChangedHandler, value);
				GC.KeepAlive(this);
			}
		}

		protected void raise_OnTouchScreenButtonsRenderedAtLeastOnceChanged(object sender, EventArgs e)
		{
			EventHandler handler = visibilityChangedHandler;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// No-op without a native viewer.
		/// </summary>
		public unsafe void TouchScreenResetTouchDownFingerDataNow()
		{
			MelsaRen.Viewer* pRenderWindow = m_pViewer;
			if (pRenderWindow != null)
			{
				NativeMethods.RenderWindow_TouchScreenResetTouchDownFingerDataNow(pRenderWindow);
			}
			GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool TouchScreenWM_MOUSEMOVE_IS_TOUCHSCREEN_EVENT()
		{
			// A positive force counter makes this true without asking the native side, even when
			// no native viewer exists.
			if (m_TouchScreenWM_MOUSEMOVE_IS_TOUCHSCREEN_EVENTForce > 0)
			{
				return true;
			}
			// The native check takes no viewer pointer; m_pViewer only decides whether it is asked
			// at all.
			if (m_pViewer != null && NativeMethods.RenderWindow_TouchScreen_IsTouchScreenActive_WM_MOUSEMOVE())
			{
				GC.KeepAlive(this);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Pass-through: reads false and drops writes while no native viewer exists; the
		/// native-backed touch properties below follow the same shape with their own fallbacks.
		/// </summary>
		public unsafe bool TouchScreenShowRulerWithTwoFingers
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					bool result = NativeMethods.RenderWindow_TouchScreenShowRulerWithTwoFingers(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return false;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenShowRulerWithTwoFingers_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Only cached; the TouchScreenEnabled setter reads it when enabling, so a change reaches
		/// the native side on the next enable through that setter.
		/// </summary>
		public bool TouchScreenInitWithWantPalm
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_TouchScreenInitWithWantPalm;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_TouchScreenInitWithWantPalm = value;
			}
		}

		/// <summary>
		/// Cached the same way as TouchScreenInitWithWantPalm and read at the same point.
		/// </summary>
		public bool TouchScreenInitWithFineTouch
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_TouchScreenInitWithFineTouch;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_TouchScreenInitWithFineTouch = value;
			}
		}

		/// <summary>
		/// Only cached here.
		/// </summary>
		public int TouchScreenMouseMoveInvokeTimeSteps
		{
			get
			{
				return m_TouchScreenMouseMoveInvokeTimeSteps;
			}
			set
			{
				m_TouchScreenMouseMoveInvokeTimeSteps = value;
			}
		}

		/// <summary>
		/// Falls back to 0 without a native viewer.
		/// </summary>
		public unsafe int TouchScreenButtonVisibilityByDefault
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					int result = NativeMethods.RenderWindow_TouchScreenButtonVisibilityByDefault_get(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 0;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenButtonVisibilityByDefault_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Reads false with no native viewer, and the setter drops the write in that case.
		/// </summary>
		public unsafe bool TouchScreenWasUsedOnceSinceStart
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow == null)
				{
					return false;
				}
				bool result = NativeMethods.RenderWindow_TouchScreenWasUsedOnceSinceStart(pRenderWindow);
				GC.KeepAlive(this);
				return result;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenWasUsedOnceSinceStart_set(pRenderWindow, value);
				}
			}
		}

		/// <summary>
		/// Falls back to false; writes are dropped without a native viewer.
		/// </summary>
		public unsafe bool TouchScreenOneFingerRotationMode
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					bool result = NativeMethods.RenderWindow_TouchScreenOneFingerRotationMode(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return false;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenOneFingerRotationMode_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The fallback is -1, distinct from an empty flag set of 0.
		/// </summary>
		public unsafe int TouchScreenThreeFingerRotationFlags
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					int result = NativeMethods.RenderWindow_TouchScreenThreeFingerRotationFlags(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return -1;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenThreeFingerRotationFlags_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Both speed factors fall back to 1f without a native viewer.
		/// </summary>
		public unsafe float TouchScreenThreeFingerRotationSpeedFactorXY
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					float result = NativeMethods.RenderWindow_TouchScreenThreeFingerRotationSpeedFactorXY(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 1f;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenThreeFingerRotationSpeedFactorXY_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe float TouchScreenThreeFingerRotationSpeedFactorZ
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					float result = NativeMethods.RenderWindow_TouchScreenThreeFingerRotationSpeedFactorZ(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 1f;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenThreeFingerRotationSpeedFactorZ_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Read-only; 0 without a native viewer.
		/// </summary>
		public unsafe int TouchScreenFingersOnScreenCountRightNow
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					int result = NativeMethods.RenderWindow_TouchScreenFingersOnScreenCountRightNow(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 0;
			}
		}

		/// <summary>
		/// The mode is passed as a raw int; 0 without a native viewer.
		/// </summary>
		public unsafe int TouchScreenWidgetMode
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					int result = NativeMethods.RenderWindow_TouchScreenWidgetMode_get(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 0;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenWidgetMode_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Read-only state from the native side; false without a native viewer.
		/// </summary>
		public unsafe bool TouchScreenWidgetModeEnabledNow
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					bool result = NativeMethods.RenderWindow_TouchScreenWidgetModeEnabledNow(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return false;
			}
		}

		/// <summary>
		/// The widget float properties fall back to 0f without a native viewer.
		/// </summary>
		public unsafe float TouchScreenWidgetModePixelSize
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					float result = NativeMethods.RenderWindow_TouchScreenWidgetModePixelSize(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 0f;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenWidgetModePixelSize_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe float TouchScreenWidgetDrawReductionFactor
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					float result = NativeMethods.RenderWindow_TouchScreenWidgetDrawReductionFactor(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 0f;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenWidgetDrawReductionFactor_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe float TouchScreenWidgetMaxWorldSizeParameter
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					float result = NativeMethods.RenderWindow_TouchScreenWidgetMaxWorldSizeParameter(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 0f;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenWidgetMaxWorldSizeParameter_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe float TouchScreenWidgetVisualizationOpacity
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					float result = NativeMethods.RenderWindow_TouchScreenWidgetVisualizationOpacity(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return 0f;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreenWidgetVisualizationOpacity_set(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Read-only; false without a native viewer.
		/// </summary>
		public unsafe bool TouchScreenFingerTipRayIsCurrentlyUsed
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					bool result = NativeMethods.RenderWindow_TouchScreenFingerTipRayIsCurrentlyUsed(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return false;
			}
		}

		/// <summary>
		/// Needs both a native viewer and a widget drawer; otherwise no textures are created and
		/// nothing is sent.
		/// </summary>
		public unsafe void SetTouchScreenButtonByImage(Bitmap ctrlImage, Bitmap shiftImage, Bitmap ctrlImageActivated, Bitmap shiftImageActivated)
		{
			if (m_pViewer != null && NativeMethods.RenderWindow_TouchScreenWidgetDrawer(m_pViewer) != null)
			{
				void* hCtrlTexture = null;
				void* hCtrlTextureActivated = null;
				void* hShiftTexture = null;
				void* hShiftTextureActivated = null;
				ITexture tempCtrlTextureDX9 = null;
				ITexture tempCtrlTextureActivatedDX9 = null;
				ITexture tempShiftTextureDX9 = null;
				ITexture tempShiftTextureActivatedDX9 = null;
				// Each bitmap is converted on its own; a null bitmap or a failed texture creation
				// passes a null handle for that slot while the others are still sent.
				if (ctrlImage != null)
				{
					tempCtrlTextureDX9 = ITexture.CreateFromBitmap(this, ctrlImage, true, false);
					if (tempCtrlTextureDX9 != null) hCtrlTexture = tempCtrlTextureDX9.__native();
				}
				if (ctrlImageActivated != null)
				{
					tempCtrlTextureActivatedDX9 = ITexture.CreateFromBitmap(this, ctrlImageActivated, true, false);
					if (tempCtrlTextureActivatedDX9 != null) hCtrlTextureActivated = tempCtrlTextureActivatedDX9.__native();
				}
				if (shiftImage != null)
				{
					tempShiftTextureDX9 = ITexture.CreateFromBitmap(this, shiftImage, true, false);
					if (tempShiftTextureDX9 != null) hShiftTexture = tempShiftTextureDX9.__native();
				}
				if (shiftImageActivated != null)
				{
					tempShiftTextureActivatedDX9 = ITexture.CreateFromBitmap(this, shiftImageActivated, true, false);
					if (tempShiftTextureActivatedDX9 != null) hShiftTextureActivated = tempShiftTextureActivatedDX9.__native();
				}
				// The native order is ctrl, shift, ctrl activated, shift activated.
				NativeMethods.RenderWindow_TouchScreen_SetButtonByImage(m_pViewer, hCtrlTexture, hShiftTexture, hCtrlTextureActivated, hShiftTextureActivated);
				// GC.KeepAlive keeps each texture wrapper reachable until the native call has
				// returned; nothing in this method holds them afterwards.
				GC.KeepAlive(tempCtrlTextureDX9);
				GC.KeepAlive(tempShiftTextureDX9);
				GC.KeepAlive(tempCtrlTextureActivatedDX9);
				GC.KeepAlive(tempShiftTextureActivatedDX9);
				GC.KeepAlive(this);
			}
			else
			{
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Returns the native result, or false with no native viewer, so false also covers the
		/// missing-viewer case.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool SetTouchScreenButtonState([MarshalAs(UnmanagedType.U1)] bool shift, [MarshalAs(UnmanagedType.U1)] bool ctrl, [MarshalAs(UnmanagedType.U1)] bool ctrlShift)
		{
			MelsaRen.Viewer* pRenderWindow = m_pViewer;
			if (pRenderWindow != null)
			{
				bool result = NativeMethods.RenderWindow_TouchScreen_SetButtonState(pRenderWindow, shift, ctrl, ctrlShift);
				GC.KeepAlive(this);
				return result;
			}
			GC.KeepAlive(this);
			return false;
		}

		/// <summary>
		/// Same fallback as SetTouchScreenButtonState: false when there is no native viewer.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool SetTouchScreenButtonStateAllOff()
		{
			MelsaRen.Viewer* pRenderWindow = m_pViewer;
			if (pRenderWindow != null)
			{
				bool result = NativeMethods.RenderWindow_TouchScreen_SetButtonStateAllOff(pRenderWindow);
				GC.KeepAlive(this);
				return result;
			}
			GC.KeepAlive(this);
			return false;
		}

		/// <summary>
		/// Managed enum values are cast by number to the native enum, so the two enums must keep
		/// matching values.
		/// </summary>
		public unsafe void SetTouchScreenButtonActivationStates(TouchScreenButtonActivationStates shiftButton, TouchScreenButtonActivationStates ctrlButton)
		{
			MelsaRen.Viewer* pRenderWindow = m_pViewer;
			if (pRenderWindow != null)
			{
				NativeMethods.RenderWindow_TouchScreen_SetButtonActivationStates(pRenderWindow, (MelsaRen.TouchScreenButtonActivationStates)shiftButton, (MelsaRen.TouchScreenButtonActivationStates)ctrlButton);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Returns -1 when there is no native viewer.
		/// </summary>
		public unsafe int GetTouchScreenButtonIndexBelowMousePos(int mousePosX, int mousePosY)
		{
			MelsaRen.Viewer* pRenderWindow = m_pViewer;
			if (pRenderWindow != null)
			{
				int result = NativeMethods.RenderWindow_TouchScreen_GetButtonIndexBelowMousePos(pRenderWindow, mousePosX, mousePosY);
				GC.KeepAlive(this);
				return result;
			}
			GC.KeepAlive(this);
			return -1;
		}

		/// <summary>
		/// Native-only; the TouchScreenEnabled setter also turns it on when enabling with value 2.
		/// </summary>
		public unsafe bool TouchScreenButtonToggling
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					bool result = NativeMethods.RenderWindow_TouchScreen_GetButtonToggling(pRenderWindow);
					GC.KeepAlive(this);
					return result;
				}
				GC.KeepAlive(this);
				return false;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_TouchScreen_SetButtonToggling(pRenderWindow, value);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Stored inverted in a Disabled field; the setter's 1/0 step only computes !value.
		/// </summary>
		public bool TouchScreenAutoResetToggleButtonsOnLostFocus
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return !m_TouchScreenAutoResetToggleButtonsOnLostFocusDisabled;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				int num = !value ? 1 : 0;
				m_TouchScreenAutoResetToggleButtonsOnLostFocusDisabled = num != 0;
			}
		}

		public static int TouchPadEnabledForNewViewers
		{
			get
			{
				return m_TouchPadEnabledForNewViewers;
			}
			set
			{
				m_TouchPadEnabledForNewViewers = value;
			}
		}

		/// <summary>
		/// Like TouchScreenEnabled, but enabling needs no D3D context and has no mode value: any
		/// nonzero value enables and the native result is stored; with no native viewer nothing
		/// changes.
		/// </summary>
		public unsafe int TouchPadEnabled
		{
			get
			{
				return m_TouchPadEnabled;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					if (value != 0)
					{
						m_TouchPadEnabled = NativeMethods.RenderWindow_TouchPadEnable(pRenderWindow);
					}
					else
					{
						NativeMethods.RenderWindow_TouchPadDisable(pRenderWindow);
						m_TouchPadEnabled = 0;
					}
				}
			}
		}

		/// <summary>
		/// Falls back to 1.0 without a native viewer; the setter narrows to float, so precision
		/// beyond float is lost.
		/// </summary>
		public unsafe double SuggestedControlPointSizeFactor
		{
			get
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow == null)
				{
					return 1.0;
				}
				double result = NativeMethods.RenderWindow_SuggestedControlPointSizeFactor(pRenderWindow);
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				MelsaRen.Viewer* pRenderWindow = m_pViewer;
				if (pRenderWindow != null)
				{
					NativeMethods.RenderWindow_SuggestedControlPointSizeFactor_set(pRenderWindow, (float)value);
					GC.KeepAlive(this);
				}
			}
		}

		/// <summary>
		/// Static: reads and writes native state shared by all viewers; nothing is cached in this
		/// class.
		/// </summary>
		public static bool DisableOpenCL
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return NativeMethods.Global_RenderWindow_DisableOpenCLGet();
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				NativeMethods.Global_RenderWindow_DisableOpenCLSet(value);
			}
		}

		public static bool RangeImageGPURendererSupportedGlobally
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return NativeMethods.Global_RenderWindow_RangeImageGPURendererSupportedGlobally_get();
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				NativeMethods.Global_RenderWindow_RangeImageGPURendererSupportedGlobally_set(value);
			}
		}

		/// <summary>
		/// True only when the global flag is on and this viewer's nullable setting is true; an
		/// unset (null) setting counts as false. Example: global true with the setting null gives
		/// false.
		/// </summary>
		public bool RangeImageGPURendererSupported
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				if (!RangeImageGPURendererSupportedGlobally)
				{
					GC.KeepAlive(this);
					return false;
				}
				if (m_ViewerRendererSettingsForThisViewer.RangeImageGPURendererSupported.GetValueOrDefault())
				{
					GC.KeepAlive(this);
					return true;
				}
				return false;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				// A set always stores a non-null value, so the setting is no longer unset
				// afterwards; the global flag is left unchanged.
				bool? ptr = value;
				m_ViewerRendererSettingsForThisViewer.RangeImageGPURendererSupported = ptr;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Shared by all viewers through native global state; the setter narrows the double to
		/// float, so precision beyond float is lost.
		/// </summary>
		public static double InputMouse3DRotationFactorForAllViewers
		{
			get
			{
				return NativeMethods.Global_InputMouse3DRotationFactorGet();
			}
			set
			{
				NativeMethods.Global_InputMouse3DRotationFactorSet((float)value);
			}
		}

		/// <summary>
		/// Same sharing and float narrowing as the rotation factor.
		/// </summary>
		public static double InputMouse3DTranslationFactorForAllViewers
		{
			get
			{
				return NativeMethods.Global_InputMouse3DTranslationFactorGet();
			}
			set
			{
				NativeMethods.Global_InputMouse3DTranslationFactorSet((float)value);
			}
		}

		/// <summary>
		/// Only stored in a static field here, shared by all Viewer instances.
		/// </summary>
		public static int Input3DMouseEnabledForNewViewers
		{
			get
			{
				return m_Input3DMouseEnabledForNewViewers;
			}
			set
			{
				m_Input3DMouseEnabledForNewViewers = value;
			}
		}
	}
}
