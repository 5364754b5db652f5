internal abstract partial class ScriptValue : ExpressionBase {
    internal partial class DateTimeValue : ScriptValue.JsObject {
        internal sealed partial class DateTimeProperties : ScriptValue.DateTimeValue {
            /// <summary>
            /// Sets only the day of the month on the receiving date object and keeps its year,
            /// month and time of day. The first argument is read as a strict integer. A day outside
            /// the month shifts the date by the difference in days. Whether or not anything
            /// changed, a normal completion returns the stored instant as epoch milliseconds.
            /// </summary>
            private ScriptValue SetDay(EvalContext context, ref ScriptValue.CallArguments args) {
                long delta;
                // The receiver must be a DateTimeValue. Any other receiver, including a missing
                // one, gets a type error before any argument is evaluated.
                ScriptValue.DateTimeValue target = args.GetObject() as ScriptValue.DateTimeValue;
                if(target == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519579), StringTable.Get(1990521986));
                }
                ScriptValue result = null;
                // With no arguments, nothing is converted or changed, and the current epoch
                // milliseconds are still returned.
                if(args.GetArgCount() > 0) {
                    int day;
                    bool ok = false;
                    day = 0;
                    // Invoke returns a non-null value only when evaluating the argument fails, and
                    // the conversion runs only when it did not. result then holds the first
                    // failure or null, and ok is true only when a strict integer came out.
                    result = (args.Invoke(context, 0u, out ScriptValue value) ?? value.TryConvertToIntStrict(context, out ok, out day));
                    if(ok) {
                        System.DateTime current = target.instant;
                        // When the requested day is already the current day, the instant is left
                        // untouched and no DateTime is built.
                        if(day != current.Day) {
                            try {
                                // The target date is built at midnight, so the tick difference
                                // also carries the current time of day. With 864000000000 ticks
                                // per day, adding 863999999999 to a positive difference makes the
                                // integer division round up. A negative difference is truncated
                                // toward zero. Example: from the 10th at 15:00, day 12 gives 1 day
                                // 9 hours, which becomes 2 days. Day 8 gives minus 2 days 15
                                // hours, which becomes minus 2. Both keep 15:00.
                                delta = (new System.DateTime(current.Year, current.Month, day) - current).Ticks;
                                if(delta > 0) {
                                    delta += 863999999999;
                                }
                                delta /= 864000000000;
                            }
                            catch {
                                // The constructor throws when the day does not exist in the
                                // current month, for example 0 or 32. The plain day difference is
                                // used instead, so the date rolls over. From January 10, day 32
                                // adds 22 days and lands on February 1. Day 0 subtracts 10 days
                                // and lands on December 31.
                                delta = day - current.Day;
                            }
                            try {
                                // AddDays throws when the result would leave the DateTime range.
                                // That exception is swallowed, so the instant keeps its old value
                                // and the call still completes normally.
                                target.instant = target.instant.AddDays((double)delta);
                            }
                            catch {
                            }
                        }
                    }
                }
                // A pending failure from argument evaluation or conversion is passed back
                // unchanged. Otherwise the resulting instant is returned as epoch milliseconds.
                if(context.IsNormalCompletion(result)) {
                    return context.ReturnValue(target.ToEpochMilliseconds());
                }
                return result;
            }
            /// <summary>
            /// Sets year and, optionally, month and day on the receiving date while the time of day
            /// is kept. The month argument counts from zero. A missing month or day is taken from
            /// the current instant. It first tries one exact day shift, and falls back to relative
            /// year, month and day steps when the target date cannot be constructed.
            /// </summary>
            private ScriptValue SetDate(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.DateTimeValue target = args.GetObject() as ScriptValue.DateTimeValue;
                if(target == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519579), StringTable.Get(1990522003));
                }
                int month;
                ScriptValue result = null;
                if(args.GetArgCount() > 0) {
                    bool ok = false;
                    int day;
                    int year = 0;
                    month = 0;
                    day = 0;
                    // The first argument is the year and is always required for any change. The
                    // later arguments are evaluated only while every earlier conversion succeeded.
                    result = (args.Invoke(context, 0u, out ScriptValue value) ?? value.TryConvertToIntStrict(context, out ok, out year));
                    // Clearing ok before each later conversion means a failed or abrupt argument
                    // stops the chain and leaves the instant unchanged.
                    if(ok && args.GetArgCount() > 1) {
                        ok = false;
                        result = (args.Invoke(context, 1u, out value) ?? value.TryConvertToIntStrict(context, out ok, out month));
                    }
                    if(ok && args.GetArgCount() > 2) {
                        ok = false;
                        result = (args.Invoke(context, 2u, out value) ?? value.TryConvertToIntStrict(context, out ok, out day));
                    }
                    if(ok) {
                        System.DateTime current = target.instant;
                        // With only a year given, the current month is kept. Otherwise the
                        // zero-based script month is raised by one to match DateTime, so an
                        // argument of 0 means January.
                        if(args.GetArgCount() <= 1) {
                            month = current.Month;
                        }
                        else {
                            month++;
                        }
                        // The day is kept from the current instant unless a third argument was
                        // supplied.
                        if(args.GetArgCount() <= 2) {
                            day = current.Day;
                        }
                        // When year, month and day all match the current date, no work is done.
                        if(year != current.Year || month != current.Month || day != current.Day) {
                            try {
                                // Same whole-day rounding as in SetDay. The midnight target minus
                                // the current instant is rounded up to whole days, so adding it
                                // keeps the time of day.
                                long ticks = (new System.DateTime(year, month, day) - current).Ticks;
                                if(ticks > 0) {
                                    ticks += 863999999999;
                                }
                                target.instant = target.instant.AddDays((double)(ticks / 864000000000));
                            }
                            catch {
                                // Reached when year, month or day is out of range for the
                                // constructor. The changes are applied one after another as
                                // relative offsets from the current values: years, then months,
                                // then days. Example: in March with a month argument of 12, month
                                // becomes 13, and AddMonths(10) gives January of the next year. If
                                // any step leaves the DateTime range, the instant stays unchanged.
                                System.DateTime adjusted = target.instant;
                                try {
                                    if(year != current.Year) {
                                        adjusted = adjusted.AddYears(year - current.Year);
                                    }
                                    if(month != current.Month) {
                                        adjusted = adjusted.AddMonths(month - current.Month);
                                    }
                                    if(day != current.Day) {
                                        adjusted = adjusted.AddDays((double)(day - current.Day));
                                    }
                                    target.instant = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                // Completion follows the same rule as the other setters: failure passed through,
                // otherwise epoch milliseconds.
                if(context.IsNormalCompletion(result)) {
                    return context.ReturnValue(target.ToEpochMilliseconds());
                }
                return result;
            }
            /// <summary>
            /// Sets hour and, optionally, minute, second and millisecond on the receiving date,
            /// keeping the calendar date. Omitted trailing components come from the current
            /// instant. Out-of-range values fall back to relative hour, minute, second and
            /// millisecond offsets, so they roll over into neighbouring units.
            /// </summary>
            private ScriptValue SetTime(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.DateTimeValue target = args.GetObject() as ScriptValue.DateTimeValue;
                if(target == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519579), StringTable.Get(1990522024));
                }
                bool ok;
                ScriptValue result = null;
                if(args.GetArgCount() > 0) {
                    ok = false;
                    int minute, second, millisecond;
                    int hour = 0;
                    minute = 0;
                    second = 0;
                    millisecond = 0;
                    // The hour is required. Each following component is read only when the
                    // previous conversion succeeded, in the order minute, second, millisecond.
                    result = (args.Invoke(context, 0u, out ScriptValue value) ?? value.TryConvertToIntStrict(context, out ok, out hour));
                    if(ok && args.GetArgCount() > 1) {
                        ok = false;
                        result = (args.Invoke(context, 1u, out value) ?? value.TryConvertToIntStrict(context, out ok, out minute));
                    }
                    if(ok && args.GetArgCount() > 2) {
                        ok = false;
                        result = (args.Invoke(context, 2u, out value) ?? value.TryConvertToIntStrict(context, out ok, out second));
                    }
                    if(ok && args.GetArgCount() > 3) {
                        ok = false;
                        result = (args.Invoke(context, 3u, out value) ?? value.TryConvertToIntStrict(context, out ok, out millisecond));
                    }
                    if(ok) {
                        System.DateTime current = target.instant;
                        // Each of these defaults applies only when its argument position was not
                        // supplied. A call with just an hour therefore keeps the current minute,
                        // second and millisecond.
                        if(args.GetArgCount() <= 1) {
                            minute = current.Minute;
                        }
                        if(args.GetArgCount() <= 2) {
                            second = current.Second;
                        }
                        if(args.GetArgCount() <= 3) {
                            millisecond = current.Millisecond;
                        }
                        // Nothing changes when every requested component already matches.
                        if(hour != current.Hour || minute != current.Minute || second != current.Second || millisecond != current.Millisecond) {
                            try {
                                // The built DateTime drops any ticks below a millisecond. The
                                // difference is rounded up to whole milliseconds, 10000 ticks
                                // each, by adding 9999 before dividing when it is positive.
                                // Example: with a 0.4 ms remainder, moving forward by a 2.6 ms gap
                                // becomes 3 ms. The sub-millisecond remainder is kept.
                                long ticks = (new System.DateTime(current.Year, current.Month, current.Day, hour, minute, second, millisecond) - current).Ticks;
                                if(ticks > 0) {
                                    ticks += 9999;
                                }
                                target.instant = target.instant.AddMilliseconds(ticks / 10000);
                            }
                            catch {
                                // The constructor rejects hour 24, minute 60 and similar values.
                                // The differences are then added unit by unit, so minute 90
                                // becomes AddMinutes(90 minus the current minute) and carries into
                                // the next hour. An overflow of the DateTime range leaves the
                                // instant unchanged.
                                System.DateTime adjusted = target.instant;
                                try {
                                    if(hour != current.Hour) {
                                        adjusted = adjusted.AddHours(hour - current.Hour);
                                    }
                                    if(minute != current.Minute) {
                                        adjusted = adjusted.AddMinutes(minute - current.Minute);
                                    }
                                    if(second != current.Second) {
                                        adjusted = adjusted.AddSeconds(second - current.Second);
                                    }
                                    if(millisecond != current.Millisecond) {
                                        adjusted = adjusted.AddMilliseconds(millisecond - current.Millisecond);
                                    }
                                    target.instant = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                if(context.IsNormalCompletion(result)) {
                    return context.ReturnValue(target.ToEpochMilliseconds());
                }
                return result;
            }
            /// <summary>
            /// Sets only the millisecond of the receiving date, keeping everything else. Values
            /// outside 0 to 999 shift the instant by the plain millisecond difference.
            /// </summary>
            private ScriptValue SetMillisecond(EvalContext context, ref ScriptValue.CallArguments args) {
                long delta;
                ScriptValue.DateTimeValue target = args.GetObject() as ScriptValue.DateTimeValue;
                if(target == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519579), StringTable.Get(1990522042));
                }
                ScriptValue result = null;
                if(args.GetArgCount() > 0) {
                    int millisecond;
                    bool ok = false;
                    millisecond = 0;
                    result = (args.Invoke(context, 0u, out ScriptValue value) ?? value.TryConvertToIntStrict(context, out ok, out millisecond));
                    if(ok) {
                        System.DateTime current = target.instant;
                        if(millisecond != current.Millisecond) {
                            try {
                                // Same millisecond rounding as in SetTime: a positive tick gap is
                                // rounded up, a negative one truncated. This preserves any
                                // sub-millisecond ticks already on the instant.
                                delta = (new System.DateTime(current.Year, current.Month, current.Day, current.Hour, current.Minute, current.Second, millisecond) - current).Ticks;
                                if(delta > 0) {
                                    delta += 9999;
                                }
                                delta /= 10000;
                            }
                            catch {
                                // Reached when the millisecond is outside 0 to 999. Example:
                                // current millisecond 200 and argument 1500 adds 1300 ms, carrying
                                // into the next second.
                                delta = millisecond - current.Millisecond;
                            }
                            try {
                                // A result outside the DateTime range throws inside
                                // AddMilliseconds. It is swallowed and the instant is kept.
                                target.instant = target.instant.AddMilliseconds((double)delta);
                            }
                            catch {
                            }
                        }
                    }
                }
                if(context.IsNormalCompletion(result)) {
                    return context.ReturnValue(target.ToEpochMilliseconds());
                }
                return result;
            }
            /// <summary>
            /// Sets minute and, optionally, second and millisecond, keeping the date and hour. It
            /// follows the same steps as SetTime with the hour fixed at its current value.
            /// </summary>
            private ScriptValue SetMinuteSecondMillisecond(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.DateTimeValue target = args.GetObject() as ScriptValue.DateTimeValue;
                if(target == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519579), StringTable.Get(1990522067));
                }
                ScriptValue result = null;
                if(args.GetArgCount() > 0) {
                    bool ok = false;
                    int second, millisecond;
                    int minute = 0;
                    second = 0;
                    millisecond = 0;
                    // The minute is required. Second and millisecond are read only while the
                    // earlier conversions succeeded.
                    result = (args.Invoke(context, 0u, out ScriptValue value) ?? value.TryConvertToIntStrict(context, out ok, out minute));
                    if(ok && args.GetArgCount() > 1) {
                        ok = false;
                        result = (args.Invoke(context, 1u, out value) ?? value.TryConvertToIntStrict(context, out ok, out second));
                    }
                    if(ok && args.GetArgCount() > 2) {
                        ok = false;
                        result = (args.Invoke(context, 2u, out value) ?? value.TryConvertToIntStrict(context, out ok, out millisecond));
                    }
                    if(ok) {
                        System.DateTime current = target.instant;
                        if(args.GetArgCount() <= 1) {
                            second = current.Second;
                        }
                        if(args.GetArgCount() <= 2) {
                            millisecond = current.Millisecond;
                        }
                        if(minute != current.Minute || second != current.Second || millisecond != current.Millisecond) {
                            try {
                                // An exact target on the same date and hour is built. The
                                // millisecond-rounded difference is added so sub-millisecond ticks
                                // survive.
                                long ticks = (new System.DateTime(current.Year, current.Month, current.Day, current.Hour, minute, second, millisecond) - current).Ticks;
                                if(ticks > 0) {
                                    ticks += 9999;
                                }
                                target.instant = target.instant.AddMilliseconds(ticks / 10000);
                            }
                            catch {
                                // Out-of-range minute, second or millisecond values are applied as
                                // relative offsets in that order. Example: second 75 at current
                                // second 10 adds 65 seconds.
                                System.DateTime adjusted = target.instant;
                                try {
                                    if(minute != current.Minute) {
                                        adjusted = adjusted.AddMinutes(minute - current.Minute);
                                    }
                                    if(second != current.Second) {
                                        adjusted = adjusted.AddSeconds(second - current.Second);
                                    }
                                    if(millisecond != current.Millisecond) {
                                        adjusted = adjusted.AddMilliseconds(millisecond - current.Millisecond);
                                    }
                                    target.instant = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                if(context.IsNormalCompletion(result)) {
                    return context.ReturnValue(target.ToEpochMilliseconds());
                }
                return result;
            }
            /// <summary>
            /// Sets the month (zero-based) and, optionally, the day on the receiving date, keeping
            /// year and time of day. An invalid month and day combination falls back to relative
            /// month and day offsets.
            /// </summary>
            private ScriptValue SetMonthDay(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.DateTimeValue target = args.GetObject() as ScriptValue.DateTimeValue;
                if(target == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519579), StringTable.Get(1990522095));
                }
                int month, day;
                ScriptValue result = null;
                if(args.GetArgCount() > 0) {
                    long ticks;
                    bool ok = false;
                    month = 0;
                    day = 0;
                    result = (args.Invoke(context, 0u, out ScriptValue value) ?? value.TryConvertToIntStrict(context, out ok, out month));
                    if(ok && args.GetArgCount() > 1) {
                        ok = false;
                        result = (args.Invoke(context, 1u, out value) ?? value.TryConvertToIntStrict(context, out ok, out day));
                    }
                    if(ok) {
                        System.DateTime current = target.instant;
                        // The month is raised by one in every case, because only this argument is
                        // required. A script value of 11 becomes December, 12.
                        month++;
                        if(args.GetArgCount() <= 1) {
                            day = current.Day;
                        }
                        if(month != current.Month || day != current.Day) {
                            try {
                                // The target is midnight of the requested month and day in the
                                // current year. The difference is rounded up to whole days, as in
                                // SetDay, so the time of day is kept.
                                ticks = (new System.DateTime(current.Year, month, day) - current).Ticks;
                                if(ticks > 0) {
                                    ticks += 863999999999;
                                }
                                target.instant = target.instant.AddDays((double)(ticks / 864000000000));
                            }
                            catch {
                                // Reached for month 13, or day 31 in a 30-day month, and similar
                                // cases. The month offset is applied first and then the day
                                // difference. Example: from April 10, asking for April 31 adds 21
                                // days and lands on May 1.
                                System.DateTime adjusted = target.instant;
                                try {
                                    if(month != current.Month) {
                                        adjusted = adjusted.AddMonths(month - current.Month);
                                    }
                                    if(day != current.Day) {
                                        adjusted = adjusted.AddDays((double)(day - current.Day));
                                    }
                                    target.instant = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                if(context.IsNormalCompletion(result)) {
                    return context.ReturnValue(target.ToEpochMilliseconds());
                }
                return result;
            }
            /// <summary>
            /// Sets the second and, optionally, the millisecond. Unlike the other setters here, the
            /// current components are read from the local-time view of the stored instant, while
            /// the change is still added to the stored instant itself.
            /// </summary>
            private ScriptValue SetSecondMillisecond(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.DateTimeValue target = args.GetObject() as ScriptValue.DateTimeValue;
                if(target == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519579), StringTable.Get(1990522105));
                }
                int millisecond;
                ScriptValue result = null;
                if(args.GetArgCount() > 0) {
                    int second;
                    long ticks;
                    bool ok = false;
                    second = 0;
                    millisecond = 0;
                    result = (args.Invoke(context, 0u, out ScriptValue value) ?? value.TryConvertToIntStrict(context, out ok, out second));
                    if(ok && args.GetArgCount() > 1) {
                        ok = false;
                        result = (args.Invoke(context, 1u, out value) ?? value.TryConvertToIntStrict(context, out ok, out millisecond));
                    }
                    if(ok) {
                        // ToLocalTime converts according to the instant's Kind. Second and
                        // millisecond comparisons and the tick difference below are all measured
                        // against this converted value.
                        System.DateTime current = target.instant.ToLocalTime();
                        if(args.GetArgCount() <= 1) {
                            millisecond = current.Millisecond;
                        }
                        if(second != current.Second || millisecond != current.Millisecond) {
                            try {
                                // The target shares the local date, hour and minute. The gap is
                                // rounded up to whole milliseconds before it is added to the
                                // stored instant.
                                ticks = (new System.DateTime(current.Year, current.Month, current.Day, current.Hour, current.Minute, second, millisecond) - current).Ticks;
                                if(ticks > 0) {
                                    ticks += 9999;
                                }
                                target.instant = target.instant.AddMilliseconds(ticks / 10000);
                            }
                            catch {
                                // Out-of-range second or millisecond values are added as relative
                                // offsets from the local components. Example: second 61 at local
                                // second 5 adds 56 seconds.
                                System.DateTime adjusted = target.instant;
                                try {
                                    if(second != current.Second) {
                                        adjusted = adjusted.AddSeconds(second - current.Second);
                                    }
                                    if(millisecond != current.Millisecond) {
                                        adjusted = adjusted.AddMilliseconds(millisecond - current.Millisecond);
                                    }
                                    target.instant = adjusted;
                                }
                                catch {
                                }
                            }
                        }
                    }
                }
                if(context.IsNormalCompletion(result)) {
                    return context.ReturnValue(target.ToEpochMilliseconds());
                }
                return result;
            }
            /// <summary>
            /// Sets the year of the receiving date by adding the difference between the requested
            /// year and the current local year. It keeps month, day and time where the calendar
            /// allows.
            /// </summary>
            private ScriptValue SetYear(EvalContext context, ref ScriptValue.CallArguments args) {
                int year;
                ScriptValue.DateTimeValue target = args.GetObject() as ScriptValue.DateTimeValue;
                if(target == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519579), StringTable.Get(1990519573));
                }
                ScriptValue result = null;
                if(args.GetArgCount() > 0) {
                    bool ok = false;
                    year = 0;
                    result = (args.Invoke(context, 0u, out ScriptValue value) ?? value.TryConvertToIntStrict(context, out ok, out year));
                    if(ok) {
                        // Years 0 through 99 are treated as two-digit years in the 1900s, so 95
                        // becomes 1995. Negative values and values of 100 or more are used as
                        // given.
                        if(year >= 0 && year < 100) {
                            year += 1900;
                        }
                        // The comparison uses the local-time year, and the resulting offset is
                        // applied to the stored instant.
                        System.DateTime current = target.instant.ToLocalTime();
                        if(year != current.Year) {
                            try {
                                // AddYears keeps month and day. From February 29 into a non-leap
                                // year it clamps to February 28. A result outside the DateTime
                                // range throws, is swallowed, and leaves the instant unchanged.
                                target.instant = target.instant.AddYears(year - current.Year);
                            }
                            catch {
                            }
                        }
                    }
                }
                if(context.IsNormalCompletion(result)) {
                    return context.ReturnValue(target.ToEpochMilliseconds());
                }
                return result;
            }
        }
    }
    /// <summary>
    /// A string-based script value that carries two texts. Each text is also exposed to scripts as
    /// a constant string member, and both are combined in its text form.
    /// </summary>
    internal abstract class NamedValue : ScriptValue.StringValue {
        private string firstText;
        private string secondText;
        public NamedValue(ScriptValue.Builder builder, string first, string second) : base(builder) {
            firstText = first;
            secondText = second;
            // Both members are defined as constants when the object is built, so scripts can read
            // them but the object has no way to change them.
            DefineMember(StringTable.Get(1990517346), new ScriptValue.StringLiteral(first), ScriptValue.JsObject.BindingKind.Constant);
            DefineMember(StringTable.Get(1990514732), new ScriptValue.StringLiteral(second), ScriptValue.JsObject.BindingKind.Constant);
        }
        public override string ToString() {
            // The format string receives the second text as argument 0 and the first text as
            // argument 1.
            return string.Format(StringTable.Get(1990516550), secondText, firstText);
        }
    }
    /// <summary>
    /// The script null value. It is a single shared instance, since the constructor is private.
    /// Every numeric view of it is zero, it is falsy, and it has no object form.
    /// </summary>
    internal sealed class NullValue : ScriptValue.ConstantExpression {
        private NullValue() {
        }
        /// <summary>
        /// All null references in script values point at this one object, so it can be compared by
        /// reference.
        /// </summary>
        public static readonly NullValue Instance = new NullValue();
        public override string ToString() {
            return StringTable.Get(1990516750);
        }
        public override ValueKind GetValueKind() {
            return ValueKind.Null;
        }
        public override ScriptValue.StringLiteral ToStringLiteral() {
            return new ScriptValue.StringLiteral(StringTable.Get(1990516750));
        }
        /// <summary>
        /// Null always counts as false in conditions.
        /// </summary>
        public override bool IsTruthy() {
            return false;
        }
        public override string AsString(ScriptValue.Builder builder) {
            return StringTable.Get(1990516750);
        }
        public override double AsDouble(ScriptValue.Builder builder) {
            return 0;
        }
        public override uint AsUInt32() {
            return 0;
        }
        public override ushort AsUInt16() {
            return 0;
        }
        public override int AsInt32() {
            return 0;
        }
        /// <summary>
        /// Integer conversions of null succeed with 0 instead of reporting failure. A date setter
        /// given null therefore uses 0 for that component.
        /// </summary>
        public override bool TryConvertToInt(out int result) {
            result = 0;
            return true;
        }
        public override bool TryConvertToIntStrict(out int result) {
            result = 0;
            return true;
        }
        /// <summary>
        /// In the context-based overloads, a null return means no failure, and the converted value
        /// goes out through the out parameter.
        /// </summary>
        public override ScriptValue AsString(EvalContext context, out string result) {
            result = StringTable.Get(1990516750);
            return null;
        }
        public override ScriptValue AsDouble(EvalContext context, out double result) {
            result = 0;
            return null;
        }
        public override ScriptValue AsInt32(EvalContext context, out int result) {
            result = 0;
            return null;
        }
        public override ScriptValue TryConvertToInt(EvalContext context, out bool ok, out int result) {
            result = 0;
            ok = true;
            return null;
        }
        public override ScriptValue TryConvertToIntStrict(EvalContext context, out bool ok, out int result) {
            result = 0;
            ok = true;
            return null;
        }
        /// <summary>
        /// Null has no object form. result is set to null and an error value built by the builder
        /// is returned instead.
        /// </summary>
        public override ScriptValue ToValueObject(ScriptValue.Builder builder, out ScriptValue.JsObject result) {
            result = null;
            return builder.CreateError(null, StringTable.Get(1990517820));
        }
    }
    /// <summary>
    /// A script object that stands in for a host descriptor. It also holds static helpers that read
    /// one call argument into a host field, a blend-mode enum converter, and Wrap, which picks the
    /// script class used for a descriptor.
    /// </summary>
    internal class ObjectWrapper : ScriptValue.JsObject {
        /// <summary>
        /// The host descriptor behind this script object. It may be null for objects built without
        /// one. Assign copies this reference into clones.
        /// </summary>
        public IDescriptor Target;
        /// <summary>
        /// Used by subclasses that supply their own realm, prototype and constructor, such as
        /// AssignmentNode with a null constructor.
        /// </summary>
        protected ObjectWrapper(ScriptValue.Realm realm, ScriptValue.JsObject prototype, ScriptValue.NativeFunction constructor) : base(realm, prototype, constructor) {
        }
        /// <summary>
        /// Plain wrappers use the builder's shared wrapper prototype and constructor.
        /// </summary>
        public ObjectWrapper(ScriptValue.Builder builder) : base(builder.GetRealm(), builder.WrapperPrototype, builder.WrapperConstructor) {
        }
        /// <summary>
        /// Reads the first argument as a double into result. A failing argument or conversion is
        /// passed to context.Fail and result is left unchanged. On success the value is stored and
        /// the call completes with undefined.
        /// </summary>
        internal static ScriptValue ReadDouble(EvalContext context, ref ScriptValue.CallArguments args, ref double result) {
            if(args.GetArgCount() <= 0) {
                // With no argument, result takes the double form of the shared ValueConstants
                // instance.
                result = ScriptValue.ValueConstants.Instance.AsDouble(context.GetBuilder());
                return context.ReturnUndefined();
            }
            double number = 0;
            // The `??` chain runs the conversion only after the argument evaluated without a
            // failure.
            ScriptValue error = (args.Invoke(context, 0u, out ScriptValue value) ?? value.AsDouble(context, out number));
            if(error != null) {
                return context.Fail(error);
            }
            result = number;
            return context.ReturnUndefined();
        }
        /// <summary>
        /// Integer counterpart of ReadDouble. The missing-argument default is the shared constant's
        /// Int32 form, and failures leave result unchanged.
        /// </summary>
        internal static ScriptValue ReadInt(EvalContext context, ref ScriptValue.CallArguments args, ref int result) {
            if(args.GetArgCount() <= 0) {
                result = ScriptValue.ValueConstants.Instance.AsInt32();
                return context.ReturnUndefined();
            }
            int number = 0;
            ScriptValue error = (args.Invoke(context, 0u, out ScriptValue value) ?? value.AsInt32(context, out number));
            if(error != null) {
                return context.Fail(error);
            }
            result = number;
            return context.ReturnUndefined();
        }
        /// <summary>
        /// Unsigned counterpart. The argument goes through ToUInt32 and the default comes from the
        /// shared constant's UInt32 form.
        /// </summary>
        internal static ScriptValue ReadUInt(EvalContext context, ref ScriptValue.CallArguments args, ref uint result) {
            if(args.GetArgCount() <= 0) {
                result = ScriptValue.ValueConstants.Instance.AsUInt32();
                return context.ReturnUndefined();
            }
            uint number = 0;
            ScriptValue error = (args.Invoke(context, 0u, out ScriptValue value) ?? value.ToUInt32(context, out number));
            if(error != null) {
                return context.Fail(error);
            }
            result = number;
            return context.ReturnUndefined();
        }
        /// <summary>
        /// Boolean counterpart. Any evaluated value is accepted and reduced to its truthiness, so
        /// only a failing argument evaluation reaches Fail.
        /// </summary>
        internal static ScriptValue ReadBool(EvalContext context, ref ScriptValue.CallArguments args, ref bool result) {
            if(args.GetArgCount() <= 0) {
                result = ScriptValue.ValueConstants.Instance.IsTruthy();
                return context.ReturnUndefined();
            }
            ScriptValue error = args.Invoke(context, 0u, out ScriptValue value);
            if(error != null) {
                return context.Fail(error);
            }
            result = value.IsTruthy();
            return context.ReturnUndefined();
        }
        /// <summary>
        /// Turns a blend mode into its script name for the three modes listed. Any other enum value
        /// returns undefined.
        /// </summary>
        internal static ScriptValue EnumToString(EvalContext context, ref ScriptValue.CallArguments args, BlendMode mode) {
            string text;
            switch(mode) {
                case BlendMode.Normal:
                    text = StringTable.Get(1990518787);
                    break;
                case BlendMode.Multiply:
                    text = StringTable.Get(1990518807);
                    break;
                case BlendMode.Screen:
                    text = StringTable.Get(1990518811);
                    break;
                default:
                    return context.ReturnUndefined();
            }
            return context.ReturnValue(text);
        }
        /// <summary>
        /// Matches text against the three blend-mode names and sets mode on a match. mode is
        /// untouched when it returns false.
        /// </summary>
        internal static bool TryParseEnum(string text, ref BlendMode mode) {
            // The loop runs at most twice. The first pass compares the text exactly. After a miss
            // it lowercases the text with invariant culture and compares again.
            for(bool lowered = false; ; lowered = true, text = text.ToLowerInvariant()) {
                if(text == StringTable.Get(1990518787)) {
                    mode = BlendMode.Normal;
                    break;
                }
                else if(text == StringTable.Get(1990518807)) {
                    mode = BlendMode.Multiply;
                    break;
                }
                else if(text == StringTable.Get(1990518811)) {
                    mode = BlendMode.Screen;
                    break;
                }
                else if(lowered || text.Length > 5) {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Reads the first argument as a string and sets result only when it names a blend mode.
        /// With no argument, or an unknown name, result keeps its previous value.
        /// </summary>
        internal static ScriptValue ReadEnum(EvalContext context, ref ScriptValue.CallArguments args, ref BlendMode result) {
            if(args.GetArgCount() <= 0) {
                return context.ReturnUndefined();
            }
            string text = null;
            ScriptValue error = (args.Invoke(context, 0u, out ScriptValue value) ?? value.AsString(context, out text));
            if(error != null) {
                return context.Fail(error);
            }
            // The parse result is ignored. An unrecognised name is not an error and still
            // completes with undefined.
            TryParseEnum(text, ref result);
            return context.ReturnUndefined();
        }
        /// <summary>
        /// Builds the prototype-side object that carries the Assign method, bound to the given
        /// function and prototype.
        /// </summary>
        public static ScriptValue.ObjectWrapper CreateAssignment(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype) {
            return new ScriptValue.ObjectWrapper.AssignmentNode(realm, function, prototype);
        }
        /// <summary>
        /// Returns a script object for a host descriptor. A descriptor that already is a script
        /// object is returned as it is.
        /// </summary>
        public static ScriptValue.JsObject Wrap(ScriptValue.Builder builder, IDescriptor descriptor) {
            if(descriptor is ScriptValue.JsObject existing) {
                return existing;
            }
            // The descriptor's kind selects a specialised script class, and the descriptor is cast
            // to the host type that class takes. A mismatch between kind and runtime type would
            // throw an InvalidCastException.
            switch(descriptor.ItemKind()) {
                case ObjectKind.Layout:
                    return new ScriptValue.RenderStyle(builder, (LayoutItem)descriptor);
                case ObjectKind.Measure:
                    return new ScriptValue.MeasureValue(builder, (MeasureSource)descriptor);
                case ObjectKind.Content:
                    return new ScriptValue.ContentValue(builder, (ContentSource)descriptor);
                case ObjectKind.Style:
                    return new ScriptValue.BevelEffect(builder, (StyleDefinition)descriptor);
                // Any other kind gets a plain wrapper that simply holds the descriptor in Target.
                default:
                    return new ScriptValue.ObjectWrapper(builder) {
                        Target = descriptor
                    };
            }
        }
        /// <summary>
        /// Prototype object whose only member is a zero-argument method bound to Assign. Calling it
        /// on a wrapper produces a new object from the receiver's constructor that shares the
        /// receiver's descriptor.
        /// </summary>
        internal sealed class AssignmentNode : ScriptValue.ObjectWrapper {
            public AssignmentNode(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype) : base(realm, prototype, null) {
                // The method's handler is a delegate over this instance's Assign. Assign later
                // compares against an equal delegate to recognise itself.
                DefineMember(StringTable.Get(1990519048), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(Assign), 0), ScriptValue.JsObject.BindingKind.Method);
            }
            /// <summary>
            /// Without a receiver, Assign raises a type error. Otherwise it looks up its own method
            /// name on the receiver. If that still resolves to this handler, it builds a copy. If a
            /// different native function overrides the name, it forwards the call to it.
            /// </summary>
            private ScriptValue Assign(EvalContext context, ref ScriptValue.CallArguments args) {
                if(args.GetObject() == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990519548), StringTable.Get(1990519279), StringTable.Get(1990519048));
                }
                ScriptValue error;
                ScriptValue.NativeFunction function;
                ScriptValue.NativeFunction.FunctionCall call;
                ScriptValue.ObjectWrapper source;
                ScriptValue member;
                ScriptValue.ObjectWrapper copy;
                ScriptValue.JsObject holder;
                // The lookup yields the member and holder, the object on which the member was
                // found. The returned error is not checked here.
                error = (args.GetObject().GetMember(context, args.GetObject(), StringTable.Get(1990519048), out member, out holder));
                if((call = member as ScriptValue.NativeFunction.FunctionCall) != null) {
                    // Delegate equality compares method and target, so this holds only when the
                    // member found is this same Assign on this same node.
                    if(call.GetHandler() == new ScriptValue.NativeFunction.Accessor(Assign)) {
                        ScriptValue.CallArguments noArgs = default(ScriptValue.CallArguments);
                        // The receiver's constructor is run with no arguments to create the new
                        // object. Its result is then collected with TakeResult.
                        error = args.GetObject().Constructor.Construct(context, ref noArgs);
                        // Only a wrapper receiver with a descriptor has something to share. Other
                        // receivers return whatever the construction returned.
                        if(error == null && (source = args.GetObject() as ScriptValue.ObjectWrapper) != null && source.Target != null) {
                            error = context.TakeResult(out member);
                            if(error == null && (copy = member as ScriptValue.ObjectWrapper) != null) {
                                // The copy receives the same descriptor reference, not a duplicate
                                // of it, so both script objects drive the same host object.
                                copy.Target = source.Target;
                            }
                            return null;
                        }
                        return error;
                    }
                    else {
                        // A different FunctionCall under this name is treated as an override and
                        // called in place of the copy.
                        function = call;
                    }
                }
                else if((function = member as ScriptValue.NativeFunction) == null) {
                    // The name resolves to something that is not callable, so a type error is
                    // raised with the same arguments as for a missing receiver.
                    return context.CreateTypeError(true, StringTable.Get(1990519548), StringTable.Get(1990519279), StringTable.Get(1990519048));
                }
                // The receiver is bound as this, together with the holder's owner, and the current
                // scope is reused for the forwarded call.
                ScriptValue.CallArguments callArgs = new ScriptValue.CallArguments(new ScriptValue.ParameterBinding(holder.Owner, args.GetObject()), args.Scope);
                return function.Call(context, ref callArgs);
            }
        }
    }
    internal partial class AffineTransform : ScriptValue.JsObject {
        /// <summary>
        /// Six matrix coefficients. Read as x' = ScaleX·x + ShearX·y + TranslateX and y' = ShearY·x
        /// + ScaleY·y + TranslateY, this is the order the public constructor takes them in.
        /// </summary>
        private double ScaleX;
        private double ShearY;
        private double ShearX;
        private double ScaleY;
        private double TranslateX;
        private double TranslateY;
        /// <summary>
        /// Subclasses such as AffineProperties pass their own prototype and constructor and leave
        /// every coefficient at 0.
        /// </summary>
        protected AffineTransform(ScriptValue.Realm realm, ScriptValue.JsObject prototype, ScriptValue.NativeFunction constructor) : base(realm, prototype, constructor) {
        }
        /// <summary>
        /// Builds a transform with the builder's shared transform prototype and constructor,
        /// storing the six coefficients unchanged.
        /// </summary>
        public AffineTransform(ScriptValue.Builder builder, double scaleX, double shearY, double shearX, double scaleY, double translateX, double translateY) : base(builder.GetRealm(), builder.TransformPrototype, builder.TransformConstructor) {
            ScaleX = scaleX;
            ShearY = shearY;
            ShearX = shearX;
            ScaleY = scaleY;
            TranslateX = translateX;
            TranslateY = translateY;
        }
        /// <summary>
        /// Builds the prototype object that exposes the coefficient accessors and the transform
        /// methods to scripts.
        /// </summary>
        public static ScriptValue.AffineTransform CreateTransform(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype) {
            return new ScriptValue.AffineTransform.AffineProperties(realm, function, prototype);
        }
        /// <summary>
        /// Replaces this transform with its composition with the given matrix. A point is mapped
        /// through the current transform first and then through the given one. The given
        /// translation is added after the linear part. Each temp holds a new value so the old one
        /// is still available for its partner line.
        /// </summary>
        private void Concatenate(double m11, double m12, double m21, double m22, double dx, double dy) {
            // Example: current scale 2 in x, then a given translation dx = 5. ScaleX stays 2 and
            // TranslateX becomes 0·1 + 5 = 5, so x maps to 2x + 5.
            double temp = m11 * ScaleX + m21 * ShearY;
            ShearY = m12 * ScaleX + m22 * ShearY;
            ScaleX = temp;
            temp = m11 * ShearX + m21 * ScaleY;
            ScaleY = m12 * ShearX + m22 * ScaleY;
            ShearX = temp;
            temp = m11 * TranslateX + m21 * TranslateY + dx;
            TranslateY = m12 * TranslateX + m22 * TranslateY + dy;
            TranslateX = temp;
        }
        /// <summary>
        /// Inverts the transform in place. The 2 by 2 part becomes its adjugate divided by the
        /// determinant. The translation is then moved back through the new linear part. A zero
        /// determinant yields infinite or NaN coefficients rather than an exception.
        /// </summary>
        private void Invert() {
            double factor, temp;
            // When a shear term is zero, the determinant reduces to ScaleX·ScaleY, and each scale
            // inverts to its reciprocal. Example: scales 2 and 4 become 0.5 and 0.25.
            if(MathHelper.IsZero(ShearY) || MathHelper.IsZero(ShearX)) {
                factor = ScaleX * ScaleY;
                ScaleX = 1 / ScaleX;
                ScaleY = 1 / ScaleY;
                ShearY = -ShearY / factor;
                ShearX = -ShearX / factor;
            }
            else if(MathHelper.IsZero(ScaleX) || MathHelper.IsZero(ScaleY)) {
                factor = ShearY * ShearX;
                temp = -ScaleX / factor;
                ScaleX = -ScaleY / factor;
                ScaleY = temp;
                temp = 1 / ShearY;
                ShearY = 1 / ShearX;
                ShearX = temp;
            }
            else {
                // General case: divide the swapped scales and the negated shears by the
                // determinant.
                factor = ScaleX * ScaleY - ShearY * ShearX;
                temp = ScaleX / factor;
                ScaleX = ScaleY / factor;
                ScaleY = temp;
                ShearY = -ShearY / factor;
                ShearX = -ShearX / factor;
            }
            // New translation = minus the old translation mapped through the inverted linear part.
            // Example: scale 2 with TranslateX 6 inverts to scale 0.5 with TranslateX −3.
            temp = -TranslateX * ScaleX - TranslateY * ShearX;
            TranslateY = -TranslateX * ShearY - TranslateY * ScaleY;
            TranslateX = temp;
        }
        internal sealed partial class AffineProperties : ScriptValue.AffineTransform {
            /// <summary>
            /// Registers each coefficient as a getter and setter pair, and each transform operation
            /// as a method with its declared argument count. All are tied to the given function and
            /// realm.
            /// </summary>
            public AffineProperties(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype) : base(realm, prototype, null) {
                // Every accessor pair below follows the same pattern: one getter and one setter
                // delegate, both on this node, which type-check the receiver at call time.
                DefineMember(StringTable.Get(1990520735), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(GetScaleX), new ScriptValue.NativeFunction.Accessor(SetScaleX)), ScriptValue.JsObject.BindingKind.Accessor);
                DefineMember(StringTable.Get(1990520743), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(GetShearY), new ScriptValue.NativeFunction.Accessor(SetShearY)), ScriptValue.JsObject.BindingKind.Accessor);
                DefineMember(StringTable.Get(1990524237), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(GetShearX), new ScriptValue.NativeFunction.Accessor(SetShearX)), ScriptValue.JsObject.BindingKind.Accessor);
                DefineMember(StringTable.Get(1990520751), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(GetScaleY), new ScriptValue.NativeFunction.Accessor(SetScaleY)), ScriptValue.JsObject.BindingKind.Accessor);
                DefineMember(StringTable.Get(1990520759), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(GetTranslateX), new ScriptValue.NativeFunction.Accessor(SetTranslateX)), ScriptValue.JsObject.BindingKind.Accessor);
                DefineMember(StringTable.Get(1990520760), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(GetTranslateY), new ScriptValue.NativeFunction.Accessor(SetTranslateY)), ScriptValue.JsObject.BindingKind.Accessor);
                // Method members give the argument count scripts see as the function's length, for
                // example 2 for coordinate pairs and 1 for single-value operations.
                DefineMember(StringTable.Get(1990522864), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(ToText), 0), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990519048), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(Clone), 0), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520853), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(Multiply), 1), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520769), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(ScaleBy), 2), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520785), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(TranslateBy), 2), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520809), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(RotateBy), 1), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520323), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(Inverse), 0), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520338), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(Reset), 0), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520359), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(TransformPoint), 1), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520372), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(TransformCoordinates), 2), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520376), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(TransformVector), 1), ScriptValue.JsObject.BindingKind.Method);
                DefineMember(StringTable.Get(1990520405), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(SkewBy), 2), ScriptValue.JsObject.BindingKind.Method);
            }
            /// <summary>
            /// Getters check that the receiver is a transform and return the current coefficient as
            /// a number. Any other receiver raises a type error naming the property.
            /// </summary>
            private ScriptValue GetScaleX(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520735));
                }
                return context.ReturnValue(transform.ScaleX);
            }
            /// <summary>
            /// Setters check the receiver the same way and then write the first argument straight
            /// into the coefficient field through a ref.
            /// </summary>
            private ScriptValue SetScaleX(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520735));
                }
                // The field is passed by reference, so the helper's conversion writes into this
                // transform directly and no copy is stored.
                return ScriptValue.PointValue.ReadDoubleArgument(context, ref args, ref transform.ScaleX, 0);
            }
            /// <summary>
            /// Same getter pattern for the vertical shear coefficient.
            /// </summary>
            private ScriptValue GetShearY(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520743));
                }
                return context.ReturnValue(transform.ShearY);
            }
            /// <summary>
            /// Same setter pattern, writing the vertical shear.
            /// </summary>
            private ScriptValue SetShearY(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520743));
                }
                return ScriptValue.PointValue.ReadDoubleArgument(context, ref args, ref transform.ShearY, 0);
            }
            /// <summary>
            /// Same getter pattern for the horizontal shear coefficient.
            /// </summary>
            private ScriptValue GetShearX(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990524237));
                }
                return context.ReturnValue(transform.ShearX);
            }
            /// <summary>
            /// Same setter pattern, writing the horizontal shear.
            /// </summary>
            private ScriptValue SetShearX(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990524237));
                }
                return ScriptValue.PointValue.ReadDoubleArgument(context, ref args, ref transform.ShearX, 0);
            }
            /// <summary>
            /// Same getter pattern for the vertical scale.
            /// </summary>
            private ScriptValue GetScaleY(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520751));
                }
                return context.ReturnValue(transform.ScaleY);
            }
            /// <summary>
            /// Same setter pattern, writing the vertical scale.
            /// </summary>
            private ScriptValue SetScaleY(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520751));
                }
                return ScriptValue.PointValue.ReadDoubleArgument(context, ref args, ref transform.ScaleY, 0);
            }
            /// <summary>
            /// Same getter pattern for the horizontal translation.
            /// </summary>
            private ScriptValue GetTranslateX(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520759));
                }
                return context.ReturnValue(transform.TranslateX);
            }
            /// <summary>
            /// Same setter pattern, writing the horizontal translation.
            /// </summary>
            private ScriptValue SetTranslateX(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520759));
                }
                return ScriptValue.PointValue.ReadDoubleArgument(context, ref args, ref transform.TranslateX, 0);
            }
            /// <summary>
            /// Same getter pattern for the vertical translation.
            /// </summary>
            private ScriptValue GetTranslateY(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue.AffineTransform transform = args.GetObject() as ScriptValue.AffineTransform;
                if(transform == null) {
                    return context.CreateTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520760));
                }
                return context.ReturnValue(transform.TranslateY);
            }
        }
    }
}
