internal sealed partial class TimedEntry<T, M> : PairStoreResultBase<T, M> where T : PdfImageSupport.ICodec<T, M>, new()
{
	private string label;

	private double duration;

	/// <summary>
	/// Without a duration argument the field stays 0, so ToString leaves the duration slot empty.
	/// </summary>
	public TimedEntry(StateStack<T, M>.StackFrame frame)
	{
		cursor = new StateStack<T, M>.StackFrame(frame);
		UpdateDigest();
	}

	public TimedEntry(StateStack<T, M>.StackFrame frame, double duration)
	{
		// The frame is copied into cursor, and labelText comes from the copy's spacing.
		// UpdateDigest runs only after all fields are set.
		cursor = new StateStack<T, M>.StackFrame(frame);
		labelText = cursor.GetSpacing();
		this.duration = duration;
		UpdateDigest();
	}

	public override string ToString()
	{
		// A null labelText and a non-positive duration each format as empty strings, and the
		// duration uses invariant formatting.
		return string.Format(ManifestStrings.ResolveString(-42291466), (labelText == null) ? string.Empty : labelText.GetDisplayName(), cursor.ToString(), (duration <= 0.0) ? string.Empty : NumberFormatter.ToInvariantString(duration));
	}

	public string GetLabel()
	{
		return label;
	}

	public double GetDuration()
	{
		return duration;
	}
}
