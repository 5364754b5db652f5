/*
 * Implements script-level text and date operations over an evaluator (Evaluator2), with a small
 * error type between them. The text functions first turn the call target into a string, then read
 * numeric arguments, clamp them into the string's bounds and push a substring or case-converted
 * copy. DateValue holds one DateTime; DateAdjuster registers getter and setter functions that each
 * check that the target is a DateValue, then read the stored instant directly for the UTC forms or
 * through ToLocalTime for the local forms. The setters share one pattern: read arguments in order,
 * build the wanted date from the current components, turn the tick difference into whole units and
 * add them to the stored timestamp. Setters return the resulting Unix milliseconds, or the result
 * from argument reading when that is not a null value.
 */
using System;
using System.Globalization;

partial class Expression2 {
    internal partial class TextValue:ScriptObject {
        internal sealed partial class StringFunctions:TextValue {
            /// <summary>
            /// Returns a slice of the target text given a start and an optional length. With no
            /// arguments the whole text is returned; with one argument, or an undefined second one,
            /// the slice runs to the end. Any non-null result from argument reading or conversion
            /// ends the call early through NullToUndefined.
            /// </summary>
            private Expression2 Mid(Evaluator2 a,ref CallArgs b) {
                // A missing target is reported as an error built from two manifest strings instead
                // of being converted.
                if (b.GetTarget()==null) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42055585),ManifestStrings.ResolveString(-42055618));
                }
                // ToText returns null on success and puts the string in text; a non-null value is
                // an outcome that must be returned instead.
                Expression2 t=b.GetTarget().ToText(a,out var text);
                if (t!=null) return a.NullToUndefined(t);
                double n;
                int l,k;
                uint c=b.GetArgumentCount();
                if (c<=0) {
                    return a.PushString(text);
                }
                // n must be assigned here because the ToNumber call on the right of ?? may not
                // run, so the compiler cannot treat its out value as definitely assigned.
                n=0;
                // GetArgument's non-null result short-circuits the ??, so ToNumber only runs when
                // the argument was fetched.
                t=b.GetArgument(a,0,out Expression2 first)??first.ToNumber(a,out n);
                if (t!=null) return a.NullToUndefined(t);
                // Every Substring call below throws unless l lies in 0..text.Length, so the start
                // index from ClampEnd has to stay in that range.
                l=ClampEnd(text,n);
                if (c<=1) {
                    return a.PushString(text.Substring(l));
                }
                t=b.GetArgument(a,1,out var second);
                if (t!=null) return a.NullToUndefined(t);
                // An explicit undefined length behaves like an omitted one and takes the rest of
                // the text.
                if (second==Undefined.Instance) {
                    return a.PushString(text.Substring(l));
                }
                t=second.ToNumber(a,out n);
                if (t!=null) return a.NullToUndefined(t);
                // k is how many characters remain after the start index.
                k=text.Length-l;
                // A zero, negative or NaN length, or a start at the end of the text, gives
                // undefined rather than an empty string.
                if (k<=0||n<=0d||double.IsNaN(n)) {
                    return a.PushUndefined();
                }
                int x;
                // Lengths are truncated and capped at the remaining count; for "abcdef" with l=2
                // and a length of 3.7, k=4 and x=3, giving "cde", while a length of 10 or Infinity
                // gives x=4 and "cdef".
                if (n<k) {
                    x=(int)Math.Truncate(n);
                } else {
                    x=k;
                }
                return a.PushString(text.Substring(l,x));
            }
            /// <summary>
            /// Returns the text between two indices, each truncated and clamped into
            /// 0..text.Length, with the indices swapped when given in reverse order. One argument,
            /// or an undefined second one, slices from the first index to the end.
            /// </summary>
            private Expression2 SubstringBetween(Evaluator2 a,ref CallArgs b) {
                if (b.GetTarget()==null) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42055585),ManifestStrings.ResolveString(-42055676));
                }
                Expression2 t=b.GetTarget().ToText(a,out var text);
                if (t!=null) return a.NullToUndefined(t);
                double n;
                int l,o;
                uint c=b.GetArgumentCount();
                if (c<=0) {
                    return a.PushString(text);
                }
                n=0;
                t=b.GetArgument(a,0,out var first)??first.ToNumber(a,out n);
                if (t!=null) return a.NullToUndefined(t);
                // Negative and NaN indices become 0 and values past the end become the length; for
                // "abcdef", -3 gives 0, 2.9 gives 2 and 40 gives 6.
                if (n<=0d||double.IsNaN(n)) {
                    l=0;
                } else if (n<text.Length) {
                    l=(int)Math.Truncate(n);
                } else {
                    l=text.Length;
                }
                if (c<=1) {
                    return a.PushString(text.Substring(l));
                }
                t=b.GetArgument(a,1,out var second);
                if (t!=null) return a.NullToUndefined(t);
                if (second==Undefined.Instance) {
                    return a.PushString(text.Substring(l));
                }
                t=second.ToNumber(a,out n);
                if (t!=null) return a.NullToUndefined(t);
                if (n<=0d||double.IsNaN(n)) {
                    o=0;
                } else if (n<text.Length) {
                    o=(int)Math.Truncate(n);
                } else {
                    o=text.Length;
                }
                // Reversed bounds are swapped; for "abcdef" with l=4 and o=1 this takes
                // Substring(1,3), giving "bcd", the same as passing 1 and 4. Equal bounds give an
                // empty string.
                if (l>=o) {
                    return a.PushString(text.Substring(o,l-o));
                }
                return a.PushString(text.Substring(l,o-l));
            }
            /// <summary>
            /// Lower-cases the target text with the invariant culture, so the result does not
            /// depend on the current culture.
            /// </summary>
            private Expression2 ToLowerCase(Evaluator2 a,ref CallArgs b) {
                if (b.GetTarget()==null) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42055585),ManifestStrings.ResolveString(-42055660));
                }
                Expression2 t=b.GetTarget().ToText(a,out var text);
                if (t!=null) return a.NullToUndefined(t);
                return a.PushString(text.ToLowerInvariant());
            }
            /// <summary>
            /// Upper-cases the target text with the invariant culture, the counterpart of
            /// ToLowerCase.
            /// </summary>
            private Expression2 ToUpperCase(Evaluator2 a,ref CallArgs b) {
                if (b.GetTarget()==null) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42055585),ManifestStrings.ResolveString(-42055558));
                }
                Expression2 t=b.GetTarget().ToText(a,out var text);
                if (t!=null) return a.NullToUndefined(t);
                return a.PushString(text.ToUpperInvariant());
            }
        }
    }
    /// <summary>
    /// An ErrorBase subtype that passes its context and message to the base constructor along with
    /// a fixed third value resolved from the manifest string table.
    /// </summary>
    internal sealed class NamedFunctionItem:ErrorBase {
        public NamedFunctionItem(ConversionContext a,string b):base(a,b,ManifestStrings.ResolveString(-42053906)) { }
    }
    internal partial class DateValue:ScriptObject {
        /// <summary>
        /// The one instant every getter reads and every setter replaces; local-time getters convert
        /// it on each call instead of storing a local copy.
        /// </summary>
        private DateTime timestamp; // UTC here
        /// <summary>
        /// Used by DateAdjuster; it does not set timestamp, which therefore stays at
        /// default(DateTime), that is DateTime.MinValue.
        /// </summary>
        protected DateValue(Realm a, ScriptObject b, FunctionObject e): base(a, b, e) { }
        /// <summary>
        /// Builds a date object around the given DateTime, taking its context, text operations and
        /// round function from the conversion context; the DateTime is stored as given.
        /// </summary>
        public DateValue(ConversionContext a,DateTime b):base(a.CreateContext(), a.textOps, a.roundFunction) {
            timestamp=b;
        }
        /// <summary>
        /// Factory that returns a DateAdjuster, the object carrying every date getter and setter
        /// defined below.
        /// </summary>
        public static DateValue Create(Realm a, FunctionObject b, ScriptObject e) {
            return new DateAdjuster(a, b, e);
        }
        public override string GetTypeName() {
            return ManifestStrings.ResolveString(-42042809);
        }
        /// <summary>
        /// DateTime subtraction compares ticks only and ignores Kind, so the result is the stored
        /// clock value minus the epoch; instants before the epoch give negative values and
        /// sub-millisecond ticks give a fractional result.
        /// </summary>
        private double ToUnixMilliseconds() {
            return (timestamp-new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc)).TotalMilliseconds;
        }
        internal sealed partial class DateAdjuster:DateValue {
            /// <summary>
            /// Registers each accessor under a name from the manifest table, all bound to the same
            /// realm a and function b. The two members registered first get property flag 1 and the
            /// rest get 7; the getters pass 0 as the last CallDef argument and the setters pass 1.
            /// </summary>
            public DateAdjuster(Realm a,FunctionObject b,ScriptObject e):base(a,e,null) {
                AddMember(ManifestStrings.ResolveString(-42047778),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(FormatLocalTime),0),(ScriptObject.PropertyFlags)1);
                AddMember(ManifestStrings.ResolveString(-42047648),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UnixMilliseconds),0),(ScriptObject.PropertyFlags)1);
                AddMember(ManifestStrings.ResolveString(-42047563),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalDay),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42047609),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalDayOfWeek),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42047600),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalYear),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42047514),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalHour),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42047503),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalMillisecond),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42047525),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalMinute),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048472),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalMonthIndex),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048453),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalSecond),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048504),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UnixMillisecondsUtc),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048486),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalUtcOffsetMinutes),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048414),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcDay),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048397),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcDayOfWeek),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048445),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcYear),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048428),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcHour),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048326),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcMillisecond),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048381),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcMinute),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048361),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcMonthIndex),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048283),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcSecond),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048311),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(UtcYearSince1900),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048290),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(LocalYearSince1900),0),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048216),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetLocalDay),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048198),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetLocalDate),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048248),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetLocalHour),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048229),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetLocalMillisecond),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048147),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetLocalMinute),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048142),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetLocalMonthAndDay),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048179),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetLocalSecond),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048174),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetUnixMilliseconds),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048084),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetUtcDay),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048067),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetUtcDate),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048122),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetHourMinuteSecondMillisecond),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048108),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetMillisecond),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048003),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetMinuteSecondMillisecond),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048063),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetMonthDay),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42048041),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetSecondMillisecond),1),(ScriptObject.PropertyFlags)7);
                AddMember(ManifestStrings.ResolveString(-42042821),new FunctionObject.CallDef(a,b,new FunctionObject.AccessorFunction(SetYear),1),(ScriptObject.PropertyFlags)7);
            }

            /// <summary>
            /// Formats the stored instant in local time together with its UTC offset as hours and
            /// minutes. Each date accessor reports a wrong target using the same manifest string id
            /// it was registered under in the constructor.
            /// </summary>
            private Expression2 FormatLocalTime(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42047778));
                }
                // The local DateTime feeds both the format and the DateTimeOffset, so the offset
                // reported is the one in force at that instant, including daylight saving time.
                var m=v.timestamp.ToLocalTime();
                var s=new DateTimeOffset(m).Offset;
                // The offset is split into whole hours and a positive minute part; the sign stays on
                // the hours. Example: an offset of -3:30 gives Hours -3 and Minutes -30; this
                // becomes h = -3 and i = 30.
                var h=24*s.Days+s.Hours;
                var i=s.Minutes;
                if (i<0) {
                    i=-i;
                }
                // The format string gets the local time at index 0, the signed hours at index 1
                // and the unsigned minutes at index 2.
                return a.PushString(string.Format(CultureInfo.InvariantCulture,ManifestStrings.ResolveString(-42042855),m,h,i));
            }
            /// <summary>
            /// Pushes the stored instant as milliseconds since the Unix epoch.
            /// </summary>
            private Expression2 UnixMilliseconds(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42047648));
                }
                return a.PushNumber(v.ToUnixMilliseconds());
            }
            /// <summary>
            /// Local getters convert on each call, so their results follow the machine's current
            /// time zone rules rather than anything stored with the value.
            /// </summary>
            private Expression2 LocalDay(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42047563));
                }
                return a.PushInt(v.timestamp.ToLocalTime().Day);
            }
            /// <summary>
            /// DayOfWeek is an enum starting at Sunday = 0, so the result runs from 0 for Sunday to
            /// 6 for Saturday.
            /// </summary>
            private Expression2 LocalDayOfWeek(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42047609));
                }
                return a.PushInt((int)v.timestamp.ToLocalTime().DayOfWeek);
            }
            private Expression2 LocalYear(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42047600));
                }
                return a.PushInt(v.timestamp.ToLocalTime().Year);
            }
            private Expression2 LocalHour(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42047514));
                }
                return a.PushInt(v.timestamp.ToLocalTime().Hour);
            }
            private Expression2 LocalMillisecond(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42047503));
                }
                return a.PushInt(v.timestamp.ToLocalTime().Millisecond);
            }
            private Expression2 LocalMinute(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42047525));
                }
                return a.PushInt(v.timestamp.ToLocalTime().Minute);
            }
            /// <summary>
            /// Month is 1-based in DateTime and reduced by one here, so January gives 0 and
            /// December gives 11, the same numbering the month setters undo by adding one.
            /// </summary>
            private Expression2 LocalMonthIndex(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048472));
                }
                return a.PushInt(v.timestamp.ToLocalTime().Month-1);
            }
            private Expression2 LocalSecond(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048453));
                }
                return a.PushInt(v.timestamp.ToLocalTime().Second);
            }
            /// <summary>
            /// Pushes the same value as UnixMilliseconds, since both read ToUnixMilliseconds.
            /// </summary>
            private Expression2 UnixMillisecondsUtc(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048504));
                }
                return a.PushNumber(v.ToUnixMilliseconds());
            }
            /// <summary>
            /// The offset is positive east of UTC, so a zone at UTC+05:30 gives 330 and one at
            /// UTC-03:00 gives -180; it is pushed as a number because offsets can have fractional
            /// hours.
            /// </summary>
            private Expression2 LocalUtcOffsetMinutes(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048486));
                }
                return a.PushNumber(TimeZoneInfo.Local.GetUtcOffset(v.timestamp.ToLocalTime()).TotalMinutes);
            }
            /// <summary>
            /// The UTC getters read the stored timestamp's components directly without conversion.
            /// </summary>
            private Expression2 UtcDay(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048414));
                }
                return a.PushInt(v.timestamp.Day);
            }
            private Expression2 UtcDayOfWeek(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048397));
                }
                return a.PushInt((int)v.timestamp.DayOfWeek);
            }
            private Expression2 UtcYear(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048445));
                }
                return a.PushInt(v.timestamp.Year);
            }
            private Expression2 UtcHour(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048428));
                }
                return a.PushInt(v.timestamp.Hour);
            }
            private Expression2 UtcMillisecond(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048326));
                }
                return a.PushInt(v.timestamp.Millisecond);
            }
            private Expression2 UtcMinute(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048381));
                }
                return a.PushInt(v.timestamp.Minute);
            }
            private Expression2 UtcMonthIndex(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048361));
                }
                return a.PushInt(v.timestamp.Month-1);
            }
            private Expression2 UtcSecond(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048283));
                }
                return a.PushInt(v.timestamp.Second);
            }
            /// <summary>
            /// Subtracts 1900 from the stored year, so years before 1900 give negative values.
            /// </summary>
            private Expression2 UtcYearSince1900(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048311));
                }
                return a.PushInt(v.timestamp.Year-1900);
            }
            /// <summary>
            /// Same as UtcYearSince1900 but on the local year, which differs from the UTC year only
            /// near a year boundary.
            /// </summary>
            private Expression2 LocalYearSince1900(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048290));
                }
                return a.PushInt(v.timestamp.ToLocalTime().Year-1900);
            }
            /// <summary>
            /// Moves the local date to another day of the current month while keeping the time of
            /// day. The change is applied only when the argument conversion reports success;
            /// otherwise the timestamp is left as it was.
            /// </summary>
            private Expression2 SetLocalDay(Evaluator2 a,ref CallArgs b) {
                long t;
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048216));
                }
                Expression2 x=null;
                if (b.GetArgumentCount()>0) {
                    int d;
                    bool applied=false;
                    d=0;
                    // ToFlagAndCount supplies a success flag and an integer; the flag gates the
                    // change and the integer is the requested day.
                    x=b.GetArgument(a,0,out var arg)??arg.ToFlagAndCount(a,out applied,out d);
                    if (applied) {
                        var e=v.timestamp.ToLocalTime();
                        // Set the day
                        if (d!=e.Day) {
                            try {
                                // The difference from the current local time to midnight of the
                                // target day, rounded up to whole days, keeps the time of day. At
                                // 15:00 on day 10, target day 12 gives +1 day 9 hours, rounded up
                                // to 2; target day 8 gives -2 days 15 hours, truncated toward zero
                                // to -2; both land at 15:00.
                                t=(new DateTime(e.Year,e.Month,d,0,0,0,DateTimeKind.Local)-e).Ticks;
                                // 863999999999 is one day of ticks (864000000000) minus one, so
                                // adding it before the division rounds a positive difference up;
                                // negative differences are truncated toward zero by integer
                                // division, which also rounds them up.
                                if (t>0) t+=863999999999;
                                t/=864000000000;
                            } catch {
                                // The year is greater than 9999 or the new date is invalid,
                                // just add the days and do not adjust the month, etc.
                                t=d-e.Day;
                            }
                            try {
                                // The whole-day shift is added to the stored timestamp, not to the
                                // local copy, so the UTC instant moves by the same number of days.
                                v.timestamp=v.timestamp.AddDays(t);
                            } catch {
                                // In case there is overflow, do nothing
                            }
                        }
                    }
                }
                // A null-value outcome from argument reading means success or no argument, so the
                // current Unix milliseconds are returned; otherwise that outcome is passed back
                // unchanged.
                if (a.IsNullValue(x)) return a.PushNumber(v.ToUnixMilliseconds());
                return x;
            }
            /// <summary>
            /// Sets the local year and optionally a 0-based month and a day, keeping the time of
            /// day and filling missing parts from the current local date. The arguments are read in
            /// order and each read happens only if the previous one succeeded.
            /// </summary>
            private Expression2 SetLocalDate(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048198));
                }
                Expression2 x=null;
                if (b.GetArgumentCount()>0) {
                    Expression2 arg;
                    bool applied=false;
                    int y=0,d=0,m=0;
                    // applied is reset to false before each read, so when GetArgument returns a
                    // result, ToFlagAndCount never runs, the chain stops and that result is
                    // returned by the final check.
                    x=b.GetArgument(a,0,out arg)??arg.ToFlagAndCount(a,out applied,out y);
                    if (applied&&b.GetArgumentCount()>1) {
                        applied=false;
                        x=b.GetArgument(a,1,out arg)??arg.ToFlagAndCount(a,out applied,out d);
                    }
                    if (applied&&b.GetArgumentCount()>2) {
                        applied=false;
                        x=b.GetArgument(a,2,out arg)??arg.ToFlagAndCount(a,out applied,out m);
                    }
                    if (applied) {
                        var ns=v.timestamp.ToLocalTime();
                        // With only a year given the current month is kept; otherwise the 0-based
                        // month argument is raised by one to match DateTime, so 0 becomes January.
                        if (b.GetArgumentCount()<=1) d=ns.Month; else d++;
                        // Without a third argument the current local day is kept.
                        if (b.GetArgumentCount()<=2) m=ns.Day;
                        // Adjust the date if Day or Date has changed
                        if (y!=ns.Year||d!=ns.Month||m!=ns.Day) {
                            long ticks;
                            try {
                                // Rounded up to whole days as in SetLocalDay, so the time of day
                                // is preserved. Constructing the date throws for a month outside
                                // 1..12, a day the month lacks or a year outside 1..9999.
                                ticks=(new DateTime(y,d,m,0,0,0,DateTimeKind.Local)-ns).Ticks;
                                if (ticks>0) ticks+=863999999999;
                                v.timestamp=v.timestamp.AddDays(ticks/864000000000);
                            } catch {
                                var tx=v.timestamp;
                                // The year is greater than 9999 or the new date is invalid,
                                // adjust each value separately (year, month and date) and ignore invalid values
                                try {
                                    // The fallback works on a copy and stores it only if all three
                                    // additions succeed, so a failure leaves the timestamp
                                    // unchanged. A day 29 of February moved into a non-leap year
                                    // fails construction and comes here; AddYears then clamps it
                                    // to the last day of February.
                                    if (y!=ns.Year) tx=tx.AddYears(y-ns.Year);
                                    if (d!=ns.Month) tx=tx.AddMonths(d-ns.Month);
                                    if (m!=ns.Day) tx=tx.AddDays(m-ns.Day);
                                    v.timestamp=tx;
                                } catch {
                                    // In case there is overflow, do nothing
                                }
                            }
                        }
                    }
                }
                if (a.IsNullValue(x)) return a.PushNumber(v.ToUnixMilliseconds());
                return x;
            }
            /// <summary>
            /// Sets the local hour while keeping minutes, seconds and the date when the hour is
            /// valid.
            /// </summary>
            private Expression2 SetLocalHour(Evaluator2 a,ref CallArgs b) {
                long t;
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048248));
                }
                Expression2 result=null;
                bool applied;
                if (b.GetArgumentCount()>0) {
                    applied=false;
                    int e=0;
                    result=b.GetArgument(a,0,out var arg)??arg.ToFlagAndCount(a,out applied,out e);
                    if (applied) {
                        var ns=v.timestamp.ToLocalTime();
                        if (e!=ns.Hour) {
                            try {
                                // Ticks per hour are 36000000000, and adding 35999999999 rounds a
                                // positive difference up. At 10:45 a target hour of 13 gives +2.25
                                // hours, rounded to 3, reaching 13:45; a target of 8 gives -2.75,
                                // truncated to -2, reaching 08:45.
                                t=(new DateTime(ns.Year,ns.Month,ns.Day,e,0,0,DateTimeKind.Local)-ns).Ticks;
                                if (t>0) t+=35999999999;
                                t/=36000000000;
                            } catch {
                                // The new date is invalid - just add the hours but do not adjust the date
                                t=e-ns.Hour;
                            }
                            try {
                                // An hour outside 0..23 falls back to the plain difference, so 25
                                // adds 25 minus the current hour and carries into the next day.
                                v.timestamp=v.timestamp.AddHours(t);
                            } catch {
                                // In case there is overflow, do nothing
                            }
                        }
                    }
                }
                if (a.IsNullValue(result)) return a.PushNumber(v.ToUnixMilliseconds());
                return result;
            }
            /// <summary>
            /// Sets the local millisecond part; ticks per millisecond are 10000, and adding 9999
            /// rounds a positive difference up the same way as the day and hour setters.
            /// </summary>
            private Expression2 SetLocalMillisecond(Evaluator2 a,ref CallArgs b) {
                long t;
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048229));
                }
                Expression2 result=null;
                bool applied;
                if (b.GetArgumentCount()>0) {
                    applied=false;
                    int e=0;
                    result=b.GetArgument(a,0,out var arg)??arg.ToFlagAndCount(a,out applied,out e);
                    if (applied) {
                        var ns=v.timestamp.ToLocalTime();
                        if (e!=ns.Millisecond) {
                            try {
                                // Construction throws for a millisecond outside 0..999, and the
                                // fallback then adds the plain difference, carrying into the
                                // seconds.
                                t=(new DateTime(ns.Year,ns.Month,ns.Day,ns.Hour,ns.Minute,ns.Second,e,DateTimeKind.Local)-ns).Ticks;
                                if (t>0) t+=9999;
                                t/=10000;
                            } catch {
                                // The new date is invalid - just add the milliseconds but do not adjust the date
                                t=e-ns.Millisecond;
                            }
                            try {
                                v.timestamp=v.timestamp.AddMilliseconds(t);
                            } catch {
                                // In case there is overflow, do nothing
                            }
                        }
                    }
                }
                if (a.IsNullValue(result)) return a.PushNumber(v.ToUnixMilliseconds());
                return result;
            }
            /// <summary>
            /// Sets the local minute, keeping seconds and milliseconds through the same
            /// round-up-to-whole-units rule; ticks per minute are 600000000.
            /// </summary>
            private Expression2 SetLocalMinute(Evaluator2 a,ref CallArgs b) {
                long t;
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048147));
                }
                Expression2 result=null;
                if (b.GetArgumentCount()>0) {
                    bool applied=false;
                    int e=0;
                    result=b.GetArgument(a,0,out var arg)??arg.ToFlagAndCount(a,out applied,out e);
                    if (applied) {
                        var ns=v.timestamp.ToLocalTime();
                        if (e!=ns.Minute) {
                            try {
                                t=(new DateTime(ns.Year,ns.Month,ns.Day,ns.Hour,e,0,DateTimeKind.Local)-ns).Ticks;
                                if (t>0) t+=599999999;
                                t/=600000000;
                            } catch {
                                // A minute outside 0..59 makes construction throw, so the plain
                                // difference is added and may carry into the hour.
                                t=e-ns.Minute;
                            }
                            try {
                                v.timestamp=v.timestamp.AddMinutes(t);
                            } catch {
                                // In case there is overflow, do nothing
                            }
                        }
                    }
                }
                if (a.IsNullValue(result)) return a.PushNumber(v.ToUnixMilliseconds());
                return result;
            }
            /// <summary>
            /// Sets the local month from a 0-based index and optionally the day, keeping the year
            /// and the time of day. Without a second argument the current local day is kept.
            /// </summary>
            private Expression2 SetLocalMonthAndDay(Evaluator2 a,ref CallArgs b) {
                long t;
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048142));
                }
                Expression2 result=null;
                if (b.GetArgumentCount()>0) {
                    bool applied=false;
                    int e,f;
                    e=0;
                    f=0;
                    // A second read runs only after the first succeeds, and applied is cleared
                    // first so that a failed read skips the update below.
                    result=b.GetArgument(a,0,out var arg)??arg.ToFlagAndCount(a,out applied,out e);
                    if (applied&&b.GetArgumentCount()>1) {
                        applied=false;
                        result=b.GetArgument(a,1,out arg)??arg.ToFlagAndCount(a,out applied,out f);
                    }
                    if (applied) {
                        var ns=v.timestamp.ToLocalTime();
                        // Increment month
                        e++;
                        // Adjust the date if Day or Date has changed
                        if (b.GetArgumentCount()<=1) f=ns.Day;
                        if (e!=ns.Month||f!=ns.Day) {
                            try {
                                // The year comes from the current local date; the shift is a whole
                                // number of days, rounded up as in SetLocalDay.
                                t=(new DateTime(ns.Year,e,f,0,0,0,DateTimeKind.Local)-ns).Ticks;
                                if (t>0) t+=863999999999;
                                v.timestamp=v.timestamp.AddDays(t/864000000000);
                            } catch {
                                var tx=v.timestamp;
                                // The year is greater than 9999 or the new date is invalid,
                                // just add the days and month separately and ignore invalid values
                                try {
                                    // The fallback adds months, then days, on a copy of the stored
                                    // timestamp. AddMonths clamps the day to the end of a shorter
                                    // month, so day 31 moved into a 30-day month ends on day 30,
                                    // and an out-of-range month index carries into another year.
                                    if (e!=ns.Month) tx=tx.AddMonths(e-ns.Month);
                                    if (f!=ns.Day) tx=tx.AddDays(f-ns.Day);
                                    v.timestamp=tx;
                                } catch {
                                    // In case there is overflow, do nothing
                                }
                            }
                        }
                    }
                }
                if (a.IsNullValue(result)) return a.PushNumber(v.ToUnixMilliseconds());
                return result;
            }
            /// <summary>
            /// Sets the local second, keeping milliseconds through the same rounding; ticks per
            /// second are 10000000, and a second outside 0..59 falls back to the plain difference.
            /// </summary>
            private Expression2 SetLocalSecond(Evaluator2 a,ref CallArgs b) {
                long t;
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048179));
                }
                Expression2 result=null;
                if (b.GetArgumentCount()>0) {
                    bool applied=false;
                    int e=0;
                    result=b.GetArgument(a,0,out var arg)??arg.ToFlagAndCount(a,out applied,out e);
                    if (applied) {
                        var ns=v.timestamp.ToLocalTime();
                        if (e!=ns.Second) {
                            try {
                                t=(new DateTime(ns.Year,ns.Month,ns.Day,ns.Hour,ns.Minute,e,DateTimeKind.Local)-ns).Ticks;
                                if (t>0) t+=9999999;
                                t/=10000000;
                            } catch {
                                t=e-ns.Second;
                            }
                            try {
                                v.timestamp=v.timestamp.AddSeconds(t);
                            } catch {
                                // In case there is overflow, do nothing
                            }
                        }
                    }
                }
                if (a.IsNullValue(result)) return a.PushNumber(v.ToUnixMilliseconds());
                return result;
            }
            /// <summary>
            /// Replaces the stored instant with the Unix epoch plus the given milliseconds; the new
            /// value has DateTimeKind.Utc.
            /// </summary>
            private Expression2 SetUnixMilliseconds(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048174));
                }
                Expression2 result=null;
                if (b.GetArgumentCount()>0) {
                    double epoch=0d;
                    result=b.GetArgument(a,0,out var arg)??arg.ToNumber(a,out epoch);
                    // Unlike the other setters, there is no success flag here: a null result from
                    // reading and converting the argument is enough to apply the value.
                    if (result==null) {
                        try {
                            // A value outside DateTime's range throws; the exception is caught and
                            // the timestamp keeps its previous value.
                            v.timestamp=new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc).AddMilliseconds(epoch);
                        } catch {
                            // In case there is overflow, do nothing
                        }
                    }
                }
                if (a.IsNullValue(result)) return a.PushNumber(v.ToUnixMilliseconds());
                return result;
            }
            /// <summary>
            /// Sets the day of the month on the stored UTC components, keeping the time of day by
            /// the same round-up rule as SetLocalDay.
            /// </summary>
            private Expression2 SetUtcDay(Evaluator2 a,ref CallArgs b) {
                long t;
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048084));
                }
                Expression2 result=null;
                if (b.GetArgumentCount()>0) {
                    bool applied=false;
                    int e=0;
                    result=b.GetArgument(a,0,out var arg)??arg.ToFlagAndCount(a,out applied,out e);
                    if (applied) {
                        var ns=v.timestamp;
                        if (e!=ns.Day) {
                            try {
                                // The target is built from the UTC components even though it is
                                // marked Local; DateTime subtraction compares ticks only, so the
                                // Kind does not change the difference.
                                t=(new DateTime(ns.Year,ns.Month,e,0,0,0,DateTimeKind.Local)-ns).Ticks;
                                if (t>0) t+=863999999999;
                                t/=864000000000;
                            } catch {
                                t=e-ns.Day;
                            }
                            try {
                                v.timestamp=v.timestamp.AddDays(t);
                            } catch {
                                // In case there is overflow, do nothing
                            }
                        }
                    }
                }
                if (a.IsNullValue(result)) return a.PushNumber(v.ToUnixMilliseconds());
                return result;
            }
            /// <summary>
            /// Sets year, optional 0-based month and optional day on the UTC components, filling
            /// missing parts and falling back to separate additions the same way as SetLocalDate.
            /// </summary>
            private Expression2 SetUtcDate(Evaluator2 a,ref CallArgs b) {
                if (!(b.GetTarget() is DateValue v)) {
                    return a.CreateQuotedPairError(true,ManifestStrings.ResolveString(-42042827),ManifestStrings.ResolveString(-42048067));
                }
                Expression2 result=null;
                if (b.GetArgumentCount()>0) {
                    Expression2 arg;
                    bool applied=false;
                    int y=0,d=0,m=0;
                    result=b.GetArgument(a,0,out arg)??arg.ToFlagAndCount(a,out applied,out y);
                    if (applied&&b.GetArgumentCount()>1) {
                        applied=false;
                        result=b.GetArgument(a,1,out arg)??arg.ToFlagAndCount(a,out applied,out d);
                    }
                    if (applied&&b.GetArgumentCount()>2) {
                        applied=false;
                        result=b.GetArgument(a,2,out arg)??arg.ToFlagAndCount(a,out applied,out m);
                    }
                    if (applied) {
                        // Note that we use the UTC value of the timestamp so two timestamps representing
                        // different local times in two different time zones will be represented equally
                        // after the manipulation below.
                        var ns=v.timestamp;
                        // As in SetLocalDate, the month defaults to the current one with one
                        // argument and is otherwise raised by one from its 0-based index; the day
                        // defaults when a third argument is missing.
                        if (b.GetArgumentCount()<=1) d=ns.Month; else d++;
                        if (b.GetArgumentCount()<=2) m=ns.Day;
                        // Adjust the date if Day or Date has changed
                        if (y!=ns.Year||d!=ns.Month||m!=ns.Day) {
                            long ticks;
                            try {
                                // Built from UTC components but marked Local; only the tick
                                // difference is used, so the Kind has no effect on the result.
                                ticks=(new DateTime(y,d,m,0,0,0,DateTimeKind.Local)-ns).Ticks;
                                if (ticks>0) ticks+=863999999999;
                                v.timestamp=v.timestamp.AddDays(ticks/864000000000);
                            } catch {
                                var tx=v.timestamp;
                                // The year is greater than 9999 or the new date is invalid,
                                // adjust each value separately (year, month and date) and ignore invalid values
                                try {
                                    if (y!=ns.Year) tx=tx.AddYears(y-ns.Year);
                                    if (d!=ns.Month) tx=tx.AddMonths(d-ns.Month);
                                    if (m!=ns.Day) tx=tx.AddDays(m-ns.Day);
                                    v.timestamp=tx;
                                } catch {
                                    // In case there is overflow, do nothing
                                }
                            }
                        }
                    }
                }
                if (a.IsNullValue(result)) return a.PushNumber(v.ToUnixMilliseconds());
                return result;
            }
        }
    }
}
