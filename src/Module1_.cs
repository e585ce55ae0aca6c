/*
 * Static helpers that let managed code drive native memory and native objects through raw
 * pointers. Typed allocation helpers turn an element count into a byte count, using a fixed size
 * per element type, and call my_malloc, my_realloc and my_free. Pairs of them (allocate or null,
 * resize, free) cover one buffer's whole lifetime. Other helpers swap, compare and dereference
 * pointer slots for sorting, reinterpret one pointer type as another, or forward releases and
 * inserts to other routines. A further group stores ViewerObject references in native memory as
 * GCHandle values, and DetectHostExecutable sets the shared field nku by checking assembly paths.
 */
#pragma warning disable 1591

using MelsaRen;
using MelsaRen.Sorter;
using VelneBex;
using solveren.threading;
using google;
using std;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;


internal static partial class Module1
{
    
    /// <summary>
    /// Forwards to Math.Pow, so that method's special cases apply: Pow(-8, 1.0 / 3) yields NaN
    /// rather than -2, because the base is negative and the exponent is not an integer.
    /// </summary>
    internal static double Pow(double @base, double exponent)
    {
        return Math.Pow(@base, exponent);
    }
    
    internal static double Floor(double x)
    {
        return Math.Floor(x);
    }
    
    /// <summary>
    /// Math.Ceiling rounds toward positive infinity, so Ceil(-1.5) is -1 and Ceil(1.2) is 2.
    /// </summary>
    internal unsafe static double Ceil(double x)
    {
        return Math.Ceiling(x);
    }
    
    /// <summary>
    /// Pure reinterpretation: the same address comes back typed as int*, and nothing is read or
    /// copied.
    /// </summary>
    internal unsafe static int* ToIntPointer(HandleWrapper* a)
    {
        return ((int*)(a));
    }
    
    /// <summary>
    /// Passes both arguments unchanged to aazx; the flag is forwarded as given and not inspected
    /// here.
    /// </summary>
    internal unsafe static void FreeBuffer(NativeAllocator* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        aazx(a, freeAllMemoryNow);
        return;
    }
    
    /// <summary>
    /// The byte count is nElems times 4, so 10 elements ask my_realloc for 40 bytes. Callers must
    /// replace their pointer with the returned one, because my_realloc may move the block.
    /// </summary>
    internal unsafe static uint* ReallocUIntArray(uint* ptr, ulong nElems)
    {
        return ((uint*)(my_realloc(((void*)(ptr)), ((ulong)(nElems * 4)))));
    }
    
    /// <summary>
    /// Three cases: a null pOld gets a fresh my_malloc of nNewElems * 4 bytes, an unchanged count
    /// returns pOld as is, and any other count goes through my_realloc. copyData is never read, so
    /// copying depends only on how my_realloc behaves.
    /// </summary>
    internal unsafe static uint* ResizeUIntArray(uint* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if ((pOld == null))
        {
            return ((uint*)(my_malloc(((ulong)(nNewElems * 4)))));
        }
        else
        {
            if ((nOldElems == nNewElems))
            {
                return pOld;
            }
            else
            {
                return ((uint*)(my_realloc(((void*)(pOld)), ((ulong)(nNewElems * 4)))));
            }
        }
    }
    
    /// <summary>
    /// Unlike AllocUIntArrayOrNull below, a count of zero still reaches my_malloc as a zero-byte
    /// request.
    /// </summary>
    internal unsafe static uint* AllocUIntArray(ulong nElems)
    {
        return ((uint*)(my_malloc(((ulong)(nElems * 4)))));
    }
    
    /// <summary>
    /// A zero count returns null without calling the allocator, so a null pointer can stand for an
    /// empty array. Any other count allocates nElems * 4 bytes, for example 8 bytes for 2 elements.
    /// </summary>
    internal unsafe static uint* AllocUIntArrayOrNull(ulong nElems)
    {
        if ((nElems == 0))
        {
            return null;
        }
        else
        {
            return ((uint*)(my_malloc(((ulong)(nElems * 4)))));
        }
    }
    
    internal unsafe static uint* ToUIntPointer(uint* _Arg)
    {
        return _Arg;
    }
    
    /// <summary>
    /// Forwards the record pointer and flag to zug unchanged.
    /// </summary>
    internal unsafe static void ReleaseAllocator(AtaRecord* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        zug(a, freeAllMemoryNow);
        return;
    }
    
    /// <summary>
    /// min and max arrive as ints and are widened to double before comparing. ClampDouble(7.5, 0,
    /// 5) returns 5.0. NaN fails both comparisons and is returned unchanged. If min is greater than
    /// max, the lower test wins: ClampDouble(3, 5, 2) returns 5.
    /// </summary>
    internal static double ClampDouble(double val, int min, int max)
    {
        double a;
        double b;
        double c;
        b = ((double)(min));
        if ((val < b))
        {
            c = b;
        }
        else
        {
            a = ((double)(max));
            if ((val > a))
            {
                c = a;
            }
            else
            {
                c = val;
            }
        }
        return c;
    }
    
    /// <summary>
    /// Copies the enum's numeric value into the first four bytes at a. The VelneBex value is
    /// therefore carried over to the MelsaRen type by number, not by name. Returns a so calls can
    /// be chained.
    /// </summary>
    internal unsafe static MelsaRen.InputDeviceEventType* WriteInputEventType(MelsaRen.InputDeviceEventType* a, VelneBex.InputDeviceEventType v)
    {
        *((int*)(a)) = ((int)(v));
        return a;
    }
    
    /// <summary>
    /// Change of base through natural logarithms: logbase(8, 2) is about 3. A base of 1 makes the
    /// divisor zero, so the result is infinity or NaN rather than an exception.
    /// </summary>
    internal static double logbase(double a, double @base)
    {
        return (Math.Log(a) / Math.Log(@base));
    }
    
    /// <summary>
    /// pow2(10) is 1024, and negative exponents give fractions, so pow2(-1) is 0.5.
    /// </summary>
    internal static double pow2(double e)
    {
        return Math.Pow(2, e);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AlwaysTrue()
    {
        return true;
    }
    
    /// <summary>
    /// The argument is not read; the result does not depend on the allocator passed in.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsReadyPointer(NativeAllocator* a)
    {
        return true;
    }
    
    /// <summary>
    /// my_free is called even when ptr is null. FreeUIntPointerIfNotNull below skips the call in
    /// that case.
    /// </summary>
    internal unsafe static void FreeUIntPointer(uint* ptr)
    {
        my_free(((void*)(ptr)));
        return;
    }
    
    internal unsafe static void FreeUIntPointerIfNotNull(uint* p)
    {
        if ((p != null))
        {
            my_free(((void*)(p)));
        }
    }
    
    internal unsafe static uint* GetNullUIntPointer()
    {
        return null;
    }
    
    internal unsafe static uint* GetNullUIntPointerAlt()
    {
        return null;
    }
    
    /// <summary>
    /// Placement form: no memory is allocated and the size argument is ignored. The caller's buffer
    /// address comes back so an object can be built in place.
    /// </summary>
    internal unsafe static void* PlacementNew(ulong _, void* _Where, dp.__clr_placement_new_t _1)
    {
        return _Where;
    }
    
    /// <summary>
    /// Returns false whatever string and number are passed; neither argument is read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsEmptyString(ulong inf, string str)
    {
        return false;
    }
    
    /// <summary>
    /// Reads the 64-bit slot at a, passes a non-zero value to ajki, and then zeroes the slot
    /// whether or not ajki ran. A second call on the same slot therefore sees zero and does not
    /// call ajki again.
    /// </summary>
    internal unsafe static void ReleaseSharedHandle(cfx* a)
    {
        ulong p;
        p = ((ulong)(*((long*)(a))));
        if ((p != 0))
        {
            ajki(p);
        }
        *((long*)(a)) = 0;
        return;
    }
    
    /// <summary>
    /// Same body as ReleaseSharedHandle: release through ajki if non-zero, then clear the slot.
    /// </summary>
    internal unsafe static void ReleaseSharedHandleCopy(cfx* a)
    {
        ulong p;
        p = ((ulong)(*((long*)(a))));
        if ((p != 0))
        {
            ajki(p);
        }
        *((long*)(a)) = 0;
        return;
    }
    
    /// <summary>
    /// The slot counts as holding a handle exactly when its 64-bit value is non-zero, which matches
    /// what ReleaseSharedHandle leaves behind after a release.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasSharedHandle(cfx* a)
    {
        return (*((long*)(a)) != 0);
    }
    
    /// <summary>
    /// The body is empty, so nothing at either address is released. This matches the placement
    /// overload below, which never allocates.
    /// </summary>
    internal unsafe static void delete(void* _, void* _1, ey.__clr_placement_new_t _2)
    {
    }
    
    internal unsafe static void* PlacementNew(ulong _, void* _Where, ey.__clr_placement_new_t _1)
    {
        return ((void*)(_Where));
    }
    
    /// <summary>
    /// The container pointer is reinterpreted as ceb* with no check, and aami receives the element
    /// and key. The same element pointer is returned for chaining.
    /// </summary>
    internal unsafe static ccz* InsertWithKey(cdo* a, ccz* b, int* key)
    {
        aami(((ceb*)(a)), b, key);
        return b;
    }
    
    /// <summary>
    /// Same pattern without a key: aamp gets the reinterpreted container and the element, and the
    /// element pointer is returned.
    /// </summary>
    internal unsafe static ccz* InsertValue(cdo* a, ccz* b)
    {
        aamp(((ceb*)(a)), b);
        return b;
    }
    
    /// <summary>
    /// The null check keeps my_free from being called on a null block.
    /// </summary>
    internal unsafe static void FreeRecordBlock(RecordBlock24* p)
    {
        if ((p != null))
        {
            my_free(((void*)(p)));
        }
    }
    
    /// <summary>
    /// Each RecordBlock24 element takes 24 bytes, so resizing to 3 elements requests 72 bytes. The
    /// null, same-count and realloc cases follow ResizeUIntArray, and copyData is likewise unread.
    /// </summary>
    internal unsafe static RecordBlock24* ResizeRecordBlock(RecordBlock24* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if ((pOld == null))
        {
            return ((RecordBlock24*)(my_malloc(((ulong)(nNewElems * 24)))));
        }
        else
        {
            if ((nOldElems == nNewElems))
            {
                return pOld;
            }
            else
            {
                return ((RecordBlock24*)(my_realloc(((void*)(pOld)), ((ulong)(nNewElems * 24)))));
            }
        }
    }
    
    /// <summary>
    /// A zero count yields null without calling my_malloc; otherwise nElems * 24 bytes are
    /// requested.
    /// </summary>
    internal unsafe static RecordBlock24* AllocRecordBlock(ulong nElems)
    {
        if ((nElems == 0))
        {
            return null;
        }
        else
        {
            return ((RecordBlock24*)(my_malloc(((ulong)(nElems * 24)))));
        }
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsRecordEmpty(RecordFlag* a)
    {
        return false;
    }
    
    /// <summary>
    /// abdg is called with 0 and int.MaxValue after the element. Any non-negative result counts as
    /// found, and a negative one as absent.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ContainsElement(RecordSet* a, HyRecord* elem)
    {
        return (abdg(a, elem, 0, int.MaxValue) >= 0);
    }
    
    internal unsafe static RecordBlock24* ToRecordPointer(RecordBlock24* _Arg)
    {
        return _Arg;
    }
    
    /// <summary>
    /// The argument order is kept: a goes to abcw first and b second.
    /// </summary>
    internal unsafe static void AssignHandle(HyRecord* a, HyRecord* b)
    {
        abcw(a, b);
        return;
    }
    
    /// <summary>
    /// Unlike FreeRecordBlock, this passes the pointer to my_free without testing it for null.
    /// </summary>
    internal unsafe static void FreeRecordPointer(RecordBlock24* ptr)
    {
        my_free(((void*)(ptr)));
        return;
    }
    
    /// <summary>
    /// No zero-count shortcut here: nElems * 24 goes straight to my_malloc, even when it is zero.
    /// </summary>
    internal unsafe static RecordBlock24* AllocRecords(ulong nElems)
    {
        return ((RecordBlock24*)(my_malloc(((ulong)(nElems * 24)))));
    }
    
    internal unsafe static RecordBlock24* ReallocRecords(RecordBlock24* ptr, ulong nElems)
    {
        return ((RecordBlock24*)(my_realloc(((void*)(ptr)), ((ulong)(nElems * 24)))));
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsEmptyFlag()
    {
        return false;
    }
    
    internal unsafe static RecordBlock24* RecordIdentity(RecordBlock24* _Arg)
    {
        return _Arg;
    }
    
    /// <summary>
    /// Same test as ContainsElement: a non-negative abdg result means present.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ContainsElementAlt(RecordSet* a, HyRecord* elem)
    {
        return (abdg(a, elem, 0, int.MaxValue) >= 0);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsRecordNull(RecordBlock24* pPtr)
    {
        return false;
    }
    
    /// <summary>
    /// Orders two Object3D pointers by address, read as unsigned 64-bit values, not by anything in
    /// the objects themselves. Equal addresses give false, as a strict less-than must.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool LessThanObject3DPtr(LessFunctor* a, Object3D** _Left, Object3D** _Right)
    {
        return ((ulong)(*((long*)(_Left))) < (ulong)(*((long*)(_Right))));
    }
    
    /// <summary>
    /// Empty body; the range is neither visited nor changed.
    /// </summary>
    internal unsafe static void NoOpObject3DRange(Object3D*** _First, Object3D*** _Last)
    {
    }
    
    /// <summary>
    /// Reads the 64-bit value stored at _It and returns it as the Object3D** it points to, one
    /// level of indirection removed.
    /// </summary>
    internal unsafe static Object3D** DerefObject3DIterator(Object3D*** _It)
    {
        return ((Object3D**)(*((long*)(_It))));
    }
    
    internal unsafe static Object3D** Object3DPtrIdentity(Object3D** _Val)
    {
        return _Val;
    }
    
    internal unsafe static Object3D** DerefObject3DPtrPtr(Object3D*** _Val)
    {
        return ((Object3D**)(*((long*)(_Val))));
    }
    
    internal unsafe static Object3D** Object3DPtrIdentityAlt(Object3D** _Arg)
    {
        return _Arg;
    }
    
    /// <summary>
    /// Descending order by unsigned address. The equality branch returns false explicitly, so a
    /// pair of equal pointers is never reported as ordered either way. Addresses 0x20 and 0x10
    /// compare true; reversed they compare false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CompareObject3DDescending(sort_T_inverse_order_helper* _, Object3D** a, Object3D** b)
    {
        if ((*((long*)(a)) == *((long*)(b))))
        {
            return false;
        }
        else
        {
            return ((ulong)(*((long*)(a))) > (ulong)(*((long*)(b))));
        }
    }
    
    internal unsafe static Object3D*** Object3DPtrPtrIdentity(Object3D*** _Arg)
    {
        return _Arg;
    }
    
    /// <summary>
    /// Exchanges the two 64-bit slots through a temporary; only the pointer values move, never the
    /// objects they refer to.
    /// </summary>
    internal unsafe static void SwapObject3DPtrs(Object3D** _Left, Object3D** _Right)
    {
        Object3D* _Tmp = ((Object3D*)(*((long*)(_Left))));
        *((long*)(_Left)) = *((long*)(_Right));
        *((long*)(_Right)) = ((long)(_Tmp));
        return;
    }
    
    internal unsafe static void SwapObject3DPtrsAlt(Object3D** _Left, Object3D** _Right)
    {
        Object3D* _Tmp = ((Object3D*)(*((long*)(_Left))));
        *((long*)(_Left)) = *((long*)(_Right));
        *((long*)(_Right)) = ((long)(_Tmp));
        return;
    }
    
    /// <summary>
    /// Compares the pointed-to values as signed 64-bit numbers and returns a pointer to the larger
    /// one. Ties return _Left, so with both values 5 the first argument wins.
    /// </summary>
    internal unsafe static long* MaxPointer(long* _Left, long* _Right)
    {
        long* a;
        if ((*((long*)(_Left)) >= *((long*)(_Right))))
        {
            a = _Left;
        }
        else
        {
            a = _Right;
        }
        return a;
    }
    
    internal unsafe static void* PlacementNew(ulong _, void* _Where, dk.__clr_placement_new_t _1)
    {
        return _Where;
    }

    
    /// <summary>
    /// Forwards the handle and flag to abhk unchanged.
    /// </summary>
    internal unsafe static void ReleaseViewHandle(ViewHandle* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        abhk(a, freeAllMemoryNow);
        return;
    }
    
    /// <summary>
    /// Forwards the record and flag to ztx unchanged.
    /// </summary>
    internal unsafe static void ReleaseWorkspace(AaqRecord* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ztx(a, freeAllMemoryNow);
        return;
    }
    
    /// <summary>
    /// The null check means a null pointer never reaches my_free; the two helpers below follow the
    /// same pattern.
    /// </summary>
    internal unsafe static void FreeLineSegmentPtr(LineSegment* p)
    {
        if ((p != null))
        {
            my_free(((void*)(p)));
        }
    }
    
    internal unsafe static void FreeCgvPtr(Cgv24* p)
    {
        if ((p != null))
        {
            my_free(((void*)(p)));
        }
    }
    
    internal unsafe static void FreeHcPtrPtr(CoordBlock** p)
    {
        if ((p != null))
        {
            my_free(((void*)(p)));
        }
    }
    
    internal unsafe static CoordBlock** NullHcPtrPtr()
    {
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsCguReady(CguFlag* _)
    {
        return true;
    }
    
    internal unsafe static Cgv24* NullCgv()
    {
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBwpEmpty(ViewHandle* a)
    {
        return false;
    }
    
    internal unsafe static LineSegment* NullLineSegment()
    {
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsCgwEmpty(CgwFlag* _)
    {
        return false;
    }
    
    /// <summary>
    /// A LineSegment element takes 28 bytes here, so 5 elements request 140 bytes. The null,
    /// same-count and realloc cases mirror the other Resize helpers, and copyData is unread.
    /// </summary>
    internal unsafe static LineSegment* ResizeLineSegments(LineSegment* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if ((pOld == null))
        {
            return ((LineSegment*)(my_malloc(((ulong)(nNewElems * 28)))));
        }
        else
        {
            if ((nOldElems == nNewElems))
            {
                return pOld;
            }
            else
            {
                return ((LineSegment*)(my_realloc(((void*)(pOld)), ((ulong)(nNewElems * 28)))));
            }
        }
    }

    /// <summary>
    /// Zero elements give null with no allocation; otherwise nElems * 28 bytes.
    /// </summary>
    internal unsafe static LineSegment* AllocLineSegments(ulong nElems)
    {
        if ((nElems == 0))
        {
            return null;
        }
        else
        {
            return ((LineSegment*)(my_malloc(((ulong)(nElems * 28)))));
        }
    }
    
    /// <summary>
    /// Cgv24 elements take 24 bytes each, so 4 elements request 96 bytes, with the same three cases
    /// as the other Resize helpers.
    /// </summary>
    internal unsafe static Cgv24* ResizeCgvs(Cgv24* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if ((pOld == null))
        {
            return ((Cgv24*)(my_malloc(((ulong)(nNewElems * 24)))));
        }
        else
        {
            if ((nOldElems == nNewElems))
            {
                return pOld;
            }
            else
            {
                return ((Cgv24*)(my_realloc(((void*)(pOld)), ((ulong)(nNewElems * 24)))));
            }
        }
    }

    internal unsafe static Cgv24* AllocCgvs(ulong nElems)
    {
        if ((nElems == 0))
        {
            return null;
        }
        else
        {
            return ((Cgv24*)(my_malloc(((ulong)(nElems * 24)))));
        }
    }
    
    /// <summary>
    /// The elements are pointers of 8 bytes each, so 4 entries request 32 bytes. Only the pointer
    /// array is allocated or resized, never the CoordBlock objects it points to.
    /// </summary>
    internal unsafe static CoordBlock** ResizeHcPtrs(CoordBlock** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if ((pOld == null))
        {
            return ((CoordBlock**)(my_malloc(((ulong)(nNewElems * 8)))));
        }
        else
        {
            if ((nOldElems == nNewElems))
            {
                return pOld;
            }
            else
            {
                return ((CoordBlock**)(my_realloc(((void*)(pOld)), ((ulong)(nNewElems * 8)))));
            }
        }
    }

    /// <summary>
    /// A zero count returns null; otherwise the request is 8 bytes per pointer.
    /// </summary>
    internal unsafe static CoordBlock** AllocHcPtrs(ulong nElems)
    {
        if ((nElems == 0))
        {
            return null;
        }
        else
        {
            return ((CoordBlock**)(my_malloc(((ulong)(nElems * 8)))));
        }
    }
    
    /// <summary>
    /// min is an int widened to float while max is already a float. ClampFloat(-2.5f, 0, 1f)
    /// returns 0 and ClampFloat(0.4f, 0, 1f) returns 0.4. NaN passes both tests and comes back
    /// unchanged.
    /// </summary>
    internal static float ClampFloat(float val, int min, float max)
    {
        float a;
        float b;
        float c;
        c = ((float)(min));
        if ((val < c))
        {
            b = c;
        }
        else
        {
            if ((val > max))
            {
                a = max;
            }
            else
            {
                a = val;
            }
            b = a;
        }
        return b;
    }
    
    internal unsafe static CoordBlock** HcPtrIdentity(CoordBlock** _Arg)
    {
        return _Arg;
    }
    
    internal unsafe static Cgv24* CgvIdentity(Cgv24* _Arg)
    {
        return _Arg;
    }
    
    /// <summary>
    /// Swaps the two 64-bit pointer slots; the meshes themselves are untouched.
    /// </summary>
    internal unsafe static void SwapIMeshPtrs(IMesh** a, IMesh** b)
    {
        IMesh* p;
        p = ((IMesh*)(*((long*)(a))));
        *((long*)(a)) = *((long*)(b));
        *((long*)(b)) = ((long)(p));
        return;
    }
    
    /// <summary>
    /// No null test before my_free here, unlike FreeLineSegmentPtr; the two helpers below behave
    /// the same way.
    /// </summary>
    internal unsafe static void FreeLineSegment(LineSegment* ptr)
    {
        my_free(((void*)(ptr)));
        return;
    }
    
    internal unsafe static void FreeCgv(Cgv24* ptr)
    {
        my_free(((void*)(ptr)));
        return;
    }
    
    internal unsafe static void FreeHcPtrs(CoordBlock** ptr)
    {
        my_free(((void*)(ptr)));
        return;
    }
    
    internal unsafe static CoordBlock** NullHcPtrPtrAlt()
    {
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AlwaysTrueFlag()
    {
        return true;
    }
    
    internal unsafe static Cgv24* NullCgvAlt()
    {
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsFalseFlag()
    {
        return false;
    }
    
    internal unsafe static LineSegment* NullLineSegmentAlt()
    {
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AlwaysFalseFlag()
    {
        return false;
    }
    
    internal unsafe static LineSegment* LineSegmentIdentity(LineSegment* _Arg)
    {
        return _Arg;
    }
    
    /// <summary>
    /// No zero-count shortcut, unlike AllocLineSegments: a zero count still calls my_malloc with 0
    /// bytes.
    /// </summary>
    internal unsafe static LineSegment* AllocLineSegmentsUnchecked(ulong nElems)
    {
        return ((LineSegment*)(my_malloc(((ulong)(nElems * 28)))));
    }
    
    /// <summary>
    /// The new byte count is nElems * 28, and the returned pointer must replace ptr, since the
    /// block may move.
    /// </summary>
    internal unsafe static LineSegment* ReallocLineSegments(LineSegment* ptr, ulong nElems)
    {
        return ((LineSegment*)(my_realloc(((void*)(ptr)), ((ulong)(nElems * 28)))));
    }
    
    /// <summary>
    /// Cgv24 counterpart of the unchecked allocator: 24 bytes per element, with no zero test.
    /// </summary>
    internal unsafe static Cgv24* AllocCgvsUnchecked(ulong nElems)
    {
        return ((Cgv24*)(my_malloc(((ulong)(nElems * 24)))));
    }
    
    internal unsafe static Cgv24* ReallocCgvs(Cgv24* ptr, ulong nElems)
    {
        return ((Cgv24*)(my_realloc(((void*)(ptr)), ((ulong)(nElems * 24)))));
    }
    
    /// <summary>
    /// Pointer-array counterpart: 8 bytes per entry, with no zero test.
    /// </summary>
    internal unsafe static CoordBlock** AllocHcPtrsUnchecked(ulong nElems)
    {
        return ((CoordBlock**)(my_malloc(((ulong)(nElems * 8)))));
    }
    
    internal unsafe static CoordBlock** ReallocHcPtrs(CoordBlock** ptr, ulong nElems)
    {
        return ((CoordBlock**)(my_realloc(((void*)(ptr)), ((ulong)(nElems * 8)))));
    }
    
    /// <summary>
    /// Same swap as SwapIMeshPtrs, done through a typed temporary.
    /// </summary>
    internal unsafe static void SwapIMeshPtrsAlt(IMesh** _Left, IMesh** _Right)
    {
        IMesh* _Tmp = ((IMesh*)(*((long*)(_Left))));
        *((long*)(_Left)) = *((long*)(_Right));
        *((long*)(_Right)) = ((long)(_Tmp));
        return;
    }
    
    internal unsafe static Cgv24* NullCgvTemplate(Cgv24* _)
    {
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsCgvNull(Cgv24* pPtr)
    {
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsLineSegmentNull(LineSegment* pPtr)
    {
        return false;
    }
    
    internal unsafe static Akt* NullAkt()
    {
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFalseFlag2()
    {
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsAktNull(Akt* pPtr)
    {
        return false;
    }
    
    /// <summary>
    /// Single-precision cosine of an angle in radians through C's cosf, so Cos(0) is 1.
    /// </summary>
    internal static float Cos(float x)
    {
        return cosf(x);
    }
    
    /// <summary>
    /// The same address is handed back typed as TbBlock*; nothing is converted or copied.
    /// </summary>
    internal unsafe static TbBlock* LineSegment2DToTb(LineSegment2D* a)
    {
        return ((TbBlock*)(a));
    }
    
    /// <summary>
    /// Both bounds are floats. ClampFloatRange(5f, 0f, 2f) returns 2, and when min exceeds max the
    /// min test runs first and wins.
    /// </summary>
    internal static float ClampFloatRange(float val, float min, float max)
    {
        float a;
        float b;
        if ((val < min))
        {
            b = min;
        }
        else
        {
            if ((val > max))
            {
                a = max;
            }
            else
            {
                a = val;
            }
            b = a;
        }
        return b;
    }
    
    internal unsafe static void NoOpLineSegment2D(LineSegment2D* _)
    {
    }

    internal unsafe static void* PlacementNew(ulong _, void* _Where, ee.__clr_placement_new_t _1)
    {
        return _Where;
    }
    
    internal unsafe static void* PlacementNew(ulong _, void* _Where, bh.__clr_placement_new_t _1)
    {
        return _Where;
    }
    
    /// <summary>
    /// The pointer cast reinterprets the address as a ReferenceBase without any check before it
    /// goes to ahpx. The Release helpers that follow use the same call.
    /// </summary>
    internal unsafe static void ReleaseCie(ReferenceCie* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    /// <summary>
    /// Both pointers are reinterpreted as cjs*, and abot receives the destination first and the
    /// source second. The destination is returned. The next two helpers repeat this for other
    /// types.
    /// </summary>
    internal unsafe static rg* CopyAssignRg(rg* a, rg* _)
    {
        abot(((cjs*)(a)), ((cjs*)(_)));
        return a;
    }
    
    internal unsafe static cjq* CopyAssignCjq(cjq* a, cjq* _)
    {
        abot(((cjs*)(a)), ((cjs*)(_)));
        return a;
    }
    
    internal unsafe static cjr* CopyAssignCjr(cjr* a, cjr* _)
    {
        abot(((cjs*)(a)), ((cjs*)(_)));
        return a;
    }
    
    internal unsafe static void ReleaseCig(cig* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCih(CihRecord* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCii(cii* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCij(cij* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCik(cik* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCil(CilHandle* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCim(CimRecord* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCin(cin* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCio(cio* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCip(cip* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCiq(ciq* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    /// <summary>
    /// Both sides are reinterpreted as LookupTableAzc* and passed to ykp together with the constant
    /// 32, and the destination comes back for chaining.
    /// </summary>
    [SpecialName()]
    internal unsafe static awh* AssignAwh(awh* a, awh* _)
    {
        ykp(((LookupTableAzc*)(a)), ((LookupTableAzc*)(_)), 32);
        return a;
    }
    
    internal unsafe static void NoOpBwo(BwoBlock* a)
    {
    }
    
    /// <summary>
    /// Reinterprets the pointer as bfa* and forwards it to abpr.
    /// </summary>
    internal unsafe static void ReleaseAyg(ayg* a)
    {
        abpr(((bfa*)(a)));
    }
    
    /// <summary>
    /// Sets nku to -1 when a path check fails and to 1 when the checks pass. If any exception is
    /// thrown, nku keeps its earlier value. The argument is not read.
    /// </summary>
    internal static void DetectHostExecutable(object _)
    {
        try
        {
            // The first check uses the location of the assembly that defines ViewerObject; failure
            // sets -1 before the entry assembly is looked at.
            if (!TTTA.ATT(typeof(ViewerObject).Assembly.Location))
            {
                nku = -1;
                return;
            }
            try
            {
                string location;
                string text1;
                // GetEntryAssembly can return null, for example when the process is entered from
                // unmanaged code. Reading Location then throws, and the inner catch returns with
                // nku untouched.
                location = Assembly.GetEntryAssembly().Location;
                if (!TTTA.ATT(location))
                {
                    nku = -1;
                    return;
                }
                // Swaps the entry path's extension for .exe, so a host ending in .dll is paired
                // with an .exe of the same name and folder.
                text1 = Path.ChangeExtension(location, ".exe");
                // The .exe path is only checked when it differs from the entry path, ignoring
                // case. A location that already ends in .exe skips the second check and falls
                // through to 1.
                if (!String.Equals(location, text1, StringComparison.InvariantCultureIgnoreCase) && !TTTA.ATT(text1))
                {
                    nku = -1;
                    return;
                }
                else
                {
                    // Reached when the entry location passed ATT and either already was the .exe
                    // path or its .exe counterpart also passed.
                    nku = 1;
                    return;
                }
            }
            catch (Exception exception1)
            {
                // Returning here leaves nku at whatever value it held before the call.
                return;
            }
        }
        catch (Exception exception1)
        {
            return;
        }
    }
    
    internal unsafe static void ReleaseCis(CisHandle* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCiv(CivHandle* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCix(CixHandle* a)
    {
        ahpx(((ReferenceBase*)(a)));
    }
    
    internal unsafe static void ReleaseCkb(CkbFlag* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        abro(a, freeAllMemoryNow);
        return;
    }
    
    /// <summary>
    /// Reads the 64-bit value stored at a and returns it as an sbyte pointer; no characters are
    /// read.
    /// </summary>
    internal unsafe static sbyte* GetRjPointer(rj* a)
    {
        return ((sbyte*)(*((long*)(a))));
    }
    
    /// <summary>
    /// Forwards the pointer to absl unchanged.
    /// </summary>
    internal unsafe static void ReleaseRj(rj* a)
    {
        absl(a);
        return;
    }
    
    /// <summary>
    /// The 64-bit slot at a holds a GCHandle converted to an integer, and Target gives back the
    /// referenced object. A handle made by AllocNullHandle yields null. A zero slot fails the
    /// IntPtr-to-GCHandle conversion, which throws InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical()]
    internal unsafe static ViewerObject GetViewerObject(cjo* a)
    {
        IntPtr ptr1;
        IntPtr ptr;
        GCHandle gc;
        ptr1 = new IntPtr(*((long*)(a)));
        gc = ((GCHandle)(ptr1));
        return ((ViewerObject)(gc.Target));
    }
    
    /// <summary>
    /// Frees the GCHandle held in the slot, so the object is no longer kept alive through it. The
    /// slot is then set to zero, so HasSharedHandle-style checks and later readers see no handle
    /// rather than a stale value.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [SecurityCritical()]
    internal unsafe static void FreeViewerHandle(cjo* a)
    {
        IntPtr ptr;
        IntPtr ptr1;
        GCHandle gc;
        ptr = new IntPtr(*((long*)(a)));
        gc = ((GCHandle)(ptr));
        gc.Free();
        *((long*)(a)) = 0;
    }
    
    /// <summary>
    /// Allocates a new normal GCHandle for the same target as r's handle and stores it in a. Each
    /// slot then owns its own handle, and freeing one with FreeViewerHandle leaves the other
    /// usable. Whatever value a held before is overwritten.
    /// </summary>
    [SpecialName()]
    internal unsafe static cjo* CopyAssignViewerHandle(cjo* a, cjo* r)
    {
        IntPtr ptr;
        IntPtr ptr1;
        IntPtr ptr2;
        GCHandle gc;
        ptr = new IntPtr(*((long*)(r)));
        ptr2 = ((IntPtr)(ptr));
        gc = ((GCHandle)(ptr2));
        ptr1 = ((IntPtr)(GCHandle.Alloc(gc.Target)));
        *((long*)(a)) = ((long)(ptr1.ToPointer()));
        return a;
    }
    
    /// <summary>
    /// Wraps t in a new normal GCHandle and stores its integer form in the slot. This keeps t alive
    /// until FreeViewerHandle frees that handle.
    /// </summary>
    internal unsafe static cjo* AssignViewerObject(cjo* a, ViewerObject t)
    {
        IntPtr ptr;
        ptr = ((IntPtr)(GCHandle.Alloc(t)));
        *((long*)(a)) = ((long)(ptr.ToPointer()));
        return a;
    }
    
    /// <summary>
    /// Stores a real, allocated GCHandle whose target is null. The slot is non-zero even though
    /// GetViewerObject on it returns null, and the handle still needs FreeViewerHandle to release
    /// it.
    /// </summary>
    [SecuritySafeCritical()]
    [System.Diagnostics.DebuggerStepThrough()]
    internal unsafe static NativeHandle* AllocNullHandle(NativeHandle* a)
    {
        IntPtr ptr1;
        IntPtr ptr;
        ptr = ((IntPtr)(GCHandle.Alloc(null)));
        *((long*)(a)) = ((long)(ptr.ToPointer()));
        return a;
    }
    
    internal unsafe static CPlane* ToCPlanePointer(amc* a)
    {
        return ((CPlane*)(a));
    }
    
    internal unsafe static void NoOpHw(HwBlock* a)
    {
    }
    
    internal unsafe static void ReleaseApb(ApbBlock* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        zkb(a, freeAllMemoryNow);
        return;
    }
    
    /// <summary>
    /// Both handles are reinterpreted as ReferenceBase and aqtu receives destination then source.
    /// The destination is returned, and CopyAssignHp below does the same.
    /// </summary>
    internal unsafe static MelsaRen.HandleRef* CopyAssignHr(MelsaRen.HandleRef* a, MelsaRen.HandleRef* other)
    {
        aqtu(((ReferenceBase*)(a)), ((ReferenceBase*)(other)));
        return a;
    }
    
    /// <summary>
    /// This release goes through ajko, not the ahpx used by the other Release helpers.
    /// </summary>
    internal unsafe static void ReleaseHr(MelsaRen.HandleRef* a)
    {
        ajko(((ReferenceBase*)(a)));
    }
    
    internal unsafe static HandleRefAlt* CopyAssignHp(HandleRefAlt* a, HandleRefAlt* other)
    {
        aqtu(((ReferenceBase*)(a)), ((ReferenceBase*)(other)));
        return a;
    }
    
    /// <summary>
    /// Same non-zero test as HasSharedHandle on the same slot type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsHandleSet(cfx* a)
    {
        return (*((long*)(a)) != 0);
    }
    
    internal unsafe static void NoOpValInfo(bfa.ValInfo* _)
    {
    }
    
    internal unsafe static void NoOpBfb(bfa.bfb* _)
    {
    }
    
    /// <summary>
    /// Reinterprets the table as HashTableBase and inserts through abth. The element pointer is
    /// returned, and InsertCjzAlt differs only in calling abti.
    /// </summary>
    internal unsafe static cjz* InsertCjz(ckj* a, cjz* b)
    {
        abth(((HashTableBase*)(a)), b);
        return b;
    }
    
    internal unsafe static cjz* InsertCjzAlt(ckj* a, cjz* b)
    {
        abti(((HashTableBase*)(a)), b);
        return b;
    }
    
    /// <summary>
    /// The selector is reinterpreted as IntIndex and the key goes to abto. The two helpers below
    /// drop the key and call abts or abtt instead.
    /// </summary>
    internal unsafe static ckc* InsertCkcWithKey(IndexSelector* a, ckc* b, int* key)
    {
        abto(((IntIndex*)(a)), b, key);
        return b;
    }
    
    internal unsafe static ckc* InsertCkc(IndexSelector* a, ckc* b)
    {
        abts(((IntIndex*)(a)), b);
        return b;
    }
    
    internal unsafe static ckc* InsertCkcAlt(IndexSelector* a, ckc* b)
    {
        abtt(((IntIndex*)(a)), b);
        return b;
    }
    
    /// <summary>
    /// Reinterprets the container as bfa and forwards the key to abug.
    /// </summary>
    internal unsafe static void EraseKey(ayg* a, Akt* key)
    {
        abug(((bfa*)(a)), key);
    }
    
    /// <summary>
    /// The body is empty, so neither the container nor the range bounds are used.
    /// </summary>
    internal unsafe static void EraseRange(bfa* _, ulong first, ulong last)
    {
    }
    
    /// <summary>
    /// Releases through free, matching the malloc call in AllocAkt; the allocator pointer and the
    /// count are not read.
    /// </summary>
    internal unsafe static void FreeCkpBuffer(ckp* a, Akt* p, ulong _1)
    {
        free(((void*)(p)));
    }
    
    internal unsafe static void NoOpCkp(ckp* _)
    {
    }
    
    internal unsafe static ckp* CkpIdentity(ckp* a)
    {
        return a;
    }
    
    internal unsafe static void NoOpValInfoCkn(IntIndex.ValInfo* _)
    {
    }
    
    internal unsafe static void NoOpCko(IntIndex.cko* _)
    {
    }
    
    internal unsafe static void FreeCkr(CkrBlock* p)
    {
        if ((p != null))
        {
            my_free(((void*)(p)));
        }
    }
    
    internal unsafe static void FreeHp(HandleRefAlt* p)
    {
        if ((p != null))
        {
            my_free(((void*)(p)));
        }
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsCkbEmpty(CkbFlag* a)
    {
        return false;
    }
    
    internal unsafe static void EraseRangeCkn(IntIndex* _, ulong first, ulong last)
    {
    }
    
    /// <summary>
    /// Releases with free, and the count argument is ignored.
    /// </summary>
    internal unsafe static void FreeCjuBuffer(clg* _, std.IndexValue* p, ulong _1)
    {
        free(((void*)(p)));
    }
    
    internal unsafe static void NoOpClg(clg* _)
    {
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsCkdEmpty(CkdFlag* _)
    {
        return false;
    }
    
    internal unsafe static BufferView* RjToUx(rj* a)
    {
        return ((BufferView*)(a));
    }
    
    /// <summary>
    /// Forwards the hint to abuy on the container reinterpreted as bfa.
    /// </summary>
    internal unsafe static void ReserveBfa(ayg* a, ulong hint)
    {
        abuy(((bfa*)(a)), hint);
    }
    
    /// <summary>
    /// Compares the stored pointer values, so two CTriangle pointers are equal only when they hold
    /// the same address, whatever the triangles contain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EqualCTrianglePtrs(HashTableBase* _, CTriangle** a, CTriangle** b)
    {
        return (*((long*)(a)) == *((long*)(b)));
    }
    
    /// <summary>
    /// Unlike the pointer comparer above, this compares the int values pointed to, so two different
    /// addresses both holding 7 are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EqualIntPtrs(IntIndex* _, int* a, int* b)
    {
        return (*((int*)(a)) == *((int*)(b)));
    }
    
    internal unsafe static BufferView* CljToUx(clj* a)
    {
        return ((BufferView*)(a));
    }
    
    internal unsafe static bfa.ValInfo* ValInfoIdentity(bfa.ValInfo* b, bfa.bfb* _)
    {
        return b;
    }
    
    internal unsafe static bfa.bfb* BfbIdentity(bfa.bfb* b, ckp* _)
    {
        return b;
    }
    
    /// <summary>
    /// Each Akt takes 16 bytes, so n = 3 requests 48 bytes from malloc. Blocks from here are meant
    /// for FreeCkpBuffer, which releases them with free.
    /// </summary>
    internal unsafe static Akt* AllocAkt(ckp* _, ulong n, Akt* _1)
    {
        return ((Akt*)(malloc(((ulong)(n * 16)))));
    }
}
