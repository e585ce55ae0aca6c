namespace VelneBex
{
    public partial class ScaleSettings
    {
        // Whether to enable the scale
        public bool Enabled;
        // Whether to enable the grid
        public bool GridEnabled;
        /// <summary>
        /// Has no effect on its own beyond being copied from the native settings.
        /// </summary>
        public bool AutoLayout;

        /// <summary>
        /// If true, automatically correct the font size to work properly together with the display's DPI scaling
        /// </summary>
        public bool UseDPIScalingAwareFontSize;
        /// <summary>
        /// If true, use adaptive grid when zooming (only active with the 3D cross)
        /// </summary>
        public bool AdaptiveGrid;
        /// <summary>
        /// If true, draw in foreground, but object may not be visible through scale
        /// </summary>
        public bool DrawInForeground;
        /// <summary>
        /// If true, draw submillimeter lines
        /// </summary>
        public bool DrawSubMMLines;
        /// <summary>
        /// Used as is unless UseDPIScalingAwareFontSize asks for correction.
        /// </summary>
        public double FontSize;
        /// <summary>
        /// Scale foreground (text and ticks) color
        /// </summary>
        public System.Drawing.Color ScaleForegroundColor;
        public System.Drawing.Color ScaleBackgroundColor;
        public System.Drawing.Color GridColor;
        public System.Drawing.Color GridCMColor;
        /// <summary>
        /// Line widths and tick heights are in pixels.
        /// </summary>
        public double ScaleLineThickness;
        public double ScaleLineBorderWidth;
        public double GridLineThickness;
        public double GridCMLineThickness;
        /// <summary>
        /// Height of the cm line ticks
        /// </summary>
        public double CmTickHeightInPixel;
        /// <summary>
        /// Height of the half cm line ticks
        /// </summary>
        public double HalfCmTickHeightInPixel;
        /// <summary>
        /// Height of the mm line ticks
        /// </summary>
        public double MmTickHeightInPixel;
        public Vec3 ScalePosition;
        public float VerticalAutoLayoutOffset;
        /// <summary>
        /// Converts millimetres to screen pixels per axis, for example at 4 pixels per mm a 10 mm
        /// cm interval spans 40 pixels.
        /// </summary>
        public double HorizontalPixelPerMm;
        public double VerticalPixelPerMm;
        /// <summary>
        /// Width of the horizontal scale
        /// </summary>
        public int MaxScaleWidth;
        /// <summary>
        /// Height of the vertical scale
        /// </summary>
        public int MaxScaleHeight;
        /// <summary>
        /// A position in scene space, unlike the pixel values above.
        /// </summary>
        public Vec3 GridOrigin;
        /// <summary>
        /// Smallest spacing between vertical (resp. horizontal) lines of the mm grid in the current display system, determines adaptive grids
        /// </summary>
        public float MinSpacingBetweenMmLinesInPixel;

        /// <summary>
        /// Copies every field from the native settings in FromNative; the pointer must be valid for
        /// the duration of the call, and later native changes are not reflected here.
        /// </summary>
        public unsafe ScaleSettings(MelsaRen.ScaleObjectSettings* scaleSettings)
        {
            FromNative(scaleSettings);
        }

        /// <summary>
        /// Every field at its zero value: scale and grid off, colours Color.Empty.
        /// </summary>
        public ScaleSettings()
        {
        }

        private unsafe void FromNative(MelsaRen.ScaleObjectSettings* s)
        {
            Enabled = s->Enabled != 0;
            GridEnabled = s->GridEnabled != 0;
            AutoLayout = s->AutoLayout != 0;
            UseDPIScalingAwareFontSize = s->UseDPIScalingAwareFontSize != 0;
            AdaptiveGrid = s->AdaptiveGrid != 0;
            DrawInForeground = s->DrawInForeground != 0;
            DrawSubMMLines = s->DrawSubMMLines != 0;
            FontSize = s->FontSize;
            ScaleForegroundColor = System.Drawing.Color.FromArgb(unchecked((int)s->ScaleForegroundColor));
            ScaleBackgroundColor = System.Drawing.Color.FromArgb(unchecked((int)s->ScaleBackgroundColor));
            GridColor = System.Drawing.Color.FromArgb(unchecked((int)s->GridColor));
            GridCMColor = System.Drawing.Color.FromArgb(unchecked((int)s->GridCMColor));
            ScaleLineThickness = s->ScaleLineThickness;
            ScaleLineBorderWidth = s->ScaleLineBorderWidth;
            GridLineThickness = s->GridLineThickness;
            GridCMLineThickness = s->GridCMLineThickness;
            CmTickHeightInPixel = s->CmTickHeightInPixel;
            HalfCmTickHeightInPixel = s->HalfCmTickHeightInPixel;
            MmTickHeightInPixel = s->MmTickHeightInPixel;
            ScalePosition = s->ScalePosition;
            VerticalAutoLayoutOffset = s->VerticalAutoLayoutOffset;
            HorizontalPixelPerMm = s->HorizontalPixelPerMm;
            VerticalPixelPerMm = s->VerticalPixelPerMm;
            MaxScaleWidth = s->MaxScaleWidth;
            MaxScaleHeight = s->MaxScaleHeight;
            GridOrigin = s->GridOrigin;
            MinSpacingBetweenMmLinesInPixel = s->MinSpacingBetweenMmLinesInPixel;
        }
    }
}
