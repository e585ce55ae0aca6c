/*
 * Gathers thin native-memory helpers for renderer value types: per-type allocate, resize and free
 * routines that go through my_malloc, my_realloc and my_free with a fixed per-element size factor,
 * plus null-returning helpers, constant predicates and pointer pass-throughs. Each
 * Allocate/Resize/Free family is meant to act on the same block in turn: memory from
 * AllocateXArray or AllocateXRaw is grown or shrunk by ResizeXArray or ReallocateXArray and ends
 * in FreeX or FreeXRaw, so memory from any other allocator must not be passed in. The rest
 * forwards release, copy and assign work on reference wrappers, exception pointers, stop tokens
 * and paths to routines defined elsewhere, usually returning the destination pointer so calls can
 * be chained. No fields or shared state exist in this part of the class.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Passes a and freeAllMemoryNow unchanged to xwk. ReleaseAgy and ReleaseAgz below follow the
    /// same pattern, each pairing one pointer type with its own routine (xvn and xvy).
    /// </summary>
    internal static unsafe void ReleaseAgx(MelsaRen.agx* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        xwk(a, freeAllMemoryNow);
    }

    internal static unsafe void ReleaseAgy(MelsaRen.agy* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        xvn(a, freeAllMemoryNow);
    }

    internal static unsafe void ReleaseAgz(MelsaRen.agz* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        xvy(a, freeAllMemoryNow);
    }

    /// <summary>
    /// The null check makes a null pointer a no-op. A non-null pointer goes to my_free, so it must
    /// have come from the PointWithColor allocate or resize helpers. FreePointWithColorRaw further
    /// down has no such check.
    /// </summary>
    internal static unsafe void FreePointWithColor(TestObjectDrawLines.PointWithColor* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }


    internal static unsafe void FreeSphere(MelsaRen.Sphere* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeSphereWithColor(TestObjectDrawSpheresColored.SphereWithColor* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeRenderTriangle(MelsaRen.RenderTriangle* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    /// <summary>
    /// Chooses between three paths: a fresh allocation when there is no old block, the same pointer
    /// when the count is unchanged, and my_realloc otherwise.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* ResizeRenderTriangleArray(MelsaRen.RenderTriangle* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            // With no old block, nOldElems is not consulted and a new block of nNewElems * 96 is
            // requested; for example, 4 elements pass 384 to my_malloc.
            return (MelsaRen.RenderTriangle*)my_malloc(nNewElems * 96ul);
        }
        // Equal counts return pOld without any call, so the caller's existing address stays as it
        // is; for example, resizing from 12 to 12 keeps pOld.
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        // Any other count, larger or smaller, goes to my_realloc. For example, 3 to 5 elements
        // requests 480. The caller must keep the returned pointer in place of pOld.
        return (MelsaRen.RenderTriangle*)my_realloc(pOld, nNewElems * 96ul);
    }

    /// <summary>
    /// A zero count returns null instead of calling my_malloc, so an empty array owns no block, and
    /// FreeRenderTriangle's null check makes freeing it harmless. AllocateRenderTriangleRaw, by
    /// contrast, calls my_malloc even for zero.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* AllocateRenderTriangleArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.RenderTriangle*)my_malloc(nElems * 96ul);
    }

    /// <summary>
    /// Supplies the empty value for a RenderTriangle pointer. The other NullXArray and NullXSlot
    /// helpers do the same for their types.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* NullRenderTriangleArray()
    {
        return null;
    }

    /// <summary>
    /// Returns true for every a without reading the pointer, so null also gives true. IsAgtSet,
    /// IsAguSet, IsAgvSet, IsAgwSet, IsAgySet and IsAgxSet below likewise return false for any
    /// argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgsValid(MelsaRen.ags* a)
    {
        return true;
    }

    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* NullSphereWithColorArray()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgtSet(MelsaRen.agt* a)
    {
        return false;
    }

    internal static unsafe MelsaRen.Sphere* NullSphereSlot()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAguSet(MelsaRen.agu* a)
    {
        return false;
    }

    internal static unsafe MelsaRen.CVertex* NullCVertexArray()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgvSet(MelsaRen.agv* a)
    {
        return false;
    }

    internal static unsafe TestObjectDrawLines.PointWithColor* NullPointWithColorArray()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgwSet(MelsaRen.agw* a)
    {
        return false;
    }

    /// <summary>
    /// Reinterprets a as CoordBlock* before calling ahrr, so a PointWithColor must begin with the
    /// layout ahrr expects. Returns a for chaining.
    /// </summary>
    internal static unsafe TestObjectDrawLines.PointWithColor* InitPointWithColor(TestObjectDrawLines.PointWithColor* a)
    {
        ahrr((MelsaRen.CoordBlock*)a);
        return a;
    }

    /// <summary>
    /// Uses the same three-way logic as ResizeRenderTriangleArray with a factor of 16. For example,
    /// a null pOld with 5 elements calls my_malloc(80), equal counts return pOld, and 3 to 5
    /// elements calls my_realloc(pOld, 80).
    /// </summary>
    internal static unsafe TestObjectDrawLines.PointWithColor* ResizePointWithColorArray(TestObjectDrawLines.PointWithColor* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (TestObjectDrawLines.PointWithColor*)my_malloc(nNewElems * 16ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (TestObjectDrawLines.PointWithColor*)my_realloc(pOld, nNewElems * 16ul);
    }

    internal static unsafe TestObjectDrawLines.PointWithColor* AllocatePointWithColorArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (TestObjectDrawLines.PointWithColor*)my_malloc(nElems * 16ul);
    }

    /// <summary>
    /// Uses a factor of 88 per element; for example, growing from 2 to 10 CVertex entries requests
    /// 880 from my_realloc.
    /// </summary>
    internal static unsafe MelsaRen.CVertex* ResizeCVertexArray(MelsaRen.CVertex* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.CVertex*)my_malloc(nNewElems * 88ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MelsaRen.CVertex*)my_realloc(pOld, nNewElems * 88ul);
    }


    /// <summary>
    /// Sphere uses a factor of 16, like PointWithColor and ix, so all three compute the same byte
    /// count for the same element count.
    /// </summary>
    internal static unsafe MelsaRen.Sphere* ResizeSphereArray(MelsaRen.Sphere* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.Sphere*)my_malloc(nNewElems * 16ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MelsaRen.Sphere*)my_realloc(pOld, nNewElems * 16ul);
    }

    internal static unsafe MelsaRen.Sphere* AllocateSphereArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.Sphere*)my_malloc(nElems * 16ul);
    }

    /// <summary>
    /// Uses a factor of 20; for example, 7 elements request 140 through my_malloc or my_realloc.
    /// </summary>
    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* ResizeSphereWithColorArray(TestObjectDrawSpheresColored.SphereWithColor* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (TestObjectDrawSpheresColored.SphereWithColor*)my_malloc(nNewElems * 20ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (TestObjectDrawSpheresColored.SphereWithColor*)my_realloc(pOld, nNewElems * 20ul);
    }

    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* AllocateSphereWithColorArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (TestObjectDrawSpheresColored.SphereWithColor*)my_malloc(nElems * 20ul);
    }

    /// <summary>
    /// Uses a factor of 8; for example, 6 TbBlock entries request 48.
    /// </summary>
    internal static unsafe MelsaRen.TbBlock* ResizeTbArray(MelsaRen.TbBlock* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.TbBlock*)my_malloc(nNewElems * 8ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MelsaRen.TbBlock*)my_realloc(pOld, nNewElems * 8ul);
    }

    internal static unsafe MelsaRen.TbBlock* AllocateTbArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.TbBlock*)my_malloc(nElems * 8ul);
    }

    /// <summary>
    /// Reinterprets both ix pointers as ReferenceBase* and passes a first and other second to aqtu.
    /// Both must begin with a ReferenceBase layout. Returns a for chaining.
    /// </summary>
    internal static unsafe MelsaRen.ix* CopyIxReference(MelsaRen.ix* a, MelsaRen.ix* other)
    {
        aqtu((MelsaRen.ReferenceBase*)a, (MelsaRen.ReferenceBase*)other);
        return a;
    }

    internal static unsafe MelsaRen.ix* ResizeIxArray(MelsaRen.ix* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.ix*)my_malloc(nNewElems * 16ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MelsaRen.ix*)my_realloc(pOld, nNewElems * 16ul);
    }

    internal static unsafe MelsaRen.ix* AllocateIxArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.ix*)my_malloc(nElems * 16ul);
    }

    /// <summary>
    /// Uses a factor of 28; for example, 3 arrows request 84.
    /// </summary>
    internal static unsafe MelsaRen.RenderAbleArrow* ResizeRenderAbleArrowArray(MelsaRen.RenderAbleArrow* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.RenderAbleArrow*)my_malloc(nNewElems * 28ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MelsaRen.RenderAbleArrow*)my_realloc(pOld, nNewElems * 28ul);
    }

    internal static unsafe MelsaRen.RenderAbleArrow* AllocateRenderAbleArrowArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.RenderAbleArrow*)my_malloc(nElems * 28ul);
    }

    /// <summary>
    /// Converts the three ints to float before calling aifb. For example, x=128, xmin=0 and
    /// xmax=255 become 128f, 0f and 255f. Integers above 2^24 in magnitude can lose precision in
    /// this conversion.
    /// </summary>
    internal static unsafe MelsaRen.ColorRGBA* InitColorRgbaRange(MelsaRen.ColorRGBA* a, int x, int xmin, int xmax)
    {
        aifb(a, (float)x, (float)xmin, (float)xmax);
        return a;
    }

    /// <summary>
    /// Writes _Ptr into the first pointer-sized slot of a, replacing whatever was there without
    /// releasing it.
    /// </summary>
    internal static unsafe std.agr* StoreMeshPointer(std.agr* a, MelsaRen.IMesh* _Ptr)
    {
        *(MelsaRen.IMesh**)a = _Ptr;
        return a;
    }

    /// <summary>
    /// Returns the larger value and favours *a on ties. For example, 3.0 vs 5.0 gives 5.0, equal
    /// values return *a, and a NaN in *u makes the comparison false, so *a is returned. Both
    /// pointers are dereferenced.
    /// </summary>
    internal static unsafe double MaxDouble(double* u, double* a)
    {
        double d = *a;
        double c = *u;
        return c > d ? c : d;
    }

    internal static unsafe std.chrono.kk* PassThroughChronoKk(std.chrono.kk* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.RenderTriangle* PassThroughRenderTriangle(MelsaRen.RenderTriangle* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Hands ptr straight to my_free with no null check. Callers that may hold null use
    /// FreePointWithColor instead. The same split exists for CVertex, Sphere, SphereWithColor,
    /// RenderTriangle, ix, TbBlock, RenderAbleArrow and RenderPoint.
    /// </summary>
    internal static unsafe void FreePointWithColorRaw(TestObjectDrawLines.PointWithColor* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeCVertexRaw(MelsaRen.CVertex* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeSphereRaw(MelsaRen.Sphere* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeSphereWithColorRaw(TestObjectDrawSpheresColored.SphereWithColor* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeRenderTriangleRaw(MelsaRen.RenderTriangle* ptr)
    {
        my_free(ptr);
    }

    /// <summary>
    /// Has no zero check, so nElems 0 calls my_malloc(0), unlike AllocateRenderTriangleArray, which
    /// returns null.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* AllocateRenderTriangleRaw(ulong nElems)
    {
        return (MelsaRen.RenderTriangle*)my_malloc(nElems * 96ul);
    }

    /// <summary>
    /// Goes straight to my_realloc with no null or equal-count shortcut; for example, 5 elements
    /// request 480.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* ReallocateRenderTriangleArray(MelsaRen.RenderTriangle* ptr, ulong nElems)
    {
        return (MelsaRen.RenderTriangle*)my_realloc(ptr, nElems * 96ul);
    }

    internal static unsafe MelsaRen.RenderTriangle* NullRenderTriangleSlot()
    {
        return null;
    }

    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* NullSphereWithColorSlot()
    {
        return null;
    }

    /// <summary>
    /// Returns its argument unchanged, like the other PassThrough helpers.
    /// </summary>
    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* PassThroughSphereWithColor(TestObjectDrawSpheresColored.SphereWithColor* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns a fixed answer. IsFlagUnset, IsFlagReset, IsFlagCleared, IsFlagDisabled,
    /// IsFlagNotSet and IsFlagOff always return false, while IsFlagOn, IsFlagActive and
    /// IsFlagAlwaysOn always return true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagUnset()
    {
        return false;
    }

    internal static unsafe MelsaRen.Sphere* NullSphereArray()
    {
        return null;
    }

    internal static unsafe MelsaRen.Sphere* PassThroughSphere(MelsaRen.Sphere* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagReset()
    {
        return false;
    }

    internal static unsafe MelsaRen.CVertex* PassThroughCVertex(MelsaRen.CVertex* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagCleared()
    {
        return false;
    }

    internal static unsafe TestObjectDrawLines.PointWithColor* NullPointWithColorSlot()
    {
        return null;
    }

    internal static unsafe TestObjectDrawLines.PointWithColor* PassThroughPointWithColor(TestObjectDrawLines.PointWithColor* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagDisabled()
    {
        return false;
    }

    internal static unsafe MelsaRen.RenderAbleArrow* PassThroughRenderAbleArrow(MelsaRen.RenderAbleArrow* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.ix* PassThroughIx(MelsaRen.ix* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TestObjectDrawLines.PointWithColor* AllocatePointWithColorRaw(ulong nElems)
    {
        return (TestObjectDrawLines.PointWithColor*)my_malloc(nElems * 16ul);
    }

    internal static unsafe TestObjectDrawLines.PointWithColor* ReallocatePointWithColorArray(TestObjectDrawLines.PointWithColor* ptr, ulong nElems)
    {
        return (TestObjectDrawLines.PointWithColor*)my_realloc(ptr, nElems * 16ul);
    }

    internal static unsafe MelsaRen.CVertex* AllocateCVertexRaw(ulong nElems)
    {
        return (MelsaRen.CVertex*)my_malloc(nElems * 88ul);
    }

    internal static unsafe MelsaRen.CVertex* ReallocateCVertexArray(MelsaRen.CVertex* ptr, ulong nElems)
    {
        return (MelsaRen.CVertex*)my_realloc(ptr, nElems * 88ul);
    }

    internal static unsafe MelsaRen.Sphere* AllocateSphereRaw(ulong nElems)
    {
        return (MelsaRen.Sphere*)my_malloc(nElems * 16ul);
    }

    internal static unsafe MelsaRen.Sphere* ReallocateSphereArray(MelsaRen.Sphere* ptr, ulong nElems)
    {
        return (MelsaRen.Sphere*)my_realloc(ptr, nElems * 16ul);
    }

    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* AllocateSphereWithColorRaw(ulong nElems)
    {
        return (TestObjectDrawSpheresColored.SphereWithColor*)my_malloc(nElems * 20ul);
    }

    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* ReallocateSphereWithColorArray(TestObjectDrawSpheresColored.SphereWithColor* ptr, ulong nElems)
    {
        return (TestObjectDrawSpheresColored.SphereWithColor*)my_realloc(ptr, nElems * 20ul);
    }

    internal static unsafe MelsaRen.TbBlock* AllocateTbRaw(ulong nElems)
    {
        return (MelsaRen.TbBlock*)my_malloc(nElems * 8ul);
    }

    internal static unsafe MelsaRen.TbBlock* ReallocateTbArray(MelsaRen.TbBlock* ptr, ulong nElems)
    {
        return (MelsaRen.TbBlock*)my_realloc(ptr, nElems * 8ul);
    }

    internal static unsafe MelsaRen.ix* AllocateIxRaw(ulong nElems)
    {
        return (MelsaRen.ix*)my_malloc(nElems * 16ul);
    }

    internal static unsafe MelsaRen.ix* ReallocateIxArray(MelsaRen.ix* ptr, ulong nElems)
    {
        return (MelsaRen.ix*)my_realloc(ptr, nElems * 16ul);
    }

    internal static unsafe MelsaRen.RenderAbleArrow* AllocateRenderAbleArrowRaw(ulong nElems)
    {
        return (MelsaRen.RenderAbleArrow*)my_malloc(nElems * 28ul);
    }

    internal static unsafe MelsaRen.RenderAbleArrow* ReallocateRenderAbleArrowArray(MelsaRen.RenderAbleArrow* ptr, ulong nElems)
    {
        return (MelsaRen.RenderAbleArrow*)my_realloc(ptr, nElems * 28ul);
    }

    /// <summary>
    /// Reads the first pointer-sized field of a as an int*, so a must be non-null.
    /// </summary>
    internal static unsafe int* ReadAgpPointer(std.agp* a)
    {
        return *(int**)a;
    }

    /// <summary>
    /// Copies the IMesh* that b points at into the first slot of a. The _Zero_then_variadic_args_t
    /// argument only selects this overload and is never read. b must be non-null.
    /// </summary>
    internal static unsafe std.aha* AssignMeshPointerFromZero(std.aha* a, std._Zero_then_variadic_args_t __unnamed000, MelsaRen.IMesh** b)
    {
        *(MelsaRen.IMesh**)a = *b;
        return a;
    }

    internal static unsafe double DerefDouble(double* u)
    {
        return *u;
    }

    /// <summary>
    /// Returns false for any pointer, including null, without reading it. IsSphereInvalid,
    /// IsCVertexInvalid, IsPointWithColorInvalid, IsIxInvalid and IsRenderAbleArrowInvalid behave
    /// the same way.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSphereWithColorInvalid(TestObjectDrawSpheresColored.SphereWithColor* pPtr)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSphereInvalid(MelsaRen.Sphere* pPtr)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCVertexInvalid(MelsaRen.CVertex* pPtr)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointWithColorInvalid(TestObjectDrawLines.PointWithColor* pPtr)
    {
        return false;
    }

    internal static unsafe MelsaRen.IMesh** PassThroughMeshPointer(MelsaRen.IMesh** _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.CVertex* NullCVertexSlot()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagOn()
    {
        return true;
    }

    /// <summary>
    /// Tests min first, then max. For example, with min 0 and max 10, -3 gives 0, 15 gives 10 and 7
    /// gives 7. When min exceeds max (min 5, max 3), val 4 gives 5 but val 6 gives 3.
    /// </summary>
    internal static int ClampInt(int val, int min, int max)
    {
        if (val < min)
        {
            return min;
        }
        return val <= max ? val : max;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIxInvalid(MelsaRen.ix* pPtr)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagNotSet()
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgySet(MelsaRen.agy* a)
    {
        return false;
    }

    internal static unsafe void FreeIxRaw(MelsaRen.ix* ptr)
    {
        my_free(ptr);
    }

    /// <summary>
    /// A null ix pointer is skipped; otherwise the block goes to my_free.
    /// </summary>
    internal static unsafe void FreeIx(MelsaRen.ix* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagActive()
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgzReady(MelsaRen.agz* a)
    {
        return true;
    }

    internal static unsafe void FreeTbRaw(MelsaRen.TbBlock* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeTb(MelsaRen.TbBlock* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.TbBlock* NullTbArray()
    {
        return null;
    }

    internal static unsafe MelsaRen.TbBlock* NullTbSlot()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRenderAbleArrowInvalid(MelsaRen.RenderAbleArrow* pPtr)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagOff()
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgxSet(MelsaRen.agx* a)
    {
        return false;
    }

    internal static unsafe void FreeRenderAbleArrowRaw(MelsaRen.RenderAbleArrow* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeRenderAbleArrow(MelsaRen.RenderAbleArrow* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.RenderAbleArrow* NullRenderAbleArrowArray()
    {
        return null;
    }

    internal static unsafe MelsaRen.RenderAbleArrow* NullRenderAbleArrowSlot()
    {
        return null;
    }

    /// <summary>
    /// Reinterprets both pointers as ReferenceBase* and passes a then TRef to aiex, returning a so
    /// assignments can chain.
    /// </summary>
    internal static unsafe MelsaRen.ix* AssignIxReference(MelsaRen.ix* a, MelsaRen.ix* TRef)
    {
        aiex((MelsaRen.ReferenceBase*)a, (MelsaRen.ReferenceBase*)TRef);
        return a;
    }

    /// <summary>
    /// ReleaseHq and ReleaseIm below also call ahpx, so all three types share the ReferenceBase
    /// release path.
    /// </summary>
    internal static unsafe void ReleaseIxReference(MelsaRen.ix* a)
    {
        ahpx((MelsaRen.ReferenceBase*)a);
    }

    internal static unsafe MelsaRen.RenderPoint** PassThroughRenderPointPointer(MelsaRen.RenderPoint** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Exchanges the RenderPoint* values stored at the two locations through a temporary. If both
    /// arguments are the same slot, its value is unchanged. SwapRenderPointValues does exactly the
    /// same.
    /// </summary>
    internal static unsafe void SwapRenderPointPointers(MelsaRen.RenderPoint** _Left, MelsaRen.RenderPoint** _Right)
    {
        MelsaRen.RenderPoint* temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    internal static unsafe void SwapRenderPointValues(MelsaRen.RenderPoint** a, MelsaRen.RenderPoint** b)
    {
        MelsaRen.RenderPoint* temp = *a;
        *a = *b;
        *b = temp;
    }

    /// <summary>
    /// Passes a and freeAllMemoryNow unchanged to xxn.
    /// </summary>
    internal static unsafe void ReleaseUu(MelsaRen.uu* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        xxn(a, freeAllMemoryNow);
    }

    /// <summary>
    /// Uses a factor of 32 per RenderPoint; for example, 6 elements request 192.
    /// </summary>
    internal static unsafe MelsaRen.RenderPoint* ReallocateRenderPointArray(MelsaRen.RenderPoint* ptr, ulong nElems)
    {
        return (MelsaRen.RenderPoint*)my_realloc(ptr, nElems * 32ul);
    }

    /// <summary>
    /// Follows the three-way resize logic with a factor of 32: a null pOld allocates, equal counts
    /// return pOld, and other counts go to my_realloc.
    /// </summary>
    internal static unsafe MelsaRen.RenderPoint* ResizeRenderPointArray(MelsaRen.RenderPoint* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.RenderPoint*)my_malloc(nNewElems * 32ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MelsaRen.RenderPoint*)my_realloc(pOld, nNewElems * 32ul);
    }

    internal static unsafe MelsaRen.RenderPoint* AllocateRenderPointRaw(ulong nElems)
    {
        return (MelsaRen.RenderPoint*)my_malloc(nElems * 32ul);
    }

    /// <summary>
    /// A zero count returns null; AllocateRenderPointRaw above calls my_malloc even for zero.
    /// </summary>
    internal static unsafe MelsaRen.RenderPoint* AllocateRenderPointArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (MelsaRen.RenderPoint*)my_malloc(nElems * 32ul);
    }

    internal static unsafe MelsaRen.RenderPoint* PassThroughRenderPoint(MelsaRen.RenderPoint* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFlagAlwaysOn()
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUuReady(MelsaRen.uu* a)
    {
        return true;
    }

    internal static unsafe void FreeRenderPointRaw(MelsaRen.RenderPoint* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeRenderPoint(MelsaRen.RenderPoint* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.RenderPoint* NullRenderPointArray()
    {
        return null;
    }

    internal static unsafe MelsaRen.RenderPoint* NullRenderPointSlot()
    {
        return null;
    }

    /// <summary>
    /// Takes and returns float, handing the argument to cosf; sin below does the same with sinf.
    /// </summary>
    internal static float cos(float _Xx) => cosf(_Xx);

    internal static float sin(float _Xx) => sinf(_Xx);

    internal static unsafe void ReleaseVj(MelsaRen.VjEntry* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        xdu(a, freeAllMemoryNow);
    }

    /// <summary>
    /// Obtains no memory and returns the caller-supplied _Where. The size argument plays no part in
    /// the result. The cz and ao tag overloads below behave identically.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, el.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe MelsaRen.CVertex** PassThroughCVertexPointer(MelsaRen.CVertex** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, cz.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ao.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// The body is empty, so the storage at A_0 is not released here.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, ao.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns the magnitude through Math.Abs; for example, -2.5 gives 2.5.
    /// </summary>
    internal static double abs(double _Xx) => Math.Abs(_Xx);

    internal static unsafe void DestroyExceptionPtr(std.exception_ptr* a)
    {
        __ExceptionPtrDestroy(a);
    }

    /// <summary>
    /// Copies through __ExceptionPtrCopy with a as the first argument, then returns a for chaining.
    /// </summary>
    internal static unsafe std.exception_ptr* CopyExceptionPtrFrom(std.exception_ptr* a, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(a, _Rhs);
        return a;
    }

    /// <summary>
    /// Returns a without reading A_0, so nothing is copied. AssignWqAllocator, AssignUxAllocator,
    /// AssignWq and AssignUx follow the same pattern.
    /// </summary>
    internal static unsafe std.aiz* AssignAiz(std.aiz* a, std.aiz* A_0)
    {
        return a;
    }

    /// <summary>
    /// Copies only the first 8 bytes of _Right into a; any bytes beyond them stay as they were.
    /// </summary>
    internal static unsafe std._Iterator_base12* AssignIteratorBase(std._Iterator_base12* a, std._Iterator_base12* _Right)
    {
        *(long*)a = *(long*)_Right;
        return a;
    }

    /// <summary>
    /// True when aiki, starting at start, returns an index of 0 or more. A negative result gives
    /// false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsFrom(MelsaRen.String* a, MelsaRen.String* str, int start)
    {
        return aiki(a, str, start) >= 0;
    }

    /// <summary>
    /// The body is empty, so every _Order value returns with no effect.
    /// </summary>
    internal static void _Check_memory_order(uint _Order)
    {
    }

    internal static unsafe std.stop_token* CopyStopToken(std.stop_token* a, std.stop_token* _Other)
    {
        // Reads the token's single 64-bit word, which doubles as the address of its shared stop
        // state.
        long state = *(long*)_Other;
        *(long*)a = state;
        // The copy in a is already written before the state is touched, so a holds the same
        // pointer as _Other.
        std._Stop_state* stopState = (std._Stop_state*)state;
        // A zero word marks an empty token; it is copied as-is and aike is not called.
        if (stopState != null)
        {
            // Passes 1u with relaxed ordering to aike on the shared state that both tokens now
            // reference.
            aike((std.ajr*)stopState, 1u, std.memory_order.memory_order_relaxed);
        }
        return a;
    }

    /// <summary>
    /// Reads the first 4 bytes as an int and casts them to the enum. Nothing is range-checked, so
    /// values with no named member pass through.
    /// </summary>
    internal static unsafe VelneBex.FeatureLabel ReadFeatureLabel(MelsaRen.FeatureLabel* a)
    {
        return (VelneBex.FeatureLabel)(*(int*)a);
    }

    /// <summary>
    /// Reinterprets both paths as wr* for wrn, with a as the first argument, and returns a.
    /// </summary>
    internal static unsafe std.filesystem.path* AssignFilesystemPath(std.filesystem.path* a, std.filesystem.path* A_0)
    {
        wrn((std.wr*)a, (std.wr*)A_0);
        return a;
    }

    internal static unsafe void ReleaseHq(MelsaRen.hq* a)
    {
        ahpx((MelsaRen.ReferenceBase*)a);
    }

    /// <summary>
    /// Returns aikf's value unchanged.
    /// </summary>
    internal static ulong ReadAikfValue()
    {
        return aikf();
    }

    /// <summary>
    /// Reinterprets a as aqx and calls ycw, the routine ReleaseAqx uses directly. ReleaseAmf
    /// likewise reaches yci, as ReleaseAoi does.
    /// </summary>
    internal static unsafe void ReleaseAls(std.Als* a)
    {
        ycw((std.aqx*)a);
    }

    internal static unsafe void ReleaseAmf(std.Amf* a)
    {
        yci((std.aoi*)a);
    }

    internal static unsafe void ReleaseIm(MelsaRen.im* a)
    {
        ahpx((MelsaRen.ReferenceBase*)a);
    }

    internal static unsafe void ReleaseAoi(std.aoi* a)
    {
        yci(a);
    }

    internal static unsafe void ReleaseAqx(std.aqx* a)
    {
        ycw(a);
    }

    /// <summary>
    /// Forwards to yda; ReleaseAqz does the same with ydd.
    /// </summary>
    internal static unsafe void ReleaseAqy(std.AqyNode* a)
    {
        yda(a);
    }

    internal static unsafe void ReleaseAqz(std.AqzNode* a)
    {
        ydd(a);
    }

    /// <summary>
    /// Reads the first pointer-sized field of a as a ParameterBase**. ReadAepParameterPointer does
    /// exactly the same. a must be non-null.
    /// </summary>
    internal static unsafe dalsaza.ParameterBase** GetAepParameterPointer(std.AllocatorEp* a)
    {
        return *(dalsaza.ParameterBase***)a;
    }

    internal static unsafe dalsaza.ParameterBase** ReadAepParameterPointer(std.AllocatorEp* a)
    {
        return *(dalsaza.ParameterBase***)a;
    }

    /// <summary>
    /// Passes both arguments to ygq. ClearAepParameters below forwards a alone to ydh.
    /// </summary>
    internal static unsafe void SetAepParameterPointer(std.AllocatorEp* a, dalsaza.ParameterBase** _Val)
    {
        ygq(a, _Val);
    }

    internal static unsafe void ClearAepParameters(std.AllocatorEp* a)
    {
        ydh(a);
    }

    /// <summary>
    /// Calls ybr with a first and w second, then returns a.
    /// </summary>
    internal static unsafe MelsaRen.HgState* AssignHg(MelsaRen.HgState* a, MelsaRen.HgState* w)
    {
        ybr(a, w);
        return a;
    }

    /// <summary>
    /// The body is empty, so a is neither read nor changed. ReleaseUw, ReleaseUwBxty,
    /// ReleaseValInfo2 and ReleaseAzd are also empty.
    /// </summary>
    internal static unsafe void ReleaseUy(std.BufferSource* a)
    {
    }

    internal static unsafe void ReleaseUw(std.BufferValue* a)
    {
    }

    internal static unsafe std.wq* AssignWqAllocator(std.wq* a, std.wq* _Al)
    {
        return a;
    }

    /// <summary>
    /// A pure pointer reinterpretation with no conversion or check. ReinterpretJgAsUx does the
    /// same.
    /// </summary>
    internal static unsafe std.BufferView* CastJgToUx(std.SizeTraits* a)
    {
        return (std.BufferView*)a;
    }

    internal static unsafe std.BufferView* ReinterpretJgAsUx(std.SizeTraits* a)
    {
        return (std.BufferView*)a;
    }

    internal static unsafe void ReleaseUwBxty(std.BufferValue._Bxty* a)
    {
    }

    internal static unsafe std.BufferView* AssignUxAllocator(std.BufferView* a, std.BufferView* _Al)
    {
        return a;
    }

    internal static unsafe void ReleaseValInfo2(google.LookupTableAzc.ValInfo* a)
    {
    }

    internal static unsafe void ReleaseAzd(google.LookupTableAzc.AzcNode* a)
    {
    }

    internal static unsafe std.wq* AssignWq(std.wq* a, std.wq* A_0)
    {
        return a;
    }

    internal static unsafe std.BufferView* AssignUx(std.BufferView* a, std.BufferView* A_0)
    {
        return a;
    }

    /// <summary>
    /// Skips null; otherwise passes p to my_free. FreePointerSlot, FreeHcPointer,
    /// FreeVoronoiVertex, FreeVoronoiCell and FreeDataPoint repeat this guard for their types.
    /// </summary>
    internal static unsafe void FreeUo(MelsaRen.NativeNode* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreePointerSlot(void** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeHcPointer(MelsaRen.CoordBlock** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeVoronoiVertex(MelsaRen.VoronoiVertex* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeVoronoiCell(MelsaRen.VoronoiCell* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeDataPoint(MelsaRen.DataPoint* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    /// <summary>
    /// Supplies the empty DataPoint pointer. NullVoronoiCell, NullVoronoiVertex, NullHcPointer and
    /// NullVoidPointer do the same for their types.
    /// </summary>
    internal static unsafe MelsaRen.DataPoint* NullDataPoint()
    {
        return null;
    }

    /// <summary>
    /// Returns false for any a without reading it, as do IsAorInvalid and IsAosInvalid. IsAotReady,
    /// by contrast, always returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAoqInvalid(MelsaRen.aoq* a)
    {
        return false;
    }

    internal static unsafe MelsaRen.VoronoiCell* NullVoronoiCell()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAorInvalid(MelsaRen.aor* a)
    {
        return false;
    }

    internal static unsafe MelsaRen.VoronoiVertex* NullVoronoiVertex()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAosInvalid(MelsaRen.aos* a)
    {
        return false;
    }

    internal static unsafe MelsaRen.CoordBlock** NullHcPointer()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAotReady(MelsaRen.aot* a)
    {
        return true;
    }

    internal static unsafe void** NullVoidPointer()
    {
        return null;
    }
}
