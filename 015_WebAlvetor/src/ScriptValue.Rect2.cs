/*
 * Implements the script-visible members of three kinds of value: rectangle operations that read,
 * test and change a Rect2's X, Y, Width and Height fields; the singleton undefined value and its
 * conversions; and a wrapper around an XmlDocument. Every member on the rectangle and XML
 * prototypes takes its receiver from args.GetObject(), raises a type error when the receiver is
 * the wrong kind, reads any arguments through args.Invoke, and reports through context.ReturnValue
 * or ReturnUndefined. Missing or mismatched arguments fall back to what ValueConstants.Instance
 * converts to, so the undefined value's conversions decide those defaults. On the XML side, Load,
 * Reload and the prototype's accessors share mutable state: the document, the load status, the
 * byte length, and the stored doctype and declaration text. Both loading paths end by calling a
 * handler property that they look up on the object.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

internal abstract partial class ScriptValue : ExpressionBase
{
	internal partial class Rect2 : JsObject
	{
		///<summary>The script members of a rectangle value.</summary>
		internal sealed partial class RectOperations : Rect2
		{
			/// <summary>
			/// Builds a new PointValue from copies of Width and Height, so the returned point and
			/// this rectangle do not share state.
			/// </summary>
			private ScriptValue GetSize(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					// The as-cast yields null whenever args.GetObject() is not a Rect2, and this
					// check turns that case into a script type error instead of a null dereference
					// later on.
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520186));
				}
				return context.ReturnValue(new PointValue(context.GetBuilder(), rect.Width, rect.Height));
			}
			private ScriptValue ResizeSize(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520186));
				}
				// Width and Height are passed by ref, so ResolveOrigin can write straight into
				// this rectangle's fields. SetPosition and MoveBy call the same helper and differ
				// only in which fields and which extra numbers they pass.
				return ResolveOrigin(context, ref args, ref rect.Width, 0d, ref rect.Height, 0d);
			}
			private ScriptValue GetPosition(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520205));
				}
				return context.ReturnValue(new PointValue(context.GetBuilder(), rect.X, rect.Y));
			}
			private ScriptValue SetPosition(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520205));
				}
				// The same helper call as ResizeSize, but here the origin fields X and Y are the
				// ones passed by ref.
				return ResolveOrigin(context, ref args, ref rect.X, 0d, ref rect.Y, 0d);
			}
			private ScriptValue GetBottomRight(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520211));
				}
				// Computes the far corner as origin plus extent. For example, X=10 and Width=30
				// give 40, and Y=5 and Height=20 give 25, so the result is the point (40, 25).
				return context.ReturnValue(new PointValue(context.GetBuilder(), rect.X + rect.Width, rect.Y + rect.Height));
			}
			private ScriptValue MoveBy(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520211));
				}
				// The negated origin is evaluated before the call. For example, X=10 and Y=5 pass
				// -10 and -5 alongside the Width and Height fields, which go by ref.
				return ResolveOrigin(context, ref args, ref rect.Width, -rect.X, ref rect.Height, -rect.Y);
			}
			private ScriptValue FormatRect(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990522864));
				}
				// Concatenates the fixed string-table pieces with the four numbers in the order X,
				// Y, Width, Height, each one formatted through EvalContext.FormatNumber.
				return context.ReturnValue(StringTable.Get(1990520102) + EvalContext.FormatNumber(rect.X) + StringTable.Get(1990520104) + EvalContext.FormatNumber(rect.Y) + StringTable.Get(1990519929) + EvalContext.FormatNumber(rect.Width) + StringTable.Get(1990519948) + EvalContext.FormatNumber(rect.Height) + StringTable.Get(1990520727));
			}
			private ScriptValue CloneRect(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990519048));
				}
				// Creates a separate Rect2 from the four copied values. Later in-place changes
				// such as Inflate or Translate on either rectangle therefore leave the other one
				// untouched.
				return context.ReturnValue(new Rect2(context.GetBuilder(), rect.X, rect.Y, rect.Width, rect.Height));
			}
			/// <summary>
			/// Reads up to two numbers and returns rect.ContainsPoint(x, y). The rectangle itself
			/// is never modified.
			/// </summary>
			private ScriptValue Scale(EvalContext context, ref CallArguments args)
			{
				ScriptValue error;
				double x, y;
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520237));
				}
				uint count = args.GetArgCount();
				if (count <= 0u)
				{
					// With no arguments, both coordinates take the number that undefined converts
					// to.
					x = ValueConstants.Instance.AsDouble(context.GetBuilder());
					y = x;
				}
				else
				{
					x = 0d;
					ScriptValue value;
					// The ?? runs the number conversion only when Invoke returned no error. Either
					// failure is then checked once through IsSuccess and returned as is, without
					// the PropagateError wrapping that Translate uses.
					error = args.Invoke(context, 0u, out value) ?? value.AsDouble(context, out x);
					if (!context.IsSuccess(error))
					{
						return error;
					}
					// With a single argument, y becomes the undefined conversion and is not a copy
					// of x. For example, Scale(5) tests 5 against that fallback number.
					if (count <= 1u)
					{
						y = ValueConstants.Instance.AsDouble(context.GetBuilder());
					}
					else
					{
						y = 0d;
						error = args.Invoke(context, 1u, out value) ?? value.AsDouble(context, out y);
						if (!context.IsSuccess(error))
						{
							return error;
						}
					}
				}
				return context.ReturnValue(rect.ContainsPoint(x, y));
			}
			private ScriptValue ScaleBy(EvalContext context, ref CallArguments args)
			{
				PointValue point;
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520252));
				}
				point = null;
				ScriptValue error;
				double fallback;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue value;
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					// A non-point argument is not treated as an error. The as-cast gives null, and
					// the code drops through to the undefined fallback on both axes.
					point = value as PointValue;
				}
				if (point == null)
				{
					fallback = ValueConstants.Instance.AsDouble(context.GetBuilder());
					return context.ReturnValue(rect.ContainsPoint(fallback, fallback));
				}
				return context.ReturnValue(rect.ContainsPoint(point.X, point.Y));
			}
			private ScriptValue ScaleAll(EvalContext context, ref CallArguments args)
			{
				Rect2 other;
				double fallback;
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520264));
				}
				other = null;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue error, value;
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					// Any argument that is not a Rect2 is treated the same as a missing one.
					other = value as Rect2;
				}
				if (other == null)
				{
					fallback = ValueConstants.Instance.AsDouble(context.GetBuilder());
					// The one fallback number stands in for all four of the tested rectangle's
					// values.
					return context.ReturnValue(rect.ContainsRect(fallback, fallback, fallback, fallback));
				}
				return context.ReturnValue(rect.ContainsRect(other.X, other.Y, other.Width, other.Height));
			}
			private ScriptValue Equals2(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520528));
				}
				// With no argument the answer is false, and nothing further is evaluated.
				if (args.GetArgCount() <= 0u)
				{
					return context.ReturnValue(false);
				}
				ScriptValue value;
				ScriptValue error = args.Invoke(context, 0u, out value);
				if (error != null)
				{
					// An error of type ErrorValue becomes a plain false result, while any other
					// non-null result from Invoke is returned unchanged.
					if (!(error is ErrorValue))
					{
						return error;
					}
					return context.ReturnValue(false);
				}
				Rect2 other = value as Rect2;
				// Compares the four fields with ==. If any field holds NaN, the rectangle equals
				// nothing, not even an exact clone, because NaN == NaN is false.
				return context.ReturnValue(other != null && rect.X == other.X && rect.Y == other.Y && rect.Width == other.Width && rect.Height == other.Height);
			}
			/// <summary>
			/// Grows the rectangle in place about its centre and returns undefined. For example,
			/// (10, 10, 20, 20) inflated by (5, 3) becomes (5, 7, 30, 26), and negative amounts
			/// shrink it instead.
			/// </summary>
			private ScriptValue Inflate(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520288));
				}
				ScriptValue error;
				double dx, dy;
				uint count = args.GetArgCount();
				if (count <= 0u)
				{
					dx = ValueConstants.Instance.AsDouble(context.GetBuilder());
					dy = dx;
				}
				else
				{
					dx = 0d;
					ScriptValue value;
					error = args.Invoke(context, 0u, out value) ?? value.AsDouble(context, out dx);
					// Every error return happens before any field is written, so a failed
					// conversion leaves the rectangle exactly as it was.
					if (!context.IsSuccess(error))
					{
						return error;
					}
					if (count <= 1u)
					{
						// With one argument, dy is the undefined conversion rather than dx, so the
						// vertical values change by that fallback.
						dy = ValueConstants.Instance.AsDouble(context.GetBuilder());
					}
					else
					{
						dy = 0d;
						error = args.Invoke(context, 1u, out value) ?? value.AsDouble(context, out dy);
						if (!context.IsSuccess(error))
						{
							return error;
						}
					}
				}
				// The origin moves by -dx while the width grows by 2*dx. Each edge therefore moves
				// outward by dx, and the centre stays where it was.
				rect.X -= dx;
				rect.Y -= dy;
				rect.Width += 2d * dx;
				rect.Height += 2d * dy;
				return context.ReturnUndefined();
			}
			private ScriptValue InflateBy(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520310));
				}
				PointValue point = null;
				double fallback;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue error, value;
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					point = value as PointValue;
				}
				// A missing argument or one that is not a point applies the same fallback amount
				// on both axes.
				if (point == null)
				{
					fallback = ValueConstants.Instance.AsDouble(context.GetBuilder());
					rect.X -= fallback;
					rect.Y -= fallback;
					rect.Width += 2d * fallback;
					rect.Height += 2d * fallback;
				}
				else
				{
					// The point's X and Y act as dx and dy in the same formula that Inflate uses.
					rect.X -= point.X;
					rect.Y -= point.Y;
					rect.Width += 2d * point.X;
					rect.Height += 2d * point.Y;
				}
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Returns a new Rect2 for the overlap and never modifies the receiver.
			/// </summary>
			private ScriptValue Intersect(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990519809));
				}
				Rect2 other = null;
				double fallback, x, width;
				ScriptValue error;
				double y, height;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue value;
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					other = value as Rect2;
				}
				x = 0d;
				y = 0d;
				width = 0d;
				height = 0d;
				if (other == null)
				{
					// Without a Rect2 argument, the fallback number serves as both the position
					// and the size of the other range on each axis.
					fallback = ValueConstants.Instance.AsDouble(context.GetBuilder());
					// The && short-circuits, so when the horizontal overlap fails the vertical
					// call never runs. When the horizontal overlap succeeds but the vertical one
					// fails, x and width are cleared.
					if (TryGetOverlap(rect.X, rect.Width, fallback, fallback, ref x, ref width) && !TryGetOverlap(rect.Y, rect.Height, fallback, fallback, ref y, ref height))
					{
						x = 0d;
						width = 0d;
					}
				}
				else if (TryGetOverlap(rect.X, rect.Width, other.X, other.Width, ref x, ref width) && !TryGetOverlap(rect.Y, rect.Height, other.Y, other.Height, ref y, ref height))
				{
					x = 0d;
					width = 0d;
				}
				// Unless TryGetOverlap wrote to them, y and height keep the 0 values they started
				// with.
				return context.ReturnValue(new Rect2(context.GetBuilder(), x, y, width, height));
			}
			private ScriptValue Intersects(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990519836));
				}
				Rect2 other = null;
				double fallback;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue error, value;
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					other = value as Rect2;
				}
				if (other == null)
				{
					fallback = ValueConstants.Instance.AsDouble(context.GetBuilder());
					// Both axes must overlap for a true result, and the vertical test is skipped
					// once the horizontal one fails.
					return context.ReturnValue(OverlapsRange(rect.X, rect.Width, fallback, fallback) && OverlapsRange(rect.Y, rect.Height, fallback, fallback));
				}
				return context.ReturnValue(OverlapsRange(rect.X, rect.Width, other.X, other.Width) && OverlapsRange(rect.Y, rect.Height, other.Y, other.Height));
			}
			private ScriptValue IsEmpty(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990519853));
				}
				// Uses negated greater-than tests so that a width or height that is zero, negative
				// or NaN all count as empty. For example, width 10 and height 0 give true.
				return context.ReturnValue(!(rect.Width > 0d) || !(rect.Height > 0d));
			}
			/// <summary>
			/// Moves the origin by dx and dy without changing the size. For example, X=1, Y=2
			/// translated by (3, -1) becomes X=4, Y=1. Both numbers are read before any field
			/// changes, and errors go through PropagateError.
			/// </summary>
			public ScriptValue Translate(EvalContext context, ref CallArguments args)
			{
				ScriptValue error;
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990520565));
				}
				double dx, dy;
				uint count = args.GetArgCount();
				if (count <= 0u)
				{
					dx = ValueConstants.Instance.AsDouble(context.GetBuilder());
					dy = dx;
				}
				else
				{
					dx = 0d;
					ScriptValue value;
					error = args.Invoke(context, 0u, out value) ?? value.AsDouble(context, out dx);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					if (count <= 1u)
					{
						// With a single argument, dy is the undefined conversion and not 0, so Y
						// is shifted by that value too.
						dy = ValueConstants.Instance.AsDouble(context.GetBuilder());
					}
					else
					{
						dy = 0d;
						error = args.Invoke(context, 1u, out value) ?? value.AsDouble(context, out dy);
						if (error != null)
						{
							return context.PropagateError(error);
						}
					}
				}
				rect.X += dx;
				rect.Y += dy;
				return context.ReturnUndefined();
			}
			private ScriptValue OffsetBy(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990519859));
				}
				PointValue point = null;
				ScriptValue error;
				double fallback;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue value;
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					point = value as PointValue;
				}
				if (point == null)
				{
					// A missing argument or one that is not a point shifts both axes by the same
					// fallback number.
					fallback = ValueConstants.Instance.AsDouble(context.GetBuilder());
					rect.X += fallback;
					rect.Y += fallback;
				}
				else
				{
					rect.X += point.X;
					rect.Y += point.Y;
				}
				return context.ReturnUndefined();
			}
			private ScriptValue Reset(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990519885));
				}
				// Zeroes all four fields in place, so IsEmpty reports true afterwards.
				rect.X = 0d;
				rect.Y = 0d;
				rect.Width = 0d;
				rect.Height = 0d;
				return context.ReturnUndefined();
			}
			/// <summary>
			/// Returns a new Rect2 and modifies neither the receiver nor the argument.
			/// </summary>
			private ScriptValue Union(EvalContext context, ref CallArguments args)
			{
				Rect2 rect = args.GetObject() as Rect2;
				if (rect == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990520655), StringTable.Get(1990519904), StringTable.Get(1990519900));
				}
				Rect2 other = null;
				double fallback, x, y, width, height;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue value;
					ScriptValue error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					other = value as Rect2;
				}
				fallback = 0d;
				x = 0d;
				y = 0d;
				width = 0d;
				height = 0d;
				// If the receiver is empty, by the same test IsEmpty uses, the result comes from
				// the argument alone. A Rect2 argument is copied as is, even when it is empty
				// itself. With no Rect2, the fallback fills all four values only when it is
				// positive, and otherwise every value stays 0.
				if (!(rect.Width > 0d) || !(rect.Height > 0d))
				{
					if (other == null)
					{
						fallback = ValueConstants.Instance.AsDouble(context.GetBuilder());
						if (fallback > 0d)
						{
							x = fallback;
							y = fallback;
							width = fallback;
							height = fallback;
						}
					}
					else
					{
						x = other.X;
						y = other.Y;
						width = other.Width;
						height = other.Height;
					}
				}
				else if (!(other == null ? (fallback = ValueConstants.Instance.AsDouble(context.GetBuilder())) > 0d : other.Width > 0d && other.Height > 0d))
				{
					x = rect.X;
					y = rect.Y;
					width = rect.Width;
					height = rect.Height;
				}
				else if (other == null)
				{
					// This branch is reached only when both sides count as non-empty. GetOverlap
					// then fills x and width, and y and height, from the two ranges on each axis.
					GetOverlap(rect.X, rect.Width, fallback, fallback, ref x, ref width);
					GetOverlap(rect.Y, rect.Height, fallback, fallback, ref y, ref height);
				}
				else
				{
					GetOverlap(rect.X, rect.Width, other.X, other.Width, ref x, ref width);
					GetOverlap(rect.Y, rect.Height, other.Y, other.Height, ref y, ref height);
				}
				return context.ReturnValue(new Rect2(context.GetBuilder(), x, y, width, height));
			}
		}
	}
	///<summary>The undefined value.</summary>
	internal sealed class ValueConstants : ConstantExpression
	{
		/// <summary>
		/// The private constructor keeps Instance the only object of this type. Other code detects
		/// undefined with ReferenceEquals(value, ValueConstants.Instance), and that test depends on
		/// there being a single instance.
		/// </summary>
		private ValueConstants()
		{
		}
		public static readonly ValueConstants Instance = new ValueConstants();
		public override string ToString()
		{
			// ToString and ToStringLiteral read the same string-table entry, which keeps the two
			// renderings in step.
			return StringTable.Get(1990517246);
		}
		public override ValueKind GetValueKind()
		{
			return ValueKind.Undefined;
		}
		public override StringLiteral ToStringLiteral()
		{
			return new StringLiteral(StringTable.Get(1990517246));
		}
		public override bool IsTruthy()
		{
			// Undefined is falsy, so SetPreserveWhitespace called with no argument stores false.
			return false;
		}
		public override string AsString(Builder builder)
		{
			// This text from the builder is what CreateElement and CreateTextNode use when they
			// are called with no argument.
			return builder.GetUndefinedText();
		}
		public override double AsDouble(Builder builder)
		{
			// This builder number is the fallback that the rectangle members use for missing
			// numeric arguments.
			return builder.GetNaN();
		}
		/// <summary>
		/// All of the plain integer conversions of undefined yield 0.
		/// </summary>
		public override uint AsUInt32()
		{
			return 0u;
		}
		public override ushort AsUInt16()
		{
			return 0;
		}
		public override int AsInt32()
		{
			return 0;
		}
		/// <summary>
		/// The lenient conversion reports success with 0, while the strict form below reports
		/// failure with the same 0.
		/// </summary>
		public override bool TryConvertToInt(out int value)
		{
			value = 0;
			return true;
		}
		public override bool TryConvertToIntStrict(out int value)
		{
			value = 0;
			return false;
		}
		/// <summary>
		/// The context-taking conversions return null to signal no error. Callers that chain them
		/// with ?? after Invoke therefore carry on with the converted value.
		/// </summary>
		public override ScriptValue AsString(EvalContext context, out string value)
		{
			value = context.GetBuilder().GetUndefinedText();
			return null;
		}
		public override ScriptValue AsDouble(EvalContext context, out double value)
		{
			value = context.GetBuilder().GetNaN();
			return null;
		}
		public override ScriptValue AsInt32(EvalContext context, out int value)
		{
			value = 0;
			return null;
		}
		public override ScriptValue TryConvertToInt(EvalContext context, out bool success, out int value)
		{
			value = 0;
			success = true;
			return null;
		}
		public override ScriptValue TryConvertToIntStrict(EvalContext context, out bool success, out int value)
		{
			value = 0;
			// Here success depends on whether the builder's GetNaN value compares equal to 0d, and
			// value is 0 in either case.
			success = context.GetBuilder().GetNaN() == 0d;
			return null;
		}
		/// <summary>
		/// Undefined has no object form, so target stays null and a type error built by the builder
		/// is returned.
		/// </summary>
		public override ScriptValue ToValueObject(Builder builder, out JsObject target)
		{
			target = null;
			return builder.CreateTypeError(null, StringTable.Get(1990517820));
		}
	}
	///<summary>A script object that wraps an XML document.</summary>
	internal partial class XmlDocumentObject : JsObject, IXmlNodeHolder
	{
		/// <summary>
		/// The DOM being wrapped. Load parses into it, and Reload replaces it with a new
		/// XmlDocument.
		/// </summary>
		private XmlDocument document;
		/// <summary>
		/// Declaration text stored by the setter. The getter returns it only when the document's
		/// first child is not an XmlDeclaration.
		/// </summary>
		private string xmlDeclaration;
		/// <summary>
		/// Doctype text stored by the setter. The getter returns it only when the document has no
		/// DocumentType node.
		/// </summary>
		private string doctypeText;
		/// <summary>
		/// A script-set flag that Load uses to set the document's whitespace handling only for the
		/// length of a parse.
		/// </summary>
		private bool preserveWhitespace;
		/// <summary>
		/// Becomes true once Load or Reload reaches the handler step, whether or not parsing
		/// succeeded.
		/// </summary>
		private bool loaded;
		/// <summary>
		/// Taken from the last Load as the source character count times
		/// Marshal.SystemDefaultCharSize. Calls that record a failed load with no argument, and
		/// every Reload, set it to 0.
		/// </summary>
		private int byteLength;
		/// <summary>
		/// GetLoadState exposes this status to scripts as an int.
		/// </summary>
		private LoadStatus loadState;
		/// <summary>
		/// Leaves document null. The prototype subclass uses this constructor.
		/// </summary>
		protected XmlDocumentObject(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
		{
		}
		/// <summary>
		/// Sets PreserveWhitespace on the XmlDocument passed in, so the caller's own document
		/// object is changed as well as wrapped.
		/// </summary>
		public XmlDocumentObject(Builder builder, XmlDocument xmlDocument) : base(builder.GetRealm(), builder.ObjectPrototype, builder.FunctionPrototype)
		{
			xmlDocument.PreserveWhitespace = true;
			document = xmlDocument;
		}
		public XmlDocumentObject(Builder builder) : this(builder, new XmlDocument())
		{
		}
		/// <summary>
		/// Returns a prototype object that carries the script members, not a plain document
		/// wrapper.
		/// </summary>
		public static XmlDocumentObject Create(Realm realm, NativeFunction constructor, XmlNodeObject prototype)
		{
			return new XmlDocumentPrototype(realm, constructor, prototype);
		}
		/// <summary>
		/// Hands out the live document itself, so changes made through the returned node affect
		/// this object.
		/// </summary>
		XmlNode IXmlNodeHolder.ToXmlNode()
		{
			return document;
		}
		///<summary>Parses the first argument as XML and calls the load handler with the outcome.</summary>
		public ScriptValue Load(EvalContext context, ref CallArguments args, bool skipUndefined)
		{
			ScriptValue error, value;
			NativeFunction handler;
			string text;
			bool previousWhitespace;
			// With no arguments and skipUndefined set, the call does nothing and returns null.
			// Otherwise it records a failed, zero-byte load and still goes on to run the handler.
			if (args.GetArgCount() <= 0u)
			{
				if (skipUndefined)
				{
					return null;
				}
				loadState = LoadStatus.Failed;
				byteLength = 0;
			}
			else
			{
				error = args.Invoke(context, 0u, out value);
				if (error != null)
				{
					return error;
				}
				// An explicit undefined is recognised by reference to the singleton. With
				// skipUndefined set, it is treated like a missing argument and changes nothing.
				if (skipUndefined && ReferenceEquals(value, ValueConstants.Instance))
				{
					return null;
				}
				error = value.AsString(context, out text);
				if (error != null)
				{
					return error;
				}
				// The document's current flag is saved first so that the finally block can restore
				// it whatever the parse does.
				previousWhitespace = document.PreserveWhitespace;
				try
				{
					document.PreserveWhitespace = !preserveWhitespace;
					// A null XmlResolver stops LoadXml from fetching external resources, such as
					// external DTDs or entities named in the text.
					document.XmlResolver = null;
					document.LoadXml(text);
					loadState = LoadStatus.Loaded;
				}
				catch (OutOfMemoryException)
				{
					loadState = LoadStatus.OutOfMemory;
				}
				catch
				{
					loadState = LoadStatus.Failed;
				}
				finally
				{
					document.PreserveWhitespace = previousWhitespace;
				}
				// Computed after the try block, whatever the parse outcome. For example, 12
				// characters with a char size of 2 give 24.
				byteLength = text.Length * Marshal.SystemDefaultCharSize;
			}
			loaded = true;
			JsObject owner;
			// Looks up the handler under a fixed property name. The owner returned with it
			// supplies the Scope used to bind the call.
			error = GetProperty(context, this, StringTable.Get(1990516432), out value, out owner);
			if (error != null)
			{
				return error;
			}
			handler = value as NativeFunction;
			// A missing handler, or one that is not a NativeFunction, ends the call quietly with
			// null after the state has been updated.
			if (handler == null)
			{
				return null;
			}
			// Calls the handler with this document as the receiver and a single boolean argument,
			// which is true exactly when the status is Loaded.
			CallArguments handlerArgs = new CallArguments(new ParameterBinding(owner.Scope, this), new ArgumentSource(new ScriptValue[] { BooleanValue2.FromBoolean(loadState == LoadStatus.Loaded) }, 0u));
			error = handler.Call(context, ref handlerArgs);
			if (!context.IsSuccess(error))
			{
				return error;
			}
			// If the call succeeded, an error still pending on the context takes precedence over
			// the call's own result.
			return context.TakePendingError() ?? error;
		}
		///<summary>The prototype holding the script members of XML documents.</summary>
		internal sealed class XmlDocumentPrototype : XmlDocumentObject
		{
			/// <summary>
			/// Passes a null constructor to the base, so this prototype's document field stays
			/// null. It then installs the accessor and function members, all of them DontEnum and
			/// DontDelete.
			/// </summary>
			public XmlDocumentPrototype(Realm realm, NativeFunction constructor, JsObject prototype) : base(realm, prototype, null)
			{
				DefineProperty(StringTable.Get(1990516278), new Binding.AccessorPair(realm, constructor, new NativeFunction.Accessor(GetDoctypeText), new NativeFunction.Accessor(SetDoctype)), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete);
				DefineProperty(StringTable.Get(1990516288), new Binding.AccessorPair(realm, constructor, new NativeFunction.Accessor(GetPreserveWhitespace), new NativeFunction.Accessor(SetPreserveWhitespace)), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete);
				// The two status accessors have no setter and are marked ReadOnly, as are all of
				// the function members below.
				DefineProperty(StringTable.Get(1990516306), new Binding.AccessorPair(realm, constructor, new NativeFunction.Accessor(GetLoaded), null), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete | JsObject.BindingKind.ReadOnly);
				DefineProperty(StringTable.Get(1990516327), new Binding.AccessorPair(realm, constructor, new NativeFunction.Accessor(GetLoadState), null), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete | JsObject.BindingKind.ReadOnly);
				DefineProperty(StringTable.Get(1990516340), new Binding.AccessorPair(realm, constructor, new NativeFunction.Accessor(GetXmlDeclarationText), new NativeFunction.Accessor(SetXmlDeclarationText)), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete);
				DefineProperty(StringTable.Get(1990516346), new NativeFunction.FunctionCall(realm, constructor, new NativeFunction.Accessor(CreateElement), 1), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete | JsObject.BindingKind.ReadOnly);
				DefineProperty(StringTable.Get(1990516374), new NativeFunction.FunctionCall(realm, constructor, new NativeFunction.Accessor(CreateTextNode), 1), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete | JsObject.BindingKind.ReadOnly);
				DefineProperty(StringTable.Get(1990516950), new NativeFunction.FunctionCall(realm, constructor, new NativeFunction.Accessor(GetLengthInBytes), 0), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete | JsObject.BindingKind.ReadOnly);
				DefineProperty(StringTable.Get(1990516922), new NativeFunction.FunctionCall(realm, constructor, new NativeFunction.Accessor(GetSizeInBytes), 0), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete | JsObject.BindingKind.ReadOnly);
				DefineProperty(StringTable.Get(1990516387), new NativeFunction.FunctionCall(realm, constructor, new NativeFunction.Accessor(Reload), 1), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete | JsObject.BindingKind.ReadOnly);
				DefineProperty(StringTable.Get(1990516406), new NativeFunction.FunctionCall(realm, constructor, new NativeFunction.Accessor(Execute), 1), JsObject.BindingKind.DontEnum | JsObject.BindingKind.DontDelete | JsObject.BindingKind.ReadOnly);
			}
			/// <summary>
			/// Returns null when the target is not a document object, so CreateElement and
			/// CreateTextNode can raise their type errors.
			/// </summary>
			private static XmlDocument GetDocument(JsObject target)
			{
				XmlDocumentObject documentObject = AsDocumentObject(target);
				if (documentObject != null)
				{
					return documentObject.document;
				}
				return null;
			}
			private ScriptValue GetDoctypeText(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516278));
				}
				// A live DocumentType node takes precedence over the stored text. For example,
				// after parsing text that contains a doctype, the getter returns that node's
				// OuterXml.
				XmlDocumentType doctype = target.document.DocumentType;
				if (doctype != null)
				{
					return context.ReturnValue(doctype.OuterXml);
				}
				if (target.doctypeText != null)
				{
					return context.ReturnValue(target.doctypeText);
				}
				return context.ReturnUndefined();
			}
			private ScriptValue SetDoctype(EvalContext context, ref CallArguments args)
			{
				ScriptValue error;
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516278));
				}
				XmlDocumentType doctype;
				string text = null;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue value;
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					// A missing or undefined argument stores null, and the getter reports that as
					// undefined when the document has no doctype node.
					if (!ReferenceEquals(value, ValueConstants.Instance))
					{
						error = value.AsString(context, out text);
						if (error != null)
						{
							return context.PropagateError(error);
						}
					}
				}
				// Conversion errors have already returned by this point, so the document is
				// changed only on success. Removing the node makes the getter fall back to the
				// stored text.
				doctype = target.document.DocumentType;
				if (doctype != null)
				{
					target.document.RemoveChild(doctype);
				}
				target.doctypeText = text;
				return context.ReturnUndefined();
			}
			private ScriptValue GetPreserveWhitespace(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516288));
				}
				return context.ReturnValue(target.preserveWhitespace);
			}
			private ScriptValue SetPreserveWhitespace(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516288));
				}
				if (args.GetArgCount() <= 0u)
				{
					target.preserveWhitespace = ValueConstants.Instance.IsTruthy();
				}
				else
				{
					ScriptValue value;
					ScriptValue error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					// Any value is accepted and stored according to its truthiness.
					target.preserveWhitespace = value.IsTruthy();
				}
				return context.ReturnUndefined();
			}
			private ScriptValue GetLoaded(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516306));
				}
				return context.ReturnValue(target.loaded);
			}
			private ScriptValue GetLoadState(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516306));
				}
				return context.ReturnValue((int)target.loadState);
			}
			private ScriptValue GetXmlDeclarationText(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516340));
				}
				// Only the first child is checked, because that is the only position where an XML
				// declaration may appear in a document.
				XmlDeclaration declaration = target.document.FirstChild as XmlDeclaration;
				if (declaration != null)
				{
					return context.ReturnValue(declaration.OuterXml);
				}
				if (target.xmlDeclaration != null)
				{
					return context.ReturnValue(target.xmlDeclaration);
				}
				return context.ReturnUndefined();
			}
			private ScriptValue SetXmlDeclarationText(EvalContext context, ref CallArguments args)
			{
				ScriptValue error;
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516340));
				}
				XmlDeclaration declaration;
				string text = null;
				if (args.GetArgCount() > 0u)
				{
					ScriptValue value;
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return context.PropagateError(error);
					}
					if (!ReferenceEquals(value, ValueConstants.Instance))
					{
						error = value.AsString(context, out text);
						if (error != null)
						{
							return context.PropagateError(error);
						}
					}
				}
				// Follows the same order as SetDoctype: first remove any declaration node, then
				// store the text, so the getter returns the stored value.
				declaration = target.document.FirstChild as XmlDeclaration;
				if (declaration != null)
				{
					target.document.RemoveChild(declaration);
				}
				target.xmlDeclaration = text;
				return context.ReturnUndefined();
			}
			private ScriptValue CreateElement(EvalContext context, ref CallArguments args)
			{
				XmlDocument xmlDocument = GetDocument(args.GetObject());
				if (xmlDocument == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516346));
				}
				string name;
				ScriptValue error;
				XmlElement element;
				if (args.GetArgCount() <= 0u)
				{
					// Without an argument, the element name is undefined's text from the builder.
					name = ValueConstants.Instance.AsString(context.GetBuilder());
				}
				else
				{
					name = null;
					ScriptValue value;
					error = args.Invoke(context, 0u, out value) ?? value.AsString(context, out name);
					if (error != null)
					{
						return context.PropagateError(error);
					}
				}
				try
				{
					// XmlDocument.CreateElement makes a node that belongs to this document but is
					// not inserted anywhere. Any exception, such as one for a name that is not
					// valid XML, becomes a script error.
					element = xmlDocument.CreateElement(name);
				}
				catch
				{
					return context.ThrowError(true, StringTable.Get(1990516421), StringTable.Get(1990516346));
				}
				return context.ReturnValue(new XmlNodeObject(context.GetBuilder(), element));
			}
			private ScriptValue CreateTextNode(EvalContext context, ref CallArguments args)
			{
				XmlDocument xmlDocument = GetDocument(args.GetObject());
				if (xmlDocument == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516374));
				}
				string text;
				ScriptValue error;
				XmlText textNode;
				if (args.GetArgCount() <= 0u)
				{
					text = ValueConstants.Instance.AsString(context.GetBuilder());
				}
				else
				{
					text = null;
					ScriptValue value;
					error = args.Invoke(context, 0u, out value) ?? value.AsString(context, out text);
					if (error != null)
					{
						return context.PropagateError(error);
					}
				}
				try
				{
					// Any exception from creating the text node is reported as a script error, and
					// the new node is not attached to the tree.
					textNode = xmlDocument.CreateTextNode(text);
				}
				catch
				{
					return context.ThrowError(true, StringTable.Get(1990516421), StringTable.Get(1990516374));
				}
				return context.ReturnValue(new XmlNodeObject(context.GetBuilder(), textNode));
			}
			private ScriptValue GetLengthInBytes(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516950));
				}
				// This member and GetSizeInBytes both return the same byteLength value.
				return context.ReturnValue(target.byteLength);
			}
			private ScriptValue GetSizeInBytes(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516922));
				}
				return context.ReturnValue(target.byteLength);
			}
			/// <summary>
			/// Resets the state instead of parsing. With an argument, it converts the argument to a
			/// string and installs a new empty XmlDocument. Both paths record Failed with zero
			/// bytes, so the handler always receives false.
			/// </summary>
			private ScriptValue Reload(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516406));
				}
				ScriptValue value, error;
				JsObject owner;
				NativeFunction handler;
				CallArguments handlerArgs;
				if (args.GetArgCount() <= 0u)
				{
					target.loadState = LoadStatus.Failed;
					target.byteLength = 0;
				}
				else
				{
					error = args.Invoke(context, 0u, out value);
					if (error != null)
					{
						return error;
					}
					string source;
					error = value.AsString(context, out source);
					if (error != null)
					{
						return error;
					}
					// The old document is dropped, and from this point the getters for doctype and
					// declaration see only the new, empty document and the stored texts.
					target.document = new XmlDocument();
					target.loadState = LoadStatus.Failed;
					target.byteLength = 0;
				}
				target.loaded = true;
				error = target.GetProperty(context, target, StringTable.Get(1990516432), out value, out owner);
				if (error != null)
				{
					return error;
				}
				handler = value as NativeFunction;
				if (handler == null)
				{
					return context.ReturnUndefined();
				}
				handlerArgs = new CallArguments(new ParameterBinding(owner.Scope, target), new ArgumentSource(new ScriptValue[] { BooleanValue2.FromBoolean(target.loadState == LoadStatus.Loaded) }, 0u));
				error = handler.Call(context, ref handlerArgs);
				if (!context.IsSuccess(error))
				{
					return error;
				}
				// A pending error takes precedence over the call's own result, and any error is
				// passed through PropagateError. On success, unlike Load, this returns undefined.
				error = context.TakePendingError() ?? error;
				if (error != null)
				{
					return context.PropagateError(error);
				}
				return context.ReturnUndefined();
			}
			private ScriptValue Execute(EvalContext context, ref CallArguments args)
			{
				XmlDocumentObject target = AsDocumentObject(args.GetObject());
				if (target == null)
				{
					return context.ThrowTypeError(true, StringTable.Get(1990516421), StringTable.Get(1990516406));
				}
				// skipUndefined is false, so a missing argument still records a failed load and
				// calls the handler. An explicit undefined is converted to a string and parsed
				// like any other value.
				ScriptValue error = target.Load(context, ref args, false);
				if (error != null)
				{
					return context.PropagateError(error);
				}
				return context.ReturnUndefined();
			}
		}
	}
}
