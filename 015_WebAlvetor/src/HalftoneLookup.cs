/// <summary>
/// Resolves a KnownNames value from one entry of a dictionary atom. The base Resolve reads
/// LookupKey and canonicalizes it through the IAtomTable. It then matches the entry by name against
/// NamedValues or by integer against IndexedValues. An end atom yields MatchedValue and other
/// misses yield DefaultValue; a zero in either falls through to NoMatch. Four nested subclasses
/// override Resolve for name-field, owner-based name, masked-integer and multi-key matching, and
/// they are built only through the static factories. The tables are filled once in constructors and
/// shared with copies.
/// </summary>
internal class HalftoneLookup : BoundValue {
    public readonly string LookupKey;
    public readonly KnownNames MatchedValue;
    public readonly KnownNames DefaultValue;
    /// <summary>
    /// Set only by the string-keyed constructors. When non-null, Resolve uses it in preference to
    /// IndexedValues.
    /// </summary>
    public readonly System.Collections.Generic.SortedList<string, KnownNames> NamedValues;
    /// <summary>
    /// Set only by the integer-keyed constructors. Resolve consults it only when NamedValues is
    /// null.
    /// </summary>
    public readonly System.Collections.Generic.SortedList<int, KnownNames> IndexedValues;

    /// <summary>
    /// Leaves both tables null, so Resolve can only return MatchedValue for an end atom, then
    /// DefaultValue.
    /// </summary>
    public HalftoneLookup(ObjectReference reference, KnownNames kind, string label, string key, KnownNames matched, KnownNames fallback) : base(reference, kind, label) {
        LookupKey = key; MatchedValue = matched; DefaultValue = fallback;
    }

    public HalftoneLookup(ObjectReference reference, KnownNames kind, string label, string key, KnownNames matched, KnownNames fallback, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) : base(reference, kind, label) {
        LookupKey = key; MatchedValue = matched; DefaultValue = fallback;
        // Capacity is sized to the entries. SortedList.Add throws on a duplicate key, so every
        // entry must have a distinct key.
        NamedValues = new System.Collections.Generic.SortedList<string, KnownNames>(entries.Length, TokenReaderBase.GetOrdinalComparer());
        for (int index = 0; index < entries.Length; index++) {
            NamedValues.Add(entries[index].Key, entries[index].Value);
        }
    }

    public HalftoneLookup(ObjectReference reference, KnownNames kind, string label, string key, KnownNames matched, KnownNames fallback, System.Collections.Generic.KeyValuePair<int, KnownNames>[] entries) : base(reference, kind, label) {
        LookupKey = key; MatchedValue = matched; DefaultValue = fallback;
        IndexedValues = new System.Collections.Generic.SortedList<int, KnownNames>(entries.Length);
        for (int index = 0; index < entries.Length; index++) {
            IndexedValues.Add(entries[index].Key, entries[index].Value);
        }
    }

    /// <summary>
    /// Omits the kind and leaves MatchedValue and DefaultValue at zero, so every miss resolves to
    /// NoMatch.
    /// </summary>
    private HalftoneLookup(ObjectReference reference, string label, string key, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) : base(reference, label) {
        LookupKey = key;
        NamedValues = new System.Collections.Generic.SortedList<string, KnownNames>(entries.Length, TokenReaderBase.GetOrdinalComparer());
        for (int index = 0; index < entries.Length; index++) {
            NamedValues.Add(entries[index].Key, entries[index].Value);
        }
    }

    private HalftoneLookup(ObjectReference reference, string label, string key, System.Collections.Generic.KeyValuePair<int, KnownNames>[] entries) : base(reference, label) {
        LookupKey = key;
        IndexedValues = new System.Collections.Generic.SortedList<int, KnownNames>(entries.Length);
        for (int index = 0; index < entries.Length; index++) {
            IndexedValues.Add(entries[index].Key, entries[index].Value);
        }
    }

    /// <summary>
    /// The tables are assigned by reference, so a bound copy shares them with its source.
    /// </summary>
    private HalftoneLookup(HalftoneLookup source, BindingArgument[] arguments) : base(source, arguments) {
        LookupKey = source.LookupKey; MatchedValue = source.MatchedValue; DefaultValue = source.DefaultValue; NamedValues = source.NamedValues; IndexedValues = source.IndexedValues;
    }

    /// <summary>
    /// Integer-keyed table under a string-table key. An entry of 6 resolves to Type6Halftone, while
    /// any integer outside 1, 6, 10 and 16 yields NoMatch, because this constructor leaves
    /// DefaultValue zero.
    /// </summary>
    public readonly static ExpressionBuilder StandardHalftones = CreateHalftone(BoundValue.GetDefaultReference(), Options2.Immutable, StringTable.GetString(1990483648), new System.Collections.Generic.KeyValuePair<int, KnownNames>[] {
        Pair(1, KnownNames.Type1Halftone),
        Pair(6, KnownNames.Type6Halftone),
        Pair(10, KnownNames.Type10Halftone),
        Pair(16, KnownNames.Type16Halftone),
    });

    [System.Runtime.CompilerServices.SpecialName]
    public override Mode ResultKind() {
        return Mode.Lookup;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsFallbackAllowed() {
        return true;
    }

    public override KnownNames Resolve(IAtomTable table, ParseContext context, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom owner, KnownNames expected) {
        // Anything other than a dictionary resolves to NoMatch without consulting MatchedValue or
        // DefaultValue.
        AtomDictionary dictionary = atom as AtomDictionary;
        if (dictionary == null) {
            return NoMatch;
        }

        // The entry is canonicalized before any type test, so the checks below see the resolved
        // atom.
        atom = table.Canonicalize(dictionary[LookupKey]);
        KnownNames found;
        if (NamedValues != null) {
            NameAtom name = atom as NameAtom;
            if (name == null) {
                // Missing / wrong type.
                if (TokenReaderBase.IsEndAtom(atom)) {
                    if (MatchedValue != 0) {
                        return MatchedValue;
                    } else {
                        return NoMatch;
                    }
                }
            }
            else if (NamedValues.TryGetValue(name.Text, out found)) {
                return found;
            }
        } else if (IndexedValues != null) {
            AtomValue value = atom as AtomValue;
            if (value == null) {
                // Missing / wrong type.
                if (TokenReaderBase.IsEndAtom(atom)) {
                    if (MatchedValue != 0) {
                        return MatchedValue;
                    } else {
                        return NoMatch;
                    }
                }
            } else if (IndexedValues.TryGetValue(value.IntegerValue, out found)) {
                return found;
            }
        }
        else if (MatchedValue != 0) {
            if (TokenReaderBase.IsEndAtom(atom)) {
                return MatchedValue;
            }
        }
        // Final fallback shared by every miss; a zero DefaultValue gives NoMatch.
        if (DefaultValue != 0) {
            return DefaultValue;
        }
        return NoMatch;
    }

    /// <summary>
    /// The factories below return the nested subclasses through the base type. Each subclass passes
    /// BoundValue.GetDefaultReference as its object reference.
    /// </summary>
    public static HalftoneLookup CreateMultiKey(KnownNames kind, string label, string[] nameKeys, string[] valueKeys, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) {
        return new MultiKeyLookup(kind, label, nameKeys, valueKeys, entries);
    }

    public static HalftoneLookup CreateNameOnly(KnownNames kind, string label, string key, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) {
        return new NameOnlyLookup(kind, label, key, entries);
    }

    public static HalftoneLookup CreateNamed(KnownNames kind, string label, string key, KnownNames matched, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) {
        return new NameFieldLookup(kind, label, key, matched, entries);
    }

    public static HalftoneLookup CreateMasked(KnownNames kind, string label, string key, KnownNames matched, int mask, System.Collections.Generic.KeyValuePair<int, KnownNames>[] entries) {
        return new MaskedIndexLookup(kind, label, key, matched, mask, entries);
    }

    /// <summary>
    /// Both overloads use the same string-table label and leave the matched and default values at
    /// zero.
    /// </summary>
    public static ExpressionBuilder CreateHalftone(ObjectReference reference, Options2 options, string key, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) {
        return new BoundValue.Builder(new HalftoneLookup(reference, StringTable.GetString(1990290426),
            key, entries), options);
    }

    public static ExpressionBuilder CreateHalftone(ObjectReference reference, Options2 options, string key, System.Collections.Generic.KeyValuePair<int, KnownNames>[] entries) {
        return new BoundValue.Builder(new HalftoneLookup(reference, StringTable.GetString(1990290426),
            key, entries), options);
    }

    private static System.Collections.Generic.KeyValuePair<string, KnownNames> Pair(string key, KnownNames value) {
        return new System.Collections.Generic.KeyValuePair<string, KnownNames>(key, value);
    }

    private static System.Collections.Generic.KeyValuePair<int, KnownNames> Pair(int key, KnownNames value) {
        return new System.Collections.Generic.KeyValuePair<int, KnownNames>(key, value);
    }

    /// <summary>
    /// Name-keyed lookup whose constructor passes matched as both MatchedValue and DefaultValue.
    /// </summary>
    private sealed class NameFieldLookup : HalftoneLookup {
        public NameFieldLookup(KnownNames kind, string label, string key, KnownNames matched, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) : base(BoundValue.GetDefaultReference(), kind, label, key, matched, matched, entries) {
        }

        /// <summary>
        /// Requires atom to be a dictionary; any other atom gives NoMatch.
        /// </summary>
        public override KnownNames Resolve(IAtomTable table, ParseContext context, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom owner, KnownNames expected) {
            AtomDictionary dictionary = atom as AtomDictionary;
            if (dictionary == null) {
                return NoMatch;
            }

            atom = table.Canonicalize(dictionary[LookupKey]);
            NameAtom name = atom as NameAtom;
            if (name == null) {
                // When the entry is not a name, the atom that table.Intern returns for LookupKey
                // itself is tried instead.
                name = table.Intern(LookupKey) as NameAtom;
            }
            KnownNames found;
            if (name != null && NamedValues.TryGetValue(name.Text, out found)) {
                return found;
            }

            // Without a list under this key, a single name decides whether the fallback continues:
            // first under one key, and only if that holds no name, under another. A name under the
            // first key that differs returns DefaultValue without checking the second key.
            AtomList list = table.Canonicalize(dictionary[StringTable.GetString(1990483343)]) as AtomList;
            if (list == null) {
                name = table.Canonicalize(dictionary[StringTable.GetString(1990499613)]) as NameAtom;
                if (name != null) {
                    if (name.Text != StringTable.GetString(1990483908)) {
                        return DefaultValue;
                    }
                } else {
                    name = table.Canonicalize(dictionary[StringTable.GetString(1990524616)]) as NameAtom;
                    if (name == null || name.Text != StringTable.GetString(1990499776)) {
                        return DefaultValue;
                    }
                }
            } else if (list.Count > 0) {
                int index = 0;
                int count = list.Count;
                for (; index < count; index++) {
                    AtomDictionary item = table.Canonicalize(list[index]) as AtomDictionary;
                    if (item != null) {
                        name = table.Canonicalize(item[StringTable.GetString(1990499613)]) as NameAtom;
                        if (name != null) {
                            if (name.Text == StringTable.GetString(1990483908)) {
                                break;
                            }
                        } else {
                            name = table.Canonicalize(item[StringTable.GetString(1990524616)]) as NameAtom;
                            if (name != null && name.Text == StringTable.GetString(1990499776)) {
                                break;
                            }
                        }
                    }
                }
                if (index >= count) {
                    return DefaultValue;
                }
            } else {
                return DefaultValue;
            }

            // Reached only after the test passed: an end atom for LookupKey gives MatchedValue,
            // and anything else gives DefaultValue.
            if (!TokenReaderBase.IsEndAtom(atom)) {
                return DefaultValue;
            }
            return MatchedValue;
        }
    }

    /// <summary>
    /// Reads LookupKey from the owner dictionary rather than from the atom, which is why
    /// RequiresParent returns true. Both fallbacks are None, so only a table hit avoids NoMatch.
    /// </summary>
    private sealed class NameOnlyLookup : HalftoneLookup {
        public NameOnlyLookup(KnownNames kind, string label, string key, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) : base(BoundValue.GetDefaultReference(), kind, label, key, KnownNames.None, KnownNames.None, entries) {
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool RequiresParent() {
            return true;
        }

        public override KnownNames Resolve(IAtomTable table, ParseContext context, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom owner, KnownNames expected) {
            AtomDictionary dictionary = owner as AtomDictionary;
            if (dictionary == null) {
                return NoMatch;
            }

            // The atom itself must still be a dictionary, even though its entries are not read
            // here.
            if (!(atom is AtomDictionary)) {
                return NoMatch;
            }

            NameAtom name = table.Canonicalize(dictionary[LookupKey]) as NameAtom;
            KnownNames found;
            if (name != null && NamedValues.TryGetValue(name.Text, out found)) {
                return found;
            }
            return NoMatch;
        }
    }

    private sealed class MaskedIndexLookup : HalftoneLookup {
        /// <summary>
        /// Bit mask applied to the entry's integer before the table lookup.
        /// </summary>
        public readonly int IndexMask;

        public MaskedIndexLookup(KnownNames kind, string label, string key, KnownNames matched, int mask, System.Collections.Generic.KeyValuePair<int, KnownNames>[] entries) : base(BoundValue.GetDefaultReference(), kind, label, key, matched, matched, entries) {
            IndexMask = mask;
        }

        public override KnownNames Resolve(IAtomTable table, ParseContext context, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom owner, KnownNames expected) {
            AtomDictionary dictionary = atom as AtomDictionary;
            if (dictionary == null) {
                return NoMatch;
            }

            atom = table.Canonicalize(dictionary[LookupKey]);
            AtomValue value = atom as AtomValue;
            if (value == null) {
                // As in NameFieldLookup, a non-integer entry falls back to the atom that
                // table.Intern returns for LookupKey.
                value = table.Intern(LookupKey) as AtomValue;

                // The Field record is tried only when expected is not Field. The nested call
                // passes Field, so if that record is another MaskedIndexLookup, its own check
                // skips this branch and recursion stops at one level. The reassigned entry atom,
                // not the dictionary, is passed on.
                if (value == null && expected != KnownNames.Field && ((HalftoneLookup)table.CreateRecord(KnownNames.Field)).Resolve(table, context, atom, owner, KnownNames.Field) != NoMatch) {
                    if (TokenReaderBase.IsEndAtom(atom)) {
                        return MatchedValue;
                    }
                    return DefaultValue;
                }
            }

            KnownNames found;
            // A missing value looks up key 0. Otherwise the integer is masked first, e.g. 35 & 15
            // = 3 looks up key 3.
            if (IndexedValues.TryGetValue(value == null ? 0 : value.IntegerValue & IndexMask, out found)) {
                return found;
            }
            // Here DefaultValue equals the matched value given to the constructor.
            return DefaultValue;
        }
    }

    /// <summary>
    /// Matches the atom against entries of the owner dictionary. Name keys hold a name or a list of
    /// names, and value keys hold a value or a list of values. The atom's position in a value list
    /// picks the name at the same position.
    /// </summary>
    private sealed class MultiKeyLookup : HalftoneLookup {
        public readonly string[] NameKeys;
        public readonly string[] ValueKeys;

        /// <summary>
        /// LookupKey is null here; only NameKeys and ValueKeys are read.
        /// </summary>
        public MultiKeyLookup(KnownNames kind, string label, string[] nameKeys, string[] valueKeys, System.Collections.Generic.KeyValuePair<string, KnownNames>[] entries) : base(BoundValue.GetDefaultReference(), kind, label, null, KnownNames.None, KnownNames.None, entries) {
            NameKeys = nameKeys; ValueKeys = valueKeys;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool RequiresParent() {
            return true;
        }

        public override KnownNames Resolve(IAtomTable table, ParseContext context, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom owner, KnownNames expected) {
            AtomDictionary dictionary = owner as AtomDictionary;
            if (dictionary == null) {
                return NoMatch;
            }

            if (!(atom is AtomDictionary)) {
                return NoMatch;
            }

            // Only the first name key whose entry is not an end atom is used; the break stops
            // later name keys from being tried even when no value key matched.
            for (int nameIndex = 0; nameIndex < NameKeys.Length; nameIndex++) {
                WebAlvetor.IG.Atoms.Atom subtype = table.Canonicalize(dictionary[NameKeys[nameIndex]]);
                if (!TokenReaderBase.IsEndAtom(subtype)) {
                    for (int valueIndex = 0; valueIndex < ValueKeys.Length; valueIndex++) {
                        WebAlvetor.IG.Atoms.Atom candidate = table.Canonicalize(dictionary[ValueKeys[valueIndex]]);
                        // A true result from TryResolve ends the search, even when the resolved
                        // value is NoMatch.
                        if (!TokenReaderBase.IsEndAtom(candidate) && TryResolve(table, atom, subtype, candidate, out KnownNames found)) {
                            return found;
                        }
                    }
                    break;
                }
            }
            return NoMatch;
        }

        /// <summary>
        /// Returns true as soon as the candidate, or one element of a candidate list, equals the
        /// atom, even if ResolveAt then finds no name.
        /// </summary>
        private bool TryResolve(IAtomTable table, WebAlvetor.IG.Atoms.Atom atom, WebAlvetor.IG.Atoms.Atom subtype, WebAlvetor.IG.Atoms.Atom candidate, out KnownNames found) {
            // Direct comparison.
            if (WebAlvetor.IG.Atoms.Atom.AreEqual(candidate, atom)) {
                found = ResolveAt(table, subtype, 0);
                return true;
            }

            // Search for the value in the array.
            AtomList list = candidate as AtomList;
            if (list != null) {
                for (int index = 0, count = list.Count; index < count; index++) {
                    if (WebAlvetor.IG.Atoms.Atom.AreEqual(table.Canonicalize(list[index]), atom)) {
                        found = ResolveAt(table, subtype, index);
                        return true;
                    }
                }
            }

            // Fall through.
            found = NoMatch;
            return false;
        }

        /// <summary>
        /// Position 0 with a single name looks that name up; otherwise the name at that position in
        /// a subtype list is used. For example, subtype [A, B] with a match at index 1 looks up B,
        /// while a single name with position 1 gives NoMatch.
        /// </summary>
        private KnownNames ResolveAt(IAtomTable table, WebAlvetor.IG.Atoms.Atom subtype, int position) {
            KnownNames found;
            NameAtom name;
            if (position <= 0) {
                name = subtype as NameAtom;
                if (name != null) {
                    if (!NamedValues.TryGetValue(name.Text, out found)) {
                        return NoMatch;
                    }
                    return found;
                }
            }
            AtomList list = subtype as AtomList;
            if (list != null && list.Count > position) {
                name = table.Canonicalize(list[position]) as NameAtom;
                if (name != null && NamedValues.TryGetValue(name.Text, out found)) {
                    return found;
                }
            }
            return NoMatch;
        }
    }
}
