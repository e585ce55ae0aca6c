using System;
using System.Runtime.InteropServices;

/// <summary>
/// The Module1 functions of the DICOM code: LoadDicomInfo (moved here from Module1.5.2.cs) and the
/// image UID accessor.
/// </summary>
internal partial class Module1
{
  /// <summary>
  /// Size in bytes of the error buffer that LoadDicomInfo's caller passes.
  /// </summary>
  internal const int DicomErrorBufferSize = 4096;

  /// <summary>
  /// Reads the file set. numfilenames gives how many entries `filenames` holds; out_errorbuffer
  /// (DicomErrorBufferSize bytes, or null) receives a line for each file that was skipped.
  /// </summary>
  internal static unsafe MelsaRenDicom.DicomInfo* LoadDicomInfo(
    char** filenames,
    int numfilenames,
    sbyte* out_errorbuffer)
  {
    return MelsaRenDicom.DicomInfo.load(filenames, numfilenames, out_errorbuffer);
  }

  /// <summary>
  /// The image's SOP Instance UID (0008,0018); null when the image has none.
  /// </summary>
  internal static unsafe char* DicomImage_getUID(MelsaRenDicom.DicomImage* image)
  {
    return MelsaRenDicom.DicomBase.find_tag((MelsaRenDicom.DicomBase*)image, 0x0008, 0x0018);
  }
}
