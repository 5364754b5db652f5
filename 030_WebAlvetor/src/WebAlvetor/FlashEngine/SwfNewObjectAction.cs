/*
 * Pops a variable name and looks that variable up. If it holds a function, the action constructs a
 * new instance from it with a default invocation. A silent error at any step discards the pending
 * arguments and pushes undefined when DiscardArguments returns null; other errors are returned as
 * they are.
 */
namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Represents the SwfNewObject ActionScript method constructor statement.
	/// </summary>
	sealed class SwfNewObjectAction : SwfAction
	{
		public SwfNewObjectAction()
			: base()
		{ }

		public override string ToString()
		{
			return avt.ugq(1274229478);
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.NewObject;
			}
		}

		public override SwfData Execute(Execution.SwfContext context)
		{
			string varname;
			SwfData result;

			result = context.PopString(out varname);

			if (result != null)
				return result is SwfData.SwfSilentError ?
					SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
					result;

			SwfData.Object dummy;
			SwfData value;

			result = context.GetVariable(varname, out value, out dummy);

			if (result != null)
				return result is SwfData.SwfSilentError ?
					SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
					result;

			// A lookup that finds no value is not treated as an error. It takes the same path as a
			// silent error, and no type error is raised.
			if (value == null)
				return SwfData.Function.DiscardArguments(context) ?? context.PushUndefined();
			
			SwfData.Function function = value as SwfData.Function;

			if (function == null)
			{
				string operation = avt.ugq(1274229478);
				result = context.NewTypeErrorIn(false, operation);

				return result is SwfData.SwfSilentError ?
					SwfData.Function.DiscardArguments(context) ?? context.PushUndefined() :
					result;
			}

			var invocation = default(SwfData.Invocation);
			return function.New(context, ref invocation);
		}
	}
}
