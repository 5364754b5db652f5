using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfEqualsAction : SwfAction
	{
		public SwfEqualsAction() : base() { }

		public override string ToString()
		{
			return "Equals";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.Equals; }
		}

		/// <summary>
		/// Untyped equality: both values are converted to numbers before comparing, so "2" equals
		/// 2.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			// pop two values from the stack
			SwfData err;
			SwfData v1, v2;
			err = context.PopTwo(out v1, out v2);
			if (err != null)
				return context.PushUndefinedIfSilent(err);

			// convert them to doubles
			double d1;
			err = v1.ToDouble(context, out d1);
			if (err != null)
				return context.PushUndefinedIfSilent(err);
			double d2;
			err = v2.ToDouble(context, out d2);
			if (err != null)
				return context.PushUndefinedIfSilent(err);

			// push a Boolean for whether or not they are equal
			return context.Push(d1 == d2);
		}
	}
}
