namespace VelneBex;

/// <summary>
/// Describes all available rendering API's.
/// </summary>
public enum RendererAPI
{
  /// <summary>
  /// Explicit values 0 to 2. Any code that stores these numbers depends on them staying fixed.
  /// </summary>
  OpenGL_Legacy = 0,
  OpenGL4 = 1,
  OpenGL4_Core = 2,
};
