/*
 * Gathers small unsafe helpers on the shared Module1 partial class. They fall into a few groups:
 * typed allocate and resize wrappers over my_malloc and my_realloc that scale an element count by
 * a fixed byte size per type, matching free wrappers, and pointer casts that view a record as its
 * leading double, float or 64-bit word. Short comparators read the first field of two records, and
 * forwarders hand their arguments to other Module1 methods, returning one pointer so calls can be
 * chained. Six resize helpers (ajkv, ajnk, ajnn, ajpf, ajpj, ajpo) choose between a fresh block,
 * no change and a realloc, while the plain allocate and resize pairs act unconditionally.
 */
using Microsoft.VisualBasic;
using System;
using DentalConstruction;
namespace MelsaRen
{
	internal partial class Module1
	{
		/// <summary>
		/// Allocates nElems records of 16 bytes each, so nElems 4 asks my_malloc for 64 bytes.
		/// </summary>
		internal static unsafe wh* aivg(ulong nElems)
		{
			return (wh*)my_malloc((nuint)(nElems * 16uL));
		}

		/// <summary>
		/// Resizes ptr to hold nElems 16-byte records, passing the byte count, not the element
		/// count, to my_realloc.
		/// </summary>
		internal static unsafe wh* aivh(wh* ptr, ulong nElems)
		{
			return (wh*)my_realloc((void*)ptr, (nuint)(nElems * 16uL));
		}

		/// <summary>
		/// Returns true on every call; there is no input to test.
		/// </summary>
		internal static bool aivi()
		{
			return true;
		}

		/// <summary>
		/// Passes x straight to Math.Acos, so inputs outside [-1, 1] yield NaN and other results
		/// lie in [0, π].
		/// </summary>
		internal static double aiwa(double x)
		{
			return Math.Acos(x);
		}

		/// <summary>
		/// Passes x to Math.Sin, which takes radians.
		/// </summary>
		internal static double aiwb(double x)
		{
			return Math.Sin(x);
		}

		/// <summary>
		/// Views both nh buffers as doubles for apfj and carries its boolean through a 1 or 0 flag,
		/// so the result is exactly apfj's outcome.
		/// </summary>
		internal static unsafe bool aiwg(nh* a, nh* out_inverse)
		{
			int result;
			if (apfj((double*)a, (double*)out_inverse))
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
			return result != 0;
		}

		/// <summary>
		/// Returns the same nh pointer it was given.
		/// </summary>
		internal static unsafe nh* afdy(nh* a)
		{
			return a;
		}

		/// <summary>
		/// Retypes the nh pointer as a pointer to its leading double; nothing is read or copied.
		/// </summary>
		internal static unsafe double* aiwo(nh* a)
		{
			return (double*)a;
		}

		internal static unsafe double* axbq(nh* a)
		{
			return (double*)a;
		}

		/// <summary>
		/// Retypes an nf pointer as a double pointer at the same address.
		/// </summary>
		internal static unsafe double* aiwy(nf* a)
		{
			return (double*)a;
		}

		/// <summary>
		/// Reads the first double stored at a, so a must point to readable memory.
		/// </summary>
		internal static unsafe double aixd(mu* a)
		{
			return *(double*)a;
		}

		/// <summary>
		/// Returns a pointer to the same leading double that aixd reads, letting callers write it
		/// in place.
		/// </summary>
		internal static unsafe double* aixh(mu* a)
		{
			return (double*)a;
		}

		internal static unsafe double* axbs(mu* a)
		{
			return (double*)a;
		}

		/// <summary>
		/// Returns the index 0, 1 or 2 of the smallest of *u, *v and *w, with ties going to the
		/// earlier argument: u=1, v=1, w=1 gives 0; u=3, v=1, w=2 gives 1; u=3, v=1, w=0 gives 2.
		/// </summary>
		internal static unsafe int aixp(double* u, double* v, double* w)
		{
			double uh;
			double vh = *v;
			uh = *u;
			// When v is below u, w only has to beat v; otherwise it only has to beat u.
			if (vh < uh)
			{
				if (*w < vh)
				{
					return 2;
				}
				else
				{
					return 1;
				}
			}
			else if (*w < uh)
			{
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// Assigns a C string to the std.ol at a through abti and returns a for chaining; a null
		/// psZ takes the one-argument abti overload and never reads the string.
		/// </summary>
		internal static unsafe std.ol* aisy(std.ol* a, sbyte* psZ, int maxAllowedLengthToRead)
		{
			if (psZ == null)
			{
				abti((std.ol*)a);
				return a;
			}
			ulong slen;
			// A limit of zero or below passes length 0 without touching psZ. Otherwise strnlen
			// stops at the first zero byte or at the limit, so "abc" with limit 2 gives 2.
			if (maxAllowedLengthToRead <= 0)
			{
				slen = 0uL;
			}
			else
			{
				slen = strnlen(psZ, (nuint)maxAllowedLengthToRead);
			}
			abti((std.ol*)a, psZ, slen);
			return a;
		}

		/// <summary>
		/// Returns 7 whatever a points to; a is not read.
		/// </summary>
		internal static unsafe int aiyu(mn* a)
		{
			return 7;
		}

		/// <summary>
		/// Forwards both pointers to abvy and hands back a so the call can be chained.
		/// </summary>
		internal static unsafe ml* abvz(ml* a, mn* w)
		{
			abvy((ml*)a, w);
			return a;
		}

		/// <summary>
		/// Returns the larger of *u and *v, with the int widened to double; on a tie, or when *u is
		/// NaN, the widened *v wins, so u=2.5, v=3 gives 3.0.
		/// </summary>
		internal static unsafe double aiyv(double* u, int* v)
		{
			double vh = *v;
			double num = *u;
			if (num > vh)
			{
				return num;
			}
			return vh;
		}

		/// <summary>
		/// Clamps *val to [*min, *max] with double comparisons, narrowing the chosen bound to
		/// float. The minimum is tested first, so val 0, min 3, max 1 gives 3, while val 5 with the
		/// same bounds gives 1. A NaN val fails both tests and is returned unchanged.
		/// </summary>
		internal static unsafe float aiza(float* val, double* min, double* max)
		{
			float result;
			double minValue = *min;
			if (*val < minValue)
			{
				return (float)minValue;
			}
			double maxValue = *max;
			if (*val > maxValue)
			{
				result = (float)maxValue;
			}
			else
			{
				result = *val;
			}
			return result;
		}

		/// <summary>
		/// Reads the leading float of the ml record.
		/// </summary>
		internal static unsafe float aizb(ml* a)
		{
			return *(float*)a;
		}

		/// <summary>
		/// Compares the first two bytes of each SurfaceType as a short and reports whether v
		/// matches any of the five others; || stops at the first match.
		/// </summary>
		internal static unsafe bool aizj(SurfaceType* v, SurfaceType* set_head, SurfaceType* a, SurfaceType* b, SurfaceType* c, SurfaceType* d)
		{
			short value = *(short*)v;
			return value == *(short*)set_head
				|| value == *(short*)a
				|| value == *(short*)b
				|| value == *(short*)c
				|| value == *(short*)d;
		}

		/// <summary>
		/// Calls ajcx on a first, then reads the leading 64-bit word of a as a dom pointer, so the
		/// read sees whatever ajcx left there.
		/// </summary>
		internal static unsafe dom* aizx(eta* a)
		{
			ajcx((eta*)a);
			return (dom*)(*(long*)a);
		}

		/// <summary>
		/// True when the same leading word that aizx returns as a pointer is zero.
		/// </summary>
		internal static unsafe bool aizz(eta* a)
		{
			return *(long*)a == 0;
		}

		/// <summary>
		/// Retypes an esq as an array of CVertex pointers starting at its first byte.
		/// </summary>
		internal static unsafe CVertex** ajap(esq* a)
		{
			return (CVertex**)a;
		}

		/// <summary>
		/// Forwards the release request and its freeAllMemoryNow flag to ajdk.
		/// </summary>
		internal static unsafe void ajat(esu* a, bool freeAllMemoryNow)
		{
			ajdk((esu*)a, freeAllMemoryNow);
		}

		internal static unsafe void ajaw(dqi* a, bool freeAllMemoryNow)
		{
			adiq((dqi*)a, freeAllMemoryNow);
		}

		internal static unsafe nr* abed(nr* a, ReferenceBase* @base)
		{
			akvl((ReferenceBase*)a, akvg(@base));
			return a;
		}

		internal static unsafe float* ajba(ets* a)
		{
			return (float*)a;
		}

		internal static unsafe agl* ajbh(agl* a, ReferenceBase* @base)
		{
			akvl((ReferenceBase*)a, akvg(@base));
			return a;
		}

		internal static unsafe agg* ajbk(agg* a, ReferenceBase* @base)
		{
			akvl((ReferenceBase*)a, akvg(@base));
			return a;
		}

		/// <summary>
		/// Hands a and TRef to axcw as ReferenceBase pointers and returns a.
		/// </summary>
		internal static unsafe mv* ajbl(mv* a, mv* TRef)
		{
			axcw((ReferenceBase*)a, (ReferenceBase*)TRef);
			return a;
		}

		/// <summary>
		/// Four-candidate form of aizj's short comparison.
		/// </summary>
		internal static unsafe bool ajbx(SurfaceType* v, SurfaceType* set_head, SurfaceType* a, SurfaceType* b, SurfaceType* c)
		{
			short value = *(short*)v;
			return value == *(short*)set_head
				|| value == *(short*)a
				|| value == *(short*)b
				|| value == *(short*)c;
		}

		internal static bool ajcb()
		{
			return false;
		}

		/// <summary>
		/// Views a as google.euk, passes it with b to ajgl, and returns b so the result pointer can
		/// be used directly; ajcp does the same through ajgm.
		/// </summary>
		internal static unsafe google.eui* ajco(google.ett* a, google.eui* b)
		{
			ajgl((google.euk*)a, b);
			return b;
		}

		internal static unsafe google.eui* ajcp(google.ett* a, google.eui* b)
		{
			ajgm((google.euk*)a, b);
			return b;
		}

		internal static unsafe void ajdg(esi* a, bool freeAllMemoryNow)
		{
			ajdb((esi*)a, freeAllMemoryNow);
		}

		internal static unsafe void ajdy(esl* a, bool freeAllMemoryNow)
		{
			ajdt((esl*)a, freeAllMemoryNow);
		}

		/// <summary>
		/// Three-candidate form of the short comparison.
		/// </summary>
		internal static unsafe bool ajej(SurfaceType* v, SurfaceType* set_head, SurfaceType* a, SurfaceType* b)
		{
			short value = *(short*)v;
			return value == *(short*)set_head
				|| value == *(short*)a
				|| value == *(short*)b;
		}

		internal static unsafe bool ajem(eta.Node* A_0)
		{
			return false;
		}

		/// <summary>
		/// Forwards both nr pointers to aphc.
		/// </summary>
		internal static unsafe void ajev(nr* a, nr* b)
		{
			aphc((nr*)a, (nr*)b);
		}

		/// <summary>
		/// Equality on the leading 64-bit words of two etu records; the overload taking eta.Node**
		/// below compares the same word against a pointer slot.
		/// </summary>
		internal static unsafe bool ajgb(etu* a, etu* p)
		{
			return *(long*)a == *(long*)p;
		}

		internal static unsafe eta.Node* ajgn()
		{
			return null;
		}

		internal static unsafe GreenBodyReco* ajgw()
		{
			return null;
		}

		internal static unsafe bool ajgx(esi* a)
		{
			return false;
		}

		/// <summary>
		/// Frees p only when it is non-null, whereas ajif below calls my_free with no such check.
		/// </summary>
		internal static unsafe void ajgy(GreenBodyReco* p)
		{
			if (p != null)
			{
				my_free((void*)p);
			}
		}

		internal static unsafe esq* ajhb()
		{
			return null;
		}

		internal static unsafe bool ajhc(esr* a)
		{
			return true;
		}

		internal static unsafe void ajhd(esq* p)
		{
			if (p != null)
			{
				my_free((void*)p);
			}
		}

		internal static unsafe GreenBodyRecoSubPart* ajhg()
		{
			return null;
		}

		internal static unsafe bool ajhi(esu* a)
		{
			return false;
		}

		internal static unsafe void ajhj(GreenBodyRecoSubPart* p)
		{
			if (p != null)
			{
				my_free((void*)p);
			}
		}

		internal static unsafe bool ajho(esl* a)
		{
			return false;
		}

		internal static unsafe void ajhp(mv* p)
		{
			if (p != null)
			{
				my_free((void*)p);
			}
		}

		/// <summary>
		/// Two-candidate form of the short comparison.
		/// </summary>
		internal static unsafe bool ajhr(SurfaceType* v, SurfaceType* set_head, SurfaceType* a)
		{
			short value = *(short*)v;
			return value == *(short*)set_head || value == *(short*)a;
		}

		internal static unsafe eta.Node* ajic()
		{
			return null;
		}

		internal static unsafe GreenBodyReco* ajid()
		{
			return null;
		}

		internal static bool ajie()
		{
			return false;
		}

		internal static unsafe void ajif(GreenBodyReco* ptr)
		{
			my_free((void*)ptr);
		}

		internal static unsafe esq* ajig()
		{
			return null;
		}

		internal static bool ajih()
		{
			return true;
		}

		internal static unsafe void ajii(esq* ptr)
		{
			my_free((void*)ptr);
		}

		internal static unsafe GreenBodyRecoSubPart* ajij()
		{
			return null;
		}

		internal static bool ajik()
		{
			return false;
		}

		internal static unsafe void ajil(GreenBodyRecoSubPart* ptr)
		{
			my_free((void*)ptr);
		}

		internal static bool ajin()
		{
			return false;
		}

		internal static unsafe void ajio(mv* ptr)
		{
			my_free((void*)ptr);
		}

		internal static unsafe etu* ajis()
		{
			return null;
		}

		internal static unsafe bool ajiz(etv* a)
		{
			return true;
		}

		internal static unsafe void ajja(etu* p)
		{
			if (p != null)
			{
				my_free((void*)p);
			}
		}

		internal static unsafe etb.MemoryBlock* ajji()
		{
			return null;
		}

		internal static unsafe bool ajjo(eud* a)
		{
			return false;
		}

		internal static unsafe void ajjp(etb.MemoryBlock* p)
		{
			if (p != null)
			{
				my_free((void*)p);
			}
		}

		internal static unsafe eta.Node** ajkb(etu* a)
		{
			return (eta.Node**)a;
		}

		internal static unsafe eta.Node** ajkf()
		{
			return null;
		}

		internal static unsafe void ajkn(eua* a, bool freeAllMemoryNow)
		{
			ajgc((eua*)a, freeAllMemoryNow);
		}

		internal static unsafe bool ajko(eua* a)
		{
			return true;
		}

		internal static unsafe void ajkp(eta.Node** p)
		{
			if (p != null)
			{
				my_free((void*)p);
			}
		}

		/// <summary>
		/// True when n's leading float is strictly below a's, compared after widening both to
		/// double; equal values give false.
		/// </summary>
		internal static unsafe bool ajku(eta.Node* a, eta.Node* n)
		{
			return (double)(*(float*)n) < (double)(*(float*)a);
		}

		/// <summary>
		/// Resizes an array of 432-byte records. A null pOld gets a fresh block of nNewElems * 432
		/// bytes, an unchanged count returns pOld as is, and otherwise my_realloc resizes it, so 2
		/// old and 5 new elements requests 2160 bytes.
		/// </summary>
		internal static unsafe GreenBodyReco* ajkv(GreenBodyReco* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
		{
			if (pOld == null)
			{
				return (GreenBodyReco*)my_malloc((nuint)(nNewElems * 432uL));
			}
			if (nOldElems == nNewElems)
			{
				return pOld;
			}
			return (GreenBodyReco*)my_realloc((void*)pOld, (nuint)(nNewElems * 432uL));
		}

		/// <summary>
		/// Returns null for a zero count instead of calling my_malloc; otherwise it requests nElems
		/// * 432 bytes, so 3 gives 1296.
		/// </summary>
		internal static unsafe GreenBodyReco* ajkw(ulong nElems)
		{
			if (nElems == 0L)
			{
				return null;
			}
			return (GreenBodyReco*)my_malloc((nuint)(nElems * 432uL));
		}

		/// <summary>
		/// Single-candidate form: equality of the two leading shorts.
		/// </summary>
		internal static unsafe bool ajkz(SurfaceType* v, SurfaceType* set)
		{
			return *(short*)v == *(short*)set;
		}

		internal static unsafe bool ajll(GreenBodyReco* A_0)
		{
			return false;
		}

		internal static unsafe esq* ajlm(esq* A_0)
		{
			return null;
		}

		internal static unsafe bool ajln(esq* A_0)
		{
			return true;
		}

		internal static unsafe bool ajlo(GreenBodyRecoSubPart* A_0)
		{
			return false;
		}

		internal static unsafe bool ajlp(mv* A_0)
		{
			return false;
		}

		internal static unsafe etu* ajlq()
		{
			return null;
		}

		internal static unsafe void ajlr(etu* a, etu* b)
		{
			apho((etu*)a, (etu*)b);
		}

		internal static bool ajls()
		{
			return true;
		}

		internal static unsafe void ajlt(etu* ptr)
		{
			my_free((void*)ptr);
		}

		internal static unsafe etb.MemoryBlock* ajlu()
		{
			return null;
		}

		internal static bool ajlv()
		{
			return false;
		}

		internal static unsafe void ajlw(etb.MemoryBlock* ptr)
		{
			my_free((void*)ptr);
		}

		internal static unsafe eta.Node** ajlx()
		{
			return null;
		}

		internal static bool ajly()
		{
			return true;
		}

		internal static unsafe void ajlz(eta.Node** ptr)
		{
			my_free((void*)ptr);
		}

		/// <summary>
		/// Applies aphp twice to v and views the result as an int pointer; a is not read. ajoo
		/// below applies one step, and ajqo uses p directly.
		/// </summary>
		internal static unsafe int* ajma(google.euk* a, std.euj* v)
		{
			return (int*)aphp(aphp(v));
		}

		/// <summary>
		/// Unconditional allocation of nElems 432-byte records, with no zero-count check, unlike
		/// ajkw.
		/// </summary>
		internal static unsafe GreenBodyReco* ajmb(ulong nElems)
		{
			return (GreenBodyReco*)my_malloc((nuint)(nElems * 432uL));
		}

		internal static unsafe GreenBodyReco* ajmc(GreenBodyReco* ptr, ulong nElems)
		{
			return (GreenBodyReco*)my_realloc((void*)ptr, (nuint)(nElems * 432uL));
		}

		/// <summary>
		/// Passes b and key to ajov with a viewed as google.ewf, and returns b; ajmg, ajmj and ajmk
		/// follow the same pattern.
		/// </summary>
		internal static unsafe google.ewd* ajmf(google.ewa* a, google.ewd* b, String* key)
		{
			ajov((google.ewf*)a, b, key);
			return b;
		}

		internal static unsafe google.ewd* ajmg(google.ewa* a, google.ewd* b)
		{
			ajox((google.ewf*)a, b);
			return b;
		}

		internal static unsafe google.ewh* ajmj(google.ewb* a, google.ewh* b, String* key)
		{
			ajpa((google.ewj*)a, b, key);
			return b;
		}

		internal static unsafe google.ewh* ajmk(google.ewb* a, google.ewh* b)
		{
			ajpc((google.ewj*)a, b);
			return b;
		}

		internal static unsafe void ajmr(etv* a, bool freeAllMemoryNow)
		{
			ajew((etv*)a, freeAllMemoryNow);
		}

		internal static unsafe void ajna(eud* a, bool freeAllMemoryNow)
		{
			ajfl((eud*)a, freeAllMemoryNow);
		}

		internal static unsafe eta.Node* ajnj(eta.Node* a)
		{
			return (eta.Node*)a;
		}

		/// <summary>
		/// Same three-way resize as ajkv, for 80-byte records: null allocates, an equal count
		/// returns pOld, otherwise realloc, so 4 new elements is 320 bytes.
		/// </summary>
		internal static unsafe GreenBodyRecoSubPart* ajnk(GreenBodyRecoSubPart* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
		{
			if (pOld == null)
			{
				return (GreenBodyRecoSubPart*)my_malloc((nuint)(nNewElems * 80uL));
			}
			if (nOldElems == nNewElems)
			{
				return pOld;
			}
			return (GreenBodyRecoSubPart*)my_realloc((void*)pOld, (nuint)(nNewElems * 80uL));
		}

		internal static unsafe GreenBodyRecoSubPart* ajnl(ulong nElems)
		{
			if (nElems == 0L)
			{
				return null;
			}
			return (GreenBodyRecoSubPart*)my_malloc((nuint)(nElems * 80uL));
		}

		/// <summary>
		/// Strict less-than on the leading floats of two dom records; equal values or NaN give
		/// false.
		/// </summary>
		internal static unsafe bool ajnm(dom* a, dom* p)
		{
			if ((double)(*(float*)a) < (double)(*(float*)p))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Three-way resize for 16-byte mv records, following the ajkv pattern.
		/// </summary>
		internal static unsafe mv* ajnn(mv* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
		{
			if (pOld == null)
			{
				return (mv*)my_malloc((nuint)(nNewElems * 16uL));
			}
			if (nOldElems == nNewElems)
			{
				return pOld;
			}
			return (mv*)my_realloc((void*)pOld, (nuint)(nNewElems * 16uL));
		}

		internal static unsafe mv* ajno(ulong nElems)
		{
			if (nElems == 0L)
			{
				return null;
			}
			return (mv*)my_malloc((nuint)(nElems * 16uL));
		}

		/// <summary>
		/// Passes other through amax and stores that reference into a with akvl, the same store
		/// abed uses after akvg.
		/// </summary>
		internal static unsafe mv* axbv(mv* a, mv* other)
		{
			akvl((ReferenceBase*)a, (ReferenceBase*)amax(other));
			return a;
		}

		/// <summary>
		/// Empty body, so calling it leaves a unchanged; ajns, ajnu and ajnv below behave the same
		/// way.
		/// </summary>
		internal static unsafe void ajnr(google.ewf.ValInfo* a)
		{
		}

		internal static unsafe void ajns(google.ewf.ewg* a)
		{
		}

		internal static unsafe void ajnu(google.ewj.ValInfo* a)
		{
		}

		internal static unsafe void ajnv(google.ewj.ewk* a)
		{
		}

		/// <summary>
		/// Orders dom records for a reversed sort, returning true only when a's leading float is
		/// not below b's and not equal to it. Equal values return false early, a=2, b=1 returns
		/// true, and a NaN on either side also returns true because both tests fail.
		/// </summary>
		internal static unsafe bool ajoa(Sorter.sort_T_inverse_order_helper* c, dom* a, dom* b)
		{
			float first = *(float*)a;
			float num = *(float*)b;
			if ((double)first == (double)num)
			{
				return false;
			}
			return !((double)first < (double)num);
		}

		internal static unsafe ets* ajoj()
		{
			return null;
		}

		internal static bool ajok()
		{
			return true;
		}

		internal static unsafe etu* ajol(etu* A_0)
		{
			return null;
		}

		internal static unsafe bool ajom(etu* A_0)
		{
			return true;
		}

		internal static unsafe bool ajon(etb.MemoryBlock* A_0)
		{
			return false;
		}

		internal static unsafe int* ajoo(google.euk.KeyInfo* a, std.euj* v)
		{
			return (int*)aphp(v);
		}

		internal static unsafe GreenBodyRecoSubPart* ajoq(ulong nElems)
		{
			return (GreenBodyRecoSubPart*)my_malloc((nuint)(nElems * 80uL));
		}

		internal static unsafe GreenBodyRecoSubPart* ajor(GreenBodyRecoSubPart* ptr, ulong nElems)
		{
			return (GreenBodyRecoSubPart*)my_realloc((void*)ptr, (nuint)(nElems * 80uL));
		}

		internal static unsafe mv* ajos(ulong nElems)
		{
			return (mv*)my_malloc((nuint)(nElems * 16uL));
		}

		internal static unsafe mv* ajot(mv* ptr, ulong nElems)
		{
			return (mv*)my_realloc((void*)ptr, (nuint)(nElems * 16uL));
		}

		internal static unsafe void ajoy(google.ewl* a)
		{
		}

		internal static unsafe void ajpd(google.ewn* a)
		{
		}

		/// <summary>
		/// Three-way resize for 16-byte etu records: null allocates, an equal count keeps pOld,
		/// otherwise realloc.
		/// </summary>
		internal static unsafe etu* ajpf(etu* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
		{
			if (pOld == null)
			{
				return (etu*)my_malloc((nuint)(nNewElems * 16uL));
			}
			if (nOldElems == nNewElems)
			{
				return pOld;
			}
			return (etu*)my_realloc((void*)pOld, (nuint)(nNewElems * 16uL));
		}

		internal static unsafe etu* ajpg(ulong nElems)
		{
			if (nElems == 0L)
			{
				return null;
			}
			return (etu*)my_malloc((nuint)(nElems * 16uL));
		}

		/// <summary>
		/// Three-way resize for 32-byte memory-block records, so 3 new elements is 96 bytes.
		/// </summary>
		internal static unsafe etb.MemoryBlock* ajpj(etb.MemoryBlock* pOld, ulong nOldElems, ulong nNewElems, bool copyData)
		{
			if (pOld == null)
			{
				return (etb.MemoryBlock*)my_malloc((nuint)(nNewElems * 32uL));
			}
			if (nOldElems == nNewElems)
			{
				return pOld;
			}
			return (etb.MemoryBlock*)my_realloc((void*)pOld, (nuint)(nNewElems * 32uL));
		}

		internal static unsafe etb.MemoryBlock* ajpk(ulong nElems)
		{
			if (nElems == 0L)
			{
				return null;
			}
			return (etb.MemoryBlock*)my_malloc((nuint)(nElems * 32uL));
		}

		/// <summary>
		/// Unsigned less-than on the leading 64-bit words of two etu records; the overload at the
		/// end compares against the word in a Node** slot.
		/// </summary>
		internal static unsafe bool ajpm(etu* a, etu* p)
		{
			return *(ulong*)a < *(ulong*)p;
		}

		internal static unsafe bool ajgb(etu* a, eta.Node** value)
		{
			return *(long*)a == *(long*)value;
		}

		internal static unsafe etu* ajpn(etu* a)
		{
			return a;
		}

		/// <summary>
		/// Three-way resize for arrays of 8-byte node pointers.
		/// </summary>
		internal static unsafe eta.Node** ajpo(eta.Node** pOld, ulong nOldElems, ulong nNewElems, bool copyData)
		{
			if (pOld == null)
			{
				return (eta.Node**)my_malloc((nuint)(nNewElems * 8uL));
			}
			if (nOldElems == nNewElems)
			{
				return pOld;
			}
			return (eta.Node**)my_realloc((void*)pOld, (nuint)(nNewElems * 8uL));
		}

		internal static unsafe eta.Node** ajpp(ulong nElems)
		{
			if (nElems == 0L)
			{
				return null;
			}
			return (eta.Node**)my_malloc((nuint)(nElems * 8uL));
		}

		/// <summary>
		/// Runs akkx on the object, then deletes its 40 bytes only when bit 0 of A_0 is set, so A_0
		/// 3 deletes and 2 does not. The pointer is returned either way, and after a delete it no
		/// longer refers to live memory.
		/// </summary>
		internal static unsafe void* ajps(std.ewe* a, uint A_0)
		{
			akkx((String*)a);
			if ((A_0 & 1) != 0)
			{
				delete((void*)a, 40uL);
			}
			return (void*)a;
		}

		/// <summary>
		/// Runs akkx only, never deleting, unlike ajps.
		/// </summary>
		internal static unsafe void ajpt(std.ewe* a)
		{
			akkx((String*)a);
		}

		internal static unsafe void* ajpu(std.ewi* a, uint A_0)
		{
			akkx((String*)a);
			if ((A_0 & 1) != 0)
			{
				delete((void*)a, 40uL);
			}
			return (void*)a;
		}

		internal static unsafe void ajpv(std.ewi* a)
		{
			akkx((String*)a);
		}

		internal static unsafe ets* ajqm(ets* A_0)
		{
			return null;
		}

		internal static unsafe bool ajqn(ets* A_0)
		{
			return true;
		}

		internal static unsafe int* ajqo(google.ett.SelectKey* a, std.euj* p)
		{
			return (int*)p;
		}

		/// <summary>
		/// Unconditional allocate and resize pairs follow: 16 bytes per etu, 32 per memory block, 8
		/// per node pointer, with no zero-count check.
		/// </summary>
		internal static unsafe etu* ajqr(ulong nElems)
		{
			return (etu*)my_malloc((nuint)(nElems * 16uL));
		}

		internal static unsafe etu* ajqs(etu* ptr, ulong nElems)
		{
			return (etu*)my_realloc((void*)ptr, (nuint)(nElems * 16uL));
		}

		internal static unsafe etb.MemoryBlock* ajqt(ulong nElems)
		{
			return (etb.MemoryBlock*)my_malloc((nuint)(nElems * 32uL));
		}

		internal static unsafe etb.MemoryBlock* ajqu(etb.MemoryBlock* ptr, ulong nElems)
		{
			return (etb.MemoryBlock*)my_realloc((void*)ptr, (nuint)(nElems * 32uL));
		}

		internal static unsafe eta.Node** ajqv(ulong nElems)
		{
			return (eta.Node**)my_malloc((nuint)(nElems * 8uL));
		}

		internal static unsafe eta.Node** ajqw(eta.Node** ptr, ulong nElems)
		{
			return (eta.Node**)my_realloc((void*)ptr, (nuint)(nElems * 8uL));
		}

		internal static unsafe bool ajpm(etu* a, eta.Node** value)
		{
			return *(ulong*)a < *(ulong*)value;
		}
	}
}
