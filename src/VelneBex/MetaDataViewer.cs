/*
 * Lists the metadata entries of a ViewerObject's mesh and edits the selected one, either in a
 * group box or with edit objects in the object's viewer. Setting ViewerObject rebuilds the sorted
 * list through UpdateMetaNameList, and a selection runs ShowCurrentMetaData. That method either
 * fills a group box and moves it into the right cell of tlpMain with ShowInPanel, or hands the 3D
 * kinds to ShowMetaDataIn3D. Edits made in the controls or dragged in the viewer go back into the
 * mesh through SetCurrentMetaData. m_CurrentVisualization records what is shown, and
 * CleanUpVisualization must undo it before the next entry is shown. The change handlers check that
 * field, so filling a control while it is Type_None writes nothing back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelsaRen;


namespace VelneBex
{
    public partial class MetaDataViewer : UserControl
    {
        #region Member Variables and Initialization

        private GroupBox gbString;
        private GroupBox gbInt;
        private GroupBox gbDouble;
        private Button btnDelete;
        private Button btnRename;
        private Button btnNew;
        private Button btnSave;
        /// <summary>
        /// Which kind of entry is shown. CleanUpVisualization switches on it to know which box to
        /// hide and which events and objects to release, and most handlers do nothing while it is
        /// Type_None.
        /// </summary>
        protected VisualizationType m_CurrentVisualization;
        private GroupBox gbPoint;
        private TextBox tbString;
        private NumericUpDown nudInt;
        private TextBox tbDouble;
        private Button btnProject;
        private GroupBox gbPointArray;
        private Button btnProjectAll;
        private Button btnProjectCur;
        private CheckBox cbDragOnMesh;
        private CheckBox cbDragArrayOnMesh;
        private Label lblRadius;
        private TextBox tbRadius;
        private Label lblArrayRadius;
        private TextBox tbArrayRadius;
        private Label label2;
        private GroupBox gbDirection;
        private Label lblDirectionLength;
        private TextBox tbDirectionLength;
        private FlowLayoutPanel flpButtons;
        private TableLayoutPanel tlpMain;
        private CheckBox cbDirectionScale;
        private TableLayoutPanel tlpPointArray;
        private FlowLayoutPanel flpPointArray;
        private FlowLayoutPanel flpPoint;
        private FlowLayoutPanel flpPoint2;
        private TableLayoutPanel tlpDirection;
        private GroupBox gbDirectionPointArray;
        private TableLayoutPanel tlpDirectionPointArray;
        private TextBox tbDirectionPointArrayRadius;
        private Label lblDirectionPointRadius;
        private Label lblArrowLength;
        private TextBox tbDirectionPointArrayArrowLength;
        private GroupBox gbCompression;
        private ComboBox cbCompressionFeatureLabel;
        private Button btnCompressFeatureLabel;
        private Button btnDecompressFeatureLabel;
        private FlowLayoutPanel flpCompression;
        private TableLayoutPanel tlpButtons;
        private GroupBox gbIntArray;
        private GroupBox gbDoubleArray;
        private Label label1;
        private ListView lvIntArray;
        private ListView lvDoubleArray;
        private GroupBox gbDirectionNormalized;
        private Button btnDirectionNormalizedCurrentViewAxis;
        private TableLayoutPanel tlpIntArray;
        private Button btnIntArrayNew;
        private Button btnIntArrayDelete;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btnDoubleArrayNew;
        private Button btnDoubleArrayDelete;
        private GroupBox gbCylinder;
        private TableLayoutPanel tlpCylinder;
        private FlowLayoutPanel flpCylinder1;
        private Label lblCylinderRadius;
        private TextBox tbCylinderRadius;
        private FlowLayoutPanel flpCylinder2;
        private Label lblCylinderHeight;
        private TextBox tbCylinderHeight;
        private Button btnCylinderHeightInfinity;
        private CheckBox cbDirectionPointArrayDragOnMesh;
        private Label label4;
        private Label label3;
        private SplitContainer splitMain;
        private GroupBox gbMatrix4;
        private TextBox tbMatrix4TransZ;
        private TextBox tbMatrix4TransY;
        private TextBox tbMatrix4TransX;
        private GroupBox gbMatrix4Angle;
        private TextBox tbMatrix4Angle;
        private RadioButton rbMatrix4AngleDeg;
        private RadioButton rbMatrix4AngleRad;
        private CheckBox cbMatrix4DrawCube2;
        private CheckBox cbMatrix4DrawCube1;
        private Label lblMatrix4TranslationZ;
        private Label lblMatrix4TranslationY;
        private Label lblMatrix4TranslationX;
        private Button btnMatrix4Output;
        private ComboBox cbMatrix4Visualization;
        private FlowLayoutPanel flpMatrix4TranslationPointRadius;
        private Label lblMatrix4TranslationPointRadius;
        private TextBox tbMatrix4TranslationPointRadius;
        private FlowLayoutPanel flpMatrix4Rotation;
        private TableLayoutPanel tlpMatrix4RotationAngle;
        private FlowLayoutPanel flpMatrix4Translation;
        private TableLayoutPanel tlpMatrix4TranslationValues;
        private TableLayoutPanel tlpMatrix4;
        private FlowLayoutPanel flpMatrix4Controls;
        private Button btnDirectionInvert;
        private FlowLayoutPanel flpDirectionNormalized;
        private Button btnDirectionNormalizedInvert;

        /// <summary>
        /// The object whose mesh metadata is listed; while it is set, its OnMeshChanged event is
        /// hooked to OnOnMeshChanged.
        /// </summary>
        private ViewerObject m_ViewerObject;
        /// <summary>
        /// The main viewer object of the shown entry: the point edit object, the arrow, the
        /// cylinder or box marker, or the transformed cube or translation point of a matrix.
        /// </summary>
        private ViewerObject m_VisualizationViewerObject;
        /// <summary>
        /// Further viewer objects of the shown entry: one arrow per pair for direction arrays, or,
        /// for the matrix rotation panel, the axis arrow [0], the angle editor [1] and the
        /// axis-aligned cube [2].
        /// </summary>
        private List<ViewerObject> m_VisualizationViewerObjects;
        private ListBox lbMetaNames;
        /// <summary>
        /// Entry names in the list box's own (sorted) order, so lbMetaNames.SelectedIndex indexes
        /// this list directly.
        /// </summary>
        private List<string> m_MetaNames;
        /// <summary>
        /// Index into m_MetaNames of the shown entry; -1 when none is selected.
        /// </summary>
        private int m_CurrentMetaIndex;
        /// <summary>
        /// Name to select after the next list rebuild (a new or renamed entry); UpdateMetaNameList
        /// reads it once and clears it.
        /// </summary>
        private string m_AuxiliaryMetaDataName;

        /// <summary>
        /// True while UpdateMetaNameList refills the list box, so the selection events this raises
        /// do not tear down and rebuild the view midway.
        /// </summary>
        private bool m_IgnoreListBoxChanges;

        /// <summary>
        /// Vertex index of the point under the mouse, which is drawn at 1.8 times the radius; -1
        /// when none is highlighted.
        /// </summary>
        private int m_PointArrayHighlightedPoint;
        /// <summary>
        /// Point picked by a plain click: Shift+click inserts after it and "Project current"
        /// projects it; -1 for none.
        /// </summary>
        private int m_PointArraySelectedPoint;
        /// <summary>
        /// Set when the mouse moves over an object with the left button down, so the click that
        /// ends the drag does not also add, delete or select a point.
        /// </summary>
        private bool m_PointArrayDragging;
        /// <summary>
        /// One radius for all point edit objects; it starts at 0.2 and the radius text boxes change
        /// it.
        /// </summary>
        private float m_PointRadius;
        /// <summary>
        /// One arrow length for all arrows; it starts at 10 and the thickness is always 2 percent
        /// of it.
        /// </summary>
        private float m_DirectionLength;

        /// <summary>
        /// UseVertexColoring of the object before an int array was shown; it is restored on cleanup
        /// because choosing a feature label turns vertex colouring on.
        /// </summary>
        private bool m_UsedVertexColoring;

        /// <summary>
        /// True while a list view label edit is open, so a second activation does not call
        /// BeginEdit again.
        /// </summary>
        private bool m_ArrayListViewEditing;

        /// <summary>
        /// Corners of a cube with edge 1 around the origin; CreateCube scales the edge to half the
        /// object's diagonal.
        /// </summary>
        private Vec3 unitCubeMin;
        private Vec3 unitCubeMax;

        /// <summary>
        /// Rotation axis, angle (in radians), translation and object centre, which matrix4_read
        /// takes from a Matrix4 entry and matrix4_compose turns back into a matrix.
        /// </summary>
        private Vec3 rotationAxis;
        private Vec3 objectCenter;
        private Vec3 matrixTranslation;
        private float rotationAngle = 0;
        /// <summary>
        /// 0 for the rotation panel and 1 for translation, the same as the index of
        /// cbMatrix4Visualization.
        /// </summary>
        private int matrix4VisualizationType = 0;

        private System.ComponentModel.Container components;

        /// <summary>
        /// Called from Dispose(true). It unhooks the mesh event so the viewer object no longer
        /// calls into this control, tears down the shown entry, and disposes the designer
        /// components.
        /// </summary>
        private void Destruct()
        {
            // Remove event explicitly, since it is required to dispose the hook to this object.
            if (m_ViewerObject != null)
            {
                m_ViewerObject.OnMeshChanged -= new OnMeshChangedEvent(OnOnMeshChanged);
            }

            CleanUpVisualization();
            (m_MetaNames as IDisposable)?.Dispose();

            components?.Dispose();
            GC.KeepAlive(this);
        }

        #endregion

        /// <summary>
        /// Builds the type suffix of a list box label ("name (Type)"). AABox3_INT is labelled
        /// "Int", and both AABox3_DOUBLE and Double read "Double". Any type missing from the switch
        /// reads "Unsupported".
        /// </summary>
        private string GetMetadataTypeAsString(MetaData.MetaDataType dataType)
        {
            switch (dataType)
            {
                case MetaData.MetaDataType.AABox3_INT: { return "Int"; }
                case MetaData.MetaDataType.AABox3_DOUBLE: { return "Double"; }
                case MetaData.MetaDataType.AABox3_VEC4: { return "Vec4"; }
                case MetaData.MetaDataType.Point: { return "Point"; }
                case MetaData.MetaDataType.DirectionNormalized: { return "DirectionNormalized"; }
                case MetaData.MetaDataType.Direction: { return "Direction"; }
                case MetaData.MetaDataType.Matrix4: { return "Matrix4"; }
                case MetaData.MetaDataType.OBox3: { return "OBox3"; }
                case MetaData.MetaDataType.ABox3: { return "ABox3"; }
                case MetaData.MetaDataType.String: { return "String"; }
                case MetaData.MetaDataType.Double: { return "Double"; }
                case MetaData.MetaDataType.PointArray: { return "PointArray"; }
                case MetaData.MetaDataType.Cylinder: { return "Cylinder"; }
                case MetaData.MetaDataType.DoubleArray: { return "DoubleArray"; }
                case MetaData.MetaDataType.IntArray: { return "IntArray"; }
                case MetaData.MetaDataType.DirectionArray: { return "DirectionArray"; }
                case MetaData.MetaDataType.DirectionArrayNormalized: { return "DirectionArrayNormalized"; }
                case MetaData.MetaDataType.Int64: { return "Int64"; }
                default: return "Unsupported";
            }
        }

        /// <summary>
        /// One value per kind of display: Int and Int64 share gbInt, and both direction array types
        /// are shown as Type_DirectionPointArray.
        /// </summary>
        protected enum VisualizationType
        {
            Type_None,
            Type_String,
            Type_Double,
            Type_Int,
            Type_Point,
            Type_PointArray,
            Type_OBox3,
            Type_ABox3,
            Type_Direction,
            Type_DirectionNormalized,
            Type_DoubleArray,
            Type_IntArray,
            Type_DirectionPointArray,
            Type_Cylinder,
            Type_Int64,
            Type_Matrix4
        }

        /// <summary>
        /// Undoes what ShowCurrentMetaData set up for the current kind and resets it to Type_None.
        /// Calling it a second time reaches the Type_None case and does nothing.
        /// </summary>
        private void CleanUpVisualization()
        {
            switch (m_CurrentVisualization)
            {
                case VisualizationType.Type_None:
                    break;
                case VisualizationType.Type_String:
                    gbString.Visible = false;
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_Double:
                    gbDouble.Visible = false;
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_Int:
                case VisualizationType.Type_Int64:
                    gbInt.Visible = false;
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_Point:
                    gbPoint.Visible = false;
                    m_CurrentVisualization = VisualizationType.Type_None;
                    // The point kind hooked only the view change handler, so only that one is
                    // removed.
                    m_ViewerObject.Viewer.OnViewerDrawingViewChanged -= handle_changed_view;
                    m_VisualizationViewerObject?.Dispose();
                    break;
                case VisualizationType.Type_PointArray:
                    m_CurrentVisualization = VisualizationType.Type_None;
                    gbPointArray.Visible = false;
                    m_ViewerObject.Viewer.OnViewerDrawingViewChanged -= handle_changed_view;
                    // These removals match the five handlers added by HookPointArrayEvents; a
                    // handler left attached would keep reacting to mouse events for the released
                    // edit object.
                    m_ViewerObject.Viewer.OnMouseMoveOverObject -= handle_mouse_move_over_point_array_event;
                    m_ViewerObject.Viewer.OnMouseEnterObject -= handle_mouse_enter_point_array_event;
                    m_ViewerObject.Viewer.OnMouseLeaveObject -= handle_mouse_leave_point_array_event;
                    m_ViewerObject.Viewer.MouseClick -= handle_mouse_click_point_array_event;
                    m_VisualizationViewerObject?.Dispose();

                    break;
                case VisualizationType.Type_Direction:
                    gbDirection.Visible = false;
                    m_VisualizationViewerObject?.Dispose();
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_DirectionNormalized:
                    gbDirectionNormalized.Visible = false;
                    m_VisualizationViewerObject?.Dispose();
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_DoubleArray:
                    gbDoubleArray.Visible = false;
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_IntArray:
                    gbIntArray.Visible = false;
                    gbCompression.Visible = false;
                    // Restores the vertex colouring saved when the int array was shown, since the
                    // feature label combo box turns colouring on.
                    m_ViewerObject.UseVertexColoring = m_UsedVertexColoring;
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_DirectionPointArray:
                    gbDirectionPointArray.Visible = false;
                    m_ViewerObject.Viewer.OnViewerDrawingViewChanged -= handle_changed_view;
                    m_ViewerObject.Viewer.OnMouseMoveOverObject -= handle_mouse_move_over_point_array_event;
                    m_ViewerObject.Viewer.OnMouseEnterObject -= handle_mouse_enter_point_array_event;
                    m_ViewerObject.Viewer.OnMouseLeaveObject -= handle_mouse_leave_point_array_event;
                    m_ViewerObject.Viewer.MouseClick -= handle_mouse_click_point_array_event;

                    m_VisualizationViewerObject?.Dispose();
                    // The pair arrows are taken out of the viewer one by one before the list is
                    // emptied.
                    foreach(var viewerObj in m_VisualizationViewerObjects)
                    {
                        m_ViewerObject.Viewer.RemoveObject(viewerObj, false);
                    }
                    m_VisualizationViewerObjects.Clear();
                    (m_VisualizationViewerObjects as IDisposable)?.Dispose();
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_Cylinder:
                    gbCylinder.Visible = false;
                    m_VisualizationViewerObject?.Dispose();
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                // Box markers have no group box; only the marker goes.
                case VisualizationType.Type_OBox3:
                case VisualizationType.Type_ABox3:
                    m_VisualizationViewerObject?.Dispose();
                    m_CurrentVisualization = VisualizationType.Type_None;
                    break;
                case VisualizationType.Type_Matrix4:
                    m_CurrentVisualization = VisualizationType.Type_None;
                    // What goes depends on which matrix panel is open; see
                    // matrix4_clean_up_visualization.
                    matrix4_clean_up_visualization();
                    gbMatrix4.Visible = false;
                    break;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Removes the objects of the open matrix panel: the rotation panel's arrow, angle editor
        /// and two cubes, or the translation panel's point and view handler. cbMatrix4Visualization
        /// calls it too, before it switches panels.
        /// </summary>
        private void matrix4_clean_up_visualization()
        {
            switch (matrix4VisualizationType)
            {
                case 0: // Rotation
                    foreach(ViewerObject viewerObj in m_VisualizationViewerObjects)
                    {
                        m_ViewerObject.Viewer.RemoveObject(viewerObj, false);
                    }
                    m_VisualizationViewerObjects.Clear();
                    (m_VisualizationViewerObjects as IDisposable)?.Dispose();
                    m_VisualizationViewerObject?.Dispose();
                    flpMatrix4Rotation.Visible = false;
                    break;
                case 1: // Translation
                    flpMatrix4Translation.Visible = false;
                    m_ViewerObject.Viewer.OnViewerDrawingViewChanged -= handle_changed_view;
                    m_VisualizationViewerObject?.Dispose();
                    break;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Fills the combo box with FeatureLabel names; the handlers parse the selected text back
        /// with Enum.Parse, so each item must stay an exact enum name.
        /// </summary>
        private void FillFeatureLabelComboBox()
        {
            ComboBox.ObjectCollection items = cbCompressionFeatureLabel.Items;
            items.Add(FeatureLabel.CUSP_TIP.ToString());
            items.Add(FeatureLabel.CUSP_1.ToString());
            items.Add(FeatureLabel.CUSP_2.ToString());
            items.Add(FeatureLabel.CUSP_3.ToString());
            items.Add(FeatureLabel.CUSP_4.ToString());
            items.Add(FeatureLabel.CUSP_5.ToString());
            items.Add(FeatureLabel.CHEWING_SURFACE.ToString());
            items.Add(FeatureLabel.CHEWING_SURFACE_BORDER.ToString());
            items.Add(FeatureLabel.FISSURE.ToString());
            items.Add(FeatureLabel.DESIRED_OCCLUSION.ToString());
            items.Add(FeatureLabel.EQUATOR.ToString());
            items.Add(FeatureLabel.CERV_BORDER.ToString());
            items.Add(FeatureLabel.APPROX_CONTACT.ToString());
            items.Add(FeatureLabel.PREPARATION_MARGIN.ToString());
            items.Add(FeatureLabel.ON_PREPARATION.ToString());
            items.Add(FeatureLabel.CONNECTOR_BORDER1.ToString());
            items.Add(FeatureLabel.CONNECTOR_BORDER2.ToString());
            items.Add(FeatureLabel.ON_PREPARATION_EXACT.ToString());
            items.Add(FeatureLabel.CROWN_BORDER.ToString());
            items.Add(FeatureLabel.INCISAL_EDGE.ToString());
            items.Add(FeatureLabel.RIDGE.ToString());
            items.Add(FeatureLabel.BOTTOM.ToString());
            items.Add(FeatureLabel.GINGIVA.ToString());
            items.Add(FeatureLabel.DEFORMABLE_MARKER.ToString());
            items.Add(FeatureLabel.TEMPORARY_REMOVE_MARKER.ToString());
            items.Add(FeatureLabel.TEMPORARY_ADD_MARKER.ToString());
            items.Add(FeatureLabel.TEMPORARY_PROCESS_FLAG.ToString());
            items.Add(FeatureLabel.TEMPORARY_PROCESS_FLAG2.ToString());
            items.Add(FeatureLabel.TEMPORARY_PROCESS_FLAG3.ToString());
            items.Add(FeatureLabel.TEMPORARY_PROCESS_FLAG4.ToString());
            items.Add(FeatureLabel.TEMPORARY_PROCESS_FLAG5.ToString());
            items.Add(FeatureLabel.TEMPORARY_PROCESS_FLAG6.ToString());
            // Item 26 in the order added above is TEMPORARY_PROCESS_FLAG. During construction
            // nothing is shown, so the selection handler colours nothing.
            cbCompressionFeatureLabel.SelectedIndex = 26;

            // Measures the width of each item's text in the combo box font and keeps the largest.
            int m_MaxItemTextHeight = 0;
            foreach (object itemText in cbCompressionFeatureLabel.Items)
            {
                int itemTextHeight = TextRenderer.MeasureText(itemText.ToString(), cbCompressionFeatureLabel.Font).Width;
                m_MaxItemTextHeight = itemTextHeight > m_MaxItemTextHeight ? itemTextHeight : m_MaxItemTextHeight;
            }
            // The box is as wide as the longest name plus a scroll bar, so no label is cut off.
            cbCompressionFeatureLabel.Size = new Size(SystemInformation.VerticalScrollBarWidth + m_MaxItemTextHeight, 21);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Edit step handler of point edit objects and arrows: each drag step is written back into
        /// the entry.
        /// </summary>
        private void handle_changed_point_data(BasicEditInterface sender)
        {
            UpdatePointMetaData();
        }

        /// <summary>
        /// The axis arrow of the rotation panel was dragged: the angle editor [1] is turned to the
        /// new axis, and the matrix is rebuilt and stored.
        /// </summary>
        private void handle_changed_rotation_axis(BasicEditInterface sender)
        {
            Vec3 newRotationAxis = ((DirectionEditInterface)sender).Direction;
            rotationAxis = newRotationAxis;
            ((AngleEditInterface)(m_VisualizationViewerObjects[1])).ChangeRotationAxis(rotationAxis);
            matrix4_update_rotation();
        }

        /// <summary>
        /// The angle editor was dragged: its angle (in radians, as rotationAngle keeps it) replaces
        /// the stored one.
        /// </summary>
        private void handle_changed_rotation_angle(BasicEditInterface sender)
        {
            rotationAngle = ((AngleEditInterface)sender).GetAngle();
            matrix4_update_rotation();
        }

        /// <summary>
        /// Moves the highlight to the point under the mouse. The old point goes back to
        /// m_PointRadius and the new one grows by 1.8, so with radius 0.2 it is drawn at 0.36.
        /// </summary>
        private unsafe void handle_mouse_move_over_point_array_event(ViewerMouseEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (args.IgnoreFurtherEvents)
            {
                GC.KeepAlive(this);
                return;
            }

            // A left button held while moving means a drag; the click that ends it is then only
            // used to clear m_PointArrayDragging.
            if (args.MouseEventArgs.Button == MouseButtons.Left)
            {
                m_PointArrayDragging = true;
            }

            ObjectPartInfo objInfo = args.ObjectPartInfo;

            // Mouse events on any other viewer object leave the highlight as it is.
            if (!ReferenceEquals(objInfo.ViewerObject, m_VisualizationViewerObject))
            {
                GC.KeepAlive(this);
                return;
            }

            Module1.SetPointRadius((CanvasObject*)m_VisualizationViewerObject.___GetObject3DPointer(), m_PointRadius, m_PointArrayHighlightedPoint, -1);
            m_PointArrayHighlightedPoint = objInfo.VertexID;
            Module1.SetPointRadius((CanvasObject*)m_VisualizationViewerObject.___GetObject3DPointer(), m_PointRadius * 1.8f, m_PointArrayHighlightedPoint, -1);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// When the mouse enters the point edit object, the point under it is highlighted at 1.8
        /// times the radius.
        /// </summary>
        private unsafe void handle_mouse_enter_point_array_event(ViewerMouseEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (args.IgnoreFurtherEvents)
            {
                GC.KeepAlive(this);
                return;
            }

            ObjectPartInfo objInfo = args.ObjectPartInfo;

            if (!ReferenceEquals(objInfo.ViewerObject, m_VisualizationViewerObject))
            {
                GC.KeepAlive(this);
                return;
            }

            m_PointArrayHighlightedPoint = objInfo.VertexID;
            Module1.SetPointRadius((CanvasObject*)m_VisualizationViewerObject.___GetObject3DPointer(), m_PointRadius * 1.8f, m_PointArrayHighlightedPoint, -1);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// When the mouse leaves, the highlighted point goes back to the normal radius and no point
        /// stays highlighted.
        /// </summary>
        private unsafe void handle_mouse_leave_point_array_event(ViewerMouseEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (args.IgnoreFurtherEvents)
            {
                GC.KeepAlive(this);
                return;
            }

            ObjectPartInfo objInfo = args.ObjectPartInfo;

            if (!ReferenceEquals(objInfo.ViewerObject, m_VisualizationViewerObject))
            {
                GC.KeepAlive(this);
                return;
            }

            Module1.SetPointRadius((CanvasObject*)m_VisualizationViewerObject.___GetObject3DPointer(), m_PointRadius, m_PointArrayHighlightedPoint, -1);
            m_PointArrayHighlightedPoint = -1;
        }

        /// <summary>
        /// Builds the controls. Each editing group box is created on this control and later moved
        /// into tlpMain by ShowInPanel. Several handlers named …TextChanged are wired to Leave, so
        /// a typed value is parsed once focus leaves the box. The three "drag on mesh" check boxes
        /// share one handler, as do both invert buttons, and tbRadius shares its handler with the
        /// matrix translation's point radius box.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbString = new System.Windows.Forms.GroupBox();
            this.tbString = new System.Windows.Forms.TextBox();
            this.gbInt = new System.Windows.Forms.GroupBox();
            this.nudInt = new System.Windows.Forms.NumericUpDown();
            this.gbDouble = new System.Windows.Forms.GroupBox();
            this.tbDouble = new System.Windows.Forms.TextBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.gbPoint = new System.Windows.Forms.GroupBox();
            this.flpPoint = new System.Windows.Forms.FlowLayoutPanel();
            this.btnProject = new System.Windows.Forms.Button();
            this.cbDragOnMesh = new System.Windows.Forms.CheckBox();
            this.flpPoint2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblRadius = new System.Windows.Forms.Label();
            this.tbRadius = new System.Windows.Forms.TextBox();
            this.gbPointArray = new System.Windows.Forms.GroupBox();
            this.tlpPointArray = new System.Windows.Forms.TableLayoutPanel();
            this.btnProjectCur = new System.Windows.Forms.Button();
            this.flpPointArray = new System.Windows.Forms.FlowLayoutPanel();
            this.lblArrayRadius = new System.Windows.Forms.Label();
            this.tbArrayRadius = new System.Windows.Forms.TextBox();
            this.cbDragArrayOnMesh = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnProjectAll = new System.Windows.Forms.Button();
            this.lbMetaNames = new System.Windows.Forms.ListBox();
            this.gbDirection = new System.Windows.Forms.GroupBox();
            this.tlpDirection = new System.Windows.Forms.TableLayoutPanel();
            this.cbDirectionScale = new System.Windows.Forms.CheckBox();
            this.lblDirectionLength = new System.Windows.Forms.Label();
            this.tbDirectionLength = new System.Windows.Forms.TextBox();
            this.btnDirectionInvert = new System.Windows.Forms.Button();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.gbCompression = new System.Windows.Forms.GroupBox();
            this.flpCompression = new System.Windows.Forms.FlowLayoutPanel();
            this.cbCompressionFeatureLabel = new System.Windows.Forms.ComboBox();
            this.btnCompressFeatureLabel = new System.Windows.Forms.Button();
            this.btnDecompressFeatureLabel = new System.Windows.Forms.Button();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.gbDirectionPointArray = new System.Windows.Forms.GroupBox();
            this.tlpDirectionPointArray = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.tbDirectionPointArrayRadius = new System.Windows.Forms.TextBox();
            this.lblDirectionPointRadius = new System.Windows.Forms.Label();
            this.lblArrowLength = new System.Windows.Forms.Label();
            this.tbDirectionPointArrayArrowLength = new System.Windows.Forms.TextBox();
            this.cbDirectionPointArrayDragOnMesh = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.gbIntArray = new System.Windows.Forms.GroupBox();
            this.tlpIntArray = new System.Windows.Forms.TableLayoutPanel();
            this.lvIntArray = new System.Windows.Forms.ListView();
            this.btnIntArrayNew = new System.Windows.Forms.Button();
            this.btnIntArrayDelete = new System.Windows.Forms.Button();
            this.gbDoubleArray = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lvDoubleArray = new System.Windows.Forms.ListView();
            this.btnDoubleArrayNew = new System.Windows.Forms.Button();
            this.btnDoubleArrayDelete = new System.Windows.Forms.Button();
            this.gbDirectionNormalized = new System.Windows.Forms.GroupBox();
            this.flpDirectionNormalized = new System.Windows.Forms.FlowLayoutPanel();
            this.btnDirectionNormalizedCurrentViewAxis = new System.Windows.Forms.Button();
            this.btnDirectionNormalizedInvert = new System.Windows.Forms.Button();
            this.gbCylinder = new System.Windows.Forms.GroupBox();
            this.tlpCylinder = new System.Windows.Forms.TableLayoutPanel();
            this.flpCylinder1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCylinderRadius = new System.Windows.Forms.Label();
            this.tbCylinderRadius = new System.Windows.Forms.TextBox();
            this.flpCylinder2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCylinderHeight = new System.Windows.Forms.Label();
            this.tbCylinderHeight = new System.Windows.Forms.TextBox();
            this.btnCylinderHeightInfinity = new System.Windows.Forms.Button();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.gbMatrix4 = new System.Windows.Forms.GroupBox();
            this.flpMatrix4Translation = new System.Windows.Forms.FlowLayoutPanel();
            this.tlpMatrix4TranslationValues = new System.Windows.Forms.TableLayoutPanel();
            this.lblMatrix4TranslationX = new System.Windows.Forms.Label();
            this.tbMatrix4TransZ = new System.Windows.Forms.TextBox();
            this.lblMatrix4TranslationZ = new System.Windows.Forms.Label();
            this.tbMatrix4TransX = new System.Windows.Forms.TextBox();
            this.tbMatrix4TransY = new System.Windows.Forms.TextBox();
            this.lblMatrix4TranslationY = new System.Windows.Forms.Label();
            this.flpMatrix4TranslationPointRadius = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMatrix4TranslationPointRadius = new System.Windows.Forms.Label();
            this.tbMatrix4TranslationPointRadius = new System.Windows.Forms.TextBox();
            this.tlpMatrix4 = new System.Windows.Forms.TableLayoutPanel();
            this.flpMatrix4Rotation = new System.Windows.Forms.FlowLayoutPanel();
            this.gbMatrix4Angle = new System.Windows.Forms.GroupBox();
            this.tlpMatrix4RotationAngle = new System.Windows.Forms.TableLayoutPanel();
            this.tbMatrix4Angle = new System.Windows.Forms.TextBox();
            this.rbMatrix4AngleRad = new System.Windows.Forms.RadioButton();
            this.rbMatrix4AngleDeg = new System.Windows.Forms.RadioButton();
            this.cbMatrix4DrawCube1 = new System.Windows.Forms.CheckBox();
            this.cbMatrix4DrawCube2 = new System.Windows.Forms.CheckBox();
            this.flpMatrix4Controls = new System.Windows.Forms.FlowLayoutPanel();
            this.cbMatrix4Visualization = new System.Windows.Forms.ComboBox();
            this.btnMatrix4Output = new System.Windows.Forms.Button();
            this.gbString.SuspendLayout();
            this.gbInt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInt)).BeginInit();
            this.gbDouble.SuspendLayout();
            this.gbPoint.SuspendLayout();
            this.flpPoint.SuspendLayout();
            this.flpPoint2.SuspendLayout();
            this.gbPointArray.SuspendLayout();
            this.tlpPointArray.SuspendLayout();
            this.flpPointArray.SuspendLayout();
            this.gbDirection.SuspendLayout();
            this.tlpDirection.SuspendLayout();
            this.flpButtons.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.gbCompression.SuspendLayout();
            this.flpCompression.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.gbDirectionPointArray.SuspendLayout();
            this.tlpDirectionPointArray.SuspendLayout();
            this.gbIntArray.SuspendLayout();
            this.tlpIntArray.SuspendLayout();
            this.gbDoubleArray.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbDirectionNormalized.SuspendLayout();
            this.flpDirectionNormalized.SuspendLayout();
            this.gbCylinder.SuspendLayout();
            this.tlpCylinder.SuspendLayout();
            this.flpCylinder1.SuspendLayout();
            this.flpCylinder2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.gbMatrix4.SuspendLayout();
            this.flpMatrix4Translation.SuspendLayout();
            this.tlpMatrix4TranslationValues.SuspendLayout();
            this.flpMatrix4TranslationPointRadius.SuspendLayout();
            this.tlpMatrix4.SuspendLayout();
            this.flpMatrix4Rotation.SuspendLayout();
            this.gbMatrix4Angle.SuspendLayout();
            this.tlpMatrix4RotationAngle.SuspendLayout();
            this.flpMatrix4Controls.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbString
            // 
            this.gbString.AutoSize = true;
            this.gbString.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbString.Controls.Add(this.tbString);
            this.gbString.Location = new System.Drawing.Point(481, 278);
            this.gbString.Name = "gbString";
            this.gbString.Size = new System.Drawing.Size(6, 19);
            this.gbString.TabIndex = 2;
            this.gbString.TabStop = false;
            this.gbString.Text = "String";
            this.gbString.Visible = false;
            // 
            // tbString
            // 
            this.tbString.AcceptsReturn = true;
            this.tbString.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbString.Location = new System.Drawing.Point(3, 16);
            this.tbString.Multiline = true;
            this.tbString.Name = "tbString";
            this.tbString.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbString.Size = new System.Drawing.Size(0, 0);
            this.tbString.TabIndex = 0;
            this.tbString.TextChanged += new System.EventHandler(this.tbString_TextChanged);
            // 
            // gbInt
            // 
            this.gbInt.AutoSize = true;
            this.gbInt.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbInt.Controls.Add(this.nudInt);
            this.gbInt.Location = new System.Drawing.Point(708, 174);
            this.gbInt.Name = "gbInt";
            this.gbInt.Size = new System.Drawing.Size(109, 66);
            this.gbInt.TabIndex = 3;
            this.gbInt.TabStop = false;
            this.gbInt.Text = "Integer";
            this.gbInt.Visible = false;
            // 
            // nudInt
            // 
            this.nudInt.Location = new System.Drawing.Point(6, 27);
            this.nudInt.Name = "nudInt";
            this.nudInt.Size = new System.Drawing.Size(97, 20);
            this.nudInt.TabIndex = 0;
            this.nudInt.ValueChanged += new System.EventHandler(this.nudInt_ValueChanged);
            // 
            // gbDouble
            // 
            this.gbDouble.AutoSize = true;
            this.gbDouble.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDouble.Controls.Add(this.tbDouble);
            this.gbDouble.Location = new System.Drawing.Point(309, 241);
            this.gbDouble.Name = "gbDouble";
            this.gbDouble.Size = new System.Drawing.Size(113, 68);
            this.gbDouble.TabIndex = 4;
            this.gbDouble.TabStop = false;
            this.gbDouble.Text = "Double";
            this.gbDouble.Visible = false;
            // 
            // tbDouble
            // 
            this.tbDouble.Location = new System.Drawing.Point(7, 29);
            this.tbDouble.Name = "tbDouble";
            this.tbDouble.Size = new System.Drawing.Size(100, 20);
            this.tbDouble.TabIndex = 0;
            this.tbDouble.Leave += new System.EventHandler(this.tbDouble_TextChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.AutoSize = true;
            this.btnDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDelete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDelete.Location = new System.Drawing.Point(85, 32);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(57, 23);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnRename
            // 
            this.btnRename.AutoSize = true;
            this.btnRename.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnRename.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRename.Location = new System.Drawing.Point(85, 3);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(57, 23);
            this.btnRename.TabIndex = 6;
            this.btnRename.Text = "Rename";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnNew
            // 
            this.btnNew.AutoSize = true;
            this.btnNew.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNew.Location = new System.Drawing.Point(3, 3);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(76, 23);
            this.btnNew.TabIndex = 7;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = true;
            this.btnSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSave.Location = new System.Drawing.Point(3, 32);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(76, 23);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "Export Mesh";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // gbPoint
            // 
            this.gbPoint.AutoSize = true;
            this.gbPoint.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbPoint.Controls.Add(this.flpPoint);
            this.gbPoint.Location = new System.Drawing.Point(644, 267);
            this.gbPoint.Name = "gbPoint";
            this.gbPoint.Size = new System.Drawing.Size(157, 103);
            this.gbPoint.TabIndex = 9;
            this.gbPoint.TabStop = false;
            this.gbPoint.Text = "Point";
            this.gbPoint.Visible = false;
            // 
            // flpPoint
            // 
            this.flpPoint.AutoSize = true;
            this.flpPoint.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpPoint.Controls.Add(this.btnProject);
            this.flpPoint.Controls.Add(this.cbDragOnMesh);
            this.flpPoint.Controls.Add(this.flpPoint2);
            this.flpPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpPoint.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpPoint.Location = new System.Drawing.Point(3, 16);
            this.flpPoint.Name = "flpPoint";
            this.flpPoint.Size = new System.Drawing.Size(151, 84);
            this.flpPoint.TabIndex = 16;
            this.flpPoint.WrapContents = false;
            // 
            // btnProject
            // 
            this.btnProject.AutoSize = true;
            this.btnProject.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnProject.Location = new System.Drawing.Point(3, 3);
            this.btnProject.Name = "btnProject";
            this.btnProject.Size = new System.Drawing.Size(102, 23);
            this.btnProject.TabIndex = 0;
            this.btnProject.Text = "Project onto mesh";
            this.btnProject.UseVisualStyleBackColor = true;
            this.btnProject.Click += new System.EventHandler(this.btnProject_Click);
            // 
            // cbDragOnMesh
            // 
            this.cbDragOnMesh.AutoSize = true;
            this.cbDragOnMesh.Location = new System.Drawing.Point(3, 32);
            this.cbDragOnMesh.Name = "cbDragOnMesh";
            this.cbDragOnMesh.Size = new System.Drawing.Size(114, 17);
            this.cbDragOnMesh.TabIndex = 1;
            this.cbDragOnMesh.Text = "Drag on mesh only";
            this.cbDragOnMesh.UseVisualStyleBackColor = true;
            this.cbDragOnMesh.CheckedChanged += new System.EventHandler(this.cbDragOnMesh_CheckedChanged);
            // 
            // flpPoint2
            // 
            this.flpPoint2.AutoSize = true;
            this.flpPoint2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpPoint2.Controls.Add(this.lblRadius);
            this.flpPoint2.Controls.Add(this.tbRadius);
            this.flpPoint2.Location = new System.Drawing.Point(3, 55);
            this.flpPoint2.Name = "flpPoint2";
            this.flpPoint2.Size = new System.Drawing.Size(145, 26);
            this.flpPoint2.TabIndex = 2;
            this.flpPoint2.WrapContents = false;
            // 
            // lblRadius
            // 
            this.lblRadius.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRadius.AutoSize = true;
            this.lblRadius.Location = new System.Drawing.Point(3, 6);
            this.lblRadius.Name = "lblRadius";
            this.lblRadius.Size = new System.Drawing.Size(65, 13);
            this.lblRadius.TabIndex = 8;
            this.lblRadius.Text = "Point radius:";
            // 
            // tbRadius
            // 
            this.tbRadius.Location = new System.Drawing.Point(74, 3);
            this.tbRadius.Name = "tbRadius";
            this.tbRadius.Size = new System.Drawing.Size(68, 20);
            this.tbRadius.TabIndex = 7;
            this.tbRadius.Leave += new System.EventHandler(this.tbRadius_TextChanged);
            // 
            // gbPointArray
            // 
            this.gbPointArray.AutoSize = true;
            this.gbPointArray.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbPointArray.Controls.Add(this.tlpPointArray);
            this.gbPointArray.Location = new System.Drawing.Point(160, 3);
            this.gbPointArray.Name = "gbPointArray";
            this.gbPointArray.Size = new System.Drawing.Size(154, 178);
            this.gbPointArray.TabIndex = 11;
            this.gbPointArray.TabStop = false;
            this.gbPointArray.Text = "Point Array";
            // 
            // tlpPointArray
            // 
            this.tlpPointArray.AutoSize = true;
            this.tlpPointArray.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpPointArray.ColumnCount = 1;
            this.tlpPointArray.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPointArray.Controls.Add(this.btnProjectCur, 0, 0);
            this.tlpPointArray.Controls.Add(this.flpPointArray, 0, 4);
            this.tlpPointArray.Controls.Add(this.cbDragArrayOnMesh, 0, 5);
            this.tlpPointArray.Controls.Add(this.label2, 0, 3);
            this.tlpPointArray.Controls.Add(this.label1, 0, 2);
            this.tlpPointArray.Controls.Add(this.btnProjectAll, 0, 1);
            this.tlpPointArray.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPointArray.Location = new System.Drawing.Point(3, 16);
            this.tlpPointArray.Name = "tlpPointArray";
            this.tlpPointArray.RowCount = 6;
            this.tlpPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPointArray.Size = new System.Drawing.Size(148, 159);
            this.tlpPointArray.TabIndex = 16;
            // 
            // btnProjectCur
            // 
            this.btnProjectCur.AutoSize = true;
            this.btnProjectCur.Location = new System.Drawing.Point(3, 3);
            this.btnProjectCur.Name = "btnProjectCur";
            this.btnProjectCur.Size = new System.Drawing.Size(122, 23);
            this.btnProjectCur.TabIndex = 2;
            this.btnProjectCur.Text = "Project current";
            this.btnProjectCur.UseVisualStyleBackColor = true;
            this.btnProjectCur.Click += new System.EventHandler(this.btnProjectCur_Click);
            // 
            // flpPointArray
            // 
            this.flpPointArray.AutoSize = true;
            this.flpPointArray.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpPointArray.Controls.Add(this.lblArrayRadius);
            this.flpPointArray.Controls.Add(this.tbArrayRadius);
            this.flpPointArray.Location = new System.Drawing.Point(3, 107);
            this.flpPointArray.Name = "flpPointArray";
            this.flpPointArray.Size = new System.Drawing.Size(136, 26);
            this.flpPointArray.TabIndex = 8;
            this.flpPointArray.WrapContents = false;
            // 
            // lblArrayRadius
            // 
            this.lblArrayRadius.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblArrayRadius.AutoSize = true;
            this.lblArrayRadius.Location = new System.Drawing.Point(3, 6);
            this.lblArrayRadius.Name = "lblArrayRadius";
            this.lblArrayRadius.Size = new System.Drawing.Size(65, 13);
            this.lblArrayRadius.TabIndex = 6;
            this.lblArrayRadius.Text = "Point radius:";
            // 
            // tbArrayRadius
            // 
            this.tbArrayRadius.Location = new System.Drawing.Point(74, 3);
            this.tbArrayRadius.Name = "tbArrayRadius";
            this.tbArrayRadius.Size = new System.Drawing.Size(59, 20);
            this.tbArrayRadius.TabIndex = 5;
            this.tbArrayRadius.Leave += new System.EventHandler(this.tbArrayRadius_TextChanged);
            // 
            // cbDragArrayOnMesh
            // 
            this.cbDragArrayOnMesh.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbDragArrayOnMesh.AutoSize = true;
            this.cbDragArrayOnMesh.Location = new System.Drawing.Point(3, 139);
            this.cbDragArrayOnMesh.Name = "cbDragArrayOnMesh";
            this.cbDragArrayOnMesh.Size = new System.Drawing.Size(114, 17);
            this.cbDragArrayOnMesh.TabIndex = 4;
            this.cbDragArrayOnMesh.Text = "Drag on mesh only";
            this.cbDragArrayOnMesh.UseVisualStyleBackColor = true;
            this.cbDragArrayOnMesh.CheckedChanged += new System.EventHandler(this.cbDragOnMesh_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 81);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.label2.Size = new System.Drawing.Size(144, 23);
            this.label2.TabIndex = 7;
            this.label2.Text = "CTRL + click to delete points";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 58);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.label1.Size = new System.Drawing.Size(136, 23);
            this.label1.TabIndex = 9;
            this.label1.Text = "SHIFT + click to add points";
            // 
            // btnProjectAll
            // 
            this.btnProjectAll.AutoSize = true;
            this.btnProjectAll.Location = new System.Drawing.Point(3, 32);
            this.btnProjectAll.Name = "btnProjectAll";
            this.btnProjectAll.Size = new System.Drawing.Size(122, 23);
            this.btnProjectAll.TabIndex = 3;
            this.btnProjectAll.Text = "Project All";
            this.btnProjectAll.UseVisualStyleBackColor = true;
            this.btnProjectAll.Click += new System.EventHandler(this.btnProjectAll_Click);
            // 
            // lbMetaNames
            // 
            this.lbMetaNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbMetaNames.FormattingEnabled = true;
            this.lbMetaNames.HorizontalScrollbar = true;
            this.lbMetaNames.IntegralHeight = false;
            this.lbMetaNames.Location = new System.Drawing.Point(0, 0);
            this.lbMetaNames.MinimumSize = new System.Drawing.Size(225, 0);
            this.lbMetaNames.Name = "lbMetaNames";
            this.lbMetaNames.Size = new System.Drawing.Size(332, 206);
            this.lbMetaNames.Sorted = true;
            this.lbMetaNames.TabIndex = 12;
            this.lbMetaNames.SelectedIndexChanged += new System.EventHandler(this.lbMetaNames_SelectedIndexChanged);
            // 
            // gbDirection
            // 
            this.gbDirection.AutoSize = true;
            this.gbDirection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDirection.Controls.Add(this.tlpDirection);
            this.gbDirection.Location = new System.Drawing.Point(286, 466);
            this.gbDirection.Name = "gbDirection";
            this.gbDirection.Size = new System.Drawing.Size(170, 97);
            this.gbDirection.TabIndex = 13;
            this.gbDirection.TabStop = false;
            this.gbDirection.Text = "Direction";
            this.gbDirection.Visible = false;
            // 
            // tlpDirection
            // 
            this.tlpDirection.AutoSize = true;
            this.tlpDirection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpDirection.ColumnCount = 2;
            this.tlpDirection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDirection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDirection.Controls.Add(this.cbDirectionScale, 0, 1);
            this.tlpDirection.Controls.Add(this.lblDirectionLength, 0, 0);
            this.tlpDirection.Controls.Add(this.tbDirectionLength, 1, 0);
            this.tlpDirection.Controls.Add(this.btnDirectionInvert, 0, 2);
            this.tlpDirection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDirection.Location = new System.Drawing.Point(3, 16);
            this.tlpDirection.Name = "tlpDirection";
            this.tlpDirection.RowCount = 3;
            this.tlpDirection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDirection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDirection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDirection.Size = new System.Drawing.Size(164, 78);
            this.tlpDirection.TabIndex = 16;
            // 
            // cbDirectionScale
            // 
            this.cbDirectionScale.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbDirectionScale.AutoSize = true;
            this.tlpDirection.SetColumnSpan(this.cbDirectionScale, 2);
            this.cbDirectionScale.Location = new System.Drawing.Point(3, 29);
            this.cbDirectionScale.Name = "cbDirectionScale";
            this.cbDirectionScale.Size = new System.Drawing.Size(158, 17);
            this.cbDirectionScale.TabIndex = 2;
            this.cbDirectionScale.Text = "Scale beyond bounding box";
            this.cbDirectionScale.UseVisualStyleBackColor = true;
            this.cbDirectionScale.CheckedChanged += new System.EventHandler(this.cbDirectionScale_CheckedChanged);
            // 
            // lblDirectionLength
            // 
            this.lblDirectionLength.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDirectionLength.AutoSize = true;
            this.lblDirectionLength.Location = new System.Drawing.Point(3, 6);
            this.lblDirectionLength.Name = "lblDirectionLength";
            this.lblDirectionLength.Size = new System.Drawing.Size(43, 13);
            this.lblDirectionLength.TabIndex = 1;
            this.lblDirectionLength.Text = "Length:";
            // 
            // tbDirectionLength
            // 
            this.tbDirectionLength.Location = new System.Drawing.Point(52, 3);
            this.tbDirectionLength.Name = "tbDirectionLength";
            this.tbDirectionLength.Size = new System.Drawing.Size(100, 20);
            this.tbDirectionLength.TabIndex = 0;
            this.tbDirectionLength.Leave += new System.EventHandler(this.tbDirectionLength_TextChanged);
            // 
            // btnDirectionInvert
            // 
            this.btnDirectionInvert.AutoSize = true;
            this.btnDirectionInvert.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpDirection.SetColumnSpan(this.btnDirectionInvert, 2);
            this.btnDirectionInvert.Location = new System.Drawing.Point(3, 52);
            this.btnDirectionInvert.Name = "btnDirectionInvert";
            this.btnDirectionInvert.Size = new System.Drawing.Size(89, 23);
            this.btnDirectionInvert.TabIndex = 3;
            this.btnDirectionInvert.Text = "Invert Direction";
            this.btnDirectionInvert.UseVisualStyleBackColor = true;
            this.btnDirectionInvert.Click += new System.EventHandler(this.btnDirectionInvert_Click);
            // 
            // flpButtons
            // 
            this.flpButtons.AutoSize = true;
            this.flpButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpButtons.Controls.Add(this.tlpButtons);
            this.flpButtons.Controls.Add(this.gbCompression);
            this.flpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpButtons.Location = new System.Drawing.Point(3, 3);
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Size = new System.Drawing.Size(151, 200);
            this.flpButtons.TabIndex = 13;
            this.flpButtons.WrapContents = false;
            // 
            // tlpButtons
            // 
            this.tlpButtons.AutoSize = true;
            this.tlpButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpButtons.ColumnCount = 2;
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButtons.Controls.Add(this.btnNew, 0, 0);
            this.tlpButtons.Controls.Add(this.btnRename, 1, 0);
            this.tlpButtons.Controls.Add(this.btnSave, 0, 1);
            this.tlpButtons.Controls.Add(this.btnDelete, 1, 1);
            this.tlpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpButtons.Location = new System.Drawing.Point(3, 3);
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowCount = 2;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButtons.Size = new System.Drawing.Size(145, 58);
            this.tlpButtons.TabIndex = 18;
            // 
            // gbCompression
            // 
            this.gbCompression.AutoSize = true;
            this.gbCompression.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbCompression.Controls.Add(this.flpCompression);
            this.gbCompression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbCompression.Location = new System.Drawing.Point(3, 67);
            this.gbCompression.Name = "gbCompression";
            this.gbCompression.Size = new System.Drawing.Size(145, 104);
            this.gbCompression.TabIndex = 17;
            this.gbCompression.TabStop = false;
            this.gbCompression.Text = "FeatureLabel compression";
            this.gbCompression.Visible = false;
            // 
            // flpCompression
            // 
            this.flpCompression.AutoSize = true;
            this.flpCompression.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpCompression.Controls.Add(this.cbCompressionFeatureLabel);
            this.flpCompression.Controls.Add(this.btnCompressFeatureLabel);
            this.flpCompression.Controls.Add(this.btnDecompressFeatureLabel);
            this.flpCompression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpCompression.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpCompression.Location = new System.Drawing.Point(3, 16);
            this.flpCompression.Name = "flpCompression";
            this.flpCompression.Size = new System.Drawing.Size(139, 85);
            this.flpCompression.TabIndex = 17;
            // 
            // cbCompressionFeatureLabel
            // 
            this.cbCompressionFeatureLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCompressionFeatureLabel.FormattingEnabled = true;
            this.cbCompressionFeatureLabel.Location = new System.Drawing.Point(3, 3);
            this.cbCompressionFeatureLabel.Name = "cbCompressionFeatureLabel";
            this.cbCompressionFeatureLabel.Size = new System.Drawing.Size(121, 21);
            this.cbCompressionFeatureLabel.TabIndex = 0;
            this.cbCompressionFeatureLabel.SelectedIndexChanged += new System.EventHandler(this.cbCompressionFeatureLabel_SelectedIndexChanged);
            // 
            // btnCompressFeatureLabel
            // 
            this.btnCompressFeatureLabel.AutoSize = true;
            this.btnCompressFeatureLabel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCompressFeatureLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCompressFeatureLabel.Location = new System.Drawing.Point(3, 30);
            this.btnCompressFeatureLabel.Name = "btnCompressFeatureLabel";
            this.btnCompressFeatureLabel.Size = new System.Drawing.Size(121, 23);
            this.btnCompressFeatureLabel.TabIndex = 2;
            this.btnCompressFeatureLabel.Text = "Compress";
            this.btnCompressFeatureLabel.UseVisualStyleBackColor = true;
            this.btnCompressFeatureLabel.Click += new System.EventHandler(this.btnCompressFeatureLabel_Click);
            // 
            // btnDecompressFeatureLabel
            // 
            this.btnDecompressFeatureLabel.AutoSize = true;
            this.btnDecompressFeatureLabel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDecompressFeatureLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDecompressFeatureLabel.Location = new System.Drawing.Point(3, 59);
            this.btnDecompressFeatureLabel.Name = "btnDecompressFeatureLabel";
            this.btnDecompressFeatureLabel.Size = new System.Drawing.Size(121, 23);
            this.btnDecompressFeatureLabel.TabIndex = 3;
            this.btnDecompressFeatureLabel.Text = "Decompress";
            this.btnDecompressFeatureLabel.UseVisualStyleBackColor = true;
            this.btnDecompressFeatureLabel.Click += new System.EventHandler(this.btnDecompressFeatureLabel_Click);
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Controls.Add(this.gbPointArray, 1, 0);
            this.tlpMain.Controls.Add(this.flpButtons, 0, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(317, 206);
            this.tlpMain.TabIndex = 15;
            // 
            // gbDirectionPointArray
            // 
            this.gbDirectionPointArray.AutoSize = true;
            this.gbDirectionPointArray.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDirectionPointArray.Controls.Add(this.tlpDirectionPointArray);
            this.gbDirectionPointArray.Location = new System.Drawing.Point(286, 323);
            this.gbDirectionPointArray.Name = "gbDirectionPointArray";
            this.gbDirectionPointArray.Size = new System.Drawing.Size(174, 140);
            this.gbDirectionPointArray.TabIndex = 16;
            this.gbDirectionPointArray.TabStop = false;
            this.gbDirectionPointArray.Text = "Direction Array";
            this.gbDirectionPointArray.Visible = false;
            // 
            // tlpDirectionPointArray
            // 
            this.tlpDirectionPointArray.AutoSize = true;
            this.tlpDirectionPointArray.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpDirectionPointArray.ColumnCount = 2;
            this.tlpDirectionPointArray.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDirectionPointArray.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDirectionPointArray.Controls.Add(this.label4, 0, 4);
            this.tlpDirectionPointArray.Controls.Add(this.tbDirectionPointArrayRadius, 1, 1);
            this.tlpDirectionPointArray.Controls.Add(this.lblDirectionPointRadius, 0, 1);
            this.tlpDirectionPointArray.Controls.Add(this.lblArrowLength, 0, 0);
            this.tlpDirectionPointArray.Controls.Add(this.tbDirectionPointArrayArrowLength, 1, 0);
            this.tlpDirectionPointArray.Controls.Add(this.cbDirectionPointArrayDragOnMesh, 0, 2);
            this.tlpDirectionPointArray.Controls.Add(this.label3, 0, 3);
            this.tlpDirectionPointArray.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDirectionPointArray.Location = new System.Drawing.Point(3, 16);
            this.tlpDirectionPointArray.Name = "tlpDirectionPointArray";
            this.tlpDirectionPointArray.RowCount = 5;
            this.tlpDirectionPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDirectionPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDirectionPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDirectionPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDirectionPointArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDirectionPointArray.Size = new System.Drawing.Size(168, 121);
            this.tlpDirectionPointArray.TabIndex = 17;
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.tlpDirectionPointArray.SetColumnSpan(this.label4, 2);
            this.label4.Location = new System.Drawing.Point(3, 98);
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.label4.Size = new System.Drawing.Size(162, 23);
            this.label4.TabIndex = 11;
            this.label4.Text = "CTRL + click to delete point + dir";
            // 
            // tbDirectionPointArrayRadius
            // 
            this.tbDirectionPointArrayRadius.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDirectionPointArrayRadius.Location = new System.Drawing.Point(78, 29);
            this.tbDirectionPointArrayRadius.Name = "tbDirectionPointArrayRadius";
            this.tbDirectionPointArrayRadius.Size = new System.Drawing.Size(87, 20);
            this.tbDirectionPointArrayRadius.TabIndex = 1;
            this.tbDirectionPointArrayRadius.Leave += new System.EventHandler(this.tbDirectionPointArrayRadius_Leave);
            // 
            // lblDirectionPointRadius
            // 
            this.lblDirectionPointRadius.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDirectionPointRadius.AutoSize = true;
            this.lblDirectionPointRadius.Location = new System.Drawing.Point(3, 32);
            this.lblDirectionPointRadius.Name = "lblDirectionPointRadius";
            this.lblDirectionPointRadius.Size = new System.Drawing.Size(65, 13);
            this.lblDirectionPointRadius.TabIndex = 3;
            this.lblDirectionPointRadius.Text = "Point radius:";
            // 
            // lblArrowLength
            // 
            this.lblArrowLength.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblArrowLength.AutoSize = true;
            this.lblArrowLength.Location = new System.Drawing.Point(3, 6);
            this.lblArrowLength.Name = "lblArrowLength";
            this.lblArrowLength.Size = new System.Drawing.Size(69, 13);
            this.lblArrowLength.TabIndex = 2;
            this.lblArrowLength.Text = "Arrow length:";
            // 
            // tbDirectionPointArrayArrowLength
            // 
            this.tbDirectionPointArrayArrowLength.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDirectionPointArrayArrowLength.Location = new System.Drawing.Point(78, 3);
            this.tbDirectionPointArrayArrowLength.Name = "tbDirectionPointArrayArrowLength";
            this.tbDirectionPointArrayArrowLength.Size = new System.Drawing.Size(87, 20);
            this.tbDirectionPointArrayArrowLength.TabIndex = 0;
            this.tbDirectionPointArrayArrowLength.Leave += new System.EventHandler(this.tbDirectionPointArrayArrowLength_Leave);
            // 
            // cbDirectionPointArrayDragOnMesh
            // 
            this.cbDirectionPointArrayDragOnMesh.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbDirectionPointArrayDragOnMesh.AutoSize = true;
            this.tlpDirectionPointArray.SetColumnSpan(this.cbDirectionPointArrayDragOnMesh, 2);
            this.cbDirectionPointArrayDragOnMesh.Location = new System.Drawing.Point(3, 55);
            this.cbDirectionPointArrayDragOnMesh.Name = "cbDirectionPointArrayDragOnMesh";
            this.cbDirectionPointArrayDragOnMesh.Size = new System.Drawing.Size(145, 17);
            this.cbDirectionPointArrayDragOnMesh.TabIndex = 4;
            this.cbDirectionPointArrayDragOnMesh.Text = "Drag points on mesh only";
            this.cbDirectionPointArrayDragOnMesh.UseVisualStyleBackColor = true;
            this.cbDirectionPointArrayDragOnMesh.CheckedChanged += new System.EventHandler(this.cbDragOnMesh_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.tlpDirectionPointArray.SetColumnSpan(this.label3, 2);
            this.label3.Location = new System.Drawing.Point(3, 75);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.label3.Size = new System.Drawing.Size(154, 23);
            this.label3.TabIndex = 10;
            this.label3.Text = "SHIFT + click to add point + dir";
            // 
            // gbIntArray
            // 
            this.gbIntArray.AutoSize = true;
            this.gbIntArray.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbIntArray.Controls.Add(this.tlpIntArray);
            this.gbIntArray.Location = new System.Drawing.Point(48, 241);
            this.gbIntArray.Name = "gbIntArray";
            this.gbIntArray.Size = new System.Drawing.Size(179, 129);
            this.gbIntArray.TabIndex = 17;
            this.gbIntArray.TabStop = false;
            this.gbIntArray.Text = "Int Array";
            // 
            // tlpIntArray
            // 
            this.tlpIntArray.AutoScroll = true;
            this.tlpIntArray.AutoSize = true;
            this.tlpIntArray.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpIntArray.ColumnCount = 2;
            this.tlpIntArray.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpIntArray.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpIntArray.Controls.Add(this.lvIntArray, 0, 0);
            this.tlpIntArray.Controls.Add(this.btnIntArrayNew, 0, 1);
            this.tlpIntArray.Controls.Add(this.btnIntArrayDelete, 1, 1);
            this.tlpIntArray.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpIntArray.Location = new System.Drawing.Point(3, 16);
            this.tlpIntArray.Name = "tlpIntArray";
            this.tlpIntArray.RowCount = 2;
            this.tlpIntArray.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpIntArray.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpIntArray.Size = new System.Drawing.Size(173, 110);
            this.tlpIntArray.TabIndex = 20;
            // 
            // lvIntArray
            // 
            this.lvIntArray.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvIntArray.AutoArrange = false;
            this.tlpIntArray.SetColumnSpan(this.lvIntArray, 2);
            this.lvIntArray.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvIntArray.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvIntArray.HideSelection = false;
            this.lvIntArray.LabelEdit = true;
            this.lvIntArray.LabelWrap = false;
            this.lvIntArray.Location = new System.Drawing.Point(3, 3);
            this.lvIntArray.Name = "lvIntArray";
            this.lvIntArray.ShowGroups = false;
            this.lvIntArray.Size = new System.Drawing.Size(167, 75);
            this.lvIntArray.TabIndex = 0;
            this.lvIntArray.TileSize = new System.Drawing.Size(167, 30);
            this.lvIntArray.UseCompatibleStateImageBehavior = false;
            this.lvIntArray.View = System.Windows.Forms.View.List;
            this.lvIntArray.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvIntArray_AfterLabelEdit);
            this.lvIntArray.ItemActivate += new System.EventHandler(this.lvArray_ItemActivate);
            // 
            // btnIntArrayNew
            // 
            this.btnIntArrayNew.AutoSize = true;
            this.btnIntArrayNew.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnIntArrayNew.Location = new System.Drawing.Point(3, 84);
            this.btnIntArrayNew.Name = "btnIntArrayNew";
            this.btnIntArrayNew.Size = new System.Drawing.Size(68, 23);
            this.btnIntArrayNew.TabIndex = 1;
            this.btnIntArrayNew.Text = "New value";
            this.btnIntArrayNew.UseVisualStyleBackColor = true;
            this.btnIntArrayNew.Click += new System.EventHandler(this.btnIntArrayNew_Click);
            // 
            // btnIntArrayDelete
            // 
            this.btnIntArrayDelete.AutoSize = true;
            this.btnIntArrayDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnIntArrayDelete.Location = new System.Drawing.Point(77, 84);
            this.btnIntArrayDelete.Name = "btnIntArrayDelete";
            this.btnIntArrayDelete.Size = new System.Drawing.Size(93, 23);
            this.btnIntArrayDelete.TabIndex = 2;
            this.btnIntArrayDelete.Text = "Delete selection";
            this.btnIntArrayDelete.UseVisualStyleBackColor = true;
            this.btnIntArrayDelete.Click += new System.EventHandler(this.btnIntArrayDelete_Click);
            // 
            // gbDoubleArray
            // 
            this.gbDoubleArray.AutoSize = true;
            this.gbDoubleArray.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDoubleArray.Controls.Add(this.tableLayoutPanel1);
            this.gbDoubleArray.Location = new System.Drawing.Point(542, 389);
            this.gbDoubleArray.Name = "gbDoubleArray";
            this.gbDoubleArray.Size = new System.Drawing.Size(179, 129);
            this.gbDoubleArray.TabIndex = 18;
            this.gbDoubleArray.TabStop = false;
            this.gbDoubleArray.Text = "Double Array";
            this.gbDoubleArray.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.lvDoubleArray, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnDoubleArrayNew, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnDoubleArrayDelete, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(173, 110);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lvDoubleArray
            // 
            this.lvDoubleArray.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvDoubleArray.AutoArrange = false;
            this.tableLayoutPanel1.SetColumnSpan(this.lvDoubleArray, 2);
            this.lvDoubleArray.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDoubleArray.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvDoubleArray.HideSelection = false;
            this.lvDoubleArray.LabelEdit = true;
            this.lvDoubleArray.LabelWrap = false;
            this.lvDoubleArray.Location = new System.Drawing.Point(3, 3);
            this.lvDoubleArray.Name = "lvDoubleArray";
            this.lvDoubleArray.ShowGroups = false;
            this.lvDoubleArray.Size = new System.Drawing.Size(167, 75);
            this.lvDoubleArray.TabIndex = 0;
            this.lvDoubleArray.UseCompatibleStateImageBehavior = false;
            this.lvDoubleArray.View = System.Windows.Forms.View.List;
            this.lvDoubleArray.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvDoubleArray_AfterLabelEdit);
            this.lvDoubleArray.ItemActivate += new System.EventHandler(this.lvArray_ItemActivate);
            // 
            // btnDoubleArrayNew
            // 
            this.btnDoubleArrayNew.AutoSize = true;
            this.btnDoubleArrayNew.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDoubleArrayNew.Location = new System.Drawing.Point(3, 84);
            this.btnDoubleArrayNew.Name = "btnDoubleArrayNew";
            this.btnDoubleArrayNew.Size = new System.Drawing.Size(68, 23);
            this.btnDoubleArrayNew.TabIndex = 1;
            this.btnDoubleArrayNew.Text = "New value";
            this.btnDoubleArrayNew.UseVisualStyleBackColor = true;
            this.btnDoubleArrayNew.Click += new System.EventHandler(this.btnDoubleArrayNew_Click);
            // 
            // btnDoubleArrayDelete
            // 
            this.btnDoubleArrayDelete.AutoSize = true;
            this.btnDoubleArrayDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDoubleArrayDelete.Location = new System.Drawing.Point(77, 84);
            this.btnDoubleArrayDelete.Name = "btnDoubleArrayDelete";
            this.btnDoubleArrayDelete.Size = new System.Drawing.Size(93, 23);
            this.btnDoubleArrayDelete.TabIndex = 2;
            this.btnDoubleArrayDelete.Text = "Delete selection";
            this.btnDoubleArrayDelete.UseVisualStyleBackColor = true;
            this.btnDoubleArrayDelete.Click += new System.EventHandler(this.btnDoubleArrayDelete_Click);
            // 
            // gbDirectionNormalized
            // 
            this.gbDirectionNormalized.AutoSize = true;
            this.gbDirectionNormalized.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDirectionNormalized.Controls.Add(this.flpDirectionNormalized);
            this.gbDirectionNormalized.Location = new System.Drawing.Point(39, 405);
            this.gbDirectionNormalized.Name = "gbDirectionNormalized";
            this.gbDirectionNormalized.Size = new System.Drawing.Size(130, 77);
            this.gbDirectionNormalized.TabIndex = 19;
            this.gbDirectionNormalized.TabStop = false;
            this.gbDirectionNormalized.Text = "Direction Normalized";
            this.gbDirectionNormalized.Visible = false;
            // 
            // flpDirectionNormalized
            // 
            this.flpDirectionNormalized.AutoSize = true;
            this.flpDirectionNormalized.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpDirectionNormalized.Controls.Add(this.btnDirectionNormalizedCurrentViewAxis);
            this.flpDirectionNormalized.Controls.Add(this.btnDirectionNormalizedInvert);
            this.flpDirectionNormalized.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpDirectionNormalized.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpDirectionNormalized.Location = new System.Drawing.Point(3, 16);
            this.flpDirectionNormalized.Name = "flpDirectionNormalized";
            this.flpDirectionNormalized.Size = new System.Drawing.Size(124, 58);
            this.flpDirectionNormalized.TabIndex = 23;
            // 
            // btnDirectionNormalizedCurrentViewAxis
            // 
            this.btnDirectionNormalizedCurrentViewAxis.AutoSize = true;
            this.btnDirectionNormalizedCurrentViewAxis.Location = new System.Drawing.Point(3, 3);
            this.btnDirectionNormalizedCurrentViewAxis.Name = "btnDirectionNormalizedCurrentViewAxis";
            this.btnDirectionNormalizedCurrentViewAxis.Size = new System.Drawing.Size(118, 23);
            this.btnDirectionNormalizedCurrentViewAxis.TabIndex = 0;
            this.btnDirectionNormalizedCurrentViewAxis.Text = "Use current view axis";
            this.btnDirectionNormalizedCurrentViewAxis.UseVisualStyleBackColor = true;
            this.btnDirectionNormalizedCurrentViewAxis.Click += new System.EventHandler(this.btnDirectionNormalizedCurrentViewAxis_Click);
            // 
            // btnDirectionNormalizedInvert
            // 
            this.btnDirectionNormalizedInvert.AutoSize = true;
            this.btnDirectionNormalizedInvert.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDirectionNormalizedInvert.Location = new System.Drawing.Point(3, 32);
            this.btnDirectionNormalizedInvert.Name = "btnDirectionNormalizedInvert";
            this.btnDirectionNormalizedInvert.Size = new System.Drawing.Size(89, 23);
            this.btnDirectionNormalizedInvert.TabIndex = 4;
            this.btnDirectionNormalizedInvert.Text = "Invert Direction";
            this.btnDirectionNormalizedInvert.UseVisualStyleBackColor = true;
            this.btnDirectionNormalizedInvert.Click += new System.EventHandler(this.btnDirectionInvert_Click);
            // 
            // gbCylinder
            // 
            this.gbCylinder.AutoSize = true;
            this.gbCylinder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbCylinder.Controls.Add(this.tlpCylinder);
            this.gbCylinder.Location = new System.Drawing.Point(775, 53);
            this.gbCylinder.Name = "gbCylinder";
            this.gbCylinder.Size = new System.Drawing.Size(138, 86);
            this.gbCylinder.TabIndex = 20;
            this.gbCylinder.TabStop = false;
            this.gbCylinder.Text = "Cylinder";
            this.gbCylinder.Visible = false;
            // 
            // tlpCylinder
            // 
            this.tlpCylinder.AutoScroll = true;
            this.tlpCylinder.AutoSize = true;
            this.tlpCylinder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpCylinder.ColumnCount = 1;
            this.tlpCylinder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCylinder.Controls.Add(this.flpCylinder1, 0, 0);
            this.tlpCylinder.Controls.Add(this.flpCylinder2, 0, 1);
            this.tlpCylinder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpCylinder.Location = new System.Drawing.Point(3, 16);
            this.tlpCylinder.Name = "tlpCylinder";
            this.tlpCylinder.RowCount = 2;
            this.tlpCylinder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCylinder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCylinder.Size = new System.Drawing.Size(132, 67);
            this.tlpCylinder.TabIndex = 0;
            // 
            // flpCylinder1
            // 
            this.flpCylinder1.AutoSize = true;
            this.flpCylinder1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpCylinder1.Controls.Add(this.lblCylinderRadius);
            this.flpCylinder1.Controls.Add(this.tbCylinderRadius);
            this.flpCylinder1.Location = new System.Drawing.Point(3, 3);
            this.flpCylinder1.Name = "flpCylinder1";
            this.flpCylinder1.Size = new System.Drawing.Size(94, 26);
            this.flpCylinder1.TabIndex = 0;
            this.flpCylinder1.WrapContents = false;
            // 
            // lblCylinderRadius
            // 
            this.lblCylinderRadius.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCylinderRadius.AutoSize = true;
            this.lblCylinderRadius.Location = new System.Drawing.Point(3, 6);
            this.lblCylinderRadius.Name = "lblCylinderRadius";
            this.lblCylinderRadius.Size = new System.Drawing.Size(16, 13);
            this.lblCylinderRadius.TabIndex = 0;
            this.lblCylinderRadius.Text = "r: ";
            // 
            // tbCylinderRadius
            // 
            this.tbCylinderRadius.Location = new System.Drawing.Point(25, 3);
            this.tbCylinderRadius.Name = "tbCylinderRadius";
            this.tbCylinderRadius.Size = new System.Drawing.Size(66, 20);
            this.tbCylinderRadius.TabIndex = 1;
            this.tbCylinderRadius.Leave += new System.EventHandler(this.tbCylinderRadius_Leave);
            // 
            // flpCylinder2
            // 
            this.flpCylinder2.AutoSize = true;
            this.flpCylinder2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpCylinder2.Controls.Add(this.lblCylinderHeight);
            this.flpCylinder2.Controls.Add(this.tbCylinderHeight);
            this.flpCylinder2.Controls.Add(this.btnCylinderHeightInfinity);
            this.flpCylinder2.Location = new System.Drawing.Point(3, 35);
            this.flpCylinder2.Name = "flpCylinder2";
            this.flpCylinder2.Size = new System.Drawing.Size(126, 29);
            this.flpCylinder2.TabIndex = 1;
            this.flpCylinder2.WrapContents = false;
            // 
            // lblCylinderHeight
            // 
            this.lblCylinderHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCylinderHeight.AutoSize = true;
            this.lblCylinderHeight.Location = new System.Drawing.Point(3, 8);
            this.lblCylinderHeight.Name = "lblCylinderHeight";
            this.lblCylinderHeight.Size = new System.Drawing.Size(19, 13);
            this.lblCylinderHeight.TabIndex = 0;
            this.lblCylinderHeight.Text = "h: ";
            // 
            // tbCylinderHeight
            // 
            this.tbCylinderHeight.Location = new System.Drawing.Point(28, 3);
            this.tbCylinderHeight.Name = "tbCylinderHeight";
            this.tbCylinderHeight.Size = new System.Drawing.Size(66, 20);
            this.tbCylinderHeight.TabIndex = 1;
            this.tbCylinderHeight.Leave += new System.EventHandler(this.tbCylinderHeight_Leave);
            // 
            // btnCylinderHeightInfinity
            // 
            this.btnCylinderHeightInfinity.AutoSize = true;
            this.btnCylinderHeightInfinity.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCylinderHeightInfinity.Location = new System.Drawing.Point(100, 3);
            this.btnCylinderHeightInfinity.Name = "btnCylinderHeightInfinity";
            this.btnCylinderHeightInfinity.Size = new System.Drawing.Size(23, 23);
            this.btnCylinderHeightInfinity.TabIndex = 2;
            this.btnCylinderHeightInfinity.Text = "∞";
            this.btnCylinderHeightInfinity.UseVisualStyleBackColor = true;
            this.btnCylinderHeightInfinity.Click += new System.EventHandler(this.btnCylinderHeightInfinity_Click);
            // 
            // splitMain
            // 
            this.splitMain.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.splitMain.Location = new System.Drawing.Point(17, 16);
            this.splitMain.Name = "splitMain";
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitMain.Panel1.Controls.Add(this.lbMetaNames);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitMain.Panel2.Controls.Add(this.tlpMain);
            this.splitMain.Size = new System.Drawing.Size(655, 206);
            this.splitMain.SplitterDistance = 332;
            this.splitMain.SplitterWidth = 6;
            this.splitMain.TabIndex = 21;
            // 
            // gbMatrix4
            // 
            this.gbMatrix4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbMatrix4.Controls.Add(this.flpMatrix4Translation);
            this.gbMatrix4.Controls.Add(this.tlpMatrix4);
            this.gbMatrix4.Location = new System.Drawing.Point(806, 323);
            this.gbMatrix4.Name = "gbMatrix4";
            this.gbMatrix4.Size = new System.Drawing.Size(606, 256);
            this.gbMatrix4.TabIndex = 22;
            this.gbMatrix4.TabStop = false;
            this.gbMatrix4.Text = "Matrix4";
            this.gbMatrix4.Visible = false;
            // 
            // flpMatrix4Translation
            // 
            this.flpMatrix4Translation.AutoSize = true;
            this.flpMatrix4Translation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpMatrix4Translation.Controls.Add(this.tlpMatrix4TranslationValues);
            this.flpMatrix4Translation.Controls.Add(this.flpMatrix4TranslationPointRadius);
            this.flpMatrix4Translation.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpMatrix4Translation.Location = new System.Drawing.Point(200, 26);
            this.flpMatrix4Translation.Name = "flpMatrix4Translation";
            this.flpMatrix4Translation.Size = new System.Drawing.Size(142, 116);
            this.flpMatrix4Translation.TabIndex = 0;
            this.flpMatrix4Translation.Visible = false;
            this.flpMatrix4Translation.WrapContents = false;
            // 
            // tlpMatrix4TranslationValues
            // 
            this.tlpMatrix4TranslationValues.AutoSize = true;
            this.tlpMatrix4TranslationValues.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpMatrix4TranslationValues.ColumnCount = 2;
            this.tlpMatrix4TranslationValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMatrix4TranslationValues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMatrix4TranslationValues.Controls.Add(this.lblMatrix4TranslationX, 0, 0);
            this.tlpMatrix4TranslationValues.Controls.Add(this.tbMatrix4TransZ, 1, 2);
            this.tlpMatrix4TranslationValues.Controls.Add(this.lblMatrix4TranslationZ, 0, 2);
            this.tlpMatrix4TranslationValues.Controls.Add(this.tbMatrix4TransX, 1, 0);
            this.tlpMatrix4TranslationValues.Controls.Add(this.tbMatrix4TransY, 1, 1);
            this.tlpMatrix4TranslationValues.Controls.Add(this.lblMatrix4TranslationY, 0, 1);
            this.tlpMatrix4TranslationValues.Location = new System.Drawing.Point(3, 3);
            this.tlpMatrix4TranslationValues.Name = "tlpMatrix4TranslationValues";
            this.tlpMatrix4TranslationValues.RowCount = 3;
            this.tlpMatrix4TranslationValues.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMatrix4TranslationValues.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMatrix4TranslationValues.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMatrix4TranslationValues.Size = new System.Drawing.Size(109, 78);
            this.tlpMatrix4TranslationValues.TabIndex = 23;
            // 
            // lblMatrix4TranslationX
            // 
            this.lblMatrix4TranslationX.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMatrix4TranslationX.AutoSize = true;
            this.lblMatrix4TranslationX.Location = new System.Drawing.Point(3, 6);
            this.lblMatrix4TranslationX.Name = "lblMatrix4TranslationX";
            this.lblMatrix4TranslationX.Size = new System.Drawing.Size(15, 13);
            this.lblMatrix4TranslationX.TabIndex = 3;
            this.lblMatrix4TranslationX.Text = "x:";
            // 
            // tbMatrix4TransZ
            // 
            this.tbMatrix4TransZ.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tbMatrix4TransZ.Location = new System.Drawing.Point(24, 55);
            this.tbMatrix4TransZ.Name = "tbMatrix4TransZ";
            this.tbMatrix4TransZ.Size = new System.Drawing.Size(82, 20);
            this.tbMatrix4TransZ.TabIndex = 2;
            this.tbMatrix4TransZ.Leave += new System.EventHandler(this.tbMatrix4TransZ_TextChanged);
            // 
            // lblMatrix4TranslationZ
            // 
            this.lblMatrix4TranslationZ.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMatrix4TranslationZ.AutoSize = true;
            this.lblMatrix4TranslationZ.Location = new System.Drawing.Point(3, 58);
            this.lblMatrix4TranslationZ.Name = "lblMatrix4TranslationZ";
            this.lblMatrix4TranslationZ.Size = new System.Drawing.Size(15, 13);
            this.lblMatrix4TranslationZ.TabIndex = 5;
            this.lblMatrix4TranslationZ.Text = "z:";
            // 
            // tbMatrix4TransX
            // 
            this.tbMatrix4TransX.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tbMatrix4TransX.Location = new System.Drawing.Point(24, 3);
            this.tbMatrix4TransX.Name = "tbMatrix4TransX";
            this.tbMatrix4TransX.Size = new System.Drawing.Size(82, 20);
            this.tbMatrix4TransX.TabIndex = 0;
            this.tbMatrix4TransX.Leave += new System.EventHandler(this.tbMatrix4TransX_TextChanged);
            // 
            // tbMatrix4TransY
            // 
            this.tbMatrix4TransY.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tbMatrix4TransY.Location = new System.Drawing.Point(24, 29);
            this.tbMatrix4TransY.Name = "tbMatrix4TransY";
            this.tbMatrix4TransY.Size = new System.Drawing.Size(82, 20);
            this.tbMatrix4TransY.TabIndex = 1;
            this.tbMatrix4TransY.Leave += new System.EventHandler(this.tbMatrix4TransY_TextChanged);
            // 
            // lblMatrix4TranslationY
            // 
            this.lblMatrix4TranslationY.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMatrix4TranslationY.AutoSize = true;
            this.lblMatrix4TranslationY.Location = new System.Drawing.Point(3, 32);
            this.lblMatrix4TranslationY.Name = "lblMatrix4TranslationY";
            this.lblMatrix4TranslationY.Size = new System.Drawing.Size(15, 13);
            this.lblMatrix4TranslationY.TabIndex = 4;
            this.lblMatrix4TranslationY.Text = "y:";
            // 
            // flpMatrix4TranslationPointRadius
            // 
            this.flpMatrix4TranslationPointRadius.AutoSize = true;
            this.flpMatrix4TranslationPointRadius.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpMatrix4TranslationPointRadius.Controls.Add(this.lblMatrix4TranslationPointRadius);
            this.flpMatrix4TranslationPointRadius.Controls.Add(this.tbMatrix4TranslationPointRadius);
            this.flpMatrix4TranslationPointRadius.Location = new System.Drawing.Point(3, 87);
            this.flpMatrix4TranslationPointRadius.Name = "flpMatrix4TranslationPointRadius";
            this.flpMatrix4TranslationPointRadius.Size = new System.Drawing.Size(136, 26);
            this.flpMatrix4TranslationPointRadius.TabIndex = 9;
            this.flpMatrix4TranslationPointRadius.WrapContents = false;
            // 
            // lblMatrix4TranslationPointRadius
            // 
            this.lblMatrix4TranslationPointRadius.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblMatrix4TranslationPointRadius.AutoSize = true;
            this.lblMatrix4TranslationPointRadius.Location = new System.Drawing.Point(3, 6);
            this.lblMatrix4TranslationPointRadius.Name = "lblMatrix4TranslationPointRadius";
            this.lblMatrix4TranslationPointRadius.Size = new System.Drawing.Size(65, 13);
            this.lblMatrix4TranslationPointRadius.TabIndex = 6;
            this.lblMatrix4TranslationPointRadius.Text = "Point radius:";
            // 
            // tbMatrix4TranslationPointRadius
            // 
            this.tbMatrix4TranslationPointRadius.Location = new System.Drawing.Point(74, 3);
            this.tbMatrix4TranslationPointRadius.Name = "tbMatrix4TranslationPointRadius";
            this.tbMatrix4TranslationPointRadius.Size = new System.Drawing.Size(59, 20);
            this.tbMatrix4TranslationPointRadius.TabIndex = 5;
            this.tbMatrix4TranslationPointRadius.Leave += new System.EventHandler(this.tbRadius_TextChanged);
            // 
            // tlpMatrix4
            // 
            this.tlpMatrix4.AutoSize = true;
            this.tlpMatrix4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpMatrix4.ColumnCount = 1;
            this.tlpMatrix4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMatrix4.Controls.Add(this.flpMatrix4Rotation, 0, 1);
            this.tlpMatrix4.Controls.Add(this.flpMatrix4Controls, 0, 0);
            this.tlpMatrix4.Location = new System.Drawing.Point(6, 23);
            this.tlpMatrix4.Name = "tlpMatrix4";
            this.tlpMatrix4.RowCount = 2;
            this.tlpMatrix4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMatrix4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMatrix4.Size = new System.Drawing.Size(151, 161);
            this.tlpMatrix4.TabIndex = 12;
            // 
            // flpMatrix4Rotation
            // 
            this.flpMatrix4Rotation.AutoSize = true;
            this.flpMatrix4Rotation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpMatrix4Rotation.Controls.Add(this.gbMatrix4Angle);
            this.flpMatrix4Rotation.Controls.Add(this.cbMatrix4DrawCube1);
            this.flpMatrix4Rotation.Controls.Add(this.cbMatrix4DrawCube2);
            this.flpMatrix4Rotation.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpMatrix4Rotation.Location = new System.Drawing.Point(3, 38);
            this.flpMatrix4Rotation.Name = "flpMatrix4Rotation";
            this.flpMatrix4Rotation.Size = new System.Drawing.Size(142, 120);
            this.flpMatrix4Rotation.TabIndex = 0;
            this.flpMatrix4Rotation.Visible = false;
            this.flpMatrix4Rotation.WrapContents = false;
            // 
            // gbMatrix4Angle
            // 
            this.gbMatrix4Angle.AutoSize = true;
            this.gbMatrix4Angle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbMatrix4Angle.Controls.Add(this.tlpMatrix4RotationAngle);
            this.gbMatrix4Angle.Location = new System.Drawing.Point(3, 3);
            this.gbMatrix4Angle.Name = "gbMatrix4Angle";
            this.gbMatrix4Angle.Size = new System.Drawing.Size(112, 68);
            this.gbMatrix4Angle.TabIndex = 3;
            this.gbMatrix4Angle.TabStop = false;
            this.gbMatrix4Angle.Text = "Angle";
            // 
            // tlpMatrix4RotationAngle
            // 
            this.tlpMatrix4RotationAngle.AutoSize = true;
            this.tlpMatrix4RotationAngle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpMatrix4RotationAngle.ColumnCount = 2;
            this.tlpMatrix4RotationAngle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMatrix4RotationAngle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMatrix4RotationAngle.Controls.Add(this.tbMatrix4Angle, 0, 1);
            this.tlpMatrix4RotationAngle.Controls.Add(this.rbMatrix4AngleRad, 0, 0);
            this.tlpMatrix4RotationAngle.Controls.Add(this.rbMatrix4AngleDeg, 1, 0);
            this.tlpMatrix4RotationAngle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMatrix4RotationAngle.Location = new System.Drawing.Point(3, 16);
            this.tlpMatrix4RotationAngle.Name = "tlpMatrix4RotationAngle";
            this.tlpMatrix4RotationAngle.RowCount = 2;
            this.tlpMatrix4RotationAngle.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMatrix4RotationAngle.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMatrix4RotationAngle.Size = new System.Drawing.Size(106, 49);
            this.tlpMatrix4RotationAngle.TabIndex = 0;
            // 
            // tbMatrix4Angle
            // 
            this.tbMatrix4Angle.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tlpMatrix4RotationAngle.SetColumnSpan(this.tbMatrix4Angle, 2);
            this.tbMatrix4Angle.Location = new System.Drawing.Point(3, 26);
            this.tbMatrix4Angle.Name = "tbMatrix4Angle";
            this.tbMatrix4Angle.Size = new System.Drawing.Size(100, 20);
            this.tbMatrix4Angle.TabIndex = 2;
            this.tbMatrix4Angle.Leave += new System.EventHandler(this.tbMatrix4Angle_TextChanged);
            // 
            // rbMatrix4AngleRad
            // 
            this.rbMatrix4AngleRad.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbMatrix4AngleRad.AutoSize = true;
            this.rbMatrix4AngleRad.Checked = true;
            this.rbMatrix4AngleRad.Location = new System.Drawing.Point(3, 3);
            this.rbMatrix4AngleRad.Name = "rbMatrix4AngleRad";
            this.rbMatrix4AngleRad.Size = new System.Drawing.Size(40, 17);
            this.rbMatrix4AngleRad.TabIndex = 0;
            this.rbMatrix4AngleRad.TabStop = true;
            this.rbMatrix4AngleRad.Text = "rad";
            this.rbMatrix4AngleRad.UseVisualStyleBackColor = true;
            this.rbMatrix4AngleRad.CheckedChanged += new System.EventHandler(this.rbMatrix4Angle_CheckedChanged);
            // 
            // rbMatrix4AngleDeg
            // 
            this.rbMatrix4AngleDeg.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbMatrix4AngleDeg.AutoSize = true;
            this.rbMatrix4AngleDeg.Location = new System.Drawing.Point(49, 3);
            this.rbMatrix4AngleDeg.Name = "rbMatrix4AngleDeg";
            this.rbMatrix4AngleDeg.Size = new System.Drawing.Size(43, 17);
            this.rbMatrix4AngleDeg.TabIndex = 1;
            this.rbMatrix4AngleDeg.Text = "deg";
            this.rbMatrix4AngleDeg.UseVisualStyleBackColor = true;
            this.rbMatrix4AngleDeg.CheckedChanged += new System.EventHandler(this.rbMatrix4Angle_CheckedChanged);
            // 
            // cbMatrix4DrawCube1
            // 
            this.cbMatrix4DrawCube1.AutoSize = true;
            this.cbMatrix4DrawCube1.Checked = true;
            this.cbMatrix4DrawCube1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMatrix4DrawCube1.Location = new System.Drawing.Point(3, 77);
            this.cbMatrix4DrawCube1.Name = "cbMatrix4DrawCube1";
            this.cbMatrix4DrawCube1.Size = new System.Drawing.Size(136, 17);
            this.cbMatrix4DrawCube1.TabIndex = 4;
            this.cbMatrix4DrawCube1.Text = "Draw axis-aligned cube";
            this.cbMatrix4DrawCube1.UseVisualStyleBackColor = true;
            this.cbMatrix4DrawCube1.CheckedChanged += new System.EventHandler(this.cbMatrix4DrawCube1_CheckedChanged);
            // 
            // cbMatrix4DrawCube2
            // 
            this.cbMatrix4DrawCube2.AutoSize = true;
            this.cbMatrix4DrawCube2.Checked = true;
            this.cbMatrix4DrawCube2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMatrix4DrawCube2.Location = new System.Drawing.Point(3, 100);
            this.cbMatrix4DrawCube2.Name = "cbMatrix4DrawCube2";
            this.cbMatrix4DrawCube2.Size = new System.Drawing.Size(136, 17);
            this.cbMatrix4DrawCube2.TabIndex = 5;
            this.cbMatrix4DrawCube2.Text = "Draw transformed cube";
            this.cbMatrix4DrawCube2.UseVisualStyleBackColor = true;
            this.cbMatrix4DrawCube2.CheckedChanged += new System.EventHandler(this.cbMatrix4DrawCube2_CheckedChanged);
            // 
            // flpMatrix4Controls
            // 
            this.flpMatrix4Controls.AutoSize = true;
            this.flpMatrix4Controls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpMatrix4Controls.Controls.Add(this.cbMatrix4Visualization);
            this.flpMatrix4Controls.Controls.Add(this.btnMatrix4Output);
            this.flpMatrix4Controls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMatrix4Controls.Location = new System.Drawing.Point(3, 3);
            this.flpMatrix4Controls.Name = "flpMatrix4Controls";
            this.flpMatrix4Controls.Size = new System.Drawing.Size(145, 29);
            this.flpMatrix4Controls.TabIndex = 23;
            // 
            // cbMatrix4Visualization
            // 
            this.cbMatrix4Visualization.FormattingEnabled = true;
            this.cbMatrix4Visualization.Items.AddRange(new object[] {
            "Rotation",
            "Translation"});
            this.cbMatrix4Visualization.Location = new System.Drawing.Point(3, 3);
            this.cbMatrix4Visualization.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.cbMatrix4Visualization.Name = "cbMatrix4Visualization";
            this.cbMatrix4Visualization.Size = new System.Drawing.Size(87, 21);
            this.cbMatrix4Visualization.TabIndex = 11;
            this.cbMatrix4Visualization.SelectedIndexChanged += new System.EventHandler(this.cbMatrix4Visualization_SelectedIndexChanged);
            // 
            // btnMatrix4Output
            // 
            this.btnMatrix4Output.AutoSize = true;
            this.btnMatrix4Output.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnMatrix4Output.Location = new System.Drawing.Point(93, 3);
            this.btnMatrix4Output.Name = "btnMatrix4Output";
            this.btnMatrix4Output.Size = new System.Drawing.Size(49, 23);
            this.btnMatrix4Output.TabIndex = 10;
            this.btnMatrix4Output.Text = "Values";
            this.btnMatrix4Output.UseVisualStyleBackColor = true;
            this.btnMatrix4Output.Click += new System.EventHandler(this.btnOutput_Click);
            // 
            // MetaDataViewer
            // 
            this.Controls.Add(this.gbMatrix4);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.gbCylinder);
            this.Controls.Add(this.gbDirectionNormalized);
            this.Controls.Add(this.gbDoubleArray);
            this.Controls.Add(this.gbIntArray);
            this.Controls.Add(this.gbDirectionPointArray);
            this.Controls.Add(this.gbDirection);
            this.Controls.Add(this.gbInt);
            this.Controls.Add(this.gbDouble);
            this.Controls.Add(this.gbPoint);
            this.Controls.Add(this.gbString);
            this.Name = "MetaDataViewer";
            this.Size = new System.Drawing.Size(1415, 593);
            this.gbString.ResumeLayout(false);
            this.gbString.PerformLayout();
            this.gbInt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudInt)).EndInit();
            this.gbDouble.ResumeLayout(false);
            this.gbDouble.PerformLayout();
            this.gbPoint.ResumeLayout(false);
            this.gbPoint.PerformLayout();
            this.flpPoint.ResumeLayout(false);
            this.flpPoint.PerformLayout();
            this.flpPoint2.ResumeLayout(false);
            this.flpPoint2.PerformLayout();
            this.gbPointArray.ResumeLayout(false);
            this.gbPointArray.PerformLayout();
            this.tlpPointArray.ResumeLayout(false);
            this.tlpPointArray.PerformLayout();
            this.flpPointArray.ResumeLayout(false);
            this.flpPointArray.PerformLayout();
            this.gbDirection.ResumeLayout(false);
            this.gbDirection.PerformLayout();
            this.tlpDirection.ResumeLayout(false);
            this.tlpDirection.PerformLayout();
            this.flpButtons.ResumeLayout(false);
            this.flpButtons.PerformLayout();
            this.tlpButtons.ResumeLayout(false);
            this.tlpButtons.PerformLayout();
            this.gbCompression.ResumeLayout(false);
            this.gbCompression.PerformLayout();
            this.flpCompression.ResumeLayout(false);
            this.flpCompression.PerformLayout();
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.gbDirectionPointArray.ResumeLayout(false);
            this.gbDirectionPointArray.PerformLayout();
            this.tlpDirectionPointArray.ResumeLayout(false);
            this.tlpDirectionPointArray.PerformLayout();
            this.gbIntArray.ResumeLayout(false);
            this.gbIntArray.PerformLayout();
            this.tlpIntArray.ResumeLayout(false);
            this.tlpIntArray.PerformLayout();
            this.gbDoubleArray.ResumeLayout(false);
            this.gbDoubleArray.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gbDirectionNormalized.ResumeLayout(false);
            this.gbDirectionNormalized.PerformLayout();
            this.flpDirectionNormalized.ResumeLayout(false);
            this.flpDirectionNormalized.PerformLayout();
            this.gbCylinder.ResumeLayout(false);
            this.gbCylinder.PerformLayout();
            this.tlpCylinder.ResumeLayout(false);
            this.tlpCylinder.PerformLayout();
            this.flpCylinder1.ResumeLayout(false);
            this.flpCylinder1.PerformLayout();
            this.flpCylinder2.ResumeLayout(false);
            this.flpCylinder2.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.gbMatrix4.ResumeLayout(false);
            this.gbMatrix4.PerformLayout();
            this.flpMatrix4Translation.ResumeLayout(false);
            this.flpMatrix4Translation.PerformLayout();
            this.tlpMatrix4TranslationValues.ResumeLayout(false);
            this.tlpMatrix4TranslationValues.PerformLayout();
            this.flpMatrix4TranslationPointRadius.ResumeLayout(false);
            this.flpMatrix4TranslationPointRadius.PerformLayout();
            this.tlpMatrix4.ResumeLayout(false);
            this.tlpMatrix4.PerformLayout();
            this.flpMatrix4Rotation.ResumeLayout(false);
            this.flpMatrix4Rotation.PerformLayout();
            this.gbMatrix4Angle.ResumeLayout(false);
            this.gbMatrix4Angle.PerformLayout();
            this.tlpMatrix4RotationAngle.ResumeLayout(false);
            this.tlpMatrix4RotationAngle.PerformLayout();
            this.flpMatrix4Controls.ResumeLayout(false);
            this.flpMatrix4Controls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Saves the mesh and its metadata in the extended binary OFF format to a file the user
        /// picks.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Extended Off File Format|*.eoff";
            saveFileDialog.Title = "Save Mesh and metadata";
            saveFileDialog.ShowDialog();

            // If the file name is not an empty string, save to it.
            if (saveFileDialog.FileName != "")
            {
                m_ViewerObject.SaveToFile(MeshFileFormat.OFF_BINARY_EXTENDED_WITH_META_DATA, saveFileDialog.FileName);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Shared by the point, point array and direction array check boxes; it applies to
        /// whichever point edit object is shown.
        /// </summary>
        private unsafe void cbDragOnMesh_CheckedChanged(object sender, EventArgs e)
        {
            Module1.SetDragOnMeshOnly((PointEditObject*)m_VisualizationViewerObject.___GetObject3DPointer(), ((CheckBox)sender).Checked);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Leave handler of tbRadius and of the matrix translation's radius box, both of which show
        /// a single point. It parses the text into m_PointRadius and resizes point 0.
        /// </summary>
        private unsafe void tbRadius_TextChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                // If parsing fails, the text is reset from m_PointRadius and no point is resized.
                if(!Module1.TryParseFloat(((TextBox)sender).Text, ref m_PointRadius))
                {
                    ((TextBox)sender).Text = m_PointRadius.ToString();
                    GC.KeepAlive(this);
                    return;
                }

                ((TextBox)sender).Text = m_PointRadius.ToString();
                Module1.SetPointRadius((CanvasObject*)m_VisualizationViewerObject.___GetObject3DPointer(), m_PointRadius, 0, -1);
                GC.KeepAlive(this);
            }

        }

        /// <summary>
        /// When checked, the arrow is sized from the object instead of m_DirectionLength. For
        /// extends (30, 40, 0), the length is 50, so maxX is 25, the arrow 27.5 and the thickness
        /// 0.5. When unchecked, a length of 10 gives a thickness of 0.2.
        /// </summary>
        private void cbDirectionScale_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                if (((CheckBox)sender).Checked)
                {
                    ABox3 bb = m_ViewerObject.BoundingBox;
                    Vec3 extends = bb.Extends;
                    float maxX = (float)(extends.GetLength() * 0.5);
                    ((DirectionEditInterface)m_VisualizationViewerObject).ArrowLength = maxX * 1.1f;
                    ((DirectionEditInterface)m_VisualizationViewerObject).ArrowThickness = maxX * 0.02f;
                }
                else
                {
                    ((DirectionEditInterface)m_VisualizationViewerObject).ArrowLength = m_DirectionLength;
                    ((DirectionEditInterface)m_VisualizationViewerObject).ArrowThickness = m_DirectionLength * 0.02f;
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Shared by both array list views: activating an item opens its label for editing.
        /// EditArrayValue stores the result and clears the flag.
        /// </summary>
        private void lvArray_ItemActivate(object sender, EventArgs e)
        {
            ListViewItem focusedItem = ((ListView)sender).FocusedItem;
            if (focusedItem != null && !m_ArrayListViewEditing)
            {
                focusedItem.BeginEdit();
                m_ArrayListViewEditing = true;
            }
        }

        /// <summary>
        /// Sets the length of every pair arrow of a direction array. On a parse failure the arrows
        /// and the text stay as they are.
        /// </summary>
        private void tbDirectionPointArrayArrowLength_Leave(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                if(!Module1.TryParseFloat(tbDirectionPointArrayArrowLength.Text, ref m_DirectionLength))
                {
                    GC.KeepAlive(this);
                    return;
                }

                // m_VisualizationViewerObjects holds only DirectionEditInterface arrows while a
                // direction array is shown.
                foreach (DirectionEditInterface editObject in m_VisualizationViewerObjects)
                {
                    editObject.ArrowLength = m_DirectionLength;
                    editObject.ArrowThickness = m_DirectionLength * 0.02f;
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Shows the stored angle in the unit that is now checked; rotationAngle itself is always
        /// in radians, so pi/2 reads 1.5707964 or 90.
        /// </summary>
        private void rbMatrix4Angle_CheckedChanged(object sender, EventArgs e)
        {
            tbMatrix4Angle.Text = (rbMatrix4AngleRad.Checked)
                           ? rotationAngle.ToString()
                           : ((float)(rotationAngle * 180.0 / (float)Math.PI)).ToString();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Leave handler of the angle box. It reads the number in the checked unit, converts it to
        /// radians, and stores the rebuilt matrix.
        /// </summary>
        private void tbMatrix4Angle_TextChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                double dTmpAngle = 0;
                if (!Module1.TryParseDouble(tbMatrix4Angle.Text, ref dTmpAngle))
                {
                    // On a parse failure the last good angle is written back in the unit that is
                    // checked.
                    tbMatrix4Angle.Text = (rbMatrix4AngleRad.Checked)
                           ? rotationAngle.ToString()
                           : ((float)(rotationAngle * 180.0 / (float)Math.PI)).ToString();
                    GC.KeepAlive(this);
                    return;
                }
                float tmpAngle;
                if (rbMatrix4AngleRad.Checked)
                {
                    tmpAngle = (float)dTmpAngle;
                }
                else
                {
                    // Degrees to radians, for example 90 becomes 1.5707964.
                    tmpAngle = (float)((float)dTmpAngle / 180.0 * (float)Math.PI);
                }
                rotationAngle = tmpAngle;
                matrix4_update_rotation();
            }
        }

        /// <summary>
        /// The axis-aligned cube is element [2] of the rotation panel's objects.
        /// </summary>
        private void cbMatrix4DrawCube1_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                m_VisualizationViewerObjects[2].Visible = cbMatrix4DrawCube1.Checked;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// In the rotation panel, m_VisualizationViewerObject is the cube turned by the matrix.
        /// </summary>
        private void cbMatrix4DrawCube2_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                m_VisualizationViewerObject.Visible = cbMatrix4DrawCube2.Checked;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The translation text boxes pass their component index: 0 for x, 1 for y and 2 for z.
        /// </summary>
        private void tbMatrix4TransX_TextChanged(object sender, EventArgs e)
        {
            handle_changed_translation_component((TextBox)sender, 0);
        }

        private void tbMatrix4TransY_TextChanged(object sender, EventArgs e)
        {
            handle_changed_translation_component((TextBox)sender, 1);
        }

        private void tbMatrix4TransZ_TextChanged(object sender, EventArgs e)
        {
            handle_changed_translation_component((TextBox)sender, 2);
        }

        /// <summary>
        /// Switches the matrix panel by tearing down the old one before matrix4VisualizationType
        /// changes, because the teardown switches on the old value. The guard lets the constructor
        /// set index 0 without building anything.
        /// </summary>
        private void cbMatrix4Visualization_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                matrix4_clean_up_visualization();
                matrix4VisualizationType = cbMatrix4Visualization.SelectedIndex;
                matrix4_init_visualization();
            }
        }

        /// <summary>
        /// Colours the mesh by the chosen feature label and turns on vertex colouring.
        /// CleanUpVisualization later restores the saved setting.
        /// </summary>
        private void cbCompressionFeatureLabel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                Color fillColor = Color.Blue;
                Color baseColor = Color.Red;
                // The item text is an enum name from FillFeatureLabelComboBox, so Enum.Parse gets
                // the label back.
                FeatureLabel fl = (FeatureLabel)Enum.Parse(typeof(FeatureLabel), cbCompressionFeatureLabel.SelectedItem.ToString());
                MeshFactoryDotNet.ColorMeshByFeatureLabel(m_ViewerObject, fl, baseColor, fillColor);
                m_ViewerObject.UseVertexColoring = true;
                m_ViewerObject.Refresh(false, false, true, false);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Empty until ViewerObject is set. Point radius 0.2 and arrow length 10 until the text
        /// boxes change them.
        /// </summary>
        public MetaDataViewer()
        {
            // All fields are set before InitializeComponent, which sets Checked on radio buttons
            // and check boxes and so runs their handlers.
            m_MetaNames = new List<string>();
            m_VisualizationViewerObjects = new List<ViewerObject>();
            m_CurrentMetaIndex = -1;
            m_PointArrayHighlightedPoint = -1;
            m_PointArraySelectedPoint = -1;
            m_PointRadius = 0.2f;
            m_DirectionLength = 10f;
            unitCubeMin = new Vec3(-0.5, -0.5, -0.5);
            unitCubeMax = new Vec3(0.5, 0.5, 0.5);
            rotationAxis = new Vec3(0, 0, 1);
            m_CurrentVisualization = VisualizationType.Type_None;
            InitializeComponent();
            // The designer's canvas holds the group boxes beside the split view; at run time the
            // split view fills the control and the group box of the shown entry goes into the
            // right cell of tlpMain (ShowInPanel). The int array box is the one left visible.
            splitMain.Dock = DockStyle.Fill;
            gbIntArray.Visible = false;
            FillFeatureLabelComboBox();
            // This raises the matrix selection handler, which does nothing yet because nothing is
            // shown.
            cbMatrix4Visualization.SelectedIndex = 0;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The object whose mesh metadata is listed and edited; it needs no viewer (without one,
        /// the entries that are edited in 3D, points, directions, cylinders and boxes, are listed
        /// but not shown). Setting it lists the entries and shows none.
        /// </summary>
        public ViewerObject ViewerObject
        {
            get => m_ViewerObject;
            set
            {
                // Setting the same object again keeps the shown entry as it is.
                if (ReferenceEquals(m_ViewerObject, value))
                {
                    return;
                }
                // Cleanup runs while m_ViewerObject is still the old object, since it unhooks
                // events from that object's viewer.
                CleanUpVisualization();
                if (m_ViewerObject != null)
                {
                    m_ViewerObject.OnMeshChanged -= new OnMeshChangedEvent(OnOnMeshChanged);
                }
                m_ViewerObject = value;
                if (m_ViewerObject != null)
                {
                    m_ViewerObject.OnMeshChanged += new OnMeshChangedEvent(OnOnMeshChanged);
                }
                // With no index, the rebuild selects nothing, unless a new or renamed name is
                // pending.
                m_CurrentMetaIndex = -1;
                UpdateMetaNameList();
            }
        }

        /// <summary>
        /// A new mesh may carry other metadata: the list is rebuilt when the names or types
        /// changed (not on every colour or position change).
        /// </summary>
        private unsafe void OnOnMeshChanged(ViewerObject objThatChanged, bool MeshCoordinateSystemTransformationChanged, bool VertexPositionDataChanged, bool TriangleIndexDataChanged, int MeshChangeIdentifier, ref bool sendLaterAgainPlease)
        {
            // Both lists are sorted ordinally, so only a real difference in labels (a name or type
            // added, removed or changed) rebuilds the list.
            List<string> items = new List<string>(GetMetaNameItems().Keys);
            List<string> shown = new List<string>();
            foreach (object item in lbMetaNames.Items)
            {
                shown.Add((string)item);
            }
            items.Sort(StringComparer.Ordinal);
            shown.Sort(StringComparer.Ordinal);
            if (!items.SequenceEqual(shown))
            {
                UpdateMetaNameList();
            }
        }

        /// <summary>
        /// The list box item ("name (Type)") of each entry, to its name.
        /// </summary>
        private unsafe Dictionary<string, string> GetMetaNameItems()
        {
            // Keys are list box labels, for example "Tip (Point)" maps to "Tip"; with no object or
            // mesh the result is empty.
            var items = new Dictionary<string, string>();
            IMesh* mesh = (m_ViewerObject != null) ? m_ViewerObject.GetMesh() : null;
            if (mesh != null)
            {
                foreach (string name in mesh->GetMetaDataNames())
                {
                    // The indexer assigns rather than adds, so a repeated label replaces the
                    // earlier one instead of throwing.
                    items[name + " (" + GetMetadataTypeAsString(mesh->GetMetaData(name).Type) + ")"] = name;
                }
            }
            return items;
        }

        /// <summary>
        /// Lists the entries again and shows the one selected before, or m_AuxiliaryMetaDataName
        /// when that is set (a new or renamed entry).
        /// </summary>
        private void UpdateMetaNameList()
        {
            // A pending new or renamed name wins over the current selection, and it is used only
            // once.
            string selectedName = m_AuxiliaryMetaDataName ?? GetCurrentMetaName();
            m_AuxiliaryMetaDataName = null;
            CleanUpVisualization();
            Dictionary<string, string> items = GetMetaNameItems();
            // Clearing and refilling the list box would otherwise raise SelectedIndexChanged for
            // each change.
            m_IgnoreListBoxChanges = true;
            lbMetaNames.Items.Clear();
            m_MetaNames.Clear();
            foreach (string item in items.Keys)
            {
                lbMetaNames.Items.Add(item);
            }
            // The list box sorts its items, so the names are taken in its order.
            foreach (object item in lbMetaNames.Items)
            {
                m_MetaNames.Add(items[(string)item]);
            }
            // A name that is no longer in the list, such as a deleted entry, gives -1, and setting
            // -1 leaves the list box with no selection.
            m_CurrentMetaIndex = (selectedName != null) ? m_MetaNames.IndexOf(selectedName) : -1;
            lbMetaNames.SelectedIndex = m_CurrentMetaIndex;
            m_IgnoreListBoxChanges = false;
            ShowCurrentMetaData();
        }

        /// <summary>
        /// Null for -1 or for an index left over from a longer list.
        /// </summary>
        private string GetCurrentMetaName()
        {
            return (m_CurrentMetaIndex >= 0 && m_CurrentMetaIndex < m_MetaNames.Count) ? m_MetaNames[m_CurrentMetaIndex] : null;
        }

        /// <summary>
        /// The selected entry (a copy of its value), or null.
        /// </summary>
        private unsafe MetaData GetCurrentMetaData()
        {
            string name = GetCurrentMetaName();
            IMesh* mesh = (m_ViewerObject != null) ? m_ViewerObject.GetMesh() : null;
            return (name != null && mesh != null) ? mesh->GetMetaData(name) : null;
        }

        /// <summary>
        /// Does nothing when no entry is selected or the object has no mesh.
        /// </summary>
        private unsafe void SetCurrentMetaData(MetaData.MetaDataType type, object value)
        {
            string name = GetCurrentMetaName();
            IMesh* mesh = (m_ViewerObject != null) ? m_ViewerObject.GetMesh() : null;
            if (name != null && mesh != null)
            {
                mesh->SetMetaData(name, type, value);
            }
        }

        private void lbMetaNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes made by UpdateMetaNameList itself are skipped; it shows the entry
            // once at the end.
            if (m_IgnoreListBoxChanges)
            {
                return;
            }
            CleanUpVisualization();
            m_CurrentMetaIndex = lbMetaNames.SelectedIndex;
            ShowCurrentMetaData();
        }

        /// <summary>
        /// Shows the selected entry in the group box of its type. The controls are filled before
        /// m_CurrentVisualization is set, so their change handlers write nothing back.
        /// </summary>
        private unsafe void ShowCurrentMetaData()
        {
            // Callers also use this to rebuild after changing the stored value (clicks,
            // projection), so the old edit objects are removed first.
            CleanUpVisualization();
            MetaData data = GetCurrentMetaData();
            if (data == null)
            {
                return;
            }
            // The viewer may be null; the kinds that need it are guarded below.
            Viewer viewer = m_ViewerObject.Viewer;
            switch (data.Type)
            {
                case MetaData.MetaDataType.String:
                    tbString.Text = (string)data.Value;
                    ShowInPanel(gbString);
                    m_CurrentVisualization = VisualizationType.Type_String;
                    break;
                case MetaData.MetaDataType.AABox3_INT:
                    // The range is widened before Value is set, because NumericUpDown throws when
                    // Value is outside Minimum..Maximum and its default range is only 0 to 100.
                    nudInt.Minimum = int.MinValue;
                    nudInt.Maximum = int.MaxValue;
                    nudInt.Value = (int)data.Value;
                    ShowInPanel(gbInt);
                    m_CurrentVisualization = VisualizationType.Type_Int;
                    break;
                case MetaData.MetaDataType.Int64:
                    // A decimal holds the whole long range, so an Int64 entry fits unchanged.
                    nudInt.Minimum = long.MinValue;
                    nudInt.Maximum = long.MaxValue;
                    nudInt.Value = (long)data.Value;
                    ShowInPanel(gbInt);
                    m_CurrentVisualization = VisualizationType.Type_Int64;
                    break;
                case MetaData.MetaDataType.Double:
                    tbDouble.Text = ((double)data.Value).ToString();
                    ShowInPanel(gbDouble);
                    m_CurrentVisualization = VisualizationType.Type_Double;
                    break;
                case MetaData.MetaDataType.IntArray:
                    FillArrayListView(lvIntArray, (int[])data.Value);
                    // Saved here and restored by CleanUpVisualization.
                    m_UsedVertexColoring = m_ViewerObject.UseVertexColoring;
                    ShowInPanel(gbIntArray);
                    // The compression box sits in flpButtons rather than in the right cell, so it
                    // is shown on its own.
                    gbCompression.Visible = true;
                    m_CurrentVisualization = VisualizationType.Type_IntArray;
                    break;
                case MetaData.MetaDataType.DoubleArray:
                    FillArrayListView(lvDoubleArray, (double[])data.Value);
                    ShowInPanel(gbDoubleArray);
                    m_CurrentVisualization = VisualizationType.Type_DoubleArray;
                    break;
                case MetaData.MetaDataType.Matrix4:
                    matrix4_read((float[])data.Value);
                    // Without a viewer only the Values button is offered: the rotation and
                    // translation panels edit 3D objects.
                    cbMatrix4Visualization.Visible = viewer != null;
                    ShowInPanel(gbMatrix4);
                    m_CurrentVisualization = VisualizationType.Type_Matrix4;
                    if (viewer != null)
                    {
                        matrix4_init_visualization();
                    }
                    break;
                // Points, directions, arrays of them, cylinders and boxes, which are only shown in
                // a viewer.
                default:
                    if (viewer != null)
                    {
                        ShowMetaDataIn3D(viewer, data);
                    }
                    break;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Puts groupBox into the right cell of tlpMain, in place of the box shown there before
        /// (which goes back, hidden, to this control), and shows it.
        /// </summary>
        private void ShowInPanel(GroupBox groupBox)
        {
            foreach (Control c in tlpMain.Controls)
            {
                // At most one group box sits in column 1. It is hidden and moved back onto this
                // control, so the cell is free for the new one.
                if (c is GroupBox shown && shown != groupBox && tlpMain.GetColumn(shown) == 1)
                {
                    shown.Visible = false;
                    Controls.Add(shown);
                    break;
                }
            }
            // A box already in the cell is only made visible again.
            if (groupBox.Parent != tlpMain)
            {
                tlpMain.Controls.Add(groupBox, 1, 0);
            }
            groupBox.Visible = true;
        }

        /// <summary>
        /// One item per value in array order, so a list view index is the array index that
        /// EditArrayValue and DeleteSelectedArrayValues use.
        /// </summary>
        private void FillArrayListView<T>(ListView listView, T[] values)
        {
            listView.Items.Clear();
            foreach (T value in values)
            {
                listView.Items.Add(value.ToString());
            }
        }

        /// <summary>
        /// The entries edited in the viewer: points and directions as edit objects in the
        /// object's coordinates (they follow its MatrixToWorld), cylinders and boxes as markers.
        /// </summary>
        private unsafe void ShowMetaDataIn3D(Viewer viewer, MetaData data)
        {
            Matrix4 toWorld = m_ViewerObject.MatrixToWorld;
            switch (data.Type)
            {
                case MetaData.MetaDataType.Point:
                    // A single point becomes an array of one; UpdatePointMetaData reads Points[0]
                    // back.
                    m_VisualizationViewerObject = CreatePointEditObject(viewer, new[] { (Vec3)data.Value }, cbDragOnMesh.Checked);
                    tbRadius.Text = m_PointRadius.ToString();
                    // The view change handler clears a highlighted point when the camera moves.
                    viewer.OnViewerDrawingViewChanged += handle_changed_view;
                    ShowInPanel(gbPoint);
                    m_CurrentVisualization = VisualizationType.Type_Point;
                    break;
                case MetaData.MetaDataType.PointArray:
                    m_VisualizationViewerObject = CreatePointEditObject(viewer, (Vec3[])data.Value, cbDragArrayOnMesh.Checked);
                    tbArrayRadius.Text = m_PointRadius.ToString();
                    HookPointArrayEvents(viewer);
                    ShowInPanel(gbPointArray);
                    m_CurrentVisualization = VisualizationType.Type_PointArray;
                    break;
                case MetaData.MetaDataType.Direction:
                case MetaData.MetaDataType.DirectionNormalized:
                    {
                        // A single direction is drawn from the centre of the object's bounding
                        // box.
                        var arrow = new DirectionEditInterface(viewer, m_ViewerObject.BoundingBox.Center, (Vec3)data.Value, m_DirectionLength);
                        arrow.MatrixToWorld = toWorld;
                        arrow.ArrowThickness = m_DirectionLength * 0.02f;
                        arrow.EditActionStepEvent += handle_changed_point_data;
                        m_VisualizationViewerObject = arrow;
                        bool normalized = data.Type == MetaData.MetaDataType.DirectionNormalized;
                        tbDirectionLength.Text = m_DirectionLength.ToString();
                        ShowInPanel(normalized ? gbDirectionNormalized : gbDirection);
                        m_CurrentVisualization = normalized ? VisualizationType.Type_DirectionNormalized : VisualizationType.Type_Direction;
                        break;
                    }
                case MetaData.MetaDataType.DirectionArray:
                case MetaData.MetaDataType.DirectionArrayNormalized:
                    {
                        // Stored as pairs: a point, then its direction.
                        Vec3[] pairs = (Vec3[])data.Value;
                        // Integer division ignores an odd last element, so 5 stored vectors give 2
                        // points.
                        Vec3[] points = new Vec3[pairs.Length / 2];
                        for (int i = 0; i < points.Length; i++)
                        {
                            points[i] = pairs[2 * i];
                            // Each arrow starts at its point. Arrow i and point i of the point
                            // edit object share an index, which UpdatePointMetaData uses to pair
                            // them again.
                            var arrow = new DirectionEditInterface(viewer, pairs[2 * i], pairs[2 * i + 1], m_DirectionLength);
                            arrow.MatrixToWorld = toWorld;
                            arrow.ArrowThickness = m_DirectionLength * 0.02f;
                            arrow.EditActionStepEvent += handle_changed_point_data;
                            m_VisualizationViewerObjects.Add(arrow);
                        }
                        m_VisualizationViewerObject = CreatePointEditObject(viewer, points, cbDirectionPointArrayDragOnMesh.Checked);
                        tbDirectionPointArrayRadius.Text = m_PointRadius.ToString();
                        tbDirectionPointArrayArrowLength.Text = m_DirectionLength.ToString();
                        HookPointArrayEvents(viewer);
                        ShowInPanel(gbDirectionPointArray);
                        m_CurrentVisualization = VisualizationType.Type_DirectionPointArray;
                        break;
                    }
                case MetaData.MetaDataType.Cylinder:
                    {
                        double[] c = (double[])data.Value;
                        // Elements 6 and 7 of the cylinder numbers are the radius and the height.
                        tbCylinderRadius.Text = c[6].ToString();
                        tbCylinderHeight.Text = c[7].ToString();
                        m_VisualizationViewerObject = CreateCylinderMarker(viewer, c);
                        ShowInPanel(gbCylinder);
                        m_CurrentVisualization = VisualizationType.Type_Cylinder;
                        break;
                    }
                case MetaData.MetaDataType.ABox3:
                    {
                        double[] b = (double[])data.Value;
                        // The six numbers are read as two vectors into an ABox3, which is drawn as
                        // a yellow OBox3 marker placed like the object.
                        m_VisualizationViewerObject = viewer.AddBoxMarker((OBox3)new ABox3(new Vec3(b[0], b[1], b[2]), new Vec3(b[3], b[4], b[5])), Color.Yellow);
                        m_VisualizationViewerObject.MatrixToWorld = toWorld;
                        m_CurrentVisualization = VisualizationType.Type_ABox3;
                        break;
                    }
                case MetaData.MetaDataType.OBox3:
                    {
                        // The centre, then the three half axes.
                        double[] b = (double[])data.Value;
                        var box = new OBox3(new Vec3(b[0], b[1], b[2]), new Vec3(b[3], b[4], b[5]), new Vec3(b[6], b[7], b[8]), new Vec3(b[9], b[10], b[11]));
                        m_VisualizationViewerObject = viewer.AddBoxMarker(box, Color.Yellow);
                        m_VisualizationViewerObject.MatrixToWorld = toWorld;
                        m_CurrentVisualization = VisualizationType.Type_OBox3;
                        break;
                    }
            }
        }

        /// <summary>
        /// Shared by points, point arrays, direction arrays and the matrix translation point. The
        /// points keep the mesh's coordinates because the edit object is placed with the object's
        /// MatrixToWorld.
        /// </summary>
        private unsafe PointEditInterface CreatePointEditObject(Viewer viewer, Vec3[] points, bool dragOnMeshOnly)
        {
            var pointEdit = new PointEditInterface(viewer, points, m_PointRadius);
            pointEdit.MatrixToWorld = m_ViewerObject.MatrixToWorld;
            Module1.SetDragOnMeshOnly((PointEditObject*)pointEdit.___GetObject3DPointer(), dragOnMeshOnly);
            pointEdit.EditActionStepEvent += handle_changed_point_data;
            return pointEdit;
        }

        /// <summary>
        /// Resets the highlight, selection and drag state so that indices from an earlier array do
        /// not carry over, then adds the five handlers CleanUpVisualization removes.
        /// </summary>
        private void HookPointArrayEvents(Viewer viewer)
        {
            m_PointArrayHighlightedPoint = -1;
            m_PointArraySelectedPoint = -1;
            m_PointArrayDragging = false;
            viewer.OnViewerDrawingViewChanged += handle_changed_view;
            viewer.OnMouseMoveOverObject += handle_mouse_move_over_point_array_event;
            viewer.OnMouseEnterObject += handle_mouse_enter_point_array_event;
            viewer.OnMouseLeaveObject += handle_mouse_leave_point_array_event;
            viewer.MouseClick += handle_mouse_click_point_array_event;
        }

        /// <summary>
        /// Cylinder numbers: position (3), axis (3), radius, height; an infinite height is drawn
        /// as long as the object's bounding box diagonal, centred on the position.
        /// </summary>
        private CylinderObject CreateCylinderMarker(Viewer viewer, double[] c)
        {
            Vec3 position = new Vec3(c[0], c[1], c[2]);
            Vec3 axis = new Vec3(c[3], c[4], c[5]);
            double height = c[7];
            // For position (0,0,0), axis (0,0,2) and a diagonal of 10, the height becomes 10 and
            // the start moves to (0,0,-5), half a height back along the normalized axis.
            if (double.IsInfinity(height))
            {
                height = m_ViewerObject.BoundingBox.DiagonalLength;
                position = position - axis.GetNormalized() * (height * 0.5);
            }
            CylinderObject cylinder = viewer.AddCylinderMarker(position, c[6], axis, height, Color.LightBlue, false);
            cylinder.MatrixToWorld = m_ViewerObject.MatrixToWorld;
            return cylinder;
        }

        /// <summary>
        /// A camera change moves the points under a still mouse: no point stays highlighted.
        /// </summary>
        private unsafe void handle_changed_view(Viewer viewer)
        {
            // Only a highlighted point needs its radius put back.
            if (m_VisualizationViewerObject != null && m_PointArrayHighlightedPoint >= 0)
            {
                Module1.SetPointRadius((CanvasObject*)m_VisualizationViewerObject.___GetObject3DPointer(), m_PointRadius, m_PointArrayHighlightedPoint, -1);
            }
            m_PointArrayHighlightedPoint = -1;
        }

        /// <summary>
        /// Writes what the user dragged back into the entry: the point(s), the direction, or the
        /// point and direction pairs.
        /// </summary>
        private void UpdatePointMetaData()
        {
            MetaData data = GetCurrentMetaData();
            if (data == null)
            {
                return;
            }
            switch (m_CurrentVisualization)
            {
                case VisualizationType.Type_Point:
                    // A single point is stored as a Vec3, not as an array.
                    SetCurrentMetaData(data.Type, ((PointEditInterface)m_VisualizationViewerObject).Points[0]);
                    break;
                case VisualizationType.Type_PointArray:
                    SetCurrentMetaData(data.Type, ((PointEditInterface)m_VisualizationViewerObject).Points);
                    break;
                case VisualizationType.Type_Direction:
                case VisualizationType.Type_DirectionNormalized:
                    SetCurrentMetaData(data.Type, ((DirectionEditInterface)m_VisualizationViewerObject).Direction);
                    break;
                case VisualizationType.Type_DirectionPointArray:
                    {
                        Vec3[] points = ((PointEditInterface)m_VisualizationViewerObject).Points;
                        // Points and arrows are interleaved again, so p0, p1 with d0, d1 become
                        // [p0, d0, p1, d1], the layout ShowMetaDataIn3D reads.
                        Vec3[] pairs = new Vec3[2 * points.Length];
                        for (int i = 0; i < points.Length; i++)
                        {
                            pairs[2 * i] = points[i];
                            pairs[2 * i + 1] = ((DirectionEditInterface)m_VisualizationViewerObjects[i]).Direction;
                        }
                        SetCurrentMetaData(data.Type, pairs);
                        break;
                    }
            }
        }

        /// <summary>
        /// On the point arrays a click ends a drag or picks a point: with Shift a new point (and
        /// direction) goes in after the selected one, halfway to the next and onto the mesh; with
        /// Ctrl the highlighted point (and its direction) is deleted; a plain click selects the
        /// highlighted point for "Project current".
        /// </summary>
        private void handle_mouse_click_point_array_event(object sender, MouseEventArgs e)
        {
            // The click that ends a drag only clears the flag.
            if (m_PointArrayDragging)
            {
                m_PointArrayDragging = false;
                return;
            }
            MetaData data = GetCurrentMetaData();
            if (data == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            // A direction array stores two vectors per point, so the index of point i is i *
            // stride; 6 stored vectors give a count of 3.
            bool pairs = m_CurrentVisualization == VisualizationType.Type_DirectionPointArray;
            int stride = pairs ? 2 : 1;
            List<Vec3> values = new List<Vec3>((Vec3[])data.Value);
            int count = values.Count / stride;
            if ((ModifierKeys & Keys.Shift) != 0)
            {
                // The new point goes after the selected point, or after the last one when no valid
                // point is selected; an empty array gives -1.
                int after = (m_PointArraySelectedPoint >= 0 && m_PointArraySelectedPoint < count) ? m_PointArraySelectedPoint : count - 1;
                Vec3 point;
                if (after < 0)
                {
                    // An empty array starts from the centre of the object's bounding box.
                    point = m_ViewerObject.BoundingBox.Center;
                }
                else if (after + 1 < count)
                {
                    // The midpoint to the next point, so (0,0,0) and (2,0,0) give (1,0,0) before
                    // projection.
                    point = (values[after * stride] + values[(after + 1) * stride]) * 0.5;
                }
                else
                {
                    // After the last point, the new one starts on top of it and the projection
                    // keeps it on the mesh.
                    point = values[after * stride];
                }
                List<Vec3> inserted = new List<Vec3> { ProjectOnMesh(point) };
                if (pairs)
                {
                    // The new direction copies that of the point it follows, or +z when there was
                    // none.
                    inserted.Add((after >= 0) ? values[after * stride + 1] : new Vec3(0, 0, 1));
                }
                // The insert position is counted in stored vectors: with stride 2 and after = 0,
                // it goes in at index 2.
                values.InsertRange((after + 1) * stride, inserted);
                m_PointArraySelectedPoint = after + 1;
            }
            else if ((ModifierKeys & Keys.Control) != 0)
            {
                // Ctrl+click deletes the point under the mouse; with none highlighted nothing
                // changes.
                if (m_PointArrayHighlightedPoint < 0 || m_PointArrayHighlightedPoint >= count)
                {
                    return;
                }
                // Removes the point, and in a direction array also its direction.
                values.RemoveRange(m_PointArrayHighlightedPoint * stride, stride);
                m_PointArraySelectedPoint = -1;
            }
            else
            {
                // A plain click only selects; nothing is stored.
                m_PointArraySelectedPoint = m_PointArrayHighlightedPoint;
                return;
            }
            // ShowCurrentMetaData rebuilds the edit objects and HookPointArrayEvents resets the
            // selection, so it is saved and restored; the next Shift+click then inserts after the
            // same point.
            int selected = m_PointArraySelectedPoint;
            SetCurrentMetaData(data.Type, values.ToArray());
            ShowCurrentMetaData();
            m_PointArraySelectedPoint = selected;
        }

        /// <summary>
        /// The point of the object's mesh surface closest to p (both in mesh coordinates); p
        /// itself when the mesh has no triangles.
        /// </summary>
        private unsafe Vec3 ProjectOnMesh(Vec3 p)
        {
            IMesh* mesh = m_ViewerObject.GetMesh();
            Vec3 best = p;
            // Starts at double.MaxValue, so the first triangle always wins; with no triangles p
            // comes back unchanged.
            double bestDistSqr = double.MaxValue;
            int triangleCount = (mesh != null) ? mesh->GetTriangleCount() : 0;
            // Tests every triangle, so the cost grows with the triangle count of the mesh.
            for (int i = 0; i < triangleCount; i++)
            {
                CTriangle* t = mesh->GetTriangle(i);
                Vec3 q = ClosestPointOnTriangle(p, t->GetVertex(0)->GetPosition(), t->GetVertex(1)->GetPosition(), t->GetVertex(2)->GetPosition());
                double distSqr = (q - p).GetLengthSqr();
                if (distSqr < bestDistSqr)
                {
                    bestDistSqr = distSqr;
                    best = q;
                }
            }
            return best;
        }

        /// <summary>
        /// The closest point of triangle abc to p, by the Voronoi regions of its corners and edges.
        /// </summary>
        private static Vec3 ClosestPointOnTriangle(Vec3 p, Vec3 a, Vec3 b, Vec3 c)
        {
            Vec3 ab = b - a, ac = c - a, ap = p - a;
            double d1 = ab.Dot(ap), d2 = ac.Dot(ap);
            // Corner a: p lies behind both edges from a, for example p = (-1,-1,0) on a = (0,0,0),
            // b = (1,0,0), c = (0,1,0).
            if (d1 <= 0 && d2 <= 0) return a;
            Vec3 bp = p - b;
            double d3 = ab.Dot(bp), d4 = ac.Dot(bp);
            // Corner b: p is past b along ab and on b's side of ac.
            if (d3 >= 0 && d4 <= d3) return b;
            double vc = d1 * d4 - d3 * d2;
            // Edge ab: the result is the projection onto ab, at the fraction d1 / (d1 - d3) from
            // a.
            if (vc <= 0 && d1 >= 0 && d3 <= 0) return a + ab * (d1 / (d1 - d3));
            Vec3 cp = p - c;
            double d5 = ab.Dot(cp), d6 = ac.Dot(cp);
            // Corner c, tested like corner b.
            if (d6 >= 0 && d5 <= d6) return c;
            double vb = d5 * d2 - d1 * d6;
            // Edge ac, at the fraction d2 / (d2 - d6) from a.
            if (vb <= 0 && d2 >= 0 && d6 <= 0) return a + ac * (d2 / (d2 - d6));
            double va = d3 * d6 - d5 * d4;
            // Edge bc, at the fraction (d4 - d3) / ((d4 - d3) + (d5 - d6)) from b.
            if (va <= 0 && (d4 - d3) >= 0 && (d5 - d6) >= 0) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
            // Inside: barycentric weights. For p = (0.2,0.2,5) on the triangle above, va = 0.6 and
            // vb = vc = 0.2, so the result is a + 0.2ab + 0.2ac = (0.2,0.2,0).
            double denom = 1.0 / (va + vb + vc);
            return a + ab * (vb * denom) + ac * (vc * denom);
        }

        /// <summary>
        /// Asks for a name, then for a type (a MetaData.MetaDataType name, "Int" by default), and
        /// adds the entry with a starting value of that type. An empty or taken name, an unknown
        /// type or Cancel adds nothing.
        /// </summary>
        private unsafe void btnNew_Click(object sender, EventArgs e)
        {
            IMesh* mesh = (m_ViewerObject != null) ? m_ViewerObject.GetMesh() : null;
            if (mesh == null)
            {
                return;
            }
            string name;
            using (InputForm nameForm = new InputForm("Name of the new meta data", ""))
            {
                if (nameForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                name = nameForm.GetTextInput();
            }
            // A taken name is refused, so an existing entry is never overwritten.
            if (string.IsNullOrEmpty(name) || mesh->HasMetaData(name))
            {
                MessageBox.Show("The name is empty or already in use.", "New meta data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            MetaData.MetaDataType type;
            using (InputForm typeForm = new InputForm("Type of '" + name + "'", "Int"))
            {
                if (typeForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                object startValue;
                // The type name is matched case-insensitively. GetStartValue returns null for the
                // box kinds, which are refused as well.
                if (!Enum.TryParse(typeForm.GetTextInput(), true, out type) || (startValue = GetStartValue(type)) == null)
                {
                    MessageBox.Show("Unknown or unsupported type: " + typeForm.GetTextInput(), "New meta data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                mesh->SetMetaData(name, type, startValue);
            }
            // The new entry becomes the selection after the rebuild.
            m_AuxiliaryMetaDataName = name;
            UpdateMetaNameList();
        }

        /// <summary>
        /// The value a new entry starts with: zero, empty, the object's centre for a point, +z for
        /// a direction, the identity matrix, a cylinder of radius 1 and height 1 along +z at the
        /// centre; null for the box kinds, which are only shown.
        /// </summary>
        private object GetStartValue(MetaData.MetaDataType type)
        {
            Vec3 center = m_ViewerObject.BoundingBox.Center;
            switch (type)
            {
                case MetaData.MetaDataType.AABox3_INT: return 0;
                case MetaData.MetaDataType.Int64: return 0L;
                case MetaData.MetaDataType.Double: return 0.0;
                case MetaData.MetaDataType.String: return "";
                case MetaData.MetaDataType.Point: return center;
                case MetaData.MetaDataType.Direction:
                case MetaData.MetaDataType.DirectionNormalized: return new Vec3(0, 0, 1);
                // The identity matrix, in the 16-float row-by-row layout matrix4_read expects.
                case MetaData.MetaDataType.Matrix4: return new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
                case MetaData.MetaDataType.PointArray:
                case MetaData.MetaDataType.DirectionArray:
                case MetaData.MetaDataType.DirectionArrayNormalized: return new Vec3[0];
                case MetaData.MetaDataType.IntArray: return new int[0];
                case MetaData.MetaDataType.DoubleArray: return new double[0];
                case MetaData.MetaDataType.Cylinder: return new double[] { center.x, center.y, center.z, 0, 0, 1, 1, 1 };
                default: return null;
            }
        }

        private unsafe void btnDelete_Click(object sender, EventArgs e)
        {
            string name = GetCurrentMetaName();
            IMesh* mesh = (m_ViewerObject != null) ? m_ViewerObject.GetMesh() : null;
            if (name == null || mesh == null)
            {
                return;
            }
            // The edit objects go before the entry does.
            CleanUpVisualization();
            mesh->RemoveMetaData(name);
            // No index, so the rebuild selects nothing instead of looking up the removed name.
            m_CurrentMetaIndex = -1;
            UpdateMetaNameList();
        }

        /// <summary>
        /// Asks for the new name of the selected entry; a taken or empty name is refused.
        /// </summary>
        private unsafe void btnRename_Click(object sender, EventArgs e)
        {
            string name = GetCurrentMetaName();
            IMesh* mesh = (m_ViewerObject != null) ? m_ViewerObject.GetMesh() : null;
            if (name == null || mesh == null)
            {
                return;
            }
            using (InputForm form = new InputForm("New name of '" + name + "'", name))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                string newName = form.GetTextInput();
                // The mesh does the renaming, and its false result means the name was refused.
                if (!mesh->RenameMetaData(name, newName))
                {
                    MessageBox.Show("The name is empty or already in use.", "Rename meta data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Keeps the renamed entry selected after the rebuild.
                m_AuxiliaryMetaDataName = newName;
            }
            UpdateMetaNameList();
        }

        /// <summary>
        /// Wired to TextChanged, so every keystroke is stored. The check keeps
        /// ShowCurrentMetaData's filling of the box from writing back.
        /// </summary>
        private void tbString_TextChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization == VisualizationType.Type_String)
            {
                SetCurrentMetaData(MetaData.MetaDataType.String, tbString.Text);
            }
        }

        private void nudInt_ValueChanged(object sender, EventArgs e)
        {
            // NumericUpDown holds a decimal; it is cast to the stored type, int for the type
            // labelled "Int" and long for Int64.
            if (m_CurrentVisualization == VisualizationType.Type_Int)
            {
                SetCurrentMetaData(MetaData.MetaDataType.AABox3_INT, (int)nudInt.Value);
            }
            else if (m_CurrentVisualization == VisualizationType.Type_Int64)
            {
                SetCurrentMetaData(MetaData.MetaDataType.Int64, (long)nudInt.Value);
            }
        }

        /// <summary>
        /// Wired to Leave: the text is stored when it is a number, otherwise it goes back to the
        /// stored value.
        /// </summary>
        private void tbDouble_TextChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization == VisualizationType.Type_Double)
            {
                // The parse target starts at the stored number. When parsing fails nothing is
                // stored, and the box is set again from value.
                double value = (double)GetCurrentMetaData().Value;
                if (Module1.TryParseDouble(tbDouble.Text, ref value))
                {
                    SetCurrentMetaData(MetaData.MetaDataType.Double, value);
                }
                tbDouble.Text = value.ToString();
            }
        }

        /// <summary>
        /// Asks for a value and where to put it (ArrayValueInputForm) and inserts it.
        /// </summary>
        private void btnIntArrayNew_Click(object sender, EventArgs e)
        {
            // Parsed with int.Parse, so the text must be an integer in the current culture.
            InsertArrayValue<int>(lvIntArray, s => int.Parse(s));
        }

        private void btnDoubleArrayNew_Click(object sender, EventArgs e)
        {
            InsertArrayValue<double>(lvDoubleArray, s => double.Parse(s));
        }

        private void InsertArrayValue<T>(ListView listView, Func<string, T> parse)
        {
            MetaData data = GetCurrentMetaData();
            if (data == null)
            {
                return;
            }
            using (ArrayValueInputForm form = new ArrayValueInputForm(listView))
            {
                // A cancelled dialog or a negative index adds nothing.
                if (form.ShowDialog(this) != DialogResult.OK || form.GetNewIndex() < 0)
                {
                    return;
                }
                T value;
                try
                {
                    value = parse(form.GetNewValueAsString());
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    MessageBox.Show("String is no number of the array's type.", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                List<T> values = new List<T>((T[])data.Value);
                // The index is clamped, so index 10 in an array of 3 appends at position 3.
                values.Insert(Math.Min(form.GetNewIndex(), values.Count), value);
                SetCurrentMetaData(data.Type, values.ToArray());
                // The list view is refilled so its indices match the array again.
                FillArrayListView(listView, values.ToArray());
            }
        }

        private void btnIntArrayDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedArrayValues<int>(lvIntArray);
        }

        private void btnDoubleArrayDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedArrayValues<double>(lvDoubleArray);
        }

        private void DeleteSelectedArrayValues<T>(ListView listView)
        {
            MetaData data = GetCurrentMetaData();
            if (data == null || listView.SelectedIndices.Count == 0)
            {
                return;
            }
            List<T> values = new List<T>((T[])data.Value);
            List<int> selected = new List<int>();
            foreach (int index in listView.SelectedIndices)
            {
                selected.Add(index);
            }
            // From the back, so the indices still to remove stay valid.
            selected.Sort();
            // For example, selection {1, 3} on [a, b, c, d, e] removes d and then b, leaving [a,
            // c, e].
            for (int i = selected.Count - 1; i >= 0; i--)
            {
                values.RemoveAt(selected[i]);
            }
            SetCurrentMetaData(data.Type, values.ToArray());
            FillArrayListView(listView, values.ToArray());
        }

        private void lvIntArray_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            EditArrayValue<int>(lvIntArray, e, s => int.Parse(s));
        }

        private void lvDoubleArray_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            EditArrayValue<double>(lvDoubleArray, e, s => double.Parse(s));
        }

        /// <summary>
        /// An edited label that is a number of the array's type replaces the value; anything else
        /// (or a cancelled edit) keeps the old label.
        /// </summary>
        private void EditArrayValue<T>(ListView listView, LabelEditEventArgs e, Func<string, T> parse)
        {
            // Cleared first, even for a cancelled edit, so the next activation can open an edit.
            m_ArrayListViewEditing = false;
            MetaData data = GetCurrentMetaData();
            // Label is null when the edit was cancelled, and then nothing changes.
            if (data == null || e.Label == null)
            {
                return;
            }
            // The array is changed in place and then stored as a whole through SetCurrentMetaData.
            T[] values = (T[])data.Value;
            try
            {
                values[e.Item] = parse(e.Label);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // Cancelling the edit puts the old label back in the list view.
                e.CancelEdit = true;
                return;
            }
            SetCurrentMetaData(data.Type, values);
        }

        /// <summary>
        /// Stores the indices of the vertices that carry the chosen feature label (its bit) into
        /// the int array: the label "compressed" into the metadata.
        /// </summary>
        private unsafe void btnCompressFeatureLabel_Click(object sender, EventArgs e)
        {
            MetaData data = GetCurrentMetaData();
            IMesh* mesh = m_ViewerObject.GetMesh();
            if (data == null || mesh == null || cbCompressionFeatureLabel.SelectedItem == null)
            {
                return;
            }
            // The label's numeric value is tested bit by bit against each vertex's labels.
            int fl = (int)(FeatureLabel)Enum.Parse(typeof(FeatureLabel), cbCompressionFeatureLabel.SelectedItem.ToString());
            List<int> indices = new List<int>();
            for (int i = 0; i < mesh->GetVertexCount(); i++)
            {
                // Any shared bit counts: with a label value of 4, a vertex whose labels are 6 is
                // listed.
                if ((mesh->GetVertex(i)->GetFeatureLabel() & fl) != 0)
                {
                    indices.Add(i);
                }
            }
            // The whole array is replaced by the matching vertex indices in ascending order.
            SetCurrentMetaData(data.Type, indices.ToArray());
            FillArrayListView(lvIntArray, indices.ToArray());
        }

        /// <summary>
        /// Adds the chosen feature label (its bit; the vertices keep their other labels) to the
        /// vertices listed in the int array, skipping indices outside the mesh, and shows the
        /// label's colouring again.
        /// </summary>
        private unsafe void btnDecompressFeatureLabel_Click(object sender, EventArgs e)
        {
            MetaData data = GetCurrentMetaData();
            IMesh* mesh = m_ViewerObject.GetMesh();
            if (data == null || mesh == null || cbCompressionFeatureLabel.SelectedItem == null)
            {
                return;
            }
            int fl = (int)(FeatureLabel)Enum.Parse(typeof(FeatureLabel), cbCompressionFeatureLabel.SelectedItem.ToString());
            foreach (int index in (int[])data.Value)
            {
                if (index >= 0 && index < mesh->GetVertexCount())
                {
                    CVertex* v = mesh->GetVertex(index);
                    // OR keeps the vertex's other labels; the loop skips indices outside the mesh.
                    v->SetFeatureLabel(v->GetFeatureLabel() | fl);
                }
            }
            // Runs the colouring handler again, so the newly labelled vertices show.
            cbCompressionFeatureLabel_SelectedIndexChanged(cbCompressionFeatureLabel, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the matrix's numbers in a MatrixViewForm.
        /// </summary>
        private void btnOutput_Click(object sender, EventArgs e)
        {
            MetaData data = GetCurrentMetaData();
            if (data == null || data.Type != MetaData.MetaDataType.Matrix4)
            {
                return;
            }
            float[] m = (float[])data.Value;
            Matrix4 matrix = Matrix4.Identity;
            // The 16 stored floats go into Matrix4 elements 0 to 15 in storage order.
            for (int i = 0; i < 16; i++)
            {
                matrix[i] = m[i];
            }
            using (MatrixViewForm form = new MatrixViewForm(matrix))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Moves a single point to the closest mesh point and rebuilds the edit object there.
        /// </summary>
        private void btnProject_Click(object sender, EventArgs e)
        {
            MetaData data = GetCurrentMetaData();
            if (data != null && data.Type == MetaData.MetaDataType.Point)
            {
                SetCurrentMetaData(data.Type, ProjectOnMesh((Vec3)data.Value));
                ShowCurrentMetaData();
            }
        }

        /// <summary>
        /// Projects the point selected by a click onto the mesh; with none selected nothing.
        /// </summary>
        private void btnProjectCur_Click(object sender, EventArgs e)
        {
            if (m_PointArraySelectedPoint >= 0)
            {
                ProjectPointArray(m_PointArraySelectedPoint);
            }
        }

        private void btnProjectAll_Click(object sender, EventArgs e)
        {
            // -1 means every point.
            ProjectPointArray(-1);
        }

        /// <summary>
        /// Projects point index of the point array (every point for -1) onto the mesh; an index
        /// outside the array does nothing.
        /// </summary>
        private void ProjectPointArray(int index)
        {
            MetaData data = GetCurrentMetaData();
            if (data == null || data.Type != MetaData.MetaDataType.PointArray)
            {
                return;
            }
            Vec3[] points = (Vec3[])data.Value;
            // A selected index left over from a longer array does nothing.
            if (index >= points.Length)
            {
                return;
            }
            for (int i = 0; i < points.Length; i++)
            {
                if (index < 0 || i == index)
                {
                    // Only the chosen point, or all points for -1, is moved onto the mesh.
                    points[i] = ProjectOnMesh(points[i]);
                }
            }
            // ShowCurrentMetaData resets the selection, so it is saved and restored.
            int selected = m_PointArraySelectedPoint;
            SetCurrentMetaData(data.Type, points);
            ShowCurrentMetaData();
            m_PointArraySelectedPoint = selected;
        }

        /// <summary>
        /// Both point array radius boxes are wired to Leave and share SetAllPointRadii.
        /// </summary>
        private void tbArrayRadius_TextChanged(object sender, EventArgs e)
        {
            SetAllPointRadii((TextBox)sender);
        }

        private void tbDirectionPointArrayRadius_Leave(object sender, EventArgs e)
        {
            SetAllPointRadii((TextBox)sender);
        }

        /// <summary>
        /// A radius typed for a point array applies to all its points; bad text goes back to the
        /// current radius.
        /// </summary>
        private unsafe void SetAllPointRadii(TextBox textBox)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                // The parse result is ignored; the text is rewritten from m_PointRadius either
                // way.
                Module1.TryParseFloat(textBox.Text, ref m_PointRadius);
                textBox.Text = m_PointRadius.ToString();
                Module1.SetPointRadius((CanvasObject*)m_VisualizationViewerObject.___GetObject3DPointer(), m_PointRadius, -1, -1);
                // All radii were just reset, so no point is still highlighted.
                m_PointArrayHighlightedPoint = -1;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The arrow length; while "scale" is checked the arrow keeps the bounding box size.
        /// </summary>
        private void tbDirectionLength_TextChanged(object sender, EventArgs e)
        {
            if (m_CurrentVisualization != VisualizationType.Type_None)
            {
                Module1.TryParseFloat(tbDirectionLength.Text, ref m_DirectionLength);
                tbDirectionLength.Text = m_DirectionLength.ToString();
                // While scaling is checked, only m_DirectionLength changes; unchecking the box
                // applies it.
                if (!cbDirectionScale.Checked)
                {
                    ((DirectionEditInterface)m_VisualizationViewerObject).ArrowLength = m_DirectionLength;
                    ((DirectionEditInterface)m_VisualizationViewerObject).ArrowThickness = m_DirectionLength * 0.02f;
                }
            }
        }

        /// <summary>
        /// Turns the direction (normalized or not) around.
        /// </summary>
        private void btnDirectionInvert_Click(object sender, EventArgs e)
        {
            MetaData data = GetCurrentMetaData();
            if (data != null && m_VisualizationViewerObject is DirectionEditInterface arrow)
            {
                // Negation turns (0,0,1) into (0,0,-1). It is stored first and then shown on the
                // arrow.
                Vec3 inverted = -(Vec3)data.Value;
                SetCurrentMetaData(data.Type, inverted);
                arrow.Direction = inverted;
            }
        }

        /// <summary>
        /// The normalized direction becomes the viewer's current view axis.
        /// </summary>
        private void btnDirectionNormalizedCurrentViewAxis_Click(object sender, EventArgs e)
        {
            MetaData data = GetCurrentMetaData();
            if (data != null && m_VisualizationViewerObject is DirectionEditInterface arrow)
            {
                // The view axis is normalized before storing, as a normalized direction needs.
                Vec3 axis = m_ViewerObject.Viewer.ViewAxisZ.GetNormalized();
                SetCurrentMetaData(data.Type, axis);
                arrow.Direction = axis;
            }
        }

        private void tbCylinderRadius_Leave(object sender, EventArgs e)
        {
            SetCylinderNumber(6, tbCylinderRadius);
        }

        private void tbCylinderHeight_Leave(object sender, EventArgs e)
        {
            SetCylinderNumber(7, tbCylinderHeight);
        }

        /// <summary>
        /// Writes infinity's text form and stores it like typed text; the marker is then drawn at
        /// the bounding box diagonal.
        /// </summary>
        private void btnCylinderHeightInfinity_Click(object sender, EventArgs e)
        {
            tbCylinderHeight.Text = double.PositiveInfinity.ToString();
            SetCylinderNumber(7, tbCylinderHeight);
        }

        /// <summary>
        /// Stores number index (6 radius, 7 height) of the cylinder from the text box and draws
        /// the cylinder again; bad text goes back to the stored number.
        /// </summary>
        private void SetCylinderNumber(int index, TextBox textBox)
        {
            MetaData data = GetCurrentMetaData();
            if (m_CurrentVisualization != VisualizationType.Type_Cylinder || data == null)
            {
                return;
            }
            double[] c = (double[])data.Value;
            // The parsed number goes into a copy of the numbers, and the box is set again from
            // that slot.
            Module1.TryParseDouble(textBox.Text, ref c[index]);
            textBox.Text = c[index].ToString();
            SetCurrentMetaData(data.Type, c);
            // The marker is replaced instead of changed, so radius and height come from the new
            // numbers.
            m_VisualizationViewerObject?.Dispose();
            m_VisualizationViewerObject = CreateCylinderMarker(m_ViewerObject.Viewer, c);
        }

        /// <summary>
        /// Splits the stored matrix into rotation axis and angle (radians) and translation, and
        /// shows them. The matrix is row by row with the translation in the last row, so its
        /// rotation part is the transpose of the column form.
        /// </summary>
        private void matrix4_read(float[] m)
        {
            matrixTranslation = new Vec3(m[12], m[13], m[14]);
            // The rotation block's trace is 1 + 2cos, clamped against rounding. The identity gives
            // cos 1 and angle 0, and its axis terms are all zero.
            double cos = Math.Max(-1.0, Math.Min(1.0, (m[0] + m[5] + m[10] - 1.0) * 0.5));
            rotationAngle = (float)Math.Acos(cos);
            // For 90 degrees about z, m[1] = 1 and m[4] = -1, so the axis is (0,0,2), normalized
            // to (0,0,1), and cos = 0 gives pi/2.
            Vec3 axis = new Vec3(m[6] - m[9], m[8] - m[2], m[1] - m[4]);
            // At 0 and pi the axis is not defined by these terms: the last axis stays.
            if (axis.GetLength() > 1e-9)
            {
                rotationAxis = axis.GetNormalized();
            }
            // The rotation panel places its arrow, angle editor and cubes here.
            objectCenter = m_ViewerObject.BoundingBox.Center;
            tbMatrix4Angle.Text = rbMatrix4AngleRad.Checked ? rotationAngle.ToString() : ((float)(rotationAngle * 180.0 / Math.PI)).ToString();
            tbMatrix4TransX.Text = matrixTranslation.x.ToString();
            tbMatrix4TransY.Text = matrixTranslation.y.ToString();
            tbMatrix4TransZ.Text = matrixTranslation.z.ToString();
        }

        /// <summary>
        /// The matrix of rotationAngle around rotationAxis, then matrixTranslation.
        /// </summary>
        private Matrix4 matrix4_compose()
        {
            // Normalized again, since an axis dragged with the arrow need not have length 1.
            Vec3 k = rotationAxis.GetNormalized();
            // Rodrigues' terms. Axis (0,0,1) with angle pi/2 gives m[1] = 1 and m[4] = -1, which
            // matrix4_read turns back into the same axis and angle.
            double c = Math.Cos(rotationAngle), s = Math.Sin(rotationAngle), t = 1.0 - c;
            // Row r, column c holds the column form's [c][r]: p * M turns p by the angle.
            double[] m =
            {
                c + t * k.x * k.x,       t * k.x * k.y + s * k.z, t * k.x * k.z - s * k.y, 0,
                t * k.x * k.y - s * k.z, c + t * k.y * k.y,       t * k.y * k.z + s * k.x, 0,
                t * k.x * k.z + s * k.y, t * k.y * k.z - s * k.x, c + t * k.z * k.z,       0,
                matrixTranslation.x,     matrixTranslation.y,     matrixTranslation.z,     1
            };
            Matrix4 matrix = Matrix4.Identity;
            for (int i = 0; i < 16; i++)
            {
                matrix[i] = m[i];
            }
            return matrix;
        }

        /// <summary>
        /// Stores the matrix made of the current angle, axis and translation, and moves the
        /// transformed cube (rotation panel) or the translation point along.
        /// </summary>
        private void matrix4_update_rotation()
        {
            Matrix4 matrix = matrix4_compose();
            float[] m = new float[16];
            for (int i = 0; i < 16; i++)
            {
                // The entry stores floats, so each double element is narrowed.
                m[i] = (float)matrix[i];
            }
            SetCurrentMetaData(MetaData.MetaDataType.Matrix4, m);
            if (m_VisualizationViewerObject != null)
            {
                // Applied to row vectors in this order. The rotation panel's cube is moved to the
                // object's centre, transformed by the matrix, then placed like the object. The
                // translation point is moved only by the translation.
                m_VisualizationViewerObject.MatrixToWorld = (matrix4VisualizationType == 0)
                    ? Matrix4.Translation(objectCenter) * matrix * m_ViewerObject.MatrixToWorld
                    : Matrix4.Translation(matrixTranslation) * m_ViewerObject.MatrixToWorld;
            }
            GC.KeepAlive(this);
        }

        private void handle_changed_translation_component(TextBox textBox, int component)
        {
            if (m_CurrentVisualization == VisualizationType.Type_None)
            {
                return;
            }
            // Starts from the current component, so bad text leaves it unchanged and the box shows
            // it again.
            double value = matrixTranslation[component];
            Module1.TryParseDouble(textBox.Text, ref value);
            textBox.Text = value.ToString();
            // Only the chosen component changes: component 1 with 5 turns (1,2,3) into (1,5,3).
            matrixTranslation = new Vec3(component == 0 ? value : matrixTranslation.x,
                                         component == 1 ? value : matrixTranslation.y,
                                         component == 2 ? value : matrixTranslation.z);
            matrix4_update_rotation();
        }

        /// <summary>
        /// Rotation: an arrow for the axis [0], the angle editor [1], a cube at the object's
        /// centre [2] and the same cube turned by the matrix (m_VisualizationViewerObject).
        /// Translation: a point at the translation. Needs the object's viewer.
        /// </summary>
        private unsafe void matrix4_init_visualization()
        {
            Viewer viewer = m_ViewerObject.Viewer;
            Matrix4 toWorld = m_ViewerObject.MatrixToWorld;
            switch (matrix4VisualizationType)
            {
                case 0:
                    {
                        // The arrow and the angle editor sit at the object's centre in object
                        // coordinates.
                        var axisArrow = new DirectionEditInterface(viewer, objectCenter, rotationAxis, m_DirectionLength);
                        axisArrow.MatrixToWorld = toWorld;
                        axisArrow.EditActionStepEvent += handle_changed_rotation_axis;
                        var angle = new AngleEditInterface(viewer, objectCenter, rotationAxis, rotationAngle);
                        angle.MatrixToWorld = toWorld;
                        angle.EditActionStepEvent += handle_changed_rotation_angle;
                        // The order of these Adds sets indices [0], [1] and [2], which
                        // handle_changed_rotation_axis and cbMatrix4DrawCube1 rely on.
                        m_VisualizationViewerObjects.Add(axisArrow);
                        m_VisualizationViewerObjects.Add(angle);
                        m_VisualizationViewerObjects.Add(CreateCube(viewer, Matrix4.Translation(objectCenter) * toWorld, cbMatrix4DrawCube1.Checked));
                        m_VisualizationViewerObject = CreateCube(viewer, Matrix4.Translation(objectCenter) * matrix4_compose() * toWorld, cbMatrix4DrawCube2.Checked);
                        flpMatrix4Rotation.Visible = true;
                        break;
                    }
                case 1:
                    // The point sits at the origin and its MatrixToWorld carries the translation,
                    // which matrix4_update_rotation moves along.
                    m_VisualizationViewerObject = CreatePointEditObject(viewer, new[] { Vec3.Zero }, false);
                    m_VisualizationViewerObject.MatrixToWorld = Matrix4.Translation(matrixTranslation) * toWorld;
                    tbMatrix4TranslationPointRadius.Text = m_PointRadius.ToString();
                    viewer.OnViewerDrawingViewChanged += handle_changed_view;
                    flpMatrix4Translation.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// A cube from unitCubeMin to unitCubeMax scaled to half the object's bounding box
        /// diagonal, placed by toWorld.
        /// </summary>
        private unsafe ViewerObject CreateCube(Viewer viewer, Matrix4 toWorld, bool visible)
        {
            // The edge is half the object's bounding box diagonal, at least 1e-3; a diagonal of 20
            // gives a 10 by 10 by 10 cube.
            double size = Math.Max(m_ViewerObject.BoundingBox.DiagonalLength * 0.5, 1e-3);
            Vec3 extends = (unitCubeMax - unitCubeMin) * size;
            IMesh* mesh = Module1.CreateMesh();
            Module1.Mesh_InitCuboid(mesh, (float)extends.x, (float)extends.y, (float)extends.z, 1, 1, 1);
            var cube = new ViewerObject(viewer, Object3D.Create(mesh), true);
            cube.MatrixToWorld = toWorld;
            cube.Visible = visible;
            return cube;
        }


        /// <summary>
        /// Destruct runs only when disposing. base.Dispose sits in finally so it runs even if
        /// Destruct throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }

    }

}
