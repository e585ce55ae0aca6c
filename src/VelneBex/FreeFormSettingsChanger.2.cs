/*
 * Controls how viewer objects may be freeformed (moved, rotated, scaled) by keeping one
 * PerObjectFreeFormSettings per registered object in _partsToMove, with a FreeformSettings slot
 * for each modifier-key combination. The constructor subscribes to the viewer's key, mouse-up,
 * freeform-movement and lost-focus events, and Dispose removes every object and unsubscribes them
 * again. Set registers an object and hooks its OnMouseDownObject event; while an object is active,
 * key changes look up its settings and pass them to InvokeBeforeSettingsChanged, and each movement
 * goes to that object's IFreeFormHandler. A left mouse-up or loss of focus ends freeforming
 * through DisableFreeforming, which resets the viewer to FreeformType.None and raises
 * BeforeSettingsChange and OnFreeformingEnd.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MelsaRen;

namespace VelneBex
{
    public partial class FreeFormSettingsChanger : IDisposable
    {

        #region for use



        /// <summary>
        /// _viewer must be assigned before AddDelegates, which subscribes to its events. The
        /// default global restrictions start from FFTypeNone and then set Move for no modifier,
        /// Rotate for Ctrl and Scale for Shift, but they are only stored, since
        /// _useGlobalRestrictions starts false.
        /// </summary>
        public FreeFormSettingsChanger(Viewer viewer)
        {
            _viewer = viewer;
            freeFormingActive = false;
            activeFreeformingObject = null;

            AddDelegates();


            // default setting

            PerObjectFreeFormSettings perObjectFreeFormSettings = PerObjectFreeFormSettings.FFTypeNone();
            perObjectFreeFormSettings.noModifierKeySettings.type = FreeformType.Move;
            perObjectFreeFormSettings.ctrlKeySettings.type = FreeformType.Rotate;
            perObjectFreeFormSettings.shiftKeySettings.type = FreeformType.Scale;


            _globalRestrictions = perObjectFreeFormSettings;
            _useGlobalRestrictions = false;

            _ignoredSettings = new List<SelectedSettings>();

            _enabled = true;
        }

        /// <summary>
        /// The keys are copied to a list first because Remove changes _partsToMove, and enumerating
        /// a Dictionary while it changes throws. RemoveDelegates has to run before _viewer is set
        /// to null, because it unsubscribes through _viewer.
        /// </summary>
        private void ReleaseResources()
        {
            foreach (ViewerObject viewerObject in new List<ViewerObject>(_partsToMove.Keys))
            {
                Remove(viewerObject);
            }
            RemoveDelegates();

            // release resources
            activeFreeformingObject = null;
            _globalRestrictions = null;
            _viewer = null;
        }

        #endregion for use


        #region setter_getter

        /// <summary>
        /// All objects receive the same settings instance, so a later change made through Get on
        /// one object also applies to every other object in the collection.
        /// </summary>
        public void Set(ICollection<ViewerObject> objects, PerObjectFreeFormSettings settings)
        {
            foreach (ViewerObject vobj in objects)
            {
                Set(vobj, settings);
            }

            GC.KeepAlive((this));
        }
        /// <summary>
        /// Unlike the overload that takes a PerObjectFreeFormSettings, this one and the next give
        /// each object its own new settings instance.
        /// </summary>
        public void Set(ICollection<ViewerObject> objects, FreeformSettings noModifierKey, FreeformSettings ctrlKey)
        {
            foreach (ViewerObject vobj in objects)
            {
                Set(vobj, noModifierKey, ctrlKey);
            }
            GC.KeepAlive((this));
        }
        public void Set(ICollection<ViewerObject> objects, FreeformSettings settings)
        {
            foreach (ViewerObject vobj in objects)
            {
                Set(vobj, settings);
            }
            GC.KeepAlive((this));
        }
        /// <summary>
        /// The indexer replaces any earlier entry for vobj. Unsubscribing before subscribing means
        /// that calling Set twice on the same object still leaves only one OnMouseDownObject
        /// handler, because removing a handler that is not attached does nothing.
        /// </summary>
        public void Set(ViewerObject vobj, PerObjectFreeFormSettings settings)
        {
            _partsToMove[vobj] = settings;
            vobj.OnMouseDownObject -= OnMouseDownObject;
            vobj.OnMouseDownObject += OnMouseDownObject;

            GC.KeepAlive((this));
        }

        public void Set(ViewerObject vobj, FreeformSettings noModifierKey, FreeformSettings ctrlKey)
        {
            // Shift and Ctrl+Shift get FreeformType.None with FixedToFirstObject set.
            Set(vobj, new PerObjectFreeFormSettings(noModifierKey, ctrlKey));
        }
        public void Set(ViewerObject vobj, FreeformSettings settings)
        {
            // The one settings value is used for all four modifier combinations.
            Set(vobj, new PerObjectFreeFormSettings(settings));
        }

        /// <summary>
        /// Returns null for an object that is not registered; otherwise it returns the stored
        /// instance itself, so changes made to it take effect directly.
        /// </summary>
        public PerObjectFreeFormSettings Get(ViewerObject vobj)
        {
            PerObjectFreeFormSettings perObjectFreeFormSettings = null;
            _partsToMove.TryGetValue(vobj, out perObjectFreeFormSettings);

            GC.KeepAlive((this));
            return perObjectFreeFormSettings;
        }

        /// <summary>
        /// Only when vobj was registered does this end freeforming, and DisableFreeforming ends it
        /// whichever object is currently active, not only vobj.
        /// </summary>
        public void Remove(ViewerObject vobj)
        {
            if (_partsToMove.Remove(vobj))
            {
                DisableFreeforming();
                vobj.OnMouseDownObject -= OnMouseDownObject;
            }

            GC.KeepAlive((this));
        }

        /// <summary>
        /// Has the same removal loop as ReleaseResources but keeps the viewer subscriptions, so the
        /// changer stays usable after Clear.
        /// </summary>
        public void Clear()
        {
            foreach (ViewerObject viewerObject in new List<ViewerObject>(_partsToMove.Keys))
            {
                Remove(viewerObject);
            }
        }

        /// <summary>
        /// Setting false forces the viewer's freeform type to None at once, but does not call
        /// FFEnding or clear freeFormingActive; setting true only restores the flag, which the key
        /// handlers check.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;

                if (value == false)
                {
                    FreeformSettings fs = new FreeformSettings();
                    fs.type = FreeformType.None;
                    fs.FixedToFirstObject = true;
                    _viewer.FreeformSettings = fs;
                }
                GC.KeepAlive((this));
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
        /// Starts with the Move/Rotate/Scale defaults from the constructor and is set to null by
        /// ReleaseResources.
        /// </summary>
        public FreeFormSettingsChanger.PerObjectFreeFormSettings GlobalRestrictions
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
        /// The setter stores the caller's list by reference, so later edits to that list are seen
        /// here.
        /// </summary>
        public List<FreeFormSettingsChanger.SelectedSettings> IgnoredSettings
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
        /// <summary>
        /// Synchronized add and remove lock on this instance, so concurrent subscribers cannot lose
        /// each other's Delegate.Combine result.
        /// </summary>
        public event FreeFormSettingsChanger.OnFreeformingEndHandler OnFreeformingEnd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _onFreeformingEnd = (FreeFormSettingsChanger.OnFreeformingEndHandler)Delegate.Combine(_onFreeformingEnd, value);
                GC.KeepAlive((this));
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _onFreeformingEnd = (FreeFormSettingsChanger.OnFreeformingEndHandler)Delegate.Remove(_onFreeformingEnd, value);
                GC.KeepAlive((this));
            }
        }
        /// <summary>
        /// The field is copied to a local so that a handler removed on another thread between the
        /// null check and the call cannot cause a null invocation.
        /// </summary>
        protected void raise_OnFreeformingEnd()
        {
            FreeFormSettingsChanger.OnFreeformingEndHandler onFreeformingEndHandler = _onFreeformingEnd;
            if (onFreeformingEndHandler != null)
            {
                onFreeformingEndHandler();
            }
        }
        public event FreeFormSettingsChanger.BeforeSettingsChangeHandler BeforeSettingsChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _beforeSettingsChange = (FreeFormSettingsChanger.BeforeSettingsChangeHandler)Delegate.Combine(_beforeSettingsChange, value);
                GC.KeepAlive((this));
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _beforeSettingsChange = (FreeFormSettingsChanger.BeforeSettingsChangeHandler)Delegate.Remove(_beforeSettingsChange, value);
                GC.KeepAlive((this));
            }
        }
        protected void raise_BeforeSettingsChange(ViewerObject value0, FreeFormSettingsChanger.PerObjectFreeFormSettings value1, FreeFormSettingsChanger.SelectedSettings value2)
        {
            FreeFormSettingsChanger.BeforeSettingsChangeHandler beforeSettingsChangeHandler = _beforeSettingsChange;
            if (beforeSettingsChangeHandler != null)
            {
                beforeSettingsChangeHandler(value0, value1, value2);
            }
        }
        #endregion setter_getter


        #region public_ClassesAndInterfaces

        /// <summary>
        /// DisableFreeforming raises this with a null object and null settings and NO_MODIFIER, so
        /// handlers must accept nulls.
        /// </summary>
        public delegate void BeforeSettingsChangeHandler(ViewerObject vobj, PerObjectFreeFormSettings settings, SelectedSettings changedTo);

        public interface IFreeFormHandler
        {
            void FFStarting(ViewerObject vobj);
            void FFStarted();
            /// <summary>
            /// The last parameter is the object the mouse first moved, when vobj differs from it,
            /// following its name.
            /// </summary>
            void FFMoving(ViewerObject vobj, Matrix4 relativeMatrix, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent);
            void FFEnding(ViewerObject vobj);
        }

        public delegate void OnFreeformingEndHandler();

        /// <summary>
        /// Each value selects one of the four FreeformSettings fields through
        /// PerObjectFreeFormSettings.Get.
        /// </summary>
        public enum SelectedSettings
        {
            NO_MODIFIER,
            CTRL,
            SHIFT,
            CTRL_SHIFT
        }
        /// <summary>
        /// Default handler whose callbacks do nothing; they are virtual so a subclass can override
        /// only the ones it needs.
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
        /// Holds one FreeformSettings for each modifier combination plus the IFreeFormHandler
        /// called during freeforming.
        /// </summary>
        public class PerObjectFreeFormSettings
        {

            public FreeformSettings noModifierKeySettings;
            public FreeformSettings ctrlKeySettings;
            public FreeformSettings shiftKeySettings;
            public FreeformSettings ctrlShiftKeySettings;

            public PerObjectFreeFormSettings(FreeformSettings noModifierKey, FreeformSettings ctrlKey, FreeformSettings shiftKey, FreeformSettings ctrlShiftKey)
            {
                noModifierKeySettings = noModifierKey;
                ctrlKeySettings = ctrlKey;
                shiftKeySettings = shiftKey;
                ctrlShiftKeySettings = ctrlShiftKey;
                freeFormHandler = new FreeFormNOPHandler();
            }
            /// <summary>
            /// Ctrl+Shift is set to FreeformType.None with FixedToFirstObject.
            /// </summary>
            public PerObjectFreeFormSettings(FreeformSettings noModifierKey, FreeformSettings ctrlKey, FreeformSettings shiftKey)
            {
                noModifierKeySettings = noModifierKey;
                ctrlKeySettings = ctrlKey;
                shiftKeySettings = shiftKey;
                freeFormHandler = new FreeFormNOPHandler();
                FreeformSettings freeformSettings = new FreeformSettings();
                freeformSettings.FixedToFirstObject = true;
                freeformSettings.type = FreeformType.None;
                ctrlShiftKeySettings = freeformSettings;
            }
            /// <summary>
            /// Shift and Ctrl+Shift both receive the same None settings value built here.
            /// </summary>
            public PerObjectFreeFormSettings(FreeformSettings noModifierKey, FreeformSettings ctrlKey)
            {
                noModifierKeySettings = noModifierKey;
                ctrlKeySettings = ctrlKey;
                freeFormHandler = new FreeFormNOPHandler();
                FreeformSettings freeformSettings = new FreeformSettings();
                freeformSettings.type = FreeformType.None;
                freeformSettings.FixedToFirstObject = true;
                shiftKeySettings = freeformSettings;
                ctrlShiftKeySettings = freeformSettings;
            }
            public PerObjectFreeFormSettings(FreeformSettings settings)
            {
                noModifierKeySettings = settings;
                ctrlKeySettings = settings;
                shiftKeySettings = settings;
                ctrlShiftKeySettings = settings;
                freeFormHandler = new FreeFormNOPHandler();
            }

            /// <summary>
            /// The initializer runs before every constructor body, so the handler is a no-op
            /// handler unless a caller assigns another one, or null.
            /// </summary>
            public IFreeFormHandler freeFormHandler = new FreeFormNOPHandler();

            /// <summary>
            /// The four settings fields keep the default value of FreeformSettings.
            /// </summary>
            public PerObjectFreeFormSettings()
            {
                freeFormHandler = new FreeFormNOPHandler();
            }

            public static PerObjectFreeFormSettings FFTypeNone()
            {
                FreeformSettings freeformNone = new FreeformSettings();
                freeformNone.type = FreeformType.None;
                freeformNone.FixedToFirstObject = true;
                return new PerObjectFreeFormSettings(freeformNone);
            }

            /// <summary>
            /// Returns a reference to the field itself, so for example
            /// Get(SelectedSettings.SHIFT).type = FreeformType.Scale writes shiftKeySettings in
            /// place. NO_MODIFIER, and any value outside the enum, selects noModifierKeySettings.
            /// </summary>
            public ref FreeformSettings Get(SelectedSettings selected)
            {
                switch (selected)
                {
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
        #endregion public_ClassesAndInterfaces


        #region private_methods

        /// <summary>
        /// Only key presses with Ctrl or Shift held count, so pressing a letter alone is ignored.
        /// Key-up has no such check, so releasing any key while enabled re-evaluates the settings.
        /// </summary>
        private void OnViewerKeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Control && !e.Shift)
            {
                GC.KeepAlive((this));
                return;
            }

            PerObjectFreeFormSettings perObjectFreeFormSettings;
            ViewerObject viewerObject = null;
            perObjectFreeFormSettings = null;// to avoid "possibly unassigned" compiler warning

            if (!_enabled)
            {
                GC.KeepAlive((this));
                return;
            }

            viewerObject = null;
            perObjectFreeFormSettings = null;// to avoid  "possibly unassigned" compiler warning

            // Returns false, and nothing happens, when no object is active or the active object
            // has no entry.
            if (FindSettingsFromFreeformObjectsCurrentlyActive(ref viewerObject, ref perObjectFreeFormSettings))
            {
                InvokeBeforeSettingsChanged(perObjectFreeFormSettings, viewerObject);
            }
        }

        private void OnViewerKeyUp(object sender, KeyEventArgs e)
        {
            if (!_enabled)
            {
                GC.KeepAlive((this));
                return;
            }

            PerObjectFreeFormSettings perObjectFreeFormSettings;
            ViewerObject viewerObject = null;
            perObjectFreeFormSettings = null;// to avoid "possibly unassigned" compiler warning

            if (FindSettingsFromFreeformObjectsCurrentlyActive(ref viewerObject, ref perObjectFreeFormSettings))
            {
                InvokeBeforeSettingsChanged(perObjectFreeFormSettings, viewerObject);
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DisableFreeforming();
            }
        }

        /// <summary>
        /// The handler comes from the active object's settings even when vobj is another object
        /// moved with it. The indexer throws KeyNotFoundException if the active object has no entry
        /// in _partsToMove.
        /// </summary>
        private void OnViewerFreeformMovement(ViewerObject vobj, Matrix4 relativeMatrix, ViewerObject vobjThatWasOriginallyMovedByMouseIfDifferent)
        {
            ViewerObject viewerObject = activeFreeformingObject;
            if (viewerObject != null)
            {
                Dictionary<ViewerObject, PerObjectFreeFormSettings> partsToMove = _partsToMove;
                PerObjectFreeFormSettings perObjectFreeFormSettings = partsToMove[viewerObject];
                IFreeFormHandler freeFormHandler = perObjectFreeFormSettings.freeFormHandler;
                freeFormHandler.FFMoving(vobj, relativeMatrix, vobjThatWasOriginallyMovedByMouseIfDifferent);
            }
            GC.KeepAlive((this));
        }

        private void OnLostFocus(object sender, EventArgs e)
        {
            DisableFreeforming();
        }

        /// <summary>
        /// With no active object, vobj is left unchanged and the result is false. With an active
        /// object that is not registered, vobj is still set but ffs is null and the result is
        /// false.
        /// </summary>
        private bool FindSettingsFromFreeformObjectsCurrentlyActive(ref ViewerObject vobj, ref PerObjectFreeFormSettings ffs)
        {
            ViewerObject ffObj = activeFreeformingObject;
            if (ffObj == null)
            {
                return false;
            }

            vobj = ffObj;
            if (_partsToMove.TryGetValue(activeFreeformingObject, out ffs))
            {
                GC.KeepAlive((this));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each subscription here has a matching removal in RemoveDelegates; the viewer is cast to
        /// Control for the standard MouseUp and LostFocus events.
        /// </summary>
        private void AddDelegates()
        {
            _viewer.OnViewerKeyDown += new KeyEventHandler(OnViewerKeyDown);
            _viewer.OnViewerKeyUp += new KeyEventHandler(OnViewerKeyUp);
            ((Control)_viewer).MouseUp += new MouseEventHandler(OnMouseUp);
            _viewer.OnViewerFreeformMovement += new OnViewerFreeformMovementEventHandler(OnViewerFreeformMovement);
            ((Control)_viewer).LostFocus += new EventHandler(OnLostFocus);

            GC.KeepAlive((this));
        }

        private void RemoveDelegates()
        {
            // New delegate instances still remove the earlier subscriptions, because delegates are
            // equal when their target and method match.
            _viewer.OnViewerKeyDown -= new KeyEventHandler(OnViewerKeyDown);
            _viewer.OnViewerKeyUp -= new KeyEventHandler(OnViewerKeyUp);
            ((Control)_viewer).MouseUp -= new MouseEventHandler(OnMouseUp);
            _viewer.OnViewerFreeformMovement -= new OnViewerFreeformMovementEventHandler(OnViewerFreeformMovement);
            ((Control)_viewer).LostFocus -= new EventHandler(OnLostFocus);

            GC.KeepAlive((this));
        }

        /// <summary>
        /// Does nothing unless freeFormingActive is set, so repeated mouse-up or focus-loss events
        /// are harmless. FFEnding runs while activeFreeformingObject is still set.
        /// BeforeSettingsChange is raised before the viewer settings are reset, and both flags are
        /// cleared before OnFreeformingEnd, so its handlers see the idle state and a re-entrant
        /// call returns at once.
        /// </summary>
        private void DisableFreeforming()
        {
            if (freeFormingActive)
            {
                PerObjectFreeFormSettings perObjectFreeFormSettings;
                ViewerObject viewerObject = activeFreeformingObject;
                if (viewerObject != null)
                {
                    perObjectFreeFormSettings = null;
                    if (_partsToMove.TryGetValue(viewerObject, out perObjectFreeFormSettings))
                    {
                        perObjectFreeFormSettings.freeFormHandler.FFEnding(activeFreeformingObject);
                    }
                }
                _viewer.VisualizeSelectedDisabled = false;

                FreeformSettings freeformNone = new FreeformSettings();
                freeformNone.type = FreeformType.None;
                freeformNone.FixedToFirstObject = true;

                FreeFormSettingsChanger.BeforeSettingsChangeHandler beforeSettingsChangeHandler = _beforeSettingsChange;
                if (beforeSettingsChangeHandler != null)
                {
                    beforeSettingsChangeHandler(null, null, SelectedSettings.NO_MODIFIER);
                }

                _viewer.FreeformSettings = freeformNone;

                freeFormingActive = false;
                activeFreeformingObject = null;

                FreeFormSettingsChanger.OnFreeformingEndHandler onFreeformingEndHandler = _onFreeformingEnd;
                if (onFreeformingEndHandler != null)
                {
                    onFreeformingEndHandler();
                }
            }
        }


        #endregion private_methods


        /// <summary>
        /// Only the managed path releases anything; with disposing false nothing is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        /// <summary>
        /// Releases the event subscriptions and registered objects and suppresses finalization for
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize((this));

            GC.KeepAlive((this));
        }



        private List<SelectedSettings> _ignoredSettings;
        private OnFreeformingEndHandler _onFreeformingEnd;
        private BeforeSettingsChangeHandler _beforeSettingsChange;
        /// <summary>
        /// Guards DisableFreeforming; it is cleared there together with activeFreeformingObject.
        /// </summary>
        private bool freeFormingActive;
        /// <summary>
        /// Registry of freeformable objects; each key also has OnMouseDownObject hooked, and
        /// removing a key unhooks it.
        /// </summary>
        private readonly Dictionary<ViewerObject, PerObjectFreeFormSettings> _partsToMove = new Dictionary<ViewerObject, PerObjectFreeFormSettings>();
        /// <summary>
        /// The object currently being freeformed; its settings supply the handler for movement and
        /// for ending.
        /// </summary>
        private ViewerObject activeFreeformingObject;
        private Viewer _viewer;
        private bool _enabled;
        private bool _useGlobalRestrictions;
        private PerObjectFreeFormSettings _globalRestrictions;
    }
}
