/*
 * Small static helpers that let managed code work with native structures: pointer casts and
 * pass-throughs, pointer-slot copies, native buffer allocation and release, string-key equality
 * and hashing hooks, and slots that hold a managed command-entry object through a GCHandle. The
 * allocation helpers choose between two allocation routines by byte size, and the pointer-array
 * versions keep count*8 inside the ulong range. The GCHandle helpers share one slot layout, a
 * handle stored as a 64-bit value at the slot's start. The allocate and set helpers write a new
 * handle there, the get helper reads its target, the write helper swaps the target in place, and
 * the free helper releases the handle and zeroes the slot. The destroy helpers run a finalizing
 * routine first and free the object's memory only when bit 0 of their flags is set.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

#nullable disable
internal partial class Module1
{
  /// <summary>
  /// Returns true for every pointer, null included. The handle's contents are never read. The
  /// one-byte return marshalling matches a native bool.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool HandleIsValid(MelsaRen.NativeHandle* handle)
  {
    return true;
  }

  /// <summary>
  /// Gives a typed null pointer, so callers can compare against or return "no node" without a cast.
  /// </summary>
  internal static unsafe MelsaRen.NativeNode* NullNativeNode()
  {
    return (MelsaRen.NativeNode*) 0L;
  }

  /// <summary>
  /// Returns true for any token pointer without reading it.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool TokenIsValid(MelsaRen.NativeToken* token)
  {
    return true;
  }

  /// <summary>
  /// Reinterprets the pointer with no offset change, so both allocator types have to start at the
  /// same address.
  /// </summary>
  internal static unsafe std.AllocatorBase* AsAllocatorBase(std.AllocatorEp* self)
  {
    return (std.AllocatorBase*) self;
  }

  /// <summary>
  /// The body is empty, so disposing this allocator releases nothing.
  /// </summary>
  internal static unsafe void DisposeStringAllocator(google.StringAllocator* self)
  {
  }

  /// <summary>
  /// Returns the constant 7 whatever state is passed. The state is never read.
  /// </summary>
  internal static unsafe int GetStatusCode(MelsaRen.HgState* state) => 7;

  internal static unsafe std.BufferView* ToBufferView(std.BufferSource* self)
  {
    return (std.BufferView*) self;
  }

  /// <summary>
  /// Delegates to ToBufferView, so both helpers yield the same address.
  /// </summary>
  internal static unsafe std.BufferView* AsBufferView(std.BufferSource* self) => ToBufferView(self);

  /// <summary>
  /// Empty body: no traits are copied from _Right.
  /// </summary>
  internal static unsafe void CopySizeTraits(std.SizeTraits* self, std.SizeTraits* _Right)
  {
  }

  /// <summary>
  /// Empty body: the buffer value is left as it is.
  /// </summary>
  internal static unsafe void ClearBufferValue(std.BufferValue* self)
  {
  }

  /// <summary>
  /// Copies the single signed byte at _Right into _Left.
  /// </summary>
  internal static unsafe void CopySByte(sbyte* _Left, sbyte* _Right) => *_Left = *_Right;

  /// <summary>
  /// Runs ahqc on the buffer viewed as a String, then frees 40 bytes only when bit 0 of flags is
  /// set. With flags 1 the object is finalized and its storage released. With flags 0 it is only
  /// finalized and the caller keeps the storage. The returned pointer is self in both cases, so
  /// after flags 1 it points at freed memory.
  /// </summary>
  internal static unsafe void* DestroyStringBuffer(std.StringBuffer* self, uint flags)
  {
    ahqc((MelsaRen.String*) self);
    if (((int) flags & 1) != 0)
      delete((void*) self, 40UL);
    return (void*) self;
  }

  /// <summary>
  /// Does the same finalization as DestroyStringBuffer but never frees the storage.
  /// </summary>
  internal static unsafe void FinalizeStringBuffer(std.StringBuffer* self) => ahqc((MelsaRen.String*) self);

  internal static unsafe std.AllocatorBase* AsAllocatorFromBiw(std.AllocatorBiw* self) => (std.AllocatorBase*) self;

  internal static unsafe void AssignSByte(sbyte* _Left, sbyte* _Right) => *_Left = *_Right;

  /// <summary>
  /// Computes u*(1-lambda) + v*lambda. For example, u=(0,0,0), v=(4,8,0) and lambda=0.25 give
  /// (1,2,0). Lambda is not clamped, so values outside 0..1 extrapolate past u or v.
  /// </summary>
  internal static unsafe VelneBex.Vec3 LerpVector3(
    VelneBex.Vec3* u,
    VelneBex.Vec3* v,
    double lambda)
  {
    VelneBex.Vec3 right = *v * lambda;
    return *u * (1.0 - lambda) + right;
  }

  /// <summary>
  /// Same blend as LerpVector3 over four components. Lambda 0 returns *u and lambda 1 returns *v.
  /// </summary>
  internal static unsafe VelneBex.Vec4 LerpVector4(
    VelneBex.Vec4* u,
    VelneBex.Vec4* v,
    double lambda)
  {
    VelneBex.Vec4 right = *v * lambda;
    return *u * (1.0 - lambda) + right;
  }

  /// <summary>
  /// Identity pass-through. The argument is returned untouched, as in the other Forward helpers
  /// below.
  /// </summary>
  internal static unsafe std.Amf* ForwardAmf(std.Amf* _Arg) => _Arg;

  internal static unsafe MelsaRen.HyRecord* ForwardHy(MelsaRen.HyRecord* _Arg) => _Arg;

  internal static unsafe std.Als* ForwardAls(std.Als* _Arg) => _Arg;

  internal static unsafe dalsaza.ParameterBase** ForwardParameterBaseSlot(
    dalsaza.ParameterBase** _Arg)
  {
    return _Arg;
  }

  internal static unsafe MelsaRen.HandleRef* ForwardHr(MelsaRen.HandleRef* _Arg) => _Arg;

  internal static unsafe MelsaRen.HnHandle* ForwardHn(MelsaRen.HnHandle* _Arg) => _Arg;

  /// <summary>
  /// Reinterprets the source storage as an int pointer. No value is converted.
  /// </summary>
  internal static unsafe int* AsIntPointer(std.IntSource* _Source) => (int*) _Source;

  internal static unsafe sbyte* ForwardSBytePointer(sbyte* _Ptr) => _Ptr;

  internal static unsafe std.BufferValue* ForwardBufferValue(std.BufferValue* _Val) => _Val;

  internal static unsafe std.BufferView* ForwardBufferView(std.BufferView* _Arg) => _Arg;

  /// <summary>
  /// Empty body: no element in the range is destroyed and the allocator is not used.
  /// </summary>
  internal static unsafe void ReleaseParameterRange(
    dalsaza.ParameterBase** _First,
    dalsaza.ParameterBase** _Last,
    std.AllocatorBase* _Al)
  {
  }

  /// <summary>
  /// Empty body: the pointed-to slot is left unchanged.
  /// </summary>
  internal static unsafe void NoOpPointerRelease(sbyte** _Obj)
  {
  }

  /// <summary>
  /// Copies the 8-byte pointer value stored in source into _Obj. The pointer is copied, not the
  /// bytes it points at.
  /// </summary>
  internal static unsafe void AssignPointerValue(sbyte** _Obj, sbyte** source) => *(long*) _Obj = *(long*) source;

  /// <summary>
  /// Hands the node's memory to my_free. There is no null check here.
  /// </summary>
  internal static unsafe void FreeNativeNode(MelsaRen.NativeNode* ptr)
  {
    my_free((void*) ptr);
  }

  /// <summary>
  /// Frees the address ptr itself, not the pointer value stored at that address.
  /// </summary>
  internal static unsafe void FreeVoidPointer(void** ptr) => my_free((void*) ptr);

  /// <summary>
  /// As with FreeVoidPointer, the slot address is what reaches my_free.
  /// </summary>
  internal static unsafe void FreeHcPointer2(MelsaRen.CoordBlock** ptr) => my_free((void*) ptr);

  internal static unsafe void FreeVoronoiVertex2(MelsaRen.VoronoiVertex* ptr)
  {
    my_free((void*) ptr);
  }

  internal static unsafe void FreeVoronoiCell2(MelsaRen.VoronoiCell* ptr) => my_free((void*) ptr);

  internal static unsafe void FreeDataPoint2(MelsaRen.DataPoint* ptr) => my_free((void*) ptr);

  /// <summary>
  /// Typed null used as the "no data point" value.
  /// </summary>
  internal static unsafe MelsaRen.DataPoint* NullDataPoint2()
  {
    return (MelsaRen.DataPoint*) 0L;
  }

  /// <summary>
  /// Constant false that takes no input.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ReturnFalseFlag() => false;

  internal static unsafe MelsaRen.VoronoiCell* NullVoronoiCell2()
  {
    return (MelsaRen.VoronoiCell*) 0L;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ReturnFalseVoronoiCell() => false;

  internal static unsafe MelsaRen.VoronoiVertex* NullVoronoiVertex2()
  {
    return (MelsaRen.VoronoiVertex*) 0L;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ReturnFalseVoronoiVertex() => false;

  /// <summary>
  /// Typed null pointer-to-pointer.
  /// </summary>
  internal static unsafe MelsaRen.CoordBlock** NullHcPointerPointer() => (MelsaRen.CoordBlock**) 0L;

  /// <summary>
  /// Constant true that takes no input.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ReturnTrueHc() => true;

  internal static unsafe void** NullVoidPointerPointer() => (void**) 0L;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ReturnTrueVoid() => true;

  internal static unsafe MelsaRen.NativeNode* NullNodeHandle()
  {
    return (MelsaRen.NativeNode*) 0L;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ReturnTrueNode() => true;

  internal static unsafe std.BufferValue* ForwardBufferValueCopy(std.BufferValue* _Val) => _Val;

  internal static unsafe sbyte* ForwardSByteCopy(sbyte* _Val) => _Val;

  /// <summary>
  /// Copies one byte into *_Location and returns _Location, so the assignment can be chained.
  /// </summary>
  internal static unsafe sbyte* AssignSByteReturn(sbyte* _Location, sbyte* value)
  {
    *_Location = *value;
    return _Location;
  }

  /// <summary>
  /// Returns self without reading other, so this assignment and the four after it leave self's
  /// contents unchanged.
  /// </summary>
  [SpecialName]
  internal static unsafe std.AzpAssign* AssignAzp(std.AzpAssign* self, std.AzpAssign* other) => (std.AzpAssign*) self;

  [SpecialName]
  internal static unsafe std.AzqAssign* AssignAzq(std.AzqAssign* self, std.AzqAssign* other) => (std.AzqAssign*) self;

  [SpecialName]
  internal static unsafe std.AzrAssign* AssignAzr(std.AzrAssign* self, std.AzrAssign* other) => (std.AzrAssign*) self;

  [SpecialName]
  internal static unsafe std.AvsAssign* AssignAvs(std.AvsAssign* self, std.AvsAssign* other) => (std.AvsAssign*) self;

  [SpecialName]
  internal static unsafe std.AvvAssign* AssignAvv(std.AvvAssign* self, std.AvvAssign* other) => (std.AvvAssign*) self;

  internal static unsafe std.AllocatorBase* ForwardAllocatorBase(std.AllocatorBase* self) => (std.AllocatorBase*) self;

  /// <summary>
  /// Returns long.MaxValue (2^63-1) as a constant. The traits object is not consulted.
  /// </summary>
  internal static unsafe ulong MaxSizeTraits(std.SizeTraits* self) => 9223372036854775807UL;

  /// <summary>
  /// Empty body: nothing is released for the given pointer and size.
  /// </summary>
  internal static unsafe void DeallocateSBytes(sbyte* _Ptr, ulong _Size)
  {
  }

  internal static unsafe sbyte* AllocateBuffer(std.BufferView* self, ulong _Count)
  {
    void* data;
    if (_Count >= 4096UL)
    {
      data = wse(_Count);
    }
    else
    {
      ulong size = _Count;
      data = size == 0UL ? (void*) 0L : @new(size);
    }
    return (sbyte*) data;
  }

  /// <summary>
  /// Reports ulong.MaxValue as the maximum, independent of the view.
  /// </summary>
  internal static unsafe ulong MaxBufferCount(std.BufferView* self) => ulong.MaxValue;

  internal static unsafe void DisposeBlzValueInfo(google.IntCursor.ValInfo* self)
  {
  }

  internal static unsafe void DisposeBlzBma(google.IntCursor.BlzBma* self)
  {
  }

  internal static unsafe void DisposeBmh(google.BmhAllocator* self)
  {
  }

  /// <summary>
  /// Follows the same finalize-then-maybe-free pattern as DestroyStringBuffer: ahqc always runs,
  /// and a 40-byte delete happens only when bit 0 of flags is set.
  /// </summary>
  internal static unsafe void* DestroyBmjBuffer(std.BmjBuffer* self, uint flags)
  {
    ahqc((MelsaRen.String*) self);
    if (((int) flags & 1) != 0)
      delete((void*) self, 40UL);
    return (void*) self;
  }

  internal static unsafe void FinalizeBmjBuffer(std.BmjBuffer* self) => ahqc((MelsaRen.String*) self);

  /// <summary>
  /// The comparer is ignored and equality comes only from StringEquals on the two strings.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool CompareAzcKeys(
    google.LookupTableAzc* comparer,
    MelsaRen.String* left,
    MelsaRen.String* right)
  {
    return StringEquals(left, right);
  }

  /// <summary>
  /// The hasher is ignored and the hash comes from wjg. For lookups to work, strings that
  /// StringEquals treats as equal must get the same wjg value.
  /// </summary>
  internal static unsafe ulong HashAzcKey(google.LookupTableAzc* hasher, MelsaRen.String* v) => wjg(v);

  /// <summary>
  /// Uses the same StringEquals test as CompareAzcKeys, so both comparers agree on key identity.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool CompareAzcKeyInfo(
    google.LookupTableAzc.KeyInfo* comparer,
    MelsaRen.String* left,
    MelsaRen.String* right)
  {
    return StringEquals(left, right);
  }

  internal static unsafe void* ToVoidPointer(sbyte* _It) => (void*) _It;

  internal static unsafe sbyte* ForwardSByteArg(sbyte* _Arg) => _Arg;

  internal static unsafe dalsaza.ParameterBase** ForwardParameterBaseArg(
    dalsaza.ParameterBase** _Arg)
  {
    return _Arg;
  }

  internal static unsafe void AssignPointerPair(sbyte** _Obj, sbyte** source) => *(long*) _Obj = *(long*) source;

  internal static unsafe std.BufferView* ForwardBufferViewArg(std.BufferView* _Arg) => _Arg;

  internal static unsafe sbyte** ForwardSBytePointerValue(sbyte** _Val) => _Val;

  internal static unsafe sbyte** ForwardSBytePointerArg(sbyte** _Arg) => _Arg;

  internal static unsafe sbyte** AssignSBytePointer(sbyte** _Location, sbyte** value)
  {
    *_Location = *value;
    return _Location;
  }

  /// <summary>
  /// Returns the slot address itself as an untyped pointer, not the pointer stored in it.
  /// </summary>
  internal static unsafe void* PointerToVoid(sbyte** _It) => (void*) _It;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ReturnFalseDataPoint(MelsaRen.DataPoint* pPtr) => false;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ReturnFalseCellPointer(MelsaRen.VoronoiCell* pPtr) => false;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ReturnFalseVertexPointer(MelsaRen.VoronoiVertex* pPtr) => false;

  /// <summary>
  /// Ignores its argument and returns null.
  /// </summary>
  internal static unsafe MelsaRen.NativeNode* NullNodeBogus(MelsaRen.NativeNode* bogus_to_detect_TData_including_polymorphic_cases)
  {
    return (MelsaRen.NativeNode*) 0L;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ReturnTrueNodePointer(MelsaRen.NativeNode* pPtr) => true;

  internal static ulong ForwardCount(ulong _Count) => _Count;

  /// <summary>
  /// Reinterprets the buffer as a String with no conversion, so a StringBuffer must begin with a
  /// String layout.
  /// </summary>
  internal static unsafe MelsaRen.String* ToStringFromBfs(google.LookupTableAzc* self, std.StringBuffer* v)
  {
    return (MelsaRen.String*) v;
  }

  /// <summary>
  /// Empty body: the range is not released through the allocator.
  /// </summary>
  internal static unsafe void DeallocateParameterRange(
    std.AllocatorEp* self,
    dalsaza.ParameterBase** first,
    dalsaza.ParameterBase** last)
  {
  }

  /// <summary>
  /// 2^61-1 is the largest count whose size in bytes (count*8) still fits in a ulong.
  /// </summary>
  internal static unsafe ulong MaxSizeAep(std.AllocatorEp* self) => 2305843009213693951UL;

  internal static unsafe dalsaza.ParameterBase** AllocateParameterArray(std.AllocatorBase* self, ulong _Count)
  {
    if (_Count > 2305843009213693951UL)
      wsh();
    ulong size = _Count * 8UL;
    void* data;
    if (size >= 4096UL)
    {
      data = wse(size);
    }
    else
    {
      data = size == 0UL ? (void*) 0L : @new(size);
    }
    return (dalsaza.ParameterBase**) data;
  }

  internal static unsafe std.AllocatorBase* AsAllocatorFromAep(std.AllocatorEp* self) => (std.AllocatorBase*) self;

  /// <summary>
  /// Uses the same 2^61-1 element limit as MaxSizeAep and AllocateParameterArray.
  /// </summary>
  internal static unsafe ulong MaxSizeAllocatorBase(std.AllocatorBase* self) => 2305843009213693951UL;

  internal static unsafe std.AllocatorBase* AsAllocatorFromBiwPointer(std.AllocatorBiw* self) => (std.AllocatorBase*) self;

  /// <summary>
  /// Returns self without copying other. The three assignment helpers after it behave the same way.
  /// </summary>
  [SpecialName]
  internal static unsafe google.IntCursor.ValInfo* AssignBlzValueInfo(google.IntCursor.ValInfo* self, google.IntCursor.ValInfo* other) => (google.IntCursor.ValInfo*) self;

  [SpecialName]
  internal static unsafe google.IntCursor.BlzBma* AssignBlzBma(google.IntCursor.BlzBma* self, google.IntCursor.BlzBma* other) => (google.IntCursor.BlzBma*) self;

  [SpecialName]
  internal static unsafe google.LookupTableAzc.ValInfo* AssignAzcValueInfo(google.LookupTableAzc.ValInfo* self, google.LookupTableAzc.ValInfo* other) => (google.LookupTableAzc.ValInfo*) self;

  [SpecialName]
  internal static unsafe google.LookupTableAzc.AzcNode* AssignAzcNode(google.LookupTableAzc.AzcNode* self, google.LookupTableAzc.AzcNode* other) => (google.LookupTableAzc.AzcNode*) self;

  /// <summary>
  /// Key equality uses StringEquals and the comparer object is unused.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool CompareBlzKeys(
    google.IntCursor* comparer,
    MelsaRen.String* left,
    MelsaRen.String* right)
  {
    return StringEquals(left, right);
  }

  /// <summary>
  /// Hashes with wjg, the same routine as HashAzcKey, so both tables hash a given string
  /// identically.
  /// </summary>
  internal static unsafe ulong HashBlzKey(google.IntCursor* hasher, MelsaRen.String* v) => wjg(v);

  [SpecialName]
  internal static unsafe google.BmhAllocator* AssignBmh(google.BmhAllocator* self, google.BmhAllocator* other) => (google.BmhAllocator*) self;

  /// <summary>
  /// Allocates n elements of 40 bytes each through malloc, so n=3 asks for 120 bytes. The hint is
  /// ignored. The memory is not initialized, and ReallocStringBuffer resizes it with the same
  /// 40-byte unit.
  /// </summary>
  internal static unsafe std.StringBuffer* AllocateStringArray(google.StringAllocator* self, ulong n, std.StringBuffer* hint)
  {
    return (std.StringBuffer*) malloc(n * 40UL);
  }

  [SpecialName]
  internal static unsafe google.StringAllocator* AssignStringAllocator(google.StringAllocator* self, google.StringAllocator* other) => (google.StringAllocator*) self;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool CompareBlzKeyInfo(
    google.IntCursor.KeyInfo* comparer,
    MelsaRen.String* left,
    MelsaRen.String* right)
  {
    return StringEquals(left, right);
  }

  /// <summary>
  /// Uses the same 40-byte-per-element malloc as AllocateStringArray, with the hint ignored.
  /// </summary>
  internal static unsafe std.BmjBuffer* AllocateBmhArray(google.BmhAllocator* self, ulong n, std.BmjBuffer* hint)
  {
    return (std.BmjBuffer*) malloc(n * 40UL);
  }

  /// <summary>
  /// Copies the 8-byte pointer value from source into _Obj.
  /// </summary>
  internal static unsafe void AssignParameterBaseSlot(dalsaza.ParameterBase** _Obj, dalsaza.ParameterBase** source) => *(long*) _Obj = *(long*) source;

  internal static unsafe dalsaza.ParameterBase** ForwardParameterBasePointer(dalsaza.ParameterBase** _Ptr) => _Ptr;

  /// <summary>
  /// The allocator is not used. Only the pointer value in source is copied into _Ptr.
  /// </summary>
  internal static unsafe void AssignParameterBaseFromAllocator(
    std.AllocatorBase* allocator,
    dalsaza.ParameterBase** _Ptr,
    dalsaza.ParameterBase** source)
  {
    *(long*) _Ptr = *(long*) source;
  }

  /// <summary>
  /// Reads the pointer stored at _It and returns it.
  /// </summary>
  internal static unsafe dalsaza.ParameterBase** DereferenceParameterBase(dalsaza.ParameterBase*** _It) => (dalsaza.ParameterBase**) *(long*) _It;

  internal static unsafe sbyte** ForwardSBytePointerArg2(sbyte** _Arg) => _Arg;

  internal static unsafe sbyte** AssignSBytePointerSlot(sbyte** _Location, sbyte** value)
  {
    *_Location = *value;
    return _Location;
  }

  internal static unsafe std.StringBuffer* ForwardStringBuffer(std.StringBuffer* _Arg) => _Arg;

  /// <summary>
  /// Reinterprets the buffer pointer as a String pointer. The key-info object is unused.
  /// </summary>
  internal static unsafe MelsaRen.String* AzcKeyInfoToString(google.LookupTableAzc.KeyInfo* self, std.StringBuffer* v)
  {
    return (MelsaRen.String*) v;
  }

  internal static unsafe MelsaRen.String* BlzToStringFromBmj(google.IntCursor* self, std.BmjBuffer* v)
  {
    return (MelsaRen.String*) v;
  }

  internal static unsafe MelsaRen.String* BlzToStringFromBmjAlt(google.IntCursor* self, std.BmjBuffer* v)
  {
    return (MelsaRen.String*) v;
  }

  internal static unsafe MelsaRen.String* AzcToStringFromBfs(google.LookupTableAzc* self, std.StringBuffer* v)
  {
    return (MelsaRen.String*) v;
  }

  /// <summary>
  /// Copies only the first 8 bytes of other into self and returns self. AssignAmm through AssignAmj
  /// and AssignAmh do the same.
  /// </summary>
  [SpecialName]
  internal static unsafe solveren.threading.fx.__l1.AmnSlot* AssignAmn(
    solveren.threading.fx.__l1.AmnSlot* self,
    solveren.threading.fx.__l1.AmnSlot* other)
  {
    *(long*) self = *(long*) other;
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fx.__l1.AmmSlot* AssignAmm(
    solveren.threading.fx.__l1.AmmSlot* self,
    solveren.threading.fx.__l1.AmmSlot* other)
  {
    *(long*) self = *(long*) other;
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fx.__l1.AmlSlot* AssignAml(
    solveren.threading.fx.__l1.AmlSlot* self,
    solveren.threading.fx.__l1.AmlSlot* other)
  {
    *(long*) self = *(long*) other;
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fx.__l1.AmkSlot* AssignAmk(
    solveren.threading.fx.__l1.AmkSlot* self,
    solveren.threading.fx.__l1.AmkSlot* other)
  {
    *(long*) self = *(long*) other;
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fx.__l1.AmjSlot* AssignAmj(
    solveren.threading.fx.__l1.AmjSlot* self,
    solveren.threading.fx.__l1.AmjSlot* other)
  {
    *(long*) self = *(long*) other;
    return self;
  }

  /// <summary>
  /// Returns self unchanged without reading other. AssignAmg and AssignAlx through AssignAlt behave
  /// the same way.
  /// </summary>
  [SpecialName]
  internal static unsafe solveren.threading.fy.__l1.AmiSlot* AssignAmi(
    solveren.threading.fy.__l1.AmiSlot* self,
    solveren.threading.fy.__l1.AmiSlot* other)
  {
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fy.__l1.AmhSlot* AssignAmh(
    solveren.threading.fy.__l1.AmhSlot* self,
    solveren.threading.fy.__l1.AmhSlot* other)
  {
    *(long*) self = *(long*) other;
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fw.__l1.AmgSlot* AssignAmg(
    solveren.threading.fw.__l1.AmgSlot* self,
    solveren.threading.fw.__l1.AmgSlot* other)
  {
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fv.__l1.AlxSlot* AssignAlx(
    solveren.threading.fv.__l1.AlxSlot* self,
    solveren.threading.fv.__l1.AlxSlot* other)
  {
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fv.__l1.AlwSlot* AssignAlw(
    solveren.threading.fv.__l1.AlwSlot* self,
    solveren.threading.fv.__l1.AlwSlot* other)
  {
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fv.__l1.AlvSlot* AssignAlv(
    solveren.threading.fv.__l1.AlvSlot* self,
    solveren.threading.fv.__l1.AlvSlot* other)
  {
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fv.__l1.AluSlot* AssignAlu(
    solveren.threading.fv.__l1.AluSlot* self,
    solveren.threading.fv.__l1.AluSlot* other)
  {
    return self;
  }

  [SpecialName]
  internal static unsafe solveren.threading.fv.__l1.AltSlot* AssignAlt(
    solveren.threading.fv.__l1.AltSlot* self,
    solveren.threading.fv.__l1.AltSlot* other)
  {
    return self;
  }

  internal static unsafe void DisposeBoiBuffer(std.BoiBuffer* self)
  {
  }

  /// <summary>
  /// Resizes the block to n*40 bytes through realloc, and the result may be a different address.
  /// After a successful call, only the returned pointer is valid and p must not be used. A null p
  /// behaves like a fresh allocation.
  /// </summary>
  internal static unsafe std.BmjBuffer* ReallocBmjBuffer(google.BmhAllocator* self, std.BmjBuffer* p, ulong n)
  {
    return (std.BmjBuffer*) realloc((void*) p, n * 40UL);
  }

  /// <summary>
  /// Same 40-byte-unit realloc as ReallocBmjBuffer, so it pairs with AllocateStringArray.
  /// </summary>
  internal static unsafe std.StringBuffer* ReallocStringBuffer(google.StringAllocator* self, std.StringBuffer* p, ulong n)
  {
    return (std.StringBuffer*) realloc((void*) p, n * 40UL);
  }

  internal static unsafe dalsaza.ParameterBase** ForwardParameterBaseValue(dalsaza.ParameterBase** _Val) => _Val;

  internal static unsafe dalsaza.ParameterBase** AssignParameterBaseLocation(
    dalsaza.ParameterBase** _Location,
    dalsaza.ParameterBase** value)
  {
    *_Location = *value;
    return _Location;
  }

  internal static unsafe void* ParameterBaseToVoid(dalsaza.ParameterBase** _It) => (void*) _It;

  /// <summary>
  /// Reads and returns the pointer stored at _Val.
  /// </summary>
  internal static unsafe dalsaza.ParameterBase** DereferenceParameterBaseValue(dalsaza.ParameterBase*** _Val) => (dalsaza.ParameterBase**) *(long*) _Val;

  /// <summary>
  /// Reinterprets the buffer as a String pointer. The select-key object is unused.
  /// </summary>
  internal static unsafe MelsaRen.String* AwhSelectKeyToString(
    google.awh.SelectKey* self,
    std.StringBuffer* p)
  {
    return (MelsaRen.String*) p;
  }

  internal static unsafe std.BmjBuffer* ForwardBmjBuffer(std.BmjBuffer* _Arg) => _Arg;

  internal static unsafe std.StringBuffer* ForwardStringBufferArg(std.StringBuffer* _Arg) => _Arg;

  internal static unsafe std.BmjBuffer* ForwardBmjBufferArg(std.BmjBuffer* _Arg) => _Arg;

  internal static unsafe MelsaRen.String* BlzKeyInfoToString(
    google.IntCursor.KeyInfo* self,
    std.BmjBuffer* v)
  {
    return (MelsaRen.String*) v;
  }

  internal static unsafe MelsaRen.String* BlzKeyInfoToStringAlt(
    google.IntCursor.KeyInfo* self,
    std.BmjBuffer* v)
  {
    return (MelsaRen.String*) v;
  }

  internal static unsafe MelsaRen.String* AzcKeyInfoToStringBfs(
    google.LookupTableAzc.KeyInfo* self,
    std.StringBuffer* v)
  {
    return (MelsaRen.String*) v;
  }

  internal static unsafe dalsaza.ParameterBase** ForwardParameterBaseValueArg(dalsaza.ParameterBase** _Val) => _Val;

  internal static unsafe MelsaRen.String* BlvSelectKeyToString(
    google.blv.SelectKey* self,
    std.BmjBuffer* p)
  {
    return (MelsaRen.String*) p;
  }

  internal static unsafe MelsaRen.String* BlvSelectKeyToStringAlt(
    google.blv.SelectKey* self,
    std.BmjBuffer* p)
  {
    return (MelsaRen.String*) p;
  }

  internal static unsafe MelsaRen.String* AwhSelectKeyToStringBfs(
    google.awh.SelectKey* self,
    std.StringBuffer* p)
  {
    return (MelsaRen.String*) p;
  }

  /// <summary>
  /// Returns 0 for every code and parameter pair.
  /// </summary>
  internal static long DefaultHookProc(int nCode, ulong wParam, long lParam) => 0;

  /// <summary>
  /// Delegates to SetSysCommandEntry, which disposes the previous target before storing the new
  /// one.
  /// </summary>
  internal static unsafe msclr.ManagedHandleSlot* AssignSysCommandEntry(msclr.ManagedHandleSlot* self, VelneBex.SysCommandCommandEntry _right)
  {
    SetSysCommandEntry(self, _right);
    return self;
  }

  /// <summary>
  /// Allocates a new normal GCHandle for _ptr, null allowed, and stores its 64-bit value at the
  /// slot's start. Call this on an empty slot, because a handle already there is overwritten rather
  /// than freed. The object stays reachable until FreeSysCommandHandle runs.
  /// </summary>
  internal static unsafe msclr.ManagedHandleSlot* AllocateSysCommandHandle(
    msclr.ManagedHandleSlot* self,
    VelneBex.SysCommandCommandEntry _ptr)
  {
    *(long*) self = (long) GCHandle.ToIntPtr(GCHandle.Alloc((object) _ptr));
    return self;
  }

  /// <summary>
  /// Rebuilds the GCHandle from the slot's 64-bit value and returns its target. A zeroed slot makes
  /// the IntPtr-to-GCHandle conversion throw InvalidOperationException. A null target returns null.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe VelneBex.SysCommandCommandEntry GetSysCommandTarget(GcHandleSlot* self)
  {
    return (VelneBex.SysCommandCommandEntry) ((GCHandle) new IntPtr(*(long*) self)).Target;
  }

  /// <summary>
  /// Frees the handle and zeroes the slot, so a later read hits the zero-slot exception instead of
  /// using a released handle.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeSysCommandHandle(GcHandleSlot* self)
  {
    ((GCHandle) new IntPtr(*(long*) self)).Free();
    *(long*) self = 0L;
  }

  /// <summary>
  /// Same handle allocation as AllocateSysCommandHandle, written into a GcHandleSlot and returned
  /// for chaining.
  /// </summary>
  internal static unsafe GcHandleSlot* SetSysCommandHandle(GcHandleSlot* self, VelneBex.SysCommandCommandEntry t)
  {
    *(long*) self = (long) GCHandle.ToIntPtr(GCHandle.Alloc((object) t));
    return self;
  }

  /// <summary>
  /// Views the managed slot as a GcHandleSlot, so both must store the handle at the same offset.
  /// The slot must already hold a handle.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool HasSysCommandTarget(msclr.ManagedHandleSlot* self) => GetSysCommandTarget((GcHandleSlot*) self) != null;

  /// <summary>
  /// Same delegation as AssignSysCommandEntry.
  /// </summary>
  internal static unsafe msclr.ManagedHandleSlot* ReplaceSysCommandEntry(msclr.ManagedHandleSlot* self, VelneBex.SysCommandCommandEntry _right)
  {
    SetSysCommandEntry(self, _right);
    return self;
  }

  /// <summary>
  /// If the slot already holds the same object, it returns early so that object is not disposed
  /// while being kept. Otherwise a non-null current target is disposed through IDisposable, and the
  /// cast throws if the target does not implement it. Then the new object is written into the same
  /// handle. For example, with A stored, setting B disposes A and stores B, and setting B again
  /// does nothing.
  /// </summary>
  internal static unsafe void SetSysCommandEntry(
    msclr.ManagedHandleSlot* self,
    VelneBex.SysCommandCommandEntry _new_ptr)
  {
    if ((object) GetSysCommandTarget((GcHandleSlot*) self) == (object) _new_ptr)
      return;
    if (GetSysCommandTarget((GcHandleSlot*) self) != null)
      ((IDisposable) GetSysCommandTarget((GcHandleSlot*) self))?.Dispose();
    WriteSysCommandTarget((GcHandleSlot*) self, _new_ptr);
  }

  /// <summary>
  /// Changes the target of the existing handle in place. The slot's handle value stays the same, so
  /// nothing is allocated or freed. GCHandle is a struct, but the copy refers to the same
  /// underlying handle.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe GcHandleSlot* WriteSysCommandTarget(GcHandleSlot* self, VelneBex.SysCommandCommandEntry t)
  {
    GCHandle handle = (GCHandle) new IntPtr(*(long*) self);
    handle.Target = (object) t;
    return self;
  }

  /// <summary>
  /// Returns _Where untouched and allocates nothing. The size and tag are ignored. The overloads
  /// differ only by tag type.
  /// </summary>
  internal static unsafe void* PlacementNew(ulong size, void* _Where, fa.__clr_placement_new_t tag) => _Where;

  internal static unsafe void* PlacementNew(ulong size, void* _Where, eh.__clr_placement_new_t tag) => _Where;

  /// <summary>
  /// Finalizes through aime, then frees 712 bytes only when bit 0 of flags is set. Self is returned
  /// either way.
  /// </summary>
  internal static unsafe void* DestroySupervisor(solveren.threading.Supervisor* self, uint flags)
  {
    aime(self);
    if (((int) flags & 1) != 0)
      delete((void*) self, 712UL);
    return (void*) self;
  }

  internal static unsafe sbyte* ToSBytePointer(std.ByteSource* _Source) => (sbyte*) _Source;

  /// <summary>
  /// Each ReleaseReference helper views its object as a ReferenceBase and passes it to ahpx.
  /// </summary>
  internal static unsafe void ReleaseReferenceIb(MelsaRen.ReferenceIb* self) => ahpx((MelsaRen.ReferenceBase*) self);

  internal static unsafe void* PlacementNew(ulong size, void* _Where, fg.__clr_placement_new_t tag) => _Where;

  internal static unsafe void ReleaseReferenceIc(MelsaRen.ReferenceIc* self) => ahpx((MelsaRen.ReferenceBase*) self);

  internal static unsafe void* PlacementNew(ulong size, void* _Where, fj.__clr_placement_new_t tag) => _Where;

  internal static unsafe void* PlacementNew(ulong size, void* _Where, cw.__clr_placement_new_t tag) => _Where;

  /// <summary>
  /// Treats any ahyt result of zero or below as empty, so a negative result also counts as empty.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsStringEmpty2(MelsaRen.String* text) => ahyt(text) <= 0;

  internal static unsafe void* PlacementNew(ulong size, void* _Where, dj.__clr_placement_new_t tag) => _Where;

  internal static unsafe void ReleaseReferenceIe(MelsaRen.ReferenceIe* self) => ahpx((MelsaRen.ReferenceBase*) self);

  internal static unsafe void* PlacementNew(ulong size, void* _Where, dl.__clr_placement_new_t tag) => _Where;

  /// <summary>
  /// Casts the VelneBex value to MelsaRen.RetVal and copies the null-terminated characters from
  /// aipe into a new managed string.
  /// </summary>
  internal static unsafe string RetValToString(VelneBex.RetVal rvDotNet)
  {
    return new string(aipe((MelsaRen.RetVal) rvDotNet));
  }

  internal static unsafe string RetValToString(MelsaRen.RetVal rvDotNet) => new string(aipe(rvDotNet));

  /// <summary>
  /// Forwards the color and range to a routine and returns the same color pointer so calls can be
  /// chained. Each of the eight steps differs only in which routine is called, and any result is
  /// whatever that routine leaves in *color.
  /// </summary>
  internal static unsafe MelsaRen.ColorRGBA* ClampColorStepOne(
    MelsaRen.ColorRGBA* color,
    float x,
    float xmin,
    float xmax)
  {
    aifb(color, x, xmin, xmax);
    return color;
  }

  internal static unsafe MelsaRen.ColorRGBA* ClampColorStepTwo(
    MelsaRen.ColorRGBA* color,
    float x,
    float xmin,
    float xmax)
  {
    aioj(color, x, xmin, xmax);
    return color;
  }

  internal static unsafe MelsaRen.ColorRGBA* ClampColorStepThree(
    MelsaRen.ColorRGBA* color,
    float x,
    float xmin,
    float xmax)
  {
    aioi(color, x, xmin, xmax);
    return color;
  }

  internal static unsafe MelsaRen.ColorRGBA* ClampColorStepFour(
    MelsaRen.ColorRGBA* color,
    float x,
    float xmin,
    float xmax)
  {
    aioh(color, x, xmin, xmax);
    return color;
  }

  internal static unsafe MelsaRen.ColorRGBA* ClampColorStepFive(
    MelsaRen.ColorRGBA* color,
    float x,
    float xmin,
    float xmax)
  {
    aiog(color, x, xmin, xmax);
    return color;
  }

  internal static unsafe MelsaRen.ColorRGBA* ClampColorStepSix(
    MelsaRen.ColorRGBA* color,
    float x,
    float xmin,
    float xmax)
  {
    aiof(color, x, xmin, xmax);
    return color;
  }

  internal static unsafe MelsaRen.ColorRGBA* ClampColorStepSeven(
    MelsaRen.ColorRGBA* color,
    float x,
    float xmin,
    float xmax)
  {
    aioe(color, x, xmin, xmax);
    return color;
  }

  internal static unsafe MelsaRen.ColorRGBA* ClampColorStepEight(
    MelsaRen.ColorRGBA* color,
    float x,
    float xmin,
    float xmax)
  {
    aiod(color, x, xmin, xmax);
    return color;
  }

  internal static unsafe void* PlacementNew(ulong size, void* _Where, ch.__clr_placement_new_t tag) => _Where;

  internal static unsafe void ReleaseReferenceIu(MelsaRen.ReferenceIu* self) => ahpx((MelsaRen.ReferenceBase*) self);

  /// <summary>
  /// Reads the base pointer stored at the list's start and adds index*8. Base B with index 3 gives
  /// B+24. The index is not checked against any length.
  /// </summary>
  internal static unsafe ulong* IndexNativeListA(MelsaRen.NativeIndexListA* list, long index) => (ulong*) (index * 8L + *(long*) list);

  /// <summary>
  /// Passes the stored base pointer value, not the list itself, to ahqb.
  /// </summary>
  internal static unsafe void ReleaseNativeListA(MelsaRen.NativeIndexListA* list) => ahqb(*(long*) list);

  /// <summary>
  /// Turns the element count into bytes at 8 per element. A count of 10 asks for 80 bytes. A
  /// negative size becomes a huge ulong, for example -1 becomes 2^64-1, which is above 2^61-1, so
  /// ulong.MaxValue is requested instead of a wrapped product. The returned block is stored at the
  /// list's start.
  /// </summary>
  internal static unsafe MelsaRen.NativeIndexListA* InitNativeListA(MelsaRen.NativeIndexListA* list, int size)
  {
    ulong num = (ulong) size;
    ulong size1 = num <= 2305843009213693951UL ? num * 8UL : ulong.MaxValue;
    *(long*) list = ahva(size1);
    return list;
  }

  /// <summary>
  /// Returns the base pointer stored at the list's start.
  /// </summary>
  internal static unsafe MelsaRenDicom.DicomImage** NativeListBData(MelsaRen.NativeIndexListB* list) => (MelsaRenDicom.DicomImage**) *(long*) list;

  /// <summary>
  /// Uses the same base plus index*8 addressing as IndexNativeListA, with no bounds check.
  /// </summary>
  internal static unsafe MelsaRenDicom.DicomImage** IndexNativeListB(MelsaRen.NativeIndexListB* list, long index) => (MelsaRenDicom.DicomImage**) (index * 8L + *(long*) list);

  internal static unsafe void ReleaseNativeListB(MelsaRen.NativeIndexListB* list) => ahqb(*(long*) list);

  /// <summary>
  /// Uses the same size guard as InitNativeListA: counts up to 2^61-1 become count*8 bytes, and
  /// larger or negative counts request ulong.MaxValue.
  /// </summary>
  internal static unsafe MelsaRen.NativeIndexListB* InitNativeListB(MelsaRen.NativeIndexListB* list, int size)
  {
    ulong num = (ulong) size;
    ulong size1 = num <= 2305843009213693951UL ? num * 8UL : ulong.MaxValue;
    *(long*) list = ahva(size1);
    return list;
  }

  internal static unsafe void ReleaseAlqNode(std.AlqNode* node) => ydd((std.AqzNode*) node);

  internal static unsafe void ReleaseAlrNode(std.AlrNode* node) => yda((std.AqyNode*) node);

  /// <summary>
  /// Passes the string and character to aqlz and returns whatever pointer it yields.
  /// </summary>
  internal static unsafe char* FindWideChar(
    char* _String,
    [MarshalAs(UnmanagedType.U2)] char _C)
  {
    return aqlz(_String, _C);
  }

  internal static unsafe void* PlacementNew(ulong size, void* _Where, at.__clr_placement_new_t tag) => _Where;

  /// <summary>
  /// Returns early for null, so only a non-null record reaches my_free.
  /// </summary>
  internal static unsafe void FreeBxp(MelsaRen.HandleRecord* p)
  {
    if (p == null)
      return;
    my_free((void*) p);
  }

  internal static unsafe MelsaRen.HandleRecord* NullBxp()
  {
    return (MelsaRen.HandleRecord*) 0L;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ReturnTrueBxn(MelsaRen.NativeBxn* self) => true;

  /// <summary>
  /// Widens the int base to double and uses Math.Pow. PowInt(2, 0.5) is about 1.414, and a negative
  /// base with a non-integer exponent yields NaN.
  /// </summary>
  internal static double PowInt(int _Left, double _Right) => Math.Pow((double) _Left, _Right);

  /// <summary>
  /// Unlike FreeBxp, this passes ptr to my_free without a null check.
  /// </summary>
  internal static unsafe void FreeBxpPointer(MelsaRen.HandleRecord* ptr)
  {
    my_free((void*) ptr);
  }

  internal static unsafe MelsaRen.HandleRecord* NullBxpPointer()
  {
    return (MelsaRen.HandleRecord*) 0L;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ReturnTrueFlag2() => true;

  internal static unsafe VelneBex.fu.__l2.ExtensionRecord* ForwardBxm(VelneBex.fu.__l2.ExtensionRecord* _Arg) => _Arg;

  /// <summary>
  /// Ignores its argument and returns null.
  /// </summary>
  internal static unsafe MelsaRen.HandleRecord* NullBxpBogus(MelsaRen.HandleRecord* bogus_to_detect_TData_including_polymorphic_cases)
  {
    return (MelsaRen.HandleRecord*) 0L;
  }
}
