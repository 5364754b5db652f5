/*
 * Checks parsed PDF atoms against object definitions for PDF/A and records errors and warnings
 * whose text is built from format strings. ValidateObject resolves a definition, wraps it in a
 * ValidationContext, then routes on the definition's atom type to a validator for null, boolean,
 * number, string, name, array or dictionary atoms. The atom is cast with "as", so an atom of the
 * wrong kind reaches its validator as null and is reported as a type error. The format helpers
 * rewrite a parent's format so it becomes the template for a child entry's message. Arrays check
 * their element count as a number, then check each element against a definition picked by its
 * position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf8.Internal
{
	namespace PdfA
	{
		internal partial class PdfAValidator : PdfValidator
		{
			/// <summary>
			/// Adds the version note to the message: when AdbeExtLevel is zero or less only the
			/// minor version is named, otherwise the extension level too, and WarnForNotSupporting
			/// picks the "below" wording over the plain one; being picks "is" over "uses".
			/// </summary>
			internal void AddWarningForUsing(PdfValidation.PdfVers pdfVers, string format, int arg0, string arg1, string arg10, bool being)
			{
				AddWarningFormat(format, arg0, arg1, pdfVers.AdbeExtLevel <= 0 ? StringFormat(WarnForNotSupporting(pdfVers) ? _formatUsesVersionBelow : _formatUsesVersionValue, being ? "is" : "uses", arg10, pdfVers.MinorVersion) : StringFormat(WarnForNotSupporting(pdfVers) ? _formatUsesVersionExtLevelBelow : _formatUsesVersionExtLevelValue, being ? "is" : "uses", arg10, pdfVers.MinorVersion, pdfVers.AdbeExtLevel));
			}
			/// <summary>
			/// A null format falls back to _formatObj; the arguments are the object ID, formatArg
			/// and an "is not" phrase built from the expected type name.
			/// </summary>
			internal void AddTypeError(ObjectDef def, string format, string formatArg, PdfAClause clause, IndirectObject obj)
			{
				AddErrorFormat(clause, format ?? _formatObj, obj.ID, formatArg, StringFormat(_formatIsNot, def.TypeName));
			}
			internal void AddWarningForContaining(PdfValidation.PdfVers pdfVers, string format, int arg0, string arg1, string arg10)
			{
				AddWarningFormat(format, arg0, arg1, pdfVers.AdbeExtLevel <= 0 ? StringFormat(WarnForNotSupporting(pdfVers) ? _formatContainsVersionBelow : _formatContainsVersionEntry, arg10, pdfVers.MinorVersion) : StringFormat(WarnForNotSupporting(pdfVers) ? _formatContainsVersionExtLevelBelow : _formatContainsVersionExtLevelEntry, arg10, pdfVers.MinorVersion, pdfVers.AdbeExtLevel));
			}
			internal static string GetFormat(string typeName)
			{
				return StringFormat(_formatGeneric, typeName);
			}
			internal static string GetEntryFormat(string format, string formatArg)
			{
				// The three placeholders are refilled with placeholder text, so the result is
				// itself a format: {1} becomes formatArg followed by "'s {1}", nesting the entry
				// name under the parent's argument.
				if (formatArg != null) return StringFormat(format, "{0}", formatArg + "'s {1}", "{2}");
				return StringFormat(format, "{0}'s {1}", "", "{2}");
			}
			/// <summary>
			/// Sets outFormat to the generic format for typeName and returns the matching entry
			/// format, for use when the caller has no format of its own.
			/// </summary>
			internal static string GetEntryFormat(out string outFormat, string typeName)
			{
				outFormat = GetFormat(typeName);
				return StringFormat(_formatEntry, typeName);
			}
			internal static string GetEntryFormat(ref string format, string formatArg, string typeName)
			{
				// A null format takes the generic pair for typeName and is filled in through the
				// ref parameter; otherwise the existing format is nested with formatArg.
				if (format == null) return GetEntryFormat(out format, typeName);
				return GetEntryFormat(format, formatArg);
			}
			/// <summary>
			/// Drops everything up to and including "{0}", plus a directly following "'s ", and
			/// formats the rest, so the path omits the object ID; for "{0}'s {1}{2}" the text from
			/// index 6 on remains and yields only FormatArg.
			/// </summary>
			private string GetPath<DefT>(ref FormatObjectDef<DefT> def) where DefT : ObjectDef
			{
				string format = def.Format;
				int argIndex = format.IndexOf("{0}", StringComparison.Ordinal);
				if (argIndex >= 0)
				{
					argIndex += 3;
					// The length test keeps the three character reads inside the string when "{0}"
					// is near its end.
					if (format.Length >= argIndex + 3 && format[argIndex] == '\'' && format[argIndex + 1] == 's' && format[argIndex + 2] == ' ') argIndex += 3;
					format = format.Substring(argIndex);
				}
				return StringFormat(format, def.Object.ID, def.FormatArg, "");
			}
			/// <summary>
			/// Same trimming as the path above, but based on EntryFormat with the given entry name
			/// in place of FormatArg.
			/// </summary>
			private string GetPath<DefT>(ref FormatObjectDef<DefT> def, string entry) where DefT : ObjectDef
			{
				string format = def.EntryFormat;
				int argIndex = format.IndexOf("{0}", StringComparison.Ordinal);
				if (argIndex >= 0)
				{
					argIndex += 3;
					if (format.Length >= argIndex + 3 && format[argIndex] == '\'' && format[argIndex + 1] == 's' && format[argIndex + 2] == ' ') argIndex += 3;
					format = format.Substring(argIndex);
				}
				return StringFormat(format, def.Object.ID, entry, "");
			}
			internal bool ValidateObject(ObjectDef def, string format, string formatArg, IndirectObject obj, WebAlvetor.ABCpdf8.Atoms.Atom atom, ValidationObject vobj, ValidationObject vobjContainer)
			{
				// The definition is resolved first against the atom and the object being
				// validated, so the checks below use the specific definition rather than the one
				// passed in.
				def = GetDef(def, new Resolver(this, null), vobj == null ? null : vobj.Object, atom, null);
				ValidationContext context = new ValidationContext(def, atom);
				bool success = ValidateObject(new FormatObjectDef(def, obj, context, format, formatArg), PdfAClause.None, atom, vobj, vobjContainer);
				// The context is completed only after the whole check, child contexts included,
				// has run.
				context.Complete();
				return success;
			}
			protected bool ValidateObject(FormatObjectDef def, PdfAClause clause, WebAlvetor.ABCpdf8.Atoms.Atom atom, ValidationObject vobj, ValidationObject vobjContainer)
			{
				// A stream validated under any other definition is also queued once more under
				// StreamDef, so the stream-level checks run separately from the dictionary checks.
				if (!ReferenceEquals(def.Def, PdfAObjectDefinitions.StreamDef) && vobj != null && vobj.Object is StreamObject) {
					vobj.AddContext(new ValidationContext(PdfAObjectDefinitions.StreamDef, atom));
					EnqueueValidation(vobj);
				}
				// Abstract definitions cannot be matched directly; the message is either generic
				// or names the type.
				if (def.Def.Abstract)
				{
					def.AddErrorFormat(this, clause, def.Def.TypeNameIsDefaultAbstract ? _msgIsInvalid : StringFormat(_formatIsNot, def.Def.TypeName));
					return false;
				}
				// Warns when the definition needs a newer PDF version than the baseline, except
				// for the Unknown type.
				if (def.Def.Type != PdfObjectType.Unknown && def.Def.PdfVersion > PdfAObjectDefinitions.PdfVersDef) def.AddWarningForUsing(this);
				switch (def.Def.AtomType)
				{
					case PdfAtomType.Null:
						return ValidateNullObject(def.ToDef<NullDef>(), clause, atom as NullAtom, vobj, vobjContainer);
					case PdfAtomType.Boolean:
						return ValidateBooleanObject(def.ToDef<BoolDef>(), clause, atom as BoolAtom, vobj, vobjContainer);
					case PdfAtomType.Number:
						return ValidateNumberObject(def.ToDef<NumberDef>(), clause, atom as NumAtom, false, 0.0, vobj, vobjContainer);
					case PdfAtomType.String:
						return ValidateStringObject(def.ToDef<StringDef>(), clause, atom as StringAtom, vobj, vobjContainer);
					case PdfAtomType.Name:
						return ValidateNameObject(def.ToDef<NameDef>(), clause, atom as NameAtom, null, vobj, vobjContainer);
					case PdfAtomType.Array:
						return ValidateArrayObject(def.ToDef<ArrayDef>(), clause, atom as ArrayAtom, vobj, vobjContainer);
					case PdfAtomType.Dictionary:
						return ValidateDictObject(def.ToDef<DictDef>(), clause, atom as DictAtom, vobj, vobjContainer);
				}
				// An atom type not listed above fails without recording a message.
				return false;
			}
			private bool ValidateNullObject(FormatObjectDef<NullDef> def, PdfAClause clause, NullAtom atom, ValidationObject vobj, ValidationObject vobjContainer)
			{
				if (atom == null)
				{
					def.AddTypeError(this, clause);
					return false;
				}
				return true;
			}
			private bool ValidateBooleanObject(FormatObjectDef<BoolDef> def, PdfAClause clause, BoolAtom atom, ValidationObject vobj, ValidationObject vobjContainer)
			{
				if (atom == null)
				{
					def.AddTypeError(this, clause);
					return false;
				}
				if (def.Def.Truth != null && atom.Truth != def.Def.Truth.Value)
				{
					def.AddErrorFormat(this, clause, StringFormat(_formatIsNot, def.Def.Truth.Value ? "true" : "false"));
					return false;
				}
				return true;
			}
			/// <summary>
			/// hasV and v let a caller check a computed number with no atom, as the array count
			/// check does; otherwise v is read lazily from atom.Real the first time a check needs
			/// it.
			/// </summary>
			private bool ValidateNumberObject(FormatObjectDef<NumberDef> def, PdfAClause clause, NumAtom atom, bool hasV, double v, ValidationObject vobj, ValidationObject vobjContainer)
			{
				if (atom == null && !hasV) {
					def.AddTypeError(this, clause);
					return false;
				}
				bool success = true;
				NumberDef numDef = def.Def;
				string text;
				int n;
				if ((numDef.NumberFlags & NumberFlags.IsInteger) != NumberFlags.None)
				{
					if (!hasV) {
						hasV = true;
						v = atom.Real;
					}
					// Negated comparisons also catch NaN, which is reported as an overflow; under
					// PDF/A part 1 this is an error under clause 1.12, otherwise a warning.
					if (!(v <= int.MaxValue))
					{
						text = StringFormat(_formatPredicateAsInteger, v, "overflows");
						if (IsPdfAPart1) def.AddErrorFormat(this, PdfAClause.Part1_1_12, text);
						else def.AddWarningFormat(this, text);
					}
					else if (!(v >= int.MinValue))
					{
						text = StringFormat(_formatPredicateAsInteger, v, "underflows");
						if (IsPdfAPart1) def.AddErrorFormat(this, PdfAClause.Part1_1_12, text);
						else def.AddWarningFormat(this, text);
					}
					else
					{
						n = (int)v;
						// Every SetBits bit must be set in n, and n may have no bit outside
						// ClearBits; with SetBits 1 and ClearBits 7, 5 passes and 8 fails, since 8
						// | 7 is 15.
						if ((n & numDef.SetBits) != numDef.SetBits || (n | numDef.ClearBits) != numDef.ClearBits) def.AddErrorFormat(this, clause, StringFormat(_formatIsInvalid, v));
					}
				}
				if (numDef.Factor != 0.0)
				{
					if (!hasV) {
						hasV = true;
						v = atom.Real;
					}
					if (!numDef.SatisfiesFactor(v)) {
						// Wording follows Factor and Offset: Factor 1 reads "integer", Factor 2
						// "even integer", and Factor 2 with Offset 1 "odd integer".
						if (numDef.Offset == 0.0) text = numDef.Factor == 1.0 ? "integer" : numDef.Factor == 2.0 ? "even integer" : StringFormat("multiple of {0}", numDef.Factor);
						else text = numDef.Offset == 1.0 && numDef.Factor == 2.0 ? "odd integer" : StringFormat("multiple of {0} plus {1}", numDef.Factor, numDef.Offset);
						def.AddErrorFormat(this, clause, StringFormat(_formatIsNot, text));
						success = false;
					}
				}
				// A NaN limit means no limit; passed is set once the lower limit fails, so the
				// upper check is skipped and only one message appears.
				bool passed = false;
				if (!double.IsNaN(numDef.LowerLimit)) {
					if (!hasV) {
						hasV = true;
						v = atom.Real;
					}
					bool lowerLimitStrict = (numDef.NumberFlags & NumberFlags.StrictLowerLimit) != NumberFlags.None;
					if (lowerLimitStrict ? !(v > numDef.LowerLimit) : !(v >= numDef.LowerLimit)) {
						passed = true;
						// With both limits the message gives the interval, as "[0, 1]" for
						// non-strict limits 0 and 1; a lone limit of zero reads "positive" or
						// "non-negative" when strict or not.
						text = !double.IsNaN(numDef.UpperLimit) ? StringFormat("in interval {0}{1}, {2}{3}", lowerLimitStrict ? "(" : "[", numDef.LowerLimit, numDef.UpperLimit, (numDef.NumberFlags & NumberFlags.StrictUpperLimit) != NumberFlags.None ? ")" : "]") : numDef.LowerLimit != 0.0 ? StringFormat(lowerLimitStrict ? "above {0}" : "{0} or above", numDef.LowerLimit) : lowerLimitStrict ? "positive" : "non-negative";
						def.AddErrorFormat(this, clause, StringFormat(_formatIsNot, text));
						success = false;
					}
				}
				// Reached when there is no lower limit or the value met it; the wording mirrors
				// the lower-limit case.
				if (!passed && !double.IsNaN(numDef.UpperLimit)) {
					if (!hasV) {
						hasV = true;
						v = atom.Real;
					}
					bool upperLimitStrict = (numDef.NumberFlags & NumberFlags.StrictUpperLimit) != NumberFlags.None;
					if (upperLimitStrict ? !(v < numDef.UpperLimit) : !(v <= numDef.UpperLimit)) {
                        text = !double.IsNaN(numDef.LowerLimit) ? StringFormat("in interval {0}{1}, {2}{3}", (numDef.NumberFlags & NumberFlags.StrictLowerLimit) != NumberFlags.None ? "(" : "[", numDef.LowerLimit, numDef.UpperLimit, upperLimitStrict ? ")" : "]") : numDef.UpperLimit != 0.0 ? StringFormat(upperLimitStrict ? "below {0}" : "{0} or below", numDef.UpperLimit) : upperLimitStrict ? "negative" : "non-positive";
						def.AddErrorFormat(this, clause, StringFormat(_formatIsNot, text));
						success = false;
					}
				}
				// Exact double lookup: the value must equal one of the listed keys.
				if (numDef.EnumValues != null)
				{
					if (!hasV) {
						hasV = true;
						v = atom.Real;
					}
					NumberDef.EnumDef enumDef;
					if (!numDef.EnumValues.TryGetValue(v, out enumDef))
					{
						IList<double> keys = numDef.EnumValues.Keys;
						StringBuilder builder = new StringBuilder();
						for (int j = 0; j < keys.Count; j++)
						{
							// Two keys read "a or b", three or more "a, b, or c", and a single key
							// stands alone.
							if (j > 0) builder.Append(j < keys.Count - 1 ? ", " : j < 2 ? " or " : ", or ");
							builder.Append(keys[j].ToString(NumberFormat));
						}
						def.AddErrorFormat(this, clause, StringFormat(_formatIsNot, builder.ToString()));
						success = false;
					} else
					{
						// A known value may still need a newer version than the definition, or be
						// flagged Disallowed.
						if (enumDef.PdfVersion > numDef.PdfVersion) def.AddWarningForUsing(this, enumDef.PdfVersion, v.ToString(NumberFormat));
						if ((enumDef.Flags & ItemFlags.Disallowed) != ItemFlags.None) def.AddErrorFormat(this, clause, StringFormat(_formatUses, v));
					}
				}
				return success;
			}
			private bool ValidateStringObject(FormatObjectDef<StringDef> def, PdfAClause clause, StringAtom atom, ValidationObject vobj, ValidationObject vobjContainer)
			{
				if (atom == null)
				{
					def.AddTypeError(this, clause);
					return false;
				}
				if (def.Def.Pattern != null)
				{
					string text = atom.Text;
					// Matched against atom.Text with culture-invariant rules; an unanchored
					// pattern can match part of the text.
					if (!Regex.IsMatch(text, def.Def.Pattern, RegexOptions.CultureInvariant))
					{
						def.AddErrorFormat(this, clause, StringFormat(_formatIsInvalid, text));
						return false;
					}
				}
				return true;
			}
			/// <summary>
			/// v may supply the name text in place of an atom, and is otherwise taken from
			/// atom.Text on first use.
			/// </summary>
			private bool ValidateNameObject(FormatObjectDef<NameDef> def, PdfAClause clause, NameAtom atom, string v, ValidationObject vobj, ValidationObject vobjContainer)
			{
				if (atom == null && v == null)
				{
					def.AddTypeError(this, clause);
					return false;
				}
				NameDef nameDef = def.Def;
				int i;
				if (nameDef.TextSignals != null)
				{
					if (v == null) v = atom.Text;
					for (i = 0; i < nameDef.TextSignals.Length; i++)
					{
						TextSignal constraint = nameDef.TextSignals[i];
						// Each text signal whose text equals the name is passed to Signal, against
						// the item's own object or else its container.
						if (v == constraint.Text) Signal(def.Context, vobj ?? vobjContainer, constraint);
					}
				}
				ItemFlags flags = ItemFlags.None;
				if (nameDef.Constraints != null) {
					for (i = 0; i < nameDef.Constraints.Length; i++) {
						ConstraintResult result = ConstraintWithSignal(def.Context, nameDef.Constraints[i], ref flags, out SignalConstraint signal);
						// An Ignore result ends the check as a success, skipping the pattern and
						// enum checks below.
						if ((result & ConstraintResult.MainMask) == ConstraintResult.Ignore) return true;
						// flags accumulates across constraints; the first Disallowed is reported
						// under the constraint's own clause when it is a PdfAConstraint, and the
						// loop stops.
						if ((flags & ItemFlags.Disallowed) != ItemFlags.None) {
							PdfAConstraint constraint = signal as PdfAConstraint;
							def.AddErrorFormat(this, constraint == null ? clause : constraint.Clause, " is not allowed.");
							break;
						}
					}
				}
				bool success = true;
				if (nameDef.Pattern != null)
				{
					if (v == null) v = atom.Text;
					if (!Regex.IsMatch(v, nameDef.Pattern, RegexOptions.CultureInvariant))
					{
						def.AddErrorFormat(this, clause, StringFormat(_formatIsInvalid, v));
						success = false;
					}
				}
				if (nameDef.EnumValues != null)
				{
					if (v == null) v = atom.Text;
					NameDef.EnumDef enumDef;
					// Case-sensitive key lookup; the message on failure lists all keys as in the
					// number check.
					if (!nameDef.EnumValues.TryGetValue(v, out enumDef))
					{
						IList<string> keys = nameDef.EnumValues.Keys;
						StringBuilder builder = new StringBuilder();
						for (int j = 0; j < keys.Count; j++)
						{
							if (j > 0) builder.Append(j < keys.Count - 1 ? ", " : j < 2 ? " or " : ", or ");
							builder.Append(keys[j]);
						}
						def.AddErrorFormat(this, clause, StringFormat(_formatIsNot, builder.ToString()));
						success = false;
					} else
					{
						if (enumDef.PdfVersion > nameDef.PdfVersion) def.AddWarningForUsing(this, enumDef.PdfVersion, v);
						// Per-value constraints are checked with the same flags variable used for
						// the name-level constraints above.
						if (enumDef.Constraints != null)
						{
							for (int j = 0; j < enumDef.Constraints.Length; j++)
							{
								ConstraintWithSignal(def.Context, enumDef.Constraints[j], ref flags, out SignalConstraint signal);
								if ((flags & ItemFlags.Disallowed) != ItemFlags.None) {
									PdfAConstraint constraint = signal as PdfAConstraint;
									def.AddErrorFormat(this, constraint == null ? clause : constraint.Clause, StringFormat(_formatUses, v));
									break;
								}
							}
						}
					}
				}
				return success;
			}
			private bool ValidateArrayObject(FormatObjectDef<ArrayDef> def, PdfAClause clause, ArrayAtom arr, ValidationObject vobj, ValidationObject vobjContainer)
			{
				if (arr == null)
				{
					def.AddTypeError(this, clause);
					return false;
				}
				ArrayDef arrayDef = def.Def;
				ItemDef countItemDef = arrayDef.CountDef;
				NumberDef countDef = (NumberDef)countItemDef.ObjectDef;
				ValidationContext countContext = def.Context.GetChild(countDef, countItemDef.Flags, arr, false);
				int count = arr.Count;
				// The element count is checked as a number with no atom, through hasV and the
				// count, under a child context built from CountDef.
				bool success = ValidateNumberObject(new FormatObjectDef<NumberDef>(countDef, def.Object, countContext, def.EntryFormat, "element count"), clause, null, true, count, null, vobj ?? vobjContainer);
				countContext.Complete();
				// Empty arrays have no elements to check.
				if (count <= 0) return success;
				double limit = countDef.CalculatedUpperLimit;
				// Elements past CalculatedUpperLimit are not checked one by one; the count check
				// above already covers the excess.
				if (count > limit)
				{
					count = (int)Math.Floor(limit);
					if (count <= 0) return success;
				}
				ItemDef[] itemDefs = arrayDef.ItemDefs;
				if (itemDefs != null) {
					// Factor -1, 0 or 1 gives abort 1: element i uses definition min(i, Length -
					// 1), so the last definition repeats.
					int divider = 0, increase = 0, abort = (int)countDef.Factor;
					switch (abort) {
						case -1:
						case 0:
						case 1:
							abort = 1;
							break;
						default:
							int abortIndex;
							if (abort < 0) abortIndex = -abort;
							else abortIndex = abort;
							// For other factors the last group of |Factor| definitions is cycled;
							// with Factor 2, Offset 0 and 4 definitions, divider is 2 and elements
							// use definitions 2, 3, 2, 3.
							divider = Math.Abs((int)countDef.Offset) % abortIndex;
							if (divider != 0) increase = abortIndex - divider;
							divider += ((itemDefs.Length - 1 + abortIndex - divider) / abortIndex - 1) * abortIndex;
							break;
					}
					// Only a Contents array under a parent with tree scope collects its elements'
					// validation objects.
					List<ValidationObject> contentsValidationObjects = arrayDef.Type == PdfObjectType.Contents && def.Context.ParentHasTreeScope ? new List<ValidationObject>() : null;
					FormatObjectDef<ObjectDef> defo = def.ToDef();
					for (int i = 0; i < count; i++) {
						int abortIndex;
						if (abort == 1) abortIndex = Math.Min(itemDefs.Length - 1, i);
						else {
							abortIndex = divider + (i + increase) % abort;
							// An index outside the definition array falls back to the last
							// definition.
							if (abortIndex >= itemDefs.Length || abortIndex < 0) abortIndex = itemDefs.Length - 1;
						}
						ValidationObject itemValidationObject = null;
						if (!ValidateItem(false, new FormatItemDef(ref defo, StringFormat(_formatIndex, i)), itemDefs[abortIndex], arr[i], vobj, vobjContainer, ref itemValidationObject, defo.Context, new DirectParent(arr, i), out ItemFlags flags)) {
							// An AbortIfInvalid item ends the array check at once, so later
							// elements and the contents data are skipped.
							if ((flags & ItemFlags.AbortIfInvalid) != ItemFlags.None) return false;
							success = false;
						}
						if (contentsValidationObjects != null && itemValidationObject != null) contentsValidationObjects.Add(itemValidationObject);
					}
					if (contentsValidationObjects != null && contentsValidationObjects.Count > 0) {
						IndirectObject[] objs = new IndirectObject[contentsValidationObjects.Count];
						for (int i = 0; i < objs.Length; i++) objs[i] = contentsValidationObjects[i].Object;
						ContentsData data = new ContentsData(def.Object, objs, contentsValidationObjects.ToArray(), defo.Context.PageResourcesObject, def.Context.PageResourcesPath, defo.Context.PageResources as DictAtom);
						// The contents data is added only if no equal entry, by
						// ValidationComparer, is already in the list.
						if (!_contentsDataList.Exists(new ContentsData.ValidationComparer(ref data).EqualTo)) _contentsDataList.Add(data);
					}
				}
				return success;
			}
		}
	}
}
