using System;

namespace VelneBex
{
    /// <summary>
    /// OnVisualizeDistancesChangedEvent.
    /// </summary>
    [Serializable]
    public delegate void VelneBex_OnVisualizeDistancesChangedEvent(ViewerObject objThatChanged);
}
