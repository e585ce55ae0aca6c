using System;

namespace VelneBex
{
/// <summary>
/// A half-line from Origin along Direction; the direction is kept as given, not normalized.
/// </summary>
[Serializable]
public struct Ray
{
    public Vec3 Origin;
    public Vec3 Direction;

    public Ray(Vec3 origin, Vec3 direction)
    {
        Origin = origin;
        Direction = direction;
    }

    /// <summary>
    /// A finite origin and a finite, non-zero direction. default(Ray) is not valid.
    /// </summary>
    public bool isValid
    {
        get
        {
            return !Origin.isNaN_Or_Infinity && !Direction.isNaN_Or_Infinity && !Direction.isZeroVector;
        }
    }
}
}
