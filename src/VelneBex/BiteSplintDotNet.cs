/*
 * Overload that forwards to the three-argument extractBiteSplintBottom with null as the third
 * argument.
 */
namespace VelneBex;

public partial class BiteSplintDotNet
{
	public static ViewerObject extractBiteSplintBottom(ViewerObject mergedObj, FeatureLabel marginFeatureLabel)
	{
		return extractBiteSplintBottom(mergedObj, marginFeatureLabel, null);
	}
}
