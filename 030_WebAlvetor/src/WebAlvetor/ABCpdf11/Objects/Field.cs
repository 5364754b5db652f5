/*
 * Wraps a form-field dictionary of a PDF document and reads or writes its properties, some
 * straight from the dictionary through typed keys and others through the document's info strings
 * keyed by object id. Value, appearance and reset operations go to the widget annotations reached
 * by walking the field's Kids array, and the setters require exactly one such annotation. Child
 * fields are built lazily from the document's PDF map and cached in kids, and parsed names are
 * cached in _FieldNames until SetFieldNames clears both. Font, size and background color are read
 * from and written back into the operator array returned by Rectangle, so those setters rewrite
 * that whole array.
 */
using System;
    using System.Diagnostics;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Objects
{
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.ComponentModel;

	[Category("Component")]
	internal partial class Field : ProtectedObject, IEquatable<Field> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FieldList kids;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string[] _FieldNames = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor _Color;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field _Parent;

		internal Field(PdfTypedDictionary d, PdfDataCollection c, Field aParent)
			: base(d, c) {
			_Parent = aParent;
		}

		/// <hide/>
		[Category("Settings")]
		[Description("Test whether the two Fields are the same.")]
		public bool Equals(Field other) {
			return base.Equals(other);
		}

		public string Name() {
			return Lifetime.Keep<string>(this, dict.GetString(Keys.T, 0));
		}

		public void SetName(string value) {
			dict.SetString(Keys.T, 0, value);
			// GC.KeepAlive keeps this object reachable until the dictionary write has finished, so
			// finalization cannot run during the call.
			GC.KeepAlive(this);
		}

		public PdfFieldType FieldType() {
			PdfFieldType ret = GetFieldType(dict);
			GC.KeepAlive(this);
			return ret;
		}

		public string[] FieldNames() {
			// Parsed once; later changes to the stored names are not seen until SetFieldNames
			// resets the cache.
			if (_FieldNames == null)
				_FieldNames = GetFieldNames();
			return _FieldNames;
		}

		public string AlternateName() {
			return Lifetime.Keep<string>(this, dict.GetString(Keys.TU, 0));
		}

		public XForm Appearance() {
			// The State value is used as the index into _Doc; a result that is not an XForm, or no
			// attached document, gives null.
			if (_Doc != null)
				return _Doc[State()] as XForm;
			else
				return null;
		}

		public void SetAppearance(XForm f) {
			ReferencedAnnotation(true).SetAppearance(f);
		}

		public virtual int State() {
			return Lifetime.Keep<int>(this, dict.GetInt(Keys.State, 0));
		}

		public virtual void SetState(int value) {
			// The value indexes _Doc, and anything that is not an XForm is passed on as a null
			// appearance.
			SetAppearance(_Doc == null ? null : _Doc[value] as XForm);
		}

		public Field Parent() {
			return _Parent;
		}

		public FieldValue Value() {
			// Without a document the raw Value entry is returned; otherwise the value comes from
			// the single associated annotation, and zero or several annotations give an empty
			// FieldValue.
			if (GetDoc() == null)
				return new FieldValue(Lifetime.Keep<string>(this, dict.GetString(Keys.Value, 0)));
			Annotation[] anns = AssociatedAnnotations();
			if (anns.Length != 1)
				return new FieldValue();
			return anns[0].Value();
		}

		public void SetValue(FieldValue value) {
			if (value == null)
				throw new NullReferenceException();
			ReferencedAnnotation(true).SetValue(value);
		}

		public FieldList Kids() {
			if (kids == null) {
				// An id of 0 gives an empty list without consulting the map.
				int id = IdNumber();
				kids = id == 0 ? new FieldList(new Field[0], new string[0]) : GetKids(this, _Doc);
			}
			return kids;
		}

		[Category("Settings")]
		public bool IsFieldNameReference() {
			return Lifetime.Keep<bool>(this, dict.GetBool(Keys.FieldNameReference, 0));
		}

		[Category("Settings")]
		public void ClearFieldNames() {
			SetFieldNames(0);
		}

		[Category("Settings")]
		public Annotation[] AssociatedAnnotations() {
			// Walks the field and its Kids with no practical depth limit, collecting each
			// reachable id once; the set also ends cycles. The field's own id is in the set and is
			// kept only if the collection yields an Annotation for it. Result order follows
			// HashSet enumeration, not Kids order.
			System.Collections.Generic.HashSet<int> set = new System.Collections.Generic.HashSet<int>();
			IncludeRelatedAnnotations(this, int.MaxValue, set, null);
			System.Collections.Generic.List<Annotation> annotations = new System.Collections.Generic.List<Annotation>();
			Annotation annotation;
			foreach (int id in set) {
				annotation = GetDoc().ObjectCollection()[id] as Annotation;
				if (annotation != null)
					annotations.Add(annotation);
			}
			return annotations.ToArray();
		}

		 private Annotation ReferencedAnnotation(bool throwOnFailure) {
			// With throwOnFailure false, zero or several annotations give null; with true, both
			// cases throw ArgumentOutOfRangeException.
			Annotation[] anns = AssociatedAnnotations();
			if (anns.Length == 0 && throwOnFailure)
				throw new ArgumentOutOfRangeException(Util.ModifyResourceString("Field.NoAssociatedWidget"));
			if (anns.Length > 1 && throwOnFailure)
				throw new ArgumentOutOfRangeException(Util.ModifyResourceString("Field.TooManyAssociatedWidgets"));
			return anns.Length == 1 ? anns[0] : null;
		}

		[Category("Settings")]
		public Field[] RelatedFields(int levels) {
			 System.Collections.Generic.List<Field> fields = new System.Collections.Generic.List<Field>();
			// Depth-first with levels as the depth limit: 1 gives only direct kids, 0 or less an
			// empty array. The field itself is never included.
			IncludeRelatedFields(this, levels, new System.Collections.Generic.HashSet<int>(), fields);
			return fields.ToArray();
		}

		public string ExportValue() {
			return Lifetime.Keep<string>(this, dict.GetString(Keys.ExportValue, 0));
		}

		public string DefaultValue() {
			return Lifetime.Keep<string>(this, dict.GetString(Keys.DV, 0));
		}

		public bool Hidden() {
			return Lifetime.Keep<bool>(this, dict.GetBool(Keys.Hidden, 0));
		}

		public HighlightMode Highlight() {
			return (HighlightMode)GetDoc().GetInfoInt(IdNumber(), "H");
		}

		public void SetHighlight(HighlightMode value) {
			GetDoc().SetInfo(IdNumber(), "H", ((int)value).ToString());
		}

		public CaptionPosition Caption() {
			// Inherits the value from the nearest ancestor that sets one (see GetCaption); an
			// empty result gives the enum default, and non-numeric text makes int.Parse throw.
			string c = GetCaption(GetDoc(), IdNumber(), "CA");
			if (!string.IsNullOrEmpty(c))
				return (CaptionPosition)int.Parse(c);
			return default(CaptionPosition);
		}

		public void SetCaption(CaptionPosition value) {
			GetDoc().SetInfo(IdNumber(), "CA", ((int)value).ToString());
		}

		public PdfArray Rectangle() {
			// Null only when GetCaption finds the Field.None marker; otherwise the text is parsed
			// back into an array.
			string s = GetCaption(GetDoc(), IdNumber(), "Rect");
			if (s == null)
				return null;
			return PdfArray.FromString(s);
		}

		public void SetRectangle(PdfArray value) {

			// A null array is stored as an empty string; otherwise ToString's text is stored
			// without its first and last characters.
			if (value == null) {
				GetDoc().SetInfo(IdNumber(), "Rect", string.Empty);
			} else {
				string s = value.ToString();
				GetDoc().SetInfo(IdNumber(), "Rect", s.Substring(1, s.Length - 2));
			}
		}

		public PdfFont Font() {
			// Null when there is no array, no BT operator or any lookup fails, since
			// GetFontAndSize is called with throwOnFailure false.
			Tuple<PdfFont, double> ret = GetFontAndSize(false);
			if (ret == null)
				return null;

			return ret.Item1;
		}

		public double? FontSize() {
			Tuple<PdfFont, double> ret = GetFontAndSize(false);
			if (ret == null)
				return null;

			return ret.Item2;
		}

		/// <summary>
		/// Finds the last BT operator in the Rectangle array and reads its operands as a resource
		/// name and a real size. The name is turned into an object id through a root info lookup,
		/// and that object must be a PdfFont. Every failure, including a bad cast, throws inside
		/// the try; the catch rethrows only when throwOnFailure is set and otherwise yields null.
		/// </summary>
		private Tuple<PdfFont, double> GetFontAndSize(bool throwOnFailure) {
			Tuple<PdfFont, double> ret;
			try	{
				PdfArray list = Rectangle();
				if (list == null) {
					ret = null;
					return ret;
				}
				IList<Tuple<string, int>> ops = PdfOperator.FindOperators(list, new string[] {"BT"});
				if (ops.Count==0)
					throw new ArgumentException(Util.ModifyResourceString("Field.DoesNotHaveAppearance"));
				// Item2 is the operator's index in the array; ParametersAt gives the operands that
				// precede it.
				Atom[] parms = PdfOperator.ParametersAt(list, ops[ops.Count-1].Item2);
				if (parms==null)
					throw new ArgumentException(Util.ModifyResourceString("Field.SignatureHasNoAppearance"));
				int wid = GetDoc().GetInfoInt(GetDoc().Root(), Util.ModifyResourceString("Field.SignatureCannotGetAppearanceDictionaryId")+((PdfName)parms[0]).Text()+Util.ModifyResourceString("Comma_Space"));	
				if (wid==0)
					throw new ArgumentException(Util.ModifyResourceString("Field.SignatureAppearanceIsNotReference"));
					PdfFont font = GetDoc().ObjectCollection()[wid] as PdfFont;
					if (font==null)
						throw new ArgumentException(Util.ModifyResourceString("Field.SignatureCannotGetAppearanceDictionary"));
					ret = new Tuple<PdfFont, double>(font, ((PdfReal)parms[1]).GetDouble());					
			
			} catch {
				if (throwOnFailure)
					throw;
				ret = null;
			}
			return ret;
		}

		[Category("Operation")]
		public void SetFont(PdfFont font, double fontSize) {
			// fsk is the key under which the font is registered in the form resources; with a null
			// font nothing is added and the old operator is only removed.
			string fsk	= font!=null ? GetDoc().FormResources().AddResource(font,Util.ModifyResourceString("Field.Font"),Util.ModifyResourceString("Field.DR/Font")) : null;
			int cntReplace = 0;
			PdfArray list = Rectangle();
			if (list!=null) {
				IList<Tuple<string, int>> ops = PdfOperator.FindOperators(list, new string[] {"BT"});
				// newEnd is one past the last BT, and the three atoms ending there (name, size,
				// BT) are removed. Example: BT at index 7 gives newEnd 8 and cntReplace 5,
				// removing indices 5 to 7; Math.Max keeps the start at 0 when BT is near the
				// front.
				int newEnd = ops.Count>0 ? ops[ops.Count-1].Item2+1 : 0;
				if (newEnd>0) {
					cntReplace = Math.Max(0, newEnd-3);
					list.RemoveRange(cntReplace, newEnd-cntReplace);
				}
			}
			if (font!=null) {
				if (list==null)
					list = new PdfArray();
				// Each insert goes at the same index, so inserting in reverse leaves name, size,
				// BT in that order at cntReplace.
				list.Insert(cntReplace, new PdfOperator("BT"));
				list.Insert(cntReplace, new PdfReal(fontSize));
				list.Insert(cntReplace, new PdfName(fsk));
			}
			// A null font with no existing array passes null, which SetRectangle stores as an
			// empty string.
			SetRectangle(list);
		}

		/// <exclude>
		/// public XColor BackColor()
		/// </exclude>
		public XColor BackColor() {
			// Built once; falls back to gray 0 when there is no array or it yields no color.
			// SetParent registers a callback that calls SetBackColor on this field with a color.
			if (_Color==null) {
				PdfArray backColor = Rectangle();
				if (backColor != null)
					_Color = XColor.FromArray(backColor);
				if (_Color == null)
					_Color = XColor.FromGray(0);
				_Color.SetParent(new XColor.FailedInvertColorDelegate((color, owner) => ((Field)owner).SetBackColor(color)), this);
			}
			return _Color;
		}

		/// <exclude>
		/// public void BackColor(XColor value)
		/// </exclude>
		public void SetBackColor(XColor value) {
			if (value == null)
				throw new ArgumentNullException (Util.ModifyResourceString("XColor_SetARGB_ValueNull"));
			PdfArray list = Rectangle();
			// The color operator's operands precede it, so removal starts cnt places earlier and
			// covers cnt + 1 atoms. Example: operator at 6 with 3 operands removes indices 3 to 6
			// and the new color goes at 3. Without a color operator it is appended; without an
			// array a new one is started.
			int loc = list == null ? -1 : XColor.FindColorFormatLocation(list);
			if (loc >= 0) {
				Atom[] ops = PdfOperator.ParametersAt(list, loc);
				int cnt = ops == null ? 0 : ops.Length;
				loc = loc - cnt;
				list.RemoveRange(loc, cnt + 1);
			} else if (list != null) {
				loc = list.Count;
			} else {
				list = new PdfArray();
				loc = 0;
			}
			value.AddToArray(list, loc, false);
			// The cached color is disposed only when a different object is passed; BackColor then
			// rebuilds it from the stored array.
			if (_Color != null && !ReferenceEquals(value, _Color)) {
				_Color.Dispose();
				_Color = null;
			}
			SetRectangle(list);
		}

		[Category("Settings")]
		public void Reset() {
			foreach (Annotation ann in AssociatedAnnotations())
				ann.Reset();
		}

		/// <summary>
		/// Walks up the Parent chain through info lookups, at most 100 steps, returning the first
		/// value that is non-empty and not the Field.None string. Failing that it reads a
		/// root-level entry built from a prefix and the key; that entry equal to Field.None gives
		/// null, so an empty string can still be returned.
		/// </summary>
		internal static string GetCaption(Doc doc, int id, string n) {
			string r = string.Empty;
			for (int i = 0; i < 100; i++) {
				r = doc.GetInfo(id, n);
				if (r.Length > 0 && r != Util.ModifyResourceString("Field.None"))
					return r;
				id = doc.GetInfoInt(id, "Parent");
				if (id == 0)
					break;
			}
			r = doc.GetInfo(doc.Root(), Util.ModifyResourceString("Field.AP.") + n);
			if (r == Util.ModifyResourceString("Field.None"))
				return null;
			return r;
		}

		/// <summary>
		/// Reads child ids and a matching string array from this field's map entry. Each id becomes
		/// a Field, a PdfCollection when its type is Collection, or a null slot when the object is
		/// dead, so positions stay aligned with o.
		/// </summary>
		internal static FieldList GetKids(Field f, PdfDataCollection doc) {
			int id = f != null ? f.IdNumber() : 0;
			int[] s = null;
			string[] o = null;
			PdfMap map = doc != null ? doc.GetPdfMap() : null;
			Util.ParseSet(map != null ? map.MapField(id) : string.Empty, Util.ModifyResourceString("Field.FIELD_SET"), out s, out o);
			Field[] items = new Field[s.Length];
			PdfTypedDictionary pid;
			for (int i = 0; i != s.Length; i++) {
				pid = map._Doc.ObjectFromId(s[i]);
				if (pid.IsDead())
					items[i] = null;
				else if (GetFieldType(pid) == PdfFieldType.Collection)
					items[i] = new PdfCollection(pid, map._Doc, f);
				else
					items[i] = new Field(pid, map._Doc, f);
			}
			return new FieldList(items, o);
		}

		private void IncludeRelatedFields(Field field, int levels, System.Collections.Generic.HashSet<int> includedFields, System.Collections.Generic.List<Field> fields) {
			if (field == null || levels <= 0)
				return;

			foreach (Field subField in field.Kids()) {
				// The shared id set stops a field being visited twice, even when reached under
				// another parent.
				if (subField != null && !includedFields.Contains(subField.IdNumber())) {
					includedFields.Add(subField.IdNumber());
					fields.Add(subField);
					IncludeRelatedFields(subField, levels - 1, includedFields, fields);	
				}
			}
		}

		private static void IncludeRelatedAnnotations(ProtectedObject d, int levels, System.Collections.Generic.HashSet<int> includedAnnots, System.Collections.Generic.List<ProtectedObject> annots) {
			// levels drops by one per Kids level, and the id is recorded before recursing, so
			// cycles in Kids end.
			if (levels <= 0 || d == null || includedAnnots.Contains(d.IdNumber()))
				return;

			includedAnnots.Add(d.IdNumber());
			if (annots != null)
				annots.Add(d);

			PdfArray kids = d.Resolve(Atom.GetItem(d.GetAtom(), "Kids")) as PdfArray;
			if (kids != null)
				for (int i = 0; i < kids.Count; i++)
					IncludeRelatedAnnotations(d.ResolveObject(kids[i]), levels - 1, includedAnnots, annots);
		}

		internal static PdfFieldType GetFieldType(PdfTypedDictionary d) {
			// Compares the FT string with each known type name; anything unmatched, including a
			// missing entry, stays None.
			string str = d.GetString(Keys.FT, 0);
			PdfFieldType tp = PdfFieldType.None;
			if (str == Util.ModifyResourceString("PdfFieldType.Any"))
				tp = PdfFieldType.Any;
			else if (str == Util.ModifyResourceString("PdfFieldType.Button"))
				tp = PdfFieldType.Button;
			else if (str == Util.ModifyResourceString("PdfFieldType.Choice"))
				tp = PdfFieldType.Choice;
			else if (str == Util.ModifyResourceString("PdfFieldType.Signature"))
				tp = PdfFieldType.Signature;
			else if (str == Util.ModifyResourceString("PdfFieldType.Text"))
				tp = PdfFieldType.Text;
			else if (str == StringTable.Get(-715244142))
				tp = PdfFieldType.Other;
			else if (str == Util.ModifyResourceString("PdfFieldType.Collection"))
				tp = PdfFieldType.Collection;
			return tp;
		}

		/// <summary>
		/// Recurses into every child first, with depth capped at 100, then drops the cached kids
		/// and names and removes this id from the field table, so later Kids or FieldNames calls
		/// rebuild from the document. An id of 0 stops without changes.
		/// </summary>
		internal void SetFieldNames(int depth) {
			// avoid stack recursion
			if (depth > 100)
				return;
			if (IdNumber() == 0)
				return;
			if (kids == null)
				kids = GetKids(this, _Doc);
			foreach (Field kid in kids) {
				if (kid != null)
					kid.SetFieldNames(depth + 1);
			}
			kids = null;
			_FieldNames = null;
			SetNativeFieldNames();
		}

		internal void SetNativeFieldNames() {
			dict.GetInt(Keys.FieldCount, 0);
			_Doc.GetFieldTable().Remove(IdNumber());
			GC.KeepAlive(this);
		}

		internal string[] GetFieldNames() {
			string s = dict.GetString(Keys.FieldNames, 0);

			GC.KeepAlive(this);
			return Util.ParseArray(s, Util.ModifyResourceString("Field.FIELD_ARRAY_SEPARATOR"));
		}

		/// <exclude>
		/// public string[] Options()
		/// </exclude>
		[Category("Settings")]
		public string[] Options() {
			int i;
			Atom item;
			// Each Opt entry is either a string or an array whose first item is used; anything
			// else becomes an empty string, keeping one result per entry. A missing Opt gives an
			// empty array.
			PdfArray options = Resolve(Atom.GetItem(GetAtom(), "Opt")) as PdfArray;
			int cnt = options != null ? options.Count : 0;
			string[] ret = new string[cnt];
			for(i = 0; i<cnt; i++) {
				item = Resolve(options[i]);
				if (item is PdfArray)
					item = Resolve(Atom.GetItemAt(item, 0));
				if (item is PdfString)
					ret[i] = ((PdfString)item).GetUnicode();
				else
					ret[i] = string.Empty;
			}
			return ret;
		}

		/// <exclude>
		/// protected override void OnDispose(bool disposing)
		/// </exclude>
		[Category("Settings")]
		[Description("Dispose of the Field.")]
		protected override void OnDispose(bool disposing) {
			// When disposing, the owned color is disposed too; from a finalizer it is only
			// detached from this field.
			if (_Color != null) {
				if (disposing)
					_Color.Dispose();
				else
					_Color.SetParent(null, null);
			}
			base.OnDispose(disposing);
		}
	}
}
