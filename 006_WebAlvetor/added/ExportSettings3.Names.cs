internal sealed partial class ExportSettings3
{
	public int Quality
	{
		get { int a = writer.GetLevel(); GC.KeepAlive(document); return a; }
	}

	public string AdditionalFilesPath
	{
		get { string a = writer.GetDescription(); GC.KeepAlive(document); return a; }
	}

	internal AttributeStateWrapper AttributeState
	{
		get { return writer; }
		set { writer = value; }
	}

	public bool GetOptimizeEnabled()
	{ bool a = writer.GetFlagX(); GC.KeepAlive(document); return a; }

	public bool GetStrictEnabled()
	{ bool a = writer.GetFlagY(); GC.KeepAlive(document); return a; }

	public bool Alpha
	{
		get { bool a = writer.GetSnapping(); GC.KeepAlive(document); return a; }
		set { writer.SetSnapping(value); GC.KeepAlive(document); }
	}
}
