/*
 * Describes a PDF array as a count def plus a list of item defs, both taken from a Subdef value.
 * Subdef turns a plain count, a min/max range or a ready-made def into the count def, and it
 * reuses cached defs for the counts 2, 3, 4 and for any count. The static factories and fields
 * build the arrays the validator needs, such as matrices, points, colours, interval arrays and
 * border arrays. Each one goes through NewItemDef, which wraps the ArrayDef in an ObjectItemDef
 * with the given ItemFlags. Static fields created without a version argument use PdfVersDef.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
namespace WebAlvetor.ABCpdf8.Internal.PdfValidation {
	sealed class ArrayDef : ObjectDef {
		public ArrayDef(PdfVers pdfVers, PdfObjectType type, string typeName, Subdef subdefs)
			: base(pdfVers, type, typeName) {
			this.CountDef = subdefs.CountDef;
			this.ItemDefs = subdefs.ItemDefs;
		}
		private ArrayDef(PdfVers pdfVers, string typeName, Subdef subdefs)
			: base(pdfVers, typeName) {
			this.CountDef = subdefs.CountDef;
			this.ItemDefs = subdefs.ItemDefs;
		}
		public override PdfAtomType AtomType {
			get {
				return PdfAtomType.Array;
			}
		}
		public static ItemDef NewItemDef(PdfVers pdfVers, ItemFlags flags, Subdef subdefs) {
			return new ObjectItemDef(new ArrayDef(pdfVers, "array", subdefs), flags);
		}
		public static ItemDef NewItemDef(PdfVers pdfVers, string typeName, ItemFlags flags, Subdef subdefs) {
			return new ObjectItemDef(new ArrayDef(pdfVers, typeName, subdefs), flags);
		}
		public static ItemDef NewIntervalArray(ItemFlags flags, ItemDef itemDef) {
			// The count must satisfy RequiredNonNegativeEvenInteger, and the single item def is
			// replaced by the result of AddArrayIntervalConstraint(1). The version argument is
			// fixed to PdfVersDef here.
			return NewItemDef(PdfVersDef, flags, new Subdef(NumberDef.RequiredNonNegativeEvenInteger, itemDef.AddArrayIntervalConstraint(1)));
		}
		public static ItemDef NewRelatedFiles(PdfVers pdfVers, ItemFlags flags) {
			// The count is an even non-negative integer, and the item defs list a required string
			// def followed by a required reference to an EmbeddedFile object.
			return NewItemDef(pdfVers, flags, new Subdef(NumberDef.RequiredNonNegativeEvenInteger, StringDef.RequiredString, new ItemRef(PdfVersDef, PdfObjectType.EmbeddedFile, ItemFlags.Required, null, null)));
		}
		public static ItemDef NewQuadPoints(PdfVers pdfVers, ItemFlags flags) {
			// The count def is built directly from NumberDef.NewItemDef, and every listed item def
			// is RequiredNum.
			return NewItemDef(pdfVers, flags, new Subdef(NumberDef.NewItemDef(PdfVersDef, ItemFlags.Required, NumberFlags.None, 0.0, 8.0, double.NaN, double.NaN, 0, -1, null), NumberDef.RequiredNum));
		}
		public static ItemDef NewOptionalDeviceRGBColor(PdfVers pdfVers) {
			return NewItemDef(pdfVers, ItemFlags.None, new Subdef(3, NumberDef.RequiredWithinUnit));
		}
		public static ItemDef NewRequiredDeviceRGBColor(PdfVers pdfVers) {
			return NewItemDef(pdfVers, ItemFlags.Required, new Subdef(3, NumberDef.RequiredWithinUnit));
		}
		public readonly ItemDef CountDef;
		public readonly ItemDef[] ItemDefs;
		/// <summary>
		/// Pairs the count def with the item defs. The three constructors differ only in how they
		/// produce CountDef.
		/// </summary>
		public struct Subdef {
			public readonly ItemDef CountDef;
			public readonly ItemDef[] ItemDefs;
			/// <summary>
			/// Counts 2, 3 and 4 share the cached defs, while any negative count means no length
			/// limit. Example: 6 builds a new def with minimum 6 and maximum 6, and -5 gives
			/// CountDefAny (minimum 0, no maximum).
			/// </summary>
			public Subdef(int count, params ItemDef[] itemDefs) {
				switch (count) {
					case 2:
						this.CountDef = Subdef.CountDef2;
						break;
					case 3:
						this.CountDef = Subdef.CountDef3;
						break;
					case 4:
						this.CountDef = Subdef.CountDef4;
						break;
					case -1:
						this.CountDef = Subdef.CountDefAny;
						break;
					default:
						if(count < 0) {
							this.CountDef = Subdef.CountDefAny;
						} else {
							this.CountDef = Subdef.NewCountDef(count);
						}
						break;
				}
				this.ItemDefs = itemDefs;
			}
			/// <summary>
			/// A negative maxCount leaves the maximum as NaN, so only minCount bounds the length.
			/// Example: (2, -1) accepts two or more items.
			/// </summary>
			public Subdef(int minCount, int maxCount, params ItemDef[] itemDefs) {
				this.CountDef = NumberDef.NewItemDef(PdfVersDef, ItemFlags.Required, NumberFlags.None, 0.0, 1.0, (double)minCount, (maxCount < 0 ? double.NaN : (double)maxCount), 0, -1, null);
				this.ItemDefs = itemDefs;
			}
			public Subdef(ItemDef countDef, params ItemDef[] itemDefs) {
				this.CountDef = countDef;
				this.ItemDefs = itemDefs;
			}
			static readonly ItemDef CountDefAny = Subdef.NewCountDef(-1);
			static readonly ItemDef CountDef2 = Subdef.NewCountDef(2);
			static readonly ItemDef CountDef3 = Subdef.NewCountDef(3);
			static readonly ItemDef CountDef4 = Subdef.NewCountDef(4);
			/// <summary>
			/// The minimum is clamped to 0 and the maximum is NaN for a negative count, so
			/// NewCountDef(-1) sets no upper limit.
			/// </summary>
			static ItemDef NewCountDef(int count) {
				return NumberDef.NewItemDef(PdfVersDef, ItemFlags.Required, NumberFlags.None, 0.0, 1.0, (double)Math.Max(0, count), (count < 0 ? double.NaN : (double)count), 0, -1, null);
			}
		}
		public static readonly ItemDef OptionalFileIdentifier = NewItemDef(PdfVersDef, ItemFlags.None, new Subdef(2, StringDef.RequiredString));
		public static readonly ItemDef OptionalNumberPairArray = NewItemDef(PdfVersDef, ItemFlags.None, new Subdef(NumberDef.RequiredNonNegativeEvenInteger, NumberDef.RequiredNum));
		public static readonly ItemDef RequiredNumberPairArray = NewItemDef(PdfVersDef, ItemFlags.Required, new Subdef(NumberDef.RequiredNonNegativeEvenInteger, NumberDef.RequiredNum));
		public static readonly ItemDef OptionalIntervalArray = ArrayDef.NewIntervalArray(ItemFlags.None, NumberDef.RequiredNum);
		public static readonly ItemDef OptionalNonNegativeIntegerIntervalArray = ArrayDef.NewIntervalArray(ItemFlags.None, NumberDef.RequiredNonNegativeInteger);
		public static readonly ItemDef Optional2DIntervalArray = NewItemDef(PdfVersDef, ItemFlags.None, new Subdef(4, NumberDef.RequiredNum.AddArrayIntervalConstraint(1)));
		public static readonly ItemDef Optional3DPoint = NewItemDef(PdfVersDef, ItemFlags.None, new Subdef(3, NumberDef.RequiredNum));
		public static readonly ItemDef Required3DPoint = NewItemDef(PdfVersDef, ItemFlags.Required, new Subdef(3, NumberDef.RequiredNum));
		public static readonly ItemDef OptionalMatrix = NewItemDef(PdfVersDef, ItemFlags.None, new Subdef(6, NumberDef.RequiredNum));
		public static readonly ItemDef RequiredMatrix = NewItemDef(PdfVersDef, ItemFlags.Required, new Subdef(6, NumberDef.RequiredNum));
		public static readonly ItemDef OptionalRelatedFiles = NewRelatedFiles(PdfVersDef, ItemFlags.None);
		public static readonly ItemDef RequiredIntervalArray = ArrayDef.NewIntervalArray(ItemFlags.Required, NumberDef.RequiredNum);
		/// <summary>
		/// A count of -1 allows any length, and each number carries a loose-increasing
		/// ArrayMonotoneConstraint.
		/// </summary>
		public static readonly ItemDef RequiredLooseIncArray = NewItemDef(PdfVersDef, ItemFlags.Required, new Subdef(-1, NumberDef.RequiredNum.AddConstraints(ArrayMonotoneConstraint.NewLooseIncreasing())));
		public static readonly ItemDef OptionalDeviceRGBColor = NewOptionalDeviceRGBColor(PdfVersDef);
		public static readonly ItemDef RequiredDeviceRGBColor = NewRequiredDeviceRGBColor(PdfVersDef);
		/// <summary>
		/// The count def is limited by enum to 0, 1, 3 or 4 items, and every item must meet
		/// RequiredWithinUnit.
		/// </summary>
		public static readonly ItemDef OptionalDeviceColor = ArrayDef.NewItemDef(ArrayDef.PdfVersDef, ItemFlags.None, new ArrayDef.Subdef(NumberDef.NewItemDef(ArrayDef.PdfVersDef, ItemFlags.Required, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, 0, -1, new KeyValuePair<double, NumberDef.EnumDef>[] {
			NumberDef.MakeEnum(0.0),
			NumberDef.MakeEnum(1.0),
			NumberDef.MakeEnum(3.0),
			NumberDef.MakeEnum(4.0)
		}), new ItemDef[] {
			NumberDef.RequiredWithinUnit
		}));
		/// <summary>
		/// The count def allows 3 or 4 items. The item defs are three required numbers followed by
		/// a nested array of any length holding non-negative numbers.
		/// </summary>
		public static readonly ItemDef OptionalBorder = NewItemDef(PdfVersDef, ItemFlags.None, new Subdef(NumberDef.NewItemDef(PdfVersDef, ItemFlags.Required, NumberFlags.None, 0.0, 1.0, 3.0, 4.0, 0, -1, null), NumberDef.RequiredNum, NumberDef.RequiredNum, NumberDef.RequiredNum, NewItemDef(PdfVersDef, ItemFlags.Required, new Subdef(-1, NumberDef.RequiredNonNegativeNum))));
		public static readonly ItemDef OptionalQuadPoints = NewQuadPoints(ArrayDef.PdfVersDef, ItemFlags.None);
		public static readonly ItemDef RequiredQuadPoints = NewQuadPoints(ArrayDef.PdfVersDef, ItemFlags.Required);
		/// <summary>
		/// The count must be an even non-negative integer, and the item defs list a required Lang
		/// reference followed by a required string.
		/// </summary>
		public static readonly ItemDef OptionalMultiLangText = NewItemDef(ArrayDef.PdfVersDef, ItemFlags.None, new Subdef(NumberDef.RequiredNonNegativeEvenInteger, new ItemRef(ArrayDef.PdfVersDef, PdfObjectType.Lang, ItemFlags.Required, null, null), StringDef.RequiredString));
	}
}
