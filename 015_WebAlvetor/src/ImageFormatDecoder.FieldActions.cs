/*
 * Checks one field value of a bound element against its expressions and reports what fails.
 * RunFieldScript resolves the value and finds a matching expression and its candidates.
 * ApplyConditions and MatchCondition then turn their flags into slot state. RunActions evaluates
 * each expression's conditions, sequence and comparison actions, and the EvaluateCondition
 * overloads fold each condition's set or unset rules into Options2 and ActionResult bits.
 * ReportUnsupportedActions and CheckFieldFlags turn those bits into messages, or the work is
 * queued as a deferred flush on the record's tracker. Slot state is split between the decoder's
 * byteChunks array for local flags and the ChangeRecord, with slots -2 to -7 mapped to
 * decoder-wide status checks.
 */
using System;
using System.Collections.Generic;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal sealed partial class ImageFormatDecoder : TokenReaderBase
{
    /// <summary>
    /// Returns true as soon as any action reports Excluded, without writing anything. Otherwise it
    /// returns false when a message was written or no expression matched, and true when all checks
    /// passed. The out options starts from the expression's acue and gathers the bits of the
    /// matched expressions and the evaluated conditions.
    /// </summary>
    private bool RunFieldScript(bool ignoreOptions, ElementBinding binding, ExpressionBuilder expression, Atom atom, CacheEntry entry, CacheEntry fallbackEntry, ref CacheEntry resolved, ChangeRecord record, AtomReference reference, out Options2 options)
    {
        // Assigned first so the out parameter holds the expression's options even on the early
        // Excluded returns.
        options = expression.acue;
        Atom value = null;
        bool released = false;
        // With ignoreOptions set, the missing-atom and end-atom checks see Options2.None instead
        // of the expression's options.
        if (!IsMissingAtomFlagged(atom, ignoreOptions ? Options2.None : options))
        {
            // The lookup uses entry, or fallbackEntry when entry is null. When an entry comes
            // back, its eml replaces the value that aasb returned.
            resolved = aasb(atom, entry ?? fallbackEntry, out value, ref released);
            if (resolved != null)
                value = resolved.eml;
        }
        // May be null. It is read again for trackedAtom and decides whether the deferred path must
        // create a tracker with fir().
        bsu tracker = binding.GetValueKind().fin();
        bool ok = true;
        List<bjb> failures = null;

        // End-atom branch: only the expression's own actions run, with a null value, and no
        // candidate matching or change recording happens.
        if (IsEndAtomFlagged(value, ignoreOptions ? Options2.None : options))
        {
            // Masking keeps only the result part, so flags such as Unique or HasGuard do not stop
            // the switch cases from matching.
            ActionResult outcome = RunActions(ref binding, expression, null, ref options, ref failures) & ActionResult.ResultMask;
            switch (outcome)
            {
                case ActionResult.Excluded:
                    return true;
                case ActionResult.Failed:
                case ActionResult.Failed | ActionResult.Deferred:
                    ok = false;
                    break;
            }
            // Deferred alone, or Deferred with Failed, schedules a DeferredAction flush on the
            // tracker, creating one through fir() when fin() is null. Any other outcome goes
            // straight to ReportUnsupportedActions.
            if (outcome == ActionResult.Deferred || outcome == (ActionResult.Failed | ActionResult.Deferred))
                (binding.GetValueKind().fin() ?? binding.GetValueKind().fir()).xts(new bsu.bsw(new DeferredAction(this, ref binding, expression, options, failures).Flush));
            else if (!ReportUnsupportedActions(ref binding, expression, options, failures))
                ok = false;
            return ok;
        }

        // Starts as the expression's own reference. It is replaced by any candidate or match
        // reference that IsOrderedBefore says comes first, and it is written to the binding at the
        // end when ygl accepts it.
        ObjectReference latest = expression.__n7a047d5abdfb402e26b19171();
        Atom trackedAtom = tracker == null ? null : tracker.xtl;
        IAtomTable table = CreateReader(record);
        ActionResult combined = ActionResult.None;
        // The candidate list object comes from aany.items and is cleared before the lookup fills
        // it, so entries from a previous field never remain.
        List<ExpressionBuilder> candidates = aany.items;
        candidates.Clear();
        ExpressionBuilder.ReferencePair pair = default;
        // Returns the matched expression or null, fills candidates and sets pair, which is used
        // later by ResolveCachedTarget and for the group definition (pair.acur).
        ExpressionBuilder match = expression.__n886cb1ec5a092f57adfc484d(table, resolved == null ? null : resolved.emk, value, trackedAtom, candidates, ref pair);
        if (match != null)
        {
            if (candidates.Count > 0)
            {
                // Conditions run in this order: the original expression, then candidates from the
                // second-to-last down to index 0, then match. With three candidates this loop
                // visits indices 1 and 0 only; the last candidate is not applied here.
                ApplyConditions(ref binding, expression, value, resolved, entry ?? fallbackEntry);
                for (int i = candidates.Count - 2; i >= 0; i--)
                {
                    ExpressionBuilder candidate = candidates[i];
                    if (candidate.__n7a047d5abdfb402e26b19171().IsOrderedBefore(format, latest))
                        latest = candidate.__n7a047d5abdfb402e26b19171();
                    // Each visited candidate's acue bits are added to the outgoing options.
                    options |= candidate.acue;
                    ApplyConditions(ref binding, candidate, value, resolved, entry ?? fallbackEntry);
                }
                if (match.__n7a047d5abdfb402e26b19171().IsOrderedBefore(format, latest))
                    latest = match.__n7a047d5abdfb402e26b19171();
                options |= match.acue;
            }
            // Runs whether or not there were candidates, so the matched expression's flags are
            // always tried once a match exists.
            ApplyConditions(ref binding, match, value, resolved, entry ?? fallbackEntry);

            // Actions run on the expression, then on every candidate from last to first, then on
            // match if it is a different object. The first Excluded returns true at once, and the
            // remaining actions are skipped.
            ActionResult step = RunActions(ref binding, expression, value, ref options, ref failures);
            switch (step & ActionResult.ResultMask)
            {
                case ActionResult.Excluded:
                    return true;
                case ActionResult.Failed:
                case ActionResult.Failed | ActionResult.Deferred:
                    ok = false;
                    break;
            }
            // Collects every step's bits, including Unique and HasGuard, which CheckFieldFlags and
            // the guard search below rely on.
            combined |= step;

            // Unlike the condition loop above, this loop starts at the last candidate, so every
            // candidate's actions run.
            for (int i = candidates.Count - 1; i >= 0; i--)
            {
                step = RunActions(ref binding, candidates[i], value, ref options, ref failures);
                switch (step & ActionResult.ResultMask)
                {
                    case ActionResult.Excluded:
                        return true;
                    case ActionResult.Failed:
                    case ActionResult.Failed | ActionResult.Deferred:
                        ok = false;
                        break;
                }
                combined |= step;
            }

            // Reference comparison keeps match's actions from running twice when the lookup
            // returned the expression itself.
            if (!ReferenceEquals(match, expression))
            {
                step = RunActions(ref binding, match, value, ref options, ref failures);
                switch (step & ActionResult.ResultMask)
                {
                    case ActionResult.Excluded:
                        return true;
                    case ActionResult.Failed:
                    case ActionResult.Failed | ActionResult.Deferred:
                        ok = false;
                        break;
                }
                combined |= step;
            }
        }

        // ygl decides, from format and origin, whether latest should be written to the binding.
        if (BoundValue.ygl(in latest, format, origin))
            binding.WriteTo(this, latest);

        BoundValue definition = null;
        // Only when there is a match but no resolved entry is the target resolved this early. If
        // it is a ContentObject flagged Indirect, MustBeReference is added so CheckFieldFlags
        // requires the atom to be a ReferenceAtom.
        if (match != null && resolved == null)
        {
            definition = ResolveCachedTarget(pair, match, table, null, value, trackedAtom);
            ContentObject content = definition as ContentObject;
            if (content != null && (content.ahfs & ObjectFlags.Indirect) != 0)
                options |= Options2.MustBeReference;
        }

        ActionResult combinedOutcome = combined & ActionResult.ResultMask;
        // Same deferral rule as the end-atom branch, but DeferredEvaluation also carries the atom,
        // value, resolved entry and combined result so the flag checks can run later.
        if (combinedOutcome == ActionResult.Deferred || combinedOutcome == (ActionResult.Failed | ActionResult.Deferred))
            (binding.GetValueKind().fin() ?? binding.GetValueKind().fir()).xts(new bsu.bsw(new DeferredEvaluation(this, ref binding, expression, atom, value, resolved, options, combined, failures).Flush));
        else if (!CheckFieldFlags(ref binding, options, combined, failures, atom, value, resolved))
            ok = false;

        // No match: a message is written, using the expression's definition name when there is
        // one, and false is returned even if the checks above passed.
        if (match == null)
        {
            ElementGroup5 expressionGroup = expression as ElementGroup5;
            // An ElementGroup5 has its definition looked up through ConfigTables.znh by its name.
            // Other expressions supply their own definition.
            definition = expressionGroup == null ? expression.__ne5b3919943638a94542a069a() : ConfigTables.znh(expressionGroup.__n293b52b2e458971f7ba6b74f());
            binding.WriteValue(this, ErrorReporter.pxm(), definition == null || definition.ygk()
                ? StringTable.adwg(1990301513)
                : FormatMessage(StringTable.adwg(1990301502), new object[] { definition.yge }));
            return false;
        }

        // When CheckResourceRoot is set and the record has a resource table, Atom.albb decides
        // whether value is accepted against resources.root. On rejection the message includes the
        // resolved entry's number and the resource source's number, each left empty when missing.
        if ((options & Options2.CheckResourceRoot) != 0)
        {
            ResourceTable resources = record.fio();
            if (resources != null && !Atom.albb(resources.root, value))
            {
                binding.WriteValue(this, ErrorReporter.pxm(), FormatMessage(StringTable.adwg(1990298123), new object[]
                {
                    resolved == null ? string.Empty : StringTable.adwg(1990298176) + resolved.emk.amud.ToString(GetInvariantNumberFormat()) + StringTable.adwg(1990520727),
                    resources.source == null ? string.Empty : StringTable.adwg(1990514570) + resources.source.amud.ToString(GetInvariantNumberFormat())
                }));
                ok = false;
            }
        }
        else
        {
            // A matched ElementGroup5 with a resolved entry attaches the change to that entry
            // through emv and then calls aarj with the released flag from the earlier aasb call.
            ElementGroup5 group = match as ElementGroup5;
            if (group != null && resolved != null)
            {
                ChangeRecord current = binding.GetValueKind();
                // pair.acur is preferred, and the group name is looked up only when it is null.
                BoundValue groupDefinition = pair.acur;
                if (groupDefinition == null)
                    groupDefinition = ConfigTables.znh(group.__n293b52b2e458971f7ba6b74f());
                SourceLocation location = new SourceLocation(resolved.emk, value);
                ChangeRecord change = current.fiu(groupDefinition, group.acue, in location, true);
                change.fhz(binding.GetValueKind().fhy());
                resolved.emv(change);
                aarj(resolved, released);
            }
            else
            {
                // The definition may already exist from the unresolved-entry step above. Otherwise
                // it is resolved now with the resolved entry's context, and a null result ends the
                // method with the current ok.
                if (definition == null)
                {
                    definition = ResolveCachedTarget(pair, match, table, resolved == null ? null : resolved.emk, value, trackedAtom);
                    if (definition == null)
                        return ok;
                }
                bjb guard = null;
                // The guard is the first failure with RequiresSet, looked up only when some action
                // set HasGuard. When it is a cmt, its admd replaces the default reporter.
                if ((combined & ActionResult.HasGuard) != 0 && failures != null)
                {
                    for (int i = 0; i < failures.Count; i++)
                    {
                        if ((failures[i].vaz & ayl.RequiresSet) != 0)
                        {
                            guard = failures[i];
                            break;
                        }
                    }
                }
                ChangeRecord current = binding.GetValueKind();
                SourceLocation location = new SourceLocation(resolved?.emk, value);
                ChangeRecord change = current.fiu(definition, match.acue, in location, group != null);
                change.fhz(binding.GetValueKind().fhy());
                // Only changes without a cache entry receive the caller's reference.
                if (resolved == null)
                    change.fil(ref reference);
                // With a resolved entry the pending change is keyed by its emk. Otherwise it is
                // keyed by the binding's object key, label and Key.
                PendingChange pending = resolved != null
                    ? new PendingChange(definition, resolved.emk, change)
                    : new PendingChange(definition, binding.GetObjectKey(), change, binding.GetLabel(), binding.Key);
                cmt command = guard as cmt;
                if (!aapl(pending, command == null ? ErrorReporter.pxm() : command.admd, value, resolved, entry ?? fallbackEntry))
                    ok = false;
                // fim is called after aapl whatever aapl returned.
                change.fim();
            }
        }
        return ok;
    }

    /// <summary>
    /// Writes one message and returns false only when Forbidden is set and ValueRequired is not.
    /// Every other combination returns true without writing.
    /// </summary>
    private bool ReportUnsupportedActions(ref ElementBinding binding, ExpressionBuilder expression, Options2 options, List<bjb> failures)
    {
        // Example: with only Forbidden, the masked value equals Forbidden and a report follows.
        // With Forbidden and ValueRequired, the masked value differs and the method returns true.
        if ((options & (Options2.Forbidden | Options2.ValueRequired)) != Options2.Forbidden)
            return true;

        bjb cause = null;
        FlagBase flag = null;
        if (failures != null)
        {
            bjb fallback = null;
            FlagBase fallbackFlag = null;
            // The cause is the first failure with ForbidIfSet. Failing that, it is the first
            // failure with RequiresSet. Each is paired with the FlagBase found for its slot.
            for (int i = 0; i < failures.Count; i++)
            {
                ayl conditions = failures[i].vaz;
                if ((conditions & ayl.ForbidIfSet) != 0)
                {
                    cause = failures[i];
                    flag = FindSlot(binding.GetValueKind(), cause.vay);
                    break;
                }
                if (fallback == null && (conditions & ayl.RequiresSet) != 0)
                {
                    fallback = failures[i];
                    fallbackFlag = FindSlot(binding.GetValueKind(), fallback.vay);
                }
            }
            if (cause == null)
            {
                cause = fallback;
                flag = fallbackFlag;
            }
        }

        // The expression's own definition is used when present. Otherwise its name is looked up,
        // unless it is KnownNames.None.
        BoundValue definition = expression.__ne5b3919943638a94542a069a()
            ?? (expression.__n293b52b2e458971f7ba6b74f() == KnownNames.None ? null : ConfigTables.znh(expression.__n293b52b2e458971f7ba6b74f()));
        string name = definition == null ? null : definition.__na33801538b07ea35b7f3b35c();
        string message = name == null
            ? FormatMessage(StringTable.adwg(1990301104), new object[] { binding.Key })
            : FormatMessage(StringTable.adwg(1990298205), new object[] { binding.Key, name });
        // The flag's label is appended between two fixed strings when the slot resolves to a flag
        // that has one.
        if (flag != null && flag.GetLabel() != null)
            message = message + StringTable.adwg(1990298245) + flag.GetLabel() + StringTable.adwg(1990520727);
        cmt command = cause as cmt;
        // A cmt cause supplies its own reporter through admd. Any other cause uses the default
        // reporter.
        binding.Write(this, command == null ? ErrorReporter.pxm() : command.admd, message);
        return false;
    }

    /// <summary>
    /// Writes missing-value and uniqueness messages, then checks the atom's reference shape. Only
    /// the reference checks change the return value; the messages written in the first block still
    /// leave it true.
    /// </summary>
    private bool CheckFieldFlags(ref ElementBinding binding, Options2 options, ActionResult result, List<bjb> failures, Atom atom, Atom value, CacheEntry entry)
    {
        if ((options & Options2.ValueRequired) != 0 || (result & ActionResult.Unique) != 0)
        {
            bool missingReported = false;
            bool conflictReported = false;
            if (failures != null)
            {
                // Stops early once both kinds of message have been written, so each kind is
                // reported at most once per call.
                for (int i = 0; i < failures.Count && (!missingReported || !conflictReported); i++)
                {
                    bjb failure = failures[i];
                    ayl conditions = failure.vaz;
                    if (!missingReported && (conditions & ayl.RequireValueIfSet) != 0)
                    {
                        string shown = null;
                        // The offending value is shown only when Forbidden is set and the value is
                        // not an end atom. Names show their text, text atoms are wrapped in the
                        // same fixed string on both sides, and anything else uses ToString.
                        if ((options & Options2.Forbidden) == Options2.Forbidden && !IsEndAtom(value))
                        {
                            NameAtom name = value as NameAtom;
                            if (name != null)
                            {
                                shown = name.Text;
                            }
                            else
                            {
                                TextAtom text = value as TextAtom;
                                if (text != null)
                                    shown = StringTable.adwg(1990515295) + text.amxf + StringTable.adwg(1990515295);
                                else
                                    shown = value.ToString();
                            }
                        }
                        string message = shown == null
                            ? FormatMessage(StringTable.adwg(1990298291), new object[] { binding.Key })
                            : FormatMessage(StringTable.adwg(1990298254), new object[] { binding.Key, shown });
                        FlagBase flag = FindSlot(binding.GetValueKind(), failure.vay);
                        if (flag != null && flag.GetLabel() != null)
                            message = message + StringTable.adwg(1990298245) + flag.GetLabel() + StringTable.adwg(1990520727);
                        cmt command = failure as cmt;
                        binding.Write(this, command == null ? ErrorReporter.pxm() : command.admd, message);
                        missingReported = true;
                    }
                    // indexMap remembers, per unique index, the object number (emk.amud) of the
                    // first entry seen, and 0 counts as empty. Example: index 3 first seen with 12
                    // stores 12. A later 15 reports a conflict, and a later 12 reports nothing.
                    if (!conflictReported && (conditions & ayl.UniqueIfSet) != 0 && entry != null)
                    {
                        cps unique = (cps)failure;
                        int index = unique.aegl;
                        // Grows the array to index + 1 so the index is always in range.
                        if (indexMap == null || indexMap.Length <= index)
                            Array.Resize(ref indexMap, index + 1);
                        if (indexMap[index] == 0)
                        {
                            indexMap[index] = entry.emk.amud;
                        }
                        else if (indexMap[index] != entry.emk.amud)
                        {
                            string message = StringTable.adwg(1990298312);
                            FlagBase flag = FindSlot(binding.GetValueKind(), failure.vay);
                            if (flag != null && flag.GetLabel() != null)
                                message = message + StringTable.adwg(1990298245) + flag.GetLabel() + StringTable.adwg(1990520727);
                            binding.WriteValue(this, unique.admd, message);
                            conflictReported = true;
                        }
                    }
                }
            }
            // When ValueRequired is set but no failure carried RequireValueIfSet, a generic
            // missing-value message is written instead.
            if ((options & Options2.ValueRequired) != 0 && !missingReported)
                binding.Write(this, ErrorReporter.pxm(), FormatMessage(StringTable.adwg(1990298291), new object[] { binding.Key }));
        }
        // These checks test the original atom, not the resolved value.
        if ((options & Options2.MustBeReference) != 0 && !(atom is ReferenceAtom))
        {
            binding.WriteValue(this, ErrorReporter.pxm(), StringTable.adwg(1990298350));
            return false;
        }
        if ((options & Options2.MustNotBeReference) != 0 && atom is ReferenceAtom)
        {
            binding.WriteValue(this, ErrorReporter.pxm(), StringTable.adwg(1990297867));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each flag already set is skipped, and each one whose condition matches is marked through
    /// MarkSlot, either locally or in the record.
    /// </summary>
    private void ApplyConditions(ref ElementBinding binding, ExpressionBuilder expression, Atom value, CacheEntry entry, CacheEntry fallbackEntry)
    {
        FlagBase[] flags = expression.acuf;
        if (flags == null)
            return;
        foreach (FlagBase flag in flags)
        {
            if (!IsSlotSet(binding.GetValueKind(), flag) && MatchCondition(ref binding, expression, value, entry, fallbackEntry, flag))
                MarkSlot(binding.GetValueKind(), entry, flag);
        }
    }

    /// <summary>
    /// Every case passes its raw result through CheckFlagTwo, except Rule, which delegates to
    /// RunFieldActions.
    /// </summary>
    private bool MatchCondition(ref ElementBinding binding, ExpressionBuilder expression, Atom value, CacheEntry entry, CacheEntry fallbackEntry, FlagBase flag)
    {
        switch (flag.GetState())
        {
            case ItemState.All:
            {
                // An All flag short-circuits on the first part that is neither set nor matching.
                // Its parts are checked recursively.
                foreach (FlagBase part in ((bam)flag).ssh)
                {
                    if (!IsSlotSet(binding.GetValueKind(), part) && !MatchCondition(ref binding, expression, value, entry, fallbackEntry, part))
                        return flag.CheckFlagTwo(false);
                }
                return flag.CheckFlagTwo(true);
            }
            case ItemState.Flag:
            {
                IndexedFlag indexed = (IndexedFlag)flag;
                return flag.CheckFlagTwo(IsSlotSet(binding.GetValueKind(), indexed.IsFlagged, indexed.Index));
            }
            case ItemState.Always:
                return flag.CheckFlagTwo(true);
            // Only name and text atoms can match, by ordinal string equality with adab. Any other
            // value gives null text and so no match.
            case ItemState.Choice:
            {
                string text = value is NameAtom ? ((NameAtom)value).Text : value is TextAtom ? ((TextAtom)value).amxf : null;
                return flag.CheckFlagTwo(text != null && text == ((ChoiceEntry)flag).adab);
            }
            case ItemState.Number:
                // Uses exact double equality, so 1.0 matches 1 but 0.1+0.2 does not match 0.3.
                return flag.CheckFlagTwo(value is AtomValue && ((AtomValue)value).RealValue == ((bfs)flag).udg);
            case ItemState.Bits:
                // Matches when any bit of the value's integer overlaps Code, for example 6 against
                // code 4.
                return flag.CheckFlagTwo(value is AtomValue && (((AtomValue)value).IntegerValue & ((ProxyEntry)flag).Code) != 0);
            case ItemState.Degenerate:
            {
                // Matches when list elements 0 and 2 have equal numbers, or elements 1 and 3 do.
                // Example: [1 2 1] matches on the first pair, and [0 1 5 1] matches on the second.
                // Non-lists and shorter lists do not match.
                AtomList list = value as AtomList;
                int count = list == null ? 0 : list.Count;
                if (count >= 3)
                {
                    AtomValue first = ResolveAtom(list[0], null) as AtomValue;
                    AtomValue second = first == null ? null : ResolveAtom(list[2], null) as AtomValue;
                    if (second != null && first.RealValue == second.RealValue)
                        return flag.CheckFlagTwo(true);
                }
                if (count >= 4)
                {
                    AtomValue first = ResolveAtom(list[1], null) as AtomValue;
                    AtomValue second = first == null ? null : ResolveAtom(list[3], null) as AtomValue;
                    if (second != null && first.RealValue == second.RealValue)
                        return flag.CheckFlagTwo(true);
                }
                return flag.CheckFlagTwo(false);
            }
            case ItemState.Rule:
                return RunFieldActions(binding.GetValueKind(), binding.GetObjectKey(), value, entry, fallbackEntry, (RuleGroup)flag);
            default:
                return flag.CheckFlagTwo(false);
        }
    }

    /// <summary>
    /// The rule's condition actions are checked first, and any Excluded returns false without
    /// CheckFlagTwo. A rule that is not an ElementGroup5 is applied as a pending change. An
    /// ElementGroup5 with one of the three widget names is matched against fixed dictionary
    /// entries.
    /// </summary>
    private bool RunFieldActions(ChangeRecord record, ParseContext context, Atom value, CacheEntry entry, CacheEntry fallbackEntry, RuleGroup ruleGroup)
    {
        var rule = ruleGroup.fnq;
        if (rule.acug != null)
        {
            AtomKind2 kind = value == null ? AtomKind2.Unknown : value.alay.ambd();
            // Keeps value reachable until after the kind has been read from alay.
            GC.KeepAlive(value);
            string key = null;
            for (int i = 0; i < rule.acug.Length; i++)
            {
                cnb condition = rule.acug[i] as cnb;
                if (condition != null)
                {
                    Options2 options = Options2.None;
                    if ((EvaluateCondition(record, condition, value, kind, ref key, ref options, out bjb _) & ActionResult.ResultMask) == ActionResult.Excluded)
                        return false;
                }
            }
        }

        ElementGroup5 element = rule as ElementGroup5;
        if (element == null)
        {
            bool wasEnabled = isEnabled;
            // isEnabled is forced to true only while aapl runs, and the caller's setting is
            // restored afterwards.
            isEnabled = true;
            BoundValue definition = rule.__ne5b3919943638a94542a069a();
            SourceLocation location = SourceLocation.war(value, entry);
            ChangeRecord change = new ChangeRecord(definition, in location);
            bool ok = aapl(new PendingChange(rule.__ne5b3919943638a94542a069a(), entry == null ? context : entry.emk, change), ErrorReporter.pxm(), value, entry, fallbackEntry);
            change.fim();
            isEnabled = wasEnabled;
            return ruleGroup.CheckFlagTwo(ok);
        }

        // Any other group name never matches.
        if (element.__n293b52b2e458971f7ba6b74f() != KnownNames.FieldWidgetAnnot
            && element.__n293b52b2e458971f7ba6b74f() != KnownNames.PdfAStatelessFieldWidgetAnnot
            && element.__n293b52b2e458971f7ba6b74f() != KnownNames.PdfAStatefulFieldWidgetAnnot)
            return ruleGroup.CheckFlagTwo(false);

        bool matched = false;
        AtomDictionary dictionary = value as AtomDictionary;
        if (dictionary != null)
        {
            // The first key is tried. If it holds a name, only that name decides the match. The
            // second key and name are consulted only when the first lookup gives no NameAtom.
            NameAtom name = ResolveAtom(dictionary[StringTable.adwg(1990499613)], null) as NameAtom;
            if (name != null)
            {
                if (name.Text == StringTable.adwg(1990483908))
                    matched = true;
            }
            else
            {
                name = ResolveAtom(dictionary[StringTable.adwg(1990524616)], null) as NameAtom;
                if (name != null && name.Text == StringTable.adwg(1990499776))
                    matched = true;
            }
        }
        return ruleGroup.CheckFlagTwo(matched);
    }

    /// <summary>
    /// byteChunks is created on first use with five entries and indexed by flag.Slot, so a Slot
    /// outside 0 to 4 throws.
    /// </summary>
    internal void StoreSlot(CacheEntry entry, FlagBase flag)
    {
        if (byteChunks == null)
            byteChunks = new FlagBase[5];
        byteChunks[flag.Slot] = flag;
        // The cache entry also records the flag when CacheEntry.end accepts it.
        if (entry != null && CacheEntry.end(flag))
            entry.ene(flag);
    }

    private void MarkSlot(ChangeRecord record, CacheEntry entry, FlagBase flag)
    {
        // Flags with IsFlagOneSet live in the decoder's byteChunks. Others go to the record's
        // tracker through xty.
        if (flag.IsFlagOneSet())
        {
            StoreSlot(entry, flag);
            return;
        }
        record.fin().xty(flag);
    }

    private bool IsSlotSet(ChangeRecord record, int slot)
    {
        // Slots -2 to -7 are decoder-wide status checks rather than record entries. FindSlot
        // returns null for the same range.
        switch (slot)
        {
            case -2:
                return IsReadOnly();
            case -3:
                return IsHidden();
            case -4:
                return IsAnyKind();
            case -5:
                return IsThirdKind();
            case -6:
                return IsFourthKind();
            case -7:
                return IsSecondKind();
            default:
                return record.fip(slot);
        }
    }

    private bool HasSlot(int slot)
    {
        return byteChunks != null && byteChunks[slot] != null;
    }

    private bool IsSlotSet(ChangeRecord record, FlagBase flag)
    {
        return IsSlotSet(record, flag.IsFlagOneSet(), flag.Slot);
    }

    private bool IsSlotSet(ChangeRecord record, bool local, int slot)
    {
        // Non-local slot int.MaxValue always counts as unset.
        if (!local)
            return slot != int.MaxValue && IsSlotSet(record, slot);
        return HasSlot(slot);
    }

    private bool IsSlotSet(ChangeRecord record, bjb condition)
    {
        // For local conditions, the slot int.MaxValue - 1 means the condition is a
        // PriorityWrapper. It counts as set while its Owner is not older than format and origin.
        if (condition.vax)
        {
            if (condition.vay != int.MaxValue - 1)
                return HasSlot(condition.vay);
            return !((PriorityWrapper)condition).Owner.IsOlderThan(format, origin);
        }
        return IsSlotSet(record, condition.vay);
    }

    private FlagBase FindSlot(ChangeRecord record, int slot)
    {
        if (slot >= -7 && slot <= -2)
            return null;
        return record.fiq(slot);
    }

    /// <summary>
    /// Runs every action of the expression and ORs their bits. The first Excluded condition returns
    /// Excluded at once, and null actions give None.
    /// </summary>
    private ActionResult RunActions(ref ElementBinding binding, ExpressionBuilder expression, Atom value, ref Options2 options, ref List<bjb> failures)
    {
        ContentBase[] actions = expression.acug;
        if (actions == null)
            return ActionResult.None;

        bsu tracker = binding.GetValueKind().fin();
        ActionResult result = ActionResult.None;
        AtomKind2 kind = AtomKind2.Unknown;
        string key = null;
        foreach (ContentBase action in actions)
        {
            ContentNode3 nodeKind = action.Build();
            // Deferred conditions are not evaluated here. They only add the Deferred bit, which
            // makes callers queue a flush.
            if (nodeKind == ContentNode3.Condition && (((bjb)action).vaz & ayl.Deferred) != 0)
            {
                result |= ActionResult.Deferred;
            }
            else if (nodeKind == ContentNode3.Condition || nodeKind == ContentNode3.Group)
            {
                // The value kind is computed at most once per call, and only when a condition
                // needs it.
                if (kind == AtomKind2.Unknown && value != null)
                {
                    kind = value.alay.ambd();
                    GC.KeepAlive(value);
                }
                ActionResult step = EvaluateCondition(binding.GetValueKind(), (cnb)action, value, kind, ref key, ref options, out bjb failure);
                if ((step & ActionResult.ResultMask) == ActionResult.Excluded)
                    return ActionResult.Excluded;
                result |= step;
                if (failure == null)
                    continue;
                // The failures list is created only when the first failure appears.
                if (failures == null)
                    failures = new List<bjb>();
                failures.Add(failure);
            }
            else if (nodeKind == ContentNode3.Sequence)
            {
                AtomValue number = value as AtomValue;
                int span = ((bn)action).eef;
                int index;
                if (tracker == null)
                {
                    tracker = binding.GetValueKind().fir();
                    index = -1;
                }
                else
                {
                    index = tracker.xtz(action);
                }
                if (index < 0)
                {
                    // A negative lookup result means the action is not yet tracked, and ~index
                    // gives the position to insert it at count 0 with room for span*2 values.
                    tracker.xud(~index, action, 0, span * 2, number == null ? double.NaN : number.RealValue);
                    continue;
                }
                int count = tracker.xub(index) + 1;
                if (number == null)
                {
                    // A non-number stores NaN and still advances the counter, wrapping to 0 at
                    // span*2.
                    tracker.xuc(index, count >= span * 2 ? 0 : count, double.NaN);
                    continue;
                }
                double current = number.RealValue;
                if (count < span)
                {
                    tracker.xuc(index, count, current);
                    continue;
                }
                if (count >= span * 2)
                {
                    tracker.xuc(index, 0, current);
                    continue;
                }
                double earlier = tracker.xua(index, count - span);
                if (earlier > current)
                {
                    string message;
                    // Spans of 3 and 2 use dedicated ordinal strings, and other spans format the
                    // number into a template.
                    if (span > 1)
                    {
                        string ordinal;
                        if (span == 3)
                            ordinal = StringTable.adwg(1990297982);
                        else if (span == 2)
                            ordinal = StringTable.adwg(1990297984);
                        else
                            ordinal = FormatMessage(StringTable.adwg(1990297962), new object[] { span });
                        message = FormatMessage(StringTable.adwg(1990297908), new object[] { current, ordinal, earlier });
                    }
                    else
                    {
                        message = FormatMessage(StringTable.adwg(1990297994), new object[] { current, StringTable.adwg(1990298048), earlier });
                    }
                    // Read-only actions write a plain message and leave the result unchanged.
                    // Others write through the default reporter and add Failed.
                    if (action.IsReadOnly)
                    {
                        binding.WriteSimple(this, message);
                    }
                    else
                    {
                        binding.WriteValue(this, ErrorReporter.pxm(), message);
                        result |= ActionResult.Failed;
                    }
                }
                tracker.xuc(index, count, current);
            }
            else if (nodeKind == ContentNode3.Comparison)
            {
                AtomValue number = value as AtomValue;
                int index;
                if (tracker == null)
                {
                    tracker = binding.GetValueKind().fir();
                    index = -1;
                }
                else
                {
                    index = tracker.xtz(action);
                }
                if (index < 0)
                {
                    tracker.xud(~index, action, number == null ? double.NaN : number.RealValue);
                }
                else if (number == null)
                {
                    tracker.xuc(index, double.NaN);
                }
                else
                {
                    double current = number.RealValue;
                    double previous = tracker.xua(index);
                    string relation = null;
                    switch (((bzj)action).zqa)
                    {
                        case cbz.NonDecreasing:
                            if (previous > current)
                                relation = StringTable.adwg(1990298048);
                            break;
                        case cbz.NonIncreasing:
                            if (previous < current)
                                relation = StringTable.adwg(1990298070);
                            break;
                        case cbz.Increasing:
                            if (previous >= current)
                                relation = StringTable.adwg(1990298075);
                            break;
                        case cbz.Decreasing:
                            if (previous <= current)
                                relation = StringTable.adwg(1990298100);
                            break;
                    }
                    if (relation != null)
                    {
                        string message = FormatMessage(StringTable.adwg(1990297994), new object[] { current, relation, previous });
                        if (action.IsReadOnly)
                        {
                            binding.WriteSimple(this, message);
                        }
                        else
                        {
                            binding.WriteValue(this, ErrorReporter.pxm(), message);
                            result |= ActionResult.Failed;
                        }
                    }
                    // The current value is stored even after a report, so the next value is
                    // compared with this one.
                    tracker.xuc(index, current);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Only Condition actions are evaluated, each with an accessor over no value, and failures are
    /// collected. The return is Excluded or None, never other bits, and acug is iterated without a
    /// null check.
    /// </summary>
    private ActionResult CollectSubActions(ref ElementBinding binding, ExpressionBuilder expression, ref Options2 options, ref List<bjb> failures)
    {
        foreach (ContentBase action in expression.acug)
        {
            if (action.Build() == ContentNode3.Condition)
            {
                string key = null;
                if ((EvaluateCondition(binding.GetValueKind(), (bjb)action, new AtomNameFilter(null), ref key, ref options, out bjb failure) & ActionResult.ResultMask) == ActionResult.Excluded)
                    return ActionResult.Excluded;
                if (failure != null)
                {
                    if (failures == null)
                        failures = new List<bjb>();
                    failures.Add(failure);
                }
            }
        }
        return ActionResult.None;
    }

    /// <summary>
    /// Conditions are evaluated in order with shared options. With stopOnExcluded, the first
    /// Excluded returns true. Once ValueRequired appears, one message is written and the loop
    /// stops. Every other path returns false.
    /// </summary>
    private bool ReportMissingValue<DefT, AtomAccessorT>(BindingSource<DefT> source, ErrorReporter reporter, AtomAccessorT accessor, ref string key, bjb[] conditions, bool stopOnExcluded)
        where DefT : BoundValue
        where AtomAccessorT : IAtomAccessor
    {
        Options2 options = Options2.None;
        for (int i = 0; i < conditions.Length; i++)
        {
            ActionResult result = EvaluateCondition(source.aaba, conditions[i], accessor, ref key, ref options, out bjb failure);
            if (stopOnExcluded && (result & ActionResult.ResultMask) == ActionResult.Excluded)
                return true;
            if ((options & Options2.ValueRequired) != 0)
            {
                cmt command = failure as cmt;
                if (key == null)
                    key = accessor.GetKey();
                string wrapped = accessor.Wrap(key);
                // The message includes the wrapped key only when stopOnExcluded is false and Wrap
                // returned a value.
                source.aabh(this, command == null ? reporter : command.admd, stopOnExcluded || wrapped == null
                    ? StringTable.adwg(1990297623)
                    : FormatMessage(StringTable.adwg(1990297606), new object[] { wrapped }));
                break;
            }
        }
        return false;
    }

    private ActionResult EvaluateCondition(ChangeRecord record, cnb condition, Atom value, AtomKind2 kind, ref string key, ref Options2 options, out bjb failure)
    {
        // Picks the accessor type from the value kind. The casts assume kind was read from this
        // same value, and arrays, dictionaries and streams expose no value.
        switch (kind)
        {
            case AtomKind2.Text:
                return EvaluateCondition(record, condition, new NamedTextFilter((TextAtom)value), ref key, ref options, out failure);
            case AtomKind2.Name:
                return EvaluateCondition(record, condition, new ChoiceValidator((NameAtom)value, null), ref key, ref options, out failure);
            case AtomKind2.Array:
            case AtomKind2.Dictionary:
            case AtomKind2.Stream:
                return EvaluateCondition(record, condition, new AtomNameFilter(null), ref key, ref options, out failure);
            default:
                return EvaluateCondition(record, condition, new AtomNameFilter(value), ref key, ref options, out failure);
        }
    }

    private ActionResult EvaluateCondition<AtomAccessorT>(ChangeRecord record, cnb condition, AtomAccessorT accessor, ref string key, ref Options2 options, out bjb failure)
        where AtomAccessorT : IAtomAccessor
    {
        switch (condition.Build())
        {
            case ContentNode3.Condition:
                return EvaluateCondition(record, (bjb)condition, accessor, ref key, ref options, out failure);
            // A group is Excluded only if every child is, and any Failed child ends the group with
            // that child's result. An empty group is Failed. The first child failure is kept, and
            // HasGuard is kept only from excluded children.
            case ContentNode3.Group:
            {
                failure = null;
                cnb[] children = ((CompositeNode3)condition).Children;
                if (children == null || children.Length == 0)
                    return ActionResult.Failed;
                // common starts with both bits and is ANDed with each child's options, so a bit
                // survives only when every child set it.
                Options2 common = Options2.Forbidden | Options2.ValueRequired;
                ActionResult result = ActionResult.Excluded;
                foreach (cnb child in children)
                {
                    Options2 childOptions = Options2.None;
                    ActionResult childResult = EvaluateCondition(record, child, accessor, ref key, ref childOptions, out bjb childFailure);
                    if (failure == null)
                        failure = childFailure;
                    if ((childResult & ActionResult.ResultMask) == ActionResult.Failed)
                        return childResult;
                    if ((childResult & ActionResult.ResultMask) != ActionResult.Excluded)
                        result &= ~ActionResult.Excluded;
                    else
                        result |= childResult & ActionResult.HasGuard;
                    common &= childOptions;
                    // Once a child is not excluded, no bit is common to all children and a failure
                    // was seen, nothing more can change, so None is returned early.
                    if ((result & ActionResult.Excluded) == 0 && common == Options2.None && failure != null)
                        return ActionResult.None;
                }
                options |= common;
                // The caller's Forbidden is kept only if every child set it. Example: children
                // with Forbidden|ValueRequired and with ValueRequired add ValueRequired and clear
                // Forbidden.
                options &= common | ~Options2.Forbidden;
                if ((result & ActionResult.Excluded) != 0)
                    return result & ~ActionResult.HasGuard;
                return result;
            }
            default:
                failure = null;
                return ActionResult.Failed;
        }
    }

    private ActionResult EvaluateCondition<AtomAccessorT>(ChangeRecord record, bjb condition, AtomAccessorT accessor, ref string key, ref Options2 options, out bjb failure)
        where AtomAccessorT : IAtomAccessor
    {
        failure = null;
        // Whether the condition's slot is set. A cmt command is consulted only when it is, and can
        // switch the condition back to unset.
        bool set = IsSlotSet(record, condition);
        cmt command = set ? condition as cmt : null;
        switch (command == null ? oj.None : command.Kind())
        {
            // NameList needs an accessor that accepts all keys, or NotSupportedException is
            // thrown. The condition counts as unset when the key equals any listed name.
            case oj.NameList:
                if (!accessor.AcceptsAll())
                    throw new NotSupportedException(StringTable.adwg(1990297646));
                if (key == null)
                    key = accessor.GetKey();
                if (key != null)
                {
                    foreach (string name in ((bfr)command).udf)
                    {
                        if (key == name)
                        {
                            set = false;
                            break;
                        }
                    }
                }
                break;
            // Mask applies only when the accessor allows it, and a key that Matches the mask under
            // format makes the condition unset.
            case oj.Mask:
                if (accessor.__na32f3bc25ddd3073cada4ab7())
                {
                    if (key == null)
                        key = accessor.GetKey();
                    if (accessor.Matches(key, format, ((ShapeMaskCommand)command).mask))
                        set = false;
                }
                break;
        }

        ActionResult result = ActionResult.None;
        ayl conditions = condition.vaz;
        if (!set)
        {
            // Unset with RequiresSet, or set with RequiresUnset, excludes the field from the
            // rules.
            if ((conditions & ayl.RequiresSet) != 0)
                return ActionResult.Excluded;
            if ((conditions & ayl.AllowIfUnset) != 0)
                options &= ~Options2.Forbidden;
            else if ((conditions & ayl.ForbidIfUnset) != 0)
                options = (options & ~Options2.Forbidden) | Options2.Forbidden;
            if ((conditions & ayl.RequireValueIfUnset) != 0)
                options |= Options2.ValueRequired;
            if ((conditions & ayl.UniqueIfUnset) != 0)
                result |= ActionResult.Unique;
        }
        else
        {
            if ((conditions & ayl.RequiresUnset) != 0)
                return ActionResult.Excluded;
            if ((conditions & ayl.RequiresSet) != 0)
            {
                // failure is overwritten by each later matching rule, so the reported failure is
                // the last of RequiresSet, ForbidIfSet, RequireValueIfSet and UniqueIfSet that
                // applies.
                failure = condition;
                if (failure is cmt)
                    result |= ActionResult.HasGuard;
            }
            if ((conditions & ayl.AllowIfSet) != 0)
            {
                options &= ~Options2.Forbidden;
            }
            else if ((conditions & ayl.ForbidIfSet) != 0)
            {
                options = (options & ~Options2.Forbidden) | Options2.Forbidden;
                failure = condition;
            }
            if ((conditions & ayl.RequireValueIfSet) != 0)
            {
                options |= Options2.ValueRequired;
                failure = condition;
            }
            if ((conditions & ayl.UniqueIfSet) != 0)
            {
                failure = condition;
                result |= ActionResult.Unique;
            }
        }
        return result;
    }

    /// <summary>
    /// Follows the chain of definitions: each definition names its successor through
    /// ConfigTables.znh, given the previous name. The chain stops when a definition names itself or
    /// KnownNames.None.
    /// </summary>
    protected static BoundValue ResolveFinalDefinition(BoundValue definition, IAtomTable table, ParseContext context, Atom atom, Atom value)
    {
        KnownNames previous = KnownNames.None;
        while (true)
        {
            KnownNames next = definition.__n307a92e59c62fceadecb39db(table, context, atom, value, previous);
            if (next == definition.ygd || next == KnownNames.None)
                return definition;
            previous = definition.ygd;
            definition = ConfigTables.znh(next);
        }
    }

    public override void Dispose()
    {
        // BoundsSource is set to null after disposal, so a second Dispose does not dispose it
        // again.
        if (BoundsSource != null)
        {
            BoundsSource.Dispose();
            BoundsSource = null;
        }
        base.Dispose();
    }

    public cka GetStatusKind()
    {
        // AnyKind takes precedence over ReadOnly, and only when neither holds are the default
        // kinds passed through AdjustFlags.
        if (IsAnyKind())
            return cka.AllKinds;
        if (IsReadOnly())
            return cka.ReadOnlyKinds;
        return AdjustFlags(cka.DefaultKinds);
    }

    public override long GetLength()
    {
        return allowedFlags;
    }

    public override bool TryReadToken(out int number, out int generation, out TokenReaderBase.wz kind)
    {
        ParseContext context;
        // lastIndex 1 reads a page segment and 2 a tagged content entry, both at aape. Any other
        // value gives false with zero outputs.
        switch (lastIndex)
        {
            case 1:
                context = segments[aape].qem;
                kind = TokenReaderBase.wz.Page;
                break;
            case 2:
                context = tags[aape].aikh.emk;
                kind = TokenReaderBase.wz.Content;
                break;
            default:
                number = 0;
                generation = 0;
                kind = TokenReaderBase.wz.None;
                return false;
        }
        number = context.amud;
        generation = context.amue;
        return true;
    }

    public override dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd.dje_zFSEDBSPD_ejd CreateReader()
    {
        // EnsureSupported runs before the shared reader from aany is returned.
        EnsureSupported();
        return aany.aaut;
    }

    public bool IsGroupLocked()
    {
        return ErrorReporter.pxg(format);
    }

    /// <summary>
    /// Also backs slot -2 in IsSlotSet.
    /// </summary>
    public bool IsReadOnly()
    {
        return ErrorReporter.pwy(format);
    }

    /// <summary>
    /// Also backs slot -3 in IsSlotSet.
    /// </summary>
    public bool IsHidden()
    {
        return ErrorReporter.pwz(format);
    }
}
