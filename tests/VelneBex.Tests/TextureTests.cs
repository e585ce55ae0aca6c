using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MelsaRen;
using Xunit;

namespace VelneBex.Tests
{
    public unsafe class TextureTests
    {
        static Bitmap Sample()
        {
            var bmp = new Bitmap(3, 2, PixelFormat.Format32bppArgb);
            bmp.SetPixel(0, 0, Color.FromArgb(255, 10, 20, 30));
            bmp.SetPixel(2, 0, Color.FromArgb(128, 200, 0, 0));
            bmp.SetPixel(1, 1, Color.FromArgb(255, 0, 0, 255));
            return bmp;
        }

        [Fact]
        public void BitmapRoundTripGivesTheSamePixels()
        {
            using (Bitmap bmp = Sample())
            {
                Texture* t = Module1.Texture_CreateFromBitmap(bmp, true, true);
                Assert.Equal(2, t->GetDimension());
                Assert.True(Module1.Texture_IsFlippedVerticallyOnImport(t));
                Assert.Equal((uint)bmp.GetPixel(1, 1).ToArgb(), t->GetPixel(1, 0)); // bottom row first
                using (Bitmap back = Module1.Texture_SaveToBitmap(t, true))
                {
                    for (int y = 0; y < 2; y++)
                        for (int x = 0; x < 3; x++)
                            Assert.Equal(bmp.GetPixel(x, y).ToArgb(), back.GetPixel(x, y).ToArgb());
                }
                Assert.Empty(Module1.Texture_GetOriginalDataBlob(t));
                Module1.Texture_Release(t);

                // Without alpha channel every pixel comes back opaque.
                t = Module1.Texture_CreateFromBitmap(bmp, false, false);
                Assert.Equal(Color.FromArgb(255, 200, 0, 0).ToArgb(), (int)t->GetPixel(2, 0));
                Module1.Texture_Release(t);
            }
            Assert.True(Module1.Texture_CreateFromBitmap(null, true, false) == null);
        }

        [Fact]
        public void LoadFromFileKeepsOriginalData()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            try
            {
                using (Bitmap bmp = Sample())
                    bmp.Save(file, ImageFormat.Png);
                Texture* t = Module1.Texture_LoadFromFile(file, true);
                Assert.Equal(File.ReadAllBytes(file), Module1.Texture_GetOriginalDataBlob(t));
                Assert.Equal(".png", Module1.Texture_GetOriginalFileExtension(t));
                Assert.True(Module1.Texture_IsFlippedVerticallyOnImport(t));
                Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), (int)t->GetPixel(0, 1));
                Module1.Texture_Release(t);
                File.WriteAllText(file, "not an image");
                Assert.True(Module1.Texture_LoadFromFile(file, true) == null);
                Assert.True(Module1.Texture_LoadFromFile(file + ".missing", true) == null);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void OneDimensionalScales()
        {
            Texture* t = Module1.Texture_CreateFalseColor1D(false, 0u, 0xFF808080u, false, false, -1, 2);
            Assert.Equal(1, t->GetDimension());
            Assert.Equal(Module1.FalseColorTextureWidth, t->GetWidth());
            Assert.Equal(0xFF0000FFu, t->GetPixel(0, 0));  // transparent colorMin: the scale's blue
            Assert.Equal(0xFF0000FFu, t->GetPixel(1, 0));
            Assert.Equal(0xFFFF0000u, t->GetPixel(254, 0));
            Assert.Equal(0xFF808080u, t->GetPixel(255, 0));
            Assert.Equal(-1.0, t->m_RangeMin);
            Module1.Texture_Release(t);
            t = Module1.Texture_CreateFalseColor1D(true, 0u, 0u, true, false, double.NaN, double.NaN);
            Assert.Equal(0xFFFF0000u, t->GetPixel(1, 0));
            for (int x = 0; x < t->GetWidth(); x++)
                Assert.False(t->GetPixel(x, 0) == 0xFF00FF00u);
            Module1.Texture_Release(t);

            t = Module1.Texture_CreateFalseColor1DTwoSided(0xFF0000FFu, 0xFFFFFFFFu, 0xFFFF0000u, 0u, 0xFF000000u, true);
            Assert.Equal(0xFF0000FFu, t->GetPixel(0, 0));
            Assert.Equal(0xFF000000u, t->GetPixel(255, 0));
            Assert.Equal(0xFFFEFEFFu, t->GetPixel(127, 0)); // white lies between texels 127 and 128
            Assert.Equal(0xFFFFFEFEu, t->GetPixel(128, 0));
            Module1.Texture_Release(t);

            t = Module1.Texture_CreateTwoColor1D(0x80FF0000u, 0xFF00FF00u, false);
            Assert.Equal(2, t->GetWidth());
            Assert.Equal(0xFFFF0000u, t->GetPixel(0, 0)); // no alpha channel: opaque
            Module1.Texture_Release(t);
            t = Module1.Texture_CreateDiscreteColor1D(new[] { 1u, 0x80000002u, 3u }, true);
            Assert.Equal(0x80000002u, t->GetPixel(1, 0));
            Module1.Texture_Release(t);
            Assert.True(Module1.Texture_CreateDiscreteColor1D(new uint[0], true) == null);
        }

        [Fact]
        public void MeshSlotsHoldTextures()
        {
            IMesh* m = Module1.CreateMesh();
            TextureDescriptor* slot = Module1.Mesh_GetTextureSlot(m, 1);
            Assert.True(slot == Module1.Mesh_GetTextureSlot(m, 1) && Module1.Mesh_GetTextureSlot(m, 4) == null && Module1.Mesh_GetTextureSlot(null, 0) == null);
            Assert.False(Module1.TextureSlot_IsEnabled(slot));
            Texture* t = Module1.Texture_CreateTwoColor1D(1u, 2u, false);
            Assert.True(Module1.TextureSlot_SetTexture(slot, t, true));
            Assert.True(Module1.TextureSlot_GetTexture(slot) == t && Module1.TextureSlot_IsEnabled(slot));
            Assert.True(Module1.TextureSlot_IsClamped(slot, 0) && !Module1.TextureSlot_IsClamped(slot, 3) && !Module1.TextureSlot_IsClamped(null, 0));
            Module1.Texture_Release(t); // the slot still holds it
            Assert.Equal(1, t->m_RefCount);

            TextureDescriptor* other = Module1.Mesh_GetTextureSlot(m, 2);
            Module1.TextureSlot_SetMaterialMode(other, 2, 0xFF112233u);
            Module1.TextureSlot_CopyConfigurationFrom(slot, other);
            Assert.Equal(2, Module1.TextureSlot_GetMaterialMode(slot));
            Assert.False(Module1.TextureSlot_IsClamped(slot, 1));
            Module1.TextureSlot_SetRenderer((Renderer*)0x1000, slot);
            Assert.True(Module1.TextureSlot_GetRenderer(slot) == (Renderer*)0x1000);

            Texture* image;
            using (Bitmap bmp = Sample())
                image = Module1.Texture_CreateFromBitmap(bmp, true, false);
            Assert.True(Module1.TextureSlot_SetTexture(slot, image, false)); // t freed
            Module1.Texture_Release(image);
            Assert.Equal(3, Module1.TextureSlot_GetTexture(slot)->GetWidth());
            Assert.False(Module1.TextureSlot_IsClamped(slot, 0));
            m->DeleteTextureSlots();
            IMesh.Delete(m);
        }
    }
}
