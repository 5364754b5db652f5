/*
 * Runs GetVariable: it pops a name, resolves it through the static Execute, and pushes the result.
 * The static Execute tries the context's variable search first. If that finds nothing, it falls
 * back to a path lookup in which a name with a colon is split into a target path and a member
 * name.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfGetVariableAction : SwfAction
	{
		public SwfGetVariableAction() : base() { }

		public override string ToString()
		{
			return "GetVariable";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.GetVariable; }
		}
		
		public override SwfData Execute(SwfContext context)
		{
			// pop a value from the stack
			string variableName;
			SwfData err = context.PopString(out variableName);
			if (err != null)
				return context.PushUndefinedIfSilent(err);

			// try to get its value
			SwfData variableValue;
			err = SwfGetVariableAction.Execute(context, variableName, out variableValue);
			if (err != null)
				return context.PushUndefinedIfSilent(err);

			// push the retrieved value
			return context.Push(variableValue);
		}

		public static SwfData Execute(SwfContext context, string variableName, out SwfData outV)
		{
			// use the context's standard variable search logic
			SwfData.Object setReference;
			SwfData err = context.GetVariable(variableName, out outV, out setReference);
			if (err != null)
				return err;
			
			if (outV != null)
				return null;

			int colon = variableName.LastIndexOf(':');
			// Only the part before the last colon is resolved as a path: for "a:b" the length is
			// 1, and b is read from the result below. A name without a colon is resolved whole.
			err = context.GetData(variableName, colon < 0 ? variableName.Length : colon, out outV);
			if (err != null)
				return err;
			// An unresolved path yields undefined rather than an error.
			if (outV == null)
			{
				outV = SwfData.Undefined.Instance;
				return null;
			}

			if (colon < 0)
				return null;

			SwfData.Object o = outV as SwfData.Object;
			if (o == null)
			{
				outV = SwfData.Undefined.Instance;
				return null;
			}

			SwfData.Object so;
			return o.Get(context, o, variableName.Substring(colon + 1), out outV, out so);
		}
	}
}
