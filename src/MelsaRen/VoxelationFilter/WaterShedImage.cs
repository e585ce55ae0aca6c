/*
 * Declares a 304-byte sequential value type; its single long field covers only the first 8 bytes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MelsaRen.VoxelationFilter;

[NativeCppClass]
[CLSCompliant(false)]
[StructLayout(LayoutKind.Sequential, Size = 304)]
[UnsafeValueType]
public struct WaterShedImage
{
    long arpc;
}
