namespace VelneBex
{
    /// <summary>
    /// The surface type of a vertex, two bytes wide like the native one it is cast to and from.
    /// UNDEFINED (0) is what a vertex without a native vertex reports, and what a neighbourhood
    /// search takes as "no restriction".
    /// </summary>
    public enum SurfaceType : short
    {
        UNDEFINED = 0,
    }
}
