using System.Runtime.InteropServices;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// The renderer's settings of the scale and grid overlay, field for field what
    /// VelneBex.ScaleSettings shows: flags as bytes (0 or 1), colours as 32-bit ARGB, lengths in
    /// pixels unless noted.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ScaleObjectSettings
    {
        public byte Enabled;
        public byte GridEnabled;
        public byte AutoLayout;
        public byte UseDPIScalingAwareFontSize;
        public byte AdaptiveGrid;
        public byte DrawInForeground;
        public byte DrawSubMMLines;
        public double FontSize;
        public uint ScaleForegroundColor;
        public uint ScaleBackgroundColor;
        public uint GridColor;
        public uint GridCMColor;
        public double ScaleLineThickness;
        public double ScaleLineBorderWidth;
        public double GridLineThickness;
        public double GridCMLineThickness;
        public double CmTickHeightInPixel;
        public double HalfCmTickHeightInPixel;
        public double MmTickHeightInPixel;
        public Vec3 ScalePosition;
        public float VerticalAutoLayoutOffset;
        public double HorizontalPixelPerMm;
        public double VerticalPixelPerMm;
        public int MaxScaleWidth;
        public int MaxScaleHeight;
        /// <summary>
        /// In scene coordinates.
        /// </summary>
        public Vec3 GridOrigin;
        public float MinSpacingBetweenMmLinesInPixel;
    }
}
