/*
 * Exposes host data to scripts as native methods on three kinds of script object. The first is a
 * text-format prototype whose getters and setters read and write nullable font and paragraph
 * fields on an EventHandlerValue receiver. The second is a Number wrapper with its prototype, and
 * the third is a String wrapper with its prototype. Each method takes its receiver from
 * args.GetObject(), checks it, and reports a mismatch as a script type error built from
 * StringTable names. Argument evaluation and conversion return an error ScriptValue instead of
 * throwing, and the methods hand that value back, mostly through context.Propagate. Format getters
 * answer null for unset fields, and calling a format setter with no argument clears the field.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

internal abstract partial class ScriptValue : ExpressionBase
{
	internal partial class EventHandlerValue : JsObject
	{
		internal sealed partial class FontFormatPrototype : EventHandlerValue
		{
			/// <summary>
			/// StringTable keys: TypeNameId names the type in Incompatible's type error, and each
			/// member key names the member reported with it.
			/// </summary>
			private const int TypeNameId = 1990513385;
			private const int FamilyId = 1990513157;
			private const int BoldId = 1990513160;
			private const int ItalicId = 1990513171;
			private const int UnderlineId = 1990513184;
			private const int StrikethroughId = 1990513200;
			private const int SizeId = 1990520186;
			private const int ColorId = 1990518868;
			private const int AlignmentId = 1990515529;
			private const int LeftMarginId = 1990513222;
			private const int RightMarginId = 1990513239;
			private const int TopMarginId = 1990513249;
			private const int BottomMarginId = 1990513270;
			private const int LineSpacingId = 1990513280;
			private const int IndentId = 1990513302;
			private const int TabStopsId = 1990513314;
			private const int HiddenId = 1990513329;
			private const int NameId = 1990513350;
			private const int TitleId = 1990513355;
			private const int MeasureId = 1990513373;
			/// <summary>
			/// Key of the property read from a script object in SetTabStops to learn how many
			/// elements to copy.
			/// </summary>
			private const int LengthId = 1990520979;
			/// <summary>
			/// Factor between stored size and spacing values and the numbers scripts see: getters
			/// divide by 20, so a stored 240 reads as 12 (twenty twips make one point).
			/// </summary>
			private const int TwipsPerPoint = 20;

			/// <summary>
			/// Shared setter body for string fields. With no argument it sets target to null, which
			/// is how a script clears the field. Otherwise ReadStringArgument converts argument 0
			/// into target by reference, and any error it returns is propagated. On success the
			/// setter answers undefined.
			/// </summary>
			private static ScriptValue AssignString(EvalContext context, ref CallArguments args, ref string target)
			{
				if (args.GetArgCount() <= 0u)
				{
					target = null;
					return context.ReturnUndefined();
				}
				ScriptValue error = EventHandlerValue.ReadStringArgument(context, ref args, 0u, ref target, true);
				if (error != null)
					return context.Propagate(error);
				return context.ReturnUndefined();
			}

			/// <summary>
			/// Same pattern as AssignString for nullable bool fields: no argument clears the field
			/// to null, otherwise ReadBoolArgument fills it from argument 0.
			/// </summary>
			private static ScriptValue AssignBool(EvalContext context, ref CallArguments args, ref bool? target)
			{
				if (args.GetArgCount() <= 0u)
				{
					target = null;
					return context.ReturnUndefined();
				}
				ScriptValue error = EventHandlerValue.ReadBoolArgument(context, ref args, 0u, ref target, true);
				if (error != null)
					return context.Propagate(error);
				return context.ReturnUndefined();
			}

			/// <summary>
			/// Same pattern for nullable double fields. scale is passed through to
			/// ReadNumberArgument, and the matching getters divide the stored value by the same
			/// TwipsPerPoint factor their setters pass here.
			/// </summary>
			private static ScriptValue AssignNumber(EvalContext context, ref CallArguments args, ref double? target, int scale)
			{
				if (args.GetArgCount() <= 0u)
				{
					target = null;
					return context.ReturnUndefined();
				}
				ScriptValue error = EventHandlerValue.ReadNumberArgument(context, ref args, 0u, ref target, scale, true);
				if (error != null)
					return context.Propagate(error);
				return context.ReturnUndefined();
			}

			/// <summary>
			/// Builds the type error returned when the receiver is not an EventHandlerValue, naming
			/// the type and the member given by memberId; callers return it directly.
			/// </summary>
			private static ScriptValue Incompatible(EvalContext context, int memberId)
			{
				return context.ThrowTypeError(true, StringTable.GetString(TypeNameId), StringTable.GetString(memberId));
			}

			/// <summary>
			/// The getters below share this shape, some adding a conversion on the last step:
			/// reject a receiver of the wrong type, answer null when the field is unset, otherwise
			/// return the value. Null rather than an empty string lets a script tell an unset
			/// family from an empty one.
			/// </summary>
			private ScriptValue GetFamily(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, FamilyId);
				if (format.Family != null)
					return context.Return(format.Family);
				return context.ReturnNull();
			}

			private ScriptValue SetFamily(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, FamilyId);
				return AssignString(context, ref args, ref format.Family);
			}

			private ScriptValue GetBold(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, BoldId);
				// HasValue is false for a field never set or cleared by a setter with no argument;
				// that is reported as null, not false.
				if (!format.Bold.HasValue)
					return context.ReturnNull();
				return context.Return(format.Bold.Value);
			}

			private ScriptValue SetBold(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, BoldId);
				return AssignBool(context, ref args, ref format.Bold);
			}

			private ScriptValue GetItalic(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, ItalicId);
				if (!format.Italic.HasValue)
					return context.ReturnNull();
				return context.Return(format.Italic.Value);
			}

			private ScriptValue SetItalic(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, ItalicId);
				return AssignBool(context, ref args, ref format.Italic);
			}

			private ScriptValue GetUnderline(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, UnderlineId);
				if (!format.Underline.HasValue)
					return context.ReturnNull();
				return context.Return(format.Underline.Value);
			}

			private ScriptValue SetUnderline(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, UnderlineId);
				return AssignBool(context, ref args, ref format.Underline);
			}

			private ScriptValue GetStrikethrough(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, StrikethroughId);
				if (!format.Strikethrough.HasValue)
					return context.ReturnNull();
				return context.Return(format.Strikethrough.Value);
			}

			private ScriptValue SetStrikethrough(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, StrikethroughId);
				return AssignBool(context, ref args, ref format.Strikethrough);
			}

			/// <summary>
			/// The stored value is divided as a double, so fractional points survive: 240 reads as
			/// 12 and 250 as 12.5.
			/// </summary>
			private ScriptValue GetSize(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, SizeId);
				if (!format.Size.HasValue)
					return context.ReturnNull();
				return context.Return(format.Size.Value / (double)TwipsPerPoint);
			}

			private ScriptValue SetSize(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, SizeId);
				// The scale handed to ReadNumberArgument is the same factor GetSize divides by on
				// the way out.
				return AssignNumber(context, ref args, ref format.Size, TwipsPerPoint);
			}

			private ScriptValue GetColor(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, ColorId);
				if (!format.Color.HasValue)
					return context.ReturnNull();
				// ToArgb puts alpha in the top byte; masking with 0xFFFFFF keeps only red, green
				// and blue, so ARGB 0xFF336699 comes back as 0x336699 (3368601). Alpha never
				// reaches the script.
				return context.Return(format.Color.Value.ToArgb() & 0xFFFFFF);
			}

			/// <summary>
			/// ReadColorArgument is called on the format object rather than being given a field
			/// reference, so no Assign helper is used; the no-argument path still clears Color.
			/// </summary>
			private ScriptValue SetColor(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, ColorId);
				if (args.GetArgCount() <= 0u)
				{
					format.Color = null;
					return context.ReturnUndefined();
				}
				ScriptValue error = format.ReadColorArgument(context, ref args, 0u, true);
				if (error != null)
					return context.Propagate(error);
				return context.ReturnUndefined();
			}

			private ScriptValue GetAlignment(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, AlignmentId);
				if (!format.Alignment.HasValue)
					return context.ReturnNull();
				// Center, Right and Justify each map to their own string; any other TextAlignment
				// value falls into default and gets the default string.
				switch (format.Alignment.Value)
				{
					case TextAlignment.Center:
						return context.Return(StringTable.GetString(1990520161));
					case TextAlignment.Right:
						return context.Return(StringTable.GetString(1990513633));
					case TextAlignment.Justify:
						return context.Return(StringTable.GetString(1990512899));
					default:
						return context.Return(StringTable.GetString(1990520148));
				}
			}

			/// <summary>
			/// Like SetColor, ReadAlignmentArgument runs on the format object; with no argument
			/// Alignment is cleared.
			/// </summary>
			private ScriptValue SetAlignment(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, AlignmentId);
				if (args.GetArgCount() <= 0u)
				{
					format.Alignment = null;
					return context.ReturnUndefined();
				}
				ScriptValue error = format.ReadAlignmentArgument(context, ref args, 0u, true);
				if (error != null)
					return context.Propagate(error);
				return context.ReturnUndefined();
			}

			/// <summary>
			/// Margins, line spacing and indent use Size's conversion: the stored value divided by
			/// TwipsPerPoint, so a stored 1440 reads as 72, and null when unset.
			/// </summary>
			private ScriptValue GetLeftMargin(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, LeftMarginId);
				if (!format.LeftMargin.HasValue)
					return context.ReturnNull();
				return context.Return(format.LeftMargin.Value / (double)TwipsPerPoint);
			}

			private ScriptValue SetLeftMargin(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, LeftMarginId);
				return AssignNumber(context, ref args, ref format.LeftMargin, TwipsPerPoint);
			}

			private ScriptValue GetRightMargin(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, RightMarginId);
				if (!format.RightMargin.HasValue)
					return context.ReturnNull();
				return context.Return(format.RightMargin.Value / (double)TwipsPerPoint);
			}

			private ScriptValue SetRightMargin(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, RightMarginId);
				return AssignNumber(context, ref args, ref format.RightMargin, TwipsPerPoint);
			}

			private ScriptValue GetTopMargin(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, TopMarginId);
				if (!format.TopMargin.HasValue)
					return context.ReturnNull();
				return context.Return(format.TopMargin.Value / (double)TwipsPerPoint);
			}

			private ScriptValue SetTopMargin(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, TopMarginId);
				return AssignNumber(context, ref args, ref format.TopMargin, TwipsPerPoint);
			}

			private ScriptValue GetBottomMargin(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, BottomMarginId);
				if (!format.BottomMargin.HasValue)
					return context.ReturnNull();
				return context.Return(format.BottomMargin.Value / (double)TwipsPerPoint);
			}

			private ScriptValue SetBottomMargin(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, BottomMarginId);
				return AssignNumber(context, ref args, ref format.BottomMargin, TwipsPerPoint);
			}

			private ScriptValue GetLineSpacing(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, LineSpacingId);
				if (!format.LineSpacing.HasValue)
					return context.ReturnNull();
				return context.Return(format.LineSpacing.Value / (double)TwipsPerPoint);
			}

			private ScriptValue SetLineSpacing(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, LineSpacingId);
				return AssignNumber(context, ref args, ref format.LineSpacing, TwipsPerPoint);
			}

			private ScriptValue GetIndent(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, IndentId);
				if (!format.Indent.HasValue)
					return context.ReturnNull();
				return context.Return(format.Indent.Value / (double)TwipsPerPoint);
			}

			private ScriptValue SetIndent(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, IndentId);
				return AssignNumber(context, ref args, ref format.Indent, TwipsPerPoint);
			}

			/// <summary>
			/// Builds a fresh ArrayValue on every call from the int stops. Because ints are copied
			/// into FixedValueObject instances, editing the returned array changes nothing on the
			/// format until the array is passed back through SetTabStops.
			/// </summary>
			private ScriptValue GetTabStops(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, TabStopsId);
				int[] stops = format.TabStops;
				if (stops == null)
					return context.ReturnNull();
				NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
				ArrayValue array = new ArrayValue(context.GetBuilder());
				// Keys are index strings formatted with the invariant culture, so they are plain
				// digits such as "0" and "1" whatever the current culture.
				for (int index = 0; index < stops.Length; index++)
					array.SetElement(index.ToString(invariant), new FixedValueObject(stops[index]));
				array.Length = (uint)stops.Length;
				return context.Return(array);
			}

			/// <summary>
			/// Copies an array-like script object into a new int[]. It reads the object's length
			/// property, then each index from 0 to length-1, converting every value with AsInt32;
			/// for a length of 3 it reads keys "0", "1" and "2". TabStops is assigned only after
			/// every element converts, so an error partway leaves the previous stops in place.
			/// </summary>
			private ScriptValue SetTabStops(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, TabStopsId);
				if (args.GetArgCount() <= 0u)
				{
					format.TabStops = null;
					return context.ReturnUndefined();
				}
				ScriptValue value;
				ScriptValue error = args.Invoke(context, 0u, out value);
				if (error != null)
					return context.Propagate(error);
				// An argument that is not a JsObject clears the stops instead of raising an error.
				JsObject source = value as JsObject;
				if (source == null)
				{
					format.TabStops = null;
					return context.ReturnUndefined();
				}
				int count = 0;
				JsObject holder;
				// The ?? chain converts length only when the property read succeeded; either
				// failure ends the call.
				error = source.GetProperty(context, source, StringTable.GetString(LengthId), out value, out holder) ?? value.AsInt32(context, out count);
				if (error != null)
					return context.Propagate(error);
				// A negative length clears the stops; zero gives an empty array, which GetTabStops
				// reports as an empty array rather than null.
				if (count < 0)
				{
					format.TabStops = null;
					return context.ReturnUndefined();
				}
				NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
				int[] stops = new int[count];
				for (int index = 0; index < count; index++)
				{
					int stop = 0;
					error = source.GetProperty(context, source, index.ToString(invariant), out value, out holder) ?? value.AsInt32(context, out stop);
					if (error != null)
						return context.Propagate(error);
					stops[index] = stop;
				}
				format.TabStops = stops;
				return context.ReturnUndefined();
			}

			private ScriptValue GetHidden(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, HiddenId);
				if (!format.Hidden.HasValue)
					return context.ReturnNull();
				return context.Return(format.Hidden.Value);
			}

			private ScriptValue SetHidden(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, HiddenId);
				return AssignBool(context, ref args, ref format.Hidden);
			}

			private ScriptValue GetName(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, NameId);
				if (format.Name != null)
					return context.Return(format.Name);
				return context.ReturnNull();
			}

			private ScriptValue SetName(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, NameId);
				return AssignString(context, ref args, ref format.Name);
			}

			private ScriptValue GetTitle(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, TitleId);
				if (format.Title != null)
					return context.Return(format.Title);
				return context.ReturnNull();
			}

			private ScriptValue SetTitle(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, TitleId);
				return AssignString(context, ref args, ref format.Title);
			}

			/// <summary>
			/// Measures text using the receiver's family, GetFontSize() and bold/italic style, and
			/// returns a new object with six numeric properties. Argument 0 is converted to a
			/// string; an optional argument 1 becomes an integer maximum width for
			/// ElementNode.MeasureText. With no argument at all the result is undefined.
			/// </summary>
			private ScriptValue MeasureFont(EvalContext context, ref CallArguments args)
			{
				EventHandlerValue format = args.GetObject() as EventHandlerValue;
				if (format == null)
					return Incompatible(context, MeasureId);
				uint count = args.GetArgCount();
				if (count < 1u)
					return context.ReturnUndefined();
				string text = null;
				ScriptValue argument;
				ScriptValue error = args.Invoke(context, 0u, out argument) ?? argument.AsString(context, out text);
				if (error != null)
					return context.Propagate(error);
				// maxWidth stays null when only the text is given. An error from either Invoke or
				// AsInt32 falls through to the single check below.
				int? maxWidth = null;
				if (count > 1u)
				{
					error = args.Invoke(context, 1u, out argument);
					if (error == null)
					{
						int width;
						error = argument.AsInt32(context, out width);
						if (error == null)
							maxWidth = width;
					}
					if (error != null)
						return context.Propagate(error);
				}
				// For null or empty text MeasureText is skipped and the metrics keep their default
				// zero values, so the padded pair reads 4.
				ElementNode.TextMetrics metrics = default(ElementNode.TextMetrics);
				if (!string.IsNullOrEmpty(text))
				{
					// A null Bold or Italic counts as false. Bold replaces Regular and Italic is
					// OR-ed in, so both set gives Bold | Italic.
					FontStyle style = FontStyle.Regular;
					if (format.Bold.GetValueOrDefault(false))
						style = FontStyle.Bold;
					if (format.Italic.GetValueOrDefault(false))
						style |= FontStyle.Italic;
					ElementNode.MeasureText(text, maxWidth, format.Family, format.GetFontSize(), style, ref metrics);
				}
				JsObject result = new JsObject(context.GetBuilder());
				// The first four properties copy Ascent, Descent, Width and Height; the last two
				// add 4 to width and height, so a 50 by 12 measurement also reports 54 and 16.
				result.DefineProperty(StringTable.GetString(1990512913), (Binding)new DoubleValue(metrics.Ascent));
				result.DefineProperty(StringTable.GetString(1990512934), (Binding)new DoubleValue(metrics.Descent));
				result.DefineProperty(StringTable.GetString(1990520115), (Binding)new DoubleValue(metrics.Width));
				result.DefineProperty(StringTable.GetString(1990520135), (Binding)new DoubleValue(metrics.Height));
				result.DefineProperty(StringTable.GetString(1990512948), (Binding)new DoubleValue(metrics.Width + 4d));
				result.DefineProperty(StringTable.GetString(1990512961), (Binding)new DoubleValue(metrics.Height + 4d));
				return context.Return(result);
			}
		}
	}

	/// <summary>
	/// Script object wrapping a double; ToStringMethod and ValueOfMethod read Value from the
	/// receiver on each call.
	/// </summary>
	internal class NumberObject : JsObject
	{
		public double Value;

		/// <summary>
		/// Used by NumberPrototype, which supplies its own prototype and a null constructor; Value
		/// keeps its default of 0.
		/// </summary>
		protected NumberObject(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
		{
		}

		/// <summary>
		/// Ordinary Number objects link to the builder's shared Number prototype and constructor.
		/// </summary>
		public NumberObject(Builder builder, double value) : base(builder.GetRealm(), (JsObject)builder.NumberPrototypeObject, builder.NumberConstructor)
		{
			Value = value;
		}

		/// <summary>
		/// Factory for the prototype object that holds ToStringMethod and ValueOfMethod.
		/// </summary>
		public static NumberObject CreateNumber(Realm realm, NativeFunction functionPrototype, JsObject objectPrototype)
		{
			return new NumberPrototype(realm, functionPrototype, objectPrototype);
		}

		public override string ClassName()
		{
			return StringTable.GetString(1990517434);
		}

		/// <summary>
		/// The prototype is itself a NumberObject with Value 0, so calling its methods with the
		/// prototype as receiver passes the type check and works with 0.
		/// </summary>
		internal sealed class NumberPrototype : NumberObject
		{
			private const int TypeNameId = 1990517858;
			private const int ToStringId = 1990522864;
			private const int ValueOfId = 1990522446;

			public NumberPrototype(Realm realm, NativeFunction functionPrototype, JsObject objectPrototype) : base(realm, objectPrototype, null)
			{
				DefineProperty(StringTable.GetString(ToStringId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(ToStringMethod), 0), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(ValueOfId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(ValueOfMethod), 0), BindingKind.Hidden);
			}

			/// <summary>
			/// Formats the receiver's Value, optionally in a radix taken from argument 0. No
			/// argument, the ValueConstants.Instance value, radix 10, or an evaluation error that
			/// is an ErrorValue all use the plain FormatNumber call. A radix that fails strict
			/// integer conversion or lies outside 2..36 yields an empty string, not an error.
			/// </summary>
			private ScriptValue ToStringMethod(EvalContext context, ref CallArguments args)
			{
				NumberObject number = args.GetObject() as NumberObject;
				if (number == null)
					return context.ThrowTypeError(true, StringTable.GetString(TypeNameId), StringTable.GetString(ToStringId));
				if (args.GetArgCount() <= 0u)
					return context.Return(EvalContext.FormatNumber(number.Value));
				ScriptValue radixArgument;
				ScriptValue error = args.Invoke(context, 0u, out radixArgument);
				// Only ErrorValue errors are absorbed here; any other error value is returned as
				// is, without Propagate.
				if (error != null)
				{
					if (!(error is ErrorValue))
						return error;
					return context.Return(EvalContext.FormatNumber(number.Value));
				}
				if (ReferenceEquals(radixArgument, ValueConstants.Instance))
					return context.Return(EvalContext.FormatNumber(number.Value));
				int radix;
				bool valid;
				error = radixArgument.TryConvertToIntStrict(context, out valid, out radix);
				if (error != null)
					return context.RecoverAsEmptyString(error);
				if (!valid)
					return context.ReturnEmptyString();
				if (radix == 10)
					return context.Return(EvalContext.FormatNumber(number.Value));
				// Example: radix 16 reaches the two-argument call, while 1 or 37 return "".
				if (radix < 2 || radix > 36)
					return context.ReturnEmptyString();
				return context.Return(EvalContext.FormatNumber(number.Value, radix));
			}

			private ScriptValue ValueOfMethod(EvalContext context, ref CallArguments args)
			{
				NumberObject number = args.GetObject() as NumberObject;
				if (number == null)
					return context.ThrowTypeError(true, StringTable.GetString(TypeNameId), StringTable.GetString(ValueOfId));
				return context.Return(number.Value);
			}
		}
	}

	internal partial class StringValue2 : JsObject
	{
		/// <summary>
		/// Same StringTable key as the format prototype's LengthId; here it names the permanent
		/// length property.
		/// </summary>
		private const int LengthId = 1990520979;

		/// <summary>
		/// The length property is set from this value at construction and isn't recomputed if Text
		/// is later reassigned.
		/// </summary>
		public string Text;

		/// <summary>
		/// Prototype constructor: empty text with a length of 0.
		/// </summary>
		protected StringValue2(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
		{
			Text = string.Empty;
			DefineProperty(StringTable.GetString(LengthId), (Binding)FixedValueObject.Zero, BindingKind.Permanent);
		}

		/// <summary>
		/// text must not be null, since text.Length is read here to define the permanent length.
		/// </summary>
		public StringValue2(Builder builder, string text) : base(builder.GetRealm(), (JsObject)builder.StringPrototypeObject, builder.StringConstructor)
		{
			Text = text;
			DefineProperty(StringTable.GetString(LengthId), (Binding)new FixedValueObject(text.Length), BindingKind.Permanent);
		}

		/// <summary>
		/// Factory for StringFunctions, the prototype carrying the string methods.
		/// </summary>
		public static StringValue2 CreateString(Realm realm, NativeFunction functionPrototype, JsObject objectPrototype)
		{
			return new StringFunctions(realm, functionPrototype, objectPrototype);
		}

		public override string ClassName()
		{
			return StringTable.GetString(1990517455);
		}

		internal sealed partial class StringFunctions : StringValue2
		{
			/// <summary>
			/// StringTable keys for type names and method names. ValueTypeNameId is used in the
			/// errors of ValueOfMethod and ToStringMethod, MethodTypeNameId in the errors of the
			/// other methods.
			/// </summary>
			private const int ValueTypeNameId = 1990515046;
			private const int MethodTypeNameId = 1990515057;
			private const int ValueOfId = 1990522864;
			private const int ToStringId = 1990522446;
			private const int CharAtId = 1990515406;
			private const int CharCodeAtId = 1990515411;
			private const int ConcatId = 1990520853;
			private const int IndexOfId = 1990515436;
			private const int LastIndexOfId = 1990515442;
			private const int SubstringId = 1990520924;
			private const int MidId = 1990514960;
			private const int MidAliasId = 1990514981;

			public StringFunctions(Realm realm, NativeFunction functionPrototype, JsObject objectPrototype) : base(realm, objectPrototype, null)
			{
				DefineProperty(StringTable.GetString(ValueOfId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(ValueOfMethod), 0), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(ToStringId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(ToStringMethod), 0), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(CharAtId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(CharAtMethod), 0), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(CharCodeAtId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(CharCodeAtMethod), 0), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(ConcatId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(ConcatMethod), 0), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(IndexOfId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(IndexOfMethod), 2), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(LastIndexOfId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(LastIndexOfMethod), 2), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(SubstringId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(SubstringMethod), 2), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(1990514956), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(Split), 2), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(MidId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(Mid), 2), BindingKind.Hidden);
				// Mid gets a second name only when GetNameComparer treats the two names as
				// different. When it treats them as equal, a second DefineProperty would target
				// the same property, so it is skipped and Mid is bound once.
				if (!GetNameComparer().Equals(StringTable.GetString(MidId), StringTable.GetString(MidAliasId)))
					DefineProperty(StringTable.GetString(MidAliasId), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(Mid), 2), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(1990514986), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(Between), 2), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(1990515002), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(ToLowerCase), 0), BindingKind.Hidden);
				DefineProperty(StringTable.GetString(1990515028), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(ToUpperCase), 0), BindingKind.Hidden);
			}

			/// <summary>
			/// ValueOfMethod and ToStringMethod behave the same: both require a StringValue2
			/// receiver and return its Text, differing only in the member name in the type error.
			/// </summary>
			private ScriptValue ValueOfMethod(EvalContext context, ref CallArguments args)
			{
				StringValue2 value = args.GetObject() as StringValue2;
				if (value == null)
					return context.ThrowTypeError(true, StringTable.GetString(ValueTypeNameId), StringTable.GetString(ValueOfId));
				return context.Return(value.Text);
			}

			private ScriptValue ToStringMethod(EvalContext context, ref CallArguments args)
			{
				StringValue2 value = args.GetObject() as StringValue2;
				if (value == null)
					return context.ThrowTypeError(true, StringTable.GetString(ValueTypeNameId), StringTable.GetString(ToStringId));
				return context.Return(value.Text);
			}

			/// <summary>
			/// Any non-null receiver is converted with AsString; only a null receiver is rejected.
			/// Position defaults to ValueConstants.Instance with no argument, then goes through
			/// TryConvertToInt. On "abc", position 1 gives "b" and 3 gives "". Conversion failures
			/// and out-of-range positions give an empty string instead of an error.
			/// </summary>
			private ScriptValue CharAtMethod(EvalContext context, ref CallArguments args)
			{
				if (args.GetObject() == null)
					return context.ThrowTypeError(true, StringTable.GetString(MethodTypeNameId), StringTable.GetString(CharAtId));
				string text;
				ScriptValue error = args.GetObject().AsString(context, out text);
				if (error != null)
					return context.Propagate(error);
				ScriptValue position = ValueConstants.Instance;
				if (args.GetArgCount() > 0u)
				{
					error = args.Invoke(context, 0u, out position);
					// When CanProceed rejects the evaluation error, that error is returned
					// unchanged; otherwise the call continues with position.
					if (!context.CanProceed(error))
						return error;
				}
				int index;
				bool valid;
				error = position.TryConvertToInt(context, out valid, out index);
				if (error != null)
					return context.RecoverAsEmptyString(error);
				if (!valid || index < 0 || index >= text.Length)
					return context.ReturnEmptyString();
				return context.Return(text[index].ToString());
			}

			/// <summary>
			/// Same flow as CharAtMethod, but the failure value is NaN and a valid index returns
			/// the UTF-16 code unit as an int: "A" at 0 gives 65, a position past the end gives
			/// NaN.
			/// </summary>
			private ScriptValue CharCodeAtMethod(EvalContext context, ref CallArguments args)
			{
				if (args.GetObject() == null)
					return context.ThrowTypeError(true, StringTable.GetString(MethodTypeNameId), StringTable.GetString(CharCodeAtId));
				string text;
				ScriptValue error = args.GetObject().AsString(context, out text);
				if (error != null)
					return context.Propagate(error);
				ScriptValue position = ValueConstants.Instance;
				if (args.GetArgCount() > 0u)
				{
					error = args.Invoke(context, 0u, out position);
					if (!context.CanProceed(error))
						return error;
				}
				int index;
				bool valid;
				error = position.TryConvertToInt(context, out valid, out index);
				if (error != null)
					return context.RecoverAsNaN(error);
				if (!valid || index < 0 || index >= text.Length)
					return context.ReturnNaN();
				return context.Return((int)text[index]);
			}

			/// <summary>
			/// Appends each argument's string form, in order, after the receiver's string. With no
			/// arguments the receiver's string is returned; an error on any argument abandons the
			/// partial result.
			/// </summary>
			private ScriptValue ConcatMethod(EvalContext context, ref CallArguments args)
			{
				if (args.GetObject() == null)
					return context.ThrowTypeError(true, StringTable.GetString(MethodTypeNameId), StringTable.GetString(ConcatId));
				string text;
				ScriptValue error = args.GetObject().AsString(context, out text);
				if (error != null)
					return context.Propagate(error);
				uint count = args.GetArgCount();
				if (count <= 0u)
					return context.Return(text);
				StringBuilder result = new StringBuilder(text);
				for (uint index = 0u; index < count; index++)
				{
					ScriptValue argument;
					// text is reused as the conversion target for each argument; its earlier
					// content is already in the StringBuilder.
					error = args.Invoke(context, index, out argument) ?? argument.AsString(context, out text);
					if (error != null)
						return context.Propagate(error);
					result.Append(text);
				}
				return context.Return(result.ToString());
			}

			/// <summary>
			/// Clamps a start position into 0..text.Length, truncating toward zero. NaN and
			/// non-positive values give 0; on "hello", 2.7 gives 2 and 9 gives 5. The cast runs
			/// only once position is below Length, so huge doubles never overflow int.
			/// </summary>
			private static int ClampStart(string text, double position)
			{
				if (position <= 0d || double.IsNaN(position))
					return 0;
				if (position < text.Length)
					return (int)Math.Truncate(position);
				return text.Length;
			}

			/// <summary>
			/// Like ClampStart, but a negative position counts back from the end after truncation.
			/// On "hello": -2 gives 3, -7 gives 0, 2.9 gives 2, 9 gives 5 and NaN gives 0. Casts
			/// run only after the range checks, so out-of-range doubles never reach the int
			/// conversion.
			/// </summary>
			private static int ClampEnd(string text, double position)
			{
				if (double.IsNaN(position))
					return 0;
				int length = text.Length;
				position = Math.Truncate(position);
				if (position < 0d)
				{
					if (!(-position >= length))
						return length + (int)position;
					return 0;
				}
				if (!(position >= length))
					return (int)position;
				return length;
			}

			/// <summary>
			/// Searches forward with ordinal comparison and returns -1 when absent. With no
			/// argument the search string is ValueConstants.Instance's string form. The start comes
			/// from argument 1 through ClampStart, so on "banana" searching "a" from 2 returns 3.
			/// </summary>
			private ScriptValue IndexOfMethod(EvalContext context, ref CallArguments args)
			{
				if (args.GetObject() == null)
					return context.ThrowTypeError(true, StringTable.GetString(MethodTypeNameId), StringTable.GetString(IndexOfId));
				string text;
				ScriptValue error = args.GetObject().AsString(context, out text);
				if (error != null)
					return context.Propagate(error);
				string search;
				int start;
				uint count = args.GetArgCount();
				if (count <= 0u)
				{
					search = ValueConstants.Instance.AsString(context.GetBuilder());
					start = 0;
				}
				else
				{
					search = null;
					ScriptValue argument;
					error = args.Invoke(context, 0u, out argument) ?? argument.AsString(context, out search);
					if (error != null)
						return context.Propagate(error);
					if (count <= 1u)
					{
						start = 0;
					}
					else
					{
						double position = 0d;
						error = args.Invoke(context, 1u, out argument) ?? argument.AsDouble(context, out position);
						if (error != null)
							return context.Propagate(error);
						start = ClampStart(text, position);
					}
				}
				// Ordinal comparison matches char by char with no culture rules; after clamping,
				// start can equal text.Length, which IndexOf accepts.
				return context.Return(text.IndexOf(search, start, StringComparison.Ordinal));
			}

			/// <summary>
			/// Searches backward from start with ordinal comparison. Without a second argument
			/// start is text.Length. A position that is NaN or at least the length also gives
			/// text.Length, a positive one is truncated, and zero or negative gives 0. On "banana"
			/// searching "a" from 4 returns 3.
			/// </summary>
			private ScriptValue LastIndexOfMethod(EvalContext context, ref CallArguments args)
			{
				if (args.GetObject() == null)
					return context.ThrowTypeError(true, StringTable.GetString(MethodTypeNameId), StringTable.GetString(LastIndexOfId));
				string text;
				ScriptValue error = args.GetObject().AsString(context, out text);
				if (error != null)
					return context.Propagate(error);
				string search;
				int start;
				uint count = args.GetArgCount();
				if (count <= 0u)
				{
					search = ValueConstants.Instance.AsString(context.GetBuilder());
					start = 0;
				}
				else
				{
					search = null;
					ScriptValue argument;
					error = args.Invoke(context, 0u, out argument) ?? argument.AsString(context, out search);
					if (error != null)
						return context.Propagate(error);
					if (count <= 1u)
					{
						start = text.Length;
					}
					else
					{
						double position = 0d;
						error = args.Invoke(context, 1u, out argument) ?? argument.AsDouble(context, out position);
						if (error != null)
							return context.Propagate(error);
						if (position >= text.Length || double.IsNaN(position))
							start = text.Length;
						else if (position > 0d)
							start = (int)Math.Truncate(position);
						else
							start = 0;
					}
				}
				return context.Return(text.LastIndexOf(search, start, StringComparison.Ordinal));
			}

			/// <summary>
			/// Slices the receiver's string between two positions that both pass through ClampEnd,
			/// so negative values count from the end. No argument returns the whole string; one
			/// argument, or a second that is ValueConstants.Instance, slices to the end. On
			/// "hello": (1, 3) gives "el", (-3) gives "llo", and (3, 1) gives "".
			/// </summary>
			private ScriptValue SubstringMethod(EvalContext context, ref CallArguments args)
			{
				if (args.GetObject() == null)
					return context.ThrowTypeError(true, StringTable.GetString(MethodTypeNameId), StringTable.GetString(SubstringId));
				string text;
				ScriptValue error = args.GetObject().AsString(context, out text);
				if (error != null)
					return context.Propagate(error);
				uint count = args.GetArgCount();
				if (count <= 0u)
					return context.Return(text);
				double position = 0d;
				ScriptValue startArgument;
				error = args.Invoke(context, 0u, out startArgument) ?? startArgument.AsDouble(context, out position);
				if (error != null)
					return context.Propagate(error);
				int start = ClampEnd(text, position);
				if (count <= 1u)
					return context.Return(text.Substring(start));
				ScriptValue endArgument;
				error = args.Invoke(context, 1u, out endArgument);
				if (error != null)
					return context.Propagate(error);
				// The end argument is compared by reference before conversion, so only that exact
				// instance means "to the end"; any other value goes through AsDouble.
				if (ReferenceEquals(endArgument, ValueConstants.Instance))
					return context.Return(text.Substring(start));
				error = endArgument.AsDouble(context, out position);
				if (error != null)
					return context.Propagate(error);
				int end = ClampEnd(text, position);
				// A start at or past the end returns an empty string; the two positions are never
				// swapped.
				if (start >= end)
					return context.ReturnEmptyString();
				return context.Return(text.Substring(start, end - start));
			}
		}
	}
}
