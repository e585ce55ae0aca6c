internal partial class Module1
{
    /// <summary>
    /// Returns true only when the left int is strictly greater than the right. The equality test
    /// gives false early, which the final comparison would also give. Example: 5 and 3 give true, 3
    /// and 5 give false, 4 and 4 give false. The bool return is marshalled as one byte, as with
    /// every U1-attributed predicate in this class.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsGreaterInt(MelsaRen.Sorter.sort_T_inverse_order_helper* c, int* left, int* right)
    {
        int leftValue = *left;
        int rightValue = *right;
        if (leftValue == rightValue)
        {
            return false;
        }

        return leftValue > rightValue;
    }

    /// <summary>
    /// Returns the pointer it is given, with no dereference.
    /// </summary>
    internal static unsafe int** IdentityIntPtrPtr(int** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Swaps through a temporary that holds the old left value. When both pointers address the same
    /// int, the value is left as it was. Example: 1 and 2 become 2 and 1.
    /// </summary>
    internal static unsafe void SwapInts(int* _Left, int* _Right)
    {
        int _Val = *_Left;
        *_Left = *_Right;
        *_Right = _Val;
    }

    /// <summary>
    /// Reports true for any pointer, null included, because the argument is never read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsAllocated(MelsaRen.MemoryBlock2* pPtr)
    {
        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool AlwaysTrue2()
    {
        return true;
    }

    /// <summary>
    /// Constant true; the pool pointer is not read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsReady(MelsaRen.Pool* pool)
    {
        return true;
    }

    /// <summary>
    /// Hands the pointer to my_free without a null test. FreeBlockIfNotNull below is the variant
    /// that skips null.
    /// </summary>
    internal static unsafe void FreeBlock(MelsaRen.MemoryBlock2* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeBlockIfNotNull(MelsaRen.MemoryBlock2* p)
    {
        // A null pointer is skipped, so my_free is called only for a real block.
        if (p != null)
        {
            my_free(p);
        }
    }

    /// <summary>
    /// Returns null whatever pointer is passed; the argument is not read.
    /// </summary>
    internal static unsafe MelsaRen.MemoryBlock2* NullBlock(MelsaRen.MemoryBlock2* bogus_to_detect_TData_including_polymorphic_cases)
    {
        return null;
    }

    internal static unsafe MelsaRen.MemoryBlock2* NullBlockPointer()
    {
        return null;
    }

    internal static unsafe MelsaRen.MemoryBlock2* EmptyBlock()
    {
        return null;
    }

    /// <summary>
    /// Forwards the float unchanged to lrintf, so its rounding is whatever lrintf does, and returns
    /// that int.
    /// </summary>
    internal static int lrint(float _Xx)
    {
        return lrintf(_Xx);
    }

    /// <summary>
    /// Reinterprets the node address as a ChainNodeView; no bytes are converted or copied.
    /// </summary>
    internal static unsafe MelsaRen.ChainNodeView* CastToChainNodeView(MelsaRen.ChainNode* node)
    {
        return (MelsaRen.ChainNodeView*)node;
    }

    /// <summary>
    /// Scales the entry count by 104 before calling my_realloc. For 3 entries, 312 is passed. A
    /// count of 0 is passed on as 0, with no early return.
    /// </summary>
    internal static unsafe MelsaRen.MeshWay* ReallocMeshWays(MelsaRen.MeshWay* ptr, ulong nElems)
    {
        return (MelsaRen.MeshWay*)my_realloc(ptr, nElems * 104uL);
    }

    /// <summary>
    /// Takes one of three cases. With no old block, it makes a fresh my_malloc call sized for
    /// nNewElems. With an unchanged count, it returns pOld as is and makes no call. Otherwise it
    /// calls my_realloc with the new count. Example: pOld set and 10 growing to 12 entries gives
    /// my_realloc(pOld, 1248). Callers should keep the returned pointer in place of pOld.
    /// </summary>
    internal static unsafe MelsaRen.MeshWay* ResizeMeshWays(MelsaRen.MeshWay* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.MeshWay*)my_malloc(nNewElems * 104uL);
        }

        // Only the counts are compared here; the contents of pOld are not read.
        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (MelsaRen.MeshWay*)my_realloc(pOld, nNewElems * 104uL);
    }

    /// <summary>
    /// Has no zero check, so a count of 0 still reaches my_malloc as 0, unlike AllocMeshWaysOrNull.
    /// </summary>
    internal static unsafe MelsaRen.MeshWay* AllocMeshWays(ulong nElems)
    {
        return (MelsaRen.MeshWay*)my_malloc(nElems * 104uL);
    }

    internal static unsafe MelsaRen.MeshWay* AllocMeshWaysOrNull(ulong nElems)
    {
        // A zero count returns null without calling my_malloc. Any other count allocates count
        // times 104, for example 208 for 2.
        if (nElems == 0L)
        {
            return null;
        }

        return (MelsaRen.MeshWay*)my_malloc(nElems * 104uL);
    }

    internal static unsafe MelsaRen.MeshWay* IdentityMeshWay(MelsaRen.MeshWay* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Widens to double for Math.Abs and narrows back. Every float converts exactly to double, and
    /// the magnitude of a float is itself a float, so no rounding happens. Example: -2.5f gives
    /// 2.5f.
    /// </summary>
    internal static float AbsFloat(float _Xx)
    {
        return (float)System.Math.Abs((double)_Xx);
    }

    /// <summary>
    /// Placement delete with an empty body, so nothing at pointer or place is released or changed.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, bw.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Writes 0 into the first four bytes of the label, read as an int, and leaves any later bytes
    /// as they were. It returns the same pointer so the call can be chained.
    /// </summary>
    internal static unsafe MelsaRen.FeatureLabel* ZeroFeatureLabel(MelsaRen.FeatureLabel* label)
    {
        *(int*)label = 0;
        return label;
    }

    internal static unsafe float ReadFloat(float* value)
    {
        return *value;
    }

    /// <summary>
    /// Returns left only when it is strictly greater; ties and any comparison with NaN fall to
    /// right. Example: 2.5 and 1.0 give 2.5, NaN and 1.0 give 1.0, and 1.0 and NaN give NaN.
    /// </summary>
    internal static unsafe float MaxFloat(float* left, float* right)
    {
        float result;
        float rightValue = *right;
        float leftValue = *left;
        if (leftValue > rightValue)
        {
            result = leftValue;
        }
        else
        {
            result = rightValue;
        }
        return result;
    }

    /// <summary>
    /// Placement form: returns _Where unchanged and allocates nothing. Size is not read, and the
    /// tag type only picks this overload among the several in this class.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bw.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// The same pass-through as the overload above, for the et tag type.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, et.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Ties go to right through the &lt;= test, which for ints yields the same value either way.
    /// Example: 7 and 3 give 7, and 3 and 7 also give 7.
    /// </summary>
    internal static unsafe int MaxInt(int* left, int* right)
    {
        int result;
        int rightValue = *right;
        int leftValue = *left;
        if (leftValue <= rightValue)
        {
            result = rightValue;
        }
        else
        {
            result = leftValue;
        }
        return result;
    }

    /// <summary>
    /// Reads the first byte of the flag as unsigned and returns true only when it is 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsZero(MelsaRen.ByteFlag* flag)
    {
        return *(byte*)flag == 0;
    }

    /// <summary>
    /// Writes 0 into the first byte through an sbyte view. Zero has the same bit pattern signed or
    /// unsigned, so IsZero on the same flag then returns true.
    /// </summary>
    internal static unsafe MelsaRen.ByteFlag* ClearByte(MelsaRen.ByteFlag* flag)
    {
        *(sbyte*)flag = 0;
        return flag;
    }

    /// <summary>
    /// Reinterprets the raw handle address as a HandleWrapper; no data is touched.
    /// </summary>
    internal static unsafe MelsaRen.HandleWrapper* CastToHandleWrapper(MelsaRen.RawHandle* handle)
    {
        return (MelsaRen.HandleWrapper*)handle;
    }

    internal static unsafe int ReadInt(int* value)
    {
        return *value;
    }

    /// <summary>
    /// Reinterprets the wrapper as an int pointer, so its first four bytes can be read as an int,
    /// for example with ReadInt.
    /// </summary>
    internal static unsafe int* CastToIntPtr(MelsaRen.HandleWrapper* handle)
    {
        return (int*)handle;
    }

    /// <summary>
    /// Converts the typed pointer to void* without changing the address.
    /// </summary>
    internal static unsafe void* ToVoidPtr(std.chrono.kk* _It)
    {
        return _It;
    }

    internal static unsafe std.chrono.kk* PassThroughChronoPtr(std.chrono.kk* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Placement delete for the ai tag; the body is empty, so no memory is released.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, ai.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ai.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// First hands the exporter to akuc. Then, only when bit 0 of flags is set, it calls delete
    /// with a size of 440. Example: flags 1 or 3 lead to delete, while 0 or 2 do not. Because akuc
    /// comes first, it gets the pointer while the memory is still allocated.
    /// </summary>
    internal static unsafe void* DisposeWebGLExporter(MelsaRen.WebGLExporter* exporter, uint flags)
    {
        akuc(exporter);
        if ((flags & 1) != 0)
        {
            delete(exporter, 440uL);
        }
        // The same address is returned in both cases. After a delete it names released memory and
        // must not be dereferenced.
        return exporter;
    }

    /// <summary>
    /// Reinterprets the buffer as a String and passes it to ahqc; nothing else is done here.
    /// </summary>
    internal static unsafe void FinalizeStringBuffer(MelsaRen.StringBuffer* buffer)
    {
        ahqc((MelsaRen.String*)buffer);
    }

    internal static unsafe void FreeIfNotNull(MelsaRen.StringBuffer* p)
    {
        // Null is skipped; any other pointer goes to my_free.
        if (p != null)
        {
            my_free(p);
        }
    }

    /// <summary>
    /// Constant false; the flag is not read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsUnset(MelsaRen.UnsetFlag* flag)
    {
        return false;
    }

    /// <summary>
    /// A byte-sized version of the same three-way resize, where counts are byte counts with no
    /// multiplier. Example: a null pOld with nNewElems 64 gives my_malloc(64). Going from 64 to 64
    /// returns pOld. Going from 64 to 128 gives my_realloc(pOld, 128).
    /// </summary>
    internal static unsafe byte* ResizeBytes(byte* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (byte*)my_malloc(nNewElems);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (byte*)my_realloc(pOld, nNewElems);
    }

    internal static unsafe byte* AllocBytes(ulong nElems)
    {
        // A zero count returns null instead of calling my_malloc.
        if (nElems == 0L)
        {
            return null;
        }

        return (byte*)my_malloc(nElems);
    }

    /// <summary>
    /// The same resize pattern with a stride of 40 per entry. Growing from 2 to 5 entries passes
    /// 200 to my_realloc, and a null pOld with 5 entries passes 200 to my_malloc.
    /// </summary>
    internal static unsafe MelsaRen.StringBuffer* ResizeStringBuffers(MelsaRen.StringBuffer* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.StringBuffer*)my_malloc(nNewElems * 40uL);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (MelsaRen.StringBuffer*)my_realloc(pOld, nNewElems * 40uL);
    }

    /// <summary>
    /// A zero count gives null. Otherwise the count is scaled by 40, so 4 entries ask my_malloc for
    /// 160.
    /// </summary>
    internal static unsafe MelsaRen.StringBuffer* AllocStringBuffers(ulong nElems)
    {
        if (nElems == 0L)
        {
            return null;
        }

        return (MelsaRen.StringBuffer*)my_malloc(nElems * 40uL);
    }

    /// <summary>
    /// Runs vpk on the buffer viewed as a String and returns the same pointer, so no second buffer
    /// comes out of this call.
    /// </summary>
    internal static unsafe MelsaRen.StringBuffer* CompactStringInPlace(MelsaRen.StringBuffer* buffer)
    {
        vpk((MelsaRen.String*)buffer);
        return buffer;
    }

    /// <summary>
    /// Passes the context and freeAllMemoryNow straight to aavt; how the flag is honoured is
    /// decided there.
    /// </summary>
    internal static unsafe void ReleaseAskMemory(MelsaRen.AskContext* context, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        aavt(context, freeAllMemoryNow);
    }

    internal static unsafe MelsaRen.StringBuffer* IdentityStringBuffer(MelsaRen.StringBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees without a null test, unlike FreeIfNotNull above.
    /// </summary>
    internal static unsafe void FreeStringBuffer(MelsaRen.StringBuffer* ptr)
    {
        my_free(ptr);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNotReady()
    {
        return false;
    }

    /// <summary>
    /// Unlike AllocBytes, a zero count is passed on to my_malloc rather than answered with null.
    /// </summary>
    internal static unsafe byte* AllocByteBuffer(ulong nElems)
    {
        return (byte*)my_malloc(nElems);
    }

    internal static unsafe byte* ReallocByteBuffer(byte* ptr, ulong nElems)
    {
        return (byte*)my_realloc(ptr, nElems);
    }

    /// <summary>
    /// Raw allocation with a stride of 40 and no zero check, so 0 entries reach my_malloc as 0.
    /// </summary>
    internal static unsafe MelsaRen.StringBuffer* AllocStringBufferRaw(ulong nElems)
    {
        return (MelsaRen.StringBuffer*)my_malloc(nElems * 40uL);
    }

    /// <summary>
    /// Resizes to nElems entries of 40, so 6 entries pass 240 to my_realloc.
    /// </summary>
    internal static unsafe MelsaRen.StringBuffer* ReallocStringBufferRaw(MelsaRen.StringBuffer* ptr, ulong nElems)
    {
        return (MelsaRen.StringBuffer*)my_realloc(ptr, nElems * 40uL);
    }

    /// <summary>
    /// Constant false whatever pointer is passed, null included.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsStringBufferEmpty(MelsaRen.StringBuffer* pPtr)
    {
        return false;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, dv.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Each iterator release forwards after a pointer cast. cwe and cwt go to afuq, cwf and cws go
    /// to afup, and cwg and cwq go to aful, so each pair shares one release routine.
    /// </summary>
    internal static unsafe void ReleaseCweIterator(std.cwe* iterator)
    {
        afuq((std.cwt*)iterator);
    }

    internal static unsafe void ReleaseCwfIterator(std.cwf* iterator)
    {
        afup((std.cws*)iterator);
    }

    internal static unsafe void ReleaseCwgIterator(std.cwg* iterator)
    {
        aful((std.cwq*)iterator);
    }

    internal static unsafe void ReleaseCwqIterator(std.cwq* iterator)
    {
        // The pointer already has the type aful takes, so no cast is needed.
        aful(iterator);
    }

    internal static unsafe void ReleaseCwsIterator(std.cws* iterator)
    {
        afup(iterator);
    }

    internal static unsafe void ReleaseCwtIterator(std.cwt* iterator)
    {
        afuq(iterator);
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* EmptyExtraordinarityData()
    {
        return null;
    }

    /// <summary>
    /// Null is skipped, so my_free sees only a real block.
    /// </summary>
    internal static unsafe void FreeExtraordinarityData(MelsaRen.Extraordinarity_Data* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    /// <summary>
    /// Only the array pointer itself is passed to my_free; the entries it holds are not visited.
    /// </summary>
    internal static unsafe void FreeMeshFunctionals(MelsaRen.IMeshFunctional** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    /// <summary>
    /// Behaves the same as FreeMeshFunctionals: a null check, then my_free on the array pointer
    /// alone.
    /// </summary>
    internal static unsafe void FreeMeshFunctionalArray(MelsaRen.IMeshFunctional** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.IMeshFunctional** EmptyMeshFunctionalArray()
    {
        return null;
    }

    /// <summary>
    /// Constant true; the flag is not read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCwmValid(MelsaRen.CwmFlag* flag)
    {
        return true;
    }

    internal static unsafe MelsaRen.IMeshFunctional** NullMeshFunctionals()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCwpValid(MelsaRen.CwpContext* context)
    {
        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCvxEmpty(MelsaRen.CvxContext* context)
    {
        return false;
    }

    /// <summary>
    /// The same three-way resize with a stride of 44. Growing from 1 to 3 entries asks my_realloc
    /// for 132, and equal counts return pOld.
    /// </summary>
    internal static unsafe MelsaRen.Extraordinarity_Data* ResizeExtraordinarityData(MelsaRen.Extraordinarity_Data* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.Extraordinarity_Data*)my_malloc(nNewElems * 44uL);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (MelsaRen.Extraordinarity_Data*)my_realloc(pOld, nNewElems * 44uL);
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* AllocExtraordinarityData(ulong nElems)
    {
        // A zero count returns null. Otherwise 2 entries, for example, ask my_malloc for 88.
        if (nElems == 0L)
        {
            return null;
        }

        return (MelsaRen.Extraordinarity_Data*)my_malloc(nElems * 44uL);
    }

    /// <summary>
    /// The pointer-array resize uses a stride of 8. A null pOld with 4 entries gives my_malloc(32),
    /// and going from 4 to 6 gives my_realloc(pOld, 48).
    /// </summary>
    internal static unsafe MelsaRen.IMeshFunctional** ResizeMeshFunctionals(MelsaRen.IMeshFunctional** pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.IMeshFunctional**)my_malloc(nNewElems * 8uL);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (MelsaRen.IMeshFunctional**)my_realloc(pOld, nNewElems * 8uL);
    }

    internal static unsafe MelsaRen.IMeshFunctional** AllocMeshFunctionals(ulong nElems)
    {
        // A zero count returns null without an allocation call.
        if (nElems == 0L)
        {
            return null;
        }

        return (MelsaRen.IMeshFunctional**)my_malloc(nElems * 8uL);
    }

    /// <summary>
    /// Forwards the context and freeAllMemoryNow unchanged to afui.
    /// </summary>
    internal static unsafe void ReleaseCwpMemory(MelsaRen.CwpContext* context, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        afui(context, freeAllMemoryNow);
    }

    /// <summary>
    /// Forwards the context and freeAllMemoryNow unchanged to afut.
    /// </summary>
    internal static unsafe void ReleaseCvxMemory(MelsaRen.CvxContext* context, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        afut(context, freeAllMemoryNow);
    }

    /// <summary>
    /// Returns its argument unchanged, like the other Identity helpers in this class.
    /// </summary>
    internal static unsafe MelsaRen.IMeshFunctional** IdentityMeshFunctionals(MelsaRen.IMeshFunctional** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cwg* IdentityCwg(std.cwg* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cwe* IdentityCwe(std.cwe* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* IdentityExtraordinarityData(MelsaRen.Extraordinarity_Data* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cwf* IdentityCwf(std.cwf* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* NullExtraordinarityData()
    {
        return null;
    }

    /// <summary>
    /// Frees without a null test; FreeExtraordinarityData is the null-checked form.
    /// </summary>
    internal static unsafe void FreeExtraordinarityBlock(MelsaRen.Extraordinarity_Data* ptr)
    {
        my_free(ptr);
    }

    /// <summary>
    /// Frees the pointer array without a null test.
    /// </summary>
    internal static unsafe void FreeMeshFunctionalBlock(MelsaRen.IMeshFunctional** ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void ReleaseMeshFunctionalBlock(MelsaRen.IMeshFunctional** ptr)
    {
        my_free(ptr);
    }

    internal static unsafe MelsaRen.IMeshFunctional** NullMeshFunctionalBlock()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsAvailable()
    {
        return true;
    }

    internal static unsafe MelsaRen.IMeshFunctional** NullMeshFunctionalList()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsEnabledFlag()
    {
        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDisabledFlag()
    {
        return false;
    }

    /// <summary>
    /// Raw allocation with a stride of 44 and no zero check.
    /// </summary>
    internal static unsafe MelsaRen.Extraordinarity_Data* AllocExtraordinarityRaw(ulong nElems)
    {
        return (MelsaRen.Extraordinarity_Data*)my_malloc(nElems * 44uL);
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* ReallocExtraordinarityRaw(MelsaRen.Extraordinarity_Data* ptr, ulong nElems)
    {
        return (MelsaRen.Extraordinarity_Data*)my_realloc(ptr, nElems * 44uL);
    }

    /// <summary>
    /// Raw allocation with a stride of 8 and no zero check, so 3 entries ask for 24.
    /// </summary>
    internal static unsafe MelsaRen.IMeshFunctional** AllocMeshFunctionalRaw(ulong nElems)
    {
        return (MelsaRen.IMeshFunctional**)my_malloc(nElems * 8uL);
    }

    internal static unsafe MelsaRen.IMeshFunctional** ReallocMeshFunctionalRaw(MelsaRen.IMeshFunctional** ptr, ulong nElems)
    {
        return (MelsaRen.IMeshFunctional**)my_realloc(ptr, nElems * 8uL);
    }

    /// <summary>
    /// Constant false even for a null pointer.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsExtraordinarityUnset(MelsaRen.Extraordinarity_Data* pPtr)
    {
        return false;
    }

    /// <summary>
    /// Returns target without copying any bytes from source, so a chained assignment yields the
    /// left operand itself.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe MelsaRen.fp.__l1.FpCwiValue* AssignFpCwi(MelsaRen.fp.__l1.FpCwiValue* target, MelsaRen.fp.__l1.FpCwiValue* source)
    {
        return target;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe MelsaRen.fp.__l1.FpCwhValue* AssignFpCwh(MelsaRen.fp.__l1.FpCwhValue* target, MelsaRen.fp.__l1.FpCwhValue* source)
    {
        return target;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe MelsaRen.fm.__l1.FmCwaValue* AssignFmCwa(MelsaRen.fm.__l1.FmCwaValue* target, MelsaRen.fm.__l1.FmCwaValue* source)
    {
        return target;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe MelsaRen.fm.__l1.FmCvzValue* AssignFmCvz(MelsaRen.fm.__l1.FmCvzValue* target, MelsaRen.fm.__l1.FmCvzValue* source)
    {
        return target;
    }

    /// <summary>
    /// Placement pass-through for the cc tag type; size is not read.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, cc.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, bv.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, dn.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, cx.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void FreeHdIfNotNull(MelsaRen.BufferRef* p)
    {
        // Null is skipped, so my_free is called only for a real block.
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.BufferRef* NullHd()
    {
        return null;
    }

    /// <summary>
    /// Forwards the context and freeAllMemoryNow unchanged to afyc.
    /// </summary>
    internal static unsafe void ReleaseCycMemory(MelsaRen.CycContext* context, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        afyc(context, freeAllMemoryNow);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCycValid(MelsaRen.CycContext* context)
    {
        return true;
    }

    /// <summary>
    /// The three-way resize with a stride of 16. A null pOld with 8 entries gives my_malloc(128),
    /// and going from 8 to 10 gives my_realloc(pOld, 160).
    /// </summary>
    internal static unsafe MelsaRen.BufferRef* ResizeHdBlocks(MelsaRen.BufferRef* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.BufferRef*)my_malloc(nNewElems * 16uL);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (MelsaRen.BufferRef*)my_realloc(pOld, nNewElems * 16uL);
    }

    internal static unsafe MelsaRen.BufferRef* AllocHdBlocks(ulong nElems)
    {
        // A zero count returns null; 3 entries ask my_malloc for 48.
        if (nElems == 0L)
        {
            return null;
        }

        return (MelsaRen.BufferRef*)my_malloc(nElems * 16uL);
    }

    /// <summary>
    /// Frees without a null test; FreeHdIfNotNull is the checked form.
    /// </summary>
    internal static unsafe void FreeHdBlock(MelsaRen.BufferRef* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe MelsaRen.BufferRef* NullHdBlock()
    {
        return null;
    }

    internal static unsafe MelsaRen.BufferRef* IdentityHd(MelsaRen.BufferRef* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Raw allocation with a stride of 16 and no zero check.
    /// </summary>
    internal static unsafe MelsaRen.BufferRef* AllocHdRaw(ulong nElems)
    {
        return (MelsaRen.BufferRef*)my_malloc(nElems * 16uL);
    }

    internal static unsafe MelsaRen.BufferRef* ReallocHdRaw(MelsaRen.BufferRef* ptr, ulong nElems)
    {
        return (MelsaRen.BufferRef*)my_realloc(ptr, nElems * 16uL);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsHdAvailable()
    {
        return true;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, cu.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, di.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void FreeBzdIfNotNull(MelsaRen.BzdBlock* p)
    {
        // Null is skipped before my_free.
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.BzdBlock* NullBzd()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCyiEmpty(MelsaRen.CyiFlag* flag)
    {
        return false;
    }

    /// <summary>
    /// Also uses a stride of 16. A null pOld with 5 entries gives my_malloc(80), and equal counts
    /// return pOld untouched.
    /// </summary>
    internal static unsafe MelsaRen.BzdBlock* ResizeBzdBlocks(MelsaRen.BzdBlock* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.BzdBlock*)my_malloc(nNewElems * 16uL);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (MelsaRen.BzdBlock*)my_realloc(pOld, nNewElems * 16uL);
    }

    internal static unsafe MelsaRen.BzdBlock* AllocBzdBlocks(ulong nElems)
    {
        // A zero count returns null instead of reaching my_malloc.
        if (nElems == 0L)
        {
            return null;
        }

        return (MelsaRen.BzdBlock*)my_malloc(nElems * 16uL);
    }

    internal static unsafe MelsaRen.BzdBlock* IdentityBzd(MelsaRen.BzdBlock* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void FreeBzdBlock(MelsaRen.BzdBlock* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe MelsaRen.BzdBlock* NullBzdBlock()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsBzdUnset()
    {
        return false;
    }

    /// <summary>
    /// Raw allocation with a stride of 16 and no zero check, so 0 reaches my_malloc as 0.
    /// </summary>
    internal static unsafe MelsaRen.BzdBlock* AllocBzdRaw(ulong nElems)
    {
        return (MelsaRen.BzdBlock*)my_malloc(nElems * 16uL);
    }

    internal static unsafe MelsaRen.BzdBlock* ReallocBzdRaw(MelsaRen.BzdBlock* ptr, ulong nElems)
    {
        return (MelsaRen.BzdBlock*)my_realloc(ptr, nElems * 16uL);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBzdEmpty(MelsaRen.BzdBlock* pPtr)
    {
        return false;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, bq.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, cm.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, dz.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Reads the first eight bytes of node as an address and adds 16 to it. The result points 16
    /// bytes into the object named by that stored address, not into node itself. Example: a stored
    /// address of 4096 yields 4112.
    /// </summary>
    internal static unsafe std.cza* GetNodeValueAddress(std.czd* node)
    {
        return (std.cza*)(*(long*)node + 16L);
    }

    /// <summary>
    /// Two iterators compare equal when their first eight bytes, the stored node addresses, match.
    /// No other bytes in them are compared.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreCzeEqual(std.cze* left, std.cze* _Right)
    {
        return *(long*)left == *(long*)_Right;
    }

    /// <summary>
    /// Forwards the node pointer unchanged to agbj.
    /// </summary>
    internal static unsafe void DestroyCzf(std.czf* node)
    {
        agbj(node);
    }

    internal static unsafe void DestroyCzg(std.czg* node)
    {
        agbk(node);
    }

    /// <summary>
    /// Uses the same arithmetic as GetNodeValueAddress: the stored address plus 16.
    /// </summary>
    internal static unsafe std.cza* GetCzeValueAddress(std.cze* iterator)
    {
        return (std.cza*)(*(long*)iterator + 16L);
    }

    /// <summary>
    /// Copies only the first eight bytes, the stored node address, from source to target, and
    /// returns target.
    /// </summary>
    internal static unsafe std.czd* CopyCzgToCzd(std.czg* source, std.czd* target)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// Stores the node's address in the first eight bytes of target. GetNodeValueAddress later
    /// reads that address back and adds 16.
    /// </summary>
    internal static unsafe std.czd* SetCzdNode(std.czd* target, std.czi* node, std.czj* list)
    {
        *(long*)target = (long)node;
        return target;
    }

    internal static unsafe void FreeCzlIfNotNull(MelsaRen.CzlBlock* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe void FreeCzhIfNotNull(MelsaRen.CzhBlock* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.CzhBlock* NullCzhWithLocal()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCzbUnset(MelsaRen.CzbFlag* flag)
    {
        return false;
    }

    internal static unsafe MelsaRen.CzlBlock* NullCzl()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCzcUnset(MelsaRen.CzcFlag* flag)
    {
        return false;
    }

    /// <summary>
    /// Writes the node address the same way as SetCzdNode. GetCzeValueAddress and AreCzeEqual later
    /// read that stored address.
    /// </summary>
    internal static unsafe std.cze* SetCzeNode(std.cze* target, std.czi* _Pnode, std.czj* _Plist)
    {
        *(long*)target = (long)_Pnode;
        return target;
    }

    internal static unsafe std.czo* CastCznToCzo(std.czn* value)
    {
        return (std.czo*)value;
    }

    internal static unsafe std.czp* CastCzgToCzp(std.czg* value)
    {
        return (std.czp*)value;
    }

    internal static unsafe std.czp* CastCzqToCzp(std.czq* value)
    {
        return (std.czp*)value;
    }

    /// <summary>
    /// Reinterprets the cza pointer as a SizeTraits pointer without reading it.
    /// </summary>
    internal static unsafe std.SizeTraits* CastCzaToJg(std.cza* _Pr)
    {
        return (std.SizeTraits*)_Pr;
    }

    /// <summary>
    /// The body is empty, so the range from _First to _Last is neither visited nor changed.
    /// </summary>
    internal static unsafe void ClearCzdRange(std.czd* _First, std.czd* _Last)
    {
    }

    /// <summary>
    /// Passes the allocator, the node and a count of 1 to agcx, so the call concerns a single node.
    /// </summary>
    internal static unsafe void DeallocateCzpNode(std.czp* _Al, std.czi* _Ptr)
    {
        agcx(_Al, _Ptr, 1uL);
    }

    internal static unsafe void FreeCzlBlock(MelsaRen.CzlBlock* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe void FreeCzhBlock(MelsaRen.CzhBlock* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe MelsaRen.CzhBlock* NullCzhPointer()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsCzhUnset()
    {
        return false;
    }

    internal static unsafe MelsaRen.CzlBlock* NullCzlPointer()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsCzlUnset()
    {
        return false;
    }

    /// <summary>
    /// The three-way resize with a stride of 56. A null pOld with 2 entries gives my_malloc(112),
    /// and going from 2 to 3 gives my_realloc(pOld, 168).
    /// </summary>
    internal static unsafe MelsaRen.CzlBlock* ResizeCzlBlocks(MelsaRen.CzlBlock* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.CzlBlock*)my_malloc(nNewElems * 56uL);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (MelsaRen.CzlBlock*)my_realloc(pOld, nNewElems * 56uL);
    }

    internal static unsafe MelsaRen.CzlBlock* AllocCzlBlocks(ulong nElems)
    {
        // A zero count returns null; otherwise the count is scaled by 56.
        if (nElems == 0L)
        {
            return null;
        }

        return (MelsaRen.CzlBlock*)my_malloc(nElems * 56uL);
    }

    internal static unsafe std.SizeTraits* IdentityJg(std.SizeTraits* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.CzlBlock* IdentityCzl(MelsaRen.CzlBlock* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The body is empty, so the pointer at _Obj is left as it was.
    /// </summary>
    internal static unsafe void NoOpCziDestroy(std.czi** _Obj)
    {
    }

    internal static unsafe MelsaRen.CzhBlock* NullCzhFromPtr(MelsaRen.CzhBlock* bogus_to_detect_TData_including_polymorphic_cases)
    {
        return null;
    }

    /// <summary>
    /// Constant false even when pPtr is null, since the argument is not read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCzhNull(MelsaRen.CzhBlock* pPtr)
    {
        return false;
    }

    internal static unsafe MelsaRen.CzlBlock* NullCzlFromPtr(MelsaRen.CzlBlock* bogus_to_detect_TData_including_polymorphic_cases)
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsCzlNull(MelsaRen.CzlBlock* pPtr)
    {
        return false;
    }

    internal static unsafe MelsaRen.CzlBlock* IdentityCzlPtr(MelsaRen.CzlBlock* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Raw allocation with a stride of 56 and no zero check.
    /// </summary>
    internal static unsafe MelsaRen.CzlBlock* AllocCzlRaw(ulong nElems)
    {
        return (MelsaRen.CzlBlock*)my_malloc(nElems * 56uL);
    }

    /// <summary>
    /// Resizes to nElems entries of 56, so 4 entries pass 224 to my_realloc.
    /// </summary>
    internal static unsafe MelsaRen.CzlBlock* ReallocCzlRaw(MelsaRen.CzlBlock* ptr, ulong nElems)
    {
        return (MelsaRen.CzlBlock*)my_realloc(ptr, nElems * 56uL);
    }

    internal static unsafe std.cza* IdentityCza(std.cza* _Val)
    {
        return _Val;
    }

    internal static unsafe MelsaRen.VjEntry* NullVj()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsVjUnset()
    {
        return false;
    }

    /// <summary>
    /// Returns null without any allocation.
    /// </summary>
    internal static unsafe DentalConstruction.ToothSegmentation.ToothInfo* NullToothInfo()
    {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsToothInfoUnset()
    {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsVjNull(MelsaRen.VjEntry* pPtr)
    {
        return false;
    }

    /// <summary>
    /// Constant false; the pointer is not read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsToothInfoNull(DentalConstruction.ToothSegmentation.ToothInfo* pPtr)
    {
        return false;
    }

    internal static unsafe float* IdentityFloatPtr(float* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Neither argument is read, and the iterator is left unchanged.
    /// </summary>
    internal static unsafe void NoOpIteratorInit(std._Iterator_base0* iterator, void* container)
    {
    }

    internal static unsafe void delete(void* pointer, void* place, db.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, db.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Returns target and copies nothing from source, like the other Assign helpers.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe MelsaRen.fq.__l2.CzuValue* AssignFqCzu(MelsaRen.fq.__l2.CzuValue* target, MelsaRen.fq.__l2.CzuValue* source)
    {
        return target;
    }

    internal static unsafe MelsaRen.AgdHandle* IdentityAgd(MelsaRen.AgdHandle* handle)
    {
        return handle;
    }

    /// <summary>
    /// Null is skipped, so my_free is called only for a real point block.
    /// </summary>
    internal static unsafe void FreePoint9D(MelsaRen.AutoRegistration.Point9D* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.AutoRegistration.Point9D* NullPoint9D()
    {
        return null;
    }
}
