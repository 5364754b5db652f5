/*
 * Wraps one atom of a bqk document, keeping both the reference (ain) it was reached through and
 * the resolved atom. It supplies typed views of that atom and get/set helpers for entries of a
 * keyed dmc or an indexed bce. Every constructor, the bkjf factory helper and bkju all bind
 * through ffq, and every later accessor depends on the m_cDoc, m_cReference and m_cAtom fields
 * that ffq sets. The readers resolve each entry through the document's aibh. When a drm is set
 * with bkje, they also report visited references and type mismatches to it. fft drives a drm
 * visitor over the top-level keys, using ffs to classify each key, and then visits the resources
 * element cached by bkla.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	[DebuggerDisplay("{DebugValue,nq}")]
	internal class Element :
		ICloneable,
		IEquatable<Element>,
		IComparable<Element>
	{
		// ----------------------------------------------------------------------
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bqk m_cDoc;
		/// <summary>
		/// Null when the element was bound to a direct atom; otherwise it holds the reference, and
		/// m_cAtom holds what the document resolves it to.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ain m_cReference;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Atom m_cAtom;
		/// <summary>
		/// Only the copy constructor sets this, from its mode. gxu and Clone read it to decide
		/// whether content goes into a new root registered with the document instead of being bound
		/// in place.
		/// </summary>
		private bool m_bMatrixAppend;
		/// <summary>
		/// When true, ffs classifies every key except the fixed resources key as afa. When false,
		/// only the keys in m_cbreakpointinclude get that classification.
		/// </summary>
		private bool m_bBreakPointRendering;
		private HashSet<string> m_cbreakpointinclude;
		/// <summary>
		/// Non-null marks the element as nested. bkkx and bkky then return null, and fft skips the
		/// key walk and the bbmy report.
		/// </summary>
		private Element m_cparent;
		/// <summary>
		/// Optional. Every report made through bkjd() first checks it for null, so the element
		/// works without one.
		/// </summary>
		private drm m_cFuncErr;
		/// <summary>
		/// Lazy cache for bkla. ffy clears it and bklb replaces it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected cip m_cDictResources;
		// ----------------------------------------------------------------------
		internal delegate Element enn(Atom cAtom, bqk cDoc, object oContext);
		/// <summary>
		/// Leaves every field null, so the typed accessors throw until ffq or bkjg binds the
		/// element. It exists because bkjf and bkju require new().
		/// </summary>
		public Element() { }
		public Element(Atom cAtom, bqk cDoc) {
			// ffq returns false when the atom resolves to null, for example a reference that aibh
			// cannot resolve.
			if (!ffq(cAtom, cDoc)) { throw new ArgumentException("$BE0C53DD"); }
		}
		/// <summary>
		/// bkjg decides from the document whether to bind through a new reference or directly.
		/// </summary>
		public Element(bqk cDoc) {
			if (!bkjg(cDoc)) { throw new ArgumentException("$BE0C4811"); }
		}
		/// <summary>
		/// Only the source's document is used, not its atom, so the copy starts with fresh content
		/// from gxu. The two matching modes must set m_bMatrixAppend before gxu runs, because gxu
		/// reads it; any other mode leaves it false.
		/// </summary>
		public Element(Element cSrc, zq eMode = zq.af268aa3b28ec41378c1d5a228cf2e383) {
			if (eMode == zq.a78fcaa67acb5919e9d70e2e063e35778) { bkiw(true); }
			if (eMode == zq.a6bcc63261dff8e180c0ca2df027bda44) { bkiw(false); }
			gxu(cSrc.bkjh());
		}
		//
		//
		#region Internal Interface
		//
		protected bool bkiv() { return m_bMatrixAppend; }
		protected void bkiw(bool b) { m_bMatrixAppend = b; }
		internal bool bkix() { return m_bBreakPointRendering; }
		internal void bkiy(bool b) { m_bBreakPointRendering = b; }
		internal System.Collections.Generic.HashSet<string> bkiz() { return m_cbreakpointinclude; }
		internal void bkja(System.Collections.Generic.HashSet<string> cInclude) { m_cbreakpointinclude = cInclude; }
		internal Element bkjb() { return m_cparent; }
		internal void bkjc(Element cParent) { m_cparent = cParent; }
		internal drm bkjd() { return m_cFuncErr; }
		internal void bkje(drm cFuncErr) { m_cFuncErr = cFuncErr; }
		/// <summary>
		/// Used to create an appropriate derived class from an
		/// <see cref="Atom"/>, a document and an optional auxiliary parameter.
		/// Without a factory the element is constructed directly; with one the factory
		/// result is returned if it is of the requested type.
		/// </summary>
		internal static T bkjf<T>(Element.enn fnFactory, Atom cAtom, bqk cDoc, object oContext) where T : Element, new() {
			T h_cElement = null;
			if (fnFactory == null) {
				h_cElement = new T();
				// A failed bind returns null instead of a half-initialised element. Callers such
				// as bkkm then report the failure themselves.
				if (!h_cElement.ffq(cAtom, cDoc)) { return null; }
				return h_cElement;
			}
			else {
				// The factory chooses the concrete type. A result that is not a T gives null,
				// exactly as a null result would.
				Element h_cFactoryResult = fnFactory(cAtom, cDoc, oContext);
				if ((h_cFactoryResult is T) == false) { return null; }
				return (T)h_cFactoryResult;
			}
		}
		//
		#endregion
		// ----------------------------------------------------------------------
		//
		#region Public Interface
		//
		protected virtual void gxu(bqk cDoc) {
			// With matrix append set, a new root is created, registered through the document's
			// aibl().vbr, and bound with bkjg. Without it, an empty dmc is bound directly, so
			// m_cReference stays null.
			if (bkiv()) {
				bqk h_cSharedContentRoot = bqk.aiao("$D87E6F2968202E131ADA099203D8E890");
				cDoc.aibl().vbr(h_cSharedContentRoot);
				bkjg(h_cSharedContentRoot);
			}
			else {
				ffq(new dmc(), cDoc);
			}
		}
		public virtual bool bkjg(bqk cDoc) {
			// When aiaw() is positive, the element binds through a new ain built on cDoc, so
			// m_cReference is set. Otherwise it binds aibe() directly.
			return ffq((cDoc.aiaw() > 0 ? new ain(cDoc) : cDoc.aibe()), cDoc);
		}
		public virtual bool ffq(Atom cAtom, bqk cDoc) {
			// Both checks run before any field is assigned, so a throwing call leaves the previous
			// binding intact.
			if (cDoc == null) { throw new NullReferenceException("$CE65050"); }
			if (cAtom == null) { throw new NullReferenceException("$B165050"); }
			m_cDoc = cDoc;
			// m_cReference is reassigned on every call, so binding a direct atom clears a
			// reference left by an earlier binding.
			m_cReference = cAtom as ain;
			// A reference is followed once through aibh; a direct atom is stored as it is.
			m_cAtom = (m_cReference != null) ? m_cDoc.aibh(m_cReference) : cAtom;
			return (m_cAtom != null);
		}
		public bqk bkjh() { return m_cDoc; }
		public ain bkji() { return m_cReference; }
		public Atom bkjj() { return m_cAtom; }
		/// <summary>
		/// Returns the more appropriate of m_cReference and m_cAtom for use in a similarly
		/// typed object construction.
		/// </summary>
		public Atom bkjk() { return (m_cReference != null) ? m_cReference : m_cAtom; }
		public bqk bkjl() {
			// Direct atoms give null. Otherwise the reference is resolved with tun against the
			// document's aibl().
			return (m_cReference == null) ? null : m_cReference.tun(m_cDoc.aibl());
		}
		/// <summary>
		/// Each typed view returns null when the resolved atom is of another type. CheckDataOK
		/// throws only when atom, reference and document are all null, which is the unbound state.
		/// </summary>
		public dmc bkjm() { CheckDataOK(); return m_cAtom as dmc; }
		public bce bkjn() { CheckDataOK(); return m_cAtom as bce; }
		public avm bkjo() { CheckDataOK(); return m_cAtom as avm; }
		public vk bkjp() { CheckDataOK(); return m_cAtom as vk; }
		public yy bkjq() { CheckDataOK(); return m_cAtom as yy; }
		public iz bkjr() { CheckDataOK(); return m_cAtom as iz; }
		private void CheckDataOK() { if (m_cAtom == null && m_cReference == null && m_cDoc == null) { throw new ArgumentException("$WE6905318"); } }
		//
		private string GetDebugValue() {
			// The namespace is cut at the last dot, so "WebAlvetor.ABCpdf11.Elements.Element"
			// becomes "Element".
			string sName = GetType().ToString();
			int nPos = sName.LastIndexOf('.');
			if (nPos >= 0) { sName = sName.Substring(nPos + 1); }
			return "$BCFF8DCC!" + sName + "$BCFF8DCD";
		}
		//
		#region Copy
		//
		public virtual object Clone() { return bkju<Element>(this, bkiv()); }
		/// <summary>
		/// A reference is copied in preference to the atom. A direct atom is either wrapped in a
		/// new root registered via aibl().vbr and referenced (flatten), or copied bare. A null
		/// source, or one with nothing bound, gives null. The copy is bound to the source's
		/// document.
		/// </summary>
		protected static T bkju<T>(T cSrc, bool flattem) where T : Element, new() {
			Atom cAtomCopy = null;
			if (cSrc != null && cSrc.bkji() != null) { cAtomCopy = cSrc.bkji().bkap(); }
			else if (cSrc != null && cSrc.bkjj() != null) {
				if (flattem) {
					bqk cRootCopy = new bqk();
					cRootCopy.aibf(cSrc.bkjj().bkap());
					cSrc.bkjh().aibl().vbr(cRootCopy);
					cAtomCopy = new ain(cRootCopy);
				}
				else {
					cAtomCopy = cSrc.bkjj().bkap();
				}
			}
			if (cAtomCopy == null) { return null; }
			T cCopy = new T();
			cCopy.ffq(cAtomCopy, cSrc.bkjh());
			return cCopy;
		}
		#endregion
		//
		#region Comparison and Comparables
		//
		public override bool Equals(object obj) { return Equals(obj as Element); }
		public bool Equals(Element cOther) {
			if (cOther == null) { return false; }
			// Reflection invokes Atom's static non-public NativeSame on the two resolved atoms
			// (bkjj), not on their references.
			return (bool)typeof(Atom).GetMethod("NativeSame", BindingFlags.NonPublic | BindingFlags.Static, null, new Type[2]{ typeof(Atom), typeof(Atom)}, null).Invoke(null, new object[]{ bkjj(), cOther.bkjj() });
		}
		//
		public int CompareTo(Element cOther) {
			// Ordering follows the IntPtr from bkjv, and a null other counts as zero. For example,
			// values 0x20 and 0x10 give 1, and equal values give 0.
			IntPtr h_nHash1 = bkjv(bkjj());
			IntPtr h_nHash2 = (cOther != null) ? bkjv(cOther.bkjj()) : IntPtr.Zero;
			if (h_nHash1 != (IntPtr)h_nHash2) {
				return (h_nHash1.ToInt64() > ((IntPtr)h_nHash2).ToInt64()) ? 1 : -1;
			}
			return 0;
		}
		//
		public override int GetHashCode() { return bkjv(bkjj()).GetHashCode(); }
		//
		internal static IntPtr bkjv(Atom cAtom) {
			// Reflection invokes Atom's non-public parameterless instance method bkab. A null atom
			// maps to IntPtr.Zero, so unbound elements all compare equal in CompareTo.
			return (cAtom != null) ? (IntPtr)typeof(Atom).GetMethod("bkab", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0]{}, null).Invoke(cAtom, null) : IntPtr.Zero;
		}
		//
		#endregion
		//
		internal string bkjw(string sKey) {
			// This read pattern repeats in bkka, bkke, bkki and bkkk. A non-dmc atom is reported
			// as a type mismatch and gives null. A missing key gives null with no report. A
			// present entry is reported to bbmy as a reference, or as null when stored directly,
			// before its type is checked.
			if (bkjm() == null) {
				if (bkjd() != null) { bkjd().bbmz(typeof(dmc).Name, (bkjj() != null) ? bkjj().GetType().Name : "$WE293E348", bkjj()); }
				return null;
			}
			Atom cItem = bkjm()[sKey];
			// Entries stored as references are followed, so the caller sees the target rather than
			// the ain.
			Atom h_SimpleString = m_cDoc.aibh(cItem);
			if (bkjd() != null) { bkjd().bbmy(cItem as ain); }
			if (h_SimpleString == null) { return null; }
			if (h_SimpleString is avm) { return ((avm)h_SimpleString).zus(); }
			// A present value of the wrong type is reported and read as null, so callers cannot
			// tell it from a missing key.
			if (bkjd() != null) { bkjd().bbmz(typeof(avm).Name, h_SimpleString.GetType().Name, h_SimpleString); }
			return null;
		}
		//
		internal string bkjx(bce cArray, int nIndex) {
			// A null array counts as length 0, so every index gives null. With Count 3, index 3 or
			// -1 also gives null.
			int c = (cArray != null) ? cArray.Count : 0;
			if (nIndex < 0 || nIndex >= c) { return null; }
			Atom ti = m_cDoc.aibh(cArray[nIndex]);
			// A null entry or dangling reference gives null without reporting.
			if (ti == null) { return null; }
			if (ti is avm) { return ((avm)ti).zus(); }
			if (bkjd() != null) { bkjd().bbmz(typeof(avm).Name, ti.GetType().Name, ti); }
			return null;
		}
		//
		internal void bkjy(string sKey, string value) {
			// The string setters assume the atom is a dmc, since bkjm() is not checked here. A
			// null value removes the key instead of storing a null entry.
			if (value == null) {
				bkjm().azwt(sKey);
			}
			else {
				bkjm()[sKey] = new avm(value);
			}
		}
		//
		internal void bkjz(bce cArray, int nIndex, string value) {
			if (value == null) {
				// Unlike bkkp, a null value keeps the array length and only blanks the slot.
				cArray[nIndex] = null;
			}
			else {
				cArray[nIndex] = new avm(value);
			}
		}
		//
		internal int? bkka(string sKey) {
			if (bkjm() == null) {
				if (bkjd() != null) { bkjd().bbmz(typeof(dmc).Name, (bkjj() != null) ? bkjj().GetType().Name : "$WE293E348", bkjj()); }
				return null;
			}
			Atom cItem = bkjm()[sKey];
			Atom i = m_cDoc.aibh(cItem);
			if (bkjd() != null) { bkjd().bbmy(cItem as ain); }
			if (i == null) { return null; }
			// bkka reads the same type with oak, while bkke reads it with oao, so one stored
			// number can be read either way.
			if (i is vk) { return ((vk)i).oak(); }
			if (bkjd() != null) { bkjd().bbmz(typeof(vk).Name, i.GetType().Name, i); }
			return null;
		}
		//
		internal int? bkkb(bce cArray, int nIndex) {
			int c = (cArray != null) ? cArray.Count : 0;
			if (nIndex < 0 || nIndex >= c) { return null; }
			Atom i = m_cDoc.aibh(cArray[nIndex]);
			if (i == null) { return null; }
			if (i is vk) { return ((vk)i).oak(); }
			if (bkjd() != null) { bkjd().bbmz(typeof(vk).Name, i.GetType().Name, i); }
			return null;
		}
		//
		internal void bkkc(string sKey, int? value) {
			if (value == null) {
				bkjm().azwt(sKey);
			}
			else {
				// The int and double setters both build the same atom type, from the int or double
				// constructor.
				bkjm()[sKey] = new vk(value.Value);
			}
		}
		//
		internal void bkkd(bce cArray, int nIndex, int? value) {
			if (value == null) {
				cArray[nIndex] = null;
			}
			else {
				cArray[nIndex] = new vk(value.Value);
			}
		}
		//
		internal double? bkke(string sKey) {
			if (bkjm() == null) {
				if (bkjd() != null) { bkjd().bbmz(typeof(dmc).Name, (bkjj() != null) ? bkjj().GetType().Name : "$WE293E348", bkjj()); }
				return null;
			}
			Atom cItem = bkjm()[sKey];
			Atom i = m_cDoc.aibh(cItem);
			if (bkjd() != null) { bkjd().bbmy(cItem as ain); }
			if (i == null) { return null; }
			if (i is vk) { return ((vk)i).oao(); }
			if (bkjd() != null) { bkjd().bbmz(typeof(vk).Name, i.GetType().Name, i); }
			return null;
		}
		//
		internal double? bkkf(bce cArray, int nIndex) {
			int c = (cArray != null) ? cArray.Count : 0;
			if (nIndex < 0 || nIndex >= c) { return null; }
			Atom i = m_cDoc.aibh(cArray[nIndex]);
			if (i == null) { return null; }
			if (i is vk) { return ((vk)i).oao(); }
			if (bkjd() != null) { bkjd().bbmz(typeof(vk).Name, i.GetType().Name, i); }
			return null;
		}
		//
		internal void bkkg(string sKey, double? value) {
			if (value == null) {
				bkjm().azwt(sKey);
			}
			else {
				bkjm()[sKey] = new vk(value.Value);
			}
		}
		//
		internal void bkkh(bce cArray, int nIndex, double? value) {
			if (value == null) {
				cArray[nIndex] = null;
			}
			else {
				cArray[nIndex] = new vk(value.Value);
			}
		}
		//
		internal string bkki(string sKey) {
			if (bkjm() == null) {
				if (bkjd() != null) { bkjd().bbmz(typeof(dmc).Name, (bkjj() != null) ? bkjj().GetType().Name : "$WE293E348", bkjj()); }
				return null;
			}
			Atom cItem = bkjm()[sKey];
			Atom i = m_cDoc.aibh(cItem);
			if (bkjd() != null) { bkjd().bbmy(cItem as ain); }
			if (i == null) { return null; }
			// Same read pattern as bkjw, but checks for yy and reads pdt.
			if (i is yy) { return ((yy)i).pdt(); }
			if (bkjd() != null) { bkjd().bbmz(typeof(yy).Name, i.GetType().Name, i); }
			return null;
		}
		//
		internal void bkkj(string sKey, string value) {
			if (value == null) {
				bkjm().azwt(sKey);
			}
			else {
				bkjm()[sKey] = new yy(value);
			}
		}
		//
		internal bool? bkkk(string sKey) {
			if (bkjm() == null) {
				if (bkjd() != null) { bkjd().bbmz(typeof(dmc).Name, (bkjj() != null) ? bkjj().GetType().Name : "$WE293E348", bkjj()); }
				return null;
			}
			Atom cItem = bkjm()[sKey];
			Atom i = m_cDoc.aibh(cItem);
			if (bkjd() != null) { bkjd().bbmy(cItem as ain); }
			if (i == null) { return null; }
			// Same read pattern, but checks for iz and reads irl.
			if (i is iz) { return ((iz)i).irl(); }
			if (bkjd() != null) { bkjd().bbmz(typeof(iz).Name, i.GetType().Name, i); }
			return null;
		}
		//
		internal void bkkl(string sKey, bool? value) {
			if (value == null) {
				bkjm().azwt(sKey);
			}
			else {
				bkjm()[sKey] = new iz(value.Value);
			}
		}
		//
		internal T bkkm<T>(string sKey, bool bRequireRef, Element.enn fnFactory) where T : Element, new() {
			if (bkjm() == null) {
				if (bkjd() != null) { bkjd().bbmz(typeof(dmc).Name, (bkjj() != null) ? bkjj().GetType().Name : "$WE293E348", bkjj()); }
				return null;
			}
			Atom cItem = bkjm()[sKey];
			// A missing key gives null with no report. A direct entry where a reference is
			// required is only reported through bcrc; construction continues.
			if (cItem == null) { return null; }
			if (bRequireRef && (cItem is ain) == false) {
				if (bkjd() != null) { bkjd().bcrc(); }
			}
			// The key is passed as the factory context, so a factory can choose a type by key.
			T h_LinkedObject = bkjf<T>(fnFactory, cItem, bkjh(), sKey);
			// A failed construction is reported with a null actual type name.
			if (h_LinkedObject == null && bkjd() != null) { bkjd().bbmz(typeof(T).Name, null, cItem); }
			return h_LinkedObject;
		}
		//
		internal T bkkn<T>(string sKey, bool bRequireRef, Element.enn fnFactory, T cValue) where T : Element, new() {
			if (bkjm() == null) { return null; }
			// The setter throws only when a reference is required and the value has none. A null
			// value skips the check and removes the key.
			if (bRequireRef && cValue != null) {
				if (cValue.bkji() == null) { throw new ArgumentException("$HBC76CF58"); }
			}
			if (cValue != null) {
				bkjm()[sKey] = cValue.bkjk();
			}
			else {
				bkjm().azwt(sKey);
			}
			return cValue;
		}
		//
		internal T bkko<T>(int nIndex, bool bRequireRef, Element.enn fnFactory) where T : Element, new() {
			// An array-indexed version of bkkm. Each report is preceded by bbmx with the index, so
			// the drm knows the position.
			if (bkjn() == null) { return null; }
			Atom cItem = bkjn()[nIndex];
			if (cItem == null) { return null; }
			if (bRequireRef && (cItem is ain) == false) {
				if (bkjd() != null) { bkjd().bbmx(nIndex); bkjd().bcrc(); }
			}
			T h_LinkedObject = bkjf<T>(fnFactory, cItem, bkjh(), nIndex);
			if (h_LinkedObject == null && bkjd() != null) { bkjd().bbmx(nIndex); bkjd().bbmz(typeof(T).Name, null, cItem); }
			return h_LinkedObject;
		}
		//
		internal T bkkp<T>(int nIndex, bool bRequireRef, Element.enn fnFactory, T cValue) where T : Element, new() {
			if (bkjn() == null) { return null; }
			if (bRequireRef && cValue != null) {
				if (cValue.bkji() == null) { throw new ArgumentException("$HBC76CF58"); }
			}
			if (cValue != null) {
				bkjn()[nIndex] = cValue.bkjk();
			}
			else {
				// A null value removes the entry and shifts later entries down. For example, index
				// 1 of [a,b,c] leaves [a,c], unlike bkkz, which blanks the slot.
				bkjn().RemoveAt(nIndex);
			}
			return cValue;
		}
		//
		internal DictElement<T> bkkq<T>(string sKey, bool bRequireRef, Element.enn fnFactory) where T : Element, new() {
			// The dictionary itself is fetched without a factory or a reference requirement. The
			// caller's factory and flag are then applied to the dictionary's own entries.
			DictElement<T> h_Dict = bkkm<DictElement<T>>(sKey, false, null);
			if (h_Dict != null) {
				h_Dict.bkfc(fnFactory);
				h_Dict.bkff(bRequireRef);
			}
			return h_Dict;
		}
		//
		internal DictElement<T> bkkr<T>(string sKey, bool bRequireRef, Element.enn fnFactory, DictElement<T> cValue) where T : Element, new() {
			// Stores through bkkn with no reference requirement, then passes the entry settings to
			// the stored value.
			this.bkkn<DictElement<T>>(sKey, false, null, cValue);
			if (cValue != null) {
				cValue.bkfc(fnFactory);
				cValue.bkff(bRequireRef);
			}
			return cValue;
		}
		//
		internal ArrayElement<T> bkks<T>(string sKey, bool bRequireRef, bool bAllowSingle, bool bOption, Element.enn fnFactory) where T : Element, new() {
			if (bkjm() == null) {
				if (bkjd() != null) { bkjd().bbmz(typeof(dmc).Name, (bkjj() != null) ? bkjj().GetType().Name : "$WE293E348", bkjj()); }
				return null;
			}
			Atom cItem = bkjm()[sKey];
			// A missing key, or one whose entry resolves to nothing, gives null with no report.
			if (cItem == null) { return null; }
			Atom h_Array = bkjh().aibh(cItem);
			if (h_Array == null) { return null; }
			bce h_ArrayAtom = h_Array as bce;
			if (bkjd() != null && h_ArrayAtom != null) { bkjd().bbmy(cItem as ain); }
			aob h_ArrayLocator = null;
			// When the entry is a single non-array value and bAllowSingle is set, the original
			// entry, which may be a reference, is wrapped in a new one-item bce. The aob locator
			// ties that wrapper back to this dictionary and key. A real array keeps a null
			// locator.
			if (h_ArrayAtom == null) {
				if (bAllowSingle == false) { return null; }
				h_ArrayAtom = new bce();
				h_ArrayAtom.acfw(cItem);
				h_ArrayLocator = new aob(bkjm(), sKey, h_ArrayAtom);
			}
			ArrayElement<T> h_LinkedObject = new ArrayElement<T>(h_ArrayAtom, bkjh());
			if (h_LinkedObject == null && bkjd() != null) { bkjd().bbmz(typeof(T).Name, null, cItem); }
			h_LinkedObject.bkbm(h_ArrayLocator);
			h_LinkedObject.bkbk(bOption);
			h_LinkedObject.bkbf(fnFactory);
			h_LinkedObject.bkbi(bRequireRef);
			return h_LinkedObject;
		}
		//
		internal ArrayElement<T> bkkt<T>(string sKey, bool bRequireRef, bool bAllowSingle, bool bOption, Element.enn fnFactory, ArrayElement<T> cValue) where T : Element, new() {
			if (bkjm() == null) { return null; }
			if (cValue != null) {
				// The value's locator is replaced with aob.wjj of its current one before the value
				// is stored under the key. Options are applied after storing.
				cValue.bkbm(aob.wjj(cValue.bkbl()));
			}
			if (cValue != null) {
				bkjm()[sKey] = cValue.bkjk();
			}
			else {
				bkjm().azwt(sKey);
			}
			if (cValue != null) {
				cValue.bkbk(bOption);
				cValue.bkbf(fnFactory);
				cValue.bkbi(bRequireRef);
			}
			return cValue;
		}
		//
		internal AtomicArrayElement<T> bkku<T>(string sKey, bool bAllowSingle, AtomicTypes eType) {
			if (bkjm() == null) {
				if (bkjd() != null) { bkjd().bbmz(typeof(dmc).Name, (bkjj() != null) ? bkjj().GetType().Name : "$WE293E348", bkjj()); }
				return null;
			}
			Atom ti = bkjm()[sKey];
			if (ti == null) { return null; }
			Atom h_Array = bkjh().aibh(ti);
			if (h_Array == null) { return null; }
			bce h_ArrayAtom = h_Array as bce;
			if (bkjd() != null && h_ArrayAtom != null) { bkjd().bbmy(ti as ain); }
			aob h_ArrayLocator = null;
			if (h_ArrayAtom == null) {
				if (bAllowSingle == false) { return null; }
				h_ArrayAtom = new bce();
				// Unlike bkks, the resolved atom is wrapped here, not the original entry, so a
				// reference is not kept inside the one-item array.
				h_ArrayAtom.acfw(h_Array);
				h_ArrayLocator = new aob(bkjm(), sKey, h_ArrayAtom);
			}
			AtomicArrayElement<T> h_LinkedObject = new AtomicArrayElement<T>(h_ArrayAtom, bkjh());
			if (h_LinkedObject == null && bkjd() != null) { bkjd().bbmz(typeof(T).Name, null, ti); }
			if (bkjd() != null) { bkjd().bbmy(ti as ain); }
			h_LinkedObject.bkdh(h_ArrayLocator);
			h_LinkedObject.bkdf(eType);
			return h_LinkedObject;
		}
		//
		internal AtomicArrayElement<T> bkkv<T>(string sKey, AtomicTypes eType, AtomicArrayElement<T> cValue, IList<T> cValues) {
			if (bkjm() == null) { return null; }
			if (cValue != null) {
				// An existing value is re-located and emptied first. A null cValues then removes
				// the key and returns null. Otherwise a missing cValue gets a new bce stored under
				// the key, and every item is appended in order.
				cValue.bkdh(aob.wjj(cValue.bkdg()));
				cValue.Clear();
			}
			if (cValues == null) {
				bkjm().azwt(sKey);
				return null;
			}
			if (cValue == null) {
				bce h_NewArray = new bce();
				bkjm()[sKey] = h_NewArray;
				cValue = new AtomicArrayElement<T>(h_NewArray, bkjh());
				cValue.bkdf(eType);
			}
			foreach (T item in cValues) {
				cValue.Add(item);
			}
			return cValue;
		}
		//
		internal bro bkkw() {
			// Requires a dmc with the fixed key present. The new bro binds to the same reference
			// or atom as this element, and a failed bind is accepted when this is a dqq.
			if (bkjm() == null || bkjm()["$AF0C3E51"] == null) { return null; }
			bro h_ExtGState = new bro();
			if (h_ExtGState.ffq(bkjk(), bkjh()) == false && (this is dqq) == false) { return null; }
			h_ExtGState.bkjc(this);
			return h_ExtGState;
		}
		//
		internal amd bkkx() {
			if (bkjb() != null) { return null; } // top level only
			if (bkjm() == null) { return null; }
			// The cfk.ampc factory chooses the concrete type. The parent link set next marks the
			// result as nested, so its own bkkx and bkky return null.
			amd h_ProcSet = bkjf<amd>(new Element.enn(cfk.ampc), bkjk(), bkjh(), null);
			if (h_ProcSet != null) { h_ProcSet.bkjc(this); }
			return h_ProcSet;
		}
		//
		internal bca bkky() {
			if (bkjb() != null) { return null; } // top level only
			if (bkjm() == null) { return null; }
			bca h_ColorSpace = bkjf<bca>(new Element.enn(cfk.ampd), bkjk(), bkjh(), null);
			if (h_ColorSpace != null) { h_ColorSpace.bkjc(this); }
			return h_ColorSpace;
		}
		//
		internal bool bkkz(string sKey) {
			int h_LenComp = sKey.Length;
			// A key is special when its fifth character is '_'. For example, "ABCD_x" gives true,
			// while "AB_" (length 3) gives true only if it has the prefix.
			if (h_LenComp >= 5 && sKey[4] == '_') { return true; }
			if (sKey.StartsWith("$C4D1E7A2")) { return true; }
			return false;
		}
		//
		internal virtual void ffr(List<string> cNames) {
			// nothing to resolve
		}
		public virtual cun ffs(string sKey) {
			// The fixed resources key is tested first, so it gets agi even under breakpoint
			// rendering or inclusion. Keys that match nothing get afv.
			if (sKey == "$B2E9F64D") { return cun.agi; }
			if (((bkix()) || (bkiz() != null && bkiz().Contains(sKey) == true))) { return cun.afa; }
			if (bkkz(sKey)) { return cun.afa; }
			return cun.afv;
		}
		//
		public virtual void fft(drm cVisitor) {

			try {
				// Returning here still runs the finally block, so bbmy and bbmv are called even
				// for a skipped element.
				if (cVisitor.bbmu(this) == false) { return; }
				// skip breakpoint traversal of nested Elements
				if ((bkjb() == null && bkjm() != null)) {
					using (dmc.dmh e = bkjm().azwy()) {
						while (e.MoveNext()) {
							var h_cEntry = e.Current;

							cun h_BreakPointStyle;
							// Keys classified other than afv go to bcqy with their classification,
							// and all the rest go to bcqz.
							if ((h_BreakPointStyle = ffs(h_cEntry.Key)) != cun.afv) {
								cVisitor.bcqy(h_cEntry.Key, h_BreakPointStyle);
							}
							else {
								cVisitor.bcqz(h_cEntry.Key);
							}
						}
					}
					// Resources are visited after every key, through the cached bkla, so earlier
					// reads share the same instance.
					cip h_cres = bkla();
					if (h_cres != null) { h_cres.fft(cVisitor); }
				}
			}
			catch(Exception cEx) {
				// The exception is handed to the visitor and not rethrown, so one failing element
				// does not stop the traversal.
				cVisitor.bcre(this, cEx);
			
			}
			finally {
				// Only top-level elements report their reference; a direct element reports null.
				if (bkjb() == null) { cVisitor.bbmy(bkji()); }
				cVisitor.bbmv(this);
			}
		}
		//
		public virtual void ffy() {
			// Forces the next bkla call to reload from the dictionary.
			m_cDictResources = null;
		}
		public cip bkla() {
			if (m_cDictResources == null) {
				// A reference is required, and a null result is not cached, so an absent key is
				// looked up again on each call.
				m_cDictResources = bkkm<cip>("$B2E9F64D", true, null);
			}
			return m_cDictResources;
		}
		public void bklb(cip cResources) {
			// Throws when cResources has no reference. A null argument removes the key and clears
			// the cache.
			m_cDictResources = bkkn<cip>("$B2E9F64D", true, null, cResources);
		}
		//
		#endregion // Public
	}
}
