using System.Runtime.InteropServices;

/// <summary>
/// The Module1 texture functions that ViewerObject's texture configuration calls (no readable
/// name anywhere). Textures come with the issue named in the exceptions.
/// </summary>
internal partial class Module1
{
    const string TexturesIssue = "Mesh primitives, saving meshes, mesh copy/merge/extract, textures, markers";

    /// <summary>
    /// The texture slot textureID of mesh.
    /// </summary>
    internal static unsafe MelsaRen.TextureDescriptor* amlk(MelsaRen.IMesh* mesh, int textureID)
    {
        throw new System.NotImplementedException(TexturesIssue);
    }

    /// <summary>
    /// Whether texture coordinate iTextureCoord of the slot is clamped.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool anno(MelsaRen.TextureDescriptor* texture, int iTextureCoord)
    {
        throw new System.NotImplementedException(TexturesIssue);
    }

    /// <summary>
    /// Associates the texture slot with the renderer (its GPU copy).
    /// </summary>
    internal static unsafe void aoje(MelsaRen.Renderer* renderer, MelsaRen.TextureDescriptor* texture)
    {
        throw new System.NotImplementedException(TexturesIssue);
    }
}
