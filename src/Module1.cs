/*
 * Holds small numeric helpers: a clamp, squaring, linear interpolation, a four-point cubic curve,
 * degree/radian conversion and tolerance-band tests. It also holds typed wrappers over my_malloc,
 * my_realloc and my_free for arrays of 8-byte pointers and 16-byte elements, plus glue that links
 * native structs to managed objects. The glue keeps a GCHandle's IntPtr in the first 8 bytes of a
 * native slot: allocators write it, readers rebuild the handle to reach its target, and freers
 * release and zero it, so a slot must be written before it is read or freed. Camera callback stubs
 * resolve a ViewerCamera and forward events to it, and several methods taking a uint flags
 * argument clean up and then free fixed-size storage only when bit 0 is set. Many methods only
 * reinterpret one pointer type as another, relying on both layouts starting at the same address.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using VelneBex;

internal partial class Module1 {
    /// <summary>
    /// True when akkp(f) holds or f lies strictly outside [akko(), akkn()]; a value equal to either
    /// bound counts as inside. akkp is tested first, so when it holds the bound calls are skipped.
    /// </summary>
    internal static bool yih(double f) {
        return akkp(f) || f > akkn() || f < akko();
    }

    /// <summary>
    /// Returns the same upper bound that yih, yik and yin compare against.
    /// </summary>
    internal static double yij() {
        return akkn();
    }

    /// <summary>
    /// Strict comparison: f equal to akkn() returns false.
    /// </summary>
    internal static bool yik(double f) {
        return f > akkn();
    }

    internal static double yil() {
        return akko();
    }

    internal static bool yim(double f) {
        return f < akko();
    }

    /// <summary>
    /// Same as yih without the akkp test; a NaN f fails both comparisons and returns false.
    /// </summary>
    internal static bool yin(double f) {
        return f > akkn() || f < akko();
    }

    internal static bool yio(double f) {
        return akkp(f);
    }

    /// <summary>
    /// Stores the label's numeric value in the first 4 bytes of self and returns self so calls can
    /// be chained; the rest of the struct is untouched.
    /// </summary>
    internal static unsafe MelsaRen.FeatureLabel* yip(MelsaRen.FeatureLabel* self, MelsaRen.FeatureLabel.__intern_EFeatureLabel label) {
        *(int*)self = (int)label;
        return self;
    }

    /// <summary>
    /// Passes self to aklg through its ReferenceBase view; yjx and yli do the same for their own
    /// types.
    /// </summary>
    internal static unsafe void yit(MelsaRen.ng* self) {
        aklg((MelsaRen.ReferenceBase*)self);
    }

    internal static double yiu(double v) {
        return Math.Abs(v);
    }

    internal static double yiv(double x) {
        return Math.Sqrt(x);
    }

    /// <summary>
    /// Clamps *val to [*min, *max], with the int bounds widened to double. The lower bound is
    /// tested first, so if min &gt; max, min wins for low values: with min 5 and max 2, value 3
    /// gives 5 and value 7 gives 2. A NaN value fails both tests and comes back unchanged.
    /// </summary>
    internal static unsafe double yiw(double* val, int* min, int* max) {
        double d;
        double lower = (double)*min;
        double value = *val;
        if (value < lower) {
            d = lower;
        }
        else {
            double upper = (double)*max;
            double bounded;
            if (value > upper) {
                bounded = upper;
            }
            else {
                bounded = value;
            }
            d = bounded;
        }
        return d;
    }

    /// <summary>
    /// Squares *x; 3 gives 9 and -3 also gives 9.
    /// </summary>
    internal static unsafe double yix(double* x) {
        double value = *x;
        return value * value;
    }

    /// <summary>
    /// Linear interpolation written as p0(1 - t) + p1 t: t = 0 gives p0 and t = 1 gives p1. With t
    /// = 0.25, p0 = 0 and p1 = 4 the result is 1. A t outside [0, 1] extrapolates instead of
    /// clamping.
    /// </summary>
    internal static Vec3 yiy(float t, Vec3 p0, Vec3 p1) {
        double weight = (double)t;
        Vec3 lhs = p0 * (1.0 - weight);
        return p1 * weight + lhs;
    }

    /// <summary>
    /// Computes in double and rounds to float once, at the end.
    /// </summary>
    internal static float yiy(float t, float p0, float p1) {
        return (float)((1.0 - (double)t) * (double)p0 + (double)t * (double)p1);
    }

    internal static double yiy(double t, double p0, double p1) {
        return (1.0 - t) * p0 + t * p1;
    }

    /// <summary>
    /// Evaluates a uniform Catmull-Rom segment: 0.5 * (2P1 + (P2 - P0)t + (2P0 - 5P1 + 4P2 - P3)t²
    /// + (3P1 - 3P2 + P3 - P0)t³). At t = 0 the terms reduce to P1, and at t = 1 they reduce to P2.
    /// P0 and P3 only shape the tangents at those two ends.
    /// </summary>
    internal static unsafe Vec3 yjb(float t, Vec3* P0, Vec3* P1, Vec3* P2, Vec3* P3) {
        double d = (double)t;
        Vec3 lhs = *P2 * 3.0;
        // lhs2 is the cubic coefficient 3P1 - 3P2 + P3 - P0.
        Vec3 lhs2 = *P1 * 3.0 - lhs + *P3 - *P0;
        Vec3 result = (*P1 * 2.0 + (*P2 - *P0) * d + (*P0 * 2.0 - *P1 * 5.0 + *P2 * 4.0 - *P3) * d * d + lhs2 * d * d * d) * 0.5;
        return result;
    }

    internal static unsafe void yji(MelsaRen.mk* self) {
    }

    /// <summary>
    /// Degrees to radians: 90 gives about 1.5708 and 180 gives pi.
    /// </summary>
    internal static double yjk(double degrees) {
        return degrees / 180.0 * 3.141592653589793;
    }

    /// <summary>
    /// Inverse of yjk: pi gives 180 and 1 gives about 57.2958.
    /// </summary>
    internal static double yjl(double rad) {
        return rad * 180.0 / 3.141592653589793;
    }

    /// <summary>
    /// Placement form: returns the caller's storage as given, allocates nothing, and ignores size
    /// and tag.
    /// </summary>
    internal static unsafe void* @new(ulong size, void* _Where, dp.__clr_placement_new_t tag) {
        return _Where;
    }

    internal static unsafe void yjx(MelsaRen.nl* self) {
        aklg((MelsaRen.ReferenceBase*)self);
    }

    /// <summary>
    /// Inclusive band around zero: both -DoublePrecisionTolerance() and DoublePrecisionTolerance() pass. A NaN argument fails both
    /// comparisons and returns false.
    /// </summary>
    internal static bool ykb(double arg) {
        double limit = DoublePrecisionTolerance();
        return arg >= -limit && arg <= limit;
    }

    /// <summary>
    /// Same inclusive band as ykb but with a caller-chosen epsilon. With epsilon 0.01, both -0.01
    /// and 0.01 pass but 0.0101 fails. A negative epsilon leaves the band empty, because -epsilon
    /// then exceeds epsilon.
    /// </summary>
    internal static bool ykh(double arg, double epsilon) {
        return arg >= -epsilon && arg <= epsilon;
    }

    internal static unsafe DentalConstruction.AngleEditObject** ykq() {
        return null;
    }

    internal static unsafe bool ykr(MelsaRen.xe* self) {
        return true;
    }

    /// <summary>
    /// A null pointer is accepted and skipped; ykv below hands its pointer to my_free without this
    /// test.
    /// </summary>
    internal static unsafe void yks(DentalConstruction.AngleEditObject** p) {
        if ((IntPtr)p != IntPtr.Zero) {
            my_free((void*)p);
        }
    }

    internal static unsafe DentalConstruction.AngleEditObject** ykt() {
        return null;
    }

    internal static bool yku() {
        return true;
    }

    internal static unsafe void ykv(DentalConstruction.AngleEditObject** ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Resizes an array of 8-byte pointers. A null pOld allocates nNewElems * 8 bytes, a changed
    /// count reallocates (3 to 5 elements asks my_realloc for 40 bytes), and an unchanged count
    /// returns pOld as is. After reallocation the returned pointer can differ from pOld, so callers
    /// must adopt the result.
    /// </summary>
    internal static unsafe DentalConstruction.AngleEditObject** ykw(DentalConstruction.AngleEditObject** pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        DentalConstruction.AngleEditObject** result;
        if (pOld == null) {
            result = (DentalConstruction.AngleEditObject**)my_malloc(nNewElems * 8uL);
        }
        else {
            if (nOldElems != nNewElems) {
                result = (DentalConstruction.AngleEditObject**)my_realloc((void*)pOld, nNewElems * 8uL);
            }
            else {
                result = pOld;
            }
        }
        return result;
    }

    /// <summary>
    /// A count of zero returns null without calling my_malloc; otherwise nElems * 8 bytes are
    /// requested.
    /// </summary>
    internal static unsafe DentalConstruction.AngleEditObject** ykx(ulong nElems) {
        DentalConstruction.AngleEditObject** result;
        if (nElems == 0uL) {
            result = null;
        }
        else {
            result = (DentalConstruction.AngleEditObject**)my_malloc(nElems * 8uL);
        }
        return result;
    }

    /// <summary>
    /// Unlike ykx, this has no zero test, so a count of 0 still reaches my_malloc as a 0-byte
    /// request.
    /// </summary>
    internal static unsafe DentalConstruction.AngleEditObject** yky(ulong nElems) {
        return (DentalConstruction.AngleEditObject**)my_malloc(nElems * 8uL);
    }

    internal static unsafe DentalConstruction.AngleEditObject** ykz(DentalConstruction.AngleEditObject** ptr, ulong nElems) {
        return (DentalConstruction.AngleEditObject**)my_realloc((void*)ptr, nElems * 8uL);
    }

    internal static unsafe void* yla(void* bogus_to_detect_TData_including_polymorphic_cases) {
        return null;
    }

    /// <summary>
    /// Float counterpart of yjk. Pi is written at float precision and the result is rounded to
    /// float, so it can differ from yjk in the last digits.
    /// </summary>
    internal static float ylb(float degrees) {
        return (float)((double)degrees / 180.0 * 3.1415927410125732);
    }

    internal static unsafe void yli(MelsaRen.nd* self) {
        aklg((MelsaRen.ReferenceBase*)self);
    }

    /// <summary>
    /// Resets result with aknw before ylj writes into it, then returns result. All three structs
    /// are passed as raw float arrays, so ylj depends on their float layout; ylm follows the same
    /// order with yll.
    /// </summary>
    internal static unsafe MelsaRen.mi* ylk(MelsaRen.mk* self, MelsaRen.mi* result, MelsaRen.mi* u) {
        Module1.aknw(result);
        Module1.ylj((float*)self, (float*)u, (float*)result);
        return result;
    }

    internal static unsafe MelsaRen.mi* ylm(MelsaRen.mk* self, MelsaRen.mi* result, MelsaRen.mi* u) {
        Module1.aknw(result);
        Module1.yll((float*)self, (float*)u, (float*)result);
        return result;
    }

    /// <summary>
    /// ylo and ylp call yln with the same arguments in the same order, so they give the same output
    /// for the same inputs.
    /// </summary>
    internal static unsafe MelsaRen.mi* ylo(MelsaRen.mk* self, MelsaRen.mi* result, MelsaRen.mi* u) {
        Module1.aknw(result);
        Module1.yln((float*)self, (float*)u, (float*)result);
        return result;
    }

    internal static unsafe MelsaRen.mi* ylp(MelsaRen.mk* self, MelsaRen.mi* result, MelsaRen.mi* v) {
        Module1.aknw(result);
        Module1.yln((float*)self, (float*)v, (float*)result);
        return result;
    }

    /// <summary>
    /// Reinterprets the Ray as an mi, so the caller sees the Ray's leading fields.
    /// </summary>
    internal static unsafe MelsaRen.mi* ylr(MelsaRen.Ray* self) {
        return (MelsaRen.mi*)self;
    }

    /// <summary>
    /// Resolves the managed camera behind the native callback object through ylx; if none is found,
    /// the event is dropped. The view mode is converted by its numeric value, so the two ViewMode
    /// enums must keep matching numbers.
    /// </summary>
    internal static unsafe void ylu(VelneBex.CameraUtils.CameraObjectCallbacks* self, MelsaRen.CameraObject.ViewMode newMode) {
        ViewerCamera viewerCamera = Module1.ylx(self);
        if (viewerCamera != null) {
            viewerCamera.InvokeOnViewModeChanged((ViewerCamera.ViewMode)newMode);
        }
    }

    /// <summary>
    /// Uses the same lookup-then-forward pattern as ylu, here for a perspective or field-of-view
    /// change.
    /// </summary>
    internal static unsafe void ylv(VelneBex.CameraUtils.CameraObjectCallbacks* self, bool perspectiveProjectionEnabled, float fov) {
        ViewerCamera viewerCamera = Module1.ylx(self);
        if (viewerCamera != null) {
            viewerCamera.InvokeOnViewerPerspectiveChanged(perspectiveProjectionEnabled, fov);
        }
    }

    /// <summary>
    /// Uses the same pattern for a change of the user lock on view-mode switching.
    /// </summary>
    internal static unsafe void ylw(VelneBex.CameraUtils.CameraObjectCallbacks* self, bool lockEnabled) {
        ViewerCamera viewerCamera = Module1.ylx(self);
        if (viewerCamera != null) {
            viewerCamera.InvokOnViewModeChangeByUserLockChangede(lockEnabled);
        }
    }

    internal static unsafe void yma(std.xu* self) {
    }

    internal static unsafe void ymb(std.xv* self) {
    }

    internal static unsafe void ymc(std.xw* self) {
    }

    internal static unsafe void ymd(std.xx* self) {
    }

    internal static unsafe void yme(std.xy* self) {
    }

    internal static unsafe void ymf(std.xz* self) {
    }

    /// <summary>
    /// Forwards to ymh with both operands seen as xv and returns self, the shape of an assignment
    /// operator. awrw and ymm do the same through awrx and ymn.
    /// </summary>
    internal static unsafe std.xu* ymg(std.xu* self, std.xu* other) {
        Module1.ymh((std.xv*)self, (std.xv*)other);
        return self;
    }

    internal static unsafe std.yd* awrw(std.yd* self, std.yd* other) {
        Module1.awrx((std.ye*)self, (std.ye*)other);
        return self;
    }

    [SpecialName]
    internal static unsafe std.yd* ymm(std.yd* self, std.yd* other) {
        Module1.ymn((std.ye*)self, (std.ye*)other);
        return self;
    }

    /// <summary>
    /// Runs the akpk cleanup, then frees the 8-byte object only if bit 0 of flags is set; other
    /// bits are ignored. Self is returned either way, but after freeing it must not be
    /// dereferenced.
    /// </summary>
    internal static unsafe void* ymt(MelsaRen.CameraUtils.ViewModeChangeByUserLock* self, uint flags) {
        Module1.akpk(self);
        if ((flags & 1U) != 0U) {
            Module1.delete((void*)self, 8uL);
        }
        return (void*)self;
    }

    /// <summary>
    /// Same pattern as ymt, with akpi as the cleanup and 104 bytes of storage.
    /// </summary>
    internal static unsafe void* ymu(MelsaRen.CameraUtils.TemporaryViewSetupGuard* self, uint flags) {
        Module1.akpi(self);
        if ((flags & 1U) != 0U) {
            Module1.delete((void*)self, 104uL);
        }
        return (void*)self;
    }

    /// <summary>
    /// Converts _Right through akoo and assigns the result to self, seen as yt, via yod.
    /// </summary>
    internal static unsafe std.yd* ynb(std.yd* self, MelsaRen.wg* _Right) {
        Module1.yod((std.yt*)self, Module1.akoo(_Right));
        return self;
    }

    internal static unsafe void ynh(std.yn* self) {
    }

    /// <summary>
    /// Reads the WeakReference held in the slot's handle via yoi.
    /// </summary>
    internal static unsafe WeakReference ynm(msclr.yp* self) {
        return Module1.yoi((yw*)self);
    }

    /// <summary>
    /// ynn and yom both go through yoz, so both dispose the old target whenever it is replaced by a
    /// different one.
    /// </summary>
    internal static unsafe msclr.yp* ynn(msclr.yp* self, WeakReference _right) {
        Module1.yoz(self, _right);
        return self;
    }

    /// <summary>
    /// Allocates a fresh GCHandle for _ptr and writes its IntPtr into the first 8 bytes of self,
    /// overwriting any earlier value. The handle keeps _ptr reachable until it is freed.
    /// </summary>
    internal static unsafe msclr.yp* yno(msclr.yp* self, WeakReference _ptr) {
        nint value = (nint)GCHandle.Alloc(_ptr);
        *(long*)self = (long)value;
        return self;
    }

    /// <summary>
    /// Rebuilds the handle from the stored IntPtr and casts its target to ViewerCamera. A null
    /// target yields null, and a target of another type throws InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ViewerCamera ynp(xt* self) {
        nint value = new IntPtr(*(long*)self);
        GCHandle gchandle = (GCHandle)value;
        return (ViewerCamera)gchandle.Target;
    }

    /// <summary>
    /// Frees the handle and then zeroes the slot, so a later read does not pick up the released
    /// handle value. The slot must hold a live handle on entry.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void ynq(xt* self) {
        nint value = new IntPtr(*(long*)self);
        ((GCHandle)value).Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Copy assignment: allocates a new handle to r's target instead of sharing r's handle, so self
    /// and r can each be freed once on their own.
    /// </summary>
    [SpecialName]
    internal static unsafe xt* ynr(xt* self, xt* r) {
        nint value = new IntPtr(*(long*)r);
        GCHandle source = (GCHandle)value;
        nint value2 = (nint)GCHandle.Alloc(source.Target);
        *(long*)self = (long)value2;
        return self;
    }

    /// <summary>
    /// Stores a new handle to t in the slot; t may be null.
    /// </summary>
    internal static unsafe xt* ynr(xt* self, ViewerCamera t) {
        nint value = (nint)GCHandle.Alloc(t);
        *(long*)self = (long)value;
        return self;
    }

    internal static unsafe MelsaRen.wg* ynv(std.yd* self) {
        return Module1.akop((MelsaRen.wg*)self);
    }

    /// <summary>
    /// Frees the 64-byte object when bit 0 of flags is set; no cleanup call runs before the free.
    /// </summary>
    internal static unsafe void* ynw(MelsaRen.mk* self, uint flags) {
        if ((flags & 1U) != 0U) {
            Module1.delete((void*)self, 64uL);
        }
        return (void*)self;
    }

    internal static unsafe MelsaRen.Ray* yof(std.ym* self) {
        return (MelsaRen.Ray*)self;
    }

    internal static unsafe MelsaRen.mk* yoh(std.xz* self) {
        return (MelsaRen.mk*)self;
    }

    /// <summary>
    /// Same as ynp, but decodes through GCHandle.FromIntPtr and returns the target as a
    /// WeakReference.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe WeakReference yoi(yw* self) {
        nint value = new IntPtr(*(long*)self);
        return (WeakReference)GCHandle.FromIntPtr(value).Target;
    }

    /// <summary>
    /// Mirrors ynq: releases the handle, then zeroes the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void yoj(yw* self) {
        nint value = new IntPtr(*(long*)self);
        ((GCHandle)value).Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Pairs with yoj: this allocates the handle that yoj later releases.
    /// </summary>
    internal static unsafe yw* yok(yw* self, WeakReference t) {
        nint value = (nint)GCHandle.Alloc(t);
        *(long*)self = (long)value;
        return self;
    }

    /// <summary>
    /// True when the slot's handle currently points at a non-null WeakReference.
    /// </summary>
    internal static unsafe bool yol(msclr.yp* self) {
        return Module1.yoi((yw*)self) != null;
    }

    internal static unsafe msclr.yp* yom(msclr.yp* self, WeakReference _right) {
        Module1.yoz(self, _right);
        return self;
    }

    internal static unsafe MelsaRen.mi* yon(std.ys* self) {
        return (MelsaRen.mi*)self;
    }

    internal static unsafe float* yor(std.yx* self) {
        return (float*)self;
    }

    internal static unsafe MelsaRen.Ray* awsa(std.ym* self) {
        return Module1.akpd((MelsaRen.Ray*)self);
    }

    internal static unsafe MelsaRen.mk* awsb(std.xz* self) {
        return Module1.akpg((MelsaRen.mk*)self);
    }

    /// <summary>
    /// Reassigns the stored WeakReference. If the same reference is passed again, nothing happens,
    /// so a self-assignment never disposes the current target. Otherwise the old target, when
    /// non-null and IDisposable, is disposed first. The existing handle is then retargeted through
    /// ypc rather than replaced by a new one.
    /// </summary>
    internal static unsafe void yoz(msclr.yp* self, WeakReference _new_ptr) {
        if (Module1.yoi((yw*)self) != _new_ptr) {
            if (Module1.yoi((yw*)self) != null) {
                IDisposable disposable = Module1.yoi((yw*)self) as IDisposable;
                if (disposable != null) {
                    disposable.Dispose();
                }
            }
            Module1.ypc((yw*)self, _new_ptr);
        }
    }

    internal static unsafe MelsaRen.wg* ypa(std.yt* self) {
        return Module1.akpf((MelsaRen.wg*)self);
    }

    internal static unsafe MelsaRen.wg* awsd(std.yt* self) {
        return (MelsaRen.wg*)self;
    }

    internal static unsafe MelsaRen.mi* awsc(std.ys* self) {
        return Module1.akpe((MelsaRen.mi*)self);
    }

    /// <summary>
    /// Sets Target on the handle already stored in the slot. GCHandle is a struct, but the local
    /// copy names the same runtime handle, so every later reader of the slot sees the new target.
    /// The slot value itself stays the same.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe yw* ypc(yw* self, WeakReference t) {
        nint value = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)value;
        handle.Target = t;
        return self;
    }

    internal static unsafe void ypn(std.yd* self) {
    }

    internal static unsafe std._Nontrivial_dummy_type* ypo(std._Nontrivial_dummy_type* self) {
        return self;
    }

    /// <summary>
    /// Frees the 8-byte object when bit 0 of flags is set and returns self in all cases.
    /// </summary>
    internal static unsafe void* ypr(MelsaRen.wg* self, uint flags) {
        if ((flags & 1U) != 0U) {
            Module1.delete((void*)self, 8uL);
        }
        return (void*)self;
    }

    internal static unsafe void yps(std.zb* self) {
    }

    internal static unsafe void ypt(std.yt* self) {
    }

    internal static unsafe void ypu(std.yq* self) {
    }

    internal static unsafe void ypv(std.yg* self) {
    }

    internal static unsafe void ypw(std.yf* self) {
    }

    internal static unsafe void ypx(std.ye* self) {
    }

    /// <summary>
    /// Matching delete for the placement new above; the storage belongs to the caller and is not
    /// released.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, fy.__clr_placement_new_t tag) {
    }

    internal static unsafe void* @new(ulong size, void* _Where, fy.__clr_placement_new_t tag) {
        return _Where;
    }

    /// <summary>
    /// Hands the object to aksh through its std.exception view.
    /// </summary>
    internal static unsafe void yqh(ctm_error* self) {
        Module1.aksh((std.exception*)self);
    }

    internal static unsafe MelsaRen.mj* yqo() {
        return null;
    }

    internal static unsafe bool yqp(MelsaRen.zs* self) {
        return true;
    }

    internal static unsafe void yqq(MelsaRen.mj* p) {
        if ((IntPtr)p != IntPtr.Zero) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.mj* yqr() {
        return null;
    }

    internal static unsafe void yqs(MelsaRen.mj* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Forwards the flag unchanged to yql; yrc does the same through ysf.
    /// </summary>
    internal static unsafe void yqz(MelsaRen.zs* self, bool freeAllMemoryNow) {
        Module1.yql(self, freeAllMemoryNow);
    }

    internal static unsafe void yrc(MelsaRen.aab* self, bool freeAllMemoryNow) {
        Module1.ysf(self, freeAllMemoryNow);
    }

    /// <summary>
    /// Same resize rules as ykw, for 16-byte elements. A null pOld with 4 elements allocates 64
    /// bytes, and growing from 4 to 6 elements reallocates to 96 bytes.
    /// </summary>
    internal static unsafe MelsaRen.mj* yrl(MelsaRen.mj* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        MelsaRen.mj* result;
        if (pOld == null) {
            result = (MelsaRen.mj*)my_malloc(nNewElems * 16uL);
        }
        else {
            if (nOldElems != nNewElems) {
                result = (MelsaRen.mj*)my_realloc((void*)pOld, nNewElems * 16uL);
            }
            else {
                result = pOld;
            }
        }
        return result;
    }

    /// <summary>
    /// A count of zero returns null; otherwise nElems * 16 bytes are requested.
    /// </summary>
    internal static unsafe MelsaRen.mj* yrm(ulong nElems) {
        MelsaRen.mj* result;
        if (nElems == 0uL) {
            result = null;
        }
        else {
            result = (MelsaRen.mj*)my_malloc(nElems * 16uL);
        }
        return result;
    }

    /// <summary>
    /// Follows ykw's rules for arrays of 8-byte wg elements.
    /// </summary>
    internal static unsafe MelsaRen.wg* yrn(MelsaRen.wg* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        MelsaRen.wg* result;
        if (pOld == null) {
            result = (MelsaRen.wg*)my_malloc(nNewElems * 8uL);
        }
        else {
            if (nOldElems != nNewElems) {
                result = (MelsaRen.wg*)my_realloc((void*)pOld, nNewElems * 8uL);
            }
            else {
                result = pOld;
            }
        }
        return result;
    }

    internal static unsafe MelsaRen.wg* yro(ulong nElems) {
        MelsaRen.wg* result;
        if (nElems == 0uL) {
            result = null;
        }
        else {
            result = (MelsaRen.wg*)my_malloc(nElems * 8uL);
        }
        return result;
    }

    /// <summary>
    /// No zero test here; 3 elements request 48 bytes.
    /// </summary>
    internal static unsafe MelsaRen.mj* yrq(ulong nElems) {
        return (MelsaRen.mj*)my_malloc(nElems * 16uL);
    }

    internal static unsafe MelsaRen.mj* yrr(MelsaRen.mj* ptr, ulong nElems) {
        return (MelsaRen.mj*)my_realloc((void*)ptr, nElems * 16uL);
    }

    internal static unsafe MelsaRen.wg* yrt(ulong nElems) {
        return (MelsaRen.wg*)my_malloc(nElems * 8uL);
    }

    internal static unsafe MelsaRen.wg* yru(MelsaRen.wg* ptr, ulong nElems) {
        return (MelsaRen.wg*)my_realloc((void*)ptr, nElems * 8uL);
    }

    internal static bool yrv() {
        return true;
    }

    internal static bool yrx() {
        return true;
    }

    internal static unsafe bool yry(MelsaRen.aab* self) {
        return true;
    }

    internal static unsafe void yrz(MelsaRen.wg* ptr) {
        my_free((void*)ptr);
    }

    /// <summary>
    /// Null-tolerant free; yrz above passes its pointer straight to my_free.
    /// </summary>
    internal static unsafe void ysa(MelsaRen.wg* p) {
        if ((IntPtr)p != IntPtr.Zero) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.wg* ysc() {
        return null;
    }

    internal static unsafe MelsaRen.wg* ysd() {
        return null;
    }

    internal static unsafe MelsaRen.aai* ysh(MelsaRen.aai* self) {
        return self;
    }

    /// <summary>
    /// Runs the aksk cleanup, then frees 64 bytes when bit 0 of flags is set. ysj does the same
    /// with aksr and 256 bytes.
    /// </summary>
    internal static unsafe void* ysi(DentalConstruction.AutoRegistration.ClassificatorTool* self, uint flags) {
        Module1.aksk(self);
        if ((flags & 1U) != 0U) {
            Module1.delete((void*)self, 64uL);
        }
        return (void*)self;
    }

    internal static unsafe void* ysj(DentalConstruction.AutoRegistration.LabelingTool* self, uint flags) {
        Module1.aksr(self);
        if ((flags & 1U) != 0U) {
            Module1.delete((void*)self, 256uL);
        }
        return (void*)self;
    }

    /// <summary>
    /// Overload of yip for VelneBex.FeatureLabel; it also writes the numeric value into the first 4
    /// bytes.
    /// </summary>
    internal static unsafe MelsaRen.FeatureLabel* yip(MelsaRen.FeatureLabel* self, VelneBex.FeatureLabel v) {
        *(int*)self = (int)v;
        return self;
    }

    internal static unsafe MelsaRen.aep* yth() {
        return null;
    }

    internal static unsafe bool yti(MelsaRen.aeq* self) {
        return true;
    }

    internal static unsafe void ytj(MelsaRen.aep* p) {
        if ((IntPtr)p != IntPtr.Zero) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.aep* ytk() {
        return null;
    }

    internal static bool ytl() {
        return true;
    }

    internal static unsafe void ytm(MelsaRen.aep* ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe MelsaRen.aep* yto(MelsaRen.aep* ptr) {
        return null;
    }

    internal static unsafe bool ytp(MelsaRen.aep* ptr) {
        return true;
    }

    /// <summary>
    /// Follows ykw's resize rules for 16-byte aep elements; 2 to 8 elements reallocates to 128
    /// bytes.
    /// </summary>
    internal static unsafe MelsaRen.aep* ytr(MelsaRen.aep* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        MelsaRen.aep* result;
        if (pOld == null) {
            result = (MelsaRen.aep*)my_malloc(nNewElems * 16uL);
        }
        else {
            if (nOldElems != nNewElems) {
                result = (MelsaRen.aep*)my_realloc((void*)pOld, nNewElems * 16uL);
            }
            else {
                result = pOld;
            }
        }
        return result;
    }

    /// <summary>
    /// A count of zero returns null; otherwise nElems * 16 bytes are requested.
    /// </summary>
    internal static unsafe MelsaRen.aep* yts(ulong nElems) {
        MelsaRen.aep* result;
        if (nElems == 0uL) {
            result = null;
        }
        else {
            result = (MelsaRen.aep*)my_malloc(nElems * 16uL);
        }
        return result;
    }

    internal static unsafe MelsaRen.aep* ytt(ulong nElems) {
        return (MelsaRen.aep*)my_malloc(nElems * 16uL);
    }

    internal static unsafe MelsaRen.aep* ytu(MelsaRen.aep* ptr, ulong nElems) {
        return (MelsaRen.aep*)my_realloc((void*)ptr, nElems * 16uL);
    }

    internal static bool ytv() {
        return true;
    }

    internal static bool ytw() {
        return true;
    }

    internal static unsafe MelsaRen.mi* ytx() {
        return null;
    }

    internal static unsafe int* yty() {
        return null;
    }

    /// <summary>
    /// Reads the first 8 bytes of self as the address of an Appender and returns it unchecked.
    /// </summary>
    internal static unsafe solveren.logging.Appender* yuu(solveren.threading.afa* self) {
        return (solveren.logging.Appender*)*(long*)self;
    }

    internal static unsafe MelsaRen.afb* yvm() {
        return null;
    }

    /// <summary>
    /// Answers false unconditionally, unlike yvv and ywb, which answer true.
    /// </summary>
    internal static unsafe bool yvn(MelsaRen.afc* self) {
        return false;
    }

    internal static unsafe void yvo(MelsaRen.afb* p) {
        if ((IntPtr)p != IntPtr.Zero) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.IMesh** yvu() {
        return null;
    }

    internal static unsafe bool yvv(MelsaRen.aff* self) {
        return true;
    }

    internal static unsafe void yvw(MelsaRen.IMesh** p) {
        if ((IntPtr)p != IntPtr.Zero) {
            my_free((void*)p);
        }
    }

    internal static unsafe MelsaRen.afb* yvx() {
        return null;
    }

    internal static bool yvy() {
        return false;
    }

    internal static unsafe void yvz(MelsaRen.afb* ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe MelsaRen.IMesh** ywa() {
        return null;
    }

    internal static bool ywb() {
        return true;
    }

    internal static unsafe void ywc(MelsaRen.IMesh** ptr) {
        my_free((void*)ptr);
    }

    internal static unsafe bool ywg(MelsaRen.afb* ptr) {
        return false;
    }

    /// <summary>
    /// Follows ykw's resize rules for 16-byte afb elements.
    /// </summary>
    internal static unsafe MelsaRen.afb* ywl(MelsaRen.afb* pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        MelsaRen.afb* result;
        if (pOld == null) {
            result = (MelsaRen.afb*)my_malloc(nNewElems * 16uL);
        }
        else {
            if (nOldElems != nNewElems) {
                result = (MelsaRen.afb*)my_realloc((void*)pOld, nNewElems * 16uL);
            }
            else {
                result = pOld;
            }
        }
        return result;
    }

    internal static unsafe MelsaRen.afb* ywm(ulong nElems) {
        MelsaRen.afb* result;
        if (nElems == 0uL) {
            result = null;
        }
        else {
            result = (MelsaRen.afb*)my_malloc(nElems * 16uL);
        }
        return result;
    }

    /// <summary>
    /// ywn and ywp share identical logic for arrays of 8-byte IMesh pointers, and ywo and ywq
    /// likewise share the zero-returns-null allocation.
    /// </summary>
    internal static unsafe MelsaRen.IMesh** ywn(MelsaRen.IMesh** pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        MelsaRen.IMesh** result;
        if (pOld == null) {
            result = (MelsaRen.IMesh**)my_malloc(nNewElems * 8uL);
        }
        else {
            if (nOldElems != nNewElems) {
                result = (MelsaRen.IMesh**)my_realloc((void*)pOld, nNewElems * 8uL);
            }
            else {
                result = pOld;
            }
        }
        return result;
    }

    internal static unsafe MelsaRen.IMesh** ywo(ulong nElems) {
        MelsaRen.IMesh** result;
        if (nElems == 0uL) {
            result = null;
        }
        else {
            result = (MelsaRen.IMesh**)my_malloc(nElems * 8uL);
        }
        return result;
    }

    internal static unsafe MelsaRen.IMesh** ywp(MelsaRen.IMesh** pOld, ulong nOldElems, ulong nNewElems, bool copyData) {
        MelsaRen.IMesh** result;
        if (pOld == null) {
            result = (MelsaRen.IMesh**)my_malloc(nNewElems * 8uL);
        }
        else {
            if (nOldElems != nNewElems) {
                result = (MelsaRen.IMesh**)my_realloc((void*)pOld, nNewElems * 8uL);
            }
            else {
                result = pOld;
            }
        }
        return result;
    }

    internal static unsafe MelsaRen.IMesh** ywq(ulong nElems) {
        MelsaRen.IMesh** result;
        if (nElems == 0uL) {
            result = null;
        }
        else {
            result = (MelsaRen.IMesh**)my_malloc(nElems * 8uL);
        }
        return result;
    }

    internal static unsafe MelsaRen.afb* ywr(ulong nElems) {
        return (MelsaRen.afb*)my_malloc(nElems * 16uL);
    }

    internal static unsafe MelsaRen.afb* yws(MelsaRen.afb* ptr, ulong nElems) {
        return (MelsaRen.afb*)my_realloc((void*)ptr, nElems * 16uL);
    }

    internal static unsafe MelsaRen.IMesh** ywt(ulong nElems) {
        return (MelsaRen.IMesh**)my_malloc(nElems * 8uL);
    }

    internal static unsafe MelsaRen.IMesh** ywu(MelsaRen.IMesh** ptr, ulong nElems) {
        return (MelsaRen.IMesh**)my_realloc((void*)ptr, nElems * 8uL);
    }

    /// <summary>
    /// Same request as ywt: nElems * 8 bytes, with no zero test.
    /// </summary>
    internal static unsafe MelsaRen.IMesh** ywv(ulong nElems) {
        return (MelsaRen.IMesh**)my_malloc(nElems * 8uL);
    }

    internal static unsafe MelsaRen.IMesh** yww(MelsaRen.IMesh** ptr, ulong nElems) {
        return (MelsaRen.IMesh**)my_realloc((void*)ptr, nElems * 8uL);
    }

    /// <summary>
    /// Releases a shared hold on the mutex through the runtime's shared-unlock routine; the calling
    /// thread must already hold the mutex in shared mode.
    /// </summary>
    internal static unsafe void ywx(std.shared_mutex* self) {
        _Smtx_unlock_shared((void**)self);
    }

    internal static bool yxi() {
        return true;
    }

    internal static unsafe bool yxj(MelsaRen.aeh* self) {
        return true;
    }

    /// <summary>
    /// Passes the pointer straight to my_free without a null test, like ywc.
    /// </summary>
    internal static unsafe void yxk(MelsaRen.IMesh** ptr) {
        my_free((void*)ptr);
    }
}
