/*
 * Manages the managed side of a viewer object that wraps native mesh data through unsafe pointers.
 * It covers property-change notification, backup and undo event hooks, breadth-first traversal of
 * child objects, walks up parent chains, handing a mesh to another object, visibility and
 * draw-style mapping, outline and point-cloud queries, render locks, and serialization lifecycle
 * events. Most raise and Invoke members copy the delegate into a local, then call it only if it is
 * non-null. Many members end with GC.KeepAlive(this), so the object stays reachable until native
 * work obtained through it has finished. Fields marked NonSerialized, such as events, counters and
 * the viewer reference, are left out of serialized state and come back at their default values.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace VelneBex
{
    [Serializable]
    public partial class ViewerObject : IComparable, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// A public delegate field rather than an event, so outside code can assign, replace or
        /// invoke it directly. InvokeOnApplyTransformationToMesh reads it, and NonSerialized keeps
        /// its subscribers out of serialized state.
        /// </summary>
        [NonSerialized]
        public OnApplyTransformationToMeshEvent OnApplyTransformationToMesh;

        #region INotifyPropertyChanged Members
        /// <summary>
        /// The field: target applies NonSerialized to the compiler-generated backing field of the
        /// event, so subscribers are not serialized along with the object.
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual so derived types can intercept notification. The ?. operator reads the delegate
        /// once, so the call still works if a handler unsubscribes concurrently.
        /// </summary>
        protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e){ 
            PropertyChanged?.Invoke(sender, e); 
        }

        /// <summary>
        /// The sender is always this, and info becomes PropertyName in the event args.
        /// </summary>
        public void OnPropertyChanged(string info) { raise_PropertyChanged(this, new PropertyChangedEventArgs(info)); }
        #endregion

        /// <summary>
        /// Holds caller-defined data only. Because it is NonSerialized, it comes back null after a
        /// serialization round trip.
        /// </summary>
        [NonSerialized]
        object m_Tag;
        public object Tag
        {
            get { return m_Tag; }
            set{ m_Tag = value; }
        }

        #region Backup 
        #region code to delegate backup and restore/undo processing to unmanaged code
        /// <summary>
        /// Raw native pointer that starts as null. It is excluded from serialization because a
        /// pointer value has no meaning once restored elsewhere.
        /// </summary>
        [NonSerialized]
        unsafe MelsaRen.ViewerObjectBackupManagerInterfaceCallbackInterface* m_pViewerObjectBackupManagerInterfaceCallbackInterface = null;
        #endregion

        [field: NonSerialized]
        public event OnBackupUndoRedoEventHandler Backup_OnUndoRedoEvent;
        /// <summary>
        /// Passes on the object it is given rather than this, so the event can report a different
        /// object as the one that changed.
        /// </summary>
        protected void raise_Backup_OnUndoRedoEvent(ViewerObject _)
        {
            // The snapshot in a local means a handler removed on another thread between the null
            // check and the call cannot cause a NullReferenceException.
            OnBackupUndoRedoEventHandler invoker = Backup_OnUndoRedoEvent;
            if (invoker != null) invoker(_);
        }

        /// <summary>
        /// This is the FORCING method. To fire the event even when Backup_Disable* is set. NOT recommended unless sure if needed.
        /// Method Backup_Creation should be usually prefered and is the default for calling this event
        /// </summary>
        public void InvokeOnBackupUndoRedoEvent()
        {
            // Raises the event with this as the argument and checks no state of the object before
            // doing so. Only the subscriber list decides whether anything runs.
            OnBackupUndoRedoEventHandler invoker = Backup_OnUndoRedoEvent;
            if (invoker != null) invoker(this);
        }

        [field: NonSerialized]
        public event OnBackupStoreDataBeforeEventHandler Backup_OnBackupStoreDataBeforeEvent;
        /// <summary>
        /// The ref flags are passed straight through, so any value a handler writes reaches the
        /// caller of this method.
        /// </summary>
        protected void raise_Backup_OnBackupStoreDataBeforeEvent(ViewerObject _1, ref bool _2, ref bool _3)
        {
            OnBackupStoreDataBeforeEventHandler invoker = Backup_OnBackupStoreDataBeforeEvent;
            if (invoker != null) invoker(_1, ref _2, ref _3);
        }

        /// <summary>
        /// Both flags are in/out: the caller sets the starting values and every handler in the
        /// multicast chain gets the same ref. For example, if out_cancel starts false and the first
        /// handler sets it true, the second handler sees true and so does the caller. With no
        /// subscribers, both flags come back unchanged.
        /// </summary>
        public void InvokeOnBackupStoreDataBeforeEvent(ref bool out_cancel, ref bool out_forbidMatrix4BackupOnly)
        {
            OnBackupStoreDataBeforeEventHandler invoker = Backup_OnBackupStoreDataBeforeEvent;
            if (invoker != null) invoker(this, ref out_cancel, ref out_forbidMatrix4BackupOnly);
        }
        /// <summary>
        /// Shortcut for the two-argument overload, with the second argument fixed to false.
        /// </summary>
        public void Backup_BindUndoRedoEventHandlersToNativeObject3D(bool onOff)
        {
            Backup_BindUndoRedoEventHandlersToNativeObject3D(onOff, false);
        }

        /// <summary>
        /// Returns the stored binding flag as is. This method never changes it.
        /// </summary>
        public bool Backup_HasBindUndoRedoEventHandlersToNativeObject3D()
        {
            return m_HasBindUndoRedoEventHandlersToNativeObject3D;
        }
        /// <summary>
        /// Three-state result. It is null whenever the handlers are not bound, whatever is stored.
        /// When they are bound it returns the stored nullable, which may itself be null. For
        /// example, bound with a stored false gives false; not bound with a stored true gives null.
        /// </summary>
        public bool? HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups
        {
            get
            {
                if (false == m_HasBindUndoRedoEventHandlersToNativeObject3D)
                {
                    return null;
                }
                return this.m_HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups;
            }
        }
        #endregion Backup
        
        #region ChildObjects
        /// <summary>
        /// Breadth-first list of all descendants through ChildObjects, nearest first, with each
        /// object added at most once. For example, if A has children B and C, and B has children C
        /// and D, the worklist becomes [B, C, D] and the result for A is B, C, D. The Contains
        /// check keeps cycles among descendants from looping forever. This makes the walk quadratic
        /// in the number of descendants.
        /// </summary>
        public List<ViewerObject> ChildObjectsRecursive
        {
            get
            {
                List<ViewerObject> ret = new List<ViewerObject>();
                var childObjs = ChildObjects;
                if (null != childObjs && childObjs.Count > 0)
                {
                    List<ViewerObject> ChildObjectsRecursiveNextIter = new List<ViewerObject>();
                    ChildObjectsRecursiveNextIter.AddRange(childObjs);
                    // Count is read again on every pass, so children appended during the loop are
                    // still visited.
                    for (int i=0; i< ChildObjectsRecursiveNextIter.Count; ++i)
                    {
                        var childObj = ChildObjectsRecursiveNextIter[i];
                        if (null != childObj)
                        {
                            // ReferenceEquals ignores any Equals override, so only the exact same
                            // instance counts as a cycle back to the root. That case throws
                            // instead of silently returning a list.
                            if (Object.ReferenceEquals(childObj, this))
                            {
                                throw new Exception("ChildObjects of " + NameShort + " must not contain itself as object " + childObj.NameShort);
                            }
                            ret.Add(childObj);
                            var childObjsNextIter = childObj.ChildObjects;
                            if (null != childObjsNextIter && childObjsNextIter.Count > 0)
                            {
                                foreach (var childOfchild in childObjsNextIter)
                                {
                                    // Without this check, a descendant reachable through two
                                    // parents would be listed twice, and a cycle below the root
                                    // would never end.
                                    if(ChildObjectsRecursiveNextIter.Contains(childOfchild) == false)
                                    {
                                        ChildObjectsRecursiveNextIter.Add(childOfchild);
                                    }
                                }
                            }
                        }
                    }
                }
                // Keeps this reachable until the traversal and its property reads are done.
                System.GC.KeepAlive(this);
                return ret;
            }
        }
        /// <summary>
        /// Same algorithm as ChildObjectsRecursive, but it follows ChildObjectsInAnyViewer at every
        /// level. Changes to one copy usually need the same change in the other.
        /// </summary>
        public List<ViewerObject> ChildObjectsRecursiveInAnyViewer
        {
            get
            {
                List<ViewerObject> ret = new List<ViewerObject>();
                var childObjs = ChildObjectsInAnyViewer;
                if (null != childObjs && childObjs.Count > 0)
                {
                    List<ViewerObject> ChildObjectsRecursiveNextIter = new List<ViewerObject>();
                    ChildObjectsRecursiveNextIter.AddRange(childObjs);
                    for (int i = 0; i < ChildObjectsRecursiveNextIter.Count; ++i)
                    {
                        var childObj = ChildObjectsRecursiveNextIter[i];
                        if (null != childObj)
                        {
                            if (Object.ReferenceEquals(childObj, this))
                            {
                                throw new Exception("ChildObjects of " + NameShort + " must not contain itself as object " + childObj.NameShort);
                            }
                            ret.Add(childObj);
                            var childObjsNextIter = childObj.ChildObjectsInAnyViewer;
                            if (null != childObjsNextIter && childObjsNextIter.Count > 0)
                            {
                                foreach (var childOfchild in childObjsNextIter)
                                {
                                    if (ChildObjectsRecursiveNextIter.Contains(childOfchild) == false)
                                    {
                                        ChildObjectsRecursiveNextIter.Add(childOfchild);
                                    }
                                }
                            }
                        }
                    }
                }
                System.GC.KeepAlive(this);
                return ret;
            }
        }
    #endregion ChildObjects
        
        #region SharedMesh and -Properties
        public static string SharedObjectSetsPropertyOfReferenceObjectError = "This Object is a sharing auxiliary dummy object to keep mesh and bindings. It is not allowed to modify properties of this object. Instead use the share reference object!";

        public WeakReferenceT<ViewerObject> m_SharedPropertyReferenceObject;

        /// <summary>
        /// Gives objectWithSharedMesh this object's mesh through the pointer from
        /// GetViewerObjectCPP_PointerAdded. If this object has no mesh, it gets a null mesh
        /// instead. In both branches, disposecurrent is false. A null objectWithSharedMesh makes
        /// the call do nothing.
        /// </summary>
        public unsafe void SetSharedMesh(ViewerObject objectWithSharedMesh, bool deleteOldMesh)
        {
            if (objectWithSharedMesh != null)
            {
                if (this != null && GetMesh() != null)
                {
                    bool deleteOldMesh_ = deleteOldMesh;
                    objectWithSharedMesh.SetMesh(GetViewerObjectCPP_PointerAdded(), /*disposecurrent = */ false, deleteOldMesh_);
    
                }
                else 
                {
                    // When there is no mesh to share, the caller's deleteOldMesh is ignored and
                    // true is always passed.
                    bool deleteOldMesh_ = true;
                    objectWithSharedMesh.SetMesh((MelsaRen.IMesh*)null, /*disposecurrent = */ false, deleteOldMesh_);
                }
                // Keeps both managed objects alive until the native SetMesh call has returned.
                System.GC.KeepAlive(objectWithSharedMesh);
                System.GC.KeepAlive(this);
            }
        }
        #endregion

        #region ChildObject 
        /// <summary>
        /// Walks upward from this object's parent, using ChildObjectParent or
        /// ChildObjectParentInAnyViewer, and returns the first ancestor found in the list. This
        /// object itself is never tested. For example, with the chain this → P1 → P2 and a list
        /// holding only P2, P1 is skipped and P2 is returned. A null or empty list, or a chain that
        /// ends without a match, returns null.
        /// </summary>
        public ViewerObject ChildObjectParentFindFirstInThisList(ICollection<ViewerObject> listToLookThrough, bool inAnyViewer)
        {
            if (null != listToLookThrough && listToLookThrough.Count > 0)
            {
                ViewerObject current = this;
                int loopEmergencyCheck = 0;
                while (null != current)
                {
                    ViewerObject currentNew;
                    if (false == inAnyViewer)
                    {
                        currentNew = current.ChildObjectParent;
                    }
                    else
                    {
                        currentNew = current.ChildObjectParentInAnyViewer;
                    }
                    current = currentNew;
                    if (null == current)
                    {
                        break;
                    }

                    if (listToLookThrough.Contains(current))
                    {
                        return current;
                    }
                    ++loopEmergencyCheck;
                    // Upper bound for cyclic or very deep parent chains. The counter is checked
                    // after each lookup, so at most 1001 ancestors are examined before the method
                    // gives up and returns null.
                    if (loopEmergencyCheck > 1000)
                    {
                        break;
                    }
                }
            }
            System.GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// Ancestors ordered from the nearest parent outward. The counter goes up after each add
        /// and stops the loop once it passes 1001, so the list holds at most 1002 entries. A
        /// two-object cycle such as A → B → A therefore gives 1002 alternating entries rather than
        /// an endless loop.
        /// </summary>
        public List<ViewerObject> ChildObjectParentsRecursive
        {
            get
            {
                var ret = new List<ViewerObject>();
                int loopEmergencyCheck = 0;
                var childObjParent = ChildObjectParent;
                if (null != childObjParent)
                {
                    do
                    {
                        ret.Add(childObjParent);
                        ++loopEmergencyCheck;
                        if (loopEmergencyCheck > 1001)
                        {
                            break;
                        }
                        childObjParent = childObjParent.ChildObjectParent;
                    } while (null != childObjParent);
                }
                System.GC.KeepAlive(this);
                return ret;
            }
        }

        /// <summary>
        /// Same walk and the same 1002-entry limit as ChildObjectParentsRecursive, but it follows
        /// ChildObjectParentInAnyViewer.
        /// </summary>
        public List<ViewerObject> ChildObjectsParentsRecursiveInAnyViewer
        {
            get
            {
                var ret = new List<ViewerObject>();
                int loopEmergencyCheck = 0;
                var childObjParent = ChildObjectParentInAnyViewer;
                if (null != childObjParent)
                {
                    do
                    {
                        ret.Add(childObjParent);
                        ++loopEmergencyCheck;
                        if (loopEmergencyCheck > 1001)
                        {
                            break;
                        }
                        childObjParent = childObjParent.ChildObjectParentInAnyViewer;
                    } while (null != childObjParent);
                }
                System.GC.KeepAlive(this);
                return ret;
            }
        }
        #endregion ChildObject 

        #region Grayout
        /// <summary>
        /// Three-state flag whose backing field starts as null and is not serialized. The setter
        /// compares the nullable values, so a change from null to false counts as a change. Only a
        /// real change stores the value and calls updateIlluminationColorToObject3d(false). Setting
        /// the same value again does nothing.
        /// </summary>
        public virtual System.Boolean? IsFreeformingDisallowedGrayOutEnabled
        {
            get { return _IsFreeformingDisallowedGrayOutEnabled; }
            set
            {
                if (value != this._IsFreeformingDisallowedGrayOutEnabled)
                {
                    this._IsFreeformingDisallowedGrayOutEnabled = value;
                    updateIlluminationColorToObject3d(false);
                }
            }
        }
        #endregion

        bool m_IsSelected;

        bool m_dontCreateContextMenuEntry = false;

        private bool m_WasAddedToViewerOnSerialization;
        private bool m_ViewerObjectDisposed;
        [NonSerialized]
        InterlockedInteger m_ViewerObjectIsDisposing;

        /// <summary>
        /// If the runtime type, or a base type since inherit is true, carries
        /// IgnoreTypeInSerialization, the getter returns true and also sets the backing field to
        /// true. For such types, assigning false has no lasting effect.
        /// </summary>
        public virtual bool SerializationDisabled
        {
            get
            {
                Type thisViewerObjectType = this.GetType();
                Type attrT = typeof(IgnoreTypeInSerialization);
                if(thisViewerObjectType.IsDefined(attrT, true) == true)
                {
                    if (m_SerializationDisabled == false)
                    {
                        this.m_SerializationDisabled = true;
                    }
                    return true;
                }
                return m_SerializationDisabled;
            }
            set { m_SerializationDisabled = value; }
        }
        Vec3 m_LastMousePositionOnObject;

        string m_NameDuringLastSerialization;
        string m_NameShort;

        #region IlluminationColor
        System.Drawing.Color m_IlluminationColorSelectedAdd;
        System.Drawing.Color m_IlluminationColorPickableAdd;
        System.Drawing.Color m_IlluminationColorBusyAdd;
        System.Drawing.Color m_IlluminationColorUserInteractionAdd;
        System.Drawing.Color m_IlluminationColorNotPickableSubtract;
        System.Drawing.Color m_IlluminationColorFreeformingAllowedAdd;
        System.Drawing.Color m_IlluminationColorMouseOverAdd;
        #endregion IlluminationColor

        #region IlluminationAcquiration
        [NonSerialized]
        InterlockedInteger m_DisappearLock;
        [NonSerialized]
        InterlockedInteger m_IlluminationAcquiration_Busy;
        [NonSerialized]
        InterlockedInteger m_IlluminationAcquiration_UserInteraction;
        [NonSerialized]
        InterlockedInteger m_IlluminationAcquiration_Clickable;
        [NonSerialized]
        InterlockedInteger m_IlluminationAcquiration_NotClickable;
        [NonSerialized]
        InterlockedInteger m_IlluminationAcquiration_FreeformLike;
        #endregion

        #region MouseCollider
        double m_IlluminationFactorOnMouseOver;
        bool m_MouseOnObject;

        bool m_IsMouseCollider;

        bool m_IsMouseCollider_IfNothingElseIsUnderMouse;
        MouseColliderVisibilityHotkeyBehavior m_IsMouseColliderVisibilityHotkeyBehavior;
        #endregion
        ViewerObjectType m_Type;
        int m_ViewerObjectID;
        /// <summary>
        /// Not serialized, so it is null after deserialization until
        /// InvokeOnDeserializeMelsaRenNatives assigns it again.
        /// </summary>
        [NonSerialized]
        Viewer m_ViewerRef;
        bool m_OpacityIsFixedForUsers;

        [field: NonSerialized]
        public event EventHandler OpacityIsFixedForUsersChanged;

        [field: NonSerialized]
        private OnStopBeforeSerializationEvent m_OnStopBeforeSerialization;

        [field: NonSerialized]
        private OnObject3DReferenceChangedEvent m_OnObject3DReferenceChanged;

        [field: NonSerialized]
        private OnUseVertexColoringChangedEvent m_OnUseVertexColoringChanged;
        private Boolean? _TextureLightInfluenceUserChangableOverwrite;

        [field: NonSerialized]
        private OnVisibilityChangedEvent m_OnVisibilityChanged;

        [field: NonSerialized]
        private OnOpacityChangedEventHandler m_OnOpacityChanged;

        [field: NonSerialized]
        private OnColorChangedEventHandler m_OnColorChanged;

        [field: NonSerialized]
        private OnAddObjectToViewerEvent m_OnAddObjectToViewer;

        [field: NonSerialized]
        private OnRemoveObjectFromViewerEvent m_OnRemoveObjectFromViewer;

        [field: NonSerialized]
        private OnTruSmileUpdateNeededEventHandler m_OnTruSmileUpdateNeeded;

        [field: NonSerialized]
        private OnTextureChannelConfigurationChangedEventHandler m_OnTextureChannelConfigurationChanged;

        public bool UseVertexColoringAllowUserChangeInContextMenu;


        [field: NonSerialized]
        private OnViewerObjectSelectedEvent m_OnViewerObjectSelected;

        private OnPickableChangedEvent m_OnPickableChanged;

        private OnMouseInOutEvent m_OnMouseInOut;

        [field: NonSerialized]
        private OnMouseEnterObjectEvent m_OnMouseEnterObject;

        [field: NonSerialized]
        private OnMouseLeaveObjectEvent m_OnMouseLeaveObject;

        [field: NonSerialized]
        private OnMouseMoveOverObjectEvent m_OnMouseMoveOverObject;

        [field: NonSerialized]
        private OnMouseDownObjectEvent m_OnMouseDownObject;

        [field: NonSerialized]
        private OnMouseUpObjectEvent m_OnMouseUpObject;

        [field: NonSerialized]
        private OnViewerObjectLocationChangedEvent m_OnViewerObjectLocationChanged;

        public GetContextMenuStripContentEvent GetContextMenuStripContent;

        [NonSerialized]
        public string LastNameDuringRendering;

        #region RenderMaterialCorruption
        System.ValueType m_RenderMaterial_IsSelected;
        System.ValueType m_RenderMaterial_FreeformingAllowed;
        RenderMaterial m_RenderMaterial;
        #endregion
        [NonSerialized]
        String m_renderEffectBeforeOutline;

        [field: NonSerialized]
        private OnSaveToFileByUserQueryMatrixEventHandler m_OnSaveToFileByUserQueryMatrix;

        #region VisibilityGroup
        DateTime m_ObjectCreationTime;
        private string m_VisibilityGroupName;
        private System.Drawing.Color? m_VisibilityGroupColor;
        #endregion VisibilityGroup

        /// <summary>
        /// Static, so one list is shared by every instance. It is not part of any instance's
        /// serialized data.
        /// </summary>
        private static readonly List<ViewerObject> m_DisappearedViewerObjects = new List<ViewerObject>();

        string m_ContextMenu_OnMethod_ButtonName;
        private FlatShadingParameter FlatShadingOnlyBackupParameter;

        [NonSerialized]
        object m_MultiThreadModificationLockObject;
        [NonSerialized]
        long m_LastMemoryPressure;

        /// <summary>
        /// The formatter does not run field initializers for non-serialized fields, but null is
        /// also the default, so the field reads as null after deserialization either way.
        /// </summary>
        [NonSerialized]
        bool? _IsFreeformingDisallowedGrayOutEnabled = null;

        #region ViewerObjectEventRouter
        List<ViewerObjectEventRouter> m_ViewerObjectEventRouter = null;
        #endregion

        bool m_IlluminationEnabled;

        #region Serialization
        bool m_SerializationDisabled = false;
        #endregion

        #region processMeshChanged
        [NonSerialized]
        InterlockedInteger m_processMeshChangedDisableLockCount;
        #endregion

        #region RenderEffect
        [NonSerialized]
        InterlockedInteger m_RenderEffectDisabledLock;
        #endregion

        #region backup
        AdditionalVertexDataFlags? m_BackupAdditionalVertexDataFlags = null;
        #endregion

        #region Multithreaded Backup
        [NonSerialized]
        InterlockedInteger m_backup_TemporarilyDisabledLock;
        bool m_HasBindUndoRedoEventHandlersToNativeObject3D;
        bool? m_HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups;
        #endregion Multithreaded Backup
        #region VisibilityTrigger
        private DrawStyle3D? m_VisibleFalseMeansDrawStyle3DHidden = null;
        #endregion

        #region MeshChanged
        [NonSerialized]
        List<OnMeshChangedEventHandlerInformation> m_OnMeshChangedEventHandlerInformation;
        /// <summary>
        /// Reentrancy state for mesh-change processing. Being non-serialized, it resets to 0 and
        /// false after deserialization.
        /// </summary>
        [NonSerialized]
        int m_ProcessMeshChangedEventsReentrantCount = 0;
        [NonSerialized]
        bool m_ProcessMeshChangedEventsReentrantDiscardPendingMeshChangeEvents = false;
        #endregion

        #region ApplyTransformationToMesh
        /// <summary>
        /// Virtual so derived types can react as well. It passes objThatChanged through unchanged,
        /// and that object may differ from this.
        /// </summary>
        public virtual void InvokeOnApplyTransformationToMesh(ViewerObject objThatChanged, Matrix4 transformationMatrixThatIsAppliedToMesh)
        {
            OnApplyTransformationToMeshEvent invoker = OnApplyTransformationToMesh;
            if (invoker != null) invoker(objThatChanged, transformationMatrixThatIsAppliedToMesh);
            System.GC.KeepAlive(this);
        }
        #endregion

        #region Visibility property
        /// <summary>
        /// Checks in a fixed order: a disposed object is invisible, then Visible false is
        /// invisible, then an active auto-hide obstruction hides the object if the viewer takes it
        /// into account. Otherwise the result is true unless the draw style is Hidden. For example,
        /// with Visible true, an obstruction status of null and style Points, the result is true.
        /// </summary>
        public virtual bool Visible_Consider_AutoHide_And_DrawStyle
        {
            get
            {
                if(IsDisposedViewerObject == true)
                {
                    return false;
                }
                if(Visible == false)
                {
                    return false;
                }
                bool? obj_InvisibleAutoHideObstructionStatus = this.InvisibleAutoHideObstructionStatus;
                // Because && short-circuits, m_ViewerRef is read only when the obstruction status
                // is true.
                if (obj_InvisibleAutoHideObstructionStatus == true 
                    && m_ViewerRef.InvisibleAutoHideObstructionStatusConsidered == true)
                {
                    System.GC.KeepAlive(this);
                    return false;
                }

                if (DrawStyle3D != DrawStyle3D.Hidden)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// The setter records Visible before storing the new mapping, then brings the draw style in
        /// line with that old visibility. The visibility and opacity events fire only if Visible
        /// reads differently afterward, so assigning the same mapping raises nothing.
        /// </summary>
        public DrawStyle3D? VisibleFalseMeansDrawStyle3DHidden
        {
            get
            {
                return m_VisibleFalseMeansDrawStyle3DHidden;
            }
            set
            {
                bool visibleOld = Visible;
                m_VisibleFalseMeansDrawStyle3DHidden = value;
                DoVisibleFalseMeansDrawStyle3DHiddenInternalUpdate(visibleOld);
                if (Visible != visibleOld)
                {
                    this.RaiseOnVisibilityChanged();
                    OnOpacityChangedEventHandler invoker = m_OnOpacityChanged;
                    if (invoker != null) invoker(this);
                }
            }
        }
        /// <summary>
        /// Does nothing if no mapping is set. When visible, a draw style equal to the mapped style
        /// is restored to TriangleMesh. When not visible, the mapped style is forced. For example,
        /// with the mapping Points and TriangleMesh as the current style, passing false switches to
        /// Points, and passing true afterward switches back to TriangleMesh. Any style the object
        /// had before is not remembered.
        /// </summary>
        public void DoVisibleFalseMeansDrawStyle3DHiddenInternalUpdate(bool assumeThisVisibility)
        {
            if (m_VisibleFalseMeansDrawStyle3DHidden.HasValue)
            {
                if (assumeThisVisibility)
                {
                    if(this.DrawStyle3D == m_VisibleFalseMeansDrawStyle3DHidden.Value)
                    {
                        this.DrawStyle3D = DrawStyle3D.TriangleMesh;
                    }
                }
                else
                {
                    if (this.DrawStyle3D != m_VisibleFalseMeansDrawStyle3DHidden.Value)
                    {
                        this.DrawStyle3D = m_VisibleFalseMeansDrawStyle3DHidden.Value;
                    }
                }
            }
            System.GC.KeepAlive(this);
        }
        #endregion
        #region Outline
        /// <summary>
        /// True only when the viewer supports outlines, a render effect is enabled, and its name
        /// equals "Outline" exactly. The string == comparison is ordinal and case-sensitive.
        /// </summary>
        public bool Outline
        {
            get
            {
                int rv;
                if (Viewer.OutlineSupported == true)
                {
                    if (this.RenderEffectEnabled == true)
                    {
                        if (this.RenderEffectName == "Outline")
                        {
                            rv = 1;
                        }
                        else
                        {
                            rv = 0;
                        }
                    }
                    else
                    {
                        rv = 0;
                    }
                }
                else
                {
                    rv = 0;
                }
                System.GC.KeepAlive(this);
                return (rv != 0) ? true : false;
            }
        }
        #endregion Outline
        #region PointCloud
        /// <summary>
        /// Reflects only whether the draw style is Points. Assigning false always sets
        /// TriangleMesh, even when the style was something other than Points, such as Hidden.
        /// </summary>
        public bool PointCloud
        {
            get
            {
                if (this.DrawStyle3D == DrawStyle3D.Points)
                {
                    return true;
                }
                else
                {
                    return false;
                }                
            }
            set
            {
                if (value == true)
                {
                    this.DrawStyle3D = DrawStyle3D.Points;
                }
                else
                {
                    this.DrawStyle3D = DrawStyle3D.TriangleMesh;
                }
            }
        }

        #endregion
        #region GetRenderLock
        /// <summary>
        /// With throwOnTimeout set, any exception from the RenderLock constructor reaches the
        /// caller. Otherwise only TimeoutException is turned into a null return, so callers must
        /// check for null. Other exceptions still propagate.
        /// </summary>
        public virtual RenderLock GetRenderLock(int timeout, bool throwOnTimeout)
        {
            if(throwOnTimeout)
            {
                return new RenderLock(this, timeout);
            }
            try
            {
                return new RenderLock(this, timeout);
            }
            catch (System.TimeoutException)
            {
                return null;
            }
        }
        #endregion GetRenderLock
        #region IsRenderLockActive property
        /// <summary>
        /// Without a mesh it returns RenderLockNotActive and makes no native call. Otherwise the
        /// native return value is cast straight to the flags enum, and the KeepAlive keeps this
        /// alive until that call has returned.
        /// </summary>
        public unsafe IsRenderLockActiveFlags IsRenderLockActive
        {
            get
            {
                var pMesh = GetMesh();
                if (null == pMesh)
                {
                    return IsRenderLockActiveFlags.RenderLockNotActive;
                }
                var rv = pMesh->IsRenderLockActive();
                System.GC.KeepAlive(this);
                return (IsRenderLockActiveFlags)rv;
            }
        }
        #endregion

        #region OnStuff
        #region OnRenderEffectChanged
        [field: NonSerialized]
        public event OnRenderEffectChangedEventHandler OnRenderEffectChanged;
        protected void raise_OnRenderEffectChanged(ViewerObject _)
        {
            OnRenderEffectChangedEventHandler invoker = OnRenderEffectChanged;
            if (invoker != null) invoker(_);
        }

        /// <summary>
        /// After the render effect subscribers have run, the visibility notification is always
        /// raised as well, even when no one is subscribed to OnRenderEffectChanged.
        /// </summary>
        public void InvokeOnRenderEffectChanged()
        {
            OnRenderEffectChangedEventHandler invoker = OnRenderEffectChanged;
            if (invoker != null) invoker(this);
            InvokeOnVisibilityChangedEvent();
        }
        #endregion


        #region OnSerializeMelsaRenNatives
        [field: NonSerialized]
        public event OnSerializeMelsaRenNativesEvent OnSerializeMelsaRenNatives;
        protected unsafe void raise_OnSerializeMelsaRenNatives(MelsaRen.ISerializationInfo* _0, MelsaRen.ISerializationObject* _1)
        {
            OnSerializeMelsaRenNativesEvent invoker = OnSerializeMelsaRenNatives;
            if (invoker != null) invoker(_0, _1);
        }

        /// <summary>
        /// The native pointers go to the handlers unchanged. This object neither reads them nor
        /// keeps them.
        /// </summary>
        public unsafe void InvokeOnSerializeMelsaRenNatives(MelsaRen.ISerializationInfo* pInfo, MelsaRen.ISerializationObject* pNativeViewerObjectSerialized)
        {
            OnSerializeMelsaRenNativesEvent invoker = OnSerializeMelsaRenNatives;
            if (invoker != null) invoker(pInfo, pNativeViewerObjectSerialized);
        }

        #endregion


        #region OnDeserializeMelsaRenNatives
        [field: NonSerialized]
        public event OnDeserializeMelsaRenNativesEvent OnDeserializeMelsaRenNatives;
        protected unsafe void raise_OnDeserializeMelsaRenNatives(MelsaRen.ISerializationInfo* _0, MelsaRen.ISerializationObject* _1)
        {
            OnDeserializeMelsaRenNativesEvent invoker = OnDeserializeMelsaRenNatives;
            if (invoker != null) invoker(_0, _1);
        }

        /// <summary>
        /// m_ViewerRef is set before the handlers run, so they and later calls such as
        /// Visible_Consider_AutoHide_And_DrawStyle can use the viewer. In this code, this is the
        /// only place that assigns the viewer reference.
        /// </summary>
        public unsafe void InvokeOnDeserializeMelsaRenNatives(Viewer viewer, MelsaRen.ISerializationInfo* pInfo, MelsaRen.ISerializationObject* pNativeViewerObjectDeserialized)
        {
            m_ViewerRef = viewer;
            OnDeserializeMelsaRenNativesEvent invoker = OnDeserializeMelsaRenNatives;
            if (invoker != null) invoker(pInfo, pNativeViewerObjectDeserialized);

        }
        #endregion

        #region OnRestartAfterDeserialization
        [field: NonSerialized]
        public event OnRestartAfterDeserializationEvent OnRestartAfterDeserialization;
        protected void raise_OnRestartAfterDeserialization()
        {
            OnRestartAfterDeserializationEvent invoker = OnRestartAfterDeserialization;
            if (invoker != null) invoker();
        }

        /// <summary>
        /// Virtual so derived types can add their own restart steps. It does the same as
        /// raise_OnRestartAfterDeserialization but is public.
        /// </summary>
        public virtual void InvokeOnRestartAfterDeserialization()
        {
            OnRestartAfterDeserializationEvent invoker = OnRestartAfterDeserialization;
            if (invoker != null) invoker();
        }
        #endregion
        #region OnRestartAfterSerialization
        [field: NonSerialized]
        public event OnRestartAfterSerializationEvent OnRestartAfterSerialization;
        protected void raise_OnRestartAfterSerialization()
        {
            OnRestartAfterSerializationEvent invoker = OnRestartAfterSerialization;
            if (invoker != null) invoker();
        }

        /// <summary>
        /// Public counterpart of raise_OnRestartAfterSerialization. It raises the event only when
        /// there is at least one subscriber.
        /// </summary>
        public void InvokeOnRestartAfterSerialization()
        {
            OnRestartAfterSerializationEvent invoker = OnRestartAfterSerialization;
            if (invoker != null) invoker();
        }
        #endregion
        #endregion OnStuff
    }
}
