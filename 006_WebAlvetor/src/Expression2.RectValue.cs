/*
 * Implements native methods behind script date and rectangle objects, plus the argument plumbing
 * they share. Each method receives a CallArgs: its ArgumentBinding holds the source and a resolved
 * target, with a ForwardingScope target unwrapped to its outer scope. Its ArgumentList serves
 * indexed arguments from an array, an array object, or both, past an offset. The date setters read
 * integer arguments in order and stop at the first failure, then shift the stored timestamp by a
 * computed delta and return its Unix milliseconds. RectOperations registers accessors and methods
 * on a prototype, and each one checks that its target is a RectValue before using the four double
 * fields.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

internal abstract partial class Expression2 : RegisterOperandBase {
    [StructLayout(LayoutKind.Auto)]
    internal struct ArgumentBinding {
        public ArgumentBinding(ScriptObject source, ScriptObject target) {
            this.Source = source;
            // A ForwardingScope target is replaced by its outer scope, so methods see the
            // enclosing object rather than the forwarding wrapper; any other target, including
            // null, is stored unchanged.
            FunctionObject.ForwardingScope scope = target as FunctionObject.ForwardingScope;
            this.Resolved = ((scope != null) ? scope.GetOuterScope() : target);
        }

        /// <summary>
        /// The object supplied as the call's source, kept exactly as passed.
        /// </summary>
        public readonly ScriptObject Source;

        /// <summary>
        /// The receiver after ForwardingScope unwrapping; GetTarget returns this, and the methods
        /// below cast it to DateValue or RectValue.
        /// </summary>
        public readonly ScriptObject Resolved;
    }

    [StructLayout(LayoutKind.Auto)]
    internal struct CallArgs {
        /// <summary>
        /// Both constructors produce the same value; the binding struct is copied into Pair either
        /// way.
        /// </summary>
        public CallArgs(ref ArgumentBinding pair, ArgumentList arguments) {
            this.Pair = pair;
            this.Arguments = arguments;
        }

        public CallArgs(ArgumentBinding pair, ArgumentList arguments) {
            this.Pair = pair;
            this.Arguments = arguments;
        }

        public ScriptObject GetSource() {
            return this.Pair.Source;
        }

        public ScriptObject GetTarget() {
            return this.Pair.Resolved;
        }

        /// <summary>
        /// A null Arguments list means a call with no arguments, so it reports 0 rather than
        /// failing; callers compare this count before fetching.
        /// </summary>
        public uint GetArgumentCount() {
            if (this.Arguments == null) {
                return 0U;
            }
            return this.Arguments.Count();
        }

        /// <summary>
        /// Precondition: Arguments must be non-null and index should be below GetArgumentCount,
        /// because the call goes straight to the list. A non-null return is an error that callers
        /// pass back instead of the value.
        /// </summary>
        public Expression2 GetArgument(Evaluator2 evaluator, uint index, out Expression2 value) {
            return this.Arguments.GetArgument(evaluator, index, out value);
        }

        /// <summary>
        /// Mutable field, unlike the readonly argument list, so the binding can be reassigned on an
        /// existing CallArgs.
        /// </summary>
        public ArgumentBinding Pair;

        internal readonly ArgumentList Arguments;
    }

    internal partial class DateValue : ScriptObject {
        internal sealed partial class DateAdjuster : DateValue {
            /// <summary>
            /// Sets hour and, optionally, minute, second and millisecond on the receiver's
            /// timestamp. The first argument is required; trailing ones that are absent keep the
            /// current field values. It returns the new value in Unix milliseconds, or the first
            /// error met while reading arguments.
            /// </summary>
            private Expression2 SetHourMinuteSecondMillisecond(Evaluator2 evaluator, ref CallArgs args) {
                // A receiver that is not a DateValue yields an error built from two resolved
                // strings, before any argument is read.
                DateValue date = args.GetTarget() as DateValue;
                if (date == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042827), ManifestStrings.ResolveString(-42048122));
                }
                // Stays null unless fetching or converting an argument produces something; a null
                // result at the end means "report the date".
                Expression2 result = null;
                // With no arguments the timestamp is left alone and only its current value is
                // returned.
                if (args.GetArgumentCount() > 0U) {
                    bool valid = false;
                    int hour = 0;
                    int minute = 0;
                    int second = 0;
                    int millisecond = 0;
                    Expression2 argument;
                    // The ?? runs the integer conversion only when fetching succeeded. A fetch
                    // error lands in result and leaves valid false, so no later argument is read.
                    result = (args.GetArgument(evaluator, 0U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out hour));
                    // valid is reset before each further read so that one failed conversion stops
                    // the chain and skips the update below.
                    if (valid && args.GetArgumentCount() > 1U) {
                        valid = false;
                        result = (args.GetArgument(evaluator, 1U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out minute));
                    }
                    if (valid && args.GetArgumentCount() > 2U) {
                        valid = false;
                        result = (args.GetArgument(evaluator, 2U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out second));
                    }
                    if (valid && args.GetArgumentCount() > 3U) {
                        valid = false;
                        result = (args.GetArgument(evaluator, 3U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out millisecond));
                    }
                    // Fields the caller omitted are filled from the current timestamp, so
                    // setHours(5) keeps minutes, seconds and milliseconds.
                    if (valid) {
                        DateTime current = date.timestamp;
                        if (args.GetArgumentCount() <= 1U) {
                            minute = current.Minute;
                        }
                        if (args.GetArgumentCount() <= 2U) {
                            second = current.Second;
                        }
                        if (args.GetArgumentCount() <= 3U) {
                            millisecond = current.Millisecond;
                        }
                        // Nothing is touched when every requested field already matches, which
                        // also avoids a needless round trip through DateTime.
                        if (hour != current.Hour || minute != current.Minute || second != current.Second || millisecond != current.Millisecond) {
                            try {
                                // Builds the target time on the same calendar day and measures the
                                // tick difference from the current value. The DateTime constructor
                                // throws for out-of-range parts such as hour 24 or minute 60,
                                // which sends control to the catch fallback.
                                long ticks = new DateTime(current.Year, current.Month, current.Day, hour, minute, second, millisecond, DateTimeKind.Local).Subtract(current).Ticks;
                                // Positive deltas are rounded up to a whole millisecond: 15,000
                                // ticks becomes (15,000 + 9,999) / 10,000 = 2 ms. Negative deltas
                                // are truncated toward zero by integer division, so -15,000 gives
                                // -1 ms.
                                if (ticks > 0L) {
                                    ticks += 9999L;
                                }
                                // The rounded millisecond delta is applied to the stored
                                // timestamp, which equals current here.
                                date.timestamp = date.timestamp.AddMilliseconds(ticks / 10000L);
                            } catch {
                                // Fallback for components the DateTime constructor rejects: each
                                // difference is added separately, so values roll over. With
                                // current hour 10 and hour 25 requested, AddHours(15) moves to
                                // 01:00 the next day.
                                DateTime adjusted = date.timestamp;
                                try {
                                    if (hour != current.Hour) {
                                        adjusted = adjusted.AddHours(hour - current.Hour);
                                    }
                                    if (minute != current.Minute) {
                                        adjusted = adjusted.AddMinutes(minute - current.Minute);
                                    }
                                    if (second != current.Second) {
                                        adjusted = adjusted.AddSeconds(second - current.Second);
                                    }
                                    if (millisecond != current.Millisecond) {
                                        adjusted = adjusted.AddMilliseconds(millisecond - current.Millisecond);
                                    }
                                    // If any Add call leaves DateTime's range, the empty catch
                                    // below discards the whole adjustment and the timestamp keeps
                                    // its old value.
                                    date.timestamp = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                // A null or null-valued result means no error occurred, including the no-argument
                // and not-valid cases, so the date's Unix milliseconds are pushed as the call's
                // value.
                if (evaluator.IsNullValue(result)) {
                    return evaluator.PushNumber(date.ToUnixMilliseconds());
                }
                return result;
            }

            /// <summary>
            /// Sets only the millisecond field and returns the resulting Unix milliseconds, or the
            /// argument error; extra arguments are ignored.
            /// </summary>
            private Expression2 SetMillisecond(Evaluator2 evaluator, ref CallArgs args) {
                DateValue date = args.GetTarget() as DateValue;
                if (date == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042827), ManifestStrings.ResolveString(-42048108));
                }
                Expression2 result = null;
                if (args.GetArgumentCount() > 0U) {
                    bool valid = false;
                    int millisecond = 0;
                    Expression2 argument;
                    result = (args.GetArgument(evaluator, 0U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out millisecond));
                    if (valid) {
                        DateTime current = date.timestamp;
                        // An equal millisecond leaves the timestamp unchanged.
                        if (millisecond != current.Millisecond) {
                            long delta;
                            try {
                                // The delta is the difference between a DateTime that differs only
                                // in its millisecond and the current value. A millisecond outside
                                // 0–999 makes the constructor throw.
                                delta = new DateTime(current.Year, current.Month, current.Day, current.Hour, current.Minute, current.Second, millisecond, DateTimeKind.Local).Subtract(current).Ticks;
                                if (delta > 0L) {
                                    delta += 9999L;
                                }
                                // The same rounding as the multi-field setter: positive tick
                                // deltas round up to the next millisecond, negative ones truncate
                                // toward zero.
                                delta /= 10000L;
                            }
                            catch {
                                // For a rejected millisecond the raw difference is used instead:
                                // current 200 with 1500 requested gives +1300 ms, carrying into
                                // the seconds.
                                delta = millisecond - current.Millisecond;
                            }
                            // Adding can still overflow DateTime's range; the exception is
                            // swallowed and the old timestamp kept.
                            try {
                                date.timestamp = date.timestamp.AddMilliseconds(delta);
                            }
                            catch {
                            }
                        }
                    }
                }
                if (evaluator.IsNullValue(result)) {
                    return evaluator.PushNumber(date.ToUnixMilliseconds());
                }
                return result;
            }

            /// <summary>
            /// Sets minute and, optionally, second and millisecond, keeping the hour. It follows
            /// the same read-in-order, fill-from-current and delta-then-fallback steps as the hour
            /// setter.
            /// </summary>
            private Expression2 SetMinuteSecondMillisecond(Evaluator2 evaluator, ref CallArgs args) {
                DateValue date = args.GetTarget() as DateValue;
                if (date == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042827), ManifestStrings.ResolveString(-42048003));
                }
                Expression2 result = null;
                if (args.GetArgumentCount() > 0U) {
                    bool valid = false;
                    int minute = 0;
                    int second = 0;
                    int millisecond = 0;
                    Expression2 argument;
                    // The first argument supplies the minute; a fetch error or a failed conversion
                    // stops further reads through the valid flag.
                    result = (args.GetArgument(evaluator, 0U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out minute));
                    if (valid && args.GetArgumentCount() > 1U) {
                        valid = false;
                        result = (args.GetArgument(evaluator, 1U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out second));
                    }
                    if (valid && args.GetArgumentCount() > 2U) {
                        valid = false;
                        result = (args.GetArgument(evaluator, 2U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out millisecond));
                    }
                    if (valid) {
                        DateTime current = date.timestamp;
                        if (args.GetArgumentCount() <= 1U) {
                            second = current.Second;
                        }
                        if (args.GetArgumentCount() <= 2U) {
                            millisecond = current.Millisecond;
                        }
                        // Skips the update when minute, second and millisecond all match the
                        // current timestamp.
                        if (minute != current.Minute || second != current.Second || millisecond != current.Millisecond) {
                            try {
                                // The hour is taken from the current value, so only the lower
                                // fields differ between the two DateTimes.
                                long ticks = new DateTime(current.Year, current.Month, current.Day, current.Hour, minute, second, millisecond, DateTimeKind.Local).Subtract(current).Ticks;
                                if (ticks > 0L) {
                                    ticks += 9999L;
                                }
                                date.timestamp = date.timestamp.AddMilliseconds(ticks / 10000L);
                            } catch {
                                // Fallback when the constructor rejects a component: minutes,
                                // seconds and milliseconds are added one by one, so out-of-range
                                // inputs carry into higher fields.
                                DateTime adjusted = date.timestamp;
                                try {
                                    if (minute != current.Minute) {
                                        adjusted = adjusted.AddMinutes(minute - current.Minute);
                                    }
                                    if (second != current.Second) {
                                        adjusted = adjusted.AddSeconds(second - current.Second);
                                    }
                                    if (millisecond != current.Millisecond) {
                                        adjusted = adjusted.AddMilliseconds(millisecond - current.Millisecond);
                                    }
                                    date.timestamp = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                if (evaluator.IsNullValue(result)) {
                    return evaluator.PushNumber(date.ToUnixMilliseconds());
                }
                return result;
            }

            /// <summary>
            /// Sets the month and optionally the day, keeping the time of day, and returns the
            /// resulting Unix milliseconds or the argument error.
            /// </summary>
            private Expression2 SetMonthDay(Evaluator2 evaluator, ref CallArgs args) {
                DateValue date = args.GetTarget() as DateValue;
                if (date == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042827), ManifestStrings.ResolveString(-42048063));
                }
                Expression2 result = null;
                if (args.GetArgumentCount() > 0U) {
                    bool valid = false;
                    int month = 0;
                    int day = 0;
                    Expression2 argument;
                    result = (args.GetArgument(evaluator, 0U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out month));
                    if (valid && args.GetArgumentCount() > 1U) {
                        valid = false;
                        result = (args.GetArgument(evaluator, 1U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out day));
                    }
                    if (valid) {
                        DateTime current = date.timestamp;
                        // The month argument counts from zero while DateTime counts from one, so 0
                        // means January and 11 means December.
                        month++;
                        // With only a month given, the current day of the month is kept.
                        if (args.GetArgumentCount() <= 1U) {
                            day = current.Day;
                        }
                        if (month != current.Month || day != current.Day) {
                            try {
                                // The target is built at midnight, so the tick delta also contains
                                // the negative of the current time of day.
                                long ticks = new DateTime(current.Year, month, day, 0, 0, 0, DateTimeKind.Local).Subtract(current).Ticks;
                                if (ticks > 0L) {
                                    // Rounding positive deltas up to whole days restores the time
                                    // of day. From March 5 14:00 to April 5 00:00 is 30 days 10
                                    // hours, which rounds to 31 days and lands on April 5 14:00. A
                                    // negative delta such as February 5 (minus 28 days 14 hours)
                                    // truncates to -28 days and keeps 14:00.
                                    ticks += 863999999999L;
                                }
                                // 864,000,000,000 ticks make one day, so this division yields a
                                // whole day count for AddDays.
                                date.timestamp = date.timestamp.AddDays(ticks / 864000000000L);
                            } catch {
                                // Fallback for dates the constructor rejects, such as day 31 in a
                                // 30-day month. The month difference is applied first, then the
                                // day difference, letting the day overflow into the next month.
                                DateTime adjusted = date.timestamp;
                                try {
                                    if (month != current.Month) {
                                        // AddMonths clamps to the last day of a shorter month, and
                                        // the following AddDays then works from that clamped day.
                                        adjusted = adjusted.AddMonths(month - current.Month);
                                    }
                                    if (day != current.Day) {
                                        adjusted = adjusted.AddDays(day - current.Day);
                                    }
                                    date.timestamp = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                if (evaluator.IsNullValue(result)) {
                    return evaluator.PushNumber(date.ToUnixMilliseconds());
                }
                return result;
            }

            /// <summary>
            /// Sets the second and optionally the millisecond, returning the resulting Unix
            /// milliseconds or the argument error.
            /// </summary>
            private Expression2 SetSecondMillisecond(Evaluator2 evaluator, ref CallArgs args) {
                DateValue date = args.GetTarget() as DateValue;
                if (date == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042827), ManifestStrings.ResolveString(-42048041));
                }
                Expression2 result = null;
                if (args.GetArgumentCount() > 0U) {
                    bool valid = false;
                    int second = 0;
                    int millisecond = 0;
                    Expression2 argument;
                    result = (args.GetArgument(evaluator, 0U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out second));
                    if (valid && args.GetArgumentCount() > 1U) {
                        valid = false;
                        result = (args.GetArgument(evaluator, 1U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out millisecond));
                    }
                    if (valid) {
                        // This setter compares against the timestamp converted to local time, but
                        // the delta is still added to the stored timestamp itself.
                        DateTime local = date.timestamp.ToLocalTime();
                        if (args.GetArgumentCount() <= 1U) {
                            millisecond = local.Millisecond;
                        }
                        if (second != local.Second || millisecond != local.Millisecond) {
                            try {
                                // Builds the local-time target in the same minute and measures its
                                // tick difference from the local value, using the same millisecond
                                // rounding as the other setters.
                                long ticks = new DateTime(local.Year, local.Month, local.Day, local.Hour, local.Minute, second, millisecond, DateTimeKind.Local).Subtract(local).Ticks;
                                if (ticks > 0L) {
                                    ticks += 9999L;
                                }
                                date.timestamp = date.timestamp.AddMilliseconds(ticks / 10000L);
                            } catch {
                                // Fallback when the second or millisecond is out of range: the
                                // differences are added to the stored timestamp, so seconds beyond
                                // 59 carry into minutes.
                                DateTime adjusted = date.timestamp;
                                try {
                                    if (second != local.Second) {
                                        adjusted = adjusted.AddSeconds(second - local.Second);
                                    }
                                    if (millisecond != local.Millisecond) {
                                        adjusted = adjusted.AddMilliseconds(millisecond - local.Millisecond);
                                    }
                                    date.timestamp = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                if (evaluator.IsNullValue(result)) {
                    return evaluator.PushNumber(date.ToUnixMilliseconds());
                }
                return result;
            }

            /// <summary>
            /// Sets the year, keeping month, day and time, and returns the resulting Unix
            /// milliseconds or the argument error.
            /// </summary>
            private Expression2 SetYear(Evaluator2 evaluator, ref CallArgs args) {
                DateValue date = args.GetTarget() as DateValue;
                if (date == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042827), ManifestStrings.ResolveString(-42042821));
                }
                Expression2 result = null;
                if (args.GetArgumentCount() > 0U) {
                    bool valid = false;
                    int year = 0;
                    Expression2 argument;
                    result = (args.GetArgument(evaluator, 0U, out argument) ?? argument.ToFlagAndCount(evaluator, out valid, out year));
                    if (valid) {
                        // Years 0 through 99 are treated as two-digit years: 95 becomes 1995 and 0
                        // becomes 1900, while 100 and negative values are used as given.
                        if (year >= 0 && year < 100) {
                            year += 1900;
                        }
                        // The current year is read from the local-time view of the timestamp, and
                        // the difference is applied with AddYears.
                        DateTime local = date.timestamp.ToLocalTime();
                        if (year != local.Year) {
                            try {
                                // AddYears moves February 29 to February 28 in a non-leap year. A
                                // result outside DateTime's range throws and is swallowed, leaving
                                // the timestamp unchanged.
                                date.timestamp = date.timestamp.AddYears(year - local.Year);
                            }
                            catch {
                            }
                        }
                    }
                }
                if (evaluator.IsNullValue(result)) {
                    return evaluator.PushNumber(date.ToUnixMilliseconds());
                }
                return result;
            }
        }
    }

    /// <summary>
    /// A callable whose call checks whether its first argument is an instance via HasInstance. It
    /// returns that object when the check succeeds and an empty value otherwise.
    /// </summary>
    internal abstract class ExpressionBase : FunctionObject {
        /// <summary>
        /// Links the function and its prototype both ways: the prototype is stored on this object
        /// under one resolved name with flags 7, and this object is added to the prototype under
        /// another with flags 1.
        /// </summary>
        protected ExpressionBase(Realm realm, FunctionObject parent, ScriptObject prototype, int argumentCount) : base(realm, parent, null, argumentCount) {
            this.SetMember(ManifestStrings.ResolveString(-42047657), prototype, (ScriptObject.PropertyFlags)7);
            prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, (ScriptObject.PropertyFlags)1);
        }

        /// <summary>
        /// Reports zero required arguments; Invoke handles a missing argument itself.
        /// </summary>
        public override int RequiredArgumentCount() {
            return 0;
        }

        /// <summary>
        /// Every failure path maps to an empty value rather than an error object, so scripts see
        /// "no match" for missing, non-object or non-instance arguments.
        /// </summary>
        public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args) {
            Expression2 argument;
            // A call with no arguments is answered with an empty value without fetching anything.
            if (args.GetArgumentCount() <= 0U) {
                return evaluator.PushEmpty();
            }
            // A fetch error is passed through NullToEmpty, which turns a null-valued error into
            // the empty value.
            Expression2 error = args.GetArgument(evaluator, 0U, out argument);
            if (error != null) {
                return evaluator.NullToEmpty(error);
            }
            // Non-object values such as numbers or strings can never be instances, so they
            // short-circuit to empty.
            ScriptObject target = argument as ScriptObject;
            if (target == null) {
                return evaluator.PushEmpty();
            }
            bool found;
            // HasInstance may itself fail; its error goes through the same NullToEmpty mapping as
            // a fetch error.
            error = this.HasInstance(evaluator, target, out found);
            if (error != null) {
                return evaluator.NullToEmpty(error);
            }
            if (!found) {
                return evaluator.PushEmpty();
            }
            // On a positive check the argument object itself is returned, pushed through
            // PushOrNull.
            return evaluator.PushOrNull(target);
        }
    }

    /// <summary>
    /// A read-only view of call arguments. It is backed by a plain array, an array object, or both,
    /// and skips the first offset entries.
    /// </summary>
    internal sealed class ArgumentList {
        /// <summary>
        /// Fast path for arguments; when set, indexes below its length are served straight from it.
        /// </summary>
        private Expression2[] elements;

        /// <summary>
        /// Array object consulted for indexes past the plain array, or for all of them when no
        /// array is given; when set, its length defines Count.
        /// </summary>
        private ArrayObject2 range;

        /// <summary>
        /// Number of leading entries to skip; every index passed to GetArgument is shifted by it.
        /// </summary>
        private uint offset;

        public ArgumentList(Expression2[] elements, uint offset) {
            this.elements = elements;
            this.offset = offset;
        }

        public ArgumentList(ArrayObject2 range, uint offset) {
            this.range = range;
            this.offset = offset;
        }

        public ArgumentList(Expression2[] elements, ArrayObject2 range, uint offset) {
            this.elements = elements;
            this.range = range;
            this.offset = offset;
        }

        /// <summary>
        /// The backing length comes from the array object when one exists, otherwise from the plain
        /// array, so at least one of them must be non-null.
        /// </summary>
        public uint Count() {
            // Length 5 with offset 2 yields 3 arguments; an offset of 7 on the same length yields
            // 0 instead of wrapping the unsigned subtraction.
            uint length = ((this.range == null) ? ((uint)this.elements.Length) : this.range.Length);
            if (length > this.offset) {
                return length - this.offset;
            }
            return 0U;
        }

        /// <summary>
        /// Returns null on success with the value in the out parameter, or an error from the array
        /// object lookup.
        /// </summary>
        public Expression2 GetArgument(Evaluator2 evaluator, uint index, out Expression2 value) {
            index += this.offset;
            // Plain-array hits never fail, and a null slot is reported as Undefined. An index past
            // the array, or a null array, falls through to the array object, which must then
            // exist.
            if (this.elements != null && index < this.elements.Length) {
                value = (this.elements[(int)index] ?? Undefined.Instance);
                return null;
            }
            ScriptObject owner;
            // Array object elements are fetched by property name, so the index is formatted with
            // the invariant culture to avoid culture-specific digits.
            return this.range.GetValue(evaluator, this.range, index.ToString(NumberFormatInfo.InvariantInfo), out value, out owner);
        }

        internal Expression2[] GetElements() {
            return this.elements;
        }

        internal ArrayObject2 GetRange() {
            return this.range;
        }

        internal uint GetOffset() {
            return this.offset;
        }

        internal void SetOffset(uint value) {
            this.offset = value;
        }
    }

    /// <summary>
    /// A script object whose factory builds a ReferenceNode carrying extended built-in properties.
    /// The public constructor builds one from a ConversionContext.
    /// </summary>
    internal class Reference : ScriptObject {
        protected Reference(Realm realm, ScriptObject prototype, FunctionObject function) : base(realm, prototype, function) {
        }

        /// <summary>
        /// Takes its realm from context.CreateContext() and its prototype and function from two
        /// fields of the context.
        /// </summary>
        public Reference(ConversionContext context) : base(context.CreateContext(), context.statisticsOps, context.hlookupFunction) {
        }

        /// <summary>
        /// The argument order differs from the protected constructor: function comes before
        /// prototype here and is passed on to the node.
        /// </summary>
        public static Reference Create(Realm realm, FunctionObject function, ScriptObject prototype) {
            return new Reference.ReferenceNode(realm, function, prototype);
        }

        internal sealed class ReferenceNode : Reference {
            /// <summary>
            /// The node is created with a null function; the supplied function is used only to
            /// define the extended properties on this new object.
            /// </summary>
            public ReferenceNode(Realm realm, FunctionObject function, ScriptObject prototype) : base(realm, prototype, null) {
                BuiltinPropertyTables.DefineExtendedProperties(realm, function, this);
            }
        }
    }

    internal abstract partial class SelfBoundBase<T> : ScriptObject where T : SelfBoundBase<T> {
        /// <summary>
        /// The type parameter must be the deriving type itself, so CopyFrom receives a value of the
        /// exact concrete subclass.
        /// </summary>
        protected SelfBoundBase(Realm realm, ScriptObject prototype, FunctionObject function) : base(realm, prototype, function) {
        }

        /// <summary>
        /// Each subclass copies state from another instance of its own type.
        /// </summary>
        protected abstract void CopyFrom(T value);
    }

    /// <summary>
    /// Base for primitive script values. Each subclass supplies every text, number and integer view
    /// of itself, and the Try methods report whether an int or an index form exists.
    /// </summary>
    internal abstract class PrimitiveValue : Expression2 {
        protected PrimitiveValue() {
        }

        public abstract string GetText(ConversionContext context);

        public abstract double GetNumber(ConversionContext context);

        public abstract uint GetUnsignedValue();

        public abstract ushort GetShortValue();

        public abstract int GetInteger();

        public abstract bool TryGetInt32(out int value);

        public abstract bool TryGetIndex(out int index);
    }

    internal partial class RectValue : ScriptObject {
        /// <summary>
        /// Left edge; x and y are the corner that every edge and size calculation below starts
        /// from.
        /// </summary>
        private double x;

        private double y;

        /// <summary>
        /// Width and height may be zero, negative or NaN; the Contains and intersection helpers
        /// treat any non-positive size as empty.
        /// </summary>
        private double width;

        private double height;

        /// <summary>
        /// Used for the prototype object, whose four fields start at zero.
        /// </summary>
        protected RectValue(Realm realm, ScriptObject prototype, FunctionObject function) : base(realm, prototype, function) {
        }

        /// <summary>
        /// Builds a rectangle value in a fresh realm from the context, with the given coordinates
        /// stored exactly as passed and not normalised.
        /// </summary>
        public RectValue(ConversionContext context, double x, double y, double width, double height) : base(context.CreateContext(), context.errorOps, context.sumIfFunction) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Returns a RectOperations prototype that carries the script-visible accessors and methods
        /// for rectangles.
        /// </summary>
        public static RectValue Create(Realm realm, FunctionObject function, ScriptObject prototype) {
            return new RectValue.RectOperations(realm, function, prototype);
        }

        /// <summary>
        /// Half-open test: the left and top edges are inside, the right and bottom edges are not.
        /// For (0,0,10,10), the point (0,0) is inside but (10,5) is not. A non-positive size, or
        /// NaN in any operand, makes every comparison fail.
        /// </summary>
        private bool Contains(double px, double py) {
            return this.width > 0.0 && px >= this.x && px < this.x + this.width && this.height > 0.0 && py >= this.y && py < this.y + this.height;
        }

        /// <summary>
        /// Inclusive test for a whole rectangle: the other rectangle may touch this one's far
        /// edges, so (0,0,10,10) contains (5,5,5,5).
        /// </summary>
        private bool Contains(double left, double top, double w, double h) {
            if (this.width > 0.0) {
                if (!(w > 0.0) || !(left >= this.x) || !(left + w <= this.x + this.width)) {
                    return false;
                }
                if (this.height > 0.0) {
                    return h > 0.0 && top >= this.y && top + h <= this.y + this.height;
                }
                // A rectangle with positive width but non-positive height contains only another
                // flat rectangle on the same top line.
                return !(h > 0.0) && top == this.y;
            }
            // With non-positive width, only another rectangle of non-positive width at the same
            // left edge is accepted; only the horizontal test decides here.
            return !(w > 0.0) && left == this.x;
        }

        /// <summary>
        /// One-axis overlap test that counts touching ends: [0,10] and [10,15] intersect, but any
        /// zero or negative length never does.
        /// </summary>
        private static bool Intersects(double start1, double length1, double start2, double length2) {
            return length1 > 0.0 && length2 > 0.0 && start1 <= start2 + length2 && start2 <= start1 + length1;
        }

        /// <summary>
        /// Computes the overlap of two spans on one axis and writes it through the ref outputs,
        /// which are left untouched when it returns false. Unlike Intersects, spans that only touch
        /// do not overlap here.
        /// </summary>
        private static bool TryIntersect(double start1, double length1, double start2, double length2, ref double resultStart, ref double resultLength) {
            if (!(length1 > 0.0) || !(length2 > 0.0)) {
                return false;
            }
            double end1 = start1 + length1;
            double end2 = start2 + length2;
            if (start1 >= end2 || start2 >= end1) {
                return false;
            }
            // For spans 0+10 and 4+10: start2 is larger, so the result starts at 4 and, since end2
            // = 14 exceeds end1 = 10, has length 10 − 4 = 6.
            if (start2 > start1) {
                resultStart = start2;
                resultLength = ((end2 > end1) ? (end1 - start2) : length2);
            } else {
                resultStart = start1;
                resultLength = ((end2 < end1) ? (end2 - start1) : length1);
            }
            return true;
        }

        /// <summary>
        /// Smallest span covering both inputs. Lengths are not checked, so empty or negative spans
        /// still take part.
        /// </summary>
        private static void Union(double start1, double length1, double start2, double length2, ref double resultStart, ref double resultLength) {
            double end1 = start1 + length1;
            double end2 = start2 + length2;
            // For spans 5+20 and 0+10 the second starts first: the result starts at 0 and, since
            // end1 = 25 exceeds end2 = 10, has length 25.
            if (start2 < start1) {
                resultStart = start2;
                resultLength = ((end2 < end1) ? (end1 - start2) : length2);
                return;
            }
            resultStart = start1;
            resultLength = ((end2 > end1) ? (end2 - start1) : length1);
        }

        internal sealed partial class RectOperations : RectValue {
            /// <summary>
            /// The prototype is itself a RectValue, created with a null function. Every property it
            /// exposes is bound to this instance's methods, but those methods operate on the call's
            /// target, not on the prototype.
            /// </summary>
            public RectOperations(Realm realm, FunctionObject function, ScriptObject prototype) : base(realm, prototype, null) {
                // Properties are getter/setter pairs registered with flags 3. Left shares the x
                // field with X, and top shares y with Y.
                this.AddMember(ManifestStrings.ResolveString(-42041456), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetX), new FunctionObject.AccessorFunction(this.ApplyX)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42041368), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetY), new FunctionObject.AccessorFunction(this.ApplyY)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042339), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetWidth), new FunctionObject.AccessorFunction(this.ApplyWidth)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042263), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetHeight), new FunctionObject.AccessorFunction(this.ApplyHeight)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042246), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetLeft), new FunctionObject.AccessorFunction(this.ApplyLeft)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042255), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetTop), new FunctionObject.AccessorFunction(this.ApplyTop)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042289), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetRight), new FunctionObject.AccessorFunction(this.ApplyRight)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042277), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetBottom), new FunctionObject.AccessorFunction(this.ApplyBottom)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042284), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetSize), new FunctionObject.AccessorFunction(this.ApplySize)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042205), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetLocation), new FunctionObject.AccessorFunction(this.ApplyLocation)), (ScriptObject.PropertyFlags)3);
                this.AddMember(ManifestStrings.ResolveString(-42042179), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(this.GetMaxCorner), new FunctionObject.AccessorFunction(this.ApplyMaxCorner)), (ScriptObject.PropertyFlags)3);
                // Methods are registered as callables with flags 7, each with the argument count
                // passed as the last value.
                this.AddMember(ManifestStrings.ResolveString(-42047778), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.Describe), 0), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42043354), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.Clone), 0), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042237), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.ContainsPoint), 2), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042222), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.ContainsVector), 1), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042138), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.ContainsRect), 1), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42041346), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.EqualsRect), 1), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042162), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.InflateBy), 2), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042152), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.InflateByVector), 1), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042065), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.GetIntersection), 1), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042062), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.IntersectsWith), 1), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042109), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.IsEmpty), 0), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42041381), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.OffsetBy), 2), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042083), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.OffsetByVector), 1), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42042013), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.SetEmpty), 0), (ScriptObject.PropertyFlags)7);
                this.AddMember(ManifestStrings.ResolveString(-42041998), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(this.GetUnion), 1), (ScriptObject.PropertyFlags)7);
            }

            /// <summary>
            /// Writes a two-component value into two fields at once: each component plus its offset
            /// goes into the matching ref field. A missing or non-Vector2 argument uses Undefined's
            /// numeric value for both components.
            /// </summary>
            private static Expression2 ResolveOffset(Evaluator2 evaluator, ref CallArgs args, ref double first, double firstOffset, ref double second, double secondOffset) {
                Vector2 vector = null;
                if (args.GetArgumentCount() > 0U) {
                    Expression2 argument;
                    Expression2 error = args.GetArgument(evaluator, 0U, out argument);
                    if (error != null) {
                        // A fetch error is returned through NullToUndefined before any field is
                        // written.
                        return evaluator.NullToUndefined(error);
                    }
                    vector = (argument as Vector2);
                }
                // Anything that is not a Vector2, such as a number or a plain object, is treated
                // like a missing argument.
                if (vector == null) {
                    double value = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    first = value + firstOffset;
                    second = value + secondOffset;
                } else {
                    first = vector.X + firstOffset;
                    second = vector.Y + secondOffset;
                }
                // Setters return a pushed null on success.
                return evaluator.PushNull();
            }

            /// <summary>
            /// Every accessor first checks that the receiver is a RectValue and otherwise returns
            /// an error built from three resolved strings, the last naming the property.
            /// </summary>
            private Expression2 GetX(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42041456));
                }
                return evaluator.PushNumber(rect.x);
            }

            /// <summary>
            /// The value is read from the call arguments directly into the x field with no offset.
            /// </summary>
            private Expression2 ApplyX(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42041456));
                }
                return Vector2.ReadWithOffset(evaluator, ref args, ref rect.x, 0.0);
            }

            private Expression2 GetY(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42041368));
                }
                return evaluator.PushNumber(rect.y);
            }

            private Expression2 ApplyY(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42041368));
                }
                return Vector2.ReadWithOffset(evaluator, ref args, ref rect.y, 0.0);
            }

            private Expression2 GetWidth(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042339));
                }
                return evaluator.PushNumber(rect.width);
            }

            private Expression2 ApplyWidth(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042339));
                }
                return Vector2.ReadWithOffset(evaluator, ref args, ref rect.width, 0.0);
            }

            private Expression2 GetHeight(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042263));
                }
                return evaluator.PushNumber(rect.height);
            }

            private Expression2 ApplyHeight(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042263));
                }
                return Vector2.ReadWithOffset(evaluator, ref args, ref rect.height, 0.0);
            }

            private Expression2 GetLeft(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042246));
                }
                return evaluator.PushNumber(rect.x);
            }

            private Expression2 ApplyLeft(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042246));
                }
                return Vector2.ReadWithOffset(evaluator, ref args, ref rect.x, 0.0);
            }

            private Expression2 GetTop(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042255));
                }
                return evaluator.PushNumber(rect.y);
            }

            private Expression2 ApplyTop(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042255));
                }
                return Vector2.ReadWithOffset(evaluator, ref args, ref rect.y, 0.0);
            }

            private Expression2 GetRight(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042289));
                }
                // The right edge is derived, not stored: x 10 and width 20 give 30.
                return evaluator.PushNumber(rect.x + rect.width);
            }

            private Expression2 ApplyRight(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042289));
                }
                // Writes width with offset −x, following the same value-plus-offset rule as
                // ResolveOffset, so setting the right edge to 30 on x 10 stores width 20 and
                // leaves x unchanged.
                return Vector2.ReadWithOffset(evaluator, ref args, ref rect.width, -rect.x);
            }

            private Expression2 GetBottom(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042277));
                }
                return evaluator.PushNumber(rect.y + rect.height);
            }

            private Expression2 ApplyBottom(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042277));
                }
                // Setting the bottom edge stores height as the value minus y, leaving y in place.
                return Vector2.ReadWithOffset(evaluator, ref args, ref rect.height, -rect.y);
            }

            private Expression2 GetSize(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042284));
                }
                // Returns a new Vector2 built from the width and height doubles, so later changes
                // to the rectangle do not show in the returned vector.
                return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(), rect.width, rect.height));
            }

            private Expression2 ApplySize(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042284));
                }
                // Takes width from the vector's X and height from its Y, with no offsets.
                return ResolveOffset(evaluator, ref args, ref rect.width, 0.0, ref rect.height, 0.0);
            }

            private Expression2 GetLocation(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042205));
                }
                return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(), rect.x, rect.y));
            }

            private Expression2 ApplyLocation(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042205));
                }
                // Moves the rectangle by rewriting x and y; width and height stay the same, so the
                // far corner moves with it.
                return ResolveOffset(evaluator, ref args, ref rect.x, 0.0, ref rect.y, 0.0);
            }

            private Expression2 GetMaxCorner(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042179));
                }
                // The far corner is derived as (x + width, y + height).
                return evaluator.PushOrNull(new Vector2(evaluator.GetEnvironment(), rect.x + rect.width, rect.y + rect.height));
            }

            private Expression2 ApplyMaxCorner(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042179));
                }
                // Moving the far corner resizes instead of moving. With x 10, y 5 and vector (30,
                // 40), width becomes 20 and height 35.
                return ResolveOffset(evaluator, ref args, ref rect.width, -rect.x, ref rect.height, -rect.y);
            }

            private Expression2 Describe(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42047778));
                }
                // The text is assembled from resolved literal pieces around the four fields, each
                // formatted by Evaluator2.FormatNumber, in the order x, y, width, height.
                return evaluator.PushString(ManifestStrings.ResolveString(-42042360) + Evaluator2.FormatNumber(rect.x) + ManifestStrings.ResolveString(-42042362) + Evaluator2.FormatNumber(rect.y) + ManifestStrings.ResolveString(-42042025) + Evaluator2.FormatNumber(rect.width) + ManifestStrings.ResolveString(-42041950) + Evaluator2.FormatNumber(rect.height) + ManifestStrings.ResolveString(-42041671));
            }

            private Expression2 Clone(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42043354));
                }
                // The copy is a plain RectValue made with the public constructor in the
                // evaluator's environment, not another RectOperations.
                return evaluator.PushOrNull(new RectValue(evaluator.GetEnvironment(), rect.x, rect.y, rect.width, rect.height));
            }

            /// <summary>
            /// Takes the point as two numeric arguments; missing ones become Undefined's numeric
            /// value. It returns a boolean from the half-open Contains test.
            /// </summary>
            private Expression2 ContainsPoint(Evaluator2 evaluator, ref CallArgs args) {
                RectValue rect = args.GetTarget() as RectValue;
                if (rect == null) {
                    return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042034), ManifestStrings.ResolveString(-42042237));
                }
                uint count = args.GetArgumentCount();
                double pointX;
                double pointY;
                // With no arguments both coordinates get Undefined's numeric value.
                if (count <= 0U) {
                    pointX = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    pointY = pointX;
                } else {
                    pointX = 0.0;
                    Expression2 argument;
                    // A fetch error or a failed number conversion is returned as-is and ends the
                    // call before the second coordinate is read.
                    Expression2 error = args.GetArgument(evaluator, 0U, out argument) ?? argument.ToNumber(evaluator, out pointX);
                    if (!evaluator.IsNullValue(error)) {
                        return error;
                    }
                    // With exactly one argument only the y coordinate falls back to Undefined's
                    // numeric value.
                    if (count <= 1U) {
                        pointY = Undefined.Instance.GetNumber(evaluator.GetEnvironment());
                    } else {
                        pointY = 0.0;
                        error = (args.GetArgument(evaluator, 1U, out argument) ?? argument.ToNumber(evaluator, out pointY));
                        if (!evaluator.IsNullValue(error)) {
                            return error;
                        }
                    }
                }
                // Points on the right or bottom edge report false because the test is half-open;
                // (10,5) in (0,0,10,10) is outside.
                return evaluator.PushBool(rect.Contains(pointX, pointY));
            }
        }
    }
}
