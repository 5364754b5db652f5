// The entry writer the other Write overloads forward to.
internal sealed partial class LogWriter
{
	public void Write(System.Guid imageId, string message, System.DateTime start, int ms, string additional)
	{
		System.DateTime now = System.DateTime.Now;
		System.TimeSpan span = now.Subtract(start);
		long elapsed = (long)span.TotalMilliseconds;
		if ((logKind == LogKind.SaveAsLog) || (elapsed >= AppEnvironment.GetConfiguration().GetConfigSection().GetOperationLog().MinTime))
		{
			Write(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", WebAlvetor.ImageGlue7.XSettings.Version, ms, start, elapsed, message, imageId, (additional == null) ? "" : additional));
		}
	}
}
