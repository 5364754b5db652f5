/// <summary>
/// A feature set bound to a document. After InitializeState, it turns on both primary conformance
/// flags when primary is true and both secondary flags when secondary is true. ReadNext and
/// ReadToken return fixed resource strings. The other read overrides return null and set null out
/// values.
/// </summary>
internal sealed class ExportOptions : FeatureSetBase
{

	public ExportOptions(Document2 document, bool primary, bool secondary) : base(document)
	{
		this.InitializeState();
		if (primary)
		{
			this.SetFlag(ConformanceFlag.PrimaryCheckA, true);
			this.SetFlag(ConformanceFlag.PrimaryCheckB, true);
		}
		if (secondary)
		{
			this.SetFlag(ConformanceFlag.SecondaryCheckA, true);
			this.SetFlag(ConformanceFlag.SecondaryCheckB, true);
		}
	}

	public override string ReadNext()
	{
		return ManifestStrings.ResolveString(-42206571);
	}

	public override string ReadToken(out string value)
	{
		value = null;
		return ManifestStrings.ResolveString(-42061333);
	}

	public override string ReadSection(out string value)
	{
		value = null;
		return null;
	}

	public override string ReadKey(out string value)
	{
		value = null;
		return null;
	}

	public override string ReadValue(out string value)
	{
		value = null;
		return null;
	}
}
