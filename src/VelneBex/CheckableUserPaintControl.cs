/*
 * Provides a Windows Forms control that paints a cached bitmap and, while checked, a small filled
 * circle in its top-right corner. Checking one control unchecks every sibling of this type under
 * the same parent, so siblings act as a radio group, and the change event fires after the siblings
 * are cleared. Clicks toggle the state only when CheckableByClick is on. Derived controls draw
 * into the cached bitmap by calling LockBitmapBits, writing pixels, and then UnlockBitmapBits;
 * OnPaint then blits that bitmap.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace VelneBex
{
    [DefaultEvent("OnCheckedChanged")]
    public class CheckableUserPaintControl : UserControl
    {
        public CheckableUserPaintControl()
        {
            // If any setup step throws, the half-built control is disposed before the exception is
            // passed on to the caller.
            try
            {
                // Standard.
                m_CheckedSignalMaxSize = 10;
                // Clicking does nothing to the checked state until a user of the control turns
                // this on.
                m_CheckableByClick = false;
                m_CheckedColor = Color.Gold;
                m_CheckedSignalColor = Color.Green;

                // Avoid flickering (see doube buffer in MSDN).
                this.SetStyle(
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.UserPaint |
                    ControlStyles.OptimizedDoubleBuffer |
                    ControlStyles.ResizeRedraw |
                    ControlStyles.Selectable |
                    ControlStyles.EnableNotifyMessage,
                    true);
                // Lets BackColor take a partly transparent color.
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

                DoubleBuffered = true;

                InitializeComponent();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        [Category("Checkbox Functionality")]
        [RefreshProperties(RefreshProperties.All)]
        public Color CheckedColor
        {
            get { return m_CheckedColor; }
            set
            {
                m_CheckedColor = value;
                // Repaints at once, although this color only reaches the screen through
                // GetBackColorDependingOnCheckState in derived painting code.
                Refresh();
            }
        }

        [Category("Checkbox Functionality")]
        public event System.EventHandler<System.EventArgs> OnCheckedChanged;

        protected void raise_OnCheckedChanged(object sender, System.EventArgs e)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot make the call hit null.
            var handler = OnCheckedChanged;
            if (handler != null)
                handler(sender, e);
        }

        [Category("Checkbox Functionality")]
        [RefreshProperties(RefreshProperties.All)]
        public bool CheckableByClick
        {
            get { return m_CheckableByClick; }
            // No repaint here; the new value only affects the next click.
            set { m_CheckableByClick = value; }
        }


        [Category("Checkbox Functionality")]
        [RefreshProperties(RefreshProperties.All)]
        public bool Checked
        {
            get { return m_Checked; }
            set
            {
                // Change detection happens before the assignment, while Refresh runs on every set,
                // even when the value did not change.
                bool bChanged = (m_Checked != value);
                m_Checked = value;
                Refresh();
                if (bChanged)
                {
                    if (m_Checked)
                    {
                        // Only a transition to checked clears the siblings; each sibling set to
                        // false raises its own event first, and since false never clears further
                        // siblings the recursion stops after one level.
                        Control p = this.Parent;
                        if (p != null)
                        {
                            foreach (Control c in p.Controls)
                            {
                                CheckableUserPaintControl pc = c as CheckableUserPaintControl;
                                if (pc != null && pc != this)
                                    pc.Checked = false;
                            }
                        }
                    }

                    // Raised last, so handlers see at most one checked control among this
                    // control's siblings.
                    raise_OnCheckedChanged(this, new System.EventArgs());
                }
            }
        }

        [Category("Checkbox Functionality")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("If checked --> a little sign is drawn with maximal given size and CheckedSignalColor")]
        public int CheckedSignalMaxSize
        {
            get { return m_CheckedSignalMaxSize; }
            // No repaint here; a new size shows on the next paint.
            set { m_CheckedSignalMaxSize = value; }
        }

        [Category("Checkbox Functionality")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("If checked --> a little sign is drawn with maximal size CheckedSignalMaxSize and CheckedSignalColor")]
        public Color CheckedSignalColor
        {
            get { return m_CheckedSignalColor; }
            set { m_CheckedSignalColor = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (e != null)
            {
                // Nothing is drawn from the cache until a derived control has filled it through
                // LockBitmapBits.
                if (m_Bitmap != null)
                    e.Graphics.DrawImage(m_Bitmap, ClientRectangle.Left, ClientRectangle.Top);

                int iWidth = ClientSize.Width;
                int iHeight = ClientSize.Height;

                // Draw overpainting for checked state.
                if (Checked)
                {
                    int iCheckedSignalMaxSize = CheckedSignalMaxSize;

                    if (iCheckedSignalMaxSize > 0)
                    {
                        // The radius is a sixth of the smaller client side, capped by
                        // CheckedSignalMaxSize; for a 60 by 48 client and cap 10 it is min(10, 8,
                        // 10) = 8, giving an 8 by 8 circle at x = 51, y = 1.
                        int iR = System.Math.Min(System.Math.Min(iWidth / 6, iHeight / 6), iCheckedSignalMaxSize);
                        // Very small controls still get a one-pixel mark; a 5-pixel-wide client
                        // gives 5 / 6 = 0, raised to 1.
                        iR = iR > 0 ? iR : 1;
                        Rectangle rectangle = new Rectangle(iWidth - iR - 1, 1, iR, iR);
                        var bru = new SolidBrush(CheckedSignalColor);
                        e.Graphics.FillEllipse(bru, rectangle);
                    }
                }
            }
        }


        protected override void OnClick(EventArgs e)
        {
            // When click checking is off, base.OnClick is skipped too, so Click handlers are not
            // raised by this override.
            if (m_CheckableByClick)
            {
                if (!DesignMode)
                {
                    // In design mode the state is left alone but base.OnClick still runs.
                    if (!Checked)
                        Checked = true;
                    else
                    {
                        // Unchecking by click is refused when other click-checkable siblings exist
                        // and none of them is checked; the early return also skips base.OnClick. A
                        // control without such siblings, or without a parent, toggles off.
                        var parent = Parent;
                        bool bCheckableByClick = false;
                        bool bCheckableByClickControlChecked = false;
                        if (parent != null)
                        {
                            foreach (var c in parent.Controls)
                            {
                                if (c is CheckableUserPaintControl pc && pc != this && pc.m_CheckableByClick)
                                {
                                    bCheckableByClick = true;
                                    if (pc.Checked)
                                    {
                                        bCheckableByClickControlChecked = true;
                                        // One checked click-checkable sibling is enough to allow
                                        // unchecking, so the search stops there.
                                        break;
                                    }
                                }
                            }

                            if (bCheckableByClick && !bCheckableByClickControlChecked)
                                return;
                        }

                        Checked = false;
                    }
                }

                base.OnClick(e);
            }
        }

        #region Protected Methods

        /// <summary>
        /// For derived painting code: CheckedColor while checked, otherwise BackColor.
        /// </summary>
        protected Color GetBackColorDependingOnCheckState()
        {
            return Checked ? CheckedColor : BackColor;
        }

        /// <summary>
        /// Returns the cached bitmap's pixel buffer, locked write-only in 32-bit premultiplied ARGB
        /// at the current client size, or null if any step throws. Callers pair each call with
        /// UnlockBitmapBits.
        /// </summary>
        protected System.Drawing.Imaging.BitmapData LockBitmapBits()
        {
            try
            {
                int iWidth = ClientSize.Width;
                int iHeight = ClientSize.Height;

                // If BitmapData object was already reserved for different size --> Release associated memory.
                if (m_Bitmap != null && (m_Bitmap.Width != iWidth || m_Bitmap.Height != iHeight))
                {
                    if (m_Bitmap != null)
                        m_Bitmap.Dispose();
                    m_Bitmap = null;
                    m_BitmapData = null;
                }

                // Initialize BitmapData Structure to lock whole bitmat bits.
                Rectangle rect = new Rectangle(0, 0, iWidth, iHeight);

                // allocate bitmap and associated BitmapData if not yet existent.
                if (m_Bitmap == null)
                    m_Bitmap = new Bitmap(iWidth, iHeight);

                // Get pixel data. If BitmapData object was already reserved --> Reuse.
                if (m_BitmapData == null)
                    m_BitmapData = m_Bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                else
                    m_BitmapData = m_Bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb, m_BitmapData);
                return m_BitmapData;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Unlocks with the stored m_BitmapData, not the bitmapData argument, so it pairs with the
        /// most recent LockBitmapBits call; any exception is swallowed.
        /// </summary>
        protected void UnlockBitmapBits(System.Drawing.Imaging.BitmapData bitmapData)
        {
            try
            {
                var bd = m_BitmapData;
                if (bd != null)
                {
                    var bm = m_Bitmap;
                    bm?.UnlockBits(bd);
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose, while the finally block
        /// makes sure base.Dispose runs even if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    components?.Dispose();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
                base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CheckableUserPaintControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CheckableUserPaintControl";
            this.Load += new System.EventHandler(this.CheckableUserPaintControl_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        #endregion

        /// <summary>
        /// Subscribed to Load in InitializeComponent; it does nothing.
        /// </summary>
        private void CheckableUserPaintControl_Load(object sender, EventArgs e)
        {
        }


        #region Private/Protected Fields

        private Color m_CheckedSignalColor;
        private int m_CheckedSignalMaxSize;
        private Color m_CheckedColor;
        private bool m_CheckableByClick;
        private bool m_Checked;
        /// <summary>
        /// Client-sized drawing canvas: filled by derived classes through LockBitmapBits and drawn
        /// by OnPaint.
        /// </summary>
        private Bitmap m_Bitmap;
        /// <summary>
        /// Kept between lock calls so LockBitmapBits can reuse it and UnlockBitmapBits knows which
        /// lock to release.
        /// </summary>
        System.Drawing.Imaging.BitmapData m_BitmapData;

        #endregion
    }
}
