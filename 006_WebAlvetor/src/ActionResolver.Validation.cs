using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.IG.Atoms;

internal sealed partial class ActionResolver : PdfLexerBase
{
    /// <summary>
    /// Builds the message for a definition from the writer key. When the key contains the marker
    /// text, everything up to three characters past the marker is dropped, along with a following
    /// "'s ", so only the trailing part of the key is formatted.
    /// </summary>
    private string ReadDefinitionName<DefT>(ref AtomWriter<DefT> writer) where DefT : ColorSpaceBase2
    {
        string key = writer.GetKey();
        int index = key.IndexOf(ManifestStrings.ResolveString(-42269158), StringComparison.Ordinal);
        if (index >= 0)
        {
            // The marker is taken to be three characters long; a length check guards the
            // possessive test so it never reads past the end of the key.
            index += 3;
            if (key.Length >= index + 3 && key[index] == '\'' && key[index + 1] == 's' && key[index + 2] == ' ')
            {
                index += 3;
            }
            key = key.Substring(index);
        }
        return FormatMessage(key, new object[] { writer.Context.ObjectId, writer.Prefix, string.Empty });
    }

    /// <summary>
    /// Does the same as ReadDefinitionName, but starts from the full key and formats with the given
    /// name in place of the writer prefix.
    /// </summary>
    private string ReadNamedDefinition<DefT>(ref AtomWriter<DefT> writer, string name) where DefT : ColorSpaceBase2
    {
        string key = writer.GetFullKey();
        int index = key.IndexOf(ManifestStrings.ResolveString(-42269158), StringComparison.Ordinal);
        if (index >= 0)
        {
            index += 3;
            if (key.Length >= index + 3 && key[index] == '\'' && key[index + 1] == 's' && key[index + 2] == ' ')
            {
                index += 3;
            }
            key = key.Substring(index);
        }
        return FormatMessage(key, new object[] { writer.Context.ObjectId, name, string.Empty });
    }

    /// <summary>
    /// Entry point for checking one atom against a definition. The definition is resolved to its
    /// root first, and the bounds taken by the state are released once the check has finished.
    /// </summary>
    internal bool ValidateOperands(ColorSpaceBase2 definition, string name, string path, IndirectObject owner, Atom atom, OperationQueue queue, OperationQueue parentQueue)
    {
        definition = ResolveRoot(definition, new ResolverAdapter(this, null), queue == null ? null : queue.Source, atom, null);
        AtomLink link = AtomLink.ForAtom(atom, queue);
        ImageState state = new ImageState(definition, in link);
        bool result = ValidateOperands(new StateHandle(definition, owner, state, name, path), OperatorToken.Root(), atom, queue, parentQueue);
        state.ReleaseBounds();
        return result;
    }

    /// <summary>
    /// A null value is reported through WriteAtom and fails. When operand alternatives exist they
    /// are tried, but this overload passes whatever they return.
    /// </summary>
    private bool ValidateObject(AtomWriter<RootFilter> writer, OperatorToken token, AtomNull value, OperationQueue queue, OperationQueue parentQueue)
    {
        if (value == null)
        {
            writer.WriteAtom(this, token);
            return false;
        }
        if (writer.Atom.Operands != null)
        {
            string text = null;
            ValidateAll<RootFilter, AtomFilter>(writer, token, new AtomFilter(value), ref text, writer.Atom.Operands, true);
            return true;
        }
        return true;
    }

    private bool ValidateDictionary(AtomWriter<NullableBoolAtom> writer, OperatorToken token, BooleanAtom value, OperationQueue queue, OperationQueue parentQueue)
    {
        if (value == null)
        {
            writer.WriteAtom(this, token);
            return false;
        }
        if (writer.Atom.Operands != null)
        {
            string text = null;
            if (ValidateAll<NullableBoolAtom, AtomFilter>(writer, token, new AtomFilter(value), ref text, writer.Atom.Operands, true))
            {
                return true;
            }
        }
        // A definition that fixes the boolean value rejects the opposite one; the message names
        // the expected value.
        if (writer.Atom.Value.HasValue && value.Value != writer.Atom.Value.Value)
        {
            writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { writer.Atom.Value.Value ? ManifestStrings.ResolveString(-42045803) : ManifestStrings.ResolveString(-42045799) }));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks a number against its type's bit rules, step, bounds and allowed labels. The value
    /// comes either from the atom or, when hasNumber is set, from number; the atom's real value is
    /// read lazily and at most once. A matching operand alternative short-circuits every later
    /// check.
    /// </summary>
    private bool ValidateNumber(AtomWriter<AtomType> writer, OperatorToken token, NumberAtom value, bool hasNumber, double number, OperationQueue queue, OperationQueue parentQueue)
    {
        if (value == null && !hasNumber)
        {
            writer.WriteAtom(this, token);
            return false;
        }
        AtomType type = writer.Atom;
        string message;
        string text = null;
        if (type.Operands != null && ValidateAll<AtomType, NumericValueFilter>(writer, token, new NumericValueFilter(value, type.Labels), ref text, type.Operands, true))
        {
            return true;
        }
        bool valid = true;
        // Bit-mask checks need an int, so values beyond the int range are reported instead of
        // being cast. The negated comparisons also send NaN down the first branch.
        if ((type.Flags & NumericOrdering.BitMask) != 0)
        {
            if (!hasNumber)
            {
                hasNumber = true;
                number = value.RealValue;
            }
            if (!(number <= int.MaxValue))
            {
                message = FormatMessage(ManifestStrings.ResolveString(-42269110), new object[] { number, ManifestStrings.ResolveString(-42269104) });
                // The severity of an out-of-range report depends on the reader flags: an error,
                // then a warning, otherwise a plain message. None of these reports marks the value
                // invalid.
                if (IsFlagFive())
                {
                    writer.WriteEntry(this, OperatorToken.Error(), message);
                }
                else if (IsFlagTwo())
                {
                    writer.WriteEntry(this, OperatorToken.Warning(), message);
                }
                else
                {
                    writer.WriteMessage(this, message);
                }
            }
            else if (!(number >= int.MinValue))
            {
                message = FormatMessage(ManifestStrings.ResolveString(-42269110), new object[] { number, ManifestStrings.ResolveString(-42269024) });
                if (IsFlagFive())
                {
                    writer.WriteEntry(this, OperatorToken.Error(), message);
                }
                else if (IsFlagTwo())
                {
                    writer.WriteEntry(this, OperatorToken.Warning(), message);
                }
                else
                {
                    writer.WriteMessage(this, message);
                }
            }
            else
            {
                int bits = (int)number;
                // Every bit in Multiplier must be set and no bit outside Exponent may be set. With
                // Multiplier 4 and Exponent 7, a value of 5 passes, while 8 fails the second test.
                if ((bits & type.Multiplier) != type.Multiplier || (bits | type.Exponent) != type.Exponent)
                {
                    writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269007), new object[] { number }));
                }
                // Within the Precision bits, at most one bit may be set; x & (x - 1) clears the
                // lowest set bit, so a nonzero result means two or more are set, as with 6 (binary
                // 110).
                int masked = bits & type.Precision;
                if (masked != 0 && (masked & masked - 1) != 0)
                {
                    writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269026), new object[] { number }));
                }
            }
        }
        if (type.Step != 0d)
        {
            if (!hasNumber)
            {
                hasNumber = true;
                number = value.RealValue;
            }
            if (!type.IsOnStep(number))
            {
                if (type.Offset == 0d)
                {
                    message = type.Step == 1d ? ManifestStrings.ResolveString(-42268893) : type.Step == 2d ? ManifestStrings.ResolveString(-42268964) : FormatMessage(ManifestStrings.ResolveString(-42268982), new object[] { type.Step });
                }
                else
                {
                    message = type.Offset == 1d && type.Step == 2d ? ManifestStrings.ResolveString(-42268900) : FormatMessage(ManifestStrings.ResolveString(-42268867), new object[] { type.Step, type.Offset });
                }
                message = FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { message });
                // A plain integer step (offset 0, step 1) is reported only as a message, while
                // other step rules are written as entries against the token. Both cases make the
                // value invalid.
                if (type.Offset == 0d && type.Step == 1d)
                {
                    writer.WriteMessage(this, message);
                }
                else
                {
                    writer.WriteEntry(this, token, message);
                }
                valid = false;
            }
        }
        bool belowMinimum = false;
        if (!double.IsNaN(type.Minimum))
        {
            if (!hasNumber)
            {
                hasNumber = true;
                number = value.RealValue;
            }
            bool exclusiveMinimum = (type.Flags & NumericOrdering.ExclusiveMinimum) != 0;
            // A value below the minimum is reported once, with the full range when a maximum
            // exists, so the maximum check is then skipped to avoid a second report. NaN fails
            // both comparisons and is therefore reported here.
            if (exclusiveMinimum ? !(number > type.Minimum) : !(number >= type.Minimum))
            {
                belowMinimum = true;
                if (!double.IsNaN(type.Maximum))
                {
                    // When the minimum equals the maximum and both bounds are inclusive, the range
                    // collapses to one value, and the message shows just that number.
                    if (type.Minimum == type.Maximum && !exclusiveMinimum && (type.Flags & NumericOrdering.ExclusiveMaximum) == 0)
                    {
                        message = FormatNumber(type.Maximum);
                    }
                    else
                    {
                        message = FormatMessage(ManifestStrings.ResolveString(-42268761), new object[] { exclusiveMinimum ? ManifestStrings.ResolveString(-42041776) : ManifestStrings.ResolveString(-42061193), type.Minimum, type.Maximum, (type.Flags & NumericOrdering.ExclusiveMaximum) != 0 ? ManifestStrings.ResolveString(-42041671) : ManifestStrings.ResolveString(-42061233) });
                    }
                }
                else if (type.Minimum != 0d)
                {
                    message = FormatMessage(exclusiveMinimum ? ManifestStrings.ResolveString(-42268841) : ManifestStrings.ResolveString(-42268864), new object[] { type.Minimum });
                }
                else
                {
                    message = exclusiveMinimum ? ManifestStrings.ResolveString(-42268815) : ManifestStrings.ResolveString(-42268830);
                }
                writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { message }));
                valid = false;
            }
        }
        if (!belowMinimum && !double.IsNaN(type.Maximum))
        {
            if (!hasNumber)
            {
                hasNumber = true;
                number = value.RealValue;
            }
            bool exclusiveMaximum = (type.Flags & NumericOrdering.ExclusiveMaximum) != 0;
            if (exclusiveMaximum ? !(number < type.Maximum) : !(number <= type.Maximum))
            {
                if (!double.IsNaN(type.Minimum))
                {
                    message = FormatMessage(ManifestStrings.ResolveString(-42268761), new object[] { (type.Flags & NumericOrdering.ExclusiveMinimum) != 0 ? ManifestStrings.ResolveString(-42041776) : ManifestStrings.ResolveString(-42061193), type.Minimum, type.Maximum, exclusiveMaximum ? ManifestStrings.ResolveString(-42041671) : ManifestStrings.ResolveString(-42061233) });
                }
                else if (type.Maximum != 0d)
                {
                    message = FormatMessage(exclusiveMaximum ? ManifestStrings.ResolveString(-42268727) : ManifestStrings.ResolveString(-42268678), new object[] { type.Maximum });
                }
                else
                {
                    message = exclusiveMaximum ? ManifestStrings.ResolveString(-42268693) : ManifestStrings.ResolveString(-42268796);
                }
                writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { message }));
                valid = false;
            }
        }
        if (type.Labels != null)
        {
            if (!hasNumber)
            {
                hasNumber = true;
                number = value.RealValue;
            }
            AtomType.NumericPair pair;
            // A value missing from the label table is reported with every allowed key, joined by a
            // separator and with a distinct joiner before the last key; two keys take a different
            // last joiner from three or more.
            if (!type.Labels.TryGetValue(number, out pair))
            {
                IList<double> keys = type.Labels.Keys;
                StringBuilder list = new StringBuilder();
                for (int index = 0; index < keys.Count; index++)
                {
                    if (index > 0)
                    {
                        list.Append(index < keys.Count - 1 ? ManifestStrings.ResolveString(-42041696) : index < 2 ? ManifestStrings.ResolveString(-42268715) : ManifestStrings.ResolveString(-42268711));
                    }
                    list.Append(keys[index].ToString(GetInvariantNumberFormat()));
                }
                writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { list.ToString() }));
                valid = false;
            }
            else
            {
                // A matching label can attach bounds to the state; any sub-parts of that label are
                // then checked with their outcome ignored.
                if (ColorSpaceBase2.MatchesBounds(in pair.Version, ColorSpaceContext, GraphicsState))
                {
                    writer.WriteValue(this, pair.Version, number.ToString(GetInvariantNumberFormat()));
                }
                if (pair.Parts != null)
                {
                    ValidateAll<AtomType, AtomFilter>(writer, token, new AtomFilter(value), ref text, pair.Parts, false);
                }
            }
        }
        return valid;
    }

    /// <summary>
    /// Checks a string against its operand alternatives, then against the Label pattern as a
    /// culture-invariant regex. A matching alternative passes without the pattern test.
    /// </summary>
    private bool ValidateText(AtomWriter<ChoiceItem> writer, OperatorToken token, StringAtom value, OperationQueue queue, OperationQueue parentQueue)
    {
        if (value == null)
        {
            writer.WriteAtom(this, token);
            return false;
        }
        string text = null;
        if (writer.Atom.Operands != null && ValidateAll<ChoiceItem, ClientAccessor>(writer, token, new ClientAccessor(value), ref text, writer.Atom.Operands, true))
        {
            return true;
        }
        if (writer.Atom.Label != null)
        {
            if (text == null)
            {
                text = value.Text;
            }
            // Regex.IsMatch looks for a match anywhere in the text, so the pattern must carry its
            // own anchors if it has to cover the whole string.
            if (!Regex.IsMatch(text, writer.Atom.Label, RegexOptions.CultureInvariant))
            {
                writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269007), new object[] { text }));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks a name, given either as an atom or as raw text when dictionary keys are validated.
    /// The items are applied as annotations before the operands are tried, so they take effect even
    /// when an alternative matches.
    /// </summary>
    private bool ValidateName(AtomWriter<LookupTableNode> writer, OperatorToken token, NameAtom value, string name, OperationQueue queue, OperationQueue parentQueue)
    {
        if (value == null && name == null)
        {
            writer.WriteAtom(this, token);
            return false;
        }
        LookupTableNode table = writer.Atom;
        if (table.Items != null)
        {
            if (name == null)
            {
                name = value.Text;
            }
            for (int index = 0; index < table.Items.Length; index++)
            {
                NamedEntry item = table.Items[index];
                // TestSecondFlag decides whether an item applies, from whether the name equals its
                // label.
                if (item.TestSecondFlag(name == item.Label))
                {
                    ApplyAnnotation(writer.Target, queue ?? parentQueue, item);
                }
            }
        }
        if (table.Operands != null && ValidateAll<LookupTableNode, NamedFieldFilter>(writer, token, new NamedFieldFilter(value, table.Entries), ref name, table.Operands, true))
        {
            return true;
        }
        bool valid = true;
        if (table.Caption != null)
        {
            if (name == null)
            {
                name = value.Text;
            }
            if (!Regex.IsMatch(name, table.Caption, RegexOptions.CultureInvariant))
            {
                writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269007), new object[] { name }));
                valid = false;
            }
        }
        if (table.Entries != null)
        {
            if (name == null)
            {
                name = value.Text;
            }
            LookupTableNode.LookupEntry entry;
            // An unknown name is reported with the full list of allowed names; a known one may
            // attach bounds and have its body checked, with that body's outcome ignored.
            if (!table.Entries.TryGetValue(name, out entry))
            {
                IList<string> keys = table.Entries.Keys;
                StringBuilder list = new StringBuilder();
                for (int index = 0; index < keys.Count; index++)
                {
                    if (index > 0)
                    {
                        list.Append(index < keys.Count - 1 ? ManifestStrings.ResolveString(-42041696) : index < 2 ? ManifestStrings.ResolveString(-42268715) : ManifestStrings.ResolveString(-42268711));
                    }
                    list.Append(keys[index]);
                }
                writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { list.ToString() }));
                valid = false;
            }
            else
            {
                if (ColorSpaceBase2.MatchesBounds(in entry.Owner, ColorSpaceContext, GraphicsState))
                {
                    writer.WriteValue(this, entry.Owner, name);
                }
                if (entry.Body != null)
                {
                    ValidateAll<LookupTableNode, NamedFieldFilter>(writer, token, new NamedFieldFilter(value, null), ref name, entry.Body, false);
                }
            }
        }
        return valid;
    }

    /// <summary>
    /// Checks an array. Its length is validated first as a number against the catalog's main
    /// template, and then each element is checked against a child template picked by its index.
    /// </summary>
    private bool ValidateArray(AtomWriter<TemplateCatalog> writer, OperatorToken token, ArrayAtom array, OperationQueue queue, OperationQueue parentQueue)
    {
        if (array == null)
        {
            writer.WriteAtom(this, token);
            return false;
        }
        TemplateCatalog catalog = writer.Atom;
        if (catalog.Operands != null)
        {
            string text = null;
            if (ValidateAll<TemplateCatalog, AtomFilter>(writer, token, new AtomFilter(null), ref text, catalog.Operands, true))
            {
                return true;
            }
        }
        ExpressionBuilder3 template = catalog.mainTemplate;
        AtomType lengthType = (AtomType)template.CreateStyle();
        AtomLink link = AtomLink.ForAtom(array, queue);
        ImageState lengthState = writer.Target.Derive(lengthType, template.Flags, in link, false);
        int count = array.Count;
        bool valid = ValidateNumber(new AtomWriter<AtomType>(lengthType, writer.Context, lengthState, writer.GetFullKey(), ManifestStrings.ResolveString(-42269664)), token, null, true, count, null, queue ?? parentQueue);
        lengthState.ReleaseBounds();
        // An empty array has no elements to check. When the length exceeds the allowed maximum,
        // only the first floor(maximum) elements are checked, so an over-long array is not walked
        // in full.
        if (count <= 0)
        {
            return valid;
        }
        double maximum = lengthType.GetMaximum();
        if (count > maximum)
        {
            count = (int)Math.Floor(maximum);
            if (count <= 0)
            {
                return valid;
            }
        }
        ExpressionBuilder3[] children = catalog.childTemplates;
        if (children != null)
        {
            int start = 0;
            int skip = 0;
            // A step of 0 or ±1 maps element i to template i, with the last template repeating for
            // every later element. A larger step makes the templates cycle; the start and skip
            // values align that cycle with the length offset.
            int step = (int)lengthType.Step;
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
                    // Worked case: with step 2, offset 1 and three templates, start = 1 and skip =
                    // 1, then start += ((3 - 1 + 1) / 2 - 1) * 2 = 0, so element 0 maps to
                    // template 1 + (0 + 1) % 2 = 2. An index outside the templates falls back to
                    // the last one.
                    start = Math.Abs((int)lengthType.Offset) % step;
                    if (start != 0)
                    {
                        skip = step - start;
                    }
                    start += ((children.Length - 1 + (step - start)) / step - 1) * step;
                }
            }
            // Child queues are collected only for content arrays whose state inherits the clip;
            // all of them are recorded as one shared stream entry.
            List<OperationQueue> queues = catalog.ValueType != PdfObjectKind.Contents || !writer.Target.IsInheritingClip() ? null : new List<OperationQueue>();
            AtomWriter<ColorSpaceBase2> baseWriter = writer.ToBaseAtom();
            for (int index = 0; index < count; index++)
            {
                int childIndex;
                if (step == 1)
                {
                    childIndex = Math.Min(children.Length - 1, index);
                }
                else
                {
                    childIndex = start + (index + skip) % step;
                    if (childIndex >= children.Length || childIndex < 0)
                    {
                        childIndex = children.Length - 1;
                    }
                }
                OperationQueue childQueue = null;
                AtomFlag flags;
                if (!ResolveField(false, new TraceContext(ref baseWriter, FormatMessage(ManifestStrings.ResolveString(-42269644), new object[] { index })), children[childIndex], array[index], queue, parentQueue, ref childQueue, baseWriter.Target, new ColorProfile2(array, index), out flags))
                {
                    // A fatal child failure stops the walk at once; any other failure only marks
                    // the array invalid and the walk goes on.
                    if ((flags & AtomFlag.Fatal) != 0)
                    {
                        return false;
                    }
                    valid = false;
                }
                if (queues != null && childQueue != null)
                {
                    queues.Add(childQueue);
                }
            }
            if (queues != null && queues.Count > 0)
            {
                ColorEntry entry = new ColorEntry(writer.Context, queues.ToArray(), baseWriter.Target.GetLayerIndex(), baseWriter.Target.GetResource(), writer.Target.GetResourceName(), baseWriter.Target.GetResourceAtom() as DictAtom);
                // Arrays with the same content streams share one cached entry. A later match
                // merges in its nonzero layer index rather than adding a duplicate.
                int found = CachedStreams == null ? -1 : CachedStreams.FindIndex(new ColorEntry.EntryComparer(ref entry).Matches);
                if (found < 0)
                {
                    if (CachedStreams == null)
                    {
                        CachedStreams = new List<ColorEntry>();
                    }
                    CachedStreams.Add(entry);
                }
                else if (baseWriter.Target.GetLayerIndex() != 0)
                {
                    entry = CachedStreams[found];
                    if (entry.AddId(baseWriter.Target.GetLayerIndex()))
                    {
                        CachedStreams[found] = entry;
                    }
                }
            }
        }
        return valid;
    }

    /// <summary>
    /// Checks a dictionary or stream against a resource definition. It records content, form, group
    /// and pattern streams for later scanning, tracks inherited page resources, walks the declared
    /// and undeclared keys, and then runs the type-specific rules.
    /// </summary>
    private bool ValidateContentStream(AtomWriter<FontResource> writer, OperatorToken token, DictAtom dictionary, OperationQueue queue, OperationQueue parentQueue)
    {
        if (dictionary == null)
        {
            writer.WriteAtom(this, token);
            return false;
        }
        FontResource resource = writer.Atom;
        if (resource.Operands != null)
        {
            string text = null;
            if (ValidateAll<FontResource, AtomFilter>(writer, token, new AtomFilter(null), ref text, resource.Operands, true))
            {
                return true;
            }
        }
        bool valid = true;
        PdfObjectKind kind;
        Atom group;
        AtomLink link;
        AtomFlag fieldFlags;
        // The sentinel definition is valid only for a stream object; a direct dictionary in its
        // place is reported with the sentinel's name.
        if (ReferenceEquals(resource, FormulaBuilder.Sentinel))
        {
            if (queue == null || !(queue.Source is StreamObject))
            {
                writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { resource.Name }));
                return false;
            }
            AddFontRecord(queue);
        }
        else if ((resource.Mode & (DefinitionKind.ResourceScope | DefinitionKind.ContentScope)) != 0)
        {
            if (queue == null)
            {
                writer.WriteEntry(this, token, FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { FormulaBuilder.Sentinel.Name }));
                valid = false;
            }
            else
            {
                link = AtomLink.ForAtom(dictionary, queue);
                // The sentinel state is queued and its queue made pending before the record is added, so the
                // stream's content check is in place ahead of the record.
                queue.Enqueue(new ImageState(FormulaBuilder.Sentinel, in link));
                EnqueuePending(queue);
                switch (resource.ValueType)
                {
                    case PdfObjectKind.ContentStream:
                        AddOrUpdateRecord(resource, queue, writer.Target.GetLayerIndex(), writer.Target.GetResource(), writer.Target.GetResourceName(), writer.Target.GetResourceAtom() as DictAtom, FontFlags.Content);
                        break;
                    case PdfObjectKind.FormXObject:
                        group = ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045604)], queue);
                        if (!IsNullOrReferenceAtom(group))
                        {
                            // A form or group that carries its own resources marks that dictionary
                            // inactive for its queue, which keeps the stream from resolving names
                            // through the page's resources.
                            queue.Prepare(true);
                            queue.GetInactiveSet().Add(group);
                        }
                        AddOrUpdateRecord(resource, queue, writer.Target.GetLayerIndex(), writer.Target.GetResource(), writer.Target.GetResourceName(), writer.Target.GetResourceAtom() as DictAtom, FontFlags.Content);
                        break;
                    case PdfObjectKind.AlphaTransparencyGroupXObject:
                    case PdfObjectKind.LuminosityTransparencyGroupXObject:
                        group = ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045604)], queue);
                        if (!IsNullOrReferenceAtom(group))
                        {
                            queue.Prepare(true);
                            queue.GetInactiveSet().Add(group);
                        }
                        // Transparency groups and Type 3 glyphs are recorded with layer 0 and
                        // flagged as alpha or luminosity, rather than with the current layer.
                        AddOrUpdateRecord(resource, queue, 0, writer.Target.GetResource(), writer.Target.GetResourceName(), writer.Target.GetResourceAtom() as DictAtom, resource.ValueType == PdfObjectKind.AlphaTransparencyGroupXObject ? FontFlags.Alpha : FontFlags.Luminosity);
                        break;
                    case PdfObjectKind.Type3GlyphDescription:
                        if (IsNullOrReferenceAtom(writer.Target.GetMaskAtom()))
                        {
                            AddOrUpdateRecord(resource, queue, 0, writer.Target.GetResource(), writer.Target.GetResourceName(), writer.Target.GetResourceAtom() as DictAtom, FontFlags.Alpha);
                        }
                        else
                        {
                            queue.Prepare(false);
                            queue.GetInactiveSet().Add(writer.Target.GetMaskAtom());
                            AddOrUpdateRecord(resource, queue, 0, writer.Target.GetMaskResource(), writer.Target.GetMaskName(), writer.Target.GetMaskAtom() as DictAtom, FontFlags.Alpha);
                        }
                        break;
                    case PdfObjectKind.TilingPattern:
                        queue.Prepare(true);
                        group = ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045604)], queue);
                        // A tiling pattern always has an inactive resource set: its own resources
                        // when present, otherwise the context atom.
                        queue.GetInactiveSet().Add(!IsNullOrReferenceAtom(group) ? group : Context.GetAtom());
                        AddOrUpdateRecord(resource, queue, 0, null, null, null, FontFlags.Content);
                        break;
                }
            }
        }
        kind = resource.ValueType;
        // Page-tree nodes seal their queue. The first page reached on layer 0 sets the layer to
        // its own object id, and later pages on that layer keep it.
        if (kind == PdfObjectKind.Pages || kind == PdfObjectKind.Page || kind == PdfObjectKind.Template || kind == PdfObjectKind.NamedPage)
        {
            if (queue != null)
            {
                queue.Seal();
                if (resource.ValueType == PdfObjectKind.Page && writer.Target.GetLayerIndex() == 0)
                {
                    writer.Target.SetLayerIndex(queue.Source.ObjectId);
                }
            }
        }
        KeyValuePair<string, ExpressionBuilder3>[] entries = resource.Entries;
        // The keys are walked when fields are declared, or when an open key/value definition
        // exists and the dictionary is not empty.
        if (entries != null || (resource.Primary != null || resource.Secondary != null) && dictionary.Count > 0)
        {
            AtomWriter<ColorSpaceBase2> baseWriter = writer.ToBaseAtom();
            if (resource.Operands2 != null)
            {
                for (int index = 0; index < resource.Operands2.Length; index++)
                {
                    LabeledNode node = resource.Operands2[index];
                    // Conditional nodes are evaluated against the whole dictionary. An applicable
                    // derived style is queued for later when a stream queue exists; otherwise it
                    // is validated at once against the current state.
                    bool applies = CheckWidgetAction(writer.Target, writer.Context, dictionary, queue, parentQueue, node);
                    if (applies)
                    {
                        ApplyAnnotation(writer.Target, queue ?? parentQueue, node);
                    }
                    DerivedStyleNode derived = node.CheckSecondFlag(applies) ? node.Builder as DerivedStyleNode : null;
                    if (derived != null)
                    {
                        ColorSpaceBase2 style = FormulaBuilder.Find(derived.CreateLayout());
                        link = AtomLink.ForAtom(dictionary, queue);
                        ImageState derivedState = new ImageState(style, in link);
                        if (queue != null)
                        {
                            queue.Enqueue(derivedState);
                            EnqueuePending(queue);
                        }
                        else
                        {
                            derivedState.SetColorProfile(writer.Target);
                            if (!ValidateOperands(new StateHandle(ref baseWriter, derivedState), OperatorToken.Root(), dictionary, queue, queue ?? parentQueue))
                            {
                                valid = false;
                            }
                            derivedState.ReleaseBounds();
                        }
                    }
                }
            }
            AtomTable table = writer.Target.GetTransform();
            int matched = 0;
            if (entries != null)
            {
                AtomWriter<ColorSpaceBase2> entryWriter = baseWriter;
                OperationQueue activeQueue = queue ?? parentQueue;
                for (int index = 0; index < entries.Length; index++)
                {
                    string key = entries[index].Key;
                    ExpressionBuilder3 entry = entries[index].Value;
                    AtomFlag inheritance = entry.Flags & (AtomFlag.Inherit | AtomFlag.Publish);
                    // Before the first inherited, published or local-scope entry, the writer's
                    // state is cloned with its own transform, so stored values reach only nested
                    // objects and not sibling dictionaries.
                    if (table != null && ReferenceEquals(entryWriter.Target, baseWriter.Target)
                        && (inheritance == AtomFlag.Inherit || inheritance == AtomFlag.Publish || (entry.Flags & AtomFlag.LocalScope) != 0))
                    {
                        entryWriter = new AtomWriter<ColorSpaceBase2>(baseWriter.Atom, baseWriter.Context, baseWriter.Target.CloneWithTransform(), baseWriter.GetKey(), baseWriter.Prefix);
                    }
                    Atom value = dictionary[key];
                    if (value != null)
                    {
                        matched++;
                    }
                    bool resolved = false;
                    bool sourceKnown = false;
                    bool chained = false;
                    Atom target = null;
                    OperationQueue entryQueue = null;
                    IndirectObject source = null;
                    string name = null;
                    bool check = true;
                    switch (inheritance)
                    {
                        case AtomFlag.Inherit:
                            if (table == null)
                            {
                                check = false;
                            }
                            else
                            {
                                resolved = true;
                                // An inherited entry resolves the local value. When it is absent,
                                // null or a reference, the value is looked up from an ancestor in
                                // the transform table, and a local value is stored there for
                                // descendants.
                                entryQueue = ResolveChain(value, activeQueue, out target, ref chained);
                                if (entryQueue != null)
                                {
                                    target = entryQueue.RootAtom;
                                }
                                else
                                {
                                    target = ExcludeNullOrReferenceAtom(target);
                                }
                                if (target == null)
                                {
                                    value = target = table.Lookup(key, out source, out name, out entryQueue);
                                }
                                else
                                {
                                    if (entryQueue != null)
                                    {
                                        source = entryQueue.Source;
                                    }
                                    else
                                    {
                                        source = entryWriter.Context;
                                        name = ReadNamedDefinition(ref entryWriter, key);
                                    }
                                    entryWriter.Target.GetTransform().Store(key, target, source, name, entryQueue);
                                }
                                sourceKnown = true;
                            }
                            break;
                        // A published-only entry never goes through a field check here; it is
                        // stored for descendants only when it resolves to a value.
                        case AtomFlag.Publish:
                            check = false;
                            if (table != null)
                            {
                                resolved = true;
                                entryQueue = ResolveChain(value, activeQueue, out target, ref chained);
                                if (entryQueue != null)
                                {
                                    target = entryQueue.RootAtom;
                                }
                                else
                                {
                                    target = ExcludeNullOrReferenceAtom(target);
                                }
                                if (entryQueue != null)
                                {
                                    source = entryQueue.Source;
                                    sourceKnown = true;
                                }
                                else
                                {
                                    source = entryWriter.Context;
                                    if (target != null)
                                    {
                                        name = ReadNamedDefinition(ref entryWriter, key);
                                        sourceKnown = true;
                                    }
                                }
                                if (target != null)
                                {
                                    entryWriter.Target.GetTransform().Store(key, target, source, name, entryQueue);
                                }
                            }
                            break;
                        case AtomFlag.Inherit | AtomFlag.Publish:
                            if (table == null)
                            {
                                check = false;
                            }
                            else
                            {
                                resolved = true;
                                entryQueue = ResolveChain(value, activeQueue, out target, ref chained);
                                if (entryQueue != null)
                                {
                                    target = entryQueue.RootAtom;
                                }
                                else
                                {
                                    target = ExcludeNullOrReferenceAtom(target);
                                }
                                if (target == null)
                                {
                                    value = target = table.Lookup(key, out source, out name, out entryQueue);
                                    sourceKnown = true;
                                }
                                else if (entryQueue != null)
                                {
                                    source = entryQueue.Source;
                                    sourceKnown = true;
                                }
                                else
                                {
                                    source = entryWriter.Context;
                                }
                            }
                            break;
                    }
                    if (entry.Arguments != null)
                    {
                        for (int argument = 0; argument < entry.Arguments.Length; argument++)
                        {
                            IndexedNode indexed = entry.Arguments[argument] as IndexedNode;
                            if (indexed != null && indexed.TestSecondFlag(!check))
                            {
                                ApplyAnnotation(writer.Target, queue ?? parentQueue, indexed);
                                break;
                            }
                        }
                    }
                    if (check)
                    {
                        switch (resource.ValueType)
                        {
                            case PdfObjectKind.Pages:
                            case PdfObjectKind.Page:
                            case PdfObjectKind.Template:
                            case PdfObjectKind.NamedPage:
                                // A page node's resources are recorded on the state. That
                                // dictionary is marked active and inactive on the node's own
                                // queue, and inactive on the queue of the resolved resources, so
                                // names resolve against the right scope.
                                if (key == ManifestStrings.ResolveString(-42045604))
                                {
                                    if (!resolved)
                                    {
                                        entryQueue = ResolveChain(value, activeQueue, out target, ref chained);
                                        if (entryQueue != null)
                                        {
                                            target = entryQueue.RootAtom;
                                        }
                                        else
                                        {
                                            target = ExcludeNullOrReferenceAtom(target);
                                        }
                                        if (entryQueue != null)
                                        {
                                            source = entryQueue.Source;
                                            sourceKnown = true;
                                        }
                                        else
                                        {
                                            source = entryWriter.Context;
                                        }
                                    }
                                    if (!sourceKnown)
                                    {
                                        sourceKnown = true;
                                        name = ReadNamedDefinition(ref entryWriter, key);
                                    }
                                    entryWriter.Target.SetResource(source, name, target);
                                    if (queue != null || entryQueue != null)
                                    {
                                        Atom resources = !IsNullOrReferenceAtom(entryWriter.Target.GetResourceAtom()) ? entryWriter.Target.GetResourceAtom() : Context.GetAtom();
                                        if (queue != null)
                                        {
                                            queue.Prepare(true);
                                            queue.GetActiveSet().Add(resources);
                                            queue.GetInactiveSet().Add(resources);
                                        }
                                        if (entryQueue != null)
                                        {
                                            entryQueue.Prepare(true);
                                            entryQueue.GetInactiveSet().Add(resources);
                                        }
                                    }
                                }
                                break;
                            // For a Type 3 font, its resources become the mask consulted when
                            // glyph descriptions are recorded.
                            case PdfObjectKind.Type3Font:
                                if (key == ManifestStrings.ResolveString(-42045604))
                                {
                                    if (!resolved)
                                    {
                                        entryQueue = ResolveChain(value, activeQueue, out target, ref chained);
                                        if (entryQueue != null)
                                        {
                                            target = entryQueue.RootAtom;
                                        }
                                        else
                                        {
                                            target = ExcludeNullOrReferenceAtom(target);
                                        }
                                        if (entryQueue != null)
                                        {
                                            source = entryQueue.Source;
                                            sourceKnown = true;
                                        }
                                        else
                                        {
                                            source = entryWriter.Context;
                                        }
                                    }
                                    if (!sourceKnown)
                                    {
                                        sourceKnown = true;
                                        name = ReadNamedDefinition(ref entryWriter, key);
                                    }
                                    entryWriter.Target.SetMask(source, name, target);
                                }
                                break;
                        }
                        if (!ResolveField(true, new TraceContext(ref entryWriter, key), entry, value, queue, parentQueue, ref entryQueue, writer.Target, new ColorProfile2(dictionary, key, false), out fieldFlags))
                        {
                            if ((fieldFlags & AtomFlag.Fatal) != 0)
                            {
                                // Any cloned state is released before a fatal return, since the
                                // normal release path is skipped.
                                if (!ReferenceEquals(entryWriter.Target, baseWriter.Target))
                                {
                                    entryWriter.Target.ReleaseBounds();
                                }
                                return false;
                            }
                            valid = false;
                        }
                    }
                }
                // The clone shares the writer's node without a reference; only a node it made
                // itself is released here.
                if (!ReferenceEquals(entryWriter.Target, baseWriter.Target)
                    && !ReferenceEquals(entryWriter.Target.GetClipState(), baseWriter.Target.GetClipState()))
                {
                    entryWriter.Target.ReleaseBounds();
                }
            }
            if (resource.Primary != null || resource.Secondary != null)
            {
                // Undeclared keys are visited only when the dictionary holds more keys than the
                // declared entries that were present. Each key is then checked as a name against
                // the primary definition, and its value against the secondary one.
                if (dictionary.Count > matched)
                {
                    LookupTableNode keyTable = resource.Primary == null ? null : (LookupTableNode)resource.Primary.CreateStyle();
                    using (DictAtom.PairEnumerator pairs = dictionary.GetPairEnumerator())
                    {
                        while (pairs.MoveNext())
                        {
                            KeyValuePair<string, Atom> pair = pairs.Current;
                            bool known = false;
                            if (entries != null)
                            {
                                for (int index = 0; index < entries.Length; index++)
                                {
                                    if (entries[index].Key == pair.Key)
                                    {
                                        known = true;
                                        break;
                                    }
                                }
                            }
                            if (known)
                            {
                                continue;
                            }
                            if (keyTable != null)
                            {
                                link = new AtomLink(null, pair.Value);
                                ImageState keyState = writer.Target.Derive(keyTable, resource.Primary.Flags, in link, false);
                                if (!ValidateName(new AtomWriter<LookupTableNode>(keyTable, writer.Context, keyState, writer.GetFullKey(), ManifestStrings.ResolveString(-42269696) + pair.Key), token, null, pair.Key, null, queue ?? parentQueue))
                                {
                                    valid = false;
                                }
                                keyState.ReleaseBounds();
                            }
                            if (resource.Secondary != null)
                            {
                                OperationQueue valueQueue = null;
                                if (!ResolveField(true, new TraceContext(ref baseWriter, pair.Key), resource.Secondary, pair.Value, queue, parentQueue, ref valueQueue, writer.Target, new ColorProfile2(dictionary, pair.Key), out fieldFlags))
                                {
                                    if ((fieldFlags & AtomFlag.Fatal) != 0)
                                    {
                                        return false;
                                    }
                                    valid = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        // The type-specific font, CMap and embedded-file rules run only when the definition asks
        // for extra checks, and only after the generic checks are done.
        if ((resource.Mode & DefinitionKind.ExtraChecks) == 0)
        {
            return valid;
        }
        switch (resource.ValueType)
        {
            case PdfObjectKind.Type1Font:
            case PdfObjectKind.MMType1Font:
                if (!ValidateFileRule(ref writer, dictionary, queue))
                {
                    valid = false;
                }
                break;
            case PdfObjectKind.TrueTypeFont:
                if (!ValidateDirectoryRule(ref writer, dictionary, queue))
                {
                    valid = false;
                }
                break;
            case PdfObjectKind.Type3Font:
                if (!ValidatePortRange(ref writer, dictionary, queue))
                {
                    valid = false;
                }
                break;
            case PdfObjectKind.CMap:
                if (!ValidateProcessName(ref writer, dictionary, queue))
                {
                    valid = false;
                }
                break;
            case PdfObjectKind.Type0Font:
                if (!ValidateHostHeader(ref writer, dictionary))
                {
                    valid = false;
                }
                break;
            case PdfObjectKind.EmbeddedFile:
                if (!RegisterPathRule(ref writer, dictionary, queue))
                {
                    valid = false;
                }
                break;
        }
        return valid;
    }

    /// <summary>
    /// Decides whether a font uses a standard encoding, given either as a name or as a dictionary
    /// with a base encoding and no differences, or, for Type1, whether it names a standard font.
    /// </summary>
    private bool IsStandardFontDictionary(ref AtomWriter<FontResource> writer, DictAtom font)
    {
        Atom encoding = ResolveAtom(font[ManifestStrings.ResolveString(-42022160)], null);
        NameAtom name = encoding as NameAtom;
        if (name != null)
        {
            return IsStandardEncodingName(name.Text);
        }
        DictAtom encodingDictionary = encoding as DictAtom;
        if (encodingDictionary != null)
        {
            name = ResolveAtom(encodingDictionary[ManifestStrings.ResolveString(-42021494)], null) as NameAtom;
            if (name != null)
            {
                if (!IsStandardEncodingName(name.Text))
                {
                    return false;
                }
                ArrayAtom differences = ResolveAtom(encodingDictionary[ManifestStrings.ResolveString(-42021479)], null) as ArrayAtom;
                // A standard base encoding counts as standard only when there is no Differences
                // array, or when that array is empty.
                return differences == null || differences.Count <= 0;
            }
        }
        // A font without a standard encoding can still count as standard only if it is Type1 and
        // its base font name, once any subset prefix is stripped, is a standard font name.
        if (writer.Atom.ValueType != PdfObjectKind.Type1Font)
        {
            return false;
        }
        name = ResolveAtom(font[ManifestStrings.ResolveString(-42073311)], null) as NameAtom;
        return name != null && IsStandardFontName(ContentInterpreter.StripSubsetPrefix(name.Text));
    }

    /// <summary>
    /// Confirms that an embedded simple font supplies a glyph for every code from FirstChar to
    /// LastChar. Returns true whenever a needed entry is missing or of the wrong kind, and false
    /// only when a range bound is out of 0..255, the widths array is too short, or too few glyphs
    /// are found.
    /// </summary>
    private bool ValidateCidMapping(ref AtomWriter<FontResource> writer, DictAtom font, OperationQueue queue, DictAtom descriptor)
    {
        ZoomAdjuster adjuster = new ZoomAdjuster();
        adjuster.owner = this;
        bool chained = false;
        Atom fontFile;
        OperationQueue fileQueue;
        PdfObjectKind kind = writer.Atom.ValueType;
        if (kind == PdfObjectKind.Type1Font || kind == PdfObjectKind.MMType1Font)
        {
            fileQueue = ResolveChain(descriptor[ManifestStrings.ResolveString(-42024701)], null, out fontFile, ref chained);
        }
        else if (kind == PdfObjectKind.TrueTypeFont)
        {
            fileQueue = ResolveChain(descriptor[ManifestStrings.ResolveString(-42024571)], null, out fontFile, ref chained);
        }
        else
        {
            // Only Type1, MMType1 and TrueType fonts have their glyph coverage checked; every
            // other kind passes.
            return true;
        }
        if (fileQueue == null)
        {
            // A font file entry that resolves to a direct, non-null value still counts as present,
            // so the fallback key is not tried and the check passes.
            if (!IsNullOrReferenceAtom(fontFile))
            {
                return true;
            }
            // Resets the chain flag so the fallback lookup does not inherit state from the first,
            // failed lookup.
            chained = false;
            fileQueue = ResolveChain(descriptor[ManifestStrings.ResolveString(-42024555)], null, out fontFile, ref chained);
            if (fileQueue == null)
            {
                return true;
            }
        }
        // Glyphs can only be counted inside an embedded stream; any other kind of source skips the
        // check.
        if (!(fileQueue.Source is StreamObject))
        {
            return true;
        }
        adjuster.itemList = ResolveAtom(font[ManifestStrings.ResolveString(-42031339)], null) as ArrayAtom;
        int count = adjuster.itemList == null ? 0 : adjuster.itemList.Count;
        // With an empty or missing widths array no widths are declared, so coverage is not
        // checked.
        if (count <= 0)
        {
            return true;
        }
        NumberAtom number = ResolveAtom(font[ManifestStrings.ResolveString(-42031350)], null) as NumberAtom;
        if (number == null)
        {
            return true;
        }
        adjuster.charOffset = number.IntValue;
        // The first code must also fall in 0..255; a value outside that range fails, while a
        // missing entry passes.
        if (adjuster.charOffset < 0 || adjuster.charOffset >= 256)
        {
            return false;
        }
        number = ResolveAtom(font[ManifestStrings.ResolveString(-42031334)], null) as NumberAtom;
        if (number == null)
        {
            return true;
        }
        int lastChar = number.IntValue;
        // Simple font codes are single bytes; a last code outside 0..255 fails the font, while a
        // missing one ends the check as passed.
        if (lastChar < 0 || lastChar >= 256)
        {
            return false;
        }
        // An inverted range declares no codes, so there is nothing to check and the font passes.
        if (adjuster.charOffset > lastChar)
        {
            return true;
        }
        // The widths array must hold one entry per code from FirstChar to LastChar inclusive; with
        // FirstChar 32 and LastChar 126 that is 95 entries, so a shorter array fails before any
        // glyphs are counted.
        if (count < lastChar - adjuster.charOffset + 1)
        {
            return false;
        }
        AtomReference reference = queue == null ? new AtomReference(font, writer.Context.ObjectId, ReadDefinitionName(ref writer)) : new AtomReference(queue.Source);
        // The scale factor is the byte size of an int, which is 4.
        adjuster.scaleFactor = Marshal.SizeOf(typeof(int));
        int expected = lastChar - adjuster.charOffset + 1;
        adjuster.allowedString = DocumentSource.nativeDocument.GetStringAttribute(reference.GetIndex(), ManifestStrings.ResolveString(-42269665), Context.graphicsState);
        // Keeps DocumentSource reachable until the catalog read returns, so it is not collected
        // while that call is still in progress.
        GC.KeepAlive(DocumentSource);
        // The last character of the stored string acts as a flag: when its low bit is set, the
        // characters before it form the allowed set; otherwise, or when the string is empty, no
        // set is built and allowedCharacters stays null.
        adjuster.allowedCharacters = string.IsNullOrEmpty(adjuster.allowedString) || (adjuster.allowedString[adjuster.allowedString.Length - 1] & 1) == 0
            ? null
            : new HashSet<char>(adjuster.allowedString.Take(adjuster.allowedString.Length - 1));
        // Glyphs are counted only over FirstChar..LastChar; success needs at least one glyph per
        // declared code, so with FirstChar 32 and LastChar 126 the count must reach 95.
        int found = reader.GetDocumentContext().CountGlyphs(reader.GetFontSet(), reference.GetKeyBytes(), reference.GetSource(), reference.GetAtom(), 1, new uint[] { (uint)adjuster.charOffset, (uint)lastChar }, 1, new NativeCallback(adjuster.AdjustZoom));
        return found >= expected;
    }
}
