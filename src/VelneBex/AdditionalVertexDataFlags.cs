using System;

namespace VelneBex;

/// <summary>
/// Describes additional vertex data that come as extension to the
/// geometric base data consisting of VertexPosition and NormalVector data
/// </summary>
[Flags]
public enum AdditionalVertexDataFlags
{
    None = 0x00000,
    TextureCoordX = 0x00001,
    TextureCoordY = 0x00002,
    TextureCoordZ = 0x00004,
    Colors = 0x00008,
    DeformationWeights = 0x00010,
    DeformationVectors = 0x00020,
    VertexNumbers = 0x00040,
    /// <summary>
    /// Highest single bit. All (0xff) is the OR of every flag up to here, so a new flag must also
    /// be added to All.
    /// </summary>
    Temporary16BitLabels = 0x00080,

    /// <summary>
    /// Any additional vertex data supported.
    /// </summary>
    All = 0x000ff,
};
