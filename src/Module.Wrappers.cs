/*
 * Static helpers that connect managed objects and native memory for a larger native-interop layer.
 * GCHandle helpers keep a managed object reachable from native code by storing the handle's 64-bit
 * value in a native slot; the handle is allocated, retargeted, read and later freed, with the slot
 * zeroed. Handler-argument arrays come from my_malloc/my_realloc and go back through my_free,
 * while cds and cdq element buffers use malloc/realloc/free. Hash-table hooks compare keys by raw
 * pointer or int value, hash them through aaqu or wpf, and forward find-or-insert calls. The rest
 * are casts, pass-throughs, constant or empty-bodied callbacks, decimal rounding and small int
 * membership tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Releases the GCHandle whose value sits in the first 8 bytes of handleSlot. The slot must
    /// hold a value produced by GCHandle.Alloc, as AllocViewerListHandle stores. A slot that
    /// already holds 0 makes the conversion to GCHandle throw InvalidOperationException, so freeing
    /// the same slot twice fails on the second call.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGcHandle(cee* handleSlot)
    {
        // The slot stores the handle as a raw 64-bit integer, so it is rebuilt into an IntPtr
        // before it can be turned back into a GCHandle.
        IntPtr handlePtr = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)handlePtr;
        // After Free, the slot is written to 0 so that later readers see an empty slot rather than
        // a stale handle value.
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Allocates a normal (strong) GCHandle for the list and writes its value into handleSlot,
    /// which keeps the list alive until FreeGcHandle runs on the same slot. Any value already in
    /// the slot is overwritten without being freed, so the slot is expected not to hold a live
    /// handle.
    /// </summary>
    internal static unsafe cee* AllocViewerListHandle(cee* handleSlot, List<VelneBex.ViewerObject> t)
    {
        // GCHandle converts to IntPtr, and ToInt64 turns that into the 64-bit form that every slot
        // in this class holds.
        IntPtr handlePtr = (IntPtr)GCHandle.Alloc(t);
        *(long*)handleSlot = handlePtr.ToInt64();
        return handleSlot;
    }

    /// <summary>
    /// Reports whether GetViewerObjectList returns a non-null list for the holder. The msclr.cdl
    /// pointer is reinterpreted as cee*, so both types must share the same slot layout.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasViewerList(msclr.cdl* holder)
    {
        int result;
        if (GetViewerObjectList((cee*)holder) == null)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return (byte)result != 0;
    }

    /// <summary>
    /// Swaps in a new list through ReplaceViewerList and returns the same holder, so calls can be
    /// chained like an assignment.
    /// </summary>
    internal static unsafe msclr.cdl* AssignViewerList(msclr.cdl* holder, List<VelneBex.ViewerObject> _right)
    {
        ReplaceViewerList(holder, _right);
        return holder;
    }

    /// <summary>
    /// Destroy callbacks for ValInfo, cdy and cec values have empty bodies, so the memory they
    /// point to is left as it is.
    /// </summary>
    internal static unsafe void DestroyValInfo(google.cdx.ValInfo* valInfo)
    {
    }

    internal static unsafe void DestroyCdy(google.cdx.cdy* value)
    {
    }

    internal static unsafe void DestroyCebValInfo(google.ceb.ValInfo* valInfo)
    {
    }

    internal static unsafe void DestroyCec(google.ceb.cec* value)
    {
    }

    /// <summary>
    /// Releases a handler-argument array from AllocHandlerArgs or ResizeHandlerArgs. A null pointer
    /// is skipped, so calling this on an array that was never allocated has no effect.
    /// </summary>
    internal static unsafe void FreeHandlerArgs(VelneBex_RunThreadBlock_Handler_Arg** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    /// <summary>
    /// Reinterprets the table as google.cdx* and passes the size hint unchanged to aans.
    /// </summary>
    internal static unsafe void ReserveCdx(google.cdn* table, ulong hint)
    {
        aans((google.cdx*)table, hint);
    }

    /// <summary>
    /// Frees a buffer from AllocCds or ReallocCds with free. The allocator and count arguments are
    /// not read. The buffer must come from the malloc family rather than my_malloc.
    /// </summary>
    internal static unsafe void FreeCdsBuffer(google.cdv* allocator, std.cds* p, ulong count)
    {
        free(p);
    }

    internal static unsafe void ReserveCeb(google.cdo* table, ulong hint)
    {
        aaof((google.ceb*)table, hint);
    }

    /// <summary>
    /// Hands the table, reinterpreted as google.ceb*, to aaol together with result, then returns
    /// result for chaining.
    /// </summary>
    internal static unsafe google.cdp* CopyCdp(google.cdo* table, google.cdp* result)
    {
        aaol((google.ceb*)table, result);
        return result;
    }

    internal static unsafe void FreeCdqBuffer(google.cdz* allocator, std.cdq* p, ulong count)
    {
        free(p);
    }

    internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** NullHandlerArgs()
    {
        return null;
    }

    /// <summary>
    /// Returns true for every input, including null, and never reads value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsValid(MelsaRen.cdi* value)
    {
        return true;
    }

    /// <summary>
    /// Points the holder's GCHandle at a new handler. If the handler differs from the current one,
    /// the old target is disposed first when it implements IDisposable, and then the handle is
    /// retargeted. Passing the handler already held leaves everything untouched, so the kept object
    /// is never disposed.
    /// </summary>
    internal static unsafe void ReplaceHandlerTarget(msclr.cdk* holder, VelneBex_RunThreadBlock_Handler_Managed _new_ptr)
    {
        // Casting both sides to object makes this a reference comparison, so any == operator the
        // handler type defines is not used.
        if ((object)GetRunThreadHandlerFromPtr((ced*)holder) != (object)_new_ptr)
        {
            int result;
            if (GetRunThreadHandlerFromPtr((ced*)holder) == null)
            {
                result = 0;
            }
            else
            {
                result = 1;
            }

            // Dispose runs only when a current target exists and implements IDisposable. A null or
            // non-disposable target is simply replaced.
            if ((byte)result != 0)
            {
                IDisposable disposable = (object)GetRunThreadHandlerFromPtr((ced*)holder) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            // Retargeting comes last, so the old object stays reachable through the handle until
            // its Dispose call has returned.
            SetHandlerTarget((ced*)holder, _new_ptr);
        }
    }

    /// <summary>
    /// Follows the same pattern as ReplaceHandlerTarget for the viewer list. If the new list
    /// differs from the current one, the current list is disposed when it implements IDisposable,
    /// and then the handle is pointed at the new list. A null new list clears the handle's target
    /// but leaves the handle allocated.
    /// </summary>
    internal static unsafe void ReplaceViewerList(msclr.cdl* holder, List<VelneBex.ViewerObject> _new_ptr)
    {
        // Because a same-reference assignment returns early, the list being kept is never
        // disposed.
        if (GetViewerObjectList((cee*)holder) != _new_ptr)
        {
            int result;
            if (GetViewerObjectList((cee*)holder) == null)
            {
                result = 0;
            }
            else
            {
                result = 1;
            }

            if ((byte)result != 0)
            {
                IDisposable disposable = GetViewerObjectList((cee*)holder) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            // SetViewerListTarget reuses the existing handle, so the slot must already hold an
            // allocated handle, such as one from AllocViewerListHandle.
            SetViewerListTarget((cee*)holder, _new_ptr);
        }
    }

    /// <summary>
    /// A pointer reinterpretation only. No data is converted or copied.
    /// </summary>
    internal static unsafe std.cep* AsCep(std.cdm* value)
    {
        return (std.cep*)value;
    }

    /// <summary>
    /// Grows or shrinks a handler-argument array of pointer-sized (8-byte) entries. For example,
    /// with pOld null and nNewElems 4, it allocates 32 bytes. With equal old and new counts, pOld
    /// comes back unchanged. Otherwise my_realloc resizes the block to nNewElems * 8 bytes.
    /// </summary>
    internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** ResizeHandlerArgs(VelneBex_RunThreadBlock_Handler_Arg** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        // A null old array is handled as a fresh allocation, because there is nothing to resize.
        if (pOld == null)
        {
            return (VelneBex_RunThreadBlock_Handler_Arg**)my_malloc(nNewElems * 8);
        }

        // Equal counts skip my_realloc entirely, so the returned pointer is the same one passed
        // in.
        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        // The result may differ from pOld, so callers must replace their stored pointer with the
        // returned one.
        return (VelneBex_RunThreadBlock_Handler_Arg**)my_realloc(pOld, nNewElems * 8);
    }

    /// <summary>
    /// Zero elements return null without calling my_malloc. FreeHandlerArgs accepts that null.
    /// Otherwise 8 bytes are reserved per entry, for example 3 entries give 24 bytes.
    /// </summary>
    internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** AllocHandlerArgs(ulong nElems)
    {
        if (nElems == 0L)
        {
            return null;
        }

        return (VelneBex_RunThreadBlock_Handler_Arg**)my_malloc(nElems * 8);
    }

    /// <summary>
    /// Conversion callbacks of this kind return their result pointer without reading the source, so
    /// whatever result already holds is what the caller gets.
    /// </summary>
    internal static unsafe google.cdx.ValInfo* ValInfoFromCdy(google.cdx.ValInfo* result, google.cdx.cdy* source)
    {
        return result;
    }

    internal static unsafe google.cdx.cdy* CdyFromCdv(google.cdx.cdy* result, google.cdv* source)
    {
        return result;
    }

    internal static unsafe google.cdx.KeyInfo* InitCdxKeyInfo(google.cdx.KeyInfo* keyInfo, google.cdn.SelectKey* ek, google.cdn.SetKey* sk, std.cdu* eq)
    {
        return keyInfo;
    }

    /// <summary>
    /// Reserves n entries of 48 bytes each with malloc, for example n = 3 gives 144 bytes. The hint
    /// is not read. The memory is released with FreeCdsBuffer.
    /// </summary>
    internal static unsafe std.cds* AllocCds(google.cdv* allocator, ulong n, std.cds* hint)
    {
        return (std.cds*)malloc(n * 48);
    }

    internal static unsafe google.ceb.ValInfo* ValInfoFromCec(google.ceb.ValInfo* result, google.ceb.cec* source)
    {
        return result;
    }

    internal static unsafe google.ceb.cec* CecFromCdz(google.ceb.cec* result, google.cdz* source)
    {
        return result;
    }

    internal static unsafe google.ceb.KeyInfo* InitCebKeyInfo(google.ceb.KeyInfo* keyInfo, google.cdo.SelectKey* ek, google.cdo.SetKey* sk, std.abb* eq)
    {
        return keyInfo;
    }

    /// <summary>
    /// Reserves n entries of 24 bytes each with malloc, for example n = 2 gives 48 bytes. The
    /// memory is released with FreeCdqBuffer.
    /// </summary>
    internal static unsafe std.cdq* AllocCdq(google.cdz* allocator, ulong n, std.cdq* hint)
    {
        return (std.cdq*)malloc(n * 24);
    }

    /// <summary>
    /// Changes the target of the GCHandle already stored in handleSlot, without allocating a new
    /// handle. A slot holding 0 makes the conversion throw InvalidOperationException.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ced* SetHandlerTarget(ced* handleSlot, VelneBex_RunThreadBlock_Handler_Managed t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)handlePtr;
        // Setting Target keeps the handle's value the same, so native code holding the slot's
        // 64-bit value keeps a valid handle.
        handle.Target = t;
        return handleSlot;
    }

    /// <summary>
    /// Retargets the handle stored in the slot to the given list. It has the same precondition as
    /// SetHandlerTarget: the slot must hold an allocated handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe cee* SetViewerListTarget(cee* handleSlot, List<VelneBex.ViewerObject> t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;
        return handleSlot;
    }

    internal static unsafe std.cep* CastToCep(std.cet* value)
    {
        return (std.cep*)value;
    }

    /// <summary>
    /// The operator-style assignment returns target without copying anything from other.
    /// </summary>
    [SpecialName]
    internal static unsafe google.cdx.cdy* OpAssignCdy(google.cdx.cdy* target, google.cdx.cdy* other)
    {
        return target;
    }

    [SpecialName]
    internal static unsafe google.ceb.cec* OpAssignCec(google.ceb.cec* target, google.ceb.cec* other)
    {
        return target;
    }

    /// <summary>
    /// Stores the ulong bit-for-bit as a long in the first 8 bytes. For example, ulong.MaxValue is
    /// written as -1, and ReadSparseValue turns it back into ulong.MaxValue.
    /// </summary>
    internal static unsafe void SetSparseValue(google.sparsehash_internal.cer* target, ulong t)
    {
        *(long*)target = (long)t;
    }

    /// <summary>
    /// Two keys are equal only when the Object3D pointers they hold are the same address. The
    /// objects' contents are never compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeysEqual(google.cdx* table, MelsaRen.Object3D** left, MelsaRen.Object3D** right)
    {
        return *(long*)left == *(long*)right;
    }

    /// <summary>
    /// Hashes the key's pointer value through aaqu, using the table reinterpreted as cdt*, and
    /// shifts the result right by 3, dropping its low three bits. For example, 72 &gt;&gt; 3 gives
    /// 9.
    /// </summary>
    internal static unsafe ulong HashKey(google.cdx* table, MelsaRen.Object3D** v)
    {
        return aaqu((MelsaRen.cdt*)table, *(long*)v) >> 3;
    }

    [SpecialName]
    internal static unsafe google.cdv* OpAssignCdv(google.cdv* target, google.cdv* other)
    {
        return target;
    }

    /// <summary>
    /// Int keys compare by value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IntKeysEqual(google.ceb* table, int* left, int* right)
    {
        return *left == *right;
    }

    /// <summary>
    /// Hashes the int key through wpf, with no shift applied, unlike the pointer-key hashes.
    /// </summary>
    internal static unsafe ulong HashIntKey(google.ceb* table, int* v)
    {
        return wpf((MelsaRen.aba*)table, *v);
    }

    /// <summary>
    /// Logging hooks like this one have empty bodies, so the caller string is never read.
    /// </summary>
    internal static unsafe void LogCebCaller(google.ceb* table, sbyte* caller)
    {
    }

    [SpecialName]
    internal static unsafe google.cdz* OpAssignCdz(google.cdz* target, google.cdz* other)
    {
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyInfoKeysEqual(google.cdx.KeyInfo* keyInfo, MelsaRen.Object3D** left, MelsaRen.Object3D** right)
    {
        return *(long*)left == *(long*)right;
    }

    /// <summary>
    /// Reads the first 8 bytes as a long and reinterprets them as ulong, undoing SetSparseValue.
    /// </summary>
    internal static unsafe ulong ReadSparseValue(google.sparsehash_internal.cer* source)
    {
        return (ulong)(*(long*)source);
    }

    /// <summary>
    /// Uses the same hash as HashKey: aaqu on the pointer value, then a right shift by 3.
    /// </summary>
    internal static unsafe ulong HashSparseKey(google.sparsehash_internal.cer* hasher, MelsaRen.Object3D** v)
    {
        return aaqu((MelsaRen.cdt*)hasher, *(long*)v) >> 3;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CebKeyInfoIntEqual(google.ceb.KeyInfo* keyInfo, int* left, int* right)
    {
        return *left == *right;
    }

    /// <summary>
    /// Reads the first 8 bytes as a long and reinterprets them bit-for-bit as ulong.
    /// </summary>
    internal static unsafe ulong ReadAcuValue(google.sparsehash_internal.acu* source)
    {
        return (ulong)(*(long*)source);
    }

    /// <summary>
    /// Copy and assign callbacks here return target and copy no bytes from other.
    /// </summary>
    internal static unsafe google.cdx.ValInfo* CopyValInfo(google.cdx.ValInfo* target, google.cdx.ValInfo* other)
    {
        return target;
    }

    internal static unsafe google.cdx.cdy* AssignCdy(google.cdx.cdy* target, google.cdx.cdy* other)
    {
        return target;
    }

    [SpecialName]
    internal static unsafe google.cdx.ValInfo* OpAssignValInfo(google.cdx.ValInfo* target, google.cdx.ValInfo* other)
    {
        return target;
    }

    internal static unsafe google.ceb.ValInfo* CopyCebValInfo(google.ceb.ValInfo* target, google.ceb.ValInfo* other)
    {
        return target;
    }

    internal static unsafe google.ceb.cec* CopyCec(google.ceb.cec* target, google.ceb.cec* other)
    {
        return target;
    }

    [SpecialName]
    internal static unsafe google.ceb.ValInfo* OpAssignCebValInfo(google.ceb.ValInfo* target, google.ceb.ValInfo* other)
    {
        return target;
    }

    /// <summary>
    /// Drops the low three bits of the hash, for example 40 becomes 5.
    /// </summary>
    internal static ulong BucketIndex(ulong hash)
    {
        return hash >> 3;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyEquals(std.cdu* comparer, MelsaRen.Object3D** _Left, MelsaRen.Object3D** _Right)
    {
        return *(long*)_Left == *(long*)_Right;
    }

    /// <summary>
    /// Resizes a cdq buffer to n entries of 24 bytes. The returned pointer may move and replaces p.
    /// </summary>
    internal static unsafe std.cdq* ReallocCdq(google.cdz* allocator, std.cdq* p, ulong n)
    {
        return (std.cdq*)realloc(p, n * 24);
    }

    /// <summary>
    /// A reinterpretation of the cdb pointer as String*. No data is converted.
    /// </summary>
    internal static unsafe MelsaRen.String* AsString(std.cdb* _Tuple)
    {
        return (MelsaRen.String*)_Tuple;
    }

    /// <summary>
    /// Reinterprets the table as google.cdx* and runs aape with 1 before aauh. The key pointer is
    /// passed as both of aauh's key arguments, and the result location is returned for chaining.
    /// </summary>
    internal static unsafe std.cev* FindOrInsertCdx(google.cdn* table, std.cev* result, MelsaRen.Object3D** key, MelsaRen.xl* value)
    {
        // This call must come before aauh. Swapping the two calls changes the order in which they
        // act on the table.
        aape((google.cdx*)table, 1uL);
        aauh((google.cdx*)table, result, key, key, value);
        return result;
    }

    /// <summary>
    /// The int-keyed counterpart of FindOrInsertCdx: aapq with 1, then aaui with the key passed
    /// twice.
    /// </summary>
    internal static unsafe std.cew* FindOrInsertCeb(google.cdo* table, std.cew* result, int* key, MelsaRen.HyRecord* value)
    {
        aapq((google.ceb*)table, 1uL);
        aaui((google.ceb*)table, result, key, key, value);
        return result;
    }

    /// <summary>
    /// Frees the array without a null check, unlike FreeHandlerArgs.
    /// </summary>
    internal static unsafe void FreeHandlerArgsPtr(VelneBex_RunThreadBlock_Handler_Arg** ptr)
    {
        my_free(ptr);
    }

    internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** NullHandlerArgsPtr()
    {
        return null;
    }

    internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** PassThroughHandlerArgs(VelneBex_RunThreadBlock_Handler_Arg** _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsTrue()
    {
        return true;
    }

    /// <summary>
    /// Unlike AllocHandlerArgs, zero elements are not special-cased, so my_malloc is called with 0.
    /// </summary>
    internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** AllocArgs(ulong nElems)
    {
        return (VelneBex_RunThreadBlock_Handler_Arg**)my_malloc(nElems * 8);
    }

    /// <summary>
    /// The returned pointer may differ from ptr and must replace it. The block must come from
    /// my_malloc or my_realloc.
    /// </summary>
    internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** ReallocArgs(VelneBex_RunThreadBlock_Handler_Arg** ptr, ulong nElems)
    {
        return (VelneBex_RunThreadBlock_Handler_Arg**)my_realloc(ptr, nElems * 8);
    }

    /// <summary>
    /// The cds entry's storage is read as an Object3D pointer slot, so the key sits at the start of
    /// each 48-byte entry.
    /// </summary>
    internal static unsafe MelsaRen.Object3D** CdsAsObject3D(google.cdx* table, std.cds* v)
    {
        return (MelsaRen.Object3D**)v;
    }

    internal static unsafe int* CdqAsInt(google.ceb* table, std.cdq* v)
    {
        return (int*)v;
    }

    internal static unsafe google.cdx* PassThroughCdx(google.cdx* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.ceb* PassThroughCeb(google.ceb* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* CdqAsIntPtr(google.ceb* table, std.cdq* v)
    {
        return (int*)v;
    }

    /// <summary>
    /// Swaps the two pointers. Passing the same location twice leaves it unchanged.
    /// </summary>
    internal static unsafe void SwapCds(std.cds** _Left, std.cds** _Right)
    {
        std.cds* temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    internal static unsafe google.cdx.ValInfo* PassThroughValInfo(google.cdx.ValInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void SwapCdq(std.cdq** _Left, std.cdq** _Right)
    {
        std.cdq* temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    internal static unsafe google.ceb.ValInfo* PassThroughCebValInfo(google.ceb.ValInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void SwapStrings(MelsaRen.String** left, MelsaRen.String** right)
    {
        MelsaRen.String* temp = *left;
        *left = *right;
        *right = temp;
    }

    /// <summary>
    /// Resizes a cds buffer to n entries of 48 bytes with realloc. Callers must replace p with the
    /// returned pointer.
    /// </summary>
    internal static unsafe std.cds* ReallocCds(google.cdv* allocator, std.cds* p, ulong n)
    {
        return (std.cds*)realloc(p, n * 48);
    }

    internal static unsafe std.chrono.zd* PassThroughZd(std.chrono.zd* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.Object3D** PassThroughObject3D(MelsaRen.Object3D** _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.xl* PassThroughXl(MelsaRen.xl* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Performs the same steps as FindOrInsertCdx, but receives the table already typed as
    /// google.cdx*.
    /// </summary>
    internal static unsafe std.cev* FindOrInsertCdxKey(google.cdx* table, std.cev* result, MelsaRen.Object3D** key, MelsaRen.xl* value)
    {
        aape(table, 1uL);
        aauh(table, result, key, key, value);
        return result;
    }

    internal static unsafe MelsaRen.HyRecord* PassThroughHy(MelsaRen.HyRecord* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cew* FindOrInsertCebKey(google.ceb* table, std.cew* result, int* key, MelsaRen.HyRecord* value)
    {
        aapq(table, 1uL);
        aaui(table, result, key, key, value);
        return result;
    }

    internal static unsafe std.cdb* PassThroughString(std.cdb* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Passes the cdb location, reinterpreted as String*, to ahqc. It does not free the memory;
    /// DeleteString adds that step.
    /// </summary>
    internal static unsafe void DestroyStringPtr(std.cep* allocator, std.cdb* _Ptr)
    {
        ahqc((MelsaRen.String*)_Ptr);
    }

    internal static unsafe std.cds* PassThroughCds(std.cds* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.Object3D** KeyInfoCdsAsObject3D(google.cdx.KeyInfo* keyInfo, std.cds* v)
    {
        return (MelsaRen.Object3D**)v;
    }

    internal static unsafe std.cdq* PassThroughCdq(std.cdq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* KeyInfoCdqAsInt(google.ceb.KeyInfo* keyInfo, std.cdq* v)
    {
        return (int*)v;
    }

    internal static unsafe std.cdq* PassThroughCdqAlt(std.cdq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* KeyInfoCdqAsIntPtr(google.ceb.KeyInfo* keyInfo, std.cdq* v)
    {
        return (int*)v;
    }

    internal static unsafe google.cdx.Settings* PassThroughCdxSettings(google.cdx.Settings* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cdx.KeyInfo* PassThroughCdxKeyInfo(google.cdx.KeyInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cds** PassThroughCdsPtr(std.cds** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cds* PassThroughCdsAlt(std.cds* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.Object3D** CdsAsObject3DPtr(google.cdx* table, std.cds* v)
    {
        return (MelsaRen.Object3D**)v;
    }

    internal static unsafe std.cds* PassThroughCdsValue(std.cds* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.ceb.Settings* PassThroughCebSettings(google.ceb.Settings* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.ceb.KeyInfo* PassThroughCebKeyInfo(google.ceb.KeyInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cdq** PassThroughCdqPtr(std.cdq** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.cdq* PassThroughCdqValue(std.cdq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void SwapStringPtrs(MelsaRen.String** _Left, MelsaRen.String** _Right)
    {
        MelsaRen.String* temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    /// <summary>
    /// Calls ahqc on the string in place without releasing its storage.
    /// </summary>
    internal static unsafe void DestroyString(std.cdb* _Location)
    {
        ahqc((MelsaRen.String*)_Location);
    }

    internal static unsafe MelsaRen.Object3D** SelectKeyCdsAsObject3D(google.cdn.SelectKey* selector, std.cds* p)
    {
        return (MelsaRen.Object3D**)p;
    }

    internal static unsafe int* SelectKeyCdqAsInt(google.cdo.SelectKey* selector, std.cdq* p)
    {
        return (int*)p;
    }

    internal static unsafe int* SelectKeyCdqAsIntPtr(google.cdo.SelectKey* selector, std.cdq* p)
    {
        return (int*)p;
    }

    internal static unsafe std.cds* PassThroughCdsRef(std.cds* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.Object3D** KeyInfoCdsAsObject3DPtr(google.cdx.KeyInfo* keyInfo, std.cds* v)
    {
        return (MelsaRen.Object3D**)v;
    }

    internal static unsafe std.cdq* PassThroughCdqRef(std.cdq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MelsaRen.String** PassThroughStringPtr(MelsaRen.String** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void* DeleteString(std.cdb* str, uint flags)
    {
        ahqc((MelsaRen.String*)str);
        // For example, flags = 1 or 3 frees the storage, while flags = 0 or 2 only runs ahqc.
        if ((flags & 1u) != 0)
        {
            @delete(str, 48uL);
        }

        // str is returned in both cases, but after a freeing call the pointer must not be
        // dereferenced.
        return str;
    }

    internal static unsafe MelsaRen.Object3D** SelectKeyCdsAsObject3DPtr(google.cdn.SelectKey* selector, std.cds* p)
    {
        return (MelsaRen.Object3D**)p;
    }

    /// <summary>
    /// A fixed limit that ignores the table. Multiplied by 48, the per-entry size used by AllocCds,
    /// it gives 18446744073709551600, which fits in a ulong.
    /// </summary>
    internal static unsafe ulong MaxCdxSize(google.cdx* table)
    {
        return 384307168202282325L;
    }

    /// <summary>
    /// Returns aaph's answer for the iterator unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsCdx(google.cdx* table, google.cey* it)
    {
        return aaph(table, it);
    }

    /// <summary>
    /// A fixed limit. Multiplied by 24, the per-entry size used by AllocCdq, it also gives
    /// 18446744073709551600.
    /// </summary>
    internal static unsafe ulong MaxCebSize(google.ceb* table)
    {
        return 768614336404564650L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsCeb(google.ceb* table, google.ccz* it)
    {
        return aapu(table, it);
    }

    internal static unsafe void LogCdxCaller(google.cdx* table, sbyte* caller)
    {
    }

    /// <summary>
    /// Returns the same fixed value as MaxCdxSize, ignoring the allocator.
    /// </summary>
    internal static unsafe ulong MaxCdvSize(google.cdv* allocator)
    {
        return 384307168202282325L;
    }

    internal static unsafe ulong MaxCdzSize(google.cdz* allocator)
    {
        return 768614336404564650L;
    }

    internal static unsafe google.cdr* PassThroughCdr(google.cdr* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cdp* PassThroughCdp(google.cdp* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* PassThroughInt(int* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Swaps the two floats. Identical pointers leave the value unchanged.
    /// </summary>
    internal static unsafe void SwapFloats(float* _Left, float* _Right)
    {
        float temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsTrueAlways()
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsValidAsk(MelsaRen.AskContext* context)
    {
        return true;
    }

    /// <summary>
    /// Frees with my_free and no null check. FreeBytesIfNotNull adds that check.
    /// </summary>
    internal static unsafe void FreeBytes(byte* ptr)
    {
        my_free(ptr);
    }

    /// <summary>
    /// Frees through my_free and skips null pointers.
    /// </summary>
    internal static unsafe void FreeBytesIfNotNull(byte* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe byte* NullBytes()
    {
        return null;
    }

    internal static unsafe byte* NullBytesAlt()
    {
        return null;
    }

    /// <summary>
    /// Passes the reference, reinterpreted as ReferenceBase*, to ahpx. The same happens in
    /// ReleaseCfn and ReleaseCfp.
    /// </summary>
    internal static unsafe void ReleaseIv(MelsaRen.iv* reference)
    {
        ahpx((MelsaRen.ReferenceBase*)reference);
    }

    internal static long ZeroLong()
    {
        return 0L;
    }

    /// <summary>
    /// Writes zero to the first 8 bytes at value and returns the same pointer. ZeroKk does the
    /// same.
    /// </summary>
    internal static unsafe std.chrono.ko* ZeroKo(std.chrono.ko* value)
    {
        *(long*)value = 0L;
        return value;
    }

    internal static unsafe std.chrono.kk* ZeroKk(std.chrono.kk* value)
    {
        *(long*)value = 0L;
        return value;
    }

    /// <summary>
    /// Placement-delete overloads have empty bodies, because placement new reserves nothing that
    /// would need to be released.
    /// </summary>
    internal static unsafe void PlacementDelete(void* ptr, void* where, fc.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// The exception_ptr helpers forward to the matching __ExceptionPtr function. The create and
    /// assign forms return target so they can be used in expressions.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExceptionPtrToBool(std.exception_ptr* exception)
    {
        return __ExceptionPtrToBool(exception);
    }

    internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* target, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrAssign(target, _Rhs);
        return target;
    }

    internal static unsafe std.exception_ptr* CreateExceptionPtr(std.exception_ptr* target)
    {
        __ExceptionPtrCreate(target);
        return target;
    }

    /// <summary>
    /// Reads the underlying int and casts it to the VelneBex enum. No range check is done, so an
    /// int with no named member in the target enum still comes through as that numeric value.
    /// </summary>
    internal static unsafe VelneBex.InputDeviceEventType ReadInputDeviceEventType(MelsaRen.InputDeviceEventType* eventType)
    {
        return (VelneBex.InputDeviceEventType)(*(int*)eventType);
    }

    /// <summary>
    /// Returns _Where itself. Size is not read and no memory is reserved, so the caller supplies
    /// storage large enough for the object.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, fc.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// aawi runs first, and the string comes from CreateStackTrace. The pointer from
    /// CreateStackTrace is returned as it is.
    /// </summary>
    internal static unsafe sbyte* BuildStackTraceString()
    {
        aawi();
        return VelneBex.MelsaRenStackTraceHelper.CreateStackTrace();
    }

    /// <summary>
    /// Reads the helper through the handle in the holder, reinterpreted as cfk*. A zeroed slot
    /// throws in the GCHandle conversion.
    /// </summary>
    internal static unsafe VelneBex.MelsaRenStackTraceHelper GetStackTraceHelper(msclr.cfi* holder)
    {
        return ReadStackTraceHelper((cfk*)holder);
    }

    /// <summary>
    /// Allocates a strong handle for the helper and stores it in the holder. The holder keeps the
    /// helper alive until FreeStackTraceHandle. Any earlier handle in the slot is overwritten
    /// without being freed.
    /// </summary>
    internal static unsafe msclr.cfi* AllocStackTraceHandle(msclr.cfi* holder, VelneBex.MelsaRenStackTraceHelper _ptr)
    {
        IntPtr handlePtr = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)holder = handlePtr.ToInt64();
        return holder;
    }

    [SecuritySafeCritical]
    internal static unsafe VelneBex.MelsaRenStackTraceHelper ReadStackTraceHelper(cfk* handleSlot)
    {
        IntPtr handlePtr = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)handlePtr;
        // The cast throws if the handle's target is not a MelsaRenStackTraceHelper. A handle
        // whose target has been cleared yields null.
        return (VelneBex.MelsaRenStackTraceHelper)handle.Target;
    }

    /// <summary>
    /// Frees the helper's handle and zeroes the slot. As with FreeGcHandle, a second call on the
    /// same slot throws.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeStackTraceHandle(cfk* handleSlot)
    {
        IntPtr handlePtr = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Allocates a new handle rather than retargeting the old one, so the slot must not hold a live
    /// handle.
    /// </summary>
    internal static unsafe cfk* SetStackTraceHelper(cfk* handleSlot, VelneBex.MelsaRenStackTraceHelper t)
    {
        IntPtr handlePtr = (IntPtr)GCHandle.Alloc(t);
        *(long*)handleSlot = handlePtr.ToInt64();
        return handleSlot;
    }

    /// <summary>
    /// Releases a MousePosition block through my_free and skips null. DeleteMousePosition omits the
    /// null check.
    /// </summary>
    internal static unsafe void FreeMousePosition(MelsaRen.MousePosition* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal static unsafe MelsaRen.MousePosition* NullMousePosition()
    {
        return null;
    }

    /// <summary>
    /// Returns false for every input without reading value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmptyCfj(MelsaRen.cfj* value)
    {
        return false;
    }

    internal static unsafe void DeleteMousePosition(MelsaRen.MousePosition* ptr)
    {
        my_free(ptr);
    }

    internal static unsafe MelsaRen.MousePosition* NullMousePositionPtr()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFalseAlways()
    {
        return false;
    }

    /// <summary>
    /// Returns false regardless of pPtr, even when it is non-null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasMousePositionPtr(MelsaRen.MousePosition* pPtr)
    {
        return false;
    }

    internal static unsafe void PlacementDelete(void* ptr, void* where, cb.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, cb.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ax.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ej.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void ReleaseCfn(MelsaRen.cfn* reference)
    {
        ahpx((MelsaRen.ReferenceBase*)reference);
    }

    internal static unsafe void ReleaseCfp(MelsaRen.cfp* reference)
    {
        ahpx((MelsaRen.ReferenceBase*)reference);
    }

    /// <summary>
    /// Assignment wrappers: AssignHp passes both references to aiex, and AssignHpBase passes them
    /// to aqtu. Each returns target for chaining.
    /// </summary>
    internal static unsafe MelsaRen.HandleRefAlt* AssignHp(MelsaRen.HandleRefAlt* target, MelsaRen.HandleRefAlt* TRef)
    {
        aiex((MelsaRen.ReferenceBase*)target, (MelsaRen.ReferenceBase*)TRef);
        return target;
    }

    internal static unsafe MelsaRen.HandleRefAlt* AssignHpBase(MelsaRen.HandleRefAlt* target, MelsaRen.ReferenceBase* @base)
    {
        aqtu((MelsaRen.ReferenceBase*)target, @base);
        return target;
    }

    /// <summary>
    /// Passes the target, reinterpreted as ReferenceBase*, to ajko.
    /// </summary>
    internal static unsafe void ReleaseHp(MelsaRen.HandleRefAlt* target)
    {
        ajko((MelsaRen.ReferenceBase*)target);
    }

    /// <summary>
    /// Reinterprets the pointer only. The handle bits are not converted.
    /// </summary>
    internal static unsafe MelsaRen.HandleWrapper* AatAsHo(MelsaRen.RawHandle* handle)
    {
        return (MelsaRen.HandleWrapper*)handle;
    }

    internal static unsafe void SwapBytes(byte* _Left, byte* _Right)
    {
        byte temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    /// <summary>
    /// Rounds x to nDecimals places, with halfway cases going toward positive infinity. For
    /// example, x = 1.234 with 2 decimals scales to 123.4, rounds to 123 and gives 1.23. 2.5 rounds
    /// to 3, and -2.5 rounds to -2.
    /// </summary>
    internal static double RoundToDecimals(double x, int nDecimals)
    {
        // A zero or negative count rounds to a whole number. Negative counts do not round to tens
        // or hundreds.
        if (nDecimals <= 0)
        {
            double ceiling = Math.Ceiling(x);
            double floor = Math.Floor(x);
            // Takes the floor only when it is strictly closer. A tie, such as 2.5 (0.5 each way),
            // falls through to the ceiling.
            if (ceiling - x > x - floor)
            {
                return floor;
            }

            return ceiling;
        }

        // Scales by 10^nDecimals, rounds with the whole-number branch, then divides back. For
        // example, 2 decimals uses a scale of 100.
        double scale = Math.Pow(10.0, (double)nDecimals);
        return RoundToDecimals(scale * x, 0) / scale;
    }

    /// <summary>
    /// Membership tests dereference v once and compare it with each listed pointer in order. The ||
    /// operator stops at the first match, so later pointers are not read. For example, v = 3
    /// against 1, 3, ... stops after the second comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOneOfSix(int* v, int* set_head, int* first, int* second, int* third, int* fourth, int* fifth)
    {
        int value = *v;
        return value == *set_head || value == *first || value == *second || value == *third || value == *fourth || value == *fifth;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOneOfThree(int* v, int* set_head, int* first, int* second)
    {
        int value = *v;
        return value == *set_head || value == *first || value == *second;
    }

    internal static unsafe byte* PassThroughBytePtr(byte* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOneOfFive(int* v, int* set_head, int* first, int* second, int* third, int* fourth)
    {
        int value = *v;
        return value == *set_head || value == *first || value == *second || value == *third || value == *fourth;
    }

    /// <summary>
    /// Returns true when v equals either pointed-to value, for example v = 5 against 4 and 5. Both
    /// pointers are read only when the first does not match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOneOfTwo(int* v, int* set_head, int* first)
    {
        int result;
        int value = *v;
        if (value != *set_head && value != *first)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOneOfFour(int* v, int* set_head, int* first, int* second, int* third)
    {
        int value = *v;
        return value == *set_head || value == *first || value == *second || value == *third;
    }

    /// <summary>
    /// The single-value case of the membership tests, comparing the two ints directly.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqual(int* v, int* set)
    {
        return *v == *set;
    }
}
