using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// One 8-bit-per-channel colour, 4 bytes in memory (the size the engine's colour arrays
    /// allocate per element); pixel buffers are handed over as arrays of it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct ColorRGBA
    {
        public byte r, g, b, a;
    }
}
