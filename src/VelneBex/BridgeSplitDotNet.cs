/*
 * Declares BridgeSplitDotNet as implementing IBridgeSplitDotNet, with an empty body.
 */
namespace VelneBex;

public class BridgeSplitDotNet : IBridgeSplitDotNet
{
}
