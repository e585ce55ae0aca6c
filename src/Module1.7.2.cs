/*
 * Static helpers for unmanaged memory and small value operations, with no state of their own. Most
 * of them come in families for each element type: Alloc, Resize and Realloc turn an element count
 * into a byte count using a fixed size per type, then call my_malloc or my_realloc. The matching
 * Free and Release helpers give the block back through my_free. Alongside these are constant stubs
 * that return null, true or false, and placement-new overloads that hand back the address they are
 * given. A few wrappers pass their arguments on to short-named routines in a fixed order, and
 * there are small float and integer math helpers.
 */
using System;
using MelsaRen;
using DentalConstruction;

internal partial class Module1 {
    /// <summary>
    /// Returns null without allocating. EmptyVertexPointers below does the same, so a caller cannot
    /// tell the two results apart.
    /// </summary>
    internal static unsafe CVertex** GetNullVertexPointers()
    {
        return null;
    }

    internal static unsafe CVertex** EmptyVertexPointers()
    {
        return null;
    }

    /// <summary>
    /// Returns the argument unchanged, including null.
    /// </summary>
    internal static unsafe CVertex** PassThroughVertexPointers(CVertex** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Where as it is, with no allocation, so the caller owns the storage at that address.
    /// The type of tag only selects among the PlacementNew overloads, and size is not read.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bm.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe CoordBlock* BlendCoordsFromEdge(EdgeRecord* edge, CoordBlock* result, CoordBlock* coords)
    {
        // ahrr is called on result before zkh sees it, so whatever ahrr does to result comes
        // first.
        ahrr(result);
        // edge, coords and result are all handed to zkh as plain float pointers, so zkh sees each
        // structure only as a run of floats.
        zkh((float*)edge, (float*)coords, (float*)result);
        // Returns the result pointer it was given, so the call can feed straight into another
        // expression.
        return result;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, bi.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Always returns true, whatever the argument, null included.
    /// </summary>
    internal static unsafe bool IsPropertyVisualizationValid(ObjectPropertyVisualizationObject* visualization)
    {
        return true;
    }

    /// <summary>
    /// Passes pool and the flag to zli unchanged and adds no checks of its own.
    /// </summary>
    internal static unsafe void ReleaseBztPool(BztRecord* pool, bool freeAllMemoryNow)
    {
        zli(pool, freeAllMemoryNow);
    }

    /// <summary>
    /// Same order as BlendCoordsFromEdge: ahrr runs on result first. Then vrm receives edge, vector
    /// and result as float pointers, and result is returned.
    /// </summary>
    internal static unsafe CoordBlock* BlendCoordsFromVector(EdgeRecord* edge, CoordBlock* result, CoordBlock* vector)
    {
        ahrr(result);
        vrm((float*)edge, (float*)vector, (float*)result);
        return result;
    }

    internal static unsafe void FreeDirectionData(ObjectPropertyVisualizationObject.testDirectionStructure* p)
    {
        // The null check means a block that was never allocated can be passed here without
        // reaching my_free.
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* GetNullDirection()
    {
        return null;
    }

    /// <summary>
    /// Constant false: the pool argument is never read.
    /// </summary>
    internal static unsafe bool IsBztEmpty(BztRecord* pool)
    {
        return false;
    }

    /// <summary>
    /// Treats direction records as 128 bytes each, and the byte count is nNewElems times 128.
    /// </summary>
    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* ResizeDirections(ObjectPropertyVisualizationObject.testDirectionStructure* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            // A null old pointer always leads to a fresh my_malloc, and nOldElems is not looked
            // at. For example, nNewElems 4 requests 512 bytes.
            return (ObjectPropertyVisualizationObject.testDirectionStructure*)my_malloc(unchecked(nNewElems * 128uL));
        }
        // Equal counts return the same pointer without calling the allocator, so existing pointers
        // into the block stay valid.
        if (nOldElems == nNewElems) {
            return pOld;
        }
        // Any other count change goes through my_realloc, which may return a different address.
        // The product is unchecked, so a count above 2^64/128 wraps to a smaller byte request.
        return (ObjectPropertyVisualizationObject.testDirectionStructure*)my_realloc(pOld, unchecked(nNewElems * 128uL));
    }

    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* AllocDirections(ulong nElems)
    {
        // A zero count returns null and never calls my_malloc. A count of 3 requests 384 bytes.
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (ObjectPropertyVisualizationObject.testDirectionStructure*)my_malloc(unchecked(nElems * 128uL));
    }

    internal static unsafe void FreeDirectionBlock(ObjectPropertyVisualizationObject.testDirectionStructure* ptr)
    {
        // Unlike FreeDirectionData, there is no null check here: the pointer goes straight to
        // my_free.
        my_free(ptr);
    }

    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* GetNullDirectionBlock()
    {
        return null;
    }

    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* PassThroughDirection(ObjectPropertyVisualizationObject.testDirectionStructure* _Arg)
    {
        return _Arg;
    }

    internal static bool HasNoDirections()
    {
        return false;
    }

    /// <summary>
    /// Has no zero guard, so a count of 0 reaches my_malloc as a 0-byte request.
    /// </summary>
    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* AllocDirectionsRaw(ulong nElems)
    {
        return (ObjectPropertyVisualizationObject.testDirectionStructure*)my_malloc(unchecked(nElems * 128uL));
    }

    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* ReallocDirections(ObjectPropertyVisualizationObject.testDirectionStructure* ptr, ulong nElems)
    {
        // Resizes to nElems times 128 bytes. Callers must keep the returned pointer, since the
        // block may have moved.
        return (ObjectPropertyVisualizationObject.testDirectionStructure*)my_realloc(ptr, unchecked(nElems * 128uL));
    }

    internal static unsafe bool IsDirectionPtrInvalid(ObjectPropertyVisualizationObject.testDirectionStructure* pPtr)
    {
        return false;
    }

    internal static unsafe HyRecord* AssignHy2(HyRecord* target, HyRecord* other)
    {
        // target and other are both handed to aqtu as ReferenceBase pointers. Returning target
        // lets assignments chain, as in a = b = c.
        aqtu((ReferenceBase*)target, (ReferenceBase*)other);
        return target;
    }

    internal static double NaNValue()
    {
        // The 64-bit pattern is reinterpreted as a double bit for bit, not converted numerically.
        // Every call therefore yields the same bits.
        return BitConverter.Int64BitsToDouble(9221120237041090560L);
    }

    internal static int Pow(int @base, int exponent)
    {
        // Math.Pow works in double and the cast truncates toward zero. Pow(2, 10) gives 1024.0 and
        // then 1024, while Pow(2, -1) gives 0.5 and then 0.
        return (int)Math.Pow(@base, exponent);
    }

    internal static float Ceil(float x)
    {
        return ceilf(x);
    }

    /// <summary>
    /// Compares the first four bytes of each color as one int, so two colors are equal only when
    /// those bytes match exactly.
    /// </summary>
    internal static unsafe bool ColorsEqual(ColorRGBA* color, ColorRGBA* col)
    {
        return *(int*)color == *(int*)col;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ca.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ah.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static float SignOf(float val)
    {
        float sign;
        // Zero and negative zero both return 1, because -0f < 0f is false. NaN also returns 1,
        // since every comparison with NaN is false.
        if (val < 0f) {
            sign = -1f;
        }
        else {
            sign = 1f;
        }
        return sign;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, em.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void ReleaseBzw(BzwRecord* record)
    {
        // The record is passed to ahpx as a ReferenceBase pointer. The same call releases
        // CbbRecord further down.
        ahpx((ReferenceBase*)record);
    }

    internal static unsafe float* CaiAsFloats(CaiFloatValue* value)
    {
        // Reinterprets the value in place without copying it, so a write through the returned
        // pointer changes the CaiFloatValue itself.
        return (float*)value;
    }

    internal static unsafe void ReleaseCaj(CajRecord* record, bool freeAllMemoryNow)
    {
        // Passes the record and flag to zoj unchanged; ReleaseArt does the same with ztk.
        zoj(record, freeAllMemoryNow);
    }

    internal static unsafe void ReleaseArt(ArtRecord* record, bool freeAllMemoryNow)
    {
        ztk(record, freeAllMemoryNow);
    }

    internal static unsafe void FreeMeshArray(MeshObject** p)
    {
        // Frees only the pointer array. The MeshObject instances its slots refer to are not passed
        // to my_free here.
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe void FreeRangeImageArray(RangeImageObject** p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe void FreeCaiBlock(CaiFloatValue* p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe void FreeBukBlock(BukRecord* p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe BukRecord* GetNullBuk()
    {
        return null;
    }

    internal static unsafe bool IsCadValid(CadRecord* record)
    {
        return true;
    }

    internal static unsafe CaiFloatValue* GetNullCai()
    {
        return null;
    }

    internal static unsafe bool IsCajValid(CajRecord* record)
    {
        return true;
    }

    internal static unsafe RangeImageObject** GetNullRangeImageArray()
    {
        return null;
    }

    internal static unsafe bool IsCakValid(CakRecord* record)
    {
        return true;
    }

    internal static unsafe MeshObject** GetNullMeshArray()
    {
        return null;
    }

    internal static unsafe bool IsCalValid(CalRecord* record)
    {
        return true;
    }

    /// <summary>
    /// Each slot holds one pointer and takes 8 bytes. Growing from 4 to 10 slots reallocates to 80
    /// bytes, while a null pOld gets a fresh 80-byte block.
    /// </summary>
    internal static unsafe MeshObject** ResizeMeshArray(MeshObject** pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (MeshObject**)my_malloc(unchecked(nNewElems * 8uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (MeshObject**)my_realloc(pOld, unchecked(nNewElems * 8uL));
    }

    internal static unsafe MeshObject** AllocMeshArray(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (MeshObject**)my_malloc(unchecked(nElems * 8uL));
    }

    /// <summary>
    /// Same sequence as ResizeMeshArray, with 8 bytes for each RangeImageObject pointer.
    /// </summary>
    internal static unsafe RangeImageObject** ResizeRangeImageArray(RangeImageObject** pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (RangeImageObject**)my_malloc(unchecked(nNewElems * 8uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (RangeImageObject**)my_realloc(pOld, unchecked(nNewElems * 8uL));
    }

    internal static unsafe RangeImageObject** AllocRangeImageArray(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (RangeImageObject**)my_malloc(unchecked(nElems * 8uL));
    }

    /// <summary>
    /// CaiFloatValue entries take 16 bytes each. Going from 2 to 6 entries reallocates to 96 bytes,
    /// and equal counts return pOld untouched.
    /// </summary>
    internal static unsafe CaiFloatValue* ResizeCaiBlock(CaiFloatValue* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (CaiFloatValue*)my_malloc(unchecked(nNewElems * 16uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (CaiFloatValue*)my_realloc(pOld, unchecked(nNewElems * 16uL));
    }

    internal static unsafe CaiFloatValue* AllocCaiBlock(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (CaiFloatValue*)my_malloc(unchecked(nElems * 16uL));
    }

    internal static unsafe CaiFloatValue* PassThroughCai(CaiFloatValue* value)
    {
        return value;
    }

    /// <summary>
    /// SurfaceType entries take 2 bytes each, so 7 entries come to 14 bytes.
    /// </summary>
    internal static unsafe SurfaceType* ResizeSurfaceTypes(SurfaceType* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (SurfaceType*)my_malloc(unchecked(nNewElems * 2uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (SurfaceType*)my_realloc(pOld, unchecked(nNewElems * 2uL));
    }

    internal static unsafe SurfaceType* AllocSurfaceTypes(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (SurfaceType*)my_malloc(unchecked(nElems * 2uL));
    }

    /// <summary>
    /// BukRecord entries take 8 bytes each: 5 entries request 40 bytes.
    /// </summary>
    internal static unsafe BukRecord* ResizeBukBlock(BukRecord* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (BukRecord*)my_malloc(unchecked(nNewElems * 8uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (BukRecord*)my_realloc(pOld, unchecked(nNewElems * 8uL));
    }

    internal static unsafe BukRecord* AllocBukBlock(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (BukRecord*)my_malloc(unchecked(nElems * 8uL));
    }

    /// <summary>
    /// 8 bytes per IMesh pointer, with the same order of checks: null first, then equal counts,
    /// then realloc.
    /// </summary>
    internal static unsafe IMesh** ResizeIMeshArray(IMesh** pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (IMesh**)my_malloc(unchecked(nNewElems * 8uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (IMesh**)my_realloc(pOld, unchecked(nNewElems * 8uL));
    }

    internal static unsafe IMesh** AllocIMeshArray(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (IMesh**)my_malloc(unchecked(nElems * 8uL));
    }

    internal static unsafe BukRecord* PassThroughBuk(BukRecord* _Arg)
    {
        return _Arg;
    }

    internal static unsafe IhRecord* PassThroughIh(IhRecord* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ReleaseMeshArray(MeshObject** ptr)
    {
        // The Release forms skip the null check that the Free forms make, so the pointer, null
        // included, goes directly to my_free.
        my_free(ptr);
    }

    internal static unsafe void ReleaseRangeImageArray(RangeImageObject** ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void ReleaseCaiBlock(CaiFloatValue* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void ReleaseBukBlock(BukRecord* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe BukRecord* GetEmptyBuk()
    {
        return null;
    }

    internal static unsafe CaiFloatValue* GetEmptyCai()
    {
        return null;
    }

    internal static unsafe CaiFloatValue* ReturnCai(CaiFloatValue* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// A constant stub: the method reads nothing and returns true on every call.
    /// </summary>
    internal static bool IsAlwaysValid()
    {
        return true;
    }

    internal static unsafe RangeImageObject** GetEmptyRangeImageArray()
    {
        return null;
    }

    internal static unsafe RangeImageObject** PassThroughRangeImageArray(RangeImageObject** _Arg)
    {
        return _Arg;
    }

    internal static bool IsReadyState()
    {
        return true;
    }

    internal static unsafe MeshObject** GetEmptyMeshArray()
    {
        return null;
    }

    internal static unsafe MeshObject** PassThroughMeshArray(MeshObject** _Arg)
    {
        return _Arg;
    }

    internal static bool IsConfigured()
    {
        return true;
    }

    internal static unsafe SurfaceType* PassThroughSurfaceTypes(SurfaceType* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MeshObject** AllocMeshArrayUnchecked(ulong nElems)
    {
        // The Unchecked allocation forms leave out the zero-count guard of their Alloc
        // counterparts, so a count of 0 still calls my_malloc.
        return (MeshObject**)my_malloc(unchecked(nElems * 8uL));
    }

    internal static unsafe MeshObject** ReallocMeshArray(MeshObject** ptr, ulong nElems)
    {
        return (MeshObject**)my_realloc(ptr, unchecked(nElems * 8uL));
    }

    internal static unsafe RangeImageObject** AllocRangeImageArrayUnchecked(ulong nElems)
    {
        return (RangeImageObject**)my_malloc(unchecked(nElems * 8uL));
    }

    internal static unsafe RangeImageObject** ReallocRangeImageArray(RangeImageObject** ptr, ulong nElems)
    {
        return (RangeImageObject**)my_realloc(ptr, unchecked(nElems * 8uL));
    }

    internal static unsafe CaiFloatValue* AllocCaiBlockUnchecked(ulong nElems)
    {
        return (CaiFloatValue*)my_malloc(unchecked(nElems * 16uL));
    }

    internal static unsafe CaiFloatValue* ReallocCaiBlock(CaiFloatValue* ptr, ulong nElems)
    {
        return (CaiFloatValue*)my_realloc(ptr, unchecked(nElems * 16uL));
    }

    internal static unsafe SurfaceType* AllocSurfaceTypesUnchecked(ulong nElems)
    {
        return (SurfaceType*)my_malloc(unchecked(nElems * 2uL));
    }

    internal static unsafe SurfaceType* ReallocSurfaceTypes(SurfaceType* ptr, ulong nElems)
    {
        return (SurfaceType*)my_realloc(ptr, unchecked(nElems * 2uL));
    }

    internal static unsafe IMesh** PassThroughIMeshArray(IMesh** _Arg)
    {
        return _Arg;
    }

    internal static unsafe BukRecord* AllocBukBlockUnchecked(ulong nElems)
    {
        return (BukRecord*)my_malloc(unchecked(nElems * 8uL));
    }

    internal static unsafe BukRecord* ReallocBukBlock(BukRecord* ptr, ulong nElems)
    {
        return (BukRecord*)my_realloc(ptr, unchecked(nElems * 8uL));
    }

    internal static unsafe IMesh** AllocIMeshArrayUnchecked(ulong nElems)
    {
        return (IMesh**)my_malloc(unchecked(nElems * 8uL));
    }

    internal static unsafe IMesh** ReallocIMeshArray(IMesh** ptr, ulong nElems)
    {
        return (IMesh**)my_realloc(ptr, unchecked(nElems * 8uL));
    }

    /// <summary>
    /// The argument is never read and the result is always null, whatever pointer is passed.
    /// </summary>
    internal static unsafe CaiFloatValue* GetEmptyCaiFor(CaiFloatValue* bogus_to_detect_TData_including_polymorphic_cases)
    {
        return null;
    }

    internal static unsafe bool IsCaiValid(CaiFloatValue* pPtr)
    {
        return true;
    }

    internal static unsafe EdgeRecord* ReallocHeBlock(EdgeRecord* ptr, ulong nElems)
    {
        return (EdgeRecord*)my_realloc(ptr, unchecked(nElems * 64uL));
    }

    /// <summary>
    /// EdgeRecord blocks use 64 bytes per element. Growing from 3 to 5 elements reallocates to 320
    /// bytes.
    /// </summary>
    internal static unsafe EdgeRecord* ResizeHeBlock(EdgeRecord* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (EdgeRecord*)my_malloc(unchecked(nNewElems * 64uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (EdgeRecord*)my_realloc(pOld, unchecked(nNewElems * 64uL));
    }

    internal static unsafe EdgeRecord* AllocHeBlockUnchecked(ulong nElems)
    {
        return (EdgeRecord*)my_malloc(unchecked(nElems * 64uL));
    }

    internal static unsafe EdgeRecord* AllocHeBlock(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (EdgeRecord*)my_malloc(unchecked(nElems * 64uL));
    }

    internal static unsafe sbyte* ReallocByteBuffer(sbyte* ptr, ulong nElems)
    {
        // Byte buffers use the count directly as the byte size, with no multiplication, so there
        // is no wraparound to consider.
        return (sbyte*)my_realloc(ptr, nElems);
    }

    /// <summary>
    /// Same order as the other Resize helpers: null gets my_malloc(nNewElems), equal counts return
    /// pOld, and any other change calls my_realloc.
    /// </summary>
    internal static unsafe sbyte* ResizeByteBuffer(sbyte* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (sbyte*)my_malloc(nNewElems);
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (sbyte*)my_realloc(pOld, nNewElems);
    }

    internal static unsafe sbyte* AllocByteBufferUnchecked(ulong nElems)
    {
        return (sbyte*)my_malloc(nElems);
    }

    internal static unsafe sbyte* AllocByteBuffer2(ulong nElems)
    {
        // A zero length returns null without touching my_malloc.
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (sbyte*)my_malloc(nElems);
    }

    internal static bool IsByteBufferReady()
    {
        return true;
    }

    internal static unsafe sbyte* PassThroughByteBuffer(sbyte* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Clamps val into [min, max] after converting both int bounds to float. ClampFloat(7.5f, 0, 5)
    /// gives 5, and ClampFloat(-2f, 0, 5) gives 0.
    /// </summary>
    internal static float ClampFloat(float val, int min, int max)
    {
        float lower = min;
        float result;
        // The lower bound is tested first. With min 5 and max 2, a val of 3 gives 5 and a val of
        // 10 gives 2. A NaN val fails both tests and comes back as NaN.
        if (val < lower) {
            result = lower;
        }
        else {
            float upper = max;
            float clamped;
            if (val > upper) {
                clamped = upper;
            }
            else {
                clamped = val;
            }
            result = clamped;
        }
        return result;
    }

    internal static bool IsNormalized()
    {
        return true;
    }

    internal static unsafe bool IsAsiValid(AsiRecord* record)
    {
        return true;
    }

    internal static unsafe void ReleaseByteBuffer(sbyte* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeByteBuffer(sbyte* p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe sbyte* GetEmptyByteBuffer()
    {
        return null;
    }

    internal static unsafe sbyte* GetNullByteBuffer()
    {
        return null;
    }

    /// <summary>
    /// Constant false: the pointer is never read.
    /// </summary>
    internal static unsafe bool IsSurfaceTypeInvalid(SurfaceType* pPtr)
    {
        return false;
    }

    internal static bool IsDisabled()
    {
        return false;
    }

    internal static unsafe bool IsArtInvalid(ArtRecord* record)
    {
        return false;
    }

    internal static unsafe void ReleaseSurfaceTypes(SurfaceType* ptr)
    {
        my_free(ptr);
    }

    /// <summary>
    /// Null-checked free for SurfaceType blocks; ReleaseSurfaceTypes above frees without the check.
    /// </summary>
    internal static unsafe void FreeSurfaceTypes(SurfaceType* p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe SurfaceType* GetEmptySurfaceTypes()
    {
        return null;
    }

    internal static unsafe SurfaceType* GetNullSurfaceTypes()
    {
        return null;
    }

    internal static unsafe bool IsAaqValid(AaqRecord* record)
    {
        return true;
    }

    internal static unsafe void ReleaseIMeshArray(IMesh** ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeIMeshArray(IMesh** p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe IMesh** GetEmptyIMeshArray()
    {
        return null;
    }

    internal static bool IsIMeshArrayReady()
    {
        return true;
    }

    internal static unsafe bool IsAtaValid(AtaRecord* record)
    {
        return true;
    }

    internal static unsafe void ReleaseHeBlock(EdgeRecord* ptr)
    {
        my_free(ptr);
    }

    /// <summary>
    /// Null-checked free for EdgeRecord blocks. Use it when the block may never have been
    /// allocated.
    /// </summary>
    internal static unsafe void FreeHeBlock(EdgeRecord* p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe EdgeRecord* GetEmptyHeBlock()
    {
        return null;
    }

    internal static unsafe EdgeRecord* GetNullHeBlock()
    {
        return null;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, bl.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ae.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe IMesh* ReadMeshHolder(VelneBex.fr.__l2.MeshHolder* holder)
    {
        // Reads the first pointer-sized slot of the holder and returns it as the mesh pointer,
        // which may be null.
        return *(IMesh**)holder;
    }

    internal static unsafe bool HasLiveMesh(VelneBex.fr.__l2.MeshHolder* holder)
    {
        // The same first slot is read as a 64-bit integer, which gives the mesh address as a
        // number.
        ulong meshAddress = (ulong) *(long*)holder;
        byte result;
        // The zero test short-circuits, so ahxe is never called for an empty holder. Otherwise it
        // receives the address 8 bytes past the mesh, and only a positive result counts as live.
        if (meshAddress != 0uL && ahxe(meshAddress + 8ul) > 0) {
            result = 1;
        }
        else {
            result = 0;
        }
        return result != 0;
    }

    internal static unsafe void ReleaseCbb(CbbRecord* record)
    {
        ahpx((ReferenceBase*)record);
    }

    /// <summary>
    /// Does nothing; the record is never read.
    /// </summary>
    internal static unsafe void NoOpCbd(CbdRecord* record)
    {
    }

    internal static unsafe void* DeleteIfFlagged(PerformanceVertexOperations* operations, uint flags)
    {
        // ajbk runs every time, before the flag is looked at.
        ajbk(operations);
        // Bit 0 of flags alone decides whether deletion happens: flags 1 or 3 delete, while 0 or 2
        // do not.
        if ((flags & 1u) != 0) {
            // Deletes the object with a size of 16 bytes.
            delete(operations, 16ul);
        }
        // The same address is returned either way. When bit 0 was set it no longer refers to a
        // live object, and callers must not use it afterwards.
        return operations;
    }

    internal static unsafe CbbRecord* AssignCbb(CbbRecord* target, CbbRecord* other)
    {
        // Same order as AssignHy2: aqtu gets target and other as ReferenceBase pointers, and
        // target is returned for chaining.
        aqtu((ReferenceBase*)target, (ReferenceBase*)other);
        return target;
    }

    internal static unsafe void FreeIh(IhRecord* p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe void FreeCbd(CbdRecord* p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe void DisposeIMeshArray(IMesh** p)
    {
        if (p != null) {
            my_free(p);
        }
    }

    internal static unsafe IMesh** GetEmptyIMeshPointer()
    {
        return null;
    }

    internal static unsafe bool IsCbeValid(CbeRecord* record)
    {
        return true;
    }

    internal static unsafe CbdRecord* GetEmptyCbd()
    {
        return null;
    }

    internal static unsafe bool IsCbfValid(CbfRecord* record)
    {
        return true;
    }

    internal static unsafe bool IsCbgInvalid(CbgBuffer* buffer)
    {
        return false;
    }

    internal static unsafe IhRecord* AssignIh(IhRecord* target, IhRecord* other)
    {
        aqtu((ReferenceBase*)target, (ReferenceBase*)other);
        return target;
    }

    /// <summary>
    /// Matches ResizeIMeshArray exactly: 8 bytes per pointer, null first, then equal counts, then
    /// realloc.
    /// </summary>
    internal static unsafe IMesh** ResizeIMeshPointers(IMesh** pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (IMesh**)my_malloc(unchecked(nNewElems * 8uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (IMesh**)my_realloc(pOld, unchecked(nNewElems * 8uL));
    }

    internal static unsafe IMesh** AllocIMeshPointers(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (IMesh**)my_malloc(unchecked(nElems * 8uL));
    }

    /// <summary>
    /// IhRecord entries take 16 bytes each, so 4 entries come to 64 bytes.
    /// </summary>
    internal static unsafe IhRecord* ResizeIhBlock(IhRecord* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (IhRecord*)my_malloc(unchecked(nNewElems * 16uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (IhRecord*)my_realloc(pOld, unchecked(nNewElems * 16uL));
    }

    internal static unsafe IhRecord* AllocIhBlock(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (IhRecord*)my_malloc(unchecked(nElems * 16uL));
    }

    /// <summary>
    /// CbdRecord entries take 72 bytes each. Growing from 3 to 5 entries reallocates to 360 bytes.
    /// </summary>
    internal static unsafe CbdRecord* ResizeCbdBlock(CbdRecord* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (CbdRecord*)my_malloc(unchecked(nNewElems * 72uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (CbdRecord*)my_realloc(pOld, unchecked(nNewElems * 72uL));
    }

    internal static unsafe CbdRecord* AllocCbdBlock(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (CbdRecord*)my_malloc(unchecked(nElems * 72uL));
    }

    internal static unsafe CbdRecord* PassThroughCbd(CbdRecord* record)
    {
        return record;
    }

    /// <summary>
    /// BdnRecord entries take 24 bytes each: 10 entries request 240 bytes.
    /// </summary>
    internal static unsafe BdnRecord* ResizeBdnBlock(BdnRecord* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null) {
            return (BdnRecord*)my_malloc(unchecked(nNewElems * 24uL));
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (BdnRecord*)my_realloc(pOld, unchecked(nNewElems * 24uL));
    }

    internal static unsafe BdnRecord* AllocBdnBlock(ulong nElems)
    {
        if (unchecked(nElems == 0uL)) {
            return null;
        }
        return (BdnRecord*)my_malloc(unchecked(nElems * 24uL));
    }

    internal static unsafe bool ContainsIhKey(CbgBuffer* buffer, IhRecord* key)
    {
        byte result;
        // zyb is called with 0 as its third argument. A negative result means absent, and zero or
        // any positive value counts as found.
        if (zyb(buffer, key, 0) < 0) {
            result = 0;
        }
        else {
            result = 1;
        }
        return result != 0;
    }

    internal static unsafe CbdRecord* ReturnCbd(CbdRecord* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CbbRecord* ReturnCbb(CbbRecord* _Arg)
    {
        return _Arg;
    }

    internal static unsafe BdnRecord* ReturnBdn(BdnRecord* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ReleaseIh(IhRecord* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void ReleaseCbd(CbdRecord* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void ReleaseIMeshPointers(IMesh** ptr)
    {
        my_free(ptr);
    }

    internal static unsafe IMesh** GetNullIMeshPointers()
    {
        return null;
    }

    internal static unsafe IMesh** ReturnIMeshPointers(IMesh** _Arg)
    {
        return _Arg;
    }

    internal static bool IsIMeshReady()
    {
        return true;
    }

    internal static unsafe CbdRecord* GetNullCbdBlock()
    {
        return null;
    }

    internal static bool IsCbdReady()
    {
        return true;
    }

    /// <summary>
    /// Constant false, with no state read.
    /// </summary>
    internal static bool IsDisposed()
    {
        return false;
    }

    internal static unsafe IMesh** AllocIMeshBuffer(ulong nElems)
    {
        // No zero guard: a count of 0 reaches my_malloc as a 0-byte request.
        return (IMesh**)my_malloc(unchecked(nElems * 8uL));
    }

    internal static unsafe IMesh** ReallocIMeshBuffer(IMesh** ptr, ulong nElems)
    {
        return (IMesh**)my_realloc(ptr, unchecked(nElems * 8uL));
    }

    internal static unsafe IhRecord* AllocIhBuffer(ulong nElems)
    {
        // IhRecord buffers use 16 bytes per element with no zero guard. A count of 2 requests 32
        // bytes.
        return (IhRecord*)my_malloc(unchecked(nElems * 16uL));
    }
}
