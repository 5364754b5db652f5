internal sealed class PropertySetter : Operation
{
	public override OperatorKind Kind()
	{
		return OperatorKind.SetProperty;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 target, propertyValue, value;
		ElementBinding binding;
		double index, number;
		string text;
		Expression2 error = evaluator.PopThree(out target, out propertyValue, out value);
		if (error != null)
			return error;
		error = propertyValue.ToNumber(evaluator, out index);
		if (error != null)
			return error;
		if (index < 0d || index > 21d || index != System.Math.Truncate(index))
			return null;
		error = evaluator.ResolveReference(target, out binding);
		if (error != null)
			return error;
		if (binding == null)
			return null;
		switch ((int)index)
		{
		case 7:
			binding.SetVisible(value.ToBool());
			return null;
		case 17:
			if (binding.AcceptsChildren())
				binding.Locked(value.ToBool());
			return null;
		case 13:
		case 19:
			error = value.ToText(evaluator, out text);
			if (error != null)
				return error;
			if ((int)index == 13)
				binding.SetLayerName(text);
			else
				binding.SetDefaultName(text);
			return null;
		case 0:
		case 1:
		case 2:
		case 3:
		case 6:
		case 8:
		case 9:
		case 10:
		case 16:
			error = value.ToNumber(evaluator, out number);
			if (error != null)
				return error;
			switch ((int)index)
			{
			case 0: binding.SetRotationDegrees(number); return null;
			case 1: binding.SetSkewDegrees(number); return null;
			case 2: binding.SetScalePercent(number); return null;
			case 3: binding.SetOpacityPercent(number); return null;
			case 6: binding.SetBlurPercent(number); return null;
			case 8: return binding.SetWidth(evaluator, number);
			case 9: return binding.SetHeight(evaluator, number);
			case 10: binding.SetRotationRadians(number); return null;
			default: binding.SetVersion(Evaluator2.ToInt32(number)); return null;
			}
		default:
			return null;
		}
	}
}
