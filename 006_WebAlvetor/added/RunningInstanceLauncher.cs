// Restored for the build: missing from every copy; written from its two callers (the Excel and Word hosts):
// `new RunningInstanceLauncher(progId, product, executable path of the installed product, options).Launch()` gives the
// host its application object (the other hosts create theirs from the ProgID alone: new ComObjectWrapper(progId)).
// It starts the installed application's executable and attaches to that running instance; how it attaches (and with
// which command line) is not shown anywhere, so Launch fails plainly instead of handing back another instance.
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
