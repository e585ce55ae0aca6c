using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// Native texture description of the renderer; the managed side only holds pointers to it and
    /// never looks inside.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TextureDescriptor
    {
        private long handle;
    }
}
