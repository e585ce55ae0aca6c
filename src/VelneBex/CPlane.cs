using System;

namespace VelneBex
{
/// <summary>
/// The plane of the points p with Normal . p = Distance; Normal has length 1.
/// </summary>
[Serializable]
public struct CPlane
{
    public Vec3 Normal;
    public double Distance;

    /// <summary>
    /// The normal is normalized; distance is the signed distance of the plane from the origin
    /// along it. A zero normal stays zero and gives no plane.
    /// </summary>
    public CPlane(Vec3 normal, double distance)
    {
        Normal = normal.GetNormalized();
        Distance = distance;
    }

    /// <summary>
    /// The plane that holds the images p * m of this plane's points. The plane as a column
    /// (Normal, -Distance) goes to m.Inverse() times it; a matrix without an inverse gives a NaN
    /// plane.
    /// </summary>
    public CPlane GetTransformed(Matrix4 m)
    {
        Matrix4 inv = m.Inverse();
        Vec4 h = new Vec4(Normal.x, Normal.y, Normal.z, -Distance);
        Vec4 t = Vec4.Zero;
        for (int row = 0; row < 4; row++)
        {
            t[row] = new Vec4(inv[4 * row], inv[4 * row + 1], inv[4 * row + 2], inv[4 * row + 3]).Dot(h);
        }
        double length = t.xyz.Length;
        if (!(length > 0.0))
        {
            return new CPlane { Normal = Vec3.NaN, Distance = double.NaN };
        }
        return new CPlane(t.xyz, -t.w / length);
    }
}
}
