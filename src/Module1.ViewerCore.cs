using VelneBex;

/// <summary>
/// The Module1 functions of the viewer side that need the Viewer type (core files, built with
/// it), moved here from the decompiled native-function files.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Null viewers sort as identifier 0. Subtraction can overflow for identifiers far apart in
    /// sign, for example int.MaxValue minus -1.
    /// </summary>
    internal static int CompareViewersByIdentifier(Viewer a, Viewer b)
    {
        return (a?.ViewerIdentifierBySetViewerNativeCallNumber ?? 0) - (b?.ViewerIdentifierBySetViewerNativeCallNumber ?? 0);
    }
}
