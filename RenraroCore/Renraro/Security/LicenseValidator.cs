using Pims;

namespace Renraro.Security
{
    /// <summary>Checks an action against the installed license's limits.</summary>
    public static class LicenseValidator
    {
        /// <summary>True when one more (editor) user stays within the license's user limits.</summary>
        public static bool CanCreateUserAccount(IPimsLicense license, bool isEditorUser, int activeUsers, int activeEditors)
        {
            if (license.MaxUsers > 0 && activeUsers + 1 > license.MaxUsers)
                return false;
            if (isEditorUser && license.MaxEditors > 0 && activeEditors + 1 > license.MaxEditors)
                return false;
            return true;
        }

        /// <summary>True when the license grants a Content Store tenant.</summary>
        public static bool IsContentStoreEnabled(IPimsLicense license)
        {
            return license != null && license.ContentStoreTenantId.HasValue;
        }
    }
}
