// Stand-in for the Norrovia host API: starting the host's task scheduler service. There is no
// Windows scheduler here; the stand-in notes that it was asked to run and with which user.

namespace Norrovia.Scheduling
{
    public static class WindowsScheduler
    {
        public static bool IsRunning { get; private set; }

        public static string RunningAs { get; private set; }

        public static void EnsureSchedulerIsRunning(string userName, string password, string domain)
        {
            RunningAs = string.IsNullOrEmpty(domain) ? userName : domain + "\\" + userName;
            IsRunning = true;
        }
    }
}
