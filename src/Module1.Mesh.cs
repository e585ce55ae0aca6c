using System.Runtime.InteropServices;
using MelsaRen;

/// <summary>
/// The Module1 functions of the engine's mesh storage: the allocation of vertex and triangle
/// chunks and of their pointer arrays (moved here from the decompiled native-function files), and
/// the mesh functions that the managed code calls.
/// </summary>
internal partial class Module1
{
    internal static unsafe void FreeCVertex(MelsaRen.CVertex* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.CVertex* AllocateCVertexArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.CVertex*)my_malloc(nElems * 88ul);
    }

    /// <summary>
    /// Resize rule: a null pOld gets a fresh block of nNewElems * 8 bytes, and an unchanged count
    /// returns pOld without touching memory. Any other count reallocates, so callers must keep the
    /// returned pointer, not pOld. Example: growing from 3 to 5 elements requests 40 bytes.
    /// copyData is not read.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** acvi(MelsaRen.CTriangle** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (MelsaRen.CTriangle**)my_malloc(nNewElems * 8ul)
        : nOldElems == nNewElems ? pOld
        : (MelsaRen.CTriangle**)my_realloc((void*)pOld, nNewElems * 8ul);

    internal static unsafe CVertex** acxy(CVertex** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (CVertex**)my_malloc(nNewElems * 8ul)
        : nOldElems == nNewElems ? pOld : (CVertex**)my_realloc((void*)pOld, nNewElems * 8ul);

    internal static unsafe void acyc(CVertex** p) { if (p != null) { my_free((void*)p); } }

    /// <summary>
    /// Tolerates null so an empty array, which is represented as null, can be released without a
    /// check by the caller.
    /// </summary>
    internal unsafe static void ytt(MelsaRen.CTriangle** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeCTriangle(MelsaRen.CTriangle* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.CTriangle* AllocateCTriangleArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.CTriangle*)my_malloc(nElems * (ulong)sizeof(MelsaRen.CTriangle));
    }

    /// <summary>
    /// A new empty mesh; whoever ends up holding it releases it with IMesh.Delete.
    /// </summary>
    internal static unsafe MelsaRen.IMesh* CreateMesh()
    {
        return MelsaRen.IMesh.Create();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MeshFactory_IsFeatureLabelExists(MelsaRen.IMesh* mesh, int featureLabel)
    {
        return mesh->IsFeatureLabelExists(featureLabel);
    }
}
