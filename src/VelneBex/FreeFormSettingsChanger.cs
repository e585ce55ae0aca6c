/*
 * Listens to the viewer's key, mouse, focus and freeform-movement events and, for registered
 * objects, drives the viewer's freeform settings during a left-button drag. Each registered object
 * has four settings variants chosen by the held Ctrl and Shift keys, plus a handler that hears
 * start, movement and end. A mouse-down on a registered object makes it active. Key presses
 * re-pick the variant while it is active. Mouse-up, lost focus or removing any object ends the
 * drag, resetting the viewer to type None. Dispose unregisters every object and detaches from the
 * viewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VelneBex
{
	public partial class FreeFormSettingsChanger : IDisposable
	{
		/// <summary>
		/// Missing variants are filled with type None and FixedToFirstObject true, while the
		/// parameterless constructor leaves all four at default.
		/// </summary>
		public class PerObjectFreeFormSettings
		{
			public FreeformSettings noModifierKeySettings;

			public FreeformSettings ctrlKeySettings;

			public FreeformSettings shiftKeySettings;

			public FreeformSettings ctrlShiftKeySettings;

			/// <summary>
			/// Callers may replace this with their own handler after construction.
			/// </summary>
			public IFreeFormHandler freeFormHandler = new FreeFormNOPHandler();

			public PerObjectFreeFormSettings(FreeformSettings noModifierKey, FreeformSettings ctrlKey, FreeformSettings shiftKey, FreeformSettings ctrlShiftKey)
			{
				noModifierKeySettings = noModifierKey;
				ctrlKeySettings = ctrlKey;
				shiftKeySettings = shiftKey;
				ctrlShiftKeySettings = ctrlShiftKey;
				freeFormHandler = new FreeFormNOPHandler();
			}

			/// <summary>
			/// Ctrl+Shift falls back to type None.
			/// </summary>
			public PerObjectFreeFormSettings(FreeformSettings noModifierKey, FreeformSettings ctrlKey, FreeformSettings shiftKey)
			{
				noModifierKeySettings = noModifierKey;
				ctrlKeySettings = ctrlKey;
				shiftKeySettings = shiftKey;
				freeFormHandler = new FreeFormNOPHandler();
				FreeformSettings freeformSettings = default(FreeformSettings);
				freeformSettings.FixedToFirstObject = true;
				freeformSettings.type = FreeformType.None;
				ctrlShiftKeySettings = freeformSettings;
			}

			/// <summary>
			/// Both Shift variants fall back to the same None settings.
			/// </summary>
			public PerObjectFreeFormSettings(FreeformSettings noModifierKey, FreeformSettings ctrlKey)
			{
				noModifierKeySettings = noModifierKey;
				ctrlKeySettings = ctrlKey;
				freeFormHandler = new FreeFormNOPHandler();
				FreeformSettings freeformSettings = default(FreeformSettings);
				freeformSettings.type = FreeformType.None;
				freeformSettings.FixedToFirstObject = true;
				shiftKeySettings = freeformSettings;
				ctrlShiftKeySettings = freeformSettings;
			}

			/// <summary>
			/// FreeformSettings is a struct, so each field gets its own copy, and a later change to
			/// one variant leaves the other three alone.
			/// </summary>
			public PerObjectFreeFormSettings(FreeformSettings settings)
			{
				noModifierKeySettings = settings;
				ctrlKeySettings = settings;
				shiftKeySettings = settings;
				ctrlShiftKeySettings = settings;
				freeFormHandler = new FreeFormNOPHandler();
			}

			public PerObjectFreeFormSettings()
			{
				freeFormHandler = new FreeFormNOPHandler();
			}

			public static PerObjectFreeFormSettings FFTypeNone()
			{
				FreeformSettings settings = default(FreeformSettings);
				settings.type = FreeformType.None;
				settings.FixedToFirstObject = true;
				return new PerObjectFreeFormSettings(settings);
			}

			/// <summary>
			/// Returns a reference, so callers can change the stored variant in place. An unknown
			/// value falls back to the no-modifier variant.
			/// </summary>
			public ref FreeformSettings Get(SelectedSettings selected)
			{
				switch (selected)
				{
					case SelectedSettings.NO_MODIFIER:
						return ref noModifierKeySettings;
					case SelectedSettings.CTRL:
						return ref ctrlKeySettings;
					case SelectedSettings.SHIFT:
						return ref shiftKeySettings;
					case SelectedSettings.CTRL_SHIFT:
						return ref ctrlShiftKeySettings;
					default:
						return ref noModifierKeySettings;
				}
			}
		}

		/// <summary>
		/// Call order per drag: FFStarting and FFStarted on the mouse-down, FFMoving for each
		/// viewer movement, then FFEnding when freeforming ends.
		/// </summary>
		public interface IFreeFormHandler
		{
			void FFStarting(ViewerObject vobj);

			void FFStarted();

			void FFMoving(ViewerObject vobj, Matrix4 relativeMatrix, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent);

			void FFEnding(ViewerObject vobj);
		}

		public enum SelectedSettings
		{
			NO_MODIFIER,
			CTRL,
			SHIFT,
			CTRL_SHIFT
		}

		/// <summary>
		/// Virtual no-ops let a subclass override only the callbacks it needs.
		/// </summary>
		public class FreeFormNOPHandler : IFreeFormHandler
		{
			public virtual void FFStarting(ViewerObject vobj)
			{
			}

			public virtual void FFStarted()
			{
			}

			public virtual void FFMoving(ViewerObject vobj, Matrix4 relativeMatrix, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent)
			{
			}

			public virtual void FFEnding(ViewerObject vobj)
			{
			}
		}

		/// <summary>
		/// When freeforming ends, this is raised with null, null and NO_MODIFIER.
		/// </summary>
		public delegate void BeforeSettingsChangeHandler(ViewerObject vobj, PerObjectFreeFormSettings settings, SelectedSettings changedTo);

		public delegate void OnFreeformingEndHandler();

		private List<SelectedSettings> _ignoredSettings;

		private OnFreeformingEndHandler _onFreeformingEnd;

		private BeforeSettingsChangeHandler _beforeSettingsChange;

		/// <summary>
		/// True from an accepted mouse-down until DisableFreeforming, which does nothing while it
		/// is false.
		/// </summary>
		private bool freeFormingActive = false;

		private ViewerObject activeFreeformingObject = null;

		private Viewer _viewer;

		private bool _enabled;

		private bool _useGlobalRestrictions;

		private PerObjectFreeFormSettings _globalRestrictions;

		/// <summary>
		/// An object's presence here also decides whether its mouse-down event is hooked.
		/// </summary>
		private readonly Dictionary<ViewerObject, PerObjectFreeFormSettings> _partsToMove = new Dictionary<ViewerObject, PerObjectFreeFormSettings>();


		/// <summary>
		/// Viewer events are hooked immediately. The global restrictions apply only after
		/// UseGlobalRestrictions is set to true.
		/// </summary>
		public FreeFormSettingsChanger(Viewer viewer)
		{
			_viewer = viewer;
			freeFormingActive = false;
			activeFreeformingObject = null;
			AddDelegates();
			// FFTypeNone gives four None copies; the next lines turn the first three into Move,
			// Rotate and Scale, leaving Ctrl+Shift as None.
			PerObjectFreeFormSettings perObjectFreeFormSettings = PerObjectFreeFormSettings.FFTypeNone();
			perObjectFreeFormSettings.noModifierKeySettings.type = FreeformType.Move;
			perObjectFreeFormSettings.ctrlKeySettings.type = FreeformType.Rotate;
			perObjectFreeFormSettings.shiftKeySettings.type = FreeformType.Scale;
			_globalRestrictions = perObjectFreeFormSettings;
			_useGlobalRestrictions = false;
			_ignoredSettings = new List<SelectedSettings>();
			_enabled = true;
		}

		private void Cleanup()
		{
			// Keys are copied first because Remove changes the dictionary while it is being
			// walked.
			using (List<ViewerObject>.Enumerator enumerator = new List<ViewerObject>(_partsToMove.Keys).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ViewerObject current = enumerator.Current;
					Remove(current);
				}
			}
			RemoveDelegates();
			activeFreeformingObject = null;
			_globalRestrictions = null;
			_viewer = null;
		}

		/// <summary>
		/// Each object is registered in turn, replacing any settings it already had.
		/// </summary>
		public void Set(ICollection<ViewerObject> objects, PerObjectFreeFormSettings settings)
		{
			using IEnumerator<ViewerObject> enumerator = objects.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ViewerObject current = enumerator.Current;
				Set(current, settings);
			}
			GC.KeepAlive(this);
		}

		public void Set(ICollection<ViewerObject> objects, FreeformSettings noModifierKey, FreeformSettings ctrlKey)
		{
			using IEnumerator<ViewerObject> enumerator = objects.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ViewerObject current = enumerator.Current;
				Set(current, noModifierKey, ctrlKey);
			}
			GC.KeepAlive(this);
		}

		public void Set(ICollection<ViewerObject> objects, FreeformSettings settings)
		{
			using IEnumerator<ViewerObject> enumerator = objects.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ViewerObject current = enumerator.Current;
				Set(current, settings);
			}
			GC.KeepAlive(this);
		}

		public void Set(ViewerObject vobj, PerObjectFreeFormSettings settings)
		{
			// The settings object is stored by reference, so changes made later through Get are
			// seen by the next key or mouse event.
			_partsToMove[vobj] = settings;
			// Removing before adding keeps exactly one subscription when the same object is set
			// twice.
			vobj.OnMouseDownObject -= OnMouseDownObject;
			vobj.OnMouseDownObject += OnMouseDownObject;
			GC.KeepAlive(this);
		}

		public void Set(ViewerObject vobj, FreeformSettings noModifierKey, FreeformSettings ctrlKey)
		{
			Set(vobj, new PerObjectFreeFormSettings(noModifierKey, ctrlKey));
		}

		public void Set(ViewerObject vobj, FreeformSettings settings)
		{
			Set(vobj, new PerObjectFreeFormSettings(settings));
		}

		/// <summary>
		/// Null when the object is not registered.
		/// </summary>
		public PerObjectFreeFormSettings Get(ViewerObject vobj)
		{
			_partsToMove.TryGetValue(vobj, out PerObjectFreeFormSettings value);
			GC.KeepAlive(this);
			return value;
		}

		public void Remove(ViewerObject vobj)
		{
			// Any active drag ends, even when the removed object is not the one being dragged.
			if (_partsToMove.Remove(vobj))
			{
				DisableFreeforming();
				vobj.OnMouseDownObject -= OnMouseDownObject;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Unlike Cleanup, this leaves the viewer events hooked, so the changer keeps working for
		/// objects registered later.
		/// </summary>
		public void Clear()
		{
			using List<ViewerObject>.Enumerator enumerator = new List<ViewerObject>(_partsToMove.Keys).GetEnumerator();
			while (enumerator.MoveNext())
			{
				ViewerObject current = enumerator.Current;
				Remove(current);
			}
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				// Disabling resets the viewer to None at once, but an active drag stays active and
				// gets no FFEnding until DisableFreeforming runs. Enabling restores nothing.
				if (!value)
				{
					FreeformSettings freeformSettings = default(FreeformSettings);
					freeformSettings.type = FreeformType.None;
					freeformSettings.FixedToFirstObject = true;
					_viewer.FreeformSettings = freeformSettings;
				}
				GC.KeepAlive(this);
			}
		}

		public bool UseGlobalRestrictions
		{
			get
			{
				return _useGlobalRestrictions;
			}
			set
			{
				_useGlobalRestrictions = value;
			}
		}

		/// <summary>
		/// When UseGlobalRestrictions is set and this is null, each object's own settings are used.
		/// </summary>
		public PerObjectFreeFormSettings GlobalRestrictions
		{
			get
			{
				return _globalRestrictions;
			}
			set
			{
				_globalRestrictions = value;
			}
		}

		/// <summary>
		/// May be null; InvokeBeforeSettingsChanged then ignores no combination.
		/// </summary>
		public List<SelectedSettings> IgnoredSettings
		{
			get
			{
				return _ignoredSettings;
			}
			set
			{
				_ignoredSettings = value;
			}
		}

		public event OnFreeformingEndHandler OnFreeformingEnd
		{
			// Synchronized add and remove lock on this instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_onFreeformingEnd = (OnFreeformingEndHandler)Delegate.Combine(_onFreeformingEnd, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_onFreeformingEnd = (OnFreeformingEndHandler)Delegate.Remove(_onFreeformingEnd, value);
				GC.KeepAlive(this);
			}
		}

		protected void raise_OnFreeformingEnd()
		{
			// Copying into a local first means a concurrent remove cannot clear the field between
			// the null test and the call.
			OnFreeformingEndHandler onFreeformingEndHandler = _onFreeformingEnd;
			if (onFreeformingEndHandler != null)
			{
				onFreeformingEndHandler();
			}
		}

		public event BeforeSettingsChangeHandler BeforeSettingsChange
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_beforeSettingsChange = (BeforeSettingsChangeHandler)Delegate.Combine(_beforeSettingsChange, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_beforeSettingsChange = (BeforeSettingsChangeHandler)Delegate.Remove(_beforeSettingsChange, value);
				GC.KeepAlive(this);
			}
		}

		protected void raise_BeforeSettingsChange(ViewerObject value0, PerObjectFreeFormSettings value1, SelectedSettings value2)
		{
			BeforeSettingsChangeHandler beforeSettingsChangeHandler = _beforeSettingsChange;
			if (beforeSettingsChangeHandler != null)
			{
				beforeSettingsChangeHandler(value0, value1, value2);
			}
		}

		private void OnViewerKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only a held Ctrl or Shift re-picks settings on key down. Key up re-picks on any key,
			// so releasing a modifier returns to its variant.
			if (!e.Control && !e.Shift)
			{
				GC.KeepAlive(this);
			}
			else if (_enabled)
			{
				ViewerObject vobj = null;
				PerObjectFreeFormSettings ffs = null;
				if (FindSettingsFromFreeformObjectsCurrentlyActive(ref vobj, ref ffs))
				{
					InvokeBeforeSettingsChanged(ffs, vobj);
				}
			}
		}

		private void OnViewerKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (_enabled)
			{
				ViewerObject vobj = null;
				PerObjectFreeFormSettings ffs = null;
				if (FindSettingsFromFreeformObjectsCurrentlyActive(ref vobj, ref ffs))
				{
					InvokeBeforeSettingsChanged(ffs, vobj);
				}
			}
		}

		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Other buttons do not end the drag.
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				DisableFreeforming();
			}
		}

		private void OnViewerFreeformMovement(ViewerObject vobj, Matrix4 relativeMatrix, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent)
		{
			ViewerObject viewerObject = activeFreeformingObject;
			if (viewerObject != null)
			{
				// The active object's handler hears movement of every object. The indexer finds it
				// because only registered objects become active, and Remove clears the active
				// object through DisableFreeforming.
				_partsToMove[viewerObject].freeFormHandler.FFMoving(vobj, relativeMatrix, vobjThatWasOriginallyMovedByMouseIfDifferent);
			}
			GC.KeepAlive(this);
		}

		private void OnLostFocus(object sender, EventArgs e)
		{
			DisableFreeforming();
		}

		/// <summary>
		/// vobj is set as soon as an object is active, even when the lookup then fails.
		/// </summary>
		private bool FindSettingsFromFreeformObjectsCurrentlyActive(ref ViewerObject vobj, ref PerObjectFreeFormSettings ffs)
		{
			ViewerObject viewerObject = activeFreeformingObject;
			if (viewerObject == null)
			{
				return false;
			}
			vobj = viewerObject;
			if (_partsToMove.TryGetValue(activeFreeformingObject, out ffs))
			{
				GC.KeepAlive(this);
				return true;
			}
			return false;
		}

		private void AddDelegates()
		{
			_viewer.OnViewerKeyDown += OnViewerKeyDown;
			_viewer.OnViewerKeyUp += OnViewerKeyUp;
			_viewer.MouseUp += OnMouseUp;
			_viewer.OnViewerFreeformMovement += OnViewerFreeformMovement;
			_viewer.LostFocus += OnLostFocus;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Must unhook exactly the handlers AddDelegates hooked.
		/// </summary>
		private void RemoveDelegates()
		{
			_viewer.OnViewerKeyDown -= OnViewerKeyDown;
			_viewer.OnViewerKeyUp -= OnViewerKeyUp;
			_viewer.MouseUp -= OnMouseUp;
			_viewer.OnViewerFreeformMovement -= OnViewerFreeformMovement;
			_viewer.LostFocus -= OnLostFocus;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A left button press on a registered object starts freeforming it: the object becomes
		/// the active one, its handler hears FFStarting, the settings for the held modifier keys
		/// go to the viewer, then FFStarted. Presses on other objects, other buttons, events
		/// already claimed, and a disabled changer do nothing.
		/// </summary>
		private void OnMouseDownObject(ViewerMouseEventArgs args)
		{
			if (!_enabled || args == null || args.IgnoreFurtherEvents || args.MouseEventArgs == null || args.MouseEventArgs.Button != System.Windows.Forms.MouseButtons.Left)
			{
				return;
			}
			ViewerObject vobj = args.ObjectPartInfo?.ViewerObject;
			PerObjectFreeFormSettings ffs;
			if (vobj == null || !_partsToMove.TryGetValue(vobj, out ffs))
			{
				return;
			}
			activeFreeformingObject = vobj;
			freeFormingActive = true;
			ffs.freeFormHandler.FFStarting(vobj);
			InvokeBeforeSettingsChanged(ffs, vobj);
			ffs.freeFormHandler.FFStarted();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The combination of Ctrl and Shift held now.
		/// </summary>
		private static SelectedSettings SelectedByModifierKeys(System.Windows.Forms.Keys modifiers)
		{
			// Control and Shift are flag bits, so Ctrl+Shift+Alt still gives CTRL_SHIFT and Alt
			// alone gives NO_MODIFIER.
			bool ctrl = (modifiers & System.Windows.Forms.Keys.Control) != 0;
			bool shift = (modifiers & System.Windows.Forms.Keys.Shift) != 0;
			if (ctrl)
			{
				return shift ? SelectedSettings.CTRL_SHIFT : SelectedSettings.CTRL;
			}
			return shift ? SelectedSettings.SHIFT : SelectedSettings.NO_MODIFIER;
		}

		/// <summary>
		/// Chooses the settings by the modifier keys held now and sets them on the viewer, after
		/// BeforeSettingsChange has been told (listeners may still change ffs). A combination in
		/// IgnoredSettings leaves the viewer's settings as they are. With UseGlobalRestrictions the
		/// global settings of the combination are used instead of the object's own. The selected
		/// object is not highlighted while it is being freeformed.
		/// </summary>
		private void InvokeBeforeSettingsChanged(PerObjectFreeFormSettings ffs, ViewerObject vobj)
		{
			// Reads the live modifier state rather than the event arguments, so key and mouse
			// callers pick the same way.
			SelectedSettings selected = SelectedByModifierKeys(System.Windows.Forms.Control.ModifierKeys);
			if (_ignoredSettings != null && _ignoredSettings.Contains(selected))
			{
				return;
			}
			raise_BeforeSettingsChange(vobj, ffs, selected);
			// Global restrictions set up as in the constructor, with Ctrl held, give Rotate
			// whatever the object's own Ctrl variant says.
			PerObjectFreeFormSettings source = (_useGlobalRestrictions && _globalRestrictions != null) ? _globalRestrictions : ffs;
			_viewer.VisualizeSelectedDisabled = true;
			_viewer.FreeformSettings = source.Get(selected);
			GC.KeepAlive(this);
		}

		private void DisableFreeforming()
		{
			// Repeated mouse-ups or focus losses after the end do nothing.
			if (freeFormingActive)
			{
				ViewerObject viewerObject = activeFreeformingObject;
				PerObjectFreeFormSettings value = null;
				if (viewerObject != null && _partsToMove.TryGetValue(viewerObject, out value))
				{
					// FFEnding runs first, while the active object is still recorded.
					value.freeFormHandler.FFEnding(activeFreeformingObject);
				}
				_viewer.VisualizeSelectedDisabled = false;
				FreeformSettings value2 = default(FreeformSettings);
				value2.type = FreeformType.None;
				value2.FixedToFirstObject = true;
				BeforeSettingsChangeHandler beforeSettingsChangeHandler = _beforeSettingsChange;
				if (beforeSettingsChangeHandler != null)
				{
					beforeSettingsChangeHandler(null, null, SelectedSettings.NO_MODIFIER);
				}
				_viewer.FreeformSettings = value2;
				// State is cleared before OnFreeformingEnd, so its listeners see freeforming as
				// inactive.
				freeFormingActive = false;
				activeFreeformingObject = null;
				OnFreeformingEndHandler onFreeformingEndHandler = _onFreeformingEnd;
				if (onFreeformingEndHandler != null)
				{
					onFreeformingEndHandler();
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// Dispose(false) does nothing, so the viewer is not unhooked from a finalizer.
			if (disposing)
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
