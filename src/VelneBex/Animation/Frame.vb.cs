namespace VelneBex.Animation;

using System;
using System.Runtime.CompilerServices;

public abstract partial class Frame : ICloneable
{
    /// <summary>
    /// Keyframe span here runs from f1 to f2; t maps into it, e.g. f1 at 100, f2 at 300, t 0.25
    /// gives time 150. A zero span returns a copy of f2.
    /// </summary>
    public static Frame Interpolate(float t, Frame f0, Frame f1, Frame f2, Frame f3)
    {
        var span = f2.time - f1.time;
        if (span == 0)
        {
            return (Frame)f2.Clone();
        }

        int time = (int)((float)span * (double)t) + f1.time;
        return f1.Interpolate(time, t, f0, f1, f2, f3);
    }

    /// <summary>
    /// Two-frame form; a zero span between f0 and f1 returns a copy of f1.
    /// </summary>
    public static Frame Interpolate(float t, Frame f0, Frame f1)
    {
        var span = f1.time - f0.time;
        if (span == 0)
        {
            return (Frame)f1.Clone();
        }

        int time = (int)((float)span * (double)t) + f0.time;
        return f0.Interpolate(time, t, f0, f1);
    }

    /// <summary>
    /// The frame at the given time inside the segment from f1 to f2, with f0 and f3 as the outer
    /// neighbours: t is the share of the segment elapsed, clamped to 0..1, so times before f1 give
    /// f1's values. A segment that runs backwards wrapped around the end of a loop, so loopTime is
    /// added to it. A zero-length segment gives a copy of f2 at the given time.
    /// </summary>
    public static Frame Interpolate(int time, Frame f0, Frame f1, Frame f2, Frame f3, int loopTime)
    {
        int span = f2.time - f1.time;
        int elapsed = time - f1.time;
        if (span < 0 && loopTime > 0)
        {
            span += loopTime;
            if (elapsed < 0)
            {
                elapsed += loopTime;
            }
        }

        if (span <= 0)
        {
            var copy = (Frame)f2.Clone();
            copy.time = time;
            return copy;
        }

        float t = Math.Min(Math.Max(elapsed / (float)span, 0f), 1f);
        return f1.Interpolate(time, t, f0, f1, f2, f3);
    }
}
