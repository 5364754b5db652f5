using System;
using WebAlvetor.FlashEngine.Execution;
using SwfPrimitive = WebAlvetor.FlashEngine.SwfData.Primitive;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfEquals2Action : SwfAction
	{
		public SwfEquals2Action() : base() { }

		public override string ToString()
		{
			return "Equals2";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.Equals2; }
		}

		/// <summary>
		/// Typed equality: identical references are equal, an object is compared only after
		/// reducing it to a primitive, and null equals undefined.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			SwfData err;
			// pop two values from the stack
			SwfData v1, v2;
			err = context.PopTwo(out v1, out v2);
			if (err != null)
				return context.PushUndefinedIfSilent(err);

			// Reference identity short-circuits before any conversion, so an object always equals
			// itself without calling its default value.
			if (v2 == v1)
				return context.Push(true);

			SwfPrimitive p1 = v1 as SwfPrimitive;
			SwfPrimitive p2 = v2 as SwfPrimitive;
			if (p1 == null)
			{
				// An object can only equal a string or number; an object compared with a boolean,
				// null, undefined or another object is false.
				if (!(p2 is SwfData.String) && !(p2 is SwfData.Number))
					return context.Push(false);

				SwfData.Object o1 = v1 as SwfData.Object;
				if (o1 == null)
					return context.Push(false);
				
				// convert v1 to a primitive
				err = o1.GetDefaultValue(context, out p1, SwfDataType.Number);
				if (err != null)
					return context.PushUndefinedIfSilent(err);
			}
			else if (p2 == null)
			{
				if (!(p1 is SwfData.String) && !(p1 is SwfData.Number))
					return context.Push(false);
				
				SwfData.Object o2 = v2 as SwfData.Object;
				if (o2 == null)
					return context.Push(false);

				// convert v2 to a primitive
				err = o2.GetDefaultValue(context, out p2, SwfDataType.Number);
				if (err != null)
					return context.PushUndefinedIfSilent(err);
			}

			// now we can evaluate the primitives

			if (p1 is SwfData.String)
			{
				// Two strings compare by text; a string against a number or boolean compares
				// numerically, e.g. "1" equals true.
				if (p2 is SwfData.String)
					return context.Push(p1._ToString(context.GlobalObject) == p2._ToString(context.GlobalObject));
				if ((p2 is SwfData.Number) || (p2 is SwfData.Boolean))
					return context.Push(p1.ToDouble(context.GlobalObject) == p2.ToDouble(context.GlobalObject));
				return context.Push(false);
			}

			if (p2 is SwfData.String)
			{
				// p1 is not a string, but p2 is, can compare if number or boolean
				if ((p1 is SwfData.Number) || (p1 is SwfData.Boolean))
					return context.Push(p1.ToDouble(context.GlobalObject) == p2.ToDouble(context.GlobalObject));
				return context.Push(false);
			}

			// so at this point neither one is a string

			if ((p1 is SwfData.Number) || (p1 is SwfData.Boolean))
			{
				// Booleans count as numbers here, so true equals 1 and false equals 0.
				if ((p2 is SwfData.Number) || (p2 is SwfData.Boolean))
					return context.Push(p1.ToDouble(context.GlobalObject) == p2.ToDouble(context.GlobalObject));
			}

			// check for null / undefined
			if (v1 == SwfData.Undefined.Instance)
				return context.Push(v2 == SwfData.Null.Instance);
			if (v1 == SwfData.Null.Instance)
				return context.Push(v2 == SwfData.Undefined.Instance);

			// and nothing else matches
			return context.Push(false);
		}
	}
}
