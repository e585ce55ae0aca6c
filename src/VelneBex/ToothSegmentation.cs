/*
 * Gathers managed data holders and helpers for dental processing: segmentation input and result
 * records, a premanufactured-tooth visualization helper, an auto-registration debug helper, a
 * jaw-axis solver wrapper, and a circular profile curve together with a Windows Forms control that
 * edits it. The debug helper takes native blocks in its constructor and returns them in Dispose,
 * while the solver and visualization helpers release through ReleaseNative. CircularProfileView
 * keeps one CircularProfileCurve value. Its curve properties clamp input, write into that value,
 * and raise OnCircularProfileCurveChanged and repaint only on a real change; its display settings
 * repaint on every set.
 */
using Tools.Extensions;
using WinApp7;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using VelneBex;
using MelsaRen;
using System.Xml.Serialization;
using System.Runtime.ConstrainedExecution;
using Viewer.Features;
using MathNet.Numerics.LinearAlgebra.Double;
using DentalConstruction;
using static MelsaRen.Module1;

namespace VelneBex
{
	public class PremanufacturedCronws
	{
		public PremanufacturedCronws()
		{
		}
	}
	public partial class VisualizeConstraintsForPremanufacturedToothHelper : IDisposable
	{

		#region Fields

		public ITexture Texture;
		public Color TextureColor;
		/// <summary>
		/// These are weak references, so the helper does not keep either part alive. Target can
		/// become null once a part is collected and must be checked before use.
		/// </summary>
		public WeakReference partToConstrainRef;
		public WeakReference premanufacturedPartRef;
		public unsafe DentalConstruction.PremanufacturedToothHelper.VisualizeHelper* VisualizeHelperPointer;
		#endregion

		#region IDisposable Implementation
		/// <summary>
		/// ReleaseNative runs on both branches, whether the call comes from Dispose or from
		/// finalization.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ReleaseNative();
			}
			else
			{
				this.ReleaseNative();
			}
		}
		#endregion
		#region IDisposable Implementation
		/// <summary>
		/// KeepAlive holds the object reachable until finalization has been suppressed, so no
		/// finalizer runs while Dispose is in progress.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		#endregion
	}

	//-----------------------------------------------
	//segmentation
	public class ToothSegmentationDotNet
	{
		public ToothSegmentationDotNet()
		{
		}

		/// <summary>
		/// This field is static and writable. Every user of the class shares this one label, and
		/// assigning it changes it for all of them.
		/// </summary>
		public static FeatureLabel SegmentedTooth = FeatureLabel.CHEWING_SURFACE;

		#region Nested Types

		#region SegmentToothInfo
		public class SegmentToothInfo
		{
			public SegmentToothInfo()
			{
			}

			public int positionInQuadrant;

			public Vec3 seedLocation;

			public Vec3 occlusalAxis;

			/// <summary>
			/// The nullable members use null to mean the value was not given.
			/// </summary>
			public Vec3? mesialAxis;

			public int? toothNumber;

			public int featureLabelInside;

			public int featureLabelOutside;
		}
		#endregion

		#region SegmentationResult
		/// <summary>
		/// MarginPoints starts as null, not as an empty list, until a caller assigns it.
		/// </summary>
		public class SegmentationResult
		{
			public SegmentationResult()
			{
			}

			public int ToothNumber;

			public List<Vec3> MarginPoints;
		}
		#endregion

		#region Feature
		/// <summary>
		/// A mutable class pairing a value with a name. Its constructor takes (value, name), the
		/// reverse of NamedFeature's (name, value), so switching between the two types means
		/// switching the argument order.
		/// </summary>
		public class Feature
		{
			public Feature(float value, string name)
			{
				this.Value = value;
				this.Name = name;
			}

			public float Value;

			public string Name;
		}
		#endregion
		#region NamedFeature

		/// <summary>
		/// A value type, copied on assignment, so changing Name or Value on a copy leaves the
		/// original unchanged.
		/// </summary>
		[Serializable]
		public struct NamedFeature
		{
			public NamedFeature( string name, float value)
			{
				this.Name = name;
				this.Value = value;
			}

			public string Name { get; set; }

			public float Value { get; set; }
		}
		#endregion

		#endregion

	}

	public class AutoRegistrationDebugHelper : IDisposable
	{
		#region Constructors
		/// <summary>
		/// Runs the viewer-only constructor first, which sets every default and takes the native
		/// blocks. Only then are the scan and DICOM objects assigned, so these assignments replace
		/// the nulls it set.
		/// </summary>
		public AutoRegistrationDebugHelper(Viewer viewer, ViewerObject scan_data, ViewerObject dicom_data) : this(viewer)
		{
			this.scan_object = scan_data;
			this.dicom_object = dicom_data;
		}
		#endregion

		#region Fields

		public bool analysis_mode_on;
		public bool show_cluster_tris_only;
		public bool scan_transformed;
		public bool run_lean_called;
		public bool highlighted_transformation_applied;
		public bool cluster_coloring_shown;
		public bool extra_visualisation_shown;
		public bool trafo_space_shown;
		public bool meshes_shown;
		private unsafe MelsaRen.AutoRegistrationDebugHelper* autoRegistrationDebug;
		private Viewer viewer;
		private ViewerObject scan_object;
		private ViewerObject dicom_object;
		private unsafe EdgeRecord* current_transformation;
		private unsafe EdgeRecord* M_scan_reposition;
		private unsafe EdgeRecord* M_dicom_reposition;
		private float fit_quality_abs;
		private float fit_quality_relative;
		private DebugInfoObject debug;
		private DebugInfoObject debug_trafo_space;
		private ViewerObject tris;
		private ViewerObject highlighted_tris;
		private unsafe AgdHandle* triplet_search;
		private int triplet_search_type;
		private int triplet_search_size;
		private int scan_slider_value;
		private int dicom_slider_value;
		#endregion

		#region Methods
		/// <summary>
		/// Every flag starts off except extra_visualisation_shown and trafo_space_shown, which
		/// start on. triplet_search_type and both slider values start at -1, while
		/// triplet_search_size starts at 0.
		/// </summary>
		public unsafe AutoRegistrationDebugHelper(Viewer viewer)
		{
			analysis_mode_on = false;
			show_cluster_tris_only = false;
			scan_transformed = false;
			run_lean_called = false;
			highlighted_transformation_applied = false;
			cluster_coloring_shown = false;
			extra_visualisation_shown = true;
			trafo_space_shown = true;
			meshes_shown = false;
			this.viewer = viewer;
			scan_object = null;
			dicom_object = null;
			current_transformation = null;
			// Two blocks of size 64 for the repositioning records and one of size 12 for
			// triplet_search come from Module1.@new. Dispose must hand each back to Module1.delete
			// with that same size.
			EdgeRecord* ptr = (EdgeRecord*)vrb((EdgeRecord*)Module1.@new(64UL));
			M_scan_reposition = ptr;
			EdgeRecord* ptr2 = (EdgeRecord*)vrb((EdgeRecord*)Module1.@new(64UL));
			M_dicom_reposition = ptr2;
			debug = null;
			debug_trafo_space = null;
			tris = null;
			highlighted_tris = null;
			AgdHandle* value = (AgdHandle*)Module1.@new(12UL);
			triplet_search = value;
			triplet_search_type = -1;
			triplet_search_size = 0;
			scan_slider_value = -1;
			dicom_slider_value = -1;

		}

		public void change_scan_data(ViewerObject scan_data)
		{
		}

		public void run_match(float value)
		{
		}

		public void run_match_lean(float value)
		{
		}

		public void transform_scan_optimal(int index)
		{
		}

		public bool transform_scan_highlight()
		{
			return false;
		}

		public void reset_scan_position()
		{
		}
		public void reposition_meshes()
		{
		}
		public void reset_repositioning()
		{
		}

		public int get_n_scan_tris()
		{
			return 0;
		}

		public int get_n_correspondences(int i)
		{
			return 0;
		}

		public int get_n_cluster_only_tris()
		{
			return 0;
		}

		public void toggle_analysis_mode(float ball_size)
		{
		}

		public void plot_feature_tris(int firstIndex, int secondIndex, float ball_size, ref string out_msg)
		{
		}

		public int get_number_of_trafos()
		{
			return 0;
		}

		public void trafo_space_color_change()
		{
		}

		public void plot_extra_visualisations()
		{
		}

		public bool toggle_extra_visualisation_on_off()
		{
			return false;
		}
		public bool extra_visualisation_on()
		{
			return false;
		}
		public void toggle_trafo_space_visibility()
		{
		}

		public void paint_curvatures()
		{
		}

		public void paint_feature_clusters()
		{
		}

		public void paint_fit_quality()
		{
		}

		public float get_fit_quality_abs()
		{
			return 0f;
		}

		public float get_fit_quality_relative()
		{
			return 0f;
		}

		public string get_info_msg_overview()
		{
			return "";
		}

		public string get_info_msg_pt(int i)
		{
			return "";
		}

		public Tuple<int, int> handle_trafo_space_click(ViewerMouseEventArgs args)
		{
			return new Tuple<int, int>(-1,-1);
		}
		public Tuple<int, int> handle_feature_click(ViewerMouseEventArgs args, ref string out_msg)
		{
			return new Tuple<int, int>(-1, -1);
		}

		public void add_highlighted_pt()
		{
		}

		public void remove_highlighted_pt()
		{
		}

		public void clear_highlighted_pts()
		{
		}

		public void plot_highlighted_tris()
		{
		}

		public void plot_relevant_pts()
		{
		}

		public void plot_normals()
		{
		}

		/// <summary>
		/// Returns null when the object was built with the viewer-only constructor.
		/// </summary>
		public ViewerObject get_scan_object()
		{
			return this.scan_object;
		}

		public ViewerObject get_dicom_object()
		{
			return this.dicom_object;
		}
		#endregion

		#region IDisposable Implementation
		/// <summary>
		/// Ignores disposing. Each block goes to Module1.delete with the size it was allocated
		/// with, and its pointer is then nulled, so a second Dispose call skips it.
		/// </summary>
		protected unsafe virtual void Dispose(bool disposing)
		{
			if (M_scan_reposition != null)
			{
				Module1.delete(M_scan_reposition, 64UL);
				M_scan_reposition = null;
			}
			if (M_dicom_reposition != null)
			{
				Module1.delete(M_dicom_reposition, 64UL);
				M_dicom_reposition = null;
			}
			if (triplet_search != null)
			{
				Module1.delete(triplet_search, 12UL);
				triplet_search = null;
			}
		}
		#endregion

		#region IDisposable Implementation
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		#endregion
	}

    public partial class JawAxisSolver : IDisposable
    {
        #region Fields

        private int numfrs;
        private int numpts;
        private int steps;
        private float minAngle;
        private float maxAngle;
        private Vec3 axis_position;
        private Vec3 axis_direction;
        private Vec3 axis_position2;
        private Vec3 axis_direction2;
        private List<Vec3> bbox_markers;
        private unsafe MelsaRen.JawAxisSolver* solver;
        private unsafe MelsaRen.JawAxisSolver* solver2;
        #endregion

        #region Methods
        /// <summary>
        /// Replaces any earlier markers with a new list of the box's eight corners, in GetCorner
        /// index order 0 through 7.
        /// </summary>
        public void setBboxMarkers(OBox3 bbox)
        {
            this.bbox_markers = new List<Vec3>(8);
            for (int i = 0; i < 8; i++)
            {
                this.bbox_markers.Add(bbox.GetCorner(i));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Passes the native solver and frameNr through akwf and vll. KeepAlive keeps this object,
        /// and so its solver pointer, from being collected before that call returns.
        /// </summary>
        public unsafe Matrix4 getInputTransformation(int frameNr)
        {
            Matrix4 result = vll(akwf(this.solver, frameNr));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe MelsaRen.JawAxisSolver* getNativeSolver()
        {
            return this.solver;
        }

        public Vec3 getAxisPosition()
        {
            return this.axis_position;
        }

        public Vec3 getAxisDirection()
        {
            return this.axis_direction;
        }

        public Vec3 getAxisPosition2()
        {
            return this.axis_position2;
        }

        public Vec3 getAxisDirection2()
        {
            return this.axis_direction2;
        }

        /// <summary>
        /// Angles are kept as float radians and returned as double degrees, so a minAngle of 0.5236
        /// gives about 30.0.
        /// </summary>
        public double getMinAngle()
        {
            return this.minAngle * 180.0 / 3.1415926535897931;
        }

        public double getMaxAngle()
        {
            return this.maxAngle * 180.0 / 3.1415926535897931;
        }
        #endregion

        #region IDisposable Implementation
        /// <summary>
        /// ReleaseNative runs on both branches, so finalization and Dispose release the same way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNative();
            }
            else
            {
                this.ReleaseNative();
            }
        }
        #endregion

        #region IDisposable Implementation
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }

    [Serializable]
    
    public partial struct CircularProfileCurve
    {
        /// <summary>
        /// This form sets all four fields. The two-argument form below leaves ExcentricX and
        /// ExcentricY at 0.
        /// </summary>
        public CircularProfileCurve(double Ellipticity, double Circularity, double ExcentricX, double ExcentricY)
        {
            this.Ellipticity = Ellipticity;
            this.Circularity = Circularity;
            this.ExcentricX = ExcentricX;
            this.ExcentricY = ExcentricY;
        }

        public CircularProfileCurve(double Ellipticity, double Circularity)
        {
            this.Ellipticity = Ellipticity;
            this.Circularity = Circularity;
            this.ExcentricX = 0;
            this.ExcentricY = 0;
        }

        #region ValueType
        // Static Properties

        public static CircularProfileCurve Circle
        {
            // Builds a fresh value on every read. Circle and Square differ only in Circularity,
            // 1.0 against 0.0, and both set ExcentricX and ExcentricY to 0.5 rather than the 0 the
            // two-argument constructor uses.
            get
            {
                CircularProfileCurve value = new CircularProfileCurve();
                value.Ellipticity = 0.5;
                value.Circularity = 1.0;
                value.ExcentricX = 0.5;
                value.ExcentricY = 0.5;
                return  value;
            }
        }
        public static CircularProfileCurve Square
        {
            get
            {
                CircularProfileCurve value = new CircularProfileCurve();
                value.Ellipticity = 0.5;
                value.Circularity = 0.0;
                value.ExcentricX = 0.5;
                value.ExcentricY =  0.5;
                return  value;
            }
        }

        // Fields

        public double Ellipticity;

        public double Circularity;

        public double ExcentricX;

        public double ExcentricY;

        /// <summary>
        /// Forwards to the two-argument overload with false as its second argument.
        /// </summary>
        public List<Vec3> evaluateBySamping(int nSamples)
        {
            return this.evaluateBySamping(nSamples, false);
        }

        /// <summary>
        /// Unboxes both arguments before comparing. Anything other than a boxed
        /// CircularProfileCurve throws InvalidCastException, and null throws
        /// NullReferenceException.
        /// </summary>
        public static bool op_Equality(ValueType p1, ValueType p2)
        {
            return (CircularProfileCurve)p1 == (CircularProfileCurve)p2;
        }

        /// <summary>
        /// Compares all four doubles exactly, so values that differ only by rounding are unequal,
        /// and a value with a NaN field is unequal even to itself.
        /// </summary>
        public static bool operator==(CircularProfileCurve p1, CircularProfileCurve p2)
        {
            return p1.Ellipticity == p2.Ellipticity && p1.Circularity == p2.Circularity && p1.ExcentricX == p2.ExcentricX && p1.ExcentricY == p2.ExcentricY;
        }

        public static bool operator!=(CircularProfileCurve p1, CircularProfileCurve p2)
        {
            return !(p1 == p2);
        }
        #endregion
    }
    public class CircularProfileView : CheckableUserPaintControl
    {
        #region Constructors

        public CircularProfileView()
        {
            // User painting, redraw on resize and optimized double buffering are turned on
            // together, and transparent backgrounds are enabled in a separate call. Defaults:
            // isotropic scaling, line width 1, fill ratio 1 and 200 slices.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.EnableNotifyMessage | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            DoubleBuffered = true;
            m_AnisotropicCurveScaling = false;
            m_LineWidth = 1f;
            m_FillRatio = 1f;
            m_NumberOfSlices = 200;
            InitializeComponent();
        }
        #endregion

        #region Events

        [Category("Circular Profile Curve")]
        public event EventHandler<EventArgs> OnCircularProfileCurveChanged;
        #endregion

        #region Fields

        private bool m_AnisotropicCurveScaling;

        private float m_FillRatio;

        private float m_LineWidth;

        private int m_NumberOfSlices;

        private System.ComponentModel.Container components;

        private CircularProfileCurve m_CircularProfileCurve;
        #endregion

        #region Methods

        /// <summary>
        /// When disposing, the return inside try still runs the finally, so base.Dispose(true) is
        /// called once. base.Dispose(false) below is reached only when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    System.ComponentModel.Container container = this.components;
                    if (container != null)
                    {
                        container.Dispose();
                    }
                    return;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            base.Dispose(false);
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.Name = "CircularProfileView";
            base.Load += new System.EventHandler(this.CircularProfileView_Load_1);
            base.ResumeLayout(false);
        }

        private void CircularProfileView_Load_1(object sender, EventArgs e)
        {
        }
        #endregion

        #region Properties

        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("CircularProfileCurve")]
        public CircularProfileCurve CircularProfileCurve
        {
            get
            {
                return this.m_CircularProfileCurve;
            }
            // Raises the event and repaints only when the new value differs under operator !=. The
            // event fires before Refresh, so handlers already see the new value.
            set
            {
                if (this.m_CircularProfileCurve != value)
                {
                    this.m_CircularProfileCurve = value;
                    this.raise_OnCircularProfileCurveChanged(this, new EventArgs());
                    this.Refresh();
                }
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve")]
        public double Ellipticity
        {
            get
            {
                CircularProfileCurve cpc = this.CircularProfileCurve;
                return cpc.Ellipticity;
            }
            // Clamps to [0, 1] first, so 1.3 becomes 1 and -0.2 becomes 0. The write goes straight
            // to the m_CircularProfileCurve field because the CircularProfileCurve property
            // returns a copy of the struct, and a change to that copy would be lost.
            set
            {
                value = Math.Min(1, Math.Max(value, 0.0));
                if (value != this.m_CircularProfileCurve.Ellipticity)
                {
                    this.m_CircularProfileCurve.Ellipticity = value;
                    this.raise_OnCircularProfileCurveChanged(this, new EventArgs());
                    this.Refresh();
                }
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve")]
        public double Circularity
        {
            get
            {
                CircularProfileCurve cpc = this.CircularProfileCurve;
                return cpc.Circularity;
            }
            set
            {
                value = Math.Min(1.0, Math.Max(value, 0.0));
                if (this.m_CircularProfileCurve.Circularity != value)
                {
                    this.m_CircularProfileCurve.Circularity = value;
                    this.raise_OnCircularProfileCurveChanged(this, new EventArgs());
                    this.Refresh();
                }
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve")]
        public double HangoverX
        {
            get
            {
                CircularProfileCurve cpc = this.CircularProfileCurve;
                return cpc.ExcentricX;
            }
            set
            {
                // Edits ExcentricX under another name, with the same clamping and change check as
                // Ellipticity; HangoverY does the same for ExcentricY.
                value = Math.Min(1.0, Math.Max(value, 0.0));
                if (this.m_CircularProfileCurve.ExcentricX != value)
                {
                    this.m_CircularProfileCurve.ExcentricX = value;
                    this.raise_OnCircularProfileCurveChanged(this, new EventArgs());
                    this.Refresh();
                }
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve")]
        public double HangoverY
        {
            get
            {
                CircularProfileCurve cpc = this.CircularProfileCurve;
                return cpc.ExcentricY;
            }
            set
            {
                value = Math.Min(1.0, Math.Max(value, 0.0));
                if (this.m_CircularProfileCurve.ExcentricY != value)
                {
                    this.m_CircularProfileCurve.ExcentricY = value;
                    this.raise_OnCircularProfileCurveChanged(this, new EventArgs());
                    this.Refresh();
                }
            }
        }

        #endregion

        #region Events

        protected void raise_OnCircularProfileCurveChanged(object sender, EventArgs e)
        {
            // Copies the delegate to a local before the null check, so an unsubscribe between the
            // check and the call cannot leave a null to invoke.
            EventHandler<EventArgs> handler = this.OnCircularProfileCurveChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        #endregion

        #region Properties
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve Visualization")]
        public int NumberOfSlices
        {
            get
            {
                return this.m_NumberOfSlices;
            }
            set
            {
                // Raises any value below 30 to 30, so 10 becomes 30. Unlike the curve properties,
                // it repaints on every set and raises no event.
                this.m_NumberOfSlices = Math.Max(30, value);
                this.Refresh();
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve Visualization")]
        public float LineWidth
        {
            get
            {
                return this.m_LineWidth;
            }
            set
            {
                // Floors the width at 0.1, so 0 or a negative value becomes 0.1.
                this.m_LineWidth = Math.Max(0.1f, value);
                this.Refresh();
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve Visualization")]
        public float FillRatio
        {
            get
            {
                return this.m_FillRatio;
            }
            set
            {
                // Zero or negative input becomes 1, and anything above 1 is cut to 1: 0 gives 1,
                // 0.4 stays 0.4, and 2 gives 1.
                if (value <= 0f)
                {
                    value = 1f;
                }
                this.m_FillRatio = Math.Min(1f, Math.Max(0f, value));
                this.Refresh();
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve Visualization")]
        [Description("If this control is not square-sized, should the graphic be scaled to full control size?")]
        public bool AnisotropicCurveScaling
        {
            // U1 marshals the bool as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_AnisotropicCurveScaling;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_AnisotropicCurveScaling = value;
                this.Refresh();
            }
        }
        #endregion
    }
}
