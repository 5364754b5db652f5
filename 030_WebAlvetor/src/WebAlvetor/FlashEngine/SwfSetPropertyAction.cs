/*
 * Pops a target, a property index and a value, then writes the value to one of the numbered
 * built-in properties of a display object. The index must be a whole number from 0 to 21. Any
 * other index, or a target that resolves to no display object, ends the action quietly with no
 * change. Each case converts the value to the type its property needs (number, truncated integer,
 * string or boolean). Any conversion error is returned at once and the property is left untouched.
 */
using System;

using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSetPropertyAction : SwfAction {
		public SwfSetPropertyAction() {
		}

		public override string ToString() {
			return 	"SetProperty();";
		}
		
		public override WebAlvetor.FlashEngine.SwfActionType ActionType {
			get {
				return SwfActionType.SetProperty;
			}
		}
		
		public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
			SwfData error;
			SwfData sourceParameterContainer;
			SwfData indexParameterContainer;
			SwfData value;
			error = context.PopThree(out sourceParameterContainer, out indexParameterContainer, out value);
			if (error != null) {
				return error;
			}
			double _indexParameter0;
			// The index is converted before the target is resolved, so an error here stops the
			// action before any display object lookup.
			error = indexParameterContainer.ToDouble(context, out _indexParameter0);
			if (error != null) {
				return error;
			}
			// Out-of-range indices are ignored rather than reported; 22 and -1 both return null.
			if (_indexParameter0 < 0 || _indexParameter0 > 21) {
				return null;
			}
			double _indexParameter1 = Math.Floor(_indexParameter0);
			// Fractional indices are ignored too: 2.5 floors to 2, which differs from 2.5, so the
			// action returns null. An index of 2.0 passes and selects XScale.
			if (_indexParameter0 != _indexParameter1) {
				return null;
			}
			SwfDisplayObject _displayParameter2;
			error = context.ToDisplayObject(sourceParameterContainer, out _displayParameter2);
			if (error != null) {
				return error;
			}
			// A target that converts without error but names no display object ends the action
			// without an error.
			if (_displayParameter2 == null) {
				return null;
			}
			// The cast is exact because the index has already been checked to be a whole number in
			// range.
			switch ((int)_indexParameter1) {
				case 0:
				double _valueParameter3;
				error = value.ToDouble(context, out _valueParameter3);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_X = _valueParameter3;
				break;
				case 1:
				double _valueParameter4;
				error = value.ToDouble(context, out _valueParameter4);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_Y = _valueParameter4;
				break;
				case 2:
				double _valueParameter5;
				error = value.ToDouble(context, out _valueParameter5);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_XScale = _valueParameter5;
				break;
				case 3:
				double _valueParameter6;
				error = value.ToDouble(context, out _valueParameter6);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_YScale = _valueParameter6;
				break;
				case 4:
				bool _intResultParameter7;
				int _valueParameter8;
				error = value.TryTruncateToInt32(context, out _intResultParameter7, out _valueParameter8);
				if (error != null) {
					return error;
				}
				// When the value cannot be truncated to a 32-bit integer, the frame property is
				// left as it is and no error is raised.
				if (_intResultParameter7) {
					_displayParameter2.Property_CurrentFrame = _valueParameter8;
				}
				break;
				case 5:
				bool _intResultParameter9;
				int _valueParameter10;
				error = value.TryTruncateToInt32(context, out _intResultParameter9, out _valueParameter10);
				if (error != null) {
					return error;
				}
				if (_intResultParameter9) {
					_displayParameter2.Property_TotalFrames = _valueParameter10;
				}
				break;
				case 6:
				double _valueParameter11;
				error = value.ToDouble(context, out _valueParameter11);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_Alpha = _valueParameter11;
				break;
				case 7:
				// The boolean conversion has no error path, so this case cannot fail.
				_displayParameter2.Property_Visible = value.ToBoolean();
				break;
				case 8:
				double _valueParameter12;
				error = value.ToDouble(context, out _valueParameter12);
				if (error != null) {
					return error;
				}
				// Width and height go through setter methods that take the context and may return
				// their own error, unlike the plain assignments in the other numeric cases.
				error = _displayParameter2.SetProperty_Width(context, _valueParameter12);
				if (error != null) {
					return error;
				}
				break;
				case 9:
				double _valueParameter13;
				error = value.ToDouble(context, out _valueParameter13);
				if (error != null) {
					return error;
				}
				error = _displayParameter2.SetProperty_Height(context, _valueParameter13);
				if (error != null) {
					return error;
				}
				break;
				case 10:
				double _valueParameter14;
				error = value.ToDouble(context, out _valueParameter14);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_Rotation = _valueParameter14;
				break;
				case 11:
				string _valueParameter15;
				error = value._ToString(context, out _valueParameter15);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_Target = _valueParameter15;
				break;
				case 12:
				bool _intResultParameter16;
				int _valueParameter17;
				error = value.TryTruncateToInt32(context, out _intResultParameter16, out _valueParameter17);
				if (error != null) {
					return error;
				}
				if (_intResultParameter16) {
					_displayParameter2.Property_FramesLoaded = _valueParameter17;
				}
				break;
				case 13:
				string _valueParameter18;
				error = value._ToString(context, out _valueParameter18);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_Name = _valueParameter18;
				break;
				case 14:
				string _valueParameter19;
				error = value._ToString(context, out _valueParameter19);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_DropTarget = _valueParameter19;
				break;
				case 15:
				string _valueParameter20;
				error = value._ToString(context, out _valueParameter20);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_Url = _valueParameter20;
				break;
				case 16:
				bool _intResultParameter21;
				int _valueParameter22;
				error = value.TryTruncateToInt32(context, out _intResultParameter21, out _valueParameter22);
				if (error != null) {
					return error;
				}
				if (_intResultParameter21) {
					_displayParameter2.Property_HighQuality = _valueParameter22;
				}
				break;
				case 17:
				_displayParameter2.Property_FocusRect = value.ToBoolean();
				break;
				case 18:
				double _valueParameter23;
				error = value.ToDouble(context, out _valueParameter23);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_SoundBufTime = _valueParameter23;
				break;
				case 19:
				string _valueParameter24;
				error = value._ToString(context, out _valueParameter24);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_Quality = _valueParameter24;
				break;
				case 20:
				double _valueParameter25;
				error = value.ToDouble(context, out _valueParameter25);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_XMouse = _valueParameter25;
				break;
				case 21:
				double _valueParameter26;
				error = value.ToDouble(context, out _valueParameter26);
				if (error != null) {
					return error;
				}
				_displayParameter2.Property_YMouse = _valueParameter26;
				break;
			}
			// Every path that reaches here either wrote the property or skipped it after a failed
			// truncation; null signals success.
			return null;
		}
	}
}
