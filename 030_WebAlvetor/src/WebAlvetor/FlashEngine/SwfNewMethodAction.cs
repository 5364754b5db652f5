/*
 * Pops a name value and an object value, then builds a new instance in one of two ways. It either
 * uses the popped dataName directly as a constructor, or it looks up a named method on it and
 * constructs through that method. Every failure in the chain is returned as it is, except a silent
 * error. A silent error discards the pending arguments through DiscardArguments and pushes
 * undefined when that returns null.
 */
namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Represents the SwfNewMethod ActionScripting statement 
	/// used to create a new instance of an object.
	/// </summary>
	sealed class SwfNewMethodAction : SwfAction
	{
		public SwfNewMethodAction()
			: base()
		{ }

		public override string ToString()
		{
			return avt.ugq(1274229494);
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.NewMethod;
			}
		}

		public override SwfData Execute(Execution.SwfContext context)
		{
			SwfData result, dataFunction, dataName;
			result = context.PopTwo(out dataName, out dataFunction);

			if (result != null)
				return result is SwfData.SwfSilentError ?
					SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
					result;

			SwfData.Object function;
			result = dataName.ToObject(context.GlobalObject, out function);

			if (result != null)
				return result is SwfData.SwfSilentError ?
					SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
					result;

			string name = null;

			// An undefined method-name value leaves name null, as an empty string does, so
			// dataName itself is used as the constructor.
			if (dataFunction != SwfData.Undefined.Instance)
			{
				result = dataFunction._ToString(context, out name);
				if (result != null)
					return result is SwfData.SwfSilentError ?
						SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
						result;

				if (name == string.Empty) name = null;
			}

			string operation = avt.ugq(1274229494);
			SwfData unboundMethod;
			var invocation = default(SwfData.Invocation);

			SwfData.Function method;

			if (name == null)
			{
				method = dataName as SwfData.Function;

				if (method == null)
				{
					result = context.NewTypeErrorIn(false, operation);

					return result is SwfData.SwfSilentError ?
						SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
						result;
				}
				return method.New(context, ref invocation);
			}

			SwfData.Object boundThis;
			// Looks up name on the converted object, which is also passed as the receiver.
			result = function.Get(context, function, name, out unboundMethod, out boundThis);

			if (result != null)
				return result is SwfData.SwfSilentError ?
					SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
					result;

			method = unboundMethod as SwfData.Function;

			if (method == null)
			{
				// This type error passes true, unlike the unnamed path, which passes false.
				result = context.NewTypeErrorIn(true, operation);

				return result is SwfData.SwfSilentError ?
					SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
					result;
			}

			return method.New(context, ref invocation);
		}
	}
}
