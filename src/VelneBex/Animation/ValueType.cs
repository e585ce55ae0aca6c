namespace VelneBex.Animation;

/// <summary>
/// Which value of the target a track animates.
/// </summary>
public enum ValueType
{
    MATRIX = 0,
}
