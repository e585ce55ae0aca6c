/*
 * Declares an 8-byte sequential value type whose single long field fills its whole size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    unsafe struct DebugInfoObjectFactory
    {
        long arlm;
    }
}
