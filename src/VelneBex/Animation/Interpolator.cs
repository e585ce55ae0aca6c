namespace VelneBex.Animation;

/// <summary>
/// Blends keyframe values.
/// </summary>
public static class Interpolator
{
    /// <summary>
    /// The uniform Catmull-Rom segment between p1 (t = 0) and p2 (t = 1); p0 and p3 only shape
    /// the tangents. The same polynomial as the Vec3 form of the native animation code:
    /// 0.5 * (2*p1 + (p2-p0)*t + (2*p0-5*p1+4*p2-p3)*t^2 + (3*p1-3*p2+p3-p0)*t^3).
    /// Example: 0, 10, 20, 30 at t = 0.5 gives 15.
    /// </summary>
    public static double interpolate(double t, double p0, double p1, double p2, double p3)
    {
        double cubic = 3.0 * p1 - 3.0 * p2 + p3 - p0;
        double quadratic = 2.0 * p0 - 5.0 * p1 + 4.0 * p2 - p3;
        double linear = p2 - p0;
        return (2.0 * p1 + linear * t + quadratic * t * t + cubic * t * t * t) * 0.5;
    }
}
