/*
 * Binds native script objects to managed data: accessors that read or write fields of a
 * BevelEffect, a resolver node that evaluates a subject and passes the resulting object on, the
 * argument bundle each native call receives, and a date object wrapping one System.DateTime. Most
 * native accessors take an EvalContext plus CallArguments, get their receiver through
 * CallArguments.GetObject, and raise a type error through the context when the receiver has the
 * wrong type. A non-null ScriptValue from an intermediate step is treated as a completion and
 * returned at once. The date setters convert their arguments, shift the stored instant by a whole
 * number of units, then return the new epoch milliseconds.
 */
#pragma warning disable 0162, 0219, 1591
internal abstract partial class ScriptValue : ExpressionBase
{
 internal partial class BevelEffect : CloneableObject<BevelEffect>, IGlyphLayout, IBoundedShape, IFontMetrics, IDescriptor
 {
  internal sealed partial class BevelProperties : BevelEffect
  {
   /// <summary>
   /// Writes the effect's useGlobalLight flag. FromObject turns the receiver into a BevelEffect,
   /// and a null result raises a type error built from three looked-up strings. The third string is
   /// shared by each get and set pair in this class and differs between pairs. Otherwise
   /// ObjectWrapper.ReadBool stores the converted argument straight into the field by reference,
   /// and its return value becomes the call's result.
   /// </summary>
   private ScriptValue SetValueRhs(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519153));
    return ObjectWrapper.ReadBool(context, ref args, ref effect.useGlobalLight);
   }
   /// <summary>
   /// Reads direction. It shares its error strings with SetValueRhrAlt, which writes the same
   /// field, so the two act as one property.
   /// </summary>
   private ScriptValue GetValueRhr(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519168));
    return context.CreateValue(effect.direction);
   }
   private ScriptValue SetValueRhrAlt(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519168));
    // ReadInt stores into direction by reference. This is the same int that GetValueRhr returns
    // through CreateValue.
    return ObjectWrapper.ReadInt(context, ref args, ref effect.direction);
   }
   private ScriptValue GetValueRhx(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519190));
    // highlightOpacity is a double and is returned as stored. SetValueRhx writes it back through
    // ReadDouble.
    return context.CreateValue(effect.highlightOpacity);
   }
   private ScriptValue SetValueRhx(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519190));
    return ObjectWrapper.ReadDouble(context, ref args, ref effect.highlightOpacity);
   }
   private ScriptValue GetValueRhw(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519200));
    // highlightColor is an unsigned int. SetValueRhw below writes it through ReadUInt.
    return context.CreateValue(effect.highlightColor);
   }
   private ScriptValue SetValueRhw(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519200));
    return ObjectWrapper.ReadUInt(context, ref args, ref effect.highlightColor);
   }
   private ScriptValue GetValueRhq(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519218));
    // depth is a double, read here and written by SetValueRhq through ReadDouble.
    return context.CreateValue(effect.depth);
   }
   private ScriptValue SetValueRhq(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519218));
    return ObjectWrapper.ReadDouble(context, ref args, ref effect.depth);
   }
   /// <summary>
   /// Reads rather than writes: it hands blendMode to EnumToString, so the script side sees the
   /// enum as a string. AssignRhvAlt is the matching writer.
   /// </summary>
   private ScriptValue AssignRhv(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519233));
    return ObjectWrapper.EnumToString(context, ref args, effect.blendMode);
   }
   private ScriptValue AssignRhvAlt(EvalContext context, ref CallArguments args)
   {
    BevelEffect effect = BevelEffect.FromObject(args.GetObject());
    if (effect == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519548), StringTable.Lookup(1990519252), StringTable.Lookup(1990519233));
    // ReadEnum converts the argument into blendMode by reference, the reverse of EnumToString in
    // AssignRhv.
    return ObjectWrapper.ReadEnum(context, ref args, ref effect.blendMode);
   }
   /// <summary>
   /// Does no receiver check. It forwards the whole call to
   /// CloneableObject&lt;BevelEffect&gt;.InvokeBase with one looked-up string, the same second
   /// string the type errors in this class pass.
   /// </summary>
   private ScriptValue DelegateToBase(EvalContext context, ref CallArguments args)
   {
    return CloneableObject<BevelEffect>.InvokeBase(context, ref args, StringTable.Lookup(1990519252));
   }
  }
 }

 /// <summary>
 /// Node that evaluates in two stages. ResolveSubject runs first, and then the value popped from
 /// the context becomes the receiver for ResolveNext. Subclasses supply ResolveSubject and may
 /// override ResolveNext.
 /// </summary>
 private abstract class ResolverBase : IndexAccessNode
 {
  /// <summary>
  /// Returning null lets evaluation continue. Any non-null value stops Execute and Evaluate, and
  /// that value becomes their result.
  /// </summary>
  protected abstract ScriptValue ResolveSubject(EvalContext context, ref ParameterBinding binding);
  protected ResolverBase(Realm realm, NativeFunction function, JsObject owner, int index) : base(realm, function, owner, index)
  {
  }

  /// <summary>
  /// The default second stage does nothing and returns null, so a subclass that only needs the
  /// subject still completes.
  /// </summary>
  protected virtual ScriptValue ResolveNext(EvalContext context, ref CallArguments args)
  {
   return null;
  }

  /// <summary>
  /// Sealed, so every subclass keeps this order: subject first, then the pop, then the second stage
  /// on a fresh binding.
  /// </summary>
  public sealed override ScriptValue Execute(EvalContext context, ref CallArguments args)
  {
   ScriptValue result = ResolveSubject(context, ref args.Subject);
   if (result != null)
    return result;
   ScriptValue value;
   // PopValue removes the value and reports any failure through its return. The popped value is
   // only used when that return is null.
   result = context.PopValue(out value);
   if (result != null)
    return result;
   JsObject target = value as JsObject;
   // A value that is not a JsObject, including a popped null, ends the call with null, and
   // ResolveNext is never reached.
   if (target == null)
    return null;
   // Builds a new binding with the target's Parent as owner and the popped object as target,
   // keeping the original argument source. ResolveNext therefore sees the popped object as its
   // receiver, while the caller's args stay as they were.
   CallArguments next = new CallArguments(new ParameterBinding(target.Parent, target), args.Scope);
   result = ResolveNext(context, ref next);
   // On an abnormal completion, the exception taken from the context is returned when
   // TakeException yields one, and the raw result otherwise.
   if (!context.IsNormalCompletion(result))
    return context.TakeException() ?? result;
   return result;
  }

  /// <summary>
  /// Entry point used when arguments are not yet evaluated. EvaluateArguments fills the source and
  /// any failure it reports is returned unchanged. The binding and source are then wrapped in a
  /// CallArguments for the overload below.
  /// </summary>
  public ScriptValue Evaluate(EvalContext context, ref ParameterBinding binding)
  {
   ArgumentSource source;
   ScriptValue result = EvaluateArguments(context, out source);
   if (result != null)
    return result;
   CallArguments args = new CallArguments(ref binding, source);
   return Evaluate(context, ref args);
  }

  /// <summary>
  /// Unlike Execute, this keeps the caller's binding and stores the popped value on its target's
  /// BoundObject. ResolveNext then runs against the same args with that object attached.
  /// </summary>
  public ScriptValue Evaluate(EvalContext context, ref CallArguments args)
  {
   ScriptValue result = ResolveSubject(context, ref args.Subject);
   if (result != null)
    return result;
   ScriptValue value;
   result = context.PopValue(out value);
   if (result != null)
    return result;
   // The as cast leaves BoundObject null when the popped value is not an object, and the second
   // stage still runs in that case, whereas Execute stops.
   args.GetObject().BoundObject = value as JsObject;
   result = ResolveNext(context, ref args);
   if (!context.IsNormalCompletion(result))
    return context.TakeException() ?? result;
   return result;
  }
 }

 /// <summary>
 /// Auto layout lets the runtime order the two fields. Native accessors receive this struct by ref,
 /// so Subject can be changed in place.
 /// </summary>
 [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
 internal struct CallArguments
 {
  /// <summary>
  /// Receiver binding. It is a field rather than a property so that it can be passed by ref, as
  /// ResolverBase does with args.Subject.
  /// </summary>
  public ParameterBinding Subject;
  /// <summary>
  /// Source of the call's arguments. It may be null, and GetArgCount then reports zero arguments.
  /// </summary>
  internal readonly ArgumentSource Scope;
  public CallArguments(ref ParameterBinding subject, ArgumentSource scope)
  {
   Subject = subject;
   Scope = scope;
  }

  public CallArguments(ParameterBinding subject, ArgumentSource scope)
  {
   Subject = subject;
   Scope = scope;
  }

  public JsObject GetOwner()
  {
   return Subject.Owner;
  }

  public JsObject GetObject()
  {
   return Subject.Target;
  }

  public uint GetArgCount()
  {
   if (Scope != null)
    return Scope.GetCount();
   return 0u;
  }

  /// <summary>
  /// Reads argument number index into value and returns a failure, or null on success. Scope is
  /// used without a null check, so every caller in this file first confirms that GetArgCount
  /// exceeds index.
  /// </summary>
  public ScriptValue Invoke(EvalContext context, uint index, out ScriptValue value)
  {
   return Scope.GetItem(context, index, out value);
  }
 }

 internal sealed class Label : NamedValue
 {
  /// <summary>
  /// The third base argument is a fixed looked-up string, so only the builder and the name vary
  /// between labels.
  /// </summary>
  public Label(Builder builder, string name) : base(builder, name, StringTable.Lookup(1990516262))
  {
  }
 }

 internal partial class DateTimeValue : JsObject
 {
  /// <summary>
  /// The wrapped moment. Its Kind decides how ToLocalTime treats it: a Utc or Unspecified value is
  /// shifted into the local zone, and a Local value is returned as is. SetEpochMilliseconds stores
  /// a Utc value.
  /// </summary>
  private System.DateTime instant;
  /// <summary>
  /// Leaves instant at default(DateTime), midnight of year 1, with Unspecified Kind.
  /// DateTimeProperties is built through this constructor.
  /// </summary>
  protected DateTimeValue(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
  {
  }

  /// <summary>
  /// Wraps a managed value. The builder's realm is used, with ObjectPrototype as prototype and
  /// FunctionPrototype as the third base argument.
  /// </summary>
  public DateTimeValue(Builder builder, System.DateTime value) : base(builder.GetRealm(), (JsObject)builder.ObjectPrototype, builder.FunctionPrototype)
  {
   instant = value;
  }

  /// <summary>
  /// Returns the subclass that carries the native date functions on itself, so objects made here
  /// expose the full reader and setter set.
  /// </summary>
  public static DateTimeValue Create(Realm realm, NativeFunction function, JsObject prototype)
  {
   return new DateTimeProperties(realm, function, prototype);
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override string GetName()
  {
   return StringTable.Lookup(1990519657);
  }

  /// <summary>
  /// Milliseconds since the Unix epoch, with any fractional part kept. DateTime subtraction
  /// compares raw ticks and ignores Kind, so the count runs from the epoch in whatever clock
  /// instant is stored in. For example, an instant of 1970-01-02 00:00 gives 86,400,000.
  /// </summary>
  private double ToEpochMilliseconds()
  {
   return (instant - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
  }

  internal sealed partial class DateTimeProperties : DateTimeValue
  {
   /// <summary>
   /// Registers the native date functions on this object, each bound to the same realm and
   /// function. The fourth argument is 0 for readers and 1 for setters. Local readers convert
   /// instant with ToLocalTime first, while the others read its fields as stored.
   /// </summary>
   public DateTimeProperties(Realm realm, NativeFunction function, JsObject prototype) : base(realm, prototype, null)
   {
    // FormatLocalTime and ReadEpochMs are added as DontEnum, and each later function is added as
    // Permanent.
    DefineProperty(StringTable.Lookup(1990522864), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(FormatLocalTime), 0), JsObject.BindingKind.DontEnum);
    DefineProperty(StringTable.Lookup(1990522446), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadEpochMs), 0), JsObject.BindingKind.DontEnum);
    DefineProperty(StringTable.Lookup(1990522523), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalDay), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522537), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalDayOfWeek), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522558), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalYear), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522568), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalHour), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522591), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalMillisecond), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522613), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalMinute), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522118), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalMonthIndex), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522133), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalSecond), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522150), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadEpochMilliseconds), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522164), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadUtcOffsetMinutes), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522188), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadDay), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522205), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadDayOfWeek), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522221), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadYear), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522234), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadHour), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522260), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadMillisecond), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522285), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadMinute), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522297), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadMonthIndex), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522315), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadSecond), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522343), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadYearSince1900), 0), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522352), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(ReadLocalYearSince1900), 0), JsObject.BindingKind.Permanent);
    // From here on, the setters declare one argument, though SetLocalDate and SetLocalMonthDay
    // read more from the argument source at run time.
    DefineProperty(StringTable.Lookup(1990521862), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetLocalDay), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990521876), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetLocalDate), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990521894), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetLocalHour), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990521909), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetLocalMillisecond), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990521923), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetLocalMinute), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990521948), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetLocalMonthDay), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990521955), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetLocalSecond), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990521980), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetEpochMilliseconds), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990521986), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetDay), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522003), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetDate), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522024), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetTime), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522042), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetMillisecond), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522067), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetMinuteSecondMillisecond), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522095), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetMonthDay), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990522105), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetSecondMillisecond), 1), JsObject.BindingKind.Permanent);
    DefineProperty(StringTable.Lookup(1990519573), new NativeFunction.FunctionCall(realm, function, new NativeFunction.Accessor(SetYear), 1), JsObject.BindingKind.Permanent);
   }

   /// <summary>
   /// Formats the local time together with its UTC offset as hours and minutes. It uses a looked-up
   /// format string under the invariant culture, so the output does not follow the current
   /// culture's settings.
   /// </summary>
   private ScriptValue FormatLocalTime(EvalContext context, ref CallArguments args)
   {
    int minutes, hours;
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522864));
    System.DateTime local = date.instant.ToLocalTime();
    // A DateTimeOffset built from a Local-kind DateTime takes the local zone's offset at that
    // moment, so daylight saving is reflected.
    System.TimeSpan offset = new System.DateTimeOffset(local).Offset;
    // Offset days are folded into hours. DateTimeOffset limits offsets to fourteen hours either
    // way, so Days is zero here and the fold adds nothing.
    hours = 24 * offset.Days + offset.Hours;
    minutes = offset.Minutes;
    // TimeSpan gives hours and minutes with the same sign, so a negative offset has negative
    // minutes. The minutes are made positive and the sign stays on the hours. For example, -3:30
    // comes in as hours -3 and minutes -30, and leaves as hours -3 and minutes 30.
    if (minutes < 0)
    {
     minutes = -minutes;
    }
    // Three format arguments are passed: the local DateTime, the signed hours and the unsigned
    // minutes.
    return context.CreateValue(string.Format((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, StringTable.Lookup(1990519607), local, hours, minutes));
   }

   /// <summary>
   /// Returns the same value as ReadEpochMilliseconds, but under the hidden DontEnum name.
   /// </summary>
   private ScriptValue ReadEpochMs(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522446));
    return context.CreateValue(date.ToEpochMilliseconds());
   }

   private ScriptValue ReadLocalDay(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522523));
    // Day of the month in local time, from 1 to 31.
    return context.CreateValue(date.instant.ToLocalTime().Day);
   }

   private ScriptValue ReadLocalDayOfWeek(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522537));
    // Casting DayOfWeek gives 0 for Sunday through 6 for Saturday.
    return context.CreateValue((int)date.instant.ToLocalTime().DayOfWeek);
   }

   private ScriptValue ReadLocalYear(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522558));
    return context.CreateValue(date.instant.ToLocalTime().Year);
   }

   private ScriptValue ReadLocalHour(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522568));
    return context.CreateValue(date.instant.ToLocalTime().Hour);
   }

   private ScriptValue ReadLocalMillisecond(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522591));
    // Millisecond part of the local time, from 0 to 999.
    return context.CreateValue(date.instant.ToLocalTime().Millisecond);
   }

   private ScriptValue ReadLocalMinute(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522613));
    return context.CreateValue(date.instant.ToLocalTime().Minute);
   }

   private ScriptValue ReadLocalMonthIndex(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522118));
    // DateTime months are 1-based, so subtracting one gives 0 for January and 11 for December.
    return context.CreateValue(date.instant.ToLocalTime().Month - 1);
   }

   private ScriptValue ReadLocalSecond(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522133));
    return context.CreateValue(date.instant.ToLocalTime().Second);
   }

   private ScriptValue ReadEpochMilliseconds(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522150));
    return context.CreateValue(date.ToEpochMilliseconds());
   }

   private ScriptValue ReadUtcOffsetMinutes(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522164));
    // Offset of the local zone at this moment in minutes, positive east of UTC: a zone at UTC+2
    // gives 120 and one at UTC-5 gives -300. Passing the local time lets daylight saving apply.
    return context.CreateValue(System.TimeZoneInfo.Local.GetUtcOffset(date.instant.ToLocalTime()).TotalMinutes);
   }

   private ScriptValue ReadDay(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522188));
    // Reads the stored instant directly, with no zone conversion, as do the readers down to
    // ReadYearSince1900.
    return context.CreateValue(date.instant.Day);
   }

   private ScriptValue ReadDayOfWeek(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522205));
    return context.CreateValue((int)date.instant.DayOfWeek);
   }

   private ScriptValue ReadYear(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522221));
    return context.CreateValue(date.instant.Year);
   }

   private ScriptValue ReadHour(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522234));
    return context.CreateValue(date.instant.Hour);
   }

   private ScriptValue ReadMillisecond(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522260));
    return context.CreateValue(date.instant.Millisecond);
   }

   private ScriptValue ReadMinute(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522285));
    return context.CreateValue(date.instant.Minute);
   }

   private ScriptValue ReadMonthIndex(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522297));
    return context.CreateValue(date.instant.Month - 1);
   }

   private ScriptValue ReadSecond(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522315));
    return context.CreateValue(date.instant.Second);
   }

   private ScriptValue ReadYearSince1900(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522343));
    // Year minus 1900, so 2024 gives 124. Years before 1900 give negative numbers.
    return context.CreateValue(date.instant.Year - 1900);
   }

   private ScriptValue ReadLocalYearSince1900(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990522352));
    return context.CreateValue(date.instant.ToLocalTime().Year - 1900);
   }

   /// <summary>
   /// Moves the date to another day of the current local month, keeping the time of day, and
   /// returns the new epoch milliseconds.
   /// </summary>
   private ScriptValue SetLocalDay(EvalContext context, ref CallArguments args)
   {
    long delta;
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990521862));
    ScriptValue result = null;
    if (args.GetArgCount() > 0u)
    {
     int day;
     bool converted = false;
     day = 0;
     ScriptValue arg;
     // If Invoke fails, the conversion never runs and converted stays false. The date is then left
     // alone and the failure is returned at the end.
     result = args.Invoke(context, 0u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out day);
     if (converted)
     {
      System.DateTime local = date.instant.ToLocalTime();
      // Setting the current day changes nothing and skips the arithmetic.
      if (day != local.Day)
      {
       try
       {
        // Difference in ticks from now to local midnight of the target day. One day is
        // 864000000000 ticks. Adding one less than that before dividing rounds a positive
        // difference up, while a negative one truncates toward zero, and both recover the
        // calendar-day count. From local 10 March 15:00, day 12 gives +33 hours, rounded up to 2
        // days, and day 8 gives -63 hours, truncated to -2. The time of day is kept.
        delta = (new System.DateTime(local.Year, local.Month, day, 0, 0, 0, System.DateTimeKind.Local) - local).Ticks;
        if (delta > 0L)
         delta += 863999999999L;
        delta /= 864000000000L;
       }
       catch
       {
        // The DateTime constructor throws for a day outside the month, such as 0 or 32. The plain
        // difference is used instead, so day 32 from 10 March moves 22 days to 1 April.
        delta = day - local.Day;
       }
       try
       {
        // The day count is added to the stored instant, not the local copy, so its Kind is kept.
        // An add past the DateTime range throws, and the catch leaves the date unchanged.
        date.instant = date.instant.AddDays((double)delta);
       }
       catch
       {
       }
      }
     }
    }
    // On a normal completion the current epoch milliseconds are reported, whether or not the date
    // changed. Otherwise the conversion's failure is returned.
    if (context.IsNormalCompletion(result))
     return context.CreateValue(date.ToEpochMilliseconds());
    return result;
   }

   /// <summary>
   /// Sets the local year, and optionally a zero-based month and a day, keeping the time of day.
   /// Month and day default to the current local values when their arguments are absent.
   /// </summary>
   private ScriptValue SetLocalDate(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990521876));
    int month;
    ScriptValue result = null;
    if (args.GetArgCount() > 0u)
    {
     bool converted = false;
     int day;
     int year = 0;
     month = 0;
     day = 0;
     ScriptValue arg;
     result = args.Invoke(context, 0u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out year);
     // Each later argument is read only if the one before it converted, so a bad year stops the
     // month and day from being read at all.
     if (converted && args.GetArgCount() > 1u)
     {
      converted = false;
      result = args.Invoke(context, 1u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out month);
     }
     if (converted && args.GetArgCount() > 2u)
     {
      converted = false;
      result = args.Invoke(context, 2u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out day);
     }
     if (converted)
     {
      System.DateTime local = date.instant.ToLocalTime();
      // The script month is zero-based and is raised by one here. Only an absent month takes the
      // local month unchanged.
      if (args.GetArgCount() <= 1u)
       month = local.Month;
      else
       month++;
      if (args.GetArgCount() <= 2u)
       day = local.Day;
      if (year != local.Year || month != local.Month || day != local.Day)
      {
       try
       {
        // Uses the same whole-day rounding as SetLocalDay, on the difference to local midnight of
        // the requested date, and applies it in one AddDays.
        long ticks = (new System.DateTime(year, month, day, 0, 0, 0, System.DateTimeKind.Local) - local).Ticks;
        if (ticks > 0L)
         ticks += 863999999999L;
        date.instant = date.instant.AddDays((double)(ticks / 864000000000L));
       }
       catch
       {
        // Fallback for a date that does not exist, applied to the stored instant in order: years,
        // then months, then days. From local 10 March 2024 with arguments 2025, 1, 30, the date 30
        // February throws, so the steps give 10 March 2025, then 10 February 2025, then 20 days on
        // to 2 March 2025.
        System.DateTime adjusted = date.instant;
        try
        {
         if (year != local.Year)
          adjusted = adjusted.AddYears(year - local.Year);
         if (month != local.Month)
          adjusted = adjusted.AddMonths(month - local.Month);
         if (day != local.Day)
          adjusted = adjusted.AddDays((double)(day - local.Day));
         // Assigned only after every step succeeds, so a throw in any step leaves the date as it
         // was.
         date.instant = adjusted;
        }
        catch
        {
        }
       }
      }
     }
    }
    if (context.IsNormalCompletion(result))
     return context.CreateValue(date.ToEpochMilliseconds());
    return result;
   }

   /// <summary>
   /// Sets the local hour, keeping the minutes, seconds and smaller parts.
   /// </summary>
   private ScriptValue SetLocalHour(EvalContext context, ref CallArguments args)
   {
    long delta;
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990521894));
    ScriptValue result = null;
    if (args.GetArgCount() > 0u)
    {
     int hour;
     bool converted = false;
     hour = 0;
     ScriptValue arg;
     result = args.Invoke(context, 0u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out hour);
     if (converted)
     {
      System.DateTime local = date.instant.ToLocalTime();
      if (hour != local.Hour)
      {
       try
       {
        // One hour is 36000000000 ticks. The target is the new hour at minute zero, so the
        // rounding drops the part below the hour. From 10:25, hour 13 gives +2:35, rounded up to 3
        // hours, and hour 8 gives -2:25, truncated to -2, leaving 13:25 and 08:25.
        delta = (new System.DateTime(local.Year, local.Month, local.Day, hour, 0, 0, System.DateTimeKind.Local) - local).Ticks;
        if (delta > 0L)
         delta += 35999999999L;
        delta /= 36000000000L;
       }
       catch
       {
        // An hour outside 0 to 23 makes the constructor throw, and the raw difference is used
        // instead. So hour 25 from 10:25 adds 15 hours, giving 01:25 the next day.
        delta = hour - local.Hour;
       }
       try
       {
        date.instant = date.instant.AddHours((double)delta);
       }
       catch
       {
       }
      }
     }
    }
    if (context.IsNormalCompletion(result))
     return context.CreateValue(date.ToEpochMilliseconds());
    return result;
   }

   /// <summary>
   /// Sets the local millisecond, keeping every larger part of the time.
   /// </summary>
   private ScriptValue SetLocalMillisecond(EvalContext context, ref CallArguments args)
   {
    long delta;
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990521909));
    ScriptValue result = null;
    if (args.GetArgCount() > 0u)
    {
     int millisecond;
     bool converted = false;
     millisecond = 0;
     ScriptValue arg;
     result = args.Invoke(context, 0u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out millisecond);
     if (converted)
     {
      System.DateTime local = date.instant.ToLocalTime();
      if (millisecond != local.Millisecond)
      {
       try
       {
        // One millisecond is 10000 ticks, and the ticks below it are dropped by the rounding, as
        // the sub-hour part is in SetLocalHour. A value outside 0 to 999 throws and falls back to
        // the plain difference, so 1500 from 200 adds 1300 ms.
        delta = (new System.DateTime(local.Year, local.Month, local.Day, local.Hour, local.Minute, local.Second, millisecond, System.DateTimeKind.Local) - local).Ticks;
        if (delta > 0L)
         delta += 9999L;
        delta /= 10000L;
       }
       catch
       {
        delta = millisecond - local.Millisecond;
       }
       try
       {
        date.instant = date.instant.AddMilliseconds((double)delta);
       }
       catch
       {
       }
      }
     }
    }
    if (context.IsNormalCompletion(result))
     return context.CreateValue(date.ToEpochMilliseconds());
    return result;
   }

   /// <summary>
   /// Sets the local minute, keeping the hour and the smaller parts.
   /// </summary>
   private ScriptValue SetLocalMinute(EvalContext context, ref CallArguments args)
   {
    long delta;
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990521923));
    ScriptValue result = null;
    if (args.GetArgCount() > 0u)
    {
     int minute;
     bool converted = false;
     minute = 0;
     ScriptValue arg;
     result = args.Invoke(context, 0u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out minute);
     if (converted)
     {
      System.DateTime local = date.instant.ToLocalTime();
      if (minute != local.Minute)
      {
       try
       {
        // One minute is 600000000 ticks, and the seconds below it are dropped by the rounding. A
        // minute outside 0 to 59 falls back to the raw difference, so 75 from :50 adds 25 minutes,
        // into the next hour at :15.
        delta = (new System.DateTime(local.Year, local.Month, local.Day, local.Hour, minute, 0, System.DateTimeKind.Local) - local).Ticks;
        if (delta > 0L)
         delta += 599999999L;
        delta /= 600000000L;
       }
       catch
       {
        delta = minute - local.Minute;
       }
       try
       {
        date.instant = date.instant.AddMinutes((double)delta);
       }
       catch
       {
       }
      }
     }
    }
    if (context.IsNormalCompletion(result))
     return context.CreateValue(date.ToEpochMilliseconds());
    return result;
   }

   /// <summary>
   /// Works like SetLocalDate without the year. It takes a zero-based month, always raised by one,
   /// and an optional day that defaults to the local day.
   /// </summary>
   private ScriptValue SetLocalMonthDay(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990521948));
    int month, day;
    ScriptValue result = null;
    if (args.GetArgCount() > 0u)
    {
     bool converted = false;
     month = 0;
     day = 0;
     ScriptValue arg;
     result = args.Invoke(context, 0u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out month);
     if (converted && args.GetArgCount() > 1u)
     {
      converted = false;
      result = args.Invoke(context, 1u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out day);
     }
     if (converted)
     {
      System.DateTime local = date.instant.ToLocalTime();
      month++;
      if (args.GetArgCount() <= 1u)
       day = local.Day;
      if (month != local.Month || day != local.Day)
      {
       try
       {
        // The target is local midnight of the new month and day in the current local year, with
        // the same whole-day rounding as SetLocalDay.
        long ticks = (new System.DateTime(local.Year, month, day, 0, 0, 0, System.DateTimeKind.Local) - local).Ticks;
        if (ticks > 0L)
         ticks += 863999999999L;
        date.instant = date.instant.AddDays((double)(ticks / 864000000000L));
       }
       catch
       {
        // Fallback applies months first, then days. From local 31 January with arguments 1, 31,
        // the date 31 February throws. AddMonths then clamps to the last day of February, and the
        // day step is skipped because 31 equals the current local day.
        System.DateTime adjusted = date.instant;
        try
        {
         if (month != local.Month)
          adjusted = adjusted.AddMonths(month - local.Month);
         if (day != local.Day)
          adjusted = adjusted.AddDays((double)(day - local.Day));
         date.instant = adjusted;
        }
        catch
        {
        }
       }
      }
     }
    }
    if (context.IsNormalCompletion(result))
     return context.CreateValue(date.ToEpochMilliseconds());
    return result;
   }

   /// <summary>
   /// Sets the local second, keeping the larger parts and the fraction below it.
   /// </summary>
   private ScriptValue SetLocalSecond(EvalContext context, ref CallArguments args)
   {
    long delta;
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990521955));
    ScriptValue result = null;
    if (args.GetArgCount() > 0u)
    {
     int second;
     bool converted = false;
     second = 0;
     ScriptValue arg;
     result = args.Invoke(context, 0u, out arg) ?? arg.TryConvertToIntStrict(context, out converted, out second);
     if (converted)
     {
      System.DateTime local = date.instant.ToLocalTime();
      if (second != local.Second)
      {
       try
       {
        // One second is 10000000 ticks, and the sub-second ticks are dropped by the rounding. A
        // second outside 0 to 59 uses the raw difference instead.
        delta = (new System.DateTime(local.Year, local.Month, local.Day, local.Hour, local.Minute, second, System.DateTimeKind.Local) - local).Ticks;
        if (delta > 0L)
         delta += 9999999L;
        delta /= 10000000L;
       }
       catch
       {
        delta = second - local.Second;
       }
       try
       {
        date.instant = date.instant.AddSeconds((double)delta);
       }
       catch
       {
       }
      }
     }
    }
    if (context.IsNormalCompletion(result))
     return context.CreateValue(date.ToEpochMilliseconds());
    return result;
   }

   /// <summary>
   /// Replaces the instant with the Unix epoch plus the argument in milliseconds. The value is
   /// stored with Utc Kind, so the local readers convert it.
   /// </summary>
   private ScriptValue SetEpochMilliseconds(EvalContext context, ref CallArguments args)
   {
    DateTimeValue date = args.GetObject() as DateTimeValue;
    if (date == null)
     return context.ThrowTypeError(true, StringTable.Lookup(1990519579), StringTable.Lookup(1990521980));
    ScriptValue result = null;
    if (args.GetArgCount() > 0u)
    {
     ScriptValue arg;
     double milliseconds = 0d;
     result = args.Invoke(context, 0u, out arg) ?? arg.AsDouble(context, out milliseconds);
     // Tests for null directly rather than calling IsNormalCompletion, so any value returned by
     // Invoke or AsDouble skips the write.
     if (result == null)
     {
      try
      {
       // A value beyond the DateTime range makes AddMilliseconds throw. The catch keeps the old
       // instant, and the return below then reports the unchanged time.
       date.instant = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(milliseconds);
      }
      catch
      {
      }
     }
    }
    if (context.IsNormalCompletion(result))
     return context.CreateValue(date.ToEpochMilliseconds());
    return result;
   }
  }
 }
}
#pragma warning restore 0162, 0219, 1591
