/*
 * Runs a function call by name. It pops a string, looks up the variable of that name in the
 * context, and calls the value if it is a function. If the pop or the lookup gives a silent error,
 * or the value is undefined, null or not a function, the pending arguments are discarded and
 * undefined is pushed. A function found through an object is called with that object as receiver
 * and its prototype, and a type error from that call becomes undefined.
 */
using System;
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfCallFunctionAction : SwfAction
	{
		public override string ToString()
		{
			return avt.ugq(1274214193);
		}
		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.CallFunction;
			}
		}
		public override SwfData Execute(SwfContext context)
		{
			string text;
			SwfData d = context.PopString(out text);
			if (d != null)
			{
				if (d is SwfData.SwfSilentError)
				{
					// A non-null result from DiscardArguments is returned as is; only a null
					// result leads to undefined being pushed as the call's value.
					return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
				}
				return d;
			}
			else
			{
				SwfData record;
				SwfData.Object @object;
				d = context.GetVariable(text, out record, out @object);
				if (d != null)
				{
					if (d is SwfData.SwfSilentError)
					{
						return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
					}
					return d;
				}
				else
				{
					SwfData.Function function = record as SwfData.Function;
					if (function == null)
					{
						// Undefined and null are skipped without raising an error. Other
						// non-function values raise a type error, and if that error is silent, the
						// arguments are still discarded.
						if (record != null && record != SwfData.Undefined.Instance && record != SwfData.Null.Instance)
						{
							d = context.NewTypeErrorIn(false, avt.ugq(1274214193));
							if (!(d is SwfData.SwfSilentError))
							{
								return d;
							}
						}
						return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
					}
					if (@object != null)
					{
						SwfData.Invocation invocation = new SwfData.Invocation(@object.Prototype, @object);
						d = function.Call(context, ref invocation);
						if (d is SwfData.SwfTypeError)
						{
							return context.PushUndefined();
						}
						return d;
					}
					else
					{
						return function.Call(context);
					}
				}
			}
		}
	}
}
