// Stand-in for the EPiServer CMS 5 host API: the signed-in user; FullAccess belongs to the Administrators role.
using System.Security.Principal;
using System.Threading;

namespace EPiServer.Security
{
    public class PrincipalInfo
    {
        private readonly IPrincipal _principal;

        public PrincipalInfo(IPrincipal principal)
        {
            _principal = principal;
        }

        public static PrincipalInfo Current
        {
            get { return new PrincipalInfo(Thread.CurrentPrincipal); }
        }

        public string Name
        {
            get { return _principal == null || _principal.Identity == null ? null : _principal.Identity.Name; }
        }

        public bool IsPermitted(Permission permission)
        {
            if (permission == Permission.None)
                return true;
            return _principal != null && _principal.IsInRole("Administrators");
        }
    }
}
