/*
 * Windows Forms control that draws a WeightFunction as a filled curve and lets the user reshape it
 * by dragging the mouse. Every parameter property asks the current function for a changed one and
 * assigns the result through the WeightFunction setter, which repaints and raises
 * OnWeightFunctionChanged. A mouse drag sets those same properties, so the event fires on each
 * effective move. A counter also records those moves so that MouseUp or Leave can raise the event
 * one more time when the drag ends. StrengthMax and RadiusMax relate screen fractions to parameter
 * values for both drawing and dragging.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Diagnostics.Contracts;

namespace VelneBex
{
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "<Pending>")]
    [DefaultEvent("OnCheckedChanged")]
    public class WeightFunctionShapeView2D : CheckableUserPaintControl
    {
        /// <summary>
        /// The starting function is assigned through the property, so m_WeightFunction is not null
        /// once construction finishes, and the parameter getters and OnPaint dereference it.
        /// </summary>
        public WeightFunctionShapeView2D()
        {
            m_EnableControlByMouse = ControlByMouseStyle.Disabled;
            m_Colorize = true;
            m_RadiusMax = 1.0;
            m_StrengthMax = 1.0;
            m_MinShapeHeightPercentage = 0.3;
            m_MaxShapeHeightPercentage = 0.9;
            m_MinShapeWidthPercentage = 0.1;
            m_MaxShapeWidthPercentage = 0.9;
            m_ModifiedByMouseSinceLastMouseUp = 0;
            InitializeComponent();
            WeightFunction f = WeightFunction.smoothDistribution(1, 1, 2, 3);
            WeightFunction = f;
        }

        [Category("Weight Function")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        public WeightFunction WeightFunction
        {
            // No equality check, so even the same function repaints and raises the event. The
            // repaint happens before handlers run.
            get => m_WeightFunction;
            set
            {
                m_WeightFunction = value;
                Refresh();
                OnWeightFunctionChanged?.Invoke(this, new EventArgs());
            }
        }
        [Category("Weight Function")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        public List<double> AbstractParameters
        {
            // Requires a non-null WeightFunction, like every parameter property here and OnPaint.
            get => m_WeightFunction.AbstractParameters;
            set
            {
                var f = WeightFunction.CreateFromAbstractParameters(value);
                WeightFunction = f;
            }
        }
        
        public double Evaluate(double dist)
        {
            return m_WeightFunction.Evaluate(dist);
        }
        public double EvaluateDeviation(double dist)
        {
            return m_WeightFunction.EvaluateDeviation(dist);
        }


        [Category("Weight Function")]
        [RefreshProperties(RefreshProperties.All)]
        public double Strength
        {
            get => m_WeightFunction.Strength;
            set
            {
                // Setting the current value builds nothing and raises nothing, which matters for
                // mouse moves that yield the same value again.
                if (value != m_WeightFunction.Strength)
                {
                    var f = WeightFunction.CreateManipulatedStrength(value);
                    WeightFunction = f;
                }
            }
        }

        [Category("Weight Function")]
        [RefreshProperties(RefreshProperties.All)]
        public double RadiusOfInfluence
        {
            get => m_WeightFunction.RadiusOfInfluence;
            set
            {
                if (value != m_WeightFunction.RadiusOfInfluence)
                {
                    var f = WeightFunction.CreateManipulatedRadiusOfInfluence(value);
                    WeightFunction = f;
                }
            }
        }
        [Category("Weight Function")]
        [RefreshProperties(RefreshProperties.All)]
        public double LinFalloff
        {
            get => m_WeightFunction.LinFalloff;
            set
            {
                if (m_WeightFunction.LinFalloff != value)
                {
                    var f = WeightFunction.CreateManipulatedLinFalloff(value);
                    WeightFunction = f;
                }
            }
        }
        [Category("Weight Function")]
        [RefreshProperties(RefreshProperties.All)]
        public double SquaredFalloff
        {
            get => m_WeightFunction.SquaredFalloff;
            set
            {
                if (m_WeightFunction.SquaredFalloff != value)
                {
                    var f = WeightFunction.CreateManipulatedSquaredFalloff(value);
                    WeightFunction = f;
                }
            }
        }


        [Category("Weight Function")]
        [RefreshProperties(RefreshProperties.All)]
        public double CubicFalloff
        {
            get => m_WeightFunction.CubicFalloff;
            set
            {
                if (m_WeightFunction.CubicFalloff != value)
                {
                    var f = WeightFunction.CreateManipulatedCubeFalloff(value);
                    WeightFunction = f;
                }
            }
        }
        [Category("Weight Function")]
        [RefreshProperties(RefreshProperties.All)]
        public double ExponentionFalloffLower
        {
            get => m_WeightFunction.ExponentionFalloffLower;
            set
            {
                if (value != m_WeightFunction.ExponentionFalloffLower)
                {
                    var f = WeightFunction.CreateManipulatedExponentionFalloffLower(value);
                    WeightFunction = f;
                }
            }
        }


        [Category("Weight Function")]
        [RefreshProperties(RefreshProperties.All)]
        public double ExponentionFalloffUpper
        {
            get => m_WeightFunction.ExponentionFalloffUpper;
            set
            {
                if (m_WeightFunction.ExponentionFalloffUpper != value)
                {
                    var f = WeightFunction.CreateManipulatedExponentionFalloffUpper(value);
                    WeightFunction = f;
                }
            }
        }

        /// <summary>
        /// Raised on every WeightFunction assignment, and once more at the end of a mouse drag that
        /// changed the function.
        /// </summary>
        [Category("Weight Function")]
        public event EventHandler<EventArgs> OnWeightFunctionChanged;
        #region Design Time properties

        [Category("Weight Function Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        public bool Colorize
        {
            get => m_Colorize;
            set 
            {
                m_Colorize = value;
                Refresh();
            }
        }

        /// <summary>
        /// Zero is treated as 1 wherever this is used, in OnPaint and in the mouse handler.
        /// </summary>
        [Category("Weight Function Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        public double StrengthMax
        {
            get => m_StrengthMax;
            set 
            {
                m_StrengthMax = value;
                Refresh();
            }
        }
        [Category("Weight Function Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        public double RadiusMax
        {
            get => m_RadiusMax;
            set 
            {
                m_RadiusMax = value;
                Refresh();
            }
        }
            
        /// <summary>
        /// Not clamped here. Because OnPaint applies Min and then Max, a Min larger than Max leaves
        /// Max in effect.
        /// </summary>
        [Category("Weight Function Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("The maximum of the visible shape will take at least the given percentage of the Controls-Pixel-Height ( percentage in Interval [0,1]) ")]
        public double MinShapeHeightPercentage
        {
            get => m_MinShapeHeightPercentage;
            set
            {
                m_MinShapeHeightPercentage = value;
                Refresh();
            }
        }

        [Category("Weight Function Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("The maximum of the visible shape will take at most the given percentage of the Controls-Pixel-Height ( percentage in Interval [0,1]) ")]
        public double MaxShapeHeightPercentage
        {
            get => m_MaxShapeHeightPercentage;
            set
            {
                m_MaxShapeHeightPercentage = value;
                Refresh();
            }
        }

        [Category("Weight Function Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("The maximum of the visible shape will take at least the given percentage of the Controls-Pixel-Width ( percentage in Interval [0,1]) ")]
        public double MinShapeWidthPercentage
        {
            get => m_MinShapeWidthPercentage;
            set
            {
                m_MinShapeWidthPercentage = value;
                Refresh();
            }
        }

        [Category("Weight Function Visualization")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("The maximum of the visible shape will take at most the given percentage of the Controls-Pixel-Width ( percentage in Interval [0,1]) ")]
        public double MaxShapeWidthPercentage
        {
            get => m_MaxShapeWidthPercentage;
            set
            {
                m_MaxShapeWidthPercentage = value;
                Refresh();
            }
        }

        /// <summary>
        /// All combines four flags, and LinFalloff is not one of them.
        /// </summary>
        [Flags]
        public enum ControlByMouseStyle : uint
        {
            Disabled = 0,
            Radius = 1 << 0,
            Strength = 1 << 1,
            ExponentionFalloffLower = 1 << 2,
            ExponentionFalloffUpper = 1 << 3,
            LinFalloff = 1 << 4,
            All = Radius | Strength | ExponentionFalloffLower | ExponentionFalloffUpper
        }
        [Category("Weight Function Control")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("May the user change the shape of the weight function by mouse? If the property CheckableByClick is true, then the key Control must be hold down while changing.")]
        public ControlByMouseStyle EnableControlByMouse
        {
            get => m_EnableControlByMouse;
            set 
            {
                m_EnableControlByMouse = value;
                Refresh();
            }
        }

        #endregion
        /// <summary>
        /// Counts mouse moves that changed the function since the last mouse-up or leave. Any
        /// nonzero count makes those handlers raise the event and reset it.
        /// </summary>
        int m_ModifiedByMouseSinceLastMouseUp;
        ControlByMouseStyle m_EnableControlByMouse;
        double m_MinShapeHeightPercentage;
        double m_MaxShapeHeightPercentage;
        double m_MinShapeWidthPercentage;
        double m_MaxShapeWidthPercentage;
        bool m_Colorize;
        double m_StrengthMax;
        double m_RadiusMax;
        WeightFunction m_WeightFunction;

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
            AutoScaleDimensions = new SizeF(6F, 13F);
            Name = "WeightFunctionShapeView2D";
            Load += new EventHandler(WeightFunctionShapeView2D_Load);
            MouseMove += new MouseEventHandler(WeightFunctionShapeView2D_MouseMove);
            MouseDoubleClick += new MouseEventHandler(WeightFunctionShapeView2D_MouseDoubleClick);
            Leave += new EventHandler(WeightFunctionShapeView2D_Leave);
            MouseUp += new MouseEventHandler(WeightFunctionShapeView2D_MouseUp);
            ResumeLayout(false);
        }
        private void WeightFunctionShapeView2D_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draws the weight over the distance from the centre (left edge) to the radius: the
        /// shape takes RadiusOfInfluence / RadiusMax of the width and Strength / StrengthMax of
        /// the height (the same scales the mouse uses), clamped to the Min/Max shape percentages,
        /// so a tiny or huge function stays visible. The area under the curve is filled with a
        /// gradient from strong (orange) to weak (blue) when Colorize is set, otherwise with a
        /// light ForeColor; the curve itself is drawn in ForeColor.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            g.Clear(GetBackColorDependingOnCheckState());
            int width = ClientSize.Width;
            int height = ClientSize.Height;
            double radius = m_WeightFunction.RadiusOfInfluence;
            double strength = m_WeightFunction.Strength;
            if (width > 1 && height > 1 && radius > 0.0 && strength != 0.0)
            {
                double radiusMax = (RadiusMax == 0.0) ? 1.0 : RadiusMax;
                double strengthMax = (StrengthMax == 0.0) ? 1.0 : StrengthMax;
                // Example: width 201, radius 0.5 and RadiusMax 1 give 0.5, which lies in
                // [0.1,0.9], so 0.5·200 = 100 px. Radius 0.05 would be raised to 0.1, giving 20
                // px. Abs lets a negative strength still get a positive height.
                double shapeWidth = Math.Min(m_MaxShapeWidthPercentage, Math.Max(m_MinShapeWidthPercentage, radius / radiusMax)) * (width - 1);
                double shapeHeight = Math.Min(m_MaxShapeHeightPercentage, Math.Max(m_MinShapeHeightPercentage, Math.Abs(strength) / strengthMax)) * (height - 1);
                // One sample per pixel of shape width plus one, and never fewer than two. A 100 px
                // shape gives 101 samples at t steps of 0.01.
                int samples = Math.Max(2, (int)shapeWidth + 1);
                var curve = new PointF[samples];
                for (int i = 0; i < samples; i++)
                {
                    double t = (double)i / (samples - 1);
                    // At t = 1 Evaluate is already 0, so the curve ends on the base line.
                    double w = m_WeightFunction.Evaluate(t * radius) / strength;
                    // y is measured upward from the bottom row, height - 1.
                    curve[i] = new PointF((float)(t * shapeWidth), (float)((height - 1) - w * shapeHeight));
                }
                // Closes the curve down to the base line at the right end and back to the
                // bottom-left corner so it can be filled.
                var area = new PointF[samples + 2];
                curve.CopyTo(area, 0);
                area[samples] = new PointF((float)shapeWidth, height - 1);
                area[samples + 1] = new PointF(0f, height - 1);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The gradient runs horizontally, with its end points one pixel beyond the shape
                // so the whole fill lies inside one gradient run.
                Brush fill = m_Colorize
                    ? new LinearGradientBrush(new PointF(-1f, 0f), new PointF((float)shapeWidth + 1f, 0f), Color.Orange, Color.RoyalBlue)
                    : new SolidBrush(Color.FromArgb(64, ForeColor));
                using (fill)
                {
                    g.FillPolygon(fill, area);
                }
                using (var pen = new Pen(ForeColor, 2f))
                {
                    g.DrawLines(pen, curve);
                }
            }
            base.OnPaint(e);
        }
        private void WeightFunctionShapeView2D_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e != null)
            {
                // Diagnostic only: a middle-button double-click with Ctrl, Shift and Alt all held
                // shows the function's ToString.
                if (e.Button == MouseButtons.Middle && ModifierKeys.HasFlag(Keys.Control) && ModifierKeys.HasFlag(Keys.Shift) && ModifierKeys.HasFlag(Keys.Alt))
                {
                    string str = m_WeightFunction.ToString();
                    MessageBox.Show("Internal WeightFunction:" + str);
                }
            }

        }
        private void WeightFunctionShapeView2D_MouseMove(object sender, MouseEventArgs e)
        {
            // Mouse editing is off when no flag is set.
            if (m_EnableControlByMouse != 0)
            {
                // Hover without a pressed button never edits.
                if (e.Button == MouseButtons.None)
                {
                    return;
                }
                if (e != null)
                {
                    // When the control is checkable by click, Control must be the only modifier
                    // held. Ctrl+Shift does not count.
                    if (CheckableByClick && ModifierKeys != Keys.Control)
                    {
                        return;
                    }
                    var rect = ClientRectangle;
                    var x = (float)e.X;
                    var y = (float)e.Y;
                    // Pointer position as a fraction of the client size, e.g. x = 50 in a 200 px
                    // width gives 0.25. ex and ey are then held to [0.01,0.99] so a drag beyond
                    // the edges still gives a usable value. fx and fy themselves stay unclamped.
                    var fx = (float)(x / rect.Width);
                    var fy = (float)(y / rect.Height);
                    float ex;
                    float ey;
                    if(fx < 0.01)
                    {
                        ex = 0.01f;
                    }
                    else if(fx > 0.99)
                    {
                        ex = 0.99f;
                    }
                    else
                    {
                        ex = fx;
                    }
                    if (fy < 0.01)
                    {
                        ey = 0.01f;
                    }
                    else if (fy > 0.99)
                    {
                        ey = 0.99f;
                    }
                    else
                    {
                        ey = fy;
                    }
                    var old = WeightFunction;

                    var radiusChanged = false;
                    var strChanged = false;
                    // Left drag: x sets the radius and y sets the strength, with the top as the
                    // maximum. For example RadiusMax 2 and ex 0.25 give radius 0.5, and
                    // StrengthMax 1 and ey 0.2 give strength 0.8.
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {

                        if ((m_EnableControlByMouse & ControlByMouseStyle.Radius) != 0)
                        {
                            double max;
                            if (RadiusMax == 0.0)
                            {
                                max = 1.0;
                            }
                            else
                            {
                                max = RadiusMax;
                            }
                            RadiusOfInfluence = ex * max;
                            radiusChanged = true;
                        }
                        if ((m_EnableControlByMouse & ControlByMouseStyle.Strength) != 0)
                        {
                            double max;
                            if (StrengthMax == 0.0)
                            {
                                max = 1.0;
                            }
                            else
                            {
                                max = StrengthMax;
                            }
                            Strength = (1.0 - ey) * max;
                            strChanged = true;
                        }
                    }

                    var falloffChanged = false;
                    // Runs for a right drag, or for a left drag when Radius is not enabled. The
                    // lower half (fy ≥ 0.5) sets the lower exponent and the upper half the upper
                    // one. ex maps to 1.1 … 10.9. Whenever Upper is enabled and this branch runs,
                    // falloffChanged ends true, which keeps LinFalloff unchanged below.
                    if (!radiusChanged || e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        if ((m_EnableControlByMouse & ControlByMouseStyle.ExponentionFalloffLower) != 0 && fy >= 0.5)
                        {
                            falloffChanged = true;
                            ExponentionFalloffLower = ex * 10.0 + 1.0;
                        }
                        if ((m_EnableControlByMouse & ControlByMouseStyle.ExponentionFalloffUpper) != 0 && !falloffChanged)
                        {
                            if (fy < 0.5)
                            {
                                ExponentionFalloffUpper = ex * 10.0 + 1.0;
                            }
                            falloffChanged = true;
                        }
                    }

                    // LinFalloff follows y, from 1.1 at the top to 10.9 at the bottom. It changes
                    // only when no exponent claimed this move, and only on a right drag or a left
                    // drag with Strength not enabled.
                    if (!strChanged || e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        if ((m_EnableControlByMouse & ControlByMouseStyle.LinFalloff) != 0 && !falloffChanged)
                        {
                            LinFalloff = ey * 10.0 + 1.0;
                        }
                    }

                    // Invalidate is used here; the event for the whole drag is left to MouseUp or
                    // Leave through the counter.
                    if (old != WeightFunction)
                    {
                        Invalidate();
                        ++m_ModifiedByMouseSinceLastMouseUp;
                    }
                }
            }
        }

        /// <summary>
        /// Raises one closing event per drag that changed the function, and resets the count so the
        /// next drag starts from zero.
        /// </summary>
        private void WeightFunctionShapeView2D_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ModifiedByMouseSinceLastMouseUp != 0)
            {
                m_ModifiedByMouseSinceLastMouseUp = 0;
                OnWeightFunctionChanged?.Invoke(this, new EventArgs());
            }

        }

        /// <summary>
        /// Same closing event when focus leaves the control in the middle of a drag, so a drag that
        /// ends without a mouse-up here still reports its change.
        /// </summary>
        private void WeightFunctionShapeView2D_Leave(object sender, EventArgs e)
        {
            if (m_ModifiedByMouseSinceLastMouseUp != 0)
            {
                m_ModifiedByMouseSinceLastMouseUp = 0;
                OnWeightFunctionChanged?.Invoke(this, new EventArgs());
            }
        }
    }
}
