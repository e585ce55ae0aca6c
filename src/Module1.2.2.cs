/*
 * Supplies the small helpers behind several hash tables keyed by MelsaRen.String or by int, along
 * with raw array allocation, pointer swaps, time-value conversions and constant predicates. The
 * table wrappers reinterpret their table pointer as the underlying google.xf or google.xv type and
 * forward to helpers such as wbr and wcs, whg and wid, wev and wfy. Each of these wrappers fills a
 * caller-supplied result buffer and returns that same pointer. Key extractors reinterpret an
 * element or node pointer as its key, so keys must sit at the start of each element. Key equality
 * goes through StringEquals, and string hashing goes through wjg. Array helpers size memory as an
 * element count times a fixed byte width and use either malloc, realloc and free or my_malloc,
 * my_realloc and my_free.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Key comparison for the google.xf table defers wholly to StringEquals and never reads the
	/// table pointer, so any two tables that use these helpers match keys the same way.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool KeysEqual(google.xf* table, MelsaRen.String* a, MelsaRen.String* b)
	{
		return StringEquals(a, b);
	}

	/// <summary>
	/// The hash comes from wjg on the key alone and does not depend on the table. The same string
	/// therefore hashes identically here, in HashTableKey, in HashData and in HashXrKey.
	/// </summary>
	internal static unsafe ulong HashKey(google.xf* self, MelsaRen.String* v)
	{
		return wjg(v);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool KeyInfoKeysEqual(google.xf.KeyInfo* keyInfo, MelsaRen.String* a, MelsaRen.String* b)
	{
		return StringEquals(a, b);
	}

	/// <summary>
	/// Views the google.xc as a google.xf and calls wbr with a count of 1 before wcs, passing the
	/// key pointer to wcs twice. The outcome is written into the caller's result buffer, and that
	/// buffer is returned so callers can use it directly. InsertEntryDirect follows the same
	/// sequence without the cast.
	/// </summary>
	internal static unsafe std.xk* InsertEntry(google.xc* self, std.xk* result, MelsaRen.String* key, MelsaRen.EdgeRecord* value)
	{
		wbr((google.xf*)(void*)self, 1uL);
		wcs((google.xf*)(void*)self, result, key, key, value);
		return result;
	}

	/// <summary>
	/// Returns the element pointer itself as the key pointer, so the String key has to occupy the
	/// first bytes of every std.xe element. Each KeyFromElement and SelectKeyFromElement variant
	/// below depends on the same layout rule.
	/// </summary>
	internal static unsafe MelsaRen.String* KeyFromElement(google.xf* self, std.xe* v)
	{
		return (MelsaRen.String*)(void*)v;
	}

	/// <summary>
	/// Hands the assignment to was and then returns self, as an assignment operator does, which
	/// lets calls chain.
	/// </summary>
	internal static unsafe google.xc* AssignTable(google.xc* self, google.xc* other)
	{
		was((google.xf*)(void*)self, (google.xf*)(void*)other);
		return self;
	}

	internal static unsafe void SetTableKey(google.xc* self, MelsaRen.String* key)
	{
		wbg((google.xf*)(void*)self, key);
	}

	internal static unsafe google.xh* PassXh(google.xh* self)
	{
		return self;
	}

	internal static unsafe void ResizeTable(google.xc* self, ulong hint)
	{
		wbl((google.xf*)(void*)self, hint);
	}

	/// <summary>
	/// wbo writes the iterator into result, and the method returns that same pointer.
	/// </summary>
	internal static unsafe google.xd* GetIterator(google.xc* self, google.xd* result)
	{
		wbo((google.xf*)(void*)self, result);
		return result;
	}

	/// <summary>
	/// This copy helper and the copy and assign helpers for xg, xh and ValInfo below write nothing
	/// and return self. After such a copy, self keeps whatever bytes it already held.
	/// </summary>
	[SpecialName]
	internal static unsafe google.xf.ValInfo* CopyValInfo(google.xf.ValInfo* self, google.xf.ValInfo* other)
	{
		return self;
	}

	[SpecialName]
	internal static unsafe google.xf.xg* CopyXg(google.xf.xg* self, google.xf.xg* other)
	{
		return self;
	}

	internal static unsafe google.xf.ValInfo* ValInfoFromXg(google.xf.ValInfo* self, google.xf.xg* source)
	{
		return self;
	}

	internal static unsafe google.xf.xg* XgFromXh(google.xf.xg* self, google.xh* source)
	{
		return self;
	}

	/// <summary>
	/// Allocates n elements of 96 bytes each through malloc, so n = 4 requests 384 bytes. The block
	/// is left exactly as malloc returns it, with no initialization. ReallocateElements resizes
	/// these blocks using the same 96-byte width, and the two widths must agree.
	/// </summary>
	internal static unsafe std.xe* AllocateElements(google.xh* self, ulong n, std.xe* unused)
	{
		return (std.xe*)(void*)malloc(n * 96uL);
	}

	[SpecialName]
	internal static unsafe google.xh* CopyXh(google.xh* self, google.xh* other)
	{
		return self;
	}

	internal static unsafe google.xf.ValInfo* AssignValInfo(google.xf.ValInfo* self, google.xf.ValInfo* other)
	{
		return self;
	}

	internal static unsafe google.xf.xg* AssignXg(google.xf.xg* self, google.xf.xg* other)
	{
		return self;
	}

	/// <summary>
	/// The name comes only from wbw(self), and forThisType is not consulted. Every record therefore
	/// gets the same name for a given self.
	/// </summary>
	internal static unsafe MelsaRen.String* GetNameForType(MelsaRen.MultiTypeProperties* self, MelsaRen.EdgeRecord* forThisType)
	{
		return wbw(self);
	}

	internal static unsafe MelsaRen.EdgeRecord* PassEdgeRecord(MelsaRen.EdgeRecord* value)
	{
		return value;
	}

	internal static unsafe std.xk* InsertEntryDirect(google.xf* self, std.xk* result, MelsaRen.String* key, MelsaRen.EdgeRecord* value)
	{
		wbr(self, 1uL);
		wcs(self, result, key, key, value);
		return result;
	}

	internal static unsafe std.xe* PassElement(std.xe* value)
	{
		return value;
	}

	internal static unsafe MelsaRen.String* KeyInfoKeyFromElement(google.xf.KeyInfo* self, std.xe* v)
	{
		return (MelsaRen.String*)(void*)v;
	}

	/// <summary>
	/// Swaps the two pointers by moving 8 bytes each way through a long temporary. If left and
	/// right refer to the same slot, its value comes out unchanged.
	/// </summary>
	internal static unsafe void SwapStdElementPointers(std.xe** left, std.xe** right)
	{
		long num = *(long*)left;
		*(long*)left = *(long*)right;
		*(long*)right = num;
	}

	/// <summary>
	/// Runs vpk on the String at the start of the element and returns self. The element's own
	/// memory stays allocated.
	/// </summary>
	internal static unsafe std.xe* DestroyElement(std.xe* self)
	{
		vpk((MelsaRen.String*)(void*)self);
		return self;
	}

	internal static unsafe google.xf* PassTable(google.xf* value)
	{
		return value;
	}

	internal static unsafe google.xf.ValInfo* PassValInfo(google.xf.ValInfo* value)
	{
		return value;
	}

	/// <summary>
	/// Resizes with realloc at 96 bytes per element, so n = 10 requests 960 bytes. p must be null
	/// or a block that came from malloc or realloc, such as one from AllocateElements.
	/// </summary>
	internal static unsafe std.xe* ReallocateElements(google.xh* self, std.xe* p, ulong n)
	{
		return (std.xe*)(void*)realloc(p, n * 96uL);
	}

	internal static unsafe MelsaRen.String* SelectKeyFromElement(google.xc.SelectKey* self, std.xe* p)
	{
		return (MelsaRen.String*)(void*)p;
	}

	internal static unsafe MelsaRen.String* TableKeyFromElement(google.xf* self, std.xe* v)
	{
		return (MelsaRen.String*)(void*)v;
	}

	internal static unsafe std.xe* PassElementB(std.xe* value)
	{
		return value;
	}

	internal static unsafe google.xf.Settings* PassSettings(google.xf.Settings* value)
	{
		return value;
	}

	internal static unsafe google.xf.KeyInfo* PassKeyInfo(google.xf.KeyInfo* value)
	{
		return value;
	}

	internal static unsafe std.xe** PassElementPointer(std.xe** value)
	{
		return value;
	}

	internal static unsafe std.xe* PassElementC(std.xe* value)
	{
		return value;
	}

	internal static unsafe MelsaRen.String* KeyInfoKeyFromElementB(google.xf.KeyInfo* self, std.xe* v)
	{
		return (MelsaRen.String*)(void*)v;
	}

	internal static unsafe std.xe* PassElementD(std.xe* value)
	{
		return value;
	}

	/// <summary>
	/// Returns one fixed constant whatever table is passed. EmptyKeyHashForTable returns the same
	/// constant.
	/// </summary>
	internal static unsafe ulong EmptyKeyHash(google.xf* self)
	{
		return 192153584101141162uL;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TestIterator(google.xf* self, google.xo* it)
	{
		return vzy(self, it);
	}

	/// <summary>
	/// Accepts a table and a caller string and does nothing with either.
	/// </summary>
	internal static unsafe void CheckCaller(google.xf* self, sbyte* caller)
	{
	}

	internal static unsafe ulong EmptyKeyHashForTable(google.xh* self)
	{
		return 192153584101141162uL;
	}

	internal static unsafe google.xd* PassIterator(google.xd* value)
	{
		return value;
	}

	internal static unsafe MelsaRen.String* SelectKeyFromElementB(google.xc.SelectKey* self, std.xe* p)
	{
		return (MelsaRen.String*)(void*)p;
	}

	/// <summary>
	/// Reports false for every input, including a null pPtr.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEmptyKey(MelsaRen.String* pPtr)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnFalse2()
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEmptyNames(MelsaRen.xl* self)
	{
		return false;
	}

	/// <summary>
	/// String arrays use 32 bytes per element, so 5 elements request 160 bytes through my_realloc.
	/// </summary>
	internal static unsafe MelsaRen.String* ReallocStrings(MelsaRen.String* ptr, ulong nElems)
	{
		return (MelsaRen.String*)(void*)my_realloc((void*)ptr, nElems * 32uL);
	}

	/// <summary>
	/// Handles three cases. A null pOld gets a fresh my_malloc block of nNewElems * 32 bytes, and
	/// equal counts hand back pOld unchanged. Any other case goes through my_realloc, so growing a
	/// non-null array from 2 to 6 elements requests 192 bytes.
	/// </summary>
	internal static unsafe MelsaRen.String* ResizeStrings(MelsaRen.String* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (MelsaRen.String*)my_malloc(nNewElems * 32);
		}
		// Equal counts skip reallocation entirely, so the same pointer comes back and no bytes
		// move.
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (MelsaRen.String*)(void*)my_realloc((void*)pOld, nNewElems * 32uL);
	}

	internal static unsafe MelsaRen.String* AllocStrings(ulong nElems)
	{
		return (MelsaRen.String*)my_malloc(nElems * 32);
	}

	/// <summary>
	/// A count of zero yields null instead of a zero-byte block, so callers must accept null as the
	/// empty array.
	/// </summary>
	internal static unsafe MelsaRen.String* AllocStringsOrNull(ulong nElems)
	{
		if (nElems == 0L)
		{
			return null;
		}
		return (MelsaRen.String*)my_malloc(nElems * 32);
	}

	internal static unsafe void FreeStrings(MelsaRen.String* ptr)
	{
		my_free(ptr);
	}

	/// <summary>
	/// Skips my_free when p is null, which matches the null that AllocStringsOrNull returns for
	/// zero elements.
	/// </summary>
	internal static unsafe void FreeStringsIfNotNull(MelsaRen.String* p)
	{
		if (p != null)
		{
			my_free((void*)p);
		}
	}

	internal static unsafe MelsaRen.String* PassStrings(MelsaRen.String* value)
	{
		return value;
	}

	internal static unsafe MelsaRen.String* CreateEmptyStrings()
	{
		return ahyn();
	}

	internal static unsafe MelsaRen.String* CreateDefaultStrings()
	{
		return ahqa();
	}

	/// <summary>
	/// Writes nothing into out_names and reports 0.
	/// </summary>
	internal static unsafe int GetNames(MelsaRen.MultiTypeProperties.IMyHashMap* self, MelsaRen.xl* out_names)
	{
		return 0;
	}

	/// <summary>
	/// Returns null whatever self points to.
	/// </summary>
	internal static unsafe MelsaRen.MultiTypeProperties.IMyHashMap* NullHashMap(MelsaRen.MultiTypeProperties.IMyHashMap* self)
	{
		return null;
	}

	/// <summary>
	/// Views the xy as its underlying xv and lets wev write the lookup outcome into result. The yf
	/// overload further down makes the same call with a different result type.
	/// </summary>
	internal static unsafe google.xx* FindKey(google.xy* self, google.xx* result, MelsaRen.String* key)
	{
		wev((google.xv*)(void*)self, result, key);
		return result;
	}

	/// <summary>
	/// wfy fills result for this table, and the returned pointer is result itself.
	/// </summary>
	internal static unsafe google.xx* EndIterator(google.xy* self, google.xx* result)
	{
		wfy((google.xv*)(void*)self, result);
		return result;
	}

	/// <summary>
	/// Reads the first 8 bytes of xr as a long and reinterprets them as a ulong. A stored -1
	/// therefore reads back as ulong.MaxValue. AssignXrValue writes this same slot.
	/// </summary>
	internal static unsafe ulong XrValue(google.sparsehash_internal.xr* self)
	{
		return (ulong)(*(long*)self);
	}

	/// <summary>
	/// Reports ulong.MaxValue as the size bound, with no allocation behind it.
	/// </summary>
	internal static ulong MaxSize()
	{
		return ulong.MaxValue;
	}

	[SpecialName]
	internal static unsafe google.yb* CopyYb(google.yb* self, google.yb* other)
	{
		return self;
	}

	internal static unsafe google.xv.xw* CopyXw(google.xv.xw* self, google.xv.xw* other)
	{
		return self;
	}

	internal static unsafe google.xv.ValInfo* CopyXvValInfo(google.xv.ValInfo* self, google.xv.ValInfo* other)
	{
		return self;
	}

	internal static unsafe google.xv.ValInfo* PassXvValInfo(google.xv.ValInfo* value)
	{
		return value;
	}

	/// <summary>
	/// Node arrays use 40 bytes per element, so 3 nodes request 120 bytes from malloc.
	/// ReallocateNodes resizes these blocks with realloc and DeallocateNodes releases them with
	/// free.
	/// </summary>
	internal static unsafe std.xz* AllocateNodes(google.yb* self, ulong n, std.xz* unused)
	{
		return (std.xz*)(void*)malloc(n * 40uL);
	}

	internal static unsafe std.xz* ReallocateNodes(google.yb* self, std.xz* p, ulong n)
	{
		return (std.xz*)(void*)realloc(p, n * 40uL);
	}

	internal static unsafe std.xz* PassNode(std.xz* value)
	{
		return value;
	}

	internal static unsafe std.xz* PassNodeB(std.xz* value)
	{
		return value;
	}

	internal static unsafe google.xv* PassXv(google.xv* value)
	{
		return value;
	}

	/// <summary>
	/// No-op destructor; nothing is released here for this type, for xw or for xv ValInfo.
	/// </summary>
	internal static unsafe void DestroyYbNode(google.yb* self)
	{
	}

	internal static unsafe void DestroyXw(google.xv.xw* self)
	{
	}

	internal static unsafe void DestroyXvValInfo(google.xv.ValInfo* self)
	{
	}

	/// <summary>
	/// free releases the whole block starting at p, whatever value count holds.
	/// </summary>
	internal static unsafe void DeallocateNodes(google.yb* self, std.xz* p, ulong count)
	{
		free(p);
	}

	internal static unsafe google.xv.Settings* PassXvSettings(google.xv.Settings* value)
	{
		return value;
	}

	internal static unsafe google.xv.KeyInfo* PassXvKeyInfo(google.xv.KeyInfo* value)
	{
		return value;
	}

	internal static unsafe ulong* PassUlongPointer(ulong* value)
	{
		return value;
	}

	/// <summary>
	/// Swaps two 64-bit values through signed reinterpretation. Bit patterns are preserved, so
	/// values above long.MaxValue come through the swap intact.
	/// </summary>
	internal static unsafe void SwapUlongs(ulong* left, ulong* right)
	{
		ulong num = (ulong)(*(long*)left);
		*(long*)left = (long)(*(ulong*)right);
		*(long*)right = (long)num;
	}

	internal static unsafe std.xz** PassNodePointer(std.xz** value)
	{
		return value;
	}

	internal static unsafe void SwapStdPointers(std.xz** left, std.xz** right)
	{
		long num = *(long*)left;
		*(long*)left = *(long*)right;
		*(long*)right = num;
	}

	internal static unsafe void AssignXrValue(google.sparsehash_internal.xr* self, ulong t)
	{
		*(long*)self = (long)t;
	}

	internal static unsafe google.xx* PassXx(google.xx* value)
	{
		return value;
	}

	internal static unsafe bool* PassBoolPointer(bool* value)
	{
		return value;
	}

	/// <summary>
	/// Returns a fixed constant bound, the same value that MaxTableSize returns.
	/// </summary>
	internal static unsafe ulong MaxNodeCount(google.yb* self)
	{
		return 461168601842738790uL;
	}

	internal static unsafe ulong MaxTableSize(google.xv* self)
	{
		return 461168601842738790uL;
	}

	internal static unsafe void CheckTableCaller(google.xv* self, sbyte* caller)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TestTableIterator(google.xv* self, google.yf* it)
	{
		return whz(self, it);
	}

	/// <summary>
	/// Runs ahqc on the String at the start of the node and leaves the node's memory in place.
	/// </summary>
	internal static unsafe void DestroyNode(std.xz* self)
	{
		ahqc((MelsaRen.String*)(void*)self);
	}

	/// <summary>
	/// Runs ahqc on the node's String in every case. Only when bit 0 of flags is set is the 40-byte
	/// node also released through delete, so flags 0 destroys in place and flags 1 destroys and
	/// frees. The returned pointer equals self in both cases, and after a freeing call it must not
	/// be dereferenced.
	/// </summary>
	internal static unsafe void* DeleteNode(std.xz* self, uint flags)
	{
		ahqc((MelsaRen.String*)(void*)self);
		if ((flags & 1) != 0)
		{
			delete(self, 40uL);
		}
		return (void*)self;
	}

	/// <summary>
	/// Follows the same order as InsertEntry: whg with 1, then wid with the key passed twice and
	/// the value given as a pointer to an IMyHashMap pointer. The result buffer is filled and
	/// returned.
	/// </summary>
	internal static unsafe std.yd* InsertHashMap(google.xv* self, std.yd* result, MelsaRen.String* key, MelsaRen.MultiTypeProperties.IMyHashMap** value)
	{
		whg(self, 1uL);
		wid(self, result, key, key, value);
		return result;
	}

	internal static unsafe MelsaRen.MultiTypeProperties.IMyHashMap** PassHashMapPointer(MelsaRen.MultiTypeProperties.IMyHashMap** value)
	{
		return value;
	}

	internal static unsafe MelsaRen.String* PassString(MelsaRen.String* value)
	{
		return value;
	}

	/// <summary>
	/// Identical to InsertHashMap apart from first viewing the xy as an xv.
	/// </summary>
	internal static unsafe std.yd* InsertHashMapEntry(google.xy* self, std.yd* result, MelsaRen.String* key, MelsaRen.MultiTypeProperties.IMyHashMap** value)
	{
		whg((google.xv*)(void*)self, 1uL);
		wid((google.xv*)(void*)self, result, key, key, value);
		return result;
	}

	internal static unsafe ulong HashTableKey(google.xv* self, MelsaRen.String* v)
	{
		return wjg(v);
	}

	/// <summary>
	/// Node keys also sit at the start of each 40-byte std.xz, so the node pointer serves directly
	/// as the String pointer.
	/// </summary>
	internal static unsafe MelsaRen.String* SelectKeyFromNode(google.xy.SelectKey* self, std.xz* p)
	{
		return (MelsaRen.String*)(void*)p;
	}

	internal static unsafe MelsaRen.String* KeyInfoKeyFromNode(google.xv.KeyInfo* self, std.xz* v)
	{
		return (MelsaRen.String*)(void*)v;
	}

	internal static unsafe std.xz* PassNodeC(std.xz* value)
	{
		return value;
	}

	internal static unsafe MelsaRen.String* TableKeyFromNode(google.xv* self, std.xz* v)
	{
		return (MelsaRen.String*)(void*)v;
	}

	internal static unsafe google.yf* FindKey(google.xy* self, google.yf* result, MelsaRen.String* key)
	{
		wev((google.xv*)(void*)self, result, key);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool KeyInfoKeysEqualNode(google.xv.KeyInfo* keyInfo, MelsaRen.String* a, MelsaRen.String* b)
	{
		return StringEquals(a, b);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TableKeysEqual(google.xv* table, MelsaRen.String* a, MelsaRen.String* b)
	{
		return StringEquals(a, b);
	}

	internal static unsafe MelsaRen.String* SelectKeyFromNodeB(google.xy.SelectKey* self, std.xz* p)
	{
		return (MelsaRen.String*)(void*)p;
	}

	internal static unsafe MelsaRen.String* KeyInfoKeyFromNodeB(google.xv.KeyInfo* self, std.xz* v)
	{
		return (MelsaRen.String*)(void*)v;
	}

	internal static unsafe std.xz* PassNodeD(std.xz* value)
	{
		return value;
	}

	internal static unsafe MelsaRen.String* TableKeyFromNodeB(google.xv* self, std.xz* v)
	{
		return (MelsaRen.String*)(void*)v;
	}

	internal static unsafe google.yf* EndIterator(google.xy* self, google.yf* result)
	{
		wfy((google.xv*)(void*)self, result);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringKeysEqual(std.xn* self, MelsaRen.String* left, MelsaRen.String* right)
	{
		return StringEquals(left, right);
	}

	/// <summary>
	/// Returns its input unchanged, so a hash of 7 stays 7.
	/// </summary>
	internal static ulong IdentityHash(ulong hash)
	{
		return hash;
	}

	internal static unsafe ulong HashData(MelsaRen.xm* self, MelsaRen.String* data)
	{
		return wjg(data);
	}

	internal static unsafe ulong HashXrKey(google.sparsehash_internal.xr* self, MelsaRen.String* v)
	{
		return wjg(v);
	}

	internal static unsafe ulong* PassUlongPointerB(ulong* value)
	{
		return value;
	}

	internal static unsafe ulong* PassUlongPointerC(ulong* value)
	{
		return value;
	}

	/// <summary>
	/// Negates StringEqualsCString, so it is true exactly when that comparison reports a mismatch.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNotEqualString(MelsaRen.String* self, sbyte* psz)
	{
		return !StringEqualsCString(self, psz);
	}

	/// <summary>
	/// Treats the HandleRef as a ReferenceBase at the same address and passes it to ahpx.
	/// ReleaseReferenceIh does the same for IhRecord, and both rely on that shared starting layout.
	/// </summary>
	internal static unsafe void ReleaseReference(MelsaRen.HandleRef* self)
	{
		ahpx((MelsaRen.ReferenceBase*)(void*)self);
	}

	/// <summary>
	/// Returns where unchanged. size and the tag only select this overload and no memory is
	/// allocated, so the caller keeps ownership of where.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong size, void* where, dm.__clr_placement_new_t tag)
	{
		return where;
	}

	internal static unsafe void* PlacementNew(ulong size, void* where, af.__clr_placement_new_t tag)
	{
		return where;
	}

	/// <summary>
	/// The loop has no exit, so this method never returns to its caller.
	/// </summary>
	internal static void Debug_BogusThread_ThreadPowerAcquiration()
	{
		int num = 0;
		while (true)
		{
			num++;
		}
	}

	/// <summary>
	/// Drops both the message and the level; nothing is written anywhere.
	/// </summary>
	internal static unsafe void DummyPrintf(MelsaRen.String* str, solveren.logging.LogLevel ErrorIndicator)
	{
	}

	/// <summary>
	/// Sets only the first byte of the aar to zero and returns self. All the other bytes keep their
	/// values.
	/// </summary>
	internal static unsafe MelsaRen.aar* ClearFirstByte(MelsaRen.aar* self)
	{
		*(sbyte*)self = 0;
		return self;
	}

	internal static unsafe void DestroyAbcNode(google.abc* self)
	{
	}

	internal static unsafe void DestroyValInfo3(google.abe.ValInfo* self)
	{
	}

	internal static unsafe void DestroyAbf(google.abe.abf* self)
	{
	}

	/// <summary>
	/// The null check guards FreeToothInfo, which hands the pointer straight to my_free.
	/// FreeAcbIfNotNull and FreeHoIfNotNull follow the same pattern.
	/// </summary>
	internal static unsafe void FreeToothInfoIfNotNull(DentalConstruction.NeighborToothSegmentation.ToothInformation* p)
	{
		if (p != null)
		{
			FreeToothInfo(p);
		}
	}

	internal static unsafe void FreeAcbIfNotNull(MelsaRen.acb* p)
	{
		if (p != null)
		{
			FreeAcb(p);
		}
	}

	internal static unsafe void FreeHoIfNotNull(MelsaRen.HandleWrapper* p)
	{
		if (p != null)
		{
			FreeHo(p);
		}
	}

	internal static unsafe MelsaRen.HandleWrapper* NullHo()
	{
		MelsaRen.HandleWrapper* result = null;
		return result;
	}

	/// <summary>
	/// Reports true without reading self.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReturnTrueZl(MelsaRen.zl* self)
	{
		bool result = true;
		return result;
	}

	/// <summary>
	/// The condition 0 != 0 is constant false, so this method returns false for every input.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReturnFalseZj(MelsaRen.zj* self)
	{
		int result = ((0 != 0) ? 1 : 0);
		bool result2 = result != 0;
		return result2;
	}

	internal static unsafe DentalConstruction.NeighborToothSegmentation.ToothInformation* NullToothInfo2()
	{
		DentalConstruction.NeighborToothSegmentation.ToothInformation* result = null;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReturnFalseZk(MelsaRen.zk* self)
	{
		int result = 0;
		bool result2 = result != 0;
		return result2;
	}

	/// <summary>
	/// Steps first up one at a time until it equals last and writes nothing, leaving self
	/// untouched. If first starts above last, the count passes through ulong wraparound before it
	/// meets last.
	/// </summary>
	internal static unsafe void FillIncrement(google.abe* self, ulong first, ulong last)
	{
		while (first != last)
		{
			first++;
		}
	}

	/// <summary>
	/// Int-keyed elements take 8 bytes each, so n = 16 requests 128 bytes. ReallocateIntElements
	/// resizes these blocks with realloc at the same width.
	/// </summary>
	internal static unsafe std.aax* AllocateIntElements(google.abc* self, ulong n, std.aax* unused)
	{
		std.aax* result = (std.aax*)(void*)malloc(n * 8);
		return result;
	}

	[SpecialName]
	internal static unsafe google.abe.abf* CopyAbf(google.abe.abf* self, google.abe.abf* other)
	{
		return self;
	}

	internal static unsafe void ReleaseZlAll(MelsaRen.zl* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		wkm(self, freeAllMemoryNow);
	}

	/// <summary>
	/// Stores t in the first 8 bytes of the acu as a long, preserving its bit pattern.
	/// </summary>
	internal static unsafe void AssignAcuValue(google.sparsehash_internal.acu* self, ulong t)
	{
		*(long*)self = (long)t;
	}

	/// <summary>
	/// Reads the int that v points at and returns wpf of it, with self reinterpreted as a
	/// MelsaRen.aba. v must be non-null. HashAcuKey does the same starting from an acu.
	/// </summary>
	internal static unsafe ulong HashIntKey(google.abe* self, int* v)
	{
		ulong result;
		ulong num = (result = wpf((MelsaRen.aba*)(void*)self, *(int*)v));
		return result;
	}

	[SpecialName]
	internal static unsafe google.abc* CopyAbc(google.abc* self, google.abc* other)
	{
		return self;
	}

	internal static unsafe void ReleaseXlAll(MelsaRen.xl* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		wqk(self, freeAllMemoryNow);
	}

	internal static unsafe ulong HashAcuKey(google.sparsehash_internal.acu* self, int* v)
	{
		ulong result;
		ulong num = (result = wpf((MelsaRen.aba*)(void*)self, *(int*)v));
		return result;
	}

	[SpecialName]
	internal static unsafe google.abe.ValInfo* CopyAbeValInfo(google.abe.ValInfo* self, google.abe.ValInfo* other)
	{
		return self;
	}

	internal static ulong CopyHash(ulong hash)
	{
		ulong result = hash;
		return result;
	}

	/// <summary>
	/// Applies the same three-way rule as ResizeStrings at 12 bytes per element. A null pOld gets
	/// fresh my_malloc memory, equal counts return pOld, and anything else uses my_realloc. Going
	/// from 4 to 10 elements requests 120 bytes.
	/// </summary>
	internal static unsafe MelsaRen.HandleWrapper* ResizeHo(MelsaRen.HandleWrapper* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (MelsaRen.HandleWrapper*)my_malloc(nNewElems * 12);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		MelsaRen.HandleWrapper* result = (MelsaRen.HandleWrapper*)(void*)my_realloc((void*)pOld, nNewElems * 12uL);
		return result;
	}

	/// <summary>
	/// A count of zero gives null, while 3 elements give a 36-byte block.
	/// </summary>
	internal static unsafe MelsaRen.HandleWrapper* AllocHoOrNull(ulong nElems)
	{
		if (nElems == 0)
		{
			return null;
		}
		return (MelsaRen.HandleWrapper*)my_malloc(nElems * 12);
	}

	/// <summary>
	/// Compares the two pointed-to ints by value, so both pointers must be valid.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreIntsEqual(std.abb* self, int* left, int* right)
	{
		int result = ((*(int*)left == *(int*)right) ? 1 : 0);
		bool result2 = result != 0;
		return result2;
	}

	/// <summary>
	/// Exchanges the 8-byte pointer values; the Alt variants below do exactly the same.
	/// </summary>
	internal static unsafe void SwapAcbPointers(MelsaRen.acb** left, MelsaRen.acb** right)
	{
		long num = *(long*)left;
		*(long*)left = *(long*)right;
		*(long*)right = num;
	}

	internal static unsafe void SwapToothInfoPointers(DentalConstruction.NeighborToothSegmentation.ToothInformation** left, DentalConstruction.NeighborToothSegmentation.ToothInformation** right)
	{
		long num = *(long*)left;
		*(long*)left = *(long*)right;
		*(long*)right = num;
	}

	internal static unsafe void FreeToothInfo(DentalConstruction.NeighborToothSegmentation.ToothInformation* ptr)
	{
		my_free((void*)ptr);
	}

	internal static unsafe void FreeAcb(MelsaRen.acb* ptr)
	{
		my_free((void*)ptr);
	}

	internal static unsafe void FreeHo(MelsaRen.HandleWrapper* ptr)
	{
		my_free((void*)ptr);
	}

	internal static unsafe MelsaRen.HandleWrapper* NullHoPointer()
	{
		MelsaRen.HandleWrapper* pOld = null;
		return pOld;
	}

	internal static unsafe MelsaRen.HandleWrapper* PassHo(MelsaRen.HandleWrapper* value)
	{
		MelsaRen.HandleWrapper* pOld = value;
		return pOld;
	}

	/// <summary>
	/// Both branches turn the constant false condition into 0, so the result is false every time.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnFalseA()
	{
		int result = ((0 != 0) ? 1 : 0);
		bool num = result != 0;
		if (num)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		bool result2 = result != 0;
		return result2;
	}

	internal static unsafe DentalConstruction.NeighborToothSegmentation.ToothInformation* NullToothInfoPointer()
	{
		DentalConstruction.NeighborToothSegmentation.ToothInformation* pOld = null;
		return pOld;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnFalseB()
	{
		int result = 0;
		bool result2 = result != 0;
		return result2;
	}

	internal static unsafe MelsaRen.HandleWrapper* AllocHo(ulong nElems)
	{
		MelsaRen.HandleWrapper* result = (MelsaRen.HandleWrapper*)my_malloc(nElems * 12);
		return result;
	}

	internal static unsafe MelsaRen.HandleWrapper* ReallocHo(MelsaRen.HandleWrapper* ptr, ulong nElems)
	{
		MelsaRen.HandleWrapper* result = (MelsaRen.HandleWrapper*)(void*)my_realloc((void*)ptr, nElems * 12uL);
		return result;
	}

	internal static unsafe std.aax* ReallocateIntElements(google.abc* self, std.aax* p, ulong n)
	{
		std.aax* result = (std.aax*)(void*)realloc(p, n * 8uL);
		return result;
	}

	internal static unsafe void SwapAcbPointersAlt(MelsaRen.acb** left, MelsaRen.acb** right)
	{
		long num = *(long*)left;
		*(long*)left = *(long*)right;
		*(long*)right = num;
	}

	internal static unsafe void SwapToothInfoPointersAlt(DentalConstruction.NeighborToothSegmentation.ToothInformation** left, DentalConstruction.NeighborToothSegmentation.ToothInformation** right)
	{
		long num = *(long*)left;
		*(long*)left = *(long*)right;
		*(long*)right = num;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEmptyAcb(MelsaRen.acb* pPtr)
	{
		int result = ((0 != 0) ? 1 : 0);
		bool result2 = result != 0;
		return result2;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEmptyToothInfo(DentalConstruction.NeighborToothSegmentation.ToothInformation* pPtr)
	{
		bool result = false;
		return result;
	}

	internal static unsafe std.aax* PassIntElement(std.aax* value)
	{
		std.aax* result = value;
		return result;
	}

	internal static unsafe int* KeyInfoIntKey(google.abe.KeyInfo* self, std.aax* v)
	{
		int* result = (int*)v;
		return result;
	}

	internal static unsafe std.aax* PassIntElementB(std.aax* value)
	{
		std.aax* result = value;
		return result;
	}

	internal static unsafe int* KeyInfoIntKeyB(google.abe.KeyInfo* self, std.aax* v)
	{
		int* result = (int*)v;
		return result;
	}

	internal static unsafe MelsaRen.acb** PassAcbPointer(MelsaRen.acb** value)
	{
		MelsaRen.acb** result = value;
		return result;
	}

	internal static unsafe DentalConstruction.NeighborToothSegmentation.ToothInformation** PassToothInfoPointer(DentalConstruction.NeighborToothSegmentation.ToothInformation** value)
	{
		DentalConstruction.NeighborToothSegmentation.ToothInformation** result = value;
		return result;
	}

	internal static unsafe MelsaRen.aar* NullAar()
	{
		MelsaRen.aar* result = null;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnFalseC()
	{
		int result = 0;
		bool result2 = result != 0;
		return result2;
	}

	internal static unsafe int* SelectIntKey(google.aav.SelectKey* self, std.aax* p)
	{
		int* result = (int*)p;
		return result;
	}

	internal static unsafe int* SelectIntKeyB(google.aav.SelectKey* self, std.aax* p)
	{
		int* result = (int*)p;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReturnFalseAar(MelsaRen.aar* pPtr)
	{
		bool result = false;
		return result;
	}

	internal static unsafe void DestroyAas(MelsaRen.aas* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		wqh(self, freeAllMemoryNow);
	}

	/// <summary>
	/// Float buffers use 4 bytes per element, so 256 floats request 1024 bytes.
	/// </summary>
	internal static unsafe float* ReallocFloats(float* ptr, ulong nElems)
	{
		return (float*)(void*)my_realloc((void*)ptr, nElems * 4uL);
	}

	/// <summary>
	/// Follows the same null, equal-count and realloc cases as ResizeStrings, at 4 bytes per float.
	/// Growing to 8 floats requests 32 bytes.
	/// </summary>
	internal static unsafe float* ResizeFloats(float* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (float*)my_malloc(nNewElems * 4);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (float*)(void*)my_realloc((void*)pOld, nNewElems * 4uL);
	}

	internal static unsafe float* AllocFloats(ulong nElems)
	{
		return (float*)my_malloc(nElems * 4);
	}

	/// <summary>
	/// A count of zero gives null. FreeFloatsIfNotNull accepts that null safely.
	/// </summary>
	internal static unsafe float* AllocFloatsOrNull(ulong nElems)
	{
		if (nElems == 0L)
		{
			return null;
		}
		return (float*)my_malloc(nElems * 4);
	}

	internal static unsafe float* PassFloats(float* value)
	{
		return value;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnTrue2()
	{
		return true;
	}

	internal static unsafe MelsaRen.HandleWrapper* PassHoB(MelsaRen.HandleWrapper* self)
	{
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnTrueAgain()
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReturnTrueAas(MelsaRen.aas* self)
	{
		return true;
	}

	internal static unsafe void FreeFloats(float* ptr)
	{
		my_free((void*)ptr);
	}

	internal static unsafe void FreeFloatsIfNotNull(float* p)
	{
		if (p != null)
		{
			my_free((void*)p);
		}
	}

	internal static unsafe float* NullFloatPointer()
	{
		float* result = null;
		return result;
	}

	internal static unsafe float* NullFloatPointerAlt()
	{
		float* result = null;
		return result;
	}

	/// <summary>
	/// Does nothing, so no memory is released for a placement address.
	/// </summary>
	internal static unsafe void PlacementDelete(void* pointer, void* where, ds.__clr_placement_new_t tag)
	{
	}

	internal static unsafe void* PlacementNew(ulong size, void* where, ds.__clr_placement_new_t tag)
	{
		return where;
	}

	internal static unsafe void ReleaseReferenceIh(MelsaRen.IhRecord* self)
	{
		ahpx((MelsaRen.ReferenceBase*)(void*)self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnTrueOnce()
	{
		return true;
	}

	internal static unsafe MelsaRen.IMesh** NullMeshPointers()
	{
		return null;
	}

	/// <summary>
	/// Copies 8 bytes from value into the duration's count slot. DurationTicks reads that slot
	/// back.
	/// </summary>
	internal static unsafe std.chrono.zd* AssignDurationFromPointer(std.chrono.zd* self, ulong* value)
	{
		*(long*)self = *(long*)value;
		return self;
	}

	internal static unsafe std.chrono.zd* AssignDuration(std.chrono.zd* self, ulong value)
	{
		*(long*)self = (long)value;
		return self;
	}

	/// <summary>
	/// Copies the long that value points at into the time point's slot, which TimePointTicks reads.
	/// </summary>
	internal static unsafe std.chrono.ko* AssignTimePointFromPointer(std.chrono.ko* self, long* value)
	{
		*(long*)self = *value;
		return self;
	}

	internal static unsafe long DurationTicks(std.chrono.zd* self)
	{
		return *(long*)self;
	}

	/// <summary>
	/// Multiplies the duration's count by one million before storing it, so 3 becomes 3000000.
	/// Counts above roughly 9.2e12 push the product past the range of a long.
	/// </summary>
	internal static unsafe std.chrono.ko* AssignTimePointFromDuration(std.chrono.ko* self, std.chrono.zd* duration)
	{
		*(long*)self = *(long*)duration * 1000000;
		return self;
	}

	internal static unsafe long TimePointTicks(std.chrono.ko* self)
	{
		return *(long*)self;
	}

	/// <summary>
	/// True when f lies in the closed range from -epsilon to epsilon, compared in double. With
	/// epsilon = 0.01, f = 0.005 gives true and f = 0.02 gives false. A negative epsilon makes the
	/// range empty, so every f gives false. A NaN f also gives false because both comparisons fail.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool isZero(float f, float epsilon)
	{
		int result = (((double)f >= (double)(0f - epsilon) && (double)f <= (double)epsilon) ? 1 : 0);
		return (byte)result != 0;
	}
}
