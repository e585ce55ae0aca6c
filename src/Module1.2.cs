/*
 * Gathers small unmanaged helpers and one managed text parser. The allocation wrappers size raw
 * blocks at 56, 12 or 32 bytes per element through my_malloc, my_realloc and my_free. Many other
 * methods cast a pointer to a related type and forward it to another routine. Destructor-style
 * routines clean an object, then delete its block when bit 0 of a flag is set. yyr splits text of
 * the form identifier*value into a name and a coefficient. The rest compare leading integer or
 * pointer fields, convert radians to degrees, compare floats within a tolerance, step a two-state
 * grapheme rule, and route typed values to formatting and to_chars helpers.
 */
using System;
using MelsaRen;
using String = MelsaRen.String;

internal partial class Module1
{
    /// <summary>
    /// Calls my_free only for a non-null pointer, so passing null does nothing.
    /// </summary>
    internal static unsafe void yxl(IMesh** p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    /// <summary>
    /// Returns null without doing any work; yxo below behaves the same way.
    /// </summary>
    internal static unsafe IMesh** yxn()
    {
        return null;
    }

    internal static unsafe IMesh** yxo()
    {
        return null;
    }

    internal static unsafe void yxx(std.afw* a)
    {
        yxw(a);
    }

    /// <summary>
    /// Casts its argument to std.afw* so that it reaches the same yxw routine as yxx.
    /// </summary>
    internal static unsafe void yxy(std.afy* a)
    {
        yxw((std.afw*)a);
    }

    internal static unsafe void yye(std.aft* a)
    {
        yyd(a);
    }

    /// <summary>
    /// Casts to std.aft* so that it shares yyd with yye.
    /// </summary>
    internal static unsafe void yyf(std.afv* a)
    {
        yyd((std.aft*)a);
    }

    internal static unsafe void yyl(std.afq* a)
    {
        yyk(a);
    }

    /// <summary>
    /// Casts to std.afq* so that it shares yyk with yyl.
    /// </summary>
    internal static unsafe void yym(std.afs* a)
    {
        yyk((std.afq*)a);
    }

    /// <summary>
    /// Compares the two levels as plain ints and is true only for a strictly greater levelA, so
    /// levels 3 and 2 give true while 2 and 2 give false.
    /// </summary>
    internal static bool yyq(exo.logging.LogLevel levelA, exo.logging.LogLevel levelB)
    {
        return (byte)((int)levelA > (int)levelB ? 1 : 0) != 0;
    }

    /// <summary>
    /// Accepts "name", "number" or "name*number". A name with no number sets coefficient to 1.0,
    /// and a bare number leaves identifier as the caller passed it. Because both parameters are
    /// ref, they can already be changed when an exception is thrown. For example, "price*abc" has
    /// already set identifier to "price" before it fails.
    /// </summary>
    internal static void yyr(string input, ref string identifier, ref double coefficient)
    {
        // This check sits outside the try block, so a null input raises this message directly
        // rather than the wrapped form built below.
        if (input == null)
        {
            throw new ArgumentException("Input is null.");
        }

        string[] a;
        int b;
        // The error message quotes this trimmed text. Only the outer ends are trimmed, so "price
        // *2" yields the identifier "price " with its trailing space.
        string c = input.Trim();
        string d;
        try
        {
            // StringSplitOptions.None keeps empty parts, so "price*" gives two parts and the empty
            // second one later fails to parse.
            a = c.Split('*', StringSplitOptions.None);
            b = a.Length;
            // Two or more '*' characters produce three or more parts, which are rejected.
            if (b > 2)
            {
                throw new ArgumentException("Too many arguments.");
            }

            if (b < 1)
            {
                throw new ArgumentException("No arguments.");
            }

            global::System.Globalization.CultureInfo f;
            global::System.Globalization.CultureInfo g = global::System.Globalization.CultureInfo.InvariantCulture;
            // InvariantCulture with NumberStyles.Float takes a dot as the decimal point and allows
            // a sign, an exponent such as "1e3" and surrounding whitespace, whatever the machine's
            // culture is. A failed TryParse sets coefficient to 0 before the default is applied.
            if (!double.TryParse(a[0], global::System.Globalization.NumberStyles.Float, g, out coefficient))
            {
                // A non-numeric first part becomes the identifier, and the 1.0 default means
                // "price" alone yields price with a coefficient of 1.0.
                identifier = a[0];
                coefficient = 1.0;
            }
            else if (a.Length > 1)
            {
                // A number is accepted only on its own, so "2*3" is rejected because its first
                // part already parsed.
                throw new ArgumentException("No arguments allowed after a value.");
            }

            if (a.Length > 1)
            {
                f = global::System.Globalization.CultureInfo.InvariantCulture;
                // This overwrites the 1.0 default, so "price*1.19" ends with identifier price and
                // coefficient 1.19.
                if (!double.TryParse(a[1], global::System.Globalization.NumberStyles.Float, f, out coefficient))
                {
                    throw new ArgumentException("Second argument must be a value");
                }
            }
        }
        catch (ArgumentException e)
        {
            d = "\". Expected the form <identifier>*<value>, e.g., \"price*1.19\".\n";
            // Every ArgumentException raised above is rethrown with the trimmed input quoted and
            // the original exception kept as the inner exception.
            throw new global::System.ArgumentException("The following string has invalid format: \"" + c + d, e);
        }
    }

    /// <summary>
    /// This method and the three after it cast their object to ReferenceBase* and hand it to aklg.
    /// </summary>
    internal static unsafe void yyz(agg* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe void yza(agj* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe void yzb(agk* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe void yzc(agl* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe std.agy* yzd(std.agy* a, String* _Right)
    {
        // The converted value from akvf is passed to zal together with gns. Returning a lets
        // callers chain the call.
        String* b = akvf(_Right);
        zal((std.ahv*)a, gns, b);
        return a;
    }

    /// <summary>
    /// Reads the leading int of each RetVal and is true when v matches either set_head or a. For
    /// example, values 5, 5, 7 give true, and 5, 6, 7 give false.
    /// </summary>
    internal static unsafe bool yzj(RetVal* v, RetVal* set_head, RetVal* a)
    {
        int b;
        int c = *(int*)v;
        if (c != *(int*)set_head && (byte)(c == *(int*)a ? 1 : 0) == 0)
        {
            b = 0;
        }
        else
        {
            b = 1;
        }
        return (byte)b != 0;
    }

    /// <summary>
    /// Runs akxa on the object first, then deletes its 32-byte block only when bit 0 of A_0 is set.
    /// The pointer is returned in both cases, so after a deleting call it must not be dereferenced.
    /// </summary>
    internal static unsafe void* zak(exo.file_system.Path* a, uint A_0)
    {
        akxa(a);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)a, 32ul);
        }

        return (void*)a;
    }

    /// <summary>
    /// True when the leading ints of v and set are equal.
    /// </summary>
    internal static unsafe bool zam(RetVal* v, RetVal* set)
    {
        return (byte)(*(int*)v == *(int*)set ? 1 : 0) != 0;
    }

    /// <summary>
    /// A placement delete has nothing to release, because the memory belongs to whoever supplied
    /// it.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, ez.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where unchanged, so the object is built in memory the caller already owns.
    /// </summary>
    internal static unsafe void* @new(ulong __unnamed000, void* _Where, ez.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe ng* zbe(ng* a, ng* other)
    {
        // Passes a and the result of akvm(other) to akvl, then returns a so assignments can chain.
        akvl((ReferenceBase*)a, (ReferenceBase*)akvm(other));
        return a;
    }

    internal static unsafe void zbh(nr* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe bool zbp(mk* a, mk* out_inverse)
    {
        int b;
        // Both objects are viewed as float arrays, and the result is whatever akvt reports for
        // them.
        if (akvt((float*)a, (float*)out_inverse))
        {
            b = 1;
        }
        else
        {
            b = 0;
        }
        return (byte)b != 0;
    }

    /// <summary>
    /// Exposes the object's storage as a float pointer at the same address; awst and yjf below also
    /// return their argument's address unchanged.
    /// </summary>
    internal static unsafe float* zbt(mk* a)
    {
        return (float*)a;
    }

    /// <summary>
    /// Same pattern as zak: akkx cleans the string, then the 32-byte block is deleted only if bit 0
    /// of A_0 is set.
    /// </summary>
    internal static unsafe void* zbu(String* a, uint A_0)
    {
        akkx(a);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)a, 32ul);
        }

        return (void*)a;
    }

    internal static unsafe float* awst(mk* a)
    {
        return (float*)a;
    }

    internal static unsafe void zce(mv* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe mk* yjf(mk* a)
    {
        return a;
    }

    internal static unsafe void zci(std.akd* a)
    {
        akup((std.pi*)a);
    }

    internal static unsafe void zcn(std.akw* a)
    {
        zdn(a);
    }

    internal static unsafe bool zco(std.akx* a, std.akx* _Right)
    {
        // Compares only the first 64-bit field of each object, so two of them are equal exactly
        // when they hold the same stored address.
        return (byte)(*(long*)a == *(long*)_Right ? 1 : 0) != 0;
    }

    internal static unsafe std.akd* zcq(std.aky* a)
    {
        // Reads the address stored at the start of a and returns the address 16 bytes past it, so
        // a stored 4096 yields 4112. zdp below does the same.
        return (std.akd*)(*(long*)a + 16L);
    }

    internal static unsafe void zcr(std.akz* a)
    {
        zdq(a);
    }

    internal static unsafe std.akd* zdp(std.akx* a)
    {
        return (std.akd*)(*(long*)a + 16L);
    }

    /// <summary>
    /// Copies the first 64-bit field of a into b, then calls akyd on b with a null second argument
    /// before returning b.
    /// </summary>
    internal static unsafe std.aky* zdr(std.akz* a, std.aky* b)
    {
        *(long*)b = *(long*)a;
        akyd((std._Iterator_base0*)b, null);
        return b;
    }

    /// <summary>
    /// Stores A_0 in the first field and then passes A_1 to akyd on the _Iterator_base0 view; zet
    /// below follows the same two steps.
    /// </summary>
    internal static unsafe std.aky* zej(std.aky* a, std.alu* A_0, std.alv* A_1)
    {
        *(long*)a = (long)A_0;
        akyd((std._Iterator_base0*)a, (void*)A_1);
        return a;
    }

    internal static unsafe void zeq(global::DentalConstruction.NeighborToothSegmentation.ToothInformation** a, global::DentalConstruction.NeighborToothSegmentation.ToothInformation** b)
    {
        akxw(a, b);
    }

    internal static unsafe void zer(akj** a, akj** b)
    {
        akxx(a, b);
    }

    internal static unsafe std.akx* zet(std.akx* a, std.alu* _Pnode, std.alv* _Plist)
    {
        *(long*)a = (long)_Pnode;
        akyd((std._Iterator_base0*)a, (void*)_Plist);
        return a;
    }

    internal static unsafe std.alw* zeu(std.akz* a)
    {
        return akxy((std.amf*)a);
    }

    /// <summary>
    /// This null-returning method and the false-returning predicates around it perform no work
    /// regardless of their arguments.
    /// </summary>
    internal static unsafe global::DentalConstruction.NeighborToothSegmentation.ToothInformation* zew()
    {
        return null;
    }

    internal static unsafe bool zex(ajy* a)
    {
        return false;
    }

    /// <summary>
    /// Null-guarded release; zfd, zfi, zfo, zhy and zix repeat this pattern for other pointer
    /// types.
    /// </summary>
    internal static unsafe void zey(global::DentalConstruction.NeighborToothSegmentation.ToothInformation* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe akj* zfb()
    {
        return null;
    }

    internal static unsafe bool zfc(ajv* a)
    {
        return false;
    }

    internal static unsafe void zfd(akj* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe aks* zfg()
    {
        return null;
    }

    internal static unsafe bool zfh(akt* a)
    {
        return false;
    }

    internal static unsafe void zfi(aks* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe ako* zfm()
    {
        return null;
    }

    internal static unsafe bool zfn(akp* a)
    {
        return false;
    }

    internal static unsafe void zfo(ako* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe global::DentalConstruction.NeighborToothSegmentation.ToothInformation* zfq()
    {
        return null;
    }

    internal static bool zfr()
    {
        return false;
    }

    /// <summary>
    /// Passes ptr straight to my_free without the null test that zey applies; zfv, zfy, zgb, zhx
    /// and ziw follow the same pattern.
    /// </summary>
    internal static unsafe void zfs(global::DentalConstruction.NeighborToothSegmentation.ToothInformation* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe akj* zft()
    {
        return null;
    }

    internal static bool zfu()
    {
        return false;
    }

    internal static unsafe void zfv(akj* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe aks* zfw()
    {
        return null;
    }

    internal static bool zfx()
    {
        return false;
    }

    internal static unsafe void zfy(aks* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe ako* zfz()
    {
        return null;
    }

    internal static bool zga()
    {
        return false;
    }

    internal static unsafe void zgb(ako* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe bool zgf(global::DentalConstruction.NeighborToothSegmentation.ToothInformation* A_0)
    {
        return false;
    }

    internal static unsafe akj* zgg(akj* A_0)
    {
        return null;
    }

    internal static unsafe bool zgh(akj* A_0)
    {
        return false;
    }

    internal static unsafe aks* zgi(aks* A_0)
    {
        return null;
    }

    internal static unsafe bool zgj(aks* A_0)
    {
        return false;
    }

    internal static unsafe ako* zgk(ako* A_0)
    {
        return null;
    }

    internal static unsafe bool zgl(ako* A_0)
    {
        return false;
    }

    internal static unsafe void zgp(ake* a, bool freeAllMemoryNow)
    {
        zjc(a, freeAllMemoryNow);
    }

    internal static unsafe aml* zgs()
    {
        return null;
    }

    internal static bool zgt()
    {
        return false;
    }

    internal static unsafe acj* zgu()
    {
        return null;
    }

    internal static bool zgv()
    {
        return false;
    }

    internal static unsafe global::DentalConstruction.ToothSegmentation.ToothInfo* zgw()
    {
        return null;
    }

    internal static bool zgx()
    {
        return false;
    }

    /// <summary>
    /// Resizes a block of 56-byte elements. A null pOld gets a fresh block of nNewElems*56 bytes,
    /// an unchanged count returns pOld, and anything else goes to my_realloc. copyData is not read.
    /// Growing from 3 to 5 elements reallocates to 280 bytes.
    /// </summary>
    internal static unsafe ako* zha(ako* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null)
        {
            return (ako*)my_malloc(nNewElems * 56ul);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (ako*)my_realloc((void*)pOld, nNewElems * 56ul);
    }

    /// <summary>
    /// A count of zero yields null without allocating; otherwise, for example, 2 elements give a
    /// 112-byte block. zhi below allocates without the zero test.
    /// </summary>
    internal static unsafe ako* zhb(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }

        return (ako*)my_malloc(nElems * 56ul);
    }

    /// <summary>
    /// Sets the first byte to 0 and returns the same pointer.
    /// </summary>
    internal static unsafe aml* zhc(aml* a)
    {
        *(sbyte*)a = 0;
        return a;
    }

    /// <summary>
    /// Runs akup, then deletes the 40-byte block when bit 0 of A_0 is set, returning the pointer
    /// either way.
    /// </summary>
    internal static unsafe void* zhe(std.akd* a, uint A_0)
    {
        akup((std.pi*)a);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)a, 40ul);
        }

        return a;
    }

    internal static unsafe bool zhf(aml* A_0)
    {
        return false;
    }

    internal static unsafe bool zhg(acj* A_0)
    {
        return false;
    }

    internal static unsafe bool zhh(global::DentalConstruction.ToothSegmentation.ToothInfo* A_0)
    {
        return false;
    }

    internal static unsafe ako* zhi(ulong nElems)
    {
        return (ako*)my_malloc(nElems * 56ul);
    }

    internal static unsafe ako* zhj(ako* ptr, ulong nElems)
    {
        return (ako*)my_realloc((void*)ptr, nElems * 56ul);
    }

    internal static unsafe void zhq(acj* a, bool freeAllMemoryNow)
    {
        zhp(a, freeAllMemoryNow);
    }

    /// <summary>
    /// Unlike the neighbouring predicates, this one always returns true.
    /// </summary>
    internal static unsafe bool zhs(acj* a)
    {
        return true;
    }

    internal static unsafe mi* zht(mi* ptr, ulong nElems)
    {
        return (mi*)my_realloc((void*)ptr, nElems * 12ul);
    }

    /// <summary>
    /// Uses the same resize rules as zha, but with 12 bytes per element, so going from 4 to 10
    /// elements reallocates to 120 bytes.
    /// </summary>
    internal static unsafe mi* zhu(mi* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null)
        {
            return (mi*)my_malloc(nNewElems * 12ul);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (mi*)my_realloc((void*)pOld, nNewElems * 12ul);
    }

    internal static unsafe mi* zhv(ulong nElems)
    {
        return (mi*)my_malloc(nElems * 12ul);
    }

    /// <summary>
    /// Returns null for zero elements; zhv above allocates nElems*12 bytes with no such check.
    /// </summary>
    internal static unsafe mi* zhw(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }

        return (mi*)my_malloc(nElems * 12ul);
    }

    internal static unsafe void zhx(mi* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe void zhy(mi* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe mi* zhz()
    {
        return null;
    }

    internal static unsafe void zih(int* a, int* b)
    {
        akye(a, b);
    }

    internal static unsafe void* @new(ulong __unnamed000, void* _Where, al.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe String* zim(String* ptr, ulong nElems)
    {
        return (String*)my_realloc((void*)ptr, nElems * 32ul);
    }

    /// <summary>
    /// Uses the same resize rules as zha, but with 32 bytes per element, so 6 elements need 192
    /// bytes.
    /// </summary>
    internal static unsafe String* zin(String* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        if (pOld == null)
        {
            return (String*)my_malloc(nNewElems * 32ul);
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (String*)my_realloc((void*)pOld, nNewElems * 32ul);
    }

    internal static unsafe String* zio(ulong nElems)
    {
        return (String*)my_malloc(nElems * 32ul);
    }

    /// <summary>
    /// Returns null for zero elements, otherwise nElems*32 bytes; zio above skips the zero test.
    /// </summary>
    internal static unsafe String* zip(ulong nElems)
    {
        if (nElems == 0ul)
        {
            return null;
        }

        return (String*)my_malloc(nElems * 32ul);
    }

    internal static unsafe bool zit(String* A_0)
    {
        return false;
    }

    internal static bool ziu()
    {
        return false;
    }

    internal static unsafe bool ziv(ake* a)
    {
        return false;
    }

    internal static unsafe void ziw(String* ptr)
    {
        my_free((void*)ptr);
    }

    internal static unsafe void zix(String* p)
    {
        if (p != null)
        {
            my_free((void*)p);
        }
    }

    internal static unsafe String* ziz()
    {
        return null;
    }

    internal static unsafe String* zja()
    {
        return null;
    }

    internal static unsafe mi* zje(anf* a)
    {
        // Returns the base address stored in the first field of a.
        return (mi*)(*(long*)a);
    }

    internal static unsafe mi* zjf(anf* a, long index)
    {
        // Computes the base plus index*12 bytes, so index 3 lands 36 bytes past the base. No bound
        // is checked, so index must stay inside the stored buffer.
        return (mi*)(index * 12L + *(long*)a);
    }

    internal static unsafe void zjg(anf* a)
    {
        // Hands the stored base address, as a long, to akmv.
        akmv(*(long*)a);
    }

    internal static unsafe MelsaRen.ColorRGBA* zji(MelsaRen.ColorRGBA* a, System.ValueType col)
    {
        VelneBex.MelsaRenNatives._ColorRGBA(a, col);
        return a;
    }

    internal static bool zjj(float x, float y, float eps)
    {
        // The tolerance is strict, so a gap exactly equal to eps returns false and an eps of 0
        // never matches. For example, x=1.0, y=1.05 and eps=0.1 give true. A NaN input makes the
        // comparison false.
        float a = fabsf(x - y);
        if (a < eps)
        {
            return true;
        }

        return false;
    }

    internal static unsafe void zjp(std.aow* a)
    {
        // Reinterprets a as DentalConstruction.RimData* for zjo.
        zjo((global::DentalConstruction.RimData*)a);
    }

    internal static unsafe std.ox* zjt(std.aox* a, std.ox* b)
    {
        alfw((std.ol*)a, b);
        return b;
    }

    internal static unsafe std.apd* zjw(std.apd* a, std.aop* _Specs_)
    {
        *(long*)a = (long)_Specs_;
        return a;
    }

    internal static unsafe void zjx(aob* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe void zjy(aoc* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe void zjz(aod* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe void zka(aoe* a)
    {
        aklg((ReferenceBase*)a);
    }

    internal static unsafe std.apg* zki(std.apg* a, sbyte** b)
    {
        zlv(a, b);
        return a;
    }

    internal static float zko(float rad)
    {
        // Converts radians to degrees using float-precision pi widened to double, so pi radians
        // gives 180 and 1 radian gives about 57.29578.
        return (float)(rad * 180.0 / 3.1415927410125732);
    }

    internal static unsafe IMesh* zkp(std.apf* a)
    {
        // Returns the first 64-bit field of a as an IMesh pointer; zkq and zkr do the same.
        return (IMesh*)(*(long*)a);
    }

    internal static unsafe IMesh* zkq(std.apf* a)
    {
        return (IMesh*)(*(long*)a);
    }

    internal static unsafe IMesh* zkr(std.apf* a)
    {
        return (IMesh*)(*(long*)a);
    }

    internal static unsafe void zll(IMesh.MetaDataNotFoundException* a)
    {
        // The exception object is cleaned as a String, so its storage must begin with one.
        akkx((String*)a);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe IMesh.MetaDataNotFoundException* zlm(IMesh.MetaDataNotFoundException* a, IMesh.MetaDataNotFoundException* A_0)
    {
        // Copies A_0 into a through axcs on their String views, then returns a.
        axcs((String*)a, (String*)A_0);
        return a;
    }

    internal static unsafe std.apr* zmi(std.apf* a)
    {
        return alar((std.apn*)a);
    }

    internal static unsafe std._Lazy_locale* zmt(std._Lazy_locale* a)
    {
        *(long*)a = 0L;
        return a;
    }

    internal static unsafe void zmv(double** a, double** b)
    {
        alax(a, b);
    }

    internal static unsafe std.ol* znb(std.ol* a, byte* _Val)
    {
        alay(a, (j.apu*)_Val);
        return a;
    }

    internal static unsafe void znf(mi** a, mi** b)
    {
        alba(a, b);
    }

    internal static unsafe std.aom* znm(std.aom* a, std.apx* _Cont)
    {
        *(long*)a = (long)albd(_Cont);
        return a;
    }

    internal static unsafe std.aom* zou(std.aqc* a, std.aom* b, int _Val)
    {
        // This method and the overloads after it read the value albc yields for a, viewed as
        // std.aom*, and pass it to a helper chosen by _Val's type. zpb and zpc both take a double
        // but use different helpers, zqd and zqg. zpd passes its void* to zpv, the name zoy uses
        // for bool.
        zpw(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zov(std.aqc* a, std.aom* b, uint _Val)
    {
        zpx(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zow(std.aqc* a, std.aom* b, long _Val)
    {
        zpy(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zox(std.aqc* a, std.aom* b, ulong _Val)
    {
        zpz(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zoy(std.aqc* a, std.aom* b, bool _Val)
    {
        zpv(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zpa(std.aqc* a, std.aom* b, float _Val)
    {
        zqa(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zpb(std.aqc* a, std.aom* b, double _Val)
    {
        zqd(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zpc(std.aqc* a, std.aom* b, double _Val)
    {
        zqg(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zpd(std.aqc* a, std.aom* b, void* _Val)
    {
        zpv(b, *albc((std.aom*)a), _Val);
        return b;
    }

    internal static unsafe std.aom* zph(std.aqb* a, std.aom* b, std.aon.handle A_0)
    {
        // Calls _invoke_watson with null and zero arguments, and yields null if that call returns.
        _invoke_watson(null, null, null, 0u, 0ul);
        return null;
    }

    internal static unsafe std.aom* zpo(std.aom* a)
    {
        return a;
    }

    internal static unsafe std.aom* zpp(std.aom* a)
    {
        return a;
    }

    internal static unsafe std.aom* zpq(std.aom* a, sbyte* _Val)
    {
        // Passes the stored first field of a and the sbyte that _Val points to into zqr.
        zqr(*(long*)a, *_Val);
        return a;
    }

    internal static unsafe bool zqp(std.aon* a)
    {
        // True when the first byte of a is nonzero.
        return *(byte*)a != 0;
    }

    internal static unsafe std.aqo* zrv(std.aqo* a, std.aqd* _Handler)
    {
        *(long*)a = (long)_Handler;
        return a;
    }

    internal static unsafe std.aqn* zrw(std.aqn* a, std.aqd* _Handler)
    {
        *(long*)a = (long)_Handler;
        return a;
    }

    internal static unsafe int zsb(byte* _Val)
    {
        // These readers view the byte buffer as j.arc for int, uint and float; as j.ard for long,
        // ulong, double and pointers; and as j.are for bool and sbyte.
        return albv((j.arc*)_Val);
    }

    internal static unsafe uint zsc(byte* _Val)
    {
        return albw((j.arc*)_Val);
    }

    internal static unsafe long zsd(byte* _Val)
    {
        return albx((j.ard*)_Val);
    }

    internal static unsafe ulong zse(byte* _Val)
    {
        return alby((j.ard*)_Val);
    }

    internal static unsafe bool zsf(byte* _Val)
    {
        return albz((j.are*)_Val);
    }

    internal static unsafe sbyte zsg(byte* _Val)
    {
        return alca((j.are*)_Val);
    }

    internal static unsafe float zsh(byte* _Val)
    {
        return alcb((j.arc*)_Val);
    }

    internal static unsafe double zsi(byte* _Val)
    {
        return alcc((j.ard*)_Val);
    }

    internal static unsafe double zsj(byte* _Val)
    {
        return alcd((j.ard*)_Val);
    }

    internal static unsafe void* zsk(byte* _Val)
    {
        return alce((j.ard*)_Val);
    }

    internal static unsafe sbyte* zsl(byte* _Val)
    {
        return alcf((j.ard*)_Val);
    }

    internal static unsafe std.aon.handle* zsm(std.aon.handle* a, byte* _Val)
    {
        alcg(a, (j.apu*)_Val);
        return a;
    }

    internal static unsafe std.aom* awtf(std.aom* a, sbyte* _Val)
    {
        // Works like zpq, except that the sbyte comes from alcv(_Val) rather than from reading
        // _Val directly.
        long a2 = *(long*)a;
        sbyte b = *alcv(_Val);
        zqr(a2, b);
        return a;
    }

    internal static bool zsp(byte _Value)
    {
        return alci(_Value);
    }

    internal static bool zss(int _Value)
    {
        return alcj(_Value);
    }

    internal static bool zsv(uint _Value)
    {
        return alck(_Value);
    }

    internal static bool zsy(long _Value)
    {
        return alcl(_Value);
    }

    internal static bool ztb(ulong _Value)
    {
        return alcm(_Value);
    }

    internal static unsafe sbyte* zte(std.aqw* a)
    {
        return (sbyte*)(*(long*)a);
    }

    internal static unsafe std.aqw* ztf(std.aqw* a)
    {
        zts((std.aqx*)a);
        return a;
    }

    internal static unsafe std.aqw* ztg(std.aqw* a, sbyte* _First, sbyte* _Last)
    {
        ztt((std.aqx*)a, _First, _Last);
        return a;
    }

    internal static unsafe void zti(std.aqo* a, ulong _Id)
    {
        ztq(*(long*)a, _Id);
    }

    internal static unsafe void ztj(std.aqo* a)
    {
        long a2 = *(long*)a;
        std._Auto_id_tag b = default(std._Auto_id_tag);
        std._Auto_id_tag c = default(std._Auto_id_tag);
        // Passes a default-initialised tag. ztm always runs before ztz here and in ztp.
        c = b;
        ztm(a2);
        ztz(a2, c);
    }

    internal static unsafe void ztl(std.aqn* a)
    {
        std._Auto_id_tag _Val = default(std._Auto_id_tag);
        ztn(*(long*)a, _Val);
    }

    internal static unsafe void ztp(std.aqd* a, std._Auto_id_tag _Val)
    {
        ztm(a);
        ztz((std.aqe*)a, _Val);
    }

    internal static unsafe sbyte* ztr(std.aqx* a)
    {
        return (sbyte*)(*(long*)a);
    }

    internal static unsafe std._GB11_LeftHand_regex* ztu(std._GB11_LeftHand_regex* a)
    {
        *(sbyte*)a = 0;
        return a;
    }

    internal static unsafe sbyte* zuc(std.aqy* a)
    {
        return (sbyte*)(*(long*)a);
    }

    internal static ulong zuk(uint _Value)
    {
        // Widening a uint to ulong keeps the value, so 4294967295 stays 4294967295.
        return _Value;
    }

    internal static ulong zum(ulong _Value)
    {
        return _Value;
    }

    internal static ulong zvb(uint _Value)
    {
        return _Value;
    }

    internal static ulong zvd(ulong _Value)
    {
        return _Value;
    }

    /// <summary>
    /// Two-state rule held in the first byte of a. In state 0, an _Left_ExtPic whose underlying
    /// value is 0 moves to state 1, and the method returns false. In state 1, ZWJ resets to 0 and
    /// returns true, Extend keeps state 1, and anything else resets to 0. For example, the sequence
    /// ExtPic 0, Extend, ZWJ yields true on ZWJ.
    /// </summary>
    internal static unsafe bool zvn(std._GB11_LeftHand_regex* a, std._Grapheme_Break_property_values _Left_gbp, std._Extended_Pictographic_property_values _Left_ExtPic)
    {
        int b = *(byte*)a;
        switch (b)
        {
            case 0:
                if ((byte)_Left_ExtPic == 0)
                {
                    *(sbyte*)a = 1;
                }
                return false;
            case 1:
                if (_Left_gbp == std._Grapheme_Break_property_values._GBP_ZWJ)
                {
                    *(sbyte*)a = 0;
                    return true;
                }

                if (_Left_gbp != std._Grapheme_Break_property_values._GBP_Extend)
                {
                    *(sbyte*)a = 0;
                }

                return false;
            // Any other state byte leaves the state unchanged and returns false.
            default:
                return false;
        }
    }

    /// <summary>
    /// Each overload forwards to a helper chosen by _Value's type. The integer forms pass _Base
    /// through unchanged.
    /// </summary>
    internal static unsafe std.to_chars_result zvq(sbyte* _First, sbyte* _Last, byte _Value, int _Base)
    {
        return zvp(_First, _Last, _Value, _Base);
    }

    internal static unsafe std.to_chars_result zvq(sbyte* _First, sbyte* _Last, long _Value, int _Base)
    {
        return zvr(_First, _Last, _Value, _Base);
    }

    internal static unsafe std.to_chars_result zvq(sbyte* _First, sbyte* _Last, int _Value, int _Base)
    {
        return zvs(_First, _Last, _Value, _Base);
    }

    internal static unsafe std.to_chars_result zvq(sbyte* _First, sbyte* _Last, ulong _Value, int _Base)
    {
        return zvt(_First, _Last, _Value, _Base);
    }

    internal static unsafe std.to_chars_result zvq(sbyte* _First, sbyte* _Last, double _Value, std.chars_format _Fmt, int _Precision)
    {
        return zwc(_First, _Last, _Value, _Fmt, _Precision);
    }

    internal static unsafe std.to_chars_result zvq(sbyte* _First, sbyte* _Last, double _Value, std.chars_format _Fmt)
    {
        // When no precision is given, 0 is passed to zwe as the precision.
        return zwe(_First, _Last, _Value, _Fmt, 0);
    }
}
