/*
 * Collects one MapEntry per page of a document and turns the list into a font object in a target
 * document. Each entry holds a character code, an optional cid, the page bounds and the
 * FormXObject from page.CreateCopy. BuildFontMap first brings glyphs from other object tables into
 * the target through GroupBuilder. It then writes the font text with its code range, widths and
 * differences, one content stream and one XObject per entry, a cmap stream and a linked object.
 * The entry list is sorted by code as a side effect.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Globalization;
using WebAlvetor.Utilities;
using WebAlvetor.ImageGlue.Utilities;
using WebAlvetor.ImageGlue.Filters;
using WebAlvetor.ImageGlue.Documents;
using WebAlvetor.ImageGlue.Formats;
using WebAlvetor.ImageGlue.Encrypt;
using WebAlvetor.ImageGlue.Internal.Trim;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.OCR;
using WebAlvetor.ImageGlue.Errors;
using WebAlvetor.ImageGlue.Constants;
using WebAlvetor.ImageGlue.Resources;
using WebAlvetor.ImageGlue.Extensions;
using WebAlvetor.ImageGlue.ExceptionHandling;
using WebAlvetor.ImageGlue.ParameterCheck;
#pragma warning disable 419
#pragma warning disable 1574
#pragma warning disable 1584
#pragma warning disable 1591
#pragma warning disable 659
#pragma warning disable 1658
#pragma warning disable 162
#pragma warning disable 429

namespace WebAlvetor.ImageGlue
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using WebAlvetor.ImageGlue.Internal;
	using WebAlvetor.ImageGlue.Formats.OtfFonts;

	internal sealed class FontMapBuilder
	{
		internal sealed class MapEntry
		{
			public readonly char Code;
	
			public readonly int Cid;
	
			public readonly Rectangle2 Bounds;
	
			public readonly FormXObject Glyph;
		
			public MapEntry(
				char code,
				int cid,
				Rectangle2 bounds,
				FormXObject glyph)
			{
				this.Code = code;
				this.Cid = cid;
				this.Bounds = bounds.vmc();
				this.Glyph = glyph;
			}
		
			/// <summary>
			/// The label joins a fixed prefix with the code's numeric value in a fixed format, and
			/// the same label names the entry in charProcs, xObjects and the differences list.
			/// </summary>
			public string GetLabel()
			{
				return StringTable.adwg(1990467424) + ((int)this.Code).ToString(StringTable.adwg(1990499589));
			}
		}
	
		private List<FontMapBuilder.MapEntry> entries = new List<FontMapBuilder.MapEntry>();
	
		private Rectangle2 pageModel = new Rectangle2();
	
		public FontMapBuilder()
		{
		}
	
		public FontMapBuilder(
			Document3 document,
			char firstCode)
		{
			// A zero ansf would leave the entry list empty, so it is refused here.
			if (document.ansf == 0)
			{
				throw new Exception(StringTable.adwg(1990447739));
			}
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			if (document.ansq != null)
			{
				// Maps amwv to the hex number that follows the first two characters of amww, for
				// each child whose amww starts with a fixed prefix; values that do not parse as
				// hex are skipped.
				foreach (ChildNode current in document.ansq)
				{
					if (current.amww.StartsWith(StringTable.adwg(1990447769)))
					{
						int value = 0;
						if (int.TryParse(current.amww.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
						{
							dictionary[current.amwv] = value;
						}
					}
				}
			}
			for (int i = 0; i < (int)document.ansf; i++)
			{
				// anse is set to the 1-based index i + 1 before anrv and anrm are read in the same
				// pass. Codes count up from firstCode, so 'A' with three pages gives 'A', 'B' and
				// 'C'. A page whose amud is not in the map gets cid 0.
				document.anse = i + 1;
				this.PageModel().__n417e4ec147f32ad8d745e8bb(document.anrv);
				Page2 page = (Page2)document.ansl[document.anrm];
				FormXObject fontFile = page.CreateCopy();
				int cid = 0;
				dictionary.TryGetValue(page.amud, out cid);
				char c = firstCode;
				firstCode = (char)((int)c + 1);
				FontMapBuilder.MapEntry item = new FontMapBuilder.MapEntry(c, cid, document.anrv, fontFile);
				this.Entries().Add(item);
			}
		}
	
		public List<FontMapBuilder.MapEntry> Entries()
		{
			return this.entries;
		}
	
		public void SetEntries(
			List<FontMapBuilder.MapEntry> value)
		{
			this.entries = value;
		}
	
		public Rectangle2 PageModel()
		{
			return this.pageModel;
		}
	
		public void SetPageModel(
			Rectangle2 value)
		{
			this.pageModel = value;
		}
	
		public int BuildFontMap(
			Document3 document,
			bool simple,
			double spacing)
		{
			// An empty entry list, or a PageModel whose amzs is false, throws before anything is
			// added to the document.
			if (this.Entries().Count == 0)
			{
				throw new Exception(StringTable.adwg(1990447778));
			}
			if (!this.PageModel().amzs)
			{
				throw new Exception(StringTable.adwg(1990447803));
			}
			ParseContext fontObject = null;
			Dictionary<char, FontMapBuilder.MapEntry> dictionary = new Dictionary<char, FontMapBuilder.MapEntry>();
			int firstCode = int.MaxValue;
			int lastCode = int.MinValue;
			// firstCode and lastCode span the smallest and largest code; when two entries share a
			// code, the later one wins in the dictionary used for widths.
			foreach (FontMapBuilder.MapEntry current in this.Entries())
			{
				firstCode = Math.Min(firstCode, (int)current.Code);
				lastCode = Math.Max(lastCode, (int)current.Code);
				dictionary[current.Code] = current;
			}
			Dictionary<AtomResolver2, GroupBuilder> groups = new Dictionary<AtomResolver2, GroupBuilder>();
			// Glyphs whose amul is not document.ansl are grouped by their source amul. After pgu,
			// each group's amwb gives the id in document.ansl for a glyph's amud, which is read
			// further down.
			foreach (FontMapBuilder.MapEntry current2 in this.Entries())
			{
				if ((object)current2.Glyph.amul != (object)document.ansl)
				{
					GroupBuilder group = null;
					groups.TryGetValue(current2.Glyph.amul, out group);
					if (group == null)
					{
						group = new GroupBuilder(current2.Glyph.amul);
						groups[current2.Glyph.amul] = group;
					}
					group.pgr(current2.Glyph);
				}
			}
			foreach (GroupBuilder current3 in groups.Values)
			{
				current3.pgu(document.ansl);
			}
			StringBuilder widths = new StringBuilder();
			// Each code from firstCode to lastCode gets a width, including codes without an entry,
			// which use the PageModel bounds. With entries 65 and 67, code 66 takes the PageModel
			// width; with amzn 500 and spacing 0.1, a width is 550.
			for (int i = firstCode; i <= lastCode; i++)
			{
				FontMapBuilder.MapEntry entry = null;
				dictionary.TryGetValue((char)i, out entry);
				Rectangle2 bounds = ((entry == null) ? this.PageModel() : entry.Bounds);
				double width = bounds.amzn * (1.0 + spacing);
				if (widths.Length > 0)
				{
					widths.Append(' ');
				}
				widths.Append(AtomValue.FormatNumber(width));
			}
			AtomList differences = new AtomList();
			// The sort reorders the stored list itself, so Entries() stays in code order after
			// this call.
			this.Entries().Sort((x, y) => x.Code.CompareTo(y.Code));
			IDictionary<char, char> unicodeMap = FontObject.GetGlyphToUnicodeMap(CharsetKind.Latin, false);
			foreach (FontMapBuilder.MapEntry entry2 in this.Entries())
			{
				char c = '\0';
				// Each code must be present in the Latin glyph-to-Unicode map, or the call throws
				// with the code in the message. A code that is present adds its mapped value
				// followed by the entry's label name.
				if (!unicodeMap.TryGetValue(entry2.Code, out c))
				{
					string text = StringTable.adwg(1990447847);
					int code = (int)entry2.Code;
					throw new Exception(text + code.ToString() + StringTable.adwg(1990447864));
				}
				differences.jym(new AtomValue((int)c));
				differences.jym(new NameAtom(entry2.GetLabel()));
			}
			// The matrix scales by the inverse of the PageModel's amzn and amzk; a 1000 by 500
			// model gives 0.001 and 0.002.
			AffineMatrix matrix = new AffineMatrix(1.0 / this.PageModel().amzn, 0.0, 0.0, 1.0 / this.PageModel().amzk, 0.0, 0.0);
			string text2 = string.Concat(new string[]
			{
				StringTable.adwg(1990447395),
				this.PageModel().amzl.ToString(),
				StringTable.adwg(1990514570),
				this.PageModel().amzm.ToString(),
				StringTable.adwg(1990514570),
				this.PageModel().amzn.ToString(),
				StringTable.adwg(1990514570),
				this.PageModel().amzk.ToString(),
				StringTable.adwg(1990524846),
				StringTable.adwg(1990447453),
				matrix.ToString(),
				StringTable.adwg(1990447467),
				firstCode.ToString(),
				StringTable.adwg(1990447488),
				lastCode.ToString(),
				StringTable.adwg(1990447506),
				widths.ToString(),
				StringTable.adwg(1990501217),
				StringTable.adwg(1990447523),
				differences.ToString(),
				StringTable.adwg(1990447603)
			});
			fontObject = document.ansl[document.__n371444ea244a82b1ad2c9efe(text2)];
			AtomDictionary charProcs = new AtomDictionary();
			WebAlvetor.IG.Atoms.Atom.albk(fontObject.amuj, StringTable.adwg(1990472844), charProcs);
			AtomDictionary resources = new AtomDictionary();
			WebAlvetor.IG.Atoms.Atom.albk(fontObject.amuj, StringTable.adwg(1990524530), resources);
			AtomDictionary xObjects = new AtomDictionary();
			WebAlvetor.IG.Atoms.Atom.albk(resources, StringTable.adwg(1990506439), xObjects);
			foreach (FontMapBuilder.MapEntry current4 in this.Entries())
			{
				ContentStream stream = new ContentStream(document.ansl);
				Rectangle2 bounds = current4.Bounds;
				double width = bounds.amzn * (1.0 + spacing);
				// The simple form writes only the width and the label, while the other form also
				// writes the entry's four bounds values between them. Both use the same
				// spacing-adjusted width as the widths list.
				if (simple)
				{
					string s = width.ToString() + StringTable.adwg(1990447111) + current4.GetLabel() + StringTable.adwg(1990280058);
					stream.__n431e962aca91ade8a5db3538(Encoding.ASCII.GetBytes(s));
				}
				else
				{
					string s2 = width.ToString() + StringTable.adwg(1990447125) + bounds.amzl.ToString();
					s2 = s2 + StringTable.adwg(1990514570) + bounds.amzm.ToString();
					s2 = s2 + StringTable.adwg(1990514570) + bounds.amzn.ToString();
					s2 = s2 + StringTable.adwg(1990514570) + bounds.amzk.ToString();
					s2 = s2 + StringTable.adwg(1990447135) + current4.GetLabel();
					s2 += StringTable.adwg(1990280058);
					stream.__n431e962aca91ade8a5db3538(Encoding.ASCII.GetBytes(s2));
				}
				charProcs[current4.GetLabel()] = new ReferenceAtom(stream);
				// Glyphs already in document.ansl keep their amud; the others use the id their
				// group gave them.
				int objectId = ((object)current4.Glyph.amul == (object)document.ansl) ? current4.Glyph.amud : groups[current4.Glyph.amul].amwb[current4.Glyph.amud];
				FormXObject glyph = (FormXObject)document.ansl[objectId];
				xObjects.Add(current4.GetLabel(), new ReferenceAtom(glyph));
			}
			StringBuilder cmap = new StringBuilder(StringTable.adwg(1990280379));
			cmap.AppendLine();
			cmap.AppendLine(StringTable.adwg(1990280430));
			cmap.AppendLine(StringTable.adwg(1990280442));
			cmap.AppendLine(StringTable.adwg(1990277898));
			cmap.AppendLine(StringTable.adwg(1990277927));
			cmap.AppendLine(StringTable.adwg(1990277946));
			cmap.AppendLine(StringTable.adwg(1990277997));
			cmap.AppendLine(StringTable.adwg(1990278037));
			cmap.AppendLine(StringTable.adwg(1990278051));
			cmap.AppendLine(StringTable.adwg(1990447139));
			cmap.AppendLine(StringTable.adwg(1990278087));
			cmap.AppendLine(StringTable.adwg(1990447155));
			cmap.AppendLine(StringTable.adwg(1990278123));
			cmap.AppendLine(this.Entries().Count.ToString() + StringTable.adwg(1990277636));
			foreach (FontMapBuilder.MapEntry current5 in this.Entries())
			{
				FontMapBuilder.AppendEscaped(cmap, current5.Code.ToString(), StringTable.adwg(1990523656));
				cmap.Append(' ');
				// An entry with cid 0 maps to its own code. A cid above 0xFFFF becomes two UTF-16
				// units, so two numbers go inside one pair of angle brackets, and
				// char.ConvertFromUtf32 throws for values that are not valid code points.
				FontMapBuilder.AppendEscaped(cmap, char.ConvertFromUtf32((current5.Cid == 0) ? ((int)current5.Code) : current5.Cid), StringTable.adwg(1990326422));
				cmap.AppendLine();
			}
			cmap.AppendLine(StringTable.adwg(1990277655));
			cmap.AppendLine(StringTable.adwg(1990277671));
			cmap.AppendLine(StringTable.adwg(1990277685));
			cmap.AppendLine(StringTable.adwg(1990285129));
			cmap.AppendLine(StringTable.adwg(1990285129));
			ContentStream cmapStream = new ContentStream(document.ansl);
			cmapStream.qkh(cmap.ToString());
			WebAlvetor.IG.Atoms.Atom.albk(fontObject.amuj, StringTable.adwg(1990473288), new ReferenceAtom(cmapStream));
			// A second object is created and named with a prefix and its own amud, and the font
			// object's amuj gets a reference to it.
			int linkedId = document.__n371444ea244a82b1ad2c9efe(StringTable.adwg(1990447176));
			ParseContext linked = document.ansl[linkedId];
			WebAlvetor.IG.Atoms.Atom amuj = linked.amuj;
			string text3 = StringTable.adwg(1990480289);
			text2 = StringTable.adwg(1990498619) + linked.amud.ToString();
			WebAlvetor.IG.Atoms.Atom.albk(amuj, text3, new NameAtom(text2));
			WebAlvetor.IG.Atoms.Atom.albk(fontObject.amuj, StringTable.adwg(1990496810), new ReferenceAtom(linked));
			return fontObject.amud;
		}
	
		internal static void AppendEscaped(
			StringBuilder builder,
			string text,
			string format)
		{
			// Writes '<', then each UTF-16 unit of text as its numeric value in the given format,
			// then '>'; an empty text gives '<>'.
			builder.Append('<');
			foreach (char c in text)
			{
				int code = (int)c;
				builder.Append(code.ToString(format));
			}
			builder.Append('>');
		}
	}
}
