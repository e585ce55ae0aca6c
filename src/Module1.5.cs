/*
 * Helpers that sit behind native-style data structures. Several pairs of opaque structs are copied
 * by their first eight bytes. Teardown routines release a block only when bit 0 of a flags word is
 * set. Allocation helpers turn element counts into byte counts, and the count-to-byte conversions
 * for 8-byte slots are capped so the size cannot wrap. Float range tests, colour-mapping
 * forwarders and the hashing and key accessors for tables of CVertex pointers are also here. The
 * shared state is the static mfe, set through acgw, and the guard helpers release a held block
 * only when its stored address is nonzero.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>
    /// Copies the first eight bytes of source over the first eight bytes of a and returns a, so
    /// calls can be chained. acau, acav, acaw, acax and acaz repeat this for their own struct
    /// types.
    /// </summary>
    internal static solveren.threading.hh.__l1.bqa* acat(solveren.threading.hh.__l1.bqa* a, solveren.threading.hh.__l1.bqa* source)
    {
        *(long*)a = *(long*)source;
        return a;
    }
    internal static solveren.threading.hh.__l1.bpz* acau(solveren.threading.hh.__l1.bpz* a, solveren.threading.hh.__l1.bpz* source)
    {
        *(long*)a = *(long*)source;
        return a;
    }
    internal static solveren.threading.hh.__l1.bpy* acav(solveren.threading.hh.__l1.bpy* a, solveren.threading.hh.__l1.bpy* source)
    {
        *(long*)a = *(long*)source;
        return a;
    }
    internal static solveren.threading.hh.__l1.bpx* acaw(solveren.threading.hh.__l1.bpx* a, solveren.threading.hh.__l1.bpx* source)
    {
        *(long*)a = *(long*)source;
        return a;
    }
    internal static solveren.threading.hh.__l1.bpw* acax(solveren.threading.hh.__l1.bpw* a, solveren.threading.hh.__l1.bpw* source)
    {
        *(long*)a = *(long*)source;
        return a;
    }
    internal static solveren.threading.hi.__l1.bpv* acay(solveren.threading.hi.__l1.bpv* a, solveren.threading.hi.__l1.bpv* source)
    {
        return a;
    }
    internal static solveren.threading.hi.__l1.bpu* acaz(solveren.threading.hi.__l1.bpu* a, solveren.threading.hi.__l1.bpu* source)
    {
        *(long*)a = *(long*)source;
        return a;
    }
    internal static solveren.threading.hg.__l1.bpt* acba(solveren.threading.hg.__l1.bpt* a, solveren.threading.hg.__l1.bpt* source)
    {
        return a;
    }
    internal static solveren.threading.he.__l1.bpi* acbb(solveren.threading.he.__l1.bpi* a, solveren.threading.he.__l1.bpi* source)
    {
        return a;
    }
    internal static solveren.threading.he.__l1.bph* acbc(solveren.threading.he.__l1.bph* a, solveren.threading.he.__l1.bph* source)
    {
        return a;
    }
    internal static solveren.threading.he.__l1.bpg* acbd(solveren.threading.he.__l1.bpg* a, solveren.threading.he.__l1.bpg* source)
    {
        return a;
    }
    internal static solveren.threading.he.__l1.bpf* acbe(solveren.threading.he.__l1.bpf* a, solveren.threading.he.__l1.bpf* source)
    {
        return a;
    }
    internal static solveren.threading.he.__l1.bpe* acbf(solveren.threading.he.__l1.bpe* a, solveren.threading.he.__l1.bpe* source)
    {
        return a;
    }
    /// <summary>
    /// Runs akkx on the value first, then frees the 40-byte block only when bit 0 of flags is set.
    /// With flags 0 the value is torn down but its storage stays in place; with flags 1 both
    /// happen. a is returned either way.
    /// </summary>
    internal static void* acbh(std.cul* a, uint flags)
    {
        akkx((MelsaRen.String*)a);
        if ((flags & 1u) != 0u)
        {
            delete((void*)a, 40UL);
        }
        return a;
    }
    /// <summary>
    /// Tears the value down through akkx without releasing its storage, for values whose memory is
    /// owned elsewhere.
    /// </summary>
    internal static void acbi(std.cul* a)
    {
        akkx((MelsaRen.String*)a);
    }
    internal static bool acbj(MelsaRen.DataPoint* /*unnamed*/ a)
    {
        return false;
    }
    internal static bool acbk(MelsaRen.VoronoiCell* /*unnamed*/ a)
    {
        return false;
    }
    internal static bool acbl(MelsaRen.VoronoiVertex* /*unnamed*/ a)
    {
        return false;
    }
    internal static MelsaRen.ano* acbm(MelsaRen.ano* /*unnamed*/ a)
    {
        return null;
    }
    internal static bool acbn(MelsaRen.ano* /*unnamed*/ a)
    {
        return true;
    }
    internal static std.csm* awvh(std.bey* a)
    {
        return axdl((std.cjv*)a);
    }
    internal static google.cum.ValInfo* acby(google.cum.ValInfo* a, google.cum.ValInfo* /*unnamed*/ b)
    {
        return a;
    }
    internal static google.cum.cun* acbz(google.cum.cun* a, google.cum.cun* /*unnamed*/ b)
    {
        return a;
    }
    internal static google.cpw.ValInfo* accb(google.cpw.ValInfo* a, google.cpw.ValInfo* /*unnamed*/ b)
    {
        return a;
    }
    internal static google.cpw.cpx* accc(google.cpw.cpx* a, google.cpw.cpx* /*unnamed*/ b)
    {
        return a;
    }
    /// <summary>
    /// Reaches the string by applying ambj twice to v and reinterpreting the result. acch does the
    /// same through ambl, and accf and acci do it through ambk and ambm for std.cyj values.
    /// </summary>
    internal static MelsaRen.String* accd(google.cum* a, std.cul* v)
    {
        return ((MelsaRen.String*)ambj(ambj(v)));
    }
    internal static MelsaRen.String* accf(google.cpw* a, std.cyj* v)
    {
        return ((MelsaRen.String*)ambk(ambk(v)));
    }
    internal static MelsaRen.String* acch(google.cum* a, std.cul* v)
    {
        return ((MelsaRen.String*)ambl(ambl(v)));
    }
    internal static MelsaRen.String* acci(google.cpw* a, std.cyj* v)
    {
        return ((MelsaRen.String*)ambm(ambm(v)));
    }
    /// <summary>
    /// Hashes the string with alkr and ignores the table pointer a; accx does the same for the
    /// other table type.
    /// </summary>
    internal static ulong accn(google.cum* a, MelsaRen.String* v)
    {
        return alkr(v);
    }
    internal static google.czk* accs(google.czk* a, google.czk* /*unnamed*/ b)
    {
        return a;
    }
    internal static ulong accx(google.cpw* a, MelsaRen.String* v)
    {
        return alkr(v);
    }
    /// <summary>
    /// Allocates room for n elements of 40 bytes each, so n = 3 requests 120 bytes. The third
    /// argument is ignored, and the block comes back uninitialised from malloc.
    /// </summary>
    internal static std.cyj* acdd(google.cyl* a, ulong n, std.cyj* /*unnamed*/ b)
    {
        return (std.cyj*)(malloc(n * 40UL));
    }
    internal static google.cyl* acde(google.cyl* a, google.cyl* /*unnamed*/ b)
    {
        return a;
    }
    /// <summary>
    /// Unlike accd, ambj is applied only once here, so this returns one step of indirection less
    /// for the same input.
    /// </summary>
    internal static MelsaRen.String* acdi(google.cum.KeyInfo* a, std.cul* v)
    {
        return ((MelsaRen.String*)ambj(v));
    }
    internal static MelsaRen.String* acdj(google.cpw.KeyInfo* a, std.cyj* v)
    {
        return ((MelsaRen.String*)ambk(v));
    }
    internal static MelsaRen.String* acdk(google.cum.KeyInfo* a, std.cul* v)
    {
        return ((MelsaRen.String*)ambl(v));
    }
    internal static MelsaRen.String* acdl(google.cpw.KeyInfo* a, std.cyj* v)
    {
        return ((MelsaRen.String*)ambm(v));
    }
    /// <summary>
    /// Allocates n elements of 40 bytes for std.cul storage, for example n = 2 gives 80 bytes.
    /// </summary>
    internal static std.cul* acdr(google.czk* a, ulong n, std.cul* /*unnamed*/ b)
    {
        return (std.cul*)(malloc(n * 40UL));
    }
    /// <summary>
    /// Treats the stored element itself as the key by reinterpreting p as a string pointer, with no
    /// conversion.
    /// </summary>
    internal static MelsaRen.String* acdx(google.cqw.SelectKey* a, std.cul* p)
    {
        return ((MelsaRen.String*)p);
    }
    internal static MelsaRen.String* acdy(google.chq.SelectKey* a, std.cyj* p)
    {
        return ((MelsaRen.String*)p);
    }
    internal static MelsaRen.String* acdz(google.cqw.SelectKey* a, std.cul* p)
    {
        return ((MelsaRen.String*)p);
    }
    internal static MelsaRen.String* acea(google.chq.SelectKey* a, std.cyj* p)
    {
        return ((MelsaRen.String*)p);
    }
    /// <summary>
    /// Resizes the block to hold n elements of 40 bytes through realloc. The returned pointer may
    /// differ from p, so callers must use the result.
    /// </summary>
    internal static std.cul* aceg(google.czk* a, std.cul* p, ulong n)
    {
        return (std.cul*)(realloc(p, n * 40UL));
    }
    internal static std.cyj* acei(google.cyl* a, std.cyj* p, ulong n)
    {
        return (std.cyj*)(realloc(p, n * 40UL));
    }
    internal static solveren.text.unicode.internals.djl* acev(solveren.text.unicode.internals.djl* a, byte* end)
    {
        *(byte**)a = end;
        return a;
    }
    /// <summary>
    /// Converts a null-terminated UTF-16 buffer into a managed string. A null pointer maps to a
    /// null string rather than throwing, and otherwise characters are read up to the first '\0'.
    /// </summary>
    internal static string /*unsafe*/ ysv(char* str)
    {
        if (str == null)
        {
            return null;
        }
        return new string(str);
    }
    /// <summary>
    /// Tears down the object with amdk, then releases its 712-byte block when bit 0 of flags is
    /// set. The object's address is returned in both cases.
    /// </summary>
    internal static void* acfh(solveren.threading.Supervisor* a, uint flags)
    {
        amdk(a);
        if ((flags & 1u) != 0u)
        {
            delete((void*)a, 712UL);
        }
        return a;
    }
    /// <summary>
    /// Hands the object to aklg viewed as a ReferenceBase; acfv, acgg, acgx and acrm do the same
    /// for their own types.
    /// </summary>
    internal static void acfn(MelsaRen.nm* a)
    {
        aklg((MelsaRen.ReferenceBase*)a);
    }
    internal static void acfv(MelsaRen.nn* a)
    {
        aklg((MelsaRen.ReferenceBase*)a);
    }
    internal static void acgg(MelsaRen.no* a)
    {
        aklg((MelsaRen.ReferenceBase*)a);
    }
    /// <summary>
    /// Converts to the MelsaRen form of RetVal and builds a managed string from what amgl returns.
    /// </summary>
    internal static string CreateStringFromRetVal(VelneBex.RetVal rvDotNet)
    {
        return new string(amgl((MelsaRen.RetVal)rvDotNet));
    }
    internal static string CreateStringFromRetVal(MelsaRen.RetVal rvDotNet)
    {
        return new string(amgl(rvDotNet));
    }
    /// <summary>
    /// Hands the scalar x and its range [xmin, xmax] to alur, which fills the colour at a, and
    /// returns a. The next seven methods follow the same shape, each calling a different routine:
    /// amfr, amfq, amfp, amfo, amfn, amfm and amfl.
    /// </summary>
    internal static MelsaRen.ColorRGBA* acgl(MelsaRen.ColorRGBA* a, float x, float xmin, float xmax)
    {
        alur(a, x, xmin, xmax);
        return a;
    }
    internal static MelsaRen.ColorRGBA* acgm(MelsaRen.ColorRGBA* a, float x, float xmin, float xmax)
    {
        amfr(a, x, xmin, xmax);
        return a;
    }
    internal static MelsaRen.ColorRGBA* acgn(MelsaRen.ColorRGBA* a, float x, float xmin, float xmax)
    {
        amfq(a, x, xmin, xmax);
        return a;
    }
    internal static MelsaRen.ColorRGBA* acgo(MelsaRen.ColorRGBA* a, float x, float xmin, float xmax)
    {
        amfp(a, x, xmin, xmax);
        return a;
    }
    internal static MelsaRen.ColorRGBA* acgp(MelsaRen.ColorRGBA* a, float x, float xmin, float xmax)
    {
        amfo(a, x, xmin, xmax);
        return a;
    }
    internal static MelsaRen.ColorRGBA* acgq(MelsaRen.ColorRGBA* a, float x, float xmin, float xmax)
    {
        amfn(a, x, xmin, xmax);
        return a;
    }
    internal static MelsaRen.ColorRGBA* acgr(MelsaRen.ColorRGBA* a, float x, float xmin, float xmax)
    {
        amfm(a, x, xmin, xmax);
        return a;
    }
    internal static MelsaRen.ColorRGBA* acgs(MelsaRen.ColorRGBA* a, float x, float xmin, float xmax)
    {
        amfl(a, x, xmin, xmax);
        return a;
    }
    /// <summary>
    /// Overwrites the module-wide mfe value, which every later reader of mfe in this class will
    /// see.
    /// </summary>
    internal static void acgw(ulong flag)
    {
        mfe = flag;
    }
    internal static void acgx(MelsaRen.ob* a)
    {
        aklg((MelsaRen.ReferenceBase*)a);
    }
    /// <summary>
    /// Reads the array pointer stored at the start of a and steps index elements into it. Pointer
    /// arithmetic scales by eight bytes, so index 3 lands 24 bytes past the start. No bounds check
    /// is made.
    /// </summary>
    internal static ulong* achk(MelsaRen.dla* a, long index)
    {
        return (*(ulong**)a + index);
    }
    /// <summary>
    /// Releases the array whose pointer is stored at the start of a through akmv. The stored
    /// pointer itself is left unchanged.
    /// </summary>
    internal static void achl(MelsaRen.dla* a)
    {
        akmv(*(void**)a);
    }
    /// <summary>
    /// Allocates size eight-byte slots through akum and stores the block pointer at the start of a.
    /// 2305843009213693951 is the largest count whose byte size still fits in a ulong, so larger
    /// counts request ulong.MaxValue instead of wrapping. For example, size 4 asks for 32 bytes,
    /// while size -1 becomes 18446744073709551615 after the cast and therefore asks for
    /// ulong.MaxValue.
    /// </summary>
    internal static MelsaRen.dla* achm(MelsaRen.dla* a, int size)
    {
        ulong b;
        ulong c = ((ulong)size);
        if (c <= 2305843009213693951UL)
        {
            b = c * 8UL;
        }
        else
        {
            b = ulong.MaxValue;
        }
        *(ulong**)a = ((ulong*)(akum(b)));
        return a;
    }
    /// <summary>
    /// Returns the stored DicomImage pointer array without copying it. acho offsets into that array
    /// by index, eight bytes per step.
    /// </summary>
    internal static solveren.dicom.DicomImage** achn(MelsaRen.dlb* a)
    {
        return *(solveren.dicom.DicomImage***)a;
    }
    internal static solveren.dicom.DicomImage** acho(MelsaRen.dlb* a, long index)
    {
        return (*(solveren.dicom.DicomImage***)a + index);
    }
    internal static void achp(MelsaRen.dlb* a)
    {
        akmv(*(void**)a);
    }
    /// <summary>
    /// Same sizing rule as achm, applied to an array of DicomImage pointers: counts above
    /// 2305843009213693951, including any negative size, request ulong.MaxValue bytes.
    /// </summary>
    internal static MelsaRen.dlb* achq(MelsaRen.dlb* a, int size)
    {
        ulong b;
        ulong c = ((ulong)size);
        if (c <= 2305843009213693951UL)
        {
            b = c * 8UL;
        }
        else
        {
            b = ulong.MaxValue;
        }
        *(solveren.dicom.DicomImage***)a = ((solveren.dicom.DicomImage**)(akum(b)));
        return a;
    }
    internal static void achr(std.dlc* a, std.filesystem.path* _Val)
    {
        acia(a, amhi(_Val));
    }
    internal static void achs(std.dlc* a)
    {
        acib(a);
    }
    /// <summary>
    /// Destroys the path's contents through alno, then frees the 32-byte path object only when bit
    /// 0 of flags is set.
    /// </summary>
    internal static void* achz(std.filesystem.path* a, uint flags)
    {
        alno((std.ajo*)a);
        if ((flags & 1u) != 0u)
        {
            delete((void*)a, 32UL);
        }
        return a;
    }
    internal static std.dlh* acig(std.dlc* a)
    {
        return amhg((std.dlg*)a);
    }
    internal static void acii(std.dlc* a, std.filesystem.path* /*unnamed*/ b, std.filesystem.path* /*unnamed*/ c)
    {
    }
    internal static std.dlh* awwb(std.dlc* a)
    {
        return axdm((std.dlg*)a);
    }
    internal static char* acio(std.filesystem.path* a)
    {
        return alnu((std.ajo*)a);
    }
    /// <summary>
    /// Fills a from whatever amho yields for _Source, through amaq, and returns a.
    /// </summary>
    internal static std.filesystem.path* abua(std.filesystem.path* a, std.ajo* _Source)
    {
        amaq((std.ajo*)a, amho(_Source));
        return a;
    }
    internal static bool acjj(VelneBex.gr.__l2.dln* /*unnamed*/ a)
    {
        return true;
    }
    /// <summary>
    /// Hands the 24-byte block to amiq only when _Dealloc is true. Otherwise nothing is done and
    /// the block stays allocated.
    /// </summary>
    internal static void acjl(std.dls* a, bool _Dealloc)
    {
        if (_Dealloc)
        {
            amiq((void*)a, 24UL);
        }
    }
    internal static MelsaRen.dlo* acjt()
    {
        return null;
    }
    internal static bool acju(MelsaRen.dlp* a)
    {
        return true;
    }
    /// <summary>
    /// Frees p only when it is non-null; acka below passes its pointer to my_free without that
    /// check.
    /// </summary>
    internal static void acjv(MelsaRen.dlo* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }
    internal static MelsaRen.dlo* acjy()
    {
        return null;
    }
    internal static bool acjz()
    {
        return true;
    }
    internal static void acka(MelsaRen.dlo* ptr)
    {
        my_free((void*)ptr);
    }
    internal static MelsaRen.dlo* ackb(MelsaRen.dlo* /*unnamed*/ a)
    {
        return null;
    }
    internal static bool ackc(MelsaRen.dlo* /*unnamed*/ a)
    {
        return true;
    }
    internal static bool acke()
    {
        return true;
    }
    internal static MelsaRen.CVertex** ackf()
    {
        return null;
    }
    internal static std.cuh* ackg(std.cuh* a)
    {
        return a;
    }
    /// <summary>
    /// Returns the value from amii, which acki and ackl use as the upper limit.
    /// </summary>
    internal static float ackh()
    {
        return amii();
    }
    /// <summary>
    /// True only when f lies strictly above the value from amii. Equality counts as false.
    /// </summary>
    internal static bool acki(float f)
    {
        float a = amii();
        return f > a;
    }
    internal static float ackj()
    {
        return amij();
    }
    /// <summary>
    /// True only when f lies strictly below the value from amij.
    /// </summary>
    internal static bool ackk(float f)
    {
        float a = amij();
        return f < a;
    }
    /// <summary>
    /// True when f lies outside the open band between amij and amii. The upper test runs first, and
    /// amij is only fetched when that test fails.
    /// </summary>
    internal static bool ackl(float f)
    {
        var a = amii();
        if (!(f > a))
        {
            var b = amij();
            return f < b;
        }
        return true;
    }
    /// <summary>
    /// Returns true as soon as alfc accepts f. Otherwise it applies the same two tests as ackl.
    /// </summary>
    internal static bool ackm(float f)
    {
        if (!alfc(f))
        {
            var a = amii();
            if (!(f > a))
            {
                var b = amij();
                return f < b;
            }
            return true;
        }
        return true;
    }
    /// <summary>
    /// Passes freeAllMemoryNow through to ackv unchanged.
    /// </summary>
    internal static void ackn(MelsaRen.ajg* a, bool freeAllMemoryNow)
    {
        ackv(a, freeAllMemoryNow);
    }
    internal static bool ackp(MelsaRen.ajg* /*unnamed*/ a)
    {
        return true;
    }
    internal static void ackq(MelsaRen.CTriangle** ptr)
    {
        my_free((void*)ptr);
    }
    internal static void ackr(MelsaRen.CTriangle** p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }
    internal static MelsaRen.CTriangle** ackt()
    {
        return null;
    }
    /// <summary>
    /// Uses the same alur routine as acgl, but with integer bounds for the range.
    /// </summary>
    internal static MelsaRen.ColorRGBA* acky(MelsaRen.ColorRGBA* a, float x, int xmin, int xmax)
    {
        alur(a, x, xmin, xmax);
        return a;
    }
    /// <summary>
    /// Calls akvl on a and the value amje gives for other, both viewed as ReferenceBase, then
    /// returns a for chaining.
    /// </summary>
    internal static MelsaRen.nq* aclf(MelsaRen.nq* a, MelsaRen.nq* other)
    {
        akvl((MelsaRen.ReferenceBase*)a, (MelsaRen.ReferenceBase*)amje(other));
        return a;
    }
    /// <summary>
    /// Writes the radius into the first four bytes of the object.
    /// </summary>
    internal static void acli(MelsaRen.ml* a, float radiusOfInfluence)
    {
        *(float*)a = radiusOfInfluence;
    }
    internal static MelsaRen.MeshCurveVertex** aclq()
    {
        return null;
    }
    internal static bool aclr(MelsaRen.dlx* /*unnamed*/ a)
    {
        return true;
    }
    internal static void acls(MelsaRen.MeshCurveVertex** p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }
    internal static MelsaRen.MeshCurveVertex** aclt()
    {
        return null;
    }
    internal static bool aclu()
    {
        return true;
    }
    internal static void aclv(MelsaRen.MeshCurveVertex** ptr)
    {
        my_free((void*)ptr);
    }
    /// <summary>
    /// True when arg lies in the closed range of about ±0.0001, with both ends included. For
    /// example, 0.00005 gives true and 0.0002 gives false.
    /// </summary>
    internal static bool aasy(float arg)
    {
        return -9.999999747378752e-05f <= arg && arg <= 0.0001f;
    }
    /// <summary>
    /// Returns the larger of *u and *v after converting the integer to float; u = 2.5 and v = 3
    /// gives 3. Ties take the integer side.
    /// </summary>
    internal static float aclw(float* u, int* v)
    {
        float a;
        float b;
        float c = (*u);
        b = (*v);
        if (c > b)
        {
            a = c;
        }
        else
        {
            a = b;
        }
        return a;
    }
    internal static float aclx(float @base, float exponent)
    {
        return (powf(@base, exponent));
    }
    /// <summary>
    /// Converts whole degrees to radians as degrees / 180 * pi, computed in double and narrowed to
    /// float. 90 gives about 1.5708 and 180 gives about 3.1416.
    /// </summary>
    internal static float acma(int degrees)
    {
        return (float)((float)degrees / 180.0 * (float)Math.PI);
    }
    /// <summary>
    /// Viewing a as a google.dmr, hands it to acmh; the following wrappers likewise forward to the
    /// google.dmr routines.
    /// </summary>
    internal static void acmf(google.dmf* a)
    {
        acmh((google.dmr*)a);
    }
    internal static void acmz(google.dmr.ValInfo* a)
    {
    }
    internal static void acna(google.dmr.dms* a)
    {
    }
    internal static void acnf(google.dmr* a, ulong first, ulong last)
    {
    }
    internal static void acnh(google.dmf* a, MelsaRen.CVertex** key)
    {
        acob((google.dmr*)a, key);
    }
    /// <summary>
    /// Runs acny with the key, then returns the same iterator b that was passed in, so the caller's
    /// storage carries the result.
    /// </summary>
    internal static google.dmu* acni(google.dmf* a, google.dmu* b, MelsaRen.CVertex** key)
    {
        acny((google.dmr*)a, b, key);
        return b;
    }
    internal static google.dmu* acnl(google.dmf* a, google.dmu* b)
    {
        acoc((google.dmr*)a, b);
        return b;
    }
    internal static google.dmu* acnm(google.dmf* a, google.dmu* b)
    {
        acod((google.dmr*)a, b);
        return b;
    }
    /// <summary>
    /// Releases the pointer array with free. The element count b is ignored because free does not
    /// need it.
    /// </summary>
    internal static void acnn(google.dmv* a, MelsaRen.CVertex** p, ulong /*unnamed*/ b)
    {
        free((void*)p);
    }
    internal static void acno(google.dmv* a)
    {
    }
    internal static google.dmv* acnp(google.dmv* a)
    {
        return a;
    }
    internal static void acog(google.dmf* a, ulong hint)
    {
        acox((google.dmr*)a, hint);
    }
    internal static MelsaRen.TVertexNeighbor* acoj()
    {
        return null;
    }
    internal static bool acok(MelsaRen.dmi* a)
    {
        return false;
    }
    internal static void acol(MelsaRen.TVertexNeighbor* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }
    /// <summary>
    /// Calls acpo with a count of 1 before computing the key pointers. d is amkq applied once to
    /// obj and c is amkq applied three times; both go to acpi, which writes its result into b.
    /// </summary>
    internal static std.dmz* acom(google.dmr* a, std.dmz* b, MelsaRen.CVertex** obj)
    {
        acpo(a, 1UL);
        MelsaRen.CVertex** c;
        MelsaRen.CVertex** d = amkq(obj);
        c = amkq(amkq(amkq(obj)));
        acpi(a, b, c, d);
        return b;
    }
    internal static MelsaRen.TVertexNeighbor* acon()
    {
        return null;
    }
    internal static bool acoo()
    {
        return false;
    }
    internal static void acop(MelsaRen.TVertexNeighbor* ptr)
    {
        my_free((void*)ptr);
    }
    internal static google.dmr.dms* acoq(google.dmr.dms* b, google.dmv* a)
    {
        return b;
    }
    internal static google.dmr.KeyInfo* acor(google.dmr.KeyInfo* a, google.dmf.Identity* ek, google.dmf.SetKey* sk, std.dct* eq)
    {
        return a;
    }
    internal static google.dmr.ValInfo* acou(google.dmr.ValInfo* b, google.dmr.dms* a)
    {
        return b;
    }
    /// <summary>
    /// Allocates n pointer-sized slots, eight bytes each, so n = 16 requests 128 bytes.
    /// </summary>
    internal static MelsaRen.CVertex** acpd(google.dmv* a, ulong n, MelsaRen.CVertex** /*unnamed*/ b)
    {
        return (MelsaRen.CVertex**)(malloc(n * 8UL));
    }
    internal static google.dmr.dms* acoq(google.dmr.dms* a, google.dmr.dms* source)
    {
        return a;
    }
    internal static MelsaRen.CVertex** acph(google.dmr* a, MelsaRen.CVertex** v)
    {
        return amkq(amkq(v));
    }
    internal static bool acpj(MelsaRen.TVertexNeighbor* /*unnamed*/ a)
    {
        return false;
    }
    internal static MelsaRen.CVertex** acpk(google.dmr* a, MelsaRen.CVertex** v)
    {
        return amks(amks(v));
    }
    internal static void acpl(google.dmr* a, MelsaRen.CVertex** v, MelsaRen.CVertex** k)
    {
        (*v) = (*k);
    }
    /// <summary>
    /// Hashes the CVertex address through acrk and drops the low three bits. For example, an acrk
    /// result of 0x40 becomes 0x8.
    /// </summary>
    internal static ulong acpn(google.dmr* a, MelsaRen.CVertex** v)
    {
        return acrk((MelsaRen.dcu*)a, ((long)(*v))) >> 3;
    }
    internal static google.dmv* acnp(google.dmv* a, google.dmv* source)
    {
        return a;
    }
    /// <summary>
    /// Stores t in the first eight bytes of the object; acqj reads the same eight bytes back.
    /// </summary>
    internal static void acpy(google.sparsehash_internal.dck* a, ulong t)
    {
        *(ulong*)a = t;
    }
    internal static MelsaRen.CVertex** acqb(google.dmr.KeyInfo* a, MelsaRen.CVertex** v)
    {
        return amkq(v);
    }
    internal static MelsaRen.CVertex** acqd(google.dmr.KeyInfo* a, MelsaRen.CVertex** v)
    {
        return amks(v);
    }
    internal static void acqf(google.dmr.KeyInfo* a, MelsaRen.CVertex** v, MelsaRen.CVertex** k)
    {
        (*v) = (*k);
    }
    internal static ulong acqj(google.sparsehash_internal.dck* a)
    {
        return *(ulong*)a;
    }
    internal static google.dmr.ValInfo* awwf(google.dmr.ValInfo* a, google.dmr.ValInfo* source)
    {
        return a;
    }
    internal static google.dmr.dms* awwd(google.dmr.dms* a, google.dmr.dms* source)
    {
        return a;
    }
    internal static google.dmr.ValInfo* acou(google.dmr.ValInfo* a, google.dmr.ValInfo* source)
    {
        return a;
    }
    internal static MelsaRen.CVertex** acqn(google.dmf.Identity* a, MelsaRen.CVertex** v)
    {
        return v;
    }
    internal static void acqo(google.dmr* a, MelsaRen.CVertex** dst, MelsaRen.CVertex** b)
    {
        void* d = @new(8UL, (void*)dst);
        MelsaRen.CVertex** c = amkq(b);
        (*((MelsaRen.CVertex**)d)) = (*c);
    }
    internal static MelsaRen.CVertex** acqp(google.dmf.Identity* a, MelsaRen.CVertex** v)
    {
        return v;
    }
    /// <summary>
    /// Reports the largest element count whose byte size at eight bytes per element still fits in a
    /// ulong. The same limit guards achm and achq.
    /// </summary>
    internal static ulong acqt(google.dmr* /*unnamed*/ a)
    {
        return 2305843009213693951UL;
    }
    internal static bool acqu(google.dmr* a, google.dmu* it)
    {
        return acpb(a, it);
    }
    internal static void acqv(google.dmf.SetKey* a, MelsaRen.CVertex** value, MelsaRen.CVertex** new_key)
    {
        (*value) = (*new_key);
    }
    /// <summary>
    /// Same slot write as acqo, but the source pointer is reached through amkz instead of amkq.
    /// </summary>
    internal static void acqx(google.dmr* a, MelsaRen.CVertex** dst, MelsaRen.CVertex** b)
    {
        void* d = @new(8UL, (void*)dst);
        MelsaRen.CVertex** c = amkz(b);
        (*((MelsaRen.CVertex**)d)) = (*c);
    }
    internal static void acrc(google.dmr* a, sbyte* caller)
    {
    }
    internal static ulong acrd(google.dmv* /*unnamed*/ a)
    {
        return 2305843009213693951UL;
    }
    /// <summary>
    /// Resizes the pointer array to n eight-byte slots. Callers must keep the returned pointer
    /// because realloc may move the block.
    /// </summary>
    internal static MelsaRen.CVertex** acrh(google.dmv* a, MelsaRen.CVertex** p, ulong n)
    {
        return (MelsaRen.CVertex**)(realloc(p, n * 8UL));
    }
    /// <summary>
    /// Drops the low three bits of the hash, so 64 becomes 8 and 7 becomes 0.
    /// </summary>
    internal static ulong acri(ulong hash)
    {
        return hash >> 3;
    }
    /// <summary>
    /// Mixes a 64-bit value in stages. It multiplies by a constant and rotates left by 31 (the
    /// shift pair), multiplies again, xors with 8 and adds 8. Two rounds then xor the value with
    /// itself shifted right by 33 and multiply, and a final shift-xor finishes the result. The same
    /// input always gives the same output.
    /// </summary>
    internal static ulong MurmurHash3(ulong data)
    {
        ulong a;
        ulong b = data * 9782798678568883157UL;
        a = ((b << 31 | b >> 33) * 5545529020109919103UL ^ 8UL) + 8UL;
        a = (a >> 33 ^ a) * 18397679294719823053UL;
        a = (a >> 33 ^ a) * 14181476777654086739UL;
        return a >> 33 ^ a;
    }
    /// <summary>
    /// Same hash as acpn, computed for a table-side object viewed as dcu: the acrk result with its
    /// low three bits removed.
    /// </summary>
    internal static ulong acrl(google.sparsehash_internal.dck* a, MelsaRen.CVertex** v)
    {
        return acrk((MelsaRen.dcu*)a, ((long)(*v))) >> 3;
    }
    internal static void acrm(MelsaRen.my* a)
    {
        aklg((MelsaRen.ReferenceBase*)a);
    }
    internal static float acrr(float x)
    {
        return (sqrtf(x));
    }
    internal static void acrs(MelsaRen.CVertex** a, MelsaRen.CVertex** b)
    {
        ammf(a, b);
    }
    internal static void acrt(std.dnj* a)
    {
        acst((std.dnk*)a);
    }
    internal static void acrx(VelneBex.gq.__l2.Valuation* a)
    {
        ampl((MelsaRen.IScalarField*)a);
    }
    /// <summary>
    /// Forwards the mesh, format and buffer to amnu unchanged, only reinterpreting the byte pointer
    /// type.
    /// </summary>
    internal static MelsaRen.RetVal acrz(MelsaRen.IMesh* mesh, MelsaRen.mesh.io.MeshFileFormat format, byte* plainData, ulong size)
    {
        return amnu(mesh, format, ((std.@byte*)plainData), size);
    }
    internal static void acsg(std.dnk* a)
    {
        acst(a);
    }
    internal static bool acsz(MelsaRen.CoVec3* /*unnamed*/ a)
    {
        return true;
    }
    /// <summary>
    /// Reads the address the guard holds in its first eight bytes. A zero address means nothing is
    /// owned, so nothing is released; otherwise the 32-byte block goes to ampy. acte, acth, acuo,
    /// acuq and acus do the same with block sizes of 40, 96, 96, 40 and 32.
    /// </summary>
    internal static void actb(std.kv.__l2._Guard_type* a)
    {
        ulong b = *(ulong*)a;
        if (b != 0UL)
        {
            ampy(b, 32UL);
        }
    }
    internal static bool actc(VelneBex.gq.__l2.Valuation* /*unnamed*/ a)
    {
        return true;
    }
    internal static void acte(std.ks.__l2._Guard_type* a)
    {
        ulong b = *(ulong*)a;
        if (b != 0UL)
        {
            ampy(b, 40UL);
        }
    }
    internal static bool actf(MelsaRen.Intersections.TransformedDistance* /*unnamed*/ a)
    {
        return true;
    }
    internal static void acth(std.kx.__l2._Guard_type* a)
    {
        ulong b = *(ulong*)a;
        if (b != 0UL)
        {
            ampy(b, 96UL);
        }
    }
    internal static std.dnp* actm(std.dno* a, void* _Where)
    {
        return null;
    }
    internal static std.dnp* acts(std.dnn* a, void* _Where)
    {
        return null;
    }
    internal static std.dnp* acty(std.dnm* a, void* _Where)
    {
        return null;
    }
    internal static void acuo(std.kw.__l2._Guard_type* a)
    {
        ulong b = *(ulong*)a;
        if (b != 0UL)
        {
            ampy(b, 96UL);
        }
    }
    internal static void acuq(std.kt.__l2._Guard_type* a)
    {
        ulong b = *(ulong*)a;
        if (b != 0UL)
        {
            ampy(b, 40UL);
        }
    }
    internal static void acus(std.ku.__l2._Guard_type* a)
    {
        ulong b = *(ulong*)a;
        if (b != 0UL)
        {
            ampy(b, 32UL);
        }
    }
}
