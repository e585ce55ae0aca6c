namespace VelneBex;

/// <summary>
/// Describes the kind of preparation margin.
/// </summary>
public enum PreparationMarginType
{
    /// <summary>
    /// Members come in groups of ten: 0 to 2, 10 to 12 and 20 to 22. Each CADData member is its
    /// base member plus 20.
    /// </summary>
    Ridges_Or_Furrows = 0,
    Ridges = 1,
    Furrows = 2,
    CrownOrCoping = 10,
    InlayOrOnlayOrVeneer = 11,
    EmergenceProfile = 12,
    CADDataRidges_Or_Furrows = 20,
    CADDataRidges = 21,
    CADDataFurrows = 22
};
