/*
 * Static helpers on the partial Module1 that support hash tables keyed by CTriangle pointers,
 * growable arrays of fixed-size elements, and median-of-three pivot selection for sorting.
 * Allocation helpers multiply an element count by a fixed byte size (8, 12, 28 or 40) and call
 * my_malloc, my_realloc, realloc, wse or @new; the Free helpers pass pointers to my_free. Hash
 * helpers take the value from afaq or affa and shift it right by three bits, and key helpers
 * compare or copy CTriangle pointers by address. Sort helpers order elements by their leading
 * float, by int value, or through StringEquals and akjg, and swap them with aflc, aflm or direct
 * writes. Many of the remaining methods only return an argument or a constant.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MelsaRen;
using google;
using google.sparsehash_internal;
using std;

internal partial class Module1
{
	/// <summary>
	/// Returns a buffer of 8-byte elements sized for nNewElems. A null pOld gets a fresh my_malloc
	/// block, an unchanged count returns pOld as is, and any other count goes through my_realloc,
	/// so callers keep the returned pointer rather than pOld. Example: pOld null and nNewElems 5
	/// gives my_malloc(40).
	/// </summary>
	internal unsafe static MemoryBlock2* ResizeBuffer(MemoryBlock2* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (MemoryBlock2*)my_malloc(8u * nNewElems);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (MemoryBlock2*)my_realloc((void*)pOld, 8u * nNewElems);
	}

	/// <summary>
	/// A zero count returns null without calling my_malloc; otherwise each element takes 8 bytes,
	/// so 3 elements ask for 24 bytes.
	/// </summary>
	internal unsafe static MemoryBlock2* AllocBuffer(ulong nElems)
	{
		if (nElems == 0)
		{
			return null;
		}
		return (MemoryBlock2*)my_malloc(8u * nElems);
	}

	/// <summary>
	/// Compares the floats in the first four bytes of each block with ==, so 0.0 equals -0.0 and a
	/// NaN never equals anything.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FloatEquals(MemoryBlock2* a, MemoryBlock2* p)
	{
		return *(float*)a == *(float*)p;
	}

	internal unsafe static MemoryBlock2* PassThrough(MemoryBlock2* a)
	{
		return a;
	}

	/// <summary>
	/// Returns the destination unchanged and copies no bytes from A_0; CopyIterator, AssignValInfo
	/// and CopyAssignAllocator behave the same way.
	/// </summary>
	[SpecialName]
	internal unsafe static HashMap.HashIterator* CopyAssignIterator(HashMap.HashIterator* a, HashMap.HashIterator* A_0)
	{
		return a;
	}

	/// <summary>
	/// The hash is afaq's result for the key pointer, shifted right by 3. For example, 0x58 becomes
	/// 11. HashOfTable, HashOfKey, HashOfBucket, BucketOf and ShiftHash apply the same shift.
	/// </summary>
	internal unsafe static ulong HashOf(HashTableBase* a, CTriangle** v)
	{
		return afaq((MemoryBlock3*)(void*)a, *v) >> 3;
	}

	/// <summary>
	/// Passes the flag through to aetp unchanged; DisposePool does the same with afos.
	/// </summary>
	internal unsafe static void ReleaseArena(Arena* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		aetp(a, freeAllMemoryNow);
	}

	/// <summary>
	/// Copies the pointer, not the CTriangle it points to, so both slots then refer to the same
	/// triangle.
	/// </summary>
	internal unsafe static void AssignValue(HashMap* a, CTriangle** v, CTriangle** k)
	{
		*v = *k;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool KeysEqual(HashMap* c, CTriangle** a, CTriangle** b)
	{
		return *a == *b;
	}

	[SpecialName]
	internal unsafe static ArrayAllocator* CopyAssignAllocator(ArrayAllocator* a, ArrayAllocator* A_0)
	{
		return a;
	}

	/// <summary>
	/// Stores t in the first 8 bytes of the BucketIndex through a long view. GetBucketIndex reads
	/// the same 8 bytes back, so a set followed by a get returns t.
	/// </summary>
	internal unsafe static void SetBucketIndex(BucketIndex* a, ulong t)
	{
		*(long*)a = (long)t;
	}

	internal unsafe static void DisposePool(Pool* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		afos(a, freeAllMemoryNow);
	}

	internal unsafe static ulong HashOfTable(SparseTable* a, CTriangle** v)
	{
		return afaq((MemoryBlock3*)(void*)a, *v) >> 3;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool KeyEquals(HashMap.KeyInfo* c, CTriangle** a, CTriangle** b)
	{
		return *a == *b;
	}

	internal unsafe static void AssignKey(HashMap.KeyInfo* a, CTriangle** v, CTriangle** k)
	{
		*v = *k;
	}

	internal unsafe static ulong GetBucketIndex(BucketIndex* a)
	{
		return (ulong)(*(long*)a);
	}

	internal unsafe static HashMap.ValInfo* CopyValInfo2(HashMap.ValInfo* a, HashMap.ValInfo* A_0)
	{
		return a;
	}

	internal unsafe static HashMap.HashIterator* CopyIterator(HashMap.HashIterator* a, HashMap.HashIterator* A_0)
	{
		return a;
	}

	[SpecialName]
	internal unsafe static HashMap.ValInfo* AssignValInfo(HashMap.ValInfo* a, HashMap.ValInfo* A_0)
	{
		return a;
	}

	/// <summary>
	/// Drops the low three bits, so 100 becomes 12, and 96 through 103 all give 12.
	/// </summary>
	internal static ulong BucketOf(ulong hash)
	{
		return hash >> 3;
	}

	internal unsafe static void SetKeyValue(HashSetImpl.SetKey* a, CTriangle** value, CTriangle** new_key)
	{
		*value = *new_key;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocatorEquals(Allocator* a, CTriangle** _Left, CTriangle** _Right)
	{
		return *_Left == *_Right;
	}

	/// <summary>
	/// Writes a into the first pointer-sized field of node b and returns b so the call can be
	/// chained. StoreVertexList does the same with its arguments in the other order.
	/// </summary>
	internal unsafe static IVertexList.VertexListNode* LinkVertexList(IVertexList* a, IVertexList.VertexListNode* b)
	{
		*(IVertexList**)b = a;
		return b;
	}

	/// <summary>
	/// _Right is converted to double, and the sign of the result follows _Left: -7.5 % 2 gives
	/// -1.5. A zero _Right gives NaN.
	/// </summary>
	internal static double Remainder(double _Left, int _Right)
	{
		return _Left % _Right;
	}

	/// <summary>
	/// xmin is converted to float before it reaches aifb, and the color pointer is returned for
	/// chaining.
	/// </summary>
	internal unsafe static ColorRGBA* ClampColor(ColorRGBA* a, float x, int xmin, float xmax)
	{
		aifb(a, x, (float)xmin, xmax);
		return a;
	}

	internal unsafe static AllocatorRef* IdentityAllocator(AllocatorRef* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The old value is read before the write so it can be returned. If *_Val is P and *_New_val is
	/// Q, *_Val becomes Q and P is returned; *_New_val is left unchanged.
	/// </summary>
	internal unsafe static CoordBlock* ExchangePointer(CoordBlock** _Val, void** _New_val)
	{
		CoordBlock* result = *_Val;
		*_Val = (CoordBlock*)*_New_val;
		return result;
	}

	/// <summary>
	/// Calls aezp with 1 before affu, and passes obj as both of affu's last two arguments; b
	/// receives the result and is returned.
	/// </summary>
	internal unsafe static PointerHolder* ConstructFromKey(HashMap* a, PointerHolder* b, CTriangle** obj)
	{
		aezp(a, 1u);
		affu(a, b, obj, obj);
		return b;
	}

	/// <summary>
	/// The body is empty, so calling it releases nothing in the range; DestroyNodeRange and the
	/// other Destroy helpers below are empty as well.
	/// </summary>
	internal unsafe static void DestroyRange(CoordBlock* _First, CoordBlock* _Last, AllocatorRef* _Al)
	{
	}

	/// <summary>
	/// Hands the pointer straight to my_free; the Free helpers that follow do the same for their
	/// own element types.
	/// </summary>
	internal unsafe static void FreeRecords(Record* ptr)
	{
		my_free((void*)ptr);
	}

	internal unsafe static void FreePoints(Point2* ptr)
	{
		my_free((void*)ptr);
	}

	internal unsafe static void FreeCurves(MeshCurve** ptr)
	{
		my_free((void*)ptr);
	}

	internal unsafe static void FreeChunks(Chunk* ptr)
	{
		my_free((void*)ptr);
	}

	internal unsafe static void FreeBuckets(Bucket* ptr)
	{
		my_free((void*)ptr);
	}

	internal unsafe static Bucket* NullBucket()
	{
		return null;
	}

	/// <summary>
	/// Returns true on every call; the other AllocatorsEqual and IsSameAllocator helpers are
	/// constants of the same kind.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AllocatorsCompatible()
	{
		return true;
	}

	internal unsafe static Chunk* NullChunk()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ChunkAllocatorsEqual()
	{
		return true;
	}

	internal unsafe static MeshCurve** NullCurveSlot()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CurveAllocatorsEqual()
	{
		return true;
	}

	internal unsafe static Point2* NullPoint()
	{
		return null;
	}

	internal unsafe static Point2* PointPassThrough(Point2* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns false on every call, as do FragmentsNeverEqual, PointAllocatorDiffers,
	/// FragmentDiffers and TriangleNever.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeverEqual()
	{
		return false;
	}

	internal unsafe static Record* NullRecord()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool RecordAllocatorsEqual()
	{
		return true;
	}

	internal unsafe static void FreeSegments(Segment* ptr)
	{
		my_free((void*)ptr);
	}

	internal unsafe static Segment* NullSegment()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SegmentAllocatorsEqual()
	{
		return true;
	}

	internal unsafe static void FreeFragments(Fragment* ptr)
	{
		my_free((void*)ptr);
	}

	internal unsafe static Fragment* NullFragment()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool FragmentsNeverEqual()
	{
		return false;
	}

	internal unsafe static MemoryBlock2* WeightPassThrough(MemoryBlock2* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Each Point2 takes 40 bytes, so 3 points ask for 120. Unlike AllocBuffer there is no zero
	/// check, so a count of 0 asks my_malloc for 0 bytes.
	/// </summary>
	internal unsafe static Point2* AllocPoints(ulong nElems)
	{
		return (Point2*)my_malloc(40u * nElems);
	}

	/// <summary>
	/// Resizes to nElems points at 40 bytes each and returns my_realloc's result.
	/// </summary>
	internal unsafe static Point2* ReallocPoints(Point2* ptr, ulong nElems)
	{
		return (Point2*)my_realloc((void*)ptr, 40u * nElems);
	}

	internal unsafe static CTriangle** SelectTriangleSlot(HashMap* a, CTriangle** v)
	{
		return v;
	}

	/// <summary>
	/// Uses 8 bytes per element like AllocBuffer, but has no zero guard.
	/// </summary>
	internal unsafe static MemoryBlock2* AllocWeights(ulong nElems)
	{
		return (MemoryBlock2*)my_malloc(8u * nElems);
	}

	internal unsafe static MemoryBlock2* ReallocWeights(MemoryBlock2* ptr, ulong nElems)
	{
		return (MemoryBlock2*)my_realloc((void*)ptr, 8u * nElems);
	}

	internal unsafe static HashMap* HashMapPassThrough(HashMap* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reinterprets the buffer address as a CTriangle* slot; nothing is copied.
	/// </summary>
	internal unsafe static CTriangle** CastToTriangleSlot(HashTableBase* a, Buffer2* v)
	{
		return (CTriangle**)v;
	}

	/// <summary>
	/// Swaps the two slot pointers, not the triangles they lead to, holding the left one in a
	/// temporary while it is overwritten.
	/// </summary>
	internal unsafe static void SwapTriangleSlots(CTriangle*** _Left, CTriangle*** _Right)
	{
		CTriangle** ptr = *_Left;
		*_Left = *_Right;
		*_Right = ptr;
	}

	internal unsafe static HashMap.ValInfo* ValInfoPassThrough(HashMap.ValInfo* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reads the first 8 bytes as the handle. A value of 0 skips aevd, and a nonzero value is
	/// passed to aevd; the stored value itself is not changed.
	/// </summary>
	internal unsafe static void FreeHandle(Handle* a)
	{
		ulong num = *(ulong*)a;
		if (num != 0)
		{
			aevd(num);
		}
	}

	/// <summary>
	/// Same right shift by 3 as HashOf, but the hash comes from affa over a HashStorage view of the
	/// map instead of afaq.
	/// </summary>
	internal unsafe static ulong HashOfKey(HashMap* a, CTriangle** v)
	{
		return affa((HashStorage*)(void*)a, *v) >> 3;
	}

	internal unsafe static IVertexList.VertexListNode* StoreVertexList(IVertexList.VertexListNode* a, IVertexList* vtxlist)
	{
		*(IVertexList**)a = vtxlist;
		return a;
	}

	/// <summary>
	/// A capacity above the limit that MaxContainerSize also returns reaches afeq first; afer is
	/// then called with _Newcapacity.
	/// </summary>
	internal unsafe static void ReserveContainer(Container2* a, ulong _Newcapacity)
	{
		if (_Newcapacity > 1537228672809129301L)
		{
			afeq();
		}
		afer(a, _Newcapacity);
	}

	internal unsafe static AllocatorRef* AllocatorCopy(AllocatorRef* a)
	{
		return a;
	}

	/// <summary>
	/// Returns the same constant for every container, and MaxAllocatorSize returns it too.
	/// </summary>
	internal unsafe static ulong MaxContainerSize(Container2* a)
	{
		return 1537228672809129301uL;
	}

	internal unsafe static ulong HashOfBucket(BucketIndex* a, CTriangle** v)
	{
		return affa((HashStorage*)(void*)a, *v) >> 3;
	}

	internal static ulong ShiftHash(ulong hash)
	{
		return hash >> 3;
	}

	internal unsafe static ulong MaxAllocatorSize(AllocatorRef* A_0)
	{
		return 1537228672809129301uL;
	}

	internal unsafe static CoordBlock* AllocateNodes(AllocatorRef* a, ulong _Count)
	{
		if (_Count > 1537228672809129301L)
		{
			wsh();
		}
		ulong num = 12u * _Count;
		void* result = ((num >= 4096) ? wse(num) : ((num == 0) ? null : @new(num)));
		return (CoordBlock*)result;
	}

	/// <summary>
	/// Follows the same three cases as ResizeBuffer, but each Record takes 28 bytes, so a new count
	/// of 4 asks for 112.
	/// </summary>
	internal unsafe static Record* ResizeRecords(Record* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (Record*)my_malloc(28u * nNewElems);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (Record*)my_realloc((void*)pOld, 28u * nNewElems);
	}

	/// <summary>
	/// A zero count returns null; otherwise 28 bytes per record, so 2 records ask for 56.
	/// </summary>
	internal unsafe static Record* AllocRecords2(ulong nElems)
	{
		if (nElems == 0)
		{
			return null;
		}
		return (Record*)my_malloc(28u * nElems);
	}

	/// <summary>
	/// Resizes to n slots of 8 bytes each through realloc and returns realloc's pointer.
	/// </summary>
	internal unsafe static CTriangle** ReallocTriangleSlots(ArrayAllocator* a, CTriangle** p, ulong n)
	{
		return (CTriangle**)realloc((void*)p, 8u * n);
	}

	internal unsafe static Record* RecordPassThrough(Record* _Arg)
	{
		return _Arg;
	}

	internal unsafe static AllocatorRef* ForwardAllocator(AllocatorRef* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CoordBlock** ForwardNodeSlot(CoordBlock** _Arg)
	{
		return _Arg;
	}

	internal unsafe static CoordBlock** ForwardNodeRef(CoordBlock** _Arg)
	{
		return _Arg;
	}

	internal unsafe static CoordBlock* DerefNodeIterator(CoordBlock** _It)
	{
		return *_It;
	}

	internal unsafe static CoordBlock* DerefNodeRef(CoordBlock** _Se)
	{
		return *_Se;
	}

	internal unsafe static String* DerefStringIterator(String** _It)
	{
		return *_It;
	}

	internal unsafe static Point2* DerefPointIterator(Point2** _It)
	{
		return *_It;
	}

	internal unsafe static CTriangle** ForwardTriangleSlot(CTriangle** _Arg)
	{
		return _Arg;
	}

	internal unsafe static TypeTag* ForwardTypeTag(TypeTag* _Arg)
	{
		return _Arg;
	}

	internal unsafe static MemoryBlock2* DerefWeightIterator(MemoryBlock2** _It)
	{
		return *_It;
	}

	internal unsafe static Bucket* NullBucketFor(Bucket* bogus_to_detect_TData_including_polymorphic_cases)
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool BucketAllocatorsEqual(Bucket* pPtr)
	{
		return true;
	}

	internal unsafe static Chunk* NullChunkFor(Chunk* bogus_to_detect_TData_including_polymorphic_cases)
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ChunkIsSameAllocator(Chunk* pPtr)
	{
		return true;
	}

	internal unsafe static Point2* NullPointFor(Point2* bogus_to_detect_TData_including_polymorphic_cases)
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PointAllocatorDiffers(Point2* pPtr)
	{
		return false;
	}

	internal unsafe static Record* NullRecordFor(Record* bogus_to_detect_TData_including_polymorphic_cases)
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool RecordIsSameAllocator(Record* pPtr)
	{
		return true;
	}

	internal unsafe static Segment* NullSegmentFor(Segment* bogus_to_detect_TData_including_polymorphic_cases)
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SegmentIsSameAllocator(Segment* pPtr)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FragmentDiffers(Fragment* pPtr)
	{
		return false;
	}

	internal unsafe static CTriangle** KeyInfoSlot(HashMap.KeyInfo* a, CTriangle** v)
	{
		return v;
	}

	internal unsafe static Buffer2* ForwardBuffer(Buffer2* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CTriangle** CastKeyInfoBuffer(HashTableBase.KeyInfo* a, Buffer2* v)
	{
		return (CTriangle**)v;
	}

	internal unsafe static HashMap.Settings* ForwardSettings(HashMap.Settings* _Arg)
	{
		return _Arg;
	}

	internal unsafe static HashMap.KeyInfo* ForwardKeyInfo(HashMap.KeyInfo* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CTriangle*** ForwardTriangleSlotRef(CTriangle*** _Arg)
	{
		return _Arg;
	}

	internal unsafe static CTriangle** HashMapSlot(HashMap* a, CTriangle** v)
	{
		return v;
	}

	internal unsafe static CTriangle** ForwardTriangleSlotAlt(CTriangle** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void CopyTriangleSlot(HashMap* a, CTriangle** dst, CTriangle** b)
	{
		*dst = *b;
	}

	internal unsafe static void MoveTriangleSlot(HashMap* a, CTriangle** dst, CTriangle** b)
	{
		*dst = *b;
	}

	internal unsafe static Record* ForwardRecord(Record* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Applies the same limit check and 12-byte node size as AllocateNodes but only returns the
	/// byte count, so 5 nodes give 60.
	/// </summary>
	internal static ulong NodeBytesFor(ulong _Count)
	{
		if (_Count > 1537228672809129301L)
		{
			wsh();
		}
		return 12u * _Count;
	}

	/// <summary>
	/// Allocates 28 bytes per record with no zero check, so a count of 0 reaches my_malloc.
	/// </summary>
	internal unsafe static Record* AllocRecordsChecked(ulong nElems)
	{
		return (Record*)my_malloc(28u * nElems);
	}

	internal unsafe static Record* ReallocRecords(Record* ptr, ulong nElems)
	{
		return (Record*)my_realloc((void*)ptr, 28u * nElems);
	}

	internal unsafe static void DestroyGuard(Guard* a)
	{
	}

	internal unsafe static void DestroyNodeRange(Container2* a, CoordBlock* A_0, CoordBlock* A_1)
	{
	}

	internal unsafe static CoordBlock* ForwardNode(CoordBlock* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Passes _Ptr and a to ahrr; ConstructNodeRange makes the same call.
	/// </summary>
	internal unsafe static void ConstructNodeAt(AllocatorRef* __unnamed000, CoordBlock* _Ptr, CoordBlock* a)
	{
		ahrr(_Ptr, a);
	}

	internal unsafe static CoordBlock* DerefNode(CoordBlock** _It)
	{
		return *_It;
	}

	internal unsafe static CoordBlock** ForwardNodeIterator(CoordBlock** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void DestroyStrings(String** _First, String** _Last)
	{
	}

	internal unsafe static void DestroyPoints(Point2** _First, Point2** _Last)
	{
	}

	internal unsafe static void DestroyWeights(MemoryBlock2** _First, MemoryBlock2** _Last)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeverNull()
	{
		return false;
	}

	internal unsafe static CTriangle** IdentityTriangleSlot(HashSetImpl.Identity* a, CTriangle** v)
	{
		return v;
	}

	internal unsafe static CTriangle** SelectKeyBuffer(HashMapImpl.SelectKey* a, Buffer2* p)
	{
		return (CTriangle**)p;
	}

	internal unsafe static CTriangle** ForwardTriangleSlotId(CTriangle** _Arg)
	{
		return _Arg;
	}

	internal unsafe static CTriangle** KeyInfoTriangleSlot(HashMap.KeyInfo* a, CTriangle** v)
	{
		return v;
	}

	internal unsafe static CTriangle** ForwardTriangleSlotIf(CTriangle** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Compares the leading floats of the two points. If either is NaN the comparison is false, so
	/// false is returned.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PointLess(Point2* a, Point2* p)
	{
		if (*(float*)a < *(float*)p)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the same constant for every map; MaxArraySize returns it too.
	/// </summary>
	internal unsafe static ulong MaxHashMapSize(HashMap* a)
	{
		return 2305843009213693951uL;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HashMapContains(HashMap* a, ConstIterator* it)
	{
		return aeyu(a, it);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool WeightLess(MemoryBlock2* a, MemoryBlock2* p)
	{
		if (*(float*)a < *(float*)p)
		{
			return true;
		}
		return false;
	}

	internal unsafe static void ReportCaller(HashMap* a, sbyte* caller)
	{
	}

	internal unsafe static ulong MaxArraySize(ArrayAllocator* a)
	{
		return 2305843009213693951uL;
	}

	internal unsafe static CoordBlock* ForwardNodeAlt(CoordBlock* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructNodeRange(AllocatorRef* __unnamed000, CoordBlock* _Ptr, CoordBlock* a)
	{
		ahrr(_Ptr, a);
	}

	internal unsafe static TypeTag* ForwardTypeTagAlt(TypeTag* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TriangleNever(CTriangle* pPtr)
	{
		return false;
	}

	internal unsafe static CTriangle** IdentityTriangleSlotAlt(HashSetImpl.Identity* a, CTriangle** v)
	{
		return v;
	}

	/// <summary>
	/// Unlike ConstructNodeAt, this returns ahrr's result.
	/// </summary>
	internal unsafe static CoordBlock* ConstructNodeAtLocation(CoordBlock* _Location, CoordBlock* a)
	{
		return ahrr(_Location, a);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InverseCompareStrings(Sorter.sort_T_inverse_order_helper* c, String* a, String* b)
	{
		if (StringEquals(a, b))
		{
			return false;
		}
		return akjg(a, b) == false;
	}

	internal unsafe static void SwapStrings(String* _Left, String* _Right)
	{
		aflc(_Left, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InverseComparePoints(Sorter.sort_T_inverse_order_helper* c, Point2* a, Point2* b)
	{
		// Returns true when a's leading float is greater than b's, and false when they are equal
		// or a's is smaller. For example, 5 and 3 give true, and 3 and 5 give false. If either
		// float is NaN, both tests fail and true is returned.
		float num = *(float*)a;
		float num2 = *(float*)b;
		if (num == num2)
		{
			return false;
		}
		return !(num < num2);
	}

	internal unsafe static void SwapPoints(Point2* _Left, Point2* _Right)
	{
		aflm(_Left, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InverseCompareWeights(Sorter.sort_T_inverse_order_helper* c, MemoryBlock2* a, MemoryBlock2* b)
	{
		float num = *(float*)a;
		float num2 = *(float*)b;
		if (num == num2)
		{
			return false;
		}
		return !(num < num2);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LessStrings(LessFunctor* a, String* _Left, String* _Right)
	{
		return akjg(_Left, _Right);
	}

	/// <summary>
	/// Three compare-and-swap steps leave _First, _Mid and _Last in the inverse order of
	/// InverseCompareStrings. The third step runs only after the second swap, because only then can
	/// _Mid hold a value that should come before _First.
	/// </summary>
	internal unsafe static void MedianOfThreeStrings(String* _First, String* _Mid, String* _Last, Sorter.sort_T_inverse_order_helper _Pred)
	{
		if (StringEquals(_Mid, _First) == false && akjg(_Mid, _First) == false)
		{
			aflc(_Mid, _First);
		}
		if (StringEquals(_Last, _Mid) == false && akjg(_Last, _Mid) == false)
		{
			aflc(_Last, _Mid);
			if (StringEquals(_Mid, _First) == false && akjg(_Mid, _First) == false)
			{
				aflc(_Mid, _First);
			}
		}
	}

	internal unsafe static String** ForwardStringSlot(String** _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PointLessFunctor(LessFunctor* a, Point2* _Left, Point2* _Right)
	{
		return *(float*)_Left < *(float*)_Right;
	}

	internal unsafe static Point2* ForwardPoint(Point2* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void MedianOfThreePoints(Point2* _First, Point2* _Mid, Point2* _Last, Sorter.sort_T_inverse_order_helper _Pred)
	{
		// Trace with leading floats 1, 3, 2: the first step swaps to 3, 1, 2; the last value 2 is
		// greater than the middle 1, so they swap to 3, 2, 1; the middle 2 is not above the first
		// 3, so the result stays descending.
		float num = *(float*)_Mid;
		float num2 = *(float*)_First;
		if (num != num2 && !(num < num2))
		{
			aflm(_Mid, _First);
		}
		num = *(float*)_Last;
		num2 = *(float*)_Mid;
		// If the last float does not exceed the middle one, the first two steps have already
		// placed all three, so the method returns early.
		if (num == num2 || num < num2)
		{
			return;
		}
		aflm(_Last, _Mid);
		num = *(float*)_Mid;
		num2 = *(float*)_First;
		if (num != num2 && !(num < num2))
		{
			aflm(_Mid, _First);
		}
	}

	internal unsafe static Point2** ForwardPointSlot(Point2** _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool WeightLessFunctor(LessFunctor* a, MemoryBlock2* _Left, MemoryBlock2* _Right)
	{
		return *(float*)_Left < *(float*)_Right;
	}

	internal unsafe static MemoryBlock2* DerefWeightSlot(MemoryBlock2** _Val)
	{
		return *_Val;
	}

	internal unsafe static MemoryBlock2* ForwardWeight(MemoryBlock2* _Arg)
	{
		return _Arg;
	}

	internal unsafe static MemoryBlock2** ForwardWeightSlot(MemoryBlock2** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// This is the ascending counterpart of MedianOfThreeStrings, swapping whenever akjg reports
	/// that the later string comes first.
	/// </summary>
	internal unsafe static void MedianOfThreeStringsLess(String* _First, String* _Mid, String* _Last, LessFunctor _Pred)
	{
		if (akjg(_Mid, _First))
		{
			aflc(_Mid, _First);
		}
		if (akjg(_Last, _Mid))
		{
			aflc(_Last, _Mid);
			if (akjg(_Mid, _First))
			{
				aflc(_Mid, _First);
			}
		}
	}

	/// <summary>
	/// Trace with leading floats 3, 1, 2: the first step swaps to 1, 3, 2; 2 is less than 3, so
	/// they swap to 1, 2, 3; 2 is not less than 1, so nothing more changes.
	/// </summary>
	internal unsafe static void MedianOfThreePointsLess(Point2* _First, Point2* _Mid, Point2* _Last, LessFunctor _Pred)
	{
		if (*(float*)_Mid < *(float*)_First)
		{
			aflm(_Mid, _First);
		}
		if (*(float*)_Last < *(float*)_Mid)
		{
			aflm(_Last, _Mid);
			if (*(float*)_Mid < *(float*)_First)
			{
				aflm(_Mid, _First);
			}
		}
	}

	internal unsafe static MemoryBlock2* ForwardWeightPtr(MemoryBlock2* _Val)
	{
		return _Val;
	}

	internal unsafe static CTriangle* NullTriangle()
	{
		return null;
	}

	/// <summary>
	/// Compares the two ints by value, not by their addresses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IntsEqual(int* _Left, int* _Right)
	{
		return *_Left == *_Right;
	}

	/// <summary>
	/// Returns the constant -1 on every call.
	/// </summary>
	internal static int NotFoundValue()
	{
		return -1;
	}

	/// <summary>
	/// Swaps by writing the held values back directly instead of calling a swap helper. Trace with
	/// 3, 1, 2: first and middle swap to 1, 3, 2; 2 is less than 3, so the values become 1, 2, 3; 2
	/// is not less than 1, so that is the result.
	/// </summary>
	internal unsafe static void MedianOfThreeInts(int* _First, int* _Mid, int* _Last, LessFunctor _Pred)
	{
		int num = *_Mid;
		int num2 = *_First;
		if (num < num2)
		{
			*_Mid = num2;
			*_First = num;
		}
		// num now holds the last value; if it is not below the middle value, all three are already
		// ordered.
		num = *_Last;
		if (num < *_Mid)
		{
			*_Last = *_Mid;
			*_Mid = num;
			// num is the value just moved into _Mid, so it is compared once more against _First.
			num2 = *_First;
			if (num < num2)
			{
				*_Mid = num2;
				*_First = num;
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IntLessFunctor(LessFunctor* a, int* _Left, int* _Right)
	{
		return *_Left < *_Right;
	}

	internal unsafe static void DestroyIntRange(int** _First, int** _Last)
	{
	}

	internal unsafe static int* DerefIntIterator(int** _It)
	{
		return *_It;
	}

	internal unsafe static int* ForwardInt(int* _Val)
	{
		return _Val;
	}

	internal unsafe static int* DerefIntSlot(int** _Val)
	{
		return *_Val;
	}

	internal unsafe static int* ForwardIntPtr(int* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The test num != num2 &amp;&amp; num &gt;= num2 reduces to num &gt; num2, so larger values
	/// move toward _First. Trace with 1, 3, 2: the first step swaps to 3, 1, 2; 2 is greater than
	/// 1, so they swap to 3, 2, 1; 2 is not above 3, so the order is descending.
	/// </summary>
	internal unsafe static void MedianOfThreeIntsInverse(int* _First, int* _Mid, int* _Last, Sorter.sort_T_inverse_order_helper _Pred)
	{
		int num = *_Mid;
		int num2 = *_First;
		if (num != num2 && num >= num2)
		{
			*_Mid = num2;
			*_First = num;
		}
		num = *_Last;
		num2 = *_Mid;
		if (num != num2 && num >= num2)
		{
			*_Last = *_Mid;
			*_Mid = num;
			num2 = *_First;
			if (num != num2 && num >= num2)
			{
				*_Mid = num2;
				*_First = num;
			}
		}
	}
}
