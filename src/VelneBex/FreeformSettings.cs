using System;

namespace VelneBex
{
    /// <summary>
    /// What a drag on a freeform object does (Viewer.FreeformSettings): the freeform type, and
    /// whether the movement stays fixed to the first object the drag began on.
    /// </summary>
    [Serializable]
    public struct FreeformSettings
    {
        public FreeformType type;

        public bool FixedToFirstObject;
    }
}
