// Stand-in for the Norrovia host API: Windows credentials used to start the task scheduler.

namespace Norrovia.Security
{
    public class ImpersonationCredentials
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }
    }
}
