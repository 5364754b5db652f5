/*
 * Runs a method call. It pops a method name and a target, converts the target to an object, looks
 * up the named member on it, and calls that member with the object as receiver. When the name is
 * undefined or empty, the target itself is called as a function. Silent errors, missing members
 * and undefined or null targets all end with the arguments discarded and undefined pushed, so the
 * call still leaves one result.
 */
using System;
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfCallMethodAction : SwfAction
	{
		public override string ToString()
		{
			return avt.ugq(1274242801);
		}
		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.CallMethod;
			}
		}
		public override SwfData Execute(SwfContext context)
		{
			SwfData name;
			SwfData t;
			// t receives the target value and name receives the method name.
			SwfData swfData = context.PopTwo(out t, out name);
			if (swfData != null)
			{
				if (swfData is SwfData.SwfSilentError)
				{
					return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
				}
				return swfData;
			}
			SwfData.Object @object;
			swfData = t.ToObject(context.GlobalObject, out @object);
			if (swfData != null)
			{
				// If converting undefined or null fails, the error is not reported; like a silent
				// error, it falls through to discarding the arguments.
				if (!(t == SwfData.Undefined.Instance) && !(t == SwfData.Null.Instance) && !(swfData is SwfData.SwfSilentError))
				{
					return swfData;
				}
				return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
			}
			string methodName = null;
			if (name != SwfData.Undefined.Instance)
			{
				swfData = name._ToString(context, out methodName);
				if (swfData != null)
				{
					if (!(swfData is SwfData.SwfSilentError))
					{
						return swfData;
					}
					return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
				}
				// An empty string counts as having no name, so the branch below calls t directly.
				if (methodName == string.Empty)
				{
					methodName = null;
				}
			}
			if (methodName == null)
			{
				SwfData.Function function = t as SwfData.Function;
				if (function == null)
				{
					swfData = context.NewTypeErrorIn(false, avt.ugq(1274242801));
					if (!(swfData is SwfData.SwfSilentError))
					{
						return swfData;
					}
					return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
				}
				return function.Call(context);
			}
			SwfData member;
			SwfData.Object owner;
			// @object is both where the lookup starts and the receiver; owner supplies the
			// prototype used for the invocation below.
			swfData = @object.Get(context, @object, methodName, out member, out owner);
			if (swfData != null)
			{
				// Type errors from the lookup are swallowed here too, not just silent ones.
				if (!(swfData is SwfData.SwfTypeError) && !(swfData is SwfData.SwfSilentError))
				{
					return swfData;
				}
				return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
			}
			SwfData.Function method = member as SwfData.Function;
			if (method == null)
			{
				if (member != SwfData.Undefined.Instance && member != SwfData.Null.Instance)
				{
					swfData = context.NewTypeErrorIn(false, avt.ugq(1274242801));
					if (!(swfData is SwfData.SwfSilentError))
					{
						return swfData;
					}
				}
				return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
			}
			SwfData.Invocation invocation = new SwfData.Invocation(owner.Prototype, @object);
			swfData = method.Call(context, ref invocation);
			// A type error raised inside the method is replaced by pushing undefined.
			if (swfData is SwfData.SwfTypeError)
			{
				return context.PushUndefined();
			}
			return swfData;
		}
	}
}
