using System.Threading;
using System.Web.Security;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.CMS.Data;
using ImageStoreNET.CMS.EPiServerInterfaces;

namespace QuasaRo.EPiServer5
{
    /// <summary>
    /// Implementation of the ISecurity interface for EPiServer 5: users and groups are the site's
    /// membership users and roles, recorded with the site prefix.
    /// </summary>
    public class SecurityImpl : ISecurity
    {
        public string UserPrefix()
        {
            return DataFactory.Instance.SitePrefix + "\\";
        }

        public string GetCurrentUserLanguage()
        {
            return Thread.CurrentThread.CurrentUICulture.Name;
        }

        /// <summary>
        /// Names of other sites (another prefix) can't be checked here and count as existing.
        /// </summary>
        public bool Exists(User user)
        {
            string prefix = UserPrefix();
            if (!user.Name.StartsWith(prefix))
                return true;
            string name = user.Name.Substring(prefix.Length);
            return user.IsUser ? Membership.GetUser(name, false) != null : Roles.RoleExists(name);
        }
    }
}
