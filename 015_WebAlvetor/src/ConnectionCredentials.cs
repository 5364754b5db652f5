/*
 * Holds the settings for one connection and turns them into document streams. Open either asks a
 * running session runner to start a process with these fields, or wraps a locally built process
 * start together with Enabled. The static IgnoreSession flag is shared by every instance and makes
 * IsInteractive answer true without looking at the process.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.Globalization; using System.Diagnostics; using System.Threading; using WebAlvetor.IG.Atoms; using WebAlvetor.IG.Atomics; using WebAlvetor.IG.Cartesian; using WebAlvetor.IG.Elements; [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal partial struct ConnectionCredentials
{
	static internal bool IgnoreSession;
	public string Server;
	public string Database;
	public System.Security.SecureString Password;
	public bool UseIntegratedSecurity;
	public string Endpoint;
	public string UserName;
	public string Domain;
	public bool Pooled;
	public bool Encrypted;
	public bool Trusted;
	public bool Enabled;
	/// <summary>
	/// Only Endpoint comes from the argument. Enabled starts true and every other field starts null
	/// or false.
	/// </summary>
	public ConnectionCredentials(string endpoint)
	{
		Server=null;
		Database=null;
		Password=null;
		UseIntegratedSecurity=false;
		Endpoint=endpoint;
		UserName=null;
		Domain=null;
		Pooled=false;
		Encrypted=false;
		Trusted=false;
		Enabled=true;
	}
	/// <summary>
	/// A null or empty value returns false. A non-empty value returns whether the current process
	/// runs in session 0, unless IgnoreSession short-circuits it to true.
	/// </summary>
	public static bool IsInteractive(string value)
	{
		if(IgnoreSession)
		return true;
		if(!string.IsNullOrEmpty(value))
		{
			// Any exception from the process query is swallowed and falls through to the false
			// result.
			try
			{
				return System.Diagnostics.Process.GetCurrentProcess().SessionId==0;
			}
			catch
			{
			}
		}
		return false;
	}
	public IDocumentStreams Open(RpcChannel channel,bool useSession)
	{
		if(useSession)
		{
			// The session path requires the runner to be up already; otherwise it throws
			// CoreException instead of falling back to a local process.
			if(!SessionRunner.IsRunning())
			throw new WebAlvetor.TaskGarden.Core.CoreException(StringTable.Get(1990415851));
			// The client is disposed when the block ends, after StartProcess has returned its
			// streams.
			using(ProcessLauncherClient client=SessionRunner.CreateSession(channel))
			{
				return client.StartProcess(Server,Database,Password,UseIntegratedSecurity,Endpoint,UserName,Domain);
			}
		}
		else
		{
			return new ProcessWrapper(CreateStartInfo(),Enabled);
		}
	}
}
