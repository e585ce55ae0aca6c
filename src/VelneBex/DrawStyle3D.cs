namespace VelneBex;

/// <summary>
/// Describes how 3d geometry is drawn.
/// </summary>
public enum DrawStyle3D
{
    /// <summary>
    /// draw the triangle mesh (without anti aliasing)
    /// </summary>
    TriangleMesh = 0,
    /// <summary>
    /// draw the wireframe (without anti aliasing)
    /// </summary>
    WireFrame = 1,
    /// <summary>
    /// draw the wireframe with hidden line removal (anti aliasing active)
    /// </summary>
    WireFrameHLR = 2,
    /// <summary>
    /// draw only the vertices
    /// </summary>
    Points = 3,
    /// <summary>
    /// draw as line list
    /// </summary>
    LineList = 4,
    /// <summary>
    /// draw as line strip
    /// </summary>
    LineStrip = 5,
    /// <summary>
    /// draw as line loop
    /// </summary>
    LineLoop = 6,

    /// <summary>
    /// use the default (same as TriangleMesh)
    /// </summary>
    Default = DrawStyle3D.TriangleMesh,

    /// <summary>
    /// Values are not contiguous. 10 and 100 leave gaps, and 7 is declared last.
    /// </summary>
    BoundaryEdges = 10,
    FeatureEdges = 100,
    /// <summary>
    /// Negative values hold the Invalid and Hidden states. Every drawable style is zero or above.
    /// </summary>
    Invalid = -1,
    Hidden = -2,
    /// <summary>
    /// Takes 7, the next value after LineLoop, even though it is declared last.
    /// </summary>
    WireFrameShaded = 7
};
