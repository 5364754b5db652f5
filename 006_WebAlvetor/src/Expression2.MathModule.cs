/*
 * Defines the member-flag sets used across Expression2, and a script math object that holds
 * read-only numeric constants and native functions. Each function is a short lambda over shared
 * helpers: ApplyUnary reads one argument, ApplyBinary reads two, and ApplyAll folds any number of
 * arguments from a seed. Missing arguments become the number Undefined converts to, and a read or
 * conversion error is returned through NullToNaN before the operation runs. Calling or
 * constructing the math object itself produces an error.
 */
using System;

internal abstract partial class Expression2 : RegisterOperandBase
{
    /// <summary>
    /// Each flag set extends the previous one: HiddenMember is DontEnum, PermanentMember adds
    /// DontDelete, and ConstantMember adds ReadOnlyFlag on top. The nested types in the other files
    /// register their members with these three sets.
    /// </summary>
    private const ScriptObject.PropertyFlags HiddenMember = ScriptObject.PropertyFlags.DontEnum;
    private const ScriptObject.PropertyFlags PermanentMember = HiddenMember | ScriptObject.PropertyFlags.DontDelete;
    private const ScriptObject.PropertyFlags ConstantMember = PermanentMember | ScriptObject.PropertyFlags.ReadOnlyFlag;

    internal sealed class MathModule : FunctionObject
    {
        public MathModule(ConversionContext context) : base(context, 0)
        {
            // Eight read-only constants: e, ln 10, ln 2, log2 e, log10 e, pi, the square root of
            // one half and the square root of 2.
            AddMember(ManifestStrings.ResolveString(-42055399), new NumberValue(Math.E), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055407), new NumberValue(Math.Log(10d)), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055316), new NumberValue(Math.Log(2d)), ConstantMember);
            // Math.Log(Math.E, 2) is the base-2 logarithm of e, about 1.4427.
            AddMember(ManifestStrings.ResolveString(-42055302), new NumberValue(Math.Log(Math.E, 2d)), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055306), new NumberValue(Math.Log10(Math.E)), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055357), new NumberValue(Math.PI), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055336), new NumberValue(Math.Sqrt(0.5)), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055254), new NumberValue(Math.Sqrt(2d)), ConstantMember);

            // Each function is a CallDef that wraps one of the private methods below with its
            // declared argument count: 2 for Atan2, Max, Min and Pow, 0 for Random, and 1 for the
            // rest.
            Realm realm = context.CreateContext();
            FunctionObject factory = context.nodeFactory;
            AddMember(ManifestStrings.ResolveString(-42055258), new CallDef(realm, factory, new AccessorFunction(Abs), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055236), new CallDef(realm, factory, new AccessorFunction(Acos), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055285), new CallDef(realm, factory, new AccessorFunction(Asin), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055290), new CallDef(realm, factory, new AccessorFunction(Atan), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055267), new CallDef(realm, factory, new AccessorFunction(Atan2), 2), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055191), new CallDef(realm, factory, new AccessorFunction(Ceiling), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055196), new CallDef(realm, factory, new AccessorFunction(Cos), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055182), new CallDef(realm, factory, new AccessorFunction(Exp), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055224), new CallDef(realm, factory, new AccessorFunction(Floor), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055228), new CallDef(realm, factory, new AccessorFunction(Log), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42055214), new CallDef(realm, factory, new AccessorFunction(Max), 2), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42054104), new CallDef(realm, factory, new AccessorFunction(Min), 2), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42054106), new CallDef(realm, factory, new AccessorFunction(Pow), 2), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42054084), new CallDef(realm, factory, new AccessorFunction(Random), 0), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42044240), new CallDef(realm, factory, new AccessorFunction(Round), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42054135), new CallDef(realm, factory, new AccessorFunction(Sin), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42054137), new CallDef(realm, factory, new AccessorFunction(Sqrt), 1), ConstantMember);
            AddMember(ManifestStrings.ResolveString(-42054126), new CallDef(realm, factory, new AccessorFunction(Tan), 1), ConstantMember);
        }

        /// <summary>
        /// The type name, the call error and the construction error are all built from the same
        /// resolved string.
        /// </summary>
        public override string GetTypeName()
        {
            return ManifestStrings.ResolveString(-42045432);
        }

        public override int RequiredArgumentCount()
        {
            return 0;
        }

        public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.CreateQuotedError(true, ManifestStrings.ResolveString(-42045432));
        }

        public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
        {
            return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42045432));
        }

        /// <summary>
        /// Reads the first argument as a number and ignores any others; with no argument the value
        /// is Undefined's number. A read failure sets the value to 0 and returns the error, and
        /// ToNumber's own error is returned as is.
        /// </summary>
        private Expression2 ReadNumber(Evaluator2 evaluator, ref CallArgs args, out double value)
        {
            if (args.GetArgumentCount() == 0)
            {
                value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                return null;
            }
            Expression2 argument;
            Expression2 error = args.GetArgument(evaluator, 0, out argument);
            if (error != null)
            {
                value = 0d;
                return error;
            }
            return argument.ToNumber(evaluator, out value);
        }

        /// <summary>
        /// Two-argument form of ReadNumber: a missing argument becomes Undefined's number, so a
        /// call with only 3 yields 3 and that number. The first failure returns at once, with any
        /// outputs not yet read set to 0.
        /// </summary>
        private Expression2 ReadNumber(Evaluator2 evaluator, ref CallArgs args, out double first, out double second)
        {
            uint count = args.GetArgumentCount();
            if (count == 0)
            {
                second = first = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                return null;
            }
            Expression2 argument;
            Expression2 error = args.GetArgument(evaluator, 0, out argument);
            if (error != null)
            {
                first = 0d;
                second = 0d;
                return error;
            }
            error = argument.ToNumber(evaluator, out first);
            if (error != null)
            {
                second = 0d;
                return error;
            }
            if (count <= 1)
            {
                second = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                return null;
            }
            error = args.GetArgument(evaluator, 1, out argument);
            if (error != null)
            {
                second = 0d;
                return error;
            }
            return argument.ToNumber(evaluator, out second);
        }

        /// <summary>
        /// Runs the operation only after the argument has been read and converted; any error goes
        /// back through NullToNaN instead.
        /// </summary>
        private Expression2 ApplyUnary(Evaluator2 evaluator, ref CallArgs args, Func<double, double> operation)
        {
            double value;
            Expression2 error = ReadNumber(evaluator, ref args, out value);
            if (error != null)
            {
                return evaluator.NullToNaN(error);
            }
            return evaluator.PushNumber(operation(value));
        }

        /// <summary>
        /// Same as ApplyUnary but for two operands, as used by Atan2 and Pow.
        /// </summary>
        private Expression2 ApplyBinary(Evaluator2 evaluator, ref CallArgs args, Func<double, double, double> operation)
        {
            double first, second;
            Expression2 error = ReadNumber(evaluator, ref args, out first, out second);
            if (error != null)
            {
                return evaluator.NullToNaN(error);
            }
            return evaluator.PushNumber(operation(first, second));
        }

        /// <summary>
        /// Folds every argument into the seed with the operation, in order. With no arguments the
        /// prebuilt emptyResult is pushed instead of the seed. Example: Max(3, 7, 5) goes
        /// -Infinity, 3, 7, 7 and pushes 7. The first read or conversion failure ends the fold
        /// through NullToNaN.
        /// </summary>
        private Expression2 ApplyAll(Evaluator2 evaluator, ref CallArgs args, Expression2 emptyResult, double seed, Func<double, double, double> operation)
        {
            uint count = args.GetArgumentCount();
            if (count == 0)
            {
                return evaluator.PushOrNull(emptyResult);
            }
            double result = seed;
            for (uint index = 0; index < count; index++)
            {
                Expression2 argument;
                Expression2 error = args.GetArgument(evaluator, index, out argument);
                if (error != null)
                {
                    return evaluator.NullToNaN(error);
                }
                double value;
                error = argument.ToNumber(evaluator, out value);
                if (error != null)
                {
                    return evaluator.NullToNaN(error);
                }
                // Math.Max and Math.Min return NaN when either operand is NaN, so a single NaN
                // argument makes the whole result NaN.
                result = operation(result, value);
            }
            return evaluator.PushNumber(result);
        }

        /// <summary>
        /// The single-argument wrappers map directly onto System.Math, whose methods return NaN for
        /// a NaN input.
        /// </summary>
        private Expression2 Abs(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Abs);

        private Expression2 Acos(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Acos);

        private Expression2 Asin(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Asin);

        private Expression2 Atan(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Atan);

        private Expression2 Atan2(Evaluator2 evaluator, ref CallArgs args) => ApplyBinary(evaluator, ref args, Math.Atan2);

        private Expression2 Ceiling(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Ceiling);

        private Expression2 Cos(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Cos);

        private Expression2 Exp(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Exp);

        private Expression2 Floor(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Floor);

        private Expression2 Log(Evaluator2 evaluator, ref CallArgs args)
        {
            // Positive inputs use the natural logarithm, zero of either sign gives -Infinity, and
            // negative numbers or NaN give NaN; for example, Math.E gives 1 and -1 gives NaN.
            return ApplyUnary(evaluator, ref args, value => value > 0d ? Math.Log(value) : value == 0d ? double.NegativeInfinity : double.NaN);
        }

        private Expression2 Max(Evaluator2 evaluator, ref CallArgs args)
        {
            // The empty results match the seeds: Max with no arguments pushes -Infinity, and Min
            // pushes +Infinity.
            return ApplyAll(evaluator, ref args, NumberValue.NegativeInfinity, double.NegativeInfinity, Math.Max);
        }

        private Expression2 Min(Evaluator2 evaluator, ref CallArgs args)
        {
            return ApplyAll(evaluator, ref args, NumberValue.PositiveInfinity, double.PositiveInfinity, Math.Min);
        }

        /// <summary>
        /// Pow reads both operands through ReadNumber, so a missing exponent is Undefined's number.
        /// </summary>
        private Expression2 Pow(Evaluator2 evaluator, ref CallArgs args) => ApplyBinary(evaluator, ref args, Math.Pow);

        private Expression2 Random(Evaluator2 evaluator, ref CallArgs args)
        {
            // Ignores its arguments and draws the next double from the generator the evaluator
            // provides, so results follow that generator's state.
            return evaluator.PushNumber(evaluator.GetRandom().NextDouble());
        }

        /// <summary>
        /// Halfway values round up toward +Infinity, so 2.5 rounds to 3 and -2.5 rounds to -2.
        /// </summary>
        private Expression2 Round(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, value => { double floor = Math.Floor(value); return value - floor >= 0.5 ? floor + 1d : floor; });

        private Expression2 Sin(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Sin);

        private Expression2 Sqrt(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Sqrt);

        private Expression2 Tan(Evaluator2 evaluator, ref CallArgs args) => ApplyUnary(evaluator, ref args, Math.Tan);
    }
}
