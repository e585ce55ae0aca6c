/*
 * Viewer control settings and event handling: rendering and zoom properties pass straight to the
 * native viewer behind m_pViewer, or to static members of MelsaRen.Renderer. WinForms focus,
 * paint, key, wheel and form-closing events turn IdleMode off and ask for native redraws. Polygon
 * selection clicks collect in m_PolygonSelectionClicks until PolygonSelectionModeFinishCurrent
 * clears the list and hands them to listeners. The cut overloads all lead to one variant that
 * takes a view direction. Most members that touch native memory end with GC.KeepAlive(this), so
 * the control stays reachable until the native call has returned.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;

using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using System.Text; // for using stringbuilder

using System.Timers; // for auto-redraw during mouse movements

namespace VelneBex
{
	public partial class Viewer : UserControl, ISerializable, IDeserializationCallback
	{

	#region UseAmbientOcclusion
		/// <summary>
		/// Reads go through the renderer object fetched from the native viewer, but writes go
		/// through the viewer's own setter. With no native viewer a read returns false and a write
		/// is dropped; a missing renderer also reads as false.
		/// </summary>
		public unsafe bool UseAmbientOcclusion
		{
			get
			{
				var pViewer = getViewerNative();
				if (pViewer == null)
				{
					return false;
				}
				var rdr = pViewer->GetRendererNative();
				if (rdr == null)
				{
					GC.KeepAlive(this);
					return false;
				}
				var retval = rdr->UseAmbientOcclusion;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				var pViewer = getViewerNative();
				if (pViewer != null)
				{
					pViewer->SetUseAmbientOcclusion(value);
					GC.KeepAlive(this);
				}
			}
		}

		/// <summary>
		/// This property and the ones after it in the region read and write static members of
		/// MelsaRen.Renderer, not this control's native viewer. So they need no pointer check, work
		/// before initialization, and their values are not held per instance.
		/// </summary>
		public float AmbientOcclusionDistance
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionDistance;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionDistance = value;
				GC.KeepAlive(this);
			}
		}

		public float AmbientOcclusionPower
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionPower;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionPower = value;
				GC.KeepAlive(this);
			}
		}

		public int AmbientOcclusionKernelsize
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionKernelsize;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionKernelsize = value;
				GC.KeepAlive(this);
			}
		}

		public float AmbientOcclusionSpatialVariance
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionSpatialVariance;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionSpatialVariance = value;
				GC.KeepAlive(this);
			}
		}

		public float AmbientOcclusionIntensityVariance
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionIntensityVariance;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionIntensityVariance = value;
				GC.KeepAlive(this);
			}
		}

		public int AmbientOcclusionDownsamplingFactor
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionDownsamplingFactor;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionDownsamplingFactor = value;
				GC.KeepAlive(this);
			}
		}

		public float AmbientOcclusionOutputMinClamp
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionOutputMinClamp;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionOutputMinClamp = value;
				GC.KeepAlive(this);
			}
		}

		public float AmbientOcclusionOutputMaxClamp
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionOutputMaxClamp;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionOutputMaxClamp = value;
				GC.KeepAlive(this);
			}
		}

		public float AmbientOcclusionInputMinClamp
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionInputMinClamp;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionInputMinClamp = value;
				GC.KeepAlive(this);
			}
		}

		public float AmbientOcclusionInputMaxClamp
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionInputMaxClamp;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionInputMaxClamp = value;
				GC.KeepAlive(this);
			}
		}

		public bool AmbientOcclusionMultiBounceApprox
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionMultiBounceApprox;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionMultiBounceApprox = value;
				GC.KeepAlive(this);
			}
		}

		public bool AmbientOcclusionUseCS
		{
			get
			{
				var retval = MelsaRen.Renderer.AmbientOcclusionUseCS;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				MelsaRen.Renderer.AmbientOcclusionUseCS = value;
				GC.KeepAlive(this);
			}
		}

	#endregion UseAmbientOcclusion
  
		/// <summary>
		/// m_pViewer is dereferenced with no null check, so this property and the write-only zoom
		/// bounds below may only be used once the native viewer exists.
		/// </summary>
		public unsafe bool LimitUserZoom
		{
			get
			{
				var retval = m_pViewer->GetLimitUserZoom();
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				m_pViewer->SetLimitUserZoom(value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Write-only: these bounds have no getter here, so callers can't read back what the native
		/// viewer stores.
		/// </summary>
		public unsafe float MinimumUserZoomWidth
		{
			set
			{
				m_pViewer->SetMinimumUserZoomWidth(value);
				GC.KeepAlive(this);
			}
		}

		public unsafe float MaximumUserZoomWidth
		{
			set
			{
				m_pViewer->SetMaximumUserZoomWidth(value);
				GC.KeepAlive(this);
			}
		}

		public unsafe float MinimumUserZoomHeight
		{
			set
			{
				m_pViewer->SetMinimumUserZoomHeight(value);
				GC.KeepAlive(this);
			}
		}

		public unsafe float MaximumUserZoomHeight
		{
			set
			{
				m_pViewer->SetMaximumUserZoomHeight(value);
				GC.KeepAlive(this);
			}
		}

		#region basic forwards for monitoring the life time of a form - it is useful do something in that case - apart from making the Viewers container forms easier to implement

		/// <summary>
		/// Overlays see each notify message first; the base control handles it only when they
		/// report it as Ignored.
		/// </summary>
		protected override void  OnNotifyMessage( Message msg ) 
		{   
			if (OnNotifyMessageToOverlays(msg) == RetVal.Ignored)
			{
				base.OnNotifyMessage(msg);
			}
		}

		/// <summary>
		/// Tears down viewer state whenever the window handle goes away, so Uninitialize can be
		/// reached from here as well as from CatchFormClose.
		/// </summary>
		protected override void OnHandleDestroyed(System.EventArgs args)
		{
			//just in case nobody catches this, be sure in any case
			Uninitialize();
			base.OnHandleDestroyed(args);
		}

		#endregion

		#region viewer drawing outside of mouse events

		/// <summary>
		/// Event-driven draw outside mouse handling; it calls the same native draw routine with
		/// both flags false.
		/// </summary>
		private void InvokeNativeDrawCall(object sender, System.EventArgs e)
		{
			do_native_draw(false, false);
		}
		#endregion

		#region keyboard interactions
		/// <summary>
		/// Any key press ends idle mode and, through the helper below, redraws right away.
		/// </summary>
		public void ViewerDotNet_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			IdleMode = false;
			TriggerRedrawViewerOnGuiEventIfNecessary();
		}

		#endregion keyboard interactions

		#region mouse interactions
		
		public void ViewerDotNet_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		public void ViewerDotNet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		public void ViewerDotNet_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Zero deltas, and wheel turns with Shift or Control held, are left to other handlers. The
		/// delta is scaled by the system notch size: with the usual 120 per notch, a delta of -240
		/// is sent as -2.0.
		/// </summary>
		public virtual unsafe void ViewerDotNet_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Delta != 0) && !((Control.ModifierKeys & (Keys.Shift | Keys.Control)) != 0))
			{
				m_pViewer->MouseWheel((float)(((double)e.Delta) / SystemInformation.MouseWheelScrollDelta));

				// The wheel only leaves idle mode when the native viewer reports that a zoom
				// animation has started.
				if (IdleMode && m_pViewer->GetIsAnimationRunning() != 0)
				{
					IdleMode = false;
				}
			}
		}

		/// <summary>
		/// While idle, nothing is drawn until the native viewer reports that its idle frame has
		/// been drawn; only then does idle mode end. The draw-timer tick is then run directly with
		/// null arguments. m_pViewer is dereferenced only on the idle path.
		/// </summary>
		protected unsafe void TriggerRedrawViewerOnGuiEventIfNecessary()
		{
			if (IdleMode)
			{
				if (!m_pViewer->GetIsIdleViewerDrawn())
				{
					return;
				}
				IdleMode = false;
			}
			timerCallNativeDraw_Tick(null, null);
		}

		#endregion mouse interactions

		#region viewer drawing during paint event
		/// <summary>
		/// Painting is delegated to ViewerDotNet_Paint with this control as the sender.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			ViewerDotNet_Paint(this, e);
		}

		/// <summary>
		/// Background erase rules. If the viewer is uninitialized or not OK, the background is
		/// cleared to BackColor. In the normal initialized state (counter 1, not drawing, not
		/// suppressed) nothing is erased, so the native frame stays. If the counter is not 1 or
		/// draw is suppressed, the background is cleared unless a draw is in progress or OpenGL
		/// drawing is disabled.
		/// </summary>
		protected override unsafe void OnPaintBackground(PaintEventArgs e)
		{
			if (m_pViewer != null && RendererInitializationState == RendererInitializeStates.OK) // when loading a problem, this might be NULL, because we're not yet initialized, so just fill the background with the default background colour
			{
				if ((m_InitializeUninitializeCalled.Value != 1) ||
						m_ViewerIsDrawingRightNow ||
						SuppressDraw)
				{
					if (m_ViewerIsDrawingRightNow ||
							Dental3DNative.IsOpenGLDrawCallDisabled())
					{
						GC.KeepAlive(this);
						return;
					}
					else
					{
						e.Graphics.Clear(BackColor);
					}
				}
			}
			else
			{
				e.Graphics.Clear(BackColor);
			}
			GC.KeepAlive(this);
		}
		#endregion viewer drawing

		#region active key focus cursor swap

		/// <summary>
		/// Focus tells the native viewer about document activation, marks input focus, may swap the
		/// cursor, and leaves idle mode with a redraw. None of this happens before the native
		/// viewer exists.
		/// </summary>
		protected override unsafe void OnGotFocus(EventArgs e)
		{
			var currentViewer = m_pViewer;
			if (currentViewer != null)
			{
				currentViewer->QueryCallback_Got_KeyboardHotkey_DocumentActivation();

				if (!ViewerInputFocus)
				{
					ViewerInputFocus = true;
				}

				// Any exception from reading or setting the cursor is swallowed, so focus handling
				// still finishes. The cursor changes only for a set, non-default CursorOnFocus.
				try
				{
					Cursor CursorOnFocus_local = CursorOnFocus;
					if (CursorOnFocus_local != null && CursorOnFocus_local != Cursors.Default)
					{
						Cursor = CursorOnFocus_local;
					}
				}
				catch(Exception)
				{
				}

				IdleMode = false;
				TriggerRedrawViewerOnGuiEventIfNecessary();
			}
			base.OnGotFocus(e);
		}

		/// <summary>
		/// On focus loss, touch finger data and toggle buttons are reset when auto-reset is on, or
		/// when two-coordinate touch-down is off.
		/// </summary>
		protected override unsafe void OnLostFocus(EventArgs e)
		{
			if (m_pViewer != null)
			{
				if ((TouchScreenAutoResetToggleButtonsOnLostFocus) ||
						!MelsaRen.Viewer.TouchScreenUseTwoCoordTouchDown)
				{
					TouchScreenResetTouchDownFingerDataNow();
					SetTouchScreenButtonStateAllOff();
				}
			}

			base.OnLostFocus(e);
		}
		#endregion active key focus cursor swap

		/// <summary>
		/// Layout passes are handled exactly like resizes.
		/// </summary>
		private void ViewerDotNet_Layout(object sender, LayoutEventArgs e)
		{
			ViewerDotNet_Resize(sender, e);
		}

		/// <summary>
		/// Entering the control drops the cached render result, leaves idle mode and forces a draw.
		/// Mouse enter below does the same but does not draw; mouse leave only drops the cache.
		/// </summary>
		private unsafe void ViewerDotNet_Enter(object sender, System.EventArgs e)
		{
			var pViewer = m_pViewer;
			if (pViewer != null)
			{
				pViewer->InvalidateLastRenderResult();
			}
			IdleMode = false;
			EnforceDrawNow();
		}

		private unsafe void ViewerDotNet_MouseEnter(object sender, System.EventArgs e)
		{
			var pViewer = m_pViewer;
			if (pViewer != null)
			{
				pViewer->InvalidateLastRenderResult();
			}
			IdleMode = false;
		}

		private unsafe void ViewerDotNet_MouseLeave(object sender, System.EventArgs e)
		{
			var pViewer = m_pViewer;
			if (pViewer != null)
			{
				pViewer->InvalidateLastRenderResult();
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The context menu is held only through a weak reference. The field is cleared before
		/// Close, so a second call is a no-op even if the menu was already collected.
		/// </summary>
		private void ContextMenu_CloseLastContextMenu(object sender, System.EventArgs e)
		{
			var WR = m_lastContextMenuStripReference;
			if (WR != null)
			{
				var cmsVictim = WR.Target as ContextMenuStrip;
				m_lastContextMenuStripReference = null; //need to attempt this only once, regardless of whether we could access WR.Target correctly..
				cmsVictim?.Close();
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// After a context menu closes, the cached render result is dropped so the next draw
		/// renders afresh.
		/// </summary>
		private unsafe void ContextMenu_OnClosed(object sender, System.Windows.Forms.ToolStripDropDownClosedEventArgs e)
		{
			var pViewer = m_pViewer;
			if (pViewer != null)
			{
				pViewer->InvalidateLastRenderResult();
			}
			GC.KeepAlive(this);
		}

		private void ViewerDotNet_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// While a menu window is visible, Up, Down, PageUp and PageDown are withheld from the view
		/// so the menu gets them. All other keys are allowed, and shift and control are not looked
		/// at.
		/// </summary>
		public bool intern_IsViewKeyboardHotkeyAllowed(int key, int shift, int control)
		{
			if (Module1.FindVisibleMenuWindow() != null)
			{
				switch ((Keys)key)
				{
				case Keys.Up:
				case Keys.Down:
				case Keys.PageDown:
				case Keys.PageUp:
					GC.KeepAlive(this);
					return false;
				}
			}
			return true;
		}

		public void intern_MyIViewerCallbacks_OnDrawObjectsBefore()
		{
		}

		public void intern_MyIViewerCallbacks_OnDrawObjectsAfter()
		{
		}

		public void intern_MyIViewerCallbacks_OnDrawHudBefore()
		{
		}

		#region polygon selection

#pragma warning disable 1591
		public void PolygonSelectonPrepareAcceleration()
		{
		}
#pragma warning restore 1591


		/// <summary>
		/// One can manually add click points, to simulate a user mouse click. 
		/// </summary>
		public void PolygonSelectionModeAddClickPoint(Ray ray)
		{
			// A click is added only while selection mode is on and the next-click calculation
			// gives a value. The list is created on first use, and listeners get the live list
			// through PolygonSelectionClicks.
			if (m_PolygonSelectionMode != PolygonSelectionMode.off)
			{
				var retPolygonSelectionClick = PolygonSelectionCalculateNext(ray);
				if (retPolygonSelectionClick != null)
				{
					if (m_PolygonSelectionClicks == null)
					{
						m_PolygonSelectionClicks = new List<PolygonSelectionClick>();
					}
					m_PolygonSelectionClicks.Add(retPolygonSelectionClick.Value);
					raise_OnPolygonSelectionPolygonDrawingChanged(this, PolygonSelectionClicks);
				}
			}
		}

		/// <summary>
		/// Same as the ray overload, but the click is computed from mouse arguments, which may be
		/// null.
		/// </summary>
		public void PolygonSelectionModeAddClickPoint(MouseEventArgs argsOrNull)
		{
			if (m_PolygonSelectionMode != PolygonSelectionMode.off)
			{
				var retPolygonSelectionClick = PolygonSelectionCalculateNext(argsOrNull);
				if (retPolygonSelectionClick != null)
				{
					if (m_PolygonSelectionClicks == null)
					{
						m_PolygonSelectionClicks = new List<PolygonSelectionClick>();
					}
					m_PolygonSelectionClicks.Add(retPolygonSelectionClick.Value);

					raise_OnPolygonSelectionPolygonDrawingChanged(this, PolygonSelectionClicks);
				}
			}
		}

		/// <summary>
		/// Removes the latest click and notifies listeners; does nothing when there are no clicks.
		/// </summary>
		public void PolygonSelectionModeRemoveLastPoint()
		{
			if ((m_PolygonSelectionClicks != null) && (m_PolygonSelectionClicks.Count > 0))
			{
				m_PolygonSelectionClicks.RemoveAt(m_PolygonSelectionClicks.Count - 1);
				raise_OnPolygonSelectionPolygonDrawingChanged(this, PolygonSelectionClicks);
			}
		}

		/// <summary>
		/// For the polygonSelection mode, important after last collected point, to directly "start" with intersections, without requiring an additional 3.point
		/// When cancel is true, all previously added clicks are discarded.
		/// </summary>
		public unsafe void PolygonSelectionModeFinishCurrent(bool cancel)
		{
			// The clicks are taken, the native mode is switched off, and the field is cleared
			// before any event fires, so handlers see no pending selection. The native switch
			// dereferences m_pViewer whenever a list existed.
			var pd1_polygonClicksOrNull = m_PolygonSelectionClicks;
			var anyPreliminaryClicks = pd1_polygonClicksOrNull != null && pd1_polygonClicksOrNull.Count > 0;

			if (pd1_polygonClicksOrNull != null)
			{
				m_pViewer->SetPolygonSelectionMode(MelsaRen.PolygonSelectionModeBase.Off);
			}
			var polygonClicksForEvent = pd1_polygonClicksOrNull;
			m_PolygonSelectionClicks = null;
			PolygonSelectionClick? pendingClick = null;
			// A null half-plane result discards every click, so listeners get null and no
			// drawing-changed event follows.
			var weAreFinishedButLastClickShallNotBeCut = PolygonSelectionIsHalfPlaneMode(polygonClicksForEvent, pendingClick);
			if (weAreFinishedButLastClickShallNotBeCut == null)
			{
				anyPreliminaryClicks = false;
				polygonClicksForEvent = null;
			}
			if (cancel == false)
			{
				// In half-plane mode, the second-to-last click is removed until two are left,
				// keeping the first and last. For example, A,B,C,D loses C, then B, and leaves
				// A,D.
				if (polygonClicksForEvent!=null && polygonClicksForEvent.Count > 1 && weAreFinishedButLastClickShallNotBeCut == true && polygonClicksForEvent.Count > 2)
				{
					do
					{
						polygonClicksForEvent.RemoveAt(polygonClicksForEvent.Count - 2);
					} while (polygonClicksForEvent.Count > 2);
				}
			}
			else
			{
				// Cancelling reports null to the done event, even if clicks were collected.
				polygonClicksForEvent = null;
			}

			raise_OnPolygonSelectionModeDone(this, polygonClicksForEvent);

			if (anyPreliminaryClicks)
			{
				// The field was cleared above, so this reports a null click list, telling
				// listeners the drawn polygon is gone.
				raise_OnPolygonSelectionPolygonDrawingChanged(this, PolygonSelectionClicks);
			}
		}
		#endregion polygon selection

	#region test visualization of sphere
	/// <summary>
	/// Only one sphere animation runs at a time; a call made while one is playing is ignored.
	/// </summary>
	public void SphereAnimation(Vec3 position, Color color, double renderDepthOffset, int duration, double startRadius, double finalScale)
		{
			// NOTE: only dispose the player when no animation at all is running!
			// since skipping an animation (due to still animated sphere) should not
			// destroy the animation track stuff as well
			if ((m_sphereAnimationPlayer != null) && m_sphereAnimationPlayer.IsPlaying())
			{
				GC.KeepAlive(this);
				return;
			}
			// An idle player is cleared and reused; a new one is set to destroy its animation when
			// it finishes.
			if (m_sphereAnimationPlayer != null)
			{
				m_sphereAnimationPlayer.Clear(true);
			}
			else
			{
				m_sphereAnimationPlayer = new VelneBex.Animation.Player();
				m_sphereAnimationPlayer.DestroyAnimationOnFinish = true;
			}

			m_sphereAnimationStartRadius = startRadius;
			// Any earlier marker that has not been disposed is removed before a new one is added
			// at the start radius.
			if (m_sphereMarkerForAnimation != null && !m_sphereMarkerForAnimation.IsDisposedViewerObject)
			{
				RemoveObject(m_sphereMarkerForAnimation, true);
			}

			m_sphereMarkerForAnimation = AddSphereMarker(position, m_sphereAnimationStartRadius, color, true);
			m_sphereMarkerForAnimation.RenderDepthOffsetInWorldUnits = renderDepthOffset;

			var animation = new VelneBex.Animation.Animation();
			var track = new VelneBex.Animation.Track();

			animation.Append(new VelneBex.Animation.TrackIdentifier(this, VelneBex.Animation.ValueType.MATRIX), track);

			Matrix4 startTransform = m_sphereMarkerForAnimation.MatrixFromWorld;
			// The start keyframe uses the marker's current transform at scale 1.0.
			track.Insert(0, new VelneBex.Animation.ViewerFrame(startTransform, 1.0));

			// Playback starts before the end keyframe is added. That keyframe uses the marker's
			// transform, finalScale and duration.
			m_sphereAnimationPlayer.Enqueue(animation);
			m_sphereAnimationPlayer.Play();

			Matrix4 endTransform = m_sphereMarkerForAnimation.MatrixFromWorld;
			track.Append(new VelneBex.Animation.ViewerFrame(endTransform, finalScale), duration);
			GC.KeepAlive(this);
		}
		#endregion test visualization of sphere

		#region polygon cuts

		/// <param name="keepBackupOfAllObjectsSynchronized">After applying the cut, all current versions of the clonable objects will be also used for syncing psuedo undo events without running extra-costly comparison operations</param>
		public Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, bool keepBackupOfAllObjectsSynchronized, int textureCoord, Vec3 viewDir)
		{
			// Convenience overload: no crop, no prism cut, half-plane check on, with the caller's
			// view direction.
			return PolygonSelectionCutOutPieces(affectedObjects, currentClicks, keepBackupOfAllObjectsSynchronized, textureCoord, false, false, false, true, viewDir);
		}

		/// <param name="keepBackupOfAllObjectsSynchronized">After applying the cut, all current versions of the clonable objects will be also used for syncing psuedo undo events without running extra-costly comparison operations</param>
		public Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, bool keepBackupOfAllObjectsSynchronized, int textureCoord)
		{
			// Same defaults, but the view direction is taken from the first click.
			return PolygonSelectionCutOutPieces(affectedObjects, currentClicks, keepBackupOfAllObjectsSynchronized, textureCoord, false, false, false, true);
		}

		public Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, bool keepBackupOfAllObjectsSynchronized, int textureCoord, bool cropInsteadOfCut, bool CutMeshAtPrism, bool cutMeshAtPrism_surfaceOnly_elseThrough)
		{
			// Keeps the half-plane check on and lets the variant below work out the view
			// direction.
			return PolygonSelectionCutOutPieces(affectedObjects, currentClicks, keepBackupOfAllObjectsSynchronized, textureCoord, cropInsteadOfCut, CutMeshAtPrism, cutMeshAtPrism_surfaceOnly_elseThrough, true);
		}

		/// <summary>
		/// As a precondition, each object in the list of affected objects needs to have implemented IClonable if there is more than mere one object in the list. Also, at least one of the latest *committed* clicks needs to be within each of the objects (via ray casting).
		/// </summary>
		/// <param name="keepBackupOfAllObjectsSynchronized">Sending this to true triggers behavior which is slow (copy operation after every single polygon cut) but useful for atom screenshot)</param>
		public Dictionary<ViewerObject, List<ViewerObject>> PolygonSelectionCutOutPieces(List<ViewerObject> affectedObjects, List<PolygonSelectionClick> currentClicks, bool keepBackupOfAllObjectsSynchronized, int textureCoord, bool cropInsteadOfCut, bool CutMeshAtPrism, bool cutMeshAtPrism_surfaceOnly_elseThrough, bool checkForHalfPlaneCutModeWhereUserMightWantedToDrawAStraightLine)
		{
			// With null or fewer than two clicks, an empty map comes back and nothing is cut.
			// Otherwise the first click's view-plane normal is used as the view direction.
			if (currentClicks != null && currentClicks.Count > 1)
			{
				var d2_viewDir = currentClicks[0].ViewPlane.Normal;
				GC.KeepAlive(this);
				return PolygonSelectionCutOutPieces(affectedObjects, currentClicks, keepBackupOfAllObjectsSynchronized, textureCoord, cropInsteadOfCut, CutMeshAtPrism, cutMeshAtPrism_surfaceOnly_elseThrough, checkForHalfPlaneCutModeWhereUserMightWantedToDrawAStraightLine, d2_viewDir);
			}
			else
			{
				GC.KeepAlive(this);
				return new Dictionary<ViewerObject, List<ViewerObject>>();
			}
		}

		/// <summary>
		/// Exposes the live click list, not a copy; setting it replaces the list that the add and
		/// remove methods work on.
		/// </summary>
		public List<PolygonSelectionClick> PolygonSelectionClicks { get => m_PolygonSelectionClicks;
        set => m_PolygonSelectionClicks = value; }
		#endregion polygon cuts

		#region changing your mind about the rotation center using mouse wheel click

		public bool SetRotationCenterByMouseWheelClickDisabled {
			get => m_SetRotationCenterByMouseWheelClickDisabled;
			set => m_SetRotationCenterByMouseWheelClickDisabled = value;
		}

		/// <summary>
		/// Non-persistent - regularly overwritten in each app by custom init values.
		/// </summary>
		public unsafe double RotationCenterVisualizationRadius
		{
			// Reads 1.0 when there is no native viewer; writes are then dropped, and otherwise
			// narrowed to float.
			get
			{
				if (m_pViewer == null)
				{
					return 1.0;
				}
				var retval = m_pViewer->GetRotationCenterVisualizationRadius();
				GC.KeepAlive(this);
				return retval;
			}
			set
			{
				if (m_pViewer != null)
				{
					m_pViewer->SetRotationCenterVisualizationRadius((float)value);
					GC.KeepAlive(this);
				}
			}
		}

		/// <summary>
		/// Non-persistent - regularly overwritten in each app by custom init values.
		/// </summary>
		public unsafe bool VisualizeRotationCenterDuringRotation
		{
			// Reads false when there is no native viewer; writes are then dropped.
			get
			{
				if (m_pViewer == null)
				{
					return false;
				}
				var retval = m_pViewer->GetVisualizeRotationCenterDuringRotation();
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				if (m_pViewer != null)
				{
					m_pViewer->SetVisualizeRotationCenterDuringRotation(value);
					GC.KeepAlive(this);
				}
			}
		}
#endregion changing your mind about the rotation center using mouse wheel click

		public event EventHandler OnVisibilityGroupNameChanged;
		protected void raise_OnVisibilityGroupNameChanged(object value0, System.EventArgs value1)
		{
			// If invocation list not empty, fire an event.
			this.OnVisibilityGroupNameChanged?.Invoke(value0, value1);
		}

		/// <summary>
		/// Listeners get the changed object as sender, or this viewer when none is given, with
		/// empty event args.
		/// </summary>
		public void RaiseOnVisibilityGroupNameChanged(ViewerObject vobjOrnull)
		{
			object s = vobjOrnull == null?(object)this:(object)vobjOrnull;
			var e = new System.EventArgs();
			this.raise_OnVisibilityGroupNameChanged(s, e);
		}

		/// <summary>
		/// Same as for renderer
		/// </summary>
		public unsafe double TextOutlineDeviation
		{
			// Reads 0.0 when either the native viewer or its renderer is missing. Writes are
			// narrowed to float and dropped in the same cases.
			get
			{
				var pViewer = m_pViewer;
				if (pViewer == null)
				{
					return 0.0;
				}
				var rdr = pViewer->GetRendererNative();
				if (rdr == null)
				{
					GC.KeepAlive(this);
					return 0.0;
				}
				double retval = rdr->TextOutlineDeviation;
				GC.KeepAlive(this);
				return retval;
			}

			set
			{
				var pViewer = m_pViewer;
				if (pViewer != null)
				{
					var rdr = pViewer->GetRendererNative();
					if (rdr == null)
					{
						GC.KeepAlive(this);
					}
				  else
					{
						rdr->TextOutlineDeviation = (float)value;
						GC.KeepAlive(this);
					}
				}
			}
		}

	#region cs event catch helper - EventHandlerForm_Destroy

	/// <summary>
	/// Unsubscribes only if the form is still reachable through the weak reference. Both fields are
	/// always cleared, so later updates start from scratch.
	/// </summary>
	private void EventHandlerForm_Destroy()
	{
		if (m_EventHandlerForm_CatchFormCloseTarget != null && m_EventHandlerForm_CatchFormClose != null)
		{ 
			var form = m_EventHandlerForm_CatchFormCloseTarget.Target as Form;
			if (form != null)
			{
				form.FormClosed -= m_EventHandlerForm_CatchFormClose;
			}
		}
		m_EventHandlerForm_CatchFormClose = null;
		m_EventHandlerForm_CatchFormCloseTarget = null;
	}

	/// <summary>
	/// When the parent form changes, or no handler is stored, the old subscription is removed. A
	/// handler is then attached to the current form, if there is one. The form is held only weakly,
	/// so this viewer does not keep it alive.
	/// </summary>
	private void EventHandlerForm_Update()
	{
		var form = FindForm();
		if ((m_EventHandlerForm_CatchFormCloseTarget?.Target as Form) != form || m_EventHandlerForm_CatchFormClose == null)
		{
			EventHandlerForm_Destroy();
		}
		if (form != null && m_EventHandlerForm_CatchFormClose == null)
		{
			m_EventHandlerForm_CatchFormClose = new FormClosedEventHandler(CatchFormClose);
			form.FormClosed += m_EventHandlerForm_CatchFormClose;
			m_EventHandlerForm_CatchFormCloseTarget = new WeakReference(form);
		}
	}

	#endregion cs event catch helper

	/// <summary>
	/// Closing the parent form uninitializes the viewer, but only while it is not disposed and
	/// initialization is still counted.
	/// </summary>
	private void CatchFormClose(object sender, FormClosedEventArgs args)
		{
			if (!m_IsDisposed && m_InitializeUninitializeCalled.Value > 0)
			{
				Uninitialize();
			}
		}

		/// <summary>
		/// Tells listeners the new disabled state, then forces a draw so the view reflects it.
		/// </summary>
		private void updatedContextMenusDisabled()
		{
			raise_OnUpdatedContextMenusDisabled(ContextMenusDisabled);
			EnforceDrawNow();
		}
	#region mutual access in use mode - exit application during subsequent access call after window has been closed

		/// <summary>
		/// The pointer is read into a local once; the native viewer is polled with 0 only when it
		/// exists.
		/// </summary>
		private unsafe void m_thread_timer_for_redraw_callback(object o)
		{
			var pViewer = m_pViewer;
			if (pViewer == null || !pViewer->Do_polling(0))
			{
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Timer elapsed events run the same tick handler as the draw timer.
		/// </summary>
		private void m_thread_timer_for_redraw_callback_ellapsed(object o, ElapsedEventArgs ea)
		{
			timerCallNativeDraw_Tick(o, ea);
		}
		#endregion mutual access in use mode - exit application during subsequent access call after window has been closed

		/// <summary>
		/// Read-only view of m_debugName, which is publicly settable.
		/// </summary>
		public string DebugName { get => m_debugName; }

		public string m_debugName {
			get;
			set;
			}

		/// <summary>
		/// Dispose(true) runs managed cleanup; the finalizer path (false) runs finalize_internalCS.
		/// In both cases the finally block makes sure base.Dispose runs even if the cleanup throws.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				try
				{
					Dispose_internalCS();
				}
				finally
				{
					base.Dispose(A_0);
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
					base.Dispose(A_0);
				}
			}
		}


		public partial class AlwaysForceRedrawHolder : IDisposable
		{
			/// <summary>
			/// Held as a weak reference, so this holder does not keep its target alive.
			/// </summary>
			private WeakReference m_viewerRef;
		}
	}

}
