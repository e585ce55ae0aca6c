using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MelsaRen;

/// <summary>
/// The engine's texture functions: the texture slots of meshes (Mesh_GetTextureSlot and the
/// TextureSlot_* functions that ViewerObject's texture configuration calls), textures made from
/// bitmaps and image files and given back as bitmaps, and the 1D colour-scale textures. Colours
/// are ARGB (alpha in the top byte), as System.Drawing.Color.ToArgb gives them. A texture made
/// here is held by its caller, who gives it back with Texture_Release.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Texels of the false-colour 1D textures: the two ends (the colours for values below and
    /// above the range) and the scale between them.
    /// </summary>
    internal const int FalseColorTextureWidth = 256;

    /// <summary>
    /// The texture slot textureID (0 to 3) of mesh; null for another id or a null mesh.
    /// </summary>
    internal static unsafe TextureDescriptor* Mesh_GetTextureSlot(IMesh* mesh, int textureID)
    {
        return mesh == null ? null : mesh->GetTextureSlot(textureID);
    }

    /// <summary>
    /// Whether texture coordinate iTextureCoord (0 s, 1 t, 2 r) of the slot is clamped to the
    /// edge; false for another coordinate or a null slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TextureSlot_IsClamped(TextureDescriptor* texture, int iTextureCoord)
    {
        if (texture == null || iTextureCoord < 0 || iTextureCoord > 2)
        {
            return false;
        }
        return texture->m_Clamp[iTextureCoord] != 0;
    }

    /// <summary>
    /// Associates the texture slot with the renderer (its GPU copy); the renderer stand-in keeps
    /// only the association. A null slot does nothing.
    /// </summary>
    internal static unsafe void TextureSlot_SetRenderer(Renderer* renderer, TextureDescriptor* texture)
    {
        if (texture != null)
        {
            texture->m_Renderer = renderer;
        }
    }

    internal static unsafe Renderer* TextureSlot_GetRenderer(TextureDescriptor* slot)
    {
        return slot == null ? null : slot->m_Renderer;
    }

    /// <summary>
    /// Puts texture (null for none) into the slot and enables or disables the slot. The slot
    /// holds the texture (one hold) and gives back the one it held. A 1D texture is clamped in
    /// every coordinate, so values beyond its range take its end colours; an image repeats.
    /// False for a null slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TextureSlot_SetTexture(TextureDescriptor* slot, Texture* texture, [MarshalAs(UnmanagedType.U1)] bool enabled)
    {
        if (slot == null)
        {
            return false;
        }
        if (slot->m_Texture != texture)
        {
            Texture.AddRef(texture);
            Texture.Release(slot->m_Texture);
            slot->m_Texture = texture;
        }
        byte clamp = texture != null && texture->m_Dimension == 1 ? (byte)1 : (byte)0;
        for (int i = 0; i < 3; i++)
        {
            slot->m_Clamp[i] = clamp;
        }
        slot->m_Enabled = enabled ? (byte)1 : (byte)0;
        return true;
    }

    /// <summary>
    /// The texture of the slot; null for none or a null slot.
    /// </summary>
    internal static unsafe Texture* TextureSlot_GetTexture(TextureDescriptor* slot)
    {
        return slot == null ? null : slot->m_Texture;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TextureSlot_IsEnabled(TextureDescriptor* slot)
    {
        return slot != null && slot->m_Enabled != 0;
    }

    internal static unsafe void TextureSlot_SetEnabled(TextureDescriptor* slot, [MarshalAs(UnmanagedType.U1)] bool enabled)
    {
        if (slot != null)
        {
            slot->m_Enabled = enabled ? (byte)1 : (byte)0;
        }
    }

    /// <summary>
    /// Gives the slot the clamping and material of source (SetTexture's descriptor argument);
    /// texture, enabled state and renderer stay. Null for either does nothing.
    /// </summary>
    internal static unsafe void TextureSlot_CopyConfigurationFrom(TextureDescriptor* slot, TextureDescriptor* source)
    {
        if (slot == null || source == null || slot == source)
        {
            return;
        }
        for (int i = 0; i < 3; i++)
        {
            slot->m_Clamp[i] = source->m_Clamp[i];
        }
        slot->m_MaterialMode = source->m_MaterialMode;
        slot->m_MaterialColor = source->m_MaterialColor;
    }

    /// <summary>
    /// The material mode (TextureMaterialMode's number) and colour the slot's texture is combined
    /// with.
    /// </summary>
    internal static unsafe void TextureSlot_SetMaterialMode(TextureDescriptor* slot, int mode, uint materialColorArgb)
    {
        if (slot != null)
        {
            slot->m_MaterialMode = mode;
            slot->m_MaterialColor = materialColorArgb;
        }
    }

    internal static unsafe int TextureSlot_GetMaterialMode(TextureDescriptor* slot)
    {
        return slot == null ? 0 : slot->m_MaterialMode;
    }

    internal static unsafe uint TextureSlot_GetMaterialColor(TextureDescriptor* slot)
    {
        return slot == null ? 0xFFFFFFFFu : slot->m_MaterialColor;
    }

    /// <summary>
    /// A texture with the pixels of bitmap; with flipY its rows are stored bottom row first (so
    /// texture coordinate t = 0 lies at the image's bottom), and FlippedVerticallyOnImport says
    /// so. Without useAlphaChannel the texture has no alpha channel and every pixel is opaque.
    /// Null for a null bitmap.
    /// </summary>
    internal static unsafe Texture* Texture_CreateFromBitmap(Bitmap bitmap, [MarshalAs(UnmanagedType.U1)] bool useAlphaChannel, [MarshalAs(UnmanagedType.U1)] bool flipY)
    {
        if (bitmap == null)
        {
            return null;
        }
        int w = bitmap.Width, h = bitmap.Height;
        Texture* t = Texture.Create(w, h, useAlphaChannel);
        BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        try
        {
            for (int y = 0; y < h; y++)
            {
                uint* row = (uint*)((byte*)data.Scan0 + (long)y * data.Stride);
                uint* dst = t->m_Pixels + (long)(flipY ? h - 1 - y : y) * w;
                for (int x = 0; x < w; x++)
                {
                    dst[x] = useAlphaChannel ? row[x] : (row[x] | 0xFF000000u);
                }
            }
        }
        finally
        {
            bitmap.UnlockBits(data);
        }
        t->m_FlippedVerticallyOnImport = flipY ? (byte)1 : (byte)0;
        return t;
    }

    /// <summary>
    /// A cube-map texture: its six faces (null faces stay transparent) stacked top to bottom in
    /// one image of six times the first face's height, each face scaled to the first face's size;
    /// its dimension is 3. Null when no face is given.
    /// </summary>
    internal static unsafe Texture* Texture_CreateCubeMap(Bitmap[] faces)
    {
        Bitmap first = faces == null ? null : System.Array.Find(faces, face => face != null);
        if (first == null)
        {
            return null;
        }
        int w = first.Width, h = first.Height;
        using (var strip = new Bitmap(w, 6 * h, PixelFormat.Format32bppArgb))
        {
            using (Graphics g = Graphics.FromImage(strip))
            {
                for (int i = 0; i < 6 && i < faces.Length; i++)
                {
                    if (faces[i] != null)
                    {
                        g.DrawImage(faces[i], new Rectangle(0, i * h, w, h));
                    }
                }
            }
            Texture* t = Texture_CreateFromBitmap(strip, true, false);
            t->m_Dimension = 3;
            return t;
        }
    }

    /// <summary>
    /// A texture from an image file (any format System.Drawing decodes), flipped on import as
    /// with Texture_CreateFromBitmap's flipY; it keeps the file's bytes and extension. Null when
    /// the file cannot be read or decoded.
    /// </summary>
    internal static unsafe Texture* Texture_LoadFromFile(string fileName, [MarshalAs(UnmanagedType.U1)] bool useAlphaChannel)
    {
        byte[] bytes;
        Image image;
        try
        {
            bytes = System.IO.File.ReadAllBytes(fileName);
            // The stream stays open: an image reads from it while it lives.
            image = Image.FromStream(new System.IO.MemoryStream(bytes));
        }
        catch (System.Exception e) when (e is System.IO.IOException || e is System.ArgumentException || e is System.UnauthorizedAccessException || e is System.NotSupportedException || e is System.Runtime.InteropServices.ExternalException)
        {
            return null;
        }
        // A bitmap's decoded pixels are taken as they are (drawing them anew would change
        // semi-transparent colours); only a metafile is drawn into a bitmap.
        using (image)
        using (Bitmap bitmap = image as Bitmap ?? new Bitmap(image))
        {
            Texture* t = Texture_CreateFromBitmap(bitmap, useAlphaChannel, true);
            t->SetOriginalFile(bytes, System.IO.Path.GetExtension(fileName));
            return t;
        }
    }

    /// <summary>
    /// A 32-bit ARGB bitmap of the texture's pixels (a 1D texture as one row); with flipY the
    /// texture's last row becomes the bitmap's first, which undoes a flip on import. Null for a
    /// null texture.
    /// </summary>
    internal static unsafe Bitmap Texture_SaveToBitmap(Texture* texture, [MarshalAs(UnmanagedType.U1)] bool flipY)
    {
        if (texture == null)
        {
            return null;
        }
        int w = texture->m_Width, h = texture->m_Height;
        Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
        BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        try
        {
            for (int y = 0; y < h; y++)
            {
                uint* row = (uint*)((byte*)data.Scan0 + (long)y * data.Stride);
                uint* src = texture->m_Pixels + (long)(flipY ? h - 1 - y : y) * w;
                for (int x = 0; x < w; x++)
                {
                    row[x] = src[x];
                }
            }
        }
        finally
        {
            bitmap.UnlockBits(data);
        }
        return bitmap;
    }

    /// <summary>
    /// The image file's bytes (empty when the texture did not come from a file, or for null).
    /// </summary>
    internal static unsafe byte[] Texture_GetOriginalDataBlob(Texture* texture)
    {
        return texture == null ? new byte[0] : texture->GetOriginalData();
    }

    internal static unsafe string Texture_GetOriginalFileExtension(Texture* texture)
    {
        return texture == null ? string.Empty : texture->GetOriginalFileExtension();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Texture_IsFlippedVerticallyOnImport(Texture* texture)
    {
        return texture != null && texture->IsFlippedVerticallyOnImport();
    }

    /// <summary>
    /// Gives back the caller's hold on the texture (every Texture_Create* and Texture_LoadFromFile
    /// gives its caller one); the texture lives on while a mesh texture slot holds it. Null does
    /// nothing.
    /// </summary>
    internal static unsafe void Texture_Release(Texture* texture)
    {
        Texture.Release(texture);
    }

    /// <summary>
    /// The standard false-colour scale as a 1D texture of FalseColorTextureWidth texels: blue,
    /// cyan, green, yellow, red from low to high values (withoutGreen: blue, cyan, yellow, red),
    /// reversed with invertedColors. The first texel is colorMin and the last colorMax, the
    /// colours for values below and above the range; a fully transparent colorMin or colorMax
    /// (alpha 0) stands for the default, the scale's own end colour. rangeMin and rangeMax are
    /// the values the scale spans (NaN: given where the texture is used).
    /// </summary>
    internal static unsafe Texture* Texture_CreateFalseColor1D([MarshalAs(UnmanagedType.U1)] bool invertedColors, uint colorMin, uint colorMax,
        [MarshalAs(UnmanagedType.U1)] bool withoutGreen, [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel, double rangeMin, double rangeMax)
    {
        uint[] stops = withoutGreen
            ? new uint[] { 0xFF0000FFu, 0xFF00FFFFu, 0xFFFFFF00u, 0xFFFF0000u }
            : new uint[] { 0xFF0000FFu, 0xFF00FFFFu, 0xFF00FF00u, 0xFFFFFF00u, 0xFFFF0000u };
        if (invertedColors)
        {
            System.Array.Reverse(stops);
        }
        Texture* t = Texture.Create(FalseColorTextureWidth, 1, textureWithAlphaChannel);
        FillScale(t, 1, FalseColorTextureWidth - 2, stops);
        t->SetPixel(0, 0, (colorMin >> 24) == 0 ? stops[0] : colorMin);
        t->SetPixel(FalseColorTextureWidth - 1, 0, (colorMax >> 24) == 0 ? stops[stops.Length - 1] : colorMax);
        t->m_RangeMin = rangeMin;
        t->m_RangeMax = rangeMax;
        return t;
    }

    /// <summary>
    /// A 1D texture of two texels, color1 and color2.
    /// </summary>
    internal static unsafe Texture* Texture_CreateTwoColor1D(uint color1, uint color2, [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel)
    {
        return Texture_CreateDiscreteColor1D(new[] { color1, color2 }, textureWithAlphaChannel);
    }

    /// <summary>
    /// A two-sided 1D scale of FalseColorTextureWidth texels around its middle (value 0):
    /// colorBelow at the low end blending into colorZero in the middle and on into colorAbove at
    /// the high end; the first and last texels are colorMin and colorMax, a transparent one
    /// standing for colorBelow or colorAbove.
    /// </summary>
    internal static unsafe Texture* Texture_CreateFalseColor1DTwoSided(uint colorBelow, uint colorZero, uint colorAbove, uint colorMin, uint colorMax,
        [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel)
    {
        Texture* t = Texture.Create(FalseColorTextureWidth, 1, textureWithAlphaChannel);
        FillScale(t, 1, FalseColorTextureWidth - 2, new[] { colorBelow, colorZero, colorAbove });
        t->SetPixel(0, 0, (colorMin >> 24) == 0 ? colorBelow : colorMin);
        t->SetPixel(FalseColorTextureWidth - 1, 0, (colorMax >> 24) == 0 ? colorAbove : colorMax);
        return t;
    }

    /// <summary>
    /// A 1D texture of one texel for each colour, in order; null for no colours.
    /// </summary>
    internal static unsafe Texture* Texture_CreateDiscreteColor1D(uint[] colors, [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel)
    {
        if (colors == null || colors.Length == 0)
        {
            return null;
        }
        Texture* t = Texture.Create(colors.Length, 1, textureWithAlphaChannel);
        for (int i = 0; i < colors.Length; i++)
        {
            t->SetPixel(i, 0, colors[i]);
        }
        return t;
    }

    /// <summary>
    /// Texels first..first+count-1 of row 0: the colours of stops spread evenly over them, the
    /// first stop at the first texel and the last at the last, linear (per channel) between.
    /// </summary>
    private static unsafe void FillScale(Texture* t, int first, int count, uint[] stops)
    {
        for (int i = 0; i < count; i++)
        {
            double s = count == 1 ? 0.0 : (double)i * (stops.Length - 1) / (count - 1);
            int k = System.Math.Min((int)s, stops.Length - 2);
            double f = s - k;
            uint color = 0;
            for (int shift = 0; shift < 32; shift += 8)
            {
                double a = (stops[k] >> shift) & 255u, b = (stops[k + 1] >> shift) & 255u;
                color |= (uint)System.Math.Round(a + (b - a) * f) << shift;
            }
            t->SetPixel(first + i, 0, color);
        }
    }
}
