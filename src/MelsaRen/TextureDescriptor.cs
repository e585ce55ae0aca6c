using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// A texture slot of a mesh (IMesh.GetTextureSlot, ids 0 to 3): the texture it holds (one hold
    /// counted on it), whether it is enabled, whether each texture coordinate (s, t, r) is clamped
    /// to the edge rather than repeated, the material mode and colour the texture is combined
    /// with, and the renderer it is associated with (its GPU copy, which the renderer stand-in
    /// only records). The managed side only holds pointers to it and never looks inside.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct TextureDescriptor
    {
        internal Texture* m_Texture;
        internal Renderer* m_Renderer;
        internal int m_MaterialMode;
        internal uint m_MaterialColor;
        internal byte m_Enabled;
        internal fixed byte m_Clamp[3];
    }
}
