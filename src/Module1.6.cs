/*
 * Thin native-memory and value helpers for the module. Typed wrappers turn an element count into a
 * byte count and pass it to my_malloc, my_realloc or my_free, so callers deal only in counts and
 * must release each block through the same allocator family. Placement new and delete overloads
 * here neither allocate nor release storage. The rest are fixed-result predicates, null-returning
 * accessors and small value operations (clamp, sign, power, ceiling, colour equality), plus
 * reference forwarding to akvl and aklg.
 */
using System.Runtime.InteropServices;
using MelsaRen;

// --------------------------------------------------------------------------------------------------------------------
// global functions
// --------------------------------------------------------------------------------------------------------------------

internal partial class Module1
{

    internal static unsafe std.dnp* acut(std.dnp* self) => self;

    /// <summary>
    /// Passes self and the result of amnt(other), both reinterpreted as ReferenceBase, to akvl,
    /// then returns self so the call can be chained like an assignment.
    /// </summary>
    internal static unsafe MelsaRen.nd* acux(MelsaRen.nd* self, MelsaRen.nd* other)
    {
        akvl((MelsaRen.ReferenceBase*)self,(MelsaRen.ReferenceBase*)amnt(other));
        return self;
    }

    /// <summary>
    /// Resizes a block of CTriangle pointers to nElems entries of 8 bytes each, so 10 entries ask
    /// my_realloc for 80 bytes; the result is whatever address my_realloc returns.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** acvh(MelsaRen.CTriangle** ptr, ulong nElems) =>
        (MelsaRen.CTriangle**)my_realloc((void*)ptr, nElems * 8ul);


    /// <summary>
    /// Calls my_malloc even when nElems is 0, requesting 0 bytes; acvk below returns null for that
    /// case without calling the allocator.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** acvj(ulong nElems) =>
        (MelsaRen.CTriangle**)my_malloc(nElems * 8ul);

    internal static unsafe MelsaRen.CTriangle** acvk(ulong nElems) =>
        nElems == 0 ? null : (MelsaRen.CTriangle**)my_malloc(nElems * 8ul);

    /// <summary>
    /// Returns false whatever way points to; the U1 attribute marshals the result as a single byte,
    /// as on every bool-returning helper in this class.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool acvs(MeshWay* way) => false;
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool acvt() => false;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool acvu(MelsaRen.bxx* self) => false;

    /// <summary>
    /// Frees unconditionally; acvw below is the variant that skips a null pointer.
    /// </summary>
    internal static unsafe void acvv(MelsaRen.MeshWay* ptr) => my_free((void*)ptr);
    internal static unsafe void acvw(MelsaRen.MeshWay* p) { if (p != null) { my_free((void*)p); } }

    /// <summary>
    /// Both return null and take no input, so callers receive no MeshWay from either.
    /// </summary>
    internal static unsafe MeshWay* acvy() => null;
    internal static unsafe MeshWay* acvz() => null;

    internal static unsafe void delete(void* ptr, void* place, de.__clr_placement_new_t tag) { }

    /// <summary>
    /// Allocates nothing and ignores size: it returns _Where as is, so the caller must already own
    /// at least size bytes there.
    /// </summary>
    internal static unsafe void* @new(ulong size, void* _Where, de.__clr_placement_new_t tag) =>
        _Where;

    internal static unsafe MeshWay** acwy() => null;

    /// <summary>
    /// Returns true whatever self points to, the opposite fixed answer to acvu above.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool acwz(MelsaRen.dnz* self) => true;
    internal static unsafe void acxa(MeshWay** p) { if (p != null) { my_free((void*)p); } }
    internal static unsafe MeshWay** acxb() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool acxc() => true;
    /// <summary>
    /// Frees without a null check, unlike acxa, which guards against null first.
    /// </summary>
    internal static unsafe void acxd(MeshWay** ptr) => my_free((void*)ptr);

    /// <summary>
    /// Fixed false answers, with the same per-type null-safe and unguarded free pair after them as
    /// for MeshWay.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool acxj(MelsaRen.bpj* value) => false;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool acxk() => false;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool acxl(MelsaRen.bsx* self) => false;
    internal static unsafe void acxm(bpj* ptr) => my_free((void*)ptr);
    internal static unsafe void acxn(bpj* p) { if (p != null) { my_free((void*)p); } }
    internal static unsafe bpj* acxq() => null;
    internal static unsafe bpj* acxr() => null;
    /// <summary>
    /// Forwards self and freeAllMemoryNow unchanged to acxs and adds no work of its own.
    /// </summary>
    internal static unsafe void acxt(MelsaRen.bpj* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) => acxs(self, freeAllMemoryNow);
    [return: MarshalAs(UnmanagedType.U1)] internal static bool acxv() => true;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool acxw(bpj* self) => true;

    /// <summary>
    /// CVertex pointer arrays use the same 8-byte-per-entry scheme as the CTriangle helpers: 4
    /// entries mean 32 bytes.
    /// </summary>
    internal static unsafe CVertex** acxx(CVertex** ptr, ulong nElems) => (CVertex**)my_realloc((void*)ptr, nElems * 8ul);
    internal static unsafe CVertex** acxz(ulong nElems) => (CVertex**)my_malloc(nElems * 8ul);
    /// <summary>
    /// A zero count yields null without touching the allocator, whereas acxz asks my_malloc for 0
    /// bytes.
    /// </summary>
    internal static unsafe CVertex** acya(ulong nElems) => nElems == 0 ? null : (CVertex**)my_malloc(nElems * 8ul);
    internal static unsafe void acyb(CVertex** ptr) => my_free((void*)ptr);
    internal static unsafe CVertex** acyd() => null;
    internal static unsafe CVertex** acye() => null;

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool acyw(ObjectPropertyVisualizationObject* self) => true;

    /// <summary>
    /// Forwards both arguments unchanged to aczz.
    /// </summary>
    internal static unsafe void aczs(MelsaRen.dod* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) => aczz(self, freeAllMemoryNow);

    /// <summary>
    /// Calls aknw on b first, then yln with self, v and b reinterpreted as float pointers, and
    /// returns b so the result can be used directly.
    /// </summary>
    internal static unsafe mi* awrv(mk* self, mi* b, mi* v) { aknw(b); yln((float*)self, (float*)v, (float*)b); return b; }
    /// <summary>
    /// Computes in double and truncates toward zero on the cast: (2, 10) gives 1024, while (2, -1)
    /// gives 0.5 and therefore 0.
    /// </summary>
    internal static int aczn(int @base, int exponent) => (int)System.Math.Pow(@base, exponent);
    /// <summary>
    /// Unlike aczn, keeps the double result, so (2.0, -1) gives 0.5.
    /// </summary>
    internal static double aczx(double @base, int exponent) => System.Math.Pow(@base, exponent);

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adah(dod* self) => false;
    /// <summary>
    /// Skips null; adal below frees without that check.
    /// </summary>
    internal static unsafe void adai(ObjectPropertyVisualizationObject.testDirectionStructure* p) { if (p != null) { my_free((void*)p); } }
    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* adaj() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool adak() => false;
    internal static unsafe void adal(ObjectPropertyVisualizationObject.testDirectionStructure* ptr) => my_free((void*)ptr);
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adan(ObjectPropertyVisualizationObject.testDirectionStructure* value) => false;
    /// <summary>
    /// Elements are 128 bytes each, so resizing to 4 elements requests 512 bytes. The null and
    /// equal-count cases behave as in ResizeTrianglePointerArray.
    /// </summary>
    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* adao(ObjectPropertyVisualizationObject.testDirectionStructure* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (ObjectPropertyVisualizationObject.testDirectionStructure*)my_malloc(nNewElems * 128ul)
        : nOldElems == nNewElems ? pOld : (ObjectPropertyVisualizationObject.testDirectionStructure*)my_realloc((void*)pOld, nNewElems * 128ul);
    /// <summary>
    /// Returns null for a zero count; otherwise requests 128 bytes per element, so 3 elements ask
    /// for 384 bytes.
    /// </summary>
    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* adap(ulong nElems) => nElems == 0 ? null : (ObjectPropertyVisualizationObject.testDirectionStructure*)my_malloc(nElems * 128ul);
    /// <summary>
    /// Has no zero check and calls my_malloc with 0 bytes when nElems is 0.
    /// </summary>
    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* adaq(ulong nElems) => (ObjectPropertyVisualizationObject.testDirectionStructure*)my_malloc(nElems * 128ul);
    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* adar(ObjectPropertyVisualizationObject.testDirectionStructure* ptr, ulong nElems) => (ObjectPropertyVisualizationObject.testDirectionStructure*)my_realloc((void*)ptr, nElems * 128ul);
    internal static unsafe ObjectPropertyVisualizationObject.testDirectionStructure* adaf() => null;

    /// <summary>
    /// Rounds up toward positive infinity: 1.2 gives 2 and -1.2 gives -1.
    /// </summary>
    internal static float adau(float x) => ceilf(x);

    /// <summary>
    /// Compares the first four bytes of each colour as one int, so two colours are equal only when
    /// all those bytes match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adav(ColorRGBA* self, ColorRGBA* col) => *(int*)self == *(int*)col;

    /// <summary>
    /// Only a strictly negative value gives -1; zero, negative zero and NaN all fail the less-than
    /// test and give 1.
    /// </summary>
    internal static unsafe float adaw(float* val) => *val < 0 ? -1f : 1f;

    /// <summary>
    /// Passes self, viewed as ReferenceBase, to aklg.
    /// </summary>
    internal static unsafe void adax(doi* self) => aklg((MelsaRen.ReferenceBase*)self);

    /// <summary>
    /// Reads the first 8 bytes of self as a long and passes that value, not the pointer, to amsu.
    /// </summary>
    internal static unsafe exo.file_system.Path* adca(exo.threading.dol* self) => amsu(*(long*)self);

    /// <summary>
    /// Reinterprets self as a float array starting at its first byte; no copy is made.
    /// </summary>
    internal static unsafe float* adci(dom* self) => (float*)self;

    /// <summary>
    /// Both forward their arguments unchanged, addd to adcz and addp to adhf.
    /// </summary>
    internal static unsafe void addd(don* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) => adcz(self, freeAllMemoryNow);
    internal static unsafe void addp(cbo* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) => adhf(self, freeAllMemoryNow);

    /// <summary>
    /// Per-type null factories, fixed true predicates and null-safe frees, one trio each for dhg,
    /// dom, RangeImageObject pointers and MeshObject pointers.
    /// </summary>
    internal static unsafe dhg* addv() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool addw(dpk* self) => true;
    internal static unsafe void addx(dhg* p) { if (p != null) { my_free((void*)p); } }
    internal static unsafe dom* adea() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adec(don* self) => true;
    internal static unsafe void aded(dom* p) { if (p != null) { my_free((void*)p); } }
    internal static unsafe RangeImageObject** adef() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adeh(dpo* self) => true;
    internal static unsafe void adei(RangeImageObject** p) { if (p != null) { my_free((void*)p); } }
    internal static unsafe MeshObject** adek() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adem(dpr* self) => true;
    internal static unsafe void aden(MeshObject** p) { if (p != null) { my_free((void*)p); } }

    /// <summary>
    /// Unguarded counterparts of the frees above: each calls my_free directly on the pointer given.
    /// </summary>
    internal static unsafe dhg* adeq() => null;
    internal static unsafe void ader(dhg* ptr) => my_free((void*)ptr);
    internal static unsafe dom* ades() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool adet() => true;
    internal static unsafe void adeu(dom* ptr) => my_free((void*)ptr);

    internal static unsafe RangeImageObject** adev() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool adew() => true;
    internal static unsafe void adex(RangeImageObject** ptr) => my_free((void*)ptr);
    internal static unsafe MeshObject** adey() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool adez() => true;
    internal static unsafe void adfa(MeshObject** ptr) => my_free((void*)ptr);

    /// <summary>
    /// Returns null whatever value is.
    /// </summary>
    internal static unsafe dom* adfh(dom* value) => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adfi(dom* value) => true;
    /// <summary>
    /// Null pOld means a fresh block of nNewElems × 16 bytes; equal counts return pOld untouched;
    /// otherwise it reallocates, so growing from 4 to 6 elements requests 96 bytes.
    /// </summary>
    internal static unsafe dom* adfk(dom* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (dom*)my_malloc(nNewElems * 16ul) : nOldElems == nNewElems ? pOld : (dom*)my_realloc((void*)pOld, nNewElems * 16ul);
    internal static unsafe dom* adfl(ulong nElems) => nElems == 0 ? null : (dom*)my_malloc(nElems * 16ul);
    /// <summary>
    /// Same three-way choice for 8-byte pointer entries: from null to 5 entries requests 40 bytes.
    /// </summary>
    internal static unsafe RangeImageObject** adfm(RangeImageObject** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (RangeImageObject**)my_malloc(nNewElems * 8ul) : nOldElems == nNewElems ? pOld : (RangeImageObject**)my_realloc((void*)pOld, nNewElems * 8ul);
    internal static unsafe RangeImageObject** adfn(ulong nElems) => nElems == 0 ? null : (RangeImageObject**)my_malloc(nElems * 8ul);
    internal static unsafe MeshObject** adfo(MeshObject** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (MeshObject**)my_malloc(nNewElems * 8ul) : nOldElems == nNewElems ? pOld : (MeshObject**)my_realloc((void*)pOld, nNewElems * 8ul);
    internal static unsafe MeshObject** adfp(ulong nElems) => nElems == 0 ? null : (MeshObject**)my_malloc(nElems * 8ul);
    /// <summary>
    /// Returns the pointer it is given, unchanged.
    /// </summary>
    internal static unsafe dom* adch(dom* self) => self;
    /// <summary>
    /// SurfaceType elements are sized at 2 bytes here, so 5 elements request 10 bytes.
    /// </summary>
    internal static unsafe SurfaceType* adfq(SurfaceType* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (SurfaceType*)my_malloc(nNewElems * 2ul) : nOldElems == nNewElems ? pOld : (SurfaceType*)my_realloc((void*)pOld, nNewElems * 2ul);
    internal static unsafe SurfaceType* adfr(ulong nElems) => nElems == 0 ? null : (SurfaceType*)my_malloc(nElems * 2ul);
    /// <summary>
    /// These unguarded variants always call the allocator, even for a count of 0, and apply the
    /// same per-type sizes as the guarded ones.
    /// </summary>
    internal static unsafe dom* adft(ulong nElems) => (dom*)my_malloc(nElems * 16ul);
    internal static unsafe dom* adfu(dom* ptr, ulong nElems) => (dom*)my_realloc((void*)ptr, nElems * 16ul);
    internal static unsafe RangeImageObject** adfv(ulong nElems) => (RangeImageObject**)my_malloc(nElems * 8ul);
    internal static unsafe RangeImageObject** adfw(RangeImageObject** ptr, ulong nElems) => (RangeImageObject**)my_realloc((void*)ptr, nElems * 8ul);
    internal static unsafe MeshObject** adfx(ulong nElems) => (MeshObject**)my_malloc(nElems * 8ul);
    internal static unsafe MeshObject** adfy(MeshObject** ptr, ulong nElems) => (MeshObject**)my_realloc((void*)ptr, nElems * 8ul);
    internal static unsafe SurfaceType* adfz(ulong nElems) => (SurfaceType*)my_malloc(nElems * 2ul);
    internal static unsafe SurfaceType* adga(SurfaceType* ptr, ulong nElems) => (SurfaceType*)my_realloc((void*)ptr, nElems * 2ul);
    /// <summary>
    /// dhg elements are sized at 8 bytes, so resizing from 2 to 3 requests 24 bytes from
    /// my_realloc.
    /// </summary>
    internal static unsafe dhg* adgb(dhg* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (dhg*)my_malloc(nNewElems * 8ul) : nOldElems == nNewElems ? pOld : (dhg*)my_realloc((void*)pOld, nNewElems * 8ul);
    internal static unsafe dhg* adgc(ulong nElems) => nElems == 0 ? null : (dhg*)my_malloc(nElems * 8ul);
    /// <summary>
    /// sbyte elements are one byte, so the element count is passed through as the byte count.
    /// </summary>
    internal static unsafe sbyte* adgd(sbyte* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (sbyte*)my_malloc(nNewElems) : nOldElems == nNewElems ? pOld : (sbyte*)my_realloc((void*)pOld, nNewElems);
    internal static unsafe sbyte* adge(ulong nElems) => nElems == 0 ? null : (sbyte*)my_malloc(nElems);
    internal static unsafe dhg* adgf(ulong nElems) => (dhg*)my_malloc(nElems * 8ul);
    internal static unsafe dhg* adgg(dhg* ptr, ulong nElems) => (dhg*)my_realloc((void*)ptr, nElems * 8ul);
    internal static unsafe sbyte* adgh(ulong nElems) => (sbyte*)my_malloc(nElems);
    internal static unsafe sbyte* adgi(sbyte* ptr, ulong nElems) => (sbyte*)my_realloc((void*)ptr, nElems);

    [return: MarshalAs(UnmanagedType.U1)] internal static bool adgj() => true;
    /// <summary>
    /// Clamps val into [min, max] after converting both bounds to float: 5.5 with bounds 0 and 3
    /// gives 3. If min exceeds max, the lower-bound test wins first, so 3 with bounds 5 and 1 gives
    /// 5.
    /// </summary>
    internal static unsafe float adgl(float* val, int* min, int* max) => *val < (float)*min ? (float)*min : *val > (float)*max ? (float)*max : *val;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool adgn() => true;

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adgo(ccx* self) => true;
    internal static unsafe void adgp(sbyte* ptr) => my_free((void*)ptr);
    internal static unsafe void adgq(sbyte* p) { if (p != null) { my_free((void*)p); } }
    internal static unsafe sbyte* adgs() => null;
    internal static unsafe sbyte* adgt() => null;
    internal static unsafe void* @new(ulong size, void* _Where, gb.__clr_placement_new_t tag) => _Where;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adgx(SurfaceType* value) => false;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool adgy() => false;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adgz(cbo* self) => false;
    internal static unsafe void adha(SurfaceType* ptr) => my_free((void*)ptr);
    internal static unsafe void adhb(SurfaceType* p) { if (p != null) { my_free((void*)p); } }
    internal static unsafe SurfaceType* adhc() => null;
    internal static unsafe SurfaceType* adhd() => null;

    /// <summary>
    /// Reads the first 8 bytes of the holder as an IMesh pointer and returns it without any check.
    /// </summary>
    internal static unsafe MelsaRen.IMesh* adhn(VelneBex.gp.__l2.MeshHolder* self) =>
        *(MelsaRen.IMesh**)self;

    /// <summary>
    /// Treats the holder's first 8 bytes as an address; true only when that address is nonzero and
    /// akwo, given the address plus 8, returns more than 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool adho(VelneBex.gp.__l2.MeshHolder* self)
    {
        // Read as a raw integer so the zero test and the +8 offset are plain integer arithmetic.
        ulong mesh = *(ulong*)self;
        return mesh != 0 && akwo(mesh + 8) > 0;
    }

    internal static unsafe void adhp(dqd* self) => aklg((MelsaRen.ReferenceBase*)self);

    /// <summary>
    /// Does nothing with self.
    /// </summary>
    internal static unsafe void adhq(dqf* self) { }

    /// <summary>
    /// Runs amux on self; when bit 0 of flags is set, also calls delete with self and 16. Either
    /// way self is returned, so flags 0 leaves the memory in place.
    /// </summary>
    internal static unsafe void* adhr(DentalConstruction.PerformanceVertexOperations* self, uint flags) { amux(self); if ((flags & 1u) != 0) delete((void*)self, 16ul); return (void*)self; }
    /// <summary>
    /// True exactly when adik(self, key, 0) returns zero or more; any negative result gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adht(dqi* self, nr* key) => adik(self, key, 0) >= 0;
    /// <summary>
    /// Same chaining pattern as acux, with amue preparing other before akvl.
    /// </summary>
    internal static unsafe dqd* adia(dqd* self, dqd* other) { akvl((ReferenceBase*)self, (ReferenceBase*)amue(other)); return self; }
    internal static unsafe dqf* adix() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adiy(dql* self) => true;
    internal static unsafe void adiz(dqf* p) { if (p != null) { my_free((void*)p); } }
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adjf(dqi* self) => false;
    internal static unsafe void adjg(nr* p) { if (p != null) { my_free((void*)p); } }
    /// <summary>
    /// Same pattern again, with alwd preparing other.
    /// </summary>
    internal static unsafe nr* awur(nr* self, nr* other) { akvl((ReferenceBase*)self, (ReferenceBase*)alwd(other)); return self; }
    internal static unsafe dqf* adji() => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static bool adjj() => true;
    internal static unsafe void adjk(dqf* ptr) => my_free((void*)ptr);
    [return: MarshalAs(UnmanagedType.U1)] internal static bool adjm() => false;
    internal static unsafe void adjn(nr* ptr) => my_free((void*)ptr);
    /// <summary>
    /// Returns null whatever value is, and adjs answers true for any input.
    /// </summary>
    internal static unsafe dqf* adjr(dqf* value) => null;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adjs(dqf* value) => true;
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool adjt(nr* value) => false;

    internal static void adjx() { }
    /// <summary>
    /// dqf elements are 72 bytes: growing from 2 to 3 elements requests 216 bytes, while equal
    /// counts return pOld without reallocating.
    /// </summary>
    internal static unsafe dqf* adjy(dqf* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (dqf*)my_malloc(nNewElems * 72ul) : nOldElems == nNewElems ? pOld : (dqf*)my_realloc((void*)pOld, nNewElems * 72ul);
    internal static unsafe dqf* adjz(ulong nElems) => nElems == 0 ? null : (dqf*)my_malloc(nElems * 72ul);
    internal static unsafe dqf* adic(dqf* self) => self;
    /// <summary>
    /// nr elements take 16 bytes and bti elements 24, so 4 bti elements from null request 96 bytes.
    /// </summary>
    internal static unsafe nr* adka(nr* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (nr*)my_malloc(nNewElems * 16ul) : nOldElems == nNewElems ? pOld : (nr*)my_realloc((void*)pOld, nNewElems * 16ul);
    internal static unsafe nr* adkb(ulong nElems) => nElems == 0 ? null : (nr*)my_malloc(nElems * 16ul);
    internal static unsafe bti* adkc(bti* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) =>
        pOld == null ? (bti*)my_malloc(nNewElems * 24ul) : nOldElems == nNewElems ? pOld : (bti*)my_realloc((void*)pOld, nNewElems * 24ul);
    internal static unsafe bti* adkd(ulong nElems) => nElems == 0 ? null : (bti*)my_malloc(nElems * 24ul);
    /// <summary>
    /// Unguarded variants: no zero-count or null-pointer test, always calling my_malloc or
    /// my_realloc with count × element size.
    /// </summary>
    internal static unsafe dqf* adkf(ulong nElems) => (dqf*)my_malloc(nElems * 72ul);
    internal static unsafe dqf* adkg(dqf* ptr, ulong nElems) => (dqf*)my_realloc((void*)ptr, nElems * 72ul);
    internal static unsafe nr* adkh(ulong nElems) => (nr*)my_malloc(nElems * 16ul);
    internal static unsafe nr* adki(nr* ptr, ulong nElems) => (nr*)my_realloc((void*)ptr, nElems * 16ul);
    internal static unsafe bti* adkj(ulong nElems) => (bti*)my_malloc(nElems * 24ul);
    internal static unsafe bti* adkk(bti* ptr, ulong nElems) => (bti*)my_realloc((void*)ptr, nElems * 24ul);
    /// <summary>
    /// Returns null whatever value is, like the two parameterless bti accessors after it.
    /// </summary>
    internal static unsafe bti* adkl(bti* value) => null;
    internal static unsafe bti* adkm() => null;
    internal static unsafe bti* adkn() => null;
    internal static unsafe void adko(bti* ptr) => my_free((void*)ptr);
} // Module1
