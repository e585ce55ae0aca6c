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
}
}
