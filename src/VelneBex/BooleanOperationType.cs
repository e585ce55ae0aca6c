using System;

namespace VelneBex;

/// <summary>
/// Boolean operations.
/// </summary>
public enum BooleanOperationType
{
    /// <summary>
    /// Union
    /// </summary>
    Union = 0,
    /// <summary>
    /// Intersection
    /// </summary>
    Intersection = 1,
    /// <summary>
    /// Difference
    /// </summary>
    Difference = 2,
};
