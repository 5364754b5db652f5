/*
 * Implements parts of a script runtime: font functions that read and write a font's format,
 * culture and wrap settings and measure text, the singleton undefined value with its fixed
 * conversions, and an array object whose Length grows as numeric keys are written. The array
 * functions mostly share one pattern. Each takes the call target, rejects null, reads the length
 * property through GetValue and ToUInt so plain objects work too, converts arguments in order,
 * returns any failure through NullToUndefined, and pushes its result onto the evaluator. Writes
 * through SetValue keep Length in step. CreateArray, the copy helpers, Concat and Slice fill fresh
 * arrays with DefineValue and then set Length themselves. Sort and Splice only choose a comparer
 * and an order and pass the work to SortIndices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

internal abstract partial class Expression2 : RegisterOperandBase
{
    internal partial class FontObject : ScriptObject
    {
        /// <summary>Script functions that read, write and measure with a font's settings.</summary>
        internal sealed partial class FontMeasureObject : FontObject
        {
            /// <summary>
            /// Setter for the wrap flag: after checking that the target is a FontObject, it passes
            /// the isWrapped field by reference to WriteBool, so that helper can change the font's
            /// own field.
            /// </summary>
            private Expression2 ResolveSource(Evaluator2 program, ref CallArgs args)
            {
                // The font is the call target, not an argument; any other target type yields an
                // error built from two resolved message strings instead of a result.
                FontObject font = args.GetTarget() as FontObject;
                if (font == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056801));
                }
                return WriteBool(program, ref args, ref font.isWrapped);
            }

            /// <summary>
            /// Getter for the format string; a null format is pushed as empty through PushEmpty
            /// rather than as null.
            /// </summary>
            private Expression2 GetValue(Evaluator2 program, ref CallArgs args)
            {
                FontObject font = args.GetTarget() as FontObject;
                if (font == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056728));
                }
                if (font.format != null)
                {
                    return program.PushString(font.format);
                }
                return program.PushEmpty();
            }

            /// <summary>
            /// Setter counterpart of GetValue, sharing its error strings; WriteString receives the
            /// format field by reference.
            /// </summary>
            private Expression2 ResolveValue(Evaluator2 program, ref CallArgs args)
            {
                FontObject font = args.GetTarget() as FontObject;
                if (font == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056728));
                }
                return WriteString(program, ref args, ref font.format);
            }

            /// <summary>
            /// Getter for the culture string, with the same null-to-empty rule as GetValue.
            /// </summary>
            private Expression2 GetFallback(Evaluator2 program, ref CallArgs args)
            {
                FontObject font = args.GetTarget() as FontObject;
                if (font == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056731));
                }
                if (font.culture != null)
                {
                    return program.PushString(font.culture);
                }
                return program.PushEmpty();
            }

            /// <summary>
            /// Setter for the culture string, passing the field by reference to WriteString.
            /// </summary>
            private Expression2 ResolveFallback(Evaluator2 program, ref CallArgs args)
            {
                FontObject font = args.GetTarget() as FontObject;
                if (font == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056731));
                }
                return WriteString(program, ref args, ref font.culture);
            }

            /// <summary>Measures the given text with this font and returns an object holding the measured sizes.</summary>
            private Expression2 MeasureText(Evaluator2 program, ref CallArgs args)
            {
                FontObject font = args.GetTarget() as FontObject;
                if (font == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056717));
                }
                // With no arguments nothing is measured and null is pushed, not an object of
                // zeros.
                uint count = args.GetArgumentCount();
                if (count < 1u)
                {
                    return program.PushNull();
                }

                string text = null;
                Expression2 argument;
                // The ?? chain runs ToText only when fetching argument 0 succeeded; either failure
                // ends the call before any measuring.
                Expression2 error = args.GetArgument(program, 0u, out argument) ?? argument.ToText(program, out text);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }

                // The optional second argument is a maximum width; it stays null when absent, so
                // MeasureInto gets no width limit, and a failed integer conversion returns its
                // error.
                int? maxWidth = null;
                if (count > 1u)
                {
                    error = args.GetArgument(program, 1u, out argument);
                    if (error == null)
                    {
                        int width;
                        error = argument.ToInt32(program, out width);
                        if (error == null)
                        {
                            maxWidth = width;
                        }
                    }
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                }

                // Metrics start as the default struct, so a null or empty text skips measuring and
                // every reported size except the padded pair is 0.
                RichTextElement.FontMetrics metrics = default(RichTextElement.FontMetrics);
                if (!string.IsNullOrEmpty(text))
                {
                    // Bold and italic are nullable and an unset flag counts as false; with both
                    // set the style is Bold | Italic.
                    FontStyle style = FontStyle.Regular;
                    if (font.isBold.GetValueOrDefault(false))
                    {
                        style = FontStyle.Bold;
                    }
                    if (font.isItalic.GetValueOrDefault(false))
                    {
                        style |= FontStyle.Italic;
                    }
                    // The font name comes from caption and the size from GetFontSizeOrDefault;
                    // MeasureInto fills metrics by reference.
                    RichTextElement.MeasureInto(text, maxWidth, font.caption, font.GetFontSizeOrDefault(), style, ref metrics);
                }

                // The result is a fresh script object in the evaluator's environment, holding six
                // numeric members named by resolved strings.
                ScriptObject result = new ScriptObject(program.GetEnvironment());
                result.AddMember(ManifestStrings.ResolveString(-42057665), new NumberValue(metrics.Ascent));
                result.AddMember(ManifestStrings.ResolveString(-42057720), new NumberValue(metrics.Descent));
                result.AddMember(ManifestStrings.ResolveString(-42042339), new NumberValue(metrics.Width));
                result.AddMember(ManifestStrings.ResolveString(-42042263), new NumberValue(metrics.Height));
                // The last two members report width and height each padded by 4; a measured width
                // of 10 gives 14 there, and with empty text both read 4.
                result.AddMember(ManifestStrings.ResolveString(-42057702), new NumberValue(metrics.Width + 4d));
                result.AddMember(ManifestStrings.ResolveString(-42057617), new NumberValue(metrics.Height + 4d));
                return program.PushOrNull(result);
            }
        }
    }

    /// <summary>The single undefined value.</summary>
    internal sealed class Undefined : PrimitiveValue
    {
        /// <summary>Private constructor.</summary>
        private Undefined() { }

        /// <summary>Immutable singleton instance.</summary>
        public static readonly Undefined Instance = new Undefined();

        /// <inheritdoc/>
        public override string ToString()
        {
            // The text form is a resolved manifest string, the same one ToFormulaText wraps in a
            // StringValue.
            return ManifestStrings.ResolveString(-42045232);
        }

        /// <summary>
        /// Reports ValueKind2.Undefined; the array functions below test for undefined by comparing
        /// with Undefined.Instance by reference.
        /// </summary>
        public override ValueKind2 RegisterKind()
        {
            return ValueKind2.Undefined;
        }

        public override StringValue ToFormulaText()
        {
            return new StringValue(ManifestStrings.ResolveString(-42045232));
        }

        /// <summary>
        /// Undefined is false in boolean contexts.
        /// </summary>
        public override bool ToBool()
        {
            return false;
        }

        /// <summary>
        /// Text conversion with a context returns whatever the context's GetLocale gives, not a
        /// fixed string; ToText below does the same through the evaluator's environment.
        /// </summary>
        public override string GetText(ConversionContext context)
        {
            return context.GetLocale();
        }

        /// <summary>
        /// Numeric conversion likewise returns the context's GetTolerance value rather than a
        /// constant.
        /// </summary>
        public override double GetNumber(ConversionContext context)
        {
            return context.GetTolerance();
        }

        public override uint GetUnsignedValue()
        {
            return 0u;
        }

        public override ushort GetShortValue()
        {
            return 0;
        }

        public override int GetInteger()
        {
            return 0;
        }

        /// <summary>
        /// Succeeds with 0, so integer consumers treat undefined as 0.
        /// </summary>
        public override bool TryGetInt32(out int value)
        {
            value = 0;
            return true;
        }

        /// <summary>
        /// Unlike TryGetInt32 this reports failure, so undefined is not accepted as an index even
        /// though index is set to 0.
        /// </summary>
        public override bool TryGetIndex(out int index)
        {
            index = 0;
            return false;
        }

        public override Expression2 ToText(Evaluator2 program, out string text)
        {
            text = program.GetEnvironment().GetLocale();
            return null;
        }

        /// <summary>
        /// Does not fail; the number is the environment's tolerance, which is what SetLength
        /// validates when called without an argument.
        /// </summary>
        public override Expression2 ToNumber(Evaluator2 program, out double number)
        {
            number = program.GetEnvironment().GetTolerance();
            return null;
        }

        public override Expression2 ToInteger(Evaluator2 program, out int value)
        {
            value = 0;
            return null;
        }

        /// <summary>
        /// Reports flag true with value 0.
        /// </summary>
        public override Expression2 ToFlagAndInteger(Evaluator2 program, out bool flag, out int value)
        {
            value = 0;
            flag = true;
            return null;
        }

        /// <summary>
        /// Count is 0 and flag is true only when the environment's tolerance is exactly 0; Sort and
        /// Splice keep only the count, so an undefined order argument gives order 0.
        /// </summary>
        public override Expression2 ToFlagAndCount(Evaluator2 program, out bool flag, out int count)
        {
            count = 0;
            flag = program.GetEnvironment().GetTolerance() == 0d;
            return null;
        }

        /// <summary>
        /// The only conversion here that returns an expression: reference is null and the result of
        /// context.CreateArray is returned in the error slot.
        /// </summary>
        public override Expression2 ToReference(ConversionContext context, out ScriptObject reference)
        {
            reference = null;
            return context.CreateArray(null, ManifestStrings.ResolveString(-42044142));
        }
    }

    /// <summary>Script array whose numeric members are counted by <see cref="Length"/>.</summary>
    internal partial class ArrayObject2 : ScriptObject
    {
        /// <summary>Number of indexed elements.</summary>
        public uint Length;

        #region Constructors

        /// <summary>Constructor.</summary>
        protected ArrayObject2(Realm realm, ScriptObject prototype, FunctionObject owner)
            : base(realm, prototype, owner) { }

        /// <summary>Constructor.</summary>
        public ArrayObject2(ConversionContext context)
            : base(context.CreateContext(), context.comparisonOps, context.averageFunction) { }

        /// <summary>Creates the object that holds the array functions.</summary>
        public static ArrayObject2 CreatePrototype(Realm realm, FunctionObject function, ScriptObject prototype)
        {
            // The holder of the array functions is itself an ArrayObject2, built with the
            // protected constructor and a null owner.
            return new ArrayFunctions(realm, function, prototype);
        }

        /// <summary>Creates a new array from a count and that many values taken from the evaluator.</summary>
        public static Expression2 CreateArray(Evaluator2 program, out ArrayObject2 array)
        {
            double requested;
            // The count is popped first, before any element values.
            Expression2 error = program.PopDouble(out requested);
            if (error != null)
            {
                array = null;
                return error;
            }
            uint length;
            // The negated comparisons reject NaN as well as out-of-range values, and the
            // truncation test rejects fractions. Examples: 3 passes with length 3; 3.5 truncates
            // to 3, which differs, so an error; -1 and NaN fail the first test.
            if (!(requested >= 0d) || !(requested <= uint.MaxValue) || (length = (uint)Math.Truncate(requested)) != requested)
            {
                array = null;
                return program.CreateBraceError(false, ManifestStrings.ResolveString(-42047718));
            }
            ArrayObject2 result = new ArrayObject2(program.GetEnvironment());
            NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
            // One value is popped per index starting at 0, so the first value popped lands at
            // index 0; DefineValue bypasses the Length-tracking SetValue, hence Length is assigned
            // only after the loop.
            for (uint index = 0u; index < length; index++)
            {
                Expression2 item;
                error = program.PopValue(out item);
                // On a pop failure the partly filled array is dropped and the out value is null.
                if (error != null)
                {
                    array = null;
                    return error;
                }
                // Keys are written with the invariant format so they match the text that SetValue
                // and CopyProperties parse back.
                result.DefineValue(index.ToString(invariant), item);
            }
            result.Length = length;
            array = result;
            return null;
        }

        #endregion Constructors

        /// <summary>
        /// The type name comes from the same resolved string that CreateArray uses for its count
        /// error.
        /// </summary>
        public override string GetTypeName()
        {
            return ManifestStrings.ResolveString(-42047718);
        }

        /// <summary>
        /// Index-keyed write: stores through the base class, then raises Length to index + 1 when
        /// the index is at or past the end. Index uint.MaxValue is stored but leaves Length alone,
        /// since index + 1 would wrap to 0. Example: Length 2, a write at 5 gives Length 6 with 2
        /// to 4 as holes; a write at 1 keeps Length 2.
        /// </summary>
        public override Expression2 SetValue(Evaluator2 program, uint index, string name, ScriptObject holder, Expression2 value)
        {
            base.SetValue(program, index, name, holder, value);
            if (index < uint.MaxValue && index >= Length)
            {
                Length = index + 1u;
            }
            return null;
        }

        /// <summary>
        /// Name-keyed write: a name that parses as an unsigned integer under invariant rules, a
        /// leading sign allowed, goes through the index overload so Length is kept; any other name
        /// is a plain member write and never changes Length.
        /// </summary>
        public override Expression2 SetValue(Evaluator2 program, string name, ScriptObject holder, Expression2 value)
        {
            uint index;
            if (!uint.TryParse(name, NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out index))
            {
                return base.SetValue(program, name, holder, value);
            }
            return SetValue(program, index, name, holder, value);
        }

        /// <summary>Copies this array into a new one with the same prototype.</summary>
        public Expression2 Clone(Evaluator2 program, out ArrayObject2 copy)
        {
            // The copy is built with the protected constructor so it shares this array's Parent
            // and Owner; its realm comes from a new context created from the environment.
            ArrayObject2 result = new ArrayObject2(program.GetEnvironment().CreateContext(), Parent, Owner);
            Expression2 error = CopyProperties(program, result, this, Length);
            if (error != null)
            {
                copy = null;
                return error;
            }
            copy = result;
            return null;
        }

        /// <summary>Copies the first elements of the given object into a new array.</summary>
        public static Expression2 CloneWithPrototype(Evaluator2 program, ScriptObject source, uint length, out ArrayObject2 copy)
        {
            // Unlike Clone, the copy uses the environment constructor, so its prototype is
            // whatever that context supplies; only keys below length are taken from source, which
            // need not be an array.
            ArrayObject2 result = new ArrayObject2(program.GetEnvironment());
            Expression2 error = CopyProperties(program, result, source, length);
            if (error != null)
            {
                copy = null;
                return error;
            }
            copy = result;
            return null;
        }

        /// <summary>
        /// Copies numeric keys below length from source and then from each prototype up its chain,
        /// nearest first; a key found earlier shadows the same index further up, and each value
        /// comes from evaluating the entry's binding with source as the receiver.
        /// </summary>
        private static Expression2 CopyProperties(Evaluator2 program, ArrayObject2 target, ScriptObject source, uint length)
        {
            NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
            // Indices already copied; the first sortedCount of them are kept sorted so each
            // prototype pass can binary-search them.
            List<uint> copied = new List<uint>();

            foreach (KeyValuePair<string, ContextPair> entry in source.GetEntries())
            {
                uint index;
                // Non-numeric keys and indices at or beyond length are skipped.
                if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, invariant, out index) && index < length)
                {
                    // The binding is evaluated, so an accessor's result is copied rather than the
                    // accessor; an evaluation error stops the copy and leaves the target partly
                    // filled.
                    ArgumentBinding binding = new ArgumentBinding(entry.Value.Context.Parent, source);
                    Expression2 value;
                    Expression2 error = entry.Value.Binding.Evaluate(program, ref binding, out value);
                    if (error != null)
                    {
                        return error;
                    }
                    copied.Add(index);
                    target.DefineValue(entry.Key, value);
                }
            }

            int sortedCount = 0;
            Comparer<uint> comparer = Comparer<uint>.Default;
            // Walks the prototype chain through Parent until it reaches null.
            for (ScriptObject prototype = source.Parent; prototype != null; prototype = prototype.Parent)
            {
                // Sorts only when own keys or an earlier prototype added indices; indices added
                // during the current prototype's pass lie past sortedCount and are searched from
                // the next prototype on.
                if (copied.Count > sortedCount)
                {
                    copied.Sort();
                    sortedCount = copied.Count;
                }
                foreach (KeyValuePair<string, ContextPair> entry in prototype.GetEntries())
                {
                    uint index;
                    // A negative BinarySearch result means the index is not in the sorted prefix,
                    // so this prototype's value fills a hole. Example: own keys 0 and 2, prototype
                    // keys 1 and 2, length 3: only the prototype's 1 is copied.
                    if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, invariant, out index) && index < length && copied.BinarySearch(0, sortedCount, index, comparer) < 0)
                    {
                        ArgumentBinding binding = new ArgumentBinding(entry.Value.Context.Parent, source);
                        Expression2 value;
                        Expression2 error = entry.Value.Binding.Evaluate(program, ref binding, out value);
                        if (error != null)
                        {
                            return error;
                        }
                        copied.Add(index);
                        target.DefineValue(entry.Key, value);
                    }
                }
            }

            // Length is set to the requested length even when fewer keys were copied, which leaves
            // holes.
            target.Length = length;
            return null;
        }

        /// <summary>Holds the functions that operate on script arrays.</summary>
        internal sealed partial class ArrayFunctions : ArrayObject2
        {
            /// <summary>Constructor.</summary>
            public ArrayFunctions(Realm realm, FunctionObject function, ScriptObject prototype)
                : base(realm, prototype, null)
            {
                // The first member is an accessor pair served by GetLength and SetLength and
                // marked DontEnum and DontDelete; the others are function definitions marked
                // DontEnum, each with its trailing integer passed to CallDef as given.
                AddMember(ManifestStrings.ResolveString(-42049091), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(GetLength), new FunctionObject.AccessorFunction(SetLength)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
                AddMember(ManifestStrings.ResolveString(-42047778), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(ToLocaleString), 0), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049221), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Concat), 0), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049228), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Join), 1), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049277), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Pop), 0), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049255), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Push), 0), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049260), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Reverse), 0), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049178), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Shift), 0), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049166), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Slice), 2), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049202), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Sort), 0), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049211), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Splice), 1), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049194), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(RotateLeft), 2), ScriptObject.PropertyFlags.DontEnum);
                AddMember(ManifestStrings.ResolveString(-42049117), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(RotateRight), 0), ScriptObject.PropertyFlags.DontEnum);
            }

            /// <summary>
            /// Getter for the length property. A real array pushes its Length field; any other
            /// target has the member under the same resolved name read from itself, with this
            /// object passed along, so objects inheriting these functions still get their own
            /// value.
            /// </summary>
            private Expression2 GetLength(Evaluator2 program, ref CallArgs args)
            {
                ArrayObject2 array = args.GetTarget() as ArrayObject2;
                if (array == null)
                {
                    Expression2 value;
                    ScriptObject holder;
                    Expression2 error = args.GetTarget().GetValue(program, args.GetTarget(), ManifestStrings.ResolveString(-42049091), this, out value, out holder);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    return program.PushOrNull(value);
                }
                return program.PushUnsigned(array.Length);
            }

            /// <summary>
            /// Setter for the length property; a missing argument counts as undefined.
            /// </summary>
            private Expression2 SetLength(Evaluator2 program, ref CallArgs args)
            {
                Expression2 error;
                Expression2 value = Undefined.Instance;
                if (args.GetArgumentCount() > 0u)
                {
                    error = args.GetArgument(program, 0u, out value);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                }

                ArrayObject2 array = args.GetTarget() as ArrayObject2;
                if (array == null)
                {
                    // A non-array target stores the value as an ordinary member and no elements
                    // are removed.
                    error = args.GetTarget().SetValue(program, ManifestStrings.ResolveString(-42049091), this, value);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    return program.PushNull();
                }

                double requested;
                error = value.ToNumber(program, out requested);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                uint newLength;
                // The same integer check as CreateArray, so 2.5 or -1 yields an error built from
                // resolved strings.
                if (!(requested >= 0d) || !(requested <= uint.MaxValue) || (newLength = (uint)Math.Truncate(requested)) != requested)
                {
                    return program.CreateBracePairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42047694));
                }

                NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
                // Shrinking deletes own keys from the old last index down to newLength, so Length
                // 5 to 2 removes 4, 3 and 2; growing deletes nothing and only raises Length,
                // leaving holes.
                uint index = array.Length;
                while (index > newLength)
                {
                    index--;
                    // RemoveOwn takes the same invariant key text that elements are stored under.
                    array.RemoveOwn(index.ToString(invariant));
                }
                array.Length = newLength;
                return program.PushNull();
            }

            private Expression2 ToLocaleString(Evaluator2 program, ref CallArgs args)
            {
                // Only real arrays are accepted; the call is forwarded to Join with the same
                // target pair and null arguments, so Join falls back to its default separator.
                if (!(args.GetTarget() is ArrayObject2))
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42047778));
                }
                CallArgs joinArgs = new CallArgs(ref args.Pair, null);
                return Join(program, ref joinArgs);
            }

            private Expression2 Concat(Evaluator2 program, ref CallArgs args)
            {
                NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
                // Concat only reads the target and builds a new array for the result.
                ArrayObject2 source = args.GetTarget() as ArrayObject2;
                ArrayObject2 result;
                uint length;
                if (source == null)
                {
                    // A non-array, non-null target is wrapped as a single element under the
                    // resolved first-slot key, giving length 1.
                    if (args.GetTarget() == null)
                    {
                        return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049221));
                    }
                    result = new ArrayObject2(program.GetEnvironment());
                    result.DefineValue(ManifestStrings.ResolveString(-42046743), args.GetTarget());
                    length = 1u;
                }
                else
                {
                    result = new ArrayObject2(program.GetEnvironment());
                    uint sourceLength = source.Length;
                    // Copies the target's own elements 0 to Length - 1 under the same keys;
                    // missing own keys stay holes, but length still counts them, so later elements
                    // keep their positions.
                    for (length = 0u; length < sourceLength; length++)
                    {
                        string key = length.ToString(invariant);
                        bool found;
                        Expression2 item;
                        Expression2 error = source.GetOwnValue(program, source, key, out found, out item);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                        if (found)
                        {
                            result.DefineValue(key, item);
                        }
                    }
                }

                uint count = args.GetArgumentCount();
                // Without arguments the result is a plain copy with the source's length.
                if (count <= 0u)
                {
                    result.Length = length;
                    return program.PushOrNull(result);
                }

                for (uint argumentIndex = 0u; argumentIndex < count; argumentIndex++)
                {
                    Expression2 argument;
                    Expression2 error = args.GetArgument(program, argumentIndex, out argument);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    ArrayObject2 part = argument as ArrayObject2;
                    if (part == null)
                    {
                        // A non-array argument is appended as one element; the test against
                        // uint.MaxValue keeps length++ from wrapping.
                        if (length >= uint.MaxValue)
                        {
                            return program.CreateBracePairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049221));
                        }
                        result.DefineValue(length.ToString(invariant), argument);
                        length++;
                    }
                    else
                    {
                        uint partLength = part.Length;
                        // The subtraction form checks that length + partLength fits in a uint
                        // without computing an overflowing sum.
                        if (partLength > uint.MaxValue - length)
                        {
                            return program.CreateBracePairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049221));
                        }
                        // Array arguments are spliced element by element, and length advances for
                        // their holes too. Example: target a, b with arguments x and an array of
                        // Length 3 holding c at 0 and d at 2 gives a, b, x, c, hole, d with Length
                        // 6.
                        for (uint partIndex = 0u; partIndex < partLength; partIndex++, length++)
                        {
                            bool found;
                            Expression2 item;
                            error = part.GetOwnValue(program, part, partIndex.ToString(invariant), out found, out item);
                            if (error != null)
                            {
                                return program.NullToUndefined(error);
                            }
                            if (found)
                            {
                                result.DefineValue(length.ToString(invariant), item);
                            }
                        }
                    }
                }
                result.Length = length;
                return program.PushOrNull(result);
            }

            /// <summary>
            /// Join works on any object: the length comes from the length property through ToUInt,
            /// and elements come through GetValue, so prototype values are seen, unlike Concat
            /// which reads own keys only.
            /// </summary>
            private Expression2 Join(Evaluator2 program, ref CallArgs args)
            {
                ScriptObject target = args.GetTarget();
                if (target == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049228));
                }

                uint length = 0u;
                Expression2 value;
                ScriptObject holder;
                // The ?? chain runs ToUInt only when reading the property succeeded.
                Expression2 error = target.GetValue(program, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }

                string separator;
                // No separator argument or an explicit undefined picks the default separator from
                // a resolved string; any other value is converted to text.
                if (args.GetArgumentCount() <= 0u)
                {
                    separator = ManifestStrings.ResolveString(-42047742);
                }
                else
                {
                    Expression2 separatorArgument;
                    error = args.GetArgument(program, 0u, out separatorArgument);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    if (separatorArgument == Undefined.Instance)
                    {
                        separator = ManifestStrings.ResolveString(-42047742);
                    }
                    else
                    {
                        error = separatorArgument.ToText(program, out separator);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                    }
                }

                // A zero length pushes undefined rather than an empty string; the check comes
                // after separator conversion, so a separator error still surfaces first.
                if (length == 0u)
                {
                    return program.PushUndefined();
                }

                string text = string.Empty;
                // The first element is read under the resolved first-slot key; null or undefined
                // elements contribute empty text.
                error = target.GetValue(program, target, ManifestStrings.ResolveString(-42046743), out value, out holder);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                if (value != NullValue.Empty && value != Undefined.Instance)
                {
                    error = value.ToText(program, out text);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                }
                // A length of 1 needs no builder and pushes the first element's text directly.
                if (length <= 1u)
                {
                    return program.PushString(text);
                }

                StringBuilder builder = new StringBuilder(text);
                NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
                // A separator is appended before every element from index 1 even when that element
                // is null, undefined or missing; elements 1, null and 3 joined with - give 1--3.
                for (uint index = 1u; index < length; index++)
                {
                    builder.Append(separator);
                    error = target.GetValue(program, target, index.ToString(invariant), out value, out holder);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    if (value != NullValue.Empty && value != Undefined.Instance)
                    {
                        error = value.ToText(program, out text);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                        builder.Append(text);
                    }
                }
                return program.PushString(builder.ToString());
            }

            private Expression2 Pop(Evaluator2 program, ref CallArgs args)
            {
                // Pop removes and returns the last element of any object that has a length
                // property.
                ScriptObject target = args.GetTarget();
                if (target == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049277));
                }

                uint length = 0u;
                Expression2 value;
                ScriptObject holder;
                Expression2 error = target.GetValue(program, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                // On zero length the length property is still written with zero and null is
                // pushed.
                if (length <= 0u)
                {
                    error = target.SetValue(program, ManifestStrings.ResolveString(-42049091), IntegerValue.Zero);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    return program.PushNull();
                }

                // The new length is the index of the last element: length 3 reads key 2 and then
                // writes length 2.
                length--;
                string key = length.ToString(NumberFormatInfo.InvariantInfo);
                bool found;
                Expression2 last;
                // Only an own value is taken; when none is found nothing is deleted, and last is
                // pushed as GetOwnValue left it.
                error = target.GetOwnValue(program, target, key, out found, out last);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                if (found)
                {
                    target.Delete(key);
                }
                // The shortened length is written even when no own element was found.
                error = target.SetValue(program, ManifestStrings.ResolveString(-42049091), length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                return program.PushOrNull(last);
            }

            private Expression2 Push(Evaluator2 program, ref CallArgs args)
            {
                // Push appends its arguments at the current length, one index each, through the
                // index-keyed SetValue so real arrays also raise Length.
                ScriptObject target = args.GetTarget();
                if (target == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049255));
                }

                uint length = 0u;
                Expression2 value;
                ScriptObject holder;
                Expression2 error = target.GetValue(program, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }

                // With no arguments the loop is skipped, and the unchanged length is still written
                // back and returned.
                uint count = args.GetArgumentCount();
                for (uint index = 0u; index < count; index++, length++)
                {
                    error = args.GetArgument(program, index, out value) ?? target.SetValue(program, length, value);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                }

                Literal newLength;
                // The new length becomes an IntegerValue when it fits in int and a NumberValue
                // above int.MaxValue; 3 becomes IntegerValue 3, and that same literal is both
                // written and returned.
                if (length > int.MaxValue)
                {
                    newLength = new NumberValue(length);
                }
                else
                {
                    newLength = new IntegerValue((int)length);
                }
                error = target.SetValue(program, ManifestStrings.ResolveString(-42049091), newLength);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                return program.PushOrNull(newLength);
            }

            private Expression2 Reverse(Evaluator2 program, ref CallArgs args)
            {
                // Reverse swaps elements in place and returns the target itself.
                ScriptObject target = args.GetTarget();
                if (target == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049260));
                }

                uint length = 0u;
                Expression2 value;
                ScriptObject holder;
                Expression2 error = target.GetValue(program, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                // Lengths 0 and 1 need no swaps and return the target unchanged.
                if (length <= 1u)
                {
                    return program.PushOrNull(target);
                }

                NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
                // Pairs lower with last - lower across the first half, so an odd length's middle
                // stays put; length 5 swaps 0 with 4 and 1 with 3, leaving 2.
                uint half = length / 2u;
                uint last = length - 1u;
                for (uint lower = 0u; lower < half; lower++)
                {
                    string lowerKey = lower.ToString(invariant);
                    uint upper = last - lower;
                    string upperKey = upper.ToString(invariant);

                    // Both slots are read before either is written, so neither value is lost
                    // during the swap.
                    bool hasLower;
                    Expression2 lowerValue;
                    error = target.GetOwnValue(program, target, lowerKey, out hasLower, out lowerValue);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    bool hasUpper;
                    Expression2 upperValue;
                    error = target.GetOwnValue(program, target, upperKey, out hasUpper, out upperValue);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }

                    // Holes move with the swap: a present upper value is written to lower,
                    // otherwise an existing lower is deleted, and the next block mirrors this for
                    // the upper slot; if both are missing nothing changes.
                    if (hasUpper)
                    {
                        error = target.SetValue(program, lower, lowerKey, upperValue);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                    }
                    else if (hasLower)
                    {
                        target.Delete(lowerKey);
                    }

                    if (hasLower)
                    {
                        error = target.SetValue(program, upper, upperKey, lowerValue);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                    }
                    else if (hasUpper)
                    {
                        target.Delete(upperKey);
                    }
                }
                return program.PushOrNull(target);
            }

            private Expression2 Shift(Evaluator2 program, ref CallArgs args)
            {
                // Shift removes the first element, moves each later one down by one and returns
                // the removed value.
                ScriptObject target = args.GetTarget();
                if (target == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049178));
                }

                uint length = 0u;
                Expression2 value;
                ScriptObject holder;
                Expression2 error = target.GetValue(program, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                // Zero length is handled like Pop: the length is written as zero and null is
                // pushed.
                if (length <= 0u)
                {
                    error = target.SetValue(program, ManifestStrings.ResolveString(-42049091), IntegerValue.Zero);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    return program.PushNull();
                }

                NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
                length--;
                // previousKey is the slot that receives the next element; it starts at the
                // resolved first-slot key, and previousExists records whether that slot currently
                // holds a value.
                string previousKey = ManifestStrings.ResolveString(-42046743);
                bool previousExists;
                Expression2 first;
                error = target.GetOwnValue(program, target, ManifestStrings.ResolveString(-42046743), out previousExists, out first);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }

                // Each step moves key index + 1 into previousKey; a missing source deletes the
                // destination if it held a value, so holes shift down too.
                for (uint index = 0u; index < length; index++)
                {
                    string key = (index + 1u).ToString(invariant);
                    bool exists;
                    error = target.GetOwnValue(program, target, key, out exists, out value);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    if (!exists)
                    {
                        if (previousExists)
                        {
                            target.Delete(previousKey);
                        }
                        previousExists = false;
                    }
                    else
                    {
                        error = target.SetValue(program, index, previousKey, value);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                        previousExists = true;
                    }
                    previousKey = key;
                }

                // After the loop the old last slot is deleted if still occupied. Example: a, hole,
                // c of length 3 returns a; slot 0 is deleted because key 1 is missing, c moves to
                // index 1, key 2 is deleted and length becomes 2.
                if (previousExists)
                {
                    target.Delete(previousKey);
                }
                // The written length is the old length minus one.
                error = target.SetValue(program, ManifestStrings.ResolveString(-42049091), length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                return program.PushOrNull(first);
            }

            /// <summary>
            /// Clamps a position to 0 through length: NaN or anything not above 0 gives 0, a value
            /// below length is truncated, and the rest give length. With length 5, 2.7 gives 2 and
            /// 9 gives 5.
            /// </summary>
            private static uint ClampStart(uint length, double position)
            {
                if (position <= 0d || double.IsNaN(position))
                {
                    return 0u;
                }
                if (position < length)
                {
                    return (uint)Math.Truncate(position);
                }
                return length;
            }

            /// <summary>
            /// Clamps a position that may count from the end: after truncation a negative value is
            /// added to length and floored at 0, and a non-negative one is capped at length. With
            /// length 5: -2 gives 3, -2.5 truncates to -2 and gives 3, -7 gives 0, 7 gives 5, NaN
            /// gives 0.
            /// </summary>
            private static uint ClampRelative(uint length, double position)
            {
                if (double.IsNaN(position))
                {
                    return 0u;
                }
                position = Math.Truncate(position);
                if (position < 0d)
                {
                    // The cast to uint runs only when -position is below length, so the
                    // subtraction stays in range.
                    if (!(-position >= length))
                    {
                        return length - (uint)(-position);
                    }
                    return 0u;
                }
                if (!(position >= length))
                {
                    return (uint)position;
                }
                return length;
            }

            private Expression2 Slice(Evaluator2 program, ref CallArgs args)
            {
                // Slice copies a range of own elements into a new array and leaves the target
                // unchanged.
                ScriptObject target = args.GetTarget();
                if (target == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049166));
                }

                uint length = 0u;
                Expression2 value;
                ScriptObject holder;
                Expression2 error = target.GetValue(program, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }

                uint count = args.GetArgumentCount();
                // With no arguments the result is an empty array, not a copy.
                if (count <= 0u)
                {
                    return program.PushOrNull(new ArrayObject2(program.GetEnvironment()));
                }

                double number = 0d;
                error = args.GetArgument(program, 0u, out value) ?? value.ToNumber(program, out number);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                // The start argument goes through ClampRelative, so negative values count back
                // from length.
                uint start = ClampRelative(length, number);

                uint end;
                // End defaults to length when missing or undefined; otherwise it goes through the
                // same clamp as start.
                if (count <= 1u)
                {
                    end = length;
                }
                else
                {
                    Expression2 endArgument;
                    error = args.GetArgument(program, 1u, out endArgument);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    if (endArgument == Undefined.Instance)
                    {
                        end = length;
                    }
                    else
                    {
                        error = endArgument.ToNumber(program, out number);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                        end = ClampRelative(length, number);
                    }
                }

                ArrayObject2 result = new ArrayObject2(program.GetEnvironment());
                // An empty or inverted range yields an empty array with Length 0.
                if (start >= end)
                {
                    return program.PushOrNull(result);
                }

                NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
                uint resultIndex = 0u;
                // Copies own values from start up to end into indices from 0; holes stay holes and
                // Length ends as end - start. With length 5 and arguments 1 and -1, indices 1, 2
                // and 3 go into an array of Length 3.
                for (uint index = start; index < end; index++, resultIndex++)
                {
                    bool found;
                    error = target.GetOwnValue(program, target, index.ToString(invariant), out found, out value);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    if (found)
                    {
                        result.DefineValue(resultIndex.ToString(invariant), value);
                    }
                }
                result.Length = resultIndex;
                return program.PushOrNull(result);
            }

            private Expression2 Sort(Evaluator2 program, ref CallArgs args)
            {
                // Sort reads the target's length, picks a comparer and an order from its
                // arguments, and returns whatever SortIndices gives for them.
                ScriptObject target = args.GetTarget();
                if (target == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049202));
                }

                uint length = 0u;
                Expression2 value;
                ScriptObject holder;
                Expression2 error = target.GetValue(program, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }

                int order = 0;
                uint count = args.GetArgumentCount();
                IComparer<Expression2> comparer;
                // No arguments give ValueComparer with order 0; a first argument that is not a
                // function supplies the order from its count and uses ValueComparer; a function
                // alone gives ExpressionComparer with order 0; a function with a second argument
                // takes the order from that second argument.
                if (count <= 0u)
                {
                    comparer = new ValueComparer(program, 0);
                }
                else
                {
                    Expression2 first;
                    error = args.GetArgument(program, 0u, out first);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    FunctionObject function = first as FunctionObject;
                    if (function == null)
                    {
                        bool flag;
                        error = first.ToFlagAndCount(program, out flag, out order);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                        comparer = new ValueComparer(program, order);
                    }
                    else if (count <= 1u)
                    {
                        comparer = new ExpressionComparer(program, 0, function);
                    }
                    else
                    {
                        bool flag = false;
                        Expression2 second;
                        error = args.GetArgument(program, 1u, out second) ?? second.ToFlagAndCount(program, out flag, out order);
                        if (error != null)
                        {
                            return program.NullToUndefined(error);
                        }
                        comparer = new ExpressionComparer(program, order, function);
                    }
                }
                return SortIndices(program, target, length, order, comparer);
            }

            private Expression2 Splice(Evaluator2 program, ref CallArgs args)
            {
                // Splice builds a PathComparer from its key and order arguments and hands it to
                // SortIndices, the same final step as Sort.
                ScriptObject target = args.GetTarget();
                if (target == null)
                {
                    return program.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049211));
                }

                uint length = 0u;
                Expression2 value;
                ScriptObject holder;
                Expression2 error = target.GetValue(program, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out length);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }

                uint count = args.GetArgumentCount();
                // No arguments, or an undefined first argument, return the target unchanged
                // without calling SortIndices.
                if (count <= 0u)
                {
                    return program.PushOrNull(target);
                }

                Expression2 keys;
                error = args.GetArgument(program, 0u, out keys);
                if (error != null)
                {
                    return program.NullToUndefined(error);
                }
                if (keys == Undefined.Instance)
                {
                    return program.PushOrNull(target);
                }

                int order = 0;
                // The optional second argument supplies the order through ToFlagAndCount;
                // otherwise order stays 0.
                if (count > 1u)
                {
                    bool flag = false;
                    error = args.GetArgument(program, 1u, out value) ?? value.ToFlagAndCount(program, out flag, out order);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                }

                IComparer<Expression2> comparer;
                ScriptObject keyObject = keys as ScriptObject;
                // A key that is not a script object is wrapped in a one-element array with Length
                // 1, so PathComparer always receives an object plus a key count.
                if (keyObject == null)
                {
                    ArrayObject2 singleKey = new ArrayObject2(program.GetEnvironment());
                    singleKey.DefineValue(ManifestStrings.ResolveString(-42046743), keys);
                    singleKey.Length = 1u;
                    comparer = new PathComparer(program, order, singleKey, 1u);
                }
                else
                {
                    uint keyCount = 0u;
                    // An object key supplies its own length property as the key count, read the
                    // same way as the target's length.
                    error = keyObject.GetValue(program, keyObject, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(program, out keyCount);
                    if (error != null)
                    {
                        return program.NullToUndefined(error);
                    }
                    comparer = new PathComparer(program, order, keyObject, keyCount);
                }
                return SortIndices(program, target, length, order, comparer);
            }
        }
    }
}
