/*
 * Built-in script values and their native methods: string helpers for splitting, taking substrings
 * and changing case, a constant integer value, a colour-matrix object with per-channel accessors,
 * boolean wrapper objects, plain reference and error objects, and spinner methods that drive a
 * ContentStream2 counter. The native methods shown share one pattern. Each takes the receiver from
 * args.GetObject() and reports a wrong receiver through context.upj. Each converts arguments
 * through calls that return a non-null ScriptValue on failure, and such a value is passed straight
 * back through context.ury. Results are wrapped by context.urs, context.urx or context.urt, and
 * nothing is thrown.
 */
using System;
using System.Globalization;

internal abstract partial class ScriptValue : ExpressionBase
{
    internal partial class StringValue2 : JsObject
    {
        internal sealed partial class StringFunctions : StringValue2
        {
            /// <summary>
            /// Splits the receiver's text into a new ArrayValue whose elements are keyed by their
            /// index. An optional first argument gives the separator and an optional second gives
            /// the limit. The result Length is always set explicitly after the elements are stored
            /// with raj, so a maintainer adding elements must update Length too.
            /// </summary>
            private ScriptValue Split(EvalContext context, ref CallArguments args)
            {
                // A missing receiver is reported through context.upj rather than being converted,
                // so nothing below runs with a null object.
                if (args.GetObject() == null)
                {
                    return context.upj(true, StringTable.adwg(1990515057), StringTable.adwg(1990514956));
                }
                string text;
                // The receiver is converted to text before any argument is read, so a conversion
                // error on the receiver takes precedence over argument errors.
                ScriptValue error = args.GetObject().ToText(context, out text);
                if (error != null)
                {
                    return context.ury(error);
                }
                uint argCount = args.GetArgCount();
                // With no arguments the whole text becomes the only element, stored under a key
                // from the string table, and Length is forced to 1.
                if (argCount <= 0u)
                {
                    ArrayValue whole = new ArrayValue(context.upw());
                    whole.raj(StringTable.adwg(1990523847), new StringLiteral(text));
                    whole.Length = 1u;
                    return context.urs((ScriptValue)whole);
                }
                ScriptValue separatorValue;
                error = args.Invoke(context, 0u, out separatorValue);
                if (error != null)
                {
                    return context.ury(error);
                }
                // A separator that is the shared ValueConstants.Instance object, compared by
                // reference, gives the same one-element result as calling with no arguments. The
                // limit is not read in that case.
                if (ReferenceEquals(separatorValue, ValueConstants.Instance))
                {
                    ArrayValue undefinedSplit = new ArrayValue(context.upw());
                    undefinedSplit.raj(StringTable.adwg(1990523847), new StringLiteral(text));
                    undefinedSplit.Length = 1u;
                    return context.urs((ScriptValue)undefinedSplit);
                }
                uint limit;
                // Without a second argument the limit is uint.MaxValue, which in practice only
                // stops at the end of the text. Otherwise the limit comes from qne, and either
                // failing step (Invoke or qne) ends the call with its error.
                if (argCount <= 1u)
                {
                    limit = uint.MaxValue;
                }
                else
                {
                    limit = 0u;
                    ScriptValue limitValue;
                    error = args.Invoke(context, 1u, out limitValue) ?? limitValue.qne(context, out limit);
                    if (error != null)
                    {
                        return context.ury(error);
                    }
                }
                string separator;
                // The separator is converted to text only after the limit has been read, so
                // argument conversions happen in order: receiver, limit, then separator.
                error = separatorValue.ToText(context, out separator);
                if (error != null)
                {
                    return context.ury(error);
                }
                ArrayValue result = new ArrayValue(context.upw());
                // A limit of zero returns an empty array before the separator is used at all.
                if (limit <= 0u)
                {
                    return context.urs((ScriptValue)result);
                }
                NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
                // An empty separator splits into single characters, stopping at the text end or
                // the limit, whichever comes first. For example, "abc" with limit 2 gives
                // ["a","b"] with Length 2.
                if (separator == string.Empty)
                {
                    int index;
                    for (index = 0; index < text.Length && (uint)index < limit; index++)
                    {
                        result.raj(index.ToString(format), new StringLiteral(text[index].ToString()));
                    }
                    result.Length = (uint)index;
                    return context.urs((ScriptValue)result);
                }
                // An empty text with a non-empty separator yields one empty-string element rather
                // than an empty array.
                if (text == string.Empty)
                {
                    result.raj(StringTable.adwg(1990523847), StringLiteral.Empty);
                    result.Length = 1u;
                    return context.urs((ScriptValue)result);
                }
                uint count = 0u;
                int position = 0;
                // Each pass searches ordinally from position. IndexOf only returns a value below
                // position when nothing is found (-1), and then the rest of the text becomes the
                // last element. For example, "a,b,,c" split on "," gives "a","b","","c", while
                // "a," gives "a","" because the search from index 2 finds nothing and Substring(2)
                // is empty.
                do
                {
                    int found = text.IndexOf(separator, position, StringComparison.Ordinal);
                    if (found < position)
                    {
                        result.raj(count.ToString(format), new StringLiteral(text.Substring(position)));
                        count++;
                        break;
                    }
                    // The piece between position and the found separator is stored, and position
                    // then skips past the whole separator so multi-character separators are not
                    // matched twice.
                    result.raj(count.ToString(format), new StringLiteral(text.Substring(position, found - position)));
                    position = found + separator.Length;
                    count++;
                } while (count < limit);
                result.Length = count;
                return context.urs((ScriptValue)result);
            }

            /// <summary>
            /// Returns a substring given a start and an optional length. The start is derived from
            /// the first argument by ClampEnd, and the length is truncated and capped to what
            /// remains after that start.
            /// </summary>
            private ScriptValue Mid(EvalContext context, ref CallArguments args)
            {
                if (args.GetObject() == null)
                {
                    return context.upj(true, StringTable.adwg(1990515057), StringTable.adwg(1990514960));
                }
                string text;
                ScriptValue error = args.GetObject().ToText(context, out text);
                if (error != null)
                {
                    return context.ury(error);
                }
                uint argCount = args.GetArgCount();
                // With no arguments the receiver's text is returned whole.
                if (argCount <= 0u)
                {
                    return context.urs(text);
                }
                double number = 0d;
                ScriptValue startValue;
                // The ?? chain runs ToNumber only when Invoke succeeded, and either error ends the
                // call.
                error = args.Invoke(context, 0u, out startValue) ?? startValue.ToNumber(context, out number);
                if (error != null)
                {
                    return context.ury(error);
                }
                int start = ClampEnd(text, number);
                // With no length argument, or with a length that is the ValueConstants.Instance
                // object, the substring runs to the end of the text.
                if (argCount <= 1u)
                {
                    return context.urs(text.Substring(start));
                }
                ScriptValue lengthValue;
                error = args.Invoke(context, 1u, out lengthValue);
                if (error != null)
                {
                    return context.ury(error);
                }
                if (ReferenceEquals(lengthValue, ValueConstants.Instance))
                {
                    return context.urs(text.Substring(start));
                }
                error = lengthValue.ToNumber(context, out number);
                if (error != null)
                {
                    return context.ury(error);
                }
                int remaining = text.Length - start;
                // An empty remainder, a zero or negative length, or a NaN length all return
                // context.urt() instead of a string.
                if (remaining <= 0 || number <= 0d || double.IsNaN(number))
                {
                    return context.urt();
                }
                int length;
                // The length is truncated toward zero and capped at the remainder. For example,
                // "hello" with start 1 gives remaining 4: a length of 2.7 gives "el", and a length
                // of 10 is capped to 4, giving "ello". An infinite length also fails the first
                // test and takes the remainder.
                if (number < remaining)
                {
                    length = (int)Math.Truncate(number);
                }
                else
                {
                    length = remaining;
                }
                return context.urs(text.Substring(start, length));
            }

            /// <summary>
            /// Returns the text between two indexes. Each index is clamped into 0..text.Length, and
            /// the two are swapped when given in reverse order, so argument order does not change
            /// the result.
            /// </summary>
            private ScriptValue Between(EvalContext context, ref CallArguments args)
            {
                if (args.GetObject() == null)
                {
                    return context.upj(true, StringTable.adwg(1990515057), StringTable.adwg(1990514986));
                }
                string text;
                ScriptValue error = args.GetObject().ToText(context, out text);
                if (error != null)
                {
                    return context.ury(error);
                }
                uint argCount = args.GetArgCount();
                if (argCount <= 0u)
                {
                    return context.urs(text);
                }
                double number = 0d;
                ScriptValue startValue;
                error = args.Invoke(context, 0u, out startValue) ?? startValue.ToNumber(context, out number);
                if (error != null)
                {
                    return context.ury(error);
                }
                int start;
                // A zero, negative or NaN start becomes 0, and a start at or past the end becomes
                // text.Length. Values in between are truncated, so 2.9 becomes 2.
                if (number <= 0d || double.IsNaN(number))
                {
                    start = 0;
                }
                else if (number < text.Length)
                {
                    start = (int)Math.Truncate(number);
                }
                else
                {
                    start = text.Length;
                }
                // A missing end argument, or an end that is the ValueConstants.Instance object,
                // takes the text from start to the end.
                if (argCount <= 1u)
                {
                    return context.urs(text.Substring(start));
                }
                ScriptValue endValue;
                error = args.Invoke(context, 1u, out endValue);
                if (error != null)
                {
                    return context.ury(error);
                }
                if (ReferenceEquals(endValue, ValueConstants.Instance))
                {
                    return context.urs(text.Substring(start));
                }
                error = endValue.ToNumber(context, out number);
                if (error != null)
                {
                    return context.ury(error);
                }
                int end;
                // The end is clamped exactly like the start, so both indexes are always valid for
                // Substring.
                if (number <= 0d || double.IsNaN(number))
                {
                    end = 0;
                }
                else if (number < text.Length)
                {
                    end = (int)Math.Truncate(number);
                }
                else
                {
                    end = text.Length;
                }
                // Reversed indexes are swapped. For example, "hello" with start 3 and end 1 gives
                // Substring(1, 2), which is "el", the same as start 1 and end 3. Equal indexes
                // give an empty string.
                if (start >= end)
                {
                    return context.urs(text.Substring(end, start - end));
                }
                return context.urs(text.Substring(start, end - start));
            }

            /// <summary>
            /// Lower-cases the receiver's text with invariant-culture rules, so the result does not
            /// depend on the current culture.
            /// </summary>
            private ScriptValue ToLowerCase(EvalContext context, ref CallArguments args)
            {
                if (args.GetObject() == null)
                {
                    return context.upj(true, StringTable.adwg(1990515057), StringTable.adwg(1990515002));
                }
                string text;
                ScriptValue error = args.GetObject().ToText(context, out text);
                if (error != null)
                {
                    return context.ury(error);
                }
                return context.urs(text.ToLowerInvariant());
            }

            /// <summary>
            /// Upper-cases the receiver's text with invariant-culture rules, mirroring the
            /// lower-case method.
            /// </summary>
            private ScriptValue ToUpperCase(EvalContext context, ref CallArguments args)
            {
                if (args.GetObject() == null)
                {
                    return context.upj(true, StringTable.adwg(1990515057), StringTable.adwg(1990515028));
                }
                string text;
                ScriptValue error = args.GetObject().ToText(context, out text);
                if (error != null)
                {
                    return context.ury(error);
                }
                return context.urs(text.ToUpperInvariant());
            }
        }
    }

    /// <summary>
    /// A constant holding one int that answers every conversion directly from Value. Each To...
    /// method stores its result in the out parameter and returns null, which in this code's error
    /// pattern means success.
    /// </summary>
    internal sealed class FixedValueObject : ConstantBase
    {
        /// <summary>
        /// A public, mutable field. The shared Zero instance can be changed through it as well.
        /// </summary>
        public int Value;

        public FixedValueObject()
        {
        }

        public FixedValueObject(int value)
        {
            Value = value;
        }

        /// <summary>
        /// A shared instance holding 0. Any code that writes Value on it affects every user of the
        /// instance.
        /// </summary>
        public static readonly FixedValueObject Zero = new FixedValueObject(0);

        /// <summary>
        /// Uses the current culture's formatting, unlike AsText and ToText, which use the invariant
        /// culture.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override ValueKind ValueType()
        {
            return ValueKind.Int32;
        }

        /// <summary>
        /// Any non-zero value, negative ones included, counts as true.
        /// </summary>
        public override bool AsBoolean()
        {
            return Value != 0;
        }

        public override string AsText(Builder builder)
        {
            return Value.ToString(NumberFormatInfo.InvariantInfo);
        }

        public override double AsNumber(Builder builder)
        {
            return Value;
        }

        /// <summary>
        /// A plain cast. In an unchecked context, -1 becomes 4294967295.
        /// </summary>
        public override uint AsUnsigned()
        {
            return (uint)Value;
        }

        /// <summary>
        /// Keeps only the low 16 bits in an unchecked context. For example, 70000 becomes 4464.
        /// </summary>
        public override ushort AsUInt16()
        {
            return (ushort)Value;
        }

        public override int AsInteger()
        {
            return Value;
        }

        /// <summary>
        /// Always succeeds, because the value is already an int.
        /// </summary>
        public override bool TryGetInteger(out int result)
        {
            result = Value;
            return true;
        }

        public override bool TryGetInt32(out int result)
        {
            result = Value;
            return true;
        }

        public override ScriptValue ToText(EvalContext context, out string result)
        {
            result = Value.ToString(NumberFormatInfo.InvariantInfo);
            return null;
        }

        public override ScriptValue ToNumber(EvalContext context, out double result)
        {
            result = Value;
            return null;
        }

        public override ScriptValue ToInteger(EvalContext context, out int result)
        {
            result = Value;
            return null;
        }

        /// <summary>
        /// Reports success unconditionally and returns no error, since an int needs no conversion.
        /// </summary>
        public override ScriptValue ToBooleanAndInteger(EvalContext context, out bool success, out int result)
        {
            result = Value;
            success = true;
            return null;
        }

        public override ScriptValue ToIntegerAndBoolean(EvalContext context, out bool success, out int result)
        {
            result = Value;
            success = true;
            return null;
        }

        /// <summary>
        /// Wraps the value as a double in a new NumberObject built from the builder.
        /// </summary>
        public override ScriptValue ToRange(Builder builder, out JsObject result)
        {
            result = new NumberObject(builder, (double)Value);
            return null;
        }
    }

    /// <summary>
    /// Holds one scale and one offset per colour channel as doubles. Script code reaches them
    /// through the accessor pairs registered by ColorMatrixMembers.
    /// </summary>
    internal class ColorMatrix : JsObject
    {
        public double RedScale;
        public double GreenScale;
        public double BlueScale;
        public double AlphaScale;
        public double RedOffset;
        public double GreenOffset;
        public double BlueOffset;
        public double AlphaOffset;

        protected ColorMatrix(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
        {
        }

        /// <summary>
        /// Takes its realm, prototype and constructor from the builder, for matrices created at run
        /// time.
        /// </summary>
        public ColorMatrix(Builder builder) : base(builder.rdm(), (JsObject)builder.rce, builder.rdf)
        {
        }

        /// <summary>
        /// Builds the members object that carries the accessors, rather than a plain matrix.
        /// </summary>
        public static ColorMatrix Create(Realm realm, NativeFunction function, JsObject prototype)
        {
            return new ColorMatrixMembers(realm, function, prototype);
        }

        /// <summary>
        /// The object holding the script-visible members. It registers eight get/set accessor
        /// pairs, one per field, plus an rgb accessor pair, and two functions with arities 0 and 1.
        /// All are non-enumerable and non-deletable, and the functions are also read-only.
        /// </summary>
        internal sealed class ColorMatrixMembers : ColorMatrix
        {
            public ColorMatrixMembers(Realm realm, NativeFunction function, JsObject prototype) : base(realm, prototype, null)
            {
                rae(StringTable.adwg(1990518947), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetRedScale), new NativeFunction.Accessor(SetRedScale)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990518975), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetGreenScale), new NativeFunction.Accessor(SetGreenScale)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990518997), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetBlueScale), new NativeFunction.Accessor(SetBlueScale)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990519010), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetAlphaScale), new NativeFunction.Accessor(SetAlphaScale)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990519032), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetRedOffset), new NativeFunction.Accessor(SetRedOffset)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990520584), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetGreenOffset), new NativeFunction.Accessor(SetGreenOffset)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990520602), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetBlueOffset), new NativeFunction.Accessor(SetBlueOffset)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990520619), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetAlphaOffset), new NativeFunction.Accessor(SetAlphaOffset)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990520645), (Binding)new Binding.AccessorPair(realm, function, new NativeFunction.Accessor(GetRgb), new NativeFunction.Accessor(SetRgb)), BindingKind.DontEnum | BindingKind.DontDelete);
                rae(StringTable.adwg(1990522864), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(DescribeMatrix), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990520853), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Combine), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
            }

            /// <summary>
            /// Every getter and setter below first checks that the receiver is a ColorMatrix. Any
            /// other receiver goes to context.upj with the property's own name, so the error names
            /// the member that was used.
            /// </summary>
            private ScriptValue GetRedScale(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990518947));
                }
                return context.urs(matrix.RedScale);
            }

            private ScriptValue SetRedScale(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990518947));
                }
                // Each setter passes a reference to its field into PointValue.rey along with 0d,
                // so the argument handling and the write to the field both happen there.
                return PointValue.rey(context, ref args, ref matrix.RedScale, 0d);
            }

            private ScriptValue GetGreenScale(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990518975));
                }
                return context.urs(matrix.GreenScale);
            }

            private ScriptValue SetGreenScale(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990518975));
                }
                return PointValue.rey(context, ref args, ref matrix.GreenScale, 0d);
            }

            private ScriptValue GetBlueScale(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990518997));
                }
                return context.urs(matrix.BlueScale);
            }

            private ScriptValue SetBlueScale(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990518997));
                }
                return PointValue.rey(context, ref args, ref matrix.BlueScale, 0d);
            }

            private ScriptValue GetAlphaScale(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990519010));
                }
                return context.urs(matrix.AlphaScale);
            }

            private ScriptValue SetAlphaScale(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990519010));
                }
                return PointValue.rey(context, ref args, ref matrix.AlphaScale, 0d);
            }

            private ScriptValue GetRedOffset(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990519032));
                }
                return context.urs(matrix.RedOffset);
            }

            private ScriptValue SetRedOffset(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990519032));
                }
                return PointValue.rey(context, ref args, ref matrix.RedOffset, 0d);
            }

            private ScriptValue GetGreenOffset(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520584));
                }
                return context.urs(matrix.GreenOffset);
            }

            private ScriptValue SetGreenOffset(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520584));
                }
                return PointValue.rey(context, ref args, ref matrix.GreenOffset, 0d);
            }

            private ScriptValue GetBlueOffset(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520602));
                }
                return context.urs(matrix.BlueOffset);
            }

            private ScriptValue SetBlueOffset(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520602));
                }
                return PointValue.rey(context, ref args, ref matrix.BlueOffset, 0d);
            }

            private ScriptValue GetAlphaOffset(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520619));
                }
                return context.urs(matrix.AlphaOffset);
            }

            private ScriptValue SetAlphaOffset(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520619));
                }
                return PointValue.rey(context, ref args, ref matrix.AlphaOffset, 0d);
            }

            /// <summary>
            /// Packs the three colour offsets into one 0xRRGGBB integer. Each offset is converted
            /// with EvalContext.upd and masked to its low 8 bits. For example, offsets 255, 128 and
            /// 1 give 16711680 + 32768 + 1 = 16744449. The alpha fields are not included.
            /// </summary>
            private ScriptValue GetRgb(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520645));
                }
                return context.urs((uint)((EvalContext.upd(matrix.RedOffset) & 255) << 16 | (EvalContext.upd(matrix.GreenOffset) & 255) << 8 | EvalContext.upd(matrix.BlueOffset) & 255));
            }

            private ScriptValue SetRgb(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520645));
                }
                uint rgb;
                // With no argument, the value comes from ValueConstants.Instance.AsUnsigned().
                // Otherwise it comes from qne, and an error from Invoke or qne returns before any
                // field is changed.
                if (args.GetArgCount() <= 0u)
                {
                    rgb = ValueConstants.Instance.AsUnsigned();
                }
                else
                {
                    rgb = 0u;
                    ScriptValue rgbValue;
                    ScriptValue error = args.Invoke(context, 0u, out rgbValue) ?? rgbValue.qne(context, out rgb);
                    if (error != null)
                    {
                        return context.ury(error);
                    }
                }
                // Zeroes the red, green and blue scales and stores each byte of rgb as that
                // channel's offset. For example, 0x123456 gives offsets 18, 52 and 86. The alpha
                // scale and offset are left unchanged.
                matrix.RedScale = 0d;
                matrix.GreenScale = 0d;
                matrix.BlueScale = 0d;
                matrix.RedOffset = rgb >> 16 & 255u;
                matrix.GreenOffset = rgb >> 8 & 255u;
                matrix.BlueOffset = rgb & 255u;
                return context.urx();
            }

            /// <summary>
            /// Builds one string from string-table pieces and each field formatted with
            /// EvalContext.upb. The fields appear in a fixed order: the four scales, then the four
            /// offsets.
            /// </summary>
            private ScriptValue DescribeMatrix(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990522864));
                }
                return context.urs(StringTable.adwg(1990520702) + StringTable.adwg(1990518947) + StringTable.adwg(1990520710) + EvalContext.upb(matrix.RedScale) + StringTable.adwg(1990520718) + StringTable.adwg(1990518975) + StringTable.adwg(1990520710) + EvalContext.upb(matrix.GreenScale) + StringTable.adwg(1990520718) + StringTable.adwg(1990518997) + StringTable.adwg(1990520710) + EvalContext.upb(matrix.BlueScale) + StringTable.adwg(1990520718) + StringTable.adwg(1990519010) + StringTable.adwg(1990520710) + EvalContext.upb(matrix.AlphaScale) + StringTable.adwg(1990520718) + StringTable.adwg(1990519032) + StringTable.adwg(1990520710) + EvalContext.upb(matrix.RedOffset) + StringTable.adwg(1990520718) + StringTable.adwg(1990520584) + StringTable.adwg(1990520710) + EvalContext.upb(matrix.GreenOffset) + StringTable.adwg(1990520718) + StringTable.adwg(1990520602) + StringTable.adwg(1990520710) + EvalContext.upb(matrix.BlueOffset) + StringTable.adwg(1990520718) + StringTable.adwg(1990520619) + StringTable.adwg(1990520710) + EvalContext.upb(matrix.AlphaOffset) + StringTable.adwg(1990520727));
            }

            /// <summary>
            /// Combines this matrix with another in place. Each scale is multiplied by the other's
            /// scale, and each offset becomes other.scale * offset + other.offset, which is the
            /// result of applying this matrix and then the other.
            /// </summary>
            private ScriptValue Combine(EvalContext context, ref CallArguments args)
            {
                ColorMatrix matrix = args.GetObject() as ColorMatrix;
                if (matrix == null)
                {
                    return context.upj(true, StringTable.adwg(1990520655), StringTable.adwg(1990520664), StringTable.adwg(1990520853));
                }
                ColorMatrix other = null;
                // An argument that is not a ColorMatrix leaves other null and is handled the same
                // as no argument.
                if (args.GetArgCount() > 0u)
                {
                    ScriptValue otherValue;
                    ScriptValue error = args.Invoke(context, 0u, out otherValue);
                    if (error != null)
                    {
                        return context.ury(error);
                    }
                    other = otherValue as ColorMatrix;
                }
                if (other == null)
                {
                    // Without another matrix, a factor is taken from
                    // ValueConstants.Instance.AsNumber. It multiplies every scale, and each offset
                    // becomes factor * offset + factor.
                    double factor = ValueConstants.Instance.AsNumber(context.upw());
                    matrix.RedScale *= factor;
                    matrix.GreenScale *= factor;
                    matrix.BlueScale *= factor;
                    matrix.AlphaScale *= factor;
                    matrix.RedOffset = factor * matrix.RedOffset + factor;
                    matrix.GreenOffset = factor * matrix.GreenOffset + factor;
                    matrix.BlueOffset = factor * matrix.BlueOffset + factor;
                    matrix.AlphaOffset = factor * matrix.AlphaOffset + factor;
                }
                else
                {
                    // For example, red scale 2 and offset 10 combined with other red scale 0.5 and
                    // offset 5 give scale 1 and offset 0.5 * 10 + 5 = 10. Each offset is computed
                    // from the old offset and is independent of the scale update above it.
                    matrix.RedScale *= other.RedScale;
                    matrix.GreenScale *= other.GreenScale;
                    matrix.BlueScale *= other.BlueScale;
                    matrix.AlphaScale *= other.AlphaScale;
                    matrix.RedOffset = other.RedScale * matrix.RedOffset + other.RedOffset;
                    matrix.GreenOffset = other.GreenScale * matrix.GreenOffset + other.GreenOffset;
                    matrix.BlueOffset = other.BlueScale * matrix.BlueOffset + other.BlueOffset;
                    matrix.AlphaOffset = other.AlphaScale * matrix.AlphaOffset + other.AlphaOffset;
                }
                return context.urx();
            }
        }
    }

    /// <summary>
    /// Base for script boolean objects. The stored truth value is expressed only by which subclass
    /// answers IsTrue.
    /// </summary>
    internal abstract class BooleanValue : JsObject
    {
        public abstract bool IsTrue();

        protected BooleanValue(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
        {
        }

        public static BooleanValue CreateMembers(Realm realm, NativeFunction function, JsObject prototype)
        {
            return new BooleanMembers(realm, function, prototype);
        }

        /// <summary>
        /// Picks FalseValue or TrueValue by the value, and both take the same realm, prototype and
        /// constructor from the builder.
        /// </summary>
        public static BooleanValue Create(Builder builder, bool value)
        {
            if (!value)
            {
                return new FalseValue(builder.rdm(), builder.rbo, builder.rco);
            }
            return new TrueValue(builder.rdm(), builder.rbo, builder.rco);
        }

        public override string TypeName()
        {
            return StringTable.adwg(1990522475);
        }

        /// <summary>
        /// The members object registers two zero-argument functions as non-enumerable only. Unlike
        /// the colour-matrix and spinner members, these can be deleted or overwritten.
        /// </summary>
        internal sealed class BooleanMembers : BooleanValue
        {
            public BooleanMembers(Realm realm, NativeFunction function, JsObject prototype) : base(realm, prototype, null)
            {
                rae(StringTable.adwg(1990522864), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(TrueFalseText), 0), BindingKind.DontEnum);
                rae(StringTable.adwg(1990522446), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(BooleanResult), 0), BindingKind.DontEnum);
            }

            /// <summary>
            /// The members object itself answers false, so its functions called directly on it
            /// behave as for a false value.
            /// </summary>
            public override bool IsTrue()
            {
                return false;
            }

            /// <summary>
            /// Rejects any receiver that is not a BooleanValue, then returns one of two
            /// string-table texts chosen by IsTrue.
            /// </summary>
            private ScriptValue TrueFalseText(EvalContext context, ref CallArguments args)
            {
                BooleanValue value = args.GetObject() as BooleanValue;
                if (value == null)
                {
                    return context.upj(true, StringTable.adwg(1990522460), StringTable.adwg(1990522864));
                }
                return context.urs((ScriptValue)new StringLiteral(value.IsTrue() ? StringTable.adwg(1990524859) : StringTable.adwg(1990524855)));
            }

            /// <summary>
            /// Returns the receiver's IsTrue result through context.urs after the same receiver
            /// check.
            /// </summary>
            private ScriptValue BooleanResult(EvalContext context, ref CallArguments args)
            {
                BooleanValue value = args.GetObject() as BooleanValue;
                if (value == null)
                {
                    return context.upj(true, StringTable.adwg(1990522460), StringTable.adwg(1990522446));
                }
                return context.urs(value.IsTrue());
            }
        }

        internal sealed class FalseValue : BooleanValue
        {
            public FalseValue(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
            {
            }

            public override bool IsTrue()
            {
                return false;
            }
        }

        internal sealed class TrueValue : BooleanValue
        {
            public TrueValue(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
            {
            }

            public override bool IsTrue()
            {
                return true;
            }
        }
    }

    /// <summary>
    /// A script object type with no members of its own. Its builder constructor takes the prototype
    /// and constructor from the builder's rck and rdl.
    /// </summary>
    internal class ReferenceValue : JsObject
    {
        protected ReferenceValue(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
        {
        }

        public ReferenceValue(Builder builder) : base(builder.rdm(), (JsObject)builder.rck, builder.rdl)
        {
        }

        public static ReferenceValue Create(Realm realm, NativeFunction function, JsObject prototype)
        {
            return new ReferenceValueImpl(realm, function, prototype);
        }

        internal sealed class ReferenceValueImpl : ReferenceValue
        {
            public ReferenceValueImpl(Realm realm, NativeFunction function, JsObject prototype) : base(realm, prototype, null)
            {
            }
        }
    }

    /// <summary>
    /// A NamedValue built from two fixed string-table entries.
    /// </summary>
    internal sealed class ErrorValue : NamedValue
    {
        public ErrorValue(Builder builder) : base(builder, StringTable.adwg(1990516640), StringTable.adwg(1990516662))
        {
        }
    }

    /// <summary>
    /// A NamedValue whose name is supplied by the caller, paired with a fixed string-table entry.
    /// </summary>
    internal sealed class ErrorValueWithText : NamedValue
    {
        public ErrorValueWithText(Builder builder, string name) : base(builder, name, StringTable.adwg(1990516565))
        {
        }
    }

    internal partial class SpinnerValue : JsObject
    {
        private WeightedNode binding;
        private DefaultStyle host;

        protected SpinnerValue(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
        {
        }

        public SpinnerValue(Builder builder) : base(builder.rdm(), (JsObject)builder.rbt, builder.rct)
        {
        }

        public static SpinnerValue Create(Realm realm, NativeFunction function, JsObject prototype)
        {
            return new SpinnerMembers(realm, function, prototype);
        }

        internal sealed partial class SpinnerMembers : SpinnerValue
        {
            /// <summary>
            /// Runs ScriptValueAccess.que on this object before registering its functions. The
            /// functions are registered with their arities and are all non-enumerable,
            /// non-deletable and read-only.
            /// </summary>
            public SpinnerMembers(Realm realm, NativeFunction function, JsObject prototype) : base(realm, prototype, null)
            {
                ScriptValueAccess.que(realm, function, this);
                rae(StringTable.adwg(1990518600), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(StepUp), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518616), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(StepDown), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518632), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Activate), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518643), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(Deactivate), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518662), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rvs), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518672), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rvt), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990516922), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rvv), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990516950), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rvw), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518690), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rvx), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518724), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rvy), 3), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518742), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rvz), 2), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518761), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwa), 2), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518274), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwb), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518296), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwc), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518312), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwd), 6), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518342), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwe), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518354), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwf), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518382), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwg), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518396), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwh), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518412), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwi), 1), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518418), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwj), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518438), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwk), 8), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518454), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwl), 2), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518470), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwm), 5), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518494), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwn), 0), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518508), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwp), 2), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518513), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwq), 2), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
                rae(StringTable.adwg(1990518022), (Binding)new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(rwr), 4), BindingKind.DontEnum | BindingKind.DontDelete | BindingKind.ReadOnly);
            }

            /// <summary>
            /// Returns the target's qzw only when it is a ContentStream2. A null target, or any
            /// other kind of qzw, gives null, and the callers report that through context.upj.
            /// </summary>
            private static ContentStream2 GetCounter(JsObject target)
            {
                if (target != null)
                {
                    return target.qzw as ContentStream2;
                }
                return null;
            }

            /// <summary>
            /// Calls aebt(false) and then sets aebr to one more than the current aebq. StepDown
            /// does the same with one less, so both always leave the counter in the aebt(false)
            /// state.
            /// </summary>
            private ScriptValue StepUp(EvalContext context, ref CallArguments args)
            {
                ContentStream2 counter = GetCounter(args.GetObject());
                if (counter == null)
                {
                    return context.upj(true, StringTable.adwg(1990518036), StringTable.adwg(1990518600));
                }
                counter.aebt(false);
                counter.aebr(counter.aebq() + 1);
                return context.urx();
            }

            private ScriptValue StepDown(EvalContext context, ref CallArguments args)
            {
                ContentStream2 counter = GetCounter(args.GetObject());
                if (counter == null)
                {
                    return context.upj(true, StringTable.adwg(1990518036), StringTable.adwg(1990518616));
                }
                counter.aebt(false);
                counter.aebr(counter.aebq() - 1);
                return context.urx();
            }

            /// <summary>
            /// Calls aebt(true) on the counter without changing its value. Deactivate is the same
            /// call with false.
            /// </summary>
            private ScriptValue Activate(EvalContext context, ref CallArguments args)
            {
                ContentStream2 counter = GetCounter(args.GetObject());
                if (counter == null)
                {
                    return context.upj(true, StringTable.adwg(1990518036), StringTable.adwg(1990518632));
                }
                counter.aebt(true);
                return context.urx();
            }

            private ScriptValue Deactivate(EvalContext context, ref CallArguments args)
            {
                ContentStream2 counter = GetCounter(args.GetObject());
                if (counter == null)
                {
                    return context.upj(true, StringTable.adwg(1990518036), StringTable.adwg(1990518643));
                }
                counter.aebt(false);
                return context.urx();
            }
        }
    }
}
