/*
 * Declares geometry operations on VelneBex viewer objects: merging, extracting, border appending,
 * region selection, blocking out and marker stitching. Several of them take a Vec3 direction or
 * axis.
 */
using System.Runtime.InteropServices;

public interface IEndoCrownService
{
	VelneBex.ViewerObject mergePostAndCore(VelneBex.ViewerObject core, VelneBex.ViewerObject post, VelneBex.Vec3 insertionDir);

	VelneBex.RetVal extractCrownPreparation(VelneBex.ViewerObject postAndCore, VelneBex.ViewerObject inout_preparation);

	VelneBex.RetVal appendBottomBorder(VelneBex.ViewerObject bottom, VelneBex.Vec3 axisInsertion, float height, float minDist);

	VelneBex.ViewerObject UnsegmentedAroundPostCavity(VelneBex.ViewerObject unsegmented, VelneBex.ViewerObject cavity, float region);

	/// <summary>
	/// Has no return value, so any result can only come back through the passed objects.
	/// </summary>
	void BlockOutPostAndCore(VelneBex.ViewerObject inout_postAndCore, VelneBex.ViewerObject postBottom, VelneBex.Vec3 axis, int IgnoreTheseFeatureLabels);

	/// <summary>
	/// MarshalAs U1 marshals the flag as a one-byte value for unmanaged calls.
	/// </summary>
	VelneBex.RetVal StitchMarkerIntoScandata(VelneBex.ViewerObject inout_scanData, VelneBex.ViewerObject markerGeometry, VelneBex.Vec3 axisOcclusal, [MarshalAs(UnmanagedType.U1)] bool useOldMarkerSubtraction);

	/// <summary>
	/// Same operation without the marker-subtraction flag.
	/// </summary>
	VelneBex.RetVal StitchMarkerIntoScandata(VelneBex.ViewerObject inout_scanData, VelneBex.ViewerObject markerGeometry, VelneBex.Vec3 axisOcclusal);
}
