using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// The engine's weight function in single precision: the same seven parameters, in the same
    /// order, as VelneBex.WeightFunction.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WeightFunctionFloat
    {
        public float RadiusOfInfluence;
        public float Strength;
        public float LinFalloff;
        public float SquaredFalloff;
        public float CubicFalloff;
        public float ExponentionFalloffLambda;
        public float ExponentionFalloffRatio;
    }

    /// <summary>
    /// The double-precision variant of WeightFunctionFloat.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WeightFunctionDouble
    {
        public double RadiusOfInfluence;
        public double Strength;
        public double LinFalloff;
        public double SquaredFalloff;
        public double CubicFalloff;
        public double ExponentionFalloffLambda;
        public double ExponentionFalloffRatio;
    }
}
