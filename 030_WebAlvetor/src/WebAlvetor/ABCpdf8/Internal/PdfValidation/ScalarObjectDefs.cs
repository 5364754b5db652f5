/*
 * Defines validation descriptors for PDF scalar values: booleans, numbers, names and strings. Each
 * is an ObjectDef subclass that reports its atom type and, when its constraints allow a single
 * value, a constant text. Static factories wrap each descriptor in an ObjectItemDef with ItemFlags
 * such as Required or IsNotRef, and shared readonly instances cover common cases. NumberDef holds
 * an offset and step factor, limits, bit masks and an optional sorted set of allowed values, and
 * derives its IsInteger flag from these while it is constructed. NameDef keys its allowed names by
 * PdfValidator.NameComparer and tags each one with a PdfVers and optional constraints.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NumberEnum = WebAlvetor.ABCpdf8.Internal.PdfValidation.NumberDef.EnumDef;
using NameEnum = WebAlvetor.ABCpdf8.Internal.PdfValidation.NameDef.EnumDef;
using NumberEnumList = System.Collections.Generic.KeyValuePair<double, WebAlvetor.ABCpdf8.Internal.PdfValidation.NumberDef.EnumDef>;
using NameEnumList = System.Collections.Generic.KeyValuePair<string, WebAlvetor.ABCpdf8.Internal.PdfValidation.NameDef.EnumDef>;

namespace WebAlvetor.ABCpdf8.Internal.PdfValidation {
	internal sealed class BoolDef : ObjectDef {

		/// <summary>
		/// When null, ConstantValue reports nothing; otherwise it yields the lowercase keyword for
		/// this value.
		/// </summary>
		public readonly bool? Truth;

		private BoolDef(PdfVers pdfVers, string typeName, bool? truth) : base(pdfVers, typeName) {
			this.Truth = truth;
		}

		public override PdfAtomType AtomType { get { return PdfAtomType.Boolean; } }

		public override string ConstantValue {
			get {
				if (Truth.HasValue) return Truth.Value ? "true" : "false";
				else return null;
			}
		}


		/// <summary>
		/// Every BoolDef item below is built here, so the type name and the ObjectItemDef wrapper
		/// are set in one place.
		/// </summary>
		private static ItemDef NewItemDef(PdfVers pdfVers, string typeName, ItemFlags flags, bool? truth) {
			return new ObjectItemDef(new BoolDef(pdfVers, typeName, truth), flags);
		}

		public static readonly ItemDef OptionalBool = NewItemDef(PdfVersDef, "Boolean", ItemFlags.None, null);
		public static readonly ItemDef RequiredBool = NewItemDef(PdfVersDef, "Boolean", ItemFlags.Required, null);
		public static ItemDef NewOptionalBool(PdfVers pdfVers) {
			return NewItemDef(pdfVers, "Boolean", ItemFlags.None, null);
		}
		public static readonly ItemDef OptionalFalse = NewItemDef(PdfVersDef, "Boolean", ItemFlags.None, false);
		public static readonly ItemDef RequiredTrue = NewItemDef(PdfVersDef, "Boolean", ItemFlags.Required, true);
	}

	internal sealed class NumberDef : ObjectDef {
		/// <summary>
		/// Tag for one allowed number: the PdfVers the value belongs to and its ItemFlags; MakeEnum
		/// always passes ItemFlags.None.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct EnumDef {
			public readonly PdfVers PdfVersion;
			public readonly ItemFlags Flags;
			public EnumDef(PdfVers pdfVers, ItemFlags flags) {
				this.PdfVersion = pdfVers;
				this.Flags = flags;
			}
		}

		public readonly NumberFlags NumberFlags;
		/// <summary>
		/// Offset and Factor form a step grid that SatisfiesFactor checks: (v - Offset) must be a
		/// whole multiple of Factor; the factories for plain numbers pass Factor 0.0.
		/// </summary>
		public readonly double Offset;
		public readonly double Factor;
		/// <summary>
		/// A NaN limit stores no bound; the positive-number items pair LowerLimit 0 with
		/// NumberFlags.StrictLowerLimit.
		/// </summary>
		public readonly double LowerLimit;
		public readonly double UpperLimit;
		/// <summary>
		/// The private factories pass 0 and -1 here; any other value forces IsInteger in the
		/// constructor.
		/// </summary>
		public readonly int SetBits; // set bit mask (implies IntOnly)
		public readonly int ClearBits; // clear bit mask (implies IntOnly)
		public readonly SortedList<double, EnumDef> EnumValues;

		private NumberDef(PdfVers pdfVers, string typeName,
			NumberFlags numFlags, double offset, double factor,
			double lowerLimit, double upperLimit, int setBits, int clearBits,
			NumberEnumList[] enumValues
		) : base(pdfVers, typeName) {
			this.Offset = offset;
			this.Factor = factor;
			this.LowerLimit = lowerLimit;
			this.UpperLimit = upperLimit;
			this.SetBits = setBits;
			this.ClearBits = clearBits;
			// Precedence groups this as setBits != 0 || clearBits != -1 || (factor != 0 && factor
			// whole && offset whole). For example, Offset 0 with Factor 1 or Factor 100 sets
			// IsInteger, while Factor 0 or Factor 0.5 leaves the decision to the enum check below.
			if (setBits != 0 || clearBits != -1 || factor != 0.0 && Math.Truncate(factor) == factor && Math.Truncate(offset) == offset) {
				numFlags |= NumberFlags.IsInteger;
			}
			if (enumValues != null && enumValues.Length > 0) {
				// intOnly starts true only while IsInteger is still clear, and it stays true while
				// every key is whole. Keys 1, 2, 4, 8, 16 set IsInteger, but a key of 0.5 does
				// not. If IsInteger is already set, the loop only fills the list.
				bool intOnly = (numFlags & NumberFlags.IsInteger) == 0;
				EnumValues = new SortedList<double, EnumDef>(enumValues.Length);
				for (int i = 0; i < enumValues.Length; ++i) {
					double key = enumValues[i].Key;
					if (intOnly && Math.Truncate(key) != key) intOnly = false;
					// SortedList.Add throws ArgumentException on a duplicate key, so each allowed
					// value may appear only once.
					EnumValues.Add(key, enumValues[i].Value);
				}
				if (intOnly) {
					numFlags |= NumberFlags.IsInteger;
				}
			}
			// Assigned last so that it includes any IsInteger bit added above.
			this.NumberFlags = numFlags;
		}

		public override PdfAtomType AtomType { get { return PdfAtomType.Number; } }

		public override string ConstantValue {
			get {
				// A single allowed value makes the item a constant, formatted with
				// PdfValidator.NumberFormat. An empty enum array leaves EnumValues null, so that
				// case also returns null.
				if (EnumValues != null && EnumValues.Count == 1) return EnumValues.Keys[0].ToString(PdfValidator.NumberFormat);
				return null;
			}
		}

		/// <summary>
		/// Returns UpperLimit when it is set. Otherwise it returns the largest allowed value, for
		/// example 16 for RequiredBitsPerComponent. With neither, it returns positive infinity.
		/// </summary>
		public double CalculatedUpperLimit {
			get {
				if (!double.IsNaN(UpperLimit)) return UpperLimit;
				if (EnumValues != null) {
					IList<double> keys = EnumValues.Keys;
					// Starts from the last key and scans the remaining keys downward, keeping the
					// maximum.
					double result = keys[keys.Count - 1];
					int i = keys.Count - 1;
					while (i > 0) {
						--i;
						double key = keys[i];
						if (key > result) result = key;
					}
					return result;
				}
				return double.PositiveInfinity;
			}
		}

		/// <summary>
		/// Math.Abs makes negative inputs symmetric: with Offset 0 and Factor 2, v = -7 gives -7 %
		/// 2 = -1, absolute value 1, so it fails just as 7 does. With Factor 0 the remainder is
		/// NaN, both comparisons are false, and the result is false.
		/// </summary>
		public bool SatisfiesFactor(double v) {
			v = Math.Abs(((v - Offset) % Factor));
			// The remainder of (v - Offset) by Factor must be near 0 or near Factor to allow for
			// rounding error in doubles. For example, with Offset 0 and Factor 2, v = 6 gives 0
			// and passes, while v = 7 gives 1 and counts as off-step. The tolerance scales with
			// the size of Factor.
			return v <= 2.220446049250313e-16 * Math.Abs(Factor) || v >= 0.9999999999999998 * Math.Abs(Factor);
		}


		/// <summary>
		/// The private factories pass setBits 0 and clearBits -1, which add no bit constraint and
		/// do not set IsInteger by themselves.
		/// </summary>
		private static ItemDef NewItemDef(PdfVers pdfVers,
			ItemFlags flags, NumberFlags numFlags, double offset, double factor,
			double lowerLimit, double upperLimit,
			params NumberEnumList[] enumValues) {
			return new ObjectItemDef(new NumberDef(pdfVers, "number",
				numFlags, offset, factor, lowerLimit, upperLimit,
				0, -1,
				enumValues), flags);
		}

		private static ItemDef NewItemDef(PdfVers pdfVers, string typeName, 
			ItemFlags flags, NumberFlags numFlags, double offset, double factor,
			double lowerLimit, double upperLimit,
			params NumberEnumList[] enumValues
		) {
			return new ObjectItemDef(new NumberDef(pdfVers, typeName,
				numFlags, offset, factor, lowerLimit, upperLimit,
				0, -1,
				enumValues), flags);
		}

		/// <summary>
		/// The public overloads expose the bit masks; a nonzero setBits or a clearBits other than
		/// -1 marks the number as an integer.
		/// </summary>
		public static ItemDef NewItemDef(PdfVers pdfVers,
			ItemFlags flags, NumberFlags numFlags, double offset, double factor,
			double lowerLimit, double upperLimit,
			int setBits, int clearBits,
			params NumberEnumList[] enumValues
		) {
			return new ObjectItemDef(new NumberDef(pdfVers, "number",
				numFlags, offset, factor, lowerLimit, upperLimit,
				setBits, clearBits,
				enumValues), flags);
		}

		public static ItemDef NewItemDef(PdfVers pdfVers, string typeName,
			ItemFlags flags, NumberFlags numFlags, double offset, double factor,
			double lowerLimit, double upperLimit,
			int setBits, int clearBits,
			params NumberEnumList[] enumValues
		) {
			return new ObjectItemDef(new NumberDef(pdfVers, typeName,
				numFlags, offset, factor, lowerLimit, upperLimit,
				setBits, clearBits,
				enumValues), flags);
		}

		/// <summary>
		/// Uses the integer type name, Offset 0 and Factor 1 (which sets IsInteger), LowerLimit 1
		/// without the strict flag, and a NaN UpperLimit. The cast null supplies no allowed values.
		/// </summary>
		public static ItemDef NewPositiveInteger(ItemFlags flags) {
			return new ObjectItemDef(new NumberDef(PdfVersDef, "integer",
				NumberFlags.None, 0.0, 1.0, 1.0, double.NaN,
				0, -1, (NumberEnumList[])null), flags);
		}


		/// <summary>
		/// Differs from NewPositiveInteger only in having LowerLimit 0.
		/// </summary>
		public static ItemDef NewNonNegativeInteger(ItemFlags flags) {
			return new ObjectItemDef(new NumberDef(PdfVersDef, "integer",
				NumberFlags.None, 0.0, 1.0, 0.0, double.NaN,
				0, -1, (NumberEnumList[])null), flags);
		}

		/// <summary>
		/// Builds an allowed-value entry tagged with PdfVersDef. The overload below tags it with a
		/// given PdfVers, as with the value 16 in the V5 bit-depth items.
		/// </summary>
		public static NumberEnumList MakeEnum(double v) {
			return new NumberEnumList(v, new NumberEnum(PdfVersDef, ItemFlags.None));
		}

		public static NumberEnumList MakeEnum(PdfVers pdfVers, double v) {
			return new NumberEnumList(v, new NumberEnum(pdfVers, ItemFlags.None));
		}


		/// <summary>
		/// Plain numbers use Factor 0, so IsInteger stays clear, and NaN limits store no bound.
		/// </summary>
		public static readonly ItemDef OptionalNum = NewItemDef(PdfVersDef,
			ItemFlags.None, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN);

		/// <summary>
		/// The positive variants set StrictLowerLimit on LowerLimit 0; the non-negative variants
		/// leave that flag off.
		/// </summary>
		public static readonly ItemDef OptionalPositiveNum = NewItemDef(PdfVersDef,
			ItemFlags.None, NumberFlags.StrictLowerLimit, 0.0, 0.0, 0.0, double.NaN);

		public static readonly ItemDef OptionalNonNegativeNum = NewItemDef(PdfVersDef,
			ItemFlags.None, NumberFlags.None, 0.0, 0.0, 0.0, double.NaN);

		public static readonly ItemDef RequiredNum = NewItemDef(PdfVersDef,
			ItemFlags.Required, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN);

		public static readonly ItemDef RequiredPositiveNum = NewItemDef(PdfVersDef,
			ItemFlags.Required, NumberFlags.StrictLowerLimit, 0.0, 0.0, 0.0, double.NaN);

		public static readonly ItemDef RequiredNonNegativeNum = NewItemDef(PdfVersDef,
			ItemFlags.Required, NumberFlags.None, 0.0, 0.0, 0.0, double.NaN);

		/// <summary>
		/// The WithinUnit items set limits of 0 and 1 and no step.
		/// </summary>
		public static readonly ItemDef OptionalWithinUnit = NewItemDef(PdfVersDef,
			ItemFlags.None, NumberFlags.None, 0.0, 0.0, 0.0, 1.0);

		public static readonly ItemDef RequiredWithinUnit = NewItemDef(PdfVersDef,
			ItemFlags.Required, NumberFlags.None, 0.0, 0.0, 0.0, 1.0);

		/// <summary>
		/// Factor 1 sets IsInteger here, while both limits stay NaN.
		/// </summary>
		public static readonly ItemDef OptionalInteger = NewItemDef(PdfVersDef,
			ItemFlags.None, NumberFlags.None, 0.0, 1.0, double.NaN, double.NaN);

		public static readonly ItemDef OptionalPositiveInteger = NewPositiveInteger(ItemFlags.None);
		public static readonly ItemDef OptionalNonNegativeInteger = NewNonNegativeInteger(ItemFlags.None);

		public static readonly ItemDef RequiredInteger = NewItemDef(PdfVersDef,
			ItemFlags.Required, NumberFlags.None, 0.0, 1.0, double.NaN, double.NaN);

		public static readonly ItemDef RequiredPositiveInteger = NewPositiveInteger(ItemFlags.Required);
		public static readonly ItemDef RequiredNonNegativeInteger = NewNonNegativeInteger(ItemFlags.Required);

		/// <summary>
		/// Factor 2 with Offset 0 sets IsInteger; SatisfiesFactor then passes 0, 2 and 4 and fails
		/// 3.
		/// </summary>
		public static readonly ItemDef RequiredNonNegativeEvenInteger = NewItemDef(PdfVersDef,
			ItemFlags.Required, NumberFlags.None, 0.0, 2.0, 0.0, double.NaN);

		/// <summary>
		/// The direct variants add ItemFlags.IsNotRef to the same integer definitions.
		/// </summary>
		public static readonly ItemDef OptionalDirectPositiveInteger = NewPositiveInteger(ItemFlags.IsNotRef);
		public static readonly ItemDef OptionalDirectNonNegativeInteger = NewNonNegativeInteger(ItemFlags.IsNotRef);
		public static readonly ItemDef RequiredDirectPositiveInteger = NewPositiveInteger(ItemFlags.Required | ItemFlags.IsNotRef);
		public static readonly ItemDef RequiredDirectNonNegativeInteger = NewNonNegativeInteger(ItemFlags.Required | ItemFlags.IsNotRef);


		/// <summary>
		/// Tagged PdfVers5, with Factor 100, limits 100 and 900, and IsInteger set. Under
		/// SatisfiesFactor, 400 passes, while 450 leaves a remainder of 50 and fails.
		/// </summary>
		public static readonly ItemDef OptionalFontWeight = NewItemDef(PdfVers5,
			ItemFlags.None, NumberFlags.None, 0, 100.0, 100.0, 900.0
		);

		/// <summary>
		/// Factor 0 leaves IsInteger to the enum check, which sets it because every key is whole.
		/// Only the value 16 carries PdfVers5.
		/// </summary>
		public static readonly ItemDef OptionalBitsPerComponentV5 = NewItemDef(PdfVersDef,
			"bit depth per component", ItemFlags.None,
			NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN,
			MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
			MakeEnum(PdfVers5, 16)
		);

		public static readonly ItemDef RequiredBitsPerComponentV5 = NewItemDef(PdfVersDef,
			"bit depth per component", ItemFlags.Required,
			NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN,
			MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
			MakeEnum(PdfVers5, 16)
		);

		/// <summary>
		/// Same values as the V5 items, but with 16 tagged PdfVersDef.
		/// </summary>
		public static readonly ItemDef RequiredBitsPerComponent = NewItemDef(PdfVersDef,
			"bit depth per component", ItemFlags.Required,
			NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN,
			MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
			MakeEnum(16)
		);

		/// <summary>
		/// Adds 32 to the list, so CalculatedUpperLimit gives 32.
		/// </summary>
		public static readonly ItemDef RequiredBitsPerCoordinate = NewItemDef(PdfVersDef,
			"bit depth per coordinate", ItemFlags.Required,
			NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN,
			MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
			MakeEnum(16), MakeEnum(32)
		);

		public static readonly ItemDef RequiredBitsPerSample = NewItemDef(PdfVersDef,
			"bit depth per sample", ItemFlags.None,
			NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN,
			MakeEnum(1), MakeEnum(2), MakeEnum(4), MakeEnum(8),
			MakeEnum(16), MakeEnum(24), MakeEnum(32)
		);

		/// <summary>
		/// A required non-negative integer that also carries ItemFlags.IsTreeLeafCount.
		/// </summary>
		public static readonly ItemDef RequiredTreeLeafCount =
			NewNonNegativeInteger(ItemFlags.Required | ItemFlags.IsTreeLeafCount);

	}

	internal sealed class NameDef : ObjectDef {
		/// <summary>
		/// Tag for one allowed name: the PdfVers it belongs to and any SignalConstraint array
		/// attached to it.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct EnumDef {
			public readonly PdfVers PdfVersion;
			public readonly SignalConstraint[] Constraints;
			public EnumDef(PdfVers pdfVers, SignalConstraint[] constraints) {
				this.PdfVersion = pdfVers;
				this.Constraints = constraints;
			}
		}

		public readonly TextSignal[] TextSignals;
		public readonly SignalConstraint[] Constraints;
		public readonly string Pattern;
		public readonly SortedList<string, EnumDef> EnumValues;

		/// <summary>
		/// Also takes an object type, text signals and constraints; the private constructor below
		/// leaves TextSignals and Constraints null.
		/// </summary>
		public NameDef(PdfVers pdfVers, PdfObjectType type, string typeName,
			TextSignal[] textSignals,
			SignalConstraint[] constraints, string pattern,
			NameEnumList[] enumValues
		) : base(pdfVers, type, typeName) {
			this.Pattern = pattern;
			this.TextSignals = textSignals;
			this.Constraints = constraints;
			if (enumValues != null && enumValues.Length > 0) {
				// Keys are ordered and matched by PdfValidator.NameComparer, so two names that are
				// equal under that comparer make Add throw ArgumentException.
				EnumValues = new SortedList<string, EnumDef>(enumValues.Length, PdfValidator.NameComparer);
				for (int i = 0; i < enumValues.Length; ++i) {
					EnumValues.Add(enumValues[i].Key, enumValues[i].Value);
				}
			}
		}

		private NameDef(PdfVers pdfVers, string typeName,
			string pattern, NameEnumList[] enumValues
		) : base(pdfVers, typeName) {
			this.Pattern = pattern;
			if (enumValues != null && enumValues.Length > 0) {
				EnumValues = new SortedList<string, EnumDef>(enumValues.Length, PdfValidator.NameComparer);
				for (int i = 0; i < enumValues.Length; ++i) {
					EnumValues.Add(enumValues[i].Key, enumValues[i].Value);
				}
			}
		}

		public override PdfAtomType AtomType { get { return PdfAtomType.Name; } }

		public override string ConstantValue {
			get {
				// A single allowed name makes the item a constant, returned as stored.
				if (EnumValues != null && EnumValues.Count == 1) return EnumValues.Keys[0];
				return null;
			}
		}

		/// <summary>
		/// The factories use the private constructor, so the items they build carry no name-level
		/// text signals or constraints.
		/// </summary>
		public static ItemDef NewItemDef(PdfVers pdfVers,
			ItemFlags flags, string pattern,
			params NameEnumList[] enumValues
		) {
			return new ObjectItemDef(new NameDef(pdfVers, "name", pattern, enumValues), flags);
		}

		public static ItemDef NewItemDef(PdfVers pdfVers, string typeName,
			ItemFlags flags, string pattern,
			params NameEnumList[] enumValues
		) {
			return new ObjectItemDef(new NameDef(pdfVers, typeName, pattern, enumValues), flags);
		}

		/// <summary>
		/// Both shared name items have no pattern and no allowed-value list, so ConstantValue is
		/// null for them.
		/// </summary>
		public static readonly ItemDef OptionalName = NewItemDef(PdfVersDef,
			ItemFlags.None, null);
		public static readonly ItemDef RequiredName = NewItemDef(PdfVersDef,
			ItemFlags.Required, null);
	}


	internal sealed class StringDef : ObjectDef {

		public readonly string Pattern;

		/// <summary>
		/// Takes an object type; the factories below use the private constructor instead.
		/// </summary>
		public StringDef(PdfVers pdfVers, PdfObjectType type, string typeName,
			string pattern) : base(pdfVers, type, typeName) {
			this.Pattern = pattern;
		}

		private StringDef(PdfVers pdfVers, string typeName,
			string pattern) : base(pdfVers, typeName) {
			this.Pattern = pattern;
		}

		public override PdfAtomType AtomType { get { return PdfAtomType.String; } }

		public static ItemDef NewItemDef(PdfVers pdfVers, ItemFlags flags, string pattern) {
			return new ObjectItemDef(new StringDef(pdfVers, "string", pattern), flags);
		}

		/// <summary>
		/// Builds the same plain string item as NewItemDef with PdfVersDef and a null pattern.
		/// </summary>
		public static ItemDef NewAppearance(ItemFlags flags) {
			return new ObjectItemDef(new StringDef(PdfVersDef, "string", null), flags);
		}

		public static readonly ItemDef OptionalString = NewItemDef(PdfVersDef, ItemFlags.None, null);
		public static readonly ItemDef RequiredString = NewItemDef(PdfVersDef, ItemFlags.Required, null);

		public static readonly ItemDef OptionalAppearance = NewAppearance(ItemFlags.None);
		public static readonly ItemDef RequiredAppearance = NewAppearance(ItemFlags.Required);
	}
}
