/*
 * Pops an object, a property key and a value, then stores the value on the object. Non-negative
 * integer keys use the indexed Put; every other key is first converted to a string.
 */
using System;

using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSetMemberAction : SwfAction {
		public SwfSetMemberAction() {
		}

		public override string ToString() {
			return 	"SetMember();";
		}
		
		public override WebAlvetor.FlashEngine.SwfActionType ActionType {
			get {
				return SwfActionType.SetMember;
			}
		}
		
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
			SwfData error;
			
			SwfData objData;
			SwfData propertyData;
			SwfData v;
			error = context.PopThree(out objData, out propertyData, out v);
			if (error != null) {
				return error;
			}
			
			SwfData.Object obj;
			error = objData.ToObject(context.GlobalObject, out obj);
			if (error != null) {
				// If the target is undefined or null, the conversion failure is swallowed and
				// nothing is written.
				if (((object)objData == (object)SwfData.Undefined.Instance || (object)objData == (object)SwfData.Null.Instance)) {
					return null;
				}
				return error;
			}
			
			SwfData.Int32 index0 = propertyData as SwfData.Int32;
			if (index0 != null && index0.Value >= 0) {
				return obj.Put(context, (uint)index0.Value, v);
			}
			
			string property;
			error = propertyData._ToString(context, out property);
			if (error != null) {
				return error;
			}
			error = obj.Put(context, property, v);
			if (error == null) {
				return null;
			}
			else if (error is SwfData.SwfTypeError){
				return null;
			}
			return error;
		}
	}
}
