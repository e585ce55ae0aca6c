/*
 * Manages raw native memory and small numeric checks for geometry and record code. Typed array
 * helpers work out a byte count as element count times a fixed per-element size and pass it to
 * my_malloc or my_realloc. Buffers go back through my_free, either directly or through Free
 * helpers that skip null. Other methods forward to record-release and reference-copy routines and
 * reinterpret record pointers as double, float, int or pointer buffers. The rest compare the
 * leading field of two records, pick the largest or smallest of three components, test values
 * against squared tolerances, or return a fixed constant. No state is shared; each method touches
 * only its arguments.
 */
using System;
using System.Runtime.InteropServices;
using MelsaRen;
using MelsaRen.AutoRegistration;
using DentalConstruction;
using google;
using std;
using Node = MelsaRen.DciList.Node;
using MemoryBlock = MelsaRen.MemoryBlockOwner.MemoryBlock;
using KeyInfo = google.DdiRecord.KeyInfo;
#pragma warning disable

internal partial class Module1
{
    /// <summary>
    /// Returns false for every arch, including null, because the pointer is never dereferenced.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDisabled(DentalArch* arch)
    {
        return false;
    }

    /// <summary>
    /// Picks one of three paths from the arguments, with 184 bytes per Point9D. A null pOld gets a
    /// fresh block for nNewElems. Equal counts return pOld as it is, with no allocator call. Any
    /// other case goes through my_realloc. Example: growing from 4 to 6 elements reallocates to 6 *
    /// 184 = 1104 bytes. Keep the returned pointer rather than pOld, since the realloc path can
    /// hand back a different address.
    /// </summary>
    internal static unsafe Point9D* ResizePoint9DArray(Point9D* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (Point9D*)my_malloc(nNewElems * 184UL);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (Point9D*)my_realloc((void*)pOld, nNewElems * 184UL);
    }

    /// <summary>
    /// A zero count returns null without calling the allocator; otherwise nElems * 184 bytes are
    /// requested (2 elements give 368 bytes).
    /// </summary>
    internal static unsafe Point9D* AllocatePoint9DArrayOrNull(ulong nElems)
    {
        if (nElems == 0)
        {
            return (Point9D*)0;
        }
        return (Point9D*)my_malloc(nElems * 184UL);
    }

    /// <summary>
    /// Forwards the flag unchanged, so whether memory goes at once is decided entirely by
    /// ReleaseDentalArch.
    /// </summary>
    internal static unsafe void FreeAllDarMemory(DentalArch* arch, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseDentalArch(arch, freeAllMemoryNow);
    }

    internal static unsafe Point9D* IdentityPoint9D(Point9D* value)
    {
        return value;
    }

    /// <summary>
    /// Has no null check, unlike the Free helpers further down, so null reaches my_free as is.
    /// </summary>
    internal static unsafe void FreePoint9D2(Point9D* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe Point9D* NullPoint9D2()
    {
        return (Point9D*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AlwaysFalse()
    {
        return false;
    }

    /// <summary>
    /// Has no zero-count guard, unlike AllocatePoint9DArrayOrNull, so a count of 0 calls
    /// my_malloc(0). The product is computed in unchecked ulong arithmetic, so it wraps instead of
    /// throwing for very large counts.
    /// </summary>
    internal static unsafe Point9D* AllocatePoint9DArray(ulong nElems)
    {
        return (Point9D*)my_malloc(nElems * 184UL);
    }

    /// <summary>
    /// Always goes through my_realloc with nElems * 184 bytes, with no null or equal-count
    /// shortcut.
    /// </summary>
    internal static unsafe Point9D* ReallocatePoint9DArray(Point9D* ptr, ulong nElems)
    {
        return (Point9D*)my_realloc((void*)ptr, nElems * 184UL);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsValidPoint9D(Point9D* pPtr)
    {
        return false;
    }

    /// <summary>
    /// The destructor always runs first. Only bit 0 of flags decides whether the 112-byte storage
    /// is also released; other bits have no effect. With flags = 0 the object is torn down but its
    /// memory stays with the caller; with flags = 1 it is also deleted. The same address is
    /// returned in both cases, so after a delete it may only be compared, not dereferenced.
    /// </summary>
    internal static unsafe void* DestroyJawAxisSolver(JawAxisSolver* solver, uint flags)
    {
        DestructJawAxisSolver(solver);
        if ((flags & 1u) != 0u)
        {
            delete((void*)solver, 112UL);
        }
        return (void*)solver;
    }

    internal static unsafe VjEntry* ReadVjPointer(VjTable* table)
    {
        // Treats the first 8 bytes of the table as the address of its entry array.
        return (VjEntry*)*(long*)table;
    }

    /// <summary>
    /// Adds index * 40 bytes to the base address held in the table's first 8 bytes; index 3 lands
    /// 120 bytes past the base. There is no bounds check, and a negative index lands before the
    /// base.
    /// </summary>
    internal static unsafe VjEntry* OffsetVj(VjTable* table, long index)
    {
        return (VjEntry*)(index * 40L + *(long*)table);
    }

    /// <summary>
    /// Returns 0, 1 or 2 for whichever of |u|, |v|, |w| is largest. Strict comparisons make ties go
    /// to the lower index: |u| = |v| = 3 with |w| = 1 gives 0. Example: u = -3, v = 2, w = 1 gives
    /// 0 because the sign is dropped. A NaN in u makes both tests false and yields 0.
    /// </summary>
    internal static unsafe int IndexOfMaxAbsComponent(double* u, double* v, double* w)
    {
        int num;
        double num2 = Math.Abs(*w);
        double num3 = Math.Abs(*v);
        double num4 = Math.Abs(*u);
        if (num4 < num3)
        {
            if (num3 < num2)
            {
                num = 2;
            }
            else
            {
                num = 1;
            }
        }
        else if (num4 < num2)
        {
            num = 2;
        }
        else
        {
            num = 0;
        }
        return num;
    }

    /// <summary>
    /// Compares signed values, unlike IndexOfMaxAbsComponent, and ties again favour the lower
    /// index. For u = 1, v = 5, w = 5 the test v &lt; w is false, so it returns 1.
    /// </summary>
    internal static unsafe int IndexOfMaxComponent(double* u, double* v, double* w)
    {
        double right = *w;
        double num = *u;
        double num2 = *v;
        if (num < num2)
        {
            if (num2 < right)
            {
                return 2;
            }
            return 1;
        }
        if (num < right)
        {
            return 2;
        }
        return 0;
    }

    internal static unsafe void FreeDbxMemory(DbxHandle* handle, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseDbx(handle, freeAllMemoryNow);
    }

    /// <summary>
    /// Skips null so the call can be made on an unset pointer.
    /// </summary>
    internal static unsafe void FreeCxu(CxuRecord* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe CxuRecord* NullCxu()
    {
        return (CxuRecord*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDbxValid(DbxHandle* handle)
    {
        // Returns true whatever handle is passed, including null.
        return true;
    }

    /// <summary>
    /// Follows the same three-way rule as ResizePoint9DArray, but with 16 bytes per CxuRecord: 5
    /// elements give 80 bytes.
    /// </summary>
    internal static unsafe CxuRecord* ResizeCxuArray(CxuRecord* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (CxuRecord*)my_malloc(nNewElems * 16UL);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (CxuRecord*)my_realloc((void*)pOld, nNewElems * 16UL);
    }

    internal static unsafe CxuRecord* AllocateCxuArrayOrNull(ulong nElems)
    {
        // A zero count yields null without an allocator call.
        if (nElems == 0)
        {
            return (CxuRecord*)0;
        }
        return (CxuRecord*)my_malloc(nElems * 16UL);
    }

    internal static unsafe void FreeCxuArray(CxuRecord* ptr)
    {
        // Unguarded, so null goes straight to my_free.
        my_free((void*)ptr);
    }

    internal static unsafe CxuRecord* NullCxuArray()
    {
        return (CxuRecord*)0;
    }

    internal static unsafe CxuRecord* IdentityCxu(CxuRecord* value)
    {
        return value;
    }

    internal static unsafe CxuRecord* AllocateCxuArray(ulong nElems)
    {
        // Has no zero-count guard; 0 elements call my_malloc(0).
        return (CxuRecord*)my_malloc(nElems * 16UL);
    }

    internal static unsafe CxuRecord* ReallocateCxuArray(CxuRecord* ptr, ulong nElems)
    {
        return (CxuRecord*)my_realloc((void*)ptr, nElems * 16UL);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCxuReady()
    {
        return true;
    }

    internal static unsafe HwBlock* IdentityHw(HwBlock* block)
    {
        return block;
    }

    /// <summary>
    /// Reinterprets the block's start as doubles, so the block must begin with contiguous doubles
    /// for reads through the result to be meaningful.
    /// </summary>
    internal static unsafe double* HwToDoublePointer(HwBlock* block)
    {
        return (double*)block;
    }

    internal static unsafe double* HwToDoubleBuffer(HwBlock* block)
    {
        return (double*)block;
    }

    internal static unsafe double ReadHmDouble(HmMatrix* m44)
    {
        // Reads only the first double of the matrix.
        return *(double*)m44;
    }

    /// <summary>
    /// Views both blocks as double buffers and returns InvertMatrix4x4's result unchanged. That
    /// bool is the caller's only signal of whether out_inverse received an inverse.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryInvert(HwBlock* m44, HwBlock* out_inverse)
    {
        return InvertMatrix4x4((double*)m44, (double*)out_inverse);
    }

    internal static unsafe double* HvToDoublePointer(HvVector* m44)
    {
        return (double*)m44;
    }

    internal static unsafe double* HmToDoublePointer(HmMatrix* m44)
    {
        return (double*)m44;
    }

    internal static unsafe double* HmToDoubleBuffer(HmMatrix* m44)
    {
        return (double*)m44;
    }

    internal static double Sin(double x)
    {
        return Math.Sin(x);
    }

    internal static double ACos(double x)
    {
        // Math.Acos returns NaN for inputs outside [-1, 1], so values pushed slightly past the
        // range by rounding need clamping before this call.
        return Math.Acos(x);
    }

    /// <summary>
    /// Mirrors IndexOfMaxComponent with the comparisons reversed, and ties still favour the lower
    /// index: u = 2, v = 2, w = 3 gives 0.
    /// </summary>
    internal static unsafe int IndexOfMinComponent(double* u, double* v, double* w)
    {
        double right = *w;
        double num = *u;
        double num2 = *v;
        if (num2 < num)
        {
            if (right < num2)
            {
                return 2;
            }
            return 1;
        }
        if (right < num)
        {
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// Accepts d within the closed interval [-epsilon², epsilon²], so d should already be a squared
    /// quantity. Example: epsilon = 0.001 gives a bound of 1e-6, and d = 5e-7 passes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isZeroSqr(double d, double epsilon)
    {
        double num = epsilon * epsilon;
        bool num2 = d >= -num && d <= num;
        return num2;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isAlmostZeroSqr(double d)
    {
        // Applies the same inclusive two-sided test as isZeroSqr, but with a fixed bound of about
        // 1e-16.
        bool num = d >= -1.0000000000000001E-16 && d <= 1.0000000000000001E-16;
        return num;
    }

    internal static unsafe int GetHhKind(HhKindSource* source)
    {
        // Returns 7 for any source, without reading it.
        return 7;
    }

    /// <summary>
    /// Returns state after construction so the call can be chained.
    /// </summary>
    internal static unsafe HgState* InitHgFromHh(HgState* state, HhKindSource* w)
    {
        ConstructHgFromHh(state, w);
        return state;
    }

    /// <summary>
    /// Converts the int to double, which is exact for every int. When the values are equal the
    /// converted int is returned, which is the same value. A NaN in u fails the &gt; test, so the
    /// int wins.
    /// </summary>
    internal static unsafe double MaxOfDoubleAndInt(double* u, int* a)
    {
        double num = *u;
        double num2 = *a;
        if (num > num2)
        {
            return num;
        }
        return num2;
    }

    /// <summary>
    /// The min test runs first, so when min exceeds max every value below min becomes min.
    /// Comparisons happen in double precision and the chosen bound is then narrowed to float. A NaN
    /// val fails both tests and comes back unchanged.
    /// </summary>
    internal static float ClampFloat(float val, double min, double max)
    {
        float result;
        if (val < min)
        {
            result = (float)min;
        }
        else if (val > max)
        {
            result = (float)max;
        }
        else
        {
            result = val;
        }
        return result;
    }

    internal static unsafe float ReadHgFloat(HgState* state)
    {
        // Reads the state's first 4 bytes as a float.
        return *(float*)state;
    }

    internal static unsafe void FreeCbgMemory(CbgBuffer* buffer, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseCbg(buffer, freeAllMemoryNow);
    }

    internal static unsafe CihRecord* InitCihFromBase(CihRecord* record, ReferenceBase* @base)
    {
        // Reinterprets record as a ReferenceBase, which requires the record to start with that
        // layout.
        AssignReference((ReferenceBase*)record, @base);
        return record;
    }

    internal static unsafe CaiFloatValue* TakeDciHead(DciList* a)
    {
        // PrepareDciHead must run before the read, because the value returned is whatever the
        // list's first 8 bytes hold after preparation.
        PrepareDciHead(a);
        return (CaiFloatValue*)*(long*)a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDciEmpty(DciList* list)
    {
        // The list counts as empty exactly when its first 8-byte word is zero.
        return *(long*)list == 0L;
    }

    internal static unsafe CVertex** DcmToCVertexPtrPtr(DcmHandle* a)
    {
        // Treats the handle's memory as an array of CVertex pointers.
        return (CVertex**)a;
    }

    internal static unsafe float* DcnToFloatPtr(DcnFloatBuffer* a)
    {
        // Treats the buffer's start as a float array.
        return (float*)a;
    }

    internal static unsafe CimRecord* InitCimFromBase(CimRecord* record, ReferenceBase* @base)
    {
        AssignReference((ReferenceBase*)record, @base);
        return record;
    }

    internal static unsafe void FreeDcuMemory(DcuRecord* record, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseDcu(record, freeAllMemoryNow);
    }

    internal static unsafe IhRecord* InitIhFromBase(IhRecord* record, ReferenceBase* @base)
    {
        AssignReference((ReferenceBase*)record, @base);
        return record;
    }

    internal static unsafe HnHandle* CopyHn(HnHandle* target, HnHandle* TRef)
    {
        // Copies from TRef into target, both viewed as ReferenceBase, and returns target for
        // chaining.
        CopyReference((ReferenceBase*)target, (ReferenceBase*)TRef);
        return target;
    }

    internal static unsafe DdgRecord* CopyDdgFromDcx(DcxRecord* source, DdgRecord* b)
    {
        // Views source as a DdiRecord, fills b from it and returns b, the destination, not the
        // source.
        CopyDdiToDdg((DdiRecord*)source, b);
        return b;
    }

    internal static unsafe DdgRecord* MergeDdgFromDcx(DcxRecord* source, DdgRecord* b)
    {
        // Same shape as CopyDdgFromDcx, but merges into b's existing contents through
        // MergeDdiIntoDdg.
        MergeDdiIntoDdg((DdiRecord*)source, b);
        return b;
    }

    internal static unsafe void FreeDcsMemory(DcsRecord* record, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseDcs(record, freeAllMemoryNow);
    }

    internal static unsafe void FreeDctMemory(DctRecord* record, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseDct(record, freeAllMemoryNow);
    }

    internal static unsafe void FreeGreenBodyRecoSubPart(GreenBodyRecoSubPart* p)
    {
        // Null is skipped; any other pointer goes to my_free.
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe void FreeGreenBodyReco(GreenBodyReco* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    /// <summary>
    /// Uses the three-way resize rule with 432 bytes per GreenBodyReco: 3 elements give 1296 bytes.
    /// </summary>
    internal static unsafe GreenBodyReco* ResizeGreenBodyRecoArray(GreenBodyReco* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (GreenBodyReco*)my_malloc(nNewElems * 432UL);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (GreenBodyReco*)my_realloc((void*)pOld, nNewElems * 432UL);
    }

    /// <summary>
    /// A zero count gives null with no allocator call.
    /// </summary>
    internal static unsafe GreenBodyReco* AllocateGreenBodyRecoArrayOrNull(ulong nElems)
    {
        if (nElems == 0)
        {
            return (GreenBodyReco*)0;
        }
        return (GreenBodyReco*)my_malloc(nElems * 432UL);
    }

    internal static unsafe void FreeHn(HnHandle* ptr)
    {
        if (ptr != null)
        {
            my_free((void*)ptr);
        }
    }

    internal static unsafe void FreeDcm(DcmHandle* ptr)
    {
        if (ptr != null)
        {
            my_free((void*)ptr);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreDdaEqual(DdaRecord* record, DdaRecord* p)
    {
        // Compares only each record's first 8 bytes. DdaRecord arrays are sized at 16 bytes per
        // element, so the second half plays no part in equality.
        return *(long*)record == *(long*)p;
    }

    internal static unsafe Node* NullDciNode()
    {
        return (Node*)0;
    }

    internal static unsafe DcmHandle* NullDcm()
    {
        return (DcmHandle*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDcoValid(DcoRecord* record)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDcsValid(DcsRecord* record)
    {
        // Returns false for any record, including a valid-looking one.
        return false;
    }

    internal static unsafe GreenBodyReco* NullGreenBodyReco()
    {
        return (GreenBodyReco*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDctValid(DctRecord* record)
    {
        return false;
    }

    internal static unsafe GreenBodyRecoSubPart* NullGreenBodyRecoSubPart()
    {
        return (GreenBodyRecoSubPart*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDcuValid(DcuRecord* record)
    {
        return false;
    }

    internal static unsafe void FreeMemoryBlock(MemoryBlock* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe void FreeNodePointerArray(Node** p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe void FreeDda(DdaRecord* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    /// <summary>
    /// Uses the three-way resize rule with 80 bytes per subpart: 4 elements give 320 bytes.
    /// </summary>
    internal static unsafe GreenBodyRecoSubPart* ResizeGreenBodyRecoSubPartArray(GreenBodyRecoSubPart* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (GreenBodyRecoSubPart*)my_malloc(nNewElems * 80UL);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (GreenBodyRecoSubPart*)my_realloc((void*)pOld, nNewElems * 80UL);
    }

    internal static unsafe GreenBodyRecoSubPart* AllocateGreenBodyRecoSubPartArrayOrNull(ulong nElems)
    {
        if (nElems == 0)
        {
            return (GreenBodyRecoSubPart*)0;
        }
        return (GreenBodyRecoSubPart*)my_malloc(nElems * 80UL);
    }

    /// <summary>
    /// Uses the three-way resize rule with 16 bytes per handle.
    /// </summary>
    internal static unsafe HnHandle* ResizeHnArray(HnHandle* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (HnHandle*)my_malloc(nNewElems * 16UL);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (HnHandle*)my_realloc((void*)pOld, nNewElems * 16UL);
    }

    internal static unsafe HnHandle* AllocateHnArrayOrNull(ulong nElems)
    {
        if (nElems == 0)
        {
            return (HnHandle*)0;
        }
        return (HnHandle*)my_malloc(nElems * 16UL);
    }

    internal static unsafe Node** DdaToNodePtrPtr(DdaRecord* record)
    {
        // Views the record's start as a Node pointer slot.
        return (Node**)record;
    }

    internal static unsafe DdaRecord* NullDda()
    {
        return (DdaRecord*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDdbValid(DdbRecord* record)
    {
        return true;
    }

    internal static unsafe Node** NullNodePtrPtr()
    {
        return (Node**)0;
    }

    internal static unsafe void FreeDdcMemory(DdcRecord* record, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseDdc(record, freeAllMemoryNow);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDdcValid(DdcRecord* record)
    {
        return true;
    }

    internal static unsafe MemoryBlock* NullMemoryBlock()
    {
        return (MemoryBlock*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDdfValid(DdfRecord* record)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNodeLessThan(Node* node, Node* n)
    {
        // Returns true when n's leading float is smaller than node's, so node = 2.5 and n = 1.0
        // give true. A sort using this predicate therefore puts larger values first. The floats
        // are widened to double before comparing, and NaN gives false.
        return (double)*(float*)n < (double)*(float*)node;
    }

    internal static unsafe HnHandle* AssignHn(HnHandle* target, HnHandle* other)
    {
        // Same reference handling as InitCihFromBase, returning target for chaining.
        AssignReference((ReferenceBase*)target, (ReferenceBase*)other);
        return target;
    }

    /// <summary>
    /// Uses the three-way resize rule with 32 bytes per MemoryBlock.
    /// </summary>
    internal static unsafe MemoryBlock* ResizeMemoryBlockArray(MemoryBlock* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MemoryBlock*)my_malloc(nNewElems * 32UL);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MemoryBlock*)my_realloc((void*)pOld, nNewElems * 32UL);
    }

    internal static unsafe MemoryBlock* AllocateMemoryBlockArrayOrNull(ulong nElems)
    {
        if (nElems == 0)
        {
            return (MemoryBlock*)0;
        }
        return (MemoryBlock*)my_malloc(nElems * 32UL);
    }

    /// <summary>
    /// Sizes pointer slots at 8 bytes each, so 10 nodes need 80 bytes. Only the slots are resized;
    /// the nodes they point to are not touched.
    /// </summary>
    internal static unsafe Node** ResizeNodePointerArray(Node** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (Node**)my_malloc(nNewElems * 8UL);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (Node**)my_realloc((void*)pOld, nNewElems * 8UL);
    }

    internal static unsafe Node** AllocateNodePointerArrayOrNull(ulong nElems)
    {
        if (nElems == 0)
        {
            return (Node**)0;
        }
        return (Node**)my_malloc(nElems * 8UL);
    }

    /// <summary>
    /// Uses the three-way resize rule with 16 bytes per DdaRecord.
    /// </summary>
    internal static unsafe DdaRecord* ResizeDdaArray(DdaRecord* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (DdaRecord*)my_malloc(nNewElems * 16UL);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (DdaRecord*)my_realloc((void*)pOld, nNewElems * 16UL);
    }

    internal static unsafe DdaRecord* AllocateDdaArrayOrNull(ulong nElems)
    {
        if (nElems == 0)
        {
            return (DdaRecord*)0;
        }
        return (DdaRecord*)my_malloc(nElems * 16UL);
    }

    internal static unsafe DdaRecord* IdentityDda(DdaRecord* record)
    {
        return record;
    }

    internal static unsafe void FreeDdbMemory(DdbRecord* record, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseDdb(record, freeAllMemoryNow);
    }

    internal static unsafe void FreeDdfMemory(DdfRecord* record, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ReleaseDdf(record, freeAllMemoryNow);
    }

    internal static unsafe Node* IdentityNode(Node* node)
    {
        return node;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIntsEqual(DdiRecord* c, int* a, int* b)
    {
        // Compares the ints pointed at, not the pointers themselves.
        return *a == *b;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFloatLess(CaiFloatValue* value, CaiFloatValue* p)
    {
        // NaN on either side fails the strict test and gives false.
        if ((double)*(float*)value < (double)*(float*)p)
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIntsEqualByKey(KeyInfo* c, int* a, int* b)
    {
        return *a == *b;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchesAnySurfaceType6(SurfaceType* v, SurfaceType* set_head, SurfaceType* a, SurfaceType* b, SurfaceType* c, SurfaceType* d)
    {
        // Reads a 16-bit value from v and checks it against five candidates in order, stopping at
        // the first match. With v = 4 and candidates 1, 4, 7, 9, 12, it returns true after the
        // second comparison.
        short num = *(short*)v;
        return num == *(short*)set_head
            || num == *(short*)a
            || num == *(short*)b
            || num == *(short*)c
            || num == *(short*)d;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsUnset()
    {
        return false;
    }

    internal static unsafe GreenBodyReco* IdentityGreenBodyReco(GreenBodyReco* value)
    {
        return value;
    }

    /// <summary>
    /// Unguarded counterpart of FreeGreenBodyRecoSubPart, so null reaches my_free.
    /// </summary>
    internal static unsafe void ReleaseGreenBodyRecoSubPart(GreenBodyRecoSubPart* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe void ReleaseGreenBodyReco(GreenBodyReco* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe GreenBodyReco* AllocateGreenBodyRecoArray(ulong nElems)
    {
        // Has no zero-count guard, so 0 elements call my_malloc(0).
        return (GreenBodyReco*)my_malloc(nElems * 432UL);
    }

    internal static unsafe GreenBodyReco* ReallocateGreenBodyRecoArray(GreenBodyReco* ptr, ulong nElems)
    {
        return (GreenBodyReco*)my_realloc((void*)ptr, nElems * 432UL);
    }

    internal static unsafe void ReleaseHn(HnHandle* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe void ReleaseDcm(DcmHandle* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe DdaRecord* IdentityDdaPtr(DdaRecord* value)
    {
        return value;
    }

    internal static unsafe MemoryBlock* IdentityMemoryBlock(MemoryBlock* value)
    {
        return value;
    }

    internal static unsafe Node* NullDciNodePtr()
    {
        return (Node*)0;
    }

    internal static unsafe void SwapNodePointers(Node** _Left, Node** _Right)
    {
        // Swaps through a temporary; passing the same slot for both sides leaves it unchanged.
        Node* num = *_Left;
        *_Left = *_Right;
        *_Right = num;
    }

    internal static unsafe DcmHandle* NullDcmPtr()
    {
        return (DcmHandle*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasValue()
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInvalid()
    {
        return false;
    }

    internal static unsafe GreenBodyReco* NullGreenBodyRecoPtr()
    {
        return (GreenBodyReco*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNotReady2()
    {
        return false;
    }

    internal static unsafe GreenBodyRecoSubPart* NullGreenBodyRecoSubPartPtr()
    {
        return (GreenBodyRecoSubPart*)0;
    }

    internal static unsafe GreenBodyRecoSubPart* IdentityGreenBodyRecoSubPart(GreenBodyRecoSubPart* value)
    {
        return value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCleared()
    {
        return false;
    }

    internal static unsafe void ReleaseMemoryBlock(MemoryBlock* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe void ReleaseNodePointerArray(Node** ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe void ReleaseDda(DdaRecord* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe GreenBodyRecoSubPart* AllocateGreenBodyRecoSubPartArray(ulong nElems)
    {
        return (GreenBodyRecoSubPart*)my_malloc(nElems * 80UL);
    }

    internal static unsafe GreenBodyRecoSubPart* ReallocateGreenBodyRecoSubPartArray(GreenBodyRecoSubPart* ptr, ulong nElems)
    {
        return (GreenBodyRecoSubPart*)my_realloc((void*)ptr, nElems * 80UL);
    }

    internal static unsafe HnHandle* AllocateHnArray(ulong nElems)
    {
        return (HnHandle*)my_malloc(nElems * 16UL);
    }

    internal static unsafe HnHandle* ReallocateHnArray(HnHandle* ptr, ulong nElems)
    {
        return (HnHandle*)my_realloc((void*)ptr, nElems * 16UL);
    }

    internal static unsafe DdaRecord* NullDdaPtr()
    {
        return (DdaRecord*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsReady()
    {
        return true;
    }

    internal static unsafe Node** NullNodeArray()
    {
        return (Node**)0;
    }

    internal static unsafe Node** IdentityNodeArray(Node** value)
    {
        return value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOk()
    {
        return true;
    }

    internal static unsafe MemoryBlock* NullMemoryBlockPtr()
    {
        return (MemoryBlock*)0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFailed()
    {
        return false;
    }

    internal static unsafe int* CastStdToInt(DdiRecord* record, ForwardCursor* v)
    {
        // Reinterprets the cursor's memory as an int pointer.
        return (int*)v;
    }

    internal static unsafe MemoryBlock* AllocateMemoryBlockArray(ulong nElems)
    {
        return (MemoryBlock*)my_malloc(nElems * 32UL);
    }

    internal static unsafe MemoryBlock* ReallocateMemoryBlockArray(MemoryBlock* ptr, ulong nElems)
    {
        return (MemoryBlock*)my_realloc((void*)ptr, nElems * 32UL);
    }

    internal static unsafe Node** AllocateNodeArray(ulong nElems)
    {
        // Allocates 8 bytes per slot with no zero guard; the slots are not initialised here.
        return (Node**)my_malloc(nElems * 8UL);
    }

    internal static unsafe Node** ReallocateNodeArray(Node** ptr, ulong nElems)
    {
        return (Node**)my_realloc((void*)ptr, nElems * 8UL);
    }

    internal static unsafe DdaRecord* AllocateDdaArray(ulong nElems)
    {
        return (DdaRecord*)my_malloc(nElems * 16UL);
    }

    internal static unsafe DdaRecord* ReallocateDdaArray(DdaRecord* ptr, ulong nElems)
    {
        // Always reallocates to nElems * 16 bytes, with no shortcuts.
        return (DdaRecord*)my_realloc((void*)ptr, nElems * 16UL);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchesAnySurfaceType5(SurfaceType* v, SurfaceType* set_head, SurfaceType* a, SurfaceType* b, SurfaceType* c)
    {
        // Five-way variant of MatchesAnySurfaceType6, with the same short-circuit order over
        // 16-bit values.
        short num = *(short*)v;
        return num == *(short*)set_head
            || num == *(short*)a
            || num == *(short*)b
            || num == *(short*)c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNodeInvalid(Node* pPtr)
    {
        // Returns false for every pointer, null included.
        return false;
    }
}
