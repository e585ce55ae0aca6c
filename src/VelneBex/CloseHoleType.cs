namespace VelneBex;

/// <summary>
/// Some algorithms for hole closings.
/// </summary>
public enum CloseHoleType
{
    /// <summary>
    /// Defaulttype: currently AdvancingFront
    /// </summary>
    Default = 0,
    /// <summary>
    /// Append new triangles for all boundary edge loops. New vertices are created
    /// </summary>
    AppendTriangles,
    /// <summary>
    /// Retriangulate the boundary edges using the center of the boundary edges loop as new vertex. Edges are used as lines.
    /// </summary>
    Retriangulation,
    /// <summary>
    /// Repair holes by advancing front method
    /// </summary>
    AdvancingFront,
    /// <summary>
    /// Repair holes by fan method
    /// </summary>
    Fan,
    /// <summary>
    /// Repair holes by advancing front method using a Polygon processor 
    /// </summary>
    Polygon2D,
    /// <summary>
    /// Repair holes by curvature based advancing front method
    /// </summary>
    AdvancingFrontCurvatureBased
};
