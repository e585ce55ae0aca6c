namespace MelsaRen
{
    /// <summary>
    /// The texture slots of a mesh: TextureSlotCount descriptors in engine memory, made on first
    /// use.
    /// </summary>
    public unsafe partial struct IMesh
    {
        internal const int TextureSlotCount = 4;

        internal TextureDescriptor* m_TextureSlots;

        /// <summary>
        /// Slot textureID (0 to TextureSlotCount - 1); null for any other id. A new slot holds no
        /// texture, is disabled, repeats its coordinates, and has material mode 0 and opaque white.
        /// </summary>
        public TextureDescriptor* GetTextureSlot(int textureID)
        {
            if (textureID < 0 || textureID >= TextureSlotCount)
            {
                return null;
            }
            if (m_TextureSlots == null)
            {
                m_TextureSlots = (TextureDescriptor*)Module1.my_malloc((ulong)(TextureSlotCount * sizeof(TextureDescriptor)));
                for (int i = 0; i < TextureSlotCount; i++)
                {
                    m_TextureSlots[i] = default(TextureDescriptor);
                    m_TextureSlots[i].m_MaterialColor = 0xFFFFFFFFu;
                }
            }
            return m_TextureSlots + textureID;
        }

        /// <summary>
        /// Releases the textures of the slots and frees them; for IMesh.Delete.
        /// </summary>
        internal void DeleteTextureSlots()
        {
            if (m_TextureSlots == null)
            {
                return;
            }
            for (int i = 0; i < TextureSlotCount; i++)
            {
                Texture.Release(m_TextureSlots[i].m_Texture);
            }
            Module1.my_free(m_TextureSlots);
            m_TextureSlots = null;
        }
    }
}
