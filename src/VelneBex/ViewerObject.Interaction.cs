/*
 * Interaction side of ViewerObject, which wraps a native Object3D shown in a Viewer. It covers
 * picking and selection state, forwarding of selection and mouse events to handlers, ordering by
 * viewer-assigned ID, conversion of ViewerObjectType to and from strings, location and span
 * helpers, moving an object between viewers, construction, visibility and add/remove
 * notifications, zoom shortcuts, saving and the confidentiality flags kept on the native mesh.
 * Most state changes end in updateIlluminationColorToObject3d so the rendered colour tracks
 * pickable, selected and hover state. Event raisers re-post themselves to the viewer's UI thread
 * when called from another thread. Native calls are followed by GC.KeepAlive(this) so the object
 * stays reachable until the call returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MelsaRen;

namespace VelneBex
{
    public partial class ViewerObject: IComparable, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Pickability is not stored on the object; it is the viewer's registration, so an object
        /// with no viewer always reads false.
        /// </summary>
        public bool Pickable
        {
            get
            {
                if (m_ViewerRef != null && m_ViewerRef.IsPickableObject(this))
                {
                    return true;
                }
                return false;
            }
            set
            {
                /*
                * the following piece of code ensures that when calling Pickable=
                * the color of the object is everytime evaluated once.
                * But in the final if-statement we call updateIlluminationColorToObject3d again
                * if the object state was changed.
                * The reason for this is the following:
                * Let us assume one has hidden the object and calls 'Pickable='.
                * If the color was not updated, the rendering would not reap that the objects state has
                * changed from hidden to displayed (and this would not be desired because 'Pickable=' should not change
                * the visibility state of the object.)
                */
                updateIlluminationColorToObject3d();

                // 1. Do nothing if nothing changes.
                // 2. Otherwise 'Pickable=' automatically re-renders the color.
                if (value != Pickable)
                {
                    // Only reached when the value differs, so registering twice with the same
                    // value never happens; the second colour update then shows the new pickable
                    // state.
                    m_ViewerRef.SetPickableObject(this, value);
                    updateIlluminationColorToObject3d();
                }
            }
        }

        /// <summary>
        /// Selection is kept locally; changing it recolours the object and raises the
        /// visibility-changed events, while setting the same value again does nothing and raises
        /// nothing.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    updateIlluminationColorToObject3d();
                    RaiseOnVisibilityChanged();
                }
            }
        }

        public MouseColliderVisibilityHotkeyBehavior IsMouseColliderVisibilityHotkeyBehavior
        {
            get
            {
                return m_IsMouseColliderVisibilityHotkeyBehavior;
            }
            set
            {
                m_IsMouseColliderVisibilityHotkeyBehavior = value;
            }
        }

        /// <summary>
        /// The isIn argument is ignored; entering and leaving both just re-evaluate the colour,
        /// which reads the current hover state elsewhere.
        /// </summary>
        public void DefaultOnMouseInOutEvent(bool isIn)
        {
            updateIlluminationColorToObject3d();
        }

        public unsafe void DefaultOnPickableChangedEvent(bool* b)
        {
        }

        public event OnViewerObjectSelectedEvent OnViewerObjectSelected
        {
            add { m_OnViewerObjectSelected += value; }
            remove { m_OnViewerObjectSelected -= value; }
        }
        /// <summary>
        /// Handlers attached to this object run first, then the viewer-wide selection event is
        /// raised with this object, so both listener groups see every selection.
        /// </summary>
        public void InvokeOnViewerObjectSelectedEvent()
        {
            if (null != m_OnViewerObjectSelected)
            {
                m_OnViewerObjectSelected(this);
            }
            m_ViewerRef.InvokeOnViewerObjectSelectedEvent(this);
        }

        public event OnPickableChangedEvent OnPickableChanged
        {
            add { m_OnPickableChanged += value; }
            remove { m_OnPickableChanged -= value; }
        }
        public event OnMouseInOutEvent OnMouseInOut
        {
            add { m_OnMouseInOut += value; }
            remove { m_OnMouseInOut -= value; }
        }

        public event OnMouseEnterObjectEvent OnMouseEnterObject
        {
            add { m_OnMouseEnterObject += value; }
            remove { m_OnMouseEnterObject -= value; }
        }
        /// <summary>
        /// The argument is passed to handlers unchanged, so handlers must accept null; with no
        /// handlers attached nothing happens. The four raisers below follow the same pattern.
        /// </summary>
        public void InvokeOnMouseEnterObjectEvent(ViewerMouseEventArgs argsMayBeNull)
        {
            if (null != m_OnMouseEnterObject)
            {
                m_OnMouseEnterObject(argsMayBeNull);
            }
        }

        public event OnMouseLeaveObjectEvent OnMouseLeaveObject
        {
            add { m_OnMouseLeaveObject += value; }
            remove { m_OnMouseLeaveObject -= value; }
        }
        public void InvokeOnMouseLeaveObjectEvent(ViewerMouseEventArgs argsMayBeNull)
        {
            if (null != m_OnMouseLeaveObject)
            {
                m_OnMouseLeaveObject(argsMayBeNull);
            }
        }

        public event OnMouseMoveOverObjectEvent OnMouseMoveOverObject
        {
            add { m_OnMouseMoveOverObject += value; }
            remove { m_OnMouseMoveOverObject -= value; }
        }
        public void InvokeOnMouseMoveOverObjectEvent(ViewerMouseEventArgs argsMayBeNull)
        {
            if (null != m_OnMouseMoveOverObject)
            {
                m_OnMouseMoveOverObject(argsMayBeNull);
            }
        }

        public event OnMouseDownObjectEvent OnMouseDownObject
        {
            add { m_OnMouseDownObject += value; }
            remove { m_OnMouseDownObject -= value; }
        }
        public void InvokeOnMouseDownObjectEvent(ViewerMouseEventArgs argsMayBeNull)
        {
            if (null != m_OnMouseDownObject)
            {
                m_OnMouseDownObject(argsMayBeNull);
            }
        }

        public event OnMouseUpObjectEvent OnMouseUpObject
        {
            add { m_OnMouseUpObject += value; }
            remove { m_OnMouseUpObject -= value; }
        }
        public void InvokeOnMouseUpObjectEvent(ViewerMouseEventArgs argsMayBeNull)
        {
            if (null != m_OnMouseUpObject)
            {
                m_OnMouseUpObject(argsMayBeNull);
            }
        }

        /// <summary>
        /// Objects sort by m_ViewerObjectID ascending; for example IDs 3 and 7 give -1 from 3 and
        /// +1 from 7, and equal IDs give 0.
        /// </summary>
        public virtual int CompareTo(object in_obj2)
        {
            // The as cast turns any argument that is not a ViewerObject into null, so such
            // arguments are handled like null below.
            ViewerObject obj2 = in_obj2 as ViewerObject;

            if (this == null)
            {
                // IComparable.CompareTo Method
                // A 32-bit integer that indicates whether this instance precedes, follows,
                // or appears in the same position as the value parameter in the sort order.
                // Returns a negative integer if this instance precedesobj in the sort order.
                // Returns zero if this instance occurs in the same position in the sort order as obj.
                // Returns a positive integer if this instance follows obj in the sort order.
                // If obj is null, the instance is considered to follow null, and the method returns a positive integer.
                int flag = 0;
                if (null != obj2)
                {
                    flag = ~flag;
                }
                    return flag;
            }
            // Any non-null object sorts after null, or after a value of another type, as
            // IComparable expects.
            if (obj2 == null)
            {
                return 1;
            }
            int thisID = m_ViewerObjectID;
            int other_ID = obj2.m_ViewerObjectID;
            if (thisID < other_ID)
            {
                return -1;
            }
            else if (thisID > other_ID)
            {
                return +1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// For a combined flag value ToString joins names with ", "; removing the commas leaves
        /// space-separated names such as "Tooth Marker", which ViewerObjectTypeFromString reads
        /// back.
        /// </summary>
        public static string ViewerObjectTypeToString(ViewerObjectType type)
        {
            if (type != ViewerObjectType.Undefined)
            {
                return type.ToString().Replace(",", "");
            }
            else
            {
                return "Undefined";
            }
        }

        /// <summary>
        /// Null maps to Invalid; otherwise each known name found at the end of the string or
        /// followed by a space ORs in its flag, and a string matching nothing stays Undefined.
        /// </summary>
        public static ViewerObjectType ViewerObjectTypeFromString(string str)
        {
            if (str == null)
            {
                return ViewerObjectType.Invalid;
            }
            ViewerObjectType current = ViewerObjectType.Undefined;
            // "ToothSet" neither ends with "Tooth" nor contains "Tooth ", so it yields only
            // ToothSet below, while "Tooth 23" or "Tooth Marker" set Tooth here.
            if ((str.EndsWith("Tooth") || str.Contains("Tooth "))) // ' ' is for WindowsDisplay which gives us "Tooth 23"
            {
                current = ViewerObjectType.Tooth;
            }
            if ((str.EndsWith("ToothSet") || str.Contains("ToothSet ")))
            {
                current = current | ViewerObjectType.ToothSet;
            }
            if ((str.EndsWith("PreparationMargin") || str.Contains("PreparationMargin ")))
            {
                current = current | ViewerObjectType.PreparationMargin;
            }
            if ((str.EndsWith("RestorationPart") || str.Contains("RestorationPart ")))
            {
                current = current | ViewerObjectType.RestorationPart;
            }
            if ((str.EndsWith("Coping") || str.Contains("Coping ")))
            {
                current = current | ViewerObjectType.Coping;
            }
            if ((str.EndsWith("Marker") || str.Contains("Marker ")))
            {
                current = current | ViewerObjectType.Marker;
            }
            if ((str.EndsWith("Pontic") || str.Contains("Pontic ")))
            {
                current = current | ViewerObjectType.Pontic;
            }
            if ((str.EndsWith("Gingiva") || str.Contains("Gingiva ")))
            {
                current = current | ViewerObjectType.Gingiva;
            }

            if ((str.EndsWith("Invalid") || str.Contains("Invalid ")))
            {
                current = current | ViewerObjectType.Invalid;
            }
            // Any replaces rather than ORs, so once "Any" is found every flag collected above is
            // discarded.
            if ((str.EndsWith("Any") || str.Contains("Any ")))
            {
                current = ViewerObjectType.Any;
            }
            return current;
        }

        public event OnViewerObjectLocationChangedEvent OnViewerObjectLocationChanged
        {
            add { m_OnViewerObjectLocationChanged += value; }
            remove { m_OnViewerObjectLocationChanged -= value; }
        }

        /// <summary>
        /// Moves the geometry first, then lets overrides of TransformAdditionalData move data kept
        /// alongside it with the same matrix; the base version of that hook does nothing.
        /// </summary>
        public virtual void TransformWithDataUpdate(Matrix4 transformationMatrix)
        {
            this.Transform(transformationMatrix);
            this.TransformAdditionalData(transformationMatrix);
        }

        public virtual void TransformAdditionalData(Matrix4 transformationMatrix) { }

        /// <summary>
        /// Setting moves by the difference to the current location: at (1,2,3), setting (4,2,3)
        /// applies a translation of (3,0,0). An override of the getter therefore also changes what
        /// the setter moves.
        /// </summary>
        public virtual Vec3 Location { get { return GetCenter(); } set { Transform(Matrix4.Translation(value - Location)); } }
        public virtual bool LocationIsCalculatedAsBoundingBoxCenter { get { return true; } }

        public OBox3 BoundingBoxO_XY
        {
            get
            {
                // The box is computed for a view looking along +Z, independent of the viewer's
                // current camera.
                Vec3 viewDirection = new Vec3(0, 0, 1);
                OBox3 retVal = GetBoundingBoxO_XY(viewDirection);
                GC.KeepAlive(this);
                return retVal;
            }
        }

        /// <summary>
        /// Calcs the size in a given direction
        /// </summary>
        /// <param name="directionInGlobalCS">The direction in CAD / mesh coordinate system.</param>
        /// <param name="centerLocationInGlobalCS">The center location (around which the span shall be measured) in CAD CS / global CS.</param>
        public Double GetSizeInDirection(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS)
        {
            // Both GetSizeInDirection overloads and the span helpers below pass true as the last
            // argument; the second overload measures around Location instead of a given point.
            return GetSizeInDirection(directionInGlobalCS, centerLocationInGlobalCS, true );
        }
        /// <summary>
        /// Calcs the size in the given direction relative to the point which is returned by the Location accessor
        /// </summary>
        public Double GetSizeInDirection(Vec3 directionInGlobalCS)
        {
            Vec3 centerLocationInGlobalCS = Location;
            return GetSizeInDirection(directionInGlobalCS, centerLocationInGlobalCS, true );
        }

        public Double GetSpanMax(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS)
        {
            return GetSpanMax(directionInGlobalCS, centerLocationInGlobalCS, true );
        }
        public Double GetSpanMin(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS)
        {
            return GetSpanMin(directionInGlobalCS, centerLocationInGlobalCS, true );
        }

        /// <summary>
        /// Only texture meshes carry stored view axes; null means no preferred directions, and
        /// callers must handle it.
        /// </summary>
        public virtual Vec3[] GetZoomToObjectStandardDirections()
        {
            { // Mesh data-stored parameters
                if (!String.IsNullOrEmpty(GetMeshData_String("IsTextureMesh")))
                {
                    // A missing direction falls back to the zero vector, which the checks below
                    // reject, so all three stored directions must exist and normalise to finite,
                    // non-zero vectors.
                    Vec3 viewDirection = GetMeshData_Direction("IsTextureMeshViewDirection" , true).GetValueOrDefault(Vec3.Zero).GetNormalized();
                    Vec3 viewDirectionAxisX = GetMeshData_Direction("IsTextureMeshViewAxisX" , true).GetValueOrDefault(Vec3.Zero).GetNormalized();
                    Vec3 viewDirectionAxisY = GetMeshData_Direction("IsTextureMeshViewAxisY" , true).GetValueOrDefault(Vec3.Zero).GetNormalized();
                    if (!viewDirection.isNaN_Or_Infinity
                    &&  !viewDirection.isZeroVector
                    &&  !viewDirectionAxisX.isNaN_Or_Infinity
                    &&  !viewDirectionAxisX.isZeroVector
                    &&  !viewDirectionAxisY.isNaN_Or_Infinity
                    &&  !viewDirectionAxisY.isZeroVector
                    )
                    {
                        // Order is X axis, Y axis, then view direction.
                        return new Vec3[] { viewDirectionAxisX, viewDirectionAxisY, viewDirection };
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Setting null or the current viewer is ignored; any other viewer moves the object.
        /// </summary>
        public Viewer Viewer
        {
            get
            {
                return m_ViewerRef;
            }
            set
            {
                Viewer viewerTEMP = m_ViewerRef;
                if ((value != null)
                &&  (viewerTEMP != value))
                {
                    // The added state is read before removal so that the object returns to the
                    // same state in the new viewer.
                    bool wasAdded = this.IsAddedToViewer;
                    viewerTEMP.RemoveObject(this, false);
                    // IDs are per viewer: the old ID is returned to the old viewer before
                    // m_ViewerRef changes, and a fresh one is taken from the new viewer, so
                    // CompareTo order can change after a move.
                    viewerTEMP.ReleaseViewerObjectID(this.m_ViewerObjectID);
                    m_ViewerRef = value;
                    m_ViewerObjectID = value.AcquireNextViewerObjectID(this);
                    // Writes the back reference into the native object after the new viewer and ID
                    // are in place.
                    StoreViewerObjectInObject3D();
                    if (wasAdded)
                    {
                        value.AddObject(this);
                    }
                }
            }
        }

        /// <summary>
        /// Adds itself to the viewer only when addToViewer is true; fields are set before
        /// constructorInitializeViewerObject runs.
        /// </summary>
        public unsafe ViewerObject(Viewer viewer, Object3D *pObject, bool addToViewer)
        {
            m_SharedPropertyReferenceObject = null;
            FlatShadingOnlyBackupParameter = FlatShadingParameter.FlatShading;
            m_dontCreateContextMenuEntry = false;
            m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
            constructorInitializeViewerObject(viewer, pObject);
            if (addToViewer)
            {
                viewer.AddObject(this);
            }
        }

        /// <summary>
        /// Wraps pMesh in a new native object, which takes the mesh over (it is freed with this
        /// object); added to the viewer with addToViewer when there is one.
        /// </summary>
        public unsafe ViewerObject(Viewer viewer, IMesh *pMesh, bool addToViewer)
        {
            m_SharedPropertyReferenceObject = null;
            FlatShadingOnlyBackupParameter = FlatShadingParameter.FlatShading;
            m_dontCreateContextMenuEntry = false;
            m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
            // Unlike the other constructors, a null viewer is accepted here for the add step,
            // which is skipped then.
            constructorInitializeViewerObject(viewer, Object3D.Create(pMesh));
            if (addToViewer && viewer != null)
            {
                viewer.AddObject(this);
            }
        }

        /// <summary>
        /// Always adds the new object to the viewer, the same as the first constructor with
        /// addToViewer set to true.
        /// </summary>
        public unsafe ViewerObject(Viewer viewer, Object3D *pObject)
        {
            m_SharedPropertyReferenceObject = null;
            FlatShadingOnlyBackupParameter = FlatShadingParameter.FlatShading;
            m_dontCreateContextMenuEntry = false;
            m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
            constructorInitializeViewerObject(viewer, pObject);
            viewer.AddObject(this);
        }

        public void RaiseOnVisibilityChanged()
        {
            // Called from a non-UI thread, the method posts itself to the viewer's thread with
            // BeginInvoke and returns at once, so handlers run later and asynchronously.
            if (m_ViewerRef != null && m_ViewerRef.InvokeRequired)
            {
                ViewerObjectRaiseEventDelegate d = new ViewerObjectRaiseEventDelegate(RaiseOnVisibilityChanged);
                m_ViewerRef.BeginInvoke(d);
            }
            else
            {
                if (m_OnVisibilityChanged != null)
                {
                    // Object handlers run first, then the viewer-wide visibility event for this
                    // object.
                    m_OnVisibilityChanged(this);
                }
                if (m_ViewerRef != null)
                {
                    m_ViewerRef.RaiseOnVisiblityOfObjectChangedEvent(this);
                }
            }
            GC.KeepAlive(this);
        }

        public void RaiseOnAddObjectToViewer()
        {
            if (m_ViewerRef != null && m_ViewerRef.InvokeRequired)
            {
                ViewerObjectRaiseEventDelegate d = new ViewerObjectRaiseEventDelegate(RaiseOnAddObjectToViewer);
                m_ViewerRef.BeginInvoke(d);
            }
            else
            {
                // Add raises m_OnAddObjectToViewer before m_OnVisibilityChanged, and removal below raises m_OnVisibilityChanged before m_OnRemoveObjectFromViewer. Handlers
                // that depend on that order should keep it.
                if (m_OnAddObjectToViewer != null)
                {
                    m_OnAddObjectToViewer(this);
                }
                if (m_OnVisibilityChanged != null)
                {
                    m_OnVisibilityChanged(this);
                }
                // Group-name listeners are only told when the object belongs to a named group.
                if (m_VisibilityGroupName != null)
                {
                    RaiseOnVisibilityGroupNameChanged();
                }
            }
            GC.KeepAlive(this);
        }

        public void RaiseOnRemoveObjectFromViewer()
        {
            if (m_ViewerRef != null && m_ViewerRef.InvokeRequired)
            {
                ViewerObjectRaiseEventDelegate d = new ViewerObjectRaiseEventDelegate(RaiseOnRemoveObjectFromViewer);
                m_ViewerRef.BeginInvoke(d);
            }
            else
            {
                if (m_OnVisibilityChanged != null)
                {
                    m_OnVisibilityChanged(this);
                }
                if (m_OnRemoveObjectFromViewer != null)
                {
                    m_OnRemoveObjectFromViewer(this);
                }
                if (m_VisibilityGroupName != null)
                {
                    RaiseOnVisibilityGroupNameChanged();
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Shortcut for the overload taking false.
        /// </summary>
        public void updateIlluminationColorToObject3d() { updateIlluminationColorToObject3d(false); }
        /// <summary>
        /// Calls Viewer.ZoomToObject() with default parameters
        /// true = make so small that any rotation is in view.
        /// </summary>
        public virtual void ZoomToObject(bool makeSoSmallThatAnyRotationIsInView)
        {
            // A zero vector is passed as the view direction, the value this shortcut always uses.
            Vec3 viewDirection = new Vec3(0, 0, 0);
            ZoomToObject(makeSoSmallThatAnyRotationIsInView, viewDirection);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Calls Viewer.ZoomToObject() with default parameters
        /// true = make so small that any rotation is in view.
        /// </summary>
        public virtual void ZoomToObject(Vec3 viewDirection)
        {
            // Uses true for makeSoSmallThatAnyRotationIsInView.
            ZoomToObject(true, viewDirection);
        }

        /// <summary>
        /// Calls Viewer.ZoomToObject() with default parameters
        /// true = make so small that any rotation is in view.
        /// </summary>
        public virtual void ZoomToObject()
        {
            // Goes through the bool overload, so it ends with true and a zero view direction.
            ZoomToObject(true);
        }

         /// <summary>
        /// Returns false if the difference between view plane and object is too large (has no sense).
        /// If a ViewerObject is not visible or not added to a viewer we will always return false without doing anything.
        /// </summary>
        /// <returns>false if the object is hidden or not added to a viewer</returns>
        public bool ZoomOutUntilCompletelyVisible()
        {
            if (Visible && this.IsAddedToViewer)
            {
                // The box is oriented to the viewer's current view direction, unlike
                // BoundingBoxO_XY, which is fixed to +Z.
                bool ret = Viewer.ZoomOutUntilFullyVisible(GetBoundingBoxO_XY(Viewer.ViewDirection));
                GC.KeepAlive(this);
                return ret;
            }
            return false;
        }

        /// <summary>
        /// When getting returns Opacity as negative double
        /// if ViewerObject is not visible.
        /// When setting a -Opacity value
        /// the ViewerObject will be set to Visible = false . . .
        /// </summary>
        public double OpacitySignedWithVisibility
        {
            // Visible at opacity 0.4 reads 0.4; hidden at 0.4 reads -0.4.
            get
            {
                double ret = Opacity;
                if (!Visible)
                {
                    return -ret;
                }
                return ret;
            }
            set
            {
                // The sign drives visibility and the magnitude is the opacity: -0.7 hides the
                // object and sets 0.7, and 0 leaves visibility as it is and sets opacity 0.
                double newOpacity = Math.Abs(value);
                if (value < 0 && Visible == true)
                {
                    Visible = false;
                }
                else if (value > 0 && Visible == false)
                {
                    Visible = true;
                }
                // Opacity is only assigned when it differs, so an unchanged magnitude triggers no
                // opacity setter work.
                if (Opacity != newOpacity)
                {
                    Opacity = newOpacity;
                }
            }
        }

        // Raised by SaveToFileByUser to query the transformation matrix to save with.
        // Setting the abort flag cancels the save.
        public event OnSaveToFileByUserQueryMatrixEventHandler OnSaveToFileByUserQueryMatrix
        {
            add { m_OnSaveToFileByUserQueryMatrix += value; }
            remove { m_OnSaveToFileByUserQueryMatrix -= value; }
        }

        public virtual RetVal SaveToFileByUser(MeshFileFormat fmt, string fileName)
        {
            // Identity is used when no handler is attached or when handlers leave the matrix
            // unchanged.
            Matrix4 sessionTransformationMatrix = Matrix4.Identity;
            bool abortedByUser = false;
            if (m_OnSaveToFileByUserQueryMatrix != null)
            {
                // The flag and matrix are passed by reference, so with several handlers each one
                // sees the changes made by those before it; the abort flag is checked once after
                // all have run.
                m_OnSaveToFileByUserQueryMatrix(this, fmt, fileName, ref abortedByUser, ref sessionTransformationMatrix);
                if (abortedByUser)
                {
                    return RetVal.UserBreak;
                }
            }
            // A handler that returns a matrix with NaN, infinite or all-zero entries causes an
            // exception rather than a save.
            if (sessionTransformationMatrix.isNaN_Or_Infinity || sessionTransformationMatrix.isZero)
            {
                throw new System.NotFiniteNumberException("OnSaveToFileByUserQueryMatrix generated  invalid matrix");
            }
            return this.SaveToFile(fmt, fileName, sessionTransformationMatrix);
        }

        /// <summary>
        /// No mesh means not confidential; otherwise the native forged-output flag, a stored
        /// IsConfidentialActivated value of 1 or more (missing counts as 0), or the file-name check
        /// makes it confidential.
        /// </summary>
        public virtual unsafe bool IsConfidential
        {
            get
            {
                IMesh* mesh = this.GetMesh();
                if (mesh == null)
                    return false;
                if (MelsaRenNatives.IsOutputAsForgedMeshOnly(mesh))
                    return true;
                return
                  this.GetMeshData_Int("IsConfidentialActivated").GetValueOrDefault()
                  >= 1
                  || IsConfidentialFileName(FileName);
            }
        }

        public virtual bool IsConfidentialForbidSetMeshByMergingOrCopyFromThisMesh
        {
            get
            {
                if (!this.IsConfidential)
                {
                    return false;
                }
                // Confidential but empty meshes do not forbid merging or copying.
                if (this.TriangleCount == 0)
                {
                    return false;
                }

                // Tests a single bit of the stored flags; missing flags read as 0 and give false.
                return ( this.GetMeshData_Int("IsConfidentialActivatedFlags").GetValueOrDefault() & 0x200 ) != 0; // MelsaRen::IMesh::STLFileReadWrite::ForbiddenFileFormatNoMerging
            }
        }
        public bool IsConfidentialByFileNameCheckOnly
        {
            get
            {
                return IsConfidentialFileName(FileName);
            }
        }
        public bool IsConfidential_IgnoreForMergingDueToOpenCryptoFileFormat
        {
            get
            {
                int IsConfidentialActivatedFlags = this.GetMeshData_Int("IsConfidentialActivatedFlags").GetValueOrDefault();
                // An exact comparison, not a bit test: 0x20 and 0x420 give true, while 0x20
                // combined with any other bit gives false.
                switch (IsConfidentialActivatedFlags)
                {
                    case 0x20:
                    // MelsaRen::IMesh::STLFileReadWrite::InputFileFormatCryptoLoadOSAnOutputSTL
                    case 0x420:
                    // MelsaRen::IMesh::STLFileReadWrite::InputFileFormatCryptoLoadOSAnOutputSTL | MelsaRen::IMesh::STLFileReadWrite::OutputSaveAsBinary
                    return true;
                    default:
                    break;
                }
                return false;
            }
        }

        public virtual unsafe bool IsMeshForbiddenToBeUsedForLibraryPurposesBecauseOfLicenseIssues
        {
            get
            {
                var mesh = this.GetMesh();
                if (mesh == null)
                    return false;
                // With no mesh the answer is false without a native call.
                bool our = MelsaRenNatives.IsMeshForbiddenToBeUsedForLibraryPurposesBecauseOfLicenseIssues(mesh);
                GC.KeepAlive(this);
                return our;
            }
        }
        public virtual unsafe void IsConfidentialActivateNow()
        {
            var mesh = this.GetMesh();
            if (mesh != null)
            {
                // The native crypto-only restriction is applied only when a mesh exists, but the
                // mesh-data marker is written in every case; with a mesh, IsConfidential then
                // reads true.
                MelsaRenNatives.EnforceSaveMeshToFileAllowCryptoOnly(mesh);
                GC.KeepAlive(this);
            }
            SetMeshData_Int("IsConfidentialActivated",1);
        }
        public virtual unsafe int IsConfidentialActivateFlagsCopyFromSourceObject(ViewerObject sourceObject)
        {
            // Returns 0 without calling native code when the source is null or either object has
            // no mesh; otherwise returns whatever the native copy reports.
            if ((sourceObject != null) && (this.GetMesh() != null) && (sourceObject.GetMesh() != null))
            {
                var thisMesh = this.GetMesh();
                var sourceObjectMesh = sourceObject.GetMesh();
                var out_value = MelsaRenNatives.CopyIsConfidentialActivatedFlags(thisMesh, sourceObjectMesh);
                GC.KeepAlive(this);
                return out_value;
            }
            GC.KeepAlive(this);
            return 0;
        }
        /// <summary>
        /// Applies the same native restriction as IsConfidentialActivateNow but writes no
        /// IsConfidentialActivated marker, so the mesh-data part of IsConfidential is unchanged.
        /// </summary>
        public unsafe void SaveMeshToFileAllowCryptoOnlyEnforceNow()
        {
            var mesh = this.GetMesh();
            if (mesh != null)
            {
                MelsaRenNatives.EnforceSaveMeshToFileAllowCryptoOnly(mesh); // SaveMeshToFileAllowCryptoOnly=true
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Does nothing when there is no mesh.
        /// </summary>
        public unsafe void OutputAsForgedMeshOnlyEnforceNow()
        {
            var mesh = this.GetMesh();
            if (mesh != null)
            {
                MelsaRenNatives.EnforceOutputAsForgedMeshOnly(mesh); // OutputAsForgedMeshOnly=true
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// This getter and OutputAsForgedMeshOnly read native flags and return false when there is
        /// no mesh.
        /// </summary>
        public virtual unsafe bool SaveMeshToFileAllowCryptoOnly
        {
            get
            {
                var mesh = this.GetMesh();
                if (mesh == null)
                    return false;
                var out_value = MelsaRenNatives.IsSaveMeshToFileAllowCryptoOnly(mesh);
                GC.KeepAlive(this);
                return out_value;
            }
        }
        public virtual unsafe bool OutputAsForgedMeshOnly
        {
            get
            {
                var mesh = this.GetMesh();
                if (mesh == null)
                    return false;
                bool out_value = MelsaRenNatives.IsOutputAsForgedMeshOnly(mesh);
                GC.KeepAlive(this);
                return out_value;
            }
        }

        /// <summary>
        /// Saves without transformation and raises no query event, unlike SaveToFileByUser.
        /// </summary>
        public RetVal SaveToFile(MeshFileFormat fmt, string fileName)
        {
            Matrix4 identity = Matrix4.Identity;
            RetVal ret = this.SaveToFile(fmt, fileName, identity);
            GC.KeepAlive(this);
            return ret;
        }

        public virtual void __SaveToDebugFile(string relativePathToFile)
        {
            // Uses the identity matrix, so the debug file keeps the mesh's current coordinates.
            Matrix4 identity = Matrix4.Identity;
            __SaveToDebugFile(relativePathToFile, identity);
        }

        /// <summary>
        /// The two flags select the accelerator kind: this passes (false, true) and the
        /// point-search variant passes (true, false).
        /// </summary>
        public virtual void InitMeshAcceleratorsForRays()
        {
            InitMeshAccelerators(false, true);
        }

        public virtual void InitMeshAcceleratorsForPointSearch()
        {
            InitMeshAccelerators(true, false);
        }
        /// <summary>
        /// The parameterless form only builds the ray accelerators.
        /// </summary>
        public virtual void InitMeshAccelerators()
        {
            InitMeshAcceleratorsForRays();
        }

    }
}
