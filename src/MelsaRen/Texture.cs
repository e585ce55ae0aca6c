using System;
using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// An engine texture (what VelneBex.ITexture wraps): its pixels in engine memory, ARGB (alpha
    /// in the top byte) row by row from row 0, which is the row of texture coordinate 0; a 1D
    /// texture is one row. A texture without alpha channel keeps every pixel opaque. It may carry
    /// the bytes and extension of the image file it was loaded from, and the value range a 1D
    /// colour scale spans (NaN when the range is given where it is used). Its holders are counted:
    /// the creator holds a new texture, each mesh texture slot that takes it adds a hold
    /// (AddRef), and every holder gives its hold back with Release; the last one frees it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct Texture
    {
        internal int m_Width;
        internal int m_Height;
        internal int m_Dimension;
        internal int m_RefCount;
        internal byte m_HasAlpha;
        internal byte m_FlippedVerticallyOnImport;
        internal uint* m_Pixels;
        internal byte* m_OriginalData;
        internal long m_OriginalDataLength;
        /// <summary>
        /// Zero-terminated, UTF-8; null for none.
        /// </summary>
        internal byte* m_OriginalFileExtension;
        internal double m_RangeMin;
        internal double m_RangeMax;
        /// <summary>
        /// A new number whenever the pixels change (the renderer's GPU copy compares it).
        /// </summary>
        internal int m_ChangeNumber;

        /// <summary>
        /// A texture of width by height pixels (each at least 1), all 0 (transparent black, or
        /// opaque black without alpha), dimension 1 for a single row (a 1D texture) and 2
        /// otherwise; no range, no original file. The caller holds it (one Release due).
        /// </summary>
        public static Texture* Create(int width, int height, bool hasAlpha)
        {
            Texture* t = (Texture*)Module1.@new((ulong)sizeof(Texture));
            *t = default(Texture);
            t->m_Width = Math.Max(1, width);
            t->m_Height = Math.Max(1, height);
            t->m_Dimension = t->m_Height == 1 ? 1 : 2;
            t->m_RefCount = 1;
            t->m_HasAlpha = hasAlpha ? (byte)1 : (byte)0;
            t->m_RangeMin = double.NaN;
            t->m_RangeMax = double.NaN;
            ulong count = (ulong)t->m_Width * (ulong)t->m_Height;
            t->m_Pixels = (uint*)Module1.my_malloc(count * 4ul);
            for (ulong i = 0; i < count; i++)
            {
                t->m_Pixels[i] = hasAlpha ? 0u : 0xFF000000u;
            }
            t->m_ChangeNumber = IMesh.NextChangeNumber();
            return t;
        }

        public int GetWidth()
        {
            return m_Width;
        }

        public int GetHeight()
        {
            return m_Height;
        }

        /// <summary>
        /// 1 for a single row, 2 for an image.
        /// </summary>
        public int GetDimension()
        {
            return m_Dimension;
        }

        public bool HasAlpha()
        {
            return m_HasAlpha != 0;
        }

        /// <summary>
        /// 0 for a pixel outside the texture.
        /// </summary>
        public uint GetPixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
            {
                return 0u;
            }
            return m_Pixels[(long)y * m_Width + x];
        }

        /// <summary>
        /// Without alpha channel the pixel is stored opaque; a pixel outside the texture is
        /// ignored.
        /// </summary>
        public void SetPixel(int x, int y, uint argb)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
            {
                return;
            }
            m_Pixels[(long)y * m_Width + x] = m_HasAlpha != 0 ? argb : (argb | 0xFF000000u);
            m_ChangeNumber = IMesh.NextChangeNumber();
        }

        /// <summary>
        /// Keeps a copy of the image file's bytes and its extension (null for none).
        /// </summary>
        internal void SetOriginalFile(byte[] data, string extension)
        {
            Module1.my_free(m_OriginalData);
            Module1.my_free(m_OriginalFileExtension);
            m_OriginalData = null;
            m_OriginalDataLength = 0;
            m_OriginalFileExtension = null;
            if (data != null && data.Length > 0)
            {
                m_OriginalData = (byte*)Module1.my_malloc((ulong)data.Length);
                Marshal.Copy(data, 0, new IntPtr(m_OriginalData), data.Length);
                m_OriginalDataLength = data.Length;
            }
            if (extension != null)
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(extension);
                m_OriginalFileExtension = (byte*)Module1.my_malloc((ulong)bytes.Length + 1ul);
                Marshal.Copy(bytes, 0, new IntPtr(m_OriginalFileExtension), bytes.Length);
                m_OriginalFileExtension[bytes.Length] = 0;
            }
        }

        /// <summary>
        /// The file's bytes; an empty array when the texture did not come from a file.
        /// </summary>
        public byte[] GetOriginalData()
        {
            byte[] data = new byte[m_OriginalDataLength];
            if (m_OriginalDataLength > 0)
            {
                Marshal.Copy(new IntPtr(m_OriginalData), data, 0, data.Length);
            }
            return data;
        }

        /// <summary>
        /// The file's extension with its dot (".png"); the empty string when none.
        /// </summary>
        public string GetOriginalFileExtension()
        {
            if (m_OriginalFileExtension == null)
            {
                return string.Empty;
            }
            int n = 0;
            while (m_OriginalFileExtension[n] != 0)
            {
                n++;
            }
            return System.Text.Encoding.UTF8.GetString(m_OriginalFileExtension, n);
        }

        public bool IsFlippedVerticallyOnImport()
        {
            return m_FlippedVerticallyOnImport != 0;
        }

        public static void AddRef(Texture* t)
        {
            if (t != null)
            {
                t->m_RefCount++;
            }
        }

        /// <summary>
        /// Gives back one hold; the last one frees the texture. Null does nothing.
        /// </summary>
        public static void Release(Texture* t)
        {
            if (t != null && --t->m_RefCount <= 0)
            {
                Free(t);
            }
        }

        private static void Free(Texture* t)
        {
            t->SetOriginalFile(null, null);
            Module1.my_free(t->m_Pixels);
            Module1.delete(t, (ulong)sizeof(Texture));
        }
    }
}
