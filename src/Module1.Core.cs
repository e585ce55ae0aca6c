using System;

/// <summary>
/// Native functions of the core that are not about meshes or the viewer window: the blend helpers
/// of the animation code.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Blends in double precision. t = 0 gives p0 and t = 1 gives p1; for example, t = 0.25 between
    /// 0 and 8 gives 2.
    /// </summary>
    internal static VelneBex.Vec3 LerpVec3(float t, VelneBex.Vec3 p0, VelneBex.Vec3 p1)
    {
        double weight = t;
        VelneBex.Vec3 start = p0 * (1.0 - weight);
        return p1 * weight + start;
    }

    /// <summary>
    /// The (1-t)*p0 + t*p1 form hits both endpoints exactly at t = 0 and t = 1, unlike p0 +
    /// t*(p1-p0).
    /// </summary>
    internal static float LerpFloat(float t, float p0, float p1)
    {
        return (float)((1.0 - (double)t) * (double)p0 + (double)t * (double)p1);
    }

    /// <summary>
    /// Same endpoint-exact form as LerpFloat, computed entirely in double.
    /// </summary>
    internal static double LerpDouble(double t, double p0, double p1)
    {
        return (1.0 - t) * p0 + t * p1;
    }

    /// <summary>
    /// Evaluates the Catmull-Rom segment between P1 and P2, with P0 and P3 as outer control points:
    /// 0.5 * (2*P1 + (P2-P0)*t + (2*P0-5*P1+4*P2-P3)*t^2 + (3*P1-3*P2+P3-P0)*t^3).
    /// </summary>
    internal static unsafe VelneBex.Vec3 EvaluateCubicVec3(float t, VelneBex.Vec3* P0, VelneBex.Vec3* P1, VelneBex.Vec3* P2, VelneBex.Vec3* P3)
    {
        VelneBex.Vec3 scaled = *P2 * 3.0;
        // The cubic coefficient is 3*P1 - 3*P2 + P3 - P0. At t = 1 the four terms add up to 2*P2,
        // so the curve ends exactly at P2.
        VelneBex.Vec3 cubicCoefficient = *P1 * 3.0 - scaled + *P3 - *P0;
        double time = t;
        VelneBex.Vec3 cubicTerm = cubicCoefficient * time * time * time;
        scaled = *P2 * 4.0;
        // The quadratic coefficient is 2*P0 - 5*P1 + 4*P2 - P3. It reuses the scaled local, so
        // that local must be reassigned to P2*4 before this line.
        VelneBex.Vec3 quadraticCoefficient = *P0 * 2.0 - *P1 * 5.0 + scaled - *P3;
        VelneBex.Vec3 quadraticTerm = quadraticCoefficient * time * time;
        VelneBex.Vec3 linearTerm = (*P2 - *P0) * time;
        // At t = 0 only 2*P1 survives, so the result is P1. t is widened to double before any
        // power is taken.
        return (*P1 * 2.0 + linearTerm + quadraticTerm + cubicTerm) * 0.5;
    }
}
