/*
 * Describes a PDF dictionary for validation, in one of two shapes: a fixed list of named item
 * defs, or a KeyDef/MappedDef pair that constrains every key and its value. The readonly fields
 * hold whatever the chosen constructor assigns, and anything it skips keeps its default (null, or
 * the zero DictFlags value). The NewItemDef overloads and the two static fields wrap an unnamed
 * DictDef in an ObjectItemDef carrying the given ItemFlags.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
namespace WebAlvetor.ABCpdf8.Internal.PdfValidation {
	sealed class DictDef : ObjectDef {
		/// <summary>
		/// These two defs have no item list and DictFlags.NotDefined, and they differ only in being
		/// optional or required.
		/// </summary>
		public static readonly ItemDef OptionalUndefinedDict = new ObjectItemDef(new DictDef(DictDef.PdfVersDef, "dictionary"), ItemFlags.None);
		public static readonly ItemDef RequiredUndefinedDict = new ObjectItemDef(new DictDef(DictDef.PdfVersDef, "dictionary"), ItemFlags.Required);
		public DictDef(PdfVers pdfVers, PdfObjectType type, string typeName, DictFlags dictFlags, DefSignal[] defSignals, ItemDef keyDef, ItemDef mappedDef, KeyValuePair<string, ItemDef>[] itemDefs)
			: base(pdfVers, type, typeName) {
			this.DictFlags = dictFlags;
			this.DefSignals = defSignals;
			this.ItemDefs = itemDefs;
			this.KeyDef = keyDef;
			this.MappedDef = mappedDef;
		}
		private DictDef(PdfVers pdfVers, string typeName)
			: base(pdfVers, typeName) {
			this.DictFlags = DictFlags.NotDefined;
		}
		/// <summary>
		/// Only ItemDefs is set here, so DictFlags keeps its default and DefSignals, KeyDef and
		/// MappedDef stay null.
		/// </summary>
		private DictDef(PdfVers pdfVers, string typeName, KeyValuePair<string, ItemDef>[] itemDefs)
			: base(pdfVers, typeName) {
			this.ItemDefs = itemDefs;
		}
		/// <summary>
		/// Used when every entry is checked against one key def and one value def, with no named
		/// item list.
		/// </summary>
		private DictDef(PdfVers pdfVers, string typeName, DictFlags dictFlags, ItemDef keyDef, ItemDef mappedDef)
			: base(pdfVers, typeName) {
			this.DictFlags = dictFlags;
			this.KeyDef = keyDef;
			this.MappedDef = mappedDef;
		}
		public override PdfAtomType AtomType {
			get {
				return PdfAtomType.Dictionary;
			}
		}
		public static ItemDef NewItemDef(PdfVers pdfVers, string typeName, ItemFlags flags, KeyValuePair<string, ItemDef>[] itemDefs) {
			return new ObjectItemDef(new DictDef(pdfVers, typeName, itemDefs), flags);
		}
		public static ItemDef NewItemDef(PdfVers pdfVers, ItemFlags flags, ItemDef keyDef, ItemDef mappedDef) {
			return new ObjectItemDef(new DictDef(pdfVers, "dictionary", DictFlags.None, keyDef, mappedDef), flags);
		}
		public static ItemDef NewItemDef(PdfVers pdfVers, string typeName, ItemFlags flags, ItemDef keyDef, ItemDef mappedDef) {
			return new ObjectItemDef(new DictDef(pdfVers, typeName, DictFlags.None, keyDef, mappedDef), flags);
		}
		public static ItemDef NewItemDef(PdfVers pdfVers, string typeName, DictFlags dictFlags, ItemFlags flags, ItemDef keyDef, ItemDef mappedDef) {
			return new ObjectItemDef(new DictDef(pdfVers, typeName, dictFlags, keyDef, mappedDef), flags);
		}
		public readonly DictFlags DictFlags;
		/// <summary>
		/// Set only by the public constructor, and null for every def built through the private
		/// ones.
		/// </summary>
		public readonly DefSignal[] DefSignals;
		public readonly KeyValuePair<string, ItemDef>[] ItemDefs;
		public readonly ItemDef KeyDef;
		public readonly ItemDef MappedDef;
	}
}
