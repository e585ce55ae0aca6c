using System;

namespace VelneBex
{
/// <summary>
/// A range of doubles, such as the extent of the scene along a direction.
/// </summary>
[Serializable]
public struct MinMaxDouble
{
    public double Min;
    public double Max;

    public MinMaxDouble(double min, double max)
    {
        Min = min;
        Max = max;
    }

    /// <summary>
    /// Scaled about its centre, as ABox3.GetScaled scales a box: [1, 3] scaled by 2 is [0, 4].
    /// </summary>
    public MinMaxDouble GetScaled(double s)
    {
        double center = (Min + Max) * 0.5;
        return new MinMaxDouble(center + (Min - center) * s, center + (Max - center) * s);
    }
}
}
