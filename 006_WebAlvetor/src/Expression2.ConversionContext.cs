/*
 * Built-in constructors and functions for the script runtime, each nested in ConversionContext and
 * tied to a prototype that is passed in at setup. ExpressionBase types build their value directly
 * in Resolve. ExpressionStep types return a blank instance from EvaluateStep, and several of them,
 * in EvaluateNext, take the object from args.GetTarget(), check its type and assign properties
 * from positional arguments up to a fixed cap, skipping Undefined ones. The FunctionObject types
 * link themselves to a prototype in both directions and separate a plain call (Invoke) from
 * construction (Resolve). Numeric defaults come from ReadNumbers and UndefinedNumber, and argument
 * failures travel back as Expression2 results: most paths replace an ErrorValue with a fallback
 * and return any other non-null result unchanged.
 */
using System;
using System.Globalization;
using System.Text;

internal abstract partial class Expression2
{
    internal sealed partial class ConversionContext : ScriptObject
    {
        /// <summary>
        /// Fills values in place from the positional arguments, reading no further than the shorter
        /// of the argument count and the array length. Extra arguments are ignored, and missing or
        /// Undefined ones keep the caller's default. Returns the first error or null. Example:
        /// defaults {0, 0} with arguments (3, undefined, 9) end as {3, 0}, and 9 is never read.
        /// </summary>
        private static Expression2 ReadNumbers(Evaluator2 evaluator, ref CallArgs args, double[] values)
        {
            uint count = args.GetArgumentCount();
            Expression2 error = null;
            for (uint index = 0; index < count && index < values.Length && error == null; index++)
            {
                Expression2 value;
                error = args.GetArgument(evaluator, index, out value);
                // When GetArgument fails, value may not hold a usable result, so the error it
                // returned is checked before converting value. The loop condition also ends
                // iteration on that error.
                if (error == null && value != Undefined.Instance)
                {
                    error = value.ToNumber(evaluator, out values[index]);
                }
            }
            return error;
        }

        /// <summary>
        /// The number that Undefined converts to in the evaluator's environment, used below where
        /// an argument is absent or its read failed with an ErrorValue.
        /// </summary>
        private static double UndefinedNumber(Evaluator2 evaluator)
        {
            return Undefined.Instance.GetNumber(evaluator.GetEnvironment());
        }

        /// <summary>
        /// Vector2 constructor with three helper methods, Distance, Interpolate and FromPolar,
        /// registered as read-only members.
        /// </summary>
        internal sealed class VectorFunctions : ExpressionBase
        {
            public VectorFunctions(Realm realm, FunctionObject factory, Vector2 prototype) : base(realm, factory, prototype, 2)
            {
                AddMember(ManifestStrings.ResolveString(-42043370), new FunctionObject.CallDef(realm, factory, new FunctionObject.AccessorFunction(Distance), 2), ConstantMember);
                AddMember(ManifestStrings.ResolveString(-42044691), new FunctionObject.CallDef(realm, factory, new FunctionObject.AccessorFunction(Interpolate), 3), ConstantMember);
                AddMember(ManifestStrings.ResolveString(-42044685), new FunctionObject.CallDef(realm, factory, new FunctionObject.AccessorFunction(FromPolar), 2), ConstantMember);
            }

            /// <summary>
            /// Missing coordinates default to 0, not to the Undefined number, because ReadNumbers
            /// leaves unread entries as initialised; a single argument 5 yields (5, 0).
            /// </summary>
            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                double[] coordinates = { 0d, 0d };
                if (args.GetArgumentCount() > 0)
                {
                    Expression2 error = ReadNumbers(evaluator, ref args, coordinates);
                    // ReadNumbers stops at the first error, so when IsNullValue rejects that error
                    // the vector is not built from partly converted input.
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                }
                return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(), coordinates[0], coordinates[1]));
            }

            /// <summary>
            /// Euclidean distance between two Vector2 arguments; for example (0, 0) and (3, 4) give
            /// 5. Fewer than two arguments, or a non-Vector2 argument, pushes null unless a read
            /// error is pending that IsNullValue does not accept, in which case that error is
            /// returned. The second read overwrites any error from the first.
            /// </summary>
            private Expression2 Distance(Evaluator2 evaluator, ref CallArgs args)
            {
                Expression2 error = null;
                if (args.GetArgumentCount() >= 2)
                {
                    Expression2 value;
                    error = args.GetArgument(evaluator, 0, out value);
                    // Each operand is checked with an as-cast, so a non-Vector2 value ends the
                    // calculation without raising an error of its own.
                    Vector2 first = value as Vector2;
                    if (first != null)
                    {
                        error = args.GetArgument(evaluator, 1, out value);
                        Vector2 second = value as Vector2;
                        if (second != null)
                        {
                            double dx = first.X - second.X;
                            double dy = first.Y - second.Y;
                            return evaluator.PushNumber(Math.Sqrt(dx * dx + dy * dy));
                        }
                    }
                }
                if (!evaluator.IsNullValue(error))
                {
                    return error;
                }
                return evaluator.PushNull();
            }

            /// <summary>
            /// Blends two Vector2 values as first * weight + second * (1 - weight), taking the
            /// weight from the third argument. Example: first (0, 0), second (10, 20) and weight
            /// 0.25 give (7.5, 15). Weights of exactly 1 and 0 return the first or the second
            /// argument unchanged, with no type check.
            /// </summary>
            private Expression2 Interpolate(Evaluator2 evaluator, ref CallArgs args)
            {
                Expression2 error = null;
                uint count = args.GetArgumentCount();
                if (count > 0)
                {
                    double weight;
                    Expression2 value;
                    // With no third argument the weight is the Undefined number.
                    if (count <= 2)
                    {
                        weight = UndefinedNumber(evaluator);
                    }
                    else
                    {
                        weight = 0d;
                        // ToNumber runs only if GetArgument returned null. An ErrorValue from
                        // either step makes the weight the Undefined number; any other non-null
                        // result is returned at once.
                        error = args.GetArgument(evaluator, 2, out value) ?? value.ToNumber(evaluator, out weight);
                        if (error != null)
                        {
                            if (!(error is ErrorValue))
                            {
                                return error;
                            }
                            weight = UndefinedNumber(evaluator);
                        }
                    }
                    Vector2 first = null;
                    // At weight 0 only the second argument contributes, so the first argument is
                    // not read.
                    if (weight != 0d)
                    {
                        error = args.GetArgument(evaluator, 0, out value);
                        if (weight == 1d)
                        {
                            if (!evaluator.IsNullValue(error))
                            {
                                return error;
                            }
                            // PushOrNull receives the raw argument, so a first argument that is
                            // not a Vector2 is returned as it is.
                            return evaluator.PushOrNull(value);
                        }
                        first = value as Vector2;
                    }
                    // The second argument is read either for the weight-0 shortcut or, once the
                    // first argument has proved to be a Vector2, for the blend itself.
                    if (count > 1 && (weight == 0d || first != null))
                    {
                        error = args.GetArgument(evaluator, 1, out value);
                        if (weight == 0d)
                        {
                            if (!evaluator.IsNullValue(error))
                            {
                                return error;
                            }
                            // At weight 0 the raw second argument is returned in the same way,
                            // even though the first argument was never checked.
                            return evaluator.PushOrNull(value);
                        }
                        Vector2 second = value as Vector2;
                        if (second != null)
                        {
                            return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(), first.X * weight + second.X * (1d - weight), first.Y * weight + second.Y * (1d - weight)));
                        }
                    }
                }
                // Every other case ends here: a non-Vector2 operand, a single argument with a
                // weight other than 1, or no arguments at all. A pending error that IsNullValue
                // rejects is returned; otherwise the result is a vector whose coordinates are both
                // the Undefined number.
                if (!evaluator.IsNullValue(error))
                {
                    return error;
                }
                double missing = UndefinedNumber(evaluator);
                return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(), missing, missing));
            }

            /// <summary>
            /// Builds a Vector2 from a length and an angle in radians as (length * cos(angle),
            /// length * sin(angle)); (2, 0) gives (2, 0) and (2, π/2) gives roughly (0, 2). With no
            /// arguments, or when reading the length fails with an ErrorValue, both length and
            /// angle become the Undefined number. With one argument only the angle does. Failures
            /// that are not an ErrorValue are returned unchanged.
            /// </summary>
            private Expression2 FromPolar(Evaluator2 evaluator, ref CallArgs args)
            {
                double length = 0d;
                double angle = 0d;
                uint count = args.GetArgumentCount();
                if (count == 0)
                {
                    length = UndefinedNumber(evaluator);
                    angle = length;
                }
                else
                {
                    Expression2 value;
                    // ToNumber runs only if reading the length succeeded; a failed read leaves
                    // length at 0 until the ErrorValue branch resets it.
                    Expression2 error = args.GetArgument(evaluator, 0, out value) ?? value.ToNumber(evaluator, out length);
                    if (error != null)
                    {
                        if (!(error is ErrorValue))
                        {
                            return error;
                        }
                        length = UndefinedNumber(evaluator);
                        angle = length;
                    }
                    else if (count <= 1)
                    {
                        angle = UndefinedNumber(evaluator);
                    }
                    else
                    {
                        // The angle follows the same rule: an ErrorValue makes it the Undefined
                        // number, and the length already read is kept.
                        error = args.GetArgument(evaluator, 1, out value) ?? value.ToNumber(evaluator, out angle);
                        if (error != null)
                        {
                            if (!(error is ErrorValue))
                            {
                                return error;
                            }
                            angle = UndefinedNumber(evaluator);
                        }
                    }
                }
                return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(), length * Math.Cos(angle), length * Math.Sin(angle)));
            }
        }

        internal sealed class ObjectConstructor : FunctionObject
        {
            /// <summary>
            /// Links function and prototype in both directions: the prototype is stored here as a
            /// constant member, and this function is added to the prototype as a hidden member. The
            /// same pairing recurs in the other FunctionObject types below.
            /// </summary>
            public ObjectConstructor(Realm realm, FunctionObject factory, ReferenceValue prototype) : base(realm, factory, null, 1)
            {
                SetMember(ManifestStrings.ResolveString(-42047657), prototype, ConstantMember);
                prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, HiddenMember);
            }

            public override int RequiredArgumentCount()
            {
                return 1;
            }

            /// <summary>
            /// A plain call runs the construction path with a default ArgumentBinding, so the
            /// caller's binding is not passed on and only the argument list is kept.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                CallArgs call = new CallArgs(default(ArgumentBinding), args.Arguments);
                return Resolve(evaluator, ref call);
            }

            /// <summary>
            /// Returns a fresh empty ReferenceValue when there is no argument, when the argument is
            /// Undefined, or when reading or text conversion fails with an ErrorValue; other
            /// failures are returned. Any other argument is stored on a new ReferenceValue under a
            /// fixed member name.
            /// </summary>
            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                if (args.GetArgumentCount() == 0)
                {
                    // With no argument the result is an empty ReferenceValue with no stored
                    // member.
                    return evaluator.PushOrNull(new ReferenceValue(evaluator.GetEnvironment()));
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0, out value);
                if (error != null)
                {
                    if (!(error is ErrorValue))
                    {
                        return error;
                    }
                    return evaluator.PushOrNull(new ReferenceValue(evaluator.GetEnvironment()));
                }
                // An explicit Undefined is treated like a missing argument instead of being
                // converted to text.
                if (value == Undefined.Instance)
                {
                    return evaluator.PushOrNull(new ReferenceValue(evaluator.GetEnvironment()));
                }
                // A value that is not already a StringValue is converted with ToText and wrapped,
                // so the stored member is always a StringValue.
                if (!(value is StringValue))
                {
                    string text;
                    error = value.ToText(evaluator, out text);
                    if (error != null)
                    {
                        if (!(error is ErrorValue))
                        {
                            return error;
                        }
                        return evaluator.PushOrNull(new ReferenceValue(evaluator.GetEnvironment()));
                    }
                    value = new StringValue(text);
                }
                ReferenceValue reference = new ReferenceValue(evaluator.GetEnvironment());
                // An error from SetValue is returned only if IsNullValue rejects it; otherwise the
                // new reference is pushed.
                error = reference.SetValue(evaluator, ManifestStrings.ResolveString(-42044596), value);
                if (!evaluator.IsNullValue(error))
                {
                    return error;
                }
                return evaluator.PushOrNull(reference);
            }
        }

        /// <summary>
        /// EvaluateStep creates an empty DocumentValue, and EvaluateNext passes the argument list
        /// to that document's Load with a true flag.
        /// </summary>
        internal sealed class SizeConstructor : ExpressionStep
        {
            public SizeConstructor(Realm realm, FunctionObject factory, DocumentValue prototype) : base(realm, factory, prototype, 1)
            {
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new DocumentValue(evaluator.GetEnvironment()));
            }

            protected override Expression2 EvaluateNext(Evaluator2 evaluator, ref CallArgs args)
            {
                // If the target does not yield a DocumentValue, a bracket error is returned and
                // nothing is loaded.
                DocumentValue document = DocumentValue.FromObject(args.GetTarget());
                if (document == null)
                {
                    return evaluator.CreateBracketError(false, ManifestStrings.ResolveString(-42044578));
                }
                // Load receives the same argument list, so argument handling for this type happens
                // inside DocumentValue.
                return document.Load(evaluator, ref args, true);
            }
        }

        /// <summary>
        /// Creates an empty DateObject; EvaluateNext assigns width, height and count from the first
        /// three arguments.
        /// </summary>
        internal sealed class BoundsConstructor : ExpressionStep
        {
            public BoundsConstructor(Realm realm, FunctionObject factory, DateObject prototype) : base(realm, factory, prototype, 0)
            {
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new DateObject(evaluator.GetEnvironment()));
            }

            protected override Expression2 EvaluateNext(Evaluator2 evaluator, ref CallArgs args)
            {
                DateObject target = DateObject.FromObject(args.GetTarget());
                if (target == null)
                {
                    return evaluator.CreateBracketPairError(false, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42044764));
                }
                // At most three arguments are read, and later ones are ignored. An Undefined
                // argument leaves its property as it was, and the first conversion error is
                // returned with earlier properties already set. Example: (100, undefined, 3) sets
                // width 100 and count 3 and leaves height alone.
                uint count = Math.Min(args.GetArgumentCount(), 3u);
                for (uint index = 0; index < count; index++)
                {
                    Expression2 value;
                    Expression2 error = args.GetArgument(evaluator, index, out value);
                    if (error == null && value != Undefined.Instance)
                    {
                        double number;
                        int whole;
                        switch (index)
                        {
                            case 0:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    target.SetWidth(number);
                                }
                                break;
                            case 1:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    target.SetHeight(number);
                                }
                                break;
                            case 2:
                                // The third argument goes through ToInteger to match SetCount's
                                // int parameter.
                                error = value.ToInteger(evaluator, out whole);
                                if (error == null)
                                {
                                    target.SetCount(whole);
                                }
                                break;
                        }
                    }
                    if (error != null)
                    {
                        return error;
                    }
                }
                // Null here means every argument that was read was applied without error.
                return null;
            }
        }

        /// <summary>
        /// Creates an empty MarkerStyle; EvaluateNext maps up to eight positional arguments, in
        /// order, to color, opacity, width, height, border width, count, outlined and filled.
        /// </summary>
        internal sealed class TransformConstructor : ExpressionStep
        {
            public TransformConstructor(Realm realm, FunctionObject factory, MarkerStyle prototype) : base(realm, factory, prototype, 0)
            {
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new MarkerStyle(evaluator.GetEnvironment()));
            }

            protected override Expression2 EvaluateNext(Evaluator2 evaluator, ref CallArgs args)
            {
                MarkerStyle style = MarkerStyle.FromObject(args.GetTarget());
                if (style == null)
                {
                    return evaluator.CreateBracketPairError(false, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42044772));
                }
                // Arguments past the eighth are ignored. Each slot follows the same rules as in
                // BoundsConstructor: an Undefined argument is skipped, and the loop stops at the
                // first error.
                uint count = Math.Min(args.GetArgumentCount(), 8u);
                for (uint index = 0; index < count; index++)
                {
                    Expression2 value;
                    Expression2 error = args.GetArgument(evaluator, index, out value);
                    if (error == null && value != Undefined.Instance)
                    {
                        double number;
                        uint color;
                        int whole;
                        switch (index)
                        {
                            case 0:
                                // The color slot goes through ToUInt, matching SetColor's unsigned
                                // parameter.
                                error = value.ToUInt(evaluator, out color);
                                if (error == null)
                                {
                                    style.SetColor(color);
                                }
                                break;
                            case 1:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    style.SetOpacity(number);
                                }
                                break;
                            case 2:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    style.SetWidth(number);
                                }
                                break;
                            case 3:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    style.SetHeight(number);
                                }
                                break;
                            case 4:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    style.SetBorderWidth(number);
                                }
                                break;
                            case 5:
                                error = value.ToInteger(evaluator, out whole);
                                if (error == null)
                                {
                                    style.SetCount(whole);
                                }
                                break;
                            case 6:
                                // ToBool returns a bool directly, so the two flag slots cannot set
                                // error or stop the loop.
                                style.SetIsOutlined(value.ToBool());
                                break;
                            case 7:
                                style.SetIsFilled(value.ToBool());
                                break;
                        }
                    }
                    if (error != null)
                    {
                        return error;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Constructing this function does nothing except return an error pair built from two
        /// resolved strings.
        /// </summary>
        internal sealed class UnsupportedFunction : ExpressionBase
        {
            public UnsupportedFunction(Realm realm, FunctionObject factory, XmlAttributeHost prototype) : base(realm, factory, prototype, 0)
            {
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044588), ManifestStrings.ResolveString(-42044506));
            }
        }

        /// <summary>
        /// Creates a FontObject, lets ApplyArguments read the call's arguments into it, and pushes
        /// it.
        /// </summary>
        internal sealed class StatefulFunction : ExpressionBase
        {
            public StatefulFunction(Realm realm, FunctionObject factory, FontObject prototype) : base(realm, factory, prototype, 0)
            {
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                FontObject font = new FontObject(evaluator.GetEnvironment());
                font.ApplyArguments(evaluator, ref args);
                return evaluator.PushOrNull(font);
            }
        }

        internal sealed class ContainerFunction : ExpressionStep
        {
            /// <summary>
            /// Registers the supplied member function under a fixed name as a constant member.
            /// EvaluateStep creates an empty DisplayObject, and this type defines no EvaluateNext
            /// of its own.
            /// </summary>
            public ContainerFunction(Realm realm, FunctionObject factory, DisplayObject prototype, FunctionObject member) : base(realm, factory, prototype, 0)
            {
                AddMember(ManifestStrings.ResolveString(-42044534), member, ConstantMember);
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new DisplayObject(evaluator.GetEnvironment()));
            }
        }

        /// <summary>
        /// Creates an empty ArrayObject; EvaluateNext maps up to eleven positional arguments, in
        /// order, to distance, angle, color, opacity, size, spread, strength, quality,
        /// use-global-light, inverted and enabled.
        /// </summary>
        internal sealed class StyleConstructor : ExpressionStep
        {
            public StyleConstructor(Realm realm, FunctionObject factory, ArrayObject prototype) : base(realm, factory, prototype, 0)
            {
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new ArrayObject(evaluator.GetEnvironment()));
            }

            protected override Expression2 EvaluateNext(Evaluator2 evaluator, ref CallArgs args)
            {
                ArrayObject shadow = ArrayObject.FromObject(args.GetTarget());
                if (shadow == null)
                {
                    return evaluator.CreateBracketPairError(false, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42044747));
                }
                // Arguments beyond the eleventh are ignored. Undefined arguments are skipped, and
                // the first conversion error is returned with earlier settings kept. For example,
                // (4, 45, undefined, 0.5) sets distance, angle and opacity and leaves color
                // unchanged.
                uint count = Math.Min(args.GetArgumentCount(), 11u);
                for (uint index = 0; index < count; index++)
                {
                    Expression2 value;
                    Expression2 error = args.GetArgument(evaluator, index, out value);
                    if (error == null && value != Undefined.Instance)
                    {
                        double number;
                        uint color;
                        int whole;
                        switch (index)
                        {
                            case 0:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetDistance(number);
                                }
                                break;
                            case 1:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetAngle(number);
                                }
                                break;
                            case 2:
                                error = value.ToUInt(evaluator, out color);
                                if (error == null)
                                {
                                    shadow.SetColor(color);
                                }
                                break;
                            case 3:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetOpacity(number);
                                }
                                break;
                            case 4:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetSize(number);
                                }
                                break;
                            case 5:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetSpread(number);
                                }
                                break;
                            case 6:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetStrength(number);
                                }
                                break;
                            case 7:
                                // Quality is read with ToInteger to match SetQuality's int
                                // parameter. The three slots after it are booleans read with
                                // ToBool, which cannot fail.
                                error = value.ToInteger(evaluator, out whole);
                                if (error == null)
                                {
                                    shadow.SetQuality(whole);
                                }
                                break;
                            case 8:
                                shadow.SetUseGlobalLight(value.ToBool());
                                break;
                            case 9:
                                shadow.SetInverted(value.ToBool());
                                break;
                            case 10:
                                shadow.SetEnabled(value.ToBool());
                                break;
                        }
                    }
                    if (error != null)
                    {
                        return error;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Creates an empty DropShadow; EvaluateNext maps up to twelve positional arguments, in
        /// order, to size, angle, shadow color, shadow opacity, highlight color, highlight opacity,
        /// distance, blur, spread, iterations, blend mode and knockout.
        /// </summary>
        internal sealed class FontConstructor : ExpressionStep
        {
            public FontConstructor(Realm realm, FunctionObject factory, DropShadow prototype) : base(realm, factory, prototype, 0)
            {
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new DropShadow(evaluator.GetEnvironment()));
            }

            protected override Expression2 EvaluateNext(Evaluator2 evaluator, ref CallArgs args)
            {
                DropShadow shadow = DropShadow.FromObject(args.GetTarget());
                if (shadow == null)
                {
                    return evaluator.CreateBracketPairError(false, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42044842));
                }
                // Arguments past the twelfth are ignored. Undefined arguments are skipped, and the
                // first conversion error stops the loop with earlier settings kept.
                uint count = Math.Min(args.GetArgumentCount(), 12u);
                for (uint index = 0; index < count; index++)
                {
                    Expression2 value;
                    Expression2 error = args.GetArgument(evaluator, index, out value);
                    if (error == null && value != Undefined.Instance)
                    {
                        double number;
                        uint color;
                        int whole;
                        string text;
                        switch (index)
                        {
                            case 0:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetSize(number);
                                }
                                break;
                            case 1:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetAngle(number);
                                }
                                break;
                            case 2:
                                error = value.ToUInt(evaluator, out color);
                                if (error == null)
                                {
                                    shadow.SetShadowColor(color);
                                }
                                break;
                            case 3:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetShadowOpacity(number);
                                }
                                break;
                            case 4:
                                error = value.ToUInt(evaluator, out color);
                                if (error == null)
                                {
                                    shadow.SetHighlightColor(color);
                                }
                                break;
                            case 5:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetHighlightOpacity(number);
                                }
                                break;
                            case 6:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetDistance(number);
                                }
                                break;
                            case 7:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetBlur(number);
                                }
                                break;
                            case 8:
                                error = value.ToNumber(evaluator, out number);
                                if (error == null)
                                {
                                    shadow.SetSpread(number);
                                }
                                break;
                            case 9:
                                error = value.ToInteger(evaluator, out whole);
                                if (error == null)
                                {
                                    shadow.SetIterations(whole);
                                }
                                break;
                            case 10:
                                // The blend mode arrives as text and is parsed into BlendMode4.
                                // Text that TryParseEnum does not match leaves the blend mode
                                // unchanged without an error, so here only a failed ToText stops
                                // the loop.
                                error = value.ToText(evaluator, out text);
                                if (error == null)
                                {
                                    BlendMode4 blendMode = default(BlendMode4);
                                    if (ObjectWrapper.TryParseEnum(text, ref blendMode))
                                    {
                                        shadow.SetBlendMode(blendMode);
                                    }
                                }
                                break;
                            case 11:
                                shadow.SetKnockout(value.ToBool());
                                break;
                        }
                    }
                    if (error != null)
                    {
                        return error;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Construction ignores its arguments and pushes a new ObjectWrapper.
        /// </summary>
        internal sealed class ParserFunction : ExpressionBase
        {
            public ParserFunction(Realm realm, FunctionObject factory, ObjectWrapper prototype) : base(realm, factory, prototype, 0)
            {
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.PushOrNull(new ObjectWrapper(evaluator.GetEnvironment()));
            }
        }

        /// <summary>
        /// Builds a ColorTransform from up to eight numbers: four multipliers defaulting to 1, then
        /// four offsets defaulting to 0, each group in red, green, blue, alpha order. Example:
        /// (0.5) gives a red multiplier of 0.5, with every other field at its default.
        /// </summary>
        internal sealed class MatrixFunction : ExpressionBase
        {
            public MatrixFunction(Realm realm, FunctionObject factory, ColorTransform prototype) : base(realm, factory, prototype, 0)
            {
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                double[] values = { 1d, 1d, 1d, 1d, 0d, 0d, 0d, 0d };
                if (args.GetArgumentCount() > 0)
                {
                    Expression2 error = ReadNumbers(evaluator, ref args, values);
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                }
                ColorTransform transform = new ColorTransform(evaluator.GetEnvironment());
                transform.RedMultiplier = values[0];
                transform.GreenMultiplier = values[1];
                transform.BlueMultiplier = values[2];
                transform.AlphaMultiplier = values[3];
                transform.RedOffset = values[4];
                transform.GreenOffset = values[5];
                transform.BlueOffset = values[6];
                transform.AlphaOffset = values[7];
                return evaluator.PushOrNull(transform);
            }
        }

        /// <summary>
        /// Builds a Matrix2 from up to six numbers, using the defaults 1, 0, 0, 1, 0, 0 for
        /// positions not supplied; arguments (2, 0, 0, 3) give 2, 0, 0, 3, 0, 0.
        /// </summary>
        internal sealed class ColorMatrixConstructor : ExpressionBase
        {
            public ColorMatrixConstructor(Realm realm, FunctionObject factory, Matrix2 prototype) : base(realm, factory, prototype, 0)
            {
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                double[] values = { 1d, 0d, 0d, 1d, 0d, 0d };
                if (args.GetArgumentCount() > 0)
                {
                    Expression2 error = ReadNumbers(evaluator, ref args, values);
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                }
                return evaluator.PushOrNull(new Matrix2(evaluator.GetEnvironment(), values[0], values[1], values[2], values[3], values[4], values[5]));
            }
        }

        /// <summary>
        /// Construction yields a new Slot, and no arguments are read here.
        /// </summary>
        internal sealed class FrameConstructor : ExpressionStep
        {
            public FrameConstructor(Realm realm, FunctionObject factory, Slot prototype) : base(realm, factory, prototype, 0)
            {
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new Slot(evaluator.GetEnvironment()));
            }
        }

        /// <summary>
        /// Invoke and Resolve both convert the first argument with ToBool, and a missing argument
        /// converts as Undefined. Invoke pushes the plain boolean, while Resolve wraps it in a
        /// BooleanValue object created for the current environment.
        /// </summary>
        internal sealed class NotFunction : FunctionObject
        {
            public NotFunction(Realm realm, FunctionObject factory, BooleanValue prototype) : base(realm, factory, null, 1)
            {
                SetMember(ManifestStrings.ResolveString(-42047657), prototype, ConstantMember);
                prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, HiddenMember);
            }

            public override int RequiredArgumentCount()
            {
                return 1;
            }

            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                Expression2 value = Undefined.Instance;
                if (args.GetArgumentCount() > 0)
                {
                    Expression2 error = args.GetArgument(evaluator, 0, out value);
                    // A read error is returned only when IsNullValue rejects it.
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                }
                return evaluator.PushBool(value.ToBool());
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                Expression2 value = Undefined.Instance;
                if (args.GetArgumentCount() > 0)
                {
                    Expression2 error = args.GetArgument(evaluator, 0, out value);
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                }
                return evaluator.PushOrNull(BooleanValue.CreateBoolean(evaluator.GetEnvironment(), value.ToBool()));
            }
        }

        /// <summary>
        /// Registers five numeric constants on the function: double.MaxValue, double.MinValue, NaN
        /// and both infinities.
        /// </summary>
        internal sealed class NumberFunction : FunctionObject
        {
            public NumberFunction(Realm realm, FunctionObject factory, Number prototype) : base(realm, factory, null, 1)
            {
                SetMember(ManifestStrings.ResolveString(-42047657), prototype, ConstantMember);
                prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42044721), new NumberValue(double.MaxValue), ConstantMember);
                // double.MinValue is the most negative finite double, about -1.8e308, not the
                // smallest positive one.
                AddMember(ManifestStrings.ResolveString(-42044705), new NumberValue(double.MinValue), ConstantMember);
                AddMember(ManifestStrings.ResolveString(-42044625), NumberValue.NaN, ConstantMember);
                AddMember(ManifestStrings.ResolveString(-42044635), NumberValue.NegativeInfinity, ConstantMember);
                AddMember(ManifestStrings.ResolveString(-42044659), NumberValue.PositiveInfinity, ConstantMember);
            }

            public override int RequiredArgumentCount()
            {
                return 1;
            }

            /// <summary>
            /// A plain call with no argument pushes zero. Otherwise the argument is read and
            /// converted with ToNumber, which runs only if the read succeeded, and any failure goes
            /// back through NullToZero.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                if (args.GetArgumentCount() == 0)
                {
                    return evaluator.PushZero();
                }
                double number = 0d;
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0, out value) ?? value.ToNumber(evaluator, out number);
                if (error != null)
                {
                    return evaluator.NullToZero(error);
                }
                return evaluator.PushNumber(number);
            }

            /// <summary>
            /// Construction wraps the converted number in a Number object; with no argument the
            /// value is 0.
            /// </summary>
            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                double number = 0d;
                if (args.GetArgumentCount() > 0)
                {
                    Expression2 value;
                    Expression2 error = args.GetArgument(evaluator, 0, out value) ?? value.ToNumber(evaluator, out number);
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                }
                return evaluator.PushOrNull(new Number(evaluator.GetEnvironment(), number));
            }
        }

        internal sealed class StringFunction : FunctionObject
        {
            public StringFunction(Realm realm, FunctionObject factory, TextValue prototype) : base(realm, factory, null, 1)
            {
                SetMember(ManifestStrings.ResolveString(-42047657), prototype, ConstantMember);
                prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, HiddenMember);
                // Besides the prototype link, registers BuildString as a hidden member.
                AddMember(ManifestStrings.ResolveString(-42044551), new CallDef(realm, factory, new AccessorFunction(BuildString), 0), HiddenMember);
            }

            public override int RequiredArgumentCount()
            {
                return 1;
            }

            /// <summary>
            /// A plain call with no argument pushes Undefined rather than an empty string.
            /// Otherwise the first argument's ToText result is pushed, and a read or conversion
            /// failure goes back through NullToFalse.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                if (args.GetArgumentCount() == 0)
                {
                    return evaluator.PushUndefined();
                }
                string text = null;
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0, out value) ?? value.ToText(evaluator, out text);
                if (error != null)
                {
                    return evaluator.NullToFalse(error);
                }
                return evaluator.PushString(text);
            }

            /// <summary>
            /// Construction wraps the text in a TextValue, using the empty string when no argument
            /// is given.
            /// </summary>
            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                string text = string.Empty;
                if (args.GetArgumentCount() > 0)
                {
                    Expression2 value;
                    Expression2 error = args.GetArgument(evaluator, 0, out value) ?? value.ToText(evaluator, out text);
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                }
                return evaluator.PushOrNull(new TextValue(evaluator.GetEnvironment(), text));
            }

            /// <summary>
            /// Builds a string from character codes, one char per argument, each converted with
            /// ToInteger and cast to char; for example, (72, 105) gives "Hi". No arguments push
            /// Undefined. The first argument that cannot be read or converted ends the call through
            /// NullToUndefined, and the characters built so far are discarded.
            /// </summary>
            private Expression2 BuildString(Evaluator2 evaluator, ref CallArgs args)
            {
                uint count = args.GetArgumentCount();
                if (count == 0)
                {
                    return evaluator.PushUndefined();
                }
                StringBuilder builder = new StringBuilder();
                for (uint index = 0; index < count; index++)
                {
                    int code = 0;
                    Expression2 value;
                    Expression2 error = args.GetArgument(evaluator, index, out value) ?? value.ToInteger(evaluator, out code);
                    if (error != null)
                    {
                        return evaluator.NullToUndefined(error);
                    }
                    // The int-to-char cast keeps only the low 16 bits in an unchecked context, so
                    // 65 and 65601 both give 'A'.
                    builder.Append((char)code);
                }
                return evaluator.PushString(builder.ToString());
            }
        }

        internal sealed class FlagsFunction : FunctionObject
        {
            /// <summary>
            /// Besides the prototype link, registers five hidden integer members with the bit
            /// values 1, 2, 4, 8 and 16.
            /// </summary>
            public FlagsFunction(Realm realm, FunctionObject factory, ArrayObject2 prototype) : base(realm, factory, null, 0)
            {
                SetMember(ManifestStrings.ResolveString(-42047657), prototype, ConstantMember);
                prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42044871), new IntegerValue(1), HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42044925), new IntegerValue(2), HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42044912), new IntegerValue(4), HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42044831), new IntegerValue(8), HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42044850), new IntegerValue(16), HiddenMember);
            }

            public override int RequiredArgumentCount()
            {
                return 0;
            }

            /// <summary>
            /// A plain call behaves like construction, with a default binding and the same argument
            /// list.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                CallArgs call = new CallArgs(default(ArgumentBinding), args.Arguments);
                return Resolve(evaluator, ref call);
            }

            /// <summary>
            /// Builds an ArrayObject2. No arguments give an empty array. A single argument is taken
            /// either as a length or as the only element, and two or more arguments become
            /// consecutive elements.
            /// </summary>
            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                uint count = args.GetArgumentCount();
                if (count == 0)
                {
                    return evaluator.PushOrNull(new ArrayObject2(evaluator.GetEnvironment()));
                }
                ArrayObject2 array = new ArrayObject2(evaluator.GetEnvironment());
                Expression2 value;
                Expression2 error;
                if (count == 1)
                {
                    // With exactly one argument, a read failure that is an ErrorValue still yields
                    // the new empty array.
                    error = args.GetArgument(evaluator, 0, out value);
                    if (error != null)
                    {
                        if (!(error is ErrorValue))
                        {
                            return error;
                        }
                        return evaluator.PushOrNull(array);
                    }
                    // A single argument that is not a Literal becomes the only element, stored
                    // under a fixed key, and the length is set to 1.
                    Literal literal = value as Literal;
                    if (literal == null)
                    {
                        array.DefineValue(ManifestStrings.ResolveString(-42046743), value);
                        array.Length = 1u;
                        return evaluator.PushOrNull(array);
                    }
                    // A Literal is treated as a length and is accepted only when its unsigned
                    // value equals its number. For example, 3 gives an array of length 3 with no
                    // elements defined, while a value that fails the comparison produces an error
                    // instead of an array.
                    uint length = literal.GetUnsignedValue();
                    if (length != literal.GetNumber(evaluator.GetEnvironment()))
                    {
                        return evaluator.CreateParenError(true, ManifestStrings.ResolveString(-42047718));
                    }
                    array.Length = length;
                    return evaluator.PushOrNull(array);
                }
                // Keys are the decimal index formatted with invariant culture info, so three
                // arguments are stored under "0", "1" and "2".
                NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
                uint index;
                for (index = 0; index < count; index++)
                {
                    error = args.GetArgument(evaluator, index, out value);
                    // The first read error that IsNullValue rejects is returned, and the partly
                    // filled array is dropped.
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                    array.DefineValue(index.ToString(format), value);
                }
                // After the loop the index equals the argument count, so the length matches the
                // number of elements stored.
                array.Length = index;
                return evaluator.PushOrNull(array);
            }
        }

        internal sealed class RegistryFunction : FunctionObject
        {
            public RegistryFunction(Realm realm, FunctionObject factory, ScriptObject prototype) : base(realm, factory, null, 1)
            {
                // Besides the prototype link, registers RegisterOrLookup as a read-only member
                // that takes two arguments.
                SetMember(ManifestStrings.ResolveString(-42047657), prototype, ConstantMember);
                prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42044651), new CallDef(realm, factory, new AccessorFunction(RegisterOrLookup), 2), ConstantMember);
            }

            public override int RequiredArgumentCount()
            {
                return 1;
            }

            /// <summary>
            /// A plain call with no argument, or with null or Undefined, falls through to Resolve
            /// with a default binding. Any other argument is converted with ToReference and pushed,
            /// and failures go back through NullToUndefined.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                CallArgs call = new CallArgs(default(ArgumentBinding), args.Arguments);
                if (args.GetArgumentCount() == 0)
                {
                    return Resolve(evaluator, ref call);
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0, out value);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                // Null and Undefined are passed on to Resolve instead of being converted here.
                if (value == NullValue.Empty || value == Undefined.Instance)
                {
                    return Resolve(evaluator, ref call);
                }
                ScriptObject result;
                error = value.ToReference(evaluator.GetEnvironment(), out result);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                return evaluator.PushOrNull(result);
            }

            /// <summary>
            /// Construction with a target pushes that target unchanged. Otherwise the first
            /// argument is converted with ToReference. A missing argument, an ErrorValue, a failed
            /// conversion or a null result all give a fresh ScriptObject, while other read failures
            /// are returned.
            /// </summary>
            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                // A non-null target already supplies the object to return, so the arguments are
                // not read.
                if (args.GetTarget() != null)
                {
                    return evaluator.PushOrNull(args.GetTarget());
                }
                if (args.GetArgumentCount() == 0)
                {
                    return evaluator.PushOrNull(new ScriptObject(evaluator.GetEnvironment()));
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0, out value);
                if (error != null)
                {
                    if (!(error is ErrorValue))
                    {
                        return error;
                    }
                    return evaluator.PushOrNull(new ScriptObject(evaluator.GetEnvironment()));
                }
                ScriptObject result;
                error = value.ToReference(evaluator.GetEnvironment(), out result);
                // A conversion that succeeds but yields null also falls back to a fresh object.
                if (error == null && result != null)
                {
                    return evaluator.PushOrNull(result);
                }
                return evaluator.PushOrNull(new ScriptObject(evaluator.GetEnvironment()));
            }

            /// <summary>
            /// Binds or unbinds a function under a name in the global object's style. A null second
            /// argument removes the name and pushes whether RemoveVariable succeeded, and a
            /// FunctionObject is added and pushes true. Anything else, fewer than two arguments, or
            /// an ErrorValue while reading pushes false, and other read failures are returned.
            /// </summary>
            private Expression2 RegisterOrLookup(Evaluator2 evaluator, ref CallArgs args)
            {
                if (args.GetArgumentCount() < 2)
                {
                    return evaluator.PushBool(false);
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0, out value);
                if (error != null)
                {
                    if (!(error is ErrorValue))
                    {
                        return error;
                    }
                    return evaluator.PushBool(false);
                }
                string name;
                // The name is the first argument's text form. An ErrorValue from reading or
                // converting it pushes false instead of failing the call.
                error = value.ToText(evaluator, out name);
                if (error != null)
                {
                    if (!(error is ErrorValue))
                    {
                        return error;
                    }
                    return evaluator.PushBool(false);
                }
                error = args.GetArgument(evaluator, 1, out value);
                if (error != null)
                {
                    if (!(error is ErrorValue))
                    {
                        return error;
                    }
                    return evaluator.PushBool(false);
                }
                // Null is checked before the FunctionObject test, so passing null removes a
                // binding rather than being rejected as a non-function.
                if (value == NullValue.Empty)
                {
                    return evaluator.PushBool(evaluator.GetGlobalObject().GetStyle().RemoveVariable(name));
                }
                FunctionObject function = value as FunctionObject;
                if (function == null)
                {
                    return evaluator.PushBool(false);
                }
                evaluator.GetGlobalObject().GetStyle().AddVariable(name, function);
                return evaluator.PushBool(true);
            }
        }

        /// <summary>
        /// Construction needs one argument that ResolveObject turns into a SequenceNode with an
        /// owner, and the new ColorPropertyNode is built around that owner. A missing argument, a
        /// missing node or a node without an owner all give the same bracket error, while other
        /// failures pass through NullToUndefined.
        /// </summary>
        internal sealed class ReferenceFunction : ExpressionBase
        {
            public ReferenceFunction(Realm realm, FunctionObject factory, ColorPropertyNode prototype) : base(realm, factory, prototype, 1)
            {
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                if (args.GetArgumentCount() == 0)
                {
                    return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42048983));
                }
                SequenceNode node = null;
                Expression2 value;
                // ResolveObject runs only if reading the argument succeeded.
                Expression2 error = args.GetArgument(evaluator, 0, out value) ?? evaluator.ResolveObject(value, out node);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                if (node == null || node.GetOwner() == null)
                {
                    return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42048983));
                }
                // The new node wraps the owner, not the resolved node itself.
                return evaluator.PushOrNull(new ColorPropertyNode(evaluator.GetEnvironment(), node.GetOwner()));
            }
        }

        internal sealed class IdentityFunction : FunctionObject
        {
            /// <summary>
            /// Uses the factory itself as the prototype in the two-way link; calling or
            /// constructing this function pushes null.
            /// </summary>
            public IdentityFunction(Realm realm, FunctionObject factory) : base(realm, factory, null, 0)
            {
                SetMember(ManifestStrings.ResolveString(-42047657), factory, ConstantMember);
                factory.AddMember(ManifestStrings.ResolveString(-42047577), this, HiddenMember);
            }

            public override int RequiredArgumentCount()
            {
                return 0;
            }

            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.PushNull();
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.PushNull();
            }
        }

        /// <summary>
        /// Construction ignores its arguments and pushes a new DelegateNode.
        /// </summary>
        internal sealed class EmptyConstructor : ExpressionBase
        {
            public EmptyConstructor(Realm realm, FunctionObject factory, DelegateNode prototype) : base(realm, factory, prototype, 0)
            {
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.PushOrNull(new DelegateNode(evaluator.GetEnvironment()));
            }
        }

        /// <summary>
        /// Construction in EvaluateStep yields a new Reference, and no EvaluateNext is defined
        /// here.
        /// </summary>
        internal sealed class BoxConstructor : ExpressionStep
        {
            public BoxConstructor(Realm realm, FunctionObject factory, Reference prototype) : base(realm, factory, prototype, 0)
            {
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new Reference(evaluator.GetEnvironment()));
            }
        }

        internal sealed class DateFunction : FunctionObject
        {
            /// <summary>
            /// Besides the prototype link, registers BuildDate as a read-only member that takes two
            /// arguments.
            /// </summary>
            public DateFunction(Realm realm, FunctionObject factory, DateValue prototype) : base(realm, factory, null, 0)
            {
                SetMember(ManifestStrings.ResolveString(-42047657), prototype, ConstantMember);
                prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42044840), new CallDef(realm, factory, new AccessorFunction(BuildDate), 2), ConstantMember);
            }

            public override int RequiredArgumentCount()
            {
                return 0;
            }

            /// <summary>
            /// A plain call pushes null; only construction builds a DateValue.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.PushNull();
            }

            /// <summary>
            /// Construction reads up to seven parts in the order year, zero-based month, day,
            /// hours, minutes, seconds and milliseconds, with day defaulting to 1. Any path that
            /// cannot produce a date, including an exception from DateTime, falls back to the
            /// current time in UTC.
            /// </summary>
            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                uint count = args.GetArgumentCount();
                if (count > 0)
                {
                    // Defaults are day 1 and 0 for every other part, and parts beyond the
                    // arguments given keep them.
                    int[] parts = { 0, 0, 1, 0, 0, 0, 0 };
                    bool valid = false;
                    for (uint index = 0; index < count && index < parts.Length; index++)
                    {
                        // Reading stops at the first argument that follows an invalid one, and a
                        // date is built only if the last argument read was valid.
                        if (index > 0 && !valid)
                        {
                            break;
                        }
                        // valid is cleared before each read, so the flag describes only the
                        // argument just read.
                        valid = false;
                        Expression2 value;
                        if (args.GetArgument(evaluator, index, out value) == null)
                        {
                            // ToFlagAndCount fills both the validity flag and the integer part; a
                            // failed read skips it and leaves valid false.
                            value.ToFlagAndCount(evaluator, out valid, out parts[index]);
                        }
                        if (index == 2 && !valid)
                        {
                            parts[2] = 1;
                        }
                    }
                    if (valid)
                    {
                        try
                        {
                            DateTime time;
                            // A single argument is taken as milliseconds since the Unix epoch; for
                            // example, 86400000 is one day after the epoch.
                            if (count <= 1)
                            {
                                time = DateTime.UnixEpoch.AddMilliseconds(parts[0]);
                            }
                            else
                            {
                                int year = parts[0];
                                // Years 0 to 99 are shifted by 1900, so 5 becomes 1905. The parts
                                // are taken as local time and converted to UTC.
                                if (year >= 0 && year < 100)
                                {
                                    year += 1900;
                                }
                                // The month part is zero-based, hence the + 1. An out-of-range
                                // part such as month 12 makes DateTime throw, and the catch turns
                                // that into the current-time fallback.
                                time = new DateTime(year, parts[1] + 1, parts[2], parts[3], parts[4], parts[5], parts[6], DateTimeKind.Local).ToUniversalTime();
                            }
                            return evaluator.PushOrNull(new DateValue(evaluator.GetEnvironment(), time));
                        }
                        catch
                        {
                        }
                    }
                }
                // Reached when no arguments are given, when the last argument read was invalid, or
                // when DateTime threw.
                return evaluator.PushOrNull(new DateValue(evaluator.GetEnvironment(), DateTime.Now.ToUniversalTime()));
            }

            /// <summary>
            /// Computes a UTC timestamp in milliseconds since the Unix epoch from a year, a
            /// zero-based month and optional later parts. Fewer than two arguments push null, and
            /// unlike construction, years 0 to 99 are not shifted. Example: (2000, 0, 1) gives
            /// 946684800000.
            /// </summary>
            private Expression2 BuildDate(Evaluator2 evaluator, ref CallArgs args)
            {
                uint count = args.GetArgumentCount();
                if (count <= 1)
                {
                    return evaluator.PushNull();
                }
                // Defaults for parts not supplied are day 1 and 0 for every other part.
                int[] parts = { 0, 0, 1, 0, 0, 0, 0 };
                for (uint index = 0; index < count && index < parts.Length; index++)
                {
                    bool valid = false;
                    Expression2 value;
                    // ToFlagAndCount runs only if GetArgument succeeded, and its own error, if
                    // any, is kept in error.
                    Expression2 error = args.GetArgument(evaluator, index, out value) ?? value.ToFlagAndCount(evaluator, out valid, out parts[index]);
                    // Year and month must be valid: an invalid one returns its error through
                    // NullToUndefined, or pushes null if there was no error. Later parts return
                    // any error, and an invalid day becomes 1.
                    if (index < 2)
                    {
                        if (!valid)
                        {
                            if (error != null)
                            {
                                return evaluator.NullToUndefined(error);
                            }
                            return evaluator.PushNull();
                        }
                    }
                    else
                    {
                        if (error != null)
                        {
                            return evaluator.NullToUndefined(error);
                        }
                        if (index == 2 && !valid)
                        {
                            parts[2] = 1;
                        }
                    }
                }
                try
                {
                    // An out-of-range combination makes DateTime throw, and the call then pushes
                    // null.
                    return evaluator.PushNumber((new DateTime(parts[0], parts[1] + 1, parts[2], parts[3], parts[4], parts[5], parts[6], DateTimeKind.Utc) - DateTime.UnixEpoch).TotalMilliseconds);
                }
                catch
                {
                    return evaluator.PushNull();
                }
            }
        }

        /// <summary>
        /// Builds a RectValue from up to four numbers, each defaulting to 0; arguments (10, 20)
        /// give 10, 20, 0, 0.
        /// </summary>
        internal sealed class RectangleConstructor : ExpressionBase
        {
            public RectangleConstructor(Realm realm, FunctionObject factory, RectValue prototype) : base(realm, factory, prototype, 4)
            {
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                double[] values = { 0d, 0d, 0d, 0d };
                if (args.GetArgumentCount() > 0)
                {
                    Expression2 error = ReadNumbers(evaluator, ref args, values);
                    if (!evaluator.IsNullValue(error))
                    {
                        return error;
                    }
                }
                return evaluator.PushOrNull(new RectValue(evaluator.GetEnvironment(), values[0], values[1], values[2], values[3]));
            }
        }

        /// <summary>
        /// Construction in EvaluateStep yields a new ActionBuilder, and no EvaluateNext is defined
        /// here.
        /// </summary>
        internal sealed class PointConstructor : ExpressionStep
        {
            public PointConstructor(Realm realm, FunctionObject factory, ActionBuilder prototype) : base(realm, factory, prototype, 0)
            {
            }

            protected override Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.PushOrNull(new ActionBuilder(evaluator.GetEnvironment()));
            }
        }
    }
}
