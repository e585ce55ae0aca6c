/*
 * These static helpers manage unmanaged memory and bridge native data to managed objects. Most of
 * them allocate or resize arrays with a fixed element size (24, 28, 8 or 16 bytes), release them,
 * or pass pointers on to other helpers after a cast. Others return null, default or their own
 * argument. A few handle managed bridging: they store a GCHandle value in the first 8 bytes of a
 * native struct and later read, copy or free it. One scans window handles for a visible menu
 * strip, and one sets the static qym from checks on assembly file paths. A stored handle stays
 * allocated until afax frees it, so each store needs a matching free.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using VelneBex;


using System.Diagnostics;
using System.Resources;
using System.Text.Json;
using System.Text.Json.Nodes;
using MelsaRen;

internal partial class Module1
{


	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aere(dyy* a) { return default; }
	/// <summary>
	/// Frees only when the pointer is non-null. aerj, just below, passes its pointer to my_free
	/// without this check.
	/// </summary>
	public static unsafe void aerf(dyx* p) { if (p != null) { my_free(p); } }
	[return: MarshalAs(UnmanagedType.U1)]
	public static bool aeri() { return default; }
	public static unsafe void aerj(dyx* ptr) { my_free(ptr); }
	/// <summary>
	/// Resizes an array of 24-byte elements and picks one of three paths. A null pOld gets a fresh
	/// nNewElems*24-byte block. An unchanged count returns pOld as is. Any other count reallocates.
	/// nOldElems is used only in that comparison, and copyData is not read. Example: pOld non-null,
	/// 4 to 10 elements, so my_realloc is asked for 240 bytes.
	/// </summary>
	public static unsafe dyx* aerk(dyx* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData)
	{
		if (pOld == null)
		{
			return ((dyx*)(my_malloc((nNewElems * 24))));
		}
		else if (nOldElems == nNewElems)
		{
			return pOld;
		}
		else
		{
			return ((dyx*)(my_realloc(pOld, (nNewElems * 24))));
		}
	}
	/// <summary>
	/// A count of zero returns null and allocates nothing. aero below has no such guard and passes
	/// 0 bytes on to my_malloc.
	/// </summary>
	public static unsafe dyx* aerl(ulong nElems) { if (nElems == 0) { return null; } return ((dyx*)(my_malloc((nElems * 24)))); }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aern(dyx* A_0) { return default; }
	public static unsafe dyx* aero(ulong nElems) { return ((dyx*)(my_malloc((nElems * 24)))); }
	public static unsafe dyx* aerp(dyx* ptr, ulong nElems) { return ((dyx*)(my_realloc(ptr, (nElems * 24)))); }
	/// <summary>
	/// The comparisons work on the Object3D* values themselves, so they order by address, not by
	/// object content. Equal pointers never reach anzt. The first and middle slots are checked
	/// first, then the last and middle. Only when that second pair triggers anzt are the first and
	/// middle slots checked again, since the middle slot may have changed.
	/// </summary>
	public static unsafe void aest(Object3D** _First, Object3D** _Mid, Object3D** _Last, Sorter.sort_T_inverse_order_helper _Pred)
	{
		if (*_Mid != *_First)
		{
			if (!((*_Mid) < (*_First)))
			{
				anzt(_Mid, _First);
			}
		}
		if (*_Last != *_Mid)
		{
			if (!((*_Last) < (*_Mid)))
			{
				anzt(_Last, _Mid);
				if (*_Mid != *_First)
				{
					if (!((*_Mid) < (*_First)))
					{
						anzt(_Mid, _First);
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns true only when *a is the greater address. Equal pointers return false before any
	/// comparison. Example: a holds 0x20 and b holds 0x10, so a&lt;b is false, giving 1 and then
	/// true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aesv(Sorter.sort_T_inverse_order_helper* c, Object3D** a, Object3D** b) { if ((*a) == (*b)) { return false; } return ((((*a) < (*b)) ? 0 : 1) != default); }
	/// <summary>
	/// Walks every handle from win32Helper.GetWindowsIntPtr and maps each to its WinForms control
	/// with Control.FromChildHandle. Returns the first one that is a ContextMenuStrip or MenuStrip
	/// whose Visible matches. Returns null when none matches or no handle maps to a control.
	/// </summary>
	public static Control aetr()
	{
		// Fixed at true, so only strips currently shown can be returned.
		bool visible = true;
		IEnumerator windows = win32Helper.GetWindowsIntPtr().GetEnumerator();
		try
		{
			while (windows.MoveNext())
			{
				IntPtr handle = (IntPtr)windows.Current;
				// Handles equal to 0 or -1 are skipped before any control lookup.
				if ((handle.ToInt64() != 0) && (handle.ToInt64() != -1))
				{
					Control control = Control.FromChildHandle(handle);
					if (control != null)
					{
						if ((control is ContextMenuStrip) && ((ContextMenuStrip)control).Visible == visible)
						{
							return control;
						}
						else if ((control is MenuStrip) && ((MenuStrip)control).Visible == visible)
						{
							return control;
						}
					}
				}
			}
		}
		finally
		{
			// The enumerator is disposed on every exit, including the early returns inside the
			// loop, the same way a foreach would dispose it.
			IDisposable disposable = windows as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return null;
	}
	/// <summary>
	/// Clamps *val into the range *min to *max, with the int minimum converted to float. The lower
	/// bound is tested first, so when min exceeds max the result is min below it and max otherwise.
	/// Example: val 7.5, min 0, max 5 gives 5. Example: val 3, min 5, max 2 gives 5.
	/// </summary>
	public static unsafe float aetu(float* val, Int32* min, float* max) { float value = (*val); float bounded; float upper; float result; float lower = (*min); if (value < lower) { result = lower; } else { upper = *max; if (value > upper) { bounded = upper; } else { bounded = value; } result = bounded; } return result; }
	public static unsafe void aeue(aeh* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) { yxq(a, freeAllMemoryNow); }
	public static unsafe void aeum(diu* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) { aeve(a, freeAllMemoryNow); }
	public static unsafe void aeuu(IMesh** a, IMesh** b) { aoax(a, b); }
	public static unsafe LineSegment* aevk() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aevl(dzr* a) { return default; }
	public static unsafe void aevm(LineSegment* p) { if (p != null) { my_free(p); } }
	public static unsafe mi** aevq() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aevr(dzu* a) { return true; }
	public static unsafe void aevs(mi** p) { if (p != null) { my_free(p); } }
	public static unsafe dzq* aevw() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aevx(diu* a) { return default; }
	public static unsafe void aevy(dzq* p) { if (p != null) { my_free(p); } }
	public static unsafe LineSegment* aevz() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static bool aewa() { return default; }
	public static unsafe void aewb(LineSegment* ptr) { my_free(ptr); }
	public static unsafe mi** aewc() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static bool aewd() { return true; }
	public static unsafe void aewe(mi** ptr) { my_free(ptr); }
	public static unsafe dzq* aewf() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static bool aewg() { return default; }
	public static unsafe void aewh(dzq* ptr) { my_free(ptr); }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aewl(LineSegment* A_0) { return default; }
	public static unsafe dzq* aewm(dzq* A_0) { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aewn(dzq* A_0) { return default; }
	public static unsafe bof* aewr() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static bool aews() { return default; }
	/// <summary>
	/// Same three-path resize as aerk, with 28 bytes per LineSegment. Example: null pOld and 3
	/// elements request 84 bytes.
	/// </summary>
	public static unsafe LineSegment* aewt(LineSegment* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) { if (pOld == null) { return ((LineSegment*)(my_malloc((nNewElems * 28)))); } else if (nOldElems == nNewElems) { return pOld; } else { return ((LineSegment*)(my_realloc(pOld, (nNewElems * 28)))); } }
	public static unsafe LineSegment* aewu(ulong nElems) { if (nElems == 0) { return null; } return ((LineSegment*)(my_malloc((nElems * 28)))); }
	/// <summary>
	/// Eight bytes per element, one pointer-sized slot for each mi*.
	/// </summary>
	public static unsafe mi** aewv(mi** pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) { if (pOld == null) { return ((mi**)(my_malloc((nNewElems * 8)))); } else if (nOldElems == nNewElems) { return pOld; } else { return ((mi**)(my_realloc(pOld, (nNewElems * 8)))); } }
	public static unsafe mi** aeww(ulong nElems) { if (nElems == 0) { return null; } return ((mi**)(my_malloc((nElems * 8)))); }
	public static unsafe dzq* aewx(dzq* pOld, ulong nOldElems, ulong nNewElems, [MarshalAs(UnmanagedType.U1)] bool copyData) { if (pOld == null) { return ((dzq*)(my_malloc((nNewElems * 24)))); } else if (nOldElems == nNewElems) { return pOld; } else { return ((dzq*)(my_realloc(pOld, (nNewElems * 24)))); } }
	public static unsafe dzq* aewy(ulong nElems) { if (nElems == 0) { return null; } return ((dzq*)(my_malloc((nElems * 24)))); }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool aewz(bof* A_0) { return default; }
	public static unsafe LineSegment* aexa(ulong nElems) { return ((LineSegment*)(my_malloc((nElems * 28)))); }
	public static unsafe LineSegment* aexb(LineSegment* ptr, ulong nElems) { return ((LineSegment*)(my_realloc(ptr, (nElems * 28)))); }
	public static unsafe mi** aexc(ulong nElems) { return ((mi**)(my_malloc((nElems * 8)))); }
	public static unsafe mi** aexd(mi** ptr, ulong nElems) { return ((mi**)(my_realloc(ptr, (nElems * 8)))); }
	public static unsafe dzq* aexe(ulong nElems) { return ((dzq*)(my_malloc((nElems * 24)))); }
	public static unsafe dzq* aexf(dzq* ptr, ulong nElems) { return ((dzq*)(my_realloc(ptr, (nElems * 24)))); }
	/// <summary>
	/// Reinterprets the same address as wg*. No data is copied.
	/// </summary>
	public static unsafe wg* aexj(LineSegment2D* a) { return ((wg*)(a)); }
	/// <summary>
	/// Same clamp as aetu, but with a float lower bound.
	/// </summary>
	public static unsafe float aexn(float* val, float* min, float* max) { float value = (*val); float bounded; float upper; float result; float lower = (*min); if (value < lower) { result = lower; } else { upper = *max; if (value > upper) { bounded = upper; } else { bounded = value; } result = bounded; } return result; }
	public static unsafe void aexp(LineSegment2D* a) { }
	/// <summary>
	/// Passes the object to aklg viewed as a ReferenceBase*. The later one-line helpers for other
	/// types, through aezh, follow the same pattern.
	/// </summary>
	public static unsafe void aeyh(ebk* a) { aklg(((ReferenceBase*)(a))); }
	/// <summary>
	/// Returns a so that calls can be chained.
	/// </summary>
	public static unsafe std.wa* aeyp(std.wa* a, std.wa* A_0) { aeyq(((std.ecx*)(a)), ((std.ecx*)(A_0))); return a; }
	public static unsafe void aeys(ebn* a) { aklg(((ReferenceBase*)(a))); }
	public static unsafe void aeyt(ebp* a) { aklg(((ReferenceBase*)(a))); }
	public static unsafe void aeyu(ebt* a) { aklg(((ReferenceBase*)(a))); }
	public static unsafe void aeyv(ebw* a) { aklg(((ReferenceBase*)(a))); }
	public static unsafe void aeyw(eby* a) { aklg(((ReferenceBase*)(a))); }
	/// <summary>
	/// The fixed 32 is passed through as the third argument of acbv.
	/// </summary>
	public static unsafe google.chq* aeyy(google.chq* a, google.chq* A_0) { acbv(((google.cpw*)(a)), ((google.cpw*)(A_0)), 32); return a; }
	public static unsafe void aezb(dit* a) { }
	public static unsafe void aezd(google.coz* a) { afbv(((google.cwb*)(a))); }
	/// <summary>
	/// Sets qym to -1 when VelneBex.TTTA.ATT rejects the VelneBex assembly path, the entry assembly
	/// path, or that path with an .exe extension. Sets qym to 1 only when all checked paths pass.
	/// Every exception is caught, so a throw leaves qym at its previous value. That includes a null
	/// from GetEntryAssembly, which makes the .Location access throw.
	/// </summary>
	public static void aeze(object o)
	{
		try
		{
			if (!VelneBex.TTTA.ATT(typeof(VelneBex.ViewerObject).Assembly.Location))
			{
				qym = -1;
			}
			else
			{
				try
				{
					string entryAssemblyLocation = System.Reflection.Assembly.GetEntryAssembly().Location;
					if (!VelneBex.TTTA.ATT(entryAssemblyLocation))
					{
						qym = -1;
					}
					else
					{
						// Example: "app.dll" becomes "app.exe" and is checked as a second file.
						// When the entry assembly is already "App.EXE", the case-insensitive match
						// skips the second check.
						string exeLocation = System.IO.Path.ChangeExtension(entryAssemblyLocation, ".exe");
						if (!string.Equals(entryAssemblyLocation, exeLocation, StringComparison.InvariantCultureIgnoreCase) && !VelneBex.TTTA.ATT(exeLocation))
						{
							qym = -1;
						}
						else
						{
							qym = 1;
						}
					}
				}
				catch (System.Exception)
				{
				}
			}
		}
		catch (System.Exception)
		{
		}
	}
	public static unsafe void aezf(eca* a) { aklg(((ReferenceBase*)(a))); }
	public static unsafe void aezg(ecc* a) { aklg(((ReferenceBase*)(a))); }
	public static unsafe void aezh(ece* a) { aklg(((ReferenceBase*)(a))); }
	/// <summary>
	/// Returns the absolute value. In an unchecked context, negating int.MinValue wraps back to
	/// int.MinValue.
	/// </summary>
	public static int aezq(int v) { if (v < 0) { return -v; } return v; }
	/// <summary>
	/// The argument is first passed through aobs, then handed to affd together with the static gns.
	/// </summary>
	public static unsafe std.wa* aezv(std.wa* a, exo.threading.dxx* _Right) { exo.threading.dxx* r = aobs(_Right); affd(((std.ecx*)(a)), gns, r); return a; }
	/// <summary>
	/// The double and int arguments are converted to float before alur, so double precision beyond
	/// float is dropped.
	/// </summary>
	public static unsafe ColorRGBA* afag(ColorRGBA* a, double x, Int32 xmin, double xmax) { alur(a, ((float)(x)), ((float)(xmin)), ((float)(xmax))); return a; }
	/// <summary>
	/// Allocates a GCHandle whose target is null and writes its IntPtr value as a long into the
	/// first 8 bytes of a. The handle stays allocated until afax frees it.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	[DebuggerStepThrough]
	public static unsafe yw* yok(yw* a) { *(((long*)(a))) = (((IntPtr)(GCHandle.Alloc(null)))).ToInt64(); return a; }
	/// <summary>
	/// Rebuilds the GCHandle from the stored long and returns its Target cast to ViewerObject. A
	/// null target gives null, and a target of another type throws InvalidCastException.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	public static unsafe ViewerObject afaw(ecv* a) { IntPtr t = new IntPtr(*(((long*)(a)))); GCHandle h = (GCHandle)t; return ((ViewerObject)(h.Target)); }
	/// <summary>
	/// Frees the handle and zeroes the slot. A second call on the same slot turns IntPtr.Zero back
	/// into a GCHandle, which throws InvalidOperationException.
	/// </summary>
	[System.Security.SecurityCritical]
	[DebuggerStepThrough]
	public static unsafe void afax(ecv* a) { IntPtr t = new IntPtr(*(((long*)(a)))); GCHandle ch = (GCHandle)t; ch.Free(); *(((long*)(a))) = 0; }
	/// <summary>
	/// Allocates a new, separate handle to the same target as r and stores it in a. Both structs
	/// then hold their own handle, and each must be freed once.
	/// </summary>
	public static unsafe ecv* afay(ecv* a, ecv* r) { IntPtr t = new IntPtr(*(((long*)(r)))); IntPtr hp; GCHandle ch = (GCHandle)t; hp = (IntPtr)GCHandle.Alloc(ch.Target); *(((long*)(a))) = hp.ToInt64(); return a; }
	/// <summary>
	/// Stores a new handle that refers to t.
	/// </summary>
	public static unsafe ecv* afay(ecv* a, ViewerObject t) { IntPtr h = (IntPtr)GCHandle.Alloc(t); *(((long*)(a))) = h.ToInt64(); return a; }
	public static unsafe void afbb(eex* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) { afgw(a, freeAllMemoryNow); }
	public static unsafe CPlane* afbp(std.bpp* a) { return aoql(((CPlane*)(a))); }
	/// <summary>
	/// Reads the first 8 bytes as a long and passes that value, not the pointer, to aobz.
	/// </summary>
	public static unsafe sbyte* afbr(std.wf* a) { return aobz((*(((long*)(a))))); }
	public static unsafe void afbs(std.wf* a) { afhc(a); }
	public static unsafe void afbx(bsx* a, [MarshalAs(UnmanagedType.U1)] bool freeAllMemoryNow) { acyo(a, freeAllMemoryNow); }
	public static unsafe na* afcj(na* a, na* other) { akvl(((ReferenceBase*)(a)), ((ReferenceBase*)(amaw(other)))); return a; }
	public static unsafe void afck(na* a) { anil(((ReferenceBase*)(a))); }
	/// <summary>
	/// True when the first 8 bytes of a are non-zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool afcl(exo.threading.dxx* a) { return (((((*(((long*)(a)))) == 0) ? 0 : 1) != default)); }
	public static unsafe my* awxt(my* a, my* other) { akvl(((ReferenceBase*)(a)), ((ReferenceBase*)(aobt(other)))); return a; }
	/// <summary>
	/// Passes a non-zero stored value to aejt, then always clears the slot. Bit 0 of u decides
	/// whether delete(a, 8) also runs. Example: u=1 clears and deletes, while u=0 only clears. The
	/// same pointer is returned in both cases.
	/// </summary>
	public static unsafe void* afei(exo.threading.dxx* a, uint u) { ulong p = (ulong)(*(((long*)(a)))); if ((((((p == 0)) ? 0 : 1) != default))) { aejt(p); } (*(((long*)(a)))) = 0; if (((u & 1) != 0)) { delete(a, 8); } return a; }
	public static unsafe void afem(google.cwb.ValInfo* a) { }
	public static unsafe void afen(google.cwb.cwc* a) { }
	/// <summary>
	/// aocc runs on d before anex runs on c. The two results are then passed to afjq as the key and
	/// the value.
	/// </summary>
	public static unsafe std.efo* afgd(google.efj* a, std.efo* b, Int32* c, ColorRGBA* d) { Int32* e; ColorRGBA* f = aocc(d); e = anex(c); afjq(((google.efr*)(a)), b, e, f); return b; }
	public static unsafe std.csn* afge(google.chq* a, std.csn* b, MelsaRen.String* c, double* d) { MelsaRen.String* e; double* f = aoix(d); e = aoiw(c); afjr(((google.cpw*)(a)), b, e, f); return b; }
	public static unsafe efl* afgg(efl* a) { return a; }
	public static unsafe google.eev* afgm(google.efi* a, google.eev* b) { afka(((google.efp*)(a)), b); return b; }
	public static unsafe google.eev* afgn(google.efi* a, google.eev* b) { afkb(((google.efp*)(a)), b); return b; }
	public static unsafe google.efa* afgr(google.efj* a, google.efa* b, Int32* key) { afkc(((google.efr*)(a)), b, key); return b; }
	public static unsafe google.efa* afgs(google.efj* a, google.efa* b) { afkg(((google.efr*)(a)), b); return b; }
	public static unsafe google.efa* afgt(google.efj* a, google.efa* b) { afkh(((google.efr*)(a)), b); return b; }
	public static unsafe void afhd(google.cwb* a, ulong first, ulong last) { }
	public static unsafe void afhe(google.coz* a, bof* key) { afkv(((google.cwb*)(a)), key); }
	/// <summary>
	/// Releases with free, matching the malloc in afpz, not my_free.
	/// </summary>
	public static unsafe void afhg(google.eft* a, bof* p, ulong u) { free(p); }
	public static unsafe void afhh(google.eft* a) { }
	public static unsafe google.eft* afhi(google.eft* a) { return a; }
	public static unsafe void afia(google.efr.ValInfo* a) { }
	public static unsafe void afib(google.efr.efs* a) { }
	/// <summary>
	/// Calls afpk(a, 1) before anything else. The key is then passed through anex twice, giving two
	/// separate pointers, both handed to afnc along with the aocc-processed value.
	/// </summary>
	public static unsafe std.efo* afjq(google.efr* a, std.efo* b, Int32* key, ColorRGBA* c) { afpk(a, 1); Int32* d; Int32* e; ColorRGBA* f = aocc(c); e = anex(key); d = anex(key); afnc(a, b, d, e, f); return b; }
	/// <summary>
	/// Same sequence as afjq, using ahvq with 1, aoiw for the key and aoix for the double value.
	/// </summary>
	public static unsafe std.csn* afjr(google.cpw* a, std.csn* b, MelsaRen.String* key, double* c) { ahvq(a, 1); MelsaRen.String* d; MelsaRen.String* e; double* f = aoix(c); e = aoiw(key); d = aoiw(key); afnd(a, b, d, e, f); return b; }
	public static unsafe void afjs(mj** a, mj** b) { aocf(a, b); }
	public static unsafe void afjt(ColorRGBA** a, ColorRGBA** b) { aocg(a, b); }
	public static unsafe void afkf(google.efr* a, ulong first, ulong last) { }
	public static unsafe void afki(google.efz* a, std.edc* p, ulong u) { free(p); }
	public static unsafe void afkj(google.efz* a) { }
	public static unsafe exo.threading.dxx* afkk(std.edb* a) { return aoch(((exo.threading.dxx*)(a))); }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool afkq(eex* a) { return default; }
	public static unsafe void afkr(my* p) { if (p != null) { my_free(p); } }
	public static unsafe std.tx* afkt(std.wf* a) { return aocj(((std.efn*)(a))); }
	public static unsafe void afky(google.coz* a, ulong hint) { afpw(((google.cwb*)(a)), hint); }
	public static unsafe edd* aflc() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool afld(ede* a) { return default; }
	public static unsafe void afle(edd* p) { if (p != null) { my_free(p); } }
	public static unsafe void aflh(google.egg* a) { afoz(((google.egz*)(a))); }
	/// <summary>
	/// The second parameter is not read. It only selects this overload by its type, which then
	/// calls the one-argument aflo. The overloads from afrv to afsb below work the same way.
	/// </summary>
	public static unsafe MelsaRen.String* aflo(MultiTypeProperties* a, ColorRGBA* forThisType) { return aflo(a); }
	public static unsafe MelsaRen.String* aflr(MultiTypeProperties* a, Int32* forThisType) { return aflr(a); }
	public static unsafe std.egt* afne(google.egg* a, std.egt* b, MelsaRen.String* c, ColorRGBA* d) { MelsaRen.String* e; ColorRGBA* f = aocc(d); e = alkq(c); afse(((google.egz*)(a)), b, e, f); return b; }
	/// <summary>
	/// aocl is applied twice here, while afsf applies it once.
	/// </summary>
	public static unsafe CTriangle** afnf(google.efp* a, std.eew* v) { return ((CTriangle**)(aocl(aocl(v)))); }
	public static unsafe Int32* afng(google.efr* a, std.edc* v) { return ((Int32*)(aocm(aocm(v)))); }
	[return: MarshalAs(UnmanagedType.U1)]
	public static bool afni() { return default; }
	public static unsafe void afnj(my* ptr) { my_free(ptr); }
	public static unsafe std.egu* afnk(google.cqw* a, std.egu* b, MelsaRen.String* c, Int32* d) { MelsaRen.String* e; Int32* f = anex(d); e = alkq(c); afsi(((google.cum*)(a)), b, e, f); return b; }
	/// <summary>
	/// afzi(a, 1) runs first. The object then goes through aoio once for d and three times for c
	/// before afsj.
	/// </summary>
	public static unsafe std.egv* afnl(google.cwb* a, std.egv* b, bof* obj) { afzi(a, 1); bof* c; bof* d = aoio(obj); c = aoio(aoio(aoio(obj))); afsj(a, b, c, d); return b; }
	public static unsafe edd* afnm() { return null; }
	[return: MarshalAs(UnmanagedType.U1)]
	public static bool afnn() { return default; }
	public static unsafe void afno(edd* ptr) { my_free(ptr); }
	public static unsafe google.egx* afpb(google.egg* a, google.egx* b, MelsaRen.String* key) { afyb(((google.egz*)(a)), b, key); return b; }
	public static unsafe google.egx* afpc(google.egg* a, google.egx* b) { afyf(((google.egz*)(a)), b); return b; }
	public static unsafe google.czy* afpo(google.cqw* a, google.czy* b, MelsaRen.String* key) { afyw(((google.cum*)(a)), b, key); return b; }
	public static unsafe google.cwb.cwc* afpp(google.cwb.cwc* b, google.eft* a) { return b; }
	public static unsafe google.cwb.ValInfo* afpv(google.cwb.ValInfo* b, google.cwb.cwc* a) { return b; }
	/// <summary>
	/// Requests n*16 bytes with malloc. Example: n=4 gives 64 bytes, released later through free in
	/// afhg.
	/// </summary>
	public static unsafe bof* afpz(google.eft* a, ulong n, bof* u) { return ((bof*)(malloc((n * 16)))); }
	public static unsafe void afql(google.ehl* a) { afuc(((google.eij*)(a))); }
	public static unsafe void afqn(google.ehm* a) { aful(((google.eio*)(a))); }
	public static unsafe void afqp(google.ehn* a) { afuu(((google.eit*)(a))); }
	public static unsafe void afqr(google.ehp* a) { afvj(((google.ejc*)(a))); }
	public static unsafe void afqt(google.ehq* a) { afvs(((google.ejh*)(a))); }
	public static unsafe void afqv(google.ehr* a) { afwb(((google.ejm*)(a))); }
	public static unsafe void afqx(google.ehs* a) { afwk(((google.ejr*)(a))); }
	public static unsafe void afqz(google.ehu* a) { afwx(((google.eka*)(a))); }
	public static unsafe void afrb(google.ehv* a) { afxg(((google.ekf*)(a))); }
	public static unsafe void afrd(google.ehw* a) { afxp(((google.ekk*)(a))); }
	/// <summary>
	/// Forwards both maps to afyd and returns a for chaining.
	/// </summary>
	public static unsafe google.egg* afrf(google.egg* a, google.egg* A_0) { afyd(((google.egz*)(a)), ((google.egz*)(A_0))); return a; }
	public static unsafe void afrh(google.egz.ValInfo* a) { }
	public static unsafe void afri(google.egz.eha* a) { }
	public static unsafe google.cwb.cwc* afpp(google.cwb.cwc* a, google.cwb.cwc* A_0) { return a; }
	public static unsafe MelsaRen.String* afrv(MultiTypeProperties* a, IMesh** forThisType) { return afrv(a); }
	public static unsafe MelsaRen.String* afln(MultiTypeProperties* a, mj* forThisType) { return afln(a); }
	public static unsafe MelsaRen.String* aflm(MultiTypeProperties* a, mi* forThisType) { return aflm(a); }
	public static unsafe MelsaRen.String* afrx(MultiTypeProperties* a, bti* forThisType) { return afrx(a); }
	public static unsafe MelsaRen.String* afry(MultiTypeProperties* a, efm* forThisType) { return afry(a); }
	public static unsafe MelsaRen.String* afll(MultiTypeProperties* a, MelsaRen.String* forThisType) { return afll(a); }
	public static unsafe MelsaRen.String* afrz(MultiTypeProperties* a, bool* forThisType) { return afrz(a); }
	public static unsafe MelsaRen.String* aflp(MultiTypeProperties* a, bhy* forThisType) { return aflp(a); }
	public static unsafe MelsaRen.String* aflq(MultiTypeProperties* a, aoq* forThisType) { return aflq(a); }
	public static unsafe MelsaRen.String* afsb(MultiTypeProperties* a, zs* forThisType) { return afsb(a); }
	/// <summary>
	/// Same order as afjq: agkg(a, 1) first, then alkq applied to the key twice and aocc to the
	/// value, all passed to agcb.
	/// </summary>
	public static unsafe std.egt* afse(google.egz* a, std.egt* b, MelsaRen.String* key, ColorRGBA* c) { agkg(a, 1); MelsaRen.String* d; MelsaRen.String* e; ColorRGBA* f = aocc(c); e = alkq(key); d = alkq(key); agcb(a, b, d, e, f); return b; }
	/// <summary>
	/// Applies aocl once and casts the result to CTriangle**.
	/// </summary>
	public static unsafe CTriangle** afsf(google.efp.KeyInfo* a, std.eew* v) { return ((CTriangle**)(aocl(v))); }
	public static unsafe Int32* afsg(google.efr.KeyInfo* a, std.edc* v) { return ((Int32*)(aocm(v))); }
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool afsh(my* A_0) { return default; }
}
