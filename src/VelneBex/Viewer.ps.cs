using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace VelneBex
{
    /// <summary>
    /// Indexing all available shortCut keypress/releases for Viewer::SendShortcut(...)
    /// </summary>
    public enum InputDeviceEventType
    {
        /// <summary>
        /// Virtual Keys(normal keyboard input).
        /// </summary>
        VK = 0,

        /// <summary>
        /// Members after this one have no explicit values and count up from 1: DEFAULT_VIEW is 2
        /// and VIEW_LEFT is 3. Reordering shifts every later value.
        /// </summary>
        CENTER_PIVOT = 1,
        DEFAULT_VIEW,
        /// <summary>
        /// View to left side of mouth.
        /// </summary>
        VIEW_LEFT,
        /// <summary>
        /// View to right side of mouth.
        /// </summary>
        VIEW_RIGHT,
        /// <summary>
        /// View from upper face to mouth.
        /// </summary>
        VIEW_FRONT,
        VIEW_BACK,
        VIEW_TOP,
        VIEW_BOTTOM,
        FIT_VIEW,
        INCREASE_3DMOUSE_ROTATION_SENSIVITY,
        DECREASE_3DMOUSE_ROTATION_SENSIVITY,
        INCREASE_3DMOUSE_TRANSLATION_SENSIVITY,
        DECREASE_3DMOUSE_TRANSLATION_SENSIVITY,
        /// <summary>
        /// Implicit value 14. START_SPACERULER follows as 15 and START_DISTANCETOANTAGONIST as 16.
        /// </summary>
        TOGGLE_3DMOUSE_ROTATION_ENABLED_DISABLED,
        /// <summary>
        /// Start SpaceRuler or cancel current command.
        /// </summary>
        START_SPACERULER,
        /// <summary>
        /// Start DistanceOfPrepSurface or AntagonistDistance or cancel current command.
        /// </summary>
        START_DISTANCETOANTAGONIST,
    };
}
