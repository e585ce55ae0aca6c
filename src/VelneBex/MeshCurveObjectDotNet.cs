/*
 * Wraps a native curve-on-mesh object as a viewer object, paired with a native mesh, and keeps its
 * display settings and status flags. It draws with a fixed dark red material and rebuilds its
 * render data whenever the material changes. Setting ModifiableByMouseButtons to anything other
 * than MouseButtonNone subscribes mouse handlers on this object and on the viewer. While the
 * chosen buttons are held, mouse moves drag an optional arrow marker. When the buttons are
 * released, or when the object is removed from the viewer, the marker is removed and editing is
 * switched off. Disposal only drops the reference to the basement tooth object and then hands over
 * to the base class.
 */
using Microsoft.Win32;
using Microsoft.CSharp;
using System;
using System.Linq;
using System.Runtime.CompilerServices; // for verbatim string
using System.Runtime.InteropServices; // for marshalling

using System.Windows.Forms;
using System.Drawing;

namespace VelneBex
{
    [Serializable]
    public partial class MeshCurveObjectDotNet : ViewerObject
    {

        //////////////////////
        // public user modifiable members


        #region Public Modifiers / numeric members / bool modifiers

        public override unsafe string ToString()
        {
            // Reads the native curve and mesh pointers only to print their addresses. With Name
            // "m1", ID 7 and PointCount 12 the text starts "MeshCurveObjectDotNet m1 : ID=7
            // Type:VelneBex.MeshCurveObjectDotNet : 12 Points : pMesh = ". A disposed object gets
            // " [DISPOSED]" before the name, with no space after it.
            nint pCurve = new IntPtr((void*)GetMeshCurve());
            nint pMesh = new IntPtr((void*)GetMesh());
            string s = "MeshCurveObjectDotNet ";
            if (IsDisposedViewerObject)
                s += " [DISPOSED]";
            s += Name + " : ID=" + ViewerObjectID;
            s += " Type:" + GetType().ToString() + " : " + PointCount;
            s += " Points : pMesh = " + pMesh.ToString() + " pCurve=" + pCurve.ToString();
            // Keeps the object reachable up to this point, so it cannot be collected or finalized
            // while the pointers read above are still in use.
            GC.KeepAlive(this);
            return s;
        }

        /// <summary> Gets the default rendering material. overides ViewerObject.
        /// </summary>
        public override RenderMaterial GetDefaultRenderMaterial()
        {
            // Uses the same static dark red material that any caller can get without an instance.
            RenderMaterial mat = GetDefaultPreparationMarginRenderMaterial();
            GC.KeepAlive(this);
            return mat;
        }

        public bool Modifiable_SnapToBoundaryPoints;
        public bool Modifiable_SnapToVertices;

        #endregion

        #region Public properties, id - and configuration interface for pointers

        public static RenderMaterial GetDefaultPreparationMarginRenderMaterial()
        {
            // Starts from the library default material and overrides only the colours. Diffuse
            // (100,10,10) gives the dark red base and specular (150,10,10) a red highlight.
            // Emissive black means the curve gives off no light of its own.
            RenderMaterial retmat = VelneBex.RenderMaterial.GetDefaultRenderMaterial();


            // set to dark red
            retmat.ColorDiffuse = Color.FromArgb(255, 100, 10, 10);
            retmat.ColorAmbient = Color.FromArgb(255, 20, 20, 20);
            retmat.ColorSpecular = Color.FromArgb(255, 150, 10, 10);
            retmat.ColorEmissive = Color.FromArgb(255, 0, 0, 0);
            retmat.ColorShininess = 1.0;

            return retmat;
        }

        /// <summary>
        /// Always reports zero vertices for this object, whatever the base class would count.
        /// </summary>
        public override int VertexCount  // virtual (in viewerObject)
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Holds only a reference. DisposeUnmanaged clears it and never disposes the object it
        /// points to.
        /// </summary>
        public ViewerObject BasementToothObject
        {
            get
            {
                return m_BasementToothObject;
            }
            set
            {
                m_BasementToothObject = value;
            }
        }

        #endregion

        #region flags for details settings and handling in backgorund.


        /// <summary>
        /// These flags are only stored and returned through their properties. This code never reads
        /// them to change behaviour.
        /// </summary>
        private bool m_WasRestored;
        private bool m_AutoDetectUsed;
        /// <summary>
        /// Nullable, so "never set" (null) stays separate from an explicit false.
        /// </summary>
        private bool? m_SubgingivaDetectorUsed;
        private bool m_UserIgnoredToothInconsistencyAlongJaw;
        #endregion

        #region members

        /// <summary>
        /// Its End follows the mouse while editing is active. It is removed from the viewer and set
        /// to null when the buttons are released or when this object leaves the viewer.
        /// </summary>
        protected ArrowObject m_ModifiableArrowMarker;
        private int m_ModifiedByUserNumber;
        /// <summary>
        /// Invalidated on every change of ModifiableByMouseButtons and whenever a mouse move
        /// arrives without the editing buttons held.
        /// </summary>
        private Vec3 m_ModifyableLastMousePosition;
        private ViewerMouseButtons m_Modifiable;
        private Vec3 m_AxisOfDetection;
        private double m_LineThickness;
        /// <summary>
        /// Only read through IsClosedCircle here. Nothing in this code assigns it.
        /// </summary>
        private bool m_PreparationMarginIsClosedCircle;
        private ViewerObject m_BasementToothObject;
        private WeightFunctionShapeObject shapeObj;

        #endregion

        #region dispose worker functions

        //worker function to get rid of unmanaged memories
        private void DisposeManaged() // CONFIG Dispose() 
        {
            // The managed path runs the unmanaged worker as well, so both disposal paths clear the
            // same references.
            DisposeUnmanaged();
        }
        //worker function to get rid of unmanaged memories
        private void DisposeUnmanaged() // CONFIG Dispose() 
        {
            // process own remove functions
            if (m_BasementToothObject != null)
            {
                // Only the reference is dropped. This matches the rule in Dispose that other
                // objects must not be accessed during disposal.
                m_BasementToothObject = null;
            }
        }
        #endregion  


        /// <summary> Function to set curve feature group
        /// </summary>
        public void SetFeatureLabels(FeatureLabel setTheseFeatureLabe, FeatureLabel afterRemovingTheseFeatureLabels)
        {
            // Forwards to the three-argument overload with 0 as the last argument.
            SetFeatureLabels(setTheseFeatureLabe, afterRemovingTheseFeatureLabels, 0);
        }
        
        /// <summary> Overides a polymorphic base class function which apply different smoothing settings to fit class property.
        /// </summary>
        public override RetVal SmoothNow(int smoothCount)
        {
            // Routes the generic smoothing request of the base class to the curve-specific
            // smoothing, passing false as its first argument.
            return SmoothPreparationMargin(false, smoothCount);
        }

        public bool IsClosedCircle
        {
            get
            {
                return m_PreparationMarginIsClosedCircle;
            }
        }

        public RetVal MoveToVertices()
        {
            return MoveToVertices(false);
        }

        public RetVal FixCurveConsistency()
        {
            // The parameterless form always passes 4. The context-menu fix action uses this form
            // too.
            return FixCurveConsistency(4);
        }


        public Vec3 AxisOfDetection
        {
            get
            {
                return m_AxisOfDetection;
            }
            set
            {
                m_AxisOfDetection = value;
            }
        }
        // Public Modifiable


        #region Modifiable (eg public ViewerMouseButtons ModifiableByMouseButtons {get; set;})

        /// <summary> Mouse buttons by which the curve can be modified.
        /// </summary>
        public ViewerMouseButtons ModifiableByMouseButtons
        {
            get
            {
                return m_Modifiable;
            }
            set
            {
                // Invalidated even when the new value equals the old one.
                m_ModifyableLastMousePosition.invalidate();
                m_Modifiable = value;
                // MouseButtonNone unsubscribes every editing handler. Any other value, including
                // button combinations, subscribes them.
                if (value == ViewerMouseButtons.MouseButtonNone)
                    this.SetModifiableMouseEventHandlers(false);
                else
                    this.SetModifiableMouseEventHandlers(true);
            }
        }

        public void ToggleModifiable(object sender, System.EventArgs  e)
        {

            // Only None switches to Left. Any other value switches to None, so Right becomes None
            // and not Left.
            this.ModifiableByMouseButtons =
                (this.m_Modifiable == ViewerMouseButtons.MouseButtonNone)
                ? ViewerMouseButtons.MouseButtonLeft // default for toggling
                : ViewerMouseButtons.MouseButtonNone;
            // Only a menu item sender gets its check mark updated. Other senders just toggle the
            // state.
            System.Windows.Forms.ToolStripMenuItem strip = sender as System.Windows.Forms.ToolStripMenuItem;
            if (strip != null)
            {

                // toggleit is 1 whenever editing is enabled, so the check mark shows the state
                // just set.
                int toggleit = (this.m_Modifiable == ViewerMouseButtons.MouseButtonNone) ? 0 : 1;
                strip.Checked = toggleit != 0;
            }

            GC.KeepAlive(this);
        }

        #endregion

        #region Modified by User Number and Related Functions

        /// <summary> Function to get or to set a user modified curve
        /// </summary>
        public int ModifiedByUserNumber
        {
            get
            {
                return m_ModifiedByUserNumber;
            }
            set
            {
                m_ModifiedByUserNumber = value;
            }
        }
        #endregion 

        #region WasRestored Flag (public bool WasRestored {get; set;})

        public bool WasRestored
        {
            get
            {
                return m_WasRestored;
            }
            set
            {
                m_WasRestored = value;
            }
        }
        #endregion
        #region AutoDetectUsed Flag (eg public bool AutoDetectUsed {get; set;})

        public bool AutoDetectUsed
        {
            get
            {
                return m_AutoDetectUsed;
            }
            set
            {
                m_AutoDetectUsed = value;
            }
        }
        public bool? SubgingivaDetectorUsed
        {
            get
            {
                return m_SubgingivaDetectorUsed;
            }
            set
            {
                m_SubgingivaDetectorUsed = value;
            }
        }
        #endregion
        

        #region user ignored tooth inconsistency flag

        public bool PreparationMarginUserIgnoredToothInconsistensyAlongJaw
        {
            get
            {
                return m_UserIgnoredToothInconsistencyAlongJaw;
            }
            set
            {
                m_UserIgnoredToothInconsistencyAlongJaw = value;
            }
        }
        #endregion
        /// <summary>
        ///  Config CALL - overide this function in order to get notified
        ///  each time we assign a new  rendermdaterial to the object
        /// </summary>
        protected override void OnRenderMaterialChanged()
        {
            // Rebuilds the curve's render data so that the newly assigned colours take effect.
            ForceRefreshCurveRenderData();

        }


        #region Modifiable

        /// <summary> Function to enable or disable mouse handling to modify the curve object.
        /// </summary>
        protected void SetModifiableMouseEventHandlers(bool onOff)
        {
            // turn off always
            this.OnMouseUpObject -= OnModifiableMouseUpObjectEventForAnyObject; this.OnMouseDownObject -= OnModifiableMouseDownEventForAnyObject;
            // Every subscription is removed before any is added, so calling this twice with true
            // still leaves one handler per event. Removing with a new delegate instance works
            // because C# delegates compare equal by target and method. Removing a handler that was
            // never added does nothing.
            Viewer.OnMouseUpObject -= new OnMouseUpObjectEvent(OnModifiableMouseUpObjectEventForAnyObject);
            Viewer.OnMouseMoveOverObject -= new OnMouseMoveOverObjectEvent(OnModifiableMouseMoveEventForAnyObject);
            this.OnRemoveObjectFromViewer -= OnModifiableRemoveFromViewerEvent;

            // Mouse moves are taken from the viewer, not from this object, so dragging keeps
            // working when the pointer leaves the curve. Mouse-up is subscribed both here and on
            // the viewer.
            if ((onOff == true))
            {
                this.OnMouseUpObject += OnModifiableMouseUpObjectEventForAnyObject; this.OnMouseDownObject += OnModifiableMouseDownEventForAnyObject;
                Viewer.OnMouseUpObject += new OnMouseUpObjectEvent(OnModifiableMouseUpObjectEventForAnyObject);
                Viewer.OnMouseMoveOverObject += new OnMouseMoveOverObjectEvent(OnModifiableMouseMoveEventForAnyObject);
                this.OnRemoveObjectFromViewer += OnModifiableRemoveFromViewerEvent;
            }
        }
        #endregion

        #region events catching code. all prefixed OnModifiable..EventForAnyObject
        /// <summary> A function that is called when moving the mouse before the event is broadcasted to subscribing objects
        /// </summary>
        protected virtual void OnModifiableMouseMoveEventForAnyObject(ViewerMouseEventArgs argsMayBeNull)
        {
            // A null argument does nothing. The marker and the stored position stay as they are.
            if (argsMayBeNull != null)
            {
                // An earlier handler can set IgnoreFurtherEvents to stop the event here.
                if (argsMayBeNull.IgnoreFurtherEvents == true)
                {
                    GC.KeepAlive(this);
                    return;
                }

                // always setup the object part info in the base object
                ObjectPartInfo opin = argsMayBeNull.ObjectPartInfo;
                // Both conditions must hold: editing must be enabled, and the viewer must report
                // the configured buttons as currently pressed.
                if ((ModifiableByMouseButtons != ViewerMouseButtons.MouseButtonNone) &&
                    (Viewer.get_ViewerMouseButtonsActive(m_Modifiable) == true))
                {
                    // move the arrow marker, if any
                    if (m_ModifiableArrowMarker != null)
                    {
                        ArrowObject arrow = m_ModifiableArrowMarker;
                        Ray ray = opin.RayGlobal;
                        Vec3 fromPoint = ray.Direction;
                        // The tip sits one ray-direction length back from the hit point, towards
                        // the eye. Example: a hit at (0,0,10) with direction (0,0,1) puts the
                        // arrow end at (0,0,9).
                        Vec3 tip = opin.LocationGlobal - fromPoint;
                        arrow.End = tip;
                    }
                }
                else
                {
                    // This branch runs when the buttons are not held, so any drag in progress ends
                    // here.
                    m_ModifyableLastMousePosition.invalidate();

                    // A marker that is already disposed is not removed again, but the reference is
                    // still cleared below.
                    if (m_ModifiableArrowMarker != null)
                        if (m_ModifiableArrowMarker.IsDisposedViewerObject != true)
                            Viewer.RemoveObject(m_ModifiableArrowMarker, true);
                    m_ModifiableArrowMarker = null;
                }
                GC.KeepAlive(this);
                return;
            }
            GC.KeepAlive(this);
            return;
        }


        protected virtual void OnModifiableRemoveFromViewerEvent(ViewerObject vobj)
        {
            // the arrowObjct is detached from this call
            if (m_ModifiableArrowMarker != null && Viewer != null && m_ModifiableArrowMarker.IsAddedToViewer)
            {
                Viewer.RemoveObject(m_ModifiableArrowMarker, true); // disposes it
                m_ModifiableArrowMarker = null;
            }
            // Setting None unsubscribes every editing handler, including this one, so the removal
            // is handled once.
            this.ModifiableByMouseButtons = ViewerMouseButtons.MouseButtonNone;

        }

        #endregion
        // metoder to catch various events
        #region Catching On Tooth Number Changed

        private void CatchOnToothNumberChangedEvent() // CONFIG  CompleteCurveConstructor
        {
        }
        #endregion
        #region Invoking a Function Which would be Nice to Include as an API Function


        private void InvokeMoveToVertices(object sender, System.EventArgs e)
        {
            // Event-handler form for menu wiring. It calls MoveToVertices with false and discards
            // the returned status.
            MoveToVertices(false);
        }
        #endregion 
        #region Invoking Check and Fixing of a Consistent Preparation Margin Curve (Also Only Locally)

        private void InvokeCheckConsistency(object sender, System.EventArgs e)
        {
            // Only checks the curve. The result is shown in a message box, with the status turned
            // into text by Module1.RetValToString when it is not OK.
            RetVal rv = CheckCurveConsistency();
            
            if (rv == RetVal.OK)
            {
                MessageBox.Show("Curve Consistency Ok!");
            }
            else
            {
                string log = Module1.RetValToString(rv);
                MessageBox.Show("Curve Consistency INVALID, rv=" + log);
            }
            GC.KeepAlive(this);
        }

        private void InvokeFixConsistency(object sender, System.EventArgs e)
        {
            // Runs the fix with its default argument and reports the returned status in the same
            // messages as the check.
            RetVal rv = FixCurveConsistency();

            if (rv == RetVal.OK)
            {
                MessageBox.Show("Curve Consistency Ok!");
            }
            else
            {
                string log = Module1.RetValToString(rv);
                MessageBox.Show("Curve Consistency INVALID, rv=" + log);
            }
            GC.KeepAlive(this);
        }
        #endregion 


        private void CreateContextMenuStripContent(ToolStripItemCollection objectItem,
                                                                                ObjectPartInfo objPart)
        {
            // Adds no menu items. It only reads objPart.obj, and only when both arguments are
            // non-null.
            if ((objectItem != null) && (objPart != null))
            {
                _ = objPart.obj;
            }
        }



        private void PreparationMarginAddedToViewer(ViewerObject obj)
        {
        }



        #region catch & listen to events
        private void CatchCurveObjectReferenceChanged(ViewerObject obj) // CONFIG
        {
        }
        #endregion

        // do dispose operations here.
        protected override void Dispose(bool disposing) // virtual
        {
            // disposing is true for an explicit Dispose call and false from finalization,
            // following the standard .NET pattern. Both branches end up in DisposeUnmanaged.
            if (disposing)
            {
                try
                {
                    // NOTE !!! We cannot access the tooth or anotherObject here.  !!!
                    // Reason is that the other objects may have already been deleted

                    // remove stuff here
                    DisposeManaged();
                }
                finally
                {
                    // Placed in finally, so the base class cleanup still runs if the worker
                    // throws.
                    base.Dispose(disposing);
                }
            }
            else
            {
                try
                {
                    // same here no access to other objects.

                    // remove stuff here
                    DisposeUnmanaged();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
    }
}
