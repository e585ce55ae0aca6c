/*
 * Frames stored under identifiers, as Animation.FramesAt fills one per track.
 */
namespace VelneBex.Animation;

public class FrameSet : IdentifierSet<Frame>
{
}
