/*
 * Supplies unsafe static helpers for Module1 that work directly on raw pointers. They cover
 * hash-table support for keys that are 8-byte CTriangle pointers, per-type routines that allocate,
 * resize and release blocks, comparison predicates for sorting, and small numeric selectors. Many
 * helpers read or write the leading 8, 4 or 1 bytes of a struct, so they rely on that field
 * sitting at offset zero. Block sizes are an element count times a fixed per-type byte width.
 * Blocks from my_malloc or my_realloc go back through my_free, while CTriangle pointer arrays use
 * malloc, realloc and free.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Evaluates akpe(_Val) and hands its result to aibp together with a.
    /// </summary>
    internal static unsafe void ahzn(std.axm* a, MelsaRen.mi* _Val)
    {
        aibp(a, akpe(_Val));
    }

    /// <summary>
    /// Only reinterprets the address and reads no memory, so the enx storage has to begin with what
    /// callers treat as CVertex pointers.
    /// </summary>
    internal static unsafe MelsaRen.CVertex** ahzt(MelsaRen.enx* a)
    {
        return (MelsaRen.CVertex**)a;
    }
    
    internal static unsafe void aibd(google.eoh.ValInfo* valInfo) { }
    internal static unsafe void aibe(google.eoh.eoi* info) { }
    
    /// <summary>
    /// Views the table as efp so that aiey can fill result for key, then returns result itself so
    /// the call can be chained.
    /// </summary>
    internal static unsafe google.ept* aibv(google.efi* table, google.ept* result, MelsaRen.CTriangle** key) {
        aiey((google.efp*)table, result, key);
        return result;
    }

    /// <summary>
    /// Same pattern as aibv without a key: afka fills result and result is returned.
    /// </summary>
    internal static unsafe google.ept* afgm(google.efi* table, google.ept* result) {
        afka((google.efp*)table, result);
        return result;
    }

    internal static unsafe void aicj(google.eoh* a, ulong first, ulong last) 
    {
    }

    /// <summary>
    /// Forwards k to aifp after viewing the set as an eoh table, so the set's layout has to start
    /// with the table's.
    /// </summary>
    internal static unsafe void aicl(google.ena* a, MelsaRen.CTriangle** k) {
        aifp((google.eoh*)a, k);
    }
    
    /// <summary>
    /// Lets aifq fill result from the set viewed as a table, then returns result.
    /// </summary>
    internal static unsafe google.epu* aico(google.ena* set, google.epu* result) {
        aifq((google.eoh*)set, result);
        return result;
    }

    /// <summary>
    /// Same as aico, but the result is filled by aifr.
    /// </summary>
    internal static unsafe google.epu* aicp(google.ena* set, google.epu* result) {
        aifr((google.eoh*)set, result);
        return result;
    }

    /// <summary>
    /// Releases with free rather than my_free because aijh and aiqk get these pointer arrays from
    /// malloc and realloc, and each block must go back to the allocator family it came from.
    /// </summary>
    internal static unsafe void aicq(google.epx* a, MelsaRen.CTriangle** p, ulong n) {
        free(p);
    }

    internal static unsafe void aicr(google.epx* a) { }

    internal static unsafe google.epx* aics(google.epx* a) {
        return a;
    }

    /// <summary>
    /// Writes the vertexList address into the first 8 bytes of holder and returns holder, so holder
    /// has to keep its pointer field at offset zero.
    /// </summary>
    internal static unsafe MelsaRen.IVertexList.enk* aidk(MelsaRen.IVertexList.enk* holder, MelsaRen.IVertexList* vertexList) {
        *((long*)holder) = (long)vertexList;
        return holder;
    }

    /// <summary>
    /// Calls aija(table, 1) first, then passes aihm two pointers derived from obj: one after three
    /// nested aosv steps and one after a single step, in that order. aihm fills result, which is
    /// then returned.
    /// </summary>
    internal static unsafe std.epz* aier(google.eoh* table, std.epz* result, MelsaRen.CTriangle** obj) {
        aija(table, 1);
        MelsaRen.CTriangle** single = aosv(obj);
        MelsaRen.CTriangle** triple = aosv(aosv(aosv(obj)));
        aihm(table, result, triple, single);
        return result;
    }

    /// <summary>
    /// From here through aihd, each trio pairs a helper returning null, a fixed flag for an
    /// allocator type, and a release that calls my_free only for a non-null pointer.
    /// </summary>
    internal static unsafe MelsaRen.enw* aiev() => null;

    internal static unsafe bool aiew(MelsaRen.eob* allocator) => true;

    internal static unsafe void aiex(MelsaRen.enw* p) {
         if (p != null) my_free((void*)p);
    }

    internal static unsafe MelsaRen.ens* aife() => null;
    /// <summary>
    /// The flag here is false for ens, as it is for boc in aihc, while the other flags in this
    /// group are true.
    /// </summary>
    internal static unsafe bool aifj(MelsaRen.eoe* allocator) => false;

    internal static unsafe void aifk(MelsaRen.ens* p) {
         if (p != null) my_free((void*)p);
    }

    /// <summary>
    /// Forwards the size hint to aiiz, with the set viewed as an eoh table.
    /// </summary>
    internal static unsafe void aift(google.ena* set, ulong hint) {
        aiiz((google.eoh*)set, hint);
    }
    
    internal static unsafe MelsaRen.enm* aigb() => null;
    internal static unsafe bool aigc(MelsaRen.ems* allocator) => true;
    internal static unsafe void aigd(MelsaRen.enm* p) {
        if (p != null) my_free((void*)p);
    }

    /// <summary>
    /// Checks n against aapn(v) before anything else: a larger n calls aapk, and aapl(v, n) runs in
    /// both cases. With aapn returning 4, n = 6 calls aapk and then aapl(v, 6), while n = 4 goes
    /// straight to aapl.
    /// </summary>
    internal static unsafe void aige(std.axm* v, ulong n) {
        if (n > aapn(v)) {
            aapk();
        }
        aapl(v, n);
    }

    internal static unsafe MelsaRen.enx* aigh() => null;
    internal static unsafe bool aigi(MelsaRen.eny* allocator) => true;
    internal static unsafe void aigj(MelsaRen.enx* p) {
        if (p != null) my_free((void*)p);
    }

     internal static unsafe MelsaRen.enl* aigm() => null;
    internal static unsafe bool aign(MelsaRen.enn* allocator) => true;
    internal static unsafe void aigo(MelsaRen.enl* p) {
        if (p != null) my_free((void*)p);
    }

    internal static unsafe MelsaRen.MeshCurve** aigr() => null;
    internal static unsafe bool aigs(MelsaRen.ent* allocator) => true;
    internal static unsafe void aigt(MelsaRen.MeshCurve** p) {
        if (p != null) my_free((void*)p);
    }

    internal static unsafe MelsaRen.boc* aihb() => null;
    internal static unsafe bool aihc(MelsaRen.djb* allocator) => false;
    internal static unsafe void aihd(MelsaRen.boc* p) {
        if (p != null) my_free((void*)p);
    }
    
    /// <summary>
    /// Applies aosv twice to value and returns that pointer.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** aihl(google.eoh* table, MelsaRen.CTriangle** value) {
        return aosv(aosv(value));
    }

    /// <summary>
    /// A second set of null, flag and release helpers. Unlike aiex and its peers, these release
    /// calls pass ptr to my_free without a null test, so null handling rests on my_free.
    /// </summary>
    internal static unsafe MelsaRen.enw* aihp() => null;
    internal static bool aihq() => true;
    internal static unsafe void aihr(MelsaRen.enw* ptr) { 
         my_free((void*)ptr); 
    }

    internal static unsafe MelsaRen.ens* aihs() => null;
    internal static bool aihu() => false;
    internal static unsafe void aihv(MelsaRen.ens* ptr) { 
         my_free((void*)ptr); 
    }

    internal static unsafe MelsaRen.enm* aihw() => null;
    internal static bool aihx() => true;
    internal static unsafe void aihy(MelsaRen.enm* ptr) { 
         my_free((void*)ptr); 
    }

    internal static unsafe MelsaRen.enx* aihz() => null;
    internal static bool aiia() => true;
    internal static unsafe void aiib(MelsaRen.enx* ptr) { 
         my_free((void*)ptr); 
    }

    internal static unsafe MelsaRen.enl* aiic() => null;
    internal static bool aiid() => true;
    internal static unsafe void aiie(MelsaRen.enl* ptr) { 
         my_free((void*)ptr); 
    }

    internal static unsafe MelsaRen.MeshCurve** aiif() => null;
    internal static bool aiig() => true;
    internal static unsafe void aiih(MelsaRen.MeshCurve** ptr) { 
         my_free((void*)ptr); 
    }

    internal static unsafe MelsaRen.boc* aiij() => null;
    internal static bool aiik() => false;
    internal static unsafe void aiil(MelsaRen.boc* ptr) { 
         my_free((void*)ptr); 
    }

    /// <summary>
    /// Compares only the first float of each ens and ignores the remaining bytes. A NaN there makes
    /// the result false even when both arguments are the same object.
    /// </summary>
    internal static unsafe bool aiit(MelsaRen.ens* a, MelsaRen.ens* p) {
        return (*(float*)a) == (*(float*)p);
    }
    
    internal static unsafe google.eoh.eoi* aiiu(google.eoh.eoi* b, google.epx* a) {
        return b;
    }

    internal static unsafe google.eoh.KeyInfo* aiiv(google.eoh.KeyInfo* a, google.ena.Identity* ek, google.ena.SetKey* sk, std.aiv* eq) {
        return a;
    }

    internal static unsafe google.eoh.ValInfo* aiix(google.eoh.ValInfo* b, google.eoh.eoi* a) {
        return b;
    }
    
    /// <summary>
    /// The size depends only on n, with 8 bytes for each CTriangle pointer: n = 16 requests 128
    /// bytes from malloc.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** aijh(google.epx* a, ulong n, MelsaRen.CTriangle** hint) {
         return (MelsaRen.CTriangle**)malloc(n * 8);
    }

    internal static unsafe void aijk(std.axm* a, MelsaRen.mi* first, MelsaRen.mi* last) {
    }

    /// <summary>
    /// Equality on the leading float of each brn, with the same NaN behaviour as aiit.
    /// </summary>
    internal static unsafe bool aiju(MelsaRen.brn* left, MelsaRen.brn* p) {
         return (*(float*)left) == (*(float*)p);
    }
    
    internal static unsafe google.eoh.eoi* aiiu(google.eoh.eoi* p, google.eoh.eoi* other) {
         return p;
    }
    
    /// <summary>
    /// One aosv step, whereas aihl applies two.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** aikc(google.eoh.KeyInfo* keyInfo, MelsaRen.CTriangle** value) {
        return aosv(value);
    }

    /// <summary>
    /// Through aikq these return null and fixed flags that match the allocator flags above: false
    /// for ens and boc, true for the rest.
    /// </summary>
    internal static unsafe MelsaRen.enw* aikg(MelsaRen.enw* ptr) => null;
    internal static unsafe bool aikh(MelsaRen.enw* ptr) => true;

    internal static unsafe MelsaRen.ens* aiki(MelsaRen.ens* ptr) => null;
    internal static unsafe bool aikj(MelsaRen.ens* ptr) => false;

    internal static unsafe MelsaRen.enm* aikk(MelsaRen.enm* ptr) => null;
    internal static unsafe bool aikl(MelsaRen.enm* ptr) => true;
    internal static unsafe MelsaRen.enx* aikm(MelsaRen.enx* ptr) => null;
    internal static unsafe bool aikn(MelsaRen.enx* ptr) => true;
    internal static unsafe MelsaRen.enl* aiko(MelsaRen.enl* ptr) => null;
    internal static unsafe bool aikp(MelsaRen.enl* ptr) => true;
    internal static unsafe bool aikq(MelsaRen.boc* ptr) => false;

    /// <summary>
    /// Hashes a CTriangle pointer by passing its 8-byte value to aipg, casting the result to ulong
    /// and shifting it right by three. For example, 0x1048 becomes 0x209.
    /// </summary>
    internal static unsafe ulong aiks(google.efp* a, MelsaRen.CTriangle** v) {
        return (ulong)(aipg((MelsaRen.erb*)a, *(long*)v)) >> 3;
    }
    
    /// <summary>
    /// Passes the freeAllMemoryNow choice straight to aibx.
    /// </summary>
    internal static unsafe void aikw(MelsaRen.eoe* a, bool freeAllMemoryNow) {
         aibx(a, freeAllMemoryNow);
    }
    
    /// <summary>
    /// Sizes ens blocks at 40 bytes per element. A null pOld gets a fresh block of nNewElems * 40
    /// bytes, an unchanged count returns pOld as is, and any other count resizes through
    /// my_realloc. Growing from 3 to 5 elements requests 200 bytes.
    /// </summary>
    internal static unsafe MelsaRen.ens* aikx(MelsaRen.ens* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
         if (pOld == null) {
             return (MelsaRen.ens*)my_malloc(nNewElems * 40);
         }
         if (nOldElems == nNewElems) return pOld;

         return (MelsaRen.ens*)my_realloc((void*)pOld, nNewElems * 40);
    }

    /// <summary>
    /// A zero count returns null without requesting a block; otherwise it requests nElems * 40
    /// bytes, so 2 elements give 80.
    /// </summary>
    internal static unsafe MelsaRen.ens* aiky(ulong nElems) {
        if (nElems == 0) return null;
         return (MelsaRen.ens*)my_malloc(nElems * 40);
    }
    
    /// <summary>
    /// Orders ens ascending by their first float; if either value is NaN, the result is false.
    /// </summary>
    internal static unsafe bool aikz(MelsaRen.ens* a, MelsaRen.ens* p) {
         return (*(float*)a) < (*(float*)p);
    }

    /// <summary>
    /// Copies the 8-byte key pointer into value.
    /// </summary>
    internal static unsafe void ailb(google.eoh* table, MelsaRen.CTriangle** value, MelsaRen.CTriangle** key) {
        *(long*)value = *(long*)key;
    }

    internal static unsafe google.epx* aics(google.epx* a, google.epx* b) {
        return a;
    }

    /// <summary>
    /// Stores t as the leading 64-bit value of the settings. ailq reads the same slot, so it
    /// returns whatever ailp last wrote.
    /// </summary>
    internal static unsafe void ailp(google.sparsehash_internal.eqm* set, ulong t) {
        *(long*)set = (long)t;
    }

    internal static unsafe ulong ailq(google.sparsehash_internal.eqm* settings) {
        return (ulong)(*(long*)settings);
    }

    /// <summary>
    /// Forwards the allocator and the free_all choice to aisf.
    /// </summary>
    internal static unsafe void ailv(MelsaRen.bro* allocator, bool free_all) {
         aisf(allocator, free_all);
    }

    /// <summary>
    /// Uses the same growth rules as aikx, at 8 bytes per brn element. Going from 3 to 10 elements
    /// requests 80 bytes.
    /// </summary>
    internal static unsafe MelsaRen.brn* ailw(MelsaRen.brn* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        if (pOld == null) {
            return (MelsaRen.brn*)my_malloc(nNewElems * 8);
        }
        if (nOldElems == nNewElems) return pOld;
        
        return (MelsaRen.brn*)my_realloc((void*)pOld, nNewElems * 8);
    }

    /// <summary>
    /// A zero count returns null; otherwise it requests 8 bytes per element.
    /// </summary>
    internal static unsafe MelsaRen.brn* ailx(ulong nElems) {
        if (nElems == 0) return null;
        return (MelsaRen.brn*)my_malloc(nElems * 8);
    }
    
    /// <summary>
    /// Orders brn ascending by their first float.
    /// </summary>
    internal static unsafe bool aily(MelsaRen.brn* a, MelsaRen.brn* p) {
        return (*(float*)a) < (*(float*)p);
    }

    internal static unsafe MelsaRen.brn* ailz(MelsaRen.brn* a) {
         return a;
    }

    internal static unsafe google.eoh.ValInfo* axbn(google.eoh.ValInfo* valInfo, google.eoh.ValInfo* other) {
        return valInfo;
    }

    internal static unsafe google.eoh.eoi* axbl(google.eoh.eoi* p, google.eoh.eoi* other) {
        return p;
    }

    /// <summary>
    /// Returns false whenever alkv(a, b) holds; otherwise it returns the negation of aouf(a, b).
    /// ainx uses this same two-step test to decide each exchange.
    /// </summary>
    internal static unsafe bool aime(MelsaRen.Sorter.sort_T_inverse_order_helper* helper, MelsaRen.String* a, MelsaRen.String* b) {
         if (alkv(a, b)) return false;
         return !aouf(a, b);
    }
    
    internal static unsafe MelsaRen.CTriangle** aimn(google.ena.Identity* identity, MelsaRen.CTriangle** value) {
        return value;
    }
    
    internal static unsafe void aimo(google.eoh* table, MelsaRen.CTriangle** dst, MelsaRen.CTriangle** src) {
         void* target = @new(8, (void*)dst);
         MelsaRen.CTriangle** source = aosv(src);
         *((long*)target) = *((long*)source);
    }

    internal static bool aimu() => false;

    /// <summary>
    /// Unlike aiky, this has no zero-count check, so nElems goes straight to my_malloc at 40 bytes
    /// each.
    /// </summary>
    internal static unsafe MelsaRen.ens* aimv(ulong nElems) {
        return (MelsaRen.ens*)my_malloc(nElems * 40);
    }

    /// <summary>
    /// Resizes to exactly nElems * 40 bytes, whatever the block's current size.
    /// </summary>
    internal static unsafe MelsaRen.ens* aimw(MelsaRen.ens* ptr, ulong nElems) {
        return (MelsaRen.ens*)my_realloc((void*)ptr, nElems * 40);
    }

    /// <summary>
    /// Applies aotv twice to value and returns that pointer.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** aimx(google.eoh* table, MelsaRen.CTriangle** value) {
        return aotv(aotv(value));
    }

    internal static unsafe MelsaRen.brn* aimz(ulong nElems) {
        return (MelsaRen.brn*)my_malloc(nElems * 8);
    }

    internal static unsafe MelsaRen.brn* aina(MelsaRen.brn* ptr, ulong nElems) {
        return (MelsaRen.brn*)my_realloc((void*)ptr, nElems * 8);
    }

    /// <summary>
    /// Same hashing as aiks but through the hasher: the value aipg gives for the pointer, shifted
    /// right by three.
    /// </summary>
    internal static unsafe ulong ainc(google.sparsehash_internal.eqz* hasher, MelsaRen.CTriangle** value) {
        return aipg((MelsaRen.erb*)hasher, *(long*)value) >> 3;
    }

    internal static unsafe void aine(google.eoh.KeyInfo* a, MelsaRen.CTriangle** dst, MelsaRen.CTriangle** src) {
         *((long*)dst) = *((long*)src);
    }

    /// <summary>
    /// Hashes with aiqb instead of aipg, casting to ulong before the three-bit shift; aipf does the
    /// same starting from settings.
    /// </summary>
    internal static unsafe ulong aing(google.eoh* table, MelsaRen.CTriangle** value) {
         return (ulong)(aiqb((MelsaRen.epw*)table, *(long*)value)) >> 3;
    }

     /// <summary>
     /// The constant equals ulong.MaxValue shifted right by three, which is 2^61 - 1. Times an
     /// 8-byte slot it gives 0xFFFFFFFFFFFFFFF8, which still fits in a ulong.
     /// </summary>
     internal static unsafe ulong ainh(google.eoh* table) {
         return 0x1FFFFFFFFFFFFFFF;
     }

    /// <summary>
    /// Leaves the decision on the iterator entirely to aijf.
    /// </summary>
    internal static unsafe bool aini(google.eoh* table, google.epu* it) {
        return aijf(table, it);
    }

    /// <summary>
    /// Same growth rules at 28 bytes per enm element; going from 4 to 6 elements requests 168
    /// bytes.
    /// </summary>
    internal static unsafe MelsaRen.enm* ainj(MelsaRen.enm* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        if (pOld == null) {
            return (MelsaRen.enm*)my_malloc(nNewElems * 28);
        }
        if (nOldElems == nNewElems) return pOld;

        return (MelsaRen.enm*)my_realloc((void*)pOld, nNewElems * 28);
    }

    /// <summary>
    /// A zero count returns null; otherwise it requests 28 bytes per element.
    /// </summary>
    internal static unsafe MelsaRen.enm* aink(ulong nElems) {
         if (nElems == 0) return null;
         return (MelsaRen.enm*)my_malloc(nElems * 28);
    }
    
     internal static unsafe google.eoh.ValInfo* aiix(google.eoh.ValInfo* valInfo, google.eoh.ValInfo* other) {
         return valInfo;
    }

    /// <summary>
    /// Tests _Mid against _First, then _Last against _Mid. If that second pair is exchanged, it
    /// tests _Mid against _First again, because the value at _Mid may have changed. Each exchange
    /// goes through aote and runs only when alkv and aouf are both false for the pair.
    /// </summary>
    internal static unsafe void ainx(MelsaRen.String* _First, MelsaRen.String* _Mid, MelsaRen.String* _Last, MelsaRen.Sorter.sort_T_inverse_order_helper _Pred) {
        if (!alkv(_Mid, _First) && !aouf(_Mid, _First)) {
            aote(_Mid, _First);
        }
        if (!alkv(_Last, _Mid) && !aouf(_Last, _Mid)) {
            aote(_Last, _Mid);
            if (!alkv(_Mid, _First) && !aouf(_Mid, _First)) {
                aote(_Mid, _First);
            }
        }
    }

    /// <summary>
    /// Returns true exactly when a's first float is greater than b's, so sorting with it gives
    /// descending order. For example, 3.0 vs 1.0 gives true, while 1.0 vs 3.0 and equal values give
    /// false. If either value is NaN, both tests fail and the result is true.
    /// </summary>
    internal static unsafe bool aioc(MelsaRen.Sorter.sort_T_inverse_order_helper* helper, MelsaRen.ens* a, MelsaRen.ens* b) {
         float first = (*(float*)a);
         float second = (*(float*)b);
         
         if (first == second) return false;
         return !(first < second);
    }

    /// <summary>
    /// Same descending test as aioc, applied to the leading float of each brn.
    /// </summary>
    internal static unsafe bool aiok(MelsaRen.Sorter.sort_T_inverse_order_helper* helper, MelsaRen.brn* a, MelsaRen.brn* b) {
         float first = (*(float*)a);
         float second = (*(float*)b);
         
         if (first == second) return false;
         return !(first < second);
    }
    
    internal static unsafe bool aioo(MelsaRen.CTriangle* triangle) => false;
    
    internal static unsafe MelsaRen.CTriangle** aiop(google.eoh.KeyInfo* keyInfo, MelsaRen.CTriangle** value) {
        return aotv(value);
    }
    
     /// <summary>
     /// Works like aimo, but the source pointer comes from aouc(src).
     /// </summary>
     internal static unsafe void aioq(google.eoh* table, MelsaRen.CTriangle** dst, MelsaRen.CTriangle** src) {
         void* target = @new(8, (void*)dst);
         MelsaRen.CTriangle** source = aouc(src);
         *((long*)target) = *((long*)source);
     }

    /// <summary>
    /// Applies aoud twice and reinterprets the result as a CTriangle pointer slot.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** aior(google.efp* a, std.eew* v) {
        return (MelsaRen.CTriangle**)aoud(aoud(v));
    }
    
    /// <summary>
    /// Has no zero-count check, unlike aink.
    /// </summary>
    internal static unsafe MelsaRen.enm* aiot(ulong nElems) {
        return (MelsaRen.enm*)my_malloc(nElems * 28);
    }
    internal static unsafe MelsaRen.enm* aiou(MelsaRen.enm* ptr, ulong nElems) {
        return (MelsaRen.enm*)my_realloc((void*)ptr, nElems * 28);
    }

    /// <summary>
    /// Drops the low three bits of the hash: 0x40 becomes 0x8, and any value below 8 becomes 0.
    /// </summary>
    internal static ulong aiov(ulong hash) {
        return hash >> 3;
    }
    
    internal static unsafe void aipb(google.eoh* table, sbyte* caller) { }

    internal static unsafe void aipc(google.ena.SetKey* a, MelsaRen.CTriangle** dst, MelsaRen.CTriangle** src) {
         *((long*)dst) = *((long*)src);
    }

    /// <summary>
    /// Returns the same bound as ainh.
    /// </summary>
    internal static unsafe ulong aipd(google.epx* a) {
        return 0x1FFFFFFFFFFFFFFF;
    }

    internal static unsafe ulong aipf(google.sparsehash_internal.eqm* settings, MelsaRen.CTriangle** value) {
         return (ulong)(aiqb((MelsaRen.epw*)settings, *(long*)value)) >> 3;
    }

    internal static unsafe MelsaRen.CTriangle** aipw(google.ena.Identity* a, MelsaRen.CTriangle** v) {
        return v;
    }

    /// <summary>
    /// Applies aoud once, where aior applies it twice.
    /// </summary>
    internal static unsafe MelsaRen.CTriangle** aipx(google.efp.KeyInfo* a, std.eew* v) {
        return (MelsaRen.CTriangle**)aoud(v);
    }

    internal static ulong aipz(ulong hash) {
         return hash >> 3;
    }

    internal static unsafe MelsaRen.CTriangle** aiqi(google.efi.SelectKey* selectKey, std.eew* a) {
        return (MelsaRen.CTriangle**)a;
    }

      /// <summary>
      /// Resizes with the C realloc to match aijh's malloc and aicq's free; the new size is nElems
      /// * 8 bytes.
      /// </summary>
      internal static unsafe MelsaRen.CTriangle** aiqk(google.epx* allocator, MelsaRen.CTriangle** ptr, ulong nElems) {
         return (MelsaRen.CTriangle**)realloc((void*)ptr, nElems * 8); 
      }

    internal static unsafe MelsaRen.CTriangle* aiql() => null;
    
    /// <summary>
    /// Integer form of ainx: each step calls akye when the later int is strictly greater than the
    /// earlier one. With First = 1 and Mid = 5, 5 differs from 1 and is not below it, so akye(_Mid,
    /// _First) runs. The final recheck follows the second step for the same reason as in ainx.
    /// </summary>
    internal static unsafe void airg(int* _First, int* _Mid, int* _Last, MelsaRen.Sorter.sort_T_inverse_order_helper _Pred) {
        if (*_Mid != *_First && !(*_Mid < *_First)) {
            akye(_Mid, _First);
        }
        if (*_Last != *_Mid && !(*_Last < *_Mid)) {
            akye(_Last, _Mid);
            if (*_Mid != *_First && !(*_Mid < *_First)) {
                akye(_Mid, _First);
            }
        }
    }
    
    /// <summary>
    /// Returns true only when *a &gt; *b: 7 vs 2 gives true, while 2 vs 7 and 4 vs 4 give false.
    /// Ints have no NaN, so this is a strict descending order.
    /// </summary>
    internal static unsafe bool airi(MelsaRen.Sorter.sort_T_inverse_order_helper* helper, int* a, int* b) {
        int first = (*(int*)a);
        int second = (*(int*)b);
        if (first == second) return false;
        return !(first < second);
    }

    internal static unsafe bool airv(MelsaRen.brn* ptr) => true;
    internal static bool airw() => true;
    internal static unsafe bool airx(MelsaRen.bro* allocator) => true;

    /// <summary>
    /// Has no null test, unlike airz below.
    /// </summary>
    internal static unsafe void airy(MelsaRen.brn* ptr) { 
         my_free((void*)ptr); 
    }

    internal static unsafe void airz(MelsaRen.brn* p) {
        if (p != null) my_free((void*)p);
    }
    
    internal static unsafe MelsaRen.brn* aisb(MelsaRen.brn* ptr) => null;
    internal static unsafe MelsaRen.brn* aisc() => null;
    internal static unsafe MelsaRen.brn* aisd() => null;
    /// <summary>
    /// Only reinterprets the address; no memory is read.
    /// </summary>
    internal static unsafe MelsaRen.bpj* aisk(MelsaRen.ady* a) => (MelsaRen.bpj*)a;

    /// <summary>
    /// Resizes MeshWay blocks at 104 bytes per element, so 3 elements request 312 bytes.
    /// </summary>
    internal static unsafe MelsaRen.MeshWay* aism(MelsaRen.MeshWay* pOld, ulong nElems) {
         return (MelsaRen.MeshWay*)my_realloc((void*)pOld, nElems * 104);
    }

    /// <summary>
    /// Same growth rules at 104 bytes per element; going from 2 to 5 elements requests 520 bytes.
    /// </summary>
    internal static unsafe MelsaRen.MeshWay* aisn(MelsaRen.MeshWay* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        if (pOld == null) {
            return (MelsaRen.MeshWay*)my_malloc(nNewElems * 104);
        }
        if (nOldElems == nNewElems) return pOld;
        return (MelsaRen.MeshWay*)my_realloc((void*)pOld, nNewElems * 104);
    }

    /// <summary>
    /// Has no zero-count check, unlike aisp.
    /// </summary>
    internal static unsafe MelsaRen.MeshWay* aiso(ulong nElems) {
         return (MelsaRen.MeshWay*)my_malloc(nElems * 104);
    }
    
    /// <summary>
    /// A zero count returns null; otherwise it requests 104 bytes per element.
    /// </summary>
    internal static unsafe MelsaRen.MeshWay* aisp(ulong nElems) {
         if (nElems == 0) return null;
         return (MelsaRen.MeshWay*)my_malloc(nElems * 104);
    }

    /// <summary>
    /// Returns _Where as given and allocates nothing; the size argument is not read.
    /// </summary>
    internal static unsafe void* @new(ulong __unnamed000, void* _Where, dc.__clr_placement_new_t __unnamed002) {
         return _Where;
    }
    
    /// <summary>
    /// Sets the first 4 bytes of the label to the int 0 and returns the same pointer.
    /// </summary>
    internal static unsafe MelsaRen.FeatureLabel* yip(MelsaRen.FeatureLabel* a) {
         *(int*)a = 0; 
         return a;
    }

    /// <summary>
    /// When the values are equal, or either one is NaN, the comparison is false and *v is returned.
    /// </summary>
    internal static unsafe float aitf(float* u, float* v) {
        // max(*u, *v)
        if (*u > *v) return *u;
        return *v;
    }
    
    /// <summary>
    /// Returns the larger int; on a tie it returns the second, which has the same value.
    /// </summary>
    internal static unsafe int aitg(int* u, int* v) {
        int first = (*(int*)u);
        int second = (*(int*)v);
        return (first > second) ? first : second;
    }
    
    internal static unsafe MelsaRen.mx* awxs(MelsaRen.bab* source) {
        return (MelsaRen.mx*)source;
    }
    
    /// <summary>
    /// True when the first byte is zero, so an err that has just passed through aitt tests true.
    /// </summary>
    internal static unsafe bool aitr(MelsaRen.err* a) {
        return (*(byte*)a) == 0; 
    }
    
    /// <summary>
    /// Clears only the first byte and returns the same pointer.
    /// </summary>
    internal static unsafe MelsaRen.err* aitt(MelsaRen.err* a) {
        *(sbyte*)a = 0;
        return a;
    }

    internal static unsafe int* awxv(MelsaRen.mx* a) {
        return (int*)a;
    }

    /// <summary>
    /// Adds the leading 64-bit values of left and right and stores the sum in result: 1500 + 250
    /// stores 1750. Both operands are read before the store, so result may be one of them. The sum
    /// wraps on overflow unless the build uses checked arithmetic.
    /// </summary>
    internal static unsafe std.chrono.qj* aiua(std.chrono.qj* result, std.chrono.qj* left, std.chrono.qj* right) {
        *((long*)result) = *((long*)left) + *((long*)right);
        return result;
    }
    
    /// <summary>
    /// Passes result, viewed as vs, to aiud together with altd(right), then returns result.
    /// </summary>
    internal static unsafe std.vp* aiue(std.vp* result, std.chrono.qf* right) {
        aiud((std.vs*)result, altd(right));
        return result;
    }

    /// <summary>
    /// The matching placement delete releases nothing.
    /// </summary>
    internal static unsafe void delete(void* ptr, void* where, ew.__clr_placement_new_t tag) { }
    
    internal static unsafe void* @new(ulong __unnamed000, void* _Where, ew.__clr_placement_new_t __unnamed002) {
        return _Where;
    }
    
    /// <summary>
    /// Returns 0, 1 or 2 for whichever of u, v, w has the largest absolute value, with ties going
    /// to the earlier index. With u = -5, v = 2, w = 3, absU is 5 and is below neither 2 nor 3, so
    /// it returns 0. With u = 1, v = -4, w = 4, absU &lt; absV but absV is not below absW, so it
    /// returns 1.
    /// </summary>
    internal static unsafe int aiuf(double* u, double* v, double* w) {
        double absW = Math.Abs((double)(*(double*)w));
        double absV = Math.Abs((double)(*(double*)v)); 
        double absU = Math.Abs((double)(*(double*)u));
        
        if (absU < absV) {
             if (absV < absW) return 2;
             return 1; 
        } 
        if (absU < absW) return 2;
        return 0;
    }

    /// <summary>
    /// Makes the same selection on signed values without Math.Abs. Now u = -5, v = 2, w = 3 returns
    /// 2, since -5 &lt; 2 and 2 &lt; 3.
    /// </summary>
    internal static unsafe int aiug(double* u, double* v, double* w) {
        double first = (double)(*(double*)u);
        double second = (double)(*(double*)v);
        
        if (first < second) {
            if (second < (double)(*(double*)w)) return 2;
            return 1;
        }
        if (first < (double)(*(double*)w)) return 2;
        return 0;
    }

    /// <summary>
    /// Forwards the allocator and the free_all choice to aiup.
    /// </summary>
    internal static unsafe void aiuu(MelsaRen.erw* allocator, bool free_all) {
         aiup(allocator, free_all);
    }
    
    /// <summary>
    /// Null, flag and release helpers for wh; aiva tests for null before my_free, while aivc passes
    /// ptr straight through.
    /// </summary>
    internal static unsafe MelsaRen.wh* aiux() => null;
    internal static unsafe bool aiuz(MelsaRen.erw* allocator) => true;
    internal static unsafe void aiva(MelsaRen.wh* p) {
        if (p != null) my_free((void*)p);
    }
    internal static unsafe MelsaRen.wh* aivb() => null;
    internal static unsafe void aivc(MelsaRen.wh* ptr) { my_free((void*)ptr); }
    
    /// <summary>
    /// Same growth rules at 16 bytes per wh element; going from 1 to 4 elements requests 64 bytes.
    /// </summary>
    internal static unsafe MelsaRen.wh* aive(MelsaRen.wh* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        if (pOld == null) {
             return (MelsaRen.wh*)my_malloc(nNewElems * 16);
        }
        
        if (nOldElems == nNewElems) return pOld;
        
        return (MelsaRen.wh*)my_realloc((void*)pOld, nNewElems * 16); 
    }

    /// <summary>
    /// A zero count returns null; otherwise it requests 16 bytes per element.
    /// </summary>
    internal static unsafe MelsaRen.wh* aivf(ulong nElems) {
         if (nElems == 0) return null;
         return (MelsaRen.wh*)my_malloc(nElems * 16);
    }
}
