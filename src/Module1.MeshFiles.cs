using MelsaRen;
using MeshFileFormat = MelsaRen.mesh.io.MeshFileFormat;
using MeshFileWriter = MelsaRen.mesh.io.MeshFileWriter;
using VelneBex;

/// <summary>
/// Saving meshes: the engine function behind ViewerObject.SaveToFile and __SaveToDebugFile.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Writes mesh to fileName in format, its vertices moved by matrixToWorld (16 floats, row
    /// vectors p' = p * M; null for none); DeduceFromFile takes the format from the extension
    /// (MeshFileWriter.FormatFromExtension). Returns a RetVal code: Success; NullPointerError for
    /// no mesh or no file name; FileFormatUnknown for an extension that names no format;
    /// Unsupported for any other format (the GDM, LCSDFA, Draco, binary XYZ,
    /// encrypted and other formats whose layout this engine does not know) and for a mesh that may only be
    /// saved encrypted (SaveMeshToFileAllowCryptoOnly; this engine has no encrypted format);
    /// FileOpenFailed when the file cannot be created; FileIOError when writing fails. Nothing
    /// is written unless the answer is Success or FileIOError.
    /// </summary>
    internal static unsafe int Mesh_SaveToFile(IMesh* mesh, MeshFileFormat format, string fileName, float* matrixToWorld)
    {
        if (mesh == null || string.IsNullOrEmpty(fileName))
        {
            return (int)RetVal.NullPointerError;
        }
        if (format == MeshFileFormat.DeduceFromFile)
        {
            format = MeshFileWriter.FormatFromExtension(fileName);
            if (format == MeshFileFormat.DeduceFromFile)
            {
                return (int)RetVal.FileFormatUnknown;
            }
        }
        if (!MeshFileWriter.IsWritable(format))
        {
            return (int)RetVal.Unsupported;
        }
        if (NativeModule.IsSaveMeshToFileAllowCryptoOnly(mesh))
        {
            return (int)RetVal.Unsupported;
        }
        System.IO.FileStream stream;
        try
        {
            stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        }
        catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException || e is System.ArgumentException || e is System.NotSupportedException)
        {
            return (int)RetVal.FileOpenFailed;
        }
        try
        {
            using (stream)
            {
                MeshFileWriter.Write(stream, mesh, format, matrixToWorld);
            }
        }
        catch (System.IO.IOException)
        {
            return (int)RetVal.FileIOError;
        }
        return (int)RetVal.Success;
    }

    /// <summary>
    /// Where __SaveToDebugFile writes: the folder "MelsaRen/debug" in the temporary directory.
    /// </summary>
    internal static string DebugFileDirectory
    {
        get { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MelsaRen", "debug"); }
    }

    /// <summary>
    /// Saves mesh for debugging to relativePathToFile below DebugFileDirectory (a rooted path is
    /// taken as it is), creating the folders on the way, in the format of the file's extension;
    /// otherwise as Mesh_SaveToFile, whose RetVal code it returns.
    /// </summary>
    internal static unsafe int Mesh_SaveToDebugFile(IMesh* mesh, string relativePathToFile, float* matrixToWorld)
    {
        if (string.IsNullOrEmpty(relativePathToFile))
        {
            return (int)RetVal.NullPointerError;
        }
        string fileName;
        try
        {
            fileName = System.IO.Path.Combine(DebugFileDirectory, relativePathToFile);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));
        }
        catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException || e is System.ArgumentException || e is System.NotSupportedException)
        {
            return (int)RetVal.FileOpenFailed;
        }
        return Mesh_SaveToFile(mesh, MeshFileFormat.DeduceFromFile, fileName, matrixToWorld);
    }
}
