/*
 * These are static Module1 helpers in two groups. Many are thin pointer wrappers: they return an
 * argument unchanged, return one of two arguments, return a fixed size limit, null, true or false,
 * or read one pointer type as another at the same address. Others forward to routines such as
 * aeib, aejz, aexb and aeyp, which do the table work. The memory helpers pair my_malloc and
 * my_realloc with my_free, and malloc with free. The managed part filters ray-cast hits, reads x,
 * y and z values from XML into a Vec3 that defaults to -1, writes menu text into a StringBuilder,
 * and shows a small WinForms prompt that the double and integer readers build on.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MelsaRen;
using ObjectPartInfo = VelneBex.ObjectPartInfo;
using Ray = VelneBex.Ray;
using Vec3 = VelneBex.Vec3;
using Viewer = VelneBex.Viewer;
using ViewerObject = VelneBex.ViewerObject;

internal partial class Module1
{
    /// <summary>
    /// The body is empty, so neither a nor caller is read and nothing is released.
    /// </summary>
    internal static unsafe void ReleaseCnw(google.RefTable* a, sbyte* caller)
    {
    }

    /// <summary>
    /// Returns the same fixed constant whatever a points to; a is never dereferenced, so a null a
    /// is accepted.
    /// </summary>
    internal static unsafe ulong GetCoxSizeLimit(google.TreeHeap* a)
    {
        return 288230376151711743ul;
    }

    internal static unsafe void ReleaseCny(google.HandleTable* a, sbyte* caller)
    {
    }

    /// <summary>
    /// Returns a fixed constant and does not read a.
    /// </summary>
    internal static unsafe ulong GetCozSizeLimit(google.QueueHeap* a)
    {
        return 329406144173384850ul;
    }

    internal static unsafe void ReleaseCoc(google.IndexTable* a, sbyte* caller)
    {
    }

    /// <summary>
    /// Returns the same constant as GetCpiSizeLimit, and a is not read.
    /// </summary>
    internal static unsafe ulong GetCpeSizeLimit(google.ListHeap* a)
    {
        return 384307168202282325ul;
    }

    internal static unsafe void ReleaseCoe(google.StyleTable* a, sbyte* caller)
    {
    }

    /// <summary>
    /// Returns the same constant as GetBfqSizeLimit and GetAzcSizeLimit, without reading a.
    /// </summary>
    internal static unsafe ulong GetCpgSizeLimit(google.CellHeap* a)
    {
        return 461168601842738790ul;
    }

    internal static unsafe void ReleaseCog(google.NodeTable* a, sbyte* caller)
    {
    }

    internal static unsafe ulong GetCpiSizeLimit(google.ArrayHeap* a)
    {
        return 384307168202282325ul;
    }

    /// <summary>
    /// Returns _Arg unchanged, and null comes back as null; the PassThrough helpers that follow
    /// work the same way.
    /// </summary>
    internal static unsafe google.cni* PassThroughCni(google.cni* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cng* PassThroughCng(google.cng* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cne* PassThroughCne(google.cne* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cnc* PassThroughCnc(google.cnc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cna* PassThroughCna(google.cna* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cmy* PassThroughCmy(google.cmy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cmw* PassThroughCmw(google.cmw* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cmu* PassThroughCmu(google.cmu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cms* PassThroughCms(google.cms* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.cmq* PassThroughCmq(google.cmq* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns false every time without reading a.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool QueryBackupAllowed(BackupManagerInterfaceCallbackInterface* a)
    {
        return false;
    }

    /// <summary>
    /// The body is empty, so out_cancel and out_forbidMatrix4BackupOnly are not written and keep
    /// whatever the caller stored in them before the call.
    /// </summary>
    internal static unsafe void OnBackupQuery(BackupManagerInterfaceCallbackInterface* a, BackupManagerInterface* pIF, bool* out_cancel, bool* out_forbidMatrix4BackupOnly)
    {
    }

    internal static unsafe void OnBackupStarted(BackupManagerInterfaceCallbackInterface* a, BackupManagerInterface* pIF)
    {
    }

    internal static unsafe void OnBackupFinished(BackupManagerInterfaceCallbackInterface* a, BackupManagerInterface* pIF)
    {
    }

    /// <summary>
    /// Reads a as an IntCursor at the same address and lets ync fill b; returning b lets a caller
    /// use the result in the same expression.
    /// </summary>
    internal static unsafe google.IntRangeRef* CopyBlvState(google.blv* a, google.IntRangeRef* b)
    {
        ync((google.IntCursor*)a, b);
        return b;
    }

    /// <summary>
    /// Both pointers are read as IntCursor, and aeib takes other as its second argument; the target
    /// a is returned, not other.
    /// </summary>
    internal static unsafe google.blv* AssignBlvFrom(google.blv* a, google.blv* other)
    {
        aeib((google.IntCursor*)a, (google.IntCursor*)other);
        return a;
    }

    /// <summary>
    /// Returns the first argument b; a has no effect on the result.
    /// </summary>
    internal static unsafe google.IntCursor.ValInfo* SelectValInfo(google.IntCursor.ValInfo* b, google.IntCursor.BlzBma* a)
    {
        return b;
    }

    internal static unsafe google.IntCursor.BlzBma* SelectBma(google.IntCursor.BlzBma* b, google.BmhAllocator* a)
    {
        return b;
    }

    internal static unsafe google.BmhAllocator* PassThroughBmh(google.BmhAllocator* a)
    {
        return a;
    }

    /// <summary>
    /// Forwards key unchanged to aeih on the IntCursor view of a.
    /// </summary>
    internal static unsafe void EraseBlvKey(google.blv* a, String* key)
    {
        aeih((google.IntCursor*)a, key);
    }

    /// <summary>
    /// Returns a and ignores other; ChooseValInfo follows the same rule.
    /// </summary>
    internal static unsafe google.IntCursor.BlzBma* ChooseBma(google.IntCursor.BlzBma* a, google.IntCursor.BlzBma* other)
    {
        return a;
    }

    internal static unsafe google.IntCursor.ValInfo* ChooseValInfo(google.IntCursor.ValInfo* a, google.IntCursor.ValInfo* other)
    {
        return a;
    }

    internal static unsafe google.IntCursor.ValInfo* PassThroughValInfo2(google.IntCursor.ValInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.BmjBuffer* PassThroughBmj(std.BmjBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.BmjBuffer* ForwardBmj(std.BmjBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.IntCursor* PassThroughBlz(google.IntCursor* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.IntCursor.Settings* PassThroughBlzSettings(google.IntCursor.Settings* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.IntCursor.KeyInfo* PassThroughBlzKeyInfo(google.IntCursor.KeyInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.BmjBuffer** PassThroughBmjPtrPtr(std.BmjBuffer** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Swaps only the two pointer values through a temporary; the BmjBuffer objects they point to
    /// are neither moved nor copied.
    /// </summary>
    internal static unsafe void SwapBmjPointers(std.BmjBuffer** _Left, std.BmjBuffer** _Right)
    {
        std.BmjBuffer* temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    /// <summary>
    /// Forwards hint unchanged to aejd; this method does not check it.
    /// </summary>
    internal static unsafe void ReserveBlv(google.blv* a, ulong hint)
    {
        aejd((google.IntCursor*)a, hint);
    }

    /// <summary>
    /// Only p is passed to free; a and count do not change what is released.
    /// </summary>
    internal static unsafe void FreeBmjBuffer(google.BmhAllocator* a, std.BmjBuffer* p, ulong count)
    {
        free((void*)p);
    }

    internal static unsafe void ClearBlv(google.blv* a)
    {
        aejn((google.IntCursor*)a);
    }

    /// <summary>
    /// The same ykg routine also serves CopyBlvToBnu; here the destination is an IntRangeRef.
    /// </summary>
    internal static unsafe google.IntRangeRef* CopyBlvToBnx(google.blv* a, google.IntRangeRef* b)
    {
        ykg((google.IntCursor*)a, b);
        return b;
    }

    /// <summary>
    /// Reads awh as a LookupTableAzc, and aejz writes its result for key into b, which is returned.
    /// </summary>
    internal static unsafe google.bnv* EmplaceAwhEntry(google.awh* a, google.bnv* b, String* key)
    {
        aejz((google.LookupTableAzc*)a, b, key);
        return b;
    }

    internal static unsafe google.bnv* AssignAwhToBnv(google.awh* a, google.bnv* b)
    {
        ykk((google.LookupTableAzc*)a, b);
        return b;
    }

    internal static unsafe google.bmd* PassThroughBmd(google.bmd* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns a fixed constant without reading the allocator.
    /// </summary>
    internal static unsafe ulong GetBfqSizeLimit(google.StringAllocator* a)
    {
        return 461168601842738790ul;
    }

    internal static unsafe ulong GetAzcSizeLimit(google.LookupTableAzc* a)
    {
        return 461168601842738790ul;
    }

    /// <summary>
    /// The body is empty, so nothing is released.
    /// </summary>
    internal static unsafe void ReleaseAzc(google.LookupTableAzc* a, sbyte* caller)
    {
    }

    /// <summary>
    /// The answer comes entirely from ylm, which receives the table and the iterator unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAzcIteratorValid(google.LookupTableAzc* a, google.bnv* it)
    {
        return ylm(a, it);
    }

    /// <summary>
    /// Calls aent with 1 before aeko. aeko receives key in two argument positions, along with the
    /// value pointer c, and writes into b.
    /// </summary>
    internal static unsafe std.bnc* EmplaceAzcEntry(google.LookupTableAzc* a, std.bnc* b, String* key, double* c)
    {
        aent(a, 1ul);
        aeko(a, b, key, key, c);
        return b;
    }

    internal static unsafe double* PassThroughDouble(double* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Follows the same two steps as EmplaceAzcEntry, with a read as a LookupTableAzc.
    /// </summary>
    internal static unsafe std.bnc* EmplaceAwhEntryValue(google.awh* a, std.bnc* b, String* c, double* d)
    {
        aent((google.LookupTableAzc*)a, 1ul);
        aeko((google.LookupTableAzc*)a, b, c, c, d);
        return b;
    }

    /// <summary>
    /// forThisType is not passed on, so the returned name depends only on what aeks gives for a.
    /// </summary>
    internal static unsafe String* GetMultiTypePropertyName(MultiTypeProperties* a, double* forThisType)
    {
        return aeks(a);
    }

    /// <summary>
    /// Both sides are read as LookupTableAzc for aekx, and the target a is returned.
    /// </summary>
    internal static unsafe google.awh* AssignAwh2(google.awh* a, google.awh* other)
    {
        aekx((google.LookupTableAzc*)a, (google.LookupTableAzc*)other);
        return a;
    }

    /// <summary>
    /// Returns v as given; a is not read.
    /// </summary>
    internal static unsafe Akt* SelectAktFromIdentity(google.ayg.Identity* a, Akt* v)
    {
        return v;
    }

    internal static unsafe Akt* SelectAktFromKeyInfo(google.bfa.KeyInfo* a, Akt* v)
    {
        return v;
    }

    internal static unsafe Akt* PassThroughAkt(Akt* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Akt* SelectAktFromBfa(google.bfa* a, Akt* v)
    {
        return v;
    }

    /// <summary>
    /// Returns hash unchanged.
    /// </summary>
    internal static ulong PassThroughHash(ulong hash)
    {
        return hash;
    }

    /// <summary>
    /// The sum makes the result the same for (h1, h2) and (h2, h1). For example, h1 = 5 and h2 = 3
    /// give sum 8, then (8 &gt;&gt; 3) ^ 8 = 1 ^ 8 = 9. Without overflow checking, a sum past
    /// ulong.MaxValue wraps around.
    /// </summary>
    internal static ulong hash_mix_commutative(ulong h1, ulong h2)
    {
        ulong sum = h1 + h2;
        return (sum >> 3) ^ sum;
    }

    /// <summary>
    /// Reads the table as bka and hashes v with aelv; HashAktInBfa uses the same routine, so both
    /// give the same hash for the same table memory and value.
    /// </summary>
    internal static unsafe ulong HashAktInSparseTable(google.sparsehash_internal.bjv* a, Akt* v)
    {
        return aelv((bka*)a, v);
    }

    internal static unsafe ulong HashAktInBfa(google.bfa* a, Akt* v)
    {
        return aelv((bka*)a, v);
    }

    internal static unsafe Akt* SelectAktForIdentity(google.ayg.Identity* a, Akt* v)
    {
        return v;
    }

    internal static unsafe Akt* SelectAktForKeyInfo(google.bfa.KeyInfo* a, Akt* v)
    {
        return v;
    }

    internal static unsafe Akt* SelectAktForBfa(google.bfa* a, Akt* v)
    {
        return v;
    }

    internal static unsafe Akt* PassThroughAktPtr(Akt* _Arg)
    {
        return _Arg;
    }

    internal static unsafe double* PassThroughDoublePtr(double* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.BufferView* PassThroughUx(std.BufferView* a)
    {
        return a;
    }

    /// <summary>
    /// acbn fills b for key on the IntCursor view of a, and b is returned.
    /// </summary>
    internal static unsafe google.IntRange* EmplaceBlvEntry(google.blv* a, google.IntRange* b, String* key)
    {
        acbn((google.IntCursor*)a, b, key);
        return b;
    }

    /// <summary>
    /// Shares ykg with CopyBlvToBnx; only the destination type differs.
    /// </summary>
    internal static unsafe google.IntRange* CopyBlvToBnu(google.blv* a, google.IntRange* b)
    {
        ykg((google.IntCursor*)a, b);
        return b;
    }

    /// <summary>
    /// yng writes into b through the LookupTableAzc view.
    /// </summary>
    internal static unsafe google.bmd* CopyAwhToBmd(google.awh* a, google.bmd* b)
    {
        yng((google.LookupTableAzc*)a, b);
        return b;
    }

    /// <summary>
    /// Uses the same aejz call as EmplaceAwhEntry, with a bmd destination.
    /// </summary>
    internal static unsafe google.bmd* EmplaceAwhBmdEntry(google.awh* a, google.bmd* b, String* key)
    {
        aejz((google.LookupTableAzc*)a, b, key);
        return b;
    }

    /// <summary>
    /// The empty body means the placement form of delete releases nothing at block.
    /// </summary>
    internal static unsafe void @delete(void* block, void* where, ck.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// The result is the negation of StringEquals on the same two pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStringDifferent(String* a, String* str)
    {
        return !StringEquals(a, str);
    }

    /// <summary>
    /// Reads the first pointer-sized field of the alh object.
    /// </summary>
    internal static unsafe sbyte* GetAlhPointer(std.alh* a)
    {
        return *(sbyte**)a;
    }

    /// <summary>
    /// Stores the value at _New_val into _Val and returns the previous one. For example, if *_Val
    /// is p and *_New_val is q, then afterwards *_Val is q and p is returned; *_New_val is left as
    /// it was.
    /// </summary>
    internal static unsafe sbyte* ExchangePointer(sbyte** _Val, sbyte** _New_val)
    {
        sbyte* old = *_Val;
        *_Val = *_New_val;
        return old;
    }

    /// <summary>
    /// The new pointer is stored before the old one goes to ahqb, so the field never holds the
    /// released address. A null old pointer is not passed on.
    /// </summary>
    internal static unsafe void ReplaceAlhPointer(std.alh* a, sbyte* _Ptr)
    {
        sbyte* old = *(sbyte**)a;
        *(sbyte**)a = _Ptr;
        if (old != null)
        {
            ahqb((void*)old);
        }
    }

    /// <summary>
    /// a is not read. _Ptr goes to ahqb without the null test that FreeAlhPointer makes.
    /// </summary>
    internal static unsafe void FreeAyvPointer(std.ayv* a, sbyte* _Ptr)
    {
        ahqb((void*)_Ptr);
    }

    /// <summary>
    /// Reinterprets the pointer with no conversion; ayu and ayv must share their layout at that
    /// address.
    /// </summary>
    internal static unsafe std.ayv* CastAyuToAyv(std.ayu* a)
    {
        return (std.ayv*)a;
    }

    /// <summary>
    /// Passes the stored pointer to ahqb only when it is not null; the field itself is not cleared
    /// here.
    /// </summary>
    internal static unsafe void FreeAlhPointer(std.alh* a)
    {
        sbyte* pointer = *(sbyte**)a;
        if (pointer != null)
        {
            ahqb((void*)pointer);
        }
    }

    /// <summary>
    /// Nulls the first pointer-sized field so that FreeAlhPointer-style checks later see null; tag
    /// is not read.
    /// </summary>
    internal static unsafe std.ayu* ZeroAyu(std.ayu* a, std._Zero_then_variadic_args_t tag)
    {
        *(void**)a = null;
        return a;
    }

    /// <summary>
    /// Nulls the first pointer-sized field and returns the same object.
    /// </summary>
    internal static unsafe std.alh* ZeroAlh(std.alh* a)
    {
        *(void**)a = null;
        return a;
    }

    internal static unsafe google.LookupTableAzc.ValInfo* SelectAzcValInfo(google.LookupTableAzc.ValInfo* b, google.LookupTableAzc.AzcNode* a)
    {
        return b;
    }

    internal static unsafe google.LookupTableAzc.AzcNode* SelectAzdFromBfq(google.LookupTableAzc.AzcNode* b, google.StringAllocator* a)
    {
        return b;
    }

    internal static unsafe google.StringAllocator* PassThroughBfq(google.StringAllocator* a)
    {
        return a;
    }

    /// <summary>
    /// Forwards key to aemz on the LookupTableAzc view.
    /// </summary>
    internal static unsafe void EraseAwhKey(google.awh* a, String* key)
    {
        aemz((google.LookupTableAzc*)a, key);
    }

    /// <summary>
    /// Returns a; other does not affect the result.
    /// </summary>
    internal static unsafe google.LookupTableAzc.AzcNode* ChooseAzd(google.LookupTableAzc.AzcNode* a, google.LookupTableAzc.AzcNode* other)
    {
        return a;
    }

    internal static unsafe google.LookupTableAzc.ValInfo* ChooseAzcValInfo(google.LookupTableAzc.ValInfo* a, google.LookupTableAzc.ValInfo* other)
    {
        return a;
    }

    internal static unsafe google.LookupTableAzc.ValInfo* PassThroughAzcValInfo(google.LookupTableAzc.ValInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.StringBuffer* PassThroughBfs(std.StringBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.StringBuffer* ForwardBfs(std.StringBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.LookupTableAzc* PassThroughAzc(google.LookupTableAzc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.LookupTableAzc.Settings* PassThroughAzcSettings(google.LookupTableAzc.Settings* _Arg)
    {
        return _Arg;
    }

    internal static unsafe google.LookupTableAzc.KeyInfo* PassThroughAzcKeyInfo(google.LookupTableAzc.KeyInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.StringBuffer** PassThroughBfsPtrPtr(std.StringBuffer** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Swaps only the pointer values, in the same way as SwapBmjPointers.
    /// </summary>
    internal static unsafe void SwapBfsPointers(std.StringBuffer** _Left, std.StringBuffer** _Right)
    {
        std.StringBuffer* temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    /// <summary>
    /// Forwards hint unchanged to aenu.
    /// </summary>
    internal static unsafe void ReserveAwh(google.awh* a, ulong hint)
    {
        aenu((google.LookupTableAzc*)a, hint);
    }

    /// <summary>
    /// Uses the same ykk routine as AssignAwhToBnv, with a bmd destination.
    /// </summary>
    internal static unsafe google.bmd* AssignAwhToBmd(google.awh* a, google.bmd* b)
    {
        ykk((google.LookupTableAzc*)a, b);
        return b;
    }

    /// <summary>
    /// Only p reaches free; a and count do not change what is released.
    /// </summary>
    internal static unsafe void FreeBfsBuffer(google.StringAllocator* a, std.StringBuffer* p, ulong count)
    {
        free((void*)p);
    }

    /// <summary>
    /// aeon does the clearing through the LookupTableAzc view.
    /// </summary>
    internal static unsafe void ClearAwh(google.awh* a)
    {
        aeon((google.LookupTableAzc*)a);
    }

    /// <summary>
    /// Negative input is negated, for example -7 gives 7. Negating int.MinValue has no positive
    /// result: without overflow checking it returns int.MinValue itself, and with checking it
    /// throws OverflowException.
    /// </summary>
    internal static int AbsoluteValue(int v)
    {
        if (v < 0)
        {
            return -v;
        }
        return v;
    }

    /// <summary>
    /// Both bounds are inclusive. For example, f1 = 1.0, f2 = 1.05 and fEpsilon = 0.1 give a
    /// difference of -0.05, which is within [-0.1, 0.1], so the result is true. A NaN difference
    /// fails both comparisons and gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isEqual(float f1, float f2, float fEpsilon)
    {
        float difference = f1 - f2;
        return difference >= -fEpsilon && difference <= fEpsilon;
    }

    /// <summary>
    /// The conversion is done by VelneBex.MelsaRenNatives.String_.
    /// </summary>
    internal static unsafe string ConvertNativeString(String* str)
    {
        return VelneBex.MelsaRenNatives.String_(str);
    }

    /// <summary>
    /// Returns the same address, typed as void*.
    /// </summary>
    internal static unsafe void* GetCPlanePointer(CPlane* _It)
    {
        return (void*)_It;
    }

    internal static unsafe CPlane* PassThroughCPlane(CPlane* _Val)
    {
        return _Val;
    }

    internal static unsafe CPlane* ForwardCPlane(CPlane* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reinterprets bku as CPlane at the same address.
    /// </summary>
    internal static unsafe CPlane* CastBkuToCPlane(std.bku* a)
    {
        return (CPlane*)a;
    }

    internal static unsafe std.bku* PassThroughBku(std.bku* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// No memory is allocated: the result is _Where, and size and tag are ignored.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, ck.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Returns a fixed absolute directory path built into the code.
    /// </summary>
    internal static string GetAccuracyTestsPath()
    {
        return "P:\\Accuracy_Tests";
    }

    /// <summary>
    /// Casts the ray and returns the first hit, in the order castRay lists them, whose object is
    /// added to the viewer, has at least one triangle and is not the same reference as
    /// firstViewerObject.
    /// </summary>
    internal static ViewerObject FindFirstVisibleViewerObject(Viewer viewer, Ray ray, ViewerObject firstViewerObject)
    {
        // The distance range passed runs from 0 up to the largest float value.
        List<ObjectPartInfo> hits = viewer.castRay(ray, false, true, false, 0.0, 3.4028234663852886e+38);
        ViewerObject viewerObject = null;
        // If no hit qualifies, the result is null.
        foreach (ObjectPartInfo hit in hits)
        {
            viewerObject = hit.ViewerObject;
            // ReferenceEquals compares object identity, so a different ViewerObject with equal
            // data is still accepted.
            if (viewerObject.IsAddedToViewer && viewerObject.TriangleCount > 0 && !ReferenceEquals(viewerObject, firstViewerObject))
            {
                break;
            }
            // Resetting here means a rejected last hit is not what the loop leaves behind.
            viewerObject = null;
        }
        return viewerObject;
    }

    /// <summary>
    /// Each element named nameOfVec3 overwrites the components it contains, so with several matches
    /// the last one found decides each of those components.
    /// </summary>
    internal static Vec3 ReadVec3FromXml(string pathOfXML, string nameOfVec3)
    {
        // -1 in a component shows that no matching x, y or z value was read for it.
        Vec3 result = new Vec3(-1.0, -1.0, -1.0);
        using (XmlTextReader reader = new XmlTextReader(pathOfXML))
        {
            // A null resolver stops the reader from fetching external resources that the file
            // refers to.
            reader.XmlResolver = null;
            while (reader.Read())
            {
                // MoveToContent skips whitespace, comments and processing instructions, so the
                // name test sees the next element.
                if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == nameOfVec3)
                {
                    // The subtree reader limits the x, y and z search to this element's
                    // descendants.
                    XmlReader subtree = reader.ReadSubtree();
                    if (subtree.ReadToDescendant("x"))
                    {
                        result.x = subtree.ReadElementContentAsDouble();
                    }
                    // ReadToFollowing searches only forward from the current position, so y and z
                    // are found only if they come after x. A non-numeric value makes
                    // ReadElementContentAsDouble throw.
                    if (subtree.ReadToFollowing("y"))
                    {
                        result.y = subtree.ReadElementContentAsDouble();
                    }
                    if (subtree.ReadToFollowing("z"))
                    {
                        result.z = subtree.ReadElementContentAsDouble();
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Finds the Number element equal to toothNumber, then reads x, y and z from the next element
    /// named nameOfVectorOfVec3. Matching Number elements later in the file overwrite the values
    /// again.
    /// </summary>
    internal static Vec3 ReadToothVec3FromXml(string pathOfXML, int toothNumber, string nameOfVectorOfVec3)
    {
        // A component that is not read keeps its default of -1.
        Vec3 result = new Vec3(-1.0, -1.0, -1.0);
        using (XmlTextReader reader = new XmlTextReader(pathOfXML))
        {
            reader.XmlResolver = null;
            while (reader.Read())
            {
                if (reader.MoveToContent() != XmlNodeType.Element)
                {
                    continue;
                }
                // ReadElementContentAsInt moves past the Number element and throws if its content
                // is not an integer. The extra Read then steps one more node before the search for
                // the named vector starts.
                if (reader.Name == "Number" && reader.ReadElementContentAsInt() == toothNumber && reader.Read())
                {
                    bool found = false;
                    // Scans forward to the next element named nameOfVectorOfVec3. The scan is not
                    // limited to this tooth's parent element, so it can reach one that follows a
                    // later Number.
                    while (true)
                    {
                        if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == nameOfVectorOfVec3)
                        {
                            found = true;
                            break;
                        }
                        if (!reader.Read())
                        {
                            break;
                        }
                    }
                    // Reaching the end of the file without that element leaves the result
                    // unchanged. The outer Read then returns false.
                    if (!found)
                    {
                        continue;
                    }
                    // Reading happens inside that element's subtree, so x, y and z are taken only
                    // from that element.
                    XmlReader subtree = reader.ReadSubtree();
                    if (subtree.ReadToDescendant("x"))
                    {
                        result.x = subtree.ReadElementContentAsDouble();
                    }
                    if (subtree.ReadToFollowing("y"))
                    {
                        result.y = subtree.ReadElementContentAsDouble();
                    }
                    if (subtree.ReadToFollowing("z"))
                    {
                        result.z = subtree.ReadElementContentAsDouble();
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Concatenating with an empty string turns a null Tag into an empty string and any other Tag
    /// into its ToString text.
    /// </summary>
    internal static void ToolStripButtonCopyTagToClipboard(object sender, System.EventArgs args)
    {
        object tag = ((ToolStripButton)sender).Tag;
        CopyStringToClipboard("" + tag);
    }

    /// <summary>
    /// Appends item and its descendants to str, one line each. Each level is indented 5 more
    /// spaces: the item at indent 0, its children at 5 and grandchildren at 10. Nothing touches the
    /// clipboard here.
    /// </summary>
    internal static void ToolStripGetMenuContentRecursivelyToClipboard(StringBuilder str, ToolStripItem item, int indent, List<ToolStripItem> skipThese)
    {
        str.Append(' ', indent);
        // Trailing NUL characters and spaces are removed before the line is added.
        str.AppendLine(item.Text.TrimEnd('\0', ' '));
        ToolStripMenuItem menuItem = item as ToolStripMenuItem;
        if (menuItem != null && menuItem.DropDownItems != null && menuItem.DropDownItems.Count > 0)
        {
            foreach (ToolStripItem child in menuItem.DropDownItems)
            {
                // skipThese is checked only for children, so the item passed in at the top is
                // always written, and a skipped child's whole branch is left out.
                if (skipThese != null && skipThese.Contains(child))
                {
                    continue;
                }
                ToolStripGetMenuContentRecursivelyToClipboard(str, child, indent + 5, skipThese);
            }
        }
    }

    /// <summary>
    /// The button's Tag holds the form, which is how this shared handler finds the dialog it
    /// closes.
    /// </summary>
    internal static void ReadStringFromUserInput_OkClick(object sender, System.EventArgs args)
    {
        Form form = (Form)((Button)sender).Tag;
        form.DialogResult = DialogResult.OK;
        form.Close();
    }

    /// <summary>
    /// Shows a modal prompt with a label, a text box filled with defaultValue and an Ok button. It
    /// returns null when the dialog result is Cancel, and otherwise returns the text.
    /// </summary>
    internal static string ReadStringFromUserInput(string caption, string textMessage, string defaultValue)
    {
        Form form = new Form();
        form.Width = 700;
        form.Height = 250;
        form.Text = caption;

        Label label = new Label();
        label.Left = 50;
        label.Top = 20;
        label.Text = textMessage;
        label.AutoSize = true;

        TextBox textBox = new TextBox();
        textBox.Left = 50;
        textBox.Top = 50;
        textBox.Width = 400;
        textBox.AutoSize = true;

        Button okButton = new Button();
        okButton.Text = "Ok";
        okButton.Left = 350;
        okButton.Width = 100;
        okButton.Top = 70;
        // Stores the form in Tag so that ReadStringFromUserInput_OkClick can reach it without any
        // other state.
        okButton.Tag = form;
        okButton.Click += ReadStringFromUserInput_OkClick;

        textBox.Text = defaultValue;
        form.Controls.Add(okButton);
        form.Controls.Add(label);
        form.Controls.Add(textBox);
        // The only control that sets OK is the Ok button, so closing the window any other way
        // gives Cancel here.
        if (form.ShowDialog() == DialogResult.Cancel)
        {
            return null;
        }
        return textBox.Text;
    }

    internal static double? ReadDoubleFromUserInput(string caption, string textMessage, double? initialValue)
    {
        // The invariant culture always writes the default with a period as the decimal separator,
        // matching the parsing below.
        string defaultText = initialValue.HasValue ? initialValue.Value.ToString(CultureInfo.InvariantCulture) : null;
        string text = ReadStringFromUserInput(caption, textMessage, defaultText);
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        double value;
        // Commas become periods before parsing, so "2,5" reads as 2.5 and "1,000" becomes "1.000",
        // which parses as 1. Cancel, empty text and unparsable text all return null.
        if (double.TryParse(text.Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return null;
    }

    internal static long? ReadIntegerFromUserInput(string caption, string textMessage, long? initialValue)
    {
        // The default is written through double, so 42 is shown as "42".
        string defaultText = initialValue.HasValue ? ((double)initialValue.Value).ToString(CultureInfo.InvariantCulture) : null;
        string text = ReadStringFromUserInput(caption, textMessage, defaultText);
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        long value;
        // NumberStyles.Number permits a decimal point, but a long parses only when the fractional
        // digits are zeros: "12,0" becomes "12.0" and gives 12, while "12.5" fails and gives null.
        if (long.TryParse(text.Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// The two-integer Show overload places the strip at screen coordinates X, Y.
    /// </summary>
    internal static void ShowContextMenuStripInvoke(ContextMenuStrip strip, int X, int Y)
    {
        strip.Show(X, Y);
    }

    /// <summary>
    /// Reads cro as a HashMap and passes it to aequ.
    /// </summary>
    internal static unsafe void ReleaseCro(google.cro* a)
    {
        aequ((google.HashMap*)a);
    }

    /// <summary>
    /// Reinterprets a Bucket pointer as an array of CVertex pointers at the same address.
    /// </summary>
    internal static unsafe CVertex** CastCrqToVertexPtr(Bucket* a)
    {
        return (CVertex**)a;
    }

    /// <summary>
    /// Reads the node's first pointer-sized field and passes it to aeva with two zero arguments to
    /// set up b; b is then returned.
    /// </summary>
    internal static unsafe IVertexList.VertexListNode.iterator* BeginVertexIterator(IVertexList.VertexListNode* a, IVertexList.VertexListNode.iterator* b)
    {
        aeva(b, *(void**)a, 0, 0);
        return b;
    }

    internal static unsafe void PushCriValue(std.Container2* a, CoordBlock* _Val)
    {
        afbp(a, _Val);
    }

    internal static unsafe void ClearCri(std.Container2* a)
    {
        aevd(a);
    }

    /// <summary>
    /// The body is empty, so nothing is released.
    /// </summary>
    internal static unsafe void ReleaseCrwValInfo(google.HashMap.ValInfo* a)
    {
    }

    internal static unsafe void ReleaseCrwCrx(google.HashMap.HashIterator* a)
    {
    }

    /// <summary>
    /// Reads ckj as a HashTableBase, and aewe fills b for key.
    /// </summary>
    internal static unsafe google.csn* EmplaceCkjEntry(google.ckj* a, google.csn* b, CTriangle** key)
    {
        aewe((google.HashTableBase*)a, b, key);
        return b;
    }

    internal static unsafe google.csn* AssignCkjToCsn(google.ckj* a, google.csn* b)
    {
        abth((google.HashTableBase*)a, b);
        return b;
    }

    /// <summary>
    /// Forwards key to aexb on the HashMap view.
    /// </summary>
    internal static unsafe void EraseCroKey(google.cro* a, CTriangle** key)
    {
        aexb((google.HashMap*)a, key);
    }

    internal static unsafe google.ConstIterator* AssignCroToCso(google.cro* a, google.ConstIterator* b)
    {
        aexc((google.HashMap*)a, b);
        return b;
    }

    /// <summary>
    /// Differs from AssignCroToCso only in calling aexd instead of aexc.
    /// </summary>
    internal static unsafe google.ConstIterator* AssignCroToCsoCopy(google.cro* a, google.ConstIterator* b)
    {
        aexd((google.HashMap*)a, b);
        return b;
    }

    /// <summary>
    /// The body is empty, so first and last are not read and nothing is cleared.
    /// </summary>
    internal static unsafe void ClearCrwRange(google.HashMap* a, ulong first, ulong last)
    {
    }

    /// <summary>
    /// Only p is passed to free; it matches the malloc in AllocateCsrTriangles. a and count are not
    /// read.
    /// </summary>
    internal static unsafe void FreeCsrBuffer(google.ArrayAllocator* a, CTriangle** p, ulong count)
    {
        free((void*)p);
    }

    internal static unsafe void ReleaseCsr(google.ArrayAllocator* a)
    {
    }

    internal static unsafe google.ArrayAllocator* PassThroughCsr(google.ArrayAllocator* a)
    {
        return a;
    }

    /// <summary>
    /// Reinterprets Container2 as AllocatorRef; CastCriToCstView does the same.
    /// </summary>
    internal static unsafe std.AllocatorRef* CastCriToCst(std.Container2* a)
    {
        return (std.AllocatorRef*)a;
    }

    internal static unsafe std.AllocatorRef* CastCriToCstView(std.Container2* a)
    {
        return (std.AllocatorRef*)a;
    }

    internal static unsafe std.AllocatorRef* PassThroughCst(std.AllocatorRef* a, std.AllocatorRef* _Al)
    {
        return a;
    }

    /// <summary>
    /// Returns a; other is not read.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.AllocatorRef* CombineCst(std.AllocatorRef* a, std.AllocatorRef* other)
    {
        return a;
    }

    /// <summary>
    /// A null p is skipped, and any other p goes to my_free. The other Free helpers below that take
    /// one pointer follow the same rule.
    /// </summary>
    internal static unsafe void FreeCsz(Record* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe void FreeCru(Point2* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe void FreeMeshCurvePtr(MeshCurve** p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe void FreeCth(Chunk* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe void FreeCrq(Bucket* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    /// <summary>
    /// Always returns null.
    /// </summary>
    internal static unsafe Bucket* GetNullCrq()
    {
        return null;
    }

    /// <summary>
    /// Returns true without reading a; the other IsXValid helpers here behave the same way.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCrrValid(crr* a)
    {
        return true;
    }

    internal static unsafe Chunk* GetNullCth()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCrsValid(crs* a)
    {
        return true;
    }

    internal static unsafe MeshCurve** GetNullMeshCurvePtr()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCrtValid(crt* a)
    {
        return true;
    }

    internal static unsafe Point2* GetNullCru()
    {
        return null;
    }

    /// <summary>
    /// Returns false without reading a.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCrvEmpty(Arena* a)
    {
        return false;
    }

    /// <summary>
    /// Forwards hint unchanged to aeyp.
    /// </summary>
    internal static unsafe void ReserveCro(google.cro* a, ulong hint)
    {
        aeyp((google.HashMap*)a, hint);
    }

    internal static unsafe Record* GetNullCsz()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCrjValid(crj* a)
    {
        return true;
    }

    internal static unsafe void FreeCsb(Segment* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe Segment* GetNullCsb()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCscValid(csc* a)
    {
        return true;
    }

    internal static unsafe void FreeAkq(Fragment* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe Fragment* GetNullAkq()
    {
        return null;
    }

    /// <summary>
    /// Returns false without reading a.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBwrEmpty(bwr* a)
    {
        return false;
    }

    internal static unsafe std.AllocatorRef* CastCtlToCst(std.ctl* a)
    {
        return (std.AllocatorRef*)a;
    }

    internal static unsafe std.AllocatorRef* CastCtlToCstView(std.ctl* a)
    {
        return (std.AllocatorRef*)a;
    }

    /// <summary>
    /// Elements are 40 bytes each. A null pOld is allocated fresh, an unchanged count returns pOld,
    /// and any other count goes to my_realloc. copyData is not read in any of these paths.
    /// </summary>
    internal static unsafe Point2* ResizeCruArray(Point2* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        // A fresh block from my_malloc has contents that are not set here. nOldElems is not
        // compared on this path.
        if (pOld == null)
        {
            return (Point2*)my_malloc(nNewElems * 40ul);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        // For example, nNewElems = 3 requests 3 * 40 = 120 bytes. The result may be a different
        // address from pOld, so callers must use the returned pointer.
        return (Point2*)my_realloc((void*)pOld, nNewElems * 40ul);
    }

    /// <summary>
    /// Zero elements give null instead of a zero-byte allocation; otherwise the size is nElems * 40
    /// bytes from my_malloc.
    /// </summary>
    internal static unsafe Point2* AllocateCruArray(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }
        return (Point2*)my_malloc(nElems * 40ul);
    }

    /// <summary>
    /// Compares only the first float of each element, using exact equality, so a NaN there never
    /// counts as equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreCruFloatsEqual(Point2* a, Point2* p)
    {
        return *(float*)a == *(float*)p;
    }

    internal static unsafe google.HashMap.ValInfo* SelectCrwValInfo(google.HashMap.ValInfo* b, google.HashMap.HashIterator* a)
    {
        return b;
    }

    internal static unsafe google.HashMap.HashIterator* SelectCrwCrx(google.HashMap.HashIterator* b, google.ArrayAllocator* a)
    {
        return b;
    }

    /// <summary>
    /// Returns a; ek, sk and eq do not affect the result.
    /// </summary>
    internal static unsafe google.HashMap.KeyInfo* SelectCrwKeyInfo(google.HashMap.KeyInfo* a, google.cro.Identity* ek, google.cro.SetKey* sk, std.Allocator* eq)
    {
        return a;
    }

    /// <summary>
    /// Allocates n slots of 8 bytes each, one per CTriangle pointer; for example, n = 4 requests 32
    /// bytes. hint and a are ignored, and the block is released by free in FreeCsrBuffer.
    /// </summary>
    internal static unsafe CTriangle** AllocateCsrTriangles(google.ArrayAllocator* a, ulong n, CTriangle** hint)
    {
        return (CTriangle**)malloc(n * 8ul);
    }
}
