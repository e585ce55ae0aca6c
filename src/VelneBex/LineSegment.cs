using System;

namespace VelneBex
{
/// <summary>
/// The straight piece from Start to End, as an arrow object draws it.
/// </summary>
[Serializable]
public struct LineSegment
{
    public Vec3 Start;
    public Vec3 End;

    public LineSegment(Vec3 start, Vec3 end)
    {
        Start = start;
        End = end;
    }
}
}
