/// <summary>
/// Appends formatted lines to a log file, but only when a path is set. The first write in the
/// process deletes any existing file, so each run starts a fresh log.
/// </summary>
internal static class DebugLog {
    private static string logPath;
    private static int writeCount;
    public static void Write(string format, object[] args) {
        // With no path set, logging does nothing.
        if (logPath == null) {
            return;
        }
        lock (logPath) {
            // writeCount is raised under the lock, so only the very first write clears the old
            // file.
            if (writeCount++ == 0 && System.IO.File.Exists(logPath)) {
                System.IO.File.Delete(logPath);
            }
            string line = string.Format(format, args);
            using (System.IO.StreamWriter writer = System.IO.File.AppendText(logPath)) {
                writer.WriteLine(line);
            }
        }
    }
    public static void Write(string format, ProtocolMessage message) {
        if (logPath == null) {
            return;
        }
        lock (logPath) {
            if (writeCount++ == 0 && System.IO.File.Exists(logPath)) {
                System.IO.File.Delete(logPath);
            }
            // The serialized message is the only format argument, so the format may refer to {0}
            // only.
            string line = string.Format(format, message.Serialize());
            using (System.IO.StreamWriter writer = System.IO.File.AppendText(logPath)) {
                writer.WriteLine(line);
            }
        }
    }
}
