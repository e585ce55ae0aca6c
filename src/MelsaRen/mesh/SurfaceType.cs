namespace MelsaRen
{
    /// <summary>
    /// The surface type of a vertex, stored in two bytes. VelneBex.SurfaceType casts to and from it
    /// by value; 0 is UNDEFINED, the value of a new vertex.
    /// </summary>
    public enum SurfaceType : ushort
    {
        UNDEFINED = 0
    }
}
