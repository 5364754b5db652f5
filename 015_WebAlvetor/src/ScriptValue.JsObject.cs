/*
 * JsObject keeps its own members as Binding entries in a dictionary keyed by the realm's comparer,
 * plus a parallel dictionary of BindingKind flags (DontEnum, DontDelete, ReadOnly). Names not
 * found locally are looked up through the Parent chain. A binding found there is read or written
 * with a ParameterBinding built from the owner's Parent and the original receiver, so accessors
 * see the object the lookup started from. Assignment first asks TryFindMember, which blocks names
 * whose nearest owner marks them ReadOnly, then either stores an own member or lets the found
 * binding store the value. String and number conversion call two named metamethods found through
 * the chain, in an order set by the hint, and accept only a ConstantExpression result.
 * BuiltinTable is a subclass whose RegisterBuiltins installs native accessors and functions for
 * parent, metatable, conversion and reflection.
 */
using System;
using System.Collections.Generic;

partial class ScriptValue
{
    internal partial class JsObject : ScriptValue
    {
        /// <summary>
        /// Next object in the lookup chain; Find*, Lookup*, HasAttribute and the assignment paths
        /// walk it until null or a given stopAt object.
        /// </summary>
        public ScriptValue.JsObject Parent;
        /// <summary>
        /// Read and replaced through BuiltinTable's accessor pair; assigning a value that is not a
        /// NativeFunction there stores null.
        /// </summary>
        public ScriptValue.NativeFunction Metatable;
        /// <summary>
        /// Fallback that GetNativeObject and GetNativeInterface consult when the object itself is
        /// not of the requested type.
        /// </summary>
        public ScriptValue.JsObject NativeHost;
        public CellReference Payload;
        /// <summary>
        /// Own members only; inherited ones are reached through Parent, and keys follow the realm
        /// comparer's matching rules.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Binding> members;
        /// <summary>
        /// A missing entry reads as zero flags: enumerable, deletable and writable. ClearMember and
        /// RemoveAttribute drop the entry together with the member.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, BindingKind> memberFlags;
        public ScriptValue.NativeFunction[] Functions;

        /// <summary>
        /// Allocates neither dictionary, so the non-virtual methods here that read members or
        /// memberFlags cannot be used on an object built this way.
        /// </summary>
        protected JsObject(bool unused) { }
        protected JsObject(Realm realm, ScriptValue.JsObject parent, ScriptValue.NativeFunction metatable)
        {
            Parent = parent;
            Metatable = metatable;
            // Both dictionaries use the same comparer, so a name matches the same way in each.
            members = new System.Collections.Generic.Dictionary<string, Binding>(realm.Comparer);
            memberFlags = new System.Collections.Generic.Dictionary<string, BindingKind>(realm.Comparer);
        }

        public JsObject(Realm realm) : this(realm, null, null) { }

        /// <summary>
        /// Uses the realm from CreateEngineHandle, the builder's global object as Parent and its
        /// console object as Metatable.
        /// </summary>
        public JsObject(ScriptValue.Builder builder) : this(builder.CreateEngineHandle(), builder.globalObject, builder.consoleObject) { }

        public static ScriptValue.JsObject CreateBuiltins(Realm realm)
        {
            return new ScriptValue.JsObject.BuiltinTable(realm);
        }

        /// <summary>
        /// Casts this to BuiltinTable, so calling it on any other JsObject throws
        /// InvalidCastException; it is meant for objects made by CreateBuiltins.
        /// </summary>
        public void Initialize(Realm realm, ScriptValue.NativeFunction prototype)
        {
            ((ScriptValue.JsObject.BuiltinTable)this).RegisterBuiltins(realm, prototype);
        }

        /// <summary>
        /// Unlike the public single-argument constructor, this sets the parent and metatable
        /// explicitly.
        /// </summary>
        public static ScriptValue.JsObject CreateTable(Realm realm, ScriptValue.JsObject parent, ScriptValue.NativeFunction metatable)
        {
            return new ScriptValue.JsObject(realm, parent, metatable);
        }

        /// <summary>
        /// Yields the runtime type name, not any script-visible text; GetDescription feeds the
        /// script string conversion.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name;
        }

        /// <summary>
        /// FormatValueString reads this: an empty description makes it return a fixed text,
        /// anything else is inserted into a format string.
        /// </summary>
        public virtual string GetDescription()
        {
            return StringTable.Get(1990517429);
        }

        /// <summary>
        /// Exposes the realm comparer so callers can match names the same way members does.
        /// </summary>
        internal System.Collections.Generic.IEqualityComparer<string> GetKeyComparer()
        {
            return members.Comparer;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate name; SetMember and ReplaceMember overwrite
        /// instead.
        /// </summary>
        internal void AddMember(string name, Binding binding)
        {
            members.Add(name, binding);
        }

        /// <summary>
        /// Throws ArgumentException on a duplicate; if only memberFlags already holds the name, the
        /// member is added before the throw.
        /// </summary>
        internal void AddMemberWithFlags(string name, Binding binding, BindingKind flags)
        {
            members.Add(name, binding);
            memberFlags.Add(name, flags);
        }

        /// <summary>
        /// Overwrites or adds both the binding and its flags.
        /// </summary>
        internal void SetMember(string name, Binding binding, BindingKind flags)
        {
            members[name] = binding;
            memberFlags[name] = flags;
        }

        /// <summary>
        /// Returns null when the name is not an own member; Parent is not consulted.
        /// </summary>
        internal Binding GetMember(string name)
        {
            Binding binding;
            members.TryGetValue(name, out binding);
            return binding;
        }

        /// <summary>
        /// A name without an entry yields default(BindingKind), which is zero.
        /// </summary>
        internal BindingKind GetMemberFlags(string name)
        {
            BindingKind flags;
            memberFlags.TryGetValue(name, out flags);
            return flags;
        }

        /// <summary>
        /// Sets each flag set to (old &amp; keepMask) | setFlags, for the listed names or, when
        /// names is null, for all own members, and removes entries that become zero. ReadOnly
        /// survives only alongside DontDelete. Example: old ReadOnly|DontDelete, keepMask ReadOnly,
        /// setFlags 0; keepMask lacks DontDelete, so ReadOnly is masked off as well, the result is
        /// 0 and the entry is removed.
        /// </summary>
        internal void UpdateFlags(string[] names, BindingKind setFlags, BindingKind keepMask)
        {
            if (((keepMask | setFlags) & BindingKind.DontDelete) == 0)
            {
                keepMask &= ~BindingKind.ReadOnly;
            }
            if (names == null)
            {
                // Nothing to add, only masking, so members that have no flags entry need no visit.
                if (setFlags == 0)
                {
                    // Masking with zero drops every flag of every member at once.
                    if (keepMask == 0)
                    {
                        memberFlags.Clear();
                        return;
                    }
                    // Changes are collected first because a Dictionary cannot be modified while it
                    // is being enumerated.
                    var changes = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, BindingKind>>();
                    foreach (System.Collections.Generic.KeyValuePair<string, BindingKind> entry in memberFlags)
                    {
                        BindingKind flags = entry.Value & keepMask;
                        if (flags != entry.Value)
                        {
                            changes.Add(new System.Collections.Generic.KeyValuePair<string, BindingKind>(entry.Key, flags));
                        }
                    }
                    for (int index = 0; index < changes.Count; ++index)
                    {
                        System.Collections.Generic.KeyValuePair<string, BindingKind> change = changes[index];
                        if (change.Value == 0)
                        {
                            memberFlags.Remove(change.Key);
                        }
                        else
                        {
                            memberFlags[change.Key] = change.Value;
                        }
                    }
                    return;
                }
                // Adding flags visits every own member, including those without an entry yet;
                // inherited members are not touched.
                foreach (string name in members.Keys)
                {
                    BindingKind oldFlags = 0;
                    bool hadFlags = memberFlags.TryGetValue(name, out oldFlags);
                    // Example: old DontEnum, keepMask 0, setFlags ReadOnly gives ReadOnly, which
                    // the next check strips to 0, so the DontEnum entry is removed.
                    BindingKind flags = (oldFlags & keepMask) | setFlags;
                    // ReadOnly without DontDelete is dropped; if no flag remains, the entry is
                    // removed, or the name is skipped when it had none.
                    if ((flags & BindingKind.ReadOnly) != 0 && (flags & BindingKind.DontDelete) == 0)
                    {
                        flags &= ~BindingKind.ReadOnly;
                        if (flags == 0)
                        {
                            if (!hadFlags)
                            {
                                continue;
                            }
                            memberFlags.Remove(name);
                            continue;
                        }
                    }
                    if (flags != oldFlags)
                    {
                        memberFlags[name] = flags;
                    }
                }
                return;
            }

            // Named members, masking only.
            if (setFlags == 0)
            {
                if (keepMask == 0)
                {
                    // With a zero mask every listed name loses all flags; Remove ignores names
                    // without an entry.
                    for (int index = 0; index < names.Length; ++index)
                    {
                        memberFlags.Remove(names[index]);
                    }
                    return;
                }
                // Names without an entry stay absent, since masking zero gives zero.
                for (int index = 0; index < names.Length; ++index)
                {
                    string name = names[index];
                    BindingKind flags = 0;
                    if (memberFlags.TryGetValue(name, out flags))
                    {
                        if ((flags & keepMask) == 0)
                        {
                            memberFlags.Remove(name);
                        }
                        else if (flags != (flags & keepMask))
                        {
                            memberFlags[name] = flags & keepMask;
                        }
                    }
                }
                return;
            }
            {
                // Same rule as the all-members loop, except that a new entry is created only for
                // an own member or a name that already had flags, so listed names the object lacks
                // gain no flags.
                for (int index = 0; index < names.Length; ++index)
                {
                    string name = names[index];
                    BindingKind oldFlags = 0;
                    bool hadFlags = memberFlags.TryGetValue(name, out oldFlags);
                    BindingKind flags = (oldFlags & keepMask) | setFlags;
                    if ((flags & BindingKind.ReadOnly) != 0 && (flags & BindingKind.DontDelete) == 0)
                    {
                        flags &= ~BindingKind.ReadOnly;
                        if (flags == 0)
                        {
                            if (!hadFlags)
                            {
                                continue;
                            }
                            memberFlags.Remove(name);
                            continue;
                        }
                    }
                    if (flags != oldFlags)
                    {
                        if (hadFlags || members.ContainsKey(name))
                        {
                            memberFlags[name] = flags;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites or adds the binding but leaves any existing flags untouched, unlike
        /// SetMember.
        /// </summary>
        internal void ReplaceMember(string name, Binding binding)
        {
            members[name] = binding;
        }

        /// <summary>
        /// Removes the member even when it is flagged DontDelete; RemoveAttribute is the path that
        /// checks.
        /// </summary>
        internal void ClearMember(string name)
        {
            memberFlags.Remove(name);
            members.Remove(name);
        }

        /// <summary>
        /// Yields own members only, in dictionary order, each paired with this object.
        /// </summary>
        internal virtual System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, AttributeValue>> EnumerateMembers()
        {
            foreach (System.Collections.Generic.KeyValuePair<string, Binding> member in members)
            {
                yield return new System.Collections.Generic.KeyValuePair<string, AttributeValue>(member.Key, new AttributeValue(this, member.Value));
            }
        }

        /// <summary>
        /// Returns the live key collection, so adding or removing members while a caller iterates
        /// it makes the enumerator throw.
        /// </summary>
        internal virtual System.Collections.Generic.IEnumerable<string> GetMemberNames()
        {
            return members.Keys;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override ValueKind GetValueKind()
        {
            return ValueKind.Object;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override ScriptValue.StringLiteral GetTypeOf()
        {
            // Picks one of two type names depending on whether Payload is a ContentStream2.
            return new ScriptValue.StringLiteral(Payload is ContentStream2 ? StringTable.Get(1990515513) : StringTable.Get(1990515508));
        }

        /// <summary>
        /// Copies every enumerable name reachable from this object onto target through AssignValue.
        /// Visibility is decided by the nearest object that owns the name, so an own DontEnum
        /// member hides an enumerable inherited one with the same name. Values are read through
        /// FindValue with this object as receiver, so getters run. The first error from a read or a
        /// write stops the copy and is returned.
        /// </summary>
        public ScriptValue ResolveMember(EvalContext context, ScriptValue.JsObject target)
        {
            // Uses ordinal comparison whatever the realm comparer is; the first occurrence of an
            // exact name, own before inherited, decides its visibility.
            var visibility = new System.Collections.Generic.Dictionary<string, bool>(System.StringComparer.Ordinal);
            foreach (string name in GetMemberNames())
            {
                visibility.Add(name, IsVisibleMember(name));
            }
            for (ScriptValue.JsObject ancestor = Parent; (ancestor != null); ancestor = ancestor.Parent)
            {
                foreach (string name in ancestor.GetMemberNames())
                {
                    if (!visibility.ContainsKey(name))
                    {
                        visibility.Add(name, ancestor.IsVisibleMember(name));
                    }
                }
            }
            foreach (System.Collections.Generic.KeyValuePair<string, bool> entry in visibility)
            {
                if (entry.Value)
                {
                    ScriptValue value;
                    ScriptValue.JsObject owner;
                    ScriptValue error = FindValue(context, this, entry.Key, out value, out owner);
                    if (error != null)
                    {
                        return error;
                    }
                    // Assignment goes through target's own chain and ReadOnly rules, so a blocked
                    // name is skipped without an error.
                    error = target.AssignValue(context, entry.Key, value);
                    if (error != null)
                    {
                        return error;
                    }
                }
            }
            return null;
        }

        public override bool IsEmpty()
        {
            return true;
        }

        /// <summary>
        /// Converts through GetMetaMethod with a String hint and then asks the returned primitive
        /// for its string; on a metamethod error result is null.
        /// </summary>
        public override ScriptValue GetString(EvalContext context, out string result)
        {
            ScriptValue.ConstantExpression primitive;
            ScriptValue error = GetMetaMethod(context, out primitive, ValueKind.String);
            if (error != null)
            {
                result = null;
                return error;
            }
            return primitive.GetString(context, out result);
        }

        /// <summary>
        /// Same path with a Number hint, so the GetSelf-backed metamethod is tried before the
        /// string one.
        /// </summary>
        public override ScriptValue GetNumber(EvalContext context, out double result)
        {
            ScriptValue.ConstantExpression primitive;
            ScriptValue error = GetMetaMethod(context, out primitive, ValueKind.Number);
            if (error != null)
            {
                result = 0d;
                return error;
            }
            return primitive.GetNumber(context, out result);
        }

        /// <summary>
        /// Runs the Number-hint conversion, including any metamethod calls, before
        /// EvalContext.ToInt32 is applied to the result.
        /// </summary>
        public override ScriptValue GetInt(EvalContext context, out int result)
        {
            System.Double number;
            ScriptValue error = GetNumber(context, out number);
            if (error != null)
            {
                result = 0;
                return error;
            }
            result = EvalContext.ToInt32(number);
            return null;
        }

        /// <summary>
        /// isValid carries whether TryToInt32 accepted the number, and value is what that call
        /// produced; both are false and 0 on a conversion error.
        /// </summary>
        public override ScriptValue GetFlagAndCount(EvalContext context, out bool isValid, out int value)
        {
            double number;
            ScriptValue error = GetNumber(context, out number);
            if (error != null)
            {
                value = 0;
                isValid = false;
                return error;
            }
            isValid = EvalContext.TryToInt32(number, out value);
            return null;
        }

        /// <summary>
        /// As GetFlagAndCount, but validated with EvalContext.TryToIndex.
        /// </summary>
        public override ScriptValue GetFlagAndIndex(EvalContext context, out bool isValid, out int value)
        {
            double number;
            ScriptValue error = GetNumber(context, out number);
            if (error != null)
            {
                value = 0;
                isValid = false;
                return error;
            }
            isValid = EvalContext.TryToIndex(number, out value);
            return null;
        }

        /// <summary>
        /// An object resolves to itself without error.
        /// </summary>
        public override ScriptValue Resolve(ScriptValue.Builder builder, out ScriptValue.JsObject result)
        {
            result = this;
            return null;
        }

        /// <summary>
        /// Own members only; HasAttribute is the chain-wide test.
        /// </summary>
        public virtual bool ContainsOwnKey(string name)
        {
            return members.ContainsKey(name);
        }

        /// <summary>
        /// True only for an own member with no DontEnum flag, so inherited members report false
        /// here.
        /// </summary>
        public virtual bool IsVisibleMember(string name)
        {
            if (!members.ContainsKey(name))
            {
                return false;
            }
            BindingKind flags;
            return !memberFlags.TryGetValue(name, out flags) || (flags & BindingKind.DontEnum) == 0;
        }

        /// <summary>
        /// Checks own members, then recurses into Parent. A found binding's GetValue gets the
        /// owner's Parent and the original receiver. At the end of the chain found is false and
        /// value is ValueConstants.Instance, with no error.
        /// </summary>
        public virtual ScriptValue FindMemberValue(EvalContext context, ScriptValue.JsObject receiver, string name, out bool found, out ScriptValue value)
        {
            Binding binding;
            if (members.TryGetValue(name, out binding))
            {
                found = true;
                ScriptValue.ParameterBinding scope = new ScriptValue.ParameterBinding(Parent, receiver);
                return binding.GetValue(context, ref scope, out value);
            }
            if (Parent == null)
            {
                found = false;
                value = ScriptValue.ValueConstants.Instance;
                return null;
            }
            return Parent.FindMemberValue(context, receiver, name, out found, out value);
        }

        /// <summary>
        /// Searches the whole chain; owner is where the name was found, or the last object searched
        /// when it was not.
        /// </summary>
        public ScriptValue FindValue(EvalContext context, ScriptValue.JsObject receiver, string name, out ScriptValue value, out ScriptValue.JsObject owner)
        {
            return FindValueInChain(context, receiver, name, null, out value, out owner);
        }

        /// <summary>
        /// The walk ends before stopAt is searched, so members of stopAt and its ancestors are
        /// ignored; a null stopAt searches the full chain.
        /// </summary>
        public virtual ScriptValue FindValueInChain(EvalContext context, ScriptValue.JsObject receiver, string name, ScriptValue.JsObject stopAt, out ScriptValue value, out ScriptValue.JsObject owner)
        {
            Binding binding;
            if (members.TryGetValue(name, out binding))
            {
                owner = this;
                ScriptValue.ParameterBinding scope = new ScriptValue.ParameterBinding(Parent, receiver);
                return binding.GetValue(context, ref scope, out value);
            }
            if (Parent == null || Parent == stopAt)
            {
                owner = this;
                value = ScriptValue.ValueConstants.Instance;
                return null;
            }
            return Parent.FindValueInChain(context, receiver, name, stopAt, out value, out owner);
        }

        /// <summary>
        /// Same walk as FindValue, but the binding itself is returned uninvoked. Here
        /// resolvedReceiver is the receiver passed in, and a name missing from the chain yields
        /// ValueConstants.Instance.
        /// </summary>
        internal virtual Binding LookupBinding(ScriptValue.JsObject receiver, string name, out ScriptValue.JsObject resolvedReceiver, out ScriptValue.JsObject owner)
        {
            Binding binding;

            if (members.TryGetValue(name, out binding))
            {
                owner = this;
                resolvedReceiver = receiver;
                return binding;
            }
            if (Parent == null)
            {
                owner = this;
                resolvedReceiver = receiver;
                return ScriptValue.ValueConstants.Instance;
            }
            return Parent.LookupBinding(receiver, name, out resolvedReceiver, out owner);
        }

        /// <summary>
        /// A name present anywhere in the chain is assigned through AssignInOwner, and a null value
        /// then does nothing. A new name becomes an own member, stored as ValueConstants.Instance
        /// when the value is null, and flagged DontDelete so RemoveAttribute refuses it.
        /// </summary>
        public virtual ScriptValue SetValue(EvalContext context, string name, ScriptValue value)
        {
            if (HasAttribute(name))
            {
                if (value != null)
                {
                    return AssignInOwner(context, name, null, value);
                }
                return null;
            }
            members[name] = (Binding)(value ?? ScriptValue.ValueConstants.Instance);
            memberFlags[name] = BindingKind.DontDelete;
            return null;
        }

        /// <summary>
        /// The member name is the invariant-culture decimal text of the index, so 42 becomes "42".
        /// </summary>
        public ScriptValue AssignIndex(EvalContext context, uint index, ScriptValue value)
        {
            return AssignIndexInChain(context, index, index.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), null, value);
        }

        public ScriptValue AssignIndexNamed(EvalContext context, uint index, string name, ScriptValue value)
        {
            return AssignIndexInChain(context, index, name, null, value);
        }

        /// <summary>
        /// Walks the chain for an existing binding and lets its SetValue store the value, with this
        /// as receiver. If none is found the value is stored as an own member of this object. The
        /// uint index itself is not read here.
        /// </summary>
        public virtual ScriptValue AssignIndexInChain(EvalContext context, uint index, string name, ScriptValue.JsObject stopAt, ScriptValue value)
        {
            for (ScriptValue.JsObject current = this; ; current = current.Parent)
            {
                Binding binding;
                if (current.members.TryGetValue(name, out binding))
                {
                    ScriptValue.ParameterBinding scope = new ScriptValue.ParameterBinding(current.Parent, this);
                    return binding.SetValue(context, ref scope, name, value);
                }
                if (current.Parent == null || Parent == stopAt)
                {
                    break;
                }
            }
            members[name] = (Binding)value;
            return null;
        }

        /// <summary>
        /// Values up to Int32.MaxValue become FixedValueObject; larger ones, such as 3000000000,
        /// become DoubleValue.
        /// </summary>
        public ScriptValue AssignNumber(EvalContext context, string name, uint number)
        {
            if (number <= System.Int32.MaxValue)
            {
                return AssignInOwner(context, name, null, new ScriptValue.FixedValueObject((int)number));
            }
            return AssignInOwner(context, name, null, new ScriptValue.DoubleValue((double)number));
        }

        public ScriptValue AssignValue(EvalContext context, string name, ScriptValue value)
        {
            return AssignInOwner(context, name, null, value);
        }

        /// <summary>
        /// A name whose nearest owner marks it ReadOnly is skipped, returning null without an
        /// error. A name absent from the searched chain is added as an own member. Otherwise the
        /// found binding stores the value through SetValue, with the owner's Parent and this object
        /// as scope.
        /// </summary>
        public virtual ScriptValue AssignInOwner(EvalContext context, string name, ScriptValue.JsObject stopAt, ScriptValue value)
        {
            ScriptValue.JsObject owner;
            Binding binding;
            if (!TryFindMember(name, stopAt, out binding, out owner))
            {
                return null;
            }
            if (binding == null)
            {
                members[name] = (Binding)value;
                return null;
            }

            ScriptValue.ParameterBinding scope = new ScriptValue.ParameterBinding(owner.Parent, this);
            return binding.SetValue(context, ref scope, name, value);
        }

        /// <summary>
        /// Returns false only when the nearest owner of the name flags it ReadOnly. If the name is
        /// absent up to stopAt or the chain end, it returns true with binding null and owner the
        /// last object searched.
        /// </summary>
        private bool TryFindMember(string name, ScriptValue.JsObject stopAt, out Binding binding, out ScriptValue.JsObject owner)
        {
            if (!members.TryGetValue(name, out binding))
            {
                if (Parent == null || Parent == stopAt)
                {
                    owner = this;
                    return true;
                }
                return Parent.TryFindMember(name, stopAt, out binding, out owner);
            }
            owner = this;
            BindingKind flags;
            return !memberFlags.TryGetValue(name, out flags) || (flags & BindingKind.ReadOnly) == 0;
        }

        /// <summary>
        /// Chain-wide and flag-blind: a DontEnum or ReadOnly member still counts.
        /// </summary>
        public virtual bool HasAttribute(string name)
        {
            return members.ContainsKey(name) || Parent != null && Parent.HasAttribute(name);
        }

        /// <summary>
        /// Returns false only for a DontDelete member; removing an absent name also returns true.
        /// Parent is untouched, so an inherited member of the same name stays reachable.
        /// </summary>
        public virtual bool RemoveAttribute(string name)
        {
            BindingKind flags;
            if (memberFlags.TryGetValue(name, out flags))
            {
                if ((flags & BindingKind.DontDelete) != 0)
                {
                    return false;
                }
                memberFlags.Remove(name);
            }
            members.Remove(name);
            return true;
        }

        public virtual ScriptValue GetMetaMethod(EvalContext context, out ScriptValue.ConstantExpression primitive, ValueKind hint)
        {
            return GetMetaMethodInChain(context, this, out primitive, hint);
        }

        /// <summary>
        /// Tries two metamethods: for a String hint, first the name BuiltinTable binds to
        /// FormatValueString, then the one bound to GetSelf; any other hint uses the reverse order.
        /// A candidate counts only if it is a function whose result is a ConstantExpression; an
        /// object result, as from GetSelf, falls through to the next. If neither qualifies, an
        /// error is raised. Errors from the calls are returned at once.
        /// </summary>
        internal virtual ScriptValue GetMetaMethodInChain(EvalContext context, ScriptValue.JsObject receiver, out ScriptValue.ConstantExpression primitive, ValueKind hint)
        {
            if (hint == ValueKind.String)
            {
                ScriptValue result;
                ScriptValue error = CallMetaMethod(context, receiver, StringTable.Get(1990522864), out result);
                if (error != null)
                {
                    primitive = ScriptValue.ValueConstants.Instance;
                    return error;
                }
                if (result != null)
                {
                    primitive = result as ScriptValue.ConstantExpression;
                    if (primitive != null)
                    {
                        return null;
                    }
                }
                error = CallMetaMethod(context, receiver, StringTable.Get(1990522446), out result);
                if (error != null)
                {
                    primitive = ScriptValue.ValueConstants.Instance;
                    return error;
                }
                if (result != null)
                {
                    primitive = result as ScriptValue.ConstantExpression;
                    if (primitive != null)
                    {
                        return null;
                    }
                }
            }
            else
            {
                ScriptValue result;
                ScriptValue error = CallMetaMethod(context, receiver, StringTable.Get(1990522446), out result);
                if (error != null)
                {
                    primitive = ScriptValue.ValueConstants.Instance;
                    return error;
                }
                if (result != null)
                {
                    primitive = result as ScriptValue.ConstantExpression;
                    if (primitive != null)
                    {
                        return null;
                    }
                }
                error = CallMetaMethod(context, receiver, StringTable.Get(1990522864), out result);
                if (error != null)
                {
                    primitive = ScriptValue.ValueConstants.Instance;
                    return error;
                }
                if (result != null)
                {
                    primitive = result as ScriptValue.ConstantExpression;
                    if (primitive != null)
                    {
                        return null;
                    }
                }
            }
            primitive = ScriptValue.ValueConstants.Instance;
            return context.RaiseError(false, StringTable.Get(1990520019));
        }

        /// <summary>
        /// A missing or non-function member gives a null result and no error, so the caller moves
        /// on to its next candidate.
        /// </summary>
        private ScriptValue CallMetaMethod(EvalContext context, ScriptValue.JsObject receiver, string name, out ScriptValue result)
        {
            ScriptValue.JsObject owner;
            ScriptValue member;
            ScriptValue error = FindValue(context, receiver, name, out member, out owner);
            if (error != null)
            {
                result = null;
                return error;
            }
            ScriptValue.NativeFunction function = member as ScriptValue.NativeFunction;
            if (function == null)
            {
                result = null;
                return null;
            }
            // Passes no arguments, with the owner's Parent and the receiver as scope, and collects
            // the return value from the context afterwards.
            ScriptValue.CallArguments arguments = new ScriptValue.CallArguments(new ScriptValue.ParameterBinding(owner.Parent, receiver), (ScriptValue.ArgumentSource)null);
            error = function.Evaluate(context, ref arguments);
            if (error != null)
            {
                result = null;
                return error;
            }
            return context.TakeResult(out result);
        }

        /// <summary>
        /// Returns source as the requested type, else its NativeHost as that type, else null;
        /// GetNativeInterface does the same for an interface type.
        /// </summary>
        protected static NativeObj GetNativeObject<NativeObj>(ScriptValue.JsObject source) where NativeObj : ScriptValue.JsObject
        {
            NativeObj result = source as NativeObj;
            if (result == null)
            {
                if (source != null)
                {
                    return source.NativeHost as NativeObj;
                }
                return default(NativeObj);
            }
            return result;
        }

        protected static NativeIntf GetNativeInterface<NativeIntf>(ScriptValue.JsObject source) where NativeIntf : class
        {
            NativeIntf result = source as NativeIntf;
            if (result == null)
            {
                if (source != null)
                {
                    return source.NativeHost as NativeIntf;
                }
                return default(NativeIntf);
            }
            return result;
        }

        /// <summary>
        /// Root-object table; each handler below raises an error when called without an object
        /// receiver.
        /// </summary>
        internal sealed class BuiltinTable : ScriptValue.JsObject
        {
            public BuiltinTable(Realm realm) : base(realm) { }

            public void RegisterBuiltins(Realm realm, ScriptValue.NativeFunction prototype)
            {
                // The two accessor pairs are DontEnum and DontDelete, so RemoveAttribute refuses
                // them; the six functions are DontEnum only. A second call throws, because
                // AddMemberWithFlags uses Add.
                AddMemberWithFlags(StringTable.Get(1990517880), (Binding)new Binding.AccessorPair(realm, prototype, new ScriptValue.NativeFunction.Accessor(GetParentValue), new ScriptValue.NativeFunction.Accessor(SetParent)), BindingKind.DontEnum | BindingKind.DontDelete);
                AddMemberWithFlags(StringTable.Get(1990517896), (Binding)new Binding.AccessorPair(realm, prototype, new ScriptValue.NativeFunction.Accessor(GetMetatableValue), new ScriptValue.NativeFunction.Accessor(SetMetatableValue)), BindingKind.DontEnum | BindingKind.DontDelete);
                AddMemberWithFlags(StringTable.Get(1990522864), (Binding)new ScriptValue.NativeFunction.FunctionCall(realm, prototype, new ScriptValue.NativeFunction.Accessor(FormatValueString), 0), BindingKind.DontEnum);
                AddMemberWithFlags(StringTable.Get(1990522446), (Binding)new ScriptValue.NativeFunction.FunctionCall(realm, prototype, new ScriptValue.NativeFunction.Accessor(GetSelf), 0), BindingKind.DontEnum);
                AddMemberWithFlags(StringTable.Get(1990517926), (Binding)new ScriptValue.NativeFunction.FunctionCall(realm, prototype, new ScriptValue.NativeFunction.Accessor(DefineAccessor), 3), BindingKind.DontEnum);
                AddMemberWithFlags(StringTable.Get(1990517936), (Binding)new ScriptValue.NativeFunction.FunctionCall(realm, prototype, new ScriptValue.NativeFunction.Accessor(HasKey), 1), BindingKind.DontEnum);
                AddMemberWithFlags(StringTable.Get(1990517965), (Binding)new ScriptValue.NativeFunction.FunctionCall(realm, prototype, new ScriptValue.NativeFunction.Accessor(IsPrototypeOf), 1), BindingKind.DontEnum);
                AddMemberWithFlags(StringTable.Get(1990517977), (Binding)new ScriptValue.NativeFunction.FunctionCall(realm, prototype, new ScriptValue.NativeFunction.Accessor(IsEnumerableKey), 1), BindingKind.DontEnum);
            }

            /// <summary>
            /// Returns the receiver's Parent, or ValueConstants.Instance when it has none.
            /// </summary>
            private ScriptValue GetParentValue(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990517880));
                }
                return context.SetResult((ScriptValue)arguments.GetObject().Parent ?? ScriptValue.ValueConstants.Instance);
            }

            /// <summary>
            /// With no argument the parent is cleared. Otherwise it becomes the first argument when
            /// that is a JsObject, and null for any other value.
            /// </summary>
            private ScriptValue SetParent(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990517880));
                }
                if (arguments.GetArgCount() <= 0u)
                {
                    arguments.GetObject().Parent = null;
                    return context.SetUndefinedResult();
                }
                ScriptValue argument;
                ScriptValue error = arguments.Invoke(context, 0u, out argument);
                if (error != null)
                {
                    return context.PropagateError(error);
                }
                arguments.GetObject().Parent = argument as ScriptValue.JsObject;
                return context.SetUndefinedResult();
            }

            /// <summary>
            /// Returns the receiver's Metatable, or ValueConstants.Instance when it has none.
            /// </summary>
            private ScriptValue GetMetatableValue(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990517896));
                }
                return context.SetResult((ScriptValue)arguments.GetObject().Metatable ?? ScriptValue.ValueConstants.Instance);
            }

            /// <summary>
            /// Same shape as SetParent; an argument that is not a NativeFunction clears the
            /// metatable.
            /// </summary>
            private ScriptValue SetMetatableValue(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990517896));
                }
                if (arguments.GetArgCount() <= 0u)
                {
                    arguments.GetObject().Metatable = null;
                    return null;
                }
                ScriptValue argument;
                ScriptValue error = arguments.Invoke(context, 0u, out argument);
                if (error != null)
                {
                    return context.PropagateError(error);
                }
                arguments.GetObject().Metatable = argument as ScriptValue.NativeFunction;
                return context.SetUndefinedResult();
            }

            /// <summary>
            /// Builds the string result from the receiver's GetDescription.
            /// </summary>
            private ScriptValue FormatValueString(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990522864));
                }
                System.String description = arguments.GetObject().GetDescription();
                if (description == System.String.Empty)
                {
                    return context.SetResult(StringTable.Get(1990515466));
                }
                return context.SetResult(System.String.Format(StringTable.Get(1990515481), description));
            }

            /// <summary>
            /// Returns the receiver itself, an object, so GetMetaMethodInChain rejects this result
            /// and tries its other candidate.
            /// </summary>
            private ScriptValue GetSelf(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990522446));
                }
                return context.SetResult((ScriptValue)arguments.GetObject());
            }

            /// <summary>
            /// Expects a name, a getter function and a setter that is a function or NullValue. It
            /// returns false with fewer than three arguments, a bad getter or setter, an empty
            /// name, or a name whose nearest owner is ReadOnly. A script ErrorValue while reading
            /// arguments also gives false, while other errors propagate.
            /// </summary>
            private ScriptValue DefineAccessor(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990517926));
                }
                if (arguments.GetArgCount() < 3u)
                {
                    return context.SetResult(false);
                }
                ScriptValue argument;
                ScriptValue error = arguments.Invoke(context, 0u, out argument);
                if (error != null)
                {
                    if (!(error is ScriptValue.ErrorValue))
                    {
                        return error;
                    }
                    return context.SetResult(false);
                }
                System.String name;
                // The name conversion and the second argument share one error check through ??, so
                // the second argument is read only when the conversion succeeded.
                error = argument.GetString(context, out name) ?? arguments.Invoke(context, 1u, out argument);
                if (error != null)
                {
                    if (!(error is ScriptValue.ErrorValue))
                    {
                        return error;
                    }
                    return context.SetResult(false);
                }
                ScriptValue.NativeFunction getter = argument as ScriptValue.NativeFunction;
                error = arguments.Invoke(context, 2u, out argument);
                if (error != null)
                {
                    if (!(error is ScriptValue.ErrorValue))
                    {
                        return error;
                    }
                    return context.SetResult(false);
                }
                ScriptValue.NativeFunction setter = argument as ScriptValue.NativeFunction;
                if (setter == null && argument != ScriptValue.NullValue.Instance || getter == null)
                {
                    return context.SetResult(false);
                }
                ScriptValue.JsObject owner;
                Binding existing;
                if (name == System.String.Empty || !arguments.GetObject().TryFindMember(name, null, out existing, out owner))
                {
                    return context.SetResult(false);
                }

                // Replaces the own binding in place and keeps any existing flags; an inherited
                // name becomes an own member.
                arguments.GetObject().members[name] = (Binding)new Binding.AccessorPair(getter, setter);
                return context.SetResult(true);
            }

            /// <summary>
            /// Own-key test. With no argument the name is the string form of
            /// ValueConstants.Instance; a script ErrorValue while reading or converting the
            /// argument leads to a false result.
            /// </summary>
            private ScriptValue HasKey(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990517936));
                }
                if (arguments.GetArgCount() <= 0u)
                {
                    return context.SetResult(arguments.GetObject().ContainsOwnKey(ScriptValue.ValueConstants.Instance.ConvertToString(context.GetBuilder())));
                }
                System.String name = null;
                ScriptValue argument;
                ScriptValue error = arguments.Invoke(context, 0u, out argument) ?? argument.GetString(context, out name);
                ScriptValue result;
                if (error != null)
                {
                    if ((error is ScriptValue.ErrorValue))
                    {
                        result = context.SetResult(false);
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
                    result = context.SetResult(arguments.GetObject().ContainsOwnKey(name));
                }
                return result;
            }

            /// <summary>
            /// Walks the argument's chain starting at its Parent, so an object is never reported as
            /// its own prototype; non-objects and missing arguments give false.
            /// </summary>
            private ScriptValue IsPrototypeOf(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990517965));
                }
                if (arguments.GetArgCount() <= 0u)
                {
                    return context.SetResult(false);
                }
                ScriptValue argument;
                ScriptValue error = arguments.Invoke(context, 0u, out argument);
                if (error != null)
                {
                    if (!(error is ScriptValue.ErrorValue))
                    {
                        return error;
                    }
                    return context.SetResult(false);
                }
                ScriptValue.JsObject current = argument as ScriptValue.JsObject;
                if (current == null)
                {
                    return context.SetResult(false);
                }
                current = current.Parent;
                while (current != null)
                {
                    if (current == arguments.GetObject())
                    {
                        return context.SetResult(true);
                    }
                    current = current.Parent;
                }
                return context.SetResult(false);
            }

            /// <summary>
            /// Same argument handling as HasKey, but it tests IsVisibleMember, so inherited or
            /// DontEnum members give false.
            /// </summary>
            private ScriptValue IsEnumerableKey(EvalContext context, ref ScriptValue.CallArguments arguments)
            {
                if (arguments.GetObject() == null)
                {
                    return context.RaiseFormattedError(true, StringTable.Get(1990518012), StringTable.Get(1990517977));
                }
                if (arguments.GetArgCount() <= 0u)
                {
                    return context.SetResult(arguments.GetObject().IsVisibleMember(ScriptValue.ValueConstants.Instance.ConvertToString(context.GetBuilder())));
                }
                System.String name = null;
                ScriptValue argument;
                ScriptValue error = arguments.Invoke(context, 0u, out argument) ?? argument.GetString(context, out name);
                ScriptValue result;
                if (error != null)
                {
                    if ((error is ScriptValue.ErrorValue))
                    {
                        result = context.SetResult(false);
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
                    result = context.SetResult(arguments.GetObject().IsVisibleMember(name));
                }
                return result;
            }
        }
    }
}
