namespace VelneBex.Animation;

using System;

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

    /// <summary>
    /// Blends two transforms as a motion rather than element by element: each is split into a
    /// rotation, a scale per local axis and a translation (row 3); the rotation turns along the
    /// shorter arc (quaternion slerp) while scale, translation and the projective column 3 blend
    /// linearly. So t = 0.5 between the identity and a 90° turn is a 45° turn, not a shrunken
    /// matrix. Shear is not kept. A matrix without a usable rotation (a zero axis, NaN) makes the
    /// whole blend element-wise.
    /// </summary>
    public static Matrix4 interpolate(float t, Matrix4 m0, Matrix4 m1)
    {
        if (!Decompose(m0, out Quaternion q0, out Vec3 s0, out Vec3 p0) || !Decompose(m1, out Quaternion q1, out Vec3 s1, out Vec3 p1))
        {
            Matrix4 blend = Matrix4.Zero;
            for (int i = 0; i < 16; i++)
            {
                blend[i] = Module1.LerpDouble(t, m0[i], m1[i]);
            }
            return blend;
        }

        Matrix4 r = Compose(Quaternion.Slerp(q0, q1, t), Module1.LerpVec3(t, s0, s1), Module1.LerpVec3(t, p0, p1));
        for (int row = 0; row < 4; row++)
        {
            r[4 * row + 3] = Module1.LerpDouble(t, m0[4 * row + 3], m1[4 * row + 3]);
        }
        return r;
    }

    /// <summary>
    /// The four-frame form for the segment from m1 (t = 0) to m2 (t = 1): translation and scale
    /// follow the Catmull-Rom curve through all four (so a camera path is smooth across keyframes),
    /// the rotation turns from m1 to m2 along the shorter arc, and column 3 uses the same curve
    /// element by element. Falls back to an element-wise Catmull-Rom blend like the two-frame form.
    /// </summary>
    public static unsafe Matrix4 interpolate(float t, Matrix4 m0, Matrix4 m1, Matrix4 m2, Matrix4 m3)
    {
        Quaternion q1, q2;
        Vec3 s0, s1, s2, s3, p0, p1, p2, p3;
        if (!Decompose(m0, out _, out s0, out p0) || !Decompose(m1, out q1, out s1, out p1)
            || !Decompose(m2, out q2, out s2, out p2) || !Decompose(m3, out _, out s3, out p3))
        {
            Matrix4 blend = Matrix4.Zero;
            for (int i = 0; i < 16; i++)
            {
                blend[i] = interpolate(t, m0[i], m1[i], m2[i], m3[i]);
            }
            return blend;
        }

        Vec3 scale = Module1.EvaluateCubicVec3(t, &s0, &s1, &s2, &s3);
        Vec3 position = Module1.EvaluateCubicVec3(t, &p0, &p1, &p2, &p3);
        Matrix4 r = Compose(Quaternion.Slerp(q1, q2, t), scale, position);
        for (int row = 0; row < 4; row++)
        {
            int i = 4 * row + 3;
            r[i] = interpolate(t, m0[i], m1[i], m2[i], m3[i]);
        }
        return r;
    }

    /// <summary>
    /// The view mode of a blend of two viewer frames: a mode cannot be blended, so the frame
    /// nearer to t gives it (f0 below t = 0.5, f1 from there on).
    /// </summary>
    public static ViewerCamera.ViewMode getObliqueProjectionMode(float t, ViewerFrame f0, ViewerFrame f1)
    {
        return t < 0.5f ? f0.ViewMode : f1.ViewMode;
    }

    /// <summary>
    /// Rows 0 to 2 of m are the images of the local axes (points are row vectors), so their
    /// lengths are the scale and, made orthonormal (Gram-Schmidt), they form the rotation. A
    /// mirroring matrix gets a negative x scale so the rotation stays proper. False when an axis
    /// is zero or a value is NaN or infinite.
    /// </summary>
    private static bool Decompose(Matrix4 m, out Quaternion rotation, out Vec3 scale, out Vec3 translation)
    {
        Vec3 x = new Vec3(m[0], m[1], m[2]);
        Vec3 y = new Vec3(m[4], m[5], m[6]);
        Vec3 z = new Vec3(m[8], m[9], m[10]);
        scale = new Vec3(x.GetLength(), y.GetLength(), z.GetLength());
        translation = new Vec3(m[12], m[13], m[14]);
        rotation = default;
        if (scale.isNaN_Or_Infinity || translation.isNaN_Or_Infinity || !(scale.Min > 0.0))
        {
            return false;
        }

        Vec3 rx = x / scale.x;
        Vec3 ry = y - rx * rx.Dot(y);
        Vec3 rz = z - rx * rx.Dot(z);
        if (!(ry.GetLength() > 0.0))
        {
            return false;
        }
        ry = ry.GetNormalized();
        rz = rz - ry * ry.Dot(rz);
        if (!(rz.GetLength() > 0.0))
        {
            return false;
        }
        rz = rz.GetNormalized();
        if (rx.Cross(ry).Dot(rz) < 0.0)
        {
            rx = -rx;
            scale.x = -scale.x;
        }
        rotation = Quaternion.FromRows(rx, ry, rz);
        return true;
    }

    /// <summary>
    /// The inverse of Decompose: the rotation's rows scaled per axis, the translation in row 3,
    /// and column 3 of an affine matrix (0, 0, 0, 1).
    /// </summary>
    private static Matrix4 Compose(Quaternion rotation, Vec3 scale, Vec3 translation)
    {
        rotation.ToRows(out Vec3 rx, out Vec3 ry, out Vec3 rz);
        return Matrix4.TransformationToCoordinateSystem(rx * scale.x, ry * scale.y, rz * scale.z, translation);
    }

    /// <summary>
    /// A unit quaternion (x, y, z, w) for the rotation part of the blends; rows here are the rows
    /// of the 3x3 rotation as Matrix4 stores it.
    /// </summary>
    private struct Quaternion
    {
        private double x, y, z, w;

        private Quaternion(double x, double y, double z, double w)
        {
            double length = Math.Sqrt(x * x + y * y + z * z + w * w);
            this.x = x / length;
            this.y = y / length;
            this.z = z / length;
            this.w = w / length;
        }

        /// <summary>
        /// Shepperd's method: the largest of w, x, y, z is taken from the diagonal, which keeps the
        /// square root away from 0.
        /// </summary>
        public static Quaternion FromRows(Vec3 r0, Vec3 r1, Vec3 r2)
        {
            double trace = r0.x + r1.y + r2.z;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                return new Quaternion((r2.y - r1.z) / s, (r0.z - r2.x) / s, (r1.x - r0.y) / s, 0.25 * s);
            }
            if (r0.x > r1.y && r0.x > r2.z)
            {
                double s = Math.Sqrt(1.0 + r0.x - r1.y - r2.z) * 2.0;
                return new Quaternion(0.25 * s, (r0.y + r1.x) / s, (r0.z + r2.x) / s, (r2.y - r1.z) / s);
            }
            if (r1.y > r2.z)
            {
                double s = Math.Sqrt(1.0 + r1.y - r0.x - r2.z) * 2.0;
                return new Quaternion((r0.y + r1.x) / s, 0.25 * s, (r1.z + r2.y) / s, (r0.z - r2.x) / s);
            }
            double s2 = Math.Sqrt(1.0 + r2.z - r0.x - r1.y) * 2.0;
            return new Quaternion((r0.z + r2.x) / s2, (r1.z + r2.y) / s2, 0.25 * s2, (r1.x - r0.y) / s2);
        }

        public void ToRows(out Vec3 r0, out Vec3 r1, out Vec3 r2)
        {
            r0 = new Vec3(1.0 - 2.0 * (y * y + z * z), 2.0 * (x * y - z * w), 2.0 * (x * z + y * w));
            r1 = new Vec3(2.0 * (x * y + z * w), 1.0 - 2.0 * (x * x + z * z), 2.0 * (y * z - x * w));
            r2 = new Vec3(2.0 * (x * z - y * w), 2.0 * (y * z + x * w), 1.0 - 2.0 * (x * x + y * y));
        }

        /// <summary>
        /// Along the shorter of the two arcs (q and -q are the same rotation); nearly equal
        /// rotations blend linearly, where the sine of the angle is too small to divide by.
        /// </summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, double t)
        {
            double cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (cos < 0.0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                cos = -cos;
            }
            double wa = 1.0 - t, wb = t;
            if (cos < 0.9995)
            {
                double angle = Math.Acos(cos);
                double sin = Math.Sin(angle);
                wa = Math.Sin((1.0 - t) * angle) / sin;
                wb = Math.Sin(t * angle) / sin;
            }
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }
    }
}
