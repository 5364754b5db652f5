/*
 * Manages COM+ applications through the COM+ admin catalog. The constructor loads the catalog's
 * Applications collection once, and every other method reads or changes that same populated
 * collection. Add creates an application, installs its DLL, then adds a role and its member
 * accounts, saving each stage before the next stage reads the keys it produced. Exists, Delete and
 * List look up names and identities in the loaded collection, and Delete saves a single removal.
 * Failures in Add are rethrown together with any extended error records the catalog reports.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Text;
using COMAdmin;
using System.Windows.Forms;

namespace IGSettings
{
    class COMRegistration
    {
        /// <summary>
        /// Shared catalog handle; Add also uses it to install the component and as the fallback
        /// source of error records.
        /// </summary>
        COMAdminCatalog mCatalog;
        /// <summary>
        /// Loaded once in the constructor; Count and indexing in Exists and Delete read this
        /// snapshot plus any changes made through it.
        /// </summary>
        COMAdminCatalogCollection mApplications;

        public COMRegistration()
        {
            mCatalog = new COMAdminCatalog();
            mApplications = mCatalog.GetCollection("Applications") as COMAdminCatalogCollection;
            // The collection holds no items until Populate runs, so Count and indexing would see
            // nothing without this call.
            mApplications.Populate();
        }

        /// <summary>
        /// Defaults give an application activated with value 1 under the interactive user, plus one
        /// role holding the authenticated-user accounts.
        /// </summary>
        public class ApplicationProps
        {
            // Application Properties
            public string Name;
            public string Description;
            public string DLL;
            public int Activation = 1;
            public string Identity = "Interactive User";
            public string Password = "";

            // Person Creator Properties
            public string Role = "CreatorOwner";
            /// <summary>
            /// Each SID type listed here becomes one member of the role, stored under its
            /// translated account name.
            /// </summary>
            public WellKnownSidType[] UserSids = new WellKnownSidType[] { WellKnownSidType.AuthenticatedUserSid };
        };


        /// <summary>
        /// Shows a single message box with one header line per application, each followed by that
        /// application's component names indented by a tab.
        /// </summary>
        public void List()
        {
            StringBuilder appMessage = new StringBuilder();
            Dictionary<string, List<string>> components = GetComponents();
            foreach (string app in components.Keys)
            {
                appMessage.AppendLine(app + ":");
                foreach (string component in components[app])
                {
                    appMessage.AppendLine("\t" + component);
                }
            }
            MessageBox.Show(appMessage.ToString());
        }


        /// <summary>
        /// Maps a header built from each application's name and Identity property to the names of
        /// its components, which are read from a child collection keyed by the application's Key.
        /// Two applications that share both name and identity would make Dictionary.Add throw.
        /// </summary>
        Dictionary<string, List<string>> GetComponents()
        {
            Dictionary<string, List<string>> infoDic = new Dictionary<string, List<string>>();
            foreach (COMAdminCatalogObject appInfo in mApplications)
            {
                ICatalogCollection components = mApplications.GetCollection("Components", appInfo.Key) as ICatalogCollection;
                components.Populate();
                List<String> list = new List<String>();
                foreach (COMAdminCatalogObject component in components)
                {
                    list.Add(component.Name.ToString());
                }
                infoDic.Add(string.Format("App {0}, Identity {1}", appInfo.Name.ToString(), (string)appInfo.get_Value("Identity")), list);
            }
            return infoDic;
        }

        /// <summary>
        /// Returns every application whose name starts, by case-sensitive ordinal comparison, with
        /// the given name minus its last space-separated word. It returns null rather than an empty
        /// list when none match. For example, 'Foo 64-bit 123' is cut to 'Foo 64-bit', so any
        /// version of that application matches.
        /// </summary>
        public List<string>Exists(string inAppName)
        {
            List<string> appNames = null;
            inAppName = AppNameWithoutVersion(inAppName);
            int count = mApplications.Count;
            for (int i = 0; i < count; i++)
            {
                ICatalogObject appInfo = (ICatalogObject)mApplications[i];
                string name = (string)appInfo.get_Value("Name");
                if (name.StartsWith(inAppName, StringComparison.Ordinal))
                {
                    if (appNames == null)
                    {
                        appNames = new List<string>();
                    }
                    appNames.Add(name);
                }
            }
            return appNames;
        }

        /// <summary>
        /// Removes only the first application whose name equals appName exactly and saves the
        /// change at once. Returns false when the collection is empty or nothing matches.
        /// </summary>
        public bool Delete(string appName)
        {
            int count = mApplications.Count;
            if (count == 0)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                ICatalogObject appInfo = (ICatalogObject)mApplications[i];
                string name = (string)appInfo.get_Value("Name");
                if (appName == name)
                {
                    // The loop returns right after Remove, so the shifted indexes of later items
                    // are never read.
                    mApplications.Remove(i);
                    mApplications.SaveChanges();
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Builds the SID for a well-known type without a domain SID and translates it to its
        /// account name; Add stores that name as a role member's User value.
        /// </summary>
        public static string GetUserName(WellKnownSidType sidType)
        {
            SecurityIdentifier identifier = new SecurityIdentifier(sidType, null);
            return (identifier == null) ? "" : identifier.Translate(typeof(NTAccount)).ToString();
        }

        /// <summary>
        /// Returns true on success and otherwise throws; it never returns false.
        /// </summary>
        public bool Add (ApplicationProps inProperties)
        {
            COMAdminCatalogCollection errors = null;
            try
            {
                // errors tracks whichever collection was last being changed, so the catch reads
                // ErrorInfo from the collection closest to the failure.
                errors = mApplications;

                // Add new application to collection
                COMAdminCatalogObject application = mApplications.Add() as COMAdminCatalogObject;

                // Set application properties
                application.set_Value("Name", inProperties.Name);
                application.set_Value("Description", inProperties.Description);
                application.set_Value("Activation", inProperties.Activation);
                application.set_Value("Identity", inProperties.Identity);
                // An empty password, which is the default, leaves the Password property unset.
                if (inProperties.Password.Length > 0)
                {
                    application.set_Value("Password", inProperties.Password);
                }

                // Save changes and install component
                mApplications.SaveChanges();
                // Runs after SaveChanges so that the application named by Name already exists in
                // the catalog when the DLL is installed into it.
                mCatalog.InstallComponent(inProperties.Name, inProperties.DLL, "", "");

                // Add new role creator owner
                // Role and User Collections cannot be accessed via one complex expression because they of their IDisposable nature
                errors = mApplications.GetCollection("Roles", application.Key) as COMAdminCatalogCollection;
                errors.Populate();

                COMAdminCatalogObject creatorRole = errors.Add() as COMAdminCatalogObject;
                creatorRole.set_Value("Name", inProperties.Role);
                // The role is saved before its UsersInRole collection is opened, so that child
                // collection hangs off an existing role keyed by creatorRole.Key.
                errors.SaveChanges();

                errors = errors.GetCollection("UsersInRole", creatorRole.Key) as COMAdminCatalogCollection;
                foreach (WellKnownSidType sidType in inProperties.UserSids)
                {
                    COMAdminCatalogObject user = errors.Add() as COMAdminCatalogObject;
                    user.set_Value("User", GetUserName(sidType));
                }

                // One save commits all the users added in the loop.
                errors.SaveChanges();
                return true;
            }
            // Throw exception with originl message and additional error info
            catch (Exception exception)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(exception.Message);
                // Extended errors are read first from the collection that was being changed, then
                // from the catalog's own ErrorInfo if that yields none.
                COMAdminCatalogCollection errMsgs = errors.GetCollection("ErrorInfo", "") as COMAdminCatalogCollection;

                errMsgs.Populate();
                if (errMsgs.Count == 0)
                {
                    errMsgs = mCatalog.GetCollection("ErrorInfo") as COMAdminCatalogCollection;
                    errMsgs.Populate();
                }

                if (errMsgs.Count > 0)
                {
                    sb.AppendLine("\nExtended ErrorInfo:");
                }

                for (int i = 0; i < errMsgs.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.AppendLine("");
                    }
                    ICatalogObject error = (ICatalogObject)errMsgs[i];
                    string name = (string)error.get_Value("Name");
                    int code = (int)error.get_Value("ErrorCode");
                    // Codes print as eight uppercase hex digits; for example, 255 becomes
                    // 0x000000FF.
                    sb.Append(string.Format("Name: {0}, Error Code: 0x{1}", name, code.ToString("X8")));
                }
                // The original exception is kept as the inner exception, so its type and stack
                // stay available to callers.
                throw new Exception(sb.ToString(), exception);
            }
        }

        /// <summary>
        /// Drops trailing spaces and then everything from the last space on, so 'Foo 64-bit 123 '
        /// gives 'Foo 64-bit'. A name without any space makes LastIndexOf return -1, and Substring
        /// then throws.
        /// </summary>
        private string AppNameWithoutVersion(string inAppName)
        {
            inAppName = inAppName.TrimEnd(new char[] { ' ' });
            inAppName = inAppName.Substring(0, inAppName.LastIndexOf(' '));
            return inAppName;
        }
    }
}
