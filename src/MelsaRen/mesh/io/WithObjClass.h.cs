using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MelsaRen.mesh.io
{
/// <summary>
/// Native scope type; the nested option structs expose only their byte sizes, 104 and 160.
/// </summary>
[NativeCppClass]
unsafe struct MeshFileIO
{
[NativeCppClass]
[CLSCompliant(false)]
[StructLayout(LayoutKind.Sequential, Size = 104)]
public struct LoadOptions
{
	long aqxe;
}

[NativeCppClass]
[CLSCompliant(false)]
[StructLayout(LayoutKind.Sequential, Size = 160)]
public struct SaveOptions
{
	long aqxf;
}
}
/// <summary>
/// The engine's mesh file formats, numbered as VelneBex.MeshFileFormat; 0 asks the engine to
/// deduce the format from the file or the mesh itself.
/// </summary>
public enum MeshFileFormat
{
	DeduceFromFile = 0,
	STL_BINARY = 1,
	STL_ASCII = 2,
	OFF_BINARY = 3,
	OFF_ASCII = 4,
	OFF_BINARY_EXTENDED = 5,
	PointList = 6,
	OBJ_ASCII = 8,
	WRL_ASCII = 10,
	XYZ_ASCII = 12,
	PLY_BINARY = 13,
	ASC_ASCII = 18,
	CURVE_ASCII = 20,
	XYZ_WITH_NORMALS_ASCII = 26,
	PLY_ASCII = 28,
	OFF_BINARY_EXTENDED_WITH_META_DATA = 35,
}
}
