/*
 * Adapts a family of native string-keyed hash tables so that callers can insert, look up, remove,
 * copy, reserve and iterate through one static method per table kind, and also supplies node
 * allocation, key comparison and property-name lookup. Most wrappers reinterpret the caller's
 * selector pointer as the matching table pointer and forward it, with a caller-owned output
 * buffer, to a native helper. They then return that same buffer or destination pointer, so calls
 * can be nested. Node allocation goes through malloc, with a fixed byte size per node kind. Key
 * equality goes through the imported StringEquals. The class keeps no state of its own, so correct
 * ordering depends on the helpers; the insert wrappers pass a count of one to a helper before
 * inserting.
 */
#pragma warning disable 8500
#pragma warning disable 1591
using MelsaRen;
using std;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
	/// <summary>
	/// Native allocator that takes a byte count and returns an untyped pointer. In this class only
	/// the Allocate overloads call it, each multiplying the element count by a fixed node size.
	/// SetLastError makes the runtime capture the native error code after the call.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), SuppressUnmanagedCodeSecurity()]
	internal static extern void* malloc(ulong p0);
	/// <summary>
	/// Native key comparison. The U1 return marshalling reads a single byte, where zero means false
	/// and any other value means true, so the native side must return a one-byte boolean. All four
	/// KeyEquals and KeyInfoEquals variants below route through this import.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), SuppressUnmanagedCodeSecurity()]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool StringEquals(MelsaRen.String* p0, MelsaRen.String* p1);
	/// <summary>
	/// Compares a String with a raw signed-byte string pointer, using the same one-byte boolean
	/// return convention as StringEquals.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), SuppressUnmanagedCodeSecurity()]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool StringEqualsCString(MelsaRen.String* p0, sbyte* p1);
	/// <summary>
	/// Inserts a string-to-string pair into the table that the selector a stands for. The selector
	/// pointer is reinterpreted as a table, so its memory must start with the table layout. The
	/// result goes into the caller's buffer b, and b is returned unchanged as a pointer.
	/// </summary>
	internal static std.StringMapPtr* AddEntryWithKey(google.RecordSelector* a, std.StringMapPtr* b, MelsaRen.String* c, MelsaRen.String* d)
	{
		// Passes a count of 1 to the first helper before the insert helper runs, so the helper
		// sees room for the one new entry ahead of time. Swapping these two calls would change the
		// order in which the table state is touched.
		adnq((google.ColorTable*)a, 1UL);
		// The key c is passed twice, in two separate argument positions, together with the value
		// d. The result is written through b.
		adyp((google.ColorTable*)a, b, c, c, d);
		return b;
	}
	/// <summary>
	/// Same two-step insert for ObjectRef values: a count-of-one helper call first, then the insert
	/// with the key passed twice. Buffer b comes back as the result.
	/// </summary>
	internal static std.ObjectMapPtr* AddEntryWithKeyClo(google.TreeSelector* a, std.ObjectMapPtr* b, MelsaRen.String* c, ObjectRef* d)
	{
		adnu((google.RefTable*)a, 1UL);
		adyq((google.RefTable*)a, b, c, c, d);
		return b;
	}
	/// <summary>
	/// Same two-step insert for BdnRecord values, working on the table behind the queue selector.
	/// </summary>
	internal static std.RealMapPtr* AddEntryWithKeyBdn(google.QueueSelector* a, std.RealMapPtr* b, MelsaRen.String* c, BdnRecord* d)
	{
		adny((google.HandleTable*)a, 1UL);
		adyr((google.HandleTable*)a, b, c, c, d);
		return b;
	}
	/// <summary>
	/// Same two-step insert for CoordBlock values, working on the table behind the list selector.
	/// </summary>
	internal static std.HandleMapPtr* AddEntryWithKeyHc(google.ListSelector* a, std.HandleMapPtr* b, MelsaRen.String* c, CoordBlock* d)
	{
		adog((google.IndexTable*)a, 1UL);
		adys((google.IndexTable*)a, b, c, c, d);
		return b;
	}
	/// <summary>
	/// Same two-step insert for ColorRGBA values, working on the table behind the cell selector.
	/// </summary>
	internal static std.ColorMapPtr* AddEntryWithKeyColor(google.CellSelector* a, std.ColorMapPtr* b, MelsaRen.String* c, ColorRGBA* d)
	{
		adok((google.StyleTable*)a, 1UL);
		adyt((google.StyleTable*)a, b, c, c, d);
		return b;
	}
	/// <summary>
	/// Same two-step insert for BufferRef values, working on the table behind the array selector.
	/// </summary>
	internal static std.BufferMapPtr* AddEntryWithKeyHd(google.ArraySelector* a, std.BufferMapPtr* b, MelsaRen.String* c, BufferRef* d)
	{
		adoo((google.NodeTable*)a, 1UL);
		adyu((google.NodeTable*)a, b, c, c, d);
		return b;
	}
	/// <summary>
	/// Writes a 32-bit zero into the first four bytes of the value, leaves any later bytes
	/// untouched, and returns the same pointer. For example, a value whose leading int held 7 holds
	/// 0 afterwards.
	/// </summary>
	internal static std.IndexValue* ClearCount(std.IndexValue* a)
	{
		*(int*)a = 0;
		return a;
	}
	/// <summary>
	/// Returns the node address reinterpreted as a String pointer, so the caller reads a String
	/// stored at the very start of the node. The table argument is ignored and only selects the
	/// overload. The nine overloads below use the same rule for their own node kinds.
	/// </summary>
	internal static MelsaRen.String* ToStringPtr(google.IntTable* a, std.BucketNode* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.FloatTable* a, std.ChainNode* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.StringTable* a, std.PairNode* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.VectorTable* a, std.LinkNode* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.ColorTable* a, std.RecordNode* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.RefTable* a, std.TreeNode2* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.HandleTable* a, std.QueueNode* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.IndexTable* a, std.ListNode* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.StyleTable* a, std.CellNode* v)
	{
		return (MelsaRen.String*)v;
	}
	internal static MelsaRen.String* ToStringPtr(google.NodeTable* a, std.ArrayNode* v)
	{
		return (MelsaRen.String*)v;
	}
	/// <summary>
	/// Key lookup: reinterprets the selector as a table and passes the output cursor b and the key
	/// to the helper, which fills b. The same b is returned, so a caller can use the lookup inline.
	/// </summary>
	internal static google.IntTableCursor* GetValueByKey(google.IntSelector* a, google.IntTableCursor* b, MelsaRen.String* key)
	{
		acjv((google.IntTable*)a, b, key);
		return b;
	}
	/// <summary>
	/// Keyless variant of the lookup above. It hands only the output cursor to the helper and
	/// returns b.
	/// </summary>
	internal static google.IntTableCursor* GetValue(google.IntSelector* a, google.IntTableCursor* b)
	{
		acjy((google.IntTable*)a, b);
		return b;
	}
	/// <summary>
	/// The same keyed and keyless pair pattern repeats for each table kind down to GetCpx. Each
	/// pair differs only in the selector, table and cursor types and in which helper fills the
	/// cursor.
	/// </summary>
	internal static google.FloatCursor* GetValueByKeyCqf(google.FloatSelector* a, google.FloatCursor* b, MelsaRen.String* key)
	{
		ackb((google.FloatTable*)a, b, key);
		return b;
	}
	internal static google.FloatCursor* GetValueCqf(google.FloatSelector* a, google.FloatCursor* b)
	{
		acke((google.FloatTable*)a, b);
		return b;
	}
	internal static google.StringCursor* GetValueByKeyCqe(google.PairSelector* a, google.StringCursor* b, MelsaRen.String* key)
	{
		ackh((google.StringTable*)a, b, key);
		return b;
	}
	internal static google.StringCursor* GetValueCqe(google.PairSelector* a, google.StringCursor* b)
	{
		ackk((google.StringTable*)a, b);
		return b;
	}
	/// <summary>
	/// Keyed lookup whose helper works on the table reinterpreted from a. The result is written
	/// through b and returned.
	/// </summary>
	internal static google.xo* GetXoByKey(google.xc* a, google.xo* b, MelsaRen.String* key)
	{
		vzi((google.xf*)a, b, key);
		return b;
	}
	internal static google.xo* GetXo(google.xc* a, google.xo* b)
	{
		vzl((google.xf*)a, b);
		return b;
	}
	internal static google.cpv* GetCpvByKey(google.SlotSelector* a, google.cpv* b, MelsaRen.String* key)
	{
		adbt((google.BoolTable*)a, b, key);
		return b;
	}
	internal static google.cpv* GetCpv(google.SlotSelector* a, google.cpv* b)
	{
		adbu((google.BoolTable*)a, b);
		return b;
	}
	internal static google.VectorCursor* GetCqdByKey(google.LinkSelector* a, google.VectorCursor* b, MelsaRen.String* key)
	{
		ackp((google.VectorTable*)a, b, key);
		return b;
	}
	internal static google.VectorCursor* GetCqd(google.LinkSelector* a, google.VectorCursor* b)
	{
		acks((google.VectorTable*)a, b);
		return b;
	}
	internal static google.ColorCursor* GetCqcByKey(google.RecordSelector* a, google.ColorCursor* b, MelsaRen.String* key)
	{
		ackv((google.ColorTable*)a, b, key);
		return b;
	}
	internal static google.ColorCursor* GetCqc(google.RecordSelector* a, google.ColorCursor* b)
	{
		acky((google.ColorTable*)a, b);
		return b;
	}
	internal static google.RefCursor* GetCqbByKey(google.TreeSelector* a, google.RefCursor* b, MelsaRen.String* key)
	{
		aclb((google.RefTable*)a, b, key);
		return b;
	}
	internal static google.RefCursor* GetCqb(google.TreeSelector* a, google.RefCursor* b)
	{
		acle((google.RefTable*)a, b);
		return b;
	}
	internal static google.HandleCursor* GetCqaByKey(google.QueueSelector* a, google.HandleCursor* b, MelsaRen.String* key)
	{
		aclh((google.HandleTable*)a, b, key);
		return b;
	}
	internal static google.HandleCursor* GetCqa(google.QueueSelector* a, google.HandleCursor* b)
	{
		aclk((google.HandleTable*)a, b);
		return b;
	}
	internal static google.cpw* GetCpwByKey(google.StackSelector* a, google.cpw* b, MelsaRen.String* key)
	{
		adct((google.BufferTable*)a, b, key);
		return b;
	}
	internal static google.cpw* GetCpw(google.StackSelector* a, google.cpw* b)
	{
		adcu((google.BufferTable*)a, b);
		return b;
	}
	internal static google.IndexCursor* GetCpzByKey(google.ListSelector* a, google.IndexCursor* b, MelsaRen.String* key)
	{
		aclp((google.IndexTable*)a, b, key);
		return b;
	}
	internal static google.IndexCursor* GetCpz(google.ListSelector* a, google.IndexCursor* b)
	{
		acls((google.IndexTable*)a, b);
		return b;
	}
	internal static google.StyleCursor* GetCpyByKey(google.CellSelector* a, google.StyleCursor* b, MelsaRen.String* key)
	{
		aclv((google.StyleTable*)a, b, key);
		return b;
	}
	internal static google.StyleCursor* GetCpy(google.CellSelector* a, google.StyleCursor* b)
	{
		acly((google.StyleTable*)a, b);
		return b;
	}
	internal static google.NodeCursor* GetCpxByKey(google.ArraySelector* a, google.NodeCursor* b, MelsaRen.String* key)
	{
		acmb((google.NodeTable*)a, b, key);
		return b;
	}
	internal static google.NodeCursor* GetCpx(google.ArraySelector* a, google.NodeCursor* b)
	{
		acme((google.NodeTable*)a, b);
		return b;
	}
	/// <summary>
	/// Returns a fixed upper bound and ignores the index argument. MaxSizeClg returns the identical
	/// constant, so both size limits match.
	/// </summary>
	internal static ulong MaxSize(google.IntIndex* a)
	{
		return 2305843009213693951UL;
	}
	/// <summary>
	/// Delegates the membership test for the iterator to abtq. The U1 attribute marshals the result
	/// as a one-byte boolean for native callers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool Contains(google.IntIndex* a, google.cqh* it)
	{
		return abtq(a, it);
	}
	/// <summary>
	/// Copy assignment: reinterprets both selectors as tables and lets the helper copy other into
	/// a. It returns a, the destination, and never returns the source. The CopyAssign overloads
	/// that follow differ only in types and helper.
	/// </summary>
	internal static google.IntSelector* CopyAssign(google.IntSelector* a, google.IntSelector* other)
	{
		adbd((google.IntTable*)a, (google.IntTable*)other);
		return a;
	}
	internal static google.FloatSelector* CopyAssignCmf(google.FloatSelector* a, google.FloatSelector* other)
	{
		adbj((google.FloatTable*)a, (google.FloatTable*)other);
		return a;
	}
	internal static google.PairSelector* CopyAssignCmg(google.PairSelector* a, google.PairSelector* other)
	{
		adbp((google.StringTable*)a, (google.StringTable*)other);
		return a;
	}
	internal static google.LinkSelector* CopyAssignCmi(google.LinkSelector* a, google.LinkSelector* other)
	{
		adbx((google.VectorTable*)a, (google.VectorTable*)other);
		return a;
	}
	internal static google.RecordSelector* CopyAssignCmj(google.RecordSelector* a, google.RecordSelector* other)
	{
		adcd((google.ColorTable*)a, (google.ColorTable*)other);
		return a;
	}
	internal static google.TreeSelector* CopyAssignCmk(google.TreeSelector* a, google.TreeSelector* other)
	{
		adcj((google.RefTable*)a, (google.RefTable*)other);
		return a;
	}
	internal static google.QueueSelector* CopyAssignCml(google.QueueSelector* a, google.QueueSelector* other)
	{
		adcp((google.HandleTable*)a, (google.HandleTable*)other);
		return a;
	}
	internal static google.ListSelector* CopyAssignCmn(google.ListSelector* a, google.ListSelector* other)
	{
		adcx((google.IndexTable*)a, (google.IndexTable*)other);
		return a;
	}
	internal static google.CellSelector* CopyAssignCmo(google.CellSelector* a, google.CellSelector* other)
	{
		addd((google.StyleTable*)a, (google.StyleTable*)other);
		return a;
	}
	internal static google.ArraySelector* CopyAssignCmp(google.ArraySelector* a, google.ArraySelector* other)
	{
		addj((google.NodeTable*)a, (google.NodeTable*)other);
		return a;
	}
	/// <summary>
	/// Removes the entry for key from the table that the selector stands for. The result of the
	/// removal is not reported back to the caller.
	/// </summary>
	internal static void RemoveKey(google.IntSelector* a, MelsaRen.String* key)
	{
		adfm((google.IntTable*)a, key);
	}
	/// <summary>
	/// Returns its argument unchanged. The Self overloads that follow behave the same way for their
	/// own heap types.
	/// </summary>
	internal static google.IntHeap* Self(google.IntHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCmf(google.FloatSelector* a, MelsaRen.String* key)
	{
		adft((google.FloatTable*)a, key);
	}
	internal static google.VectorHeap* SelfCok(google.VectorHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCmg(google.PairSelector* a, MelsaRen.String* key)
	{
		adga((google.StringTable*)a, key);
	}
	internal static google.PairHeap* SelfCon(google.PairHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCmi(google.LinkSelector* a, MelsaRen.String* key)
	{
		adgk((google.VectorTable*)a, key);
	}
	internal static google.LinkHeap* SelfCot(google.LinkHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCmj(google.RecordSelector* a, MelsaRen.String* key)
	{
		adgr((google.ColorTable*)a, key);
	}
	internal static google.RecordHeap* SelfCov(google.RecordHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCmk(google.TreeSelector* a, MelsaRen.String* key)
	{
		adgy((google.RefTable*)a, key);
	}
	internal static google.TreeHeap* SelfCox(google.TreeHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCml(google.QueueSelector* a, MelsaRen.String* key)
	{
		adhf((google.HandleTable*)a, key);
	}
	internal static google.QueueHeap* SelfCoz(google.QueueHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCmn(google.ListSelector* a, MelsaRen.String* key)
	{
		adhp((google.IndexTable*)a, key);
	}
	internal static google.ListHeap* SelfCpe(google.ListHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCmo(google.CellSelector* a, MelsaRen.String* key)
	{
		adhw((google.StyleTable*)a, key);
	}
	internal static google.CellHeap* SelfCpg(google.CellHeap* a)
	{
		return a;
	}
	internal static void RemoveKeyCmp(google.ArraySelector* a, MelsaRen.String* key)
	{
		adid((google.NodeTable*)a, key);
	}
	internal static google.ArrayHeap* SelfCpi(google.ArrayHeap* a)
	{
		return a;
	}
	/// <summary>
	/// Has an empty body. The caller string and the index are both ignored, so calling it has no
	/// effect.
	/// </summary>
	internal static void OnCaller(google.IntIndex* a, sbyte* caller)
	{
	}
	/// <summary>
	/// Returns the same constant bound as MaxSize and ignores its argument.
	/// </summary>
	internal static ulong MaxSizeClg(google.clg* a)
	{
		return 2305843009213693951UL;
	}
	/// <summary>
	/// Forwards the caller's capacity hint to the table helper without changing it. The Reserve
	/// overloads that follow do the same for their own tables.
	/// </summary>
	internal static void Reserve(google.IntSelector* a, ulong hint)
	{
		adkc((google.IntTable*)a, hint);
	}
	/// <summary>
	/// Has the helper fill the iterator buffer b for the table behind the selector, then returns b.
	/// The later GetIterator overloads follow this same shape.
	/// </summary>
	internal static google.cni* GetIterator(google.IntSelector* a, google.cni* b)
	{
		adkf((google.IntTable*)a, b);
		return b;
	}
	internal static void ReserveCmf(google.FloatSelector* a, ulong hint)
	{
		adki((google.FloatTable*)a, hint);
	}
	internal static google.cng* GetIteratorCmf(google.FloatSelector* a, google.cng* b)
	{
		adkl((google.FloatTable*)a, b);
		return b;
	}
	internal static void ReserveCmg(google.PairSelector* a, ulong hint)
	{
		adko((google.StringTable*)a, hint);
	}
	internal static google.cne* GetIteratorCmg(google.PairSelector* a, google.cne* b)
	{
		adkr((google.StringTable*)a, b);
		return b;
	}
	internal static void ReserveCmi(google.LinkSelector* a, ulong hint)
	{
		adla((google.VectorTable*)a, hint);
	}
	internal static google.cnc* GetIteratorCmi(google.LinkSelector* a, google.cnc* b)
	{
		adld((google.VectorTable*)a, b);
		return b;
	}
	internal static void ReserveCmj(google.RecordSelector* a, ulong hint)
	{
		adlg((google.ColorTable*)a, hint);
	}
	internal static google.cna* GetIteratorCmj(google.RecordSelector* a, google.cna* b)
	{
		adlj((google.ColorTable*)a, b);
		return b;
	}
	internal static void ReserveCmk(google.TreeSelector* a, ulong hint)
	{
		adlm((google.RefTable*)a, hint);
	}
	internal static google.cmy* GetIteratorCmk(google.TreeSelector* a, google.cmy* b)
	{
		adlp((google.RefTable*)a, b);
		return b;
	}
	internal static void ReserveCml(google.QueueSelector* a, ulong hint)
	{
		adls((google.HandleTable*)a, hint);
	}
	internal static google.cmw* GetIteratorCml(google.QueueSelector* a, google.cmw* b)
	{
		adlv((google.HandleTable*)a, b);
		return b;
	}
	internal static void ReserveCmn(google.ListSelector* a, ulong hint)
	{
		adme((google.IndexTable*)a, hint);
	}
	internal static google.cmu* GetIteratorCmn(google.ListSelector* a, google.cmu* b)
	{
		admh((google.IndexTable*)a, b);
		return b;
	}
	internal static void ReserveCmo(google.CellSelector* a, ulong hint)
	{
		admk((google.StyleTable*)a, hint);
	}
	internal static google.cms* GetIteratorCmo(google.CellSelector* a, google.cms* b)
	{
		admn((google.StyleTable*)a, b);
		return b;
	}
	internal static void ReserveCmp(google.ArraySelector* a, ulong hint)
	{
		admq((google.NodeTable*)a, hint);
	}
	internal static google.cmq* GetIteratorCmp(google.ArraySelector* a, google.cmq* b)
	{
		admt((google.NodeTable*)a, b);
		return b;
	}

	/// <summary>
	/// Marked SpecialName, this assignment writes no fields and simply returns the destination a.
	/// After the call, a holds exactly what it held before, and other is not read. The Assign
	/// overloads through the end of this group match this.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.IntTable.ValInfo* Assign(google.IntTable.ValInfo* a, google.IntTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.IntTable.cnl* Assign(google.IntTable.cnl* a, google.IntTable.cnl* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.FloatTable.ValInfo* Assign(google.FloatTable.ValInfo* a, google.FloatTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.FloatTable.cnn* Assign(google.FloatTable.cnn* a, google.FloatTable.cnn* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.StringTable.ValInfo* Assign(google.StringTable.ValInfo* a, google.StringTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.StringTable.cnp* Assign(google.StringTable.cnp* a, google.StringTable.cnp* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.BoolTable.ValInfo* Assign(google.BoolTable.ValInfo* a, google.BoolTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.BoolTable.cnr* Assign(google.BoolTable.cnr* a, google.BoolTable.cnr* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.VectorTable.ValInfo* Assign(google.VectorTable.ValInfo* a, google.VectorTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.VectorTable.cnt* Assign(google.VectorTable.cnt* a, google.VectorTable.cnt* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.ColorTable.ValInfo* Assign(google.ColorTable.ValInfo* a, google.ColorTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.ColorTable.cnv* Assign(google.ColorTable.cnv* a, google.ColorTable.cnv* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.RefTable.ValInfo* Assign(google.RefTable.ValInfo* a, google.RefTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.RefTable.cnx* Assign(google.RefTable.cnx* a, google.RefTable.cnx* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.HandleTable.ValInfo* Assign(google.HandleTable.ValInfo* a, google.HandleTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.HandleTable.cnz* Assign(google.HandleTable.cnz* a, google.HandleTable.cnz* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.BufferTable.ValInfo* Assign(google.BufferTable.ValInfo* a, google.BufferTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.BufferTable.cob* Assign(google.BufferTable.cob* a, google.BufferTable.cob* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.IndexTable.ValInfo* Assign(google.IndexTable.ValInfo* a, google.IndexTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.IndexTable.cod* Assign(google.IndexTable.cod* a, google.IndexTable.cod* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.StyleTable.ValInfo* Assign(google.StyleTable.ValInfo* a, google.StyleTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.StyleTable.cof* Assign(google.StyleTable.cof* a, google.StyleTable.cof* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.NodeTable.ValInfo* Assign(google.NodeTable.ValInfo* a, google.NodeTable.ValInfo* other)
	{
		return a;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static google.NodeTable.coh* Assign(google.NodeTable.coh* a, google.NodeTable.coh* other)
	{
		return a;
	}

	/// <summary>
	/// Returns b as it is; the allocator a is neither read nor stored. The same holds for each
	/// InitValInfo overload below.
	/// </summary>
	internal static google.IntTable.ValInfo* InitValInfo(google.IntTable.ValInfo* b, google.IntTable.cnl* a)
	{
		return b;
	}

	/// <summary>
	/// Returns b unchanged; the heap a is not read. Later InitAllocator overloads do the same.
	/// </summary>
	internal static google.IntTable.cnl* InitAllocator(google.IntTable.cnl* b, google.IntHeap* a)
	{
		return b;
	}

	/// <summary>
	/// Allocates room for n nodes of 40 bytes each. The hint is ignored and the memory comes
	/// straight from malloc without being initialized, so the caller must set every field. For
	/// example, n = 3 requests 120 bytes.
	/// </summary>
	internal static std.BucketNode* Allocate(google.IntHeap* a, ulong n, std.BucketNode* hint)
	{
		return (std.BucketNode*)malloc(n * 40UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.IntHeap* Assign(google.IntHeap* a, google.IntHeap* other)
	{
		return a;
	}

	internal static google.FloatTable.ValInfo* InitValInfo(google.FloatTable.ValInfo* b, google.FloatTable.cnn* a)
	{
		return b;
	}

	internal static google.FloatTable.cnn* InitAllocator(google.FloatTable.cnn* b, google.VectorHeap* a)
	{
		return b;
	}

	/// <summary>
	/// Allocates n nodes of 72 bytes each, ignoring the hint. For example, n = 2 requests 144
	/// bytes.
	/// </summary>
	internal static std.ChainNode* Allocate(google.VectorHeap* a, ulong n, std.ChainNode* hint)
	{
		return (std.ChainNode*)malloc(n * 72UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.VectorHeap* Assign(google.VectorHeap* a, google.VectorHeap* other)
	{
		return a;
	}

	internal static google.StringTable.ValInfo* InitValInfo(google.StringTable.ValInfo* b, google.StringTable.cnp* a)
	{
		return b;
	}

	internal static google.StringTable.cnp* InitAllocator(google.StringTable.cnp* b, google.PairHeap* a)
	{
		return b;
	}

	/// <summary>
	/// Allocates 72 bytes per node, so n = 4 requests 288 bytes. The hint is unused.
	/// </summary>
	internal static std.PairNode* Allocate(google.PairHeap* a, ulong n, std.PairNode* hint)
	{
		return (std.PairNode*)malloc(n * 72UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.PairHeap* Assign(google.PairHeap* a, google.PairHeap* other)
	{
		return a;
	}
	/// <summary>
	/// Key equality for this table delegates entirely to the native StringEquals. The table
	/// argument c only selects the overload.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool KeyEquals(google.BoolTable* c, MelsaRen.String* a, MelsaRen.String* b)
	{
		return StringEquals(a, b);
	}

	/// <summary>
	/// Returns wjg's result for the key and ignores the table argument. For lookups to work, keys
	/// that KeyEquals reports as equal must produce the same value here.
	/// </summary>
	internal static ulong KeyHash(google.BoolTable* a, MelsaRen.String* v)
	{
		return wjg(v);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.SlotHeap* Assign(google.SlotHeap* a, google.SlotHeap* other)
	{
		return a;
	}

	internal static google.VectorTable.ValInfo* InitValInfo(google.VectorTable.ValInfo* b, google.VectorTable.cnt* a)
	{
		return b;
	}

	internal static google.VectorTable.cnt* InitAllocator(google.VectorTable.cnt* b, google.LinkHeap* a)
	{
		return b;
	}

	/// <summary>
	/// Allocates 40 bytes per node, so n = 5 requests 200 bytes. The hint is ignored.
	/// </summary>
	internal static std.LinkNode* Allocate(google.LinkHeap* a, ulong n, std.LinkNode* hint)
	{
		return (std.LinkNode*)malloc(n * 40UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.LinkHeap* Assign(google.LinkHeap* a, google.LinkHeap* other)
	{
		return a;
	}

	internal static google.ColorTable.ValInfo* InitValInfo(google.ColorTable.ValInfo* b, google.ColorTable.cnv* a)
	{
		return b;
	}

	internal static google.ColorTable.cnv* InitAllocator(google.ColorTable.cnv* b, google.RecordHeap* a)
	{
		return b;
	}

	/// <summary>
	/// Allocates 64 bytes per node, so n = 2 requests 128 bytes. The memory is uninitialized.
	/// </summary>
	internal static std.RecordNode* Allocate(google.RecordHeap* a, ulong n, std.RecordNode* hint)
	{
		return (std.RecordNode*)malloc(n * 64UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.RecordHeap* Assign(google.RecordHeap* a, google.RecordHeap* other)
	{
		return a;
	}

	internal static google.RefTable.ValInfo* InitValInfo(google.RefTable.ValInfo* b, google.RefTable.cnx* a)
	{
		return b;
	}

	internal static google.RefTable.cnx* InitAllocator(google.RefTable.cnx* b, google.TreeHeap* a)
	{
		return b;
	}

	/// <summary>
	/// Allocates 64 bytes per node, so n = 3 requests 192 bytes. The hint is ignored.
	/// </summary>
	internal static std.TreeNode2* Allocate(google.TreeHeap* a, ulong n, std.TreeNode2* hint)
	{
		return (std.TreeNode2*)malloc(n * 64UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.TreeHeap* Assign(google.TreeHeap* a, google.TreeHeap* other)
	{
		return a;
	}

	internal static google.HandleTable.ValInfo* InitValInfo(google.HandleTable.ValInfo* b, google.HandleTable.cnz* a)
	{
		return b;
	}

	internal static google.HandleTable.cnz* InitAllocator(google.HandleTable.cnz* b, google.QueueHeap* a)
	{
		return b;
	}

	/// <summary>
	/// Allocates 56 bytes per node, so n = 2 requests 112 bytes. The memory is uninitialized.
	/// </summary>
	internal static std.QueueNode* Allocate(google.QueueHeap* a, ulong n, std.QueueNode* hint)
	{
		return (std.QueueNode*)malloc(n * 56UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.QueueHeap* Assign(google.QueueHeap* a, google.QueueHeap* other)
	{
		return a;
	}
	/// <summary>
	/// Same delegation to StringEquals as KeyEquals, applied to the other table kind.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool KeyEqualsCoa(google.BufferTable* c, MelsaRen.String* a, MelsaRen.String* b)
	{
		return StringEquals(a, b);
	}

	/// <summary>
	/// Returns wjg's result for the key, exactly as KeyHash does, so both table kinds get matching
	/// values for the same string.
	/// </summary>
	internal static ulong KeyHashCoa(google.BufferTable* a, MelsaRen.String* v)
	{
		return wjg(v);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.StackHeap* Assign(google.StackHeap* a, google.StackHeap* other)
	{
		return a;
	}

	internal static google.IndexTable.ValInfo* InitValInfo(google.IndexTable.ValInfo* b, google.IndexTable.cod* a)
	{
		return b;
	}

	internal static google.IndexTable.cod* InitAllocator(google.IndexTable.cod* b, google.ListHeap* a)
	{
		return b;
	}

	/// <summary>
	/// Allocates 48 bytes per node, so n = 3 requests 144 bytes. The hint is ignored.
	/// </summary>
	internal static std.ListNode* Allocate(google.ListHeap* a, ulong n, std.ListNode* hint)
	{
		return (std.ListNode*)malloc(n * 48UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.ListHeap* Assign(google.ListHeap* a, google.ListHeap* other)
	{
		return a;
	}

	internal static google.StyleTable.ValInfo* InitValInfo(google.StyleTable.ValInfo* b, google.StyleTable.cof* a)
	{
		return b;
	}

	internal static google.StyleTable.cof* InitAllocator(google.StyleTable.cof* b, google.CellHeap* a)
	{
		return b;
	}

	internal static std.CellNode* Allocate(google.CellHeap* a, ulong n, std.CellNode* hint)
	{
		// Allocates 40 bytes per node, so n = 10 requests 400 bytes.
		return (std.CellNode*)malloc(n * 40UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.CellHeap* Assign(google.CellHeap* a, google.CellHeap* other)
	{
		return a;
	}

	internal static google.NodeTable.ValInfo* InitValInfo(google.NodeTable.ValInfo* b, google.NodeTable.coh* a)
	{
		return b;
	}

	internal static google.NodeTable.coh* InitAllocator(google.NodeTable.coh* b, google.ArrayHeap* a)
	{
		return b;
	}

	internal static std.ArrayNode* Allocate(google.ArrayHeap* a, ulong n, std.ArrayNode* hint)
	{
		// Allocates 48 bytes per node, so n = 2 requests 96 bytes.
		return (std.ArrayNode*)malloc(n * 48UL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static google.ArrayHeap* Assign(google.ArrayHeap* a, google.ArrayHeap* other)
	{
		return a;
	}
	/// <summary>
	/// Compares keys through StringEquals. The key-info pointer c only picks the overload and is
	/// not read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool KeyInfoEquals(google.BoolTable.KeyInfo* c, MelsaRen.String* a, MelsaRen.String* b)
	{
		return StringEquals(a, b);
	}

	/// <summary>
	/// Allocates 40 bytes per node for this heap, so n = 4 requests 160 bytes.
	/// </summary>
	internal static std.SlotNode* Allocate(google.SlotHeap* a, ulong n, std.SlotNode* hint)
	{
		return (std.SlotNode*)malloc(n * 40UL);
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool KeyInfoEqualsCoa(google.BufferTable.KeyInfo* c, MelsaRen.String* a, MelsaRen.String* b)
	{
		// Compares keys through StringEquals, the same way KeyInfoEquals does, for the other
		// table's key info.
		return StringEquals(a, b);
	}

	internal static std.StackNode* Allocate(google.StackHeap* a, ulong n, std.StackNode* hint)
	{
		// Allocates 48 bytes per node, so n = 1 requests 48 bytes.
		return (std.StackNode*)malloc(n * 48UL);
	}

	/// <summary>
	/// Returns a and reads nothing from other, so no field is transferred. The Copy overloads below
	/// share this body.
	/// </summary>
	internal static google.IntTable.ValInfo* Copy(google.IntTable.ValInfo* a, google.IntTable.ValInfo* other)
	{
		return a;
	}

	internal static google.IntTable.cnl* Copy(google.IntTable.cnl* a, google.IntTable.cnl* other)
	{
		return a;
	}

	internal static google.FloatTable.ValInfo* Copy(google.FloatTable.ValInfo* a, google.FloatTable.ValInfo* other)
	{
		return a;
	}

	internal static google.FloatTable.cnn* Copy(google.FloatTable.cnn* a, google.FloatTable.cnn* other)
	{
		return a;
	}

	internal static google.StringTable.ValInfo* Copy(google.StringTable.ValInfo* a, google.StringTable.ValInfo* other)
	{
		return a;
	}

	internal static google.StringTable.cnp* Copy(google.StringTable.cnp* a, google.StringTable.cnp* other)
	{
		return a;
	}

	internal static google.VectorTable.ValInfo* Copy(google.VectorTable.ValInfo* a, google.VectorTable.ValInfo* other)
	{
		return a;
	}

	internal static google.VectorTable.cnt* Copy(google.VectorTable.cnt* a, google.VectorTable.cnt* other)
	{
		return a;
	}

	internal static google.ColorTable.ValInfo* Copy(google.ColorTable.ValInfo* a, google.ColorTable.ValInfo* other)
	{
		return a;
	}

	internal static google.ColorTable.cnv* Copy(google.ColorTable.cnv* a, google.ColorTable.cnv* other)
	{
		return a;
	}

	internal static google.RefTable.ValInfo* Copy(google.RefTable.ValInfo* a, google.RefTable.ValInfo* other)
	{
		return a;
	}

	internal static google.RefTable.cnx* Copy(google.RefTable.cnx* a, google.RefTable.cnx* other)
	{
		return a;
	}

	internal static google.HandleTable.ValInfo* Copy(google.HandleTable.ValInfo* a, google.HandleTable.ValInfo* other)
	{
		return a;
	}

	internal static google.HandleTable.cnz* Copy(google.HandleTable.cnz* a, google.HandleTable.cnz* other)
	{
		return a;
	}

	internal static google.IndexTable.ValInfo* Copy(google.IndexTable.ValInfo* a, google.IndexTable.ValInfo* other)
	{
		return a;
	}

	internal static google.IndexTable.cod* Copy(google.IndexTable.cod* a, google.IndexTable.cod* other)
	{
		return a;
	}

	internal static google.StyleTable.ValInfo* Copy(google.StyleTable.ValInfo* a, google.StyleTable.ValInfo* other)
	{
		return a;
	}

	internal static google.StyleTable.cof* Copy(google.StyleTable.cof* a, google.StyleTable.cof* other)
	{
		return a;
	}

	internal static google.NodeTable.ValInfo* Copy(google.NodeTable.ValInfo* a, google.NodeTable.ValInfo* other)
	{
		return a;
	}

	internal static google.NodeTable.coh* Copy(google.NodeTable.coh* a, google.NodeTable.coh* other)
	{
		return a;
	}
	/// <summary>
	/// Returns the property name for BufferRef values from actb. The forThisType pointer is never
	/// dereferenced and only selects the overload, so passing null is fine.
	/// </summary>
	internal static MelsaRen.String* GetPropertyHd(MultiTypeProperties* a, BufferRef* forThisType)
	{
		return actb(a);
	}
	/// <summary>
	/// Returns the name for ColorRGBA values from actc. As with the other overloads, the typed
	/// argument is only used to pick this overload.
	/// </summary>
	internal static MelsaRen.String* GetPropertyColor(MultiTypeProperties* a, ColorRGBA* forThisType)
	{
		return actc(a);
	}
	internal static MelsaRen.String* GetPropertyHc(MultiTypeProperties* a, CoordBlock* forThisType)
	{
		return acta(a);
	}
	internal static MelsaRen.String* GetPropertyBdn(MultiTypeProperties* a, BdnRecord* forThisType)
	{
		return adpu(a);
	}
	internal static MelsaRen.String* GetPropertyClo(MultiTypeProperties* a, ObjectRef* forThisType)
	{
		return adpv(a);
	}
	internal static MelsaRen.String* GetPropertyString(MultiTypeProperties* a, MelsaRen.String* forThisType)
	{
		return acsz(a);
	}
	internal static MelsaRen.String* GetPropertyBool(MultiTypeProperties* a, bool* forThisType)
	{
		return adpw(a);
	}
	internal static MelsaRen.String* GetPropertyLr(MultiTypeProperties* a, ValueRef* forThisType)
	{
		return actd(a);
	}
	internal static MelsaRen.String* GetPropertyLs(MultiTypeProperties* a, ls* forThisType)
	{
		return acte(a);
	}
	/// <summary>
	/// Uses a pointer to an IMesh pointer only for overload selection and returns adpy's name.
	/// Neither level of the pointer is read.
	/// </summary>
	internal static MelsaRen.String* GetPropertyMesh(MultiTypeProperties* a, IMesh** forThisType)
	{
		return adpy(a);
	}
	/// <summary>
	/// Returns its argument unchanged. The Identity overloads that follow do the same for their own
	/// types.
	/// </summary>
	internal static google.ckc* IdentityCkc(google.ckc* _Arg)
	{
		return _Arg;
	}

	internal static std.IndexValue* IdentityCju(std.IndexValue* _Arg)
	{
		return _Arg;
	}

	internal static IMesh** IdentityMesh(IMesh** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Inserts a mesh pointer under key into the table in the same two steps as AddEntryWithKey: a
	/// count-of-one helper call, then the insert with the key given twice. It takes the table
	/// directly with no selector cast and returns b.
	/// </summary>
	internal static std.cpk* InsertMesh(google.IntTable* a, std.cpk* b, MelsaRen.String* key, IMesh** c)
	{
		admw(a, 1UL);
		adyl(a, b, key, key, c);
		return b;
	}

	internal static ls* IdentityLs(ls* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same two-step insert as InsertMesh, this time for the FloatTable, with the result placed in
	/// b.
	/// </summary>
	internal static std.cpl* InsertLs(google.FloatTable* a, std.cpl* b, MelsaRen.String* key, ls* c)
	{
		adna(a, 1UL);
		adym(a, b, key, key, c);
		return b;
	}
}
#pragma warning restore 8500
#pragma warning restore 1591
