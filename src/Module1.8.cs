/*
 * Bridges managed code and native data kept in raw memory blocks. Managed objects such as a
 * handler delegate or a list of viewer objects are held through a GCHandle whose 64-bit value is
 * stored in the first eight bytes of a native slot. Alloc fills the slot, Get and Set read and
 * retarget it, Reset disposes the old target before retargeting, and Free releases the handle and
 * zeroes the slot. Alongside these are element-array helpers built on my_malloc, my_realloc and
 * my_free, and hash-table key, hash and allocator helpers that forward to other members of
 * Module1. The file also holds small helpers for locks, durations, thread handles and rounding.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static unsafe void ClearArray(MelsaRen.duk* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		// Hands the array and the flag straight to aeac, which does the clearing.
		aeac(self, freeAllMemoryNow);
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe VelneBex_RunThreadBlock_Handler_Managed GetHandler(dvu* self)
	{
		// The slot's first eight bytes hold the GCHandle value written by AllocHandler. Converting
		// a zero value to GCHandle throws, so the slot must hold a live handle: calling this after
		// FreeHandler has zeroed it fails here, not with a null result.
		global::System.IntPtr intPtr = new global::System.IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (VelneBex_RunThreadBlock_Handler_Managed)gCHandle.Target;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeHandler(dvu* self)
	{
		global::System.IntPtr intPtr = new global::System.IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Frees the handle first and then zeroes the slot, so HasHandler and GetHandler never see
		// a handle that has been freed.
		gCHandle.Free();
		*(long*)self = 0L;
	}

	internal static unsafe dvu* AllocHandler(dvu* self, VelneBex_RunThreadBlock_Handler_Managed t)
	{
		// A normal (strong) handle keeps the delegate alive until FreeHandler runs. Any value
		// already in the slot is overwritten without being freed, so call this only on an empty
		// slot.
		global::System.IntPtr intPtr = (IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(t);
		*(long*)self = (long)intPtr.ToPointer();
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasHandler(msclr.duo* self)
	{
		int result;
		// Treats the msclr.duo pointer as the same slot layout as dvu. The result is true only
		// when the handle's Target is non-null, so a live handle whose target was set to null
		// counts as having no handler.
		if (GetHandler((dvu*)self) == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal static unsafe msclr.duo* AssignHandler(msclr.duo* self, VelneBex_RunThreadBlock_Handler_Managed _right)
	{
		// Assignment goes through ResetHandler, so the previous target is disposed when it is
		// IDisposable and differs from the new one.
		ResetHandler(self, _right);
		return self;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe global::System.Collections.Generic.List<VelneBex.ViewerObject> GetViewerObjects(dvv* self)
	{
		// Works the same way as GetHandler, but the handle's target is a List of ViewerObject. The
		// slot must already hold a handle from AllocViewerObjects.
		global::System.IntPtr intPtr = new global::System.IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (global::System.Collections.Generic.List<VelneBex.ViewerObject>)gCHandle.Target;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void FreeViewerObjects(dvv* self)
	{
		global::System.IntPtr intPtr = new global::System.IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Releases the handle and then zeroes the slot, so the list is no longer kept alive from
		// native memory.
		gCHandle.Free();
		*(long*)self = 0L;
	}

	internal static unsafe dvv* AllocViewerObjects(dvv* self, global::System.Collections.Generic.List<VelneBex.ViewerObject> t)
	{
		// The stored handle roots the list until FreeViewerObjects runs.
		global::System.IntPtr intPtr = (IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(t);
		*(long*)self = (long)intPtr.ToPointer();
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasViewerObjects(msclr.dup* self)
	{
		int result;
		// Returns false when the handle's target is null, even though the handle itself is still
		// allocated.
		if (GetViewerObjects((dvv*)self) == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal static unsafe msclr.dup* AssignViewerObjects(msclr.dup* self, global::System.Collections.Generic.List<VelneBex.ViewerObject> _right)
	{
		// Goes through ResetViewerObjects, which first disposes the old list if that list is
		// IDisposable.
		ResetViewerObjects(self, _right);
		return self;
	}

	/// <summary>
	/// These destroy, init, assign and copy members for the allocator and value-info types do
	/// nothing and only return self. Such a type can be created, copied or dropped without any
	/// work.
	/// </summary>
	internal static unsafe void DestroyValueInfo(google.dvh.ValInfo* self)
	{
	}

	internal static unsafe void DestroyAllocator(google.dvh.dvi* self)
	{
	}

	internal static unsafe void DestroyValueInfo(google.dvq.ValInfo* self)
	{
	}

	internal static unsafe void DestroyAllocator(google.dvq.dvr* self)
	{
	}

	internal static unsafe std.dvd* InsertKey(google.dvq* self, std.dvd* result, int* key, MelsaRen.ng* value)
	{
		// aeeb is called with 1 before the insertion arguments are built. first and last both come
		// from the same key through anex, so aecv receives a range that starts and ends at that
		// single key, together with the end pointer derived from value.
		aeeb(self, 1uL);
		MelsaRen.ng* end = andt(value);
		int* last = anex(key);
		int* first = anex(key);
		aecv(self, result, first, last, end);
		return result;
	}

	internal static unsafe std.dve* InsertKey(google.dvh* self, std.dve* result, MelsaRen.Object3D** key, MelsaRen.ake* value)
	{
		// Follows the same order as the int-keyed InsertKey above, using aedk, andv, andu and aecw
		// for the Object3D pointer keys.
		aedk(self, 1uL);
		MelsaRen.ake* end = andv(value);
		MelsaRen.Object3D** last = andu(key);
		MelsaRen.Object3D** first = andu(key);
		aecw(self, result, first, last, end);
		return result;
	}

	internal static unsafe void Resize(google.duv* self, ulong hint)
	{
		// The duu and duv wrappers cast self to the inner table types (dvq and dvh) and forward,
		// so both views must point at the same native object.
		aedj((google.dvh*)self, hint);
	}

	internal static unsafe void Deallocate(google.dvl* self, std.dvg* p, ulong count)
	{
		// The count is ignored, and the block goes back to the C runtime free. It must have come
		// from Allocate or Reallocate of the same allocator, which use malloc and realloc.
		free((void*)p);
	}

	internal static unsafe void Resize(google.duu* self, ulong hint)
	{
		aeea((google.dvq*)self, hint);
	}

	internal static unsafe google.dvo* BeginIterator(google.duu* self, google.dvo* result)
	{
		aeeh((google.dvq*)self, result);
		return result;
	}

	internal static unsafe void Deallocate(google.dvs* self, std.dvp* p, ulong count)
	{
		free((void*)p);
	}

	internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** EmptyHandlerArgs()
	{
		// A null pointer stands for an empty array. FreeElementsIfAny accepts it, but FreeElements
		// passes it to my_free unchecked.
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRelocatable(MelsaRen.duk* self)
	{
		return true;
	}

	internal static unsafe void FreeElementsIfAny(VelneBex_RunThreadBlock_Handler_Arg** p)
	{
		if (p != null)
		{
			my_free((void*)p);
		}
	}

	internal static unsafe void ResetHandler(msclr.duo* self, VelneBex_RunThreadBlock_Handler_Managed _new_ptr)
	{
		// Compares references. When the slot already targets the same delegate, the code does
		// nothing, so a delegate is never disposed while it is still being kept.
		if ((object)GetHandler((dvu*)self) != (object)_new_ptr)
		{
			int hasOld;
			if (GetHandler((dvu*)self) == null)
			{
				hasOld = 0;
			}
			else
			{
				hasOld = 1;
			}
			// The null test runs first, so the IDisposable check is only made on an existing
			// target. Dispose runs before the handle is retargeted.
			if ((byte)hasOld != 0 && (object)GetHandler((dvu*)self) is global::System.IDisposable disposable)
			{
				disposable.Dispose();
			}
			// SetHandler retargets the existing GCHandle and does not allocate one, so the slot
			// must already hold a handle.
			SetHandler((dvu*)self, _new_ptr);
		}
	}

	internal static unsafe void ResetViewerObjects(msclr.dup* self, global::System.Collections.Generic.List<VelneBex.ViewerObject> _new_ptr)
	{
		// Same logic as ResetHandler: leaves the slot unchanged when the same list is assigned
		// again, and otherwise disposes the old list if it is IDisposable before retargeting.
		if ((object)GetViewerObjects((dvv*)self) != (object)_new_ptr)
		{
			int hasOld;
			if (GetViewerObjects((dvv*)self) == null)
			{
				hasOld = 0;
			}
			else
			{
				hasOld = 1;
			}
			if ((byte)hasOld != 0 && (object)GetViewerObjects((dvv*)self) is global::System.IDisposable disposable)
			{
				disposable.Dispose();
			}
			SetViewerObjects((dvv*)self, _new_ptr);
		}
	}

	internal static unsafe std.dwe* GetStorage(std.dut* self)
	{
		// Reinterprets the dut pointer as dwm and returns what andy yields for it.
		return andy((std.dwm*)self);
	}

	internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** NullHandlerArgs()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsHandlerArgRelocatable()
	{
		return true;
	}

	internal unsafe static void FreeElements(VelneBex_RunThreadBlock_Handler_Arg** ptr)
	{
		my_free((void*)ptr);
	}

	internal static unsafe google.dvh.dvi* InitAllocator(google.dvh.dvi* self, google.dvl* source)
	{
		return self;
	}

	internal static unsafe google.dvh.KeyInfo* InitKeyInfo(google.dvh.KeyInfo* self, google.duv.SelectKey* ek, google.duv.SetKey* sk, std.dvk* eq)
	{
		return self;
	}

	internal static unsafe google.dvh.ValInfo* InitValueInfo(google.dvh.ValInfo* self, google.dvh.dvi* source)
	{
		return self;
	}

	internal static unsafe std.dvg* Allocate(google.dvl* self, ulong n, std.dvg* hint)
	{
		// Each element takes 48 bytes, and n * 48 is not checked for overflow here. MaxSize for
		// dvh and dvl caps n so that the product stays within 64 bits.
		return (std.dvg*)malloc(n * 48ul);
	}

	internal static unsafe google.dvq.dvr* InitAllocator(google.dvq.dvr* self, google.dvs* source)
	{
		return self;
	}

	internal static unsafe google.dvq.KeyInfo* InitKeyInfo(google.dvq.KeyInfo* self, google.duu.SelectKey* ek, google.duu.SetKey* sk, std.bba* eq)
	{
		return self;
	}

	internal static unsafe google.dvq.ValInfo* InitValueInfo(google.dvq.ValInfo* self, google.dvq.dvr* source)
	{
		return self;
	}

	internal static unsafe std.dvp* Allocate(google.dvs* self, ulong n, std.dvp* hint)
	{
		// Each element takes 24 bytes. For example, n = 10 asks malloc for 240 bytes.
		return (std.dvp*)malloc(n * 24ul);
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe dvu* SetHandler(dvu* self, VelneBex_RunThreadBlock_Handler_Managed t)
	{
		global::System.IntPtr intPtr = new global::System.IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Changing Target keeps the same handle value in the slot, so native code holding that
		// value sees the new delegate.
		gCHandle.Target = t;
		return self;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe dvv* SetViewerObjects(dvv* self, global::System.Collections.Generic.List<VelneBex.ViewerObject> t)
	{
		global::System.IntPtr intPtr = new global::System.IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return self;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe google.dvh.dvi* Assign(google.dvh.dvi* self, google.dvh.dvi* other)
	{
		return self;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe google.dvq.dvr* Assign(google.dvq.dvr* self, google.dvq.dvr* other)
	{
		return self;
	}

	internal static unsafe MelsaRen.Object3D** GetKey(google.dvh* self, std.dvg* v)
	{
		// The table-level GetKey applies anef twice, while the KeyInfo overload below applies it
		// once.
		return (MelsaRen.Object3D**)anef(anef(v));
	}

	internal static unsafe int* GetKey(google.dvq* self, std.dvp* v)
	{
		return (int*)aneg(aneg(v));
	}

	internal static unsafe void SetCount(google.sparsehash_internal.dwk* self, ulong t)
	{
		*(long*)self = (long)t;
	}

	internal static unsafe ulong GetCount(google.sparsehash_internal.dwk* self)
	{
		return (ulong)(*(long*)self);
	}

	internal static unsafe ulong Hash(google.dvh* self, MelsaRen.Object3D** v)
	{
		// Hashes the pointer value of the key, not the object it points to, and drops the low
		// three bits of aeia's result. For example, a result of 0x1F8 becomes 0x3F.
		return aeia((MelsaRen.dvj*)self, *(long*)v) >> 3;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe google.dvl* Assign(google.dvl* self, google.dvl* other)
	{
		return self;
	}

	internal static unsafe ulong GetCount(google.sparsehash_internal.bcy* self)
	{
		return (ulong)(*(long*)self);
	}

	internal static unsafe ulong Hash(google.dvq* self, int* v)
	{
		// Hashes the int value itself through aart, with no shift, unlike the Object3D pointer
		// hash.
		return aart((MelsaRen.baz*)self, *v);
	}

	internal static unsafe void CheckUse(google.dvq* self, sbyte* caller)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe google.dvs* Assign(google.dvs* self, google.dvs* other)
	{
		return self;
	}

	internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** Reallocate(VelneBex_RunThreadBlock_Handler_Arg** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			// A null old block always gets a fresh allocation of 8 bytes per element, and
			// nOldElems is not read in that case.
			return (VelneBex_RunThreadBlock_Handler_Arg**)my_malloc(nNewElems * 8ul);
		}
		if (nOldElems == nNewElems)
		{
			// An unchanged count returns the same block and skips my_realloc.
			return pOld;
		}
		return (VelneBex_RunThreadBlock_Handler_Arg**)my_realloc((void*)pOld, nNewElems * 8ul);
	}

	internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** AllocateHandlerArgs(ulong nElems)
	{
		// Zero elements yields null and no allocation. AllocateHandlerArgsUnchecked skips this
		// test and calls my_malloc with size 0.
		if (nElems == 0L)
		{
			return null;
		}
		return (VelneBex_RunThreadBlock_Handler_Arg**)my_malloc(nElems * 8ul);
	}

	internal static unsafe google.dvh.ValInfo* CopyFrom(google.dvh.ValInfo* self, google.dvh.ValInfo* other)
	{
		return self;
	}

	internal static unsafe google.dvh.dvi* CopyFrom(google.dvh.dvi* self, google.dvh.dvi* other)
	{
		return self;
	}

	internal static unsafe google.dvq.ValInfo* CopyFrom(google.dvq.ValInfo* self, google.dvq.ValInfo* other)
	{
		return self;
	}

	internal static unsafe google.dvq.dvr* CopyFrom(google.dvq.dvr* self, google.dvq.dvr* other)
	{
		return self;
	}

	internal static unsafe MelsaRen.Object3D** GetKey(google.dvh.KeyInfo* self, std.dvg* v)
	{
		return (MelsaRen.Object3D**)anef(v);
	}

	internal static unsafe int* GetKey(google.dvq.KeyInfo* self, std.dvp* v)
	{
		return (int*)aneg(v);
	}

	internal static unsafe int* GetStoredKey(google.dvq* self, std.dvp* v)
	{
		return (int*)aner(aner(v));
	}

	internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** AllocateHandlerArgsUnchecked(ulong nElems)
	{
		return (VelneBex_RunThreadBlock_Handler_Arg**)my_malloc(nElems * 8ul);
	}

	internal static unsafe VelneBex_RunThreadBlock_Handler_Arg** ResizeElements(VelneBex_RunThreadBlock_Handler_Arg** ptr, ulong nElems)
	{
		return (VelneBex_RunThreadBlock_Handler_Arg**)my_realloc((void*)ptr, nElems * 8ul);
	}

	internal static unsafe ulong Hash(google.sparsehash_internal.dwk* self, MelsaRen.Object3D** v)
	{
		return aeia((MelsaRen.dvj*)self, *(long*)v) >> 3;
	}

	internal unsafe static ulong MaxSize(google.dvh* self)
	{
		// Multiplied by the 48-byte element size used by the dvl allocator, this count gives
		// 18446744073709551600, just below the 64-bit limit.
		return 384307168202282325uL;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TestDeleted(google.dvh* self, google.dwo* it)
	{
		// Forwards to aefh with the table and iterator, and returns its answer unchanged.
		return aefh(self, it);
	}

	internal unsafe static ulong MaxSize(google.dvq* self)
	{
		// Multiplied by the 24-byte element size used by the dvs allocator, this count gives
		// 18446744073709551600, just below the 64-bit limit.
		return 768614336404564650uL;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TestDeleted(google.dvq* self, google.dty* it)
	{
		return aefw(self, it);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe google.dvh.ValInfo* Assign(google.dvh.ValInfo* self, google.dvh.ValInfo* other)
	{
		return self;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe google.dvq.ValInfo* Assign(google.dvq.ValInfo* self, google.dvq.ValInfo* other)
	{
		return self;
	}

	internal static unsafe MelsaRen.Object3D** Select(google.duv.SelectKey* self, std.dvg* p)
	{
		// The key sits at the start of the stored element, so selecting it is only a pointer cast.
		return (MelsaRen.Object3D**)p;
	}

	internal static unsafe int* Select(google.duu.SelectKey* self, std.dvp* p)
	{
		return (int*)p;
	}

	internal static unsafe int* GetStoredKey(google.dvq.KeyInfo* self, std.dvp* v)
	{
		return (int*)aner(v);
	}

	internal static ulong ShiftHash(ulong hash)
	{
		unchecked
		{
			// A logical shift, so the top three bits of the result are always zero. For example,
			// 64 becomes 8.
			return hash >> 3;
		}
	}

	internal static unsafe void CheckUse(google.dvh* self, sbyte* caller)
	{
	}

	internal static unsafe ulong MaxSize(google.dvl* self)
	{
		return 384307168202282325uL;
	}

	internal static unsafe ulong MaxSize(google.dvs* self)
	{
		return 768614336404564650uL;
	}

	internal static unsafe std.dvp* Reallocate(google.dvs* self, std.dvp* p, ulong n)
	{
		// Size is n * 24 bytes, the same element size as Allocate for dvs. Existing contents are
		// kept up to the smaller size, as with the C runtime realloc.
		return (std.dvp*)realloc((void*)p, n * 24ul);
	}

	internal static unsafe int* SelectStored(google.duu.SelectKey* self, std.dvp* p)
	{
		return (int*)p;
	}

	internal static unsafe MelsaRen.Object3D** GetStoredKey(google.dvh* self, std.dvg* v)
	{
		return (MelsaRen.Object3D**)anev(anev(v));
	}

	internal static unsafe MelsaRen.Object3D** GetStoredKey(google.dvh.KeyInfo* self, std.dvg* v)
	{
		return (MelsaRen.Object3D**)anev(v);
	}

	internal static unsafe MelsaRen.Object3D** SelectStored(google.duv.SelectKey* self, std.dvg* p)
	{
		return (MelsaRen.Object3D**)p;
	}

	internal static unsafe void Swap(MelsaRen.String** left, MelsaRen.String** right)
	{
		anew(left, right);
	}

	internal static unsafe std.dvg* Reallocate(google.dvl* self, std.dvg* p, ulong n)
	{
		// Uses the same 48-byte element size as the matching Allocate, so blocks from either call
		// can be passed here.
		return (std.dvg*)realloc((void*)p, n * 48ul);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsByteRelocatable()
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRelocatable(MelsaRen.cdg* self)
	{
		return true;
	}

	internal unsafe static void FreeElements(byte* ptr)
	{
		// Byte arrays follow the same rules as the other element helpers: FreeElements always
		// calls my_free, and FreeElementsIfAny skips null.
		my_free((void*)ptr);
	}

	internal unsafe static void FreeElementsIfAny(byte* p)
	{
		if (p != null)
		{
			my_free((void*)p);
		}
	}

	internal static unsafe byte* EmptyBytes()
	{
		return null;
	}

	internal unsafe static byte* NullBytes()
	{
		return null;
	}

	internal static unsafe void ReleaseReference(MelsaRen.oc* self)
	{
		// Every ReleaseReference overload casts its argument to ReferenceBase and calls aklg, so
		// these types must begin with a ReferenceBase layout.
		aklg((MelsaRen.ReferenceBase*)self);
	}

	internal static long ZeroDuration()
	{
		// TimeSpan.Zero has zero ticks, so this always returns 0.
		return (long)global::System.TimeSpan.Zero.Ticks;
	}

	internal static unsafe std.chrono.qj* InitDuration(std.chrono.qj* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe std.chrono.qf* InitDuration(std.chrono.qf* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe std.ceq* LockGuard(std.ceq* self, std.mutex* _Mtx)
	{
		*(long*)self = (long)_Mtx;
		aejn((std._Mutex_base*)_Mtx);
		return self;
	}

	internal unsafe static void UnlockGuard(std.ceq* self)
	{
		// Unlocks the mutex whose address LockGuard stored in the guard's first eight bytes. The
		// guard must have been set up by LockGuard.
		_Mtx_unlock(*(long*)self);
	}

	internal static unsafe std.thread.id* InitThreadId(std.thread.id* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe _Cnd_internal_imp_t* GetNativeHandle(std.condition_variable* self)
	{
		// The condition_variable pointer is returned as the internal handle unchanged, so the two
		// share one address. NotifyOne relies on the same cast.
		return (_Cnd_internal_imp_t*)self;
	}

	internal unsafe static void NotifyOne(std.condition_variable* self)
	{
		_Cnd_signal((_Cnd_internal_imp_t*)self);
	}

	internal unsafe static void delete(void* pointer, void* where, ac.__clr_placement_new_t placement)
	{
	}

	internal unsafe static void* @new(ulong size, void* _Where, ac.__clr_placement_new_t placement)
	{
		// Placement form: no memory is allocated, and the caller's address is returned for
		// construction in place. The matching delete frees nothing.
		return _Where;
	}

	internal static unsafe VelneBex.InputDeviceEventType ToManagedEventType(MelsaRen.InputDeviceEventType* self)
	{
		// A plain integer reinterpretation with no range check. A native value with no matching
		// managed member passes through as an undefined enum value.
		return (VelneBex.InputDeviceEventType)(*(int*)self);
	}

	internal static unsafe MelsaRen.MousePosition* EmptyMousePositions()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRelocatable(MelsaRen.dxb* self)
	{
		// These MousePosition-related members report false, unlike the true answers given for the
		// handler-argument, byte and uint element types.
		return false;
	}

	internal static unsafe void FreeElementsIfAny(MelsaRen.MousePosition* p)
	{
		if (p != null)
		{
			my_free((void*)p);
		}
	}

	internal static unsafe MelsaRen.MousePosition* NullMousePositions()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsMousePositionRelocatable()
	{
		return false;
	}

	internal static unsafe void FreeElements(MelsaRen.MousePosition* ptr)
	{
		my_free((void*)ptr);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRelocatable(MelsaRen.MousePosition* position)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DurationEquals(std.chrono.qj* _Left, std.chrono.qj* _Right)
	{
		// Two durations are equal only when their stored 64-bit counts match exactly.
		return ((*(long*)_Left == *(long*)_Right) ? true : false) != false;
	}

	internal static unsafe void delete(void* pointer, void* where, fd.__clr_placement_new_t placement)
	{
	}

	internal static unsafe void* @new(ulong size, void* _Where, fd.__clr_placement_new_t placement)
	{
		return _Where;
	}

	internal static unsafe void ReleaseReference(MelsaRen.dxk* self)
	{
		aklg((MelsaRen.ReferenceBase*)self);
	}

	internal static unsafe void ReleaseReference(MelsaRen.dxm* self)
	{
		aklg((MelsaRen.ReferenceBase*)self);
	}

	internal static double RoundToDecimals(double x, int nDecimals)
	{
		// With zero or negative decimals, x is rounded to a whole number. A tie goes to the
		// ceiling because the test is a strict greater-than: 2.5 gives 3, and -2.5 gives -2.
		if (nDecimals <= 0)
		{
			double ceiling = global::System.Math.Ceiling(x);
			double floor = global::System.Math.Floor(x);
			if (ceiling - x > x - floor)
			{
				return floor;
			}
			return ceiling;
		}
		// Scales, rounds to a whole number and scales back. For example, x = 1.234 with 2 decimals
		// gives 123.4, which rounds to 123 and is divided by 100 to give 1.23. The result can
		// carry the usual binary floating-point error.
		double factor = global::System.Math.Pow(10.0, (double)nDecimals);
		return RoundToDecimals(factor * x, 0) / factor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAnyOf(int* v, int* set_head, int* item1, int* item2, int* item3, int* item4, int* item5)
	{
		int value = *v;
		// Short-circuits at the first match, so later pointers are only dereferenced when earlier
		// comparisons fail. Every pointer must still be valid.
		return value == *set_head || value == *item1 || value == *item2 || value == *item3 || value == *item4 || value == *item5;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAnyOf(int* v, int* set_head, int* item1, int* item2)
	{
		int value = *v;
		return value == *set_head || value == *item1 || value == *item2;
	}

	internal static unsafe MelsaRen.mx* AsMx(MelsaRen.bab* self)
	{
		return (MelsaRen.mx*)self;
	}

	internal static unsafe std.@byte* GetBytes(std.brl* self)
	{
		return (std.@byte*)(*(long*)self);
	}

	internal static unsafe MelsaRen.ColorRGBA* GetColors(std.bpa* self)
	{
		return (MelsaRen.ColorRGBA*)(*(long*)self);
	}

	internal static unsafe MelsaRen.my* InitReference(MelsaRen.my* self, MelsaRen.my* TRef)
	{
		axcw((MelsaRen.ReferenceBase*)self, (MelsaRen.ReferenceBase*)TRef);
		return self;
	}

	internal static unsafe MelsaRen.my* InitReference(MelsaRen.my* self, MelsaRen.ReferenceBase* @base)
	{
		// Sets self through akvl, using the value akvg reads from @base, rather than copying from
		// another reference of the same type as the overload above does.
		akvl((MelsaRen.ReferenceBase*)self, akvg(@base));
		return self;
	}

	internal static unsafe void DestroyReference(MelsaRen.my* self)
	{
		anil((MelsaRen.ReferenceBase*)self);
	}

	internal static double RoundUp(double x)
	{
		// Negating, flooring and negating again gives the ceiling. For example, 1.2 becomes -1.2,
		// which floors to -2 and negates back to 2. A value of -1.2 gives -1.
		return -global::System.Math.Floor(-x);
	}

	internal static double RoundDown(double x)
	{
		return global::System.Math.Floor(x);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAnyOf(int* v, int* set_head, int* item1, int* item2, int* item3, int* item4)
	{
		int value = *v;
		return value == *set_head || value == *item1 || value == *item2 || value == *item3 || value == *item4;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAnyOf(int* v, int* set_head, int* item1)
	{
		int result;
		int value = *v;
		// Returns true when v equals either value. The second comparison only runs when the first
		// fails.
		if (value != *set_head && (byte)((value == *item1) ? 1u : 0u) == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAnyOf(int* v, int* set_head, int* item1, int* item2, int* item3)
	{
		int value = *v;
		return value == *set_head || value == *item1 || value == *item2 || value == *item3;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAnyOf(int* v, int* set)
	{
		int result;
		if (*v != *set)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal static unsafe void ClearArray(MelsaRen.cee* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		// Passes the clear request to aenv, along with the flag.
		aenv(self, freeAllMemoryNow);
	}

	internal unsafe static uint* ResizeElements(uint* ptr, ulong nElems)
	{
		// Four bytes per uint element. For example, nElems = 5 asks my_realloc for 20 bytes.
		return (uint*)my_realloc((void*)ptr, nElems * 4ul);
	}

	internal static unsafe uint* Reallocate(uint* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		// Same rules as the handler-argument Reallocate: a null old block gets a fresh my_malloc,
		// and an unchanged count returns pOld without calling my_realloc.
		if (pOld == null)
		{
			return (uint*)my_malloc(nNewElems * 4ul);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (uint*)my_realloc((void*)pOld, nNewElems * 4ul);
	}

	internal unsafe static uint* AllocateUIntsUnchecked(ulong nElems)
	{
		return (uint*)my_malloc(nElems * 4ul);
	}

	internal unsafe static uint* AllocateUInts(ulong nElems)
	{
		// Zero elements returns null instead of calling my_malloc. EmptyUInts and NullUInts return
		// that same null.
		if (nElems == 0L)
		{
			return null;
		}
		return (uint*)my_malloc(nElems * 4ul);
	}

	internal static unsafe void ClearArray(MelsaRen.auj* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		aaea(self, freeAllMemoryNow);
	}

	internal static unsafe int* AsInts(MelsaRen.mx* self)
	{
		return (int*)self;
	}

	internal static unsafe MelsaRen.InputDeviceEventType* SetNativeEventType(MelsaRen.InputDeviceEventType* self, VelneBex.InputDeviceEventType v)
	{
		*(int*)self = (int)v;
		return self;
	}

	internal static double Power(double @base, double exponent)
	{
		return global::System.Math.Pow(@base, exponent);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsUIntRelocatable()
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRelocatable(MelsaRen.cee* self)
	{
		return true;
	}

	internal unsafe static void FreeElements(uint* ptr)
	{
		my_free((void*)ptr);
	}

	internal unsafe static void FreeElementsIfAny(uint* p)
	{
		if (p != null)
		{
			my_free((void*)p);
		}
	}

	internal static unsafe uint* EmptyUInts()
	{
		return null;
	}

	internal unsafe static uint* NullUInts()
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsUnsignedInfinity(ulong inf, string str)
	{
		// Always reports false, whatever the arguments.
		return false;
	}

	internal static unsafe void ReleaseHandle(solveren.threading.dxx* self)
	{
		unchecked
		{
			// The handle's 64-bit value is read from the slot's first eight bytes.
			ulong handle = (ulong)(*(long*)self);
			int hasHandle;
			if (handle == 0L)
			{
				hasHandle = 0;
			}
			else
			{
				hasHandle = 1;
			}
			if ((byte)hasHandle != 0)
			{
				// aejt is only called for a non-zero handle, and the slot is zeroed either way. A
				// second call therefore finds zero and does nothing.
				aejt(handle);
			}
			*(long*)self = 0L;
		}
	}

	internal static unsafe void ResetHandle(solveren.threading.dxx* self)
	{
		unchecked
		{
			// Follows the same steps as ReleaseHandle: a non-zero handle goes to aejt, and the
			// slot ends up zeroed.
			ulong handle = (ulong)(*(long*)self);
			int hasHandle;
			if (handle == 0L)
			{
				hasHandle = 0;
			}
			else
			{
				hasHandle = 1;
			}
			if ((byte)hasHandle != 0)
			{
				aejt(handle);
			}
			*(long*)self = 0L;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasHandle(solveren.threading.dxx* self)
	{
		int result;
		// A zero value in the slot means no handle is held, which is the state that ReleaseHandle
		// and ResetHandle leave behind.
		if (*(long*)self == 0L)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal static unsafe void delete(void* pointer, void* where, bn.__clr_placement_new_t placement)
	{
	}

	internal static unsafe void* @new(ulong size, void* _Where, bn.__clr_placement_new_t placement)
	{
		return _Where;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Contains(MelsaRen.bvm* self, MelsaRen.ng* elem)
	{
		int result;
		// aeqw searches from 0 up to int.MaxValue. A negative result means the element was not
		// found, and any result of zero or more counts as found.
		if (aeqw(self, elem, 0, int.MaxValue) < 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal unsafe static MelsaRen.ISerializationObject* FindSerializationObject(MelsaRen.ISerializationInfo* self, MelsaRen.Object3D* ptr, [MarshalAs(UnmanagedType.U1)] bool storeIfNotFound)
	{
		// Forwards to aeqe. The storeIfNotFound flag is passed through to it unchanged.
		return aeqe(self, ptr, storeIfNotFound);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ContainsElement(MelsaRen.bvm* self, MelsaRen.ng* elem)
	{
		int result;
		// Gives the same answer as Contains, using the same aeqw search over the full range.
		if (aeqw(self, elem, 0, int.MaxValue) < 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	internal static unsafe google.dty* Find(google.duu* self, google.dty* result, int* key)
	{
		// Looks up the key in the inner dvq table and writes the iterator into the caller-supplied
		// result, which is also returned.
		aebv((google.dvq*)self, result, key);
		return result;
	}

	internal static unsafe google.dty* End(google.duu* self, google.dty* result)
	{
		// Writes the table's end iterator into result. Compare the result of Find with it to
		// detect a missing key.
		aecc((google.dvq*)self, result);
		return result;
	}

	internal unsafe static void Swap(MelsaRen.ng* left, MelsaRen.ng* right)
	{
		// Delegates the exchange of the two elements to anzj.
		anzj(left, right);
	}
}
