/*
 * Checks one field value of a PDF object against a rule builder and reports what does not conform.
 * ResolveField follows the value to its target and lets the builder pick an applied builder and
 * pending builders. Their action arguments (ApplyActions, MatchesAction, ApplyAnnotation) switch
 * annotations on. Their value rules (ApplyValueRules, then ClassifyAtom, ClassifyNode and
 * ClassifyDef) fold descriptor owner bits into AtomFlag and ResultFlags. Those results go to
 * CheckRequiredGroup and CheckFlagConstraints, either at once or deferred until the clip state is
 * released. A derived ImageState is then enqueued or validated. Shared state includes the
 * annotations array, lineOffsets, inCycle, the reused Context.pendingItems list and the
 * per-condition samples kept in the session's clip state.
 */
using WebAlvetor.IG.Atoms;

internal sealed partial class ActionResolver : PdfLexerBase
{
        /// <summary>
        /// Returns true at once when any value rule yields Stop. Returns false when the builder
        /// finds no applied builder. Otherwise returns false when any rule gave Skip or a
        /// constraint or validation check failed. The flags out value starts from the builder's
        /// flags and gathers bits from pending and applied builders, so callers see the combined
        /// set.
        /// </summary>
        private bool ResolveField(bool lenient, TraceContext trace, ExpressionBuilder3 builder, Atom atom,
            OperationQueue primaryQueue, OperationQueue fallbackQueue, ref OperationQueue queue,
            ImageState state, ColorProfile2 profile, out AtomFlag flags)
        {
            // Assigned first so every early return still hands back a defined value; later steps
            // OR more bits into it, and ClassifyDef may also clear Missing.
            flags = builder.Flags;
            Atom target = null;
            bool chained = false;

            // In lenient mode the null test is made with default flags rather than the builder's
            // own flags, so the builder's bits play no part in deciding whether to follow the
            // chain.
            if (!IsNullOrNullAtom(atom, lenient ? default(AtomFlag) : flags))
            {
                // The primary queue is used when present, else the fallback. When a queue comes
                // back, its root atom replaces whatever target ResolveChain reported, and chained
                // is later passed on to EnqueuePending.
                queue = ResolveChain(atom, primaryQueue ?? fallbackQueue, out target, ref chained);
                if (queue != null)
                {
                    target = queue.RootAtom;
                }
            }

            // The clip state may be null here. Branches that must store something call
            // EnsureClipState instead of assuming it exists.
            var clip = trace.GetSession().GetClipState();
            bool succeeded = true;
            System.Collections.Generic.List<NumberedNode> defs = null;

            // Without a concrete target, only the builder's own rules run, with a null atom:
            // ClassifyAtom then sees kind Unknown, and Ranged and Compared conditions record NaN
            // rather than a number.
            if (IsNullOrReferenceAtom(target, lenient ? default(AtomFlag) : flags))
            {
                // Stop means some rule decided the field is out of scope, so the method returns
                // true with no report; Skip or SkipDeferred marks failure but the checks still go
                // on.
                var ruleResult = ApplyValueRules(ref trace, builder, null, ref flags, ref defs);
                var ruleOutcome = ruleResult & ResultFlags.OutcomeMask;
                switch (ruleOutcome)
                {
                    case ResultFlags.Stop:
                        return true;
                    case ResultFlags.Skip:
                    case ResultFlags.SkipDeferred:
                        succeeded = false;
                        break;
                }
                // Deferred outcomes postpone the required-group check: a ChildResolver carrying
                // the flags and definitions gathered so far runs when the clip state is released,
                // and the clip state is created if needed so the handler has somewhere to live.
                if (ruleOutcome is ResultFlags.Deferred or ResultFlags.SkipDeferred)
                {
                    (clip ?? trace.GetSession().EnsureClipState()).AddReleased(new ReferencedNode.ReleasedHandler(
                        new ChildResolver(this, ref trace, builder, flags, defs).Run));
                }
                else if (!CheckRequiredGroup(ref trace, builder, flags, defs))
                {
                    succeeded = false;
                }
                return succeeded;
            }
            // The renderer starts as the builder's own; pending and applied builders may replace
            // it with a newer one before the bounds match at the end.
            var renderer = builder.CreateRenderer();
            var startAtom = clip?.StartAtom;
            var context = CreateContext(state);

            ResultFlags combined = 0;
            // A reused list owned by the context; it is cleared here before Apply fills it.
            var pending = Context.pendingItems;
            pending.Clear();

            var pair = default(ExpressionBuilder3.StatePair);
            // Apply returns the builder to use for this target, which may be the builder itself or
            // null when none fits, and fills pending with extra builders and pair with state later
            // used by ResolveTarget and the derived branch.
            var applied = builder.Apply(context, queue?.Source,
                target, startAtom, pending, ref pair);

            if (applied != null)
            {
                // Actions run in a fixed order: the original builder first, then pending builders,
                // then the applied one. An annotation switched on early can satisfy a later group
                // test in MatchesAction.
                if (pending.Count > 0)
                {
                    ApplyActions(ref trace, builder, target, queue, primaryQueue ?? fallbackQueue);

                    // The test index > 0 comes before the decrement, so with three pending items
                    // this visits indices 1 and 0, and with one item it visits none.
                    for (var index = pending.Count - 1; index > 0;)
                    {
                        index--;
                        // The renderer is replaced only when the candidate is newer under the
                        // current colour space context, so after the loop it holds the newest one
                        // seen.
                        if (pending[index].CreateRenderer().IsNewerThan(ColorSpaceContext, renderer))
                        {
                            renderer = pending[index].CreateRenderer();
                        }

                        flags |= pending[index].Flags;
                        ApplyActions(ref trace, pending[index], target, queue, primaryQueue ?? fallbackQueue);
                    }

                    if (applied.CreateRenderer().IsNewerThan(ColorSpaceContext, renderer))
                    {
                        renderer = applied.CreateRenderer();
                    }

                    flags |= applied.Flags;
                }

                // Runs whether or not there were pending builders, so the applied builder's
                // actions always follow the others.
                ApplyActions(ref trace, applied, target, queue, primaryQueue ?? fallbackQueue);

                // Value rules run in a fixed order: the builder, then pending builders last to
                // first, then the applied builder if it is a different object. A Stop from any of
                // them ends the method with true and skips the remaining checks.
                var result = ApplyValueRules(ref trace, builder, target, ref flags, ref defs);
                switch (result & ResultFlags.OutcomeMask)
                {
                    case ResultFlags.Stop:
                        return true;
                    case ResultFlags.Skip:
                    case ResultFlags.SkipDeferred:
                        succeeded = false;
                        break;
                }
                combined |= result;

                // The increment clause ORs each pending result into combined after its body runs,
                // so with two pending items results from index 1 and then 0 are both merged.
                for (var index = pending.Count; index > 0; combined |= result)
                {
                    index--;
                    result = ApplyValueRules(ref trace, pending[index], target, ref flags, ref defs);
                    switch (result & ResultFlags.OutcomeMask)
                    {
                        case ResultFlags.Stop:
                            return true;
                        case ResultFlags.Skip:
                        case ResultFlags.SkipDeferred:
                            succeeded = false;
                            break;
                    }
                }

                // Skipped when Apply returned the builder itself, so the same rules are not
                // classified twice and their samples are not stored twice.
                if (!ReferenceEquals(applied, builder))
                {
                    result = ApplyValueRules(ref trace, applied, target, ref flags, ref defs);
                    switch (result & ResultFlags.OutcomeMask)
                    {
                        case ResultFlags.Stop:
                            return true;
                        case ResultFlags.Skip:
                        case ResultFlags.SkipDeferred:
                            succeeded = false;
                            break;
                    }
                    combined |= result;
                }
            }

            // The chosen renderer is bound to the trace only when it matches the current bounds of
            // the colour space context and graphics state.
            if (ColorSpaceBase2.MatchesBounds(in renderer, ColorSpaceContext, GraphicsState))
            {
                trace.Bind(this, renderer);
            }

            ColorSpaceBase2 resolved = null;
            // When there is no queue the target is resolved here, so a referenced font can add
            // RequiresReference before CheckFlagConstraints tests that the original atom is a
            // ReferenceAtom2.
            if (applied != null && queue == null)
            {
                resolved = ResolveTarget(pair, applied, context, null, target,
                    startAtom);
                if (resolved is FontResource font && (font.Mode & DefinitionKind.Referenced) != 0)
                    flags |= AtomFlag.RequiresReference;
            }

            // Uses the merged result of every rule set. Deferred outcomes register a FieldResolver
            // that repeats the constraint check over the stored range when the clip state is
            // released.
            var finalOutcome = combined & ResultFlags.OutcomeMask;
            if (finalOutcome is ResultFlags.Deferred or ResultFlags.SkipDeferred)
            {
                (clip ?? trace.GetSession().EnsureClipState()).AddReleased(new ReferencedNode.ReleasedHandler(
                    new FieldResolver(this, ref trace, builder, atom, target, queue, flags, combined, defs).RunWithRange));
            }
            else if (!CheckFlagConstraints(ref trace, flags, combined, defs, atom, target, queue))
            {
                succeeded = false;
            }

            // Reached only after the constraint check, so its messages come first. The report
            // names the style unless none resolves or it is a device space, and the method returns
            // false whatever succeeded held.
            if (applied is null)
            {
                var derived = builder as DerivedStyleNode;

                resolved = derived is null
                    ? builder.CreateStyle()
                    : FormulaBuilder.Find(derived.CreateLayout());
                trace.WriteEntry(this, OperatorToken.GetDefault(),
                    resolved is null || resolved.IsDeviceSpace()
                        ? ManifestStrings.ResolveString(-42269081)
                        : FormatMessage(ManifestStrings.ResolveString(-42269168), new object[] { resolved.Name }));
                return false;
            }

            // For a transformed field the target must be the key of the state's transform table.
            // Each object-id part of the message is left empty when its queue or table target is
            // missing, and ids use the invariant number format.
            if ((flags & AtomFlag.Transformed) != 0)
            {
                var table = state.GetTransform();
                if (table != null && !Atom.AreEqual(table.Key, target))
                {
                    trace.WriteEntry(this, OperatorToken.GetDefault(),
                        FormatMessage(ManifestStrings.ResolveString(-42263771), new object[]
                        {
                            queue == null
                                ? string.Empty
                                : ManifestStrings.ResolveString(-42263698) +
                                  queue.Source.ObjectId.ToString(GetInvariantNumberFormat()) +
                                  ManifestStrings.ResolveString(-42041671),
                            table.Target == null
                                ? string.Empty
                                : ManifestStrings.ResolveString(-42056028) +
                                  table.Target.ObjectId.ToString(GetInvariantNumberFormat())
                        }));
                    succeeded = false;
                }
            }
            else
            {
                // A derived builder with a queue is not validated now: its state is derived from
                // pair.Primary, or from the layout lookup when that is null, then queued with the
                // current layer index for later processing.
                var derived = applied as DerivedStyleNode;
                AtomLink link;
                if (derived != null && queue != null)
                {
                    var session = trace.GetSession();
                    var space = pair.Primary ?? FormulaBuilder.Find(derived.CreateLayout());
                    var derivedFlags = derived.Flags;
                    link = new AtomLink(queue.Source, target);
                    var derivedState = session.Derive(space, derivedFlags, in link, true);
                    derivedState.SetLayerIndex(trace.GetSession().GetLayerIndex());
                    queue.Enqueue(derivedState);
                    EnqueuePending(queue, chained);
                }
                else
                {
                    // Resolution is done here only if the queue-less branch above did not already
                    // do it; with no resolved space nothing can be validated and the method
                    // returns the result so far.
                    if (resolved is null)
                    {
                        resolved = ResolveTarget(pair, applied, context, queue?.Source, target,
                            startAtom);

                        if (resolved is null)
                        {
                            return succeeded;
                        }
                    }

                    NumberedNode primary = null;
                    // The first Primary definition gives the operand location used by
                    // ValidateOperands; it is searched only when some rule reported HasOperand.
                    if ((combined & ResultFlags.HasOperand) != 0 && defs != null)
                    {
                        for (var index = 0; index < defs.Count; index++)
                        {
                            if ((defs[index].Owner & DescriptorFlags.Primary) != 0)
                            {
                                primary = defs[index];
                                break;
                            }
                        }
                    }

                    var session = trace.GetSession();
                    link = new AtomLink(queue?.Source, target);
                    var derivedState = session.Derive(resolved, applied.Flags, in link, derived != null);
                    derivedState.SetLayerIndex(trace.GetSession().GetLayerIndex());
                    // Only a top-level field with no queue carries the caller's colour profile
                    // into the derived state.
                    if (queue == null)
                        derivedState.SetColorProfile(ref profile);

                    // Queued values are tied to their source object. A top-level value instead
                    // uses the trace channel, normalized key and category, so reports can still
                    // name where it came from.
                    var handle = queue != null
                        ? new StateHandle(resolved, queue.Source, derivedState)
                        : new StateHandle(resolved, trace.GetChannel(), derivedState, trace.GetNormalizedKey(), trace.Category);
                    var operand = primary as TypedOperand;
                    if (!ValidateOperands(handle, operand == null ? OperatorToken.GetDefault() : operand.operand,
                            target, queue, primaryQueue ?? fallbackQueue))
                        succeeded = false;
                    // Bounds are released after validation, so the derived state keeps its bounds
                    // only while ValidateOperands runs.
                    derivedState.ReleaseBounds();
                }
            }

            return succeeded;
        }

        /// <summary>
        /// Reports a required value that is missing. It acts only when Missing is set and Error is
        /// not; for example flags Missing|Error return true with no message, since
        /// CheckFlagConstraints reports that case. It returns false only after recording a message.
        /// </summary>
        private bool CheckRequiredGroup(ref TraceContext trace, ExpressionBuilder3 builder, AtomFlag flags,
            System.Collections.Generic.List<NumberedNode> defs)
        {
            if ((flags & (AtomFlag.Missing | AtomFlag.Error)) == AtomFlag.Missing)
            {
                NumberedNode found = null;
                FlaggedBase annotation = null;

                if (defs != null)
                {
                    NumberedNode fallback = null;
                    FlaggedBase fallbackAnnotation = null;

                    // The first MarkWhenSet definition wins. Failing that, the first Primary one
                    // is used, and each carries the annotation stored at its index.
                    for (var index = 0; index < defs.Count; index++)
                    {
                        var owner = defs[index].Owner;
                        if ((owner & DescriptorFlags.MarkWhenSet) != 0)
                        {
                            found = defs[index];
                            annotation = GetAnnotationAt(trace.GetSession(), found.Index);
                            break;
                        }

                        if (fallback is null && (owner & DescriptorFlags.Primary) != 0)
                        {
                            fallback = defs[index];
                            fallbackAnnotation = GetAnnotationAt(trace.GetSession(), fallback.Index);
                        }
                    }

                    if (found == null)
                    {
                        found = fallback;
                        annotation = fallbackAnnotation;
                    }
                }

                // The style comes from CreateStyle, or from the layout lookup when the builder has
                // a non-zero layout; its raw value, if any, is added to the message after the
                // category.
                ColorSpaceBase2 space = builder.CreateStyle() ?? (builder.CreateLayout() == 0
                    ? null
                    : FormulaBuilder.Find(builder.CreateLayout()));
                var rawValue = space is null ? null : space.GetRawValue();
                var message = rawValue is null
                    ? FormatMessage(ManifestStrings.ResolveString(-42269538), new object[] { trace.Category })
                    : FormatMessage(ManifestStrings.ResolveString(-42263693), new object[] { trace.Category, rawValue });
                // An annotation label, when present, is appended between two fixed resolved
                // strings, the same pattern used for every label in this file.
                if (annotation != null && annotation.GetLabel() != null)
                    message = message + ManifestStrings.ResolveString(-42263637) + annotation.GetLabel() +
                              ManifestStrings.ResolveString(-42041671);
                var operand = found as TypedOperand;
                // Typed operands give their own operator token as the report position; other
                // definitions fall back to the default token.
                trace.Record(this, operand == null ? OperatorToken.GetDefault() : operand.operand,
                    message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports descriptor errors and checks the reference rules. Messages written for
        /// ErrorWhenSet or ReportWhenSet definitions do not change the return value; only the
        /// RequiresReference and ForbidsReference tests return false.
        /// </summary>
        private bool CheckFlagConstraints(ref TraceContext trace, AtomFlag flags, ResultFlags result,
            System.Collections.Generic.List<NumberedNode> defs, Atom atom, Atom target, OperationQueue queue)
        {
            if ((flags & AtomFlag.Error) != 0 ||
                (result & ResultFlags.Error) != 0)
            {
                bool reported = false;
                bool conflicted = false;
                if (defs != null)
                {
                    // At most one error message and one conflict message are written per call; the
                    // loop stops once both have been written.
                    for (var index = 0; index < defs.Count && (!reported || !conflicted); index++)
                    {
                        var def = defs[index];
                        var owner = def.Owner;
                        if (!reported && (owner & DescriptorFlags.ErrorWhenSet) != 0)
                        {
                            string value = null;
                            // The offending value is quoted only when Missing is also set and a
                            // concrete target exists. Names show their text, strings are wrapped
                            // on both sides in the same resolved string, and other atoms use
                            // ToString.
                            if ((flags & AtomFlag.Missing) == AtomFlag.Missing && !IsNullOrReferenceAtom(target))
                            {
                                if (target is NameAtom name)
                                    value = name.Text;
                                else if (target is StringAtom text)
                                    value = ManifestStrings.ResolveString(-42054799) + text.Text +
                                            ManifestStrings.ResolveString(-42054799);
                                else
                                    value = target.ToString();
                            }

                            var message = value is null
                                ? FormatMessage(ManifestStrings.ResolveString(-42263651), new object[] { trace.Category })
                                : FormatMessage(ManifestStrings.ResolveString(-42263648), new object[] { trace.Category, value });
                            var annotation = GetAnnotationAt(trace.GetSession(), def.Index);
                            if (annotation != null && annotation.GetLabel() != null)
                                message = message + ManifestStrings.ResolveString(-42263637) + annotation.GetLabel() +
                                          ManifestStrings.ResolveString(-42041671);
                            var operand = def as TypedOperand;
                            trace.Record(this, operand == null ? OperatorToken.GetDefault() : operand.operand, message);

                            reported = true;
                        }

                        if (!conflicted && (owner & DescriptorFlags.ReportWhenSet) != 0 && queue is not null)
                        {
                            // Definitions with ReportWhenSet are cast to ExtendedContext, so they
                            // must be of that type here or the cast throws.
                            var extended = (ExtendedContext)def;
                            var depth = extended.depth;

                            // lineOffsets is an instance field that persists across calls and
                            // grows to depth + 1 slots. Zero marks an unclaimed depth: the first
                            // queue's object id claims it, and a later, different id at that depth
                            // is reported. For example, ids 12 and then 15 at depth 2 give one
                            // conflict entry.
                            if (lineOffsets is null || lineOffsets.Length <= depth)
                                System.Array.Resize(ref lineOffsets, depth + 1);
                            if (lineOffsets[depth] == 0)
                            {
                                lineOffsets[depth] = queue.Source.ObjectId;
                            }
                            else if (lineOffsets[depth] != queue.Source.ObjectId)
                            {
                                var message = ManifestStrings.ResolveString(-42263578);
                                var annotation = GetAnnotationAt(trace.GetSession(), def.Index);
                                if (annotation != null && annotation.GetLabel() != null)
                                    message = message + ManifestStrings.ResolveString(-42263637) + annotation.GetLabel() +
                                              ManifestStrings.ResolveString(-42041671);

                                trace.WriteEntry(this, extended.operand, message);
                                conflicted = true;
                            }
                        }
                    }
                }

                // The generic message covers an Error flag that no ErrorWhenSet definition
                // explained; an error seen only in the result bits adds nothing here.
                if ((flags & AtomFlag.Error) != 0 && !reported)
                {
                    trace.Record(this, OperatorToken.GetDefault(),
                        FormatMessage(ManifestStrings.ResolveString(-42263651), new object[] { trace.Category }));
                }
            }

            // RequiresReference may come from the builder, its pending or applied builders, or a
            // referenced font found in ResolveField; the original atom must then be a reference.
            // ForbidsReference is the reverse rule.
            if ((flags & AtomFlag.RequiresReference) != 0 && !(atom is ReferenceAtom2))
            {
                trace.WriteEntry(this, OperatorToken.GetDefault(),
                    ManifestStrings.ResolveString(-42263616));
                return false;
            }

            if ((flags & AtomFlag.ForbidsReference) != 0 && atom is ReferenceAtom2)
            {
                trace.WriteEntry(this, OperatorToken.GetDefault(),
                    ManifestStrings.ResolveString(-42264539));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each action argument that is not yet enabled and whose match test passes is applied.
        /// Arguments are handled in array order, so one applied earlier counts as enabled in later
        /// group tests.
        /// </summary>
        private void ApplyActions(ref TraceContext trace, ExpressionBuilder3 builder, Atom atom, OperationQueue queue,
            OperationQueue fallbackQueue)
        {
            var arguments = builder.Arguments;
            if (arguments is null)
                return;
            for (var index = 0;
                 index < arguments.Length;
                 index++)
            {
                var argument = arguments[index];
                if (IsAnnotationEnabled(trace.GetSession(), argument) ||
                    !MatchesAction(ref trace, builder, atom, queue, fallbackQueue, argument))
                    continue;
                ApplyAnnotation(trace.GetSession(), queue, argument);
            }
        }

        private bool MatchesAction(ref TraceContext trace, ExpressionBuilder3 builder, Atom atom, OperationQueue queue,
            OperationQueue fallbackQueue, FlaggedBase node)
        {
            // Every outcome passes through node.TestSecondFlag before it is returned, so the node
            // decides how a raw match maps to the final answer.
            switch (node.CreateNode())
            {
                case ActionKind2.Group:
                    // A group matches when each child is already enabled or matches by recursion;
                    // the first child that fails ends the test.
                    var items = ((ChildGroup) node).Children;
                    for (var index = 0; index < items.Length; index++)
                    {
                        if (!IsAnnotationEnabled(trace.GetSession(), items[index]) &&
                            !MatchesAction(ref trace, builder, atom, queue, fallbackQueue, items[index]))
                        {
                            return node.TestSecondFlag(false);
                        }
                    }

                    return node.TestSecondFlag(true);
                case ActionKind2.Offset:
                    var offset = (LayoutOffset) node;
                    // Offset nodes depend on whether their level is enabled, looked up through the
                    // annotation array or through the mode and layer checks.
                    return node.TestSecondFlag(IsEnabledAt(trace.GetSession(), offset.IsRequired, offset.Level));
                case ActionKind2.Always:
                    return node.TestSecondFlag(true);
                case ActionKind2.Label:
                    // Only name and string atoms carry text, so a label never matches any other
                    // atom kind.
                    var text = atom is NameAtom nameAtom ? nameAtom.Text : atom is StringAtom stringAtom ? stringAtom.Text : null;
                    return node.TestSecondFlag(text is not null &&
                                               text == ((NamedEntry) node).Label);
                case ActionKind2.Scale:
                    // Uses exact double equality, so 0.5 matches a scale of 0.5 but 0.50000001
                    // does not.
                    return node.TestSecondFlag(atom is NumberAtom scaled &&
                                               scaled.RealValue == ((ScaledNumericNode) node).Scale);
                case ActionKind2.Mask:
                    // Tests a bit overlap: IntValue 6 with Index 4 gives 4, a match, while
                    // IntValue 3 with Index 4 gives 0, no match.
                    return node.TestSecondFlag(atom is NumberAtom masked &&
                                               (masked.IntValue & ((IndexedAtom) node).Index) != 0);
                case ActionKind2.Extent:
                {
                    // Matches an array whose element 0 equals element 2, or, with at least four
                    // elements, whose element 1 equals element 3. For example [0 0 10 0] fails the
                    // first pair but matches on 0 = 0. Non-numeric entries leave entry null and
                    // skip that pair.
                    var first = 0d;
                    var array = atom as ArrayAtom;
                    var count = array?.Count ?? 0;
                    NumberAtom entry;
                    if (count >= 3)
                    {
                        entry = ResolveAtom(array[0], null) as NumberAtom;
                        if (entry != null)
                        {
                            first = entry.RealValue;
                            entry = ResolveAtom(array[2], null) as NumberAtom;
                        }

                        if (entry is not null && first == entry.RealValue)
                            return node.TestSecondFlag(true);
                    }

                    if (count >= 4)
                    {
                        entry = ResolveAtom(array[1], null) as NumberAtom;
                        if (entry != null)
                        {
                            first = entry.RealValue;
                            entry = ResolveAtom(array[3], null) as NumberAtom;
                        }

                        if (entry is not null && first == entry.RealValue)
                            return node.TestSecondFlag(true);
                    }

                    return node.TestSecondFlag(false);
                }
                case ActionKind2.Widget:
                    // CheckWidgetAction applies TestSecondFlag itself, except on its early Stop
                    // path.
                    return CheckWidgetAction(trace.GetSession(), trace.GetChannel(), atom, queue, fallbackQueue, (LabeledNode) node);
                case ActionKind2.Never:
                default:
                    return node.TestSecondFlag(false);
            }
        }

        /// <summary>
        /// Tests whether an atom fits a widget action. Any Stop from the builder's comparer
        /// conditions rejects it with a raw false. A non-derived builder decides by validating the
        /// atom against its own style, and a derived builder must be one of three widget annotation
        /// kinds and pass the dictionary test.
        /// </summary>
        private bool CheckWidgetAction(ImageState state, IndirectObject channel, Atom atom, OperationQueue queue,
            OperationQueue fallbackQueue, LabeledNode node)
        {
            if (node.Builder.Conditions is not null)
            {
                // The atom kind is read once for all conditions; a null atom is treated as
                // Unknown.
                var kind = atom == null ? AtomFlags.Unknown : atom.Descriptor.GetAtomValue();
                System.GC.KeepAlive(atom);
                string stateName = null;
                for (var index = 0;
                     index < node.Builder.Conditions.Length;
                     index++)
                {
                    if (node.Builder.Conditions[index] is not ComparerBase comparer)
                        continue;
                    // Flags are local to each condition and are thrown away; only a Stop outcome
                    // matters here.
                    AtomFlag flags = 0;
                    if ((ClassifyAtom(state, comparer, atom, kind,
                            ref stateName, ref flags,
                            out _) & ResultFlags.OutcomeMask) ==
                        ResultFlags.Stop)
                    {
                        return false;
                    }
                }
            }

            if (node.Builder is not DerivedStyleNode derived)
            {
                // inCycle is set while the nested validation runs and then restored to its
                // previous value, so nested calls see it set and the caller's value comes back
                // afterwards.
                var wasInCycle = inCycle;
                inCycle = true;
                var style = node.Builder.CreateStyle();
                var link = AtomLink.ForAtom(atom, queue);
                var derivedState = new ImageState(style, in link);
                var valid = ValidateOperands(
                    new StateHandle(node.Builder.CreateStyle(),
                        queue is null ? channel : queue.Source, derivedState),
                    OperatorToken.GetDefault(), atom, queue, fallbackQueue);
                derivedState.ReleaseBounds();
                inCycle = wasInCycle;
                return node.TestSecondFlag(valid);
            }

            // Derived builders count only for the three field widget annotation kinds; any other
            // layout gives a negative answer without looking at the atom.
            if (derived.CreateLayout() is not (PdfObjectKind.FieldWidgetAnnot or
                PdfObjectKind.PdfAStatelessFieldWidgetAnnot or
                PdfObjectKind.PdfAStatefulFieldWidgetAnnot))
            {
                return node.TestSecondFlag(false);
            }

            var matched = false;
            // Only dictionaries can match. If the first key resolves to a name, that name alone
            // decides; the second key is consulted only when the first is absent or not a name.
            if (atom is DictAtom dictionary)
            {
                var fieldType = ResolveAtom(dictionary[ManifestStrings.ResolveString(-42070989)], null) as NameAtom;
                if (fieldType != null)
                {
                    if (fieldType.Text == ManifestStrings.ResolveString(-42021142))
                        matched = true;
                }
                else
                {
                    fieldType = ResolveAtom(dictionary[ManifestStrings.ResolveString(-42045466)], null) as NameAtom;
                    if (fieldType != null && fieldType.Text == ManifestStrings.ResolveString(-42070802))
                        matched = true;
                }
            }

            return node.TestSecondFlag(matched);
        }

        /// <summary>
        /// Annotations live in a five-slot array created on first use, so annotation.Index must lie
        /// between 0 and 4. A second annotation with the same index replaces the first, and the
        /// queue is marked only for kinds it accepts.
        /// </summary>
        internal void SetAnnotationAt(OperationQueue queue, FlaggedBase annotation)
        {
            if (annotations is null)
                annotations = new FlaggedBase[5];

            var index = annotation.Index;
            annotations[index] = annotation;

            if (queue is not null)
            {
                if (OperationQueue.IsValidKind(annotation))
                    queue.MarkKind(annotation);
            }
        }

        /// <summary>
        /// The first flag selects the resolver-wide annotation array; otherwise the annotation goes
        /// into a slot of the session's clip state.
        /// </summary>
        private void ApplyAnnotation(ImageState state, OperationQueue queue, FlaggedBase annotation)
        {
            if(annotation.HasFirstFlag())
                SetAnnotationAt(queue, annotation);
            else
                state.GetClipState().SetSlot(annotation);
        }

        #region Boolean value tests

        /// <summary>
        /// Indexes -2 to -7 are reserved for fixed mode tests, and every other index is a layer
        /// lookup on the state. Index -4 uses IsFlagFive, so it holds when either the unrecognized
        /// or the hidden test holds.
        /// </summary>
        private bool IsActionEnabled(ImageState state, int index)
        {
            switch (index)
            {
                case -2: return IsFlagTwo();
                case -3: return IsFlagThree();
                case -4: return IsFlagFive();
                case -5: return IsPrimaryMode();
                case -6: return IsSecondaryMode();
                case -7: return IsFlagSeven();
                default: return state.HasLayer(index);
            }
        }

        /// <summary>
        /// Returns false for every index until the first annotation is stored.
        /// </summary>
        private bool HasAnnotation(int index) => (annotations is not null && annotations[index] is not null);

        private bool IsAnnotationEnabled(ImageState state, FlaggedBase annotation)
            => IsEnabledAt(state, annotation.HasFirstFlag(), annotation.Index);

        /// <summary>
        /// Indirect entries are looked up in the annotation array; direct ones go through
        /// IsActionEnabled, except that int.MaxValue is never enabled.
        /// </summary>
        private bool IsEnabledAt(ImageState state, bool indirect, int index)
            => !indirect ? index != int.MaxValue && IsActionEnabled(state, index) : HasAnnotation(index);

        /// <summary>
        /// Root definitions normally test for a stored annotation. Index int.MaxValue - 1 instead
        /// counts as enabled when the slot's version needs no upgrade under the current context.
        /// Non-root definitions use the mode and layer checks.
        /// </summary>
        private bool IsDefEnabled(ImageState state, NumberedNode def)
            => def.IsRoot
                ? def.Index != int.MaxValue - 1
                    ? HasAnnotation(def.Index)
                    : !((ResolvedSlot) def).Version.NeedsUpgrade(ColorSpaceContext, GraphicsState)
                : IsActionEnabled(state, def.Index);

        #endregion

        /// <summary>
        /// The reserved mode indexes have no annotation behind them, so null is returned for them
        /// instead of querying the state's layers.
        /// </summary>
        private FlaggedBase GetAnnotationAt(ImageState state, int index) => index is >= -7 and <= -2 ? null : state.GetLayer(index);

        /// <summary>
        /// Applies a builder's conditions to one atom and returns the OR of their outcome bits. A
        /// Stop from any comparer returns Stop alone, dropping bits gathered earlier. Definitions
        /// that need reporting are appended to defs, which is created on demand and shared with the
        /// caller.
        /// </summary>
        private ResultFlags ApplyValueRules(ref TraceContext trace, ExpressionBuilder3 builder, Atom atom, ref AtomFlag flags,
            ref System.Collections.Generic.List<NumberedNode> defs)
        {
            var conditions = builder.Conditions;
            if (conditions is null)
                return 0;

            ReferencedNode clip = trace.GetSession().GetClipState();
            ResultFlags result = 0;
            var kind = AtomFlags.Unknown;
            var stateName = null as string;

            for (int index = 0; index < conditions.Length; index++)
            {
                FlagBase condition = conditions[index];
                var nodeKind = condition.CreateShading();
                switch (nodeKind)
                {
                    case NodeKind.Numbered:
                    case NodeKind.Composite:
                        // Deferred definitions are not classified now; they only add the Deferred
                        // bit, which makes the caller postpone its checks.
                        if (nodeKind == NodeKind.Numbered &&
                            (((NumberedNode)condition).Owner & DescriptorFlags.Deferred) != 0)
                        {
                            result |= ResultFlags.Deferred;
                            continue;
                        }

                        // The atom kind is computed at most once per call, and only when a
                        // comparer actually needs it.
                        if (kind == AtomFlags.Unknown && atom is not null)
                        {
                            kind = atom.Descriptor.GetAtomValue();
                            System.GC.KeepAlive(atom);
                        }

                        var classified = ClassifyAtom(trace.GetSession(), (ComparerBase)condition, atom, kind, ref stateName, ref flags,
                            out var classifiedDef);
                        if ((classified & ResultFlags.OutcomeMask) == ResultFlags.Stop)
                            return ResultFlags.Stop;
                        result |= classified;
                        if (classifiedDef is null)
                            continue;
                        if (defs is null)
                            defs = new System.Collections.Generic.List<NumberedNode>();
                        defs.Add(classifiedDef);
                        continue;
                    // Ranged conditions keep a ring of depth * 2 samples per condition in the clip
                    // state. The second half of each cycle is compared with the first: sample
                    // depth + i is checked against sample i.
                    case NodeKind.Ranged:
                    {
                        var number = atom as NumberAtom;
                        var depth = ((ModeOption)condition).Depth;
                        int position;
                        if (clip is null)
                        {
                            clip = trace.GetSession().EnsureClipState();
                            position = -1;
                        }
                        else
                        {
                            position = clip.IndexOfEntry(condition);
                        }

                        // A condition with no entry yet gets one at the insertion point given by
                        // the complement, with its first sample at index 0.
                        if (position < 0)
                        {
                            clip.SetEntrySample(~position, condition, 0, depth * 2, number is null ? double.NaN : number.RealValue);
                            continue;
                        }

                        // GetRecordKind plus one is the index for this sample.
                        var count = clip.GetRecordKind(position) + 1;
                        if (number is null)
                        {
                            // A non-numeric value stores NaN, and the index wraps to 0 once it
                            // reaches depth * 2.
                            clip.SetRecordSample(position, count >= depth * 2 ? 0 : count, double.NaN);
                            continue;
                        }

                        var value = number.RealValue;
                        if (count < depth)
                        {
                            clip.SetRecordSample(position, count, value);
                            continue;
                        }

                        // When depth * 2 is reached the cycle restarts at index 0 and no
                        // comparison is made.
                        if (count >= depth * 2)
                        {
                            clip.SetRecordSample(position, 0, value);
                            continue;
                        }

                        // With depth 2 and values 10, 20, 5 the third sample (index 2) is compared
                        // with index 0: 10 > 5 gives a warning. A NaN earlier sample never warns,
                        // since any comparison with NaN is false.
                        var previous = clip.GetRecordSample(position, count - depth);
                        if (previous > value)
                        {
                            // Depths 2 and 3 use fixed wording and larger depths format the number
                            // in. Depth 1 uses the same template as Compared conditions.
                            string message =
                                depth switch
                                {
                                    > 1 => FormatMessage(ManifestStrings.ResolveString(-42264550), new object[]
                                    {
                                        value,
                                        depth switch
                                        {
                                            3 => ManifestStrings.ResolveString(-42264496),
                                            2 => ManifestStrings.ResolveString(-42264402),
                                            _ => FormatMessage(ManifestStrings.ResolveString(-42264508), new object[] { depth })
                                        },
                                        previous
                                    }),
                                    _ => FormatMessage(ManifestStrings.ResolveString(-42264412),
                                        new object[] { value, ManifestStrings.ResolveString(-42264338), previous })
                                };
                            // Flagged conditions only write a note; others write an entry and add
                            // Skip, which the caller turns into failure.
                            if (condition.IsFlagged)
                                trace.WriteNote(this, message);
                            else
                            {
                                trace.WriteEntry(this, OperatorToken.GetDefault(), message);
                                result |= ResultFlags.Skip;
                            }
                        }

                        // The new sample is stored whether or not a warning was written, so the
                        // next comparison uses the latest value.
                        clip.SetRecordSample(position, count, value);
                        continue;
                    }
                    case NodeKind.Compared:
                        break;
                    default:
                        continue;
                }

                // Compared conditions keep one previous value per condition instead of a ring.
                var compared = atom as NumberAtom;
                int slot;
                if (clip is null)
                {
                    clip = trace.GetSession().EnsureClipState();
                    slot = -1;
                }
                else
                {
                    slot = clip.IndexOfEntry(condition);
                }

                if (slot < 0)
                {
                    clip.SetEntry(~slot, condition, compared is null ? double.NaN : compared.RealValue);
                    continue;
                }

                if (compared is null)
                {
                    clip.SetRecordValue(slot, double.NaN);
                    continue;
                }

                var current = compared.RealValue;
                var stored = clip.GetRecordValue(slot);
                // The stored value is the previous one. For example, Increasing with stored 5 and
                // current 5 warns, and NotDecreasing with stored 7 and current 3 warns. A NaN on
                // either side warns for no order.
                string order = ((ValueNode)condition).source switch
                {
                    Source.NotDecreasing when stored > current => ManifestStrings.ResolveString(-42264338),
                    Source.NotIncreasing when stored < current => ManifestStrings.ResolveString(-42264328),
                    Source.Increasing when stored >= current => ManifestStrings.ResolveString(-42264331),
                    Source.Decreasing when stored <= current => ManifestStrings.ResolveString(-42264358),
                    _ => null
                };
                if (order is not null)
                {
                    string warning = FormatMessage(
                        ManifestStrings.ResolveString(-42264412), new object[] { current, order, stored });
                    if (condition.IsFlagged)
                        trace.WriteNote(this, warning);
                    else
                    {
                        trace.WriteEntry(this, OperatorToken.GetDefault(), warning);
                        result |= ResultFlags.Skip;
                    }
                }

                // The current value replaces the stored one even after a warning, so each check
                // compares neighbouring values.
                clip.SetRecordValue(slot, current);
            }

            return result;
        }

        /// <summary>
        /// Classifies only the Numbered conditions, with an empty atom filter, and collects the
        /// definitions that need reporting. Unlike ApplyValueRules it does not test for null
        /// conditions, so the builder must have them. It returns Stop or 0, never the other outcome
        /// bits.
        /// </summary>
        private ResultFlags CollectChildDefs(ref TraceContext trace, ExpressionBuilder3 builder, ref AtomFlag flags,
            ref System.Collections.Generic.List<NumberedNode> defs)
        {
            var conditions = builder.Conditions;
            for (var index = 0; index < conditions.Length; index++)
            {
                if (conditions[index].CreateShading() is NodeKind.Numbered)
                {
                    var stateName = null as string;
                    NumberedNode def;
                    var result = ClassifyDef<AtomFilter>(trace.GetSession(), (NumberedNode)conditions[index], new AtomFilter(null),
                        ref stateName,
                        ref flags, out def);
                    if ((result & ResultFlags.OutcomeMask) == ResultFlags.Stop)
                        return ResultFlags.Stop;
                    if (def is not null)
                    {
                        if (defs is null)
                            defs = new System.Collections.Generic.List<NumberedNode>();
                        defs.Add(def);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns true only when stopOnAbort is set and a definition yields Stop. Flags build up
        /// across definitions, so the first definition after which Error is set produces one entry
        /// and ends the loop.
        /// </summary>
        private bool ValidateAll<DefT, AtomAccessorT>(
            AtomWriter<DefT> writer, OperatorToken token, AtomAccessorT accessor, ref string stateName,
            NumberedNode[] defs, bool stopOnAbort)
            where DefT : ColorSpaceBase2
            where AtomAccessorT : IAtomAccessor
        {
            AtomFlag flags = 0;
            for (var index = 0; index < defs.Length; index++)
            {
                NumberedNode def;
                var result = ClassifyDef(writer.Target, defs[index], accessor, ref stateName,
                    ref flags, out def);
                if (stopOnAbort && (result & ResultFlags.OutcomeMask) == ResultFlags.Stop)
                    return true;
                if ((flags & AtomFlag.Error) == 0)
                    continue;
                var operand = def as TypedOperand;
                // The text is fetched at most once and shared through stateName with later
                // classifications.
                if (stateName is null)
                    stateName = accessor.GetText();
                var description = accessor.Describe(stateName);
                writer.WriteEntry(this, operand == null ? token : operand.operand, stopOnAbort || description is null
                    ? ManifestStrings.ResolveString(-42264263)
                    : FormatMessage(ManifestStrings.ResolveString(-42264280), new object[] { description }));
                break;
            }

            return false;
        }

        /// <summary>
        /// Wraps the atom in an accessor that fits its kind. Arrays, dictionaries and streams get
        /// an empty filter, so their content is never compared. Numbers, null and unknown kinds
        /// pass the atom itself.
        /// </summary>
        private ResultFlags ClassifyAtom(ImageState state, ComparerBase comparer, Atom atom, AtomFlags kind, ref string stateName,
            ref AtomFlag flags, out NumberedNode def)
        {
            switch (kind)
            {
                case AtomFlags.String:
                    return ClassifyNode(state, comparer, new ClientAccessor((StringAtom) atom), ref stateName, ref flags, out def);
                case AtomFlags.Name:
                    return ClassifyNode(state, comparer, new NamedFieldFilter((NameAtom) atom, null), ref stateName, ref flags, out def);
                case AtomFlags.Array or AtomFlags.Dictionary or AtomFlags.Stream:
                    return ClassifyNode(state, comparer, new AtomFilter(null), ref stateName, ref flags, out def);
                default:
                    return ClassifyNode(state, comparer, new AtomFilter(atom), ref stateName, ref flags, out def);
            }
        }

        /// <summary>
        /// Numbered comparers are classified directly. A composite with no children gives Skip, as
        /// do unknown kinds.
        /// </summary>
        private ResultFlags ClassifyNode<AtomAccessorT>(ImageState state, ComparerBase comparer, AtomAccessorT accessor, ref string stateName,
            ref AtomFlag flags, out NumberedNode def) where AtomAccessorT : IAtomAccessor
        {
            switch (comparer.CreateShading())
            {
                case NodeKind.Numbered:
                    return ClassifyDef(state, (NumberedNode) comparer, accessor, ref stateName, ref flags, out def);
                case NodeKind.Composite:
                {
                    def = null;
                    // A composite yields Stop only when every child yields Stop, and any child
                    // Skip is returned at once. Its flags keep a bit only if every child set it:
                    // for example children setting Missing|Error and Error alone leave Error.
                    var children = ((CompositeElement6) comparer).children;
                    if (children is not { Length: not 0 })
                        return ResultFlags.Skip;
                    var combinedFlags = AtomFlag.Missing | AtomFlag.Error;
                    var combined = ResultFlags.Stop;
                    for (var index = 0; index < children.Length; index++)
                    {
                        AtomFlag childFlags = 0;
                        var result = ClassifyNode(state, children[index], accessor, ref stateName, ref childFlags, out var childDef);
                        // The first non-null child definition is kept as the composite's
                        // definition.
                        def ??= childDef;
                        if ((result & ResultFlags.OutcomeMask) == ResultFlags.Skip)
                            return result;
                        if ((result & ResultFlags.OutcomeMask) != ResultFlags.Stop)
                            combined &= ~ResultFlags.Stop;
                        else
                            combined |= result & ResultFlags.HasOperand;

                        combinedFlags &= childFlags;
                        // Once some child is not Stop, no flag is shared by all children so far,
                        // and a definition is known, the result is settled as 0 and the caller's
                        // flags are left unchanged.
                        if ((combined & ResultFlags.Stop) == 0 &&
                            combinedFlags == 0 &&
                            def is not null
                           )
                        {
                            return 0;
                        }
                    }

                    // Shared bits are added to the caller's flags, and Missing is cleared unless
                    // every child set it.
                    flags |= combinedFlags;
                    flags &= combinedFlags | ~AtomFlag.Missing;

                    // HasOperand is dropped from a Stop result and kept otherwise.
                    return (combined & ResultFlags.Stop) != 0
                        ? (combined & ~ResultFlags.HasOperand)
                        : combined;
                }
                default:
                    def = null;
                    return ResultFlags.Skip;
            }
        }

        /// <summary>
        /// Decides whether a definition is enabled for this value, then turns its owner bits into
        /// flag changes and result bits. Stop is returned for a disabled Primary definition or an
        /// enabled RejectWhenSet one, before any flag changes.
        /// </summary>
        private ResultFlags ClassifyDef<AtomAccessorT>(
            ImageState state, NumberedNode def, AtomAccessorT accessor, ref string stateName,
            ref AtomFlag flags, out NumberedNode matched) where AtomAccessorT : IAtomAccessor
        {
            matched = null;
            var enabled = IsDefEnabled(state, def);
            // Only enabled typed operands run value tests, so a disabled definition never reads
            // the accessor.
            var operand = enabled ? def as TypedOperand : null;

            switch (operand is null ? BuildKind.None : operand.GetDefaultKind())
            {
                case BuildKind.Values:
                    // A Values test needs textual access; any other accessor throws
                    // NotSupportedException.
                    if (!accessor.IsTextual())
                        throw new System.NotSupportedException(ManifestStrings.ResolveString(-42264320));
                    if (stateName is null)
                        stateName = accessor.GetText();
                    if (stateName is not null)
                    {
                        var values = ((KeyedStringSet)operand).Values;
                        for (var index = 0; index < values.Length; index++)
                        {
                            // A text listed in the set disables the definition: for text equal to
                            // one of the values, the disabled branch below applies.
                            if (stateName == values[index])
                            {
                                enabled = false;
                                break;
                            }
                        }
                    }
                    break;
                case BuildKind.Contextual:
                    if (accessor.HasTable())
                    {
                        if (stateName is null)
                            stateName = accessor.GetText();
                        // Contextual tests apply only when the accessor has a table and say the
                        // text is unsupported in the definition's context.
                        if (accessor.IsUnsupported(stateName, ColorSpaceContext, ((ContextualElement)operand).Context))
                            enabled = false;
                    }
                    break;
            }

            ResultFlags result = 0;
            var owner = def.Owner;
            if (!enabled)
            {
                if ((owner & DescriptorFlags.Primary) != 0)
                    return ResultFlags.Stop;

                if ((owner & DescriptorFlags.ClearWhenUnset) != 0)
                    flags &= ~AtomFlag.Missing;
                else if ((owner & DescriptorFlags.MarkWhenUnset) != 0)
                    flags = flags & ~AtomFlag.Missing | AtomFlag.Missing;

                if ((owner & DescriptorFlags.ErrorWhenUnset) != 0)
                    flags |= AtomFlag.Error;

                if ((owner & DescriptorFlags.ReportWhenUnset) != 0)
                    result |= ResultFlags.Error;
            }
            else
            {
                if ((owner & DescriptorFlags.RejectWhenSet) != 0)
                    return ResultFlags.Stop;

                if ((owner & DescriptorFlags.Primary) != 0)
                {
                    // matched is set by Primary, MarkWhenSet, ErrorWhenSet and ReportWhenSet
                    // alike, always to this definition, so it is non-null whenever any of them
                    // applies.
                    matched = def;
                    if (matched is TypedOperand)
                        result |= ResultFlags.HasOperand;
                }

                if ((owner & DescriptorFlags.ClearWhenSet) != 0)
                {
                    flags &= ~AtomFlag.Missing;
                }
                else if ((owner & DescriptorFlags.MarkWhenSet) != 0)
                {
                    flags = flags & ~AtomFlag.Missing | AtomFlag.Missing;
                    matched = def;
                }

                if ((owner & DescriptorFlags.ErrorWhenSet) != 0)
                {
                    flags |= AtomFlag.Error;
                    matched = def;
                }

                if ((owner & DescriptorFlags.ReportWhenSet) != 0)
                {
                    matched = def;
                    result |= ResultFlags.Error;
                }
            }

            return result;
        }

        /// <summary>
        /// Follows value-type redirections until a space resolves to its own type or to zero,
        /// passing along the type it came from. For example A pointing to B and B to itself stops
        /// at B.
        /// </summary>
        protected static ColorSpaceBase2 ResolveRoot(ColorSpaceBase2 space, DocumentContext context, IndirectObject owner,
            Atom atom, Atom target)
        {
            var previous = PdfObjectKind.None;
            while (true)
            {
                var next = space.ResolveValueType(context, owner, atom, target, previous);
                if (next == space.ValueType || next == 0)
                    return space;
                previous = space.ValueType;
                space = FormulaBuilder.Find(next);
            }
        }

        #region Public and protected methods

        /// <summary>
        /// Releases any unmanaged resources, and optionally releases any managed resources.
        /// </summary>
        public override void Dispose()
        {
            // The reader is set to null after disposal, so a second call does not dispose it again
            // before the base cleanup.
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// The checks are ordered: the IsFlagFive set is chosen before the IsFlagTwo set, and only
        /// the last fixed set goes through AdjustFlags.
        /// </summary>
        public ConformanceFlags GetTargetKind()
        {
            if (IsFlagFive())
                return (ConformanceFlags) 1026031615;
            if (IsFlagTwo())
                return (ConformanceFlags) 956301311;
            return AdjustFlags((ConformanceFlags) 942145533);
        }

        #endregion

        #region Public and protected properties with no side effects

        /// <summary>
        /// Reports lastTickStamp as the position.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public override long GetPosition() => lastTickStamp;

        public override bool TryReadObject(out int number, out int generation, out PdfLexerBase.ObjectKind kind)
        {
            IndirectObject reference;
            // This switches on the kind field, not the out parameter of the same name. Kind 1
            // reads a cached stream's owner and kind 2 a definition's resource source, both at
            // columnIndex; any other kind gives zeros and false.
            switch (this.kind)
            {
                case 1:
                    reference = CachedStreams[columnIndex].Owner;
                    kind = PdfLexerBase.ObjectKind.OutputIsInteractive;
                    break;
                case 2:
                    reference = definitions[columnIndex].resource.Source;
                    kind = PdfLexerBase.ObjectKind.OutputIsPrint;
                    break;
                default:
                    number = generation = 0;
                    kind = PdfLexerBase.ObjectKind.Unknown;
                    return false;
            }

            number = reference.ObjectId;
            generation = reference.Generation;
            return true;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override NativeCallDispatcher.DispatchCallback CreateCallback()
        {
            // EnsureSupported runs before the graphics state callback is handed out.
            EnsureSupported();
            return Context.graphicsState;
        }

        public bool IsFlagOne() => OperatorToken.IsForced(ColorSpaceContext);

        public bool IsFlagTwo() => OperatorToken.IsReplaced(ColorSpaceContext);

        public bool IsFlagThree() => OperatorToken.IsMixed(ColorSpaceContext);

        public bool IsFlagFour() => OperatorToken.IsUnrecognized(ColorSpaceContext);

        public bool IsFlagSeven() => OperatorToken.IsHidden(ColorSpaceContext);

        /// <summary>
        /// True whenever IsFlagFour or IsFlagSeven is true, so it merges the unrecognized and
        /// hidden tests.
        /// </summary>
        public bool IsFlagFive() => OperatorToken.IsUnrecognized(ColorSpaceContext) || OperatorToken.IsHidden(ColorSpaceContext);

        #endregion
}
