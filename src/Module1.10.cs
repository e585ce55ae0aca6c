/*
 * Thin native-interop helpers make up most of this code: they cast a typed pointer, forward it to
 * another routine and hand back the caller's own buffer, return a fixed constant, or resize and
 * free raw blocks through the C heap. For eiw, eju and ejp, the byte counts used when allocating
 * or building elements agree with the counts used when resizing arrays of them, so blocks from one
 * helper fit the other. A second group reads Vec3 values from XML files, picks the first suitable
 * object hit by a viewer ray, and compares floats within a tolerance. The WinForms helpers show a
 * modal text box whose text feeds the double and integer readers, and write a menu tree into a
 * StringBuilder as indented text. No fields are read or written here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MelsaRen;
using google;
using google.sparsehash_internal;
using std;

internal unsafe partial class Module1
{
	/// <summary>
	/// Forwards unchanged to agzd; the same shape repeats below for ahjl, ahjx, ahke, ahkl, ahks,
	/// ahle, ahll and ahls, each passing its container and iterator to one routine.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahje(eio* a, eil* it)
	{
		return agzd(a, it);
	}

	/// <summary>
	/// Returns the same constant on every call; a is never read, and the other single-constant
	/// methods below behave the same way.
	/// </summary>
	internal static ulong ahjk(eit* a)
	{
		return 256204778801521550;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahjl(eit* a, eiq* it)
	{
		return agzu(a, it);
	}

	/// <summary>
	/// Ignores a and the third argument and asks malloc for n * 40 bytes, so n = 3 gives 120 bytes;
	/// the block is uninitialised and ahpr resizes blocks of this type with the same per-element
	/// size.
	/// </summary>
	internal static eiw* ahjs(ekv* a, ulong n, eiw* __unnamed001)
	{
		return (eiw*)malloc(n * 40);
	}

	internal static ulong ahjw(ejc* a)
	{
		return 461168601842738790;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahjx(ejc* a, eiz* it)
	{
		return ahaw(a, it);
	}

	internal static ulong ahkd(ejh* a)
	{
		return 288230376151711743;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahke(ejh* a, eje* it)
	{
		return ahbn(a, it);
	}

	internal static ulong ahkk(ejm* a)
	{
		return 288230376151711743;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahkl(ejm* a, ejj* it)
	{
		return ahce(a, it);
	}

	internal static ulong ahkr(ejr* a)
	{
		return 329406144173384850;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahks(ejr* a, ejo* it)
	{
		return ahcv(a, it);
	}

	/// <summary>
	/// Same pattern with 48 bytes per element, so n = 2 requests 96 bytes, matching the size ahqb
	/// uses when resizing eju arrays.
	/// </summary>
	internal static eju* ahkz(elf* a, ulong n, eju* __unnamed001)
	{
		return (eju*)malloc(n * 48);
	}

	internal static ulong ahld(eka* a)
	{
		return 384307168202282325;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahle(eka* a, ejx* it)
	{
		return ahdx(a, it);
	}

	internal static ulong ahlk(ekf* a)
	{
		return 384307168202282325;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahll(ekf* a, ekc* it)
	{
		return aheo(a, it);
	}

	internal static ulong ahlr(ekk* a)
	{
		return 461168601842738790;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahls(ekk* a, ekh* it)
	{
		return ahff(a, it);
	}

	/// <summary>
	/// Empty body: neither a nor caller is touched, and the other methods taking only a pointer and
	/// a caller string below are empty too.
	/// </summary>
	internal static void ahlx(egz* a, sbyte* caller)
	{
	}

	internal static ulong ahly(ekn* a)
	{
		return 461168601842738790;
	}

	internal static void ahmb(cum* a, sbyte* caller)
	{
	}

	internal static ulong ahmc(czk* a)
	{
		return 461168601842738790;
	}

	/// <summary>
	/// Reinterprets p as a String pointer without moving it, so the key is read from the start of
	/// the element; ahmq to ahnb repeat ahme to ahmp for the same type pairs.
	/// </summary>
	internal static MelsaRen.String* ahme(ehl.SelectKey* a, eii* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmf(ehm.SelectKey* a, eim* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmg(ehn.SelectKey* a, eir* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmh(eho.SelectKey* a, eiw* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmi(ehp.SelectKey* a, eja* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmj(ehq.SelectKey* a, ejf* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmk(ehr.SelectKey* a, ejk* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahml(ehs.SelectKey* a, ejp* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmm(eht.SelectKey* a, eju* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmn(ehu.SelectKey* a, ejy* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmo(ehv.SelectKey* a, ekd* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmp(ehw.SelectKey* a, eki* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmq(ehl.SelectKey* a, eii* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmr(ehm.SelectKey* a, eim* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahms(ehn.SelectKey* a, eir* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmt(eho.SelectKey* a, eiw* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmu(ehp.SelectKey* a, eja* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmv(ehq.SelectKey* a, ejf* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmw(ehr.SelectKey* a, ejk* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmx(ehs.SelectKey* a, ejp* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmy(eht.SelectKey* a, eju* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahmz(ehu.SelectKey* a, ejy* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahna(ehv.SelectKey* a, ekd* p)
	{
		return (MelsaRen.String*)p;
	}

	internal static MelsaRen.String* ahnb(ehw.SelectKey* a, eki* p)
	{
		return (MelsaRen.String*)p;
	}

	/// <summary>
	/// Same reinterpretation, here exposing the start of an edc element as an int.
	/// </summary>
	internal static int* ahnc(efj.SelectKey* a, edc* p)
	{
		return (int*)p;
	}

	/// <summary>
	/// Calls akkx on dst first, then builds an element in the 56 bytes at dst from aoii(b) through
	/// axaz; 56 is also the per-element size ahpz uses for ejp arrays.
	/// </summary>
	internal static void ahnj(ejr* a, ejp* dst, ejp* b)
	{
		akkx((MelsaRen.String*)dst);
		axaz((ejp*)@new(56UL, dst), aoii(b));
	}

	internal static void ahnp(eij* a, sbyte* caller)
	{
	}

	internal static ulong ahnq(ekp* a)
	{
		return 256204778801521550;
	}

	internal static void ahnt(eio* a, sbyte* caller)
	{
	}

	internal static ulong ahnu(ekr* a)
	{
		return 256204778801521550;
	}

	internal static void ahnx(eit* a, sbyte* caller)
	{
	}

	internal static ulong ahny(ekt* a)
	{
		return 256204778801521550;
	}

	internal static void ahod(ejc* a, sbyte* caller)
	{
	}

	internal static ulong ahoe(ekx* a)
	{
		return 461168601842738790;
	}

	internal static void ahoh(ejh* a, sbyte* caller)
	{
	}

	internal static ulong ahoi(ekz* a)
	{
		return 288230376151711743;
	}

	internal static void ahol(ejm* a, sbyte* caller)
	{
	}

	internal static ulong ahom(elb* a)
	{
		return 288230376151711743;
	}

	internal static void ahop(ejr* a, sbyte* caller)
	{
	}

	internal static ulong ahoq(eld* a)
	{
		return 329406144173384850;
	}

	internal static void ahov(eka* a, sbyte* caller)
	{
	}

	internal static ulong ahow(elh* a)
	{
		return 384307168202282325;
	}

	internal static void ahoz(ekf* a, sbyte* caller)
	{
	}

	internal static ulong ahpa(elj* a)
	{
		return 384307168202282325;
	}

	internal static void ahpd(ekk* a, sbyte* caller)
	{
	}

	internal static ulong ahpe(ell* a)
	{
		return 461168601842738790;
	}

	/// <summary>
	/// Each resize helper calls realloc with n times a fixed element size, here n = 10 giving 400
	/// bytes; realloc may move the block, so callers must keep the returned pointer rather than p.
	/// </summary>
	internal static egy* ahpg(ekn* a, egy* p, ulong n)
	{
		return (egy*)realloc(p, n * 40);
	}

	internal static edc* ahpi(efz* a, edc* p, ulong n)
	{
		return (edc*)realloc(p, n * 8);
	}

	internal static eii* ahpl(ekp* a, eii* p, ulong n)
	{
		return (eii*)realloc(p, n * 72);
	}

	internal static eim* ahpn(ekr* a, eim* p, ulong n)
	{
		return (eim*)realloc(p, n * 72);
	}

	internal static eir* ahpp(ekt* a, eir* p, ulong n)
	{
		return (eir*)realloc(p, n * 72);
	}

	internal static eiw* ahpr(ekv* a, eiw* p, ulong n)
	{
		return (eiw*)realloc(p, n * 40);
	}

	internal static eja* ahpt(ekx* a, eja* p, ulong n)
	{
		return (eja*)realloc(p, n * 40);
	}

	internal static ejf* ahpv(ekz* a, ejf* p, ulong n)
	{
		return (ejf*)realloc(p, n * 64);
	}

	internal static ejk* ahpx(elb* a, ejk* p, ulong n)
	{
		return (ejk*)realloc(p, n * 64);
	}

	internal static ejp* ahpz(eld* a, ejp* p, ulong n)
	{
		return (ejp*)realloc(p, n * 56);
	}

	internal static eju* ahqb(elf* a, eju* p, ulong n)
	{
		return (eju*)realloc(p, n * 48);
	}

	internal static ejy* ahqd(elh* a, ejy* p, ulong n)
	{
		return (ejy*)realloc(p, n * 48);
	}

	internal static ekd* ahqf(elj* a, ekd* p, ulong n)
	{
		return (ekd*)realloc(p, n * 48);
	}

	internal static eki* ahqh(ell* a, eki* p, ulong n)
	{
		return (eki*)realloc(p, n * 40);
	}

	internal static bof* ahqj(eft* a, bof* p, ulong n)
	{
		return (bof*)realloc(p, n * 16);
	}

	/// <summary>
	/// Always reports false, and the callback methods after it have empty bodies.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahqm(BackupManagerInterfaceCallbackInterface* a)
	{
		return false;
	}

	/// <summary>
	/// Nothing is written to out_cancel or out_forbidMatrix4BackupOnly, so callers keep whatever
	/// those flags held before the call.
	/// </summary>
	internal static void ahqn(BackupManagerInterfaceCallbackInterface* a, BackupManagerInterface* pIF, bool* out_cancel, bool* out_forbidMatrix4BackupOnly)
	{
	}

	internal static void ahqo(BackupManagerInterfaceCallbackInterface* a, BackupManagerInterface* pIF)
	{
	}

	internal static void ahqp(BackupManagerInterfaceCallbackInterface* a, BackupManagerInterface* pIF)
	{
	}

	/// <summary>
	/// Identity step: the hash comes back unchanged.
	/// </summary>
	internal static ulong ahqt(ulong hash)
	{
		return hash;
	}

	/// <summary>
	/// Adding first makes the result independent of argument order, since h1 + h2 equals h2 + h1;
	/// the sum wraps modulo 2^64.
	/// </summary>
	internal static ulong hash_mix_commutative(ulong h1, ulong h2)
	{
		ulong sum = h1 + h2;
		// Shift binds tighter than xor, so this is (sum >> 3) ^ sum; for h1 = 5 and h2 = 3, sum =
		// 8, 8 >> 3 = 1, and 1 ^ 8 = 9.
		return sum >> 3 ^ sum;
	}

	internal static ulong ahra(dci* a, bof* v)
	{
		return ahqz((dcv*)a, v);
	}

	internal static ulong ahrb(cwb* a, bof* v)
	{
		return ahqz((dcv*)a, v);
	}

	internal static bof* ahrf(coz.Identity* a, bof* v)
	{
		return v;
	}

	internal static bof* ahrg(cwb.KeyInfo* a, bof* v)
	{
		return aoin(v);
	}

	/// <summary>
	/// Applies aoin twice, where the KeyInfo variant applies it once and the Identity variant
	/// returns v as is; ahrl mirrors this with aoio.
	/// </summary>
	internal static bof* ahrh(cwb* a, bof* v)
	{
		return aoin(aoin(v));
	}

	internal static bof* ahrj(coz.Identity* a, bof* v)
	{
		return v;
	}

	internal static bof* ahrk(cwb.KeyInfo* a, bof* v)
	{
		return aoio(v);
	}

	internal static bof* ahrl(cwb* a, bof* v)
	{
		return aoio(aoio(v));
	}

	/// <summary>
	/// The cqw helpers from here on cast a to cum, forward the work, and return the caller-supplied
	/// b or a so calls can be chained.
	/// </summary>
	internal static czy* ahro(cqw* a, czy* b)
	{
		accr((cum*)a, b);
		return b;
	}

	internal static czy* ahrr(cqw* a, czy* b)
	{
		acai((cum*)a, b);
		return b;
	}

	internal static cqw* ahsb(cqw* a, cqw* A_0)
	{
		ahsa((cum*)a, (cum*)A_0);
		return a;
	}

	/// <summary>
	/// Returns b unchanged and ignores the other argument; accs, awvm and awvl follow the same
	/// pass-through pattern.
	/// </summary>
	internal static cum.ValInfo* acby(cum.ValInfo* b, cum.cun* a)
	{
		return b;
	}

	internal static cum.cun* acbz(cum.cun* b, czk* a)
	{
		return b;
	}

	internal static czk* accs(czk* a)
	{
		return a;
	}

	internal static void ahsh(cqw* a, MelsaRen.String* key)
	{
		ahsg((cum*)a, key);
	}

	internal static cum.cun* awvm(cum.cun* a, cum.cun* A_0)
	{
		return a;
	}

	internal static cum.ValInfo* awvl(cum.ValInfo* a, cum.ValInfo* A_0)
	{
		return a;
	}

	internal static void ahsx(cqw* a, ulong hint)
	{
		ahsw((cum*)a, hint);
	}

	/// <summary>
	/// Frees p with the C heap; the element count is ignored because free needs only the pointer.
	/// </summary>
	internal static void ahtf(czk* a, cul* p, ulong __unnamed001)
	{
		free((void*)p);
	}

	internal static void ahth(cqw* a)
	{
		ahtg((cum*)a);
	}

	/// <summary>
	/// The chq helpers cast a to cpw and forward, returning the caller's output buffer b; ahtm and
	/// ahto also have cyk overloads with the same bodies.
	/// </summary>
	internal static cyi* ahtm(chq* a, cyi* b, MelsaRen.String* key)
	{
		ahtl((cpw*)a, b, key);
		return b;
	}

	internal static cyi* ahto(chq* a, cyi* b)
	{
		acar((cpw*)a, b);
		return b;
	}

	internal static ulong ahts(cyl* a)
	{
		return 461168601842738790;
	}

	internal static ulong ahtt(cpw* a)
	{
		return 461168601842738790;
	}

	internal static void ahtu(cpw* a, sbyte* caller)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahtv(cpw* a, cyi* it)
	{
		return acdv(a, it);
	}

	/// <summary>
	/// Clears dst with akkx, then builds a 40-byte element in place there from the converted key
	/// and value through ambn.
	/// </summary>
	internal static void ahtw(cpw* a, cyj* dst, MelsaRen.String* b, double* c)
	{
		akkx((MelsaRen.String*)dst);
		void* ptr = @new(40UL, dst);
		var value = aoiz(c);
		var key = alkq(b);
		ambn((cyj*)ptr, key, value);
	}

	internal static csn* ahtz(cpw* a, csn* b, MelsaRen.String* key, double* c)
	{
		// ahvq runs with 1 before the entry is built, so it happens before ahty inserts anything.
		ahvq(a, 1UL);
		var value = aoiz(c);
		// The key is converted twice, giving two separate values passed as first and second key to
		// ahty.
		var secondKey = alkq(key);
		var firstKey = alkq(key);
		ahty(a, b, firstKey, secondKey, value);
		return b;
	}

	internal static csn* ahua(chq* a, csn* b, MelsaRen.String* c, double* d)
	{
		var value = aoiz(d);
		var key = alkq(c);
		ahtz((cpw*)a, b, key, value);
		return b;
	}

	/// <summary>
	/// forThisType is ignored; the call goes to the one-argument overload of ahub.
	/// </summary>
	internal static MelsaRen.String* ahub(MultiTypeProperties* a, double* forThisType)
	{
		return ahub(a);
	}

	internal static chq* ahuh(chq* a, chq* A_0)
	{
		ahug((cpw*)a, (cpw*)A_0);
		return a;
	}

	internal static cyk* ahuo(chq* a, cyk* b)
	{
		acdc((cpw*)a, b);
		return b;
	}

	internal static cyk* ahtm(chq* a, cyk* b, MelsaRen.String* key)
	{
		ahtl((cpw*)a, b, key);
		return b;
	}

	internal static cuk* afpo(cqw* a, cuk* b, MelsaRen.String* key)
	{
		afyw((cum*)a, b, key);
		return b;
	}

	internal static cuk* ahrr(cqw* a, cuk* b)
	{
		acai((cum*)a, b);
		return b;
	}

	/// <summary>
	/// Placement delete pairs with the placement new below and releases nothing.
	/// </summary>
	internal static void delete(void* A_0, void* A_1, cx.__clr_placement_new_t A_2)
	{
	}

	/// <summary>
	/// True exactly when alkv reports false for the pair.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahuy(MelsaRen.String* a, MelsaRen.String* b)
	{
		return !alkv(a, b);
	}

	/// <summary>
	/// Placement new: no memory is allocated, the storage at _Where is returned as given.
	/// </summary>
	internal static void* @new(ulong __unnamed000, void* _Where, cx.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Reads the pointer-sized value stored at the start of a and returns it as a byte pointer.
	/// </summary>
	internal static sbyte* ahva(bos* a)
	{
		return (sbyte*)*(nint*)a;
	}

	internal static void ahvc(cid* a, sbyte* _Ptr)
	{
		akmv((void*)_Ptr);
	}

	/// <summary>
	/// The null check on the stored pointer skips both calls for an empty holder; otherwise aokr
	/// runs on the holder before akmv receives the stored pointer.
	/// </summary>
	internal static void ahvd(bos* a)
	{
		if (*(nint*)a != 0)
		{
			aokr((cie*)a);
			akmv((void*)*(nint*)a);
		}
	}

	internal static bos* ahve(bos* a)
	{
		aoks((cie*)a, default);
		return a;
	}

	internal static cpw.ValInfo* accb(cpw.ValInfo* b, cpw.cpx* a)
	{
		return b;
	}

	internal static cpw.cpx* accc(cpw.cpx* b, cyl* a)
	{
		return b;
	}

	internal static cyl* acde(cyl* a)
	{
		return a;
	}

	internal static void ahvh(chq* a, MelsaRen.String* key)
	{
		ahvg((cpw*)a, key);
	}

	internal static cpw.cpx* awvp(cpw.cpx* a, cpw.cpx* A_0)
	{
		return a;
	}

	internal static cpw.ValInfo* awvo(cpw.ValInfo* a, cpw.ValInfo* A_0)
	{
		return a;
	}

	internal static void ahvs(chq* a, ulong hint)
	{
		ahvr((cpw*)a, hint);
	}

	internal static cyk* ahto(chq* a, cyk* b)
	{
		acar((cpw*)a, b);
		return b;
	}

	/// <summary>
	/// Same as ahtf for cyj blocks: only the pointer is freed, the count is unused.
	/// </summary>
	internal static void ahwj(cyl* a, cyj* p, ulong __unnamed001)
	{
		free((void*)p);
	}

	internal static void ahwl(chq* a)
	{
		ahwk((cpw*)a);
	}

	/// <summary>
	/// The range test is inclusive, so a difference exactly equal to the tolerance still counts as
	/// equal; with a tolerance of 0.001, 1.0005 and 1.0 compare equal, while 1.002 and 1.0 do not.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ahwr(float arg1, float arg2)
	{
		float difference = arg1 - arg2;
		float tolerance = SinglePrecisionTolerance();
		return -tolerance <= difference && difference <= tolerance;
	}

	internal static CPlane* ahwt(cht* a)
	{
		return (CPlane*)a;
	}

	/// <summary>
	/// Returns the same path literal on every call.
	/// </summary>
	internal static string ahww()
	{
		return "P:\\Accuracy_Tests";
	}

	/// <summary>
	/// Walks the hits returned by castRay in list order and returns the first object that is added
	/// to the viewer, has at least one triangle, and is not the very same instance as
	/// firstViewerObject.
	/// </summary>
	internal static VelneBex.ViewerObject ahwx(VelneBex.Viewer viewer, VelneBex.Ray ray, VelneBex.ViewerObject firstViewerObject)
	{
		List<VelneBex.ObjectPartInfo> list = viewer.castRay(ray, false, true, false, 0, 3.4028234663852886E+38);
		VelneBex.ViewerObject result = null;
		using (List<VelneBex.ObjectPartInfo>.Enumerator enumerator = list.GetEnumerator())
		{
			if (enumerator.MoveNext())
			{
				do
				{
					result = enumerator.Current.ViewerObject;
					bool isAddedToViewer = result.IsAddedToViewer;
					bool hasTriangles = result.TriangleCount > 0;
					bool isOtherObject = !ReferenceEquals(result, firstViewerObject);
					if (isAddedToViewer && hasTriangles && isOtherObject)
					{
						break;
					}
					// Reset so that running out of hits returns null instead of the last object
					// rejected.
					result = null;
				}
				while (enumerator.MoveNext());
			}
		}
		return result;
	}

	/// <summary>
	/// The result starts as (-1, -1, -1), so a missing file entry or a missing component leaves -1
	/// in that place.
	/// </summary>
	internal static VelneBex.Vec3 ahwy(string pathOfXML, string nameOfVec3)
	{
		VelneBex.Vec3 vec = new VelneBex.Vec3(-1.0, -1.0, -1.0);
		VelneBex.Vec3 result = vec;
		using XmlTextReader xmlTextReader = new XmlTextReader(pathOfXML);
		// With no resolver, the reader does not fetch external resources such as referenced DTDs.
		xmlTextReader.XmlResolver = null;
		if (xmlTextReader.Read())
		{
			// Scanning continues past a match, so when several elements carry the requested name,
			// the last one read supplies the components it contains.
			do
			{
				if (xmlTextReader.MoveToContent() != XmlNodeType.Element || !(xmlTextReader.Name == nameOfVec3))
				{
					continue;
				}
				XmlReader xmlReader = xmlTextReader.ReadSubtree();
				// x is searched only among the element's descendants, while y and z use
				// ReadToFollowing, which finds the next such element after the current position
				// inside the subtree, so their order within the element matters.
				if (xmlReader.ReadToDescendant("x"))
				{
					result.x = xmlReader.ReadElementContentAsDouble();
				}
				if (xmlReader.ReadToFollowing("y"))
				{
					result.y = xmlReader.ReadElementContentAsDouble();
				}
				if (xmlReader.ReadToFollowing("z"))
				{
					result.z = xmlReader.ReadElementContentAsDouble();
				}
			}
			while (xmlTextReader.Read());
		}
		return result;
	}

	/// <summary>
	/// Same defaults and x, y, z reading as ahwy, but the vector is chosen by the integer content
	/// of a preceding Number element.
	/// </summary>
	internal static VelneBex.Vec3 ahxa(string pathOfXML, int toothNumber, string nameOfVectorOfVec3)
	{
		VelneBex.Vec3 vec = new VelneBex.Vec3(-1.0, -1.0, -1.0);
		VelneBex.Vec3 result = vec;
		using XmlTextReader xmlTextReader = new XmlTextReader(pathOfXML);
		xmlTextReader.XmlResolver = null;
		if (xmlTextReader.Read())
		{
			do
			{
				// ReadElementContentAsInt consumes the Number element and throws if its content is
				// not an integer; the extra Read moves past it before the inner search starts.
				if (xmlTextReader.MoveToContent() == XmlNodeType.Element && xmlTextReader.Name == "Number" && xmlTextReader.ReadElementContentAsInt() == toothNumber && xmlTextReader.Read())
				{
					bool axisFound = false;
					do
					{
						// Takes the first element named nameOfVectorOfVec3 after the matching
						// Number, wherever it sits in the file.
						if (xmlTextReader.MoveToContent() == XmlNodeType.Element && xmlTextReader.Name == nameOfVectorOfVec3)
						{
							axisFound = true;
							break;
						}
					}
					while (xmlTextReader.Read());
					// When no matching element follows, the inner loop has consumed the reader, so
					// the outer loop ends and the defaults remain.
					if (axisFound)
					{
						XmlReader xmlReader = xmlTextReader.ReadSubtree();
						if (xmlReader.ReadToDescendant("x"))
						{
							result.x = xmlReader.ReadElementContentAsDouble();
						}
						if (xmlReader.ReadToFollowing("y"))
						{
							result.y = xmlReader.ReadElementContentAsDouble();
						}
						if (xmlReader.ReadToFollowing("z"))
						{
							result.z = xmlReader.ReadElementContentAsDouble();
						}
					}
				}
			}
			while (xmlTextReader.Read());
		}
		return result;
	}

	/// <summary>
	/// Concatenating with an empty string turns a null Tag into an empty string instead of
	/// throwing.
	/// </summary>
	internal static void ToolStripButtonCopyTagToClipboard(object sender, EventArgs args)
	{
		object tag = ((ToolStripButton)sender).Tag;
		CopyStringToClipboard("" + tag);
	}

	/// <summary>
	/// Writes one line per item, indenting each level 5 more spaces, so a third-level entry
	/// starting at indent 0 gets 10 spaces; the text is trimmed of trailing '\0' and ' ' characters
	/// before writing.
	/// </summary>
	internal static void ToolStripGetMenuContentRecursivelyToClipboard(StringBuilder str, ToolStripItem item, int indent, List<ToolStripItem> skipThese)
	{
		str.Append(' ', indent);
		str.AppendLine(VelneBex.CPPCLIUtils.String_TrimEnd(item.Text, '\0', ' '));
		ToolStripMenuItem toolStripMenuItem = item as ToolStripMenuItem;
		if (toolStripMenuItem != null && toolStripMenuItem.DropDownItems != null && toolStripMenuItem.DropDownItems.Count > 0)
		{
			IEnumerator enumerator = toolStripMenuItem.DropDownItems.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ToolStripItem dropDownItem = (ToolStripItem)enumerator.Current;
					// A skipped item drops its whole branch, because the recursion for its
					// children never runs.
					if (skipThese != null && skipThese.Contains(dropDownItem))
					{
						continue;
					}
					ToolStripGetMenuContentRecursivelyToClipboard(str, dropDownItem, indent + 5, skipThese);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// The button's Tag carries the owning form, which is how this shared handler finds the dialog
	/// to close with OK.
	/// </summary>
	internal static void ReadStringFromUserInput_OkClick(object sender, EventArgs args)
	{
		Form obj = (Form)((Control)sender).Tag;
		obj.DialogResult = DialogResult.OK;
		obj.Close();
	}

	internal static string ReadStringFromUserInput(string caption, string textMessage, string defaultValue)
	{
		System.Windows.Forms.Form value = new System.Windows.Forms.Form
		{
			Width = 700,
			Height = 250,
			Text = caption
		};
		Form form = value;
		System.Windows.Forms.Button button;
		TextBox textBox;
		Label label = new Label
		{
			Left = 50,
			Top = 20,
			Text = textMessage,
			AutoSize = true
		};
		textBox = new TextBox
		{
			Left = 50,
			Top = 50,
			Width = 400,
			AutoSize = true
		};
		button = new System.Windows.Forms.Button
		{
			Text = "Ok",
			Left = 350,
			Width = 100,
			Top = 70,
			Tag = form
		};
		button.Click += ReadStringFromUserInput_OkClick;
		textBox.Text = defaultValue;
		form.Controls.Add(button);
		form.Controls.Add(label);
		form.Controls.Add(textBox);
		// Closing the modal form any way other than the Ok button yields Cancel, so null here
		// means dismissed, unlike an empty string.
		if (form.ShowDialog() == DialogResult.Cancel)
		{
			return null;
		}
		return textBox.Text;
	}

	internal static double? ReadDoubleFromUserInput(string caption, string textMessage, double? initialValue)
	{
		// The initial value is formatted with the invariant culture so the parse below reads it
		// back with the same decimal point.
		string text = ReadStringFromUserInput(caption, textMessage, (!initialValue.HasValue) ? null : initialValue.Value.ToString(CultureInfo.InvariantCulture));
		double? result;
		if (string.IsNullOrEmpty(text))
		{
			result = null;
		}
		else
		{
			double parsedValue = 0.0;
			// Commas become dots first, so "1,5" parses as 1.5; this also means "1,000" is read as
			// 1.0. Empty, cancelled or unparsable input gives null.
			if (double.TryParse(text.Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture, out parsedValue))
			{
				result = parsedValue;
			}
			else
			{
				result = null;
			}
		}
		return result;
	}

	internal static long? ReadIntegerFromUserInput(string caption, string textMessage, long? initialValue)
	{
		// The initial value is shown through its double form, so 42 appears as "42".
		string text = ReadStringFromUserInput(caption, textMessage, (!initialValue.HasValue) ? null : ((double)initialValue.Value).ToString(CultureInfo.InvariantCulture));
		long? result;
		if (string.IsNullOrEmpty(text))
		{
			result = null;
		}
		else
		{
			long parsedValue = 0L;
			// After the comma replacement, NumberStyles.Number lets a decimal part of zeros
			// through, so "7,00" gives 7, while "7,5" fails and yields null.
			if (long.TryParse(text.Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture, out parsedValue))
			{
				result = parsedValue;
			}
			else
			{
				result = null;
			}
		}
		return result;
	}

	/// <summary>
	/// The coordinates are screen coordinates, as ContextMenuStrip.Show(int, int) expects.
	/// </summary>
	internal static void ShowContextMenuStripInvoke(ContextMenuStrip strip, int X, int Y)
	{
		strip.Show(X, Y);
	}

	internal static void ahxj(ena* a)
	{
		ahyr((eoh*)a);
	}

	/// <summary>
	/// Stores the list pointer a in the first pointer-sized slot of b and returns b, so b then
	/// refers back to a.
	/// </summary>
	internal static MelsaRen.IVertexList.enk* ahxo(MelsaRen.IVertexList* a, MelsaRen.IVertexList.enk* b)
	{
		*(nint*)b = (nint)a;
		return b;
	}

	/// <summary>
	/// xmin is converted to float before alur receives it; a is returned for chaining.
	/// </summary>
	internal static ColorRGBA* ahxw(ColorRGBA* a, float x, int xmin, float xmax)
	{
		alur(a, x, (float)xmin, xmax);
		return a;
	}

	/// <summary>
	/// Passes the list pointer stored at the start of a to aidi together with two zeros, filling b,
	/// which is returned.
	/// </summary>
	internal static MelsaRen.IVertexList.enk.iterator* ahzm(MelsaRen.IVertexList.enk* a, MelsaRen.IVertexList.enk.iterator* b)
	{
		aidi(b, *(nint*)a, 0, 0);
		return b;
	}
}
