internal abstract partial class Expression2 : RegisterOperandBase
{
    internal partial class ScriptObject : Expression2
    {
        /// <summary>
        /// Rewrites the per-name flag table so that each affected name ends up with (old flags
        /// &amp; keepMask) | addFlags. A null names array means every property, and a non-null
        /// array means only the listed names. A result of zero removes the entry rather than
        /// storing it, so a name with no entry in attributes has no flags. ReadOnlyFlag is only
        /// ever stored together with DontDelete. Example: old DontEnum|DontDelete, keepMask
        /// DontDelete, addFlags 0 gives DontDelete.
        /// </summary>
        internal void ApplyAttributes(string[] names, Expression2.ScriptObject.PropertyFlags addFlags, Expression2.ScriptObject.PropertyFlags keepMask)
        {
            // When DontDelete is neither kept nor added, no result can carry it. ReadOnlyFlag is
            // therefore also dropped from the kept bits, which matches the later checks that
            // discard ReadOnlyFlag lacking DontDelete.
            if (((keepMask | addFlags) & Expression2.ScriptObject.PropertyFlags.DontDelete) == 0)
            {
                keepMask &= ~Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag;
            }
            Expression2.ScriptObject.PropertyFlags combined;
            Expression2.ScriptObject.PropertyFlags nameCombined;
            int index;
            int removeIndex;
            int keepIndex;
            Expression2.ScriptObject.PropertyFlags existing;
            int addIndex;
            string addName;
            string keepName;
            Expression2.ScriptObject.PropertyFlags current;
            bool hadAttributes;
            // A null list applies the change to all properties of this object; its Parent chain is
            // not touched.
            if (names == null)
            {
                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, Expression2.ScriptObject.PropertyFlags>> changes;
                Expression2.ScriptObject.PropertyFlags masked;
                Expression2.ScriptObject.PropertyFlags previous;
                bool found;
                // With nothing added, only names that already have an entry in attributes can
                // change, so only that table is walked.
                if (addFlags == 0)
                {
                    if (keepMask == 0)
                    {
                        // Keeping no bits and adding none clears every flag on every own property
                        // in one step.
                        attributes.Clear();
                        return;
                    }
                    // Changes are gathered first and applied after the foreach, because writing to
                    // a Dictionary while enumerating it makes the enumerator throw
                    // InvalidOperationException.
                    changes = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, Expression2.ScriptObject.PropertyFlags>>();
                    foreach (System.Collections.Generic.KeyValuePair<string, Expression2.ScriptObject.PropertyFlags> entry in attributes)
                    {
                        masked = entry.Value & keepMask;
                        if (masked != entry.Value)
                        {
                            changes.Add(new System.Collections.Generic.KeyValuePair<string, Expression2.ScriptObject.PropertyFlags>(entry.Key, masked));
                        }
                    }
                    for (index = 0; index < changes.Count; index++)
                    {
                        System.Collections.Generic.KeyValuePair<string, Expression2.ScriptObject.PropertyFlags> change = changes[index];
                        // A masked value of zero means no flags remain, so the entry is removed
                        // instead of storing a zero.
                        if (change.Value == 0)
                        {
                            attributes.Remove(change.Key);
                        }
                        else
                        {
                            attributes[change.Key] = change.Value;
                        }
                    }
                    return;
                }
                // Adding flags reaches every own member, including members with no attributes
                // entry yet. Writing to attributes while enumerating memberValues is allowed
                // because they are separate dictionaries.
                foreach (string name in memberValues.Keys)
                {
                    // TryGetValue leaves previous at zero for a name with no entry, so found tells
                    // an absent entry apart from a stored zero.
                    previous = 0;
                    found = attributes.TryGetValue(name, out previous);
                    // & binds tighter than |, so this is (previous & keepMask) | addFlags.
                    // Example: previous DontEnum|ReadOnlyFlag, keepMask DontEnum, addFlags
                    // DontDelete gives DontEnum|DontDelete.
                    combined = previous & keepMask | addFlags;
                    // ReadOnlyFlag without DontDelete is stripped. If nothing else is left, an
                    // existing entry is removed and an absent one stays absent.
                    if ((combined & Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag) != 0 && (combined & Expression2.ScriptObject.PropertyFlags.DontDelete) == 0)
                    {
                        combined &= ~Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag;
                        if (combined == 0)
                        {
                            if (!found)
                            {
                                continue;
                            }
                            attributes.Remove(name);
                            continue;
                        }
                    }
                    // The table is written only on a real change. A name without an entry has
                    // previous zero, so any non-zero result creates its entry here.
                    if (combined != previous)
                    {
                        attributes[name] = combined;
                    }
                }
                return;
            }
            {
                // With an explicit list, only those names are considered, and each is handled
                // independently in array order.
                if (addFlags == 0)
                {
                    if (keepMask == 0)
                    {
                        // Keeping and adding nothing drops all flags of each listed name.
                        // Dictionary.Remove on a name with no entry simply returns false.
                        for (removeIndex = 0; removeIndex < names.Length; removeIndex++)
                        {
                            attributes.Remove(names[removeIndex]);
                        }
                        return;
                    }
                    // Names without an entry are skipped, since masking zero flags cannot yield
                    // anything.
                    for (keepIndex = 0; keepIndex < names.Length; keepIndex++)
                    {
                        keepName = names[keepIndex];
                        existing = 0;
                        if (attributes.TryGetValue(keepName, out existing))
                        {
                            // If masking leaves no bits the entry goes away. Otherwise it is
                            // rewritten only when some bit was actually cleared.
                            if ((existing & keepMask) == 0)
                            {
                                attributes.Remove(keepName);
                            }
                            else if (existing != (existing & keepMask))
                            {
                                attributes[keepName] = existing & keepMask;
                            }
                        }
                    }
                    return;
                }
                {
                    // This is the add path for listed names and uses the same formula and
                    // ReadOnlyFlag rule as the all-properties branch.
                    for (addIndex = 0; addIndex < names.Length; addIndex++)
                    {
                        addName = names[addIndex];
                        current = 0;
                        hadAttributes = attributes.TryGetValue(addName, out current);
                        nameCombined = current & keepMask | addFlags;
                        if ((nameCombined & Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag) != 0 && (nameCombined & Expression2.ScriptObject.PropertyFlags.DontDelete) == 0)
                        {
                            nameCombined &= ~Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag;
                            if (nameCombined == 0)
                            {
                                if (!hadAttributes)
                                {
                                    continue;
                                }
                                attributes.Remove(addName);
                                continue;
                            }
                        }
                        if (nameCombined != current)
                        {
                            // A new entry is only created for a name that already had flags or is
                            // an own member. Listing an unknown name therefore never leaves flags
                            // behind for a property that does not exist.
                            if (hadAttributes || memberValues.ContainsKey(addName))
                            {
                                attributes[addName] = nameCombined;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stores or replaces the member's evaluator without touching attributes, so any flags
        /// already recorded for the name stay in force.
        /// </summary>
        internal void DefineValue(string name, Evaluator value)
        {
            memberValues[name] = value;
        }
        /// <summary>
        /// Drops both the flags and the member unconditionally. Unlike Delete, it ignores
        /// DontDelete.
        /// </summary>
        internal void RemoveOwn(string name)
        {
            attributes.Remove(name);
            memberValues.Remove(name);
        }
        /// <summary>
        /// Lazily yields each own member paired with this object in a ContextPair. The finally
        /// block disposes the dictionary enumerator even when the caller stops early, because
        /// disposing the iterator runs it. Changing memberValues while a caller is still iterating
        /// makes MoveNext throw.
        /// </summary>
        internal virtual System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, ContextPair>> GetEntries()
        {
            System.Collections.Generic.Dictionary<string, Evaluator>.Enumerator enumerator;
            System.Collections.Generic.KeyValuePair<string, Evaluator> entry;
            enumerator = memberValues.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    entry = enumerator.Current;
                    yield return new System.Collections.Generic.KeyValuePair<string, ContextPair>(entry.Key, new ContextPair(this, entry.Value));
                }
            }
            finally
            {
                enumerator.Dispose();
            }
        }
        /// <summary>
        /// Returns the live key collection of own members, not a snapshot. It includes DontEnum
        /// names; callers filter those with IsEnumerable.
        /// </summary>
        internal virtual System.Collections.Generic.IEnumerable<string> GetKeys()
        {
            return memberValues.Keys;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override ValueKind2 RegisterKind()
        {
            return ValueKind2.Object;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override Expression2.StringValue ToFormulaText()
        {
            return new Expression2.StringValue(Source2 is SequenceNode ? ManifestStrings.ResolveString(-42055145) : ManifestStrings.ResolveString(-42055142));
        }
        /// <summary>
        /// Copies every enumerable property visible from this object, its own and inherited, onto
        /// target. It reads each value through GetValue with this as receiver and writes it through
        /// target.SetValue. The first error from either step is returned at once, leaving earlier
        /// copies in place. It returns null when all copies succeed.
        /// </summary>
        public Expression2 ResolveIdentifier(Evaluator2 context, Expression2.ScriptObject target)
        {
            System.Collections.Generic.Dictionary<string, bool> enumerable;
            Expression2.ScriptObject ancestor;
            Expression2 error;
            // Records, per name, whether the nearest object defining it marks it enumerable.
            // Ordinal comparison keeps names case-sensitive.
            enumerable = new System.Collections.Generic.Dictionary<string, bool>(System.StringComparer.Ordinal);
            foreach (string key in GetKeys())
            {
                // Own keys go in first, so they take precedence over any ancestor with the same
                // name.
                enumerable.Add(key, IsEnumerable(key));
            }
            {
                for (ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
                {
                    foreach (string ancestorKey in ancestor.GetKeys())
                    {
                        // An ancestor's name is recorded only when no nearer object had it. A
                        // non-enumerable own property therefore hides an enumerable inherited one
                        // of the same name.
                        if (!enumerable.ContainsKey(ancestorKey))
                        {
                            enumerable.Add(ancestorKey, ancestor.IsEnumerable(ancestorKey));
                        }
                    }
                }
                foreach (System.Collections.Generic.KeyValuePair<string, bool> entry in enumerable)
                {
                    if (entry.Value)
                    {
                        Expression2 value;
                        Expression2.ScriptObject holder;
                        // Reading with this as thisObject makes getters run against the source
                        // object. The holder result is not needed here.
                        error = GetValue(context, this, entry.Key, out value, out holder);
                        if (error != null)
                        {
                            return error;
                        }
                        // This string overload of SetValue honours ReadOnlyFlag on target, where
                        // the write is silently skipped, and may run a setter found on target's
                        // chain.
                        error = target.SetValue(context, entry.Key, value);
                        if (error != null)
                        {
                            return error;
                        }
                    }
                }
                return null;
            }
        }
        public override bool ToBool()
        {
            // Objects always convert to true regardless of their contents.
            return true;
        }
        /// <summary>
        /// Converts to a primitive with a String hint, so the text converter is tried first, then
        /// lets that primitive produce the text. On error, text is null.
        /// </summary>
        public override Expression2 ToText(Evaluator2 context, out string text)
        {
            Expression2.PrimitiveValue primitive;
            Expression2 error;
            error = ResolveReference(context, out primitive, ValueKind2.String);
            if (error != null)
            {
                text = null;
                return error;
            }
            return primitive.ToText(context, out text);
        }
        /// <summary>
        /// Same as ToText but with a Number hint, so the value converter is tried before the text
        /// converter.
        /// </summary>
        public override Expression2 ToNumber(Evaluator2 context, out double number)
        {
            Expression2.PrimitiveValue primitive;
            Expression2 error;
            error = ResolveReference(context, out primitive, ValueKind2.Number);
            if (error != null)
            {
                number = 0d;
                return error;
            }
            return primitive.ToNumber(context, out number);
        }
        /// <summary>
        /// Goes through ToNumber so any converter runs first. Evaluator2.ToInt32 then maps the
        /// double; a conversion error yields 0 along with the error.
        /// </summary>
        public override Expression2 ToInteger(Evaluator2 context, out int value)
        {
            double number;
            Expression2 error;
            error = ToNumber(context, out number);
            if (error != null)
            {
                value = 0;
                return error;
            }
            value = Evaluator2.ToInt32(number);
            return null;
        }
        /// <summary>
        /// converted reports whether Evaluator2.TryConvertToInt32 accepted the number; value is
        /// whatever that call produced.
        /// </summary>
        public override Expression2 ToFlagAndInteger(Evaluator2 context, out bool converted, out int value)
        {
            double number;
            Expression2 error;
            error = ToNumber(context, out number);
            if (error != null)
            {
                value = 0;
                converted = false;
                return error;
            }
            converted = Evaluator2.TryConvertToInt32(number, out value);
            return null;
        }
        /// <summary>
        /// Like ToFlagAndInteger, but the double is handed to Evaluator2.TryTruncateToInt32
        /// instead.
        /// </summary>
        public override Expression2 ToFlagAndCount(Evaluator2 context, out bool converted, out int value)
        {
            double number;
            Expression2 error;
            error = ToNumber(context, out number);
            if (error != null)
            {
                value = 0;
                converted = false;
                return error;
            }
            converted = Evaluator2.TryTruncateToInt32(number, out value);
            return null;
        }
        public override Expression2 ToReference(Expression2.ConversionContext context, out Expression2.ScriptObject reference)
        {
            // An object is already a reference, so it returns itself and cannot fail.
            reference = this;
            return null;
        }
        public virtual bool HasOwnKey(string name)
        {
            // Only this object's own members count; Parent is not consulted.
            return memberValues.ContainsKey(name);
        }
        /// <summary>
        /// Returns false for any name that is not an own member. An own member is enumerable unless
        /// its attributes entry contains DontEnum. Example: an own member with no entry returns
        /// true, and one flagged DontEnum|DontDelete returns false.
        /// </summary>
        public virtual bool IsEnumerable(string name)
        {
            if (!memberValues.ContainsKey(name))
            {
                return false;
            }
            Expression2.ScriptObject.PropertyFlags flags;
            return !attributes.TryGetValue(name, out flags) || (flags & Expression2.ScriptObject.PropertyFlags.DontEnum) == 0;
        }
        /// <summary>
        /// Despite its name, this walks the Parent chain and evaluates the first evaluator found
        /// for the name. When the chain ends without a match, found is false and value is Undefined
        /// with no error.
        /// </summary>
        public virtual Expression2 GetOwnValue(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out bool found, out Expression2 value)
        {
            Evaluator evaluator;
            Expression2.ArgumentBinding binding;
            if (memberValues.TryGetValue(name, out evaluator))
            {
                found = true;
                // The binding pairs the defining object's Parent with the original receiver, so
                // accessors see the object the lookup started from.
                binding = new Expression2.ArgumentBinding(Parent, thisObject);
                return evaluator.Evaluate(context, ref binding, out value);
            }
            if (Parent == null)
            {
                found = false;
                value = Expression2.Undefined.Instance;
                return null;
            }
            return Parent.GetOwnValue(context, thisObject, name, out found, out value);
        }
        public Expression2 GetValue(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder)
        {
            return GetValue(context, thisObject, name, null, out value, out holder);
        }
        /// <summary>
        /// Searches this object and then its ancestors, stopping before stopAt. It evaluates the
        /// first match and reports its owner as holder. When nothing matches, value is Undefined,
        /// the error is null, and holder is the last object examined. Example: chain A to B to C
        /// with stopAt C and the name only on C returns Undefined with holder B.
        /// </summary>
        public virtual Expression2 GetValue(Evaluator2 context, Expression2.ScriptObject thisObject, string name, Expression2.ScriptObject stopAt, out Expression2 value, out Expression2.ScriptObject holder)
        {
            Evaluator evaluator;
            Expression2.ArgumentBinding binding;
            if (memberValues.TryGetValue(name, out evaluator))
            {
                holder = this;
                binding = new Expression2.ArgumentBinding(Parent, thisObject);
                return evaluator.Evaluate(context, ref binding, out value);
            }
            if (Parent == null || Parent == stopAt)
            {
                holder = this;
                value = Expression2.Undefined.Instance;
                return null;
            }
            return Parent.GetValue(context, thisObject, name, stopAt, out value, out holder);
        }
        /// <summary>
        /// Finds the evaluator without running it. target is always thisObject. When no object on
        /// the chain has the name, the shared Undefined instance is returned in place of an
        /// evaluator, with holder set to the chain's last object.
        /// </summary>
        internal virtual Evaluator FindMember(Expression2.ScriptObject thisObject, string name, out Expression2.ScriptObject target, out Expression2.ScriptObject holder)
        {
            Evaluator evaluator;
            if (memberValues.TryGetValue(name, out evaluator))
            {
                holder = this;
                target = thisObject;
                return evaluator;
            }
            if (Parent == null)
            {
                holder = this;
                target = thisObject;
                return Expression2.Undefined.Instance;
            }
            return Parent.FindMember(thisObject, name, out target, out holder);
        }
        /// <summary>
        /// If the name is visible anywhere on the chain, the existing binding is reused: a non-null
        /// value is assigned, and a null value changes nothing. Otherwise a new own member is
        /// created, holding Undefined when value is null.
        /// </summary>
        public virtual Expression2 Declare(Evaluator2 context, string name, Expression2 value)
        {
            if (HasProperty(name))
            {
                if (value != null)
                {
                    // Assignment goes through the string SetValue, so a read-only property
                    // silently keeps its value and an inherited setter may run.
                    return SetValue(context, name, null, value);
                }
                return null;
            }
            memberValues[name] = value ?? Expression2.Undefined.Instance;
            // A freshly declared member gets exactly DontDelete, so Delete refuses to remove it
            // later.
            attributes[name] = Expression2.ScriptObject.PropertyFlags.DontDelete;
            return null;
        }
        public Expression2 SetValue(Evaluator2 context, uint index, Expression2 value)
        {
            // The index is formatted with invariant culture, so 42 always becomes the key "42"
            // whatever the current culture.
            return SetValue(context, index, index.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), null, value);
        }
        public Expression2 SetValue(Evaluator2 context, uint index, string name, Expression2 value)
        {
            return SetValue(context, index, name, null, value);
        }
        /// <summary>
        /// Walks from this object up the Parent chain. The first object owning the name receives
        /// the assignment through its evaluator, with this object as receiver. Unlike the string
        /// overload, this path never consults attributes. When no searched object owns the name,
        /// the value becomes an own member of this object.
        /// </summary>
        public virtual Expression2 SetValue(Evaluator2 context, uint index, string name, Expression2.ScriptObject stopAt, Expression2 value)
        {
            Expression2.ScriptObject current = this;
            do
            {
                Evaluator evaluator;
                Expression2.ArgumentBinding binding;
                if (current.memberValues.TryGetValue(name, out evaluator))
                {
                    binding = new Expression2.ArgumentBinding(current.Parent, this);
                    return evaluator.Assign(context, ref binding, name, value);
                }
                current = current.Parent;
            }
            while (current != null && Parent != stopAt);
            memberValues[name] = value;
            return null;
        }
        public Expression2 SetValue(Evaluator2 context, string name, uint number)
        {
            // Values up to int.MaxValue (2147483647) are stored as IntegerValue and larger ones as
            // a double NumberValue. For example, 3000000000 becomes NumberValue.
            if (number <= 2147483647u)
            {
                return SetValue(context, name, null, new Expression2.IntegerValue((int)number));
            }
            return SetValue(context, name, null, new Expression2.NumberValue(number));
        }
        public Expression2 SetValue(Evaluator2 context, string name, Expression2 value)
        {
            return SetValue(context, name, null, value);
        }
        /// <summary>
        /// Writes through ResolveWritable. A read-only owner makes the write a silent no-op
        /// returning null. An unknown name becomes a new own member of this object. A known name is
        /// assigned through its evaluator, using the owner's Parent and this object as receiver.
        /// </summary>
        public virtual Expression2 SetValue(Evaluator2 context, string name, Expression2.ScriptObject stopAt, Expression2 value)
        {
            Expression2.ScriptObject holder;
            Expression2.ArgumentBinding binding;
            Evaluator evaluator;
            if (!ResolveWritable(name, stopAt, out evaluator, out holder))
            {
                return null;
            }
            if (evaluator == null)
            {
                memberValues[name] = value;
                return null;
            }
            binding = new Expression2.ArgumentBinding(holder.Parent, this);
            return evaluator.Assign(context, ref binding, name, value);
        }
        /// <summary>
        /// Searches the chain up to, but not into, stopAt. If the name is absent, it returns true
        /// with evaluator null and holder set to the last object examined. If the name is found, it
        /// returns false only when the owning object's own entry contains ReadOnlyFlag; ancestors'
        /// flags play no part once an owner is found.
        /// </summary>
        private bool ResolveWritable(string name, Expression2.ScriptObject stopAt, out Evaluator evaluator, out Expression2.ScriptObject holder)
        {
            Expression2.ScriptObject.PropertyFlags flags;
            if (!memberValues.TryGetValue(name, out evaluator))
            {
                if (Parent == null || Parent == stopAt)
                {
                    holder = this;
                    return true;
                }
                return Parent.ResolveWritable(name, stopAt, out evaluator, out holder);
            }
            holder = this;
            return !attributes.TryGetValue(name, out flags) || (flags & Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag) == 0;
        }
        public virtual bool HasProperty(string name)
        {
            // Checks own members, then recurses through every ancestor with no stop point.
            // Attributes such as DontEnum do not affect the answer.
            return memberValues.ContainsKey(name) || Parent != null && Parent.HasProperty(name);
        }
        /// <summary>
        /// Refuses only when the name carries DontDelete. Otherwise both flags and member are
        /// removed. It returns true even for names that do not exist, and it never touches
        /// inherited properties.
        /// </summary>
        public virtual bool Delete(string name)
        {
            Expression2.ScriptObject.PropertyFlags flags;
            if (attributes.TryGetValue(name, out flags))
            {
                if ((flags & Expression2.ScriptObject.PropertyFlags.DontDelete) != 0)
                {
                    return false;
                }
                attributes.Remove(name);
            }
            memberValues.Remove(name);
            return true;
        }
        public virtual Expression2 ResolveReference(Evaluator2 context, out Expression2.PrimitiveValue result, ValueKind2 hint)
        {
            // Converts with this object as the receiver of any converter call.
            return ResolveReference(context, this, out result, hint);
        }
        /// <summary>
        /// Tries two converter members in an order chosen by hint. A String hint tries the member
        /// under key -42047778 first, then -42047648; every other hint reverses that order. A
        /// converter succeeds only if it is a function returning a PrimitiveValue. Any error ends
        /// the conversion at once. If neither succeeds, result is Undefined and a quoted error is
        /// returned.
        /// </summary>
        internal virtual Expression2 ResolveReference(Evaluator2 context, Expression2.ScriptObject thisObject, out Expression2.PrimitiveValue result, ValueKind2 hint)
        {
            Expression2 value;
            Expression2 textError,
            valueError;
            if (hint == ValueKind2.String)
            {
                textError = TryCallConverter(context, thisObject, ManifestStrings.ResolveString(-42047778), out value);
                if (textError != null)
                {
                    result = Expression2.Undefined.Instance;
                    return textError;
                }
                // A null value means the member was missing or not callable. A non-primitive
                // return, such as an object, also falls through to the next converter.
                if (value != null)
                {
                    result = value as Expression2.PrimitiveValue;
                    if (result != null)
                    {
                        return null;
                    }
                }
                valueError = TryCallConverter(context, thisObject, ManifestStrings.ResolveString(-42047648), out value);
                if (valueError != null)
                {
                    result = Expression2.Undefined.Instance;
                    return valueError;
                }
                if (value != null)
                {
                    result = value as Expression2.PrimitiveValue;
                    if (result != null)
                    {
                        return null;
                    }
                }
            }
            else
            {
                valueError = TryCallConverter(context, thisObject, ManifestStrings.ResolveString(-42047648), out value);
                if (valueError != null)
                {
                    result = Expression2.Undefined.Instance;
                    return valueError;
                }
                if (value != null)
                {
                    result = value as Expression2.PrimitiveValue;
                    if (result != null)
                    {
                        return null;
                    }
                }
                textError = TryCallConverter(context, thisObject, ManifestStrings.ResolveString(-42047778), out value);
                if (textError != null)
                {
                    result = Expression2.Undefined.Instance;
                    return textError;
                }
                if (value != null)
                {
                    result = value as Expression2.PrimitiveValue;
                    if (result != null)
                    {
                        return null;
                    }
                }
            }
            // Both converters were absent or returned non-primitives, so conversion fails with a
            // quoted error.
            result = Expression2.Undefined.Instance;
            return context.CreateQuotedError(false, ManifestStrings.ResolveString(-42041859));
        }
        /// <summary>
        /// Looks the name up through GetValue. A missing or non-function member yields a null
        /// result and a null error, so the caller moves on to its next option. Otherwise it calls
        /// the function with no arguments, binding the holder's Parent and thisObject, and pops the
        /// returned value off the context's stack.
        /// </summary>
        private Expression2 TryCallConverter(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 result)
        {
            Expression2.ScriptObject holder;
            Expression2 member;
            Expression2 error;
            Expression2.FunctionObject function;
            error = GetValue(context, thisObject, name, out member, out holder);
            if (error != null)
            {
                result = null;
                return error;
            }
            function = member as Expression2.FunctionObject;
            if (function == null)
            {
                result = null;
                return null;
            }
            Expression2.CallArgs callArgs = new Expression2.CallArgs(new Expression2.ArgumentBinding(holder.Parent, thisObject), null);
            error = function.Invoke(context, ref callArgs);
            if (error != null)
            {
                result = null;
                return error;
            }
            return context.PopValue(out result);
        }
        /// <summary>
        /// Returns source when it already is the requested type. Otherwise it tries source.Outer,
        /// only one level deep, and yields null when source is null or neither matches.
        /// </summary>
        protected static NativeObj GetNativeObject<NativeObj>(Expression2.ScriptObject source) where NativeObj : Expression2.ScriptObject
        {
            NativeObj native = source as NativeObj;
            if (native == null)
            {
                if (source != null)
                {
                    return source.Outer as NativeObj;
                }
                return default(NativeObj);
            }
            return native;
        }
        /// <summary>
        /// Same lookup as GetNativeObject for any reference type, which allows interfaces. The
        /// class constraint is what makes the as casts legal.
        /// </summary>
        protected static NativeIntf GetNativeInterface<NativeIntf>(Expression2.ScriptObject source) where NativeIntf : class
        {
            NativeIntf native = source as NativeIntf;
            if (native == null)
            {
                if (source != null)
                {
                    return source.Outer as NativeIntf;
                }
                return default(NativeIntf);
            }
            return native;
        }
        /// <summary>
        /// A script object built for a realm, whose RegisterBuiltins installs eight built-in
        /// members backed by the private methods below.
        /// </summary>
        internal sealed class RealmScope : Expression2.ScriptObject
        {
            public RealmScope(Expression2.Realm realm) : base(realm)
            {
            }
            /// <summary>
            /// Every member is DontEnum, so IsEnumerable and ResolveIdentifier skip them; the two
            /// accessor pairs are also DontDelete. Keys -42047778 and -42047648 are the ones
            /// ResolveReference looks for. For an object whose lookup reaches these members, a
            /// Number hint first gets the object itself from GetSelf, which is not primitive, and
            /// then falls through to GetName2's string.
            /// </summary>
            public void RegisterBuiltins(Expression2.Realm realm, Expression2.FunctionObject functionPrototype)
            {
                AddMember(ManifestStrings.ResolveString(-42044074), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(GetParent2), new Expression2.FunctionObject.AccessorFunction(SetParent)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42043994), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(GetSource), new Expression2.FunctionObject.AccessorFunction(SetSource)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42047778), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(GetName2), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42047648), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(GetSelf), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42044024), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(DefineProperty), 3), Expression2.ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42044002), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(CheckHasOwn), 1), Expression2.ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42043933), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(IsPrototypeOf), 1), Expression2.ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42043913), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(CheckEnumerable), 1), Expression2.ScriptObject.PropertyFlags.DontEnum);
            }
            /// <summary>
            /// Each built-in raises a quoted pair error when called without a target. Otherwise
            /// this one pushes the target's Parent, or Undefined when it has none.
            /// </summary>
            private Expression2 GetParent2(Evaluator2 context, ref Expression2.CallArgs args)
            {
                Evaluator2 evaluator;
                Expression2 parent;
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42044074));
                }
                evaluator = context;
                parent = args.GetTarget().Parent;
                if (parent == null)
                {
                    parent = Expression2.Undefined.Instance;
                }
                return evaluator.PushOrNull(parent);
            }
            /// <summary>
            /// With no argument the target's Parent is cleared. A non-object argument also clears
            /// it, because the as cast yields null. An error while fetching the argument is
            /// returned through NullToUndefined.
            /// </summary>
            private Expression2 SetParent(Evaluator2 context, ref Expression2.CallArgs args)
            {
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42044074));
                }
                if (args.GetArgumentCount() <= 0u)
                {
                    args.GetTarget().Parent = null;
                    return context.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(context, 0u, out value);
                if (error != null)
                {
                    return context.NullToUndefined(error);
                }
                args.GetTarget().Parent = value as Expression2.ScriptObject;
                return context.PushNull();
            }
            /// <summary>
            /// Pushes the target's Owner, or Undefined when none is set.
            /// </summary>
            private Expression2 GetSource(Evaluator2 context, ref Expression2.CallArgs args)
            {
                Evaluator2 evaluator;
                Expression2 owner;
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42043994));
                }
                evaluator = context;
                owner = args.GetTarget().Owner;
                if (owner == null)
                {
                    owner = Expression2.Undefined.Instance;
                }
                return evaluator.PushOrNull(owner);
            }
            /// <summary>
            /// Mirrors SetParent for Owner. Any argument that is not a FunctionObject clears it.
            /// </summary>
            private Expression2 SetSource(Evaluator2 context, ref Expression2.CallArgs args)
            {
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42043994));
                }
                if (args.GetArgumentCount() <= 0u)
                {
                    args.GetTarget().Owner = null;
                    return context.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(context, 0u, out value);
                if (error != null)
                {
                    return context.NullToUndefined(error);
                }
                args.GetTarget().Owner = value as Expression2.FunctionObject;
                return context.PushNull();
            }
            /// <summary>
            /// Pushes a fixed text when the target's type name is empty. Otherwise it formats the
            /// type name into a fixed template.
            /// </summary>
            private Expression2 GetName2(Evaluator2 context, ref Expression2.CallArgs args)
            {
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42047778));
                }
                string typeName = args.GetTarget().GetTypeName();
                if (typeName == string.Empty)
                {
                    return context.PushString(ManifestStrings.ResolveString(-42055132));
                }
                return context.PushString(string.Format(ManifestStrings.ResolveString(-42055113), typeName));
            }
            /// <summary>
            /// Pushes the target object itself; ResolveReference does not treat this as a
            /// primitive.
            /// </summary>
            private Expression2 GetSelf(Evaluator2 context, ref Expression2.CallArgs args)
            {
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42047648));
                }
                return context.PushOrNull(args.GetTarget());
            }
            /// <summary>
            /// Expects a name, a getter and a setter. Too few arguments, an ErrorValue while
            /// reading any of them, a missing getter, a setter that is neither a function nor
            /// NullValue.Empty, an empty name, or a read-only name all push false. Any other error
            /// is returned as is. On success the target's own member is replaced by a getter/setter
            /// pair, its flags are left unchanged, and true is pushed.
            /// </summary>
            private Expression2 DefineProperty(Evaluator2 context, ref Expression2.CallArgs args)
            {
                Expression2 error, value;
                string name;
                Expression2.FunctionObject getter, setter;
                Expression2.ScriptObject holder;
                Evaluator evaluator;
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42044024));
                }
                if (args.GetArgumentCount() < 3u)
                {
                    return context.PushBool(false);
                }
                error = args.GetArgument(context, 0u, out value);
                if (error != null)
                {
                    if (!(error is Expression2.ErrorValue))
                    {
                        return error;
                    }
                    return context.PushBool(false);
                }
                // The ?? chain fetches the second argument only after the name converted to text
                // without error.
                error = value.ToText(context, out name) ?? args.GetArgument(context, 1u, out value);
                if (error != null)
                {
                    if (!(error is Expression2.ErrorValue))
                    {
                        return error;
                    }
                    return context.PushBool(false);
                }
                getter = value as Expression2.FunctionObject;
                error = args.GetArgument(context, 2u, out value);
                if (error != null)
                {
                    if (!(error is Expression2.ErrorValue))
                    {
                        return error;
                    }
                    return context.PushBool(false);
                }
                setter = value as Expression2.FunctionObject;
                // && binds tighter than ||, so this rejects a missing getter, or a setter that is
                // not a function unless it is exactly NullValue.Empty. NullValue.Empty therefore
                // defines a getter-only property.
                if (setter == null && value != Expression2.NullValue.Empty || getter == null)
                {
                    return context.PushBool(false);
                }
                // ResolveWritable runs with no stop point, so a read-only name anywhere the search
                // ends up also blocks the definition.
                if (name == string.Empty || !args.GetTarget().ResolveWritable(name, null, out evaluator, out holder))
                {
                    return context.PushBool(false);
                }
                args.GetTarget().memberValues[name] = new Evaluator.PairEvaluator(getter, setter);
                return context.PushBool(true);
            }
            /// <summary>
            /// Reports whether the converted argument names an own member. With no argument, it
            /// tests the text of Undefined as the name. An ErrorValue pushes false and returns that
            /// push's result, falling back to the original error if the push returns null. Any
            /// other error is returned directly.
            /// </summary>
            private Expression2 CheckHasOwn(Evaluator2 context, ref Expression2.CallArgs args)
            {
                Expression2 error, result;
                string name;
                Expression2 value;
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42044002));
                }
                if (args.GetArgumentCount() <= 0u)
                {
                    return context.PushBool(args.GetTarget().HasOwnKey(Expression2.Undefined.Instance.GetText(context.GetEnvironment())));
                }
                name = null;
                error = args.GetArgument(context, 0u, out value) ?? value.ToText(context, out name);
                if (error != null)
                {
                    if (error is Expression2.ErrorValue)
                    {
                        result = context.PushBool(false);
                        if (result == null)
                        {
                            return error;
                        }
                    }
                    else
                    {
                        return error;
                    }
                }
                else
                {
                    result = context.PushBool(args.GetTarget().HasOwnKey(name));
                }
                return result;
            }
            /// <summary>
            /// Walks up from the argument's Parent, never the argument itself, so an object is not
            /// reported as its own ancestor. It pushes true as soon as the target appears on that
            /// chain. Non-object or missing arguments push false.
            /// </summary>
            private Expression2 IsPrototypeOf(Evaluator2 context, ref Expression2.CallArgs args)
            {
                Expression2 error;
                Expression2 value;
                Expression2.ScriptObject ancestor;
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42043933));
                }
                if (args.GetArgumentCount() <= 0u)
                {
                    return context.PushBool(false);
                }
                error = args.GetArgument(context, 0u, out value);
                if (error != null)
                {
                    if (!(error is Expression2.ErrorValue))
                    {
                        return error;
                    }
                    return context.PushBool(false);
                }
                ancestor = value as Expression2.ScriptObject;
                if (ancestor == null)
                {
                    return context.PushBool(false);
                }
                ancestor = ancestor.Parent;
                while (ancestor != null)
                {
                    if (ancestor == args.GetTarget())
                    {
                        return context.PushBool(true);
                    }
                    ancestor = ancestor.Parent;
                }
                return context.PushBool(false);
            }
            /// <summary>
            /// Same argument and error handling as CheckHasOwn, but asks IsEnumerable, so inherited
            /// names and DontEnum members report false.
            /// </summary>
            private Expression2 CheckEnumerable(Evaluator2 context, ref Expression2.CallArgs args)
            {
                Expression2 error, result;
                string name;
                Expression2 value;
                if (args.GetTarget() == null)
                {
                    return context.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42043950), ManifestStrings.ResolveString(-42043913));
                }
                if (args.GetArgumentCount() <= 0u)
                {
                    return context.PushBool(args.GetTarget().IsEnumerable(Expression2.Undefined.Instance.GetText(context.GetEnvironment())));
                }
                name = null;
                error = args.GetArgument(context, 0u, out value) ?? value.ToText(context, out name);
                if (error != null)
                {
                    if (error is Expression2.ErrorValue)
                    {
                        result = context.PushBool(false);
                        if (result == null)
                        {
                            return error;
                        }
                    }
                    else
                    {
                        return error;
                    }
                }
                else
                {
                    result = context.PushBool(args.GetTarget().IsEnumerable(name));
                }
                return result;
            }
        }
    }
    /// <summary>
    /// Supplies a fixed third text to ErrorBase alongside the caller's message.
    /// </summary>
    internal sealed class ErrorObject : Expression2.ErrorBase
    {
        public ErrorObject(Expression2.ConversionContext context, string message) : base(context, message, ManifestStrings.ResolveString(-42054021))
        {
        }
    }
    internal partial class ObjectWrapper : Expression2.ScriptObject
    {
        /// <summary>
        /// Host object behind a generic wrapper; WrapObject sets it only for holders whose kind has
        /// no dedicated wrapper type.
        /// </summary>
        public IDocumentHolder HostValue;
        protected ObjectWrapper(Expression2.Realm realm, Expression2.ScriptObject parent, Expression2.FunctionObject owner) : base(realm, parent, owner)
        {
        }
        /// <summary>
        /// Takes the realm, parent and owner from the conversion context instead of receiving them
        /// explicitly.
        /// </summary>
        public ObjectWrapper(Expression2.ConversionContext context) : base(context.CreateContext(), context.referenceOps, context.absFunction)
        {
        }
        /// <summary>
        /// Setter helper: a missing argument stores Undefined's number. A fetch or conversion error
        /// leaves target unchanged and is returned through NullToUndefined. Success stores the
        /// number and pushes null as the call's result.
        /// </summary>
        internal static Expression2 ReadNumber(Evaluator2 context, ref Expression2.CallArgs args, ref double target)
        {
            if (args.GetArgumentCount() <= 0u)
            {
                target = Expression2.Undefined.Instance.GetNumber(context.GetEnvironment());
                return context.PushNull();
            }
            double number = 0d;
            Expression2 value;
            Expression2 error = args.GetArgument(context, 0u, out value) ?? value.ToNumber(context, out number);
            if (error != null)
            {
                return context.NullToUndefined(error);
            }
            target = number;
            return context.PushNull();
        }
        /// <summary>
        /// Same pattern as ReadNumber, using Undefined's integer as the default and ToInt32 for
        /// conversion.
        /// </summary>
        internal static Expression2 ReadInt(Evaluator2 context, ref Expression2.CallArgs args, ref int target)
        {
            if (args.GetArgumentCount() <= 0u)
            {
                target = Expression2.Undefined.Instance.GetInteger();
                return context.PushNull();
            }
            int number = 0;
            Expression2 value;
            Expression2 error = args.GetArgument(context, 0u, out value) ?? value.ToInt32(context, out number);
            if (error != null)
            {
                return context.NullToUndefined(error);
            }
            target = number;
            return context.PushNull();
        }
        /// <summary>
        /// Same pattern for unsigned values, defaulting to Undefined's unsigned value.
        /// </summary>
        internal static Expression2 ReadUInt(Evaluator2 context, ref Expression2.CallArgs args, ref uint target)
        {
            if (args.GetArgumentCount() <= 0u)
            {
                target = Expression2.Undefined.Instance.GetUnsignedValue();
                return context.PushNull();
            }
            uint number = 0u;
            Expression2 value;
            Expression2 error = args.GetArgument(context, 0u, out value) ?? value.ToUInt(context, out number);
            if (error != null)
            {
                return context.NullToUndefined(error);
            }
            target = number;
            return context.PushNull();
        }
        /// <summary>
        /// ToBool cannot fail, so only fetching the argument can produce an error here.
        /// </summary>
        internal static Expression2 ReadBoolean(Evaluator2 context, ref Expression2.CallArgs args, ref bool target)
        {
            if (args.GetArgumentCount() <= 0u)
            {
                target = Expression2.Undefined.Instance.ToBool();
                return context.PushNull();
            }
            Expression2 value;
            Expression2 error = args.GetArgument(context, 0u, out value);
            if (error != null)
            {
                return context.NullToUndefined(error);
            }
            target = value.ToBool();
            return context.PushNull();
        }
        /// <summary>
        /// Maps the three listed modes to fixed texts. Any other mode pushes null instead of a
        /// string.
        /// </summary>
        internal static Expression2 EnumToString(Evaluator2 context, ref Expression2.CallArgs args, BlendMode4 mode)
        {
            string text;
            switch (mode)
            {
            case BlendMode4.Normal:
                text = ManifestStrings.ResolveString(-42043091);
                break;
            case BlendMode4.Multiply:
                text = ManifestStrings.ResolveString(-42043079);
                break;
            case BlendMode4.Screen:
                text = ManifestStrings.ResolveString(-42043083);
                break;
            default:
                return context.PushNull();
            }
            return context.PushString(text);
        }
        /// <summary>
        /// Tries an exact match against the three texts first. On a miss, it retries once with
        /// ToLowerInvariant, but only for texts of at most five characters. Longer texts, or a
        /// second miss, return false and leave mode unchanged. For example, a seven-character text
        /// that matches none returns false on the first pass.
        /// </summary>
        internal static bool TryParseEnum(string text, ref BlendMode4 mode)
        {
            bool lowered = false;
            while (true)
            {
                if (text == ManifestStrings.ResolveString(-42043091))
                {
                    mode = BlendMode4.Normal;
                    return true;
                }
                if (text == ManifestStrings.ResolveString(-42043079))
                {
                    mode = BlendMode4.Multiply;
                    return true;
                }
                if (text == ManifestStrings.ResolveString(-42043083))
                {
                    mode = BlendMode4.Screen;
                    return true;
                }
                if (lowered || text.Length > 5)
                {
                    return false;
                }
                lowered = true;
                text = text.ToLowerInvariant();
            }
        }
        /// <summary>
        /// A missing argument or unrecognised text leaves mode unchanged and still pushes null.
        /// Only fetch or text-conversion errors are reported.
        /// </summary>
        internal static Expression2 ReadEnum(Evaluator2 context, ref Expression2.CallArgs args, ref BlendMode4 mode)
        {
            if (args.GetArgumentCount() <= 0u)
            {
                return context.PushNull();
            }
            string text = null;
            Expression2 value;
            Expression2 error = args.GetArgument(context, 0u, out value) ?? value.ToText(context, out text);
            if (error != null)
            {
                return context.NullToUndefined(error);
            }
            TryParseEnum(text, ref mode);
            return context.PushNull();
        }
        public static Expression2.ObjectWrapper Create(Expression2.Realm realm, Expression2.FunctionObject functionPrototype, Expression2.ScriptObject parent)
        {
            // The returned wrapper is always a CallScope, with no owner, attached to the given
            // parent.
            return new Expression2.ObjectWrapper.CallScope(realm, functionPrototype, parent);
        }
        /// <summary>
        /// Returns a holder that already is a ScriptObject unchanged. Otherwise it picks a wrapper
        /// by the holder's document kind, and any unlisted kind gets a generic ObjectWrapper
        /// keeping the holder in HostValue. holder must be non-null, since GetDocument is called on
        /// it.
        /// </summary>
        public static Expression2.ScriptObject WrapObject(Expression2.ConversionContext context, IDocumentHolder holder)
        {
            Expression2.MarkerStyle markerStyle,
            markerResult;
            Expression2.DateObject dateObject,
            dateResult;
            Expression2.DropShadow dropShadow,
            shadowResult;
            Expression2.ObjectWrapper wrapper;
            Expression2.ArrayObject arrayObject,
            arrayResult;
            Expression2.ScriptObject result = holder as Expression2.ScriptObject;
            if (result != null)
            {
                return result;
            }
            switch (holder.GetDocument())
            {
            case ElementKind3.RenderContext:
                // Each case casts holder to the concrete type for its kind, so a holder whose
                // reported kind disagrees with its runtime type throws InvalidCastException.
                arrayObject = new Expression2.ArrayObject(context, (RenderContext)holder);
                arrayResult = arrayObject;
                result = arrayResult;
                break;
            case ElementKind3.ColorTuning:
                dateObject = new Expression2.DateObject(context, (ColorTuning)holder);
                dateResult = dateObject;
                result = dateResult;
                break;
            case ElementKind3.DocumentPageInfo:
                markerStyle = new Expression2.MarkerStyle(context, (DocumentPageInfo)holder);
                markerResult = markerStyle;
                result = markerResult;
                break;
            case ElementKind3.ScaleLinePair:
                dropShadow = new Expression2.DropShadow(context, (ScaleLinePair)holder);
                shadowResult = dropShadow;
                result = shadowResult;
                break;
            default:
                wrapper = new Expression2.ObjectWrapper(context);
                wrapper.HostValue = holder;
                result = wrapper;
                break;
            }
            return result;
        }
        internal sealed partial class CallScope : Expression2.ObjectWrapper
        {
            public CallScope(Expression2.Realm realm, Expression2.FunctionObject functionPrototype, Expression2.ScriptObject parent) : base(realm, parent, null)
            {
                // The member is DontEnum, DontDelete and ReadOnlyFlag. IsEnumerable therefore
                // hides it, Delete refuses it, and the string SetValue silently ignores writes to
                // it.
                AddMember(ManifestStrings.ResolveString(-42043354), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(ResolveReference), 0), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
            }
        }
    }
}
