/*
 * Stores per-font glyph data: each Type3FontInfo keeps a definition, a map from string key to
 * glyph width and description id, and a flag, while Type3GlyphItem links one width and name to its
 * font record.
 */
using WebAlvetor.ABCpdf8.Internal.PdfOperators;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal.PdfA {
	internal sealed class Type3FontInfo {
		public FormatObjectDef<DictDef> Def;
		public readonly Dictionary<string, Glyph> Glyphs;
		public bool WidthsInconsistent;

		public Type3FontInfo(ref FormatObjectDef<DictDef> def) {
			Def = def;
			// Starts empty, and each key maps to at most one Glyph.
			Glyphs = new Dictionary<string, Glyph>();
		}

		[StructLayout(LayoutKind.Auto)]
		public struct Glyph {
			public double Width;
			public int DescriptionId;

			public Glyph(double width, int id) {
				Width = width;
				DescriptionId = id;
			}
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct Type3GlyphItem {
		public double Width;
		public Type3FontInfo FontInfo;
		public string Name;

		/// <summary>
		/// Overwrites all three fields together, so one item can be reused.
		/// </summary>
		public void Assign(double width, Type3FontInfo info, string name) {
			Width = width;
			FontInfo = info;
			Name = name;
		}
	}
}
