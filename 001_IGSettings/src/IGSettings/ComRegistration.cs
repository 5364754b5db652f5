using System.Security.Principal;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System;


namespace IGSettings
{
    sealed class ComRegistration
    {
        private COMAdmin.COMAdminCatalog mCatalog;
        private COMAdmin.COMAdminCatalogCollection mApplications;

        public ComRegistration()
        {
            // new instance of catalog 
            mCatalog = new COMAdmin.COMAdminCatalogClass();

            ///////////////////////////////////////////////////////////
            // Get the collections we need 

            // get collections and populate the apps object
            mApplications = mCatalog.GetCollection("Applications") as COMAdmin.COMAdminCatalogCollection;
            mApplications.Populate();

        }

        // Lists all applications and components in the system
        public void List()
        {
            var sb = new StringBuilder();

            var components = GetComponents();
            foreach (var appName in components.Keys)
            {
                sb.AppendLine(appName + ":");
                foreach (var cmpName in components[appName])
                {
                    sb.AppendLine("\t" + cmpName);
                }
            }
            MessageBox.Show(sb.ToString());
        }

        private Dictionary<string, List<string>> GetComponents()
        {
            var applications = new Dictionary<string, List<string>>();
            // loop over each application
            foreach (COMAdmin.COMAdminCatalogObject application in mApplications)
            {
                // Enumerate each the components of this application 
                var components = (COMAdmin.ICatalogCollection)mApplications.GetCollection("Components", application.Key);
                components.Populate();

                // create a list of strings for containing the names of the components in this application
                var componentList = new List<string>();
                foreach (COMAdmin.COMAdminCatalogObject component in components)
                {
                    // add the components string to the list of component names
                    componentList.Add(component.Name.ToString());
                }
                // The key joins the name and identity, so two applications with the same name and
                // identity make Add throw.
                applications.Add(string.Format("App {0}, Identity {1}",
                    application.Name.ToString(),
                    (string)application.get_Value("Identity")),
                    componentList);
            }
            return applications;
        }

        // Returns the names of all applications whose name starts with the given name
        // (without its version), or null if there are none.
        public List<string> Exists(string inAppName)
        {
            // Stays null rather than empty when nothing matches, so callers must check for null.
            List<string> results = null;
            inAppName = AppNameWithoutVersion(inAppName);
            // Count the number of items in the collection
            int appCount = mApplications.Count;
            if (0 != appCount)
            {
                // Iterate through the applications and see if it already exists
                for (int i = 0; i < appCount; i++)
                {
                    // Set the component local object
                    var net = mApplications[i] as COMAdmin.COMAdminCatalogObject;
                    string name = (string)net.get_Value("Name");
                    // A prefix match, so every installed version of the same name and bitness is
                    // reported, and any other name that begins with the same text is reported as
                    // well.
                    if (name.StartsWith(inAppName, StringComparison.Ordinal))
                    {
                        if (results == null)
                        {
                            results = new List<string>();
                        }
                        results.Add(name);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Deletes an application.
        /// </summary>
        /// <param name="appName"></param>
        /// <returns>true if deleted</returns>
        public bool Delete(string appName)
        {
            int appCount = mApplications.Count;
            if (0 == appCount)
            {
                return false;
            }

            for (int i = 0; i < appCount; i++)
            {
                // Set the component local object
                var net = (COMAdmin.COMAdminCatalogObject)mApplications[i];
                string name = (string)net.get_Value("Name");
                if (appName == name)
                {
                    // Removal is by index within the populated collection and is committed at
                    // once; only the first application with an exactly matching name is deleted.
                    mApplications.Remove(i);
                    mApplications.SaveChanges();
                    return true;
                }
            }
            return false;
        }

        // Returns the account name for a well-known SID.
        public static string GetUserName(WellKnownSidType sidType)
        {
            // The null domain is accepted only for SID types that need no domain; the constructor
            // throws for the others.
            SecurityIdentifier sid = new SecurityIdentifier(sidType, null);
            if (sid is null)
            {
                return "";
            }
            // Translation yields the local account name, which may differ between language
            // versions of Windows.
            return sid.Translate(typeof(NTAccount)).ToString();
        }

        public bool Add(ApplicationProps inProperties)
        {
            // Tracks the collection being worked on so the error handler asks that collection for
            // its error info.
            COMAdmin.COMAdminCatalogCollection theCatalog = null;
            try
            {
                // Create a new application.
                theCatalog = mApplications;
                // The application is committed before the component is installed, because
                // InstallComponent looks the application up by name in the catalog.
                var net = mApplications.Add() as COMAdmin.COMAdminCatalogObject;
                // Set its data.
                net.set_Value("Name", inProperties.Name);
                net.set_Value("Description", inProperties.Description);
                net.set_Value("Activation", inProperties.Activation);
                net.set_Value("Identity", inProperties.Identity);
				// The password is set only when one is given, leaving the catalog default for
				// identities such as the interactive user.
				if (inProperties.Password.Length > 0)
                {
                    net.set_Value("Password", inProperties.Password);
                }

                // Commit application to the catalog.
                mApplications.SaveChanges();

                // Inside the application, install the component.
                // https://msdn.microsoft.com/en-us/library/windows/desktop/ms678509%28v=vs.85%29.aspx
                mCatalog.InstallComponent(inProperties.Name, inProperties.DLL, "", "");

                // Add the user to the application
                theCatalog = mApplications.GetCollection("Roles", net.Key) as COMAdmin.COMAdminCatalogCollection;
                // The role collection is keyed by the new application's Key, so it only exists
                // after the application has been saved.
                theCatalog.Populate();
                // Create a role for the component.
                var role = theCatalog.Add() as COMAdmin.COMAdminCatalogObject;
                role.set_Value("Name", inProperties.Role);

                // Commit the new role to the collection.
                theCatalog.SaveChanges();

                // Get the users SID https://msdn.microsoft.com/en-us/library/windows/desktop/ms692152%28v=vs.85%29.aspx
                // Get usernames from SIDs https://msdn.microsoft.com/en-us/library/windows/desktop/aa379166.aspx

                // Get the users in this role
                theCatalog = theCatalog.GetCollection("UsersInRole", role.Key) as COMAdmin.COMAdminCatalogCollection;

                /* We want to figure out the name for each SID passed in, and add those users to the application */
                foreach (var sid in inProperties.UserSids)
                {
                    var user = theCatalog.Add() as COMAdmin.COMAdminCatalogObject;
                    // Users are added by account name, so each SID is translated into the local
                    // name first.
                    user.set_Value("User", GetUserName(sid));
                }

                // All users are committed together; a failure to translate any SID throws before
                // anything in this role is saved, though the application and role are already
                // committed.
                theCatalog.SaveChanges();

                return true;
            }
            // This method will catch any COMExceptions and bundle in any available Error Info 
            // directly into the exception message itself.
            catch (Exception ex)
            {
                // The Exception is passed in as innerException.
                // The extended ErrorInfo text is appended by this method to the 
                // Exception message and a new exception is thrown.

                // Append base error message
                StringBuilder sb = new StringBuilder();
                sb.Append(ex.Message);

                // Get the collection containing any error info.
                COMAdmin.COMAdminCatalogCollection errorInfo = theCatalog.GetCollection("ErrorInfo", "") as COMAdmin.COMAdminCatalogCollection;
                errorInfo.Populate();

                // errorInfo may return an empty collection here;
                // calling GetCollection against mCatalog seems to work.
                if (0 == errorInfo.Count)
                {
                    errorInfo = mCatalog.GetCollection("ErrorInfo") as COMAdmin.COMAdminCatalogCollection;
                    errorInfo.Populate();
                }

                // Append any ErrorInfo if it exists.
                if (errorInfo.Count > 0)
                {
                    sb.AppendLine("\nExtended ErrorInfo:");
                }

                for (int i = 0; i < errorInfo.Count; i++)
                {
                    if (0 < i)
                    {
                        sb.AppendLine("");
                    }

                    var eobj = (COMAdmin.ICatalogObject)errorInfo[i];
                    string Name = (string)eobj.get_Value("Name");
                    int Errorcode = (int)eobj.get_Value("ErrorCode");

                    sb.Append(string.Format("Name: {0}, Error Code: 0x{1}",
                        Name,
                        Errorcode.ToString("X8", CultureInfo.InvariantCulture)));

                }
                // Throw a new exception with the extended ErrorInfo information 
                // and the inner exception.
                throw new Exception(sb.ToString(), ex);
            }
        }

        private string AppNameWithoutVersion(string inAppName)
        {
            inAppName = inAppName.TrimEnd(' ');
            // Cuts everything from the last space onward, e.g. "ImageGlue 64-bit 7000" becomes
            // "ImageGlue 64-bit". A name with no space makes LastIndexOf return -1 and Substring
            // throw.
            inAppName = inAppName.Substring(0, inAppName.LastIndexOf(' '));
            return inAppName;
        }

        /// <summary>
        /// Properties to specify when adding an application for ImageGlue.
        /// </summary>
        /// <remarks>
        /// The member variables on this type have defaults set based on what the wix installer
        /// sets for those values when it installs ImageGlue.  If these defaults
        /// are wrong for someone calling this class, then this class still may not be completely
        /// flexible enough, but it is much better than having the installer exit unexpectedly.
        /// </remarks>
        public sealed class ApplicationProps
        {
            // FromString: https://msdn.microsoft.com/en-us/library/System.Security.Principal.WellKnownSidType.aspx
            public string Name;
            public string Description;
            public string DLL;
            /// <summary>
            /// Activation value 1 is set instead of the installer's value.
            /// </summary>
            public int Activation = 1; // The wix/msi value is 8388608, but ImageGlue only needs 1 and ImageGlue does not localize its name.
            /// <summary>
            /// The application runs under this account; the identity affects what the hosted
            /// component can access.
            /// </summary>
            public string Identity = "Interactive User"; // DO NOT change this without a security audit!!
            public string Password = "";
            public string Role = "CreatorOwner";
            /// <summary>
            /// These SIDs are turned into the users added to the role by Add.
            /// </summary>
            public WellKnownSidType[] UserSids = { WellKnownSidType.AuthenticatedUserSid };

            public ApplicationProps()
            {
            }
        }
    }
}
