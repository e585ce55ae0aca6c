namespace VelneBex;
/// <summary>
/// GeodesicAndCurvature has no explicit value and becomes 1.
/// </summary>
public enum FreeformBrushType
{
    /// <summary> Euclidian distances. </summary>
    Euclidian = 0,
    /// <summary> Uses the geodesic and curvature distance with the intersection point as center. </summary>
    GeodesicAndCurvature
};
