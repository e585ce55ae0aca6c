/*
 * A three-component double vector value type with arithmetic operators, exact and tolerance-based
 * comparisons, angle and projection helpers, and text conversion that goes through Module1. Any
 * NaN component marks a vector as invalid. invalidate and the NaN constant produce such vectors,
 * the == operator treats any two of them as equal, and TryParse returns NaN on failure so
 * FromString callers can check isNaN. Apart from the indexer setter, invalidate,
 * ClampToMaximumDistanceFromInDirection and the op_*Assignment methods, members leave the instance
 * unchanged and return new values. Calling those mutators on a copy, such as a property result or
 * a readonly field, changes only that copy.
 */
using System;
using System.Runtime.InteropServices;
using VelneBex;

namespace VelneBex
{
[StructLayout(LayoutKind.Sequential)]
[Serializable]
public partial struct Vec3
{
    /// <summary>
    /// NaN is the value a failed parse yields, and Zero is the reference point for the isAlmostZero
    /// family. These are readonly struct fields, so a mutating call such as invalidate on them
    /// works on a copy and leaves the constant unchanged.
    /// </summary>
    public static readonly Vec3 NaN = new Vec3(double.NaN, double.NaN, double.NaN);
    public static readonly Vec3 Zero = new Vec3(0.0, 0.0, 0.0);
    public static readonly Vec3 NegativeInfinity = new Vec3(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);
    public static readonly Vec3 PositiveInfinity = new Vec3(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
    public static readonly Vec3 AxisX = new Vec3(1.0, 0.0, 0.0);
    public static readonly Vec3 AxisY = new Vec3(0.0, 1.0, 0.0);
    public static readonly Vec3 AxisZ = new Vec3(0.0, 0.0, 1.0);


    /// <summary>
    /// Public mutable components. With sequential layout they sit in memory in x, y, z order, and
    /// the indexer and Get map indices 0, 1 and 2 to them.
    /// </summary>
    public double x;
    public double y;
    public double z;

    /// <summary>
    /// There is no fallback here: on failure TryParse has already set NaN, so callers must check
    /// isNaN rather than compare with Zero.
    /// </summary>
    public static Vec3 FromString(string str)
    {
        TryParse(str, out Vec3 result);
        return result;
    }

    /// <summary>
    /// Returns defaultValue, not NaN, when the text does not parse.
    /// </summary>
    public static Vec3 FromString(string str, Vec3 defaultValue)
    {
        return TryParse(str, out Vec3 result) ? result : defaultValue;
    }

    /// <summary>
    /// Always uses the bracketed form.
    /// </summary>
    public string ToString(int precision)
    {
        return ToString(precision, true);
    }

    /// <summary>
    /// The components with the given number of decimals, invariant culture, separated by "; ",
    /// in brackets when withBrackets is set: "(1.00; 2.00; 3.00)". TryParse reads both forms.
    /// </summary>
    public string ToString(int precision, bool withBrackets)
    {
        return Module1.VectorToString(new double[] { x, y, z }, precision, withBrackets);
    }

    /// <summary>
    /// On failure result is NaN and false is returned.
    /// </summary>
    public static bool TryParse(string str, out Vec3 result)
    {
        // Exactly three values are requested from Module1.ParseVectorComponents. A null array is
        // taken as failure, and the out value is then NaN rather than Zero.
        double[] d = Module1.ParseVectorComponents(str, 3);
        result = d == null ? NaN : new Vec3(d[0], d[1], d[2]);
        return d != null;
    }

    /// <summary>
    /// Index 0, 1 or 2 selects x, y or z. Any other index throws in both get and set, and Axis
    /// relies on this to reject bad ids.
    /// </summary>
    public double this[int i]
    {
        get
        {
            switch (i)
            {
                case 0:
                    return x;
                case 1:
                    return y;
                case 2:
                    return z;
                default:
                    throw new Exception("Invalid Vec3 Index");
            }
        }
        set
        {
            switch (i)
            {
                case 0:
                    x = value;
                    break;
                case 1:
                    y = value;
                    break;
                case 2:
                    z = value;
                    break;
                default:
                    throw new Exception("Invalid Vec3 Index");
            }
        }
    }

    /// <summary>
    /// Default epsilon of the one-argument
    /// GetRoundedVectorToNearestSignedStandardAxisIfItIsVeryClose overload. It is a writable static
    /// field, so assigning it changes that default for every caller.
    /// </summary>
    public static float FEpsilon = 1.1920929E-07f;
    public static double DEpsilon = 2.220446049250313E-16;

    /// <summary>
    /// Groups all non-finite vectors together. If either side has a NaN or infinite component, the
    /// result is true only when both do, whatever the components or values. For example (inf, 0, 0)
    /// and (NaN, 1, 2) compare true, while two finite vectors fall through to the exact == test.
    /// </summary>
    public bool Equal_Or_Both_NaN_Or_Infinity(Vec3 v)
    {
        if (isNaN_Or_Infinity)
            return v.isNaN_Or_Infinity;
        if (v.isNaN_Or_Infinity)
            return false;
        return this == v;
    }

    /// <summary>
    /// Unit vector along axis id; for example 1 gives (0, 1, 0). The components are cleared first
    /// so the struct is fully assigned before the indexer writes the 1, and an id outside 0..2
    /// throws from the indexer.
    /// </summary>
    public static Vec3 Axis(int id)
    {
        Vec3 result;
        result.x = 0.0;
        result.y = 0.0;
        result.z = 0.0;
        result[id] = 1.0;
        return result;
    }

    public void invalidate()
    {
        x = double.NaN;
        y = double.NaN;
        z = double.NaN;
    }

    /// <summary>
    /// Box test: each component must lie within plus or minus Module1.SinglePrecisionTolerance().
    /// Vectors with a NaN or infinite component are never zero.
    /// </summary>
    public bool isZeroVector
    {
        get
        {
            if (isNaN_Or_Infinity)
                return false;
            return -Module1.SinglePrecisionTolerance() <= x && x <= Module1.SinglePrecisionTolerance() && -Module1.SinglePrecisionTolerance() <= y && y <= Module1.SinglePrecisionTolerance() && -Module1.SinglePrecisionTolerance() <= z && z <= Module1.SinglePrecisionTolerance();
        }
    }

    public double Length
    {
        get
        {
            return GetLength();
        }
    }

    public double SquareLength
    {
        get
        {
            return GetSquareLength();
        }
    }

    public double LengthXY
    {
        get
        {
            return GetLengthXY();
        }
    }

    /// <summary>
    /// Largest and smallest component values. Math.Max and Math.Min return NaN if any component is
    /// NaN.
    /// </summary>
    public double Max
    {
        get
        {
            double num = Math.Max(y, z);
            return Math.Max(x, num);
        }
    }

    public double Min
    {
        get
        {
            double num = Math.Min(y, z);
            return Math.Min(x, num);
        }
    }

    /// <summary>
    /// Component-wise absolute value, used by GetOrthogonalVector to pick the least-aligned axis.
    /// </summary>
    public Vec3 Abs
    {
        get
        {
            double num = Module1.AbsDouble(z);
            double num2 = Module1.AbsDouble(y);
            Vec3 vec;
            vec.x = Module1.AbsDouble(x);
            vec.y = num2;
            vec.z = num;
            return vec;
        }
    }

    /// <summary>
    /// Index of the largest component, with ties resolved to the lower index: (1, 5, 3) gives 1,
    /// (2, 2, 0) gives 0 and (0, 4, 4) gives 1. Comparisons with NaN are false, so a NaN in x
    /// yields 0.
    /// </summary>
    public int MaxCoord
    {
        get
        {
            double num = x;
            double num2 = y;
            double num3 = z;
            if (num < num2)
            {
                if (num2 < num3)
                    return 2;
                return 1;
            }

            if (num < num3)
                return 2;
            return 0;
        }
    }

    /// <summary>
    /// Mirror of MaxCoord for the smallest component, also resolving ties to the lower index: (3,
    /// 1, 1) gives 1.
    /// </summary>
    public int MinCoord
    {
        get
        {
            double num = x;
            double num2 = y;
            double num3 = z;
            if (num2 < num)
            {
                if (num3 < num2)
                    return 2;
                return 1;
            }

            if (num3 < num)
                return 2;
            return 0;
        }
    }

    /// <summary>
    /// Length of the projection onto the XY plane; z is ignored.
    /// </summary>
    public double GetLengthXY()
    {
        double num = y;
        double num2 = x;
        return Math.Sqrt(num2 * num2 + num * num);
    }

    /// <summary>
    /// True when at least one component is NaN or infinite, since isNaN and isInfinity each test
    /// every component.
    /// </summary>
    public bool isNaN_Or_Infinity
    {
        get
        {
            return isNaN || isInfinity;
        }
    }

    public bool isInfinity
    {
        get
        {
            return double.IsInfinity(x) || double.IsInfinity(y) || double.IsInfinity(z);
        }
    }

    public bool isNaN
    {
        get
        {
            return double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z);
        }
    }

    public static Vec3 operator +(Vec3 u, Vec3 v)
    {
        Vec3 vec;
        vec.x = u.x + v.x;
        vec.y = u.y + v.y;
        vec.z = u.z + v.z;
        return vec;
    }

    public static Vec3 operator +(Vec3 v)
    {
        Vec3 vec;
        vec.x = v.x;
        vec.y = v.y;
        vec.z = v.z;
        return vec;
    }

    public static Vec3 operator -(Vec3 u, Vec3 v)
    {
        Vec3 vec;
        vec.x = u.x - v.x;
        vec.y = u.y - v.y;
        vec.z = u.z - v.z;
        return vec;
    }

    public static Vec3 operator -(Vec3 v)
    {
        Vec3 vec;
        vec.x = -v.x;
        vec.y = -v.y;
        vec.z = -v.z;
        return vec;
    }

    public static bool operator !=(Vec3 v, Vec3 w)
    {
        return !(v == w);
    }

    /// <summary>
    /// Any NaN component makes a vector equal to every other vector containing a NaN and unequal to
    /// all others, so v == v holds even for invalidated vectors. Otherwise components are compared
    /// exactly; use isEqual or isAlmostEqual when a tolerance is needed.
    /// </summary>
    public static bool operator ==(Vec3 v, Vec3 w)
    {
        if (v.isNaN)
            return w.isNaN;
        if (w.isNaN)
            return false;
        return w.x == v.x && w.y == v.y && w.z == v.z;
    }

    public static Vec3 operator *(Vec3 v, double d)
    {
        Vec3 vec;
        vec.x = v.x * d;
        vec.y = v.y * d;
        vec.z = v.z * d;
        return vec;
    }

    /// <summary>
    /// There is no zero check: dividing by zero follows IEEE rules, so nonzero components become
    /// infinite and zero components become NaN.
    /// </summary>
    public static Vec3 operator /(Vec3 v, double d)
    {
        Vec3 vec;
        vec.x = v.x / d;
        vec.y = v.y / d;
        vec.z = v.z / d;
        return vec;
    }

    /// <summary>
    /// Spherical test: the squared distance is compared with epsilon squared, which avoids a square
    /// root and passes when the Euclidean distance is at most epsilon. With epsilon 0.1, a
    /// difference of (0.05, 0.05, 0) gives 0.005 and passes, while (0.08, 0.08, 0) gives 0.0128 and
    /// fails.
    /// </summary>
    public bool isEqual(Vec3 v, double epsilon)
    {
        double num = x;
        double num2 = y;
        double num3 = z;
        double num4 = v.x;
        double num5 = v.y;
        double num6 = v.z;
        double num7 = num - num4;
        double num8 = num2 - num5;
        double num9 = num3 - num6;
        double num10 = epsilon * epsilon;
        double num11 = num8 * num8 + num7 * num7 + num9 * num9;
        return -num10 <= num11 && num11 <= num10;
    }

    /// <summary>
    /// Per-component box test against Module1.DoublePrecisionTolerance(), unlike the spherical test above. A diagonal
    /// difference can reach √3 times the tolerance and still pass.
    /// </summary>
    public bool isEqual(Vec3 v)
    {
        double num = x;
        double num2 = y;
        double num3 = z;
        double num4 = v.x;
        double num5 = v.y;
        double num6 = v.z;
        double num7 = num - num4;
        double num8 = num2 - num5;
        double num9 = num3 - num6;
        double num10 = Module1.DoublePrecisionTolerance();
        return -num10 <= num7 && num7 <= num10 && -num10 <= num8 && num8 <= num10 && -num10 <= num9 && num9 <= num10;
    }

    /// <summary>
    /// Same as isEqual(Vec3), the box test with Module1.DoublePrecisionTolerance().
    /// </summary>
    public bool isAlmostEqual(Vec3 v)
    {
        return isEqual(v);
    }

    /// <summary>
    /// The per-component box test of isEqual(Vec3) with SinglePrecisionTolerance.
    /// </summary>
    public bool isAlmostEqual_SinglePrecision(Vec3 v)
    {
        double num = Module1.SinglePrecisionTolerance();
        double num2 = x - v.x;
        double num3 = y - v.y;
        double num4 = z - v.z;
        return -num <= num2 && num2 <= num && -num <= num3 && num3 <= num && -num <= num4 && num4 <= num;
    }

    /// <summary>
    /// Spherical test around Zero: passes when the length is at most epsilon.
    /// </summary>
    public bool isAlmostZero(double epsilon)
    {
        return isEqual(Zero, epsilon);
    }

    /// <summary>
    /// Box test around Zero with the double-precision tolerance of isEqual(Vec3).
    /// </summary>
    public bool isAlmostZero()
    {
        return isAlmostEqual(Zero);
    }

    public bool isAlmostZero_SinglePrecision()
    {
        return isAlmostEqual_SinglePrecision(Zero);
    }

    /// <summary>
    /// Component-wise product, not a dot or cross product.
    /// </summary>
    public Vec3 MultiplyComponents(Vec3 v)
    {
        Vec3 vec;
        vec.x = x * v.x;
        vec.y = y * v.y;
        vec.z = z * v.z;
        return vec;
    }

    /// <summary>
    /// Cosine of the angle between the vectors: the dot product divided by the product of the
    /// lengths. It is clamped to [-1, 1] so that rounding just past 1 cannot make Math.Acos return
    /// NaN in the callers. If either vector has zero length the result is 0, so the angle methods
    /// report π/2. Example: (1, 0, 0) and (1, 1, 0) give 1 / √2 ≈ 0.7071, which is 45 degrees.
    /// </summary>
    public double CalculateInnerAngleCos(Vec3 otherVector)
    {
        double length = GetLength();
        double num = otherVector.GetLength() * length;
        if (num == 0.0)
            return 0.0;
        double num2 = Dot(otherVector) / num;
        if (num2 < -1.0)
            num2 = -1.0;
        else if (num2 > 1.0)
            num2 = 1.0;
        return num2;
    }

    /// <summary>
    /// Unsigned angle in radians, in [0, π].
    /// </summary>
    public double CalculateInnerAngle(Vec3 otherVector)
    {
        return Math.Acos(CalculateInnerAngleCos(otherVector));
    }

    public double CalculateInnerAngleInDegree(Vec3 otherVector)
    {
        return Math.Acos(CalculateInnerAngleCos(otherVector)) * 180.0 / Math.PI;
    }

    /// <summary>
    /// Takes the absolute cosine, so opposite directions count as parallel and the result lies in
    /// [0, π/2]. For example AxisX and -AxisX give 0.
    /// </summary>
    public double CalculateInnerAngleOneSided(Vec3 otherVector)
    {
        return Math.Acos(Module1.AbsDouble(CalculateInnerAngleCos(otherVector)));
    }

    /// <summary>
    /// Angle measured around normalVector, in [0, 2π). When the cross product of this and
    /// otherVector points against the normal, the angle is taken the long way round. Example: AxisY
    /// against AxisX about AxisZ gives a cross product of (0, 0, -1), so the result is 2π - π/2 =
    /// 3π/2.
    /// </summary>
    public double CalculateInnerAngleRightHandedUnsigned(Vec3 otherVector, Vec3 normalVector)
    {
        double num = Math.Acos(CalculateInnerAngleCos(otherVector));
        Vec3 vec = Cross(otherVector);
        if (vec.Dot(normalVector) < 0.0)
            return Math.PI * 2.0 - num;
        return num;
    }

    /// <summary>
    /// Uses the same side test as the unsigned version, but returns the opposite-side case as a
    /// negative angle, so results lie between -π and π. The AxisY, AxisX, AxisZ example gives -π/2.
    /// </summary>
    public double CalculateInnerAngleRightHandedSigned(Vec3 otherVector, Vec3 normalVector)
    {
        double num = Math.Acos(CalculateInnerAngleCos(otherVector));
        Vec3 vec = Cross(otherVector);
        if (vec.Dot(normalVector) < 0.0)
            return -num;
        return num;
    }

    /// <summary>
    /// Limits how far this point lies from targetPoint along direction, moving the point in place.
    /// The signed offset along the normalized direction is compared with ±maxAllowedDistance. When
    /// the offset exceeds the limit, the point is pulled back along the direction by the excess and
    /// that excess is returned; otherwise the point is untouched and 0 is returned. Components
    /// across the direction never change. Example: this (5, 0, 0), target origin, direction AxisX
    /// and limit 2 moves this to (2, 0, 0) and returns 3; from (-5, 0, 0) it moves to (-2, 0, 0)
    /// and returns -3.
    /// </summary>
    public double ClampToMaximumDistanceFromInDirection(Vec3 direction, Vec3 targetPoint, double maxAllowedDistance)
    {
        Vec3 vec = this - targetPoint;
        Vec3 vec2 = direction.GetNormalized();
        double num = vec.Dot(vec2);
        double num2;
        if (num > maxAllowedDistance)
        {
            num2 = num - maxAllowedDistance;
        }
        else
        {
            if (!(-num > maxAllowedDistance))
                return 0.0;
            num2 = num + maxAllowedDistance;
        }

        Vec3 vec3 = vec2 * num2;
        Vec3 vec4 = this - vec3;
        this = vec4;
        return num2;
    }

    /// <summary>
    /// Right-handed: AxisX.Cross(AxisY) is AxisZ.
    /// </summary>
    public Vec3 Cross(Vec3 v)
    {
        Vec3 vec;
        vec.x = y * v.z - z * v.y;
        vec.y = z * v.x - x * v.z;
        vec.z = x * v.y - y * v.x;
        return vec;
    }

    /// <summary>
    /// A zero-length vector is returned as it is.
    /// </summary>
    public Vec3 GetNormalized()
    {
        double length = GetLength();
        if (length == 0.0)
            return this;
        return this / length;
    }

    /// <summary>
    /// A unit vector orthogonal to this one, built with the axis this vector is least aligned to.
    /// </summary>
    public Vec3 GetOrthogonalVector()
    {
        // Crossing with the axis of the smallest absolute component keeps the cross product away
        // from zero length. Example: (0, 0, 5) picks AxisX and gives (0, 5, 0), normalized to (0,
        // 1, 0). A zero vector yields the zero vector, since GetNormalized leaves it as it is.
        return Cross(Axis(Abs.MinCoord)).GetNormalized();
    }

    public double Dot(Vec3 v)
    {
        return y * v.y + x * v.x + z * v.z;
    }

    public double GetLength()
    {
        double num = x;
        double num2 = y;
        double num3 = z;
        return Math.Sqrt(num2 * num2 + num * num + num3 * num3);
    }

    /// <summary>
    /// Same value as GetSquareLength and SquareLength: the squared length without the square root.
    /// </summary>
    public double GetLengthSqr()
    {
        double num = x;
        double num2 = y;
        double num3 = z;
        return num2 * num2 + num * num + num3 * num3;
    }

    public double GetSquareLength()
    {
        double num = x;
        double num2 = y;
        double num3 = z;
        return num2 * num2 + num * num + num3 * num3;
    }

    /// <summary>
    /// Removes from this the component along orthogonalToThis, leaving the part perpendicular to
    /// it. The result keeps its remaining length and is not normalized. Example: (3, 4, 0) against
    /// (2, 0, 0) gives (0, 4, 0). A zero orthogonalToThis normalizes to zero, so this is returned
    /// unchanged.
    /// </summary>
    public Vec3 GetOrthogonalized(Vec3 orthogonalToThis)
    {
        Vec3 vec = orthogonalToThis.GetNormalized();
        double num = vec.Dot(this);
        Vec3 vec2 = vec * num;
        vec = this - vec2;
        return vec;
    }

    
    public Vec3(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    
    /// <summary>
    /// In-place counterparts of +=, *= and /= that are called by name. They change this instance,
    /// so calling them on a copy leaves the original as it was.
    /// </summary>
    public void op_AdditionAssignment(Vec3 v)
    {
        x += v.x;
        y += v.y;
        z += v.z;
    }

    
    /// <summary>
    /// The int factor is widened to double before scaling.
    /// </summary>
    public void op_MultiplicationAssignment(int d)
    {
        double num = d;
        x *= num;
        y *= num;
        z *= num;
    }

    
    public void op_MultiplicationAssignment(float d)
    {
        x *= d;
        y *= d;
        z *= d;
    }

    
    public void op_MultiplicationAssignment(double d)
    {
        x *= d;
        y *= d;
        z *= d;
    }

    
    /// <summary>
    /// Division by zero follows IEEE rules, as in operator /.
    /// </summary>
    public void op_DivisionAssignment(int d)
    {
        double num = d;
        x /= num;
        y /= num;
        z /= num;
    }

    
    public void op_DivisionAssignment(float d)
    {
        x /= d;
        y /= d;
        z /= d;
    }

    
    public void op_DivisionAssignment(double d)
    {
        x /= d;
        y /= d;
        z /= d;
    }

    /// <summary>
    /// Euclidean distance between the two points.
    /// </summary>
    public double distanceTo(Vec3 pos)
    {
        Vec3 v = pos - this;
        return v.GetLength();
    }

    public double GetX()
    {
        return x;
    }

    public double GetY()
    {
        return y;
    }

    public double GetZ()
    {
        return z;
    }

    /// <summary>
    /// Same mapping as the indexer, but the exception message carries the offending id.
    /// </summary>
    public double Get(int coordID)
    {
        switch (coordID)
        {
            case 0:
                return x;
            case 1:
                return y;
            case 2:
                return z;
            default:
                throw new Exception("MelsaRen::Vec3::Get(int coordID) got invalid coordID=" + coordID);
        }
    }

    /// <summary>
    /// Linear interpolation u·(1 - lambda) + v·lambda. Lambda 0 gives u and 1 gives v; lambda is
    /// not clamped, so values outside [0, 1] extrapolate. Example: u = Zero, v = (10, 0, 0) and
    /// lambda 0.25 give (2.5, 0, 0).
    /// </summary>
    public static Vec3 Lerp(Vec3 u, Vec3 v, double lambda)
    {
        Vec3 vec = v * lambda;
        return u * (1.0 - lambda) + vec;
    }

    /// <summary>
    /// Instance form of the static Lerp with this as the start point.
    /// </summary>
    public Vec3 Lerp(Vec3 v, double lambda)
    {
        Vec3 vec = v * lambda;
        return this * (1.0 - lambda) + vec;
    }

    public Vec3 GetRoundedVectorToNearestSignedStandardAxisIfItIsVeryClose(bool normalizeOtherwiseUseOriginalLength)
    {
        return GetRoundedVectorToNearestSignedStandardAxisIfItIsVeryClose(FEpsilon, normalizeOtherwiseUseOriginalLength);
    }

    /// <summary>
    /// Snaps a vector lying very close to one signed axis exactly onto it. A component counts as
    /// negligible when its absolute value is below epsilon, an absolute threshold that does not
    /// depend on the length. When exactly two are negligible, the result keeps only the third, with
    /// its sign and either the original length or 1. A NaN length returns the vector unchanged, and
    /// a zero length or all three negligible returns Zero. Example: (1e-8, 3, -1e-9) with
    /// normalization off becomes (0, 3, 0).
    /// </summary>
    public Vec3 GetRoundedVectorToNearestSignedStandardAxisIfItIsVeryClose(double epsilon, bool normalizeOtherwiseUseOriginalLength)
    {
        Vec3 result = this;
        double length = GetLength();
        if (double.IsNaN(length))
            return result;
        if (length <= 0.0)
            return Zero;
        if (normalizeOtherwiseUseOriginalLength)
            length = 1.0;
        bool num = Math.Abs(x) < epsilon;
        bool flag = Math.Abs(y) < epsilon;
        bool flag2 = Math.Abs(z) < epsilon;
        if (num)
        {
            if (flag)
            {
                if (flag2)
                    return Zero;
                Vec3 vec;
                vec.x = 0.0;
                vec.y = 0.0;
                vec.z = Math.Sign(z) * length;
                return vec;
            }

            if (flag2)
            {
                Vec3 vec2;
                vec2.x = 0.0;
                vec2.y = Math.Sign(y) * length;
                vec2.z = 0.0;
                return vec2;
            }
        }
        else if (flag && flag2)
        {
            Vec3 vec3;
            vec3.x = Math.Sign(x) * length;
            vec3.y = 0.0;
            vec3.z = 0.0;
            return vec3;
        }

        // Any other case, with one or no negligible component, leaves the vector unchanged.
        return result;
    }
}
}
