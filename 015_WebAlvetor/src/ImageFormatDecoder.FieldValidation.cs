/*
 * Validates decoded atoms against bound field definitions, recording errors, warnings and notes on
 * a binding's change record. The scalar validators report a null atom as missing, let optional
 * Rules accept early through ReportMissingValue, then apply their own checks and return false on
 * failure. ProcessValueArray and ProcessResourceDictionary check counts or keys, run a per-item or
 * per-key ExpressionBuilder through RunFieldScript and stop early only on an Options2.Fatal
 * outcome. Dictionary processing also updates cache entries, the shared segments list and
 * inherited resource tables, branching the change record for inheritable keys and ending that
 * branch on every exit from the key loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.IG.Atoms;

internal sealed partial class ImageFormatDecoder : TokenReaderBase
{
    #region p r i v a t e

    /// <summary>
    /// Builds a display name for the binding from its path, for use in messages. When the path
    /// contains the table marker, everything before three characters past the marker's start is
    /// dropped, together with a directly following "'s ". The remaining text is then used as a
    /// format string with the context name, the binding label and an empty string as arguments.
    /// </summary>
    private string ResolveFieldName<DefT>(ref BindingSource<DefT> binding) where DefT : BoundValue
    {
        string str = binding.GetPath();
        // Ordinal comparison keeps the search independent of the current culture; when the marker
        // is not found, the whole path is kept.
        int index = str.IndexOf(StringTable.Get(1990301492), StringComparison.Ordinal);
        if (index >= 0)
        {
            // The cut point is three characters past the match start, so a marker found at index 5
            // gives a cut at 8.
            index += 3;
            // The length check guards the three indexed reads, so a path that ends right at the
            // cut point is never read past its end. If characters 8 to 10 are "'s ", the cut moves
            // on to 11 in that example.
            if (str.Length >= (index + 3) && str[index] == '\'' && str[index + 1] == 's' && str[index + 2] == ' ')
            {
                index += 3;
            }
            str = str.Substring(index);
        }
        // The trimmed path is the format string, so any placeholders left in it receive the
        // context name, the label and an empty string.
        return FormatMessage(str, new object[] { binding.Context.Name, binding.Label, string.Empty });
    }

    /// <summary>
    /// Same trimming as the one-argument overload, but it starts from GetFullPath and formats with
    /// the caller's key in place of the binding label. ProcessResourceDictionary uses it to name an
    /// inherited dictionary key before recording that key in a resource table or as the resources
    /// path.
    /// </summary>
    private string ResolveFieldName<DefT>(ref BindingSource<DefT> binding, string key) where DefT : BoundValue
    {
        string str = binding.GetFullPath();
        int index = str.IndexOf(StringTable.Get(1990301492), StringComparison.Ordinal);
        if (index >= 0)
        {
            index += 3;
            if (str.Length >= (index + 3) && str[index] == '\'' && str[index + 1] == 's' && str[index + 2] == ' ')
            {
                index += 3;
            }
            str = str.Substring(index);
        }
        return FormatMessage(str, new object[] { binding.Context.Name, key, string.Empty });
    }
    #endregion

    #region d

    /// <summary>
    /// Entry point for a single atom. ResolveFinalDefinition first narrows the definition, using an
    /// AtomResolver bound to this decoder and the entry's context, or null when there is no entry.
    /// A new ChangeRecord, anchored at the atom's source location, collects everything the nested
    /// PendingChange overload records through the default error reporter. The nested result is
    /// passed back unchanged.
    /// </summary>
    internal bool ProcessContentItem(BoundValue definition, string path, string label, ParseContext context, Atom atom, CacheEntry entry, CacheEntry parentEntry)
    {
        definition = ResolveFinalDefinition(definition, new AtomResolver(this, null), entry == null ? null : entry.Context, atom, null);
        ChangeRecord change = new ChangeRecord(definition, SourceLocation.Create(atom, entry));
        bool result = ProcessContentItem(new PendingChange(definition, context, change, path, label), ErrorReporter.Default(), atom, entry, parentEntry);
        // End runs after the nested call, so every note and error that call records falls inside
        // this change.
        change.End();
        return result;
    }

    /// <summary>
    /// Accepts any atom that is present. A null atom is reported as missing and fails. When rules
    /// exist, they run against the atom's name, but their outcome does not change the true result.
    /// </summary>
    private bool ValidateScriptedField(BindingSource<ScriptedField> binding, ErrorReporter reporter, NullAtom atom, CacheEntry entry, CacheEntry parentEntry)
    {
        if (atom == null)
        {
            binding.AddMissing(this, reporter);
            return false;
        }
        if (binding.Definition.Rules != null)
        {
            string text = null;
            ReportMissingValue<ScriptedField, AtomNameFilter>(binding, reporter, new AtomNameFilter(atom), ref text, binding.Definition.Rules, true);
            return true;
        }
        return true;
    }

    /// <summary>
    /// A null atom is reported as missing. Rules that report true accept the field at once.
    /// Otherwise, when the definition has a fixed expected value, the atom's boolean must equal it.
    /// </summary>
    private bool ValidateFlaggedField(BindingSource<BooleanOption> binding, ErrorReporter reporter, BoolAtom atom, CacheEntry entry, CacheEntry parentEntry)
    {
        if (atom == null)
        {
            binding.AddMissing(this, reporter);
            return false;
        }
        if (binding.Definition.Rules != null)
        {
            string text = null;
            if (ReportMissingValue<BooleanOption, AtomNameFilter>(binding, reporter, new AtomNameFilter(atom), ref text, binding.Definition.Rules, true))
            {
                return true;
            }
        }
        if (binding.Definition.Value != null)
        {
            // Definition.Value is optional. On a mismatch, the error names the expected value
            // through one of two table strings chosen by that boolean; an expected true selects
            // the first of them.
            if (atom.Value != binding.Definition.Value.Value)
            {
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301502),
                    new object[] { binding.Definition.Value.Value ? StringTable.Get(1990524859) : StringTable.Get(1990524855) }));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The number to check comes either from the atom or, when hasValue is set, from the caller;
    /// ProcessValueArray uses the second form to validate an item count with a null atom. Each
    /// check loads atom.RealValue when it first needs it, which works because a null atom always
    /// arrives with hasValue set. The checks run in order: rules, integer range and bit masks,
    /// step, minimum, maximum, constraint table. Step, bound and constraint failures set the result
    /// to false; integer-range and bit-mask problems only add diagnostics.
    /// </summary>
    private bool ValidateNumericField(BindingSource<NumericField> binding, ErrorReporter reporter, AtomValue atom, bool hasValue, double value, CacheEntry entry, CacheEntry parentEntry)
    {
        if (atom == null && !hasValue)
        {
            binding.AddMissing(this, reporter);
            return false;
        }
        NumericField field = binding.Definition;
        string text = null;
        // The MeasureFilter carries the constraint table to the rules. If ReportMissingValue
        // returns true, every later check is skipped and the value is accepted.
        if (field.Rules != null && ReportMissingValue<NumericField, MeasureFilter>(binding, reporter, new MeasureFilter(atom, field.Constraints), ref text, field.Rules, true))
        {
            return true;
        }
        bool result = true;
        if ((field.Flags & FieldFlags.IntegerOnly) != 0)
        {
            if (!hasValue)
            {
                hasValue = true;
                value = atom.RealValue;
            }
            // The negated comparisons also catch NaN, which fails every comparison and so lands in
            // this upper-range branch. A value of 3e9 also lands here, while -3e9 goes to the
            // lower-range branch below.
            if (!(value <= 2147483647))
            {
                string str = FormatMessage(StringTable.Get(1990301540), new object[] { value, StringTable.Get(1990301566) });
                // Severity depends on decoder state: an error through the any-kind reporter,
                // otherwise an error through the read-only reporter, otherwise only a warning. In
                // no case does the result become false.
                if (IsAnyKind())
                {
                    binding.AddError(this, ErrorReporter.ForAnyKind(), str);
                }
                else if (IsReadOnly())
                {
                    binding.AddError(this, ErrorReporter.ForReadOnly(), str);
                }
                else
                {
                    binding.AddWarning(this, str);
                }
            }
            else if (!(value >= -2147483648))
            {
                string str = FormatMessage(StringTable.Get(1990301540), new object[] { value, StringTable.Get(1990301582) });
                if (IsAnyKind())
                {
                    binding.AddError(this, ErrorReporter.ForAnyKind(), str);
                }
                else if (IsReadOnly())
                {
                    binding.AddError(this, ErrorReporter.ForReadOnly(), str);
                }
                else
                {
                    binding.AddWarning(this, str);
                }
            }
            else
            {
                // Inside the int range the cast truncates toward zero, so 5.7 is tested as 5 and
                // -5.7 as -5.
                int i = (int)value;
                // Every RequiredBits bit must be set, and no bit outside AllowedBits may be set.
                // With RequiredBits 4 and AllowedBits 7, the value 6 passes (6 & 4 = 4, 6 | 7 =
                // 7), while 8 fails both tests.
                if ((i & field.RequiredBits) != field.RequiredBits || (i | field.AllowedBits) != field.AllowedBits)
                {
                    binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301599), new object[] { value }));
                }
                // At most one ExclusiveBits bit may be set. j & (j - 1) clears the lowest set bit,
                // so the result is nonzero only when two or more bits were set. With ExclusiveBits
                // 0x30 and value 0x30, j is 0x30 and 0x30 & 0x2F is 0x20, so an error follows. The
                // unsigned cast keeps the subtraction clear of signed overflow.
                int j = i & field.ExclusiveBits;
                if (j != 0 && ((uint)j & ((uint)j - 1)) != 0)
                {
                    binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301616), new object[] { value }));
                }
            }
        }
        // A zero Step turns the step test off. IsOnStep, which sees both Step and Offset, decides
        // whether a value lies on the grid.
        if (field.Step != 0)
        {
            if (!hasValue)
            {
                hasValue = true;
                value = atom.RealValue;
            }
            if (!field.IsOnStep(value))
            {
                string str;
                // Message choice: with a zero offset, step 1 and step 2 use fixed table strings
                // and any other step is formatted into a message. Offset 1 with step 2 has its own
                // fixed string, and any other pair is formatted with both step and offset.
                if (field.Offset == 0)
                {
                    str = field.Step == 1 ? StringTable.Get(1990301197) : field.Step == 2 ? StringTable.Get(1990301682) :
                        FormatMessage(StringTable.Get(1990301668), new object[] { field.Step });
                }
                else
                {
                    str = field.Offset == 1 && field.Step == 2 ? StringTable.Get(1990301234) :
                        FormatMessage(StringTable.Get(1990301203), new object[] { field.Step, field.Offset });
                }
                str = FormatMessage(StringTable.Get(1990301502), new object[] { str });
                // Only the case with zero offset and step 1 is reduced to a warning, but it still
                // makes the result false like every other off-step value.
                if (field.Offset == 0 && field.Step == 1)
                {
                    binding.AddWarning(this, str);
                }
                else
                {
                    binding.AddError(this, reporter, str);
                }
                result = false;
            }
        }
        // This is set when the minimum fails, so the maximum check is skipped and each value gets
        // at most one bound error.
        bool belowMinimum = false;
        if (!double.IsNaN(field.Minimum))
        {
            if (!hasValue)
            {
                hasValue = true;
                value = atom.RealValue;
            }
            bool lowerExclusive = (field.Flags & FieldFlags.LowerBoundIsExclusive) != 0;
            // LowerBoundIsExclusive makes the minimum itself fail: with Minimum 0, the value 0
            // fails when the bound is exclusive and passes when it is inclusive. A NaN value fails
            // in either form.
            if (lowerExclusive ? !(value > field.Minimum) : !(value >= field.Minimum))
            {
                belowMinimum = true;
                string str;
                if (!double.IsNaN(field.Maximum))
                {
                    // When both bounds exist and form an inclusive pair with Minimum equal to
                    // Maximum, the message is just the formatted number. Otherwise the range
                    // message gets both bounds plus one of two strings for each side's
                    // exclusivity.
                    str = field.Minimum == field.Maximum && !lowerExclusive && (field.Flags & FieldFlags.UpperBoundIsExclusive) == 0
                        ? FormatNumber(field.Maximum)
                        : FormatMessage(StringTable.Get(1990301321), new object[] {
                                lowerExclusive ? StringTable.Get(1990520702) : StringTable.Get(1990501209),
                                        field.Minimum, field.Maximum,
                                        (field.Flags & FieldFlags.UpperBoundIsExclusive) != 0 ? StringTable.Get(1990520727) : StringTable.Get(1990501217) });
                }
                else
                {
                    // With only a minimum, a zero minimum uses a fixed string for each
                    // exclusivity, and any other minimum is formatted into one of two strings.
                    str = field.Minimum != 0
                        ? FormatMessage(lowerExclusive ? StringTable.Get(1990301305) : StringTable.Get(1990301294), new object[] { field.Minimum })
                        : lowerExclusive ? StringTable.Get(1990301279) : StringTable.Get(1990301260);
                }
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301502), new object[] { str }));
                result = false;
            }
        }
        // With Minimum 10 and Maximum 20, the value 5 gets only the minimum error and 25 only the
        // maximum error.
        if (!belowMinimum && !double.IsNaN(field.Maximum))
        {
            if (!hasValue)
            {
                hasValue = true;
                value = atom.RealValue;
            }
            bool upperExclusive = (field.Flags & FieldFlags.UpperBoundIsExclusive) != 0;
            if (upperExclusive ? !(value < field.Maximum) : !(value <= field.Maximum))
            {
                // The message mirrors the minimum case. It uses the range form whenever a minimum
                // exists; otherwise it uses a fixed string for a zero maximum or a formatted one
                // for any other maximum.
                string str = !double.IsNaN(field.Minimum)
                    ? FormatMessage(StringTable.Get(1990301321), new object[] {
                            (field.Flags & FieldFlags.LowerBoundIsExclusive) != 0 ? StringTable.Get(1990520702) : StringTable.Get(1990501209),
                                    field.Minimum, field.Maximum,
                                    upperExclusive ? StringTable.Get(1990520727) : StringTable.Get(1990501217) })
                    : field.Maximum != 0
                        ? FormatMessage(upperExclusive ? StringTable.Get(1990301415) : StringTable.Get(1990301396), new object[] { field.Maximum })
                        : upperExclusive ? StringTable.Get(1990301381) : StringTable.Get(1990301354);
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301502), new object[] { str }));
                result = false;
            }
        }
        // The constraint table lists the accepted numbers. A value not found in it produces one
        // error listing every key; a value that is found can add a note and run that constraint's
        // own rules.
        if (field.Constraints != null)
        {
            if (!hasValue)
            {
                hasValue = true;
                value = atom.RealValue;
            }
            NumericField.NumericConstraint constraint;
            if (!field.Constraints.TryGetValue(value, out constraint))
            {
                // Before each key after the first, a separator is added. Any key that is not last
                // gets the shared separator. The last key gets one string when there are exactly
                // two keys (i is then 1) and a different one when there are more. So keys 1, 2, 3
                // use the shared separator and then the many-key final string, while keys 1 and 2
                // use only the two-key string.
                IList<double> keys = field.Constraints.Keys;
                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i < keys.Count; i++)
                {
                    if (i > 0)
                    {
                        stringBuilder.Append(i < (keys.Count - 1) ? StringTable.Get(1990520718)
                            : i < 2 ? StringTable.Get(1990301435) : StringTable.Get(1990301431));
                    }
                    // Keys are formatted with GetInvariantNumberFormat(), the same format the note
                    // below uses for the value.
                    stringBuilder.Append(keys[i].ToString(GetInvariantNumberFormat()));
                }
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301502), new object[] { stringBuilder.ToString() }));
                result = false;
            }
            else
            {
                // A matched constraint adds a note when its binding applies to the decoder's
                // format and origin fields. Its own rules then run with the final argument false,
                // and their outcome does not change the result.
                if (BoundValue.IsApplicable(in constraint.Binding, format, origin))
                {
                    binding.AddNote(this, constraint.Binding, value.ToString(GetInvariantNumberFormat()));
                }
                if (constraint.Rules != null)
                {
                    ReportMissingValue<NumericField, AtomNameFilter>(binding, reporter, new AtomNameFilter(atom), ref text, constraint.Rules, false);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// A null atom is reported as missing. Rules may accept early, and through the ref parameter
    /// they may also supply the text to test; otherwise the atom's Text is used. ProfileName is
    /// used as a culture-invariant regular expression that is not anchored, so it passes when it
    /// matches anywhere in the text unless the pattern itself has anchors.
    /// </summary>
    private bool ValidatePatternField(BindingSource<ColorKey> binding, ErrorReporter reporter, TextAtom atom, CacheEntry entry, CacheEntry parentEntry)
    {
        if (atom == null)
        {
            binding.AddMissing(this, reporter);
            return false;
        }
        string text = null;
        if (binding.Definition.Rules != null && ReportMissingValue<ColorKey, NamedTextFilter>(binding, reporter, new NamedTextFilter(atom), ref text, binding.Definition.Rules, true))
        {
            return true;
        }
        if (binding.Definition.ProfileName != null)
        {
            if (text == null)
            {
                text = atom.Text;
            }
            if (!Regex.IsMatch(text, binding.Definition.ProfileName, RegexOptions.CultureInvariant))
            {
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301599), new object[] { text }));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The value to check is the explicit value argument, or atom.Text when value is null. The
    /// opening test ensures one of them is present, so atom.Text is read only when the atom exists.
    /// The extra-key path in ProcessResourceDictionary passes a key string with a null atom.
    /// </summary>
    private bool ValidateChoiceField(BindingSource<ChoiceField> binding, ErrorReporter reporter, NameAtom atom, string value, CacheEntry entry, CacheEntry parentEntry)
    {
        if (atom == null && value == null)
        {
            binding.AddMissing(this, reporter);
            return false;
        }
        ChoiceField field = binding.Definition;
        // Entry flags are applied before the rules run, so they take effect even when the rules
        // accept the value early. Each entry's CheckFlagTwo receives whether the value equals that
        // entry's Value and decides whether ApplyFlag runs. ApplyFlag targets the entry, or the
        // parent entry when there is none.
        if (field.Entries != null)
        {
            if (value == null)
            {
                value = atom.Text;
            }
            for (int i = 0; i < field.Entries.Length; i++)
            {
                ChoiceEntry choice = field.Entries[i];
                if (choice.CheckFlagTwo(value == choice.Value))
                {
                    ApplyFlag(binding.Change, entry ?? parentEntry, choice);
                }
            }
        }
        // Rules see the option table through the ChoiceValidator and may replace value through the
        // ref parameter before the pattern and option checks run.
        if (field.Rules != null && ReportMissingValue<ChoiceField, ChoiceValidator>(binding, reporter, new ChoiceValidator(atom, field.Options), ref value, field.Rules, true))
        {
            return true;
        }
        bool result = true;
        if (field.Pattern != null)
        {
            if (value == null)
            {
                value = atom.Text;
            }
            // Matching works the same way as in ValidatePatternField. A failure is recorded, but
            // the option check still runs.
            if (!Regex.IsMatch(value, field.Pattern, RegexOptions.CultureInvariant))
            {
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301599), new object[] { value }));
                result = false;
            }
        }
        if (field.Options != null)
        {
            if (value == null)
            {
                value = atom.Text;
            }
            ChoiceField.ChoiceOption option;
            // An unknown value produces one error listing all option keys, with the same separator
            // scheme as the numeric constraint list. A known value may add a note and runs its own
            // rules without the option table; the outcome of those rules is ignored.
            if (!field.Options.TryGetValue(value, out option))
            {
                IList<string> keys = field.Options.Keys;
                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i < keys.Count; i++)
                {
                    if (i > 0)
                    {
                        stringBuilder.Append(i < (keys.Count - 1) ? StringTable.Get(1990520718)
                            : i < 2 ? StringTable.Get(1990301435) : StringTable.Get(1990301431));
                    }
                    stringBuilder.Append(keys[i]);
                }
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301502), new object[] { stringBuilder.ToString() }));
                result = false;
            }
            else
            {
                if (BoundValue.IsApplicable(in option.Binding, format, origin))
                {
                    binding.AddNote(this, option.Binding, value);
                }
                if (option.Rules != null)
                {
                    ReportMissingValue<ChoiceField, ChoiceValidator>(binding, reporter, new ChoiceValidator(atom, null), ref value, option.Rules, false);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// A null list is reported as missing. After the optional rules, the item count is validated as
    /// a NumericField taken from CountRule, in its own child change at the list's location, and
    /// that result is the starting return value. Each item is then checked through RunFieldScript
    /// with a rule chosen from ItemRules; only a fatal outcome stops the loop early. For content
    /// collections, the cache entries produced by the items are gathered into a PageEntry that is
    /// merged into the shared segments list.
    /// </summary>
    private bool ProcessValueArray(BindingSource<ScopeResolver> binding, ErrorReporter reporter, AtomList items, CacheEntry entry, CacheEntry parentEntry)
    {
        if (items == null)
        {
            binding.AddMissing(this, reporter);
            return false;
        }
        ScopeResolver resolver = binding.Definition;
        if (resolver.Rules != null)
        {
            string text = null;
            if (ReportMissingValue<ScopeResolver, AtomNameFilter>(binding, reporter, new AtomNameFilter(null), ref text, resolver.Rules, true))
            {
                return true;
            }
        }
        ExpressionBuilder countRule = resolver.CountRule;
        NumericField countField = (NumericField)countRule.GetDefinition();
        ChangeRecord countChange = binding.Change.CreateChild(countField, countRule.Options, SourceLocation.Create(items, entry), false);
        int count = items.Count;
        // The count is passed with hasValue set and a null atom, so the numeric checks never touch
        // an atom here.
        bool result = ValidateNumericField(new BindingSource<NumericField>(countField, binding.Context, countChange, binding.GetFullPath(),
            StringTable.Get(1990300942)), reporter, null, true, count, null, entry ?? parentEntry);
        countChange.End();
        // An empty list, or one whose allowed maximum floors to zero or less, skips item
        // processing but keeps the count result.
        if (count <= 0)
        {
            return result;
        }
        double maximum = countField.GetMaximum();
        // Items beyond the count field's maximum are not processed: with 7 items and a maximum of
        // 4.5, only the first 4 are checked. A NaN maximum makes the comparison false, so no
        // clamping happens.
        if (count > maximum)
        {
            count = (int)Math.Floor(maximum);
            if (count <= 0)
            {
                return result;
            }
        }
        ExpressionBuilder[] itemRules = resolver.ItemRules;
        if (itemRules != null)
        {
            // Rule choice with a step of 1, which steps 0 and -1 also become: item j takes rule j,
            // and every item past the last rule reuses it, so 3 rules over 5 items give 0, 1, 2,
            // 2, 2. A larger step, with its sign dropped, cycles through a block of step rules at
            // the end of ItemRules, shifted by the offset.
            int start = 0;
            int shift = 0;
            int step = (int)countField.Step;
            if (step != 1)
            {
                if (step == 0 || step == -1)
                {
                    step = 1;
                }
                else
                {
                    if (step < 0)
                    {
                        step = -step;
                    }
                    // Worked case: step 2, offset 0 and 4 rules give start 0 and shift 0. Start
                    // then becomes 0 + ((3 + 2) / 2 - 1) * 2 = 2, so items alternate between rules
                    // 2 and 3.
                    start = Math.Abs((int)countField.Offset) % step;
                    if (start != 0)
                    {
                        // The shift rotates the cycle so that an item index matching the offset
                        // lands on the first rule of the block. Step 2, offset 1 and 3 rules give
                        // start 1 and shift 1, so items take rules 2, 1, 2, 1.
                        shift = step - start;
                    }
                    start += ((((itemRules.Length - 1) + (step - start)) / step) - 1) * step;
                }
            }
            // Item entries are collected only for a Contents resolver whose change is collecting
            // contents. Otherwise the list stays null and no segment is built.
            List<CacheEntry> list = resolver.Kind == KnownNames.Contents && binding.Change.IsCollectingContents() ? new List<CacheEntry>() : null;
            BindingSource<BoundValue> itemBinding = binding.AsBase();
            for (int j = 0; j < count; j++)
            {
                int ruleIndex;
                if (step == 1)
                {
                    ruleIndex = Math.Min(itemRules.Length - 1, j);
                }
                else
                {
                    ruleIndex = start + ((j + shift) % step);
                    // Any index outside ItemRules falls back to the last rule.
                    if (ruleIndex >= itemRules.Length || ruleIndex < 0)
                    {
                        ruleIndex = itemRules.Length - 1;
                    }
                }
                CacheEntry itemEntry = null;
                Options2 outcome;
                // Each item gets an element binding labelled from its index, a reference into the
                // list at that position and its own fresh itemEntry slot. A fatal outcome returns
                // false at once, before any segment is registered; other failures only clear the
                // result.
                if (!RunFieldScript(false, new ElementBinding(ref itemBinding, FormatMessage(StringTable.Get(1990300954), new object[] { j })), itemRules[ruleIndex], items[j], entry, parentEntry, ref itemEntry, itemBinding.Change, new AtomReference(items, j), out outcome))
                {
                    if ((outcome & Options2.Fatal) != 0)
                    {
                        return false;
                    }
                    result = false;
                }
                if (list != null && itemEntry != null)
                {
                    list.Add(itemEntry);
                }
            }
            // The collected entries become one PageEntry carrying the page number and the
            // resources context, path and dictionary. A new PageEntry is appended to segments,
            // which is created on first use. A matching existing PageEntry is merged only for a
            // nonzero page number, and is stored back only when Merge returns true.
            if (list != null && list.Count > 0)
            {
                PageEntry item = new PageEntry(binding.Context, list.ToArray(), itemBinding.Change.GetPageNumber(),
                    itemBinding.Change.GetResourcesContext(), binding.Change.GetResourcesPath(), itemBinding.Change.GetResources() as AtomDictionary);
                int found = (segments == null) ? -1 : segments.FindIndex(new PageEntry.Matcher(ref item).Matches);
                if (found < 0)
                {
                    if (segments == null)
                    {
                        segments = new List<PageEntry>();
                    }
                    segments.Add(item);
                }
                else if (itemBinding.Change.GetPageNumber() != 0)
                {
                    item = segments[found];
                    if (item.Merge(itemBinding.Change.GetPageNumber()))
                    {
                        segments[found] = item;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Validates a dictionary atom against a ContentObject definition in stages. It checks for a
    /// missing value and runs optional rules, then registers cache entries for the root and for
    /// stream or content kinds and marks pages. Next come action groups, declared fields with
    /// resource inheritance, and undeclared extra keys, followed by a kind-specific font check.
    /// Most failures only clear the result, so later stages still run, while a fatal script outcome
    /// returns false at once.
    /// </summary>
    private bool ProcessResourceDictionary(BindingSource<ContentObject> binding, ErrorReporter reporter, AtomDictionary dictionary, CacheEntry entry, CacheEntry parentEntry)
    {
        if (dictionary == null)
        {
            binding.AddMissing(this, reporter);
            return false;
        }
        ContentObject definition = binding.Definition;
        if (definition.Rules != null)
        {
            string text = null;
            if (ReportMissingValue<ContentObject, AtomNameFilter>(binding, reporter, new AtomNameFilter(null), ref text, definition.Rules, true))
            {
                return true;
            }
        }
        bool result = true;
        if (definition == ConfigTables.Root)
        {
            // The root definition needs a cache entry whose Context is a ContentStream and fails
            // immediately without one. On success, the entry is linked.
            if (entry == null || !(entry.Context is ContentStream))
            {
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301502), new object[] { definition.DisplayName }));
                return false;
            }
            AddLink(entry);
        }
        else if ((definition.Flags & (ObjectFlags.Stream | ObjectFlags.Content)) != 0)
        {
            if (entry == null)
            {
                // Stream or content kinds without an entry fail with a message naming the root,
                // but processing continues.
                binding.AddError(this, reporter, FormatMessage(StringTable.Get(1990301502), new object[] { ConfigTables.Root.DisplayName }));
                result = false;
            }
            else
            {
                // The root change is added to the entry before RegisterChanges, so the
                // registration includes it.
                entry.AddChange(new ChangeRecord(ConfigTables.Root, SourceLocation.Create(dictionary, entry)));
                RegisterChanges(entry);
                switch (definition.Kind)
                {
                // Each kind then registers its entry through AddOrUpdateEntry. Content streams and
                // form objects keep the current page number; the other kinds pass 0.
                case KnownNames.ContentStream:
                    AddOrUpdateEntry(definition, entry, binding.Change.GetPageNumber(), binding.Change.GetResourcesContext(), binding.Change.GetResourcesPath(), binding.Change.GetResources() as AtomDictionary, PaintMode.Normal);
                    break;
                case KnownNames.FormXObject:
                    {
                        // A resources value that resolves to something other than an end atom is
                        // recorded on the entry before registration.
                        Atom resources = ResolveAtom(dictionary[StringTable.Get(1990524530)], entry);
                        if (!IsEndAtom(resources))
                        {
                            entry.SetHasResources(true);
                            entry.GetResourceList().Add(resources);
                        }
                        AddOrUpdateEntry(definition, entry, binding.Change.GetPageNumber(), binding.Change.GetResourcesContext(), binding.Change.GetResourcesPath(), binding.Change.GetResources() as AtomDictionary, PaintMode.Normal);
                        break;
                    }
                case KnownNames.AlphaTransparencyGroupXObject:
                case KnownNames.LuminosityTransparencyGroupXObject:
                    {
                        Atom resources = ResolveAtom(dictionary[StringTable.Get(1990524530)], entry);
                        if (!IsEndAtom(resources))
                        {
                            entry.SetHasResources(true);
                            entry.GetResourceList().Add(resources);
                        }
                        // The paint mode follows the kind: Alpha for the alpha group, Luminosity
                        // for the luminosity group.
                        AddOrUpdateEntry(definition, entry, 0, binding.Change.GetResourcesContext(), binding.Change.GetResourcesPath(), binding.Change.GetResources() as AtomDictionary,
                            definition.Kind == KnownNames.AlphaTransparencyGroupXObject ? PaintMode.Alpha : PaintMode.Luminosity);
                        break;
                    }
                case KnownNames.Type3GlyphDescription:
                    // Glyph descriptions without font resources register with the ordinary
                    // resources. Otherwise the font resources are added to the entry's list with
                    // HasResources set to false, and the font resources context, path and
                    // dictionary are registered in their place.
                    if (IsEndAtom(binding.Change.GetFontResources()))
                    {
                        AddOrUpdateEntry(definition, entry, 0, binding.Change.GetResourcesContext(), binding.Change.GetResourcesPath(), binding.Change.GetResources() as AtomDictionary, PaintMode.Alpha);
                    }
                    else
                    {
                        entry.SetHasResources(false);
                        entry.GetResourceList().Add(binding.Change.GetFontResources());
                        AddOrUpdateEntry(definition, entry, 0, binding.Change.GetFontResourcesContext(), binding.Change.GetFontResourcesPath(), binding.Change.GetFontResources() as AtomDictionary, PaintMode.Alpha);
                    }
                    break;
                case KnownNames.TilingPattern:
                    {
                        // Tiling patterns always set the resources flag and append either the
                        // resolved value or, when that value is an end atom, aany.EnsureAtom().
                        // They register with no resources context, path or dictionary.
                        entry.SetHasResources(true);
                        Atom resources = ResolveAtom(dictionary[StringTable.Get(1990524530)], entry);
                        entry.GetResourceList().Add(!IsEndAtom(resources) ? resources : aany.EnsureAtom());
                        AddOrUpdateEntry(definition, entry, 0, null, null, null, PaintMode.Normal);
                        break;
                    }
                }
            }
        }
        switch (definition.Kind)
        {
        case KnownNames.Pages:
        case KnownNames.Page:
        case KnownNames.Template:
        case KnownNames.NamedPage:
            // Page-like kinds mark their entry as a page. A Page seen while the change's page
            // number is 0 also takes the entry context's name as its page name.
            if (entry != null)
            {
                entry.MarkAsPage();
                if (definition.Kind == KnownNames.Page && binding.Change.GetPageNumber() == 0)
                {
                    binding.Change.SetPageName(entry.Context.Name);
                }
            }
            break;
        }
        KeyValuePair<string, ExpressionBuilder>[] fields = definition.Fields;
        // The field stage runs when fields are declared, or when extra-key or extra-value rules
        // exist and the dictionary is not empty.
        if (fields != null || ((definition.ExtraKeyRule != null || definition.ExtraValueRule != null) && dictionary.Count > 0))
        {
            BindingSource<BoundValue> baseBinding = binding.AsBase();
            // Each action group runs against the dictionary, and a group that applies sets its
            // flag. When IsFlagTwoSet, given that outcome, returns true and the target is an
            // ElementGroup5, a change record is looked up from the target's state. With an entry,
            // that record is added to the entry and registered. Without one, it is attached to the
            // current change and the dictionary is processed again as a content item under it.
            if (definition.Actions != null)
            {
                for (int i = 0; i < definition.Actions.Length; i++)
                {
                    RuleGroup group = definition.Actions[i];
                    bool applied = RunFieldActions(binding.Change, binding.Context, dictionary, entry, parentEntry, group);
                    if (applied)
                    {
                        ApplyFlag(binding.Change, entry ?? parentEntry, group);
                    }
                    ElementGroup5 groupTarget = !group.IsFlagTwoSet(applied) ? null : group.Target as ElementGroup5;
                    if (groupTarget != null)
                    {
                        ChangeRecord change = new ChangeRecord(ConfigTables.Lookup(groupTarget.GetState()), SourceLocation.Create(dictionary, entry));
                        if (entry != null)
                        {
                            entry.AddChange(change);
                            RegisterChanges(entry);
                        }
                        else
                        {
                            change.AttachTo(binding.Change);
                            if (!ProcessContentItem(new PendingChange(ref baseBinding, change), ErrorReporter.Default(), dictionary, entry, entry ?? parentEntry))
                            {
                                result = false;
                            }
                            change.End();
                        }
                    }
                }
            }
            // found counts declared keys that are present in the dictionary. The extra-key scan
            // below runs only when the dictionary holds more keys than that, for example 5 keys of
            // which 3 are declared and present.
            ResourceTable table = binding.Change.GetResourceTable();
            int found = 0;
            if (fields != null)
            {
                BindingSource<BoundValue> current = baseBinding;
                CacheEntry owner = entry ?? parentEntry;
                for (int j = 0; j < fields.Length; j++)
                {
                    string key = fields[j].Key;
                    ExpressionBuilder rule = fields[j].Value;
                    Options2 inheritance = rule.Options & (Options2.Inherited | Options2.Inheritable);
                    // The first key that is inherited, inheritable or scoped while a resource
                    // table exists switches current to a branch of the base change. Later keys
                    // reuse that branch because the change test then fails, so at most one branch
                    // is opened per call. It is ended after the loop or before a fatal return.
                    if (table != null && current.Change == baseBinding.Change && (inheritance == Options2.Inherited || inheritance == Options2.Inheritable || (rule.Options & Options2.Scoped) != 0))
                    {
                        current = new BindingSource<BoundValue>(baseBinding.Definition, baseBinding.Context, baseBinding.Change.Branch(), baseBinding.GetPath(), baseBinding.Label);
                    }
                    // A null value means the key is absent. It is not counted, but it may still be
                    // filled from the resource table.
                    Atom value = dictionary[key];
                    if (value != null)
                    {
                        found++;
                    }
                    bool resolved = false;
                    bool named = false;
                    bool exc = false;
                    Atom target = null;
                    CacheEntry valueEntry = null;
                    ParseContext context = null;
                    string path = null;
                    bool validate = true;
                    // Inherited alone resolves the value; if nothing usable is found it takes the
                    // value from the resource table, otherwise it records the value in the
                    // branch's table. Inheritable alone records a present value but never
                    // validates it here. Both flags together resolve the value and fall back to
                    // the table without recording. Without a resource table, no key with either
                    // flag is validated. Keys with neither flag are validated as they are.
                    switch (inheritance)
                    {
                    case Options2.Inherited:
                        if (table == null)
                        {
                            validate = false;
                        }
                        else
                        {
                            resolved = true;
                            // When ResolveEntry returns a cache entry, that entry's Value becomes
                            // the target; otherwise the raw target passes through NotSpecialAtom.
                            valueEntry = ResolveEntry(value, owner, out target, ref exc);
                            if (valueEntry != null)
                            {
                                target = valueEntry.Value;
                            }
                            else
                            {
                                target = NotSpecialAtom(target);
                            }
                            if (target == null)
                            {
                                // With nothing usable locally, the value, target, context, path
                                // and entry all come from the table's inherited record for this
                                // key.
                                value = target = table.Find(key, out context, out path, out valueEntry);
                            }
                            else
                            {
                                if (valueEntry != null)
                                {
                                    context = valueEntry.Context;
                                }
                                else
                                {
                                    context = current.Context;
                                    path = ResolveFieldName(ref current, key);
                                }
                                // A local value is recorded in the branch's table with the entry's
                                // context, or, when there is no entry, with the binding context
                                // and a path built by ResolveFieldName.
                                current.Change.GetResourceTable().Add(key, target, context, path, valueEntry);
                            }
                            named = true;
                        }
                        break;
                    case Options2.Inheritable:
                        validate = false;
                        if (table != null)
                        {
                            resolved = true;
                            valueEntry = ResolveEntry(value, owner, out target, ref exc);
                            if (valueEntry != null)
                            {
                                target = valueEntry.Value;
                            }
                            else
                            {
                                target = NotSpecialAtom(target);
                            }
                            if (valueEntry != null)
                            {
                                context = valueEntry.Context;
                                named = true;
                            }
                            else
                            {
                                context = current.Context;
                                if (target != null)
                                {
                                    path = ResolveFieldName(ref current, key);
                                    named = true;
                                }
                            }
                            if (target != null)
                            {
                                current.Change.GetResourceTable().Add(key, target, context, path, valueEntry);
                            }
                        }
                        break;
                    case Options2.Inherited | Options2.Inheritable:
                        if (table == null)
                        {
                            validate = false;
                        }
                        else
                        {
                            resolved = true;
                            valueEntry = ResolveEntry(value, owner, out target, ref exc);
                            if (valueEntry != null)
                            {
                                target = valueEntry.Value;
                            }
                            else
                            {
                                target = NotSpecialAtom(target);
                            }
                            if (target == null)
                            {
                                value = target = table.Find(key, out context, out path, out valueEntry);
                                named = true;
                            }
                            else if (valueEntry != null)
                            {
                                context = valueEntry.Context;
                                named = true;
                            }
                            else
                            {
                                context = current.Context;
                            }
                        }
                        break;
                    }
                    // Only the first IntegerAtom condition whose CheckFlagTwo returns true, given
                    // whether the key is skipped, applies its flag.
                    if (rule.Conditions != null)
                    {
                        for (int k = 0; k < rule.Conditions.Length; k++)
                        {
                            IntegerAtom condition = rule.Conditions[k] as IntegerAtom;
                            if (condition != null && condition.CheckFlagTwo(!validate))
                            {
                                ApplyFlag(binding.Change, entry ?? parentEntry, condition);
                                break;
                            }
                        }
                    }
                    if (validate)
                    {
                        switch (definition.Kind)
                        {
                        case KnownNames.Pages:
                        case KnownNames.Page:
                        case KnownNames.Template:
                        case KnownNames.NamedPage:
                            // For page-like kinds, the resources key sets the change's resources.
                            // The value is resolved here if the inheritance step did not do it,
                            // and the path is named only if nothing has named it yet. When an
                            // entry or value entry exists, the change's resources, or
                            // aany.EnsureAtom() in place of an end atom, are appended to their
                            // lists, and the owning entry also records them as inherited.
                            if (key == StringTable.Get(1990524530))
                            {
                                if (!resolved)
                                {
                                    valueEntry = ResolveEntry(value, owner, out target, ref exc);
                                    if (valueEntry != null)
                                    {
                                        target = valueEntry.Value;
                                    }
                                    else
                                    {
                                        target = NotSpecialAtom(target);
                                    }
                                    if (valueEntry != null)
                                    {
                                        context = valueEntry.Context;
                                        named = true;
                                    }
                                    else
                                    {
                                        context = current.Context;
                                    }
                                }
                                if (!named)
                                {
                                    named = true;
                                    path = ResolveFieldName(ref current, key);
                                }
                                current.Change.SetResources(context, path, target);
                                if (entry != null || valueEntry != null)
                                {
                                    Atom resources = !IsEndAtom(current.Change.GetResources())
                                        ? current.Change.GetResources() : aany.EnsureAtom();
                                    if (entry != null)
                                    {
                                        entry.SetHasResources(true);
                                        entry.GetInheritedList().Add(resources);
                                        entry.GetResourceList().Add(resources);
                                    }
                                    if (valueEntry != null)
                                    {
                                        valueEntry.SetHasResources(true);
                                        valueEntry.GetResourceList().Add(resources);
                                    }
                                }
                            }
                            break;
                        case KnownNames.Type3Font:
                            // A Type3Font stores the same key through SetFontResources, the
                            // counterpart of the GetFontResources read in the
                            // Type3GlyphDescription case.
                            if (key == StringTable.Get(1990524530))
                            {
                                if (!resolved)
                                {
                                    valueEntry = ResolveEntry(value, owner, out target, ref exc);
                                    if (valueEntry != null)
                                    {
                                        target = valueEntry.Value;
                                    }
                                    else
                                    {
                                        target = NotSpecialAtom(target);
                                    }
                                    if (valueEntry != null)
                                    {
                                        context = valueEntry.Context;
                                        named = true;
                                    }
                                    else
                                    {
                                        context = current.Context;
                                    }
                                }
                                if (!named)
                                {
                                    named = true;
                                    path = ResolveFieldName(ref current, key);
                                }
                                current.Change.SetFontResources(context, path, target);
                            }
                            break;
                        }
                        Options2 outcome;
                        // The script runs under current, which may be a branch, with
                        // binding.Change as its parent change. A fatal outcome ends any open
                        // branch before returning false.
                        if (!RunFieldScript(true, new ElementBinding(ref current, key), rule, value, entry, parentEntry,
                            ref valueEntry, binding.Change, new AtomReference(dictionary, key, false), out outcome))
                        {
                            if ((outcome & Options2.Fatal) != 0)
                            {
                                if (current.Change != baseBinding.Change)
                                {
                                    current.Change.End();
                                }
                                return false;
                            }
                            result = false;
                        }
                    }
                }
                if (current.Change != baseBinding.Change)
                {
                    current.Change.End();
                }
            }
            if (definition.ExtraKeyRule != null || definition.ExtraValueRule != null)
            {
                // Undeclared keys are found by a linear scan of fields. Each one is validated as a
                // choice, in its own child change, with the key as its value and a null atom, and
                // its value then goes through ExtraValueRule with the base binding. A fatal
                // outcome returns false from inside the using block, which still disposes the
                // enumerator.
                if (dictionary.Count > found)
                {
                    ChoiceField keyField = (definition.ExtraKeyRule != null) ? ((ChoiceField)definition.ExtraKeyRule.GetDefinition()) : null;
                    using (AtomDictionary.AtomEnumerator enumerator = dictionary.GetEntries())
                    {
                        while (enumerator.MoveNext())
                        {
                            KeyValuePair<string, Atom> pair = enumerator.Current;
                            bool known = false;
                            if (fields != null)
                            {
                                for (int l = 0; l < fields.Length; l++)
                                {
                                    if (fields[l].Key == pair.Key)
                                    {
                                        known = true;
                                        break;
                                    }
                                }
                            }
                            if (!known)
                            {
                                if (keyField != null)
                                {
                                    ChangeRecord keyChange = binding.Change.CreateChild(keyField, definition.ExtraKeyRule.Options, new SourceLocation(null, pair.Value), false);
                                    if (!ValidateChoiceField(new BindingSource<ChoiceField>(keyField, binding.Context, keyChange, binding.GetFullPath(),
                                        StringTable.Get(1990300974) + pair.Key), reporter, null, pair.Key, null, entry ?? parentEntry))
                                    {
                                        result = false;
                                    }
                                    keyChange.End();
                                }
                                if (definition.ExtraValueRule != null)
                                {
                                    CacheEntry valueEntry = null;
                                    Options2 outcome;
                                    if (!RunFieldScript(true, new ElementBinding(ref baseBinding, pair.Key), definition.ExtraValueRule, pair.Value, entry, parentEntry, ref valueEntry, binding.Change,
                                        new AtomReference(dictionary, pair.Key), out outcome))
                                    {
                                        if ((outcome & Options2.Fatal) != 0)
                                        {
                                            return false;
                                        }
                                        result = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Only Font-flagged definitions reach the kind-specific checks. Each failing check clears
        // the result, and kinds without a case return the result unchanged.
        if ((definition.Flags & ObjectFlags.Font) == 0)
        {
            return result;
        }
        switch (definition.Kind)
        {
        case KnownNames.Type1Font:
        case KnownNames.MMType1Font:
            if (!ValidateRangeBinding(ref binding, dictionary, entry))
            {
                result = false;
            }
            break;
        case KnownNames.TrueTypeFont:
            if (!ValidateSingleBinding(ref binding, dictionary, entry))
            {
                result = false;
            }
            break;
        case KnownNames.Type3Font:
            if (!ValidateIndexedRange(ref binding, dictionary, entry))
            {
                result = false;
            }
            break;
        case KnownNames.CMap:
            if (!ValidateIntegerLiteral(ref binding, dictionary, entry))
            {
                result = false;
            }
            break;
        case KnownNames.Type0Font:
            if (!ValidateCompanionPair(ref binding, dictionary))
            {
                result = false;
            }
            break;
        case KnownNames.EmbeddedFile:
            if (!RegisterFlaggedPath(ref binding, dictionary, entry))
            {
                result = false;
            }
            break;
        }
        return result;
    }

    /// <summary>
    /// When the value under the first key is a name, the result is whether IsSpecialName accepts
    /// it. When it is a dictionary with a name under a second key, that name must be special, and a
    /// list under a third key, if present, must be empty. In every other case only a Type1Font can
    /// return true: the name under a fourth key must, after NormalizeName, be a known name.
    /// </summary>
    private bool HasUnembeddedFont(ref BindingSource<ContentObject> binding, AtomDictionary fontDictionary)
    {
        Atom atom = ResolveAtom(fontDictionary[StringTable.Get(1990482910)], null);
        NameAtom name;
        if ((name = (atom as NameAtom)) != null)
        {
            return IsSpecialName(name.Text);
        }
        AtomDictionary encoding;
        if ((encoding = (atom as AtomDictionary)) != null)
        {
            name = (ResolveAtom(encoding[StringTable.Get(1990483108)], null) as NameAtom);
            if (name != null)
            {
                if (!IsSpecialName(name.Text))
                {
                    return false;
                }
                AtomList differences;
                if ((differences = (ResolveAtom(encoding[StringTable.Get(1990483127)], null) as AtomList)) != null)
                {
                    return differences.Count <= 0;
                }
                return true;
            }
        }
        if (binding.Definition.Kind != KnownNames.Type1Font)
        {
            return false;
        }
        name = (ResolveAtom(fontDictionary[StringTable.Get(1990496783)], null) as NameAtom);
        return name != null && IsKnownName(ContentProcessorBase.NormalizeName(name.Text));
    }

    /// <summary>
    /// Only Type1, MMType1 and TrueType fonts are checked; other kinds pass. The font file is found
    /// through a kind-specific descriptor key. When that gives no entry and the value is an end
    /// atom, a third key is tried with the flag reset. Missing pieces generally pass, while codes
    /// outside 0 to 255 or too few widths fail, and otherwise a record scan over the code range
    /// decides.
    /// </summary>
    private bool ValidateGlyphWidths(ref BindingSource<ContentObject> binding, AtomDictionary fontDictionary, CacheEntry entry, AtomDictionary descriptor)
    {
        GlyphWidthState state = new GlyphWidthState { owner = this };
        bool flag = false;
        Atom fontFile;
        CacheEntry fileEntry;
        switch (binding.Definition.Kind)
        {
        case KnownNames.Type1Font:
        case KnownNames.MMType1Font:
            fileEntry = ResolveEntry(descriptor[StringTable.Get(1990479917)], null, out fontFile, ref flag);
            break;
        case KnownNames.TrueTypeFont:
            fileEntry = ResolveEntry(descriptor[StringTable.Get(1990480043)], null, out fontFile, ref flag);
            break;
        default:
            return true;
        }
        if (fileEntry == null)
        {
            if (!IsEndAtom(fontFile))
            {
                return true;
            }
            flag = false;
            fileEntry = ResolveEntry(descriptor[StringTable.Get(1990480059)], null, out fontFile, ref flag);
            if (fileEntry == null)
            {
                return true;
            }
        }
        // Only files whose entry context is a ContentStream are scanned.
        if (!(fileEntry.Context is ContentStream))
        {
            return true;
        }
        state.widths = (ResolveAtom(fontDictionary[StringTable.Get(1990473275)], null) as AtomList);
        int count = (state.widths == null) ? 0 : state.widths.Count;
        if (count <= 0)
        {
            return true;
        }
        AtomValue firstChar;
        if ((firstChar = (ResolveAtom(fontDictionary[StringTable.Get(1990473252)], null) as AtomValue)) == null)
        {
            return true;
        }
        // Both character codes must lie between 0 and 255. A reversed range passes without a scan.
        state.charOffset = firstChar.IntegerValue;
        if (state.charOffset < 0 || state.charOffset >= 256)
        {
            return false;
        }
        AtomValue lastCharAtom;
        if ((lastCharAtom = (ResolveAtom(fontDictionary[StringTable.Get(1990473268)], null) as AtomValue)) == null)
        {
            return true;
        }
        int lastChar = lastCharAtom.IntegerValue;
        if (lastChar < 0 || lastChar >= 256)
        {
            return false;
        }
        if (state.charOffset > lastChar)
        {
            return true;
        }
        // The width list must cover every code: a first code of 32 and a last code of 126 need at
        // least 95 widths.
        if (count < lastChar - state.charOffset + 1)
        {
            return false;
        }
        // Without an entry, the key is built from the font dictionary, the context name and the
        // trimmed field name. With an entry, it comes from the entry's context.
        ObjectKey key = (entry == null) ? new ObjectKey(fontDictionary, binding.Context.Name, ResolveFieldName(ref binding)) : new ObjectKey(entry.Context);
        state.recordSize = Marshal.SizeOf(typeof(int));
        int expected = lastChar - state.charOffset + 1;
        state.allowedText = source.Store.GetText(key.GetIndex(), StringTable.Get(1990300977), aany.TextOptions);
        // GC.KeepAlive keeps source reachable until GetText has returned.
        GC.KeepAlive(source);
        // The last character of the stored text acts as a flag. Only when its code is odd are the
        // other characters gathered into allowedChars, so "abc" ('c' is 99) gives {a, b}. Empty
        // text or an even code leaves allowedChars null.
        state.allowedChars = string.IsNullOrEmpty(state.allowedText) || (state.allowedText[state.allowedText.Length - 1] & 1) == 0 ? null
            : new HashSet<char>(state.allowedText.Take(state.allowedText.Length - 1));
        // The scan covers codes from charOffset to lastChar with state.ScanRecord as the callback.
        // The check passes only when the returned count reaches the number of codes, so 94 records
        // against an expected 95 fail.
        count = BoundsSource.GetDocument().ScanRecords(BoundsSource.GetResources(),
            key.GetKeyBytes(), key.GetSource(), key.GetAtom(), 1,
            new uint[] { (uint)state.charOffset, (uint)lastChar }, 1,
            new ChildProcCallback(state.ScanRecord));
        return count >= expected;
    }
    #endregion
}
