/*
 * Holds renderer options and turns them into an init string of flags. Only externalInitString,
 * TransparencyMode and RangeImageGPURendererSupported affect GenerateInternalInitString.
 */
using System;

namespace VelneBex {
  [Serializable]
  public struct ViewerRendererSettings {

    /// <summary>
    /// External settings as an init string.
    /// </summary>
    public string externalInitString;

    public int AAMode;

    /// <summary>
    /// Transparency mode 
    /// 
    /// Currently available modes include:
    ///   none:                            0 (default)
    ///   front-to-back peel transparency: 1
    ///   order-independent transparency:  2.
    /// </summary>
    public int TransparencyMode;

    public int ShaderSupport;

    public bool? RangeImageGPURendererSupported;

    /// <summary>
    /// Sets AAMode and ShaderSupport to -1, whereas a value created with new has 0 for both.
    /// </summary>
    public static ViewerRendererSettings Default {
      get {
        var res = new ViewerRendererSettings();
        res.AAMode = -1;
        res.ShaderSupport = -1;
        res.TransparencyMode = 0;
        res.RangeImageGPURendererSupported = null;
        return res;
      }
    }

    /// <summary>
    /// Example: external "x", TransparencyMode 1 and RangeImageGPURendererSupported true give "
    /// x/renderer_shader_frontpeeling /RangeImageOpenGLSupport ". TransparencyMode values other
    /// than 1 and 2 add nothing.
    /// </summary>
    public string GenerateInternalInitString() {
      string res = "";
      if (this.externalInitString != null) {
        string initString = this.externalInitString;
        res += " " + initString;
      }

      switch (this.TransparencyMode) {
        case 1: {
          res += "/renderer_shader_frontpeeling ";
        }
        break;

        case 2: {
          res += "/renderer_shader_oit";
        }
        break;
      }

      // Null and false both leave the flag out.
      if (RangeImageGPURendererSupported == true) {
        res += "/RangeImageOpenGLSupport ";
      }

      return res;
    }
  }
}
