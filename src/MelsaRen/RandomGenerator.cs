using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// Native random generator state of the renderer; the managed side only holds pointers to it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RandomGenerator
    {
        private ulong state;
    }
}
