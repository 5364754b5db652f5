/*
 * Wraps a PdfDoc and its object soup, creates new indirect objects in that soup, and looks up
 * fonts that are added or embedded through the document. The fill-alpha, stroke-alpha and
 * blend-mode ExtGState objects are created on the first request and then cached under their alpha
 * byte or mode value, so repeated requests return the same object. Calls for document info pass
 * straight through to the PdfDoc.
 */
namespace WebAlvetor.FlashEngine {
	internal abstract class PdfObjectManager {
		private PdfDoc _doc;
		/// <summary>
		/// The field is protected so subclasses can share it. SetDoc sets it to null when it is
		/// given a null document.
		/// </summary>
		protected ObjectSoup _soup;
		private bool _compressExternalContent;

		// extended graphics state objects

		private IndirectObject[] _fillAlphaExtGStateList;
		private IndirectObject[] _strokeAlphaExtGStateList;
		private IndirectObject[] _blendModeExtGStateList;

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfObjectManager(PdfDoc doc) {
			_doc = doc;
			_soup = doc.GetSoup();

			// There are 256 slots, one for each byte value, so the alpha argument indexes these
			// arrays directly. The 16 blend slots match the 16 modes named in
			// GetBlendModeExtGState.
			_fillAlphaExtGStateList = new IndirectObject[256];
			_strokeAlphaExtGStateList = new IndirectObject[256];
			_blendModeExtGStateList = new IndirectObject[16];
		}

		/// <summary>
		/// Gets or sets whether content objects should be compressed or not.
		/// </summary>
		public bool CompressExternalContent {
			get { return _compressExternalContent; }
			set { _compressExternalContent = value; }
		}

		public void SetDoc(PdfDoc v) {
			_doc = v;
			_soup = (v == null ? null : v.GetSoup());
		}

		public IndirectObject GetFillAlphaExtGState(byte alpha) {
			if (_fillAlphaExtGStateList[alpha] != null) {
				return _fillAlphaExtGStateList[alpha];
			}

			IndirectObject extGState = this.NewObject("/ExtGState");
			// A null return leaves the cache slot empty, so a later call with the same alpha tries
			// again.
			if (extGState == null) {
				return null;
			}

			DictAtom obj = (extGState.GetAtom() as DictAtom);
			if (obj == null) {
				return null;
			}

			// Setting /AIS to false makes PDF treat the value as opacity rather than shape.
			// NameAtom takes the bare name with no slash, which is the form PdfName.AtomKey
			// produces.
			obj.SetItem("/AIS", new NameAtom("false"));
			// The lowercase /ca key is the non-stroking (fill) alpha, scaled from the byte; e.g.
			// 128 gives 128/255 ≈ 0.502.
			obj.SetNumber("/ca", double.MaxValue, alpha / 255.0);

			// The object's minimum version is raised to 4 only when it is lower, so a higher
			// requirement is never reduced.
			if (extGState.GetMinVersion() < 4) extGState.SetMinVersion(4);

			return _fillAlphaExtGStateList[alpha] = extGState;
		}

		public IndirectObject GetStrokeAlphaExtGState(byte alpha) {
			if (_strokeAlphaExtGStateList[alpha] != null) {
				return _strokeAlphaExtGStateList[alpha];
			}

			IndirectObject extGState = this.NewObject("/ExtGState");
			if (extGState == null) {
				return null;
			}

			DictAtom obj = (extGState.GetAtom() as DictAtom);
			if (obj == null) {
				return null;
			}

			obj.SetItem("/AIS", new NameAtom("false"));
			// The uppercase /CA key is the stroking alpha, unlike the lowercase /ca used for
			// fills.
			obj.SetNumber("/CA", double.MaxValue, alpha / 255.0);

			if (extGState.GetMinVersion() < 4) extGState.SetMinVersion(4);

			return _strokeAlphaExtGStateList[alpha] = extGState;
		}

		public IndirectObject GetBlendModeExtGState(BlendMode mode) {
			// The cache is checked before the switch, so a mode is looked up by its enum value
			// even before it is known to be handled.
			uint index = (uint)mode;
			if (_blendModeExtGStateList[index] != null) {
				return _blendModeExtGStateList[index];
			}

			string modeName;
			switch (mode) {
				case BlendMode.Color: modeName = "Color"; break;
				case BlendMode.ColorBurn: modeName = "ColorBurn"; break;
				case BlendMode.ColorDodge: modeName = "ColorDodge"; break;
				case BlendMode.Darken: modeName = "Darken"; break;
				case BlendMode.Difference: modeName = "Difference"; break;
				case BlendMode.Exclusion: modeName = "Exclusion"; break;
				case BlendMode.HardLight: modeName = "HardLight"; break;
				case BlendMode.Hue: modeName = "Hue"; break;
				case BlendMode.Lighten: modeName = "Lighten"; break;
				case BlendMode.Luminosity: modeName = "Luminosity"; break;
				case BlendMode.Multiply: modeName = "Multiply"; break;
				case BlendMode.Normal: modeName = "Normal"; break;
				case BlendMode.Overlay: modeName = "Overlay"; break;
				case BlendMode.Saturation: modeName = "Saturation"; break;
				case BlendMode.Screen: modeName = "Screen"; break;
				case BlendMode.SoftLight: modeName = "SoftLight"; break;
				// An unhandled mode returns null and is not cached.
				default: return null;
			}

			IndirectObject extGState = this.NewObject("/ExtGState");
			if (extGState == null) {
				return null;
			}

			DictAtom extGSStateObj = (extGState.GetAtom() as DictAtom);
			if (extGSStateObj == null) {
				return null;
			}

			extGSStateObj.SetItem("/BM", new NameAtom(modeName));

			if (extGState.GetMinVersion() < 4) extGState.SetMinVersion(4);

			return _blendModeExtGStateList[index] = extGState;
		}

		#region Document

		public string GetInfo(int id, string type) {
			return _doc.GetInfo(id, type);
		}

		public void SetInfo(int id, string type, string info) {
			_doc.SetInfo(id, type, info);
		}

		public void SetInfo(int id, string type, int info) {
			_doc.SetInfoInt(id, type, info);
		}

		#endregion

		#region Objects

		public FontObject AddFont(string fontName, WebAlvetor.ABCpdf9.LanguageType language) {
			int id = _doc.AddFont(fontName, language);
			// A negative id means the document failed to add the font. A soup entry that is not a
			// FontObject also gives null.
			return (id < 0 ? null : _soup[id] as FontObject);
		}

		public FontObject EmbedFont(string fontName, WebAlvetor.ABCpdf9.LanguageType language) {
			int id = _doc.EmbedFont(fontName, language, false, true);
			return (id < 0 ? null : _soup[id] as FontObject);
		}

		public StreamObject NewStreamObject(string value) {
			// The parsed object is added to the soup before the cast, so it is added even when the
			// `as` cast returns null.
			IndirectObject obj = ObjectFactory.Create(AtomParser.FromString(value), null);
			_soup.Add(obj);
			return (obj as StreamObject);
		}

		public PixMap NewPixMap() {
			IndirectObject obj = ObjectFactory.Create(AtomParser.FromString("/Image"), null);
			_soup.Add(obj);
			// This is a direct cast, so a non-PixMap object throws InvalidCastException after it
			// has already been added to the soup.
			return (PixMap)obj;
		}

		public IndirectObject NewObject(string value) {
			IndirectObject obj = ObjectFactory.Create(AtomParser.FromString(value), null);
			_soup.Add(obj);
			return obj;
		}

		/// <summary>
		/// Follows a chain of reference atoms until it reaches an object that is not a reference.
		/// It returns null if an id is missing or if the chain is too long, which stops reference
		/// cycles. E.g. id 5 refers to 7, and 7 holds a dictionary, so object 7 is returned. At
		/// most 10 references are followed; the 11th returns null.
		/// </summary>
		public IndirectObject ResolveObject(int id) {
			const int maxCount = 11;
			int safetyCount = 0;
			IndirectObject obj = _soup[id];
			while (obj != null) {
				RefAtom obj1 = (obj.GetAtom() as RefAtom);
				if (obj1 == null) {
					return obj;
				}

				if (++safetyCount >= maxCount) {
					return null;
				}
				obj = _soup[obj1.GetID()];
			}

			return null;
		}

		#endregion
	}
}
