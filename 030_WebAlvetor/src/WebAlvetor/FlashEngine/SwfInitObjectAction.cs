/*
 * Pops a pair count, then pops that many name-value pairs and stores each value on a new object
 * under its name converted to a string. The new object is created from the context's global object
 * and is pushed at the end.
 */
using System;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfInitObjectAction : SwfAction {
		public override string ToString() {
			return string.Empty;
		}

		public override SwfActionType ActionType { get { return SwfActionType.InitObject; } }
		public override SwfData Execute(SwfContext context) {
			double numPairs;
			uint i, n;
			SwfData err = context.PopDouble(out numPairs);
			if (err != null) { return context.PushUndefinedIfSilent(err); }
			// flash has different behaviour here - it limits it
			if (numPairs < 0 || numPairs > (double)uint.MaxValue || (n = (uint)Math.Truncate(numPairs)) != numPairs) { 
				return context.NewRangeErrorInInit(true, "Object Initializer count must be between 0 and " + uint.MaxValue.ToString());
			}

			SwfData.Object newObj = new SwfData.Object(context.GlobalObject);
			for (i = 0; i < n; ++i) {
				SwfData name, value;

				err = context.PopTwo(out name, out value);
				if (err != null) { return context.PushUndefinedIfSilent(err); }

				string slotName;				
				err = name._ToString(context, out slotName);

				// With ?? the value is stored only if the name conversion succeeded, and the first
				// error stops the loop.
				err = err ?? newObj.Put(context, slotName, value);
				if (err != null) { return context.PushUndefinedIfSilent(err); }
			}
			return context.Push(newObj);
		}
	}
}
