/*
 * Event plumbing, hierarchy walks and a set of state fields for a viewer object that is
 * serializable, comparable and disposable. The delegate fields behind the events declared here are
 * marked NonSerialized, so subscriptions do not survive serialization. Their add and remove
 * accessors lock on the instance while combining or removing delegates. Each of these events is
 * fired through a protected raise_ method, a public Invoke method, or both, and each reads the
 * field once before calling. The hierarchy properties walk child lists downward breadth-first or
 * follow parent links upward with a step cap. Visibility, point-cloud and outline state are
 * derived from DrawStyle3D, the render effect properties and calls into Module1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;


namespace VelneBex
{
    [Serializable()]
    unsafe public partial class ViewerObject : IComparable, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the combined PropertyChanged handlers; being NonSerialized, a deserialized object
        /// starts with no subscribers.
        /// </summary>
        [NonSerialized()] private PropertyChangedEventHandler propertyChanged;
        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized on an instance accessor locks on this object, so concurrent add and
            // remove calls cannot lose a handler while Combine builds the new delegate;
            // GC.KeepAlive keeps the object reachable until the new value is stored.
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(propertyChanged, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(propertyChanged, value);
                GC.KeepAlive(this);
                return;
            }
        }
        /// <summary>
        /// The field is copied into a local first, so a handler removed on another thread between
        /// the null check and the call cannot cause a null invocation. Being virtual, derived types
        /// can intercept every property notification here.
        /// </summary>
        [SpecialName()] protected virtual void raise_PropertyChanged(object value0, PropertyChangedEventArgs value1)
        {
            PropertyChangedEventHandler a = propertyChanged;
            if (a != null)
            {
                a(value0, value1);
            }
        }
        /// <summary>
        /// Sends this object as sender and the given name as the property name; with no subscribers
        /// nothing happens.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            raise_PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #region Ueberladung fuer Serialisierung
        /// <summary>
        /// The backing field m_Tag is NonSerialized, so whatever is stored here is not carried
        /// through serialization.
        /// </summary>
        public object Tag {
            get => this.m_Tag;
            set => this.m_Tag = value;
        }

        /// <summary>
        /// Undo and redo handlers receive the ViewerObject as their only argument, whether fired
        /// through raise_Backup_OnUndoRedoEvent or InvokeOnBackupUndoRedoEvent.
        /// </summary>
        [NonSerialized()] private OnBackupUndoRedoEventHandler backupUndoRedo;
        public event OnBackupUndoRedoEventHandler Backup_OnUndoRedoEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                backupUndoRedo = (OnBackupUndoRedoEventHandler)Delegate.Combine(backupUndoRedo, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                backupUndoRedo = (OnBackupUndoRedoEventHandler)Delegate.Remove(backupUndoRedo, value);
                GC.KeepAlive(this);
                return;
            }
        }
        /// <summary>
        /// Fires with the object passed in rather than always this one, so a caller can report on
        /// behalf of another object.
        /// </summary>
        [SpecialName()] protected void raise_Backup_OnUndoRedoEvent(ViewerObject value0)
        {
            OnBackupUndoRedoEventHandler a = this.backupUndoRedo;
            if (a != null)
            {
                a.Invoke(value0);
            }
        }
        /// <summary>
        /// Public counterpart of the protected raise method, always passing this object; with no
        /// handlers it does nothing.
        /// </summary>
        public void InvokeOnBackupUndoRedoEvent()
        {
            backupUndoRedo?.Invoke(this);
        }

        [NonSerialized()] private OnBackupStoreDataBeforeEventHandler backupStoreDataBefore;
        public event OnBackupStoreDataBeforeEventHandler Backup_OnBackupStoreDataBeforeEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                backupStoreDataBefore = (OnBackupStoreDataBeforeEventHandler)Delegate.Combine(backupStoreDataBefore, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                backupStoreDataBefore = (OnBackupStoreDataBeforeEventHandler)Delegate.Remove(backupStoreDataBefore, value);
                GC.KeepAlive(this);
                return;
            }
        }
        /// <summary>
        /// Same local snapshot as the other raise methods; the two flags are forwarded by reference
        /// so handler changes reach the caller.
        /// </summary>
        [SpecialName()] protected void raise_Backup_OnBackupStoreDataBeforeEvent(ViewerObject value0, ref bool value1, ref bool value2)
        {
            OnBackupStoreDataBeforeEventHandler a = this.backupStoreDataBefore;
            if (a != null)
            {
                a.Invoke(value0, ref value1, ref value2);
            }
        }
        /// <summary>
        /// Both flags are passed by reference through the whole multicast chain, so each handler
        /// sees the values set by the handlers before it and the caller reads the final state. With
        /// no handlers the flags come back exactly as the caller passed them, so callers must
        /// initialise them.
        /// </summary>
        public void InvokeOnBackupStoreDataBeforeEvent(ref bool out_cancel, ref bool out_forbidMatrix4BackupOnly)
        {
            backupStoreDataBefore?.Invoke(this, ref out_cancel, ref out_forbidMatrix4BackupOnly);
        }

        /// <summary>
        /// Forwards to the two-argument overload, passing false as the second argument.
        /// </summary>
        public void Backup_BindUndoRedoEventHandlersToNativeObject3D(bool onOff)
        {
            Backup_BindUndoRedoEventHandlersToNativeObject3D(onOff, false);
        }

        /// <summary>
        /// Returns the stored binding flag as is; it does not itself check any handler lists.
        /// </summary>
        public bool Backup_HasBindUndoRedoEventHandlersToNativeObject3D()
        {
            return this.m_HasBindUndoRedoEventHandlersToNativeObject3D;
        }
        /// <summary>
        /// Null whenever no handlers are bound; otherwise the stored setting, which can itself
        /// still be null if it was never assigned.
        /// </summary>
        public bool? HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups
        {
            get
            {
                if (!m_HasBindUndoRedoEventHandlersToNativeObject3D)
                    return null;

                return m_HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups;
            }
        }
        #endregion
        #region ObjectHierarchy
        /// <summary>
        /// Breadth-first walk of ChildObjects that does not include this object. listTMP is both
        /// the work queue and the set of objects already seen, so a descendant reachable through
        /// several parents is queued once and loops among descendants end. Null entries are skipped
        /// and never returned. Example: A with children B and C, where B also has child C, yields
        /// B, C for A. Duplicates already present in the direct child list are copied as they are.
        /// </summary>
        public List<ViewerObject> ChildObjectsRecursive
        {
            get
            {
                List<ViewerObject> result = new List<ViewerObject> { };

                {
                    var ChildObjectsRecursive = ChildObjects;
                    if (ChildObjectsRecursive != null && ChildObjectsRecursive.Count > 0)
                    {
                        // A separate list is needed because the loop appends newly found
                        // grandchildren to it while it is iterating by index.
                        List<ViewerObject> listTMP = new List<ViewerObject>();


                        // assign implicitly, but copy explicitly
                        listTMP.AddRange(ChildObjectsRecursive);
                        ViewerObject newObj;
                        // Count is read again on every pass, so entries appended during the loop
                        // are visited in turn, which gives the level-by-level order.
                        for (int i = 0; i < listTMP.Count; i++)
                        {
                            newObj = listTMP[i];
                            if (newObj != null)
                            {
                                // Only a path leading back to this object throws; any other
                                // repeated object is filtered by the Contains check further down.
                                if (ReferenceEquals(newObj, this))
                                    throw new Exception("ChildObjects of " + NameShort + " must not contain itself as object "); // Verhindert eine Endlosschleife
                                result.Add(newObj);
                                var newObjsChildren = newObj.ChildObjects;
                                if (newObjsChildren != null && newObjsChildren.Count > 0)
                                {
                                    foreach (var child in newObjsChildren)
                                    {
                                        // Linear search over everything queued so far; it is what
                                        // keeps an object from being queued, and so returned,
                                        // twice.
                                        if (!listTMP.Contains(child))
                                        {
                                            listTMP.Add(child);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Same breadth-first walk as ChildObjectsRecursive, but following ChildObjectsInAnyViewer
        /// at every level, so the two results differ only where those child lists differ.
        /// </summary>
        public List<ViewerObject> ChildObjectsRecursiveInAnyViewer
        {
            get
            {
                List<ViewerObject> result = new List<ViewerObject> { };

                {
                    var ChildObjectsRecursive = ChildObjectsInAnyViewer;
                    if (ChildObjectsRecursive != null && ChildObjectsRecursive.Count > 0)
                    {
                        List<ViewerObject> listTMP = new List<ViewerObject>();


                        // assign implicitly, but copy explicitly
                        listTMP.AddRange(ChildObjectsRecursive);
                        ViewerObject newObj;
                        for (int i = 0; i < listTMP.Count; i++)
                        {
                            newObj = listTMP[i];
                            if (newObj != null)
                            {
                                if (ReferenceEquals(newObj, this))
                                    throw new Exception("ChildObjects of " + NameShort + " must not contain itself as object "); // Verhindert eine Endlosschleife
                                result.Add(newObj);
                                var newObjsChildren = newObj.ChildObjectsInAnyViewer;
                                if (newObjsChildren != null && newObjsChildren.Count > 0)
                                {
                                    foreach (var child in newObjsChildren)
                                    {
                                        if (!listTMP.Contains(child))
                                        {
                                            listTMP.Add(child);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Gives the argument this object's mesh, not the other way round. If this object has a
        /// mesh, the target receives Module1.aiwk applied to it, together with the caller's
        /// deleteOldMesh; otherwise the target receives 0L with true as the third argument,
        /// whatever deleteOldMesh was. A null target does nothing.
        /// </summary>
        public void SetSharedMesh(ViewerObject objectWithSharedMesh, bool deleteOldMesh)
        {
            if (objectWithSharedMesh is not null)
            {
                if (this is not null && GetMesh() != null)
                    objectWithSharedMesh.SetMesh(Module1.aiwk(GetMesh()), false, deleteOldMesh);
                else
                    objectWithSharedMesh.SetMesh(0L, false, true);
                // Keeps both objects reachable until the SetMesh call has returned.
                GC.KeepAlive(objectWithSharedMesh);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Walks up the parent links starting at the parent, so this object itself is never tested,
        /// and returns the first ancestor contained in the list, or null when none matches. The
        /// counter is tested after each lookup, so at most 1002 ancestors are checked, which also
        /// ends a loop of parents. A null or empty list returns null without walking.
        /// </summary>
        public ViewerObject ChildObjectParentFindFirstInThisList(ICollection<ViewerObject> listToLookThrough, bool inAnyViewer)
        {
            if (listToLookThrough is not null && listToLookThrough.Count > 0)
            {
                ViewerObject vo = this;
                int counter = 0;
                while (true)
                {
                    if (inAnyViewer)
                        vo = vo.ChildObjectParentInAnyViewer;
                    else
                        vo = vo.ChildObjectParent;
                    if (vo is null)
                        break;
                    if (listToLookThrough.Contains(vo))
                        return vo;
                    if (counter++ > 1000) // max. 1000 levels.... don't expect so many
                        break;
                }
                GC.KeepAlive(this);
                return null;
            }
            GC.KeepAlive(this);
            return null;
        }
        /// <summary>
        /// Ancestors nearest first: parent, grandparent, up to the root. The cap is tested after
        /// each Add, so the list holds at most 1002 entries, which also ends a parent chain that
        /// loops back on itself. Example: for C under B under A, the result is B, A.
        /// </summary>
        public List<ViewerObject> ChildObjectParentsRecursive
        {
            get
            {
                List<ViewerObject> l = new List<ViewerObject>();
                int counter = 0;
                var cop = ChildObjectParent;
                if (cop is not null)
                {
                    do
                    {
                        l.Add(cop);
                        if (counter++ > 1000) // max. 1000 levels.... don't expect so many
                            break;
                        cop = cop.ChildObjectParent;
                    }
                    while (cop is not null);
                }
                GC.KeepAlive(this);
                return l;
            }
        }

        /// <summary>
        /// Same upward walk as ChildObjectParentsRecursive, but following
        /// ChildObjectParentInAnyViewer at each step.
        /// </summary>
        public List<ViewerObject> ChildObjectsParentsRecursiveInAnyViewer
        {
            get
            {
                List<ViewerObject> l = new List<ViewerObject>();
                int counter = 0;
                var cop = ChildObjectParentInAnyViewer;
                if (cop is not null)
                {
                    do
                    {
                        l.Add(cop);
                        if (counter++ > 1000) // max. 1000 levels.... don't expect so many
                            break;
                        cop = cop.ChildObjectParentInAnyViewer;
                    }
                    while (cop is not null);
                }
                GC.KeepAlive(this);
                return l;
            }
        }
        #endregion
        #region Properties
        #region public Properties
        /// <summary>
        /// The setter only acts on a real change. Nullable.Equals treats two nulls as equal and
        /// null as different from false, so assigning null over false still calls
        /// updateIlluminationColorToObject3d(false).
        /// </summary>
        public virtual bool? IsFreeformingDisallowedGrayOutEnabled
        {
            get
            {
                return this._IsFreeformingDisallowedGrayOutEnabled;
            }

            set
            {
                if (!Nullable.Equals(value, _IsFreeformingDisallowedGrayOutEnabled))
                {
                    _IsFreeformingDisallowedGrayOutEnabled = value;
                    updateIlluminationColorToObject3d(false);
                }
            }
        }

        /// <summary>
        /// By default all ViewerObjects are serialized. Overwrite this property to return True and this ViewerObject will be ignored when serializing the viewer.
        /// </summary>
        /// <returns>True, the ViewerObject will not be serialized.</returns>
        public virtual bool SerializationDisabled
        {
            // IsDefined with inherit true also matches types derived from a class carrying
            // IgnoreTypeInSerialization. The attribute always wins over the stored field, so such
            // types cannot be re-enabled through m_SerializationDisabled.
            get
            {
                if (GetType().IsDefined(typeof(IgnoreTypeInSerialization), true))
                {
                    if (!m_SerializationDisabled)
                        m_SerializationDisabled = true; // ensures that m_SerializationDisabled is really set => and not irritating anymore.
                    return true; // types which are marked as IgnoreTypeInSerialization are the highest level... when they are IgnoreTypeInSerialization
                }
                return m_SerializationDisabled;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// A public delegate field rather than an event, so any caller can invoke it or replace all
        /// handlers by assignment; it is NonSerialized like the event fields.
        /// </summary>
        [NonSerialized()] public OnApplyTransformationToMeshEvent OnApplyTransformationToMesh;

        /// <summary>
        /// Virtual, so derived types can react to a transformation being applied to the mesh; with
        /// no handlers it only keeps this object reachable.
        /// </summary>
        public virtual void InvokeOnApplyTransformationToMesh(ViewerObject objThatChanged, Matrix4 transformationMatrixThatIsAppliedToMesh)
        {
            OnApplyTransformationToMesh?.Invoke(objThatChanged, transformationMatrixThatIsAppliedToMesh);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Handlers receive the ViewerObject whose render effect changed.
        /// </summary>
        [NonSerialized()] private OnRenderEffectChangedEventHandler renderEffectChanged;
        public event OnRenderEffectChangedEventHandler OnRenderEffectChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                renderEffectChanged = (OnRenderEffectChangedEventHandler)Delegate.Combine(renderEffectChanged, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                renderEffectChanged = (OnRenderEffectChangedEventHandler)Delegate.Remove(renderEffectChanged, value);
                GC.KeepAlive(this);
                return;
            }
        }
        /// <summary>
        /// Snapshot-then-call pattern as above; unlike InvokeOnRenderEffectChanged it does not also
        /// fire the visibility notification.
        /// </summary>
        [SpecialName()] protected void raise_OnRenderEffectChanged(ViewerObject value0)
        {
            OnRenderEffectChangedEventHandler a = this.renderEffectChanged;
            if (a != null)
            {
                a(value0);
            }
        }
        /// <summary>
        /// Always followed by the visibility notification, so visibility listeners hear of every
        /// render effect change even when no render-effect handler is attached.
        /// </summary>
        public void InvokeOnRenderEffectChanged()
        {
            renderEffectChanged?.Invoke(this);

            InvokeOnVisibilityChangedEvent();
        }

        [NonSerialized()] private OnSerializeMelsaRenNativesEvent serializeMelsaRenNatives;
        public event OnSerializeMelsaRenNativesEvent OnSerializeMelsaRenNatives
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                serializeMelsaRenNatives = (OnSerializeMelsaRenNativesEvent)Delegate.Combine(serializeMelsaRenNatives, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                serializeMelsaRenNatives = (OnSerializeMelsaRenNativesEvent)Delegate.Remove(serializeMelsaRenNatives, value);
                GC.KeepAlive(this);
                return;
            }
        }
        /// <summary>
        /// The pointer parameters make these methods usable only in unsafe context; the pointers
        /// are handed to the handlers as they are.
        /// </summary>
        [SpecialName()] protected void raise_OnSerializeMelsaRenNatives(MelsaRen.ISerializationInfo* value0, MelsaRen.ISerializationObject* value1)
        {
            OnSerializeMelsaRenNativesEvent a = this.serializeMelsaRenNatives;
            if (a != null)
            {
                a(value0, value1);
            }
        }
        public void InvokeOnSerializeMelsaRenNatives(MelsaRen.ISerializationInfo* pInfo, MelsaRen.ISerializationObject* pNativeViewerObjectSerialized)
        {
            serializeMelsaRenNatives?.Invoke(pInfo, pNativeViewerObjectSerialized);
        }

        [NonSerialized()] private OnDeserializeMelsaRenNativesEvent deserializeMelsaRenNatives;
        public event OnDeserializeMelsaRenNativesEvent OnDeserializeMelsaRenNatives
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                deserializeMelsaRenNatives = (OnDeserializeMelsaRenNativesEvent)Delegate.Combine(deserializeMelsaRenNatives, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                deserializeMelsaRenNatives = (OnDeserializeMelsaRenNativesEvent)Delegate.Remove(deserializeMelsaRenNatives, value);
                GC.KeepAlive(this);
                return;
            }
        }
        [SpecialName()] protected void raise_OnDeserializeMelsaRenNatives(MelsaRen.ISerializationInfo* value0, MelsaRen.ISerializationObject* value1)
        {
            OnDeserializeMelsaRenNativesEvent a = this.deserializeMelsaRenNatives;
            if (a != null)
            {
                a(value0, value1);
            }
        }
        /// <summary>
        /// m_ViewerRef is NonSerialized, so it is set here before the handlers run, letting them
        /// reach the viewer while the native data is read.
        /// </summary>
        public void InvokeOnDeserializeMelsaRenNatives(Viewer viewer, MelsaRen.ISerializationInfo* pInfo, MelsaRen.ISerializationObject* pNativeViewerObjectDeserialized)
        {
            m_ViewerRef = viewer;
            deserializeMelsaRenNatives?.Invoke(pInfo, pNativeViewerObjectDeserialized);
        }

        [NonSerialized()] private OnRestartAfterDeserializationEvent restartAfterDeserialization;
        public event OnRestartAfterDeserializationEvent OnRestartAfterDeserialization
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                restartAfterDeserialization = (OnRestartAfterDeserializationEvent)Delegate.Combine(restartAfterDeserialization, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                restartAfterDeserialization = (OnRestartAfterDeserializationEvent)Delegate.Remove(restartAfterDeserialization, value);
                GC.KeepAlive(this);
                return;
            }
        }
        /// <summary>
        /// Parameterless handlers; the snapshot keeps a concurrent remove from breaking the call.
        /// </summary>
        [SpecialName()] protected void raise_OnRestartAfterDeserialization()
        {
            OnRestartAfterDeserializationEvent a = this.restartAfterDeserialization;
            if (a != null)
            {
                a();
            }
        }
        /// <summary>
        /// Virtual, unlike the serialization counterpart, so derived types can extend the restart
        /// after deserialization.
        /// </summary>
        public virtual void InvokeOnRestartAfterDeserialization()
        {
            restartAfterDeserialization?.Invoke();
        }

        [NonSerialized()] private OnRestartAfterSerializationEvent restartAfterSerialization;
        public event OnRestartAfterSerializationEvent OnRestartAfterSerialization
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                restartAfterSerialization = (OnRestartAfterSerializationEvent)Delegate.Combine(restartAfterSerialization, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                restartAfterSerialization = (OnRestartAfterSerializationEvent)Delegate.Remove(restartAfterSerialization, value);
                GC.KeepAlive(this);
                return;
            }
        }
        [SpecialName()] protected void raise_OnRestartAfterSerialization()
        {
            OnRestartAfterSerializationEvent a = this.restartAfterSerialization;
            if (a != null)
            {
                a();
            }
        }
        public void InvokeOnRestartAfterSerialization()
        {
            restartAfterSerialization?.Invoke();
        }
        [NonSerialized()] private OnStopBeforeSerializationEvent stopBeforeSerialization;
        public event OnStopBeforeSerializationEvent OnStopBeforeSerialization
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                stopBeforeSerialization = (OnStopBeforeSerializationEvent)Delegate.Combine(stopBeforeSerialization, value);
                GC.KeepAlive(this);
                return;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                stopBeforeSerialization = (OnStopBeforeSerializationEvent)Delegate.Remove(stopBeforeSerialization, value);
                GC.KeepAlive(this);
                return;
            }
        }
        [SpecialName()] protected void raise_OnStopBeforeSerialization()
        {
            OnStopBeforeSerializationEvent a = this.stopBeforeSerialization;
            if (a != null)
            {
                a();
            }
        }
        /// <summary>
        /// The name is recorded after the handlers have run, so a rename done by a handler is the
        /// value stored in m_NameDuringLastSerialization.
        /// </summary>
        public void InvokeOnStopBeforeSerializationEvent()
        {
            stopBeforeSerialization?.Invoke();

            m_NameDuringLastSerialization = this.Name;
        }

        [NonSerialized()] private OnObject3DReferenceChangedEvent object3DReferenceChanged;
        /// <summary>
        /// Virtual; passes this object to the handlers.
        /// </summary>
        public virtual void InvokeOnObject3DReferenceChanged()
        {
            object3DReferenceChanged?.Invoke(this);
        }

        [NonSerialized()] private OnUseVertexColoringChangedEvent useVertexColoringChanged;
        [NonSerialized()] private OnVisibilityChangedEvent visibilityChanged;
        [NonSerialized()] private OnOpacityChangedEventHandler opacityChanged;
        [NonSerialized()] private OnColorChangedEventHandler colorChanged;
        [NonSerialized()] private OnAddObjectToViewerEvent addObjectToViewer;
        [NonSerialized()] private OnRemoveObjectFromViewerEvent removeObjectFromViewer;
        [NonSerialized()] private OnTruSmileUpdateNeededEventHandler truSmileUpdateNeeded;
        [NonSerialized()] private OnTextureChannelConfigurationChangedEventHandler textureChannelConfigurationChanged;
        /// <summary>
        /// Public field with no change notification of its own.
        /// </summary>
        public bool UseVertexColoringAllowUserChangeInContextMenu;
        [NonSerialized()] private OnViewerObjectSelectedEvent viewerObjectSelected;
        private OnPickableChangedEvent pickableChanged;
        private OnMouseInOutEvent mouseInOut;
        [NonSerialized()] private OnMouseEnterObjectEvent mouseEnterObject;
        [NonSerialized()] private OnMouseLeaveObjectEvent mouseLeaveObject;
        [NonSerialized()] private OnMouseMoveOverObjectEvent mouseMoveOverObject;
        [NonSerialized()] private OnMouseDownObjectEvent mouseDownObject;
        [NonSerialized()] private OnMouseUpObjectEvent mouseUpObject;
        [NonSerialized()] private OnViewerObjectLocationChangedEvent viewerObjectLocationChanged;
        [NonSerialized()] private OnSaveToFileByUserQueryMatrixEventHandler saveToFileByUserQueryMatrix;
        #endregion
        #endregion


        #region public Methoden

        /// <summary>
        /// Public static message text used for the shared-property error.
        /// </summary>
        public static string SharedObjectSetsPropertyOfReferenceObjectError = "SharedObject sets Property of ReferenceObject. You must not change Property values of ReferenceObject, as this overwrites Property values for all SharedObjects!";

        public WeakReferenceT<ViewerObject> m_SharedPropertyReferenceObject;
        #endregion

        #region IReferenceCountable
        public GetContextMenuStripContentEvent GetContextMenuStripContent;
        #endregion

        #region IObject3DContainer
        [NonSerialized()] public string LastNameDuringRendering;

        private bool m_IsSelected;
        private bool m_dontCreateContextMenuEntry;
        private Vec3 m_LastMousePositionOnObject;
        private string m_NameDuringLastSerialization;
        private bool m_IlluminationEnabled;
        private Color m_IlluminationColorSelectedAdd;
        private Color m_IlluminationColorPickableAdd;
        private Color m_IlluminationColorBusyAdd;
        private Color m_IlluminationColorUserInteractionAdd;
        private Color m_IlluminationColorNotPickableSubtract;
        private Color m_IlluminationColorFreeformingAllowedAdd;
        private Color m_IlluminationColorMouseOverAdd;
        /// <summary>
        /// NonSerialized, so these counters are not written out with the object.
        /// </summary>
        [NonSerialized()] private InterlockedInteger m_DisappearLock;
        [NonSerialized()] private InterlockedInteger m_IlluminationAcquiration_Busy;
        [NonSerialized()] private InterlockedInteger m_IlluminationAcquiration_UserInteraction;
        [NonSerialized()] private InterlockedInteger m_IlluminationAcquiration_Clickable;
        [NonSerialized()] private InterlockedInteger m_IlluminationAcquiration_NotClickable;
        [NonSerialized()] private InterlockedInteger m_IlluminationAcquiration_FreeformLike;
        private double m_IlluminationFactorOnMouseOver;
        private bool m_MouseOnObject;
        private bool m_IsMouseCollider;
        private bool m_IsMouseCollider_IfNothingElseIsUnderMouse;
        private ViewerObjectType m_Type;
        private int m_ViewerObjectID;

        /// <summary>
        /// NonSerialized; InvokeOnDeserializeMelsaRenNatives assigns it again during native
        /// deserialization.
        /// </summary>
        [NonSerialized()] private Viewer m_ViewerRef;
        private bool m_WasAddedToViewerOnSerialization;
        private bool m_ViewerObjectDisposed;
        [NonSerialized()] private InterlockedInteger m_ViewerObjectIsDisposing;
        private string m_NameShort;
        private bool m_OpacityIsFixedForUsers;
        [NonSerialized()] private EventHandler genericEventHandler;
        private Nullable<bool> _TextureLightInfluenceUserChangableOverwrite;
        private DateTime m_ObjectCreationTime;
        #endregion

        #region DestroyViewerObject
        /// <summary>
        /// Static and readonly, so a single list is shared by every ViewerObject instance.
        /// </summary>
        private static readonly List<ViewerObject> m_DisappearedViewerObjects = new List<ViewerObject>();

        /// <summary>
        /// Null means no explicit setting has been made; the property setter compares against it
        /// with Nullable.Equals.
        /// </summary>
        [NonSerialized()] private bool? _IsFreeformingDisallowedGrayOutEnabled = null;

        #endregion
        #region Serialisierung
        private bool m_SerializationDisabled;
        #endregion
        #region VisibleFalseMeansDrawStyle3DHidden
        private DrawStyle3D? m_VisibleFalseMeansDrawStyle3DHidden = null;
        /// <summary>
        /// The setter captures Visible first, stores the new hidden style, then reapplies that
        /// earlier visibility under the new style, and raises the visibility and opacity
        /// notifications only if Visible ends up different. Setting null leaves DrawStyle3D
        /// untouched.
        /// </summary>
        public DrawStyle3D? VisibleFalseMeansDrawStyle3DHidden
        {
            get
            {
                return m_VisibleFalseMeansDrawStyle3DHidden;
            }

            set
            {
                bool wasVis = this.Visible;
                m_VisibleFalseMeansDrawStyle3DHidden = value;
                DoVisibleFalseMeansDrawStyle3DHiddenInternalUpdate(wasVis); // new vis set...
                if (Visible != wasVis)
                {
                    RaiseOnVisibilityChanged();
                    opacityChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// With no hidden style set, nothing changes. Example with Points as the hidden style: when
        /// assumed visible, an object drawn as Points is switched to TriangleMesh, not back to
        /// whatever style it had before; when assumed hidden, any other style is replaced by
        /// Points.
        /// </summary>
        public void DoVisibleFalseMeansDrawStyle3DHiddenInternalUpdate(bool assumeThisVisibility)
        {
            if (m_VisibleFalseMeansDrawStyle3DHidden is not null)
            {
                if (assumeThisVisibility)
                {
                    if (DrawStyle3D == m_VisibleFalseMeansDrawStyle3DHidden.Value)
                        DrawStyle3D = DrawStyle3D.TriangleMesh;
                }
                else
                {
                    if (DrawStyle3D != m_VisibleFalseMeansDrawStyle3DHidden.Value)
                        DrawStyle3D = m_VisibleFalseMeansDrawStyle3DHidden.Value;
                }
            }

            GC.KeepAlive(this);
        }
        #endregion

        #region Outline
        /// <summary>
        /// True only when the bit with value 4 is set in Module1.akgp(), the render effect is
        /// enabled and its name is exactly "Outline", compared case-sensitively. Example: akgp()
        /// returning 6 passes the mask, returning 3 does not, and then the result is false whatever
        /// the render effect is.
        /// </summary>
        public bool Outline
        {
            get
            {
                if ((Module1.akgp() & 4ul) != 0ul) // ist das gesetzt... so ist Outline mit verbunden
                {
                    if (RenderEffectEnabled && RenderEffectName == "Outline")
                    {
                        GC.KeepAlive(this);
                        return true;
                    }
                    GC.KeepAlive(this);
                    return false;
                }

                GC.KeepAlive(this);
                return false;
            }
        }
        #endregion
        #region public Eigenschaften
        #region PointCloud

        /// <summary>
        /// Setting false always yields TriangleMesh, so an object drawn in any other style is
        /// switched to TriangleMesh as well, even if it was never a point cloud.
        /// </summary>
        public bool PointCloud
        {
            get
            {
                return (DrawStyle3D == DrawStyle3D.Points);
            }

            set
            {
                if (value == true)
                {
                    DrawStyle3D = DrawStyle3D.Points;
                }
                else
                {
                    DrawStyle3D = DrawStyle3D.TriangleMesh;
                }
            }
        }
        #endregion
        #endregion
        #region RenderLock, RenderLockTimeout
        /// <summary>
        /// With throwOnTimeout false, only TimeoutException is caught and null returned, so callers
        /// must check for null; any other exception from the RenderLock constructor still
        /// propagates.
        /// </summary>
        public virtual RenderLock GetRenderLock(int timeout, bool throwOnTimeout)
        {
            if (throwOnTimeout)
            {
                return new RenderLock(this, timeout);
            }
            else
            {
                try
                {
                    return new RenderLock(this, timeout);
                }
                catch (TimeoutException)
                {
                }
            }

            return null;
        }

        #region IsRenderLockActive
        /// <summary>
        /// With no mesh it returns RenderLockNotActive without calling Module1.akio; otherwise the
        /// integer from akio is cast straight to the flags enum.
        /// </summary>
        public IsRenderLockActiveFlags IsRenderLockActive
        {
            get
            {
                var mesh = GetMesh();
                if (mesh == null)
                    return IsRenderLockActiveFlags.RenderLockNotActive;

                var result = Module1.akio(mesh);
                GC.KeepAlive(this);
                return (IsRenderLockActiveFlags)result;
            }
        }
        #endregion

        #endregion
        #region private sonstigeHelfer
        #region VisibilityGroup
        private string m_VisibilityGroupName;
        private Nullable<System.Drawing.Color> m_VisibilityGroupColor;
        #endregion

        private ValueType m_RenderMaterial_IsSelected;
        private ValueType m_RenderMaterial_FreeformingAllowed;
        private RenderMaterial m_RenderMaterial;

        /// <summary>
        /// NonSerialized, so it is not written out with the object.
        /// </summary>
        [NonSerialized()] private string m_renderEffectBeforeOutline;

        private string m_ContextMenu_OnMethod_ButtonName;

        /// <summary>
        /// NonSerialized, so it is not written out with the object.
        /// </summary>
        [NonSerialized()] private object m_MultiThreadModificationLockObject;

        [NonSerialized()] private long m_LastMemoryPressure;
        #endregion
        #region IViewerObject<ViewerObject>
        private List<ViewerObjectEventRouter> m_ViewerObjectEventRouter;
        #endregion

        #region NativViewerObjectSerialization
        [NonSerialized()] private InterlockedInteger m_processMeshChangedDisableLockCount;
        #endregion

        #region ThreadSafety
        [NonSerialized()] private bool m_ProcessMeshChangedEventsReentrantDiscardPendingMeshChangeEvents;
        #endregion

        #region Forms
        [NonSerialized()] private InterlockedInteger m_RenderEffectDisabledLock;
        #endregion


        /// <summary>
        /// Backing field for Tag; NonSerialized, so it is not written out with the object.
        /// </summary>
        [NonSerialized()] private object m_Tag;

        #region Backup
        private Nullable<AdditionalVertexDataFlags> m_BackupAdditionalVertexDataFlags;

        [NonSerialized()] private InterlockedInteger m_backup_TemporarilyDisabledLock;
        #endregion

        #region OwnBackupManagerAccess
        [NonSerialized()] unsafe private MelsaRen.ViewerObjectBackupManagerInterfaceCallbackInterface* m_pViewerObjectBackupManagerInterfaceCallbackInterface;
        #endregion

        #region Form/Backup_HasBindUndoRedoEventHandlersToNativeObject3D
        /// <summary>
        /// Read by Backup_HasBindUndoRedoEventHandlersToNativeObject3D and by the nullable property
        /// above; the second field decides that property's value only while this one is true.
        /// </summary>
        private bool m_HasBindUndoRedoEventHandlersToNativeObject3D;
        private Nullable<bool> m_HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups = null;
        #endregion

        #region im Viewer -> OnMeshChange, OnRenderEffectChanged,...
        /// <summary>
        /// NonSerialized, so this list is not written out with the object.
        /// </summary>
        [NonSerialized()] private List<OnMeshChangedEventHandlerInformation> m_OnMeshChangedEventHandlerInformation;

        [NonSerialized()] private int m_ProcessMeshChangedEventsReentrantCount;
        #endregion
    }
}
