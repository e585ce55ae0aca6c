/*
 * Base of all keyframes: each carries a time, interpolates itself from four or two neighbours,
 * copies itself and by default declines a view matrix.
 */
namespace VelneBex.Animation;

using System;
using System.Runtime.CompilerServices;

public abstract partial class Frame : ICloneable
{
    public int time;

    protected Frame(int time) => this.time = time;

    public abstract Frame Interpolate(int time, float t, Frame f0, Frame f1, Frame f2, Frame f3);

    public abstract Frame Interpolate(int time, float t, Frame f0, Frame f1);

    public abstract object Clone();

    public virtual bool PremultiplyViewMatrix(Matrix4 viewMatToPremultiply) => false;
}
