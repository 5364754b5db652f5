/*
 * Holds the PDF/A validation schema as a sorted table of object definitions, plus factory helpers
 * that assemble number, name, string, array, dictionary, stream and tree item definitions, and it
 * post-processes validation messages. Init must run once before use. It copies each definition's
 * Type into a parallel array that GetDef binary-searches, then resolves the table of related types
 * to their definitions. GetMessage tags a message with the group and order of the type name it
 * starts with. RemoveDuplicates uses those tags to drop messages that repeat another one apart
 * from which related type they name.
 */
using WebAlvetor.ABCpdf8.Internal.PdfValidation;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal.PdfA {
	/// <summary>
	/// Static, so every table below is shared process-wide; after type initialization only Init
	/// writes to them, setting _objDefTypes and the Def slots of _objSimilarity.
	/// </summary>
	internal static class PdfAObjectDefinitions {

        // Global object definitions

		public const int DeviceGrayGlobalIndex	 	= 0;
		public const int DeviceRGBGlobalIndex	 	= 1;
		public const int DeviceCMYKGlobalIndex	 	= 2;
		public const int RGBOutputIntentGlobalIndex = 3;
		public const int CMYKOutputIntentGlobalIndex= 4;
		/// <summary>
		/// Equals the highest slot above plus one (4 + 1).
		/// </summary>
		public const int GlobalSignalCount			= 5;

		/// <summary>
		/// Exposes the base stream definition held by StreamObjDef, read once when this class's
		/// static fields are initialized.
		/// </summary>
		public static readonly PdfValidation.ObjectDef StreamDef = StreamObjDef.Def;

		/// <summary>
		/// Groups related object types for message merging: entries sharing a GroupId are variants
		/// of one kind, and Order ranks them within it, 0 for the base type (group 2 has Stream at
		/// 0 and FontStream, DictionaryStream and ITextStream at 1 to 3). The Def field of each
		/// entry stays null until Init fills it. This must stay an array rather than a list because
		/// Init assigns into the struct elements in place.
		/// </summary>
		private static readonly SimilarType[] _objSimilarity = {
			new SimilarType(  1, 0, PdfObjectType.Root							),
			new SimilarType(  1, 1, PdfObjectType.Catalog						),
			new SimilarType(  2, 0, PdfObjectType.Stream						),
			new SimilarType(  2, 1, PdfObjectType.FontStream					),
			new SimilarType(  2, 2, PdfObjectType.DictionaryStream				),
			new SimilarType(  2, 3, PdfObjectType.ITextStream					),
			new SimilarType(  3, 0, PdfObjectType.ContentStream					),
			new SimilarType(  3, 1, PdfObjectType.FormContentStream				),
			new SimilarType(  4, 0, PdfObjectType.Annot							),
			new SimilarType(  4, 1, PdfObjectType.WidgetAnnot					),
			new SimilarType( 10, 0, PdfObjectType.Function						),
			new SimilarType( 10, 1, PdfObjectType.DictionaryFunction			),
			new SimilarType( 10, 2, PdfObjectType.SampledFunction				),
			new SimilarType( 10, 3, PdfObjectType.ExponentialFunction			),
			new SimilarType( 10, 4, PdfObjectType.StitchingFunction				),
			new SimilarType( 10, 5, PdfObjectType.PostScriptCalculatorFunction	),
			new SimilarType( 20, 0, PdfObjectType.Font							),
			new SimilarType( 30, 0, PdfObjectType.Request						),
			new SimilarType( 31, 0, PdfObjectType.Action						),
			new SimilarType( 40, 0, PdfObjectType.Tree							),
			new SimilarType( 40, 1, PdfObjectType.NameTree						),
			new SimilarType( 40, 2, PdfObjectType.NumberTree					),
		};

		/// <summary>
		/// Type of the _objDefs entry at the same index; null until Init runs, and its being
		/// non-null is what makes Init return early.
		/// </summary>
		private static PdfObjectType[] _objDefTypes;
		
		/// <summary>
		/// GetDef binary-searches the parallel _objDefTypes and uses the found position to index
		/// this array, so entries must stay in ascending PdfObjectType order or the search can miss
		/// or land on the wrong slot.
		/// </summary>
		private static readonly ObjectDef[] _objDefs = { // **Must be sorted by type!
			CatalogObjDef.Def,					// 1
			RootObjDef.Def,						//
			StreamObjDef.Def,                   // 2
			FontStreamObjDef.Def,               //
			DictionaryStreamObjDef.Def,         //
			ITextStreamObjDef.Def,              //
			ContentStreamObjDef.Def,            // 3
			FormContentStreamObjDef.Def,        //
			AnnotObjDef.Def,                    // 4
			WidgetAnnotObjDef.Def,              //
			FunctionObjDef.Def,                 // 10
			DictionaryFunctionObjDef.Def,       //
			SampledFunctionObjDef.Def,          //
			ExponentialFunctionObjDef.Def,      //
			StitchingFunctionObjDef.Def,        //
			PostScriptCalculatorFunctionObjDef.Def,
			FontObjDef.Def,	                    // 20
			RequestObjDef.Def,                  // 30
			ActionObjDef.Def,                   // 31
			TreeObjDef.Def,                     // 40
			NameTreeObjDef.Def,                 //
			NumberTreeObjDef.Def,               //
		};

		/// <summary>
		/// Returns the definition whose Type equals type; Init must have run first, since
		/// _objDefTypes is null before it.
		/// </summary>
		public static ObjectDef GetDef(PdfObjectType type) {
			// Only types present in _objDefs have a definition to return; for any other type
			// BinarySearch yields a negative value rather than a position.
			int index = Array.BinarySearch(_objDefTypes, type);

			return _objDefs[index];
		}

		#region Version functions

		/// <summary>
		/// Default version that the helpers without a version parameter pass; it is the same value
		/// as ObjectDef.PdfVersDef.
		/// </summary>
		public static PdfVers PdfVersDef {
			get { return ObjectDef.PdfVersDef; }
		}

		/// <summary>
		/// Each of these version properties builds a fresh PdfVers on every read from the two
		/// constructor arguments, e.g. PdfVers73 yields (7, 3).
		/// </summary>
		private static PdfVers PdfVers5 {
			get { return new PdfVers(5, 0); }
		}

		private static PdfVers PdfVers6 {
			get { return new PdfVers(6, 0); }
		}

		private static PdfVers PdfVers7 {
			get { return new PdfVers(7, 0); }
		}

		private static PdfVers PdfVers73 {
			get { return new PdfVers(7, 3); }
		}

		#endregion

		#region Constraint functions

		/// <summary>
		/// The Part1a helper passes -3 as the first constructor argument where the Part1 helpers
		/// below pass -2; each single-constraint helper pairs that number with one ConstraintFlags
		/// value and the clause.
		/// </summary>
		private static PdfAConstraint NewPart1aRequiredConstraint(PdfAClause clause) {
			return new PdfAConstraint(-3, ConstraintFlags.RequiredIfSignaled, clause);
		}

		private static PdfAConstraint NewPart1RequiredConstraint(PdfAClause clause) {
			return new PdfAConstraint(-2, ConstraintFlags.RequiredIfSignaled, clause);
		}

		private static PdfAConstraint NewPart1DisallowedConstraint(PdfAClause clause) {
			return new PdfAConstraint(-2, ConstraintFlags.DisallowedIfSignaled, clause);
		}

		private static PdfAConstraint NewPart1IgnoredConstraint(PdfAClause clause) {
			return new PdfAConstraint(-2, ConstraintFlags.IgnoredIfSignaled, clause);
		}

		/// <summary>
		/// Uses IgnoredIfNotSignaled, the opposite of NewPart1IgnoredConstraint's
		/// IgnoredIfSignaled; the array overload further down builds on it.
		/// </summary>
		private static PdfAConstraint NewPart1IncludeConstraint(PdfAClause clause) {
			return new PdfAConstraint(-2, ConstraintFlags.IgnoredIfNotSignaled, clause);
		}

		/// <summary>
		/// Builds the PdfAUniqueObjConstraint subtype, carrying uniqueIndex alongside the usual -2,
		/// flag and clause.
		/// </summary>
		private static PdfAConstraint NewPart1UniqueObjConstraint(PdfAClause clause, int uniqueIndex) {
			return new PdfAUniqueObjConstraint(-2, ConstraintFlags.UniqueIndirectObjIfSignaled, clause, uniqueIndex);
		}

		/// <summary>
		/// Returns two constraints for one item: the IgnoredIfNotSignaled constraint from the
		/// single-argument overload, followed by a global constraint on slot globalIndex with the
		/// caller's flags and the same clause.
		/// </summary>
		private static PdfAConstraint[] NewPart1IncludeConstraint(PdfAClause clause, int globalIndex, ConstraintFlags flags) {
			return new PdfAConstraint[] {
										NewPart1IncludeConstraint(clause),
										PdfAConstraint.NewGlobal(globalIndex, flags, clause)
										};
		}

		#endregion

		#region Item functions

		/// <summary>
		/// The ItemRef helpers differ only in version and flags, and the two trailing constructor
		/// arguments are null in every one of them; the Optional variants pass ItemFlags.None and
		/// the Required ones ItemFlags.Required.
		/// </summary>
		private static ItemRef NewItemRef(PdfObjectType type, ItemFlags flags) {
			return new ItemRef(ObjectDef.PdfVersDef, type, flags, null, null);
		}

		private static ItemRef NewItemRef(PdfVers pdfVers, PdfObjectType type, ItemFlags flags) {
			return new ItemRef(pdfVers, type, flags, null, null);
		}

		private static ItemRef NewOptionalItemRef(PdfObjectType type) {
			return new ItemRef(ObjectDef.PdfVersDef, type, ItemFlags.None, null, null);
		}

		private static ItemRef NewOptionalItemRef(PdfVers pdfVers, PdfObjectType type) {
			return new ItemRef(pdfVers, type, ItemFlags.None, null, null);
		}

		private static ItemRef NewRequiredItemRef(PdfObjectType type) {
			return new ItemRef(ObjectDef.PdfVersDef, type, ItemFlags.Required, null, null);
		}

		private static ItemRef NewRequiredItemRef(PdfVers pdfVers, PdfObjectType type) {
			return new ItemRef(pdfVers, type, ItemFlags.Required, null, null);
		}

		/// <summary>
		/// The NumberDef helpers call one ten-argument factory. Going by NewDivisibleNumberItem and
		/// NewRequiredFlagsItem, the positions after the flags are offset, factor, lower limit,
		/// upper limit, set bits and clear bits, then enum values. NaN leaves a limit open, and 0
		/// and -1 are the set and clear bits every helper except the flags one passes. Most integer
		/// helpers, this one included, pass factor 1; plain number helpers pass factor 0.
		/// </summary>
		private static ItemDef NewIntegerItem(ItemFlags flags) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, flags, NumberFlags.None,
											0, 1, double.NaN, double.NaN, 0, -1, null);
		}
		/// <summary>
		/// Passes the caller's offset and factor with both limits open.
		/// </summary>
		private static ItemDef NewDivisibleNumberItem(ItemFlags flags, double offset, double factor) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, flags, NumberFlags.None,
										offset, factor, double.NaN, double.NaN, 0, -1, null);
		}
		private static ItemDef NewDivisibleNumberItem(PdfVers pdfVers, ItemFlags flags, double offset, double factor, double lowerLimit, double upperLimit) {
			return NumberDef.NewItemDef(pdfVers, flags, NumberFlags.None,
										offset, factor, lowerLimit, upperLimit, 0, -1, null);
		}
		private static ItemDef NewDivisibleMinNumberItem(ItemFlags flags, double offset, double factor, double lowerLimit) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, flags, NumberFlags.None,
										offset, factor, lowerLimit, double.NaN, 0, -1, null);
		}
		/// <summary>
		/// Matches NewOptionalNonNegativeNumberItem except for NumberFlags.StrictLowerLimit; both
		/// give lower limit 0, so the flag is the only thing that separates the two.
		/// </summary>
		private static ItemDef NewOptionalPositiveNumberItem(PdfVers pdfVers) {
			NumberFlags numberFlags   = NumberFlags.StrictLowerLimit;
				// 7.10.4 (p67)
			return NumberDef.NewItemDef(pdfVers, ItemFlags.None, numberFlags, 0, 0, 0, double.NaN, 0, -1, null);
		}
		private static ItemDef NewOptionalNonNegativeNumberItem(PdfVers pdfVers) {
			NumberFlags numberFlags   = NumberFlags.None;
				// 7.10.4 (p67)
			return NumberDef.NewItemDef(pdfVers, ItemFlags.None, numberFlags, 0, 0, 0, double.NaN, 0, -1, null);
		}
		private static ItemDef NewOptionalNumberIntervalItem(double lowerLimit, double upperLimit) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, NumberFlags.None,
											0, 0, lowerLimit, upperLimit, 0, -1, null);
		}
		private static ItemDef NewRequiredNumberIntervalItem(double lowerLimit, double upperLimit) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, NumberFlags.None,
											0, 0, lowerLimit, upperLimit, 0, -1, null);
		}
		/// <summary>
		/// Integer factor 1 with only a lower limit; NewRequiredIntegerIntervalItem adds an upper
		/// one.
		/// </summary>
		private static ItemDef NewRequiredMinIntegerItem(int lowerLimit) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, NumberFlags.None,
											0, 1, lowerLimit, double.NaN, 0, -1, null);
		}
		private static ItemDef NewRequiredIntegerIntervalItem(int lowerLimit, int upperLimit) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, NumberFlags.None,
											0, 1, lowerLimit, upperLimit, 0, -1, null);
		}
		private static ItemDef NewOptionalNonNegativeIntegerItem(PdfVers pdfVers) {
			return NumberDef.NewItemDef(pdfVers, ItemFlags.None, NumberFlags.None,
										0, 1, 0, double.NaN, 0, -1, null);
		}
		/// <summary>
		/// Unlike the other integer helpers, the factor comes from the caller instead of being
		/// fixed at 1.
		/// </summary>
		private static ItemDef NewOptionalIntegerIntervalItem(int lowerLimit, int upperLimit, int factor) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, NumberFlags.None,
										0, factor, lowerLimit, upperLimit, 0, -1, null);
		}
		private static ItemDef NewOptionalNumberItem(PdfVers pdfVers) {
			NumberFlags numberFlags = NumberFlags.None;
				// (p67)
			return NumberDef.NewItemDef(pdfVers, ItemFlags.None, numberFlags, 0, 0, double.NaN, double.NaN, 0, -1, null);
		}
		private static ItemDef NewRequiredNumberItem(PdfVers pdfVers) {
			return NumberDef.NewItemDef(pdfVers, ItemFlags.Required, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, null);
		}
		private static ItemDef NewNumberItem(ItemFlags flags) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, flags, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, null);
		}
		/// <summary>
		/// Allows a single enumerated value v, built with the default version through
		/// MakeNumberEnum.
		/// </summary>
		private static ItemDef NewRequiredNumberConstantItem(double v) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, NumberFlags.None,
										0, 0, double.NaN, double.NaN, 0, -1, new KeyValuePair<double, NumberDef.EnumDef>[] {MakeNumberEnum(v)});
		}
		private static ItemDef NewNumberItem(ItemFlags flags, params KeyValuePair<double, NumberDef.EnumDef>[] enumValues) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, flags, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, enumValues);
		}
		private static ItemDef NewRequiredNumberItem(params KeyValuePair<double, NumberDef.EnumDef>[] enumValues) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, enumValues);
		}
		private static ItemDef NewOptionalNumberItem(params KeyValuePair<double, NumberDef.EnumDef>[] enumValues) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, enumValues);
		}
		private static ItemDef NewOptionalNumberItem(PdfVers pdfVers, params KeyValuePair<double, NumberDef.EnumDef>[] enumValues) {
			return NumberDef.NewItemDef(pdfVers, ItemFlags.None, NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, enumValues);
		}
		/// <summary>
		/// Passes setBits and clearBits in the two positions where the other number helpers pass 0
		/// and -1, with factor 1 and open limits.
		/// </summary>
		private static ItemDef NewRequiredFlagsItem(int setBits, int clearBits) {
			return NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, NumberFlags.None, 0, 1, double.NaN, double.NaN, setBits, clearBits, null);
		}
		private static ItemDef NewOptionalIntegerItem(PdfVers pdfVers) {
			return NumberDef.NewItemDef(pdfVers, ItemFlags.None, NumberFlags.None, 0, 1, double.NaN, double.NaN, 0, -1, null);
		}

		/// <summary>
		/// Wraps a number as an enumeration entry tagged with the default version and
		/// ItemFlags.None; the overload below takes its version from the caller.
		/// </summary>
		public static KeyValuePair<double, NumberDef.EnumDef> MakeNumberEnum(double v) {
			return new KeyValuePair<double, NumberDef.EnumDef>(v, new NumberDef.EnumDef(ObjectDef.PdfVersDef, ItemFlags.None));
		}
		public static KeyValuePair<double, NumberDef.EnumDef> MakeNumberEnum(PdfVers pdfVers, double v) {
			return new KeyValuePair<double, NumberDef.EnumDef>(v, new NumberDef.EnumDef(pdfVers, ItemFlags.None));
		}

		/// <summary>
		/// After the type name, the NameDef constructor takes text signals, then signal
		/// constraints, then an argument that is null in every overload here, then the enum values;
		/// each overload fills at most one of the first two.
		/// </summary>
		private static NameDef NewNameDef(PdfObjectType type, string typeName, params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return new NameDef(ObjectDef.PdfVersDef, type, typeName, null, null, null, enumValues);
		}
		private static NameDef NewNameDef(PdfVers pdfVers, PdfObjectType type, string typeName, params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return new NameDef(pdfVers, type, typeName, null, null, null, enumValues);
		}
		/// <summary>
		/// Wraps the single constraint in a one-element array.
		/// </summary>
		private static NameDef NewNameDef(PdfObjectType type, string typeName, SignalConstraint constraint, params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return new NameDef(ObjectDef.PdfVersDef, type, typeName, null, new SignalConstraint[] {constraint}, null, enumValues);
		}
		private static NameDef NewNameDefWithSignals(PdfObjectType type, string typeName, TextSignal[] textSignals, params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return new NameDef(ObjectDef.PdfVersDef, type, typeName, textSignals, null, null, enumValues);
		}
		/// <summary>
		/// NameDef.NewItemDef takes a pattern string and enum values after the flags; these helpers
		/// fill one or neither and leave the other null.
		/// </summary>
		private static ItemDef NewNameItem(ItemFlags flags) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, flags, null, null);
		}
		private static ItemDef NewNameItem(ItemFlags flags, params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, flags, null, enumValues);
		}
		private static ItemDef NewOptionalNameItem(PdfVers pdfVers) {
			return NameDef.NewItemDef(pdfVers, ItemFlags.None, null, null);
		}
		private static ItemDef NewOptionalNameItem(string pattern) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, pattern, null);
		}
		private static ItemDef NewOptionalNameItem(params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, null, enumValues);
		}
		private static ItemDef NewOptionalNameItem(PdfVers pdfVers, params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return NameDef.NewItemDef(pdfVers, ItemFlags.None, null, enumValues);
		}
		private static ItemDef NewRequiredNameItem(string pattern) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, pattern, null);
		}
		private static ItemDef NewRequiredNameItem(params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, null, enumValues);
		}

		/// <summary>
		/// Name enum entries carry a version and a constraint array: this overload passes null
		/// constraints, the next passes the params array, which is empty rather than null when no
		/// constraints are listed.
		/// </summary>
		private static KeyValuePair<string, NameDef.EnumDef> MakeNameEnum(string s) {
			return new KeyValuePair<string, NameDef.EnumDef>(s, new NameDef.EnumDef(ObjectDef.PdfVersDef, null));
		}
		private static KeyValuePair<string, NameDef.EnumDef> MakeNameEnum(string s, params SignalConstraint[] constraints) {
			return new KeyValuePair<string, NameDef.EnumDef>(s, new NameDef.EnumDef(ObjectDef.PdfVersDef, constraints));
		}
		private static KeyValuePair<string, NameDef.EnumDef> MakeNameEnum(PdfVers pdfVers, string s) {
			return new KeyValuePair<string, NameDef.EnumDef>(s, new NameDef.EnumDef(pdfVers, null));
		}

		/// <summary>
		/// Reads the PdfVersDef property rather than ObjectDef.PdfVersDef, which yields the same
		/// value.
		/// </summary>
		private static StringDef NewStringDef(PdfObjectType type, string typeName, string pattern) {
			return new StringDef(PdfVersDef, type, typeName, pattern);
		}
		/// <summary>
		/// String item helpers take either a pattern with the default version or a version with no
		/// pattern.
		/// </summary>
		private static ItemDef NewOptionalStringItem(string pattern) {
			return StringDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, pattern);
		}
		private static ItemDef NewRequiredStringItem(string pattern) {
			return StringDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, pattern);
		}
		private static ItemDef NewOptionalStringItem(PdfVers pdfVers) {
			return StringDef.NewItemDef(pdfVers, ItemFlags.None, null);
		}
		private static ItemDef NewRequiredStringItem(PdfVers pdfVers) {
			return StringDef.NewItemDef(pdfVers, ItemFlags.Required, null);
		}
		private static ItemDef NewStringItem(ItemFlags flags) {
			return StringDef.NewItemDef(ObjectDef.PdfVersDef, flags, null);
		}

		/// <summary>
		/// ArrayDef.Subdef is built from a fixed count, a min and max count, or a count item
		/// definition, each followed by the element definitions.
		/// </summary>
		private static ArrayDef NewArrayDef(PdfObjectType type, string typeName, int count, params ItemDef[] itemDefs) {
			return new ArrayDef(ObjectDef.PdfVersDef, type, typeName, new ArrayDef.Subdef(count, itemDefs));
		}
		private static ArrayDef NewArrayDef(PdfObjectType type, string typeName, int minCount, int maxCount, params ItemDef[] itemDefs) {
			return new ArrayDef(ObjectDef.PdfVersDef, type, typeName, new ArrayDef.Subdef(minCount, maxCount, itemDefs));
		}
		private static ArrayDef NewArrayDef(PdfVers pdfVers, PdfObjectType type, string typeName, int count, params ItemDef[] itemDefs) {
			return new ArrayDef(pdfVers, type, typeName, new ArrayDef.Subdef(count, itemDefs));
		}
		private static ArrayDef NewArrayDef(PdfObjectType type, string typeName, ArrayDef.Subdef subdefs) {
			return new ArrayDef(ObjectDef.PdfVersDef, type, typeName, subdefs);
		}
		/// <summary>
		/// Wraps one element definition with -1 in the count position, where NewArrayItem passes a
		/// caller's count.
		/// </summary>
		private static ItemDef NewOptionalArrayItem(ItemDef itemDefs) {
			return ArrayDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, new ArrayDef.Subdef(-1, new ItemDef[] {itemDefs}));
		}
		private static ItemDef NewOptionalArrayItem(PdfVers pdfVers, ItemDef itemDefs) {
			return ArrayDef.NewItemDef(pdfVers, ItemFlags.None, new ArrayDef.Subdef(-1, new ItemDef[]{itemDefs}));
		}
		private static ItemDef NewRequiredArrayItem(ItemDef itemDefs) {
			return ArrayDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, new ArrayDef.Subdef(-1, new ItemDef[] {itemDefs}));
		}
		private static ItemDef NewArrayItem(ItemFlags flags, int count, params ItemDef[] itemDefs) {
			return ArrayDef.NewItemDef(ObjectDef.PdfVersDef, flags, new ArrayDef.Subdef(count, itemDefs));
		}
		private static ItemDef NewArrayItem(PdfVers pdfVers, ItemFlags flags, int count, params ItemDef[] itemDefs) {
			return ArrayDef.NewItemDef(pdfVers, flags, new ArrayDef.Subdef(count, itemDefs));
		}
		/// <summary>
		/// Here the count is validated by countDef, as the tree helpers below do with
		/// NumberDef.RequiredNonNegativeEvenInteger.
		/// </summary>
		private static ItemDef NewArrayItem(ItemFlags flags, ItemDef countDef, params ItemDef[] itemDefs) {
			return ArrayDef.NewItemDef(ObjectDef.PdfVersDef, flags, new ArrayDef.Subdef(countDef, itemDefs));
		}
		private static ItemDef NewArrayItem(PdfVers pdfVers, ItemFlags flags, ItemDef countDef, params ItemDef[] itemDefs) {
			return ArrayDef.NewItemDef(pdfVers, flags, new ArrayDef.Subdef(countDef, itemDefs));
		}

		/// <summary>
		/// After the type name, the DictDef constructor takes dictionary flags, signal definitions,
		/// a key definition, a mapped definition and the named entries; each overload fills only
		/// some and passes null for the rest.
		/// </summary>
		private static DictDef NewDictDef(PdfObjectType type, string typeName, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.None, null, null, null, itemDefs);
		}
		private static DictDef NewDictDef(PdfVers pdfVers, PdfObjectType type, string typeName, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(pdfVers, type, typeName, DictFlags.None, null, null, null, itemDefs);
		}
		/// <summary>
		/// Passes keyDef and mappedDef with null named entries.
		/// </summary>
		private static DictDef NewDictDef(PdfObjectType type, string typeName, ItemDef keyDef, ItemDef mappedDef) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.None, null, keyDef, mappedDef, null);
		}
		private static DictDef NewDictDef(PdfObjectType type, string typeName, ItemDef keyDef, ItemDef mappedDef,
			params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.None, null, keyDef, mappedDef, itemDefs);
		}
		private static DictDef NewDictDef(PdfVers pdfVers, PdfObjectType type, string typeName, ItemDef keyDef, ItemDef mappedDef,
			params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(pdfVers, type, typeName, DictFlags.None, null, keyDef, mappedDef, itemDefs);
		}
		private static DictDef NewDictDef(PdfObjectType type, string typeName, DictFlags dictFlags,
										params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, dictFlags, null, null, null, itemDefs);
		}
		/// <summary>
		/// Wraps the single signal definition in a one-element array.
		/// </summary>
		private static DictDef NewDictDefWithSignal(PdfObjectType type, string typeName, DefSignal defSignal,
			params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.None, new DefSignal[] {defSignal}, null, null, itemDefs);
		}
		/// <summary>
		/// Sets DictFlags.NotDefined and passes no entries at all.
		/// </summary>
		private static DictDef NewNotDefinedDictDef(PdfObjectType type, string typeName) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.NotDefined, null, null, null, null);
		}

		/// <summary>
		/// Stream helpers reuse DictDef with DictFlags.IsStream; the overloads taking dictFlags OR
		/// it in, so a caller cannot drop the stream flag.
		/// </summary>
		private static DictDef NewStreamDef(PdfObjectType type, string typeName, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.IsStream, null, null, null, itemDefs);
		}
		private static DictDef NewStreamDef(PdfVers pdfVers, PdfObjectType type, string typeName, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(pdfVers, type, typeName, DictFlags.IsStream, null, null, null, itemDefs);
		}
		private static DictDef NewStreamDef(PdfObjectType type, string typeName, DictFlags dictFlags, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.IsStream | dictFlags, null, null, null, itemDefs);
		}
		private static DictDef NewStreamDef(PdfVers pdfVers, PdfObjectType type, string typeName, DictFlags dictFlags, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(pdfVers, type, typeName, DictFlags.IsStream | dictFlags, null, null, null, itemDefs);
		}
		/// <summary>
		/// Sets IsContentStream in place of IsStream.
		/// </summary>
		private static DictDef NewContentStreamDef(PdfObjectType type, string typeName, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.IsContentStream, null, null, null, itemDefs);
		}
		private static DictDef NewNotDefinedContentStreamDef(PdfObjectType type, string typeName) {
			return new DictDef(ObjectDef.PdfVersDef, type, typeName, DictFlags.NotDefined | DictFlags.IsContentStream, null, null, null, null);
		}

		/// <summary>
		/// Forwards to the versioned overload with the default version.
		/// </summary>
		private static DictDef NewNameTreeDef(PdfObjectType type, string typeName, ItemDef itemDef) {
			return NewNameTreeDef(ObjectDef.PdfVersDef, type, typeName, itemDef);
		}

		/// <summary>
		/// A tree node gets three keys. Limits is two required strings. Kids is an optional array
		/// of required indirect references to this same type flagged as tree children, so each
		/// child is checked against this definition. Names has its length checked by
		/// NumberDef.RequiredNonNegativeEvenInteger, with element definitions of a required string
		/// followed by itemDef. Kids raises existence signal 0 and Names carries a
		/// DisallowedIfSignaled constraint on signal 0, tying the two keys together. Limits is
		/// constrained on signal -1.
		/// </summary>
		private static DictDef NewNameTreeDef(PdfVers pdfVers, PdfObjectType type, string typeName, ItemDef itemDef) {
			return NewDictDef(pdfVers, type, typeName,
															MakeItem("Limits",	NewArrayItem(ItemFlags.Required, 2, StringDef.RequiredString)
																				.AddSignalConstraint(-1, ConstraintFlags.DisallowedIfSignaled)),
															MakeItem("Kids",	NewOptionalArrayItem(NewItemRef(type,
																													ItemFlags.Required | ItemFlags.IsRef | ItemFlags.IsTreeChild))
																				.AddExistenceSignal(0)),
															MakeItem("Names",	NewArrayItem(ItemFlags.Required, NumberDef.RequiredNonNegativeEvenInteger,
																										StringDef.RequiredString, itemDef)
																				.AddSignalConstraint(0, ConstraintFlags.DisallowedIfSignaled)));
		}

		/// <summary>
		/// Same shape as the name tree, with required integers in place of strings and Nums in
		/// place of Names; there is no versioned overload, so it always uses the default version.
		/// </summary>
		private static DictDef NewNumberTreeDef(PdfObjectType type, string typeName, ItemDef itemDef) {
			return NewDictDef(type, typeName, 
															MakeItem("Limits",	NewArrayItem(ItemFlags.Required, 2, NumberDef.RequiredInteger)
																				.AddSignalConstraint(-1, ConstraintFlags.DisallowedIfSignaled)), 
															MakeItem("Kids",	NewOptionalArrayItem(NewItemRef(type,
																													ItemFlags.Required | ItemFlags.IsRef | ItemFlags.IsTreeChild))
																				.AddExistenceSignal(0)),
															MakeItem("Nums",	NewArrayItem(ItemFlags.Required, NumberDef.RequiredNonNegativeEvenInteger,
																										NumberDef.RequiredInteger, itemDef)
																				.AddSignalConstraint(0, ConstraintFlags.DisallowedIfSignaled)));
		}

		/// <summary>
		/// Inline dictionary item helpers mirror the DictDef ones: either named entries or a key
		/// and mapped definition, with the version defaulted unless given.
		/// </summary>
		private static ItemDef NewOptionalDictItem(string typeName, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return DictDef.NewItemDef(ObjectDef.PdfVersDef, typeName, ItemFlags.None, itemDefs);
		}
		private static ItemDef NewOptionalDictItem(PdfVers pdfVers, string typeName, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return DictDef.NewItemDef(pdfVers, typeName, ItemFlags.None, itemDefs);
		}
		private static ItemDef NewRequiredDictItem(string typeName, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return DictDef.NewItemDef(ObjectDef.PdfVersDef, typeName, ItemFlags.Required, itemDefs);
		}
		private static ItemDef NewOptionalDictItem(string typeName, ItemDef keyDef, ItemDef mappedDef) {
			return DictDef.NewItemDef(ObjectDef.PdfVersDef, typeName, ItemFlags.None, keyDef, mappedDef);
		}
		private static ItemDef NewOptionalDictItem(PdfVers pdfVers, string typeName, ItemDef keyDef, ItemDef mappedDef) {
			return DictDef.NewItemDef(pdfVers, typeName, ItemFlags.None, keyDef, mappedDef);
		}
		private static ItemDef NewRequiredDictItem(string typeName, ItemDef keyDef, ItemDef mappedDef) {
			return DictDef.NewItemDef(ObjectDef.PdfVersDef, typeName, ItemFlags.Required, keyDef, mappedDef);
		}
		private static ItemDef NewDictItem(string typeName, ItemFlags flags, params KeyValuePair<string, ItemDef>[] itemDefs) {
			return DictDef.NewItemDef(ObjectDef.PdfVersDef, typeName, flags, itemDefs);
		}
		private static ItemDef NewDictItem(string typeName, ItemFlags flags, ItemDef keyDef, ItemDef mappedDef) {
			return DictDef.NewItemDef(ObjectDef.PdfVersDef, typeName, flags, keyDef, mappedDef);
		}

		/// <summary>
		/// Pairs a dictionary key name with its item definition; the MakeItemRef family does the
		/// same for references built by the NewItemRef helpers.
		/// </summary>
		private static KeyValuePair<string, ItemDef> MakeItem(string s, ItemDef def) {
			return new KeyValuePair<string, ItemDef>(s, def);
		}
		private static KeyValuePair<string, ItemDef> MakeItemRef(string s, PdfObjectType type, ItemFlags flags) {
			return new KeyValuePair<string, ItemDef>(s, NewItemRef(type, flags));
		}
		private static KeyValuePair<string, ItemDef> MakeItemRef(string s, PdfVers pdfVers, PdfObjectType type, ItemFlags flags) {
			return new KeyValuePair<string, ItemDef>(s, NewItemRef(pdfVers, type, flags));
		}
		private static KeyValuePair<string, ItemDef> MakeOptionalItemRef(string s, PdfObjectType type) {
			return new KeyValuePair<string, ItemDef>(s, NewOptionalItemRef(type));
		}
		private static KeyValuePair<string, ItemDef> MakeOptionalItemRef(string s, PdfVers pdfVers, PdfObjectType type) {
			return new KeyValuePair<string, ItemDef>(s, NewOptionalItemRef(pdfVers, type));
		}
		private static KeyValuePair<string, ItemDef> MakeRequiredItemRef(string s, PdfObjectType type) {
			return new KeyValuePair<string, ItemDef>(s, NewRequiredItemRef(type));
		}
		private static KeyValuePair<string, ItemDef> MakeRequiredItemRef(string s, PdfVers pdfVers, PdfObjectType type) {
			return new KeyValuePair<string, ItemDef>(s, NewRequiredItemRef(pdfVers, type));
		}
		/// <summary>
		/// Builds the Type entry as a name limited to the single value pdfType with AbortIfInvalid;
		/// the Required variant below adds ItemFlags.Required.
		/// </summary>
		private static KeyValuePair<string, ItemDef> MakeOptionalTypeItem(string pdfType) {
			return new KeyValuePair<string, ItemDef>("Type",
					NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] {MakeNameEnum(pdfType)}));
		}
		private static KeyValuePair<string, ItemDef> MakeRequiredTypeItem(string pdfType) {
			return new KeyValuePair<string, ItemDef>("Type",
					NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] {MakeNameEnum(pdfType)}));
		}
		private static ItemDef NewRequiredTypeItem(params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, enumValues);
		}

		/// <summary>
		/// Subtype entries take their key name s from the caller and limit it to one name or one
		/// number; every variant sets AbortIfInvalid.
		/// </summary>
		private static KeyValuePair<string, ItemDef> MakeOptionalSubtypeItem(string s, string pdfSubtype) {
			return new KeyValuePair<string, ItemDef>(	s,
														NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] { MakeNameEnum(pdfSubtype) })
														);
		}
		private static KeyValuePair<string, ItemDef> MakeRequiredSubtypeItem(string s, string pdfSubtype) {
			return new KeyValuePair<string, ItemDef>(	s,
														NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null,
																			new KeyValuePair<string, NameDef.EnumDef>[] { MakeNameEnum(pdfSubtype) })
													);
		}
		/// <summary>
		/// The int is widened to double by implicit conversion when it reaches MakeNumberEnum, so
		/// this behaves like the double overload for whole values.
		/// </summary>
		private static KeyValuePair<string, ItemDef> MakeRequiredSubtypeItem(string s, int pdfSubtype) {
			return new KeyValuePair<string, ItemDef>(	s,
														NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, NumberFlags.None, 
																			0, 0, double.NaN, double.NaN, 0, -1,
																			new KeyValuePair<double, NumberDef.EnumDef>[] { MakeNumberEnum(pdfSubtype) })
													);
		}
		private static KeyValuePair<string, ItemDef> MakeRequiredSubtypeItem(string s, double pdfSubtype) {
			return new KeyValuePair<string, ItemDef>(	s,
														NumberDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, NumberFlags.None, 
																			0, 0, double.NaN, double.NaN, 0, -1,
																			new KeyValuePair<double, NumberDef.EnumDef>[] { MakeNumberEnum(pdfSubtype) })
													);
		}
		private static ItemDef NewRequiredSubtypeItem(string pdfSubtype) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] { MakeNameEnum(pdfSubtype) });
		}
		/// <summary>
		/// Required and AbortIfInvalid are ORed onto the caller's flags, so they are set whatever
		/// flags holds.
		/// </summary>
		private static ItemDef NewRequiredSubtypeItem(ItemFlags flags, string pdfSubtype) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, flags | ItemFlags.AbortIfInvalid | ItemFlags.Required, null, new KeyValuePair<string, NameDef.EnumDef>[] { MakeNameEnum(pdfSubtype) });
		}
		private static ItemDef NewRequiredSubtypeItem(params KeyValuePair<string, NameDef.EnumDef>[] enumValues) {
			return NameDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, enumValues);
		}


		/// <summary>
		/// Abstract array definitions take an index and a name-to-type table built with
		/// MakeNameType.
		/// </summary>
		private static AbstractArrayDef NewAbstractArrayDef(PdfObjectType type, string typeName, int index, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return new AbstractArrayDef(ObjectDef.PdfVersDef, type, typeName, index, subtypes);
		}
		private static ItemDef NewOptionalAbstractArrayItem(int index, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return AbstractArrayDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, index, subtypes);
		}
		private static ItemDef NewRequiredAbstractArrayItem(int index, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return AbstractArrayDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, index, subtypes);
		}

		private static KeyValuePair<string, PdfObjectType> MakeNameType(string s, PdfObjectType type) {
			return new KeyValuePair<string, PdfObjectType>(s, type);
		}

		/// <summary>
		/// An overload with no missingSubtype or defaultSubtype parameter passes PdfObjectType.None
		/// for it.
		/// </summary>
		private static AbstractDictDef NewAbstractDictDef(PdfObjectType type, string typeName, string key, PdfObjectType missingSubtype, PdfObjectType defaultSubtype) {
			return new AbstractDictDef(ObjectDef.PdfVersDef, type, typeName, key, missingSubtype, defaultSubtype);
		}
		private static AbstractDictDef NewAbstractDictDef(PdfObjectType type, string typeName, string key, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return new AbstractDictDef(ObjectDef.PdfVersDef, type, typeName, key, PdfObjectType.None, PdfObjectType.None, subtypes);
		}
		private static AbstractDictDef NewAbstractDictDef(PdfObjectType type, string typeName, string key, PdfObjectType missingSubtype, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return new AbstractDictDef(ObjectDef.PdfVersDef, type, typeName, key, missingSubtype, PdfObjectType.None, subtypes);
		}
		private static AbstractDictDef NewAbstractDictDef(PdfObjectType type, string typeName, string key, PdfObjectType missingSubtype, PdfObjectType defaultSubtype, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return new AbstractDictDef(ObjectDef.PdfVersDef, type, typeName, key, missingSubtype, defaultSubtype, subtypes);
		}
		private static ItemDef NewAbstractDictItem(string key, ItemFlags flags, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return AbstractDictDef.NewItemDef(ObjectDef.PdfVersDef, flags, key, subtypes);
		}
		private static ItemDef NewOptionalAbstractDictItem(string key, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return AbstractDictDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.None, key, subtypes);
		}
		private static ItemDef NewRequiredAbstractDictItem(string key, params KeyValuePair<string, PdfObjectType>[] subtypes) {
			return AbstractDictDef.NewItemDef(ObjectDef.PdfVersDef, ItemFlags.Required, key, subtypes);
		}
		private static KeyValuePair<int, PdfObjectType> MakeNumberType(int v, PdfObjectType type) {
			return new KeyValuePair<int, PdfObjectType>(v, type);
		}
		/// <summary>
		/// Keyed by integer subtype values from MakeNumberType instead of names.
		/// </summary>
		private static AbstractDictDef NewAbstractDictDef(PdfObjectType type, string typeName, string key, params KeyValuePair<int, PdfObjectType>[] subtypes) {
			return new AbstractDictDef(ObjectDef.PdfVersDef, type, typeName, key, subtypes);
		}

		/// <summary>
		/// Passes the item definitions straight to AbstractVariantDef with the default version.
		/// </summary>
		private static AbstractVariantDef NewAbstractVariantDef(PdfObjectType type, string typeName, params ItemDef[] itemDefs) {
			return new AbstractVariantDef(ObjectDef.PdfVersDef, type, typeName, itemDefs);
		}

		#endregion

		#region Pdf Generic Definitions

		/// <summary>
		/// Prepares the lookup tables and must run before GetDef or GetMessage; a second call
		/// returns at once.
		/// </summary>
		public static void Init() {
            if (_objDefTypes != null) {
                return;
            }
			// Filled in a local array so that _objDefTypes is published only once it is complete.
			PdfObjectType[] objDefTypes = new PdfObjectType[_objDefs.Length];
			for (int i = 0 ; i < _objDefs.Length ; i++) {
				objDefTypes[i] = _objDefs[i].Type;
			}
			// The full fence stops the element stores above from being moved after the store that
			// publishes the array, so a thread that sees a non-null _objDefTypes also sees its
			// contents.
			System.Threading.Thread.MemoryBarrier(); // ensure no reordering
			_objDefTypes = objDefTypes;
            // Needs _objDefTypes already assigned, since GetDef searches it; the indexed
            // assignment updates each struct element in place.
            for (int i = 0; i < _objSimilarity.Length; i++) {
                _objSimilarity[i].Def = GetDef(_objSimilarity[i].Type);
            }
		}

		/// <summary>
		/// Finds the first table entry whose definition's CapTypeName starts the message and is
		/// followed by a space and a digit. If a type's CapTypeName were "Annot", then "Annot 12
		/// lacks key" matches with group 4, order 0, TypeNameStart 0 and TypeNameEnd 5, while
		/// "Annots 12" and "Annot x" do not. A message with no match gets group 0. Needs Init to
		/// have filled the Def fields.
		/// </summary>
		public static MessageInfo GetMessage(string message) {
			for (int i = 0 ; i < _objSimilarity.Length ; i++) {
				string typeName = _objSimilarity[i].Def.CapTypeName;
				// The length test guarantees the two characters after the name exist before they
				// are indexed.
				if (message.Length >= typeName.Length + 2 && string.CompareOrdinal(message, 0, typeName, 0, typeName.Length) == 0
					&& message[typeName.Length] == ' ' && message[typeName.Length + 1] >= '0' && message[typeName.Length + 1] <= '9') {
					return new MessageInfo(message, _objSimilarity[i].GroupId, _objSimilarity[i].Order, 0, typeName.Length);
				}
			}
			return new MessageInfo(message);
		}

		/// <summary>
		/// Removes repeated messages in place. Group 0 messages count as repeats only when their
		/// text is identical. Tagged messages in the same group count as repeats when the text
		/// before and after the type name matches, even if the type names differ, and the one kept
		/// has the lowest Order. Surviving messages keep their relative order.
		/// </summary>
		public static void RemoveDuplicates(List<MessageInfo> list) {
			// Zero or one message cannot contain a repeat.
			if (list.Count <= 1) {
				return;
			}
			// sort the list alphabetically
			List<int> index = new List<int>(list.Count);
			int i;
			// Indices are sorted instead of the messages, so the list keeps its order and repeats
			// can later be removed by their original positions.
			for (i = 0 ; i < list.Count ; i++) {
				index.Add(i);
			}
			// Raised by the comparer when two messages prove equal apart from type name and Order;
			// if it never is, the scan below is skipped.
			bool hasEqual = false;
			index.Sort(delegate(int a, int b) {
				MessageInfo x = list[a]; 
				MessageInfo y = list[b];
				// Ascending GroupId puts untagged group 0 messages before all tagged ones.
				if (x.GroupId != y.GroupId) {
					return x.GroupId < y.GroupId ? -1 : 1;
				}
				if (x.GroupId == 0) {
					// Length is compared first as a cheap ordering; identical text must have equal
					// length anyway.
					if (x.Message.Length != y.Message.Length) {
						return x.Message.Length < y.Message.Length ? -1 : 1;
					}
					int r = string.CompareOrdinal(x.Message, y.Message);
					if (r == 0) {
						hasEqual = true;
					}
					return r;
				}
				// Tagged messages are compared by the text outside the type name: its start, then
				// the tail length after it, then the prefix, then the tail. Two group 2 messages
				// whose tails are both " 3 missing key" compare equal here however long their type
				// names are.
				if (x.TypeNameStart != y.TypeNameStart) {
					return x.TypeNameStart < y.TypeNameStart ? -1 : 1;
				}
				int xLength = x.Message.Length - x.TypeNameEnd;
				int yLength = y.Message.Length - y.TypeNameEnd;
				if (xLength != yLength) {
					return xLength < yLength ? -1 : 1;
				}
				// Both prefixes have length x.TypeNameStart, already found equal; GetMessage sets
				// it to 0, so for its messages this compares nothing.
				int result = string.CompareOrdinal(x.Message, 0, y.Message, 0, x.TypeNameStart);
				if (result != 0) {
					return result;
				}
				result = string.CompareOrdinal(x.Message, x.TypeNameEnd, y.Message, y.TypeNameEnd, xLength);
				if (result != 0) {
					return result;
				}
				// Equal apart from the type name, so the lower Order sorts first and is the one
				// the scan keeps.
				hasEqual = true;
				if (x.Order != y.Order) {
					return x.Order < y.Order ? -1 : 1;
				}
				return 0;
			});
			if (!hasEqual) {
				// No identical message so no duplicates
				return;
			}
			// remove messages with duplicate error ids
			List<int> duplicates = new List<int>(index.Count);
			// Compares each message in sorted order with the one before it and records the later
			// one's original index; because prevInfo advances every step, a run of three equal
			// messages records two.
			MessageInfo prevInfo = list[index[0]];
			for (i = 1 ; i < index.Count ; i++) {
				MessageInfo info = list[index[i]];
				if (prevInfo.GroupId == info.GroupId) {
					if (prevInfo.GroupId == 0) {
						if (prevInfo.Message == info.Message) {
							duplicates.Add(index[i]);
						}
					}
					else if (prevInfo.TypeNameStart == info.TypeNameStart) {
						// Repeats the comparer's tagged tests, because the sort only reports that
						// some pair was equal, not which pair.
						int xLength = prevInfo.Message.Length - prevInfo.TypeNameEnd;
						int yLength = info.Message.Length - info.TypeNameEnd;
						if (xLength == yLength && string.CompareOrdinal(prevInfo.Message, 0, info.Message, 0, prevInfo.TypeNameStart) == 0 &&
								string.CompareOrdinal(prevInfo.Message, prevInfo.TypeNameEnd, info.Message, info.TypeNameEnd, xLength) == 0) {
							duplicates.Add(index[i]);
						}
					}
				}
				prevInfo = info;
			}

			if (duplicates.Count <= 0) {
				// No duplicates
				return;
			}
			// A single index needs no sorting or run merging.
			if (duplicates.Count == 1) {
				list.RemoveAt(duplicates[0]);
				return;
			}
			// sort the duplicates list
			duplicates.Sort();
			// remove the duplicates
			int endi = duplicates[duplicates.Count - 1];
			// Removes from the highest index downward so lower positions stay valid, merging
			// adjacent indices into one RemoveRange. For duplicates [2, 3, 7] the run starts at
			// 7..7; j = 3 is not adjacent, so index 7 is removed and the run restarts at 3; j = 2
			// extends it to 2..3, which the final call removes as two items.
			int starti = endi;
			for (i = duplicates.Count - 1 ; i > 0 ; i--) {
				int j = duplicates[i - 1];
				// A gap below the current run ends it, so the run is removed before the next one
				// starts.
				if (j + 1 < starti) {
					list.RemoveRange(starti, endi - starti + 1);
					endi = j;
				}
				starti = j;
			}
			list.RemoveRange(starti, endi - starti + 1);
		}

		/// <summary>
		/// Entry of the group table; Init fills Def from Type. Auto layout lets the runtime arrange
		/// the fields.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct SimilarType {
			public int GroupId;
			public int Order;
			public PdfObjectType Type;
			public ObjectDef Def;

			public SimilarType(int groupId, int order, PdfObjectType type) {
				GroupId = groupId;
				Order = order;
				Type = type;
				Def = null;
			}
		}

		/// <summary>
		/// A message with its similarity tag: GroupId 0 means no type name was recognized,
		/// otherwise TypeNameStart and TypeNameEnd bound the type name within Message, with the end
		/// exclusive.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct MessageInfo {
			public string Message;
			public int GroupId;
			public int Order;
			public int TypeNameStart;
			public int TypeNameEnd;

			/// <summary>
			/// Untagged message: every numeric field is 0, which RemoveDuplicates handles as group
			/// 0.
			/// </summary>
			public MessageInfo(string message) {
				Message = message;
				GroupId = 0;
				Order = 0;
				TypeNameStart = 0;
				TypeNameEnd = 0;
			}

			public MessageInfo(string message, int groupId, int order, int typeNameStart, int typeNameEnd) {
				Message = message;
				GroupId = groupId;
				Order = order;
				TypeNameStart = typeNameStart;
				TypeNameEnd = typeNameEnd;
			}
		}
		#endregion
	}
}
