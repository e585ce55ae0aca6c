/*
 * Small static helpers that work only through the raw pointers they receive: float range and
 * tolerance tests, math wrappers, pointer swaps and exchanges, allocation and release of pointer
 * arrays, and adapters that let a hash table hold vertex pointers. The map-level helpers
 * reinterpret a NodeMap, counter or table pointer as another type at the same address and forward
 * it to yvv, yxo, yxr, yxs, yxt, yya or zbm. The key helpers copy the stored vertex pointer
 * between key and value slots and compare keys by address. Memory comes from two families:
 * my_malloc, my_realloc and my_free, and plain malloc, realloc and free in yyg, zak and ywy. A
 * block has to be released by the family that produced it.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ysj(MelsaRen.HandleRecord* pPtr)
    {
        return true;
    }



    /// <summary>
    /// Releases the 24-byte block only when _Dealloc is true; with false nothing happens and the
    /// caller still owns a.
    /// </summary>
    internal unsafe static void ysk(std.RawBlock* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete(a, (ulong)24);
        }
    }




    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ysr(VelneBex.fu.__l2.ExtensionRecord* _Arg)
    {
        return true;
    }


    /// <summary>
    /// yst, ysv, ysz and yta hand back the same record address they receive, so callers can use
    /// them where a pointer-returning step is expected.
    /// </summary>
    internal unsafe static VelneBex.fu.__l2.ExtensionRecord* yst(VelneBex.fu.__l2.ExtensionRecord* _Val)
    {
        return _Val;
    }

    internal unsafe static VelneBex.fu.__l2.ExtensionRecord* ysv(VelneBex.fu.__l2.ExtensionRecord* _Arg)
    {
        return _Arg;
    }


    internal unsafe static VelneBex.fu.__l2.ExtensionRecord* ysz(VelneBex.fu.__l2.ExtensionRecord* _Arg)
    {
        return _Arg;
    }


    internal unsafe static VelneBex.fu.__l2.ExtensionRecord* yta(VelneBex.fu.__l2.ExtensionRecord* _Arg)
    {
        return _Arg;
    }


    internal unsafe static std.PointerBlock* ytb(std.PointerBlock* a)
    {
        return a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ytc()
    {
        return true;
    }



    /// <summary>
    /// Yields a null vertex-pointer array; ytv, yut, yuy, yxh, yzn, zgy, zgz, zik, zip, zjd and zje
    /// do the same for their types.
    /// </summary>
    internal unsafe static MelsaRen.CVertex** ytd()
    {
        return default;
    }



    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool yte(float f)
    {
        // _isnanf signals NaN with a nonzero int; the byte round trip folds any nonzero value into
        // true.
        return (byte)(_isnanf(f) != 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// The parameter is never read; only its type appears in the signature, and the result is the
    /// largest finite float.
    /// </summary>
    internal static float ytf(float bogusToMakeCompilerFindOutTReal)
    {
        return float.MaxValue;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ytg(float f)
    {
        // No finite float is greater than float.MaxValue, so this is true only for positive
        // infinity; NaN fails every comparison and gives false.
        return (byte)(f > float.MaxValue ? 1 : 0) != 0;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool yth(float bogusToMakeCompilerFindOutTReal)
    {
        return true;
    }
    internal static float yti()
    {
        return float.MaxValue;
    }



    /// <summary>
    /// float.MinValue is the most negative finite float, about -3.4e38, not the smallest positive
    /// one.
    /// </summary>
    internal static float ytj()
    {
        return float.MinValue;
    }



    internal static float ytk(float bogusToMakeCompilerFindOutTReal)
    {
        return float.MinValue;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ytl(float f)
    {
        // Mirrors ytg: only negative infinity compares below float.MinValue.
        return (byte)(f < float.MinValue ? 1 : 0) != 0;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ytm(float f)
    {
        // True for either infinity and false for NaN; for example float.MaxValue * 2 overflows to
        // positive infinity and returns true, while float.MaxValue itself returns false.
        return (byte)((f > float.MaxValue || f < float.MinValue) ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ytn(float f)
    {
        // Joins the NaN test of yte with the infinity test of ytm, so every finite value,
        // including float.MaxValue and float.MinValue, returns false.
        return (byte)((_isnanf(f) != 0 || f > float.MaxValue || f < float.MinValue) ? 1 : 0) != 0;
    }


    /// <summary>
    /// Stores the enum's int value in the first four bytes of the label and returns the same
    /// pointer for chaining; yvh reads those same four bytes back, so both must keep using that
    /// slot.
    /// </summary>
    internal unsafe static MelsaRen.FeatureLabel* SetFeatureLabel(MelsaRen.FeatureLabel* a, MelsaRen.FeatureLabel.__intern_EFeatureLabel label)
    {
        *(int*)a = (int)label;
        return a;
    }

    /// <summary>
    /// Passes the pool and the flag through to ytx unchanged.
    /// </summary>
    internal unsafe static void ytp(MelsaRen.MemoryPool* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        ytx(a, freeAllMemoryNow);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ytr(MelsaRen.MemoryPool* a)
    {
        return true;
    }


    /// <summary>
    /// Calls my_free without a null test; yuq, yxe, zgw, zih, zja and zjp test for null first.
    /// </summary>
    internal unsafe static void yts(MelsaRen.CTriangle** ptr)
    {
        my_free(ptr);
    }



    internal unsafe static MelsaRen.CTriangle** ytv()
    {
        return default;
    }

    /// <summary>
    /// Constructs nothing: the size is ignored and _Where comes back as is. The tag parameter's
    /// type only picks this overload; the eg, ct and co overloads behave the same way.
    /// </summary>
    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, eb.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }



    /// <summary>
    /// Both holders are viewed as ReferenceBase for aqtu, and a is returned so the call can be
    /// chained like an assignment; zfy does the same for RefSlot.
    /// </summary>
    internal unsafe static MelsaRen.ReferenceHolder* yui(MelsaRen.ReferenceHolder* a, MelsaRen.ReferenceHolder* other)
    {
        aqtu((MelsaRen.ReferenceBase*)a, (MelsaRen.ReferenceBase*)other);
        return a;
    }


    /// <summary>
    /// Writes the radius into the first float field of the state.
    /// </summary>
    internal unsafe static void yuk(MelsaRen.HgState* a, float radiusOfInfluence)
    {
        *(float*)a = radiusOfInfluence;
    }


    internal unsafe static void yuq(MelsaRen.MeshCurveVertex** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal unsafe static MelsaRen.MeshCurveVertex** yut()
    {
        return default;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool yuu(MelsaRen.FlaggedValue* a)
    {
        return true;
    }


    /// <summary>
    /// The int bounds are widened to float before aifb is called; xmin 0 and xmax 255 arrive as 0f
    /// and 255f. The result is a itself.
    /// </summary>
    internal unsafe static MelsaRen.ColorRGBA* yuv(MelsaRen.ColorRGBA* a, float x, int xmin, int xmax)
    {
        aifb(a, x, (float)xmin, (float)xmax);
        return a;
    }

    internal unsafe static MelsaRen.ReferenceHolder* yuw(MelsaRen.ReferenceHolder* _Arg)
    {
        return _Arg;
    }


    internal unsafe static void yux(MelsaRen.MeshCurveVertex** ptr)
    {
        my_free(ptr);
    }

    internal unsafe static MelsaRen.MeshCurveVertex** yuy()
    {
        return default;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool yuz()
    {
        return true;
    }

    /// <summary>
    /// The band is inclusive: 0.0001f and -0.0001f return true, 0.00011f returns false, and NaN
    /// returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isAlmostZero(float f)
    {
        return (byte)((f >= -0.0001f && f <= 0.0001f) ? 1 : 0) != 0;
    }

    internal unsafe static int yva(int* u)
    {
        return *u;
    }

    /// <summary>
    /// Returns the larger of the float at u and the int at a converted to float: u = 2.5, a = 3
    /// gives 3.0. On a tie, or when *u is NaN, the comparison fails and the converted *a is
    /// returned.
    /// </summary>
    internal unsafe static float yvb(float* u, int* a)
    {
        float a_deref = *a;
        float u_deref = *u;

        return (u_deref > a_deref) ? u_deref : a_deref;
    }

    /// <summary>
    /// powf does the work; the casts are no-ops because both values are already float.
    /// </summary>
    internal static float Pow(float @base, float exponent)
    {
        return (float)powf((float)@base, (float)exponent);
    }




    /// <summary>
    /// The division runs in double, pi is rounded to float before the multiply, and the product is
    /// narrowed back to float: 90 gives 0.5 * 3.1415927, about 1.5707964.
    /// </summary>
    internal static float DegToRad(int in_Degrees)
    {
        return (float)(((float)in_Degrees / 180.0d) * (float)Math.PI);
    }

    /// <summary>
    /// The band is epsilon squared, not epsilon: epsilon 0.01 accepts f within ±0.0001. Squaring
    /// also makes the sign of epsilon irrelevant.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isZeroSqr(float f, float epsilon)
    {
        return (byte)((f >= -(epsilon * epsilon) && f <= (epsilon * epsilon)) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Reads back the int that SetFeatureLabel wrote into the first four bytes and casts it to the
    /// enum.
    /// </summary>
    internal unsafe static MelsaRen.FeatureLabel.__intern_EFeatureLabel yvh(MelsaRen.FeatureLabel* a)
    {
        return (MelsaRen.FeatureLabel.__intern_EFeatureLabel)(*(int*)a);
    }

    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, eg.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }


    /// <summary>
    /// The NodeMap pointer is reinterpreted as a HashTable at the same address and passed to yvv;
    /// ywr, yws, ywv, yww and yxn forward the same way.
    /// </summary>
    internal unsafe static void yvj(google.NodeMap* a)
    {
        yvv((google.HashTable*)a);
    }



    /// <summary>
    /// ywi and ywj accept their pointer and do nothing.
    /// </summary>
    internal unsafe static void ywi(google.HashTable.ValInfo* a)
    {
    }


    internal unsafe static void ywj(google.HashTable.byl* a)
    {
    }





    internal unsafe static void ywr(google.NodeMap* a, MelsaRen.CVertex** key)
    {
        yxr((google.HashTable*)a, key);
    }

    /// <summary>
    /// Forwards to yxo and returns b, the node slot the caller supplied, so the caller reads the
    /// outcome from its own storage.
    /// </summary>
    internal unsafe static google.HashNode* yws(google.NodeMap* a, google.HashNode* b, MelsaRen.CVertex** key)
    {
        yxo((google.HashTable*)a, b, key);
        return b;
    }

    internal unsafe static google.HashNode* ywv(google.NodeMap* a, google.HashNode* b)
    {
        yxs((google.HashTable*)a, b);
        return b;
    }

    internal unsafe static google.HashNode* yww(google.NodeMap* a, google.HashNode* b)
    {
        yxt((google.HashTable*)a, b);
        return b;
    }


    /// <summary>
    /// Accepts a range and does nothing with it.
    /// </summary>
    internal unsafe static void ywx(google.HashTable* a, ulong first, ulong last)
    {
    }


    /// <summary>
    /// Releases with free, the counterpart of malloc and realloc in yyg and zak; the element count
    /// is not read.
    /// </summary>
    internal unsafe static void ywy(google.BucketStore* a, MelsaRen.CVertex** p, ulong __unnamed001)
    {
        free(p);
    }


    internal unsafe static void ywz(google.BucketStore* a)
    {
    }

    internal unsafe static google.BucketStore* yxa(google.BucketStore* a)
    {
        return a;
    }





    internal unsafe static void yxe(MelsaRen.TVertexNeighbor* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal unsafe static MelsaRen.TVertexNeighbor* yxh()
    {
        return default;
    }

    /// <summary>
    /// Reports false without reading a.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool yxi(MelsaRen.EmptyCheck* a)
    {
        return false;
    }


    /// <summary>
    /// The size hint goes unchanged to yya on the map reinterpreted as its table.
    /// </summary>
    internal unsafe static void yxn(google.NodeMap* a, ulong hint)
    {
        yya((google.HashTable*)a, hint);
    }

    /// <summary>
    /// Returns b and does not read a; yxx, yxw and the other copy-style helpers below likewise
    /// return their first argument without copying anything.
    /// </summary>
    internal unsafe static google.HashTable.ValInfo* yxv(google.HashTable.ValInfo* b, google.HashTable.byl* a)
    {
        return b;
    }


    internal unsafe static google.HashTable.byl* yxw(google.HashTable.byl* b, google.BucketStore* a)
    {
        return b;
    }

    internal unsafe static google.HashTable.KeyInfo* yxx(google.HashTable.KeyInfo* a, google.NodeMap.Identity* ek, google.NodeMap.SetKey* sk, std.EqualityComparer* eq)
    {
        return a;
    }

    /// <summary>
    /// Allocates n pointer slots of 8 bytes each, so n = 16 requests 128 bytes. malloc leaves the
    /// slots uninitialized, and the third argument is not read.
    /// </summary>
    internal unsafe static MelsaRen.CVertex** yyg(google.BucketStore* a, ulong n, MelsaRen.CVertex** __unnamed001)
    {
        return (MelsaRen.CVertex**)malloc(n * 8);
    }

    internal unsafe static google.HashTable.byl* yxw(google.HashTable.byl* a, google.HashTable.byl* A_0)
    {
        return a;
    }

    /// <summary>
    /// Copies the vertex pointer held in the key slot into the value slot; key and value are the
    /// same pointer, and the table argument is not used.
    /// </summary>
    internal unsafe static void yyk(google.HashTable* a, MelsaRen.CVertex** v, MelsaRen.CVertex** k)
    {
        *v = *k;
    }

    /// <summary>
    /// Keys are equal only when they hold the same vertex address; vertex contents are never
    /// compared. yza and zbj apply the same rule.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool yyl(google.HashTable* c, MelsaRen.CVertex** a, MelsaRen.CVertex** b)
    {
        return (byte)((*a == *b) ? 1 : 0) != 0;
    }





    /// <summary>
    /// zbm hashes the vertex pointer with the table reinterpreted as a BucketHandle, and the low
    /// three bits are dropped: a zbm result of 0x1238 becomes 0x247.
    /// </summary>
    internal unsafe static ulong yym(google.HashTable* a, MelsaRen.CVertex** v)
    {
        return zbm((MelsaRen.BucketHandle*)a, *v) >> 3;
    }


    internal unsafe static google.BucketStore* yxa(google.BucketStore* a, google.BucketStore* A_0)
    {
        return a;
    }

    /// <summary>
    /// Stores t as a 64-bit value in the counter's first eight bytes; yze reads it back, and the
    /// ulong/long casts keep the bit pattern intact.
    /// </summary>
    internal unsafe static void yyx(google.sparsehash_internal.SparseCounter* a, ulong t)
    {
        *(long*)a = (long)t;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool yza(google.HashTable.KeyInfo* c, MelsaRen.CVertex** a, MelsaRen.CVertex** b)
    {
        return (byte)((*a == *b) ? 1 : 0) != 0;
    }

    internal unsafe static void yzb(google.HashTable.KeyInfo* a, MelsaRen.CVertex** v, MelsaRen.CVertex** k)
    {
        *v = *k;
    }

    internal unsafe static ulong yze(google.sparsehash_internal.SparseCounter* a)
    {
        return (ulong)*(long*)a;
    }



    internal unsafe static google.HashTable.ValInfo* aqme(google.HashTable.ValInfo* a, google.HashTable.ValInfo* A_0)
    {
        return a;
    }


    internal unsafe static google.HashTable.byl* aqmc(google.HashTable.byl* a, google.HashTable.byl* A_0)
    {
        return a;
    }

    internal unsafe static google.HashTable.ValInfo* yxv(google.HashTable.ValInfo* a, google.HashTable.ValInfo* A_0)
    {
        return a;
    }

    /// <summary>
    /// Same copy as yyk, done through the set-key functor.
    /// </summary>
    internal unsafe static void yzi(google.NodeMap.SetKey* a, MelsaRen.CVertex** value, MelsaRen.CVertex** new_key)
    {
        *value = *new_key;
    }


    /// <summary>
    /// my_free is called even when ptr is null.
    /// </summary>
    internal unsafe static void yzm(MelsaRen.TVertexNeighbor* ptr)
    {
        my_free(ptr);
    }

    internal unsafe static MelsaRen.TVertexNeighbor* yzn()
    {
        return default;
    }

    /// <summary>
    /// default for bool, so this returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool yzo()
    {
        return default;
    }

    /// <summary>
    /// yyn is called with 1 before zan, obj goes in as both of zan's last two arguments, and the
    /// caller's node-list slot b is returned.
    /// </summary>
    internal unsafe static std.NodeList* yzp(google.HashTable* a, std.NodeList* b, MelsaRen.CVertex** obj)
    {
        yyn(a, (ulong)1);
        zan(a, b, obj, obj);
        return b;
    }

    internal unsafe static MelsaRen.CVertex** yzr(google.HashTable* a, MelsaRen.CVertex** v)
    {
        return v;
    }

    internal unsafe static MelsaRen.CVertex** yzs(google.HashTable* a, MelsaRen.CVertex** v)
    {
        return v;
    }

    internal unsafe static google.HashTable* yzt(google.HashTable* _Arg)
    {
        return _Arg;
    }


    /// <summary>
    /// Swaps the vertex-pointer arrays referenced by the two slots, one level of indirection deeper
    /// than zbt and zbu.
    /// </summary>
    internal unsafe static void yzw(MelsaRen.CVertex*** _Left, MelsaRen.CVertex*** _Right)
    {
        MelsaRen.CVertex** _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }


    internal unsafe static google.HashTable.ValInfo* yzx(google.HashTable.ValInfo* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Resizes to n 8-byte slots with realloc: contents up to the smaller size are kept, and a null
    /// p behaves like malloc.
    /// </summary>
    internal unsafe static MelsaRen.CVertex** zak(google.BucketStore* a, MelsaRen.CVertex** p, ulong n)
    {
        return (MelsaRen.CVertex**)realloc(p, n * 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zal(MelsaRen.TVertexNeighbor* pPtr)
    {
        return default;
    }

    internal unsafe static MelsaRen.CVertex** zam(MelsaRen.CVertex** _Arg)
    {
        return _Arg;
    }

    internal unsafe static google.NodeRef* zao(google.NodeRef* _Arg)
    {
        return _Arg;
    }

    internal unsafe static MelsaRen.CVertex** zap(MelsaRen.CVertex** _Arg)
    {
        return _Arg;
    }

    internal unsafe static MelsaRen.CVertex** zaq(google.HashTable.KeyInfo* a, MelsaRen.CVertex** v)
    {
        return v;
    }

    internal unsafe static MelsaRen.CVertex** zar(google.HashTable.KeyInfo* a, MelsaRen.CVertex** v)
    {
        return v;
    }

    internal unsafe static google.HashTable.Settings* zas(google.HashTable.Settings* _Arg)
    {
        return _Arg;
    }

    internal unsafe static google.HashTable.KeyInfo* zat(google.HashTable.KeyInfo* _Arg)
    {
        return _Arg;
    }

    internal unsafe static MelsaRen.CVertex*** zau(MelsaRen.CVertex*** _Arg)
    {
        return _Arg;
    }

    internal unsafe static MelsaRen.CVertex** zav(MelsaRen.CVertex** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// zaw and zax copy the pointer held at b into dst; the table argument is not read.
    /// </summary>
    internal unsafe static void zaw(google.HashTable* a, MelsaRen.CVertex** dst, MelsaRen.CVertex** b)
    {
        *dst = *b;
    }


    internal unsafe static void zax(google.HashTable* a, MelsaRen.CVertex** dst, MelsaRen.CVertex** b)
    {
        *dst = *b;
    }

    internal unsafe static MelsaRen.CVertex** zba(google.NodeMap.Identity* a, MelsaRen.CVertex** v)
    {
        return v;
    }

    internal unsafe static MelsaRen.CVertex** zbb(google.NodeMap.Identity* a, MelsaRen.CVertex** v)
    {
        return v;
    }

    internal unsafe static MelsaRen.CVertex** zbc(MelsaRen.CVertex** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns a fixed constant that does not depend on the table; zbg returns the same value for
    /// the bucket store, so the two should change together.
    /// </summary>
    internal unsafe static ulong zbd(google.HashTable* a)
    {
        return (ulong)2305843009213693951;
    }

    /// <summary>
    /// Defers entirely to yye on the same table and iterator.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zbe(google.HashTable* a, google.HashNode* it)
    {
        return yye(a, it);
    }



    /// <summary>
    /// The caller string and the table are not read.
    /// </summary>
    internal unsafe static void zbf(google.HashTable* a, sbyte* caller)
    {
    }


    internal unsafe static ulong zbg(google.BucketStore* a)
    {
        return (ulong)2305843009213693951;
    }


    internal unsafe static google.NodeRef* zbh(google.NodeRef* _Arg)
    {
        return _Arg;
    }

    internal unsafe static bool* zbi(bool* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zbj(std.EqualityComparer* a, MelsaRen.CVertex** _Left, MelsaRen.CVertex** _Right)
    {
        return (byte)((*_Left == *_Right) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Drops the low three bits: 64 and 71 both map to 8.
    /// </summary>
    internal static ulong zbk(ulong hash)
    {
        return hash >> 3;
    }

    /// <summary>
    /// Multiplies, rotates the product left by 31 (shift left 31 OR shift right 33), multiplies
    /// again, XORs with 8 and adds 8, then applies three rounds of xor-shift by 33, the first two
    /// each followed by a multiply. ulong arithmetic wraps modulo 2^64 in an unchecked context.
    /// Input 0 yields 16 for _d at the first step.
    /// </summary>
    internal static ulong MurmurHash3(ulong data)
    {
        ulong _d = ((((data * 9782798678568883157uL)) << 31 | (data * 9782798678568883157uL) >> 33) * 5545529020109919103uL ^ 8uL) + 8uL;
        data = (_d ^ _d >> 33) * 18397679294719823053uL;
        data = (data ^ data >> 33) * 14181476777654086739uL;
        data = data ^ data >> 33;

        return data;
    }

    /// <summary>
    /// Same hashing as yym, but the counter pointer is what gets reinterpreted as a BucketHandle.
    /// </summary>
    internal unsafe static ulong zbn(google.sparsehash_internal.SparseCounter* a, MelsaRen.CVertex** v)
    {
        return zbm((MelsaRen.BucketHandle*)a, *v) >> 3;
    }


    /// <summary>
    /// Forwards to ahpx with the handle viewed as a ReferenceBase.
    /// </summary>
    internal unsafe static void zbo(MelsaRen.HandleRefAlt* a)
    {
        ahpx((MelsaRen.ReferenceBase*)a);
    }


    /// <summary>
    /// The product is formed in double and rounded to float once: 3 gives 9. 1e20f gives 1e40,
    /// which narrows to positive infinity.
    /// </summary>
    internal static float Sqr(float x)
    {
        return (float)((double)x * (double)x);
    }

    /// <summary>
    /// sqrtf of a negative input yields NaN.
    /// </summary>
    internal static float Sqrt(float x)
    {
        return (float)sqrtf((float)x);
    }

    /// <summary>
    /// zbt and zbu swap the vertex pointers stored at two addresses through a temporary.
    /// </summary>
    internal unsafe static void zbt(MelsaRen.CVertex** _Left, MelsaRen.CVertex** _Right)
    {
        MelsaRen.CVertex* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal unsafe static void zbu(MelsaRen.CVertex** a, MelsaRen.CVertex** b)
    {
        MelsaRen.CVertex* _Tmp = *a;
        *a = *b;
        *b = _Tmp;
    }


    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, ct.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Casts the tree-node base to the full node type and hands it to zct, the same call zck makes
    /// directly.
    /// </summary>
    internal unsafe static void zbv(std.TreeNodeBase* a)
    {
        zct((std.TreeNode*)a);
    }





    /// <summary>
    /// The valuation is passed to aivv viewed as an IScalarField.
    /// </summary>
    internal unsafe static void zbz(VelneBex.ft.__l2.Valuation* a)
    {
        aivv((MelsaRen.IScalarField*)a);
    }



    internal unsafe static void zck(std.TreeNode* a)
    {
        zct(a);
    }


    internal unsafe static std.TreeNodeBase* zdh(std.TreeNodeBase* _Arg)
    {
        return _Arg;
    }

    internal unsafe static MelsaRen.CoVec3* zdj(MelsaRen.CoVec3* _Arg)
    {
        return _Arg;
    }



    internal unsafe static VelneBex.ft.__l2.Valuation* zdl(VelneBex.ft.__l2.Valuation* _Arg)
    {
        return _Arg;
    }

    internal unsafe static MelsaRen.Intersections.TransformedDistance* zdn(MelsaRen.Intersections.TransformedDistance* _Arg)
    {
        return _Arg;
    }




    /// <summary>
    /// Returns null and does not read a or _Where; zdz and zef do the same.
    /// </summary>
    internal unsafe static std.AllocA* zdt(std.AllocB* a, void* _Where)
    {
        return default;
    }







    internal unsafe static std.AllocA* zdz(std.AllocC* a, void* _Where)
    {
        return default;
    }







    internal unsafe static std.AllocA* zef(std.AllocD* a, void* _Where)
    {
        return default;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zen(MelsaRen.CoVec3* _Arg)
    {
        return true;
    }


    /// <summary>
    /// The guard's first eight bytes hold a pointer. When it is non-null it is deleted with size
    /// 32; zes and zfe use 40, zev and zfa use 96, and zfi uses 32.
    /// </summary>
    internal unsafe static void zep(std.ge.__l2._Guard_type* a)
    {
        if (*(long*)a != 0)
        {
            delete(*(void**)a, (ulong)32);
        }
    }



    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zeq(VelneBex.ft.__l2.Valuation* _Arg)
    {
        return true;
    }


    internal unsafe static void zes(std.gb.__l2._Guard_type* a)
    {
        if (*(long*)a != 0)
        {
            delete(*(void**)a, (ulong)40);
        }
    }



    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zet(MelsaRen.Intersections.TransformedDistance* _Arg)
    {
        return true;
    }


    internal unsafe static void zev(std.gg.__l2._Guard_type* a)
    {
        if (*(long*)a != 0)
        {
            delete(*(void**)a, (ulong)96);
        }
    }

    internal unsafe static MelsaRen.Intersections.TransformedDistance* zew(MelsaRen.Intersections.TransformedDistance* _Val)
    {
        return _Val;
    }

    internal unsafe static MelsaRen.CoordBlock* zex(MelsaRen.CoordBlock* _Arg)
    {
        return _Arg;
    }



    internal unsafe static void zfa(std.gf.__l2._Guard_type* a)
    {
        if (*(long*)a != 0)
        {
            delete(*(void**)a, (ulong)96);
        }
    }

    internal unsafe static VelneBex.ft.__l2.Valuation* zfb(VelneBex.ft.__l2.Valuation* _Val)
    {
        return _Val;
    }


    internal unsafe static void zfe(std.gc.__l2._Guard_type* a)
    {
        if (*(long*)a != 0)
        {
            delete(*(void**)a, (ulong)40);
        }
    }

    internal unsafe static MelsaRen.CoVec3* zff(MelsaRen.CoVec3* _Val)
    {
        return _Val;
    }




    internal unsafe static void zfi(std.gd.__l2._Guard_type* a)
    {
        if (*(long*)a != 0)
        {
            delete(*(void**)a, (ulong)32);
        }
    }


    /// <summary>
    /// Exchange: stores the new value in the slot and returns the value it replaced.
    /// </summary>
    internal unsafe static void* zfk(void** _Val, void** _New_val)
    {
        void* _Result = *_Val;
        *_Val = *_New_val;
        return _Result;
    }






    internal unsafe static MelsaRen.Intersections.TransformedDistance* zfo(MelsaRen.Intersections.TransformedDistance* _Arg)
    {
        return _Arg;
    }




    internal unsafe static VelneBex.ft.__l2.Valuation* zfr(VelneBex.ft.__l2.Valuation* _Arg)
    {
        return _Arg;
    }

    internal unsafe static MelsaRen.CoVec3* zfu(MelsaRen.CoVec3* _Arg)
    {
        return _Arg;
    }


    internal unsafe static std.AllocA* zfw(std.AllocA* a)
    {
        return a;
    }

    internal unsafe static MelsaRen.RefSlot* zfx(MelsaRen.RefSlot* _Arg)
    {
        return _Arg;
    }


    internal unsafe static MelsaRen.RefSlot* zfy(MelsaRen.RefSlot* a, MelsaRen.RefSlot* other)
    {
        aqtu((MelsaRen.ReferenceBase*)a, (MelsaRen.ReferenceBase*)other);
        return a;
    }

    /// <summary>
    /// Builds the float from a fixed 32-bit pattern instead of a literal; the argument is not read.
    /// </summary>
    internal static float zgg(float bogusToMakeCompilerFindOutTReal)
    {
        return BitConverter.Int32BitsToSingle(2143289344);
    }

    /// <summary>
    /// Resizes through my_realloc to nElems 8-byte slots; 10 elements request 80 bytes.
    /// </summary>
    internal unsafe static MelsaRen.CTriangle** zgj(MelsaRen.CTriangle** ptr, ulong nElems)
    {
        return (MelsaRen.CTriangle**)my_realloc(ptr, nElems * 8);
    }

    /// <summary>
    /// A null pOld gets a fresh my_malloc block, an unchanged count returns pOld as is, and any
    /// other count goes through my_realloc. Growing from 4 to 6 requests 48 bytes.
    /// </summary>
    internal unsafe static MelsaRen.CTriangle** zgk(MelsaRen.CTriangle** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.CTriangle**)my_malloc(nNewElems * 8);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MelsaRen.CTriangle**)my_realloc(pOld, nNewElems * 8);
    }

    /// <summary>
    /// Unlike zgm, a zero count still goes to my_malloc.
    /// </summary>
    internal unsafe static MelsaRen.CTriangle** zgl(ulong nElems)
    {
        return (MelsaRen.CTriangle**)my_malloc(nElems * 8);
    }

    /// <summary>
    /// A zero count returns null without touching the allocator, so callers must accept null for an
    /// empty array.
    /// </summary>
    internal unsafe static MelsaRen.CTriangle** zgm(ulong nElems)
    {
        if (nElems == 0)
        {
            return default;
        }
        return (MelsaRen.CTriangle**)my_malloc(nElems * 8);
    }

    internal unsafe static MelsaRen.CTriangle** zgp(MelsaRen.CTriangle** _Arg)
    {
        return _Arg;
    }




    /// <summary>
    /// zgs, zgt and zgu report false without reading their arguments.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zgs(MelsaRen.MeshWay* pPtr)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool zgt()
    {
        return false;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zgu(MelsaRen.WayFlag* a)
    {
        return false;
    }



    internal unsafe static void zgv(MelsaRen.MeshWay* ptr)
    {
        my_free(ptr);
    }


    internal unsafe static void zgw(MelsaRen.MeshWay* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal unsafe static MelsaRen.MeshWay* zgy()
    {
        return default;
    }

    internal unsafe static MelsaRen.MeshWay* zgz()
    {
        return default;
    }

    /// <summary>
    /// Placement counterpart of delete; it releases nothing.
    /// </summary>
    internal unsafe static void delete(void* A_0, void* A_1, co.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Both records are handed to aivy as float arrays, and aivy's result is returned unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zhi(MelsaRen.EdgeRecord* a, MelsaRen.EdgeRecord* out_inverse)
    {
        return aivy((float*)a, (float*)out_inverse);
    }


    /// <summary>
    /// Returns the plane's own address viewed as a coordinate block; nothing is copied.
    /// </summary>
    internal unsafe static MelsaRen.CoordBlock* zhs(MelsaRen.CPlane* a)
    {
        return (MelsaRen.CoordBlock*)a;
    }







    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, co.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }



    internal unsafe static void zih(MelsaRen.MeshWay** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal unsafe static MelsaRen.MeshWay** zik()
    {
        return default;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zil(MelsaRen.BzrHandle* a)
    {
        return true;
    }


    internal unsafe static void zio(MelsaRen.MeshWay** ptr)
    {
        my_free(ptr);
    }

    internal unsafe static MelsaRen.MeshWay** zip()
    {
        return default;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ziq()
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ziw(MelsaRen.ChainNodeView* pPtr)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool zix()
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ziy(MelsaRen.ApbBlock* a)
    {
        return false;
    }

    internal unsafe static void ziz(MelsaRen.ChainNodeView* ptr)
    {
        my_free(ptr);
    }


    internal unsafe static void zja(MelsaRen.ChainNodeView* p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }

    internal unsafe static MelsaRen.ChainNodeView* zjd()
    {
        return default;
    }

    internal unsafe static MelsaRen.ChainNodeView* zje()
    {
        return default;
    }

    /// <summary>
    /// Forwards the node view and flag unchanged to zjf.
    /// </summary>
    internal unsafe static void zjg(MelsaRen.ChainNodeView* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
    {
        zjf(a, freeAllMemoryNow);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool zji()
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool zjj(MelsaRen.ChainNodeView* a)
    {
        return true;
    }


    /// <summary>
    /// Vertex-pointer counterpart of zgj: nElems 8-byte slots through my_realloc.
    /// </summary>
    internal unsafe static MelsaRen.CVertex** zjk(MelsaRen.CVertex** ptr, ulong nElems)
    {
        return (MelsaRen.CVertex**)my_realloc(ptr, nElems * 8);
    }

    /// <summary>
    /// Same three cases as zgk: null gives a new block, an equal count returns pOld, and any other
    /// count reallocates to nNewElems * 8 bytes.
    /// </summary>
    internal unsafe static MelsaRen.CVertex** zjl(MelsaRen.CVertex** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
    {
        if (pOld == null)
        {
            return (MelsaRen.CVertex**)my_malloc(nNewElems * 8);
        }
        if (nOldElems == nNewElems)
        {
            return pOld;
        }
        return (MelsaRen.CVertex**)my_realloc(pOld, nNewElems * 8);
    }

    internal unsafe static MelsaRen.CVertex** zjm(ulong nElems)
    {
        return (MelsaRen.CVertex**)my_malloc(nElems * 8);
    }

    /// <summary>
    /// A zero count returns null; zjm allocates even for zero.
    /// </summary>
    internal unsafe static MelsaRen.CVertex** zjn(ulong nElems)
    {
        if (nElems == 0)
        {
            return default;
        }
        return (MelsaRen.CVertex**)my_malloc(nElems * 8);
    }

    /// <summary>
    /// zjo frees unconditionally, while zjp below skips a null pointer.
    /// </summary>
    internal unsafe static void zjo(MelsaRen.CVertex** ptr)
    {
        my_free(ptr);
    }

    internal unsafe static void zjp(MelsaRen.CVertex** p)
    {
        if (p != null)
        {
            my_free(p);
        }
    }
}
