using System;
using System.Drawing;

namespace VelneBex
{
    /// <summary>
    /// A closed profile around the origin, set by four numbers in [0,1]: Ellipticity flattens the
    /// circle in y (0 round, 1 a line), Circularity goes from a square-like curve (0) to the round
    /// one (1), ExcentricX and ExcentricY let the curve hang over to one side (0 symmetric).
    /// CircularProfileView clamps the values it sets to [0,1].
    /// </summary>
    [Serializable]
    public class CircularProfileCurve
    {
        public double Ellipticity { get; set; }

        public double Circularity { get; set; } = 1.0;

        public double ExcentricX { get; set; }

        public double ExcentricY { get; set; }

        /// <summary>
        /// The point at angle (radians) of the unit profile: a superellipse |x|^n + |y/ry|^n = 1
        /// with n = 2 + 8 (1 - Circularity) and ry = 1 - Ellipticity, then widened on the +y side
        /// by ExcentricX and raised on the +x side by ExcentricY.
        /// </summary>
        public PointF GetPoint(double angle)
        {
            double n = 2.0 + 8.0 * (1.0 - Circularity);
            double c = Math.Cos(angle);
            double s = Math.Sin(angle);
            double x = Math.Sign(c) * Math.Pow(Math.Abs(c), 2.0 / n);
            double y = Math.Sign(s) * Math.Pow(Math.Abs(s), 2.0 / n) * (1.0 - Ellipticity);
            return new PointF((float)(x * (1.0 + ExcentricX * y)), (float)(y * (1.0 + ExcentricY * x)));
        }
    }
}
