/*
 * A four-component double vector value type whose members mirror the matching ones of Vec3 for x,
 * y and z, extended with w. It offers the same parsing through Module1, NaN-aware equality,
 * arithmetic operators and in-place op_*Assignment methods. Lengths, dot products and distances
 * include w, while LengthXY uses only x and y and xyz drops w to give a Vec3. Any NaN component
 * marks a vector as invalid, which is what a failed TryParse and invalidate produce.
 */
using System;
using System.Runtime.InteropServices;
using VelneBex;

namespace VelneBex
{
[StructLayout(LayoutKind.Sequential)]
[Serializable]
public partial struct Vec4
{
    /// <summary>
    /// NaN is what a failed parse yields, and AxisW is the extra unit vector for the fourth
    /// component.
    /// </summary>
    public static readonly Vec4 NaN = new Vec4(double.NaN, double.NaN, double.NaN, double.NaN);
    public static readonly Vec4 Zero = new Vec4(0.0, 0.0, 0.0, 0.0);
    public static readonly Vec4 NegativeInfinity = new Vec4(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);
    public static readonly Vec4 PositiveInfinity = new Vec4(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
    public static readonly Vec4 AxisX = new Vec4(1.0, 0.0, 0.0, 0.0);
    public static readonly Vec4 AxisY = new Vec4(0.0, 1.0, 0.0, 0.0);
    public static readonly Vec4 AxisZ = new Vec4(0.0, 0.0, 1.0, 0.0);
    public static readonly Vec4 AxisW = new Vec4(0.0, 0.0, 0.0, 1.0);

    /// <summary>
    /// Public mutable components in x, y, z, w order, matching indices 0 to 3 of the indexer and
    /// Get.
    /// </summary>
    public double x;
    public double y;
    public double z;
    public double w;

    /// <summary>
    /// On a parse failure the result is NaN, so check isNaN; the overload below returns a
    /// caller-chosen default instead.
    /// </summary>
    public static Vec4 FromString(string str)
    {
        TryParse(str, out Vec4 result);
        return result;
    }

    public static Vec4 FromString(string str, Vec4 defaultValue)
    {
        return TryParse(str, out Vec4 result) ? result : defaultValue;
    }

    /// <summary>
    /// Reads the form of Vec3.ToString(int, bool) with four components; on failure result is NaN
    /// and false is returned.
    /// </summary>
    public static bool TryParse(string str, out Vec4 result)
    {
        // Exactly four values are requested, and a null array means failure.
        double[] d = Module1.ParseVectorComponents(str, 4);
        result = d == null ? NaN : new Vec4(d[0], d[1], d[2], d[3]);
        return d != null;
    }

    /// <summary>
    /// Index 0 to 3 selects x, y, z or w. Anything else throws on both get and set.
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
                case 3:
                    return w;
                default:
                    throw new Exception("Invalid Vec4 Index");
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
                case 3:
                    w = value;
                    break;
                default:
                    throw new Exception("Invalid Vec4 Index");
            }
        }
    }

    /// <summary>
    /// Unit vector along the given axis; for example 3 gives the value of AxisW. Ids outside 0..3
    /// throw through the indexer.
    /// </summary>
    public static Vec4 Axis(int id)
    {
        Vec4 result;
        result.x = 0.0;
        result.y = 0.0;
        result.z = 0.0;
        result.w = 0.0;
        result[id] = 1.0;
        return result;
    }

    /// <summary>
    /// Sets every component to NaN, so afterwards isNaN is true and the vector compares equal to
    /// NaN.
    /// </summary>
    public void invalidate()
    {
        x = double.NaN;
        y = double.NaN;
        z = double.NaN;
        w = double.NaN;
    }

    public double Length
    {
        get
        {
            return GetLength();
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
    /// Length in the XY plane only; z and w are ignored, unlike in GetLength.
    /// </summary>
    public double GetLengthXY()
    {
        double num = y;
        double num2 = x;
        return Math.Sqrt(num2 * num2 + num * num);
    }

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
            return double.IsInfinity(x) || double.IsInfinity(y) || double.IsInfinity(z) || double.IsInfinity(w);
        }
    }

    public bool isNaN
    {
        get
        {
            return double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z) || double.IsNaN(w);
        }
    }

    public static Vec4 operator +(Vec4 u, Vec4 v)
    {
        Vec4 vec;
        vec.x = u.x + v.x;
        vec.y = u.y + v.y;
        vec.z = u.z + v.z;
        vec.w = u.w + v.w;
        return vec;
    }

    public static Vec4 operator +(Vec4 v)
    {
        Vec4 vec;
        vec.x = v.x;
        vec.y = v.y;
        vec.z = v.z;
        vec.w = v.w;
        return vec;
    }

    public static Vec4 operator -(Vec4 u, Vec4 v)
    {
        Vec4 vec;
        vec.x = u.x - v.x;
        vec.y = u.y - v.y;
        vec.z = u.z - v.z;
        vec.w = u.w - v.w;
        return vec;
    }

    public static Vec4 operator -(Vec4 v)
    {
        Vec4 vec;
        vec.x = -v.x;
        vec.y = -v.y;
        vec.z = -v.z;
        vec.w = -v.w;
        return vec;
    }

    public static bool operator !=(Vec4 v, Vec4 w)
    {
        return !(v == w);
    }

    /// <summary>
    /// A vector with any NaN component equals every other such vector and nothing else. Otherwise
    /// all four components must match exactly, with no tolerance.
    /// </summary>
    public static bool operator ==(Vec4 v, Vec4 w)
    {
        if (v.isNaN)
            return w.isNaN;
        if (w.isNaN)
            return false;
        return w.x == v.x && w.y == v.y && w.z == v.z && w.w == v.w;
    }

    public static Vec4 operator *(Vec4 v, double d)
    {
        Vec4 vec;
        vec.x = v.x * d;
        vec.y = v.y * d;
        vec.z = v.z * d;
        vec.w = v.w * d;
        return vec;
    }

    /// <summary>
    /// There is no zero check: dividing by zero gives infinite or NaN components under IEEE rules.
    /// </summary>
    public static Vec4 operator /(Vec4 v, double d)
    {
        Vec4 vec;
        vec.x = v.x / d;
        vec.y = v.y / d;
        vec.z = v.z / d;
        vec.w = v.w / d;
        return vec;
    }

    public Vec4 MultiplyComponents(Vec4 v)
    {
        Vec4 vec;
        vec.x = x * v.x;
        vec.y = y * v.y;
        vec.z = z * v.z;
        vec.w = w * v.w;
        return vec;
    }

    /// <summary>
    /// Drops w without dividing by it, so this is a truncation, not a homogeneous-to-Cartesian
    /// conversion.
    /// </summary>
    public Vec3 xyz
    {
        get
        {
            Vec3 vec = new Vec3(x, y, z);
            return vec;
        }
    }

    /// <summary>
    /// Four-dimensional dot product that includes w.
    /// </summary>
    public double Dot(Vec4 v)
    {
        return y * v.y + x * v.x + z * v.z + w * v.w;
    }

    /// <summary>
    /// Euclidean length over all four components; for example (1, 2, 2, 4) has length 5.
    /// </summary>
    public double GetLength()
    {
        double num = x;
        double num2 = y;
        double num3 = z;
        double num4 = w;
        return Math.Sqrt(num2 * num2 + num * num + num3 * num3 + num4 * num4);
    }

    
    public Vec4(double x, double y, double z, double w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    
    /// <summary>
    /// In-place counterparts of +=, *= and /=. They modify this instance, so on a copy they leave
    /// the original untouched.
    /// </summary>
    public void op_AdditionAssignment(Vec4 v)
    {
        x += v.x;
        y += v.y;
        z += v.z;
        w += v.w;
    }

    
    /// <summary>
    /// The int factor is widened to double before scaling, as the float overloads widen theirs.
    /// </summary>
    public void op_MultiplicationAssignment(int d)
    {
        double num = d;
        x *= num;
        y *= num;
        z *= num;
        w *= num;
    }

    
    public void op_MultiplicationAssignment(float d)
    {
        x *= d;
        y *= d;
        z *= d;
        w *= d;
    }

    
    public void op_MultiplicationAssignment(double d)
    {
        x *= d;
        y *= d;
        z *= d;
        w *= d;
    }

    
    public void op_DivisionAssignment(int d)
    {
        double num = d;
        x /= num;
        y /= num;
        z /= num;
        w /= num;
    }

    
    public void op_DivisionAssignment(float d)
    {
        x /= d;
        y /= d;
        z /= d;
        w /= d;
    }

    
    public void op_DivisionAssignment(double d)
    {
        x /= d;
        y /= d;
        z /= d;
        w /= d;
    }

    /// <summary>
    /// The distance counts the w difference too: (0, 0, 0, 0) to (0, 0, 0, 2) is 2.
    /// </summary>
    public double distanceTo(Vec4 pos)
    {
        Vec4 v = pos - this;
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

    public double GetW()
    {
        return w;
    }

    /// <summary>
    /// Same mapping as the indexer, with the bad id included in the exception message.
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
            case 3:
                return w;
            default:
                throw new Exception("MelsaRen::Vec4::Get(int coordID) got invalid coordID=" + coordID);
        }
    }

    /// <summary>
    /// Component-wise linear interpolation over all four components. Lambda is not clamped, so 2
    /// extrapolates past v: Zero to (1, 1, 1, 1) gives (2, 2, 2, 2).
    /// </summary>
    public static Vec4 Lerp(Vec4 u, Vec4 v, double lambda)
    {
        Vec4 vec = v * lambda;
        return u * (1.0 - lambda) + vec;
    }

    /// <summary>
    /// Instance form of the static Lerp with this as the start point.
    /// </summary>
    public Vec4 Lerp(Vec4 v, double lambda)
    {
        Vec4 vec = v * lambda;
        return this * (1.0 - lambda) + vec;
    }
}
}
