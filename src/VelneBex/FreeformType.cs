namespace VelneBex;

/// <summary>
/// Describes the type for freeform editing.
/// </summary>
public enum FreeformType
{
    /// <summary>
    /// No freeforming.
    /// </summary>
    None = 0,
    /// <summary>
    /// Adding material to the ViewerObject.
    /// </summary>
    AddMaterial = 1,
    /// <summary>
    /// Removing material from the ViewerObject.
    /// </summary>
    RemoveMaterial = 2,
    /// <summary>
    /// Cut ViewerObject.
    /// </summary>
    Cut = 3,
    /// <summary>
    /// Flatten the ViewerObject.
    /// </summary>
    Flatten = 4,
    /// <summary>
    /// Smooth the ViewerObject.
    /// </summary>
    Smooth = 5,
    /// <summary>
    /// Translate the ViewerObject.
    /// </summary>
    Move = 6,
    /// <summary>
    /// Push or pull from the ViewerObject.
    /// </summary>
    PushPull = 7,
    /// <summary>
    /// Rotate the ViewerObject.
    /// </summary>
    Rotate = 8,
    /// <summary>
    /// Rotate directions
    /// </summary>
    RotateDirectionModes = 9,
    /// <summary>
    /// Scale the ViewerObject.
    /// </summary>
    Scale = 10,
    /// <summary>
    /// Scale the ViewerObject uniformly.
    /// </summary>
    ScaleUniformOnly = 11,
    /// <summary>
    /// Scale the ViewerObject anisotropic.
    /// </summary>
    ScaleAnisotrop = 12,
    /// <summary>
    /// Scale the ViewerObject uniformly or anisotropic - dependent on wether scaling in a direction is allowed.
    /// </summary>
    ScaleWithDirectionModes = 13,
    /// <summary>
    /// Add or remove material by dragging with mouse.
    /// </summary>
    AddRemoveMaterial = 14,
    /// <summary>
    /// Composite freeform similar to similar to AddRemoveMaterial, but uses Shift to switch from Smooth to Flatten
    /// </summary>
    SmoothFlatten = 15,
    /// <summary>
    /// Move, Rotate, and Scale.
    /// </summary>
    MoveRotateScale = 16,
    /// <summary>
    /// Move And Rotate.
    /// </summary>
    MoveRotate = 17,
    /// <summary>
    /// Move or Rotate by holding shift down when starting mouse button down.
    /// </summary>
    MoveRotateWithShift = 18,
    /// <summary>
    /// Move or Rotate as IntersectionPointBrush.
    /// </summary>
    MoveRotateDirectionModes = 19,
    /// <summary>
    /// Deformationweight brush
    /// </summary>
    DeformationWeightBrush = 20,
    /// <summary>
    /// Deformationweight brush active and passive.
    /// </summary>
    DeformationWeightPassiveBrush = 21,
    /// <summary>
    /// Deformationweight brush but only active.
    /// </summary>
    DeformationWeightActiveBrush = 22,
    /// <summary>
    /// No texture modification, only editing texture values.
    /// </summary>
    DeformationWeightStaticBrush = 23,
    /// <summary>
    /// Same as DeformationWeight Brush but with texture resalization (effectively providing a different drawing scheme
    /// </summary>
    DeformationWeightBrush_Texture1D = 24,
    /// <summary>
    /// Will freeform Subdivide faces or collapse edges in a mesh, automatically decides to do either.
    /// </summary>
    SubdivideCollapse = 25,
    /// <summary>
    /// Makes a user defined selection of vertices hard in camera direction.
    /// Shift reduces hardness.
    /// Ctrl increases waxhardness.
    /// </summary>
    VertexColorHardBrush = 26,
};
