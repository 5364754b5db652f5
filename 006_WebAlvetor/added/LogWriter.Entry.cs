// Restored for the build: the entry writer the other Write overloads forward to (Write(kind, id, message,
// start, ms[, additional]) and Write(id, message, start, ms) both call Write(id, message, start, ms, additional),
// which was missing). Written after the older copy's twin of this class (030 ImageGlue/Internal/IGLog.cs:
// the same three log kinds, header texts, size limit, directory/file lookup and Write(string)): the elapsed
// milliseconds since start; save-as entries are always written, the other kinds only when the operation took
// at least the configured MinTime; seven tab-separated fields in the order of the operation header (version,
// operation number, start, duration, operation name, object id, path), a null path written as empty.
internal sealed partial class LogWriter
{
	public void Write(System.Guid imageId, string message, System.DateTime start, int ms, string additional)
	{
		System.DateTime now = System.DateTime.Now;
		System.TimeSpan span = now.Subtract(start);
		long elapsed = (long)span.TotalMilliseconds;
		if ((logKind == LogKind.SaveAsLog) || (elapsed >= AppEnvironment.GetConfiguration().kds().alnb().MinTime))
		{
			Write(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", WebAlvetor.ImageGlue7.XSettings.Version, ms, start, elapsed, message, imageId, (additional == null) ? "" : additional));
		}
	}
}
