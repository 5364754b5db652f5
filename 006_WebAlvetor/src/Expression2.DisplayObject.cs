/*
 * Binds script-level objects to native state for an expression evaluator. It covers a function
 * type that sets up a receiver object when called, a boxed 32-bit integer literal with its
 * conversions, and a colour transform whose eight numeric channels are exposed as getter/setter
 * pairs. It also covers a display object whose properties read and write a RichTextElement kept in
 * the target's Source2. Every native accessor has one delegate shape: it checks that
 * args.GetTarget() is the expected kind, then either returns an evaluator-built error or pushes a
 * result. Fetches and conversions report failure as a non-null Expression2, and callers stop at
 * the first such value.
 */
using System.Collections.Generic;
using System.Globalization;

internal abstract partial class Expression2 : RegisterOperandBase {
    internal abstract partial class FunctionObject : Expression2.ScriptObject {
        internal abstract partial class BoundFunction : Expression2.FunctionObject {
            /// <summary>
            /// Stores the scope, name scope, parameter list and flags handed in, then gives the
            /// function its own fresh prototype object. The base call takes a new context from
            /// CreateContext plus the context's nodeFactory and countFunction. The prototype and
            /// the function end up linked in both directions, which is what Evaluate and Resolve
            /// rely on when they later read the prototype back.
            /// </summary>
            protected BoundFunction(TileWrapper scope, Expression2.ConversionContext context, int length, NameScope function, List<Operation> items, uint flags) : base(context.CreateContext(), context.nodeFactory, context.countFunction, length) {
                Scope = scope;
                Function = function;
                Items = items;
                Flags = flags;
                // The prototype is built from the same conversion context, so it lives in the same
                // environment as the function being constructed.
                Expression2.ScriptObject prototype = new Expression2.ScriptObject(context);
                // The back-reference from prototype to function is marked DontEnum, so enumerating
                // the prototype's properties does not list it.
                prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, Expression2.ScriptObject.PropertyFlags.DontEnum);
                // This key is the one Evaluate and Resolve pass to GetValue, so replacing or
                // deleting it from script changes which prototype new receivers inherit from.
                DefineValue(ManifestStrings.ResolveString(-42047657), prototype);
            }
            public TileWrapper GetScope() {
                return Scope;
            }
            public NameScope GetFunction() {
                return Function;
            }
            /// <summary>
            /// Returns the stored list itself rather than a copy, so changes made by a caller are
            /// seen by this function too.
            /// </summary>
            public List<Operation> GetParameters() {
                return Items;
            }
            public uint GetFlags() {
                return Flags;
            }
            /// <summary>
            /// Runs the function as a receiver-creating call with a binding and no argument list.
            /// It looks up the prototype property, reuses or creates the receiver, lets the current
            /// handler see a fresh receiver, and calls Invoke with the prototype/receiver binding.
            /// It ends with either Invoke's own non-null result or what the evaluator's PopValueOr
            /// gives back for the receiver.
            /// </summary>
            public override Expression2 Evaluate(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding) {
                Expression2.ScriptObject target = binding.Resolved;
                Expression2 result;
                Expression2.ScriptObject prototype;
                Expression2 prototypeValue;
                Expression2.ScriptObject owner;
                // Reads the property defined in the constructor; the found value comes back
                // through prototypeValue, while a non-null direct result ends the call at once
                // without any receiver being made.
                result = GetValue(evaluator, this, ManifestStrings.ResolveString(-42047657), out prototypeValue, out owner);
                if (!evaluator.IsNullValue(result)) {
                    return result;
                }
                // The property may have been reassigned by script; anything that is not a
                // ScriptObject leaves prototype null and takes the plain-object path below.
                prototype = prototypeValue as Expression2.ScriptObject;
                // A receiver already present in the binding is reused as is. Otherwise a null
                // prototype gives a plain ScriptObject in the evaluator's environment, and a real
                // prototype gives a child object created in a new context with this function
                // passed as the third argument.
                if (target == null) {
                    target = prototype == null ? new Expression2.ScriptObject(evaluator.GetEnvironment()) : Expression2.ScriptObject.CreateChild(evaluator.GetEnvironment().CreateContext(), prototype, this);
                }
                // The handler is called only when one is set and the receiver has no Source2 yet,
                // so receivers that already carry native state skip it.
                if (evaluator.GetCurrentHandler() != null && target.Source2 == null) {
                    evaluator.GetCurrentHandler().Invoke(target);
                }
                // The call binding pairs the prototype, which may be null, with the receiver
                // chosen above.
                Expression2.ArgumentBinding callBinding = new Expression2.ArgumentBinding(prototype, target);
                result = Invoke(evaluator, ref callBinding);
                // A non-null value from Invoke takes priority over the receiver.
                if (!evaluator.IsNullValue(result)) {
                    return result;
                }
                // If PopValueOr yields null, the null-like result from Invoke is returned in its
                // place.
                return evaluator.PopValueOr(target) ?? result;
            }
            /// <summary>
            /// Same sequence as Evaluate, for a call that carries arguments: the receiver comes
            /// from args.GetTarget(), and the original arguments travel to Invoke with the new
            /// prototype/receiver binding. The two methods mirror each other line for line, so a
            /// change to one needs the same change in the other.
            /// </summary>
            public override Expression2 Resolve(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ScriptObject target = args.GetTarget();
                Expression2 result;
                Expression2.ScriptObject prototype;
                Expression2 prototypeValue;
                Expression2.ScriptObject owner;
                // Same prototype lookup as in Evaluate, with the same early return on a non-null
                // result.
                result = GetValue(evaluator, this, ManifestStrings.ResolveString(-42047657), out prototypeValue, out owner);
                if (!evaluator.IsNullValue(result)) {
                    return result;
                }
                prototype = prototypeValue as Expression2.ScriptObject;
                if (target == null) {
                    // Receiver selection matches Evaluate: reuse the given target, else a plain
                    // object or a child of the prototype.
                    target = prototype == null ? new Expression2.ScriptObject(evaluator.GetEnvironment()) : Expression2.ScriptObject.CreateChild(evaluator.GetEnvironment().CreateContext(), prototype, this);
                }
                if (evaluator.GetCurrentHandler() != null && target.Source2 == null) {
                    evaluator.GetCurrentHandler().Invoke(target);
                }
                // Only the binding is replaced; args.Arguments is forwarded unchanged, so Invoke
                // sees the caller's argument list.
                Expression2.CallArgs callArgs = new Expression2.CallArgs(new Expression2.ArgumentBinding(prototype, target), args.Arguments);
                result = Invoke(evaluator, ref callArgs);
                if (!evaluator.IsNullValue(result)) {
                    return result;
                }
                // Falls back to the null-like Invoke result when PopValueOr returns null, as in
                // Evaluate.
                return evaluator.PopValueOr(target) ?? result;
            }
        }
        /// <summary>
        /// Signature shared by every native getter, setter and method registered in this file. The
        /// object acted on comes from args.GetTarget(), any input from args.GetArgument, and the
        /// returned Expression2 is either an error or a value produced by one of the evaluator's
        /// Push methods.
        /// </summary>
        internal delegate Expression2 AccessorFunction(Evaluator2 evaluator, ref Expression2.CallArgs args);
    }
    /// <summary>
    /// Literal holding one signed 32-bit int. Its numeric conversions are exact or plain C# casts,
    /// and none of the To* conversions below can fail, so each returns null as its no-error value
    /// with the converted result in the out parameter.
    /// </summary>
    internal sealed class IntegerValue : Expression2.Literal {
        /// <summary>
        /// Public and writable; instances are plain holders with no validation.
        /// </summary>
        public int Value;
        public IntegerValue() {
        }
        public IntegerValue(int value) {
            Value = value;
        }
        /// <summary>
        /// Shared instance for zero; because Value is writable, code that uses Zero must not assign
        /// to its field.
        /// </summary>
        public static readonly Expression2.IntegerValue Zero = new Expression2.IntegerValue(0);
        /// <summary>
        /// Uses the current culture, while GetText and ToText below use the invariant format.
        /// </summary>
        public override string ToString() {
            return Value.ToString();
        }
        /// <summary>
        /// Reports this literal as a 32-bit integer register value to the evaluator.
        /// </summary>
        public override ValueKind2 RegisterKind() {
            return ValueKind2.Int32;
        }
        /// <summary>
        /// Only 0 is false; every other value, negative numbers included, is true.
        /// </summary>
        public override bool ToBool() {
            return Value != 0;
        }
        /// <summary>
        /// Invariant formatting gives the same digits and '-' sign on every machine, e.g. -5
        /// becomes "-5".
        /// </summary>
        public override string GetText(Expression2.ConversionContext context) {
            return Value.ToString(NumberFormatInfo.InvariantInfo);
        }
        /// <summary>
        /// Widening to double is exact for every int.
        /// </summary>
        public override double GetNumber(Expression2.ConversionContext context) {
            return Value;
        }
        /// <summary>
        /// In C#'s default unchecked context this keeps the bit pattern: -1 becomes 4294967295.
        /// </summary>
        public override uint GetUnsignedValue() {
            return (uint)Value;
        }
        /// <summary>
        /// Keeps the low 16 bits: 70000 becomes 70000 - 65536 = 4464, and -1 becomes 65535.
        /// </summary>
        public override ushort GetShortValue() {
            return (ushort)Value;
        }
        public override int GetInteger() {
            return Value;
        }
        /// <summary>
        /// Succeeds for every value, so this never signals a conversion failure.
        /// </summary>
        public override bool TryGetInt32(out int result) {
            result = Value;
            return true;
        }
        /// <summary>
        /// Returns true for negative values as well, so any bound check has to happen after this
        /// call.
        /// </summary>
        public override bool TryGetIndex(out int result) {
            result = Value;
            return true;
        }
        /// <summary>
        /// A null return means success; the text is delivered through the out parameter in
        /// invariant format.
        /// </summary>
        public override Expression2 ToText(Evaluator2 evaluator, out string text) {
            text = Value.ToString(NumberFormatInfo.InvariantInfo);
            return null;
        }
        public override Expression2 ToNumber(Evaluator2 evaluator, out double number) {
            number = Value;
            return null;
        }
        /// <summary>
        /// No rounding or clamping is needed because the value is already an int.
        /// </summary>
        public override Expression2 ToInteger(Evaluator2 evaluator, out int number) {
            number = Value;
            return null;
        }
        /// <summary>
        /// The flag is always set to true and the number is the stored value unchanged.
        /// </summary>
        public override Expression2 ToFlagAndInteger(Evaluator2 evaluator, out bool flag, out int number) {
            number = Value;
            flag = true;
            return null;
        }
        /// <summary>
        /// Same as above: flag true, count equal to the stored value, negative values passed
        /// through as they are.
        /// </summary>
        public override Expression2 ToFlagAndCount(Evaluator2 evaluator, out bool flag, out int count) {
            count = Value;
            flag = true;
            return null;
        }
        /// <summary>
        /// Boxes the value into a new Number object on every call, so two calls give two distinct
        /// objects.
        /// </summary>
        public override Expression2 ToReference(Expression2.ConversionContext context, out Expression2.ScriptObject reference) {
            reference = new Expression2.Number(context, Value);
            return null;
        }
    }
    internal partial class ColorTransform : Expression2.ScriptObject {
        /// <summary>
        /// Four multipliers and four offsets, one pair per channel, all plain doubles with no range
        /// limits. GetRgb and SetRgb touch only the red, green and blue fields; the alpha pair
        /// changes only through its own accessors and Concatenate.
        /// </summary>
        public double RedMultiplier;
        public double GreenMultiplier;
        public double BlueMultiplier;
        public double AlphaMultiplier;
        public double RedOffset;
        public double GreenOffset;
        public double BlueOffset;
        public double AlphaOffset;
        /// <summary>
        /// Lets subclasses pick realm, prototype and constructor themselves; ColorTransformObject
        /// passes a null constructor.
        /// </summary>
        protected ColorTransform(Expression2.Realm realm, Expression2.ScriptObject prototype, Expression2.FunctionObject constructor) : base(realm, prototype, constructor) {
        }
        /// <summary>
        /// Builds an instance from a conversion context, with a new context from CreateContext and
        /// the context's webOps and averageIfFunction as the other base arguments.
        /// </summary>
        public ColorTransform(Expression2.ConversionContext context) : base(context.CreateContext(), context.webOps, context.averageIfFunction) {
        }
        /// <summary>
        /// Returns the subclass whose constructor installs all scripted accessors and methods on
        /// the new object.
        /// </summary>
        public static Expression2.ColorTransform Create(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) {
            return new Expression2.ColorTransform.ColorTransformObject(realm, function, prototype);
        }
        internal sealed partial class ColorTransformObject : Expression2.ColorTransform {
            /// <summary>
            /// Registers nine getter/setter pairs and two methods on this object. All entries are
            /// DontEnum and DontDelete, so scripts cannot enumerate or remove them; the two methods
            /// are also marked ReadOnlyFlag. The trailing number given to CallDef is 1 for
            /// Concatenate, which reads one argument.
            /// </summary>
            public ColorTransformObject(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) : base(realm, prototype, null) {
                AddMember(ManifestStrings.ResolveString(-42042995), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetRedMultiplier), new Expression2.FunctionObject.AccessorFunction(SetRedMultiplier)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42042991), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetGreenMultiplier), new Expression2.FunctionObject.AccessorFunction(SetGreenMultiplier)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42042885), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetBlueMultiplier), new Expression2.FunctionObject.AccessorFunction(SetBlueMultiplier)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42042932), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetAlphaMultiplier), new Expression2.FunctionObject.AccessorFunction(SetAlphaMultiplier)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42042922), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetRedOffset), new Expression2.FunctionObject.AccessorFunction(SetRedOffset)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42041818), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetGreenOffset), new Expression2.FunctionObject.AccessorFunction(SetGreenOffset)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42041804), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetBlueOffset), new Expression2.FunctionObject.AccessorFunction(SetBlueOffset)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42041851), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetAlphaOffset), new Expression2.FunctionObject.AccessorFunction(SetAlphaOffset)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                // This pair reads and writes the three colour offsets as one packed value; see
                // GetRgb and SetRgb.
                AddMember(ManifestStrings.ResolveString(-42041749), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetRgb), new Expression2.FunctionObject.AccessorFunction(SetRgb)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42047778), new Expression2.FunctionObject.CallDef(realm, function, new Expression2.FunctionObject.AccessorFunction(ToDisplayString), 0), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(ManifestStrings.ResolveString(-42049221), new Expression2.FunctionObject.CallDef(realm, function, new Expression2.FunctionObject.AccessorFunction(Concatenate), 1), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
            }
            /// <summary>
            /// Each getter works on args.GetTarget(), not on this object, so it serves every object
            /// that inherits the accessor. A target that is not a ColorTransform yields an error
            /// built from two fixed strings plus this property's resolved name; otherwise the field
            /// is pushed as a number.
            /// </summary>
            private Expression2 GetRedMultiplier(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042995));
                }
                return evaluator.PushNumber(transform.RedMultiplier);
            }
            /// <summary>
            /// Same target check as the getter. The field is passed by reference to
            /// Vector2.ReadWithOffset with 0 as the last argument, and that call both reads the
            /// argument into the field and produces the returned result.
            /// </summary>
            private Expression2 SetRedMultiplier(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042995));
                }
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref transform.RedMultiplier, 0d);
            }
            /// <summary>
            /// Same pattern as the red pair; the error names the green multiplier property.
            /// </summary>
            private Expression2 GetGreenMultiplier(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042991));
                }
                return evaluator.PushNumber(transform.GreenMultiplier);
            }
            /// <summary>
            /// Writes GreenMultiplier through the shared by-reference helper.
            /// </summary>
            private Expression2 SetGreenMultiplier(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042991));
                }
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref transform.GreenMultiplier, 0d);
            }
            /// <summary>
            /// Same pattern; the error carries the blue multiplier's property name.
            /// </summary>
            private Expression2 GetBlueMultiplier(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042885));
                }
                return evaluator.PushNumber(transform.BlueMultiplier);
            }
            /// <summary>
            /// Writes BlueMultiplier through the shared by-reference helper.
            /// </summary>
            private Expression2 SetBlueMultiplier(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042885));
                }
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref transform.BlueMultiplier, 0d);
            }
            /// <summary>
            /// Same pattern for the alpha multiplier.
            /// </summary>
            private Expression2 GetAlphaMultiplier(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042932));
                }
                return evaluator.PushNumber(transform.AlphaMultiplier);
            }
            /// <summary>
            /// Writes AlphaMultiplier; none of the colour pairs touch this field.
            /// </summary>
            private Expression2 SetAlphaMultiplier(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042932));
                }
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref transform.AlphaMultiplier, 0d);
            }
            /// <summary>
            /// Offsets use the same get pattern as the multipliers; only the field and the error's
            /// property name differ.
            /// </summary>
            private Expression2 GetRedOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042922));
                }
                return evaluator.PushNumber(transform.RedOffset);
            }
            /// <summary>
            /// Writes RedOffset, which GetRgb later reads back as the top byte of the packed value.
            /// </summary>
            private Expression2 SetRedOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42042922));
                }
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref transform.RedOffset, 0d);
            }
            /// <summary>
            /// Reads GreenOffset, the middle byte of the packed value.
            /// </summary>
            private Expression2 GetGreenOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42041818));
                }
                return evaluator.PushNumber(transform.GreenOffset);
            }
            /// <summary>
            /// Writes GreenOffset through the shared helper.
            /// </summary>
            private Expression2 SetGreenOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42041818));
                }
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref transform.GreenOffset, 0d);
            }
            /// <summary>
            /// Reads BlueOffset, the low byte of the packed value.
            /// </summary>
            private Expression2 GetBlueOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42041804));
                }
                return evaluator.PushNumber(transform.BlueOffset);
            }
            /// <summary>
            /// Writes BlueOffset through the shared helper.
            /// </summary>
            private Expression2 SetBlueOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42041804));
                }
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref transform.BlueOffset, 0d);
            }
            /// <summary>
            /// Reads AlphaOffset, which the packed RGB value never includes.
            /// </summary>
            private Expression2 GetAlphaOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42041851));
                }
                return evaluator.PushNumber(transform.AlphaOffset);
            }
            /// <summary>
            /// Writes AlphaOffset through the shared helper.
            /// </summary>
            private Expression2 SetAlphaOffset(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42041851));
                }
                return Expression2.Vector2.ReadWithOffset(evaluator, ref args, ref transform.AlphaOffset, 0d);
            }
            /// <summary>
            /// Packs the three colour offsets into one 24-bit unsigned value: each is converted by
            /// Evaluator2.ToInt32, masked to its low 8 bits and shifted into place. Offsets 255,
            /// 128 and 0 give 0xFF8000 = 16744448; an offset of 300 contributes 300 &amp; 255 = 44,
            /// and -1 contributes 255. Multipliers and both alpha fields play no part.
            /// </summary>
            private Expression2 GetRgb(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42041749));
                }
                return evaluator.PushUnsigned((uint)((Evaluator2.ToInt32(transform.RedOffset) & 255) << 16 | (Evaluator2.ToInt32(transform.GreenOffset) & 255) << 8 | Evaluator2.ToInt32(transform.BlueOffset) & 255));
            }
            /// <summary>
            /// Sets the three colour offsets from one packed value and zeroes the three colour
            /// multipliers; the alpha multiplier and alpha offset keep their values.
            /// </summary>
            private Expression2 SetRgb(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42041749));
                }
                uint rgb;
                // With no argument, rgb is whatever Undefined converts to as an unsigned integer.
                if (args.GetArgumentCount() <= 0u) {
                    rgb = Expression2.Undefined.Instance.GetUnsignedValue();
                } else {
                    rgb = 0u;
                    Expression2 argument;
                    // The ?? chain runs ToUInt only if fetching the argument succeeded; either
                    // failure goes back through NullToUndefined before any field is changed.
                    Expression2 error = args.GetArgument(evaluator, 0u, out argument) ?? argument.ToUInt(evaluator, out rgb);
                    if (error != null) {
                        return evaluator.NullToUndefined(error);
                    }
                }
                // After these writes the three colour multipliers are 0 and each colour offset
                // holds one byte of rgb. For 0x123456 the red, green and blue offsets become 18,
                // 52 and 86.
                transform.RedMultiplier = 0d;
                transform.GreenMultiplier = 0d;
                transform.BlueMultiplier = 0d;
                transform.RedOffset = rgb >> 16 & 255u;
                transform.GreenOffset = rgb >> 8 & 255u;
                transform.BlueOffset = rgb & 255u;
                // Success pushes null, the same as every other setter in this file.
                return evaluator.PushNull();
            }
            /// <summary>
            /// Combines a second transform into the target in place. Each multiplier becomes the
            /// product of both, and each offset becomes other.multiplier * this.offset +
            /// other.offset. Example: red multiplier 0.5 and offset 10 combined with multiplier 2
            /// and offset 5 give multiplier 1 and offset 2 * 10 + 5 = 25.
            /// </summary>
            private Expression2 Concatenate(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2.ColorTransform transform = args.GetTarget() as Expression2.ColorTransform;
                if (transform == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42041738), ManifestStrings.ResolveString(-42049221));
                }
                Expression2.ColorTransform other = null;
                double factor;
                // A missing argument, or one that is not a ColorTransform, is not an error: other
                // stays null and the branch below is taken. Only a failed argument fetch ends the
                // call early.
                if (args.GetArgumentCount() > 0u) {
                    Expression2 error, argument;
                    error = args.GetArgument(evaluator, 0u, out argument);
                    if (error != null) {
                        return evaluator.NullToUndefined(error);
                    }
                    other = argument as Expression2.ColorTransform;
                }
                // Without a usable transform, a single factor taken from Undefined's numeric
                // conversion stands in for every multiplier and every offset of the other side, so
                // each offset becomes factor * offset + factor.
                if (other == null) {
                    factor = Expression2.Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    transform.RedMultiplier *= factor;
                    transform.GreenMultiplier *= factor;
                    transform.BlueMultiplier *= factor;
                    transform.AlphaMultiplier *= factor;
                    transform.RedOffset = factor * transform.RedOffset + factor;
                    transform.GreenOffset = factor * transform.GreenOffset + factor;
                    transform.BlueOffset = factor * transform.BlueOffset + factor;
                    transform.AlphaOffset = factor * transform.AlphaOffset + factor;
                } else {
                    // The target's multipliers are multiplied by the other transform's matching
                    // multipliers.
                    transform.RedMultiplier *= other.RedMultiplier;
                    transform.GreenMultiplier *= other.GreenMultiplier;
                    transform.BlueMultiplier *= other.BlueMultiplier;
                    transform.AlphaMultiplier *= other.AlphaMultiplier;
                    // Each new offset scales the target's current offset by the other's multiplier
                    // and then adds the other's offset.
                    transform.RedOffset = other.RedMultiplier * transform.RedOffset + other.RedOffset;
                    transform.GreenOffset = other.GreenMultiplier * transform.GreenOffset + other.GreenOffset;
                    transform.BlueOffset = other.BlueMultiplier * transform.BlueOffset + other.BlueOffset;
                    transform.AlphaOffset = other.AlphaMultiplier * transform.AlphaOffset + other.AlphaOffset;
                }
                // The target is changed in place, so the call itself only pushes null.
                return evaluator.PushNull();
            }
        }
    }
    internal partial class DisplayObject : Expression2.ScriptObject {
        /// <summary>
        /// Lets subclasses pick realm, prototype and constructor; Accessors passes a null
        /// constructor.
        /// </summary>
        protected DisplayObject(Expression2.Realm realm, Expression2.ScriptObject prototype, Expression2.FunctionObject constructor) : base(realm, prototype, constructor) {
        }
        /// <summary>
        /// Builds an instance from a conversion context, with a new context from CreateContext and
        /// the context's engineeringOps and textFunction as the other base arguments.
        /// </summary>
        public DisplayObject(Expression2.ConversionContext context) : base(context.CreateContext(), context.engineeringOps, context.textFunction) {
        }
        /// <summary>
        /// Returns the subclass whose constructor installs the text-related accessors on the new
        /// object.
        /// </summary>
        public static Expression2.DisplayObject Create(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) {
            return new Expression2.DisplayObject.Accessors(realm, function, prototype);
        }
        internal sealed partial class Accessors : Expression2.DisplayObject {
            /// <summary>
            /// Installs the shared base properties first, then the text-related accessors, so both
            /// sets sit on the same object. Most entries are read/write pairs marked DontEnum and
            /// DontDelete. The font-size entry has no setter and adds ReadOnlyFlag. The two offset
            /// getters also have no setter but are not marked ReadOnlyFlag. The three methods are
            /// read-only CallDefs given 1, 1 and 0 as their trailing count.
            /// </summary>
            public Accessors(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject prototype) : base(realm, prototype, null) {
                Expression2.BuiltinPropertyTables.DefineBaseProperties(realm, function, this);
                AddMember(ManifestStrings.ResolveString(-42054322), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetAlignment), new Expression2.FunctionObject.AccessorFunction(SetAlignment)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42054311), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetMultiline), new Expression2.FunctionObject.AccessorFunction(SetMultiline)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42054226), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetBackgroundColor), new Expression2.FunctionObject.AccessorFunction(SetBackgroundColor)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42054224), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetBorder), new Expression2.FunctionObject.AccessorFunction(SetBorder)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42054259), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetTextColor), new Expression2.FunctionObject.AccessorFunction(SetTextColor)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42054253), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetBold), new Expression2.FunctionObject.AccessorFunction(SetBold)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42054176), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetItalic), new Expression2.FunctionObject.AccessorFunction(SetItalic)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42054145), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetText), new Expression2.FunctionObject.AccessorFunction(SetText)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                // Getter only, with ReadOnlyFlag, so scripts can read this value but not assign
                // it.
                AddMember(ManifestStrings.ResolveString(-42049091), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetFontSize), null), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(ManifestStrings.ResolveString(-42054194), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetLetterSpacing), new Expression2.FunctionObject.AccessorFunction(SetLetterSpacing)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42054183), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetUnderline), new Expression2.FunctionObject.AccessorFunction(SetUnderline)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42057175), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetRotation), new Expression2.FunctionObject.AccessorFunction(SetRotation)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42057160), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetEditable), new Expression2.FunctionObject.AccessorFunction(SetEditable)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42057207), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(ResolveGet), new Expression2.FunctionObject.AccessorFunction(CallMethod)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42057212), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetText2), new Expression2.FunctionObject.AccessorFunction(SetText2)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42057193), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetName), new Expression2.FunctionObject.AccessorFunction(SetFlag)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42057114), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetObject), new Expression2.FunctionObject.AccessorFunction(SetObject)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                // Getter only, but unlike the font-size entry it carries no ReadOnlyFlag.
                AddMember(ManifestStrings.ResolveString(-42057097), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetOffsetX), null), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42057145), new Evaluator.PairEvaluator(realm, function, new Expression2.FunctionObject.AccessorFunction(GetOffsetY), null), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42057132), new Expression2.FunctionObject.CallDef(realm, function, new Expression2.FunctionObject.AccessorFunction(AppendItem), 1), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(ManifestStrings.ResolveString(-42057025), new Expression2.FunctionObject.CallDef(realm, function, new Expression2.FunctionObject.AccessorFunction(AppendItems), 1), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
                AddMember(ManifestStrings.ResolveString(-42057085), new Expression2.FunctionObject.CallDef(realm, function, new Expression2.FunctionObject.AccessorFunction(RenderImage), 0), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
            }
            /// <summary>
            /// Gives the RichTextElement behind a script object, or null when the holder is null or
            /// its Source2 is missing or of another type. Every accessor below turns that null into
            /// the same pair error, naming its own property.
            /// </summary>
            private static RichTextElement GetTextState(Expression2.ScriptObject holder) {
                if (holder != null) {
                    return holder.Source2 as RichTextElement;
                }
                return null;
            }
            /// <summary>
            /// Maps the element's alignment to one of four strings; any value other than Right,
            /// Center or Justify, Left included, gives the default string.
            /// </summary>
            private Expression2 GetAlignment(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054322));
                }
                switch (element.GetAlignment()) {
                case TextAlign.Right:
                    return evaluator.PushString(ManifestStrings.ResolveString(-42042246));
                case TextAlign.Center:
                    return evaluator.PushString(ManifestStrings.ResolveString(-42042289));
                case TextAlign.Justify:
                    return evaluator.PushString(ManifestStrings.ResolveString(-42056974));
                default:
                    return evaluator.PushString(ManifestStrings.ResolveString(-42044248));
                }
            }
            /// <summary>
            /// Takes a boolean, a string or any other value. A boolean picks Right for true and
            /// Left for false. A string is matched against four names, first as given and then once
            /// lowercased. Anything still unmatched falls back to the value's truthiness: Right if
            /// true, Left if false.
            /// </summary>
            private Expression2 SetAlignment(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054322));
                }
                // No argument: Undefined's truthiness chooses between Right and Left, as for a
                // boolean.
                if (args.GetArgumentCount() <= 0u) {
                    element.SetAlignment(Expression2.Undefined.Instance.ToBool() ? TextAlign.Right : TextAlign.Left);
                    return evaluator.PushNull();
                }
                string text;
                Expression2 error, value;
                error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                // Booleans are handled before text conversion, so true and false never go through
                // the string matching.
                Expression2.BooleanValue2 flag = value as Expression2.BooleanValue2;
                if (flag != null) {
                    element.SetAlignment(flag.ToBool() ? TextAlign.Right : TextAlign.Left);
                    return evaluator.PushNull();
                }
                // Any non-boolean value is converted to text; a conversion failure ends the call
                // through NullToUndefined.
                error = value.ToText(evaluator, out text);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                // The loop runs at most twice. A 5-character mixed-case input that misses all four
                // names is lowercased and tried again; a 7-character input is not retried because
                // of the 6-character limit below.
                bool lowered = false;
                while (true) {
                    if (text == ManifestStrings.ResolveString(-42044248)) {
                        element.SetAlignment(TextAlign.Left);
                        return evaluator.PushNull();
                    }
                    if (text == ManifestStrings.ResolveString(-42042246)) {
                        element.SetAlignment(TextAlign.Right);
                        return evaluator.PushNull();
                    }
                    if (text == ManifestStrings.ResolveString(-42042289)) {
                        element.SetAlignment(TextAlign.Center);
                        return evaluator.PushNull();
                    }
                    if (text == ManifestStrings.ResolveString(-42057009)) {
                        element.SetAlignment(TextAlign.Justify);
                        return evaluator.PushNull();
                    }
                    // Text longer than 6 characters is never lowercased, so it has to match one of
                    // the names exactly.
                    if (lowered || text.Length > 6) {
                        break;
                    }
                    lowered = true;
                    text = text.ToLowerInvariant();
                }
                // The original value, not the lowercased text, decides the fallback through its
                // own ToBool.
                element.SetAlignment(value.ToBool() ? TextAlign.Right : TextAlign.Left);
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reports the element's measure-dirty flag as a boolean.
            /// </summary>
            private Expression2 GetMultiline(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054311));
                }
                return evaluator.PushBool(element.IsMeasureDirty());
            }
            /// <summary>
            /// With no argument, Undefined's truthiness is stored; otherwise the argument's ToBool
            /// result. The other boolean setters below follow the same no-argument rule.
            /// </summary>
            private Expression2 SetMultiline(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054311));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetMeasureDirty(Expression2.Undefined.Instance.ToBool());
                    return evaluator.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                element.SetMeasureDirty(value.ToBool());
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reads the element's foreground colour and masks it with 0xFFFFFF to drop the alpha
            /// byte: an opaque 0xFF336699 is returned as 0x336699 = 3368601.
            /// </summary>
            private Expression2 GetBackgroundColor(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054226));
                }
                return evaluator.PushInt(element.GetForeground().ToInt32() & 16777215);
            }
            /// <summary>
            /// Writes the same foreground slot that the getter above reads, so a value set here
            /// reads back through it.
            /// </summary>
            private Expression2 SetBackgroundColor(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054226));
                }
                // Calling with no argument resets the colour to black instead of converting
                // Undefined.
                if (args.GetArgumentCount() <= 0u) {
                    element.SetForeground(Color32.Black());
                    return evaluator.PushNull();
                }
                int color = 0;
                Expression2 value;
                // ToInt runs only if fetching the argument succeeded; color stays 0 otherwise, but
                // the error return means it is not used.
                Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? value.ToInt(evaluator, out color);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                // OR-ing with -16777216 (0xFF000000) sets the top byte to 255 whatever the script
                // passed, so the stored colour is always opaque: 0x336699 becomes 0xFF336699.
                element.SetForeground(Color32.FromArgb(color | -16777216));
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reports the element's IsEditable2 flag as a boolean.
            /// </summary>
            private Expression2 GetBorder(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054224));
                }
                return evaluator.PushBool(element.IsEditable2());
            }
            /// <summary>
            /// Stores the argument's truthiness through SetEditable, or Undefined's truthiness when
            /// no argument is given.
            /// </summary>
            private Expression2 SetBorder(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054224));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetEditable(Expression2.Undefined.Instance.ToBool());
                    return evaluator.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                element.SetEditable(value.ToBool());
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reads the element's background colour with the same 24-bit mask as the method above.
            /// </summary>
            private Expression2 GetTextColor(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054259));
                }
                return evaluator.PushInt(element.GetBackground().ToInt32() & 16777215);
            }
            /// <summary>
            /// Writes the background slot that the getter above reads; no argument means black.
            /// </summary>
            private Expression2 SetTextColor(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054259));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetBackground(Color32.Black());
                    return evaluator.PushNull();
                }
                int color = 0;
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? value.ToInt(evaluator, out color);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                // Same opaque-alpha rule as the other colour setter.
                element.SetBackground(Color32.FromArgb(color | -16777216));
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reports the element's markup-enabled flag as a boolean.
            /// </summary>
            private Expression2 GetBold(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054253));
                }
                return evaluator.PushBool(element.IsMarkupEnabled());
            }
            /// <summary>
            /// Stores the argument's truthiness through SetMarkupEnabled.
            /// </summary>
            private Expression2 SetBold(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054253));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetMarkupEnabled(Expression2.Undefined.Instance.ToBool());
                    return evaluator.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                element.SetMarkupEnabled(value.ToBool());
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reports the element's raw-mode flag as a boolean.
            /// </summary>
            private Expression2 GetItalic(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054176));
                }
                return evaluator.PushBool(element.IsRawMode());
            }
            /// <summary>
            /// Stores the argument's truthiness through SetRawMode.
            /// </summary>
            private Expression2 SetItalic(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054176));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetRawMode(Expression2.Undefined.Instance.ToBool());
                    return evaluator.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                element.SetRawMode(value.ToBool());
                return evaluator.PushNull();
            }
            /// <summary>
            /// BuildElement runs before the text is read, and an error from it ends the call. A
            /// null markup string is reported as undefined rather than as an empty string.
            /// </summary>
            private Expression2 GetText(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054145));
                }
                Expression2 error = element.BuildElement(evaluator);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                string text = element.GetMarkupText();
                if (text != null) {
                    return evaluator.PushString(text);
                }
                return evaluator.PushUndefined();
            }
            /// <summary>
            /// Every path that changes the text ends with BuildSimpleElement, so the element is
            /// rebuilt after each assignment; a rebuild error is returned through NullToUndefined.
            /// </summary>
            private Expression2 SetText(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054145));
                }
                Expression2 error;
                // No argument clears the markup text, the same as assigning Undefined.
                if (args.GetArgumentCount() <= 0u) {
                    element.SetMarkupText(null);
                    error = element.BuildSimpleElement(evaluator);
                    if (error != null) {
                        return evaluator.NullToUndefined(error);
                    }
                    return evaluator.PushNull();
                }
                Expression2 value;
                error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                // Only the shared Undefined instance clears the text; any other value is converted
                // with ToText.
                if (object.ReferenceEquals(value, Expression2.Undefined.Instance)) {
                    element.SetMarkupText(null);
                } else {
                    string text;
                    // A conversion failure is passed back unchanged, without NullToUndefined, and
                    // the stored text stays as it was.
                    error = value.ToText(evaluator, out text);
                    if (error != null) {
                        return error;
                    }
                    element.SetMarkupText(text);
                }
                error = element.BuildSimpleElement(evaluator);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Pushes the element's text length as an int; this entry has no setter.
            /// </summary>
            private Expression2 GetFontSize(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42049091));
                }
                return evaluator.PushInt(element.GetTextLength());
            }
            /// <summary>
            /// The stored width is nullable; when unset, PushEmpty is returned instead of a number.
            /// </summary>
            private Expression2 GetLetterSpacing(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054194));
                }
                if (!element.GetFixedWidth().HasValue) {
                    return evaluator.PushEmpty();
                }
                return evaluator.PushNumber(element.GetFixedWidth().Value);
            }
            /// <summary>
            /// Stores a nullable width. No argument, the shared Undefined or NullValue.Empty clear
            /// it; any other value must convert to a number.
            /// </summary>
            private Expression2 SetLetterSpacing(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                Expression2 error;
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054194));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetFixedWidth(null);
                    return evaluator.PushNull();
                }
                Expression2 value;
                error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                // Both checks compare by reference, so only these two shared instances clear the
                // width without conversion.
                if (object.ReferenceEquals(value, Expression2.Undefined.Instance) || object.ReferenceEquals(value, Expression2.NullValue.Empty)) {
                    element.SetFixedWidth(null);
                    return evaluator.PushNull();
                }
                double spacing;
                error = value.ToNumber(evaluator, out spacing);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                // The converted number is stored as is; for example 2.5 reads back as 2.5, with no
                // rounding or range check.
                element.SetFixedWidth(spacing);
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reports the element's scaled flag as a boolean.
            /// </summary>
            private Expression2 GetUnderline(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054183));
                }
                return evaluator.PushBool(element.IsScaled());
            }
            /// <summary>
            /// Stores the argument's truthiness through SetScaled.
            /// </summary>
            private Expression2 SetUnderline(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42054183));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetScaled(Expression2.Undefined.Instance.ToBool());
                    return evaluator.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                element.SetScaled(value.ToBool());
                return evaluator.PushNull();
            }
            /// <summary>
            /// Reports the element's wrapped flag as a boolean.
            /// </summary>
            private Expression2 GetRotation(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42057175));
                }
                return evaluator.PushBool(element.IsWrapped());
            }
            /// <summary>
            /// Stores the argument's truthiness through SetWrapped.
            /// </summary>
            private Expression2 SetRotation(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42057175));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetWrapped(Expression2.Undefined.Instance.ToBool());
                    return evaluator.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                element.SetWrapped(value.ToBool());
                return evaluator.PushNull();
            }
            /// <summary>
            /// Inverted: reports true when the element is not underlined.
            /// </summary>
            private Expression2 GetEditable(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42057160));
                }
                return evaluator.PushBool(!element.IsUnderlined());
            }
            /// <summary>
            /// Stores the negation so that the getter reads back what was assigned. Assigning true
            /// stores false through SetUnderlined, and GetEditable then returns !false = true. With
            /// no argument, the negation of Undefined's truthiness is stored.
            /// </summary>
            private Expression2 SetEditable(Evaluator2 evaluator, ref Expression2.CallArgs args) {
                RichTextElement element = GetTextState(args.GetTarget());
                if (element == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42057067), ManifestStrings.ResolveString(-42057160));
                }
                if (args.GetArgumentCount() <= 0u) {
                    element.SetUnderlined(!Expression2.Undefined.Instance.ToBool());
                    return evaluator.PushNull();
                }
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0u, out value);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                element.SetUnderlined(!value.ToBool());
                return evaluator.PushNull();
            }
        }
    }
}
