using System;

namespace VelneBex;

/// <summary> EventHandling
/// Describes event types for our DrawInterface (where user can set new curve nodes)
/// </summary>
public enum ControlPointEventType
{
    /// <summary>
    /// Members have no explicit values and number 0 to 8 in declaration order. Inserting or
    /// reordering one shifts every later value and breaks any code that stores or compares them as
    /// integers.
    /// </summary>
    ControlPointEventType_PointAdded,
    ControlPointEventType_PointDeleted,
    ControlPointEventType_PointMoved,
    ControlPointEventType_PointDown,
    ControlPointEventType_PointUp,
    ControlPointEventType_PointClicked,
    ControlPointEventType_PointDoubleClicked,
    ControlPointEventType_PointSet,
    ControlPointEventType_PointTypeSet,
};

/// <summary>
/// OnSplineCurveDrawingInterfaceAddControlPoint EventHandler.
/// </summary>
[Serializable]
public delegate void OnSplineCurveDrawingInterfaceAddControlPointEvent(SplineCurveDrawingInterface drawInterface, int controlPointID, Vec3 position, bool beforePointWasSet, ref bool doNotSetThisPoint);

/// <summary>
/// OnSplineCurveDrawingInterfaceChangedControlPoint EventHandler.
/// </summary>
[Serializable]
public delegate void OnSplineCurveDrawingInterfaceChangedControlPointEvent(SplineCurveDrawingInterface drawInterface, int controlPointID, ControlPointEventType eventType);
