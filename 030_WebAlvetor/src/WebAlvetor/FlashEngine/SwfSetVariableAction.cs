using System;

using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Action that pops a variable path and a value and assigns the value.
	/// </summary>
	internal sealed class SwfSetVariableAction : SwfAction {
		public SwfSetVariableAction() {
		}

		public override string ToString() {
			return 	"SetVariable();";
		}
		
		public override WebAlvetor.FlashEngine.SwfActionType ActionType {
			get {
				return SwfActionType.SetVariable;
			}
		}
		
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
			SwfData error;
			SwfData output;
			SwfData value;
			error = context.PopTwo(out output, out value);
			if (error != null) {
				return error;
			}
			string variableName;
			// The name is converted to a string first; only if that succeeds is the assignment
			// done.
			return output._ToString(context, out variableName) ?? Execute(context, variableName, value);
		}
		
		/// <summary>
		/// A path such as "clip:var" splits at the last colon into the holding object and the
		/// member name.
		/// </summary>
		public static SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context, string variableName, SwfData v) {
			SwfData error;
			SwfData.Object obj;
			
			// find the colon that delimits the object and the data member
			int lastIndexOf = variableName.LastIndexOf(':');
			
			// no objects were stated; just a variable name
			if (lastIndexOf < 0) {
				char delimiter;
				
				SwfData target;
				error = context.GetDataParent(variableName, out target, out delimiter);
				if (error != null) {
					return error;
				}
				
				// it's not on any display list, but it may still be a good symbol, put it on the context
				else if (target == null) {
					return context.SetVariable(variableName, v);
				}
				
				obj = target as SwfData.Object;
				// A parent that is not an object is ignored, so the assignment is dropped
				// silently.
				if (obj == null) {
					return null;
				}
				
				// set the value
				return obj.Put(context, variableName.Substring(variableName.LastIndexOf(delimiter) + 1), v);
			}
			
			// get the source display object that holds data
			SwfData data;
			error = context.GetData(variableName, lastIndexOf, out data);
			if (error != null) {
				return error;
			}
			
			obj = data as SwfData.Object;
			if (obj == null) {
				return null;
			}
			
			// set the value
			return obj.Put(context, variableName.Substring(lastIndexOf + 1), v);
		}
	}
}
