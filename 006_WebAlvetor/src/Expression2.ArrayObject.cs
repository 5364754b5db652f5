internal abstract partial class Expression2 : RegisterOperandBase {
    internal partial class XmlAttributeHost : Expression2.ScriptObject, Expression2.IXmlNodeProvider {
        internal sealed partial class AttributeNodeSet : Expression2.ScriptObject {
            /// <summary>
            /// Resolves a member read on an attribute node set by returning the value of the
            /// matching XML attribute of the wrapped element. Names with no matching attribute fall
            /// through to the ordinary ScriptObject lookup. On success, owner is the target and
            /// holder is this object, the one whose FindMember ran, which need not be the same
            /// object as the target.
            /// </summary>
            internal override Evaluator FindMember(
                    Expression2.ScriptObject target, string name, out Expression2.ScriptObject owner, out Expression2.ScriptObject holder) {
                // Only AttributeNodeSet targets have an element to search. Any other target,
                // including null (the as-cast gives null), goes straight to the base lookup.
                Expression2.XmlAttributeHost.AttributeNodeSet nodeSet = target as Expression2.XmlAttributeHost.AttributeNodeSet;
                if (nodeSet == null) {
                    return base.FindMember(target, name, out owner, out holder);
                }

                // The XmlAttributeCollection indexer matches the qualified name exactly and gives
                // null when nothing has that name. This cheap lookup is tried before any comparer
                // scan.
                System.Xml.XmlAttribute attribute = nodeSet.element.Attributes[name];
                if (attribute == null) {
                    // GetComparer supplies the name rule in force for this set. Only a comparer
                    // looser than an exact match can find an attribute that the indexer missed.
                    System.Collections.Generic.IEqualityComparer<string> comparer = nodeSet.GetComparer();
                    // This is a reference test against the shared Ordinal instance: an ordinal
                    // comparer cannot match anything the exact indexer missed, so the scan is
                    // skipped. Any other comparer object, even one that behaves ordinally, still
                    // scans.
                    if (comparer == System.StringComparer.Ordinal) {
                        return base.FindMember(target, name, out owner, out holder);
                    }

                    // Linear scan in document order, where the first attribute the comparer
                    // accepts wins. Example with a case-insensitive comparer: looking up "width"
                    // on an element that carries "Width" finds "Width" here after the indexer
                    // returned null.
                    foreach (System.Xml.XmlAttribute candidate in nodeSet.element.Attributes) {
                        if (comparer.Equals(candidate.Name, name)) {
                            attribute = candidate;
                            break;
                        }
                    }

                    // Neither the exact lookup nor the comparer scan matched, so ordinary members
                    // of the set (its own keys and prototype members) get their chance.
                    if (attribute == null) {
                        return base.FindMember(target, name, out owner, out holder);
                    }
                }

                owner = target;
                holder = this;
                // The attribute text is wrapped as it stands in a new StringValue, with no
                // conversion to number or boolean, so "10" reads back as a string. The value is
                // the text at the moment of the read, and later attribute changes do not alter it.
                return new Expression2.StringValue(attribute.Value);
            }

            /// <summary>
            /// This delegates to the shared SetMemberCore path. It does not go through the
            /// attribute-writing SetValue below.
            /// </summary>
            public override Expression2 Declare(Evaluator2 evaluator, string name, Expression2 value) {
                return SetMemberCore(evaluator, name, value);
            }

            /// <summary>
            /// The index-carrying overload goes to SetMemberCore with the receiver, so indexed
            /// writes never touch the XML attributes. Only the name-only overload below creates or
            /// changes attributes.
            /// </summary>
            public override Expression2 SetValue(Evaluator2 evaluator, uint index, string name, Expression2.ScriptObject receiver, Expression2 value) {
                return SetMemberCore(evaluator, name, receiver, value);
            }

            /// <summary>
            /// Stores a member as the text form of the value in an XML attribute. It reuses an
            /// attribute that matches by exact name or by the set's comparer, and appends a new one
            /// otherwise. Returns null on success and the conversion error otherwise; the receiver
            /// argument is not used here.
            /// </summary>
            public override Expression2 SetValue(Evaluator2 evaluator, string name, Expression2.ScriptObject receiver, Expression2 value) {
                System.Xml.XmlAttribute attribute;
                string text;
                // Conversion runs before any lookup, so a failing ToText leaves the element
                // untouched and its error is handed back unchanged.
                Expression2 error = value.ToText(evaluator, out text);
                if (error != null) {
                    return error;
                }

                // Exact-name match first. An existing attribute keeps its place among the others,
                // and only its value is replaced.
                attribute = element.Attributes[name];
                if (attribute != null) {
                    attribute.Value = text;
                    return null;
                }

                System.Collections.Generic.IEqualityComparer<string> comparer = GetComparer();
                // Same reference test as in FindMember: with the Ordinal instance the scan is
                // skipped, and a miss leads straight to creating a new attribute.
                if (comparer != System.StringComparer.Ordinal) {
                    // Example with a case-insensitive comparer: writing "id" on an element that
                    // has "ID" updates "ID" instead of adding a second attribute that differs only
                    // in case.
                    foreach (System.Xml.XmlAttribute candidate in element.Attributes) {
                        if (comparer.Equals(candidate.Name, name)) {
                            attribute = candidate;
                            break;
                        }
                    }

                    if (attribute != null) {
                        attribute.Value = text;
                        return null;
                    }
                }

                // The new attribute comes from the element's owner document, keeps the caller's
                // spelling and is appended after the existing ones. Later reads with that exact
                // name then hit the indexer fast path.
                attribute = element.OwnerDocument.CreateAttribute(name);
                attribute.Value = text;
                element.Attributes.Append(attribute);
                return null;
            }

            /// <summary>
            /// True when HasOwnKey reports the name or the base check finds it. Because of the
            /// short-circuit, the base check runs only when HasOwnKey says false.
            /// </summary>
            public override bool HasProperty(string name) {
                return HasOwnKey(name) ||
                        base.HasProperty(name);
            }

            /// <summary>
            /// Removes the matching XML attribute and returns true, using the same two-stage match
            /// as FindMember and SetValue. When no attribute matches, the result is whatever the
            /// base Delete reports for an ordinary member of that name.
            /// </summary>
            public override bool Delete(string name) {
                // Exact-name match first. Removal through the collection takes the attribute off
                // the element itself.
                System.Xml.XmlAttribute attribute = element.Attributes[name];
                if (attribute != null) {
                    element.Attributes.Remove(attribute);
                    return true;
                }

                System.Collections.Generic.IEqualityComparer<string> comparer = GetComparer();
                // With the shared Ordinal instance no further attribute could match, so the call
                // goes to the base Delete without scanning.
                if (comparer == System.StringComparer.Ordinal) {
                    return base.Delete(name);
                }

                // The first comparer match in document order is the one removed. If a loose
                // comparer matches several attributes, one call removes only one of them.
                foreach (System.Xml.XmlAttribute candidate in element.Attributes) {
                    if (comparer.Equals(candidate.Name, name)) {
                        attribute = candidate;
                        break;
                    }
                }

                // Neither rule matched, so an ordinary member of that name may still be deleted by
                // the base.
                if (attribute == null) {
                    return base.Delete(name);
                }

                element.Attributes.Remove(attribute);
                return true;
            }

            /// <summary>
            /// Enumerates the element's attributes as name/ContextPair entries, each pairing the
            /// owning node set with a StringValue of the attribute text. One object serves as both
            /// enumerable and enumerator: state 0 means ready to start, 1 means positioned on an
            /// entry, and -1 is set while a step runs. -2 is the state in which GetEnumerator may
            /// hand out this same object, and Dispose also sets it. Owner must be set before the
            /// first MoveNext, since that step dereferences it.
            /// </summary>
            internal sealed class AttributeEntryIterator : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, ContextPair>>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, ContextPair>>, System.Collections.IEnumerator, System.IDisposable {
                private int state;

                /// <summary>
                /// The entry produced by the last successful MoveNext, returned by both Current
                /// properties.
                /// </summary>
                private System.Collections.Generic.KeyValuePair<string, ContextPair> current;

                /// <summary>
                /// The thread that constructed the iterator. GetEnumerator reuses this instance
                /// only on that thread.
                /// </summary>
                private int ownerThreadId;

                public Expression2.XmlAttributeHost.AttributeNodeSet Owner;

                /// <summary>
                /// The collection captured on the first step. Dispose clears it, which ends
                /// enumeration.
                /// </summary>
                private System.Xml.XmlAttributeCollection attributes;

                /// <summary>
                /// Position of the entry last yielded. It starts at 0 and grows by one per later
                /// step.
                /// </summary>
                private int index;

                /// <summary>
                /// Attribute count read once on the first step, so attributes appended during
                /// enumeration are not visited.
                /// </summary>
                private int count;

                [System.Diagnostics.DebuggerHiddenAttribute]
                public AttributeEntryIterator(int initialState) {
                    state = initialState;
                    ownerThreadId = System.Environment.CurrentManagedThreadId;
                }

                [System.Diagnostics.DebuggerHiddenAttribute]
                void System.IDisposable.Dispose() {
                    // Dropping the collection and returning to -2 means any later MoveNext falls
                    // into the default branch and returns false.
                    attributes = null;
                    state = -2;
                }

                /// <summary>
                /// The first call (state 0) captures the collection and its count, and later calls
                /// (state 1) advance the index. Example: an element with attributes a and b yields
                /// a at index 0 and b at index 1. On the third call, index 2 equals count 2 and
                /// false is returned.
                /// </summary>
                bool System.Collections.IEnumerator.MoveNext() {
                    switch (state) {
                    case 0:
                        // The state is set to -1 before the work, so an exception thrown during
                        // this step leaves the iterator in a state where further MoveNext calls
                        // return false.
                        state = -1;
                        attributes = Owner.element.Attributes;
                        index = 0;
                        count = attributes.Count;
                        break;
                    case 1:
                        state = -1;
                        index++;
                        break;
                    default:
                        return false;
                    }

                    // An element with no attributes gives count 0, so the first call returns false
                    // without reading any item.
                    if (index >= count) {
                        return false;
                    }

                    System.Xml.XmlAttribute attribute = attributes[index];
                    // A new StringValue is built per step, so each entry carries the attribute
                    // text at the moment it was reached.
                    current = new System.Collections.Generic.KeyValuePair<string, ContextPair>(
                            attribute.Name,
                            new ContextPair(Owner, new Expression2.StringValue(attribute.Value)));
                    // Returning to 1 makes the next call take the advance branch.
                    state = 1;
                    return true;
                }

                System.Collections.Generic.KeyValuePair<string, ContextPair> System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, ContextPair>>.Current {
                    [System.Diagnostics.DebuggerHiddenAttribute]
                    get {
                        return current;
                    }
                }

                [System.Diagnostics.DebuggerHiddenAttribute]
                void System.Collections.IEnumerator.Reset() {
                    // Restarting is not supported. A new pass has to come from GetEnumerator.
                    throw new System.NotSupportedException();
                }

                object System.Collections.IEnumerator.Current {
                    [System.Diagnostics.DebuggerHiddenAttribute]
                    get {
                        // The struct entry is boxed here, so a caller holding the returned object
                        // is not affected by later steps.
                        return current;
                    }
                }

                /// <summary>
                /// Hands out this same object only when it is in state -2 and the caller is on the
                /// creating thread. Otherwise a fresh iterator starting at state 0 shares the
                /// Owner. Either way, the result is positioned before the first entry.
                /// </summary>
                [System.Diagnostics.DebuggerHiddenAttribute]
                System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, ContextPair>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, ContextPair>>.GetEnumerator() {
                    Expression2.XmlAttributeHost.AttributeNodeSet.AttributeEntryIterator iterator;
                    if (state == -2 &&
                            ownerThreadId == System.Environment.CurrentManagedThreadId) {
                        // Claiming the instance moves it from -2 to 0, so a second GetEnumerator
                        // on the same object builds a new iterator instead of sharing one
                        // position.
                        state = 0;
                        iterator = this;
                    }
                    else {
                        iterator = new Expression2.XmlAttributeHost.AttributeNodeSet.AttributeEntryIterator(0);
                        iterator.Owner = Owner;
                    }

                    return iterator;
                }

                [System.Diagnostics.DebuggerHiddenAttribute]
                System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                    // The non-generic form routes through the generic GetEnumerator, so both
                    // follow the same reuse rule.
                    return ((
                            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, ContextPair>>)this).GetEnumerator();
                }
            }

            /// <summary>
            /// Pairs a key with a comparer so Matches can serve as a name predicate. Both fields
            /// must be set before Matches runs, because a null Comparer throws
            /// NullReferenceException there.
            /// </summary>
            internal sealed class AttributeKeyMatcher {
                public System.Collections.Generic.IEqualityComparer<string> Comparer;

                public string Key;

                public AttributeKeyMatcher() {
                }

                internal bool Matches(string name) {
                    // The candidate is passed first and Key second. For the symmetric
                    // StringComparer comparers, that order does not change the result.
                    return Comparer.Equals(name, Key);
                }
            }
        }
    }

    /// <summary>
    /// Auto layout lets the runtime order the fields as it likes, so this struct cannot be passed
    /// to unmanaged code by layout.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(
            System.Runtime.InteropServices.LayoutKind.Auto)]
    internal struct Realm {
        /// <summary>
        /// The string comparison rule the realm carries. A default(Realm) leaves it null, since
        /// only the constructor sets it.
        /// </summary>
        public System.StringComparer Comparer;

        public Realm(System.StringComparer comparer) {
            Comparer = comparer;
        }
    }

    /// <summary>
    /// Script object that exposes the paint of an AtomBase as color values. Instances built from a
    /// ConversionContext wrap an atom, while the protected constructor builds the prototype. The
    /// prototype's accessors read and replace the atom's _fillPaint on whichever ColorPropertyNode
    /// they are called for.
    /// </summary>
    internal class ColorPropertyNode : Expression2.ScriptObject {
        /// <summary>
        /// The atom whose _fillPaint the accessors read and replace. It stays null on prototype
        /// objects made with the protected constructor.
        /// </summary>
        private AtomBase colorData;

        protected ColorPropertyNode(Expression2.Realm realm, Expression2.ScriptObject prototype, Expression2.FunctionObject function) : base(realm, prototype, function) {
        }

        /// <summary>
        /// The atom is held by reference, so paint written through the accessors changes that atom
        /// itself.
        /// </summary>
        public ColorPropertyNode(Expression2.ConversionContext context, AtomBase atom) : base(context.CreateContext(), context.informationOps, context.notFunction) {
            colorData = atom;
        }

        /// <summary>
        /// Builds the prototype that carries the color accessors, not an object wrapping an atom.
        /// </summary>
        public static Expression2.ColorPropertyNode Create(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) {
            return new Expression2.ColorPropertyNode.ColorPropertyAccessors(realm, function, prototype);
        }

        internal sealed class ColorPropertyAccessors : Expression2.ColorPropertyNode {
            /// <summary>
            /// Registers four callable members, each hidden from enumeration, undeletable and
            /// read-only. The trailing integer is 0 for the two readers, which take no argument,
            /// and 1 for the two writers, which read one.
            /// </summary>
            public ColorPropertyAccessors(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) : base(realm, prototype, null) {
                AddMember(
                        ManifestStrings.ResolveString(-42055519),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadColor),
                                0),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42055502),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(WriteColor),
                                1),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42055537),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadColorChannels),
                                0),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42055534),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(WriteColorChannels),
                                1),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
            }

            private Expression2 ReadColor(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                // The accessors sit on the prototype, so the target is checked on every call. Any
                // target that is not a ColorPropertyNode yields an error built from two resolved
                // strings, the second naming this member.
                Expression2.ColorPropertyNode node = args.GetTarget() as Expression2.ColorPropertyNode;
                if (node == null) {
                    return evaluator.CreateQuotedPairError(
                            true,
                            ManifestStrings.ResolveString(-42055455),
                            ManifestStrings.ResolveString(-42055519));
                }

                // An atom with no paint reads as 0 instead of failing.
                ISystemSnapshot paint = node.colorData._fillPaint;
                if (paint == null) {
                    return evaluator.PushZero();
                }

                // Normalizes the paint against black, takes its Int32 value and keeps only the low
                // 24 bits. Example: an Int32 value of 0x80336699 masks to 0x336699, which is
                // 3368601.
                return evaluator.PushInt(
                        paint.Normalize(Color32.Black()).ToInt32() &
                        16777215);
            }

            /// <summary>
            /// Replaces the atom's paint with a transform whose red, green and blue scales are 0
            /// and whose offsets come from the given color. Returns the null result on success.
            /// </summary>
            private Expression2 WriteColor(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorPropertyNode node = args.GetTarget() as Expression2.ColorPropertyNode;
                if (node == null) {
                    return evaluator.CreateQuotedPairError(
                            true,
                            ManifestStrings.ResolveString(-42055455),
                            ManifestStrings.ResolveString(-42055502));
                }

                // A call without an argument keeps rgb at 0, which gives all-zero offsets.
                int rgb = 0;
                if (args.GetArgumentCount() > 0u) {
                    Expression2 error, argument;
                    // The ?? chain calls ToInteger only when fetching the argument succeeded. The
                    // first error stops the write, and the paint stays as it was.
                    error = (args.GetArgument(evaluator, 0u, out argument) ??
                            argument.ToInteger(evaluator, out rgb));
                    if (error != null) {
                        return evaluator.NullToUndefined(error);
                    }
                }

                ColorTransform3 transform = new ColorTransform3();
                transform.RedScale = 0;
                transform.GreenScale = 0;
                transform.BlueScale = 0;
                // Each offset is one byte of rgb scaled into 0..1. Example: rgb 0xFF8000 gives red
                // 255/255 = 1.0, green 128/255 ≈ 0.502 and blue 0. Masking with 255 after the
                // shift also strips the sign bits, so rgb -1 gives 1.0 in every channel.
                transform.RedOffset = ((rgb >> 16) & 255) /
                        255d;
                transform.GreenOffset = ((rgb >> 8) & 255) /
                        255d;
                transform.BlueOffset = (rgb & 255) /
                        255d;
                // Only the six red, green and blue fields are set; the alpha fields keep whatever
                // a new ColorTransform3 holds. The assignment replaces any earlier paint object
                // outright.
                node.colorData._fillPaint = transform;
                return evaluator.PushNull();
            }

            /// <summary>
            /// Builds a fresh plain object with eight members: four scale values followed by four
            /// offset values. Their names and order are the same ones WriteColorChannels reads
            /// back.
            /// </summary>
            private Expression2 ReadColorChannels(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorPropertyNode node = args.GetTarget() as Expression2.ColorPropertyNode;
                if (node == null) {
                    return evaluator.CreateQuotedPairError(
                            true,
                            ManifestStrings.ResolveString(-42055455),
                            ManifestStrings.ResolveString(-42055537));
                }

                // The result object is made in the evaluator's current environment, not from the
                // node, so each call hands out a new, independent object.
                Expression2.ScriptObject channels = new Expression2.ScriptObject(evaluator.GetEnvironment());
                ISystemSnapshot paint = node.colorData._fillPaint;
                if (paint == null) {
                    // No paint gives an identity answer: scales of 100 and offsets of 0. One
                    // IntegerValue instance is shared by the four scale members.
                    Expression2.IntegerValue hundred = new Expression2.IntegerValue(100);
                    channels.AddMember(ManifestStrings.ResolveString(-42055478), hundred);
                    channels.AddMember(ManifestStrings.ResolveString(-42055485), hundred);
                    channels.AddMember(ManifestStrings.ResolveString(-42055464), hundred);
                    channels.AddMember(ManifestStrings.ResolveString(-42055471), hundred);
                    channels.AddMember(ManifestStrings.ResolveString(-42055378), Expression2.IntegerValue.Zero);
                    channels.AddMember(ManifestStrings.ResolveString(-42055385), Expression2.IntegerValue.Zero);
                    channels.AddMember(ManifestStrings.ResolveString(-42055364), Expression2.IntegerValue.Zero);
                    channels.AddMember(ManifestStrings.ResolveString(-42055371), Expression2.IntegerValue.Zero);
                    return evaluator.PushOrNull(channels);
                }

                // Scales come from the matrix diagonal times 100, and offsets from the offset
                // terms times 255. Example: M00 = 0.5 and OffsetR = 0.2 give 50 and 51.
                ColorMatrix3 matrix = new ColorMatrix3(paint);
                channels.AddMember(
                        ManifestStrings.ResolveString(-42055478),
                        new Expression2.NumberValue(100d * matrix.M00));
                channels.AddMember(
                        ManifestStrings.ResolveString(-42055485),
                        new Expression2.NumberValue(100d * matrix.M11));
                channels.AddMember(
                        ManifestStrings.ResolveString(-42055464),
                        new Expression2.NumberValue(100d * matrix.M22));
                channels.AddMember(
                        ManifestStrings.ResolveString(-42055471),
                        new Expression2.NumberValue(100d * matrix.M33));
                channels.AddMember(
                        ManifestStrings.ResolveString(-42055378),
                        new Expression2.NumberValue(255d * matrix.OffsetR));
                channels.AddMember(
                        ManifestStrings.ResolveString(-42055385),
                        new Expression2.NumberValue(255d * matrix.OffsetG));
                channels.AddMember(
                        ManifestStrings.ResolveString(-42055364),
                        new Expression2.NumberValue(255d * matrix.OffsetB));
                channels.AddMember(
                        ManifestStrings.ResolveString(-42055371),
                        new Expression2.NumberValue(255d * matrix.OffsetA));
                return evaluator.PushOrNull(channels);
            }

            /// <summary>
            /// Replaces the paint with ChannelFactors built from an object of eight numbers. The
            /// four scale members are normalized against 100 and the four offsets against 255, the
            /// same factors ReadColorChannels multiplies by. With no argument, it installs a
            /// transform with zero red, green and blue scales instead.
            /// </summary>
            private Expression2 WriteColorChannels(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorPropertyNode node = args.GetTarget() as Expression2.ColorPropertyNode;
                if (node == null) {
                    return evaluator.CreateQuotedPairError(
                            true,
                            ManifestStrings.ResolveString(-42055455),
                            ManifestStrings.ResolveString(-42055534));
                }

                // Unlike WriteColor, this branch sets no offsets, so they keep the values a new
                // ColorTransform3 starts with.
                if (args.GetArgumentCount() <= 0u) {
                    ColorTransform3 transform = new ColorTransform3();
                    transform.RedScale = 0;
                    transform.GreenScale = 0;
                    transform.BlueScale = 0;
                    node.colorData._fillPaint = transform;
                    return evaluator.PushNull();
                }

                Expression2.ScriptObject channels = null;
                Expression2 error, member;
                ChannelFactors factors;
                double number;
                // ToReference turns the argument into a script object. A failure in either step
                // returns before anything is changed.
                error = (args.GetArgument(
                        evaluator,
                        0u,
                        out member) ??
                        member.ToReference(
                        evaluator.GetEnvironment(),
                        out channels));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                // Members are read in a fixed order, and each failure returns at once. _fillPaint
                // is assigned only after all eight reads succeed, so a bad member never leaves the
                // paint half-updated.
                factors = new ChannelFactors();
                number = 0d;
                Expression2.ScriptObject holder;
                // The channels object is passed as its own receiver. The holder output is not used
                // afterwards; only the fetched value matters.
                error = (channels.GetValue(
                        evaluator,
                        channels,
                        ManifestStrings.ResolveString(-42055478),
                        out member,
                        out holder) ??
                        member.ToNumber(evaluator, out number));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                // Scale members use 100 as the magnitude, matching the ×100 in ReadColorChannels.
                factors.RedFactor = NumericHelper.NormalizeByMagnitude(number, 100);
                error = (channels.GetValue(
                        evaluator,
                        channels,
                        ManifestStrings.ResolveString(-42055485),
                        out member,
                        out holder) ??
                        member.ToNumber(evaluator, out number));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                // Same read, convert and normalize step for the second scale member, with the same
                // abort on error.
                factors.GreenFactor = NumericHelper.NormalizeByMagnitude(number, 100);
                error = (channels.GetValue(
                        evaluator,
                        channels,
                        ManifestStrings.ResolveString(-42055464),
                        out member,
                        out holder) ??
                        member.ToNumber(evaluator, out number));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                factors.BlueFactor = NumericHelper.NormalizeByMagnitude(number, 100);
                error = (channels.GetValue(
                        evaluator,
                        channels,
                        ManifestStrings.ResolveString(-42055471),
                        out member,
                        out holder) ??
                        member.ToNumber(evaluator, out number));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                // The fourth scale member fills AlphaFactor, which neither of the single-color
                // writers sets.
                factors.AlphaFactor = NumericHelper.NormalizeByMagnitude(number, 100);
                error = (channels.GetValue(
                        evaluator,
                        channels,
                        ManifestStrings.ResolveString(-42055378),
                        out member,
                        out holder) ??
                        member.ToNumber(
                        evaluator,
                        out number));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                // Offset members use 255 as the magnitude, matching the ×255 in ReadColorChannels.
                factors.RedOffset = NumericHelper.NormalizeByMagnitude(number, 255);
                error = (channels.GetValue(
                        evaluator,
                        channels,
                        ManifestStrings.ResolveString(-42055385),
                        out member,
                        out holder) ??
                        member.ToNumber(evaluator, out number));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                factors.GreenOffset = NumericHelper.NormalizeByMagnitude(number, 255);
                error = (channels.GetValue(
                        evaluator,
                        channels,
                        ManifestStrings.ResolveString(-42055364),
                        out member,
                        out holder) ??
                        member.ToNumber(evaluator, out number));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                factors.BlueOffset = NumericHelper.NormalizeByMagnitude(number, 255);
                error = (channels.GetValue(
                        evaluator,
                        channels,
                        ManifestStrings.ResolveString(-42055371),
                        out member,
                        out holder) ??
                        member.ToNumber(evaluator, out number));
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }

                factors.AlphaOffset = NumericHelper.NormalizeByMagnitude(number, 255);
                // ChannelFactors replaces whatever paint object was there, including a
                // ColorTransform3 left by the other writers.
                node.colorData._fillPaint = factors;
                return evaluator.PushNull();
            }
        }
    }

    internal partial class ArrayObject : Expression2.SelfBoundBase<Expression2.ArrayObject>, IImageSource, IAngleProvider, IPageSettings, IDocumentHolder {
        /// <summary>
        /// Each interface getter below returns exactly one of these fields: GetScaleX returns size,
        /// GetSpread returns spread, GetRotation returns strength, GetPageIndex returns quality and
        /// IsLandscape returns inverted.
        /// </summary>
        private double size;

        private double spread;

        private double strength;

        private int quality;

        private bool inverted;

        private double angle;

        private double distance;

        private bool useGlobalLight;

        /// <summary>
        /// Packed color. The RenderContext constructor keeps only its low 24 bits; the setter and
        /// script writes store the value as given.
        /// </summary>
        private uint color;

        /// <summary>
        /// Opacity held as a fraction. GetScale turns it back into a 0..255 value.
        /// </summary>
        private double opacity;

        /// <summary>
        /// Returned by HasAlpha and copied from the HasAlpha of a RenderContext.
        /// </summary>
        private bool enabled;

        /// <summary>
        /// Leaves every field at zero or false. DropShadowProperties uses it to build the prototype
        /// object.
        /// </summary>
        protected ArrayObject(Expression2.Realm realm, Expression2.ScriptObject prototype, Expression2.FunctionObject function) : base(realm, prototype, function) {
        }

        /// <summary>
        /// Defaults: size, spread and distance 4, strength 1, quality 1, angle 45 and opacity 1.
        /// inverted, useGlobalLight and enabled stay false, and color stays 0.
        /// </summary>
        public ArrayObject(Expression2.ConversionContext context) : base(context.CreateContext(), context.searchOps, context.logFunction) {
            size = 4d;
            spread = 4d;
            strength = 1d;
            quality = 1;
            angle = 45d;
            distance = 4d;
            opacity = 1d;
        }

        /// <summary>
        /// Copies the settings from a RenderContext, reading most through its IImageSource view and
        /// the angle, color and opacity from its Primary and Target members.
        /// </summary>
        public ArrayObject(Expression2.ConversionContext context, RenderContext source) : base(context.CreateContext(), context.searchOps, context.logFunction) {
            IImageSource image = source;
            size = image.GetScaleX();
            spread = image.GetScaleY();
            strength = image.GetRotation();
            quality = image.GetPageIndex();
            inverted = image.IsLandscape();
            // Turns a fixed-point angle into degrees: the raw value times 180, divided by the raw
            // value of one times π. Example: a raw value equal to One().Raw × π/2 gives 90.
            angle = ((source.Primary.Raw * 180) /
                    (FixedPoint2.One().Raw * System.Math.PI));
            // The distance comes from this IImageSource member as it stands.
            distance = image.__n403c097cdf0d67bcec41e824();
            useGlobalLight = image.IsCompressed();
            // Keeps the low 24 bits of Target's Int32 value and drops the top byte. Example:
            // 0x80FF8000 becomes 0xFF8000.
            color = (uint)(source.Target.ToInt32() &
                    16777215);
            // Opacity is Target's R component over 255. For R = 128 that is about 0.502, and for R
            // = 255 it is exactly 1.
            opacity = source.Target.R /
                    255d;
            enabled = image.HasAlpha();
        }

        public static Expression2.ArrayObject Create(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) {
            // Builds the prototype that carries the script accessors, not a settings object copied
            // from a context.
            return new Expression2.ArrayObject.DropShadowProperties(realm, function, prototype);
        }

        /// <summary>
        /// Returns the default value of ElementKind3 regardless of the fields.
        /// </summary>
        ElementKind3 IDocumentHolder.GetDocument() {
            return default;
        }

        public double GetScaleX() {
            return size;
        }

        public void SetSize(double value) {
            size = value;
        }

        public double GetSpread() {
            return spread;
        }

        public void SetSpread(double value) {
            spread = value;
        }

        public double GetRotation() {
            return strength;
        }

        public void SetStrength(double value) {
            strength = value;
        }

        public int GetPageIndex() {
            return quality;
        }

        public void SetQuality(int value) {
            quality = value;
        }

        public bool IsLandscape() {
            return inverted;
        }

        public void SetInverted(bool value) {
            inverted = value;
        }

        public double GetAngle() {
            return angle;
        }

        public void SetAngle(double value) {
            angle = value;
        }

        /// <summary>
        /// Converts the stored degrees to radians. Example: 45 gives π/4 ≈ 0.785.
        /// </summary>
        double IAngleProvider.GetAngleInRadians() {
            return (angle * System.Math.PI) / 180;
        }

        public double GetDistance() {
            return distance;
        }

        public void SetDistance(double value) {
            distance = value;
        }

        public bool IsCompressed() {
            return useGlobalLight;
        }

        public void SetUseGlobalLight(bool value) {
            useGlobalLight = value;
        }

        public uint GetColor() {
            return color;
        }

        public void SetColor(uint value) {
            color = value;
        }

        /// <summary>
        /// In the default unchecked context, the cast to int keeps the bit pattern of the stored
        /// color, so values above int.MaxValue become negative before FromArgb sees them.
        /// </summary>
        Color32 IImageSource.GetBrush() {
            return Color32.FromArgb((int)color);
        }

        public double GetOpacity() {
            return opacity;
        }

        public void SetOpacity(double value) {
            opacity = value;
        }

        /// <summary>
        /// No rounding or clamping. Example: opacity 0.5 gives 127.5, and an opacity of 2 set by
        /// script gives 510.
        /// </summary>
        double IImageSource.GetScale() {
            return opacity * 255;
        }

        public bool HasAlpha() {
            return enabled;
        }

        public void SetEnabled(bool value) {
            enabled = value;
        }

        /// <summary>
        /// Copies all eleven settings. A new field must be added here, as well as to both public
        /// constructors, or copies will miss it.
        /// </summary>
        protected override void CopyFrom(Expression2.ArrayObject source) {
            size = source.size;
            spread = source.spread;
            strength = source.strength;
            quality = source.quality;
            inverted = source.inverted;
            angle = source.angle;
            distance = source.distance;
            useGlobalLight = source.useGlobalLight;
            color = source.color;
            opacity = source.opacity;
            enabled = source.enabled;
        }

        /// <summary>
        /// Prototype for ArrayObject. It registers eleven read/write accessor pairs, each bound to
        /// one field, plus one callable member. Every accessor checks its target with TryCast and
        /// works on whatever object it is invoked on, as long as that check passes.
        /// </summary>
        internal sealed class DropShadowProperties : Expression2.ArrayObject {
            public DropShadowProperties(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) : base(realm, prototype, null) {
                // Accessor pairs are hidden and undeletable but carry no ReadOnlyFlag, so scripts
                // can assign through them. Only the final callable member adds ReadOnlyFlag.
                AddMember(
                        ManifestStrings.ResolveString(-42043026),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadOpacity),
                                new Expression2.FunctionObject.AccessorFunction(WriteOpacity)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043342),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadAngle),
                                new Expression2.FunctionObject.AccessorFunction(WriteAngle)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043378),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadSize),
                                new Expression2.FunctionObject.AccessorFunction(WriteSize)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043366),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadSpread),
                                new Expression2.FunctionObject.AccessorFunction(WriteSpread)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                // The color pair reads through PushUnsigned and writes through ReadUInt, unlike
                // the number pairs around it.
                AddMember(
                        ManifestStrings.ResolveString(-42043014),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadColor),
                                new Expression2.FunctionObject.AccessorFunction(WriteColor)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043370),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadDistance),
                                new Expression2.FunctionObject.AccessorFunction(WriteDistance)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043018),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadEnabled),
                                new Expression2.FunctionObject.AccessorFunction(WriteEnabled)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043091),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadUseGlobalLight),
                                new Expression2.FunctionObject.AccessorFunction(WriteUseGlobalLight)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043297),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadInverted),
                                new Expression2.FunctionObject.AccessorFunction(WriteInverted)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043218),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadQuality),
                                new Expression2.FunctionObject.AccessorFunction(WriteQuality)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42043236),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(ReadStrength),
                                new Expression2.FunctionObject.AccessorFunction(WriteStrength)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                // The one callable member of this prototype. Its trailing 0 matches the fact that
                // GetTypeName reads no arguments itself.
                AddMember(
                        ManifestStrings.ResolveString(-42043354),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(GetTypeName),
                                0),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
            }

            private Expression2 ReadOpacity(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                // A target that TryCast rejects yields a three-part error: the first two resolved
                // strings are shared by every accessor here, and the third names this member.
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043026));
                }

                // Pushes the stored fraction as is, not the 0..255 value that GetScale returns.
                return evaluator.PushNumber(@this.opacity);
            }

            private Expression2 WriteOpacity(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043026));
                }

                // ObjectWrapper.ReadNumber gets a ref to the target's field, so the write lands on
                // the object the accessor was invoked on. Its return value is passed on unchanged.
                return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref @this.opacity);
            }

            private Expression2 ReadAngle(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043342));
                }

                // Angle is reported in degrees, the unit it is stored in.
                return evaluator.PushNumber(@this.angle);
            }

            private Expression2 WriteAngle(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043342));
                }

                // Stores the new degrees directly. Radians are derived only on demand in
                // GetAngleInRadians, so no second field needs updating.
                return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref @this.angle);
            }

            private Expression2 ReadSize(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043378));
                }

                // Reads the same field that GetScaleX returns.
                return evaluator.PushNumber(@this.size);
            }

            private Expression2 WriteSize(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043378));
                }

                // Writes the field that GetScaleX and SetSize share.
                return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref @this.size);
            }

            private Expression2 ReadSpread(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043366));
                }

                // Reads the field that GetSpread returns.
                return evaluator.PushNumber(@this.spread);
            }

            private Expression2 WriteSpread(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043366));
                }

                // Writes the spread field through the same ReadNumber path as the other number
                // pairs.
                return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref @this.spread);
            }

            private Expression2 ReadColor(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043014));
                }

                // The color is pushed as unsigned, so a value with its top bit set stays positive
                // in script.
                return evaluator.PushUnsigned(@this.color);
            }

            private Expression2 WriteColor(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043014));
                }

                // ReadUInt stores straight into the uint field, and its own rules decide what
                // negative or fractional script values become.
                return Expression2.ObjectWrapper.ReadUInt(evaluator, ref args, ref @this.color);
            }

            private Expression2 ReadDistance(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043370));
                }

                // Reads the field that GetDistance returns.
                return evaluator.PushNumber(@this.distance);
            }

            private Expression2 WriteDistance(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043370));
                }

                // Writes distance through the shared ReadNumber path.
                return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref @this.distance);
            }

            private Expression2 ReadEnabled(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043018));
                }

                // Reads the field that HasAlpha returns.
                return evaluator.PushBool(@this.enabled);
            }

            private Expression2 WriteEnabled(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043018));
                }

                // Flags use ReadBoolean, which stores the converted argument into the referenced
                // bool field.
                return Expression2.ObjectWrapper.ReadBoolean(evaluator, ref args, ref @this.enabled);
            }

            private Expression2 ReadUseGlobalLight(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043091));
                }

                // Reads the field that IsCompressed returns.
                return evaluator.PushBool(@this.useGlobalLight);
            }

            private Expression2 WriteUseGlobalLight(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043091));
                }

                // Writes the field that IsCompressed and SetUseGlobalLight share.
                return Expression2.ObjectWrapper.ReadBoolean(evaluator, ref args, ref @this.useGlobalLight);
            }

            private Expression2 ReadInverted(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043297));
                }

                // Reads the field that IsLandscape returns.
                return evaluator.PushBool(@this.inverted);
            }

            private Expression2 WriteInverted(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043297));
                }

                // Writes the field that IsLandscape and SetInverted share.
                return Expression2.ObjectWrapper.ReadBoolean(evaluator, ref args, ref @this.inverted);
            }

            private Expression2 ReadQuality(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043218));
                }

                // Quality is an int and is pushed with PushInt, not as a number.
                return evaluator.PushInt(@this.quality);
            }

            private Expression2 WriteQuality(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043218));
                }

                // ReadInt stores into the int field, so quality never holds a fraction.
                return Expression2.ObjectWrapper.ReadInt(evaluator, ref args, ref @this.quality);
            }

            private Expression2 ReadStrength(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043236));
                }

                // Reads the field that GetRotation returns.
                return evaluator.PushNumber(@this.strength);
            }

            private Expression2 WriteStrength(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ArrayObject @this = Expression2.ArrayObject.TryCast(args.GetTarget());
                if (@this == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42042414),
                            ManifestStrings.ResolveString(-42043065),
                            ManifestStrings.ResolveString(-42043236));
                }

                // Writes the field that GetRotation and SetStrength share.
                return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref @this.strength);
            }

            private Expression2 GetTypeName(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                // Delegates entirely to CloneInstance of SelfBoundBase. It passes the same
                // resolved string that forms the second part of the accessor errors.
                return Expression2.SelfBoundBase<Expression2.ArrayObject>.CloneInstance(
                        evaluator,
                        ref args,
                        ManifestStrings.ResolveString(-42043065));
            }
        }
    }

    internal partial class Vector2 : Expression2.ScriptObject {
        /// <summary>
        /// The components are read and written directly by the accessors. The length is computed
        /// from them on each read, so there is nothing else to keep in step.
        /// </summary>
        public double X;

        public double Y;

        protected Vector2(Expression2.Realm realm, Expression2.ScriptObject prototype, Expression2.FunctionObject function) : base(realm, prototype, function) {
        }

        public Vector2(
                Expression2.ConversionContext context,
                double x,
                double y) : base(
                        context.CreateContext(),
                        context.trigOps,
                        context.subtotalFunction) {
            // The context supplies the realm, prototype and function used by the base, and the
            // components are stored as given.
            X = x;
            Y = y;
        }

        /// <summary>
        /// Shared setter helper: stores the first argument as a number plus offset into the
        /// referenced field and returns the null result. With no argument it stores the numeric
        /// value of Undefined plus offset instead, so a setter call without an argument still
        /// overwrites the field.
        /// </summary>
        internal static Expression2 ReadWithOffset(
                Evaluator2 evaluator,
                ref Expression2.CallArgs args,
                ref double target,
                double offset) {
            if (args.GetArgumentCount() <= 0u) {
                // The stored value is whatever Undefined's GetNumber yields in the current
                // environment, plus the offset.
                target = (Expression2.Undefined.Instance.GetNumber(evaluator.GetEnvironment())) + offset;
                return evaluator.PushNull();
            }

            double number = 0d;
            Expression2 argument;
            // ToNumber runs only when fetching the argument succeeded. On any error the field
            // keeps its old value and the error is returned.
            Expression2 error = (args.GetArgument(
                    evaluator,
                    0u,
                    out argument) ??
                    argument.ToNumber(evaluator, out number));
            if (error != null) {
                return evaluator.NullToUndefined(error);
            }

            // Example: argument 2.5 with offset 0 stores 2.5; with offset 10 it would store 12.5.
            target = number + offset;
            return evaluator.PushNull();
        }

        public static Expression2.Vector2 Create(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) {
            // Builds the prototype that carries the vector accessors and methods, not a vector
            // with given components.
            return new Expression2.Vector2.OffsetProperties(realm, function, prototype);
        }

        internal sealed partial class OffsetProperties : Expression2.Vector2 {
            /// <summary>
            /// Registers X and Y as read/write accessor pairs and the length as a getter with a
            /// null setter plus ReadOnlyFlag. It also registers seven callable members, each with a
            /// trailing integer of 0, 1 or 2.
            /// </summary>
            public OffsetProperties(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) : base(realm, prototype, null) {
                AddMember(
                        ManifestStrings.ResolveString(-42041456),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(GetX),
                                new Expression2.FunctionObject.AccessorFunction(GetXOffset)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42041368),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(GetY),
                                new Expression2.FunctionObject.AccessorFunction(GetYOffset)),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(
                        ManifestStrings.ResolveString(-42049091),
                        new Evaluator.PairEvaluator(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(GetLength),
                                null),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42047778),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(Format),
                                0),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42041376),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(Add),
                                1),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42043354),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(Clone),
                                0),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42041346),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(IsEqualTo),
                                1),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42041397),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(Normalize),
                                1),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42041381),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(Offset),
                                2),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(
                        ManifestStrings.ResolveString(-42041388),
                        new Expression2.FunctionObject.CallDef(
                                realm,
                                function,
                                new Expression2.FunctionObject.AccessorFunction(Subtract),
                                1),
                        Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
            }

            private Expression2 GetX(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                // An as-cast rather than TryCast. Any target that is not a Vector2 yields a
                // three-part error whose third string names the member.
                Expression2.Vector2 vector = args.GetTarget() as Expression2.Vector2;
                if (vector == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42041759),
                            ManifestStrings.ResolveString(-42042329),
                            ManifestStrings.ResolveString(-42041456));
                }

                // Pushes the stored X as a number with no rounding.
                return evaluator.PushNumber(vector.X);
            }

            private Expression2 GetXOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.Vector2 vector = args.GetTarget() as Expression2.Vector2;
                if (vector == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42041759),
                            ManifestStrings.ResolveString(-42042329),
                            ManifestStrings.ResolveString(-42041456));
                }

                // An offset of 0 means the converted argument is stored as it is.
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref vector.X, 0d);
            }

            private Expression2 GetY(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.Vector2 vector = args.GetTarget() as Expression2.Vector2;
                if (vector == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42041759),
                            ManifestStrings.ResolveString(-42042329),
                            ManifestStrings.ResolveString(-42041368));
                }

                // Pushes the stored Y as a number with no rounding.
                return evaluator.PushNumber(vector.Y);
            }

            private Expression2 GetYOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.Vector2 vector = args.GetTarget() as Expression2.Vector2;
                if (vector == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42041759),
                            ManifestStrings.ResolveString(-42042329),
                            ManifestStrings.ResolveString(-42041368));
                }

                // Same helper and zero offset as the X setter, writing the Y field instead.
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref vector.Y, 0d);
            }

            private Expression2 GetLength(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.Vector2 vector = args.GetTarget() as Expression2.Vector2;
                if (vector == null) {
                    return evaluator.CreateQuotedTripleError(
                            true,
                            ManifestStrings.ResolveString(-42041759),
                            ManifestStrings.ResolveString(-42042329),
                            ManifestStrings.ResolveString(-42049091));
                }

                // Euclidean length computed from the current fields. Example: (3, 4) gives 5. Very
                // large components overflow to infinity when squared, so (1e200, 0) reports
                // infinity rather than 1e200.
                return evaluator.PushNumber(
                        System.Math.Sqrt(
                        (vector.X * vector.X) +
                        (vector.Y * vector.Y)));
            }
        }
    }
}
