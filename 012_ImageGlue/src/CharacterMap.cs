/*
 * Turns a set of pages into a glyph-per-page font object. The constructor walks the pages counted
 * by store.anjy and, for each one, records the page geometry and a clone of the page as a
 * CharacterEntry under consecutive character codes. It also takes intended code points from "U+"
 * labels in store.ankj. WriteCharacterSheet then builds the font in store.anke: per-code widths,
 * Encoding Differences, one character procedure per entry, a parameter stream and a named
 * companion object. Targets held in other stores are regrouped through ObjectGroup. Characters and
 * the shared geometry must be set before WriteCharacterSheet, which throws when the list is empty
 * or geometry.anff is false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.IG.Atoms;

/// <summary>
/// A collection of Unicodes used to create vector fonts.
/// </summary>
internal sealed class CharacterMap
{
	/// <summary>
	/// Entries stay in the order they were added until WriteCharacterSheet sorts this same list in
	/// place by Character.
	/// </summary>
	private List<CharacterEntry> characters = new List<CharacterEntry>();
	/// <summary>
	/// The shared geometry supplies the width for codes in the min..max range that have no entry,
	/// and its anfa and anex set the scale matrix.
	/// </summary>
	private PageGeometry geometry = new PageGeometry();

	/// <summary>
	/// Binds one assigned character to an intended code point, a geometry and the object that
	/// character stands for.
	/// </summary>
	internal sealed class CharacterEntry
	{
		public readonly char Character;
		public readonly int Codepoint;
		public readonly PageGeometry Geometry;
		public readonly PdfObject Target;

		/// <summary>
		/// Creates a character entry.
		/// </summary>
		/// <param name="unicode">Unicode assigned for private use.</param>
		/// <param name="targetCharCode">Intended character code.</param>
		/// <param name="target">Target geometry.</param>
		/// <param name="targetObject">Target object.</param>
		public CharacterEntry(char unicode, int targetCharCode, PageGeometry target, PdfObject targetObject)
		{
			Character = unicode;
			Codepoint = targetCharCode;
			// Keeps the value returned by acgh, not the geometry object that was passed in.
			Geometry = target.acgh();
			Target = targetObject;
		}

		public string GetName()
		{
			return "/" + ((int)Character).ToString("X4");
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CharacterMap"/> class.
	/// </summary>
	public CharacterMap()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CharacterMap"/> class.
	/// </summary>
	/// <param name="store">Document store.</param>
	/// <param name="unicode">First unicode to use.</param>
	public CharacterMap(DocumentStore store, char unicode)
	{
		// With no pages there would be no characters, which WriteCharacterSheet rejects anyway.
		if(store.anjy == 0)
		{
			throw new Exception("No glue objects in glue space.");
		}

		// Keyed by each label's amte and looked up later with a page's anbw. "U+00E9" parses to
		// 0xE9 = 233, labels without the "U+" prefix or with bad hex are skipped, and a later
		// label for the same key overwrites an earlier one.
		Dictionary<int, int> codesToUnicodes = new Dictionary<int, int>();

		if(store.ankj != null)
		{
			foreach(PageEntry kvp in store.ankj)
			{
				if(kvp.amtf.StartsWith("U+"))
				{
					int unicodeInt = 0;
					if(int.TryParse(kvp.amtf.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicodeInt))
					{
						codesToUnicodes[kvp.amte] = unicodeInt;
					}
				}
			}
		}


		// Each pass sets store.anjx to the 1-based index (1 on the first pass) before calling the
		// shared geometry's method with store.anjo and reading the page at store.anjf.
		for(int i = 0; i < store.anjy; i++)
		{
			store.anjx = i + 1;
			GetGeometry().__n1ac9409bff8301870f60ebef(store.anjo);

			Page currentPage = (Page)store.anke[store.anjf];

			// The clone becomes the entry's Target; WriteCharacterSheet compares its ance with
			// store.anke to decide whether it must be regrouped.
			PdfObject depTiny = currentPage.Clone();

			int encoding = 0;
			// A page with no mapping keeps 0, which the parameter stream later replaces with the
			// entry's own character.
			codesToUnicodes.TryGetValue(currentPage.anbw, out encoding);
#pragma warning disable CA2000 // Call System.IDisposable.Dispose on object created by 'new CharacterEntry(...)' before all references to it are out of scope.
			CharacterEntry fontUnicode = new CharacterEntry(unicode++, encoding, store.anjo, depTiny);
#pragma warning restore CA2000 // Call System.IDisposable.Dispose on object created by 'new CharacterEntry(...)' before all references to it are out of scope.
			GetCharacters().Add(fontUnicode);
		}
	}

	public List<CharacterEntry> GetCharacters()
	{
		return characters;
	}

	public void SetCharacters(List<CharacterEntry> value)
	{
		characters = value;
	}

	public PageGeometry GetGeometry()
	{
		return geometry;
	}

	public void SetGeometry(PageGeometry value)
	{
		geometry = value;
	}

	/// <summary>
	/// Internal create.
	/// </summary>
	/// <param name="store">Document store.</param>
	/// <param name="hex">hex</param>
	/// <param name="penetration">penetration</param>
	/// <returns>The type3Index font.</returns>
	public int WriteCharacterSheet(DocumentStore store, bool hex, double penetration)
	{
		if(GetCharacters().Count == 0)
		{
			throw new Exception("Must initialize with at least one character.");
		}
		if(!GetGeometry().anff)
		{
			throw new Exception("Must initialize measurements once.");
		}

		ElementSource type3Font = null;
		PageGeometry currentMeasurements;

		// Extreme starting values let the first entry set both bounds.
		int minimumUnicode = int.MaxValue;
		int maximumUnicode = int.MinValue;
		// If two entries share a Character, the later one wins here, but every entry still gets
		// its own procedure below.
		Dictionary<char, CharacterEntry> unicodeSets = new Dictionary<char, CharacterEntry>();

		foreach(CharacterEntry fontUnicode in GetCharacters())
		{
			minimumUnicode = Math.Min(minimumUnicode, fontUnicode.Character);
			maximumUnicode = Math.Max(maximumUnicode, fontUnicode.Character);
			unicodeSets[fontUnicode.Character] = fontUnicode;
		}

		Dictionary<ObjectKey, ObjectGroup> constructors = new Dictionary<ObjectKey, ObjectGroup>();

		// Only targets outside store.anke are grouped, with one ObjectGroup per source store
		// (ance).
		foreach(CharacterEntry fontUnicode in GetCharacters())
		{
			if(fontUnicode.Target.ance != store.anke)
			{
				ObjectGroup constructor;
				constructors.TryGetValue(fontUnicode.Target.ance, out constructor);

				if(constructor == null)
				{
					constructor = new ObjectGroup(fontUnicode.Target.ance);
					constructors[fontUnicode.Target.ance] = constructor;
				}
				constructor.hfk(fontUnicode.Target);
			}
		}

		// Each group gets hfn once all of its targets are added and before its amoh table is read
		// for the Differences entries.
		foreach(ObjectGroup constructor in constructors.Values)
		{
			constructor.hfn(store.anke);
		}

		StringBuilder sb = new StringBuilder();
		// Covers every code from min to max, gaps included. With entries E000 and E002 and
		// penetration 0.1, three widths are written, and the middle one is the shared anfa times
		// 1.1.
		for(int charCode = minimumUnicode; charCode <= maximumUnicode; charCode++)
		{
			CharacterEntry fontUnicodeInst = null;
			unicodeSets.TryGetValue((char)charCode, out fontUnicodeInst);

			double charWidth = ((fontUnicodeInst != null ? fontUnicodeInst.Geometry : GetGeometry()).anfa) * (1 + penetration);

			if(sb.Length > 0)
			{
				sb.Append(' ');
			}

			sb.Append(HexFilter.dsx(charWidth));
		}

		AtomList differences = new AtomList();
		// Sorting puts the Differences pairs, procedures and parameter lines in ascending code
		// order.
		GetCharacters().Sort(
		new Comparison<CharacterEntry>(delegate(CharacterEntry left, CharacterEntry right)
		{
			return left.Character.CompareTo(right.Character);
		})
		);

		// Every Character must appear in this map; the first one missing aborts with its decimal
		// code in the message.
		IDictionary<char, char> unicodeMap = csa.afca(FontOptions.Latin, false);
		foreach(CharacterEntry fontUnicode in GetCharacters())
		{
			char us = '\0';
			if(!unicodeMap.TryGetValue(fontUnicode.Character, out us))
			{
				throw new Exception(string.Format("Could not locate UID {0}", (int)fontUnicode.Character));
			}
			differences.ajxx(new HexFilter((int)us));
			differences.ajxx(new NameAtom(fontUnicode.GetName()));
		}

		string resources;

		// Scales by 1/anfa and 1/anex; these are doubles, so a zero size yields infinite entries
		// rather than an exception.
		Matrix fm = new Matrix(1 / GetGeometry().anfa, 0, 0, 1 / GetGeometry().anex, 0, 0);

		resources = 
			string.Format(@"<svg width='{1}' height='{2}' viewBox='{0} {1} {2} {3}' style='transform:scaleY(-1); ' xmlns='http://www.w3.org/2000/svg'>", GetGeometry().aney, GetGeometry().anez, GetGeometry().anfa, GetGeometry().anex) +

			string.Format(@"<g transform='{0}'><text x='{1}' y='{2}' style='word-spacing:{3}'>AAAAAA</text></g>", fm, minimumUnicode, maximumUnicode, sb) +

			@"<defs><style type='text/css'><![CDATA["
			+ ""
			+ differences.ToString()
			+ @"]]></style></defs>" +
			@"</svg>";

		// The id returned for the markup indexes store.anke, and the anbw of the resulting font
		// object is what this method returns.
		type3Font = store.anke[store.__n62bd73df18f442db37adc166(resources)];

		AtomDictionary chas = new AtomDictionary();
		Atom.albk(type3Font.ancc, "CharProcs", chas);

		AtomDictionary encoding = new AtomDictionary();
		Atom.albk(type3Font.ancc, "Encoding", encoding);

		AtomDictionary differencesArray = new AtomDictionary();
		Atom.albk(encoding, "Differences", differencesArray);

		foreach(CharacterEntry fontUnicode in GetCharacters())
		{
			ContentStream charProc = new ContentStream(store.anke);
			currentMeasurements = fontUnicode.Geometry;

			// For example, anfa 500 with penetration 0.2 gives 600.
			double snapEstWidth = (currentMeasurements.anfa) * (1 + penetration);

			// The hex branch writes a width-only d0 glyph with an inline image. The other branch
			// writes d1 with a box from aney, anez, anfa and anex and draws /I0.
			if(hex)
			{
				charProc.__nfbb794e5617d381bfac2f28b(System.Text.Encoding.ASCII.GetBytes(string.Format(@"{0} 0 d0 
BI /W {0} /H 1 /BPC 8 /CS /Gray /F /Fl ID
{1}
EI
", snapEstWidth, fontUnicode.GetName())));
			}
			else
			{
				charProc.__nfbb794e5617d381bfac2f28b(System.Text.Encoding.ASCII.GetBytes(string.Format(@"{0} 0 {1} {2} {3} {4} d1
/I0 Do
{5}
", snapEstWidth, currentMeasurements.aney, currentMeasurements.anez, currentMeasurements.anfa, currentMeasurements.anex, fontUnicode.GetName())));
			}

			chas[fontUnicode.GetName()] = new NumberAtom(charProc);

			// Targets already in store.anke keep their anbw; others are found through their
			// group's amoh table, keyed by the original anbw.
			int fontLocator = (fontUnicode.Target.ance == store.anke ? fontUnicode.Target.anbw : constructors[fontUnicode.Target.ance].amoh[fontUnicode.Target.anbw]);

			PdfObject aobj = (PdfObject)store.anke[fontLocator];
			differencesArray.Add(fontUnicode.GetName(), new NumberAtom(aobj));
		}

		StringBuilder glues = new StringBuilder(@"%DSPDFDistillerParamater/setparams=
<</PropagateAttributes true
/FlatnessTol 0
/SweepAreaThreshold 2048
/NodesInActiveEdgeList 0
/MaxEdgeListCount 0
/FillModel 0
/ColorModel 0
/WeightModel/NonZero
/BoundaryModel/Unit
/Capping 0
/Joining 0
/MiterLimit 10
/WideTransformWidth 0
>> 
set_vector_params

2 setlinecap
0.5 setlinewidth
[] 0 setdash
");

		glues.AppendLine();
		glues.AppendLine(@"/Mb {");
		glues.AppendLine(@"  moveto");
		glues.AppendLine(@"}bind def");
		glues.AppendLine(@"/Oe {");
		glues.AppendLine(@"  newpath");
		glues.AppendLine(@"  lineto");
		glues.AppendLine(@"} def");
		glues.AppendLine(@"30 dict begin");
		glues.AppendLine(@"/Items 30 array def");
		glues.AppendLine(@"currentdict end");
		glues.AppendLine(@"/Fl exch /Mofc defineresource");
		glues.AppendLine(@"pop");

		// The entry count goes into the header line ahead of the code pairs.
		glues.AppendLine(string.Format(@"/Fl 32 0 0 {0} 0 0 1 100 128 255 
	<", GetCharacters().Count));

		foreach(CharacterEntry fontUnicode in GetCharacters())
		{
			AppendHexCodes(glues, fontUnicode.Character.ToString(), "X2");
			glues.Append(' ');
			// Codepoint 0 falls back to Character. For example, Character E000 with Codepoint 0xE9
			// writes "<E000> <0000E9>". A code above 0xFFFF becomes a surrogate pair written as
			// two six-digit values, and ConvertFromUtf32 throws for surrogate-range or
			// out-of-range values.
			AppendHexCodes(glues, char.ConvertFromUtf32(fontUnicode.Codepoint != 0 ? fontUnicode.Codepoint : fontUnicode.Character), "X6");
			glues.AppendLine();
		}
		glues.AppendLine(@">");
		glues.AppendLine(@"/Po {");
		glues.AppendLine(@"} bind def");
		glues.AppendLine(@"%EOD");
		glues.AppendLine(@"%EOD");

		ContentStream encoded = new ContentStream(store.anke);
		encoded.aezs(glues.ToString());
		Atom.albk(type3Font.ancc, "DSPDFDistillerParamater", new NumberAtom(encoded));

		// The companion object's FontName comes from its own anbw (anbw 42 gives /PointA42), and
		// the font refers to it under CONTENT.
		int cx = store.__n62bd73df18f442db37adc166("/points=,x=0");
		ElementSource cosy = store.anke[cx];
		Atom.albk(cosy.ancc, "FontName", new NameAtom(string.Format("PointA{0}", cosy.anbw)));
		Atom.albk(type3Font.ancc, "CONTENT", new NumberAtom(cosy));

		return type3Font.anbw;
	}

	/// <summary>
	/// Writes the character codes of a string as hex codes in angle brackets.
	/// </summary>
	/// <param name="builder">StringBuilder.</param>
	/// <param name="text">Characters to write.</param>
	/// <param name="format">Number format for each code.</param>
	internal static void AppendHexCodes(StringBuilder builder, string text, string format)
	{
		// Each character is written as its numeric value in the given format, so "X2" gives at
		// least two hex digits.
		builder.Append('<');
		// An empty string writes just "<>".
		foreach(char c in text)
		{
			builder.Append(((int)c).ToString(format));
		}
		builder.Append('>');
	}
}
