/*
 * Provides the native-memory and native-object plumbing behind Module1's managed viewer. Typed
 * allocate, resize and free wrappers multiply an element count by a fixed byte size and call
 * my_malloc, my_realloc or my_free. Release and assign helpers reinterpret typed pointers as
 * ReferenceBase or MelsaRen.String and pass them to shared routines. Several helpers keep a
 * managed object alive through a GCHandle whose IntPtr is stored in the first eight bytes of a
 * native slot; these follow the order Alloc, then Get or Set, then Free. The Forward methods map a
 * native callback pointer to a managed Viewer through aafw and raise its events, falling back to
 * defaults when no viewer is found.
 */
using MelsaRen;
using VelneBex;
using std;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
internal partial class Module1
{
	/// <summary>
	/// Passes my_realloc a byte count of 16 per element, so 5 records ask for 80 bytes. The ulong
	/// product is unchecked, so a huge count wraps rather than throws.
	/// </summary>
	internal static unsafe IhRecord* ReallocVertexRecords(IhRecord* ptr, ulong nElems)
	{
		return (IhRecord*)my_realloc(ptr, nElems * 16uL);
	}

	/// <summary>
	/// Requests 72 bytes per face record, so 3 records ask for 216 bytes; a zero count is passed
	/// straight to my_malloc.
	/// </summary>
	internal static unsafe CbdRecord* AllocFaceRecords(ulong nElems)
	{
		return (CbdRecord*)my_malloc(nElems * 72uL);
	}

	/// <summary>
	/// Uses the same 72-byte stride as AllocFaceRecords, so a block from that method can be grown
	/// or shrunk here by element count.
	/// </summary>
	internal static unsafe CbdRecord* ReallocFaceRecords(CbdRecord* ptr, ulong nElems)
	{
		return (CbdRecord*)my_realloc(ptr, nElems * 72uL);
	}

	/// <summary>
	/// Requests 24 bytes per index record, so 4 records ask for 96 bytes.
	/// </summary>
	internal static unsafe BdnRecord* AllocIndexRecords(ulong nElems)
	{
		return (BdnRecord*)my_malloc(nElems * 24uL);
	}

	internal static unsafe BdnRecord* ReallocIndexRecords(BdnRecord* ptr, ulong nElems)
	{
		return (BdnRecord*)my_realloc(ptr, nElems * 24uL);
	}

	/// <summary>
	/// Ignores its argument and returns null for every input.
	/// </summary>
	internal static unsafe CbdRecord* ReturnNullFaceRecord(CbdRecord* bogus_to_detect_TData_including_polymorphic_cases)
	{
		return null;
	}

	/// <summary>
	/// Returns true without reading pPtr, so every face pointer, including null, counts as valid.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsFaceRecordValid(CbdRecord* pPtr)
	{
		return true;
	}

	/// <summary>
	/// Returns false for every vertex pointer, so any caller branching on it always takes the false
	/// path.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsVertexRecordValid(IhRecord* pPtr)
	{
		return false;
	}

	internal static void DoNothing()
	{
	}

	internal static unsafe BdnRecord* ReturnNullIndexRecord(BdnRecord* bogus_to_detect_TData_including_polymorphic_cases)
	{
		return null;
	}

	/// <summary>
	/// Like GetNullIndexRecord, this allocates nothing and hands back a null index pointer.
	/// </summary>
	internal static unsafe BdnRecord* CreateNullIndexRecord()
	{
		return null;
	}

	internal static unsafe BdnRecord* GetNullIndexRecord()
	{
		return null;
	}

	/// <summary>
	/// Calls my_free with no null check; FreeIndexRecordsIfNotNull is the variant that skips a null
	/// pointer.
	/// </summary>
	internal static unsafe void FreeIndexRecords(BdnRecord* ptr)
	{
		my_free(ptr);
	}

	/// <summary>
	/// Makes a null pointer a no-op, so callers can release a block that was never allocated.
	/// </summary>
	internal static unsafe void FreeIndexRecordsIfNotNull(BdnRecord* p)
	{
		if (p != null)
		{
			my_free(p);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIndexRecordValid(BdnRecord* pPtr)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnTrue3()
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAokValid(aok* a)
	{
		return true;
	}

	/// <summary>
	/// Allocates nothing and returns _Where unchanged, so the caller owns the storage. size is
	/// ignored, and the tag parameter only selects this overload among the PlacementNew versions.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong size, void* _Where, bd.__clr_placement_new_t placement)
	{
		return _Where;
	}

	/// <summary>
	/// Reinterprets the typed pointer as ReferenceBase so that one routine, ahpx, serves the
	/// ReleaseXReference helpers in this file.
	/// </summary>
	internal static unsafe void ReleaseIlReference(il* a)
	{
		ahpx((ReferenceBase*)a);
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, aj.__clr_placement_new_t placement)
	{
		return _Where;
	}

	internal static unsafe void ReleaseCbwReference(CbwHandle* a)
	{
		ahpx((ReferenceBase*)a);
	}

	internal static unsafe void ReleaseCbyReference(cby* a)
	{
		ahpx((ReferenceBase*)a);
	}

	internal static unsafe void ReleaseCbzReference(cbz* a)
	{
		ahpx((ReferenceBase*)a);
	}

	/// <summary>
	/// A pointer reinterpretation only; no data is converted or copied.
	/// </summary>
	internal static unsafe CoordBlock* CastToFaceRecord(sq* a)
	{
		return (CoordBlock*)a;
	}

	/// <summary>
	/// Calls aqtu with the target first and the source second, then returns the target so calls can
	/// be chained like an assignment.
	/// </summary>
	internal static unsafe im* AssignImReference(im* a, im* other)
	{
		aqtu((ReferenceBase*)a, (ReferenceBase*)other);
		return a;
	}

	internal static unsafe void FreeCollisionMeshInfoIfNotNull(CollisionMeshInfo* p)
	{
		if (p != null)
		{
			my_free(p);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCcfEmpty(ccf* a)
	{
		return false;
	}

	/// <summary>
	/// Takes one of three paths. A null pOld gets a fresh my_malloc of nNewElems * 240 bytes. Equal
	/// counts return pOld untouched. Otherwise my_realloc resizes it, so going from 4 to 6 elements
	/// requests 1440 bytes.
	/// </summary>
	internal static unsafe CollisionMeshInfo* ResizeCollisionMeshInfoArray(CollisionMeshInfo* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (CollisionMeshInfo*)my_malloc(nNewElems * 240uL);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (CollisionMeshInfo*)my_realloc(pOld, nNewElems * 240uL);
	}

	/// <summary>
	/// A zero count returns null without calling my_malloc, so 0 elements means no block; 2
	/// elements request 480 bytes.
	/// </summary>
	internal static unsafe CollisionMeshInfo* AllocCollisionMeshInfoArray(ulong nElems)
	{
		if (nElems == 0)
		{
			return null;
		}
		return (CollisionMeshInfo*)my_malloc(nElems * 240uL);
	}

	/// <summary>
	/// Follows the same three cases as ResizeCollisionMeshInfoArray with a 16-byte stride, so
	/// growing from 2 to 3 records requests 48 bytes.
	/// </summary>
	internal static unsafe HyRecord* ResizeHyArray(HyRecord* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (HyRecord*)my_malloc(nNewElems * 16uL);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (HyRecord*)my_realloc(pOld, nNewElems * 16uL);
	}

	/// <summary>
	/// A zero count yields null rather than a zero-byte allocation.
	/// </summary>
	internal static unsafe HyRecord* AllocHyArrayOrNull(ulong nElems)
	{
		if (nElems == 0)
		{
			return null;
		}
		return (HyRecord*)my_malloc(nElems * 16uL);
	}

	/// <summary>
	/// Returns 1 for zero and positive values and -1 for negatives: with val = 0 the code returns
	/// -(-1) = 1, and with val = -7 it returns -1.
	/// </summary>
	internal static int NegativeSignOfInt(int val)
	{
		int result = -1;
		if (val >= 0)
		{
			return -result;
		}
		return result;
	}

	internal static unsafe CollisionMeshInfo* IdentityCollisionMeshInfo(CollisionMeshInfo* _Arg)
	{
		return _Arg;
	}

	internal static unsafe CoordBlock* IdentityHc(CoordBlock* _Val)
	{
		return _Val;
	}

	internal static unsafe im* IdentityIm(im* _Arg)
	{
		return _Arg;
	}

	internal static unsafe bvz* IdentityBvz(bvz* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void FreeCollisionMeshInfo(CollisionMeshInfo* ptr)
	{
		my_free(ptr);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnFalse()
	{
		return false;
	}

	/// <summary>
	/// Unlike AllocCollisionMeshInfoArray, this has no zero check, so a zero count still reaches
	/// my_malloc.
	/// </summary>
	internal static unsafe CollisionMeshInfo* AllocCollisionMeshInfo(ulong nElems)
	{
		return (CollisionMeshInfo*)my_malloc(nElems * 240uL);
	}

	internal static unsafe CollisionMeshInfo* ReallocCollisionMeshInfo(CollisionMeshInfo* ptr, ulong nElems)
	{
		return (CollisionMeshInfo*)my_realloc(ptr, nElems * 240uL);
	}

	internal static unsafe HyRecord* AllocHy(ulong nElems)
	{
		return (HyRecord*)my_malloc(nElems * 16uL);
	}

	internal static unsafe HyRecord* ReallocHy(HyRecord* ptr, ulong nElems)
	{
		return (HyRecord*)my_realloc(ptr, nElems * 16uL);
	}

	internal static unsafe EuclideanMeshMetric* IdentityEuclideanMetric(EuclideanMeshMetric* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCollisionMeshInfoValid(CollisionMeshInfo* pPtr)
	{
		return false;
	}

	/// <summary>
	/// Releases the 16-byte object only when _Dealloc is true; otherwise the memory stays with the
	/// caller.
	/// </summary>
	internal static unsafe void DeleteCcpIfRequested(ccp* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
	{
		if (_Dealloc)
		{
			void* ptr = (void*)a;
			delete(ptr, 16uL);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsMetricValid(EuclideanMeshMetric* _Arg)
	{
		return true;
	}

	internal static unsafe EuclideanMeshMetric* IdentityMetricPointer(EuclideanMeshMetric* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Reads the eight bytes behind each CVertex** as a long pointer value and passes both, with
	/// the metric reinterpreted as IMeshMetric, to ajdh, which supplies the float result.
	/// </summary>
	internal static unsafe float ComputeMetricDistance(EuclideanMeshMetric* _Func, CVertex** first, CVertex** second)
	{
		return ajdh((IMeshMetric*)_Func, *(long*)first, *(long*)second);
	}

	internal static unsafe EuclideanMeshMetric* ReturnMetricPointer(EuclideanMeshMetric* _Arg)
	{
		return _Arg;
	}

	internal static unsafe bew* IdentityBew(bew* a)
	{
		return a;
	}

	/// <summary>
	/// Follows the same path as ComputeMetricDistance through ajdh.
	/// </summary>
	internal static unsafe float ComputeMetricDistanceAlt(EuclideanMeshMetric* _Obj, CVertex** first, CVertex** second)
	{
		return ajdh((IMeshMetric*)_Obj, *(long*)first, *(long*)second);
	}

	internal static unsafe EuclideanMeshMetric* ReturnMetricPointerAlt(EuclideanMeshMetric* _Arg)
	{
		return _Arg;
	}

	internal static unsafe CVertex** IdentityVertexPointer(CVertex** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ClearAox(aox* a)
	{
		aacy(a);
	}

	/// <summary>
	/// Reuses aacy by reinterpreting the bvz pointer as aox.
	/// </summary>
	internal static unsafe void ClearBvz(bvz* a)
	{
		aacy((aox*)a);
	}

	internal static unsafe CoordBlock* CastRenderPointToHc(RenderPoint* a)
	{
		return (CoordBlock*)a;
	}

	/// <summary>
	/// Passes freeAllMemoryNow through unchanged to aadg.
	/// </summary>
	internal static unsafe void ClearAnr(anr* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		aadg(a, freeAllMemoryNow);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReturnTrueStatic()
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAnrValid(anr* a)
	{
		return true;
	}

	/// <summary>
	/// Uses an 8-byte stride, one pointer per element, so 10 objects ask for 80 bytes.
	/// </summary>
	internal static unsafe Object3D** ReallocObject3DArray(Object3D** ptr, ulong nElems)
	{
		return (Object3D**)my_realloc(ptr, nElems * 8uL);
	}

	/// <summary>
	/// Uses the same three cases as the other Resize helpers: null gives malloc, an unchanged count
	/// gives the same pointer, anything else gives realloc.
	/// </summary>
	internal static unsafe Object3D** ResizeObject3DArray(Object3D** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return (Object3D**)my_malloc(nNewElems * 8uL);
		}
		if (nOldElems == nNewElems)
		{
			return pOld;
		}
		return (Object3D**)my_realloc(pOld, nNewElems * 8uL);
	}

	internal static unsafe Object3D** AllocObject3DArray(ulong nElems)
	{
		return (Object3D**)my_malloc(nElems * 8uL);
	}

	/// <summary>
	/// A zero count returns null; AllocObject3DArray above passes zero through to my_malloc.
	/// </summary>
	internal static unsafe Object3D** AllocObject3DArrayOrNull(ulong nElems)
	{
		if (nElems == 0)
		{
			return null;
		}
		return (Object3D**)my_malloc(nElems * 8uL);
	}

	internal static unsafe void FreeObject3DArray(Object3D** ptr)
	{
		my_free(ptr);
	}

	internal static unsafe void FreeObject3DArrayIfNotNull(Object3D** p)
	{
		if (p != null)
		{
			my_free(p);
		}
	}

	internal static unsafe Object3D** ReturnNullObject3DArray()
	{
		return null;
	}

	internal static unsafe Object3D** GetNullObject3DArray()
	{
		return null;
	}

	internal static unsafe Object3D** IdentityObject3DArray(Object3D** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns 1, -1 or 0. Both -0f and NaN fail both comparisons and fall through to 0.
	/// </summary>
	internal static float SignOfFloat(float val)
	{
		float result;
		if (val > 0f)
		{
			result = 1f;
		}
		else if (val < 0f)
		{
			result = -1f;
		}
		else
		{
			result = 0f;
		}
		return result;
	}

	/// <summary>
	/// Returns the pointer to the smaller value. On a tie the &gt;= test picks _Left: for 3 and 3
	/// it returns _Left, and for 5 and 2 it returns _Right.
	/// </summary>
	internal static unsafe int* MinIntPointer(int* _Left, int* _Right)
	{
		int* result;
		if (*_Right >= *_Left)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsHyValid(HyRecord* pPtr)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsAlwaysFalse()
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAgkValid(agk* ctx)
	{
		return false;
	}

	internal static unsafe void FreeHy(HyRecord* ptr)
	{
		my_free(ptr);
	}

	internal static unsafe void FreeHyIfNotNull(HyRecord* p)
	{
		if (p != null)
		{
			my_free(p);
		}
	}

	internal static unsafe HyRecord* AssignHy(HyRecord* a, HyRecord* TRef)
	{
		aiex((ReferenceBase*)a, (ReferenceBase*)TRef);
		return a;
	}

	/// <summary>
	/// Despite the name, this returns the index of the largest value. For (1,2,3) it returns 2, for
	/// (1,3,2) it returns 1, and for (3,1,2) it returns 0. When u equals v, the else branch
	/// compares u with w, so (5,5,1) gives 0.
	/// </summary>
	internal static unsafe int IndexOfMinimumFloat(float* u, float* v, float* w)
	{
		float num = *u;
		float num2 = *v;
		if ((double)num < (double)num2)
		{
			if ((double)num2 < (double)(*w))
			{
				return 2;
			}
			return 1;
		}
		if ((double)num < (double)(*w))
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Returns the index of the value with the largest magnitude; for (-4,2,3) the absolute values
	/// are 4, 2 and 3, so the result is 0. Ties keep the earlier index, because each test uses
	/// strict less-than.
	/// </summary>
	internal static unsafe int IndexOfMaxAbsFloat(float* u, float* v, float* w)
	{
		float num = *w;
		float num2 = (float)Math.Abs((double)num);
		float num3 = *v;
		float num4 = (float)Math.Abs((double)num3);
		float num5 = *u;
		float num6 = (float)Math.Abs((double)num5);
		int result;
		if ((double)num6 < (double)num4)
		{
			if ((double)num4 < (double)num2)
			{
				result = 2;
			}
			else
			{
				result = 1;
			}
		}
		else if ((double)num6 < (double)num2)
		{
			result = 2;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool isAlmostEqual(float f1, float f2)
	{
		// The difference is taken in double, narrowed to float and checked against ±0.0001
		// inclusive. So 1.00005 and 1.0 match while 1.0002 and 1.0 do not. A NaN difference,
		// including infinity minus infinity, fails the pattern and gives false.
		return (float)((double)f1 - (double)f2) is >= -0.0001f and <= 0.0001f;
	}

	internal static unsafe chrono.kk* CastToChronoPointer(qx* a)
	{
		return (chrono.kk*)a;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, ac.__clr_placement_new_t placement)
	{
		return _Where;
	}

	internal static unsafe void ReleaseIpReference(ip* a)
	{
		ahpx((ReferenceBase*)a);
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, dd.__clr_placement_new_t placement)
	{
		return _Where;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, cq.__clr_placement_new_t placement)
	{
		return _Where;
	}

	/// <summary>
	/// When aafw finds no viewer, the ?? default makes the hotkey allowed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ForwardKeyboardHotkeyAllowed(MyIViewerCallbacks* a, int key, int shift, int control)
	{
		return aafw(a)?.intern_IsViewKeyboardHotkeyAllowed(key, shift, control) ?? true;
	}

	/// <summary>
	/// Each Draw forward becomes a no-op when aafw returns null, so native drawing continues
	/// without a managed listener.
	/// </summary>
	internal static unsafe void ForwardDrawObjectsBefore(MyIViewerCallbacks* a)
	{
		aafw(a)?.intern_MyIViewerCallbacks_OnDrawObjectsBefore();
	}

	internal static unsafe void ForwardDrawObjectsAfter(MyIViewerCallbacks* a)
	{
		aafw(a)?.intern_MyIViewerCallbacks_OnDrawObjectsAfter();
	}

	internal static unsafe void ForwardDrawHudBefore(MyIViewerCallbacks* a)
	{
		aafw(a)?.intern_MyIViewerCallbacks_OnDrawHudBefore();
	}

	internal static unsafe void ForwardDrawHudAfter(MyIViewerCallbacks* a)
	{
		aafw(a)?.intern_MyIViewerCallbacks_OnDrawHudAfter();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ForwardViewerStartsDrawing(MyIViewerCallbacks* a, [MarshalAs(UnmanagedType.U1)] bool updateInput, [MarshalAs(UnmanagedType.U1)] bool doFreeformingIfNeeded)
	{
		// With no viewer the result defaults to true, as in the hotkey forward.
		return aafw(a)?.InvokeOnNativeViewerStartsDrawing(updateInput, doFreeformingIfNeeded) ?? true;
	}

	internal static unsafe void ForwardViewerCameraChanged(MyIViewerCallbacks* a)
	{
		aafw(a)?.InvokeOnViewerCameraChangedByUserInput();
	}

	internal static unsafe void ForwardViewerDrawingAfterInput(MyIViewerCallbacks* a)
	{
		aafw(a)?.InvokeOnViewerDrawingAfterInput();
	}

	internal static unsafe void ForwardViewerDrawingAfterFreeform(MyIViewerCallbacks* a, MelsaRen.RetVal rvFreeform)
	{
		// Converts between the two RetVal enums by integer value, so it depends on matching
		// members having equal numbers.
		aafw(a)?.InvokeOnViewerDrawingAfterFreeform((VelneBex.RetVal)(int)rvFreeform);
	}

	internal static unsafe void ForwardViewerDrawingViewChanged(MyIViewerCallbacks* a)
	{
		aafw(a)?.InvokeOnViewerDrawingViewChanged();
	}

	/// <summary>
	/// On the UI thread, where InvokeRequired is false, IdleMode is cleared before the
	/// finished-drawing event is raised, so handlers already see it off. Calls from other threads
	/// leave IdleMode unchanged and only raise the event.
	/// </summary>
	internal static unsafe void ForwardViewerFinishedDrawing(MyIViewerCallbacks* a)
	{
		Viewer viewer;
		if ((viewer = aafw(a)) != null)
		{
			if (!((Control)viewer).InvokeRequired && viewer.IdleMode)
			{
				viewer.IdleMode = false;
			}
			viewer.InvokeOnNativeViewerFinishedDrawing();
		}
	}

	internal static unsafe void ForwardViewerFreeformMovement(MyIViewerCallbacks* a, Object3D* pObject, EdgeRecord* transformationMatrix, Object3D* objThatWasOriginallyMovedByMouseIfDifferent)
	{
		// The is-pattern also excludes null. The originally moved object is looked up only when
		// its pointer is non-null; otherwise null is passed on. vll converts the native matrix
		// before the event fires.
		if (aafw(a) is Viewer viewer)
		{
			ViewerObject viewerObject = ((objThatWasOriginallyMovedByMouseIfDifferent != null) ? viewer.GetViewerObject(objThatWasOriginallyMovedByMouseIfDifferent) : null);
			Matrix4 transformationMatrix2 = vll(transformationMatrix);
			ViewerObject viewerObject2 = viewer.GetViewerObject(pObject);
			viewer.InvokeOnViewerFreeformMovement(viewerObject2, transformationMatrix2, viewerObject);
		}
	}

	internal static unsafe void ForwardViewerFreeformMovementBegin(MyIViewerCallbacks* a, Object3D* pObject, bool* cancelFreeform, Object3D* objThatWasOriginallyMovedByMouseIfDifferent)
	{
		if (aafw(a) is Viewer viewer)
		{
			ViewerObject viewerObjectCancedFreeform = ((objThatWasOriginallyMovedByMouseIfDifferent != null) ? viewer.GetViewerObject(objThatWasOriginallyMovedByMouseIfDifferent) : null);
			ViewerObject viewerObject = viewer.GetViewerObject(pObject);
			// The cancel flag starts false, and handlers may set it through the ref argument
			// before it is written back. With no viewer, *cancelFreeform is left as the caller set
			// it.
			bool flag = false;
			viewer.InvokeOnViewerFreeformMovementBegin(viewerObject, ref flag, viewerObjectCancedFreeform);
			*cancelFreeform = flag;
		}
	}

	[SpecialName]
	internal static unsafe cdd* AssignStringReference(cdd* a, cdd* other)
	{
		// Calls aqig with the target first, then returns the target for chaining.
		aqig((MelsaRen.String*)a, (MelsaRen.String*)other);
		return a;
	}

	[SpecialName]
	internal static unsafe cde* AssignStringReferenceAlt(cde* a, cde* other)
	{
		aqig((MelsaRen.String*)a, (MelsaRen.String*)other);
		return a;
	}

	internal static unsafe void ReleaseStringCdb(cdb* a)
	{
		// Each ReleaseStringX helper reinterprets its pointer as MelsaRen.String and hands it to
		// ahqc.
		ahqc((MelsaRen.String*)a);
	}

	internal static unsafe void ReleaseStringCdc(cdc* a)
	{
		ahqc((MelsaRen.String*)a);
	}

	internal static unsafe void ReleaseStringCdd(cdd* a)
	{
		ahqc((MelsaRen.String*)a);
	}

	internal static unsafe void ReleaseStringCde(cde* a)
	{
		ahqc((MelsaRen.String*)a);
	}

	internal static unsafe void ReleaseNativeHandle(long p)
	{
		// A zero handle is skipped entirely. Otherwise vtd runs before the 8-byte delete, so the
		// object is processed while its memory is still valid.
		if (p != 0)
		{
			vtd(p);
			delete(p, 8uL);
		}
	}

	internal static unsafe void* ReleaseNativeObject(msclr.th* a, uint flags)
	{
		vtd(a);
		// vtd always runs, but memory is freed only when bit 0 of flags is set: flags 3 deletes,
		// while flags 2 does not. The original pointer value is returned either way.
		if ((flags & 1) != 0)
		{
			delete((void*)a, 8uL);
		}
		return a;
	}

	internal static unsafe void AddMeshDebugViewerObject(MeshDebuggingVisualizer* a, IMesh* mesh, sbyte* caption, ColorRGBA* color)
	{
		// Binds the object to whichever viewer currently has input focus. The caption is converted
		// with new string(sbyte*), and the same color is used for both diffuse and ambient.
		ViewerObject viewerObject = new ViewerObject(Viewer.ViewerWithInputFocus, mesh, true);
		viewerObject.NameShort = new string(caption);
		viewerObject.ColorDiffuse = vpo(color);
		viewerObject.ColorAmbient = vpo(color);
		viewerObject.ColorSpecular = System.Drawing.Color.Gray;
		viewerObject.ColorEmissive = System.Drawing.Color.Black;
		// Setting IsAddedToViewer is the step that places the new object in that viewer.
		viewerObject.IsAddedToViewer = true;
	}

	internal static unsafe exo.error.Handler* GetErrorHandler(cdh* a)
	{
		// Treats the first eight bytes of the slot as the handler pointer.
		return (exo.error.Handler*)(*(long*)a);
	}

	[SecuritySafeCritical]
	internal static unsafe Exception GetExceptionFromHandle(cdj* a)
	{
		// The slot's first eight bytes hold a GCHandle as an IntPtr. If the slot was zeroed by
		// FreeExceptionHandle, the conversion throws InvalidOperationException.
		GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
		return (Exception)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe cdj* SetExceptionInHandle(cdj* a, Exception t)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
		// Replaces the target of the existing handle instead of allocating one, so
		// AllocExceptionHandle must have filled the slot first.
		handle.Target = t;
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeExceptionHandle(cdj* a)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
		// The slot is zeroed after Free so a later read finds 0 instead of a dangling handle
		// value.
		handle.Free();
		*(long*)a = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe cdj* AllocExceptionHandle(cdj* a)
	{
		*(long*)a = (long)(IntPtr)GCHandle.Alloc(null);
		return a;
	}

	internal static unsafe VelneBex_RunThreadBlock_Handler_Managed GetRunThreadHandler(msclr.cdk* a)
	{
		// Reinterprets the cdk slot as ced so the GCHandle read is shared with
		// GetRunThreadHandlerFromPtr.
		return GetRunThreadHandlerFromPtr((ced*)a);
	}

	internal static unsafe msclr.cdk* AssignRunThreadHandler(msclr.cdk* a, VelneBex_RunThreadBlock_Handler_Managed _right)
	{
		ReplaceHandlerTarget(a, _right);
		return a;
	}

	internal static unsafe msclr.cdk* AllocRunThreadHandle(msclr.cdk* a, VelneBex_RunThreadBlock_Handler_Managed _ptr)
	{
		*(long*)a = (long)(IntPtr)GCHandle.Alloc(_ptr);
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Viewer GetViewerFromHandle(cda* a)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
		return (Viewer)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeViewerHandle(cda* a)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
		handle.Free();
		*(long*)a = 0L;
	}

	[SpecialName]
	internal static unsafe cda* CopyViewerHandle(cda* a, cda* r)
	{
		GCHandle source = (GCHandle)new IntPtr(*(long*)r);
		*(long*)a = (long)(IntPtr)GCHandle.Alloc(source.Target);
		return a;
	}

	internal static unsafe cda* AllocViewerHandle(cda* a, Viewer t)
	{
		*(long*)a = (long)(IntPtr)GCHandle.Alloc(t);
		return a;
	}

	internal static unsafe msclr.cdl* AssignViewerObjectList(msclr.cdl* a, List<ViewerObject> _right)
	{
		ReplaceViewerList(a, _right);
		return a;
	}

	internal static unsafe msclr.cdl* AllocViewerObjectListHandle(msclr.cdl* a, List<ViewerObject> _ptr)
	{
		*(long*)a = (long)(IntPtr)GCHandle.Alloc(_ptr);
		return a;
	}

	internal static unsafe WeakReference GetWeakReferenceFromNative(msclr.th* a)
	{
		return GetWeakTarget((NativeHandle*)a);
	}

	internal static unsafe void ReleaseHyReference(HyRecord* a)
	{
		// Passes the record to ajko as a ReferenceBase, unlike the ReleaseXReference helpers,
		// which use ahpx.
		ajko((ReferenceBase*)a);
	}

	internal static unsafe cdb* GetCdbFromCdm(cdm* a)
	{
		// Reads the first eight bytes of the cdm as a cdb pointer.
		return (cdb*)(*(long*)a);
	}

	internal static unsafe void ReleaseCdm(cdm* a)
	{
		aalj(a);
	}

	internal static unsafe void ReleaseGoogleCdn(google.cdn* a)
	{
		// Reinterprets the map pointer as google.cdx before calling aajz; the other google.cdn
		// helpers use the same cast.
		aajz((google.cdx*)a);
	}

	internal static unsafe void ReleaseGoogleCdo(google.cdo* a)
	{
		aakm((google.ceb*)a);
	}

	internal static unsafe void InsertObject3DKey(google.cdn* a, Object3D** key)
	{
		aalz((google.cdx*)a, key);
	}

	internal static unsafe google.cdr* FindInMapByObject3DKey(google.cdn* a, google.cdr* b, Object3D** key)
	{
		// b is an output slot that aalw fills; returning it lets the caller use the result
		// directly.
		aalw((google.cdx*)a, b, key);
		return b;
	}

	internal static unsafe google.cdr* AssignGoogleCdr(google.cdn* a, google.cdr* b)
	{
		aamb((google.cdx*)a, b);
		return b;
	}

	internal static unsafe void DoNothingCdv(google.cdv* a)
	{
	}

	internal static unsafe google.cdv* IdentityCdv(google.cdv* a)
	{
		return a;
	}

	internal static unsafe google.cdp* FindInMapByIterator(google.cdo* a, google.cdp* b, google.ccz it)
	{
		// Uses the same output-slot pattern: aamh writes into b, which is then returned.
		aamh((google.ceb*)a, b, it);
		return b;
	}

	internal static unsafe void EraseByIntKey(google.cdo* a, int* key)
	{
		aamn((google.ceb*)a, key);
	}

	internal static unsafe google.cdp* FindByIntKey(google.cdo* a, google.cdp* b, int* key)
	{
		aami((google.ceb*)a, b, key);
		return b;
	}

	internal static unsafe void ClearMapCdo(google.cdo* a)
	{
		aamk((google.ceb*)a);
	}

	internal static unsafe void DestroyMapCdo(google.cdo* a)
	{
		aaml((google.ceb*)a);
	}

	internal static unsafe google.cdp* EraseByIterator(google.cdo* a, google.cdp* b)
	{
		// The result of aamp is written into b, which is then returned.
		aamp((google.ceb*)a, b);
		return b;
	}

	internal static unsafe void DoNothingCdz(google.cdz* a)
	{
	}

	internal static unsafe google.cdz* IdentityCdz(google.cdz* a)
	{
		return a;
	}

	internal static unsafe void ClearCdi(MelsaRen.cdi* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow)
	{
		// Passes freeAllMemoryNow through unchanged to aaks.
		aaks(a, freeAllMemoryNow);
	}

	[SecuritySafeCritical]
	internal static unsafe VelneBex_RunThreadBlock_Handler_Managed GetRunThreadHandlerFromPtr(ced* a)
	{
		// Reads the run-thread handler back from the slot's GCHandle; a zeroed slot throws
		// InvalidOperationException here.
		GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
		return (VelneBex_RunThreadBlock_Handler_Managed)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeRunThreadHandle(ced* a)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
		// Zeroes the slot after freeing so the handle value cannot be reused.
		handle.Free();
		*(long*)a = 0L;
	}

	internal static unsafe ced* AllocRunThreadHandleFromValue(ced* a, VelneBex_RunThreadBlock_Handler_Managed t)
	{
		*(long*)a = (long)(IntPtr)GCHandle.Alloc(t);
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasRunThreadHandler(msclr.cdk* a)
	{
		// Returns false only when the live handle's target is null; a zeroed slot throws from the
		// getter instead of returning false.
		return GetRunThreadHandlerFromPtr((ced*)a) != null;
	}

	internal static unsafe msclr.cdk* AssignRunThreadHandlerAlt(msclr.cdk* a, VelneBex_RunThreadBlock_Handler_Managed _right)
	{
		ReplaceHandlerTarget(a, _right);
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe List<ViewerObject> GetViewerObjectList(cee* a)
	{
		// Uses the same slot read as the other getters, cast to List<ViewerObject>.
		GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
		return (List<ViewerObject>)handle.Target;
	}
}
