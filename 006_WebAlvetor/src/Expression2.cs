/*
 * Defines the value side of a small script evaluator: number and null primitives, two error
 * values, and script-visible objects for marker styles, references and text, each with a prototype
 * built by a static Create method. Each To* conversion hands back its result through an out
 * parameter and returns an Expression2 that is null on success and otherwise is the value the
 * caller must pass on. The prototype classes register accessor or call members whose handlers
 * first check that the call target has the expected type, then read or write the target's own
 * fields. Text methods convert the target and arguments to strings or numbers before computing,
 * returning early on the first conversion that reports an error.
 */
using System;
internal abstract partial class Expression2 : RegisterOperandBase
{
	public abstract Expression2.StringValue ToFormulaText();
	public abstract bool ToBool();
	/// <summary>
	/// Every conversion below follows one contract: the result goes into the out parameter, and the
	/// returned Expression2 is null when conversion succeeded, or otherwise the value to return in
	/// its place.
	/// </summary>
	public abstract Expression2 ToText(Evaluator2 evaluator, out string text);
	public abstract Expression2 ToNumber(Evaluator2 evaluator, out double number);
	public abstract Expression2 ToInteger(Evaluator2 evaluator, out int number);
	public abstract Expression2 ToFlagAndInteger(Evaluator2 evaluator, out bool success, out int number);
	public abstract Expression2 ToFlagAndCount(Evaluator2 evaluator, out bool success, out int count);
	public abstract Expression2 ToReference(Expression2.ConversionContext context, out Expression2.ScriptObject reference);
	/// <summary>
	/// The constructor is protected, so only the nested value kinds can create instances.
	/// </summary>
	protected Expression2()
	{
	}
	/// <summary>
	/// A value needs no further work, so evaluating it yields itself in result and null, meaning no
	/// error.
	/// </summary>
	public override Expression2 EvaluateRegister(Evaluator2 evaluator, out Expression2 result)
	{
		result = this;
		return null;
	}
	/// <summary>
	/// Reuses ToInteger and casts its result, so a negative integer wraps in the default unchecked
	/// context: -1 becomes 4294967295. The cast is applied even when an error is returned, so
	/// callers must check the return value before trusting the out value.
	/// </summary>
	public Expression2 ToUInt(Evaluator2 evaluator, out uint value)
	{
		int number;
		Expression2 error = this.ToInteger(evaluator, out number);
		value = (uint)number;
		return error;
	}
	/// <summary>
	/// Same approach as ToUInt but narrowed to 16 bits, so 65537 becomes 1 and -1 becomes 65535
	/// under unchecked casting.
	/// </summary>
	public Expression2 ToUShort(Evaluator2 evaluator, out ushort value)
	{
		int number;
		Expression2 error = this.ToInteger(evaluator, out number);
		value = (ushort)number;
		return error;
	}
	/// <summary>
	/// Wraps a double; the text, integer and reference conversions all start from Value, and none
	/// of them can fail, so each To* override returns null.
	/// </summary>
	internal sealed class NumberValue : Expression2.Literal
	{
		public NumberValue()
		{
		}
		public NumberValue(double value)
		{
			this.Value = value;
		}
		/// <summary>
		/// Shared instances for the special doubles, so callers can reuse them instead of
		/// allocating a new value each time.
		/// </summary>
		public static readonly Expression2.NumberValue NaN = new Expression2.NumberValue(double.NaN);
		public static readonly Expression2.NumberValue PositiveInfinity = new Expression2.NumberValue(double.PositiveInfinity);
		public static readonly Expression2.NumberValue NegativeInfinity = new Expression2.NumberValue(double.NegativeInfinity);
		/// <summary>
		/// A public mutable field; since the static instances above are shared, writing Value on
		/// one of them changes it for every holder.
		/// </summary>
		public double Value;
		public override string ToString()
		{
			return this.Value.ToString();
		}
		public override ValueKind2 RegisterKind()
		{
			return ValueKind2.Double;
		}
		/// <summary>
		/// Zero and NaN are false and everything else is true; -0 also counts as false because -0d
		/// != 0d is false.
		/// </summary>
		public override bool ToBool()
		{
			return this.Value != 0d && !double.IsNaN(this.Value);
		}
		public override string GetText(Expression2.ConversionContext context)
		{
			return Evaluator2.FormatNumber(this.Value);
		}
		public override double GetNumber(Expression2.ConversionContext context)
		{
			return this.Value;
		}
		/// <summary>
		/// Goes through the same Evaluator2.ToInt32 helper as GetInteger and then reinterprets the
		/// bits, so an integer result of -1 comes back as 4294967295.
		/// </summary>
		public override uint GetUnsignedValue()
		{
			return (uint)Evaluator2.ToInt32(this.Value);
		}
		public override ushort GetShortValue()
		{
			return (ushort)Evaluator2.ToInt32(this.Value);
		}
		public override int GetInteger()
		{
			return Evaluator2.ToInt32(this.Value);
		}
		/// <summary>
		/// TryGetInt32 uses the converting helper, while TryGetIndex truncates. The two can
		/// disagree for fractional values, so choose the variant that matches the caller's intent.
		/// </summary>
		public override bool TryGetInt32(out int number)
		{
			return Evaluator2.TryConvertToInt32(this.Value, out number);
		}
		public override bool TryGetIndex(out int index)
		{
			return Evaluator2.TryTruncateToInt32(this.Value, out index);
		}
		public override Expression2 ToText(Evaluator2 evaluator, out string text)
		{
			text = Evaluator2.FormatNumber(this.Value);
			return null;
		}
		public override Expression2 ToNumber(Evaluator2 evaluator, out double number)
		{
			number = this.Value;
			return null;
		}
		/// <summary>
		/// Always succeeds; any range or rounding handling is left to Evaluator2.ToInt32, the same
		/// helper GetInteger uses.
		/// </summary>
		public override Expression2 ToInteger(Evaluator2 evaluator, out int number)
		{
			number = Evaluator2.ToInt32(this.Value);
			return null;
		}
		/// <summary>
		/// Here the flag, not the return value, reports whether the double converted; the return
		/// value stays null because a number never yields an error value.
		/// </summary>
		public override Expression2 ToFlagAndInteger(Evaluator2 evaluator, out bool success, out int number)
		{
			success = Evaluator2.TryConvertToInt32(this.Value, out number);
			return null;
		}
		/// <summary>
		/// Differs from ToFlagAndInteger only in using the truncating helper, matching the
		/// TryGetIndex path rather than TryGetInt32.
		/// </summary>
		public override Expression2 ToFlagAndCount(Evaluator2 evaluator, out bool success, out int count)
		{
			success = Evaluator2.TryTruncateToInt32(this.Value, out count);
			return null;
		}
		/// <summary>
		/// Boxes the number in a new script object built from the context, so each call creates a
		/// fresh Number object.
		/// </summary>
		public override Expression2 ToReference(Expression2.ConversionContext context, out Expression2.ScriptObject reference)
		{
			reference = new Expression2.Number(context, this.Value);
			return null;
		}
	}
	/// <summary>
	/// An error value whose third base argument is a fixed resolved string, with the caller
	/// supplying only the message; InvalidValue below has the same form with a different fixed
	/// string.
	/// </summary>
	internal sealed class NotFoundValue : Expression2.ErrorBase
	{
		public NotFoundValue(Expression2.ConversionContext context, string message) : base(context, message, ManifestStrings.ResolveString(-42053957))
		{
		}
	}
	internal sealed class InvalidValue : Expression2.ErrorBase
	{
		public InvalidValue(Expression2.ConversionContext context, string message) : base(context, message, ManifestStrings.ResolveString(-42054079))
		{
		}
	}
	internal partial class MarkerStyle : Expression2.SelfBoundBase<Expression2.MarkerStyle>, IMarkerStyle, IPageSettings, IDocumentHolder
	{
		/// <summary>
		/// The eight fields are the whole state of a marker style; both constructors fill them,
		/// CopyFrom duplicates them, and the prototype accessors read and write them by reference.
		/// </summary>
		private double width;
		private double height;
		private double borderWidth;
		private int count;
		private bool isFilled;
		private bool isOutlined;
		private uint color;
		private double opacity;
		/// <summary>
		/// Used by the prototype subclass, which takes realm, prototype and constructor directly
		/// and leaves every field at its type default.
		/// </summary>
		protected MarkerStyle(Expression2.Realm realm, Expression2.ScriptObject prototype, Expression2.FunctionObject constructor) : base(realm, prototype, constructor)
		{
		}
		/// <summary>
		/// Defaults for a new style: 6 by 6, border width 2, count 1, color 0xFF0000 (16711680),
		/// opacity 1, and both flags false because they are never assigned.
		/// </summary>
		public MarkerStyle(Expression2.ConversionContext context) : base(context.CreateContext(), context.boolOps, context.expFunction)
		{
			this.width = 6d;
			this.height = 6d;
			this.borderWidth = 2d;
			this.count = 1;
			this.color = 16711680u;
			this.opacity = 1d;
		}
		/// <summary>
		/// Copies the settings from a DocumentPageInfo by viewing it through IMarkerStyle, so each
		/// field takes the value of the interface getter that this class itself maps to that field.
		/// </summary>
		public MarkerStyle(Expression2.ConversionContext context, DocumentPageInfo info) : base(context.CreateContext(), context.boolOps, context.expFunction)
		{
			IMarkerStyle style = info;
			this.width = style.GetScaleX();
			this.height = style.GetScaleY();
			this.borderWidth = style.GetRotation();
			this.count = style.GetPageIndex();
			this.isFilled = style.IsLandscape();
			this.isOutlined = style.GetIsOutlined();
			// The mask 0xFFFFFF keeps the low 24 bits of the frame value and drops the top byte,
			// so the stored color never has bits above bit 23 from this path.
			this.color = (uint)(info.Frame.ToInt32() & 16777215);
			this.opacity = info.Frame.R / 255d;
		}
		/// <summary>
		/// Builds the prototype object, whose constructor registers the script accessors and the
		/// default function shown in MarkerStyleProperties.
		/// </summary>
		public static Expression2.MarkerStyle Create(Expression2.Realm realm, Expression2.FunctionObject functionPrototype, Expression2.ScriptObject prototype)
		{
			return new Expression2.MarkerStyle.MarkerStyleProperties(realm, functionPrototype, prototype);
		}
		ElementKind3 IDocumentHolder.GetDocument()
		{
			return ElementKind3.Marker;
		}
		public double GetScaleX()
		{
			return this.width;
		}
		public void SetWidth(double value)
		{
			this.width = value;
		}
		public double GetScaleY()
		{
			return this.height;
		}
		public void SetHeight(double value)
		{
			this.height = value;
		}
		public double GetRotation()
		{
			return this.borderWidth;
		}
		public void SetBorderWidth(double value)
		{
			this.borderWidth = value;
		}
		public int GetPageIndex()
		{
			return this.count;
		}
		public void SetCount(int value)
		{
			this.count = value;
		}
		public bool IsLandscape()
		{
			return this.isFilled;
		}
		public void SetIsFilled(bool value)
		{
			this.isFilled = value;
		}
		public bool GetIsOutlined()
		{
			return this.isOutlined;
		}
		public void SetIsOutlined(bool value)
		{
			this.isOutlined = value;
		}
		public uint GetColor()
		{
			return this.color;
		}
		public void SetColor(uint value)
		{
			this.color = value;
		}
		/// <summary>
		/// Casts the stored uint to int before building the Color32, so the bits pass through
		/// unchanged rather than being range-checked.
		/// </summary>
		Color32 IMarkerStyle.GetProfile()
		{
			return Color32.FromArgb((int)this.color);
		}
		public double GetOpacity()
		{
			return this.opacity;
		}
		public void SetOpacity(double value)
		{
			this.opacity = value;
		}
		/// <summary>
		/// Scales the 0 to 1 opacity to a 0 to 255 range: 1 gives 255 and 0.5 gives 127.5, with no
		/// rounding.
		/// </summary>
		double IMarkerStyle.GetScale()
		{
			return this.opacity * 255d;
		}
		/// <summary>
		/// Must list every field; a field added to the class but left out here would keep its old
		/// value on the copy target.
		/// </summary>
		protected override void CopyFrom(Expression2.MarkerStyle source)
		{
			this.width = source.width;
			this.height = source.height;
			this.borderWidth = source.borderWidth;
			this.count = source.count;
			this.isFilled = source.isFilled;
			this.isOutlined = source.isOutlined;
			this.color = source.color;
			this.opacity = source.opacity;
		}
		/// <summary>
		/// The prototype for marker styles; each property is registered as a getter and setter pair
		/// over one field of whatever MarkerStyle the script calls it on, not over the prototype's
		/// own fields.
		/// </summary>
		internal sealed class MarkerStyleProperties : Expression2.MarkerStyle
		{
			public MarkerStyleProperties(Expression2.Realm realm, Expression2.FunctionObject functionPrototype, Expression2.ScriptObject prototype) : base(realm, prototype, null)
			{
				// All eight properties use DontEnum and DontDelete, so they stay hidden from
				// enumeration and cannot be removed from the prototype.
				this.AddMember(ManifestStrings.ResolveString(-42043026), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalOpacity), new Expression2.FunctionObject.AccessorFunction(this.EvalOpacityRef)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42043378), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalWidth), new Expression2.FunctionObject.AccessorFunction(this.EvalWidthRef)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42043366), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalHeight), new Expression2.FunctionObject.AccessorFunction(this.EvalHeightRef)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42043014), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalColor), new Expression2.FunctionObject.AccessorFunction(this.EvalColorRef)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42043091), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalFilled), new Expression2.FunctionObject.AccessorFunction(this.EvalFilledRef)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42043297), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalOutlined), new Expression2.FunctionObject.AccessorFunction(this.EvalOutlinedRef)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42043218), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalCount), new Expression2.FunctionObject.AccessorFunction(this.EvalCountRef)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42043236), new Evaluator.PairEvaluator(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalBorder), new Expression2.FunctionObject.AccessorFunction(this.EvalBorderRef)), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
				// The last member is a zero-argument callable and, unlike the accessors, is also
				// marked read-only.
				this.AddMember(ManifestStrings.ResolveString(-42043354), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalDefault), 0), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
			}
			/// <summary>
			/// Every accessor begins with FromObject on the call target; a null result means the
			/// target is not a marker style, and the handler returns an error built from three
			/// resolved strings, the last being the property name.
			/// </summary>
			private Expression2 EvalOpacity(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043026));
				}
				return evaluator.PushNumber(style.opacity);
			}
			/// <summary>
			/// The setter passes the field by reference to ObjectWrapper.ReadNumber, which can
			/// therefore store the converted argument directly into this style's opacity.
			/// </summary>
			private Expression2 EvalOpacityRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043026));
				}
				return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref style.opacity);
			}
			private Expression2 EvalWidth(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043378));
				}
				return evaluator.PushNumber(style.width);
			}
			private Expression2 EvalWidthRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043378));
				}
				return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref style.width);
			}
			private Expression2 EvalHeight(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043366));
				}
				return evaluator.PushNumber(style.height);
			}
			private Expression2 EvalHeightRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043366));
				}
				return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref style.height);
			}
			private Expression2 EvalColor(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043014));
				}
				// Color is pushed as an unsigned value, so a color above int.MaxValue is not
				// reported as negative.
				return evaluator.PushUnsigned(style.color);
			}
			private Expression2 EvalColorRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043014));
				}
				// The setter goes through ReadUInt, keeping the unsigned type end to end for
				// color.
				return Expression2.ObjectWrapper.ReadUInt(evaluator, ref args, ref style.color);
			}
			private Expression2 EvalFilled(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043091));
				}
				return evaluator.PushBool(style.isOutlined);
			}
			private Expression2 EvalFilledRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043091));
				}
				return Expression2.ObjectWrapper.ReadBoolean(evaluator, ref args, ref style.isOutlined);
			}
			private Expression2 EvalOutlined(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043297));
				}
				return evaluator.PushBool(style.isFilled);
			}
			private Expression2 EvalOutlinedRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043297));
				}
				return Expression2.ObjectWrapper.ReadBoolean(evaluator, ref args, ref style.isFilled);
			}
			private Expression2 EvalCount(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043218));
				}
				// Count is pushed as an int, and its setter below goes through ReadInt, so
				// fractional input is handled by that helper rather than stored as a double.
				return evaluator.PushInt(style.count);
			}
			private Expression2 EvalCountRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043218));
				}
				return Expression2.ObjectWrapper.ReadInt(evaluator, ref args, ref style.count);
			}
			private Expression2 EvalBorder(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043236));
				}
				return evaluator.PushNumber(style.borderWidth);
			}
			private Expression2 EvalBorderRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.MarkerStyle style = Expression2.MarkerStyle.FromObject(args.GetTarget());
				if (style == null)
				{
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42042969), ManifestStrings.ResolveString(-42043236));
				}
				return Expression2.ObjectWrapper.ReadNumber(evaluator, ref args, ref style.borderWidth);
			}
			/// <summary>
			/// Delegates to the shared SelfBoundBase helper, passing the same resolved type string
			/// the accessor errors use.
			/// </summary>
			private Expression2 EvalDefault(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				return Expression2.SelfBoundBase<Expression2.MarkerStyle>.CreateDefault(evaluator, ref args, ManifestStrings.ResolveString(-42042969));
			}
		}
	}
	/// <summary>
	/// A single shared null value, enforced by the private constructor; every conversion succeeds
	/// with zero, false or a fixed resolved string.
	/// </summary>
	internal sealed class NullValue : Expression2.PrimitiveValue
	{
		private NullValue()
		{
		}
		public static readonly Expression2.NullValue Empty = new Expression2.NullValue();
		public override string ToString()
		{
			return ManifestStrings.ResolveString(-42045152);
		}
		public override ValueKind2 RegisterKind()
		{
			return ValueKind2.Null;
		}
		/// <summary>
		/// Formula text and plain text both come from the same resolved string as ToString, so all
		/// three agree.
		/// </summary>
		public override Expression2.StringValue ToFormulaText()
		{
			return new Expression2.StringValue(ManifestStrings.ResolveString(-42045152));
		}
		public override bool ToBool()
		{
			return false;
		}
		public override string GetText(Expression2.ConversionContext context)
		{
			return ManifestStrings.ResolveString(-42045152);
		}
		public override double GetNumber(Expression2.ConversionContext context)
		{
			return 0d;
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
		/// Unlike a number, null always converts: both integer paths report success with 0.
		/// </summary>
		public override bool TryGetInt32(out int number)
		{
			number = 0;
			return true;
		}
		public override bool TryGetIndex(out int index)
		{
			index = 0;
			return true;
		}
		public override Expression2 ToText(Evaluator2 evaluator, out string text)
		{
			text = ManifestStrings.ResolveString(-42045152);
			return null;
		}
		public override Expression2 ToNumber(Evaluator2 evaluator, out double number)
		{
			number = 0d;
			return null;
		}
		public override Expression2 ToInteger(Evaluator2 evaluator, out int number)
		{
			number = 0;
			return null;
		}
		public override Expression2 ToFlagAndInteger(Evaluator2 evaluator, out bool success, out int number)
		{
			number = 0;
			success = true;
			return null;
		}
		public override Expression2 ToFlagAndCount(Evaluator2 evaluator, out bool success, out int count)
		{
			count = 0;
			success = true;
			return null;
		}
		/// <summary>
		/// Null is the only conversion here that does not succeed: reference stays null and the
		/// value from context.CreateArray is returned in the error slot, so callers take the
		/// failure path.
		/// </summary>
		public override Expression2 ToReference(Expression2.ConversionContext context, out Expression2.ScriptObject reference)
		{
			reference = null;
			return context.CreateArray(null, ManifestStrings.ResolveString(-42044142));
		}
	}
	/// <summary>
	/// A script object with no fields of its own; its behavior comes from the prototype members
	/// added by ReferenceFunctions.
	/// </summary>
	internal class ReferenceValue : Expression2.ScriptObject
	{
		protected ReferenceValue(Expression2.Realm realm, Expression2.ScriptObject prototype, Expression2.FunctionObject constructor) : base(realm, prototype, constructor)
		{
		}
		/// <summary>
		/// Instances take their prototype and constructor from the context's dateOps and
		/// referenceFunction.
		/// </summary>
		public ReferenceValue(Expression2.ConversionContext context) : base(context.CreateContext(), context.dateOps, context.referenceFunction)
		{
		}
		public static Expression2.ReferenceValue Create(Expression2.Realm realm, Expression2.FunctionObject functionPrototype, Expression2.ScriptObject prototype)
		{
			return new Expression2.ReferenceValue.ReferenceFunctions(realm, functionPrototype, prototype);
		}
		public override string GetTypeName()
		{
			return ManifestStrings.ResolveString(-42044430);
		}
		/// <summary>
		/// The prototype adds two hidden string members holding the type name and one read-only
		/// callable that turns an object into text.
		/// </summary>
		internal sealed class ReferenceFunctions : Expression2.ReferenceValue
		{
			public ReferenceFunctions(Expression2.Realm realm, Expression2.FunctionObject functionPrototype, Expression2.ScriptObject prototype) : base(realm, prototype, null)
			{
				this.AddMember(ManifestStrings.ResolveString(-42044596), new Expression2.StringValue(ManifestStrings.ResolveString(-42044430)), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42055422), new Expression2.StringValue(ManifestStrings.ResolveString(-42044430)), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42047778), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalReference), 0), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
			}
			/// <summary>
			/// Produces text for the target by reading one named property from it, with GetTarget
			/// passed both as the object to search and as the receiver.
			/// </summary>
			private Expression2 EvalReference(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.ScriptObject holder;
				Expression2 value;
				Expression2 error = args.GetTarget().GetValue(evaluator, args.GetTarget(), ManifestStrings.ResolveString(-42044596), out value, out holder);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				// A string property is returned as is, with no further conversion.
				if (value is Expression2.StringValue)
				{
					return evaluator.PushOrNull(value);
				}
				// When the property is missing or undefined the fixed type name is used, so an
				// object without its own value still yields a result.
				if (value == Expression2.Undefined.Instance)
				{
					return evaluator.PushString(ManifestStrings.ResolveString(-42044430));
				}
				string text;
				// Any other value is converted with ToText, and a failing conversion goes back to
				// the caller via NullToUndefined.
				error = value.ToText(evaluator, out text);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				return evaluator.PushString(text);
			}
		}
	}
	internal partial class TextValue : Expression2.ScriptObject
	{
		/// <summary>
		/// The prototype holds empty text and a read-only length-style member of zero, so reading
		/// that member on the prototype gives 0.
		/// </summary>
		protected TextValue(Expression2.Realm realm, Expression2.ScriptObject prototype, Expression2.FunctionObject constructor) : base(realm, prototype, constructor)
		{
			this.Text = string.Empty;
			// DontDelete together with ReadOnlyFlag keeps the member fixed; it is not updated if
			// Text is later reassigned.
			this.AddMember(ManifestStrings.ResolveString(-42049091), Expression2.IntegerValue.Zero, Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
		}
		/// <summary>
		/// The integer member is set from text.Length at construction, so "abc" gets 3; a null text
		/// would throw here on the Length read.
		/// </summary>
		public TextValue(Expression2.ConversionContext context, string text) : base(context.CreateContext(), context.lookupOps, context.productFunction)
		{
			this.Text = text;
			this.AddMember(ManifestStrings.ResolveString(-42049091), new Expression2.IntegerValue(text.Length), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag);
		}
		public static Expression2.TextValue Create(Expression2.Realm realm, Expression2.FunctionObject functionPrototype, Expression2.ScriptObject prototype)
		{
			return new Expression2.TextValue.StringFunctions(realm, functionPrototype, prototype);
		}
		public override string GetTypeName()
		{
			return ManifestStrings.ResolveString(-42044447);
		}
		/// <summary>
		/// Public and writable, while the length member added in the constructor is a snapshot, so
		/// changing Text leaves the two out of step.
		/// </summary>
		public string Text;
		internal sealed partial class StringFunctions : Expression2.TextValue
		{
			/// <summary>
			/// Registers the string methods, each as a hidden callable; the last argument of each
			/// CallDef is its declared argument count, 0 or 2.
			/// </summary>
			public StringFunctions(Expression2.Realm realm, Expression2.FunctionObject functionPrototype, Expression2.ScriptObject prototype) : base(realm, prototype, null)
			{
				this.AddMember(ManifestStrings.ResolveString(-42047778), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalTextValue), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42047648), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalTextRef), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42054688), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalFind), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42054659), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalCode), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42049221), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalRepeat), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42054718), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalFindText), 2), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42054692), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalFindLast), 2), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42049166), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalSubstring), 2), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42055646), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.EvalSplit), 2), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42055618), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.Mid), 2), Expression2.ScriptObject.PropertyFlags.DontEnum);
				// Mid is registered under a second name only when the object's comparer judges the
				// two names different, which avoids adding the same key twice under a comparer
				// that treats them as equal.
				if (!this.GetComparer().Equals(ManifestStrings.ResolveString(-42055618), ManifestStrings.ResolveString(-42055669)))
				{
					this.AddMember(ManifestStrings.ResolveString(-42055669), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.Mid), 2), Expression2.ScriptObject.PropertyFlags.DontEnum);
				}
				this.AddMember(ManifestStrings.ResolveString(-42055676), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.SubstringBetween), 2), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42055660), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.ToLowerCase), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
				this.AddMember(ManifestStrings.ResolveString(-42055558), new Expression2.FunctionObject.CallDef(realm, functionPrototype, new Expression2.FunctionObject.AccessorFunction(this.ToUpperCase), 0), Expression2.ScriptObject.PropertyFlags.DontEnum);
			}
			/// <summary>
			/// Both this member and the next require a TextValue target and return its stored Text
			/// unchanged; any other target yields an error naming the member.
			/// </summary>
			private Expression2 EvalTextValue(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.TextValue textValue = args.GetTarget() as Expression2.TextValue;
				if (textValue == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055608), ManifestStrings.ResolveString(-42047778));
				}
				return evaluator.PushString(textValue.Text);
			}
			private Expression2 EvalTextRef(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				Expression2.TextValue textValue = args.GetTarget() as Expression2.TextValue;
				if (textValue == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055608), ManifestStrings.ResolveString(-42047648));
				}
				return evaluator.PushString(textValue.Text);
			}
			/// <summary>
			/// Returns the one-character string at the given position, or undefined when the
			/// position is missing as a valid integer or out of range: for "abc", 1 gives "b" and 3
			/// gives undefined.
			/// </summary>
			private Expression2 EvalFind(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				if (args.GetTarget() == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055585), ManifestStrings.ResolveString(-42054688));
				}
				string text;
				Expression2 error = args.GetTarget().ToText(evaluator, out text);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				// With no argument the position starts as Undefined.Instance, and its own
				// ToFlagAndInteger decides the index that is used.
				Expression2 position = Expression2.Undefined.Instance;
				if (args.GetArgumentCount() > 0u)
				{
					error = args.GetArgument(evaluator, 0u, out position);
					if (!evaluator.IsNullValue(error))
					{
						return error;
					}
				}
				int index;
				bool isValid;
				// ToFlagAndInteger uses the converting helper rather than truncation, so whether a
				// fractional position is accepted depends on that helper.
				error = position.ToFlagAndInteger(evaluator, out isValid, out index);
				if (error != null)
				{
					return evaluator.NullToFalse(error);
				}
				// All three checks are needed before indexing, since text[index] would throw for a
				// negative index or one at or beyond the length.
				if (!isValid || index < 0 || index >= text.Length)
				{
					return evaluator.PushUndefined();
				}
				return evaluator.PushString(text[index].ToString());
			}
			/// <summary>
			/// Same lookup as EvalFind, but pushes the UTF-16 code unit as an integer: for "AB", 0
			/// gives 65; out-of-range positions give NaN instead of undefined.
			/// </summary>
			private Expression2 EvalCode(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				if (args.GetTarget() == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055585), ManifestStrings.ResolveString(-42054659));
				}
				string text;
				Expression2 error = args.GetTarget().ToText(evaluator, out text);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				Expression2 position = Expression2.Undefined.Instance;
				if (args.GetArgumentCount() > 0u)
				{
					error = args.GetArgument(evaluator, 0u, out position);
					if (!evaluator.IsNullValue(error))
					{
						return error;
					}
				}
				int index;
				bool isValid;
				error = position.ToFlagAndInteger(evaluator, out isValid, out index);
				if (error != null)
				{
					return evaluator.NullToNaN(error);
				}
				if (!isValid || index < 0 || index >= text.Length)
				{
					return evaluator.PushNaN();
				}
				return evaluator.PushInt(text[index]);
			}
			/// <summary>
			/// Appends the text of every argument, in order, to the target's text: target "ab" with
			/// arguments "c" and "d" gives "abcd"; with no arguments the target text comes back
			/// unchanged.
			/// </summary>
			private Expression2 EvalRepeat(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				if (args.GetTarget() == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055585), ManifestStrings.ResolveString(-42049221));
				}
				Expression2 error;
				uint index;
				string text;
				error = args.GetTarget().ToText(evaluator, out text);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				uint count = args.GetArgumentCount();
				if (count <= 0u)
				{
					return evaluator.PushString(text);
				}
				System.Text.StringBuilder builder = new System.Text.StringBuilder(text);
				for (index = 0u; index < count; index++)
				{
					Expression2 argument;
					// The ?? chain runs ToText only when GetArgument reported no error, and the
					// text variable is reused for each argument after the target text was copied
					// into the builder.
					error = args.GetArgument(evaluator, index, out argument) ?? argument.ToText(evaluator, out text);
					if (error != null)
					{
						return evaluator.NullToUndefined(error);
					}
					builder.Append(text);
				}
				return evaluator.PushString(builder.ToString());
			}
			/// <summary>
			/// Clamps a start position into 0 to length: NaN and anything at or below 0 give 0, a
			/// value inside the string is truncated, and anything larger gives the length. For
			/// "hello", 2.7 gives 2 and 9 gives 5.
			/// </summary>
			private static int ClampStart(string text, double position)
			{
				if (position <= 0d || double.IsNaN(position))
				{
					return 0;
				}
				if (position < text.Length)
				{
					return (int)Math.Truncate(position);
				}
				return text.Length;
			}
			/// <summary>
			/// Truncates and clamps, but treats negative positions as offsets from the end: for
			/// "hello", -2 gives 3, -7 gives 0, 2.9 gives 2, 10 gives 5 and NaN gives 0.
			/// </summary>
			private static int ClampEnd(string text, double position)
			{
				if (double.IsNaN(position))
				{
					return 0;
				}
				int length = text.Length;
				position = Math.Truncate(position);
				if (position < 0d)
				{
					// Written as a negated comparison so the condition reads -position < length;
					// when the magnitude reaches the length the result is clamped to 0.
					if (!(-position >= length))
					{
						return length + (int)position;
					}
					return 0;
				}
				if (!(position >= length))
				{
					return (int)position;
				}
				return length;
			}
			/// <summary>
			/// Forward ordinal search: returns the index of the first match at or after the start,
			/// or -1; for "banana" searching "an" from 2 the result is 3.
			/// </summary>
			private Expression2 EvalFindText(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				if (args.GetTarget() == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055585), ManifestStrings.ResolveString(-42054718));
				}
				Expression2 error;
				int start;
				string search;
				uint count;
				string text;
				error = args.GetTarget().ToText(evaluator, out text);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				count = args.GetArgumentCount();
				if (count <= 0u)
				{
					// With no arguments the search string is the text of Undefined.Instance, so
					// the call searches for that text from the start.
					search = Expression2.Undefined.Instance.GetText(evaluator.GetEnvironment());
					start = 0;
				}
				else
				{
					search = null;
					Expression2 argument;
					error = args.GetArgument(evaluator, 0u, out argument) ?? argument.ToText(evaluator, out search);
					if (error != null)
					{
						return evaluator.NullToUndefined(error);
					}
					// A missing second argument starts the search at 0; a given one is clamped by
					// ClampStart, so negatives start at 0 and large values start at the length.
					if (count <= 1u)
					{
						start = 0;
					}
					else
					{
						double position = 0d;
						error = args.GetArgument(evaluator, 1u, out argument) ?? argument.ToNumber(evaluator, out position);
						if (error != null)
						{
							return evaluator.NullToUndefined(error);
						}
						start = ClampStart(text, position);
					}
				}
				// A start equal to the length is accepted by IndexOf and simply finds only an
				// empty search string.
				return evaluator.PushInt(text.IndexOf(search, start, System.StringComparison.Ordinal));
			}
			/// <summary>
			/// Backward ordinal search: the start position is where LastIndexOf begins looking, and
			/// it defaults to the end of the text when no position is given.
			/// </summary>
			private Expression2 EvalFindLast(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				if (args.GetTarget() == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055585), ManifestStrings.ResolveString(-42054692));
				}
				Expression2 error;
				int start;
				double position;
				string text;
				error = args.GetTarget().ToText(evaluator, out text);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				string search;
				uint count = args.GetArgumentCount();
				if (count <= 0u)
				{
					search = Expression2.Undefined.Instance.GetText(evaluator.GetEnvironment());
					start = 0;
				}
				else
				{
					search = null;
					Expression2 argument;
					error = args.GetArgument(evaluator, 0u, out argument) ?? argument.ToText(evaluator, out search);
					if (error != null)
					{
						return evaluator.NullToUndefined(error);
					}
					if (count <= 1u)
					{
						start = text.Length;
					}
					else
					{
						position = 0d;
						error = args.GetArgument(evaluator, 1u, out argument) ?? argument.ToNumber(evaluator, out position);
						if (error != null)
						{
							return evaluator.NullToUndefined(error);
						}
						// NaN and values at or past the end search from the end, positive values
						// are truncated and zero or negatives search from 0; for "hello", 2.6
						// gives 2 and -3 gives 0.
						if (position >= text.Length || double.IsNaN(position))
						{
							start = text.Length;
						}
						else if (position > 0d)
						{
							start = (int)Math.Truncate(position);
						}
						else
						{
							start = 0;
						}
					}
				}
				return evaluator.PushInt(text.LastIndexOf(search, start, System.StringComparison.Ordinal));
			}
			/// <summary>
			/// Extracts the part between two positions, both clamped by ClampEnd so negatives count
			/// from the end: for "hello", (1, -1) gives "ell" and (-3) alone gives "llo".
			/// </summary>
			private Expression2 EvalSubstring(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				if (args.GetTarget() == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055585), ManifestStrings.ResolveString(-42049166));
				}
				Expression2 error;
				string text;
				error = args.GetTarget().ToText(evaluator, out text);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				int start;
				uint count = args.GetArgumentCount();
				// With no arguments the whole text is returned unchanged.
				if (count <= 0u)
				{
					return evaluator.PushString(text);
				}
				double position = 0d;
				int end;
				Expression2 endArgument, startArgument;
				error = args.GetArgument(evaluator, 0u, out startArgument) ?? startArgument.ToNumber(evaluator, out position);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				start = ClampEnd(text, position);
				if (count <= 1u)
				{
					return evaluator.PushString(text.Substring(start));
				}
				error = args.GetArgument(evaluator, 1u, out endArgument);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				// An explicit undefined second argument is treated the same as a missing one,
				// taking everything from start to the end.
				if (endArgument == Expression2.Undefined.Instance)
				{
					return evaluator.PushString(text.Substring(start));
				}
				error = endArgument.ToNumber(evaluator, out position);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				end = ClampEnd(text, position);
				// When the clamped start is not before the end no substring is built; for "hello",
				// (3, 1) pushes undefined.
				if (start >= end)
				{
					return evaluator.PushUndefined();
				}
				return evaluator.PushString(text.Substring(start, end - start));
			}
			/// <summary>
			/// Splits the target text into a new array, with an optional separator and an optional
			/// limit on how many pieces are stored.
			/// </summary>
			private Expression2 EvalSplit(Evaluator2 evaluator, ref Expression2.CallArgs args)
			{
				if (args.GetTarget() == null)
				{
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42055585), ManifestStrings.ResolveString(-42055646));
				}
				Expression2 error;
				Expression2.ArrayObject2 result;
				string text;
				error = args.GetTarget().ToText(evaluator, out text);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				int start;
				uint index;
				int position;
				uint limit;
				System.Globalization.NumberFormatInfo format;
				Expression2.ArrayObject2 single, whole;
				int found;
				uint count = args.GetArgumentCount();
				// With no arguments, or an undefined separator below, the result is a one-element
				// array holding the whole text with Length 1.
				if (count <= 0u)
				{
					single = new Expression2.ArrayObject2(evaluator.GetEnvironment());
					single.DefineValue(ManifestStrings.ResolveString(-42046743), new Expression2.StringValue(text));
					single.Length = 1u;
					return evaluator.PushOrNull(single);
				}
				string separator;
				Expression2 separatorArgument;
				error = args.GetArgument(evaluator, 0u, out separatorArgument);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				if (separatorArgument == Expression2.Undefined.Instance)
				{
					whole = new Expression2.ArrayObject2(evaluator.GetEnvironment());
					whole.DefineValue(ManifestStrings.ResolveString(-42046743), new Expression2.StringValue(text));
					whole.Length = 1u;
					return evaluator.PushOrNull(whole);
				}
				// A missing limit means uint.MaxValue, so every piece is kept.
				if (count <= 1u)
				{
					limit = uint.MaxValue;
				}
				else
				{
					limit = 0u;
					Expression2 limitArgument;
					// The limit goes through ToUInt, so -1 wraps to 4294967295 and acts as no
					// limit; this conversion runs before the separator is converted to text.
					error = args.GetArgument(evaluator, 1u, out limitArgument) ?? limitArgument.ToUInt(evaluator, out limit);
					if (error != null)
					{
						return evaluator.NullToUndefined(error);
					}
				}
				error = separatorArgument.ToText(evaluator, out separator);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				result = new Expression2.ArrayObject2(evaluator.GetEnvironment());
				// A limit of zero returns an empty array without scanning the text.
				if (limit <= 0u)
				{
					return evaluator.PushOrNull(result);
				}
				format = System.Globalization.NumberFormatInfo.InvariantInfo;
				// An empty separator yields one element per UTF-16 code unit, keyed by
				// invariant-culture index strings; empty text then yields an empty array with
				// Length 0.
				if (separator == string.Empty)
				{
					for (position = 0; position < text.Length; position += 1)
					{
						result.DefineValue(position.ToString(format), new Expression2.StringValue(text[position].ToString()));
					}
					result.Length = (uint)text.Length;
					return evaluator.PushOrNull(result);
				}
				// Non-empty separator on empty text gives a single empty-string element rather
				// than an empty array.
				if (text == string.Empty)
				{
					result.DefineValue(ManifestStrings.ResolveString(-42046743), Expression2.StringValue.Empty);
					result.Length = 1u;
					return evaluator.PushOrNull(result);
				}
				index = 0u;
				start = 0;
				uint next;
				// The limit is checked only after a piece is stored, so at least one piece is
				// always added; for "a,b,c" with separator "," and limit 2 the loop stores "a" and
				// "b" and stops before the remainder.
				do
				{
					found = text.IndexOf(separator, start, System.StringComparison.Ordinal);
					// IndexOf returns either -1 or an index at or after start, so this test
					// catches only the no-match case and stores the rest of the text as the final
					// piece.
					if (found < start)
					{
						result.DefineValue(index.ToString(format), new Expression2.StringValue(text.Substring(start)));
						index += 1u;
						break;
					}
					result.DefineValue(index.ToString(format), new Expression2.StringValue(text.Substring(start, found - start)));
					// The next scan begins just past the separator, so "a,,b" split on "," gives
					// "a", "" and "b".
					start = found + separator.Length;
					next = index + 1u;
					index = next;
				}
				while (next < limit);
				// Length is set from the count of stored pieces, which the loop keeps in index.
				result.Length = index;
				return evaluator.PushOrNull(result);
			}
		}
	}
}
