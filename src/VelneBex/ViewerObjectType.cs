using System;

namespace VelneBex
{
    /// <summary>
    /// What a viewer object stands for, as flags: a name may carry several kinds ("Tooth Pontic"
    /// gives Tooth | Pontic). Undefined and None are both 0, so they match no kind when masked;
    /// Any holds every kind bit, so it matches every typed object. Invalid is kept out of Any.
    /// </summary>
    [Flags]
    public enum ViewerObjectType
    {
        Undefined = 0,
        None = 0,
        Tooth = 0x1,
        ToothSet = 0x2,
        PreparationMargin = 0x4,
        RestorationPart = 0x8,
        Coping = 0x10,
        Marker = 0x20,
        Pontic = 0x40,
        Gingiva = 0x80,
        Internal = 0x100,
        Any = 0x1FF,
        Invalid = 0x40000000,
    }
}
