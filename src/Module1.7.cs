/*
 * Connects native-layout data to managed code through four groups of helpers. The first group
 * sizes, resizes and frees raw element arrays through my_malloc, my_realloc and my_free. The
 * second wraps single slots whose first 8 bytes hold either a data address or a GCHandle; these
 * follow Init, then Get, Set or Assign, then Free, which releases the handle and zeroes the slot.
 * The third is small numeric helpers for signs, largest index and tolerance checks. The fourth
 * forwards native viewer callbacks to whatever managed Viewer aduq returns for the callback
 * object. Map helpers write their outcome into a caller-supplied result slot and return that same
 * pointer.
 */
using MelsaRen;
using exo;
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	/// <summary>
	/// Null is skipped, so callers can pass an empty buffer; any other pointer goes to my_free.
	/// </summary>
	internal static unsafe void FreeBtiBuffer(bti* p) {
		if (p != null) {
			my_free((void*)p);
		}
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool BtiTrait(bti* p) {
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TrueTraitBti() {
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool BwnTrait(bwn* self) {
		return true;
	}
	/// <summary>
	/// Releases by viewing the object as a ReferenceBase and passing it to aklg; ReleaseDrh,
	/// ReleaseDri and ReleaseNy follow the same pattern, while ReleaseNg uses anil instead.
	/// </summary>
	internal static unsafe void ReleaseNw(nw* self) {
		aklg((ReferenceBase*)self);
	}
	internal static unsafe void ReleaseDrh(MelsaRen.drh* self) {
		aklg((ReferenceBase*)self);
	}
	internal static unsafe void ReleaseDri(MelsaRen.dri* self) {
		aklg((ReferenceBase*)self);
	}
	/// <summary>
	/// Zero counts as non-negative, so the result is 1 for zero and any positive value and -1 only
	/// for negatives, since -(-1) is 1. Example: -7 gives -1, 0 gives 1.
	/// </summary>
	internal static unsafe int SignOfInt(int* val) {
		int sign = -1;
		if ( val[0] >= 0 ) {
			sign = -(-1);
		}
		return sign;
	}
	internal static unsafe mi* GetMiFromYa(std.ya* self) {
		return amww((mi*)self);
	}
	/// <summary>
	/// Hands self and the result of amwx(other) to akvl, then returns self so assignments can
	/// chain.
	/// </summary>
	internal static unsafe nx* AssignNx(nx* self, nx* other) {
		akvl((ReferenceBase*)self, (ReferenceBase*)amwx(other));
		return self;
	}
	/// <summary>
	/// Reads the first 8 bytes of each operand as a count and scales the right count by 1000000
	/// before subtracting. Example: left 5000000 and right 2 give 3000000. Self may alias _Left
	/// because both reads happen before the write.
	/// </summary>
	internal static unsafe std.chrono.qj* SubtractDuration(std.chrono.qj* self, std.chrono.qj* _Left, std.chrono.axb* _Right) {
		*(long*)self = (*(long*)_Left) - ( (*(long*)_Right) * 1000000L );
		return self;
	}
	/// <summary>
	/// Same scaling as SubtractDuration, but adding: left 1000 and right 3 give 3001000.
	/// </summary>
	internal static unsafe std.chrono.qj* AddDuration(std.chrono.qj* self, std.chrono.qj* _Left, std.chrono.axb* _Right) {
		*(long*)self = (*(long*)_Left) + ( (*(long*)_Right) * 1000000L );
		return self;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EuclideanMeshMetricTrait(EuclideanMeshMetric* _Arg) {
		return true;
	}
	/// <summary>
	/// The 16-byte block goes to amiq only when _Dealloc is set; otherwise nothing happens.
	/// </summary>
	internal static unsafe void DestroyDsj(std.dsj* self, [MarshalAs(UnmanagedType.U1)] bool _Dealloc) {
		if (_Dealloc) {
			amiq((void*)self, 16uL);
		}
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DrnTrait(MelsaRen.drn* self) {
		return false;
	}
	internal static unsafe void FreeCollisionMeshInfoBuffer(CollisionMeshInfo* p) {
		if (p != null) {
			my_free((void*)p);
		}
	}
	internal static unsafe std.drq* EmptyDrqBuffer() {
		return null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DrrTrait(MelsaRen.drr* self) {
		return false;
	}
	internal static unsafe void FreeDrqBuffer(std.drq* p) {
		if (p != null) {
			my_free((void*)p);
		}
	}
	internal static unsafe std.cvz* IdentityCvz(std.cvz* self) {
		return self;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FalseTraitCollisionMeshInfo() {
		return false;
	}
	internal static unsafe void FreeCollisionMeshInfo(CollisionMeshInfo* ptr) {
		my_free((void*)ptr);
	}
	internal static unsafe std.drq* DefaultDrqBuffer() {
		return null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FalseTraitDrq() {
		return false;
	}
	internal static unsafe void FreeDrq(std.drq* ptr) {
		my_free((void*)ptr);
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CollisionMeshInfoTrait(CollisionMeshInfo* p) {
		return false;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DrqTrait(std.drq* p) {
		return false;
	}
	/// <summary>
	/// A null pOld becomes a fresh allocation of nNewElems elements at 240 bytes each. An unchanged
	/// count returns pOld as is, without touching memory. Any other count goes to my_realloc, and
	/// callers keep the returned pointer. Example: resizing from 4 to 6 elements asks for 1440
	/// bytes.
	/// </summary>
	internal static unsafe CollisionMeshInfo* ReallocCollisionMeshInfoArray(CollisionMeshInfo* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
		if (pOld == null) {
			return (CollisionMeshInfo*)my_malloc(nNewElems * 240uL);
		}
		if ( nOldElems == nNewElems ) {
			return pOld;
		}
		return (CollisionMeshInfo*)my_realloc((void*)pOld, nNewElems * 240uL);
	}
	/// <summary>
	/// A zero count returns null without calling my_malloc; otherwise the request is nElems times
	/// 240 bytes, so 3 elements ask for 720.
	/// </summary>
	internal static unsafe CollisionMeshInfo* AllocCollisionMeshInfoArray(ulong nElems) {
		if (nElems == 0uL) {
			return null;
		}
		return (CollisionMeshInfo*)my_malloc(nElems * 240uL);
	}
	/// <summary>
	/// Same three cases as ReallocCollisionMeshInfoArray at 16 bytes per element: null pOld
	/// mallocs, equal counts return pOld, and anything else is my_realloc of nNewElems * 16.
	/// </summary>
	internal static unsafe ng* ReallocNgArray(ng* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
		if (pOld == null) {
			return (ng*)my_malloc(nNewElems * 16uL);
		}
		if ( nOldElems == nNewElems ) {
			return pOld;
		}
		return (ng*)my_realloc((void*)pOld, nNewElems * 16uL);
	}
	internal static unsafe ng* AllocNgArray(ulong nElems) {
		if (nElems == 0uL) {
			return null;
		}
		return (ng*)my_malloc(nElems * 16uL);
	}
	/// <summary>
	/// Unlike AllocCollisionMeshInfoArray, a zero count gets no special case and reaches my_malloc
	/// as 0 bytes.
	/// </summary>
	internal static unsafe CollisionMeshInfo* MallocCollisionMeshInfo(ulong nElems) {
		return (CollisionMeshInfo*)my_malloc(nElems * 240uL);
	}
	internal static unsafe CollisionMeshInfo* ReallocCollisionMeshInfo(CollisionMeshInfo* ptr, ulong nElems) {
		return (CollisionMeshInfo*)my_realloc((void*)ptr, nElems * 240uL);
	}
	internal static unsafe ng* MallocNg(ulong nElems) {
		return (ng*)my_malloc(nElems * 16uL);
	}
	internal static unsafe ng* ReallocNg(ng* ptr, ulong nElems) {
		return (ng*)my_realloc((void*)ptr, nElems * 16uL);
	}
	/// <summary>
	/// Drq arrays use 24 bytes per element, so 10 elements resize to 240 bytes; the null and
	/// equal-count cases match the other Realloc*Array helpers.
	/// </summary>
	internal static unsafe std.drq* ReallocDrqArray(std.drq* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
		if (pOld == null) {
			return (std.drq*)my_malloc(nNewElems * 24uL);
		}
		if ( nOldElems == nNewElems ) {
			return pOld;
		}
		return (std.drq*)my_realloc((void*)pOld, nNewElems * 24uL);
	}
	internal static unsafe std.drq* AllocDrqArray(ulong nElems) {
		if (nElems == 0uL) {
			return null;
		}
		return (std.drq*)my_malloc(nElems * 24uL);
	}
	internal static unsafe std.drq* MallocDrq(ulong nElems) {
		return (std.drq*)my_malloc(nElems * 24uL);
	}
	internal static unsafe std.drq* ReallocDrq(std.drq* ptr, ulong nElems) {
		return (std.drq*)my_realloc((void*)ptr, nElems * 24uL);
	}
	/// <summary>
	/// Placement form: returns _Where unchanged and allocates nothing, so construction runs on
	/// memory the caller already holds.
	/// </summary>
	internal static unsafe void* @new(ulong size, void* _Where, df.__clr_placement_new_t placement) {
		return _Where;
	}
	internal static unsafe void DestroyBxu(std.bxu* self) {
		adpr(self);
	}
	internal static unsafe void DestroyDei(std.dei* self) {
		adpr((std.bxu*)self);
	}
	internal static unsafe mi* RenderPointAsMi(MelsaRen.RenderPoint* self) {
		return (mi*)self;
	}
	internal static unsafe void ClearBitArray(MelsaRen.bvo* self, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) {
		adpz(self, freeAllMemoryNow);
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TrueTraitBvo() {
		return true;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool BvoTrait(MelsaRen.bvo* self) { return true; }
	/// <summary>
	/// The element size is 8 bytes, one pointer each, so nElems counts Object3D pointers rather
	/// than objects.
	/// </summary>
	internal static unsafe global::MelsaRen.Object3D** ReallocObject3DPointers(global::MelsaRen.Object3D** ptr, ulong nElems) {
		return (global::MelsaRen.Object3D**)my_realloc((void*)ptr, nElems * 8uL);
	}
	/// <summary>
	/// Same rules as the other Realloc*Array helpers at 8 bytes per pointer: null pOld mallocs, and
	/// equal counts return pOld.
	/// </summary>
	internal static unsafe global::MelsaRen.Object3D** ReallocObject3DPointerArray(global::MelsaRen.Object3D** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) {
		if (pOld == null) {
			return (global::MelsaRen.Object3D**)my_malloc(nNewElems * 8uL);
		}
		if ( nOldElems == nNewElems ) {
			return pOld;
		}
		return (global::MelsaRen.Object3D**)my_realloc((void*)pOld, nNewElems * 8uL);
	}
	internal static unsafe global::MelsaRen.Object3D** MallocObject3DPointers(ulong nElems) {
		return (global::MelsaRen.Object3D**)my_malloc(nElems * 8uL);
	}
	internal static unsafe global::MelsaRen.Object3D** AllocObject3DPointerArray(ulong nElems) {
		if (nElems == 0uL) {
			return null;
		}
		return (global::MelsaRen.Object3D**)my_malloc(nElems * 8uL);
	}
	internal static unsafe void FreeObject3DPointers(global::MelsaRen.Object3D** ptr) {
		my_free((void*)ptr);
	}
	internal static unsafe void FreeObject3DPointerArray(global::MelsaRen.Object3D** p) {
		if (p != null) {
			my_free((void*)p);
		}
	}
	internal static unsafe global::MelsaRen.Object3D** EmptyObject3DPointerArray() {
		return null;
	}
	internal static unsafe global::MelsaRen.Object3D** DefaultObject3DPointerArray() {
		return null;
	}
	/// <summary>
	/// Returns 1, -1 or 0. Zero and NaN both fail the two comparisons and fall through to 0.
	/// </summary>
	internal static unsafe float SignOfFloat(float* val) {
		float num;
		float num2 = *val;
		if ((double)num2 > 0.0) {
			num = 1f;
		} else {
			if ((double)num2 < 0.0) {
				num = -1f;
			}
			else {
				num = 0f;
			}
		}
		return num;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NgTrait(ng* p) {
		return false;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FalseTraitNg() { return false; }
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool BhrTrait(bhr* self) {
		return false;
	}
	internal static unsafe void FreeNg(ng* ptr) {
		my_free((void*)ptr);
	}
	internal static unsafe void FreeNgArray(ng* p) {
		if (p != null) {
			my_free((void*)p);
		}
	}
	internal static unsafe ng* AssignNg(ng* self, ng* TRef) {
		axcw((ReferenceBase*)self, (ReferenceBase*)TRef);
		return self;
	}
	/// <summary>
	/// Returns 0, 1 or 2 for the largest of u, v and w. Ties favour the earlier argument: when u
	/// equals v, the else branch compares u with w, and w wins only when it is strictly larger.
	/// Example: 1, 3, 2 gives 1, and 4, 4, 4 gives 0.
	/// </summary>
	internal static unsafe int IndexOfLargest(float* u, float* v, float* w) {
		float num = *u;
		float num2 = *v;
		if ((double)num < (double)num2) {
			if ((double)num2 < (double)(*w)) {
				return 2;
			}
			return 1;
		}
		else {
			if ((double)num < (double)(*w)) {
				return 2;
			}
			return 0;
		}
	}
	/// <summary>
	/// Applies the IndexOfLargest selection to absolute values, so sign does not matter. Example:
	/// -5, 2, 4 gives 0 because 5 is the largest magnitude.
	/// </summary>
	internal static unsafe int IndexOfLargestAbsolute(float* u, float* v, float* w) {
		float num2 = fabsf( *w);
		float num3 = fabsf( *v);
		float num4 = fabsf( *u);
		int result;
		if ((double)num4 < (double)num3) {
			if ((double)num3 < (double)num2) {
				result = 2;
			} else {
				result = 1;
			}
		} else if ((double)num4 < (double)num2) {
			result = 2;
		} else {
			result = 0;
		}
		return result;
	}
	/// <summary>
	/// The bound is the float 0.0001 widened to double. The difference is taken in float first, and
	/// the test is inclusive at both ends. Example: 1.00005 and 1.0 differ by about 0.00005, so the
	/// result is true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NearlyEqualFloat(float arg1, float arg2) {
		return ( -9.999999747378752E-05 <= (double)(arg1 - arg2) && (double)(arg1 - arg2) <= 9.999999747378752E-05 );
	}
	/// <summary>
	/// Compares the 8-byte counts at the start of each operand: equal yields jee, a smaller left
	/// yields jed, and anything else yields jec.
	/// </summary>
	internal static unsafe std.strong_ordering  CompareTimePoints(std.chrono.qj* _Left, std.chrono.qj* _Right) {
		std.strong_ordering strongOrdering;
		long num2 = (*(long*)_Left);
		long num3 = (*(long*)_Right);
		if (num2 == num3) {
			strongOrdering = jee;
		}
		else {
			if (num2 < num3) {
				strongOrdering = jed;
			}
			else {
				strongOrdering = jec;
			}
		}
		return strongOrdering;
	}
	internal static unsafe std.chrono.qf* VsAsQf(std.vs* self) { return (std.chrono.qf*)self; }
	internal static unsafe void ReleaseNy(ny* self) {
		aklg((ReferenceBase*)self);
	}
	internal static unsafe void DestroyDalsaza(dalsaza* self) {}
	internal static unsafe void DestroyRegistrationResult(MelsaRen.dsw.RegistrationResult* self) {}
	/// <summary>
	/// akom is applied to second before first, but adtx receives them as first then second, so the
	/// pair keeps the caller's order.
	/// </summary>
	internal static unsafe MelsaRen.dsw.CorrespondingCoordinates* AddCorrespondingCoordinates(std.dsx* list, mi* first, mi* second) {
		mi* value = akom(second);
		mi* value2 = akom(first);
		return adtx(list, value2, value);
	}
	/// <summary>
	/// The first 8 bytes of a dsy hold the data address; DoubleArrayAt adds index * 8 to it, so
	/// index 3 lands 24 bytes in.
	/// </summary>
	internal static unsafe double* DoubleArrayData(dsy* self) {
		return (double*)*(long*)self;
	}
	internal static unsafe double* DoubleArrayAt(dsy* self, long index) {
		return (double*)(index * 8L + *(long*)self);
	}
	internal static unsafe void FreeDoubleArray(dsy* self) {
		akmv(*(long*)self);
	}
	/// <summary>
	/// size * 8 is computed only when size is at most ulong.MaxValue / 8; larger values are clamped
	/// to ulong.MaxValue instead of wrapping. A negative size converts to a huge ulong and takes
	/// the clamped path. Example: size 10 requests 80 bytes. The result of akum is stored in the
	/// first 8 bytes, and FreeDoubleArray later passes it to akmv.
	/// </summary>
	internal static unsafe dsy* InitDoubleArray(dsy* self, int size) {
		ulong num2 = (ulong)size;
		ulong num;
		if (num2 <= 2305843009213693951uL) {
			num = num2 * 8uL;
		} else {
			num = ulong.MaxValue;
		}
		*(long*)self = (long)akum(num);
		return self;
	}
	/// <summary>
	/// The float layout mirrors the double one at 4 bytes per element, so index 5 is 20 bytes past
	/// the stored address.
	/// </summary>
	internal static unsafe float* FloatArrayData(ayh* self) {
		return (float*)*(long*)self;
	}
	internal static unsafe float* FloatArrayAt(ayh* self, long index) {
		return (float*)(index * 4L + *(long*)self);
	}
	internal static unsafe void FreeFloatArray(ayh* self) {
		akmv(*(long*)self);
	}
	/// <summary>
	/// Uses the same clamping as InitDoubleArray with a limit of ulong.MaxValue / 4; size 10
	/// requests 40 bytes.
	/// </summary>
	internal static unsafe ayh* InitFloatArray(ayh* self, int size) {
		ulong num2 = (ulong)size;
		ulong num;
		if (num2 <= 4611686018427387903uL) {
			num = num2 * 4uL;
		} else {
			num = ulong.MaxValue;
		}
		*(long*)self = (long)akum(num);
		return self;
	}
	internal static unsafe mu* MuArrayData(dsz* self) {
		return (mu*)*(long*)self;
	}
	/// <summary>
	/// Mu elements are 24 bytes apart, so index 2 sits 48 bytes past the stored address.
	/// </summary>
	internal static unsafe mu* MuArrayAt(dsz* self, long index) {
		return (mu*)(index * 24L + *(long*)self);
	}
	internal static unsafe void FreeMuArray(dsz* self) {
		akmv(*(long*)self);
	}
	/// <summary>
	/// Reads the slot's first 8 bytes as a value and passes it to anbu.
	/// </summary>
	internal static unsafe MelsaRen.dsw.CorrespondingCoordinates* FirstCorrespondingCoordinates(std.dsx* self) {
		return anbu(*(long*)self);
	}
	internal static unsafe void DestroyCorrespondingCoordinatesList(std.dsx* self) {
		adub(self);
	}
	internal static unsafe void DestroyNh(nh* self) {}
	internal static unsafe std.dtg* CorrespondingCoordinatesBegin(std.dsx* self) {
		return ance((std.dtd*)self);
	}
	internal static unsafe std.dtg* CorrespondingCoordinatesEnd(std.dsx* self) {
		return axdr((std.dtd*)self);
	}
	internal static unsafe void DestroyCorrespondingCoordinatesRange(std.dsx* self, MelsaRen.dsw.CorrespondingCoordinates* first, MelsaRen.dsw.CorrespondingCoordinates* last) {}
	internal static unsafe mu* IdentityMu(mu* self) { return self; }
	/// <summary>
	/// Inclusive at both ends, with epsilon supplied by the caller. A negative epsilon leaves no
	/// value that passes both tests, so the result is then always false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NearlyEqualDouble(double arg1, double arg2, double epsilon) {
		return - epsilon <= (arg1 - arg2) && (arg1 - arg2 ) <= epsilon;
	}
	/// <summary>
	/// The Viewer returned by aduq decides. When aduq yields null, the hotkey is allowed by
	/// returning true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsViewKeyboardHotkeyAllowed(global::VelneBex.MyIViewerCallbacks* callbacks, int key, int shift, int control) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			return viewer.intern_IsViewKeyboardHotkeyAllowed(key, shift, control);
		}
		return true;
	}
	/// <summary>
	/// Like the other void callbacks here, this does nothing when aduq yields no Viewer.
	/// </summary>
	internal static unsafe void OnDrawObjectsBefore(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.intern_MyIViewerCallbacks_OnDrawObjectsBefore();
		}
	}
	internal static unsafe void OnDrawObjectsAfter(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.intern_MyIViewerCallbacks_OnDrawObjectsAfter();
		}
	}
	internal static unsafe void OnDrawHudBefore(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.intern_MyIViewerCallbacks_OnDrawHudBefore();
		}
	}
	internal static unsafe void OnDrawHudAfter(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.intern_MyIViewerCallbacks_OnDrawHudAfter();
		}
	}
	/// <summary>
	/// Returns true when no Viewer is found, so drawing goes ahead by default; otherwise the
	/// viewer's answer is passed back.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool OnNativeViewerStartsDrawing(global::VelneBex.MyIViewerCallbacks* callbacks, [MarshalAs(UnmanagedType.U1)] bool updateInput, [MarshalAs(UnmanagedType.U1)] bool doFreeformingIfNeeded) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			return viewer.InvokeOnNativeViewerStartsDrawing(updateInput, doFreeformingIfNeeded);
		}
		return true;
	}
	internal static unsafe void OnViewerCameraChangedByUserInput(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.InvokeOnViewerCameraChangedByUserInput();
		}
	}
	internal static unsafe void OnViewerDrawingAfterInput(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.InvokeOnViewerDrawingAfterInput();
		}
	}
	/// <summary>
	/// The native RetVal is cast straight to the managed RetVal, so the two enums must keep
	/// matching numeric values.
	/// </summary>
	internal static unsafe void OnViewerDrawingAfterFreeform(global::VelneBex.MyIViewerCallbacks* callbacks, MelsaRen.RetVal rvFreeform) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.InvokeOnViewerDrawingAfterFreeform((global::VelneBex.RetVal)rvFreeform);
		}
	}
	internal static unsafe void OnViewerDrawingViewChanged(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.InvokeOnViewerDrawingViewChanged();
		}
	}
	internal static unsafe void OnViewerDrawingScreenMatrixChanged(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			viewer.InvokeOnViewerDrawingScreenMatrixChanged();
		}
	}
	/// <summary>
	/// IdleMode is cleared only when InvokeRequired is false, and this happens before the
	/// finished-drawing event is raised. When InvokeRequired is true, IdleMode is left as it was.
	/// </summary>
	internal static unsafe void OnNativeViewerFinishedDrawing(global::VelneBex.MyIViewerCallbacks* callbacks) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			if (!viewer.InvokeRequired && viewer.IdleMode) {
				viewer.IdleMode = false;
			}
			viewer.InvokeOnNativeViewerFinishedDrawing();
		}
	}
	/// <summary>
	/// The originating object is looked up only for a non-null pointer; otherwise handlers receive
	/// null for it. The native matrix is converted to a managed Matrix4 before the event is raised.
	/// </summary>
	internal static unsafe void OnViewerFreeformMovement(global::VelneBex.MyIViewerCallbacks* callbacks, Object3D* pObject, mk* transformationMatrix, Object3D* objThatWasOriginallyMovedByMouseIfDifferent) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			global::VelneBex.ViewerObject viewerObject;
			if (objThatWasOriginallyMovedByMouseIfDifferent == null) {
				viewerObject = null;
			} else {
				viewerObject = viewer.GetViewerObject(objThatWasOriginallyMovedByMouseIfDifferent);
			}
			global::VelneBex.Matrix4 transFormXformMxBeforeTemp = Matrix4FromNative(transformationMatrix);
			global::VelneBex.ViewerObject viewerObject2 = viewer.GetViewerObject(pObject);
			viewer.InvokeOnViewerFreeformMovement(viewerObject2, transFormXformMxBeforeTemp, viewerObject);
		}
	}
	/// <summary>
	/// Handlers set a managed bool by ref, starting from false, and the result is written back
	/// through cancelFreeform. That pointer must therefore be valid whenever a Viewer is found;
	/// with no Viewer it is left untouched.
	/// </summary>
	internal static unsafe void OnViewerFreeformMovementBegin(global::VelneBex.MyIViewerCallbacks* callbacks, Object3D* pObject, bool* cancelFreeform, Object3D* objThatWasOriginallyMovedByMouseIfDifferent) {
		global::VelneBex.Viewer viewer = aduq(callbacks);
		if (viewer != null) {
			global::VelneBex.ViewerObject viewerObject, viewerObject2;
			bool cancelFreeform2 = false;
			if (objThatWasOriginallyMovedByMouseIfDifferent == null) {
				viewerObject = null;
			} else {
				viewerObject = viewer.GetViewerObject(objThatWasOriginallyMovedByMouseIfDifferent);
			}
			viewerObject2 = viewer.GetViewerObject(pObject);
			viewer.InvokeOnViewerFreeformMovementBegin(viewerObject2, ref cancelFreeform2, viewerObject);
			*cancelFreeform = cancelFreeform2;
		}
	}
	/// <summary>
	/// Both alxk and axcs receive the same two addresses, first viewed as bmq and then as String,
	/// in that order.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.duc* AssignDuc(std.duc* self, std.duc* other) {
		alxk((global::std.bmq*)self, (global::std.bmq*)other);
		axcs((MelsaRen.String*)self, (MelsaRen.String*)other);
		return self;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.dud* AssignDud(std.dud* self, std.dud* other) {
		axcs((MelsaRen.String*)self, (MelsaRen.String*)other);
		return self;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.due* AssignDue(std.due* self, std.due* other) {
		ancp((global::exo.error.Level*)self, (global::exo.error.Level*)other);
		return self;
	}
	/// <summary>
	/// Only the String view is destroyed, via akkx.
	/// </summary>
	internal static unsafe void DestroyDuc(std.duc* self) {
		akkx((MelsaRen.String*)self);
	}
	internal static unsafe void DestroyDud(std.dud* self) {
		akkx((MelsaRen.String*)self);
	}
	internal static unsafe void DestroyDue(std.due* self) {
		ancq((global::exo.error.Level*)self);
	}
	/// <summary>
	/// A zero value is ignored; otherwise ynl runs on the object before its 8-byte block is
	/// deleted.
	/// </summary>
	internal static unsafe void DeleteYp(long p) {
		if (p != 0L) {
			ynl(p);
			delete(p, 8uL);
		}
	}
	/// <summary>
	/// ynl always runs, and the block is deleted only when bit 0 of flags is set: 1 deletes, while
	/// 0 and 2 do not. The pointer is returned either way.
	/// </summary>
	internal static unsafe void* DestroyYp(global::msclr.yp* self, uint flags) {
		ynl(self);
		if ( ( flags & 1U) != 0U ) {
			delete((void*)self, 8uL);
		}
		return (void*)self;
	}
	/// <summary>
	/// Builds a viewer object for the mesh on Viewer.ViewerWithInputFocus and reads caption as a
	/// null-terminated byte string. Diffuse and ambient both come from color, specular is gray and
	/// emissive is black. The object is marked as added only after every property is set.
	/// </summary>
	internal static unsafe void ShowDebugMesh(MeshDebuggingVisualizer* self, MelsaRen.IMesh* mesh, sbyte* caption, MelsaRen.ColorRGBA* color) {
		global::VelneBex.ViewerObject viewerObject = new global::VelneBex.ViewerObject(global::VelneBex.Viewer.ViewerWithInputFocus, mesh, true);
		viewerObject.NameShort = new string(caption);
		System.Drawing.Color color3, color2, color4;
		System.Drawing.Color colorRef = yst(color);
		viewerObject.ColorDiffuse = colorRef;
		color4 = yst(color);
		viewerObject.ColorAmbient = color4;
		color2 = global::System.Drawing.Color.Gray;
		viewerObject.ColorSpecular = color2;
		color3 = global::System.Drawing.Color.Black;
		viewerObject.ColorEmissive = color3;
		viewerObject.IsAddedToViewer = true;
	}
	/// <summary>
	/// Orders viewers by ViewerIdentifierBySetViewerNativeCallNumber, treating null as 0, and
	/// returns the difference. Example: 5 and 3 give 2, and null and 4 give -4.
	/// </summary>
	internal static int CompareViewers(global::VelneBex.Viewer first, global::VelneBex.Viewer second) {
		int viewerIdentifierBySetViewerNativeCallNumber;
		if (first == null) {
			viewerIdentifierBySetViewerNativeCallNumber = 0;
		} else {
			viewerIdentifierBySetViewerNativeCallNumber = first.ViewerIdentifierBySetViewerNativeCallNumber;
		}
		int viewerIdentifierBySetViewerNativeCallNumber2;
		if (second == null) {
			viewerIdentifierBySetViewerNativeCallNumber2 = 0;
		} else {
			viewerIdentifierBySetViewerNativeCallNumber2 = second.ViewerIdentifierBySetViewerNativeCallNumber;
		}
		return viewerIdentifierBySetViewerNativeCallNumber - viewerIdentifierBySetViewerNativeCallNumber2;
	}
	/// <summary>
	/// The slot holds a GCHandle as an integer, which is turned back into the handle. Casting its
	/// target to Exception throws InvalidCastException if the target has another type.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal static unsafe Exception GetExceptionHandleTarget(dun* self) {
		IntPtr intPtr = new IntPtr(*(long*)self);
		System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (Exception)gchandle.Target;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe dun* SetExceptionHandleTarget(dun* self, Exception t) {
		IntPtr intPtr = new IntPtr(*(long*)self);
		System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gchandle.Target = (object)t;
		return (dun*)self;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void FreeExceptionHandle(dun* self) {
		IntPtr intPtr = new IntPtr(*(long*)self);
		System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gchandle.Free();
		*(long*)self = 0L;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe dun* InitExceptionHandle(dun* self) {
		IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
		*(long*)self = (long)intPtr.ToPointer();
		return self;
	}
	internal static unsafe VelneBex_RunThreadBlock_Handler_Managed GetRunThreadBlockHandler(global::msclr.duo* self) {
		return aeah((global::dvu*)self);
	}
	internal static unsafe global::msclr.duo* AssignRunThreadBlockHandler(global::msclr.duo* self, VelneBex_RunThreadBlock_Handler_Managed _right) {
		aeco(self, _right);
		return self;
	}
	/// <summary>
	/// Stores a new normal GCHandle to the delegate, which keeps the delegate reachable for the
	/// garbage collector until the handle is freed.
	/// </summary>
	internal static unsafe global::msclr.duo* InitRunThreadBlockHandler(global::msclr.duo* self, VelneBex_RunThreadBlock_Handler_Managed _ptr) {
		IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr);
		*(long*)self = (long)intPtr.ToPointer();
		return (global::msclr.duo*)self;
	}
	internal static unsafe global::msclr.dup* AssignViewerObjectList(global::msclr.dup* self, global::System.Collections.Generic.List<global::VelneBex.ViewerObject> _right) {
		aecp(self, _right);
		return self;
	}
	/// <summary>
	/// Same handle pattern as InitRunThreadBlockHandler, applied to the list.
	/// </summary>
	internal static unsafe global::msclr.dup* InitViewerObjectList(global::msclr.dup* self, global::System.Collections.Generic.List<global::VelneBex.ViewerObject> _ptr) {
		IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr);
		*(long*)self = (long)intPtr.ToPointer();
		return (global::msclr.dup*)self;
	}
	internal static unsafe WeakReference GetWeakReference(global::msclr.yp* self) {
		return yoi((global::yw*)self);
	}
	[System.Security.SecuritySafeCritical]
	internal static unsafe global::VelneBex.Viewer GetViewerHandleTarget(global::dtz* self) {
		IntPtr intPtr = new IntPtr(*(long*)self);
		System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (global::VelneBex.Viewer)gchandle.Target;
	}
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeViewerHandle(global::dtz* self) {
		IntPtr intPtr = new IntPtr(*(long*)self);
		System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gchandle.Free();
		*(long*)self = 0L;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe global::dtz* InitViewerHandle(global::dtz* self, global::dtz* other) {
		IntPtr intPtr = new IntPtr(*(long*)other);
		IntPtr intPtr2 = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(((System.Runtime.InteropServices.GCHandle)intPtr).Target);
		*(long*)self = (long)intPtr2.ToPointer();
		return self;
	}
	/// <summary>
	/// Stores a fresh normal handle to t; FreeViewerHandle is the matching release.
	/// </summary>
	internal static unsafe global::dtz* InitViewerHandle(global::dtz* self, global::VelneBex.Viewer t) {
		IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
		*(long*)self = (long)intPtr.ToPointer();
		return self;
	}
	internal static unsafe void ReleaseNg(ng* self) {
		anil((ReferenceBase*)self);
	}
	/// <summary>
	/// Reads the slot's first 8 bytes directly as the Handler pointer.
	/// </summary>
	internal static unsafe global::exo.error.Handler* GetErrorHandler(global::std.dus* self) {
		return (global::exo.error.Handler*)(*(long*)self);
	}
	internal static unsafe global::std.dua* GetDua(global::std.dut* self) {
		return ands(*(long*)self);
	}
	internal static unsafe void DestroyDut(global::std.dut* self) {
		aeax(self);
	}
	internal static unsafe void DestroyIntNgMap(global::google.duu* map) {
		adzq((global::google.dvq*)map);
	}
	internal static unsafe void DestroyObject3DAkeMap(global::google.duv* map) {
		adyz((global::google.dvh*)map);
	}
	/// <summary>
	/// key and value pass through anex and andt before aebe, and the insertion outcome is written
	/// into the caller-provided result, which is returned.
	/// </summary>
	internal static unsafe global::std.dvd* InsertIntoIntNgMap(global::google.duu* map, global::std.dvd* result, int* key, ng* value) {
		int* ptr;
		ng* ptr2 = andt(value);
		ptr = anex(key);
		aebe((global::google.dvq*)map, result, ptr, ptr2);
		return result;
	}
	internal static unsafe global::std.dve* InsertIntoObject3DAkeMap(global::google.duv* map, global::std.dve* result, Object3D** key, global::MelsaRen.ake* value) {
		Object3D** _Val;
		global::MelsaRen.ake* ptr = andv(value);
		_Val = andu(key);
		aebf((global::google.dvh*)map, result, _Val, ptr);
		return result;
	}
	internal static unsafe void EraseFromObject3DAkeMap(global::google.duv* map, Object3D** key) {
		aebk((global::google.dvh*)map, (global::MelsaRen.Object3D**)key);
	}
	/// <summary>
	/// Writes the lookup outcome into result and returns the same pointer, as Object3DAkeMapEnd
	/// does for its own result.
	/// </summary>
	internal static unsafe global::google.dvf* FindInObject3DAkeMap(global::google.duv* map, global::google.dvf* result, Object3D** key) {
		aebh((global::google.dvh*)map, (global::google.dvf*)result, (global::MelsaRen.Object3D**)key);
		return result;
	}
	internal static unsafe global::google.dvf* Object3DAkeMapEnd(google.duv* map, global::google.dvf* result) {
		aebm((global::google.dvh*)map, (global::google.dvf*)result);
		return result;
	}
	internal static unsafe void DestroyDvl(google.dvl* self) {}
	internal static unsafe global::google.dvl* IdentityDvl(google.dvl* self) {
		return self;
	}
	/// <summary>
	/// it is passed by value, and the iterator produced by aebu lands in result.
	/// </summary>
	internal static unsafe global::google.dvo* EraseIteratorFromIntNgMap(global::google.duu* map, global::google.dvo* result, global::google.dty it) {
		aebu((global::google.dvq*)map, (global::google.dvo*)result, it);
		return result;
	}
	internal static unsafe void EraseFromIntNgMap(global::google.duu* map, int* key) {
		aeca((global::google.dvq*)map, key);
	}
	internal static unsafe global::google.dvo* FindInIntNgMap(google.duu* map, global::google.dvo* result, int* key) {
		aebv((global::google.dvq*)map, (global::google.dvo*)result, key);
		return result;
	}
	/// <summary>
	/// Clearing goes to aebx, while ResetIntNgMap below goes to aeby.
	/// </summary>
	internal static unsafe void ClearIntNgMap(google.duu* map) {
		aebx((global::google.dvq*)map);
	}
	internal static unsafe void ResetIntNgMap(google.duu* map) {
		aeby((global::google.dvq*)map);
	}
	internal static unsafe global::google.dvo* IntNgMapEnd(google.duu* map, global::google.dvo* result) {
		aecc((global::google.dvq*)map, (global::google.dvo*)result);
		return result;
	}
	internal static unsafe void DestroyDvs(google.dvs* self) {}
	internal static unsafe google.dvs* IdentityDvs(google.dvs* self) {
		return self;
	}
}
