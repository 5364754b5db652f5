internal abstract partial class Expression2
{
    internal sealed partial class CompatibilityFlags : FunctionObject
    {
        /// <summary>
        /// The version argument sets the starting flags: below 6 only legacy is on, 7 and above
        /// only modern is on, and exactly 6 leaves both off. Both flags get read/write accessor
        /// pairs registered as PermanentMember, while the two call members are ConstantMember and
        /// so are also read-only.
        /// </summary>
        public CompatibilityFlags(ConversionContext context, int version) : base(context, 0)
        {
            legacy = version < 6;
            modern = version >= 7;
            Realm realm = context.CreateContext();
            FunctionObject factory = context.nodeFactory;
            AddMember(ManifestStrings.ResolveString(-42053892), new Evaluator.PairEvaluator(realm, factory, new AccessorFunction(GetLegacy), new AccessorFunction(SetLegacy)), PermanentMember);
            AddMember(ManifestStrings.ResolveString(-42053950), new Evaluator.PairEvaluator(realm, factory, new AccessorFunction(GetModern), new AccessorFunction(SetModern)), PermanentMember);
            AddMember(ManifestStrings.ResolveString(-42053930), new CallDef(realm, factory, new AccessorFunction(NoOpFirst), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42053851), new CallDef(realm, factory, new AccessorFunction(NoOpSecond), 0), ConstantMember);
        }

        public override int RequiredArgumentCount()
        {
            return 0;
        }

        /// <summary>
        /// Calling this object produces an error built from a resolved string, and Resolve below
        /// returns the bracket form of the same message, so the object can be neither called nor
        /// constructed.
        /// </summary>
        public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.CreateQuotedError(true, ManifestStrings.ResolveString(-42045421));
        }

        public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42045421));
        }

        private Expression2 GetLegacy(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.PushBool(legacy);
        }

        /// <summary>
        /// Setter for legacy. With no argument the flag takes Undefined's boolean value; otherwise
        /// it takes the first argument's ToBool. If reading the argument fails, that result goes
        /// back through NullToUndefined and the flag keeps its previous value.
        /// </summary>
        private Expression2 SetLegacy(Evaluator2 evaluator, ref CallArgs args)
        {
            if (args.GetArgumentCount() == 0)
            {
                legacy = Undefined.Instance.ToBool();
                return evaluator.PushNull();
            }
            Expression2 value;
            Expression2 error = args.GetArgument(evaluator, 0, out value);
            if (error != null)
            {
                return evaluator.NullToUndefined(error);
            }
            legacy = value.ToBool();
            return evaluator.PushNull();
        }

        private Expression2 GetModern(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.PushBool(modern);
        }

        /// <summary>
        /// Same rules as SetLegacy, applied to modern.
        /// </summary>
        private Expression2 SetModern(Evaluator2 evaluator, ref CallArgs args)
        {
            if (args.GetArgumentCount() == 0)
            {
                modern = Undefined.Instance.ToBool();
                return evaluator.PushNull();
            }
            Expression2 value;
            Expression2 error = args.GetArgument(evaluator, 0, out value);
            if (error != null)
            {
                return evaluator.NullToUndefined(error);
            }
            modern = value.ToBool();
            return evaluator.PushNull();
        }

        /// <summary>
        /// Registered with one expected argument, but it ignores all arguments and pushes null;
        /// NoOpSecond does the same and is registered with zero expected arguments.
        /// </summary>
        private Expression2 NoOpFirst(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.PushNull();
        }

        private Expression2 NoOpSecond(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.PushNull();
        }
    }
}
