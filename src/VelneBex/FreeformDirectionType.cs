/*
 * Positive codes name directions and negative codes name plane normals; Local is ±1, Global ±2.
 */
namespace VelneBex;

public enum FreeformDirectionType
{
    Ignore = 0,
    LocalDirection = 1,
    GlobalDirection = 2,
    LocalPlaneNormal = -1,
    GlobalPlaneNormal = -2
};
