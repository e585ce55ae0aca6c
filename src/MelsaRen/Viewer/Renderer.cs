using System;
using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// Stand-in for the GPU renderer of a native viewer (the renderer is not rebuilt): it keeps
    /// the settings the code sets and reads back and draws nothing. Made by
    /// Module1.Viewer_InitializeRenderer, reached through the Module1.Renderer_* functions.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct Renderer
    {
        /// <summary>
        /// The transparency technique. 1 and 2 are the ones the init string can ask for
        /// ("/renderer_shader_frontpeeling ", "/renderer_shader_oit ").
        /// </summary>
        public enum TransparencyRenderMode
        {
            Blending = 0,
            FrontPeeling = 1,
            OrderIndependent = 2
        }

        internal int m_TransparencyMode;
        /// <summary>1 yes, 0 no, -1 not known (no GPU asked).</summary>
        internal int m_ShaderSupport;
        internal int m_AntiAliasingSampleCount;
        internal int m_RendererApi;
        internal float m_TextOutlineDeviation;
        internal byte m_AmdFlickeringMitigation;
        internal byte m_UseAmbientOcclusion;
        internal int m_MouseX;
        internal int m_MouseY;
        /// <summary>Zero-terminated description of the renderer, in engine memory.</summary>
        internal sbyte* m_GraphicsCardInfo;
        internal ulong m_GraphicsCardInfoSize;
    }
}

namespace DentalRenderer
{
    /// <summary>
    /// Workarounds for GPU driver faults, process-wide. Same bits as
    /// VelneBex.GpuDriverWorkaroundFlags, which is cast to and from this enum.
    /// </summary>
    [Flags]
    public enum GpuDriverWorkaroundFlags : ulong
    {
        None = 0,
        NvidiaAdaNormalArray = 1
    }
}
