/*
 * Static helpers for native-style unsafe code: pointer casts and pass-throughs, raw allocation,
 * string and number parsing, numeric limits and a 64-bit hash mixer. Allocation takes two routes.
 * The byte-count allocators send requests of 4096 bytes or more to wse, smaller nonzero ones to
 * @new, and zero to null. The element allocators multiply a count by a fixed element size and call
 * my_malloc or my_realloc. Map methods on aey cast it to afe and forward to helpers. The class
 * declares no fields, so each method works only on its arguments and the pointers they reach.
 */
using System;
using System.Linq;
using MelsaRen;

internal unsafe partial class Module1
{
    /// <summary>
    /// Reinterprets the segment pointer as a CoordBlock pointer without moving or copying anything,
    /// so both views share the same memory.
    /// </summary>
    internal static CoordBlock* AsHcPointer(LineSegment* a)
    {
        return (CoordBlock*)a;
    }

    internal static float NaNFloat()
    {
        // Reinterprets a fixed 32-bit pattern as a float. Under IEEE 754 this pattern has every
        // exponent bit set and a nonzero fraction, so the result is a NaN and compares unequal to
        // every value, itself included.
        return BitConverter.Int32BitsToSingle(unchecked((int)(0x7fc00000)));
    }

    /// <summary>
    /// Returns _Where unchanged and allocates nothing; the size argument is ignored, so the caller
    /// must already own enough storage at _Where.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, ClrPlacementCy.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static std.wq* ReturnWq(std.wq* a)
    {
        return a;
    }

    internal static std._Fake_proxy_ptr_impl* FakeProxyPtrPassthrough(std._Fake_proxy_ptr_impl* a, std._Fake_allocator* A_0, std._Container_base0* A_1)
    {
        return a;
    }

    internal static void ReleaseFakeProxy(std._Fake_proxy_ptr_impl* a)
    {
    }

    internal static dalsaza.ParameterBase** ElementAt(std.AllocatorEp* a, ulong _Pos)
    {
        // Reads the first pointer-sized field of a as the array base and offsets it by _Pos
        // elements, scaled by pointer size. No bounds check is made, so _Pos must be below the
        // element count.
        return *(dalsaza.ParameterBase***)(a) + _Pos;
    }

    internal static char* MoveChars(char* _First1, char* _First2, ulong _Count)
    {
        // Copies _Count two-byte chars from _First2 into _First1. Destination size and copy length
        // are the same byte count, so MemoryCopy's size check always passes. Example: _Count 5
        // gives 10 bytes.
        System.Buffer.MemoryCopy(_First2, _First1, _Count * (ulong)sizeof(char), _Count * (ulong)sizeof(char));
        return _First1;
    }

    internal static ulong MaxElementCount(std.wq* A_0)
    {
        return 9223372036854775807ul;
    }

    internal static std.wq* CastWpToWq(std.wp* a)
    {
        return (std.wq*)(a);
    }

    internal static std.wq* CastWrToWq(std.wr* a)
    {
        return (std.wq*)(a);
    }

    internal static ulong* MaxOfUlongs(ulong* _Left, ulong* _Right)
    {
        ulong* _Ans;

        // Right wins only when left is strictly smaller, so equal values return _Left. Example: 7
        // and 7 returns _Left; 3 and 9 returns _Right.
        if ((_Left)->CompareTo(*(_Right)) < 0)
        {
            _Ans = _Right;
        }

        else
        {
            _Ans = _Left;
        }

        return _Ans;
    }

    internal static ulong* MinOfUlongs(ulong* _Left, ulong* _Right)
    {
        ulong* _Ans;

        // Right wins only when strictly smaller, so equal values return _Left, the same tie rule
        // MaxOfUlongs uses.
        if (*(_Right) < *(_Left))
        {
            _Ans = _Right;
        }

        else
        {
            _Ans = _Left;
        }

        return _Ans;
    }

    internal static long MaxLong()
    {
        return 9223372036854775807L;
    }

    internal static ulong MaxSizeMinusOne(std.wr* a)
    {
        return 9223372036854775806ul;
    }

    internal static void* AllocateBytes(ulong _Bytes)
    {
        return @new(_Bytes);
    }

    internal static void* AllocateBytesChecked(ulong _Bytes)
    {
        void* _Ptr;

        // Size routing: 4096 bytes or more go to wse, any nonzero smaller count to @new, and zero
        // yields null without a call.
        if (_Bytes >= 4096ul)
        {
            _Ptr = wse(_Bytes);
        }

        else if (_Bytes != 0)
        {
            _Ptr = @new(_Bytes);
        }

        else
        {
            _Ptr = null;
        }

        return _Ptr;
    }

    internal static ulong ScaleByCharSize(ulong _Count)
    {
        // Above long.MaxValue, doubling the count would wrap; at the limit, 9223372036854775807 *
        // 2 = 18446744073709551614 still fits in a ulong. Example: 3 chars returns 6 bytes.
        if (_Count > 9223372036854775807ul)
        {
            wsh();
        }

        return _Count * (ulong)(sizeof(char));
    }

    internal static char* AllocateChars(std.wq* a, ulong _Count)
    {
        // The count is first checked against the overflow limit, then scaled to bytes and routed
        // by size like AllocateBytesChecked. Example: 2048 chars are 4096 bytes, which go to wse;
        // 0 chars return null.
        if (_Count > 9223372036854775807ul)
        {
            wsh();
        }

        ulong _Bytes = _Count * (ulong)(sizeof(char));
        void* _Ptr;

        if (_Bytes >= 4096ul)
        {
            _Ptr = wse(_Bytes);
        }

        else if (_Bytes != 0)
        {
            _Ptr = @new(_Bytes);
        }

        else
        {
            _Ptr = null;
        }

        return (char*)(_Ptr);
    }

    internal static void DeallocateChars(char* _Ptr, ulong _Size)
    {
    }

    internal static char** AssignPointer(char** _Location, char** a)
    {
        *(_Location) = *(a);
        // Copies the pointer value, not the chars it points to, and returns the destination so the
        // call can be chained.
        return _Location;
    }

    internal static char** IdentityPointer(char** _Arg)
    {
        return _Arg;
    }

    internal static void CopyPointer(char** _Obj, char** a)
    {
        *(_Obj) = *(a);
    }

    internal static ulong IdentityLength(ulong _Len)
    {
        return _Len;
    }

    internal static std.wq* IdentityWq(std.wq* _Arg)
    {
        return _Arg;
    }

    internal static std.wq* PassThroughWq(std.wq* _Arg)
    {
        return _Arg;
    }

    internal static void ReleaseContainerBase(std._Container_base0* a, std._Fake_allocator* A_0)
    {
    }

    internal static std.wo* IdentityWo(std.wo* _Val)
    {
        return _Val;
    }

    internal static std.wo* PassThroughWo(std.wo* _Val)
    {
        return _Val;
    }

    internal static char** CopyPointerRef(char** _Location, char** a)
    {
        *(_Location) = *(a);
        return _Location;
    }

    internal static void* PointerToVoid(char** _It)
    {
        return _It;
    }

    internal static char** IdentityCharPtr(char** _Val)
    {
        return _Val;
    }

    internal static char** PassThroughCharPtr(char** _Arg)
    {
        return _Arg;
    }

    internal static void AssignCharPtr(char** _Obj, char** a)
    {
        *(_Obj) = *(a);
    }

    internal static void ReleaseContainerPair(std._Container_base0* a, std._Container_base0* A_0)
    {
    }

    internal static void EmptyWrPair(std.wr* a, std.wr* _Right)
    {
    }

    internal static void ReleaseBxty(std.wo._Bxty* a)
    {
    }

    internal static void ReleaseWo(std.wo* a)
    {
    }

    internal static void ReleaseWp(std.wp* a)
    {
    }

    internal static void ReleaseContainer(std._Container_base0* a)
    {
    }

    internal static std.wq* ConvertWpToWq(std.wp* a)
    {
        return (std.wq*)(a);
    }

    internal static std.wq* ConvertWrToWq(std.wr* a)
    {
        return (std.wq*)(a);
    }

    internal static void ReleaseCharPtr(char** _Obj)
    {
    }

    internal static void DisposeWo(std.wo* a)
    {
    }

    internal static void* CharToVoid(char* _It)
    {
        return _It;
    }

    internal static char* IdentityChar(char* _Arg)
    {
        return _Arg;
    }

    internal static char* CopyChar(char* _Location, char* a)
    {
        *(_Location) = *(a);
        return _Location;
    }

    internal static char* IdentityCharVal(char* _Val)
    {
        return _Val;
    }

    internal static void AssignChar(char* _Left, char* _Right)
    {
        *(_Left) = *(_Right);
    }

    internal static void SetChar(char* _Left, char* _Right)
    {
        *(_Left) = *(_Right);
    }

    internal static char* PassCharPtr(char* _Ptr)
    {
        return _Ptr;
    }

    internal static string ReadNativeString(StringDotNet* a)
    {
        // ahpy decides the case: when it returns false, the chars from ahpz are copied into a
        // managed string, which new string(char*) reads up to the first null char; otherwise the
        // result is null.
        if (!ahpy((MelsaRen.String*)(a)))
        {
            return new string(ahpz((MelsaRen.String*)(a)));
        }

        else
        {
            return null;
        }
    }

    internal static bool TryParseDouble(string str, ref double d)
    {
        try
        {
            d = Convert.ToDouble(str);
            return true;
        }

        catch (System.FormatException)
        {
            // Format errors and overflow each show their own warning box before returning false;
            // any other exception reaches the caller.
            System.Windows.Forms.MessageBox.Show("String is no number.", "Failure", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            return false;
        }

        catch (System.OverflowException)
        {
            System.Windows.Forms.MessageBox.Show("Number too large (overflow).", "Failure", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            return false;
        }
    }

    internal static bool TryParseInt(string str, ref int i)
    {
        try
        {
            // Same pattern as TryParseDouble: null parses to 0, and on failure i is left unchanged
            // and a warning box is shown.
            i = Convert.ToInt32(str);
            return true;
        }

        catch (System.FormatException)
        {
            System.Windows.Forms.MessageBox.Show("String is no integer.", "Failure", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            return false;
        }

        catch (System.OverflowException)
        {
            System.Windows.Forms.MessageBox.Show("Number too large (overflow).", "Failure", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            return false;
        }
    }

    internal static bool IsFeatureLabelInRange(int FeatureLabelID)
    {
        // The cast happens before the subtraction, so values below 24, negatives included, wrap to
        // large unsigned numbers. The test therefore accepts 24 through 31 inclusive. Example: 23
        // becomes 4294967295 and fails; 31 becomes 7 and passes.
        return ((uint)(FeatureLabelID) - 24) <= 7;
    }

    internal static void ClearGoogleMap(google.aey* a)
    {
        wwu((google.afe*)(a));
    }

    internal static void EraseGoogleKey(google.aey* a, NativeNode* key)
    {
        wxu((google.afe*)(a), key);
    }

    internal static google.aez* FindGoogleKey(google.aey* a, google.aez* b, NativeNode* key)
    {
        // Returns the same b it passed to wxr, so the caller's buffer serves as the result.
        wxr((google.afe*)(a), b, key);
        return b;
    }

    internal static google.aez* InsertGoogleEntry(google.aey* a, google.aez* b)
    {
        wxy((google.afe*)(a), b);
        return b;
    }

    internal static google.aeu* InsertGoogleIter(google.aey* a, google.aeu* b)
    {
        // Takes the same wxy route as InsertGoogleEntry, but with an aeu argument, and returns
        // that argument.
        wxy((google.afe*)(a), b);
        return b;
    }

    internal static google.aeu* EraseGoogleIter(google.aey* a, google.aeu* b)
    {
        wxz((google.afe*)(a), b);
        return b;
    }

    internal static void ReleaseGoogleAlloc(google.afc* a)
    {
    }

    internal static google.afc* IdentityGoogleAlloc(google.afc* a)
    {
        return a;
    }

    internal static void ReleaseValInfo(google.afe.ValInfo* a)
    {
    }

    internal static void ReleaseAff(google.afe.aff* a)
    {
    }

    internal static void FreeIfNotNull(MelsaRen.aet* p)
    {
        // The null check keeps my_free from being called on null; FreeAet makes no such check.
        if (p != null) { my_free(p); }
    }

    internal static MelsaRen.aet* NullAet()
    {
        return null;
    }

    internal static bool AlwaysTrueAes(aes* a)
    {
        return true;
    }

    internal static void ReserveGoogleMap(google.aey* a, ulong hint)
    {
        wyp((google.afe*)(a), hint);
    }

    internal static void NoOpRange(google.afe* a, ulong first, ulong last)
    {
    }

    internal static void FreeAllocation(google.afc* a, std.aev* p, ulong __unnamed001)
    {
        free(p);
    }

    internal static google.afe.ValInfo* SelectValInfo(google.afe.ValInfo* b, google.afe.aff* a)
    {
        return b;
    }

    internal static google.afe.aff* SelectAff(google.afe.aff* b, google.afc* a)
    {
        return b;
    }

    internal static google.afe.KeyInfo* SelectKeyInfo(google.afe.KeyInfo* a, google.aey.SelectKey* ek, google.aey.SetKey* sk, std.afb* eq)
    {
        return a;
    }

    internal static std.aev* AllocateNodes(google.afc* a, ulong n, std.aev* __unnamed001)
    {
        // Each node takes 20 bytes, so n = 3 asks malloc for 60 bytes. The third argument is
        // ignored.
        return (std.aev*)(malloc(n * 20ul));
    }

    internal static google.afe.aff* PassAff(google.afe.aff* a, google.afe.aff* A_0)
    {
        return a;
    }

    internal static void StoreSizeTo(google.sparsehash_internal.afh* a, ulong t)
    {
        *((ulong*)(a)) = t;
    }

    internal static ulong FindKeyIndex(google.afe* a, NativeNode* v)
    {
        return wzy((afa*)(a), v);
    }

    internal static google.afc* AssignAlloc(google.afc* a, google.afc* A_0)
    {
        return a;
    }

    internal static ulong LoadAfhValue(google.sparsehash_internal.afh* a)
    {
        return *((ulong*)(a));
    }

    internal static ulong HashOfKey(google.sparsehash_internal.afh* a, NativeNode* v)
    {
        return wzy((afa*)(a), v);
    }

    internal static google.afe.ValInfo* PassValInfo(google.afe.ValInfo* a, google.afe.ValInfo* A_0)
    {
        return a;
    }

    internal static google.afe.aff* PassAffPair(google.afe.aff* a, google.afe.aff* A_0)
    {
        return a;
    }

    internal static google.afe.ValInfo* AssignValInfo2(google.afe.ValInfo* a, google.afe.ValInfo* A_0)
    {
        return a;
    }

    internal static ulong IdentityHash2(ulong hash)
    {
        return hash;
    }

    internal static void ScaleByReciprocal(EdgeRecord* a, float v)
    {
        // The reciprocal is computed in double and then narrowed. Example: v = 4 passes 0.25; v =
        // 0 passes positive infinity.
        xbm(a, (float)(1.0 / v));
    }

    internal static int IntMaxValue(int bogusToMakeCompilerFindOutTReal)
    {
        // The argument only selects the int overload by type and is not read; the same holds for
        // the other min, max and true helpers that take such a parameter.
        return 2147483647;
    }

    internal static int IntMinValue(int bogusToMakeCompilerFindOutTReal)
    {
        return -2147483648;
    }

    internal static long LongMaxValue(long bogusToMakeCompilerFindOutTReal)
    {
        return 9223372036854775807L;
    }

    internal static long LongMinValue(long bogusToMakeCompilerFindOutTReal)
    {
        return -9223372036854775808L;
    }

    internal static bool KeyLookupSucceeded(xl* a, StringDotNet* key)
    {
        // A negative result from xbp means not found; zero or any positive result counts as found.
        if (xbp(a, key, 0) < 0) { return false; }
        return true;
    }

    internal static float RadiansToDegrees(float in_Rad)
    {
        // Computed in double before narrowing. Example: 1.5707964 radians gives about 90 degrees.
        return (float)(in_Rad * 180.0 / 3.1415927410125732);
    }

    internal static void SwapDoubles(double* a, double* b)
    {
        double tmp;
        // Three-step swap through a temporary; when a and b are the same address the value stays
        // as it was.
        tmp = *(a); *(a) = *(b); *(b) = tmp;
    }

    internal static float SqrtEpsilon(float bogusToMakeCompilerFindOutTReal)
    {
        // The operand equals the value FloatEpsilon returns, so the result is about 3.4527e-4.
        return (float)(Math.Sqrt(1.1920928955078125e-07));
    }

    internal static void FreeAet(MelsaRen.aet* ptr)
    {
        my_free(ptr);
    }

    internal static MelsaRen.aet* NullAetPtr()
    {
        return null;
    }

    internal static bool AlwaysTrue3()
    {
        return true;
    }

    internal static NativeNode* CastAevToUo(google.afe* a, std.aev* v)
    {
        return (NativeNode*)v;
    }

    internal static google.afe* PassGoogleAfe(google.afe* _Arg)
    {
        return _Arg;
    }

    internal static void SwapAevPointers(std.aev** _Left, std.aev** _Right)
    {
        std.aev* tmp = *_Left;
        *_Left = *_Right;
        *_Right = tmp;
    }

    internal static google.afe.ValInfo* PassValInfoArg(google.afe.ValInfo* _Arg)
    {
        return _Arg;
    }

    internal static NativeNode* ConvertAevToUo(google.afe* a, std.aev* v)
    {
        return (NativeNode*)v;
    }

    internal static std.aev* ReallocNodes(google.afc* a, std.aev* p, ulong n)
    {
        // Resizes to n * 20 bytes, matching AllocateNodes' element size, so pointers from either
        // can be passed back here.
        return (std.aev*)(realloc(p, n * 20ul));
    }

    internal static bool AlwaysTrueInt(int bogusToMakeCompilerFindOutTReal)
    {
        return true;
    }

    internal static bool AlwaysTrueLong(long bogusToMakeCompilerFindOutTReal)
    {
        return true;
    }

    internal static MelsaRen.aet* NullAetTyped(MelsaRen.aet* bogus_to_detect_TData_including_polymorphic_cases)
    {
        return null;
    }

    internal static bool IsAetNonNull(MelsaRen.aet* pPtr)
    {
        return true;
    }

    internal static std.aev* PassAev(std.aev* _Arg)
    {
        return _Arg;
    }

    internal static NativeNode* CastAevToUoKey(google.afe.KeyInfo* a, std.aev* v)
    {
        return (NativeNode*)v;
    }

    internal static google.afe.Settings* PassSettings(google.afe.Settings* _Arg)
    {
        return _Arg;
    }

    internal static google.afe.KeyInfo* PassKeyInfo(google.afe.KeyInfo* _Arg)
    {
        return _Arg;
    }

    internal static std.aev** PassAevPtrPtr(std.aev** _Arg)
    {
        return _Arg;
    }

    internal static std.aev* PassAevArg(std.aev* _Arg)
    {
        return _Arg;
    }

    internal static std.aev* PassAevAlt(std.aev* _Arg)
    {
        return _Arg;
    }

    internal static NativeNode* ConvertAevToUoFromKey(google.afe.KeyInfo* a, std.aev* v)
    {
        return (NativeNode*)v;
    }

    internal static NativeNode* CastAevToUoSelect(google.aey.SelectKey* a, std.aev* p)
    {
        return (NativeNode*)p;
    }

    internal static std.aev* PassAevThird(std.aev* _Arg)
    {
        return _Arg;
    }

    internal static NativeNode* ConvertAevToUoSelect(google.aey.SelectKey* a, std.aev* p)
    {
        return (NativeNode*)p;
    }

    internal static bool AlwaysTrueBool()
    {
        return true;
    }

    internal static MelsaRen.CTriangle** NullCTrianglePtrPtr()
    {
        return null;
    }

    internal static void SwapDoubleValues(double* _Left, double* _Right)
    {
        double tmp = *_Left;
        *_Left = *_Right;
        *_Right = tmp;
    }

    internal static long LongMinValueA()
    {
        return -9223372036854775808L;
    }

    internal static long LongMinValueB()
    {
        return -9223372036854775808L;
    }

    internal static int IntMinValueA()
    {
        return -2147483648;
    }

    internal static int IntMinValueB()
    {
        return -2147483648;
    }

    internal static int IntMaxValueA()
    {
        return 2147483647;
    }

    internal static float Sin(float x)
    {
        return sinf(x);
    }

    internal static float ACos(float x)
    {
        return acosf(x);
    }

    internal static float* CastHdToFloatPtr(BufferRef* a)
    {
        return (float*)(a);
    }

    internal static ulong hash_mix_non_commutative(ulong h1, ulong h2)
    {
        unchecked
        {
            h1 *= 9782798678568883157ul;
            // Mixing runs in unchecked 64-bit arithmetic, so every product wraps modulo 2^64. h1
            // is multiplied, rotated left by 31, multiplied, then rotated left by 27 and given a
            // multiply-add.
            h1 = (h1 << 31 | h1 >> 33) * 5545529020109919103ul;
            h1 = (h1 << 27 | h1 >> 37) * 5ul + 1390208809ul;

            // h2 gets a different multiply and rotate sequence from h1, so swapping the two inputs
            // generally changes the result.
            h2 *= 5545529020109919103ul;
            h2 = (h2 << 33 | h2 >> 31) * 9782798678568883157ul;

            // The rotated h2 is folded into h1 with constant adds, a multiply by 5 and xors.
            h1 = ((h1 + (h2 << 31 | h2 >> 33) + 188866289ul) * 5ul ^ 16ul) + (h1 ^ 16ul);
            // The last steps alternate xor with a 33-bit right shift and a multiply, spreading
            // high bits into low ones; the return applies one final xor-shift.
            h1 = (h1 >> 33 ^ h1) * 18397679294719823053ul;
            h1 = (h1 >> 33 ^ h1) * 14181476777654086739ul;
        }
        return h1 >> 33 ^ h1;

    }

    internal static NativeNode* PassUo(NativeNode* a)
    {
        return a;
    }

    internal static int IntMaxValueB()
    {
        return 2147483647;
    }

    internal static int IntMinValueC()
    {
        return -2147483648;
    }

    internal static float PositiveInfinity()
    {
        return float.PositiveInfinity;
    }

    internal static FeatureLabel* SetFeatureLabel(FeatureLabel* a, int label)
    {
        *((int*)(a)) = label;
        return a;
    }

    internal static float fabsf(float _X)
    {
        return Math.Abs(_X);
    }

    internal static float fabs(float _Xx)
    {
        return Math.Abs(_Xx);
    }

    internal static float AbsFloat2(float v)
    {
        return Math.Abs(v);
    }

    internal static float FloatEpsilon()
    {
        return 1.1920929e-07f;
    }

    internal static void FreeUr(ur* a, bool freeAllMemoryNow)
    {
        xes(a, freeAllMemoryNow);
    }

    internal static int* ReallocInts(int* ptr, ulong nElems)
    {
        // Byte size is nElems * sizeof(int); nElems 10 requests 40 bytes.
        return (int*)(my_realloc(ptr, (ulong)(sizeof(int)) * nElems));
    }

    internal static int* ResizeInts(int* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        // A null old block is allocated fresh at the new size; an unchanged count returns pOld as
        // is; any other count resizes through my_realloc.
        if (pOld == null)
        {
            return (int*)(my_malloc((ulong)(sizeof(int)) * nNewElems));
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (int*)(my_realloc(pOld, (ulong)(sizeof(int)) * nNewElems));
    }

    internal static int* AllocateInts(ulong nElems)
    {
        return (int*)(my_malloc((ulong)(sizeof(int)) * nElems));
    }

    internal static int* AllocateIntsChecked(ulong nElems)
    {
        // Zero elements return null instead of calling my_malloc with zero bytes.
        return nElems == 0 ? null : (int*)(my_malloc((ulong)(sizeof(int)) * nElems));
    }

    internal static bool AlwaysTrueV()
    {
        return true;
    }

    internal static bool IsVjValid(VjEntry* a)
    {
        return true;
    }

    internal static CoordBlock* ReallocHcs(CoordBlock* ptr, ulong nElems)
    {
        // Each CoordBlock is sized at 12 bytes here, so nElems 5 asks for 60 bytes. The same
        // figure is used by ResizeHcs, AllocateHcs and AllocateHcsChecked.
        return (CoordBlock*)(my_realloc(ptr, 12ul * nElems));
    }

    internal static CoordBlock* ResizeHcs(CoordBlock* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
    {
        // Same three cases as ResizeInts: null allocates fresh, an equal count returns pOld, and
        // otherwise my_realloc resizes.
        if (pOld == null)
        {
            return (CoordBlock*)(my_malloc(12ul * nNewElems));
        }

        if (nOldElems == nNewElems)
        {
            return pOld;
        }

        return (CoordBlock*)(my_realloc(pOld, 12ul * nNewElems));
    }

    internal static CoordBlock* AllocateHcs(ulong nElems)
    {
        return (CoordBlock*)(my_malloc(12ul * nElems));
    }

    internal static CoordBlock* AllocateHcsChecked(ulong nElems)
    {
        return nElems == 0 ? null : (CoordBlock*)(my_malloc(12ul * nElems));
    }

    internal static void FreeHcs(CoordBlock* ptr)
    {
        my_free(ptr);
    }

    internal static void FreeHcsIfNotNull(CoordBlock* p)
    {
        if (p != null) { my_free(p); }
    }

    internal static CoordBlock* NullHcs()
    {
        return null;
    }

    internal static CoordBlock* NullHcsAlt()
    {
        return null;
    }

    internal static bool AlwaysTrueEk()
    {
        return true;
    }

    internal static bool IsUrValid(ur* a)
    {
        return true;
    }

    internal static void FreeInts(int* ptr)
    {
        my_free(ptr);
    }

    internal static void FreeIntsIfNotNull(int* p)
    {
        if (p != null) { my_free(p); }
    }

    internal static int* NullInts()
    {
        return null;
    }

    internal static int* NullIntsAlt()
    {
        return null;
    }

    internal static void ReleaseReference(HnHandle* a)
    {
        // Casts the handle to ReferenceBase and hands it to ahpx.
        ahpx((ReferenceBase*)(a));
    }

    internal static float* CastHeToFloat(EdgeRecord* a)
    {
        return (float*)(a);
    }

    internal static float* CastHeToFloatAlt(EdgeRecord* a)
    {
        return (float*)(a);
    }

    internal static void* PlacementNew(ulong __unnamed000, void* _Where, ClrPlacementFf.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static void ReleasePanoramicResult(MelsaRen.PanoramicCurveDetectorResult* a)
    {
        // Takes the same xfv path as ReleaseAft, after viewing the result as an aft.
        xfv((std.aft*)(a));
    }

    internal static VoxelationShort* GetVoxelationFromAfs(std.afs* a)
    {
        // Reads the first pointer-sized field of afs as the voxelation pointer; nothing is copied.
        return *(VoxelationShort**)(a);
    }

    internal static VoxelationShort* GetVoxelationFromAfsAlt(std.afs* a)
    {
        return *(VoxelationShort**)(a);
    }

    internal static std.afq* GetAfqFromAft(std.aft* a)
    {
        return *(std.afq**)(a);
    }

    internal static void ReleaseAft(std.aft* a)
    {
        xfv(a);
    }

    internal static std.afv* CastAfuToAfv(std.afu* a)
    {
        return (std.afv*)(a);
    }

    internal static std.afx* CastAftToAfx(std.aft* a)
    {
        return (std.afx*)(a);
    }

    internal static std.afx* CastAftToAfxAlt(std.aft* a)
    {
        return (std.afx*)(a);
    }

    internal static std.afx* PassAfx(std.afx* a, std.afx* _Al)
    {
        return a;
    }

    internal static std.afx* AssignAfx(std.afx* a, std.afx* A_0)
    {
        return a;
    }

    internal static std.afx* CastAgaToAfx(std.aga* a)
    {
        return (std.afx*)(a);
    }

    internal static std.afx* CastAgaToAfxAlt(std.aga* a)
    {
        return (std.afx*)(a);
    }

    internal static double* MinDoublePtr(double* _Left, double* _Right)
    {
        double* _Ans;

        // Right wins only when strictly smaller, so ties and NaN comparisons, which are always
        // false, return _Left.
        if (*(_Right) < *(_Left))
        {
            _Ans = _Right;
        }

        else
        {
            _Ans = _Left;
        }

        return _Ans;
    }

    internal static std.aft* PassAft(std.aft* _Val)
    {
        return _Val;
    }

    internal static void ReleaseAfxRange(std.afx* _Left, std.afx* _Right)
    {
    }

    internal static std.afx* PassAfxArg(std.afx* _Arg)
    {
        return _Arg;
    }

    internal static std.afq* ExchangeAfqPointer(std.afq** _Val, void** _New_val)
    {
        // Reads the old pointer before the store, so the caller gets back the value the new one
        // replaced.
        std.afq* _Old_val = *(_Val);
        *(_Val) = (std.afq*)(*(_New_val));
        return _Old_val;
    }

    internal static void ReleaseAfqRange(std.afq* _First, std.afq* _Last, std.afx* _Al)
    {
    }

    internal static void FreeAgcIfNotNull(std.agc* a)
    {
        // The first 8 bytes are read as a raw value, and only a nonzero value is passed on to xfv.
        ulong _Op = *((ulong*)(a));

        if (_Op != 0)
        {
            xfv(_Op);
        }
    }

    internal static void ReserveAft(std.aft* a, ulong _Newcapacity)
    {
        // The limit is the largest count whose size at 8 bytes per element still fits in a ulong:
        // 2305843009213693951 * 8 = 18446744073709551608. Larger requests go to xgm before xgn is
        // reached.
        if (_Newcapacity > 2305843009213693951ul)
        {
            xgm();
        }

        xgn(a, _Newcapacity);
    }

    internal static ulong MaxAftSize(std.aft* a)
    {
        return 2305843009213693951ul;
    }

    internal static ulong MaxAfxSize(std.afx* A_0)
    {
        return 2305843009213693951ul;
    }

    internal static std.afq* AllocateAfq(std.afx* a, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            wsh();
        }

        // Elements are 8 bytes each, and the guard above keeps this product from wrapping. The
        // result is routed by size like AllocateBytesChecked. Example: 512 elements are 4096 bytes
        // and go to wse; 0 returns null.
        ulong _Bytes = _Count * 8u;
        void* _Ptr;

        if (_Bytes >= 4096ul)
        {
            _Ptr = wse(_Bytes);
        }

        else if (_Bytes != 0)
        {
            _Ptr = @new(_Bytes);
        }

        else
        {
            _Ptr = null;
        }

        return (std.afq*)(_Ptr);
    }

    internal static std.afx* PassAfxAlt(std.afx* _Arg)
    {
        return _Arg;
    }

    internal static std.afq** PassAfqPtrPtr(std.afq** _Arg)
    {
        return _Arg;
    }

    internal static std.afq** PassAfqPtrPtrAlt(std.afq** _Arg)
    {
        return _Arg;
    }

    internal static std.afq* DerefAfqIt(std.afq** _It)
    {
        return *(_It);
    }

    internal static std.afq* DerefAfqSe(std.afq** _Se)
    {
        return *(_Se);
    }

    internal static std.afq* DerefAfqVal(std.afq** _Val)
    {
        return *(_Val);
    }

    internal static void ReleaseAgf(std.agf* a)
    {
    }

    internal static std.afq** PassAfqPtrRef(std.afq** _Arg)
    {
        return _Arg;
    }

    internal static std.afq* PassAfqVal(std.afq* _Val)
    {
        return _Val;
    }

    internal static std.afq* PassAfqPtr(std.afq* _Ptr)
    {
        return _Ptr;
    }

    internal static std.afq* PassAfqArg(std.afq* _Arg)
    {
        return _Arg;
    }

    internal static void* AfqToVoid(std.afq* _It)
    {
        return _It;
    }

    internal static ulong ScaleByAfqSize(ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            wsh();
        }

        // Same guard and 8-byte scale as AllocateAfq, without allocating. Example: 4 returns 32.
        return _Count * 8u;
    }

    internal static double* MaxDoublePtr(double* _Left, double* _Right)
    {
        double* _Ans;

        // Right wins only when left is strictly smaller, so ties and NaN return _Left.
        if (*(_Left) < *(_Right))
        {
            _Ans = _Right;
        }

        else
        {
            _Ans = _Left;
        }

        return _Ans;
    }

    internal static void delete(void* A_0, void* A_1, ClrPlacementDa.__clr_placement_new_t A_2)
    {
    }

    internal static void* PlacementNew(ulong __unnamed000, void* _Where, ClrPlacementDa.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static std.chrono.kk* PassChronoKk(std.chrono.kk* _Arg)
    {
        return _Arg;
    }

    internal static void* PlacementNew(ulong __unnamed000, void* _Where, ClrPlacementEw.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static IhRecord* ConstructReference(IhRecord* a, IhRecord* TRef)
    {
        // Passes both records to aiex as ReferenceBase, then returns a so the call can be chained.
        aiex((ReferenceBase*)(a), (ReferenceBase*)(TRef));
        return a;
    }

    internal static void* PlacementNew(ulong __unnamed000, void* _Where, ClrPlacementBu.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static MelsaRen.RetVal RenderTestObject(BaseTestObject* a, MelsaRen.Renderer* pRenderer)
    {
        // Reports success without touching the renderer.
        return MelsaRen.RetVal.enumSuccess;
    }

    internal static void ReleasePointsSolidColor(TestObjectDrawPointsSolidColor* a)
    {
        // Each test-object release in this group casts to BaseTestObject and goes through the same
        // xil call.
        xil((BaseTestObject*)(a));
    }

    internal static void ReleaseLinesNoColorsNoNormals(TestObjectDrawLinesWithoutColorsWithoutNormals* a)
    {
        xil((BaseTestObject*)(a));
    }

    internal static void ReleaseLineStripVec3(TestObjectDrawLineStripVec3* a)
    {
        xil((BaseTestObject*)(a));
    }

    internal static IMesh* GetMeshFromAgr(std.agr* a)
    {
        // Reads the first pointer-sized field of agr as the mesh pointer; the two methods below
        // read it the same way.
        return *(IMesh**)(a);
    }

    internal static IMesh* GetMeshFromAgrAlt(std.agr* a)
    {
        return *(IMesh**)(a);
    }

    internal static IMesh* GetMeshFromAgrSecond(std.agr* a)
    {
        return *(IMesh**)(a);
    }

    internal static void FreeAgs(ags* a, bool freeAllMemoryNow)
    {
        // The freeAllMemoryNow flag is passed unchanged to xmz; FreeAgt, FreeAgu, FreeAgv and
        // FreeAgw pass it on to their own helpers in the same way.
        xmz(a, freeAllMemoryNow);
    }

    internal static std.ahb* CastAhaToAhb(std.aha* a)
    {
        return (std.ahb*)(a);
    }

    internal static void FreeAgt(agt* a, bool freeAllMemoryNow)
    {
        xnd(a, freeAllMemoryNow);
    }

    internal static void FreeAgu(agu* a, bool freeAllMemoryNow)
    {
        xni(a, freeAllMemoryNow);
    }

    internal static void FreeAgv(agv* a, bool freeAllMemoryNow)
    {
        xnn(a, freeAllMemoryNow);
    }

    internal static void FreeAgw(agw* a, bool freeAllMemoryNow)
    {
        xns(a, freeAllMemoryNow);
    }
}
