/*
 * Draws a closed curve taken from a CircularProfileCurve and exposes that curve's four shape
 * parameters as clamped control properties. Assigning the curve or changing a parameter raises
 * OnCircularProfileCurveChanged and then repaints, but only when a curve is set and the value
 * really changes. The visualization properties (slice count, line width, fill ratio, scaling mode)
 * repaint without raising the event. OnPaint samples the curve at evenly spaced angles, measures
 * the bounding box of the samples and maps that box onto the centre of the client area.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics.Contracts;


namespace VelneBex
{
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "<Pending>")]
    public class CircularProfileView : CheckableUserPaintControl
    {
        /// <summary>
        /// ResizeRedraw is needed because the scale in OnPaint depends on ClientSize, so a resize
        /// must repaint the whole control. The defaults are set before InitializeComponent runs.
        /// </summary>
        public CircularProfileView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            DoubleBuffered = true;//No flicker
            m_AnisotropicCurveScaling = false;
            m_LineWidth = 1.0f;
            m_FillRatio = 1.0f;
            m_NumberOfSlices = 200;
            InitializeComponent();
        }

        /// <summary>
        /// Null until a curve is assigned. While it is null, OnPaint draws only the background and
        /// the four parameter setters below do nothing.
        /// </summary>
        CircularProfileCurve m_CircularProfileCurve;
        [Category("CircularProfileCurve")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        public CircularProfileCurve CircularProfileCurve
        {
            get => m_CircularProfileCurve;
            set 
            {
                // Assigning the same curve again raises no event and causes no repaint.
                if (m_CircularProfileCurve != value)
                {
                    m_CircularProfileCurve = value;
                    // Handlers run before Refresh, so they see the new curve before it is redrawn.
                    OnCircularProfileCurveChanged?.Invoke(this, new EventArgs());
                    Refresh();
                }
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve")]
        public double Ellipticity
        {
            // With no curve the getter reports 0.0, and the setter drops the value.
            get => CircularProfileCurve?.Ellipticity ?? 0.0;
            set 
            {
                // Clamps to [0,1] before comparing, e.g. 1.7 becomes 1.0 and -0.2 becomes 0.0.
                // Setting 1.7 while the curve already holds 1.0 therefore changes nothing.
                value = Math.Min(1.0, Math.Max(value, 0.0));
                if (m_CircularProfileCurve != null && value != m_CircularProfileCurve.Ellipticity)
                {
                    m_CircularProfileCurve.Ellipticity = value;
                    OnCircularProfileCurveChanged?.Invoke(this, new EventArgs());
                    Refresh();
                }
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve")]
        public double Circularity
        {
            get => CircularProfileCurve?.Circularity ?? 0.0;
            set 
            {
                value = Math.Min(1.0, Math.Max(value, 0.0));
                if (m_CircularProfileCurve != null && m_CircularProfileCurve.Circularity != value)
                {
                    m_CircularProfileCurve.Circularity = value;
                    OnCircularProfileCurveChanged?.Invoke(this, new EventArgs());
                    Refresh();
                }
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve")]
        public double HangoverX
        {
            // HangoverX reads and writes the curve's ExcentricX, limited to [0,1] like the other
            // parameters, so a negative offset cannot be set through this property.
            get => CircularProfileCurve?.ExcentricX ?? 0.0;
            set 
            {
                value = Math.Min(1.0, Math.Max(value, 0.0));
                if (m_CircularProfileCurve != null && m_CircularProfileCurve.ExcentricX != value)
                {
                    m_CircularProfileCurve.ExcentricX = value;
                    OnCircularProfileCurveChanged?.Invoke(this, new EventArgs());
                    Refresh();
                }
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Circular Profile Curve")]
        public double HangoverY
        {
            get => CircularProfileCurve?.ExcentricY ?? 0.0;
            set 
            {
                value = Math.Min(1.0, Math.Max(value, 0.0));
                if (m_CircularProfileCurve != null && m_CircularProfileCurve.ExcentricY != value)
                {
                    m_CircularProfileCurve.ExcentricY = value;
                    OnCircularProfileCurveChanged?.Invoke(this, new EventArgs());
                    Refresh();
                }
            }
        }
        /// <summary>Occurs when the value of the <see cref="CircularProfileCurve"/> property changes.</summary>
        [Category("Circular Profile Curve")]
        public event EventHandler<EventArgs> OnCircularProfileCurveChanged;
        #region Design Time properties

        [Category("Circular Profile Curve Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        public int NumberOfSlices 
        {
            get => m_NumberOfSlices;
            set 
            {
                // Values below 30 become 30, e.g. 10 gives 30. This count is also the length of
                // the point array in OnPaint. The setter repaints even when the value is
                // unchanged.
                m_NumberOfSlices = Math.Max(30, value);
                Refresh();
            }
        }
        [Category("Circular Profile Curve Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        public float LineWidth 
        {
            get => m_LineWidth;
            set 
            {
                // Never thinner than 0.1. The width is also subtracted from the usable area in
                // OnPaint, so the stroke stays inside the control.
                m_LineWidth = Math.Max(0.1f, value);
                Refresh();
            }
        }


        [Category("Circular Profile Curve Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        public float FillRatio 
        {
            get => m_FillRatio ;
            set 
            {
                // Zero or negative input means full size rather than nothing. For example -0.5
                // gives 1.0, 1.5 gives 1.0 and 0.4 stays 0.4.
                if (value <= 0) { value = 1; }
                m_FillRatio  = Math.Min(1.0f, Math.Max(0.0f, value));
                Refresh();
            }
        }

        [Category("Circular Profile Curve Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("If this control is not square-sized, should the graphic be scaled to full control size?")]
        public bool AnisotropicCurveScaling 
        {
            get => m_AnisotropicCurveScaling;
            set
            {
                m_AnisotropicCurveScaling = value;
                Refresh();
            }
        }
        #endregion


        bool m_AnisotropicCurveScaling;
        float m_FillRatio;
        float m_LineWidth;
        int m_NumberOfSlices;

        /// <summary>
        /// base.Dispose sits in finally so the control itself is released even if disposing the
        /// components throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try {
                if (disposing)
                {
                    components?.Dispose();
                }
            }
            finally {
                base.Dispose(disposing);
            }   
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // CircularProfileView
            //
            this.Name = "CircularProfileView";
            this.Load += new System.EventHandler(this.CircularProfileView_Load);
            ResumeLayout(false);
        }
        private void CircularProfileView_Load(object sender, EventArgs e)
        { 
        }

        /// <summary>
        /// Fills the background (CheckedColor while checked), then draws the curve as a closed
        /// polygon of NumberOfSlices points in ForeColor with LineWidth, scaled so it spans
        /// FillRatio of the client area around its centre; without AnisotropicCurveScaling both
        /// axes take the smaller scale, so the curve keeps its shape. The checked dot comes last.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // With no event args nothing is painted, and base.OnPaint is skipped as well.
            if (e == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            g.Clear(GetBackColorDependingOnCheckState());
            // A missing curve or a collapsed client area leaves only the cleared background.
            if (m_CircularProfileCurve != null && ClientSize.Width > 0 && ClientSize.Height > 0)
            {
                // Sample i lies at angle 2·π·i/N. With N = 200 the step is about 0.0314 rad, and
                // the last sample falls just short of 2π. DrawPolygon later joins it back to the
                // first point.
                PointF[] points = new PointF[m_NumberOfSlices];
                // Bounding box of the raw curve coordinates, which the scale and the centring
                // below need.
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                for (int i = 0; i < points.Length; i++)
                {
                    PointF p = m_CircularProfileCurve.GetPoint(2.0 * Math.PI * i / points.Length);
                    points[i] = p;
                    minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
                    minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
                }
                // Room for half the line on each side; a flat curve (extent 0) gets no stretch.
                float usableW = ClientSize.Width * m_FillRatio - m_LineWidth;
                float usableH = ClientSize.Height * m_FillRatio - m_LineWidth;
                // An axis with zero extent gets scale 0, so every point collapses onto the centre
                // line of that axis.
                float sx = maxX > minX ? usableW / (maxX - minX) : 0f;
                float sy = maxY > minY ? usableH / (maxY - minY) : 0f;
                if (!m_AnisotropicCurveScaling)
                {
                    // Uses the smaller scale, unless one axis is flat, in which case the other
                    // axis's scale is used so a line-shaped curve still fills the control.
                    // Example: a 200×100 client, FillRatio 1 and LineWidth 1 give usable 199×99; a
                    // curve of extent 2×2 gives sx 99.5 and sy 49.5, so s = 49.5.
                    float s = (sx == 0f) ? sy : (sy == 0f) ? sx : Math.Min(sx, sy);
                    sx = s;
                    sy = s;
                }
                // The bounding-box centre maps to the client centre. In the example above, the
                // point at maxX lands at 100 + 1·49.5 = 149.5.
                float cx = (minX + maxX) * 0.5f, cy = (minY + maxY) * 0.5f;
                for (int i = 0; i < points.Length; i++)
                {
                    // Screen y grows downward, so y is mirrored to keep +y at the top.
                    points[i] = new PointF(ClientSize.Width * 0.5f + (points[i].X - cx) * sx,
                                           ClientSize.Height * 0.5f - (points[i].Y - cy) * sy);
                }
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var pen = new Pen(ForeColor, m_LineWidth))
                {
                    g.DrawPolygon(pen, points);
                }
            }
            base.OnPaint(e);
        }

    }
}
