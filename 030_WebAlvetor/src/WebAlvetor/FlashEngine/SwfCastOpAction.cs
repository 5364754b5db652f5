/*
 * Runs a cast. It pops a constructor and a value, then pushes the value if the constructor's
 * HasInstance accepts it, and null otherwise. A value that is not an object yields null before the
 * constructor is examined. A constructor that is not a function raises a type error instead.
 */
using System;
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfCastOpAction : SwfAction
	{
		public override string ToString()
		{
			return avt.ugq(1274242786);
		}
		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.CastOp;
			}
		}
		public override SwfData Execute(SwfContext context)
		{
			SwfData swfData;
			SwfData x;
			SwfData d = context.PopTwo(out swfData, out x);
			if (d != null)
			{
				// Errors from popping are passed through PushUndefinedIfSilent, the same as errors
				// from HasInstance below.
				return context.PushUndefinedIfSilent(d);
			}
			
			SwfData.Object @object = x as SwfData.Object;
			if (@object == null)
			{
				return context.PushNull();
			}
			SwfData.Function function = swfData as SwfData.Function;
			if (function == null)
			{
				return context.NewTypeErrorIn(true, avt.ugq(1274242783));
			}
			
			bool flag;
			d = function.HasInstance(context, @object, out flag);
			if (d != null)
			{
				return context.PushUndefinedIfSilent(d);
			}
			if (!flag)
			{
				return context.PushNull();
			}
			return context.Push(@object);
		}
	}
}
