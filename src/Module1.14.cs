/*
 * Provides small unsafe helpers for native-style container and memory code. The helpers include
 * pointer forwarders and readers that return or dereference their argument, and validity checks
 * with fixed results. There are also comparators that read a record's leading 16-, 32- or 64-bit
 * field, and element-size-aware wrappers around my_malloc, my_realloc, my_free, malloc and
 * realloc. Every Delete helper runs a cleanup routine on the object, frees its fixed byte size
 * only when bit 0 of flags is set, and returns the original pointer. The string map helpers
 * reinterpret the A and B map types and StringBuffer2/WideStringBuffer as MelsaRen.String, then
 * hand them to shared equality and hashing routines. The file ends with module-load support: a
 * reason check, exception throwers, uninitializer registration and a vector destructor forwarder.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// The U1 return marshalling makes this bool cross to native callers as a single byte; the
    /// result is a constant true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasNoError() => true;

    /// <summary>
    /// Returns a null bool pointer, so a caller that writes through the result must test it for
    /// null first.
    /// </summary>
    internal static unsafe bool* NullBoolPointer() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // The checked cast throws OverflowException if the stored reason is negative, rather than
        // wrapping it into a large unsigned value.
        uint num = checked((uint)Module1.__scrt_native_dllmain_reason);
        // Reason values 0 and 1 report false; every other value, such as 2 or 3, leaves the switch
        // and reaches the true result.
        switch (num)
        {
            case 0U:
            case 1U:
                return false;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// The argument is not read; the result is null for every input.
    /// </summary>
    internal static unsafe MelsaRen.AgdHandle* NullAgdPointer(MelsaRen.AgdHandle* bogus_to_detect_TData_including_polymorphic_cases) => null;

    /// <summary>
    /// Returns true without reading pPtr, so even a null pointer passes this check.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgdValid(MelsaRen.AgdHandle* pPtr) => true;

    internal static unsafe void* DeleteAwbObject(MelsaRen.RecursiveMutexOwner* self, uint flags)
    {
        // akzt runs before any release, so it always receives memory that is still allocated.
        Module1.akzt(self);
        // Bit 0 of flags alone decides whether the 48-byte block is freed: flags 1 or 3 free it,
        // while flags 0 or 2 leave the storage for the caller to release.
        if (((int)flags & 1) != 0)
            Module1.delete(self, 48UL);
        // self is returned in both cases; once the block has been freed, the returned value may be
        // compared but not dereferenced.
        return self;
    }

    internal static unsafe MelsaRen.AgdHandle* NullAgdHandle() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgbValid(MelsaRen.AgbHandle* self) => true;

    internal static unsafe MelsaRen.AgdHandle* NullAgdPointerB() => null;

    /// <summary>
    /// Passes ptr straight to my_free with no null test of its own, unlike FreeAgdIfNotNull below.
    /// </summary>
    internal static unsafe void FreeAgd(MelsaRen.AgdHandle* ptr) => Module1.my_free(ptr);

    internal static unsafe void* DeleteRecursiveMutex(solveren.threading.recursive_timed_mutex* self, uint flags)
    {
        // akzu runs first; the 8-byte block is freed afterwards, and only when bit 0 of flags is
        // set.
        Module1.akzu(self);
        if (((int)flags & 1) != 0)
            Module1.delete(self, 8UL);
        return self;
    }

    internal static unsafe void FreeAgdIfNotNull(MelsaRen.AgdHandle* p)
    {
        // A null pointer returns early, so my_free is only reached with a non-null address.
        if (p == null)
            return;
        Module1.my_free(p);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAlwaysTrue() => true;

    /// <summary>
    /// size and tag are not read; the caller's address comes back unchanged, so the object is built
    /// in storage the caller already holds.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, ad.__clr_placement_new_t tag) => _Where;

    internal static unsafe void* PlacementNew(ulong size, void* _Where, bf.__clr_placement_new_t tag) => _Where;

    internal static unsafe void* PlacementNew(ulong size, void* _Where, bk.__clr_placement_new_t tag) => _Where;

    /// <summary>
    /// The allocator argument is not used; the element pointer is handed to ahrr and its result is
    /// dropped.
    /// </summary>
    internal static unsafe void DestroyElement(std.AllocatorRef* allocator, MelsaRen.CoordBlock* _Ptr) => Module1.ahrr(_Ptr);

    /// <summary>
    /// Returns whatever ahrr yields for _Location, unlike DestroyElement, which discards it.
    /// </summary>
    internal static unsafe MelsaRen.CoordBlock* ForwardElement(MelsaRen.CoordBlock* _Location) => Module1.ahrr(_Location);

    /// <summary>
    /// Passes _Time to _time64 and returns its 64-bit result unchanged.
    /// </summary>
    internal static unsafe long GetCurrentTime64(long* _Time) => Module1._time64(_Time);

    /// <summary>
    /// Dereferences the iterator slot once: the result is the element pointer stored there, not the
    /// element itself.
    /// </summary>
    internal static unsafe MelsaRen.CaiFloatValue* ReadFloatPointer(MelsaRen.CaiFloatValue** _It) => *_It;

    internal static unsafe MelsaRen.DdaRecord* ReadIndexPointer(MelsaRen.DdaRecord** _It) => *_It;

    internal static unsafe MelsaRen.MemoryBlockOwner.MemoryBlock* ReadMemoryBlockPointer(MelsaRen.MemoryBlockOwner.MemoryBlock** _It) => *_It;

    internal static unsafe MelsaRen.DcmHandle* NullDcmPointer(MelsaRen.DcmHandle* bogus_to_detect_TData_including_polymorphic_cases) => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDcmValid(MelsaRen.DcmHandle* pPtr) => true;

    /// <summary>
    /// Returns false without reading pPtr; the two GreenBodyReco checks below follow the same
    /// pattern.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHnInvalid(MelsaRen.HnHandle* pPtr) => false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsGreenBodyRecoInvalid(DentalConstruction.GreenBodyReco* pPtr) => false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsGreenBodyRecoSubPartInvalid(DentalConstruction.GreenBodyRecoSubPart* pPtr) => false;

    internal static unsafe MelsaRen.DdaRecord* NullIndexPointer(MelsaRen.DdaRecord* bogus_to_detect_TData_including_polymorphic_cases) => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIndexValid(MelsaRen.DdaRecord* pPtr) => true;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMemoryBlockInvalid(MelsaRen.MemoryBlockOwner.MemoryBlock* pPtr) => false;

    internal static unsafe std.ForwardCursor* ForwardCursor(std.ForwardCursor* _Arg) => _Arg;

    /// <summary>
    /// Reinterprets the cursor address as int*; no value is read or converted, and self is not
    /// used.
    /// </summary>
    internal static unsafe int* CastToInt(google.DdiRecord.KeyInfo* self, std.ForwardCursor* v) => (int*)v;

    /// <summary>
    /// Both record pointers go to agzt in the same order; nothing is returned.
    /// </summary>
    internal static unsafe void RelocateRange(MelsaRen.IhRecord* a, MelsaRen.IhRecord* b) => Module1.agzt(a, b);

    /// <summary>
    /// Compares only the first 16 bits of each SurfaceType, read as signed shorts.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSurfaceTypeInSet(MelsaRen.SurfaceType* v, MelsaRen.SurfaceType* set_head, MelsaRen.SurfaceType* a, MelsaRen.SurfaceType* b)
    {
        short value = *(short*)v;
        // With v=3, set_head=1, a=3 and b=7, the second test succeeds and the || chain stops
        // without reading b; v=4 reads all three and returns false.
        return value == *(short*)set_head || value == *(short*)a || value == *(short*)b;
    }

    internal static unsafe void DestroyFloatRange(MelsaRen.CaiFloatValue** _First, MelsaRen.CaiFloatValue** _Last)
    {
    }

    internal static unsafe void DestroyIndexRange(MelsaRen.DdaRecord** _First, MelsaRen.DdaRecord** _Last)
    {
    }

    internal static unsafe void DestroyMemoryBlockRange(MelsaRen.MemoryBlockOwner.MemoryBlock** _First, MelsaRen.MemoryBlockOwner.MemoryBlock** _Last)
    {
    }

    internal static unsafe MelsaRen.DcnFloatBuffer* NullDcnPointer() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasNoFault() => true;

    /// <summary>
    /// Reinterprets the cursor as int* without reading through it; self is ignored.
    /// </summary>
    internal static unsafe int* GetIntKey(google.DcxRecord.SelectKey* self, std.ForwardCursor* p) => (int*)p;

    /// <summary>
    /// The first 8 bytes of each record are compared as unsigned, so a stored -1 becomes
    /// 18446744073709551615 and orders after 5, not before it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIndexLess(MelsaRen.DdaRecord* a, MelsaRen.DdaRecord* p) => (ulong)*(long*)a < (ulong)*(long*)p;

    /// <summary>
    /// Compares a's leading 64-bit field with the Node pointer held in the slot at value, that is,
    /// with the address stored there, not with any field inside the node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIndexEqualToNode(MelsaRen.DdaRecord* a, MelsaRen.DciList.Node** value) => *(long*)a == *(long*)value;

    internal static unsafe void DisposeStringMapValue(google.StringMapA.ValInfo* self)
    {
    }

    internal static unsafe void DisposeStringMapSlot(google.StringMapA.StringMapSlot* self)
    {
    }

    internal static unsafe void DisposeWideStringMapValue(google.WideStringMapA.ValInfo* self)
    {
    }

    internal static unsafe void DisposeWideStringMapSlot(google.WideStringMapA.WideStringMapSlot* self)
    {
    }

    internal static unsafe void DisposeStringSet(google.StringSetA* self)
    {
    }

    internal static unsafe void DisposeWideStringSet(google.WideStringSetA* self)
    {
    }

    internal static unsafe void* DeleteStringBuffer(std.StringBuffer2* self, uint flags)
    {
        // The buffer is viewed as a MelsaRen.String for ahqc, so both types must share that layout
        // for the cleanup to touch the right fields.
        Module1.ahqc((MelsaRen.String*)self);
        // The 40-byte release happens only when bit 0 of flags is set; flags 0 runs ahqc alone.
        if (((int)flags & 1) != 0)
            Module1.delete(self, 40UL);
        return self;
    }

    /// <summary>
    /// Runs only the ahqc cleanup; the storage itself is never released here, unlike the flagged
    /// delete path above.
    /// </summary>
    internal static unsafe void DestroyStringBuffer(std.StringBuffer2* self) => Module1.ahqc((MelsaRen.String*)self);

    internal static unsafe void* DeleteWideStringBuffer(std.WideStringBuffer* self, uint flags)
    {
        // Same steps as DeleteStringBuffer: the wide buffer is also passed to ahqc as a
        // MelsaRen.String and also occupies 40 bytes.
        Module1.ahqc((MelsaRen.String*)self);
        if (((int)flags & 1) != 0)
            Module1.delete(self, 40UL);
        return self;
    }

    internal static unsafe void DestroyWideStringBuffer(std.WideStringBuffer* self) => Module1.ahqc((MelsaRen.String*)self);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSurfaceTypeInPair(MelsaRen.SurfaceType* v, MelsaRen.SurfaceType* set_head, MelsaRen.SurfaceType* a)
    {
        // Two-candidate form of IsSurfaceTypeInSet: v=5 with set_head=5 returns true without
        // reading a.
        short value = *(short*)v;
        return value == *(short*)set_head || value == *(short*)a;
    }

    internal static unsafe MelsaRen.DcnFloatBuffer* NullDcnHandle(MelsaRen.DcnFloatBuffer* bogus_to_detect_TData_including_polymorphic_cases) => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDcnValid(MelsaRen.DcnFloatBuffer* pPtr) => true;

    internal static unsafe google.StringMapEntry* EmplaceMapEntry(google.StringMapB* self, google.StringMapEntry* b, MelsaRen.String* key)
    {
        // The B map is viewed as the A map for ahbr, which receives the slot b and the key.
        Module1.ahbr((google.StringMapA*)self, b, key);
        // The slot address b is returned unchanged rather than any value from ahbr.
        return b;
    }

    internal static unsafe google.StringMapEntry* EmplaceMapEntryNoKey(google.StringMapB* self, google.StringMapEntry* b)
    {
        // Keyless variant: ahbs receives only the map and slot, and b is again returned as passed.
        Module1.ahbs((google.StringMapA*)self, b);
        return b;
    }

    internal static unsafe google.WideStringMapEntry* EmplaceWideMapEntry(google.WideStringMapB* self, google.WideStringMapEntry* b, MelsaRen.String* key)
    {
        // Wide-string counterpart using ahbt; the key is still typed as MelsaRen.String.
        Module1.ahbt((google.WideStringMapA*)self, b, key);
        return b;
    }

    internal static unsafe google.WideStringMapEntry* EmplaceWideMapEntryNoKey(google.WideStringMapB* self, google.WideStringMapEntry* b)
    {
        Module1.ahbu((google.WideStringMapA*)self, b);
        return b;
    }

    /// <summary>
    /// Same unsigned 64-bit reading as IsIndexEqualToNode, but ordering: a leading field of 2 is
    /// less than a stored node address of 0x1000.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIndexLessThanNode(MelsaRen.DdaRecord* a, MelsaRen.DciList.Node** value) => (ulong)*(long*)a < (ulong)*(long*)value;

    /// <summary>
    /// Returns self without reading other, so the target keeps its current contents; the three
    /// assign helpers below behave the same way.
    /// </summary>
    internal static unsafe google.StringMapA.ValInfo* AssignStringMapValue(google.StringMapA.ValInfo* self, google.StringMapA.ValInfo* other) => self;

    internal static unsafe google.StringMapA.StringMapSlot* AssignStringMapSlot(google.StringMapA.StringMapSlot* self, google.StringMapA.StringMapSlot* other) => self;

    internal static unsafe google.WideStringMapA.ValInfo* AssignWideStringMapValue(google.WideStringMapA.ValInfo* self, google.WideStringMapA.ValInfo* other) => self;

    internal static unsafe google.WideStringMapA.WideStringMapSlot* AssignWideStringMapSlot(google.WideStringMapA.WideStringMapSlot* self, google.WideStringMapA.WideStringMapSlot* other) => self;

    /// <summary>
    /// The map argument c is not read; equality is decided only by StringEquals on the two keys.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringKeysEqual(google.StringMapA* c, MelsaRen.String* a, MelsaRen.String* b) => Module1.StringEquals(a, b);

    /// <summary>
    /// The map is not read; the hash is wjg(v), the same routine HashWideStringKey uses, so both
    /// map kinds hash a given MelsaRen.String identically.
    /// </summary>
    internal static unsafe ulong HashStringKey(google.StringMapA* self, MelsaRen.String* v) => Module1.wjg(v);

    internal static unsafe google.StringSetA* AssignStringSet(google.StringSetA* self, google.StringSetA* other) => self;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WideStringKeysEqual(google.WideStringMapA* c, MelsaRen.String* a, MelsaRen.String* b) => Module1.StringEquals(a, b);

    internal static unsafe ulong HashWideStringKey(google.WideStringMapA* self, MelsaRen.String* v) => Module1.wjg(v);

    internal static unsafe google.WideStringSetA* AssignWideStringSet(google.WideStringSetA* self, google.WideStringSetA* other) => self;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringKeysEqualInfo(google.StringMapA.KeyInfo* c, MelsaRen.String* a, MelsaRen.String* b) => Module1.StringEquals(a, b);

    /// <summary>
    /// Each StringBuffer2 takes 40 bytes, so n=3 requests 120 bytes from malloc; hint is not used.
    /// </summary>
    internal static unsafe std.StringBuffer2* AllocateStringBuffers(google.StringSetA* self, ulong n, std.StringBuffer2* hint) => (std.StringBuffer2*)Module1.malloc(n * 40UL);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WideStringKeysEqualInfo(google.WideStringMapA.KeyInfo* c, MelsaRen.String* a, MelsaRen.String* b) => Module1.StringEquals(a, b);

    /// <summary>
    /// Wide buffers use the same 40-byte element size, so n=2 requests 80 bytes.
    /// </summary>
    internal static unsafe std.WideStringBuffer* AllocateWideStringBuffers(google.WideStringSetA* self, ulong n, std.WideStringBuffer* hint) => (std.WideStringBuffer*)Module1.malloc(n * 40UL);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameSurfaceType(MelsaRen.SurfaceType* v, MelsaRen.SurfaceType* @set) => *(short*)v == *(short*)@set;

    /// <summary>
    /// Answers whether a goes before b in descending order: 5 against 2 gives true, while 2 against
    /// 5 and 3 against 3 give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFloatLessDescending(MelsaRen.Sorter.sort_T_inverse_order_helper* c, MelsaRen.CaiFloatValue* a, MelsaRen.CaiFloatValue* b)
    {
        float left = *(float*)a;
        float right = *(float*)b;
        // Ties return false here, so equal keys are never ordered ahead of each other.
        if (left == right)
            return false;
        // Because this negates a less-than, a NaN on either side also yields true: NaN == x and
        // NaN < x are both false.
        return !(left < right);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIndexLessDescending(MelsaRen.Sorter.sort_T_inverse_order_helper* c, MelsaRen.DdaRecord* a, MelsaRen.DdaRecord* b)
    {
        // Both keys are read as unsigned 64-bit, so a stored -1 ranks first in this descending
        // order, ahead of any non-negative value.
        ulong left = (ulong)*(long*)a;
        ulong right = (ulong)*(long*)b;
        if (left == right)
            return false;
        return !(left < right);
    }

    /// <summary>
    /// A pure pointer reinterpretation; the four casts here and the key casts further down read no
    /// memory.
    /// </summary>
    internal static unsafe MelsaRen.String* CastToStringBuffer(google.StringMapA* self, std.StringBuffer2* v) => (MelsaRen.String*)v;

    internal static unsafe MelsaRen.String* CastToWideStringBuffer(google.WideStringMapA* self, std.WideStringBuffer* v) => (MelsaRen.String*)v;

    internal static unsafe MelsaRen.String* CastToStringBufferB(google.StringMapA* self, std.StringBuffer2* v) => (MelsaRen.String*)v;

    internal static unsafe MelsaRen.String* CastToWideStringBufferB(google.WideStringMapA* self, std.WideStringBuffer* v) => (MelsaRen.String*)v;

    /// <summary>
    /// Uses float equality, so 0.0f and -0.0f compare equal and NaN is unequal even to itself.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFloatEqual(MelsaRen.CaiFloatValue* a, MelsaRen.CaiFloatValue* p) => *(float*)a == *(float*)p;

    /// <summary>
    /// n counts elements, not bytes: resizing to 5 buffers asks realloc for 200 bytes, and callers
    /// should use the returned pointer in place of p.
    /// </summary>
    internal static unsafe std.StringBuffer2* ReallocateStringBuffers(google.StringSetA* self, std.StringBuffer2* p, ulong n) => (std.StringBuffer2*)Module1.realloc(p, n * 40UL);

    internal static unsafe std.WideStringBuffer* ReallocateWideStringBuffers(google.WideStringSetA* self, std.WideStringBuffer* p, ulong n) => (std.WideStringBuffer*)Module1.realloc(p, n * 40UL);

    /// <summary>
    /// Plain ascending less-than; with a NaN on either side it is false in both directions.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFloatLess(std.LessFunctor* self, MelsaRen.CaiFloatValue* _Left, MelsaRen.CaiFloatValue* _Right) => *(float*)_Left < *(float*)_Right;

    /// <summary>
    /// Reads the element pointer from the slot _Val; the Read and Forward helpers below do the same
    /// for index and memory-block pointers, or return their argument.
    /// </summary>
    internal static unsafe MelsaRen.CaiFloatValue* ReadFloatValue(MelsaRen.CaiFloatValue** _Val) => *_Val;

    internal static unsafe MelsaRen.CaiFloatValue* ForwardFloat(MelsaRen.CaiFloatValue* _Arg) => _Arg;

    internal static unsafe MelsaRen.CaiFloatValue** ForwardFloatPointer(MelsaRen.CaiFloatValue** _Arg) => _Arg;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIndexLessStd(std.LessFunctor* self, MelsaRen.DdaRecord* _Left, MelsaRen.DdaRecord* _Right) => (ulong)*(long*)_Left < (ulong)*(long*)_Right;

    internal static unsafe MelsaRen.DdaRecord* ReadIndexValue(MelsaRen.DdaRecord** _Val) => *_Val;

    internal static unsafe MelsaRen.DdaRecord* ForwardIndex(MelsaRen.DdaRecord* _Arg) => _Arg;

    internal static unsafe MelsaRen.DdaRecord** ForwardIndexPointer(MelsaRen.DdaRecord** _Arg) => _Arg;

    internal static unsafe MelsaRen.MemoryBlockOwner.MemoryBlock* ReadMemoryBlockValue(MelsaRen.MemoryBlockOwner.MemoryBlock** _Val) => *_Val;

    internal static unsafe MelsaRen.MemoryBlockOwner.MemoryBlock* ForwardMemoryBlock(MelsaRen.MemoryBlockOwner.MemoryBlock* _Arg) => _Arg;

    internal static unsafe MelsaRen.MemoryBlockOwner.MemoryBlock** ForwardMemoryBlockPointer(MelsaRen.MemoryBlockOwner.MemoryBlock** _Arg) => _Arg;

    internal static unsafe std.StringBuffer2* ForwardStringBuffer(std.StringBuffer2* _Arg) => _Arg;

    internal static unsafe std.WideStringBuffer* ForwardWideStringBuffer(std.WideStringBuffer* _Arg) => _Arg;

    internal static unsafe std.StringBuffer2* ForwardStringBufferB(std.StringBuffer2* _Arg) => _Arg;

    internal static unsafe MelsaRen.String* CastToStringKey(google.StringMapA.KeyInfo* self, std.StringBuffer2* v) => (MelsaRen.String*)v;

    internal static unsafe std.WideStringBuffer* ForwardWideStringBufferB(std.WideStringBuffer* _Arg) => _Arg;

    internal static unsafe MelsaRen.String* CastToWideStringKey(google.WideStringMapA.KeyInfo* self, std.WideStringBuffer* v) => (MelsaRen.String*)v;

    internal static unsafe MelsaRen.String* CastToStringKeyB(google.StringMapA.KeyInfo* self, std.StringBuffer2* v) => (MelsaRen.String*)v;

    internal static unsafe MelsaRen.String* CastToWideStringKeyB(google.WideStringMapA.KeyInfo* self, std.WideStringBuffer* v) => (MelsaRen.String*)v;

    internal static unsafe MelsaRen.CaiFloatValue* ForwardFloatB(MelsaRen.CaiFloatValue* _Val) => _Val;

    internal static unsafe MelsaRen.DdaRecord* ForwardIndexB(MelsaRen.DdaRecord* _Val) => _Val;

    internal static unsafe MelsaRen.MemoryBlockOwner.MemoryBlock* ForwardMemoryBlockB(MelsaRen.MemoryBlockOwner.MemoryBlock* _Val) => _Val;

    /// <summary>
    /// Returns the StringBuffer2 address as the map key, so key and stored value share one address.
    /// </summary>
    internal static unsafe MelsaRen.String* SelectString(google.StringMapB.SelectKey* self, std.StringBuffer2* p) => (MelsaRen.String*)p;

    internal static unsafe MelsaRen.String* SelectWideString(google.WideStringMapB.SelectKey* self, std.WideStringBuffer* p) => (MelsaRen.String*)p;

    internal static unsafe MelsaRen.String* SelectStringB(google.StringMapB.SelectKey* self, std.StringBuffer2* p) => (MelsaRen.String*)p;

    internal static unsafe MelsaRen.String* SelectWideStringB(google.WideStringMapB.SelectKey* self, std.WideStringBuffer* p) => (MelsaRen.String*)p;

    internal static unsafe MelsaRen.CilHandle* CopyAssignCil(MelsaRen.CilHandle* self, MelsaRen.CilHandle* other)
    {
        // Both handles are viewed as ReferenceBase; aqtu receives self first, then other.
        Module1.aqtu((MelsaRen.ReferenceBase*)self, (MelsaRen.ReferenceBase*)other);
        // self is returned so assignments can be chained.
        return self;
    }

    internal static unsafe MelsaRen.CbwHandle* CopyAssignCbw(MelsaRen.CbwHandle* self, MelsaRen.CbwHandle* other)
    {
        // Same steps as CopyAssignCil, applied to CbwHandle.
        Module1.aqtu((MelsaRen.ReferenceBase*)self, (MelsaRen.ReferenceBase*)other);
        return self;
    }

    internal static unsafe void FreeDgm(MelsaRen.DgmHandle* p)
    {
        // A null pointer returns early, so my_free is only reached with a non-null address.
        if (p == null)
            return;
        Module1.my_free(p);
    }

    /// <summary>
    /// Sizes are counted in 56-byte elements; resizing from 4 to 6 elements passes 336 bytes to
    /// my_realloc.
    /// </summary>
    internal static unsafe MelsaRen.DgmHandle* ResizeDgm(MelsaRen.DgmHandle* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        // A null pOld is allocated fresh with nNewElems*56 bytes, so the first resize of an empty
        // array goes through my_malloc.
        if (pOld == null)
            return (MelsaRen.DgmHandle*)Module1.my_malloc(nNewElems * 56UL);
        // Equal counts skip the allocator entirely and keep the same address.
        if (nOldElems == nNewElems)
            return pOld;
        return (MelsaRen.DgmHandle*)Module1.my_realloc(pOld, nNewElems * 56UL);
    }

    internal static unsafe MelsaRen.DgmHandle* AllocateDgm(ulong nElems)
    {
        // Zero elements yields null without calling the allocator; nElems=2 asks my_malloc for 112
        // bytes.
        if (nElems == 0UL)
            return null;
        return (MelsaRen.DgmHandle*)Module1.my_malloc(nElems * 56UL);
    }

    internal static unsafe void FreeSurfacePointers(MelsaRen.CylindricalOrConicalSurface** p)
    {
        if (p == null)
            return;
        Module1.my_free(p);
    }

    internal static unsafe void FreeDgj(MelsaRen.DgjHandle* p)
    {
        if (p == null)
            return;
        Module1.my_free(p);
    }

    internal static unsafe MelsaRen.DgjHandle* NullDgj() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDgkInvalid(MelsaRen.DgkHandle* self) => false;

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** NullSurfacePointers() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDglValid(MelsaRen.DglHandle* self) => true;

    internal static unsafe MelsaRen.DgmHandle* NullDgm() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDghInvalid(MelsaRen.DghHandle* self) => false;

    /// <summary>
    /// Each slot holds one 8-byte pointer; growing from 3 to 10 slots passes 80 bytes to
    /// my_realloc, and a null pOld allocates instead.
    /// </summary>
    internal static unsafe MelsaRen.CylindricalOrConicalSurface** ResizeSurfacePointers(MelsaRen.CylindricalOrConicalSurface** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
            return (MelsaRen.CylindricalOrConicalSurface**)Module1.my_malloc(nNewElems * 8UL);
        if (nOldElems == nNewElems)
            return pOld;
        return (MelsaRen.CylindricalOrConicalSurface**)Module1.my_realloc(pOld, nNewElems * 8UL);
    }

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** AllocateSurfacePointers(ulong nElems)
    {
        // Zero slots returns null; 4 slots requests 32 bytes.
        if (nElems == 0UL)
            return null;
        return (MelsaRen.CylindricalOrConicalSurface**)Module1.my_malloc(nElems * 8UL);
    }

    /// <summary>
    /// Elements are 64 bytes: resizing from 2 to 5 elements passes 320 bytes, and equal counts
    /// return pOld unchanged.
    /// </summary>
    internal static unsafe MelsaRen.DgjHandle* ResizeDgj(MelsaRen.DgjHandle* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
            return (MelsaRen.DgjHandle*)Module1.my_malloc(nNewElems * 64UL);
        if (nOldElems == nNewElems)
            return pOld;
        return (MelsaRen.DgjHandle*)Module1.my_realloc(pOld, nNewElems * 64UL);
    }

    internal static unsafe MelsaRen.DgjHandle* AllocateDgj(ulong nElems)
    {
        // Zero elements returns null; 3 elements asks my_malloc for 192 bytes.
        if (nElems == 0UL)
            return null;
        return (MelsaRen.DgjHandle*)Module1.my_malloc(nElems * 64UL);
    }

    /// <summary>
    /// Returns *u only when it is strictly smaller. Ties and NaN in u return *a: u=2, a=2 gives a's
    /// 2, and u=NaN, a=1 gives 1. u=1 with a=NaN gives NaN.
    /// </summary>
    internal static unsafe float MinFloat(float* u, float* a)
    {
        float right = *a;
        float left = *u;
        return left < right ? left : right;
    }

    internal static unsafe MelsaRen.CilHandle* ForwardCil(MelsaRen.CilHandle* _Arg) => _Arg;

    internal static unsafe MelsaRen.CbwHandle* ForwardCbw(MelsaRen.CbwHandle* _Arg) => _Arg;

    internal static unsafe MelsaRen.DgjHandle* ForwardDgj(MelsaRen.DgjHandle* _Arg) => _Arg;

    internal static unsafe MelsaRen.DgmHandle* ForwardDgm(MelsaRen.DgmHandle* _Arg) => _Arg;

    internal static unsafe void FreeDgmPointer(MelsaRen.DgmHandle* ptr) => Module1.my_free(ptr);

    /// <summary>
    /// Unlike AllocateDgm, zero elements is not special-cased, so my_malloc is called with 0 bytes.
    /// </summary>
    internal static unsafe MelsaRen.DgmHandle* AllocateDgmElements(ulong nElems) => (MelsaRen.DgmHandle*)Module1.my_malloc(nElems * 56UL);

    internal static unsafe MelsaRen.DgmHandle* ReallocateDgm(MelsaRen.DgmHandle* ptr, ulong nElems) => (MelsaRen.DgmHandle*)Module1.my_realloc(ptr, nElems * 56UL);

    internal static unsafe void FreeSurfacePtrs(MelsaRen.CylindricalOrConicalSurface** ptr) => Module1.my_free(ptr);

    internal static unsafe void FreeDgjPointer(MelsaRen.DgjHandle* ptr) => Module1.my_free(ptr);

    internal static unsafe MelsaRen.DgjHandle* NullDgjPointer() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFalseFlag3() => false;

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** NullSurfacePtrs() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsTrueFlag() => true;

    internal static unsafe MelsaRen.DgmHandle* NullDgmPointer() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFalseFlagB() => false;

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** ForwardSurfacePtrs(MelsaRen.CylindricalOrConicalSurface** _Arg) => _Arg;

    /// <summary>
    /// Exchanges the two stored pointers through a temporary; when a and b are the same slot the
    /// value is written back unchanged.
    /// </summary>
    internal static unsafe void SwapHcPointers(MelsaRen.CoordBlock** a, MelsaRen.CoordBlock** b)
    {
        MelsaRen.CoordBlock* tmp = *a;
        *a = *b;
        *b = tmp;
    }

    /// <summary>
    /// No zero check, unlike AllocateSurfacePointers; 6 slots request 48 bytes.
    /// </summary>
    internal static unsafe MelsaRen.CylindricalOrConicalSurface** AllocateSurfacePtrs(ulong nElems) => (MelsaRen.CylindricalOrConicalSurface**)Module1.my_malloc(nElems * 8UL);

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** ReallocateSurfacePtrs(MelsaRen.CylindricalOrConicalSurface** ptr, ulong nElems) => (MelsaRen.CylindricalOrConicalSurface**)Module1.my_realloc(ptr, nElems * 8UL);

    /// <summary>
    /// No zero check, unlike AllocateDgj; 2 elements request 128 bytes.
    /// </summary>
    internal static unsafe MelsaRen.DgjHandle* AllocateDgjElements(ulong nElems) => (MelsaRen.DgjHandle*)Module1.my_malloc(nElems * 64UL);

    internal static unsafe MelsaRen.DgjHandle* ReallocateDgjElements(MelsaRen.DgjHandle* ptr, ulong nElems) => (MelsaRen.DgjHandle*)Module1.my_realloc(ptr, nElems * 64UL);

    internal static unsafe float ReadFloat2(float* u) => *u;

    internal static unsafe MelsaRen.DgjHandle* NullDgjHandle(MelsaRen.DgjHandle* bogus_to_detect_TData_including_polymorphic_cases) => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDgjInvalid(MelsaRen.DgjHandle* pPtr) => false;

    internal static unsafe MelsaRen.DgmHandle* NullDgmHandle(MelsaRen.DgmHandle* bogus_to_detect_TData_including_polymorphic_cases) => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDgmInvalid(MelsaRen.DgmHandle* pPtr) => false;

    /// <summary>
    /// Same swap as SwapHcPointers, applied to iterator-style arguments.
    /// </summary>
    internal static unsafe void SwapHcValues(MelsaRen.CoordBlock** _Left, MelsaRen.CoordBlock** _Right)
    {
        MelsaRen.CoordBlock* tmp = *_Left;
        *_Left = *_Right;
        *_Right = tmp;
    }

    internal static unsafe MelsaRen.OBox3* NullOrientedBox3() => null;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFalseFlagC() => false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOrientedBox3Invalid(MelsaRen.OBox3* pPtr) => false;

    /// <summary>
    /// Math.Tan takes radians, so x=0 gives 0 and x near pi/2 gives a very large value.
    /// </summary>
    internal static double Tan(double x) => Math.Tan(x);

    internal static VelneBex.UnitTestsDotNet.UnitTestsReturnValue ConvertUnitTestsReturnValue(MelsaRen.UnitTests.UnitTestsReturnValue RetValue)
    {
        // Maps each named native result to the managed member of the same name; any native value
        // not listed here falls through to default and is reported as Success.
        switch (RetValue)
        {
            case MelsaRen.UnitTests.UnitTestsReturnValue.UnitTestsReturnValue_NoTestDoneYet:
                return VelneBex.UnitTestsDotNet.UnitTestsReturnValue.UnitTestsReturnValue_NoTestDoneYet;
            case MelsaRen.UnitTests.UnitTestsReturnValue.UnitTestsReturnValue_EntryValuesMissingOrCorruptError:
                return VelneBex.UnitTestsDotNet.UnitTestsReturnValue.UnitTestsReturnValue_EntryValuesMissingOrCorruptError;
            case MelsaRen.UnitTests.UnitTestsReturnValue.UnitTestsReturnValue_EulerCharacteristicMismatchError:
                return VelneBex.UnitTestsDotNet.UnitTestsReturnValue.UnitTestsReturnValue_EulerCharacteristicMismatchError;
            case MelsaRen.UnitTests.UnitTestsReturnValue.UnitTestsReturnValue_NumberOfHolesMismatchError:
                return VelneBex.UnitTestsDotNet.UnitTestsReturnValue.UnitTestsReturnValue_NumberOfHolesMismatchError;
            case MelsaRen.UnitTests.UnitTestsReturnValue.UnitTestsReturnValue_OtherError:
                return VelneBex.UnitTestsDotNet.UnitTestsReturnValue.UnitTestsReturnValue_OtherError;
            default:
                return VelneBex.UnitTestsDotNet.UnitTestsReturnValue.UnitTestsReturnValue_Success;
        }
    }

    /// <summary>
    /// The container's first field is read as the base address, and elements are 12 bytes apart, so
    /// _Pos=3 yields base+36. _Pos is not checked against any length, so the caller must keep it in
    /// range.
    /// </summary>
    internal static unsafe MelsaRen.CoordBlock* GetElementAt(std.Container2* self, ulong _Pos) => (MelsaRen.CoordBlock*)(*(byte**)self + _Pos * 12UL);

    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
    {
        // count is widened to ulong and passed, with the same pointer, element size and
        // destructor, to the ulong overload.
        Module1.__ehvec_dtor(ptr, size, (ulong)count, destructor);
    }

    internal static void ThrowNestedLoadException(Exception innerException, Exception nestedException)
    {
        // Always throws; the fixed message is passed together with both innerException and
        // nestedException, so neither cause is lost.
        throw new NativeRuntime.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        // Always throws, so callers never continue past this call.
        throw new NativeRuntime.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        // Like the one-argument form, but also passes innerException to the thrown exception.
        throw new NativeRuntime.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds handler to the shared _ModuleUninitializer list; the handler is not invoked here.
    /// </summary>
    internal static void RegisterUninitializer(EventHandler handler) => NativeRuntime.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);

    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCookie(void* cookie)
    {
        // The cookie is not read; GC.KeepAlive receives int.MaxValue, and the method returns 0 in
        // every case.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }
}
