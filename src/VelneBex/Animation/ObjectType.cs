namespace VelneBex.Animation;

/// <summary>
/// Which kind of target a TrackIdentifier names.
/// </summary>
public enum ObjectType
{
    VIEWER = 0,
    VIEWER_OBJECT = 1,
}
