/*
 * Provides per-type unmanaged array helpers for render and test element types. Each helper
 * multiplies an element count by a fixed byte size (96 for RenderTriangle, 88 for CVertex, 32 for
 * RenderPoint, 28 for RenderAbleArrow, 20 for SphereWithColor, 16 for Sphere, PointWithColor and
 * nu, 4 for ColorRGBA) and passes the product to my_malloc or my_realloc; matching release helpers
 * hand pointers to my_free. Resize helpers treat a null old pointer as a fresh allocation and
 * return the old block untouched when the counts match. Alongside sit constant-returning
 * predicates and accessors, placement new/delete that only return the given address, 8-byte copy
 * helpers that return self for chaining, and thin forwarders that reinterpret self as a base type
 * for other Module1 routines.
 */
using System;

internal partial class Module1 {
    /// <summary>
    /// Hands ptr straight to my_free with no null test. The p-named helpers further down (abqb,
    /// abqn, abrp, abse) test for null first, so the caller picks which form fits.
    /// </summary>
    internal static unsafe void ablq(MelsaRen.RenderTriangle* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Always yields a null SphereWithColor pointer; no memory is obtained, so nothing here needs a
    /// matching ablt call.
    /// </summary>
    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* ablr() {
        return null;
    }

    /// <summary>
    /// MarshalAs U1 makes the bool cross the interop boundary as one byte, 0 or 1, rather than a
    /// 4-byte Win32 BOOL. This one always reports false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abls() {
        return false;
    }

    internal static unsafe void ablt(TestObjectDrawSpheresColored.SphereWithColor* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Constant null Sphere pointer, the counterpart of ablr for the Sphere element type.
    /// </summary>
    internal static unsafe MelsaRen.Sphere* ablu() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ablv() {
        return false;
    }

    /// <summary>
    /// Releases a Sphere block with no null check, mirroring ablq and ablt for its own element
    /// type.
    /// </summary>
    internal static unsafe void ablw(MelsaRen.Sphere* ptr) {
        my_free((void*)ptr);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ablx() {
        return false;
    }

    internal static unsafe void ably(MelsaRen.CVertex* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Constant null PointWithColor pointer; abmb is the matching release helper for blocks of this
    /// type.
    /// </summary>
    internal static unsafe TestObjectDrawLines.PointWithColor* ablz() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abma() {
        return false;
    }

    internal static unsafe void abmb(TestObjectDrawLines.PointWithColor* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Resizes a RenderTriangle array at 96 bytes per element. The three branches are checked in
    /// order: null old pointer, then equal counts, then a real resize.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* abmc(MelsaRen.RenderTriangle* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        // A null pOld always leads to a fresh allocation, whatever nOldElems says. Example:
        // nNewElems 4 asks my_malloc for 4 * 96 = 384 bytes.
        if (pOld == null) {
            return (MelsaRen.RenderTriangle*)my_malloc((nNewElems * 96ul));
        }

        // With equal counts the same block comes back without any allocator call, so its address
        // and contents stay as they were. Example: 5 to 5 returns pOld itself.
        if (nOldElems == nNewElems) {
            return pOld;
        }

        // Any other count goes to my_realloc at the new size. Example: growing from 2 to 5
        // triangles requests 5 * 96 = 480 bytes. The pointer that my_realloc returns is passed
        // back as is.
        return (MelsaRen.RenderTriangle*)my_realloc((void*)pOld, (nNewElems * 96ul));
    }

    /// <summary>
    /// Allocates a fresh RenderTriangle array, except that a zero count yields null and skips
    /// my_malloc entirely. Example: 0 gives null, 3 requests 288 bytes.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* abmd(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (MelsaRen.RenderTriangle*)my_malloc((nElems * 96ul));
    }

    /// <summary>
    /// Passes the point to aknw, reinterpreted as a MelsaRen.mi pointer, then returns the very
    /// pointer it was given so the call can be chained.
    /// </summary>
    internal static unsafe TestObjectDrawLines.PointWithColor* abmm(TestObjectDrawLines.PointWithColor* point) {
        aknw((MelsaRen.mi*)point);
        return point;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abmo(TestObjectDrawSpheresColored.SphereWithColor* item) {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abmp(MelsaRen.Sphere* item) {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abmq(MelsaRen.CVertex* item) {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abmr(TestObjectDrawLines.PointWithColor* item) {
        return false;
    }

    /// <summary>
    /// Unlike abmd, this has no zero-count branch: a count of 0 reaches my_malloc as a 0-byte
    /// request, and what comes back is left to my_malloc.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* abms(ulong nElems) {
        return (MelsaRen.RenderTriangle*)my_malloc((nElems * 96ul));
    }

    /// <summary>
    /// A plain my_realloc at nElems * 96 bytes, without the null-pointer or equal-count shortcuts
    /// of abmc. Example: 10 elements request 960 bytes.
    /// </summary>
    internal static unsafe MelsaRen.RenderTriangle* abmt(MelsaRen.RenderTriangle* ptr, ulong nElems) {
        return (MelsaRen.RenderTriangle*)my_realloc((void*)ptr, (nElems * 96ul));
    }

    /// <summary>
    /// Same three-way resize as abmc, with 20-byte SphereWithColor elements. Example: a null pOld
    /// with 10 spheres requests 200 bytes; 10 to 10 returns pOld unchanged.
    /// </summary>
    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* abmu(TestObjectDrawSpheresColored.SphereWithColor* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (TestObjectDrawSpheresColored.SphereWithColor*)my_malloc((nNewElems * 20ul));
        }

        if (nOldElems == nNewElems) {
            return pOld;
        }

        return (TestObjectDrawSpheresColored.SphereWithColor*)my_realloc((void*)pOld, (nNewElems * 20ul));
    }

    /// <summary>
    /// Zero count gives null without calling my_malloc; otherwise nElems * 20 bytes, so 6 spheres
    /// take 120 bytes.
    /// </summary>
    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* abmv(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (TestObjectDrawSpheresColored.SphereWithColor*)my_malloc((nElems * 20ul));
    }

    /// <summary>
    /// Three-way resize for 16-byte Sphere elements. Example: growing 3 to 8 requests 128 bytes
    /// through my_realloc.
    /// </summary>
    internal static unsafe MelsaRen.Sphere* abmw(MelsaRen.Sphere* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.Sphere*)my_malloc((nNewElems * 16ul));
        }

        if (nOldElems == nNewElems) {
            return pOld;
        }

        return (MelsaRen.Sphere*)my_realloc((void*)pOld, (nNewElems * 16ul));
    }

    /// <summary>
    /// Zero yields null; 3 spheres request 48 bytes.
    /// </summary>
    internal static unsafe MelsaRen.Sphere* abmx(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (MelsaRen.Sphere*)my_malloc((nElems * 16ul));
    }

    /// <summary>
    /// Three-way resize for 88-byte CVertex elements. Example: 2 to 4 vertices requests 352 bytes.
    /// </summary>
    internal static unsafe MelsaRen.CVertex* abmy(MelsaRen.CVertex* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.CVertex*)my_malloc((nNewElems * 88ul));
        }

        if (nOldElems == nNewElems) {
            return pOld;
        }

        return (MelsaRen.CVertex*)my_realloc((void*)pOld, (nNewElems * 88ul));
    }

    /// <summary>
    /// Zero yields null; otherwise 88 bytes per vertex, so 2 vertices take 176 bytes.
    /// </summary>
    internal static unsafe MelsaRen.CVertex* abmz(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (MelsaRen.CVertex*)my_malloc((nElems * 88ul));
    }

    /// <summary>
    /// Three-way resize for 16-byte PointWithColor elements. Example: a null pOld with 100 points
    /// requests 1600 bytes.
    /// </summary>
    internal static unsafe TestObjectDrawLines.PointWithColor* abna(TestObjectDrawLines.PointWithColor* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (TestObjectDrawLines.PointWithColor*)my_malloc((nNewElems * 16ul));
        }

        if (nOldElems == nNewElems) {
            return pOld;
        }

        return (TestObjectDrawLines.PointWithColor*)my_realloc((void*)pOld, (nNewElems * 16ul));
    }

    /// <summary>
    /// Zero yields null; otherwise 16 bytes per point.
    /// </summary>
    internal static unsafe TestObjectDrawLines.PointWithColor* abnb(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (TestObjectDrawLines.PointWithColor*)my_malloc((nElems * 16ul));
    }

    /// <summary>
    /// Three-way resize for 28-byte RenderAbleArrow elements. Example: 4 arrows request 112 bytes.
    /// </summary>
    internal static unsafe MelsaRen.RenderAbleArrow* abnc(MelsaRen.RenderAbleArrow* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.RenderAbleArrow*)my_malloc((nNewElems * 28ul));
        }

        if (nOldElems == nNewElems) {
            return pOld;
        }

        return (MelsaRen.RenderAbleArrow*)my_realloc((void*)pOld, (nNewElems * 28ul));
    }

    /// <summary>
    /// Zero yields null; otherwise 28 bytes per arrow, so 5 arrows take 140 bytes.
    /// </summary>
    internal static unsafe MelsaRen.RenderAbleArrow* abnd(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (MelsaRen.RenderAbleArrow*)my_malloc((nElems * 28ul));
    }

    /// <summary>
    /// Three-way resize where each nu element takes 16 bytes. Example: 3 to 6 elements requests 96
    /// bytes.
    /// </summary>
    internal static unsafe MelsaRen.nu* abne(MelsaRen.nu* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.nu*)my_malloc((nNewElems * 16ul));
        }

        if (nOldElems == nNewElems) {
            return pOld;
        }

        return (MelsaRen.nu*)my_realloc((void*)pOld, (nNewElems * 16ul));
    }

    /// <summary>
    /// Zero yields null; otherwise 16 bytes per element.
    /// </summary>
    internal static unsafe MelsaRen.nu* abnf(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (MelsaRen.nu*)my_malloc((nElems * 16ul));
    }

    /// <summary>
    /// Calls aluo on other first and hands its result, together with self, both viewed as
    /// ReferenceBase, to akvl. It returns self so the result can be chained like an assignment.
    /// </summary>
    internal static unsafe MelsaRen.nu* abng(MelsaRen.nu* self, MelsaRen.nu* other) {
        akvl((MelsaRen.ReferenceBase*)self, (MelsaRen.ReferenceBase*)aluo(other));
        return self;
    }

    /// <summary>
    /// Three-way resize for 4-byte ColorRGBA elements. Example: a null pOld with 256 colors
    /// requests 1024 bytes.
    /// </summary>
    internal static unsafe MelsaRen.ColorRGBA* abni(MelsaRen.ColorRGBA* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.ColorRGBA*)my_malloc((nNewElems * 4ul));
        }

        if (nOldElems == nNewElems) {
            return pOld;
        }

        return (MelsaRen.ColorRGBA*)my_realloc((void*)pOld, (nNewElems * 4ul));
    }

    /// <summary>
    /// Zero yields null; otherwise 4 bytes per color.
    /// </summary>
    internal static unsafe MelsaRen.ColorRGBA* abnj(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (MelsaRen.ColorRGBA*)my_malloc((nElems * 4ul));
    }

    /// <summary>
    /// From here to abnx come unconditional malloc/realloc pairs, one per element type. None tests
    /// for zero counts or null pointers, so 0 reaches the allocator as a 0-byte size. Example:
    /// abnk(3) requests 60 bytes.
    /// </summary>
    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* abnk(ulong nElems) {
        return (TestObjectDrawSpheresColored.SphereWithColor*)my_malloc((nElems * 20ul));
    }

    /// <summary>
    /// Passes ptr and nElems * 20 to my_realloc directly. A null ptr is not switched over to
    /// my_malloc as it is in abmu.
    /// </summary>
    internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* abnl(TestObjectDrawSpheresColored.SphereWithColor* ptr, ulong nElems) {
        return (TestObjectDrawSpheresColored.SphereWithColor*)my_realloc((void*)ptr, (nElems * 20ul));
    }

    internal static unsafe MelsaRen.Sphere* abnm(ulong nElems) {
        return (MelsaRen.Sphere*)my_malloc((nElems * 16ul));
    }

    internal static unsafe MelsaRen.Sphere* abnn(MelsaRen.Sphere* ptr, ulong nElems) {
        return (MelsaRen.Sphere*)my_realloc((void*)ptr, (nElems * 16ul));
    }

    /// <summary>
    /// 88 bytes per CVertex; 4 vertices request 352 bytes.
    /// </summary>
    internal static unsafe MelsaRen.CVertex* abno(ulong nElems) {
        return (MelsaRen.CVertex*)my_malloc((nElems * 88ul));
    }

    internal static unsafe MelsaRen.CVertex* abnp(MelsaRen.CVertex* ptr, ulong nElems) {
        return (MelsaRen.CVertex*)my_realloc((void*)ptr, (nElems * 88ul));
    }

    internal static unsafe TestObjectDrawLines.PointWithColor* abnq(ulong nElems) {
        return (TestObjectDrawLines.PointWithColor*)my_malloc((nElems * 16ul));
    }

    internal static unsafe TestObjectDrawLines.PointWithColor* abnr(TestObjectDrawLines.PointWithColor* ptr, ulong nElems) {
        return (TestObjectDrawLines.PointWithColor*)my_realloc((void*)ptr, (nElems * 16ul));
    }

    /// <summary>
    /// 28 bytes per arrow; abnt below resizes a block of the same layout.
    /// </summary>
    internal static unsafe MelsaRen.RenderAbleArrow* abns(ulong nElems) {
        return (MelsaRen.RenderAbleArrow*)my_malloc((nElems * 28ul));
    }

    internal static unsafe MelsaRen.RenderAbleArrow* abnt(MelsaRen.RenderAbleArrow* ptr, ulong nElems) {
        return (MelsaRen.RenderAbleArrow*)my_realloc((void*)ptr, (nElems * 28ul));
    }

    internal static unsafe MelsaRen.nu* abnu(ulong nElems) {
        return (MelsaRen.nu*)my_malloc((nElems * 16ul));
    }

    internal static unsafe MelsaRen.nu* abnv(MelsaRen.nu* ptr, ulong nElems) {
        return (MelsaRen.nu*)my_realloc((void*)ptr, (nElems * 16ul));
    }

    /// <summary>
    /// 4 bytes per ColorRGBA; 1000 colors request 4000 bytes.
    /// </summary>
    internal static unsafe MelsaRen.ColorRGBA* abnw(ulong nElems) {
        return (MelsaRen.ColorRGBA*)my_malloc((nElems * 4ul));
    }

    internal static unsafe MelsaRen.ColorRGBA* abnx(MelsaRen.ColorRGBA* ptr, ulong nElems) {
        return (MelsaRen.ColorRGBA*)my_realloc((void*)ptr, (nElems * 4ul));
    }

    internal static unsafe MelsaRen.CVertex* abpe() {
        return null;
    }

    /// <summary>
    /// Always true, unlike the false-returning flags above. The U1 marshalling sends it across as
    /// the byte 1.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abpf() {
        return true;
    }

    /// <summary>
    /// Clamps *val into the range [*min, *max] and returns the result. The lower bound is tested
    /// first, and *max is only read when the value is not below *min.
    /// </summary>
    internal static unsafe int abpv(int* val, int* min, int* max) {
        int value = *val;
        int lower = *min;
        int result;
        // Below the lower bound the result is *min. Example: val -2 with range [0, 3] gives 0.
        // When min exceeds max, say [10, 5], val 7 still returns 10 because this test wins.
        if (value < lower) {
            result = lower;
        }
        else {
            // From here on value is at least lower, so only the upper bound can change the result.
            int upper = *max;
            // The bound itself is kept, since the comparison is inclusive. Example: val 3 with max
            // 3 returns 3, and val 5 with max 3 returns 3 through the else branch.
            if (value <= upper) {
                result = value;
            }
            else {
                result = upper;
            }
        }

        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abpx(MelsaRen.nu* item) {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abpy() {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abpz(MelsaRen.biq* item) {
        return false;
    }

    /// <summary>
    /// Frees a nu block without a null test. abqb just below does the same but skips my_free for
    /// null.
    /// </summary>
    internal static unsafe void abqa(MelsaRen.nu* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// my_free is called only for a non-null p, so passing null is a no-op here.
    /// </summary>
    internal static unsafe void abqb(MelsaRen.nu* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abqj(MelsaRen.RenderAbleArrow* item) {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abqk() {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abql(MelsaRen.bin* item) {
        return false;
    }

    /// <summary>
    /// Frees a RenderAbleArrow block unconditionally. The null-guarded form is abqn.
    /// </summary>
    internal static unsafe void abqm(MelsaRen.RenderAbleArrow* ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe void abqn(MelsaRen.RenderAbleArrow* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.RenderAbleArrow* abqp() {
        return null;
    }

    internal static unsafe MelsaRen.RenderAbleArrow* abqq() {
        return null;
    }

    /// <summary>
    /// Forwards self and TRef, both reinterpreted as ReferenceBase, to axcw, then returns self for
    /// chaining.
    /// </summary>
    internal static unsafe MelsaRen.nu* awuw(MelsaRen.nu* self, MelsaRen.nu* TRef) {
        axcw((MelsaRen.ReferenceBase*)self, (MelsaRen.ReferenceBase*)TRef);
        return self;
    }

    /// <summary>
    /// Reinterprets the nu pointer as ReferenceBase and passes it to aklg. abuj, abup and absn do
    /// the same for their own reference types.
    /// </summary>
    internal static unsafe void abqu(MelsaRen.nu* reference) {
        aklg((MelsaRen.ReferenceBase*)reference);
    }

    /// <summary>
    /// Passes both RenderPoint double pointers to alvx unchanged. Neither pointer is read or
    /// written here.
    /// </summary>
    internal static unsafe void abqx(MelsaRen.RenderPoint** first, MelsaRen.RenderPoint** second) {
        alvx(first, second);
    }

    /// <summary>
    /// Forwards the pool and the freeAllMemoryNow flag to abrt as they are.
    /// </summary>
    internal static unsafe void abra(MelsaRen.anv* pool, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool freeAllMemoryNow) {
        abrt(pool, freeAllMemoryNow);
    }

    /// <summary>
    /// Resizes RenderPoint storage at 32 bytes per element. Example: 8 points request 256 bytes.
    /// </summary>
    internal static unsafe MelsaRen.RenderPoint* abrc(MelsaRen.RenderPoint* ptr, ulong nElems) {
        return (MelsaRen.RenderPoint*)my_realloc((void*)ptr, (nElems * 32ul));
    }

    /// <summary>
    /// Three-way resize for 32-byte RenderPoint elements: a null pOld allocates, equal counts
    /// return pOld, and any other count reallocates. Example: 8 to 16 points requests 512 bytes.
    /// </summary>
    internal static unsafe MelsaRen.RenderPoint* abrd(MelsaRen.RenderPoint* pOld, ulong nOldElems, ulong nNewElems, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.RenderPoint*)my_malloc((nNewElems * 32ul));
        }

        if (nOldElems == nNewElems) {
            return pOld;
        }

        return (MelsaRen.RenderPoint*)my_realloc((void*)pOld, (nNewElems * 32ul));
    }

    /// <summary>
    /// No zero-count branch here. abrf below returns null for 0 instead of calling my_malloc.
    /// </summary>
    internal static unsafe MelsaRen.RenderPoint* abre(ulong nElems) {
        return (MelsaRen.RenderPoint*)my_malloc((nElems * 32ul));
    }

    internal static unsafe MelsaRen.RenderPoint* abrf(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }

        return (MelsaRen.RenderPoint*)my_malloc((nElems * 32ul));
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abrm() {
        return true;
    }

    /// <summary>
    /// Reports true for any pool, null included; the pool is never dereferenced.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abrn(MelsaRen.anv* pool) {
        return true;
    }

    internal static unsafe void abro(MelsaRen.RenderPoint* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Guarded release: my_free runs only for a non-null p.
    /// </summary>
    internal static unsafe void abrp(MelsaRen.RenderPoint* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.RenderPoint* abrq() {
        return null;
    }

    internal static unsafe MelsaRen.RenderPoint* abrr() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool absb() {
        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool absc(MelsaRen.bhy* item) {
        return true;
    }

    internal static unsafe void absd(MelsaRen.ColorRGBA* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Null-guarded free for ColorRGBA blocks; absd above frees without the test.
    /// </summary>
    internal static unsafe void abse(MelsaRen.ColorRGBA* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.ColorRGBA* absg() {
        return null;
    }

    internal static unsafe MelsaRen.ColorRGBA* absh() {
        return null;
    }

    internal static unsafe void absn(MelsaRen.bjx* reference) {
        aklg((MelsaRen.ReferenceBase*)reference);
    }

    internal static unsafe void delete(void* ptr, void* where, global::ag.__clr_placement_new_t tag) {
    }

    /// <summary>
    /// Placement new: returns _Where as is, so the object is built in storage the caller already
    /// owns. size is not used to allocate anything.
    /// </summary>
    internal static unsafe void* @new(ulong size, void* _Where, global::ag.__clr_placement_new_t tag) {
        return _Where;
    }

    /// <summary>
    /// Runs alwo on self. Then, when bit 0 of flags is set, it also calls delete with self and a
    /// size of 104 bytes. self is returned in both cases.
    /// </summary>
    internal static unsafe void* abte(global::exo.error.PlatformException* self, uint flags) {
        // alwo runs before the delete, so it works on the object while the 104 bytes are still
        // held.
        alwo(self);
        // Only bit 0 counts. Example: flags 1 or 3 lead to delete; flags 0 or 2 leave the memory
        // in place.
        if ((flags & 1u) != 0u) {
            delete((void*)self, 104ul);
        }

        return (void*)self;
    }

    /// <summary>
    /// Stores the 64-bit value returned by algc(_Cont) into the first 8 bytes of self and returns
    /// self. Any bytes of self beyond those 8 are left untouched.
    /// </summary>
    internal static unsafe global::std.aok* abtf(global::std.aok* self, global::std.pi* _Cont) {
        *(long*)self = algc(_Cont);
        return self;
    }

    internal static unsafe void* @new(ulong size, void* _Where, global::da.__clr_placement_new_t tag) {
        return _Where;
    }

    internal static unsafe void delete(void* ptr, void* where, global::da.__clr_placement_new_t tag) {
    }

    /// <summary>
    /// Copies exactly one 64-bit word from source into self, then returns self so assignments can
    /// chain.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.gx.__l2.om* abtj(global::exo.text.gx.__l2.om* self, global::exo.text.gx.__l2.om* source) {
        *(long*)self = *(long*)source;
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.gw.__l2.oo* abtj(global::exo.text.gw.__l2.oo* self, global::exo.text.gw.__l2.oo* source) {
        *(long*)self = *(long*)source;
        return self;
    }

    /// <summary>
    /// This overload writes nothing into self and only returns it. Its gx and gw siblings above
    /// copy 8 bytes.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.gv.__l2.op* abtj(global::exo.text.gv.__l2.op* self, global::exo.text.gv.__l2.op* source) {
        return self;
    }

    /// <summary>
    /// abtk follows the abtj pattern: the oq and os overloads copy the first 8 bytes, while the ot
    /// overload only returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.ha.__l2.oq* abtk(global::exo.text.ha.__l2.oq* self, global::exo.text.ha.__l2.oq* source) {
        *(long*)self = *(long*)source;
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.gz.__l2.os* abtk(global::exo.text.gz.__l2.os* self, global::exo.text.gz.__l2.os* source) {
        *(long*)self = *(long*)source;
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.gy.__l2.ot* abtk(global::exo.text.gy.__l2.ot* self, global::exo.text.gy.__l2.ot* source) {
        return self;
    }

    /// <summary>
    /// abtl follows the same pattern: the ou and ov overloads copy one 64-bit word, and the ow
    /// overload leaves self unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.hd.__l2.ou* abtl(global::exo.text.hd.__l2.ou* self, global::exo.text.hd.__l2.ou* source) {
        *(long*)self = *(long*)source;
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.hc.__l2.ov* abtl(global::exo.text.hc.__l2.ov* self, global::exo.text.hc.__l2.ov* source) {
        *(long*)self = *(long*)source;
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::exo.text.hb.__l2.ow* abtl(global::exo.text.hb.__l2.ow* self, global::exo.text.hb.__l2.ow* source) {
        return self;
    }

    /// <summary>
    /// Reinterprets self as std.exception and passes it to aksh.
    /// </summary>
    internal static unsafe void abtp(global::std.bad_weak_ptr* self) {
        aksh((global::std.exception*)self);
    }

    /// <summary>
    /// Reinterprets self as std.system_error and passes it to alxl.
    /// </summary>
    internal static unsafe void abtt(global::std.ios_base.failure* self) {
        alxl((global::std.system_error*)self);
    }

    /// <summary>
    /// Reads the first 4 bytes of label as an int and casts them to VelneBex.FeatureLabel. Numeric
    /// values carry over unchanged, including ones that have no named member in that enum.
    /// </summary>
    internal static unsafe global::VelneBex.FeatureLabel abtw(global::MelsaRen.FeatureLabel* label) {
        return (global::VelneBex.FeatureLabel)(*(int*)label);
    }

    /// <summary>
    /// Copies the 8-byte state pointer from _Other into self. When that pointer is non-null, it
    /// also calls amap on the shared state, so both tokens refer to the same state.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.stop_token* abtx(global::std.stop_token* self, global::std.stop_token* _Other) {
        global::std._Stop_state* state;
        // The raw word is read once and used both for the store and for the null test. self and
        // _Other therefore cannot disagree even when they are the same object.
        long raw = *(long*)_Other;
        *(long*)self = raw;
        state = (global::std._Stop_state*)raw;
        // A null state, as in a token with no state, skips the amap call. Self still receives the
        // null word.
        if (state != null) {
            // amap gets the count 1 with memory_order_relaxed, which imposes no ordering on
            // surrounding memory operations.
            amap((global::std.cev*)state, 1u, global::std.memory_order.memory_order_relaxed);
        }

        return self;
    }

    internal static unsafe void abtz(global::std.filesystem.path* self) {
        alno((global::std.ajo*)self);
    }

    /// <summary>
    /// Passes self and source, both reinterpreted as ajo, to amaq and returns self. abua below does
    /// the same through axdk.
    /// </summary>
    internal static unsafe global::std.filesystem.path* awuz(global::std.filesystem.path* self, global::std.filesystem.path* source) {
        amaq((global::std.ajo*)self, (global::std.ajo*)source);
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.filesystem.path* abua(global::std.filesystem.path* self, global::std.filesystem.path* source) {
        axdk((global::std.ajo*)self, (global::std.ajo*)source);
        return self;
    }

    internal static unsafe void abuj(global::MelsaRen.mz* reference) {
        aklg((global::MelsaRen.ReferenceBase*)reference);
    }

    internal static unsafe void abuo(global::std.bps* self) {
        abwm((global::std.bwl*)self);
    }

    internal static unsafe void abup(global::MelsaRen.nx* reference) {
        aklg((global::MelsaRen.ReferenceBase*)reference);
    }

    /// <summary>
    /// Returns whatever alfc reports for f; this wrapper adds no logic of its own.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abuu(float f) {
        return alfc(f);
    }

    internal static unsafe void abuw(global::std.bwl* self) {
        abwm(self);
    }

    /// <summary>
    /// Reads the first 8 bytes of self as a long and returns amat of that value. awvc below does
    /// exactly the same.
    /// </summary>
    internal static unsafe global::dalsaza.ParameterBase** abvl(global::std.bey* self) {
        return amat(*(long*)self);
    }

    internal static unsafe global::dalsaza.ParameterBase** awvc(global::std.bey* self) {
        return amat(*(long*)self);
    }

    /// <summary>
    /// Converts _Val with amau and hands the result, together with self, to abwl.
    /// </summary>
    internal static unsafe void abvm(global::std.bey* self, global::dalsaza.ParameterBase** _Val) {
        abwl(self, amau(_Val));
    }

    internal static unsafe void abvn(global::std.bey* self) {
        abxd(self);
    }

    /// <summary>
    /// Delegates to abvy and returns self so the call can chain.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::MelsaRen.ml* abvz(global::MelsaRen.ml* self, global::MelsaRen.ml* w) {
        abvy(self, w);
        return self;
    }

    /// <summary>
    /// Copies one 64-bit word from source into self and returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::fmt.v11.detail.kh.__l2.bhi* abwb(global::fmt.v11.detail.kh.__l2.bhi* self, global::fmt.v11.detail.kh.__l2.bhi* source) {
        *(long*)self = *(long*)source;
        return self;
    }

    /// <summary>
    /// abxg through abxm leave self as it is and return it; source is never read.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.tx* abxg(global::std.tx* self, global::std.tx* source) {
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.ajn* abxh(global::std.ajn* self, global::std.ajn* source) {
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.cki* abxi(global::std.cki* self, global::std.cki* source) {
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.ckk* abxj(global::std.ckk* self, global::std.ckk* source) {
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.ckm* abxk(global::std.ckm* self, global::std.ckm* source) {
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.brc* abxl(global::std.brc* self, global::std.brc* source) {
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.brb* abxm(global::std.brb* self, global::std.brb* source) {
        return self;
    }

    internal static unsafe void abxp(global::google.cpw.ValInfo* info) {
    }

    internal static unsafe void abxq(global::google.cpw.cpx* item) {
    }

    internal static unsafe global::MelsaRen.DataPoint* abya() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abyb(global::MelsaRen.bxh* item) {
        return false;
    }

    /// <summary>
    /// abyc, abyh, abym, abyr, abyw and abzb free p only when it is non-null.
    /// </summary>
    internal static unsafe void abyc(global::MelsaRen.DataPoint* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe global::MelsaRen.VoronoiCell* abyf() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abyg(global::MelsaRen.btb* item) {
        return false;
    }

    internal static unsafe void abyh(global::MelsaRen.VoronoiCell* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe global::MelsaRen.VoronoiVertex* abyk() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abyl(global::MelsaRen.bte* item) {
        return false;
    }

    internal static unsafe void abym(global::MelsaRen.VoronoiVertex* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    /// <summary>
    /// Null pointer-to-pointer. The abyq flag just below reports true, unlike the false flags for
    /// DataPoint, VoronoiCell and VoronoiVertex.
    /// </summary>
    internal static unsafe global::MelsaRen.mi** abyp() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abyq(global::MelsaRen.bxk* item) {
        return true;
    }

    internal static unsafe void abyr(global::MelsaRen.mi** p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe void** abyu() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abyv(global::MelsaRen.bzr* item) {
        return true;
    }

    internal static unsafe void abyw(void** p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe global::MelsaRen.ano* abyz() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool abza(global::MelsaRen.bry* item) {
        return true;
    }

    internal static unsafe void abzb(global::MelsaRen.ano* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    /// <summary>
    /// Reinterprets self as cjv and returns whatever ambh produces.
    /// </summary>
    internal static unsafe global::std.csm* abzd(global::std.bey* self) {
        return ambh((global::std.cjv*)self);
    }

    internal static unsafe void abzf(global::google.cyl* item) {
    }

    /// <summary>
    /// Returns 7 for any item, without reading it.
    /// </summary>
    internal static unsafe int abzg(global::MelsaRen.ml* item) {
        return 7;
    }

    internal static unsafe void abzj(global::google.cum.ValInfo* info) {
    }

    internal static unsafe void abzk(global::google.cum.cun* item) {
    }

    /// <summary>
    /// Same pattern as abte: akkx runs on self viewed as a MelsaRen.String, and bit 0 of flags
    /// adds a delete of 40 bytes.
    /// </summary>
    internal static unsafe void* abzl(global::std.cyj* self, uint flags) {
        akkx((global::MelsaRen.String*)self);
        if ((flags & 1u) != 0u) {
            delete((void*)self, 40ul);
        }

        return (void*)self;
    }

    /// <summary>
    /// Runs only the akkx step of abzl, with no flags and no delete, so the 40 bytes stay
    /// allocated.
    /// </summary>
    internal static unsafe void abzm(global::std.cyj* self) {
        akkx((global::MelsaRen.String*)self);
    }

    internal static unsafe global::MelsaRen.DataPoint* abzn() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abzo() {
        return false;
    }

    /// <summary>
    /// Unconditional my_free for DataPoint; abyc is the null-guarded form.
    /// </summary>
    internal static unsafe void abzp(global::MelsaRen.DataPoint* ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe global::MelsaRen.VoronoiCell* abzq() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abzr() {
        return false;
    }

    internal static unsafe void abzs(global::MelsaRen.VoronoiCell* ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe global::MelsaRen.VoronoiVertex* abzt() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abzu() {
        return false;
    }

    internal static unsafe void abzv(global::MelsaRen.VoronoiVertex* ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe global::MelsaRen.mi** abzw() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool abzx() {
        return true;
    }

    /// <summary>
    /// Frees the pointer array with no null test; abyr is the guarded form.
    /// </summary>
    internal static unsafe void abzy(global::MelsaRen.mi** ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe void** abzz() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool acaa() {
        return true;
    }

    /// <summary>
    /// Unconditional free of a void pointer array, matching abyw without the null test.
    /// </summary>
    internal static unsafe void acab(void** ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe global::MelsaRen.ano* acac() {
        return null;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool acad() {
        return true;
    }

    internal static unsafe void acae(global::MelsaRen.ano* ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe void acaj(global::google.czk* item) {
    }

    internal static unsafe void acal(global::std.bey* self, global::dalsaza.ParameterBase** first, global::dalsaza.ParameterBase** last) {
    }
}
