/*
 * Exposes native objects to a script engine: an affine matrix whose script methods read, combine
 * and apply six coefficients; a stroke-style object with line width, miter limit and line cap
 * accessors; and a text-format object whose nullable style fields are filled from positional call
 * arguments. Each script-callable method first casts or resolves the object from args.GetObject()
 * to its expected type and returns a type error if that fails, so a call on the wrong receiver
 * never touches state. Arguments are fetched with args.Invoke and then converted with GetNumber,
 * GetInt or GetString. The first failure is returned at once, and any fields already written stay
 * as they are. Script names are bound in the constructors of the nested prototype classes through
 * AddMemberWithFlags, as accessor pairs or methods.
 */
using System;
using System.Runtime.InteropServices;

internal abstract partial class ScriptValue : ExpressionBase
{
	internal partial class AffineTransform : ScriptValue.JsObject
	{
		internal sealed partial class AffineProperties : ScriptValue.AffineTransform
		{
			/// <summary>
			/// Passes the matrix's TranslateY field by reference to PointValue.ApplyRangeOffset
			/// together with 0.0, so that helper works on the stored field in place rather than on
			/// a copy; the receiver check before it keeps a non-matrix receiver away from the
			/// field.
			/// </summary>
			private ScriptValue ReadTranslateY(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520760));
				}
				return ScriptValue.PointValue.ApplyRangeOffset(context, ref args, ref matrix.TranslateY, 0.0);
			}
			/// <summary>
			/// Builds a string by joining the six coefficients, each formatted with
			/// ExecutionContext.FormatNumber, between fixed table strings. The order is ScaleX,
			/// ShearY, ShearX, ScaleY, TranslateX, TranslateY, the same order the constructor and
			/// Concatenate take them in, so the text lists them in constructor order.
			/// </summary>
			private ScriptValue DescribeMatrix(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990522864));
				}
				return context.ReturnValue(StringTable.Get(1990520435) + ExecutionContext.FormatNumber(matrix.ScaleX) + StringTable.Get(1990520453) + ExecutionContext.FormatNumber(matrix.ShearY) + StringTable.Get(1990520456) + ExecutionContext.FormatNumber(matrix.ShearX) + StringTable.Get(1990520467) + ExecutionContext.FormatNumber(matrix.ScaleY) + StringTable.Get(1990520486) + ExecutionContext.FormatNumber(matrix.TranslateX) + StringTable.Get(1990520490) + ExecutionContext.FormatNumber(matrix.TranslateY) + StringTable.Get(1990520727));
			}
			/// <summary>
			/// Returns a new AffineTransform built from the receiver's six coefficients in
			/// constructor order; later changes to either matrix do not show in the other, since
			/// coefficients are doubles copied by value.
			/// </summary>
			private ScriptValue CloneMatrix(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990519048));
				}
				return context.ReturnValue(new ScriptValue.AffineTransform(context.GetBuilder(), matrix.ScaleX, matrix.ShearY, matrix.ShearX, matrix.ScaleY, matrix.TranslateX, matrix.TranslateY));
			}
			/// <summary>
			/// Combines the receiver in place with a second matrix via Concatenate and returns
			/// undefined; the receiver is the object being modified, the first argument only
			/// supplies operands.
			/// </summary>
			private ScriptValue SetMatrix(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520853));
				}
				ScriptValue.AffineTransform source = null;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue argument;
					// An error raised while reading the argument is returned before the receiver
					// is touched, so a failed call leaves the matrix unchanged.
					ScriptValue error = args.Invoke(context, 0u, out argument);
					if (error != null)
					{
						return context.ReturnError(error);
					}
					source = (argument as ScriptValue.AffineTransform);
				}
				// No argument, or a first argument that is not an AffineTransform, leaves source
				// null; Concatenate still runs, with all six operands set to the number
				// ValueConstants.Instance converts to.
				if (source == null)
				{
					double value = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder());
					matrix.Concatenate(value, value, value, value, value, value);
				}
				else
				{
					matrix.Concatenate(source.ScaleX, source.ShearY, source.ShearX, source.ScaleY, source.TranslateX, source.TranslateY);
				}
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Reads up to five numeric operands for Rotate and ScaleAndRotate. The first two are
			/// out parameters and always receive a value: with no arguments both take the number
			/// ValueConstants.Instance converts to, with one argument only the second does. The
			/// last three are ref, so each keeps the caller's starting value when its argument is
			/// absent or is ValueConstants.Instance itself. Reading stops at the first error, which
			/// is returned; null means success.
			/// </summary>
			private ScriptValue ReadMatrixOperands(ExecutionContext context, ref ScriptValue.CallArguments args, out double first, out double second, ref double third, ref double fourth, ref double fifth)
			{
				uint count = args.GetArgCount();
				if (count <= 0u)
				{
					first = (second = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder()));
					return null;
				}
				first = 0.0;
				ScriptValue argument;
				// The ?? chains the two steps: GetNumber runs only if Invoke returned no error,
				// and the first error that appears is the one kept.
				ScriptValue error = args.Invoke(context, 0u, out argument) ?? argument.GetNumber(context, out first);
				if (error != null)
				{
					// second is an out parameter, so it must be assigned before this early return
					// even though callers discard it when an error comes back.
					second = 0.0;
					return error;
				}
				if (count <= 1u)
				{
					second = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder());
					return error;
				}
				second = 0.0;
				error = (args.Invoke(context, 1u, out argument) ?? argument.GetNumber(context, out second));
				if (error != null || count <= 2u)
				{
					return error;
				}
				error = args.Invoke(context, 2u, out argument);
				// Unlike the first two slots, an argument equal to ValueConstants.Instance is
				// skipped here without conversion, so the caller's default survives. Example:
				// Rotate(2, 3) leaves angle and both offsets at their starting 0.0.
				if (error == null && argument != ScriptValue.ValueConstants.Instance)
				{
					error = argument.GetNumber(context, out third);
				}
				if (error != null || count <= 3u)
				{
					return error;
				}
				error = args.Invoke(context, 3u, out argument);
				if (error == null && argument != ScriptValue.ValueConstants.Instance)
				{
					error = argument.GetNumber(context, out fourth);
				}
				if (error != null || count <= 4u)
				{
					return error;
				}
				error = args.Invoke(context, 4u, out argument);
				if (error == null && argument != ScriptValue.ValueConstants.Instance)
				{
					error = argument.GetNumber(context, out fifth);
				}
				return error;
			}
			/// <summary>
			/// Replaces all six coefficients instead of combining with the current matrix: the 2x2
			/// part becomes the two scales times the cosine and sine of the angle, and the
			/// translation becomes the two offsets. Example: Rotate(1, 1, 0, 5, 7) gives ScaleX 1,
			/// ShearY 0, ShearX 0, ScaleY 1, TranslateX 5, TranslateY 7.
			/// </summary>
			private ScriptValue Rotate(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520769));
				}
				double scaleX;
				double scaleY;
				double angle = 0.0;
				double offsetX = 0.0;
				double offsetY = 0.0;
				ScriptValue error = this.ReadMatrixOperands(context, ref args, out scaleX, out scaleY, ref angle, ref offsetX, ref offsetY);
				if (error != null)
				{
					return context.ReturnError(error);
				}
				if (angle == 0.0)
				{
					matrix.ScaleX = scaleX;
					matrix.ShearY = 0.0;
					matrix.ShearX = 0.0;
					matrix.ScaleY = scaleY;
				}
				else
				{
					// The angle goes straight into Math.Cos and Math.Sin, so it is in radians.
					// ShearY pairs with scaleY and ShearX with scaleX; for example angle π/2 with
					// scales 2 and 3 gives ScaleX about 0, ShearY 3, ShearX -2, ScaleY about 0.
					double cos = Math.Cos(angle);
					double sin = Math.Sin(angle);
					matrix.ScaleX = scaleX * cos;
					matrix.ShearY = scaleY * sin;
					matrix.ShearX = scaleX * -sin;
					matrix.ScaleY = scaleY * cos;
				}
				matrix.TranslateX = offsetX;
				matrix.TranslateY = offsetY;
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Like Rotate this replaces the whole matrix, but the first two operands act as width
			/// and height: each 2x2 term is multiplied by 10 and divided by 16384, and the
			/// translation is half the width and height plus the offsets. Example: width 16384,
			/// height 8192, angle 0, no offsets gives ScaleX 10, ScaleY 5, TranslateX 8192,
			/// TranslateY 4096.
			/// </summary>
			private ScriptValue ScaleAndRotate(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520785));
				}
				double width;
				double height;
				double angle = 0.0;
				double offsetX = 0.0;
				double offsetY = 0.0;
				ScriptValue error = this.ReadMatrixOperands(context, ref args, out width, out height, ref angle, ref offsetX, ref offsetY);
				if (error != null)
				{
					return context.ReturnError(error);
				}
				if (angle == 0.0)
				{
					matrix.ScaleX = width * 10.0 / 16384.0;
					matrix.ShearY = 0.0;
					matrix.ShearX = 0.0;
					matrix.ScaleY = height * 10.0 / 16384.0;
				}
				else
				{
					double cos = Math.Cos(angle);
					double sin = Math.Sin(angle);
					matrix.ScaleX = width * cos * 10.0 / 16384.0;
					matrix.ShearY = height * sin * 10.0 / 16384.0;
					matrix.ShearX = width * -sin * 10.0 / 16384.0;
					matrix.ScaleY = height * cos * 10.0 / 16384.0;
				}
				// The translation uses the raw width and height, not the scaled terms, and is set
				// the same way whether or not the angle is zero.
				matrix.TranslateX = width / 2.0 + offsetX;
				matrix.TranslateY = height / 2.0 + offsetY;
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Maps a PointValue through the 2x2 part only, leaving out TranslateX and TranslateY:
			/// x' = ScaleX·x + ShearX·y and y' = ShearY·x + ScaleY·y, where x and y are the point's
			/// rangeStart and rangeEnd. A new PointValue is returned and the matrix is not changed.
			/// </summary>
			private ScriptValue TransformPoint(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520809));
				}
				ScriptValue.PointValue point = null;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue argument;
					ScriptValue error = args.Invoke(context, 0u, out argument);
					if (error != null)
					{
						return context.ReturnError(error);
					}
					point = (argument as ScriptValue.PointValue);
				}
				// Without a PointValue argument the input is treated as (v, v), with v the number
				// ValueConstants.Instance converts to, which is why the coefficients of each row
				// are summed before multiplying.
				if (point == null)
				{
					double value = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder());
					return context.ReturnValue(new ScriptValue.PointValue(context.GetBuilder(), (matrix.ScaleX + matrix.ShearX) * value, (matrix.ShearY + matrix.ScaleY) * value));
				}
				return context.ReturnValue(new ScriptValue.PointValue(context.GetBuilder(), matrix.ScaleX * point.rangeStart + matrix.ShearX * point.rangeEnd, matrix.ShearY * point.rangeStart + matrix.ScaleY * point.rangeEnd));
			}
			/// <summary>
			/// Sets the identity: unit scales, no shear and no translation, so TransformOffset
			/// afterwards returns its input point unchanged.
			/// </summary>
			private ScriptValue ResetMatrix(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520323));
				}
				matrix.ScaleX = 1.0;
				matrix.ShearY = 0.0;
				matrix.ShearX = 0.0;
				matrix.ScaleY = 1.0;
				matrix.TranslateX = 0.0;
				matrix.TranslateY = 0.0;
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Calls Invert on the receiver in place and returns undefined; how a matrix without an
			/// inverse is handled is decided inside Invert, not here.
			/// </summary>
			private ScriptValue InvalidateMatrix(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520338));
				}
				matrix.Invert();
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Reads one angle in radians, or the number ValueConstants.Instance converts to when
			/// none is given, and combines the receiver via Concatenate with a pure rotation whose
			/// operands in ScaleX, ShearY, ShearX, ScaleY order are cos, sin, -sin, cos, with no
			/// translation. Unlike Rotate, the existing matrix is kept and combined, not replaced.
			/// </summary>
			private ScriptValue SetRotation(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520359));
				}
				double angle;
				if (args.GetArgCount() <= 0u)
				{
					angle = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder());
				}
				else
				{
					angle = 0.0;
					ScriptValue argument;
					ScriptValue error = args.Invoke(context, 0u, out argument) ?? argument.GetNumber(context, out angle);
					if (error != null)
					{
						return context.ReturnError(error);
					}
				}
				double cos = Math.Cos(angle);
				double sin = Math.Sin(angle);
				matrix.Concatenate(cos, sin, -sin, cos, 0.0, 0.0);
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Scales the output axes of the current mapping: every coefficient that feeds x'
			/// (ScaleX, ShearX, TranslateX) is multiplied by scaleX and every one that feeds y' by
			/// scaleY, so the translation is scaled too. Example: TranslateX 4 followed by
			/// ScaleMatrix(2, 3) gives TranslateX 8.
			/// </summary>
			private ScriptValue ScaleMatrix(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520372));
				}
				double scaleX;
				double scaleY;
				uint count = args.GetArgCount();
				if (count <= 0u)
				{
					// With no arguments both factors are the number ValueConstants.Instance
					// converts to; with one argument only scaleY takes that value.
					scaleY = (scaleX = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder()));
				}
				else
				{
					scaleX = 0.0;
					ScriptValue argument;
					ScriptValue error = args.Invoke(context, 0u, out argument) ?? argument.GetNumber(context, out scaleX);
					// Failures are checked with context.IsSuccess and handed back as they are,
					// rather than through ReturnError; the matrix is still untouched at this
					// point.
					if (!context.IsSuccess(error))
					{
						return error;
					}
					if (count <= 1u)
					{
						scaleY = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder());
					}
					else
					{
						scaleY = 0.0;
						error = (args.Invoke(context, 1u, out argument) ?? argument.GetNumber(context, out scaleY));
						if (!context.IsSuccess(error))
						{
							return error;
						}
					}
				}
				matrix.ScaleX *= scaleX;
				matrix.ShearX *= scaleX;
				matrix.TranslateX *= scaleX;
				matrix.ShearY *= scaleY;
				matrix.ScaleY *= scaleY;
				matrix.TranslateY *= scaleY;
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Same mapping as TransformPoint but adds TranslateX and TranslateY, giving the full
			/// affine result. Example: an identity 2x2 part with TranslateX 5 and TranslateY 7 maps
			/// the point (1, 2) to (6, 9).
			/// </summary>
			private ScriptValue TransformOffset(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520376));
				}
				ScriptValue.PointValue point = null;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue argument;
					ScriptValue error = args.Invoke(context, 0u, out argument);
					if (error != null)
					{
						return context.ReturnError(error);
					}
					point = (argument as ScriptValue.PointValue);
				}
				// A missing or non-point argument again stands for (v, v), v being the number
				// ValueConstants.Instance converts to, and the translation is added after the
				// summed products.
				if (point == null)
				{
					double value = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder());
					return context.ReturnValue(new ScriptValue.PointValue(context.GetBuilder(), (matrix.ScaleX + matrix.ShearX) * value + matrix.TranslateX, (matrix.ShearY + matrix.ScaleY) * value + matrix.TranslateY));
				}
				return context.ReturnValue(new ScriptValue.PointValue(context.GetBuilder(), matrix.ScaleX * point.rangeStart + matrix.ShearX * point.rangeEnd + matrix.TranslateX, matrix.ShearY * point.rangeStart + matrix.ScaleY * point.rangeEnd + matrix.TranslateY));
			}
			/// <summary>
			/// Adds the offsets straight to TranslateX and TranslateY without passing them through
			/// the 2x2 part, so the shift is in output coordinates. Missing arguments follow the
			/// ScaleMatrix rules: with none both offsets, with one only offsetY, take the number
			/// ValueConstants.Instance converts to.
			/// </summary>
			private ScriptValue Translate(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.AffineTransform matrix = args.GetObject() as ScriptValue.AffineTransform;
				if (matrix == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990520421), StringTable.Get(1990520405));
				}
				double offsetX;
				double offsetY;
				uint count = args.GetArgCount();
				if (count <= 0u)
				{
					offsetY = (offsetX = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder()));
				}
				else
				{
					offsetX = 0.0;
					ScriptValue argument;
					ScriptValue error = args.Invoke(context, 0u, out argument) ?? argument.GetNumber(context, out offsetX);
					if (!context.IsSuccess(error))
					{
						return error;
					}
					if (count <= 1u)
					{
						offsetY = ScriptValue.ValueConstants.Instance.ConvertToDouble(context.GetBuilder());
					}
					else
					{
						offsetY = 0.0;
						error = (args.Invoke(context, 1u, out argument) ?? argument.GetNumber(context, out offsetY));
						if (!context.IsSuccess(error))
						{
							return error;
						}
					}
				}
				matrix.TranslateX += offsetX;
				matrix.TranslateY += offsetY;
				return context.ReturnUndefined();
			}
		}
	}
	internal partial class BigIntConstructorBase : ScriptValue.CloneableObject<ScriptValue.BigIntConstructorBase>, IMeasureProvider, IDescriptor
	{
		/// <summary>
		/// Stroke state that the script accessors below and the IMeasureProvider getters read and
		/// write; instances made with the Builder constructor start at 4.0, 4.0 and 1.
		/// </summary>
		private double lineWidth;

		private double miterLimit;

		private int lineCap;

		/// <summary>
		/// Used by StrokeStyleProperties to build the prototype object; no value is assigned here,
		/// so the three stroke fields keep the default zeros.
		/// </summary>
		protected BigIntConstructorBase(ScriptValue.Realm realm, ScriptValue.JsObject prototype, ScriptValue.NativeFunction function) : base(realm, prototype, function)
		{
		}

		public BigIntConstructorBase(ScriptValue.Builder builder) : base(builder.CreateEngineHandle(), builder.bigIntConstructor, builder.historyObject)
		{
			this.lineWidth = 4.0;
			this.miterLimit = 4.0;
			this.lineCap = 1;
		}

		/// <summary>
		/// Copies the three stroke values from a MeasureSource by calling through the
		/// IMeasureProvider interface, so the interface implementation on MeasureSource is used
		/// even if it is explicit.
		/// </summary>
		public BigIntConstructorBase(ScriptValue.Builder builder, MeasureSource source) : base(builder.CreateEngineHandle(), builder.bigIntConstructor, builder.historyObject)
		{
			IMeasureProvider provider = source;
			this.lineWidth = provider.GetLineWidth();
			this.miterLimit = provider.GetMiterLimit();
			this.lineCap = provider.GetLineCap();
		}

		/// <summary>
		/// Returns the StrokeStyleProperties subclass, which carries the script-facing accessors;
		/// realm, function and prototype are forwarded to its constructor.
		/// </summary>
		public static ScriptValue.BigIntConstructorBase Create(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype)
		{
			return new ScriptValue.BigIntConstructorBase.StrokeStyleProperties(realm, function, prototype);
		}

		/// <summary>
		/// Explicit IDescriptor implementation, so the kind is only reachable through an
		/// IDescriptor reference and always reports StrokeStyle.
		/// </summary>
		ObjectKind IDescriptor.Kind()
		{
			return ObjectKind.StrokeStyle;
		}

		public double GetLineWidth()
		{
			return this.lineWidth;
		}

		public void SetLineWidth(double value)
		{
			this.lineWidth = value;
		}

		public double GetMiterLimit()
		{
			return this.miterLimit;
		}

		public void SetMiterLimit(double value)
		{
			this.miterLimit = value;
		}

		public int GetLineCap()
		{
			return this.lineCap;
		}

		public void SetLineCap(int value)
		{
			this.lineCap = value;
		}

		/// <summary>
		/// Called through the CloneableObject base when copying; all three fields are copied
		/// unconditionally, unlike the null-skipping merge in EventHandlerValue.CopyFrom.
		/// </summary>
		protected override void CopyFrom(ScriptValue.BigIntConstructorBase source)
		{
			this.lineWidth = source.lineWidth;
			this.miterLimit = source.miterLimit;
			this.lineCap = source.lineCap;
		}

		/// <summary>
		/// Prototype that registers three get/set accessor pairs for the stroke fields and one
		/// method of arity 0 bound to Fallback; the base receives null as its function while the
		/// given function is attached to each binding.
		/// </summary>
		internal sealed class StrokeStyleProperties : ScriptValue.BigIntConstructorBase
		{
			public StrokeStyleProperties(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype) : base(realm, prototype, null)
			{
				this.AddMemberWithFlags(StringTable.Get(1990519072), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetLineWidthOperand), new ScriptValue.NativeFunction.Accessor(this.SetLineWidthOperand)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990519092), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetMiterLimitOperand), new ScriptValue.NativeFunction.Accessor(this.SetMiterLimitOperand)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990519168), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetLineCapOperand), new ScriptValue.NativeFunction.Accessor(this.SetLineCapOperand)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990519048), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.Fallback), 0), ScriptValue.JsObject.BindingKind.Method);
			}
			/// <summary>
			/// Each accessor resolves its receiver with FromValue instead of a plain cast and, when
			/// that yields null, returns a type error naming the property.
			/// </summary>
			private ScriptValue GetLineWidthOperand(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.BigIntConstructorBase style = ScriptValue.BigIntConstructorBase.FromValue(args.GetObject());
				if (style == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990519548), StringTable.Get(1990518830), StringTable.Get(1990519072));
				}
				return context.ReturnValue(style.lineWidth);
			}
			private ScriptValue SetLineWidthOperand(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.BigIntConstructorBase style = ScriptValue.BigIntConstructorBase.FromValue(args.GetObject());
				if (style == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990519548), StringTable.Get(1990518830), StringTable.Get(1990519072));
				}
				// ReadDouble receives the field by reference and writes the converted argument
				// into it directly; its return value becomes the result of the setter call.
				return ScriptValue.ObjectWrapper.ReadDouble(context, ref args, ref style.lineWidth);
			}
			private ScriptValue GetMiterLimitOperand(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.BigIntConstructorBase style = ScriptValue.BigIntConstructorBase.FromValue(args.GetObject());
				if (style == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990519548), StringTable.Get(1990518830), StringTable.Get(1990519092));
				}
				return context.ReturnValue(style.miterLimit);
			}
			private ScriptValue SetMiterLimitOperand(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.BigIntConstructorBase style = ScriptValue.BigIntConstructorBase.FromValue(args.GetObject());
				if (style == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990519548), StringTable.Get(1990518830), StringTable.Get(1990519092));
				}
				return ScriptValue.ObjectWrapper.ReadDouble(context, ref args, ref style.miterLimit);
			}
			private ScriptValue GetLineCapOperand(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.BigIntConstructorBase style = ScriptValue.BigIntConstructorBase.FromValue(args.GetObject());
				if (style == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990519548), StringTable.Get(1990518830), StringTable.Get(1990519168));
				}
				return context.ReturnValue(style.lineCap);
			}
			private ScriptValue SetLineCapOperand(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				ScriptValue.BigIntConstructorBase style = ScriptValue.BigIntConstructorBase.FromValue(args.GetObject());
				if (style == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990519548), StringTable.Get(1990518830), StringTable.Get(1990519168));
				}
				// The line cap is written through ReadInt, so it is kept as an integer, not a
				// double like the other two fields.
				return ScriptValue.ObjectWrapper.ReadInt(context, ref args, ref style.lineCap);
			}
			/// <summary>
			/// Delegates to the shared CloneableObject InvokeDefault helper with this type's table
			/// name, so the method behaves as that helper does for every cloneable type.
			/// </summary>
			private ScriptValue Fallback(ExecutionContext context, ref ScriptValue.CallArguments args)
			{
				return ScriptValue.CloneableObject<ScriptValue.BigIntConstructorBase>.InvokeDefault(context, ref args, StringTable.Get(1990518830));
			}
		}
	}
	/// <summary>
	/// Exception that may carry a script value; Value stays null when the message-only constructor
	/// is used, so catch sites must allow for that.
	/// </summary>
	internal sealed class OperatorException : Exception
	{
		public readonly ScriptValue Value;

		public OperatorException(string message) : base(message)
		{
		}

		public OperatorException(string message, ScriptValue value) : base(message)
		{
			this.Value = value;
		}
	}

	/// <summary>
	/// Auto layout lets the runtime order the two reference fields freely, so the struct must not
	/// be handed to native code that expects a fixed layout.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct ParameterBinding
	{
		public readonly ScriptValue.JsObject FirstOperand;

		public readonly ScriptValue.JsObject SecondOperand;

		/// <summary>
		/// The second operand is unwrapped one level: a BoundReference is replaced by its GetTarget
		/// result, while the first operand is stored as given. A target that is itself a
		/// BoundReference stays wrapped.
		/// </summary>
		public ParameterBinding(ScriptValue.JsObject first, ScriptValue.JsObject second)
		{
			this.FirstOperand = first;
			ScriptValue.NativeFunction.BoundReference reference = second as ScriptValue.NativeFunction.BoundReference;
			this.SecondOperand = ((reference != null) ? reference.GetTarget() : second);
		}
	}

	internal partial class EventHandlerValue : ScriptValue.JsObject
	{
		/// <summary>
		/// Every style field is a nullable value or a reference, and null means the field is not
		/// set; CopyFrom and the Read helpers depend on that to tell unset values from set ones.
		/// </summary>
		private string label;

		private bool? bold;

		private bool? italic;

		private bool? underline;

		private bool? strikethrough;

		/// <summary>
		/// When set through ReadOperands this holds the script value already multiplied by 20;
		/// GetEffectiveFontSize supplies 240.0 when it is unset.
		/// </summary>
		private double? fontSize;

		/// <summary>
		/// Filled by ReadColor from an integer argument, with the top byte forced before
		/// conversion.
		/// </summary>
		private ColorValue2? fillColor;

		/// <summary>
		/// Typed TextAlignment and filled by ReadLineJoinName from one of four table names; an
		/// unmatched name sets it back to null.
		/// </summary>
		private TextAlignment? lineJoin;

		private double? charSpacing;

		private double? wordSpacing;

		private double? horizontalScale;

		private double? rise;

		private double? leading;

		private double? renderMode;

		/// <summary>
		/// Shared by reference: SetDashArray, GetDashArray and CopyFrom pass the same array object
		/// around, so changing its elements is seen by every holder.
		/// </summary>
		private int[] dashArray;

		private bool? knockout;

		private string altName;

		private string textValue;

		protected EventHandlerValue(ScriptValue.Realm realm, ScriptValue.JsObject prototype, ScriptValue.NativeFunction function) : base(realm, prototype, function)
		{
		}

		public EventHandlerValue(ScriptValue.Builder builder) : base(builder.CreateEngineHandle(), builder.symbolPrototype, builder.pointerObject)
		{
		}

		/// <summary>
		/// Passes the flag to the JsObject base unchanged; no style field is assigned, so all start
		/// null.
		/// </summary>
		public EventHandlerValue(bool flag) : base(flag)
		{
		}

		/// <summary>
		/// Returns the FontFormatPrototype subclass, which registers the script-facing accessors
		/// and the MeasureFont method.
		/// </summary>
		public static ScriptValue.EventHandlerValue Create(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype)
		{
			return new ScriptValue.EventHandlerValue.FontFormatPrototype(realm, function, prototype);
		}

		public string GetLabel()
		{
			return this.label;
		}

		public void SetLabel(string value)
		{
			this.label = value;
		}

		public bool? GetBold()
		{
			return this.bold;
		}

		public void SetBold(bool? value)
		{
			this.bold = value;
		}

		public bool? GetItalic()
		{
			return this.italic;
		}

		public void SetItalic(bool? value)
		{
			this.italic = value;
		}

		public bool? GetUnderline()
		{
			return this.underline;
		}

		public void SetUnderline(bool? value)
		{
			this.underline = value;
		}

		public bool? GetStrikethrough()
		{
			return this.strikethrough;
		}

		public void SetStrikethrough(bool? value)
		{
			this.strikethrough = value;
		}

		public double? GetFontSize()
		{
			return this.fontSize;
		}

		public void SetFontSize(double? value)
		{
			this.fontSize = value;
		}

		public ColorValue2? GetFillColor()
		{
			return this.fillColor;
		}

		public void SetFillColor(ColorValue2? value)
		{
			this.fillColor = value;
		}

		public TextAlignment? GetLineJoin()
		{
			return this.lineJoin;
		}

		public void SetLineJoin(TextAlignment? value)
		{
			this.lineJoin = value;
		}

		public double? GetCharSpacing()
		{
			return this.charSpacing;
		}

		public void SetCharSpacing(double? value)
		{
			this.charSpacing = value;
		}

		public double? GetWordSpacing()
		{
			return this.wordSpacing;
		}

		public void SetWordSpacing(double? value)
		{
			this.wordSpacing = value;
		}

		public double? GetHorizontalScale()
		{
			return this.horizontalScale;
		}

		public void SetHorizontalScale(double? value)
		{
			this.horizontalScale = value;
		}

		public double? GetRise()
		{
			return this.rise;
		}

		public void SetRise(double? value)
		{
			this.rise = value;
		}

		public double? GetLeading()
		{
			return this.leading;
		}

		public void SetLeading(double? value)
		{
			this.leading = value;
		}

		public double? GetRenderMode()
		{
			return this.renderMode;
		}

		public void SetRenderMode(double? value)
		{
			this.renderMode = value;
		}

		public int[] GetDashArray()
		{
			return this.dashArray;
		}

		public void SetDashArray(int[] value)
		{
			this.dashArray = value;
		}

		public bool? GetKnockout()
		{
			return this.knockout;
		}

		public void SetKnockout(bool? value)
		{
			this.knockout = value;
		}

		public string GetAltName()
		{
			return this.altName;
		}

		public void SetAltName(string value)
		{
			this.altName = value;
		}

		public string GetTextValue()
		{
			return this.textValue;
		}

		public void SetTextValue(string value)
		{
			this.textValue = value;
		}

		/// <summary>
		/// Returns the stored size unless it is null or not positive, in which case 240.0 is used.
		/// Example: 0 or -5 give 240, 300 gives 300. NaN fails the &lt;= 0.0 test and is returned
		/// as is.
		/// </summary>
		public double GetEffectiveFontSize()
		{
			if (this.fontSize == null)
			{
				return 240.0;
			}
			double valueOrDefault = this.fontSize.GetValueOrDefault();
			if (!(valueOrDefault <= 0.0))
			{
				return valueOrDefault;
			}
			return 240.0;
		}

		/// <summary>
		/// Fills style fields from positional arguments in a fixed order: label, size, color, bold,
		/// italic, underline, text value, alternate name, alignment name, char spacing, word
		/// spacing, horizontal scale, leading. It stops after the last argument given or at the
		/// first error; fields written before an error stay written. With no arguments nothing
		/// changes and null is returned.
		/// </summary>
		public ScriptValue ReadOperands(ExecutionContext context, ref ScriptValue.CallArguments args)
		{
			uint count = args.GetArgCount();
			if (count <= 0u)
			{
				return null;
			}
			ScriptValue error = ScriptValue.EventHandlerValue.ReadText(context, ref args, 0u, ref this.label, false);
			if (error != null || count <= 1u)
			{
				return error;
			}
			// Size and the four spacing values all use factor 20; for example a script size of 12
			// is stored as 240, the same number GetEffectiveFontSize falls back to.
			error = ScriptValue.EventHandlerValue.ReadNumber(context, ref args, 1u, ref this.fontSize, 20, false);
			if (error != null || count <= 2u)
			{
				return error;
			}
			// Index 2 is read as an integer color, not a number, so fractional input is handled by
			// GetInt.
			error = this.ReadColor(context, ref args, 2u, false);
			if (error != null || count <= 3u)
			{
				return error;
			}
			error = ScriptValue.EventHandlerValue.ReadFlag(context, ref args, 3u, ref this.bold, false);
			if (error != null || count <= 4u)
			{
				return error;
			}
			error = ScriptValue.EventHandlerValue.ReadFlag(context, ref args, 4u, ref this.italic, false);
			if (error != null || count <= 5u)
			{
				return error;
			}
			error = ScriptValue.EventHandlerValue.ReadFlag(context, ref args, 5u, ref this.underline, false);
			if (error != null || count <= 6u)
			{
				return error;
			}
			error = ScriptValue.EventHandlerValue.ReadText(context, ref args, 6u, ref this.textValue, false);
			if (error != null || count <= 7u)
			{
				return error;
			}
			error = ScriptValue.EventHandlerValue.ReadText(context, ref args, 7u, ref this.altName, false);
			if (error != null || count <= 8u)
			{
				return error;
			}
			// Index 8 is matched by name; unlike the other slots, a string that matches nothing
			// clears the field instead of leaving it.
			error = this.ReadLineJoinName(context, ref args, 8u, false);
			if (error != null || count <= 9u)
			{
				return error;
			}
			error = ScriptValue.EventHandlerValue.ReadNumber(context, ref args, 9u, ref this.charSpacing, 20, false);
			if (error != null || count <= 10u)
			{
				return error;
			}
			error = ScriptValue.EventHandlerValue.ReadNumber(context, ref args, 10u, ref this.wordSpacing, 20, false);
			if (error != null || count <= 11u)
			{
				return error;
			}
			error = ScriptValue.EventHandlerValue.ReadNumber(context, ref args, 11u, ref this.horizontalScale, 20, false);
			if (error != null || count <= 12u)
			{
				return error;
			}
			// strikethrough, rise, renderMode, dashArray and knockout are never filled here; they
			// change only through their setters or CopyFrom.
			return ScriptValue.EventHandlerValue.ReadNumber(context, ref args, 12u, ref this.leading, 20, false);
		}

		/// <summary>
		/// Merges rather than copies: only fields that are non-null in source overwrite this
		/// object, so unset fields in source never clear values already here. dashArray is taken by
		/// reference.
		/// </summary>
		public void CopyFrom(ScriptValue.EventHandlerValue source)
		{
			if (source.label != null)
			{
				this.label = source.label;
			}
			if (source.bold != null)
			{
				this.bold = source.bold;
			}
			if (source.italic != null)
			{
				this.italic = source.italic;
			}
			if (source.underline != null)
			{
				this.underline = source.underline;
			}
			if (source.strikethrough != null)
			{
				this.strikethrough = source.strikethrough;
			}
			if (source.fontSize != null)
			{
				this.fontSize = source.fontSize;
			}
			if (source.fillColor != null)
			{
				this.fillColor = source.fillColor;
			}
			if (source.lineJoin != null)
			{
				this.lineJoin = source.lineJoin;
			}
			if (source.charSpacing != null)
			{
				this.charSpacing = source.charSpacing;
			}
			if (source.wordSpacing != null)
			{
				this.wordSpacing = source.wordSpacing;
			}
			if (source.horizontalScale != null)
			{
				this.horizontalScale = source.horizontalScale;
			}
			if (source.rise != null)
			{
				this.rise = source.rise;
			}
			if (source.leading != null)
			{
				this.leading = source.leading;
			}
			if (source.renderMode != null)
			{
				this.renderMode = source.renderMode;
			}
			if (source.dashArray != null)
			{
				this.dashArray = source.dashArray;
			}
			if (source.knockout != null)
			{
				this.knockout = source.knockout;
			}
			if (source.altName != null)
			{
				this.altName = source.altName;
			}
			if (source.textValue != null)
			{
				this.textValue = source.textValue;
			}
		}

		/// <summary>
		/// Shared pattern of the Read helpers: fetch the argument at index, return any error, treat
		/// ValueConstants.Instance or NullValue.Instance as absent, clearing the target only when
		/// clearWhenMissing is true, otherwise convert and store. Every call in ReadOperands passes
		/// false, so absent arguments leave the field unchanged.
		/// </summary>
		private static ScriptValue ReadText(ExecutionContext context, ref ScriptValue.CallArguments args, uint index, ref string target, bool clearWhenMissing)
		{
			ScriptValue argument;
			ScriptValue error = args.Invoke(context, index, out argument);
			if (error != null)
			{
				return error;
			}
			if (argument == ScriptValue.ValueConstants.Instance || argument == ScriptValue.NullValue.Instance)
			{
				if (clearWhenMissing)
				{
					target = null;
				}
				return null;
			}
			string text;
			error = argument.GetString(context, out text);
			if (error != null)
			{
				return error;
			}
			target = text;
			return null;
		}

		private static ScriptValue ReadFlag(ExecutionContext context, ref ScriptValue.CallArguments args, uint index, ref bool? target, bool clearWhenMissing)
		{
			ScriptValue argument;
			ScriptValue error = args.Invoke(context, index, out argument);
			if (error != null)
			{
				return error;
			}
			if (argument == ScriptValue.ValueConstants.Instance || argument == ScriptValue.NullValue.Instance)
			{
				if (clearWhenMissing)
				{
					target = null;
				}
				return null;
			}
			// Stores whatever IsEmpty reports for the argument; no other conversion is applied to
			// it.
			target = new bool?(argument.IsEmpty());
			return null;
		}

		private static ScriptValue ReadNumber(ExecutionContext context, ref ScriptValue.CallArguments args, uint index, ref double? target, int factor, bool clearWhenMissing)
		{
			ScriptValue argument;
			ScriptValue error = args.Invoke(context, index, out argument);
			if (error != null)
			{
				return error;
			}
			if (argument == ScriptValue.ValueConstants.Instance || argument == ScriptValue.NullValue.Instance)
			{
				if (clearWhenMissing)
				{
					target = null;
				}
				return null;
			}
			double value;
			error = argument.GetNumber(context, out value);
			if (error != null)
			{
				return error;
			}
			// The factor is applied after conversion; with factor 20 an argument of 1.5 is stored
			// as 30.
			target = new double?(value * (double)factor);
			return null;
		}

		private ScriptValue ReadColor(ExecutionContext context, ref ScriptValue.CallArguments args, uint index, bool clearWhenMissing)
		{
			ScriptValue argument;
			ScriptValue error = args.Invoke(context, index, out argument);
			if (error != null)
			{
				return error;
			}
			if (argument == ScriptValue.ValueConstants.Instance || argument == ScriptValue.NullValue.Instance)
			{
				if (clearWhenMissing)
				{
					this.fillColor = null;
				}
				return null;
			}
			int color;
			error = argument.GetInt(context, out color);
			if (error != null)
			{
				return error;
			}
			// ORing with -16777216 sets all bits of the top byte, so whatever the script placed in
			// those bits is replaced before FromArgb; the low three bytes pass through unchanged.
			this.fillColor = new ColorValue2?(ColorValue2.FromArgb(color | -16777216));
			return null;
		}

		/// <summary>
		/// Matches the argument string against four table names, each mapping to one TextAlignment
		/// value. An undefined or null argument leaves lineJoin alone, as with the other helpers.
		/// </summary>
		private ScriptValue ReadLineJoinName(ExecutionContext context, ref ScriptValue.CallArguments args, uint index, bool clearWhenMissing)
		{
			ScriptValue argument;
			ScriptValue error = args.Invoke(context, index, out argument);
			if (error != null)
			{
				return error;
			}
			if (argument == ScriptValue.ValueConstants.Instance || argument == ScriptValue.NullValue.Instance)
			{
				if (clearWhenMissing)
				{
					this.lineJoin = null;
				}
				return null;
			}
			string text;
			error = argument.GetString(context, out text);
			if (error != null)
			{
				return error;
			}
			bool lowered = false;
			while (true)
			{
				if (text == StringTable.Get(1990520148))
				{
					this.lineJoin = new TextAlignment?(TextAlignment.Left);
					return null;
				}
				if (text == StringTable.Get(1990520161))
				{
					this.lineJoin = new TextAlignment?(TextAlignment.Center);
					return null;
				}
				if (text == StringTable.Get(1990513633))
				{
					this.lineJoin = new TextAlignment?(TextAlignment.Right);
					return null;
				}
				if (text == StringTable.Get(1990512899))
				{
					this.lineJoin = new TextAlignment?(TextAlignment.Justify);
					return null;
				}
				// A second pass with the lowercased text is tried only once and only for strings
				// of at most 7 characters; a string of 8 or more characters that differs from a
				// table entry only in case falls through to the null assignment.
				if (lowered || text.Length > 7)
				{
					break;
				}
				lowered = true;
				text = text.ToLowerInvariant();
			}
			// A string that matches none of the four entries clears lineJoin, whereas an undefined
			// or null argument leaves it unchanged.
			this.lineJoin = null;
			return null;
		}

		internal sealed partial class FontFormatPrototype : ScriptValue.EventHandlerValue
		{
			/// <summary>
			/// Registers eighteen accessor pairs on this prototype, each binding a table name to a
			/// getter and setter method, plus one method bound to MeasureFont with arity 1; the
			/// given function is attached to every binding while the base receives null.
			/// </summary>
			public FontFormatPrototype(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype) : base(realm, prototype, null)
			{
				this.AddMemberWithFlags(StringTable.Get(1990513157), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetFamily), new ScriptValue.NativeFunction.Accessor(this.SetFamily)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513160), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetBold), new ScriptValue.NativeFunction.Accessor(this.SetBold)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513171), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetItalic), new ScriptValue.NativeFunction.Accessor(this.SetItalic)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513184), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetUnderline), new ScriptValue.NativeFunction.Accessor(this.SetUnderline)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513200), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetStrikethrough), new ScriptValue.NativeFunction.Accessor(this.SetStrikethrough)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990520186), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetSize), new ScriptValue.NativeFunction.Accessor(this.SetSize)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990518868), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetColor), new ScriptValue.NativeFunction.Accessor(this.SetColor)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990515529), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetAlignment), new ScriptValue.NativeFunction.Accessor(this.SetAlignment)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513222), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetLeftMargin), new ScriptValue.NativeFunction.Accessor(this.SetLeftMargin)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513239), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetRightMargin), new ScriptValue.NativeFunction.Accessor(this.SetRightMargin)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513249), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetTopMargin), new ScriptValue.NativeFunction.Accessor(this.SetTopMargin)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513270), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetBottomMargin), new ScriptValue.NativeFunction.Accessor(this.SetBottomMargin)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513280), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetLineSpacing), new ScriptValue.NativeFunction.Accessor(this.SetLineSpacing)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513302), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetIndent), new ScriptValue.NativeFunction.Accessor(this.SetIndent)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513314), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetTabStops), new ScriptValue.NativeFunction.Accessor(this.SetTabStops)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513329), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetHidden), new ScriptValue.NativeFunction.Accessor(this.SetHidden)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513350), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetName), new ScriptValue.NativeFunction.Accessor(this.SetName)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513355), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetTitle), new ScriptValue.NativeFunction.Accessor(this.SetTitle)), ScriptValue.JsObject.BindingKind.Accessor);
				this.AddMemberWithFlags(StringTable.Get(1990513373), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.MeasureFont), 1), ScriptValue.JsObject.BindingKind.Method);
			}
		}
	}
}
