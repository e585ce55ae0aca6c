/*
 * Defines a three-component double-precision vector value type with arithmetic operators, length
 * and angle queries, tolerance-based zero and axis tests, and equality that treats NaN vectors as
 * equal to each other. Static fields set once in the static constructor hold shared constants
 * (NaN, zero, infinities, unit axes) and the default epsilons. Most methods return new Vec3
 * values. The indexer setter, invalidate, the in-place arithmetic methods and
 * ClampToMaximumDistanceFromInDirection write to the receiver's own fields, so calling them on a
 * copy leaves the original unchanged. The angle methods all go through CalculateInnerAngleCos,
 * which guards against zero lengths and rounding before acos.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.VisualBasic.CompilerServices;

namespace VelneBex
{
	[StructLayout(LayoutKind.Sequential)]
	[Serializable]
	public partial struct Vec3
	{
		/// <summary>
		/// Readonly constants assigned only in the static constructor; NaN and the two infinities
		/// put the same value in all three components.
		/// </summary>
		public static readonly Vec3 NaN;

		public static readonly Vec3 Zero;

		public static readonly Vec3 NegativeInfinity;

		public static readonly Vec3 PositiveInfinity;

		public static readonly Vec3 AxisX;

		public static readonly Vec3 AxisY;

		public static readonly Vec3 AxisZ;

		/// <summary>
		/// Components are public and mutable, and sequential layout stores them in x, y, z order.
		/// </summary>
		public double x;

		public double y;

		public double z;

		/// <summary>
		/// These are mutable statics, not constants: the one-flag
		/// GetRoundedVectorToNearestSignedStandardAxisIfItIsVeryClose overload reads FEpsilon at
		/// each call, so changing it changes that default for every caller.
		/// </summary>
		public static float FEpsilon;

		public static double DEpsilon;

		/// <summary>
		/// Ignores the success flag from TryParse and returns whatever it wrote to the out value;
		/// use the two-argument overload when a specific fallback is needed on failure.
		/// </summary>
		public static Vec3 FromString(string str)
		{
			Vec3 defaultValue = NaN;
			TryParse(str, out defaultValue);
			return defaultValue;
		}

		public static Vec3 FromString(string str, Vec3 defaultValue)
		{
			Vec3 result;
			if (TryParse(str, out result))
			{
				return result;
			}
			return defaultValue;
		}

		public string ToString(int precision)
		{
			return ToString(precision, true);
		}

		/// <summary>
		/// Maps 0, 1, 2 to x, y, z; any other index throws in both get and set, which also makes
		/// Axis throw for ids outside that range.
		/// </summary>
		public double this[int i]
		{
			get
			{
				if (i == 0) return x;
				if (i == 1) return y;
				if (i == 2) return z;
				throw new Exception("Invalid Vec3 Index");
			}
			set
			{
				if (i == 0)
				{
					x = value;
				}
				else if (i == 1)
				{
					y = value;
				}
				else
				{
					if (i != 2) throw new Exception("Invalid Vec3 Index");
					z = value;
				}
			}
		}

		/// <summary>
		/// Vectors with any NaN or infinite component count as one class: two such vectors are
		/// equal whatever their values, one such and one finite vector never are, and two finite
		/// vectors fall back to operator ==.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Equal_Or_Both_NaN_Or_Infinity(Vec3 v)
		{
			if (isNaN_Or_Infinity)
            {
				return v.isNaN_Or_Infinity;
            }
			if (v.isNaN_Or_Infinity) return false;
			return this == v;
		}

		/// <summary>
		/// Starts from zero and sets one component to 1 through the indexer, so Axis(1) gives
		/// (0,1,0).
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

		/// <summary>
		/// After this call isNaN is true, and == matches this vector with any other NaN vector.
		/// </summary>
		public void invalidate()
		{
			x = double.NaN;
			y = double.NaN;
			z = double.NaN;
		}

		/// <summary>
		/// Non-finite vectors are never zero. Each component is narrowed to float before squaring,
		/// and the squared length, narrowed to float again, must lie within a fixed tolerance.
		/// </summary>
		public bool isZeroVector
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				if (isNaN_Or_Infinity)
				{
					return false;
				}
				float f = (float)this.x;
				float f2 = (float)this.y;
				float f3 = (float)this.z;
				double num = f;
				double num2 = f2;
				double num3 = f3;
				float num4 = (float)(num2 * num2 + num * num + num3 * num3);
				return num4 >= -1.4210855e-14f && num4 <= 1.4210855e-14f;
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

		public double Max
        {
			get
            {
				return Math.Max(x, Math.Max(y, z));
            }
        }

		public double Min
		{
			get
			{
				return Math.Min(x, Math.Min(y, z));
			}
		}

		public Vec3 Abs
		{
			get
			{
				Vec3 result;
				result.x = Math.Abs(x);
				result.y = Math.Abs(y);
				result.z = Math.Abs(z);
				return result;
			}
		}

		/// <summary>
		/// Returns 0, 1 or 2 for the largest component, with ties going to the lower index: (1,3,3)
		/// gives 1 and (3,1,3) gives 0.
		/// </summary>
		public int MaxCoord
        {
			get
			{
				int result;
				double num = this.x;
				double num2 = this.y;
				double num3 = this.z;
				if (num < num2)
				{
					if (num2 < num3)
					{
						result = 2;
					}
					else
					{
						result = 1;
					}
				}
				else if (num < num3)
				{
					result = 2;
				}
				else
				{
					result = 0;
				}
				return result;
			}
        }

		/// <summary>
		/// Mirror of MaxCoord for the smallest component, with the same lower-index tie rule:
		/// (3,1,1) gives 1.
		/// </summary>
		public int MinCoord
		{
			get
			{
				int result;
				double num = this.x;
				double num2 = this.y;
				double num3 = this.z;
				if (num2 < num)
				{
					if (num3 < num2)
					{
						result = 2;
					}
					else
					{
						result = 1;
					}
				}
				else if (num3 < num)
				{
					result = 2;
				}
				else
				{
					result = 0;
				}
				return result;
			}
		}

		/// <summary>
		/// Ignores z, so (3,4,12) gives 5.
		/// </summary>
		public double GetLengthXY()
		{
			double num = this.y;
			double num2 = this.x;
			return Math.Sqrt(num2 * num2 + num * num);
		}

		public bool isNaN_Or_Infinity
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return isNaN || isInfinity;
			}
		}

		public bool isInfinity
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return double.IsInfinity(x) || double.IsInfinity(y) || double.IsInfinity(z);
			}
		}

		public bool isNaN
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z);
			}
		}

		public static Vec3 operator +(Vec3 u, Vec3 v)
		{
			Vec3 result;
			result.x = u.x + v.x;
			result.y = u.y + v.y;
			result.z = u.z + v.z;
			return result;
		}

		public static Vec3 operator +(Vec3 v)
		{
			Vec3 result;
			result.x = v.x;
			result.y = v.y;
			result.z = v.z;
			return result;
		}

		public static Vec3 operator -(Vec3 u, Vec3 v)
		{
			Vec3 result;
			result.x = u.x - v.x;
			result.y = u.y - v.y;
			result.z = u.z - v.z;
			return result;
		}

		public static Vec3 operator -(Vec3 v)
		{
			Vec3 result;
			result.x = -v.x;
			result.y = -v.y;
			result.z = -v.z;
			return result;
		}

		/// <summary>
		/// Defined as the negation of ==, so it follows the same NaN rule.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator !=(Vec3 v, Vec3 w)
		{
			return (v == w) == false;
		}

		/// <summary>
		/// Two vectors that each have any NaN component compare equal even if their other
		/// components differ, and a NaN vector never equals a non-NaN one; otherwise all three
		/// components must match exactly, with no tolerance.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator ==(Vec3 v, Vec3 w)
		{
			if (v.isNaN)
			{
				return w.isNaN;
			}
			if (w.isNaN)
			{
				return false;
			}
			return w.x == v.x && w.y == v.y && w.z == v.z;
		}

		public static Vec3 operator *(Vec3 v, double d)
		{
			Vec3 result;
			result.x = v.x * d;
			result.y = v.y * d;
			result.z = v.z * d;
			return result;
		}

		public static Vec3 operator /(Vec3 v, double d)
		{
			Vec3 result;
			result.x = v.x / d;
			result.y = v.y / d;
			result.z = v.z / d;
			return result;
		}

		/// <summary>
		/// Passes the given epsilon to isEqual; the parameterless overloads below call
		/// isAlmostEqual and isAlmostEqual_SinglePrecision without one.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isAlmostZero(double epsilon)
		{
			return isEqual(Zero, epsilon);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool isAlmostZero()
		{
			return isAlmostEqual(Zero);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool isAlmostZero_SinglePrecision()
		{
			return isAlmostEqual_SinglePrecision(Zero);
		}

		/// <summary>
		/// Component-wise product: (1,2,3) with (4,5,6) gives (4,10,18).
		/// </summary>
		public Vec3 MultiplyComponents(Vec3 v)
		{
			Vec3 result;
			result.x = x * v.x;
			result.y = y * v.y;
			result.z = z * v.z;
			return result;
		}

		/// <summary>
		/// Returns 0 when either vector has zero length, so the angle methods then report π/2.
		/// Otherwise the cosine is clamped to [-1, 1], because rounding can push Dot over the
		/// length product slightly past that range, and Math.Acos would then return NaN.
		/// </summary>
		public double CalculateInnerAngleCos(Vec3 otherVector)
		{
			double d = this.GetLength() * otherVector.GetLength();
			if (d == 0.0)
			{
				return 0.0;
			}
			double result;
			double num = this.Dot(otherVector) / d;
			if (num < -1.0)
			{
				result = -1.0;
			}
			else if (num > 1.0)
			{
				result = 1.0;
			}
			else
			{
				result = num;
			}
			return result;
		}

		public double CalculateInnerAngle(Vec3 otherVector)
		{
			return Math.Acos(this.CalculateInnerAngleCos(otherVector));
		}

		public double CalculateInnerAngleInDegree(Vec3 otherVector)
		{
			return Math.Acos(this.CalculateInnerAngleCos(otherVector)) * 180.0 / 3.1415926535897931;
		}

		/// <summary>
		/// Taking |cos| makes opposite directions count as parallel, so the result lies in [0,
		/// π/2].
		/// </summary>
		public double CalculateInnerAngleOneSided(Vec3 otherVector)
		{
			double num = this.CalculateInnerAngleCos(otherVector);
			return Math.Acos(Math.Abs(num));
		}

		/// <summary>
		/// Uses the sign of Cross(otherVector)·normalVector to pick the turning direction: when it
		/// is negative, angle a becomes 2π − a, so π/2 becomes 3π/2.
		/// </summary>
		public double CalculateInnerAngleRightHandedUnsigned(Vec3 otherVector, Vec3 normalVector)
		{
			double num = Math.Acos(this.CalculateInnerAngleCos(otherVector));
			Vec3 otherVector2 = this.Cross(otherVector);
			if (otherVector2.Dot(normalVector) < 0.0)
			{
				return 6.2831853071795862 - num;
			}
			return num;
		}

		/// <summary>
		/// Same direction test, but a negative sign negates the angle, so the result lies in [-π,
		/// π].
		/// </summary>
		public double CalculateInnerAngleRightHandedSigned(Vec3 otherVector, Vec3 normalVector)
		{
			double num = Math.Acos(this.CalculateInnerAngleCos(otherVector));
			Vec3 otherVector2 = this.Cross(otherVector);
			if (otherVector2.Dot(normalVector) < 0.0)
			{
				return -num;
			}
			return num;
		}

		/// <summary>
		/// Takes the signed offset of this point from targetPoint along the normalized direction.
		/// If that offset is outside [-max, max], the point moves back along the direction by the
		/// excess and the signed excess is returned; otherwise the point is unchanged and 0 is
		/// returned. Example: this (5,0,0), target at the origin, direction (2,0,0), max 3 gives an
		/// offset of 5 and an excess of 2, and this becomes (3,0,0); from (-5,0,0) the excess is -2
		/// and this becomes (-3,0,0).
		/// </summary>
		public double ClampToMaximumDistanceFromInDirection(Vec3 direction, Vec3 targetPoint, double maxAllowedDistance)
		{
			Vec3 lhs = this - targetPoint;
			Vec3 vec = direction.GetNormalized();
			double num = lhs.Dot(vec);
			double num2;
			if (num > maxAllowedDistance)
			{
				num2 = num - maxAllowedDistance;
			}
			else
			{
				if (!(-num > maxAllowedDistance))
				{
					return 0.0;
				}
				num2 = num + maxAllowedDistance;
			}
			Vec3 lhs2 = vec * num2;
			Vec3 vec2 = this - lhs2;
			// Assigns through this, so the caller's variable changes, and the offset perpendicular
			// to the direction is kept.
			this = vec2;
			return num2;
		}

		public double Dot(Vec3 v)
		{
			return y * v.y + x * v.x + z * v.z;
		}

		public double GetLength()
		{
			double num = this.x;
			double num2 = this.y;
			double num3 = this.z;
			return Math.Sqrt(num * num + num2 * num2 + num3 * num3);
		}

		/// <summary>
		/// GetLengthSqr and GetSquareLength compute the same sum of squares; SquareLength uses the
		/// latter.
		/// </summary>
		public double GetLengthSqr()
		{
			double num = this.x;
			double num2 = this.y;
			double num3 = this.z;
			return num * num + num2 * num2 + num3 * num3;
		}

		public double GetSquareLength()
		{
			double num = this.x;
			double num2 = this.y;
			double num3 = this.z;
			return num * num + num2 * num2 + num3 * num3;
		}

		/// <summary>
		/// Subtracts the projection onto the normalized orthogonalToThis: (1,1,0) against (2,0,0)
		/// gives (0,1,0).
		/// </summary>
		public Vec3 GetOrthogonalized(Vec3 orthogonalToThis)
		{
			Vec3 vec = orthogonalToThis.GetNormalized();
			double num = vec.Dot(this);
			Vec3 lhs = vec * num;
			vec = this - lhs;
			return vec;
		}

		public Vec3(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// In-place counterparts of the arithmetic operators, which overwrite this vector's fields
		/// and return nothing.
		/// </summary>
		[SpecialName]
		public void op_AdditionAssignment(Vec3 v)
		{
			x = x + v.x;
			y = y + v.y;
			z = z + v.z;
		}

		[SpecialName]
		public void op_MultiplicationAssignment(int d)
		{
			double d2 = d;
			x = x * d2;
			y = y * d2;
			z = z * d2;
		}

		[SpecialName]
		public void op_MultiplicationAssignment(float d)
		{
			x = x * d;
			y = y * d;
			z = z * d;
		}

		[SpecialName]
		public void op_MultiplicationAssignment(double d)
		{
			x = x * d;
			y = y * d;
			z = z * d;
		}

		/// <summary>
		/// The int divisor is widened to double first, so dividing by 0 yields infinities or NaN
		/// instead of throwing.
		/// </summary>
		[SpecialName]
		public void op_DivisionAssignment(int d)
		{
			double d2 = d;
			x = x / d2;
			y = y / d2;
			z = z / d2;
		}

		[SpecialName]
		public void op_DivisionAssignment(float d)
		{
			x = x / d;
			y = y / d;
			z = z / d;
		}

		[SpecialName]
		public void op_DivisionAssignment(double d)
		{
			x = x / d;
			y = y / d;
			z = z / d;
		}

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
		/// Same mapping as the indexer, but the exception message includes the bad coordID.
		/// </summary>
		public double Get(int coordID)
		{
			if (coordID == 0)
			{
				return x;
			}
			if (coordID == 1)
			{
				return y;
			}
			if (coordID == 2)
			{
				return z;
			}
			throw new Exception("MelsaRen::Vec3::Get(int coordID) got invalid coordID=" + coordID);
		}

		/// <summary>
		/// Computes u·(1−λ) + v·λ. λ is not clamped, so values outside [0, 1] extrapolate: u at the
		/// origin, v at (10,0,0) and λ 0.25 give (2.5,0,0).
		/// </summary>
		public static Vec3 Lerp(Vec3 u, Vec3 v, double lambda)
		{
			Vec3 lhs = v * lambda;
			return u * (1.0 - lambda) + lhs;
		}

		/// <summary>
		/// Same formula, with this as the start point.
		/// </summary>
		public Vec3 Lerp(Vec3 v, double lambda)
		{
			Vec3 lhs = v * lambda;
			Vec3 vec = this;
			Vec3 a = vec;
			Vec3 lhs2 = a * (1.0 - lambda);
			return lhs2 + lhs;
		}

		public Vec3 GetRoundedVectorToNearestSignedStandardAxisIfItIsVeryClose([MarshalAs(UnmanagedType.U1)] bool normalizeOtherwiseUseOriginalLength)
		{
			return this.GetRoundedVectorToNearestSignedStandardAxisIfItIsVeryClose((double)FEpsilon, normalizeOtherwiseUseOriginalLength);
		}

		/// <summary>
		/// Snaps the vector to ±length along one axis when the other two components are each below
		/// epsilon in absolute value. The threshold is absolute and not scaled by length. A NaN
		/// length returns the vector unchanged, zero length returns Zero, and the flag replaces the
		/// length with 1. Example: (1e-9, 0, 5) with FEpsilon and no normalizing gives (0, 0, 5).
		/// </summary>
		public Vec3 GetRoundedVectorToNearestSignedStandardAxisIfItIsVeryClose(double epsilon, [MarshalAs(UnmanagedType.U1)] bool normalizeOtherwiseUseOriginalLength)
		{
			Vec3 vec = this;
			double length = GetLength();
			if (double.IsNaN(length))
			{				
				return vec;
			}
			if (length <= 0.0)
			{				
				return Zero;
			}
			if (normalizeOtherwiseUseOriginalLength)
			{
				length = 1.0;
			}
			bool flag = Math.Abs(x) < epsilon;
			bool flag2 = Math.Abs(y) < epsilon;
			bool flag3 = Math.Abs(z) < epsilon;
			// If all three components are tiny the result is Zero; if only one or none is tiny, no
			// single axis dominates and the original vector is returned.
			if (flag)
			{
				if (flag2)
				{
					if (flag3)
					{						
						return Zero;
					}					
					Vec3 result;
					result.x = 0.0;
					result.y = 0.0;
					result.z = (double)Math.Sign(z) * length;
					return result;
				}
				else if (flag3)
				{
					Vec3 result2;
					result2.x = 0.0;
					result2.y = (double)Math.Sign(y) * length;
					result2.z = 0.0;					
					return result2;
				}
			}
			else if (flag2 && flag3)
			{
				Vec3 result3;
				result3.x = (double)Math.Sign(x) * length;
				result3.y = 0.0;
				result3.z = 0.0;				
				return result3;
			}
			
			return vec;
		}

		/// <summary>
		/// Runs once before the type is first used, so the readonly constants and default epsilons
		/// are set before any method reads them.
		/// </summary>
		static Vec3()
		{
			Vec3 result;
			result.x = double.NaN;
			result.y = double.NaN;
			result.z = double.NaN;
			Vec3.NaN = result;
			Vec3 result2;
			result2.x = 0.0;
			result2.y = 0.0;
			result2.z = 0.0;
			Vec3.Zero = result2;
			Vec3 result3;
			result3.x = double.NegativeInfinity;
			result3.y = double.NegativeInfinity;
			result3.z = double.NegativeInfinity;
			Vec3.NegativeInfinity = result3;
			Vec3 result4;
			result4.x = double.PositiveInfinity;
			result4.y = double.PositiveInfinity;
			result4.z = double.PositiveInfinity;
			Vec3.PositiveInfinity = result4;
			Vec3 result5;
			result5.x = 1.0;
			result5.y = 0.0;
			result5.z = 0.0;
			Vec3.AxisX = result5;
			Vec3 result6;
			result6.x = 0.0;
			result6.y = 1.0;
			result6.z = 0.0;
			Vec3.AxisY = result6;
			Vec3 result7;
			result7.x = 0.0;
			result7.y = 0.0;
			result7.z = 1.0;
			Vec3.AxisZ = result7;
			Vec3.FEpsilon = 1.19209286E-07f;
			Vec3.DEpsilon = 2.2204460492503131E-16;			
		}
	}
}
