using System;

internal sealed class FrameWaitRule : Operation
{
	public byte Index;

	/// <summary>
	/// Builds the display text from resource strings around the index.
	/// </summary>
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42058175) + this.Index.ToString() + ManifestStrings.ResolveString(-42041671);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.WaitForFrame2;
	}

	/// <summary>
	/// Returns the result from ResolveTarget unchanged when it is non-null or when no sequence was found.
	/// The cursor advances by Index only once the frame has reached the threshold from GetLayerCount (the document's frame count).
	/// Otherwise it returns null.
	/// </summary>
	public override Expression2 Accept(Evaluator2 evaluator)
	{
		SequenceNode sequence;
		int frame;
		Expression2 result = PageLocation.ResolveTarget(evaluator, out sequence, out frame);
		if (result != null || sequence == null)
		{
			return result;
		}
		if (frame >= evaluator.GetCurrentObject().GetStyle().GetLayerCount())
		{
			return evaluator.AdvanceCursor(this.Index);
		}
		return null;
	}
}
