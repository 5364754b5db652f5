/*
 * Builds a resource dictionary. The constructor adds a /ProcSet array, and the /XObject,
 * /ExtGState, /Pattern and /Font sub-dictionaries are created on their first add or lookup. Each
 * sub-dictionary is an ExternalDictionary that passes key and reference checks to the HasKey and
 * FindReference delegates, together with its own key without the slash. Each category passes its
 * fixed name prefix and its own hint field, by ref, to PdfDictionary.AddReference or
 * GetReferenceName.
 */
namespace WebAlvetor.FlashEngine {
	using System.Collections.Generic;

	internal sealed class PdfResourceDictionary : PdfDictionary {
		/// <summary>
		/// dictKey is the sub-dictionary key without its slash, e.g. "Font" for /Font.
		/// </summary>
		public delegate bool HasKeyMethod(string dictKey, string key);
		public delegate string FindReferenceMethod(string dictKey, IndirectObject obj);

		/// <summary>
		/// Each prefix is passed to PdfDictionary when it generates resource names for its
		/// category.
		/// </summary>
		private const string xObjectPrefix = "/Iabc";
		private const string extGStatePrefix = "/Gabc";
		private const string patternPrefix = "/Pabc";
		private const string fontPrefix = "/Fabc";

		/// <summary>
		/// Each sub-dictionary stays null until its first use, and Clear sets it back to null.
		/// </summary>
		private PdfDictionary _xObjectDict;
		private int _xObjectHint;
		private PdfDictionary _extGStateDict;
		private int _extGStateHint;
		private PdfDictionary _patternDict;
		private int _patternHint;
		private PdfDictionary _fontDict;
		private int _fontHint;
		private HasKeyMethod _hasKey;
		private FindReferenceMethod _findReference;

		// ExternalDictionary

		private sealed class ExternalDictionary : PdfDictionary {
			private PdfResourceDictionary _resourceDict;
			private string _dictKey;

			public ExternalDictionary(PdfResourceDictionary dict, string dictKey) {
				_resourceDict = dict;
				_dictKey = dictKey;
			}

			protected override bool HasExternalKey(string extKey) {
				// Each delegate is read at call time, so assigning HasKey or FindReference after
				// the sub-dictionaries exist still takes effect. When a delegate is unset, the
				// base behaviour is used.
				return (_resourceDict._hasKey == null ? base.HasExternalKey(extKey) : _resourceDict._hasKey.Invoke(_dictKey, extKey));
			}

			protected override string FindExternalReference(IndirectObject obj) {
				return (_resourceDict._findReference == null ? base.FindExternalReference(obj) : _resourceDict._findReference.Invoke(_dictKey, obj));
			}
		}

		// constructor

		public PdfResourceDictionary() {
			// The capacity of 5 matches the five ProcSet names added below.
			List<PdfData> list = new List<PdfData>(5);
			list.Add(new PdfName("/PDF"));
			list.Add(new PdfName("/Text"));
			list.Add(new PdfName("/ImageB"));
			list.Add(new PdfName("/ImageC"));
			list.Add(new PdfName("/ImageI"));
			Add("/ProcSet", new PdfArray(list));
		}

		/// <summary>
		/// Gets or set the method used to determine whether an external dictionary has
		/// a specific key.
		/// </summary>
		public HasKeyMethod HasKey {
			get { return _hasKey; }
			set { _hasKey = value; }
		}

		/// <summary>
		/// Gets or sets the method used to find a reference to an object in
		/// an external dictionary.
		/// </summary>
		public FindReferenceMethod FindReference {
			get { return _findReference; }
			set { _findReference = value; }
		}

		public override void Clear() {
			// Dropping the cached sub-dictionaries means the next add or lookup creates a new one.
			// Clear does not add /ProcSet again.
			base.Clear();
			_xObjectDict = null;
			_xObjectHint = 0;
			_extGStateDict = null;
			_extGStateHint = 0;
			_patternDict = null;
			_patternHint = 0;
			_fontDict = null;
			_fontHint = 0;
		}

		private PdfName AddToDictionary(string key, ref PdfDictionary outDict, ref int hint, string prefix, IndirectObject obj) {
			if (outDict == null) {
				// Substring(1) turns "/XObject" into "XObject", the form that the delegates
				// receive.
				PdfDictionary newDict = new ExternalDictionary(this, key.Substring(1));
				Add(key, newDict);
				outDict = newDict;
			}
			return outDict.AddReference(prefix, ref hint, obj);
		}

		/// <summary>
		/// A lookup also creates and adds an empty sub-dictionary when none exists yet.
		/// </summary>
		private PdfName GetNameFromDictionary(string key, ref PdfDictionary outDict, ref int hint, string prefix, IndirectObject obj) {
			if (outDict == null) {
				PdfDictionary newDict = new ExternalDictionary(this, key.Substring(1));
				Add(key, newDict);
				outDict = newDict;
			}
			return outDict.GetReferenceName(prefix, ref hint, obj);
		}

		public PdfName AddXObject(StreamObject obj) {
			return AddToDictionary("/XObject", ref _xObjectDict, ref _xObjectHint, xObjectPrefix, obj);
		}

		public PdfName GetXObjectName(StreamObject obj) {
			return GetNameFromDictionary("/XObject", ref _xObjectDict, ref _xObjectHint, xObjectPrefix, obj);
		}

		public PdfName AddExtGState(IndirectObject obj) {
			return AddToDictionary("/ExtGState", ref _extGStateDict, ref _extGStateHint, extGStatePrefix, obj);
		}

		public PdfName GetExtGStateName(IndirectObject obj) {
			return GetNameFromDictionary("/ExtGState", ref _extGStateDict, ref _extGStateHint, extGStatePrefix, obj);
		}

		public PdfName AddPattern(IndirectObject obj) {
			return AddToDictionary("/Pattern", ref _patternDict, ref _patternHint, patternPrefix, obj);
		}

		public PdfName GetPatternName(IndirectObject obj) {
			return GetNameFromDictionary("/Pattern", ref _patternDict, ref _patternHint, patternPrefix, obj);
		}

		public PdfName AddFont(FontObject obj) {
			return AddToDictionary("/Font", ref _fontDict, ref _fontHint, fontPrefix, obj);
		}

		public Resource<FontObject> GetFont(FontObject obj) {
			Resource<FontObject> resource = default(Resource<FontObject>);
			// Value is set only when a name was found, so a null Value means the font is not in
			// the dictionary.
			resource.Name = GetNameFromDictionary("/Font", ref _fontDict, ref _fontHint, fontPrefix, obj);
			resource.Value = (resource.Name == null ? null : obj);
			return resource;
		}
	}
}
