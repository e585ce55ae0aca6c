/*
 * Gathers low-level helpers for the Module1 partial class: heap allocation and resizing of typed
 * buffers, thin hooks that route hash-table, vector, mutex and formatting operations to other
 * Module1 functions, arithmetic on 8-byte time counts, float tolerance tests, a 64-bit hash mixer,
 * and WinForms input parsing. Buffers from my_malloc or my_realloc are released through my_free by
 * the Free helpers, and buffers from C malloc or realloc are released by DeallocateBff through
 * free. Many wrappers reinterpret one pointer type as another, so the code depends on the two
 * types sharing a starting address. The parsing helpers report bad input in a MessageBox and
 * return false instead of throwing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Returns target so a chained assignment yields the left operand; the memory at target is left
	/// as it was.
	/// </summary>
	[SpecialName]
	internal static unsafe std.ban* AssignBan(std.ban* target, std.ban* source)
	{
		return target;
	}

	[SpecialName]
	internal static unsafe std.bas* AssignBas(std.bas* target, std.bas* source)
	{
		return target;
	}

	internal static unsafe void DestroyValInfo(google.bax.ValInfo* info)
	{
	}

	internal static unsafe void DestroyBay(google.bax.bay* item)
	{
	}

	/// <summary>
	/// Gives a null mx pointer, which FreeMxIfNotNull accepts without calling my_free.
	/// </summary>
	internal static unsafe MelsaRen.mx* NullMxPointer()
	{
		MelsaRen.mx* result = null;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckAyb(MelsaRen.ayb* table)
	{
		return true;
	}

	/// <summary>
	/// The null test lets callers pass the null from NullMxPointer or AllocMxOrNull(0) without it
	/// reaching my_free.
	/// </summary>
	internal static unsafe void FreeMxIfNotNull(MelsaRen.mx* pointer)
	{
		if (pointer != null)
		{
			FreeMx(pointer);
		}
	}

	/// <summary>
	/// Counts first up to last one step at a time without touching table; if first starts above
	/// last, the counter wraps past ulong.MaxValue to zero before it meets last.
	/// </summary>
	internal static unsafe void AdvanceRange(google.bax* table, ulong first, ulong last)
	{
		while (first != last)
		{
			first = first + 1ul;
		}
	}

	internal static unsafe MelsaRen.mx* EmptyMxPointer()
	{
		MelsaRen.mx* result = null;
		return result;
	}

	internal static unsafe void FreeMx(MelsaRen.mx* pointer)
	{
		my_free((void*)pointer);
	}

	/// <summary>
	/// Requests count times 8 bytes from C malloc, so 5 elements ask for 40 bytes; ReallocBaw
	/// resizes such a block with realloc.
	/// </summary>
	internal static unsafe std.baw* AllocateBaw(google.bbb* allocator, ulong count, std.baw* hint)
	{
		std.baw* result = (std.baw*)malloc(count * 8ul);
		return result;
	}

	[SpecialName]
	internal static unsafe google.bax.bay* AssignBay(google.bax.bay* target, google.bax.bay* source)
	{
		return target;
	}

	internal static unsafe void ClearAyb(MelsaRen.ayb* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		aanw(table, freeAllMemoryNow);
	}

	/// <summary>
	/// Stores value in the first 8 bytes of settings; the cast keeps the bit pattern, so values
	/// above long.MaxValue are stored as negative longs.
	/// </summary>
	internal static unsafe void SetBcyValue(google.sparsehash_internal.bcy* settings, ulong value)
	{
		*(long*)settings = (long)value;
	}

	/// <summary>
	/// Dereferences value before hashing, so it must not be null; the table pointer is passed on as
	/// a baz pointer at the same address.
	/// </summary>
	internal static unsafe ulong HashBaxKey(google.bax* table, int* value)
	{
		return aart((MelsaRen.baz*)table, *value);
	}

	[SpecialName]
	internal static unsafe google.bbb* AssignBbb(google.bbb* target, google.bbb* source)
	{
		return target;
	}

	/// <summary>
	/// Obtains the key address through almu and reinterprets it as an int pointer; GetBawKeyConst
	/// does the same through almw.
	/// </summary>
	internal static unsafe int* GetBawKey(google.bax.KeyInfo* info, std.baw* value)
	{
		std.baw* key = almu(value);
		return (int*)key;
	}

	internal static unsafe ulong HashBcyKey(google.sparsehash_internal.bcy* settings, int* value)
	{
		return aart((MelsaRen.baz*)settings, *value);
	}

	[SpecialName]
	internal static unsafe google.bax.ValInfo* AssignValInfo(google.bax.ValInfo* target, google.bax.ValInfo* source)
	{
		return target;
	}

	/// <summary>
	/// Treats the pair's own address as its key, so the int key has to sit at offset 0 of the pair.
	/// </summary>
	internal static unsafe int* SelectKeyBaw(google.bac.SelectKey* selector, std.baw* pair)
	{
		return (int*)pair;
	}

	internal static ulong IdentityHash(ulong hash)
	{
		return hash;
	}

	internal static unsafe int* GetBawKeyConst(google.bax.KeyInfo* info, std.baw* value)
	{
		std.baw* key = almw(value);
		return (int*)key;
	}

	/// <summary>
	/// Picks one of three paths: a null pOld gets a fresh block of nNewElems times 12 bytes, an
	/// unchanged count returns pOld as is, and any other count resizes through my_realloc. Example:
	/// 4 to 6 elements reallocates to 72 bytes.
	/// </summary>
	internal static unsafe MelsaRen.mx* ReallocMx(MelsaRen.mx* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (MelsaRen.mx*)my_malloc(nNewElems * 12ul);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (MelsaRen.mx*)my_realloc((void*)pOld, nNewElems * 12ul);
	}

	/// <summary>
	/// A zero count yields null rather than a my_malloc(0) block, so callers can test the result
	/// against null.
	/// </summary>
	internal static unsafe MelsaRen.mx* AllocMxOrNull(ulong nElems)
	{
		if (nElems == 0ul)
		{
			return null;
		}
		return (MelsaRen.mx*)my_malloc(nElems * 12ul);
	}

	internal static unsafe int* SelectBawKey(google.bac.SelectKey* selector, std.baw* pair)
	{
		return (int*)pair;
	}

	/// <summary>
	/// Has no zero check, and the unchecked multiply wraps for counts above ulong.MaxValue / 12.
	/// </summary>
	internal static unsafe MelsaRen.mx* AllocMx(ulong nElems)
	{
		return (MelsaRen.mx*)my_malloc(nElems * 12ul);
	}

	internal static unsafe MelsaRen.mx* ReallocMxBuffer(MelsaRen.mx* ptr, ulong nElems)
	{
		return (MelsaRen.mx*)my_realloc((void*)ptr, nElems * 12ul);
	}

	/// <summary>
	/// Resizes a block from AllocateBaw to count times 8 bytes with C realloc.
	/// </summary>
	internal static unsafe std.baw* ReallocBaw(google.bbb* allocator, std.baw* pointer, ulong count)
	{
		return (std.baw*)realloc((void*)pointer, count * 8ul);
	}

	internal static unsafe void ClearAot(MelsaRen.aot* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		aaaq(table, freeAllMemoryNow);
	}

	internal static unsafe float* ReallocFloats(float* ptr, ulong nElems)
	{
		return (float*)my_realloc((void*)ptr, nElems * 4ul);
	}

	/// <summary>
	/// Follows the same three paths as ReallocMx with 4-byte elements: null pOld allocates, equal
	/// counts return pOld, otherwise my_realloc. Example: 10 to 16 floats reallocates to 64 bytes.
	/// </summary>
	internal static unsafe float* ResizeFloats(float* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (float*)my_malloc(nNewElems * 4ul);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (float*)my_realloc((void*)pOld, nNewElems * 4ul);
	}

	internal static unsafe float* AllocFloats(ulong nElems)
	{
		return (float*)my_malloc(nElems * 4ul);
	}

	/// <summary>
	/// Returns null for zero elements, otherwise a my_malloc block of 4 bytes per float.
	/// </summary>
	internal static unsafe float* AllocFloatsOrNull(ulong nElems)
	{
		if (nElems == 0ul)
		{
			return null;
		}
		return (float*)my_malloc(nElems * 4ul);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AlwaysTrue()
	{
		return true;
	}

	/// <summary>
	/// Passes the object on as its std.exception base, at the same address, so aksh tears down the
	/// base part.
	/// </summary>
	internal static unsafe void DestroyBadOptionalAccess(std.bad_optional_access* exception)
	{
		aksh((std.exception*)exception);
	}

	/// <summary>
	/// Treats the mutex object's own address as the native handle; UnlockMutex hands the same cast
	/// address to _Mtx_unlock.
	/// </summary>
	internal static unsafe _Mtx_internal_imp_t* GetMutexHandle(std._Mutex_base* mutex)
	{
		return (_Mtx_internal_imp_t*)mutex;
	}

	internal static unsafe void UnlockMutex(std._Mutex_base* mutex)
	{
		_Mtx_unlock((_Mtx_internal_imp_t*)mutex);
	}

	internal static unsafe MelsaRen.mx* IdentityMx(MelsaRen.mx* pointer)
	{
		return pointer;
	}

	/// <summary>
	/// This placement delete does nothing, and the matching new returns where, so construction
	/// happens in storage the caller already owns.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place, dk.__clr_placement_new_t tag)
	{
	}

	internal static unsafe void* @new(ulong size, void* where, dk.__clr_placement_new_t tag)
	{
		return where;
	}

	/// <summary>
	/// Copies the 8-byte bit pattern from value into the duration and returns the duration for
	/// chaining.
	/// </summary>
	internal static unsafe std.chrono.axb* SetDurationFromPointer(std.chrono.axb* duration, ulong* value)
	{
		*(long*)duration = *(long*)value;
		return duration;
	}

	internal static unsafe std.chrono.axb* SetDuration(std.chrono.axb* duration, ulong value)
	{
		*(long*)duration = (long)value;
		return duration;
	}

	internal static unsafe std.chrono.qj* SetTimeValue(std.chrono.qj* time, long* value)
	{
		*(long*)time = *value;
		return time;
	}

	/// <summary>
	/// Reads the stored count back as a signed 64-bit value.
	/// </summary>
	internal static unsafe long GetDurationCount(std.chrono.axb* duration)
	{
		return *(long*)duration;
	}

	/// <summary>
	/// Multiplies the count by 1,000,000, so 3 becomes 3,000,000; the long multiply is unchecked,
	/// so counts beyond about 9.22e12 wrap.
	/// </summary>
	internal static unsafe std.chrono.qj* ToNanoseconds(std.chrono.qj* time, std.chrono.axb* duration)
	{
		*(long*)time = *(long*)duration * 1000000L;
		return time;
	}

	/// <summary>
	/// Same scaling as ToNanoseconds, writing into time and returning it.
	/// </summary>
	internal static unsafe std.chrono.qj* ToNanosecondsCopy(std.chrono.qj* time, std.chrono.axb* duration)
	{
		*(long*)time = *(long*)duration * 1000000L;
		return time;
	}

	internal static unsafe long GetTimeCount(std.chrono.qj* time)
	{
		return *(long*)time;
	}

	/// <summary>
	/// Both bounds are inclusive: with epsilon 0.001, arg 0.001 passes and 0.0011 fails. A NaN arg
	/// or a negative epsilon always gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNearZero(float arg, float epsilon)
	{
		return -epsilon <= arg && arg <= epsilon;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNearZero(float arg)
	{
		// Runs the same test, with the tolerance taken from SinglePrecisionTolerance.
		float epsilon = SinglePrecisionTolerance();
		return -epsilon <= arg && arg <= epsilon;
	}

	/// <summary>
	/// Reinterprets the segment as mi data at the same address.
	/// </summary>
	internal static unsafe MelsaRen.mi* AsLineSegmentData(MelsaRen.LineSegment* segment)
	{
		return (MelsaRen.mi*)segment;
	}

	/// <summary>
	/// Reads the list's first 8 bytes as a base address and steps position slots of 8 bytes, so
	/// position 3 gives base + 24; no bounds check is made.
	/// </summary>
	internal static unsafe dalsaza.ParameterBase** GetParameterAt(std.bey* list, ulong position)
	{
		return (dalsaza.ParameterBase**)(*(long*)list + (long)(position * 8ul));
	}

	/// <summary>
	/// Scans only the direct children of cont in Controls order and returns the first checked
	/// RadioButton; null when none is checked or none exists. A null cont throws
	/// NullReferenceException.
	/// </summary>
	internal static RadioButton GetCheckedRadioButton(Control cont)
	{
		for (int i = 0; i < cont.Controls.Count; i++)
		{
			RadioButton button = cont.Controls[i] as RadioButton;
			if (button != null && button.Checked)
			{
				return button;
			}
		}
		return null;
	}

	/// <summary>
	/// d is written only on success, so a false return leaves the caller's value untouched.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryParsePositiveFloat(string str, ref float d)
	{
		try
		{
			// Convert.ToSingle returns 0 for a null string, so null falls into the non-positive
			// branch below and reports a FormatException message.
			float value = Convert.ToSingle(str);
			if (value <= 0f)
			{
				throw new FormatException();
			}
			// A value for which alof is true is rejected through the same FormatException path as
			// non-positive input.
			if (alof(value))
			{
				throw new FormatException();
			}
			d = value;
			return true;
		}
		catch (FormatException)
		{
			MessageBox.Show("String is no positive number.", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return false;
		}
		catch (OverflowException)
		{
			MessageBox.Show("Number too large (overflow).", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return false;
		}
	}

	/// <summary>
	/// Convert.ToInt32 returns 0 for a null string, so null succeeds with i set to 0 and shows no
	/// message.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryParseInt(string str, ref int i)
	{
		try
		{
			i = Convert.ToInt32(str);
			return true;
		}
		catch (FormatException)
		{
			MessageBox.Show("String is no integer.", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return false;
		}
		catch (OverflowException)
		{
			MessageBox.Show("Number too large (overflow).", "Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			return false;
		}
	}

	/// <summary>
	/// Subtracting 24 and comparing as unsigned accepts exactly 24 to 31: 31 gives 7, which passes,
	/// while 23 gives -1, which becomes 4294967295 and fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsFeatureLabelInRange(int FeatureLabelID)
	{
		return (uint)(FeatureLabelID - 24) <= 7u;
	}

	/// <summary>
	/// GetIntValue1, GetIntValue2, GetLongValue1 and GetLongValue2 each pass straight through to
	/// one other function.
	/// </summary>
	internal static int GetIntValue1()
	{
		return alow();
	}

	internal static int GetIntValue2()
	{
		return alov();
	}

	internal static long GetLongValue1()
	{
		return alou();
	}

	internal static long GetLongValue2()
	{
		return alot();
	}

	/// <summary>
	/// Any non-negative result from aavq counts as present; a negative result means absent.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ContainsKey(MelsaRen.ake* map, MelsaRen.String* key)
	{
		return aavq(map, key, 0) >= 0;
	}

	/// <summary>
	/// The bfi table is passed on as a bfk at the same address; the bfi wrappers below rely on the
	/// same cast.
	/// </summary>
	internal static unsafe void DestroyBfi(google.bfi* table)
	{
		aavy((google.bfk*)table);
	}

	internal static unsafe void ProcessDoublePair(double* first, double* second)
	{
		akxk(first, second);
	}

	/// <summary>
	/// Returns the square root of SinglePrecisionTolerance; a tolerance of 1e-6 would give 1e-3.
	/// </summary>
	internal static float SqrtEpsilon()
	{
		return (float)Math.Sqrt(SinglePrecisionTolerance());
	}

	internal static unsafe void EraseBfiKey(google.bfi* table, MelsaRen.ano* key)
	{
		aaxb((google.bfk*)table, key);
	}

	/// <summary>
	/// aawy fills the caller's result buffer, and the same pointer is returned so the call can be
	/// used in an expression.
	/// </summary>
	internal static unsafe google.bfj* FindBfiKey(google.bfi* table, google.bfj* result, MelsaRen.ano* key)
	{
		aawy((google.bfk*)table, result, key);
		return result;
	}

	/// <summary>
	/// Both overloads let aaxf fill whichever iterator buffer is supplied and return that buffer.
	/// </summary>
	internal static unsafe google.bfj* BfiBegin(google.bfi* table, google.bfj* result)
	{
		aaxf((google.bfk*)table, result);
		return result;
	}

	internal static unsafe google.bfe* BfiBegin(google.bfi* table, google.bfe* result)
	{
		aaxf((google.bfk*)table, result);
		return result;
	}

	/// <summary>
	/// aaxg fills result, which is then returned for chaining.
	/// </summary>
	internal static unsafe google.bfe* BfiEnd(google.bfi* table, google.bfe* result)
	{
		aaxg((google.bfk*)table, result);
		return result;
	}

	internal static unsafe void DestroyBfo(google.bfo* allocator)
	{
	}

	internal static unsafe google.bfo* InitBfo(google.bfo* allocator)
	{
		return allocator;
	}

	internal static unsafe void DestroyBfkValInfo(google.bfk.ValInfo* info)
	{
	}

	internal static unsafe void DestroyBfl(google.bfk.bfl* item)
	{
	}

	internal static unsafe void DestroyBfkRange(google.bfk* table, ulong first, ulong last)
	{
	}

	internal static unsafe void ResizeBfi(google.bfi* table, ulong hint)
	{
		aayk((google.bfk*)table, hint);
	}

	/// <summary>
	/// Releases with C free, matching the malloc and realloc used by AllocateBff and ReallocBff.
	/// </summary>
	internal static unsafe void DeallocateBff(google.bfo* allocator, std.bff* pointer, ulong count)
	{
		free((void*)pointer);
	}

	internal static unsafe MelsaRen.bfa* NullBfa()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckBfb(MelsaRen.bfb* table)
	{
		return true;
	}

	/// <summary>
	/// The null test keeps null, as returned by NullBfa and EmptyBfa, away from my_free.
	/// </summary>
	internal static unsafe void FreeBfaIfNotNull(MelsaRen.bfa* pointer)
	{
		if (pointer != null)
		{
			my_free((void*)pointer);
		}
	}

	/// <summary>
	/// Applies aloi twice, where GetBfkKeyInfoKey applies it once.
	/// </summary>
	internal static unsafe MelsaRen.ano* GetBfkKey(google.bfk* table, std.bff* value)
	{
		return (MelsaRen.ano*)aloi(aloi(value));
	}

	internal static unsafe MelsaRen.bfa* EmptyBfa()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AlwaysTrueForBfa()
	{
		return true;
	}

	internal static unsafe void FreeBfa(MelsaRen.bfa* ptr)
	{
		my_free((void*)ptr);
	}

	internal static unsafe google.bfk.bfl* InitBfl(google.bfk.bfl* item, google.bfo* allocator)
	{
		return item;
	}

	internal static unsafe google.bfk.KeyInfo* InitBfkKeyInfo(google.bfk.KeyInfo* info, google.bfi.SelectKey* ek, google.bfi.SetKey* sk, std.bfn* eq)
	{
		return info;
	}

	internal static unsafe google.bfk.ValInfo* InitBfkValInfo(google.bfk.ValInfo* info, google.bfk.bfl* item)
	{
		return info;
	}

	/// <summary>
	/// Each element takes 20 bytes, so 4 elements ask malloc for 80 bytes.
	/// </summary>
	internal static unsafe std.bff* AllocateBff(google.bfo* allocator, ulong count, std.bff* hint)
	{
		return (std.bff*)malloc(count * 20ul);
	}

	[SpecialName]
	internal static unsafe google.bfk.bfl* AssignBfl(google.bfk.bfl* target, google.bfk.bfl* source)
	{
		return target;
	}

	internal static unsafe MelsaRen.ano* GetBfkKeyInfoKey(google.bfk.KeyInfo* info, std.bff* value)
	{
		return (MelsaRen.ano*)aloi(value);
	}

	internal static unsafe MelsaRen.bfa* NullBfaFrom(MelsaRen.bfa* pointer)
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckBfa(MelsaRen.bfa* pointer)
	{
		return true;
	}

	/// <summary>
	/// Stores the value's bit pattern in the first 8 bytes; GetBfrValue reads it back unchanged.
	/// </summary>
	internal static unsafe void SetBfrValue(google.sparsehash_internal.bfr* settings, ulong value)
	{
		*(long*)settings = (long)value;
	}

	/// <summary>
	/// HashBfkKey and HashBfrKey both pass their first argument on as a bfm pointer to abaa.
	/// </summary>
	internal static unsafe ulong HashBfkKey(google.bfk* table, MelsaRen.ano* value)
	{
		return abaa((MelsaRen.bfm*)table, value);
	}

	[SpecialName]
	internal static unsafe google.bfo* AssignBfo(google.bfo* target, google.bfo* source)
	{
		return target;
	}

	/// <summary>
	/// As with SelectKeyBaw, the pair's address is taken as its key, so the key must start at
	/// offset 0.
	/// </summary>
	internal static unsafe MelsaRen.ano* SelectBfiKey(google.bfi.SelectKey* selector, std.bff* pair)
	{
		return (MelsaRen.ano*)pair;
	}

	internal static unsafe ulong GetBfrValue(google.sparsehash_internal.bfr* settings)
	{
		return (ulong)(*(long*)settings);
	}

	internal static unsafe ulong HashBfrKey(google.sparsehash_internal.bfr* settings, MelsaRen.ano* value)
	{
		return abaa((MelsaRen.bfm*)settings, value);
	}

	internal static unsafe google.bfk.ValInfo* CopyBfkValInfo(google.bfk.ValInfo* target, google.bfk.ValInfo* source)
	{
		return target;
	}

	internal static unsafe google.bfk.bfl* CopyBfl(google.bfk.bfl* target, google.bfk.bfl* source)
	{
		return target;
	}

	[SpecialName]
	internal static unsafe google.bfk.ValInfo* AssignBfkValInfo(google.bfk.ValInfo* target, google.bfk.ValInfo* source)
	{
		return target;
	}

	/// <summary>
	/// Applies alor twice, where GetBfkKeyInfoKeyConst applies it once.
	/// </summary>
	internal static unsafe MelsaRen.ano* GetBfkKeyConst(google.bfk* table, std.bff* value)
	{
		return (MelsaRen.ano*)alor(alor(value));
	}

	internal static ulong PassThroughHash(ulong hash)
	{
		return hash;
	}

	internal static unsafe MelsaRen.ano* GetBfkKeyInfoKeyConst(google.bfk.KeyInfo* info, std.bff* value)
	{
		return (MelsaRen.ano*)alor(value);
	}

	internal static unsafe MelsaRen.ano* SelectBfiKeyConst(google.bfi.SelectKey* selector, std.bff* pair)
	{
		return (MelsaRen.ano*)pair;
	}

	internal static unsafe std.bff* ReallocBff(google.bfo* allocator, std.bff* pointer, ulong count)
	{
		return (std.bff*)realloc((void*)pointer, count * 20ul);
	}

	/// <summary>
	/// Combines two 64-bit hashes. h1 and h2 go through different multiply and rotate steps, so
	/// swapping them gives a different result. All arithmetic wraps modulo 2^64.
	/// </summary>
	internal static ulong hash_mix_non_commutative(ulong h1, ulong h2)
	{
		// Rotate-left by 31 is written as a left shift by 31 OR a right shift by 33; the two
		// shifts always sum to 64.
		ulong k1 = h1 * 9782798678568883157ul;
		k1 = (k1 << 31 | k1 >> 33) * 5545529020109919103ul;
		ulong h = (k1 << 27 | k1 >> 37) * 5ul + 1390208809ul;
		ulong k2 = h2 * 5545529020109919103ul;
		k2 = (k2 << 33 | k2 >> 31) * 9782798678568883157ul;
		k2 = k2 << 31 | k2 >> 33;
		// Folds the second scrambled input into the running state built from the first.
		h = ((h + k2 + 188866289ul) * 5ul ^ 16ul) + (h ^ 16ul);
		// The closing xor-shift-multiply rounds spread the high bits into the low bits before the
		// result is returned.
		h = (h >> 33 ^ h) * 18397679294719823053ul;
		h = (h >> 33 ^ h) * 14181476777654086739ul;
		return h >> 33 ^ h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AlwaysTrueForAno()
	{
		return true;
	}

	internal static unsafe MelsaRen.CTriangle** NullTriangleList()
	{
		return null;
	}

	internal static unsafe MelsaRen.ano* IdentityAno(MelsaRen.ano* value)
	{
		return value;
	}

	/// <summary>
	/// Forwards both mi pointers to aleo unchanged.
	/// </summary>
	internal static unsafe void ApplyMi(MelsaRen.mi* first, MelsaRen.mi* second)
	{
		aleo(first, second);
	}

	internal static int IntMax()
	{
		return int.MaxValue;
	}

	internal static int IntMin()
	{
		return int.MinValue;
	}

	internal static float Acos(float x)
	{
		return acos(x);
	}

	internal static unsafe float* AsFloatArray(MelsaRen.mj* vector)
	{
		return (float*)vector;
	}

	/// <summary>
	/// Writes label into the first 4 bytes of the FeatureLabel and returns it for chaining.
	/// </summary>
	internal static unsafe MelsaRen.FeatureLabel* InitFeatureLabel(MelsaRen.FeatureLabel* featureLabel, int label)
	{
		*(int*)featureLabel = label;
		return featureLabel;
	}

	internal static unsafe void ClearAoq(MelsaRen.aoq* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		aabr(table, freeAllMemoryNow);
	}

	internal static unsafe void ClearAnq(MelsaRen.anq* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		abcg(table, freeAllMemoryNow);
	}

	internal static unsafe int* ReallocInts(int* ptr, ulong nElems)
	{
		return (int*)my_realloc((void*)ptr, nElems * 4ul);
	}

	/// <summary>
	/// Uses the same three paths as ResizeFloats with 4-byte ints: null pOld allocates, equal
	/// counts return pOld, otherwise my_realloc.
	/// </summary>
	internal static unsafe int* ResizeInts(int* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (int*)my_malloc(nNewElems * 4ul);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (int*)my_realloc((void*)pOld, nNewElems * 4ul);
	}

	internal static unsafe int* AllocInts(ulong nElems)
	{
		return (int*)my_malloc(nElems * 4ul);
	}

	/// <summary>
	/// A zero count gives null instead of a zero-size block.
	/// </summary>
	internal static unsafe int* AllocIntsOrNull(ulong nElems)
	{
		if (nElems == 0ul)
		{
			return null;
		}
		return (int*)my_malloc(nElems * 4ul);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckAnq(MelsaRen.anq* table)
	{
		return true;
	}

	internal static unsafe void FreeInts(int* ptr)
	{
		my_free((void*)ptr);
	}

	/// <summary>
	/// The null test keeps my_free from receiving null, such as the result of NullInts or
	/// AllocIntsOrNull(0).
	/// </summary>
	internal static unsafe void FreeIntsIfNotNull(int* pointer)
	{
		if (pointer != null)
		{
			my_free((void*)pointer);
		}
	}

	internal static unsafe int* NullInts()
	{
		return null;
	}

	/// <summary>
	/// The result is passed on as a bgc at the same address, so it is torn down by abdd, the
	/// routine DestroyBgc uses.
	/// </summary>
	internal static unsafe void DestroyPanoramicCurveResult(MelsaRen.PanoramicCurveDetectorResult* result)
	{
		abdd((std.bgc*)result);
	}

	/// <summary>
	/// Reads the holder's first 8 bytes as the VoxelationShort address; a zero there yields null.
	/// </summary>
	internal static unsafe MelsaRen.VoxelationShort* GetVoxelation(std.bgb* holder)
	{
		return (MelsaRen.VoxelationShort*)(*(long*)holder);
	}

	internal static unsafe MelsaRen.VoxelationShort* GetVoxelationConst(std.bgb* holder)
	{
		return (MelsaRen.VoxelationShort*)(*(long*)holder);
	}

	/// <summary>
	/// Passes the vector's first 8-byte field by value to alqr.
	/// </summary>
	internal static unsafe std.bfy* GetBgcFirst(std.bgc* vector)
	{
		return alqr(*(long*)vector);
	}

	internal static unsafe void DestroyBgc(std.bgc* vector)
	{
		abdd(vector);
	}

	/// <summary>
	/// Exits early when target equals alqs(_Right), so assigning a vector to itself does not
	/// destroy it.
	/// </summary>
	internal static unsafe std.bgc* AssignBgc(std.bgc* target, std.bgc* _Right)
	{
		if ((nint)target == (nint)alqs(_Right))
		{
			return target;
		}
		// Both data pointers are fetched before abdd runs on target, so alqt receives them as they
		// were before teardown.
		std.bgd* targetData = axdj((std.bge*)target);
		std.bgd* sourceData = axdj((std.bge*)_Right);
		abdd(target);
		alqt(targetData, sourceData);
		abdb((std.bgh*)target, (std.bgh*)_Right);
		return target;
	}

	internal static unsafe std.bgd* GetBgcAllocator(std.bgc* vector)
	{
		return alrd((std.bge*)vector);
	}

	internal static unsafe std.bgd* GetBgcData(std.bgc* vector)
	{
		return axdj((std.bge*)vector);
	}

	[SpecialName]
	internal static unsafe std.bgd* AssignBgd(std.bgd* target, std.bgd* source)
	{
		return target;
	}

	/// <summary>
	/// abdh is called only when the requested capacity exceeds abdj(vector); abdi is called in
	/// every case.
	/// </summary>
	internal static unsafe void ReserveBgc(std.bgc* vector, ulong _Newcapacity)
	{
		if (_Newcapacity > abdj(vector))
		{
			abdh();
		}
		abdi(vector, _Newcapacity);
	}

	internal static unsafe void delete(void* pointer, void* place, ey.__clr_placement_new_t tag)
	{
	}

	internal static unsafe void* @new(ulong size, void* where, ey.__clr_placement_new_t tag)
	{
		return where;
	}

	/// <summary>
	/// InitBgo, InitBgs, InitBgt and InitBgu each run abdp on the same address viewed as a
	/// detail.bgv and return the original pointer.
	/// </summary>
	internal static unsafe fmt.v11.bgo* InitBgo(fmt.v11.bgo* value)
	{
		abdp((fmt.v11.detail.bgv*)value);
		return value;
	}

	internal static unsafe fmt.v11.bgs* InitBgs(fmt.v11.bgs* value)
	{
		abdp((fmt.v11.detail.bgv*)value);
		return value;
	}

	internal static unsafe fmt.v11.bgt* InitBgt(fmt.v11.bgt* value)
	{
		abdp((fmt.v11.detail.bgv*)value);
		return value;
	}

	internal static unsafe fmt.v11.detail.bgu* InitBgu(fmt.v11.detail.bgu* value)
	{
		abdp((fmt.v11.detail.bgv*)value);
		return value;
	}

	/// <summary>
	/// Both counts are read before the store, so result may be the same object as either operand.
	/// </summary>
	internal static unsafe std.chrono.qj* SubtractTimes(std.chrono.qj* result, std.chrono.qj* _Left, std.chrono.qj* _Right)
	{
		*(long*)result = *(long*)_Left - *(long*)_Right;
		return result;
	}

	/// <summary>
	/// Both references are passed to axcw as ReferenceBase pointers at the same addresses.
	/// </summary>
	internal static unsafe MelsaRen.nr* InitReference(MelsaRen.nr* reference, MelsaRen.nr* TRef)
	{
		axcw((MelsaRen.ReferenceBase*)reference, (MelsaRen.ReferenceBase*)TRef);
		return reference;
	}

	internal static unsafe MelsaRen.ColorRGBA* IdentityColor(MelsaRen.ColorRGBA* color)
	{
		return color;
	}

	/// <summary>
	/// Returns a default RetVal without calling anything on pRenderer.
	/// </summary>
	internal static unsafe MelsaRen.RetVal RenderBase(BaseTestObject* testObject, MelsaRen.Renderer* pRenderer)
	{
		return default(MelsaRen.RetVal);
	}

	/// <summary>
	/// Each Destroy method for a test object runs abem on the object viewed as its BaseTestObject
	/// at the same address.
	/// </summary>
	internal static unsafe void DestroyPointsSolidColor(TestObjectDrawPointsSolidColor* testObject)
	{
		abem((BaseTestObject*)testObject);
	}

	internal static unsafe void DestroyLinesWithoutColorsWithoutNormals(TestObjectDrawLinesWithoutColorsWithoutNormals* testObject)
	{
		abem((BaseTestObject*)testObject);
	}

	internal static unsafe void DestroyLineStripVec3(TestObjectDrawLineStripVec3* testObject)
	{
		abem((BaseTestObject*)testObject);
	}

	/// <summary>
	/// Converts all three ints to float before handing them to alur, which fills color.
	/// </summary>
	internal static unsafe MelsaRen.ColorRGBA* ColorFromRange(MelsaRen.ColorRGBA* color, int x, int xmin, int xmax)
	{
		alur(color, (float)x, (float)xmin, (float)xmax);
		return color;
	}

	/// <summary>
	/// When the values are equal, or when either is NaN, the comparison fails and second is
	/// returned.
	/// </summary>
	internal static unsafe double MaxOf(double* u, double* v)
	{
		double first = *u;
		double second = *v;
		if (first > second)
		{
			return first;
		}
		return second;
	}

	/// <summary>
	/// Each Clear method forwards the table and the freeAllMemoryNow flag to its own routine.
	/// </summary>
	internal static unsafe void ClearBit(MelsaRen.bit* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		abip(table, freeAllMemoryNow);
	}

	internal static unsafe void ClearBik(MelsaRen.bik* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		abit(table, freeAllMemoryNow);
	}

	internal static unsafe void ClearBih(MelsaRen.bih* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		abiz(table, freeAllMemoryNow);
	}

	internal static unsafe void ClearBie(MelsaRen.bie* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		abjf(table, freeAllMemoryNow);
	}

	internal static unsafe void ClearBib(MelsaRen.bib* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		abjl(table, freeAllMemoryNow);
	}

	internal static unsafe void ClearBin(MelsaRen.bin* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		abqs(table, freeAllMemoryNow);
	}

	internal static unsafe void ClearBiq(MelsaRen.biq* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		abqg(table, freeAllMemoryNow);
	}

	internal static unsafe void ClearBhy(MelsaRen.bhy* table, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		absj(table, freeAllMemoryNow);
	}

	internal static unsafe MelsaRen.RenderTriangle* NullRenderTriangles()
	{
		return null;
	}

	/// <summary>
	/// CheckBit returns true, while CheckBik, CheckBih, CheckBie and CheckBib below return false
	/// whatever table they receive.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckBit(MelsaRen.bit* table)
	{
		return true;
	}

	/// <summary>
	/// Each FreeXIfNotNull below skips my_free for null; the matching NullX methods return that
	/// null.
	/// </summary>
	internal static unsafe void FreeRenderTrianglesIfNotNull(MelsaRen.RenderTriangle* pointer)
	{
		if (pointer != null)
		{
			my_free((void*)pointer);
		}
	}

	internal static unsafe TestObjectDrawSpheresColored.SphereWithColor* NullSpheresWithColor()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckBik(MelsaRen.bik* table)
	{
		return false;
	}

	internal static unsafe void FreeSpheresWithColorIfNotNull(TestObjectDrawSpheresColored.SphereWithColor* pointer)
	{
		if (pointer != null)
		{
			my_free((void*)pointer);
		}
	}

	internal static unsafe MelsaRen.Sphere* NullSpheres()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckBih(MelsaRen.bih* table)
	{
		return false;
	}

	internal static unsafe void FreeSpheresIfNotNull(MelsaRen.Sphere* pointer)
	{
		if (pointer != null)
		{
			my_free((void*)pointer);
		}
	}

	internal static unsafe MelsaRen.CVertex* NullVertices()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckBie(MelsaRen.bie* table)
	{
		return false;
	}

	internal static unsafe void FreeVerticesIfNotNull(MelsaRen.CVertex* pointer)
	{
		if (pointer != null)
		{
			my_free((void*)pointer);
		}
	}

	internal static unsafe TestObjectDrawLines.PointWithColor* NullPointsWithColor()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckBib(MelsaRen.bib* table)
	{
		return false;
	}

	internal static unsafe void FreePointsWithColorIfNotNull(TestObjectDrawLines.PointWithColor* pointer)
	{
		if (pointer != null)
		{
			my_free((void*)pointer);
		}
	}

	/// <summary>
	/// Returns null, like NullRenderTriangles.
	/// </summary>
	internal static unsafe MelsaRen.RenderTriangle* EmptyRenderTriangles()
	{
		return null;
	}
}
