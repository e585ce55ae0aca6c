/*
 * Provides static helpers on the partial Module1 class for native containers, per-type memory and
 * module startup. Hash-table helpers read each key from the start of an entry and hash it with
 * alkr, while entry storage comes from malloc and realloc at 40 bytes per entry. Per-element-type
 * helpers pair null empty values and constant triviality flags with my_malloc, my_realloc and
 * my_free calls sized by a fixed width per element. Small wrappers handle thread ids, mutexes and
 * condition waits. The last section maps test result codes, throws module load exceptions, and
 * reads or resets the static fields that decide whether initialization and uninitialization must
 * run.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Reads the first four bytes behind each pointer as a float and compares them with ==. So 0.0
    /// equals -0.0, and a NaN equals nothing, not even itself.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FloatsEqual(MelsaRen.dom* left, MelsaRen.dom* right) {
        return *(float*)left == *(float*)right;
    }

    /// <summary>
    /// Returns self without reading other, so neither object's bytes change. Every Assign helper in
    /// this file has this same body.
    /// </summary>
    [SpecialName]
    internal static unsafe google.ewf.ValInfo* AssignValInfoF(google.ewf.ValInfo* self, google.ewf.ValInfo* other) {
        return self;
    }

    [SpecialName]
    internal static unsafe google.ewf.ewg* AssignEwgF(google.ewf.ewg* self, google.ewf.ewg* other) {
        return self;
    }

    [SpecialName]
    internal static unsafe google.ewj.ValInfo* AssignValInfoJ(google.ewj.ValInfo* self, google.ewj.ValInfo* other) {
        return self;
    }

    [SpecialName]
    internal static unsafe google.ewj.ewk* AssignEwkJ(google.ewj.ewk* self, google.ewj.ewk* other) {
        return self;
    }

    /// <summary>
    /// Reads the first eight bytes of each element as an unsigned 64-bit value. It is true only
    /// when left is strictly larger, so 7 against 7 gives false. The comparer argument plays no
    /// part in the result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GreaterThan(MelsaRen.Sorter.sort_T_inverse_order_helper* comparer, MelsaRen.etu* left, MelsaRen.etu* right) {
        return *(ulong*)left > *(ulong*)right;
    }

    /// <summary>
    /// Applies apib twice to the entry and casts the result to a String pointer. The
    /// single-application form is GetNodeKeyF. The J variant does the same with apic on ewi
    /// entries.
    /// </summary>
    internal static unsafe MelsaRen.String* GetHashKeyF(google.ewf* table, std.ewe* value) {
        return (MelsaRen.String*)apib(apib(value));
    }

    internal static unsafe MelsaRen.String* GetHashKeyJ(google.ewj* table, std.ewi* value) {
        return (MelsaRen.String*)apic(apic(value));
    }

    /// <summary>
    /// Same two-step lookup as GetHashKeyF, but through apih. GetConstHashKeyJ uses apii in the
    /// same way.
    /// </summary>
    internal static unsafe MelsaRen.String* GetConstHashKeyF(google.ewf* table, std.ewe* value) {
        return (MelsaRen.String*)apih(apih(value));
    }

    internal static unsafe MelsaRen.String* GetConstHashKeyJ(google.ewj* table, std.ewi* value) {
        return (MelsaRen.String*)apii(apii(value));
    }

    /// <summary>
    /// The table argument does not affect the result; only the key goes to alkr. HashStringF and
    /// HashStringJ therefore give the same hash for the same key.
    /// </summary>
    internal static unsafe ulong HashStringF(google.ewf* table, MelsaRen.String* key) {
        return alkr(key);
    }

    [SpecialName]
    internal static unsafe google.ewl* AssignAllocatorF(google.ewl* self, google.ewl* other) {
        return self;
    }

    internal static unsafe ulong HashStringJ(google.ewj* table, MelsaRen.String* key) {
        return alkr(key);
    }

    [SpecialName]
    internal static unsafe google.ewn* AssignAllocatorJ(google.ewn* self, google.ewn* other) {
        return self;
    }

    /// <summary>
    /// Compares the leading unsigned 64-bit value of each element. apho is called on a pair
    /// whenever the later element compares greater: first Mid against First, then Last against Mid.
    /// Mid is tested against First a second time only inside the branch that has just passed Mid to
    /// apho.
    /// </summary>
    internal static unsafe void SortThree(MelsaRen.etu* _First, MelsaRen.etu* _Mid, MelsaRen.etu* _Last, MelsaRen.Sorter.sort_T_inverse_order_helper _Pred) {
        if (*(ulong*)_Mid > *(ulong*)_First) {
            apho(_Mid, _First);
        }
        if (*(ulong*)_Last > *(ulong*)_Mid) {
            apho(_Last, _Mid);
            if (*(ulong*)_Mid > *(ulong*)_First) {
                apho(_Mid, _First);
            }
        }
    }

    /// <summary>
    /// Applies apib once, where GetHashKeyF applies it twice. The other node-key helpers below
    /// follow the same one-call pattern with apic, apih and apii.
    /// </summary>
    internal static unsafe MelsaRen.String* GetNodeKeyF(google.ewf.KeyInfo* info, std.ewe* value) {
        return (MelsaRen.String*)apib(value);
    }

    internal static unsafe MelsaRen.String* GetNodeKeyJ(google.ewj.KeyInfo* info, std.ewi* value) {
        return (MelsaRen.String*)apic(value);
    }

    internal static unsafe MelsaRen.String* GetConstNodeKeyF(google.ewf.KeyInfo* info, std.ewe* value) {
        return (MelsaRen.String*)apih(value);
    }

    internal static unsafe MelsaRen.String* GetConstNodeKeyJ(google.ewj.KeyInfo* info, std.ewi* value) {
        return (MelsaRen.String*)apii(value);
    }

    /// <summary>
    /// Asks malloc for n times 40 bytes; for example, n = 4 requests 160 bytes. The allocator and
    /// hint do not affect the size, and n = 0 passes a zero size straight to malloc.
    /// </summary>
    internal static unsafe std.ewe* AllocateEntriesF(google.ewl* allocator, ulong n, std.ewe* hint) {
        return (std.ewe*)malloc(n * 40ul);
    }

    internal static unsafe std.ewi* AllocateEntriesJ(google.ewn* allocator, ulong n, std.ewi* hint) {
        return (std.ewi*)malloc(n * 40ul);
    }

    /// <summary>
    /// Casts the entry address directly to the key address. This works only if the key sits at
    /// offset 0 of every entry; all four Select helpers rely on that.
    /// </summary>
    internal static unsafe MelsaRen.String* SelectKeyF(google.ewa.SelectKey* selector, std.ewe* p) {
        return (MelsaRen.String*)p;
    }

    internal static unsafe MelsaRen.String* SelectKeyJ(google.ewb.SelectKey* selector, std.ewi* p) {
        return (MelsaRen.String*)p;
    }

    internal static unsafe MelsaRen.String* SelectConstKeyF(google.ewa.SelectKey* selector, std.ewe* p) {
        return (MelsaRen.String*)p;
    }

    internal static unsafe MelsaRen.String* SelectConstKeyJ(google.ewb.SelectKey* selector, std.ewi* p) {
        return (MelsaRen.String*)p;
    }

    /// <summary>
    /// Resizes the block to n times 40 bytes with realloc. The returned address may differ from p,
    /// so the caller must replace its stored pointer with the result.
    /// </summary>
    internal static unsafe std.ewe* ReallocateEntriesF(google.ewl* allocator, std.ewe* p, ulong n) {
        return (std.ewe*)realloc((void*)p, n * 40ul);
    }

    internal static unsafe std.ewi* ReallocateEntriesJ(google.ewn* allocator, std.ewi* p, ulong n) {
        return (std.ewi*)realloc((void*)p, n * 40ul);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReturnTrue() {
        return true;
    }

    internal static unsafe bool* NullBoolPointer() {
        return null;
    }

    /// <summary>
    /// Runs apio on the object first. Only when bit 0 of flags is set is its 48-byte block released
    /// with delete: flags 1 or 3 delete it, flags 0 or 2 do not. The original address is returned
    /// in both cases, so it must not be dereferenced after a deleting call.
    /// </summary>
    internal static unsafe void* DeleteChl(MelsaRen.chl* self, uint flags) {
        apio(self);
        if ((flags & 1u) != 0u) {
            delete((void*)self, 48ul);
        }
        return (void*)self;
    }

    /// <summary>
    /// Calls ajvk on the mutex seen as its _Mutex_base, with 0 as the second argument. It returns
    /// the same pointer so the call can be chained.
    /// </summary>
    internal static unsafe std.mutex* ConstructMutex(std.mutex* mutex) {
        ajvk((std._Mutex_base*)mutex, 0);
        return mutex;
    }

    /// <summary>
    /// Writes the id into the first four bytes as a 32-bit value. The uint-to-int cast keeps the
    /// bit pattern when it runs unchecked.
    /// </summary>
    internal static unsafe std.thread.id* ConstructThreadId(std.thread.id* id, uint _Other_id) {
        *(int*)id = (int)_Other_id;
        return id;
    }

    /// <summary>
    /// Fills the id with whatever _Thrd_id returns for the calling thread.
    /// </summary>
    internal static unsafe std.thread.id* CurrentThreadId(std.thread.id* id) {
        *(int*)id = (int)_Thrd_id();
        return id;
    }

    /// <summary>
    /// Reads the first eight bytes of the lock object as the mutex address. WaitOnCondition relies
    /// on this same layout.
    /// </summary>
    internal static unsafe std.mutex* MutexOfLock(std.beo* lockObject) {
        return (std.mutex*)(*(long*)lockObject);
    }

    /// <summary>
    /// Hands _Cnd_wait the condition and the mutex address stored in the first eight bytes of the
    /// lock.
    /// </summary>
    internal static unsafe void WaitOnCondition(std.condition_variable* condition, std.beo* _Lck) {
        _Cnd_wait((_Cnd_internal_imp_t*)condition, *(long*)_Lck);
    }

    /// <summary>
    /// The IsTrivial and IsTrivial-style helpers return a constant and never look at the element.
    /// The aai, aba, eyc, fal, fah and surface/functional-array helpers answer true; exy, exx, exz,
    /// exs, OBox, eyt, eyq, ezq and Extraordinarity_Data answer false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialAai(MelsaRen.aai* element) {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AaiIsTrivial() {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialAba(MelsaRen.aba* element) {
        return true;
    }

    /// <summary>
    /// Calls my_free with no check. FreeAaiIfSet is the form that skips null.
    /// </summary>
    internal static unsafe void FreeAai(MelsaRen.aai* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Skips my_free for null, so an array that never got storage can be released without a check
    /// at the call site.
    /// </summary>
    internal static unsafe void FreeAaiIfSet(MelsaRen.aai* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    /// <summary>
    /// Like every Empty and Default helper in this file, returns null. Null is the state that the
    /// Resize helpers turn into a fresh my_malloc.
    /// </summary>
    internal static unsafe MelsaRen.aai* EmptyAaiLike(MelsaRen.aai* element) {
        return null;
    }

    internal static unsafe MelsaRen.aai* EmptyAai() {
        return null;
    }

    internal static unsafe MelsaRen.aai* DefaultAai() {
        return null;
    }

    /// <summary>
    /// Passes x straight to Math.Tan, which treats it as radians.
    /// </summary>
    internal static double Tangent(double x) {
        return Math.Tan(x);
    }

    /// <summary>
    /// Returns the first value only when it is strictly smaller; on ties or NaN it returns the
    /// second. With u = NaN and v = 2, the result is 2. With u = 2 and v = NaN, the result is NaN.
    /// </summary>
    internal static unsafe float MinFloat(float* u, float* v) {
        float result;
        float first = *u;
        float second = *v;
        if (first < second) {
            result = first;
        } else {
            result = second;
        }
        return result;
    }

    /// <summary>
    /// Passes self and the result of apko(other) to akvl, both cast to ReferenceBase. It returns
    /// self so the call can be chained. CopyAod does the same with apkp.
    /// </summary>
    internal static unsafe MelsaRen.aoc* CopyAoc(MelsaRen.aoc* self, MelsaRen.aoc* other) {
        akvl((MelsaRen.ReferenceBase*)self, (MelsaRen.ReferenceBase*)apko(other));
        return self;
    }

    internal static unsafe MelsaRen.aod* CopyAod(MelsaRen.aod* self, MelsaRen.aod* other) {
        akvl((MelsaRen.ReferenceBase*)self, (MelsaRen.ReferenceBase*)apkp(other));
        return self;
    }

    internal static unsafe MelsaRen.exy* EmptyExy() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialExz(MelsaRen.exz* element) {
        return false;
    }

    internal static unsafe void FreeExyIfSet(MelsaRen.exy* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** EmptySurfaceArray() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialEyc(MelsaRen.eyc* element) {
        return true;
    }

    internal static unsafe void FreeSurfaceArrayIfSet(MelsaRen.CylindricalOrConicalSurface** p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.exx* EmptyExx() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialExs(MelsaRen.exs* element) {
        return false;
    }

    internal static unsafe void FreeExxIfSet(MelsaRen.exx* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.exy* DefaultExy() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ExyIsTrivial() {
        return false;
    }

    internal static unsafe void FreeExy(MelsaRen.exy* ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** DefaultSurfaceArray() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SurfaceArrayIsTrivial() {
        return true;
    }

    internal static unsafe void FreeSurfaceArray(MelsaRen.CylindricalOrConicalSurface** ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe MelsaRen.exx* DefaultExx() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ExxIsTrivial() {
        return false;
    }

    internal static unsafe void FreeExx(MelsaRen.exx* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Chooses one of three paths. With a null old block, it allocates nNewElems times 56 bytes.
    /// With equal counts, it returns the old block unchanged. Otherwise it reallocates to the new
    /// size; for example, 2 to 5 elements becomes my_realloc to 280 bytes.
    /// </summary>
    internal static unsafe MelsaRen.exx* ResizeExx(MelsaRen.exx* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.exx*)my_malloc(nNewElems * 56ul);
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (MelsaRen.exx*)my_realloc((void*)pOld, nNewElems * 56ul);
    }

    /// <summary>
    /// A count of zero returns null and allocates nothing. Otherwise it allocates 56 bytes per
    /// element, so 3 elements take 168 bytes.
    /// </summary>
    internal static unsafe MelsaRen.exx* AllocateExxOrNull(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }
        return (MelsaRen.exx*)my_malloc(nElems * 56ul);
    }

    internal static unsafe MelsaRen.exy* EmptyExyLike(MelsaRen.exy* element) {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialExyElement(MelsaRen.exy* element) {
        return false;
    }

    internal static unsafe MelsaRen.exx* EmptyExxLike(MelsaRen.exx* element) {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialExxElement(MelsaRen.exx* element) {
        return false;
    }

    /// <summary>
    /// Unlike AllocateExxOrNull, passes any count, zero included, straight to my_malloc.
    /// </summary>
    internal static unsafe MelsaRen.exx* AllocateExx(ulong nElems) {
        return (MelsaRen.exx*)my_malloc(nElems * 56ul);
    }

    internal static unsafe MelsaRen.exx* ReallocateExx(MelsaRen.exx* ptr, ulong nElems) {
        return (MelsaRen.exx*)my_realloc((void*)ptr, nElems * 56ul);
    }

    internal static unsafe MelsaRen.OBox3* DefaultOBox() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool OBoxIsTrivial() {
        return false;
    }

    /// <summary>
    /// Follows the same three paths as ResizeExx with 64 bytes per element. A null block for 4
    /// elements gets 256 bytes; 4 to 4 returns pOld; 4 to 6 reallocates to 384 bytes.
    /// </summary>
    internal static unsafe MelsaRen.exy* ResizeExy(MelsaRen.exy* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.exy*)my_malloc(nNewElems * 64ul);
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (MelsaRen.exy*)my_realloc((void*)pOld, nNewElems * 64ul);
    }

    internal static unsafe MelsaRen.exy* AllocateExyOrNull(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }
        return (MelsaRen.exy*)my_malloc(nElems * 64ul);
    }

    /// <summary>
    /// Each slot holds one pointer of 8 bytes, so 10 surfaces need 80 bytes. The null, equal-count
    /// and realloc paths match ResizeExx.
    /// </summary>
    internal static unsafe MelsaRen.CylindricalOrConicalSurface** ResizeSurfaceArray(MelsaRen.CylindricalOrConicalSurface** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.CylindricalOrConicalSurface**)my_malloc(nNewElems * 8ul);
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (MelsaRen.CylindricalOrConicalSurface**)my_realloc((void*)pOld, nNewElems * 8ul);
    }

    /// <summary>
    /// Zero slots give null without calling my_malloc; any other count allocates 8 bytes per slot.
    /// </summary>
    internal static unsafe MelsaRen.CylindricalOrConicalSurface** AllocateSurfaceArrayOrNull(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }
        return (MelsaRen.CylindricalOrConicalSurface**)my_malloc(nElems * 8ul);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialOBox(MelsaRen.OBox3* element) {
        return false;
    }

    internal static unsafe MelsaRen.exy* AllocateExy(ulong nElems) {
        return (MelsaRen.exy*)my_malloc(nElems * 64ul);
    }

    internal static unsafe MelsaRen.exy* ReallocateExy(MelsaRen.exy* ptr, ulong nElems) {
        return (MelsaRen.exy*)my_realloc((void*)ptr, nElems * 64ul);
    }

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** AllocateSurfaceArray(ulong nElems) {
        return (MelsaRen.CylindricalOrConicalSurface**)my_malloc(nElems * 8ul);
    }

    internal static unsafe MelsaRen.CylindricalOrConicalSurface** ReallocateSurfaceArray(MelsaRen.CylindricalOrConicalSurface** ptr, ulong nElems) {
        return (MelsaRen.CylindricalOrConicalSurface**)my_realloc((void*)ptr, nElems * 8ul);
    }

    /// <summary>
    /// Maps each named code to the managed enum member of the same name. Any value not listed,
    /// including out-of-range integers cast to the enum, becomes UnknownError.
    /// </summary>
    internal static VelneBex.UnitTestsDotNet.ReturnValue ToManagedReturnValue(solveren.testing.UnitTests.ReturnValue retValue) {
        switch (retValue) {
            case solveren.testing.UnitTests.ReturnValue.NoTestDoneYet:
                return VelneBex.UnitTestsDotNet.ReturnValue.NoTestDoneYet;
            case solveren.testing.UnitTests.ReturnValue.EntryValuesMissingOrCorruptError:
                return VelneBex.UnitTestsDotNet.ReturnValue.EntryValuesMissingOrCorruptError;
            case solveren.testing.UnitTests.ReturnValue.EulerCharacteristicMismatchError:
                return VelneBex.UnitTestsDotNet.ReturnValue.EulerCharacteristicMismatchError;
            case solveren.testing.UnitTests.ReturnValue.NumberOfHolesMismatchError:
                return VelneBex.UnitTestsDotNet.ReturnValue.NumberOfHolesMismatchError;
            case solveren.testing.UnitTests.ReturnValue.Success:
                return VelneBex.UnitTestsDotNet.ReturnValue.Success;
            default:
                return VelneBex.UnitTestsDotNet.ReturnValue.UnknownError;
        }
    }

    /// <summary>
    /// Reads the first eight bytes of the vector as the base address of its elements and adds 12
    /// bytes per position. Position 5 gives base + 60. No bounds check is done against the vector's
    /// size.
    /// </summary>
    internal static unsafe MelsaRen.mi* ElementAt(std.axm* vector, ulong _Pos) {
        return (MelsaRen.mi*)((long)(_Pos * 12ul) + *(long*)vector);
    }

    /// <summary>
    /// Forwards to aamx with the native string first and the managed string second, the reverse of
    /// this method's parameter order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreEqual(string managedString, std.pb nativeString) {
        return aamx(nativeString, managedString);
    }

    /// <summary>
    /// Does no allocation: it returns _Where unchanged, so the object is built in memory the caller
    /// already owns. The size and tag only pick this overload.
    /// </summary>
    internal static unsafe void* @new(ulong size, void* _Where, bc.__clr_placement_new_t tag) {
        return _Where;
    }

    /// <summary>
    /// Runs apmu on the exporter, then deletes its 440-byte block only when bit 0 of flags is set.
    /// Like DeleteChl, it returns the address in both cases.
    /// </summary>
    internal static unsafe void* DeleteWebGLExporter(MelsaRen.WebGLExporter* self, uint flags) {
        apmu(self);
        if ((flags & 1u) != 0u) {
            delete((void*)self, 440ul);
        }
        return (void*)self;
    }

    /// <summary>
    /// Treats the element as a String and runs akkx on it. ConstructEyt uses akky on the same view.
    /// </summary>
    internal static unsafe void DestroyEyt(MelsaRen.eyt* element) {
        akkx((MelsaRen.String*)element);
    }

    internal static unsafe MelsaRen.eyt* EmptyEyt() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialEyq(MelsaRen.eyq* element) {
        return false;
    }

    internal static unsafe void FreeEytIfSet(MelsaRen.eyt* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.eyt* DefaultEyt() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EytIsTrivial() {
        return false;
    }

    internal static unsafe void FreeEyt(MelsaRen.eyt* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Uses byte counts directly with no multiplier. Null allocates nNewElems bytes, equal counts
    /// return pOld, and any other change reallocates.
    /// </summary>
    internal static unsafe byte* ResizeBytes(byte* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (byte*)my_malloc(nNewElems);
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (byte*)my_realloc((void*)pOld, nNewElems);
    }

    /// <summary>
    /// Zero bytes give null; any other count is a plain my_malloc of that many bytes.
    /// </summary>
    internal static unsafe byte* AllocateBytesOrNull(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }
        return (byte*)my_malloc(nElems);
    }

    internal static unsafe MelsaRen.eyt* EmptyEytLike(MelsaRen.eyt* element) {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialEytElement(MelsaRen.eyt* element) {
        return false;
    }

    internal static unsafe byte* AllocateBytes(ulong nElems) {
        return (byte*)my_malloc(nElems);
    }

    internal static unsafe byte* ReallocateBytes(byte* ptr, ulong nElems) {
        return (byte*)my_realloc((void*)ptr, nElems);
    }

    /// <summary>
    /// Forwards to aeje. freeAllMemoryNow is passed through unchanged, so its meaning is whatever
    /// aeje gives it.
    /// </summary>
    internal static unsafe void ClearCdg(MelsaRen.cdg* storage, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) {
        aeje(storage, freeAllMemoryNow);
    }

    /// <summary>
    /// Same three paths as the other Resize helpers, at 40 bytes per element. For example, null
    /// with 3 elements allocates 120 bytes.
    /// </summary>
    internal static unsafe MelsaRen.eyt* ResizeEyt(MelsaRen.eyt* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.eyt*)my_malloc(nNewElems * 40ul);
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (MelsaRen.eyt*)my_realloc((void*)pOld, nNewElems * 40ul);
    }

    /// <summary>
    /// Zero returns null; otherwise it allocates 40 bytes per element.
    /// </summary>
    internal static unsafe MelsaRen.eyt* AllocateEytOrNull(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }
        return (MelsaRen.eyt*)my_malloc(nElems * 40ul);
    }

    internal static unsafe MelsaRen.eyt* ConstructEyt(MelsaRen.eyt* element) {
        akky((MelsaRen.String*)element);
        return element;
    }

    internal static unsafe MelsaRen.eyt* AllocateEyt(ulong nElems) {
        return (MelsaRen.eyt*)my_malloc(nElems * 40ul);
    }

    internal static unsafe MelsaRen.eyt* ReallocateEyt(MelsaRen.eyt* ptr, ulong nElems) {
        return (MelsaRen.eyt*)my_realloc((void*)ptr, nElems * 40ul);
    }

    /// <summary>
    /// Destroys the container by viewing it as std.fav and calling akej, the same call DestroyFav
    /// makes. DestroyFaa and DestroyFau both reach akei, and DestroyFab and DestroyFas both reach
    /// akef.
    /// </summary>
    internal static unsafe void DestroyEzz(std.ezz* container) {
        akej((std.fav*)container);
    }

    internal static unsafe void DestroyFaa(std.faa* container) {
        akei((std.fau*)container);
    }

    internal static unsafe void DestroyFab(std.fab* container) {
        akef((std.fas*)container);
    }

    internal static unsafe void DestroyFas(std.fas* container) {
        akef(container);
    }

    internal static unsafe void DestroyFau(std.fau* container) {
        akei(container);
    }

    internal static unsafe void DestroyFav(std.fav* container) {
        akej(container);
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* EmptyExtraordinarityData() {
        return null;
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* DefaultExtraordinarityData() {
        return null;
    }

    internal static unsafe MelsaRen.IMeshFunctional** EmptyFunctionalArray() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialFal(MelsaRen.fal* element) {
        return true;
    }

    /// <summary>
    /// Same null-guarded my_free as the other IfSet helpers. ReleaseFunctionalArrayIfSet below has
    /// an identical body.
    /// </summary>
    internal static unsafe void FreeFunctionalArrayIfSet(MelsaRen.IMeshFunctional** p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.IMeshFunctional** DefaultFunctionalArray() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialFah(MelsaRen.fah* element) {
        return true;
    }

    internal static unsafe void ReleaseFunctionalArrayIfSet(MelsaRen.IMeshFunctional** p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialEzq(MelsaRen.ezq* element) {
        return false;
    }

    internal static unsafe void FreeExtraordinarityDataIfSet(MelsaRen.Extraordinarity_Data* p) {
        if (p != null) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.IMeshFunctional** NullFunctionalArray() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool FunctionalArrayIsTrivial() {
        return true;
    }

    internal static unsafe void FreeFunctionalArray(MelsaRen.IMeshFunctional** ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe MelsaRen.IMeshFunctional** NoFunctionalArray() {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool FunctionalArrayIsPlain() {
        return true;
    }

    internal static unsafe void ReleaseFunctionalArray(MelsaRen.IMeshFunctional** ptr) {
        my_free((void*)ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ExtraordinarityDataIsTrivial() {
        return false;
    }

    internal static unsafe void FreeExtraordinarityData(MelsaRen.Extraordinarity_Data* ptr) {
        my_free((void*)ptr);
    }

    [SpecialName]
    internal static unsafe MelsaRen.go.__l1.fad* AssignFad(MelsaRen.go.__l1.fad* self, MelsaRen.go.__l1.fad* other) {
        return self;
    }

    [SpecialName]
    internal static unsafe MelsaRen.go.__l1.fac* AssignFac(MelsaRen.go.__l1.fac* self, MelsaRen.go.__l1.fac* other) {
        return self;
    }

    [SpecialName]
    internal static unsafe MelsaRen.gn.__l1.ezv* AssignEzv(MelsaRen.gn.__l1.ezv* self, MelsaRen.gn.__l1.ezv* other) {
        return self;
    }

    [SpecialName]
    internal static unsafe MelsaRen.gn.__l1.ezu* AssignEzu(MelsaRen.gn.__l1.ezu* self, MelsaRen.gn.__l1.ezu* other) {
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTrivialExtraordinarityElement(MelsaRen.Extraordinarity_Data* element) {
        return false;
    }

    /// <summary>
    /// Forwards to akec with the freeAllMemoryNow flag unchanged. ClearEzq does the same through
    /// aken.
    /// </summary>
    internal static unsafe void ClearFah(MelsaRen.fah* storage, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) {
        akec(storage, freeAllMemoryNow);
    }

    internal static unsafe void ClearEzq(MelsaRen.ezq* storage, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) {
        aken(storage, freeAllMemoryNow);
    }

    /// <summary>
    /// Pointer array at 8 bytes per slot. Null allocates, equal counts return pOld, and any other
    /// count reallocates; for example, 3 to 7 becomes 56 bytes.
    /// </summary>
    internal static unsafe MelsaRen.IMeshFunctional** ResizeFunctionalArray(MelsaRen.IMeshFunctional** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.IMeshFunctional**)my_malloc(nNewElems * 8ul);
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (MelsaRen.IMeshFunctional**)my_realloc((void*)pOld, nNewElems * 8ul);
    }

    internal static unsafe MelsaRen.IMeshFunctional** AllocateFunctionalArrayOrNull(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }
        return (MelsaRen.IMeshFunctional**)my_malloc(nElems * 8ul);
    }

    /// <summary>
    /// Uses 44 bytes per element. A null block for 10 elements allocates 440 bytes; 10 to 12
    /// reallocates to 528 bytes; equal counts return pOld.
    /// </summary>
    internal static unsafe MelsaRen.Extraordinarity_Data* ResizeExtraordinarityData(MelsaRen.Extraordinarity_Data* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
        if (pOld == null) {
            return (MelsaRen.Extraordinarity_Data*)my_malloc(nNewElems * 44ul);
        }
        if (nOldElems == nNewElems) {
            return pOld;
        }
        return (MelsaRen.Extraordinarity_Data*)my_realloc((void*)pOld, nNewElems * 44ul);
    }

    /// <summary>
    /// Zero elements give null; otherwise it allocates 44 bytes per element, so 2 elements take 88
    /// bytes.
    /// </summary>
    internal static unsafe MelsaRen.Extraordinarity_Data* AllocateExtraordinarityDataOrNull(ulong nElems) {
        if (nElems == 0ul) {
            return null;
        }
        return (MelsaRen.Extraordinarity_Data*)my_malloc(nElems * 44ul);
    }

    internal static unsafe MelsaRen.IMeshFunctional** AllocateFunctionalArray(ulong nElems) {
        return (MelsaRen.IMeshFunctional**)my_malloc(nElems * 8ul);
    }

    internal static unsafe MelsaRen.IMeshFunctional** ReallocateFunctionalArray(MelsaRen.IMeshFunctional** ptr, ulong nElems) {
        return (MelsaRen.IMeshFunctional**)my_realloc((void*)ptr, nElems * 8ul);
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* AllocateExtraordinarityData(ulong nElems) {
        return (MelsaRen.Extraordinarity_Data*)my_malloc(nElems * 44ul);
    }

    internal static unsafe MelsaRen.Extraordinarity_Data* ReallocateExtraordinarityData(MelsaRen.Extraordinarity_Data* ptr, ulong nElems) {
        return (MelsaRen.Extraordinarity_Data*)my_realloc((void*)ptr, nElems * 44ul);
    }

    /// <summary>
    /// Second placement overload, selected by its tag type. Like the first, it returns _Where
    /// without allocating.
    /// </summary>
    internal static unsafe void* @new(ulong size, void* _Where, gh.__clr_placement_new_t tag) {
        return _Where;
    }

    /// <summary>
    /// Zeroes all eight bytes of the id in place and returns the same pointer.
    /// </summary>
    internal static unsafe std.locale.id* ResetLocaleId(std.locale.id* id) {
        *(long*)id = 0L;
        return id;
    }

    /// <summary>
    /// Always throws, wrapping both the first exception and the later one in a
    /// q.ModuleLoadExceptionHandlerException with a fixed message.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException) {
        throw new q.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Always throws q.ModuleLoadException with the given message. The overload below also attaches
    /// an inner exception.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage) {
        throw new q.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException) {
        throw new q.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to q.ModuleUninitializer._ModuleUninitializer. InitializeUninitializer uses
    /// this to register akje.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler) {
        q.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reads __scrt_native_dllmain_reason. Values 0 and 1 return false and every other value
    /// returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code() {
        uint reason = __scrt_native_dllmain_reason;
        switch (reason) {
            case 0:
            case 1:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Ignores cookie and always returns 0. The GC.KeepAlive call has no effect on any object the
    /// caller holds.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int DoNothing(void* cookie) {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this reads as (akii() and not ydp) or (akij() and
    /// not ydv and native startup state uninitialized). Either group alone is enough to return
    /// true.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization() {
        return akii() && !ydp || akij() && !ydv && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized;
    }

    /// <summary>
    /// Reports ydn directly; none of the reset helpers below change it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization() {
        return ydn;
    }

    /// <summary>
    /// ResetDomainCount and the six reset helpers after it each write one static field back to its
    /// starting value. The counters go to 0, ydt to false, and the progress fields to NotStarted.
    /// ydp, ydv and ydn, which the Needs methods read, are not touched by any of them.
    /// </summary>
    internal static void ResetDomainCount() {
        ydr = 0;
    }

    internal static void ResetModuleCount() {
        ydi = 0;
    }

    internal static void ResetEntered() {
        ydt = false;
    }

    internal static void ResetPerAppDomainProgress() {
        ydu = q.Progress.NotStarted;
    }

    internal static void ResetPerProcessProgress() {
        ydk = q.Progress.NotStarted;
    }

    internal static void ResetNativeProgress() {
        ydw = q.Progress.NotStarted;
    }

    internal static void ResetVtablesProgress() {
        ydm = q.Progress.NotStarted;
    }

    /// <summary>
    /// Passes the support object and a failure message to akjk first, then runs akim.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(q.LanguageSupport* support) {
        akjk((fim*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        akim();
    }

    /// <summary>
    /// Passes akjk a message specific to unload-event registration. It then registers akje, through
    /// RegisterModuleUninitializer, as the handler that runs at module uninitialization.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(q.LanguageSupport* support) {
        akjk((fim*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(akje));
    }
}
