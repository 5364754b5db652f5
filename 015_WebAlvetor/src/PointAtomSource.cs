/// <summary>
/// Atom source fixed to one ParseContext point; each GetAtom call returns a new ReferenceAtom over
/// it.
/// </summary>
internal sealed class PointAtomSource : AtomSource
{
	private ParseContext point;

	public PointAtomSource (ParseContext point)
	{
		this.point = point;
	}

	public ParseContext GetPoint ()
	{
		return this.point;
	}

	public override WebAlvetor.IG.Atoms.Atom GetAtom ()
	{
		return new ReferenceAtom (this.point);
	}

	public override string ToString ()
	{
		// Invariant formatting keeps the text independent of the current culture's decimal
		// separator.
		System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.InvariantInfo;
		return string.Format (StringTable.adwg (1990521677), this.point.amud.ToString (format),
			this.point.amue.ToString (format));
	}

	public bool IsSamePoint (ParseContext other)
	{
		// True for the same instance or for equal amud and amue; other must not be null unless it
		// is the stored point.
		return (object)other == (object)this.point || other.amud == this.point.amud && other.amue == this.point.amue;
	}
}
