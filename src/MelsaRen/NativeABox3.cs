using System.Runtime.InteropServices;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// The engine's axis-aligned box: the minimum corner, then the maximum corner, in doubles (an
    /// empty box has a minimum above its maximum, as ABox3 does).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeABox3
    {
        public Vec3 Min;
        public Vec3 Max;
    }
}
