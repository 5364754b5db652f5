internal sealed class TaggedValue : dkj
{
	public string Text;
	public bool Enabled;

	public TaggedValue()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override PathSnapshot ValueKind()
	{
		// Text and Enabled are plain fields with no validation.
		return PathSnapshot.Tagged;
	}
}
