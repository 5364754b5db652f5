/*
 * Runs the GetProperty action. It pops a property index and a target, resolves the target to a
 * display object, and pushes one of 22 numbered properties. Indices outside 0 to 21, fractional
 * indices, a null target and optional properties the object lacks all push undefined. Failed
 * conversions are passed to PushUndefinedIfSilent.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfGetPropertyAction : SwfAction
	{
		public SwfGetPropertyAction() : base() { }

		public override string ToString()
		{
			return "GetProperty";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.GetProperty; }
		}

		public override SwfData Execute(SwfContext context)
		{
			// pop two values from the stack
			// target display object and property index
			SwfData err;
			SwfData vn, vt;
			err = context.PopTwo(out vt, out vn);
			if (err != null)
				return context.PushUndefinedIfSilent(err);

			// this value is the property we would like to get
			double prop;
			err = vn.ToDouble(context, out prop);
			if (err != null)
				return context.PushUndefinedIfSilent(err);
			// The range check comes before truncation, so 21.5 is rejected here and 3.5 by the
			// check below. NaN fails both comparisons but is caught below, because NaN never
			// equals its own truncation.
			if (prop < 0d || prop > 21d)
				return context.PushUndefined();
			double trunc = Math.Truncate(prop);
			if (prop != trunc)
				return context.PushUndefined();

			// this value is a display object
			SwfDisplayObject t;
			err = context.ToDisplayObject(vt, out t);
			if (err != null)
				return context.PushUndefinedIfSilent(err);
			// A null object without an error has no properties to read, so undefined is pushed.
			if (t == null)
				return context.PushUndefined();

			// push an undefined for the 'cannot get property' case
			switch ((int)prop)
			{
				case 0: return context.Push(t.Property_X);
				case 1: return context.Push(t.Property_Y);
				case 2:	return context.Push(t.Property_XScale);
				case 3: return context.Push(t.Property_YScale);

				// Some display objects lack certain properties; the HasProperty_ checks push
				// undefined for those instead of a value.
				case 4: return t.HasProperty_CurrentFrame ? context.Push(t.Property_CurrentFrame) : context.PushUndefined();
				case 5: return t.HasProperty_TotalFrames ? context.Push(t.Property_TotalFrames) : context.PushUndefined();

				case 6: return context.Push(t.Property_Alpha);
				case 7: return context.Push(t.Property_Visible);
					
				case 8:
				{
					double width;
					// Width and height are computed and can fail, unlike the plain property reads,
					// so their errors are handled here.
					err = t.GetProperty_Width(context, out width);
					if (err != null)
						return context.PushUndefinedIfSilent(err);
					return context.Push(width);
				}
				
				case 9:
				{
					double height;
					err = t.GetProperty_Height(context, out height);
					if (err != null)
						return context.PushUndefinedIfSilent(err);
					return context.Push(height);
				}
				
				case 10: return context.Push(t.Property_Rotation);
				case 11: return context.Push(t.Property_Target);

				case 12: return t.HasProperty_FramesLoaded ? context.Push(t.Property_FramesLoaded) : context.PushUndefined();

				case 13: return context.Push(t.Property_Name);
				case 14: return context.Push(t.Property_DropTarget);
				case 15: return context.Push(t.Property_Url);
				case 16: return context.Push(t.Property_HighQuality);
				
				case 17: return t.HasProperty_FocusRect ? context.Push(t.Property_FocusRect) : context.PushUndefined();
				case 18: return t.HasProperty_SoundBufTime ? context.Push(t.Property_SoundBufTime) : context.PushUndefined();
				
				case 19: return context.Push(t.Property_Quality);
				
				case 20: return context.Push(t.Property_XMouse);
				case 21: return context.Push(t.Property_YMouse);
				
				// Unreachable after the range check, but it keeps the switch total.
				default: return context.PushUndefined();
			}
		}
	}
}
