using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VelneBex
{
    public partial class ViewerObject : IComparable, IDisposable, INotifyPropertyChanged
    {
        public event OnStopBeforeSerializationEvent OnStopBeforeSerialization
        {
            // Synchronized add and remove lock on this instance, so concurrent subscribers do not
            // lose each other's delegates. The same applies to the other events below.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnStopBeforeSerialization += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnStopBeforeSerialization -= value; }
        }

        protected void raise_OnStopBeforeSerialization()
        {
            // Copy to a temporary variable to be thread-safe.
            OnStopBeforeSerializationEvent onStopBeforeSerialization = m_OnStopBeforeSerialization;
            // A handler removed after the copy was taken is still called once for this raise.
            if (onStopBeforeSerialization != null)
                onStopBeforeSerialization();
        }

        // Called to invoke the OnStopBeforeSerialization event
        public void InvokeOnStopBeforeSerializationEvent()
        {
            // Copy to a temporary variable to be thread-safe.
            OnStopBeforeSerializationEvent onStopBeforeSerialization = m_OnStopBeforeSerialization;
            // Handlers run before the name is recorded. A rename made by a handler while stopping
            // is what gets stored.
            if (onStopBeforeSerialization != null)
                onStopBeforeSerialization();

            // store viewer object name just before serialization and after the stop event
            // was invoked
            m_NameDuringLastSerialization = Name;
        }

        public event OnObject3DReferenceChangedEvent OnObject3DReferenceChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnObject3DReferenceChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnObject3DReferenceChanged -= value; }
        }

        protected void raise_OnObject3DReferenceChanged(ViewerObject value0)
        {
            // Copy to a temporary variable to be thread-safe.
            OnObject3DReferenceChangedEvent onObject3DReferenceChanged = m_OnObject3DReferenceChanged;
            if (onObject3DReferenceChanged != null)
                onObject3DReferenceChanged(value0);
        }

        // Default event invokation method for the OnObject3DReferenceChanged event
        public virtual void InvokeOnObject3DReferenceChanged()
        {
            // Always passes this as the sender. raise_OnObject3DReferenceChanged lets a derived
            // class pass another object.
            OnObject3DReferenceChangedEvent onObject3DReferenceChanged = m_OnObject3DReferenceChanged;
            if (onObject3DReferenceChanged != null)
                onObject3DReferenceChanged(this);
        }
        public event OnUseVertexColoringChangedEvent OnUseVertexColoringChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnUseVertexColoringChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnUseVertexColoringChanged -= value; }
        }

        protected void raise_OnUseVertexColoringChanged(ViewerObject value0)
        {
            // Copy to a temporary variable to be thread-safe.
            OnUseVertexColoringChangedEvent onUseVertexColoringChanged = m_OnUseVertexColoringChanged;
            if (onUseVertexColoringChanged != null)
                onUseVertexColoringChanged(value0);
        }

        // Default event invokation method for the OnUseVertexColoringChanged event
        public virtual void InvokeOnUseVertexColoringChanged()
        {
            // Always passes this as the sender. Being virtual, a derived class can change what is
            // raised.
            OnUseVertexColoringChangedEvent onUseVertexColoringChanged = m_OnUseVertexColoringChanged;
            if (onUseVertexColoringChanged != null)
                onUseVertexColoringChanged(this);
        }

        public event OnVisibilityChangedEvent OnVisibilityChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnVisibilityChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnVisibilityChanged -= value; }
        }

        protected void raise_OnVisibilityChanged(ViewerObject value0)
        {
            // Copy to a temporary variable to be thread-safe.
            OnVisibilityChangedEvent onVisibilityChanged = m_OnVisibilityChanged;
            if (onVisibilityChanged != null)
                onVisibilityChanged(value0);
        }

        public event OnOpacityChangedEventHandler OnOpacityChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnOpacityChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnOpacityChanged -= value; }
        }

        protected void raise_OnOpacityChanged(ViewerObject value0)
        {
            // Copy to a temporary variable to be thread-safe.
            OnOpacityChangedEventHandler onOpacityChanged = m_OnOpacityChanged;
            if (onOpacityChanged != null)
                onOpacityChanged(value0);
        }

        public event OnColorChangedEventHandler OnColorChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnColorChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnColorChanged -= value; }
        }

        protected void raise_OnColorChanged(ViewerObject value0)
        {
            // Copy to a temporary variable to be thread-safe.
            OnColorChangedEventHandler onColorChanged = m_OnColorChanged;
            if (onColorChanged != null)
                onColorChanged(value0);
        }

        public event OnAddObjectToViewerEvent OnAddObjectToViewer
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnAddObjectToViewer += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnAddObjectToViewer -= value; }
        }

        protected void raise_OnAddObjectToViewer(ViewerObject value0)
        {
            // Copy to a temporary variable to be thread-safe.
            OnAddObjectToViewerEvent onAddObjectToViewer = m_OnAddObjectToViewer;
            if (onAddObjectToViewer != null)
                onAddObjectToViewer(value0);
        }

        public event OnRemoveObjectFromViewerEvent OnRemoveObjectFromViewer
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnRemoveObjectFromViewer += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnRemoveObjectFromViewer -= value; }
        }

        protected void raise_OnRemoveObjectFromViewer(ViewerObject value0)
        {
            // Copy to a temporary variable to be thread-safe.
            OnRemoveObjectFromViewerEvent onRemoveObjectFromViewer = m_OnRemoveObjectFromViewer;
            if (onRemoveObjectFromViewer != null)
                onRemoveObjectFromViewer(value0);
        }

        public event OnTruSmileUpdateNeededEventHandler OnTruSmileUpdateNeeded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnTruSmileUpdateNeeded += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnTruSmileUpdateNeeded -= value; }
        }

        protected void raise_OnTruSmileUpdateNeeded(ViewerObject value0)
        {
            // Copy to a temporary variable to be thread-safe.
            OnTruSmileUpdateNeededEventHandler onTruSmileUpdateNeeded = m_OnTruSmileUpdateNeeded;
            if (onTruSmileUpdateNeeded != null)
                onTruSmileUpdateNeeded(value0);
        }
        // Default event invokation method for the OnTruSmileUpdateNeeded event
        public void InvokeOnTruSmileUpdateNeeded()
        {
            // Always passes this as the sender. Unlike the other Invoke methods, this one is not
            // virtual.
            OnTruSmileUpdateNeededEventHandler onTruSmileUpdateNeeded = m_OnTruSmileUpdateNeeded;
            if (onTruSmileUpdateNeeded != null)
                onTruSmileUpdateNeeded(this);
        }

        // event handler for configuration changes of textures for a specific shader texture channel
        public event OnTextureChannelConfigurationChangedEventHandler OnTextureChannelConfigurationChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnTextureChannelConfigurationChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnTextureChannelConfigurationChanged -= value; }
        }

        protected void raise_OnTextureChannelConfigurationChanged(ViewerObject value0, int value1, int value2, bool value3, bool value4)
        {
            // Copy to a temporary variable to be thread-safe.
            OnTextureChannelConfigurationChangedEventHandler onTextureChannelConfigurationChanged = m_OnTextureChannelConfigurationChanged;
            if (onTextureChannelConfigurationChanged != null)
                onTextureChannelConfigurationChanged(value0, value1, value2, value3, value4);
        }

        // Default event invokation method for the OnTextureChannelConfigurationChanged event
        public virtual void InvokeOnTextureChannelConfigurationChanged(int textureChannelId, int textureDimensionIfKnown, bool validTextureAvailable, bool onOff)
        {
            // The channel id, dimension and flags are passed through unchanged, with this as the
            // sender.
            OnTextureChannelConfigurationChangedEventHandler onTextureChannelConfigurationChanged = m_OnTextureChannelConfigurationChanged;
            if (onTextureChannelConfigurationChanged != null)
                onTextureChannelConfigurationChanged(this, textureChannelId, textureDimensionIfKnown, validTextureAvailable, onOff);
        }

        // ------------- OnMeshChanged -------------

        public event OnMeshChangedEvent OnMeshChanged
        {
            // Unlike OnMeshChangedAddEventHandlerIfNotExists, += does not check for duplicates.
            // Adding the same handler twice gives two entries that are notified separately.
            add
            {
                // exit conditions first
                if (value == null)
                    return;
                // Once disposal has started, adds are ignored and the handler is never stored.
                if (IsDisposedViewerObjectOrIsDisposalInProgress)
                    return;
                // The list is created lazily on the first add. A disposed object never gets one,
                // so later calls see null and return early.
                if (m_OnMeshChangedEventHandlerInformation == null)
                {
                    if (m_ViewerObjectDisposed)
                        return;
                    m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
                }

                // All code that changes the handler list locks on the list object itself.
                // Replacing the list field would break that mutual exclusion.
                lock (m_OnMeshChangedEventHandlerInformation)
                {
                    OnMeshChangedEventHandlerInformation newInfo = new OnMeshChangedEventHandlerInformation();
                    newInfo.h = value;
                    // A new entry starts with no custom delay, until
                    // OnMeshChangedHandlerSetSendAgainLaterDelay changes it.
                    newInfo.sendAgainLaterCustomDelay = 0;
                    newInfo.ResetByThisViewerObject(this);  // create a clean state in all variables
                    m_OnMeshChangedEventHandlerInformation.Add(newInfo);
                }
            }
            remove
            {
                // only proceed if valid
                if (value == null)
                    return;
                // Once disposal has started, removals are ignored and the list is left as it is.
                if (IsDisposedViewerObjectOrIsDisposalInProgress)
                    return;

                // exit if there are no event handlers registered
                if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                    return;

                // remove the first event handler with that delegate
                lock (m_OnMeshChangedEventHandlerInformation)
                {
                    for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                    {
                        OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                        // Delegate equality compares method and target, so a new delegate for the
                        // same method and object removes an earlier entry. Only the first match is
                        // removed, so a handler added twice with += needs two removals.
                        if (mi.h.Equals(value))
                        {
                            m_OnMeshChangedEventHandlerInformation.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        // // Wichtig: Diese Funktion muss aufgerufen werden, wenn ein Mesh verändert wurde also mit
        // addOnMeshChangedHandler oder handler.Invoke() wird das gerendert
        // haeufig aufgerufene Funktion, in der differenziert wird, ob das Event direkt raised wird
        // oder man nur in eine action Liste einfuegt. wenn noch nicht geschehen
        public void raise_OnMeshChanged(ViewerObject objThatChanged, bool MeshCoordinateSystemTransformationChanged, bool VertexPositionDataChanged, bool TriangleIndexDataChanged, int MeshChangeIdentifier, ref bool sendLaterAgainPlease)
        {
            // object disposal in progress: Ignore the event!
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            // The objThatChanged needs to be filled in by the caller - this is designed to allow up to
            // ask the child object if sth. inside it changed and it's dependent objects. The child object
            // can in that case call the raise_OnMeshChanged function of each object and can also provide
            // other pointers to objects through which it wants to be informed to!
            if (objThatChanged == null)
                throw new System.NullReferenceException("OnMeshChanged::raised objThatChanged==nullptr");
            // The caller must pass this very instance. Any other object, even an equal one,
            // throws.
            if (!object.ReferenceEquals(objThatChanged, this))
                throw new System.ArgumentException("objThatChanged!=this");

            // The call goes through the virtual InvokeOnOnMeshChangedEventNow, so overrides in
            // derived classes take part.
            objThatChanged.InvokeOnOnMeshChangedEventNow(MeshCoordinateSystemTransformationChanged, VertexPositionDataChanged, TriangleIndexDataChanged, MeshChangeIdentifier, ref sendLaterAgainPlease);
        }

        // add an event handler per add+ command, if the event handler does not exist already.
        public bool OnMeshChangedAddEventHandlerIfNotExists(OnMeshChangedEvent e)
        {
            // exit conditions first
            if (e == null)
                return false;
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return false;
            if (m_OnMeshChangedEventHandlerInformation == null)
            {
                if (m_ViewerObjectDisposed)
                    return false;
                m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
            }

            // check if event handler exists already - add only if it does not exist already!
            bool returnValue = false;
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                // A handler equal to one already in the list (same method and target) makes this
                // return false. Returning from inside the lock releases it.
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    // check if handler is already known!	

                    if (mi.h.Equals(e))
                        return false;
                }

                // if here, event handler was not known yet, so add it
                OnMeshChangedEventHandlerInformation newInfo = new OnMeshChangedEventHandlerInformation();
                newInfo.h = e;
                newInfo.sendAgainLaterCustomDelay = 0;
                // The reset leaves the new entry with no pending change, so it is not notified of
                // changes made before it was added.
                newInfo.ResetByThisViewerObject(this);  // create a clean state in all variables	
                m_OnMeshChangedEventHandlerInformation.Add(newInfo);
                returnValue = true;
            }

            return returnValue;
        }

        // set a custom delay per event delegate with the specific target object!
        public void OnMeshChangedHandlerSetSendAgainLaterDelay(Object targetObject, int delayInMS)
        {
            // object disposal in progress: Ignore the event!
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            // check argument
            if (targetObject == null)
                throw new System.ArgumentException("targetObject");

            // set custom delay additional parameter
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    // check if handler is already known!	
                    if (object.Equals(mi.h.Target, targetObject))
                    {
                        OnMeshChangedEventHandlerInformation m = m_OnMeshChangedEventHandlerInformation[i];
                        m.sendAgainLaterCustomDelay = delayInMS;
                        m_OnMeshChangedEventHandlerInformation[i] = m;
                    }
                }
            }
        }

        // set a custom delay per event by its delegate
        public void OnMeshChangedHandlerSetSendAgainLaterDelay(Delegate myEventHandler, int delayInMS)
        {
            // object disposal in progress: Ignore the event!
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // check argument
            if (myEventHandler == null)
                throw new System.ArgumentException("myEventHandler");

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            // set custom delay additional parameter
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    // check if handler is already known!	
                    if (mi.h.Equals(myEventHandler))
                    {
                        OnMeshChangedEventHandlerInformation m = m_OnMeshChangedEventHandlerInformation[i];
                        m.sendAgainLaterCustomDelay = delayInMS;
                        m_OnMeshChangedEventHandlerInformation[i] = m;
                    }
                }
            }
        }

        public void RemoveOnMeshChangedHandlerByDelegate(System.Delegate myEventHandler)
        {
            // only proceed if valid
            if (myEventHandler == null)
                return;
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            // remove all event handlers with that delegate
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    // check if handler is already known!	
                    if (mi.h.Equals(myEventHandler))
                    {
                        m_OnMeshChangedEventHandlerInformation.RemoveAt(i);
                        // RemoveAt shifts the later entries down. Stepping i back re-examines the
                        // index, so every matching entry is removed, not only the first.
                        i--;
                    }
                }
            }
        }

        public void RemoveOnMeshChangedHandlerByDelegateTargetObject(Object targetObject)
        {
            // only proceed if valid
            if (targetObject == null)
                return;
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            // remove all event handlers with that delegate target
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    // check if handler is already known!	
                    if (object.ReferenceEquals(mi.h.Target, targetObject))
                    {
                        m_OnMeshChangedEventHandlerInformation.RemoveAt(i);
                        // Same index step-back as above; all entries with this target are removed.
                        i--;
                    }
                }
            }
        }

        public void ProcessMeshChangedEvents(bool forceProcessingOfDelayedEvents, bool doNotRaiseEvents)
        {
            // The resend flag from the full overload is dropped, so callers of this overload
            // cannot learn whether a later resend was requested.
            bool iRressEventAgainPlease = false;
            ProcessMeshChangedEvents(forceProcessingOfDelayedEvents, doNotRaiseEvents, ref iRressEventAgainPlease);
        }

        public void ProcessMeshChangedEvents(bool forceProcessingOfDelayedEvents)
        {
            // Events are raised (doNotRaiseEvents is false), and the resend flag is dropped.
            bool iRressEventAgainPlease = false;
            ProcessMeshChangedEvents(forceProcessingOfDelayedEvents, false, ref iRressEventAgainPlease);
        }

        // discard pending action events by their target only
        public void DiscardPendingMeshChangeEvents(Object targetObjectOfDelegate)
        {
            // only proceed if valid
            if (targetObjectOfDelegate == null)
                return;
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            // reset the pending events of all event handlers with that delegate target
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    // check if handler is already known!	
                    if (object.ReferenceEquals(mi.h.Target, targetObjectOfDelegate))
                    {
                        // The reset drops pending notices for this handler without calling it. The
                        // handler stays registered.
                        mi.ResetByThisViewerObject(this);
                        m_OnMeshChangedEventHandlerInformation[i] = mi;
                    }
                }
            }
        }

        // discard pending action events by their delegate
        public void DiscardPendingMeshChangeEvents(Delegate forThisEventHandler)
        {
            // only proceed if valid
            if (forThisEventHandler == null)
                return;
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            // reset the pending events of all event handlers with that delegate
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    // check if handler is already known!	
                    if (mi.h.Equals(forThisEventHandler))
                    {
                        mi.ResetByThisViewerObject(this);
                        m_OnMeshChangedEventHandlerInformation[i] = mi;
                    }
                }
            }
        }

        // discard pending events without raising them as delegate arguments are only processed automatically
        // or when ProcessMeshChangedEvents is called manually
        public void DiscardPendingMeshChangeEvents()
        {
            // object disposal in progress: Ignore the event!
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            // need to flag a reentrant discard pending mesh changed events into next process call
            if (m_ProcessMeshChangedEventsReentrantCount > 0)
            {
                // While a processing pass is running, entries are left untouched and only this
                // flag is set. Clearing them here would change state that the running pass is
                // working through.
                m_ProcessMeshChangedEventsReentrantDiscardPendingMeshChangeEvents = true;
                return;
            }

            // we need to discard everything to get done with this, delegates are called by a custom handler and not always directly
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    mi.ResetByThisViewerObject(this);
                    // Every handler loses its pending notices without being called. Later changes
                    // queue up again from an empty state.
                    m_OnMeshChangedEventHandlerInformation[i] = mi;
                }
            }

            return;
        }

        // event Delegate for internal usage
        public virtual void InvokeOnOnMeshChangedEventNow(bool MeshCoordinateSystemTransformationChanged, bool VertexPositionDataChanged, bool TriangleIndexDataChanged, int MeshChangeIdentifier, ref bool out_sendLaterAgainPleaseHappened)
        {
            // object disposal in progress: Ignore the event!
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;

            // exit if there are no event handlers registered
            if ((m_OnMeshChangedEventHandlerInformation == null) || (m_OnMeshChangedEventHandlerInformation.Count == 0))
                return;

            bool OkToProcessNow = false;
            if (m_ViewerRef != null)
            {
                try
                {
                    // When the viewer needs a cross-thread invoke, the pending flags are only
                    // queued below and processing is left for a later call. The out flag is set to
                    // true so the caller knows to send again from the right thread. If
                    // InvokeRequired throws, the exception is swallowed, OkToProcessNow stays
                    // false, and processing runs immediately on this thread.
                    if (m_ViewerRef.InvokeRequired)
                    {
                        // check for disposal again as invoke required took a long time to evaluate
                        if (IsDisposedViewerObjectOrIsDisposalInProgress)
                            return;

                        out_sendLaterAgainPleaseHappened = true;
                        OkToProcessNow = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            // add all events to the processing queue where the next event invokation instance
            // can be delayed a bit so that slow background procesing of mesh changed events are not flooded with events
            lock (m_OnMeshChangedEventHandlerInformation)
            {
                for (int i = 0; i < m_OnMeshChangedEventHandlerInformation.Count; i++)
                {
                    // Each handler's pending state is updated separately, so a handler that was
                    // reset or added since the last change only sees this change.
                    OnMeshChangedEventHandlerInformation mi = m_OnMeshChangedEventHandlerInformation[i];
                    mi.sendAgainLater = true;
                    // Each raised change sets this to 1, which the existing comment marks as the
                    // undelayed path.
                    mi.sendAgainLaterLastInvocationTime = 1; // standard way to call a mesh changed event - no delays added
                    // Flags are OR-merged into what is already pending, so several changes before
                    // one processing pass reach each handler as a single notice with the union of
                    // flags. Only a reset clears them.
                    mi.MeshCoordinateSystemTransformationChanged = (mi.MeshCoordinateSystemTransformationChanged || (MeshCoordinateSystemTransformationChanged));
                    mi.VertexPositionDataChanged = (mi.VertexPositionDataChanged || (VertexPositionDataChanged));
                    mi.TriangleIndexDataChanged = (mi.TriangleIndexDataChanged || (TriangleIndexDataChanged));
                    // Store the entry back by index. If the entry type is a struct, the list holds
                    // a copy, and edits to mi alone would be lost. The same rule applies to every
                    // write-back below.
                    m_OnMeshChangedEventHandlerInformation[i] = mi;
                }
            }

            // just quickly process all of it
            if (!OkToProcessNow)
            {
                // The out flag is cleared first so it only reports what ProcessMeshChangedEvents
                // sets during this pass.
                out_sendLaterAgainPleaseHappened = false;
                ProcessMeshChangedEvents(true, false, ref out_sendLaterAgainPleaseHappened);
            }

        }

        // get flag if mesh changed events are raised right now - use to avoid raising events again while processing
        public bool IsProcessMeshChangedEventsRunningRightNow
        {
            // The count is above zero for as long as any ProcessMeshChangedEvents call, including
            // a nested one, is on the stack.
            get
            {
                // returns true if process mesh changed events is running right now - thus would prevent attempts
                // to offer later event processing via invoke required that "jumps the queue"
                return (m_ProcessMeshChangedEventsReentrantCount > 0);
            }
        }

        // HasOnMeshChangedEventhandlers
        public bool HasMeshChangedEventHandlers
        {
            // Only the disposed flag is checked, so this can still report handlers while disposal
            // is in progress, although the add and raise paths already refuse.
            get
            {
                // catch potentially disposed object first
                if (m_ViewerObjectDisposed)
                    return false;

                // return true if there are event handlers
                bool bRet;
                if ((m_OnMeshChangedEventHandlerInformation != null) && (m_OnMeshChangedEventHandlerInformation.Count > 0))
                {
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }

                return bRet;
            }
        }
        // Here are functions other code needs that are emulated to keep the same functionality

        public void InvokeOnRemoveObjectFromViewerEvent()
        {
            // Listeners get the visibility notice before the removal notice. Handlers that react
            // to the removal can rely on visibility having been announced first.
            RaiseOnVisibilityChanged();
            RaiseOnRemoveObjectFromViewer();
        }

        public void InvokeOnVisibilityChangedEvent()
        {
            RaiseOnVisibilityChanged();
        }

        public void InvokeOnOpacityChangedEvent()
        {
            // Copy to a temporary variable to be thread-safe.
            OnOpacityChangedEventHandler onOpacityChanged = m_OnOpacityChanged;
            if (onOpacityChanged != null)
                onOpacityChanged(this);
        }

        public void InvokeOnColorChangedEvent()
        {
            // Copy to a temporary variable to be thread-safe.
            OnColorChangedEventHandler onColorChanged = m_OnColorChanged;
            if (onColorChanged != null)
                onColorChanged(this);
        }

		/// <summary>
		/// Informs that the object has been added to the viewer, raising the addition first and then the visibility change.
		/// </summary>
		public void InvokeOnAddObjectToViewerEvent()
		{
			// Addition is raised before visibility, so listeners already know of the object when
			// its visibility change comes.
			RaiseOnAddObjectToViewer();
			RaiseOnVisibilityChanged();
		}


		/// <summary>
		/// True: get: True if the object is added to the viewer, else false.
		/// true: set: add it to the viewer.
		/// false: set: remove it from the viewer.
		/// </summary>
		/// <value></value>
		public bool IsAddedToViewer
		{
			get
			{
				if (m_ViewerRef == null)
					return false;
				return m_ViewerRef.IsAddedObject(this);
			}
			set
			{
				// The state is read first so that adding or removing only happens when it changes.
				// With no viewer, reading gives false and setting to true calls AddObject on a
				// null reference.
				bool wemvalue = IsAddedToViewer;
				if (wemvalue)
				{
					if (value == false)
						m_ViewerRef.RemoveObject(this, false);
				}
				else
				{
					if (value == true)
						m_ViewerRef.AddObject(this);
				}
			}
		}

    }
}
