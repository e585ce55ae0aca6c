/*
 * Low-level helpers for native memory and managed/native interop. Typed wrappers over my_malloc,
 * my_realloc and my_free turn element counts into byte counts for color, double and pointer
 * arrays. Swap, min and max helpers work on values behind pointers, and range and NaN checks cover
 * doubles. GCHandle slots tie native structs to managed ViewerCamera and WeakReference objects:
 * each slot holds a 64-bit handle value at the start of the struct, and a slot must be filled by a
 * Set* or Assign* helper before it is read, retargeted or freed. Delete-style routines may first
 * run a cleanup call, and they free memory only when flag bit 0 is set. Many members are
 * pass-through casts or identity functions that return their argument unchanged.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1 {
	/// <summary>
	/// Null is accepted and ignored, so the null that AllocColorArray returns for zero elements can
	/// be passed here directly.
	/// </summary>
	internal static unsafe void FreeColorArray(MelsaRen.ColorRGBA* p) {
		if (p != null) {
			my_free(p);
		}
	}
	/// <summary>
	/// The byte count is nNewElems * 4, e.g. 10 colors → 40 bytes. A null pOld takes the malloc
	/// path, and equal counts return pOld without any call. Any other count goes through
	/// my_realloc, which may return a different address, so callers must replace their stored
	/// pointer with the result.
	/// </summary>
	internal static unsafe MelsaRen.ColorRGBA* ResizeColorArray(MelsaRen.ColorRGBA* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
		if (pOld == null) {
			return ((MelsaRen.ColorRGBA*)((void*)my_malloc(nNewElems * 4ul)));
		}
		else {
			if (nOldElems == nNewElems) {
				return pOld;
			}
			else {
				return ((MelsaRen.ColorRGBA*)((void*)my_realloc(pOld, nNewElems * 4ul)));
			}
		}
	}
	/// <summary>
	/// Zero elements yields null rather than a zero-byte allocation, which pairs with
	/// FreeColorArray's null check. Otherwise it allocates nElems * 4 bytes, e.g. 3 → 12.
	/// </summary>
	internal static unsafe MelsaRen.ColorRGBA* AllocColorArray(ulong nElems) {
		if (nElems == 0ul) {
			return null;
		}
		else {
			return ((MelsaRen.ColorRGBA*)((void*)my_malloc(nElems * 4ul)));
		}
	}
	internal static unsafe MelsaRen.ColorRGBA* NullColorArray() {
		return null;
	}
	internal static unsafe bool IsLrUsable(MelsaRen.ValueRef* a) {
		return true;
	}
	internal static unsafe void ReleaseLr(MelsaRen.ValueRef* a, bool freeAllMemoryNow) {
		vlr(a, freeAllMemoryNow);
	}
	/// <summary>
	/// _isnan catches NaN. Infinities are caught by the range test, because +Infinity is greater
	/// than Double.MaxValue and -Infinity is less than Double.MinValue. Example: 1e308 passes both
	/// tests and yields false, while double.PositiveInfinity yields true.
	/// </summary>
	internal static bool IsNanOrInfinite(double f) {
		bool isNan = _isnan(f) != 0;
		if (!isNan) {
			bool outOfRange = f > System.Double.MaxValue || f < System.Double.MinValue;
			if (!outOfRange) {
				return false;
			}
		}
		return true;
	}
	internal static unsafe MelsaRen.ColorRGBA* PassThroughColorPtr(MelsaRen.ColorRGBA* _Arg) {
		return _Arg;
	}
	/// <summary>
	/// Swaps the pointers stored in the two slots, not the colors they point to.
	/// </summary>
	internal static unsafe void SwapColorPointers(MelsaRen.ColorRGBA** a, MelsaRen.ColorRGBA** b) {
		MelsaRen.ColorRGBA* c = *a;
		*a = *b;
		*b = c;
	}
	internal static unsafe void SwapDoublePointers(double** a, double** b) {
		double* c = *a;
		*a = *b;
		*b = c;
	}
	/// <summary>
	/// Unlike FreeColorArray there is no null check; the pointer goes to my_free as it is.
	/// </summary>
	internal static unsafe void FreeColorPtr(MelsaRen.ColorRGBA* ptr) {
		my_free(ptr);
	}
	/// <summary>
	/// Unlike AllocColorArray there is no zero check, so zero elements still calls my_malloc with 0
	/// bytes.
	/// </summary>
	internal static unsafe MelsaRen.ColorRGBA* AllocColorRaw(ulong nElems) {
		return ((MelsaRen.ColorRGBA*)((void*)my_malloc(nElems * 4ul)));
	}
	internal static unsafe MelsaRen.ColorRGBA* ReallocColorRaw(MelsaRen.ColorRGBA* ptr, ulong nElems) {
		return ((MelsaRen.ColorRGBA*)((void*)my_realloc(ptr, nElems * 4ul)));
	}
	internal static unsafe void SwapColorPointerValues(MelsaRen.ColorRGBA** _Left, MelsaRen.ColorRGBA** _Right) {
		MelsaRen.ColorRGBA* a = *_Left;
		*_Left = *_Right;
		*_Right = a;
	}
	internal static unsafe void SwapDoublePointerValues(double** _Left, double** _Right) {
		double* a = *_Left;
		*_Left = *_Right;
		*_Right = a;
	}
	internal static unsafe MelsaRen.ColorRGBA** IdentityColorPtrPtr(MelsaRen.ColorRGBA** _Arg) {
		return _Arg;
	}
	internal static unsafe double** IdentityDoublePtrPtr(double** _Arg) {
		return _Arg;
	}
	internal static double GetMaxDoubleFor(double bogusToMakeCompilerFindOutTReal) {
		return System.Double.MaxValue;
	}
	internal static bool IsAboveMaxDouble(double f) {
		return f > System.Double.MaxValue;
	}
	internal static bool IsDoubleValid(double bogusToMakeCompilerFindOutTReal) {
		return true;
	}
	internal static double MaxDoubleValue() {
		return System.Double.MaxValue;
	}
	internal static double MinDoubleValue() {
		return System.Double.MinValue;
	}
	internal static double MinDoubleFor(double bogusToMakeCompilerFindOutTReal) {
		return System.Double.MinValue;
	}
	internal static bool IsBelowMinDouble(double f) {
		return f < System.Double.MinValue;
	}
	/// <summary>
	/// Every finite double lies within [MinValue, MaxValue], so only infinities can make this true;
	/// NaN fails both comparisons and gives false.
	/// </summary>
	internal static bool IsOutOfDoubleRange(double f) {
		return f > System.Double.MaxValue || f < System.Double.MinValue;
	}
	internal static bool IsNanDouble(double f) {
		return _isnan(f) != 0;
	}
	internal static unsafe void ReleaseLs(MelsaRen.ls* a, bool freeAllMemoryNow) {
		voz(a, freeAllMemoryNow);
	}
	internal static bool TrueFlag() {
		return true;
	}
	internal static unsafe MelsaRen.ColorRGBA* NullColorPtr() {
		return null;
	}
	internal static unsafe MelsaRen.ColorRGBA* IdentityColorPtr(MelsaRen.ColorRGBA* a) {
		return a;
	}
	internal static unsafe int* IdentityIntPtr(int* _Arg) {
		return _Arg;
	}
	/// <summary>
	/// Swaps the ints themselves; passing the same address twice leaves the value unchanged.
	/// </summary>
	internal static unsafe void SwapIntValues(int* _Left, int* _Right) {
		int a = *_Left;
		*_Left = *_Right;
		*_Right = a;
	}
	internal static unsafe void SwapIntPointees(int* a, int* b) {
		int c = *a;
		*a = *b;
		*b = c;
	}
	/// <summary>
	/// Compares the pointees but returns a pointer. On a tie the &gt;= test picks the left one,
	/// e.g. 5 and 5 returns _Left.
	/// </summary>
	internal static unsafe int* MaxIntPtr(int* _Left, int* _Right) {
		int* larger;
		if (*_Left >= *_Right) {
			larger = _Left;
		}
		else {
			larger = _Right;
		}
		return larger;
	}
	/// <summary>
	/// The byte count is nElems * 8 for doubles, e.g. 4 → 32. The block may move, so the returned
	/// pointer replaces the old one.
	/// </summary>
	internal static unsafe double* ReallocDoubleRaw(double* ptr, ulong nElems) {
		return ((double*)((void*)my_realloc(ptr, nElems * 8ul)));
	}
	/// <summary>
	/// Same three-way choice as ResizeColorArray at 8 bytes per element: a null pOld mallocs, equal
	/// counts keep pOld, and other counts reallocate.
	/// </summary>
	internal static unsafe double* ResizeDoubleArray(double* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
		if (pOld == null) {
			return ((double*)((void*)my_malloc(nNewElems * 8ul)));
		}
		else {
			if (nOldElems == nNewElems) {
				return pOld;
			}
			else {
				return ((double*)((void*)my_realloc(pOld, nNewElems * 8ul)));
			}
		}
	}
	internal static unsafe double* AllocDoubleRaw(ulong nElems) {
		return ((double*)((void*)my_malloc(nElems * 8ul)));
	}
	/// <summary>
	/// Zero elements returns null, which FreeDoubleIfNotNull then skips.
	/// </summary>
	internal static unsafe double* AllocDoubleArray(ulong nElems) {
		if (nElems == 0ul) {
			return null;
		}
		else {
			return ((double*)((void*)my_malloc(nElems * 8ul)));
		}
	}
	internal static unsafe double* IdentityDoublePtr(double* _Arg) {
		return _Arg;
	}
	/// <summary>
	/// Placement form: the caller supplies the memory, so the address comes back unchanged and
	/// nothing is allocated. Size and tag only select this overload.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong size, void* _Where, fh.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void ReleaseHy(MelsaRen.HyRecord* a) {
		ahpx((MelsaRen.ReferenceBase*)a);
	}
	internal static bool ReturnTrue() {
		return true;
	}
	internal static unsafe bool IsLsReady(MelsaRen.ls* a) {
		return true;
	}
	internal static unsafe void FreeDoublePtr(double* ptr) {
		my_free(ptr);
	}
	internal static unsafe void FreeDoubleIfNotNull(double* p) {
		if (p != null) {
			my_free(p);
		}
	}
	internal static unsafe void* NullVoidPtr(void* bogus_to_detect_TData_including_polymorphic_cases) {
		return null;
	}
	internal static unsafe double* NullDoublePtr() {
		return null;
	}
	internal static unsafe double* NullDoublePtrAlt() {
		return null;
	}
	internal static unsafe MelsaRen.EdgeRecord* IdentityHePtr(MelsaRen.EdgeRecord* a) {
		return a;
	}
	internal static unsafe void NoOpHe(MelsaRen.EdgeRecord* a) {
	}
	internal static unsafe bool IsStringEmpty(MelsaRen.String* a) {
		return ahpy(a);
	}
	/// <summary>
	/// Returns null when ahpy reports true for the native string. Otherwise it builds a managed
	/// string from the character pointer that ahpz returns.
	/// </summary>
	internal static unsafe string StringToManaged(MelsaRen.String* a) {
		if (!ahpy(a) && !ahpy(a)) {
			return new string(ahpz(a));
		}
		else {
			return null;
		}
	}
	internal static unsafe void ReleaseStringDotNet(MelsaRen.StringDotNet* a) {
		ahqc((MelsaRen.String*)a);
	}
	internal static unsafe void AssignStringDotNet(MelsaRen.StringDotNet* a, MelsaRen.String* str) {
		aqik((MelsaRen.String*)a, str);
	}
	internal static double Sqr(double x) {
		return x * x;
	}
	internal static double Sqrt(double x) {
		return System.Math.Sqrt(x);
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, fb.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe MelsaRen.ia* IdentityIaPtr(MelsaRen.ia* _Arg) {
		return _Arg;
	}
	internal static unsafe MelsaRen.ReferenceBase* IdentityReferenceBasePtr(MelsaRen.ReferenceBase* _Arg) {
		return _Arg;
	}
	internal static unsafe void ReleaseIa(MelsaRen.ia* a) {
		ahpx((MelsaRen.ReferenceBase*)a);
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, ev.__clr_placement_new_t tag) {
		return _Where;
	}
	/// <summary>
	/// Null-tolerant release, matching the null that AllocAngleEditObjectPtrs returns for zero
	/// elements.
	/// </summary>
	internal static unsafe void FreeAngleEditObjectPtrs(DentalConstruction.AngleEditObject** p) {
		if (p != null) {
			my_free(p);
		}
	}
	/// <summary>
	/// Elements are pointers at 8 bytes each, so 5 entries → 40 bytes. A null pOld mallocs, equal
	/// counts return pOld, and other counts reallocate and may move the block.
	/// </summary>
	internal static unsafe DentalConstruction.AngleEditObject** ResizeAngleEditObjectPtrs(DentalConstruction.AngleEditObject** pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
		if (pOld == null) {
			return ((DentalConstruction.AngleEditObject**)((void*)my_malloc(nNewElems * 8ul)));
		}
		else {
			if (nOldElems == nNewElems) {
				return pOld;
			}
			else {
				return ((DentalConstruction.AngleEditObject**)((void*)my_realloc(pOld, nNewElems * 8ul)));
			}
		}
	}
	internal static unsafe DentalConstruction.AngleEditObject** AllocAngleEditObjectPtrs(ulong nElems) {
		if (nElems == 0ul) {
			return null;
		}
		else {
			return ((DentalConstruction.AngleEditObject**)((void*)my_malloc(nElems * 8ul)));
		}
	}
	internal static unsafe DentalConstruction.AngleEditObject** NullAngleEditObjectPtrs() {
		return null;
	}
	internal static unsafe bool IsRwReady(MelsaRen.rw* a) {
		return true;
	}
	internal static unsafe DentalConstruction.AngleEditObject** IdentityAngleEditObjectPtrs(DentalConstruction.AngleEditObject** _Arg) {
		return _Arg;
	}
	internal static unsafe void FreeAngleEditObjectRaw(DentalConstruction.AngleEditObject** ptr) {
		my_free(ptr);
	}
	/// <summary>
	/// No zero check here: zero elements still reaches my_malloc with 0 bytes.
	/// </summary>
	internal static unsafe DentalConstruction.AngleEditObject** AllocAngleEditObjectRaw(ulong nElems) {
		return ((DentalConstruction.AngleEditObject**)((void*)my_malloc(nElems * 8ul)));
	}
	internal static unsafe DentalConstruction.AngleEditObject** ReallocAngleEditObjectRaw(DentalConstruction.AngleEditObject** ptr, ulong nElems) {
		return ((DentalConstruction.AngleEditObject**)((void*)my_realloc(ptr, nElems * 8ul)));
	}
	internal static unsafe DentalConstruction.AngleEditObject** NullAngleEditObjectRaw() {
		return null;
	}
	internal static bool ReturnTrueFlag() {
		return true;
	}
	/// <summary>
	/// The arithmetic runs in double and is narrowed to float at the end; the constant is pi at
	/// single precision. Example: 90 → 0.5 * 3.14159274 ≈ 1.5707964.
	/// </summary>
	internal static float DegToRad(float in_Degrees) {
		return ((float)(in_Degrees / 180d * 3.1415927410125732d));
	}
	/// <summary>
	/// Bounds are inclusive, so d equal to ±epsilon counts as zero. NaN fails both comparisons and
	/// gives false, and a negative epsilon makes every d false.
	/// </summary>
	internal static bool isZero(double d, double epsilon) {
		return d >= -epsilon && d <= epsilon;
	}
	internal static float sqrt(float _Xx) {
		return sqrtf(_Xx);
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, dq.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void ReleaseHs(MelsaRen.RefSlot* a) {
		ahpx((MelsaRen.ReferenceBase*)a);
	}
	/// <summary>
	/// Runs ahrr on b, then hands a, u and b as float pointers to vrk with b last. It returns b
	/// itself, so the result lives in the caller's storage.
	/// </summary>
	internal static unsafe MelsaRen.CoordBlock* ComputeVectorA(MelsaRen.EdgeRecord* a, MelsaRen.CoordBlock* b, MelsaRen.CoordBlock* u) {
		ahrr(b);
		vrk(((float*)a), ((float*)u), ((float*)b));
		return b;
	}
	/// <summary>
	/// Same sequence as ComputeVectorA, but the work goes through vrm.
	/// </summary>
	internal static unsafe MelsaRen.CoordBlock* ComputeVectorB(MelsaRen.EdgeRecord* a, MelsaRen.CoordBlock* b, MelsaRen.CoordBlock* u) {
		ahrr(b);
		vrm(((float*)a), ((float*)u), ((float*)b));
		return b;
	}
	/// <summary>
	/// Same body as ComputeVectorB; only the parameter name differs.
	/// </summary>
	internal static unsafe MelsaRen.CoordBlock* ComputeVectorC(MelsaRen.EdgeRecord* a, MelsaRen.CoordBlock* b, MelsaRen.CoordBlock* v) {
		ahrr(b);
		vrm(((float*)a), ((float*)v), ((float*)b));
		return b;
	}
	internal static unsafe MelsaRen.CoordBlock* RayAsHc(MelsaRen.Ray* a) {
		return ((MelsaRen.CoordBlock*)a);
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, fd.__clr_placement_new_t tag) {
		return _Where;
	}
	/// <summary>
	/// The camera is found through vrv from the callback struct. If none is found, the notification
	/// is dropped without error.
	/// </summary>
	internal static unsafe void NotifyPerspectiveChanged(VelneBex.CameraUtils.CameraObjectCallbacks* a, bool perspectiveProjectionEnabled, float fov) {
		VelneBex.ViewerCamera camera = vrv(a);
		if (camera != null) {
			camera.InvokeOnViewerPerspectiveChanged(perspectiveProjectionEnabled, fov);
		}
	}
	/// <summary>
	/// Same camera lookup as NotifyPerspectiveChanged; a missing camera means the lock change is
	/// not reported.
	/// </summary>
	internal static unsafe void NotifyViewModeLockChanged(VelneBex.CameraUtils.CameraObjectCallbacks* a, bool lockEnabled) {
		VelneBex.ViewerCamera camera = vrv(a);
		if (camera != null) {
			camera.InvokOnViewModeChangeByUserLockChangede(lockEnabled);
		}
	}
	internal static unsafe void DestroySj(std.sj* a) {
	}
	internal static unsafe void DestroySl(std.sl* a) {
	}
	internal static unsafe void DestroySm(std.sm* a) {
	}
	internal static unsafe void DestroySn(std.sn* a) {
	}
	internal static unsafe void DestroySo(std.so* a) {
	}
	internal static unsafe void DestroySp(std.sp* a) {
	}
	/// <summary>
	/// Runs ahsk on a first, then frees a only when flag bit 0 is set: flags 1 or 3 free it, while
	/// flags 0 or 2 leave the memory alone. The pointer is returned either way, so after a freeing
	/// call it must not be dereferenced.
	/// </summary>
	internal static unsafe void* DeleteViewModeChangeByUserLock(MelsaRen.CameraUtils.ViewModeChangeByUserLock* a, uint flags) {
		ahsk(a);
		if ((flags & 1u) != 0u) {
			delete(a, (ulong)8);
		}
		return a;
	}
	/// <summary>
	/// Same pattern as DeleteViewModeChangeByUserLock, with ahsi as the cleanup call and 104 as the
	/// size passed to delete.
	/// </summary>
	internal static unsafe void* DeleteTemporaryViewSetupGuard(MelsaRen.CameraUtils.TemporaryViewSetupGuard* a, uint flags) {
		ahsi(a);
		if ((flags & 1u) != 0u) {
			delete(a, (ulong)104);
		}
		return a;
	}
	internal static unsafe void DestroyTf(std.tf* a) {
	}
	/// <summary>
	/// Reads the 64-bit handle value stored at the start of the slot and returns its target as a
	/// ViewerCamera. The slot must hold a live handle, not the zero that FreeViewerCameraHandle
	/// leaves behind.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal static unsafe VelneBex.ViewerCamera GetViewerCameraFromHandle(si* a) {
		System.IntPtr handlePtr = new System.IntPtr(*(long*)a);
		System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)handlePtr);
		return ((VelneBex.ViewerCamera)handle.Target);
	}
	/// <summary>
	/// Frees the GCHandle, so it no longer keeps the camera reachable, then zeroes the slot so the
	/// slot reads as empty.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void FreeViewerCameraHandle(si* a) {
		System.IntPtr handlePtr = new System.IntPtr(*(long*)a);
		System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)handlePtr);
		handle.Free();
		*(long*)a = 0L;
	}
	/// <summary>
	/// Copy assignment: allocates a second handle to the same camera that r's handle targets and
	/// stores it in a. Each slot then owns its own handle, and freeing one leaves the other usable.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe si* AssignViewerCameraHandle(si* a, si* r) {
		System.IntPtr sourcePtr = new System.IntPtr(*(long*)r);
		System.IntPtr newPtr;
		System.Runtime.InteropServices.GCHandle source = ((System.Runtime.InteropServices.GCHandle)sourcePtr);
		newPtr = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(source.Target)));
		*(long*)a = (long)newPtr.ToPointer();
		return a;
	}
	/// <summary>
	/// GCHandle.Alloc without a type argument makes a normal handle, which keeps the camera alive
	/// until the handle is freed. The handle value is written into the first 8 bytes of the slot.
	/// </summary>
	internal static unsafe si* SetViewerCameraHandle(si* a, VelneBex.ViewerCamera t) {
		System.IntPtr handlePtr = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(t)));
		*(long*)a = (long)handlePtr.ToPointer();
		return a;
	}
	internal static unsafe System.WeakReference GetWeakReference(msclr.th* a) {
		return GetWeakTarget((NativeHandle*)a);
	}
	internal static unsafe msclr.th* AssignWeakReference(msclr.th* a, System.WeakReference _right) {
		ReplaceWeakReference(a, _right);
		return a;
	}
	/// <summary>
	/// Same storage scheme as SetViewerCameraHandle, but the handle targets the WeakReference
	/// object itself.
	/// </summary>
	internal static unsafe msclr.th* SetWeakReferenceHandle(msclr.th* a, System.WeakReference _ptr) {
		System.IntPtr handlePtr = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(_ptr)));
		*(long*)a = (long)handlePtr.ToPointer();
		return a;
	}
	internal static unsafe MelsaRen.TbBlock* CastToTb(std.su* a) {
		return ((MelsaRen.TbBlock*)a);
	}
	/// <summary>
	/// Frees the handle and writes zero into the slot, the same steps FreeViewerCameraHandle takes.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeWeakHandle(NativeHandle* a) {
		System.IntPtr handlePtr = new System.IntPtr(*(long*)a);
		System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)handlePtr);
		handle.Free();
		*(long*)a = 0L;
	}
	/// <summary>
	/// Allocates a fresh normal handle for the WeakReference and overwrites the slot with its
	/// value.
	/// </summary>
	internal static unsafe NativeHandle* SetWeakHandle(NativeHandle* a, System.WeakReference t) {
		System.IntPtr handlePtr = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(t)));
		*(long*)a = (long)handlePtr.ToPointer();
		return a;
	}
	/// <summary>
	/// True when the handle's target is non-null; reading the target needs a live handle in the
	/// slot.
	/// </summary>
	internal static unsafe bool HasWeakTarget(msclr.th* a) {
		return GetWeakTarget((NativeHandle*)a) != null;
	}
	internal static unsafe msclr.th* AssignWeakReferenceCopy(msclr.th* a, System.WeakReference _right) {
		ReplaceWeakReference(a, _right);
		return a;
	}
	/// <summary>
	/// Nothing happens when the new reference is the same object as the current target. Otherwise,
	/// a current target that implements IDisposable is disposed, and then SetWeakTarget stores the
	/// new reference in the existing handle.
	/// </summary>
	internal static unsafe void ReplaceWeakReference(msclr.th* a, System.WeakReference _new_ptr) {
		if (!((object)GetWeakTarget((NativeHandle*)a) == (object)_new_ptr)) {
			if (GetWeakTarget((NativeHandle*)a) != null) {
				System.IDisposable disposable = GetWeakTarget((NativeHandle*)a) as System.IDisposable;
				if (disposable != null) {
					disposable.Dispose();
				}
			}
			SetWeakTarget((NativeHandle*)a, _new_ptr);
		}
	}
	/// <summary>
	/// Changes the target of the handle already in the slot instead of allocating a new one. The
	/// slot must therefore hold a live handle from SetWeakHandle or SetWeakReferenceHandle.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe NativeHandle* SetWeakTarget(NativeHandle* a, System.WeakReference t) {
		System.IntPtr handlePtr = new System.IntPtr(*(long*)a);
		System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)handlePtr);
		handle.Target = t;
		return a;
	}
	internal static unsafe MelsaRen.CoordBlock* IdentityHcPtr(MelsaRen.CoordBlock* _Arg) {
		return _Arg;
	}
	internal static unsafe void NoOpHeObj(MelsaRen.EdgeRecord* _Obj) {
	}
	internal static unsafe MelsaRen.TbBlock* IdentityTbPtr(MelsaRen.TbBlock* _Val) {
		return _Val;
	}
	/// <summary>
	/// No cleanup call comes first here; flag bit 0 alone decides whether delete runs.
	/// </summary>
	internal static unsafe void* DeleteHe(MelsaRen.EdgeRecord* a, uint flags) {
		if ((flags & 1u) != 0u) {
			delete(a, (ulong)64);
		}
		return a;
	}
	internal static unsafe MelsaRen.Ray* CastToRay(std.te* a) {
		return ((MelsaRen.Ray*)a);
	}
	internal static unsafe MelsaRen.Ray* CastToRayAlt(std.te* a) {
		return ((MelsaRen.Ray*)a);
	}
	internal static unsafe MelsaRen.EdgeRecord* CastToHe(std.sp* a) {
		return ((MelsaRen.EdgeRecord*)a);
	}
	internal static unsafe MelsaRen.EdgeRecord* CastToHeAlt(std.sp* a) {
		return ((MelsaRen.EdgeRecord*)a);
	}
	internal static unsafe float* CastToFloatPtr(std.ts* a) {
		return ((float*)a);
	}
	internal static unsafe MelsaRen.TbBlock* CastToTbFromTr(std.tr* a) {
		return ((MelsaRen.TbBlock*)a);
	}
	internal static unsafe MelsaRen.TbBlock* CastToTbFromTrAlt(std.tr* a) {
		return ((MelsaRen.TbBlock*)a);
	}
	internal static unsafe MelsaRen.CoordBlock* CastToHc(std.tq* a) {
		return ((MelsaRen.CoordBlock*)a);
	}
	internal static unsafe MelsaRen.CoordBlock* CastToHcAlt(std.tq* a) {
		return ((MelsaRen.CoordBlock*)a);
	}
	internal static unsafe std.sp* IdentitySpPtr(std.sp* _Arg) {
		return _Arg;
	}
	internal static unsafe std.tq* IdentityTqPtr(std.tq* _Arg) {
		return _Arg;
	}
	internal static unsafe std.tr* IdentityTrPtr(std.tr* _Arg) {
		return _Arg;
	}
	internal static unsafe std.tr* IdentityTrPtrAlt(std.tr* _Arg) {
		return _Arg;
	}
	internal static unsafe std.te* IdentityTePtr(std.te* _Arg) {
		return _Arg;
	}
	internal static unsafe MelsaRen.TbBlock* IdentityTbPtrA(MelsaRen.TbBlock* _Arg) {
		return _Arg;
	}
	internal static unsafe MelsaRen.Ray* IdentityRayPtr(MelsaRen.Ray* _Arg) {
		return _Arg;
	}
	internal static unsafe MelsaRen.TbBlock* IdentityTbPtrB(MelsaRen.TbBlock* _Arg) {
		return _Arg;
	}
	internal static unsafe MelsaRen.EdgeRecord* IdentityHePtrA(MelsaRen.EdgeRecord* _Arg) {
		return _Arg;
	}
	internal static unsafe void AssignHcAt(MelsaRen.CoordBlock* _Obj, MelsaRen.CoordBlock* a) {
		ahrr(_Obj, a);
	}
	internal static unsafe MelsaRen.TbBlock* IdentityTbPtrC(MelsaRen.TbBlock* _Arg) {
		return _Arg;
	}
	internal static unsafe MelsaRen.Ray* IdentityRayPtrB(MelsaRen.Ray* _Arg) {
		return _Arg;
	}
	internal static unsafe void AssignRayAt(MelsaRen.Ray* _Obj, MelsaRen.Ray* a) {
		aqiu(_Obj, a);
	}
	internal static unsafe MelsaRen.EdgeRecord* IdentityHePtrB(MelsaRen.EdgeRecord* _Val) {
		return _Val;
	}
	internal static unsafe void* HeIteratorToVoid(MelsaRen.EdgeRecord* _It) {
		return _It;
	}
	internal static unsafe MelsaRen.CoordBlock* IdentityHcPtrB(MelsaRen.CoordBlock* _Val) {
		return _Val;
	}
	internal static unsafe MelsaRen.CoordBlock* InsertHcAt(MelsaRen.CoordBlock* _Location, MelsaRen.CoordBlock* a) {
		return ahrr(_Location, a);
	}
	internal static unsafe void* HcIteratorToVoid(MelsaRen.CoordBlock* _It) {
		return _It;
	}
	internal static unsafe void* TbIteratorToVoid(MelsaRen.TbBlock* _It) {
		return _It;
	}
	internal static unsafe MelsaRen.Ray* IdentityRayPtrC(MelsaRen.Ray* _Val) {
		return _Val;
	}
	internal static unsafe MelsaRen.Ray* InsertRayAt(MelsaRen.Ray* _Location, MelsaRen.Ray* a) {
		return aqiu(_Location, a);
	}
	internal static unsafe void* RayIteratorToVoid(MelsaRen.Ray* _It) {
		return _It;
	}
	internal static unsafe void* PlacementNew(ulong _Size, void* _Where) {
		return _Where;
	}
	internal static bool AlwaysFalse2() {
		return false;
	}
	internal static unsafe MelsaRen.CoordBlock* IdentityHcPtrC(MelsaRen.CoordBlock* _Arg) {
		return _Arg;
	}
	internal static unsafe MelsaRen.EdgeRecord* IdentityHePtrC(MelsaRen.EdgeRecord* _Arg) {
		return _Arg;
	}
	internal static unsafe void DestroySu(std.su* a) {
	}
	internal static unsafe std._Nontrivial_dummy_type* IdentityDummyPtr(std._Nontrivial_dummy_type* a) {
		return a;
	}
	/// <summary>
	/// Like DeleteHe: no cleanup call, and delete runs only when flag bit 0 is set.
	/// </summary>
	internal static unsafe void* DeleteTb(MelsaRen.TbBlock* a, uint flags) {
		if ((flags & 1u) != 0u) {
			delete(a, (ulong)8);
		}
		return a;
	}
	internal static unsafe void NoOpTb(MelsaRen.TbBlock* _Obj) {
	}
	internal static unsafe void DestroyTx(std.tx* a) {
	}
	internal static unsafe void DestroyTr(std.tr* a) {
	}
	internal static unsafe void DestroyTi(std.ti* a) {
	}
	internal static unsafe void DestroySx(std.sx* a) {
	}
	internal static unsafe void DestroySw(std.sw* a) {
	}
	internal static unsafe void DestroySv(std.sv* a) {
	}
	/// <summary>
	/// Placement delete counterpart: the memory belongs to whoever supplied it, so nothing is
	/// released.
	/// </summary>
	internal static unsafe void delete(void* ptr, void* place, am.__clr_placement_new_t tag) {
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, am.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, aa.__clr_placement_new_t tag) {
		return _Where;
	}
	/// <summary>
	/// Reads the first field of uh as a pointer to CoordBlock data.
	/// </summary>
	internal static unsafe MelsaRen.CoordBlock* GetHcFromUh(MelsaRen.uh* a) {
		return *(MelsaRen.CoordBlock**)a;
	}
	/// <summary>
	/// Steps from that base pointer in 12-byte units, e.g. index 3 → base + 36 bytes. No bounds
	/// check is made, and a negative index moves before the base.
	/// </summary>
	internal static unsafe MelsaRen.CoordBlock* GetHcAtIndex(MelsaRen.uh* a, long index) {
		return (MelsaRen.CoordBlock*)((byte*)*(MelsaRen.CoordBlock**)a + index * 12L);
	}
	/// <summary>
	/// Passes the stored base pointer to ahqb; the uh struct itself is not passed.
	/// </summary>
	internal static unsafe void ReleaseUh(MelsaRen.uh* a) {
		ahqb(*(MelsaRen.CoordBlock**)a);
	}
	/// <summary>
	/// Hands initialization to MelsaRenNatives._ColorRGBA with the given value, then returns a so
	/// calls can chain.
	/// </summary>
	internal static unsafe MelsaRen.ColorRGBA* InitColorRGBA(MelsaRen.ColorRGBA* a, System.ValueType col) {
		VelneBex.MelsaRenNatives._ColorRGBA(a, col);
		return a;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, bn.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, be.__clr_placement_new_t tag) {
		return _Where;
	}
	/// <summary>
	/// A plain pointer reinterpretation with no type check.
	/// </summary>
	internal static unsafe MelsaRen.SecondarySceneBasicEditObject* CastToSecondarySceneObject(MelsaRen.Object3D* obj) {
		return ((MelsaRen.SecondarySceneBasicEditObject*)obj);
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, bj.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, ab.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, av.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void ReleaseWj(MelsaRen.wj* a) {
		ahpx((MelsaRen.ReferenceBase*)a);
	}
	/// <summary>
	/// Both values are widened to double before comparing. A tie or any NaN makes the &lt; test
	/// false, so _Left is returned.
	/// </summary>
	internal static unsafe float* MaxFloatPtr(float* _Left, float* _Right) {
		float* larger;
		if ((double)(*_Left) < (double)(*_Right)) {
			larger = _Right;
		}
		else {
			larger = _Left;
		}
		return larger;
	}
	/// <summary>
	/// Reads the four color bytes as one 32-bit int and returns it as uint.
	/// </summary>
	internal static unsafe uint ReadColorRGBAAsUint(MelsaRen.ColorRGBA* a) {
		return (uint)(*((int*)a));
	}
	/// <summary>
	/// Returns _Right only when it is strictly smaller, so ties and NaN comparisons return _Left,
	/// the same preference MaxFloatPtr has.
	/// </summary>
	internal static unsafe float* MinFloatPtr(float* _Left, float* _Right) {
		float* smaller;
		if ((double)(*_Right) < (double)(*_Left)) {
			smaller = _Right;
		}
		else {
			smaller = _Left;
		}
		return smaller;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, cs.__clr_placement_new_t tag) {
		return _Where;
	}
	/// <summary>
	/// Fixed tolerance of 1e-8 with inclusive bounds, e.g. 5e-9 → true and 2e-8 → false.
	/// </summary>
	internal static bool isAlmostZero(double d) {
		return d >= -1E-08d && d <= 1E-08d;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, eo.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void ReleaseIg(MelsaRen.ReferenceHolder* a) {
		ahpx((MelsaRen.ReferenceBase*)a);
	}
	/// <summary>
	/// Stores the enum's int value in the first 4 bytes of the native label and returns the same
	/// pointer.
	/// </summary>
	internal static unsafe MelsaRen.FeatureLabel* WriteFeatureLabel(MelsaRen.FeatureLabel* a, VelneBex.FeatureLabel v) {
		*((int*)a) = ((int)v);
		return a;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, au.__clr_placement_new_t tag) {
		return _Where;
	}
	/// <summary>
	/// Runs ahxx on a, then deletes a only when flag bit 0 is set; a is returned in both cases.
	/// </summary>
	internal static unsafe void* DeleteMeshDiff(MelsaRen.MeshDiff* a, uint flags) {
		ahxx(a);
		if ((flags & 1u) != 0u) {
			delete(a, (ulong)8);
		}
		return a;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, dy.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, dx.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void* PlacementNew(ulong size, void* _Where, ci.__clr_placement_new_t tag) {
		return _Where;
	}
	internal static unsafe void ReleaseGoogleXc(google.xc* a) {
		vzd(((google.xf*)a));
	}
	/// <summary>
	/// vzi receives the table as google.xf, the output b and the key. b is returned, so the result
	/// sits in the caller's storage.
	/// </summary>
	internal static unsafe google.xd* LookupGoogleXd(google.xc* a, google.xd* b, MelsaRen.String* key) {
		vzi(((google.xf*)a), b, key);
		return b;
	}
	/// <summary>
	/// Same return-the-output pattern as LookupGoogleXd, through vzl.
	/// </summary>
	internal static unsafe google.xd* InsertGoogleXd(google.xc* a, google.xd* b) {
		vzl(((google.xf*)a), b);
		return b;
	}
	internal static unsafe void DestroyValInfo2(google.xf.ValInfo* a) {
	}
	internal static unsafe void DestroyXg(google.xf.xg* a) {
	}
	internal static unsafe void FreeXePointer(google.xh* a, std.xe* p, ulong count) {
		free(p);
	}
	internal static unsafe void DestroyXh(google.xh* a) {
	}
	/// <summary>
	/// Runs ahqc on the object viewed as a String, then deletes it with size 96 only when flag bit
	/// 0 is set.
	/// </summary>
	internal static unsafe void* DeleteXe(std.xe* a, uint flags) {
		ahqc((MelsaRen.String*)a);
		if ((flags & 1u) != 0u) {
			delete(a, (ulong)96);
		}
		return a;
	}
	/// <summary>
	/// The same cleanup as DeleteXe, but the memory is never freed.
	/// </summary>
	internal static unsafe void ReleaseXe(std.xe* a) {
		ahqc((MelsaRen.String*)a);
	}
}
