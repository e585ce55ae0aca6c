/*
 * Holds renderer start-up options and builds a flag string from some of them. Only
 * externalInitString, TransparencyMode, RangeImageGPURendererSupported and GPGPUSupportEnabled
 * feed GenerateInternalInitString.
 */
using System;

namespace VelneBex
{
    [Serializable]
    public struct ViewerRendererSettings
    {
        /// <summary>
        /// Returns a fresh value on each read. Traced through GenerateInternalInitString, these
        /// defaults yield "/GPGPUSupportEnabled ".
        /// </summary>
        static public VelneBex.ViewerRendererSettings Default
        {
            get
            {
                return new VelneBex.ViewerRendererSettings
                {
                    externalInitString = null,
                    RendererAPI = VelneBex.RendererAPI.OpenGL_Legacy,
                    AAMode = -1,
                    ShaderSupport = -1,
                    TransparencyMode = 0,
                    RangeImageGPURendererSupported = null,
                    GPGPUSupportEnabled = true,
                };
            }
        }

        /// <summary>
        /// Flags are appended in a fixed order: the external string, then the transparency flag,
        /// the range-image flag and the GPGPU flag. Each built-in flag ends with a space.
        /// </summary>
        public string GenerateInternalInitString()
        {
            string internal_init_string = "";

            if(externalInitString != null)
                internal_init_string += " " + externalInitString;

            // Only values 1 and 2 add a flag. Any other value, including the default 0, adds
            // nothing.
            switch(TransparencyMode) 
            {
                case 1: internal_init_string += "/renderer_shader_frontpeeling "; break;
                case 2: internal_init_string += "/renderer_shader_oit "; break;
            }

            // Both null and false add nothing; only an explicit true adds this flag.
            if (this.RangeImageGPURendererSupported == true)
            {
                internal_init_string = internal_init_string + "/RangeImageOpenGLSupport ";
            }
            
            if(GPGPUSupportEnabled)
            {
                internal_init_string += "/GPGPUSupportEnabled ";
            }

            return internal_init_string;
        }

        public string externalInitString;

        public int AAMode;
        public int TransparencyMode;
        public int ShaderSupport;

        public bool? RangeImageGPURendererSupported;

        public bool GPGPUSupportEnabled;

        public RendererAPI RendererAPI;
    }
}
