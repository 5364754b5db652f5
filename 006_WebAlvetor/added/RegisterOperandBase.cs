internal abstract partial class RegisterOperandBase
{
    /// <summary>The kind tag a push record stores for this value (PackedBitWriter.WriteValue switches on it).</summary>
    public abstract ValueKind2 RegisterKind();
    /// <summary>Evaluates a push value: an error, or null with the value to push in result (PushAction).</summary>
    public abstract Expression2 EvaluateRegister(Evaluator2 evaluator, out Expression2 result);
    /// <summary>Reads a member stored as this (ScriptObject.GetValue): an error, or null with the member's value.</summary>
    public abstract Expression2 Evaluate(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, out Expression2 value);
    /// <summary>Writes a member stored as this (ScriptObject.SetValue): an error or null.</summary>
    public abstract Expression2 Assign(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, string name, Expression2 value);

    /// <summary>An accessor member: a getter and a setter function, called when the member is read or written.</summary>
    internal sealed class PairEvaluator : RegisterOperandBase
    {
        internal readonly Expression2.Realm Realm;
        internal readonly Expression2.FunctionObject Function;
        internal readonly Expression2.FunctionObject.AccessorFunction Getter;
        internal readonly Expression2.FunctionObject.AccessorFunction Setter;

        public PairEvaluator(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.FunctionObject.AccessorFunction getter, Expression2.FunctionObject.AccessorFunction setter)
        {
            Realm = realm;
            Function = function;
            Getter = getter;
            Setter = setter;
        }

        /// <summary>
        /// An accessor a script defines (the object prototype's addProperty: a getter function and an optional setter
        /// function): called as the delegates are, through each function's Invoke with the receiver's binding; with no
        /// setter the member ignores writes.
        /// </summary>
        public PairEvaluator(Expression2.FunctionObject getter, Expression2.FunctionObject setter)
            : this(default(Expression2.Realm), null, getter.Invoke, setter == null ? null : new Expression2.FunctionObject.AccessorFunction(setter.Invoke))
        {
        }

        // An accessor is stored as a member, never read from a push record or pushed.
        public override ValueKind2 RegisterKind()
        {
            throw new NotSupportedException();
        }

        public override Expression2 EvaluateRegister(Evaluator2 evaluator, out Expression2 result)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reading the member calls the getter on the receiver with no arguments; getters push their result
        /// (e.g. PushNumber), which is taken back off the stack.
        /// </summary>
        public override Expression2 Evaluate(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, out Expression2 value)
        {
            Expression2.CallArgs args = new Expression2.CallArgs(ref binding, new Expression2.ArgumentList(new Expression2[0], 0u));
            Expression2 error = Getter(evaluator, ref args);
            if (error != null)
            {
                value = null;
                return error;
            }
            return evaluator.PopValue(out value);
        }

        /// <summary>
        /// Writing the member calls the setter on the receiver with the value as its one argument.
        /// </summary>
        public override Expression2 Assign(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, string name, Expression2 value)
        {
            if (Setter == null)
                return null;
            Expression2.CallArgs args = new Expression2.CallArgs(ref binding, new Expression2.ArgumentList(new Expression2[] { value }, 0u));
            return Setter(evaluator, ref args);
        }
    }

    /// <summary>A push value of a kind the reader does not know: the kind and the rest of the record's bytes, kept as read.</summary>
    internal sealed class UnknownRegisterOperand : RegisterOperandBase
    {
        internal readonly ValueKind2 Kind;
        internal byte[] Payload;

        public UnknownRegisterOperand(ValueKind2 kind)
        {
            Kind = kind;
        }

        public override ValueKind2 RegisterKind()
        {
            return Kind;
        }

        // A push value, never stored as a member.
        public override Expression2 Evaluate(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, out Expression2 value)
        {
            throw new NotSupportedException();
        }

        public override Expression2 Assign(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, string name, Expression2 value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Refused as PushRegisterAction refuses a push of an unknown register value.
        /// </summary>
        public override Expression2 EvaluateRegister(Evaluator2 evaluator, out Expression2 result)
        {
            result = null;
            return evaluator.CreateQuotedError(true, ManifestStrings.ResolveString(-42059016));
        }
    }

    /// <summary>A push value read from a register: the evaluator's local slot of that index (registers beyond the
    /// slots read as undefined, as the catch binding ignores an out-of-range slot).</summary>
    internal sealed class RegisterOperand : RegisterOperandBase
    {
        public byte RegisterIndex;

        public override ValueKind2 RegisterKind()
        {
            return ValueKind2.Register;
        }

        // A push value, never stored as a member.
        public override Expression2 Evaluate(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, out Expression2 value)
        {
            throw new NotSupportedException();
        }

        public override Expression2 Assign(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, string name, Expression2 value)
        {
            throw new NotSupportedException();
        }

        public override Expression2 EvaluateRegister(Evaluator2 evaluator, out Expression2 result)
        {
            Expression2[] slots = evaluator.GetLocalSlots();
            result = RegisterIndex < slots.Length ? slots[RegisterIndex] : Expression2.Undefined.Instance;
            return null;
        }
    }
}
