/*
 * Implements conversions for script values. The ConversionContext functions read arguments from
 * CallArgs, convert them to text and push a number or string result on the evaluator. StringValue
 * and the two BooleanValue2 singletons answer the conversion calls such functions make on
 * arguments: text, number, integer, flag-with-integer and reference. These primitive conversions
 * always return null as their error result, so callers go on with the out value; failures come
 * only from fetching arguments or from other value kinds. IXmlNodeProvider declares a single
 * XmlNode accessor.
 */
using System;
using System.Text;
using System.Xml;

internal abstract partial class Expression2 : RegisterOperandBase
{
    internal sealed partial class ConversionContext : Expression2.ScriptObject
    {
        /// <summary>
        /// Parses a leading integer from the first argument in the given radix. It pushes NaN when
        /// no digit can be read and stops without error at the first invalid character. Example: "
        /// -0x1F" with no radix skips the spaces, takes the sign, switches to base 16 on the 0x
        /// prefix and reads 1*16+15 = 31, so it pushes -31. Digits build up in a double, so very
        /// long inputs lose precision instead of overflowing.
        /// </summary>
        private Expression2 ParseInt(Evaluator2 evaluator, ref Expression2.CallArgs args)
        {
            // The count is unsigned, so the <= 0 test catches only zero arguments.
            uint argCount = args.GetArgumentCount();
            if (argCount <= 0U)
            {
                return evaluator.PushNaN();
            }
            Expression2 argument;
            Expression2 error = args.GetArgument(evaluator, 0U, out argument);
            if (error != null)
            {
                // Fetch and conversion errors pass through NullToNaN instead of being returned
                // directly, unlike in the URI functions below.
                return evaluator.NullToNaN(error);
            }
            string text;
            error = argument.ToText(evaluator, out text);
            if (error != null)
            {
                return evaluator.NullToNaN(error);
            }
            // These defaults apply when no second argument is given: decimal, with prefix
            // detection on.
            int radix = 10;
            bool prefixAllowed = true;
            if (argCount > 1U)
            {
                error = args.GetArgument(evaluator, 1U, out argument);
                if (error != null)
                {
                    return evaluator.NullToNaN(error);
                }
                error = argument.ToInt32(evaluator, out radix);
                if (error != null)
                {
                    return evaluator.NullToNaN(error);
                }
                // A radix of 0 means the same as an omitted radix (10). The hex and octal prefix
                // rules below apply only when the radix is omitted or 0.
                prefixAllowed = radix == 0;
                // Example: radix 37 or 1 pushes NaN before the text is examined, while radix 0
                // falls back to decimal with prefix detection kept on.
                if (radix == 0)
                {
                    radix = 10;
                }
                else if (radix < 2 || radix > 36)
                {
                    return evaluator.PushNaN();
                }
            }
            // An empty string yields NaN; this check also makes index 0 valid for the whitespace
            // scan that follows.
            if (text.Length <= 0)
            {
                return evaluator.PushNaN();
            }
            int index = 0;
            // Skips leading whitespace; text made only of whitespace yields NaN.
            while (char.IsWhiteSpace(text, index))
            {
                if (++index >= text.Length)
                {
                    return evaluator.PushNaN();
                }
            }
            bool negative = false;
            // Only one sign is accepted. A sign with nothing after it yields NaN, and a second
            // sign fails the first-digit check below.
            if (text[index] == '-')
            {
                if (++index >= text.Length)
                {
                    return evaluator.PushNaN();
                }
                negative = true;
            }
            else if (text[index] == '+')
            {
                if (++index >= text.Length)
                {
                    return evaluator.PushNaN();
                }
            }
            // A leading zero may start a prefix. Text ending right after it pushes zero at once,
            // so "-0" gives zero without the sign.
            if (text[index] == '0')
            {
                if (++index >= text.Length)
                {
                    return evaluator.PushZero();
                }
                char prefix = text[index];
                // With prefix detection on, 0x or 0X selects base 16. A 0 followed by an octal
                // digit selects base 8 and leaves the index on that digit, so "017" reads 1*8+7 =
                // 15. A 0 followed by anything else, such as "08" or "0.5", pushes zero.
                if (radix == 10 && prefixAllowed)
                {
                    if (prefix == 'x' || prefix == 'X')
                    {
                        if (++index >= text.Length)
                        {
                            return evaluator.PushNaN();
                        }
                        radix = 16;
                    }
                    else if (prefix >= '0' && prefix <= '7')
                    {
                        radix = 8;
                    }
                    else
                    {
                        return evaluator.PushZero();
                    }
                }
                else if (radix == 16 && (prefix == 'x' || prefix == 'X'))
                {
                    if (++index >= text.Length)
                    {
                        return evaluator.PushNaN();
                    }
                }
                else
                {
                    // For any other case the zero is an ordinary digit, and stepping back lets the
                    // digit loop read it; radix 10 on "0x5" reads 0 and stops at the x.
                    index--;
                }
            }
            double value = 0.0;
            char c = text[index];
            // Up to radix 10, valid digits run from '0' up to but not including '0'+radix; radix 2
            // gives the limit '2'. The first character must be valid, and a later invalid one
            // simply ends the number.
            if (radix <= 10)
            {
                char digitLimit = (char)(48 + radix);
                if (c < '0' || c >= digitLimit)
                {
                    return evaluator.PushNaN();
                }
                do
                {
                    // Horner step: "101" in radix 2 builds 1, then 2*1+0 = 2, then 2*2+1 = 5.
                    value = c - '0' + radix * value;
                    if (++index >= text.Length)
                    {
                        break;
                    }
                    c = text[index];
                    if (c < '0')
                    {
                        break;
                    }
                }
                while (c < digitLimit);
            }
            else
            {
                // 55 and 87 are 'A' and 'a' minus 10, so these limits are the first letters past
                // the last valid digit. Radix 16 gives 'G' and 'g', and radix 36 gives '[' and
                // '{', which admits every letter. Decimal digits are always valid in this branch
                // because the radix is above 10.
                char upperLimit = (char)(55 + radix);
                char lowerLimit = (char)(87 + radix);
                bool isDigit = (c >= '0' && c <= '9') || (c >= 'A' && c < upperLimit) || (c >= 'a' && c < lowerLimit);
                if (!isDigit)
                {
                    return evaluator.PushNaN();
                }
                // Letters count from 10, so "ff" in radix 16 gives 15*16+15 = 255; the first
                // character outside the three ranges ends the loop.
                for (; ; )
                {
                    if (c >= '0' && c <= '9')
                    {
                        value = c - '0' + radix * value;
                    }
                    else if (c >= 'A' && c < upperLimit)
                    {
                        value = c - 'A' + 10 + radix * value;
                    }
                    else if (c >= 'a' && c < lowerLimit)
                    {
                        value = c - 'a' + 10 + radix * value;
                    }
                    else
                    {
                        break;
                    }
                    if (++index >= text.Length)
                    {
                        break;
                    }
                    c = text[index];
                }
            }
            return evaluator.PushNumber(negative ? (-value) : value);
        }

        /// <summary>
        /// Hands all parsing to Evaluator2.ParseNumber on the first argument's text. A missing
        /// argument pushes NaN, and fetch or conversion errors go through NullToNaN.
        /// </summary>
        private Expression2 ParseFloat(Evaluator2 evaluator, ref Expression2.CallArgs args)
        {
            if (args.GetArgumentCount() <= 0U)
            {
                return evaluator.PushNaN();
            }
            Expression2 argument;
            Expression2 error = args.GetArgument(evaluator, 0U, out argument);
            if (error != null)
            {
                return evaluator.NullToNaN(error);
            }
            string input;
            error = argument.ToText(evaluator, out input);
            if (error != null)
            {
                return evaluator.NullToNaN(error);
            }
            return evaluator.PushNumber(Evaluator2.ParseNumber(input));
        }

        /// <summary>
        /// Percent-encodes the first argument's text with Uri.EscapeDataString. A missing argument,
        /// or an ErrorValue from fetching or converting it, is replaced by the text of Undefined;
        /// any other error is returned unchanged.
        /// </summary>
        private Expression2 EncodeUriComponent(Evaluator2 evaluator, ref Expression2.CallArgs args)
        {
            string input;
            if (args.GetArgumentCount() <= 0U)
            {
                input = Expression2.Undefined.Instance.GetText(evaluator.GetEnvironment());
            }
            else
            {
                Expression2 argument;
                Expression2 error = args.GetArgument(evaluator, 0U, out argument);
                if (error != null)
                {
                    if (!(error is Expression2.ErrorValue))
                    {
                        return error;
                    }
                    input = Expression2.Undefined.Instance.GetText(evaluator.GetEnvironment());
                }
                else
                {
                    error = argument.ToText(evaluator, out input);
                    if (error != null)
                    {
                        if (!(error is Expression2.ErrorValue))
                        {
                            return error;
                        }
                        input = Expression2.Undefined.Instance.GetText(evaluator.GetEnvironment());
                    }
                }
            }
            return evaluator.PushString(Uri.EscapeDataString(input));
        }

        /// <summary>
        /// Handles arguments exactly as EncodeUriComponent does, but decodes percent sequences with
        /// Uri.UnescapeDataString.
        /// </summary>
        private Expression2 DecodeUriComponent(Evaluator2 evaluator, ref Expression2.CallArgs args)
        {
            string input;
            if (args.GetArgumentCount() <= 0U)
            {
                input = Expression2.Undefined.Instance.GetText(evaluator.GetEnvironment());
            }
            else
            {
                Expression2 argument;
                Expression2 error = args.GetArgument(evaluator, 0U, out argument);
                if (error != null)
                {
                    if (!(error is Expression2.ErrorValue))
                    {
                        return error;
                    }
                    input = Expression2.Undefined.Instance.GetText(evaluator.GetEnvironment());
                }
                else
                {
                    error = argument.ToText(evaluator, out input);
                    if (error != null)
                    {
                        if (!(error is Expression2.ErrorValue))
                        {
                            return error;
                        }
                        input = Expression2.Undefined.Instance.GetText(evaluator.GetEnvironment());
                    }
                }
            }
            return evaluator.PushString(Uri.UnescapeDataString(input));
        }
    }

    /// <summary>
    /// String primitive whose conversions all read the public Value field; ToString and ToBool
    /// dereference Value, so they need it to be non-null.
    /// </summary>
    internal sealed class StringValue : Expression2.PrimitiveValue
    {
        /// <summary>
        /// Leaves Value null until it is assigned.
        /// </summary>
        public StringValue()
        {
        }

        public StringValue(string value)
        {
            this.Value = value;
        }

        public static Expression2.StringValue Create()
        {
            return new Expression2.StringValue(ManifestStrings.ResolveString(-42054813));
        }

        /// <summary>
        /// Builds a quoted literal. It starts with a fixed opening string, copies each run of
        /// ordinary characters unchanged, replaces each of the ten listed control, quote or
        /// backslash characters with its own fixed string, and ends with a closing quote. Example:
        /// for a"b the result is the opening, then a, then the replacement for the quote, then b,
        /// then the closing quote.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder(ManifestStrings.ResolveString(-42054799));
            int start = 0;
            char[] anyOf = new char[]
            {
                '\a',
                '\b',
                '\t',
                '\r',
                '\v',
                '\f',
                '\n',
                '\0',
                '"',
                '\\'
            };
            for (; ; )
            {
                // IndexOfAny finds the next character that needs replacing, and the run before it
                // is copied in one Append.
                int found = this.Value.IndexOfAny(anyOf, start);
                if (found < 0)
                {
                    break;
                }
                if (found > start)
                {
                    stringBuilder.Append(this.Value, start, found - start);
                }
                switch (this.Value[found])
                {
                    case '\a':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054839));
                        break;
                    case '\b':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054842));
                        break;
                    case '\t':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054817));
                        break;
                    case '\r':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054828));
                        break;
                    case '\v':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054739));
                        break;
                    case '\f':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054726));
                        break;
                    case '\n':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054733));
                        break;
                    case '\0':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054776));
                        break;
                    case '"':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054783));
                        break;
                    case '\\':
                        stringBuilder.Append(ManifestStrings.ResolveString(-42054754));
                        break;
                }
                // Resuming one past the match keeps each special character from also being copied
                // as plain text.
                start = found + 1;
            }
            // Copies the tail after the last special character, or the whole value when there was
            // none.
            if (start < this.Value.Length)
            {
                stringBuilder.Append(this.Value, start, this.Value.Length - start);
            }
            stringBuilder.Append('"');
            return stringBuilder.ToString();
        }

        public override ValueKind2 RegisterKind()
        {
            return ValueKind2.String;
        }

        public override Expression2.StringValue ToFormulaText()
        {
            return new Expression2.StringValue(ManifestStrings.ResolveString(-42054761));
        }

        /// <summary>
        /// Any non-empty text is true, including "0" or a single space.
        /// </summary>
        public override bool ToBool()
        {
            return this.Value.Length > 0;
        }

        public override string GetText(Expression2.ConversionContext a)
        {
            return this.Value;
        }

        public override double GetNumber(Expression2.ConversionContext a)
        {
            return Evaluator2.ParseNumber(this.Value);
        }

        /// <summary>
        /// The parsed int is cast without a range check, so in the default unchecked context -1
        /// becomes 4294967295.
        /// </summary>
        public override uint GetUnsignedValue()
        {
            return (uint)Evaluator2.ParseInt32(this.Value);
        }

        /// <summary>
        /// Truncates to 16 bits, so 70000 becomes 70000 - 65536 = 4464.
        /// </summary>
        public override ushort GetShortValue()
        {
            return (ushort)Evaluator2.ParseInt32(this.Value);
        }

        public override int GetInteger()
        {
            return Evaluator2.ParseInt32(this.Value);
        }

        public override bool TryGetInt32(out int a)
        {
            return Evaluator2.TryParseInt32(this.Value, out a);
        }

        /// <summary>
        /// Uses the exact parse variant, unlike TryGetInt32.
        /// </summary>
        public override bool TryGetIndex(out int a)
        {
            return Evaluator2.TryParseInt32Exact(this.Value, out a);
        }

        public override Expression2 ToText(Evaluator2 a, out string b)
        {
            b = this.Value;
            return null;
        }

        public override Expression2 ToNumber(Evaluator2 a, out double b)
        {
            b = Evaluator2.ParseNumber(this.Value);
            return null;
        }

        public override Expression2 ToInteger(Evaluator2 a, out int b)
        {
            b = Evaluator2.ParseInt32(this.Value);
            return null;
        }

        /// <summary>
        /// The flag reports whether parsing succeeded, and e receives the parsed integer.
        /// </summary>
        public override Expression2 ToFlagAndInteger(Evaluator2 a, out bool b, out int e)
        {
            b = Evaluator2.TryParseInt32(this.Value, out e);
            return null;
        }

        public override Expression2 ToFlagAndCount(Evaluator2 a, out bool b, out int e)
        {
            b = Evaluator2.TryParseInt32Exact(this.Value, out e);
            return null;
        }

        /// <summary>
        /// Creates a new TextValue bound to the conversion context on every call.
        /// </summary>
        public override Expression2 ToReference(Expression2.ConversionContext a, out Expression2.ScriptObject b)
        {
            b = new Expression2.TextValue(a, this.Value);
            return null;
        }

        /// <summary>
        /// A single shared instance whose Value is the empty string.
        /// </summary>
        public static readonly Expression2.StringValue Empty = new Expression2.StringValue(string.Empty);

        public string Value;
    }

    /// <summary>
    /// The private constructor lets only the nested TrueValue and FalseValue derive from this
    /// class, and each of them has exactly one instance. FromBool therefore always returns True or
    /// False, so boolean results can be compared by reference.
    /// </summary>
    internal abstract class BooleanValue2 : Expression2.PrimitiveValue
    {
        private BooleanValue2()
        {
        }

        public static Expression2.BooleanValue2 FromBool(bool a)
        {
            if (!a)
            {
                return Expression2.BooleanValue2.FalseValue.False;
            }
            return Expression2.BooleanValue2.TrueValue.True;
        }

        public override ValueKind2 RegisterKind()
        {
            return ValueKind2.Boolean;
        }

        public override Expression2.StringValue ToFormulaText()
        {
            return new Expression2.StringValue(ManifestStrings.ResolveString(-42047722));
        }

        /// <summary>
        /// Converts to 1 in every numeric form. ToString, GetText and ToText all return the same
        /// fixed string.
        /// </summary>
        internal sealed class TrueValue : Expression2.BooleanValue2
        {
            private TrueValue()
            {
            }

            public override string ToString()
            {
                return ManifestStrings.ResolveString(-42045803);
            }

            public override bool ToBool()
            {
                return true;
            }

            public override string GetText(Expression2.ConversionContext a)
            {
                return ManifestStrings.ResolveString(-42045803);
            }

            public override double GetNumber(Expression2.ConversionContext a)
            {
                return 1.0;
            }

            public override uint GetUnsignedValue()
            {
                return 1U;
            }

            public override ushort GetShortValue()
            {
                return 1;
            }

            public override int GetInteger()
            {
                return 1;
            }

            public override bool TryGetInt32(out int a)
            {
                a = 1;
                return true;
            }

            public override bool TryGetIndex(out int a)
            {
                a = 1;
                return true;
            }

            public override Expression2 ToText(Evaluator2 a, out string b)
            {
                b = ManifestStrings.ResolveString(-42045803);
                return null;
            }

            public override Expression2 ToNumber(Evaluator2 a, out double b)
            {
                b = 1.0;
                return null;
            }

            public override Expression2 ToInteger(Evaluator2 a, out int b)
            {
                b = 1;
                return null;
            }

            /// <summary>
            /// The flag means the conversion succeeded; it does not report the boolean's value.
            /// </summary>
            public override Expression2 ToFlagAndInteger(Evaluator2 a, out bool b, out int e)
            {
                e = 1;
                b = true;
                return null;
            }

            public override Expression2 ToFlagAndCount(Evaluator2 a, out bool b, out int e)
            {
                e = 1;
                b = true;
                return null;
            }

            /// <summary>
            /// Builds a new BooleanValue object on each call instead of returning this singleton.
            /// </summary>
            public override Expression2 ToReference(Expression2.ConversionContext a, out Expression2.ScriptObject b)
            {
                b = Expression2.BooleanValue.CreateBoolean(a, true);
                return null;
            }

            public static readonly Expression2.BooleanValue2.TrueValue True = new Expression2.BooleanValue2.TrueValue();
        }

        /// <summary>
        /// Mirror of TrueValue that gives 0 in every numeric form and uses its own fixed text.
        /// </summary>
        internal sealed class FalseValue : Expression2.BooleanValue2
        {
            private FalseValue()
            {
            }

            public override string ToString()
            {
                return ManifestStrings.ResolveString(-42045799);
            }

            public override bool ToBool()
            {
                return false;
            }

            public override string GetText(Expression2.ConversionContext a)
            {
                return ManifestStrings.ResolveString(-42045799);
            }

            public override double GetNumber(Expression2.ConversionContext a)
            {
                return 0.0;
            }

            public override uint GetUnsignedValue()
            {
                return 0U;
            }

            public override ushort GetShortValue()
            {
                return 0;
            }

            public override int GetInteger()
            {
                return 0;
            }

            public override bool TryGetInt32(out int a)
            {
                a = 0;
                return true;
            }

            public override bool TryGetIndex(out int a)
            {
                a = 0;
                return true;
            }

            public override Expression2 ToText(Evaluator2 a, out string b)
            {
                b = ManifestStrings.ResolveString(-42045799);
                return null;
            }

            public override Expression2 ToNumber(Evaluator2 a, out double b)
            {
                b = 0.0;
                return null;
            }

            public override Expression2 ToInteger(Evaluator2 a, out int b)
            {
                b = 0;
                return null;
            }

            /// <summary>
            /// As in TrueValue, the flag is true because the conversion succeeded; only e carries
            /// the value 0.
            /// </summary>
            public override Expression2 ToFlagAndInteger(Evaluator2 a, out bool b, out int e)
            {
                e = 0;
                b = true;
                return null;
            }

            public override Expression2 ToFlagAndCount(Evaluator2 a, out bool b, out int e)
            {
                e = 0;
                b = true;
                return null;
            }

            public override Expression2 ToReference(Expression2.ConversionContext a, out Expression2.ScriptObject b)
            {
                b = Expression2.BooleanValue.CreateBoolean(a, false);
                return null;
            }

            public static readonly Expression2.BooleanValue2.FalseValue False = new Expression2.BooleanValue2.FalseValue();
        }
    }

    private interface IXmlNodeProvider
    {
        XmlNode GetXmlNode();
    }
}
