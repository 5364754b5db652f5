internal sealed class RunningInstanceLauncher
{
	private readonly string progId;
	private readonly ProductKind product;
	private readonly string executablePath;
	private readonly ParserOptions options;

	public RunningInstanceLauncher(string progId, ProductKind product, string executablePath, ParserOptions options)
	{
		this.progId = progId;
		this.product = product;
		this.executablePath = executablePath;
		this.options = options;
	}

	public ComObjectWrapper Launch()
	{
		throw new System.NotSupportedException("Starting the " + product + " application (" + executablePath + ") and attaching to its running instance is not available in this build.");
	}
}
